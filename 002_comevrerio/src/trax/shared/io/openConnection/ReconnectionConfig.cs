/*
 * Extends the ping settings of ConnectionConfig with the minimum and maximum reconnection timeouts
 * and the number of failures that reaches the maximum, each a plain field read and written through
 * a property. ReconnectionStatus reads these three values to compute its next timeout, and
 * ToString appends them to the base description.
 */
namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Ping config plus the bounds of the reconnection back-off.
	/// </summary>
	public class ReconnectionConfig:ConnectionConfig
	{
		virtual public int ReconnectionTimeoutMinMillis
		{
			get
			{
				return reconnectionTimeoutMinMillis;
			}
			set
			{
				this.reconnectionTimeoutMinMillis = value;
			}
			
		}
		virtual public int ReconnectionTimeoutMaxMillis
		{
			get
			{
				return reconnectionTimeoutMaxMillis;
			}
			set
			{
				this.reconnectionTimeoutMaxMillis = value;
			}
			
		}
		/// <summary>
		/// Number of failed attempts after which the timeout is at its maximum.
		/// </summary>
		virtual public int ProblemsToReachMax
		{
			get
			{
				return problemsToReachMax;
			}
			set
			{
				this.problemsToReachMax = value;
			}
			
		}
		private int reconnectionTimeoutMinMillis;
		private int reconnectionTimeoutMaxMillis;
		private int problemsToReachMax;
		
		/// <summary>
		/// Leaves all three bounds at 0 until they are set through the properties.
		/// </summary>
		public ReconnectionConfig()
		{
		}
		
		/// <summary>
		/// The first three arguments are kept here; the ping period and ping response wait are
		/// handed to ConnectionConfig.
		/// </summary>
		public ReconnectionConfig(int reconnectionTimeoutMinMillis, int reconnectionTimeoutMaxMillis, int problemsToReachMax, int pingPeriodMillis, int timeToWaitForPingResponseMillis):base(pingPeriodMillis, timeToWaitForPingResponseMillis)
		{
			this.reconnectionTimeoutMinMillis = reconnectionTimeoutMinMillis;
			this.reconnectionTimeoutMaxMillis = reconnectionTimeoutMaxMillis;
			this.problemsToReachMax = problemsToReachMax;
		}
		
		public override string ToString()
		{
			return base.ToString() + ", reconnectionTimeoutMinMillis=" + reconnectionTimeoutMinMillis + ", reconnectionTimeoutMaxMillis=" + reconnectionTimeoutMaxMillis + ", problemsToReachMax=" + problemsToReachMax;
		}
	}
}
