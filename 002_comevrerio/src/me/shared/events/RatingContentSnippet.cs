/*
 * A text snippet that adds a one-byte rating. The base class writes and reads the text first and
 * the rating follows it, and clone, hash and equality each combine the text with the rating.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public class RatingContentSnippet : TextContentSnippet, System.ICloneable
    {
		
		public RatingContentSnippet() {
		}
	
        public override sbyte ContentSnippetType
        {
            get { return com.evrerio.me.shared.constants.PBConstants.CONTENT_SNIPPET_RATING; }
        }
		
		private sbyte rating;
		

		public override void deserialize(PBSerialisor s) {
			// Base first, because the reader must consume the fields in the same order that
			// serialize wrote them.
			base.deserialize(s);
			s.readRatingContentSnippet(this);
		}

		public override void serialize(PBSerialisor s) {
			base.serialize(s);
			s.writeRatingContentSnippet(this);
		}
		
		public override void v1SkipAware() {
			
		}
		
		public virtual sbyte Rating {
			get { return rating; }
			set { rating = value; }
		}

		public override string ToString()
		{
			return "RatingContentSnippet [rating=" + rating + ", text="  + Text + "]";
		}

		/*
		 *  copy constructor
		 */
		public override object Clone()
		{
            // Builds a RatingContentSnippet instead of calling base.Clone, which would return a
            // plain TextContentSnippet without the rating.
            RatingContentSnippet clone = new RatingContentSnippet();
			clone.Rating = this.Rating;
			clone.Text = this.Text;
			return clone;
		}	
		

		/*
		 *  others	
		 */
		public override int GetHashCode()
		{
			int prime = 31;
			int result = base.GetHashCode();
			// Example: a null text gives a base hash of 31, and a rating of 4 then gives 31*31+4 =
			// 965.
			result = prime * result + Rating;
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			// The base check already rejects null, a different runtime type and unequal text, so
			// only the rating is left to compare.
			if (!base.Equals(obj))
				return false;
			if (GetType() != obj.GetType())
				return false;
			com.evrerio.me.shared.events.RatingContentSnippet other = (com.evrerio.me.shared.events.RatingContentSnippet) obj;
			if (Rating != other.Rating)
				return false;
			return true;
		}
	}
}
