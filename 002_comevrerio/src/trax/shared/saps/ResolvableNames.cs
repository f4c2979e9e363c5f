namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Holds target names that a NameResolver can replace.
	/// </summary>
	public interface ResolvableNames
	{
		void  resolveNames(NameResolver nr);
	}
}
