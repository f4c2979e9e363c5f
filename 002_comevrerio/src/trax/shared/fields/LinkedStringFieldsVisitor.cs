using System;
using System.Collections;

namespace com.evrerio.trax.shared.fields
{
	/// <summary> the LinkedStringFieldsVisitor class is a visitor implementation to read string-only gatherings of linked string fields.
	/// <p>
	/// Simply use the visitor and ignore all visits that return false. Only strings will return in this list.
	/// </summary>
	[Serializable]
	public class LinkedStringFieldsVisitor : System.Collections.ArrayList, FieldValueVisitor
	{
		/// <summary>
		/// Serialization version marker for this list type.
		/// </summary>
		private const long serialVersionUID = 1L;
		#region FieldValueVisitor Members
		
		/// <summary>
		/// Only string values are collected into this list and return true; every other kind
		/// returns false and adds nothing.
		/// </summary>
		public virtual bool visitString(System.String value_Renamed)
		{
			Add(value_Renamed);
			return true;
		}
		
		public virtual bool visitBoolean(bool value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitByte(sbyte value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitByteArray(sbyte[] value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitDate(ref System.DateTime value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitDouble(double value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitLinkedFieldValue(Field value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitFloat(float value_Renamed)
		{
			return false;
		}
		
		public virtual bool visitInt(int value_Renamed)
		{
			return false;
		}
		
		/// <summary>
		/// Long values are ignored, so mixed field lists yield only their strings.
		/// </summary>
		public virtual bool visitLong(long field)
		{
			return false;
		}
		
		public virtual bool visitNull()
		{
			return false;
		}
		
		public virtual bool visitShort(short field)
		{
			return false;
		}
		
		public virtual bool visitShortArray(short[] field)
		{
			return false;
		}
		#endregion
	}
}
