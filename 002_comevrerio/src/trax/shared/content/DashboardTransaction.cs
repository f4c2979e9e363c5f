using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
	
	/// <summary>
	/// The dashboard fields as of a transaction id; a negative id tells the client to reset.
	/// </summary>
	public class DashboardTransaction:Serialisable, Transactionable
	{
		virtual public FieldList Fields
		{
			get
			{
				return fields;
			}
			
			set
			{
				this.fields = value;
			}
			
		}
		virtual public int TransactionId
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
		private FieldList fields;
		private int transactionId;
		
		public DashboardTransaction()
		{
			// for serializable
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readDashboardTransaction(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		/// <summary>
		/// Fields must be set: the serialisor writes them without a null check.
		/// </summary>
		public virtual void  serialize(Serialisor s)
		{
			s.writeDashboardTransaction(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return "DashboardTransaction transactionId " + transactionId;
		}
	}
}
