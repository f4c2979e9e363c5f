using com.evrerio.trax.shared.api.saps.synch;
using BasicSynchronousRequestVisitable = com.evrerio.trax.shared.saps.BasicSynchronousRequestVisitable;

namespace com.evrerio.trax.shared.api.saps
{
	/// <summary>
	/// Receives the synchronous requests of the basic protocol and of the API by their type.
	/// </summary>
	public interface SynchronousRequestVisitable : BasicSynchronousRequestVisitable
	{
		void  visitRangeRequest(RangeRequest request);
		
		void  visitSynchronousGeneralStatusRequest(SynchronousGeneralStatusRequest request);
	}
}
