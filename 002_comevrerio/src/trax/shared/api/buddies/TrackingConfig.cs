/*
 * Holds one tracking mode: whether tracking is on, how often and after how far to send updates,
 * and the distances that end the mode. The two next-config links turn several instances into a
 * graph of modes. Proximity leads to one successor and separation to the other. The constructor
 * leaves both links null, so they must be set through the setters after all configs exist, which
 * also lets two configs point at each other.
 */
namespace com.evrerio.trax.shared.api.buddies
{
	public class TrackingConfig
	{
		private int proximityDistanceToLeaveConfig;

		private int separationDistanceToLeaveConfig;

		private int borderlineDistance;

		private int updateDistanceMeters;

		private int updatePeriodicitySeconds;

		/// <summary>
		/// Successor mode once ProximityDistanceToLeaveConfig is reached; null until set.
		/// </summary>
		private TrackingConfig nextConfigOnProximity;

		/// <summary>
		/// Successor mode once SeparationDistanceToLeaveConfig is reached; null until set.
		/// </summary>
		private TrackingConfig nextConfigOnSeparation;

		private bool enableTracking;

		/// <returns> Returns the updateDistance. </returns>
		public virtual int UpdateDistanceMeters
		{
			get
			{
				return updateDistanceMeters;
			}
		}

		/// <returns> Returns the updatePeriodicity. </returns>
		public virtual int UpdatePeriodicitySeconds
		{
			get
			{
				return updatePeriodicitySeconds;
			}
		}

		public virtual int ProximityDistanceToLeaveConfig
		{
			get
			{
				return proximityDistanceToLeaveConfig;
			}
		}

		public virtual int SeparationDistanceToLeaveConfig
		{
			get
			{
				return separationDistanceToLeaveConfig;
			}
		}


		public virtual TrackingConfig NextConfigOnProximity
		{
			get
			{
				return nextConfigOnProximity;
			}
			set
			{
				nextConfigOnProximity = value;
			}
		}


		public virtual TrackingConfig NextConfigOnSeparation
		{
			get
			{
				return nextConfigOnSeparation;
			}
			set
			{
				nextConfigOnSeparation = value;
			}
		}


		public virtual int BorderlineDistance
		{
			get
			{
				return borderlineDistance;
			}
		}

		public virtual bool EnableTracking
		{
			get
			{
				return enableTracking;
			}
		}

		/// <summary>
		/// The constructor sets only the value fields; the successor links stay null here.
		/// </summary>
		public TrackingConfig(bool enableTracking, int proximityDistanceToLeaveConfig, int separationDistanceToLeaveConfig, int borderlineDistance, int updateDistanceMeters, int updatePeriodicitySeconds)
		{
			this.enableTracking = enableTracking;
			this.borderlineDistance = borderlineDistance;
			this.proximityDistanceToLeaveConfig = proximityDistanceToLeaveConfig;
			this.separationDistanceToLeaveConfig = separationDistanceToLeaveConfig;
			this.updateDistanceMeters = updateDistanceMeters;
			this.updatePeriodicitySeconds = updatePeriodicitySeconds;
		}
	}
}
