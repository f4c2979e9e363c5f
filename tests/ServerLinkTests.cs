/*
 * Runs a TraXClient built by DotNetTraXClientFactory against a server started on loopback for each
 * test. The base class picks a free HTTP port, starts the server and points Constants.LookupHost
 * and LookupPort at its tracking port. On Dispose it shuts down every client made through connect,
 * then stops the server. Each test fetches fresh credentials over HTTP, connects, and polls
 * listener fields that client threads write. The cases are a login that receives the dashboard and
 * a required personal service, a refused wrong password, and reconnection after the server drops
 * every connection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.evrerio.me.client_modules.dotnet;
using com.evrerio.trax.client;
using com.evrerio.trax.client.content;
using com.evrerio.trax.client.saps;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.constants;
using Xunit;

/// <summary>A stand-in server of the test's own on free loopback ports; the test's TraXClients end with it.</summary>
public abstract class LoopbackServerTest : IDisposable
{
	protected EvrerioServer.Server server;
	/// <summary>
	/// The field initializer runs before the constructor body, so the port is known when the server
	/// is built.
	/// </summary>
	protected int httpPort = freePort();
	protected List<TraXClient> clients = new List<TraXClient>();

	private static int freePort()
	{
		// Binding to port 0 makes the OS choose a free port. The listener is stopped straight away
		// so the server can bind that port.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint) l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	protected LoopbackServerTest()
	{
		server = new EvrerioServer.Server(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services.txt"), httpPort, 0, "127.0.0.1");
		server.Start();
		// These static settings decide where every client created afterwards looks up the server.
		Constants.LookupHost = "127.0.0.1";
		Constants.LookupPort = server.TrackingPort;
	}

	public void Dispose()
	{
		// Clients are shut down before the server stops.
		foreach (TraXClient tc in clients)
			tc.shutdown(false);
		server.Stop();
	}

	/// <summary>A new user from the credentials endpoint: user name and password.</summary>
	internal string[] credentials()
	{
		string reply = new WebClient().DownloadString("http://127.0.0.1:" + httpPort + "/client/createCredentials?clientVersion=51&branding=evrerio&latitude=48.2&longitude=16.37");
		// Splitting on both CR and LF and dropping empty entries yields two entries, user name
		// then password, for either line ending.
		return reply.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}
}

/// <summary>A TraXClient as the app builds it, against the stand-in server on loopback.</summary>
public class ServerLinkTests : LoopbackServerTest
{
	internal static bool waitFor(Func<bool> condition)
	{
		// Tries up to 400 times with 25 ms sleeps, about 10 s, and stops early once the condition
		// holds. The final call gives the condition's state at the end.
		for (int i = 0; i < 400 && !condition(); i++)
			Thread.Sleep(25);
		return condition();
	}

	private class Status : TraXStatusListener
	{
		/// <summary>
		/// These fields are volatile because status changes arrive on client threads while the test
		/// reads them.
		/// </summary>
		public volatile bool connected, authenticationError;
		public int connects;
		public void traXStatusChanged(TraXStatus s)
		{
			// Only a change from disconnected to connected is counted, so repeated connected
			// statuses leave the count alone. A reconnect after a drop brings it to 2.
			if (s.Connected && !connected)
				Interlocked.Increment(ref connects);
			connected = s.Connected;
			authenticationError = s.AuthenticationError;
		}
	}

	/// <summary>
	/// Returns 0 for every last-known transaction ID. Records the manager it is given, the latest
	/// dashboard and each personal-service update.
	/// </summary>
	private class Content : IContentDeliveryClient
	{
		public IContentDeliveryManager manager;
		public DashboardTransaction dashboard;
		public List<PersonalServiceTransaction> services = new List<PersonalServiceTransaction>();
		public ChannelItem[] CurrentMetaChannel { get { return new ChannelItem[0]; } }
		public int LastKnownDashboardTransactionId { get { return 0; } }
		public int LastKnownMetaChannelTransactionId { get { return 0; } }
		public void contentDeliveryManagerUpAndRunning(IContentDeliveryManager m) { manager = m; }
		public int getLastKnownChannelTransactionId(int channelId) { return 0; }
		public int getLastKnownGeographicChannelTransactionId(int channelId, int cellId) { return 0; }
		public int getLastKnownPersonalServiceTransactionId(long serviceId) { return 0; }
		public int getLastPersonalServiceSourceOfSynchId(long serviceId) { return 0; }
		public void handleDashboardUpdate(DashboardTransaction update) { dashboard = update; }
		public void handleMetaChannelUpdate(ChannelTransaction update) { }
		public void handleChannelUpdate(ChannelTransaction update) { }
		public void handleGeographicChannelUpdate(GeographicChannelTransaction update) { }
		/// <summary>
		/// Locked because updates arrive on a client thread while the test searches the list.
		/// </summary>
		public void handlePersonalServiceUpdate(PersonalServiceTransaction update) { lock (services) services.Add(update); }
		public void resetDashboardAndAllChannels() { }
		public void dashboardAndMetaChannelSynchronized() { }
		public void prepareForSynchingPersonalServices(long[] serviceIds) { }
		public void personalServicesSynched() { }
		public void relevantCellIdsOfGeographicChannelChanged(int channelId, int[] cellIds) { }
		public void deleteChannelItemsNotUpdatedSince(int channelId, int transactionId) { }
	}

	private TraXClient connect(string user, string password, Status status, Content content)
	{
		TraXClient tc = new DotNetTraXClientFactory(false).createTraXClient();
		// The client is registered before connecting, so Dispose shuts it down even when an
		// assertion fails.
		clients.Add(tc);
		tc.StatusListener = status;
		tc.setUser("evrerio-me", user);
		if (content != null)
			tc.ContentDeliveryClient = content;
		// The status listener and content client are attached before connecting, so early statuses
		// and updates reach them.
		tc.ConnectionControl.startConnecting(new ConnectionParameters(password));
		return tc;
	}

	[Fact]
	public void ClientLogsInAndReceivesDashboardAndRequiredService()
	{
		string[] user = credentials();
		Assert.Equal(2, user.Length);
		Status status = new Status();
		Content content = new Content();
		TraXClient tc = connect(user[0], user[1], status, content);
		Assert.True(waitFor(() => status.connected));
		Assert.False(status.authenticationError);
		Assert.True(waitFor(() => content.dashboard != null && content.manager != null));

		tc.PositioningControl.Priorities = new sbyte[] { 3 };
		tc.PositioningControl.startPositioning();
		tc.PositioningControl.setManualWGS84Position(48.2, 16.37, 0);
		// Service 1001 is requested with priority 2. The expected delta length of 2 comes from the
		// services.txt file the server loads.
		content.manager.setRequiredPersonalServices(new long[] { 1001 }, new sbyte[] { 2 });
		Assert.True(waitFor(() => { lock (content.services) return content.services.Exists(s => s.ServiceId == 1001); }));
		lock (content.services)
			Assert.Equal(2, content.services.Find(s => s.ServiceId == 1001).Delta.Length);
	}

	[Fact]
	public void WrongPasswordIsRefused()
	{
		string[] user = credentials();
		Status status = new Status();
		// Appending one character makes the password wrong. The listener must report an
		// authentication error and never a connection.
		connect(user[0], user[1] + "x", status, null);
		Assert.True(waitFor(() => status.authenticationError));
		Assert.False(status.connected);
	}

	[Fact]
	public void ConnectionComesBackAfterTheServerDropsIt()
	{
		string[] user = credentials();
		Status status = new Status();
		connect(user[0], user[1], status, null);
		Assert.True(waitFor(() => status.connected));
		// DropAll is called on the server side. Waiting for at least two connects and a connected
		// status confirms that the client reconnected by itself.
		server.DropAll();
		Assert.True(waitFor(() => status.connects >= 2 && status.connected));
	}
}
