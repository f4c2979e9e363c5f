namespace javax.microedition.io
{
	/// <summary>
	/// A generic connection.
	/// </summary>
	public interface Connection
	{
	}
}
