/*
 * Type-safe enumeration of field keys: each instance carries a string id, a value-type code and an
 * ordinal. The private constructor links every new instance onto a static doubly linked list in
 * creation order. The static first, last and size methods and the instance prev and next methods
 * walk that list; e.g. first() gives FIELD_KEY_LATITUDE and its next() gives FIELD_KEY_LONGITUDE.
 */
namespace com.evrerio.trax.shared.fields
{
	
	public sealed class FieldConstants2
	{
		
		internal string id;
		internal sbyte type;
		public int ord;
		
		internal FieldConstants2 prev_Renamed_Field;
		internal FieldConstants2 next_Renamed_Field;
		
		
		/// <summary>
		/// These statics must stay declared above the instances. Static initializers run in text
		/// order, so if placed below, they would reset the count and the list ends after the
		/// constructors had filled them.
		/// </summary>
		internal static int upperBound = 0;
		internal static FieldConstants2 first_Renamed_Field = null;
		internal static FieldConstants2 last_Renamed_Field = null;
		
		/// <summary>
		/// Declaration order fixes the ordinals: Latitude 0, Longitude 1, Deleted 2, so size()
		/// returns 3. The type codes they pass are compile-time consts, so using them here before
		/// their declaration is fine.
		/// </summary>
		public static readonly FieldConstants2 FIELD_KEY_LATITUDE = new FieldConstants2("Latitude", FieldConstants2.FIELD_TYPE_DOUBLE);
		public static readonly FieldConstants2 FIELD_KEY_LONGITUDE = new FieldConstants2("Longitude", FieldConstants2.FIELD_TYPE_DOUBLE);
		public static readonly FieldConstants2 FIELD_KEY_DELETED = new FieldConstants2("Deleted", FieldConstants2.FIELD_TYPE_BOOLEAN);
		
		public const sbyte FIELD_TYPE_STRING = 0;
		public const sbyte FIELD_TYPE_INT = 1;
		public const sbyte FIELD_TYPE_DOUBLE = 2;
		public const sbyte FIELD_TYPE_DATE = 3;
		public const sbyte FIELD_TYPE_BYTES = 4;
		public const sbyte FIELD_TYPE_BYTE = 5;
		public const sbyte FIELD_TYPE_SHORT = 6;
		public const sbyte FIELD_TYPE_LONG = 7;
		public const sbyte FIELD_TYPE_FLOAT = 8;
		public const sbyte FIELD_TYPE_BOOLEAN = 9;
		public const sbyte FIELD_TYPE_NULL = 10;
		
		private FieldConstants2(string anID, sbyte type)
		{
			id = anID;
			this.type = type;
			// Post-increment: the first instance gets ord 0, and upperBound ends as the number of
			// instances.
			ord = upperBound++;
			if (first_Renamed_Field == null)
				first_Renamed_Field = this;
			if (last_Renamed_Field != null)
			{
				// Appends after the current tail, so the first instance keeps a null prev and the
				// newest one a null next.
				prev_Renamed_Field = last_Renamed_Field;
				last_Renamed_Field.next_Renamed_Field = this;
			}
			last_Renamed_Field = this;
		}
		
		public  override string ToString()
		{
			return id;
		}
		
		public static int size()
		{
			return upperBound;
		}
		
		public static FieldConstants2 first()
		{
			return first_Renamed_Field;
		}
		
		public static FieldConstants2 last()
		{
			return last_Renamed_Field;
		}
		
		public FieldConstants2 prev()
		{
			return prev_Renamed_Field;
		}
		
		public FieldConstants2 next()
		{
			return next_Renamed_Field;
		}
	}
}
