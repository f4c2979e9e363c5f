/*
 * Serialisable location reference of an event, with a centre coordinate and tests of distance,
 * visibility range and lifetime range against the current position. It also gives the distance
 * until the next check.
 */
namespace com.evrerio.me.shared.events
{
	using Coord = com.evrerio.trax.shared.shape.Coord;
	using PBSerialisable = com.evrerio.me.shared.io.PBSerialisable;

	public interface LocationAnchor : PBSerialisable
	{
		////////////////////
		// center calculation
		//
		Coord Center{get;}
		int getDistanceToNextCheck(Coord currentPosition);
		bool eventWithinVisibilityRange(Coord currentPosition);
		bool eventWithinLifetimeRange(Coord currentPosition);
		int getDistance(Coord currentPosition);
		int GetHashCode();
		bool Equals(object obj);

		//
		// center calculation
		////////////////////
	}

}
