using System;
namespace BrineFen.dotnet.com.evrerio.me.shared.constants
{
	/// <summary>*
	/// Soap-api-host is needed - actually only in module "channelMetadata" and "channelService".
	/// 
	/// If there will be additional soap-request because of new features 
	/// or there will be additional modules - the constants could be moved to a shared file.
	/// </summary>
	public class ChannelMetaDataConstants
	{
		private ChannelMetaDataConstants()
		{
		}
		
		/// <summary>
		/// Relative path used by the channelMetadata and channelService modules.
		/// </summary>
		public const System.String SERVERPATH = "/subscription";
	}
}
