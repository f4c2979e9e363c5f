/*
 * Wraps a received user event for display and adds client-side state: pinned, read, outdated,
 * connected and chat-blocked flags, a reception time and a chat history. Headline, description,
 * content blocks, snippet and distance text are built lazily and cached in fields. The
 * ChatMessages setter, addChatMessage and adoptValues clear those caches so the next read rebuilds
 * them. Distance is cached per position ID of the PushPluginController and is refreshed only when
 * that ID differs from distanceID. Equality and hashing use the saved hash of the source event.
 */
namespace com.evrerio.me.client_modules.shared
{
	public class PushEvent : ClientUserEvent, com.evrerio.me.client_modules.shared.gui.IPushEvent
	{
		/// <summary>The calm, lowest urgency for ordinary events (a SignalAction urgency).</summary>
		public const sbyte GREEN_URGENCY = com.evrerio.me.shared.constants.PBConstants.URGENCY_LEVEL_LOWEST;
		/// <summary>
		/// Number of newest chat messages that buildDescriptionOverride puts into the description.
		/// </summary>
		private const sbyte MAX_CHAT_MESSAGES_IN_DESC = 3;
		/// <summary>
		/// buildDistanceText uses this twice: an accuracy below it shows the plain distance, and a
		/// lower bound at or under it switches to the "within" text.
		/// </summary>
		private const float ACCURACY_THRESHOLD_FOR_WITHIN = 100f;

		private long subscriptionID;
		private bool pinned;
		private bool read;
		private System.DateTime receivedAt;
		private bool outdated;
		private float currentDistance;
		/// <summary>
		/// Hash of the source event, saved by the copying constructor and by adoptValues. The
		/// one-argument constructor leaves it at 0, so such instances compare equal to each other
		/// until adoptValues runs.
		/// </summary>
		private int baseHashCode;
		/// <summary>
		/// Accuracy that tmpDistanceString was built with; when the current accuracy differs,
		/// recomputeDistance rebuilds the text.
		/// </summary>
		private float tmpDistanceAccuracy;
		/// <summary>
		/// Display caches: a null headline, a null or empty description, and a null block list or
		/// snippet all mean not yet built.
		/// </summary>
		private string tmpHeadline;
		private string tmpDescription;
		private com.evrerio.me.shared.events.ContentBlockList guiBlockList;
		private com.evrerio.me.shared.events.AContentSnippet guiContentSnippet;
		/// <summary>
		/// The constructors wrap this in a synchronized ArrayList; the ChatMessages setter replaces
		/// it with the caller's list as given.
		/// </summary>
		private System.Collections.ArrayList previousChatMessages;
		private bool chatBlocked;
		private bool connected;
		private PushPluginController ppc;
		/// <summary>
		/// Position ID that currentDistance belongs to. setAnchor and adoptValues decrement it to
		/// force a recompute; from int.MinValue the decrement wraps to int.MaxValue under C#'s
		/// default unchecked arithmetic.
		/// </summary>
		private int distanceID = int.MinValue;
		private string tmpDistanceString = "";

		public PushEvent(PushPluginController ppc)
		{
			this.ppc = ppc;
			previousChatMessages = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			read = false;
		}

		/// <summary>
		/// Copies the received event's actions, content and presentation. TriggerDistanceMeters is
		/// taken over only when positive, and the reception time is set to now.
		/// </summary>
		public PushEvent(ClientUserEvent ue, long subscriptionID, PushPluginController ppc)
		{
			this.ppc = ppc;
			previousChatMessages = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			setSubscriptionId(subscriptionID);
			// A new presentation receives copies of the source's fields. A null icon URL becomes
			// an empty string, and without a source presentation the text fields are empty.
			Presentation = new com.evrerio.me.shared.events.EventPresentation();
			setAnchor(ue.getAnchor());
			setId(ue.getId());
			setOnDelete(ue.getOnDelete());
			setOnExecute(ue.getOnExecute());
			setOnReceive(ue.getOnReceive());
			setOnShowDetails(ue.getOnShowDetails());
			setEasterEgg(ue.isEasterEgg());
			AdditionalSortingIndices = ue.AdditionalSortingIndices;
			if (ue.TriggerDistanceMeters > 0)
				TriggerDistanceMeters = ue.TriggerDistanceMeters;
			EventType = ue.EventType;
			AccesTokenWithResolver = ue.AccesTokenWithResolver;
			setContentSnippet(ue.getContentSnippet());
			ContentBlockList = ue.ContentBlockList;
			pinned = false;
			receivedAt = new System.DateTime(System.DateTime.Now.Ticks);
			if (ue.Presentation != null)
			{
				Presentation.Headline = ue.Presentation.Headline;
				Presentation.Desc = ue.Presentation.Desc;
				string iconUrl = ue.Presentation.IconUrl;
				Presentation.IconUrl = (iconUrl == null ? "" : iconUrl);
				Presentation.Layout = ue.Presentation.Layout;
			}
			else
			{
				Presentation.Headline = "";
				Presentation.Desc = "";
				Presentation.IconUrl = "";
			}
			baseHashCode = ue.GetHashCode();
		}

