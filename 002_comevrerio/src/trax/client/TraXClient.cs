/*
 * Builds and wires the client subsystems, then routes lifecycle and status events between them.
 * init creates the analytics queue and restores it from storage. It then chains the cell-ID
 * smoother into the position monitor, creates the position provider manager and starts the single
 * worker thread. setUser adds the server connection and the outer API, and may run only once.
 * Installing a content delivery client and saving to storage are queued onto that worker thread,
 * and shutdown hands it stopper and clean-up tasks, with this instance's Run holding the save
 * tasks and final status notice.
 */
using com.evrerio.trax.client;
using com.evrerio.trax.client.content;
using com.evrerio.trax.client.io;
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.saps;
using com.evrerio.trax.shared.analytics;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.security;
using com.evrerio.trax.shared.threadpool;
using System.Collections;
using System.IO;

namespace com.evrerio.trax.client
{
	using System;

	/// <summary>* The main client side access point. Coordinates
	/// the involved subsystems. The Maemo extension should
	/// inherits from this class.
	/// 
	/// </summary>
	public class TraXClient : ITraXClient, IThreadRunnable
	{
		public virtual SingleCPUThread SingleCPUThread
		{
			get
			{
				return singleCPUThread;
			}
		}
		public virtual AlwaysNewThreadStarter AlwaysNewThreadStarter
		{
			get
			{
				return alwaysNewThreadStarter;
			}
		}
		public virtual IStorageHandler StorageHandler
		{
			set
			{
				this.storageHandler = value;
			}
			get
			{
				return storageHandler;
			}
		}
		public virtual PositioningControl PositioningControl
		{
			get
			{
				return ppm;
			}
		}
		public virtual PositionMonitor PositionMonitor
		{
			get
			{
				return pm;
			}
		}
		public virtual IConnectionControl ConnectionControl
		{
			get
			{
				return comm;
			}
		}
		public virtual NonBlockingOrBlockingTraXAPI_SAP_App NonBlockingOrBlockingTraXAPI_SAP_App
		{
			get
			{
				return outerApi;
			}
		}
		public virtual HandleManager HandleManager
		{
			get
			{
				return hm;
			}
		}

		/// <summary>
		/// Storage key under which init restores the analytics event queue and the AnalyticsStorer
		/// clean-up task saves it.
		/// </summary>
		private const string ANALYTICS_QUEUE_STORAGE_NAME = "com.evrerio.trax.client.TraxClient.AnalyticsQueue";

		private HandleManager hm = new HandleManager();

		private CommToServer comm;

		private PositionMonitor pm;

		private TraXStatusListener statusListener;

		private TraXStatus status = new TraXStatus();

		private PositionProviderManager ppm;

		private ContentDeliveryManager cm;

		/// <summary>
		/// Worker thread shared by the position monitor, the smoother and the provider manager; it
		/// is started at the end of init.
		/// </summary>
		private SingleCPUThread singleCPUThread = new SingleCPUThread();

		private AlwaysNewThreadStarter alwaysNewThreadStarter = new AlwaysNewThreadStarter();

		private ClientTraXAPIInvoker outerApi;

		private IConnectionFactory conFac;

		private IStorageHandler storageHandler;

		private IPlatformHandler platformHandler;

		private IBaseSecurityFunctionsProvider baseSecurityFunctions;

		/// <summary>
		/// Created lazily; the first entry is the AnalyticsStorer that init adds, and shutdown
		/// places these after the stopper tasks.
		/// </summary>
		private ArrayList cleanUpTasks;

		/// <summary>
		/// Run by saveToStorage on demand and by Run at shutdown when saving was requested; created
		/// lazily under the instance lock.
		/// </summary>
		private ArrayList saveToStorageTasks;

		private ClientEventQueue analyticsEventQueue;

		/// <summary>
		/// Set as soon as shutdown is called, before the worker thread has processed the stop
		/// tasks.
		/// </summary>
		private bool shutDown;

		/// <summary>
		/// Defaults to true, so the parameterless shutdown overload saves; Run reads it when the
		/// shutdown sequence reaches this instance.
		/// </summary>
		private bool saveTOStorageOnShutdown = true;

