using System;

namespace com.evrerio.trax.client.positiontrack
{
	using RandomWaypointConfigurator = com.evrerio.trax.client.positiontrack.simulator.RandomWaypointConfigurator;

	/// <summary>
	/// Maps int position provider id to int/string position provider factory id used in
	/// the initialisation of the position monitor and registers it
	/// </summary>
	public interface IPositionProviderFactoryFactory
	{

		/// <summary>
		/// id picks the provider type; external, ranConfig and blankCellIdServletURL are used only
		/// by some of them.
		/// </summary>
		PositionProviderFactory initFactory(sbyte id, PositionProviderFactory external, RandomWaypointConfigurator ranConfig, TraXClient tc, String blankCellIdServletURL);

	}

}
