/*
 * Serialisable item identified only by a string id. Equals requires the exact same runtime type
 * and id, and the hash uses the id alone. Serialization writes the id, then a zero-length marker
 * that deserialize skips.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.saps
{
	public class Item : Serialisable
	{
		private System.String itemId;

		public Item(System.String itemId)
		{
			this.itemId = itemId;
		}

        public virtual string getId()
        {
            return itemId;
        }

        public virtual void setId(System.String id)
        {
            itemId = id;
        }
		
		public Item()
		{

		}

		public virtual void deserialize(Serialisor s)
		{
			s.readItem(this);
			s.skipShortLenBytesOfNewerVersion();
		}


		public virtual void serialize(Serialisor s)
		{
			s.writeItem(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			// A null id hashes to 31; otherwise the result is 31 plus the string's hash.
			result = prime * result + ((itemId == null)?0:itemId.GetHashCode());
			return result;
		}

		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (obj == null)
				return false;
			if (GetType() != obj.GetType())
				return false;
			Item other = (Item) obj;
			if (itemId == null)
			{
				if (other.itemId != null)
					return false;
			}
			else if (!itemId.Equals(other.itemId))
				return false;
			return true;
		}
	}
}
