// Stand-in backend: the middleware's HTTP endpoints as the app calls them (StringProvider urls,
// PushPluginController, ServiceAnnotator, shop jobs, PictureController, CellIdCoder): credentials,
// nonces, service metadata, sign-in, the shop's JSON, cell positions, pictures and maps.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.json;
using com.evrerio.me.shared.constants;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.io;
using com.evrerio.me.shared.util;
using com.evrerio.trax.shared.security;

namespace EvrerioServer
{
	public partial class Server
	{
		private const int PICTURE_SIZE = 64, MAX_MAP_SIZE = 1024, MAX_NONCES = 1000;
		private static readonly IFormatProvider inv = CultureInfo.InvariantCulture;
		/// <summary>Handed-out nonces by session id (under sync), each good for one signed request.</summary>
		private readonly Dictionary<string, string> nonces = new Dictionary<string, string>();
		/// <summary>Sign-in accounts: password by e-mail (under sync).</summary>
		private readonly Dictionary<string, string> accounts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The user last made for each device that asked for credentials (under sync).</summary>
		private readonly Dictionary<string, string> devices = new Dictionary<string, string>();

		/// <summary>The body for a GET (content type in type), or null for 404. Runs of slashes count as one.</summary>
		private byte[] answer(HttpListenerRequest req, out string type)
		{
			type = "text/plain; charset=utf-8";
			string path = Regex.Replace(req.Url.AbsolutePath, "/{2,}", "/"), text;
			NameValueCollection q = req.QueryString;
			if (req.HttpMethod != "GET")
				return null;
			switch (path)
			{
				case "/client/createCredentials": text = credentials(q["device"]); break;
				case "/client/generateNonce": text = nonce(); break;
				case "/client/subscription": text = annotations(q, req.RemoteEndPoint.Address); break;
				case "/servlets-war/xcode": text = xcode(q); break;
				case "/user/json/account/register.json": text = register(q); break;
				case "/user/json/channels/new.json": text = shopList(q); break;
				case "/user/json/channels/detail.json":
				case "/store2/channels/detail.json": text = shopChannel(q); break;
				case "/store2/channels/subscribe.json": text = shopChange(q, q["feedId"], true); break;
				case "/store2/channels/unsubscribe.json": text = shopChange(q, q["subscId"], false); break;
				case "/staticmap":
					type = "image/png";
					return map(q["markers"], q["size"]);
				default:
					string name = path.StartsWith("/pictures/") && path.EndsWith(".png") ? Uri.UnescapeDataString(path.Substring(10, path.Length - 14)) : null;
					type = "image/png";
					return name != null && data.Pictures.Contains(name) ? picture(name) : null;
			}
			return text == null ? null : Encoding.UTF8.GetBytes(text);
		}

		/// <summary>A new TraX user name and password, one a line; the user of device from now on, if given.</summary>
		private string credentials(string device)
		{
			string user, password = randomHex(8);
			lock (sync)
			{
				user = "user" + (++userCount) + randomHex(2);
				passwords[user] = password;
				if (device != null)
					devices[device] = user;
			}
			return user + "\n" + password + "\n";
		}

		/// <summary>nonce= and sessionId= lines; the pair is remembered for one signed request.</summary>
		private string nonce()
		{
			string n = randomHex(16), id = randomHex(8);
			lock (sync)
			{
				if (nonces.Count >= MAX_NONCES)
					nonces.Clear();
				nonces[id] = n;
			}
			return "nonce=" + n + "\nsessionId=" + id + "\n";
		}

