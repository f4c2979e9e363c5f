using com.evrerio.trax.shared.saps.asynch;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Receives the asynchronous responses of the basic protocol by their type.
	/// </summary>
	/// <seealso cref="AsynchronousResponse.visitResponse"/>
	public interface BasicAsynchronousResponseVisitable
	{
		void  visitPositionUpdateResponse(PositionUpdateResponse response);
		
		void  visitStatusResponse(StatusResponse response);
	}
}
