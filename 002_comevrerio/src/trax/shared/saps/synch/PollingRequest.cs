/*
 * Synchronous polling request for several targets. It dispatches to visitPollingRequest and passes
 * through a Serialisor as the body followed by a trailing block.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.saps.synch
{
	/// <summary>
	/// Asks once for the last known positions of the targets; wire type 4.
	/// </summary>
	public class PollingRequest:SynchronousMultiTargetRequest
	{
		override public sbyte RequestType
		{
			get
			{
				return 4;
			}
			
		}
		
		public PollingRequest(System.String[] MTs):base(MTs)
		{
		}
		
		public PollingRequest()
		{
		}
		
		/// <summary>
		/// Only newMTs go into the copy, through the one-argument constructor, so the copy keeps
		/// nothing else from this request.
		/// </summary>
		public override MultiTarget copyFlat(System.String[] newMTs)
		{
			return new PollingRequest(newMTs);
		}
		
		public override void  visitRequest(BasicSynchronousRequestVisitable visitable)
		{
			visitable.visitPollingRequest(this);
		}
		
		public override void  serialize(Serialisor s)
		{
			s.writePollingRequest(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(Serialisor s)
		{
			s.readPollingRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
	}
}
