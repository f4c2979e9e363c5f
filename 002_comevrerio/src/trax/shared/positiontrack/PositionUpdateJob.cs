using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// A job that watches position fixes on behalf of a request.
	/// </summary>
	public interface PositionUpdateJob:PositionChecker, NextUpdateEstimator, Serialisable
	{
		/// <summary>
		/// Wire code of the job kind: 1 periodic, 2 distance, 4 zone, 5 grid cell.
		/// </summary>
		sbyte Type{get;}
	}
}
