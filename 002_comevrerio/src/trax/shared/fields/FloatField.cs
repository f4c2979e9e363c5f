/*
 * Wraps a float value as a keyed field that reports FLOAT as its type and serializes by writing
 * the base field data before the float. Equality, comparison, copying and cloning all work on the
 * raw float. valueEquals checks the other field's type first, but valueCompareTo and copyFrom cast
 * it directly and so expect a FloatField.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields
{

	public class FloatField : Field
	{
		protected internal float value_Renamed;
        
        public virtual float Value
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
                return FieldType_Fields.FLOAT;
            }
        }
        
        public override String StringRepresentation
        {
            get
            {
                return value_Renamed.ToString();
            }
        }
        
		public FloatField(short key, float value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}

		public FloatField()
		{
			// for serializable
		}

		public override void  deserialize(Serialisor s)
		{
            base.deserialize(s);
            s.readFloatField(this);
		}		

		public override void  serialize(Serialisor s)
		{
            base.serialize(s);
            s.writeFloatField(this);
		}

        public override void v1SkipAware()
        {
            // do nothing
        }
		
		public override bool valueEquals(Field other)
		{
			return typeEquals(other) && ((FloatField) other).value_Renamed == value_Renamed;
		}
		
		public override void  copyFrom(Field other)
		{
			value_Renamed = ((FloatField) other).value_Renamed;
		}
		
		/// <summary>
		/// Example: 2.5 against 1.0 returns 1, 1.0 against 2.5 returns -1, and equal values return
		/// 0.
		/// </summary>
		public override int valueCompareTo(Field other)
		{
			float tmp = ((FloatField) other).value_Renamed;
			if (tmp == value_Renamed)
				return 0;
			else if (value_Renamed > tmp)
				return 1;
			else
				return - 1;
		}
		
		public override Field cloneField()
		{
			// The clone keeps the key and value but is a separate FloatField, so later changes to
			// either one leave the other unchanged.
			return new FloatField(Key, value_Renamed);
		}

		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitFloat(Value);
		}
	}
}
