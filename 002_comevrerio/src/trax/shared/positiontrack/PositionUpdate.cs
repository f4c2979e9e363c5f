using System;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.positiontrack
{
    /// <summary>
    /// A <see cref="PositionUpdate"/> encapsulates a position update issued by the positioning system of a mobile device.
    /// It holds the following attributes:
    /// <list type="">
    ///   <item><description>The position itself as a Coord instance</description></item>
    ///   <item><description>The coordinate reference system in which the coordinate is given as a <see cref="CoordinateReferenceSystem"/> instance</description></item>
    ///   <item><description>The affirmed residential time in seconds</description></item>
    ///   <item><description>The time the update was issued as a <see cref="DateTime"/> instance</description></item>
    ///   <item><description>The positioning method (GPS etc.) as a byte value</description></item>
    ///   <item><description>A valid flag which is true if the position is valid, i.e. a positioning method has been
    ///   able to find a position</description></item>
    ///  </list>
    /// </summary>
    public class PositionUpdate : Serialisable
    {
        private Coord p;
        /// <summary>
        /// The reference system id defaults to 1 and the method defaults to GPS (0).
        /// </summary>
        private sbyte refSystemId = (sbyte)1;
        private DateTime time;
        private sbyte posMeth = (sbyte)0;
        private FieldList additionalInfo;
        
        public static readonly sbyte METHOD_GPS = 0;
        public static readonly sbyte METHOD_SIMULATOR = 4;
        public static readonly sbyte METHOD_LOCAL_CELL_ID = 2;
        public static readonly sbyte METHOD_MANUAL_OR_UNSPECIFIED = 3;

        public static readonly sbyte CAUSE_UNKNOWN = 0;
        public static readonly sbyte CAUSE_PERIODIC = 1;
        public static readonly sbyte CAUSE_DISTANCE = 2;
        public static readonly sbyte CAUSE_ZONE_ENTERED = 3;
        public static readonly sbyte CAUSE_ZONE_LEFT = 4;

        /// <summary>
        /// Updates are valid unless a caller marks them otherwise.
        /// </summary>
        private bool valid = true;

        /// <summary>
        /// Constructs a new <see cref="PositionUpdate"/> instance with the given position.
        /// </summary>
        /// <param name="p">a position</param>
        public PositionUpdate(Coord p)
        {
            this.p = p;
        }

        public PositionUpdate()
        {
        }

        public virtual bool Valid 
        {
            get { return valid; }
            set { valid = value;}
        }

        public virtual sbyte Cause
        {
            get
            {
                // The cause is not a field of its own; it lives in the additional field list, and
                // a missing entry reads as CAUSE_UNKNOWN.
                ByteField cause = PositionUpdateFieldManager.getCause(this);

                if (cause == null)
                    return CAUSE_UNKNOWN;

                return cause.Value;
            }
            // Setting the cause changes the additional field list, so a copy must not share that
            // list with its original.
            set { PositionUpdateFieldManager.setCause(this, value); }
        }

        public virtual Coord Position
        {
            get { return p; }
            set { p = value; }
        }

        public virtual sbyte PositioningMethod
        {
            get { return posMeth; }
            set { posMeth = value; }
        }

        public virtual DateTime Time
        {
            get { return time; }
            set { this.time = value; }
        }

        public virtual sbyte CoordinateReferenceSystemId
        {
            get { return refSystemId; }
            set { this.refSystemId = value; }
        }

        public virtual FieldList AdditionalInfo
        {
            get { return additionalInfo; }
            set { this.additionalInfo = value; }
        }

        /// <summary>
        /// Creates an exact copy of this object which is detached from the time behaviour
        /// of the original. This means changing the validity in that clone will not change
        /// the original and vice versa.
        /// </summary>
        /// <returns>Clone of this objetc</returns>
        public virtual PositionUpdate clonePositionUpdate()
        {
            PositionUpdate pu = new PositionUpdate();
            
            // The Coord reference is shared, not copied; changing it in place affects both
            // updates.
            pu.p = p;
            pu.refSystemId = refSystemId;
            pu.time = time;
            pu.posMeth = posMeth;
            pu.valid = valid;

            // Deep copy of the additional fields
            if (additionalInfo != null)
            {
                pu.additionalInfo = new FieldList();
                
                Field[] fields = additionalInfo.Fields;

                // When the list has no field array, the copy gets an empty FieldList rather than
                // null.
                if (fields != null)
                {
                    int fieldListLength = fields.Length;
                    
                    Field[] newFields = new Field[fieldListLength];

                    for (int i = 0; i < fieldListLength; i++)
                    {
                        newFields[i] = fields[i].cloneField();
                    }
                    
                    pu.additionalInfo.Fields = newFields;
                }            
            }

            return pu;
        }

        public override System.String ToString()
        {
            // "r" formats the time as an RFC1123 date string.
            return "point: " + p + " refSys: " + CoordinateReferenceSystem.getInstanceById(refSystemId) + " date: " + time.ToString("r") + " valid: " + valid;
        }

        public virtual void serialize(Serialisor s)
        {
            s.writePositionUpdate(this);
            s.writeZeroShortLenBytesForNewerVersion();
        }

        public virtual void deserialize(Serialisor s)
        {
            s.readPositionUpdate(this);
            s.skipShortLenBytesOfNewerVersion();
        }

        public virtual void v1SkipAware()
        {
        }
    }
}
