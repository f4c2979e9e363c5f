using com.evrerio.trax.shared.shape;
namespace com.evrerio.trax.shared.coordref
{
	
	
	public class Angle
	{
		public static readonly double PI_TIMES_2 = (System.Math.PI * 2.0);
		public static readonly double PI_OVER_2 = (System.Math.PI / 2.0);
		public static readonly double PI_OVER_4 = (System.Math.PI / 4.0);
		private static readonly double PI_BY_180 = (System.Math.PI/180.0);
		
		
		/// <summary>
		/// Converts an angle measured in radians to an approximately equivalent
		/// angle measured in degrees.
		/// </summary>
		/// <param name="radians">The angle in radians.</param>
		/// <returns>The angle in degrees.</returns>
		public static double toDegrees(double radians)
		{
			// Example: PI/2 radians gives 90 degrees.
			return radians * 180 / System.Math.PI;
		}
		
		public static double toRadians(double angleDegrees)
		{
			// Example: 180 degrees gives PI radians.
			return angleDegrees * PI_BY_180;
		}
		
		/// <summary>
		/// Returns the angle of the vector from p0 to p1, measured from the
		/// positive x-axis.
		/// </summary>
		/// <param name="p0">The origin of the vector.</param>
		/// <param name="p1">The end of the vector.</param>
		/// <returns>The angle of the vector.</returns>
		public static double angle(Coord p0, Coord p1)
		{
			double dx = p1.X - p0.X;
			double dy = p1.Y - p0.Y;
			return CoordMath.atan2(dy, dx);
		}
		
		public static double angle(Coord p)
		{
			return CoordMath.atan2(p.Y, p.X);
		}
		
		/// <summary>
		/// Returns the angle between the line segment (tip1-tail) to the line
		/// segment (tip2-tail). The angle is never greater than Pi.
		/// </summary>
		public static double angleBetween(Coord tip1, Coord tail, Coord tip2)
		{
			double dx1 = tip1.X - tail.X;
			double dy1 = tip1.Y - tail.Y;
			double dx2 = tip2.X - tail.X;
			double dy2 = tip2.Y - tail.Y;
			double angle1 = CoordMath.atan2(dy1, dx1);
			double angle2 = CoordMath.atan2(dy2, dx2);
			return Angle.diff(angle1, angle2);
		}
		
        /// <summary>
        /// Returns the angle of the two segments defined by 3 coordinates.
        /// Note that it will always resulta a positive angle, meaning that if
        /// it a test is done like follows:
        /// {l1,p2,r0},{l1,p2,r2},{l1,p2,b} the result will result the correct
        /// angle values for l1, r0, and r2 but it will result a 180 degree
        /// angle value for b, because both b and l1 has an angle of 0 degree,
        /// which according to this method is interpreted as 180 degree.
        /// </summary>	
		public static double interiorAngle(Coord p0, Coord p1, Coord p2)
		{
			// Both angles are taken from p1, so p1 is the vertex; the result is the absolute
			// difference of two atan2 values and may exceed PI, unlike angleBetween.
			double a1 = angle(p1, p0);
			double a2 = angle(p1, p2);
			return System.Math.Abs(a2 - a1);
		}
		
		/// <summary>
		/// Returns the angle that results from subtracting value multiples of 2*pi from angle.
		/// </summary>
		/// <param name="angle">Angle to be normalized, in radians.</param>
		/// <returns>Normalized value of angle, in radians.</returns>
		public static double normalize(double angle)
		{
			// Brings the angle into [-PI, PI]; an input of 3*PI gives PI.
			while (angle > System.Math.PI)
				angle -= PI_TIMES_2;
			while (angle < - System.Math.PI)
				angle += PI_TIMES_2;
			return angle;
		}
		
		/// <summary>
		/// Returns the angle that results from adding multiples of 2*pi to a negative angle.
		/// </summary>
		/// <param name="angle">Angle to be normalized, in radians.</param>
		/// <returns>Normalized value of angle, in radians.</returns>
		public static double normalizePositive(double angle)
		{
			// Only raises negative angles; values of 2*PI or more are returned unchanged.
			while (angle < 0.0)
				angle += PI_TIMES_2;
			return angle;
		}
		
		public static double diff(double ang1, double ang2)
		{
			double r;
			
			if (ang1 < ang2) {
				r = ang2 - ang1;
			}
			else {
				r = ang1 - ang2;
			}
			// Takes the shorter way round the circle, so the result lies in [0, PI]; e.g. angles
			// 0.1 and 6.0 give about 0.38, not 5.9.
			if (r > System.Math.PI) {
				r = PI_TIMES_2 - r;
			}
			return r;
		}
	}
}
