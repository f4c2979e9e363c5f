using System;
using com.evrerio.trax.shared.io.logging;
namespace com.evrerio.trax.shared.api.shape.rtree
{
	
	/// <summary> Class:           Node
	/// Title:        JavaRTree
	///
	/// </summary>
	public class Node:treeElement
	{
		virtual public int MyDepth
		{
			get
			{
				return myDepth;
			}
			
		}
		virtual public int NumberOfChildren
		{
			get
			{
				return numberOfChildren;
			}
			
		}
		override public Node Father
		{
			get
			{
				return father;
			}
			set
			{
				this.father = value;
			}
			
		}
		override public double PredefinedMinDist
		{
			get
			{
				return predefinedMinDist;
			}
			
			set
			{
				this.predefinedMinDist = value;
			}
			
		}
		override public double NewArea
		{
			get
			{
				return tempspanningArea;
			}
			
		}
		override public Rectangle SpanningRect
		{
			get
			{
				return spanningRect;
			}
			
		}
		virtual public treeElement[] Elements
		{
			get
			{
				return childElements;
			}
			
		}
		
		/// <summary>
		/// Not assigned in the shown code, so it holds 0; nodeType is copied from it at
		/// construction.
		/// </summary>
		public int LINEAR_SPLIT;
		
		internal Rectangle tempspanningRect;
		internal double tempspanningArea;
		
		internal Rectangle spanningRect;
		internal double spanningArea;
		internal treeElement[] childElements;
		internal int numberOfChildren;
		
		internal int myDepth;
		internal int nodeType;
		internal Node father;
		
		private double predefinedMinDist;
		
		private void  InitBlock()
		{
			nodeType = LINEAR_SPLIT;
		}

		/// <summary> Constructor for a new node.</summary>
		public Node(treeElement[] childElements, RSettings settings, Node father, int myDepth)
		{
			InitBlock();
			for (int i = 0; i < childElements.Length; i++)
			{
				childElements[i].Father = this;
			}
			
			// The array is sized to capacity, not to the child count, so the slots past
			// numberOfChildren stay null.
			this.childElements = new treeElement[settings.NodeCapacity];
			
			for (int i = 0; i < childElements.Length; i++)
			{
				this.childElements[i] = childElements[i];
			}
			
			numberOfChildren = childElements.Length;
			// Must run after numberOfChildren is set, because the bounding box only covers that
			// many children.
			calculateMinimalBoundingBox();
			spanningArea = spanningRect.Area;
			this.father = father;
			this.myDepth = myDepth;
		}

		/// <summary> Constructor for a new node.</summary>
		public Node(treeElement childElement, RSettings settings, Node father, int myDepth)
		{
			InitBlock();
			childElements = new treeElement[settings.NodeCapacity];
			childElement.Father = this;
			childElements[0] = childElement;
			numberOfChildren = 1;
			spanningRect = childElement.SpanningRect;
			spanningArea = childElement.NewArea;
			this.father = father;
			this.myDepth = myDepth;
		}
		
		
		///<summary> This method calculates the minimal bounding box of a tree element. That is merging
		/// all rectangles of the child elements.</summary>
		private void  calculateMinimalBoundingBox()
		{
			if (childElements[0] != null)
			{
				spanningRect = childElements[0].SpanningRect;
				for (int i = 1; i < numberOfChildren; i++)
				{
					spanningRect = Rectangle.union(spanningRect, childElements[i].SpanningRect);
				}
			}
			else
			{
				spanningRect = null;
			}
		}
		
		/// <summary> Method for adding a new child element.</summary>
		private Node addNewElement(treeElement child, RSettings settings)
		{
			// Returns null when the child fits; otherwise returns the sibling created by the
			// split, which the caller must insert.
			if (numberOfChildren < settings.NodeCapacity)
			{
				child.Father = this;
				childElements[numberOfChildren] = child;
				numberOfChildren++;
				spanningRect = Rectangle.union(spanningRect, child.SpanningRect);
				spanningArea = spanningRect.Area;
				return null;
			}
			else
			{
				Node newNode = splitAndRemoveHalf(child, settings); // create a new Node with half the elements
				return newNode;
			}
		}

		/// <summary> Method for adding a new child element.</summary>
		private Node addElement(treeElement child, RSettings settings)
		{
			if (numberOfChildren < settings.NodeCapacity)
			{
				child.Father = this;
				childElements[numberOfChildren] = child;
				numberOfChildren++;
				return null;
			}
			else
			{
				Node newNode = splitAndRemoveHalf(child, settings); // create a new Node with half the elements
				return newNode;
			}
		}
		
