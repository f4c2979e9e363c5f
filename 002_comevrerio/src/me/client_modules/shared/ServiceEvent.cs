/*
 * Presents a service as a persistent push event without an anchor. It reports a distance of 0, is
 * never pinned, takes the current time as its reception date and uses the service's ID as its
 * subscription ID. Its id is the service's ID followed by a fixed suffix. The delete and
 * show-details actions are always new NoAction instances. getOnExecute and getOnReceive both
 * return the stored execute action, while OnReceiveAction is null.
 */
namespace com.evrerio.me.client_modules.shared
{
	public class ServiceEvent : PushEvent
	{
		private Service baseService;
		protected internal string id;

		/// <summary>
		/// Uses the one-argument base constructor, so the source-event hash stays 0 and a
		/// presentation arrives only through adoptValues.
		/// </summary>
		public ServiceEvent(Service correspondingService, PushPluginController ppc) : base(ppc)
		{
			baseService = correspondingService;
			id = baseService.getID() + " just needs to be different from incoming eventIDs. Burp.";
		}

		public override float CurrentDistance
		{
			get { return 0f; }
		}

		public override string ID
		{
			get { return id; }
		}

		public override com.evrerio.me.shared.events.Action OnReceiveAction
		{
			get { return null; }
		}

		public override bool Persistent
		{
			get { return true; }
		}

		public override com.evrerio.me.shared.events.PointAnchor getAnchor()
		{
			return null;
		}

		public override string getId()
		{
			return id;
		}

		public virtual void recomputeDistance(com.evrerio.trax.shared.shape.Coord to)
		{
		}

		public override com.evrerio.me.shared.events.Action getOnExecute()
		{
			return base.OnExecuteAction;
		}

		public override com.evrerio.me.shared.events.Action getOnDelete()
		{
			return new com.evrerio.me.shared.events.NoAction();
		}

		public override com.evrerio.me.shared.events.Action getOnShowDetails()
		{
			return new com.evrerio.me.shared.events.NoAction();
		}

		public override com.evrerio.me.shared.events.Action getOnReceive()
		{
			return base.OnExecuteAction;
		}

		public override System.DateTime getReceptionDate()
		{
			return System.DateTime.Now;
		}

		public virtual void setAnchor(com.evrerio.me.shared.events.LocationAnchor anchor)
		{
		}

		/// <summary>
		/// Copies the execute action and the presentation, and stores the source's receive action
		/// as the show-details action; nothing else is taken over.
		/// </summary>
		public virtual void adoptValues(PushEvent from)
		{
			setOnExecute(from.getOnExecute());
			setOnShowDetails(from.getOnReceive());
			Presentation = from.Presentation;
		}

		public override bool getPinned()
		{
			return false;
		}

		public override long getSubscriptionId()
		{
			return baseService.getID();
		}
	}
}
