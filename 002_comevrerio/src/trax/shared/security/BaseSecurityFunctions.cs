namespace com.evrerio.trax.shared.security
{
	
	/// <summary>BaseSecurityFunctions offers some basic functions for authentification.
	/// provides signatures, that means: the hashed string of the concatenated bytes of username, password and nonce.
	/// 
	/// provides also a sha1 hash function and hex conversions.
	/// 
	/// The class has also a static instance for usage.
	/// </summary>
	public class BaseSecurityFunctions:IBaseSecurityFunctionsProvider
	{
		
		public static IBaseSecurityFunctionsProvider Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new BaseSecurityFunctions();
				}
				return instance;
			}
			
		}
		private static IBaseSecurityFunctionsProvider instance;
		
		private BaseSecurityFunctions()
		{
		}
		
		/// <summary> performs the SHA-1 hash algorithms on message.
		/// result is not base64 encoded.
		/// </summary>
		/// <returns> SHA-1 hash of message
		/// 
		/// </returns>
		public virtual sbyte[] sha1Hash(sbyte[] message)
		{
			// SHA-1 initial state. Values are kept in longs and reduced with % 4294967296 (2^32)
			// to get unsigned 32-bit arithmetic.
			long h0 = 0x67452301;
			long h1 = 0xEFCDAB89;
			long h2 = 0x98BADCFE;
			long h3 = 0x10325476;
			long h4 = 0xC3D2E1F0;
			
			int length = message.Length;
			long mlen = length * 8;
			
			// Room for the message, the 0x80 marker and the 8-byte length, rounded up to whole
			// 64-byte blocks: 0 bytes gives 64, 55 bytes (440 bits) gives 64, 56 bytes (448 bits)
			// gives 128.
			int realsize = (int) (((mlen + 1 + 64) / 512 + 1) * 64);
			
			short[] padded = new short[realsize];
			
			for (int i = 0; i < length; i++)
			{
				// Maps signed bytes to 0..255, e.g. -1 becomes 255.
				if (message[i] >= 0)
				{
					padded[i] = message[i];
				}
				else
				{
					padded[i] = (short) (256 + message[i]);
				}
			}
			
			// Marker right after the message; realsize always leaves at least 8 bytes after it for
			// the length.
			padded[length] = 128;
			
			// Bit length big-endian in the last four bytes; the four bytes before them stay zero.
			padded[realsize - 1] = (short) ((mlen & 0xFF));
			padded[realsize - 2] = (short) ((mlen & 0xFF00) >> 8);
			padded[realsize - 3] = (short) ((mlen & 0xFF0000) >> 16);
			padded[realsize - 4] = (short) ((mlen & unchecked(0xFF000000)) >> 24);
			
			long[] w = new long[80];
			
			for (int i = 0; i < realsize; i += 64)
			{
				for (int j = i; j < i + 64; j += 4)
				{
					// The first 16 words are the 64-byte block read big-endian, four bytes each.
					w[(j - i) / 4] = (((long) padded[j]) << 24) & unchecked(0xFF000000) | (((long) padded[j + 1]) << 16) & unchecked(0xFF0000) | (((long) padded[j + 2]) << 8) & unchecked(0xFF00) | padded[j + 3] & unchecked(0x00FF);
				}
				
				for (int j = 16; j < 80; j++)
				{
					// roll keeps bits above bit 31, so the result is reduced to 32 bits.
					w[j] = roll(1, w[j - 3] ^ w[j - 8] ^ w[j - 14] ^ w[j - 16]) % 4294967296L;
				}
				
				long a = h0;
				long b = h1;
				long c = h2;
				long d = h3;
				long e = h4;
				
				// 80 rounds in four groups of 20, each with its own f and k.
				for (int j = 0; j < 80; j++)
				{
					long f;
					long k;
					if (j < 20)
					{
						f = (b & c) ^ ((~ b) & d);
						k = 0x5a827999;
					}
					else if (j < 40)
					{
						f = (b ^ c) ^ d;
						k = 0x6ed9eba1;
					}
					else if (j < 60)
					{
						f = (b & c) | (b & d) | (c & d);
						k = 0x8f1bbcdc;
					}
					else
					{
						f = b ^ c ^ d;
						k = 0xca62c1d6;
					}
					
					long temp = (roll(5, a) + f + e + k + w[j]) % 4294967296L;
					e = d;
					d = c;
					// c is not reduced here; its high bits are removed later by the % on temp and
					// on h2.
					c = roll(30, b);
					b = a;
					a = temp;
				}
				
				h0 = (h0 + a) % 4294967296L;
				h1 = (h1 + b) % 4294967296L;
				h2 = (h2 + c) % 4294967296L;
				h3 = (h3 + d) % 4294967296L;
				h4 = (h4 + e) % 4294967296L;
			}
			
			sbyte[] hash = new sbyte[20];
			
			// Each h is written big-endian; the cast wraps bytes above 127, e.g. 0xEF becomes -17.
			hash[0] = (sbyte) ((h0 & unchecked(0xFF000000)) >> 24);
			hash[1] = (sbyte) ((h0 & unchecked(0x00FF0000)) >> 16);
			hash[2] = (sbyte) ((h0 & unchecked(0x0000FF00)) >> 8);
			hash[3] = (sbyte) ((h0 & unchecked(0x000000FF)) >> 0);
			
			hash[4] = (sbyte) ((h1 & unchecked(0xFF000000)) >> 24);
			hash[5] = (sbyte) ((h1 & unchecked(0x00FF0000)) >> 16);
			hash[6] = (sbyte) ((h1 & unchecked(0x0000FF00)) >> 8);
			hash[7] = (sbyte) ((h1 & unchecked(0x000000FF)) >> 0);
			
			hash[8] = (sbyte) ((h2 & unchecked(0xFF000000)) >> 24);
			hash[9] = (sbyte) ((h2 & unchecked(0x00FF0000)) >> 16);
			hash[10] = (sbyte) ((h2 & unchecked(0x0000FF00)) >> 8);
			hash[11] = (sbyte) ((h2 & unchecked(0x000000FF)) >> 0);
			
			hash[12] = (sbyte) ((h3 & unchecked(0xFF000000)) >> 24);
			hash[13] = (sbyte) ((h3 & unchecked(0x00FF0000)) >> 16);
			hash[14] = (sbyte) ((h3 & unchecked(0x0000FF00)) >> 8);
			hash[15] = (sbyte) ((h3 & unchecked(0x000000FF)) >> 0);
			
			hash[16] = (sbyte) ((h4 & unchecked(0xFF000000)) >> 24);
			hash[17] = (sbyte) ((h4 & unchecked(0x00FF0000)) >> 16);
			hash[18] = (sbyte) ((h4 & unchecked(0x0000FF00)) >> 8);
			hash[19] = (sbyte) ((h4 & unchecked(0x000000FF)) >> 0);
			return hash;
		}
		
		/// <summary>
		/// Rotates left within 32 bits only for inputs below 2^32; bits pushed past bit 31 are
		/// kept, so callers reduce the result.
		/// </summary>
		private long roll(int digits, long toRoll)
		{
			return (((toRoll) << digits) | ((toRoll) >> (32 - (digits))));
		}
		
		/// <summary> makes a signature with password directly as a String i.e no hashing of the password will
		/// be done in that method.
		/// 
		/// </summary>
		/// <returns> sha1(utf8(username :  password :  nonce))
		/// </returns>
		public virtual sbyte[] makeSignature(string username, string password, sbyte[] nonce)
		{
			// Parts are appended with no separator bytes; the ':' in the summaries only marks
			// concatenation.
			return this.sha1Hash(concatenate(SupportClass.ToSByteArray(SupportClass.ToByteArray(username)), SupportClass.ToSByteArray(SupportClass.ToByteArray(password)), nonce));
		}
		
		/// <summary> returns  sha1(utf8(username :   password :   byteArrayFromHexStr(nonce))), did the user knows the password
		/// to prove his identity, the result will be the same as given by remote.
		/// 
		/// </summary>
		/// <returns> sha1 bin cancetenated
		/// </returns>
		public virtual sbyte[] makeSignature(string username, string password, string nonce)
		{
			// An odd-length nonce string becomes an empty nonce instead of an error; non-hex
			// characters throw.
			return this.makeSignature(username, password, this.hexStrToByteArr(nonce));
		}
		
		/// <summary> makes a signature from the username, the SHA-1 hash of the credentials,
		/// the password and the nonce.
		/// 
		/// </summary>
		/// <returns> sha1(utf8(username) :  sha1(utf8(credentials)) :  utf8(password) :  nonce)
		/// 
		/// </returns>
		public virtual sbyte[] makeSignatureFromUserCredentials(string username, string credentials, string password, sbyte[] nonce)
		{
			// credentials is hashed on its own first, so its 20-byte digest, not its text, goes
			// between username and password.
			return this.sha1Hash(concatenate(SupportClass.ToSByteArray(SupportClass.ToByteArray(username)), this.sha1Hash(SupportClass.ToSByteArray(SupportClass.ToByteArray(credentials))), SupportClass.ToSByteArray(SupportClass.ToByteArray(password)), nonce));
		}
		
		private sbyte[] concatenate(sbyte[] bytes, sbyte[] bytes2, sbyte[] bytes3, sbyte[] bytes4)
		{
			// Keeps argument order; a null array throws.
			sbyte[] ba = new sbyte[bytes.Length + bytes2.Length + bytes3.Length + bytes4.Length];
			
			int pos = 0;
            for(int i = 0; i < bytes.Length; i++)
            {
                ba[pos] = bytes[i];
                pos ++;
            }
			
            for (int i = 0; i < bytes2.Length; i++)
            {
                ba[pos] = bytes2[i];
                pos++;
            }
			
            for (int i = 0; i < bytes3.Length; i++)
            {
                ba[pos] = bytes3[i];
                pos++;
            }
			
			
            for (int i = 0; i < bytes4.Length; i++)
            {
                ba[pos] = bytes4[i];
                pos++;
            }
			
			return ba;
		}
		
		private sbyte[] concatenate(sbyte[] bytes, sbyte[] bytes2, sbyte[] bytes3)
		{
			sbyte[] ba = new sbyte[bytes.Length + bytes2.Length + bytes3.Length];
			
			int pos = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                ba[pos] = bytes[i];
                pos++;
            }
			
            for (int i = 0; i < bytes2.Length; i++)
            {
                ba[pos] = bytes2[i];
                pos++;
            }
			
            for (int i = 0; i < bytes3.Length; i++)
            {
                ba[pos] = bytes3[i];
                pos++;
            }
			
			return ba;
		}
		
		/// <summary> returns if the sha1Hash is equal to sha1(username : password : nonce).
		/// make sure you're using the right nonce. otherwise this test will fail
		/// 
		/// </summary>
		/// <returns> boolean
		/// </returns>
		public virtual bool test4Authenticity(string username, string password, sbyte[] nonce, string hash2Test)
		{
			// An odd-length hash2Test becomes empty, fails the length check and gives false.
			return this.test4Authenticity(username, password, nonce, this.hexStrToByteArr(hash2Test));
		}
		
		/// <summary> test4Authenticity with nonce as hex-String representation...
		/// 
		/// </summary>
		/// <returns> boolean
		/// </returns>
		/// <seealso cref="#test4Authenticity(String, String, byte[], byte[])">
		/// </seealso>
		public virtual bool test4Authenticity(string username, string password, string nonce, string hash2Test)
		{
			return this.test4Authenticity(username, password, this.hexStrToByteArr(nonce), this.hexStrToByteArr(hash2Test));
		}
		
		/// <summary> test4Authenticity with hash2Test already as bytes - no need for hexStrToByteArr(String)...
		/// 
		/// </summary>
		/// <seealso cref="#test4Authenticity(String, String, byte[], String)">
		/// </seealso>
		public virtual bool test4Authenticity(string username, string password, sbyte[] nonce, sbyte[] hash2Test)
		{
			return this.byteArrEquals(this.sha1Hash(concatenate(SupportClass.ToSByteArray(SupportClass.ToByteArray(username)), SupportClass.ToSByteArray(SupportClass.ToByteArray(password)), nonce)), hash2Test);
		}
		
		
		public virtual string byteArrToHexStr(sbyte[] nonce)
		{
			System.Text.StringBuilder hexString = new System.Text.StringBuilder();
			for (int i = 0; i < nonce.Length; i++)
			{
				int val = nonce[i];
				// Turns a signed byte into 0..255, e.g. -1 gives 255 and "ff".
				val = val & unchecked(0xff);
				
				string hexVal = System.Convert.ToString(val, 16);
				
				// Pads single digits so every byte takes two characters, e.g. 10 gives "0a".
				if (hexVal.Length < 2)
				{
					hexString.Append("0");
				}
				hexString.Append(hexVal);
			}
			return hexString.ToString();
		}
		
		public virtual sbyte[] hexStrToByteArr(string hex)
		{
			// Odd length returns an empty array rather than throwing.
			if (hex.Length % 2 != 0)
			{
				// must be dividable by 2
				return new sbyte[0];
			}
			else
			{
				int length = hex.Length / 2;
				char[] chars = hex.ToCharArray();
				sbyte[] intArr = new sbyte[length];
				for (int i = 0; i < length; i++)
				{
					// The high digit times 16 can exceed 127 and wraps: 'f' gives 240, stored as
					// -16; adding 15 gives -1, the byte 0xff.
					intArr[i] = (sbyte) (this.charToHexDigit(chars[2 * i]) * 16);
					intArr[i] = (sbyte) (intArr[i] + this.charToHexDigit(chars[2 * i + 1]));
				}
				return intArr;
			}
		}
		
		private sbyte charToHexDigit(char c)
		{
			if ((c >= '0') && (c <= '9'))
			{
				// 48, 97 and 65 are the character codes of '0', 'a' and 'A'; both letter cases are
				// accepted.
				return (sbyte) (c - 48);
			}
			else if ((c >= 'a') && (c <= 'f'))
			{
				return (sbyte) (10 + c - 97);
			}
			else if ((c >= 'A') && (c <= 'F'))
			{
				return (sbyte) (10 + c - 65);
			}
			else
			{
				throw new System.Exception("not a hex Number!");
			}
		}

		public virtual bool byteArrEquals(sbyte[] arrOne, sbyte[] arrTwo)
		{
			// Different lengths return false at once; a null array throws.
			if (arrOne.Length == arrTwo.Length)
			{
				int diff = 0;
				// Always covers every byte instead of stopping at the first difference, so the
				// running time does not depend on where the arrays differ.
				for (int i = 0; i < arrOne.Length; i++)
				{
					diff |= arrOne[i] ^ arrTwo[i];
				}
				return diff == 0;
			}
			else
			{
				return false;
			}
		}
	}
}