		///<summary> Method for adding a new Leaf to the node. If the overallDepth is reached the leaf will
		/// be added as a child element.</summary>
		public virtual Node addElement(Leaf child, int overallDepth, int depth, RSettings settings)
		{
			// overallDepth 0 means this node holds the leaves directly.
			if (overallDepth == 0)
			{
				// The stepping down procedure has already reached that level of the node (which is a leaf node) where the leaf element has been inserted.
				// Therefore the element can be added as a child element instead. This means that the bounding box should expand by this element.
				return addNewElement(child, settings);
			}
			else if (overallDepth <= depth)
			{
				// The stepping down procedure reaches that level of the node where the new leaf has to be added.
				if (numberOfChildren < settings.NodeCapacity)
				{
					// Space for a new child is left
					if (depth != 0)
					{
						// Uses tempspanningRect from the getInsertScore call the parent made while
						// choosing this node.
						expandToTempWithElement(child, settings);
					}
					else
					{
						return addNewElement(child, settings);
					}
					return null;
				}
				else
				{
					// Space for a new child is not left and the child has to be divided into two new childs
					Node newNode2 = splitAndRemoveHalf(child, settings);
					return newNode2;
				}
			}
			
			treeElement[] childNodes = childElements;
			int nbr = numberOfChildren;
			// Assumes that below the leaf level every child is a Node and that there is at least
			// one child.
			Node bestNode = (Node) childNodes[0];
			double bestScore = bestNode.getInsertScore(child);
			for (int i = 1; i < nbr; i++)
			{
				// does the element lead to the smallest dead space enlargement - therefore use the element which results in the minimal bounding box afterwards
				double tempScore = ((Node) childNodes[i]).getInsertScore(child);
				if (tempScore < bestScore)
				{
					bestScore = tempScore;
					bestNode = (Node) childNodes[i];
				}
				// not only the smallest difference is taken into account - in case of the same score the node having the smaller span is taken, because it is more likely
				// to lead to a small span afterwards
				else if (tempScore <= bestScore)
				{
					if (bestNode.NewArea > childNodes[i].NewArea)
					{
						bestScore = tempScore;
						bestNode = (Node) childNodes[i];
					}
				}
			}

			Node newNode = bestNode.addElement(child, overallDepth, depth + 1, settings);
			if (newNode != null)
			{
				// A new node had to be created, therefore bestNode has to be replaced and the new node has to be added
				spanningRect = Rectangle.union(spanningRect, child.SpanningRect);
				spanningArea = spanningRect.Area;
				return addElement(newNode, settings);
			}
			else
			{
				// No new node had to be created, therefore only bestNode has to be replaced by the temporary version
				if (depth != 0)
				{
					// Applies the enlarged box stored when the parent scored this node.
					expandToTempWithoutInsertion();
				}
				else
				{
					spanningRect = Rectangle.union(spanningRect, bestNode.SpanningRect);
				}
				return newNode;
			}
		}
		
		///<summary> Method for adding a new Node to the node.</summary>
		public virtual Node addNode(Node node, int depth, RSettings settings)
		{
			// A node one level below this one is attached directly.
			if (node.MyDepth == myDepth - 1)
			{
				return addNewElement(node, settings);
			}
			
			treeElement[] childNodes = childElements;
			int nbr = numberOfChildren;
			Node bestNode = (Node) childNodes[0];
			double bestScore = bestNode.getInsertScore(node);
			for (int i = 1; i < nbr; i++)
			{
				// does the element lead to the smallest dead space enlargement - therefore use the element which results in the minimal bounding box afterwards
				double tempScore = ((Node) childNodes[i]).getInsertScore(node);
				if (tempScore < bestScore)
				{
					bestScore = tempScore;
					bestNode = (Node) childNodes[i];
				}
				else if (tempScore <= bestScore)
				{
					if (bestNode.NewArea > childNodes[i].NewArea)
					{
						bestScore = tempScore;
						bestNode = (Node) childNodes[i];
					}
				}
			}

			Node newNode = bestNode.addNode(node, depth, settings);
			if (newNode != null)
			{
				// A new node had to be created, therefore bestNode has to be replaced and the new node has to be added
				spanningRect = Rectangle.union(spanningRect, node.SpanningRect);
				spanningArea = spanningRect.Area;
				return addElement(newNode, settings);
			}
			else
			{
				// No new node had to be created, therefore only bestNode has to be replaced by the temporary version
				if (depth != myDepth)
				{
					expandToTempWithoutInsertion();
				}
				else
				{
					spanningRect = Rectangle.union(spanningRect, bestNode.SpanningRect);
				}

				return newNode;
			}
		}
		
