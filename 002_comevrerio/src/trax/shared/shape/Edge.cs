/*
 * A directed segment between two Coords, with public fields and matching properties.
 */
namespace com.evrerio.trax.shared.shape
{
	public class Edge
	{
		virtual public Coord Start
		{
			
			get
			{
				return start;
			}
			
			set
			{
				this.start = value;
			}
			
		}
		virtual public Coord End
		{
			
			get
			{
				return end;
			}
			
			set
			{
				this.end = value;
			}
			
		}
		public Coord start;
		public Coord end;
		
		public Edge(Coord start, Coord end)
		{
			this.start = start;
			this.end = end;
		}
		
        public override string ToString()
        {
            return "Edge, starting at " + this.start + " and ending at " + this.end;
        }
		
        /// <summary>
        /// Endpoints are compared in order, so an edge from A to B does not equal the edge from B
        /// to A.
        /// </summary>
        public override bool Equals(object obj)
		{
			if (obj is Edge)
			{
				Edge other = (Edge) obj;
				if (other.start.Equals(this.start) && other.end.Equals(this.end))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// A null endpoint hashes as 0. The unchecked block lets the multiply-and-add wrap around
		/// instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int h = (start == null) ? 0 : start.GetHashCode();
				return h * 31 + ((end == null) ? 0 : end.GetHashCode());
			}
		}
	}
}
