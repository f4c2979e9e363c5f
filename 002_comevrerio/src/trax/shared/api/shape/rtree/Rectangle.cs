using System;

namespace com.evrerio.trax.shared.api.shape.rtree
{

    /// <summary>  
    /// Class that represents a rectangle 
    /// </summary>

    public class Rectangle:com.evrerio.trax.shared.shape.Rectangle

    {
        /// <summary>
        /// Width and Height are fixed when the object is built as xmax - xmin and ymax - ymin, so
        /// they are never negative as long as each min is not above its max.
        /// </summary>
        public virtual double Width
        {
            get
            {
                return width;
            }

        }

        public virtual double Height
        {
            get
            {
                return height;
            }

        }
        /// <summary>
        /// Area is width times height, so a rectangle made from a single point has area 0.
        /// </summary>
        public virtual double Area
        {
            get
            {
                return width * height;
            }

        }

        /// <summary>  
        /// Create rectangle with the bounds of the given rectangle 
        /// </summary>
        /// <param name="r">- rectangle area value with which to create rtree rectangle</param>
        public Rectangle(com.evrerio.trax.shared.shape.Rectangle r):this(r.Xmin, r.Ymin, r.Xmax, r.Ymax)
        {
        }



        /// <summary>  
        /// Create rectangle with a size  
        /// </summary>
        /// <param name="r">- rectangle area value with which to create rtree rectangle</param>
        /// <param name="size">- size to grow the entries
        /// </param>
        public Rectangle(com.evrerio.trax.shared.shape.Rectangle r, int size):this(r.Xmin - size, r.Ymin - size, r.Xmax + size, r.Ymax + size)
        {
        }

        private double width, height;



        /// <summary>  
        /// Create rectangle with defined size 
        /// </summary>
        /// <param name="xmin">- min x position
        /// </param>
        /// <param name="xmax">- max x position
        /// </param>
        /// <param name="ymin">- min y position
        /// </param>
        /// <param name="ymax">- max y position
        /// </param>
        public Rectangle(double xmin, double ymin, double xmax, double ymax):base(xmin, ymin, xmax, ymax)
        {
            this.width = xmax - xmin;
            this.height = ymax - ymin;
        }



        /// <summary>  
        /// Create rectangle with a size of 0 0 0 0 
        /// </summary>
        /// <param name="xmin">- min x position
        /// </param>
        /// <param name="ymin">- min y position
        /// </param>
        public Rectangle(double xmin, double ymin):this(xmin, ymin, xmin, ymin)
        {
        }



        /// <summary>  Returns the maximal bound of two rectangles </summary>
        public static Rectangle union(Rectangle a, Rectangle b)
        {
            // Takes the smaller min and the larger max on each axis. For example, (0,0,2,2) joined
            // with (1,-1,3,1) gives (0,-1,3,2).
            return new Rectangle(System.Math.Min(a.Xmin, b.Xmin), System.Math.Min(a.Ymin, b.Ymin), System.Math.Max(a.Xmax, b.Xmax), System.Math.Max(a.Ymax, b.Ymax));
        }



        /// <summary>  
        /// Checks if given point is inside rectangle 
        /// </summary>
        /// <param name="x">
        /// - x position
        /// </param>
        /// <param name="y">
        /// - y position
        /// </param>
        /// <returns> true, if point is inside rectangle; otherwise false
        /// </returns>
        public virtual bool contains(double x, double y)
        {
            // The edges count as inside, so a point lying exactly on Xmax or Ymax is contained.
            return (x >= Xmin && y >= Ymin && x <= Xmax && y <= Ymax);
        }

        /// <summary>
        /// Any dimension other than 0 is treated as Y, so only 0 and 1 are meaningful.
        /// </summary>
        public virtual double getHigh(int dimension)
        {
            // Check X dimension
            if (dimension == 0)
            {
                return Xmax;
            }

            // Check Y dimension
            return Ymax;
        }

        public virtual double getLow(int dimension)
        {
            // Check X dimension
            if (dimension == 0)
            {
                return Xmin;
            }

            // Check Y dimension
            return Ymin;
        }



        /// <summary>  
        /// Gets size in selected dimension
        /// </summary>
        /// <param name="dimension">
        /// number
        /// </param>
        /// <returns> size of the dimension
        /// </returns>

