/*
 * Holds tracking connection settings (security token, URL list, user and app identifiers) on top
 * of the five timing values passed to the base constructor, and reads and writes itself through
 * ClientSerialisor.
 */
using System.Text;

namespace com.evrerio.trax.client.io
{
	using com.evrerio.trax.shared.io.openConnection;

	public class TrackingConnection : AdaptivePingReconnectionConfig, ClientSerialisable
	{
		private string securityToken;
		private string[] trackingURLs;
		private string userName;
		private string appId;
		virtual public string SecurityToken
		{
			get
			{
				return securityToken;
			}
			set
			{
				this.securityToken = value;
			}
		}
		virtual public string[] TrackingURLs
		{
			get
			{
				return trackingURLs;
			}
			set
			{
				this.trackingURLs = value;
			}
		}
		/// <summary>
		/// UserId is backed by the userName field, which ToString prints under the label userName.
		/// </summary>
		virtual public string UserId
		{
			get
			{
				return userName;
			}
			set
			{
				this.userName = value;
			}
		}
		virtual public string AppId
		{
			get
			{
				return appId;
			}
			set
			{
				this.appId = value;
			}
		}
		public TrackingConnection(int reconnectionTimeoutMinMillis, int reconnectionTimeoutMaxMillis, int problemsToReachMax, int pingPeriodMillis, int timeToWaitForPingResponseMillis, string securityToken, string[] trackingURLs, string userName, string appId) : base(reconnectionTimeoutMinMillis, reconnectionTimeoutMaxMillis, problemsToReachMax, pingPeriodMillis, timeToWaitForPingResponseMillis)
		{
			this.securityToken = securityToken;
			this.trackingURLs = trackingURLs;
			this.userName = userName;
			this.appId = appId;
		}

		/// <summary>
		/// The empty constructor leaves this class's fields null for deserialize to fill through
		/// readTrackingConnection.
		/// </summary>
		public TrackingConnection()
		{
		}

		public override string ToString()
		{
			StringBuilder strbld = new StringBuilder();
			// A null URL array prints as empty; URLs are joined with semicolons, so [a, b] gives
			// a;b.
			int arrl = trackingURLs == null ? 0 : trackingURLs.Length;
			for (int i = 0; i < arrl; i++)
			{
				if (i > 0)
				{
					strbld.Append(";");
				}
				strbld.Append(trackingURLs[i]);
			}
			return "userName= " + userName + ", appId=" + appId + ", securityToken=" + securityToken + ", trackingURLs=" + strbld + ", " + base.ToString();
		}

		public virtual void deserialize(ClientSerialisor s)
		{
			s.readTrackingConnection(this);
			// Unlike the action classes, this trailer uses an int length: serialize writes a zero
			// int-length block and deserialize skips one.
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}

		public virtual void serialize(ClientSerialisor s)
		{
			s.writeTrackingConnection(this);
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

	}

}
