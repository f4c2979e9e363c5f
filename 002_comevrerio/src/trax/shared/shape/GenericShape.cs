/*
 * Describes a region as the union of included circles and polygons, with every excluded circle and
 * polygon cut out of it. contains first tests a cached bounding box built from the included shapes
 * only. It then looks for an included shape holding the point and clears the result if any
 * excluded shape also holds it. The two distance estimators combine per-shape estimates through
 * calcDist, taking minimums over shapes that could be entered and maximums over shapes that must
 * be left. The string arrays are only stored and exposed through accessors here.
 */
namespace com.evrerio.trax.shared.shape
{
	using CoordinateReferenceSystem = com.evrerio.trax.shared.coordref.CoordinateReferenceSystem;
	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	/// <summary>
	/// A GenericShape allows specifying arbitrary - but all - included and excluded shapes.
	/// 
	/// For simplicity, the included and excluded sets are used in a non-mixed way - otherwise there 
	/// are many subtle complexity issues.
	/// </summary>

	public class GenericShape : Shape, DistanceEstimator, Serialisable
	{
		private Circle[] includedCircles;
		private Circle[] excludedCircles;

		private Polygon[] includedPolygons;
		private Polygon[] excludedPolygons;

		private string[] includedStrings;
		private string[] excludedStrings;

		/// <summary>
		/// Cached box for the coordinate system whose Id is in lastRefSysId; calcArtefacts rebuilds
		/// it when changed is true, when it is null, or when a different system is asked for.
		/// </summary>
		private Rectangle bounds;
		private bool changed;
		private sbyte lastRefSysId;

		/// <summary>
		/// The arrays are stored as given rather than copied, and any of them may be null, since
		/// every loop below checks for null before iterating.
		/// </summary>
		public GenericShape(Circle[] includedCircles, Circle[] excludedCircles, Polygon[] includedPolygons, Polygon[] excludedPolygons)
		{
			this.includedCircles = includedCircles;
			this.excludedCircles = excludedCircles;

			this.includedPolygons = includedPolygons;
			this.excludedPolygons = excludedPolygons;
		}

		public static GenericShape createByCircle(Circle c)
		{
			Circle[] includedCircles = new Circle[1];
			includedCircles[0] = c;
			return new GenericShape(includedCircles, new Circle[0], new Polygon[0], new Polygon[0]);
		}

		public GenericShape()
		{
		}

		public virtual bool contains(CoordinateReferenceSystem refSys, Coord p)
		{
			calcArtefacts(refSys);
			// A point outside the union box of the included shapes cannot be inside any of them,
			// so the per-shape tests are skipped; excluded shapes play no part in the box.
			if (!bounds.contains(refSys, p))
			{
				return false;
			}

			bool @in = false;

			// check included shapes
			if (!@in && includedCircles != null)
			{
				for (int i = 0; i < includedCircles.Length; i++)
				{
					if (includedCircles[i].contains(refSys, p))
					{
						@in = true;
						break;
					}
				}
			}

			if (!@in && includedPolygons != null)
			{
				for (int i = 0; i < includedPolygons.Length; i++)
				{
					if (includedPolygons[i].contains(refSys, p))
					{
						@in = true;
						break;
					}
				}
			}

			// check excluded shapes
			if (@in && excludedCircles != null)
			{
				// Exclusion wins over inclusion: a point inside an included circle and also inside
				// an excluded polygon ends up false.
				for (int i = 0; i < excludedCircles.Length; i++)
				{
					if (excludedCircles[i].contains(refSys, p))
					{
						@in = false;
						break;
					}
				}
			}

			if (@in && excludedPolygons != null)
			{
				for (int i = 0; i < excludedPolygons.Length; i++)
				{
					if (excludedPolygons[i].contains(refSys, p))
					{
						@in = false;
						break;
					}
				}
			}

			return @in;
		}

