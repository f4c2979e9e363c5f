namespace javax.microedition.io
{
	/// <summary>
	/// A generic connection; close releases it.
	/// </summary>
	public interface Connection
	{
		void  close();
	}
}
