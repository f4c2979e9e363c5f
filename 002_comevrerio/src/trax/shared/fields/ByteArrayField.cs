/*
 * A field whose value is a signed byte array. Serialisation writes the base field data through the
 * Serialisor, then the array through its byte-array methods. Values are ordered by compare, and
 * the text form decodes the bytes as UTF-8.
 */
namespace com.evrerio.trax.shared.fields
{
	using System;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;
	
	public class ByteArrayField : Field
	{
		virtual public sbyte[] Value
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
		private sbyte[] value_Renamed;
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.BYTEARRAY;
			}
		}
		public override System.String StringRepresentation
		{
			get
			{
				try
				{
					byte[] val = SupportClass.ToByteArray(value_Renamed);
					// The signed bytes are converted to unsigned bytes and decoded as UTF-8. The
					// IOException branch instead maps each byte to a char.
					return System.Text.Encoding.GetEncoding("UTF-8").GetString(val, 0, val.Length);
				}
				catch (System.IO.IOException)
				{
					return new System.String(SupportClass.ToCharArray(SupportClass.ToByteArray(value_Renamed)));
				}
			}
			
		}
		
		public ByteArrayField(short key, sbyte[] value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		public ByteArrayField()
		{
		}
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readByteArrayField(this);
		}
		
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeByteArrayField(this);
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			return (typeEquals(other) && valueCompareTo(other) == 0);
		}
		
		/// <summary>
		/// Only the reference is copied, so both fields share one array afterwards. The other field
		/// must be a ByteArrayField or the cast throws.
		/// </summary>
		public override void  copyFrom(Field other)
		{
			value_Renamed = ((ByteArrayField) other).value_Renamed;
		}
		
		public override int valueCompareTo(Field other)
		{
			return compare(value_Renamed, ((ByteArrayField) other).value_Renamed);
		}
		
		public static int compare(sbyte[] a, sbyte[] b)
		{
			// Both arrays must be non-null. For example, {1,5} against {1,2} returns the
			// difference 3. {1,2} against {1,2,0} returns -1, because a shorter common prefix
			// sorts first. Bytes compare as signed, so -1 sorts before 0.
			int aLen = a.Length;
			int bLen = b.Length;
			int len = (aLen > bLen)?bLen:aLen;
			for (int i = 0; i < len; i++)
			{
				int ret = a[i] - b[i];
				if (ret != 0)
					return ret;
			}
			if (aLen == bLen)
				return 0;
			return ((aLen <= bLen)?- 1:1);
		}
		
		public override Field cloneField()
		{
			// The clone shares the same array reference rather than a copy.
			return new ByteArrayField(Key, value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitByteArray(Value);
		}
	}
}
