/*
 * Forwards each OpenConnectionListener callback to a wrapped listener by queuing a Runner on a
 * ThreadExecutor. The client therefore runs on the pool's thread instead of the caller's, and any
 * order between callbacks depends on the pool.
 */
using com.evrerio.trax.shared.io.openConnection;

namespace com.evrerio.trax.shared.threadpool
{
	public class ThreadedOpenConnectionNotifier : OpenConnectionListener
	{
		private OpenConnectionListener client;
		private ThreadExecutor pool;
		
		public ThreadedOpenConnectionNotifier(OpenConnectionListener c, ThreadExecutor pool)
		{
			this.pool = pool;
			this.client = c;
		}
		
		/// <summary>
		/// Carries a callback code along with the connection and the PDU that the call needs.
		/// </summary>
		private class Runner : IThreadRunnable
		{
			private void  InitBlock(ThreadedOpenConnectionNotifier enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public ThreadedOpenConnectionNotifier Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public Runner(ThreadedOpenConnectionNotifier enclosingInstance, int which, GenericOpenConnectionClient t, sbyte[] pdu)
			{
				InitBlock(enclosingInstance);
				this.t = t;
				this.pdu = pdu;
				this.which = which;
			}
			
			private ThreadedOpenConnectionNotifier enclosingInstance;
			private int which;
			private GenericOpenConnectionClient t;
			private sbyte[] pdu;
			
			/// <summary>
			/// Code 0 means disconnected, 1 connected, 2 PDUReceived and 4 forgetLookupToken. Code
			/// 3 and any other value return without calling the client.
			/// </summary>
			public virtual void Run()
			{
				switch (which)
				{    
					case 0: 
						Enclosing_Instance.client.disconnected(t);
						return ;
					
					case 1: 
						Enclosing_Instance.client.connected(t);
						return ;
					
					case 2: 
						Enclosing_Instance.client.PDUReceived(pdu, t);
						return ;
					
					case 4: 
						Enclosing_Instance.client.forgetLookupToken();
						return ;
					
					case 3: 
					default: 
						return ;
					
				}
			}
		}
		
		public virtual void  disconnected(GenericOpenConnectionClient t)
		{
			pool.execute(new ThreadedOpenConnectionNotifier.Runner(this, 0, t, null));
		}
		
		public virtual void  connected(GenericOpenConnectionClient t)
		{
			pool.execute(new ThreadedOpenConnectionNotifier.Runner(this, 1, t, null));
		}
		
		public virtual void  PDUReceived(sbyte[] pdu, GenericOpenConnectionClient t)
		{
			// The client gets the same array reference later on a pool thread, so it sees any
			// changes the caller makes to the array after this call.
			pool.execute(new ThreadedOpenConnectionNotifier.Runner(this, 2, t, pdu));
		}
		
		public virtual void  forgetLookupToken()
		{
			// Uses code 4 and passes no connection and no PDU.
			pool.execute(new ThreadedOpenConnectionNotifier.Runner(this, 4, null, null));
		}
	}
}
