using System;
using System.Threading;

using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.positiontrack.simulator;
using com.evrerio.trax.client.saps;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.threadpool;
using ILogger = com.evrerio.me.client_modules.shared.gui.ILogger;

namespace com.evrerio.me.client_modules.push_core_simulator
{
    /// <summary>This class is a simulator for the *.push code. It uses a new thread, that holds and executes planned action, 
    /// and the same MCC/MNC data as the real EvrerioPositionManager class provides. Configure it's simulated movement with a
    /// RandomWaypoint configuration templates file.
    /// </summary>
    /// <seealso cref="com.trax.simulator.RandomWaypointConfigurator">
    /// </seealso>
    public class PushCoreSimulator : PositionListener, IProtocol_SAP_PluginController
    {
        /// <summary>for access from within an inner classes</summary>
        private SingleCPUThread singleCPUThread;
        /// <summary>for notifying changes to outside world</summary>
        private PushPluginController pluginController;
        /// <summary>simulated position updates are invalid or valid dependent on this status</summary>
        private TraXStatus traxStatus;
        /// <summary>defines behaviour</summary>
        private PushSimulatorConfig config;
        /// <summary>The simulated position src.</summary>
        private RandomWaypointPositionProvider positionProvider;

        /// <summary>
        /// Simulation time delay, which is typically used for simulation of position fixes for chat recipients, 
        /// before they use the server to answer the chat message of the server.
        /// </summary>
        /// <returns> Simulated chatpicturedownload delay time.
        /// </returns>
        virtual public int PictureLoadingTimeMillis
        {
            get
            {
                // Random delay between 0 and the configured maximum picture load time; the
                // generator is seeded with milliseconds since 1970.
                return (int)((float)new System.Random((int)((System.DateTime.Now.Ticks - 621355968000000000L) / TimeSpan.TicksPerMillisecond)).NextDouble() * config.getMaxPictureLoadTimeMillis());
            }

        }

        /// <summary>
        /// The <tt>Service</tt>s, that should be started initial in this simulation.
        /// </summary>
        virtual public com.evrerio.me.client_modules.shared.Service[] StartServices
        {
            get
            {
                // Copies the configured services into a typed array; an element of another type
                // throws InvalidCastException.
                com.evrerio.me.client_modules.shared.Service[] result = new com.evrerio.me.client_modules.shared.Service[config.StartServices.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = (com.evrerio.me.client_modules.shared.Service)config.StartServices[i];
                }
                return result;
            }

        }
        virtual public string[] TraXUsersObservedForConnectedStatus
        {
            set
            {
                // nothing to do here; all TraX-users are added...
            }

        }

        /// <summary>
        /// singleton
        /// </summary>
        private static PushCoreSimulator instance_Renamed_Field;

        /// <summary>
        /// Starts disconnected, with no authentication error and position source 50 with an empty
        /// source list, the same state event type 3 restores.
        /// </summary>
        public PushCoreSimulator()
        {
            // create a new singleCPUThread that serves this class
            singleCPUThread = new SingleCPUThread();
            // current traxstatus of this simulation
            traxStatus = new TraXStatus();
            // default simulation states
            traxStatus.Connected = false;
            // assume no error...
            traxStatus.AuthenticationError = false;
            // Source 50 with an empty list is the initial and reset state, restored by event type
            // 3.
            traxStatus.setPositionSources(50, new sbyte[0]);

            // Only the first instance created becomes the singleton; later instances stay
            // separate.
            if (instance_Renamed_Field == null)
                instance_Renamed_Field = this;
        }

        /// <summary>
        /// initialize using a config file
        /// PushSimulatorConfig to configure from
        /// </summary>
        public virtual void init(PushSimulatorConfig config, string instanceKey)
        {
            this.config = config;
            // connect to outside world
            pluginController = (PushPluginController)PushPluginController.instance();
            // intalize new random seed
            RandomWaypointConfigurator x = config.RandomWayPointConfig;
            positionProvider = new RandomWaypointPositionProvider(x.MinLat, x.MaxLat, x.MinLng, x.MaxLng, config.StartPosition, x.Steps, x.MinSleepMillis, x.MaxSleepMillis, new Random((int)config.RandomSeed));
            // set itself to be the position notifier for the position poller
            positionProvider.PositionListener = this;
            // Reporting starts off; event type 4 turns it on and type 5 turns it off.
            positionProvider.stopReporting();
            // The provider must be registered as a periodic task before the thread starts, so it
            // runs from the first tick.
            singleCPUThread.addPeriodicTask(positionProvider, positionProvider.Periodicity);
            // pre-initial the events that we have to execute at configured times
            {
                SimulatedEvent currentEvent;
                for (int i = 0; i < config.Events.Count; i++)
                {
                    currentEvent = (SimulatedEvent)config.Events[i];
                    // Each configured event is scheduled at its occurrence time on the single
                    // worker thread, so handlers never run concurrently.
                    singleCPUThread.executeLater(new EventExecutionRunnable(this, currentEvent), currentEvent.OccuranceTime);
                }
            }

            // The worker thread starts only after all tasks are queued.
            new SupportClass.ThreadClass(new System.Threading.ThreadStart(singleCPUThread.Run)).Start();
        }

