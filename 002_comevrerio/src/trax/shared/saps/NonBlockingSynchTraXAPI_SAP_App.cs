namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Sends synchronous requests without blocking; the response comes through the callback.
	/// </summary>
	public interface NonBlockingSynchTraXAPI_SAP_App
	{
		/// <returns> true if the request was accepted, false if it could not be sent.
		/// </returns>
		bool addSynchRequest(System.String handleId, SynchronousRequest req, NonBlockingSynchApp_SAP_TraXAPI callback);
	}
}
