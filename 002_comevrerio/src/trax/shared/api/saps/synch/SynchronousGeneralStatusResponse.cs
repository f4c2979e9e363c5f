/*
 * Response of type 18 holding a string array; stripOffAppId rewrites each entry in place through
 * UserId.decomposeUserId, using the given app id.
 */
using System;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.ids;
using com.evrerio.trax.shared.saps;
namespace com.evrerio.trax.shared.api.saps.synch
{
	
	public class SynchronousGeneralStatusResponse:SynchronousResponse, Serialisable, AppIdStripper
	{
		virtual public sbyte ResponseType
		{
			get
			{
				return 18;
			}
			
		}
		private string[] MTs;
		
		public SynchronousGeneralStatusResponse(string[] MTs)
		{
			this.MTs = MTs;
		}

		public virtual void  serialize(Serialisor s)
		{
			throw new System.SystemException("not implemented");
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			throw new System.SystemException("not implemented");
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public virtual void  stripOffAppId(string appId)
		{
			// Entries are replaced inside the same array, so anyone holding the array from getMTs
			// sees the changed values. A null array throws.
			for (int i = MTs.Length, m = 0; m < i; m++)
			{
				MTs[m] = UserId.decomposeUserId(appId, MTs[m]);
			}
		}
		
		public virtual string[] getMTs()
		{
			return MTs;
		}
		
		public virtual void  setMTs(string[] mts)
		{
			MTs = mts;
		}
	}
}
