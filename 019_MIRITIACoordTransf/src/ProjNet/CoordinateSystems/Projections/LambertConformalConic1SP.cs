/*
 * Converts geographic coordinates in degrees to a one-standard-parallel Lambert conformal conic
 * grid and back, on an ellipsoid whose axes come from the MapProjection base. The constructor
 * reads five required parameters, converts angles to radians and false offsets to meters, and
 * precomputes the cone constant ns, the factor f0 and the origin radius rh. DegreesToMeters turns
 * latitude into a cone radius and longitude into a cone angle. MetersToDegrees reverses those
 * formulas, recovering latitude through phi2z. Inverse builds a second instance from the same
 * parameters with the direction flag flipped.
 */
using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems.Transformations;

namespace ProjNet.CoordinateSystems.Projections
{
    internal class LambertConformalConic1SP : MapProjection
    {
        private double _falseEasting;
        private double _falseNorthing;

        private double scale_factor;
        private double es;
        private double e;
        private double center_lon;
        private double center_lat;
        private double ns;
        private double f0;
        private double rh;

        public LambertConformalConic1SP(List<ProjectionParameter> parameters)
            : this(parameters, false)
        {
        }
        /// <summary>
        /// All five parameters are looked up first and then checked, so the first missing one, in
        /// the order checked, raises an ArgumentException.
        /// </summary>
        public LambertConformalConic1SP(List<ProjectionParameter> parameters, bool isInverse)
            : base(parameters, isInverse)
        {
            Name = "Lambert_Conformal_Conic_1SP";
            Authority = "EPSG";
            AuthorityCode = 9802;
            ProjectionParameter pLatOrigin = GetParameter("latitude_of_origin");
            ProjectionParameter pLongOrigin = GetParameter("central_meridian");
            ProjectionParameter pFalseEasting = GetParameter("false_easting");
            ProjectionParameter pFalseNorthing = GetParameter("false_northing");
            ProjectionParameter pScaleFactor = GetParameter("scale_factor");
            if (pLatOrigin == null)
                throw new ArgumentException("Missing projection parameter 'latitude_of_origin'");
            if (pLongOrigin == null)
                throw new ArgumentException("Missing projection parameter 'central_meridian'");
            if (pScaleFactor == null)
                throw new ArgumentException("Missing projection parameter 'scale_factor'");
            if (pFalseEasting == null)
                throw new ArgumentException("Missing projection parameter 'false_easting'");
            if (pFalseNorthing == null)
                throw new ArgumentException("Missing projection parameter 'false_northing'");

            double lat1 = MathTransform.Degrees2Radians(pLatOrigin.Value);
            // Despite its name, lat0 holds the central meridian in radians and becomes center_lon.
            double lat0 = MathTransform.Degrees2Radians(pLongOrigin.Value);
            scale_factor = pScaleFactor.Value;
            // False offsets are kept in meters so they can be added to meter results before output
            // is divided back by _metersPerUnit.
            _falseEasting = pFalseEasting.Value * _metersPerUnit;
            _falseNorthing = pFalseNorthing.Value * _metersPerUnit;

            /* Eccentricity squared */
            es = 1.0 - Math.Pow(_semiMinor / _semiMajor, 2.0);
            // For example, an axis ratio of 0.99665 gives es ≈ 0.00669 and e ≈ 0.0818.
            e = Math.Sqrt(es);
            center_lon = lat0;
            center_lat = lat1;

            /* Compute some constants */
            double sin_po, cos_po;
            sincos(center_lat, out sin_po, out cos_po);
            double con = sin_po;
            double ms1 = msfnz(e, sin_po, cos_po);

            sin_po = Math.Sin(center_lat);
            double ts1 = tsfnz(e, center_lat, sin_po);

            // The cone constant is the sine of the origin latitude, so an origin at 45° gives ns ≈
            // 0.7071, and a southern origin gives a negative ns.
            this.ns = con;
            this.f0 = ms1 / (ns * Math.Pow(ts1, ns));
            // rh is the cone radius at the origin latitude; at that latitude on the central
            // meridian, rh1 equals rh and theta is 0, so y reduces to the false northing.
            rh = _semiMajor * f0 * Math.Pow(ts1, ns) * this.scale_factor;
        }

