/*
 * Holds two integer R-tree parameters with no validation. The parameterless constructor leaves
 * both at 0, and nothing checks that MinimalNodeElements stays at or below NodeCapacity.
 */
namespace com.evrerio.trax.shared.api.shape.rtree
{
	
	public class RSettings
	{
		private int nodeCapacity;
		private int minimalNodeElements;
		virtual public int NodeCapacity
		{
			set
			{
				this.nodeCapacity = value;
			}
			
			get
			{
				return nodeCapacity;
			}
			
		}
		virtual public int MinimalNodeElements
		{
			set
			{
				this.minimalNodeElements = value;
			}
			
			get
			{
				return minimalNodeElements;
			}
			
		}
		
		public RSettings()
		{
		}
		
		public RSettings(int nodeCapacity, int minimalNodeElements)
		{
			this.nodeCapacity = nodeCapacity;
			this.minimalNodeElements = minimalNodeElements;
		}
	}
}
