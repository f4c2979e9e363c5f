/*
 * Holds the headline, description, icon link and layout of a user event and moves them through a
 * PBSerialisor, whose read and write methods fill or dump the fields. Equality and hashing cover
 * all four fields, so two instances with the same values match.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	/// <summary>
	/// The visible part of a user event: headline, description, icon and layout bits
	/// (1 picture dominated, 32 distance line). Texts default to "" so a fresh instance can be
	/// written as is.
	/// </summary>
	public class EventPresentation : PBSerialisable
	{
		/// <summary>
		/// Setters and constructors can still store null here; GetHashCode counts a null text as 0
		/// and Equals compares through object.Equals, so two nulls match.
		/// </summary>
		private string desc = "";
		private string headline = "";
		private string iconUrl = "";
		private sbyte layout;

		public virtual string Desc
		{
			get { return desc; }
			set { desc = value; }
		}

		public virtual string Headline
		{
			get { return headline; }
			set { headline = value; }
		}

		public virtual string IconUrl
		{
			get { return iconUrl; }
			set { iconUrl = value; }
		}

		public virtual sbyte Layout
		{
			get { return layout; }
			set { layout = value; }
		}

		public EventPresentation()
		{
		}

		/// <summary>
		/// iconUrl stays "" and layout stays 0 here.
		/// </summary>
		public EventPresentation(string desc, string headline)
		{
			this.desc = desc;
			this.headline = headline;
		}

		public EventPresentation(string desc, string headline, string iconUrl) : this(desc, headline)
		{
			this.iconUrl = iconUrl;
		}

		public virtual void deserialize(PBSerialisor s)
		{
			s.readEventPresentation(this);
			// Bytes that a newer version appended are skipped after the known fields; serialize
			// writes a zero length for them, so both sides stay aligned.
			s.Serialisor.skipShortLenBytesOfNewerVersion();
		}

		public virtual void serialize(PBSerialisor s)
		{
			s.writeEventPresentation(this);
			s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			result = prime * result + ((desc == null) ? 0 : desc.GetHashCode());
			result = prime * result + ((headline == null) ? 0 : headline.GetHashCode());
			result = prime * result + ((iconUrl == null) ? 0 : iconUrl.GetHashCode());
			// The sbyte layout widens to int, so a layout of 32 adds 32 and a negative layout
			// subtracts.
			result = prime * result + layout;
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || GetType() != obj.GetType())
				return false;
			EventPresentation other = (EventPresentation) obj;
			return layout == other.layout && object.Equals(desc, other.desc) && object.Equals(headline, other.headline) && object.Equals(iconUrl, other.iconUrl);
		}

		public override string ToString()
		{
			return "EventPresentation (headline=" + headline + ", desc=" + desc + ", icon=" + iconUrl + ", layout=" + layout + ")";
		}
	}
}
