/*
 * Asynchronous request for the position updates of one target, carrying the PositionUpdateJob that
 * drives them. visitRequest passes it to visitPositionUpdateRequest of the visitor. serialize
 * writes the request and then a trailing block, and deserialize reads them back in that same
 * order.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;
using PositionUpdateJob = com.evrerio.trax.shared.positiontrack.PositionUpdateJob;

namespace com.evrerio.trax.shared.saps.asynch
{
	/// <summary>
	/// Asks for the position updates of one target whenever its PositionUpdateJob triggers; wire
	/// type 4.
	/// </summary>
	public class PositionUpdateRequest:AsynchronousSingleTargetRequest
	{
		override public sbyte RequestType
		{
			get
			{
				return 4;
			}
			
		}
		virtual public PositionUpdateJob Job
		{
			get
			{
				return job;
			}
			
			set
			{
				this.job = value;
			}
			
		}
		
		private PositionUpdateJob job;
		
		public PositionUpdateRequest(System.String id, System.String handleId, System.String MT, PositionUpdateJob job):base(id, handleId, MT)
		{
			this.job = job;
		}
		
		/// <summary>
		/// Leaves job null until deserialize or the Job setter fills it.
		/// </summary>
		public PositionUpdateRequest()
		{
		}
		
		public override void  visitRequest(BasicAsynchronousRequestVisitable visitable)
		{
			visitable.visitPositionUpdateRequest(this);
		}
		
		public override void  serialize(Serialisor s)
		{
			s.writePositionUpdateRequest(this);
			// This trailing block comes after the body, and deserialize skips it at the same
			// point, so the two methods must keep this order.
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(Serialisor s)
		{
			s.readPositionUpdateRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return "PositionUpdateRequest, " + base.ToString() + ", job=" + job;
		}
	}
}
