/*
 * An axis-aligned box given by xmin, ymin, xmax and ymax. Containment includes the border, while
 * intersects requires real overlap. The CoordinateReferenceSystem parameters are ignored, and the
 * distance estimates return 0. Serialization goes through Serialisor, followed by a
 * length-prefixed trailer.
 */
using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.shape
{
	
	public class Rectangle:Serialisable, IRectangle, Shape, DistanceEstimator
	{
		virtual public double Xmax
		{
			
			get
			{
				return xmax;
			}
			
			set
			{
				this.xmax = value;
			}
			
		}
		virtual public double Xmin
		{
			
			get
			{
				return xmin;
			}
			
			set
			{
				this.xmin = value;
			}
			
		}
		virtual public double Ymax
		{
			
			get
			{
				return ymax;
			}
			
			set
			{
				this.ymax = value;
			}
			
		}
		virtual public double Ymin
		{
			
			get
			{
				return ymin;
			}
			
			set
			{
				this.ymin = value;
			}
			
		}
		virtual public Coord Center
		{
			get
			{
				// Midpoint of each axis; for example, (0, 0)–(4, 2) gives (2, 1).
				return new Coord((this.Xmin + this.Xmax) / 2, (this.Ymin + this.Ymax) / 2);
			}
			
		}
		private double xmin;
		private double xmax;
		private double ymin;
		private double ymax;
		
		/// <summary>
		/// The arguments come in the order xmin, ymin, xmax, ymax, unlike the ToString order
		/// xmin/xmax/ymin/ymax. Nothing checks that min is at most max.
		/// </summary>
		public Rectangle(double xmin, double ymin, double xmax, double ymax)
		{
			this.xmax = xmax;
			this.xmin = xmin;
			this.ymax = ymax;
			this.ymin = ymin;
		}
		
		
		public Rectangle()
		{
			// required empty constructor for Serialisable
		}
		
		/// <summary>
		/// Uses the coordinate's X and Y directly, whatever refSys is.
		/// </summary>
		public virtual bool contains(CoordinateReferenceSystem refSys, Coord coord)
		{
			return this.contains(coord.X, coord.Y);
		}
		
		/// <summary>
		/// Points on the border count as inside.
		/// </summary>
		private bool contains(double x, double y)
		{
			return (x >= this.xmin && y >= this.ymin && x <= this.xmax && y <= this.ymax);
		}
		
		/// <summary>
		/// Returns the smallest box covering both. For example, (0, 0, 1, 1) and (2, -1, 3, 0) give
		/// (0, -1, 3, 1).
		/// </summary>
		public static Rectangle union(Rectangle a, Rectangle b)
		{
			return new Rectangle(System.Math.Min(a.xmin, b.xmin), System.Math.Min(a.ymin, b.ymin), System.Math.Max(a.xmax, b.xmax), System.Math.Max(a.ymax, b.ymax));
		}
		
		/// <summary>
		/// Returns this same instance, so changing the result through its setters changes this
		/// rectangle.
		/// </summary>
		public virtual Rectangle getBoundingBox(CoordinateReferenceSystem refSys)
		{
			return this;
		}
		
        public override string ToString()
        {
            return xmin + "/" + xmax + "/" + ymin + "/" + ymax;
        }
		
		/// <summary>
		/// Always 0, whatever the point.
		/// </summary>
		public virtual int getMinDistanceToEnter(CoordinateReferenceSystem refSys, Coord p)
		{
			return 0;
		}
		
		public virtual int getMinDistanceToLeave(CoordinateReferenceSystem refSys, Coord p)
		{
			return 0;
		}
		
		/// <summary>
		/// Requires the exact same runtime type, so an instance of a subclass never equals a plain
		/// Rectangle.
		/// </summary>
		public  override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (obj == null)
				return false;
			if (this.GetType() != obj.GetType())
				return false;
			Rectangle other = (Rectangle) obj;
			if (this.xmax != other.xmax)
				return false;
			if (this.xmin != other.xmin)
				return false;
			if (this.ymax != other.ymax)
				return false;
			if (this.ymin != other.ymin)
				return false;
			return true;
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		/// <summary>
		/// Reads the body and then skips the trailer, in the same order serialize writes them.
		/// </summary>
		public virtual void  deserialize(Serialisor s)
		{
			s.readRectangle(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeRectangle(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		/// <summary>
		/// Uses strict comparisons, so boxes that only touch do not intersect. For example, (0, 0,
		/// 1, 1) and (1, 0, 2, 1) fail because 1 &lt; 1 is false.
		/// </summary>
		public virtual bool intersects(Rectangle o)
		{
			return (o.xmin < this.xmax) && (o.xmax > this.xmin) && (o.ymin < this.ymax) && (o.ymax > this.ymin);
		}
		
		/// <summary>
		/// The hash depends on values that the setters can change, so a rectangle changed while
		/// used as a hash key will no longer be found.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				// Adding 0.0 turns -0.0 into 0.0, which Equals treats as the same value.
				int hash = 17;
				hash = hash * 31 + (this.xmin + 0.0).GetHashCode();
				hash = hash * 31 + (this.ymin + 0.0).GetHashCode();
				hash = hash * 31 + (this.xmax + 0.0).GetHashCode();
				hash = hash * 31 + (this.ymax + 0.0).GetHashCode();
				return hash;
			}
		}
	}
}
