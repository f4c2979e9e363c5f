using com.evrerio.trax.shared.saps.asynch;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Receives the asynchronous requests of the basic protocol by their type.
	/// </summary>
	/// <seealso cref="AsynchronousRequest.visitRequest"/>
	public interface BasicAsynchronousRequestVisitable
	{
		void  visitPositionUpdateRequest(PositionUpdateRequest request);
		
		void  visitNamedStatusRequest(NamedStatusRequest request);
		
		void  visitUnnamedStatusRequest(UnnamedStatusRequest request);
	}
}
