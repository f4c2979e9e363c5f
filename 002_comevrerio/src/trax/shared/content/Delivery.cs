/*
 * Abstract Serialisable base for deliveries; subclasses supply reset, both serialisation
 * directions and a v1SkipAware hook.
 */
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
    public abstract class Delivery : Serialisable
    {
        public abstract void reset();
        
        public abstract void deserialize(Serialisor s);
        public abstract void serialize(Serialisor s);

        public abstract void v1SkipAware();
    }
}
