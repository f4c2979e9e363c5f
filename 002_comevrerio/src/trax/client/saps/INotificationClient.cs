namespace com.evrerio.trax.client.saps
{
	/// <summary>
	/// Receives the notifications the server pushes to the client.
	/// </summary>
	public interface INotificationClient
	{
		/// <summary>
		/// Handles a notification that the server wants acknowledged; the returned bytes are the
		/// acknowledgement.
		/// </summary>
		sbyte[] handleNotificationDoAck(sbyte[] msg, sbyte[] intermediateMsg);

		/// <summary>
		/// Handles a notification that is not acknowledged.
		/// </summary>
		void handleNotificationNoAck(sbyte[] msg, sbyte[] intermediateMsg);
	}
}
