namespace com.evrerio.trax.shared.test.interfaces
{
	
	/// <summary>
	/// A value that conditions check, tagged with the identifier of the condition it is meant for.
	/// </summary>
	public interface Event
	{
		object Value
		{
			get;
		}
		System.String Identifier
		{
			get;
		}
	}
}
