// Stand-in backend for local runs and tests: the service's middleware HTTP server (endpoints in
// Middleware.cs) and its TraX lookup/tracking server (lookup, login, content deliveries, chat
// notifications and chat partners, connected status, position observations, the api requests
// about other users' positions in Server.Api.cs), all state in memory. Wire protocol: the comment
// block at the top of CommToServer; content, chat and presence as the app's Protocol expects them
// (Server.Content.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.evrerio.trax.client;
using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.api.saps.synch;
using com.evrerio.trax.shared.constants;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.openConnection;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.saps.synch;
using com.evrerio.trax.shared.security;
using Ids = com.evrerio.trax.shared.ids.UserId;

namespace EvrerioServer
{
	public partial class Server
	{
		/// <summary>A client's observation of another user, kept while the observer is connected.</summary>
		private class Observation
		{
			public Session Observer, AskedOn;
			public string HandleId, JobId, Target, ServerJobId;
			public PositionUpdateJob Job;
		}

		/// <summary>How long a relayed notification waits for the target's answer.</summary>
		private const int NOTIFICATION_TIMEOUT_MILLIS = 20000;
		private const string SERVER_HANDLE = "server";

		private readonly ServiceData data;
		private readonly int httpPort;
		private int trackingPort;
		private readonly string advertisedHost;
		private HttpListener http;
		private TcpListener tracking;
		private readonly object sync = new object();
		private readonly Random random = new Random();
		private int userCount, jobCount;
		private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
		private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
		private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		private readonly Dictionary<string, Observation> observations = new Dictionary<string, Observation>();
		private readonly List<TcpClient> sockets = new List<TcpClient>();

		public Server(string dataFile, int httpPort, int trackingPort, string advertisedHost)
		{
			data = new ServiceData(dataFile, "http://" + advertisedHost + ":" + httpPort + "/pictures/");
			this.httpPort = httpPort;
			this.trackingPort = trackingPort;
			this.advertisedHost = advertisedHost;
		}

		/// <summary>The lookup/tracking port, the bound one when 0 was asked for.</summary>
		public int TrackingPort { get { return trackingPort; } }

		/// <summary>The data file's services, cells and pictures (pictures at /pictures/NAME.png).</summary>
		public ServiceData Data { get { return data; } }

		public void Start()
		{
			http = new HttpListener();
			http.Prefixes.Add("http://+:" + httpPort + "/");
			http.Start();
			tracking = new TcpListener(IPAddress.Loopback, trackingPort);
			tracking.Start();
			trackingPort = ((IPEndPoint) tracking.LocalEndpoint).Port;
			background(serveHttp);
			background(acceptTracking);
			background(work);
		}

		public void Stop()
		{
			http.Stop();
			tracking.Stop();
			DropAll();
			post(null);
		}

