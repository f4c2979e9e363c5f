/*
 * Carries a chat message and the id of the event it targets as a value that PBClientSerialisor can
 * write and read. serialize and deserialize leave the field encoding to the serialisor's
 * chat-message methods. Each then handles a trailing block, with an int length, that is kept for
 * fields added in newer versions.
 */
using System;
using com.evrerio.me.client_modules.shared.io;
namespace com.evrerio.me.client_modules.shared.protocol
{
    /// <summary> POJO to be serialized by the <code>PBClientSerialisor</code> and sent to the server side and vice versa.</summary>
    /// <seealso cref="com.evrerio.me.client_modules.shared.io.PBClientSerialisor">
    /// </seealso>
    [Serializable]
    public class ChatMessageOverNetwork : PBClientSerialisable
    {
        virtual public string EventIdOfTarget
        {
            get
            {
                return eventIdOfTarget;
            }

            set
            {
                this.eventIdOfTarget = value;
            }

        }
        virtual public string Message
        {
            get
            {
                return message;
            }

            set
            {
                this.message = value;
            }

        }

        private string eventIdOfTarget;
        private string message;

        public ChatMessageOverNetwork()
        {
        }

        /// <summary>
        /// Stores both arguments exactly as given; nothing here rejects a null id or message.
        /// </summary>
        public ChatMessageOverNetwork(string eventIdOfTarget, string message)
        {
            this.eventIdOfTarget = eventIdOfTarget;
            this.message = message;
        }

        public virtual void deserialize(PBClientSerialisor s)
        {
            // Reads the fields first and only then skips the int-length trailer, which mirrors the
            // order in serialize so the stream stays aligned.
            s.readChatMessageOverNetwork(this);
            s.Serialisor.skipIntLenBytesOfNewerVersion();
        }

        public virtual void serialize(PBClientSerialisor s)
        {
            s.writeChatMessageOverNetwork(this);
            // Writes an empty int-length trailer after the fields; deserialize skips that trailer
            // in the same position.
            s.Serialisor.writeZeroIntLenBytesForNewerVersion();
        }

        public virtual void v1SkipAware()
        {
        }
    }
}
