using System;
using System.Collections;
using com.evrerio.me.client_modules.shared.io;
using com.evrerio.me.client_modules.shared.protocol;
using com.evrerio.me.shared.constants;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.io;
using com.evrerio.me.shared.util;
using com.evrerio.trax.client;
using com.evrerio.trax.client.content;
using com.evrerio.trax.client.io;
using com.evrerio.trax.client.saps;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.saps.synch;
using com.evrerio.trax.shared.threadpool;

namespace com.evrerio.me.client_modules.shared
{
	/// <summary>
	/// The app's side of the TraX content delivery, chat and presence. It turns the dashboard into
	/// services, activation and update state, the personal-service deliveries into user events,
	/// chat notifications into messages, and status responses into connected states, and hands
	/// them to the plugin controller. The transaction ids it knows live only as long as the run, so
	/// after a restart every service is synchronised anew.
	/// </summary>
	public class Protocol : IProtocol_SAP_PluginController, IContentDeliveryClient, INotificationClient, App_SAP_TraXAPI
	{
		private const System.String STATUS_JOB_PREFIX = "connected-status-";
		/// <summary> Status given to a chat listener when the message could not be sent at all.</summary>
		private const sbyte NOT_SENT = - 1;

		/// <summary> What is known of one personal service.</summary>
		private class ServiceState
		{
			internal int transactionId;
			internal int sourceOfSynch;
			/// <summary> item id to event id, only where the event id is not the default one.</summary>
			internal Hashtable eventIds = new Hashtable();
		}

		private NonBlockingOrBlockingTraXAPI_SAP_App api;
		private System.String handleId;
		private IPluginController_SAP_Protocol controller;
		private SingleCPUThread singleCPUThread;
		private IContentDeliveryManager manager;
		private bool synchFromCacheIfNoPosition;
		private long[] requiredServices;
		private sbyte[] requiredScales;
		private Dashboard dashboard;
		private int metaChannelTransactionId;
		/// <summary> ServiceState by service id.</summary>
		private Hashtable services = Hashtable.Synchronized(new Hashtable());
		private System.String statusJobId;
		private int statusJobs;

		/// <summary>
		/// Every TraX callback arrives on singleCPUThread; chat messages are sent from it too. The
		/// storage is not used: the controller's own storage decides what survives a restart.
		/// </summary>
		public Protocol(NonBlockingOrBlockingTraXAPI_SAP_App api, System.String handleId, IPluginController_SAP_Protocol controller, IStorageHandler storage, SingleCPUThread singleCPUThread)
		{
			this.api = api;
			this.handleId = handleId;
			this.controller = controller;
			this.singleCPUThread = singleCPUThread;
		}

		/// <summary> Passed on to the content delivery manager, now or once it is running.</summary>
		virtual public bool SynchFromCacheIfNoPosition
		{
			set
			{
				synchFromCacheIfNoPosition = value;
				IContentDeliveryManager m = manager;
				if (m != null)
				{
					m.SynchFromCacheIfNoPosition = value;
				}
			}
		}

		/// <summary>
		/// Replaces the status observation of the previous list by one for these plain TraX user ids.
		/// </summary>
		virtual public System.String[] TraXUsersObservedForConnectedStatus
		{
			set
			{
				if (statusJobId != null)
				{
					api.removeObservation(handleId, statusJobId);
					statusJobId = null;
				}
				if (value == null || value.Length == 0)
				{
					return ;
				}
				statusJobId = STATUS_JOB_PREFIX + (++statusJobs);
				api.addObservation(new NamedStatusRequest(statusJobId, handleId, (System.String[]) value.Clone(), true));
			}
		}

		// ---- IProtocol_SAP_PluginController

		public virtual void setRequiredServices(long[] serviceIDs, sbyte[] scales)
		{
			requiredServices = serviceIDs;
			requiredScales = scales;
			// what is known of a service no longer required is dropped, so it is synched anew
			foreach (long id in new ArrayList(services.Keys))
			{
				if (System.Array.IndexOf(serviceIDs, id) < 0)
				{
					services.Remove(id);
				}
			}
			if (manager != null)
			{
				manager.setRequiredPersonalServices(serviceIDs, scales);
			}
		}

