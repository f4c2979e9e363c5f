/*
 * Converts ClientSerialisable objects to and from signed byte arrays through an in-memory
 * ClientSerialisor. Any exception is logged and reported as null or false instead of being thrown.
 */
using System;
using Log = com.evrerio.trax.shared.io.logging.TraXLog;
namespace com.evrerio.trax.client.io
{
	
	public class ClientUtil
	{
		
		public static sbyte[] writeClientSerialisable(ClientSerialisable ser)
		{
			System.IO.MemoryStream baos = new System.IO.MemoryStream();
			// The serialisor gets only a writer here, and only a reader in readSerialisable.
			ClientSerialisor cser = new ClientSerialisor(null, new System.IO.BinaryWriter(baos));
			try
			{
				ser.serialize(cser);
			}
			catch (System.Exception e)
			{
				Log.log(Log.LOG_LEVEL_WARNING, "exception happened ", e);
				return null;
			}
			return SupportClass.ToSByteArray(baos.ToArray());
		}
		
		public static bool readSerialisable(sbyte[] bytes, ClientSerialisable ser)
		{
			ClientSerialisor cser = new ClientSerialisor(new System.IO.BinaryReader(new System.IO.MemoryStream(SupportClass.ToByteArray(bytes))), null);
			try
			{
				// On failure, ser may already hold part of the read data even though false is
				// returned.
				ser.deserialize(cser);
			}
			catch (System.Exception e)
			{
                Log.log(Log.LOG_LEVEL_WARNING, "exception happened ", e);
				return false;
			}
			return true;
		}
	}
}
