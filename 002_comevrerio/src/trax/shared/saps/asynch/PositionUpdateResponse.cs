/*
 * Asynchronous response that carries one PositionUpdate. visitResponse passes it to
 * visitPositionUpdateResponse of a BasicAsynchronousResponseVisitable. serialize and deserialize
 * move it through a Serialisor as the body followed by a trailing block, always in that order.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;
using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;

namespace com.evrerio.trax.shared.saps.asynch
{
	/// <summary>
	/// A position update sent because a PositionUpdateRequest's job triggered; wire type 4.
	/// </summary>
	public class PositionUpdateResponse:AsynchronousResponse, Response
	{
		virtual public sbyte ResponseType
		{
			get
			{
				return 4;
			}
			
		}
		virtual public PositionUpdate PositionUpdate
		{
			get
			{
				return pu;
			}
			
			set
			{
				this.pu = value;
			}
			
		}
		
		private PositionUpdate pu;
		
		public PositionUpdateResponse(PositionUpdate pu)
		{
			this.pu = pu;
		}
		
		/// <summary>
		/// Leaves pu null until deserialize or the PositionUpdate setter fills it, so ToString
		/// prints PU= with nothing after it.
		/// </summary>
		public PositionUpdateResponse()
		{
		}
		
		public virtual void  visitResponse(BasicAsynchronousResponseVisitable visitable)
		{
			visitable.visitPositionUpdateResponse(this);
		}
		
		/// <summary>
		/// A position update holds no user id, so nothing changes.
		/// </summary>
		public virtual void  stripOffAppId(System.String appId)
		{
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writePositionUpdateResponse(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readPositionUpdateResponse(this);
			// This mirrors serialize: the trailing block is skipped only after the body has been
			// read, in the order it was written.
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return "PositionUpdateResponse: PU=" + pu;
		}
	}
}
