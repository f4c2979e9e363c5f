namespace com.evrerio.trax.client.positiontrack
{
	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;


	/// <summary>
	/// Used on both synchrone (positionUpdate with existing fix) and
	/// pseudo-synchrome (hot listener api, delayed processing)
	/// </summary>
	public interface PositionListener
	{
		/// <summary>
		/// Receives each new position fix.
		/// </summary>
		void newPositionFix(PositionUpdate pu);
	}

}
