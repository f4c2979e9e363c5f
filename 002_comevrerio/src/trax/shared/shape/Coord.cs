/*
 * Stores a point as two doubles and a float and gives it small vector operations, stream
 * serialisation through Serialisor, and value-based hashing and equality. Lat and Lon are aliases
 * for x and y rather than separate fields, so writing Lat also changes X.
 */
namespace com.evrerio.trax.shared.shape
{
	/// <summary>
	/// This concept should better be called point, because in geometry and programming,
	/// a coordinate has a totally different semantics.
	/// 
	/// Backwards compatibility is bad enough though, so we leave it like it is.
	/// </summary>

	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	public class Coord: Serialisable
	{
		private double x;
		private double y;
		/// <summary>
		/// Held as float, unlike x and y, so any value put in z is narrowed.
		/// </summary>
		private float z;

		public virtual double X
		{
			get
			{
				return x;
			}
			set
			{
				this.x = value;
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
				this.y = value;
			}
		}


		public virtual float Z
		{
			get
			{
				return z;
			}
			set
			{
				this.z = value;
			}
		}


		public virtual double Lat
		{
			get
			{
				return x;
			}
			set
			{
				this.x = value;
			}
		}


		public virtual double Lon
		{
			get
			{
				return y;
			}
			set
			{
				this.y = value;
			}
		}

		
		/// <summary>
		/// needed for Serialisation
		/// </summary>
		public Coord()
		{
		}

		public Coord(double x, double y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Coord(double lat, double lon)
		{
			this.x = lat;
			this.y = lon;
			this.z = 0f;
		}
		
		public override string ToString()
		{
			return "x: " + x + " y: " + y + " z: " + z;
		}

		public virtual void serialize(Serialisor s)
		{
			s.writeCoord(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void deserialize(Serialisor s)
		{
			s.readCoord(this);
			s.skipShortLenBytesOfNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		public virtual Coord subtract(Coord other)
		{
			Coord result = new Coord(X - other.X, Y - other.Y, Z - other.Z);
			return result;
		}

		/// <summary>
		/// Standard 3D cross product, e.g. (1,0,0) × (0,1,0) gives nx 0, ny 0, nz 1, that is
		/// (0,0,1); nz goes through a float cast to fit the z field.
		/// </summary>
		public virtual Coord crossProduct(Coord other)
		{
			double nx = this.Y * other.Z - other.Y * this.Z;
			double ny = this.Z * other.X - other.Z * this.X;
			double nz = this.X * other.Y - other.X * this.Y;

			return new Coord(nx, ny, (float)nz); // z loses precission, probably not important
		}

		public virtual double length()
		{
			// Euclidean length including z, e.g. (3,4,0) gives sqrt(25) = 5.
			double l = x * x + y * y + z * z;
			return System.Math.Sqrt(l);
		}


		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			long temp;
			// Each coordinate is scaled by 1,000,000 and truncated toward zero before hashing,
			// e.g. x = 12.3456789 becomes 12345678. The long is then folded to int by xoring its
			// upper half into the lower.
			temp = (long) (x * 1000000);
			result = prime * result + (int) (temp ^ (SupportClass.URShift(temp, 32)));
			temp = (long) (y * 1000000);
			result = prime * result + (int) (temp ^ (SupportClass.URShift(temp, 32)));
			result = prime * result + ((int) (z * 1000000));
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			if (obj == null)
			{
				return false;
			}
			if (GetType() != obj.GetType())
			{
				return false;
			}
			Coord other = (Coord) obj;
			// Compares exact floating-point values with no tolerance.
			if (x != other.x)
			{
				return false;
			}
			if (y != other.y)
			{
				return false;
			}
			if (z != other.z)
			{
				return false;
			}
			return true;
		}
	}
}
