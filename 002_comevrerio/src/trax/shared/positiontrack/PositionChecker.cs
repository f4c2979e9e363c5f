using System;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Decides whether a position fix must be reported.
	/// </summary>
	public interface PositionChecker
	{
		/// <summary>
		/// Returns the update to report, with its cause set, or null when this fix triggers nothing.
		/// </summary>
		PositionUpdate triggersUpdate(PositionUpdate update);
	}
}
