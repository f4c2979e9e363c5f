/*
 * An asynchronous response with type code 0 that wraps an array of ProximityObserved entries.
 * Serialization is left to ApiSerialisor, followed by a trailer of short length for newer
 * versions. App-id stripping and the text form are passed on to the single entries, and
 * visitResponse passes the response to the visitor.
 */
using System;
using System.Text;

using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;

namespace com.evrerio.trax.shared.api.saps.asynch
{	
		
		
	[Serializable]
	public class ProximityResponse:AsynchronousResponse
	{
		virtual public sbyte ResponseType
		{
			get
			{
				return 0;
			}
			
		}
		virtual public ProximityObserved[] Responses
		{
			get
			{
				return responses;
			}
			
			set
			{
				this.responses = value;
			}
			
		}
		private ProximityObserved[] responses;
		
		public ProximityResponse(ProximityObserved[] responses)
		{
			this.responses = responses;
		}
		
		public ProximityResponse()
		{
		}
		
		public virtual void  serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeProximityResponse(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readProximityResponse(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		/// <summary>Not needed for this class</summary>
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder("ProximityResponse: ");
			// Joins the entries' own text with ", ", so two entries a and b give
			// "ProximityResponse: a, b", and an empty array gives only the prefix.
			for (int i = 0; i < this.responses.Length; i++)
			{
				if (i > 0)
				{
					s.Append(", ");
				}
				s.Append(this.responses[i]);
			}
			return s.ToString();
		}
		
		public virtual void  stripOffAppId(System.String appId)
		{
			// Each ProximityObserved strips the app id itself; the array and the order of its
			// entries stay the same.
			for (int i = 0; i < responses.Length; i++)
			{
				responses[i].stripOffAppId(appId);
			}
		}
		
		/// <summary>This method is a hook for visiting classes that use the visitor pattern.</summary>
		/// <param name="visitable">the visiting instance
		/// </param>
		/// <seealso cref="com.evrerio.trax.shared.saps.AsynchronousResponseVisitable.visitProximityResponse(com.evrerio.trax.shared.api.saps.asynch.ProximityResponse)">
		/// </seealso>
		public virtual void  visitResponse(BasicAsynchronousResponseVisitable visitable)
		{
			((AsynchronousResponseVisitable) visitable).visitProximityResponse(this);
		}
	}
}
