namespace com.evrerio.trax.shared.api.shape.rtree
{

    /// <summary> A treeElement that can be the son of a node or a leaf.
    /// 
    /// 
    /// </summary>
    public abstract class treeElement
    {
        /// <summary> How wide and heigth the RTree needs to be to hold this element.</summary>
        /// <returns>A rectangle that spans this element.
        /// </returns>
        public abstract Rectangle SpanningRect { get;}

        /// <summary> The amount an insertion will cause the area to grow.
        /// This is an optimisation. Without this, one will have to calculate the span to add an element to.
        /// As calculating the new area is by far the most time-consuming part of a insertion, this gives a speed-up.
        /// </summary>
        public abstract double NewArea { get;}

        /// <summary> A predefined number, that represents the smallest distance to a border of the element. Used
        /// for optimising of nearest neighbour-searches. </summary>
        public abstract double PredefinedMinDist { get; set; }

        /// <summary>
        /// Parent node. Leaf starts without one and never sets it itself, so it stays null until a
        /// caller assigns it.
        /// </summary>
        public abstract Node Father { get; set; }

    }
}
