using com.evrerio.me.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.me.shared.events
{
	/// <summary>
	/// PointAnchor java to c# porting
	/// </summary>
	public class PointAnchor:LocationAnchor, PBSerialisable
	{

	    private Coord point;
        
        public virtual Coord Point
		{
			get
			{
				return point;
			}
			
			set
			{
				this.point = value;
			}
			
		}
		
		/// <summary>
		/// Lat writes X and Lng writes Y; both throw if point is null.
		/// </summary>
		public virtual double Lat
		{
			set
			{
				point.X = value;
			}
			
		}
		public virtual double Lng
		{
			set
			{
				point.Y = value;
			}
			
		}

		public virtual Coord Center
		{
			get
			{
				return point;
			}
			
		}
		
		public PointAnchor():base()
		{
            // The -1,-1 placeholder keeps point non-null so the Lat and Lng setters work before a
            // real position is set.
            point = new Coord(-1d, -1d, 0f);
		}
		
		public PointAnchor(Coord point):base()
		{
            this.point = point;
		}

		public virtual void  deserialize(PBSerialisor s)
		{
            s.readPointAnchor(this);
			// This type uses a one-byte length marker, unlike the short marker of the other types;
			// serialize must match.
			s.Serialisor.skipByteLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(PBSerialisor s)
		{
            s.writePointAnchor(this);
            s.Serialisor.writeZeroByteLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override bool Equals(System.Object obj)
		{
			if (obj is PointAnchor)
			{
				PointAnchor other = (PointAnchor) obj;
				// Throws if this anchor's point is null; equality depends only on the point.
				return point.Equals(other.Point);
			}
			
			return false;
		}
		
		public override int GetHashCode()
		{
			return point.GetHashCode();
		}
		
		/// <summary> 
		/// </summary>
		/// <param name="currentPosition">
		/// </param>
		/// <returns>
		/// false because PointAnchors never expire
		/// </returns>
		public virtual bool eventWithinLifetimeRange(Coord currentPosition)
		{
			// Always false, so lifetime checks never end a point anchor.
			return false;
		}
		
		/// <summary> 
		/// </summary>
		/// <param name="currentPosition">
		/// </param>
		/// <returns>
		/// false because PointAnchors are never visible too early
		/// </returns>
		public virtual bool eventWithinVisibilityRange(Coord currentPosition)
		{
            return false;
		}
		
		/// <summary> 
		/// </summary>
		/// <param name="currentPosition">
		/// </param>
		/// <returns>
		/// distance from point anchor to given position in meters
		/// </returns>
		public virtual int getDistance(Coord currentPosition)
		{
            // The WGS84 distance is truncated to whole meters; 12.9 m becomes 12.
            return (int)com.evrerio.trax.shared.coordref.WGS84.Instance.getDistance(currentPosition, this.point);
		}
		
		/// <summary> 
		/// </summary>
		/// <param name="currentPosition">
		/// </param>
		/// <returns>
		/// 0 because PointAnchors are never visible too early
		/// </returns>
		public virtual int getDistanceToNextCheck(Coord currentPosition)
		{
			// Returning 0 asks for a new check at once instead of a distance to wait for.
			return 0;
		}
		
		public override System.String ToString()
		{
			System.String result = GetType().FullName;
			// A null point gives only the type name, with no coordinates.
			if (this.point != null)
			{
				result = result + ": " + this.point.ToString();
			}
			return result;
		}
	}
}
