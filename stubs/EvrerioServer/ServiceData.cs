// Stand-in backend: the data file (format at its top) with the services, their events as the
// app's ClientUserEvents in channel items, and the cell table; read once at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.io;
using com.evrerio.me.shared.util;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.security;
using com.evrerio.trax.shared.shape;
using Action = com.evrerio.me.shared.events.Action;

namespace EvrerioServer
{
	public class ServiceData
	{
		public class Service
		{
			public long Id;
			/// <summary>The bundle this service belongs to, 0 when none.</summary>
			public long ParentId;
			/// <summary>A PBConstants.SERVICE_TYPE_* value.</summary>
			public sbyte Type;
			public string Name, Description = "", Icon, Logo;
			/// <summary>New users get it; Chat: the chat service, whose events the server makes per user.</summary>
			public bool Default, Chat;
			public List<ChannelItem> Events = new List<ChannelItem>();
			/// <summary>The scope code of each event, null where it belongs to every scope.</summary>
			public List<sbyte?> EventScopes = new List<sbyte?>();
			/// <summary>The scopes as the annotation sends them ("code:label;code:label"), or null; DefScope: the default's index.</summary>
			public string Scopes;
			public int DefScope;
			/// <summary>Event i (0-based) belongs to transaction i + 1, so this is the latest.</summary>
			public int LastTransactionId { get { return Events.Count; } }
		}

		/// <summary>A cell's position and its accuracy in metres.</summary>
		public class Cell
		{
			public int Mcc, Mnc, Lac, CellId, Conf;
			public double Lat, Lon;
		}

		/// <summary>An event while its lines are read.</summary>
		private class Draft
		{
			public int ItemId;
			public string Headline, Desc = "";
			public Coord Place;
			public sbyte? Scope;
			public List<ContentBlock> Blocks = new List<ContentBlock>();
			public List<Action> Actions = new List<Action>();
		}

		public readonly List<Service> Services = new List<Service>();
		public readonly List<Cell> Cells = new List<Cell>();
		/// <summary>Every picture name the data uses (icons, logos, event pictures).</summary>
		public readonly List<string> Pictures = new List<string>();
		/// <summary>The chat service, or null.</summary>
		public readonly Service ChatService;
		/// <summary>The newest client version the dashboard announces, 0 for none.</summary>
		public readonly long NewestVersion;
		/// <summary>
		/// Positive stamp of the file content: with the scope code, the file services' source of
		/// synch, so a changed file makes clients take everything anew.
		/// </summary>
		public readonly int Version;
		private readonly string pictureBase;

		/// <summary>pictureBase: the URL the picture names are appended to (name + ".png").</summary>
		public ServiceData(string file, string pictureBase)
		{
			this.pictureBase = pictureBase;
			byte[] raw = File.ReadAllBytes(file);
			Version = Util.getInt(((BaseSecurityFunctions) BaseSecurityFunctions.Instance).sha1Hash(SupportClass.ToSByteArray(raw)), 0) & 0x7fffffff;
			if (Version == 0)
				Version = 1;
			IFormatProvider inv = CultureInfo.InvariantCulture;
			Service service = null;
			Draft ev = null;
			int lineNo = 0;
			foreach (string l in File.ReadAllLines(file))
			{
				lineNo++;
				string line = l.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int sp = line.IndexOfAny(new char[] { ' ', '\t' });
				string key = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
				try
				{
					string[] w;
					switch (key)
					{
						case "newest":
							NewestVersion = long.Parse(rest, inv);
							break;
						case "cell":
							w = words(rest, 7);
							Cell c = new Cell();
							c.Mcc = int.Parse(w[0], inv); c.Mnc = int.Parse(w[1], inv); c.Lac = int.Parse(w[2], inv); c.CellId = int.Parse(w[3], inv);
							c.Lat = double.Parse(w[4], inv); c.Lon = double.Parse(w[5], inv); c.Conf = int.Parse(w[6], inv);
							Cells.Add(c);
							break;
						case "service":
							finish(service, ev);
							ev = null;
							w = words(rest, 6);
							service = new Service();
							service.Id = long.Parse(w[0], inv);
							service.Type = sbyte.Parse(w[1], inv);
							service.ParentId = w[2] == "-" ? 0 : long.Parse(w[2], inv);
							service.Icon = picture(w[3]);
							service.Logo = picture(w[4]);
							service.Name = w[5];
							Services.Add(service);
							break;
						case "default": service.Default = true; break;
						case "scopes":
							w = words(rest, 2);
							service.DefScope = int.Parse(w[0], inv);
							service.Scopes = w[1];
							break;
						case "scope": ev.Scope = sbyte.Parse(rest, inv); break;
						case "chat":
							if (ev == null)
							{
								service.Chat = true;
								ChatService = service;
							}
							else
							{
								ev.Actions.Add(ChatActionTo(ChatService == null ? service.Id : ChatService.Id, rest));
							}
							break;
						case "desc":
							if (ev == null)
								service.Description = rest;
							else
								ev.Desc = rest;
							break;
						case "event":
							finish(service, ev);
							w = words(rest, 2);
							ev = new Draft();
							ev.ItemId = int.Parse(w[0], inv);
							ev.Headline = w[1];
							break;
						case "place":
							w = words(rest, 2);
							ev.Place = new Coord(double.Parse(w[0], inv), double.Parse(w[1], inv));
							break;
						case "text": ev.Blocks.Add(new TextDominatedContentBlock(rest)); break;
						case "picture":
							w = words(rest, 2);
							ev.Blocks.Add(new PictureDominatedContentBlock(w[1], PictureUrl(picture(w[0]))));
							break;
						case "review":
							w = words(rest, 2);
							ReviewContentBlock r = new ReviewContentBlock(PictureUrl(service.Logo), "", w[1]);
							r.Value = (sbyte) (sbyte.Parse(w[0], inv) * 2); // half-stars, as the client reads them
							r.MaxValue = 10;
							ev.Blocks.Add(r);
							break;
						case "call": ev.Actions.Add(new CallAction(rest, "")); break;
						case "sms": ev.Actions.Add(new SmsAction(rest)); break;
						case "web":
							w = words(rest, 2);
							ev.Actions.Add(new WebAction(w[0], w[1]));
							break;
						case "map": ev.Actions.Add(new ShowOnMapAction()); break;
						default: throw new FormatException("unknown keyword " + key);
					}
				}
				catch (Exception e)
				{
					throw new FormatException(file + " line " + lineNo + ": " + e.Message, e);
				}
			}
			finish(service, ev);
		}

