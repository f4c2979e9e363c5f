/*
 * Selects the PositionProviderFactory for a source id. Id 3 returns the supplied external factory
 * unchanged. Id 4 and every other id build a RandomWaypointFactory from the bounds, step settings
 * and sleep range in ranConfig. Ids other than 3 and 4 log a warning first, when that level is
 * enabled.
 */
using System;

using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.positiontrack.simulator;

using com.evrerio.trax.shared.io.logging;
using TraXClient = com.evrerio.trax.client.TraXClient;

namespace com.evrerio.trax.client.positiontrack
{
	public class PositionProviderFactoryFactory:IPositionProviderFactoryFactory
	{
		public virtual PositionProviderFactory initFactory(sbyte id, PositionProviderFactory external, RandomWaypointConfigurator ranConfig, TraXClient tc, String blankCellIdServletURL)
		{
			// The flag starts as true and only case 4 clears it, while case 3 returns before the
			// check. For example, id 7 logs the warning and still gets a random waypoint factory.
			bool unrecognized = true;
			switch (id)
			{
				
				case 3: 
				return external;
				
				case 4: 
					unrecognized = false;
				break;
			}
			if (unrecognized && TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[com.evrerio.trax.client.TraXClient.PositionProviderFactoryFactory] unrecognized type of position source: " + id + ". Will anyway initialize RandomWaypointSimulator, which is probably not what you wanted.");
			}
			return new RandomWaypointFactory(ranConfig.MinLat, ranConfig.MaxLat, ranConfig.MinLng, ranConfig.MaxLng, ranConfig.Steps, ranConfig.Sl, ranConfig.MinSleepMillis, ranConfig.MaxSleepMillis);
		}
	}
}
