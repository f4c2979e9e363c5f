namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Data that rides along with the ping period update.
	/// </summary>
	public interface IPiggyBackedPDUProvider
	{
		/// <summary>
		/// Type byte written before the data.
		/// </summary>
		sbyte PDUType
		{
			get;
		}
		/// <summary>
		/// Time in milliseconds since 1970 of the oldest data waiting.
		/// </summary>
		long OldestDataAge
		{
			get;
		}
		
		bool hasData();
		
		/// <summary>
		/// Returns the waiting data and removes it.
		/// </summary>
		sbyte[] getAndCleanData();
	}
}
