/*
 * Holds a validated latitude, longitude and altitude, converts between degree text and decimal
 * degrees, and computes distance and azimuth to another point. Both instance calculations go
 * through one private iterative routine, calculateDistanceAndAzimuth, which writes its two results
 * into shared fields. distance and azimuthTo remember the last pair of endpoints, so asking for
 * one and then the other for the same target reuses the earlier result instead of iterating again.
 * The two static convert methods need no instance: one parses "deg:min" or "deg:min:sec" text, the
 * other formats a decimal value back into either form.
 */
using System;
namespace com.evrerio.trax.shared.coordref
{
	public class Coordinates
	{
		/// <summary>
		/// The constructor replaces latitude and longitude; altitude keeps whatever the caller
		/// passes, NaN included.
		/// </summary>
		private double latitude = double.NaN;
		private double longitude = double.NaN;
		private float altitude = float.NaN;
		
		public virtual double Latitude
		{
			get
			{
				return latitude;
			}
            set
            {
                // NaN fails both range comparisons below, so it is rejected first with its own
                // message.
                if (Double.IsNaN(value))
                    throw new ArgumentException("Latitude " + value + " is not legal");
                // Latitude accepts the closed range [-90, 90], so both poles are legal.
                if (value >= - 90 && value <= 90)
                    latitude = value;
                else
                    throw new System.ArgumentException("Latitude out of range");
            }
		}
        public virtual double Longitude
        {
            get
            {
                return longitude;
            }
            set
            {
                if (Double.IsNaN(value))
                    throw new ArgumentException("Longitude " + value + " is not legal");
                // Longitude is half-open [-180, 180): 180 itself is rejected and must be given as
                // -180.
                if (value >= -180 && value < 180)
                    longitude = value;
                else
                    throw new System.ArgumentException("Longitude out of range");
            }
        }
        /// <summary>
        /// Altitude has no validation and plays no part in distance or azimuth.
        /// </summary>
        public virtual float Altitude
        {
            get
            {
                return altitude;
            }
            set
            {
                altitude = value;
            }
        }
        /// <summary>
        /// Endpoints of the last calculation, shared by distance and azimuthTo. Starting as NaN
        /// makes the first cache comparison fail, since NaN equals nothing, so the first call
        /// always computes.
        /// </summary>
        private double lastLat1 = System.Double.NaN;
        private double lastLat2 = System.Double.NaN;
        private double lastLon1 = System.Double.NaN;
        private double lastLon2 = System.Double.NaN;
        /// <summary>
        /// Both outputs are written by every calculation, which is why either public method can
        /// answer from the cache after the other has run.
        /// </summary>
        private float calculatedDistance = System.Single.NaN;
        private float calculatedAzimuth = System.Single.NaN;
        /// <summary>
        /// Applies the same NaN and range rules as the Latitude and Longitude setters, but puts the
        /// offending value in the range messages; altitude is stored unchecked.
        /// </summary>
        public Coordinates(double latitude, double longitude, float altitude)
        {
            if (System.Double.IsNaN(latitude))
                throw new System.ArgumentException("Latitude " + latitude + " is not legal");
            if (System.Double.IsNaN(longitude))
                throw new System.ArgumentException("Longitude " + longitude + " is not legal");
            if (latitude >= - 90 && latitude <= 90)
                this.latitude = latitude;
            else
                throw new System.ArgumentException("Latitude " + latitude + " out of range");
            if (longitude >= - 180 && longitude < 180)
                this.longitude = longitude;
            else
                throw new System.ArgumentException("Longitude " + longitude + " out of range");
            this.altitude = altitude;
        }


