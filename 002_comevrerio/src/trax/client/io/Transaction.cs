/*
 * Holds one synchronous request with its callback, together with the fields for the data returned
 * in the synchronous response. Being a Semaphor, an instance can itself be waited on and
 * signalled.
 */
using System;
using SynchronousRequest = com.evrerio.trax.shared.saps.SynchronousRequest;
using NonBlockingSynchApp_SAP_TraXAPI = com.evrerio.trax.shared.saps.NonBlockingSynchApp_SAP_TraXAPI;
using Semaphor = com.evrerio.trax.shared.threadpool.Semaphor;
using TraXLog = com.evrerio.trax.shared.io.logging.TraXLog;
namespace com.evrerio.trax.client.io
{
	
	public class Transaction:Semaphor
	{
		virtual public int Id
		{
			get
			{
				return this.id;
			}
			
		}
		private int id;
		
		/// <summary>Data returned from PDU_TYPE_SYNCH_RESP
		/// </summary>
		public sbyte returnType;
		
		/// <summary>Data returned from PDU_TYPE_SYNCH_RESP
		/// </summary>
		public int returnId;
		
		public SynchronousRequest request;
		
		public NonBlockingSynchApp_SAP_TraXAPI callback;

		/// <summary>Data returned from PDU_TYPE_SYNCH_RESP
		/// </summary>
		public System.IO.BinaryReader result;
		
		public Transaction(TransactionContainer server)
		{
			// The id is read from AndIncCurTransactionId while the container's lock is held, so
			// concurrent constructions read it one at a time.
			lock (server)
			{
				id = server.AndIncCurTransactionId;
			}
		}

		public Transaction(TransactionContainer server, SynchronousRequest request, NonBlockingSynchApp_SAP_TraXAPI callback)
		{
			lock (server)
			{
				id = server.AndIncCurTransactionId;
			}
			this.request = request;
			this.callback = callback;
		}

		/// <summary>
		/// Takes a given id instead of drawing one from a container. The ref parameter is only
		/// read.
		/// </summary>
		public Transaction(ref int id)
		{
			this.id = id;
		}
		
		public override System.String ToString()
		{
			return "Transaction#" + id + ", returnType=" + returnType + ", id=" + id + ", returnId=" + returnId + ", din=" + result;
		}
	}
}
