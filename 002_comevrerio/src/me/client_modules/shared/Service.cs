/*
 * Keeps one subscribed service in a tree of services: its push events, its child services and the
 * listeners that watch them. Incoming events come in one at a time through processNewEvent or as a
 * full list through processReplaceEvents. Both match events by ID, update or add or drop them,
 * keep the read and unread bookkeeping in step with the controller, and then tell listeners. Every
 * notification goes to this service's listeners first and then up through each ancestor. Dirty
 * flags mark the cached event copy, the cached child array, the read state and the sort order as
 * stale, so they are rebuilt only when next read.
 */
namespace com.evrerio.me.client_modules.shared
{
	using System;
	using System.Collections;
	using com.evrerio.me.client_modules.shared.gui;
	using IEventListener = com.evrerio.me.client_modules.shared.gui.IEventListener;
	using IEventSortingListener = com.evrerio.me.client_modules.shared.gui.IEventSortingListener;
	using IPushEvent = com.evrerio.me.client_modules.shared.gui.IPushEvent;
	using IService = com.evrerio.me.client_modules.shared.gui.IService;
	using ILogger = com.evrerio.me.client_modules.shared.gui.ILogger;

	/// <summary>
	/// A Service is the central belonging to PushPluginController. It represents a
	/// subscribed content.
	/// </summary>
	public class Service : IService
	{
		/// <summary>Service types: pushed by the server (proactive), a folder of services, or queried by the client (reactive).</summary>
		public const sbyte TYPE_SERVER = com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_PROACTIVE_ONLY;
		/// <summary>
		/// Bundle services hold no events of their own; the Events getter and estimateReadState
		/// build their results from child services instead.
		/// </summary>
		public const sbyte TYPE_GROUP = com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_BUNDLE;
		public const sbyte TYPE_CLIENT = com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_REACTIVE_ONLY;
		/// <summary>
		/// Sorting priority -2 (time): position never reorders the events and no per-event sorting
		/// index is needed, so every event keeps its place in the list.
		/// </summary>
		public const sbyte SVC_SORT_PRIORITY_SHOW_ALWAYS = -2;

		/// <summary>
		/// The ID and controller are needed before any other call, because most methods ask ppc
		/// about read buffers, positions, status and logging.
		/// </summary>
		public Service(long ID, PushPluginController ppc)
		{
			// Sets sortingPriorities to {-1}, which matches the distance-only sorter array and
			// sortByDistance = true set by the field initializers.
			InitBlock();
			this.ppc = ppc;
			this.ID = ID;
			// eventsCopyDirty is set so the first Events read builds the cached array from this
			// empty list.
			this.events = ArrayList.Synchronized(new ArrayList(10));
			this.eventsCopyDirty = true;
			this.unreadEventsCount = 0;
			childServices = Hashtable.Synchronized(new Hashtable());
			eventListener = ArrayList.Synchronized(new ArrayList(10));
			sortingListener = ArrayList.Synchronized(new ArrayList(10));
			// Int64.MinValue means no parent; ParentService only asks the controller for a parent
			// when the ID is above this value.
			this.parentServiceID = System.Int64.MinValue;
			// Every service starts with exactly one scope, with code 4 and an empty label, so
			// CurrentScopeCode works at index 0 before setScopes is called.
			scopes = new Scope[]{new Scope(4,"")}; //default scope

			// The three comparators are static and shared by all services. They are built once, by
			// the first Service constructed, and later constructors skip this block.
			if (distanceSorter == null)
			{
				distanceSorter = new AnonymousClassIComparator(this);
				childrenPositionSorter = new AnonymousClassIComparator1(this);
				timeSorter = new TimeSorter();
				// The field initializer ran before the comparator existed.
				sorter[0] = distanceSorter;
			}
		}

		/// <summary>
		/// Compares reception dates only; two events received at the same instant compare as 0 and
		/// keep their relative order as far as the sort allows.
		/// </summary>
		private class TimeSorter : Sorter.IComparator
		{
			/// <summary>Returns 1 if a should be after b, 0 if indifferent and -1 else. Sorts after reception time, the newest first.</summary>
			public virtual sbyte aLargerB(System.Object a, System.Object b)
			{
				System.DateTime timeA = ((PushEvent) a).getReceptionDate();
				System.DateTime timeB = ((PushEvent) b).getReceptionDate();
				if (timeB > timeA)
					return 1;
				else if (timeA > timeB)
					return - 1;
				else
					return 0;
			}
		}

		/// <summary>
		/// Distance comparator used when a sorting priority is -1: a larger CurrentDistance returns
		/// 1, so nearer events come first.
		/// </summary>
		private class AnonymousClassIComparator:Sorter.IComparator
		{
			public AnonymousClassIComparator(Service enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void  InitBlock(Service enclosingInstance)
			{
                this.enclosingInstance = enclosingInstance;
			}


			/// <summary>Returns 1 if a should be before b, 0 if indifferent and -1 else. Sorts after distance.</summary>
			public virtual sbyte aLargerB(System.Object a, System.Object b)
			{
				float distA = (float) ((PushEvent) a).CurrentDistance;
				float distB = (float) ((PushEvent) b).CurrentDistance;
				if (distA > distB)
					return 1;
				else if (distB > distA)
					return - 1;
				else
					return 0;
			}

            public Service Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }
            private Service enclosingInstance;
		}

        /// <summary>
        /// Compares child services by deck position. ChildServices uses it to order its cached
        /// array, so position 0 comes first.
        /// </summary>
        private class AnonymousClassIComparator1 : Sorter.IComparator
		{
			public AnonymousClassIComparator1(Service enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void  InitBlock(Service enclosingInstance)
			{
                this.enclosingInstance = enclosingInstance;
			}


			/// <summary>Returns 1 if a should be before b, 0 if indifferent and -1 else. Sorts after position. </summary>
			public virtual sbyte aLargerB(System.Object a, System.Object b)
			{
				short posA = ((Service) a).getDeckPosition();
				short posB = ((Service) b).getDeckPosition();
				if (posA > posB)
					return 1;
				else if (posB > posA)
					return - 1;
				else
					return 0;
			}

            public Service Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }

            private Service enclosingInstance;
		}

