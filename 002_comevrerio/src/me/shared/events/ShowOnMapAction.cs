/*
 * Show-on-map action with no fields of its own; it reads and writes only the serialisor's action
 * record and a short-length trailer.
 */
namespace com.evrerio.me.shared.events
{
	using PBSerialisor = com.evrerio.me.shared.io.PBSerialisor;

	public class ShowOnMapAction : Action
	{
		public override sbyte ActionType
		{
			get
			{
				return com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP;
			}
		}

		public ShowOnMapAction()
		{
		}

		public override void deserialize(PBSerialisor s)
		{
			s.readShowOnMapAction(this);
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s)
		{
			s.writeShowOnMapAction(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		public override bool Equals(object obj)
		{
			// Any two instances are equal, and since the hash is the runtime type's hash, equal
			// instances of the same class hash alike.
			if (obj != null && obj is ShowOnMapAction)
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return GetType().GetHashCode();
		}

		public override string ToString()
		{
			return "ShowOnMapAction ()";
		}

	}
}
