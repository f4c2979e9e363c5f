using System;
using System.Globalization;
using System.Text;

namespace com.evrerio.me.client_modules.shared.json
{
	/// <summary>A JSONTokener takes a source string and extracts characters and tokens from it. It is
	/// used by the JSONObject and JSONArray constructors to parse JSON source strings.
	/// </summary>
	public class JSONTokener
	{
		/// <summary>The index of the next character; it may run one past the end, so back() stays exact.</summary>
		private int index;
		
		/// <summary>The source string being tokenized.</summary>
		private System.String source;
		
		/// <summary>Construct a JSONTokener from a string.</summary>
		/// <param name="s">A source string. Null is read as an empty text.
		/// </param>
		public JSONTokener(System.String s)
		{
			this.index = 0;
			this.source = s == null?"":s;
		}
		
		/// <summary>Back up one character, so the last character read is read again.</summary>
		public virtual void  back()
		{
			if (index > 0)
			{
				index--;
			}
		}
		
		/// <summary>Get the next character, or 0 past the end of the source.</summary>
		private char next()
		{
			char c = index < source.Length?source[index]:(char) 0;
			index++;
			return c;
		}
		
		/// <summary>Get the next character that is not whitespace (or another control character).</summary>
		/// <returns>A character, or 0 if there are no more characters.
		/// </returns>
		public virtual char nextClean()
		{
			for (; ; )
			{
				char c = next();
				if (c == 0 || c > ' ')
				{
					return c;
				}
			}
		}
		
		/// <summary>Return the characters up to the closing quote, resolving the backslash escapes
		/// <code>\b \t \n \f \r \" \' \\ \/</code> and <code>\u</code> with four hex digits.
		/// </summary>
		/// <param name="quote">The quoting character, either <code>"</code> or <code>'</code>; the opening one is already read.
		/// </param>
		/// <exception cref="JSONException">On an unterminated string or a bad escape.
		/// </exception>
		private System.String nextString(char quote)
		{
			StringBuilder sb = new StringBuilder();
			for (; ; )
			{
				// A line break inside a string counts as unterminated, like the end of the text.
				if (index >= source.Length || source[index] == '\n' || source[index] == '\r')
				{
					throw syntaxError("Unterminated string");
				}
				char c = source[index++];
				if (c == quote)
				{
					return sb.ToString();
				}
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				switch (next())
				{
					case 'b': sb.Append('\b'); break;
					case 't': sb.Append('\t'); break;
					case 'n': sb.Append('\n'); break;
					case 'f': sb.Append('\f'); break;
					case 'r': sb.Append('\r'); break;
					case '"': sb.Append('"'); break;
					case '\'': sb.Append('\''); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'u':
						int code;
						if (index + 4 > source.Length || !System.Int32.TryParse(source.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						{
							throw syntaxError("Illegal \\u escape");
						}
						sb.Append((char) code);
						index += 4;
						break;
					default:
						throw syntaxError("Illegal escape");
				}
			}
		}
		
		/// <summary>Get the next value: a String, a boxed bool, a long (or a double if the number has a
		/// fraction, an exponent or does not fit), a JSONArray, a JSONObject or JSONObject.NULL.
		/// </summary>
		/// <returns>An object.
		/// </returns>
		/// <exception cref="JSONException">If the text holds no valid value here.
		/// </exception>
		public virtual System.Object nextValue()
		{
			char c = nextClean();
			switch (c)
			{
				case '"':
				case '\'':
					return nextString(c);
				case '{':
					back();
					return new JSONObject(this);
				case '[':
					back();
					return new JSONArray(this);
			}
			// Anything else is a bare token: it runs up to whitespace, a structural character or the
			// end, and the character that ends it is left for the caller.
			StringBuilder sb = new StringBuilder();
			while (c > ' ' && ",:]}[{;\"'".IndexOf(c) < 0)
			{
				sb.Append(c);
				c = next();
			}
			back();
			System.String token = sb.ToString();
			if (token.Length == 0)
			{
				throw syntaxError("Missing value");
			}
			if (token.Equals("true"))
			{
				return true;
			}
			if (token.Equals("false"))
			{
				return false;
			}
			if (token.Equals("null"))
			{
				return JSONObject.NULL;
			}
			if (token[0] == '-' || (token[0] >= '0' && token[0] <= '9'))
			{
				long l;
				if (System.Int64.TryParse(token, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
				{
					return l;
				}
				double d;
				if (System.Double.TryParse(token, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out d))
				{
					return d;
				}
			}
			throw syntaxError("Unexpected value '" + token + "'");
		}
		
		/// <summary>Make a JSONException to signal a syntax error, naming the position reached.</summary>
		/// <param name="message">The error message.
		/// </param>
		/// <returns>A JSONException object, suitable for throwing.
		/// </returns>
		public virtual JSONException syntaxError(System.String message)
		{
			return new JSONException(message + " at character " + index);
		}
	}
}
