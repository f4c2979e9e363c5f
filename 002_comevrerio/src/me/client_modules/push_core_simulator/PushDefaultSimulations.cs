/*
 * Builds the scripted setups for a push client simulator, each a PushSimulatorConfig that holds a
 * random-waypoint movement area, a start position, the services known at start and a list of timed
 * SimulatedEvents. getSimulatorConfig picks one setup by an sbyte selector. It fills the config
 * through private helpers: buildAService makes Service objects, buildFakeEvent wraps a
 * ClientUserEvent in a PushEvent and then in a SIMULATE_PUSH SimulatedEvent, and
 * buildPersonalServices turns a service list into a simulated server reply. Events and services
 * are linked only by ids taken from the same name strings' GetHashCode within one process. Each
 * call builds fresh objects, and the class keeps no state.
 */
using System;
using System.Collections;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using com.evrerio.trax.client.positiontrack.simulator;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.shape;
using Action = com.evrerio.me.shared.events.Action;

namespace com.evrerio.me.client_modules.push_core_simulator
{
	/// <summary>
	/// Static factory for the preset simulator configurations. It has no instances and no fields.
	/// Each call to getSimulatorConfig returns a newly built, independent configuration.
	/// </summary>
	public class PushDefaultSimulations
	{
		/// <summary>
		/// Selector values for getSimulatorConfig. DEFAULT is never tested by name, so DEFAULT and
		/// any value that matches none of the other four all reach the final else branch.
		/// </summary>
		public const sbyte DEFAULT = 0;
		public const sbyte BIG_DEMO = 1;
		public const sbyte CHAT_TEST = 2;
		public const sbyte CHINA_DEMO = 3;
		public const sbyte TEST_SIMULATION1 = 4;

        /// <summary>
        /// The private constructor blocks instantiation, because every member is static.
        /// </summary>
        private PushDefaultSimulations() { }

