using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.dotnet.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.io.openConnection;

namespace com.evrerio.trax.client.dotnet.io
{

    public class DotNetConnectionFactory : IConnectionFactory
    {
        public virtual Connection open(string url)
        {
            // The check keeps the message string from being built unless FINER logging is on.
            if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
            {
                TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[DotNetConnectionFactory] open url " + url);
            }

            int posOfPortSeparator = url.LastIndexOf(":");
            int port = int.Parse(url.Substring(posOfPortSeparator + 1));
            string hostName;
            System.Net.Sockets.TcpClient socket;
            if (url.StartsWith("socket://"))
            {
                hostName = url.Substring(9, posOfPortSeparator - 9);
                // The TcpClient constructor connects at once and throws if the host cannot be
                // reached.
                socket = new System.Net.Sockets.TcpClient(hostName, port);
            }
            else
            {
                throw new System.SystemException("protocol not supported: " + url);
            }
            return new DotNetConnection(socket);
        }

        public virtual IHttpRequestor createHttpRequestor()
        {
            // Returns a new requestor on every call.
            return new DotNetHttpRequestor();
        }

    }

}
