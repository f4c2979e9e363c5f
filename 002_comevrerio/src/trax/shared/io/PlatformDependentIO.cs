/*
 * Provides static helpers that read and write primitives over BinaryReader and BinaryWriter in
 * big-endian order, rather than the little-endian order those classes use for their own multi-byte
 * methods. Integers are assembled byte by byte, most significant first. Floats and doubles pass
 * through BitConverter with their bytes reversed. Dates travel as a long count of milliseconds
 * since 1970. writeInt and writeLong build on writeShort and writeInt, and readDouble and
 * readFloat rely on readfBytes.
 */
using System;
using System.IO;

namespace com.evrerio.trax.shared.io
{
	public class PlatformDependentIO
	{
		/// <summary>
		/// offset is a number of stream bytes to read and discard before the payload, not an index
		/// into an array. ReadBytes returns fewer bytes at end of stream, so the result can be
		/// shorter than length. Each byte is reinterpreted as signed, so 200 becomes -56.
		/// </summary>
		internal static sbyte[] readFully(BinaryReader bin, int offset, int length)
		{
			bin.ReadBytes(offset);
			var b = bin.ReadBytes(length);
			var b2 = new sbyte[b.Length];
			for (var i=0; i<b.Length; i++) {
				b2[i] = (sbyte)b[i];
			}
			return b2;
		}

		internal static sbyte readByte(BinaryReader br)
		{
			// The cast reinterprets the byte as signed: 0xFF gives -1 and 0x7F stays 127.
			return (sbyte)br.ReadByte();
		}

        internal static bool readBoolean(BinaryReader br)
		{
			return br.ReadBoolean();
		}

        internal static void writeBoolean(BinaryWriter bw, bool b)
		{
			bw.Write(b);
		}

        internal static void writeByte(BinaryWriter bw, sbyte b)
		{
			bw.Write(b);
		}

        internal static int readInt(BinaryReader br)
        {
            int data=0;
				// C# evaluates operands left to right, so the first byte read becomes the most
				// significant. Bytes 00 00 01 02 give 258, and 80 00 00 00 gives int.MinValue.
				// ReadByte throws EndOfStreamException if the stream runs out.
				data = (br.ReadByte()<<24) | (br.ReadByte()<<16) | (br.ReadByte()<<8) | (br.ReadByte());
                return data;
        }

         internal static long readLong(BinaryReader br)
        {
                // Each byte is widened to long before shifting. An int shift count is masked to
                // its low 5 bits, so shifting an int by 32 or more would wrap instead of moving
                // the byte.
                return ((long)br.ReadByte()<<56) | ((long)br.ReadByte()<<48) | ((long)br.ReadByte()<<40) | ((long)br.ReadByte()<<32) | ((long)br.ReadByte()<<24) | ((long)br.ReadByte()<<16) | ((long)br.ReadByte()<<8) | br.ReadByte();
        }

        internal static short readShort(BinaryReader br)
        {
            // Masking to 16 bits and casting to short restores the sign: bytes FF FE give 0xFFFE,
            // which is -2.
            return (short) (((br.ReadByte() << 8) | (br.ReadByte())) & 0xFFFF);
        }
		
        internal static double readDouble(BinaryReader br) {
            // readfBytes stores the big-endian wire bytes back to front, which matches the order
            // BitConverter expects on a little-endian host.
            return BitConverter.ToDouble(readfBytes(br, 8, 0), 0);
        }

        internal static float readFloat(BinaryReader br) {
            return BitConverter.ToSingle(readfBytes(br, 4, 0), 0);
        }
        
        internal static void writeInt(BinaryWriter bw, int i) {
            // This writes the top two bytes here and lets writeShort write the low 16 bits, so
            // 0x01020304 goes out as 01 02 03 04.
            var b = (byte) (i >> 24);            
            bw.Write(b);
            b = (byte) (i >> 16);
            bw.Write(b);            
            writeShort (bw, (short) i);
        }

        internal static void writeLong(BinaryWriter bw, long i) {
            // This writes the top four bytes here, then the int cast keeps the low 32 bits for
            // writeInt.
            var b  = (byte)(i >>  56);
            bw.Write(b);
            b = (byte)(i >>  48);
            bw.Write(b);
            b = (byte)(i >>  40);
            bw.Write(b);
            b = (byte)(i >>  32);
            bw.Write(b);
            writeInt (bw, (int) i);
        }

        internal static void writeShort(BinaryWriter bw, short i) {
            // A byte cast keeps only the low 8 bits, so 0x1234 is written as 12 then 34.
            var b = (byte) (i >> 8);
            bw.Write(b);
            b = ((byte) i);
            bw.Write(b);
        }
        
        internal static void writeDouble(BinaryWriter bw, double i) {
             // writefBytes emits the BitConverter bytes last to first, mirroring readfBytes so a
             // value written here reads back unchanged.
             writefBytes(bw, BitConverter.GetBytes(i), 8);
        }

        internal static void writeFloat(BinaryWriter bw, float i) {
            writefBytes(bw, BitConverter.GetBytes(i), 4);
        }
        
        /// <summary>
        /// The array holds len + stuffed bytes, and the extra stuffed slots stay zero at the end;
        /// the callers here pass 0.
        /// </summary>
        private static byte[] readfBytes(BinaryReader r, int len, int stuffed) 
        {
            byte[] data = new byte[len+stuffed];
            for (int x=0; x<len; x++) {
                data[len-1-x] = r.ReadByte();
            }
            return data;
        }

        private static void writefBytes(BinaryWriter w, byte[] b, int len) {
            for (int x = 0; x < len; x++) {
                w.Write(b[b.Length-1-x]);
            }
        }

        internal static void reset(MemoryStream buff) 
        {
			// Truncating to zero empties the MemoryStream so the same buffer can be reused; Flush
			// on a MemoryStream has nothing to write.
			buff.SetLength(0);
			buff.Flush();
		}

        internal static float intBitsToFloat(int i) 
        {
            throw new Exception("The method or operation is not implemented.");
		}

		internal static double longBitsToDouble(long j) 
        {
            throw new Exception("The method or operation is not implemented.");
		}

		internal static long doubleToLongBits(double val) 
        {
            throw new Exception("The method or operation is not implemented.");	
		}

		internal static int floatToIntBits(float val) 
        {
            throw new Exception("The method or operation is not implemented.");
		}

		internal static void threadSleep(int time)
		{
			System.Threading.Thread.Sleep(time);
		}

		/*
		 * This method reads a.net DateTime type date from the given stream and returns it.
		 * Dates are encoded as a long value. The stream contains the number of milliseconds since
		 * January 1,1970 00:00:00. In .net, this date is defined by DateTime.Ticks = 621355968000000000
		 * Therefore, 621355968000000000 has to be added to the date read for conversion.
		 * */
		public static DateTime readDate(BinaryReader in_Renamed)
		{			
			// This is the inverse of writeDate: 1000 ms becomes 1000*10000 + 621355968000000000 =
			// 621355968010000000 ticks, which is 1970-01-01 00:00:01.
			return new DateTime(readLong(in_Renamed) * 10000L + 621355968000000000L); 
		}

		/*
		 * This method writes the given date to the given DataOutputStream.
		 * The number of milliseconds since January 1, 1970 is written as a long value.
		 */
		public static void writeDate(BinaryWriter out_Renamed, DateTime val)
		{					
			// Integer division truncates any sub-millisecond ticks, so a read-back date can differ
			// from the original by less than 1 ms.
			writeLong(out_Renamed, (val.Ticks - 621355968000000000L) / 10000L);
		}
	}
}
