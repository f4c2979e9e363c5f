/*
 * A field that wraps another field. It compares, copies, clones and prints itself through the
 * inner field's key, type and value.
 */
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.fields
{
		
	public class LinkedField:Field
	{
		public const  System.String STRING_REPRESENTATION_SEPARATOR = "#";
		
		private Field value_Renamed;
		public virtual Field Value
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
				return FieldType_Fields.LINKED;
			}
		}
		public override System.String StringRepresentation
		{
			get
			{
				// Example: an inner field with key 5, type 2 and text "x" gives "5#2#x". A null
				// inner field throws here.
				return value_Renamed.Key + STRING_REPRESENTATION_SEPARATOR + value_Renamed.FieldType + STRING_REPRESENTATION_SEPARATOR + value_Renamed.StringRepresentation;
			}
		}
		
		public LinkedField()
		{
		}
		
		public LinkedField(short key, Field value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readLinkedField(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeLinkedField(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			// Unequal types return false before the cast. Otherwise the inner keys must match and
			// the inner values must compare equal.
			if (!this.typeEquals(other))
			{
				return false;
			}
			
			LinkedField o = (LinkedField) other;
			return o.value_Renamed.Key == value_Renamed.Key && o.value_Renamed.valueEquals(value_Renamed);
		}
		
		public override void copyFrom(Field other)
		{
			// Copies the inner reference only, and the outer key is left unchanged.
			this.value_Renamed = ((LinkedField) other).value_Renamed;
		}
		
		public override int valueCompareTo(Field other)
		{
			Field otherValue = ((LinkedField) other).value_Renamed;
			// Orders first by inner key, then by inner value. Example: keys 3 and 7 give -4
			// without the values being compared.
			int result = value_Renamed.Key - otherValue.Key;
			if (result != 0)
				return result;
			else
				return value_Renamed.valueCompareTo(otherValue);
		}
		
		public override Field cloneField()
		{
			// The clone shares the same inner field object.
			return new LinkedField(Key, value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitLinkedFieldValue(value_Renamed);
		}
	}
}
