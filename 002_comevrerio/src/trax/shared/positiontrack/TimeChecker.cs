using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
    /// <summary>
    /// This position checker returns a position update if <see cref="millis"/> time passed
    /// since the last update. If the checker is added to a <see cref="ZoneJob"/> and the
    /// zone job is also initialized and running, the position update is sent, otherwise it will be ignored
    /// by the position intepreter.
    /// </summary>
    public class TimeChecker : PositionChecker, NextUpdateEstimator, Serialisable
    {
        /// <summary>
        /// -1 until the first periodic update is sent, so the first call to triggersUpdate always
        /// fires.
        /// </summary>
        private long lastSend = -1;
        private int millis;

        /// <summary>
        /// Constructs a new <see cref="TimeChecker"/> which returns a new position update every <see cref="millis"/> milliseconds.
        /// </summary>
        /// <param name="millis">the number of milliseconds between two updates</param>
        public TimeChecker(int millis)
        {
            this.millis = millis;
        }

        public TimeChecker()
        {
        }

        public virtual int Millis
        {
            get { return millis; }
            set { millis = value; }
        }

        public virtual PositionUpdate triggersUpdate(PositionUpdate update)
        {
            // A periodic update is due once millis have passed since lastSend; the caller's update
            // is left untouched and a copy marked periodic is returned.
            if (MinMillisToNextUpdate <= 0)
            {
                PositionUpdate pu = update.clonePositionUpdate();
                pu.Cause = PositionUpdate.CAUSE_PERIODIC;
                // Ticks since 0001 minus the ticks up to 1970-01-01, divided by 10000 ticks per
                // millisecond, gives Unix time in milliseconds.
                lastSend = (DateTime.UtcNow.Ticks - 621355968000000000L)/ 10000;
                return pu;
            }

            return null;
        }

        public virtual void serialize(Serialisor s)
        {
            s.writeTimeChecker(this);
            // Writes an empty length block so a newer reader can find where any later fields would
            // start.
            s.writeZeroShortLenBytesForNewerVersion();
        }

        public virtual void deserialize(Serialisor s)
        {
            s.readTimeChecker(this);
            // Skips data written by a newer version so the reader stays aligned with the stream.
            s.skipShortLenBytesOfNewerVersion();
        }

        public virtual void v1SkipAware()
        {
        }

        public virtual long MinMillisToNextUpdate
        {
            get
            {
                // With lastSend at -1 this is strongly negative, so an update is due at once.
                // Example: millis 60000, 15000 ms since the last send gives 45000.
                long millisToNextUpdate = millis - ((DateTime.UtcNow.Ticks - 621355968000000000L)/10000 - lastSend);

                // Clamped at zero so callers never see a negative wait.
                if (millisToNextUpdate <= 0)
                    return 0;

                return millisToNextUpdate;
            }
        }

        public virtual int getMinDistanceToNextUpdate(CoordinateReferenceSystem refs,
                                                      Coord c)
        {
            // This checker never triggers on distance, so it reports a very large distance (2^30 -
            // 1).
            return 1073741823;
        }
    }
}
