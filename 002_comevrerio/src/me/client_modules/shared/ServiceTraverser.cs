/*
 * Runs breadth-first walks over a tree of Service objects, either applying an IServiceChanger to
 * each node or searching and collecting nodes. Every walk uses the two round lists held in fields.
 * One holds the current level, the other gathers the children for the next level, and the two are
 * swapped after each level. The private changers are created lazily on first use and kept in
 * fields, so a public method only sets the changer's target and hands it to traverseServices.
 * Lists returned to callers are these same field lists, refilled by the next call.
 */
namespace com.evrerio.me.client_modules.shared
{
	using System.Collections;
	using com.evrerio.me.client_modules.shared.gui;

	/// <summary>
	/// Breadth-first walks over a service tree. The traversal lists and the processor instances are
	/// reused between calls, so concurrent calls share state. The public walks take the lock.
	/// </summary>
	public class ServiceTraverser
	{
		/// <summary>
		/// Changer that calls positionChanged on every service it visits; it has no target, so
		/// triggerPositionResorting hands it over as it is.
		/// </summary>
		private class PositionTrigger : IServiceChanger
		{
			public virtual void processService(Service service)
			{
				service.positionChanged();
			}

			public PositionTrigger(ServiceTraverser enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}

			private void  InitBlock(ServiceTraverser enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			private ServiceTraverser enclosingInstance;

			public ServiceTraverser Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
		}

		/// <summary>
		/// Changer that forwards one push event to the listeners of each visited service holding an
		/// event with the same ID; ToNotify must be set before a walk, since processService reads
		/// changed.ID.
		/// </summary>
		private class EventChangedNotifier : IServiceChanger
		{
			public virtual IPushEvent ToNotify
			{
				set
				{
					this.changed = value;
				}
				
			}

			public virtual void processService(Service service)
			{
				if (service.getEvent(changed.ID) != null)
				{
					service.notifyListeners_changed(changed);
				}
			}

			public EventChangedNotifier(ServiceTraverser enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}

			private void  InitBlock(ServiceTraverser enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			private ServiceTraverser enclosingInstance;

			public ServiceTraverser Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}

			private IPushEvent changed;
		}

		/// <summary>
		/// Changer that removes from each visited service the one listener set through ToRemove
		/// before the walk.
		/// </summary>
		private class EventListenerRemover : IServiceChanger
		{
			public virtual IEventListener ToRemove
			{
				set
				{
					this.toRemove = value;
				}
				
			}

			public virtual void processService(Service service)
			{
				service.removeEventListener(toRemove);
			}

			public EventListenerRemover(ServiceTraverser enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}

			private void  InitBlock(ServiceTraverser enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			private ServiceTraverser enclosingInstance;

			public ServiceTraverser Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}

			private IEventListener toRemove;
		}

		/// <summary>
		/// Works like EventListenerRemover, but for sorting listeners.
		/// </summary>
		private class EventSortingListenerRemover : IServiceChanger
		{
			public virtual IEventSortingListener ToRemove
			{
				set
				{
					this.toRemove = value;
				}
				
			}

			public virtual void processService(Service service)
			{
				service.removeSortingListener(toRemove);
			}

			public EventSortingListenerRemover(ServiceTraverser enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}

			private void  InitBlock(ServiceTraverser enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			private ServiceTraverser enclosingInstance;

			public ServiceTraverser Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}

			private IEventSortingListener toRemove;
		}

		/// <summary>
		/// Changer that gathers proactive and hybrid services whose topmost bundle is switched on,
		/// with a stricter rule in sleep mode; the result list lives in this collector and is
		/// reused by later collections.
		/// </summary>
		private class RequiredServiceCollector : IServiceChanger
		{
			private void  InitBlock(ServiceTraverser enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			private ServiceTraverser enclosingInstance;

			public ServiceTraverser Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}

			private bool inSleepMode;

			private ArrayList collector;

			public virtual ArrayList CollectedServices
			{
				get
				{
					return collector;
				}
				
			}

			public virtual bool SleepMode
			{
				set
				{
					inSleepMode = value;
				}
				
			}

			public RequiredServiceCollector(ServiceTraverser enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}

			/// <summary>
			/// Creates the synchronized list on the first call and only empties it afterwards, so
			/// CollectedServices is null until this has run once, and a list handed out earlier is
			/// emptied by later calls.
			/// </summary>
			public virtual void clearCollector()
			{
				if (collector == null)
				{
					collector = ArrayList.Synchronized(new ArrayList(10));
				}
				else
				{
					collector.Clear();
				}
			}

