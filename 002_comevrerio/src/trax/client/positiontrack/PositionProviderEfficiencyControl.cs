namespace com.evrerio.trax.client.positiontrack
{
	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;

	/// <summary>
	/// These methodes work always, in every state which sensors might have
	/// </summary>
	public interface PositionProviderEfficiencyControl
	{
		/// <summary>
		/// True while the provider is in sleep mode.
		/// </summary>
		bool Sleeping{get;}

		/// <summary>
		/// Last fix, whether or not it is still current.
		/// </summary>
		PositionUpdate LastKnownPosition{get;}

		/// <summary>
		///  NON_MANDATORY_DETAIL
		/// Besonders bei WiMo QC-Handy's wurde die Arbeitsweise
		/// des GPS-Moduls sehr stark beeinträchtigt, wenn eine Positionsanforderung
		/// für eine kurze Zeit verweilte, und dann wieder von einer neuen überschrieben
		/// wurde. Scheinbar blieb das Modul für ~30 Sekunden in einem ungültigen
		/// Zustand.
		/// 
		/// Deshalb wurden alle dafür nötigen Maßnahmen vorgesehen, aus Sicht der Position-Provider (sleep)
		/// und aus Sicht des Client-Frameworks (Das den Sleep-Mode aufruft und wieder terminiert)-> siehe coordModeChangedDueToEventWithRange
		/// in PositionTracker
		/// </summary>
		void sleep(int minDistance, long minTime);
		/// <summary>
		/// Leaves sleep mode set by sleep.
		/// </summary>
		void wakeup();
	}

}
