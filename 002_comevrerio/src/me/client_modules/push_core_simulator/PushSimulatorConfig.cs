/*
 * Holds the settings of a push simulator: a random-waypoint configurator fixed at construction, a
 * start coordinate, a random seed, chat reception probability and delay limit, an autoresponding
 * flag, a picture load limit, and two synchronized lists for simulated events and start services.
 * The constructor creates both lists empty and seeds from the clock. The events list only grows
 * through addEvent, while the start-services list can be replaced whole through its setter.
 */
namespace com.evrerio.me.client_modules.push_core_simulator {
    using com.evrerio.trax.client.positiontrack.simulator;
    using com.evrerio.trax.shared.shape;

    using System.Collections;

    public class PushSimulatorConfig {
        private RandomWaypointConfigurator randomWayPointConfig;
        private Coord startPosition;
        private long randomSeed;
        private float chatReceptionProbability = 1.0f;
        private bool autoresponding = false;
        private int maxChatReceptionMillis = 10000;
        private int maxPictureLoadTimeMillis = 800;
        /// <summary>
        /// Synchronized wrapper, so addEvent may be called from several threads; Events hands out
        /// this same list object.
        /// </summary>
        private ArrayList eventsVector;
        private ArrayList startServices;

        public virtual RandomWaypointConfigurator RandomWayPointConfig {
            get {
                return randomWayPointConfig;
            }
        }

        public virtual Coord StartPosition {
            get {
                return startPosition;
            }
            set {
                this.startPosition = value;
            }
        }

        public virtual long RandomSeed {
            get {
                return randomSeed;
            }
            set {
                this.randomSeed = value;
            }
        }

        public virtual float ChatReceptionProbability {
            get {
                return chatReceptionProbability;
            }
            set {
                chatReceptionProbability = value;
            }
        }

        public virtual ArrayList Events {
            get {
                return eventsVector;
            }
        }

        public virtual int MaxChatReceptionMillis {
            get {
                return maxChatReceptionMillis;
            }
            set {
                this.maxChatReceptionMillis = value;
            }
        }

        public virtual bool Autoresponding {
            get {
                return autoresponding;
            }
            set {
                autoresponding = value;
            }
        }

        public virtual ArrayList StartServices {
            get {
                return startServices;
            }
            set {
                this.startServices = value;
            }
        }

        public PushSimulatorConfig(RandomWaypointConfigurator randmWaypointConfig) {
            randomWayPointConfig = randmWaypointConfig;
            eventsVector = ArrayList.Synchronized(new ArrayList(10));
            startServices = ArrayList.Synchronized(new ArrayList(10));
            // DateTime ticks count 100 ns units from year 1. Subtracting the tick count of
            // 1970-01-01 and dividing by 10000 ticks per millisecond gives milliseconds since that
            // date: a clock 1.5 s past it is 15000000 ticks over, giving seed 1500. DateTime.Now
            // is local time, so the value is shifted by the time-zone offset. Set RandomSeed
            // afterwards for repeatable runs.
            randomSeed = (System.DateTime.Now.Ticks - 621355968000000000L) / 10000; //1970-01-01
        }

        public virtual void addEvent(SimulatedEvent eventToAdd) {
            eventsVector.Add(eventToAdd);
        }

        /// <returns>Maximum image load time in milliseconds</returns>
        public virtual float getMaxPictureLoadTimeMillis() {
            return maxPictureLoadTimeMillis;
        }

        public virtual void setMaxPictureLoadTimeMillis(int maxPictureLoadTimeMillis) {
            this.maxPictureLoadTimeMillis = maxPictureLoadTimeMillis;
        }
    }
}
