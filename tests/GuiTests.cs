/*
 * Tests the program's Windows Mobile layer and its GUI without a device. App reaches the GUI's
 * mostly internal classes by reflection, and Headless serves as a viewer without a screen. Tests
 * that use the controller run inside Isolated.Run with a new folder from freshStorage, and call
 * ownFiles so that the log, the power-switch file and storage all land in that folder. The
 * controller and the GUI's list workers run on their own threads, so results are awaited with
 * ServerLinkTests.waitFor rather than read at once.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.evrerio.me.client_modules.dotnet.wm;
using com.evrerio.me.client_modules.push_core_simulator;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using com.evrerio.trax.client.dotnet.storage;
using com.evrerio.trax.client.wm;
using RensaRix;
using RensaRix.UI;
using Xunit;
using Action = com.evrerio.me.shared.events.Action;
using WMLocalizationHandler = Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm.WMLocalizationHandler;
using StandardLogger = RensaRix_WM.wm5.com.evrerio.me.client_modules.wm5.StandardLogger;

/// <summary>The GUI's classes are mostly internal, so they are reached by name; and the controller the GUI tests run on.</summary>
static class App
{
	/// <summary>
	/// Covers every visibility and both instance and static members, so private members of internal
	/// types are found.
	/// </summary>
	private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	internal static readonly Assembly gui = typeof(AViewer).Assembly;
	internal const string POS_KEY = StorageAdapter.STORAGE_KEY_USE_POS;

	/// <summary>
	/// GetType with true throws if the name is not in the GUI assembly. The constructor, public or
	/// not, is chosen by the types of args.
	/// </summary>
	internal static object make(string type, params object[] args)
	{
		return Activator.CreateInstance(gui.GetType(type, true), All, null, args, null);
	}

	/// <summary>
	/// Static methods only, since the target is null. The method is looked up by name alone, so an
	/// overloaded name throws AmbiguousMatchException.
	/// </summary>
	internal static object run(string type, string method, params object[] args)
	{
		return gui.GetType(type, true).GetMethod(method, All).Invoke(null, args);
	}

	/// <summary>A property or field of o, public or not, declared on its class or a base.</summary>
	internal static object get(object o, string name)
	{
		// Walks up the base types with DeclaredOnly, so a private member declared on a base class
		// is still found. At each level a property wins over a field of the same name.
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
			if (p != null)
				return p.GetValue(o, null);
			FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
			if (f != null)
				return f.GetValue(o);
		}
		throw new MissingMemberException(o.GetType().Name, name);
	}

	internal static IViewable child(IViewable container, string type)
	{
		// Matches the short class name, and First throws when no item has it.
		return ((ViewableContainer) container).Items.First(v => v.GetType().Name == type);
	}

	/// <summary>The items a scrolling list holds now; read by index, as its worker may change them meanwhile.</summary>
	internal static IViewable[] rows(IViewable list)
	{
		Viewables items = ((ViewableContainer) get(list, "ScrollableContainer")).Items;
		// Count is read once and the items are then fetched by index; null entries are left out.
		return Enumerable.Range(0, items.Count).Select(i => items[i]).Where(v => v != null).ToArray();
	}

	/// <summary>The log and power-switch files go to the test's folder, not to those of a GUI running in the temp folder.</summary>
	internal static string ownFiles()
	{
		// The folder is taken from the current AppDomain's "storage" data.
		string dir = (string) AppDomain.CurrentDomain.GetData("storage");
		typeof(StandardLogger).GetField("LOG_FILE").SetValue(null, Path.Combine(dir, "RensaRix.log"));
		// PowerManager reads FILE on every poll, so text written into dir/power reaches it instead
		// of a file in the temp folder.
		Type.GetType("RensaRix.PowerManager.PowerManager, WindowsMobile", true).GetField("FILE").SetValue(null, Path.Combine(dir, "power"));
		DotNetStorageHandler.CustomPath = dir;
		return dir;
	}

	internal static string read(string file)
	{
		// FileShare.ReadWrite lets the log be read while the logger may still hold it open for
		// writing.
		using (StreamReader r = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			return r.ReadToEnd();
	}

	internal static string freshStorage()
	{
		// The "N" format gives 32 hex digits without dashes, one new folder per test.
		string dir = Path.Combine(Path.GetTempPath(), "gui-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>In the test's domain: the controller running the default simulation (service "evrerio"; its first event comes after 2 s).</summary>
	internal static PushPluginController simulated()
	{
		// Runs before the controller is created so that its storage and files go to the test's
		// folder.
		ownFiles();
		PushPluginController ppc = (PushPluginController) PushPluginController.instance();
		ppc.fakeInit(PushDefaultSimulations.getSimulatorConfig(PushDefaultSimulations.DEFAULT, ppc), new object[0], new FakeModeTests.Pack());
		return ppc;
	}
}

/// <summary>A viewer without a screen: it holds the shown viewable and draws nothing.</summary>
class Headless : AViewer
{
	/// <summary>
	/// Pocket PC portrait size; views lay themselves out against it.
	/// </summary>
	public override Size Size { get { return new Size(240, 320); } }
	public override void refresh() { }
	public override void stopRefresh() { }
	public override void resumeRefresh() { }
	public override void forceRefresh() { }
	public override void rebuildMenu() { }
	public override void showWait() { }
	public override void hideWait() { }
	public override void showSplashScreen(string msg) { }
	public override void hideSplashScreen() { }
	public override void enableMenuBar() { }
	public override void disableMenuBar() { }
	public override void enableLeftMenu() { }
	public override void disableLeftMenu() { }
	public override void enableRightMenu() { }
	public override void disableRightMenu() { }
}

/// <summary>The program's Windows Mobile layer.</summary>
public class WindowsMobileLayerTests
{
	[Fact]
	public void ProgramStartsTheControllerOnTheFactoryPartsAndTheStoredPositioningMethod()
	{
		Isolated.Run(() =>
		{
			App.ownFiles();
			// Stores positioning method 1 before init. The test expects init to read it and make
			// the non-sleeping priorities the very same array as GPS-only.
			new WMTraXClientFactory(new WMPlatformHandler(), true).createStorageHandler("any").store(App.POS_KEY, new sbyte[] { 1 });
			App.run("RensaRix.Program", "init");
			PushPluginController ppc = (PushPluginController) PushPluginController.instance();
			Assert.Same(DefaultOptions.POSITIONING_PRIORITIES_GPS_ONLY, DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING);
			Assert.Same(DotNetStorageHandler.Instance, ppc.StorageHandler);
			// The platform handler is set later on another thread, so it is awaited.
			Assert.True(ServerLinkTests.waitFor(() => ppc.PlatformHandler is WMPlatformHandler));
		}, App.freshStorage());
	}

	[Fact]
	public void LanguageFollowsTheMachinesCulture()
	{
		Isolated.Run(() =>
		{
			CultureInfo before = Thread.CurrentThread.CurrentUICulture;
			try
			{
				// Pairs of culture and expected language key: de-AT gives 2, zh-TW 1, en-GB 0, and
				// zh-CN and fr-FR, which have no language of their own, give -1.
				foreach (var c in new[] { Tuple.Create("de-AT", 2), Tuple.Create("zh-TW", 1), Tuple.Create("en-GB", 0), Tuple.Create("zh-CN", -1), Tuple.Create("fr-FR", -1) })
				{
					Thread.CurrentThread.CurrentUICulture = new CultureInfo(c.Item1);
					Assert.Equal(c.Item2, WMLocalizationHandler.Instance.getLanguageKey(null));
				}
			}
			finally
			{
				// The UI culture belongs to the thread, so it is put back even when an assertion
				// fails.
				Thread.CurrentThread.CurrentUICulture = before;
			}
		});
	}

	[Fact]
	public void LoggerWritesWhatItIsGivenToItsFile()
	{
		Isolated.Run(() =>
		{
			App.ownFiles();
			StandardLogger l = new StandardLogger();
			// Each of the three logging calls must leave its own recognisable line in the file.
			l.log(ILogger_Fields.ERROR, "no connection");
			l.newLogMessage("lookup failed", new IOException("refused"));
			l.receiveStatusUpdate(PushPluginController.instance().CurrentStatus);
			string log = App.read(StandardLogger.LOG_FILE);
			Assert.Contains("ERROR no connection", log);
			Assert.Contains("TRAX lookup failed System.IO.IOException: refused", log);
			Assert.Contains("STATUS busy", log);
		}, App.freshStorage());
	}

	[Fact]
	public void PowerSuspendAndResumePutTheControllerToSleepAndWakeIt()
	{
		Isolated.Run(() =>
		{
			string power = Path.Combine(App.ownFiles(), "power");
			App.run("RensaRix.Program", "init");
			PushPluginController ppc = (PushPluginController) PushPluginController.instance();
			Assert.True(ServerLinkTests.waitFor(() => ppc.PlatformHandler != null));
			// Goes to the file ownFiles redirected. PowerManager polls it every 500 ms, deletes it
			// and raises PowerNotify. Both the controller's flag and its status must report sleep.
			File.WriteAllText(power, "suspend");
			Assert.True(ServerLinkTests.waitFor(() => ppc.InSleepMode && ppc.CurrentStatus.isInSleepMode()));
			File.WriteAllText(power, "resume");
			Assert.True(ServerLinkTests.waitFor(() => !ppc.InSleepMode && !ppc.CurrentStatus.isInSleepMode()));
		}, App.freshStorage());
	}
}

/// <summary>The GUI's classes.</summary>
public class GuiClassTests
{
	private static string[] lines(TextViewable t)
	{
		// Painting lays out the text. Only afterwards does the private "lines" list hold the
		// lines, whose Text is then read by reflection.
		t.paint(Graphics.FromImage(new Bitmap(240, 320)), new Rectangle(0, 0, 240, 320));
		return ((System.Collections.ArrayList) App.get(t, "lines")).Cast<object>().Select(l => (string) App.get(l, "Text")).ToArray();
	}

	[Fact]
	public void TextWrapsAndShortensWithinItsWidth()
	{
		// Far wider than 100 px at 9 pt, so it must wrap or be shortened.
		const string text = "Coffee and cake at the corner of Kärntner Straße until midnight";
		Font font = new Font(FontFamily.GenericSansSerif, 9f);
		TextViewable single = new TextViewable(text) { Font = font, Adapt = true, Shorten = true };
		// A height of 0 with Adapt lets the view work out its own height; single then gives the
		// height of one line.
		single.Size = new Size(100, 0);
		TextViewable wrapped = new TextViewable(text) { Font = font, MultiLine = true, Adapt = true };
		wrapped.Size = new Size(100, 0);
		string[] all = lines(wrapped);
		Assert.True(all.Length > 2);
		// The wrapped view grows by exactly one line height per line.
		Assert.Equal(all.Length * single.Size.Height, wrapped.Size.Height);
		// Wrapping breaks only at spaces and loses no word.
		Assert.Equal(text, string.Join(" ", all));
		TextViewable cut = new TextViewable(text) { Font = font, MultiLine = true, Shorten = true };
		// Room for exactly two lines, so the text is cut and the second line ends in "...".
		cut.Size = new Size(100, 2 * single.Size.Height);
		string[] two = lines(cut);
		Assert.Equal(2, two.Length);
		Assert.Equal(all[0], two[0]);
		Assert.EndsWith("...", two[1]);
		Assert.EndsWith("...", lines(single)[0]);
		// No line of any of the three views is wider than the 100 px it was given.
		Assert.All(all.Concat(two).Concat(lines(single)), l => Assert.True(TextViewable.getStingSize(l, font).Width <= 100, l));
	}

	[Fact]
	public void ContentBlocksStackTextPictureAndReviewInOrder()
	{
		Isolated.Run(() =>
		{
			PushPluginController ppc = App.simulated();
			DateTime end = DateTime.Now.AddDays(1);
			ClientUserEvent ue = new ClientUserEvent("7|1", false, new NoAction(), new NoAction(), new NoAction(), new NoAction(), ref end, new EventPresentation("desc", "Head", "http://x/i.png"), null);
			ue.ContentBlockList = new ContentBlockList();
			// One block of each kind, in the order text, picture, review; the rows must keep this
			// order.
			ue.ContentBlockList.ContentBlocks = new ContentBlock[] { new TextDominatedContentBlock("Open until midnight, with coffee and cake on the terrace."), new PictureDominatedContentBlock("The terrace", "http://x/p.png"), new ReviewContentBlock("http://x/l.png", "", "Great cake") };
			// At 200 × 100 the view is smaller than its content, which therefore has to scroll.
			IScrollableViewable blocks = (IScrollableViewable) App.make("RensaRix.ContentBlocksViewable", new PushEvent(ue, 7, ppc));
			((IViewable) blocks).Size = new Size(200, 100);
			blocks.GetType().GetMethod("refresh").Invoke(blocks, null);
			IViewable[] items = App.rows((IViewable) blocks);
			Assert.Equal(new[] { "TextContentBlockViewable", "PictureContentBlockViewable", "ReviewContentBlockViewable" }, items.Select(v => v.GetType().Name));
			for (int i = 0; i < items.Length; i++)
			{
				Assert.True(items[i].Size.Height > 0 && items[i].Bounds.Left >= 0 && items[i].Bounds.Right <= 200);
				// Each block starts at or below the bottom of the one before, so no blocks
				// overlap.
				Assert.True(i == 0 || items[i].Location.Y >= items[i - 1].Bounds.Bottom);
			}
			Assert.True(blocks.ClientSize.Height >= items[2].Bounds.Bottom);
			((IViewable) blocks).Size = new Size(200, 150);
			// The scroll limit is the content height minus the shown height; for example, 400 px
			// of content in a view 150 px tall gives 250.
			Assert.Equal(blocks.ClientSize.Height - 150, (int) App.get(App.get(blocks, "scroller"), "MAX"));
			((IViewable) blocks).paint(Graphics.FromImage(new Bitmap(200, 100)), new Rectangle(0, 0, 200, 100));
		}, App.freshStorage());
	}

	[Fact]
	public void ActionListBecomesCallSmsAndWebMenuItems()
	{
		Action[] actions = { new CallAction("0891234", "20 c/min"), new SmsAction("0664123"), new WebAction("http://www.example.org", "Web site") };
		ViewableMenu menu = new ViewableMenu();
		// Each action becomes a menu item of its own class, in the given order.
		App.run("RensaRix.WinMoActionFactory", "actionsToMenu", new ActionList(actions), menu, null, null);
		Assert.Equal(new[] { "WinMoCallAction", "WinMoSMSAction", "WinMoWebAction" }, menu.Select(m => m.GetType().Name));
		// Every item keeps the very Action it was made from.
		Assert.Equal(actions, menu.Select(m => ((AWinMoAction) m).Action));
		Assert.Equal("Web site", menu[2].Title);
	}

	[Fact]
	public void ArrowKeysOnAnEmptyActionMenuDoNothing()
	{
		// An empty menu: arrow keys must leave lastSelected at -1 rather than selecting or
		// failing.
		IViewable menu = (IViewable) App.make("RensaRix.UI.MenuViewable", new ViewableMenu(), "Actions");
		menu.Size = new Size(240, 320);
		foreach (Keys k in new[] { Keys.Up, Keys.Left, Keys.Right, Keys.Down })
			menu.OnKeyPressed(k);
		Assert.Equal(-1, (int) App.get(menu, "lastSelected"));
	}

	[Fact]
	public void SwitchPosMethodSetsThePrioritiesTheControllerPositionsWith()
	{
		Isolated.Run(() =>
		{
			Recorder r;
			PushPluginController ppc = ControllerTests.start(out r, new WMTraXClientFactory(new WMPlatformHandler(), true));
			// Reads the private traxClient and its private priorities; the result is null until
			// the controller has created its client.
			Func<sbyte[]> used = () => { object tc = App.get(ppc, "traxClient"); return tc == null ? null : (sbyte[]) App.get(((com.evrerio.trax.client.TraXClient) tc).PositioningControl, "priorities"); };
			Assert.True(ServerLinkTests.waitFor(() => used() != null && used().Length > 0));
			// Method 1 must give the GPS-only priorities and method 0 all of them.
			App.run("Evrerio.Frames.SwitchPosMethodMenu", "switchPosMethod", (sbyte) 1);
			Assert.True(ServerLinkTests.waitFor(() => used().SequenceEqual(DefaultOptions.POSITIONING_PRIORITIES_GPS_ONLY)));
			App.run("Evrerio.Frames.SwitchPosMethodMenu", "switchPosMethod", (sbyte) 0);
			Assert.True(ServerLinkTests.waitFor(() => used().SequenceEqual(DefaultOptions.POSITIONING_PRIORITIES_ALL)));
		}, App.freshStorage());
	}
}

/// <summary>The GUI's jobs, driven without a screen where they can be.</summary>
public class GuiJobTests
{
	[Fact]
	public void MainDeckListsTheServicesAndATileOpensItsEventList()
	{
		Isolated.Run(() =>
		{
			PushPluginController ppc = App.simulated();
			Headless screen = new Headless();
			screen.Viewable = (IViewable) App.make("RensaRix.MainDecViewable");
			IViewable dec = App.child(screen.Viewable, "ServiceDecViewable");
			// The ids of the service tiles on show, sorted so they can be compared with the
			// services that belong to no bundle.
			Func<long[]> shown = () => App.rows(dec).Where(t => t.GetType().Name == "ServicelItemViewable").Select(t => ((IService) App.get(t, "Service")).getID()).OrderBy(id => id).ToArray();
			Assert.True(ServerLinkTests.waitFor(() => shown().SequenceEqual(ppc.ServicesCopy.Where(s => s.Bundle == null).Select(s => s.getID()).OrderBy(id => id))));
			// The last tile is always the one for adding a service.
			Assert.Equal("ServiceItemAddViewable", App.rows(dec).Last().GetType().Name);

			IService evrerio = ppc.ServicesCopy.First(s => s.getName() == "evrerio");
			Assert.True(ServerLinkTests.waitFor(() => evrerio.Events.Length > 0));
			// Releasing the evrerio tile replaces the screen's viewable with that service's event
			// list.
			App.rows(dec).First(t => t.GetType().Name == "ServicelItemViewable" && App.get(t, "Service") == evrerio).OnRelease(Point.Empty);
			Assert.Equal("EventListFrameViewable", screen.Viewable.GetType().Name);
			IViewable list = App.child(screen.Viewable, "EventListViewable");
			// The list shows exactly the service's events; the ids are sorted because the display
			// order is not checked.
			Assert.True(ServerLinkTests.waitFor(() => App.rows(list).Select(v => ((IPushEvent) App.get(v, "Event")).ID).OrderBy(id => id).SequenceEqual(evrerio.Events.Select(e => e.ID).OrderBy(id => id))));
			// Return on a row picked by the arrow keys, after the list got shorter, does not fail (run as the
			// list's worker runs it, so a failure fails the test instead of ending the run).
			Assert.True(ServerLinkTests.waitFor(() => App.rows(list).Length > 1));
			int count = App.rows(list).Length;
			// Two Up presses move the selection. The last event is then removed, so the list is
			// shorter before Return acts on the selection.
			list.OnKeyPressed(Keys.Up);
			list.OnKeyPressed(Keys.Up);
			((IEventListener) screen.Viewable).handleEventRemoved((IPushEvent) App.get(App.rows(list).Last(), "Event"), evrerio);
			Assert.True(ServerLinkTests.waitFor(() => App.rows(list).Length == count - 1));
			// Invoked directly, as the list's worker would invoke it, so that an exception reaches
			// the test.
			list.GetType().GetMethod("keyReleasedCallback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { Keys.Return });

			// When a service is deleted, the tiles after it move up: none is left on another's place.
			screen.Viewable = (IViewable) App.make("RensaRix.MainDecViewable");
			dec = App.child(screen.Viewable, "ServiceDecViewable");
			// More than one tile, evrerio among them, so that deleting it leaves tiles to move up.
			Assert.True(ServerLinkTests.waitFor(() => shown().Length > 1 && shown().Contains(evrerio.getID())));
			((IServiceListener) screen.Viewable).handleServiceDeleted(evrerio);
			Func<Point[]> places = () => App.rows(dec).Select(t => t.Location).ToArray();
			// After the deletion no two tiles share a location.
			Assert.True(ServerLinkTests.waitFor(() => !shown().Contains(evrerio.getID()) && places().Distinct().Count() == places().Length));
		}, App.freshStorage());
	}

	[Fact]
	public void DetailsMarkTheShownEventReadAndPinItFromTheMenu()
	{
		Isolated.Run(() =>
		{
			PushPluginController ppc = App.simulated();
			IService evrerio = ppc.ServicesCopy.First(s => s.getName() == "evrerio");
			Assert.True(ServerLinkTests.waitFor(() => evrerio.Events.Length > 0));
			IPushEvent shown = evrerio.Events[0];
			// The simulated event starts neither read nor pinned.
			Assert.False(shown.getRead() || shown.getPinned());
			Headless screen = new Headless();
			screen.Viewable = (IViewable) App.make("RensaRix.DetailsViewable", evrerio, shown);
			// Showing the details is enough to mark the event read.
			Assert.True(ServerLinkTests.waitFor(() => shown.getRead()));
			// The pin item is found by its localised title from the StringProvider.
			string pin = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_PIN);
			((ViewableMenu) screen.Viewable.RightMenu).First(m => m.Title == pin).OnMenuTriggered();
			Assert.True(ServerLinkTests.waitFor(() => shown.getPinned()));
		}, App.freshStorage());
	}

	[Fact]
	public void RegisterFormRefusesAnEmptyEmail()
	{
		Form window = new Form();
		Panel panel = new Panel();
		window.Controls.Add(panel);
		IViewable form = (IViewable) App.make("Evrerio.Frames.Web.RegisterFormViewable", null, false);
		// The FormsViewer puts the form into the panel and builds the window's menu; MenuItems[1]
		// is the item whose state is checked.
		new FormsViewer(panel, form);
		TextBox[] fields = ((Control) App.get(App.child(form, "NativeWrapper"), "Control")).Controls.OfType<TextBox>().ToArray();
		Func<bool> ok = () => window.Menu.MenuItems[1].Enabled;
		Assert.False(ok());
		// fields[0] takes the email and fields[1] the password. A password alone does not enable
		// the item; an email as well does; and emptying the email disables it again.
		fields[1].Text = "secret";
		Assert.False(ok());
		fields[0].Text = "anna@example.org";
		Assert.True(ok());
		fields[0].Text = "";
		Assert.False(ok());
	}
}