		/// <summary> This method splits a nodes by creating a new node that gets half of the elements.
		///
		/// </summary>
		/// <param name="child">
		/// </param>
		/// <param name="settings">
		/// </param>
		/// <returns> the new node
		/// </returns>
		private Node splitAndRemoveHalf(treeElement child, RSettings settings)
		{
			// One extra slot holds the incoming child beside the full set of existing ones.
			treeElement[] oldChildElements = new treeElement[settings.NodeCapacity + 1];
			
			int i;
			// childElements has length NodeCapacity, so the copy fills slots 0 to capacity-1.
			for (i = 0; i < childElements.Length; i++)
			{
				oldChildElements[i] = childElements[i];
			}
			oldChildElements[settings.NodeCapacity] = child;
			
			Node newNode = null;
			
			if (nodeType == LINEAR_SPLIT)
			{
				// seed
				newNode = seed(oldChildElements, settings);
				
				// distribute remaining elements
				for (int mu = settings.NodeCapacity - 1, thisone = 0; thisone < settings.NodeCapacity + 1 && mu > 0; thisone++)
				{
					if (oldChildElements[thisone] != null)
					{
						// If one side can only reach the minimum by taking every remaining
						// element, it takes them all, skipping the seeds' null slots.
						if (numberOfChildren + mu == settings.MinimalNodeElements)
						{
							// if this one needs all mu remaining at all
							for (int lastOne = thisone; mu > 0; lastOne++)
							{
								while (oldChildElements[lastOne] == null)
								{
									lastOne++;
								}
								
								addNewElement(oldChildElements[lastOne], settings);
								mu--;
							}
						}
						else if (newNode.numberOfChildren + mu == settings.MinimalNodeElements)
						{
							// if newNode needs all mu remaining at all
							for (int lastOne = thisone; mu > 0; lastOne++)
							{
								while (oldChildElements[lastOne] == null)
								{
									lastOne++;
								}
								
								newNode.addNewElement(oldChildElements[lastOne], settings);
								mu--;
							}
						}
						else
						{
							// Otherwise the element goes to the side with the smaller enlargement;
							// scoring also stores the temp box that the expand call uses.
							double insertScore1 = getInsertScore(oldChildElements[thisone]);
							double insertScore2 = newNode.getInsertScore(oldChildElements[thisone]);
							if (insertScore1 < insertScore2)
							{
								expandToTempWithElement(oldChildElements[thisone], settings);
							}
							else if (insertScore2 < insertScore1)
							{
								newNode.expandToTempWithElement(oldChildElements[thisone], settings);
							}
							else
							{
								// if the insert scores are the same choose the element with the smaller span
								if (newNode.NewArea < NewArea)
								{
									newNode.expandToTempWithElement(oldChildElements[thisone], settings);
								}
								else
								{
									expandToTempWithElement(oldChildElements[thisone], settings);
								}
							}
							mu--;
						}
					}
				}
			}

			return newNode;
		}

		///<summary> This method seeds the node splitting algorithm.
		/// This emthod splits the node as good as possible to get best areas.
		/// This method does not insert the seed elements into the nodes, it just updates both nodes to contain the seed element.
		/// The replaecment or addition of the node is done in the caller nodes and also the distribution of the remaining child elements.
		/// </summary> <param name="oldChildElements">the old childelements + the new one
		/// </param>
		/// <param name="settings">the tree settings
		/// </param> <returns> the new node
		/// </returns>
		private Node seed(treeElement[] oldChildElements, RSettings settings)
		{
			int a = 0;
			int b = 0;
			double qualityOfSeeds = System.Double.MinValue;
			
			// Dimensions 0 and 1; each picks the pair with the largest separation, normalised by
			// the node's size in that dimension.
			for (int i = 0; i < 2; i++)
			{
				int highestLowerBound = 0;
				int lowestHigherBound = 0;
				
				for (int j = 1; j < oldChildElements.Length; j++)
				{
					if (oldChildElements[highestLowerBound].SpanningRect.getHigh(i) < oldChildElements[j].SpanningRect.getHigh(i))
					{
						highestLowerBound = j;
					}
					if (oldChildElements[lowestHigherBound].SpanningRect.getLow(i) > oldChildElements[j].SpanningRect.getLow(i))
					{
						lowestHigherBound = j;
					}
				}
				
				// in calculation of qualityOfResults width of spanningRect is taken instead of the the normalized separation, because the resulting values are the same (devider is the same for all possible seeds)
				double qual = (oldChildElements[lowestHigherBound].SpanningRect.getLow(i) - oldChildElements[highestLowerBound].SpanningRect.getHigh(i));
				// Uses the node's box from before the split; a size of 0 divides by zero.
				double width = spanningRect.getSize(i);
				qual = qual / width;

				if (qual > qualityOfSeeds)
				{
					a = lowestHigherBound;
					b = highestLowerBound;
					qualityOfSeeds = qual;
				}
			}
			
			// Both seeds on the same element: take a neighbour so the two nodes start from
			// different elements.
			if (b == a)
			{
				// use one of the neighbors
				if (a < oldChildElements.Length - 1)
				{
					a += 1;
				}
				else
				{
					a -= 1;
				}
			}

			// Clears this node down to seed b; the new sibling starts from seed a at the same
			// depth, with no father set yet.
			resetWithOnlyElement(oldChildElements[b], settings);
			Node newNode = new Node(oldChildElements[a], settings, null, myDepth);
			oldChildElements[b] = null;
			oldChildElements[a] = null;
			
			return newNode;
		}

