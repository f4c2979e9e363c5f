using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using com.evrerio.me.client_modules.push_core_simulator;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using Xunit;

/// <summary>
/// The controller is a process-wide singleton, so each test runs it in an application domain of
/// its own; unloading the domain ends the threads it leaves.
/// </summary>
public static class Isolated
{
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
				return e.ToString();
			}
		}
	}

	public static void Run(CrossAppDomainDelegate test)
	{
		AppDomain domain = AppDomain.CreateDomain("controller", null, AppDomain.CurrentDomain.SetupInformation);
		try
		{
			Runner runner = (Runner) domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
			string failure = runner.run(test);
			if (failure != null)
				throw new Exception(failure);
		}
		finally
		{
			AppDomain.Unload(domain);
		}
	}
}

/// <summary>Records what the controller tells its listeners.</summary>
public class Recorder : IServiceListener, IEventListener, IPluginStatusListener, ILogger
{
	public List<IService> services = new List<IService>();
	public List<IPushEvent> events = new List<IPushEvent>();
	public List<IPushEvent> changed = new List<IPushEvent>();
	public List<IPushEvent> removed = new List<IPushEvent>();
	public volatile IPluginStatus status;
	public void handleNewService(IService s) { lock (this) services.Add(s); }
	public void handleServiceDeleted(IService s) { }
	public void handleServiceChanged(IService s) { }
	public void handleNewEvent(IPushEvent e, IService s) { lock (this) events.Add(e); }
	public void handleEventRemoved(IPushEvent e, IService s) { lock (this) removed.Add(e); }
	public void handleEventChanged(IPushEvent e, IService s) { lock (this) changed.Add(e); }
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

	public static Recorder listenTo(IPluginController ppc)
	{
		Recorder r = new Recorder();
		ppc.addServiceListener(r);
		ppc.addEventListener(r, null);
		ppc.addPluginStatusListener(r);
		return r;
	}

	public IPushEvent waitForEvent(Predicate<IPushEvent> which)
	{
		IPushEvent found = null;
		ServerLinkTests.waitFor(() => { lock (this) return (found = events.Find(which)) != null; });
		return found;
	}
}

public class FakeModeTests
{
	private class Pack : IPackagePictureProvider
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
			IPushEvent pushed = r.waitForEvent(e => e.ID == "fakeID1");
			Assert.NotNull(pushed);
			ppc.sendChatMessage(pushed, "hello");
			Assert.True(ServerLinkTests.waitFor(() => pushed.PreviousChatMessages.Count >= 2));
			Assert.Equal("hello", ((IChatMessage) pushed.PreviousChatMessages[0]).getMessage());
			ppc.shutDown();
		});
	}
}
