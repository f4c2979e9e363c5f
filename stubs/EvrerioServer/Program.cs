// Stand-in backend: console start of the stand-in for the service's middleware HTTP server and
// its TraX lookup/tracking server, for local runs and tests.
using System;
using System.IO;
using System.Threading;

namespace EvrerioServer
{
	public static class Program
	{
		/// <summary>
		/// Options: --http PORT (80), --tracking PORT (31005), --host HOST advertised in the lookup
		/// answer (127.0.0.1), --data FILE (services.txt beside the program).
		/// </summary>
		public static int Main(string[] args)
		{
			int httpPort = 80, trackingPort = com.evrerio.me.client_modules.shared.DefaultOptions.LOOKUP_PORT;
			string host = "127.0.0.1", dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services.txt");
			for (int i = 0; i < args.Length; i += 2)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (value == null ? "" : args[i])
				{
					case "--http": httpPort = int.Parse(value); break;
					case "--tracking": trackingPort = int.Parse(value); break;
					case "--host": host = value; break;
					case "--data": dataFile = value; break;
					default:
						Console.Error.WriteLine("usage: EvrerioServer [--http PORT] [--tracking PORT] [--host HOST] [--data FILE]");
						return 2;
				}
			}
			Server server = new Server(dataFile, httpPort, trackingPort, host);
			server.Start();
			Console.WriteLine("EvrerioServer: HTTP on port " + httpPort + ", lookup/tracking on 127.0.0.1:" + server.TrackingPort + ", data " + dataFile);
			foreach (ServiceData.Service s in server.Data.Services)
				Console.WriteLine("  service " + s.Id + " " + s.Name + ": " + s.Events.Count + " events");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
