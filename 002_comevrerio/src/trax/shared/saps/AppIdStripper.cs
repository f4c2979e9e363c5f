namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Turns the app-qualified user ids it holds back into plain ones.
	/// </summary>
	public interface AppIdStripper
	{
		void  stripOffAppId(System.String appId);
	}
}
