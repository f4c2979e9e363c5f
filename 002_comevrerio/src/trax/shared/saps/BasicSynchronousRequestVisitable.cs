using com.evrerio.trax.shared.saps.synch;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// Receives the synchronous requests of the basic protocol by their type.
	/// </summary>
	/// <seealso cref="SynchronousRequest.visitRequest"/>
	public interface BasicSynchronousRequestVisitable
	{
		void  visitPollingRequest(PollingRequest request);
		
		void  visitNotificationRequest(NotificationRequest request);
	}
}
