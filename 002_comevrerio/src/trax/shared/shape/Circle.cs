using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.shape
{
	/// <summary>
	/// Circle around a centre, with the radius in metres as measured by the reference system.
	/// </summary>
	public class Circle:Shape, DistanceEstimator, Serialisable
	{
		virtual public Coord Center
		{
			get
			{
				return center;
			}
			
			set
			{
				this.center = value;
			}
			
		}
		virtual public int Radius
		{
			get
			{
				return radius;
			}
			
			set
			{
				this.radius = value;
			}
			
		}
		private Coord center;
		private int radius;
		
		public Circle(Coord center, int radius)
		{
			this.center = center;
			this.radius = radius;
		}
		
		public Circle()
		{
			// required empty constructor for Serialisable
		}
		
		/// <summary>
		/// Points on the rim count as inside.
		/// </summary>
		public virtual bool contains(CoordinateReferenceSystem refSys, Coord p)
		{
			return refSys.getDistance(center, p) <= radius;
		}
		
		/// <summary>
		/// For WGS84 the box is in degrees, 1% wider than the radius so that the rough km per degree
		/// never cuts the circle; it is as wide as the circle is at its latitude farthest from the
		/// equator. Other systems are taken as metric.
		/// </summary>
		public virtual Rectangle getBoundingBox(CoordinateReferenceSystem refSys)
		{
			double dx = radius;
			double dy = radius;
			if (refSys is WGS84)
			{
				dx = radius * 1.01 / (WGS84.KM_PER_LAT * 1000);
				double kmPerLong = WGS84.getKmPerLong(System.Math.Min(90, System.Math.Abs(center.X) + dx));
				dy = kmPerLong > 0?System.Math.Min(180, radius * 1.01 / (kmPerLong * 1000)):180;
			}
			return new Rectangle(center.X - dx, center.Y - dy, center.X + dx, center.Y + dy);
		}
		
		/// <summary>
		/// Metres from the point to the rim, or 0 when the point is inside.
		/// </summary>
		public virtual int getMinDistanceToEnter(CoordinateReferenceSystem refSys, Coord p)
		{
			double d = refSys.getDistance(center, p) - radius;
			return d > 0?(int) d:0;
		}
		
		/// <summary>
		/// Metres from the point to the rim, or 0 when the point is outside.
		/// </summary>
		public virtual int getMinDistanceToLeave(CoordinateReferenceSystem refSys, Coord p)
		{
			double d = radius - refSys.getDistance(center, p);
			return d > 0?(int) d:0;
		}
		
		public override System.String ToString()
		{
			return "Circle(" + center + ", radius " + radius + ")";
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readCircle(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeCircle(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
	}
}
