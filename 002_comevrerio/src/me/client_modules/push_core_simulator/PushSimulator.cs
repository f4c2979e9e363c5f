namespace com.evrerio.me.client_modules.push_core_simulator
{
	/// <summary>
	/// Names for the simulated event kinds used by PushDefaultSimulations. Each is the
	/// SimulatedEvent code whose handler in PushCoreSimulator does the named step.
	/// </summary>
	public class PushSimulator
	{
		/// <summary>Positioned; the sbyte[] payload lists the position sources, its first entry is the primary one.</summary>
		public const sbyte SET_CLIENT_POSITION = SimulatedEvent.STATUS_POSITIONED;
		/// <summary>The state a client reaches after init: connected to TraX.</summary>
		public const sbyte SET_AFTER_INIT = SimulatedEvent.STATUS_CONNECT;
		/// <summary>Starts the simulated position fixes the map needs at start-up.</summary>
		public const sbyte CHECK_MAP_START_UP = SimulatedEvent.START_POSITION_UPDATES;
		/// <summary>Reports positioned again without a payload (source 2), so the controller reacts to the new status.</summary>
		public const sbyte REACT_CLIENT_POSITION_UPDATED = SimulatedEvent.STATUS_POSITIONED;
		/// <summary>Posts the PushEvent payload to its service.</summary>
		public const sbyte SIMULATE_PUSH = SimulatedEvent.NEW_PUSH_EVENT;
		/// <summary>Answers the PushEvent payload's chat action with an incoming chat message.</summary>
		public const sbyte SIMULATE_EXECUTE = SimulatedEvent.INCOMING_CHAT_MESSAGE;
		/// <summary>Removes the PushEvent payload from its service.</summary>
		public const sbyte SIMULATE_EXECUTE_ALT = SimulatedEvent.REMOVE_PUSH_EVENT;
		/// <summary>Injects the Service payload.</summary>
		public const sbyte SIMULATE_ADD_SERVICE = SimulatedEvent.NEW_SERVICE;
		/// <summary>Delivers the PersonalServices payload as the server's service list.</summary>
		public const sbyte SIMULATE_SERVICE_RESPONSE = SimulatedEvent.NEW_SERVICE_LIST;
	}
}
