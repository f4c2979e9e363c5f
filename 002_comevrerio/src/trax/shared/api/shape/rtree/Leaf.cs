using System;

namespace com.evrerio.trax.shared.api.shape.rtree
{

    /// <summary> Each leaf holds exactly one object. The leaf needs to have a position to find it in the tree.
    /// 
    /// NextLeaf and PreviousLeaf is only used to optimise nearest neighbour finding.
    /// </summary>
    public class Leaf:treeElement
    {
        /// <summary> The object that this leaf holds.</summary>
        public virtual System.Object Item
        {
            get
            {
                return item;
            }
        }

        /// <summary> Default area calculation routine. </summary>
        /// <returns>The area a leaf spans.
        /// </returns>
        public override double NewArea
        {
            get
            {
                // A leaf holds a single position and adds no area of its own, so this is always 0.
                return 0;
            }
        }

        /// <summary> How wide and heigth the RTree needs to be to hold this element.</summary>
        /// <returns>A Rectangle that spans this element.
        /// </returns>
        public override Rectangle SpanningRect
        {
            get
            {
                return spanningRect;
            }
        }

        public override double PredefinedMinDist
        {
            get
            {
                return predefinedMinDist;
            }
            set
            {
                predefinedMinDist = value;
            }
        }

        public override Node Father
        {
            get
            {
                return father;
            }

            set
            {
                father = value;
            }
        }


        public virtual Leaf NextLeaf
        {
            get
            {
                return nextLeaf;
            }

            set
            {
                nextLeaf = value;
            }
        }

        public virtual Leaf PreviousLeaf
        {
            get
            {
                return previousLeaf;
            }

            set
            {
                previousLeaf = value;
            }
        }

        /// <summary> How wide and heigth the RTree needs to be to hold this element.</summary>

        private Rectangle spanningRect;
        /// <summary> The object that this leaf holds.</summary>

        private System.Object item;
        /// <summary>
        /// Stays 0 until it is assigned.
        /// </summary>
        private double predefinedMinDist;
        /// <summary>
        /// These start unlinked, and nothing in this class sets them except the setters.
        /// </summary>
        private Leaf nextLeaf = null;
        private Leaf previousLeaf = null;
        private Node father;

        /// <summary>
        /// The span is built from the single position given. The item is stored as passed, null
        /// included.
        /// </summary>
        public Leaf(double latitude, double longitude, System.Object item)
        {
            this.item = item;
            spanningRect = new Rectangle(latitude, longitude);
        }
    }
}