        /// <summary>
        /// Compares events by one slot of AdditionalSortingIndices, chosen when a sorting priority
        /// is 0 or more. If an event's array is too short for that slot, the read throws
        /// IndexOutOfRangeException, which resortNow catches before falling back to distance order.
        /// </summary>
        private class IndexSorter : Sorter.IComparator
		{
			private int indexToSort;

			public IndexSorter(int index)
			{
				indexToSort = index;
			}


			/// <summary>Returns 1 if a should be before b, 0 if indifferent and -1 else. </summary>
			public virtual sbyte aLargerB(System.Object a, System.Object b)
			{
				// Both events are assumed to carry an index at indexToSort; the comparison is a
				// plain float comparison, so a smaller index sorts first.
				float indA = ((PushEvent) a).AdditionalSortingIndices[indexToSort];
				float indB = ((PushEvent) b).AdditionalSortingIndices[indexToSort];
				if (indA > indB)
					return 1;
				else if (indB > indA)
					return - 1;
				else
					return 0;
			}
		}


		public virtual sbyte getServiceType()
		{
			return serviceType;
		}
		
		public virtual long getID()
		{
			return ID;
		}
		
		public virtual sbyte getServiceState()
		{
			return serviceState;
		}

		/// <summary>
		/// Looks up an event by ID. A hybrid service checks its persistent event first, then scans
		/// the live list in order; it returns null when nothing matches.
		/// </summary>
		public virtual IPushEvent getEvent(System.String id)
		{
			if (serviceType == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_HYBRID && persistentEvent != null && id.Equals(persistentEvent.ID))
				return persistentEvent;

			for (int i = 0; i < events.Count; i++)
			{
				if (((PushEvent) events[i]).ID.Equals(id))
				{
					return (PushEvent) events[i];
				}
			}
			return null;
		}


		/// <summary>
		/// Recomputes the cached unread flag and clears readStateDirty; the Unread getter calls it
		/// only while the flag is dirty.
		/// </summary>
		private void  estimateReadState()
		{
			readStateDirty = false;
			// A bundle is unread when any child reports Unread and that child changed after this
			// bundle was last marked all-read.
			if (getServiceType() == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_BUNDLE)
			{
				Service[] children = (Service[]) ChildServices;
				if (children == null)
				{
					isUnread_Renamed_Field = false;
					return ;
				}
					
				for (int i = 0; i < children.Length; i++)
					if (children[i].Unread && children[i].lastChangeTime > lastAllReadTime)
					{
						isUnread_Renamed_Field = true;
						return ;
					}

				isUnread_Renamed_Field = false;
			}
			else
			{
				// estimate from children
				IPushEvent[] e = Events;
				// Starts from the last change time, so an earlier unread mark stays in force until
				// lastAllReadTime passes it. Example: lastAllReadTime 1000, lastChangeTime 900, an
				// unread event at 1200 gives unreadDate 1200, which is above 1000, so
				// lastChangeTime becomes 1200 and the service is unread.
				long unreadDate = lastChangeTime;
				if (e.Length <= 0)
					unreadDate = 0;
				else
					for (int i = 0; i < e.Length; i++)
					{
						long current = (e[i].getReceptionDate().Ticks - 621355968000000000L) / 10000;
						if (!e[i].getRead() && current > unreadDate)
							unreadDate = current;
					}

				if (unreadDate > lastAllReadTime)
				{
					lastChangeTime = unreadDate;
					isUnread_Renamed_Field = true;
				}
				else
					isUnread_Renamed_Field = false;
			}
		}


		/// <summary>
		/// Adds new event. Does not notify any listeners or triggers sorting nor scanning.
		/// Use these as needed in the 'add' call afterwards!
		/// </summary>
		public virtual void  addEvent(PushEvent nuEvent)
		{
			// Only flags and counters change here. Callers must notify and resort themselves, as
			// addEventAndNotify and processNewEvent do.
			readStateDirty = true;

			lock (events.SyncRoot)
			{
				events.Add(nuEvent);
				eventsCopyDirty = true;
			}

			indexSortingDirty = true;
			// unreadEventsCount is a running count; the next rebuild of the Events copy recounts
			// it from the list.
			if (!nuEvent.getRead())
				unreadEventsCount++;

			//mark all parents dirty:
			for (Service s = ParentService; s != null; s = s.ParentService)
				s.readStateDirty = true;
		}

		/// <summary>
		/// Appends and then notifies this service's listeners and each ancestor's, without
		/// resorting.
		/// </summary>
		public virtual void addEventAndNotify(PushEvent nuEvent)
		{
			addEvent(nuEvent);
			notifyListeners_new(nuEvent);
		}

