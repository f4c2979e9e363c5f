/*
 * Records a source-of-synch value, a service id, a transaction id and a scale. These are
 * serialised through the Serialisor with a short-length trailer.
 */
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.content.personal
{
	
	public class PersonalServiceSynchronization:Serialisable, Transactionable, SourceOfSynchIdentifieable
	{
		/// <summary>
		/// Both constructors run this shared initializer first. It sets scale to 4, and the full
		/// constructor then overwrites it with its argument.
		/// </summary>
		private void  InitBlock()
		{
			this.scale = 4;
		}
		public virtual sbyte Scale
		{
			get
			{
				return scale;
			}
			
			set
			{
				this.scale = value;
			}			
		}
		public virtual int SourceOfSynch
		{
			get
			{
				return sourceOfSynch;
			}
			
			set
			{
				this.sourceOfSynch = value;
			}
			
		}
		public virtual int TransactionId
		{
			get
			{
				return transactionId;
			}
			
			set
			{
				this.transactionId = value;
			}
			
		}
		/// <summary>
		/// ServiceId reads and writes the field named subscriptionId, which is also the name
		/// ToString prints it under.
		/// </summary>
		public virtual long ServiceId
		{
			get
			{
				return subscriptionId;
			}
			
			set
			{
				this.subscriptionId = value;
			}
			
		}
		private long subscriptionId;
		private int transactionId;
		private int sourceOfSynch;
		private sbyte scale;
		
		/// <summary>
		/// Scale is left out of this text.
		/// </summary>
		public override System.String ToString()
		{
			return "subscriptionId=" + subscriptionId + ", transactionId=" + transactionId + ", sourceOfSynch=" + sourceOfSynch;
		}
		
		/// <summary>
		/// Leaves the id and transaction fields at zero and sets scale to 4.
		/// </summary>
		public PersonalServiceSynchronization()
		{
			InitBlock();
		}

		
		public PersonalServiceSynchronization(int sourceOfSynch, long serviceId, int transactionId, sbyte scale)
		{
			InitBlock();
			this.sourceOfSynch = sourceOfSynch;
			this.subscriptionId = serviceId;
			this.transactionId = transactionId;
			this.scale = scale;
		}
		
		
		/// <seealso cref="Serialisable#deserialize(Serialisor)">
		/// </seealso>
		public virtual void  deserialize(Serialisor s)
		{
			s.readPersonalServiceSynchronization(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		/// <seealso cref="Serialisable#serialize(Serialisor)">
		/// </seealso>
		public virtual void  serialize(Serialisor s)
		{
			// The trailing short-length call must mirror skipShortLenBytesOfNewerVersion in
			// deserialize.
			s.writePersonalServiceSynchronization(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}
