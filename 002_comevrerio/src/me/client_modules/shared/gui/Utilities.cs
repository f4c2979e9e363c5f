using System;
using System.Globalization;
using System.Text;

namespace com.evrerio.me.client_modules.shared.gui
{
	/// <summary>
	/// String helpers for the GUI and the controller: distance texts, entity decoding, literal
	/// replacing and splitting, and form url encoding.
	/// </summary>
	public static class Utilities
	{
		private const float METERS_PER_FOOT = 0.3048f;
		private const float METERS_PER_YARD = 0.9144f;
		private const float METERS_PER_MILE = 1609.344f;

		/// <summary>
		/// A distance with its unit text, e.g. "250 m", "2.5 km", "12 km", "240 ft", "150 yd",
		/// "1.2 mi".
		/// </summary>
		public static String metersToString(float meters, bool imperial)
		{
			return metersToString(meters, imperial, meters) + getScopeString(meters, imperial);
		}

		/// <summary>
		/// The number only, in the unit that getScopeString picks for reference, so both ends of a
		/// range share one unit. Meters, feet and yards are whole numbers; kilometers and miles
		/// get one decimal while reference is below 10 of them.
		/// </summary>
		public static String metersToString(float meters, bool imperial, float reference)
		{
			float unit = unitLength(reference, imperial);
			if (unit >= 1000f && reference / unit < 9.95f)
			{
				return (meters / unit).ToString("0.#", CultureInfo.InvariantCulture);
			}
			return Math.Round(meters / unit, MidpointRounding.AwayFromZero).ToString("0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The unit text (with its leading space) used for a distance of reference meters:
		/// m below 1 km, else km; imperial: ft below 100 yd, yd below 1 mi, else mi.
		/// </summary>
		public static String getScopeString(float reference, bool imperial)
		{
			float unit = unitLength(reference, imperial);
			short key;
			if (unit == 1f)
				key = IStringProvider_Fields.STRING_METER;
			else if (unit == 1000f)
				key = IStringProvider_Fields.STRING_KILOMETER;
			else if (unit == METERS_PER_FOOT)
				key = IStringProvider_Fields.STRING_FEET;
			else if (unit == METERS_PER_YARD)
				key = IStringProvider_Fields.STRING_YARD;
			else
				key = IStringProvider_Fields.STRING_MILES;
			return StringProvider.instance().getString(key);
		}

		/// <summary>
		/// Meters per display unit for a distance; a value that would round up to the next unit
		/// (999.6 m) already takes the larger one.
		/// </summary>
		private static float unitLength(float reference, bool imperial)
		{
			if (!imperial)
				return reference < 999.5f ? 1f : 1000f;
			float yards = reference / METERS_PER_YARD;
			if (yards < 99.5f)
				return METERS_PER_FOOT;
			return yards < 1759.5f ? METERS_PER_YARD : METERS_PER_MILE;
		}

		/// <summary>
		/// Replaces HTML character entities (named, decimal and hex) by the characters they
		/// stand for. Null gives an empty string.
		/// </summary>
		public static String html2unicode(String html)
		{
			return html == null ? "" : System.Net.WebUtility.HtmlDecode(html);
		}

		/// <summary>
		/// Replaces every occurrence of find, taken literally (no pattern), by repl.
		/// </summary>
		public static String replaceAll(String s, String find, String repl)
		{
			if (s == null || find == null || find.Length == 0)
				return s;
			return s.Replace(find, repl ?? "");
		}

		/// <summary>
		/// Splits at every separator; trailing empty parts are dropped as in Java's String.split,
		/// so "1,2," gives {"1","2"} and "" gives {""}. Null gives an empty array.
		/// </summary>
		public static String[] split(String s, char separator)
		{
			return split(s, separator.ToString());
		}

		/// <summary>
		/// Splits at every occurrence of the literal separator, like split(String, char).
		/// </summary>
		public static String[] split(String s, String separator)
		{
			if (s == null)
				return new String[0];
			String[] parts = s.Split(new String[] { separator }, StringSplitOptions.None);
			int count = parts.Length;
			while (count > 1 && parts[count - 1].Length == 0)
				count--;
			if (count == 1 && parts[0].Length == 0 && s.Length > 0)
				count = 0;
			if (count == parts.Length)
				return parts;
			String[] result = new String[count];
			Array.Copy(parts, result, count);
			return result;
		}

		/// <summary>
		/// Encodes for a query string or form body as application/x-www-form-urlencoded in UTF-8:
		/// letters, digits and ".-*_" stay, space becomes '+', every other byte becomes %XX.
		/// Null gives an empty string.
		/// </summary>
		public static String urlEncode(String s)
		{
			if (s == null)
				return "";
			StringBuilder sb = new StringBuilder(s.Length + 16);
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				char c = (char) b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '-' || c == '*' || c == '_')
					sb.Append(c);
				else if (c == ' ')
					sb.Append('+');
				else
					sb.Append('%').Append(((int) b).ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
