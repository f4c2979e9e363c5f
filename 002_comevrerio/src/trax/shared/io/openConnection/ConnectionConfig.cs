/*
 * Holds two millisecond settings, a ping period and how long to wait for a ping response, with no
 * behaviour beyond storing and printing them.
 */
namespace com.evrerio.trax.shared.io.openConnection
{
	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	/// <summary>
	/// Config for pings and for resending after timeout.
	/// </summary>
	public class ConnectionConfig
	{

		/// <summary>
		/// Both values start at 0 and stay there when the parameterless constructor is used;
		/// nothing here rejects negative values.
		/// </summary>
		private int pingPeriodMillis = 0;
		private int timeToWaitForPingResponseMillis = 0;

		public virtual int TimeToWaitForPingResponseMillis
		{
			get
			{
				return timeToWaitForPingResponseMillis;
			}
			set
			{
				this.timeToWaitForPingResponseMillis = value;
			}
		}
		public virtual int getPingPeriodMillis()
		{
			return pingPeriodMillis;
		}


		public ConnectionConfig()
		{
		}

		public ConnectionConfig(int pingPeriodMillis, int timeToWaitForPingResponseMillis)
		{
			this.pingPeriodMillis = pingPeriodMillis;
			this.timeToWaitForPingResponseMillis = timeToWaitForPingResponseMillis;
		}

		public virtual void setPingPeriodMillis(int pingPeriodMillis)
		{
			this.pingPeriodMillis = pingPeriodMillis;
		}

		/// <summary>
		/// Prints both values, e.g. 'pingPeriodMillis=5000, timeToWaitForPingResponseMillis=2000'.
		/// </summary>
		public override string ToString()
		{
			return "pingPeriodMillis=" + pingPeriodMillis + ", timeToWaitForPingResponseMillis=" + timeToWaitForPingResponseMillis;
		}
	}

} // namespace com.evrerio.trax.shared.io.openConnection
