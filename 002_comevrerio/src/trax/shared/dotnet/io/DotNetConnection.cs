/*
 * Wraps a TcpClient as a Connection, hands out its network stream lazily for input and output, and
 * closes the streams and the client in close.
 */
using System;
using com.evrerio.trax.shared.io.openConnection;
using System.Net.Sockets;
using System.IO;

namespace com.evrerio.trax.shared.dotnet.io
{
	
	public class DotNetConnection:Connection
	{
		virtual public System.IO.Stream InputStream
		{
			get
			{
				if (in_Renamed == null)
				{
					// TcpClient.GetStream returns the same NetworkStream on every call, so input
					// and output are one object and close closes it twice.
					in_Renamed = s.GetStream();
				}
				return in_Renamed;
			}
			
		}
		virtual public System.IO.Stream OutputStream
		{
			get
			{
				if (out_Renamed == null)
				{
					out_Renamed = s.GetStream();
				}
				return out_Renamed;
			}
			
		}
		private System.Net.Sockets.TcpClient s;
		
		private System.IO.Stream in_Renamed;
		private System.IO.Stream out_Renamed;
		
		
		public DotNetConnection(System.Net.Sockets.TcpClient s)
		{
			this.s = s;
		}
		
		public virtual void  close()
		{
			if (in_Renamed != null)
			{
				try
				{
					in_Renamed.Close();
				}
				catch (System.IO.IOException)
				{
				}
			}

			if (out_Renamed != null)
			{
				try
				{
					out_Renamed.Close();
				}
				catch (System.IO.IOException)
				{
				}
			}
			
			// Errors from each close are swallowed, so a failing stream does not stop the client
			// from being closed.
			if (s != null)
			{
				try
				{
					s.Close();
				}
				catch (System.Exception)
				{
				}
			}
		}

		public override System.String ToString()
		{
			return s.ToString();
		}
	}
}
