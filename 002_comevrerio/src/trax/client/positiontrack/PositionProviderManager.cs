using System;
using com.evrerio.trax.client.constants;
using com.evrerio.trax.client.dotnet.io;
using com.evrerio.trax.client.positiontrack.cellid;
using com.evrerio.trax.client.positiontrack.external;
using com.evrerio.trax.client.positiontrack.simulator;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.threadpool;

namespace com.evrerio.trax.client.positiontrack
{
	/// <summary>
	/// Runs the position providers of the priority list. Every listed provider keeps measuring,
	/// but only the active one reports: a better ranked provider that becomes hot takes over at
	/// once, and the periodic check hands over to the best hot one when the active provider has
	/// gone cold (with none hot, the active one stays). Cell-id fixes pass the
	/// CellIDPositionSmoother, all others go straight to the PositionMonitor. Commands run on the
	/// single worker thread; the state is guarded by this object's lock.
	/// </summary>
	public class PositionProviderManager : PositioningControl, PositionProviderEfficiencyControl, PositionProviderHotListener, PositionListener
	{
		virtual public sbyte[] Priorities
		{
			set
			{
				singleCPUThread.execute(new Job(this, JOB_PRIORITIES, value));
			}
		}
		/// <summary>
		/// True while the active provider sleeps.
		/// </summary>
		virtual public bool Sleeping
		{
			get
			{
				lock (this)
				{
					return active >= 0 && made[active].Sleeping;
				}
			}
		}
		/// <summary>
		/// The last fix handed on, from whichever provider was active.
		/// </summary>
		virtual public PositionUpdate LastKnownPosition
		{
			get
			{
				return lastFix;
			}
		}

		private const int JOB_PRIORITIES = 0, JOB_SIMULATOR = 1, JOB_START = 2, JOB_CHECK = 3, JOB_TICK = 4, JOB_STOP = 5, JOB_MANUAL = 6;
		/// <summary>
		/// Order in which SRC_PROVIDER_NEXTBEST adds the providers not listed before it: simulator,
		/// manual, cell id.
		/// </summary>
		private static readonly sbyte[] NEXTBEST_ORDER = new sbyte[]{4, 3, 2};
		/// <summary>
		/// Source reported while no provider is active, the value TraXStatus starts with.
		/// </summary>
		private const int NO_SOURCE = 50;

		private SingleCPUThread singleCPUThread;
		private CellIDPositionSmoother filter;
		private TraXClient tc;
		private PositionMonitor monitor;
		private IPositionProviderFactoryFactory facfac;
		private string blankCellIdServletURL;
		private ExternalPositionProvider external;
		private ExternalFactory externalFactory;
		private RandomWaypointConfigurator ranConfig;
		private RoamingMonitor roaming;
		/// <summary>
		/// Providers, whether they are trying and their last fix handed on, indexed by type; a
		/// provider is made once and kept.
		/// </summary>
		private PositionProvider[] made = new PositionProvider[ClientConstants.POS_MMGT_MAX_PROVIDERS];
		private bool[] running = new bool[ClientConstants.POS_MMGT_MAX_PROVIDERS];
		private PositionUpdate[] fixes = new PositionUpdate[ClientConstants.POS_MMGT_MAX_PROVIDERS];
		private sbyte[] priorities = new sbyte[0];
		/// <summary>
		/// Types of the providers in use, best first.
		/// </summary>
		private sbyte[] order = new sbyte[0];
		private int active = - 1;
		/// <summary>
		/// One bit per type of the providers found hot.
		/// </summary>
		private int hot;
		private int reportedActive = NO_SOURCE;
		private int reportedHot;
		private bool started;
		private bool stopped;
		private PositionUpdate lastFix;

