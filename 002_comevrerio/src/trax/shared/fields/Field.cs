/*
 * Abstract base for keyed, typed values that can be serialized, cloned, copied, compared and
 * visited; each subclass supplies a type code and its own value handling. To read a field,
 * getCleanField first maps a type code to an empty instance, and deserialize then fills it. Equals
 * and GetHashCode use only the key, so two fields with the same key but different types or values
 * are Equals; valueEquals compares content instead.
 */
using System;
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.fields
{
	
	public abstract class Field:Serialisable
	{
		public abstract sbyte FieldType
		{
			get;
			
		}
		public abstract System.String StringRepresentation
		{
			get;
			
		}
		/// <summary>
		/// Settable so that getCleanField can assign the key after the instance is built.
		/// </summary>
		public virtual short Key
		{
			get
			{
				return key;
			}
			
			set
			{
				this.key = value;
			}
			
		}
		private short key;
		
		protected internal Field()
		{
		}
		
		protected internal Field(short key)
		{
			this.key = key;
		}
		
		public abstract Field cloneField();
		
		public virtual bool typeEquals(Field other)
		{
			return other.FieldType == FieldType;
		}
		
		public abstract bool valueEquals(Field other);
		
		/// <summary>
		/// Subclasses call this before reading their own value. serialize calls
		/// writeZeroByteLenBytesForNewerVersion at the same point where this calls
		/// skipByteLenBytesOfNewerVersion, so the two must keep the same order of steps.
		/// </summary>
		public virtual void  deserialize(Serialisor s)
		{
			s.readField(this);
			s.skipByteLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeField(this);
			
			s.writeZeroByteLenBytesForNewerVersion();
		}
		
		public abstract int valueCompareTo(Field other);
		
		public abstract void  copyFrom(Field other);
		
		public abstract bool visit(FieldValueVisitor visitor);
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override bool Equals(System.Object arg0)
		{
			if (arg0 is Field)
			{
				Field other = (Field) arg0;
				return key == other.Key;
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			return key;
		}
		
		/// <summary>
		/// Same as the one-argument overload, with the key set on the new instance.
		/// </summary>
		public static Field getCleanField(short key, sbyte type)
		{
			Field field = getCleanField(type);
			field.Key = key;
			return field;
		}
		
		/// <summary>
		/// Throws SystemException for any type code not listed, so each new subclass needs its own
		/// case here.
		/// </summary>
		public static Field getCleanField(sbyte type)
		{
			Field field = null;
			switch (type)
			{
				
				case FieldType_Fields.STRING: 
					field = new StringField();
					break;
				
				case FieldType_Fields.DATE: 
					field = new DateField();
					break;
				
				case FieldType_Fields.BYTEARRAY: 
					field = new ByteArrayField();
					break;
				
				case FieldType_Fields.LONG: 
					field = new LongField();
					break;
				
				case FieldType_Fields.FLOAT: 
					field = new FloatField();
					break;
				
				case FieldType_Fields.BOOLEAN: 
					field = new BooleanField();
					break;
				
				case FieldType_Fields.BYTE: 
					field = new ByteField();
					break;
				
				case FieldType_Fields.INT: 
					field = new IntField();
					break;
				
				case FieldType_Fields.SHORT: 
					field = new ShortField();
					break;
				
				case FieldType_Fields.DOUBLE: 
					field = new DoubleField();
					break;
				
				case FieldType_Fields.NULL: 
					field = new NullField();
					break;
				
				case FieldType_Fields.SHORTARR: 
					field = new ShortArrayField();
					break;
				
				case FieldType_Fields.LINKED: 
					field = new LinkedField();
					break;
				
				default: 
					throw new SystemException("unknown field type " + type);
				
			}
			return field;
		}
		
		public override System.String ToString()
		{
			return "Field: type = " + FieldType + ", key=" + key;
		}
	}
}
