using Coord = com.evrerio.trax.shared.shape.Coord;

namespace com.evrerio.trax.shared.api.buddies
{
	/// <summary>
	/// Told by the BuddyTracker where tracked buddies are.
	/// </summary>
	public interface IBuddyListener
	{
		void  setBuddyPosition(System.String buddyId, Coord position);
		
		/// <summary>
		/// The buddy's position is no longer tracked.
		/// </summary>
		void  unsetBuddyPosition(System.String buddyId);
	}
}
