using com.evrerio.trax.shared.api.saps.asynch;
using BasicAsynchronousResponseVisitable = com.evrerio.trax.shared.saps.BasicAsynchronousResponseVisitable;

namespace com.evrerio.trax.shared.api.saps
{
	/// <summary>
	/// Receives the asynchronous responses of the basic protocol and of the API by their type.
	/// </summary>
	public interface AsynchronousResponseVisitable : BasicAsynchronousResponseVisitable
	{
		void  visitKNNResponse(KNNResponse response);
		
		void  visitProximityResponse(ProximityResponse response);
		
		void  visitRangeTriggerResponse(RangeTriggerResponse response);
	}
}
