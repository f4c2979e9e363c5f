namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// An object aimed at several targets (user ids).
	/// </summary>
	public interface MultiTarget
	{
		System.String[] getMTs();
		
		void  setMTs(System.String[] mts);
		
		/// <summary>
		/// Returns a copy of this object with the targets replaced by newMTs.
		/// </summary>
		MultiTarget copyFlat(System.String[] newMTs);
	}
}