		public virtual Rectangle getBoundingBox(CoordinateReferenceSystem refSys)
		{
			calcArtefacts(refSys);
			return this.bounds;
		}

		private void calcArtefacts(CoordinateReferenceSystem refSys)
		{
			// bounds is null on first use, which forces a build even though lastRefSysId starts at
			// 0.
			if (changed || this.bounds == null || lastRefSysId != refSys.Id)
			{
				this.bounds = calcBoundingBox(refSys);
				changed = false;
				lastRefSysId = refSys.Id;
			}
		}

		/// <summary>
		/// Called if something changes so that artefacts are not up 2 date.
		/// </summary>
		private Rectangle calcBoundingBox(CoordinateReferenceSystem refSys)
		{
			Rectangle bb = null;
			if (includedCircles != null)
			{
				for (int i = 0; i < includedCircles.Length; i++)
				{
					Rectangle localBB = includedCircles[i].getBoundingBox(refSys);
					bb = bb == null ? localBB : Rectangle.union(bb, localBB);
				}
			}

			if (includedPolygons != null)
			{
				for (int i = 0; i < includedPolygons.Length; i++)
				{
					Rectangle localBB = includedPolygons[i].getBoundingBox(refSys);
					bb = bb == null ? localBB : Rectangle.union(bb, localBB);
				}
			}

			// With no included shapes there is no box to union, so a zero-sized rectangle at the
			// origin is returned instead of null.
			if (bb == null)
			{
				bb = new Rectangle(0, 0, 0, 0);
			}

			return bb;
		}


		public virtual Circle[] ExcludedCircles
		{
			get
			{
				return excludedCircles;
			}
			set
			{
				this.excludedCircles = value;
			}
		}


		public virtual Polygon[] ExcludedPolygons
		{
			get
			{
				return excludedPolygons;
			}
			set
			{
				this.excludedPolygons = value;
			}
		}


		public virtual string[] ExcludedStrings
		{
			get
			{
				return excludedStrings;
			}
			set
			{
				this.excludedStrings = value;
			}
		}


		public virtual Circle[] IncludedCircles
		{
			get
			{
				return includedCircles;
			}
			set
			{
				this.includedCircles = value;
			}
		}


		public virtual Polygon[] IncludedPolygons
		{
			get
			{
				return includedPolygons;
			}
			set
			{
				this.includedPolygons = value;
			}
		}


		public virtual string[] IncludedStrings
		{
			get
			{
				return includedStrings;
			}
			set
			{
				this.includedStrings = value;
			}
		}




		public virtual void deserialize(Serialisor s)
		{
			s.readGenericShape(this);
			s.skipShortLenBytesOfNewerVersion();
		}

