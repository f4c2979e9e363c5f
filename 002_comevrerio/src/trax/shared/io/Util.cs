/*
 * Static helpers for the binary wire format: big-endian packing of primitives into sbyte arrays,
 * length-prefixed strings, byte and short arrays on BinaryReader/BinaryWriter streams, and
 * whole-object round trips through a Serialisor. Primitive stream reads and writes are forwarded
 * to PlatformDependentIO. Strings are UTF-8 with a byte, short or int length prefix, and each
 * reader must be paired with the writer of the same prefix width. Byte and short arrays carry an
 * int count, and a null or empty array is written as count 0, which reads back as an empty array.
 */
using System;
using System.IO;
using com.evrerio.trax.shared.io.logging;
using ISerialisorFactory = com.evrerio.trax.shared.io.ISerialisorFactory;

namespace com.evrerio.trax.shared.io
{
    public class Util
    {
        /**
        * Describes the maximum len of each field.
        */
        private const int MAX_POSSIBLE_LEN = 200000000;
        #region Methods according to traxoline.io.Util

        /// <summary>
        /// Writes val most significant byte first into b[off] and b[off+1]; for example, 0x0102
        /// gives b[off]=1 and b[off+1]=2. The caller must leave room for 2 bytes.
        /// </summary>
        public static void putShort(sbyte[] b, int off, short val)
        {
            b[off + 1] = (sbyte)(((int)((uint)val >> 0)));
            b[off + 0] = (sbyte)(((int)((uint)val >> 8)));
        }

        /// <summary>
        /// Big-endian, 4 bytes starting at off: 0x01020304 gives 1, 2, 3, 4. The cast to sbyte
        /// keeps only the low 8 bits of each shifted value.
        /// </summary>
        public static void putInt(sbyte[] b, int off, int val)
        {
            b[off + 3] = (sbyte)((uint)val >> 0);
            b[off + 2] = (sbyte)((uint)val >> 8);
            b[off + 1] = (sbyte)((uint)val >> 16);
            b[off + 0] = (sbyte)((uint)val >> 24);
        }

        /// <summary>
        /// Stores the float's bit pattern from PlatformDependentIO in the same byte order as
        /// putInt, so getFloat reverses it.
        /// </summary>
        public static void putFloat(sbyte[] b, int off, float val)
        {
            int theInt = PlatformDependentIO.floatToIntBits(val);
            b[off + 3] = (sbyte)((uint)theInt >> 0);
            b[off + 2] = (sbyte)((uint)theInt >> 8);
            b[off + 1] = (sbyte)((uint)theInt >> 16);
            b[off + 0] = (sbyte)((uint)theInt >> 24);
        }

        /// <summary>
        /// Eight bytes with the most significant at off, mirrored by getLong.
        /// </summary>
        public static void putLong(sbyte[] b, int off, long val)
        {
            b[off + 7] = (sbyte)((ulong)val >> 0);
            b[off + 6] = (sbyte)((ulong)val >> 8);
            b[off + 5] = (sbyte)((ulong)val >> 16);
            b[off + 4] = (sbyte)((ulong)val >> 24);
            b[off + 3] = (sbyte)((ulong)val >> 32);
            b[off + 2] = (sbyte)((ulong)val >> 40);
            b[off + 1] = (sbyte)((ulong)val >> 48);
            b[off + 0] = (sbyte)((ulong)val >> 56);
        }

        /// <summary>
        /// Stores the double's 64-bit pattern in the same byte order as putLong.
        /// </summary>
        public static void putDouble(sbyte[] b, int off, double val)
        {
            long theLong = PlatformDependentIO.doubleToLongBits(val);
            b[off + 7] = (sbyte)((ulong)theLong >> 0);
            b[off + 6] = (sbyte)((ulong)theLong >> 8);
            b[off + 5] = (sbyte)((ulong)theLong >> 16);
            b[off + 4] = (sbyte)((ulong)theLong >> 24);
            b[off + 3] = (sbyte)((ulong)theLong >> 32);
            b[off + 2] = (sbyte)((ulong)theLong >> 40);
            b[off + 1] = (sbyte)((ulong)theLong >> 48);
            b[off + 0] = (sbyte)((ulong)theLong >> 56);
        }

