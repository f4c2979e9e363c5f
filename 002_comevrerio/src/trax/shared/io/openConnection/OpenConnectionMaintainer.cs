namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Opens new connections for a reconnecting GenericOpenConnectionClient.
	/// </summary>
	public interface OpenConnectionMaintainer
	{
		/// <summary>
		/// While true the client does not try to reconnect.
		/// </summary>
		bool ImpossibleToConnect
		{
			get;
		}
		
		/// <summary>
		/// Returns the new connection, or null when opening failed.
		/// </summary>
		Connection reOpenConnection(GenericOpenConnectionClient client);
	}
}
