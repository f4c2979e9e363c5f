namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Maps a target name to the name it is known by.
	/// </summary>
	public interface NameResolver
	{
		System.String getResolvedName(System.String name);
	}
}
