/*
 * The core content entity: an int id plus a FieldList of updated fields. Identity rests on the id
 * alone: Equals and GetHashCode both use it, while fieldsEqual compares the field lists
 * separately. Serialisation writes the item through Serialisor and then an empty short-length
 * block; reading skips any such block, so older readers can step over data added by newer writers.
 */
using System;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.fields;

namespace com.evrerio.trax.shared.content
{
    /// <summary> data entity representing a delivery target ("channel") entry plus optional revision or update.<br>
    /// The central content transport entity in TraX.
    /// </summary>
    public class ChannelItem : com.evrerio.trax.shared.io.Serialisable
    {
        virtual public int Id
        {
            get
            {
                return id;
            }
            set { this.id = value; }
        }

        virtual public com.evrerio.trax.shared.fields.FieldList UpdatedFields
        {
            get
            {
                return updatedFields;
            }
            set
            {
                this.updatedFields = value;
            }
        }

        protected internal int id;
        protected internal com.evrerio.trax.shared.fields.FieldList updatedFields;

        /// <summary>
        /// The given list is stored as is and may be null, unlike the parameterless constructor,
        /// which supplies an empty FieldList.
        /// </summary>
        public ChannelItem(int id, com.evrerio.trax.shared.fields.FieldList updatedFields)
        {
            this.id = id;
            this.updatedFields = updatedFields;
        }

        public ChannelItem()
        {
            updatedFields = new FieldList();
        }

        public virtual void deserialize(Serialisor s)
        {
            s.readChannelItem(this);
            s.skipShortLenBytesOfNewerVersion();
        }

        public virtual void serialize(Serialisor s)
        {
            s.writeChannelItem(this);
            s.writeZeroShortLenBytesForNewerVersion();
        }

        public virtual void v1SkipAware()
        {
            /* no backwards compatibility fields in first version */
        }

        /// <summary>
        /// The other item must be non-null, and updatedFields must be set, or the call throws; ids
        /// are ignored here.
        /// </summary>
        public virtual bool fieldsEqual(ChannelItem other)
        {
            if (!updatedFields.Equals(other.UpdatedFields))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches Equals: two items with id 7 hash alike whatever their fields are.
        /// </summary>
        public override int GetHashCode()
        {
            return id;
        }

        /// <summary>
        /// Any subclass instance, such as a VersionedChannelItem, equals a plain ChannelItem with
        /// the same id.
        /// </summary>
        public override bool Equals(System.Object arg0)
        {
            if (arg0 is ChannelItem)
            {
                ChannelItem casted = (ChannelItem)arg0;
                return id == casted.Id;
            }
            else
            {
                return false;
            }
        }

        public override System.String ToString()
        {
            return new System.Text.StringBuilder().Append("ChannelItem, id ")
                .Append(id).Append(". ")
                .Append(updatedFields)

                .ToString();
        }

    }
}