        /// <summary>
        /// Only the high byte stays signed, so its sign becomes the short's sign: bytes 0xFF,0xFE
        /// give -2, and 0x01,0x02 give 258.
        /// </summary>
        public static short getShort(sbyte[] b, int off)
        {
            return (short)((b[off + 1] & 0xFF) + ((b[off + 0]) << 8));
        }

        /// <summary>
        /// The low three bytes are masked to 0..255 before shifting. The top byte is shifted
        /// unmasked, and its sign fills the result's top bits, so 0x80,0,0,0 gives int.MinValue.
        /// </summary>
        public static int getInt(sbyte[] b, int off)
        {

            return ((b[off + 3] & 0xFF) + ((b[off + 2] & 0xFF) << 8) +
                ((b[off + 1] & 0xFF) << 16) + ((b[off + 0]) << 24));
        }

        public static float getFloat(sbyte[] b, int off)
        {
            int val = ((b[off + 3] & 0xFF) + ((b[off + 2] & 0xFF) << 8) +
                ((b[off + 1] & 0xFF) << 16) + ((b[off + 0]) << 24));
            return PlatformDependentIO.intBitsToFloat(val);
        }

        /// <summary>
        /// The top byte is widened to long before the 56-bit shift, so the shift applies to a
        /// 64-bit value; the other seven bytes are masked with 0xFFL.
        /// </summary>
        public static long getLong(sbyte[] b, int off)
        {
            return ((b[off + 7] & 0xFFL) + ((b[off + 6] & 0xFFL) << 8) +
                ((b[off + 5] & 0xFFL) << 16) + ((b[off + 4] & 0xFFL) << 24) +
                ((b[off + 3] & 0xFFL) << 32) + ((b[off + 2] & 0xFFL) << 40) +
                ((b[off + 1] & 0xFFL) << 48) + (((long)b[off + 0]) << 56));
        }

        public static double getDouble(sbyte[] b, int off)
        {
            long theLong = ((b[off + 7] & 0xFFL) + ((b[off + 6] & 0xFFL) << 8) +
                ((b[off + 5] & 0xFFL) << 16) + ((b[off + 4] & 0xFFL) << 24) +
                ((b[off + 3] & 0xFFL) << 32) + ((b[off + 2] & 0xFFL) << 40) +
                ((b[off + 1] & 0xFFL) << 48) + (((long)b[off + 0]) << 56));
            return PlatformDependentIO.longBitsToDouble(theLong);
        }

        private static readonly sbyte[] NULLBYTES = new sbyte[0];

        /// <summary>
        /// A length of 0 returns one shared empty array, so callers must not write into the result.
        /// A negative length, or one of 200000000 or more, throws SystemException before anything
        /// is read.
        /// </summary>
        public static sbyte[] readBytes(BinaryReader din, int l)
        {
            if (l == 0)
            {
                return NULLBYTES;
            }
            else
            {
                if (l < 0 || l >= MAX_POSSIBLE_LEN)
                {
                    throw new SystemException(
                        "impossible that this correct. Supposed to read " + l + " bytes.");
                }

                return PlatformDependentIO.readFully(din, 0, l);
            }
        }

        /// <summary>
        /// Reads the int length prefix that writeBytes writes, then that many bytes.
        /// </summary>
        public static sbyte[] readBytes(BinaryReader din)
        {
            return readBytes(din, readInt(din));
        }

        /// <summary>
        /// date is passed by ref but is only read here.
        /// </summary>
        public static void writeDate(BinaryWriter out_Renamed, ref DateTime date)
        {
            PlatformDependentIO.writeDate(out_Renamed, date);
        }

        public static DateTime readDate(BinaryReader din)
        {
            return PlatformDependentIO.readDate(din);
        }

        /// <summary>
        /// Pairs with writeByteLenString: a one-byte length, then that many UTF-8 bytes.
        /// </summary>
        public static string readByteLenString(BinaryReader din)
        {
            int len = readByte(din);
            sbyte[] theBytes = PlatformDependentIO.readFully(din, 0, len);
            return System.Text.Encoding.GetEncoding("UTF-8").GetString(SupportClass.ToByteArray(theBytes));
        }

