// Stand-in backend: the api requests (com.evrerio.trax.shared.api) answered from the positions the
// users report. Each logged-in client is asked for its position (42, a DistanceJob under the job
// id "positions"); the last position of every user stays in an RStarTree over UTM metres, current
// while the user is connected and last known after. Proximity, nearest-neighbour and range-trigger
// requests (42) are evaluated again on every reported position, login and disconnect, and
// answered (44) when their result changes; a range request (40) is answered at once (41). All of
// it runs on the worker thread.
using System;
using System.Collections.Generic;
using com.evrerio.trax.client;
using com.evrerio.trax.shared.api.saps.asynch;
using com.evrerio.trax.shared.api.saps.synch;
using com.evrerio.trax.shared.api.shape.rtree;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.shape;
using Ids = com.evrerio.trax.shared.ids.UserId;
using Box = com.evrerio.trax.shared.shape.Rectangle;

namespace EvrerioServer
{
	public partial class Server
	{
		private const string POSITIONS_JOB = "positions";
		/// <summary>How far a client moves before it reports its position again.</summary>
		private const int POSITION_METERS = 10;

		/// <summary>A user's last reported position; Current while the user is connected.</summary>
		private class Located
		{
			public PositionUpdate Update;
			public bool Current;
		}

		/// <summary>An api request (42) of a connected client and what it last reported.</summary>
		private class Track
		{
			public Session Observer;
			public string HandleId, Id, Nearest;
			public AsynchronousRequest Request;
			/// <summary>Per proximity observation: 1 near, 2 apart, 0 neither or not known; told 2 (gone); spent (policy 1).</summary>
			public sbyte[] Side;
			public bool[] Gone, Spent;
			/// <summary>Range trigger: each user's own copy of the zone job.</summary>
			public readonly Dictionary<string, ZoneJob> Zones = new Dictionary<string, ZoneJob>();
		}

		// On the worker thread only.
		private readonly Dictionary<string, Located> located = new Dictionary<string, Located>();
		private readonly RStarTree tree = new RStarTree(8, 3);
		private readonly List<Track> tracks = new List<Track>();

		private void askPositions(Session s)
		{
			ask(s, new PositionUpdateRequest(POSITIONS_JOB, SERVER_HANDLE, s.UserId, new DistanceJob(POSITION_METERS)));
		}

		private static int distance(Coord a, Coord b)
		{
			return (int) Math.Round(WGS84.Instance.getDistance(a, b));
		}

		private Located current(string user)
		{
			Located l;
			return located.TryGetValue(user, out l) && l.Current ? l : null;
		}

		/// <summary>On the worker: the position the user's current session reported.</summary>
		private void reported(Session from, PositionUpdate pu)
		{
			if (!pu.Valid || find(from.ComposedId) != from)
				return;
			Located l;
			if (!located.TryGetValue(from.ComposedId, out l))
				located[from.ComposedId] = l = new Located();
			l.Update = pu;
			l.Current = true;
			Point p = RStarTree.transformCoordinates(pu.Position.Lat, pu.Position.Lon);
			tree.changePosition(p.X, p.Y, from.ComposedId);
			foreach (Track t in tracks.ToArray())
				evaluate(t, from.ComposedId, pu);
		}

		/// <summary>On the worker: a login or disconnect. A gone session's requests end; a gone user's position becomes its last.</summary>
		private void presence(Session s)
		{
			Session now = find(s.ComposedId);
			if (now != s)
				tracks.RemoveAll(delegate(Track t) { return t.Observer == s; });
			if (now == null && located.ContainsKey(s.ComposedId))
				located[s.ComposedId].Current = false;
			foreach (Track t in tracks.ToArray())
				evaluate(t, null, null);
		}

		/// <summary>Keeps a proximity, nearest-neighbour or range-trigger request until 43 or the observer's disconnect.</summary>
		internal void track(Session from, AsynchronousRequest req)
		{
			if (!(req is ProximityRequest || req is KNNRequest || req is RangeTriggerRequest))
				return;
			Track t = new Track();
			t.Observer = from;
			t.HandleId = req.HandleId;
			t.Id = req.Id;
			t.Request = req;
			int n = req is ProximityRequest ? ((ProximityRequest) req).Observations.Length : 0;
			t.Side = new sbyte[n];
			t.Gone = new bool[n];
			t.Spent = new bool[n];
			post(delegate
			{
				tracks.Add(t);
				if (req is RangeTriggerRequest)
				{
					foreach (KeyValuePair<string, Located> l in located)
						if (l.Value.Current)
							evaluate(t, l.Key, l.Value.Update);
				}
				else
				{
					evaluate(t, null, null);
				}
			});
		}

		private void untrack(Session from, string handleId, string id)
		{
			post(delegate { tracks.RemoveAll(delegate(Track t) { return t.Observer == from && t.HandleId == handleId && t.Id == id; }); });
		}

		private static void answer(Track t, AsynchronousResponse res)
		{
			t.Observer.send(pdu(CommToServer.PDU_ASYNCH_RESP, 0, delegate(Serialisor s)
			{
				Util.writeByteLenString(s.Out, t.HandleId);
				Util.writeByteLenString(s.Out, t.Id);
				res.serialize(s);
			}));
		}

		/// <summary>user and pu: a position just reported, which only a range trigger looks at.</summary>
		private void evaluate(Track t, string user, PositionUpdate pu)
		{
			if (t.Request is ProximityRequest)
				proximity(t);
			else if (t.Request is KNNRequest)
				nearest(t);
			else if (user != null && user.StartsWith(Ids.composeUserId(t.Observer.AppId, "")))
				zone(t, user, pu);
		}

