/*
 * An action of the store type that carries a server path. serialize writes the path through
 * PBSerialisor and then a zero short-length block, and deserialize reads the path and skips that
 * block.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public class StoreAction : UrlAction {
	
		private string serverPath;

		public StoreAction(string serverPath) {
			this.serverPath = serverPath;
		}

		/// <summary>
		/// Leaves serverPath null until ServerPath is set.
		/// </summary>
		public StoreAction() { } // do not use this constructor!
	
		
		/*
		 *  abstract method implementations
		 */
		public override sbyte ActionType {
			get { return com.evrerio.me.shared.constants.PBConstants.ACTION_STORE; }
		}
		
		public override void deserialize(PBSerialisor s) {
			s.readStoreAction(this);
			// A short-length skip that matches the short-length block written by serialize; the
			// width must agree on both sides.
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s) {
			s.writeStoreAction(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public override void v1SkipAware() {
			
		}

		
		/*
		 *  getter / setter
		 */
		public virtual string ServerPath {
			get { return serverPath; }
			set { serverPath = value; }
		}
		

		/*
		 *  others
		 */
		public override string ToString()
		{
			return "StoreAction (serverPath=" + serverPath + ")";
		}		

	}
}
