/*
 * A Field that holds a long under a short key and reports the LONG type tag. Serialisation writes
 * the base field and then the value, in the order in which they are read back. The equality, copy,
 * compare and clone members all act on value_Renamed.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields
{
	
	public class LongField:Field
	{
		virtual public long Value
		{
			get
			{
				return value_Renamed;
			}
			set
			{
				this.value_Renamed = value;
			}
			
		}
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.LONG;
			}
			
		}
		
		public override System.String StringRepresentation
		{
			get
			{
				return "" + value_Renamed;
			}
			
		}
		/// <summary>
		/// Protected internal, so subclasses and same-assembly code can read it without the
		/// property.
		/// </summary>
		protected internal long value_Renamed;

		public LongField()
		{
		}

		public LongField(short key, long value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		public  override void deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readLongField(this);
		}
		
		public  override void serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeLongField(this);
		}
		
		public  override void v1SkipAware()
		{
		}
		
		public  override bool valueEquals(Field other)
		{
			// typeEquals guards the cast through && short-circuiting.
			return typeEquals(other) && ((LongField) other).value_Renamed == this.value_Renamed;
		}
		
		public override void copyFrom(Field other)
		{
			value_Renamed = ((LongField) other).value_Renamed;
		}
		
		public override int valueCompareTo(Field other)
		{
			long otherField = ((LongField) other).value_Renamed;
			// Equality is handled first, so the <= branch only ever sees smaller values: 5 against
			// 9 gives -1, and 9 against 5 gives 1.
			if (otherField == value_Renamed)return 0;
			else if (value_Renamed <= otherField)return - 1;
			else return 1;
		}
		
		public override Field cloneField()
		{
			return new LongField(Key, value_Renamed);
		}
		/// <summary>
		/// Visits through the virtual Value property, so a subclass override of Value changes what
		/// the visitor receives.
		/// </summary>
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitLong(Value);
		}
	}
}
