using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.shape
{
	/// <summary>
	/// Area bounded by the closed ring of its corners; the last corner joins the first again.
	/// Like Rectangle, containment compares the raw X and Y; distances are in metres.
	/// </summary>
	public class Polygon:Shape, DistanceEstimator, Serialisable
	{
		/// <summary>
		/// Setting the corners rebuilds the edges, so changing an element of the array in place
		/// is not seen.
		/// </summary>
		virtual public Coord[] Coords
		{
			get
			{
				return coords;
			}
			
			set
			{
				this.coords = value;
				int n = value == null?0:value.Length;
				edges = new Edge[n];
				for (int i = 0; i < n; i++)
				{
					edges[i] = new Edge(value[i], value[(i + 1) % n]);
				}
			}
			
		}
		private Coord[] coords;
		private Edge[] edges = new Edge[0];
		
		public Polygon()
		{
			// required empty constructor for Serialisable
		}
		
		/// <summary>
		/// Even-odd rule: a ray from the point crosses the edges an odd number of times when it is
		/// inside; fewer than 3 corners enclose nothing.
		/// </summary>
		public virtual bool contains(CoordinateReferenceSystem refSys, Coord p)
		{
			bool @in = false;
			for (int i = 0; i < edges.Length; i++)
			{
				Coord a = edges[i].start;
				Coord b = edges[i].end;
				if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < a.X + (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y))
				{
					@in = !@in;
				}
			}
			return @in;
		}
		
		/// <summary>
		/// Smallest box around the corners; a zero box when there are none.
		/// </summary>
		public virtual Rectangle getBoundingBox(CoordinateReferenceSystem refSys)
		{
			if (coords == null || coords.Length == 0)
			{
				return new Rectangle(0, 0, 0, 0);
			}
			Rectangle bb = new Rectangle(coords[0].X, coords[0].Y, coords[0].X, coords[0].Y);
			for (int i = 1; i < coords.Length; i++)
			{
				bb.Xmin = System.Math.Min(bb.Xmin, coords[i].X);
				bb.Ymin = System.Math.Min(bb.Ymin, coords[i].Y);
				bb.Xmax = System.Math.Max(bb.Xmax, coords[i].X);
				bb.Ymax = System.Math.Max(bb.Ymax, coords[i].Y);
			}
			return bb;
		}
		
		public virtual int getMinDistanceToEnter(CoordinateReferenceSystem refSys, Coord p)
		{
			return contains(refSys, p)?0:distanceToBorder(refSys, p);
		}
		
		public virtual int getMinDistanceToLeave(CoordinateReferenceSystem refSys, Coord p)
		{
			return contains(refSys, p)?distanceToBorder(refSys, p):0;
		}
		
		/// <summary>
		/// Metres to the nearest edge. The nearest point of each edge is found in a plane scaled to
		/// km at the point's latitude (WGS84) and then measured by the reference system. No edges
		/// give int.MaxValue.
		/// </summary>
		private int distanceToBorder(CoordinateReferenceSystem refSys, Coord p)
		{
			double sx = 1;
			double sy = 1;
			if (refSys is WGS84)
			{
				sx = WGS84.KM_PER_LAT;
				sy = WGS84.getKmPerLong(p.X);
			}
			double min = int.MaxValue;
			for (int i = 0; i < edges.Length; i++)
			{
				Coord a = edges[i].start;
				Coord b = edges[i].end;
				double ex = (b.X - a.X) * sx;
				double ey = (b.Y - a.Y) * sy;
				double len2 = ex * ex + ey * ey;
				double t = len2 > 0?((p.X - a.X) * sx * ex + (p.Y - a.Y) * sy * ey) / len2:0;
				t = System.Math.Max(0, System.Math.Min(1, t));
				double d = refSys.getDistance(p, new Coord(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y)));
				if (d < min)
				{
					min = d;
				}
			}
			return (int) min;
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readPolygon(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writePolygon(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
	}
}
