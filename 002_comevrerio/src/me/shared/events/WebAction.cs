/*
 * An action of the open-browser type that holds a URL and can also hold a label. It is written and
 * read through PBSerialisor, followed by a short-length block for newer versions, and its hash and
 * equality compare the URL.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public class WebAction : UrlAction {

		private string url;
	

		public WebAction(string url, string title) : this(url) {
			// The title goes into the inherited CustomLabel after the url constructor has run.
			CustomLabel = title;
		}

		public WebAction(string url) {
			this.url = url;
		}

		/// <summary>
		/// Leaves url null until Url is set.
		/// </summary>
		public WebAction() {} // do not use !!!
		
		/*
		 *  abstract method implementations	
		 */
		public override sbyte ActionType {
			get { return com.evrerio.me.shared.constants.PBConstants.ACTION_OPEN_BROWSER; }
		}
		
		public override void deserialize(PBSerialisor s) {
			s.readWebAction(this);
			// Skips the short-length block that a newer writer may append; it mirrors
			// writeZeroShortLenBytesForNewerVersion in serialize.
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s) {
			s.writeWebAction(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public override void v1SkipAware() {
			
		}
		
		
		/*
		 *  getters/setter	
		 */
		public virtual string Url {
			get { return url; }
			set { url = value; }
		}

	
		/*
		 *  other stuff
		 */	
		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			// Only the URL feeds the hash, and a null URL gives 31.
			result = prime * result + ((url == null) ? 0 : url.GetHashCode());
			return result;
		}
		
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || !base.Equals(obj))
				return false;
			if (GetType() != obj.GetType())
				return false;
			com.evrerio.me.shared.events.WebAction other = (com.evrerio.me.shared.events.WebAction) obj;
			// The URL comparison handles null: two null URLs are equal, and otherwise an ordinal
			// string comparison decides.
			if (url == null)
			{
				if (other.url != null)
					return false;
			}
			else if (!url.Equals(other.url))
				return false;
			return true;
		}
		
		public override string ToString()
		{
			return "WebAction: " + this.CustomLabel + "  (url=" + url + ")";
		}
		
	}
}
