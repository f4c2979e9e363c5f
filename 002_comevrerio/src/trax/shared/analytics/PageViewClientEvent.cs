/*
 * Page-view analytics event with type code 8 that adds a list position and a read time to the base
 * event with an event id. Equality and hashing take both fields into account, and serialization
 * runs base fields, then these fields, then an extension block.
 */
using System;
namespace com.evrerio.trax.shared.analytics
{
	
	[Serializable]
	public class PageViewClientEvent:ClientEventWithEventId
	{
		virtual public int TimeReadInMillis
		{
			get
			{
				return timeReadInMillis;
			}
			
			set
			{
				this.timeReadInMillis = value;
			}
			
		}
		virtual public sbyte PosInList
		{
			get
			{
				return posInList;
			}
			
			set
			{
				this.posInList = value;
			}
			
		}
		override public System.String TypeSpecificInfo
		{
			get
			{
				return base.TypeSpecificInfo + "#" + posInList + "#" + timeReadInMillis;
			}
			
		}
		private int timeReadInMillis;
		private sbyte posInList;

		/// <summary>
		/// Passes -1 as the sub id when none is given.
		/// </summary>
		public PageViewClientEvent():this(- 1)
		{
		}
		public PageViewClientEvent(long subId):base(subId)
		{
			eventType = 8;
		}
		
		/// <summary>
		/// Folds both fields into the base hash with factor 31; e.g. base hash 7, position 2 and
		/// 100 ms give 31*7+2=219, then 31*219+100=6889.
		/// </summary>
		public override int GetHashCode()
		{
			int prime = 31;

			int result = base.GetHashCode();
			result = prime * result + posInList;
			result = prime * result + timeReadInMillis;

			return result;
		}

		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (!base.Equals(obj))
				return false;
			// Requires an exact type match, so an instance of a subclass never equals a
			// PageViewClientEvent even when all fields match.
			if (GetType() != obj.GetType())
				return false;

			PageViewClientEvent other = (PageViewClientEvent) obj;

			if (posInList != other.posInList)
				return false;
			if (timeReadInMillis != other.timeReadInMillis)
				return false;
			return true;
		}

		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.serialize(s);
			s.writePageViewClientEvent(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			s.readPageViewClientEvent(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return "PageViewClientEvent (" + eventId + "," + posInList + "," + timeReadInMillis + ")";
		}
	}
}
