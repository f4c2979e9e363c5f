namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// The TraX API with synchronous requests that block until their response is there.
	/// </summary>
	public interface TraXAPI_SAP_App : NonBlockingAsynchTraXAPI_SAP_App
	{
		SynchronousResponse synchRequest(System.String handleId, SynchronousRequest req);
	}
}
