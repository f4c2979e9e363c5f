/*
 * Service state codes held as sbyte values, from 0 for off through stealth, light and vibrate to 4
 * for ring.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public struct IService_Fields
	{
		public static readonly sbyte SERVICE_STATE_OFF = 0;
		public static readonly sbyte SERVICE_STATE_STEALTH = 1;
		public static readonly sbyte SERVICE_STATE_LIGHT = 2;
		public static readonly sbyte SERVICE_STATE_VIBRATE = 3;
		public static readonly sbyte SERVICE_STATE_RING = 4;
	}
}
