/*
 * Declares a static open entry point that turns a URL into a Connection; the body throws an
 * Exception on every call.
 */
using System;

namespace javax.microedition.io
{
	public class Connector
	{
		internal static Connection open(String url)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
