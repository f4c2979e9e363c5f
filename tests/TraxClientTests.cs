/*
 * Unit tests of the tracking client's parts: channel and dashboard merges, the LRU queue, the cell
 * ID cache, and distance jobs run by the position monitor, all without a server. PositioningTests
 * starts a real client instead, with a random waypoint simulator, and checks which positioning
 * method wins under different priority lists. xUnit builds a new PositioningTests object for each
 * test, so each one gets its own client, which Dispose shuts down. The fix helper is shared with
 * SerialisationTests.
 */
using System;
using System.Collections;
using com.evrerio.trax.client;
using com.evrerio.trax.client.content;
using com.evrerio.trax.client.lruqueue;
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.positiontrack.cellid;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.shape;
using com.evrerio.trax.shared.threadpool;
using Xunit;

public class TraxClientTests
{
	/// <summary>
	/// A fix marked valid, with coordinate reference system ID 1 and the current time.
	/// </summary>
	internal static PositionUpdate fix(double lat, double lon)
	{
		PositionUpdate p = new PositionUpdate(new Coord(lat, lon));
		p.CoordinateReferenceSystemId = 1;
		p.Valid = true;
		p.Time = DateTime.Now;
		return p;
	}

	/// <summary>
	/// Records each merge callback as text so the tests can check which items were added, changed
	/// or removed.
	/// </summary>
	private class Merges : MergeUpdateListener
	{
		public System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		public void addedChannelItem(ChannelItem i, int c, bool g) { log.Add("added " + i.Id); }
		public void changedChannelItem(FieldList old, ChannelItem i, int c, bool g) { log.Add("changed " + i.Id); }
		public void removedChannelItem(ChannelItem i, int c, bool g) { log.Add("removed " + i.Id); }
		public void endMergeUpdate(Channel c, bool g) { log.Add("end"); }
	}

	private static ChannelItem item(int id, params Field[] fields)
	{
		return new ChannelItem(id, new FieldList(fields));
	}

	[Fact]
	public void ChannelMergesAddedChangedAndDeletedItems()
	{
		GeographicChannel channel = new GeographicChannel(7, 2);
		Merges merges = new Merges();
		int[] cells = { 1 };
		// Transaction 1 adds two items in cell 1.
		channel.mergeUpdate(new ChannelItem[] { item(1, new DoubleField(0, 48.1), new DoubleField(1, 11.5), new StringField(10, "a")), item(2, new StringField(10, "b")) }, cells, 1, merges);
		Assert.Equal(2, channel.size());
		// In transaction 2, item 1 gets a new value for field 10 and a NullField for field 1,
		// which removes field 1; item 2 is sent unchanged and must not be reported as changed.
		channel.mergeUpdate(new ChannelItem[] { item(1, new StringField(10, "a2"), new NullField(1)), item(2, new StringField(10, "b")) }, cells, 2, merges);
		VersionedChannelItem first = Array.Find(channel.Items, i => i.Id == 1);
		Assert.Equal("a2", ((StringField) first.UpdatedFields.findField(10)).Value);
		Assert.Null(first.UpdatedFields.findField(1));
		Assert.Equal(2, first.LastUpdateTransactionId);
		// An item with the deleted flag set to true in transaction 3 removes item 2, and cell 1's
		// last transaction becomes 3.
		channel.mergeUpdate(new ChannelItem[] { item(2, new BooleanField(FieldConstants.FIELD_KEY_DELETED, true)) }, cells, 3, merges);
		Assert.Equal(1, channel.size());
		Assert.Equal(3, channel.getLastTransactionId(1));
		Assert.Contains("added 1", merges.log);
		Assert.Contains("changed 1", merges.log);
		Assert.DoesNotContain("changed 2", merges.log);
		Assert.Contains("removed 2", merges.log);
	}

	[Fact]
	public void DashboardMergesFieldsAndRemovesNulledOnes()
	{
		Dashboard dashboard = new Dashboard(new FieldList(new Field[] { new IntField(1, 5), new StringField(2, "x") }), 1);
		// An IntField overwrites field 1, the NullField removes field 2 and the ByteField adds
		// field 3, all as transaction 2.
		dashboard.mergeUpdate(new FieldList(new Field[] { new IntField(1, 6), new NullField(2), new ByteField(3, 1) }), 2);
		Assert.Equal(6, ((IntField) dashboard.Fields.findField(1)).Value);
		Assert.Null(dashboard.Fields.findField(2));
		Assert.NotNull(dashboard.Fields.findField(3));
		Assert.Equal(2, dashboard.LastTransactionId);
	}

