namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// A request to TraX; its type code tells the request apart on the wire.
	/// </summary>
	public interface Request
	{
		sbyte RequestType
		{
			get;
		}
	}
}
