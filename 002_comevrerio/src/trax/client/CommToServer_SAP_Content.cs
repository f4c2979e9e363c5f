/*
 * Sends a DeliverySynchronization from the client to the server.
 */
namespace com.evrerio.trax.client
{
	using DeliverySynchronization = com.evrerio.trax.shared.content.DeliverySynchronization;

	public interface CommToServer_SAP_Content
	{
		void sendDeliverySynchronization(DeliverySynchronization syn);
	}
}
