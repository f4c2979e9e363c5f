/*
 * Converts the event model (user events, actions, presentations, anchors, content blocks and
 * snippets) to and from a binary stream. Some fields go through the wrapped Serialisor and others
 * straight to the raw reader and writer via Util, so both must use the same streams. Each write
 * method for a typed object first writes a type header (writeActionBase, writeContentBlockBase or
 * writeContentSnippetBase) and then its own fields; on reading, readAction, readContentBlock and
 * readContentSnippet consume that header, create the matching object and have it deserialize the
 * rest. Every read method must take fields in exactly the order and width its write partner
 * produced them, or all later fields are misread.
 */
using System;
using System.IO;
using Serialisor = com.evrerio.trax.shared.io.Serialisor;
using SerialisorFactoryFactory = com.evrerio.trax.shared.io.SerialisorFactoryFactory;
using Util = com.evrerio.trax.shared.io.Util;
using Action = com.evrerio.me.shared.events.Action;
using ActionList = com.evrerio.me.shared.events.ActionList;
using AContentSnippet = com.evrerio.me.shared.events.AContentSnippet;
using CallAction = com.evrerio.me.shared.events.CallAction;
using ChatAction = com.evrerio.me.shared.events.ChatAction;
using ContentBlock = com.evrerio.me.shared.events.ContentBlock;
using ContentBlockList = com.evrerio.me.shared.events.ContentBlockList;
using EMailAction = com.evrerio.me.shared.events.EMailAction;
using EventPresentation = com.evrerio.me.shared.events.EventPresentation;
using NoAction = com.evrerio.me.shared.events.NoAction;
using PictureDominatedContentBlock = com.evrerio.me.shared.events.PictureDominatedContentBlock;
using PointAnchor = com.evrerio.me.shared.events.PointAnchor;
using RatingContentSnippet = com.evrerio.me.shared.events.RatingContentSnippet;
using ReferenceContentBlock = com.evrerio.me.shared.events.ReferenceContentBlock;
using ReviewContentBlock = com.evrerio.me.shared.events.ReviewContentBlock;
using ShowOnMapAction = com.evrerio.me.shared.events.ShowOnMapAction;
using SignalAction = com.evrerio.me.shared.events.SignalAction;
using SmsAction = com.evrerio.me.shared.events.SmsAction;
using StoreAction = com.evrerio.me.shared.events.StoreAction;
using TextContentSnippet = com.evrerio.me.shared.events.TextContentSnippet;
using TextDominatedContentBlock = com.evrerio.me.shared.events.TextDominatedContentBlock;
using UserEvent = com.evrerio.me.shared.events.UserEvent;
using WebAction = com.evrerio.me.shared.events.WebAction;
using Coord = com.evrerio.trax.shared.shape.Coord;

namespace com.evrerio.me.shared.io
{
    /// <summary>
    /// Holds one reader and one writer; either may be null when an instance is used for only one
    /// direction, as the two static helpers do.
    /// </summary>
    public class PBSerialisor
	{
		virtual public Serialisor Serialisor
		{
			get
			{
				// Exposes the inner Serialisor so callers can write or read base fields on the
				// same streams as this object.
				return serialisor;
			}
			
		}
		virtual public BinaryReader In
		{
			set
			{
				// Both the raw reader and the inner Serialisor are switched together, keeping
				// Util-based and Serialisor-based reads on one stream.
				this.in_Renamed = value;
				serialisor.In = value;
			}
			
		}
		virtual public BinaryWriter Out
		{
			set
			{
				// Both the raw writer and the inner Serialisor are switched together, keeping the
				// two kinds of writes interleaved on one stream.
				this.out_Renamed = value;
				serialisor.Out = value;
			}
			
		}
		
		private BinaryReader in_Renamed;
		private BinaryWriter out_Renamed;
		
		private Serialisor serialisor;
		
