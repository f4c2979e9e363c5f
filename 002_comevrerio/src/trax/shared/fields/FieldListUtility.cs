/*
 * Reads latitude and longitude from a FieldList, taking the DoubleFields stored under keys 0 and
 * 1. It passes them to a GridCellCalculator to get a cell id for a given scope.
 */
using System;
using com.evrerio.trax.shared.coordref;

namespace com.evrerio.trax.shared.fields
{

	/// <summary> Utility class for Querying Fieldlists for well known fields and computing cell ids, e.g. for sending Handshake.
	/// </summary>
	public class FieldListUtility
	{
		virtual public FieldList FieldList
		{
			set
			{
				fieldList = value;
			}
			
		}
		private FieldList fieldList;
		
		public FieldListUtility(FieldList fieldList)
		{
			this.fieldList = fieldList;
		}
		
		public virtual int getCellId(sbyte scope, GridCellCalculator calc)
		{
			// A missing key throws a SystemException naming the list. A field under that key that
			// is not a DoubleField throws InvalidCastException instead.
			DoubleField latField = (DoubleField) fieldList.findField(0);
			if (latField == null)
			{
				throw new System.SystemException("Could not find lat-field (" + 0 + ") in field List " + fieldList);
			}
			DoubleField lngField = (DoubleField) fieldList.findField(1);
			if (lngField == null)
			{
				throw new System.SystemException("Could not find lng-field (" + 1 + ") in field List " + fieldList);
			}
			return calc.getGridCellId(latField.Value, lngField.Value, scope);
		}
		
		public virtual bool containsLatLng()
		{
			return fieldList.findField(0) != null && fieldList.findField(1) != null;
		}
	}
}
