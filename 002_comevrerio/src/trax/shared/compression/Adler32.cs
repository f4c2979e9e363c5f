/*
 * Computes the RFC 1950 Adler-32 checksum over a slice of a signed byte array, continuing from a
 * previous checksum value.
 */
namespace com.evrerio.trax.shared.compression
{
	// adler32 checksum created from RFC1950. 
	
	internal class Adler32
	{
		
		private const int BASE = 65521;
		
		/// <summary>
		/// Bounds how many bytes are summed between modulo reductions, which keeps the running sums
		/// small.
		/// </summary>
		private const int NMAX = 5552;
		
		/// <summary>
		/// Pass 1 to start a new checksum; the result packs s2 in the high 16 bits and s1 in the
		/// low 16. For example, adler 1 with the single byte 97 gives s1 98 and s2 98, which is
		/// 0x00620062.
		/// </summary>
		internal virtual long adler32(long adler, sbyte[] buf, int index, int len)
		{
			if (buf == null)
			{
				return 1L;
			}
			
			long s1 = (adler & 0xffff);
			long s2 = ((adler >> 16) & 0xffff);
			while (len > 0)
			{
				int k = (len < NMAX?len:NMAX);
				len -= k;
				while (k >= 16)
				{
					// Masking with 0xff maps signed bytes to 0..255, so -1 counts as 255.
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					s1 += (buf[index++] & 0xff);
					s2 += s1;
					k -= 16;
				}
				if (k != 0)
				{
					do 
					{
						s1 += (buf[index++] & 0xff);
						s2 += s1;
					}
					while ((--k) != 0);
				}
				s1 %= BASE;
				s2 %= BASE;
			}
			return ((long) (s2 << 16) | s1);
		}
	}
}