        /// <summary>
        /// Returns a new config for the given selector, built by one branch of an if/else chain.
        /// Every branch sets movement bounds and a start position. The startup sequence
        /// SET_CLIENT_POSITION at 1000, SET_AFTER_INIT at 1500 and CHECK_MAP_START_UP at 1550 is
        /// scheduled in every branch except TEST_SIMULATION1. ppc is passed through to every
        /// Service and PushEvent so they belong to the caller's controller. Event times are given
        /// in milliseconds, and the order of addEvent calls does not always follow those times.
        /// </summary>
        public static PushSimulatorConfig getSimulatorConfig(sbyte whichOne, PushPluginController ppc)
        {
            // The configurator is handed to the config before any branch calls configure on it, so
            // every branch configures the same instance the config was built with.
            RandomWaypointConfigurator rwc = new RandomWaypointConfigurator();
            PushSimulatorConfig psc = new PushSimulatorConfig(rwc);
            // c is filled only in the CHAT_TEST, BIG_DEMO and CHINA_DEMO branches. The other
            // branches build a fresh Coord for StartPosition instead.
            Coord c = new Coord();
            if (whichOne == CHAT_TEST)
            {
                rwc.configure(52.33040888342355, 52.33040888342355, Convert.ToDouble(9.804482460021973), Convert.ToDouble(9.804482460021973), 20, 2500, 5000, 10000);
                c.Lon = 9.804482460021973;
                c.Lat = 52.33040888342355;
                psc.StartPosition = c;
                // A cap of only 100 ms for picture loading in this setup, against 15000 in
                // BIG_DEMO and 0 in CHINA_DEMO.
                psc.setMaxPictureLoadTimeMillis(100);
                psc.Autoresponding = true;
                psc.ChatReceptionProbability = 0.5f;
                psc.StartServices = buildDefaultServices(ppc);
                // A one-element sbyte array holding 0 is the payload for setting the client
                // position.
                psc.addEvent(new SimulatedEvent(PushSimulator.SET_CLIENT_POSITION,1000,new sbyte[]{0}));
                psc.addEvent(new SimulatedEvent(PushSimulator.SET_AFTER_INIT, 1500));
                psc.addEvent(new SimulatedEvent(PushSimulator.CHECK_MAP_START_UP, 1550));
                // Two plain pushes on the "o2chat" subscription at 2000 and 3000 ms. They differ
                // only in id and in the rate text of the call action.
                psc.addEvent(buildFakeEvent("o2_call_1", "o2chat".GetHashCode(), "O2", "Call 1", new Coord(37.37364, -122.05507, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingsite.example/profil.php?userid=100001"), new ChatAction(), new CallAction("08900000001","20 c/min") }), 2000, false, ppc));
                psc.addEvent(buildFakeEvent("o2_call_2", "o2chat".GetHashCode(), "O2", "Call 2", new Coord(37.37364, -122.05507, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingsite.example/profil.php?userid=100001"), new ChatAction(), new CallAction("08900000001","free!") }), 3000, false, ppc));
                // Only the PushEvent inside the returned wrapper is kept, and the wrapper is
                // dropped, so the 4000 passed here has no effect. The schedule comes from the
                // lines below. The id matches the event pushed at 3000 ms but the subscription
                // hash differs, and the sorting index is 1.0.
                PushEvent myEvent = (PushEvent)buildFakeEvent("o2_call_2", "evrerio".GetHashCode(), "haha", "hihi", new Coord(), PushEvent.GREEN_URGENCY, new ChatAction(), 4000, false, 1.0f, ppc).AdditionalData;
                // The same PushEvent instance is pushed once and then executed at 8000,
                // alt-executed at 15000 and executed again at 25000.
                psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH, 4000, myEvent));
                psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE, 8000, myEvent));
                psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT, 15000, myEvent));
                psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE, 25000, myEvent));
				// Adds 50 more SIMULATE_EXECUTE entries, all at 5000 ms and all for the same event
				// instance, so 50 executions share one timestamp.
				for(int i=0;i<50;i++) {
					psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE, 5000, myEvent));
				}
            }
			else if (whichOne == BIG_DEMO)
			{
				// Again a zero-size movement area at the start point, the same trick as in
				// CHAT_TEST.
				rwc.configure(48.17692538691667, 48.17692538691667, Convert.ToDouble(11.5316641330719), Convert.ToDouble(11.5316641330719), 20, 2500, 5000, 10000);
				c.Lon = 11.5316641330719;
				c.Lat = 48.17692538691667;
				psc.StartPosition = c;
				// A 15000 ms picture load cap, which leaves time for the event pictures that the
				// overloads below set.
				psc.setMaxPictureLoadTimeMillis(15000);
                psc.StartServices = buildDefaultServices(ppc);
				psc.addEvent(new SimulatedEvent(PushSimulator.SET_CLIENT_POSITION, 1000, new sbyte[]{0}));
                psc.addEvent(new SimulatedEvent(PushSimulator.SET_AFTER_INIT, 1500));
                psc.addEvent(new SimulatedEvent(PushSimulator.CHECK_MAP_START_UP, 1550));
                // Position-updated reactions are scheduled at 6000 and 22000 ms, in addition to
                // the shared startup sequence.
                psc.addEvent(new SimulatedEvent(PushSimulator.REACT_CLIENT_POSITION_UPDATED, 6000));
                psc.addEvent(new SimulatedEvent(PushSimulator.REACT_CLIENT_POSITION_UPDATED, 22000));
				// update event
				psc.addEvent(buildFakeEvent("evrerio1", "evrerio".GetHashCode(), "Update verfÃ¼gbar!","Jetzt\n den \n neuen Client runterladen und neue Funktionen \n genieÃŸen - z.B. Chat!" , new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new WebAction("http://www.evrerio.com/"), 1650, false, ppc));
				// shop events
				psc.addEvent(buildFakeEvent("o2shop_1", "o2shops".GetHashCode(), "O2 shop tower", "HTC Touch HD fÃ¼r 1â‚¬!", new Coord(48.17613, 11.53664, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.o2online.de/"), new ShowOnMapAction() }), "eventpic_touch_hd", 1, 1800, false, ppc));
				// Uses the plain overload, so this event keeps layout 96 and has no picture.
				psc.addEvent(buildFakeEvent("o2shop_2", "o2shops".GetHashCode(), "O2 shop Hanauer Str. 68", "Bei VertragsverlÃ¤ngerung: 200 SMS for free!", new Coord(48.18288, 11.53051, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.o2online.de/"), new ShowOnMapAction() }), 1700, false, ppc));
				psc.addEvent(buildFakeEvent("o2shop_3", "o2shops".GetHashCode(), "o2 Shop, Nymphenburger Str. 156", "Jetzt 3 Monate GrundgebÃ¼hr sparen!", new Coord(48.15247, 11.53463, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.o2online.de/"), new ShowOnMapAction() }), 1600, false, ppc));
				// chat events
				psc.addEvent(buildFakeEvent("o2chat_1", "o2chat".GetHashCode(), "O2", "Anna, 25", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingsite.example/profil.php?userid=100001"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "eventpic_girl_1", 1, 1600, false, ppc));
				psc.addEvent(buildFakeEvent("o2chat_2", "o2chat".GetHashCode(), "O2", "Sunflower12, 22", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingsite.example/profil.php?userid=100002"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "eventpic_girl_2", 1, 5000, false, ppc));
				psc.addEvent(buildFakeEvent("o2chat_3", "o2chat".GetHashCode(), "O2", "Lena90, 26", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingsite.example/profil.php?userid=100003"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "eventpic_girl_3", 1, 11000, false, ppc));
				psc.addEvent(buildFakeEvent("o2chat_4", "o2chat".GetHashCode(), "O2", "citylights, 23", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingsite.example/profil.php?userid=100004"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "eventpic_girl_4", 1, 24000, false, ppc));
				// match events
				psc.addEvent(buildFakeEvent("match_1", "match".GetHashCode(), "beachwalker21", "21-year old, Mission Beach, CA, US", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingmatch.example/profile/showprofile.aspx?Handle=beachwalker21"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "ep_match_1", 65, 1900, false, ppc));
				psc.addEvent(buildFakeEvent("match_2", "match".GetHashCode(), "harborview25", "25-year old, San Diego, CA, US", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingmatch.example/profile/showprofile.aspx?Handle=harborview25"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "ep_match_2", 65, 4000, false, ppc));
				psc.addEvent(buildFakeEvent("match_3", "match".GetHashCode(), "bluesky24", "24-year old, San Diego, CA, US", new Coord(48.17692538691667, 11.5316641330719, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.datingmatch.example/profile/showprofile.aspx?Handle=bluesky24"), new ChatAction(), new CallAction("08900000002", "59 c/min") }), "ep_match_3", 65, 5500, false, ppc));
				// subway events
				psc.addEvent(buildFakeEvent("subway1", "subway".GetHashCode(), "SUBWAY Restaurant", "Schleissheimer Str. 506", new Coord(48.19264105833093, 11.564826965332031, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.subway.com/"), new ShowOnMapAction() }), 1600, false, ppc));
				// starbucks
				psc.addEvent(buildFakeEvent("starbucks1", "starbucks".GetHashCode(), "Starbucks Coffee House", "Feilitzschstrasse 6", new Coord(48.161573, 11.587722, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.starbucks.de/"), new ShowOnMapAction() }), 2000, false, ppc));
				// The starbucks events reach as far as 72000 ms, the latest push in this branch.
				psc.addEvent(buildFakeEvent("starbucks2", "starbucks".GetHashCode(), "Starbucks Coffee House", "Bayerstrasse 10a", new Coord(48.139344193453276, 11.559419631958008, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.starbucks.de/"), new ShowOnMapAction() }), 5000, false, ppc));
				psc.addEvent(buildFakeEvent("starbucks3", "starbucks".GetHashCode(), "Starbucks Coffee House", "SchÃ¼tzenstraÃŸe 8", new Coord(48.139558980425534, 11.563818454742432, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.starbucks.de/"), new ShowOnMapAction() }), 72000, false, ppc));
				// nestoria
                psc.addEvent(buildFakeEvent("nestoria1", "nestoria".GetHashCode(), "AbbachstraÃŸe, MÃ¼nchen", "240.000 â‚¬,93 mÂ², 2.581 â‚¬/mÂ², 3 Zimmer, 3,57%, Keller, EinbaukÃ¼che", new Coord(48.180856, 11.522641, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://www.immonet.de/expose.do?object_id=11840234&et_cid=180&et_lid=24986681&mandant=nestoria"), new ShowOnMapAction() }), 2000, false, ppc));
				// The second and third entries use the same link but differ in position and text.
				psc.addEvent(buildFakeEvent("nestoria2", "nestoria".GetHashCode(), "StrassbergerstraÃŸe, MÃ¼nchen", "109 mÂ², 1.927 â‚¬/mÂ², 3 Zimmer, 3,57%, Wohnung, Keller, Terrasse, Zentralheizung, EinbaukÃ¼che, Fahrstuhl", new Coord(48.184565, 11.550544, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://immobilienmarkt.sueddeutsche.de/index.php?action=immo/suchen/expose//5532070"), new ShowOnMapAction() }), 4000, false, ppc));
				psc.addEvent(buildFakeEvent("nestoria3", "nestoria".GetHashCode(), "Olympiadorf", "105 mÂ², 2.276 â‚¬/mÂ², 4 Zimmer, 3,57%, Wohnung, Keller, Terrasse, Zentralheizung, EinbaukÃ¼che, Fahrstuhl", new Coord(48.18095, 11.5231, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://immobilienmarkt.sueddeutsche.de/index.php?action=immo/suchen/expose//5532070"), new ShowOnMapAction() }), 5000, false, ppc));
				// wikipedia
                psc.addEvent(buildFakeEvent("wikipedia1", "wikipedia".GetHashCode(), "Olympiapark (MÃ¼nchen)", "Der Olympiapark in MÃ¼nchen war der Veranstaltungsort der XX. Olympischen Sommerspiele 1972 und befindet sich auf dem Oberwiesenfeld. Bis heute", new Coord(48.17384177447955, 11.546931266784668, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://de.wikipedia.org/wiki/Olympiapark_(MÃ¼nchen)"), new ShowOnMapAction() }), 2100, false, ppc));
                // The id "wikipedia2" is not used. Only ids 1 and 3 appear.
                psc.addEvent(buildFakeEvent("wikipedia3", "wikipedia".GetHashCode(), "BMW Museum", "Das BMW-Museum liegt in der NÃ¤he des OlympiagelÃ¤ndes in MÃ¼nchen und wurde 1972, kurz vor den Olympischen Sommerspielen erÃ¶ffnet. Es behandelt die Firmengeschichte des Automobilherstellers BMW", new Coord(48.17714717091733, 11.557080745697021, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new WebAction("http://de.wikipedia.org/wiki/BMW-Museum"), new ShowOnMapAction() }), 15000, false, ppc));
				// eventful
				psc.addEvent(buildFakeEvent("eventful1", "eventful".GetHashCode(), "Homenagem Brasileira", "Brazilian Jazz", new Coord(48.17613, 11.53664, 0), PushEvent.GREEN_URGENCY, new WebAction("http://eventful.com/performers/homenagem-brasileira-/P0-001-000119732-0"), 9000, false, ppc));
				// A bare WebAction is passed instead of an ActionList. Both are accepted as the
				// execute Action. The second and third events share the time 37000.
				psc.addEvent(buildFakeEvent("eventful2", "eventful".GetHashCode(), "Axiom", "Alternative Rock your face off", new Coord(48.17613, 11.53664, 0), PushEvent.GREEN_URGENCY, new WebAction("http://eventful.com/performers/axiom-/P0-001-000053866-3"), 37000, false, ppc));
				psc.addEvent(buildFakeEvent("eventful3", "eventful".GetHashCode(), "High Voltage", "Alternative Band in Quarter Note", new Coord(48.17613, 11.53664, 0), PushEvent.GREEN_URGENCY, new WebAction("http://eventful.com/sunnyvale/events/high-voltage-grain-loudest-flag-/E0-001-017178157-2"), 37000, false, ppc));
				// qype
                psc.addEvent(buildFakeEvent("qype1", "qype".GetHashCode(), "Bikemax / Skimax MÃ¼nchen", "***** Hanauer-Str. 89, 80992 MÃ¼nchen", new Coord(48.184566, 11.531814, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new ShowOnMapAction(), new WebAction("http://www.qype.com/place/274435-Bikemax-Skimax-Muenchen-Muenchen") }), 2600, false, ppc));
				// In the qype events ShowOnMapAction comes before the web action, which is the
				// reverse of the shop and starbucks events.
				psc.addEvent(buildFakeEvent("qype2", "qype".GetHashCode(), "O2 GmbH & Co. OHG", "Georg Brauchle Ring 23-25", new Coord(48.17591661532396, 11.538584232330322, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new ShowOnMapAction(), new WebAction("http://www.qype.com/place/13683-O2-GmbH-Co-OHG-Muenchen") }), 2700, false, ppc));
				psc.addEvent(buildFakeEvent("qype3", "qype".GetHashCode(), "Conrad", "***oo Hanauer-StraÃŸe 91", new Coord(48.184566, 11.532, 0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] { new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen") }), 8900, false, ppc));
				// linkedIn @ (37.37834, -122.06771), (48.13268, 11.57156)
				psc.addEvent(buildFakeEvent("linkedIn1", "linkedin".GetHashCode(), "Alex Miller", "Evrerio, Inc.", new Coord(37.37834, -122.06771, 0), PushEvent.GREEN_URGENCY, new WebAction("http://www.profiles.example/pub/alex-miller"), 5000, false, ppc));
				// This push lies far outside the zero-size movement area and is scheduled late, at
				// 49000 ms.
				psc.addEvent(buildFakeEvent("linkedIn2", "linkedin".GetHashCode(), "Chris Baker", "Evrerio, Inc.", new Coord(48.13268, 11.57156, 0), PushEvent.GREEN_URGENCY, new WebAction("http://www.profiles.example/pub/chris-baker"), 49000, false, ppc));
				
				// child services
				psc.addEvent(buildFakeEvent("child_1_1", "greatchild1".GetHashCode(), "child1, event 1", "", new Coord(48.184566,11.532,0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] {new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen")}), 2200, false, ppc));
				psc.addEvent(buildFakeEvent("child_2_1", "greatchild2".GetHashCode(), "child2, event 1", "", new Coord(48.184566,11.532,0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] {new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen")}), 5000, false, ppc));
				psc.addEvent(buildFakeEvent("child_2_2", "greatchild2".GetHashCode(), "child2, event 2", "", new Coord(48.184566,11.532,0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] {new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen")}), 6000, false, ppc));
				// The chat settings are set after all events are queued: 80% reception chance, up
				// to 3500 ms, and auto-response on.
				psc.ChatReceptionProbability = 0.8f;
				psc.MaxChatReceptionMillis = 3500;
				psc.Autoresponding = true;
            }
			else if (whichOne == CHINA_DEMO)
			{
				// This is the only branch with a real area. The first latitude, about 31.242, is
				// larger than the second, about 31.199, and the longitudes rise from about 121.419
				// to 121.486. The fifth argument is 100 here, where every other branch passes 20.
				rwc.configure(31.242453060200848, 31.19900001670838, Convert.ToDouble(121.41883850097656), Convert.ToDouble(121.48578643798828), 100, 2500, 5000, 10000);
				// The start point lies inside the configured box: its latitude is between 31.199
				// and 31.242 and its longitude between 121.419 and 121.486.
				c.Lon = 121.469564437866210;		// nice place in china
				c.Lat = 31.224325587039270;
				psc.StartPosition = c;
				// A picture load cap of zero milliseconds.
				psc.setMaxPictureLoadTimeMillis(0);
				// Starts with the three services from buildChinaServices, and apart from the
				// startup sequence it schedules no events.
				psc.StartServices = buildChinaServices(ppc);
				psc.addEvent(new SimulatedEvent(PushSimulator.SET_CLIENT_POSITION, 1000, new sbyte[]{0}));
                psc.addEvent(new SimulatedEvent(PushSimulator.SET_AFTER_INIT, 1500));
                psc.addEvent(new SimulatedEvent(PushSimulator.CHECK_MAP_START_UP, 1550));
            }
			else if (whichOne == TEST_SIMULATION1)
			{
				// A box of 0.0003 degrees on each side. The start position (48.135253, 11.573365)
				// lies inside it.
				rwc.configure(48.1351, 48.1354, Convert.ToDouble(11.5732), Convert.ToDouble(11.5735), 20, 2500, 5000, 10000);
				psc.StartPosition = new Coord(48.135253, 11.573365, 0);
				
				// service declarations
				Service evrerioService = buildAService(Service.TYPE_SERVER, "evrerio", "evrerio".GetHashCode(), "http://static.evrerio.com/logo/evrerio.png", ppc);
                Service couponsService = buildAService(Service.TYPE_SERVER, "coupons", "coupons".GetHashCode(), "http://static.evrerio.com/logo/coupons.png", ppc);
				Service fonService = buildAService(Service.TYPE_SERVER, "fon", "fon".GetHashCode(), "http://static.evrerio.com/logo/fon.png", ppc);
                Service peetsService = buildAService(Service.TYPE_SERVER, "peets", "peets".GetHashCode(), "http://static.evrerio.com/logo/peets.png", ppc);
                Service subwayService = buildAService(Service.TYPE_SERVER, "subway", "subway".GetHashCode(), "http://static.evrerio.com/logo/subway.png", ppc);
                Service yelpService = buildAService(Service.TYPE_SERVER, "yelp", "yelp".GetHashCode(), "http://static.evrerio.com/logo/yelp.png", ppc);
                // services that are initially static for this client
				ArrayList allStaticServices = ArrayList.Synchronized(new ArrayList(10));
				allStaticServices.Add(evrerioService);
				allStaticServices.Add(couponsService);
				psc.StartServices = allStaticServices;
				// add some dynamic services at start
				int time = 1500;
				// A running time cursor. fon is added at 1500, peets at 1700, subway at 1800 and
				// yelp at 1900, and the cursor ends at 2100.
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,time, fonService));	time += 200;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,time, peetsService));	time += 100;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,time, subwayService)); time += 100;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,time, yelpService));		time += 200;
				// simulate response from server to query for these dynamic services
				ArrayList dynamicServices = ArrayList.Synchronized(new ArrayList(10));
				dynamicServices.Add(evrerioService);
                dynamicServices.Add(fonService);
                dynamicServices.Add(peetsService);
                dynamicServices.Add(yelpService);
				// Fixed at 10000 ms rather than taken from time. The response carries transaction
				// id 100 and lists evrerio, fon, peets and yelp. subway and coupons are not in it.
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_SERVICE_RESPONSE, 10000, buildPersonalServices(dynamicServices, 100)));
				// build some events
				PushEvent myEvent1 = (PushEvent)buildFakeEvent("evrerio1", "evrerio".GetHashCode(), "evrerio headline_1", "evrerio description 1",
					new Coord(48.1352535,11.5733655,0), PushEvent.GREEN_URGENCY,
					new ActionList(new Action[] {new WebAction("http://www.evrerio.com"),new ChatAction(),new EMailAction()}),
					time, false, 0.0f, ppc).AdditionalData;
				// Same service and position as myEvent1. Its actions are a web action and an email
				// action, with no chat.
				PushEvent myEvent2 = (PushEvent)buildFakeEvent("evrerio2", "evrerio".GetHashCode(), "evrerio headline_2", "evrerio description 2",
					new Coord(48.1352535,11.5733655,0), PushEvent.GREEN_URGENCY,
					new ActionList(new Action[] {new WebAction("http://www.poroba.com"),new EMailAction()}),
					time, false, 0.0f, ppc).AdditionalData;
				// The two peets events differ in position and in the number of the call action.
				PushEvent myEvent3 = (PushEvent)buildFakeEvent("peets1", "peets".GetHashCode(), "peets headline 1", "peets description 1",
					new Coord(48.1396,11.55,0), PushEvent.GREEN_URGENCY,
					new ActionList(new Action[] {new WebAction("http://www.peets.com"),new EMailAction(), new CallAction("1","free")}),
					time, false, 0.0f, ppc).AdditionalData;
				PushEvent myEvent4 = (PushEvent)buildFakeEvent("peets2", "peets".GetHashCode(), "peets headline 2", "peets description 2",
					new Coord(48.13,11.58,0), PushEvent.GREEN_URGENCY,
					new ActionList(new Action[] {new WebAction("http://www.peets.com"),new EMailAction(), new CallAction("2","free")}),
					time, false, 0.0f, ppc).AdditionalData;
				// Twenty yelp events built up front so they can be pushed and then partly executed
				// later by index.
				PushEvent[] manyYelpEvents = new PushEvent[20];
				// Each wrapper carries time 16000 and is dropped. Only the PushEvent is stored.
				for (int j=0; j<manyYelpEvents.Length; j++) {
					manyYelpEvents[j]
						= (PushEvent)buildFakeEvent("yelp"+j, "yelp".GetHashCode(), "yelp headline "+j, "yelp description "+j,
						new Coord(48.1+(j/25.0f),11.55+(j/25.0f),0), PushEvent.GREEN_URGENCY,
						new ActionList(new Action[] {new WebAction("http://www.yelp.com/"+j),new EMailAction(), new ShowOnMapAction()}),
						16000, false, 0.0f, ppc).AdditionalData;
				}
					
				// run the pushes
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH,time,myEvent1));	time += 100;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH,time,myEvent2));	time += 200;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT,time,myEvent1));	time += 500;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH,time,myEvent3));	time += 200;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH,time,myEvent4));	time += 500;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT,time,myEvent4));	time += 500;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT,time,myEvent3));	time += 1000;
				// The twenty pushes run every 2000 ms from 5100 to 43100 and leave the cursor at
				// 45100.
				for (int j=0; j<manyYelpEvents.Length; j++) {
					psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH,time,manyYelpEvents[j]));	time += 2000;
				}
				// another service response
				ArrayList dynamicServices2 = ArrayList.Synchronized(new ArrayList(10));
				dynamicServices2.Add(evrerioService);
				dynamicServices2.Add(peetsService);
				dynamicServices2.Add(yelpService);
				// The second response, at 45100 ms with transaction id 105, lists only evrerio,
				// peets and yelp.
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_SERVICE_RESPONSE,time,buildPersonalServices(dynamicServices2, 105)));
				// execute some other events
				time+=500;
				// Walks from index 19 down by 2, so only the odd indices 19, 17, …, 1 are
				// alt-executed. That is ten events at 45600, 47600, …, 63600, and the cursor ends
				// at 65600.
				for (int j=manyYelpEvents.Length-1; j>=0; j-=2) {
					psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT,time,manyYelpEvents[j]));	time += 2000;
				}
				// chat test
				PushEvent chatEvent = (PushEvent)buildFakeEvent("chatTest", "evrerio".GetHashCode(), "haha", "hihi", new Coord(), PushEvent.GREEN_URGENCY, new ChatAction(), 60000, false, 1.0f, ppc).AdditionalData;
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_PUSH, 60000, chatEvent));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE, 65000, chatEvent));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT, 70000, chatEvent));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE, 80000, chatEvent));
				// add all dynamic services one after the other 
				Service greatDadService = buildAService(Service.TYPE_SERVER, "greatdad", "greatdad".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", ppc);
                // The type is changed to TYPE_GROUP after the build, which overrides the
                // TYPE_SERVER passed in.
                greatDadService.setServiceType(Service.TYPE_GROUP);
				// The int hash has no implicit conversion to sbyte, so this call binds to the long
				// parentID overload and the child is tied to the group by its id.
				Service greatChild1Service = buildAService(Service.TYPE_SERVER, "greatchild1", "greatchild1".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", "greatdad".GetHashCode(), ppc);
				Service greatChild2Service = buildAService(Service.TYPE_SERVER, "greatchild2", "greatchild2".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", "greatdad".GetHashCode(), ppc);
				Service greatChild3Service = buildAService(Service.TYPE_SERVER, "greatchild3", "greatchild3".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", "greatdad".GetHashCode(), ppc);
				// The group is added at 82000 and its three children at 83130, 83140 and 83150.
				// All of them precede the child events at 84000 and later.
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,82000, greatDadService));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,83130, greatChild1Service));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,83140, greatChild2Service));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,83150, greatChild3Service));
				// add some child events
				psc.addEvent(buildFakeEvent("child_1_1", "greatchild1".GetHashCode(), "child1, event 1", "", new Coord(48.184566,11.532,0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] {new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen")}), 84000, false, ppc));
				psc.addEvent(buildFakeEvent("child_2_1", "greatchild2".GetHashCode(), "child2, event 1", "", new Coord(48.184566,11.532,0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] {new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen")}), 84010, false, ppc));
				psc.addEvent(buildFakeEvent("child_2_2", "greatchild2".GetHashCode(), "child2, event 2", "", new Coord(48.184566,11.532,0), PushEvent.GREEN_URGENCY, new ActionList(new Action[] {new ShowOnMapAction(), new WebAction("http://www.qype.com/place/375745-Conrad-Muenchen")}), 84020, false, ppc));
				psc.ChatReceptionProbability = 0.8f;
				psc.MaxChatReceptionMillis = 5000;
				psc.Autoresponding = true;
            }
			else
			{
				// The same narrow box and start position as TEST_SIMULATION1.
				rwc.configure(48.1351, 48.1354, Convert.ToDouble(11.5732), Convert.ToDouble(11.5735), 20, 2500, 5000, 10000);
                psc.StartPosition = new Coord(48.135253,11.573365,0);

                // Only one service is known at start. The dynamic services arrive through the add
                // events below.
                ArrayList allStaticServices = ArrayList.Synchronized(new ArrayList(10));
                allStaticServices.Add(buildAService(Service.TYPE_SERVER, "evrerio", "evrerio".GetHashCode(), "http://static.evrerio.com/logo/evrerio.png", ppc));
				psc.StartServices = allStaticServices;
                
				// service simulation:
				ArrayList allDynamicServices = ArrayList.Synchronized(new ArrayList(10));
				// Index 0 (evrerio) is never scheduled as an add. Each Count-1 below picks the
				// service added on the line just before it.
				allDynamicServices.Add(buildAService(Service.TYPE_SERVER, "evrerio", "evrerio".GetHashCode(), "http://static.evrerio.com/logo/evrerio.png", ppc));
                allDynamicServices.Add(buildAService(Service.TYPE_SERVER, "peets", "peets".GetHashCode(), "http://static.evrerio.com/logo/peets.png", ppc));
				// Each add follows the Add call before it. peets is added at 4000, mcdonalds at
				// 8000, subway at 12000 and qype at 16000.
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,
                    4000, allDynamicServices[allDynamicServices.Count-1]));
                allDynamicServices.Add(buildAService(Service.TYPE_SERVER, "mcdonalds", "mcdonalds".GetHashCode(), "http://static.evrerio.com/logo/mcdonalds.png", ppc));
				psc.addEvent(new SimulatedEvent(
                    PushSimulator.SIMULATE_ADD_SERVICE,
                    8000, allDynamicServices[allDynamicServices.Count-1]));
                allDynamicServices.Add(buildAService(Service.TYPE_SERVER, "subway", "subway".GetHashCode(), "http://static.evrerio.com/logo/subway.png", ppc));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,
                    12000, allDynamicServices[allDynamicServices.Count-1]));
                allDynamicServices.Add(buildAService(Service.TYPE_SERVER, "qype", "qype".GetHashCode(), "http://static.evrerio.com/logo/qype.png", ppc));
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_ADD_SERVICE,
                    16000, allDynamicServices[allDynamicServices.Count-1]));

                // The position reaction at 6000 is queued before the startup sequence, and a
                // second one at 5000 after it, so addEvent order differs from time order here.
                psc.addEvent(new SimulatedEvent(PushSimulator.REACT_CLIENT_POSITION_UPDATED, 6000));
                psc.addEvent(new SimulatedEvent(PushSimulator.SET_CLIENT_POSITION, 1000, new sbyte[]{0}));
                psc.addEvent(new SimulatedEvent(PushSimulator.SET_AFTER_INIT, 1500));
                psc.addEvent(new SimulatedEvent(PushSimulator.CHECK_MAP_START_UP, 1550));
				psc.addEvent(new SimulatedEvent(PushSimulator.REACT_CLIENT_POSITION_UPDATED, 5000));

				// Two direct pushes on the evrerio service at 2000 and 6000 ms. The second,
				// fakeID2, is the target of the alt-execution at 7000.
				psc.addEvent(buildFakeEvent("fakeID1", "evrerio".GetHashCode(), "no text", "at all",
					new Coord(48.1352535,11.5733655,0), PushEvent.GREEN_URGENCY,
					new ActionList(new Action[] {new WebAction("http://www.evrerio.com"), new ChatAction(), new EMailAction()}),
					2000, false, ppc));
				psc.addEvent(buildFakeEvent("fakeID2", "evrerio".GetHashCode(), "fake headline 2", "fake description 2",
					new Coord(48.135254,11.5733649,0), PushEvent.GREEN_URGENCY,
					new WebAction("http://www.evrerio.com"),
					6000, false, ppc));
				// Fifteen peets pushes at 6000, 7000, …, 20000 ms, each with its own id. In C# the
				// result of % keeps the sign of the dividend, so k = 0 gives -1 % 6 = -1 and the
				// test is false. The easter-egg flag is set only for k = 1, 7 and 13.
				for (int k=0; k<15; k++) {
					psc.addEvent(buildFakeEvent("loop x "+k, "peets".GetHashCode(), "loop headline "+k, "loop description"+k,
					new Coord(48.135254,11.5733649,0), PushEvent.GREEN_URGENCY,
					new ActionList(new Action[] {new WebAction("http://www.evrerio.com"), new ChatAction()}),
					6000+k*1000, ((k-1)%(6))==0 ? true : false, ppc));
				}
				// now execute fakeID2
                DateTime dt = DateTime.Now;
				// A bare PushEvent with no actions. Its id "fakeID2" and service match the event
				// pushed at 6000 ms, so it can be alt-executed at 7000 ms.
				PushEvent toExecute = new PushEvent(new ClientUserEvent("fakeID2", false, new NoAction(),
					new NoAction(), new NoAction(), new NoAction(), ref dt, new EventPresentation("","",""),
					null), "evrerio".GetHashCode(), ppc);
				toExecute.setId("fakeID2");
				psc.addEvent(new SimulatedEvent(PushSimulator.SIMULATE_EXECUTE_ALT,7000,toExecute));
				
				// add chats 
				for (int k=0; k<6; k++) {
					psc.addEvent(buildFakeEvent("chat id", "o2chat".GetHashCode(), "chat headline", "auto chat message "+k,
					new Coord(48.1352535,11.5733655,0), 3,
					new ActionList(new Action[] {new WebAction("http://www.evrerio.com"), new ChatAction()}),
					10000+k*6000, false, ppc));
				}
				// The chat behaviour here is 80% reception chance, up to 5000 ms and
				// auto-responding on, the same as TEST_SIMULATION1.
				psc.ChatReceptionProbability = 0.8f;
				psc.MaxChatReceptionMillis = 5000;
				psc.Autoresponding = true;
            }

            // Each call returns a newly built config, because every branch creates its services
            // and events from scratch.
            return psc;
        }

		/// <summary>
		/// Base event builder. It sets a ClientUserEvent's id, a point anchor at position, a
		/// SignalAction with the urgency on receive, the given action on execute, the presentation
		/// with layout 96 and the easter-egg flag. It wraps this in a PushEvent for subscriptionID
		/// under ppc, then in a SIMULATE_PUSH SimulatedEvent at when. Callers that need only the
		/// PushEvent read it back from AdditionalData.
		/// </summary>
		private static SimulatedEvent buildFakeEvent(String id, long subscriptionID, String headline, String description, Coord position, sbyte urgencyLevel, Action executeAction, int when, bool easterEgg, PushPluginController ppc)
        {
			ClientUserEvent myEvent = new ClientUserEvent();
			myEvent.setId(id);
			myEvent.setAnchor(new PointAnchor(position));
			myEvent.setOnReceive(new SignalAction(urgencyLevel));
			myEvent.setOnExecute(executeAction);
			// The description is passed first and the headline second, which is the reverse of
			// this method's parameter order.
			myEvent.Presentation = new EventPresentation(description, headline);
			myEvent.Presentation.Layout = 96;
			myEvent.setEasterEgg(easterEgg);

			// The subscription id decides which service the event belongs to. Callers pass the
			// same name hash they used for that service's id.
			PushEvent fakePushEvent = new PushEvent(myEvent, subscriptionID, ppc);
			SimulatedEvent result = new SimulatedEvent(PushSimulator.SIMULATE_PUSH,when , fakePushEvent);
            return result;
        }

		/// <summary>
		/// Calls the base builder, then replaces the presentation's icon URL and its layout 96 with
		/// the given values. The cast to UserEvent relies on the stored PushEvent being a
		/// UserEvent.
		/// </summary>
		private static SimulatedEvent buildFakeEvent(String id, long subscriptionID, String headline, String description, Coord position, sbyte urgencyLevel, Action executeAction, String pictureURL, sbyte layout, int when, bool easterEgg, PushPluginController ppc)
        {
			SimulatedEvent result = buildFakeEvent(id, subscriptionID, headline, description, position, urgencyLevel, executeAction, when, easterEgg, ppc);
			((UserEvent)result.AdditionalData).Presentation.IconUrl = pictureURL;
			((UserEvent)result.AdditionalData).Presentation.Layout = layout;
			return result;
		}
        /// <summary>
        /// Calls the base builder and gives the event a one-element AdditionalSortingIndices array
        /// holding index. The scripts use 1.0 for the chat test events and 0.0 for the others.
        /// </summary>
        private static SimulatedEvent buildFakeEvent(String id, long subscriptionID, String headline, String description, Coord position, sbyte urgencyLevel, Action executeAction, int when, bool easterEgg, float index, PushPluginController ppc)
        {
			SimulatedEvent result = buildFakeEvent(id, subscriptionID, headline, description, position, urgencyLevel, executeAction, when, easterEgg, ppc);
			UserEvent ue = (UserEvent) result.AdditionalData;
			ue.AdditionalSortingIndices = (new float[]{index});
			return result;

		}

		/// <summary>
		/// Builds a simulated service reply with one PersonalService per list entry, in list order.
		/// Each entry has the service's id and the shared transactionID. An empty list gives an
		/// empty array, and any entry that is not a Service makes the cast throw.
		/// </summary>
		private static PersonalServices buildPersonalServices(ArrayList servicesVector, int transactionID)
        {
			PersonalServices result = new PersonalServices();
			PersonalService[] services = new PersonalService[servicesVector.Count];
			for (int j=0; j<services.Length; j++) {
				services[j] = new PersonalService();
				services[j].SubscriptionId = ((Service)servicesVector[j]).getID();
				services[j].TransactionId = transactionID;
			}
			result.Services = services;
			return result;
        }

        /// <summary>
        /// The three services used only by CHINA_DEMO. Each is a plain TYPE_SERVER service with its
        /// id hashed from its name.
        /// </summary>
        private static ArrayList buildChinaServices(PushPluginController ppc) {
            ArrayList result = ArrayList.Synchronized(new ArrayList(10));
            result.Add(buildAService(Service.TYPE_SERVER, "handypal_shopping", "handypal_shopping".GetHashCode(), "http://static.evrerio.com/logo/handypal_shopping", ppc));
			result.Add(buildAService(Service.TYPE_SERVER, "handypal_entertainment", "handypal_entertainment".GetHashCode(), "http://static.evrerio.com/logo/handypal_entertainment", ppc));
			result.Add(buildAService(Service.TYPE_SERVER, "handypal_dining", "handypal_dining".GetHashCode(), "http://static.evrerio.com/logo/handypal_dining.png", ppc));
			return result;
        }
		/// <summary>
		/// Builds the 25 start services for CHAT_TEST and BIG_DEMO. One entry is built with a
		/// sorting priority and one, of TYPE_CLIENT, with a query template. It ends with the
		/// "greatdad" group and three children whose parent id is that group's hash. Event
		/// subscription ids in those branches match these services by name hash.
		/// </summary>
		private static ArrayList buildDefaultServices(PushPluginController ppc)
		{
            ArrayList result = ArrayList.Synchronized(new ArrayList(10));
            result.Add(buildAService(Service.TYPE_SERVER, "evrerio", "evrerio".GetHashCode(), "http://static.evrerio.com/logo/evrerio.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "facebook", "facebook".GetHashCode(), "http://static.evrerio.com/logo/facebook.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "nestoria", "nestoria".GetHashCode(), "http://static.evrerio.com/logo/nestoria.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "linkedin", "linkedin".GetHashCode(), "http://static.evrerio.com/logo/linkedin.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "topix", "topix".GetHashCode(), "http://static.evrerio.com/logo/topix.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "twitter", "twitter".GetHashCode(), "http://static.evrerio.com/logo/twitter.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "wikipedia", "wikipedia".GetHashCode(), "http://static.evrerio.com/logo/wikipedia.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "fon", "fon".GetHashCode(), "http://static.evrerio.com/logo/fon.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "match", "match".GetHashCode(), "http://static.evrerio.com/logo/match.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "subway", "subway".GetHashCode(), "http://static.evrerio.com/logo/subway.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "flickr", "flickr".GetHashCode(), "http://static.evrerio.com/logo/flickr.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "hotornot", "hotornot".GetHashCode(), "http://static.evrerio.com/logo/hotornot.png", ppc));
            // The sbyte priority constant binds this call to the sorting overload, which stores it
            // as a one-element SortingPriorities array.
            result.Add(buildAService(Service.TYPE_SERVER, "qype", "qype".GetHashCode(), "http://static.evrerio.com/logo/qype.png", Service.SVC_SORT_PRIORITY_SHOW_ALWAYS, ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "mcdonalds", "mcdonalds".GetHashCode(), "http://static.evrerio.com/logo/mcdonalds.png", ppc));
            // The fifth argument is a string, so this call binds to the reactiveQueryString
            // overload. The ${lat} and ${lon} placeholders are left for later substitution.
            result.Add(buildAService(Service.TYPE_CLIENT,"openstreetmap","openstreetmap".GetHashCode(),"http://static.evrerio.com/logo/openstreetmap.png","http://www.openstreetmap.org/?mlat=${lat}&mlon=${lon}&zoom=15&layers=B00FTF", ppc));
			result.Add(buildAService(Service.TYPE_SERVER, "starbucks", "starbucks".GetHashCode(), "http://static.evrerio.com/logo/starbucks.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "peets", "peets".GetHashCode(), "http://static.evrerio.com/logo/peets.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "coupons", "coupons".GetHashCode(), "http://static.evrerio.com/logo/coupons.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "yoose", "yoose".GetHashCode(), "http://static.evrerio.com/logo/yoose.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "o2shops", "o2shops".GetHashCode(), "http://static.evrerio.com/logo/o2shops.png", ppc));
            result.Add(buildAService(Service.TYPE_SERVER, "o2chat", "o2chat".GetHashCode(), "http://static.evrerio.com/logo/o2chat.png", ppc));
			// Built as a server service and then switched to TYPE_GROUP, the same pattern as in
			// TEST_SIMULATION1.
			Service greatDadService = buildAService(Service.TYPE_SERVER, "greatdad", "greatdad".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", ppc);
			greatDadService.setServiceType(Service.TYPE_GROUP);
			result.Add(greatDadService);
			result.Add(buildAService(Service.TYPE_SERVER, "greatchild1", "greatchild1".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", "greatdad".GetHashCode(), ppc));
			result.Add(buildAService(Service.TYPE_SERVER, "greatchild2", "greatchild2".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", "greatdad".GetHashCode(), ppc));
			result.Add(buildAService(Service.TYPE_SERVER, "greatchild3", "greatchild3".GetHashCode(), "http://static.evrerio.com/logo/greatdad.png", "greatdad".GetHashCode(), ppc));
            return result;
		}

		/// <summary>
		/// Base service builder. It creates a Service with id under ppc, sets its name, type and
		/// icon URL, and puts it in SERVICE_STATE_RING. Each other overload calls this one and then
		/// sets one more property.
		/// </summary>
		private static Service buildAService(sbyte serviceType, String name, long id, String iconURL, PushPluginController ppc)
        {
            Service result = new Service(id, ppc);
			result.setName(name);
			result.setServiceType(serviceType);
			result.IconUrl = iconURL;
			result.setServiceState(IService_Fields.SERVICE_STATE_RING);
			return result;
		}

		/// <summary>
		/// Adds a reactive query string to a base service. Used for the client-type service's
		/// template.
		/// </summary>
		private static Service buildAService(sbyte serviceType, String name, long id, String iconURL, String reactiveQueryString, PushPluginController ppc)
        {
			Service result = buildAService(serviceType,name,id,iconURL, ppc);
			result.ReactiveQueryString = reactiveQueryString;
			return result;
		}

		/// <summary>
		/// Adds a single sorting priority, stored as a one-element array, to a base service.
		/// </summary>
		private static Service buildAService(sbyte serviceType, String name, long id, String iconURL, sbyte sortingType, PushPluginController ppc)
        {
			Service result = buildAService(serviceType, name, id, iconURL, ppc);
			result.SortingPriorities = new sbyte[]{sortingType};
			return result;
		}

		/// <summary>
		/// Adds a parent service id to a base service. Callers pass the parent group's name hash so
		/// the child links to that group's id.
		/// </summary>
		private static Service buildAService(sbyte serviceType, String name, long id, String iconURL, long parentID, PushPluginController ppc)
        {
			Service result = buildAService(serviceType, name, id, iconURL, ppc);
			result.ParentServiceID = parentID;
			return result;
		}
    }
}