		/// <summary>
		/// tc must already hold its PositionMonitor.
		/// </summary>
		public PositionProviderManager(SingleCPUThread singleCPUThread, CellIDPositionSmoother filter, TraXClient tc, IPositionProviderFactoryFactory facfac, string blankCellIdServletURL)
		{
			this.singleCPUThread = singleCPUThread;
			this.filter = filter;
			this.tc = tc;
			this.monitor = tc.PositionMonitor;
			this.facfac = facfac;
			this.blankCellIdServletURL = blankCellIdServletURL;
			this.external = new ExternalPositionProvider(singleCPUThread);
			this.externalFactory = new ExternalFactory(external);
		}

		public virtual void startPositioning()
		{
			singleCPUThread.execute(new Job(this, JOB_START, null));
		}

		public virtual void configureRandomWaypointSimulator(RandomWaypointConfigurator config)
		{
			singleCPUThread.execute(new Job(this, JOB_SIMULATOR, config));
		}

		public virtual void configureRandomWaypointSimulator(double minLat, double maxLat, double minLng, double maxLng, int steps, int millisPerStep, int minSleep, int maxSleep)
		{
			configureRandomWaypointSimulator(new RandomWaypointConfigurator(minLat, maxLat, minLng, maxLng, steps, millisPerStep, minSleep, maxSleep));
		}

		/// <summary>
		/// The fix counts only while the manual source is in the priority list and started. It is
		/// queued like the commands, so it comes after a startPositioning called before it.
		/// </summary>
		public virtual void setManualWGS84Position(double lat, double lon, float z)
		{
			singleCPUThread.execute(new Job(this, JOB_MANUAL, new double[]{lat, lon, z}));
		}

		/// <summary>
		/// Stops every provider; later commands are ignored.
		/// </summary>
		public virtual IThreadRunnable getStopper()
		{
			return new Job(this, JOB_STOP, null);
		}

		public virtual void sleep(int minDistance, long minTime)
		{
			lock (this)
			{
				for (int t = 0; t < made.Length; t++)
				{
					if (running[t])
						made[t].sleep(minDistance, minTime);
				}
			}
		}

		public virtual void wakeup()
		{
			lock (this)
			{
				for (int t = 0; t < made.Length; t++)
				{
					if (running[t])
						made[t].wakeup();
				}
			}
		}

		/// <summary>
		/// Receives the fixes of the active provider.
		/// </summary>
		public virtual void newPositionFix(PositionUpdate pu)
		{
			lastFix = pu;
			fixes[pu.PositioningMethod] = pu;
			if (pu.PositioningMethod == PositionUpdate.METHOD_LOCAL_CELL_ID)
				filter.newPositionFix(pu);
			else
				monitor.newPositionFix(pu);
		}

		/// <summary>
		/// Called before the provider hands on the fix that made it hot, so a provider activated
		/// here reports that very fix.
		/// </summary>
		public virtual void positionProviderIsHot(PositionProvider p)
		{
			lock (this)
			{
				int r = rank(p);
				if (r < 0)
					return ;
				hot |= 1 << order[r];
				if (active < 0 || r < rank(made[active]))
					activate(order[r]);
				report();
			}
		}

		private void perform(int what, object arg)
		{
			lock (this)
			{
				if (stopped)
					return ;
				switch (what)
				{
					case JOB_PRIORITIES: 
						priorities = (sbyte[]) arg;
						break;
					case JOB_SIMULATOR: 
						// The old simulator is dropped; its tick job stays scheduled but idle.
						ranConfig = (RandomWaypointConfigurator) arg;
						if (made[PositionUpdate.METHOD_SIMULATOR] != null)
						{
							if (running[PositionUpdate.METHOD_SIMULATOR])
								stop(PositionUpdate.METHOD_SIMULATOR);
							made[PositionUpdate.METHOD_SIMULATOR] = null;
						}
						break;
					case JOB_START: 
						if (started)
							return ;
						started = true;
						singleCPUThread.addPeriodicTask(new Job(this, JOB_CHECK, null), ClientConstants.POS_MMGT_CHECK_INTERVAL);
						if (tc.StorageHandler != null)
						{
							RoamingMonitor.create();
							roaming = RoamingMonitor.instance();
							roaming.init(tc, tc.StorageHandler);
						}
						break;
					case JOB_CHECK: 
						check();
						return ;
					case JOB_MANUAL: 
						double[] p = (double[]) arg;
						external.setManualWGS84Position(p[0], p[1], (float) p[2]);
						return ;
					case JOB_TICK: 
						if (rank((PositionProvider) arg) >= 0)
							((PositionProvider) arg).PeriodicTask.Run();
						return ;
					case JOB_STOP: 
						for (int t = 0; t < made.Length; t++)
						{
							if (running[t])
								stop(t);
						}
						stopped = true;
						return ;
				}
				if (started)
					rebuild();
			}
		}

