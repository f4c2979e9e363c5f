/*
 * A help event for tutorials that also records how long the tutorial was shown, in milliseconds,
 * with event type 3. Each member extends its HelpClientEvent counterpart, adding the time after
 * the screen data. Its serialized form nests the layers: ClientEvent fields, the screen and its
 * short-length trailer, then the time and an int-length trailer.
 */
using System;

using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.analytics
{

    public class TutorialClientEvent:HelpClientEvent
    {
        private int timeShownInMillis;
        public virtual int TimeShownInMillis
        {
            get
            {
                return timeShownInMillis;
            }

            set
            {
                timeShownInMillis = value;
            }

        }
        public override string TypeSpecificInfo
        {
            get
            {
                // Appends the time after the help info; for example, base text X with screen intro
                // and 1500 ms gives X#intro#1500.
                return base.TypeSpecificInfo + "#" + timeShownInMillis;
            }

        }



        public TutorialClientEvent():base()
        {
            // base() first sets event type 1, and this line then replaces it with 3. The screen
            // can only be set afterwards through the Screen setter.
            this.eventType = 3;
        }

        public override int GetHashCode()
        {
            int prime = 31;
            int result = base.GetHashCode();
            // Default unchecked int arithmetic wraps on overflow here instead of throwing.
            result = prime * result + timeShownInMillis;
            return result;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (!base.Equals(obj))
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            TutorialClientEvent other = (TutorialClientEvent) obj;
            // Reached only after HelpClientEvent.Equals has matched the base fields, the screen
            // and the exact type, so only the time is left to compare.
            if (timeShownInMillis != other.timeShownInMillis)
            {
                return false;
            }
            return true;
        }

        public override void serialize(Serialisor s)
        {
            base.serialize(s);

            s.writeTutorialClientEvent(this);

            // Uses an int-length trailer, unlike the short-length one HelpClientEvent writes, so
            // deserialize must skip with the matching int variant.
            s.writeZeroIntLenBytesForNewerVersion();
        }

        public override void deserialize(Serialisor s)
        {
            base.deserialize(s);

            s.readTutorialClientEvent(this);

            s.skipIntLenBytesOfNewerVersion();
        }

        /// <summary>
        /// Override this method to encapsulate any code for deserializing v1 protocol objects need to do.
        /// Normally, it will complement s.skipBytesOfNewerVersion()
        /// </summary>    
        public override void v1SkipAware()
        {
            // deliberately left blank
        }

        public override string ToString()
        {
            return "TutorialClientEvent (" + timeShownInMillis + ")";
        }
    }
}
