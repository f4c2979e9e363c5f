using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// A zone with a border band, as tested by a ZoneJob.
	/// </summary>
	public interface ZoneTrigger:Serialisable
	{
		/// <summary>
		/// 1 when c is inside the zone, 2 when it is outside, 0 when it is in the band between.
		/// </summary>
		sbyte test(CoordinateReferenceSystem refSys, Coord c);
	}
}
