// Stand-in backend: what the app's Protocol gets over TraX: the dashboard
// with the services a user has, the services' events, the chat service's partners (one event per
// other connected user who has it) and the connected status of observed users. One worker
// thread sends all of it, so each client gets its deliveries in order and no socket is written
// while the server's lock is held.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using com.evrerio.me.shared.constants;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.util;
using com.evrerio.trax.client;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.saps.synch;
using Action = com.evrerio.me.shared.events.Action;

namespace EvrerioServer
{
	public partial class Server
	{
		/// <summary>A NamedStatusRequest of a connected client; Targets are composed user ids.</summary>
		private class Watch
		{
			public Session Observer;
			public string HandleId, Id;
			public string[] Targets;
		}

		/// <summary>A user seen in the chat service: its item id there and its last change.</summary>
		private class Peer
		{
			public int ItemId, Changed;
			public bool Present;
		}

		private readonly Queue<ThreadStart> jobs = new Queue<ThreadStart>();
		/// <summary>Services by plain TraX user id (under sync).</summary>
		private readonly Dictionary<string, List<long>> subscriptions = new Dictionary<string, List<long>>();
		private readonly List<Watch> watches = new List<Watch>();
		// Chat state, on the worker thread only. chatSource is new with each server run.
		private readonly Dictionary<string, Peer> peers = new Dictionary<string, Peer>();
		private readonly int chatSource = new Random().Next(1, int.MaxValue);
		private int chatTx;

		private void post(ThreadStart job)
		{
			lock (jobs)
			{
				jobs.Enqueue(job);
				Monitor.Pulse(jobs);
			}
		}

		/// <summary>Runs the posted jobs in order; a null job ends it.</summary>
		private void work()
		{
			while (true)
			{
				ThreadStart job;
				lock (jobs)
				{
					while (jobs.Count == 0)
						Monitor.Wait(jobs);
					job = jobs.Dequeue();
				}
				if (job == null)
					return;
				try { job(); } catch (Exception e) { Console.Error.WriteLine("EvrerioServer: " + e); }
			}
		}

		// ---- services a user has

		/// <summary>The services userId (a plain TraX user id) has; a new user gets the data file's defaults.</summary>
		public long[] ServicesOf(string userId)
		{
			lock (sync)
				return subscribed(userId).ToArray();
		}

		private List<long> subscribed(string userId)
		{
			List<long> l;
			if (!subscriptions.TryGetValue(userId, out l))
			{
				l = new List<long>();
				foreach (ServiceData.Service s in data.Services)
					if (s.Default)
						l.Add(s.Id);
				subscriptions[userId] = l;
			}
			return l;
		}

		/// <summary>
		/// Gives userId the service (a bundle with its children) and sends a connected user the new
		/// dashboard; its events go when the client synchs the service. False when the service is
		/// unknown or already had.
		/// </summary>
		public bool Subscribe(string userId, long serviceId)
		{
			return change(userId, serviceId, true);
		}

		/// <summary>Takes the service (a bundle with its children) from userId and sends the new dashboard.</summary>
		public bool Unsubscribe(string userId, long serviceId)
		{
			return change(userId, serviceId, false);
		}

		/// <summary>Users who signed in or made an account; only they are reported activated.</summary>
		private readonly List<string> activated = new List<string>();

		/// <summary>Marks userId activated and sends its connected sessions the new dashboard.</summary>
		internal void activate(string userId)
		{
			lock (sync)
			{
				if (activated.Contains(userId))
					return;
				activated.Add(userId);
			}
			post(delegate
			{
				foreach (Session s in sessionsOf(userId))
					sendDashboard(s, userId);
			});
		}

		private void sendDashboard(Session s, string userId)
		{
			GeneralContentDelivery gcd = new GeneralContentDelivery();
			gcd.DashboardUpdate = dashboard(userId);
			sendContent(s, gcd, null);
		}

		private bool change(string userId, long serviceId, bool add)
		{
			ServiceData.Service service = data.Find(serviceId);
			List<ServiceData.Service> changed = new List<ServiceData.Service>();
			if (service == null)
				return false;
			lock (sync)
			{
				List<long> l = subscribed(userId);
				foreach (ServiceData.Service s in data.Services)
				{
					bool part = s == service || (service.Type == PBConstants.SERVICE_TYPE_BUNDLE && s.ParentId == service.Id);
					if (part && l.Contains(s.Id) != add)
					{
						if (add)
							l.Add(s.Id);
						else
							l.Remove(s.Id);
						changed.Add(s);
					}
				}
			}
			if (changed.Count == 0)
				return false;
			post(delegate
			{
				foreach (Session s in sessionsOf(userId))
				{
					sendDashboard(s, userId);
					if (!add && changed.Exists(c => c.Chat))
						s.ChatInSync = false;
				}
				refreshChat(userId);
			});
			return true;
		}

