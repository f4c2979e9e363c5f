using Serialisable = com.evrerio.trax.shared.io.Serialisable;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// The answer to a SynchronousRequest.
	/// </summary>
	public interface SynchronousResponse : Response, Serialisable, AppIdStripper
	{
	}
}