        /// <summary>
        /// Pairs with writeShortLenString: a 2-byte length, then that many UTF-8 bytes.
        /// </summary>
        public static string readShortLenString(BinaryReader din)
        {
            int len = readShort(din);
            sbyte[] theBytes = PlatformDependentIO.readFully(din, 0, len);
            return System.Text.Encoding.GetEncoding("UTF-8").GetString(SupportClass.ToByteArray(theBytes));
        }

        public static void writeByteLenString(BinaryWriter dout, string s)
        {
            sbyte[] sBytes = SupportClass.ToSByteArray(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(s));
            // The length is stored as one signed byte, so strings over 127 UTF-8 bytes are
            // rejected before anything is written.
            if (sBytes.Length > sbyte.MaxValue)
            {
                throw new IOException("string too long: " + sBytes.Length + " bytes. Allowed are only " + sbyte.MaxValue);
            }
            writeByte(dout, (sbyte)sBytes.Length);
            dout.Write(SupportClass.ToByteArray(sBytes));
        }
        public static void writeShortLenString(BinaryWriter dout, string s)
        {
            sbyte[] sBytes = SupportClass.ToSByteArray(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(s));
            // The length is stored as a signed short, so strings over 32767 UTF-8 bytes are
            // rejected before anything is written.
            if (sBytes.Length > short.MaxValue)
            {
                throw new IOException("string too long: " + sBytes.Length + " bytes. Allowed are only " + short.MaxValue);
            }
            writeShort(dout, (short)sBytes.Length);
            dout.Write(SupportClass.ToByteArray(sBytes));
        }

        /// <summary>
        /// Goes through writeBytes, so an empty string is written as length 0 and readIntLenString
        /// turns it back into an empty string.
        /// </summary>
        public static void writeIntLenString(BinaryWriter dout, string s)
        {
            sbyte[] sBytes = SupportClass.ToSByteArray(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(s));
            writeBytes(dout, sBytes);
        }

        /// <summary>
        /// Goes through readBytes, so the length limits there apply here too.
        /// </summary>
        public static string readIntLenString(BinaryReader din)
        {
            int len = readInt(din);
            sbyte[] theBytes = readBytes(din, len);
            return System.Text.Encoding.GetEncoding("UTF-8").GetString(SupportClass.ToByteArray(theBytes));
        }

        /// <summary>
        /// Null and empty both write a 0 count, so a null array reads back as an empty one.
        /// </summary>
        public static void writeBytes(BinaryWriter dout, sbyte[] b)
        {
            if (b == null || b.Length == 0)
            {
                writeInt(dout, 0);
            }
            else
            {
                writeInt(dout, b.Length);
                dout.Write(SupportClass.ToByteArray(b));
            }
        }

        /// <summary>
        /// Reads single bytes up to '\n' or end of stream and turns each byte into one char, so
        /// multi-byte UTF-8 is not combined and a '\r' before '\n' stays in the result. An empty
        /// line and end of stream both return null.
        /// </summary>
        public static string readLine(Stream inputStream)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            while (true)
            {
                int c;
                if ((c = inputStream.ReadByte()) == -1)
                    break;
                char character = (char)c;
                if (character == '\n')
                    break;
                buf.Append(character);
            }
            if (buf.Length == 0)
                return null;
            return buf.ToString();
        }

        public static double readDouble(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readDouble(in_Renamed);
        }

        public static float readFloat(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readFloat(in_Renamed);
        }

        public static int readInt(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readInt(in_Renamed);
        }

        public static long readLong(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readLong(in_Renamed);
        }

        public static sbyte readByte(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readByte(in_Renamed);
        }

        public static bool readBoolean(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readBoolean(in_Renamed);
        }

        public static short readShort(BinaryReader in_Renamed)
        {
            return PlatformDependentIO.readShort(in_Renamed);
        }
        #endregion

        public static void writeDouble(BinaryWriter out_Renamed, double value_Renamed)
        {
            PlatformDependentIO.writeDouble(out_Renamed, value_Renamed);
        }

        public static void writeFloat(BinaryWriter out_Renamed, float value_Renamed)
        {
            PlatformDependentIO.writeFloat(out_Renamed, value_Renamed);
        }