		private List<Session> sessionsOf(string userId)
		{
			List<Session> l = new List<Session>();
			lock (sync)
				foreach (Session s in sessions.Values)
					if (s.UserId == userId)
						l.Add(s);
			return l;
		}

		/// <summary>
		/// The user's services (transaction id: the data file's stamp), whether it is activated, and
		/// the newest version when the data file names one; its id changes with that content.
		/// </summary>
		private DashboardTransaction dashboard(string userId)
		{
			long[] ids = ServicesOf(userId);
			PersonalService[] list = new PersonalService[ids.Length];
			bool active;
			lock (sync)
				active = activated.Contains(userId);
			int tx = data.Version * 2 + (active ? 1 : 0);
			for (int i = 0; i < ids.Length; i++)
			{
				list[i] = new PersonalService(ids[i], data.Version);
				tx = tx * 31 + (int) (ids[i] ^ (ids[i] >> 32));
			}
			PersonalServices ps = new PersonalServices();
			ps.Services = list;
			DashboardTransaction d = new DashboardTransaction();
			d.Fields = new FieldList(new Field[]
			{
				new ByteArrayField(FieldConstants.DAHSBOARD_FIELD_KEY_PERSONAL_SERVICES, Serialisor.serializableAsBytes(ps)),
				new BooleanField(FieldConstantsRensaRix.DASHBOARD_FIELD_KEY_CLIENT_ACTIVATED, active),
				new BooleanField(FieldConstantsRensaRix.DASHBOARD_FIELD_KEY_NEW_VERSION_AVAILABLE, data.NewestVersion > 0),
				new LongField(FieldConstantsRensaRix.DASHBOARD_FIELD_KEY_NEWEST_VERSION_AVAILABLE, data.NewestVersion)
			});
			d.TransactionId = (tx & 0x7fffffff) == 0 ? 1 : tx & 0x7fffffff;
			return d;
		}

		// ---- deliveries

		/// <summary>Answers a delivery synchronisation (channels: this server has none).</summary>
		internal void deliver(Session session, DeliverySynchronization ds)
		{
			post(delegate
			{
				if (ds is GeneralContentDeliverySynchronization)
				{
					GeneralContentDeliverySynchronization g = (GeneralContentDeliverySynchronization) ds;
					GeneralContentDelivery gcd = new GeneralContentDelivery();
					DashboardTransaction d = dashboard(session.UserId);
					if (g.DashboardTransactionId != d.TransactionId)
						gcd.DashboardUpdate = d;
					if (g.MetaChannelTransactionId != data.Version)
						gcd.MetaChannelUpdate = new ChannelTransaction(0, new ChannelItem[0], data.Version);
					sendContent(session, gcd, null);
				}
				else if (ds is PersonalServicesDeliverySynchronization)
				{
					List<PersonalServiceTransaction> txs = new List<PersonalServiceTransaction>();
					foreach (PersonalServiceSynchronization want in ((PersonalServicesDeliverySynchronization) ds).Services)
					{
						ServiceData.Service service = data.Find(want.ServiceId);
						if (service != null)
							txs.Add(transaction(session, service, want));
					}
					sendContent(session, null, new PersonalServicesDelivery(txs.ToArray()));
				}
			});
		}

		/// <summary>
		/// The items of the asked scope newer than the client's transaction id when it knows the
		/// current source of synch (one per scope), else all of them. The chat service's items are
		/// the other users present in it.
		/// </summary>
		private PersonalServiceTransaction transaction(Session to, ServiceData.Service service, PersonalServiceSynchronization want)
		{
			int sourceOfSynch = want.SourceOfSynch, txId = want.TransactionId;
			if (!service.Chat)
			{
				int source = data.Version ^ want.Scale;
				int known = sourceOfSynch != source || txId > service.LastTransactionId ? 0 : Math.Max(0, txId);
				List<ChannelItem> events = new List<ChannelItem>();
				for (int i = known; i < service.Events.Count; i++)
					if (service.EventScopes[i] == null || service.EventScopes[i] == want.Scale)
						events.Add(service.Events[i]);
				return new PersonalServiceTransaction(source, service.Id, events.ToArray(), service.LastTransactionId);
			}
			bool delta = sourceOfSynch == chatSource && txId > 0 && txId <= chatTx;
			List<ChannelItem> items = new List<ChannelItem>();
			foreach (KeyValuePair<string, Peer> p in peers)
				if (p.Key != to.UserId && (delta ? p.Value.Changed > txId : p.Value.Present))
					items.Add(chatItem(service, p.Key, p.Value));
			to.ChatInSync = true;
			return new PersonalServiceTransaction(chatSource, service.Id, items.ToArray(), chatTx);
		}

