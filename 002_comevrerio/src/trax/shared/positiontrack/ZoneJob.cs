using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Reports entering and leaving a zone. The side of the zone changes only when the trigger
	/// tests 1 (inside) or 2 (outside); the band between keeps the last side, so a device on the
	/// border does not report back and forth.
	/// </summary>
	public class ZoneJob:PositionUpdateJob
	{
		virtual public sbyte Type
		{
			get
			{
				// Type code 4 marks this job kind.
				return 4;
			}
			
		}
		virtual public ZoneTrigger ZoneTrigger
		{
			get
			{
				return zoneTrigger;
			}
			set
			{
				this.zoneTrigger = value;
			}
		}
		/// <summary>
		/// Which changes are reported, as bits of the test results: 1 entering, 2 leaving, 3 both.
		/// </summary>
		virtual public sbyte Mode
		{
			get
			{
				return mode;
			}
			set
			{
				this.mode = value;
			}
		}
		/// <summary>
		/// 0 reports every change; 1 reports only the first one, after which the job is spent.
		/// </summary>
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
		/// <summary>
		/// Never triggers on time, so it reports the longest wait.
		/// </summary>
		virtual public long MinMillisToNextUpdate
		{
			get
			{
				return System.Int32.MaxValue;
			}
			
		}
		private ZoneTrigger zoneTrigger;
		private sbyte mode;
		private sbyte triggerPolicy;
		/// <summary>
		/// Last side, 1 inside or 2 outside; 0 until the first fix outside the band, so that fix
		/// is reported as a change.
		/// </summary>
		private sbyte side;
		private bool spent;
		
		public ZoneJob()
		{
		}
		
		public override System.String ToString()
		{
			return "ZoneJob (type=" + Type + "), mode=" + mode + ", policy=" + triggerPolicy + ", trigger=" + zoneTrigger;
		}
		
		public virtual PositionUpdate triggersUpdate(PositionUpdate update)
		{
			sbyte now = zoneTrigger.test(CoordinateReferenceSystem.getInstanceById(update.CoordinateReferenceSystemId), update.Position);
			if (spent || now == 0 || now == side)
			{
				return null;
			}
			side = now;
			if ((mode & now) == 0)
			{
				return null;
			}
			spent = triggerPolicy == 1;
			PositionUpdate pu = update.clonePositionUpdate();
			pu.Cause = now == 1?PositionUpdate.CAUSE_ZONE_ENTERED:PositionUpdate.CAUSE_ZONE_LEFT;
			return pu;
		}
		
		/// <summary>
		/// Metres to the nearest border whose crossing would be reported. 0 when the trigger
		/// cannot estimate distances; the largest distance once the job is spent.
		/// </summary>
		public virtual int getMinDistanceToNextUpdate(CoordinateReferenceSystem cr, Coord c)
		{
			DistanceEstimator est = zoneTrigger as DistanceEstimator;
			if (spent)
			{
				return 1073741823;
			}
			if (est == null)
			{
				return 0;
			}
			int min = 1073741823;
			if (side != 1 && (mode & 1) != 0)
			{
				min = System.Math.Min(min, est.getMinDistanceToEnter(cr, c));
			}
			if (side != 2 && (mode & 2) != 0)
			{
				min = System.Math.Min(min, est.getMinDistanceToLeave(cr, c));
			}
			return min;
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeZoneJob(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readZoneJob(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}
