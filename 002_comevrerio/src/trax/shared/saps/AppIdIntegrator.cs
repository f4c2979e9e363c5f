namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Qualifies the user ids it holds with an app id.
	/// </summary>
	public interface AppIdIntegrator
	{
		void  integrateAppId(System.String appId);
	}
}
