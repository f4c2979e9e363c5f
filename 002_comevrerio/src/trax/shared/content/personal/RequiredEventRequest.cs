/*
 * A serialisable request that carries a single item id. It is written through Serialisor and
 * followed by a short-length block that readers skip.
 */
using System;

namespace com.evrerio.trax.shared.content.personal
{
	/// <summary> Class implementing a request / datum for requiring events
	/// </summary>
	
	public class RequiredEventRequest:com.evrerio.trax.shared.io.Serialisable
	{
		virtual public System.String ItemId
		{
			get
			{
				return itemId;
			}
			set
			{
				this.itemId = value;
			}
		}
		/// <summary>
		/// Internal rather than private, so code in the same assembly can set the id directly
		/// without using the property.
		/// </summary>
		internal System.String itemId;
		
		public RequiredEventRequest(System.String itemId)
		{
			this.itemId = itemId;
		}
		public RequiredEventRequest()
		{
		}
		
		public virtual void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.readRequiredEventRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.writeRequiredEventRequest(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			// A null id prints as an empty string rather than throwing.
			return itemId == null?"":itemId;
		}
	}
}
