using System;
using System.Collections;

using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.client.content
{
	/// <summary> A channel that indexes it's <tt>ChannelItems</tt> by cellId.
	/// 
	/// </summary>
	public class GeographicChannel : Channel
	{
		/// <summary>
		/// Scope is passed to every grid cell calculation, so changing it after indexing leaves the
		/// cell index built with the old scope until the items change again.
		/// </summary>
		private sbyte scope;
		
		/// <summary>Last extracted latitude and longitude. </summary>
		private double latTmp;
		private double lngTmp;
		
		private bool geoIndexed;
		private bool cellIdIndexed;
		/// <summary>
		/// Result of the last index(lat, lng) call; it stays unchanged while the position remains
		/// in the same cell.
		/// </summary>
		private ChannelItem[] indexedItems;
		private int lastIndexedCellId;
		
		virtual public ChannelItem[] IndexedItems
		{
			get
			{
				return indexedItems;
			}
			
		}
		virtual public sbyte Scope
		{
			get
			{
				return scope;
			}
			
			set
			{
				scope = value;
			}
			
		}
		/// <summary> Use at serverside only!!!</summary>
		virtual public System.Collections.Hashtable CellIdToTransactions
		{
			get
			{
				return cellToTransaction;
			}
			
			set
			{
				cellToTransaction = value;
			}
			
		}
		
		public override sbyte ChannelType
		{
			get
			{
				return CHANNEL_TYPE_GEO;
			}
			
		}
		/// <summary>Keeping track of this enables us to avoid spending vain floating
		/// point operations at RC when it's merge() updating items. 
		/// </summary>
		private System.Collections.Hashtable cellToTransaction = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		
		/// <summary>Reuse of result array. Used during channelItem search in the index. </summary>
		private System.Collections.ArrayList indexedTmpVector = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		
		/// <summary>Flyweight for calculation </summary>
		private GridCellCalculator calc = new GridCellCalculator();
		
		/// <summary>index is pointed to by cellId. all items that are inside the grid cell; given by the cells lower, left
		/// are maped. A Hashtable works as a Set instead of List since it is actually just a shield for mapping a set of "tiny" maps
		/// any channelItem needs to be unique
		/// </summary>
		private System.Collections.Hashtable cellIdToChannelItems = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		
		public GeographicChannel(int id, sbyte scope) : base(id)
		{
			this.scope = scope;
		}
		
		/// <summary>
		/// Fills newItems with the items of cells only in newCellIds, and removedItems with the
		/// items of cells only in oldCellIds; cells in both arrays add nothing to either list.
		/// </summary>
		public virtual void  filter(int[] newCellIds, int[] oldCellIds, System.Collections.ArrayList newItems, System.Collections.ArrayList removedItems)
		{
			addNonPresent(newCellIds, oldCellIds, newItems);
			addNonPresent(oldCellIds, newCellIds, removedItems);
		}
		
		private void  addNonPresent(int[] aCells, int[] bCells, System.Collections.ArrayList target)
		{
			for (int i = 0, n = aCells.Length; i < n; i++)
			{
				// Despite its name, this holds a cell id.
				int length = aCells[i];
				if (!contains(bCells, length))
				{
					System.Collections.Hashtable tmp = (System.Collections.Hashtable) cellIdToChannelItems[length];
					if (tmp != null)
					{
						System.Collections.IEnumerator iter = tmp.Keys.GetEnumerator();
						while (iter.MoveNext())
						{
							target.Add(iter.Current);
						}
					}
				}
			}
		}
		
		private bool contains(int[] cellIds, int cellId)
		{
			for (int i = 0, n = cellIds.Length; i < n; i++)
			{
				if (cellIds[i] == cellId)
					return true;
			}
			return false;
		}
		
		public GeographicChannel() : this(0, (sbyte) 0)
		{
		}
		
		/// <summary> 
		/// Returns the last transactionId registered in the cell mapped to cellId.
		/// 
		/// </summary>
		public virtual int getLastTransactionId(int cellId)
		{
			int key = cellId;
			// A cell with no recorded transaction reports 0.
			if (!cellToTransaction.ContainsKey(key))
			{
				return 0;
			}
			return ((System.Int32) cellToTransaction[key]);
		}
		
		/// <summary>Update any changed ChannelItem in the channel. Then add the new ChannelItems added after. </summary>
		public virtual void  mergeUpdate(ChannelItem[] delta, int[] cells, int transactionId, MergeUpdateListener updateListener)
		{
			//cache transaction id... or update activity timestamp for index cells
			int i;
			// Transaction ids are stored before the merge, so they are recorded even for cells
			// whose items did not change.
			for (i = 0; i < cells.Length; i++)
			{
				cellToTransaction[cells[i]] = (System.Int32) transactionId;
			}
			
			//update no matter what. We don't know what has been changed in the merge.
			//A cell can be considered new, meaning it was empty, and new items added. hence, we must re index
			base.mergeUpdate(delta, updateListener, transactionId);
		}
		
		/// <summary>Detect that has been flushed and re- index according to it. </summary>
		override protected internal void itemsChanged()
		{
			// Every item change rebuilds the whole geographic index, which in turn forces the next
			// index(lat, lng) call to rebuild its item array.
			doIndex();
		}
		
		/// <summary>Builds the geographic index unless it has already been built. </summary>
		private void  index()
		{
            if (!geoIndexed)
            {
            	doIndex();
            }
		}
		
		private void  doIndex()
		{
			//if any, handle items added since last indexation
			cellIdToChannelItems.Clear();
			// Items lacking either a latitude or a longitude field are left out of the index.
			geoindexItems(Items, cellIdToChannelItems);
			
			//signal that rebuild is done
			geoIndexed = true;
			// The cell-set result now refers to the old index, so the next index(lat, lng) must
			// rebuild it even for the same cell.
			cellIdIndexed = false;
		}
		
		/// <summary>Index items around a coordinate within a certain scope. The index is wrapped to
		/// optimise for speed. The wrapping class itself is not so heavy. 
		/// This method is critical for scrolling in geographic area. Poor performance and scrolling
		/// is not smooth brother. 
		/// </summary>
		public virtual bool index(double lat, double lng)
		{
			int cellId = calc.getGridCellId(lat, lng, scope);
			//any change since last request?
			if (!cellIdIndexed || cellId != lastIndexedCellId)
			{
				//which cells to index?
				int[] newCellIds = calc.getGridCellIds(lat, lng, scope);
				
				//reindex
				indexedTmpVector.Clear();
				for (int i = 0; i < newCellIds.Length; i++)
				{
					System.Collections.Hashtable tmp = (System.Collections.Hashtable) cellIdToChannelItems[newCellIds[i]];
					if (tmp != null)
					{
						System.Collections.IEnumerator iter = tmp.Keys.GetEnumerator();
						while (iter.MoveNext())
						{
							ChannelItem element = (ChannelItem) iter.Current;
							indexedTmpVector.Add(element);
						}
					}
				}
				
				int count = indexedTmpVector.Count;
				indexedItems = new ChannelItem[count];
				for (int i = 0; i < count; i++)
				{
					indexedItems[i] = (ChannelItem) indexedTmpVector[i];
				}
				
				lastIndexedCellId = cellId;
				cellIdIndexed = true;
				return true;
			}
			return false;
		}
		
		/// <summary>Finds up to k items closest to the coordinate, looking in the cells within scope. </summary>
		public virtual DistanceToChannelItem[] findKClosestItemsWithinScope(double lat, double lng, int k)
		{
			index();
			
			//get cells to look in
			int[] cells = calc.getGridCellIds(lat, lng, scope);
			
			//declare data structs for k closest
			double[] distances = new double[k];
			// With k of 0 the result is empty, and a negative k throws when the arrays are
			// allocated.
			int i;
			for (i = 0; i < k; i++)
			{
				// MaxValue marks an empty slot, so any real distance sorts in ahead of it.
				distances[i] = System.Double.MaxValue;
			}
			ChannelItem[] closestItems = new ChannelItem[k];
			
			//declare tmp objts
			Coord coordA = new Coord(lat, lng, 0);
			Coord coordB = new Coord();
			WGS84 refF = new WGS84();
			
			//loop items and sort 
			int count = 0; // used to report nr of items in results
			for (int y = 0; y < cells.Length; y++)
			{
				System.Collections.Hashtable items = (System.Collections.Hashtable) cellIdToChannelItems[cells[y]];
				if (items != null)
				{
					System.Collections.IEnumerator iter = items.Keys.GetEnumerator();
					while (iter.MoveNext())
					{
						ChannelItem item2 = (ChannelItem) iter.Current;
						//get coordinates in it.
						if (extractLatLong(item2))
						{
							//calculate distance
							coordB.X = latTmp;
							coordB.Y = lngTmp;
							double distance = refF.getDistance(coordA, coordB);
							
							//sort in
							bool result = sortIn(closestItems, distances, item2, distance);
							// Once k items are held, later insertions push the farthest one out,
							// so count stops at k. For example, with k = 2 and three items found,
							// count is 2.
							if (result && count < k)
							{
								count++;
							}
						}
					}
				}
			}
			
			//Result
			DistanceToChannelItem[] res = new DistanceToChannelItem[count];
			for (int w = 0; w < count; w++)
			{
				// The first count slots are filled and ordered from nearest to farthest.
				res[w] = new DistanceToChannelItem(closestItems[w], ((System.Double) distances[w]));
			}
			return res;
		}
		
		/// <summary>Sorts the item into the result by distance. Returns true if it was sorted in.</summary>
		private bool sortIn(ChannelItem[] res, double[] distances, ChannelItem it, double distance)
		{
			for (int i = 0; i < distances.Length; i++)
			{
				//if smaller than the smallest already here sort it in
				if (distance < ((System.Double) distances[i]))
				{
					// Shifts the tail one place right and drops the last entry. For example, with
					// distances {1, 5, 9} and a new distance of 3, the result is {1, 3, 5}.
					for (int y = distances.Length - 2; y >= i; y--)
					{
						distances[y + 1] = distances[y];
						res[y + 1] = res[y];
					}
					distances[i] = ((System.Double) distance);
					res[i] = it;
					return true;
				}
			}
			//no sorting
			return false;
		}
		
		/// <summary>Returns all ChannelItems in the grid cell mapped to the cellId. </summary>
		public virtual System.Collections.Hashtable getChannelItems(ref int cellId)
		{
			index();
			return (System.Collections.Hashtable) cellIdToChannelItems[cellId];
		}
		
		/// <summary>
		/// Each item goes into the cell of its own coordinate, and the item is both key and value,
		/// so an item appears only once in a cell.
		/// </summary>
		private void  geoindexItems(ChannelItem[] items, System.Collections.Hashtable target)
		{
			//must support alone channel items too. ignore them.
			if (items != null)
			{
				//loop and extract coordinates to index the channel item in the right cellId
				for (int i = 0, n = items.Length; i < n; i++)
				{
					ChannelItem it = items[i];
					//check the fields in it and get lat, long from it. Extraction method modifies instance fields
					if (extractLatLong(it))
					{
						//resolve the cellId for lat long tmp
						int lastCellId = calc.getGridCellId(latTmp, lngTmp, scope);
						
						//produce a unique int key
						int key = lastCellId;
						//init cell if necessary
						System.Collections.Hashtable channelItemsInCellId = (System.Collections.Hashtable) target[key];
						if (channelItemsInCellId == null)
						{
							channelItemsInCellId = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
							target[key] = channelItemsInCellId;
						}
						channelItemsInCellId[it] = it;
					}
				}
			}
		}
		
		/// <summary>Find lat lon in updatedFields of a channelItem. Returns true on successful extractions.</summary>
		private bool extractLatLong(ChannelItem it)
		{
			// Only the updated fields are searched; key 0 holds the latitude and key 1 the
			// longitude, and both must be DoubleField or the cast throws.
			Field[] fields = it.UpdatedFields.Fields;
			int n = fields.Length;
			bool hasLat = false, hasLong = false;
			for (int i = 0; i < n; i++)
			{
				Field f = fields[i];
				switch (f.Key)
				{
					
					//lat
					
					case 0: 
						hasLat = true;
						latTmp = ((DoubleField) f).Value;
						if (hasLong)
						{
							// Returns as soon as both values are found, so any later duplicate
							// keys are ignored.
							return true;
						}
						break;
					
					
					case 1: 
						hasLong = true;
						lngTmp = ((DoubleField) f).Value;
						if (hasLat)
						{
							return true;
						}
						break;
					}
			}
			return false;
		}
		
		override public void  deserialize(ClientSerialisor s)
		{
			base.deserialize(s);
			// The base channel data is read first and the geographic part after it, which must
			// match the order used in serialize.
			s.readGeographicChannel(this);
			
			//have read byteLength computed by server. Forward cursor if there are unknown bytes
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}
		
		override public void  serialize(ClientSerialisor s)
		{
			base.serialize(s); //is overriden so it will write itself with right type code
			s.writeGeographicChannel(this);
			
			//write 0 to later skip any trailing bytes written by a newer version
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}
		
		override public void  v1SkipAware()
		{
		}
	}
}
