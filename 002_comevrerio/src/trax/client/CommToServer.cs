// The wire protocol with the TraX server. The tree does not fix these points;
// they are decided here, and the stand-in server follows the same rules.
// - Every data PDU is [sbyte type][int txId][body]; strings are byte-length strings.
// - Lookup: open socket://Constants.LookupHost:LookupPort, send ONE data frame
//   [20][0][appId][userId], read one data frame [21][0][TrackingConnection],
//   close. No ping 8 there. The result is kept in memory until frame 6,
//   a refused login or a tracking URL that cannot be opened.
// - Login: first data PDU on the tracking connection, sent from connected():
//   [22][0][appId][userId][hex signature][bool hasSync][DeliverySynchronization].
//   Answer [23][0][bool ok]. A refusal stops the connection until startConnecting.
// - The client's ping-period PDU [46][int period][piggy-backed data] counts as
//   its ping: the server answers it with a pong frame 3, as it answers a ping 2.
// - 40 SYNCH_REQ, 41 SYNCH_RESP (the request's txId), 42 ASYNCH_REQ,
//   43 ASYNCH_REMOVE, 44 ASYNCH_RESP go both ways; 45 DELIVERY_SYNCH to the server.
// - A notification from the server (40) goes by Msg.NextHandler: 1 to the
//   ContentDeliveryManager, any other to the app's NotificationClient.
//   AckFlag 1 is answered with a 41 NotificationResponse, AckFlag 0 is not.
// - Position jobs the server asks for (42) run in the PositionMonitor until 43
//   or until the connection drops. Observations of other users are sent again
//   after every login.
using System;
using System.Collections;
using System.IO;
using com.evrerio.trax.client.content;
using com.evrerio.trax.client.io;
using com.evrerio.trax.client.saps;
using com.evrerio.trax.shared.analytics;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.io.openConnection;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.synch;
using com.evrerio.trax.shared.security;
using Constants = com.evrerio.trax.shared.constants.Constants;

namespace com.evrerio.trax.client
{
	/// <summary>
	/// The client's link to the TraX server: looks the server up, logs in, keeps the connection
	/// open through a GenericOpenConnectionClient and carries the TraX API over it.
	/// </summary>
	public class CommToServer : IConnectionControl, com.evrerio.trax.shared.saps.NonBlockingOrBlockingTraXAPI_SAP_App, UserIds, CommToServer_SAP_Content, ClientPDUSender, App_SAP_TraXAPI, OpenConnectionListener, OpenConnectionMaintainer
	{
		public const sbyte PDU_LOOKUP_REQ = 20;
		public const sbyte PDU_LOOKUP_RESP = 21;
		public const sbyte PDU_LOGIN = 22;
		public const sbyte PDU_LOGIN_RESP = 23;
		public const sbyte PDU_SYNCH_REQ = 40;
		public const sbyte PDU_SYNCH_RESP = 41;
		public const sbyte PDU_ASYNCH_REQ = 42;
		public const sbyte PDU_ASYNCH_REMOVE = 43;
		public const sbyte PDU_ASYNCH_RESP = 44;
		public const sbyte PDU_DELIVERY_SYNCH = 45;

		/// <summary>The NextHandler of a notification meant for the content delivery.</summary>
		public const sbyte NEXT_HANDLER_CONTENT = 1;
		/// <summary>Status of a request when this client is not connected.</summary>
		public const sbyte SENDER_NOT_CONNECTED = 7;
		/// <summary>Status of a notification no handler takes.</summary>
		public const sbyte TARGET_NOT_CONNECTED = 4;
		private const int SYNCH_TIMEOUT_MILLIS = 60000;
		private const int KEEP_ALIVE_PERIOD_MILLIS = 1000;

