namespace com.evrerio.me.client_modules.shared.json
{
	/// <summary>
	/// A minimal in-memory text writer built on a StringBuilder.
	/// </summary>
	public class StringWriter
	{
		private System.Text.StringBuilder buf;

		public StringWriter()
		{
			buf = new System.Text.StringBuilder();
		}

		public StringWriter(int initialSize)
		{
			buf = new System.Text.StringBuilder(initialSize);
		}

		/// <summary> 
		/// Write a string.
		/// 
		/// </summary>
		/// <param name="str">Text to be written
		/// </param>
		public void Write(string str)
		{
			buf.Append(str);
		}

		/// <summary> 
		/// Write a portion of an array of characters.
		/// </summary>
		public void Write(char[] str, int off, int len)
		{
			// Copies len characters starting at off. An out-of-range off or len throws from the
			// string constructor.
			buf.Append(new string(str, off, len));
		}

		/// <summary> 
		/// Flush the stream.
		/// </summary>
		public void Flush()
		{
		}

		/// <summary> 
		/// Close the stream.
		/// </summary>
		public void Close()
		{
		}
	}
}