			/// <summary>
			/// Only SERVICE_TYPE_PROACTIVE_ONLY and SERVICE_TYPE_HYBRID services can be collected,
			/// and the decision rests on the state of the topmost bundle, not on the service's own
			/// state.
			/// </summary>
			public virtual void processService(Service service)
			{
				if (service.getServiceType() != com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_PROACTIVE_ONLY && service.getServiceType() != com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_HYBRID)
				{
					return ;
				}
				// Follows Bundle links upward until one is null; for example, a service inside
				// bundle B inside bundle A is judged by A's state.
				Service root = service;
				while (root.Bundle != null)
				{
					root = (Service) root.Bundle;
				}
				// Sleep mode demands a root state of at least SERVICE_STATE_VIBRATE, unless the
				// service opts out of auto-suspend; then any state above SERVICE_STATE_OFF is
				// enough, as it is outside sleep mode.
				if (inSleepMode)
				{
					if (root.getServiceState() >= IService_Fields.SERVICE_STATE_VIBRATE || (!service.getAutoSuspendInSleepMode() && root.getServiceState() > IService_Fields.SERVICE_STATE_OFF))
					{
						collector.Add(service);
						return ;
					}
				}
				else
				{
					if (root.getServiceState() > IService_Fields.SERVICE_STATE_OFF)
					{
						collector.Add(service);
					}
				}
			}
		}

		/// <summary>
		/// Callback that traverseServices applies to each visited service.
		/// </summary>
		public interface IServiceChanger
		{
			void  processService(Service service);
		}

		/// <summary>
		/// Result list of collectParaServicesWithReference, cleared at the start of each call and
		/// handed out by reference.
		/// </summary>
		private ArrayList affectedServices;

		private ArrayList tmpThisRound;

		private ArrayList tmpNextRound;

		/// <summary>
		/// The three synchronized lists are created once here; the walks only clear and refill
		/// them.
		/// </summary>
		public ServiceTraverser()
		{
			affectedServices = ArrayList.Synchronized(new ArrayList(10));
			tmpThisRound = ArrayList.Synchronized(new ArrayList(10));
			tmpNextRound = ArrayList.Synchronized(new ArrayList(10));
		}

		/// <summary>
		/// Visits every descendant of root level by level, but never root itself, calling the
		/// processor on each one before queueing its children; a root with no child array returns
		/// without any call. C# locks are reentrant, so callers that already hold the lock on this
		/// instance can call it.
		/// </summary>
		public virtual void  traverseServices(Service root, IServiceChanger processor)
		{
			lock (this)
			{
				Service[] rootsChildren;
				tmpThisRound.Clear();
				rootsChildren = (Service[]) root.ChildServices;
				if (rootsChildren != null)
				{
					for (int i = 0; i < rootsChildren.Length; i++)
					{
						tmpThisRound.Add(rootsChildren[i]);
					}
				}
				while (tmpThisRound.Count > 0)
				{
					tmpNextRound.Clear();
					for (int i = 0; i < tmpThisRound.Count; i++)
					{
						Service curSer = (Service) tmpThisRound[i];
						processor.processService(curSer);
						rootsChildren = (Service[]) curSer.ChildServices;
						if (rootsChildren != null)
						{
							for (int x = 0; x < rootsChildren.Length; x++)
							{
								tmpNextRound.Add(rootsChildren[x]);
							}
						}
					}
					// Swapping makes the gathered children the next level and recycles the old
					// level's list, which the next round clears first, so no list is allocated per
					// level.
					IList swap = tmpThisRound;
					tmpThisRound = tmpNextRound;
					tmpNextRound = (ArrayList) swap;
				}
			}
		}

