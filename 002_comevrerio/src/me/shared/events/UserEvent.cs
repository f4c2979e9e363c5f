/*
 * Models an event item with four action slots, a presentation, an optional anchor, sorting indices
 * and optional rich content, on top of the id held by Item. The action setters link each action
 * back to this event and clear a cached deep hash, which deepHash rebuilds lazily through the
 * overridable doDeepHash. serialize and deserialize first handle the base event fields through the
 * serialisor, then a length-prefixed block in which a flag precedes each optional part, in
 * matching order. Equals compares every field, while GetHashCode uses only the id and the
 * presentation.
 */
using System;
using com.evrerio.trax.client.content;
using com.evrerio.trax.client.content.personal;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.shape;
using com.evrerio.trax.shared.util;
using com.evrerio.trax.shared.io;
using com.evrerio.me.shared.io;
using com.evrerio.trax.shared.io.logging;

namespace com.evrerio.me.shared.events
{
    public class UserEvent : Item, PBSerialisableV2
    {
        private bool easterEgg;
        private float[] additionalSortingIndices;
        /// <summary>
        /// Cached result of doDeepHash, with Int32.MinValue meaning not computed; a hash that
        /// happens to equal MinValue is therefore recomputed on every deepHash call.
        /// </summary>
        private int deepHash_Renamed_Field = System.Int32.MinValue;
        /// <summary>
        /// The four action slots are compared by Equals and folded into the deep hash; the
        /// parameterless constructor fills them all with one shared NoAction.
        /// </summary>
        private Action onReceive;
        private Action onShowDetails;
        private Action onExecute;
        private Action onDelete;

        /// <summary>
        /// Shared by both constructors so that eventType starts at 0.
        /// </summary>
        private void InitBlock()
        {
            eventType = 0;
        }
        virtual public float[] AdditionalSortingIndices
        {
            get
            {
                return additionalSortingIndices;
            }

            set
            {
                this.additionalSortingIndices = value;
            }

        }
        private ContentBlockList contentBlockList;
        private AContentSnippet contentSnippet;
        private EventPresentation presentation;
        private PointAnchor anchor;

        /// <summary>
        /// Null by default; Equals compares it, but neither hash includes it.
        /// </summary>
        private string accessTokenWithResolver = null;
        private sbyte eventType;

        virtual public ContentBlockList ContentBlockList
        {
            get
            {
                return contentBlockList;
            }
            set
            {
                this.contentBlockList = value;
            }
        }

        virtual public EventPresentation Presentation
        {
            get
            {
                return presentation;
            }
            set
            {
                this.presentation = value;
            }
        }
        virtual public string AccesTokenWithResolver
        {
            get
            {
                return accessTokenWithResolver;
            }

            set
            {
                this.accessTokenWithResolver = value;
            }

        }
        virtual public sbyte EventType
        {
            get
            {
                return eventType;
            }

            set
            {
                this.eventType = value;
                invalidateDeepHash();
            }
        }
        /// <summary>
        /// Write-only helper used by the setOn... setters: it points the action's SourceEvent back
        /// at this event and clears the cached deep hash. A null value throws here, so those
        /// setters need a non-null action.
        /// </summary>
        private Action Action
        {
            set
            {
                value.SourceEvent = this;
                invalidateDeepHash();
            }
        }

        /// <summary>
        /// Stores the four actions as given, so their SourceEvent is not set the way the setOn...
        /// setters set it; the id is passed to Item.
        /// </summary>
        public UserEvent(string itemId, bool easterEgg, Action onReceive, Action onShowDetails, Action onExecute, Action onDelete, ref System.DateTime lifeTimeEnd, EventPresentation presentation, PointAnchor anchor) : base(itemId)
        {
            InitBlock();
            this.easterEgg = easterEgg;
            this.onReceive = onReceive;
            this.onShowDetails = onShowDetails;
            this.onExecute = onExecute;
            this.onDelete = onDelete;
            this.presentation = presentation;
            this.anchor = anchor;
        }

        public UserEvent()
        {
            InitBlock();
            // With one NoAction instance in all four slots, an event built this way starts with no
            // null action.
            NoAction noAction = new NoAction();
            onReceive = noAction;
            onShowDetails = noAction;
            onExecute = noAction;
            onDelete = noAction;
        }

