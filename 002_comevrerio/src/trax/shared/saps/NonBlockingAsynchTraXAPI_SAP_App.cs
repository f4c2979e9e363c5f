namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Registers and removes asynchronous requests; the responses go to the App of the request's
	/// handle.
	/// </summary>
	public interface NonBlockingAsynchTraXAPI_SAP_App
	{
		void  addObservation(AsynchronousRequest req);
		
		void  removeObservation(System.String handleId, System.String jobId);
	}
}
