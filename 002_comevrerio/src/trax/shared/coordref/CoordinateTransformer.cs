/*
 * Converts between geographic longitude and latitude in degrees and UTM zone, hemisphere, easting
 * and northing, on an ellipsoid with a 6378137 m semi-major axis and the given flattening. Each
 * method stores its inputs and results in the instance fields, and the read-only properties return
 * whatever the last call left there. Both directions use a series expansion of meridian arc
 * length, the 0.9996 scale factor, a 500000 m false easting and a 10000000 m false northing south
 * of the equator.
 */
using System;

namespace com.evrerio.trax.shared.coordref
{
    public class CoordinateTransformer
    {
        private double lw;

        private double bw;

        private double ew;

        private double nw;

        private int lzn;

        private bool north;

        public virtual double WGS84Long
        {
            get
            {
                return lw;
            }
        }

        public virtual double WGS84Lat
        {
            get
            {
                return bw;
            }
        }

        public virtual double UTMEW
        {
            get
            {
                return ew;
            }
        }

        public virtual double UTMNW
        {
            get
            {
                return nw;
            }
        }

        public virtual int UTMZone
        {
            get
            {
                return lzn;
            }
        }

        public virtual bool UTMNorth
        {
            get
            {
                return north;
            }
        }

        public virtual void geo2utm(double lw, double bw)
        {
            // The accepted range is longitude in (-180, 180] and latitude strictly between -80 and
            // 84. Anything else throws before any field is changed.
            if ((lw <= -180.0) || (lw > 180.0) || (bw <= -80.0) || (bw >= 84.0))
            {
                throw new System.SystemException("Werte nicht im Bereich des UTM Systems\n-180Â° <= LW < +180Â°, -80Â° < BW < 84Â° N; was given: " + lw + " " + bw);
            }

            double A = 6378137.0;
            double F = 0.00335281068;
            double PI = System.Math.PI;

            // A85 is the polar radius of curvature a/(1-f), and e1 is the second eccentricity
            // squared, (2f - f²)/(1-f)². e2 to e4 are its powers, used in the series terms below.
            double A85 = A / (1.0 - F);
            double e1 = (2.0 * F - F * F) / (1.0 - F) / (1.0 - F);
            double e2 = e1 * e1;
            double e3 = e2 * e1;
            double e4 = e2 * e2;

            // n is the meridian arc length per degree of latitude, so it is multiplied by bw in
            // degrees below. p, q and r weight the sin 2φ, sin 4φ and sin 6φ terms, which use the
            // latitude in radians.
            double n = A85 * PI / 180.0 * (1.0 - 3.0 * e1 / 4.0 + 45.0 * e2 / 64.0 - 175.0 * e3 / 256.0 + 11025.0 * e4 / 16384.0);
            double p = A85 * (-3.0 * e1 / 8.0 + 15.0 * e2 / 32.0 - 525.0 * e3 / 1024.0 + 2205.0 * e4 / 4096.0);
            double q = A85 * (15.0 * e2 / 256.0 - 105.0 * e3 / 1024.0 + 2205.0 * e4 / 16384.0);
            double r = A85 * (-35.0 * e3 / 3072.0 + 315.0 * e4 / 12288.0);

            // Zones are 6° wide, counted from -180°. Example: lw = 13.4 gives 193.4 / 6 = 32.23,
            // truncated to 32, plus 1 is zone 33. north is true when (bw + 80) / 8 reaches 10,
            // that is, when bw >= 0.
            lzn = (int)((lw + 180.0) / 6.0) + 1;
            north = ((bw + 80.0) / 8.0) >= 10;

            double bw_ = bw * PI / 180.0;
            double t = System.Math.Tan(bw_);
            double t2 = t * t;
            double t4 = t2 * t2;
            double cosbw = System.Math.Cos(bw_);
            double cosbw2 = cosbw * cosbw;
            double cosbw4 = cosbw2 * cosbw2;
            double cosbw3 = cosbw2 * cosbw;
            double cosbw5 = cosbw4 * cosbw;
            double cosbw2e = cosbw2 * e1;
            double V = A85 / System.Math.Sqrt(1.0 + cosbw2e);
            double x_ = n * bw + p * System.Math.Sin(2.0 * bw_) + q * System.Math.Sin(4.0 * bw_) + r * System.Math.Sin(6.0 * bw_);
            // The zone's central meridian in degrees: zone 33 gives (33 - 30) * 6 - 3 = 15°, so l_
            // is the longitude's offset from it in radians.
            double zm = (lzn - 30) * 6 - 3;
            double l_ = (lw - zm) * PI / 180.0;
            double l_2 = l_ * l_;
            double l_4 = l_2 * l_2;
            double l_3 = l_2 * l_;
            double l_5 = l_4 * l_;

            if (bw < 0)
            {
                nw = 10000000.0 + 0.9996 * (x_ + V * cosbw2 * t * l_2 / 2.0 + V * cosbw4 * t * (5.0 - t2 + 9.0 * cosbw2e) * l_4 / 24.0);
            }
            else
            {
                nw = 0.9996 * (x_ + V * cosbw2 * t * l_2 / 2.0 + V * cosbw4 * t * (5.0 - t2 + 9.0 * cosbw2e) * l_4 / 24.0);
            }

            ew = 0.9996 * (V * cosbw * l_ + V * cosbw3 * (1.0 - t2 + cosbw2e) * l_3 / 6.0 + V * cosbw5 * (5.0 - 18.0 * t2 + t4) * l_5 / 120.0) + 500000.0;
        }

