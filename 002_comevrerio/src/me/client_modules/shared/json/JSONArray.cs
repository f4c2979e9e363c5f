using System;
using System.Collections;
using System.Text;

namespace com.evrerio.me.client_modules.shared.json
{
	/// <summary>A JSONArray is an ordered sequence of values. Its external text form is a string wrapped in square brackets with commas separating the values. The internal form is an object having <code>get</code> and <code>opt</code> methods for accessing the values by index, and <code>put</code> methods for adding or replacing values. The values can be any of these types: <code>Boolean</code>, <code>JSONArray</code>, <code>JSONObject</code>, <code>Number</code>, or <code>String</code>.
	///
	/// <p>The <code>put</code> methods add or replace values in an object. For example,
	/// 
	/// <pre>
	/// myArray.put(0, 314.16);</pre>
	///
	/// puts the value 314.16 into myArray at element 0.</p>
	/// </summary>
	public class JSONArray
	{
		/// <summary>Construct an empty JSONArray.</summary>
		public JSONArray()
		{
			// Synchronized wrapper, so each single list call is locked. The 10 is only the initial
			// capacity.
			myArrayList = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		}
		
		/// <summary>Construct a JSONArray from a JSONTokener.</summary>
		/// <param name="x">A JSONTokener
		/// </param>
		/// <exception cref="JSONException">If there is a syntax error.
		/// </exception>
		public JSONArray(JSONTokener x) : this()
		{
			// Parsing rules: a leading '[' is required, and "[]" gives an empty array. A ',' or
			// ';' separates values. A separator followed directly by ']' ends the array without
			// adding an element.
			if (x.nextClean() != '[')
			{
				throw x.syntaxError("A JSONArray text must start with '['");
			}
			if (x.nextClean() == ']')
			{
				return ;
			}
			x.back();
            for (; ; )
            {
                // A separator where a value is expected stores a plain null. Example: "[1,,2]"
                // parses to 1, null, 2, and "[,1]" parses to null, 1.
                if (x.nextClean() == ',')
                {
                    // The comma is pushed back so the switch below consumes it as the separator.
                    x.back();
                    myArrayList.Add(null);
                }
                else
                {
                    x.back();
                    myArrayList.Add(x.nextValue());
                }

                switch (x.nextClean())
                {
                    case ',':
                    case ';':
                        // A trailing separator is allowed: "[1,]" gives a single element.
                        if (x.nextClean() == ']')
                        {
                            return;
                        }
                        x.back();
                        break;

                    case ']':
                        return;

                    default:
                        throw x.syntaxError("Expected a ',' or ']'");

                }
            }
		}
		
		/// <summary>Construct a JSONArray from a source JSON text.</summary>
		/// <param name="string_Renamed">A string that begins with <code>[</code>&nbsp;<small>(left bracket)</small>
		/// and ends with <code>]</code>&nbsp;<small>(right bracket)</small>.
		/// </param>
		/// <exception cref="JSONException">If there is a syntax error.
		/// </exception>
		public JSONArray(System.String string_Renamed):this(new JSONTokener(string_Renamed))
		{
		}
		
		/// <summary>Construct a JSONArray from a Collection.</summary>
		/// <param name="collection">A Collection.
		/// </param>
		public JSONArray(System.Collections.ArrayList collection)
		{
			// A null collection gives an empty array. Otherwise the element references are copied,
			// not the elements themselves.
			if (collection == null)
			{
				myArrayList = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			}
			else
			{
				int collectionSize = collection.Count;
				myArrayList = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(collectionSize));
				for (int n = 0; n < collectionSize; n++)
				{
					myArrayList.Add(collection[n]);
				}
			}
		}
		
		/// <summary>Get the object value associated with an index.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>An object value.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index.
		/// </exception>
		public virtual System.Object get_Renamed(int index)
		{
			// An index out of range and a stored null both end in the same "not found" exception.
			System.Object object_Renamed = opt(index);
			if (object_Renamed == null)
			{
				throw new JSONException("JSONArray[" + index + "] not found.");
			}
			return object_Renamed;
		}
		
