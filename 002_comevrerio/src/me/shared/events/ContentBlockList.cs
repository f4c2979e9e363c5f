using com.evrerio.me.shared.io;
using com.evrerio.trax.shared.util;

namespace com.evrerio.me.shared.events
{
	/// <summary>
	/// The content blocks of a user event, written as a count followed by each block.
	/// </summary>
	public class ContentBlockList : PBSerialisable
	{
		/// <summary>
		/// Empty by default so a fresh list can be written; the setter may still put null here.
		/// </summary>
		private ContentBlock[] contentBlocks = new ContentBlock[0];

		public virtual ContentBlock[] ContentBlocks
		{
			get { return contentBlocks; }
			set { contentBlocks = value; }
		}

		public ContentBlockList()
		{
		}

		/// <summary>
		/// True if at least one block has the given type, e.g. PBConstants.CONTENT_BLOCK_CHAT.
		/// </summary>
		public virtual bool contains(sbyte contentBlockType)
		{
			if (contentBlocks == null)
				return false;
			for (int i = 0; i < contentBlocks.Length; i++)
			{
				if (contentBlocks[i] != null && contentBlocks[i].ContentBlockType == contentBlockType)
					return true;
			}
			return false;
		}

		public virtual void deserialize(PBSerialisor s)
		{
			s.readContentBlockList(this);
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public virtual void serialize(PBSerialisor s)
		{
			s.writeContentBlockList(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		public override int GetHashCode()
		{
			return 31 + ArraysHelper.hashCode(contentBlocks);
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || GetType() != obj.GetType())
				return false;
			// Compared element by element, in order.
			return ArraysHelper.equals(contentBlocks, ((ContentBlockList) obj).contentBlocks);
		}

		public override string ToString()
		{
			string result = "CONTENT BLOCKS:";
			if (contentBlocks == null)
				return result;
			for (int i = 0; i < contentBlocks.Length; i++)
			{
				result += "\n    " + contentBlocks[i];
			}
			return result;
		}
	}
}
