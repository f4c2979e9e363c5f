/*
 * Holds a plugin's connection and display status in plain fields that callers read through getters
 * and change through setters. update copies roaming, connection, position availability and
 * position source from a TraXStatus in one step, and stamps InfoCollector.LAST_CONNECTION_TIME
 * when the connection comes up; the remaining flags change only through their own setters.
 * BusyState and Busy share busyState, and PositioningSource and PositionSource share
 * positionSource, with one property of each pair reading and the other writing.
 */
using System;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.trax.client.saps;

namespace com.evrerio.me.client_modules.shared
{
	/// <summary>
	/// This class provides status information about the plugin. Components
	/// may receive an {@link IPluginStatus} when implementing IPlugin to
	/// inform them to what extent the plugin is connected, whether it is
	/// roaming etc.
	/// </summary>
	public class PluginStatus : IPluginStatus
	{
		virtual public sbyte BusyState
		{
			get
			{
				return busyState;
			}
			
		}
		virtual public sbyte PositioningSource
		{
			get
			{
				return positionSource;
			}
			
		}
		virtual public sbyte Busy
		{
			set
			{
				this.busyState = value;
			}
			
		}
		virtual public sbyte PositionSource
		{
			set
			{
				positionSource = value;
			}
			
		}
		/// <summary>
		/// Starts true, so acceptance is reported until setEulaAccepted(false) is called.
		/// </summary>
		private bool eulaAccepted = true;
		private bool connected;
		private bool synching;
		private bool positionAvailable;
		private sbyte positionSource;
		private int unreadEvents;
		private bool activated;
		private bool updateAvailable;
		private bool roaming;
		private System.String busyString = "";
		/// <summary>
		/// One flag per quick-tip screen, all false at start, so shouldShowQuicktip returns true
		/// for screens 0 to 2 until setQuickTipShown marks them.
		/// </summary>
		private bool[] quickTipShown = new bool[3];
		private sbyte busyState;
		private sbyte errorCode;
		
		public virtual bool getPositionAvailable()
		{
			return positionAvailable;
		}
		
		/// <summary>
		/// An authentication error is only logged, and the fields are still copied. Connection is
		/// read before setConnected overwrites it, so the time is stamped only on a change from
		/// disconnected to connected.
		/// </summary>
		public virtual void update(TraXStatus newStatus)
		{
			if (newStatus.AuthenticationError)
			{
				((PushPluginController) PushPluginController.instance()).log(ILogger_Fields.ERROR, "[PushPluginController] ## AUTHENTICATION ERROR in TraXStatus! ##");
			}
			setRoaming(newStatus.Roaming);
			if (!getConnected() && newStatus.Connected)
			{
				// Subtracting the ticks of 1970-01-01 and dividing by 10,000 ticks per millisecond
				// gives milliseconds since then on the local clock, as DateTime.Now is local; 5
				// seconds past that point is 50,000,000 ticks, stored as 5000.
				InfoCollector.LAST_CONNECTION_TIME = (System.DateTime.Now.Ticks - 621355968000000000L)/10000L;
			}
			setConnected(newStatus.Connected);
			setPositionAvailable(newStatus.PositionAvailable);
			PositionSource = newStatus.CurrentPositionSource;
		}
		

		
		public virtual bool getConnected()
		{
			return connected;
		}
		
		public virtual void  setConnected(bool connected)
		{
			this.connected = connected;
		}
		
		public virtual void  setSynching(bool synching)
		{
			this.synching = synching;
		}
		
		public virtual bool isSynching()
		{
			return synching;
		}
		
		public virtual int getUnreadEvents()
		{
			return unreadEvents;
		}
		
		public virtual bool isActivated()
		{
			return activated;
		}
		
		public virtual bool isUpdateAvailable()
		{
			return updateAvailable;
		}
		
		public virtual bool isRoaming()
		{
			return roaming;
		}
		
		
		
		public virtual System.String getBusyString()
		{
			return busyString;
		}
		
		
		
		public virtual bool getEulaAccepted()
		{
			return eulaAccepted;
		}
		
		/// <summary>
		/// screen indexes the three-element array directly, so any value outside 0 to 2, negative
		/// included, throws IndexOutOfRangeException, as it does in setQuickTipShown.
		/// </summary>
		public virtual bool shouldShowQuicktip(sbyte screen)
		{
			return !quickTipShown[screen];
		}
		
		//##  protected methods
		
		protected internal virtual void  setPositionAvailable(bool positionAvailable)
		{
			this.positionAvailable = positionAvailable;
		}
		
		protected internal virtual void  setUnreadEvents(int unreadEvents)
		{
			this.unreadEvents = unreadEvents;
		}
		
		protected internal virtual void  setActivated(bool activated)
		{
			this.activated = activated;
		}
		
		protected internal virtual void  setUpdateAvailable(bool updateAvailable)
		{
			this.updateAvailable = updateAvailable;
		}
		
		protected internal virtual void  setRoaming(bool roaming)
		{
			this.roaming = roaming;
		}
		
		public virtual void  setBusyString(System.String busyString)
		{
			this.busyString = busyString;
		}
		
		public virtual void  setQuickTipShown(sbyte screen, bool shown)
		{
			quickTipShown[screen] = shown;
		}
		
		public virtual void  setEulaAccepted(bool eulaAccepted)
		{
			this.eulaAccepted = eulaAccepted;
		}
		
		protected internal virtual void  setErrorCode(sbyte errorCode)
		{
			this.errorCode = errorCode;
		}
		
		public virtual sbyte getErrorCode()
		{
			return errorCode;
		}
		
		private bool isInSleepMode_Renamed_Field;
		
		
		public virtual bool isInSleepMode()
		{
			return isInSleepMode_Renamed_Field;
		}
		
		public virtual void  setInSleepMode(bool isInSleepMode)
		{
			this.isInSleepMode_Renamed_Field = isInSleepMode;
		}
	}
}
