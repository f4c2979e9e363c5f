namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// The app side of a TraXHandle: gets the responses to the asynchronous requests made under it.
	/// </summary>
	public interface App_SAP_TraXAPI
	{
		void  update(System.String jobId, AsynchronousResponse res);
	}
}
