using System;
using System.Collections.Generic;
using com.evrerio.me.client_modules.shared;
using com.evrerio.trax.client;
using com.evrerio.trax.client.dotnet.io;
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.saps;
using com.evrerio.trax.shared.api.buddies;
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.api.saps.asynch;
using com.evrerio.trax.shared.api.saps.synch;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.security;
using com.evrerio.trax.shared.shape;
using Xunit;

/// <summary>The api requests about other users, from TraXClients through the stand-in server.</summary>
public class ApiTests : LoopbackServerTest
{
	/// <summary>
	/// Receives the tracker's callbacks on the client's thread. It locks on itself because the test
	/// reads both collections under lock(seen).
	/// </summary>
	private class Buddies : IBuddyListener
	{
		public Dictionary<string, Coord> at = new Dictionary<string, Coord>();
		public List<string> unset = new List<string>();
		public void setBuddyPosition(string buddyId, Coord position) { lock (this) at[buddyId] = position; }
		public void unsetBuddyPosition(string buddyId) { lock (this) unset.Add(buddyId); }
	}

	/// <summary>
	/// Keeps only the latest nearest-neighbour answer. The field is volatile so that the polling
	/// test thread sees each new answer the client thread stores.
	/// </summary>
	private class Answers : App_SAP_TraXAPI
	{
		public volatile KNNResponse last;
		public void update(string jobId, AsynchronousResponse res) { last = (KNNResponse) res; }
	}

	/// <summary>The last zone change reported of each user.</summary>
	private class Zone : App_SAP_TraXAPI
	{
		/// <summary>
		/// Keyed by getMT(), the user the update is about, holding the Cause of that user's latest
		/// update. of() returns 0 for a user with no report yet.
		/// </summary>
		private Dictionary<string, sbyte> last = new Dictionary<string, sbyte>();
		public void update(string jobId, AsynchronousResponse res) { RangeTriggerResponse r = (RangeTriggerResponse) res; lock (last) last[r.getMT()] = r.PositionUpdate.Cause; }
		public sbyte of(string user) { sbyte c; lock (last) return last.TryGetValue(user, out c) ? c : (sbyte) 0; }
	}

	/// <summary>A new user at (lat, lon), reading the api types; its client goes to tc.</summary>
	private string user(double lat, double lon, out TraXClient tc)
	{
		// u[0] is the user id that is passed to setUser and returned, and u[1] goes into the
		// ConnectionParameters.
		string[] u = credentials();
		tc = new TraXClient(new DotNetConnectionFactory(), new PositionProviderFactoryFactory(), ApiSerialisorFactory.Instance, BaseSecurityFunctions.Instance, StringProvider.instance().getURL(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.URL_CELLID_CODE));
		// Registered in the base class's clients list, next to the other clients of the test.
		clients.Add(tc);
		tc.setUser("evrerio-me", u[0]);
		tc.ConnectionControl.startConnecting(new ConnectionParameters(u[1]));
		tc.PositioningControl.Priorities = new sbyte[] { 3 };
		tc.PositioningControl.startPositioning();
		// This manual position, with altitude 0, is what the server holds for the user. Tests move
		// a user later by calling it again.
		tc.PositioningControl.setManualWGS84Position(lat, lon, 0);
		return u[0];
	}

	[Fact]
	public void BuddyTrackerGetsTheOtherUsersPositionUntilItLeaves()
	{
		TraXClient a, b;
		// The other user is 0.01° north, about 1.1 km away.
		string me = user(48.2, 16.37, out a), other = user(48.21, 16.37, out b);
		Buddies seen = new Buddies();
		// The tracker is not kept in a variable. It reports to seen only about the one id in
		// TrackedBuddies.
		new BuddyTracker(seen, a.NonBlockingOrBlockingTraXAPI_SAP_App, a.HandleManager, me, new TrackingConfig(true, 0, int.MaxValue, 0, 1, 60)).TrackedBuddies = new string[] { other };
		Assert.True(ServerLinkTests.waitFor(() => { lock (seen) return seen.at.ContainsKey(other) && seen.at[other].Lat == 48.21; }));
		// Once b's client shuts down, its position goes away, and the tracker must call
		// unsetBuddyPosition.
		b.shutdown(false);
		Assert.True(ServerLinkTests.waitFor(() => { lock (seen) return seen.unset.Contains(other); }));
	}

