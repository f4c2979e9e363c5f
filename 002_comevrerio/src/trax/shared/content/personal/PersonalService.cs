/*
 * Serialisable pair of a subscription id and a transaction id. serialize and deserialize hand the
 * fields to the Serialisor and then handle its trailing int-length block, in the same order on
 * both sides.
 */
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.io;


namespace com.evrerio.trax.shared.content.personal
{
	public class PersonalService : Serialisable, Transactionable
	{
		private long subscriptionId;
		private int transactionId;

		public virtual int TransactionId
		{
			get { return transactionId; }
			set { this.transactionId = value; }
		}

		public virtual long SubscriptionId
		{
			get { return subscriptionId; }
			set { this.subscriptionId = value; }
		}

		public PersonalService(long subscriptionId, int transactionId)
		{
			this.subscriptionId = subscriptionId;
			this.transactionId = transactionId;
		}

		/// <summary>
		/// Leaves both ids at zero until deserialize or the setters fill them.
		/// </summary>
		public PersonalService()
		{
		}

		public virtual void deserialize(Serialisor s)
		{
			s.readPersonalService(this);
			s.skipIntLenBytesOfNewerVersion();
		}

		public virtual void serialize(Serialisor s)
		{
			s.writePersonalService(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		public override string ToString()
		{
			return "subscriptionId=" + subscriptionId + ", transactionId=" + transactionId;
		}
	}
}
