using System;

namespace com.evrerio.trax.shared.constants
{
	/// <summary>
	/// Status codes of notifications and the address of the lookup server.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// The status of a notification that reached its target.
		/// </summary>
		public const sbyte CLIENT_NOTIFICATION_DELIVERED = 0;
		
		/// <summary>
		/// Host name of the lookup server, without a scheme.
		/// </summary>
		public static System.String LookupHost
		{
			get
			{
				return lookupHost;
			}
			
			set
			{
				lookupHost = value;
			}
			
		}
		public static int LookupPort
		{
			get
			{
				return lookupPort;
			}
			
			set
			{
				lookupPort = value;
			}
			
		}
		private static System.String lookupHost;
		private static int lookupPort;
		
		/// <summary>
		/// The text for a status code: 1 and 4 are a target that is not connected, 7 and 9 a
		/// sender that is not connected.
		/// </summary>
		public static System.String getErrorString(sbyte code)
		{
			switch (code)
			{
				case CLIENT_NOTIFICATION_DELIVERED: 
					return "delivered";
				
				case 1: 
				case 4: 
					return "target not connected";
				
				case 7: 
				case 9: 
					return "sender not connected";
				
				default: 
					return "unknown error";
				
			}
		}
	}
}
