using System;
namespace BrineFen.dotnet.com.evrerio.me.shared.constants
{
	public class ClientMetaDataConstants
	{
		private ClientMetaDataConstants()
		{
		}
		
		/// <summary>
		/// url to load Client MetaData from (serviceManager-Service)
		/// </summary>
		public const System.String SERVERPATH_SERVLET_META_DATA = "/json/metadata";
		
		
		/// <summary>
		/// Key for entry in JSON-created a Map which replaces old channel ids with new channel ids
		/// </summary>
		public const System.String JSON_REPLACEMENT_LIST = "replaceList";
	}
}
