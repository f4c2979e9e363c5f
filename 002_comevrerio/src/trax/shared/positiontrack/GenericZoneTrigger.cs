/*
 * Zone trigger built from an inner and an outer shape. test classifies a coordinate as inside the
 * inner shape, outside the outer shape, or in the band between them; the distance methods forward
 * to the matching shape. Serialization goes through the Serialisor followed by an empty trailer
 * block. Equals and GetHashCode compare the two shapes by value, treating two nulls as equal.
 */
using Coord = com.evrerio.trax.shared.shape.Coord;
using CoordinateReferenceSystem = com.evrerio.trax.shared.coordref.CoordinateReferenceSystem;
using DistanceEstimator = com.evrerio.trax.shared.shape.DistanceEstimator;
using GenericShape = com.evrerio.trax.shared.shape.GenericShape;
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.positiontrack
{
	
	public class GenericZoneTrigger:ZoneTrigger, DistanceEstimator
	{
		virtual public GenericShape InnerShape
		{
			get
			{
				return innerShape;
			}
			
			set
			{
				this.innerShape = value;
			}
			
		}
		virtual public GenericShape OuterShape
		{
			get
			{
				return outerShape;
			}
			
			set
			{
				this.outerShape = value;
			}
			
		}
		/// <summary>Generic shapes of the zone; either or both can be <code>null</code>, which represent a kind of infinite ether.  For instance, if the inner-shape is <code>null</code>, the zone has an "inner hole" - kind of being in the visible, yet unreachable part of the universe. </summary>
		private GenericShape innerShape;
		private GenericShape outerShape;
		
		public GenericZoneTrigger(GenericShape innerShape, GenericShape outerShape)
		{
			this.innerShape = innerShape;
			this.outerShape = outerShape;
		}
		
		public GenericZoneTrigger()
		{
		}
		
		
		
		/// <summary>
		/// The inner check runs first, so a point inside the inner shape returns 1 even if it is
		/// also outside the outer shape. A point outside the outer shape returns 2, and anything
		/// else returns 0. A null inner shape never yields 1 and a null outer shape never yields 2,
		/// so with both null every point gives 0.
		/// </summary>
		public virtual sbyte test(CoordinateReferenceSystem refSys, Coord c)
		{
			if (innerShape != null && innerShape.contains(refSys, c))
			{
				return 1;
			}
			else if (outerShape != null && !outerShape.contains(refSys, c))
			{
				return 2;
			}
			else
			{
				return 0;
			}
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeGenericZoneTrigger(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readGenericZoneTrigger(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		
		public virtual void v1SkipAware()
		{
		}
		
		public  override System.String ToString()
		{
			return " GenericZoneTrigger: innerShape=" + innerShape + ", outerShape=" + outerShape;
		}
		
		/// <summary>
		/// Forwards to the inner shape without a null check, so it needs a non-null InnerShape.
		/// </summary>
		public virtual int getMinDistanceToEnter(CoordinateReferenceSystem cr, Coord c)
		{
			return innerShape.getMinDistanceToEnter(cr, c);
		}
		
		/// <summary>
		/// Forwards to the outer shape in the same way, so it needs a non-null OuterShape.
		/// </summary>
		public virtual int getMinDistanceToLeave(CoordinateReferenceSystem cr, Coord c)
		{
			return outerShape.getMinDistanceToLeave(cr, c);
		}
		
		public  override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (GetType() != obj.GetType())
			{
				return false;
			}
			GenericZoneTrigger that = (GenericZoneTrigger) obj;
			// Equal references, including both null, skip the value check; otherwise a null local
			// shape makes the triggers unequal.
			if (innerShape != that.innerShape)
			{
				if (innerShape == null || !innerShape.Equals(that.innerShape))
				{
					return false;
				}
			}
			if (outerShape != that.outerShape)
			{
				if (outerShape == null || !outerShape.Equals(that.outerShape))
				{
					return false;
				}
			}
			return true;
		}
		
		public  override int GetHashCode()
		{
			unchecked
			{
				// Combines the two hashes as inner*31 + outer, with null counting as 0, over the
				// same fields that Equals compares.
				return (innerShape == null ? 0 : innerShape.GetHashCode()) * 31 + (outerShape == null ? 0 : outerShape.GetHashCode());
			}
		}
	}
}
