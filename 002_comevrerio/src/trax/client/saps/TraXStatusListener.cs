namespace com.evrerio.trax.client.saps
{
	/// <summary>
	/// Told about every change of the client's status.
	/// </summary>
	public interface TraXStatusListener
	{
		void traXStatusChanged(TraXStatus newStatus);
	}
}
