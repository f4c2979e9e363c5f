namespace com.evrerio.trax.client.positiontrack
{
	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;

	/// <summary>
	/// This method has to be reentrant
	/// </summary>
	public interface PositionProviderHotListener
	{
		/// <summary>
		/// Called once the provider has a current fix.
		/// </summary>
		void positionProviderIsHot(PositionProvider p);
	}

}