		virtual public INotificationClient NotificationClient
		{
			set
			{
				this.notificationClient = value;
			}
		}
		virtual public ClientEventQueue AnalyticsEventQueue
		{
			set
			{
				this.analyticsQueue = value;
			}
		}
		/// <summary>Typed as the manager, so it can also be told when the link drops.</summary>
		virtual public ContentDeliveryManager ContentDeliveryNotificationClient
		{
			set
			{
				this.cdm = value;
			}
		}
		virtual public System.String OwnId
		{
			get
			{
				return userId;
			}
		}
		/// <summary>True while connected and logged in.</summary>
		virtual public bool AbleToSend
		{
			get
			{
				GenericOpenConnectionClient g = gocc;
				return loggedIn && g != null && g.isConnected();
			}
		}
		virtual public bool ImpossibleToConnect
		{
			get
			{
				return impossibleToConnect || password == null;
			}
		}

		private System.String appId;
		private System.String userId;
		private PositionMonitor pm;
		private HandleManager hm;
		private IConnectionFactory conFac;
		private IBaseSecurityFunctionsProvider sec;
		private TraXClient tc;
		private volatile GenericOpenConnectionClient gocc;
		/// <summary>Starts with defaults; every lookup copies the server's settings into it.</summary>
		private AdaptivePingReconnectionConfig config = new AdaptivePingReconnectionConfig(2000, 60000, 10, 30000, 20000);
		private volatile System.String password;
		private volatile TrackingConnection tracking;
		private System.String token;
		private int urlIndex;
		private volatile bool loggedIn;
		private volatile bool impossibleToConnect;
		private bool syncSentWithLogin;
		private INotificationClient notificationClient;
		private ContentDeliveryManager cdm;
		private ClientEventQueue analyticsQueue;
		private TransactionContainer transactions = new TransactionContainer();
		/// <summary>The 42 body of every observation of another user, by handle and job id.</summary>
		private Hashtable observations = new Hashtable();
		/// <summary>The handle the server's position jobs run under in the PositionMonitor.</summary>
		private TraXHandle serverHandle;
		/// <summary>The server's handle id of each job it asked for, by job id.</summary>
		private Hashtable serverJobs = Hashtable.Synchronized(new Hashtable());

		public CommToServer(System.String appId, System.String userId, PositionMonitor pm, HandleManager hm, IConnectionFactory conFac, IBaseSecurityFunctionsProvider sec, TraXClient tc)
		{
			this.appId = appId;
			this.userId = userId;
			this.pm = pm;
			this.hm = hm;
			this.conFac = conFac;
			this.sec = sec;
			this.tc = tc;
			serverHandle = hm.createHandle();
			serverHandle.App = this;
			tc.SingleCPUThread.addPeriodicTask(new Job(this, Job.KEEP_ALIVE, null, null), KEEP_ALIVE_PERIOD_MILLIS);
		}

		/// <summary>
		/// Stores the password and starts connecting; after a refused login a new call starts
		/// again.
		/// </summary>
		public virtual void startConnecting(ConnectionParameters p)
		{
			lock (this)
			{
				password = p.Password;
				impossibleToConnect = false;
				if (gocc == null)
				{
					gocc = new GenericOpenConnectionClient(this, this, config, tc.AlwaysNewThreadStarter);
					gocc.PiggyBackedPDUProvider = analyticsQueue;
					gocc.start();
				}
			}
		}

		public virtual void stopConnection()
		{
			lock (this)
			{
				if (gocc != null)
				{
					gocc.die();
					gocc = null;
				}
			}
		}

		public virtual IThreadRunnable getStopper()
		{
			return new Job(this, Job.STOP, null, null);
		}

