using com.evrerio.trax.shared.api.saps.asynch;
using BasicAsynchronousRequestVisitable = com.evrerio.trax.shared.saps.BasicAsynchronousRequestVisitable;

namespace com.evrerio.trax.shared.api.saps
{
	/// <summary>
	/// Receives the asynchronous requests of the basic protocol and of the API by their type.
	/// </summary>
	public interface AsynchronousRequestVisitable : BasicAsynchronousRequestVisitable
	{
		void  visitKNNRequest(KNNRequest request);
		
		void  visitProximityRequest(ProximityRequest request);
		
		void  visitRangeTriggerRequest(RangeTriggerRequest request);
	}
}