		/// <summary>// process incoming events without replacing all events // </summary>
		protected internal virtual void  processNewEvent(PushEvent toProcess)
		{
			// check if we already have the incoming event
			PushEvent[] events = (PushEvent[]) this.Events;

			// The match is by ID against a snapshot from Events, so a known event is updated in
			// place and keeps its position in the list.
			for (int i = 0; i < events.Length; i++)
			{
				if (events[i].getId().Equals(toProcess.getId()))
				{
					// the event is known --> update event
					PushEvent oldEvent = events[i];

					// deepHash decides whether the content changed. An unchanged re-send does no
					// adopt, no date reset and no read-state change.
					bool processedChange = toProcess.deepHash() != oldEvent.deepHash();
					bool wasOutdated = oldEvent.isOutdated();

					bool renewPinned = false;
					if (processedChange)
					{
						oldEvent.adoptValues(toProcess);

						// A changed event counts as freshly received now, which moves it for the
						// time sorter and for estimateReadState.
						System.DateTime recDate_0 = new System.DateTime(System.DateTime.Now.Ticks);
                        oldEvent.setReceptionDate(ref recDate_0);

						// The controller's read buffer decides whether the user has already seen
						// this version. Only unseen content is set back to unread and reported as
						// changed.
						bool wasUnknown = !ppc.alreadyInReadBuffer(oldEvent);
						oldEvent.setOutdated(false);
						ppc.removeFromMonitoredList(oldEvent);
						if (wasUnknown)
						{
							oldEvent.setRead(false);
							notifyListeners_changed(oldEvent);
							renewPinned = true;
						}
						resortNowIfNecessary();
					}

					// An event that was only outdated, such as a pinned one kept after a server
					// delete, is revived and reported, unless the branch above already reported
					// it.
					if (wasOutdated && !renewPinned)
					{
						oldEvent.setOutdated(false);
						notifyListeners_changed(oldEvent);
					}

					resortNowIfNecessary();
					return ;
				}
			}
			// A new event is never pinned. Its read flag comes from the read buffer, and a hit
			// renews the buffer entry for readRememberTimeMins.
			toProcess.setPinned(false);
			if (ppc.alreadyInReadBuffer(toProcess))
			{
				// we already read the event --> set read
				toProcess.setRead(true);
				ppc.updateReadBuffer(toProcess, readRememberTimeMins);
			}
			else
			{
				toProcess.setRead(false);
				unreadEventsCount++;
			}
			// Values of 0 or less mean the controller has no earlier reception time, so the event
			// keeps its own date. Otherwise the stored millisecond count is turned back into
			// ticks.
			long origReceptionDate = ppc.getOriginalReceptionDate(toProcess);
			if (origReceptionDate > 0)
            {
                System.DateTime recDate_0 = new System.DateTime(origReceptionDate * 10000 + 621355968000000000L);
                toProcess.setReceptionDate(ref recDate_0);
            }
			// addEvent updates the counters and the parents' dirty flags before listeners see the
			// new event.
			addEvent(toProcess);
			notifyListeners_new(toProcess);
            resortNowIfNecessary();
            // One new unread event adds 1 to the controller status.
            if (!toProcess.getRead())
                ppc.updateStatus(1);
		}

		/// <summary>
		/// After initial login, there will be possibly or probably some pinned events.
		/// They need to be inserted into the application in order to prevent deletion.
		/// </summary>
		public virtual void  addLoadedPinnedEvent(PushEvent loaded)
		{
			// Loaded pinned events count as read and are not passed through the read buffer or the
			// status counter.
			loaded.setPinned(true);
			loaded.setRead(true);
			addEvent(loaded);
			notifyListeners_new(loaded);
		}


		/// <summary>// process the clear events list change from other devices // </summary>
		protected internal virtual void  processReplaceEvents(ClientUserEvent[] allReplaceEvents)
		{
			// Snapshots the current events under the lock, so the matching below works on a fixed
			// array while the live list may change.
			IPushEvent[] knownEvents;
			lock (events.SyncRoot)
			{
				knownEvents = new PushEvent[events.Count];
				for (int i = 0; i < knownEvents.Length; i++)
				{
					knownEvents[i] = (PushEvent) events[i];
				}
			}

			readStateDirty = true;
			indexSortingDirty = true;
			eventsCopyDirty = true;

			// find incoming events that need to be added...
			ArrayList toAdd = ArrayList.Synchronized(new ArrayList(10));
			// One timestamp, in milliseconds on the estimateReadState scale, is shared by every
			// event changed in this call.
			long unreadDate = (System.DateTime.Now.Ticks - 621355968000000000L) / 10000;
			for (int i = 0; i < allReplaceEvents.Length; i++)
			{
				ClientUserEvent current = allReplaceEvents[i];
				System.String id = current.getId();
				bool found = false;
				for (int j = 0; j < knownEvents.Length; j++)
				{
					PushEvent known = (PushEvent) knownEvents[j];
					if (known.ID.Equals(id))
					{
						// this event is still known --> update
						found = true;


						// The same update rules as processNewEvent apply, but the incoming
						// ClientUserEvent is wrapped in a new PushEvent before its values are
						// adopted.
						bool processedChange = known.deepHash() != current.deepHash();
						bool wasOutdated = known.isOutdated();
						bool renewPinned = false;
						int oldTriggerDistance = known.TriggerDistanceMeters;

						if (processedChange)
						{
							known.adoptValues(new PushEvent(allReplaceEvents[i], this.ID, this.ppc));

							System.DateTime recDate_0 = new System.DateTime(unreadDate * 10000 + 621355968000000000L);
                            known.setReceptionDate(ref recDate_0);

							bool wasUnknown = !ppc.alreadyInReadBuffer(known);
							known.setOutdated(false);
							ppc.removeFromMonitoredList(known);
							if (wasUnknown)
							{
								known.setRead(false);
								notifyListeners_changed(known);
								renewPinned = true;
							}
							resortNowIfNecessary();
						}

						if (wasOutdated && !renewPinned)
						{
							known.setOutdated(false);
							notifyListeners_changed(known);
						}

						// A change of trigger distance alone is reported as a change, unless the
						// event was already reported as renewed.
						if (!renewPinned && oldTriggerDistance != known.TriggerDistanceMeters)
							notifyListeners_changed(known);

						break;
					}
				}
				// Incoming IDs not in the snapshot become new PushEvents for this service. Their
				// read state is set later, under the lock.
				if (!found)
				{
					// we didn't find a new event
					toAdd.Add(new PushEvent(allReplaceEvents[i], this.ID, ppc));
				}
			}

			// find all events that were deleted...

			ArrayList toRemove = ArrayList.Synchronized(new ArrayList(10));
			// Known events missing from the incoming list are removal candidates; the ones still
			// present have their outdated mark cleared.
			for (int i = 0; i < knownEvents.Length; i++)
			{
				PushEvent known = (PushEvent) knownEvents[i];
				bool found = false;
				for (int j = 0; j < allReplaceEvents.Length; j++)
				{
					if (known.getId().Equals(allReplaceEvents[j].getId()))
					{
						found = true;
						known.setOutdated(false);
						break;
					}
				}

				if (!found)
				{
					toRemove.Add(known);
				}
			}

			// Net change in unread events sent to the controller at the end. Example: dropping two
			// unread unpinned events and adding one unread event gives -1.
			int alteredUnreadCount = 0;
			lock (events.SyncRoot)
			{
				for (int i = 0; i < toRemove.Count; i++)
				{
					PushEvent current = (PushEvent) toRemove[i];
					// Pinned events survive a server-side delete. They are marked outdated,
					// reported once when they first become outdated, and presence-monitor events
					// go onto the controller's monitored list.
					if (current.getPinned())
					{
						bool wasOutdated = current.isOutdated();
						current.setOutdated(true);
						if (current.EventType == com.evrerio.me.shared.constants.PBConstants.EVENT_TYPE_MONITOR_PRESENCE)
						{
							ppc.addToMonitoredList(current);
						}
						if (!wasOutdated)
							notifyListeners_changed(current);
						toRemove.Remove(current);
						// Removing from toRemove shifts the later entries down, so the index steps
						// back to look at the same slot again; the removed array built below then
						// holds only events that were really deleted.
						i--;
					}
					else
					{
						// unreadEventsCount is not changed here; the Events getter recounts it on
						// its next rebuild, because eventsCopyDirty was set above.
						if (!current.getRead())
						{
							alteredUnreadCount--;
						}
						events.Remove(toRemove[i]);
					}
				}

				// Added events follow the same rules as new ones in processNewEvent: unpinned,
				// read state from the read buffer, and the original reception date restored when
				// known.
				for (int i = 0; i < toAdd.Count; i++)
				{
					PushEvent currentNew = (PushEvent) toAdd[i];
					currentNew.setPinned(false);
					if (ppc.alreadyInReadBuffer(currentNew))
					{
						currentNew.setRead(true);
						ppc.updateReadBuffer(currentNew, readRememberTimeMins);
					}
					else
					{
						currentNew.setRead(false);
					}
					long origReceptionDate = ppc.getOriginalReceptionDate(currentNew);
					if (origReceptionDate > 0)
                    {
                        System.DateTime recDate_0 = new System.DateTime(origReceptionDate * 10000 + 621355968000000000L);
                        currentNew.setReceptionDate(ref recDate_0);
                    }
					events.Add(currentNew);
					if (!currentNew.getRead())
						alteredUnreadCount++;
				}
			}

			// Called even when the net change is 0.
			ppc.updateStatus(alteredUnreadCount);

			if (toRemove.Count > 0 || toAdd.Count > 0)
				eventsCopyDirty = true;

			// notify that list has changed:
			IPushEvent[] removed = new IPushEvent[toRemove.Count];
			for (int i = 0; i < removed.Length; i++)
			{
				removed[i] = (IPushEvent) toRemove[i];
			}
			IPushEvent[] nuEvents = new IPushEvent[toAdd.Count];
			for (int i = 0; i < nuEvents.Length; i++)
			{
				nuEvents[i] = (IPushEvent) toAdd[i];
				// Each added event is handed to markSoonAsNotified before the single bulk
				// notification.
				ppc.markSoonAsNotified((PushEvent) nuEvents[i]);
			}
			// One bulk call per listener replaces separate remove and add calls, and the resort
			// afterwards runs once for the whole batch.
			notifyListeners_bulk(removed, nuEvents);
			resortNowIfNecessary();
		}


