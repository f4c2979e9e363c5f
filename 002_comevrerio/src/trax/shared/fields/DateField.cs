/*
 * Defines a Field subtype holding a DateTime. It exposes the value both directly and as
 * milliseconds since 1970. It serializes the value through Serialisor after the base type-and-key
 * header, and it compares and copies values with other DateFields.
 */
using System;

using com.evrerio.trax.shared.io;

using TraxLog = com.evrerio.trax.shared.io.logging.TraXLog;

namespace com.evrerio.trax.shared.fields
{
	public class DateField:Field
	{
		public virtual DateTime Value
		{
			get
			{
				return value_Renamed;
			}
			
			set
			{
				value_Renamed = value;
			}
			
		}
		/// <summary>
		/// This property converts the DateTime value to and from milliseconds since January 1, 1970.
		/// </summary>
		public virtual long Time
		{
			get
			{
				// 621355968000000000 is the tick count of 1970-01-01, and dividing by 10000 turns
				// 100 ns ticks into milliseconds, dropping any sub-millisecond part. For example,
				// 1970-01-01 00:00:01 is 621355968010000000 ticks, which gives (10000000)/10000 =
				// 1000.
				return (value_Renamed.Ticks - 621355968000000000L) / 10000L;
			}
			
			set
			{
			    var value2 = value*10000L + 621355968000000000L;
			    // This range test only writes a log entry at FINE level. The assignment below
			    // still runs, so an out-of-range value reaches the DateTime constructor, which
			    // throws ArgumentOutOfRangeException.
			    if (value2 < DateTime.MinValue.Ticks || value2 > DateTime.MaxValue.Ticks)
			    {
			        if (TraxLog.isLoggable(TraxLog.LOG_LEVEL_FINE))
			        {
                        TraxLog.log(TraxLog.LOG_LEVEL_FINE, "[Unconvertible Classes] error with setting the time Recieved: " + value + " from the server at " + DateTime.Now.ToLongDateString());
			        }
			        
			    }
				value_Renamed = new DateTime(value*10000L + 621355968000000000L);
			}
		}
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.DATE;
			}
			
		}
		public override String StringRepresentation
		{
			get
			{
				// The "r" format prints the stored date in RFC1123 form without converting it to
				// UTC.
				return value_Renamed.ToString("r") ?? "";
			}
		}
		
		
		protected internal DateTime value_Renamed;
		
		/// <summary>
		/// DateTime is a value type, so the field receives its own copy of the argument even though
		/// it is passed by ref.
		/// </summary>
		public DateField(short key, ref DateTime value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}

		/// <summary>
		/// The base default constructor sets key to -1, so deserialize accepts whatever key is
		/// read. The value stays default(DateTime) until it is set.
		/// </summary>
		public DateField()
		{
		}
		
		public override void  deserialize(Serialisor s)
		{
			// The base type byte and key are read before the date, matching the write order in
			// serialize; reversing either side would misalign the stream.
			base.deserialize(s);
			s.readDateField(this);
		}
		
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeDateField(this);
		}

		public override bool valueEquals(Field other)
		{
			if (!(other is DateField))
				return false;
			DateField other2 = (DateField) (Object) other;
			// Equality compares raw ticks, so two dates with the same Time in milliseconds but
			// different sub-millisecond ticks are not equal.
			return other2.value_Renamed.Ticks == value_Renamed.Ticks;
		}
		
		public override void  copyFrom(Field other)
		{
			// The cast throws InvalidCastException when other is not a DateField.
			value_Renamed = ((DateField) (Object) other).value_Renamed;
		}
		
		/// <summary>
		/// The comparison works at millisecond precision and returns -1 when this date is earlier.
		/// For example, this=1000 and other=2000 gives -1, and the reverse gives 1. A non-DateField
		/// argument throws on the cast.
		/// </summary>
		public override int valueCompareTo(Field other)
		{
			long i1 = ((DateField) (Object) other).Time;
			long i2 = Time;
			if (i1 == i2)
				return 0;
			else if (i2 <= i1)
				return - 1;
			return 1;
		}
		
		public override Field cloneField()
		{
            // The clone keeps the same key and receives its own copy of the DateTime value.
            return new DateField(Key, ref value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			// The value is copied into a local because visitDate takes a ref, so anything the
			// visitor writes there does not reach this field.
			DateTime val = Value;
			return visitor.visitDate(ref val);
		}
	}
}
