using System;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Position source codes for the positioning priorities, beside the provider types 0 GPS,
	/// 2 cell id, 3 external, 4 simulator and 6 (listed in DefaultOptions).
	/// </summary>
	public struct PositionUpdate_Fields
	{
		// Pseudo sources, no provider type: the filtered position and the next best provider available.
		public const sbyte SRC_PROVIDER_FILTERED = 10;
		public const sbyte SRC_PROVIDER_NEXTBEST = 11;
	}
}
