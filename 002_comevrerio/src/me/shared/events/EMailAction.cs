/*
 * An action of the e-mail type that refers to a web action by index. It is written and read
 * through PBSerialisor, followed by an int-length block kept for newer versions, and equality
 * compares that index.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public class EMailAction : UrlAction {
		
		public EMailAction() {
		}
		
		public EMailAction(sbyte referencedWebActionIndex) : this()
		{
			this.referencedWebActionIndex = referencedWebActionIndex;
		}

        public virtual sbyte ReferencedWebActionIndex
        {
            get { return referencedWebActionIndex; }
            set { referencedWebActionIndex = value; }
        }
		
		public override sbyte ActionType {
			get { return com.evrerio.me.shared.constants.PBConstants.ACTION_EMAIL; }
		}

		/// <summary>
		/// -1 by default, which is the value kept when the index constructor is not used.
		/// </summary>
		private sbyte referencedWebActionIndex = - 1;
		
		/*
		 *  methods concerning serialization
		 */
		public override void deserialize(PBSerialisor s) {
			s.readEMailAction(this);
			// Skips the int-length block a newer writer may append, so the stream stays aligned
			// for whatever is read next; it must mirror the zero-length block that serialize
			// writes.
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s) {
			s.writeEMailAction(this);
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}

		public override void v1SkipAware() {
		}

		/*
		 * 
		 * others
		 */
		
		public override int GetHashCode()
		{
			// The hash ignores the index and is always 31, which stays consistent with Equals.
			int prime = 31;
			int result = 1;
			result = prime * result;
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || !base.Equals(obj))
				return false;
			// The runtime types must match exactly, so an instance of a subclass never equals an
			// EMailAction.
			if (GetType() != obj.GetType())
				return false;
			com.evrerio.me.shared.events.EMailAction other = (com.evrerio.me.shared.events.EMailAction) obj;
			return referencedWebActionIndex == other.referencedWebActionIndex;
		}

		public override string ToString() {
			return "EmailAction ()";
		}

	}
}