		/// <summary>Get the boolean value associated with an index.
		/// The string values "true" and "false" are converted to boolean.
		/// 
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>The truth.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index or if the
		/// value is not convertable to boolean.
		/// </exception>
		public virtual bool getBoolean(int index)
		{
			System.Object object_Renamed = get_Renamed(index);
			// Accepts a boxed bool or the strings "true" and "false" in any case. Anything else,
			// such as the number 1, throws.
			if (object_Renamed.Equals(false) || (object_Renamed is System.String && ((System.String) object_Renamed).ToUpper().Equals("false".ToUpper())))
			{
				return false;
			}
			else if (object_Renamed.Equals(true) || (object_Renamed is System.String && ((System.String) object_Renamed).ToUpper().Equals("true".ToUpper())))
			{
				return true;
			}
			throw new JSONException("JSONArray[" + index + "] is not a Boolean.");
		}
		
		/// <summary>Get the double value associated with an index.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>The value.
		/// </returns>
		/// <exception cref="JSONException">If the key is not found or if the value cannot
		/// be converted to a number.
		/// </exception>
		public virtual double getDouble(int index)
		{
			System.Object object_Renamed = get_Renamed(index);
			try
			{
				// Works on the value's text, so the string "3.5" and the double 3.5 both succeed.
				// Double.Parse reads the text with the current culture's number format.
				return System.Double.Parse(object_Renamed.ToString());
			}
			catch (System.Exception e)
			{
				throw new JSONException("JSONArray[" + index + "] is not a number.");
			}
		}
		
		/// <summary>Get the int value associated with an index.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>The value.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index or if the
		/// value is not a number and cannot be converted to a number.
		/// </exception>
		public virtual int getInt(int index)
		{
			System.Object object_Renamed = get_Renamed(index);
			// The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
			return (int)(getDouble(index));
		}
		
		/// <summary>Get the JSONArray associated with an index.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A JSONArray value.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index. or if the
		/// value is not a JSONArray
		/// </exception>
		public virtual JSONArray getJSONArray(int index)
		{
			System.Object object_Renamed = get_Renamed(index);
			if (object_Renamed is JSONArray)
			{
				return (JSONArray) object_Renamed;
			}
			throw new JSONException("JSONArray[" + index + "] is not a JSONArray.");
		}
		
		/// <summary>Get the JSONObject associated with an index.</summary>
		/// <param name="index">subscript
		/// </param>
		/// <returns>A JSONObject value.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index or if the
		/// value is not a JSONObject
		/// </exception>
		public virtual JSONObject getJSONObject(int index)
		{
			System.Object object_Renamed = get_Renamed(index);
			if (object_Renamed is JSONObject)
			{
				return (JSONObject) object_Renamed;
			}
			throw new JSONException("JSONArray[" + index + "] is not a JSONObject.");
		}
		
		/// <summary>Get the long value associated with an index.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>The value.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index or if the
		/// value is not a number and cannot be converted to a number.
		/// </exception>
		public virtual long getLong(int index)
		{
			System.Object object_Renamed = get_Renamed(index);
			// Truncates toward zero like getInt.
			return (long) getDouble(index);
		}
		
		/// <summary>Get the string associated with an index.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A string value.
		/// </returns>
		/// <exception cref="JSONException">If there is no value for the index.
		/// </exception>
		public virtual System.String getString(int index)
		{
			// Any non-null value is returned through ToString, so the number 5 comes back as "5".
			return get_Renamed(index).ToString();
		}
		
		/// <summary>Determine if the value is null.</summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>true if the value at the index is null, or if there is no value.
		/// </returns>
		public virtual bool isNull(int index)
		{
			return JSONObject.NULL.Equals(opt(index));
		}
		
		/// <summary>Make a string from the contents of this JSONArray. The 
		/// <code>separator</code> string is inserted between each element. Warning: This method assumes that the data structure is acyclical.
		/// </summary>
		/// <param name="separator">A string that will be inserted between the elements.
		/// </param>
		/// <returns>a string.
		/// </returns>
		/// <exception cref="JSONException">If the array contains an invalid number.
		/// </exception>
		public virtual System.String join(System.String separator)
		{
			int len = length();
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The separator goes before every element except the first. Each element is rendered
            // through JSONObject.valueToString.
            for (int i = 0; i < len; i++) {
                if (i > 0)
                {
                    sb.Append(separator);
                }
                sb.Append(JSONObject.valueToString(myArrayList[i]));
            }
			return sb.ToString();
		}
		
