namespace com.evrerio.me.client_modules.shared
{
	using AList = System.Collections.ArrayList;
	using com.evrerio.me.client_modules.shared.gui;
	using com.evrerio.me.shared.events;
	using com.evrerio.trax.shared;
	using com.evrerio.trax.shared.analytics;
	
	/// <summary> The <code>AnalyticsReporter</code> intermediates between logical client
	/// components like the gui package and the TraX Client's internal usage data
	/// reporting system.
	/// </summary>
	public class AnalyticsReporter:IAnalyticsReporter, IPluginStatusListener
	{
		private const bool DEBUG = false;
		private bool initiated;
		private ClientEventQueue analQueue;
		private bool isRoaming;
		private PushPluginController ppc;
		private bool firstTimeUsage;
		
		private AList preInitEvents = AList.Synchronized(new AList(10));
		
		/// <summary> Adds the passed event to the internal buffer of early incoming events that may be pushed into the
		/// client event queue from the server as soon as this client is connected to it.
		/// 
		/// </summary>
		/// <param name="event_Renamed">Some token from the supported events the queue provides.
		/// </param>
		private void  bufferPreInitEvent(ClientEvent event_Renamed)
		{
			lock (preInitEvents.SyncRoot)
			{
				preInitEvents.Add(event_Renamed);
			}
			// Once over 150 entries, the buffer is cut to a capacity of 100.
			if (preInitEvents.Count > 150)
				SupportClass.SetCapacity(preInitEvents, 100);
		}
		
		/// <summary> Either pushes the passed event as soon as the client is connected for sure to the analytics server, or into
		/// a buffer that is eventually flushed into a newly created connection to that server.
		/// 
		/// </summary>
		/// <param name="event_Renamed">Some token from the supported events the queue provides.
		/// </param>
		private void  bufferOrLogEvent(ClientEvent event_Renamed)
		{
			// Does nothing unless DefaultOptions.RELEASE is set.
			if (!DefaultOptions.RELEASE)
				return ;
			
			// Timestamp in milliseconds since 1970, taken when the event is reported, not when it
			// is flushed.
			event_Renamed.Time = (System.DateTime.UtcNow.Ticks - 621355968000000000L) / 10000;
			event_Renamed.FirstTimeUsage = firstTimeUsage;
			// Before doInit the queue is null, so events must wait in the buffer.
			if (!initiated)
			{
				bufferPreInitEvent(event_Renamed);
				return ;
			}
			
			analQueue.logEvent(event_Renamed);
		}
		

		/// <summary> Reports whenever an action should have been carried out for an active notification.
		/// <p> There is an assumption, that the actions are carried out always because an active
		/// active notification inside it's range is considered to call the user.
		/// </summary>
		/// <param name="event_Renamed">
		/// @see     com.evrerio.me.client_modules.shared.gui.IAnalyticsReporter#reportActionActivated(com.evrerio.me.client_modules.shared.gui.PushEvent,
		/// com.evrerio.me.shared.events.Action)
		/// </param>
		public virtual void  reportActionActivated(IPushEvent event_Renamed, Action action)
		{
			// The distance is narrowed to short, so values outside its range wrap.
			bufferOrLogEvent(new ActionClientEvent(event_Renamed.getSubscriptionId(), (short) event_Renamed.CurrentDistance, action.ActionType, event_Renamed.ID));
		}
		
		/// <summary> Sends a report to the analytics server as soon as the user has entered a channel.
		/// 
		/// </summary>
		/// <param name="enteredService">The channel which the user has entered.
		/// </param>
		/// <seealso cref="com.evrerio.me.client_modules.shared.gui.IAnalyticsReporter#reportChannelEntered(com.evrerio.me.client_modules.shared.gui.PushEvent)">
		/// </seealso>
		public virtual void  reportChannelEntered(IService enteredService)
		{
			bufferOrLogEvent(new ChannelOpenClientEvent(enteredService.getID()));
		}
		
		/// <summary> Reports to the analytics server whenever the help has been opened.
		/// 
		/// </summary>
		/// <param name="screen">The name of the help screen that is shown to the user.
		/// </param>
		public virtual void  reportHelpOpened(System.String screen)
		{
			bufferOrLogEvent(new HelpClientEvent(screen));
		}
		
		/// <summary> Sends a report of the time spent by the user looking at the most recently displayed tab in the
		/// GUI's webview at that point.
		/// 
		/// </summary>
		/// <param name="event">The event that has been read by the user.
		/// </param>
		/// <param name="readTimeMillis">The time that the user needed to read this event.
		/// </param>
		/// <param name="listPosition">The 0-based position this event was shown in in the internal list of
		/// event cards available to the plugin.
		/// </param>
		public virtual void  reportPageView(IPushEvent event_Renamed, long readTimeMillis, int listPosition)
		{
			if (event_Renamed == null)
				return ;
			PageViewClientEvent pvce = new PageViewClientEvent(event_Renamed.getSubscriptionId());
			pvce.EventId = event_Renamed.ID;
			// Position and read time are narrowed to sbyte and int; positions above 127 wrap.
			pvce.PosInList = (sbyte) listPosition;
			pvce.TimeReadInMillis = (int) readTimeMillis;
			bufferOrLogEvent(pvce);
		}
		