		/// <summary>
		/// Also sets the user, so comm and outerApi exist as soon as construction returns.
		/// </summary>
		public TraXClient(string applicationId, string userId, IConnectionFactory conFac, com.evrerio.trax.client.positiontrack.IPositionProviderFactoryFactory posfacfac, com.evrerio.trax.shared.io.ISerialisorFactory serialisorFactory, com.evrerio.trax.shared.security.IBaseSecurityFunctionsProvider baseSecurityFunctions, IPlatformHandler platformHandler, IStorageHandler storageHandler, string blankCellIdServletURL)
		{
			this.init(conFac, posfacfac, serialisorFactory, baseSecurityFunctions, platformHandler, storageHandler, blankCellIdServletURL);
			this.setUser(applicationId, userId);
		}

		/// <summary>
		/// Without a user, ConnectionControl and NonBlockingOrBlockingTraXAPI_SAP_App return null
		/// until setUser is called.
		/// </summary>
		public TraXClient(IConnectionFactory conFac, com.evrerio.trax.client.positiontrack.IPositionProviderFactoryFactory posfacfac, com.evrerio.trax.shared.io.ISerialisorFactory serialisorFactory, com.evrerio.trax.shared.security.IBaseSecurityFunctionsProvider baseSecurityFunctions, IPlatformHandler platformHandler, IStorageHandler storageHandler, string blankCellIdServletURL)
		{
			this.init(conFac, posfacfac, serialisorFactory, baseSecurityFunctions, platformHandler, storageHandler, blankCellIdServletURL);
		}

		/// <summary>
		/// Passes null platform and storage handlers, so init restores no analytics data and
		/// nothing is saved unless a storage handler is set later.
		/// </summary>
		public TraXClient(IConnectionFactory conFac, com.evrerio.trax.client.positiontrack.IPositionProviderFactoryFactory posfacfac, com.evrerio.trax.shared.io.ISerialisorFactory serialisorFactory, com.evrerio.trax.shared.security.IBaseSecurityFunctionsProvider baseSecurityFunctions, string blankCellIdServletURL)
		{
			this.init(conFac, posfacfac, serialisorFactory, baseSecurityFunctions, null, null, blankCellIdServletURL);
		}

		public TraXClient(string applicationId, string userId, IConnectionFactory conFac, com.evrerio.trax.client.positiontrack.IPositionProviderFactoryFactory posfacfac, com.evrerio.trax.shared.io.ISerialisorFactory serialisorFactory, com.evrerio.trax.shared.security.IBaseSecurityFunctionsProvider baseSecurityFunctions, string blankCellIdServletURL)
		{
			this.init(conFac, posfacfac, serialisorFactory, baseSecurityFunctions, null, null, blankCellIdServletURL);
			this.setUser(applicationId, userId);
		}

		private void init(IConnectionFactory conFac, com.evrerio.trax.client.positiontrack.IPositionProviderFactoryFactory posfacfac, com.evrerio.trax.shared.io.ISerialisorFactory serialisorFactory, com.evrerio.trax.shared.security.IBaseSecurityFunctionsProvider baseSecurityFunctions, IPlatformHandler platformHandler, IStorageHandler storageHandler, string blankCellIdServletURL)
		{
			this.baseSecurityFunctions = baseSecurityFunctions;
			// A null argument leaves the field unassigned, and it is still null because init runs
			// first in every constructor.
			if (platformHandler != null)
			{
				this.platformHandler = platformHandler;
			}
			if (storageHandler != null)
			{
				this.storageHandler = storageHandler;
			}
			// Must come before readOldAnalyticsQueue, which deserialises through
			// SerialisorFactoryFactory.
			SerialisorFactoryFactory.ISerialisorFactory = serialisorFactory;
			analyticsEventQueue = new ClientEventQueue();
			// As a clean-up task rather than a save task, the analytics queue is passed to die
			// even when shutdown(false) is called.
			this.addCleanUpTask(new AnalyticsStorer(this));
			this.readOldAnalyticsQueue();
			pm = new PositionMonitor(hm, singleCPUThread);
			// Position data passes from the providers managed by ppm through this smoother into
			// pm, and pm uses ppm as its efficiency control.
			com.evrerio.trax.client.positiontrack.CellIDPositionSmoother filter = new com.evrerio.trax.client.positiontrack.CellIDPositionSmoother(singleCPUThread);
			filter.Listener = pm;
			this.ppm = new PositionProviderManager(singleCPUThread, filter, this, posfacfac, blankCellIdServletURL);
			pm.EfficiencyControl = ppm;

             this.conFac = conFac;
             // Starts the worker thread on a new thread; tasks later queued with execute run on
             // it.
             this.alwaysNewThreadStarter.execute(singleCPUThread);

        }