		/// <summary>Get the number of elements in the JSONArray, included nulls. </summary>
		/// <returns> The length (or size).
		/// </returns>
		public virtual int length()
		{
			return myArrayList.Count;
		}
		
		/// <summary>Get the object value associated with an index. If there is no object at the index or an element at the specified index is null or the index is out of bounds, then you will get null.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>An object value, or null.
		/// </returns>
		public virtual System.Object opt(int index)
		{
			// Never throws. A negative or too large index simply yields null.
			if (index < 0 || index >= length())
			{
				return null;
			}
			else
			{
				return myArrayList[index];
			}
		}
		
		/// <summary>Get the boolean value associated with an index.
		/// Returns false if there is no value at that
		/// index, or if the value is not Boolean.true nor the string "true".
		/// 
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A boolean value.
		/// </returns>
		public virtual bool optBoolean(int index)
		{
			return optBoolean(index, false);
		}
		
		/// <summary>Get the boolean value associated with an index.
		/// Returns the defaultValue if there is no value at that
		/// index or if it is not a Boolean or the String "true" or "false" (case insensitive).
		/// 
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <param name="defaultValue">A boolean default.
		/// </param>
		/// <returns>A boolean value.
		/// </returns>
		public virtual bool optBoolean(int index, bool defaultValue)
		{
			// Any exception from getBoolean, including a missing index, turns into the default.
			try
			{
				return getBoolean(index);
			}
			catch (System.Exception e)
			{
				return defaultValue;
			}
		}
		
		/// <summary>Get the double value associated with an index. NaN is returned if there is no value for the index, or if the value is not a number and cannot be converted to a number.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A double value, or NaN if not convertable.
		/// </returns>
		public virtual double optDouble(int index)
		{
			return optDouble(index, System.Double.NaN);
		}
		
		
		/// <summary>Get the double value associated with an index. The defaultValue is returned if there is no value for the index, or if the value is not a number and cannot be converted to a number.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		///    <param name="defaultValue">A default value.
		/// 
		/// </param>
		/// <returns>A double value.
		/// </returns>
		public virtual double optDouble(int index, double defaultValue)
		{
			// Any parse or lookup failure turns into the default, NaN when called without one.
			try
			{
				return getDouble(index);
			}
			catch (System.Exception e)
			{
				return defaultValue;
			}
		}
		
		/// <summary>Get the int value associated with an index. Zero is returned if there is no value for the index, or if the value is not a number and cannot be converted to a number.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>An int value.
		/// </returns>
		public virtual int optInt(int index)
		{
			return optInt(index, 0);
		}
		
		/// <summary>Get the int value associated with an index. The defaultValue is returned if there is no value for the index, or if the value is not a number and cannot be converted to a number.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		///    <param name="defaultValue">An int default.
		/// 
		/// </param>
		/// <returns>An int value.
		/// </returns>
		public virtual int optInt(int index, int defaultValue)
		{
			try
			{
				// Missing or non-numeric values give the default. Numbers are still truncated, not
				// rounded.
				return getInt(index);
			}
			catch (System.Exception e)
			{
				return defaultValue;
			}
		}
		
		/// <summary>Get the JSONArray associated with an index. </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A JSONArray value, or null if the index has no value,
		/// or if the value is not a JSONArray.
		/// </returns>
		public virtual JSONArray optJSONArray(int index)
		{
			System.Object o = opt(index);
			return o is JSONArray ? (JSONArray) o : null;
		}
		
		/// <summary>Get the JSONObject associated with an index. Null is returned if the key is not found, or null if the index has no value, or if the value is not a JSONObject.
		/// </summary>
		/// <param name="index">subscript
		/// </param>
		/// <returns>A JSONObject value.
		/// </returns>
		public virtual JSONObject optJSONObject(int index)
		{
			System.Object o = opt(index);
			return o is JSONObject ? (JSONObject) o : null;
		}
		
