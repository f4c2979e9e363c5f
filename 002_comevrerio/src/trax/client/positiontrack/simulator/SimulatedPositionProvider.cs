/*
 * Produces simulated fixes. Each Run call asks the subclass for a coordinate and wraps it in a
 * WGS84 PositionUpdate with local time, method 4 and a confidence of 200 meters. It then feeds the
 * update into the inherited newPositionFix. The periodic task is the instance itself, scheduled
 * every sl milliseconds.
 */
namespace com.evrerio.trax.client.positiontrack.simulator
{
	
	using com.evrerio.trax.shared.positiontrack;
	using com.evrerio.trax.shared.shape;
	
	public abstract class SimulatedPositionProvider:GenericPositionProvider, IThreadRunnable

	{
		/// <summary> {@inheritDoc}*</summary>
		virtual public int SleepInterval
		{
			set
			{
				this.sl = value;
			}
			
		}
		override public IThreadRunnable PeriodicTask
		{
			get
			{
				return this;
			}
			
		}
		override public int Periodicity
		{
			get
			{
				return sl;
			}
			
		}
		override public sbyte Type
		{
			get
			{
				return 4;
			}
			
		}
		override public bool Sleeping
		{
			get
			{
				return false;
			}
			
		}
		private int sl = 1000;

        /// <summary>
        /// The base constructor without an executor leaves the invoker null, so each fix is
        /// processed synchronously inside Run.
        /// </summary>
        protected SimulatedPositionProvider(): base()
        {
        }
		
		protected internal abstract Coord calculatePositionFix();
		
		
		public  virtual void  Run()
		{
			PositionUpdate pu = new PositionUpdate();
			pu.CoordinateReferenceSystemId = com.evrerio.trax.shared.coordref.WGS84.Instance.Id;
			pu.Position = calculatePositionFix();
			pu.Time = System.DateTime.Now;
			pu.PositioningMethod = 4;
			PositionUpdateFieldManager.setConfidenceMeters(pu, 200);
			// If calculatePositionFix returns exactly 0.0 for both latitude and longitude, the
			// base class drops the fix silently.
			newPositionFix(pu);
		}
		
		/// <summary> {@inheritDoc}*</summary>
		override public void  sleep(int maxDistance, long maxTime)
		{
		}
		
		/// <summary> {@inheritDoc}*</summary>
		override public void  wakeup()
		{
		}
		
		/// <summary> {@inheritDoc}*</summary>
		override protected internal void  doStopTrying()
		{
		}
		
		/// <summary> {@inheritDoc}*</summary>
		override protected internal void  doStartTrying()
		{
			// Produces one fix immediately. After startReporting, reporting is already on, so the
			// fix reaches the listener; after startTrying alone, it only updates the fix time.
			Run();
		}
	}
}
