/*
 * Describes one scripted event for a push-core simulation: an event type code from the constants
 * below, the time at which it should occur, and an optional payload whose expected class depends
 * on the type. The properties expose only getters, so an event cannot change once built. ToString
 * renders a one-line log text of the form "(time) description".
 */
namespace com.evrerio.me.client_modules.push_core_simulator
{
	
	using StringBuilder = System.Text.StringBuilder;
	using UserEvent = com.evrerio.me.shared.events.UserEvent;
	using IService = com.evrerio.me.client_modules.shared.gui.IService;
	using PersonalServices = com.evrerio.trax.shared.content.personal.PersonalServices;
	
	public class SimulatedEvent
	{
		
		/// <summary>
		/// Returns the constructor's when argument unchanged; this class neither checks nor
		/// converts it.
		/// </summary>
		virtual public int OccuranceTime
		{
			get
			{
				return occurenceTime;
			}
			
		}
		
		/// <summary>
		/// ToString casts this payload to UserEvent for NEW_PUSH_EVENT and REMOVE_PUSH_EVENT, to
		/// PersonalServices for NEW_SERVICE_LIST and to IService for NEW_SERVICE. Those types
		/// therefore need a non-null payload of that class.
		/// </summary>
		virtual public System.Object AdditionalData
		{
			get
			{
				return additionalData;
			}
			
		}
		virtual public sbyte EventType
		{
			get
			{
				return eventType;
			}
			
		}
		/// <summary>
		/// Event type codes. UNDEFINED is also the field default, though both constructors
		/// overwrite it with the given type.
		/// </summary>
		public const sbyte UNDEFINED = - 1;
		public const sbyte STATUS_CONNECT = 0;
		public const sbyte STATUS_DISCONNECT = 1;
		public const sbyte STATUS_POSITIONED = 2;
		public const sbyte STATUS_POSITION_LOST = 3;
		public const sbyte START_POSITION_UPDATES = 4;
		public const sbyte STOP_POSITION_UPDATES = 5;
		public const sbyte NEW_PUSH_EVENT = 6;
		public const sbyte REMOVE_PUSH_EVENT = 7;
		public const sbyte NEW_SERVICE_LIST = 8;
		public const sbyte STATUS_CLIENT_ACTIVATED = 9;
		public const sbyte STATUS_CLIENT_DEACTIVATED = 10;
		public const sbyte STATUS_ROAMING_ACTIVE = 11;
		public const sbyte STATUS_ROAMING_INACTIVE = 12;
		public const sbyte STATUS_UPDATE_AVAILABLE = 13;
		public const sbyte NEW_SERVICE = 14;
		public const sbyte REPLACE_EVENTS = 15;
		public const sbyte INCOMING_CHAT_MESSAGE = 16;
		public const sbyte STATUS_SHOW_QUICKTIP = 17;
		public const sbyte STATUS_HIDE_QUICKTIP = 18;
		public const sbyte STATUS_BUSY_STATE_CHANGED = 19;
		public const sbyte STATUS_BUSY_STRING_CHANGED = 20;
		
		private int occurenceTime;
		private System.Object additionalData;
		private sbyte eventType = UNDEFINED;
		
		/// <summary>
		/// Builds an event without a payload, so it suits only types whose ToString text does not
		/// read AdditionalData.
		/// </summary>
		public SimulatedEvent(sbyte type, int when):this(type, when, null)
		{
		}
		
		public SimulatedEvent(sbyte type, int when, System.Object optionalData)
		{
			eventType = type;
			this.occurenceTime = when;
			this.additionalData = optionalData;
		}
		
		
		public  override System.String ToString()
		{
			StringBuilder out_Renamed = new StringBuilder("(");
			out_Renamed.Append(occurenceTime);
			out_Renamed.Append(") ");
			
			// Codes from STATUS_SHOW_QUICKTIP to STATUS_BUSY_STRING_CHANGED, and any value outside
			// the constants, match no case. For those the result is only the time prefix, e.g.
			// "(500) ".
			switch (eventType)
			{
				
				case UNDEFINED: 
					out_Renamed.Append("UNKNOWN type.");
					break;
				
				case STATUS_CONNECT: 
					out_Renamed.Append("Connect now");
					break;
				
				case STATUS_DISCONNECT: 
					out_Renamed.Append("Disconnect now");
					break;
				
				case STATUS_POSITIONED: 
					out_Renamed.Append("Positioned now");
					break;
				
				case STATUS_POSITION_LOST: 
					out_Renamed.Append("Position lost");
					break;
				
				case START_POSITION_UPDATES: 
					out_Renamed.Append("Starting positioning");
					break;
				
				case STOP_POSITION_UPDATES: 
					out_Renamed.Append("Stopping positioning");
					break;
				
				case NEW_PUSH_EVENT: 
					out_Renamed.Append("New PushEvent: ");
					out_Renamed.Append(((UserEvent) additionalData).getId());
					break;
				
				case REMOVE_PUSH_EVENT: 
					out_Renamed.Append("Remove PushEvent: ");
					out_Renamed.Append(((UserEvent) additionalData).getId());
					break;
				
				case NEW_SERVICE_LIST: 
					out_Renamed.Append("New service-list with ");
					// Example: a PersonalServices holding three services, at time t, gives "(t)
					// New service-list with 3 services.".
					out_Renamed.Append(((PersonalServices) additionalData).Services.Length);
					out_Renamed.Append(" services.");
					break;
				
				case STATUS_CLIENT_ACTIVATED: 
					out_Renamed.Append("Client activated");
					break;
				
				case STATUS_CLIENT_DEACTIVATED: 
					out_Renamed.Append("Client deactivated");
					break;
				
				case STATUS_ROAMING_ACTIVE: 
					out_Renamed.Append("Roaming active");
					break;
				
				case STATUS_ROAMING_INACTIVE: 
					out_Renamed.Append("Roaming inactive");
					break;
				
				case STATUS_UPDATE_AVAILABLE: 
					out_Renamed.Append("Update available");
					break;
				
				case NEW_SERVICE: 
					out_Renamed.Append("New service: ");
					out_Renamed.Append(((IService) additionalData).getName());
					break;
				
				case REPLACE_EVENTS: 
					out_Renamed.Append("Replace events");
					break;
				
				case INCOMING_CHAT_MESSAGE: 
					out_Renamed.Append("Incoming chat-message.");
					break;
			}
			
			return out_Renamed.ToString();
		}
	}
}