		/// <summary>Get the long value associated with an index. Zero is returned if there is no value for the index, or if the value is not a number and cannot be converted to a number.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A long value.
		/// </returns>
		public virtual long optLong(int index)
		{
			return optLong(index, 0);
		}
		
		/// <summary>Get the long value associated with an index. The defaultValue is returned if there is no value for the index, or if the value is not a number and cannot be converted to a number.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		///     <param name="defaultValue">A long default.
		///
		/// </param>
		/// <returns>A long value.
		/// </returns>
		public virtual long optLong(int index, long defaultValue)
		{
			// Missing or non-numeric values give the default. Numbers are truncated as in getLong.
			try
			{
				return getLong(index);
			}
			catch (System.Exception e)
			{
				return defaultValue;
			}
		}
		
		/// <summary>Get the string associated with an index. An empty string is returned if there is no value at the index. If the value is not a string and is not null, then it is coarced to a string.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		/// <returns>A String value.
		/// </returns>
		public virtual System.String optString(int index)
		{
			return optString(index, "");
		}
		
		/// <summary>Get the string associated with an index. The defaultValue is returned if the key is not found, or if the value is not a string and is not null, then it is coarced to a string.
		/// </summary>
		/// <param name="index">The index must be between 0 and length() - 1.
		/// </param>
		///    <param name="defaultValue">The default.
		/// 
		/// </param>
		/// <returns>mixed.
		/// </returns>
		public virtual System.String optString(int index, System.String defaultValue)
		{
			System.Object object_Renamed = opt(index);
			// A stored null counts as missing and gives the default. Any other value is turned
			// into text.
			return object_Renamed != null?object_Renamed.ToString():defaultValue;
		}
		
		/// <summary>Append a boolean value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">A boolean value.
		/// </param>
		/// <returns>this.
		/// </returns>
		public virtual JSONArray put(bool value_Renamed)
		{
            // Boxes the bool and appends it through put(object).
            put((System.Object) ((value_Renamed == true)?true:false));
			return this;
		}
		
		/// <summary>Append a Collection value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">A Collection value.
		/// </param>
		/// <returns>this.
		/// </returns>
		public virtual JSONArray put(System.Collections.ArrayList value_Renamed)
		{
			// Wraps the list in a new JSONArray, copying its element references, and appends that
			// as one element.
			put(new JSONArray(value_Renamed));
			return this;
		}
		
		/// <summary>Append a double value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">A double value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException"> if the value is not finite.
		/// </exception>
		public virtual JSONArray put(double value_Renamed)
		{
			double d = (double) value_Renamed;
			// A non-finite value is rejected here before anything is appended.
			JSONObject.testValidity(d);
			put((System.Object) d);
			return this;
		}
		
		/// <summary>Append an int value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">An int value.
		/// </param>
		/// <returns>this.
		/// </returns>
		public virtual JSONArray put(int value_Renamed)
		{
			put((System.Object) value_Renamed);
			return this;
		}
		
		/// <summary>Append an long value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">A long value.
		/// </param>
		/// <returns>this.
		/// </returns>
		public virtual JSONArray put(long value_Renamed)
		{
			put((System.Object) value_Renamed);
			return this;
		}
		
		/// <summary>Append an object value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">A Map value.
		/// </param>
		/// <returns>this.
		/// </returns>
		public virtual JSONArray put(System.Collections.Hashtable value_Renamed)
		{
			// The table is wrapped in a new JSONObject, which is appended as one element.
			put(new JSONObject(value_Renamed));
			return this;
		}
		
		/// <summary>Append an object value. This increases the array's length by one.
		/// </summary>
		/// <param name="value_Renamed">An object value.  The value should be a
		/// Boolean, Double, Integer, JSONArray, JSONObject, Long, or String, or the JSONObject.NULL object.
		/// </param>
		/// <returns>this.
		/// </returns>
		public virtual JSONArray put(System.Object value_Renamed)
		{
			// Appends as given. This overload does not call testValidity itself.
			myArrayList.Add(value_Renamed);
			return this;
		}
		
