/*
 * An Action whose type code is PBConstants.ACTION_NONE and that carries no data of its own.
 * Because equality and hashing depend only on the runtime type, all plain NoAction instances are
 * interchangeable. Serialization goes through the serialisor's NoAction methods, followed by a
 * trailer with a byte length for newer versions.
 */
using System;

using com.evrerio.me.shared.io;
namespace com.evrerio.me.shared.events
{
    [Serializable]

    public class NoAction : Action
    {
        public override sbyte ActionType
        {
            get
            {
                return com.evrerio.me.shared.constants.PBConstants.ACTION_NONE;
            }

        }

        /// <summary>
        /// Executes this Action; may do nothing, e.g. if this action is just for quick access information
        /// </summary>
        public virtual void perform()
        {
        }

        public override void deserialize(PBSerialisor s)
        {
            s.readNoAction(this);
            s.Serialisor.skipByteLenBytesOfNewerVersion();
        }

        public override void serialize(PBSerialisor s)
        {
            s.writeNoAction(this);
            s.Serialisor.writeZeroByteLenBytesForNewerVersion();
        }

        public override void v1SkipAware()
        {
        }

        public override bool Equals(System.Object obj)
        {
            // Compares exact runtime types, so a plain NoAction does not equal an instance of a
            // subclass, even one that carries no data either.
            return obj != null && obj.GetType() == typeof(NoAction);
        }

        public override int GetHashCode()
        {
            // Hashes the runtime type, which matches Equals: every plain NoAction yields the same
            // hash code.
            return GetType().GetHashCode();
        }


        public override System.String ToString()
        {
            return "NoAction ()";
        }
    }
}