	[Fact]
	public void LruQueueEvictsTheOldestAndExpires()
	{
		// Capacity 2. Re-adding key 1 makes it the most recent, so adding key 3 evicts key 2.
		LruQueue queue = new LruQueue(2);
		queue.add(1, 10);
		queue.add(2, 10);
		queue.add(1, 10);
		queue.add(3, 10);
		Assert.True(queue.contains(1));
		Assert.False(queue.contains(2));
		Assert.True(queue.contains(3));
		// A key added with a lifetime of -1 is not found afterwards.
		queue.add(4, -1);
		Assert.False(queue.contains(4));
		// Re-adding a key of a full queue does not grow it, so nothing else is evicted.
		LruQueue full = new LruQueue(2);
		full.add(1, 10);
		full.add(2, 10);
		full.add(2, 10);
		Assert.True(full.contains(1));
	}

	/// <summary>
	/// In-memory storage handler, so a second cache can load what the first one saved.
	/// </summary>
	private class Memory : IStorageHandler
	{
		private System.Collections.Generic.Dictionary<string, sbyte[]> data = new System.Collections.Generic.Dictionary<string, sbyte[]>();
		public bool store(string key, sbyte[] value) { data[key] = value; return true; }
		public sbyte[] read(string key) { sbyte[] value; return data.TryGetValue(key, out value) ? value : null; }
		public void reset() { data.Clear(); }
	}

	[Fact]
	public void CellIdCacheKeepsEveryEntryWhenPrintedAndSaved()
	{
		Memory storage = new Memory();
		CellIdCache cache = new CellIdCache(storage);
		for (int cid = 1; cid <= 3; cid++)
			cache.add(cid, 1100, 232, 1, new Circle(new Coord(48.2, 16.37), 500));
		// The printed cache must show the current year between spaces for the added entries.
		Assert.Contains(" " + DateTime.Now.Year + " ", cache.ToString());
		// Run is called twice; all three entries must still load into a new cache from the same
		// storage.
		cache.Run();
		cache.Run();
		CellIdCache loaded = new CellIdCache(storage);
		for (int cid = 1; cid <= 3; cid++)
			Assert.NotNull(loaded.get_Renamed(cid, 1100, 232, 1));
	}

	/// <summary>
	/// Efficiency control that never sleeps, so the monitor handles every fix.
	/// </summary>
	private class Awake : PositionProviderEfficiencyControl
	{
		public bool Sleeping { get { return false; } }
		public PositionUpdate LastKnownPosition { get { return null; } }
		public void sleep(int minDistance, long minTime) { }
		public void wakeup() { }
	}

	/// <summary>
	/// Records the job ID of each asynchronous update the monitor sends.
	/// </summary>
	private class Updates : App_SAP_TraXAPI
	{
		public ArrayList jobs = new ArrayList();
		public void update(string jobId, AsynchronousResponse response) { jobs.Add(jobId); }
	}

	[Fact]
	public void DistanceJobFiresThroughPositionMonitor()
	{
		HandleManager hm = new HandleManager();
		PositionMonitor pm = new PositionMonitor(hm, new SingleCPUThread());
		pm.EfficiencyControl = new Awake();
		TraXHandle handle = hm.createHandle();
		Updates app = new Updates();
		handle.App = app;
		// The job asks for an update for each 100 m moved.
		pm.addObservation(new PositionUpdateRequest("walk", handle.Id, "me", new DistanceJob(100)));
		// The fixes step north by 0.0005° (about 56 m) and then to 0.002° from the start (about
		// 222 m); they must give exactly two updates.
		pm.newPositionFix(fix(48.0, 11.0));
		pm.newPositionFix(fix(48.0005, 11.0));
		pm.newPositionFix(fix(48.002, 11.0));
		Assert.Equal(new object[] { "walk", "walk" }, app.jobs.ToArray());
		// After the observation is removed, a fix about 1.1 km away must give no further update.
		pm.removeObservation(handle.Id, "walk");
		pm.newPositionFix(fix(48.01, 11.0));
		Assert.Equal(2, app.jobs.Count);
	}
}

public class PositioningTests : IDisposable, IClassFixture<StandInServer>
{
	private class Fixes : PositionListener
	{
		public System.Collections.Generic.List<PositionUpdate> all = new System.Collections.Generic.List<PositionUpdate>();
		public void newPositionFix(PositionUpdate up) { lock (all) all.Add(up); }
		public int Count { get { lock (all) return all.Count; } }
		public PositionUpdate Last { get { lock (all) return all[all.Count - 1]; } }
		/// <summary>
		/// Polls up to 200 times at 25 ms, about 5 s, for at least n fixes.
		/// </summary>
		public bool waitFor(int n) { for (int i = 0; i < 200 && Count < n; i++) System.Threading.Thread.Sleep(25); return Count >= n; }
	}

