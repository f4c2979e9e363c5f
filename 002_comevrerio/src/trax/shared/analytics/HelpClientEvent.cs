/*
 * An analytics client event that records which help screen was shown, with event type 1.
 * TypeSpecificInfo, equality, hashing and serialization each extend the ClientEvent base with the
 * screen field. The base part is always written and read before the screen field, then a
 * short-length trailer follows for newer versions. TutorialClientEvent builds on this class.
 */
using System;

using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.analytics
{

    public class HelpClientEvent:ClientEvent
    {

        private string screen = null;
        public virtual string Screen
        {
            get
            {
                return screen;
            }

            set
            {
                screen = value;
            }

        }
        public override string TypeSpecificInfo
        {
            get
            {
                // String concatenation turns a null screen into an empty string, so an unset
                // screen yields the base text followed by a bare '#'.
                return base.TypeSpecificInfo + "#" + screen;
            }

        }

        /// <summary>
        /// Event type 1 marks a help event; TutorialClientEvent overwrites it after this
        /// constructor has run.
        /// </summary>
        public HelpClientEvent()
        {
            this.eventType = 1;
        }

        public HelpClientEvent(string screen)
        {
            this.eventType = 1;

            this.screen = screen;
        }

        public override int GetHashCode()
        {
            int prime = 31;
            int result = base.GetHashCode();
            // Folds the screen into the base hash, so two events with equal base fields but
            // different screens usually hash apart; a null screen adds 0.
            result = prime * result + ((screen == null) ? 0 : screen.GetHashCode());
            return result;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            // Base fields are compared first, then the exact runtime type, then the screen, so a
            // TutorialClientEvent never equals a plain HelpClientEvent.
            if (!base.Equals(obj))
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            HelpClientEvent other = (HelpClientEvent) obj;
            if (screen == null)
            {
                if (other.screen != null)
                {
                    return false;
                }
            }
            else
            if (!screen.Equals(other.screen))
            {
                return false;
            }
            return true;
        }

        public override void serialize(Serialisor s)
        {
            // Order is fixed: base fields, then the screen, then an empty short-length trailer;
            // deserialize reads in the same order.
            base.serialize(s);

            s.writeHelpClientEvent(this);

            s.writeZeroShortLenBytesForNewerVersion();
        }

        public override void deserialize(Serialisor s)
        {
            base.deserialize(s);

            s.readHelpClientEvent(this);

            s.skipShortLenBytesOfNewerVersion();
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
            return "HelpClientEvent (" + screen + ")";
        }
    }
}
