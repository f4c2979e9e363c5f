/*
 * A field that holds one signed byte. It is written and read after the common key header that
 * Field handles, and it orders values by subtracting them.
 */
using System;
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.fields
{
	/// <summary> A single byte.
	/// 
	/// </summary>
	public class ByteField:Field
	{
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.BYTE;
			}
			
		}
		public override System.String StringRepresentation
		{
			get
			{
				return "" + value_Renamed;
			}
			
		}
		public virtual sbyte Value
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
		private sbyte value_Renamed;
		
		public ByteField()
		{
		}
		
		/// <summary>
		/// cloneField uses this constructor to copy key and value. getCleanField uses the
		/// parameterless one and sets the key afterwards; the value stays 0 until deserialize fills
		/// it.
		/// </summary>
		public ByteField(short key, sbyte value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		/// <summary>
		/// Reads the base header first and the byte second, the same order serialize writes them,
		/// so the two methods must change together.
		/// </summary>
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			s.readByteField(this);
		}
		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.serialize(s);
			
			s.writeByteField(this);
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			return typeEquals(other) && ((ByteField) other).value_Renamed == this.value_Renamed;
		}
		
		public override void  copyFrom(Field other)
		{
			this.value_Renamed = ((ByteField) other).value_Renamed;
		}
		
		/// <summary>
		/// Both sbytes widen to int before subtracting, so the result stays within -255..255. For
		/// example, -128 minus 127 gives -255.
		/// </summary>
		public override int valueCompareTo(Field other)
		{
			return this.value_Renamed - ((ByteField) other).value_Renamed;
		}
		
		public override Field cloneField()
		{
			return new ByteField(Key, value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitByte(Value);
		}
	}
}
