namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// The whole TraX API: asynchronous requests, and synchronous ones blocking or not.
	/// </summary>
	public interface NonBlockingOrBlockingTraXAPI_SAP_App : TraXAPI_SAP_App, NonBlockingSynchTraXAPI_SAP_App
	{
	}
}
