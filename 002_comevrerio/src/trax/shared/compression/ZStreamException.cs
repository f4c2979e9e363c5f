/*
 * IOException subclass marked Serializable, with a parameterless constructor and one that takes a
 * message.
 */
using System;

namespace com.evrerio.trax.shared.compression
{

    [Serializable]
    public class ZStreamException:System.IO.IOException
    {
        public ZStreamException()
        {
        }

        public ZStreamException(System.String s):base(s)
        {
        }
    }
}
