/*
 * Checks the two zlib header bytes in the constructor, then hands the rest of the source stream to
 * a DeflateStream, which inflates the raw deflate data behind them; the stream is read-only and
 * cannot seek.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace com.evrerio.trax.shared.compression
{
	/// <summary>
	/// Reads zlib (RFC 1950) data and returns it inflated. The 2-byte header is checked; the
	/// Adler-32 trailer is not.
	/// </summary>
	public class ZInputStream:Stream
	{
		override public bool CanRead
		{
			get
			{
				return true;
			}
			
		}
		override public bool CanSeek
		{
			get
			{
				return false;
			}
			
		}
		override public bool CanWrite
		{
			get
			{
				return false;
			}
			
		}
		override public long Length
		{
			get
			{
				throw new NotSupportedException();
			}
			
		}
		override public long Position
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
			
		}
		private DeflateStream inflater;
		
		/// <summary>
		/// Reads the header from in_Renamed at once; a bad or dictionary header throws ZStreamException.
		/// </summary>
		public ZInputStream(Stream in_Renamed)
		{
			int cmf = in_Renamed.ReadByte();
			int flg = in_Renamed.ReadByte();
			// A negative byte means the source ended early; the low nibble 8 is the deflate
			// method, and the two bytes as one number must divide by 31, e.g. 0x78 0x9C gives
			// 30876 = 31 × 996.
			if (cmf < 0 || flg < 0 || (cmf & 0x0f) != 8 || ((cmf << 8) | flg) % 31 != 0)
			{
				throw new ZStreamException("incorrect zlib header");
			}
			// Flag bit 0x20 announces a preset dictionary, which DeflateStream cannot be given.
			if ((flg & 0x20) != 0)
			{
				throw new ZStreamException("preset dictionary not supported");
			}
			// The header bytes are already consumed, so DeflateStream starts at the raw deflate
			// data it expects.
			inflater = new DeflateStream(in_Renamed, CompressionMode.Decompress);
		}
		
		public override int Read(byte[] buffer, int offset, int count)
		{
			return inflater.Read(buffer, offset, count);
		}
		
		public override void  Flush()
		{
		}
		
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}
		
		public override void  SetLength(long value)
		{
			throw new NotSupportedException();
		}
		
		public override void  Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
		
		protected override void  Dispose(bool disposing)
		{
			if (disposing)
			{
				// The DeflateStream was made without leaveOpen, so disposing it also disposes
				// in_Renamed.
				inflater.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