		protected internal virtual void  removeEventAndNotify(PushEvent toRemove)
		{
			// A null event is ignored; otherwise removal goes by ID.
			if (toRemove == null)
				return ;

			removeEventAndNotify(toRemove.ID);
		}

		protected internal virtual void removeEventAndNotify(String toRemoveID)
		{
			PushEvent removed = null;
			lock (events.SyncRoot)
			{
				readStateDirty = true;

				for (int i = 0; i < events.Count; i++)
				{
					PushEvent current = (PushEvent) events[i];
					if (current.ID.Equals(toRemoveID))
					{
						// A pinned event is not removed: it is marked outdated and reported as
						// changed, and the method returns inside the lock without touching
						// counters.
						if (current.getPinned())
						{
							current.setOutdated(true);
							if (current.EventType == com.evrerio.me.shared.constants.PBConstants.EVENT_TYPE_MONITOR_PRESENCE)
							{
								ppc.addToMonitoredList(current);
							}
							notifyListeners_changed(current);
							return ;
						}
						else
						{
							// Only the first event with this ID is removed. Presence-monitor
							// events also leave the controller's monitored list.
							events.RemoveAt(i);
							if (current.EventType == com.evrerio.me.shared.constants.PBConstants.EVENT_TYPE_MONITOR_PRESENCE)
							{
								ppc.removeFromMonitoredList(current);
							}
							removed = current;
							if (!current.getRead())
							{
								unreadEventsCount--;
							}
							indexSortingDirty = true;
							eventsCopyDirty = true;
							break;
						}
					}
				}
			}
			// Status and listeners are updated after the lock is released, with -1 for the
			// controller only when the removed event was unread.
			if (removed != null)
			{
				if (!removed.getRead())
				{
					ppc.updateStatus(- 1);
				}
				notifyListeners_removed(removed);
			}
		}

		/// <summary>
		/// Returns true, if list really changed.
		/// </summary>
		private bool resortNow()
		{
			bool positionChanged = false;
			// A sort runs when index sorting is dirty, or when distance order matters and the
			// controller's position ID has moved since the last sort.
			if (sortedWithPositionID != ppc.LastPositionID)
				positionChanged = true;
			bool changed = false;
			if (indexSortingDirty || (sortByDistance && positionChanged != false))
			{
				lock (events.SyncRoot)
				{
					try
					{
						changed = Sorter.bubbleSort(events, sorter);
					}
					catch (IndexOutOfRangeException)
					{
						// If an index comparator reads past an event's sorting indices, the whole
						// list is sorted by distance instead.
						ppc.log(ILogger_Fields.ERROR, "[Service] <resortNow> failed with ArrayIndexOutOfBoundException! Sorting after distance as fallback.");
						changed = Sorter.bubbleSort(events, distanceSorter);
					}
				}
			}
			else
				return false;
			// Records the position this order was built for, so an unchanged position skips the
			// next distance sort.
			sortedWithPositionID = ppc.LastPositionID;
			indexSortingDirty = false;
			if (changed)
				eventsCopyDirty = true;

			return changed;
		}

		protected internal virtual int getLastTransactionID()
		{
			return lastTransactionID;
		}

		public virtual void  setLastTransactionID(int nuTransactionID)
		{
			lastTransactionID = nuTransactionID;
		}

