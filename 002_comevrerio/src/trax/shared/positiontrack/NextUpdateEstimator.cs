using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Tells how long and how far the device may go before the next fix can trigger, so that the
	/// position providers may sleep meanwhile.
	/// </summary>
	public interface NextUpdateEstimator
	{
		long MinMillisToNextUpdate{get;}
		
		/// <summary>
		/// Metres the device must at least move from c before the next update.
		/// </summary>
		int getMinDistanceToNextUpdate(CoordinateReferenceSystem refSys, Coord c);
	}
}
