/*
 * Tests client-side pieces directly: JSON parsing and writing of a channel-list reply, a user
 * event with actions and content blocks sent through the PB serialisor and back, language
 * switching in the string provider, service annotation against a canned HTTP answer, and distance
 * formatting. A second class builds PushEvents at known offsets from the controller's latest
 * position. It then checks that the service orders them by distance, and orders them again after a
 * negative sorting priority. Tests that use the PushPluginController singleton run inside
 * Isolated.Run. Their waits reuse ServerLinkTests.waitFor, which polls for about ten seconds at
 * most.
 */
using System;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.client_modules.shared.json;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.io;
using com.evrerio.trax.shared.shape;
using Xunit;

public class MeTests
{
	[Fact]
	public void ShopReplyIsParsedAndWritten()
	{
		JSONObject reply = new JSONObject("{\"resp-succ\":true,\"chanlist\":[{\"chan-id\":9007199254740993,\"chan-name\":\"Caf\\u00e9s \\\"Wien\\\"\",\"chan-icon-url\":\"http://x/i.png\"},{\"chan-id\":2,\"chan-name\":\"Parks\"}]}");
		Assert.True(reply.getBoolean("resp-succ"));
		JSONArray list = reply.getJSONArray("chanlist");
		Assert.Equal(2, list.length());
		Assert.Equal(9007199254740993L, list.getJSONObject(0).getLong("chan-id"));
		Assert.Equal("Cafés \"Wien\"", list.getJSONObject(0).getString("chan-name"));
		// optString returns the empty string for the missing key, whereas getString on a missing
		// key must throw JSONException.
		Assert.Equal("", list.getJSONObject(1).optString("chan-icon-url"));
		// Parsing the output of ToString again checks that the written JSON, escapes included,
		// reads back to the same values.
		JSONObject again = new JSONObject(reply.ToString());
		Assert.Equal("Parks", again.getJSONArray("chanlist").getJSONObject(1).getString("chan-name"));
		// An unterminated array must raise JSONException rather than yield a partial object.
		Assert.Throws<JSONException>(() => new JSONObject("{\"chanlist\": [1, 2"));
		Assert.Throws<JSONException>(() => reply.getString("resp-err"));
	}

	[Fact]
	public void UserEventSurvivesPBSerialisation()
	{
		// The end date is fixed rather than taken from DateTime.Now, so the input is the same on
		// each run.
		DateTime end = new DateTime(2030, 1, 1);
		ChatAction chat = new ChatAction();
		chat.FeedIdOfTarget = 7;
		chat.AccessTokenOfTargetWithResolver = "bob";
		// The chat action goes in the third action slot, the one read back below through
		// getOnExecute. The other slots hold NoAction.
		ClientUserEvent e = new ClientUserEvent("7|1", false, new NoAction(), new NoAction(), chat, new NoAction(), ref end, new EventPresentation("desc", "Head", "http://x/i.png"), new PointAnchor(new Coord(48.2, 16.37)));
		ContentBlockList blocks = new ContentBlockList();
		// There is one block of each of three kinds, so the trip through the serialisor must keep
		// each subtype and its position. The review block is read back at index 2.
		blocks.ContentBlocks = new ContentBlock[] { new TextDominatedContentBlock("hello"), new PictureDominatedContentBlock("pic", "http://x/p.png"), new ReviewContentBlock("l", "s", "great") };
		e.ContentBlockList = blocks;

		ClientUserEvent back = new ClientUserEvent();
		// serializableAsBytes writes the event out, getByteArraySerialisor wraps those bytes for
		// reading, and deserialize fills the empty event in place.
		back.deserialize(PBSerialisor.getByteArraySerialisor(PBSerialisor.serializableAsBytes(e)));
		Assert.Equal(e, back);
		Assert.Equal("Head", back.Presentation.Headline);
		Assert.Equal("bob", ((ChatAction) back.getOnExecute()).AccessTokenOfTargetWithResolver);
		Assert.Equal(3, back.ContentBlockList.ContentBlocks.Length);
		Assert.True(back.ContentBlockList.contains(com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_TEXT_DOMINATED));
		Assert.Equal("great", ((ReviewContentBlock) back.ContentBlockList.ContentBlocks[2]).ReviewText);

		// An event with a call differs from one without, and comparing them does not throw.
		ClientUserEvent call = new ClientUserEvent("7|2", false, new NoAction(), new NoAction(), new CallAction("0800", "free"), new NoAction(), ref end, new EventPresentation("d", "H"), null);
		Assert.NotEqual(call, new ClientUserEvent("7|2", false, new NoAction(), new NoAction(), null, new NoAction(), ref end, new EventPresentation("d", "H"), null));
	}

	[Fact]
	public void StringProviderSwitchesLanguageAndBuildsUrls()
	{
		// The provider comes from instance(). English is selected again before the URL checks, so
		// they run with English active.
		IStringProvider strings = StringProvider.instance();
		strings.switchToLanguage(IStringProvider_Fields.LANGUAGE_KEY_GERMAN);
		Assert.Equal("Menü", strings.getString(ILocalization.TITLE_BUTTONS));
		strings.switchToLanguage(IStringProvider_Fields.LANGUAGE_KEY_ENGLISH);
		Assert.Equal("Menu", strings.getString(ILocalization.TITLE_BUTTONS));
		Assert.Equal("http://pr5aqmw.evrerio.example", strings.getURL(IStringProvider_Fields.URL_MIDDLEWARE));
		Assert.Equal("pr5aqlu.evrerio.example", strings.getLookupURL());
	}

