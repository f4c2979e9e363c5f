using com.evrerio.trax.shared.positiontrack;


namespace com.evrerio.me.client_modules.shared
{
	/// <summary> Interface which is used to implement the location dependable strings. Classes which
	/// are implementing this interface must decide which language they will use when
	/// displaying client internal texts
	/// </summary>
	
	public interface ILocalizationHandler
	{
		
		/// <summary> Current position is used to determine the measurement system (metric or inch)
		/// which is used to display special data (eg. the speed of a friend)
		/// 
		/// </summary>
		/// <param name="pos">The current position as position update
		/// </param>
		/// <returns> true if metric system should be used
		/// </returns>
		
		bool useMetricSystem(PositionUpdate pos);
		
		/// <summary> Current position is used to determine which languagekey should be used to load
		/// a language package for a certain region (eg. europe). A handler can also determine
		/// the package more exactly (eg. berlin) in this case.
		/// the package with specific values
		/// </summary>
		/// <param name="pos">The current position update
		/// 
		/// </param>
		/// <returns> the language key
		/// </returns>
		sbyte getLanguageKey(PositionUpdate pos);
	}
}
