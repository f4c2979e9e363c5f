/*
 * Sends typed PDUs with a transaction ID and bytes; AbleToSend reports readiness.
 */
namespace com.evrerio.trax.client.io
{
	using com.evrerio.trax.client;

	public interface ClientPDUSender
	{
		bool AbleToSend{get;}

		void sendPDU(sbyte type, int transactionId, sbyte[] data);

	}
}