		public virtual float CurrentDistance
		{
			get
			{
				// Recomputes only after the controller reports a new position ID; otherwise the
				// cached distance is returned.
				if (ppc.LastPositionID != distanceID)
					recomputeDistance();
				return currentDistance;
			}
		}

		public virtual com.evrerio.me.shared.events.Action OnExecuteAction
		{
			get { return base.getOnExecute(); }
		}

		public virtual com.evrerio.me.shared.events.Action OnReceiveAction
		{
			get { return base.getOnReceive(); }
		}

		public virtual string ID
		{
			get { return getId(); }
		}

		public virtual System.Collections.ArrayList PreviousChatMessages
		{
			get { return previousChatMessages; }
		}

		public virtual bool Persistent
		{
			get { return false; }
		}

		public virtual string DistanceText
		{
			get
			{
				// Anchorless events show text instead of a distance: "closer than" plus the
				// trigger distance while not outdated, and after that an online or offline label
				// chosen by the connected flag.
				if (getAnchor() == null)
				{
					if (!outdated)
						return StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_CLOSER_THAN) + com.evrerio.me.client_modules.shared.gui.Utilities.metersToString((float) TriggerDistanceMeters, !DefaultOptions.USE_METRIC_SYSTEM);
					if (connected)
						return StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_ONLINE);
					return StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_OFFLINE);
				}
				// Reading the distance refreshes tmpDistanceString
				float distance = CurrentDistance;
				return tmpDistanceString;
			}
		}

		public virtual com.evrerio.me.shared.events.ContentBlockList ContentBlocks
		{
			get
			{
				if (guiBlockList == null)
				{
					guiBlockList = new com.evrerio.me.shared.events.ContentBlockList();
					com.evrerio.me.shared.events.ContentBlockList source = ContentBlockList;
					// With no source blocks the list holds an optional chat block, then a
					// translator around a new, empty ReferenceContentBlock, picture-dominated when
					// Layout bit 0 is set. For example, two chat messages and Layout 1 give
					// [ChatBlock, picture-dominated reference].
					if (source == null || source.ContentBlocks == null || source.ContentBlocks.Length < 1)
					{
						bool hasChat = previousChatMessages.Count > 0;
						com.evrerio.me.shared.events.ContentBlock[] blocks = new com.evrerio.me.shared.events.ContentBlock[hasChat ? 2 : 1];
						if (hasChat)
							blocks[0] = new ChatBlock(this);
						if ((Layout & 1) != 0)
							blocks[blocks.Length - 1] = new ReferenceTranslatorPictureDominatedContentBlock(this, new com.evrerio.me.shared.events.ReferenceContentBlock());
						else
							blocks[blocks.Length - 1] = new ReferenceTranslatorTextDominatedContentBlock(this, new com.evrerio.me.shared.events.ReferenceContentBlock());
						guiBlockList.ContentBlocks = blocks;
					}
					else
					{
						com.evrerio.me.shared.events.ContentBlock[] sourceBlocks = source.ContentBlocks;
						int count = sourceBlocks.Length;
						bool hasChat = previousChatMessages.Count > 0;
						int target = 0;
						com.evrerio.me.shared.events.ContentBlock[] blocks;
						// With chat history the chat block takes slot 0 and target runs one ahead
						// of i. Three source blocks then give four slots, with source block i at
						// i+1.
						if (hasChat)
						{
							blocks = new com.evrerio.me.shared.events.ContentBlock[count + 1];
							blocks[0] = new ChatBlock(this);
							target++;
						}
						else
						{
							blocks = new com.evrerio.me.shared.events.ContentBlock[count];
						}
						for (int i = 0; i < count; i++, target++)
						{
							// Reference blocks are wrapped in translators, picture-dominated only
							// when Layout bit 0 is set and IconUrl is non-null; other blocks are
							// placed as they are.
							if (sourceBlocks[i].ContentBlockType == com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REFERENCE)
							{
								bool pictureDominated = (Layout & 1) != 0 && IconUrl != null;
								if (pictureDominated)
									blocks[target] = new ReferenceTranslatorPictureDominatedContentBlock(this, (com.evrerio.me.shared.events.ReferenceContentBlock) sourceBlocks[i]);
								else
									blocks[target] = new ReferenceTranslatorTextDominatedContentBlock(this, (com.evrerio.me.shared.events.ReferenceContentBlock) sourceBlocks[i]);
							}
							else
							{
								blocks[target] = sourceBlocks[i];
							}
						}
						guiBlockList.ContentBlocks = blocks;
					}
				}
				return guiBlockList;
			}
		}

		public virtual string Description
		{
			get
			{
				if (Presentation == null)
					return "";
				// An empty string counts as unbuilt, so an empty result is rebuilt on every read.
				// When there is chat history, it replaces the HTML-decoded description.
				if (tmpDescription == null || tmpDescription.Equals(""))
				{
					if (previousChatMessages == null || previousChatMessages.Count < 1)
						tmpDescription = com.evrerio.me.client_modules.shared.gui.Utilities.html2unicode(Presentation.Desc);
					else
						buildDescriptionOverride();
				}
				return tmpDescription;
			}
		}

		public virtual string Headline
		{
			get
			{
				if (Presentation == null)
					return "";
				if (tmpHeadline == null)
					tmpHeadline = com.evrerio.me.client_modules.shared.gui.Utilities.html2unicode(Presentation.Headline);
				return tmpHeadline;
			}
		}

		public virtual string IconUrl
		{
			get
			{
				if (Presentation == null)
					return "";
				return Presentation.IconUrl;
			}
		}

		public virtual sbyte Layout
		{
			get
			{
				if (Presentation == null)
					return 0;
				return Presentation.Layout;
			}
		}

		public virtual com.evrerio.trax.shared.shape.Coord MapPosition
		{
			get
			{
				com.evrerio.me.shared.events.Action onExecute = getOnExecute();
				if (getAnchor() != null)
				{
					// Only anchored events whose execute action is show-on-map, either directly or
					// inside an action list, have a map position.
					if (onExecute.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP || (onExecute.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_LIST && ((com.evrerio.me.shared.events.ActionList) onExecute).contains(com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP)))
						return getAnchor().Center;
				}
				return null;
			}
		}

		public virtual int UserEventHashCode
		{
			get { return baseHashCode; }
		}

		public virtual System.Collections.ArrayList ChatMessages
		{
			set
			{
				// A null list is ignored. A cached block list is dropped only if it lacks a chat
				// block, while the snippet and description caches are always dropped.
				if (value == null)
					return;
				if (guiBlockList != null && !guiBlockList.contains(com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_CHAT))
					guiBlockList = null;
				guiContentSnippet = null;
				previousChatMessages = value;
				tmpDescription = null;
			}
		}

		/// <summary>
		/// Refreshes from a newer copy of the event and keeps pinned, read, outdated, connected,
		/// chat-blocked and the chat history. All display caches are cleared and Presentation is
		/// assigned directly rather than copied. TriggerDistanceMeters changes only for a positive
		/// value. The reception time, hash and distanceID are renewed so the next distance read
		/// recomputes.
		/// </summary>
		public virtual void adoptValues(ClientUserEvent from)
		{
			setAnchor(from.getAnchor());
			setOnDelete(from.getOnDelete());
			setOnExecute(from.getOnExecute());
			setOnReceive(from.getOnReceive());
			setOnShowDetails(from.getOnShowDetails());
			Presentation = from.Presentation;
			tmpDescription = null;
			tmpHeadline = null;
			guiBlockList = null;
			guiContentSnippet = null;
			setEasterEgg(from.isEasterEgg());
			AdditionalSortingIndices = from.AdditionalSortingIndices;
			if (from.TriggerDistanceMeters > 0)
				TriggerDistanceMeters = from.TriggerDistanceMeters;
			EventType = from.EventType;
			AccesTokenWithResolver = from.AccesTokenWithResolver;
			setContentSnippet(from.getContentSnippet());
			ContentBlockList = from.ContentBlockList;
			receivedAt = new System.DateTime(System.DateTime.Now.Ticks);
			baseHashCode = from.GetHashCode();
			distanceID--;
		}

		public virtual bool getRead()
		{
			return read;
		}

		public virtual void setRead(bool nuRead)
		{
			read = nuRead;
		}

		public virtual System.DateTime getReceptionDate()
		{
			return receivedAt;
		}

		/// <summary>
		/// The date is rebuilt from its ticks only, so the stored date's Kind is Unspecified
		/// whatever the argument's Kind was.
		/// </summary>
		public virtual void setReceptionDate(ref System.DateTime nuDate)
		{
			receivedAt = new System.DateTime(nuDate.Ticks);
		}

		public virtual long getSubscriptionId()
		{
			return subscriptionID;
		}

		public virtual void setSubscriptionId(long subscriptionId)
		{
			subscriptionID = subscriptionId;
		}

		/// <summary>
		/// Does nothing without an anchor. A new position ID triggers a WGS84 distance from the
		/// latest position to the anchor point, and a new position or a new accuracy rebuilds the
		/// text.
		/// </summary>
		private void recomputeDistance()
		{
			if (getAnchor() == null)
				return;
			bool positionChanged = ppc.LastPositionID != distanceID;
			if (positionChanged)
			{
				distanceID = ppc.LastPositionID;
				currentDistance = (float) com.evrerio.trax.shared.coordref.WGS84.Instance.getDistance(ppc.LatestPosition, getAnchor().Point);
			}
			if (positionChanged || tmpDistanceAccuracy != ppc.LatestPositionAccuracy)
				tmpDistanceString = buildDistanceText();
		}

		/// <summary>
		/// Equality follows the hash saved from the source event. GetHashCode returns the same
		/// saved hash, so the two agree.
		/// </summary>
		public override bool Equals(object anotherPushEvent)
		{
			if (!(anotherPushEvent is PushEvent))
				return false;
			PushEvent other = (PushEvent) anotherPushEvent;
			return UserEventHashCode == other.UserEventHashCode;
		}

		public virtual bool getPinned()
		{
			return pinned;
		}

		public virtual void setPinned(bool pinned)
		{
			this.pinned = pinned;
		}

		/// <summary>
		/// Adds the message to the history and invalidates the same caches as the ChatMessages
		/// setter.
		/// </summary>
		protected internal virtual void addChatMessage(ChatMessage nuMessage)
		{
			previousChatMessages.Add(nuMessage);
			tmpDescription = null;
			if (guiBlockList != null && !guiBlockList.contains(com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_CHAT))
				guiBlockList = null;
			guiContentSnippet = null;
		}

		/// <summary>
		/// Walks from the newest message back over at most three; with five messages it reads
		/// indices 4, 3 and 2. Each entry reads "prefix: \n text\n ". The prefix is the raw
		/// Presentation.Headline for remote messages and the localized "you" prefix otherwise.
		/// </summary>
		private void buildDescriptionOverride()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			for (int i = previousChatMessages.Count - 1; i >= 0 && i >= previousChatMessages.Count - MAX_CHAT_MESSAGES_IN_DESC; i--)
			{
				ChatMessage chatMessage = (ChatMessage) previousChatMessages[i];
				if (chatMessage.getMessageStatus() != com.evrerio.me.client_modules.shared.gui.IChatMessage_Fields.MESSAGE_FROM_REMOTE)
					buf.Append(StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_CHAT_YOU_PREFIX) + ": ");
				else
					buf.Append(Presentation.Headline + ": ");
				buf.Append("\n ");
				buf.Append(chatMessage.message);
				buf.Append("\n ");
			}
			tmpDescription = buf.ToString();
		}

		public virtual bool isChatBlocked()
		{
			return chatBlocked;
		}

		public virtual void setChatBlocked(bool chatBlocked)
		{
			this.chatBlocked = chatBlocked;
		}

		/// <summary>
		/// Records the accuracy, then formats the text. An accuracy under 100 shows the distance
		/// alone. Otherwise distance ± accuracy is used: 250 ± 200 has a lower bound of 50, which
		/// is at most 100, so "within" 450 is shown. 1000 ± 200 shows "800 - 1200" plus a scope
		/// string, or "within" one value when both ends format alike.
		/// </summary>
		private string buildDistanceText()
		{
			tmpDistanceAccuracy = ppc.LatestPositionAccuracy;
			if (tmpDistanceAccuracy < ACCURACY_THRESHOLD_FOR_WITHIN)
				return com.evrerio.me.client_modules.shared.gui.Utilities.metersToString(currentDistance, !DefaultOptions.USE_METRIC_SYSTEM);
			float lower = currentDistance - tmpDistanceAccuracy;
			float upper = currentDistance + tmpDistanceAccuracy;
			if (lower <= ACCURACY_THRESHOLD_FOR_WITHIN)
				return StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_WITHIN) + com.evrerio.me.client_modules.shared.gui.Utilities.metersToString(upper, !DefaultOptions.USE_METRIC_SYSTEM);
			string lowerText = com.evrerio.me.client_modules.shared.gui.Utilities.metersToString(lower, !DefaultOptions.USE_METRIC_SYSTEM, upper);
			string upperText = com.evrerio.me.client_modules.shared.gui.Utilities.metersToString(upper, !DefaultOptions.USE_METRIC_SYSTEM, upper);
			string scope = com.evrerio.me.client_modules.shared.gui.Utilities.getScopeString(upper, !DefaultOptions.USE_METRIC_SYSTEM);
			if (lowerText.Equals(upperText))
				return StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_WITHIN) + lowerText + scope;
			return lowerText + " - " + upperText + scope;
		}

		/// <summary>
		/// The snippet is cached once built. With a base snippet and no chat, a clone of it, cast
		/// to TextContentSnippet, gets its newlines replaced by spaces. Otherwise the text comes
		/// from the first block in ContentBlocks order that yields non-empty text: the latest chat
		/// message, a picture- or text-dominated description, or review text. If no block yields
		/// text, it stays empty.
		/// </summary>
		public override com.evrerio.me.shared.events.AContentSnippet getContentSnippet()
		{
			if (guiContentSnippet == null)
			{
				if (base.getContentSnippet() != null && previousChatMessages.Count == 0)
				{
					guiContentSnippet = (com.evrerio.me.shared.events.AContentSnippet) base.getContentSnippet().Clone();
					com.evrerio.me.shared.events.TextContentSnippet textSnippet = (com.evrerio.me.shared.events.TextContentSnippet) guiContentSnippet;
					textSnippet.Text = com.evrerio.me.client_modules.shared.gui.Utilities.replaceAll(textSnippet.Text, "\n", " ");
				}
				else
				{
					com.evrerio.me.shared.events.TextContentSnippet snippet = new com.evrerio.me.shared.events.TextContentSnippet();
					com.evrerio.me.shared.events.ContentBlockList blockList = ContentBlocks;
					string text = "";
					for (int i = 0; i < blockList.ContentBlocks.Length; i++)
					{
						com.evrerio.me.shared.events.ContentBlock block = blockList.ContentBlocks[i];
						if (block.ContentBlockType == com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_CHAT && previousChatMessages.Count > 0)
							text = ((ChatMessage) previousChatMessages[previousChatMessages.Count - 1]).message;
						else if (block.ContentBlockType == com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_PICTURE_DOMINATED)
							text = ((com.evrerio.me.shared.events.PictureDominatedContentBlock) block).getDescription();
						else if (block.ContentBlockType == com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_TEXT_DOMINATED)
							text = ((com.evrerio.me.shared.events.TextDominatedContentBlock) block).getDescription();
						else if (block.ContentBlockType == com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REVIEW)
							text = ((com.evrerio.me.shared.events.ReviewContentBlock) block).ReviewText;
						if (!text.Equals(""))
							break;
					}
					text = com.evrerio.me.client_modules.shared.gui.Utilities.replaceAll(text, "\n", " ");
					snippet.Text = text;
					guiContentSnippet = snippet;
				}
			}
			return guiContentSnippet;
		}

		public virtual bool showDistanceLine()
		{
			// Without a presentation the line shows exactly when there is an anchor; otherwise
			// Layout bit 0x20 decides.
			if (Presentation == null)
				return getAnchor() != null;
			return (Presentation.Layout & 32) != 0;
		}

		public override bool isEasterEgg()
		{
			return base.isEasterEgg();
		}

		public override void setAnchor(com.evrerio.me.shared.events.PointAnchor anchor)
		{
			// Invalidates the cached distance before the anchor changes; the copying constructor
			// also reaches this through virtual dispatch.
			distanceID--;
			base.setAnchor(anchor);
		}

		public virtual bool isOutdated()
		{
			return outdated;
		}

		public virtual void setOutdated(bool outdated)
		{
			this.outdated = outdated;
		}

		protected internal virtual void setConnected(bool connected)
		{
			this.connected = connected;
		}

		public virtual bool isConnected()
		{
			return connected;
		}

		public override int GetHashCode()
		{
			return baseHashCode;
		}
	}
}