		/// <summary>
		/// Sends the message to the user named by the event's chat action. The 3rd argument is the
		/// id of the receiver's event for this user; the listener gets the delivery status.
		/// </summary>
		public virtual void sendChatMessage(UserEvent targetEvent, System.String message, System.String proximityEventIdOfTarget, IChatListener listener)
		{
			ChatAction chat = findChatAction(targetEvent.getOnExecute());
			NotificationRequest request = null;
			if (chat == null || chat.AccessTokenOfTargetWithResolver == null)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[Protocol] chat message for an event without chat target: " + targetEvent.getId());
			}
			else
			{
				sbyte[] bytes = PBClientSerialisor.serializableAsBytes(new ChatMessageOverNetwork(proximityEventIdOfTarget, message));
				request = new NotificationRequest(new System.String[]{chat.AccessTokenOfTargetWithResolver}, new SingleTargetNotificationRequest(bytes, (sbyte) 0), (sbyte) 1);
			}
			singleCPUThread.execute(new ChatSender(this, listener, request));
		}

		private static ChatAction findChatAction(com.evrerio.me.shared.events.Action a)
		{
			if (a != null && a.ActionType == PBConstants.ACTION_LIST)
			{
				a = ((ActionList) a).getFirstAction(PBConstants.ACTION_CHAT);
			}
			return a != null && a.ActionType == PBConstants.ACTION_CHAT ? (ChatAction) a : null;
		}

		/// <summary> Sends one chat message on the TraX thread and reports how it went.</summary>
		private class ChatSender : IThreadRunnable, NonBlockingSynchApp_SAP_TraXAPI
		{
			private Protocol enclosingInstance;
			private IChatListener listener;
			private NotificationRequest request;
			public ChatSender(Protocol enclosingInstance, IChatListener listener, NotificationRequest request)
			{
				this.enclosingInstance = enclosingInstance;
				this.listener = listener;
				this.request = request;
			}
			public virtual void Run()
			{
				if (request == null || !enclosingInstance.api.addSynchRequest(enclosingInstance.handleId, request, this))
				{
					listener.messageComplete(NOT_SENT);
				}
			}
			/// <summary> The status of the single target, or the failure status of the request.</summary>
			public virtual void synchRequestFinished(SynchronousRequest req, SynchronousResponse res, int status)
			{
				NotificationResponse nr = res as NotificationResponse;
				if (status == 0)
				{
					status = nr == null || nr.Responses == null || nr.Responses.Length == 0 ? NOT_SENT : nr.Responses[0].DeliveryStatus;
				}
				listener.messageComplete((sbyte) status);
			}
		}

		// ---- INotificationClient: chat messages from other users

		public virtual sbyte[] handleNotificationDoAck(sbyte[] msg, sbyte[] intermediateMsg)
		{
			handleNotificationNoAck(msg, intermediateMsg);
			return new sbyte[0];
		}

