/*
 * Gives each field class's wire type code a name by copying it from FieldConstants, so both sets
 * of names always hold equal values. ShortField, for one, reports SHORT as its FieldType.
 */
using System;

namespace com.evrerio.trax.shared.fields
{
	/// <summary>
	/// The wire type codes of the field classes; the same values as FieldConstants.FIELD_TYPE_*.
	/// </summary>
	public struct FieldType_Fields
	{
		public const sbyte STRING = FieldConstants.FIELD_TYPE_STRING;
		public const sbyte INT = FieldConstants.FIELD_TYPE_INT;
		public const sbyte DOUBLE = FieldConstants.FIELD_TYPE_DOUBLE;
		public const sbyte DATE = FieldConstants.FIELD_TYPE_DATE;
		/// <summary>
		/// The names differ from FieldConstants here: BYTEARRAY is FIELD_TYPE_BYTES, and SHORTARR
		/// below is FIELD_TYPE_SHORTS.
		/// </summary>
		public const sbyte BYTEARRAY = FieldConstants.FIELD_TYPE_BYTES;
		public const sbyte BYTE = FieldConstants.FIELD_TYPE_BYTE;
		public const sbyte SHORT = FieldConstants.FIELD_TYPE_SHORT;
		public const sbyte LONG = FieldConstants.FIELD_TYPE_LONG;
		public const sbyte FLOAT = FieldConstants.FIELD_TYPE_FLOAT;
		public const sbyte BOOLEAN = FieldConstants.FIELD_TYPE_BOOLEAN;
		public const sbyte NULL = FieldConstants.FIELD_TYPE_NULL;
		public const sbyte SHORTARR = FieldConstants.FIELD_TYPE_SHORTS;
		public const sbyte LINKED = FieldConstants.FIELD_TYPE_LINKED;
	}
}
