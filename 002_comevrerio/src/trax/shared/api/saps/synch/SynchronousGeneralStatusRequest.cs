/*
 * Synchronous status request of type 18 whose only data is an app id. The app id can be given at
 * construction or filled in later through integrateAppId. copyFlat makes a new request with the
 * same app id, and visitRequest passes this request to a SynchronousRequestVisitable.
 */
using System;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;
namespace com.evrerio.trax.shared.api.saps.synch
{
	public class SynchronousGeneralStatusRequest:SynchronousRequest, Serialisable, AppIdIntegrator, ResolvableNames
	{
		virtual public sbyte RequestType
		{
			get
			{
				return 18;
			}
			
		}
		virtual public System.String AppId
		{
			get
			{
				return appId;
			}
			
			set
			{
				this.appId = value;
			}
			
		}
		
		private string appId;
		
		public SynchronousGeneralStatusRequest(string appId)
		{
			this.appId = appId;
		}
		
		public virtual SynchronousRequest copyFlat()
		{
			return new SynchronousGeneralStatusRequest(appId);
		}
		
		public SynchronousGeneralStatusRequest()
		{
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
		
		public virtual void  integrateAppId(string appId)
		{
			this.appId = appId;
		}
		
		/// <summary>
		/// The cast throws InvalidCastException when the visitor is not a
		/// SynchronousRequestVisitable.
		/// </summary>
		public virtual void  visitRequest(BasicSynchronousRequestVisitable visitable)
		{
			((SynchronousRequestVisitable) visitable).visitSynchronousGeneralStatusRequest(this);
		}
		
		/// <summary>
		/// There are no names to resolve, so this does nothing.
		/// </summary>
		public virtual void  resolveNames(NameResolver nr)
		{
		}
	}
}