        public virtual void utm2geo(int UTMZone, bool north, double UTMEW, double UTMNW)
        {
            lzn = UTMZone;
            ew = UTMEW;
            nw = UTMNW;

            double A = 6378137.0;
            double F = 0.00335281068;
            double PI = System.Math.PI;

            double A85 = A / (1.0 - F);
            double e1 = (2.0 * F - F * F) / (1.0 - F) / (1.0 - F);
            double e2 = e1 * e1;
            double e3 = e2 * e1;
            double e4 = e2 * e2;

            double n = A85 * PI / 180.0 * (1.0 - 3.0 * e1 / 4.0 + 45.0 * e2 / 64.0 - 175.0 * e3 / 256.0 + 11025.0 * e4 / 16384.0);
            double p = 180.0 / PI * (3.0 * e1 / 8.0 - 3.0 * e2 / 16.0 + 213.0 * e3 / 2048.0 - 255.0 * e4 / 4096.0);
            double q = 180.0 / PI * (21.0 * e2 / 256.0 - 21.0 * e3 / 256.0 + 533.0 * e4 / 8192.0);
            double r = 180.0 / PI * (151.0 * e3 / 6144.0 - 453.0 * e4 / 12288.0);

            double nw__;
            if (north)
            {
                nw__ = nw;
            }
            else
            {
                // For southern points the false northing is removed before the footpoint latitude
                // is computed, so the north flag must match the hemisphere the northing was
                // produced for.
                nw__ = nw - 10000000.0;
            }

            // x is a first latitude estimate in degrees, taken from the arc length. Adding the p,
            // q and r sine terms gives the footpoint latitude bw, from which the curvature terms
            // below are evaluated.
            double x = nw__ / 0.9996 / n;
            double x_ = x * PI / 180.0;
            double bw = x + p * System.Math.Sin(2.0 * x_) + q * System.Math.Sin(4.0 * x_) + r * System.Math.Sin(6.0 * x_);
            double bw_ = bw * PI / 180.0;
            double t = System.Math.Tan(bw_);
            double t2 = t * t;
            double t4 = t2 * t2;
            double cosbw = System.Math.Cos(bw_);
            double cosbw2 = cosbw * cosbw;
            double cosbw2e = cosbw2 * e1;
            double V = A85 / System.Math.Sqrt(1.0 + cosbw2e);
            double V2 = V * V;
            double V4 = V2 * V2;
            double V6 = V4 * V2;
            double V3 = V2 * V;
            double V4_ = V4 * V;

            double zm = (lzn - 30) * 6 - 3;

            double ew_ = (ew - 500000.0) / 0.9996;
            double ew2 = ew_ * ew_;
            double ew4 = ew2 * ew2;
            double ew3 = ew2 * ew_;
            double ew5 = ew3 * ew2;
            double ew6 = ew3 * ew3;

            double cfi2 = -t * (1 + cosbw2e) / (2.0 * V2);
            double cfi4 = t * (5 + 3 * t2 + 6 * cosbw2e * (1 - t2)) / (24.0 * V4);
            double cfi6 = -t * (61 + 90 * t2 + 45 * t4) / (720.0 * V6);

            double cla1 = 1.0 / (V * cosbw);
            double cla3 = -(1 + 2 * t2 + cosbw2e) / (6.0 * V3 * cosbw);
            double cla5 = (5 + 28 * t2 + 24 * t4) / (120 * V4_ * cosbw);

            // The footpoint latitude is corrected by the even powers of the scaled easting offset.
            // The longitude is the zone's central meridian plus the odd powers. Both corrections
            // are converted from radians to degrees.
            this.bw = bw + 180.0 / PI * (cfi2 * ew2 + cfi4 * ew4 + cfi6 * ew6);
            lw = zm + 180.0 / PI * (cla1 * ew_ + cla3 * ew3 + cla5 * ew5);
        }
    }
}
