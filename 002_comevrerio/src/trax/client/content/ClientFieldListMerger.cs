/*
 * Merges an update field list into an old one. Old fields are indexed in a reused hashtable;
 * update fields of NULL type remove their entries, and other update fields add an entry or replace
 * one whose value differs. The result is written back only if something changed.
 */
using System.Collections;

namespace com.evrerio.trax.client.content
{
	using Field = com.evrerio.trax.shared.fields.Field;
	using FieldConstants = com.evrerio.trax.shared.fields.FieldConstants;
	using FieldList = com.evrerio.trax.shared.fields.FieldList;

	public class ClientFieldListMerger
	{
		private Hashtable tmpFields = Hashtable.Synchronized(new Hashtable());

		public virtual FieldList mergeFields(FieldList old, FieldList update)
		{
			Field[] fields = update.Fields;
			indexFields(tmpFields, old);
			int len = fields.Length;
			bool changed = false;
			for (int i = 0; i < len; i++)
			{
				Field nextField = fields[i];
				// Lookup uses the Field objects themselves as keys, so matching depends on Field's
				// own Equals and GetHashCode.
				Field fu = (Field)tmpFields[nextField];
				if (nextField.FieldType == FieldConstants.FIELD_TYPE_NULL)
				{
					if (fu != null)
					{
						tmpFields.Remove(nextField);
						changed = true;
					}
					continue;
				}
				if (fu == null || !fu.valueEquals(nextField))
				{
					tmpFields[nextField] = nextField;
					changed = true;
				}
			}
			if (changed)
			{
				int len2 = tmpFields.Count;
				Field[] newFields = new Field[len2];
				// Output order follows hashtable enumeration, not input order.
				IEnumerator it = tmpFields.Values.GetEnumerator();
				int i = 0;
				while (it.MoveNext())
				{
					newFields[i++] = (Field)it.Current;
				}
				// With old null a new list is returned; otherwise old is changed in place and
				// returned.
				if (old == null)
				{
					return new FieldList(newFields);
				}
				else
				{
					old.Fields= newFields;
				}
			}
			return old;
		}

		/*
		 * @param tmpIndexed Provides the possibility to reuse this object
		 */
		private void indexFields(System.Collections.Hashtable tmpIndexed, FieldList oldf)
		{
			tmpIndexed.Clear();
			if (oldf == null)
			{
				return;
			}
			foreach (Field key in oldf.Fields)
			{
				if (!tmpIndexed.ContainsKey(key))
				{
					tmpIndexed[key] = key;
				}
			}
		}

	}

}
