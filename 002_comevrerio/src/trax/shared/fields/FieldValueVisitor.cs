using System;

namespace com.evrerio.trax.shared.fields
{
	/// <summary>
	/// Is handed the value of a field by Field.visit, through the method for its type.
	/// </summary>
	public interface FieldValueVisitor
	{
		bool visitString(System.String value_Renamed);
		
		bool visitBoolean(bool value_Renamed);
		
		bool visitByte(sbyte value_Renamed);
		
		bool visitByteArray(sbyte[] value_Renamed);
		
		bool visitDate(ref System.DateTime value_Renamed);
		
		bool visitDouble(double value_Renamed);
		
		bool visitFloat(float value_Renamed);
		
		bool visitInt(int value_Renamed);
		
		bool visitLong(long value_Renamed);
		
		bool visitShort(short value_Renamed);
		
		bool visitShortArray(short[] value_Renamed);
		
		bool visitNull();
		
		bool visitLinkedFieldValue(Field value_Renamed);
	}
}
