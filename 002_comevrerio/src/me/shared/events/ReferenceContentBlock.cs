/*
 * Content block that holds two arrays of short indices, one for starts and one for stops, and
 * reports the reference block type constant. It is serialised through PBSerialisor's
 * reference-block reader and writer, each followed by a short-length trailer for newer-version
 * bytes. Equality and hashing compare the array contents, not the array references.
 */
using com.evrerio.me.shared.io;
using com.evrerio.trax.shared.util;

namespace com.evrerio.me.shared.events
{

	public class ReferenceContentBlock:ContentBlock
	{
		public override sbyte ContentBlockType
		{
			get
			{
				return com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REFERENCE;
			}
			
		}
		public virtual short[] StartIndices
		{
			get
			{
				return startIndices;
			}
			
			set
			{
				startIndices = value;
			}
			
		}
		public virtual short[] StopIndices
		{
			get
			{
				return stopIndices;
			}
			
			set
			{
				stopIndices = value;
			}
			
		}
		/// <summary>
		/// Both arrays start empty, so the parameterless constructor gives non-null indices. The
		/// two-argument constructor stores whatever it is given, including null.
		/// </summary>
		private short[] startIndices = new short[0];
		private short[] stopIndices = new short[0];
		public ReferenceContentBlock():base()
		{
		}
		
		public ReferenceContentBlock(short[] startIndices, short[] stopIndices)
			:base()
		{
			this.startIndices = startIndices;
			this.stopIndices = stopIndices;
		}
		
		public override void  deserialize(PBSerialisor s)
		{
            s.readReferenceContentBlock(this);
            // This skip must come after the field read, so that bytes added by a newer writer are
            // consumed before the next object is read.
            s.Serialisor.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  serialize(PBSerialisor s)
		{
            s.writeReferenceContentBlock(this);
            // Writes a zero length, so readers know that no newer-version bytes follow.
            s.Serialisor.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			// With content hashes a and b the result is 31*(31+a)+b, so swapping the two arrays
			// usually changes the hash.
			result = prime * result + ArraysHelper.hashCode(startIndices);
			result = prime * result + ArraysHelper.hashCode(stopIndices);
			return result;
		}
		
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (obj == null)
				return false;
			// Because the runtime types must match exactly, a subclass instance never equals this
			// class, even with the same indices.
			if (GetType() != obj.GetType())
				return false;
			ReferenceContentBlock other = (ReferenceContentBlock) obj;
			if (!ArraysHelper.equals(startIndices, other.startIndices))
				return false;
			if (!ArraysHelper.equals(stopIndices, other.stopIndices))
				return false;
			return true;
		}
	}
}