		/// <summary>R's event for user S: "C|C|S", headed by S, with a chat action to S; or its deletion.</summary>
		private ChannelItem chatItem(ServiceData.Service chat, string userId, Peer p)
		{
			if (!p.Present)
				return ServiceData.DeletedItem(p.ItemId);
			return ServiceData.MakeItem(p.ItemId, EventIdHelper.createProximityEventId(chat.Id, chat.Id, userId), userId, "Online now", data.PictureUrl(chat.Icon), null, new ContentBlock[0], new Action[] { ServiceData.ChatActionTo(chat.Id, userId) });
		}

		/// <summary>Notification body as ContentDeliveryManager reads it: personal services, or general content.</summary>
		private static void sendContent(Session to, GeneralContentDelivery gcd, PersonalServicesDelivery psd)
		{
			MemoryStream buf = new MemoryStream();
			BinaryWriter w = new BinaryWriter(buf);
			Serialisor s = SerialisorFactoryFactory.Instance.createInstance(null, w);
			Util.writeBoolean(w, psd != null);
			if (psd != null)
			{
				psd.serialize(s);
			}
			else
			{
				Util.writeBoolean(w, true); // general content delivery ...
				Util.writeBoolean(w, true); // ... with a body
				gcd.serialize(s);
				Util.writeBoolean(w, false); // no channel delivery
			}
			w.Flush();
			to.notify(new NotificationRequest(new string[0], new SingleTargetNotificationRequest(SupportClass.ToSByteArray(buf.ToArray()), CommToServer.NEXT_HANDLER_CONTENT), 0));
		}

		// ---- connects and disconnects: chat partners and connected status

		/// <summary>On the worker: the user's presence in the chat service and the status of observers of it.</summary>
		private void userChanged(Session session)
		{
			refreshChat(session.UserId);
			List<Watch> ws = new List<Watch>();
			lock (sync)
				foreach (Watch w in watches)
					if (Array.IndexOf(w.Targets, session.ComposedId) >= 0)
						ws.Add(w);
			foreach (Watch w in ws)
				report(w);
		}

		/// <summary>
		/// A user is present in the chat service while connected and having it; a change goes as a
		/// delta to every other connected user who has it and has synchronised it.
		/// </summary>
		private void refreshChat(string userId)
		{
			ServiceData.Service chat = data.ChatService;
			if (chat == null)
				return;
			bool present;
			List<Session> to = new List<Session>();
			lock (sync)
			{
				present = subscribed(userId).Contains(chat.Id) && sessionsOf(userId).Count > 0;
				foreach (Session s in sessions.Values)
					if (s.UserId != userId && s.ChatInSync && subscribed(s.UserId).Contains(chat.Id))
						to.Add(s);
			}
			Peer p;
			if (!peers.TryGetValue(userId, out p))
			{
				if (!present)
					return;
				p = new Peer();
				p.ItemId = peers.Count + 1;
				peers[userId] = p;
			}
			else if (p.Present == present)
			{
				return;
			}
			p.Present = present;
			p.Changed = ++chatTx;
			PersonalServicesDelivery psd = new PersonalServicesDelivery(new PersonalServiceTransaction[] { new PersonalServiceTransaction(chatSource, chat.Id, new ChannelItem[] { chatItem(chat, userId, p) }, chatTx) });
			foreach (Session s in to)
				sendContent(s, null, psd);
		}

		/// <summary>Observes the connected status of the request's users until 43 or the observer's disconnect.</summary>
		internal void watch(Session from, NamedStatusRequest req)
		{
			Watch w = new Watch();
			w.Observer = from;
			w.HandleId = req.HandleId;
			w.Id = req.Id;
			w.Targets = req.getMTs() == null ? new string[0] : req.getMTs();
			lock (sync)
				watches.Add(w);
			if (req.ReportInitialStatus)
				post(delegate { report(w); });
		}

		/// <summary>A StatusResponse (2 connected, 0 not) for all the watch's users, as 44.</summary>
		private void report(Watch w)
		{
			sbyte[] states = new sbyte[w.Targets.Length];
			lock (sync)
			{
				if (!watches.Contains(w))
					return;
				for (int i = 0; i < states.Length; i++)
					states[i] = (sbyte) (sessions.ContainsKey(w.Targets[i]) ? 2 : 0);
			}
			StatusResponse res = new StatusResponse((string[]) w.Targets.Clone(), states);
			w.Observer.send(pdu(CommToServer.PDU_ASYNCH_RESP, 0, delegate(Serialisor s)
			{
				Util.writeByteLenString(s.Out, w.HandleId);
				Util.writeByteLenString(s.Out, w.Id);
				res.serialize(s);
			}));
		}
	}
}