		/// <summary>Put or replace a boolean value in the JSONArray. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.</summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">A boolean value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative.
		/// </exception>
		public virtual JSONArray put(int index, bool value_Renamed)
		{
            put(index, (System.Object) ((value_Renamed == true)?true:false));
			return this;
		}
		
		/// <summary>Put or replace a Collection value in the JSONArray. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.</summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">A Collection value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative or if the the value is
		/// an invalid number.
		/// </exception>
		public virtual JSONArray put(int index, System.Collections.ArrayList value_Renamed)
		{
			put(index, new JSONArray(value_Renamed));
			return this;
		}
		
		/// <summary>Put or replace a double value. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.</summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">A double value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative or if the the value is
		/// an invalid number.
		/// </exception>
		public virtual JSONArray put(int index, double value_Renamed)
		{
			put(index, (System.Object) value_Renamed);
			return this;
		}
		
		/// <summary>Put or replace an int value. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.</summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">An int value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative.
		/// </exception>
		public virtual JSONArray put(int index, int value_Renamed)
		{
			put(index, (System.Object) value_Renamed);
			return this;
		}
		
		/// <summary>Put or replace a long value. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.</summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">A long value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative.
		/// </exception>
		public virtual JSONArray put(int index, long value_Renamed)
		{
			put(index, (System.Object) value_Renamed);
			return this;
		}
		
		/// <summary>
        /// Put or replace an object value in the JSONArray. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.
        /// </summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">The Map value.
		/// </param>
		/// <returns>this.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative or if the the value is
		/// an invalid number.
		/// </exception>
        public virtual JSONArray put(int index, System.Collections.Hashtable value_Renamed)
		{
			put(index, new JSONObject(value_Renamed));
			return this;
		}
		
		/// <summary>Put or replace an object value in the JSONArray. If the index is greater than the length of the JSONArray, then null elements will be added as necessary to pad it out.</summary>
		/// <param name="index">The subscript.
		/// </param>
		/// <param name="value_Renamed">The value to put into the array. The value should be a Boolean, Double, Integer, JSONArray, JSONObject, Long, or String, or the JSONObject.NULL object.
		/// </param>
		/// <returns>This.
		/// </returns>
		/// <exception cref="JSONException">If the index is negative or if the the value is
		/// an invalid number.
		/// </exception>
		public virtual JSONArray put(int index, System.Object value_Renamed)
		{
			// Validation runs before any padding, so a rejected value leaves the array unchanged.
			JSONObject.testValidity(value_Renamed);
			// Negative indexes are reported with the same "not found" message as a missing value.
			if (index < 0)
			{
				throw new JSONException("JSONArray[" + index + "] not found.");
			}
			if (index < length())
			{
				myArrayList[index] = value_Renamed;
			}
			else
			{
				// Pads with JSONObject.NULL, not plain null. Example: at length 2, put(5, x) adds
				// NULL at 2, 3 and 4, then x at 5, leaving length 6.
				while (index != length())
				{
					put(JSONObject.NULL);
				}
				put(value_Renamed);
			}
			return this;
		}
		
		/// <summary>Produce a JSONObject by combining a JSONArray of names with the values of this JSONArray. </summary>
		/// <param name="names">A JSONArray containing a list of key strings. These will be paired with the values.
		/// </param>
		/// <returns>A JSONObject, or null if there are no names or if this JSONArray has no values.
		/// </returns>
		/// <exception cref="JSONException">If any of the names are null.
		/// </exception>
		public virtual JSONObject toJSONObject(JSONArray names)
		{
			// Pairing is by position. Values beyond the number of names are ignored.
			if (names == null || names.length() == 0 || length() == 0)
			{
				return null;
			}
			JSONObject jo = new JSONObject();
			for (int i = 0; i < names.length(); i += 1)
			{
				// Names past this array's end are paired with null from opt.
				jo.put(names.getString(i), this.opt(i));
			}
			return jo;
		}
		
