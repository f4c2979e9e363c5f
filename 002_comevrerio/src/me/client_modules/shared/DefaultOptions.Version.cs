/*
 * Static text fields for the product name, device type and GUI build number; any code may reassign
 * them.
 */
using System;

using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.client.dotnet;

namespace com.evrerio.me.client_modules.shared
{
	public partial class DefaultOptions
	{
		public static String EVRERIO_VERSION = "Evrerio 2.0";
		public static String DEVICE_TYPE = "dotNet";
	
		public static String BUILD_NUMBER_GUI = "3.7";

	}
}
