// Stand-in backend: one client connection of the TraX tracking server after its login PDU.
// Runs comevrerio's GenericOpenConnectionClient over the accepted socket (frames, pings) and
// hands the client's data PDUs to the Server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using com.evrerio.trax.client;
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.dotnet.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.openConnection;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.saps.synch;
using com.evrerio.trax.shared.threadpool;

namespace EvrerioServer
{
	internal class Session : OpenConnectionListener
	{
		/// <summary>A request this server sent to the client; Value is its 41 answer, or null when none came.</summary>
		internal class Pending
		{
			public SynchronousResponse Value;
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
		}

		public readonly string AppId, UserId, ComposedId;
		public readonly TcpClient Socket;
		/// <summary>Set once the client has the chat service's current state; from then on it gets its deltas (server's worker only).</summary>
		internal bool ChatInSync;
		private readonly string signature;
		private readonly DeliverySynchronization loginSync;
		private readonly Server server;
		private readonly GenericOpenConnectionClient connection;
		private readonly Dictionary<int, Pending> pending = new Dictionary<int, Pending>();
		private int lastTxId;

		public Session(Server server, TcpClient socket, string appId, string userId, string signature, DeliverySynchronization loginSync)
		{
			this.server = server;
			Socket = socket;
			AppId = appId;
			UserId = userId;
			ComposedId = com.evrerio.trax.shared.ids.UserId.composeUserId(appId, userId);
			this.signature = signature;
			this.loginSync = loginSync;
			connection = new GenericOpenConnectionClient(this, new DotNetConnection(socket), new ConnectionConfig(60000, 30000), new AlwaysNewThreadStarter());
		}

		/// <summary>Starts the reader; the login is answered once the connection counts as connected.</summary>
		public void start()
		{
			connection.start();
		}

		public void close()
		{
			connection.die();
		}

		public void send(sbyte[] pdu)
		{
			connection.sendPDU(pdu);
		}

		public void send(sbyte type, int txId, Serialisable body)
		{
			send(Server.pdu(type, txId, delegate(Serialisor s) { body.serialize(s); }));
		}

		/// <summary>Sends a notification (40) to this client; with ack, the returned Pending gets its 41.</summary>
		public Pending notify(NotificationRequest req)
		{
			int tx = Interlocked.Increment(ref lastTxId);
			Pending p = null;
			if (req.AckFlag != 0)
			{
				p = new Pending();
				lock (pending)
					pending[tx] = p;
			}
			send(CommToServer.PDU_SYNCH_REQ, tx, req);
			return p;
		}

		public virtual void connected(GenericOpenConnectionClient client)
		{
			bool ok = server.login(this, signature);
			send(Server.pdu(CommToServer.PDU_LOGIN_RESP, 0, delegate(Serialisor s) { Util.writeBoolean(s.Out, ok); }));
			if (!ok)
			{
				// The client closes too; dying here, inside the reader's connect, would upset the reader.
				ThreadPool.QueueUserWorkItem(delegate { Thread.Sleep(500); close(); });
				return;
			}
			server.loggedIn(this);
			if (loginSync != null)
				server.deliver(this, loginSync);
		}

		public virtual void disconnected(GenericOpenConnectionClient client)
		{
			server.gone(this);
			lock (pending)
			{
				foreach (Pending p in pending.Values)
					p.Done.Set();
				pending.Clear();
			}
		}

		public virtual void forgetLookupToken()
		{
		}

		public virtual void PDUReceived(sbyte[] data, GenericOpenConnectionClient client)
		{
			BinaryReader r = new BinaryReader(new MemoryStream(SupportClass.ToByteArray(data)));
			sbyte type = Util.readByte(r);
			if (type == 46)
			{
				// the client's ping period counts as its ping: answered with a pong frame (3),
				// written under the connection's own send lock
				lock (connection)
					GenericOpenConnectionClient.writePDU(null, 3, new BinaryWriter(Socket.GetStream()));
				return;
			}
			if (type < CommToServer.PDU_SYNCH_REQ || type > CommToServer.PDU_DELIVERY_SYNCH)
				return;
			int tx = Util.readInt(r);
			Serialisor s = ApiSerialisorFactory.Instance.createInstance(r, null);
			try
			{
				switch (type)
				{
					case CommToServer.PDU_SYNCH_REQ:
						server.request(this, tx, s.readSynchronousRequest());
						break;
					case CommToServer.PDU_SYNCH_RESP:
						SynchronousResponse res = s.readSynchronousResponse();
						Pending p;
						lock (pending)
						{
							if (pending.TryGetValue(tx, out p))
								pending.Remove(tx);
						}
						if (p != null)
						{
							p.Value = res;
							p.Done.Set();
						}
						break;
					case CommToServer.PDU_ASYNCH_REQ:
						string handleId = Util.readIntLenString(r), id = Util.readIntLenString(r);
						AsynchronousRequest req = s.readAsynchronousRequest();
						req.HandleId = handleId;
						req.Id = id;
						server.unobserve(this, handleId, id); // a request under the ids of a running one replaces it
						if (req is PositionUpdateRequest)
							server.observe(this, (PositionUpdateRequest) req);
						else if (req is NamedStatusRequest)
							server.watch(this, (NamedStatusRequest) req);
						else
							server.track(this, req);
						break;
					case CommToServer.PDU_ASYNCH_REMOVE:
						string removeHandle = Util.readByteLenString(r);
						server.unobserve(this, removeHandle, Util.readByteLenString(r));
						break;
					case CommToServer.PDU_ASYNCH_RESP:
						Util.readByteLenString(r); // the client's handle id; the job id is the server's own
						string jobId = Util.readByteLenString(r);
						server.positionResponse(this, jobId, s.readAsynchronousResponse());
						break;
					case CommToServer.PDU_DELIVERY_SYNCH:
						server.deliver(this, s.readDeliverySynchronization());
						break;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("EvrerioServer: bad PDU " + type + " from " + ComposedId + ": " + e.Message);
			}
		}
	}
}