		/// <summary>
		/// The message names the receiver's event of the sender; its service is the number in
		/// front of the event id's first separator.
		/// </summary>
		public virtual void handleNotificationNoAck(sbyte[] msg, sbyte[] intermediateMsg)
		{
			try
			{
				ChatMessageOverNetwork chat = new ChatMessageOverNetwork();
				chat.deserialize(PBClientSerialisor.getByteArraySerialisor(msg));
				System.String eventId = chat.EventIdOfTarget;
				long serviceId = System.Int64.Parse(eventId.Substring(0, eventId.IndexOf(EventIdHelper.EVENTID_SEPARATOR)));
				controller.receiveChatMessage(serviceId, eventId, chat.Message);
			}
			catch (System.Exception e)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[Protocol] unreadable chat message", e);
			}
		}

		// ---- App_SAP_TraXAPI: connected status of the observed users

		public virtual void update(System.String jobId, AsynchronousResponse res)
		{
			StatusResponse sr = res as StatusResponse;
			if (sr == null || jobId == null || !jobId.Equals(statusJobId) || sr.getMTs() == null)
			{
				return ;
			}
			System.String[] tokens = sr.getMTs();
			sbyte[] states = new sbyte[tokens.Length];
			for (int i = 0; i < states.Length; i++)
			{
				states[i] = (sbyte) (sr.Events != null && i < sr.Events.Length && sr.isConnected(i) ? 2 : 0);
			}
			controller.notifyConnectedStatusOfTraXUsers(tokens, states);
		}

		// ---- IContentDeliveryClient

		public virtual void contentDeliveryManagerUpAndRunning(IContentDeliveryManager manager)
		{
			this.manager = manager;
			manager.SynchFromCacheIfNoPosition = synchFromCacheIfNoPosition;
			if (requiredServices != null)
			{
				manager.setRequiredPersonalServices(requiredServices, requiredScales);
			}
		}

		/// <summary> The app uses no channels, so none is reported.</summary>
		virtual public ChannelItem[] CurrentMetaChannel
		{
			get
			{
				return null;
			}
		}

		virtual public int LastKnownDashboardTransactionId
		{
			get
			{
				return dashboard == null ? 0 : dashboard.LastTransactionId;
			}
		}

		virtual public int LastKnownMetaChannelTransactionId
		{
			get
			{
				return metaChannelTransactionId;
			}
		}

		public virtual int getLastKnownChannelTransactionId(int channelId)
		{
			return 0;
		}

		public virtual int getLastKnownGeographicChannelTransactionId(int channelId, int cellId)
		{
			return 0;
		}

		public virtual int getLastKnownPersonalServiceTransactionId(long serviceId)
		{
			ServiceState s = (ServiceState) services[serviceId];
			return s == null ? 0 : s.transactionId;
		}

		public virtual int getLastPersonalServiceSourceOfSynchId(long serviceId)
		{
			ServiceState s = (ServiceState) services[serviceId];
			return s == null ? 0 : s.sourceOfSynch;
		}

		public virtual void handleDashboardUpdate(DashboardTransaction update)
		{
			if (dashboard == null)
			{
				dashboard = new Dashboard();
			}
			dashboard.mergeUpdate(update.Fields, update.TransactionId);
		}

		public virtual void handleMetaChannelUpdate(ChannelTransaction update)
		{
			metaChannelTransactionId = update.TransactionId;
		}

		public virtual void handleChannelUpdate(ChannelTransaction update)
		{
		}

		public virtual void handleGeographicChannelUpdate(GeographicChannelTransaction update)
		{
		}

		public virtual void relevantCellIdsOfGeographicChannelChanged(int channelId, int[] cellIds)
		{
		}

		public virtual void deleteChannelItemsNotUpdatedSince(int channelId, int transactionId)
		{
		}

		/// <summary> Everything known is dropped, so every service is replaced anew.</summary>
		public virtual void resetDashboardAndAllChannels()
		{
			dashboard = null;
			metaChannelTransactionId = 0;
			services.Clear();
		}

		/// <summary>
		/// Hands the merged dashboard to the controller after each general delivery.
		/// </summary>
		public virtual void dashboardAndMetaChannelSynchronized()
		{
			if (dashboard == null || dashboard.Fields == null)
			{
				return ;
			}
			FieldList fields = dashboard.Fields;
			BooleanField activated = fields.findField(FieldConstantsRensaRix.DASHBOARD_FIELD_KEY_CLIENT_ACTIVATED) as BooleanField;
			if (activated != null)
			{
				controller.ClientActivated = activated.Value;
			}
			BooleanField newVersion = fields.findField(FieldConstantsRensaRix.DASHBOARD_FIELD_KEY_NEW_VERSION_AVAILABLE) as BooleanField;
			LongField newest = fields.findField(FieldConstantsRensaRix.DASHBOARD_FIELD_KEY_NEWEST_VERSION_AVAILABLE) as LongField;
			controller.UpdateAvailable = newVersion != null && newVersion.Value && newest != null ? newest.Value : DefaultOptions.VERSION;
			ByteArrayField servicesField = fields.findField(FieldConstants.DAHSBOARD_FIELD_KEY_PERSONAL_SERVICES) as ByteArrayField;
			PersonalServices ps = new PersonalServices();
			if (servicesField == null || !Util.readSerialisable(servicesField.Value, ps, SerialisorFactoryFactory.Instance) || ps.Services == null)
			{
				return ;
			}
			controller.Services = ps;
		}

		public virtual void prepareForSynchingPersonalServices(long[] serviceIds)
		{
			controller.SynchingContent = true;
		}

		public virtual void personalServicesSynched()
		{
			controller.SynchingContent = false;
		}

		/// <summary>
		/// A transaction from another source of synch than the known one (or the first one) replaces
		/// all events of the service; otherwise each item is posted, or deleted when so marked.
		/// A service not required (any more) is left out, so its next synch starts from nothing.
		/// </summary>
		public virtual void handlePersonalServiceUpdate(PersonalServiceTransaction update)
		{
			long serviceId = update.ServiceId;
			if (requiredServices == null || System.Array.IndexOf(requiredServices, serviceId) < 0)
			{
				return ;
			}
			ServiceState state = (ServiceState) services[serviceId];
			bool replace = state == null || state.sourceOfSynch != update.SourceOfSynch;
			if (replace)
			{
				state = new ServiceState();
			}
			ArrayList events = new ArrayList();
			ChannelItem[] delta = update.Delta == null ? new ChannelItem[0] : update.Delta;
			for (int i = 0; i < delta.Length; i++)
			{
				FieldList fields = delta[i].UpdatedFields;
				System.String defaultId = EventIdHelper.createEventId(serviceId, System.Convert.ToString(delta[i].Id));
				Field deleted = fields == null ? null : FieldConstants.containsTrueDeletedField(fields);
				if (deleted != null && (!(deleted is BooleanField) || ((BooleanField) deleted).Value))
				{
					System.String eventId = (System.String) state.eventIds[delta[i].Id];
					state.eventIds.Remove(delta[i].Id);
					if (!replace)
					{
						controller.deleteUserEvent(serviceId, eventId == null ? defaultId : eventId);
					}
					continue;
				}
				ClientUserEvent e = readEvent(fields);
				if (e == null)
				{
					continue;
				}
				if (e.getId() == null || e.getId().Length == 0)
				{
					e.setId(defaultId);
				}
				if (e.getId().Equals(defaultId))
				{
					state.eventIds.Remove(delta[i].Id);
				}
				else
				{
					state.eventIds[delta[i].Id] = e.getId();
				}
				if (replace)
				{
					events.Add(e);
				}
				else
				{
					controller.postUserEvent(serviceId, e);
				}
			}
			state.transactionId = update.TransactionId;
			state.sourceOfSynch = update.SourceOfSynch;
			services[serviceId] = state;
			if (replace)
			{
				ClientUserEvent[] all = new ClientUserEvent[events.Count];
				events.CopyTo(all);
				controller.replaceEvents(serviceId, all);
			}
		}

		/// <summary> The event an item carries, or null when it carries none that can be read.</summary>
		private static ClientUserEvent readEvent(FieldList fields)
		{
			ByteArrayField content = fields == null ? null : fields.findField(FieldConstants.FIELD_KEY_ORIGINAL_ITEM_WITH_CONTENT_CONTENT) as ByteArrayField;
			if (content == null || content.Value == null)
			{
				return null;
			}
			try
			{
				ClientUserEvent e = new ClientUserEvent();
				e.deserialize(PBSerialisor.getByteArraySerialisor(content.Value));
				return e;
			}
			catch (System.Exception ex)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[Protocol] unreadable event", ex);
				return null;
			}
		}
	}
}
