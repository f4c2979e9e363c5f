using com.evrerio.trax.shared.ids;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;
namespace com.evrerio.trax.shared.api.saps.asynch
{
	public class ProximityObserved:AppIdStripper, Serialisable
	{
		private sbyte event_Renamed;
		private System.String MT1;
		private System.String MT2;
		
		public virtual sbyte ResponseType
		{
			get
			{
				// The response type is the event code itself, not a fixed value.
				return event_Renamed;
			}
		}
		public virtual int Distance
		{
			get
			{
				return distance;
			}
			
			set
			{
				this.distance = value;
			}
			
		}
		
		public virtual sbyte Event
		{
			get
			{
				return event_Renamed;
			}
			
			set
			{
				this.event_Renamed = value;
			}
			
		}
		/// <summary>
		/// -1 is the distance when none is given, as in the three-argument constructor.
		/// </summary>
		private int distance = - 1;

        /// <summary>
        /// Constructs a new instance of this class. One instance of
        /// ProximityObserved represents the specified distance value at the time
        /// that this class was constructed. Note that at the same time, only one
        /// of two event values can be true at the same time; ProximityEnter,
        /// ProximityExit.
        /// </summary>
        /// <param name="event">A byte representing the event state, either ProximityEnter, ProximityExitor NoProximityEvent.</param>
        /// <param name="MT1">First mobile target's id.</param>
        /// <param name="MT2">Second mobile target's id.</param>
        /// <param name="distance">An int representing the distance in meters.</param>
		public ProximityObserved(sbyte event_Renamed, System.String MT1, System.String MT2, int distance)
		{
			this.event_Renamed = event_Renamed;
			this.distance = distance;
			this.MT1 = MT1;
			this.MT2 = MT2;
		}
		
		public ProximityObserved(sbyte event_Renamed, System.String MT1, System.String MT2):this(event_Renamed, MT1, MT2, - 1)
		{
		}
		
		
		public ProximityObserved()
		{
		}

		
		public virtual void  serialize(Serialisor s)
		{
			((com.evrerio.trax.shared.api.io.ApiSerialisor) s).writeProximityObserved(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			((com.evrerio.trax.shared.api.io.ApiSerialisor) s).readProximityObserved(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return this.GetType() + ", event= " + event_Renamed + ", distance=" + distance + ", MT1=" + MT1 + ", MT2=" + MT2;
		}
		
		
		
		public virtual System.String getMT1()
		{
			return MT1;
		}
		public virtual void  setMT1(System.String mt1)
		{
			this.MT1 = mt1;
		}
		public virtual System.String getMT2()
		{
			return MT2;
		}
		public virtual void  setMT2(System.String mt2)
		{
			this.MT2 = mt2;
		}
		
		public virtual void  stripOffAppId(System.String appId)
		{
			// Both ids are rewritten through decomposeUserId with the same appId.
			MT1 = UserId.decomposeUserId(appId, MT1);
			MT2 = UserId.decomposeUserId(appId, MT2);			
		}
	}
}
