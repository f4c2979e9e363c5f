/*
 * Builds the initial DeliverySynchronization for connection control.
 */
namespace com.evrerio.trax.client.saps
{
	using DeliverySynchronization = com.evrerio.trax.shared.content.DeliverySynchronization;

	public interface ContentDeliveryManager_SAP_ConnectionControl
	{
		DeliverySynchronization buildInitialDeliverySynchronization();
	}
}