        /// <summary> Converting a coordinate string to a decimal value.
        /// 
        /// </summary>
        /// <param name="s">&lt;deg&#62;:&lt;decimal number of arc minutes&#62;
        /// or
        /// &lt;deg&#62;:&lt;arc minutes&#62;:&lt;decimal number of arc seconds&#62;
        /// </param>
        /// <returns>
        /// Decimal number of degrees.
        /// </returns>
        public static double convert(System.String s)
        {
            try
            {
                // Null throws NullReferenceException, which the FormatException handler below does
                // not turn into an ArgumentException.
                if (s == null)
                    throw new System.NullReferenceException("Bad coordinate string (null)");
                s = s.Trim();
                // Four characters is the shortest accepted form, e.g. "1:30".
                if (s.Length < 4)
                    throw new System.ArgumentException("Bad coordinate string (len < 4)");
                // Requiring a final digit rejects text ending in a colon or a decimal point.
                char c = s[s.Length - 1];
                if (c < '0' || c > '9')
                    throw new System.ArgumentException("Bad coordinate string (must end with digit)");
                // ix is the first colon; it must not be at index 0, so degrees have at least one
                // character.
                int ix = s.IndexOf(':');
                if (ix < 1)
                    throw new System.ArgumentException("Bad coordinate string (no ':')");
                // Leading zeros in degrees are refused: "05:30" and "-05:30" throw, while "0:30"
                // and "-0:30" pass because their colon sits at index 1 or 2.
                if ((ix > 1 && s[0] == '0') || (ix > 2 && s[0] == '-' && s[1] == '0'))
                    throw new System.ArgumentException("Bad coordinate string (must not start with 0)");
                int deg = System.Int32.Parse(s.Substring(0, (ix) - (0)));
                // Degrees must lie in [-180, 180) before minutes are added.
                if (deg >= 180 || deg < - 180)
                    throw new System.ArgumentException("Bad coordinate string (degrees out of range)");
                // The sign comes from the text, not from deg, because "-0:30" parses deg as 0 and
                // would lose its sign; deg is made non-negative and sgn multiplies the whole sum
                // later, so "-0:30" gives -0.5.
                int sgn = 1;
                if (s.StartsWith("-"))
                {
                    sgn = - 1;
                    deg = - deg;
                }
                // fmt 1 means a second colon follows (deg:min:sec); fmt 2 means only deg:decimal
                // minutes, and ix2 is then moved to the end of the text.
                sbyte fmt = 1;
                int ix2 = s.IndexOf(':', ix + 1);
                if (ix2 < 1)
                {
                    fmt = 2;
                    ix2 = s.Length;
                }
                if (fmt == 2)
                {
                    double rv;
                    // Everything after the colon is decimal minutes: the first two characters must
                    // be digits and at most eight characters are allowed, i.e. two digits, a point
                    // and five decimals such as "30.12345".
                    string sMinutes = s.Substring(ix + 1, (s.Length) - ((ix + 1)));
                    char ten = sMinutes[0];
                    if (ten < '0' || ten > '9')
                        throw new System.ArgumentException("Bad coordinate string (mins must start with two digits)");
                    char one = sMinutes[1];
                    if (one < '0' || one > '9')
                        throw new System.ArgumentException("Bad coordinate string (mins must start with two digits)");
                    if (sMinutes.Length > 8)
                        throw new System.ArgumentException("Bad coordinate string (mins can't have more than five decimals)");
                    double mins = System.Double.Parse(sMinutes);
                    if (mins >= 60 || mins < 0)
                        throw new System.ArgumentException("Bad coordinate string");
                    // Example "59:30": deg 59, mins 30.0, result 59 + 30/60 = 59.5.
                    rv = sgn * (deg + (mins / 60));
                    if (rv >= 180 || rv < - 180)
                        throw new System.ArgumentException("Bad coordinate string");
                    return rv;
                }
                if (fmt == 1)
                {
                    double rv;
                    // At least two characters must lie between the two colons.
                    if (ix2 - (ix + 1) < 2)
                        throw new System.ArgumentException("Bad coordinate string (mins must have two digits)");
                    string sMinutes = s.Substring(ix + 1, (ix2) - ((ix + 1)));
                    char ten = sMinutes[0];
                    if (ten < '0' || ten > '9')
                        throw new System.ArgumentException("Bad coordinate string (mins must start with two digits)");
                    char one = sMinutes[1];
                    if (one < '0' || one > '9')
                        throw new System.ArgumentException("Bad coordinate string (mins must start with two digits)");
                    // Minutes between the colons are a whole number; a decimal there makes
                    // Int32.Parse throw and ends in the bad-format ArgumentException.
                    int mins = System.Int32.Parse(sMinutes);
                    if (mins > 59 || mins < 0)
                        throw new System.ArgumentException("Bad coordinate string (mins out of range)");
                    double secs = 0.0;
                    if (ix2 != s.Length)
                    {
                        // Seconds follow the second colon; up to six characters are accepted, i.e.
                        // two digits, a point and three decimals such as "36.125".
                        string sSeconds = s.Substring(ix2 + 1, (s.Length) - ((ix2 + 1)));
                        char ten2 = sSeconds[0];
                        if (ten2 < '0' || ten2 > '9')
                            throw new System.ArgumentException("Bad coordinate string (secs must start with two digits)");
                        char one2 = sSeconds[1];
                        if (one2 < '0' || one2 > '9')
                            throw new System.ArgumentException("Bad coordinate string (secs must start with two digits)");
                        if (sSeconds.Length > 6)
                            throw new System.ArgumentException("Bad coordinate string (secs can't have more than three decimals)");
                        secs = System.Double.Parse(sSeconds);
                        if (secs >= 60 || secs < 0)
                            throw new System.ArgumentException("Bad coordinate string (secs out of range)");
                    }
                    // Example "-12:30:36": sgn -1, deg 12, mins 30, secs 36, result -(12 + 0.5 +
                    // 0.01) = -12.51.
                    rv = sgn * (deg + ((double) mins / 60) + (secs / 3600));
                    if (rv >= 180 || rv < - 180)
                        throw new System.ArgumentException("Bad coordinate string (result out of range)");
                    return rv;
                }
                throw new System.ArgumentException("Unknown format");
            }
            catch (System.FormatException x)
            {
                // Number-parsing failures from Int32.Parse or Double.Parse are rethrown as
                // ArgumentException, matching the other validation errors.
                throw new System.ArgumentException("Bad decimal number format " + x);
            }
        }
        /// <summary>
        /// Formats decimal degrees as text in the shapes the string overload of convert reads: i ==
        /// 2 gives deg:decimal minutes, i == 1 gives deg:min:sec, and any other i throws.
        /// </summary>
        public static System.String convert(double d, int i)
        {
            
            if (d >= 180 || d < - 180)
                throw new System.ArgumentException("Bad coordinate value (out of range)");
            if (System.Double.IsNaN(d))
                throw new System.ArgumentException("Bad coordinate value (NaN)");
            if (i == 2)
            {
                double dMins;
                double dMinsRounded;
                // The sign is split off and the absolute value formatted, so a negative value gets
                // one leading '-' rather than negative minutes.
                sbyte sgn = (sbyte) (d >= 0?1:- 1);
                d = System.Math.Abs(d);
                int deg = (int) (d);
                dMins = (d - deg) * 60;
                // Minutes are rounded half up to four decimals by scaling by 10000, flooring and
                // dividing. Example 59.5: deg 59, dMins 30, result "59:30".
                dMinsRounded = (int) System.Math.Floor(10000 * dMins + 0.5) / 10000.0;

                // Minutes below ten get a leading "0" so the text starts with the two digits the
                // parser checks for.
                System.String result = (sgn >= 0?"":"-") + deg + ":" + (dMins >= 10?"":"0") + dMinsRounded;

               return (result);
            }
            else if (i == 1)
            {
                double dSecs;
                double dSecsRounded;
                sbyte sgn = (sbyte) (d >= 0?1:- 1);
                d = System.Math.Abs(d);
                int deg = (int) (d);
                // Whole minutes are truncated and the remainder becomes seconds, rounded half up
                // to two decimals. Example -12.51: deg 12, mins 30, seconds about 36, result
                // "-12:30:36".
                int mins = (int) ((d - deg) * 60);
                dSecs = (((d - deg) * 60 - mins) * 60);
                dSecsRounded = (int) System.Math.Floor(100 * dSecs + 0.5) / 100.0;

                // Minutes and seconds below ten are zero-padded to keep the two-digit prefixes the
                // parser requires.
                System.String result = (sgn >= 0?"":"-") + deg + ":" + (mins >= 10?"":"0") + mins + ":" + (dSecsRounded >= 10?"":"0") + dSecsRounded;
                return (result);
            }
            else
                throw new System.ArgumentException("Bad outputType");
        }
        /// <summary>
        /// Returns the initial azimuth in degrees from this point to the argument, in [0, 360), or
        /// NaN when the iteration did not converge.
        /// </summary>
        public virtual float azimuthTo(Coordinates coordinates)
        {
            if (coordinates == null)
                throw new System.NullReferenceException();
            // The cache test reads the current properties, so changing Latitude or Longitude on
            // either object forces a new calculation.
            if (lastLat1 == Latitude && lastLon1 == Longitude && lastLat2 == coordinates.Latitude && lastLon2 == coordinates.Longitude)
            {
                return calculatedAzimuth;
            }
            else
            {
                // The endpoints are recorded before calculating, so the next call with the same
                // points, through either public method, reuses the stored results.
                lastLat1 = Latitude;
                lastLon1 = Longitude;
                lastLat2 = coordinates.Latitude;
                lastLon2 = coordinates.Longitude;

                calculateDistanceAndAzimuth(Latitude, Longitude, coordinates.Latitude, coordinates.Longitude);
                return calculatedAzimuth;
            }
        }

