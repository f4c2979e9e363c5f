namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// A response from TraX; its type code tells the response apart on the wire.
	/// </summary>
	public interface Response
	{
		sbyte ResponseType
		{
			get;
		}
	}
}