		///<summary> Resets a node and sets only one element.</summary>
		private void  resetWithOnlyElement(treeElement childElement, RSettings settings)
		{
			childElements = new treeElement[settings.NodeCapacity];
			childElement.Father = this;
			childElements[0] = childElement;
			numberOfChildren = 1;
			spanningRect = childElement.SpanningRect;
			spanningArea = childElement.NewArea;
		}

		///<summary> Calculates the score for inserting a new element into the node's children.
		/// <BR> This is simply done by telling how much the node's spanning box would expand when it gets the candidate.
		/// <BR> The calculated values are temporarily stored.
		/// </summary>
		/// <param name="candidate">the new child element
		/// </param> <returns> treeInfo.scoreForInserting
		/// </returns>
		public virtual double getInsertScore(treeElement candidate)
		{
			// could be adjusted to necessities!
			tempspanningRect = Rectangle.union(spanningRect, candidate.SpanningRect);
			tempspanningArea = tempspanningRect.Area;
			return tempspanningArea - spanningArea;
		}
		
		/// <summary> Expands the node to temp and inserts an elements, if there is space for it.
		///
		/// </summary>
		/// <param name="child">The element to be inserted
		/// </param>
		/// <param name="settings">
		/// </param>
		/// <returns> true if inserted, false otherwise.
		/// </returns>
		public virtual bool expandToTempWithElement(treeElement child, RSettings settings)
		{
			if (numberOfChildren < settings.NodeCapacity)
			{
				child.Father = this;
				childElements[numberOfChildren] = child;
				numberOfChildren++;
				spanningRect = tempspanningRect;
				spanningArea = tempspanningArea;
				return true;
			}
			return false;
		}

		///<summary> This function expands the bounding box of the node to the size of a temporary computed and saved one.</summary>
		public virtual bool expandToTempWithoutInsertion()
		{
			spanningRect = tempspanningRect;
			spanningArea = tempspanningArea;
			return true;
		}
		
		///<summary> This function removes an element.</summary>
		public virtual bool removeChildAt(int index, RSettings settings, Leaf firstLeaf, System.Collections.ArrayList v)
		{
			if (childElements[index] == null)
			{
				return false;
			}
			else
			{
				if (childElements[index] is Leaf)
				{
					Leaf leafChildLocal = (Leaf) childElements[index];
					
					if (leafChildLocal.PreviousLeaf != null)
					{
						leafChildLocal.PreviousLeaf.NextLeaf = leafChildLocal.NextLeaf;
					}
					else
					{
						// Only the local parameter changes here; the caller's first-leaf reference
						// is not updated.
						firstLeaf = leafChildLocal.NextLeaf;
					}
					
					if (leafChildLocal.NextLeaf != null)
					{
						leafChildLocal.NextLeaf.PreviousLeaf = leafChildLocal.PreviousLeaf;
					}
				}
				
				numberOfChildren--;
				// Moves the last child into the gap, so the child order is not kept.
				childElements[index] = childElements[numberOfChildren];
				childElements[numberOfChildren] = null;
				
				//if this node becomes to empty remove this node
				if (father != null && numberOfChildren < settings.MinimalNodeElements)
				{
					for (int i = 0; i < childElements.Length; i++)
					{
						treeElement currentChildElement = childElements[i];
						if (currentChildElement != null)
						{
							v.Insert(0, currentChildElement);
						}
						else
						{
							break;
						}
					}
					
					father.removeChild(this, settings, firstLeaf, v);
					recalculateBoundingBoxUpwards();
				}
				else
				{
					recalculateBoundingBoxUpwards();
				}
				return true;
			}
		}
		
		///<summary> This function removes a child node.</summary>
		private void  removeChild(Node node, RSettings settings, Leaf firstLeaf, System.Collections.ArrayList v)
		{
			for (int i = 0; i < numberOfChildren; i++)
			{
				// The cast throws if a child is a Leaf.
				if ((Node) childElements[i] == node)
				{
					removeChildAt(i, settings, firstLeaf, v);
					return;
				}
			}
			
			if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[Node] Error, couldnt remove child " + node);
		}
		
		///<summary> This function recalculates the bounding box for all nodes up to the root.</summary>
		private void  recalculateBoundingBoxUpwards()
		{
			calculateMinimalBoundingBox();
			// propagate the bounding box / re-calculation up to the root
			if (father != null)
			{
				father.recalculateBoundingBoxUpwards();
			}
		}
	}
}
