/*
 * Records that an action of an event was carried out, as client event type 6 holding a distance in
 * meters, an action type and a position in a list beside the inherited event id and subscription
 * id. Serialising writes the base data first, then this class's fields through Serialisor, then an
 * empty tail for newer versions. Reading follows the same order.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.analytics
{
	
	/// <summary>
	/// Sent when an action of an event was carried out; event type 6.
	/// </summary>
	public class ActionClientEvent:ClientEventWithEventId
	{
		virtual public short DistanceInMeters
		{
			get
			{
				return distanceInMeters;
			}
			
			set
			{
				this.distanceInMeters = value;
			}
			
		}
		virtual public sbyte ActionType
		{
			get
			{
				return actionType;
			}
			
			set
			{
				this.actionType = value;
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
				// Extends the base text, which already ends with the event id, by three
				// #-separated values, for example ...#120#2#0.
				return base.TypeSpecificInfo + "#" + distanceInMeters + "#" + actionType + "#" + posInList;
			}
			
		}
		private short distanceInMeters;
		private sbyte actionType;
		private sbyte posInList;
		
		/// <summary>
		/// Uses subscription id -1, zero distance and action type, and no event id. posInList has
		/// no constructor argument, so it stays 0 until its setter is called.
		/// </summary>
		public ActionClientEvent():this(- 1, (short) 0, (sbyte) 0, null)
		{
		}
		public ActionClientEvent(long subId, short distanceInMeters, sbyte actionType, System.String eventId):base(subId)
		{
			eventType = 6;
			this.distanceInMeters = distanceInMeters;
			this.actionType = actionType;
			this.eventId = eventId;
		}
		
		public override int GetHashCode()
		{
			int prime = 31;
			int result = base.GetHashCode();
			result = prime * result + distanceInMeters;
			result = prime * result + actionType;
			result = prime * result + posInList;
			return result;
		}
		
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (!base.Equals(obj))
				return false;
			if (GetType() != obj.GetType())
				return false;
			ActionClientEvent other = (ActionClientEvent) obj;
			return distanceInMeters == other.distanceInMeters && actionType == other.actionType && posInList == other.posInList;
		}
		
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeActionClientEvent(this);
			// Writes an empty tail that deserialize's skip call reads past. Both methods must keep
			// this same order of steps, or reading goes out of step with writing.
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readActionClientEvent(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return "ActionClientEvent (" + eventId + "," + distanceInMeters + "," + actionType + "," + posInList + ")";
		}
	}
}
