/*
 * Told when a transaction finished or was not executed because sending was not possible.
 */
namespace com.evrerio.trax.client.io
{
	public interface TransactionListener
	{
		void transactionFinished(Transaction t);
		void transactionNotExecutedBecauseNotAbleToSend(Transaction t);
	}
}
