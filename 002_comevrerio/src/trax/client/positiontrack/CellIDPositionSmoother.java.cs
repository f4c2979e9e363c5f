/*
 * Filters position fixes before forwarding them to Listener, holding back a fix that jumps
 * implausibly far from the last accepted one. newPositionFix accepts a fix at once when there is
 * no earlier fix, the reference system changed, or a fix is already waiting; otherwise
 * checkVelocity decides between acceptPU and delayPU. A delayed fix is scheduled on the
 * SingleCPUThread. When its task fires, it is accepted only if no other fix was accepted or
 * delayed in the meantime, which processDelayedPU checks by reference against waitingPU.
 */
using System;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.threadpool;
using PU = com.evrerio.trax.shared.positiontrack.PositionUpdate;

namespace com.evrerio.trax.client.positiontrack
{
	
	/// <summary>This hack improves the position stability when no GPS location provider
	/// is available and the CELL ID or the PJA location provider is used.  One edge case:
	/// A delayed position update might still be delayed if another position updates arrives
	/// within the delay period; however it is in a different cell.  Hence two position
	/// updates are delayed, and only the last one is published.
	/// </summary>
	
	public class CellIDPositionSmoother : PositionListener
	{
		public virtual PositionListener Listener
		{
			get
			{
				return listener;
			}
			
			set
			{
				this.listener = value;
			}
			
		}
		/// <summary>
		/// Caches the reference system, looking it up again only when the fix's system id differs
		/// from the cached one.
		/// </summary>
		private PU ValidCoordinateSystem
		{
			set
			{
				if (sys == null || sys.Id != value.CoordinateReferenceSystemId)
				{
					sys = com.evrerio.trax.shared.coordref.CoordinateReferenceSystem.getInstanceById(value.CoordinateReferenceSystemId);
				}
			}
			
		}
		private static readonly int MY_LOG_LEVEL = TraXLog.LOG_LEVEL_FINEST;
		private PositionListener listener;
		private PU lastAcceptedPU;
		private PU waitingPU;
		private com.evrerio.trax.shared.coordref.CoordinateReferenceSystem sys;
		private com.evrerio.trax.shared.threadpool.SingleCPUThread singleCPUThread;
		
		public CellIDPositionSmoother(com.evrerio.trax.shared.threadpool.SingleCPUThread singleCPUThread)
		{
			this.singleCPUThread = singleCPUThread;
		}
		
		public virtual void  newPositionFix(PU pu)
		{
			bool first = (lastAcceptedPU == null);
			// While a fix is waiting, the next fix is accepted unchecked; that clears waitingPU,
			// so the delayed fix is ignored when its task runs.
			bool noJumpDetermination = first || pu.CoordinateReferenceSystemId != lastAcceptedPU.CoordinateReferenceSystemId || waitingPU != null;
			
			if (noJumpDetermination)
			{
				acceptPU(pu);
				return ;
			}
			
			bool valid = checkVelocity(pu);
			
			if (valid)
			{
				acceptPU(pu);
			}
			else
			{
				delayPU(pu);
			}
		}
		
		private bool checkVelocity(PU newPu)
		{
			ValidCoordinateSystem = newPu;
			double jumpDistance = sys.getDistance(newPu.Position, lastAcceptedPU.Position);
			
			if (TraXLog.isLoggable(MY_LOG_LEVEL))
				TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Jump distance " + jumpDistance);
			
			// Jumps under 100 pass. Up to 2000 the speed must be under 41 per second, beyond that
			// under 83. For example, 500 in 10 s gives 50, so the fix is delayed, while 3000 in 60
			// s gives 50 and passes.
			if (jumpDistance < 100)
				return true;
			
			double velocity = getVelocity(lastAcceptedPU, newPu);
			
			if (jumpDistance > 2000)
				return velocity < 83;
			
			return velocity < 41;
		}
		
		private void  delayPU(PU pu)
		{
			if (TraXLog.isLoggable(MY_LOG_LEVEL))
				TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Delaying position fix " + pu);
			
			waitingPU = pu;
			// The runnable captures this exact fix so the callback can tell whether it is still
			// the one waiting.
			singleCPUThread.executeLater(new AnonymousClassRunnable(this, pu), 60000);
		}

        private class AnonymousClassRunnable : IThreadRunnable
		{
            private CellIDPositionSmoother enclosingInstance;
			
			private PU delayedPU;

            public AnonymousClassRunnable(CellIDPositionSmoother enclosingInstance, PU delayedPU)
            {
				InitBlock(enclosingInstance);
				this.delayedPU = delayedPU;
            }

            private void InitBlock(CellIDPositionSmoother enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }

            public CellIDPositionSmoother Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }
            }
			public virtual void  Run()
			{
				Enclosing_Instance.processDelayedPU(delayedPU);
			}
		}
		
		private void  processDelayedPU(PU delayedPU)
		{
			if (waitingPU == delayedPU)
			{
				if (TraXLog.isLoggable(MY_LOG_LEVEL))
					TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Accepting delayed position fix " + delayedPU);
				
				acceptPU(delayedPU);
			}
			else
			{
				if (TraXLog.isLoggable(MY_LOG_LEVEL))
					TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Ignoring delayed position fix " + delayedPU);
			}
		}
		
		private double getVelocity(PU lastPU, PU newPu)
		{
			ValidCoordinateSystem = newPu;
			
			double jumpDistance = sys.getDistance(newPu.Position, lastPU.Position);
			// Ticks are divided as longs, so the millisecond gap is truncated; a zero gap makes
			// the velocity infinite, so the fix is delayed.
			double jumpTime = (newPu.Time.Ticks - lastPU.Time.Ticks) / TimeSpan.TicksPerMillisecond;
			double velocity = jumpDistance / jumpTime * 1000; // in m/ms; *1000 ==> convert to m/s
			
			if (TraXLog.isLoggable(MY_LOG_LEVEL))
				TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Jump time " + jumpTime);
			if (TraXLog.isLoggable(MY_LOG_LEVEL))
				TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Jump velocity " + velocity);
			
			return velocity;
		}
		
		private void  acceptPU(PU pu)
		{
			if (TraXLog.isLoggable(MY_LOG_LEVEL))
				TraXLog.log(MY_LOG_LEVEL, "[CellIDPositionSmoother] Accepting position fix " + pu);
			
			lastAcceptedPU = pu;
			waitingPU = null;
			
			// Listener must be set before the first fix, because it is called unconditionally.
			listener.newPositionFix(pu);
		}
	}
}
