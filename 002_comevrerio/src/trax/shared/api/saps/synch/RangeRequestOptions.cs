/*
 * Options for a range request: a sort position coordinate plus two sbyte flags, one for position
 * type and one for sorting. They are serialised through ApiSerialisor's options reader and writer,
 * each followed by the same short-length newer-version trailer that RangeRequest uses.
 */
namespace com.evrerio.trax.shared.api.saps.synch
{
	using com.evrerio.trax.shared.shape;
	using com.evrerio.trax.shared.api.io;
	using com.evrerio.trax.shared.io;

    public class RangeRequestOptions : com.evrerio.trax.shared.io.Serialisable 
    {

        /// <summary>
        /// The parameterless constructor leaves sortFlag at 0, which is the value of DO_SORT.
        /// </summary>
        public const sbyte DO_SORT = 0;
        public const sbyte NO_SORT= 1;
        /// <summary>
        /// These are static readonly rather than const, so they cannot be used as switch case
        /// labels.
        /// </summary>
        public static readonly sbyte ALL_NEW = 0;
        public static readonly sbyte NEW_IF_POSSIBLE = 1;


	    public virtual Coord SortPos
	    {
		    get
		    {
			    return sortPos;
		    }
		
		    set
		    {
			    sortPos = value;
		    }
	    }
	    public virtual sbyte PositionType
	    {
		    get
		    {
			    return positionFlag;
		    }
		
		    set
		    {
			    positionFlag = value;
		    }
	    }

	    public virtual sbyte SortFlag
	    {
		    get
		    {
			    return sortFlag;
		    }
		
		    set
		    {
			    sortFlag = value;
		    }
	    }

	    private Coord sortPos;
        private sbyte positionFlag;
        private sbyte sortFlag;

        public RangeRequestOptions(sbyte positionFlag, sbyte sortFlag, Coord sortPos) 
        {
            this.positionFlag = positionFlag;
            this.sortFlag = sortFlag;
            this.sortPos = sortPos;
        }
	
        public RangeRequestOptions() 
        {
        }
        

        public virtual void deserialize(Serialisor s) 
        {
            ((ApiSerialisor)s).readRangeRequestOptions(this);
            // Runs after the field read, so bytes from a newer writer are consumed before the next
            // object is read.
            s.skipShortLenBytesOfNewerVersion();
        }

       
        public virtual void serialize(Serialisor s) 
        {
            ((ApiSerialisor)s).writeRangeRequestOptions(this);
            s.writeZeroShortLenBytesForNewerVersion();
        }

       
        public virtual void v1SkipAware() 
        {
        }
    }
}
