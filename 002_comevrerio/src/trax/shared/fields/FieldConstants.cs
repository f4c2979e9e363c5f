/*
 * Defines field type codes and key numbers for three key spaces (plain, meta and dashboard fields)
 * and keeps one type table per space, indexed by key. The constructor sizes the tables from the
 * maximum keys and then fills them through the virtual initFields, which subclasses override to
 * add keys. Lookups read the tables, and static helpers test for or extract the deleted field and
 * the immutable coordinate fields of a field list.
 */
using System;

namespace com.evrerio.trax.shared.fields
{

	using com.evrerio.trax.shared.threadpool;

	public class FieldConstants : FieldConstantProvider
	{
		//FIELDS: keys 0 upto MAX_FIELD_KEY_BASE
		//please remember that if you add a key here, also increase MAX_FIELD_KEY_BASE
		public static readonly short MAX_FIELD_KEY_BASE = 9;
		
		// dates expecting UTC/GMT Times
		//NOTE: GMT = UTC+0
		public const sbyte FIELD_TYPE_STRING = 0;
		/// <summary>
		/// Type codes are the values stored in the tables; a table slot that initFields never
		/// writes keeps 0, which is FIELD_TYPE_STRING.
		/// </summary>
		public const sbyte FIELD_TYPE_INT = 1;
		public const sbyte FIELD_TYPE_DOUBLE = 2;
		public const sbyte FIELD_TYPE_DATE = 3;
		public const sbyte FIELD_TYPE_BYTES = 4;
		public const sbyte FIELD_TYPE_BYTE = 5;
		public const sbyte FIELD_TYPE_SHORT = 6;
		public const sbyte FIELD_TYPE_LONG = 7;
		public const sbyte FIELD_TYPE_FLOAT = 8;
		public const sbyte FIELD_TYPE_BOOLEAN = 9;
		//NULL is a special type (allows you to remove fields by setting something to null).
		public const sbyte FIELD_TYPE_NULL = 10;
		public const sbyte FIELD_TYPE_SHORTS = 11;
		public const sbyte FIELD_TYPE_LINKED = 12;

		/// <summary>
		/// Keys 4 and 5 get no entry in initFields, so getType reports FIELD_TYPE_STRING for them.
		/// </summary>
		public const short FIELD_KEY_LATITUDE = 0;
		public const short FIELD_KEY_LONGITUDE = 1;
		public const short FIELD_KEY_CHANGED = 2;
		public const short FIELD_KEY_DELETED = 3;
		
		public const short FIELD_KEY_RESERVED_3 = 6;
		public const short FIELD_KEY_RESERVED_4 = 7;
		public const short FIELD_KEY_RESERVED_5 = 8;
		public const short FIELD_KEY_RESERVED_6 = 9;

		public const short FIELD_KEY_ORIGINAL_ITEM_WITH_CONTENT_CONTENT = 5;

		//Transient field, only existent during triggering of "my proximity channel items".
		public const short FIELD_KEY_PROXIMITY_DISTANCE_THAT_TRIGGERED_ITEM = 4;

		//METAFIELDS: keys 0 upto MAX_META_FIELD_KEY_BASE
		//please remember that if you add a key here, also increase MAX_META_FIELD_KEY_BASE
		public static readonly short MAX_META_FIELD_KEY_BASE = 3;

		/// <summary>
		/// Meta key 0 is never assigned and reads as FIELD_TYPE_STRING.
		/// </summary>
		public const short META_FIELD_KEY_GEOGRAPHICAL_SCOPE = 1;
		public const short META_FIELD_KEY_DELETE_CHANNEL_ITEMS_LAST_UPDATED_BEFORE_TRANS_ID = 2;
		public const short META_FIELD_KEY_DELETED = 3;

		//DASHBOARD FIELDS: keys 0 upto MAX_DASHBOARD_FIELD_KEY_BASE
		//please remember that if you add a key here, also increase MAX_DASHBOARD_FIELD_KEY_BASE
		public static readonly short MAX_DASHBOARD_FIELD_KEY_BASE = 6;
		/// <summary>
		/// Dashboard keys 0, 3 and 6 get no type here, so they read as FIELD_TYPE_STRING;
		/// subclasses add keys above MAX_DASHBOARD_FIELD_KEY_BASE.
		/// </summary>
		public const short DAHSBOARD_FIELD_KEY_PERMISSIONS = 1;
		public const short DAHSBOARD_FIELD_KEY_PERSONAL_SERVICES = 2;
		public const short DAHSBOARD_FIELD_KEY_BUDDY_FINDER_BUDDIES = 4;
		public const short DAHSBOARD_FIELD_KEY_BUDDY_FINDER_NOTIFICATION = 5;
		public const short DAHSBOARD_FIELD_KEY_NONCE = 6;

