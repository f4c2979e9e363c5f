using Serialisable = com.evrerio.trax.shared.io.Serialisable;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// A response to an AsynchronousRequest, delivered to the App of the request's handle.
	/// </summary>
	public interface AsynchronousResponse : Response, Serialisable, AppIdStripper
	{
		/// <summary>
		/// Calls the visit method of visitable that matches this response's type.
		/// </summary>
		void  visitResponse(BasicAsynchronousResponseVisitable visitable);
	}
}
