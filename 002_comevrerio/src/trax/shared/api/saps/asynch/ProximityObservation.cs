namespace com.evrerio.trax.shared.api.saps.asynch
{
	
	using com.evrerio.trax.shared.api.io;
	using com.evrerio.trax.shared.ids;
	using com.evrerio.trax.shared.io;
	using com.evrerio.trax.shared.saps;
	
	/// <summary> Observation of two targets getting closer than a proximity distance or moving apart
	/// beyond a separation distance, with a tolerance around these borders.
	/// </summary>
	public class ProximityObservation:Serialisable, AppIdIntegrator
	{
		virtual public int BorderlineTolerance
		{
			get
			{
				return borderlineTolerance;
			}
			
			set
			{
				this.borderlineTolerance = value;
			}
			
		}
		virtual public sbyte TriggerPolicy
		{
			get
			{
				return triggerPolicy;
			}
			
			set
			{
				this.triggerPolicy = value;
			}
			
		}
		virtual public int ProximityDistance
		{
			get
			{
				return proximityDistance;
			}
			
			set
			{
				this.proximityDistance = value;
			}
			
		}
		virtual public int SeparationDistance
		{
			get
			{
				return separationDistance;
			}
			
			set
			{
				this.separationDistance = value;
			}
			
		}
		
		private int proximityDistance;
		private int separationDistance;
		private int borderlineTolerance;
		/// <summary>
		/// Defaults to 1 for instances built with either constructor; nothing in this class reads
		/// it, only the serialisor and callers do.
		/// </summary>
		private sbyte triggerPolicy = 1;
		private System.String MT1;
		private System.String MT2;
		/// <summary>
		/// Hold the names as they were before the first resolveNames call, so repeated resolution
		/// always starts from the unresolved ids.
		/// </summary>
		private System.String originalMt1;
		private System.String originalMt2;
		
		public ProximityObservation(System.String mt1, System.String mt2, int proximityDistance, int separationDistance, int borderlineTolerance)
		{
			this.proximityDistance = proximityDistance;
			this.separationDistance = separationDistance;
			this.borderlineTolerance = borderlineTolerance;
			MT1 = mt1;
			MT2 = mt2;
		}
		
		public ProximityObservation()
		{
		}
		
		public virtual System.String getMT1()
		{
			return MT1;
		}
		
		public virtual void  setMT1(System.String mt1)
		{
			MT1 = mt1;
		}
		
		public virtual System.String getMT2()
		{
			return MT2;
		}
		
		public virtual void  setMT2(System.String mt2)
		{
			MT2 = mt2;
		}
		
		public virtual void  serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeProximityObservation(this);
			// The empty trailer keeps the layout readable by peers that expect extra bytes from a
			// newer version; deserialize skips them in the same order.
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readProximityObservation(this);
			// Must mirror serialize: read the fields first, then skip any bytes a newer sender
			// appended.
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return MT1 + " " + MT2 + ": prox=" + proximityDistance + ", sep=" + separationDistance + ", border=" + borderlineTolerance;
		}
		
		/// <summary> Integrates the appId into identifiers which cannot be directly mapped to a certain app.
		/// This applies only to observed users not to the observing user! It basically means that the app ID is added to user
		/// id of the observed user.
		/// </summary>
		/// <param name="appId">The app ID to integrate.
		/// </param>
		public virtual void  integrateAppId(System.String appId)
		{
			// Both targets are rewritten in place, so calling this twice composes the app ID
			// twice.
			MT1 = UserId.composeUserId(appId, MT1);
			MT2 = UserId.composeUserId(appId, MT2);
		}
		
		public virtual void  resolveNames(NameResolver nr)
		{
			// Only the first call captures the originals; later calls resolve from them, not from
			// an already resolved name.
			if (originalMt1 == null)
				originalMt1 = MT1;
			if (originalMt2 == null)
				originalMt2 = MT2;
			MT1 = nr.getResolvedName(originalMt1);
			MT2 = nr.getResolvedName(originalMt2);
		}
	}
}
