using PositionListener = com.evrerio.trax.client.positiontrack.PositionListener;
using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;
using ThreadExecutor = com.evrerio.trax.shared.threadpool.ThreadExecutor;
namespace com.evrerio.trax.client.threadpool
{
	/// <summary>
	/// Passes every fix on to the wrapped listener as a job of the given executor, so the listener
	/// runs on the executor's thread instead of the caller's.
	/// </summary>
	public class NewPositionFixInvoker:PositionListener
	{
		private PositionListener listener;
		private ThreadExecutor executor;
		
		public NewPositionFixInvoker(PositionListener listener, ThreadExecutor executor)
		{
			this.listener = listener;
			this.executor = executor;
		}
		
		/// <summary>
		/// Without a wrapped listener the fix is dropped.
		/// </summary>
		public virtual void  newPositionFix(PositionUpdate pu)
		{
			if (listener != null)
			{
				executor.execute(new PositionListenerInvoker(listener, pu));
			}
		}
	}
}