		/// <summary>
		/// A negative sentinel lies outside every table, so doesKeyFitToType returns false for it.
		/// </summary>
		public const short SYMBOL_FIELD_KEY_END_OF_LIST = -1;

		public const string dateFormat = "yyyyMMdd_HH:mm:ss.SSSZ"; // 20080926_11:17:23.224+01:00
		// if Zulu time is wanted, replace Z with X
		//example: "yyyyMMdd_HH:mm:ss.SSSX"

		public static short MAX_RESERVED_KEY_IN_ANY_FIELD_LIST = 1024;

		/// <summary>
		/// Built on the first read of Instance with the base maxima, so its tables have 10, 4 and 7
		/// entries.
		/// </summary>
		private static FieldConstants instance;
		public static FieldConstants Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new FieldConstants((int) MAX_FIELD_KEY_BASE, (int) MAX_META_FIELD_KEY_BASE, (int) MAX_DASHBOARD_FIELD_KEY_BASE);
				}
				return instance;
			}
		}

		protected internal sbyte[] types;
		protected internal sbyte[] metaTypes;
		protected internal sbyte[] dashboardTypes;
		
		protected internal FieldConstants()
		{
		}

		/// <param name="maxKey">
		/// i.e. MAX_FIELD_KEY_BASE </param>
		protected internal FieldConstants(int maxKey, int maxMetaKey, int maxDashboardKey)
		{
			// initFields is virtual, so a subclass override runs here after the arrays exist; the
			// override has to call base.initFields to keep the base entries.
			initArrays(maxKey, maxMetaKey, maxDashboardKey);
			initFields();
		}
		
		/// <summary>
		/// Each table gets max + 1 slots so the maximum key itself is a valid index; a maximum of 9
		/// gives indices 0 to 9.
		/// </summary>
		protected internal virtual void initArrays(int maxKey, int maxMetaKey, int maxDashboardKey)
		{
			types = new sbyte[maxKey + 1];
			metaTypes = new sbyte[maxMetaKey + 1];
			dashboardTypes = new sbyte[maxDashboardKey + 1];
		}

		protected internal virtual void initFields()
		{
			//override me :)
			
			types[FIELD_KEY_LATITUDE] = FIELD_TYPE_DOUBLE;
			types[FIELD_KEY_LONGITUDE] = FIELD_TYPE_DOUBLE;
			types[FIELD_KEY_CHANGED] = FIELD_TYPE_BYTE;
			types[FIELD_KEY_DELETED] = FIELD_TYPE_INT;//deprecated
			types[FIELD_KEY_RESERVED_3] = FIELD_TYPE_NULL;
			types[FIELD_KEY_RESERVED_4] = FIELD_TYPE_NULL;
			types[FIELD_KEY_RESERVED_5] = FIELD_TYPE_NULL;
			types[FIELD_KEY_RESERVED_6] = FIELD_TYPE_NULL;
			
			metaTypes[META_FIELD_KEY_GEOGRAPHICAL_SCOPE] = FIELD_TYPE_BYTE;
			metaTypes[META_FIELD_KEY_DELETED] = FIELD_TYPE_BOOLEAN;
			metaTypes[META_FIELD_KEY_DELETE_CHANNEL_ITEMS_LAST_UPDATED_BEFORE_TRANS_ID] = FIELD_TYPE_INT;
			
			dashboardTypes[DAHSBOARD_FIELD_KEY_PERMISSIONS] = FIELD_TYPE_STRING;
			dashboardTypes[DAHSBOARD_FIELD_KEY_PERSONAL_SERVICES] = FIELD_TYPE_BYTES;
			dashboardTypes[DAHSBOARD_FIELD_KEY_BUDDY_FINDER_BUDDIES] = FIELD_TYPE_LINKED;
			dashboardTypes[DAHSBOARD_FIELD_KEY_BUDDY_FINDER_NOTIFICATION] = FIELD_TYPE_BYTE;
		}

		public virtual sbyte getType(short key)
		{
			string message;
			try
			{
				// A key outside the table, including a negative one, is caught and rethrown with a
				// message giving the key and the table size.
				return types[key];
			}
            catch (IndexOutOfRangeException)
			{
				message = "Access to CHANNEL_TYPES index " + key + "; CHANNEL_TYPES size is " + types.Length;
			}
			throw new IndexOutOfRangeException(message);
		}

		public virtual sbyte getMetaType(short key)
		{
			string message;
			try
			{
				return metaTypes[key];
			}
            catch (IndexOutOfRangeException)
			{
				message = "Access to META_CHANNEL_TYPES index " + key + "; META_CHANNEL_TYPES size is " + metaTypes.Length;
			}
			throw new IndexOutOfRangeException(message);
		}

        public virtual sbyte getDashboardType(short key)
		{
			// Unlike getType and getMetaType, an out-of-range key here throws without the extra
			// message.
			return dashboardTypes[key];
		}

		/// <summary>
		/// The three tables are tried in turn and any match wins, because the same number can be a
		/// key in each space. For key 1 and FIELD_TYPE_BYTE, types[1] is DOUBLE, then metaTypes[1]
		/// is BYTE, so the result is true. A key beyond all tables gives false.
		/// </summary>
		public virtual bool doesKeyFitToType(short key, sbyte type)
		{
			//this method does not throw exceptions
			bool doesFit = false;
			if (key < 0)
			{
				return doesFit;
			}
			if (key <= types.Length - 1)
			{
				doesFit = (types[key] == type);
			}
			if (!doesFit && key <= metaTypes.Length - 1)
			{
				doesFit = (metaTypes[key] == type);
			}
			if (!doesFit && key <= dashboardTypes.Length - 1)
			{
				doesFit = (dashboardTypes[key] == type);
			}
			return doesFit;
		}

		public static bool isImmutableChannelItemField(short channelItemKey)
		{
			// Only keys below FIELD_KEY_CHANGED count, which for non-negative keys means latitude
			// and longitude.
			return channelItemKey < FieldConstants.FIELD_KEY_CHANGED;
		}
		/// <summary>
		/// Each immutable target field is overwritten in place by the source field with the same
		/// key when the source has one; other fields stay as they are.
		/// </summary>
		public static void replaceImmutableChannelItemFieldsOfSourceInTarget(FieldList src, Field[] trgFields)
		{
			//No break here for a reason: DB responses with multiple items!
			for (int i = trgFields.Length, j = 0; j < i; j++)
			{
				if (isImmutableChannelItemField(trgFields[j].Key))
				{
					Field srcField = src.findField(trgFields[j].Key);
					if (srcField != null)
					{
						trgFields[j] = srcField;
					}
				}
			}
		}

		/// <summary>
		/// Counts first so the result array fits exactly; when there are none it returns the shared
		/// ReusableObjects.fieldArrayDummy rather than a fresh array.
		/// </summary>
		public static Field[] findImmutableChannelItemFields(Field[] srcFields)
		{
			int len = srcFields.Length;
			int count = 0;
			int i;
			for (i = 0; i < len; i++)
			{
				if (isImmutableChannelItemField(srcFields[i].Key))
				{
					count++;
				}
			}
			if (count == 0)
			{
				return ReusableObjects.fieldArrayDummy;
			}
			Field[] result = new Field[count];
			int position = 0;
			for (int j = 0; j < len; j++)
			{
				Field f = srcFields[j];
				if (isImmutableChannelItemField(f.Key))
				{
					result[position++] = f;
				}
			}
			return result;
		}

		/// <summary>
		/// A deleted field typed NULL counts as nulled; one with any other type counts as a true
		/// deletion.
		/// </summary>
		public static bool isNulledDeletedField(Field f)
		{
			return isDeletedField(f) && isNulledField(f);
		}

		public static bool isTrueDeletedField(Field f)
		{
			return isDeletedField(f) && !isNulledField(f);
		}

		public static bool isNulledField(Field f)
		{
			return f.FieldType == FieldConstants.FIELD_TYPE_NULL;
		}

		public static bool isDeletedField(Field f)
		{
			return f.Key == FieldConstants.FIELD_KEY_DELETED;
		}

		/// <summary>
		/// Both contains helpers look up FIELD_KEY_DELETED through findField and return the field
		/// itself, or null when it is absent or of the other kind.
		/// </summary>
		public static Field containsNulledDeletedField(FieldList fl)
		{
			Field res = containsDeletedField(fl);
			Field f = res;
			if (res != null && isNulledField(f))
			{
				return f;
			}
			return null;
		}

		/// <summary> TRUE as in NOT NULL</summary>
		public static Field containsTrueDeletedField(FieldList fl)
		{
			Field res = containsDeletedField(fl);
			Field f = res;
			if (res == null || isNulledField(f))
			{
				return null;
			}
			return f;
		}

		public static Field containsDeletedField(FieldList fl)
		{
			return fl.findField(FieldConstants.FIELD_KEY_DELETED);
		}

		/// <summary>
		/// Debug helpers that print each table slot to standard output.
		/// </summary>
		public virtual void echoTypes()
		{
			for (int i = 0; i < types.Length; i++)
			{
				System.Console.Out.WriteLine("types[" + i + "] = " + types[i]);
			}
		}

		public virtual void echoMetaTypes()
		{
			for (int i = 0; i < metaTypes.Length; i++)
			{
				System.Console.Out.WriteLine("metaTypes[" + i + "] = " + metaTypes[i]);
			}
		}
	}
}