		/// <summary>Closes every client socket, as a network failure would.</summary>
		public void DropAll()
		{
			List<TcpClient> all;
			lock (sync)
			{
				all = new List<TcpClient>(sockets);
				sockets.Clear();
			}
			foreach (TcpClient c in all)
			{
				try { c.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
				c.Close();
			}
		}

		private static void background(ThreadStart run)
		{
			Thread t = new Thread(run);
			t.IsBackground = true;
			t.Start();
		}

		private string randomHex(int bytes)
		{
			byte[] b = new byte[bytes];
			lock (random)
				random.NextBytes(b);
			return BaseSecurityFunctions.Instance.byteArrToHexStr(SupportClass.ToSByteArray(b));
		}

		/// <summary>Data PDU: [type][int32 txId][body].</summary>
		internal static sbyte[] pdu(sbyte type, int txId, Action<Serialisor> body)
		{
			MemoryStream buf = new MemoryStream();
			BinaryWriter w = new BinaryWriter(buf);
			Util.writeByte(w, type);
			Util.writeInt(w, txId);
			body(ApiSerialisorFactory.Instance.createInstance(null, w));
			w.Flush();
			return SupportClass.ToSByteArray(buf.ToArray());
		}

		/// <summary>Answers each request with its endpoint's body (Middleware.cs), or 404.</summary>
		private void serveHttp()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = http.GetContext(); } catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(delegate
				{
					try
					{
						string type;
						byte[] body = answer(ctx.Request, out type);
						if (body == null)
						{
							ctx.Response.StatusCode = 404;
						}
						else
						{
							ctx.Response.ContentType = type;
							ctx.Response.ContentLength64 = body.Length;
							ctx.Response.OutputStream.Write(body, 0, body.Length);
						}
						ctx.Response.Close();
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("EvrerioServer: HTTP " + e.Message);
						try { ctx.Response.Abort(); } catch (Exception) { }
					}
				});
			}
		}

		private void acceptTracking()
		{
			while (true)
			{
				TcpClient c;
				try { c = tracking.AcceptTcpClient(); } catch (Exception) { return; }
				lock (sync)
					sockets.Add(c);
				background(delegate { handshake(c); });
			}
		}

		/// <summary>The first data PDU tells a lookup (answered, then closed) from a login (a Session).</summary>
		private void handshake(TcpClient c)
		{
			try
			{
				Stream stream = c.GetStream();
				BinaryReader din = new BinaryReader(stream);
				sbyte[] first = null;
				while (first == null)
				{
					sbyte frame = Util.readByte(din);
					if (frame == 0)
						first = Util.readBytes(din);
					else if (frame == 2)
						stream.WriteByte(3);
				}
				BinaryReader r = new BinaryReader(new MemoryStream(SupportClass.ToByteArray(first)));
				sbyte type = Util.readByte(r);
				Util.readInt(r);
				string appId = Util.readByteLenString(r), userId = Util.readByteLenString(r);
				if (type == CommToServer.PDU_LOOKUP_REQ)
				{
					BinaryWriter dout = new BinaryWriter(stream);
					GenericOpenConnectionClient.writePDU(pdu(CommToServer.PDU_LOOKUP_RESP, 0, delegate(Serialisor s) { lookup(appId, userId, s); }), 0, dout);
					dout.Flush();
				}
				else if (type == CommToServer.PDU_LOGIN)
				{
					string signature = Util.readByteLenString(r);
					DeliverySynchronization ds = Util.readBoolean(r) ? SerialisorFactoryFactory.Instance.createInstance(r, null).readDeliverySynchronization() : null;
					new Session(this, c, appId, userId, signature, ds).start();
					return;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("EvrerioServer: connection setup failed: " + e.Message);
			}
			lock (sync)
				sockets.Remove(c);
			c.Close();
		}

		/// <summary>Issues a fresh token for (appId, userId) and names this server's socket.</summary>
		private void lookup(string appId, string userId, Serialisor s)
		{
			string token = randomHex(16);
			lock (sync)
				tokens[Ids.composeUserId(appId, userId)] = token;
			string[] urls = new string[] { "socket://" + advertisedHost + ":" + trackingPort };
			new ClientSerialisor(null, s.Out, s).writeTrackingConnection(new TrackingConnection(2000, 60000, 5, 60000, 30000, token, urls, userId, appId));
		}

		/// <summary>The signature must be made from the handed-out password and the lookup token.</summary>
		internal bool login(Session session, string signature)
		{
			string password, token;
			lock (sync)
			{
				if (!passwords.TryGetValue(session.UserId, out password) || !tokens.TryGetValue(session.ComposedId, out token))
					return false;
			}
			IBaseSecurityFunctionsProvider sec = BaseSecurityFunctions.Instance;
			return string.Equals(sec.byteArrToHexStr(sec.makeSignature(session.UserId, password, token)), signature, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Registers the session (dropping an older one of the user) and resumes observations of it.</summary>
		internal void loggedIn(Session session)
		{
			Session old;
			List<Observation> resume = new List<Observation>();
			lock (sync)
			{
				sessions.TryGetValue(session.ComposedId, out old);
				sessions[session.ComposedId] = session;
				foreach (Observation o in observations.Values)
					if (o.Target == session.ComposedId)
						resume.Add(o);
			}
			if (old != null)
				old.close();
			foreach (Observation o in resume)
				ask(session, o);
			askPositions(session);
			post(delegate { userChanged(session); presence(session); });
		}

		internal void gone(Session session)
		{
			List<Observation> stop = new List<Observation>();
			lock (sync)
			{
				sockets.Remove(session.Socket);
				Session current;
				if (sessions.TryGetValue(session.ComposedId, out current) && current == session)
					sessions.Remove(session.ComposedId);
				foreach (Observation o in new List<Observation>(observations.Values))
				{
					if (o.Observer == session)
					{
						observations.Remove(o.ServerJobId);
						stop.Add(o);
					}
					else if (o.AskedOn == session)
					{
						o.AskedOn = null;
					}
				}
				watches.RemoveAll(delegate(Watch w) { return w.Observer == session; });
			}
			foreach (Observation o in stop)
				stopAsking(o);
			post(delegate { userChanged(session); presence(session); });
		}

		private Session find(string composedId)
		{
			Session s;
			lock (sync)
				sessions.TryGetValue(composedId, out s);
			return s;
		}

		internal void request(Session from, int txId, SynchronousRequest req)
		{
			if (req is NotificationRequest)
				ThreadPool.QueueUserWorkItem(delegate { relay(from, txId, (NotificationRequest) req); });
			else if (req is RangeRequest)
				post(delegate { range(from, txId, (RangeRequest) req); });
		}

		/// <summary>Hands a chat notification to each connected target and answers the sender with their answers.</summary>
		private void relay(Session from, int txId, NotificationRequest req)
		{
			string[] targets = req.getMTs();
			SingleTargetNotificationResponse[] answers = new SingleTargetNotificationResponse[targets.Length];
			Session.Pending[] waits = new Session.Pending[targets.Length];
			for (int i = 0; i < targets.Length; i++)
			{
				Session target = find(targets[i]);
				if (target != null)
					waits[i] = target.notify(new NotificationRequest(new string[] { from.ComposedId }, req.Msg, req.AckFlag));
				if (target == null)
					answers[i] = new SingleTargetNotificationResponse(CommToServer.TARGET_NOT_CONNECTED);
				else if (waits[i] == null)
					answers[i] = new SingleTargetNotificationResponse(Constants.CLIENT_NOTIFICATION_DELIVERED, new sbyte[0]);
			}
			for (int i = 0; i < targets.Length; i++)
			{
				if (waits[i] == null)
					continue;
				waits[i].Done.WaitOne(NOTIFICATION_TIMEOUT_MILLIS);
				NotificationResponse res = waits[i].Value as NotificationResponse;
				answers[i] = res != null && res.Responses != null && res.Responses.Length > 0 ? res.Responses[0] : new SingleTargetNotificationResponse(CommToServer.TARGET_NOT_CONNECTED);
			}
			from.send(CommToServer.PDU_SYNCH_RESP, txId, new NotificationResponse(answers));
		}

		// Observations: a client asks for another user's positions; the server asks that user's
		// client under a job id of its own and forwards the responses to the observer.

		internal void observe(Session from, PositionUpdateRequest req)
		{
			Observation o = new Observation();
			o.Observer = from;
			o.HandleId = req.HandleId;
			o.JobId = req.Id;
			o.Target = req.getMT();
			o.Job = req.Job;
			lock (sync)
			{
				o.ServerJobId = "job" + (++jobCount);
				observations[o.ServerJobId] = o;
			}
			Session target = find(o.Target);
			if (target != null)
				ask(target, o);
		}

		private void ask(Session target, Observation o)
		{
			o.AskedOn = target;
			ask(target, new PositionUpdateRequest(o.ServerJobId, SERVER_HANDLE, target.UserId, o.Job));
		}

		private static void ask(Session target, PositionUpdateRequest req)
		{
			target.send(pdu(CommToServer.PDU_ASYNCH_REQ, 0, delegate(Serialisor s) { s.writeAsynchronousRequestDetails(req); req.serialize(s); }));
		}

		internal void unobserve(Session from, string handleId, string jobId)
		{
			Observation found = null;
			lock (sync)
			{
				foreach (Observation o in observations.Values)
					if (o.Observer == from && o.HandleId == handleId && o.JobId == jobId)
						found = o;
				if (found != null)
					observations.Remove(found.ServerJobId);
				watches.RemoveAll(delegate(Watch w) { return w.Observer == from && w.HandleId == handleId && w.Id == jobId; });
			}
			if (found != null)
				stopAsking(found);
			untrack(from, handleId, jobId);
		}

		private void stopAsking(Observation o)
		{
			Session target = o.AskedOn;
			if (target != null)
				target.send(pdu(CommToServer.PDU_ASYNCH_REMOVE, 0, delegate(Serialisor s) { Util.writeByteLenString(s.Out, SERVER_HANDLE); Util.writeByteLenString(s.Out, o.ServerJobId); }));
		}

		internal void positionResponse(Session from, string jobId, AsynchronousResponse res)
		{
			if (jobId == POSITIONS_JOB)
			{
				post(delegate { reported(from, ((PositionUpdateResponse) res).PositionUpdate); });
				return;
			}
			Observation o;
			lock (sync)
				observations.TryGetValue(jobId, out o);
			if (o != null && o.AskedOn == from)
				o.Observer.send(pdu(CommToServer.PDU_ASYNCH_RESP, 0, delegate(Serialisor s)
				{
					Util.writeByteLenString(s.Out, o.HandleId);
					Util.writeByteLenString(s.Out, o.JobId);
					res.serialize(s);
				}));
		}
	}
}
