using System.Collections;

namespace com.evrerio.trax.client.io
{
	
	/// <summary>This type is used by client programmers to request actions from the server within a transaction. The
	/// client programmer needs to create instances of this class by passing to the constructor a transaction (eg a
	/// NotificationTransaction or a LocationUpdateTransaction) and the request type.  Use one of the request
	/// types listed in the com.evrerio.trax.shared.io.RequestTypes interface
	/// </summary>
	
	public class Request
	{
		
		/// <summary>the request data</summary>
		public virtual sbyte[] Data
		{
			// The request payload as a signed byte array; its layout depends on the request type.
			get
			{
				return data;
			}
			
			set
			{
				this.data = value;
			}
			
		}
		/// <summary>The request type, use com.evrerio.trax.shared.io.RequestTypes</summary>
		public virtual sbyte RequestType
		{
			get
			{
				return requestType;
			}
			
			set
			{
				this.requestType = value;
			}
			
		}
		/// <summary>The transaction the request belongs to.
		/// instance of NotificationTransaction or LocationUpdateTransaction
		/// </summary>
		public virtual Transaction Transaction
		{
			get
			{
				return transaction;
			}
			
			set
			{
				this.transaction = value;
			}
			
		}
		/// <summary>Container object for the transaction </summary>
		public virtual System.Collections.Hashtable TransactionContainer
		{
			get
			{
				return transactionContainer;
			}
			
			set
			{
				this.transactionContainer = value;
			}
			
		}
		/// <summary>Container object for the transaction </summary>
		private System.Collections.Hashtable transactionContainer;
		/// <summary>Instance of Transaction </summary>
		private Transaction transaction;
		/// <summary>The request type (from RequestTypes class)</summary>
		private sbyte requestType;
		/// <summary>Data needed by the server to complete the request, for joinchannel request it would be   the channel password as a byte array, for registration it would be  username and password. Each transaction implementation contains convenience  methods for passing required data to its requests.
		/// </summary>
		private sbyte[] data;
		
		/// <summary>Constructs a new request isntance </summary>
		public Request(System.Collections.Hashtable transactionContainer, Transaction transaction, sbyte requestType, sbyte[] data)
		{
			this.transactionContainer = transactionContainer;
			this.transaction = transaction;
			this.requestType = requestType;
			this.data = data;
		}
	}
}
