using System;
using com.evrerio.trax.shared.coordref;

namespace com.evrerio.trax.shared.shape
{
	/// <summary>
	/// An area given in the coordinates of a reference system.
	/// </summary>
	public interface Shape:DistanceEstimator
	{
		bool contains(CoordinateReferenceSystem refSys, Coord p);
		
		/// <summary>
		/// Axis-aligned box around the area, in the units of its coordinates.
		/// </summary>
		Rectangle getBoundingBox(CoordinateReferenceSystem refSys);
	}
}
