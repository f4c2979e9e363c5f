namespace javax.microedition.io
{
	/// <summary>
	/// A connection with an input and an output stream.
	/// </summary>
	public interface StreamConnection:Connection
	{
	}
}