        public override double[] DegreesToMeters(double[] lonlat)
        {
            double lon = MathTransform.Degrees2Radians(lonlat[0]);
            double lat = MathTransform.Degrees2Radians(lonlat[1]);
            double rh1, con;

            // Away from the poles the radius comes from tsfnz. At a pole the radius is zero, which
            // is accepted only when lat * ns is positive; otherwise an ArgumentException is
            // thrown.
            if (Math.Abs(Math.Abs(lat) - HALF_PI) > EPSLN)
            {
                double sinphi = Math.Sin(lat);
                double ts = tsfnz(e, lat, sinphi);
                rh1 = _semiMajor * f0 * Math.Pow(ts, ns) * scale_factor;
            }
            else
            {
                con = lat * ns;
                if (con <= 0)
                    throw new System.ArgumentException();
                rh1 = 0;
            }
            // The wrapped longitude difference is scaled by ns to get the angle around the cone.
            double theta = ns * adjust_lon(lon - center_lon);
            double _x = rh1 * Math.Sin(theta) + _falseEasting;
            double _y = rh - rh1 * Math.Cos(theta) + _falseNorthing;
            // A third ordinate, if present, is copied through unchanged.
            if (lonlat.Length == 2)
                return new double[] { _x / _metersPerUnit, _y / _metersPerUnit };
            return new double[] { _x / _metersPerUnit, _y / _metersPerUnit, lonlat[2] };
        }

        public override double[] MetersToDegrees(double[] p)
        {
            double lon = double.NaN;
            double lat = double.NaN;
            long flag = 0;

            double x = p[0] * _metersPerUnit - _falseEasting;
            // Subtracting the northing from rh undoes the y formula in DegreesToMeters, giving
            // coordinates measured from the cone apex.
            double y = rh - p[1] * _metersPerUnit + _falseNorthing;
            double rh1, con, ts;
            double theta;

            // The radius takes the sign of ns, and con negates the atan2 arguments to match, for
            // cones whose ns is negative.
            if (ns > 0)
            {
                rh1 = Math.Sqrt(x * x + y * y);
                con = 1.0;
            }
            else
            {
                rh1 = -Math.Sqrt(x * x + y * y);
                con = -1.0;
            }
            theta = 0.0;
            if (rh1 != 0)
                theta = Math.Atan2((con * x), (con * y));
            // ts inverts rh1 = a * f0 * ts^ns * k. A nonzero flag from phi2z raises an
            // ArgumentException. At the apex with ns not positive, latitude is set to the south
            // pole.
            if ((rh1 != 0) || (ns > 0.0))
            {
                con = 1.0 / ns;
                ts = Math.Pow((rh1 / (_semiMajor * f0 * scale_factor)), con);
                lat = phi2z(e, ts, out flag);
                if (flag != 0)
                    throw new System.ArgumentException();
            }
            else
                lat = -HALF_PI;

            lon = adjust_lon(theta / ns + center_lon);
            if (p.Length == 2)
                return new double[] { MathTransform.Radians2Degrees(lon), MathTransform.Radians2Degrees(lat) };
            return new double[] { MathTransform.Radians2Degrees(lon), MathTransform.Radians2Degrees(lat), p[2] };
        }

        /// <summary>
        /// No scale factor is computed: this always reports zero and returns false.
        /// </summary>
        public override bool ScaleFactor(double dNorth, double dEast, out double dScaleFactor)
        {
            dScaleFactor = 0;
            return false;
        }

        public override Transformations.IMathTransform Inverse()
        {
            // The inverse is created once and cached in _inverse, so repeated calls return the
            // same instance.
            if (_inverse == null)
                _inverse = new LambertConformalConic1SP(_Parameters, !_isInverse);
            return _inverse;
        }
    }
}
