/*
 * Provides hash and equality helpers for arrays of each primitive type and of objects, with deep
 * variants that recurse into nested arrays. Every hash starts at 1 and folds in each element as 31
 * * result + elementHash, with int overflow wrapping. It returns 0 for a null array and 1 for an
 * empty one. Equality holds for the same reference, or for two arrays of equal length whose
 * elements are equal pair by pair.
 */
namespace com.evrerio.trax.shared.util
{
	public class ArraysHelper
	{
		
		public static int hashCode(long[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				long element = a[i];
				// Folds the high 32 bits into the low ones with an unsigned shift and XOR, then
				// keeps the low 32 bits; for 1L << 32 that gives 1.
				int elementHash = (int)(element ^ SupportClass.URShift(element, 32));
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(int[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				int element = a[i];
				int elementHash = element;
				// For {1, 2}: 31 * 1 + 1 = 32, then 31 * 32 + 2 = 994.
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(short[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				short element = a[i];
				int elementHash = element;
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(char[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				char element = a[i];
				int elementHash = element;
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(sbyte[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				sbyte element = a[i];
				int elementHash = element;
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(bool[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				bool element = a[i];
				// true and false add the fixed values 1231 and 1237, so {true} hashes to 31 + 1231
				// = 1262.
				int elementHash = (element?1231:1237);
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(float[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				float element = a[i];
				// The cast binds before the multiplication, so the fraction is dropped first. For
				// example, 2.7f gives 2 * 10000 = 20000, and any value between -1 and 1
				// contributes 0.
				int elementHash = (int)element * 10000;
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(double[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				double element = a[i];
				// Scales by 10000 and truncates toward zero before folding like a long. For
				// example, 1.23456 becomes 12345, so differences beyond four decimals leave the
				// hash unchanged.
				long eight = (long) (element * 10000);
				int elementHash = (int)(eight ^ SupportClass.URShift(eight, 32));
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		public static int hashCode(System.Object[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				System.Object element = a[i];
				// Null elements add 0; others use their own GetHashCode, so nested arrays hash by
				// reference.
				int elementHash = (element == null ? 0 : element.GetHashCode());
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		/// <summary>
		/// Like hashCode(object[]), but nested object arrays are hashed recursively and primitive
		/// arrays by content through the matching overload. Two distinct arrays with equal contents
		/// therefore add the same value.
		/// </summary>
		public static int deepHashCode(System.Object[] a)
		{
			if (a == null)
				return 0;
			
			int result = 1;
			for (int i = 0; i < a.Length; i++)
			{
				System.Object element = a[i];
				int elementHash = 0;
				if (element is System.Object[]) 
				{
					elementHash = deepHashCode((System.Object[]) element);
				}
				else if (element is sbyte[])
				{
					elementHash = hashCode((sbyte[]) element);
				}
				else if (element is short[]) 
				{
					elementHash = hashCode((short[]) element);
				}
				else if (element is int[])
				{
					elementHash = hashCode((int[]) element);
				}
				else if (element is long[])
				{
					elementHash = hashCode((long[]) element);
				}
				else if (element is char[])
				{
					elementHash = hashCode((char[]) element);
				}
				else if (element is float[])
				{
					elementHash = hashCode((float[]) element);
				}
				else if (element is double[])
				{
					elementHash = hashCode((double[]) element);
				}
				else if (element is bool[])
				{
					elementHash = hashCode((bool[]) element);
				}
				else if (element != null)
				{
					elementHash = element.GetHashCode();
				}
				result = 31 * result + elementHash;
			}
			
			return result;
		}
		
		/// <summary>
		/// Compares element by element. Identical references or two nulls match, and a null on the
		/// left matches only null. Nested arrays of the same type are compared by content,
		/// recursing for object arrays. Everything else, including primitive arrays of different
		/// types, goes through e1.Equals(e2).
		/// </summary>
		public static bool deepEquals(System.Object[] a1, System.Object[] a2)
		{
			if (a1 == a2)
				return true;
			if (a1 == null || a2 == null)
				return false;
			int length = a1.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
			{
				System.Object e1 = a1[i];
				System.Object e2 = a2[i];
				
				if (e1 == e2)
					continue;
				if (e1 == null)
					return false;
				
				// Figure out whether the two elements are equal
				bool eq = false;
				if (e1 is System.Object[] && e2 is System.Object[])
					eq = deepEquals((System.Object[]) e1, (System.Object[]) e2);
				else if (e1 is sbyte[] && e2 is sbyte[])
					eq = equals((sbyte[]) e1, (sbyte[]) e2);
				else if (e1 is short[] && e2 is short[])
					eq = equals((short[]) e1, (short[]) e2);
				else if (e1 is int[] && e2 is int[])
					eq = equals((int[]) e1, (int[]) e2);
				else if (e1 is long[] && e2 is long[])
					eq = equals((long[]) e1, (long[]) e2);
				else if (e1 is char[] && e2 is char[])
					eq = equals((char[]) e1, (char[]) e2);
				else if (e1 is float[] && e2 is float[])
					eq = equals((float[]) e1, (float[]) e2);
				else if (e1 is double[] && e2 is double[])
					eq = equals((double[]) e1, (double[]) e2);
				else if (e1 is bool[] && e2 is bool[])
					eq = equals((bool[]) e1, (bool[]) e2);
				else
					eq = e1.Equals(e2);
				
				if (!eq)
					return false;
			}
			
			return true;
		}
		
		public static bool equals(long[] a, long[] a2)
		{
			if (a == a2)
				return true;
			// Exactly one null array gives false; two nulls were already caught by the reference
			// check.
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(int[] a, int[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(short[] a, short[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(char[] a, char[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(sbyte[] a, sbyte[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(bool[] a, bool[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(double[] a, double[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			// Values are compared with !=, so 0.0 and -0.0 match and NaN matches nothing; an array
			// holding NaN is equal only to itself by reference.
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		public static bool equals(float[] a, float[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
				if (a[i] != a2[i])
					return false;
			
			return true;
		}
		
		/// <summary>
		/// Compares elements with Equals, with nulls matching only nulls. Nested arrays are not
		/// recursed into, so they match only when their own Equals does.
		/// </summary>
		public static bool equals(System.Object[] a, System.Object[] a2)
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i = 0; i < length; i++)
			{
				System.Object o1 = a[i];
				System.Object o2 = a2[i];
				if (!(o1 == null ? o2 == null : o1.Equals(o2)))
					return false;
			}
			
			return true;
		}
	}
}