        /// <summary>close all simulated network connections</summary>
        public virtual void shutDown()
        {
            // Clearing the singleton makes the next call to instance() build a fresh simulator.
            singleCPUThread.die();
            // just in order that initUserAgent detectDevice might return new signal values
            instance_Renamed_Field = null;
        }

        /// <summary>
        /// Handle a simulated event from another thread.
        /// Input for simulated device. Mostly wraps RandomWaypointProvider-methods with
        /// notification functions in order to make them appear seamless from outside
        /// (see usage in plugin that uses us as an replacement for *.push.jar)
        /// </summary>
        /// <seealso cref="java.lang.Runnable">
        /// </seealso>
        /// <param name="toHandle">
        /// </param>
        private void  handleEventNow(SimulatedEvent toHandle)
        {
            // Event types: 0/1 connect and disconnect, 2/3 set and reset position sources, 4/5
            // start and stop reporting, 6/7 post and delete events, 8 services, 9/10 client
            // activation, 11 roaming, 13 update, 14 inject service, 15 replace events, 16 chat,
            // 17/18 quick tips, 19/20 busy state. Type 12 is not handled.
            switch (toHandle.EventType)
            {
                case SimulatedEvent.STATUS_CONNECT: 
                case SimulatedEvent.STATUS_DISCONNECT: 
                    // Type 0 sets connected and type 1 sets disconnected.
                    traxStatus.Connected = toHandle.EventType == SimulatedEvent.STATUS_CONNECT;
                    pluginController.traXStatusChanged(traxStatus);
                    break;

                case SimulatedEvent.STATUS_POSITIONED: 
                    sbyte[] posSrcAdditional = (sbyte[])toHandle.AdditionalData;
                    // Without extra data, position source 2 is used with a one-element list
                    // holding 2.
                    if (posSrcAdditional == null)
                    {
                        traxStatus.setPositionSources(2, new sbyte[]{2});
                    }
                    else
                    {
                        // The first element of the given list becomes the primary source; an empty
                        // array would throw.
                        traxStatus.setPositionSources(posSrcAdditional[0], posSrcAdditional);
                    }
                    // notify change
                    pluginController.traXStatusChanged(traxStatus);
                    break;

                case SimulatedEvent.STATUS_POSITION_LOST: 
                    traxStatus.setPositionSources(50, new sbyte[0]);
                    pluginController.traXStatusChanged(traxStatus);
                    break;

                case SimulatedEvent.START_POSITION_UPDATES: 
                    positionProvider.startReporting();
                    break;

                case SimulatedEvent.STOP_POSITION_UPDATES: 
                    positionProvider.stopReporting();
                    break;

                case SimulatedEvent.NEW_PUSH_EVENT: 
                    PushEvent toPost = (PushEvent)toHandle.AdditionalData;
                    pluginController.postUserEvent(toPost.getSubscriptionId(), toPost);
                    break;

                case SimulatedEvent.REMOVE_PUSH_EVENT: 
                    PushEvent toDiscard = (PushEvent)toHandle.AdditionalData;
                    pluginController.deleteUserEvent(toDiscard.getSubscriptionId(), toDiscard.getId());
                    break;

                case SimulatedEvent.STATUS_CLIENT_ACTIVATED: 
                case SimulatedEvent.STATUS_CLIENT_DEACTIVATED: 
                    pluginController.ClientActivated = toHandle.EventType == SimulatedEvent.STATUS_CLIENT_ACTIVATED;
                    break;

                case SimulatedEvent.NEW_SERVICE_LIST: 
                    pluginController.Services = (PersonalServices)toHandle.AdditionalData;
                    break;

                case SimulatedEvent.STATUS_ROAMING_ACTIVE: 
                    // Roaming is only ever switched on here; no event type turns it off.
                    traxStatus.Roaming = true;
                    pluginController.traXStatusChanged(traxStatus);
                    break;

                case SimulatedEvent.STATUS_UPDATE_AVAILABLE: 
                    // The update timestamp is the current time in milliseconds since 1970.
                    long updateServicesInMillis = (System.DateTime.Now.Ticks - 621355968000000000L) / TimeSpan.TicksPerMillisecond;
                    pluginController.UpdateAvailable = updateServicesInMillis;
                    break;

                case SimulatedEvent.NEW_SERVICE: 
                    pluginController.injectService((com.evrerio.me.client_modules.shared.Service)toHandle.AdditionalData);
                    break;

                case SimulatedEvent.REPLACE_EVENTS: 
                    PushEvent[] data = (PushEvent[])toHandle.AdditionalData;
                    // Replacement uses the subscription id of the first event; an empty array
                    // throws.
                    pluginController.replaceEvents(data[0].getSubscriptionId(), data);
                    break;

                case SimulatedEvent.INCOMING_CHAT_MESSAGE: 
                    PushEvent eventWithMessageAndPermission = (PushEvent)toHandle.AdditionalData;
                    pluginController.receiveChatMessage(eventWithMessageAndPermission.getSubscriptionId(), (ClientUserEvent)eventWithMessageAndPermission, "this is a fake test-message.");
                    break;

                // Types 17 and 18 mark the quick tip given in AdditionalData as not shown and
                // shown.
                case SimulatedEvent.STATUS_SHOW_QUICKTIP: 
                    ((PluginStatus)pluginController.CurrentStatus).setQuickTipShown((sbyte)toHandle.AdditionalData, false);
                    break;

                case SimulatedEvent.STATUS_HIDE_QUICKTIP: 
                    ((PluginStatus)pluginController.CurrentStatus).setQuickTipShown((sbyte)toHandle.AdditionalData, true);
                    break;

                // Busy state changes notify status listeners directly, without a TraX status
                // change.
                case SimulatedEvent.STATUS_BUSY_STATE_CHANGED: 
                    ((PluginStatus)pluginController.CurrentStatus).Busy = (sbyte)toHandle.AdditionalData;
                    pluginController.notifyStatusEventListeners();
                    break;

                case SimulatedEvent.STATUS_BUSY_STRING_CHANGED: 
                    ((PluginStatus)pluginController.CurrentStatus).setBusyString((System.String)toHandle.AdditionalData);
                    pluginController.notifyStatusEventListeners();
                    break;

                default: 
                    // Unknown types are logged and otherwise ignored.
                    pluginController.log(ILogger_Fields.ERROR, "unknown type of simulated event: " + toHandle.EventType);
                    break;
            }
        }

