/*
 * Wraps HttpWebRequest for form-encoded posts and offers close helpers for TCP connections that
 * absorb errors. post builds the request and writes its body but does not fetch a response. doPost
 * and doPostToString call post, then GetResponse, read the body line by line and close the
 * response stream in a finally block. The close overloads skip null arguments and catch exceptions
 * from the close calls, so callers need no handling of their own.
 */
using System;

namespace com.evrerio.trax.shared.dotnet.util
{
	public class DotNetIOUtil
	{
		public static System.Collections.ArrayList doPost(Uri url, System.Collections.Hashtable keyValues, bool control)
		{
			// The -1 is passed through to post, which only sets Timeout for positive values, so
			// the request keeps its default timeout.
			return doPost(url, keyValues, control, - 1);
		}

		public static System.Collections.ArrayList doPost(Uri url, System.Collections.Hashtable keyValues, bool control, int timeOutMillis)
		{
			// call server
			System.Net.HttpWebRequest conn = null;
			System.IO.Stream @is = null;
			try
			{
				conn = post(url, keyValues, timeOutMillis);

				System.Net.WebResponse serverResponse = conn.GetResponse();
				@is = serverResponse.GetResponseStream();
				System.IO.StreamReader lineReader = new System.IO.StreamReader(@is);
				System.Collections.ArrayList lines = new System.Collections.ArrayList();
				string line;
				// ReadLine strips both \n and \r\n endings, so a body 'a\r\nb\n' yields the two
				// entries 'a' and 'b'; an empty body yields an empty list.
				while ((line = lineReader.ReadLine()) != null)
				{
					lines.Add(line);
				}
				return lines;
			}
			finally
			{
				if (@is != null)
				{
					@is.Close();
				}
			}
		}

		public static string doPostToString(Uri url, System.Collections.Hashtable keyValues)
		{
			// call server
			System.Net.HttpWebRequest conn = null;
			System.IO.Stream @is = null;
			try
			{
				conn = post(url, keyValues);

				System.Net.WebResponse serverResponse = conn.GetResponse();
				@is = serverResponse.GetResponseStream();
				System.IO.StreamReader lineReader = new System.IO.StreamReader(@is);
				string line;
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				bool first = true;
				// Lines are rejoined with '\n' only between them, so 'a\r\nb\n' becomes 'a\nb'
				// with no trailing newline, and an empty body gives an empty string.
				while ((line = lineReader.ReadLine()) != null)
				{
					if (first)
					{
						first = false;
					}
					else
					{
						sb.Append("\n");
					}
					sb.Append(line);
				}
				return sb.ToString();
			}
			finally
			{
				if (@is != null)
				{
					@is.Close();
				}
			}
		}

		/// <summary>
		/// Closes a socket. safe in terms of no error handlng required.
		/// </summary>
		/// <param name="s"> """ </param>
		/// <param name="in">
		///            """ </param>
		/// <param name="out">
		///            """ </param>
		public static void close(System.Net.Sockets.TcpClient s, System.Net.Sockets.NetworkStream @in, System.Net.Sockets.NetworkStream @out)
		{
			// Each argument is closed in its own try block, so a failure on one still lets the
			// others be closed.
			if (s != null)
			{
				try
				{
					s.Close();
				}
				catch (Exception)
				{
					// swallow because we don't care
				}
			}

			if (@in != null)
			{
				try
				{
					@in.Close();
				}
				catch (Exception)
				{
					// swallow because we don't care
				}
			}

			if (@out != null)
			{
				try
				{
					@out.Close();
				}
				catch (Exception)
				{
					// swallow because we don't care
				}
			}
		}

		public static void close(System.Net.Sockets.TcpClient conn)
		{
			if (conn != null)
			{
				// Only IOException is caught here; other exceptions from GetStream or Close reach
				// the caller.
				try
				{
					System.IO.Stream @out = conn.GetStream();
					if (@out != null)
					{
						@out.Close();
					}
				}
				catch (System.IO.IOException)
				{
				}
				try
				{
					System.IO.Stream @in = conn.GetStream();
					if (@in != null)
					{
						@in.Close();
					}
				}
				catch (System.IO.IOException)
				{
				}
			}
		}

		public static System.Net.HttpWebRequest post(Uri url, System.Collections.Hashtable keyValues)
		{
			return post(url, keyValues, - 1);
		}

		public static System.Net.HttpWebRequest post(Uri url, System.Collections.Hashtable keyValues, int timeOutMillis)
		{
			System.IO.Stream os = null;
			try
			{
				System.Net.HttpWebRequest conn = (System.Net.HttpWebRequest) System.Net.WebRequest.Create(url);
				// Zero or negative leaves Timeout at the request's default.
				if (timeOutMillis > 0)
				{
					conn.Timeout = timeOutMillis;
				}
				if (keyValues != null)
				{
					System.Text.StringBuilder urlParamStr = null;
					System.Collections.IEnumerator it2 = keyValues.GetEnumerator();
					// Builds the body as key=value pairs joined by '&', e.g. {a:1, b:2} gives
					// 'a=1&b=2'. The pair order follows the Hashtable's enumeration, not insertion
					// order. Keys and values are cast to string, so entries of any other type
					// throw.
					while (it2.MoveNext())
					{
						System.Collections.DictionaryEntry thisEntry = (System.Collections.DictionaryEntry) it2.Current;
						// Get items from Map
						string param = com.evrerio.me.client_modules.shared.gui.Utilities.urlEncode((string) thisEntry.Key) + "=" + com.evrerio.me.client_modules.shared.gui.Utilities.urlEncode((string) thisEntry.Value);
						if (urlParamStr == null)
						{
							urlParamStr = new System.Text.StringBuilder(param);
						}
						else
						{
							urlParamStr.Append("&" + param);
						}
					}

					// With null or empty keyValues no body is written and Method stays at its
					// default of GET.
					if (urlParamStr != null)
					{
						conn.Method = "POST";
						conn.ContentType = "application/x-www-form-urlencoded";
						os = conn.GetRequestStream();
						System.IO.StreamWriter osw = new System.IO.StreamWriter(os);
						osw.Write(urlParamStr.ToString());
						osw.Flush();
						os.Close();
					}
				}

				return conn;
			}
			finally
			{
				if (os != null)
				{
					os.Close();
				}
			}
		}


	}

} // namespace com.evrerio.trax.shared.dotnet.util
