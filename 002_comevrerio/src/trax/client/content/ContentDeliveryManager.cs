/*
 * Decodes content messages pushed by the server, passes their deliveries to the
 * IContentDeliveryClient, and builds the synchronization messages sent back through the
 * CommToServer_SAP_Content. A message carries either a personal services delivery or optional
 * general content and channel deliveries. A general content delivery sets generalContentSynched.
 * After that, position fixes can trigger channel resynchronization and required personal services
 * are synchronized directly. Personal services need a position, so without one the request is
 * flagged and sent later from newPositionFix; disconnected clears the synched state until general
 * content arrives again.
 */
namespace com.evrerio.trax.client.content
{
	using System;
	using System.Collections;
	using System.IO;
	using com.evrerio.trax.client.positiontrack;
	using com.evrerio.trax.client.saps;
	using com.evrerio.trax.shared;
	using com.evrerio.trax.shared.content;
	using com.evrerio.trax.shared.content.personal;
	using com.evrerio.trax.shared.fields;
	using com.evrerio.trax.shared.io;
	using com.evrerio.trax.shared.io.logging;
	using com.evrerio.trax.shared.positiontrack;
	using com.evrerio.trax.shared.shape;
	using com.evrerio.trax.shared.threadpool;

	public class ContentDeliveryManager : INotificationClient, PositionListener, IContentDeliveryManager, ContentDeliveryManager_SAP_ConnectionControl
	{
		/// <summary>
		/// Reports personal services as synchronized without contacting the server, using the
		/// required IDs the manager holds at the moment Run executes.
		/// </summary>
		private class PersonalServicesSynchedFromCacheNotifier : IThreadRunnable
		{
			public virtual void Run()
			{
				outerInstance.client.prepareForSynchingPersonalServices(outerInstance.requiredPersonalserviceIDs);
				outerInstance.client.personalServicesSynched();
			}

			public PersonalServicesSynchedFromCacheNotifier(ContentDeliveryManager outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			public ContentDeliveryManager Enclosing_Instance
			{
				get
				{
					return outerInstance;
				}
			}

			private readonly ContentDeliveryManager outerInstance;
		}

		/// <summary>
		/// Holds the geographic grid scale; whether triggersUpdate returns a result decides if a
		/// new position resynchronizes the channels.
		/// </summary>
		private readonly GridCellJob grid = new GridCellJob();

		private IContentDeliveryClient client;

		private CommToServer_SAP_Content tapi;

		/// <summary>
		/// Empty array returned as the acknowledgement payload.
		/// </summary>
		private sbyte[] dummy = new sbyte[0];

		private ReusableObjects reusableObjects;

		private PositionUpdate lastPosition = null;

		private bool generalContentSynched = false;

		private bool synchPersonalServicesAsSoonAsPositionIsReady = false;

		private long[] requiredPersonalserviceIDs = null;

		private sbyte[] scalesForRequiredServices = null;

		/// <summary>
		/// Last cleanup threshold applied to each channel, keyed by the ChannelItem instance, so
		/// each threshold is acted on only once.
		/// </summary>
		private Hashtable lastCleanUpOperations = Hashtable.Synchronized(new Hashtable());

		private ITraXClient tc2;

		private bool synchFromCacheWithoutPosition = false;

		public virtual bool SynchFromCacheIfNoPosition
		{
			set
			{
				this.synchFromCacheWithoutPosition = value;
			}
		}

		public ContentDeliveryManager(ITraXClient tc2, IContentDeliveryClient client, CommToServer_SAP_Content tc, ReusableObjects reusableObjects)
		{
			this.tc2 = tc2;
			this.client = client;
			this.tapi = tc;
			this.reusableObjects = reusableObjects;
		}

		public virtual sbyte[] handleNotificationDoAck(sbyte[] msg, sbyte[] intermediateMsg)
		{
			handleNotificationNoAck(msg, intermediateMsg);
			return dummy; // just ACK
		}

