/*
 * Starts the .NET client: builds the client factory, initialises the plugin controller singleton
 * with it and a fixed coordinate, then attaches a logger, sets logging to its finest level and
 * prints a start message.
 */
#region Using Directives

using System;
using com.evrerio.me.client_modules.dotnet;
using com.evrerio.me.client_modules.shared;
using com.evrerio.trax.shared.shape;

#endregion

namespace rensarix.com.evrerio.me.client_modules.DotNet
{
 internal class EntryPoint {
    
    public static void Main(String[] args) {
    	DotNetTraXClientFactory factory = new DotNetTraXClientFactory(true);

		PushPluginController.instance().init(factory,new Coord(48,11),null,null);
		Logger a = new Logger();
    
		PushPluginController.instance().Logger = a;
 
		global::com.evrerio.trax.shared.io.logging.TraXLog.setLoglevel(global::com.evrerio.trax.shared.io.logging.TraXLog.LOG_LEVEL_FINEST);
		System.Console.WriteLine("running");
    }
 }
}
