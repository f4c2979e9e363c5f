using System;
using System.Globalization;
using ILocalizationHandler = global::com.evrerio.me.client_modules.shared.ILocalizationHandler;
using IStringProvider_Fields = global::com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields;
using PositionUpdate = global::com.evrerio.trax.shared.positiontrack.PositionUpdate;

namespace Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm
{
    /// <summary>
    /// Language and measuring system from the phone's regional settings.
    /// </summary>
    public class WMLocalizationHandler : ILocalizationHandler
    {
        private static ILocalizationHandler instance = new WMLocalizationHandler();

        private WMLocalizationHandler()
        {
        }

        public static ILocalizationHandler Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The key of the phone's display language, or -1 when the client has no texts in it.
        /// The position is not used.
        /// </summary>
        public virtual sbyte getLanguageKey(PositionUpdate pos)
        {
            CultureInfo c = CultureInfo.CurrentUICulture;
            switch (c.TwoLetterISOLanguageName)
            {
                case "en":
                    return (sbyte)IStringProvider_Fields.LANGUAGE_KEY_ENGLISH;
                case "de":
                    return (sbyte)IStringProvider_Fields.LANGUAGE_KEY_GERMAN;
                case "zh":
                    // Traditional characters are used in Taiwan, Hong Kong and Macao.
                    string n = c.Name;
                    if (n.IndexOf("Hant") >= 0 || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO"))
                        return (sbyte)IStringProvider_Fields.LANGUAGE_KEY_CHINESE_TRADITIONAL;
                    return -1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Whether the phone's region measures in metric units. The position is not used.
        /// </summary>
        public virtual bool useMetricSystem(PositionUpdate pos)
        {
            try
            {
                return RegionInfo.CurrentRegion.IsMetric;
            }
            catch (ArgumentException)
            {
                return true;
            }
        }
    }
}