        /// <summary>
        /// Access to global instance of push core simulator (singleton).
        /// Note that due to the nature of an simulated Trax protocol, all most operations have no effect
        /// if the instance hasn't been initialised with PushSimulatorConfig yet.
        /// </summary>
        /// <returns> the current singleton instance of the <code>PushCoreSimulator</code>.
        /// </returns>
        public static PushCoreSimulator instance()
        {
            if (instance_Renamed_Field == null)
                instance_Renamed_Field = new PushCoreSimulator();
            return instance_Renamed_Field;
        }

        /// <summary>
        /// This method is a callback from the <code>RandomWaypointProvider</code> that creates
        /// simulated position updates in configurable intervals. These updates are synchronously delegated to the
        /// related plugin controller.
        /// </summary>
        /// <param name="pu">the recently computed position update that is delegated to the <code>PluginController</code> 
        /// </param>
        /// <seealso cref="com.evrerio.trax.client.positiontrack.simulator.RandomWaypointProvider">
        /// </seealso>
        public virtual void newPositionFix(PositionUpdate pu)
        {
            // Called on the worker thread, so the controller receives fixes synchronously there.
            pluginController.newPositionFix(pu);
        }

        /// <summary>
        /// Sends a chatMessage from a specific event to an explicit receiver of the
        /// event. Both event and sender are references to a user presentation in the
        /// context of a content provider (subscriptionID). Since these references may
        /// change for specific users at every instant, the target client must use these
        /// references directly in order to establish a chat session between this client
        /// and the target client.
        /// </summary>
        /// <param name="sourceEvent">the event from which this chatMessage should be sent. This requires
        /// that the target client can reply to the information context given by this event.
        /// usually this requires chatMode != off
        /// </param>
        /// <param name="message">the chat message that should be transmitted. </param>
        /// <param name="accessToken">upon PUSH_CORE being MIDP 1.0 this token is read and passed to the server for authentication, otherwise it is null </param>
        public virtual void sendChatMessage(com.evrerio.me.shared.events.UserEvent sourceEvent, System.String message, System.String accessToken, IChatListener listener)
        {
            // delayed confirmation dispatch
            singleCPUThread.execute(new ChatMessageFakeSender(this, listener));
            // eventually plus delayed answer
            if (config.Autoresponding)
            {
                // The automatic reply comes 3.5 s later; the cast to PushEvent throws for other
                // UserEvent types.
                singleCPUThread.executeLater(new FakeResponder(this, sourceEvent, ((PushEvent)sourceEvent).getSubscriptionId()), 3500);
            }
        }

