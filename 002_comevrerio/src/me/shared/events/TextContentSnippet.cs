/*
 * A content snippet that holds a single string. It reads and writes the text through PBSerialisor
 * with no trailing version block, and its hash, equality and clone depend on the text alone.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public class TextContentSnippet : AContentSnippet {

		private string text;
		

		/*
		 *  implementation of abstract methods
		 */
		public override sbyte ContentSnippetType {
			get { return com.evrerio.me.shared.constants.PBConstants.CONTENT_SNIPPET_TEXT; }
		}

		public override void deserialize(PBSerialisor s) {
			s.readTextContentSnippet(this);
		}

		public override void serialize(PBSerialisor s) {
			s.writeTextContentSnippet(this);
		}
		
		public override void v1SkipAware() {
			
		}
		

		/*
		 *  getter / setter
		 */
		public virtual string Text {
			get { return text; }
			set { text = value; }
		}
		

		/*
		 *  others
		 */
		public override string ToString()
		{
			return "TextContentSnippet [text=" + text + "]";
		}

		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			// A null text hashes as 0, so a snippet without text hashes to 31.
			result = prime * result + ((text == null) ? 0 : text.GetHashCode());
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null)
				return false;
			// The runtime types must match exactly, so a RatingContentSnippet never equals a plain
			// TextContentSnippet with the same text.
			if (GetType() != obj.GetType())
				return false;
			com.evrerio.me.shared.events.TextContentSnippet other = (com.evrerio.me.shared.events.TextContentSnippet) obj;
			// Two null texts count as equal; otherwise the ordinal, case-sensitive string
			// comparison decides.
			if (text == null)
			{
				if (other.text != null)
					return false;
			}
			else if (!text.Equals(other.text))
				return false;
			return true;
		}

		/*
		 *  copy constructor
		 */
		public override object Clone()
		{
			// Copying the string reference is enough because strings are immutable.
			TextContentSnippet clone = new TextContentSnippet();
			clone.Text = text;
			return clone;
		}
			
	
	}
}