		public virtual void  setServiceState(sbyte nuServiceState)
		{
			// Clamps the state into the range SERVICE_STATE_OFF to SERVICE_STATE_RING;
			// out-of-range values take the nearer bound.
			if (nuServiceState < IService_Fields.SERVICE_STATE_OFF)
				serviceState = IService_Fields.SERVICE_STATE_OFF;
			else if (nuServiceState > IService_Fields.SERVICE_STATE_RING)
				serviceState = IService_Fields.SERVICE_STATE_RING;
			else
				serviceState = nuServiceState;
		}

		public virtual void  setServiceType(sbyte nuServiceType)
		{
			eventsCopyDirty = true; // force update
			// Clamps to 0..4; for example 7 becomes 4 and -3 becomes 0. The event copy is marked
			// dirty because hybrid and bundle types build it differently.
			if (nuServiceType < 0)
				serviceType = 0;
			else if (nuServiceType > 4)
				serviceType = 4;
			else
				serviceType = nuServiceType;
		}


		/// <summary>
		/// Finds the stored event with the same ID as the given one, so callers get the live
		/// instance rather than their own copy; returns null when none matches.
		/// </summary>
		protected internal virtual IPushEvent getPushEvent(PushEvent toCheck)
		{
			PushEvent current;
			for (int i = 0; i < events.Count; i++)
			{
				current = (PushEvent) events[i];
				if (current.getId().Equals(toCheck.getId()))
					return current;
			}
			return null;
		}

		/// <summary>
		/// Walks depth first in deck order, adding each child before its own descendants.
		/// </summary>
		private void  collectChildServicesRecursively(ArrayList toEnlarge)
		{
			Service[] children = (Service[]) this.ChildServices;
			if (children == null)
			{
				return ;
			}
			for (int i = 0; i < children.Length; i++)
			{
				toEnlarge.Add(children[i]);
				children[i].collectChildServicesRecursively(toEnlarge);
			}
		}

		public virtual void  addChildService(Service nuChild)
		{
			long childID = nuChild.getID();
			lock (childServices.SyncRoot)
			{
				childrenCopyDirty = true;
				childServices[childID] = nuChild;
			}
			// Once the dictionary holds the new child, the sorted copy includes it, and the new
			// child takes the position of the second-to-last entry plus one. A first child gets 0.
			if (ChildServices != null && ChildServices.Length > 1)
			{
				nuChild.setDeckPosition((short) (((Service) ChildServices[ChildServices.Length - 2]).getDeckPosition() + 1));
				childrenCopyDirty = true;
			}
			else
			{
				nuChild.setDeckPosition((short) 0);
			}


			// Resets the child's cached parent reference, so ParentService finds this service on
			// its next lookup.
			nuChild.ParentServiceID = this.ID;
		}

		public virtual void  removeChildService(Service childToRemove)
		{
			long childID = childToRemove.getID();
			short pos = childToRemove.getDeckPosition();
			lock (childServices.SyncRoot)
			{
				childrenCopyDirty = true;
				childServices.Remove(childID);

				// Closes the gap left by the removed child. Example: removing position 1 from
				// 0,1,2,3 moves 2 to 1 and 3 to 2.
				System.Collections.IEnumerator iter = childServices.Values.GetEnumerator();
				while (iter.MoveNext())
				{
					Service nuTmp = (Service) iter.Current;
					if (nuTmp.getDeckPosition() > pos)
					{
						nuTmp.setDeckPosition((short) (nuTmp.getDeckPosition() - (short) 1));
					}
				}
			}
			eventsCopyDirty = true;
		}

		public virtual void  positionChanged()
		{
			// Resorts only when someone listens for sorting, and notifies them only if the order
			// really changed.
			if (sortingListener.Count > 0 && resortNow())
				notifySortingListeners();
		}

		public virtual Service getChildServiceWithID(ref long childID)
		{
			Service result = null;
			// Checks direct children first, then searches each child's subtree in deck order and
			// stops at the first hit; returns null if nothing is found.
			result = (Service) childServices[childID];
			if (result == null)
			{
				Service[] grandchildren = (Service[]) this.ChildServices;
				if (grandchildren == null)
				{
					return null;
				}
				int i = 0;
				do 
				{
					if (grandchildren[i] != null)
						result = grandchildren[i].getChildServiceWithID(ref childID);
					i++;
				}
				while (result == null && i < grandchildren.Length);
			}
			return result;
		}

		public virtual void  setChildrenSorting(long[] services, short[] positions)
		{
			lock (childServices.SyncRoot)
			{
				// Each child's new deck position is its index in services. Example: {7, 3} puts
				// child 7 at 0 and child 3 at 1; IDs that are not direct children are skipped.
				for (int i = 0; i < services.Length; i++)
				{
					Service toSet = (Service) childServices[services[i]];
					if (toSet != null)
						toSet.setDeckPosition((short) i);
				}
				childrenCopyDirty = true;
			}
		}

		public virtual void  addEventListener(IEventListener newListener)
		{
			// Duplicate registrations are logged at debug level and ignored, so each listener is
			// called once per event.
			if (eventListener.Contains(newListener))
			{
				ppc.log(ILogger_Fields.DEBUG, "[Service]: EventListener tried to re-register itself. aborted.");
				return ;
			}

			eventListener.Add(newListener);
		}

		protected internal virtual void  removeEventListener(IEventListener toRemove)
		{
			eventListener.Remove(toRemove);
		}

		protected internal virtual void  addSortingListener(IEventSortingListener newListener)
		{
			if (sortingListener.Contains(newListener))
			{
				ppc.log(ILogger_Fields.DEBUG, "[Service]: SortingListener tried to re-register itself. aborted.");
				return ;
			}

			sortingListener.Add(newListener);
			// The controller keeps a total across all services. The immediate resort gives the new
			// listener a current order.
			ppc.overallSortingListeners++;
			resortNowIfNecessary();
		}

		protected internal virtual void  removeSortingListener(IEventSortingListener toRemove)
		{
			// The controller total goes down only if the listener was actually registered.
			bool contains = sortingListener.Contains(toRemove);
			sortingListener.Remove(toRemove);
			if (contains)
				ppc.overallSortingListeners--;
		}


		public virtual void  notifyListeners_changed(IPushEvent changed)
		{
			readStateDirty = true;
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleEventChanged(changed, this);
			}

