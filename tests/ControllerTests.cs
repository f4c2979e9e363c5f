/*
 * Tests the push plugin controller end to end. Each test body runs in a new application domain
 * through Isolated.Run, takes the controller singleton there, attaches a Recorder as its listener
 * and then drives it with init or fakeInit. ControllerTests shares one StandInServer fixture
 * across its tests. Each test gets a storage folder through the domain's "storage" data slot,
 * which start reads before init. Results arrive on the controller's own threads, so the tests poll
 * with ServerLinkTests.waitFor and the Recorder locks itself around its lists. Every test calls
 * shutDown before its domain is unloaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using com.evrerio.me.client_modules.push_core_simulator;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using Xunit;

/// <summary>
/// The controller is a process-wide singleton, so each test runs it in an application domain of
/// its own; unloading the domain ends the threads it leaves.
/// </summary>
public static class Isolated
{
	/// <summary>
	/// Runner derives from MarshalByRefObject, so the caller holds only a proxy to it and run
	/// executes the delegate inside the new domain.
	/// </summary>
	private class Runner : MarshalByRefObject
	{
		public string run(CrossAppDomainDelegate test)
		{
			try
			{
				test();
				return null;
			}
			catch (Exception e)
			{
				// Only the exception's text crosses back to the calling domain; a null return
				// means the test body finished without throwing.
				return e.ToString();
			}
		}
	}

	/// <summary>Runs test in a new domain; storage, if given, is the folder its controller stores in.</summary>
	public static void Run(CrossAppDomainDelegate test, string storage = null)
	{
		// The new domain reuses the current setup information, so it resolves the test assembly
		// and its dependencies from the same base directory.
		AppDomain domain = AppDomain.CreateDomain("controller", null, AppDomain.CurrentDomain.SetupInformation);
		// Storage may be null; start then passes null on as the storage handler's CustomPath.
		domain.SetData("storage", storage);
		try
		{
			// This loads the test assembly into the new domain and builds the Runner there.
			Runner runner = (Runner) domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
			// A failure text is rethrown here as a plain Exception, so xUnit reports the inner
			// test's stack trace as this test's failure.
			string failure = runner.run(test);
			if (failure != null)
				throw new Exception(failure);
		}
		finally
		{
			// The domain is unloaded in finally, so a failing test does not leave its controller
			// running into the next test.
			AppDomain.Unload(domain);
		}
	}
}

/// <summary>Records what the controller tells its listeners.</summary>
public class Recorder : IServiceListener, IEventListener, IPluginStatusListener, ILogger
{
	/// <summary>
	/// The lists are filled from the controller's threads and read by the test, so every access
	/// locks the Recorder itself.
	/// </summary>
	public List<IService> services = new List<IService>();
	public List<IPushEvent> events = new List<IPushEvent>();
	public List<IPushEvent> changed = new List<IPushEvent>();
	public List<IPushEvent> removed = new List<IPushEvent>();
	/// <summary>
	/// Volatile because the controller writes the latest status from its own thread while the test
	/// reads it.
	/// </summary>
	public volatile IPluginStatus status;
	public void handleNewService(IService s) { lock (this) services.Add(s); }
	public void handleServiceDeleted(IService s) { }
	public void handleServiceChanged(IService s) { }
	public void handleNewEvent(IPushEvent e, IService s) { lock (this) events.Add(e); }
	public void handleEventRemoved(IPushEvent e, IService s) { lock (this) removed.Add(e); }
	public void handleEventChanged(IPushEvent e, IService s) { lock (this) changed.Add(e); }
	/// <summary>
	/// Bulk changes feed the same lists as single removals and additions, so waitForEvent and the
	/// removal checks see events however they arrived; null arrays are skipped.
	/// </summary>
	public void handleBulkEventChange(IService s, IPushEvent[] gone, IPushEvent[] added)
	{
		lock (this)
		{
			if (gone != null) removed.AddRange(gone);
			if (added != null) events.AddRange(added);
		}
	}
	public void receiveStatusUpdate(IPluginStatus s) { status = s; }
	public void log(sbyte level, string message) { }

	/// <summary>
	/// The null second argument to addEventListener is passed as it stands; the Recorder is
	/// registered for services, events and plugin status.
	/// </summary>
	public static Recorder listenTo(IPluginController ppc)
	{
		Recorder r = new Recorder();
		ppc.addServiceListener(r);
		ppc.addEventListener(r, null);
		ppc.addPluginStatusListener(r);
		return r;
	}

	/// <summary>
	/// Polls the recorded events under the lock until one matches. If none ever matches, found
	/// stays null, which is why callers assert NotNull on the result.
	/// </summary>
	public IPushEvent waitForEvent(Predicate<IPushEvent> which)
	{
		IPushEvent found = null;
		ServerLinkTests.waitFor(() => { lock (this) return (found = events.Find(which)) != null; });
		return found;
	}
}

/// <summary>
/// Runs the controller in fake mode with the default simulator configuration in place of a server
/// connection.
/// </summary>
public class FakeModeTests
{
	/// <summary>
	/// Every picture the controller asks for is the same blank 4 by 4 bitmap.
	/// </summary>
	internal class Pack : IPackagePictureProvider
	{
		private object blank = new Bitmap(4, 4);
		public object LoadingPicture { get { return blank; } }
		public object LoadingMapPicture { get { return blank; } }
		public object ServiceIconLoadingPicture { get { return blank; } }
		public object LoadingFailedPicture { get { return blank; } }
		public object getPicture(string url) { return blank; }
	}

	[Fact]
	public void DefaultSimulationDeliversServicesEventsAndChatReplies()
	{
		Isolated.Run(() =>
		{
			PushPluginController ppc = (PushPluginController) PushPluginController.instance();
			Recorder r = Recorder.listenTo(ppc);
			ppc.fakeInit(PushDefaultSimulations.getSimulatorConfig(PushDefaultSimulations.DEFAULT, ppc), new object[0], new Pack());
			Assert.Contains(ppc.ServicesCopy, s => s.getName() == "evrerio");
			// The default simulation is expected to push an event with the ID "fakeID1".
			IPushEvent pushed = r.waitForEvent(e => e.ID == "fakeID1");
			Assert.NotNull(pushed);
			ppc.sendChatMessage(pushed, "hello");
			// At least two chat messages are awaited: the one sent here at index 0 and a reply
			// after it.
			Assert.True(ServerLinkTests.waitFor(() => pushed.PreviousChatMessages.Count >= 2));
			Assert.Equal("hello", ((IChatMessage) pushed.PreviousChatMessages[0]).getMessage());
			// a replace run that changes the event makes it new again
			DateTime end = DateTime.Now.AddDays(1);
			// The replacement keeps the pushed event's ID but has a new presentation, ends a day
			// from now and is anchored at the controller's latest position.
			ClientUserEvent changed = new ClientUserEvent(pushed.ID, false, new NoAction(), new NoAction(), new NoAction(), new NoAction(), ref end, new EventPresentation("changed", "changed"), new PointAnchor(ppc.LatestPosition));
			// The service is found by reference identity of the pushed event among its events, and
			// its whole event list is replaced with the changed one.
			ppc.replaceEvents(Array.Find(ppc.ServicesCopy, s => Array.IndexOf(s.Events, pushed) >= 0).getID(), new ClientUserEvent[] { changed });
			// The same event object is checked, so its reception date must have been reset to
			// about now by the replace.
			Assert.InRange(pushed.getReceptionDate(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
			ppc.shutDown();
		});
	}
}

/// <summary>The stand-in server on the ports and host names the controller names (.ci/run writes the hosts lines).</summary>
public class StandInServer : IDisposable
{
	/// <summary>
	/// The server reads services.txt from the test binaries' folder and listens on port 80 and the
	/// lookup port at the loopback address.
	/// </summary>
	public EvrerioServer.Server server = new EvrerioServer.Server(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services.txt"), 80, DefaultOptions.LOOKUP_PORT, "127.0.0.1");
	public StandInServer() { server.Start(); }
	public void Dispose() { server.Stop(); }
}

/// <summary>The controller started as EntryPoint starts it, against the stand-in server.</summary>
public class ControllerTests : IClassFixture<StandInServer>
{
	/// <summary>
	/// Each call makes a new folder, named from a GUID in "N" form (32 hex digits), so runs never
	/// share stored state unless a test reuses the path.
	/// </summary>
	private static string freshStorage()
	{
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "controller-" + Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>In the test's domain: the controller, started as EntryPoint does, and its recorder.</summary>
	internal static PushPluginController start(out Recorder r)
	{
		// The default start uses the desktop client factory with true passed as its only argument.
		return start(out r, new com.evrerio.me.client_modules.dotnet.DotNetTraXClientFactory(true));
	}

	internal static PushPluginController start(out Recorder r, ITraXClientFactory factory)
	{
		// CustomPath is set from the domain's "storage" slot before the controller is fetched and
		// initialised.
		com.evrerio.trax.client.dotnet.storage.DotNetStorageHandler.CustomPath = (string) AppDomain.CurrentDomain.GetData("storage");
		PushPluginController ppc = (PushPluginController) PushPluginController.instance();
		r = Recorder.listenTo(ppc);
		// The controller starts at the coordinate 48.2, 16.37.
		ppc.init(factory, new com.evrerio.trax.shared.shape.Coord(48.2, 16.37), null, null);
		return ppc;
	}

	/// <summary>
	/// Waits until the service with this ID is present, has a name and holds at least the given
	/// number of events; passing 0 waits only for the named service.
	/// </summary>
	internal static IService service(PushPluginController ppc, long id, int events)
	{
		IService found = null;
		Assert.True(ServerLinkTests.waitFor(() => (found = Array.Find(ppc.ServicesCopy, s => s.getID() == id)) != null && found.getName() != null && found.Events.Length >= events));
		return found;
	}

	[Fact]
	public void ServicesAndEventsArriveAndTheUserChangesThem()
	{
		Isolated.Run(() =>
		{
			Recorder r;
			PushPluginController ppc = start(out r);
			IService news = service(ppc, 1001, 2);
			Assert.Equal("City News", news.getName());
			IPushEvent first = news.Events[0], second = news.Events[1];
			Assert.Contains(first, r.events);
			ppc.pinEvent(first, true);
			Assert.True(first.getPinned());
			ppc.EventRead = second;
			Assert.True(second.getRead());
			Assert.Equal(2, news.getScopes().Length);
			// The service offers two scopes, so index 1 is the last valid one.
			ppc.changeServiceScope(news, 1);
			// Turning the service off must reach the Recorder as a removal of the read event.
			ppc.setServiceState(news, IService_Fields.SERVICE_STATE_OFF, true);
			Assert.True(ServerLinkTests.waitFor(() => { lock (r) return r.removed.Exists(e => e.ID == second.ID); }));
			ppc.setServiceState(news, IService_Fields.SERVICE_STATE_LIGHT, true);
			// Back in light state the service delivers event "1001|3", and the read event is no
			// longer among its events.
			Assert.True(ServerLinkTests.waitFor(() => Array.Exists(news.Events, e => e.ID == "1001|3") && !Array.Exists(news.Events, e => e.ID == second.ID)));
			// the read event arrives again: it stays read and adds nothing to the unread count
			int unread = r.status.getUnreadEvents();
			ppc.postUserEvent(1001, (PushEvent) second);
			Assert.True(Array.Find(news.Events, e => e.ID == second.ID).getRead());
			Assert.Equal(unread, r.status.getUnreadEvents());
			// With two scopes the valid indexes are 0 and 1, so asking for 2 is expected to leave
			// the index at 1.
			ppc.changeServiceScope(news, 2);
			Assert.Equal(1, news.CurrentScopeIndex);
			ppc.shutDown();
		}, freshStorage());
	}

	[Fact]
	public void EventsComeBackAfterARestartAndThePinnedOneStaysPinned()
	{
		// Both domains share this folder, so the second run reads what the first one stored.
		string storage = freshStorage();
		Isolated.Run(() =>
		{
			Recorder r;
			PushPluginController ppc = start(out r);
			ppc.pinEvent(service(ppc, 1002, 1).Events[0], true);
			// Shutting down earlier would stop before the events are marked notified.
			Thread.Sleep(4000); // the events are marked notified 3 s after they arrive
			ppc.shutDown();
		}, storage);
		Isolated.Run(() =>
		{
			Recorder r;
			PushPluginController ppc = start(out r);
			Assert.True(service(ppc, 1002, 1).Events[0].getPinned());
			// events that come back keep the time they first arrived
			Assert.All(service(ppc, 1001, 2).Events, e => Assert.InRange(e.getReceptionDate(), DateTime.Now.AddHours(-1), DateTime.Now.AddMinutes(1)));
			// the password read back from storage is not stored as it is
			string password = (string) typeof(PushPluginController).GetField("password", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ppc);
			// The first file named pb_password anywhere under the storage folder is taken as the
			// stored password.
			string stored = System.IO.Directory.GetFiles((string) AppDomain.CurrentDomain.GetData("storage"), "pb_password", System.IO.SearchOption.AllDirectories)[0];
			Assert.DoesNotContain(password, System.IO.File.ReadAllText(stored));
			ppc.shutDown();
		}, storage);
	}

	[Fact]
	public void RegisteredAccountLogsInAndAWrongPasswordIsRefused()
	{
		Isolated.Run(() =>
		{
			Recorder r;
			PushPluginController ppc = start(out r);
			// Waiting for service 1001 with no minimum of events ensures the controller has
			// reached the server before registering.
			service(ppc, 1001, 0);
			// A null result means success; a wrong password must give a non-null answer.
			Assert.Null(ppc.registerCreateAccount("anna@example.org", "secret", "Anna", "Berg", 1, 1980));
			Assert.Null(ppc.registerLogin("anna@example.org", "secret"));
			Assert.NotNull(ppc.registerLogin("anna@example.org", "wrong"));
			ppc.shutDown();
		}, freshStorage());
	}

	/// <summary>
	/// Notification client of the peer: each payload is read as a ChatMessageOverNetwork and
	/// recorded as the target event ID, a space and the message text.
	/// </summary>
	private class Inbox : com.evrerio.trax.client.saps.INotificationClient
	{
		public List<string> messages = new List<string>();
		public sbyte[] handleNotificationDoAck(sbyte[] msg, sbyte[] intermediate)
		{
			handleNotificationNoAck(msg, intermediate);
			// Acknowledged notifications are handled the same way and answered with an empty
			// acknowledgement.
			return new sbyte[0];
		}
		public void handleNotificationNoAck(sbyte[] msg, sbyte[] intermediate)
		{
			com.evrerio.me.client_modules.shared.protocol.ChatMessageOverNetwork chat = new com.evrerio.me.client_modules.shared.protocol.ChatMessageOverNetwork();
			chat.deserialize(com.evrerio.me.client_modules.shared.io.PBClientSerialisor.getByteArraySerialisor(msg));
			lock (messages) messages.Add(chat.EventIdOfTarget + " " + chat.Message);
		}
	}

	[Fact]
	public void ChatMessagesPassBetweenTwoConnectedClients()
	{
		Isolated.Run(() =>
		{
			string[] peerUser = new System.Net.WebClient().DownloadString("http://127.0.0.1/client/createCredentials").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			com.evrerio.trax.client.TraXClient peer = new com.evrerio.me.client_modules.dotnet.DotNetTraXClientFactory(false).createTraXClient();
			peer.setUser("evrerio-me", peerUser[0]);
			Inbox inbox = new Inbox();
			peer.ConnectionControl.NotificationClient = inbox;
			com.evrerio.trax.shared.constants.Constants.LookupHost = "127.0.0.1";
			com.evrerio.trax.shared.constants.Constants.LookupPort = DefaultOptions.LOOKUP_PORT;
			peer.ConnectionControl.startConnecting(new com.evrerio.trax.client.saps.ConnectionParameters(peerUser[1]));
			Assert.True(ServerLinkTests.waitFor(() => peer.Status.Connected));

			// the peer is connected from this address too, so the controller's device names its user to the server
			Recorder r;
			PushPluginController ppc = start(out r, new com.evrerio.me.client_modules.dotnet.wm.WMTraXClientFactory(new com.evrerio.trax.client.wm.WMPlatformHandler(), true));
			// The chat event for the peer is expected under "1020|1020|" followed by the peer's
			// user name.
			string peerEvent = "1020|1020|" + peerUser[0];
			IPushEvent chat = r.waitForEvent(e => e.ID == peerEvent);
			Assert.NotNull(chat);
			ppc.sendChatMessage(chat, "hi");
			// The peer sees the message addressed with the controller's user name in place of its
			// own.
			Assert.True(ServerLinkTests.waitFor(() => { lock (inbox.messages) return inbox.messages.Contains("1020|1020|" + ppc.UserName + " hi"); }));

			sbyte[] back = com.evrerio.me.client_modules.shared.io.PBClientSerialisor.serializableAsBytes(new com.evrerio.me.client_modules.shared.protocol.ChatMessageOverNetwork(peerEvent, "hello back"));
			// The reply is a notification to the controller's user name, carrying the serialised
			// chat message for the peer's event.
			com.evrerio.trax.shared.saps.synch.NotificationRequest request = new com.evrerio.trax.shared.saps.synch.NotificationRequest(new string[] { ppc.UserName }, new com.evrerio.trax.shared.saps.synch.SingleTargetNotificationRequest(back, 0), 1);
			peer.NonBlockingOrBlockingTraXAPI_SAP_App.synchRequest(peer.HandleManager.createHandle().Id, request);
			Assert.True(ServerLinkTests.waitFor(() => chat.PreviousChatMessages.Count >= 2));
			// Index 1 holds the reply, since index 0 is the "hi" sent before it.
			Assert.Equal("hello back", ((IChatMessage) chat.PreviousChatMessages[1]).getMessage());
			ppc.shutDown();
			peer.shutdown(false);
		}, freshStorage());
	}

	private class Shop : com.evrerio.me.client_modules.shared.gui.shop.IShopOperationErrorHandler
	{
		public volatile string error;
		/// <summary>
		/// A null message is recorded as "error", so a waiter still sees that the handler was
		/// called.
		/// </summary>
		public void handleError(string message) { error = message ?? "error"; }
	}

	[Fact]
	public void ShopListsSubscribesAndUnsubscribes()
	{
		Isolated.Run(() =>
		{
			Recorder r;
			PushPluginController ppc = start(out r, new com.evrerio.me.client_modules.dotnet.wm.WMTraXClientFactory(new com.evrerio.trax.client.wm.WMPlatformHandler(), true));
			service(ppc, 1001, 0);
			com.evrerio.me.client_modules.shared.gui.shop.IShopList list = ppc.ShopController.CompleteAddList;
			com.evrerio.me.client_modules.shared.gui.shop.IShopChannel traffic = null;
			// Polls until the shop list has channels and one of them is named Traffic.
			Assert.True(ServerLinkTests.waitFor(() => list.Channels != null && (traffic = Array.Find(list.Channels, c => c.Name == "Traffic")) != null));
			Shop errors = new Shop();
			ppc.ShopController.subscribeToChannel(traffic, null, list, errors);
			// Subscribing to Traffic must add service 1003 with at least one event.
			IService subscribed = service(ppc, 1003, 1);
			// The second subscription to the same channel is expected to report an error and leave
			// the channel up to date.
			ppc.ShopController.subscribeToChannel(traffic, null, null, errors);
			Assert.True(ServerLinkTests.waitFor(() => errors.error != null));
			Assert.Equal(com.evrerio.me.client_modules.shared.gui.shop.IShopChannel_Fields.CHANNEL_UP_TO_DATE, traffic.getProcessingState());
			// The error is cleared so the later null check covers only the unsubscribe.
			errors.error = null;
			ppc.ShopController.unsubscribeChannel(subscribed, errors);
			Assert.True(ServerLinkTests.waitFor(() => Array.Find(ppc.ServicesCopy, s => s.getID() == 1003) == null));
			Assert.Null(errors.error);
			ppc.shutDown();
		}, freshStorage());
	}
}