		/// <summary>
		/// Unlike traverseServices, the root is checked too. The first match by subscription id in
		/// breadth-first order wins, and null is returned when nothing matches. This walk takes
		/// the lock.
		/// </summary>
		public virtual Service findParentService(Service rootService, IPushEvent newPushEvent)
		{
			lock (this)
			{
			tmpThisRound.Clear();
			tmpThisRound.Add(rootService);
			long searchedSubsriptionId = newPushEvent.getSubscriptionId();
			while (tmpThisRound.Count > 0)
			{
				tmpNextRound.Clear();
				for (int i = 0; i < tmpThisRound.Count; i++)
				{
					Service curSer = (Service) tmpThisRound[i];
					if (curSer.getID() == searchedSubsriptionId)
					{
						return curSer;
					}
					Service[] childServices = (Service[]) curSer.ChildServices;
					if (childServices != null)
					{
						for (int x = 0; x < childServices.Length; x++)
						{
							tmpNextRound.Add(childServices[x]);
						}
					}
				}
				IList swap = tmpThisRound;
				tmpThisRound = tmpNextRound;
				tmpNextRound = (ArrayList) swap;
			}
			return null;
			}
		}

		/// <summary>
		/// Collects, root included, every SERVICE_TYPE_PARA service that has an event with eventID,
		/// in breadth-first order.
		/// </summary>
		public virtual ArrayList collectParaServicesWithReference(Service root, string eventID)
		{
			lock (this)
			{
			affectedServices.Clear();
			tmpThisRound.Clear();
			tmpThisRound.Add(root);
			while (tmpThisRound.Count > 0)
			{
				tmpNextRound.Clear();
				for (int i = 0; i < tmpThisRound.Count; i++)
				{
					Service curSer = (Service) tmpThisRound[i];
					if (curSer.getServiceType() == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_PARA)
					{
						if (curSer.getEvent(eventID) != null)
						{
							affectedServices.Add(curSer);
						}
					}
					Service[] childServices = (Service[]) curSer.ChildServices;
					if (childServices != null)
					{
						for (int x = 0; x < childServices.Length; x++)
						{
							tmpNextRound.Add(childServices[x]);
						}
					}
				}
				IList swap = tmpThisRound;
				tmpThisRound = tmpNextRound;
				tmpNextRound = (ArrayList) swap;
			}
			// This is the shared field list; a caller that keeps it sees it cleared and refilled
			// by the next call.
			return affectedServices;
			}
		}

		/// <summary>
		/// Sets the sleep flag and empties the collector before walking, so the result reflects
		/// only this walk; root itself is never tested, because traverseServices skips it.
		/// </summary>
		public virtual ArrayList collectRequiredServices(Service root, bool sleeping)
		{
			lock (this)
			{
			if (requiredServiceCollector == null)
			{
				requiredServiceCollector = new RequiredServiceCollector(this);
			}
			requiredServiceCollector.SleepMode = sleeping;
			requiredServiceCollector.clearCollector();
			traverseServices(root, requiredServiceCollector);
			return requiredServiceCollector.CollectedServices;
			}
		}

		public virtual void notifyEventChanged(Service root, IPushEvent changedEvent)
		{
			lock (this)
			{
			if (eventChangedNotifier == null)
			{
				eventChangedNotifier = new EventChangedNotifier(this);
			}
			// The target is stored in the shared notifier before the walk, under the same lock as
			// the walk, so an overlapping call cannot change it mid-walk.
			eventChangedNotifier.ToNotify = changedEvent;
			traverseServices(root, eventChangedNotifier);
			}
		}

		/// <summary>
		/// Stores the target on the shared remover and walks; the lock is taken only inside
		/// traverseServices.
		/// </summary>
		public virtual void removeEventListener(Service root, IEventListener toRemove)
		{
			if (eventListenerRemover == null)
			{
				eventListenerRemover = new EventListenerRemover(this);
			}
			eventListenerRemover.ToRemove = toRemove;
			traverseServices(root, eventListenerRemover);
		}

		public virtual void removeEventSortingListener(Service root, IEventSortingListener toRemove)
		{
			if (eventSortingListenerRemover == null)
			{
				eventSortingListenerRemover = new EventSortingListenerRemover(this);
			}
			eventSortingListenerRemover.ToRemove = toRemove;
			traverseServices(root, eventSortingListenerRemover);
		}

		public virtual void triggerPositionResorting(Service root)
		{
			if (positionTrigger == null)
			{
				positionTrigger = new PositionTrigger(this);
			}
			traverseServices(root, positionTrigger);
		}

		private PositionTrigger positionTrigger;

		private EventListenerRemover eventListenerRemover;

		private EventChangedNotifier eventChangedNotifier;

		private EventSortingListenerRemover eventSortingListenerRemover;

		private RequiredServiceCollector requiredServiceCollector;
	}
}
