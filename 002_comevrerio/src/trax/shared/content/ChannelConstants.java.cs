namespace com.evrerio.trax.shared.content
{
	
	public class ChannelConstants
	{
		/// <summary>Channel id of the meta channel on the server</summary>
		public const int CHANNEL_ID_META = 0;
	}
}
