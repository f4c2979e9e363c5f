using sys = System;
namespace com.evrerio.me.client_modules.shared.gui
{
public struct IChatMessage_Fields
{
    /// <summary>
    /// Status codes: 0 incoming, 1 and 2 outgoing states, 3 to 5 send failures.
    /// </summary>
    public static readonly sbyte MESSAGE_FROM_REMOTE = (sbyte) (0);
    public static readonly sbyte MESSAGE_SENT = (sbyte) (1);
    public static readonly sbyte MESSAGE_UNSENT_YET = (sbyte) (2);
    public static readonly sbyte MESSAGE_SEND_FAILED_UNSPECIFIED = (sbyte) (3);
    
    /// <summary>
	/// The target is not up to date, because he does not get notifications of your location updates
	/// </summary>
	public static readonly sbyte MESSAGE_SEND_FAILED_SENDER_NOT_CONNECTED = (sbyte) (4);
	
	/// <summary>
	/// The target is offline or not reachable compar your current scenario
	/// </summary>
    public static readonly sbyte MESSAGE_SEND_FAILED_TARGET_NOT_CONNECTED = (sbyte) (5);
}
}
