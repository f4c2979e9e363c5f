using System;

namespace com.evrerio.trax.shared.ids
{
	/// <summary>
	/// A tuple of ids, equal to another with the same ids in the same order.
	/// </summary>
	public class BunchOfIds
	{
		public System.String[] ids;
		
		public BunchOfIds(System.String[] ids)
		{
			this.ids = ids;
		}
		
		public override bool Equals(System.Object obj)
		{
			BunchOfIds other = obj as BunchOfIds;
			if (other == null || other.ids.Length != ids.Length)
				return false;
			for (int i = 0; i < ids.Length; i++)
			{
				if (!System.Object.Equals(ids[i], other.ids[i]))
					return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = 1;
			for (int i = 0; i < ids.Length; i++)
			{
				result = 31 * result + (ids[i] == null ? 0 : ids[i].GetHashCode());
			}
			return result;
		}
	}
}
