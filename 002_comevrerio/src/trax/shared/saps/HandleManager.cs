namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Creates TraXHandles with ids unique within this manager and finds them again by id.
	/// </summary>
	public class HandleManager
	{
		private System.Collections.Hashtable handles = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		private int lastId;
		
		public virtual TraXHandle createHandle()
		{
			TraXHandle handle;
			lock (this)
			{
				handle = new TraXHandle(System.Convert.ToString(++lastId));
				handles[handle.Id] = handle;
			}
			return handle;
		}
		
		/// <returns> the handle with this id, or null if there is none.
		/// </returns>
		public virtual TraXHandle lookupHandle(System.String id)
		{
			return id == null ? null : (TraXHandle) handles[id];
		}
	}
}