        /// <summary>
        /// Reads in the order serialize writes. It reads the base event fields through
        /// readUserEvent and then an int length. Only when that length is positive does it read a
        /// flag and the block list, then a flag and the snippet, and then call
        /// skipShortLenBytesOfNewerVersion, the counterpart of the call that ends serialize.
        /// </summary>
        virtual public void deserialize(PBSerialisor s)
        {
            s.readUserEvent(this);
            System.IO.BinaryReader dis = s.Serialisor.In;

            // serialize always writes a length of at least 4, so data it produced always takes
            // this branch.
            int len = Util.readInt(dis);
            if (len > 0) // new content block available,and/or snippet
            {
                //1.7
                bool contentBlockAvailable = Util.readBoolean(dis);
                if (contentBlockAvailable)
                {
                    contentBlockList = new ContentBlockList();
                    contentBlockList.deserialize(s);
                }
                //1.8
                bool contentSnippetAvailable = Util.readBoolean(dis);
                if (contentSnippetAvailable)
                {
                    contentSnippet = s.readContentSnippet();
                }
                s.Serialisor.skipShortLenBytesOfNewerVersion();
            }
        }

        /// <summary>
        /// After the base fields, it writes an int equal to the byte length of the content parts
        /// that exist plus 4. Then, for the block list and the snippet in that order, it writes a
        /// flag followed by the part's bytes when present. The four branches cover every null or
        /// non-null combination.
        /// </summary>
        virtual public void serialize(PBSerialisor s)
        {
            s.writeUserEvent(this);

            System.IO.BinaryWriter dos = s.Serialisor.Out;

            if (contentBlockList == null && contentSnippet == null)
            {
                Util.writeInt(dos, 4);
                Util.writeBoolean(dos, false);
                Util.writeBoolean(dos, false);
            }
            else if (contentBlockList != null && contentSnippet == null)
            {
                sbyte[] bufCB = PBSerialisor.serializableAsBytes(contentBlockList);
                // Example: a 20-byte block list and no snippet write the length 24, true, the 20
                // bytes and false.
                Util.writeInt(dos, bufCB.Length + 4);
                Util.writeBoolean(dos, true);
                dos.Write(SupportClass.ToByteArray(bufCB));
                Util.writeBoolean(dos, false);
            }
            else if (contentBlockList == null && contentSnippet != null)
            {
                sbyte[] buf1 = PBSerialisor.serializableAsBytes(contentSnippet);
                Util.writeInt(dos, buf1.Length + 4);
                Util.writeBoolean(dos, false);
                Util.writeBoolean(dos, true);
                dos.Write(SupportClass.ToByteArray(buf1));
            }
            else if (contentBlockList != null && contentSnippet != null)
            {
                sbyte[] bufCB = PBSerialisor.serializableAsBytes(contentBlockList);
                sbyte[] buf2 = PBSerialisor.serializableAsBytes(contentSnippet);
                Util.writeInt(dos, bufCB.Length + buf2.Length + 4);
                Util.writeBoolean(dos, true);
                dos.Write(SupportClass.ToByteArray(bufCB));
                Util.writeBoolean(dos, true);
                dos.Write(SupportClass.ToByteArray(buf2));
            }

            // Written on every path, matching the skip call in deserialize.
            s.Serialisor.writeZeroShortLenBytesForNewerVersion();
        }

        override public void v1SkipAware()
        {
        }

        virtual public void v2SkipAware()
        {
        }

        virtual public PointAnchor getAnchor()
        {
            return anchor;
        }

        virtual public void setAnchor(PointAnchor anchor)
        {
            this.anchor = anchor;
        }

        virtual public Action getOnDelete()
        {
            return onDelete;
        }

        virtual public void setOnDelete(Action onDelete)
        {
            // The Action setter already clears the deep hash, so this setter needs no separate
            // call; the other setOn... setters also call invalidateDeepHash, which only repeats
            // that reset.
            this.Action = onDelete;
            this.onDelete = onDelete;
        }

        virtual public Action getOnExecute()
        {
            return onExecute;
        }

        virtual public void setOnExecute(Action onExecute)
        {
            this.Action = onExecute;
            this.onExecute = onExecute;
            this.invalidateDeepHash();
        }

        virtual public Action getOnReceive()
        {
            return onReceive;
        }

        virtual public void setOnReceive(Action onReceive)
        {
            this.Action = onReceive;
            this.onReceive = onReceive;
            this.invalidateDeepHash();
        }

        virtual public Action getOnShowDetails()
        {
            return onShowDetails;
        }

