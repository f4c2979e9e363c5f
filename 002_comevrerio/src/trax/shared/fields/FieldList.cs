using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields
{
	/// <summary>
	/// A list of fields with distinct keys.
	/// </summary>
	public class FieldList : Serialisable
	{
		virtual public Field[] Fields
		{
			get
			{
				return fields;
			}
			
			set
			{
				this.fields = value;
			}
			
		}
		/// <summary>
		/// Replaces the field with the same key, or appends the field when there is none.
		/// </summary>
		virtual public Field Field
		{
			set
			{
				for (int i = 0; i < fields.Length; i++)
				{
					if (fields[i] != null && fields[i].Key == value.Key)
					{
						fields[i] = value;
						return ;
					}
				}
				Field[] aux = new Field[fields.Length + 1];
				Array.Copy(fields, 0, aux, 0, fields.Length);
				aux[fields.Length] = value;
				fields = aux;
			}
			
		}
		private Field[] fields;
		
		public FieldList()
		{
			fields = new Field[0];
		}
		
		public FieldList(Field[] fields)
		{
			this.fields = fields;
		}
		
		/// <summary>
		/// The field with this key, or null.
		/// </summary>
		public virtual Field findField(short key)
		{
			for (int i = 0; i < fields.Length; i++)
			{
				if (fields[i] != null && fields[i].Key == key)
				{
					return fields[i];
				}
			}
			return null;
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeFieldList(this);
			s.writeZeroByteLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readFieldList(this);
			s.skipByteLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		/// <summary>
		/// Equal when both hold the same keys with equal types and values, in any order.
		/// </summary>
		public virtual bool Equals(FieldList other)
		{
			if (other == null)
			{
				return false;
			}
			Field[] others = other.Fields;
			if (count(fields) != count(others))
			{
				return false;
			}
			for (int i = 0; i < fields.Length; i++)
			{
				if (fields[i] == null)
				{
					continue;
				}
				Field o = other.findField(fields[i].Key);
				if (o == null || !fields[i].valueEquals(o))
				{
					return false;
				}
			}
			return true;
		}
		
		private static int count(Field[] fields)
		{
			int n = 0;
			for (int i = 0; i < fields.Length; i++)
			{
				if (fields[i] != null)
				{
					n++;
				}
			}
			return n;
		}
	}
}
