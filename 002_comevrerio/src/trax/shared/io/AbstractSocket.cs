using System;

namespace com.evrerio.trax.shared.io
{
	/// <summary>
	/// Limits of the socket layer.
	/// </summary>
	public class AbstractSocket
	{
		/// <summary>
		/// The largest length of one array or PDU read from or written to a stream.
		/// </summary>
		public const int MAX_ALLOWED_IO_LEN = 200000000;
	}
}
