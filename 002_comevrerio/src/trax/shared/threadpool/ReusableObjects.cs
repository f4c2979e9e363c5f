/*
 * Holds lazily created scratch objects for reuse by one owner, plus shared empty arrays. Both list
 * getters return the same synchronized ArrayList on every call and empty it each time, so a second
 * call clears what an earlier caller still holds. The grid calculator, the rectangle and the
 * nine-slot int array are created once and returned as they are, with no reset.
 */
using System;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.shape;
namespace com.evrerio.trax.shared.threadpool
{
	
	public class ReusableObjects
	{
		virtual public System.Collections.ArrayList CleanVector1
		{
			get
			{
				if (vector1 == null)
				{
					vector1 = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				}
				else
				{
					// Clearing here means a caller must finish with the list before anyone fetches
					// it again.
					vector1.Clear();
				}
				return vector1;
			}
			
		}
		virtual public System.Collections.ArrayList CleanVector2
		{
			get
			{
				if (vector2 == null)
				{
					vector2 = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				}
				else
				{
					vector2.Clear();
				}
				return vector2;
			}
			
		}
		virtual public GridCellCalculator CleanGridCellCalculator
		{
			get
			{
				if (gridCellCalculator == null)
				{
					gridCellCalculator = new GridCellCalculator();
				}
				
				return gridCellCalculator;
			}
			
		}
		virtual public Rectangle CleanRectangle
		{
			get
			{
				if (rectangle == null)
				{
					rectangle = new Rectangle();
				}
				
				return rectangle;
			}
			
		}
		virtual public int[] CleanNeighboringCellIdsContainer
		{
			get
			{
				if (neighboringCellIdsContainer == null)
				{
					// Values left in the array by the previous user are not cleared.
					neighboringCellIdsContainer = new int[9];
				}
				return neighboringCellIdsContainer;
			}
			
		}
		private System.Collections.ArrayList vector1;
		private System.Collections.ArrayList vector2;
		private FieldListUtility fieldListUtility;
		private GridCellCalculator gridCellCalculator;
		private Rectangle rectangle;
		private int[] neighboringCellIdsContainer;
		
		/// <summary>
		/// Shared zero-length arrays; having no elements, they cannot be changed by the code that
		/// receives them.
		/// </summary>
		public static readonly ChannelItem[] channelItemArrayDummy = new ChannelItem[0];
		public static readonly GeographicChannelTransaction[] geographicChannelTransactionArrayDummy = new GeographicChannelTransaction[0];
		public static readonly ChannelTransaction[] channelTransactionArrayDummy = new ChannelTransaction[0];
		public static readonly System.String[] stringDummy = new System.String[0];
		public static readonly short[] shortArrayDummy = new short[0];
		public static readonly int[] intArrayDummy = new int[0];
		public static readonly long[] longArrayDummy = new long[0];
		public static readonly sbyte[] byteArrayDummy = new sbyte[0];
		public static readonly Field[] fieldArrayDummy = new Field[0];
		
		/// <summary>
		/// Creates the utility once; later calls only rebind it to the given field list.
		/// </summary>
		public virtual FieldListUtility getCleanFieldListUtility(FieldList fieldList)
		{
			if (fieldListUtility == null)
			{
				fieldListUtility = new FieldListUtility(fieldList);
			}
			else
			{
				fieldListUtility.FieldList = fieldList;
			}
			
			return fieldListUtility;
		}
	}
}