		/// <summary>
		/// Restores analytics events saved under the analytics key; a null read leaves the queue
		/// empty, and any error is logged as a warning so construction continues.
		/// </summary>
		private void readOldAnalyticsQueue()
		{
			if (storageHandler != null)
			{
				try
				{
					sbyte[] data = storageHandler.read(TraXClient.ANALYTICS_QUEUE_STORAGE_NAME);
					if (data != null)
					{
						MemoryStream baiss = new MemoryStream(SupportClass.ToByteArray(data));
						BinaryReader dais = new BinaryReader(baiss);
						Serialisor ss = SerialisorFactoryFactory.Instance.createInstance(dais, null);
						analyticsEventQueue.deserialize(ss);
					}
				}
				catch (Exception e)
				{
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[TraxClient] Couldnt read from store " + TraXClient.ANALYTICS_QUEUE_STORAGE_NAME + ". But will continue without error.", e);
				}
			}
		}

		public virtual IPlatformHandler getPlatformHandler()
		{
			return platformHandler;
		}

		public virtual void setPlatformHandler(IPlatformHandler platformHandler)
		{
			this.platformHandler = platformHandler;
		}

		/// <summary>
		/// Creates the server connection and the API invoker for one application and user; a second
		/// call throws because comm is already set. RemoteOrLocal receives comm in two of its three
		/// parameters.
		/// </summary>
		public virtual void setUser(string applicationId, string userId)
		{
			if (comm != null)
			{
				throw new SystemException("user already set, can set user only once.");
			}
			comm = new CommToServer(applicationId, userId, pm, hm, conFac, baseSecurityFunctions, this);
			comm.AnalyticsEventQueue = analyticsEventQueue;
			RemoteOrLocal remoteOrLocal = new RemoteOrLocal(comm, pm, comm);
			outerApi = new ClientTraXAPIInvoker(remoteOrLocal, singleCPUThread);
		}

		/// <summary>
		/// Builds the task list for the worker thread: the position provider stopper first, then
		/// the connection stopper if a user was set, then each clean-up task in registration order.
		/// This instance is passed to die along with them.
		/// </summary>
		public virtual void shutdown(bool saveToStorage)
		{
			this.shutDown = true;
			this.saveTOStorageOnShutdown = saveToStorage;
			bool isShutDownComm = !(comm == null);
			int numCleanUpTasks = cleanUpTasks == null ? 0 : cleanUpTasks.Count;
			// Example: with a user set and only the AnalyticsStorer registered, the array holds 1
			// + 1 + 1 = 3 tasks; without a user it holds 2.
			IThreadRunnable[] tasks = new IThreadRunnable[isShutDownComm ? numCleanUpTasks + 2 : numCleanUpTasks + 1];
			int num = 0;
			/* add PPM stopper */
			tasks[num++] = ppm.getStopper();
			/* add CommToServer stopper */
			if (isShutDownComm)
			{
				tasks[num++] = comm.getStopper();
			}
			for (int i = 0; i < numCleanUpTasks; i++)
			{
				tasks[num++] = (IThreadRunnable) cleanUpTasks[i];
			}
			singleCPUThread.die(tasks, this);
		}

		public virtual void shutdown()
		{
			this.shutdown(true);
		}