		public PBSerialisor(BinaryReader in_Renamed, BinaryWriter out_Renamed)
		{
			// The inner Serialisor is built from the same streams, so its reads and writes
			// interleave with those made here through Util.
			serialisor = SerialisorFactoryFactory.Instance.createInstance(in_Renamed, out_Renamed);
			this.in_Renamed = in_Renamed;
			this.out_Renamed = out_Renamed;
		}
		
		public static sbyte[] serializableAsBytes(PBSerialisable source)
		{
			// Serializes source into a fresh in-memory buffer and returns the bytes; the reader is
			// null, so only write paths may run.
			MemoryStream baos = new MemoryStream();
			BinaryWriter dos = new BinaryWriter(baos);
			PBSerialisor serialisor = new PBSerialisor(null, dos);
			source.serialize(serialisor);
			return SupportClass.ToSByteArray(baos.ToArray());
		}
		
		public static PBSerialisor getByteArraySerialisor(sbyte[] input)
		{
			// Wraps input in a reader-only serialisor; the writer is null, so only read methods
			// may be called on the result.
			MemoryStream bais = new MemoryStream(SupportClass.ToByteArray(input));
			BinaryReader dis = new BinaryReader(bais);
			return new PBSerialisor(dis, null);
		}
		
		
		// ***************************************
		// /// User Event
		// ***************************************
		
		public virtual void  writeUserEvent(UserEvent event_Renamed)
		{
			// Layout, in order: base fields through the inner Serialisor, extra sorting indices as
			// a byte-length float list, the four actions (delete, execute, receive, show details),
			// the easter-egg flag, an anchor presence flag plus anchor, a presentation, a token
			// presence flag plus short-length string, and the event-type byte; readUserEvent reads
			// the same sequence.
			event_Renamed.serialize(serialisor);

            serialisor.writeByteLenFloats(event_Renamed.AdditionalSortingIndices);

			event_Renamed.getOnDelete().serialize(this);
			event_Renamed.getOnExecute().serialize(this);
			event_Renamed.getOnReceive().serialize(this);
			event_Renamed.getOnShowDetails().serialize(this);
			
			Util.writeBoolean(out_Renamed, event_Renamed.isEasterEgg());
			
			PointAnchor eventAnchor = event_Renamed.getAnchor();
			// A lone false flag stands for no anchor; the reader then creates none and leaves the
			// event's anchor unchanged.
			if (eventAnchor == null)
			{
				Util.writeBoolean(out_Renamed, false);
			}
			else
			{
				Util.writeBoolean(out_Renamed, true);
				eventAnchor.serialize(this);
			}
			
			if (event_Renamed.Presentation == null)
			{
				// A null presentation is written as a default EventPresentation, so the stream
				// needs no presence flag here and the reader always reads one.
				new EventPresentation().serialize(this);
			}
			else
			{
				event_Renamed.Presentation.serialize(this);
			}

            // The string follows only when the flag is true; readUserEvent reads it only then and
            // otherwise leaves the property as it was.
            Util.writeBoolean(out_Renamed, event_Renamed.AccesTokenWithResolver != null);
            if (event_Renamed.AccesTokenWithResolver != null)
            {
                Util.writeShortLenString(out_Renamed, event_Renamed.AccesTokenWithResolver);
            }

			Util.writeByte(out_Renamed, event_Renamed.EventType);
		}
		
		public virtual void  readUserEvent(UserEvent event_Renamed)
		{
			event_Renamed.deserialize(serialisor);

            event_Renamed.AdditionalSortingIndices = serialisor.readByteLenFloats();

			// These reads must keep the write order delete, execute, receive, show details, since
			// each action is read straight after the previous one.
			event_Renamed.setOnDelete(readAction());
			event_Renamed.setOnExecute(readAction());
			event_Renamed.setOnReceive(readAction());
			event_Renamed.setOnShowDetails(readAction());
			event_Renamed.setEasterEgg(Util.readBoolean(in_Renamed));
			if (Util.readBoolean(in_Renamed))
			{
				PointAnchor eventAnchor = new PointAnchor();
				eventAnchor.deserialize(this);
				event_Renamed.setAnchor(eventAnchor);
			}
			
			// Always read, because the writer always emits one; a null presentation on write comes
			// back as a default one.
			EventPresentation presentation = new EventPresentation();
			presentation.deserialize(this);
			event_Renamed.Presentation = presentation;

            if (Util.readBoolean(in_Renamed))
            {
                event_Renamed.AccesTokenWithResolver = Util.readShortLenString(in_Renamed);
            }

			event_Renamed.EventType = Util.readByte(in_Renamed);
		}
		
