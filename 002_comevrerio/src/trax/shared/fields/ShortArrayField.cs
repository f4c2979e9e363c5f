/*
 * Field whose value is a short array. Comparison is element by element, and serialization writes
 * the base field data before the array.
 */
using System.Text;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields
{
	public class ShortArrayField : Field
	{
		virtual public short[] Value
		{
			
			get
			{
				return value_Renamed;
			}
			
			set
			{
				this.value_Renamed = value;
			}
			
		}
		override public sbyte FieldType
		{
			get
			{
				return FieldType_Fields.SHORTARR;
			}
			
		}
		/// <summary>
		/// Joins the decimal values with no separator, so the arrays {1, 23} and {12, 3} both give
		/// "123". A null array throws NullReferenceException here.
		/// </summary>
		override public string StringRepresentation
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 0; i < value_Renamed.Length; i++)
				{
					sb.Append((int) value_Renamed[i]);
				}
				return sb.ToString();
			}
			
		}
		private short[] value_Renamed;
		
		public ShortArrayField(short key, short[] value_Renamed):base(key)
		{
			this.value_Renamed = value_Renamed;
		}
		
		public ShortArrayField() : base()
		{
		}
		
		/// <summary>
		/// Reads the base part first, matching the order in serialize.
		/// </summary>
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readShortArrayField(this);
		}
		
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeShortArrayField(this);
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override bool valueEquals(Field other)
		{
			// typeEquals is checked first, so valueCompareTo only casts when the types match.
			return typeEquals(other) && valueCompareTo(other) == 0;
		}
		
		/// <summary>
		/// Copies the array reference, so both fields then share one array.
		/// </summary>
		public override void  copyFrom(Field other)
		{
			(value_Renamed) = (((ShortArrayField) other).value_Renamed);
		}
		
		/// <summary>
		/// Compares lexicographically: the first differing element decides, as their difference.
		/// For example, {1, 2} against {1, 5} gives -3. If one array is a prefix of the other, the
		/// shorter one sorts first, so {1, 2} against {1, 2, 0} gives -1.
		/// </summary>
		public override int valueCompareTo(Field other)
		{
			int len1 = value_Renamed.Length;
			short[] otherArr = ((ShortArrayField) other).value_Renamed;
			int len2 = otherArr.Length;
			int min = len1 > len2?len2:len1;
			for (int i = 0; i < min; i++)
			{
				int c = value_Renamed[i] - otherArr[i];
				if (c != 0)
					return c;
			}
			if (len1 == len2)
			{
				return 0;
			}
			return ((len1 <= len2) ? - 1 : 1);
		}
		
		/// <summary>
		/// The clone shares the same array instance.
		/// </summary>
		public override Field cloneField()
		{
			return new ShortArrayField(Key, value_Renamed);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitShortArray(Value);
		}
	}
}