	private TraXClient tc = new com.evrerio.me.client_modules.dotnet.DotNetTraXClientFactory(false).createTraXClient();
	private Fixes fixes = new Fixes();

	public PositioningTests()
	{
		tc.PositionMonitor.addPositionListener(fixes);
		// The simulator box is 48.0 to 48.1 by 11.0 to 11.1.
		tc.PositioningControl.configureRandomWaypointSimulator(48.0, 48.1, 11.0, 11.1, 5, 20, 0, 10);
	}

	public void Dispose()
	{
		tc.shutdown(false);
	}

	[Fact]
	public void SimulatorFixesStayInItsBoxWhenGpsIsMissing()
	{
		// GPS comes first, and the assertions require every fix to lie in the simulator's box.
		tc.PositioningControl.Priorities = new sbyte[] { PositionUpdate.METHOD_GPS, PositionUpdate.METHOD_SIMULATOR };
		tc.PositioningControl.startPositioning();
		Assert.True(fixes.waitFor(5));
		lock (fixes.all)
			foreach (PositionUpdate p in fixes.all)
			{
				Assert.InRange(p.Position.X, 48.0, 48.1);
				Assert.InRange(p.Position.Y, 11.0, 11.1);
			}
	}

	[Fact]
	public void ManualPositionWinsOverTheSimulator()
	{
		tc.PositioningControl.Priorities = new sbyte[] { PositionUpdate.METHOD_MANUAL_OR_UNSPECIFIED, PositionUpdate.METHOD_SIMULATOR };
		tc.PositioningControl.startPositioning();
		Assert.True(fixes.waitFor(1));
		tc.PositioningControl.setManualWGS84Position(47.5, 10.5, 0);
		// The first wait lets the manual position take over; only fixes counted after it are
		// checked.
		System.Threading.Thread.Sleep(300);
		int seen = fixes.Count;
		System.Threading.Thread.Sleep(300);
		Assert.Equal(47.5, fixes.Last.Position.X);
		Assert.Equal(10.5, fixes.Last.Position.Y);
		lock (fixes.all)
			Assert.True(fixes.all.GetRange(seen, fixes.all.Count - seen).TrueForAll(p => p.Position.X == 47.5));
	}

	[Fact]
	public void SwitchingBackToTheCellIdReportsTheCellsPosition()
	{
		// The phone stand-in's cell is 232 1 1100 20511, at 48.2082 16.3738 in the stand-in server's table.
		tc.shutdown(false);
		tc = new com.evrerio.me.client_modules.dotnet.wm.WMTraXClientFactory(new com.evrerio.trax.client.wm.WMPlatformHandler(), false).createTraXClient();
		tc.PositionMonitor.addPositionListener(fixes);
		tc.PositioningControl.configureRandomWaypointSimulator(48.0, 48.1, 11.0, 11.1, 5, 20, 0, 10);
		// A method counts as reporting once the last fix and the client's status both name it.
		Func<int, bool> reports = m => ServerLinkTests.waitFor(() => fixes.Count > 0 && fixes.Last.PositioningMethod == m && tc.Status.CurrentPositionSource == m);
		tc.PositioningControl.Priorities = new sbyte[] { PositionUpdate.METHOD_LOCAL_CELL_ID };
		tc.PositioningControl.startPositioning();
		Assert.True(reports(PositionUpdate.METHOD_LOCAL_CELL_ID));
		tc.PositioningControl.Priorities = new sbyte[] { PositionUpdate.METHOD_SIMULATOR };
		Assert.True(reports(PositionUpdate.METHOD_SIMULATOR));
		tc.PositioningControl.Priorities = new sbyte[] { PositionUpdate.METHOD_MANUAL_OR_UNSPECIFIED, PositionUpdate.METHOD_SIMULATOR };
		tc.PositioningControl.setManualWGS84Position(47.2692, 11.4041, 0);
		Assert.True(reports(PositionUpdate.METHOD_MANUAL_OR_UNSPECIFIED));
		// With the cell ID first and the simulator second, the cell ID must win again over the
		// earlier manual position.
		tc.PositioningControl.Priorities = new sbyte[] { PositionUpdate.METHOD_LOCAL_CELL_ID, PositionUpdate.METHOD_SIMULATOR };
		Assert.True(reports(PositionUpdate.METHOD_LOCAL_CELL_ID));
		Assert.Equal(48.2082, fixes.Last.Position.X);
		Assert.Equal(16.3738, fixes.Last.Position.Y);
	}
}