        /// <summary>
        /// The simulator ignores service requirements and notification messages; these members do
        /// nothing.
        /// </summary>
        public virtual void setRequiredServices(long[] serviceIDs)
        {
        }

        public virtual void setRequiredServices(long[] serviceIDs, sbyte[] scales)
        {
        }

        public virtual sbyte[] handleNotificationDoAck(sbyte[] msg)
        {
            // Returns no acknowledgement payload.
            return null;
        }

        public virtual void handleNotificationNoAck(sbyte[] msg)
        {
        }

        public virtual void traXStatusChanged(TraXStatus newStatus)
        {
        }

        /// <summary>fake a single event execution instance. plan those with <code>SingleCPUThread.planExecutionOfSingle(new EventExecutionRunnable(SimulatedEvent simulatedEvent), at-time)</code></summary>
        private class EventExecutionRunnable : IThreadRunnable
        {
            virtual public PushCoreSimulator Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }
            /// <summary>store for access from inner runnable class</summary>
            internal SimulatedEvent myEvent;
            private void  InitBlock(PushCoreSimulator enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }
            private PushCoreSimulator enclosingInstance;
            public EventExecutionRunnable(PushCoreSimulator enclosingInstance, SimulatedEvent event_Renamed)
            {
                InitBlock(enclosingInstance);
                myEvent = event_Renamed;
            }

            public virtual void  Run()
            {
                Enclosing_Instance.pluginController.log(ILogger_Fields.INFO, "[PushCoreSimulator] executing event: " + myEvent.ToString());
                Enclosing_Instance.handleEventNow(myEvent);
            }
        }
        /// <summary>Fake a chat message to delegate back to a plugin listener.</summary>
        private class ChatMessageFakeSender : IThreadRunnable
        {
            virtual public PushCoreSimulator Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }
            private void  InitBlock(PushCoreSimulator enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }
            private PushCoreSimulator enclosingInstance;
            private IChatListener waiter;
            public ChatMessageFakeSender(PushCoreSimulator enclosingInstance, IChatListener answerTo)
            {
                InitBlock(enclosingInstance);
                waiter = answerTo;
            }

            public virtual void Run()
            {
                // sleep some time and send simulated ok - like server does.
                System.Random random = new System.Random((int)((System.DateTime.Now.Ticks - 621355968000000000L) / TimeSpan.TicksPerMillisecond));
                // Blocks the single worker thread for up to the configured maximum, or 10 ms if
                // that maximum is not positive, delaying every other scheduled task.
                Thread.Sleep(random.Next(Enclosing_Instance.config.MaxChatReceptionMillis > 0?Enclosing_Instance.config.MaxChatReceptionMillis:10));
                // Reports delivered with the configured probability; otherwise it reports code 1.
                waiter.messageComplete(random.NextDouble() < Enclosing_Instance.config.ChatReceptionProbability?com.evrerio.trax.shared.constants.Constants.CLIENT_NOTIFICATION_DELIVERED:(sbyte) 1);
            }
        }
        /// <summary>
        /// Insert a fake Responder for testing purposes
        /// </summary>
        private class FakeResponder : IThreadRunnable
        {
            virtual public PushCoreSimulator Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }
            private ClientUserEvent answer;
            private long subscriptionID;
            private void  InitBlock(PushCoreSimulator enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }
            private PushCoreSimulator enclosingInstance;
            public FakeResponder(PushCoreSimulator enclosingInstance, com.evrerio.me.shared.events.UserEvent toAnswer, long subscriptionID)
            {
                InitBlock(enclosingInstance);
                this.answer = new ClientUserEvent();
                this.subscriptionID = subscriptionID;
                this.answer.setId(toAnswer.getId());
                this.answer.setAnchor(toAnswer.getAnchor());
                this.answer.setOnExecute(toAnswer.getOnExecute());
                // The reply copies the id, anchor and action of the original event and prefixes
                // its description, so it attaches to the same event.
                this.answer.Presentation = new EventPresentation("response to:" + toAnswer.Presentation.Desc, toAnswer.Presentation.Headline, toAnswer.Presentation.IconUrl);
            }

            public virtual void Run()
            {
                Enclosing_Instance.pluginController.receiveChatMessage(subscriptionID, answer, "* automatic answer *");
            }
        }
    }
}
