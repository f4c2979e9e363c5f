using System;
using System.Collections;

namespace com.evrerio.trax.shared.ids
{
	/// <summary>
	/// Maps tuples of ids to short string ids ("0", "1", ...) and back.
	/// </summary>
	public class IDMapper
	{
		private Hashtable forward = new Hashtable();
		private Hashtable reverse = new Hashtable();
		private int next = 0;
		
		/// <summary>
		/// The string for ids, made on first use.
		/// </summary>
		public virtual System.String lookupString(BunchOfIds ids)
		{
			lock (this)
			{
				System.String s = (System.String) forward[ids];
				if (s == null)
				{
					s = "" + next++;
					forward[ids] = s;
					reverse[s] = ids;
				}
				return s;
			}
		}
		
		public virtual bool containsString(BunchOfIds ids)
		{
			lock (this)
			{
				return forward.ContainsKey(ids);
			}
		}
		
		/// <summary>
		/// Forgets ids and returns its string, or null when it had none.
		/// </summary>
		public virtual System.String removeString(BunchOfIds ids)
		{
			lock (this)
			{
				System.String s = (System.String) forward[ids];
				if (s != null)
				{
					forward.Remove(ids);
					reverse.Remove(s);
				}
				return s;
			}
		}
		
		public virtual BunchOfIds reverseLookup(System.String s)
		{
			lock (this)
			{
				return (BunchOfIds) reverse[s];
			}
		}
	}
}
