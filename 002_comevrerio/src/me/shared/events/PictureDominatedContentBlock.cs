/*
 * Content block holding a description and an icon URL, with its reading and writing delegated to
 * PBSerialisor and value equality over both strings.
 */
namespace com.evrerio.me.shared.events
{
	using System;
	using com.evrerio.me.shared.io;

	public class PictureDominatedContentBlock : ContentBlock
	{
		public override sbyte ContentBlockType
		{
			get
			{
				return com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_PICTURE_DOMINATED;
			}
		}

		private string description;

		private string iconUrl;



		public PictureDominatedContentBlock()
		{
		}

		public PictureDominatedContentBlock(string description, string iconUrl)
		{
			this.description = description;
			this.iconUrl = iconUrl;
		}

		public virtual string getDescription()
		{
			return description;
		}

		public virtual void setDescription(string description)
		{
			this.description = description;
		}

		public virtual string getIconUrl()
		{
			return iconUrl;
		}

		public virtual void setIconUrl(string iconUrl)
		{
			this.iconUrl = iconUrl;
		}

		public override void deserialize(PBSerialisor s)
		{
			// Reads the fields, then skips the trailing length-prefixed bytes; serialize writes
			// the matching zero-length marker after its fields, so the two methods must keep the
			// same order.
			s.readPictureDominatedContentBlock(this);
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public override void serialize(PBSerialisor s)
		{
			s.writePictureDominatedContentBlock(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			// Combines both hashes with the factor 31, a null field counting as 0; when both
			// fields are null the result is 31 * (31 * 1 + 0) + 0 = 961.
			result = prime * result + ((description == null) ? 0 : description.GetHashCode());
			result = prime * result + ((iconUrl == null) ? 0 : iconUrl.GetHashCode());
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null)
				return false;
			// Requires exactly the same runtime type, so a subclass instance never equals this
			// class; a null field matches only a null field, which keeps Equals consistent with
			// GetHashCode.
			if (GetType() != obj.GetType())
				return false;
			PictureDominatedContentBlock other = (PictureDominatedContentBlock) obj;
			if (description == null)
			{
				if (other.description != null)
					return false;
			}
			else if (!description.Equals(other.description))
				return false;
			if (iconUrl == null)
			{
				if (other.iconUrl != null)
					return false;
			}
			else if (!iconUrl.Equals(other.iconUrl))
				return false;
			return true;
		}
	}
}