	private class BulkAnswer : com.evrerio.trax.client.io.IHttpRequestor
	{
		/// <summary>
		/// The canned GET answer ends in an empty string, the case the test name describes.
		/// </summary>
		public string[] httpRequestGET(string url) { return new string[] { "serviceID=6", "name=Six", "<snip>", "" }; }
		/// <summary>
		/// POST and raw requests return null, so only the GET path is exercised.
		/// </summary>
		public string[] httpRequestPOST(string url, string postData) { return null; }
		public sbyte[] httpRequestRaw(string url) { return null; }
	}

	private class Ran : IThreadRunnable
	{
		/// <summary>
		/// The flag is volatile because Run executes on the SingleCPUThread while the test thread
		/// polls it.
		/// </summary>
		public volatile bool ran;
		public void Run() { ran = true; }
	}

	[Fact]
	public void BulkAnnotationGetsPastAnAnswerEndingInAnEmptyLine()
	{
		Isolated.Run(() =>
		{
			PushPluginController ppc = (PushPluginController) PushPluginController.instance();
			com.evrerio.trax.shared.threadpool.SingleCPUThread thread = new com.evrerio.trax.shared.threadpool.SingleCPUThread();
			// The SingleCPUThread is started through AlwaysNewThreadStarter before any work is
			// queued on it.
			new com.evrerio.trax.shared.threadpool.AlwaysNewThreadStarter().execute(thread);
			ServiceAnnotator annotator = new ServiceAnnotator();
			annotator.init(new BulkAnswer(), thread, ppc);
			annotator.addServicesToAnnotate(new System.Collections.ArrayList(new object[] { new Service(5, ppc) }), new System.Collections.ArrayList(new object[] { 1 }));
			Ran next = new Ran();
			// Ran is queued on the same thread after the annotation work, so its running shows the
			// thread did not stall on the answer.
			thread.execute(next);
			Assert.True(ServerLinkTests.waitFor(() => next.ran));
			// die stops the worker thread so it does not outlive the test.
			thread.die();
		});
	}

	[Fact]
	public void MetersAreWrittenMetricAndImperial()
	{
		// Only the leading digits are asserted. Metric: 250 m stays 250, and 2500 m gives 2.5.
		// Imperial: 50 m is 164.04 ft, 250 m is 273.4 yd, and 2500 m is 1.553 mi, which rounds to
		// 1.6.
		Assert.StartsWith("250", Utilities.metersToString(250f, false));
		Assert.StartsWith("2.5", Utilities.metersToString(2500f, false));
		Assert.StartsWith("164", Utilities.metersToString(50f, true));
		Assert.StartsWith("273", Utilities.metersToString(250f, true));
		Assert.StartsWith("1.6", Utilities.metersToString(2500f, true));
		Assert.NotEqual(Utilities.getScopeString(2500f, false), Utilities.getScopeString(2500f, true));
	}
}

public class SortingTests
{
	private class Resorted : IEventSortingListener
	{
		/// <summary>
		/// Does nothing; the test only needs a listener to register for the service.
		/// </summary>
		public void handleResorting(IService changed) { }
	}

	/// <summary>
	/// Builds an event for service 4242 at the given position, with a reception date minutesAgo in
	/// the past, so distance and age can be set independently.
	/// </summary>
	private static PushEvent at(PushPluginController ppc, string id, double lat, double lon, int minutesAgo)
	{
		DateTime end = DateTime.Now.AddDays(1);
		ClientUserEvent ue = new ClientUserEvent(id, false, new NoAction(), new NoAction(), new NoAction(), new NoAction(), ref end, new EventPresentation(id, id), new PointAnchor(new Coord(lat, lon)));
		PushEvent e = new PushEvent(ue, 4242, ppc);
		DateTime received = DateTime.Now.AddMinutes(-minutesAgo);
		e.setReceptionDate(ref received);
		return e;
	}

	private static string order(IService s)
	{
		// Turns the service's current event order into comma-joined IDs for compact assertions.
		return string.Join(",", Array.ConvertAll(s.Events, e => e.ID));
	}

	[Fact]
	public void ServiceOrdersItsEventsByDistanceAndByTime()
	{
		Isolated.Run(() =>
		{
			PushPluginController ppc = (PushPluginController) PushPluginController.instance();
			ppc.fakeInit(com.evrerio.me.client_modules.push_core_simulator.PushDefaultSimulations.getSimulatorConfig(0, ppc), new object[0], new FakeModeTests.Pack());
			// A position ID above zero shows that a position has arrived, so LatestPosition is set
			// before offsets are taken from it.
			Assert.True(ServerLinkTests.waitFor(() => ppc.LastPositionID > 0));
			Coord here = ppc.LatestPosition;
			Service s = new Service(4242, ppc);
			// Along the meridian, 0.001° is about 111 m, 0.01° about 1.1 km and 0.1° about 11 km.
			// Ages run the other way: far is 10 minutes old and near is 30. The events are added
			// out of order so the sort has work to do.
			s.addEvent(at(ppc, "far", here.Lat + 0.1, here.Lon, 10));
			s.addEvent(at(ppc, "near", here.Lat + 0.001, here.Lon, 30));
			s.addEvent(at(ppc, "mid", here.Lat + 0.01, here.Lon, 20));
			ppc.addEventSortingListener(new Resorted(), s);
			Assert.Equal("near,mid,far", order(s));
			// After the -2 priority, the invalidation and the position change, the expected order
			// far,mid,near is both newest-first and farthest-first for these three events.
			s.SortingPriorities = new sbyte[] { -2 };
			s.setSortingInvalid();
			s.positionChanged();
			Assert.Equal("far,mid,near", order(s));
			// Marking the service read and then notifying a change on its first event must leave
			// Unread false.
			s.Read = true;
			s.notifyListeners_changed(s.Events[0]);
			Assert.False(s.Unread);
			ppc.shutDown();
		});
	}
}
