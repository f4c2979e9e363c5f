namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// An open link to the server as GenericOpenConnectionClient uses it.
	/// </summary>
	public interface Connection
	{
		System.IO.Stream InputStream
		{
			get;
		}
		System.IO.Stream OutputStream
		{
			get;
		}
		void  close();
	}
}
