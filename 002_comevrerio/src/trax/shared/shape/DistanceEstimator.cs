using System;
using com.evrerio.trax.shared.coordref;

namespace com.evrerio.trax.shared.shape
{
	/// <summary>
	/// Estimates how far a point must at least move, in metres, to get into or out of an area.
	/// 0 means the point is already on that side.
	/// </summary>
	public interface DistanceEstimator
	{
		int getMinDistanceToEnter(CoordinateReferenceSystem refSys, Coord p);
		
		int getMinDistanceToLeave(CoordinateReferenceSystem refSys, Coord p);
	}
}
