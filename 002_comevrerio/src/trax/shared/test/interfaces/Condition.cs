namespace com.evrerio.trax.shared.test.interfaces
{
	
	/// <summary>
	/// A condition that is fed events and tells whether it has been satisfied.
	/// </summary>
	public interface Condition
	{
		bool Satisfied
		{
			get;
		}
		
		/// <returns> true if the event satisfied this condition
		/// </returns>
		bool checkEvent(Event e);
	}
}
