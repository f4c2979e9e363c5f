/*
 * A Field that holds a double under a short key and reports the DOUBLE type tag. It serialises the
 * base field first and then the value, and reading follows the same order. Comparison, copying,
 * cloning and visiting all act on the stored value.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields
{
	
	public class DoubleField:Field
	{
		virtual public double Value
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
		public  override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.DOUBLE;
			}
			
		}
		public  override System.String StringRepresentation
		{
			get
			{
				return "" + value_Renamed;
			}
			
		}
		
		private double value_Renamed;
		public DoubleField()
		{
		}
		
		public DoubleField(short key, double value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		
		public override void deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readDoubleField(this);
		}
		
		public override void serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeDoubleField(this);
		}
		
		public override void v1SkipAware()
		{
		}
		
		public  override bool valueEquals(Field other)
		{
			// typeEquals must stay first so that the cast only runs for a DoubleField; with ==, a
			// NaN value never equals itself.
			return typeEquals(other) && ((DoubleField) other).value_Renamed == this.value_Renamed;
		}
		
		/// <summary>
		/// Only the value is copied, the key is kept, and other must be a DoubleField or the cast
		/// throws.
		/// </summary>
		public override void copyFrom(Field other)
		{
			value_Renamed = ((DoubleField) other).value_Renamed;
		}
		
		/// <summary>
		/// Example: 2.5 against 1.0 gives +1. When either side is NaN, both tests fail, so the
		/// result is -1.
		/// </summary>
		public override int valueCompareTo(Field other)
		{
			double otherField = ((DoubleField) other).value_Renamed;
			if (otherField == value_Renamed)return 0;
			else if (value_Renamed > otherField)return + 1;
			else return - 1;
		}
		
		/// <summary>
		/// The clone gets the same key and value as this field.
		/// </summary>
		public override Field cloneField()
		{
			return new DoubleField(Key, value_Renamed);
		}
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitDouble(value_Renamed);
		}
	}
}