		public virtual void handleNotificationNoAck(sbyte[] msg, sbyte[] intermediateMsg)
		{
			if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINE))
			{
				TraXLog.log(TraXLog.LOG_LEVEL_FINE, "[ContentDeliveryManager]: receving pdu of size: " + msg.Length);
			}
			// The flag reads on dis and the serialisor built over dis consume one stream, so the
			// reads must follow the sender's order exactly.
			BinaryReader dis = new BinaryReader(new System.IO.MemoryStream(SupportClass.ToByteArray(msg)));
			Serialisor s = SerialisorFactoryFactory.Instance.createInstance(dis, null);
			try
			{
				// A personal services delivery excludes the other parts; otherwise the general
				// content flag and the channel flag follow.
				bool personalServiceDeliveryAttached = Util.readBoolean(dis);
				if (personalServiceDeliveryAttached)
				{
					PersonalServicesDelivery psd = new PersonalServicesDelivery();
					psd.deserialize(s);
					handlePersonalServicesDelivery(psd);
				}
				else
				{
					// General Content Delivery supplies dashboard-update and meta-channel-update
					bool generalContentDeliveryAttached = Util.readBoolean(dis);
					if (generalContentDeliveryAttached)
					{
						GeneralContentDelivery gcd = null;
						// A second flag says whether a payload follows; without one,
						// handleGeneralContentDelivery still runs with null, so the channel sync
						// and the synched state still happen.
						if (Util.readBoolean(dis))
						{
							gcd = new GeneralContentDelivery();
							gcd.deserialize(s);
						}
						handleGeneralContentDelivery(gcd);
					}
					else
					{
						// When no general content is attached, one flag is still present and is
						// read only to keep the stream position right.
						Util.readBoolean(dis);
					}
					bool channelDeliveryAttached = Util.readBoolean(dis);
					if (channelDeliveryAttached)
					{
						ChannelDelivery cd = new ChannelDelivery();
						cd.deserialize(s);
						handleChannelDelivery(cd);
					}
				}
			}
			catch (System.IO.IOException e)
			{
				// Read failures are logged and dropped; deliveries handled before the failure stay
				// applied.
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
				{
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "ContentDeliveryManager: Exception happened while receiving pdu: " + e, e);
				}
			}
		}

		/// <summary>
		/// Sends one channel synchronization built from the meta channel and returns the smallest
		/// scale among geographic channels, or 127 when there are none. Bit 1 of code takes in
		/// geographic channels (those with a non-negative scale in field 1), and bit 2 takes in
		/// normal ones; for example, with code 3 and geographic scales 5 and 3, newScale becomes 3.
		/// Without a meta channel nothing is sent.
		/// </summary>
		private sbyte synchChannels(int code)
		{
			ChannelItem[] metaChannel = client.CurrentMetaChannel;
			sbyte newScale = 127;
			if (metaChannel != null)
			{
				ArrayList normalChannels = reusableObjects.CleanVector1;
				ArrayList geographicChannels = reusableObjects.CleanVector2;
				int upperBound = metaChannel.Length;
				for (int i = 0; i < upperBound; i++)
				{
					ChannelItem ci = metaChannel[i];
					FieldList fields = ci.UpdatedFields;
					sbyte scale = -1;
					ByteField scaleField = (ByteField) fields.findField(1);
					if (scaleField != null)
					{
						scale = scaleField.Value;
					}
					int channelId = ci.Id;
					if (scale >= 0)
					{
						if ((code & 1) != 0)
						{
							// include geo channels
							if (scale < newScale)
							{
								newScale = scale;
							}
							// Without a position, a geographic channel still lowers the scale but
							// gets no synchronization entry.
							if (lastPosition != null)
							{
								Coord pos = lastPosition.Position;
								if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINEST))
								{
									TraXLog.log(TraXLog.LOG_LEVEL_FINEST, "[ContentDeliveryManager]: syncChannels, calc'ing cell ids with getGridCellIds (" + pos.X + ", " + pos.Y + ", " + scale +
										")");
								}
								int[] cellIds = grid.Calc.getGridCellIds(pos.X, pos.Y, scale);
								if (client != null)
								{
									client.relevantCellIdsOfGeographicChannelChanged(channelId, cellIds);
								}
								int nCellIds = cellIds.Length;
								// Holds one transaction ID for each cell, at the same index as in
								// cellIds.
								int[] lastKnownTransactionIds = new int[nCellIds];
								for (int j = 0; j < nCellIds; j++)
								{
									lastKnownTransactionIds[j] = client.getLastKnownGeographicChannelTransactionId(channelId, cellIds[j]);
								}
								geographicChannels.Add(new GeographicChannelSynchronization(channelId, cellIds, lastKnownTransactionIds));
							}
						}
					}
					else
					{
						if ((code & 2) != 0)
						{
							normalChannels.Add(new ChannelSynchronization(channelId, client.getLastKnownChannelTransactionId(channelId)));
						}
					}
				}
				ChannelSynchronization[] normalSyncs = new ChannelSynchronization[normalChannels.Count];
				normalChannels.CopyTo(normalSyncs);
				GeographicChannelSynchronization[] geographicSyncs = new GeographicChannelSynchronization[geographicChannels.Count];
				geographicChannels.CopyTo(geographicSyncs);
				// Sent even when both lists are empty.
				tapi.sendDeliverySynchronization(new ChannelDeliverySynchronization(normalSyncs, geographicSyncs));
			}
			return newScale;
		}

		private void handleGeneralContentDelivery(GeneralContentDelivery dev)
		{
			ChannelTransaction mcu = null;
			if (dev != null)
			{
				DashboardTransaction du = dev.DashboardUpdate;
				if (du != null)
				{
					// A negative dashboard transaction ID resets the dashboard and all channels
					// and starts over with an initial synchronization, returning before
					// generalContentSynched is set.
					if (du.TransactionId < 0)
					{
						client.resetDashboardAndAllChannels();
						sendInitialDeliverySynchronization();
						return;
					}
					else
					{
						client.handleDashboardUpdate(du);
					}
				}
				mcu = dev.MetaChannelUpdate;
			}
			if (mcu != null)
			{
				client.handleMetaChannelUpdate(mcu);
			}
			// create synchmessage for channels
			sbyte newScale = synchChannels(3);
			// A changed minimum scale is stored in the grid and, when a position is known, checked
			// again at once.
			if (newScale != grid.Scale)
			{
				grid.Scale = newScale;
				if (lastPosition != null)
				{
					grid.triggersUpdate(lastPosition);
				}
			}
			// Marking the state as synched before synchPersonalServices lets later position fixes
			// trigger channel syncs.
			client.dashboardAndMetaChannelSynchronized();
			generalContentSynched = true;
			synchPersonalServices();
		}

		private void synchPersonalServices()
		{
			// Without a position the send is deferred through the flag, which newPositionFix
			// checks.
			if (lastPosition != null)
			{
				if (requiredPersonalserviceIDs != null)
				{
					// create synch-pdu for wanted personal services
					int nServices = requiredPersonalserviceIDs.Length;
					client.prepareForSynchingPersonalServices(requiredPersonalserviceIDs);
					PersonalServiceSynchronization[] services = new PersonalServiceSynchronization[nServices];
					for (int i = 0; i < nServices; i++)
					{
						long serviceId = requiredPersonalserviceIDs[i];
						// scalesForRequiredServices is indexed in step with the ID array, so both
						// must have the same length.
						services[i] = new PersonalServiceSynchronization(client.getLastPersonalServiceSourceOfSynchId(serviceId), serviceId, client.getLastKnownPersonalServiceTransactionId(serviceId), scalesForRequiredServices[i]);
					}
					PersonalServicesDeliverySynchronization psds = new PersonalServicesDeliverySynchronization(lastPosition.Position, services);
					if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
					{
						TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[ContentDeliveryManager]: Sending synch message for personal services: " + psds);
					}
					tapi.sendDeliverySynchronization(psds);
				}
				// The flag is cleared even when no IDs are required, so nothing stays pending.
				synchPersonalServicesAsSoonAsPositionIsReady = false;
			}
			else
			{
				synchPersonalServicesAsSoonAsPositionIsReady = true;
			}
		}

		private void handlePersonalServicesDelivery(PersonalServicesDelivery dev)
		{
			PersonalServiceTransaction[] transactions = dev.Services;
			// Stops at shutdown, and personalServicesSynched is then skipped.
			for (int i = 0; i < transactions.Length && (!tc2.Shutdown); i++)
			{
				client.handlePersonalServiceUpdate(transactions[i]);
			}
			if (!tc2.Shutdown)
			{
				client.personalServicesSynched();
			}
		}

		private void handleChannelDelivery(ChannelDelivery dev)
		{
			ChannelTransaction[] normals = dev.NormalChannels;
			for (int i = 0; i < normals.Length && (!tc2.Shutdown); i++)
			{
				client.handleChannelUpdate(normals[i]);
			}
			GeographicChannelTransaction[] geographics = dev.GeographicChannels;
			for (int i = 0; i < geographics.Length && (!tc2.Shutdown); i++)
			{
				client.handleGeographicChannelUpdate(geographics[i]);
			}
			// Runs after the updates even when shutdown cut them short.
			cleanUpImplicitelyRemovedItems();
		}

		private void cleanUpImplicitelyRemovedItems()
		{
			ChannelItem[] cms = client.CurrentMetaChannel;
			int nChannels = (cms == null) ? 0 : cms.Length;
			for (int i = 0; i < nChannels; i++)
			{
				ChannelItem channel = cms[i];
				// Field 2 holds a threshold: the channel's items not updated since it are deleted
				// once each time it rises. For example, with a stored 10 and a field value of 20,
				// items older than 20 are deleted and 20 is stored; a later 20 does nothing.
				IntField mandContentField = (IntField) channel.UpdatedFields.findField(2);
				if (mandContentField != null)
				{
					int? lastCleanUpOp = (int?) lastCleanUpOperations[channel];
					if (lastCleanUpOp == null || lastCleanUpOp.Value < mandContentField.Value)
					{
						client.deleteChannelItemsNotUpdatedSince(channel.Id, mandContentField.Value);
						lastCleanUpOperations[channel] = (int?) mandContentField.Value;
					}
				}
			}
		}

		public virtual void sendInitialDeliverySynchronization()
		{
			tapi.sendDeliverySynchronization(buildInitialDeliverySynchronization());
		}

		public virtual DeliverySynchronization buildInitialDeliverySynchronization()
		{
			// Carries only the last known dashboard and meta channel transaction IDs.
			DeliverySynchronization ds = new GeneralContentDeliverySynchronization(client.LastKnownDashboardTransactionId, client.LastKnownMetaChannelTransactionId);
			return ds;
		}

		public virtual void disconnected()
		{
			// Position fixes stop triggering channel syncs until a general content delivery
			// arrives again.
			generalContentSynched = false;
		}

		public virtual void newPositionFix(PositionUpdate pu)
		{
			// The position is stored first, so the syncs below use it.
			lastPosition = pu;
			if (generalContentSynched)
			{
				// A non-null result from the grid resynchronizes both channel kinds.
				Coord[] triggered = grid.triggersUpdate(pu);
				if (triggered != null)
				{
					synchChannels(3);
				}
			}
			if (synchPersonalServicesAsSoonAsPositionIsReady)
			{
				synchPersonalServices();
			}
		}

		public virtual long[] setRequiredPersonalServices(long[] requiredPersonalserviceIDs, sbyte[] scales)
		{
			// Both arrays are compared element by element, in order; an unchanged request sends
			// nothing and returns the shared empty array.
			if (!equals(requiredPersonalserviceIDs, this.requiredPersonalserviceIDs) || !equals(scalesForRequiredServices, scales))
			{
				long[] oldServices = this.requiredPersonalserviceIDs;
				this.requiredPersonalserviceIDs = requiredPersonalserviceIDs;
				scalesForRequiredServices = scales;
				if (generalContentSynched)
				{
					synchPersonalServices();
				}
				else
				{
					IPlatformHandler phandler = tc2.getPlatformHandler();
					// A missing platform handler counts as having network access. When offline, or
					// when no position is known and cache sync is allowed, the single CPU thread
					// tells the client that personal services are synchronized.
					bool mobileNetworkAccess = phandler == null || phandler.MobileNetworkAccessAvailable;
					bool haveLastPos = !(lastPosition == null);
					if (!mobileNetworkAccess || (!haveLastPos && synchFromCacheWithoutPosition))
					{
						tc2.SingleCPUThread.execute(new PersonalServicesSynchedFromCacheNotifier(this));
					}
				}
				// Returns the IDs that were not required before.
				return findNewServices(requiredPersonalserviceIDs, oldServices);
			}
			else
			{
				return ReusableObjects.longArrayDummy;
			}
		}

		/// <summary>
		/// Lists the entries of newServices that are missing from oldServices, in newServices
		/// order. The first pass counts old IDs found in the new array to size the result; for
		/// example, old [1, 2, 3] and new [2, 4] give an intersection of 1, so nDiff is 1 and the
		/// result is [4]. When there is no difference, the shared empty array is returned.
		/// </summary>
		private static long[] findNewServices(long[] newServices, long[] oldServices)
		{
			int nNew = (newServices == null) ? 0 : newServices.Length;
			int nOld = (oldServices == null) ? 0 : oldServices.Length;
			int intersectionSize = 0;
			for (int i = 0; i < nOld; i++)
			{
				long o = oldServices[i];
				for (int j = 0; j < nNew; j++)
				{
					if (newServices[j] == o)
					{
						intersectionSize++;
						break;
					}
				}
			}
			int nDiff = nNew - intersectionSize;
			if (nDiff == 0)
			{
				return ReusableObjects.longArrayDummy;
			}
			else
			{
				long[] tmp = new long[nDiff];
				int index = 0;
				for (int i = 0; i < nNew; i++)
				{
					long n = newServices[i];
					bool known = false;
					for (int j = 0; j < nOld; j++)
					{
						if (oldServices[j] == n)
						{
							known = true;
							break;
						}
					}
					if (!known)
					{
						tmp[index++] = n;
					}
				}
				return tmp;
			}
		}

		/// <summary>
		/// Order-sensitive comparison in which null equals only null; the sbyte overload below
		/// follows the same rules.
		/// </summary>
		private static bool equals(long[] a, long[] b)
		{
			if (a == null)
			{
				return (b == null);
			}
			else if (b == null)
			{
				return false;
			}
			int aLen = a.Length;
			int bLen = b.Length;
			if (aLen != bLen)
			{
				return false;
			}
			for (int i = 0; i < aLen; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}
			return true;
		}

		private static bool equals(sbyte[] a, sbyte[] b)
		{
			if (a == null)
			{
				return (b == null);
			}
			else if (b == null)
			{
				return false;
			}
			int aLen = a.Length;
			int bLen = b.Length;
			if (aLen != bLen)
			{
				return false;
			}
			for (int i = 0; i < aLen; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the stored array itself, not a copy.
		/// </summary>
		public virtual long[] getRequiredPersonalServices()
		{
			return requiredPersonalserviceIDs;
		}
	}
}