		/// <summary>
		/// Asks the lookup for a tracking connection when none is cached, then opens it. Any
		/// failure forgets the lookup and moves on to the next tracking URL.
		/// </summary>
		public virtual Connection reOpenConnection(GenericOpenConnectionClient client)
		{
			try
			{
				if (tracking == null)
				{
					tracking = lookup();
				}
				System.String[] urls = tracking.TrackingURLs;
				token = tracking.SecurityToken;
				return conFac.open(urls[urlIndex % urls.Length]);
			}
			catch (System.Exception e)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CommToServer] Could not connect, will try again.", e);
				tracking = null;
				urlIndex++;
				return null;
			}
		}

		private TrackingConnection lookup()
		{
			Connection con = conFac.open("socket://" + Constants.LookupHost + ":" + Constants.LookupPort);
			try
			{
				Serialisor s = writer();
				Util.writeByteLenString(s.Out, appId);
				Util.writeByteLenString(s.Out, userId);
				Serialisor frame = writer();
				GenericOpenConnectionClient.writePDU(pdu(PDU_LOOKUP_REQ, 0, bytesOf(s)), 0, frame.Out);
				byte[] b = SupportClass.ToByteArray(bytesOf(frame));
				con.OutputStream.Write(b, 0, b.Length);
				con.OutputStream.Flush();
				BinaryReader din = new BinaryReader(con.InputStream);
				if (Util.readByte(din) != 0)
				{
					throw new IOException("lookup answer is no data frame");
				}
				Serialisor r = reader(Util.readBytes(din));
				if (Util.readByte(r.In) != PDU_LOOKUP_RESP)
				{
					throw new IOException("lookup answer of wrong type");
				}
				Util.readInt(r.In);
				TrackingConnection t = new TrackingConnection();
				new ClientSerialisor(r.In, null, r).readTrackingConnection(t);
				config.ReconnectionTimeoutMinMillis = t.ReconnectionTimeoutMinMillis;
				config.ReconnectionTimeoutMaxMillis = t.ReconnectionTimeoutMaxMillis;
				config.ProblemsToReachMax = t.ProblemsToReachMax;
				config.setPingPeriodMillis(t.getPingPeriodMillis());
				config.TimeToWaitForPingResponseMillis = t.TimeToWaitForPingResponseMillis;
				return t;
			}
			finally
			{
				con.close();
			}
		}

		public virtual void forgetLookupToken()
		{
			tracking = null;
		}

		/// <summary>
		/// Sends the login; it is the first data PDU on the connection. The initial delivery
		/// synchronization rides along when the content delivery is already set up.
		/// </summary>
		public virtual void connected(GenericOpenConnectionClient client)
		{
			ContentDeliveryManager_SAP_ConnectionControl cc = tc.ContentDeliveryManager_SAP_ConnectionControl;
			syncSentWithLogin = cc != null;
			Serialisor s = writer();
			Util.writeByteLenString(s.Out, appId);
			Util.writeByteLenString(s.Out, userId);
			Util.writeByteLenString(s.Out, sec.byteArrToHexStr(sec.makeSignature(userId, password, token)));
			Util.writeBoolean(s.Out, syncSentWithLogin);
			if (syncSentWithLogin)
			{
				cc.buildInitialDeliverySynchronization().serialize(s);
			}
			client.sendPDU(pdu(PDU_LOGIN, 0, bytesOf(s)));
		}

		/// <summary>
		/// Open requests end without an answer; the rest runs on the single CPU thread.
		/// </summary>
		public virtual void disconnected(GenericOpenConnectionClient client)
		{
			loggedIn = false;
			ArrayList open;
			lock (transactions)
			{
				open = new ArrayList(transactions.Values);
				transactions.Clear();
			}
			for (int i = 0; i < open.Count; i++)
			{
				finish((Transaction) open[i]);
			}
			tc.SingleCPUThread.execute(new Job(this, Job.DISCONNECTED, null, null));
		}

		/// <summary>
		/// Runs on the reader thread: the login answer and the answers to this client's requests
		/// are taken at once, so a blocking request never waits for the single CPU thread. All
		/// other PDUs are handled there.
		/// </summary>
		public virtual void PDUReceived(sbyte[] data, GenericOpenConnectionClient client)
		{
			try
			{
				Serialisor s = reader(data);
				sbyte type = Util.readByte(s.In);
				int txId = Util.readInt(s.In);
				if (type == PDU_LOGIN_RESP)
				{
					loginAnswered(Util.readBoolean(s.In));
				}
				else if (type == PDU_SYNCH_RESP)
				{
					Transaction t = takeTransaction(txId);
					if (t != null)
					{
						t.returnType = type;
						t.returnId = txId;
						t.result = s.In;
						finish(t);
					}
				}
				else
				{
					tc.SingleCPUThread.execute(new Job(this, Job.INCOMING, data, null));
				}
			}
			catch (System.Exception e)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CommToServer] Could not read PDU.", e);
			}
		}

		private void loginAnswered(bool ok)
		{
			if (ok)
			{
				lock (observations)
				{
					loggedIn = true;
					for (IEnumerator it = observations.Values.GetEnumerator(); it.MoveNext(); )
					{
						sendPDU(PDU_ASYNCH_REQ, 0, (sbyte[]) it.Current);
					}
				}
				tc.SingleCPUThread.execute(new Job(this, Job.LOGGED_IN, null, null));
			}
			else
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CommToServer] Login refused.");
				impossibleToConnect = true;
				tracking = null;
				tc.SingleCPUThread.execute(new Job(this, Job.REFUSED, null, null));
				stopConnection();
			}
		}

		/// <summary>Handles a PDU the server sent on its own, on the single CPU thread.</summary>
		private void handleIncoming(sbyte[] data)
		{
			Serialisor s = reader(data);
			sbyte type = Util.readByte(s.In);
			int txId = Util.readInt(s.In);
			switch (type)
			{
				case PDU_SYNCH_REQ:
					notificationReceived(s.readSynchronousRequest(), txId);
					break;
				case PDU_ASYNCH_REQ:
					// the details as Serialisor.writeAsynchronousRequestDetails wrote them
					System.String handleId = Util.readIntLenString(s.In);
					System.String jobId = Util.readIntLenString(s.In);
					AsynchronousRequest req = s.readAsynchronousRequest();
					if (req.RequestType == 4)
					{
						serverJobs[jobId] = handleId;
						req.HandleId = serverHandle.Id;
						req.Id = jobId;
						pm.addObservation(req);
					}
					break;
				case PDU_ASYNCH_REMOVE:
					Util.readByteLenString(s.In);
					System.String job = Util.readByteLenString(s.In);
					serverJobs.Remove(job);
					pm.removeObservation(serverHandle.Id, job);
					break;
				case PDU_ASYNCH_RESP:
					TraXHandle h = hm.lookupHandle(Util.readByteLenString(s.In));
					System.String id = Util.readByteLenString(s.In);
					AsynchronousResponse res = s.readAsynchronousResponse();
					res.stripOffAppId(appId);
					if (h != null && h.App != null)
					{
						h.App.update(id, res);
					}
					break;
				default:
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CommToServer] Unknown PDU type: " + type);
					break;
			}
		}

		private void notificationReceived(SynchronousRequest req, int txId)
		{
			NotificationRequest nr = req as NotificationRequest;
			if (nr == null)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[CommToServer] Unexpected request from server: " + req.RequestType);
				return;
			}
			SingleTargetNotificationRequest msg = nr.Msg;
			INotificationClient nc = msg.NextHandler == NEXT_HANDLER_CONTENT ? cdm : notificationClient;
			if (nr.AckFlag == 0)
			{
				if (nc != null)
				{
					nc.handleNotificationNoAck(msg.Msg, msg.IntermediateHandlerMsg);
				}
				return;
			}
			SingleTargetNotificationResponse answer = nc == null ? new SingleTargetNotificationResponse(TARGET_NOT_CONNECTED) : new SingleTargetNotificationResponse(Constants.CLIENT_NOTIFICATION_DELIVERED, nc.handleNotificationDoAck(msg.Msg, msg.IntermediateHandlerMsg));
			Serialisor s = writer();
			new NotificationResponse(new SingleTargetNotificationResponse[]{answer}).serialize(s);
			sendPDU(PDU_SYNCH_RESP, txId, bytesOf(s));
		}

		/// <summary>
		/// Blocks until the answer is there. Throws RejectedAPICallException(7) when not connected
		/// or when the link drops meanwhile; returns null when the server does not answer in time.
		/// </summary>
		public virtual SynchronousResponse synchRequest(System.String handleId, SynchronousRequest req)
		{
			Transaction t = send(req, null);
			if (t == null)
			{
				throw new RejectedAPICallException(SENDER_NOT_CONNECTED);
			}
			t.waitS(SYNCH_TIMEOUT_MILLIS);
			takeTransaction(t.Id);
			if (t.result == null)
			{
				if (!AbleToSend)
				{
					throw new RejectedAPICallException(SENDER_NOT_CONNECTED);
				}
				return null;
			}
			return responseOf(t);
		}

		/// <summary>
		/// The callback gets status 0 with the answer, or 7 with none when the link drops first.
		/// </summary>
		public virtual bool addSynchRequest(System.String handleId, SynchronousRequest req, NonBlockingSynchApp_SAP_TraXAPI callback)
		{
			return send(req, callback) != null;
		}

		private Transaction send(SynchronousRequest req, NonBlockingSynchApp_SAP_TraXAPI callback)
		{
			if (!AbleToSend)
			{
				return null;
			}
			Transaction t = new Transaction(transactions, req, callback);
			lock (transactions)
			{
				transactions[t.Id] = t;
			}
			req.integrateAppId(appId);
			Serialisor s = writer();
			req.serialize(s);
			sendPDU(PDU_SYNCH_REQ, t.Id, bytesOf(s));
			return t;
		}

		private Transaction takeTransaction(int id)
		{
			lock (transactions)
			{
				Transaction t = (Transaction) transactions[id];
				transactions.Remove(id);
				return t;
			}
		}

		/// <summary>Wakes the waiting caller, or hands the callback to the single CPU thread.</summary>
		private void finish(Transaction t)
		{
			if (t.callback != null)
			{
				tc.SingleCPUThread.execute(new Job(this, Job.CALLBACK, null, t));
			}
			else
			{
				t.notifyAllS();
			}
		}

		private SynchronousResponse responseOf(Transaction t)
		{
			SynchronousResponse res = SerialisorFactoryFactory.Instance.createInstance(t.result, null).readSynchronousResponse();
			res.stripOffAppId(appId);
			return res;
		}

		/// <summary>
		/// Observes another user at the server; kept and registered again after each login.
		/// </summary>
		public virtual void addObservation(AsynchronousRequest req)
		{
			req.integrateAppId(appId);
			Serialisor s = writer();
			s.writeAsynchronousRequestDetails(req);
			req.serialize(s);
			sbyte[] body = bytesOf(s);
			lock (observations)
			{
				observations[req.HandleId + " " + req.Id] = body;
				if (AbleToSend)
				{
					sendPDU(PDU_ASYNCH_REQ, 0, body);
				}
			}
		}

		public virtual void removeObservation(System.String handleId, System.String jobId)
		{
			lock (observations)
			{
				observations.Remove(handleId + " " + jobId);
				if (AbleToSend)
				{
					sendPDU(PDU_ASYNCH_REMOVE, 0, ids(handleId, jobId));
				}
			}
		}

		/// <summary>A position of this user for a job the server asked for.</summary>
		public virtual void update(System.String jobId, AsynchronousResponse res)
		{
			System.String handleId = (System.String) serverJobs[jobId];
			if (handleId == null || !AbleToSend)
			{
				return;
			}
			Serialisor s = writer();
			s.Out.Write(SupportClass.ToByteArray(ids(handleId, jobId)));
			res.serialize(s);
			sendPDU(PDU_ASYNCH_RESP, 0, bytesOf(s));
		}

		public virtual void sendDeliverySynchronization(DeliverySynchronization syn)
		{
			if (!AbleToSend)
			{
				return;
			}
			Serialisor s = writer();
			syn.serialize(s);
			sendPDU(PDU_DELIVERY_SYNCH, 0, bytesOf(s));
		}

		public virtual void sendPDU(sbyte type, int transactionId, sbyte[] data)
		{
			GenericOpenConnectionClient g = gocc;
			if (g != null)
			{
				g.sendPDU(pdu(type, transactionId, data));
			}
		}

		private static sbyte[] pdu(sbyte type, int txId, sbyte[] data)
		{
			Serialisor s = writer();
			Util.writeByte(s.Out, type);
			Util.writeInt(s.Out, txId);
			if (data != null)
			{
				s.Out.Write(SupportClass.ToByteArray(data));
			}
			return bytesOf(s);
		}

		private static sbyte[] ids(System.String handleId, System.String jobId)
		{
			Serialisor s = writer();
			Util.writeByteLenString(s.Out, handleId);
			Util.writeByteLenString(s.Out, jobId);
			return bytesOf(s);
		}

		private static Serialisor writer()
		{
			return SerialisorFactoryFactory.Instance.createInstance(null, new BinaryWriter(new MemoryStream()));
		}

		private static sbyte[] bytesOf(Serialisor s)
		{
			s.Out.Flush();
			return SupportClass.ToSByteArray(((MemoryStream) s.Out.BaseStream).ToArray());
		}

		private static Serialisor reader(sbyte[] data)
		{
			return SerialisorFactoryFactory.Instance.createInstance(new BinaryReader(new MemoryStream(SupportClass.ToByteArray(data))), null);
		}

		/// <summary>The work CommToServer hands to the single CPU thread.</summary>
		private class Job : IThreadRunnable
		{
			internal const int KEEP_ALIVE = 0;
			internal const int STOP = 1;
			internal const int INCOMING = 2;
			internal const int LOGGED_IN = 3;
			internal const int REFUSED = 4;
			internal const int DISCONNECTED = 5;
			internal const int CALLBACK = 6;

			private CommToServer enclosingInstance;
			private int kind;
			private sbyte[] data;
			private Transaction t;

			public Job(CommToServer enclosingInstance, int kind, sbyte[] data, Transaction t)
			{
				this.enclosingInstance = enclosingInstance;
				this.kind = kind;
				this.data = data;
				this.t = t;
			}

			public virtual void Run()
			{
				CommToServer c = enclosingInstance;
				switch (kind)
				{
					case KEEP_ALIVE:
						GenericOpenConnectionClient g = c.gocc;
						if (g != null)
						{
							g.keepAlive();
						}
						break;
					case STOP:
						c.stopConnection();
						break;
					case INCOMING:
						c.handleIncoming(data);
						break;
					case LOGGED_IN:
						c.tc.authenticationError(false);
						c.tc.connected(c.syncSentWithLogin);
						break;
					case REFUSED:
						c.tc.authenticationError(true);
						break;
					case DISCONNECTED:
						c.tc.disconnected();
						if (c.cdm != null)
						{
							c.cdm.disconnected();
						}
						// the server asks for its jobs again after the next login
						ArrayList jobs = new ArrayList(c.serverJobs.Keys);
						c.serverJobs.Clear();
						for (int i = 0; i < jobs.Count; i++)
						{
							c.pm.removeObservation(c.serverHandle.Id, (System.String) jobs[i]);
						}
						break;
					default:
						SynchronousResponse res = t.result == null ? null : c.responseOf(t);
						t.callback.synchRequestFinished(t.request, res, res == null ? SENDER_NOT_CONNECTED : 0);
						break;
				}
			}
		}
	}
}
