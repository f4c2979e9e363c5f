using System;
namespace com.evrerio.trax.shared.coordref
{
	
	public class CoordMath
	{
		private const double PI = 3.14159265358979;
		private const int TABLE_SIZE = 4096;
		private static double[] cosTable;
		private static double[] sinTable;
		private const double FINE_TABLE_BREAK = 0.05;
		private const double PIdiv2 = System.Math.PI / 2.0;
		private const double PIdiv4 = System.Math.PI / 4.0;
		private const double PIdiv6 = System.Math.PI / 6.0;
		private const double PIdiv12 = System.Math.PI / 12.0;
		
		/// <summary> 
		/// Computes the sinus value from the internal table. Is faster than Math.sin() method
		/// if the parameter d is only accurate up to two decimal places.
		/// </summary>
		/// <deprecated> not as accurate as sinFromTable.
		/// </deprecated>
		public static double sinFromTableOld(double d)
		{
			// The table spans the range -2π to 2π in 4096 steps. The index is taken modulo the
			// table size, so any angle wraps into it.
			int index = (int) (((d + (2 * PI)) / (4 * PI)) * TABLE_SIZE);
			index %= TABLE_SIZE;
			if (index < 0)
				index += TABLE_SIZE;
			return sinTable[index];
		}
		
		/// <summary> 
		/// computes sinus using linear interpolation within the table.
		/// </summary>
		public static double sinFromTable(double d)
		{
			// For example, d = 0 maps to d2 = 2048, the table's centre, with weights 0 and 1.
			double d2 = ((d + (2 * PI)) / (4 * PI)) * TABLE_SIZE;
			int index1 = (int) (d2);
			int index2 = index1 + 1;
			double weight1 = d2 - index1;
			// weight1 + weight2 = 1. The lower entry is weighted by its distance to the upper
			// index, which gives linear interpolation.
			double weight2 = index2 - d2;
			index1 %= TABLE_SIZE;
			if (index1 < 0)
				index1 += TABLE_SIZE;
			// Wrapping index2 makes the last slot interpolate towards slot 0, one full table span
			// later.
			index2 %= TABLE_SIZE;
			if (index2 < 0)
				index2 += TABLE_SIZE;
			
			return sinTable[index1] * weight2 + sinTable[index2] * weight1;
		}
		
		/// <summary> 
		/// computes cos using linear interpolation within the table.
		/// </summary>
		public static double cosFromTable(double d)
		{
			double d2 = ((d + (2 * PI)) / (4 * PI)) * TABLE_SIZE;
			int index1 = (int) (d2);
			int index2 = index1 + 1;
			double weight1 = d2 - index1;
			double weight2 = index2 - d2;
			index1 %= TABLE_SIZE;
			if (index1 < 0)
				index1 += TABLE_SIZE;
			index2 %= TABLE_SIZE;
			if (index2 < 0)
				index2 += TABLE_SIZE;
			
			return cosTable[index1] * weight2 + cosTable[index2] * weight1;
		}
		
		/// <summary> 
		/// Computes the cosinus value from the internal table. Is faster than Math.cos() method
		/// if the parameter d is only accurate up to two decimal places.
		/// </summary>
		/// <deprecated> not as accurate as cosFromTable.
		/// </deprecated>
		public static double cosFromTableOld(double d)
		{
			int index = (int) (((d + (2 * PI)) / (4 * PI)) * TABLE_SIZE);
			index %= TABLE_SIZE;
			if (index < 0)
				index += TABLE_SIZE;
			return cosTable[index];
		}
		
		static CoordMath()
		{
			cosTable = new double[TABLE_SIZE];
			sinTable = new double[TABLE_SIZE];
			
			for (int i = 0; i < TABLE_SIZE; i++)
			{
				double radians = (((double) i) * 4 * PI) / ((double) TABLE_SIZE) - (2 * PI);
				sinTable[i] = System.Math.Sin(radians);
				cosTable[i] = System.Math.Cos(radians);
			}
		}
		/// <summary> 
		/// computes arcsin for the given value.
		/// </summary>
		/// <param name="d">must be in the interval [-1;1], else NaN is returne
		/// 
		/// </param>
		
		public static double asin(double d)
		{
			// Inputs outside [-1, 1] return NaN. The endpoints are handled separately because the
			// tangent form would divide by zero there.
			if (d < -1 || d > 1)
			{
				return double.NaN;
			}
			
			if (d == (- 1))
				return (-PIdiv2);
			
			if (d == 1)
				return PIdiv2;
			
			return atan(d / (double) System.Math.Sqrt(1.0 - d * d));
		}
		
		public static double atan2(double d, double d1)
		{
			if (d == 0.0 && d1 > 0.0)
				return (0.0);
			if (d == 0.0 && d1 < 0.0)
				return (System.Math.PI);
			if (d > 0.0 && d1 == 0.0)
				return (PIdiv2);
			if (d < 0.0 && d1 == 0.0)
				return (-PIdiv2);
			if (d1 > 0.0)
			{
				return (atan((double) d / d1));
			}
			if (d1 < 0.0)
			{
				// The quadrant is chosen by the sign of d. d = 0 with d1 < 0 is already handled
				// above.
				return ((d >= 0.0 ? 1.0 : - 1.0) * (System.Math.PI - atan(System.Math.Abs(d / d1))));
			}
			// Reached only when d1 is 0 and d is 0 or NaN, so the division gives NaN.
			return atan(d / d1);
		}
		
		public static double atan(double d)
		{
			bool sign = false, oversign = false;
			int sum = 0;
			if (d < 0.0)
			{
				d = -d;
				sign = true;
			}
			// Uses atan(x) = π/2 - atan(1/x) to reduce the argument to [0, 1].
			if (d > 1.0)
			{
				d = 1.0 / d;
				oversign = true;
			}
			// Each pass applies tan(a - π/6) = (√3·x - 1)/(x + √3), where 1.732050807569 is √3.
			// The loop runs until x ≤ π/12, and each pass adds π/6 back later.
			while (d > PIdiv12)
			{
				sum++;
				double k = (d + 1.732050807569);
				k = 1.0 / k;
				d = d * 1.732050807569;
				d -= 1.0;
				d *= k;
			}
			double d2 = d * d;
			// Rational approximation of atan, valid for small arguments.
			double xx = (d2 + 1.4087812);
			xx = 0.55913709 / xx;
			xx += 0.60310579;
			xx -= (0.05160454 * d2);
			xx *= d;
			for (; sum > 0; sum--)
				xx += PIdiv6;
			if (oversign)
				xx = PIdiv2 - xx;
			if (sign)
				xx = -xx;
			return xx;
		}
	}
}