	[Fact]
	public void KNNRequestReportsTheNearestUsersInOrder()
	{
		TraXClient a, c, tc;
		// tc is reused for near and far because their clients are never touched again; c is kept
		// so that mid can be moved. The distances from me are about 111 m, 333 m and 1.1 km. The
		// candidates are passed farthest first, so an ordered answer shows that the server sorted
		// them.
		string me = user(48.2, 16.37, out a), near = user(48.201, 16.37, out tc), mid = user(48.203, 16.37, out c), far = user(48.21, 16.37, out tc);
		TraXHandle h = a.HandleManager.createHandle();
		Answers answers = new Answers();
		h.App = answers;
		a.NonBlockingOrBlockingTraXAPI_SAP_App.addObservation(new KNNRequest("knn", h.Id, me, new string[] { far, mid, near }, 2, 0));
		Func<string> names = () => { KNNResponse r = answers.last; return r == null ? null : string.Join(" ", r.getMTs()); };
		Assert.True(ServerLinkTests.waitFor(() => names() == near + " " + mid));
		// The measured distances match the positions: 0.001° ≈ 111 m falls within 100–120, and
		// 0.003° ≈ 333 m within 320–350.
		Assert.InRange(answers.last.LastMeasuredDistances[0], 100, 120);
		Assert.InRange(answers.last.LastMeasuredDistances[1], 320, 350);
		// Moving mid to 0.0005° (about 56 m) puts it ahead of near. The observation keeps
		// delivering answers, so the order flips.
		c.PositioningControl.setManualWGS84Position(48.2005, 16.37, 0);
		Assert.True(ServerLinkTests.waitFor(() => names() == mid + " " + near));
	}

	[Fact]
	public void RangeRequestReturnsTheUsersInsideTheShape()
	{
		TraXClient a, tc;
		// inside is 0.002° north and 0.001° east: about 222 m and 74 m (since cos 48.2° ≈ 0.67),
		// so roughly 234 m from the centre. outside is about 1.1 km away.
		string me = user(48.2, 16.37, out a), inside = user(48.202, 16.371, out tc), outside = user(48.21, 16.37, out tc);
		Coord centre = new Coord(48.2, 16.37);
		Func<int, string> names = metres =>
		{
			// Returns null while a is offline, so waitFor keeps polling instead of sending a
			// synchronous request that cannot be answered.
			if (!a.Status.Connected)
				return null;
			RangeRequest req = new RangeRequest(GenericShape.createByCircle(new Circle(centre, metres)), new RangeRequestOptions(RangeRequestOptions.ALL_NEW, RangeRequestOptions.DO_SORT, centre));
			List<string> l = new List<string>();
			foreach (RangeResponseItem i in ((RangeResponse) a.NonBlockingOrBlockingTraXAPI_SAP_App.synchRequest("range", req)).Items)
				l.Add(i.getMT());
			return string.Join(" ", l.ToArray());
		};
		// A 2000 m circle holds all three users, sorted by distance from the centre (0, about 234
		// m, about 1.1 km). Waiting for this also ensures every position has reached the server.
		Assert.True(ServerLinkTests.waitFor(() => names(2000) == me + " " + inside + " " + outside));
		// At 500 m the user about 1.1 km away drops out.
		Assert.Equal(me + " " + inside, names(500));
	}

	[Fact]
	public void RangeTriggerReportsAUserEnteringAndLeavingTheZone()
	{
		TraXClient a, b;
		string me = user(48.2, 16.37, out a), other = user(48.21, 16.37, out b);
		TraXHandle h = a.HandleManager.createHandle();
		Zone zone = new Zone();
		h.App = zone;
		ZoneJob job = new ZoneJob();
		Coord centre = new Coord(48.2, 16.37);
		// Two circles around me's position, 300 m and 400 m in radius.
		job.ZoneTrigger = new GenericZoneTrigger(GenericShape.createByCircle(new Circle(centre, 300)), GenericShape.createByCircle(new Circle(centre, 400)));
		job.Mode = 3;
		a.NonBlockingOrBlockingTraXAPI_SAP_App.addObservation(new RangeTriggerRequest("zone", h.Id, job));
		// me sits at the centre, so it is reported as entered without moving.
		Assert.True(ServerLinkTests.waitFor(() => zone.of(me) == PositionUpdate.CAUSE_ZONE_ENTERED));
		// About 111 m from the centre, which is inside both circles. Moving back to 48.21 (about
		// 1.1 km) puts the user outside both circles, which should report the user as having left.
		b.PositioningControl.setManualWGS84Position(48.201, 16.37, 0);
		Assert.True(ServerLinkTests.waitFor(() => zone.of(other) == PositionUpdate.CAUSE_ZONE_ENTERED));
		b.PositioningControl.setManualWGS84Position(48.21, 16.37, 0);
		Assert.True(ServerLinkTests.waitFor(() => zone.of(other) == PositionUpdate.CAUSE_ZONE_LEFT));
	}
}