		/// <summary>The first n - 1 words of s and the rest of it.</summary>
		private static string[] words(string s, int n)
		{
			string[] w = s.Split(new char[] { ' ', '\t' }, n, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length < n)
				throw new FormatException("expected " + n + " arguments");
			w[n - 1] = w[n - 1].Trim();
			return w;
		}

		private string picture(string name)
		{
			if (!Pictures.Contains(name))
				Pictures.Add(name);
			return name;
		}

		public string PictureUrl(string name)
		{
			return pictureBase + Uri.EscapeDataString(name) + ".png";
		}

		private void finish(Service service, Draft ev)
		{
			if (ev == null)
				return;
			service.EventScopes.Add(ev.Scope);
			service.Events.Add(MakeItem(ev.ItemId, EventIdHelper.createEventId(service.Id, ev.ItemId.ToString(CultureInfo.InvariantCulture)), ev.Headline, ev.Desc, PictureUrl(service.Icon), ev.Place, ev.Blocks.ToArray(), ev.Actions.ToArray()));
		}

		public Service Find(long id)
		{
			foreach (Service s in Services)
				if (s.Id == id)
					return s;
			return null;
		}

		public Cell FindCell(int mcc, int mnc, int lac, int cellId)
		{
			foreach (Cell c in Cells)
				if (c.Mcc == mcc && c.Mnc == mnc && c.Lac == lac && c.CellId == cellId)
					return c;
			return null;
		}

		/// <summary>A chat action for userId (a plain TraX user id) in the chat service.</summary>
		internal static ChatAction ChatActionTo(long chatServiceId, string userId)
		{
			ChatAction a = new ChatAction();
			a.FeedIdOfTarget = chatServiceId;
			a.AccessTokenOfTargetWithResolver = userId;
			return a;
		}

		/// <summary>
		/// A channel item carrying the event (field 5) and its place (fields 0/1); the event is
		/// executed by its one action, or by a list of them.
		/// </summary>
		internal static ChannelItem MakeItem(int itemId, string eventId, string headline, string desc, string iconUrl, Coord place, ContentBlock[] blocks, Action[] actions)
		{
			DateTime end = DateTime.MaxValue;
			Action exec = actions.Length == 0 ? new NoAction() : actions.Length == 1 ? actions[0] : new ActionList(actions);
			EventPresentation p = new EventPresentation(desc, headline, iconUrl);
			if (place != null)
				p.Layout = com.evrerio.me.shared.constants.PBConstants.EVENT_LAYOUT_FLAG_DISTANCE;
			ClientUserEvent e = new ClientUserEvent(eventId, false, new NoAction(), new NoAction(), exec, new NoAction(), ref end, p, place == null ? null : new PointAnchor(place));
			if (blocks.Length > 0)
			{
				e.ContentBlockList = new ContentBlockList();
				e.ContentBlockList.ContentBlocks = blocks;
			}
			List<Field> fields = new List<Field>();
			if (place != null)
			{
				fields.Add(new DoubleField(FieldConstants.FIELD_KEY_LATITUDE, place.Lat));
				fields.Add(new DoubleField(FieldConstants.FIELD_KEY_LONGITUDE, place.Lon));
			}
			fields.Add(new ByteArrayField(FieldConstants.FIELD_KEY_ORIGINAL_ITEM_WITH_CONTENT_CONTENT, PBSerialisor.serializableAsBytes(e)));
			return new ChannelItem(itemId, new FieldList(fields.ToArray()));
		}

		/// <summary>An item telling the client to delete its event.</summary>
		internal static ChannelItem DeletedItem(int itemId)
		{
			return new ChannelItem(itemId, new FieldList(new Field[] { new BooleanField(FieldConstants.FIELD_KEY_DELETED, true) }));
		}
	}
}
