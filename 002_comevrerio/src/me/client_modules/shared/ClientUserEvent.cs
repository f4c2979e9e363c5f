/*
 * Extends UserEvent with a trigger distance in meters, defaulting to -1, and folds it into the
 * cached deep hash. Setting the distance clears that cache, so the next deepHash call recomputes
 * it.
 */
using com.evrerio.me.shared.events;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.saps;

namespace com.evrerio.me.client_modules.shared
{
	public class ClientUserEvent:UserEvent
	{
		private int triggerDistanceMeters = -1;

		public virtual int TriggerDistanceMeters
		{
			get
			{
				return triggerDistanceMeters;
			}
			set
			{
				triggerDistanceMeters = value;
				invalidateDeepHash();
			}
		}

		public ClientUserEvent(string itemId, bool easterEgg, Action onReceive, Action onShowDetails, Action onExecute, Action onDelete, ref System.DateTime lifeTimeEnd, EventPresentation presentation, PointAnchor anchor):base(itemId, easterEgg, onReceive, onShowDetails, onExecute, onDelete, ref lifeTimeEnd, presentation, anchor)
		{
		}
		
		public ClientUserEvent()
		{
		}

        protected internal override int doDeepHash()
        {
            // Example: a base deep hash of 10 and a distance of 50 give 10 * 31 + 50 = 360.
            return base.doDeepHash() * 31 + triggerDistanceMeters;
        }
	}

}
