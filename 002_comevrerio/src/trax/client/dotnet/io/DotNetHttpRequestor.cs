/*
 * Implements IHttpRequestor with WebRequest through the default proxy. httpRequestRaw returns the
 * body of a GET as a signed-byte array, while httpRequestGET and httpRequestPOST return the body
 * as UTF-8 text lines. Every method catches all exceptions and returns null, which
 * ServiceAnnotator turns into a retry. Only httpRequestRaw sets a timeout and logs its failures.
 */
namespace com.evrerio.trax.client.dotnet.io {
    using com.evrerio.trax.client.io;
    using com.evrerio.trax.shared.io.logging;

    using System;
    using System.IO;
    using System.Net;
    using System.Text;

    public class DotNetHttpRequestor : IHttpRequestor {
        /** Handles HTTP Calls for DotNet Version 2.0 */
        private const int REQUEST_TIMEOUT = 20000;
        /// <summary>
        /// Read buffer reused by every httpRequestRaw call on this instance; each chunk is copied
        /// into the output stream before the next read.
        /// </summary>
        private sbyte[] buffer = new sbyte[16128];

        public virtual sbyte[] httpRequestRaw(String urlString) {
            try {
                TraXLog.log(TraXLog.DEBUG, "[DotNetHttpRequestor] <RAW> requesting: " + urlString);
                Uri url = new Uri(urlString);
                WebRequest httpRequest = WebRequest.Create(url);
                httpRequest.Method = "GET";
                httpRequest.Proxy = GlobalProxySelection.Select;
                // 20 seconds, in milliseconds; the text methods keep WebRequest's default timeout.
                httpRequest.Timeout = REQUEST_TIMEOUT;
                System.Net.WebResponse httpResponse = httpRequest.GetResponse();
                Stream contStream = httpResponse.GetResponseStream();
                // Pre-sizes the output to Content-Length when the server sends one; an unknown
                // length (-1) starts at capacity 0 and the stream grows as needed.
                MemoryStream outs = new MemoryStream(httpResponse.ContentLength > 0 ? (int) httpResponse.ContentLength : 0);
                int len = SupportClass.ReadInput(contStream, buffer, 0, buffer.Length);
                // Reads until ReadInput returns zero or less; each pass converts the whole buffer
                // but writes only the len bytes just read.
                while (len > 0) {
                    outs.Write(SupportClass.ToByteArray(buffer), 0, len);
                    len = SupportClass.ReadInput(contStream, buffer, 0, buffer.Length);
                }
                contStream.Close();
                sbyte[] output = SupportClass.ToSByteArray(outs.ToArray());
                outs.Close();
                return output;
            } catch (Exception e) {
                // Only the stack trace is logged, not the exception message.
                TraXLog.log(TraXLog.ERROR, "[DotNetHttpRequestor] <RAW> requesting " + urlString + " FAILED !\r\n" + e.StackTrace);
                return null;
            }
        }

        public virtual String[] httpRequestGET(String urlString) {
            try {
                TraXLog.log(TraXLog.DEBUG, "[DotNetHttpRequestor] <GET> requesting: " + urlString);
                Uri url = new Uri(urlString);
                WebRequest httpRequest = WebRequest.Create(url);
                httpRequest.Method = "GET";
                httpRequest.Proxy = GlobalProxySelection.Select;
                System.Net.WebResponse httpResponse = httpRequest.GetResponse();
                Stream contStream = httpResponse.GetResponseStream();
                // UTF-8 is forced, and byte order marks are not used to detect another encoding.
                StreamReader in_Renamed = new StreamReader(contStream, Encoding.UTF8, false);
                String[] output = readResponse(in_Renamed);
                in_Renamed.Close();
                return output;
            } catch (Exception) {
                // Unlike httpRequestRaw, a failure here is not logged.
                return null;
            }
        }

        public virtual String[] httpRequestPOST(String urlString, String postData) {
            try {
                TraXLog.log(TraXLog.DEBUG, "[DotNetHttpRequestor] <POST> requesting: " + urlString);
                Uri url = new Uri(urlString);
                WebRequest httpRequest = WebRequest.Create(url);
                httpRequest.Method = "POST";
                httpRequest.Proxy = GlobalProxySelection.Select;
                // The body is encoded with the system's default code page, while the response is
                // read as UTF-8.
                StreamWriter writer = new StreamWriter(httpRequest.GetRequestStream(),
                    Encoding.Default);
                writer.Write(postData);
                writer.Flush();
                // The request stream is closed before GetResponse sends the request and reads the
                // reply.
                writer.Close();
                System.Net.WebResponse httpResponse = httpRequest.GetResponse();
                Stream contStream = httpResponse.GetResponseStream();
                StreamReader in_Renamed = new StreamReader(contStream, Encoding.UTF8, false);
                String[] output = readResponse(in_Renamed);
                in_Renamed.Close();
                return output;
            } catch (Exception) {
                return null;
            }
        }

        private String[] readResponse(StreamReader in_Renamed) {
            System.Collections.ArrayList responseVector = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
            // ReadLine strips line endings. An empty body gives an empty array, which stays
            // distinct from the null returned on failure.
            for (String responseString = in_Renamed.ReadLine(); responseString != null; responseString = in_Renamed.ReadLine()) {
                responseVector.Add(responseString);
            }
            String[] responses = new String[responseVector.Count];
            for (int i = 0; i < responses.Length; i++) {
                responses[i] = (String) responseVector[i];
            }
            return responses;
        }
    }
}
