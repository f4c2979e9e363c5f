namespace com.evrerio.trax.shared.api.buddies
{
	/// <summary>
	/// Tracks the buddies given; buddies left out of a new list stop being tracked.
	/// </summary>
	public interface IBuddyTracker
	{
	}
}