		/// <summary> Gathers information about sorting priorities and extents and sends them to
		/// the collecting server.
		/// <p>
		/// This method references objects of the classes {@link Service} and
		/// {@link PushEvent} directly for <b> performance reasons </b>.
		/// 
		/// </summary>
		/// <param name="leftEvent">The event that has been considered to be the most
		/// relevant during the session ended with this method invocation.
		/// If the event has not been known or has not been on top at any
		/// time the passed parameter is <code>null</code>
		/// 
		/// </param>
		/// <seealso cref="com.evrerio.me.client_modules.shared.gui.IAnalyticsReporter#reportChannelClosed(com.evrerio.me.client_modules.shared.gui.PushEvent)">
		/// </seealso>
		public virtual void  reportChannelClosed(IPushEvent leftEvent)
		{
			// Without a controller the service sorting data cannot be looked up, so nothing is
			// reported.
			if (leftEvent == null || ppc == null)
				return ;
			PushEvent pe = (PushEvent) leftEvent;
			ChannelCloseEvent reportEvent = new ChannelCloseEvent(leftEvent.getSubscriptionId());
			reportEvent.MaxDistance = leftEvent.CurrentDistance;
			
			Service s = (Service) ppc.getServiceToId(leftEvent.getSubscriptionId());
			if (s == null)
				return ;
			sbyte[] idx = s.SortingPriorities;
			// A negative first priority means no primary sort index is reported.
			if (idx[0] >= 0)
				reportEvent.MaxPrimarySortIndex = pe.AdditionalSortingIndices[idx[0]];
			reportEvent.SubscriptionID = leftEvent.getSubscriptionId();
			bufferOrLogEvent(reportEvent);
		}
		
		/// <summary> Sends an event reporting a restart of the TraXClient instance which could not be deemed a
		/// clean one, i.e. a normal application life cycle restart, but in fact contained a crash, blackscreen
		/// or other anomalous value.
		/// 
		/// </summary>
		public virtual void  reportDirtyRestart()
		{
			bufferOrLogEvent(new RestartClientEvent());
		}
		
		/// <summary> Sends a usage event into the server queue which contains information on how long it took until
		/// this client was enqueued into a SAP session and was waiting for events.
		/// 
		/// </summary>
		/// <param name="timeInMillis">Time of registration in millis.
		/// 
		/// </param>
		/// <param name="platformString">String containing platform name and device model information.
		/// 
		/// </param>
		/// <param name="firstTimeUsage">Some sort of boolean that specifies whether the user of this client has been
		/// using a TraX application before or started with this application for the first time.
		/// </param>
		public virtual void  reportTimeToFirstEvent(int timeInMillis, System.String platformString, bool firstTimeUsage)
		{
			FirstClientEvent fce = new FirstClientEvent(timeInMillis);
			fce.ClientPlatform = platformString;
			fce.FirstTimeUsage = firstTimeUsage;
			fce.ClientVersion = (DefaultOptions.VERSION);
			fce.TimeTakenInMillis = timeInMillis;
			bufferOrLogEvent(fce);
		}
		
		/// <summary> Respawn from the plugin controller's status listening system</summary>
		/// <param name="newStatus">The status that has been updated by the push plugin controller.
		/// </param>
		public virtual void  receiveStatusUpdate(IPluginStatus newStatus)
		{
			// Only a change of roaming state produces an event; the first status while not roaming
			// reports nothing.
			if (isRoaming != newStatus.isRoaming())
			{
				bufferOrLogEvent(new RoamingClientEvent(newStatus.isRoaming()));
			}
			isRoaming = newStatus.isRoaming();
		}
		
		/// <summary> Copies a sort of reference into this instance of all of the objects relevant for performing
		/// analytics functionality.
		/// </summary>
		/// <param name="analQueue">Queue for the connection between client and server.
		/// 
		/// </param>
		/// <param name="ppc">Plugin controller which this client instance is nested into.
		/// 
		/// </param>
		/// <param name="firstStart">Some flag which designates wether the user executed this application
		/// for the first time.
		/// </param>
		public virtual void  doInit(ClientEventQueue analQueue, PushPluginController ppc, bool firstStart)
		{
			this.ppc = ppc;
			this.analQueue = analQueue;
			firstTimeUsage = firstStart;
			// Set before flushing so new events go straight to the queue; buffered ones are
			// flushed under the lock.
			initiated = true;
			
			lock (preInitEvents.SyncRoot)
			{
				for (int i = 0; i < preInitEvents.Count; i++)
				{
					((ClientEvent) preInitEvents[i]).FirstTimeUsage = (firstTimeUsage);
					analQueue.logEvent((ClientEvent) preInitEvents[i]);
				}
				preInitEvents.Clear();
			}
		}
	}
}
