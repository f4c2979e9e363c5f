using System;

using TraXLog = com.evrerio.trax.shared.io.logging.TraXLog;
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.fields
{
	/// <summary>
	/// This class represents a generic Field, which has a generic key.
	/// </summary>
	public class Field
	{
		/// <summary>
		/// This property returns the key of the Field. This key is a 16-bit-integer.
		/// </summary>
		public virtual short Key
		{
			get
			{
				return key;
			}
			
		}
		/// <summary>
		/// This property returns the FieldType. The FieldType defines whether the Field is a Bool-, DataRecord-, Organization-, String- or Byte-Field.
		/// There is also a Signature-, Primitive- and Parameterized-Field defined, but actually client don't use them.
		/// </summary>
		public virtual sbyte FieldType
		{
			get
			{
				// The base type code is 0; subclasses override it (DateField uses 3). deserialize
				// compares the type byte it reads against this value.
				return 0;
			}
			
		}
		/// <summary>
		/// This property returns the String value for a specific key. If you need to know a string-value for a specific key, just return it via this method.
		/// </summary>
		public virtual String StringRepresentation
		{
			get
			{
				return "";
			}
			
		}
		/// <summary>
		/// -1 means the key is unset; deserialize then takes whatever key the stream carries.
		/// </summary>
		protected internal short key;
		
		
		
		/// <summary>
		/// Constructor to add a key from the server to the key-objects of the client.
		/// keys come from the server and tells the client what kind of information will be submitted to him. 
		/// to enable the client to handle this information, the key-object enables it to bild classes
		/// around the keys, so the client can work with the information dynamically.
		/// </summary>
		/// <param name="key">A n 16-bit-key, which determines what kind of data can come from the server</param>
		public Field(short key)
		{
			this.key = key;
		}
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public Field()
		{
			// An unset key lets deserialize accept any key from the stream.
			key = - 1;
		}
		
		/// <summary>
		/// This method makes a deep copy of a Field.
		/// </summary>
		/// <returns>Return the copy of the object</returns>
		public virtual Field cloneField()
		{
			// The copy carries only the key.
			return new Field(key);
		}
		
		/// <summary>
		/// This method handles the serializing of the Field.
		/// </summary>
		/// <param name="s">Serialisor which serializes the Field</param>
		public virtual void  serialize(Serialisor s)
		{
			// Wire layout: one type byte, then the 16-bit key. Subclasses call this first and
			// append their value after it.
			s.writeByte(FieldType);
			s.writeShort(key);
		}
		
		/// <summary>
		/// This method handles the deserializing of the Field.
		/// </summary>
		/// <param name="s">Serialisor which deserializes the Field</param>
		public virtual void  deserialize(Serialisor s)
		{
			// The type is checked before the key is read. On a mismatch one byte has already been
			// consumed.
			sbyte fieldType = s.readByte();
			if (FieldType != fieldType)
			{
				throw new Exception("invalid type");
			}
			
			short skey = s.readShort();
			// A key that is already set must match the stream. On a mismatch the error is logged,
			// IOException is thrown and key stays unchanged.
			if (key != - 1 && skey != key)
			{
				TraXLog.log(TraXLog.ERROR, "[Field] invalid key");
				throw new System.IO.IOException("skey != key");
			}
			key = skey;
		}
		
		
		/// <summary>
		/// Checks if two fields are equal. Two fieds are equal if they have the same type and same values
		/// </summary>
		/// <param name="other"></param>
		/// <returns>true when the fields are equal, otherwise false.</returns>
		public virtual bool valueEquals(Field other)
		{
			// The base compares only runtime types; subclasses also compare values. A null other
			// throws NullReferenceException.
			if (!ReferenceEquals(GetType(), other.GetType()))
				return false;
			return true;
		}
		
		/// <summary>
		/// Copies the values of this Field to another.
		/// </summary>
		/// <param name="other">Field whose value is to be set to the value of this Field</param>
		public virtual void  copyFrom(Field other)
		{
			
		}
		
		/// <summary>
		/// This method compares the keys of the objects of the same class-type. Actually it's always the same Field.
		/// </summary>
		/// <param name="other">Another key of a Field</param>
		/// <returns>-1 if the given key is smaller or 1 if the given key is larger</returns>
		public virtual int valueCompareTo(Field other)
		{
			// A larger other key returns 1. For example, 5 against 7 gives 1 and 7 against 5 gives
			// -1, so sorting with this puts keys in descending order.
			int a = key;
			int b = other.key;
			if (a == b)
				return 0;
			else if (b <= a)
				return - 1;
			return 1;
		}
		
		/// <summary>
		/// This method accepts a Visitor which will run a command for the Field based on its key.
		/// </summary>
		/// <param name="visitor">An object of the type FieldValueVisitor</param>
		public virtual bool visit(FieldValueVisitor visitor)
		{
			// Base fields are handed to visitField; subclasses override this to pass their own
			// value.
			return visitor.visitField((Field) this);
		}
	}
}