        /// <summary>
        /// Returns the distance to the argument as a float, sharing its cache and calculation with
        /// azimuthTo; NaN means the iteration did not converge.
        /// </summary>
        public virtual float distance(Coordinates coordinates)
        {
            if (coordinates == null)
                throw new System.NullReferenceException();
            if (lastLat1 == Latitude && lastLon1 == Longitude && lastLat2 == coordinates.Latitude && lastLon2 == coordinates.Longitude)
            {
                return calculatedDistance;
            }
            else
            {
                lastLat1 = Latitude;
                lastLon1 = Longitude;
                lastLat2 = coordinates.Latitude;
                lastLon2 = coordinates.Longitude;

                calculateDistanceAndAzimuth(Latitude, Longitude, coordinates.Latitude, coordinates.Longitude);
                return calculatedDistance;
            }
        }
        /// <summary>
        /// Iteratively solves the distance and initial bearing between two points using the
        /// constants f2 and 6378137.0, storing the results in calculatedDistance and
        /// calculatedAzimuth instead of returning them.
        /// </summary>
        private void  calculateDistanceAndAzimuth(double fromLat, double fromLon, double toLat, double toLon)
        {

            double a = toRadians(fromLat);
            double b = toRadians(fromLon);
            double c = toRadians(toLat);
            double d = toRadians(toLon);
            double f2 = 0.0033528106647474805;
            double la = 0.0;
            double pc = 0.0;
            double om = 0.0;
            double cs = 0.0;
            double zc = 0.0;
            double s2 = 0.0;
            double c2 = 0.0;
            double s1 = 0.0;
            double c1 = 0.0;
            double cc = 0.0;
            double epsilon = 5E-10;
            int n = 1;
            sbyte MAXITERATE = 100;
            // IF STATEMENT NO 1
            if (a == c)
            {
                // Identical points, including longitudes a full turn apart within epsilon, return
                // at once with distance and azimuth 0.
                if (b == d || System.Math.Abs(System.Math.Abs(b - d) - 2 * System.Math.PI) < epsilon)
                {
                    calculatedDistance = 0;
                    calculatedAzimuth = 0;
                    return ;
                }
            }

            // IF STATEMENT NO 2
            if ((a + c == 0.0 && System.Math.Abs(b - d) == System.Math.PI))
            {
                // Points with opposite latitudes and longitudes exactly π apart get the starting
                // latitude nudged by 1e-5 radians before iterating.
                a = a + 1E-05;
            }
            // tu1 and tu2 scale each latitude's tangent by 1 - f2; aa, ba and ca are cosine and
            // sine forms derived from them, and cu1cu2, cu2 and cu1su2 are products reused in
            // every pass of the loop.
            double u1 = 1.0 - f2;
            double tu1 = u1 * System.Math.Tan(a);
            double tu2 = u1 * System.Math.Tan(c);
            double aa = 1.0 / System.Math.Sqrt(1.0 + tu1 * tu1);
            double ba = aa * tu1;
            double ca = 1.0 / System.Math.Sqrt(1.0 + tu2 * tu2);
            double cu1cu2 = aa * ca;
            double cu2 = cu1cu2 * tu2;
            double cu1su2 = cu2 * tu1;
            la = d - b;
            // llast starts one away from la so the convergence test cannot pass before the first
            // pass.
            double llast = la + 1.0;
            // Each pass recomputes la from the current angular terms; the loop stops once la
            // changes by at most epsilon or n reaches MAXITERATE.
            while (n < MAXITERATE)
            {
                if (System.Math.Abs(llast - la) <= epsilon)
                {
                    break;
                }
                n++;
                double sinl = System.Math.Sin(la);
                double cosl = System.Math.Cos(la);
                s2 = ca * sinl;
                c2 = cu2 - ba * ca * cosl;
                s1 = System.Math.Sqrt(s2 * s2 + c2 * c2);
                c1 = cu1cu2 * cosl + cu1su2;
                pc = CoordMath.atan2(s1, c1);
                double sin_a1 = cu1cu2 * sinl / s1;
                zc = 1.0 - sin_a1 * sin_a1;
                om = 2.0 * cu1su2;
                // The zc > 0 guard avoids dividing by zero when sin_a1 is ±1; om then keeps the
                // value 2·cu1su2.
                if (zc > 0.0)
                {
                    om = c1 - om / zc;
                }
                cs = -1.0 + 2.0 * om * om;
                cc = ((-3.0 * zc + 4.0) * f2 + 4.0) * zc * f2 / 16.0;
                llast = la;
                la = ((cs * c1 * cc + om) * s1 * cc + pc) * sin_a1;
                la = (1.0 - cc) * la * f2 + d - b;
            }

            // mod folds the atan2 result into [0, 2π), so the azimuth ends up in [0, 360) degrees.
            double a21 = mod(CoordMath.atan2(s2, c2), 2 * System.Math.PI);
            // From here la, cc and llast are reused as scratch values in the series that turns the
            // converged terms into a distance; their loop meanings no longer apply.
            la = System.Math.Sqrt((1.0 / (u1 * u1) - 1.0) * zc + 1.0);
            la += 1.0;
            la = (la - 2.0) / la;
            cc = (la * la / 4.0 + 1.0) / (1.0 - la);
            llast = (la * la * 0.375 - 1.0) * la;
            la = cs * c1;
            double s = (((s1 * s1 * 4.0 - 3.0) * (1.0 - cs - cs) * om * llast / 6.0 - la) * llast / 4.0 + om) * s1 * llast + pc;
            s = s * cc * 6378137.0 * u1;
            // n equal to MAXITERATE means the loop ended without converging, and both results
            // become NaN.
            if (System.Math.Abs(n - MAXITERATE) <= epsilon)
            {
                calculatedDistance = System.Single.NaN;
                calculatedAzimuth = System.Single.NaN;
                return ;
            }
            a21 = 180.0 * a21 / System.Math.PI;
            calculatedDistance =(float) s;
            calculatedAzimuth =(float) a21;
            // At a pole the computed bearing is replaced: from the north pole every direction is
            // 180, from the south pole 0. The test compares the degree input, so it applies only
            // when fromLat is exactly ±90.
            if (fromLat == 90)
            {
                calculatedAzimuth = 180.0f;
                return ;
            }
            if (fromLat == -90)
            {
                calculatedAzimuth = 0.0f;
                return ;
            }
        }
        /// <summary>
        /// Floored modulo, whose result takes the divisor's sign. Example mod(-π/2, 2π) = -π/2 -
        /// 2π·floor(-0.25) = 3π/2, i.e. 270°.
        /// </summary>
        private static double mod(double dividend, double divisor)
        {
            return dividend - divisor * System.Math.Floor(dividend / divisor);
        }

  

        /// <summary>
        /// Degrees to radians; e.g. 180 gives π.
        /// </summary>
        private static double toRadians(double a)
        {
            return a * (2 * System.Math.PI) / 360.0;
        }
    }
}