		/// <summary>
		/// Resolves the priority list into provider types, stops the providers no longer listed
		/// and starts the new ones. For example {10, 11} with a simulator configured and no
		/// platform handler gives {4, 3}: no cell id, then simulator and manual.
		/// </summary>
		private void rebuild()
		{
			sbyte[] types = new sbyte[made.Length];
			int n = 0;
			for (int i = 0; i < priorities.Length; i++)
			{
				if (priorities[i] == PositionUpdate_Fields.SRC_PROVIDER_NEXTBEST)
				{
					for (int j = 0; j < NEXTBEST_ORDER.Length; j++)
						n = add(types, n, NEXTBEST_ORDER[j]);
				}
				else
				{
					// The filtered source is the cell id, whose fixes pass the smoother.
					n = add(types, n, priorities[i] == PositionUpdate_Fields.SRC_PROVIDER_FILTERED ? PositionUpdate.METHOD_LOCAL_CELL_ID : priorities[i]);
					// 3 ends every list of DefaultOptions, the sleeping one too: after the external
					// (manual) position it stands for the phone's own cell id.
					if (priorities[i] == PositionUpdate.METHOD_MANUAL_OR_UNSPECIFIED)
						n = add(types, n, PositionUpdate.METHOD_LOCAL_CELL_ID);
				}
			}
			order = new sbyte[n];
			Array.Copy(types, order, n);
			for (int t = 0; t < made.Length; t++)
			{
				if (running[t] && rank(made[t]) < 0)
					stop(t);
			}
			for (int i = 0; i < n; i++)
			{
				if (!running[order[i]])
				{
					running[order[i]] = true;
					try
					{
						made[order[i]].startTrying();
					}
					catch (Exception e)
					{
						TraXLog.log(TraXLog.ERROR, "[PositionProviderManager] cannot start position source " + order[i], e);
					}
				}
			}
			check();
		}

		/// <summary>
		/// Appends type t unless it is listed already or has no provider.
		/// </summary>
		private int add(sbyte[] types, int n, sbyte t)
		{
			for (int i = 0; i < n; i++)
			{
				if (types[i] == t)
					return n;
			}
			if (provider(t) == null)
				return n;
			types[n] = t;
			return n + 1;
		}

		/// <summary>
		/// The provider of type t, made on first use. There is none for GPS or other devices, for
		/// the simulator before it is configured, and for cell id without a platform handler.
		/// </summary>
		private PositionProvider provider(sbyte t)
		{
			if (t < 0 || t >= made.Length)
				return null;
			if (made[t] == null)
			{
				PositionProvider p = null;
				if (t == PositionUpdate.METHOD_MANUAL_OR_UNSPECIFIED || (t == PositionUpdate.METHOD_SIMULATOR && ranConfig != null))
				{
					p = facfac.initFactory(t, externalFactory, ranConfig, tc, blankCellIdServletURL).createInstance();
				}
				else if (t == PositionUpdate.METHOD_LOCAL_CELL_ID && tc.getPlatformHandler() != null)
				{
					CellIdPositionProvider c = new CellIdPositionProvider(tc.getPlatformHandler(), tc.AlwaysNewThreadStarter, singleCPUThread, ClientConstants.POS_MMGT_CHECK_INTERVAL, null, tc.StorageHandler, new DotNetHttpRequestor(), blankCellIdServletURL);
					if (tc.StorageHandler != null)
						tc.addSaveToStorageTask(c.Coder.Cache);
					p = c;
				}
				if (p == null)
					return null;
				p.PositionListener = this;
				p.HotListener = this;
				if (p.PeriodicTask != null)
					singleCPUThread.addPeriodicTask(new Job(this, JOB_TICK, p), p.Periodicity);
				made[t] = p;
			}
			return made[t];
		}

