/*
 * A field that holds a 4-byte int. It is serialized after the common Field header and supports
 * equality, copying and ordering on the value.
 */
using System;
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.fields
{
	/// <summary> A 4 byte integer.
	/// 
	/// </summary>
	public class IntField:Field
	{
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.INT;
			}
			
		}
		public override System.String StringRepresentation
		{
			get
			{
				return "" + value_Renamed;
			}
			
		}
		public virtual int Value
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
		private int value_Renamed;
		
		public IntField()
		{
		}
		
		/// <summary>
		/// cloneField uses this to copy key and value, while getCleanField uses the parameterless
		/// constructor and sets the key later.
		/// </summary>
		public IntField(short key, int value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		/// <summary>
		/// Reads the base header first and then the int; serialize writes in the same order, and
		/// the two must match.
		/// </summary>
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			s.readIntField(this);
		}
		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.serialize(s);
			
			s.writeIntField(this);
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			return typeEquals(other) && ((IntField) other).value_Renamed == this.value_Renamed;
		}
		
		/// <summary>
		/// The cast throws InvalidCastException when other is not an IntField. valueEquals guards
		/// with typeEquals first, but this method does not.
		/// </summary>
		public override void  copyFrom(Field other)
		{
			this.value_Renamed = ((IntField) other).value_Renamed;
		}
		
		public override int valueCompareTo(Field other)
		{
			// CompareTo keeps the order correct across the whole int range, including
			// int.MinValue against 1.
			return this.value_Renamed.CompareTo(((IntField) other).value_Renamed);
		}
		
		public override Field cloneField()
		{
			return new IntField(Key, value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitInt(Value);
		}
	}
}