		public virtual void serialize(Serialisor s)
		{
			s.writeGenericShape(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		/// <summary>
		/// Only the circle lists are written, each section prefixed with '; ', e.g. one included
		/// circle c gives '; included circles: c '.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (includedCircles != null && includedCircles.Length > 0)
			{
				sb.Append("; included circles: ");
				for (int i = 0; i < includedCircles.Length; i++)
				{
					sb.Append(includedCircles[i] + " ");
				}
			}
			if (excludedCircles != null && excludedCircles.Length > 0)
			{
				sb.Append("; excluded circles: ");
				for (int i = 0; i < excludedCircles.Length; i++)
				{
					sb.Append(excludedCircles[i] + " ");
				}
			}
			return sb.ToString();
		}

		public virtual int getMinDistanceToEnter(CoordinateReferenceSystem refSys, Coord p)
		{
			return calcDist(true, refSys, p);
		}

		public virtual int getMinDistanceToLeave(CoordinateReferenceSystem refSys, Coord p)
		{
			return calcDist(false, refSys, p);
		}

		private int calcDist(bool enter, CoordinateReferenceSystem refSys, Coord p)
		{
			// int.MaxValue means no finite estimate was found and is returned as is when nothing
			// lowers it.
			int minSoFar = int.MaxValue;

			// first check excluded
			int localMin;
			// To enter while inside an excluded shape, the point must first leave it, so a
			// positive largest leave distance over the excluded circles, then the excluded
			// polygons, is returned at once.
			if (enter)
			{
				if (excludedCircles != null && excludedCircles.Length > 0)
				{
					localMin = calcMaxDistanceToLeave(excludedCircles, refSys, p);
					if (localMin > 0)
					{
						return localMin;
					}
				}
				if (excludedPolygons != null && excludedPolygons.Length > 0)
				{
					int localMin2 = calcMaxDistanceToLeave(excludedPolygons, refSys, p);
					if (localMin2 > 0)
					{
						return localMin2;
					}
				}
			}
			else
			{
				// To leave, entering any excluded shape is enough, so the nearest excluded shape
				// bounds the answer. A null array gives int.MaxValue and so changes nothing, and
				// any non-positive estimate returns 0.
				localMin = calcMinDistanceToEnter(excludedCircles, refSys, p);
				if (localMin <= 0)
				{
					return 0;
				}
				else
				{
					if (localMin < minSoFar)
					{
						minSoFar = localMin;
					}

				}
				localMin = calcMinDistanceToEnter(excludedPolygons, refSys, p);
				if (localMin <= 0)
				{
					return 0;
				}
				else
				{
					if (localMin < minSoFar)
					{
						minSoFar = localMin;
					}
				}
			}

			// then check included
			if (!enter)
			{
				// To leave, the point must leave every included shape that holds it, so the largest
				// distance to leave counts; it is 0 when no included shape holds the point.
				localMin = System.Math.Max(calcMaxDistanceToLeave(includedCircles, refSys, p), calcMaxDistanceToLeave(includedPolygons, refSys, p));
				// The smaller of the two routes wins, e.g. excluded shapes 50 away and an included
				// leave distance of 200 give 50.
				return localMin < minSoFar ? localMin : minSoFar;
			}
			// To enter, the nearest included circle or polygon counts, e.g. circles at 120 and 80
			// and a polygon at 200 give 80; any non-positive estimate returns 0 at once.
			localMin = calcMinDistanceToEnter(includedCircles, refSys, p);
			if (localMin <= 0)
			{
				return 0;
			}
			else
			{
				if (localMin < minSoFar)
				{
					minSoFar = localMin;
				}
			}
			localMin = calcMinDistanceToEnter(includedPolygons, refSys, p);
			if (localMin <= 0)
			{
				return 0;
			}
			else
			{
				if (localMin < minSoFar)
				{
					minSoFar = localMin;
				}
			}

			// well, give up
			return minSoFar;
		}

		private int calcMinDistanceToEnter(Shape[] shapes, CoordinateReferenceSystem refSys, Coord p)
		{
			// Stops at the first shape with a non-positive estimate and returns 0; a null or empty
			// array returns int.MaxValue.
			int minSoFar = int.MaxValue;
			if (shapes != null)
			{
				int len = shapes.Length;
				for (int i = 0;i < len;i++)
				{
					Shape shape = shapes[i];
					int localMin = shape.getMinDistanceToEnter(refSys, p);
					if (localMin <= 0)
					{
						return 0;
					}
					else
					{
						if (localMin < minSoFar)
						{
							minSoFar = localMin;
						}
					}
				}
			}
			return minSoFar;
		}

		private int calcMaxDistanceToLeave(Shape[] shapes, CoordinateReferenceSystem refSys, Coord p)
		{
			// Starting at 0 means a null or empty array, or shapes that all report 0 or less, give
			// 0.
			int maxSoFar = 0;
			for (int i = 0; shapes != null && i < shapes.Length; i++)
			{
				int localDist = shapes[i].getMinDistanceToLeave(refSys, p);
				if (localDist > maxSoFar)
				{
					maxSoFar = localDist;
				}
			}
			return maxSoFar;
		}
	}
}