		private void stop(int t)
		{
			running[t] = false;
			if (active == t)
				active = - 1;
			made[t].stopTrying();
		}

		/// <summary>
		/// Finds the hot providers and activates the best of them; also passes the MCC on to the
		/// roaming monitor.
		/// </summary>
		private void check()
		{
			IPlatformHandler ph = tc.getPlatformHandler();
			if (roaming != null && ph != null && ph.MCCInfoAvailable)
				roaming.MCC = ph.MCC;
			hot = 0;
			int best = - 1;
			for (int i = order.Length - 1; i >= 0; i--)
			{
				if (made[order[i]].isHot(maxAge(order[i])))
				{
					hot |= 1 << order[i];
					best = order[i];
				}
			}
			if (best >= 0 && best != active)
			{
				activate(best);
				// A provider made active here may send no new fix (a cell id only on a new
				// reading), so its last fix is handed on again.
				if (fixes[best] != null)
					newPositionFix(fixes[best]);
			}
			report();
		}

		/// <summary>
		/// Longest time in milliseconds since the last fix for a provider to count as hot.
		/// </summary>
		private static int maxAge(sbyte t)
		{
			if (t == PositionUpdate.METHOD_MANUAL_OR_UNSPECIFIED)
				return ClientConstants.POS_MMGT_INTIAL_MANUAL_OR_UNSPECIFIED_TIMEOUT;
			if (t == PositionUpdate.METHOD_SIMULATOR)
				return ClientConstants.POS_MMGT_INTIAL_SIMULATOR_TIMEOUT;
			return ClientConstants.POS_MMGT_INTIAL_LOCAL_CELL_ID_TIMEOUT;
		}

		private void activate(int t)
		{
			if (active >= 0)
				made[active].stopReporting();
			active = t;
			made[t].startReporting();
		}

		private int rank(PositionProvider p)
		{
			for (int i = 0; i < order.Length; i++)
			{
				if (made[order[i]] == p)
					return i;
			}
			return - 1;
		}

		/// <summary>
		/// Tells the client the active source and the hot ones, best first, when they changed.
		/// </summary>
		private void report()
		{
			int current = active < 0 ? NO_SOURCE : active;
			if (current == reportedActive && hot == reportedHot)
				return ;
			reportedActive = current;
			reportedHot = hot;
			sbyte[] available = new sbyte[order.Length];
			int n = 0;
			for (int i = 0; i < order.Length; i++)
			{
				if ((hot & (1 << order[i])) != 0)
					available[n++] = order[i];
			}
			sbyte[] res = new sbyte[n];
			Array.Copy(available, res, n);
			tc.positionStatusChanged((sbyte) current, res);
		}

		/// <summary>
		/// A command or provider tick run on the single worker thread.
		/// </summary>
		private sealed class Job : IThreadRunnable
		{
			private PositionProviderManager m;
			private int what;
			private object arg;
			public Job(PositionProviderManager m, int what, object arg)
			{
				this.m = m;
				this.what = what;
				this.arg = arg;
			}
			public void Run()
			{
				m.perform(what, arg);
			}
		}

		/// <summary>
		/// Hands the manager's manual provider to the factory factory as the external one.
		/// </summary>
		private sealed class ExternalFactory : PositionProviderFactory
		{
			private PositionProvider p;
			public ExternalFactory(PositionProvider p)
			{
				this.p = p;
			}
			public PositionProvider createInstance()
			{
				return p;
			}
		}
	}
}
