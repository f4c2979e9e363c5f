/*
 * A content block that carries one description string and reports CONTENT_BLOCK_TEXT_DOMINATED as
 * its type code. Serialization passes the field work to PBSerialisor and then handles a
 * short-length trailer reserved for bytes added by newer versions. Equality and hashing depend
 * only on the description and on the exact runtime type.
 */
using System;

using PBSerialisor = com.evrerio.me.shared.io.PBSerialisor;

namespace com.evrerio.me.shared.events
{

    /// <summary> A ContentBlock with a short descriptive text field
    /// 
    /// </summary>
    /// <seealso cref="ContentBlock">
    /// </seealso>
    public class TextDominatedContentBlock:ContentBlock
    {
        private string description;

        public override sbyte ContentBlockType
        {
            get
            {
                return com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_TEXT_DOMINATED;
            }
        }

        public TextDominatedContentBlock()
        { }

        public TextDominatedContentBlock(string description)
        {
            this.description = description;
        }

        public virtual string getDescription()
        {
            return description;
        }

        public virtual void setDescription(string description)
        {
            this.description = description;
        }

        /// <summary>
        /// Must mirror serialize: the fields come first, and then any short-length block a newer
        /// writer appended is skipped, so the next object starts at the right byte.
        /// </summary>
        public override void deserialize(PBSerialisor s)
        {
            s.readTextDominatedContentBlock(this);

            s.Serialisor.skipShortLenBytesOfNewerVersion();
        }

        /// <summary>
        /// Writes an empty short-length trailer after the fields, which
        /// skipShortLenBytesOfNewerVersion consumes on the reading side.
        /// </summary>
        public override void serialize(PBSerialisor s)
        {
            s.writeTextDominatedContentBlock(this);

            s.Serialisor.writeZeroShortLenBytesForNewerVersion();
        }

        public override void v1SkipAware()
        {
            // do nothing
        }

        public override int GetHashCode()
        {
            int prime = 31;
            int result = 1;
            // A null description hashes as 0, so such a block gets 31 * 1 + 0 = 31.
            result = prime * result + ((description == null)?0:description.GetHashCode());
            return result;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            // The exact type check means a subclass instance never equals a plain
            // TextDominatedContentBlock, even with the same description.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            TextDominatedContentBlock other = (TextDominatedContentBlock) obj;
            if (description == null)
            {
                if (other.description != null)
                {
                    return false;
                }
            }
            else
            if (!description.Equals(other.description))
            {
                return false;
            }
            return true;
        }
    }
}
