/*
 * Declares createSocket(host, port) returning a TcpClient; the body throws an Exception on each
 * call.
 */
using System;
using System.Net.Sockets;

namespace com.evrerio.trax.client.dotnet
{
	public class EvrerioSSLSocketFactory
	{
		public TcpClient createSocket(String host, int port)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
