using System;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.shared.coordref {


	/// <summary>
	/// WGS84 reference system with ID 1. It offers an exact iterative distance and faster
	/// approximate ones.
	/// </summary>
	public class WGS84 : CoordinateReferenceSystem {


	    /**
	     * Singleton instance 
	     */
	    private static WGS84 instance = new WGS84();
	    
	    
	    /** 
	     * Kilometers per degree of latitude
	     */
	    public const double KM_PER_LAT = 111.0;
	    
	    
	    /* as longitude lines are much denser near the poles, we compute the distance
	     * by looking up the factor in a table instead of computing it each time
	     */
	    private const int KM_PER_LONG_TABLE_SIZE = 32768;
	    private static double[] kmPerLongTable;
	 
	    
	    /// <summary>
	    /// Table of 32768 entries. Entry i holds the km per degree of longitude at latitude
	    /// i*180/32768-90, so entry 0 is for -90° and entry 16384 is for 0° (111 km).
	    /// </summary>
	    static WGS84() {
	        kmPerLongTable = new double[KM_PER_LONG_TABLE_SIZE];
	        for (int i=0;i<KM_PER_LONG_TABLE_SIZE;i++) {
	            double lat = ((double)i)*180.0/((double)KM_PER_LONG_TABLE_SIZE)-90.0;
	            kmPerLongTable[i] = getKmPerLong(lat);
	        }
	    }
	    
	    

	    public WGS84() : base() {
	    }
	    
	    /* explicitly mark this as id 1 is global! */
	    public override sbyte Id {
	        get {
	            return 1;
	        }
	    }    

	    public static WGS84 Instance {
	        get {
	            return WGS84.instance;
	        }
	    }

	    /**
	     * gets the number of kilometers per longitude (in decimal degrees) between -180 and 180
	     * at latitude lat from a precalculated table for speed.
	     */ 
	    public static double getKmPerLongFromTable(double lat) {    
	        // Lat 90 gives index 32768, which is outside the table and throws. Valid input is
	        // therefore -90 <= lat < 90. Example: lat 0 gives 16384.
	        return kmPerLongTable[(int)(((lat+90.0)/180.0)*KM_PER_LONG_TABLE_SIZE)];
	    }
	    
	    
	    /**
	     * gets the number of kilometers per longitude  (in decimal degrees) between -180 and 180
	     * at latitude lat.
	     */	    
	    public static double getKmPerLong(double lat) {    
	        // cos scaling: at 60° this gives 111*0.5 = 55.5 km per degree.
	        return KM_PER_LAT*(Math.Cos(Angle.toRadians(lat)));
	    }
	    


	    public virtual void checkCoordinates(double lat, double lng) {
	        this.checkCoordinates(lat, lng, true);      
	    }
	    
	    public virtual bool checkCoordinates(double lat, double lng, bool throwException) {
	        if (Double.IsNaN(lat)) {
				if (throwException)
				{	        	
					throw new ArgumentException("Latitude "+lat + " is not legal");
				}
				return false;
	        }
	        if (Double.IsNaN(lng)) {
				if (throwException)
				{	        	
					throw new ArgumentException("Longitude "+lng + " is not legal");
				}
				return false;
	        }
	        if ((lat < -90) || (lat > 90)) {
				if (throwException)
				{	        	
					throw new ArgumentException("Latitude "+lat + " out of range");
				}
				return false;
	        }
	        // Longitude 180 is rejected: the valid range is -180 up to but not including 180.
	        if ((lng < -180) || (lng >= 180)) {
				if (throwException)
				{	        	
					throw new ArgumentException("Longitude "+lng + " out of range");
				}
				return false;
	        }
	        return true;
	    }
	   
	    
	    /// <summary>
	    /// X is used as the latitude and Y as the longitude. Invalid input throws before the
	    /// calculation.
	    /// </summary>
	    public override double getDistance(Coord p1, Coord p2) {
	        this.checkCoordinates(p1.X, p1.Y);
	        this.checkCoordinates(p2.X, p2.Y);        
	        double dist = this.calculateDistanceAndAzimuth(p1.X, p1.Y, p2.X, p2.Y);
	        return dist;
	    }     
	        
	    /**
	     * Calculates the distance between points p1 and p2 using an approximation.
	     * Inaccuracy is up to 50m over a range of a few meters to 20,000 km, smaller distances in the order
	     * of meters are considerable closer. 
	     * Be careful with tiny differences like 0.0001 and below. This function will only work 
	     * for latitude and longitudes that are not too far apart (Pythagoras).
	     * @param p1 The first coordinate/position
	     * @param p2 The second coordinate/position
	     */
	    public virtual double getDistanceFast(Coord p1, Coord p2) {
	        return getDistanceFast(p1.X, p1.Y, p2.X, p2.Y);
	    }
	    
	    /**
	     * Calculates the distance between the points with the given latitude and longitudes 
	     * using an approximation. Inaccuracy is up to 5% over ranges of a few meters and up 
	     * to 15.000 km, smaller distances in the order of meters can are likely to be off by meters.
	     * Be careful with tiny differences like 0.0001 and below. This function will only work 
	     * for latitude and longitudes that are not too far apart (Pythagoras).
	     * @param p1 The first coordinate/position
	     * @param p2 The second coordinate/position
	     */
	    public virtual double getDistanceVeryFast(double lat1, double lng1, double lat2, double lng2) {
	        // The squared distance in km is square-rooted and converted to metres.
	        return Math.Sqrt(getDistanceKmVeryFastNonSqrt(lat1, lng1, lat2, lng2))*1000.0;
	    }
	    
	    /**
	     * Calculates distance between points and will only work for latitude and 
	     * longitude pairs that are not too far apart (Pythagoras)
	     * Does not calculate sqrt of final result, assumes the caller is interested in squared 
	     * euklidean  distance..
	     * @param lat1
	     * @param lng1
	     * @param lat2
	     * @param lng2
	     * @return
	     */
	    public virtual double getDistanceKmVeryFastNonSqrt(double lat1, double lng1, double lat2, double lng2) {
	        double dLat = KM_PER_LAT*(lat1-lat2);
	        // The longitude scale is taken at the mid latitude, so this is only accurate for
	        // nearby points.
	        double dLng = getKmPerLongFromTable((lat1+lat2)/2.0)*(lng1-lng2);
	        return dLng*dLng+dLat*dLat;
	    }
	    
	    /**
	     * Calculates the distance between points p1 and p2 using an approximation.
	     * Inaccuracy is up to 50m over a range of a few meters to 20,000 km, smaller distances in the order
	     * of meters are considerable closer. 
	     * Be careful with tiny differences like 0.0001 and below.
	     * @param p1 The first coordinate/position
	     * @param p2 The second coordinate/position
	     */
	    public virtual double getDistanceVeryFast(Coord p1, Coord p2) {
	        return getDistanceVeryFast(p1.X, p1.Y, p2.X, p2.Y);
	    }
	    
	    /**
	     * Calculates the distance between the points with the given latitude and longitudes 
	     * using an approximation. It has to call atan and sqrt a twice for each calculation.
	     * Inaccuracies are small, inpercision is discussed in the calcHaversineDistance() method.
	     * @param lat1
	     * @param lng1
	     * @param lat2
	     * @param lng2
	     * @return
	     */
	    public virtual double getDistanceFast(double lat1, double lng1, double lat2, double lng2) {
	        double dist= calcHaversineDistance(lat1, lng1, lat2, lng2);
	        if (dist < 0) {
	            throw new System.SystemException("Error in getDistanceFast: negative distance calculated " + dist + " between "+lat1+"/"+lng1+" and "+lat2+"/"+lng2);
	        }
	        return dist;
	    }
	    
	    public virtual double getDistance(double lat1, double lng1, double lat2, double lng2) {
	        checkCoordinates(lat1, lng1);
	        checkCoordinates(lat2, lng2);
	        double dist = calculateDistanceAndAzimuth(lat1, lng1, lat2, lng2);
	        return dist;
	    }
	    	    
	    /// <summary>
	    /// Iterative ellipsoid distance in metres. Parameters are lat1, lng1, lat2, lng2 in
	    /// degrees. It returns NaN when the loop does not converge within 100 iterations.
	    /// </summary>
	    private double calculateDistanceAndAzimuth(double d, double d1, double d2, double d3)
	    {
	        double a = toRadians(d);
	        double b = toRadians(d1);
	        double c = toRadians(d2);
	        double e = toRadians(d3);
	        double f = 0.0033528106647474805;
	        double g = 0.0;
	        double i = 0.0;
	        double j = 0.0;
	        double k = 0.0;
	        double l = 0.0;
	        double m = 0.0;
	        double n = 0.0;
	        double o = 0.0;
	        double p = 0.0;
	        double r = 0.5000000000000000E-09;
	        int s = 1;
	        sbyte t = 100;
	        // Identical points, or longitudes exactly 2π apart, return 0 with no iteration.
	        if ((a == c) && ((b == e) || (Math.Abs(Math.Abs(b - e) - (2.0 * Math.PI)) < r)))
	        {
	            return 0.0;
	        }
	        // For antipodal points on opposite latitudes, the first latitude is moved by 1e-5 rad
	        // so the iteration can converge.
	        if (((a + c) == 0.0) && (Math.Abs(b - e) == Math.PI))
	        {
	            a += 0.00001;
	        }
	        double u = 1.0 - f;
	        double v = u * Math.Tan(a);
	        double w = u * Math.Tan(c);
	        double x = 1.0 / Math.Sqrt(1.0 + (v * v));
	        double y = x * v;
	        double z = 1.0 / Math.Sqrt(1.0 + (w * w));
	        double ac = x * z;
	        double @as = ac * w;
	        double bb = @as * v;
	        g = e - b;
	        p = g + 1.0;
	        while ((s < t) && (Math.Abs(p - g) > r))
	        {
	            s++;
	            double bd = Math.Sin(g);
	            double bk = Math.Cos(g);
	            v = z * bd;
	            w = @as - ((y * z) * bk);
	            j = Math.Sqrt((v * v) + (w * w));
	            k = (ac * bk) + bb;
	            i = CoordMath.atan2(j, k);
	            double bl = (ac * bd) / j;
	            l = 1.0 - (bl * bl);
	            m = 2.0 * bb;
	            if (l > 0.0)
	            {
	                m = k - (m / l);
	            }
	            n = (-1.0 + (2.0 * m * m));
	            o = ((((-3.0 * l) + 4.0) * f) + 4.0) * l * f / 16.0;
	            p = g;
	            g = (((((n * k * o) + m) * j * o) + i) * bl);
	            g = (((1.0 - o) * g * f) + e) - b;
	        }
	        if (s >= t)
	        {
	            return double.NaN;
	        }
	        double bm = mod(CoordMath.atan2(v, w), 2 * Math.PI);
	        g = Math.Sqrt((((1.0 / (u * u)) - 1.0) * l) + 1.0);
	        g = g + 1.0;
	        g = (g - 2.0) / g;
	        o = ((g * g / 4.0) + 1.0) / (1.0 - g);
	        p = ((g * g * .375) - 1.0) * g;
	        g = (n * k);
	        // 6378137 m is the WGS84 semi-major axis. The result is rounded to float precision on
	        // return.
	        double bn = (((((((((j * j * 4.0) - 3.0) * (1.0 - n - n) * m) * p / 6.0) - g) * p / 4.0) + m) * j * p) + i) * o * 6.378137E+6 * u;
	        bm = (180.0 * bm / Math.PI);
	        return ((float)bn);
	    }
	   
	    /**
	     * Calculate quite precisely the distance between two pairs of latitude/longitude.
	     * @param lat1
	     * @param lon1
	     * @param lat2
	     * @param lon2
	     * @return
	     */
	    private double calcHaversineDistance(double lat1, double lon1, double lat2, double lon2) {
	       double dLon = lon2 - lon1; 
	       double dLat = lat2 - lat1; 
	       double deltaLon = toRadians(dLon); 
	       double deltaLat = toRadians(dLat); 
	       double sLat = toRadians(lat1); 
	       double tLat = toRadians(lat2); 
	       // Uses the sin and cos lookup tables for speed, with a small loss of accuracy.
	       double sinDeltaLatDiv2 = CoordMath.sinFromTable(deltaLat / 2); 
	       double sinDeltaLonDiv2 = CoordMath.sinFromTable(deltaLon / 2); 
	       // Square of half the straight line between the two points 
	       double a = sinDeltaLatDiv2 * sinDeltaLatDiv2 + CoordMath.cosFromTable(sLat) * CoordMath.cosFromTable(tLat) 
	               * sinDeltaLonDiv2 * sinDeltaLonDiv2; 
	               // Angular distance in radians between the two points 
	       double w = 2 * CoordMath.atan2(Math.Sqrt(a), Math.Sqrt(1 - a)); 
	               // Multiply by the earth's radius in meters to get the distance. 
	       double d = 6.371E+6d * w; 
	       return d; 
	    }
	    
	    /**
	     * Calculate quite precisely the distance between two pairs of latitude/longitude without using
	     * the lookup tables.
	     * @param lat1
	     * @param lon1
	     * @param lat2
	     * @param lon2
	     * @return
	     */
	    private double calcHaversineDistanceNoTables(double lat1, double lon1, double lat2, double lon2) {
	       double dLon = lon2 - lon1; 
	       double dLat = lat2 - lat1; 
	       double deltaLon = toRadians(dLon); 
	       double deltaLat = toRadians(dLat); 
	       double sLat = toRadians(lat1); 
	       double tLat = toRadians(lat2); 
	       double sinDeltaLatDiv2 = Math.Sin(deltaLat / 2); 
	       double sinDeltaLonDiv2 = Math.Sin(deltaLon / 2); 
	       // Square of half the straight line between the two points 
	       double a = sinDeltaLatDiv2 * sinDeltaLatDiv2 + Math.Cos(sLat) * Math.Cos(tLat) 
	               * sinDeltaLonDiv2 * sinDeltaLonDiv2; 
	               // Angular distance in radians between the two points 
	       double w = 2 * CoordMath.atan2(Math.Sqrt(a), Math.Sqrt(1 - a)); 
	               // Multiply by the earth's radius in meters to get the distance. 
	       double d = 6.371E+6d * w; 
	       return d; 
	    }
	        
	    private static double mod(double d, double d1)
	    {
	        // The result is always in [0, d1), even for a negative d. Example: mod(-1, 2π) = 2π-1.
	        return d - d1 * Math.Floor(d / d1);
	    }
	    
	    private static double toRadians(double d) {
	        return d * 2.0 * Math.PI / 360.0;
	    }
	 

	}
}
