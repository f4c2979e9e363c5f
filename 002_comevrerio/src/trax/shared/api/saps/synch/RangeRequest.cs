/*
 * Synchronous request, type 8, that asks for data inside a GenericShape and carries
 * RangeRequestOptions with a sort position and flags. The constructors never set the app id; it
 * arrives later through integrateAppId. Serialisation casts the Serialisor to ApiSerialisor and
 * then handles the short-length newer-version trailer. Visiting casts the visitor to
 * SynchronousRequestVisitable and calls visitRangeRequest.
 */
namespace com.evrerio.trax.shared.api.saps.synch
{
	using com.evrerio.trax.shared.shape;
	using com.evrerio.trax.shared.saps;
	using com.evrerio.trax.shared.api.io;
	using com.evrerio.trax.shared.io;

    public class RangeRequest:SynchronousRequest, Serialisable, AppIdIntegrator, ResolvableNames
    {
        virtual public sbyte RequestType
        {
            get
            {
                return 8;
            }
		
        }
        virtual public System.String AppId
        {
            get
            {
                return appId;
            }
		
        }
        virtual public GenericShape Shape
        {
            get
            {
                return this.shape;
            }
		
            set
            {
                this.shape = value;
            }
		
        }
        virtual public RangeRequestOptions Options
        {
            get
            {
                return options;
            }
		
            set
            {
                options = value;
            }
		
        }
        /// <summary>
        /// Reads from options, so options must be set first; after the parameterless constructor it
        /// stays null until Options is assigned or deserialize runs.
        /// </summary>
        virtual public Coord Position
        {
            get
            {
                return options.SortPos;
            }
		
        }
        /// <summary>
        /// Returns the radius of the first included circle, or -1 when that first slot holds null.
        /// </summary>
        virtual public int Distance
        {
            get
            {
                Circle c = shape.IncludedCircles[0];

                if (c != null)
                {
                    return c.Radius;
                }

                return - 1;
            }
		
        }
        private GenericShape shape;
        private System.String appId;
        private RangeRequestOptions options;

        public RangeRequest(GenericShape shape, RangeRequestOptions opts)
        {
            this.options = opts;
            this.shape = shape;
        }

        /// <summary>
        /// The copy shares the same shape and options objects. appId is not carried over, so it
        /// stays null until integrateAppId is called on the copy.
        /// </summary>
        public virtual SynchronousRequest copyFlat()
        {
            return new RangeRequest(this.shape, this.options);
        }

        public RangeRequest()
        {
        }

        /// <summary>
        /// The argument must be an ApiSerialisor; any other Serialisor makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public virtual void serialize(Serialisor s)
        {
            ((ApiSerialisor) s).writeRangeRequest(this); 
            // A zero length tells readers that no newer-version bytes follow this request.
            s.writeZeroShortLenBytesForNewerVersion();
        }

        public virtual void deserialize(Serialisor s)
        {
            ((ApiSerialisor) s).readRangeRequest(this);
            s.skipShortLenBytesOfNewerVersion();
        }

        public virtual void v1SkipAware()
        {
        }

        public virtual void integrateAppId(System.String appId)
        {
            this.appId = appId;
        }

        public virtual void visitRequest(BasicSynchronousRequestVisitable visitable)
        {
            ((SynchronousRequestVisitable) visitable).visitRangeRequest(this);
        }

        /// <summary>
        /// Does nothing, because this request has no names to resolve.
        /// </summary>
        public virtual void resolveNames(NameResolver nr)
        { }
    }
}
