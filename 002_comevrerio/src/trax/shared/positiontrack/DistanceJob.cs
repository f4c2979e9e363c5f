using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
	/// <summary>
	/// Reports the position each time the device has moved a given number of metres.
	/// </summary>
	public class DistanceJob:PositionUpdateJob
	{
		virtual public sbyte Type
		{
			get
			{
				// Type code 2 marks this job kind.
				return 2;
			}
			
		}
		virtual public DistanceChecker DistanceChecker
		{
			get
			{
				return distanceChecker;
			}
			set
			{
				this.distanceChecker = value;
			}
		}
		virtual public long MinMillisToNextUpdate
		{
			get
			{
				return distanceChecker.MinMillisToNextUpdate;
			}
			
		}
		private DistanceChecker distanceChecker;
		
		public DistanceJob(int meters)
		{
			distanceChecker = new DistanceChecker(meters);
		}
		
		/// <summary>
		/// Leaves the checker null until deserialization or the setter fills it.
		/// </summary>
		public DistanceJob()
		{
		}
		
		public override System.String ToString()
		{
			return "DistanceJob (type=" + Type + "), meters=" + distanceChecker.Distance;
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeDistanceJob(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readDistanceJob(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public virtual PositionUpdate triggersUpdate(PositionUpdate update)
		{
			return distanceChecker.triggersUpdate(update);
		}
		
		public virtual int getMinDistanceToNextUpdate(CoordinateReferenceSystem cr, Coord c)
		{
			return distanceChecker.getMinDistanceToNextUpdate(cr, c);
		}
	}
}