        virtual public void setOnShowDetails(Action onShowDetails)
        {
            this.Action = onShowDetails;
            this.onShowDetails = onShowDetails;
            this.invalidateDeepHash();
        }


        /// <summary>
        /// Builds a multi-line summary: the id, the anchor when set, the presentation's headline,
        /// description and icon URL, one line per non-null action, then the content block list and
        /// the snippet.
        /// </summary>
        override public System.String ToString()
        {
            System.String anch;
            if (anchor != null)
            {
                anch = ", " + anchor.ToString();
            }
            else
            {
                anch = "";
            }
            System.String strOnDelete = "";
            if (onDelete != null)
            {
                strOnDelete += ("  onDelete: " + onDelete.ToString());
            }
            if (onExecute != null)
            {
                strOnDelete += ("\n  onExecute: " + onExecute.ToString());
            }
            if (onReceive != null)
            {
                strOnDelete += ("\n  onReceive: " + onReceive.ToString());
            }
            if (onShowDetails != null)
            {
                strOnDelete += ("\n  onShow: " + onShowDetails.ToString());
            }


            string contentBlockListString = "ContentBlockList: " + ((contentBlockList != null) ? contentBlockList.ToString() : "");
            string contentSnippet = "ContentSnippet: " + ((this.contentSnippet != null) ? this.contentSnippet.ToString() : "");
            return "UserEvent - id:" + getId() + anch + ", \n  headline: " + Presentation.Headline + "\n  desc: " + Presentation.Desc + "\n  icon: " + Presentation.IconUrl + "\n" + strOnDelete  + "\n" + contentBlockListString + "\n" + contentSnippet + "\n";
        }
		
		/// <summary>
		/// Combines Item's id-based hash with the presentation's hash; e.g. an Item hash h and a
		/// null presentation give 31 * h. Equals checks both the id and the presentation, so events
		/// it calls equal get the same value as long as presentation's own Equals and GetHashCode
		/// agree.
		/// </summary>
		public override int GetHashCode()
		{
			int prime = 31;
			int result = base.GetHashCode();
			result = prime * result + ((presentation == null)?0:presentation.GetHashCode());
			return result;
		}
		
		/// <summary>
		/// A narrower comparison than Equals. It checks the exact type, the four actions, the
		/// presentation, the id and the anchor, and ignores easterEgg, eventType, the sorting
		/// indices, the token and the content. Each pair that is reference-equal, including both
		/// null, passes without calling Equals.
		/// </summary>
		public virtual bool equalsOld(System.Object obj)
		{
			if (obj == null)
				return false;
			if (GetType() != obj.GetType())
				return false;
			UserEvent that = (UserEvent) obj;
			if (onReceive != that.onReceive)
			{
				if (onReceive == null || !this.onReceive.Equals(that.onReceive))
					return false;
			}
			if (onShowDetails != that.onShowDetails)
			{
				if (onShowDetails == null || !this.onShowDetails.Equals(that.onShowDetails))
					return false;
			}
			if (onExecute != that.onExecute)
			{
				if (onExecute == null || !this.onExecute.Equals(that.onExecute))
					return false;
			}
			if (onDelete != that.onDelete)
			{
				if (onDelete == null || !this.onDelete.Equals(that.onDelete))
					return false;
			}
			if (presentation != that.presentation)
			{
				if (presentation == null || !this.presentation.Equals(that.presentation))
					return false;
			}
			if (getId() == null)
			{
				if (that.getId() != null)
					return false;
			}
			else if (!getId().Equals(that.getId()))
				return false;
			if (anchor != that.anchor)
			{
				if (anchor == null || !this.anchor.Equals(that.anchor))
					return false;
			}
			return true;
		}

		virtual public void  setEasterEgg(bool easterEgg)
		{
			this.easterEgg = easterEgg;
			// This stores the MinValue marker, so deepHash recomputes on its next call.
			this.deepHash_Renamed_Field = System.Int32.MinValue;
		}
		
		virtual public bool isEasterEgg()
		{
			return this.easterEgg;
		}
		