		/// <summary>
		/// Takes the data via getAndCleanData before storing; an IOException from either call is
		/// logged as a warning and shutdown goes on, while other exception types are not caught
		/// here.
		/// </summary>
		private void storeAnalyticsEventQueue()
		{
			if (storageHandler != null)
			{
				try
				{
					sbyte[] dst = analyticsEventQueue.getAndCleanData();
					storageHandler.store(TraXClient.ANALYTICS_QUEUE_STORAGE_NAME, dst);
				}
				catch (IOException e)
				{
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[TraxClient] Couldnt save to store " + TraXClient.ANALYTICS_QUEUE_STORAGE_NAME + ". But will continue without error.", e);
				}
			}
		}

		/// <summary>
		/// Last shutdown step: when saving was requested it runs each save task directly in
		/// registration order, then marks the status as shut down and notifies the listener.
		/// </summary>
		public virtual void Run()
		{
			if (this.saveTOStorageOnShutdown && saveToStorageTasks != null)
			{
				int len = saveToStorageTasks.Count;
				for (int i = 0; i < len; i++)
				{
					((IThreadRunnable)saveToStorageTasks[i]).Run();
				}
			}
			/* notify state listener */
			status.ShutDown = true;
			this.notifyStatus();
		}

		/// <summary>
		/// Clean-up task that saves the analytics queue through the enclosing client.
		/// </summary>
		private sealed class AnalyticsStorer : IThreadRunnable
		{
			public AnalyticsStorer(TraXClient enclosingInstance)
			{
				this.InitBlock(enclosingInstance);
			}
			private void  InitBlock(TraXClient enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private TraXClient enclosingInstance;
			public TraXClient Enclosing_Instance
			{
				get
				{
					return this.enclosingInstance;
				}

			}
			public void Run()
			{
				Enclosing_Instance.storeAnalyticsEventQueue();
			}
		}

		/// <summary>
		/// Appends to a lazily created synchronised list; unlike addSaveToStorageTask, the creation
		/// is not under the instance lock. Tasks added after shutdown has built its array are not
		/// passed to die.
		/// </summary>
		public virtual void addCleanUpTask(IThreadRunnable task)
		{
			if (cleanUpTasks == null)
			{
				cleanUpTasks = ArrayList.Synchronized(new ArrayList(10));
			}
			cleanUpTasks.Add(task);
		}

		public virtual void addSaveToStorageTask(IThreadRunnable task)
		{
			lock (this)
			{
				if (saveToStorageTasks == null)
				{
					saveToStorageTasks = ArrayList.Synchronized(new ArrayList(10));
				}
				saveToStorageTasks.Add(task);
			}
		}

		/// <summary>
		/// Copies the current save tasks into an array under the lock and queues a single
		/// SaveAllToStorage on the worker thread, so tasks added later are not part of this run;
		/// with none registered it does nothing.
		/// </summary>
		public virtual void saveToStorage()
		{
			lock (this)
			{
				if (saveToStorageTasks == null)
				{
					return;
				}
				int l = saveToStorageTasks.Count;
				IThreadRunnable[] tasks = new IThreadRunnable[l];
				for (int i = 0; i < l; i++)
				{
					tasks[i] = (IThreadRunnable)saveToStorageTasks[i];
				}
				singleCPUThread.execute(new SaveAllToStorage(this, tasks));
			}
		}

		/// <summary>
		/// Runs a fixed snapshot of save tasks, one after another, on the worker thread.
		/// </summary>
		private class SaveAllToStorage : IThreadRunnable
		{
			private void  InitBlock(TraXClient enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private TraXClient enclosingInstance;
			public TraXClient Enclosing_Instance
			{
				get
				{
					return this.enclosingInstance;
				}
				
			}
			public SaveAllToStorage(TraXClient enclosingInstance, IThreadRunnable[] tasks)
			{
				this.InitBlock(enclosingInstance);
				this.tasks = tasks;
			}
			public virtual void Run()
			{
				int l = tasks.Length;
				for (int i = 0; i < l; i++)
				{
					tasks[i].Run();
				}
			}
			private IThreadRunnable[] tasks;
		}

		/// <summary>
		/// Records the current and available position sources on the shared status object, then
		/// notifies the listener on the calling thread.
		/// </summary>
		public virtual void positionStatusChanged(sbyte currentPositionSource, sbyte[] availablePositionSources)
		{
			status.setPositionSources(currentPositionSource, availablePositionSources);
			notifyStatus();
		}