		/// <summary>
		/// Event 2 when one of the two users disconnects and 3 when both are back; while both are
		/// connected and located, 0 on getting within the proximity distance and 1 on getting
		/// beyond the separation distance. Trigger policy 1 reports only the first 0 or 1.
		/// </summary>
		private void proximity(Track t)
		{
			ProximityObservation[] obs = ((ProximityRequest) t.Request).Observations;
			for (int i = 0; i < obs.Length; i++)
			{
				ProximityObservation o = obs[i];
				bool gone = find(o.getMT1()) == null || find(o.getMT2()) == null;
				if (gone != t.Gone[i])
				{
					t.Gone[i] = gone;
					answer(t, new ProximityResponse(new ProximityObserved[] { new ProximityObserved((sbyte) (gone ? 2 : 3), o.getMT1(), o.getMT2()) }));
				}
				Located a = current(o.getMT1()), b = current(o.getMT2());
				if (gone || a == null || b == null || t.Spent[i])
					continue;
				int d = distance(a.Update.Position, b.Update.Position);
				sbyte side = (sbyte) (d <= o.ProximityDistance ? 1 : d >= o.SeparationDistance ? 2 : 0);
				if (side == t.Side[i])
					continue;
				t.Side[i] = side;
				if (side == 0)
					continue;
				t.Spent[i] = o.TriggerPolicy == 1;
				answer(t, new ProximityResponse(new ProximityObserved[] { new ProximityObserved((sbyte) (side - 1), o.getMT1(), o.getMT2(), d) }));
			}
		}

		/// <summary>The K connected users of the request's MTs nearest to its MT, nearest first, whenever that list changes.</summary>
		private void nearest(Track t)
		{
			KNNRequest req = (KNNRequest) t.Request;
			Located at = current(req.getMT());
			if (at == null)
				return;
			Point p = RStarTree.transformCoordinates(at.Update.Position.Lat, at.Update.Position.Lon);
			List<string> ids = new List<string>();
			List<int> metres = new List<int>();
			foreach (string id in tree.rangeQuery(p.X, p.Y, tree.Size))
			{
				if (ids.Count == req.K)
					break;
				if (id != req.getMT() && Array.IndexOf(req.getMTs(), id) >= 0 && current(id) != null)
				{
					ids.Add(id);
					metres.Add(distance(at.Update.Position, located[id].Update.Position));
				}
			}
			string now = string.Join("\n", ids.ToArray());
			if (now == t.Nearest)
				return;
			t.Nearest = now;
			int[] d = metres.ToArray();
			answer(t, new KNNResponse(ids.ToArray(), d, d, d));
		}

		/// <summary>The user's position run through its copy of the zone job; a hit goes to the observer.</summary>
		private void zone(Track t, string user, PositionUpdate pu)
		{
			ZoneJob job;
			if (!t.Zones.TryGetValue(user, out job))
			{
				ZoneJob asked = ((RangeTriggerRequest) t.Request).Job;
				t.Zones[user] = job = new ZoneJob();
				job.ZoneTrigger = asked.ZoneTrigger;
				job.Mode = asked.Mode;
				job.TriggerPolicy = asked.TriggerPolicy;
			}
			PositionUpdate hit = job.triggersUpdate(pu);
			if (hit != null)
				answer(t, new RangeTriggerResponse(user, hit));
		}

		/// <summary>
		/// The users of the asker's app inside the shape: connected ones (CURRENT), and with
		/// NEW_IF_POSSIBLE also the last positions of gone ones (LAST); by distance from the sort
		/// position when asked to sort.
		/// </summary>
		private void range(Session from, int txId, RangeRequest req)
		{
			Box box = req.Shape.getBoundingBox(WGS84.Instance);
			Point[] corners = new Point[]
			{
				RStarTree.transformCoordinates(box.Xmin, box.Ymin), RStarTree.transformCoordinates(box.Xmin, box.Ymax),
				RStarTree.transformCoordinates(box.Xmax, box.Ymin), RStarTree.transformCoordinates(box.Xmax, box.Ymax)
			};
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			foreach (Point c in corners)
			{
				minX = Math.Min(minX, c.X); maxX = Math.Max(maxX, c.X);
				minY = Math.Min(minY, c.Y); maxY = Math.Max(maxY, c.Y);
			}
			// a tenth of the box around it, as UTM bends the box's edges
			double pad = Math.Max(maxX - minX, maxY - minY) / 10 + 1;
			List<RangeResponseItem> items = new List<RangeResponseItem>();
			foreach (string id in tree.queryAllPointsInRect(minX - pad, minY - pad, maxX + pad, maxY + pad))
			{
				Located l = located[id];
				Coord at = l.Update.Position;
				if (id.StartsWith(Ids.composeUserId(from.AppId, "")) && (l.Current || req.Options.PositionType == RangeRequestOptions.NEW_IF_POSSIBLE) && req.Shape.contains(WGS84.Instance, at))
					items.Add(new RangeResponseItem(id, l.Current ? RangeResponseItem.CURRENT : RangeResponseItem.LAST, l.Update, distance(req.Options.SortPos, at)));
			}
			if (req.Options.SortFlag == RangeRequestOptions.DO_SORT)
				items.Sort(delegate(RangeResponseItem a, RangeResponseItem b) { return a.Distance.CompareTo(b.Distance); });
			from.send(CommToServer.PDU_SYNCH_RESP, txId, new RangeResponse(items.ToArray()));
		}
	}
}
