/*
 * An asynchronous status response with type code 15 that pairs target ids with event codes by
 * index. It has helpers to strip an app id from each target and to copy itself with new targets.
 */
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps.asynch;
namespace com.evrerio.trax.shared.saps.asynch
{
		
	public class StatusResponse:AsynchronousResponse, AppIdStripper, MultiTarget
	{
		private System.String[] MTs;
		private sbyte[] events;
		
		public virtual sbyte ResponseType
		{
			get
			{
				return 15;
			}
			
		}
		public virtual sbyte[] Events
		{
			get
			{
				return events;
			}
			
			set
			{
				events = value;
			}
			
		}
		
		public StatusResponse(System.String[] MTs, sbyte[] events)
		{
			// Both arrays are kept by reference. Because stripOffAppId rewrites MTs in place, the
			// caller's array changes too.
			this.events = events;
			this.MTs = MTs;
		}
		
		public StatusResponse()
		{
		}
		
		/// <summary>
		/// Returns a copy holding the given newMTs and the current events.
		/// </summary>
		public virtual MultiTarget copyFlat(System.String[] newMTs)
		{
			// The copy shares its events array with this instance.
			return new StatusResponse(newMTs, events);
		}
		
		public virtual void stripOffAppId(System.String appId)
		{
			// A null target array is treated as empty.
			int n = (MTs == null?0:MTs.Length);
			for (int i = 0; i < n; i++)
			{
				MTs[i] = com.evrerio.trax.shared.ids.UserId.decomposeUserId(appId, MTs[i]);
			}
		}
		
		public virtual System.String[] getMTs()
		{
			return MTs;
		}
		
		/// <summary>
		/// True only for event code 2. The index i must be valid for events.
		/// </summary>
		public virtual bool isConnected(int i)
		{
			return events[i] == 2;
		}
		
		public virtual void setMTs(System.String[] mt)
		{
			this.MTs = mt;
		}
		
		public virtual void  visitResponse(BasicAsynchronousResponseVisitable visitable)
		{
			visitable.visitStatusResponse(this);
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readStatusResponse(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeStatusResponse(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}