		/// <summary>Make a JSON text of this JSONArray. For compactness, no unnecessary whitespace is added. If it is not possible to produce a syntactically correct JSON text then null will be returned instead. This could occur if the array contains an invalid number.
		/// 
		/// <p>Warning: This method assumes that the data structure is acyclical.</p>
		/// </summary>
		/// <returns>a printable, displayable, transmittable
		/// representation of the array.
		/// </returns>
        public override System.String ToString()
		{
			try
			{
				// Any exception while building the text, such as an invalid number, makes the
				// result null instead of propagating.
				return '[' + join(",") + ']';
			}
			catch (System.Exception e)
			{
				return null;
			}
		}
		
		/// <summary>Make a prettyprinted JSON text of this JSONArray. Warning: This method assumes that the data structure is acyclical.
		/// </summary>
		/// <param name="indentFactor">The number of spaces to add to each level of indentation.
		/// </param>
		/// <returns>a printable, displayable, transmittable
		/// representation of the object, beginning
		/// with <code>[</code>&nbsp;<small>(left bracket)</small> and ending
		/// with <code>]</code>&nbsp;<small>(right bracket)</small>.
		/// </returns>
		/// <exception cref="JSONException"></exception>
		public virtual System.String toString(int indentFactor)
		{
			return toString(indentFactor, 0);
		}
		
		/// <summary>Make a prettyprinted JSON text of this JSONArray.
		/// Warning: This method assumes that the data structure is acyclical.
		/// </summary>
		/// <param name="indentFactor">The number of spaces to add to each level of indentation.
		/// </param>
		/// <param name="indent">The indention of the top level.
		/// </param>
		/// <returns>a printable, displayable, transmittable
		/// representation of the array.
		/// </returns>
		/// <exception cref="JSONException"></exception>
		internal virtual System.String toString(int indentFactor, int indent)
		{
			int len = length();
			if (len == 0)
			{
				// An empty array prints as "[]" whatever the indentation.
				return "[]";
			}
			int i;
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[");
			// A single element stays on the bracket's line with no newline.
			if (len == 1)
			{
				sb.Append(JSONObject.valueToString(myArrayList[0], indentFactor, indent));
			}
			else
			{
				// Each element goes on its own line, indented by indent + indentFactor, and the
				// closing bracket goes back to indent. Example: [1,2] with factor 2 and indent 0
				// gives "[\n  1,\n  2\n]".
				int newindent = indent + indentFactor;
				sb.Append('\n');

                for (i = 0; i < len; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(",\n");
                    }
                    for (int j = 0; j < newindent; j++)
                    {
                        sb.Append(' ');
                    }

                    sb.Append(JSONObject.valueToString(myArrayList[i], indentFactor, newindent));
                }
				sb.Append('\n');
                for (i = 0; i < indent; i++ )
                {
					sb.Append(' ');
				}
			}
			sb.Append(']');
			// Same result as sb.ToString().
			return System.Convert.ToString(sb);
		}
		
		/// <summary>Write the contents of the JSONArray as JSON text to a stream.
		/// </summary>
		/// <returns> The writer.
		/// </returns>
		/// <exception cref="JSONException">
		/// </exception>
		public virtual System.IO.StreamWriter write(System.IO.StreamWriter writer)
		{
			try
			{
				// b is false only before the first element, so commas go between elements.
				bool b = false;
				int len = length();
				writer.Write('[');
				
				for (int i = 0; i < len; i += 1)
				{
					if (b)
					{
						writer.Write(',');
					}
					System.Object v = myArrayList[i];
					// Nested objects and arrays write themselves straight to the writer instead of
					// being built as a string first.
					if (v is JSONObject)
					{
						((JSONObject) v).write(writer);
					}
					else if (v is JSONArray)
					{
						((JSONArray) v).write(writer);
					}
					else
					{
						writer.Write(JSONObject.valueToString(v));
					}
					b = true;
				}
				writer.Write(']');
				return writer;
			}
			catch (System.IO.IOException e)
			{
				// I/O failures surface as JSONException, with the IOException as cause.
				throw new JSONException(e);
			}
		}
		/// <summary>
		/// Each single call on this list is locked, but sequences such as length() followed by
		/// indexing are not one atomic step.
		/// </summary>
		private System.Collections.ArrayList myArrayList; // an array that holds the objects, including arrays and maps etc.
	}
}
