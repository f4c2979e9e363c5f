/*
 * A string field whose stored form is UTF-8 bytes. The string is decoded lazily and cached in
 * value_Renamed. Both setters clear that cache, so byteValue is the state that counts. Equality
 * compares bytes, while ordering compares the decoded strings.
 */
namespace com.evrerio.trax.shared.fields
{
	using System;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;
	
	public class StringField : Field
	{
		virtual public string Value
		{
			get
			{
				// Decodes only when no cached string exists, and keeps the result. When both
				// members are null, it returns null.
				if (value_Renamed == null && byteValue != null)
				{
					try
					{
						byte[] val = SupportClass.ToByteArray(byteValue);
						value_Renamed = System.Text.Encoding.GetEncoding("UTF-8").GetString(val, 0, val.Length);
					}
					catch (System.IO.IOException)
					{
						value_Renamed = new System.String(SupportClass.ToCharArray(SupportClass.ToByteArray(byteValue)));
					}
				}
				return value_Renamed;
			}
			
			set
			{
				// The string is dropped and only its UTF-8 bytes are kept, so the next read
				// decodes them again. Encoding a null string throws ArgumentNullException.
				value_Renamed = null;
				try
				{
					byteValue = SupportClass.ToSByteArray(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(value));
				}
				catch (System.IO.IOException)
				{
					byteValue = SupportClass.ToSByteArray(SupportClass.ToByteArray(value));
				}
			}
			
		}
		virtual public sbyte[] ByteValue
		{
			get
			{
				return byteValue;
			}
			
			set
			{
				value_Renamed = null;
				this.byteValue = value;
			}
			
		}
		protected internal System.String value_Renamed;
		protected internal sbyte[] byteValue;
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.STRING;
			}
		}
		public override System.String StringRepresentation
		{
			get
			{
				return Value;
			}
			
		}
		
		public StringField()
		{
		}
		
		public StringField(short key, System.String value_Renamed):base(key)
		{
			Value = value_Renamed;
		}
		
		public StringField(short key, sbyte[] byteValue):base(key)
		{
			ByteValue = byteValue;
		}
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readStringField(this);
		}
		
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeStringField(this);
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			if (!typeEquals(other))
				return false;
			StringField os = (StringField) other;
			// Both byteValue arrays must be non-null. The comparison is byte by byte, so encoding
			// fixes equality.
			int len = byteValue.Length;
			sbyte[] other_Rep = os.byteValue;
			if (len != other_Rep.Length)
				return false;
			for (int i = 0; i < len; i++)
			{
				if (other_Rep[i] != byteValue[i])
					return false;
			}
			return true;
		}
		
		public override void  copyFrom(Field other)
		{			
			// Assigning through ByteValue clears the cached string. The byte array itself is
			// shared, not copied.
			ByteValue = ((StringField) other).byteValue;			
		}
		
		public override int valueCompareTo(Field other)
		{
			// The ordinal comparison is on UTF-16 code units of the decoded strings, not on the
			// stored bytes.
			return System.String.CompareOrdinal(this.Value, ((StringField)other).Value);
		}
		
		public override Field cloneField()
		{
			return new StringField(Key, byteValue);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitString(Value);
		}
	}
}
