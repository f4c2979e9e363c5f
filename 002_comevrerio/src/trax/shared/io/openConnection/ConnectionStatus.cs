using System;

namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Ping timing and liveness of one connection. Times are milliseconds since 1970, taken from
	/// DateTime.UtcNow, so local clock shifts do not change the intervals.
	/// </summary>
	public class ConnectionStatus
	{
		virtual public int CurrentPingPeriod
		{
			get
			{
				return config.getPingPeriodMillis();
			}
			
		}
		/// <summary>
		/// True while a data PDU is being read; the server then counts as alive.
		/// </summary>
		virtual public bool CurrentlyReceivingData
		{
			get
			{
				return currentlyReceivingData;
			}
			set
			{
				this.currentlyReceivingData = value;
			}
			
		}
		/// <summary>
		/// Time of the last message or ping sent or message received.
		/// </summary>
		virtual protected internal long LastAction
		{
			get
			{
				return System.Math.Max(lastPingSent, System.Math.Max(lastMessageSent, lastMessageReceived));
			}
			
		}
		private ConnectionConfig config;
		private volatile bool waitingForPing;
		private volatile bool currentlyReceivingData;
		protected internal volatile bool connectionWasLost_Renamed_Field;
		protected internal long lastMessageReceived;
		protected internal long lastMessageSent;
		protected internal long lastPingSent;
		
		public ConnectionStatus(ConnectionConfig config)
		{
			this.config = config;
		}
		
		internal static long currentTimeMillis()
		{
			return (System.DateTime.UtcNow.Ticks - 621355968000000000L) / 10000L;
		}
		
		/// <summary>
		/// True when no ping is outstanding and a ping period has passed since the last action.
		/// </summary>
		public virtual bool ping()
		{
			return !waitingForPingResponse() && currentTimeMillis() > LastAction + CurrentPingPeriod;
		}
		
		public virtual void  pingSent()
		{
			lastPingSent = currentTimeMillis();
			waitingForPing = true;
		}
		
		public virtual void  pingReceived()
		{
			waitingForPing = false;
		}
		
		public virtual void  messageSent()
		{
			lastMessageSent = currentTimeMillis();
		}
		
		public virtual void  messageReceived()
		{
			lastMessageReceived = currentTimeMillis();
		}
		
		/// <summary>
		/// Forgets the outstanding ping, so a new connection does not start as dead.
		/// </summary>
		public virtual void  connectionWasLost()
		{
			connectionWasLost_Renamed_Field = true;
			waitingForPing = false;
			currentlyReceivingData = false;
		}
		
		/// <summary>
		/// False once a ping has gone unanswered for longer than TimeToWaitForPingResponseMillis,
		/// unless data is arriving.
		/// </summary>
		public virtual bool serverIsAlive()
		{
			return !waitingForPing || currentlyReceivingData || currentTimeMillis() - lastPingSent <= config.TimeToWaitForPingResponseMillis;
		}
		
		protected internal virtual bool waitingForPingResponse()
		{
			return waitingForPing;
		}
	}
}
