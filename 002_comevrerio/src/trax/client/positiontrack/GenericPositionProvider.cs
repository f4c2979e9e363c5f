/*
 * Gives position sources a shared pipeline for incoming fixes. newPositionFix drops null fixes and
 * fixes at latitude and longitude both 0.0. It then handles the fix on the caller's thread, or
 * passes it to a NewPositionFixInvoker that calls back into doNewPositionFix through
 * PositionProcessor. doNewPositionFix records when the fix arrived, tells the hot listener about
 * the first fix after a failure, and forwards and stores the fix only while reporting is on.
 * startTrying and stopTrying run the subclass hooks only when the trying state actually changes,
 * and startReporting also starts trying.
 */
namespace com.evrerio.trax.client.positiontrack
{
	
	using com.evrerio.trax.client.threadpool;
	using com.evrerio.trax.shared.positiontrack;
	using com.evrerio.trax.shared.threadpool;
	
	/// <summary> Implements parts of the PositionProvider interface for reusability. Extensions are expected to implement the
	/// periodic task.
	/// 
	/// </summary>
	public abstract class GenericPositionProvider:PositionProvider, PositionProviderEfficiencyControl, PositionListener
	{
		virtual public com.evrerio.trax.shared.positiontrack.PositionUpdate LastKnownPosition
		{
			get
			{
				// Null until a fix arrives while reporting is on; stopReporting and stopTrying set
				// it back to null.
				return lastPu;
			}
			
		}
		virtual public PositionListener PositionListener
		{
			set
			{
				this.pl = value;
			}
			
		}
		virtual public PositionProviderHotListener HotListener
		{
			set
			{
				this.hl = value;
			}
			
		}
		virtual public bool Available
		{
			get
			{
				
				return true;
			}
			
		}
		abstract public int Periodicity
		{
			get;
			
		}
		abstract public sbyte Type
		{
			get;
			
		}
		abstract public bool Sleeping
		{
			get;
			
		}
		abstract public IThreadRunnable PeriodicTask
		{
			get;
			
		}
		
		/// <summary>
		/// Time in milliseconds of the most recent accepted fix; it stays 0 until the first fix
		/// arrives, and doIsHot measures the age from it.
		/// </summary>
		private long lastPos;
		private com.evrerio.trax.shared.positiontrack.PositionUpdate lastPu;
		private bool reporting;
		private bool trying;
		/// <summary>
		/// Starts true and is set false by every accepted fix; a failed isHot check or stopTrying
		/// sets it true again, so the next fix while trying notifies the hot listener again.
		/// </summary>
		private bool no_success = true;
		private PositionListener pl;
		private PositionProviderHotListener hl;
		private NewPositionFixInvoker npfi;
		
		
		/// <summary>
		/// With an executor, every fix goes through the invoker; this instance is passed both as
		/// the enclosing instance and as the provider reported to the hot listener.
		/// </summary>
		protected internal GenericPositionProvider(ThreadExecutor threadExecutor)
		{
			npfi = new NewPositionFixInvoker(new PositionProcessor(this, this), threadExecutor);
		}
		
		/// <summary>
		/// Without an executor npfi stays null, so fixes are processed directly on the thread that
		/// calls newPositionFix.
		/// </summary>
		protected internal GenericPositionProvider()
		{
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  newPositionFix(com.evrerio.trax.shared.positiontrack.PositionUpdate pu)
		{
			if (pu == null || (pu.Position.Lat == 0.0 && pu.Position.Lon == 0.0))
				return ;
			if (npfi == null)
			{
				doNewPositionFix(pu, this);
			}
			else
			{
				npfi.newPositionFix(pu);
			}
		}
		
		private void  doNewPositionFix(com.evrerio.trax.shared.positiontrack.PositionUpdate pu, GenericPositionProvider gpp)
		{
			if (no_success && trying)
			{
				if (hl != null)
					hl.positionProviderIsHot(gpp);
			}
			// The time is updated even when reporting is off, so isHot reflects that fixes are
			// arriving regardless of whether they are forwarded.
			lastPos = (System.DateTime.UtcNow.Ticks - 621355968000000000L) / 10000;
			no_success = false;
			if (reporting)
			{
				if (pl != null)
					pl.newPositionFix(pu);
				// The stored fix changes only while reporting, so reReportLastFix never repeats a
				// fix that arrived while reporting was off.
				lastPu = pu;
			}
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  reReportLastFix()
		{
			if (lastPu != null)
			{
				if (pl != null)
					pl.newPositionFix(lastPu);
			}
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual bool isHot(int maxAge)
		{
			bool res = doIsHot(maxAge);
			// A failed check re-arms the hot notification for the next fix.
			if (!res)
				no_success = true;
			return res;
		}
		
		protected internal virtual bool doIsHot(int maxAge)
		{
			// Example: with lastPos 10000 and now 15000, a maxAge of 5000 gives 5000 <= 5000, so
			// true; a maxAge of 4999 gives false.
			return ((System.DateTime.UtcNow.Ticks - 621355968000000000L) / 10000 - lastPos <= maxAge);
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  stopReporting()
		{
			reporting = false;
			lastPu = null;
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  startReporting()
		{
			reporting = true;
			// A repeated call is harmless, because startTrying returns early when trying is
			// already on.
			startTrying();
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  startTrying()
		{
			if (trying)
				return ;
			trying = true;
			doStartTrying();
		}
		
		/// <summary> {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  stopTrying()
		{
			if (!trying)
				return ;
			trying = false;
			// Stopping also ends reporting, clears the stored fix and re-arms the hot
			// notification.
			reporting = false;
			lastPu = null;
			no_success = true;
			doStopTrying();
		}
		
		protected internal abstract void  doStartTrying();
		
		protected internal abstract void  doStopTrying();
		
		public abstract void  sleep(int param1, long param2);
		
		public abstract void  wakeup();

        /// <summary>
        /// Adapter through which the invoker delivers fixes back into the private doNewPositionFix.
        /// </summary>
        private class PositionProcessor : PositionListener
        {
            private void InitBlock(GenericPositionProvider enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }

            public virtual void newPositionFix(com.evrerio.trax.shared.positiontrack.PositionUpdate pu)
            {
                Enclosing_Instance.doNewPositionFix(pu, gpp);
            }

            public GenericPositionProvider Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }
            private GenericPositionProvider enclosingInstance;
            private GenericPositionProvider gpp;

            public PositionProcessor(GenericPositionProvider enclosingInstance, GenericPositionProvider gpp)
            {
                InitBlock(enclosingInstance);
                this.gpp = gpp;
            }
        }
		
	}
}
