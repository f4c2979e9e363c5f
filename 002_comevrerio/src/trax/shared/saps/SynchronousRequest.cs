using Serialisable = com.evrerio.trax.shared.io.Serialisable;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// A request answered once by a SynchronousResponse.
	/// </summary>
	public interface SynchronousRequest : Request, Serialisable, AppIdIntegrator, ResolvableNames
	{
		/// <summary>
		/// Calls the visit method of visitable that matches this request's type.
		/// </summary>
		void  visitRequest(BasicSynchronousRequestVisitable visitable);
	}
}
