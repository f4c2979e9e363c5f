namespace com.evrerio.trax.shared.content
{
	
	/// <summary>
	/// Something that carries a transaction id, which Serialisor reads and writes as an int.
	/// </summary>
	public interface Transactionable
	{
		int TransactionId
		{
			get;
			set;
		}
	}
}
