using com.evrerio.me.client_modules.shared;
using com.evrerio.trax.shared.positiontrack;

namespace com.evrerio.me.client_modules.dotnet
{
	
	public class DotNetLocalizationHandler : ILocalizationHandler
	{
		private DotNetLocalizationHandler()
		{
		}
		
		/// <summary> Returns the languagekey for localizationhandlers.
		/// 
		/// </summary>
		/// <param name="pos">current position as position update
		/// @return
		/// </param>
		public virtual sbyte getLanguageKey(PositionUpdate pos)
		{
			// The position is ignored; the configured default language is always used.
			return (sbyte) DefaultOptions.LANGUAGE;
		}
		// the default static instance
		
		private static ILocalizationHandler handler;
		
		/// <summary>Returns the singleton instance of this localization handler
		/// 
		/// </summary>
		/// <returns> The singleton instance of this localization handler
		/// </returns>
		public static ILocalizationHandler Instance
		{
			get
			{
				// Lazy creation without locking; two threads calling at once may each create an
				// instance.
				if (handler == null)
				{
					DotNetLocalizationHandler l = new DotNetLocalizationHandler();
					handler = l;
					return l;
				}
				return handler;
			}
		}
		
		public virtual bool useMetricSystem(PositionUpdate pos)
		{
			// Always non-metric, whatever the position.
			return false;
		}
	}
}
