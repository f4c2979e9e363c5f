namespace com.evrerio.trax.client.positiontrack
{
	using RandomWaypointConfigurator = com.evrerio.trax.client.positiontrack.simulator.RandomWaypointConfigurator;

	/// <summary>
	/// The application's handle on positioning: which sources to use, in which order, and the
	/// settings of the simulated and the manual source.
	/// </summary>
	public interface PositioningControl
	{
		/// <summary>
		/// Source codes, best first: provider types (0 GPS, 2 cell id, 3 manual, 4 simulator) or
		/// the pseudo sources of PositionUpdate_Fields. Codes without a provider are skipped.
		/// </summary>
		sbyte[] Priorities{set;}

		/// <summary>
		/// Starts the providers of the priority list; before this nothing is measured.
		/// </summary>
		void startPositioning();

		/// <summary>
		/// Replaces the simulator by one built from the configuration; the simulator (source 4)
		/// exists only once this has been called.
		/// </summary>
		void configureRandomWaypointSimulator(RandomWaypointConfigurator config);

		void configureRandomWaypointSimulator(double minLat, double maxLat, double minLng, double maxLng, int steps, int millisPerStep, int minSleep, int maxSleep);

		/// <summary>
		/// Gives the manual source (3) a WGS84 position.
		/// </summary>
		void setManualWGS84Position(double lat, double lon, float z);
	}
}
