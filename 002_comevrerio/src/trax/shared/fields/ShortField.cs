/*
 * A field holding one 16-bit value under a short key. The base field data is read and written
 * before the value through Serialisor. Comparing, copying, cloning and visiting all work on that
 * single value, and copyFrom and valueCompareTo cast the other field to ShortField.
 */
using System;
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.fields
{
	/// <summary> A 2 byte integer.
	/// 
	/// </summary>
	public class ShortField:Field
	{
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.SHORT;
			}
			
		}
		public override System.String StringRepresentation
		{
			get
			{
				return "" + value_Renamed;
			}
			
		}
		public virtual short Value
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
		private short value_Renamed;
		
		public ShortField()
		{
		}
		
		public ShortField(short key, short value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			s.readShortField(this);
		}
		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.serialize(s);
			
			s.writeShortField(this);
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			// Because of &&, the cast runs only after typeEquals has returned true.
			return typeEquals(other) && ((ShortField) other).value_Renamed == this.value_Renamed;
		}
		
		/// <summary>
		/// other must be a ShortField, or the cast throws.
		/// </summary>
		public override void  copyFrom(Field other)
		{
			this.value_Renamed = ((ShortField) other).value_Renamed;
		}
		
		public override int valueCompareTo(Field other)
		{
			// Both shorts widen to int before subtracting, so the difference cannot overflow. For
			// example, 32767 minus -32768 gives 65535, and 5 against 7 gives -2.
			return this.value_Renamed - ((ShortField) other).value_Renamed;
		}
		
		public override Field cloneField()
		{
			return new ShortField(Key, value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitShort(Value);
		}
	}
}
