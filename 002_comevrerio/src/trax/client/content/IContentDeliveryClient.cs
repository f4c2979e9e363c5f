namespace com.evrerio.trax.client.content
{
	using ChannelItem = com.evrerio.trax.shared.content.ChannelItem;
	using ChannelTransaction = com.evrerio.trax.shared.content.ChannelTransaction;
	using DashboardTransaction = com.evrerio.trax.shared.content.DashboardTransaction;
	using GeographicChannelTransaction = com.evrerio.trax.shared.content.GeographicChannelTransaction;
	using PersonalServiceTransaction = com.evrerio.trax.shared.content.personal.PersonalServiceTransaction;

	/// <summary>
	/// Holds the dashboard, the channels and the personal services on the client. The content
	/// delivery manager asks it for the transaction ids it knows and hands it every update.
	/// </summary>
	public interface IContentDeliveryClient
	{
		/// <summary>
		/// The items of the meta channel, one per channel; null while none is known.
		/// </summary>
		ChannelItem[] CurrentMetaChannel
		{
			get;
		}

		int LastKnownDashboardTransactionId
		{
			get;
		}

		int LastKnownMetaChannelTransactionId
		{
			get;
		}

		/// <summary>
		/// Called once the manager is created and wired to the connection.
		/// </summary>
		void contentDeliveryManagerUpAndRunning(IContentDeliveryManager manager);

		int getLastKnownChannelTransactionId(int channelId);

		int getLastKnownGeographicChannelTransactionId(int channelId, int cellId);

		int getLastKnownPersonalServiceTransactionId(long serviceId);

		int getLastPersonalServiceSourceOfSynchId(long serviceId);

		void handleDashboardUpdate(DashboardTransaction update);

		void handleMetaChannelUpdate(ChannelTransaction update);

		void handleChannelUpdate(ChannelTransaction update);

		void handleGeographicChannelUpdate(GeographicChannelTransaction update);

		void handlePersonalServiceUpdate(PersonalServiceTransaction update);

		/// <summary>
		/// The server asked for a fresh start: all content is dropped.
		/// </summary>
		void resetDashboardAndAllChannels();

		void dashboardAndMetaChannelSynchronized();

		/// <summary>
		/// Called before the updates of a personal service synchronization arrive.
		/// </summary>
		void prepareForSynchingPersonalServices(long[] serviceIds);

		void personalServicesSynched();

		/// <summary>
		/// The cells of the geographic channel that cover the current position.
		/// </summary>
		void relevantCellIdsOfGeographicChannelChanged(int channelId, int[] cellIds);

		void deleteChannelItemsNotUpdatedSince(int channelId, int transactionId);
	}
}
