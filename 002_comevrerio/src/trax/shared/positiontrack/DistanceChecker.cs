using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Returns a position update once the device has moved <see cref="Distance"/> metres from the
	/// position of the last update it returned. The first fix always triggers.
	/// </summary>
	public class DistanceChecker:PositionChecker, NextUpdateEstimator, Serialisable
	{
		virtual public int Distance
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
		private int distance;
		/// <summary>
		/// Position of the last update returned; null until the first.
		/// </summary>
		private Coord lastSent;
		
		public DistanceChecker(int distance)
		{
			this.distance = distance;
		}
		
		public DistanceChecker()
		{
		}
		
		public virtual PositionUpdate triggersUpdate(PositionUpdate update)
		{
			Coord p = update.Position;
			if (lastSent != null && CoordinateReferenceSystem.getInstanceById(update.CoordinateReferenceSystemId).getDistance(lastSent, p) < distance)
			{
				return null;
			}
			PositionUpdate pu = update.clonePositionUpdate();
			pu.Cause = PositionUpdate.CAUSE_DISTANCE;
			lastSent = new Coord(p.X, p.Y, p.Z);
			return pu;
		}
		
		/// <summary>
		/// Metres still to go from c until the distance is reached; 0 before the first update.
		/// </summary>
		public virtual int getMinDistanceToNextUpdate(CoordinateReferenceSystem refSys, Coord c)
		{
			if (lastSent == null)
			{
				return 0;
			}
			double d = distance - refSys.getDistance(lastSent, c);
			return d > 0?(int) d:0;
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeDistanceChecker(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readDistanceChecker(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}
