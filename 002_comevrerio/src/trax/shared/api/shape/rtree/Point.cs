using System;

namespace com.evrerio.trax.shared.api.shape.rtree
{

	public class Point
	{
		private double x;
		private double y;

		public virtual double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}


		public virtual double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		public Point(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Computes the distance between this <code>Point</code> and
		/// the closest <code>Point</code> on the border of the supplied
		/// <code>Rectangle</code>. If the <code>Point</code> is inside the <code>Rectangle</code>,
		/// the distance is 0.
		/// </summary>
		/// <param name="r"> The <code>Rectangle</code> to get the distance from </param>
		/// <returns> The minimum distance between this
		/// <code>Point</code> and the <code>Point</code> of r </returns>
		public virtual double minDistance(Rectangle r)
		{
			// Sums the squared gap on each axis where the point lies outside the rectangle. An
			// axis within the span adds nothing, so a point inside or on the border gives 0. For
			// example, (0,0) against x 3..5 and y 4..6 gives sqrt(9+16)=5.
			double dist = 0.0;

			if (x < r.Xmin)
			{
				double d = r.Xmin - x;
				dist += d * d;
			} else if (x > r.Xmax)
			{
				double d = x - r.Xmax;
				dist += d * d;
			}

			if (y < r.Ymin)
			{
				double d = r.Ymin - y;
				dist += d * d;
			} else if (y > r.Ymax)
			{
				double d = y - r.Ymax;
				dist += d * d;
			}

			return Math.Sqrt(dist);
		}

		public virtual double minDistance(Point p)
		{
			double dx = p.x - x;
			double dy = p.y - y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
	}

}
