/*
 * Adapts a TcpClient to the StreamConnection and Connection interfaces. The input and output
 * getters share one lazily fetched network stream, so reads and writes go through the same object.
 * The data variants wrap that stream in a new BinaryReader or BinaryWriter on each call. close
 * shuts the client and then pauses the caller.
 */
using System;
using System.IO;
using System.Net.Sockets;

using javax.microedition.io;
using com.evrerio.trax.shared.io.logging;

namespace com.evrerio.trax.client.dotnet
{
	public class J2SEConnectionWrapper : StreamConnection, Connection
	{
		private TcpClient s;
		private Stream stream;

		public J2SEConnectionWrapper(TcpClient s)
		{
			this.s = s;
		}

		public virtual Stream openInputStream()
		{
			// The stream is cached on first use, so later calls to either getter return this same
			// instance.
			if (stream == null) {
				stream = s.GetStream();
			}
			return stream;
		}

		public virtual BinaryReader openDataInputStream()
		{
			return new BinaryReader(openInputStream());
		}

		public virtual void close()
		{
			try {
				s.Close();
				// This blocks the calling thread for 5000 ms, and is reached only when Close does
				// not throw.
				System.Threading.Thread.Sleep(5000);
			} catch (Exception e) {
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINEST)) {
					TraXLog.log(TraXLog.LOG_LEVEL_FINEST, "Exception happened in J2SEConnectionWrapper.close()", e);
				}
			}
		}

		public virtual Stream openOutputStream()
		{
			if (stream == null) {
				stream = s.GetStream();
			}
			return stream;
		}

		public virtual BinaryWriter openDataOutputStream()
		{
			return new BinaryWriter(openOutputStream());
		}
	}
}
