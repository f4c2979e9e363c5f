/*
 * Receives the steps of merging an update into channel items: each item added, changed with its
 * old fields, or removed. Each step carries the channel ID and a geo flag, and endMergeUpdate gets
 * a null channel for non-channel mergers.
 */
namespace com.evrerio.trax.client.content
{
	using ChannelItem = com.evrerio.trax.shared.content.ChannelItem;
	using FieldList = com.evrerio.trax.shared.fields.FieldList;

	public interface MergeUpdateListener
	{
		void addedChannelItem(ChannelItem channelItem, int channelID, bool isGeo);
		void changedChannelItem(FieldList oldFields, ChannelItem channelItemNew, int channelID, bool isGeo);
		void removedChannelItem(ChannelItem channelItem, int channelID, bool isGeo);

		/// <param name="channel"> null for non-channel-related update mergers </param>
		void endMergeUpdate(Channel channel, bool isGeo);
	}

}
