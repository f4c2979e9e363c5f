namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Callback for a synchronous request sent with addSynchRequest.
	/// </summary>
	public interface NonBlockingSynchApp_SAP_TraXAPI
	{
		/// <summary>
		/// status is 0 when res holds the answer.
		/// </summary>
		void  synchRequestFinished(SynchronousRequest req, SynchronousResponse res, int status);
	}
}
