using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace com.evrerio.me.client_modules.shared.json
{
	/// <summary>A JSONObject is an unordered collection of name/value pairs. Its external form is a string
	/// wrapped in curly braces with colons between the names and values, and commas between the
	/// pairs. The values can be any of these types: <code>Boolean</code>, <code>JSONArray</code>,
	/// <code>JSONObject</code>, <code>Number</code>, <code>String</code>, or <code>JSONObject.NULL</code>.
	/// </summary>
	public class JSONObject
	{
		/// <summary>The class of JSONObject.NULL: it equals null and itself, and prints as "null".</summary>
		private sealed class Null
		{
			public override bool Equals(System.Object o)
			{
				return o == null || o == this;
			}
			
			public override int GetHashCode()
			{
				return 0;
			}
			
			public override System.String ToString()
			{
				return "null";
			}
		}
		
		/// <summary>Stands for the JSON null value, since a plain null means "no value" (and removes a key on put).</summary>
		public static readonly System.Object NULL = new Null();
		
		/// <summary>The name/value pairs; values are never plain null.</summary>
		private System.Collections.Hashtable myHashMap;
		
		/// <summary>Construct an empty JSONObject.</summary>
		public JSONObject()
		{
			myHashMap = new System.Collections.Hashtable();
		}
		
		/// <summary>Construct a JSONObject from a JSONTokener.</summary>
		/// <param name="x">A JSONTokener positioned before the opening <code>{</code>.
		/// </param>
		/// <exception cref="JSONException">If there is a syntax error.
		/// </exception>
		public JSONObject(JSONTokener x):this()
		{
			// Same leniency as JSONArray: ';' also separates pairs, and a separator right before '}'
			// is allowed. A repeated key keeps its last value.
			if (x.nextClean() != '{')
			{
				throw x.syntaxError("A JSONObject text must begin with '{'");
			}
			for (; ; )
			{
				char c = x.nextClean();
				if (c == '}')
				{
					return ;
				}
				if (c != '"' && c != '\'')
				{
					throw x.syntaxError("Expected a quoted key or '}'");
				}
				x.back();
				System.String key = (System.String) x.nextValue();
				if (x.nextClean() != ':')
				{
					throw x.syntaxError("Expected a ':' after a key");
				}
				put(key, x.nextValue());
				switch (x.nextClean())
				{
					case ',':
					case ';':
						break;
					case '}':
						return ;
					default:
						throw x.syntaxError("Expected a ',' or '}'");
				}
			}
		}
		
		/// <summary>Construct a JSONObject from a source JSON text.</summary>
		/// <param name="string_Renamed">A string beginning with <code>{</code> and ending with <code>}</code>.
		/// </param>
		/// <exception cref="JSONException">If there is a syntax error.
		/// </exception>
		public JSONObject(System.String string_Renamed):this(new JSONTokener(string_Renamed))
		{
		}
		
		/// <summary>Construct a JSONObject from a Map. Entries with a null value are left out.</summary>
		/// <param name="map">A table whose keys are strings; null gives an empty object.
		/// </param>
		public JSONObject(System.Collections.Hashtable map):this()
		{
			if (map != null)
			{
				foreach (DictionaryEntry e in map)
				{
					if (e.Value != null)
					{
						myHashMap[e.Key.ToString()] = e.Value;
					}
				}
			}
		}
		
		/// <summary>Get the value for a key, or throw if there is none.</summary>
		private System.Object get_Renamed(System.String key)
		{
			System.Object o = key == null?null:myHashMap[key];
			if (o == null)
			{
				throw new JSONException("JSONObject[" + quote(key) + "] not found.");
			}
			return o;
		}
		
		/// <summary>Get the boolean value associated with a key. The strings "true" and "false" (any case) are converted.</summary>
		/// <exception cref="JSONException">If the key is missing or the value is not a Boolean.
		/// </exception>
		public virtual bool getBoolean(System.String key)
		{
			System.Object o = get_Renamed(key);
			if (o is bool)
			{
				return (bool) o;
			}
			if (o is System.String && ((System.String) o).ToLower().Equals("true"))
			{
				return true;
			}
			if (o is System.String && ((System.String) o).ToLower().Equals("false"))
			{
				return false;
			}
			throw new JSONException("JSONObject[" + quote(key) + "] is not a Boolean.");
		}
		
		/// <summary>Get the string associated with a key. Any non-null value is returned through ToString.</summary>
		/// <exception cref="JSONException">If the key is missing.
		/// </exception>
		public virtual System.String getString(System.String key)
		{
			return get_Renamed(key).ToString();
		}
		
		/// <summary>Get the long value associated with a key. A double is truncated toward zero; a string must hold an integer.</summary>
		/// <exception cref="JSONException">If the key is missing or the value is not a number.
		/// </exception>
		public virtual long getLong(System.String key)
		{
			System.Object o = get_Renamed(key);
			try
			{
				if (o is double)
				{
					return (long) (double) o;
				}
				if (!(o is bool))
				{
					return System.Convert.ToInt64(o, CultureInfo.InvariantCulture);
				}
			}
			catch (System.Exception)
			{
			}
			throw new JSONException("JSONObject[" + quote(key) + "] is not a number.");
		}
		
		/// <summary>Get the JSONArray value associated with a key.</summary>
		/// <exception cref="JSONException">If the key is missing or the value is not a JSONArray.
		/// </exception>
		public virtual JSONArray getJSONArray(System.String key)
		{
			System.Object o = get_Renamed(key);
			if (o is JSONArray)
			{
				return (JSONArray) o;
			}
			throw new JSONException("JSONObject[" + quote(key) + "] is not a JSONArray.");
		}
		
		/// <summary>Get the string associated with a key, or an empty string if there is none.</summary>
		public virtual System.String optString(System.String key)
		{
			System.Object o = key == null?null:myHashMap[key];
			return o != null?o.ToString():"";
		}
		
		/// <summary>Put a key/value pair in the JSONObject. A null value removes the key.</summary>
		/// <param name="value_Renamed">A Boolean, Double, Integer, JSONArray, JSONObject, Long, String, or JSONObject.NULL.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the key is null or the value is a non-finite number.
		/// </exception>
		public virtual JSONObject put(System.String key, System.Object value_Renamed)
		{
			if (key == null)
			{
				throw new JSONException("Null key.");
			}
			if (value_Renamed == null)
			{
				myHashMap.Remove(key);
			}
			else
			{
				testValidity(value_Renamed);
				myHashMap[key] = value_Renamed;
			}
			return this;
		}
		
		/// <summary>Throw an exception if the object is a NaN or infinite number.</summary>
		/// <exception cref="JSONException">If o is a non-finite number.
		/// </exception>
		public static void  testValidity(System.Object o)
		{
			if ((o is double || o is float) && (System.Double.IsNaN(System.Convert.ToDouble(o)) || System.Double.IsInfinity(System.Convert.ToDouble(o))))
			{
				throw new JSONException("JSON does not allow non-finite numbers.");
			}
		}
		
		/// <summary>Produce a JSON string in double quotes, with backslash escapes where needed.</summary>
		private static System.String quote(System.String s)
		{
			if (s == null)
			{
				return "\"\"";
			}
			StringBuilder sb = new StringBuilder(s.Length + 2);
			sb.Append('"');
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\t': sb.Append("\\t"); break;
					case '\n': sb.Append("\\n"); break;
					case '\f': sb.Append("\\f"); break;
					case '\r': sb.Append("\\r"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int) c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.Append('"').ToString();
		}
		
		/// <summary>Make a JSON text of a value: null and NULL give "null", numbers and booleans their
		/// literal, JSONString its own text, JSONObject and JSONArray their JSON, anything else a quoted string.
		/// </summary>
		/// <exception cref="JSONException">If the value is a non-finite number.
		/// </exception>
		public static System.String valueToString(System.Object value_Renamed)
		{
			if (value_Renamed == null || NULL.Equals(value_Renamed))
			{
				return "null";
			}
			if (value_Renamed is JSONString)
			{
				return ((JSONString) value_Renamed).toJSONString();
			}
			if (value_Renamed is bool)
			{
				return (bool) value_Renamed?"true":"false";
			}
			if (value_Renamed is double || value_Renamed is float)
			{
				testValidity(value_Renamed);
				return ((System.IFormattable) value_Renamed).ToString("R", CultureInfo.InvariantCulture);
			}
			if (value_Renamed is long || value_Renamed is int || value_Renamed is short || value_Renamed is sbyte || value_Renamed is byte)
			{
				return System.Convert.ToString(value_Renamed, CultureInfo.InvariantCulture);
			}
			if (value_Renamed is JSONObject || value_Renamed is JSONArray)
			{
				return value_Renamed.ToString();
			}
			return quote(value_Renamed.ToString());
		}
		
		/// <summary>Make a prettyprinted JSON text of a value; nested objects and arrays are indented.</summary>
		/// <param name="indentFactor">The number of spaces to add to each level of indentation.
		/// </param>
		/// <param name="indent">The indentation of the top level.
		/// </param>
		public static System.String valueToString(System.Object value_Renamed, int indentFactor, int indent)
		{
			if (value_Renamed is JSONObject)
			{
				return ((JSONObject) value_Renamed).toString(indentFactor, indent);
			}
			if (value_Renamed is JSONArray)
			{
				return ((JSONArray) value_Renamed).toString(indentFactor, indent);
			}
			return valueToString(value_Renamed);
		}
		
		/// <summary>Make a compact JSON text of this JSONObject, or null if a value is an invalid number.</summary>
		public override System.String ToString()
		{
			try
			{
				StringBuilder sb = new StringBuilder("{");
				foreach (DictionaryEntry e in myHashMap)
				{
					if (sb.Length > 1)
					{
						sb.Append(',');
					}
					sb.Append(quote((System.String) e.Key)).Append(':').Append(valueToString(e.Value));
				}
				return sb.Append('}').ToString();
			}
			catch (System.Exception)
			{
				return null;
			}
		}
		
		/// <summary>Make a prettyprinted JSON text of this JSONObject, laid out like JSONArray.toString(int, int).</summary>
		internal virtual System.String toString(int indentFactor, int indent)
		{
			if (myHashMap.Count == 0)
			{
				return "{}";
			}
			int newindent = indent + indentFactor;
			StringBuilder sb = new StringBuilder("{");
			foreach (DictionaryEntry e in myHashMap)
			{
				// A single pair stays on the brace's line; several go one per line.
				if (myHashMap.Count > 1)
				{
					sb.Append(sb.Length > 1?",\n":"\n").Append(' ', newindent);
				}
				sb.Append(quote((System.String) e.Key)).Append(": ").Append(valueToString(e.Value, indentFactor, newindent));
			}
			if (myHashMap.Count > 1)
			{
				sb.Append('\n').Append(' ', indent);
			}
			return sb.Append('}').ToString();
		}
		
		/// <summary>Write the contents of the JSONObject as compact JSON text to a stream.</summary>
		/// <returns>The writer.
		/// </returns>
		/// <exception cref="JSONException">On an I/O failure (wrapping it) or an invalid number.
		/// </exception>
		public virtual System.IO.StreamWriter write(System.IO.StreamWriter writer)
		{
			try
			{
				bool b = false;
				writer.Write('{');
				foreach (DictionaryEntry e in myHashMap)
				{
					if (b)
					{
						writer.Write(',');
					}
					writer.Write(quote((System.String) e.Key));
					writer.Write(':');
					if (e.Value is JSONObject)
					{
						((JSONObject) e.Value).write(writer);
					}
					else if (e.Value is JSONArray)
					{
						((JSONArray) e.Value).write(writer);
					}
					else
					{
						writer.Write(valueToString(e.Value));
					}
					b = true;
				}
				writer.Write('}');
				return writer;
			}
			catch (System.IO.IOException e)
			{
				throw new JSONException(e);
			}
		}
	}
}
