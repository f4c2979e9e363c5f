/*
 * Holds sbyte codes for screens, alert modes, alert levels and battery states; each group counts
 * from 0 on its own, so equal values in different groups mean different things.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
 public struct IPluginController_Fields {
  public static readonly sbyte SCREEN_MAIN_DECK = 0;
  public static readonly sbyte SCREEN_FLIP_LIST_SCREEN = 1;
  public static readonly sbyte SCREEN_SERVICES = 2;
  public static readonly sbyte ALERT_MODE_LIGHTS = 0;
  public static readonly sbyte ALERT_MODE_VIBRATE = 1;
  public static readonly sbyte ALERT_MODE_RING = 2;
  /// <summary>
  /// Alert levels start with NONE, so each level is one above the matching ALERT_MODE code.
  /// </summary>
  public static readonly sbyte ALERT_NONE = 0;
  public static readonly sbyte ALERT_LIGHTS = 1;
  public static readonly sbyte ALERT_VIBRATE = 2;
  public static readonly sbyte ALERT_RING = 3;

  public static readonly sbyte BATTERY_STATE_CHARGING = 0;
  public static readonly sbyte BATTERY_STATE_LOW = 1;
  public static readonly sbyte BATTERY_STATE_MEDIUM = 2;
  public static readonly sbyte BATTERY_STATE_FULL = 3;
 }
}
