/*
 * Tests shared tracking code without a server. Wire types, namely position update requests,
 * notifications and personal service deliveries, are written with Util.writeSerialisable and read
 * back through one SerialisorFactory. Geometry on WGS84 is checked as distances in meters within
 * tolerance ranges. Further tests cover an R*-tree, zone entering and leaving, a condition
 * conjunction and the adaptive ping config. A final test checks the framing of
 * GenericOpenConnectionClient over a real loopback socket.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.evrerio.trax.shared.api.shape.rtree;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.dotnet.io;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.openConnection;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.saps.synch;
using com.evrerio.trax.shared.shape;
using com.evrerio.trax.shared.test;
using com.evrerio.trax.shared.test.conditions;
using com.evrerio.trax.shared.threadpool;
using Xunit;
using Rectangle = com.evrerio.trax.shared.shape.Rectangle;

public class TraxSharedTests
{
	private static readonly ISerialisorFactory factory = new SerialisorFactory();
	private static readonly WGS84 wgs = WGS84.Instance;

	/// <summary>
	/// Writes the object to sbytes, converts them to bytes and builds a reader Serialisor over a
	/// MemoryStream from the same factory, so each test reads exactly what was written.
	/// </summary>
	private static Serialisor written(Serialisable s)
	{
		sbyte[] bytes = Util.writeSerialisable(s, factory);
		return factory.createInstance(new BinaryReader(new MemoryStream(SupportClass.ToByteArray(bytes))), null);
	}

	/// <summary>
	/// Wraps one circle, with its radius in meters, in a GenericShape, the form a zone trigger
	/// takes.
	/// </summary>
	private static GenericShape circleAround(double lat, double lon, int meters)
	{
		return GenericShape.createByCircle(new Circle(new Coord(lat, lon), meters));
	}

	[Fact]
	public void PositionUpdateRequestCarriesEachJobKind()
	{
		ZoneJob zone = new ZoneJob();
		// The inner circle has a 100 m radius and the outer circle 200 m, around the same centre.
		zone.ZoneTrigger = new GenericZoneTrigger(circleAround(48.1, 11.5, 100), circleAround(48.1, 11.5, 200));
		zone.Mode = 3;
		GridCellJob grid = new GridCellJob();
		grid.Scale = 2;
		PositionUpdateJob[] jobs = { new PeriodicJob(60000), new DistanceJob(250), zone, grid };
		// Each of the four job kinds must come back with its Type and with the request's MT
		// unchanged.
		foreach (PositionUpdateJob job in jobs)
		{
			PositionUpdateRequest back = (PositionUpdateRequest) written(new PositionUpdateRequest("1", "h", "anna", job)).readAsynchronousRequest();
			Assert.Equal("anna", back.getMT());
			Assert.Equal(job.Type, back.Job.Type);
		}
		PositionUpdateRequest z = (PositionUpdateRequest) written(new PositionUpdateRequest("1", "h", "anna", zone)).readAsynchronousRequest();
		GenericZoneTrigger trigger = (GenericZoneTrigger) ((ZoneJob) z.Job).ZoneTrigger;
		// A radius of 200 shows the outer shape came back as the outer one and was not swapped
		// with the 100 m inner shape.
		Assert.Equal(200, trigger.OuterShape.IncludedCircles[0].Radius);
		Assert.Equal(3, ((ZoneJob) z.Job).Mode);
		Assert.Equal(250, ((DistanceJob) ((PositionUpdateRequest) written(new PositionUpdateRequest("1", "h", "a", jobs[1])).readAsynchronousRequest()).Job).DistanceChecker.Distance);
		Assert.Equal(60000, ((PeriodicJob) ((PositionUpdateRequest) written(new PositionUpdateRequest("1", "h", "a", jobs[0])).readAsynchronousRequest()).Job).TimeChecker.Millis);
	}

	[Fact]
	public void NotificationRequestAndResponseSurviveTheWire()
	{
		sbyte[] text = SupportClass.ToSByteArray(System.Text.Encoding.UTF8.GetBytes("hello"));
		NotificationRequest req = new NotificationRequest(new string[] { "bob", "eve" }, new SingleTargetNotificationRequest(text, 2, new sbyte[] { 9 }), 1);
		NotificationRequest back = (NotificationRequest) written(req).readSynchronousRequest();
		Assert.Equal(new string[] { "bob", "eve" }, back.getMTs());
		Assert.Equal(text, back.Msg.Msg);
		Assert.Equal(new sbyte[] { 9 }, back.Msg.IntermediateHandlerMsg);
		Assert.Equal(1, back.AckFlag);

		NotificationResponse res = new NotificationResponse(new SingleTargetNotificationResponse[] {
			new SingleTargetNotificationResponse(com.evrerio.trax.shared.constants.Constants.CLIENT_NOTIFICATION_DELIVERED, text),
			new SingleTargetNotificationResponse(4) });
		NotificationResponse r = (NotificationResponse) written(res).readSynchronousResponse();
		Assert.Equal(2, r.Responses.Length);
		Assert.Equal(text, r.Responses[0].ResponseMessage);
		Assert.Equal(4, r.Responses[1].DeliveryStatus);
	}

	[Fact]
	public void PersonalServicesDeliverySurvivesTheWire()
	{
		ChannelItem item = new ChannelItem(5, new FieldList(new Field[] { new StringField(0, "Coffee"), new DoubleField(1, 48.1) }));
		PersonalServicesDelivery d = new PersonalServicesDelivery(new PersonalServiceTransaction[] { new PersonalServiceTransaction(3, 1001L, new ChannelItem[] { item }, 17) });
		PersonalServicesDelivery back = new PersonalServicesDelivery();
		back.deserialize(written(d));
		PersonalServiceTransaction t = back.Services[0];
		Assert.Equal(1001L, t.ServiceId);
		Assert.Equal(3, t.SourceOfSynch);
		Assert.Equal(17, t.TransactionId);
		Assert.Equal(5, t.Delta[0].Id);
		Assert.True(item.fieldsEqual(t.Delta[0]));
	}

	[Fact]
	public void ShapesContainAndMeasure()
	{
		Coord center = new Coord(48.0, 11.0);
		Circle circle = new Circle(center, 1000);
		// 0.005° of latitude is about 556 m, inside the 1000 m circle, and 0.02° is about 2224 m.
		// Reaching the circle from outside then takes about 1224 m, and leaving it from inside
		// about 444 m.
		Coord inside = new Coord(48.005, 11.0), outside = new Coord(48.02, 11.0);
		Assert.True(circle.contains(wgs, inside));
		Assert.False(circle.contains(wgs, outside));
		int toEnter = circle.getMinDistanceToEnter(wgs, outside);
		Assert.InRange(toEnter, 1100, 1300);
		Assert.Equal(0, circle.getMinDistanceToEnter(wgs, inside));
		Assert.InRange(circle.getMinDistanceToLeave(wgs, inside), 400, 500);
		// 0.0089° is about 990 m, just inside the circle's northern edge, so the bounding box must
		// reach at least that far.
		Assert.True(circle.getBoundingBox(wgs).contains(wgs, new Coord(48.0089, 11.0)));

		Polygon triangle = new Polygon();
		// This is a right triangle with legs along 48.0 and 11.0. (48.02, 11.02) is inside because
		// 0.02 + 0.02 < 0.1, and (48.08, 11.08) sums to 0.16, beyond the hypotenuse. (47.99,
		// 11.05) lies 0.01°, about 1112 m, south of the base.
		triangle.Coords = new Coord[] { new Coord(48.0, 11.0), new Coord(48.0, 11.1), new Coord(48.1, 11.0) };
		Assert.True(triangle.contains(wgs, new Coord(48.02, 11.02)));
		Assert.False(triangle.contains(wgs, new Coord(48.08, 11.08)));
		Assert.InRange(triangle.getMinDistanceToEnter(wgs, new Coord(47.99, 11.05)), 1000, 1200);
		Assert.Equal(new Rectangle(48.0, 11.0, 48.1, 11.1), triangle.getBoundingBox(wgs));

		Circle far = new Circle(new Coord(48.5, 11.0), 100);
		// The shape is the 1000 m circle minus a 300 m circle around the same centre, plus a far
		// exclusion. From the centre, about 300 m must be crossed to enter.
		GenericShape holed = new GenericShape(new Circle[] { circle }, new Circle[] { new Circle(center, 300), far }, new Polygon[0], new Polygon[0]);
		Assert.InRange(holed.getMinDistanceToEnter(wgs, center), 250, 350);
		// Adding a disjoint second circle leaves the distance to leave from inside the first one
		// at about 444 m.
		GenericShape two = new GenericShape(new Circle[] { circle, far }, new Circle[0], new Polygon[0], new Polygon[0]);
		Assert.InRange(two.getMinDistanceToLeave(wgs, inside), 400, 500);

		Rectangle box = new Rectangle(48.0, 11.0, 48.1, 11.1);
		Assert.True(box.contains(wgs, new Coord(48.05, 11.05)));
		Assert.False(box.contains(wgs, new Coord(48.05, 11.2)));
	}

	[Fact]
	public void RStarTreeFindsNearestAndRange()
	{
		RStarTree tree = new RStarTree(4, 2);
		// Point u_i lies at latitude 48.0 + i·0.01 on one meridian.
		for (int i = 0; i < 20; i++)
		{
			tree.addItem(48.0 + i * 0.01, 11.0, "u" + i);
		}
		Assert.Equal(20, tree.Size);
		// The three nearest to 48.071 come in distance order: u7 (0.001° away), u8 (0.009°), then
		// u6 (0.011°).
		Assert.Equal(new object[] { "u7", "u8", "u6" }, tree.rangeQuery(48.071, 11.0, 3));
		// The latitude band 48.025–48.055 holds u3, u4 and u5. The result is sorted because its
		// order is not asserted.
		string[] inRect = (string[]) tree.queryAllPointsInRect(48.025, 10.9, 48.055, 11.1).ToArray(typeof(string));
		Array.Sort(inRect);
		Assert.Equal(new string[] { "u3", "u4", "u5" }, inRect);
		// A point past all others that splits a full node must still be found.
		tree.addItem(48.3, 11.0, "far");
		Assert.Equal(new object[] { "far" }, tree.queryAllPointsInRect(48.25, 10.9, 48.35, 11.1).ToArray());
		tree.remove("u4");
		Assert.Equal(2, tree.queryAllPointsInRect(48.025, 10.9, 48.055, 11.1).Count);
	}

	[Fact]
	public void ZoneJobReportsEnteringAndLeaving()
	{
		ZoneJob job = new ZoneJob();
		job.ZoneTrigger = new GenericZoneTrigger(circleAround(48.0, 11.0, 500), circleAround(48.0, 11.0, 1000));
		job.Mode = 3;
		// Each position lies on the 11.0 meridian, with coordinate reference system ID 1.
		Func<double, PositionUpdate> at = lat => { PositionUpdate p = new PositionUpdate(new Coord(lat, 11.0)); p.CoordinateReferenceSystemId = 1; return p; };
		// The inner circle is 500 m and the outer 1000 m. 48.02 is about 2.2 km out, so it reports
		// leaving. 48.006 is about 667 m, between the circles, so nothing is reported. 48.001
		// (about 111 m) reports entering, 48.002 stays inside with no change, and 48.02 reports
		// leaving again.
		Assert.Equal(PositionUpdate.CAUSE_ZONE_LEFT, job.triggersUpdate(at(48.02)).Cause);
		Assert.Null(job.triggersUpdate(at(48.006)));
		Assert.Equal(PositionUpdate.CAUSE_ZONE_ENTERED, job.triggersUpdate(at(48.001)).Cause);
		Assert.Null(job.triggersUpdate(at(48.002)));
		Assert.Equal(PositionUpdate.CAUSE_ZONE_LEFT, job.triggersUpdate(at(48.02)).Cause);
	}

	[Fact]
	public void ConjunctionIsSatisfiedWhenAllClausesAre()
	{
		Conjunction and = new Conjunction();
		and.add(new EqualsCondition("a", 1));
		and.add(new EqualsCondition("b", "x"));
		// An event with a mismatched value fails, and only value "x" under "b" passes.
		Assert.False(and.checkEvent(new EventImpl(1, "a")));
		Assert.False(and.checkEvent(new EventImpl("y", "b")));
		Assert.True(and.checkEvent(new EventImpl("x", "b")));
	}

	private class Recorder : OpenConnectionListener
	{
		/// <summary>
		/// The list is synchronized because PDUReceived runs on a thread the client starts itself
		/// while the test polls the count.
		/// </summary>
		public ArrayList pdus = ArrayList.Synchronized(new ArrayList());
		public void connected(GenericOpenConnectionClient c) { }
		public void disconnected(GenericOpenConnectionClient c) { }
		public void PDUReceived(sbyte[] pdu, GenericOpenConnectionClient c) { pdus.Add(pdu); }
		public void forgetLookupToken() { }
	}

	[Fact]
	public void AdaptivePingKeepsTheStoredBinForANewConnection()
	{
		AdaptivePingReconnectionConfig config = new AdaptivePingReconnectionConfig(1000, 60000, 5, 60000, 30000);
		// Eleven zero weights and a current bin of 3. Sending a ping through a new status object
		// must leave the bin unchanged.
		config.Weights = new double[11];
		config.CurrentBin = 3;
		new AdaptivePingReconnectionStatus(config).pingSent();
		Assert.Equal(3, config.CurrentBin);
	}

	[Fact]
	public void OpenConnectionClientReadsFramesAndAnswersPings()
	{
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// This is a real loopback pair: socket is the client's end and peer is the test's end.
		TcpClient socket = new TcpClient("127.0.0.1", ((IPEndPoint) server.LocalEndpoint).Port);
		TcpClient peer = server.AcceptTcpClient();
		Recorder rec = new Recorder();
		GenericOpenConnectionClient client = new GenericOpenConnectionClient(rec, new DotNetConnection(socket), new ConnectionConfig(60000, 30000), new AlwaysNewThreadStarter());
		client.start();
		try
		{
			BinaryReader fromClient = new BinaryReader(peer.GetStream());
			BinaryWriter toClient = new BinaryWriter(peer.GetStream());
			// After start, the client must send the single byte 8 first.
			Assert.Equal(8, fromClient.ReadByte());

			GenericOpenConnectionClient.writePDU(new sbyte[] { 42, 1, 2 }, 0, toClient);
			MemoryStream zipped = new MemoryStream();
			// 0x78 0x9C is the zlib header. DeflateStream writes raw deflate without it, so the
			// header is written by hand.
			zipped.WriteByte(0x78); zipped.WriteByte(0x9C);
			// leaveOpen keeps zipped usable after z is disposed, and that disposal flushes the
			// compressed data.
			using (DeflateStream z = new DeflateStream(zipped, CompressionMode.Compress, true))
				z.Write(new byte[] { 43, 7, 7, 7 }, 0, 4);
			// A type-7 frame carries the compressed payload through Util.writeBytes. The single
			// byte 2 sent afterwards must be answered with the byte 3.
			toClient.Write((byte) 7);
			Util.writeBytes(toClient, SupportClass.ToSByteArray(zipped.ToArray()));
			toClient.Write((byte) 2);
			toClient.Flush();

			Assert.Equal(3, fromClient.ReadByte());
			// Polls for up to about 2 s until both PDUs have arrived.
			for (int i = 0; i < 100 && rec.pdus.Count < 2; i++)
				Thread.Sleep(20);
			Assert.Equal(new sbyte[] { 42, 1, 2 }, (sbyte[]) rec.pdus[0]);
			// The type-7 frame must arrive inflated, as the original four bytes.
			Assert.Equal(new sbyte[] { 43, 7, 7, 7 }, (sbyte[]) rec.pdus[1]);
		}
		finally
		{
			// The finally block stops the client thread and closes both sockets even when an
			// assertion fails.
			client.die();
			peer.Close();
			server.Stop();
		}
	}
}