		/// <summary>
		/// True when hashedNonce is user's signature (made with the handed-out password) of the
		/// nonce handed out under sessionId; that nonce is used up.
		/// </summary>
		private bool signed(NameValueCollection q, string user)
		{
			string n, password, id = q["sessionId"] ?? "";
			lock (sync)
			{
				if (user == null || !passwords.TryGetValue(user, out password) || !nonces.TryGetValue(id, out n))
					return false;
				nonces.Remove(id);
			}
			IBaseSecurityFunctionsProvider sec = BaseSecurityFunctions.Instance;
			return string.Equals(sec.byteArrToHexStr(sec.makeSignature(user, password, n)), q["hashedNonce"], StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// key=value lines per known service of id (ids joined by '|'), each entry ended by a
		/// &lt;snip&gt; line; null when none is known. usertoken is the asking user: the user of the
		/// device parameter, else the one user connected from the asking address.
		/// </summary>
		private string annotations(NameValueCollection q, IPAddress from)
		{
			string user = null;
			lock (sync)
			{
				if (q["device"] != null)
					devices.TryGetValue(q["device"], out user);
				if (user == null)
					foreach (Session s in sessions.Values)
						if (((IPEndPoint) s.Socket.Client.RemoteEndPoint).Address.Equals(from))
						{
							if (user != null && user != s.UserId)
							{
								user = null;
								break;
							}
							user = s.UserId;
						}
			}
			StringBuilder b = new StringBuilder();
			foreach (string id in (q["id"] ?? "").Split('|'))
			{
				long n;
				ServiceData.Service s = long.TryParse(id, NumberStyles.Integer, inv, out n) ? data.Find(n) : null;
				if (s == null)
					continue;
				b.Append("serviceID=").Append(s.Id).Append("\nname=").Append(s.Name).Append("\ntype=").Append(s.Type);
				if (s.ParentId != 0)
					b.Append("\nparentId=").Append(s.ParentId);
				b.Append("\nlogourl=").Append(data.PictureUrl(s.Logo)).Append("\niconurl=").Append(data.PictureUrl(s.Icon));
				b.Append("\nfeedId=").Append(s.Id).Append("\nremovable=").Append(s.Default ? "false" : "true");
				if (s.Scopes != null)
					b.Append("\nscopes=").Append(s.Scopes).Append("\ndefScope=").Append(s.DefScope);
				if (user != null)
					b.Append("\nusertoken=").Append(user);
				if (s.Type == PBConstants.SERVICE_TYPE_HYBRID)
					b.Append("\npersistentevent=").Append(persistentEvent(s));
				b.Append("\n<snip>\n");
			}
			return b.Length == 0 ? null : b.ToString();
		}

		/// <summary>Hex of the hybrid service's own event (first in its list): its name, description and logo.</summary>
		private string persistentEvent(ServiceData.Service s)
		{
			DateTime end = DateTime.MaxValue;
			ClientUserEvent e = new ClientUserEvent(EventIdHelper.createEventId(s.Id, "0"), false, new NoAction(), new NoAction(), new NoAction(), new NoAction(), ref end, new EventPresentation(s.Description, s.Name, data.PictureUrl(s.Logo)), null);
			return BaseSecurityFunctions.Instance.byteArrToHexStr(PBSerialisor.serializableAsBytes(e));
		}

		/// <summary>lat=, lon= and conf= lines of the asked cell (GSM: mcc mnc lac cellId; CDMA: sid nid bid), or success=false.</summary>
		private string xcode(NameValueCollection q)
		{
			int[] v = new int[4];
			string[] keys = { "mcc", q["sid"] != null ? "sid" : "mnc", q["nid"] != null ? "nid" : "lac", q["bid"] != null ? "bid" : "cellId" };
			for (int i = 0; i < 4; i++)
				if (!int.TryParse(q[keys[i]], NumberStyles.Integer, inv, out v[i]))
					return "success=false\n";
			ServiceData.Cell c = data.FindCell(v[0], v[1], v[2], v[3]);
			return c == null ? "success=false\n" : string.Format(inv, "lat={0}\nlon={1}\nconf={2}\n", c.Lat, c.Lon, c.Conf);
		}

		private static string result(string error)
		{
			JSONObject o = new JSONObject().put(JSONConstants.OPERATION_RESPONSE_SUCCESS, error == null);
			return (error == null ? o : o.put(JSONConstants.OPERATION_RESPONSE_ERROR_MESSAGE, error)).ToString();
		}

		/// <summary>
		/// Signs in (loginaction: a registered e-mail and its password) or creates an account
		/// (prename, surname; the e-mail not yet registered), for a request signed by traxUser.
		/// </summary>
		private string register(NameValueCollection q)
		{
			string email = q["email"] ?? "", password = q["passwrd"] ?? "", known;
			if (!signed(q, q["traxUser"]))
				return result("Invalid session, please try again.");
			if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
				return result("Please enter a valid e-mail address.");
			if (password.Length == 0)
				return result("Please enter a password.");
			lock (sync)
			{
				if (q["loginaction"] != null && !(accounts.TryGetValue(email, out known) && known == password))
					return result("Unknown e-mail address or wrong password.");
				if (q["loginaction"] != null)
				{
					activate(q["traxUser"]);
					return result(null);
				}
				if ((q["prename"] ?? "").Trim().Length == 0 || (q["surname"] ?? "").Trim().Length == 0)
					return result("Please enter your first and last name.");
				if (accounts.ContainsKey(email))
					return result("This e-mail address is already registered.");
				accounts[email] = password;
			}
			activate(q["traxUser"]);
			return result(null);
		}

		private JSONObject channel(ServiceData.Service s)
		{
			return new JSONObject().put(JSONConstants.CHANNEL_ID, s.Id).put(JSONConstants.CHANNEL_NAME, s.Name).put(JSONConstants.CHANNEL_ICON_URL, data.PictureUrl(s.Icon));
		}

		/// <summary>{"chanlist":[channels]}: the top-level services traxUsername does not have yet.</summary>
		private string shopList(NameValueCollection q)
		{
			string user = q["traxUsername"];
			if (!signed(q, user))
				return result("Invalid session, please try again.");
			List<long> had = new List<long>(ServicesOf(user));
			JSONArray list = new JSONArray();
			foreach (ServiceData.Service s in data.Services)
				if (s.ParentId == 0 && !had.Contains(s.Id))
					list.put(channel(s));
			return new JSONObject().put(JSONConstants.CHANNEL_LIST, list).ToString();
		}

		/// <summary>{"chan-desc":..., "children":[channels]} of the service feedId (or subscId).</summary>
		private string shopChannel(NameValueCollection q)
		{
			long id;
			ServiceData.Service s = long.TryParse(q["feedId"] ?? q["subscId"], NumberStyles.Integer, inv, out id) ? data.Find(id) : null;
			if (!signed(q, q["traxUsername"]))
				return result("Invalid session, please try again.");
			if (s == null)
				return result("Unknown channel.");
			JSONArray children = new JSONArray();
			foreach (ServiceData.Service c in data.Services)
				if (c.ParentId == s.Id)
					children.put(channel(c));
			return new JSONObject().put(JSONConstants.CHANNEL_DESCRIPTION, s.Description).put(JSONConstants.CHANNEL_SUB_CHANNELS, children).ToString();
		}

		/// <summary>Gives traxUsername the service id (when p is given, a child of that bundle) or takes it away.</summary>
		private string shopChange(NameValueCollection q, string id, bool add)
		{
			long n;
			string user = q["traxUsername"];
			ServiceData.Service s = long.TryParse(id, NumberStyles.Integer, inv, out n) ? data.Find(n) : null;
			if (!signed(q, user))
				return result("Invalid session, please try again.");
			if (s == null || (add && q["p"] != null && q["p"] != s.ParentId.ToString(inv)))
				return result("Unknown channel.");
			if (add ? Subscribe(user, n) : Unsubscribe(user, n))
				return result(null);
			return result(add ? "You already have this channel." : "You do not have this channel.");
		}

		private static byte[] png(Bitmap bmp)
		{
			using (bmp)
			using (MemoryStream m = new MemoryStream())
			{
				bmp.Save(m, ImageFormat.Png);
				return m.ToArray();
			}
		}

		/// <summary>A square of one colour derived from the name.</summary>
		private static byte[] picture(string name)
		{
			int h = 17;
			foreach (char c in name)
				h = h * 31 + c;
			Bitmap bmp = new Bitmap(PICTURE_SIZE, PICTURE_SIZE);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(Color.FromArgb(64 + (h & 0x7f), 64 + ((h >> 8) & 0x7f), 64 + ((h >> 16) & 0x7f)));
			return png(bmp);
		}

		/// <summary>
		/// A WxH map (size, default 256x256) with the markers ("lat,lon,colour" joined by '|') as
		/// dots, placed within a box around them; null when a marker is malformed.
		/// </summary>
		private static byte[] map(string markers, string size)
		{
			int w = 256, ht = 256;
			string[] wh = (size ?? "").Split('x');
			if (wh.Length == 2 && int.TryParse(wh[0], NumberStyles.Integer, inv, out w) && int.TryParse(wh[1], NumberStyles.Integer, inv, out ht))
			{
				w = Math.Max(1, Math.Min(MAX_MAP_SIZE, w));
				ht = Math.Max(1, Math.Min(MAX_MAP_SIZE, ht));
			}
			else
			{
				w = ht = 256;
			}
			List<double[]> at = new List<double[]>();
			List<Color> colours = new List<Color>();
			double minLat = 90, maxLat = -90, minLon = 180, maxLon = -180;
			foreach (string m in (markers ?? "").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = m.Split(',');
				double lat, lon;
				if (p.Length < 2 || !double.TryParse(p[0], NumberStyles.Float, inv, out lat) || !double.TryParse(p[1], NumberStyles.Float, inv, out lon))
					return null;
				Color c = p.Length > 2 ? Color.FromName(p[2]) : Color.Red;
				colours.Add(c.A == 0 ? Color.Blue : c);
				at.Add(new double[] { lat, lon });
				minLat = Math.Min(minLat, lat); maxLat = Math.Max(maxLat, lat);
				minLon = Math.Min(minLon, lon); maxLon = Math.Max(maxLon, lon);
			}
			// a fifth of the span (at least 0.005 degrees) around the markers
			double padLat = Math.Max(0.005, (maxLat - minLat) / 5), padLon = Math.Max(0.005, (maxLon - minLon) / 5);
			minLat -= padLat; maxLat += padLat; minLon -= padLon; maxLon += padLon;
			Bitmap bmp = new Bitmap(w, ht);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.FromArgb(232, 236, 224));
				float r = Math.Max(2, Math.Min(w, ht) / 24f);
				for (int i = 0; i < at.Count; i++)
				{
					float x = (float) ((at[i][1] - minLon) / (maxLon - minLon) * w), y = (float) ((maxLat - at[i][0]) / (maxLat - minLat) * ht);
					using (Brush b = new SolidBrush(colours[i]))
						g.FillEllipse(b, x - r, y - r, 2 * r, 2 * r);
				}
			}
			return png(bmp);
		}
	}
}
