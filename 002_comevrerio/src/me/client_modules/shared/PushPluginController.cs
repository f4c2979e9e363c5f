/*
 * Central controller of the client. It keeps a tree of subscribed services under a synthetic root
 * service and fills it with events, chat messages, positions and status that arrive from a TraX
 * client and its Protocol. It reports every change to GUI listeners through status, service and
 * event callbacks. Start-up has two stages: init runs basicInit on the caller's thread, then
 * doInit on a new thread, which waits for a first position, loads or obtains credentials, wires
 * the Protocol and loads stored services, buffers and pinned events before it connects. fakeInit
 * replaces that whole path with the push core simulator. Delayed or slow work is handed as small
 * agent objects to annotationThread or to the TraX single CPU thread, and doShutDown stores state
 * and then blocks until TraX reports that its own shutdown has finished.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
namespace com.evrerio.me.client_modules.shared
{
	using com.evrerio.me.shared.events;
	using com.evrerio.me.shared.util;
	using JSONException = com.evrerio.me.client_modules.shared.json.JSONException;
	using JSONObject = com.evrerio.me.client_modules.shared.json.JSONObject;
	using IChatMessage = com.evrerio.me.client_modules.shared.gui.IChatMessage;
	using IEventListener = com.evrerio.me.client_modules.shared.gui.IEventListener;
	using IEventSortingListener = com.evrerio.me.client_modules.shared.gui.IEventSortingListener;
	using IPluginController = com.evrerio.me.client_modules.shared.gui.IPluginController;
	using IPluginStatus = com.evrerio.me.client_modules.shared.gui.IPluginStatus;
	using IPluginStatusListener = com.evrerio.me.client_modules.shared.gui.IPluginStatusListener;
	using IService = com.evrerio.me.client_modules.shared.gui.IService;
	using IServiceListener = com.evrerio.me.client_modules.shared.gui.IServiceListener;
	using ILogger = com.evrerio.me.client_modules.shared.gui.ILogger;
	using Utilities = com.evrerio.me.client_modules.shared.gui.Utilities;
	using PushCoreSimulator = com.evrerio.me.client_modules.push_core_simulator.PushCoreSimulator;
	using PushSimulatorConfig = com.evrerio.me.client_modules.push_core_simulator.PushSimulatorConfig;
	using ParaServiceController = com.evrerio.me.client_modules.shared.para_services.ParaServiceController;
	using ShopController = com.evrerio.me.client_modules.shared.shop.ShopController;


	using Constants = com.evrerio.trax.shared.constants.Constants;
	using BaseSecurityFunctions = com.evrerio.trax.shared.security.BaseSecurityFunctions;
	using IBaseSecurityFunctionsProvider = com.evrerio.trax.shared.security.IBaseSecurityFunctionsProvider;

	using System.Threading;

	/// <summary>
	/// Receives TraX status and position callbacks and serves the GUI through IPluginController.
	/// Once instance() has created the singleton, constructing a second object throws while
	/// ENFORCE_ONLY_ONE_INSTANCE is true.
	/// </summary>
	public class PushPluginController : com.evrerio.trax.client.saps.TraXStatusListener, com.evrerio.trax.client.positiontrack.PositionListener, gui.IPluginController, IPluginController_SAP_Protocol
	{
		protected internal const bool VERBOSE = false;
		/// <summary>
		/// Minimum distance, in the units WGS84.getDistance returns, between the stored position
		/// and a new one before newPositionFix accepts the new one. While the phone sleeps the
		/// larger value applies, so fewer small moves get through.
		/// </summary>
		private const float MIN_POSITION_UPDATE_DELTA_AWAKE = 30f;
		private const float MIN_POSITION_UPDATE_DELTA_ASLEEP = 80f;
		/// <summary>
		/// Delay passed to executeLater before an outdated, unpinned event is deleted.
		/// PushEventDeleteAgent checks the event again when it runs, so a re-pin inside this window
		/// keeps the event.
		/// </summary>
		private const int UNPIN_TO_DELETE_DELAY = 3000;
		/// <summary>
		/// Capacity of both LRU buffers of event hash codes (read and notified).
		/// </summary>
		private const int QUEUES_SIZE = 500;
		/// <summary>
		/// Delay passed to executeLater before MarkAsNotifiedAgent adds an event to notifiedBuffer.
		/// Until then wasAlreadyNotified answers false for that event.
		/// </summary>
		private const int MARK_AS_NOTIFIED_DELAY = 3000;
		/// <summary>
		/// Passed as the second argument of notifiedBuffer.add. updateReadBuffer fills the same
		/// argument of readBuffer.add with a service's ReadRememberTimeMins.
		/// </summary>
		private const int DEFAULT_RENOTIFY_DELAY_MINUTES = 1440;
		/// <summary>
		/// Minimum gap between two traxClient.saveToStorage calls from SynchingContent, in the
		/// milliseconds that setter computes. 300000 ms is five minutes.
		/// </summary>
		private const int TRAX_STORAGE_MIN_INTERVAL = 300000;
		private Protocol protocol;
		/// <summary>
		/// Set at the end of doInit or fakeInit and cleared in doShutDown. A second doInit aborts
		/// while it is true, doShutDown does nothing while it is false, and setServicesSorting
		/// ignores calls while it is false.
		/// </summary>
		private bool initiated;
		private bool inFakeMode;
		private bool fakePositioning;
		private bool traxShutDownComplete;
		/// <summary>
		/// True from SleepModeEnterAgent.Run until setPhoneIsAsleep(false). It selects the larger
		/// position delta and is passed to collectRequiredServices.
		/// </summary>
		private bool isInSleepMode_Renamed_Field;
		/// <summary>
		/// Set when a SleepModeEnterAgent is queued. Clearing it before the agent runs cancels the
		/// switch, because Run returns at once when it finds the flag false.
		/// </summary>
		private bool sleepModeScheduled;
		private ITraXClientFactory traxClientFactory;
		private com.evrerio.trax.client.TraXClient traxClient;
		private com.evrerio.trax.client.IStorageHandler storageHandler;
		private StorageAdapter storageAdapter;
		private gui.ILogger logger;
		/// <summary>
		/// Time of the last saveToStorage issued by SynchingContent, in milliseconds from the Unix
		/// epoch. It starts at zero, so the first completed sync always stores.
		/// </summary>
		private long lastTraxStorageTime;
		private com.evrerio.trax.shared.threadpool.SingleCPUThread annotationThread;
		/// <summary>
		/// Becomes true once, at the end of the first newPositionFix. obtainTraXCredentials blocks
		/// until it is set.
		/// </summary>
		private bool firstPostionFixAvailable;
		/// <summary>
		/// obtainTraXCredentials waits on this semaphore. newPositionFix wakes all waiters when the
		/// first position arrives.
		/// </summary>
		private com.evrerio.trax.shared.threadpool.Semaphor positionWaitLock;
		/// <summary>
		/// Stays unsignalled until traXStatusChanged receives a ShutDown status. doShutDown blocks
		/// on it outside fake mode.
		/// </summary>
		private System.Threading.ManualResetEvent shutDownLock;
		/// <summary>
		/// Round-robin counter over serviceTraverser. Each tree walk takes Interlocked.Increment
		/// modulo 4, so parallel walks tend to use different traversers. Example: when the counter
		/// becomes 6, index 6 % 4 = 2 is used.
		/// </summary>
		private int lastServiceTraverser;
		private ServiceTraverser[] serviceTraverser;
		private ParaServiceController paraServiceController;
		/// <summary>
		/// Synthetic bundle at the top of the tree. Its ID is ROOT_SERVICE_ID, and top-level
		/// services are added as its children.
		/// </summary>
		private Service rootService;
		/// <summary>
		/// Updated in place by newPositionFix and read for URLs, wildcards and credential requests.
		/// Before the first accepted position it holds a default Coord.
		/// </summary>
		private com.evrerio.trax.shared.shape.Coord lastPosition;
		/// <summary>
		/// Incremented on every accepted position, so a reader can see that LatestPosition moved
		/// without comparing coordinates.
		/// </summary>
		private int lastPositionID;
		private PluginStatus status;
		/// <summary>
		/// Hash codes of events the user has read, each kept for its service's
		/// ReadRememberTimeMins. The buffer is loaded at start and stored at shutdown.
		/// </summary>
		private com.evrerio.trax.client.lruqueue.LruQueue readBuffer;
		/// <summary>
		/// Hash codes of events already notified. wasAlreadyNotified and getOriginalReceptionDate
		/// read it. It is loaded at start and stored at shutdown.
		/// </summary>
		private com.evrerio.trax.client.lruqueue.LruQueue notifiedBuffer;
		/// <summary>
		/// Synchronized table of events whose peers' connected state is watched, keyed by event ID.
		/// The access tokens of its values are sent to the Protocol.
		/// </summary>
		private Hashtable connectionMonitoredEvents;
		private long startTime;
		private bool firstEventReceived;
		private bool firstDashboardReceived;
		private ArrayList serviceEventListeners;
		private ArrayList statusEventListeners;
		private gui.IPositionUpdateListener positionUpdateListener;
		/// <summary>
		/// newPositionFix only triggers position resorting of the service tree while this count is
		/// above zero.
		/// </summary>
		protected internal int overallSortingListeners;
		private string userName;
		private string password;
		/// <summary>
		/// Starts as DefaultOptions.VERSION and is replaced by each UpdateAvailable value. It forms
		/// one segment of UpdateURL.
		/// </summary>
		private long latestUpdateVersion;
		private string instanceKey;
		private bool useInstanceKeyAsDefaultUserName;
		private SleepModeEnterAgent sleepModeEnterAgent;
		private NotificationController notificationController;
		private PictureController pictureController;

		/// <summary>
		/// Builds the members that need this, before the constructor body runs. latestUpdateVersion
		/// starts at the running version, so UpdateURL names it until the server reports another.
		/// </summary>
		private void InitBlock()
		{
			latestUpdateVersion = DefaultOptions.VERSION;
			sleepModeEnterAgent = new SleepModeEnterAgent(this);
			notificationController = new NotificationController(this);
			pictureController = new PictureController(this);
		}

		public virtual bool usesGPS()
		{
			return useGps_Renamed_Field;
		}
		public virtual string UserName
		{
			get
			{
				// In fake mode the default name is returned even when credentials were stored.
				if (inFakeMode)
				{
					return DefaultOptions.DEFAULT_USER_NAME;
				}
				return userName;
			}

		}
		public static bool ENFORCE_ONLY_ONE_INSTANCE = true;
		/// <summary>
		/// One above long.MinValue, so it never equals the long.MinValue marker that
		/// ParentServiceID uses for top-level services.
		/// </summary>
		protected internal static readonly long ROOT_SERVICE_ID = -9223372036854775807L;
		public virtual gui.IService[] ServicesCopy
		{
			get
			{
				// Returns the root's child array as ChildServices gives it, or an empty array when
				// the root has no children, so callers never receive null.
				gui.IService[] copy = rootService.ChildServices;
				if (copy == null)
				{
					return new Service[0];
				}
				return copy;
			}

		}
		public virtual gui.IPushEvent EventRead
		{
			set
			{
				// The value must be a PushEvent. An event already marked read returns here, so the
				// read buffer and the listeners are touched only on the first read.
				PushEvent pe = (PushEvent)value;
				if (pe.getRead())
				{
					return;
				}
				pe.setRead(true);
				// The parent is found by a tree walk, and the next traverser in the rotation is
				// used for that walk.
				Service parent = serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].findParentService(rootService, value);
				if (parent == null)
				{
					log(gui.ILogger_Fields.DEBUG, "[PushPluginController] event read for unknown service. Ignored.");
					return;
				}
				// Stores the hash code for the parent's ReadRememberTimeMins, then tells the
				// event's listeners through the next traverser that the event changed.
				updateReadBuffer((PushEvent)value, parent.ReadRememberTimeMins);
				serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].notifyEventChanged(rootService, value);
			}

		}
		public virtual gui.IService ServiceRead
		{
			set
			{
				// null is ignored. Any other value must be a Service.
				if (value == null)
				{
					return;
				}
				((Service)value).Read = true;
			}

		}
		public virtual int LastPositionID
		{
			get
			{
				return lastPositionID;
			}

		}
		public virtual string CurrentPositionAccuracyString
		{
			get
			{
				// With simulated positions no real accuracy exists, so a fixed text is shown in
				// yards or metres following USE_METRIC_SYSTEM. Otherwise LatestPositionAccuracy is
				// formatted.
				if (inFakeMode || fakePositioning)
				{
					if (!DefaultOptions.USE_METRIC_SYSTEM)
					{
						return "\u00B1175y";
					}
					return "\u00B1175m";
				}
				return "\u00B1" + Utilities.metersToString(LatestPositionAccuracy, !DefaultOptions.USE_METRIC_SYSTEM);
			}

		}
		public virtual com.evrerio.trax.shared.shape.Coord LatestPosition
		{
			get
			{
				return lastPosition;
			}

		}
		public virtual float LatestPositionAccuracy
		{
			get
			{
				// Each missing link (client, monitor, current position, confidence field) yields
				// 0, so callers always get a number.
				if (inFakeMode || traxClient == null)
				{ //not available, return some dummy
					return 0;
				}
				com.evrerio.trax.client.PositionMonitor pm = traxClient.PositionMonitor;
				if (pm == null)
				{
					return 0;
				}
				com.evrerio.trax.shared.positiontrack.PositionUpdate pu = pm.getCurrentFix(int.MaxValue);
				if (pu == null)
				{
					return 0;
				}
				com.evrerio.trax.shared.fields.IntField conf = com.evrerio.trax.shared.positiontrack.PositionUpdateFieldManager.getConfidenceMeters(pu);
				if (conf == null)
				{
					return 0;
				}
				return conf.Value;
			}

		}
		public virtual sbyte BatteryState
		{
			set
			{
			}
		}
		public virtual string UpdateURL
		{
			get
			{
				// Without a platform handler only the base URL is returned. Otherwise the path
				// appends device ID, branding, latestUpdateVersion and file name, with the user
				// name as the query.
				if (traxClient == null || traxClient.getPlatformHandler() == null)
				{
					return StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_UPDATE_BASIC_URL);
				}
				return StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_UPDATE_BASIC_URL) + "/" + traxClient.getPlatformHandler().DeviceIdentification + "/" + DefaultOptions.BRANDING + "/" + latestUpdateVersion + "/" + DefaultOptions.UPDATE_FILE_NAME + "?" + userName;
			}

		}
		public virtual string ActivationURL
		{
			get
			{
				// Returns an empty string when no nonce could be obtained. Otherwise it adds the
				// user, the signed nonce and the session ID as query parameters.
				string[] nonceAndSessionID = obtainHashedNonceAndSessionID();
				if (nonceAndSessionID == null)
				{
					return "";
				}
				string url = StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_ACTIVATION);
				url += "?";
				url += "traxUser=" + userName + "&";
				url += "hashedNonce=" + nonceAndSessionID[0] + "&";
				url += "sessionId=" + nonceAndSessionID[1];
				return url;
			}

		}
		public virtual com.evrerio.trax.shared.content.personal.PersonalServices Services
		{
			set
			{
				// Receiving a dashboard sets firstDashboardReceived, so ConnectionWarningAgent no
				// longer raises its error. During first start a pending error code is cleared.
				firstDashboardReceived = true;
				if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY && status.getErrorCode() != gui.IPluginStatus_Fields.ERROR_CODE_NO_ERROR)
				{
					status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_NO_ERROR);
					notifyStatusEventListeners();
				}
				// Reconciles the service tree with the server's subscription list in three passes:
				// remove, create, re-annotate. Example: children 10, 11 and para service 12
				// against subscriptions 11 and 13. Service 10 is removed, 12 is kept because para
				// services are skipped, 13 is created for annotation, and 11 is re-annotated only
				// if its transaction ID changed.
				com.evrerio.trax.shared.content.personal.PersonalService[] personalServices = value.Services;
				// The services collected in this list are removed in a separate loop after the
				// scan, so the tree is not changed while currentChildren is being read.
				ArrayList toRemove = ArrayList.Synchronized(new ArrayList(10));
				ArrayList currentChildren = rootService.AllChildServices;
				Service child;
				for (int i = 0; i < currentChildren.Count; i++)
				{
					bool wasInUpdate = false;
					child = (Service)currentChildren[i];
					if (child.getServiceType() == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_PARA)
					{
						continue;
					}
					long currentChildID = child.getID();
					for (int j = 0; j < personalServices.Length; j++)
					{
						if (currentChildID == personalServices[j].SubscriptionId)
						{
							wasInUpdate = true;
							break;
						}
					}
					if (!wasInUpdate)
					{
						toRemove.Add(currentChildren[i]);
					}
				}

				int k;
				Service childToRemove;
				// Each stale service is first detached from its parent, and listeners hear that
				// the parent changed. Then the removal itself is reported.
				for (k = 0; k < toRemove.Count; k++)
				{
					childToRemove = (Service)toRemove[k];
					if (childToRemove.ParentService != null)
					{
						childToRemove.ParentService.removeChildService(childToRemove);
						notifyServiceListeners_changedService(childToRemove.ParentService);
					}
					notifyServiceListeners_removedService(childToRemove);
				}

				ArrayList newServices = ArrayList.Synchronized(new ArrayList(10));
				ArrayList transactionIDs = ArrayList.Synchronized(new ArrayList(10));
				// New Service objects are not put into the tree here. annotationComplete is the
				// method that adds them, together with the transaction ID recorded at the same
				// index.
				for (int i = 0; i < personalServices.Length; i++)
				{
					long aChildID = personalServices[i].SubscriptionId;
					Service service = rootService.getChildServiceWithID(ref aChildID);
					if (service == null)
					{
						Service aService = new Service(personalServices[i].SubscriptionId, this);
						newServices.Add(aService);
						transactionIDs.Add(personalServices[i].TransactionId);
					} // if service was not new and IDs do not match, schedule Annotation
					else if (service.getLastTransactionID() != personalServices[i].TransactionId && !inFakeMode)
					{
						serviceAnnotator.addServiceToAnnotate(service, personalServices[i].TransactionId);
					}
				}
				//we want to annotate all services in fake-mode locally which cannot be done in the annotator
				if (inFakeMode)
				{
					// pendings is true for every service but the last, so setRequiredServices runs
					// once after the batch. Example: three new services get true, true, false.
					for (int i = 0; i < newServices.Count; i++)
					{
						annotationComplete((Service) newServices[i], (i < newServices.Count - 1));
					}
				}
				else
				{
					// Outside fake mode the annotator is given new services and their transaction
					// IDs as two parallel lists. The current tree is stored in the background.
					serviceAnnotator.addServicesToAnnotate(newServices, transactionIDs);
					storeServicesAsynch();
				}
			}
		}
		public virtual bool EulaAccepted
		{
			set
			{
				status.setEulaAccepted(value);
				// In fake mode only the status changes and storage is not written.
				if (!inFakeMode) storageAdapter.storeEulaAccepted(value);
				notifyStatusEventListeners();
			}
		}
		public virtual bool ClientActivated
		{
			set
			{
				status.setActivated(value);
				notifyStatusEventListeners();
			}
		}
		public virtual bool SynchingContent
		{
			set
			{
				// Listeners hear only real changes of the synching flag.
				if (status.isSynching() != value)
				{
					status.setSynching(value);
					notifyStatusEventListeners();
				}
				// Converts DateTime ticks (100 ns each) into milliseconds counted from the Unix
				// epoch, the unit of TRAX_STORAGE_MIN_INTERVAL.
				long currTimestamp = (System.DateTime.Now.Ticks - 621355968000000000) / 10000;
				if (!value && currTimestamp - lastTraxStorageTime > TRAX_STORAGE_MIN_INTERVAL)
				{ //prevent permanent storage while receiving new services! Store only when Sync is complete
					traxClient.saveToStorage();
					lastTraxStorageTime = (DateTime.Now.Ticks - 621355968000000000) / 10000;
				}
			}
		}
		public virtual long UpdateAvailable
		{
			set
			{
				latestUpdateVersion = value;
				// Example: a VERSION of 120 and a value of 121 mark an update as available, while
				// 120 or lower clear the mark. Listeners hear only changes.
				bool updateAvailable = value > DefaultOptions.VERSION;
				if (updateAvailable != status.isUpdateAvailable())
				{
					status.setUpdateAvailable(updateAvailable);
					notifyStatusEventListeners();
				}
			}
		}
		public virtual bool NetworkAvailable
		{
			get
			{
				// Without a platform handler the network is reported as available.
				if (traxClient == null || traxClient.getPlatformHandler() == null)
				{
					return true;
				}
				return traxClient.getPlatformHandler().MobileNetworkAccessAvailable;
			}
		}

		public virtual bool InSleepMode
		{
			get
			{
				return isInSleepMode_Renamed_Field;
			}
		}
		public virtual gui.IPositionUpdateListener PositionUpdateListener
		{
			set
			{
				positionUpdateListener = value;
			}
		}
		public virtual gui.IPluginStatus CurrentStatus
		{
			get
			{
				return status;
			}
		}
		public virtual gui.ILogger Logger
		{
			set
			{
				this.logger = value;
			}
		}
		protected internal virtual string DeviceString
		{
			get
			{
				if (traxClient != null && traxClient.getPlatformHandler() != null)
				{
					return traxClient.getPlatformHandler().DeviceIdentification;
				}
				return null;
			}
		}
		public virtual com.evrerio.trax.client.IPlatformHandler PlatformHandler
		{
			get
			{
				if (traxClient == null)
				{
					return null;
				}
				return traxClient.getPlatformHandler();
			}
		}
		public virtual gui.IPictureController PictureController
		{
			get
			{
				return pictureController;
			}
		}
		public virtual gui.IAnalyticsReporter AnalyticsReporter
		{
			get
			{
				return analyticsReporter;
			}
		}
		public virtual gui.shop.IShopController ShopController
		{
			get
			{
				return shopController;
			}
		}
		public virtual com.evrerio.trax.client.IStorageHandler StorageHandler
		{
			get
			{
				return storageHandler;
			}
		}
		private class SleepModeEnterAgent : IThreadRunnable
		{
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private PushPluginController enclosingInstance;
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}

			}
			public SleepModeEnterAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			public virtual void  Run()
			{
				// Holds the traxClient lock that setPhoneIsAsleep also takes, so entering and
				// leaving sleep mode cannot interleave.
				lock (Enclosing_Instance.traxClient)
				{ //send all service requests at ones
					if (!Enclosing_Instance.sleepModeScheduled)
					{ //oops, another thread before holds responsebility for switching to sleep-mode handling
						return;
					}
					Enclosing_Instance.sleepModeScheduled = false;
					// Sets the sleep flag before it switches to the sleeping positioning
					// priorities and tells listeners.
					Enclosing_Instance.isInSleepMode_Renamed_Field = true;
					Enclosing_Instance.log(gui.ILogger_Fields.INFO, "[PushPluginController]: Entering sleep-mode.");
					Enclosing_Instance.traxClient.PositioningControl.Priorities = DefaultOptions.POSITIONING_PRIORITIES_SLEEPING;
					Enclosing_Instance.status.setInSleepMode(true);
					Enclosing_Instance.notifyStatusEventListeners();
				}
				// Runs after the lock is released and now sees the sleep flag, so
				// collectRequiredServices builds the sleeping set.
				Enclosing_Instance.setRequiredServices();
			}
		}
		/// <summary>
		/// These initialisers run before the constructor body. GPS use starts on and is replaced by
		/// the stored choice in doInit.
		/// </summary>
		private bool useGps_Renamed_Field = true;
		private AnalyticsReporter analyticsReporter = new AnalyticsReporter();
		private ServiceAnnotator serviceAnnotator = new ServiceAnnotator();
		private ShopController shopController = new ShopController();

		public PushPluginController(string instanceKey, bool useInstanceKeyAsDefaultUserName)
		{
			// InitBlock creates the sleep agent and the notification and picture controllers
			// before the singleton check. The check fails only when instance() has already stored
			// an object.
			InitBlock();
			if (theInstance != null && ENFORCE_ONLY_ONE_INSTANCE)
			{
				throw new System.SystemException("[PushPluginController] Tried to create second instance! Not allowed!");
			}
			this.instanceKey = instanceKey;
			this.useInstanceKeyAsDefaultUserName = useInstanceKeyAsDefaultUserName;
			initiated = false;
			positionWaitLock = new com.evrerio.trax.shared.threadpool.Semaphor();
			shutDownLock = new System.Threading.ManualResetEvent(false);
			annotationThread = new com.evrerio.trax.shared.threadpool.SingleCPUThread();
			// Four traversers share the tree walks. lastServiceTraverser selects one per call.
			serviceTraverser = new ServiceTraverser[4];
			for (int i = 0; i < serviceTraverser.Length; i++)
			{
				serviceTraverser[i] = new ServiceTraverser();
			}
			paraServiceController = new ParaServiceController(this);
			// The root is typed as a bundle so that top-level services can be its children.
			rootService = new Service(ROOT_SERVICE_ID, this);
			rootService.setServiceType(com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_BUNDLE);
			rootService.setName("root_service");
			lastPosition = new com.evrerio.trax.shared.shape.Coord();
			status = new PluginStatus();
			status.setConnected(false);
			status.setSynching(false);
			status.setPositionAvailable(false);
			status.setUnreadEvents(0);
			// A new controller starts disconnected, not synching, without a position and with no
			// unread events, but marked activated.
			status.setActivated(true);
			readBuffer = new com.evrerio.trax.client.lruqueue.LruQueue(QUEUES_SIZE);
			notifiedBuffer = new com.evrerio.trax.client.lruqueue.LruQueue(QUEUES_SIZE);
			// Synchronized wrappers, because listeners and monitored events are changed from the
			// init thread, agent threads and GUI calls.
			connectionMonitoredEvents = Hashtable.Synchronized(new Hashtable());
			serviceEventListeners = ArrayList.Synchronized(new ArrayList(10));
			statusEventListeners = ArrayList.Synchronized(new ArrayList(10));
		}

		public virtual void  log(sbyte logLevel, string message)
		{
			// Logging does nothing until a Logger is set.
			if (logger == null)
			{
				return ;
			}
			logger.log(logLevel, message);
		}

		public virtual void init(ITraXClientFactory traxFactory, com.evrerio.trax.shared.shape.Coord fakeCoord, object[] actionIcons, IPackagePictureProvider optionalPicturePack)
		{
			// basicInit runs on the caller's thread, so stored settings and the initial busy
			// status are in place on return. doInit runs on its own thread because it can block
			// while it waits for a position and credentials.
			basicInit(traxFactory, actionIcons);
			Thread initStarter = new Thread(new ThreadStart(new InitStarter(this, traxFactory, fakeCoord, optionalPicturePack).Run));
			initStarter.Start();
		}
		/// <summary>
		/// Same as the Coord overload, except that the simulator is configured from rwc instead of
		/// a fixed point.
		/// </summary>
		public virtual void init(ITraXClientFactory traxFactory, com.evrerio.trax.client.positiontrack.simulator.RandomWaypointConfigurator rwc, object[] actionIcons, IPackagePictureProvider optionalPicturePack)
		{
			basicInit(traxFactory, actionIcons);
			Thread initStarter = new Thread(new ThreadStart(new InitStarter(this, traxFactory, rwc, optionalPicturePack).Run));
			initStarter.Start();
		}
		private void  basicInit(ITraXClientFactory traxFactory, object[] actionIcons)
		{
			((ActionIconProvider) ActionIconProvider.instance()).IconSet = actionIcons;
			startTime = (System.DateTime.Now.Ticks - 621355968000000000) / 10000;
			storageHandler = traxFactory.createStorageHandler(instanceKey);
			storageAdapter = new StorageAdapter(storageHandler, this);
			if (storageAdapter.metricSystemStored())
			{
				DefaultOptions.USE_METRIC_SYSTEM = storageAdapter.useMetricSystem();
			}
			sbyte langKey;
			if (storageAdapter.languageStored())
			{
				DefaultOptions.LANGUAGE = storageAdapter.StoredLanguage;
				((StringProvider) StringProvider.instance()).switchToLanguage(DefaultOptions.LANGUAGE);
			}
			else
			{ //try to detect beforehand, and store if detected
				// If no language is stored, the localization handler is asked without a position.
				// A result of -1 leaves the language unchanged and stores nothing. Outside fake
				// mode, newPositionFix sets the language anyway on the first position.
				langKey = traxFactory.createLocalizationHandler().getLanguageKey(null);
				if (langKey != - 1)
				{
					DefaultOptions.LANGUAGE = langKey;
					((StringProvider) StringProvider.instance()).switchToLanguage(DefaultOptions.LANGUAGE);
					storageAdapter.storeLanguage(langKey);
				}
			}
			status.setEulaAccepted(storageAdapter.EulaAccepted);
			status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_NO_ERROR);
			// INITIATION_BUSY lasts until loadPinnedEvents turns it into NOT_BUSY, unless first
			// start replaces it with FIRST_START_BUSY.
			status.Busy = gui.IPluginStatus_Fields.INITIATION_BUSY;
			status.setBusyString(StringProvider.instance().getString(gui.IStringProvider_Fields.STRING_INIT_PRE_POSITION));
			notifyStatusEventListeners();
		}

		private void doInit(ITraXClientFactory traxFactory, com.evrerio.trax.shared.shape.Coord fakeCoord, com.evrerio.trax.client.positiontrack.simulator.RandomWaypointConfigurator rwc, IPackagePictureProvider optionalPicturePack)
		{
			// A second run after a successful init is logged and refused.
			if (initiated)
			{
				log(gui.ILogger_Fields.ERROR, "[PushPluginController] ** init called again although already running! aborted... **");
				return ;
			}
			InfoCollector.CORE_START_TIME = (System.DateTime.Now.Ticks - 621355968000000000) / 10000;
			traxClientFactory = traxFactory;
			// The annotation thread is started first, because the annotator, the delayed agents
			// and storeServicesAsynch all queue work on it.
			new com.evrerio.trax.shared.threadpool.AlwaysNewThreadStarter().execute(annotationThread);
			serviceAnnotator.init(traxFactory.createConnectionFactory().createHttpRequestor(), annotationThread, this);
			pictureController.init(traxFactory.createPictureFactory(), traxFactory.createConnectionFactory().createHttpRequestor(), optionalPicturePack, traxFactory.createStorageHandler(instanceKey));
			// The picture controller listens to every event and service through the root.
			addEventListener(pictureController, null);
			addServiceListener(pictureController);
			shopController.init(traxFactory.createConnectionFactory().createHttpRequestor());
			// Stored quick-tip flags are indexed by screen number, and the index matches the sbyte
			// argument of setQuickTipShown.
			bool[] quicktips = storageAdapter.QuickTipsShown;
			if (quicktips != null)
			{
				for (sbyte i = 0; i < quicktips.Length; i++)
				{
					status.setQuickTipShown(i, quicktips[i]);
				}
			}
			// FIRST_START_BUSY stays until the first event reaches postUserEvent or replaceEvents.
			if (storageAdapter.FirstStart)
			{
				status.Busy = gui.IPluginStatus_Fields.FIRST_START_BUSY;
			}
			notifyStatusEventListeners();
			// A stored false means the last run did not reach the end of doShutDown, which is
			// reported as a dirty restart. The flag is then reset to false for this run and set to
			// true only by a completed shutdown.
			if (!storageAdapter.CleanExit)
			{
				analyticsReporter.reportDirtyRestart();
			}
			storageAdapter.CleanExit = false;
			useGps_Renamed_Field = storageAdapter.UseGPS;
			// Lookup and middleware endpoints are written into shared static settings before the
			// TraX client is created.
			Constants.LookupPort = DefaultOptions.LOOKUP_PORT;
			Constants.LookupHost = StringProvider.instance().getLookupURL();
			InfoCollector.LOOKUP_SERVER = StringProvider.instance().getLookupURL();
			InfoCollector.MIDDLEWARE_SERVER = StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_MIDDLEWARE);
			traxClient = traxFactory.createTraXClient();
			if (traxClient.getPlatformHandler() != null)
			{
				((StringProvider) StringProvider.instance()).PlatformString = traxClient.getPlatformHandler().PlatformIdentification;
			}
			analyticsReporter.doInit(traxClient.AnalyticsEventQueue, this, storageAdapter.FirstStart);
			addPluginStatusListener(analyticsReporter);
			com.evrerio.trax.shared.io.logging.TraXLog.setLoglevel(DefaultOptions.TRAX_LOG_LEVEL);

			// With a fixed point or an rwc configuration the same two sources serve every priority
			// set, so sleep mode and useGps do not change the simulated positioning.
			if (fakeCoord != null)
			{
				fakePositioning = true;
				sbyte[] prios = new sbyte[]{com.evrerio.trax.shared.positiontrack.PositionUpdate_Fields.SRC_PROVIDER_FILTERED, com.evrerio.trax.shared.positiontrack.PositionUpdate_Fields.SRC_PROVIDER_NEXTBEST};
				DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS = prios;
				DefaultOptions.POSITIONING_PRIORITIES_SLEEPING = prios;
				DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING = prios;
				// The simulator box has zero extent around the fake point, so the simulated
				// position stays on it. Latitude (X) bounds first, then longitude (Y).
				traxClient.PositioningControl.configureRandomWaypointSimulator(fakeCoord.X + 0, fakeCoord.X - 0, fakeCoord.Y - 0, fakeCoord.Y + 0, 5, 1000, 50, 100);
				traxClient.PositioningControl.Priorities = DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING;
			}
			else if (rwc != null)
			{
				fakePositioning = true;
				sbyte[] prios = new sbyte[]{com.evrerio.trax.shared.positiontrack.PositionUpdate_Fields.SRC_PROVIDER_FILTERED, com.evrerio.trax.shared.positiontrack.PositionUpdate_Fields.SRC_PROVIDER_NEXTBEST};
				DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS = prios;
				DefaultOptions.POSITIONING_PRIORITIES_SLEEPING = prios;
				DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING = prios;
				traxClient.PositioningControl.configureRandomWaypointSimulator(rwc);
				traxClient.PositioningControl.Priorities = DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING;
			}
			else
			{ //not fake-positioning
				fakePositioning = false;
				// Real positioning picks the GPS or non-GPS priorities from the stored preference.
				traxClient.PositioningControl.Priorities = useGps_Renamed_Field?DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING:DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS;
			}
			// Both listeners are registered before positioning starts, so the first position
			// reaches newPositionFix, which releases the wait inside initCredentials.
			traxClient.StatusListener = this;
			traxClient.PositionMonitor.addPositionListener(this);
			traxClient.PositioningControl.startPositioning(); //needed for obtainNonceAndSessionID etc.

			((StringProvider) StringProvider.instance()).switchToLanguage(DefaultOptions.LANGUAGE);

			if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY)
			{
				status.setBusyString(StringProvider.instance().getString(gui.IStringProvider_Fields.STRING_INIT_PRE_POSITION));
				notifyStatusEventListeners();
			}
			// May block on the first position and then retry credential requests every 15 seconds
			// until one succeeds.
			initCredentials();
			traxClient.StorageHandler = storageHandler;
			traxClient.setUser("evrerio-me", userName);

			//als neuen handle anlegen und allen services anbieten
			com.evrerio.trax.shared.saps.TraXHandle h = traxClient.HandleManager.createHandle();
			// The Protocol receives the handle ID and the TraX single CPU thread. It is set as the
			// handle's App here and below as notification and content delivery client, so server
			// traffic for this client reaches it.
			protocol = new Protocol(traxClient.NonBlockingOrBlockingTraXAPI_SAP_App, h.Id, this, storageHandler, traxClient.SingleCPUThread);
			protocol.SynchFromCacheIfNoPosition = true;
			h.App = protocol;
			loadStoredContent(); //loads services and connection monitored events!

			traxClient.ConnectionControl.NotificationClient = protocol;
			traxClient.ContentDeliveryClient = protocol;
			// Required services and the monitored list are sent only after stored content is
			// loaded, so they include restored services and presence events.
			setRequiredServices();
			log(gui.ILogger_Fields.ERROR, "setting initial monitored list with " + connectionMonitoredEvents.Count + " elements.");
			setConnectionMonitoredList();
			// Connecting starts last, with the password that initCredentials loaded or obtained.
			com.evrerio.trax.client.saps.ConnectionParameters cp = new com.evrerio.trax.client.saps.ConnectionParameters(password);
			traxClient.ConnectionControl.startConnecting(cp);
			// If no dashboard has arrived when this agent runs, it sets a connection error code.
			annotationThread.executeLater(new ConnectionWarningAgent(this), DefaultOptions.TIME_TO_SHOW_MISSING_TRAX_CONNECTION_WARNING);
			// doShutDown and setServicesSorting act only after this point.
			initiated = true;
			notifyStatusEventListeners();
		}
		public virtual void feedPosition(com.evrerio.trax.shared.shape.Coord nuPosition)
		{
			// Has no effect before doInit has created the TraX client.
			if (traxClient != null)
			{
				traxClient.PositioningControl.setManualWGS84Position(nuPosition.Lat, nuPosition.Lon, nuPosition.Z);
			}
		}
		public virtual void changeFakePosition(com.evrerio.trax.shared.shape.Coord nuFakeCoord)
		{
			// Only a simulated setup can be moved. The new point again gives a zero-extent box
			// around itself.
			if (!fakePositioning || traxClient == null || nuFakeCoord == null)
			{
				return ;
			}
			traxClient.PositioningControl.configureRandomWaypointSimulator(nuFakeCoord.Lat + 0, nuFakeCoord.Lat - 0, nuFakeCoord.Lon - 0, nuFakeCoord.Lon + 0, 5, 1000, 50, 100);
			traxClient.PositioningControl.Priorities = new sbyte[]{3, 4};
		}

		private void  initCredentials()
		{
			// Credentials are cleared first, so a failure leaves null instead of the previous
			// values.
			userName = null;
			password = null;
			if (DefaultOptions.USE_FAKE_CREDENTIALS)
			{
				// With fake credentials nothing is stored. The user name is either the instance
				// key or the default name, following useInstanceKeyAsDefaultUserName.
				userName = useInstanceKeyAsDefaultUserName?instanceKey:DefaultOptions.DEFAULT_USER_NAME;
				password = "FAKE_PASSWORD_PLACEHOLDER";
				log(gui.ILogger_Fields.INFO, "[PushPluginController] using fake TraXcredentials: " + userName);
			}
			else
			{
				userName = storageAdapter.UserName;
				password = storageAdapter.Password;
				// Missing or empty stored credentials are requested from the server. Each failure
				// waits 15 seconds and retries with no upper limit, and the init thread stays in
				// this loop until the server answers.
				if (userName == null || userName.Equals("") || password == null || password.Equals(""))
				{ //mobile-real case: coreInit here will most likely fail as no position is available yet.
					com.evrerio.trax.client.io.IConnectionFactory conFac = traxClientFactory.createConnectionFactory();
					string[] res = obtainTraXCredentials(conFac);
					while (res == null)
					{
						log(gui.ILogger_Fields.DEBUG, "[PushPluginController] <initCredentials> obtaining failed, new trial in 15 seconds.");
						System.Threading.Thread.Sleep(15000);
						res = obtainTraXCredentials(conFac);
					}
					userName = res[0];
					password = res[1];
					storageAdapter.storeUserName(userName);
					storageAdapter.storePassword(password);
					log(gui.ILogger_Fields.INFO, "obtaining new TraXCredentials ... done and stored: " + userName);
				}
				else
				{
					log(gui.ILogger_Fields.INFO, "successfully loaded TraXCredentials: " + userName);
				}
			}
			// During first start the busy text moves on to the dashboard stage and any earlier
			// warning code is cleared.
			if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY)
			{
				status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_NO_ERROR);
				status.setBusyString(StringProvider.instance().getString(gui.IStringProvider_Fields.STRING_INIT_PRE_DASHBOARD));
				notifyStatusEventListeners();
			}
		}
		private string[] obtainTraXCredentials(com.evrerio.trax.client.io.IConnectionFactory conFac)
		{
			try
			{
				//obtainig credentials _requires_ location fix
				traxClient.SingleCPUThread.executeLater(new PositionWarningAgent(this), DefaultOptions.TIME_TO_SHOW_MISSING_LOCATION_WARNING);
				// Loops in case the semaphore returns before the flag is set. newPositionFix sets
				// the flag before it wakes the waiters.
				while (!firstPostionFixAvailable)
				{
					positionWaitLock.waitS();
				}
				if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY)
				{
					status.setBusyString(StringProvider.instance().getString(gui.IStringProvider_Fields.STRING_INIT_PRE_CREDENTIALS));
					notifyStatusEventListeners();
				}
				traxClient.SingleCPUThread.executeLater(new HttpConnectionWarningAgent(this), DefaultOptions.TIME_TO_SHOW_MISSING_HHTP_CONNECTION_WARNING);
				com.evrerio.trax.client.io.IHttpRequestor httpRequestor = conFac.createHttpRequestor();
				// The request carries client version, branding and the current position, plus the
				// device ID when a platform handler exists.
				string urlString = StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_CREATE_CREDENTIALS) + "?clientVersion=" + DefaultOptions.VERSION + "&branding=" + DefaultOptions.BRANDING + "&latitude=" + SupportClass.DoubleToString(lastPosition.Lat) + "&longitude=" + SupportClass.DoubleToString(lastPosition.Lon);
				if (traxClient.getPlatformHandler() != null)
				{
					urlString += "&device=" + traxClient.getPlatformHandler().DeviceIdentification;
				}
				string[] resArr = httpRequestor.httpRequestGET(urlString);
				// Exactly two non-empty lines are accepted. initCredentials uses the first as user
				// name and the second as password.
				if (resArr == null || resArr.Length != 2 || resArr[0].Length <= 0 || resArr[1].Length <= 0)
				{
					log(gui.ILogger_Fields.ERROR, "Obtaining credentials failed: Malformed answer!");
					return null;
				}
				else
				{
					return resArr;
				}
			}
			catch (System.IO.IOException ex)
			{
				log(gui.ILogger_Fields.ERROR, "Obtaining credentials failed, IOException:" + ex.Message);
				return null;
			}
		}


		public virtual void fakeInit(PushSimulatorConfig config, object[] actionIcons, IPackagePictureProvider picturePack)
		{
			// inFakeMode is set first because many methods check it to skip storage, TraX and
			// network calls.
			inFakeMode = true;
			new com.evrerio.trax.shared.threadpool.AlwaysNewThreadStarter().execute(annotationThread);
			pictureController.fakeInit(picturePack);
			((ActionIconProvider) ActionIconProvider.instance()).IconSet = actionIcons;
			PushCoreSimulator.instance().init(config, instanceKey);
			Service[] services = PushCoreSimulator.instance().StartServices;
			for (int i = 0; i < services.Length; i++)
			{
				// Services whose ParentServiceID is long.MinValue go under the root. Others attach
				// to a parent added earlier in the same array, which becomes a bundle, and a
				// service whose parent is missing is dropped without a log entry.
				if (services[i].ParentServiceID == long.MinValue)
				{
					rootService.addChildService(services[i]);
					notifyServiceListeners_newService(services[i]);
				}
				else
				{
					long aChildID = services[i].ParentServiceID;
					Service parent = rootService.getChildServiceWithID(ref aChildID);
					if (parent != null)
					{
						parent.setServiceType(com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_BUNDLE);
						parent.addChildService(services[i]);
						notifyServiceListeners_changedService(parent);
					}
				}
			}

			((StringProvider) StringProvider.instance()).switchToLanguage(DefaultOptions.LANGUAGE);
			initiated = true;
		}
		private void  doShutDown()
		{
			if (!initiated)
			{
				return ;
			}
			// Helpers are stopped before TraX. Buffers and pinned events are stored only after
			// traxClient.shutdown has been requested and only when storage exists.
			pictureController.prepareForShutDown();
			serviceAnnotator.shutDown();
			shopController.shutDown();
			annotationThread.die();
			if (inFakeMode)
			{
				PushCoreSimulator.instance().shutDown();
			}
			else
			{
				traxClient.shutdown(false); //we do immediate stuff! We have to... we need an orderly ShutDown!
				if (storageHandler != null)
				{
					storePinnedEvents();
					storageAdapter.storeNotifyQueue(notifiedBuffer);
					storageAdapter.storeReadQueue(readBuffer);
				}
			}

			initiated = false;

			// Blocks until traXStatusChanged signals that TraX finished, unless that signal
			// already arrived. In fake mode there is nothing to wait for.
			if (!inFakeMode && !traxShutDownComplete)
			{
				shutDownLock.WaitOne();
			}

			inFakeMode = false;
			if (storageHandler != null)
			{
				// Marks a completed exit for the dirty-restart check in the next doInit.
				storageAdapter.CleanExit = true;
			}
			log(gui.ILogger_Fields.INFO, "[PushPluginController] *** ShutDown complete! ***");
		}
		private void  storeServices()
		{
			// Does nothing before basicInit has created storage. Otherwise the tree's services are
			// copied into an array and written.
			if (storageHandler == null)
			{
				return ;
			}
			ArrayList data = rootService.AllChildServices;
			Service[] services = new Service[data.Count];
			data.CopyTo(services);
			storageAdapter.storeServices(services);
		}
		/// <summary>
		/// dangerous to use, but sometimes needed.
		/// </summary>
		public virtual void  resetDataBaseAndShutDown()
		{
			// Shuts down first so nothing writes into storage while it is reset. If init never
			// created a storage handler, one is built from the factory when a user name is known.
			doShutDown();
			if (storageHandler != null)
			{
				storageHandler.reset();
			}
			else if (traxClientFactory != null && userName != null)
			{ //when TraX is not initialized, but user-name was stored:
				traxClientFactory.createStorageHandler(instanceKey).reset();
			}
		}
		private void  storePinnedEvents()
		{
			// Only direct children of the root are scanned. Para services contribute their
			// ownerless events, and other services their own events.
			ArrayList pe = ArrayList.Synchronized(new ArrayList(10));
			Service[] childs = (Service[]) rootService.ChildServices;
			if (childs == null)
			{
				return ;
			}
			gui.IPushEvent[] events;
			for (int i = 0; i < childs.Length; i++)
			{
				if (childs[i].getServiceType() == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_PARA)
				{
					events = ((com.evrerio.me.client_modules.shared.para_services.ParaService) childs[i]).OwnerlessEvents;
				}
				else
				{
					events = childs[i].Events;
				}

				if (events != null)
				{
					for (int j = 0; j < events.Length; j++)
					{
						if (events[j].getPinned())
						{
							pe.Add(events[j]);
						}
					}
				}
			}
			PushEvent[] data = new PushEvent[pe.Count];
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = (PushEvent) pe[i];
			}
			// In fake mode the list is built but not stored.
			if (!inFakeMode)
			{
				storageAdapter.storePinnedEvents(data);
			}
		}

		public virtual void  shutDown()
		{
			doShutDown();
		}

		public virtual gui.IService getServiceToId(long ID)
		{
			// The root is matched directly, and every other ID is looked up under the root. An
			// unknown ID returns whatever getChildServiceWithID gives, which callers here treat as
			// null.
			if (ID == rootService.getID())
			{
				return rootService;
			}
			long aChildID = ID;
			return rootService.getChildServiceWithID(ref aChildID);
		}

		public virtual void  setServicesSorting(gui.IService bundleParent, long[] services, short[] positions)
		{
			// Only the first min(children, services) children are compared with their requested
			// positions, and the scan stops at the first mismatch. Example: children A at 0 and B
			// at 1, services [B, A] and positions [0, 1]. A is wanted at 1 but holds 0, so the new
			// sorting is applied and stored.
			if (!initiated)
			{
				return ;
			}
			gui.IService[] toAdjust;
			if (bundleParent == null)
			{
				toAdjust = rootService.ChildServices;
			}
			else
			{
				toAdjust = bundleParent.ChildServices;
			}
			if (toAdjust == null)
			{
				return ;
			}
			bool sortingHasChanged = false;
			for (int i = 0; i < toAdjust.Length && i < services.Length; i++)
			{
				long assocID = toAdjust[i].getID();
				for (int j = 0; j < services.Length; j++)
				{
					if (assocID == services[j])
					{
						if (toAdjust[i].getDeckPosition() == positions[j])
						{
							break; // was already correctly sorted
						}
						sortingHasChanged = true;
						break;
					}
				}
				if (sortingHasChanged)
				{
					break;
				}
			}
			if (!sortingHasChanged)
			{
				log(gui.ILogger_Fields.INFO, "[PushPluginController] New sorting ignored: Nothing changed");
				return ;
			}
			// A null bundleParent sorts the root's children.
			if (bundleParent == null)
			{
				rootService.setChildrenSorting(services, positions);
			}
			else
			{
				((Service) bundleParent).setChildrenSorting(services, positions);
			}
			storeServicesAsynch();
		}

		private void  storeServicesAsynch()
		{
			// Storing runs on annotationThread, so the caller does not wait for storage.
			annotationThread.execute(new ServicesStoreAgent(this));
		}

		public virtual void  setServiceState(gui.IService serviceToChange, sbyte nuState, bool finished)
		{
			if (serviceToChange == null)
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController] Tried to set state of \"null\" service! Ignored.");
				return ;
			}
			// Any state other than SERVICE_STATE_OFF counts as active. With finished false the
			// required services are not resent, so several changes can be applied before the last
			// call resends them.
			bool active = !(nuState == gui.IService_Fields.SERVICE_STATE_OFF);
			((Service) serviceToChange).setServiceState(nuState);
			if (finished)
			{
				setRequiredServices();
			}
			// Switching off marks each event outdated, tells the owning service's listeners and,
			// outside fake mode, queues a delete after UNPIN_TO_DELETE_DELAY. The delete agent
			// skips pinned events.
			if (!active)
			{
				PushEvent[] events = (PushEvent[]) serviceToChange.Events;
				long lastID = serviceToChange.getID();
				Service parent = (Service) serviceToChange;
				// Events of a bundle can belong to child services. The owner is looked up again
				// only when the subscription ID changes. Example: IDs 7, 7, 8 give two lookups,
				// one for 7 and one for 8.
				for (int i = 0; i < events.Length; i++)
				{
					if (events[i].getSubscriptionId() != lastID)
					{ //multiple eventOwner!
						long childID = events[i].getSubscriptionId();
						long aChildID = childID;
						parent = ((Service) serviceToChange).getChildServiceWithID(ref aChildID);
						lastID = childID;
					}
					events[i].setOutdated(true);
					parent.notifyListeners_changed(events[i]);
					if (!inFakeMode)
					{
						traxClient.SingleCPUThread.executeLater(new PushEventDeleteAgent(this, events[i]), UNPIN_TO_DELETE_DELAY);
					}
				}
			}
			storeServicesAsynch();
		}
		public virtual sbyte getMaximumAlertAllowance(gui.IPushEvent toNotify)
		{
			// The notification controller decides the highest alert level for this event.
			return notificationController.getMaximumAlertAllowance((PushEvent) toNotify);
		}
		public virtual bool wasAlreadyNotified(PushEvent inQuestion)
		{
			// True while the event's hash code is in notifiedBuffer. It is false for new events
			// and during the window that prepareEventForReNotification opens.
			return notifiedBuffer.contains(inQuestion.UserEventHashCode);
		}
		public virtual bool getAlertAllowed(gui.IPushEvent newEvent, sbyte alertMode)
		{
			sbyte maxAlert = notificationController.getMaximumAlertAllowance((PushEvent) newEvent);
			// alertMode is zero-based. Example: with a maximum of 2, alert mode 1 is allowed (1+1
			// <= 2) and mode 2 is not.
			return (alertMode + 1 <= maxAlert);
		}
		public virtual void  useGps(bool useGpsNow)
		{
			// Ignored with simulated positions or when nothing changes. Otherwise the new choice
			// is stored.
			if (inFakeMode || fakePositioning || useGpsNow == useGps_Renamed_Field)
			{
				return ;
			}
			useGps_Renamed_Field = useGpsNow;
			storageAdapter.storeUseGPS(useGps_Renamed_Field);
			// In sleep mode only the flag changes. Leaving sleep mode in setPhoneIsAsleep applies
			// the matching priorities.
			if (!isInSleepMode_Renamed_Field)
			{
				traxClient.PositioningControl.Priorities = useGps_Renamed_Field?DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING:DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS;
			}
		}
		
		public void refreshPositioningPriorities() 
		{
			if (traxClient == null)
            {
				return ;
			}
			// Sets the non-sleeping priorities for the current GPS choice whether or not sleep
			// mode is active.
			traxClient.PositioningControl.Priorities = usesGPS()?DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING:DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS;
		}

		public virtual void  setStatusEverythingRead()
		{
			status.setUnreadEvents(0);
			notifyStatusEventListeners();
		}
		public virtual void  pinEvent(gui.IPushEvent toPin, bool nowPinned)
		{
			// A pin state that is already set is only logged. The event is still updated, notified
			// and stored.
			if (toPin.getPinned() == nowPinned)
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController] Tried to (un)pin an already (un)pinned event: " + toPin.ID);
			}
			((PushEvent) toPin).setPinned(nowPinned);
			// Pinning also marks the event read through the EventRead setter.
			if (nowPinned)
			{
				EventRead = toPin;
			}
			serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].notifyEventChanged(rootService, (PushEvent) toPin);
			// Unpinning an outdated event schedules its deletion. Pinning it again before the
			// delay ends keeps it.
			if (!nowPinned && ((PushEvent) toPin).isOutdated())
			{
				annotationThread.executeLater(new PushEventDeleteAgent(this, (PushEvent) toPin), UNPIN_TO_DELETE_DELAY);
			}
			storePinnedEventsAsynch();
		}
		private void  storePinnedEventsAsynch()
		{
			// Storing pinned events is delayed by 150 on annotationThread.
			annotationThread.executeLater(new PinnedEventsStoreAgent(this), 150);
		}
		public virtual void  setPhoneIsAsleep(bool nowSleeping)
		{
			// Locks this controller, so concurrent sleep and wake calls are handled one at a time.
			// Fake mode has no sleep handling.
			lock (this)
			{
				if (inFakeMode)
				{
					return ;
				}
				if (nowSleeping)
				{
					// A second sleep request while one is queued is ignored. Before doInit no TraX
					// client exists and nothing is queued.
					if (sleepModeScheduled)
					{
						return ;
					}
					if (traxClient != null)
					{
						log(gui.ILogger_Fields.INFO, "[PushPluginController]: Scheduling sleep-mode.");
						sleepModeScheduled = true;
						traxClient.SingleCPUThread.executeLater(sleepModeEnterAgent, DefaultOptions.SLEEP_MODE_DELAY);
					}
				}
				else
				{
					// Clearing the flag cancels a queued agent, because its Run returns when it
					// finds the flag false.
					if (sleepModeScheduled)
					{
						sleepModeScheduled = false;
						log(gui.ILogger_Fields.INFO, "[PushPluginController]: Un-Scheduling sleep-mode.");
					}
					if (isInSleepMode_Renamed_Field)
					{
						// Takes the same lock as SleepModeEnterAgent, then restores awake
						// priorities, status and the required services.
						lock (traxClient)
						{ //send all service requests at ones
							log(gui.ILogger_Fields.INFO, "[PushPluginController]: Leaving sleep-mode.");
							traxClient.PositioningControl.Priorities = useGps_Renamed_Field?DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING:DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS;
							isInSleepMode_Renamed_Field = false;
							sleepModeScheduled = false;
							status.setInSleepMode(false);
							notifyStatusEventListeners();
							setRequiredServices();
						}
					}
				}
			}
		}
		public virtual void  sendChatMessage(gui.IPushEvent targetEvent, string message)
		{
			// A null event, a null message or an empty message is rejected before any state
			// changes.
			if (targetEvent == null || message == null || message.Length <= 0)
			{
				log(gui.ILogger_Fields.ERROR, "[PushPluginController] (sendChatMessage): Invalid input!");
				return ;
			}
			ChatMessage chatMessage = new ChatMessage(message);
			chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_UNSENT_YET);

			com.evrerio.me.shared.events.ChatAction toChat = null;
			// The chat action is either the event's own action or the first chat action in its
			// action list. A list without one aborts.
			if (targetEvent.OnExecuteAction.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_CHAT)
			{
				toChat = (com.evrerio.me.shared.events.ChatAction) targetEvent.OnExecuteAction;
			}
			else if (targetEvent.OnExecuteAction.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_LIST)
			{
				toChat = (com.evrerio.me.shared.events.ChatAction) ((com.evrerio.me.shared.events.ActionList) targetEvent.OnExecuteAction).getFirstAction(com.evrerio.me.shared.constants.PBConstants.ACTION_CHAT);
				if (toChat == null)
				{
					log(gui.ILogger_Fields.ERROR, "[PushPluginController] SEVERE Error: Tried to send chatmessage without necessary ChatAction. Aborted.");
					return ;
				}
			}
			((PushEvent) targetEvent).addChatMessage(chatMessage);
			((PushEvent) targetEvent).setPinned(true);

			// The message is already attached and the event pinned at this point, so both stay
			// even when no owner service is found.
			Service parent = (Service) getServiceToId(targetEvent.getSubscriptionId());
			if (parent == null)
			{
				log(gui.ILogger_Fields.ERROR, "[PushPluginController] (sendChatMessage): There was no container-service found for the chat-event! aborted.");
				chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_SEND_FAILED_UNSPECIFIED);
				return ;
			}
			if (inFakeMode)
			{
				// The simulator gets the message with an empty proximity text and reports the
				// result through the same ChatResponseWaiter.
				PushCoreSimulator.instance().sendChatMessage((PushEvent) targetEvent, chatMessage.message, "", new ChatResponseWaiter(this, (PushEvent) targetEvent, chatMessage));
			}
			else
			{
				try
				{
					// A malformed feed ID throws FormatException while the proximity ID is built.
					// The message is then completed at once with flag 7.
					string proximityText = EventIdHelper.createProximityEventIdOfTarget(parent.FeedID, toChat.FeedIdOfTarget, parent.UserToken);
					protocol.sendChatMessage((com.evrerio.me.shared.events.UserEvent) targetEvent, chatMessage.message, proximityText, new ChatResponseWaiter(this, (PushEvent) targetEvent, chatMessage));
				}
				catch (System.FormatException)
				{
					log(gui.ILogger_Fields.ERROR, "[PushPluginController] NumberFormatException when building targetEventID for " + targetEvent.ID);
					chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_SEND_FAILED_UNSPECIFIED);
					chatMessageSendingComplete(chatMessage, (PushEvent) targetEvent, 7);
				}
			}
			// The owner is resorted and notified, then para services that reference the event
			// handle the chat.
			parent.resortNowIfNecessary();
			parent.notifyListeners_changed(targetEvent);

			paraServiceController.handleChat(targetEvent);
		}

		private void  chatMessageSendingComplete(ChatMessage chatMessage, PushEvent correspondingEvent, sbyte successFlag)
		{
			// The flag is kept as the message's error code. Flags 9 and 7 map to sender not
			// connected, 4 and 1 to target not connected, delivered to sent, and anything else to
			// unspecified failure.
			chatMessage.ErrorCode = successFlag;
			if (successFlag == Constants.CLIENT_NOTIFICATION_DELIVERED)
			{
				chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_SENT);
			}
			else if (successFlag == 9 || successFlag == 7)
			{
				chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_SEND_FAILED_SENDER_NOT_CONNECTED);
			}
			else if (successFlag == 4 || successFlag == 1)
			{
				chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_SEND_FAILED_TARGET_NOT_CONNECTED);
			}
			else
			{
				chatMessage.setMessageStatus(gui.IChatMessage_Fields.MESSAGE_SEND_FAILED_UNSPECIFIED);
			}
			long aChildID = correspondingEvent.getSubscriptionId();
			Service parent = rootService.getChildServiceWithID(ref aChildID);
			if (parent == null)
			{
				log(gui.ILogger_Fields.ERROR, "chat message sent for unknown service: " + chatMessage.getMessage());
				return ;
			}
			// If the owner still holds the event, only the owner is updated. Otherwise each para
			// service that references the event is resorted and notified.
			if (parent.getEvent(correspondingEvent.ID) != null)
			{ //the original event is contained in the parent
				parent.notifyListeners_changed(correspondingEvent);
				parent.resortNowIfNecessary();
				return ;
			}
			
			ArrayList preferedParents = serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].collectParaServicesWithReference(rootService, correspondingEvent.ID);
			for (int i = 0; i < preferedParents.Count; i++)
			{
				((Service) preferedParents[i]).resortNowIfNecessary();
				((Service) preferedParents[i]).notifyListeners_changed(correspondingEvent);
			}
		}

		public virtual void  lowOnMemory()
		{
			// Only the picture controller frees memory here.
			log(gui.ILogger_Fields.ERROR, "[PushPluginController] LOW ON MEMORY called! cleaning...");
			pictureController.freeMemory();
		}

		public virtual void  callAccepted(gui.IPushEvent correspondingEvent, bool accepted)
		{
			// A null event is logged and ignored. Otherwise the event's receive action is replaced
			// with a SignalAction built from 3.
			if (correspondingEvent == null)
			{
				log(gui.ILogger_Fields.ERROR, "Controller: callAccepted called for 'null' event!");
				return ;
			}
			((PushEvent) correspondingEvent).setOnReceive(new com.evrerio.me.shared.events.SignalAction((sbyte) 3));
		}

		public virtual void  changeServiceScope(gui.IService toModify, int nuScopeIndex)
		{
			// The index must lie within the service's scopes. Example: with 3 scopes, 0 to 2 are
			// taken and 3 is ignored. An accepted change resends required services and stores the
			// tree.
			if (toModify == null || nuScopeIndex < 0 || nuScopeIndex >= toModify.getScopes().Length)
			{
				return ;
			}
			((Service) toModify).ScopeIndex = nuScopeIndex;
			setRequiredServices();
			storeServicesAsynch();
		}
		public virtual string getReactiveQueryURL(gui.IService service)
		{
			// The service's reactive query string gets the same wildcard replacement that browser
			// actions get.
			string urlToCall = ((Service) service).ReactiveQueryString;
			return replaceWildCards(urlToCall, (Service) service);
		}
		/// <summary>
		/// Creates and returns a string array containing: <br />
		/// texts[0] : hashedNonce<br />
		/// texts[1] : sessionID<br />
		/// null if creation failed (server connection issues?)
		/// </summary>
		public virtual string[] obtainHashedNonceAndSessionID()
		{
			// The array starts with null elements, so at least one request is made, and at most
			// five. The loop ends at the first answer that has both parts.
			string[] nonceAndSessionID = new string[2];
			int tries = 0;
			while (tries++ < 5 && (nonceAndSessionID == null || (nonceAndSessionID.Length != 2 || nonceAndSessionID[0] == null || nonceAndSessionID[1] == null)))
			{
				nonceAndSessionID = getNonceAndSessionID(traxClientFactory.createConnectionFactory().createHttpRequestor());
			}

			if (nonceAndSessionID == null || nonceAndSessionID.Length != 2 || nonceAndSessionID[0] == null || nonceAndSessionID[1] == null)
			{
				return null;
			}
			IBaseSecurityFunctionsProvider provider = BaseSecurityFunctions.Instance;
			// The nonce is signed with user name and password and hex-encoded. The session ID is
			// passed on unchanged.
			string hashedSignature = provider.byteArrToHexStr(provider.makeSignature(userName, password, nonceAndSessionID[0]));

			string[] hashedNonceAndSessionID = new string[2];
			hashedNonceAndSessionID[0] = hashedSignature;
			hashedNonceAndSessionID[1] = nonceAndSessionID[1];
			return hashedNonceAndSessionID;
		}
		public virtual string registerLogin(string email, string password)
		{
			// Returns null on success or a text for the user on any failure. The email and
			// password parameters go into the URL, while the nonce is signed with the stored TraX
			// credentials.
			string[] nonceAndSessionID = obtainHashedNonceAndSessionID();
			if (nonceAndSessionID == null)
			{
				return "Unable to establish connection.";
			}

			StringBuilder url = new StringBuilder(StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_INTERN_REGISTER));
			url.Append("?");

			url.Append("traxUser").Append("=").Append(userName).Append("&");
			url.Append("hashedNonce").Append("=").Append(nonceAndSessionID[0]).Append("&");
			url.Append("sessionId").Append("=").Append(nonceAndSessionID[1]).Append("&");

			// Null email or password is sent as an empty value, and both are URL-encoded.
			url.Append("email").Append("=").Append(Utilities.urlEncode(email ?? "")).Append("&");
			url.Append("passwrd").Append("=").Append(Utilities.urlEncode(password ?? "")).Append("&");
			url.Append("loginaction").Append("=").Append("jaha");

			com.evrerio.trax.client.io.IHttpRequestor httpRequestor = traxClientFactory.createConnectionFactory().createHttpRequestor();
			string[] responseBody = null;
			// Up to four attempts, each failure sleeping i*2000 ms: 0, 2000, 4000 and 6000 ms
			// after failed attempts 0 to 3.
			for (int i = 0; i < 4; i++)
			{
				try
				{
					responseBody = httpRequestor.httpRequestGET(url.ToString());
				}
				catch (System.IO.IOException ex)
				{
					log(gui.ILogger_Fields.DEBUG, "[PushPluginController] registerLogin failed with IOException: " + ex.Message);
					Thread.Sleep(i * 2000);
					continue;
				}
				break;
			}
			if (responseBody == null)
			{
				return "Connection problem";
			}

			// The response lines are joined without separators before JSON parsing.
			StringBuilder strResponse = new StringBuilder();
			for (int i = 0; i < responseBody.Length; i++)
			{
				strResponse.Append(responseBody[i]);
			}

			JSONObject json = null;
			try
			{
				// A true resp-succ returns null. Otherwise the server's resp-err text is returned,
				// and unparseable JSON gives a fixed message.
				json = new JSONObject(strResponse.ToString());
				if (json.getBoolean("resp-succ"))
				{
					return null;
				}
				return json.getString("resp-err");
			}
			catch (JSONException)
			{
				return "Invalid server response (JSON failed)";
			}
		}

		public virtual string registerCreateAccount(string email, string password, string firstName, string lastName, sbyte gender, int birthYear)
		{
			// Same flow as registerLogin, with name, optional birth year and gender added to the
			// query.
			string[] nonceAndSessionID = obtainHashedNonceAndSessionID();
			if (nonceAndSessionID == null)
			{
				return "Unable to establish connection.";
			}

			StringBuilder url = new StringBuilder(StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_INTERN_REGISTER));
			url.Append("?");

			url.Append("traxUser").Append("=").Append(userName).Append("&");
			url.Append("hashedNonce").Append("=").Append(nonceAndSessionID[0]).Append("&");
			url.Append("sessionId").Append("=").Append(nonceAndSessionID[1]).Append("&");

			url.Append("email").Append("=").Append(Utilities.urlEncode(email ?? "")).Append("&");
			url.Append("passwrd").Append("=").Append(Utilities.urlEncode(password ?? "")).Append("&");
			url.Append("prename").Append("=").Append(Utilities.urlEncode(firstName ?? "")).Append("&");
			url.Append("surname").Append("=").Append(Utilities.urlEncode(lastName ?? ""));

			// A negative birth year omits the parameter and 0 sends a fixed year. A gender of 1
			// sends m, any other positive value sends f, and 0 or below omits the parameter.
			if (birthYear > - 1)
			{
				url.Append("&").Append("birthyear").Append("=").Append(birthYear==0?"1974":""+birthYear);
			}
			if (gender > 0)
			{
				url.Append("&").Append("gender").Append("=").Append(gender==1?"m":"f");
			}

			com.evrerio.trax.client.io.IHttpRequestor httpRequestor = traxClientFactory.createConnectionFactory().createHttpRequestor();
			string[] responseBody = null;
			for (int i = 0; i < 4; i++)
			{
				try
				{
					responseBody = httpRequestor.httpRequestGET(url.ToString());
				}
				catch (System.IO.IOException ex)
				{
					log(gui.ILogger_Fields.DEBUG, "[PushPluginController] registerLogin failed with IOException: " + ex.Message);
					Thread.Sleep(i * 2000);
					continue;
				}
				break;
			}
			if (responseBody == null)
			{
				return "Connection problem";
			}

			StringBuilder strResponse = new StringBuilder();
			for (int i = 0; i < responseBody.Length; i++)
			{
				strResponse.Append(responseBody[i]);
			}

			JSONObject json = null;
			try
			{
				json = new JSONObject(strResponse.ToString());
				if (json.getBoolean("resp-succ"))
				{
					return null;
				}
				return json.getString("resp-err");
			}
			catch (JSONException)
			{
				return "Invalid server response (JSON failed)";
			}
		}

		private string[] getNonceAndSessionID(com.evrerio.trax.client.io.IHttpRequestor requestor)
		{
			try
			{
				// Each response line is read as key=value, and only sessionId and nonce are used.
				string[] queryAnswer = requestor.httpRequestGET(StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_NONCE_CREATION));
				if (queryAnswer == null)
				{
					return null;
				}
				string sessionID = null;
				string nonce = null;
				for (int i = 0; i < queryAnswer.Length; i++)
				{
					// A line needs '=' and a value of at least two characters. Example: "nonce=ab"
					// (length 8, '=' at 5, 5 < 6) is taken, while "nonce=a" (5 < 5 fails) is
					// skipped without a log entry.
					int split = queryAnswer[i].IndexOf('=');
					if (split >= 0 && split < queryAnswer[i].Length - 2)
					{
						string key = queryAnswer[i].Substring(0, split);
						string value_Renamed = queryAnswer[i].Substring(split + 1);
						if (key.Equals("sessionId"))
						{
							sessionID = value_Renamed;
						}
						else if (key.Equals("nonce"))
						{
							nonce = value_Renamed;
						}
						else
						{
							log(gui.ILogger_Fields.ERROR, "[PushPluginController]: unexpected key in nonce-query-response: " + key);
						}
					}
				}
				// A missing part is only logged. The array is still returned with a null in that
				// slot, and the callers' retry loops check for it.
				if (sessionID == null || nonce == null)
				{
					log(gui.ILogger_Fields.ERROR, "[PushPluginController] nonce obtaining failed! Malformed response");
				}
				return new string[]{nonce, sessionID};
			}
			catch (System.IO.IOException ex)
			{
				log(gui.ILogger_Fields.ERROR, "[PushPluginController] IOException when querying nonce: " + ex.Message);
				SupportClass.WriteStackTrace(ex, System.Console.Error);
				return null;
			}
		}
		private string replaceWildCards(string original, Service optionalService)
		{
			// Replaces the ${lat}, ${lon} and ${branding} placeholders. ${usertoken} is replaced
			// only when a service is given, and a null token becomes empty.
			string replaced = Utilities.replaceAll(original, "${lat}", SupportClass.DoubleToString(lastPosition.Lat));
			replaced = Utilities.replaceAll(replaced, "${lon}", SupportClass.DoubleToString(lastPosition.Lon));
			replaced = Utilities.replaceAll(replaced, "${branding}", DefaultOptions.BRANDING);
			if (optionalService != null)
			{
				replaced = Utilities.replaceAll(replaced, "${usertoken}", optionalService.UserToken ?? "");
			}
			return replaced;
		}

		public virtual string getUrlToUrlAction(gui.IPushEvent event_Renamed, com.evrerio.me.shared.events.Action action)
		{
			// Locks the controller while the URL is built. Fake mode and non-URL actions return
			// null.
			lock (this)
			{
				if (inFakeMode)
				{
					return null;
				}
				if (action == null || !(action is com.evrerio.me.shared.events.UrlAction))
				{
					log(gui.ILogger_Fields.ERROR, "[PushPluginController]: requested url to illegal action! aborted.");
					return null;
				}

				string url = null;

				// Email actions get a signed servlet URL built from the nonce, the subscription,
				// the encoded headline and the branding. If no nonce can be obtained, an empty
				// string is returned.
				if (action.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_EMAIL)
				{
					string[] nonceAndSessionID = new string[2];
					int tries = 0;
					while (tries++ < 5 && (nonceAndSessionID == null || (nonceAndSessionID.Length != 2 || nonceAndSessionID[0] == null || nonceAndSessionID[1] == null)))
					{
						nonceAndSessionID = getNonceAndSessionID(traxClientFactory.createConnectionFactory().createHttpRequestor());
					}
					
					if (nonceAndSessionID == null || (nonceAndSessionID.Length != 2 || nonceAndSessionID[0] == null || nonceAndSessionID[1] == null))
					{
						return "";
					}
					
					IBaseSecurityFunctionsProvider provider = BaseSecurityFunctions.Instance;
					string hashedSignature = provider.byteArrToHexStr(provider.makeSignature(userName, password, nonceAndSessionID[0]));
					
					url = StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_EMAIL_SERVLET);
					url += "?";
					url += "traxUsername=" + userName + "&";
					url += "hashedNonce=" + hashedSignature + "&";
					url += "sessionId=" + nonceAndSessionID[1] + "&";
					url += "subscriptionId=" + event_Renamed.getSubscriptionId() + "&";
					url += "hline=" + Utilities.urlEncode(event_Renamed.Headline) + "&";
					url += "branding=" + DefaultOptions.BRANDING;
					// In an action list the email action may point at a browser action by index.
					// An index out of range or pointing at a non-browser action only drops the
					// link.
					if (event_Renamed.OnExecuteAction.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_LIST)
					{
						com.evrerio.me.shared.events.EMailAction e = (com.evrerio.me.shared.events.EMailAction) action;
						com.evrerio.me.shared.events.Action[] actions = ((com.evrerio.me.shared.events.ActionList) event_Renamed.OnExecuteAction).Actions;
						if (e.ReferencedWebActionIndex < 0 || e.ReferencedWebActionIndex >= actions.Length || actions[e.ReferencedWebActionIndex].ActionType != com.evrerio.me.shared.constants.PBConstants.ACTION_OPEN_BROWSER)
						{
							log(gui.ILogger_Fields.ERROR, "[PushPluginController]: Illegal reference in EmailAction. Link omitted.");
						}
						else
						{
							url += "&link=" + Utilities.urlEncode(((com.evrerio.me.shared.events.WebAction) actions[e.ReferencedWebActionIndex]).Url);
						}
					}

				}
				else if (action.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_OPEN_BROWSER)
				{
					// Browser URLs get wildcards replaced with the owning service's user token.
					url = replaceWildCards(((com.evrerio.me.shared.events.WebAction) action).Url, (Service) getServiceToId(event_Renamed.getSubscriptionId()));
				}
				// URL actions of any other type leave url null.
				return url;
			}
		}
		public virtual string getShopURLAdd(gui.IService bundle)
		{
			// All shop URLs share the signed query that buildShopUrl creates.
			return buildShopUrl(StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_SHOP_ADD), bundle, null);
		}

		public virtual string getShopURLMyServices(gui.IService bundle)
		{
			return buildShopUrl(StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_SHOP_MY), bundle, null);
		}

		public virtual string getShopURLedit(gui.IService bundle, gui.IService toModify)
		{
			return buildShopUrl(StringProvider.instance().getURL(gui.IStringProvider_Fields.URL_SHOP_EDIT), bundle, toModify);
		}
		private string buildShopUrl(string baseURL, gui.IService bundle, gui.IService toEdit)
		{
			lock (this)
			{
				// Same five-attempt nonce loop as obtainHashedNonceAndSessionID. Failure returns
				// an empty string.
				string[] nonceAndSessionID = new string[2];
				int tries = 0;
				while (tries++ < 5 && (nonceAndSessionID == null || (nonceAndSessionID.Length != 2 || nonceAndSessionID[0] == null || nonceAndSessionID[1] == null)))
				{
					nonceAndSessionID = getNonceAndSessionID(traxClientFactory.createConnectionFactory().createHttpRequestor());
				}

				if (nonceAndSessionID == null || nonceAndSessionID.Length != 2 || nonceAndSessionID[0] == null || nonceAndSessionID[1] == null)
				{
					return "";
				}

				IBaseSecurityFunctionsProvider provider = BaseSecurityFunctions.Instance;
				string hashedSignature = provider.byteArrToHexStr(provider.makeSignature(userName, password, nonceAndSessionID[0]));

				string baseUrl = baseURL;

				baseUrl += "?";
				// Example: bundle 5 and service 9 give "?p=5&s=9&traxUsername=...". The device ID
				// and position follow, and lon comes last without a trailing '&'.
				if (bundle != null)
				{
					baseUrl += "p=" + bundle.getID() + "&";
				}
				if (toEdit != null)
				{
					baseUrl += "s=" + toEdit.getID() + "&";
				}
				baseUrl += "traxUsername=" + userName + "&";
				baseUrl += "hashedNonce=" + hashedSignature + "&";
				baseUrl += "sessionId=" + nonceAndSessionID[1] + "&";

				if (traxClient.getPlatformHandler() != null)
				{
					baseUrl += "deviceID=" + traxClient.getPlatformHandler().DeviceIdentification + "&";
				}
				baseUrl += "lat=" + SupportClass.DoubleToString(lastPosition.Lat) + "&";
				baseUrl += "lon=" + SupportClass.DoubleToString(lastPosition.Lon);
				return baseUrl;
			}
		}
		public virtual void  setChatBlocked(gui.IPushEvent toBlock, bool blocked)
		{
			((PushEvent) toBlock).setChatBlocked(blocked);
		}
		public virtual void  quickTipShown(sbyte screen)
		{
			status.setQuickTipShown(screen, true);
			// Three screens are stored, each true when its tip no longer needs showing. Fake mode
			// skips storage.
			bool[] toStore = new bool[3];
			for (sbyte i = 0; i < toStore.Length; i++)
			{
				toStore[i] = !status.shouldShowQuicktip(i);
			}
			if (!inFakeMode) storageAdapter.storeQuickTipsShown(toStore);
			notifyStatusEventListeners();
		}

		public virtual void  deleteUserEvent(long serviceID, string eventID)
		{
			// Unknown services are logged and ignored. Otherwise the owner removes the event and
			// notifies.
			Service parent = (Service) getServiceToId(serviceID);
			if (parent == null)
			{
				log(gui.ILogger_Fields.DEBUG, "(PushPluginController): got an event delete request for an unknown service. Ignored.");
				return ;
			}
			parent.removeEventAndNotify(eventID);
		}

		public virtual bool receiveChatMessage(long serviceID, ClientUserEvent newUserEvent, string message)
		{
			// This overload handles a chat for an event that may not exist locally. A copy held by
			// the owner is passed to the string-ID overload.
			Service parent = (Service) getServiceToId(serviceID);
			if (parent == null)
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController]: got a chat message for an unknown service. Ignored.");
				return false;
			}
			PushEvent myCopy = (PushEvent) parent.getEvent(newUserEvent.getId());
			if (myCopy != null)
			{
				return receiveChatMessage(serviceID, myCopy.ID, message);
			}
			else
			{
				// If no para service references the event, a pinned, outdated copy is added to the
				// owner and its peer joins the monitored list. Otherwise the first referencing
				// para service's copy is used.
				ArrayList possibleParents = serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].collectParaServicesWithReference(rootService, newUserEvent.getId());
				if (possibleParents.Count <= 0)
				{
					myCopy = new PushEvent(newUserEvent, serviceID, this);
					myCopy.setPinned(true);
					myCopy.setOutdated(true);
					parent.addEventAndNotify(myCopy);
					addToMonitoredList(myCopy);
				}
				else
				{
					myCopy = (PushEvent) ((Service) possibleParents[0]).getEvent(newUserEvent.getId());
				}
				// The message is added as incoming, and the event is pinned, set unread and
				// stamped with the current time.
				ChatMessage cm = new ChatMessage(message, true);
				myCopy.addChatMessage(cm);
				myCopy.setPinned(true);
				myCopy.setRead(false);
				System.DateTime receptionTime = new System.DateTime(System.DateTime.Now.Ticks);
				myCopy.setReceptionDate(ref receptionTime);
				// Opens the re-notification window before para services and listeners react.
				prepareEventForReNotification(myCopy);
				paraServiceController.handleChat(myCopy);
				if (possibleParents.Count > 0)
				{
					for (int i = 0; i < possibleParents.Count; i++)
					{
						Service aService = (Service) possibleParents[i];
						aService.Read = false;
						aService.notifyListeners_changed(myCopy);
					}
				}
				// Each received chat message adds one unread event to the status.
				updateStatus(1);
				return true;
			}
		}
		private void  prepareEventForReNotification(PushEvent event_Renamed)
		{
			// Removes the event from notifiedBuffer and adds it back after MARK_AS_NOTIFIED_DELAY.
			// In between, wasAlreadyNotified answers false, so the new message can alert again.
			notifiedBuffer.remove(event_Renamed.UserEventHashCode);
			annotationThread.executeLater(new MarkAsNotifiedAgent(this, event_Renamed), MARK_AS_NOTIFIED_DELAY);
		}

		public virtual bool receiveChatMessage(long serviceID, string eventID, string message)
		{
			// Unknown services, unknown events and blocked chats all return false without changing
			// anything.
			Service parent = (Service) getServiceToId(serviceID);
			if (parent == null)
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController]: got a chat message for an unknown service. Ignored.");
				return false;
			}

			PushEvent eventToReceive = (PushEvent) parent.getEvent(eventID);
			if (eventToReceive == null)
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController]: got a chat message for an unknown event. Ignored.");
				return false;
			}
			if (eventToReceive.isChatBlocked())
			{
				log(gui.ILogger_Fields.INFO, "[PushPluginController]: got new message for an event with blocked chat. Ignored.");
				return false;
			}
			ChatMessage cm = new ChatMessage(message, true);
			eventToReceive.addChatMessage(cm);
			eventToReceive.setPinned(true);
			eventToReceive.setRead(false);
			System.DateTime receptionTime = new System.DateTime(System.DateTime.Now.Ticks);
			eventToReceive.setReceptionDate(ref receptionTime);
			parent.Read = false;
			prepareEventForReNotification(eventToReceive);
			parent.notifyListeners_changed(eventToReceive);
			paraServiceController.handleChat(eventToReceive);
			updateStatus(1);
			return true;
		}

		protected internal virtual void  updateReadBuffer(PushEvent event_Renamed, int ttl)
		{
			// The hash code stays in the buffer for ttl, the owner's ReadRememberTimeMins in
			// EventRead.
			readBuffer.add(event_Renamed.UserEventHashCode, ttl);
		}
		protected internal virtual bool alreadyInReadBuffer(PushEvent event_Renamed)
		{
			return readBuffer.contains(event_Renamed.UserEventHashCode);
		}
		protected internal virtual long getOriginalReceptionDate(PushEvent event_Renamed)
		{
			// The time notifiedBuffer stored for this event's hash code.
			return notifiedBuffer.getStoreTime(event_Renamed.UserEventHashCode);
		}

		public virtual void  postUserEvent(long subscriptionID, ClientUserEvent newUserEvent)
		{
			// The first event during first start ends the busy state and, outside fake mode,
			// records that first start is done.
			bool handledFirstStart = false;
			if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY)
			{
				status.Busy = gui.IPluginStatus_Fields.NOT_BUSY;
				notifyStatusEventListeners();
				if (!inFakeMode)
				{
					storageAdapter.storeFirstStartDone(true);
				}
				handledFirstStart = true;
			}
			if (!inFakeMode && !firstEventReceived)
			{
				// Outside fake mode the time from basicInit to the first event is reported once,
				// in milliseconds, with the device ID or an empty string.
				analyticsReporter.reportTimeToFirstEvent((int) ((DateTime.Now.Ticks - 621355968000000000) / 10000 - startTime), traxClient.getPlatformHandler() == null?"":traxClient.getPlatformHandler().DeviceIdentification, handledFirstStart);
				firstEventReceived = true;
			}
			{
				log(gui.ILogger_Fields.INFO, "[PushPluginController] NEW EVENT for service " + subscriptionID);
				PushEvent aEvent = new PushEvent(newUserEvent, subscriptionID, this);
				Service parent = (Service) getServiceToId(subscriptionID);
				if (parent == null) // shouldn't occur
				{
					log(gui.ILogger_Fields.ERROR, "[PushPluginController] (posUserEvent) Got an event for unknown service " + subscriptionID);
					return ;
				}
				// Events for unknown or switched-off services are dropped after logging.
				if (parent.getServiceState() == gui.IService_Fields.SERVICE_STATE_OFF)
				{
					log(gui.ILogger_Fields.ERROR, "[PushPluginController] (postUserEvent) Got an event for a disabled service. Ignored.");
					return ;
				}
				parent.processNewEvent(aEvent);
				// The event is marked notified after MARK_AS_NOTIFIED_DELAY, leaving time for the
				// notification path to check wasAlreadyNotified.
				annotationThread.executeLater(new MarkAsNotifiedAgent(this, aEvent), MARK_AS_NOTIFIED_DELAY);
				return ;
			}
		}

		public virtual void  replaceEvents(long serviceID, ClientUserEvent[] allReplaceEvents)
		{
			bool handledFirstStart = false;
			// Ends first start like postUserEvent, with the first-start flag written to storage.
			if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY)
			{
				status.Busy = gui.IPluginStatus_Fields.NOT_BUSY;
				notifyStatusEventListeners();
				storageAdapter.storeFirstStartDone(true);
				handledFirstStart = true;
			}
			// An empty replacement list does not count as the first event for analytics.
			if (!inFakeMode && !firstEventReceived && allReplaceEvents.Length > 0)
			{
				analyticsReporter.reportTimeToFirstEvent((int) ((DateTime.Now.Ticks - 621355968000000000) / 10000 - startTime), traxClient.getPlatformHandler() == null?"":traxClient.getPlatformHandler().DeviceIdentification, handledFirstStart);
				firstEventReceived = true;
			}
			
			Service owner = (Service) getServiceToId(serviceID);
			if (owner == null)
			{
				log(gui.ILogger_Fields.ERROR, "[PluginController] (replaceEvents): Unknown owner service: " + serviceID + " ignored.");
				return ;
			}
			if (owner.getServiceState() == gui.IService_Fields.SERVICE_STATE_OFF)
			{
				log(gui.ILogger_Fields.ERROR, "[PushPluginController] (postUserEvent) Got an event for a disabled service. Ignored.");
				return ;
			}
			log(gui.ILogger_Fields.INFO, "[PushPluginController] EVENTS for service " + serviceID + ": " + allReplaceEvents.Length);
			owner.processReplaceEvents(allReplaceEvents);
		}

		/// <summary> we do not implement this method completely, the Protocol only keeps the last status of an user. This
		/// means: The following senario would NOT work:<br />
		/// 1. status of userA changes to connected<br />
		/// 2. status of userB changes to connected<br />
		/// 3. "status for userA not received" -&gt; when the clients runs into a timeout<br />
		/// 4. status for userA changes once again, although 1. nohted this already.
		/// </summary>
		/// <param name="accessTokens">
		/// </param>
		/// <param name="connectedState">
		/// </param>
		public virtual void  notifyConnectedStatusOfTraXUsers(string[] accessTokens, sbyte[] connectedState)
		{
			// Compares every monitored event with the reported tokens and updates only events
			// whose connected state differs.
			IEnumerator events = connectionMonitoredEvents.Values.GetEnumerator();
			PushEvent currentEvent;
			bool[] wasIncluded = new bool[accessTokens.Length];
			for (int i = 0; i < wasIncluded.Length; i++)
			{
				wasIncluded[i] = false;
			}
			while (events.MoveNext())
			{
				currentEvent = (PushEvent) events.Current;
				bool hasAnswer = false;
				// Tokens and states are paired by index up to the shorter array. Example: 3 tokens
				// and 2 states compare only the first two.
				for (int i = System.Math.Min(accessTokens.Length, connectedState.Length), j = 0; j < i; j++)
				{
					if (currentEvent.AccesTokenWithResolver.Equals(accessTokens[j]))
					{
						wasIncluded[j] = true;
						// Only state 2 counts as connected. Listeners of the owning service are
						// told only when the state flips.
						if ((!currentEvent.isConnected() && connectedState[j] == 2) || (currentEvent.isConnected() && connectedState[j] != 2))
						{
							currentEvent.setConnected(connectedState[j] == 2);
							Service parent = (Service) getServiceToId(currentEvent.getSubscriptionId());
							if (parent != null)
							{
								parent.notifyListeners_changed(currentEvent);
							}
						}
						hasAnswer = true;
						break;
					}
				}
			}
		}
		private class RequiredServicesSetAgent : IThreadRunnable
		{
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private PushPluginController enclosingInstance;
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}

			}
			private long[] requiredServices;
			private sbyte[] scopes;
			public RequiredServicesSetAgent(PushPluginController enclosingInstance, long[] requiredServices, sbyte[] scopes)
			{
				InitBlock(enclosingInstance);
				this.requiredServices = requiredServices;
				this.scopes = scopes;
			}
			public virtual void  Run()
			{
				// Runs on the TraX single CPU thread and hands the ID and scope arrays to the
				// Protocol.
				Enclosing_Instance.protocol.setRequiredServices(requiredServices, scopes);
			}
		}

		private void  setRequiredServices()
		{
			lock (this)
			{
				// Under the controller lock, the tree is walked for services that are needed in
				// the current sleep state. Their IDs and current scope codes are put into two
				// parallel arrays.
				ArrayList res = serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].collectRequiredServices(rootService, isInSleepMode_Renamed_Field);
				long[] a = new long[res.Count];
				sbyte[] s = new sbyte[a.Length];
				Service aService;
				for (int i = 0; i < a.Length; i++)
				{
					aService = (Service) res[i];
					a[i] = aService.getID();
					s[i] = aService.CurrentScopeCode;
				}
				if (!inFakeMode)
				{
					// Outside fake mode the arrays are sent from the TraX thread instead of the
					// caller's.
					traxClient.SingleCPUThread.execute(new RequiredServicesSetAgent(this, a, s));
				}
			}
		}
		private class ConnectionMonitoredSetAgent : IThreadRunnable
		{
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private PushPluginController enclosingInstance;
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}

			}
			public ConnectionMonitoredSetAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			public virtual void  Run()
			{
				string[] tokens = null;
				lock (Enclosing_Instance.connectionMonitoredEvents.SyncRoot)
				{ //we have to copy the list, else we could get into trouble with CopyOnWrite collections!
					IEnumerator events = Enclosing_Instance.connectionMonitoredEvents.Values.GetEnumerator();
					tokens = new string[Enclosing_Instance.connectionMonitoredEvents.Count];
					int i = 0;
					while (events.MoveNext())
					{
						PushEvent current = (PushEvent) events.Current;
						tokens[i] = current.AccesTokenWithResolver;
						i++;
					}
				}
				Enclosing_Instance.log(gui.ILogger_Fields.INFO, "[PushPluginController] setting connection-monitor-list with " + tokens.Length + " items");
				// An empty token list is logged but not sent to the Protocol.
				if (tokens.Length > 0)
				{
					Enclosing_Instance.protocol.TraXUsersObservedForConnectedStatus = tokens;
				}
			}
		}
		private void  setConnectionMonitoredList()
		{
			// Fake mode has no Protocol. Otherwise the whole list is rebuilt and sent from the
			// TraX thread.
			if (inFakeMode)
			{
				return ;
			}
			traxClient.SingleCPUThread.execute(new ConnectionMonitoredSetAgent(this));
		}

		protected internal virtual void  annotationComplete(Service freshlyAnnotatedService, bool pendings)
		{
			// During first start the busy text moves to the content stage once and clears the
			// error code.
			if (status.BusyState == gui.IPluginStatus_Fields.FIRST_START_BUSY && !status.getBusyString().Equals(StringProvider.instance().getString(gui.IStringProvider_Fields.STRING_INIT_PRE_CONTENT)))
			{
				status.setBusyString(StringProvider.instance().getString(gui.IStringProvider_Fields.STRING_INIT_PRE_CONTENT));
				status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_NO_ERROR);
				notifyStatusEventListeners();
			}
			long aChildID = freshlyAnnotatedService.ID;
			// A service not yet in the tree is added under the root or under its parent bundle.
			if (rootService.getChildServiceWithID(ref aChildID) == null)
			{
				if (freshlyAnnotatedService.ParentServiceID == long.MinValue)
				{
					rootService.addChildService(freshlyAnnotatedService);
				}
				else
				{
					long aChildID1 = freshlyAnnotatedService.ParentServiceID;
					Service parent = rootService.getChildServiceWithID(ref aChildID1);
					if (parent == null)
					{ //serious problem, when parent is not there
						log(gui.ILogger_Fields.INFO, "[PushPluginController] <annotationComplete> a new service was annotated for an unknown bundle O_o");
						// If the parent bundle is still queued for annotation, the service's
						// transaction ID is lowered by one and the service is queued again.
						// Otherwise it is discarded.
						if (serviceAnnotator.isScheduled(freshlyAnnotatedService.ParentServiceID))
						{
							log(gui.ILogger_Fields.INFO, "[PushPluginController] <annotationComplete>  ... parent pending, rescheduling");
							freshlyAnnotatedService.setLastTransactionID(freshlyAnnotatedService.getLastTransactionID() - 1);
							serviceAnnotator.addServiceToAnnotate(freshlyAnnotatedService, freshlyAnnotatedService.getLastTransactionID());
						}
						else
						{
							log(gui.ILogger_Fields.ERROR, "[PushPluginController] <annotationComplete>  ... parent NOT pending, discarded.");
						}
						return ;
					}
					parent.addChildService(freshlyAnnotatedService);
					notifyServiceListeners_changedService(parent);
				}
				// Required services are resent only when no more annotations of the batch are
				// pending.
				if (!pendings)
				{
					setRequiredServices();
				}
				log(gui.ILogger_Fields.INFO, "[PushPluginController] NEW SERVICE " + freshlyAnnotatedService.ID + " " + freshlyAnnotatedService.getName());
				notifyServiceListeners_newService(freshlyAnnotatedService);
			}
			else
			{
				// A service already in the tree only triggers a changed notification.
				notifyServiceListeners_changedService(freshlyAnnotatedService);
			}
			// A persistent event is announced to the service's listeners as new after every
			// annotation.
			if (freshlyAnnotatedService.getPersistentEvent() != null)
			{
				freshlyAnnotatedService.notifyListeners_new(freshlyAnnotatedService.getPersistentEvent());
			}
		}
		public virtual void  injectService(Service toAdd)
		{
			// Adds a ready service exactly as an annotation result with nothing pending, so
			// required services are resent.
			annotationComplete(toAdd, false);
		}
		public virtual string getNotificationString(gui.IPushEvent newEvent, gui.IService inChildService)
		{
			// Fills ${eventtitle} in the service's notification text with the event headline.
			string nuString = ((Service) inChildService).NotificationString;
			nuString = Utilities.replaceAll(nuString, "${eventtitle}", newEvent.Headline);
			return nuString;
		}
		public virtual ArrayList getReferencingParaServices(PushEvent toNotify)
		{
			return serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].collectParaServicesWithReference(rootService, toNotify.getId());
		}

		public virtual void  addEventListener(IEventListener nuListener, gui.IService service)
		{
			// A null service registers the listener on the root.
			if (service == null)
			{
				rootService.addEventListener(nuListener);
				return ;
			}
			((Service) service).addEventListener(nuListener);
		}
		public virtual void  removeEventListener(IEventListener toRemove)
		{
			// Removed from the root and, through a traverser, from every service in the tree.
			rootService.removeEventListener(toRemove);
			serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].removeEventListener(rootService, toRemove);
		}

		public virtual void  addServiceListener(IServiceListener nuListener)
		{
			// A listener already registered is not added twice.
			if (serviceEventListeners.Contains(nuListener))
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController] Warning: Tried to remove not registered EventListener! aborted...");
				return ;
			}
			serviceEventListeners.Add(nuListener);
		}
		public virtual void  removeServiceListener(IServiceListener toRemove)
		{
			if (!serviceEventListeners.Contains(toRemove))
			{
				log(gui.ILogger_Fields.DEBUG, "[PushPluginController] Warning: Tried to remove not registered ServiceListener! aborted...");
				return ;
			}
			serviceEventListeners.Remove(toRemove);
		}

		public virtual void  addPluginStatusListener(IPluginStatusListener toAdd)
		{
			if (statusEventListeners.Contains(toAdd))
			{ //silent ignore double add ... 
				return ;
			}
			statusEventListeners.Add(toAdd);
		}
		public virtual void  removePluginStatusListener(IPluginStatusListener toRemove)
		{
			if (!statusEventListeners.Contains(toRemove))
			{ //silent ignore non-existent remove ...
				return ;
			}
			statusEventListeners.Remove(toRemove);
		}

		public virtual void  addEventSortingListener(IEventSortingListener nuListener, gui.IService service)
		{
			// Sorting listeners need a concrete service, so null is ignored.
			if (service == null)
			{
				return ;
			}
			((Service) service).addSortingListener(nuListener);
		}
		public virtual void  removeEventSortingListener(IEventSortingListener toRemove)
		{
			serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].removeEventSortingListener(rootService, toRemove);
		}

		private void  loadStoredContent()
		{
			// Services load first, because pinned events look up their owner by subscription ID
			// and are dropped when none is found.
			loadServices();
			loadQueues();
			loadPinnedEvents();
		}
		private void  loadServices()
		{
			Service[] storedServices = storageAdapter.AllServices;
			if (storedServices != null && storedServices.Length > 0)
			{
				for (int i = 0; i < storedServices.Length; i++)
				{
					long aChildID = storedServices[i].getID();
					// Services already in the tree are skipped, which keeps IDs unique.
					if (rootService.getChildServiceWithID(ref aChildID) != null)
					{
						log(gui.ILogger_Fields.ERROR, "Loaded an already added service (ID: " + aChildID + "). ignored");
						continue;
					}
					// Services without a bundle go under the root. Others are added to their
					// ParentService.
					if (storedServices[i].Bundle == null)
					{
						rootService.addChildService(storedServices[i]);
						notifyServiceListeners_newService(storedServices[i]);
					}
					else
					{
						storedServices[i].ParentService.addChildService(storedServices[i]);
						notifyServiceListeners_newService(storedServices[i]);
					}
				}
			}
		}
		private void  loadPinnedEvents()
		{
			if (storageHandler == null)
			{
				return ;
			}
			PushEvent[] storedEvents = storageAdapter.loadPinnedEvents();
			if (storedEvents != null)
			{
				for (int i = 0; i < storedEvents.Length; i++)
				{
					// Restored events are always outdated. Presence-monitor events are watched
					// even when their owner is unknown.
					storedEvents[i].setOutdated(true); //to be sure ...
					if (storedEvents[i].EventType == com.evrerio.me.shared.constants.PBConstants.EVENT_TYPE_MONITOR_PRESENCE)
					{
						connectionMonitoredEvents[storedEvents[i].ID] = storedEvents[i];
					}
					Service owner = (Service) getServiceToId(storedEvents[i].getSubscriptionId());
					if (owner == null)
					{ //no problem.
						log(gui.ILogger_Fields.ERROR, "[PushPluginController] Loaded an event for unknown service " + storedEvents[i].getSubscriptionId() + ". ignored.");
						continue;
					}
					owner.addLoadedPinnedEvent(storedEvents[i]);
				}
			}
			// Loading ends the initiation busy state, but not first start.
			if (status.BusyState == gui.IPluginStatus_Fields.INITIATION_BUSY)
			{
				status.Busy = gui.IPluginStatus_Fields.NOT_BUSY;
				notifyStatusEventListeners();
			}
			// Para services receive the loaded array, which may be null.
			paraServiceController.loadingComplete(storedEvents);
		}
		private void  loadQueues()
		{
			// Both buffers are filled in place from storage.
			storageAdapter.loadNotifyQueue(notifiedBuffer);
			storageAdapter.loadReadQueue(readBuffer);
		}

		protected internal virtual void  updateStatus(int unreadEventsDelta)
		{
			// Adds the delta to the unread count and notifies status listeners.
			status.setUnreadEvents(status.getUnreadEvents() + unreadEventsDelta);
			notifyStatusEventListeners();
		}
		protected internal virtual void  markSoonAsNotified(PushEvent toMark)
		{
			annotationThread.executeLater(new MarkAsNotifiedAgent(this, toMark), MARK_AS_NOTIFIED_DELAY);
		}
		protected internal virtual void  addToMonitoredList(PushEvent toMonitor)
		{
			// Duplicates are ignored. Each real change resends the whole list to the Protocol.
			if (connectionMonitoredEvents.ContainsKey(toMonitor.getId()))
			{
				return ; //already there! don't bother middleware!
			}
			connectionMonitoredEvents[toMonitor.ID] = toMonitor;
			setConnectionMonitoredList();
		}
		protected internal virtual void  removeFromMonitoredList(PushEvent toUnmonitor)
		{
			if (!connectionMonitoredEvents.ContainsKey(toUnmonitor.getId()))
			{
				return ;
			}
			connectionMonitoredEvents.Remove(toUnmonitor.ID);
			setConnectionMonitoredList();
		}

		//methods to keep all the listeners informed on status changes.
		private void  notifyServiceListeners_newService(Service newService)
		{
			// Listeners are called in order on the calling thread, with the list indexed live.
			for (int i = 0; i < serviceEventListeners.Count; i++)
			{
				((IServiceListener) serviceEventListeners[i]).handleNewService(newService);
			}
		}
		private void  notifyServiceListeners_removedService(Service removedService)
		{
			for (int i = 0; i < serviceEventListeners.Count; i++)
			{
				((IServiceListener) serviceEventListeners[i]).handleServiceDeleted(removedService);
			}
		}
		private void  notifyServiceListeners_changedService(gui.IService changedService)
		{
			for (int i = 0; i < serviceEventListeners.Count; i++)
			{
				((IServiceListener) serviceEventListeners[i]).handleServiceChanged(changedService);
			}
		}
		public virtual void  notifyStatusEventListeners()
		{
			for (int i = 0; i < statusEventListeners.Count; i++)
			{
				((IPluginStatusListener) statusEventListeners[i]).receiveStatusUpdate(status);
			}
		}

		//methods for TraXStatusListener interface
		public virtual void  traXStatusChanged(com.evrerio.trax.client.saps.TraXStatus newStatus)
		{
			// Copies the TraX status. With simulated positions, position availability is forced to
			// true after the copy.
			status.update(newStatus);
			if (fakePositioning)
			{
				status.setPositionAvailable(true);
			}
			notifyStatusEventListeners();
			if (newStatus.ShutDown)
			{
				// Sets the completion flag and signals doShutDown, which may be waiting.
				lock (shutDownLock)
				{
					traxShutDownComplete = true;
					shutDownLock.Set();
				}
			}
		}

		//methods for PositionListener interface
		public virtual void  newPositionFix(com.evrerio.trax.shared.positiontrack.PositionUpdate pu)
		{
			// The position is accepted only when it moved farther than the sleep-dependent delta.
			// Example: a 45 move passes the awake threshold of 30 but not the asleep threshold of
			// 80.
			if (com.evrerio.trax.shared.coordref.WGS84.Instance.getDistance(lastPosition, pu.Position) > (isInSleepMode_Renamed_Field?MIN_POSITION_UPDATE_DELTA_ASLEEP:MIN_POSITION_UPDATE_DELTA_AWAKE))
			{
				// Coordinates are copied into the existing object, so references to LatestPosition
				// see the update.
				lastPosition.X = pu.Position.X;
				lastPosition.Y = pu.Position.Y;
				lastPosition.Z = pu.Position.Z;
				InfoCollector.positionAccepted(pu);
				lastPositionID++;
				if (overallSortingListeners > 0)
				{
					serviceTraverser[System.Threading.Interlocked.Increment(ref lastServiceTraverser) % serviceTraverser.Length].triggerPositionResorting(rootService);
				}
				if (positionUpdateListener != null)
				{
					positionUpdateListener.handlePositionUpdate(lastPosition);
				}
			}
			// Locale detection runs on every fix until the first one sets firstPostionFixAvailable
			// at the end of this method. The flag is set last, so the language is switched before
			// any credentials wait is released. In fake mode there is no factory or storage.
			if (!firstPostionFixAvailable && !inFakeMode)
			{ //first position! get boundary conditions for button and language
				ILocalizationHandler locHandler = traxClientFactory.createLocalizationHandler();
				DefaultOptions.USE_METRIC_SYSTEM = locHandler.useMetricSystem(pu);
				storageAdapter.storeUseMetricSystem(DefaultOptions.USE_METRIC_SYSTEM);
				DefaultOptions.LANGUAGE = locHandler.getLanguageKey(pu);
				((StringProvider) StringProvider.instance()).switchToLanguage(DefaultOptions.LANGUAGE);
				storageAdapter.storeLanguage((sbyte) DefaultOptions.LANGUAGE);
			}
			// Any position clears only the missing-position warning bit and keeps the other error
			// bits.
			status.setErrorCode((sbyte)(status.getErrorCode() & ~ gui.IPluginStatus_Fields.ERROR_CODE_POSSIBLY_NO_POSITION_SOURCE));
			// The first position releases obtainTraXCredentials, and this happens after the
			// language switch above.
			if (!firstPostionFixAvailable)
			{
				firstPostionFixAvailable = true;
				positionWaitLock.notifyAllS();
			}
		}

		//methods to implement the singleton constructor
		private static PushPluginController theInstance;
		public static IPluginController instance()
		{
			// Creates the singleton on first use with a fixed instance key and without using the
			// key as user name.
			if (theInstance == null)
			{
				theInstance = new PushPluginController("com.evrerio.me.dotnet", false);
			}
			return theInstance;
		}

		private class ConnectionWarningAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			public ConnectionWarningAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public virtual void  Run()
			{
				// Raises the possible-connection error only if no dashboard has arrived by the
				// time it runs.
				if (!Enclosing_Instance.firstDashboardReceived)
				{
					Enclosing_Instance.status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_POSSIBLY_NO_TRAX_CONNECTION_AVAILABLE);
					Enclosing_Instance.notifyStatusEventListeners();
				}
			}
		}
		private class PositionWarningAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			public PositionWarningAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public virtual void  Run()
			{
				// Raises the possible-missing-position error only if no position has arrived yet.
				if (!Enclosing_Instance.firstPostionFixAvailable)
				{
					Enclosing_Instance.status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_POSSIBLY_NO_POSITION_SOURCE);
					Enclosing_Instance.notifyStatusEventListeners();
				}
			}
		}
		private class HttpConnectionWarningAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			public HttpConnectionWarningAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public virtual void  Run()
			{
				// Raises the possible-missing-HTTP error while credentials are still missing or
				// empty.
				if (Enclosing_Instance.userName == null || Enclosing_Instance.userName.Equals("") || Enclosing_Instance.password == null || Enclosing_Instance.password.Equals(""))
				{
					Enclosing_Instance.status.setErrorCode(gui.IPluginStatus_Fields.ERROR_CODE_POSSIBLY_NO_HTTP_CONNECTION_AVAILABLE);
					Enclosing_Instance.notifyStatusEventListeners();
				}
			}
		}
		private class ServicesStoreAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			public ServicesStoreAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public virtual void  Run()
			{
				// Runs storeServices on the thread that executes this agent.
				Enclosing_Instance.storeServices();
			}
		}
		private class PinnedEventsStoreAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			public PinnedEventsStoreAgent(PushPluginController enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public virtual void  Run()
			{
				// Runs storePinnedEvents on the thread that executes this agent.
				Enclosing_Instance.storePinnedEvents();
			}
		}
		private class InitStarter : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			private ITraXClientFactory traxClientFactory;
			private com.evrerio.trax.shared.shape.Coord fakeCoord;
			private com.evrerio.trax.client.positiontrack.simulator.RandomWaypointConfigurator rwc;
			private IPackagePictureProvider picturePack;
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public InitStarter(PushPluginController enclosingInstance, ITraXClientFactory traxFactory, com.evrerio.trax.client.positiontrack.simulator.RandomWaypointConfigurator rwc, IPackagePictureProvider optionalPicturePack)
			{
				InitBlock(enclosingInstance);
				traxClientFactory = traxFactory;
				this.rwc = rwc;
				picturePack = optionalPicturePack;
			}
			public InitStarter(PushPluginController enclosingInstance, ITraXClientFactory traxFactory, com.evrerio.trax.shared.shape.Coord fakeCoord, IPackagePictureProvider optionalPicturePack)
			{
				InitBlock(enclosingInstance);
				traxClientFactory = traxFactory;
				this.fakeCoord = fakeCoord;
				picturePack = optionalPicturePack;
			}
			public virtual void  Run()
			{
				// One of fakeCoord and rwc is null, depending on the constructor. doInit checks
				// fakeCoord first.
				Enclosing_Instance.doInit(traxClientFactory, fakeCoord, rwc, picturePack);
			}
		}
		private class PushEventDeleteAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			private PushEvent toDelete;
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public PushEventDeleteAgent(PushPluginController enclosingInstance, PushEvent toDelete)
			{
				InitBlock(enclosingInstance);
				this.toDelete = toDelete;
			}
			public virtual void  Run()
			{
				// Deletes only an event that is still outdated and not pinned when the delay ends.
				if (!toDelete.isOutdated() || toDelete.getPinned())
				{
					return ;
				}
				Enclosing_Instance.deleteUserEvent(toDelete.getSubscriptionId(), toDelete.ID);
			}
		}
		private class ChatResponseWaiter : IChatListener
		{
			private PushPluginController enclosingInstance;
			private PushEvent correspondingEvent;
			private ChatMessage chatMessage;
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public ChatResponseWaiter(PushPluginController enclosingInstance, PushEvent pe, ChatMessage cm)
			{
				InitBlock(enclosingInstance);
				correspondingEvent = pe;
				chatMessage = cm;
			}
			public virtual void  messageComplete(sbyte successFlag)
			{
				// Passes the send result for this message and event to chatMessageSendingComplete.
				Enclosing_Instance.chatMessageSendingComplete(chatMessage, correspondingEvent, successFlag);
			}
		}
		private class MarkAsNotifiedAgent : IThreadRunnable
		{
			private PushPluginController enclosingInstance;
			private PushEvent toMarkAsNotified;
			private void InitBlock(PushPluginController enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PushPluginController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			public MarkAsNotifiedAgent(PushPluginController enclosingInstance, PushEvent toMarkAsNotified)
			{
				InitBlock(enclosingInstance);
				this.toMarkAsNotified = toMarkAsNotified;
			}
			public virtual void  Run()
			{
				// Adds the event's hash code with DEFAULT_RENOTIFY_DELAY_MINUTES as its lifetime
				// argument.
				Enclosing_Instance.notifiedBuffer.add(toMarkAsNotified.UserEventHashCode, DEFAULT_RENOTIFY_DELAY_MINUTES);
			}
		}
	}}