		public virtual Action readAction()
		{
			// Reads the header written by writeActionBase: type byte, label flag, optional
			// short-length label, icon byte. The type byte then picks the concrete class; nested
			// lists are read by readActionSet, which calls this method once per element.
			sbyte actionType = Util.readByte(in_Renamed);
			System.String label = null;
			if (Util.readBoolean(in_Renamed))
			{
				label = Util.readShortLenString(in_Renamed);
			}
			sbyte icon = Util.readByte(in_Renamed);
			
			Action action;
			switch (actionType)
			{
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_NONE: 
					action = new NoAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_OPEN_BROWSER: 
					action = new WebAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_SIGNAL: 
					action = new SignalAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_LIST: 
					action = new ActionList();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_CALL: 
					action = new CallAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_CHAT: 
					action = new ChatAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP: 
					action = new ShowOnMapAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_SMS: 
					action = new SmsAction();
					break;
				
				case com.evrerio.me.shared.constants.PBConstants.ACTION_EMAIL: 
					action = new EMailAction();
					break;
				
				default: 
					// An unknown type byte stops the read, since the layout of the fields after it
					// cannot be known.
					throw new SystemException("unknown action type: " + actionType);
				
			}
			
			// The subtype's own deserialize reads its remaining fields from this serialisor; the
			// label and icon from the header are applied afterwards.
			action.deserialize(this);
			action.CustomLabel = label;
			action.CustomIcon = icon;
			return action;
		}
		
		public virtual void  readWebAction(WebAction action)
		{
			// Only the payload is read; the header was already consumed by readAction.
			action.Url = Util.readIntLenString(in_Renamed);
		}
		
		public virtual void  writeWebAction(WebAction action)
		{
			// The header must come before the URL, because readAction parses it before creating
			// the WebAction.
			writeActionBase(action);
			Util.writeIntLenString(out_Renamed, action.Url);
		}
		
		public virtual void  readStoreAction(StoreAction action)
		{
			action.ServerPath = Util.readIntLenString(in_Renamed);
		}
		
		public virtual void  writeStoreAction(StoreAction action)
		{
			writeActionBase(action);
			// Server path is written with an int length prefix, the same width readStoreAction
			// uses.
			Util.writeIntLenString(out_Renamed, action.ServerPath);
		}
		
		public virtual void  readSmsAction(SmsAction action)
		{
			action.Number = Util.readIntLenString(in_Renamed);
		}
		
		public virtual void  writeSmsAction(SmsAction action)
		{
			writeActionBase(action);
			Util.writeIntLenString(out_Renamed, action.Number);
		}
		
		public virtual void  readSignalAction(SignalAction action)
		{
			// Urgency is a single byte, so it is limited to the sbyte range.
			action.Urgency = Util.readByte(in_Renamed);
		}
		
		public virtual void  writeSignalAction(SignalAction action)
		{
			writeActionBase(action);
			Util.writeByte(out_Renamed, action.Urgency);
		}
		
		public virtual void  readCallAction(CallAction action)
		{
			action.Number = Util.readIntLenString(in_Renamed);
		}
		
		public virtual void  writeCallAction(CallAction action)
		{
			writeActionBase(action);
			Util.writeIntLenString(out_Renamed, action.Number);
		}
		
		public virtual void  writeNoAction(NoAction action)
		{
			writeActionBase(action);
		}
		
		public virtual void  readNoAction(NoAction action)
		{
			// nothing to read
		}
		
