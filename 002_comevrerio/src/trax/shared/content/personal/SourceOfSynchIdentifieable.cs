namespace com.evrerio.trax.shared.content.personal
{
	
	/// <summary>
	/// Something that carries the id of the synchronisation it came from, read and written as an int.
	/// </summary>
	public interface SourceOfSynchIdentifieable
	{
		int SourceOfSynch
		{
			get;
			set;
		}
	}
}
