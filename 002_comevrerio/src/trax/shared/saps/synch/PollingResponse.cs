/*
 * Synchronous answer that holds an array of PositionUpdates. It passes through a Serialisor as the
 * body followed by a trailing block, read in the order it was written. Its text form lists the
 * updates separated by commas.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;
using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;

namespace com.evrerio.trax.shared.saps.synch
{
	/// <summary>
	/// The positions answering a PollingRequest; wire type 4.
	/// </summary>
	public class PollingResponse:SynchronousResponse, Response
	{
		virtual public sbyte ResponseType
		{
			get
			{
				return 4;
			}
			
		}
		virtual public PositionUpdate[] PositionUpdates
		{
			get
			{
				return pus;
			}
			
			set
			{
				this.pus = value;
			}
			
		}
		
		private PositionUpdate[] pus;
		
		public PollingResponse(PositionUpdate[] pus)
		{
			this.pus = pus;
		}
		
		public PollingResponse()
		{
		}
		
		/// <summary>
		/// Position updates hold no user id, so nothing changes.
		/// </summary>
		public virtual void  stripOffAppId(System.String appId)
		{
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writePollingResponse(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readPollingResponse(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// A null array counts as empty, so ToString returns an empty string instead of
			// throwing.
			int n = (pus == null?0:pus.Length);
			for (int i = 0; i < n; i++)
			{
				// The separator is added only once some text exists, so updates A and B give "A,
				// B". An entry that prints as empty adds no separator after it.
				if (sb.Length > 0)
				{
					sb.Append(", ");
				}
				sb.Append(pus[i]);
			}
			return sb.ToString();
		}
	}
}
