using com.evrerio.trax.client.threadpool;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.shape;
using com.evrerio.trax.shared.threadpool;
namespace com.evrerio.trax.client.positiontrack.external {



	/// <summary> 
	/// External Positioning Provider that allows users to set the position manually through
	/// an appropriate API call.
	/// This may later on be used as broker that translates position information from e.g. a GPS 
	/// device via NMEA messages into Rallato PositionUpdates.
	/// </summary>
	public class ExternalPositionProvider : GenericPositionProvider {

        /// <summary>
        /// No periodic task, period 0 and never sleeping: positions come only from
        /// setManualWGS84Position.
        /// </summary>
        public override IThreadRunnable PeriodicTask
        {
            get
            {
                return null;
            }

        }
        public override int Periodicity
        {
            get
            {
                return 0;
            }

        }
        public override bool Sleeping
        {
            get
            {
                return false;
            }

        }
        public override sbyte Type
        {
            get
            {
                return 3;
            }

        }
        public override PositionListener PositionListener
        {
            set
            {
                // The listener is wrapped so new fixes are delivered on the given single thread,
                // not on the caller's thread.
                base.PositionListener = new NewPositionFixInvoker(value, singleThread);
            }

        }
		private ThreadExecutor singleThread;

        public ExternalPositionProvider(ThreadExecutor singleThread)
        {
            this.singleThread = singleThread;
        }

		/// <summary> Sets the manual position and informs the listeners about the new position.
		/// 
		/// </summary>
		/// <param name="lat">The latitude to set.
		/// </param>
		/// <param name="lng">The longitude to set.
		/// </param>
		/// <param name="z">The z-Coordinate to set.
		/// </param>
		public virtual void  setManualWGS84Position(double lat, double lng, float z) {
			Coord newPosition = new Coord(lat, lng, z);
			PositionUpdate update = new PositionUpdate();
			update.Valid = true;
			update.CoordinateReferenceSystemId = WGS84.Instance.Id;
			update.Position = newPosition;
			update.PositioningMethod = 3;
            update.Time = System.DateTime.Now;
			newPositionFix(update);
		}
		
		/// <summary>
		/// Start, stop, sleep and wakeup do nothing, since there is no source to control.
		/// </summary>
		protected internal override void doStopTrying()
		{}
		
	    protected internal override void doStartTrying()
		{}
		
	    public override void  sleep(int maxDistance, long maxTime)
		{}
		
	    public override void  wakeup()
		{}
	}
}