        public virtual double getSize(int dimension)
        {
            // Like getHigh and getLow, any dimension other than 0 gives the height.
            return (dimension == 0 ? width : height);
        }



        /// <summary> tests rectangle against another rectangle
        ///
        /// *
        /// * 1  intersects this
        /// * 0  this contains b
        /// * -1 disjoint
        /// 
        /// </summary>
        /// <param name="b">
        /// the second rectangle
        /// </param>
        /// <returns>
        /// if intersects this, return 1
        /// </returns>
        public virtual int test(com.evrerio.trax.shared.shape.Rectangle b)
        {
            // Rectangles that only touch along an edge do not match this check, so they fall
            // through and count as intersecting (1).
            if (Xmax < b.Xmin || Xmin > b.Xmax || Ymax < b.Ymin || Ymin > b.Ymax)
            {
                return -1;
            }

            else
            {
                // Uses strict comparisons, so if b shares an edge with this rectangle the result
                // is 1, not 0.
                if (Xmax > b.Xmax && Xmin < b.Xmin && Ymax > b.Ymax && Ymin < b.Ymin)
                {
                    return 0;
                }

                else
                {
                    return 1;
                }
            }
        }



        /// <summary>  
        /// Checks if a given point is inside or on the edge of this rectangle
        /// </summary>
        /// <param name="p">
        /// the point to be checked against this rectangle
        /// </param>
        /// <returns>
        /// enclosed is true if the point is enclosed by this
        /// rectangle or false otherwise
        /// </returns>
        public virtual bool test(Point p)
        {
            if (p.X < Xmin || p.X > Xmax)
            {
                return false;
            }

            if (p.Y < Ymin || p.Y > Ymax)
            {
                return false;
            }
            return true;
        }



        /// <summary>  Grows the bounding rectangle  </summary>
        public virtual Rectangle grow(int radius)
        {
            // Each side moves out by radius, so every dimension grows by 2 * radius. For example,
            // (0,0,4,2) grown by 1 gives (-1,-1,5,3).
            return new Rectangle(Xmin - radius, Ymin - radius, Xmax + radius, Ymax + radius);
        }

        /// <summary>  Shrink the bounding rectangle  </summary>
        public virtual Rectangle shrink(int radius)
        {
            // A side shorter than 2 * radius collapses to its midpoint on that axis.
            if (Xmax - Xmin < 2d * radius)
            {
                // Width is smaller than 2 * radius
                double xmid = Xmin + (Xmax - Xmin) / 2d;
                if (Ymax - Ymin < 2d * radius)
                {
                    // Height is also smaller - so return point
                    double ymid = Ymin + (Ymax - Ymin) / 2d;
                    return new Rectangle(xmid, ymid, xmid, ymid);
                }
                else
                {
                    // Height is at least 2 * radius, so Ymin + radius does not pass Ymax - radius.
                    return new Rectangle(xmid, Ymin + radius, xmid, Ymax - radius);
                }
            }
            else
            {
                if (Ymax - Ymin < 2d * radius)
                {
                    // Height is smaller then 2 * radius, width is not
                    double ymid = Ymin + (Ymax - Ymin) / 2d;
                    return new Rectangle(Xmin + radius, ymid, Xmax - radius, ymid);
                }
                else
                {
                    // Same limit here: each side must be at least 2 * radius long for the result
                    // to stay well formed.
                    return new Rectangle(Xmin + radius, Ymin + radius, Xmax - radius, Ymax - radius);
                }
            }
        }

        /// <summary>  
        /// Grows the bounding rectangle and convert in WGS84 coordinates 
        /// </summary>
        /// <param name="radius">- radius for rectangle
        /// </param>
        public virtual Rectangle growAndConvert(int radius)
        {
            // The corners are converted first and the margin is added afterwards, so radius is
            // measured in the converted units.
            Point minPoint = RStarTree.transformCoordinates(Xmin, Ymin);
            Point maxPoint = RStarTree.transformCoordinates(Xmax, Ymax);
            return new Rectangle(minPoint.X - radius, minPoint.Y - radius, maxPoint.X + radius, maxPoint.Y + radius);
        }
    }
}