        public static void writeInt(BinaryWriter out_Renamed, int value_Renamed)
        {
            PlatformDependentIO.writeInt(out_Renamed, value_Renamed);
        }

        public static void writeLong(BinaryWriter out_Renamed, long value_Renamed)
        {
            PlatformDependentIO.writeLong(out_Renamed, value_Renamed);
        }

        public static void writeBoolean(BinaryWriter out_Renamed, bool value_Renamed)
        {
            PlatformDependentIO.writeBoolean(out_Renamed, value_Renamed);
        }

        public static void writeByte(BinaryWriter out_Renamed, sbyte value_Renamed)
        {
            PlatformDependentIO.writeByte(out_Renamed, value_Renamed);
        }

        public static void writeShort(BinaryWriter out_Renamed, short s)
        {
            PlatformDependentIO.writeShort(out_Renamed, s);
        }

        /// <summary>
        /// Serialises ser into a memory buffer through a writer-only Serialisor made by serFac. On
        /// any exception it logs and returns null instead of throwing.
        /// </summary>
        public static sbyte[] writeSerialisable(
    Serialisable ser, ISerialisorFactory serFac)
        {
            MemoryStream bos = new MemoryStream();
            com.evrerio.trax.shared.io.Serialisor out_Renamed = serFac.createInstance(null, new BinaryWriter(bos));
            try
            {
                ser.serialize(out_Renamed);
            }
            catch (Exception e)
            {
                TraXLog.log(TraXLog.ERROR, "exception happened ", e);
                return null;
            }

            return SupportClass.ToSByteArray(bos.ToArray());
        }

        /// <summary>
        /// Fills ser in place from bytes through a reader-only Serialisor. If anything throws, it
        /// logs and returns false, and ser may then hold partly read data.
        /// </summary>
        public static bool readSerialisable(sbyte[] bytes, Serialisable ser,
            ISerialisorFactory serFac)
        {
            com.evrerio.trax.shared.io.Serialisor din = serFac.createInstance(new BinaryReader(new
                MemoryStream(SupportClass.ToByteArray(bytes))), null);
            try
            {
                ser.deserialize(din);
            }
            catch (Exception e)
            {
                TraXLog.log(TraXLog.ERROR, "exception happened ", e);
                return false;
            }

            return true;
        }
        /**
    * Reads the next four bytes offset by the offset as int.
     *
     * @return int - The int built from the next 4 bytes.
     */
        public static int byteArrayToInt(sbyte[] b, int offset)
        {
            // Same big-endian order as getInt: for i = 0..3, byte offset+i is masked to 0..255 and
            // shifted by 24, 16, 8 and 0 bits.
            int value = 0;
            for (int i = 0; i < 4; i++)
            {
                int shift = (4 - 1 - i) * 8;
                value += (b[i + offset] & 0xFF) << shift;
            }
            return value;
        }

        /// <summary>
        /// Reads an int count, rejects a count above AbstractSocket.MAX_ALLOWED_IO_LEN with
        /// IOException, then reads that many shorts.
        /// </summary>
        public static short[] readShorts(BinaryReader din)
        {
            int len = readInt(din);
            if (len > AbstractSocket.MAX_ALLOWED_IO_LEN)
            {
                throw new IOException("pdu too big: " + len + " bytes. Allowed are only " + AbstractSocket.MAX_ALLOWED_IO_LEN);
            }
            short[] res = new short[len];

            for (int i = 0; i < len; i++)
            {
                res[i] = readShort(din);
            }

            return res;
        }

        /// <summary>
        /// Null or empty writes a 0 count. The length check matches the one in readShorts, so any
        /// written array can be read back.
        /// </summary>
        public static void writeShorts(BinaryWriter dout, short[] s)
        {
            if (s == null || s.Length == 0)
            {
                writeInt(dout, 0);
            }
            else
            {
                if (s.Length > AbstractSocket.MAX_ALLOWED_IO_LEN)
                {
                    throw new IOException("pdu too big: " + s.Length + " bytes. Allowed are only " + AbstractSocket.MAX_ALLOWED_IO_LEN);
                }

                writeInt(dout, s.Length);
                for (int i = 0; i < s.Length; i++)
                {
                    writeShort(dout, s[i]);
                }
            }

        }
    }
}