			// notify parents:

			Service parent = ParentService;
			// Each ancestor is told which of its direct children holds the change. Example: for an
			// event in C under B under A, B gets subtree C and A gets subtree B.
			Service lastPar = this;
			for (; parent != null; lastPar = parent, parent = parent.ParentService)
				parent.notifyListeners_changedInSubtree(changed, lastPar);
		}

		protected internal virtual void  notifyListeners_new(IPushEvent newEvent)
		{
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleNewEvent(newEvent, this);
			}

			// notify parents:

			Service parent = ParentService;
			Service lastPar = this;
			for (; parent != null; lastPar = parent, parent = parent.ParentService)
				parent.notifyListeners_newInSubtree(newEvent, lastPar);
		}

		/// <summary>
		/// More efficient, since only one sorting call is triggered.
		/// </summary>
		private void  notifyListeners_bulk(IPushEvent[] removedEvents, IPushEvent[] newEvents)
		{
			// Listeners get the whole change in one call instead of one call per event.
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleBulkEventChange(this, removedEvents, newEvents);
			}

			// notify parents:

			Service parent = ParentService;
			Service lastPar = this;
			for (; parent != null; lastPar = parent, parent = parent.ParentService)
				parent.notifyListeners_bulkInSubtree(lastPar, removedEvents, newEvents);
		}

		private void  notifyListeners_removed(IPushEvent deleted)
		{
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleEventRemoved(deleted, this);
			}

			// notify parents:

			Service parent = ParentService;
			Service lastPar = this;
			for (; parent != null; lastPar = parent, parent = parent.ParentService)
				parent.notifyListeners_removedInSubtree(deleted, lastPar);
		}


		private void notifyListeners_newInSubtree(IPushEvent newEvent, Service subtree)
		{
			// Subtree notifications mark the ancestor's read state dirty, so its Unread flag is
			// recomputed from its children.
			readStateDirty = true;
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleNewEvent(newEvent, subtree);
			}
		}

		private void notifyListeners_bulkInSubtree(Service subtree, IPushEvent[] removedEvents, IPushEvent[] newEvents)
		{
			readStateDirty = true;
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleBulkEventChange(subtree, removedEvents, newEvents);
			}
		}

		private void notifyListeners_changedInSubtree(IPushEvent changedEvent, Service subtree)
		{
			readStateDirty = true;
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleEventChanged(changedEvent, subtree);
			}
		}

		private void notifyListeners_removedInSubtree(IPushEvent removedEvent, Service subtree)
		{
			readStateDirty = true;
			int i;

			// notify own listeners:

			for (i = 0; i < eventListener.Count; i++)
			{
				((IEventListener) eventListener[i]).handleEventRemoved(removedEvent, subtree);
			}
		}

		private void  notifySortingListeners()
		{
			// Each sorting listener gets this service and reads the new order itself.
			for (int i = 0; i < sortingListener.Count; i++)
			{
				((IEventSortingListener) sortingListener[i]).handleResorting(this);
			}
		}

		public virtual System.String getName()
		{
			return this.name;
		}

		public virtual void  setName(System.String name)
		{
			this.name = name;
		}

		public virtual void  setConfigurationURL(String configurationUrl)
		{
			this.configurationUrl = configurationUrl;
		}

		public virtual System.String getConfigurationURL()
		{
			return configurationUrl;
		}

		public virtual bool getAbsoluteScopeLabeling()
		{
			return absoluteScopeLabeling;
		}

		public virtual void setAbsoluteScopeLabeling(bool absoluteLabeling)
		{
			absoluteScopeLabeling = absoluteLabeling;
		}

		public virtual void  setRemovable(bool removable)
		{
			this.removable = removable;
		}

		public virtual bool isRemovable()
		{
			return removable;
		}


		public virtual void  setSortingInvalid()
		{
			// Forces resortNow to see a position change. Example: LastPositionID 42 stores 41,
			// which no longer matches.
			sortedWithPositionID = ppc.LastPositionID - 1;
			indexSortingDirty = true;
		}

		protected internal virtual void  resortNowIfNecessary()
		{
			// Also sets indexSortingDirty, so a sort always runs here when sorting listeners
			// exist; without them nothing is sorted now.
			setSortingInvalid();
			if (sortingListener.Count > 0)
			{
				if (resortNow())
					notifySortingListeners();
			}
		}

		public virtual PushEvent getPersistentEvent()
		{
			return persistentEvent;
		}

		public virtual void setPersistentEvent(ClientUserEvent persistentEvent, bool read)
		{
			// Replaces any earlier persistent event with a new ServiceEvent that carries the given
			// values, stamped as received now.
			this.persistentEvent = new ServiceEvent(this, ppc);
			this.persistentEvent.adoptValues(new PushEvent(persistentEvent, this.ID, ppc));

			System.DateTime recDate = new System.DateTime(System.DateTime.Now.Ticks);
            this.persistentEvent.setReceptionDate(ref recDate);
            this.persistentEvent.setRead(read);
        }

		public virtual short getDeckPosition()
		{
			return deckPosition;
		}

		protected internal virtual void  setDeckPosition(short deckPosition)
		{
			this.deckPosition = deckPosition;
		}

		protected internal virtual void  setAutoSuspendInSleepMode(bool b)
		{
			this.autosuspendInSleepMode = b;
		}

		public virtual bool getAutoSuspendInSleepMode()
		{
			return autosuspendInSleepMode;
		}

		public override System.String ToString()
		{
			return name + " (" + ID + ")";
		}

		/// <summary>
		/// This initializer runs before the constructor body, so it holds null in the first
		/// instance until the constructor fills slot 0.
		/// </summary>
		protected internal Sorter.IComparator[] sorter = new Sorter.IComparator[]{distanceSorter};
		protected internal static Sorter.IComparator childrenPositionSorter;
		protected internal static Sorter.IComparator distanceSorter;
		protected internal static Sorter.IComparator timeSorter;
		protected internal System.Collections.ArrayList eventListener;
		protected internal System.Collections.ArrayList sortingListener;
		protected internal long ID;
		protected internal sbyte serviceType;
		private void  InitBlock()
		{
            sortingPriorities = new sbyte[] { -1 };
		}
		protected internal virtual PushPluginController Ppc 
		{
			get
			{
				return ppc;
			}
		}		

		protected internal sbyte[] sortingPriorities;
		/// <summary>
		/// 14 * 24 * 60 = 20160 minutes, the default time handed to the controller's read buffer.
		/// </summary>
		private static int DEFAULT_READ_REMEMBER_MINUTES = (14 * 24 * 60);
		// 14 days
		protected internal System.String name = "";
		protected internal bool sortByDistance = true;
		protected internal int lastTransactionID = 0;
		protected internal string reactiveQueryString = "http://push.example";
		protected internal string notificationString = null;
		public virtual string ReactiveQueryString
		{
			get
			{
				return reactiveQueryString;
			}
			set
			{
				this.reactiveQueryString = value;
			}			
		}
		protected internal Scope[] scopes;
		protected internal int currentScopeIndex;
		protected internal short deckPosition = 0;
		private long feedID = 0;
		protected internal long parentServiceID;
		protected internal Service parentService;

		private PushEvent persistentEvent;
		private string configurationUrl;

		protected internal string iconURL = "";
		protected internal string logoUrl = "";

		/// <summary>
		/// Passed to ppc.updateReadBuffer whenever an event is found in the read buffer.
		/// </summary>
		protected internal int readRememberTimeMins = Service.DEFAULT_READ_REMEMBER_MINUTES;

		protected internal bool autosuspendInSleepMode = true;

		// viewing states: //

		protected internal sbyte serviceState = IService_Fields.SERVICE_STATE_STEALTH;

        private string userToken = null;

        private bool removable = true;

		private bool absoluteScopeLabeling = false;

		protected internal bool isUnread_Renamed_Field = false;

		protected internal bool readStateDirty = true;

		/// <summary>
		/// lastAllReadTime and lastChangeTime are millisecond counts; a service stays unread while
		/// lastChangeTime is later than lastAllReadTime.
		/// </summary>
		protected internal long lastAllReadTime = 0;

		protected internal long lastChangeTime = 0;

		// dirty marks // 

		protected internal int sortedWithPositionID = System.Int32.MinValue;

		/// <summary>
		/// Set by addEvent, removals, replacements and setSortingInvalid; resortNow clears it after
		/// a sort.
		/// </summary>
		protected internal bool indexSortingDirty = true;

		/// <summary>
		/// Marks the sorted child array as stale after any add, remove or reorder of children.
		/// </summary>
		private bool childrenCopyDirty = true;

		private Hashtable childServices;

		private Service[] childrenCopy;

		protected internal ArrayList events = null;

		/// <summary>
		/// Changed by the add and remove paths and reset by each rebuild of the Events copy.
		/// </summary>
		protected internal int unreadEventsCount = 0;

		private bool eventsCopyDirty = false;

		private PushEvent[] eventsCopy = null;
		private PushPluginController ppc;

        public virtual com.evrerio.me.client_modules.shared.gui.IPushEvent[] Events
		{
			get
			{
				// A bundle gathers the events of all its descendants, skipping persistent ones, in
				// depth-first deck order. Its own events list is not read.
				if (serviceType == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_BUNDLE)
				{
					if (eventsCopyDirty)
					{
						// create/update copy
						ArrayList copy = ArrayList.Synchronized(new ArrayList(10));
						ArrayList allChildren = AllChildServices;
						for (int i = 0; i < allChildren.Count; i++)
						{
							IPushEvent[] childEvents = ((Service) allChildren[i]).Events;
							for (int j = 0; j < childEvents.Length; j++)
							{
								if (!childEvents[j].Persistent)
									copy.Add(childEvents[j]);							
							}
						}
						eventsCopy = new PushEvent[copy.Count];
						for (int i = 0; i < eventsCopy.Length; i++)
						{
							eventsCopy[i] = (PushEvent) copy[i];
						}
					} // else: no changes --> return last copy
				}
				else
				{
					if (eventsCopyDirty)
					{
						// create/update copy
						int unreadCount;
						lock (events.SyncRoot)
						{
							unreadCount = 0;
							// A hybrid copy puts the persistent event at index 0 and shifts the
							// others by one, creating an empty ServiceEvent if none was set.
							// Example: three events with one unread give a copy of length 4 and an
							// unread count of 1, because the persistent event is not counted.
							if (serviceType == com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_HYBRID)
							{
								// add persistent event, if exists:
								eventsCopy = new PushEvent[events.Count + 1];
								if (persistentEvent == null)
                                    persistentEvent = new ServiceEvent(this, ppc);
								eventsCopy[0] = persistentEvent;
								for (int i = 1; i < eventsCopy.Length; i++)
								{
									eventsCopy[i] = (PushEvent) events[i - 1];
									if (!eventsCopy[i].getRead())
										unreadCount++;
								}
							}
							else
							{
								// just usual events:
								eventsCopy = new PushEvent[events.Count];
								for (int i = 0; i < eventsCopy.Length; i++)
								{
									eventsCopy[i] = (PushEvent) events[i];
									if (!eventsCopy[i].getRead())
										unreadCount++;
								}
							}
							// The recount replaces the running counter, so drift from the
							// incremental updates goes away here.
							unreadEventsCount = unreadCount;
							eventsCopyDirty = false;
						}
					} // else: no changes --> return last copy
				}
				return eventsCopy;
			}	
			
		}
		
		public virtual int OverallEventCount
		{
			get
			{
				// A service with children counts its subtree recursively and ignores its own list;
				// a hybrid leaf adds 1 for its persistent event.
				if (childServices.Count > 0)
				{
					int count = 0;
					IService[] childArry = ChildServices;
					for (int i = 0; i < childArry.Length; i++)
						count += childArry[i].OverallEventCount;
					return count;
				}
				if (serviceType != com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_HYBRID)
					return events.Count;
                return events.Count + 1;
			}			
		}

		public virtual String IconUrl
		{
			get
			{
				return iconURL;
			}
			set
			{
				iconURL = value;
			}			
		}
		public virtual String LogoUrl
		{
			get
			{
				return logoUrl;
			}
			set
			{
				logoUrl = value;
			}
		}
		public virtual int UnreadEventsCount
		{
			get
			{
				return unreadEventsCount;
			}			
		}

		public virtual bool Unread
		{
			get
			{
				// Recomputes lazily: the add, notify and remove paths only mark the flag dirty.
				if (readStateDirty)
					estimateReadState();
				return isUnread_Renamed_Field;
			}			
		}

		public virtual sbyte[] SortingPriorities
		{
			get
			{
				return sortingPriorities;
			}
			set
			{
				// Null or empty input falls back to {-1}, distance only. Example: {-1, 3} gives
				// distance first and then index slot 3 with sortByDistance true, while {-2} gives
				// time order with sortByDistance false.
				if (value == null || value.Length < 1)
					value = new sbyte[]{-1};

				sortingPriorities = value;

				sortByDistance = false;
				sorter = new Sorter.IComparator[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] == -2)
						sorter[i] = timeSorter;
					else if (value[i] == -1)
					{
						sorter[i] = distanceSorter;
						sortByDistance = true;
					}
					else
						sorter[i] = new IndexSorter(value[i]);
				}
			}			
		}

		public virtual IService[] ChildServices
		{
			get
			{
				// Returns null, not an empty array, when there are no children; callers here check
				// for null.
				if (childServices.Count <= 0)
					return null;

				if (childrenCopyDirty)
				{
					System.Collections.ArrayList copy;
					lock (childServices.SyncRoot)
					{
						copy = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(childServices.Count));
						System.Collections.IEnumerator iter = childServices.Values.GetEnumerator();
						while (iter.MoveNext())
						{
							copy.Add(iter.Current);
						}
						// The cached array is ordered by deck position and is rebuilt only while
						// childrenCopyDirty is set.
						Sorter.bubbleSort(copy, childrenPositionSorter);

						childrenCopy = new Service[copy.Count];
						for (int i = 0; i < childrenCopy.Length; i++)
						{
							childrenCopy[i] = (Service) copy[i];
						}

						childrenCopyDirty = false;
					}
				}
				return childrenCopy;
			}		
		}

		public virtual System.Collections.ArrayList AllChildServices
		{
			get
			{
				// Builds a new list on each call, so callers may change it freely.
				System.Collections.ArrayList children = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				collectChildServicesRecursively(children);
				return children;
			}	
		}

		protected internal virtual Service ParentService
		{
			get
			{
				// Resolved once through the controller and then cached until ParentServiceID is
				// set again.
				if (parentService == null && parentServiceID > System.Int64.MinValue)
				{
					parentService = (Service) ppc.getServiceToId(parentServiceID);
				}
				return parentService;
			}			
		}

		public virtual IService Bundle
		{
			get
			{
				// A service directly under the root, or with no parent, belongs to no bundle.
				if (ParentService == null || ParentService.getID() == PushPluginController.ROOT_SERVICE_ID)
					return null;
				return ParentService;
			}
		}

		public virtual string NotificationString
		{
			get
			{
				return notificationString;
			}
			set
			{
				this.notificationString = value;					
			}
		}

        public virtual string UserToken {
            get {
                return userToken;
            }
            set {
                this.userToken = value;
            }
        }

		public virtual int ReadRememberTimeMins
		{
			get
			{
				return readRememberTimeMins;
			}
			set
			{
				readRememberTimeMins = value;
			}
		}

		public virtual long ParentServiceID
		{
			get
			{
				return parentServiceID;
			}
			set
			{
				// Clears the cached parent so the next ParentService lookup uses the new ID.
				parentService = null;
				parentServiceID = value;
			}			
		}

		public virtual bool Read
		{
			set
			{
				// Setting the state by hand overrides estimateReadState until something marks it
				// dirty again. Marking as read records now as lastAllReadTime, so only later
				// changes count as unread.
				readStateDirty = false;
				if (value)
				{
					isUnread_Renamed_Field = false;
					lastAllReadTime = (System.DateTime.Now.Ticks - 621355968000000000L) / 10000;
				}
				else
					isUnread_Renamed_Field = true;
			}		
		}

		public virtual long FeedID
		{
			get
			{
				return feedID;
			}
			set
			{
				feedID = value;
			}
		}

		public virtual long LastAllReadTime
		{
			get
			{
				return lastAllReadTime;
			}
			set
			{
				lastAllReadTime = value;
			}
		}

		public virtual sbyte CurrentScopeCode
		{
			get
			{
				// Uses the index checked by ScopeIndex. Replacing the scopes with a shorter array
				// through setScopes does not reset currentScopeIndex.
				return scopes[currentScopeIndex].ScopeCode;
			}			
		}

		public virtual int CurrentScopeIndex
		{
			get
			{
				return currentScopeIndex;
			}			
		}

		public virtual int ScopeIndex
		{
			set
			{
				// An out-of-range index is logged and ignored, so the current scope stays as it
				// was.
				if (value < 0 || value >= scopes.Length)
				{
					ppc.log(ILogger_Fields.ERROR, "[Service] Invalid scopeIndex: " + value + ". Ignored.");
					return ;
				}

				currentScopeIndex = value;
			}			
		}

        public virtual Scope[] getScopes()
        {
            return scopes;
        }

        public virtual void setScopes(Scope[] scopes)
        {
            this.scopes = scopes;
        }

        public virtual bool hasAdjustableScope()
        {
            // Only a service with two or more scopes lets the user choose one.
            return scopes != null && scopes.Length > 1;
        }

        /// <summary>
		/// Can be used to offer scope configuration at UI level.
		/// </summary>
		public class Scope
		{
			/// <summary>
			/// Pairs a scope code with its display label; the code is what CurrentScopeCode returns
			/// for the selected entry.
			/// </summary>
			public virtual sbyte ScopeCode
			{
				get
				{
					return scopeCode;
				}
			    set
			    {
			        scopeCode = value;
			    }
			}
			public virtual String ScopeLabel
			{
				get
				{
					return scopeLabel;
				}
			    set
			    {
			        scopeLabel = value;
			    }
			}

			private sbyte scopeCode;

			private String scopeLabel;

			public Scope(sbyte scopeCode, String scopeLabel)
			{
				this.scopeCode = scopeCode;
			    this.scopeLabel = scopeLabel;
			}

		}
	}
}