		/// <summary>
		/// base.Equals already rejects null, other types and a different id; after that, every
		/// field is compared in a null-safe way, with the special rule for the sorting indices.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (!base.Equals(obj))
				return false;
			if (GetType() != obj.GetType())
				return false;
			UserEvent other = (UserEvent) obj;
			// A null array and an empty array are treated as equal here.
			if (!ArraysHelper.equals(additionalSortingIndices, other.additionalSortingIndices))
			{
				if (additionalSortingIndices != null && other.additionalSortingIndices != null)
					return false;
				if (!(additionalSortingIndices == null || additionalSortingIndices.Length == 0) && other.additionalSortingIndices == null)
					return false;
				if (!(other.additionalSortingIndices == null || other.additionalSortingIndices.Length == 0) && additionalSortingIndices == null)
					return false;
			}
			if (anchor == null)
			{
				if (other.anchor != null)
					return false;
			}
			else if (!anchor.Equals(other.anchor))
				return false;
			if (easterEgg != other.easterEgg)
				return false;
			if (eventType != other.eventType)
				return false;
			if (onDelete == null)
			{
				if (other.onDelete != null)
					return false;
			}
			else if (!onDelete.Equals(other.onDelete))
				return false;
			if (onExecute == null)
			{
				if (other.onExecute != null)
					return false;
			}
			else if (!onExecute.Equals(other.onExecute))
				return false;
			if (onReceive == null)
			{
				if (other.onReceive != null)
					return false;
			}
			else if (!onReceive.Equals(other.onReceive))
				return false;
			if (onShowDetails == null)
			{
				if (other.onShowDetails != null)
					return false;
			}
			else if (!onShowDetails.Equals(other.onShowDetails))
				return false;
			if (presentation == null)
			{
				if (other.presentation != null)
					return false;
			}
			else if (!presentation.Equals(other.presentation))
				return false;
			if (accessTokenWithResolver == null)
			{
				if (other.accessTokenWithResolver != null)
					return false;
			}
			else if (!accessTokenWithResolver.Equals(other.accessTokenWithResolver))
				return false;
			if (contentBlockList == null)
			{
				if (other.contentBlockList != null)
					return false;
			}
			else if (!contentBlockList.Equals(other.contentBlockList))
				return false;
			if (contentSnippet == null)
			{
				if (other.contentSnippet != null)
					return false;
			}
			else if (!contentSnippet.Equals(other.contentSnippet))
				return false;
			return true;
		}


		/// <summary>
		/// Starts from GetHashCode, which covers the id and the presentation. It then mixes in the
		/// anchor, the easterEgg flag as 1231 or 1237, the sorting indices, the four actions and
		/// the presentation's icon URL, using 0 when the presentation or the URL is null. The
		/// access token, block list and snippet are left out. ClientUserEvent overrides this to add
		/// its trigger distance.
		/// </summary>
		protected internal virtual int doDeepHash()
		{
			int prime = 31;
			int result = GetHashCode(); // 'group' the 'eventType' into the channelitem
			result = prime * result + ((anchor == null)?0:anchor.GetHashCode());
			result = prime * result + ((easterEgg)?1231:1237);
			result = prime * result + ArraysHelper.hashCode(additionalSortingIndices);
			result = prime * result + ((onDelete == null)?0:onDelete.GetHashCode());
			result = prime * result + ((onExecute == null)?0:onExecute.GetHashCode());
			result = prime * result + ((onReceive == null)?0:onReceive.GetHashCode());
			result = prime * result + ((onShowDetails == null)?0:onShowDetails.GetHashCode());
			result = prime * result + ((presentation == null)?0:(presentation.IconUrl == null)?0:presentation.IconUrl.GetHashCode());
			return result;
		}
		
		/// <summary>
		/// Computes the value through the virtual doDeepHash on first use or after a reset and
		/// returns the cached value otherwise, so the extra fields of a subclass count once their
		/// setters reset the cache.
		/// </summary>
		virtual public int deepHash()
		{
			if (deepHash_Renamed_Field == System.Int32.MinValue)
			{
				deepHash_Renamed_Field = doDeepHash();
			}
			return deepHash_Renamed_Field;
		}
		
		/// <summary>
		/// Called by the setters of EventType, the actions and ClientUserEvent's
		/// TriggerDistanceMeters.
		/// </summary>
		virtual protected internal void  invalidateDeepHash()
		{
			deepHash_Renamed_Field = System.Int32.MinValue;
		}


		virtual public AContentSnippet getContentSnippet()
		{
			return contentSnippet;
		}

		/// <summary>
		/// The snippet is written by serialize and compared in Equals but is part of neither hash,
		/// so no cache reset takes place here.
		/// </summary>
		virtual public void setContentSnippet(AContentSnippet contentSnippet)
		{
			this.contentSnippet = contentSnippet;
		}
    }

}