		/// <summary>
		/// One listener slot: a new assignment replaces the old one, and null turns notifications
		/// off.
		/// </summary>
		public virtual TraXStatusListener StatusListener
		{
			set
			{
				this.statusListener = value;
			}
		}

		/// <summary>
		/// Returns the live status object itself, so callers see later changes to it.
		/// </summary>
		public virtual TraXStatus Status
		{
			get
			{
				return this.status;
			}
		}

		/// <summary>
		/// Assigning a client does not install it at once; ContentDeliveryClientSetter does that on
		/// the worker thread.
		/// </summary>
		public virtual IContentDeliveryClient ContentDeliveryClient
		{
			set
			{
				singleCPUThread.execute(new ContentDeliveryClientSetter(this, value, this));
			}
		}

		private class ContentDeliveryClientSetter : IThreadRunnable
		{
			private void  InitBlock(TraXClient enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private TraXClient enclosingInstance;
			public TraXClient Enclosing_Instance
			{
				get
				{
					return this.enclosingInstance;
				}
				
			}
			public ContentDeliveryClientSetter(TraXClient enclosingInstance, IContentDeliveryClient client, ITraXClient tc)
			{
				this.InitBlock(enclosingInstance);
				this.client = client;
				this.tc = tc;
			}
			private IContentDeliveryClient client;
			private ITraXClient tc;
			/// <summary>
			/// Creates the manager, registers it with comm for notifications and with pm as a
			/// position listener, then tells the client it is ready. comm must already exist, so
			/// setUser has to have run.
			/// </summary>
			public virtual void Run()
			{
				Enclosing_Instance.cm = new ContentDeliveryManager(tc, this.client, Enclosing_Instance.comm, Enclosing_Instance.singleCPUThread.ReusableObjects);
				Enclosing_Instance.comm.ContentDeliveryNotificationClient = Enclosing_Instance.cm;
				Enclosing_Instance.pm.addPositionListener(Enclosing_Instance.cm);
				// If not yet connected, the connected callback sends the initial synchronisation
				// later, because cm is set by then.
				if (Enclosing_Instance.status.Connected)
				{
					Enclosing_Instance.cm.sendInitialDeliverySynchronization();
				}
				this.client.contentDeliveryManagerUpAndRunning(Enclosing_Instance.cm);
			}
		}

		/// <summary>
		/// Null until a content delivery client has been installed on the worker thread.
		/// </summary>
		protected internal virtual ContentDeliveryManager_SAP_ConnectionControl ContentDeliveryManager_SAP_ConnectionControl
		{
			get
			{
				return cm;
			}
		}

		public virtual ClientEventQueue AnalyticsEventQueue
		{
			get
			{
				return analyticsEventQueue;
			}
		}

		public virtual bool Shutdown
		{
			get
			{
				return shutDown;
			}
		}

		// callback from the CommToServer
		protected internal virtual void connected(bool initialContentDeliveryAlreadySent)
		{
			// The initial delivery synchronisation is sent here only if the connection has not
			// already sent it and a content delivery manager exists.
			status.Connected = true;
			this.notifyStatus();
			if (!initialContentDeliveryAlreadySent && cm != null)
			{
				cm.sendInitialDeliverySynchronization();
			}
		}

		protected internal virtual void disconnected()
		{
			status.Connected = false;
			this.notifyStatus();
		}

		protected internal virtual void authenticationError(bool error)
		{
			// The flag is stored as given, so passing false clears an earlier authentication
			// error.
			status.AuthenticationError = error;
			this.notifyStatus();
		}

		/// <summary>
		/// Calls the listener synchronously on whichever thread raised the change and passes the
		/// shared status object.
		/// </summary>
		private void notifyStatus()
		{
			if (statusListener != null)
			{
				statusListener.traXStatusChanged(this.status);
			}
		}

		/// <summary>
		/// Flips the roaming flag on each call, then notifies; starting from not roaming, two calls
		/// end at not roaming.
		/// </summary>
		public virtual void MCCChanged()
		{
			if (status.Roaming)
			{
				status.Roaming = false;
			}
			else
			{
				status.Roaming = true;
			}
			notifyStatus();
		}
	}
}
