/*
 * Maps a numeric id used in serial communication to a coordinate system instance, and declares Id
 * and getDistance for subclasses. The base versions of both members throw "not implemented", so a
 * usable system must override them.
 */
using System;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.coordref
{

    public class CoordinateReferenceSystem
    {
        /// <returns>Coordinate system for the given id, as used in serial communication
        /// </returns>
        public static CoordinateReferenceSystem getInstanceById(sbyte id)
        {
            // Only id 1 is known and yields WGS84.Instance; any other id throws SystemException.
            switch (id)
            {
                case 1:
                    return WGS84.Instance;
                default:
                    throw new System.SystemException("unknown coordinate system id: " + id);
            }
        }
        //** Model id.
        public virtual sbyte Id
        {
            get
            {
                throw new System.SystemException("not implemented");
            }
        }


        public virtual double getDistance(Coord p1, Coord p2)
        {
            throw new System.SystemException("not implemented");
        }
    }
}