		/// <summary>
		/// Writes the header shared by all actions: type byte, a flag telling whether a custom
		/// label follows, the label as a short-length string when present, and the icon byte. It
		/// must stay in step with the header parsing at the top of readAction.
		/// </summary>
		private void writeActionBase(Action action)
		{
			Util.writeByte(out_Renamed, action.ActionType);
			Util.writeBoolean(out_Renamed, action.CustomLabel != null);
			if (action.CustomLabel != null)
			{
				Util.writeShortLenString(out_Renamed, action.CustomLabel);
			}
			Util.writeByte(out_Renamed, action.CustomIcon);
		}
		
		public virtual void  writeActionSet(ActionList set_Renamed)
		{
			writeActionBase(set_Renamed);
			// After the header comes the list of child actions with its int count, which
			// readActionSet reads back.
			writePBSerialisableList(set_Renamed.Actions);
		}
		
		/// <summary>
		/// Writes an int element count followed by each element's own serialization; the list
		/// readers expect each element to begin with its type byte.
		/// </summary>
		private void writePBSerialisableList(PBSerialisable[] objects)
		{
			int objectsLen = objects.Length;
			
			Util.writeInt(out_Renamed, objectsLen);
			
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].serialize(this);
            }
		}
		
		public virtual void  readActionSet(ActionList set_Renamed)
		{
			// The count comes from writePBSerialisableList; a negative value stops the read, and
			// zero yields an empty array.
			int totalCount = Util.readInt(in_Renamed);
			if (totalCount < 0)
			{
				throw new SystemException("invalid action count: " + totalCount);
			}
			System.Collections.ArrayList actions = new System.Collections.ArrayList();
			for (int i = 0; i < totalCount; i++)
			{
				actions.Add(readAction());
			}
			// The collected items are turned into a typed Action array for the list.
			set_Renamed.Actions = (Action[]) actions.ToArray(typeof(Action));
		}


        // ***************************************
        // /// EventPresentation
        // ***************************************

        public virtual void readEventPresentation(EventPresentation p)
        {
            // Order desc, headline, icon URL, layout byte matches writeEventPresentation.
            p.Desc = Util.readIntLenString(in_Renamed);
            p.Headline = Util.readIntLenString(in_Renamed);
            p.IconUrl = Util.readIntLenString(in_Renamed);
            p.Layout = Util.readByte(in_Renamed);
        }

        public virtual void writeEventPresentation(EventPresentation p)
        {
            Util.writeIntLenString(out_Renamed, p.Desc);
            Util.writeIntLenString(out_Renamed, p.Headline);
            Util.writeIntLenString(out_Renamed, p.IconUrl);
            Util.writeByte(out_Renamed, p.Layout);
        }

        // ***************************************
        // /// PointAnchor
        // ***************************************

        public virtual void writePointAnchor(PointAnchor anchor)
        {
            // Only the point is stored, written through the inner Serialisor.
            anchor.Point.serialize(serialisor);
        }

        public virtual void readPointAnchor(PointAnchor anchor)
        {
            // A fresh Coord is filled from the stream and then assigned to the anchor.
            Coord p = new Coord();
            p.deserialize(serialisor);
            anchor.Point = p;
        }

        public virtual void readChatAction(ChatAction chatAction)
        {
            // Short-length token then 64-bit feed id, the order writeChatAction uses.
            chatAction.AccessTokenOfTargetWithResolver = Util.readShortLenString(in_Renamed);
            chatAction.FeedIdOfTarget = Util.readLong(in_Renamed);
        }

        public virtual void writeChatAction(ChatAction chatAction)
        {
            this.writeActionBase(chatAction);
            Util.writeShortLenString(out_Renamed, chatAction.AccessTokenOfTargetWithResolver);
            Util.writeLong(out_Renamed, chatAction.FeedIdOfTarget);
        }

        /// <summary>
        /// A ShowOnMapAction carries no fields beyond the common header, so nothing is read here.
        /// </summary>
        public virtual void readShowOnMapAction(ShowOnMapAction showOnMapAction)
        {
            // Do nothing
        }

        public virtual void writeShowOnMapAction(ShowOnMapAction showOnMapAction)
        {
            this.writeActionBase(showOnMapAction);
        }

        public virtual void readEMailAction(EMailAction mailAction)
        {
            // The index is a single byte, so it is limited to the sbyte range.
            mailAction.ReferencedWebActionIndex = Util.readByte(in_Renamed);
        }

        public virtual void writeEMailAction(EMailAction emailAction)
        {
            this.writeActionBase(emailAction);
            Util.writeByte(out_Renamed, emailAction.ReferencedWebActionIndex);
        }

        public virtual void readContentBlockList(ContentBlockList contentBlockList)
        {
            // Same count check as readActionSet: a negative count stops the read, and each element
            // is read with its own type byte.
            int totalCount = Util.readInt(in_Renamed);
            if (totalCount < 0)
            {
                throw new SystemException("invalid content block count: " + totalCount);
            }
            System.Collections.ArrayList contentBlocks = new System.Collections.ArrayList();
            for (int i = 0; i < totalCount; i++)
            {
                contentBlocks.Add(readContentBlock());
            }
            contentBlockList.ContentBlocks = (ContentBlock[]) contentBlocks.ToArray(typeof(ContentBlock));
        }

        public virtual void writeContentBlockList(ContentBlockList contentBlockList)
        {
            // Writes the int count then each block, matching readContentBlockList.
            this.writePBSerialisableList(contentBlockList.ContentBlocks);
        }

        private ContentBlock readContentBlock()
        {
            // Reads the type byte written by writeContentBlockBase; only the four listed types are
            // accepted, and any other byte throws.
            sbyte type = Util.readByte(in_Renamed);
            ContentBlock block;
            switch (type)
            {

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REVIEW:
                    block = new ReviewContentBlock();
                    break;

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_TEXT_DOMINATED:
                    block = new TextDominatedContentBlock();
                    break;

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_PICTURE_DOMINATED:
                    block = new PictureDominatedContentBlock();
                    break;

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REFERENCE:
                    block = new ReferenceContentBlock();
                    break;

                default:
                    throw new SystemException("unknown content block type: " + type);

            }

            // The created block reads its own fields from this serialisor after the type byte.
            block.deserialize(this);
            return block;
        }

        public virtual AContentSnippet readContentSnippet()
        {
            // Reads the type byte written by writeContentSnippetBase; only text and rating
            // snippets are accepted.
            sbyte type = Util.readByte(in_Renamed);
            AContentSnippet snippet;
            switch (type)
            {

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_SNIPPET_TEXT:
                    snippet = new TextContentSnippet();
                    break;

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_SNIPPET_RATING:
                    snippet = new RatingContentSnippet();
                    break;

                default:
                    throw new SystemException("unknown content snippet type: " + type);

            }

            // The created snippet reads its own fields after the type byte.
            snippet.deserialize(this);
            return snippet;
        }

        private void writeContentSnippetBase(AContentSnippet snippet)
        {
            Util.writeByte(out_Renamed, snippet.ContentSnippetType);
        }

        private void writeContentBlockBase(ContentBlock contentBlock)
        {
            Util.writeByte(out_Renamed, contentBlock.ContentBlockType);
        }

        public virtual void readReviewContentBlock(ReviewContentBlock contentBlock)
        {
            // Field order and widths: logo URL and stars URL with short length prefixes, review
            // text with an int prefix, then value and maximum as single bytes.
            contentBlock.ReviewProviderLogoUrl = Util.readShortLenString(in_Renamed);
            contentBlock.StarsImageUrl = Util.readShortLenString(in_Renamed);
            contentBlock.ReviewText = Util.readIntLenString(in_Renamed);
            contentBlock.Value = Util.readByte(in_Renamed);
            contentBlock.MaxValue = Util.readByte(in_Renamed);
        }

        public virtual void writeReviewContentBlock(ReviewContentBlock contentBlock)
        {
            this.writeContentBlockBase(contentBlock);
            Util.writeShortLenString(out_Renamed, contentBlock.ReviewProviderLogoUrl);
            Util.writeShortLenString(out_Renamed, contentBlock.StarsImageUrl);
            Util.writeIntLenString(out_Renamed, contentBlock.ReviewText);
            Util.writeByte(out_Renamed, contentBlock.Value);
            Util.writeByte(out_Renamed, contentBlock.MaxValue);
        }

        public virtual void readReferenceContentBlock(ReferenceContentBlock contentBlock)
        {
            // Reads a short count and then that many interleaved start/stop pairs; for example,
            // ranges 0 to 4 and 10 to 12 arrive as 2, 0, 4, 10, 12 and give StartIndices {0, 10}
            // and StopIndices {4, 12}.
            short size = Util.readShort(in_Renamed);
            short[] startIndices = new short[size];
            short[] stopIndices = new short[size];
            for (int i = 0; i < size; i++)
            {
                startIndices[i] = Util.readShort(in_Renamed);
                stopIndices[i] = Util.readShort(in_Renamed);
            }
            contentBlock.StartIndices = startIndices;
            contentBlock.StopIndices = stopIndices;
        }

        public virtual void writeReferenceContentBlock(ReferenceContentBlock contentBlock)
        {
            this.writeContentBlockBase(contentBlock);
            short[] startIndices = contentBlock.StartIndices;
            short[] stopIndices = contentBlock.StopIndices;
            // The count is the length of startIndices cast to short, so it must fit in 16 bits,
            // and stopIndices must be at least as long, since it is indexed in the same loop.
            Util.writeShort(out_Renamed, (short)startIndices.Length);
            for (int i = 0; i < startIndices.Length; i++)
            {
                Util.writeShort(out_Renamed, startIndices[i]);
                Util.writeShort(out_Renamed, stopIndices[i]);
            }
        }

        public virtual void readTextDominatedContentBlock(TextDominatedContentBlock contentBlock)
        {
            // The description uses an int length prefix, as in writeTextDominatedContentBlock.
            contentBlock.setDescription(Util.readIntLenString(in_Renamed));
        }

        public virtual void writeTextDominatedContentBlock(TextDominatedContentBlock contentBlock)
        {
            this.writeContentBlockBase(contentBlock);
            Util.writeIntLenString(out_Renamed, contentBlock.getDescription());
        }

        public virtual void readPictureDominatedContentBlock(PictureDominatedContentBlock contentBlock)
        {
            // The description uses an int length prefix and the icon URL a short one; the writer
            // uses the same widths in the same order.
            contentBlock.setDescription(Util.readIntLenString(in_Renamed));
            contentBlock.setIconUrl(Util.readShortLenString(in_Renamed));
        }

        public virtual void writePictureDominatedContentBlock(PictureDominatedContentBlock contentBlock)
        {
            this.writeContentBlockBase(contentBlock);
            Util.writeIntLenString(out_Renamed, contentBlock.getDescription());
            Util.writeShortLenString(out_Renamed, contentBlock.getIconUrl());
        }

        public virtual void writeTextContentSnippet(TextContentSnippet textContentSnippet)
        {
            this.writeContentSnippetBase(textContentSnippet);
            Util.writeShortLenString(out_Renamed, textContentSnippet.Text);
        }

        public virtual void readTextContentSnippet(TextContentSnippet textContentSnippet)
        {
            // Text uses a short length prefix, matching writeTextContentSnippet.
            textContentSnippet.Text = Util.readShortLenString(in_Renamed);
        }

        public virtual void readRatingContentSnippet(RatingContentSnippet ratingContentSnippet)
        {
            // The rating is a single byte, as written by writeRatingContentSnippet.
            ratingContentSnippet.Rating = Util.readByte(in_Renamed);
        }

        public virtual void writeRatingContentSnippet(RatingContentSnippet ratingContentSnippet)
        {
            this.writeContentSnippetBase(ratingContentSnippet);
            Util.writeByte(out_Renamed, ratingContentSnippet.Rating);
        }
	}
}
