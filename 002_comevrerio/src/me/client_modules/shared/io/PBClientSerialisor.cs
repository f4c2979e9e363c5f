/*
 * Pairs a Serialisor from SerialisorFactoryFactory with its own copies of the same reader and
 * writer, so general serialisation and the chat-message methods share one stream. The In and Out
 * setters update both copies together. The static helpers build byte-array-backed instances: one
 * runs an object's serialize into memory and returns the bytes, the other wraps a byte array for
 * reading.
 */
using sys = System;
using com.evrerio.trax.shared.io;
using com.evrerio.me.client_modules.shared.protocol;
namespace com.evrerio.me.client_modules.shared.io
{
public class PBClientSerialisor
{
    public virtual Serialisor Serialisor
    {
        get
        {
            return serialisor;
        }
        
    }
    public virtual System.IO.BinaryReader In
    {
        set
        {
            // Both the wrapper and the inner serialisor must point at the same reader, or chat
            // reads and general reads would consume different streams.
            in_Renamed = value;
            serialisor.In = value;
        }
        
    }
    public virtual System.IO.BinaryWriter Out
    {
        set
        {
            out_Renamed = value;
            serialisor.Out = value;
        }
        
    }
    
    private System.IO.BinaryReader in_Renamed = null;
    private System.IO.BinaryWriter out_Renamed = null;
    
    private Serialisor serialisor;
    
    public PBClientSerialisor(System.IO.BinaryReader in_Renamed, System.IO.BinaryWriter out_Renamed)
    {
        serialisor = SerialisorFactoryFactory.Instance.createInstance(in_Renamed, out_Renamed);
        this.in_Renamed = in_Renamed;
        this.out_Renamed = out_Renamed;
    }
    
    public static sbyte[] serializableAsBytes(PBClientSerialisable source)
    {
        System.IO.MemoryStream postBuffer = new System.IO.MemoryStream(0);
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(postBuffer);
        // The reader is null, so this instance can only write.
        PBClientSerialisor serialisor = new PBClientSerialisor(null, writer);
        source.serialize(serialisor);
        
        // Everything source wrote into the memory buffer is returned, converted from byte to
        // sbyte.
        return SupportClass.ToSByteArray(postBuffer.ToArray());
    }
    
    public static PBClientSerialisor getByteArraySerialisor(sbyte[] input)
    {
        System.IO.MemoryStream postBufferIn = new System.IO.MemoryStream(SupportClass.ToByteArray(input));
        System.IO.BinaryReader inPostBuffer = new System.IO.BinaryReader(postBufferIn);
        // The writer is null, so this instance can only read.
        return new PBClientSerialisor(inPostBuffer, null);
    }
    
    public  virtual void  readChatMessageOverNetwork(ChatMessageOverNetwork c)
    {
        // Reads the target event id and then the message, the same order
        // writeChatMessageOverNetwork writes them; changing either side breaks the other.
        c.EventIdOfTarget = Util.readIntLenString(in_Renamed);
        c.Message = Util.readIntLenString(in_Renamed);
    }
    
    public  virtual void  writeChatMessageOverNetwork(ChatMessageOverNetwork c)
    {
        
        Util.writeIntLenString(out_Renamed, c.EventIdOfTarget);
        Util.writeIntLenString(out_Renamed, c.Message);
    }
}
}
