namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Called by the reader before each connection attempt; it may block.
	/// </summary>
	public interface ConnectionHook
	{
		void  beforeConnection();
	}
}
