/*
 * Runnable that delivers one fixed PositionUpdate to one listener when a thread pool runs it.
 */
using PositionListener = com.evrerio.trax.client.positiontrack.PositionListener;
using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;
namespace com.evrerio.trax.client.threadpool
{
	public class PositionListenerInvoker:IThreadRunnable
	{
		private PositionListener tapi;
		private PositionUpdate pu;
		
		public PositionListenerInvoker(PositionListener tapi, PositionUpdate pu)
		{
			this.tapi = tapi;
			this.pu = pu;
		}
		
		public virtual void  Run()
		{
			// The update is the one captured at construction, not the latest.
			this.tapi.newPositionFix(this.pu);
		}
	}
}
