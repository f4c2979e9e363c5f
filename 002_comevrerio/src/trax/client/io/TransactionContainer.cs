/*
 * Hashtable that also issues transaction IDs; each read of AndIncCurTransactionId returns the
 * counter, then increments it.
 */
using System.Collections;

namespace com.evrerio.trax.client.io
{
	
	[System.Serializable]
	public class TransactionContainer : Hashtable
	{
		internal int curTransactionId = 0;
		
		public virtual int AndIncCurTransactionId
		{
			get
			{
				int res = curTransactionId;
				curTransactionId++;
				return res;
			}
		}
	}
}
