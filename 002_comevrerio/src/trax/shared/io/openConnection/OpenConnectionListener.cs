namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Told about connection changes and incoming data PDUs of a GenericOpenConnectionClient.
	/// </summary>
	public interface OpenConnectionListener
	{
		void  connected(GenericOpenConnectionClient client);
		
		void  disconnected(GenericOpenConnectionClient client);
		
		void  PDUReceived(sbyte[] pdu, GenericOpenConnectionClient client);
		
		/// <summary>
		/// The server asked to drop the lookup token; the connection is closed afterwards.
		/// </summary>
		void  forgetLookupToken();
	}
}
