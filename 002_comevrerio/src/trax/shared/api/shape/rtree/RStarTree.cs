namespace com.evrerio.trax.shared.api.shape.rtree
{
	using com.evrerio.trax.shared.coordref;
	using com.evrerio.trax.shared.shape;
	
	/// <summary>
	/// R*-tree of moving items in a 2D plane. Each node's child array is filled from index 0 and
	/// ends at the first null. The leaves also form a singly linked list from firstLeaf, used for
	/// lookup by item.
	/// </summary>
	public class RStarTree
	{
		virtual public int Size
		{
			get
			{
				//counts the elements  
				return count;
			}
			
		}
		virtual public int Depth
		{
			get
			{
				return depth;
			}
			
		}
		//used resources
		public static CoordinateTransformer transformer = new CoordinateTransformer();
		/*
		* global constant
		*/
		public const int dimension = 2;
		
		/*
		* the head
		*/
		public Node rootNode;
		
		//object's counter
		public int count;
		//references to the first leaf
		internal Leaf firstLeaf;
		//stores last search->remove will be faster
		internal Leaf lastSearchedLeaf;
		//number of nodes in one branch
		internal int depth;
		//all nodes have settings
		internal RSettings settings;
		/// <summary>
		/// Slot index of the match found by the last findNodeContaining call. remove(lat, lon,
		/// item) reads it straight after that search.
		/// </summary>
		internal int lastSearch;

		/// <summary>  Transforms geo-coordinates to UTM</summary>
		public static Point transformCoordinates(double latitude, double longitude)
		{
			transformer.geo2utm(longitude, latitude);
			long utmew = (long)transformer.UTMEW;
			long utmnw = (long)transformer.UTMNW;
			return new Point(utmew, utmnw);
		}

		/// <summary>  Creates and initialises the rStarTree</summary>
		public RStarTree(int nodeCapacity, int minimalNodeElements)
		{
			rootNode = null;
			count = 0;
			settings = new RSettings(nodeCapacity, minimalNodeElements);
		}
		
		/// <summary>
		/// The point is built from latitude and longitude exactly as given, with no UTM transform,
		/// so queries and removals must pass coordinates in the same form.
		/// </summary>
		public virtual void addItem(double latitude, double longitude, System.Object item)
		{
			Point pPT = new Point(latitude, longitude);
			
			//create the Leaf
			Leaf l = new Leaf(pPT.X, pPT.Y, item);
			// The new leaf is put at the head of the linked list, so duplicates of an item can
			// exist and lookups find the newest first.
			l.NextLeaf = firstLeaf;
			if (firstLeaf != null)
				firstLeaf.PreviousLeaf = l;
			firstLeaf = l;
			// count is raised here and not in addItem(Leaf), because that method also re-inserts
			// orphans during removal and must not count them twice.
			count++;
			addItem(l);
		}

		private void addItem(Leaf leaf)
		{
			//just when tree is empty
			if (rootNode == null)
			{
				// The first leaf becomes a root at depth 0, which means the root's children are
				// leaves.
				depth = 0;
				rootNode = new Node(leaf, settings, null, depth);
				return ;
			}

			//else normal
			Node result = rootNode.addElement(leaf, depth, 0, settings);
			//something new->depth++
			if (result != null)
			{
				depth++;
				// A split of the root returns a sibling, so a new root holding both is made and
				// the tree grows one level.
				Node nrootNode = new Node(new treeElement[]{rootNode, result}, settings, null, depth);
				rootNode.Father = nrootNode;
				rootNode = nrootNode;
			}
		}

		/// <summary>
		/// Re-inserts a whole subtree that became orphaned during removal. rootNode must be
		/// non-null here.
		/// </summary>
		private void addItem(Node node)
		{
			//else normal
			Node result = rootNode.addNode(node, depth, settings);
			//something new->depth++
			if (result != null)
			{
				depth++;
				Node nrootNode = new Node(new treeElement[]{rootNode, result}, settings, null, depth);
				rootNode.Father = nrootNode;
				rootNode = nrootNode;
			}
		}

		/// <summary>  Searches for the k leafs nearest elements
		/// 
		/// </summary>
		/// <param name="latitude">-position
		/// </param>
		/// <param name="longitude">-position
		/// </param>
		/// <param name="k">number of elements
		/// </param>
		/// <returns> the items
		/// </returns>
		public virtual System.Object[] rangeQuery(double latitude, double longitude, int k)
		{
			if (rootNode == null)
			{
				return new System.Object[0];
			}
			
			Point pPT = new Point(latitude, longitude);
			
			System.Object[] erg = new System.Object[k];
			
			// This queue holds nodes and leaves together, kept sorted by min distance to the
			// point. The first element popped that is a leaf is therefore the nearest one not yet
			// returned.
			System.Collections.ArrayList pqueue = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			
			pqueue.Add(rootNode);
			int ergPos = 0;
			treeElement it;
			while (true)
			{
				//no more elements to test
				if (pqueue.Count == 0)
				{
					break;
				}
				System.Object ob = pqueue[0];
				pqueue.RemoveAt(0);
				it = (treeElement) ob;
				if (it is Leaf)
				{
					erg[ergPos] = ((Leaf) it).Item;
					ergPos++;
					//if number of needed elements is found then break the search 
					if (ergPos == k)
					{
						break;
					}
				}
				else
				{
					treeElement[] e = ((Node) it).Elements;
					for (int i = 0; i < e.Length; i++)
					{
						//get the i child
						treeElement element = e[i];
						//if the child is null then break the 
						//child loop and get an element to test
						if (element == null)
						{
							break;
						}
						// The child's distance must be set before the binary search, because the
						// Comparer orders by PredefinedMinDist.
						calculateDistance(pPT, element);
                        // binarysearch-insertionsort:
                        int pos = pqueue.BinarySearch(0, pqueue.Count, element, new Comparer());
						if (pos >= 0)
						{
							pqueue.Insert(pos, element);
						}
						else
						{
							// A negative BinarySearch result is the complement of the insertion
							// point, so -pos-1 keeps the queue sorted.
							pqueue.Insert(- pos - 1, element);
						}
					}
				}
			}
			return erg;
		}

		private void  calculateDistance(Point p, treeElement it)
		{
			it.PredefinedMinDist = p.minDistance(it.SpanningRect);
		}

		/// <summary>  Searches for all elements in the window 'latitude/longitude-rectangle';
		/// all elements of the got line-points are included in the result
		/// 
		/// </summary>
		public virtual System.Collections.ArrayList queryAllPointsInRect(double latitudeMin, double longitudeMin, double latitudeMax, double longitudeMax)
		{
			if (rootNode == null)
			{
				return System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			}
			
			// get top left and bottom right corner of the selected area
			Point pLU = new Point(latitudeMin, longitudeMin);
			Point pRD = new Point(latitudeMax, longitudeMax);
			
			// The corners are given as min and max, and the Rectangle is built from the two points
			// in that order.
			return queryAllPointsInRect(new Rectangle(pLU.X, pLU.Y, pRD.X, pRD.Y));
		}
		
		//-----------------------------------------------------------------

		/// <summary>  Searches for all elements in the window 'latitude/longitude-rectangle';
		/// all elements of the got line-points are included in the result
		/// 
		/// </summary>
		public virtual System.Collections.ArrayList queryAllPointsInRect(Rectangle r)
		{
			if (rootNode == null)
			{
				return System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			}
			
			System.Collections.ArrayList erg = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			queryAllPointsInRect(r, rootNode, 0, erg);
			//return all found items
			return erg;
		}
		
		//-----------------------------------------------------------------
		private void  queryAllPointsInRect(Rectangle r, treeElement e, int momentDepth, System.Collections.ArrayList erg)
		{
			//test the element
			//test if it's a node or a leaf
			if (depth > momentDepth)
			{
				//check it
				int test = r.test(e.SpanningRect);
				// not intersecting
				if (test == - 1)
				{
					return ;
				}
				//contained or intersecting
				else if (test == 0 || test == 1)
				{
					//if the spanningRect is contained then
					//query for allPoints
					if (test == 0)
					{
						// A node fully inside r adds every item below it without any further
						// tests.
						allElements((Node) e, erg, momentDepth);
					}
					else
					{
						//now test all children
						treeElement[] elements = ((Node) e).Elements;
						for (int i = 0; i < elements.Length; i++)
						{
							treeElement child = elements[i];
							//break the loop to get the next element
							if (child == null)
							{
								break;
							}
							//recursive
							queryAllPointsInRect(r, child, momentDepth + 1, erg);
						}
					}
				}
			}
			else if (depth == momentDepth)
			{
				treeElement[] elements = ((Node) e).Elements;
				//r contains e? yes->add e.item to erg
				for (int i = 0; i < elements.Length; i++)
				{
					treeElement child = elements[i];
					//break the loop to get the next element
					if (child == null)
					{
						break;
					}
					Rectangle chRect = child.SpanningRect;
					if (r.contains(chRect.Xmin, chRect.Ymin))
					{
						erg.Add(((Leaf) child).Item);
					}
				}
			}
		}
		
		//-----------------------------------------------------------------
		/// <summary>  removes the given item with the given latitude/longitude position </summary>
		public virtual void  remove(double latitude, double longitude, System.Object item)
		{
			if (rootNode == null)
			{
				return ;
			}
			
			//search the node
			Node n = findNodeContaining(latitude, longitude, item);
			// This is valid only because findNodeContaining has just run. When nothing is found, n
			// is null and pos is not used.
			int pos = lastSearch;

			//if node is found then remove
			if (n != null)
			{
				remove(n, pos);
			}
		}
		
		
		//-----------------------------------------------------------------
		/// <summary>  removes the given item without position </summary>
		public virtual void  remove(System.Object item)
		{
			if (rootNode == null)
			{
				return ;
			}

			//SEARCH FOR ELEMENT
			Leaf currentLeaf = null;
			// contains() stores the leaf it found in lastSearchedLeaf, so calling it first lets
			// this skip the list walk.
			if (lastSearchedLeaf == null || !lastSearchedLeaf.Item.Equals(item))
			{
				//search for item 
				currentLeaf = firstLeaf;
				while (currentLeaf != null && !currentLeaf.Item.Equals(item))
				{
					currentLeaf = currentLeaf.NextLeaf;
				}
			}
			else
			{
				//fast track :)
				currentLeaf = lastSearchedLeaf;
			}
			if (currentLeaf != null)
			{
				Node n = currentLeaf.Father;
				//need item-position
				int i = 0;
				// This scans the father's slots for the item. If none matches, i ends at
				// NumberOfChildren.
				treeElement[] test = n.Elements;
				for (; i < n.NumberOfChildren; i++)
				{
					if (((Leaf) test[i]).Item.Equals(item))
					{
						break;
					}
				}
				remove(n, i);
			}
		}
		
		//-----------------------------------------------------------------
		private void  remove(Node node, int removeAt)
		{
			System.Collections.ArrayList remove = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			// removeChildAt unlinks the leaf, but cannot move this tree's head of the list
			if (removeAt < node.NumberOfChildren && node.Elements[removeAt] == firstLeaf)
				firstLeaf = firstLeaf.NextLeaf;
			
			// removeChildAt returns true once the child is removed. It fills remove with entries
			// from underfull nodes that must be inserted again.
			if (node.removeChildAt(removeAt, settings, firstLeaf, remove))
			{
				count--;
				lastSearchedLeaf = null;
				
				if (remove.Count != 0)
				{
					System.Collections.IEnumerator iter = remove.GetEnumerator();
					System.Object obj;
					while (iter.MoveNext())
					{
						obj = iter.Current;
						if (obj is Leaf)
						{
							// Orphaned leaves go back in through addItem(Leaf), so count does not
							// change.
							addItem((Leaf) obj);
						}
						else
						{
							addItem((Node) obj);
						}
					}
				}
				
				// A root left with a single inner child is replaced by that child, shrinking the
				// tree one level. A single leaf child stays in place.
				if (rootNode.NumberOfChildren == 1)
				{
					treeElement obj = rootNode.Elements[0];
					if (obj is Node)
					{
						rootNode = (Node) obj;
						rootNode.Father = null;
						depth--;
					}
				}
				// Once the last item is gone the tree is empty again, and the next addItem builds
				// a new root.
				if (rootNode.NumberOfChildren == 0)
				{
					rootNode = null;
				}
			}
		}
		
		//-----------------------------------------------------------------
		private Node findNodeContaining(double latitude, double longitude, System.Object item)
		{
			return findNodeContaining(new Point(latitude, longitude), item, rootNode, 0);
		}
		
		//-----------------------------------------------------------------
		private Node findNodeContaining(Point p, object item, Node element, int momdepth)
		{
			treeElement[] children = element.Elements;
			if (depth > momdepth)
			{
				for (int i = 0; i < children.Length; i++)
				{
					//get the child
					treeElement child = children[i];
					//first test if the point is inside and is not null
					if (child == null)
					{
						break;
					}
					//test if tespanningRect contains the point
					if (child.SpanningRect.test(p))
					{
						Node found = findNodeContaining(p, item, (Node) child, momdepth + 1);
						if (found != null)
						{
							return found;
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < children.Length; i++)
				{
					//get the child
					treeElement child = children[i];
					//first test if the point is inside and is not null
					if (child == null)
					{
						break;
					}
					Leaf childLeaf = (Leaf) child;
					if (childLeaf.SpanningRect.test(p))
					{
						if (item.Equals(childLeaf.Item))
						{
							//store position
							lastSearch = i;
							//then the needed element is found
							return element;
						}
					}
				}
			}
			return null;
		}
		
		//-----------------------------------------------------------------
		private void  allElements(Node node, System.Collections.ArrayList erg, int momentDepth)
		{
			treeElement[] children = node.Elements;
			//test the element
			//test if it's a node or a leaf
			if (depth > momentDepth)
			{
				//now test all children
				for (int i = 0; i < children.Length; i++)
				{
					treeElement child = children[i];
					//break the loop to get the next element
					if (child == null)
					{
						break;
					}
					//recursive
					allElements((Node) child, erg, momentDepth + 1);
				}
			}
			else
			{
				//now test all children
				for (int i = 0; i < children.Length; i++)
				{
					treeElement child = children[i];
					//break the loop to get the next element
					if (child == null)
					{
						break;
					}
					erg.Add(((Leaf) child).Item);
				}
			}
		}
		
		//-----------------------------------------------------------------
		public virtual void  changePosition(double latitudeOld, double longitudeOld, double latitude, double longitude, System.Object item)
		{
			remove(latitudeOld, longitudeOld, item);
			addItem(latitude, longitude, item);
		}
		
		//-----------------------------------------------------------------
		public virtual void  changePosition(double latitude, double longitude, System.Object item)
		{
			// Removal here goes by item identity only, through the linked list, so no old position
			// is needed.
			remove(item);
			addItem(latitude, longitude, item);
		}
		
		//-----------------------------------------------------------------
		/// <summary>  Checks if the given object is already observed</summary>
		public virtual bool contains(object item)
		{
			// search for correct leaf
			Leaf currentLeaf = firstLeaf;
			
			while (currentLeaf != null && !currentLeaf.Item.Equals(item))
			{
				currentLeaf = currentLeaf.NextLeaf;
			}
			if (currentLeaf != null)
			{
				// store last searched leaf, fast access on remove()
				lastSearchedLeaf = currentLeaf;
				// return success				
				return true;
			}
			return false;
		}
		
		/// <summary>  Counts all items really -> debugging  </summary>
		public virtual bool reallyCount()
		{
			// Debug check that count matches the number of leaves actually in the tree.
			return count == reallyCount(rootNode, 0);
		}
		
		//-----------------------------------------------------------------
		/// <summary>  Counts all items really  recursive method -> debugging  </summary>
		public virtual int reallyCount(treeElement element, int momDepth)
		{
			if (element == null)
			{
				return 0;
			}
			if (element is Node)
			{
				int c = 0;
				treeElement[] children = ((Node) element).childElements;
				for (int i = 0; i < children.Length; i++)
				{
					treeElement p = children[i];
					if (p != null)
					{
						c += reallyCount(p, momDepth + 1);
					}
				}
				return c;
			}
			else
			{
				//is a Leaf!
				return 1;
			}
		}
	}
}
