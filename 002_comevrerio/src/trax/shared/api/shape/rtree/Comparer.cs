namespace com.evrerio.trax.shared.api.shape.rtree
{
	/// <summary>
	/// Orders tree elements by PredefinedMinDist, nearest first, for the kNN search queue.
	/// </summary>
	public class Comparer:System.Collections.IComparer
	{
		public virtual int Compare(System.Object a, System.Object b)
		{
			return ((treeElement) a).PredefinedMinDist.CompareTo(((treeElement) b).PredefinedMinDist);
		}
	}
}
