// Stand-in backend: the content side of the TraX server (dashboard and personal-service
// deliveries). Reads the services and their events from the data file (format at its top) and
// answers a client's delivery synchronisation with the notification body ContentDeliveryManager
// decodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.security;

namespace EvrerioServer
{
	internal class ServiceData
	{
		internal class Service
		{
			public long Id;
			public string Name;
			public List<ChannelItem> Events = new List<ChannelItem>();
			/// <summary>Event i (0-based) belongs to transaction i + 1, so this is the latest.</summary>
			public int LastTransactionId { get { return Events.Count; } }
		}

		private readonly List<Service> services = new List<Service>();

		/// <summary>
		/// Positive stamp of the file content: dashboard and meta-channel transaction id and the
		/// personal services' source of synch, so a changed file makes clients take everything anew.
		/// </summary>
		public readonly int Version;

		public List<Service> Services { get { return services; } }

		public ServiceData(string file)
		{
			byte[] raw = File.ReadAllBytes(file);
			Version = Util.getInt(((BaseSecurityFunctions) BaseSecurityFunctions.Instance).sha1Hash(SupportClass.ToSByteArray(raw)), 0) & 0x7fffffff;
			if (Version == 0)
				Version = 1;
			Service service = null;
			ChannelItem item = null;
			List<Field> fields = null;
			int lineNo = 0;
			foreach (string l in File.ReadAllLines(file))
			{
				lineNo++;
				string[] p = l.Trim().Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length == 0 || p[0].StartsWith("#"))
					continue;
				try
				{
					if (p[0] == "service")
					{
						service = new Service();
						service.Id = long.Parse(p[1], CultureInfo.InvariantCulture);
						service.Name = p.Length > 2 ? p[2] : "";
						services.Add(service);
					}
					else if (p[0] == "event")
					{
						fields = new List<Field>();
						item = new ChannelItem(int.Parse(p[1], CultureInfo.InvariantCulture), new FieldList(new Field[0]));
						service.Events.Add(item);
					}
					else
					{
						fields.Add(makeField(short.Parse(p[0], CultureInfo.InvariantCulture), sbyte.Parse(p[1], CultureInfo.InvariantCulture), p.Length > 2 ? p[2] : ""));
						item.UpdatedFields = new FieldList(fields.ToArray());
					}
				}
				catch (Exception e)
				{
					throw new FormatException(file + " line " + lineNo + ": " + e.Message, e);
				}
			}
		}

		private static Field makeField(short key, sbyte type, string v)
		{
			IFormatProvider inv = CultureInfo.InvariantCulture;
			switch (type)
			{
				case FieldConstants.FIELD_TYPE_STRING: return new StringField(key, v);
				case FieldConstants.FIELD_TYPE_INT: return new IntField(key, int.Parse(v, inv));
				case FieldConstants.FIELD_TYPE_DOUBLE: return new DoubleField(key, double.Parse(v, inv));
				case FieldConstants.FIELD_TYPE_DATE:
					DateTime d = DateTime.Parse(v, inv, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
					return new DateField(key, ref d);
				case FieldConstants.FIELD_TYPE_BYTES: return new ByteArrayField(key, BaseSecurityFunctions.Instance.hexStrToByteArr(v));
				case FieldConstants.FIELD_TYPE_BYTE: return new ByteField(key, sbyte.Parse(v, inv));
				case FieldConstants.FIELD_TYPE_SHORT: return new ShortField(key, short.Parse(v, inv));
				case FieldConstants.FIELD_TYPE_LONG: return new LongField(key, long.Parse(v, inv));
				case FieldConstants.FIELD_TYPE_FLOAT: return new FloatField(key, float.Parse(v, inv));
				case FieldConstants.FIELD_TYPE_BOOLEAN: return new BooleanField(key, bool.Parse(v));
				case FieldConstants.FIELD_TYPE_NULL: return new NullField(key);
				case FieldConstants.FIELD_TYPE_SHORTS:
					string[] s = v.Split(',');
					short[] shorts = new short[s.Length];
					for (int i = 0; i < s.Length; i++)
						shorts[i] = short.Parse(s[i].Trim(), inv);
					return new ShortArrayField(key, shorts);
				default: throw new FormatException("unsupported field type " + type);
			}
		}

		/// <summary>
		/// The notification body answering a delivery synchronisation, or null when the kind
		/// (channels: this server has none) gets no answer.
		/// </summary>
		public sbyte[] answer(DeliverySynchronization sync)
		{
			MemoryStream buf = new MemoryStream();
			BinaryWriter w = new BinaryWriter(buf);
			Serialisor s = SerialisorFactoryFactory.Instance.createInstance(null, w);
			if (sync is GeneralContentDeliverySynchronization)
			{
				GeneralContentDeliverySynchronization g = (GeneralContentDeliverySynchronization) sync;
				GeneralContentDelivery gcd = new GeneralContentDelivery();
				if (g.DashboardTransactionId != Version)
					gcd.DashboardUpdate = dashboard();
				if (g.MetaChannelTransactionId != Version)
					gcd.MetaChannelUpdate = new ChannelTransaction(0, new ChannelItem[0], Version);
				Util.writeBoolean(w, false); // no personal services delivery
				Util.writeBoolean(w, true); // general content delivery ...
				Util.writeBoolean(w, true); // ... with a body
				gcd.serialize(s);
				Util.writeBoolean(w, false); // no channel delivery
			}
			else if (sync is PersonalServicesDeliverySynchronization)
			{
				List<PersonalServiceTransaction> txs = new List<PersonalServiceTransaction>();
				foreach (PersonalServiceSynchronization want in ((PersonalServicesDeliverySynchronization) sync).Services)
				{
					Service service = find(want.ServiceId);
					if (service == null)
						continue;
					// A client from another data version, or ahead of it, gets every event again.
					int known = want.SourceOfSynch != Version || want.TransactionId > service.LastTransactionId ? 0 : Math.Max(0, want.TransactionId);
					ChannelItem[] delta = service.Events.GetRange(known, service.Events.Count - known).ToArray();
					txs.Add(new PersonalServiceTransaction(Version, service.Id, delta, service.LastTransactionId));
				}
				Util.writeBoolean(w, true);
				new PersonalServicesDelivery(txs.ToArray()).serialize(s);
			}
			else
			{
				return null;
			}
			w.Flush();
			return SupportClass.ToSByteArray(buf.ToArray());
		}

		/// <summary>The dashboard lists every service of the file as a service the user has.</summary>
		private DashboardTransaction dashboard()
		{
			PersonalService[] list = new PersonalService[services.Count];
			for (int i = 0; i < list.Length; i++)
				list[i] = new PersonalService(services[i].Id, services[i].LastTransactionId);
			PersonalServices ps = new PersonalServices();
			ps.Services = list;
			DashboardTransaction d = new DashboardTransaction();
			d.Fields = new FieldList(new Field[] { new ByteArrayField(FieldConstants.DAHSBOARD_FIELD_KEY_PERSONAL_SERVICES, Serialisor.serializableAsBytes(ps)) });
			d.TransactionId = Version;
			return d;
		}

		private Service find(long id)
		{
			foreach (Service s in services)
				if (s.Id == id)
					return s;
			return null;
		}
	}
}
