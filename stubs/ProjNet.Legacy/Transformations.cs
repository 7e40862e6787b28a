// Stand-in for the older ProjNet interface (ProjNet.CoordinateSystems.Transformations): transforms
// between geographic and projected systems in three dimensions, with the datum hook and the
// geocentric switch that the code sets. Projections are handed on to the served ProjNET package.
extern alias ProjNET2;
using System;
using System.Collections.Generic;
using Real = ProjNET2::ProjNet.CoordinateSystems;
using RealTransformations = ProjNET2::ProjNet.CoordinateSystems.Transformations;

namespace ProjNet.CoordinateSystems.Transformations
{
    public delegate void OnGetDatumParametersCallBack(out double dShiftX, out double dShiftY, out double dShiftZ);

    public static class DatumTransform
    {
        /// <summary>
        /// While set, every datum shift takes its three translations from this callback, at each
        /// point, in place of the datum's own.
        /// </summary>
        public static OnGetDatumParametersCallBack OnGetDatumParameters;
    }

    public static class GeocentricTransform
    {
        /// <summary>
        /// Geocentric to geographic: true iterates to full precision; false stops after
        /// Bowring's single step.
        /// </summary>
        public static bool ECEF2LLH_NEW;
    }

    public interface ICoordinateTransformation
    {
        MathTransform MathTransform { get; }
    }

    public class CoordinateTransformationFactory
    {
        public ICoordinateTransformation CreateFromCoordinateSystems(ICoordinateSystem sourceCS, ICoordinateSystem targetCS)
        {
            return new CoordinateTransformation(new MathTransform(sourceCS, targetCS));
        }
    }

    internal class CoordinateTransformation : ICoordinateTransformation
    {
        public CoordinateTransformation(MathTransform transform) { MathTransform = transform; }
        public MathTransform MathTransform { get; private set; }
    }

    /// <summary>
    /// Source grid to geographic, datum shift through geocentric coordinates, geographic to target
    /// grid. Geographic points are (lon, lat, h) in the system's angular unit; grid points are
    /// (E, N, h). The values of the systems are taken when the transform is made.
    /// </summary>
    public class MathTransform
    {
        private class End
        {
            public double A, E2, RadiansPerUnit, PrimeMeridian;
            public Wgs84ConversionInfo ToWgs84;
            public Lazy<RealTransformations.MathTransform[]> Grid;
            public double MetersPerUnit = 1;
            // The served package's Lambert leaves scale_factor out; the older one scaled the grid
            // about the false origin by it (EPSG Lambert 1SP).
            public double LambertScale = 1, FalseE, FalseN;

            public double[] ToGrid(double lonDeg, double latDeg)
            {
                double[] en = Grid.Value[0].Transform(new double[] { lonDeg, latDeg });
                return new double[] { (FalseE + LambertScale * (en[0] - FalseE)) / MetersPerUnit, (FalseN + LambertScale * (en[1] - FalseN)) / MetersPerUnit };
            }

            public double[] FromGrid(double e, double n)
            {
                return Grid.Value[1].Transform(new double[] { FalseE + (e * MetersPerUnit - FalseE) / LambertScale, FalseN + (n * MetersPerUnit - FalseN) / LambertScale });
            }
        }

        private const double SEC_TO_RAD = Math.PI / 180 / 3600;
        private readonly End m_source, m_target;

        internal MathTransform(ICoordinateSystem sourceCS, ICoordinateSystem targetCS)
        {
            m_source = MakeEnd(sourceCS);
            m_target = MakeEnd(targetCS);
        }

        private static End MakeEnd(ICoordinateSystem cs)
        {
            IProjectedCoordinateSystem pcs = cs as IProjectedCoordinateSystem;
            IGeographicCoordinateSystem gcs = pcs != null ? pcs.GeographicCoordinateSystem : (IGeographicCoordinateSystem)cs;
            IHorizontalDatum datum = gcs.HorizontalDatum;
            End end = new End();
            end.A = datum.Ellipsoid.SemiMajorAxis;
            double f = datum.Ellipsoid.InverseFlattening == 0 ? 0 : 1 / datum.Ellipsoid.InverseFlattening;
            end.E2 = f * (2 - f);
            end.RadiansPerUnit = gcs.AngularUnit.RadiansPerUnit;
            end.PrimeMeridian = gcs.PrimeMeridian.Longitude;
            Wgs84ConversionInfo w = datum.Wgs84Parameters;
            if (w != null && !w.HasZeroValuesOnly)
            {
                end.ToWgs84 = new Wgs84ConversionInfo(w.Dx, w.Dy, w.Dz, w.Ex, w.Ey, w.Ez, w.Ppm);
            }
            if (pcs != null)
            {
                // The projection is made on first use, so a system that is never projected
                // through needs no complete parameter set.
                string className = pcs.Projection.ClassName;
                List<ProjectionParameter> parameters = new List<ProjectionParameter>(pcs.Projection.Parameters);
                double a = datum.Ellipsoid.SemiMajorAxis, invF = datum.Ellipsoid.InverseFlattening;
                end.Grid = new Lazy<RealTransformations.MathTransform[]>(() => MakeProjection(className, parameters, a, invF));
                end.MetersPerUnit = pcs.LinearUnit.MetersPerUnit;
                if (className.ToLowerInvariant().StartsWith("lambert_conformal_conic"))
                {
                    foreach (ProjectionParameter p in parameters)
                    {
                        if (p.Name == "scale_factor") end.LambertScale = p.Value;
                        else if (p.Name == "false_easting") end.FalseE = p.Value;
                        else if (p.Name == "false_northing") end.FalseN = p.Value;
                    }
                }
            }
            return end;
        }

        /// <summary>
        /// The served package's projection on the system's own ellipsoid, with no datum of its
        /// own: [0] degrees to grid, [1] grid to degrees.
        /// </summary>
        private static RealTransformations.MathTransform[] MakeProjection(string className, List<ProjectionParameter> parameters, double a, double invF)
        {
            Real.CoordinateSystemFactory fac = new Real.CoordinateSystemFactory();
            Real.AxisInfo east = new Real.AxisInfo("East", Real.AxisOrientationEnum.East);
            Real.AxisInfo north = new Real.AxisInfo("North", Real.AxisOrientationEnum.North);
            Real.Ellipsoid ell = fac.CreateFlattenedSphere("E", a, invF, Real.LinearUnit.Metre);
            Real.HorizontalDatum hd = fac.CreateHorizontalDatum("D", Real.DatumType.HD_Geocentric, ell, null);
            Real.GeographicCoordinateSystem geo = fac.CreateGeographicCoordinateSystem("G", Real.AngularUnit.Degrees, hd, Real.PrimeMeridian.Greenwich, east, north);
            List<Real.ProjectionParameter> realParameters = new List<Real.ProjectionParameter>();
            foreach (ProjectionParameter p in parameters)
            {
                realParameters.Add(new Real.ProjectionParameter(p.Name, p.Value));
            }
            // "stereo" is the older name of the oblique (double) stereographic projection.
            Real.IProjection projection = fac.CreateProjection("P", className.ToLowerInvariant() == "stereo" ? "oblique_stereographic" : className, realParameters);
            Real.ProjectedCoordinateSystem grid = fac.CreateProjectedCoordinateSystem("P", geo, projection, Real.LinearUnit.Metre, east, north);
            RealTransformations.CoordinateTransformationFactory ctFac = new RealTransformations.CoordinateTransformationFactory();
            return new RealTransformations.MathTransform[] { ctFac.CreateFromCoordinateSystems(geo, grid).MathTransform, ctFac.CreateFromCoordinateSystems(grid, geo).MathTransform };
        }

        /// <summary>
        /// Transforms (x, y) or (x, y, h); the height changes with the datum.
        /// </summary>
        public double[] Transform(double[] point)
        {
            double lon, lat;
            double h = point.Length > 2 ? point[2] : 0;
            if (m_source.Grid != null)
            {
                double[] ll = m_source.FromGrid(point[0], point[1]);
                lon = ll[0] * Math.PI / 180;
                lat = ll[1] * Math.PI / 180;
            }
            else
            {
                lon = point[0] * m_source.RadiansPerUnit + m_source.PrimeMeridian * Math.PI / 180;
                lat = point[1] * m_source.RadiansPerUnit;
            }

            if (m_source.ToWgs84 != null || m_target.ToWgs84 != null || m_source.A != m_target.A || m_source.E2 != m_target.E2)
            {
                double[] xyz = ToGeocentric(m_source, lat, lon, h);
                if (m_source.ToWgs84 != null)
                {
                    xyz = Shift(m_source.ToWgs84, xyz, false);
                }
                if (m_target.ToWgs84 != null)
                {
                    xyz = Shift(m_target.ToWgs84, xyz, true);
                }
                FromGeocentric(m_target, xyz, out lat, out lon, out h);
            }

            double[] result = new double[point.Length];
            if (m_target.Grid != null)
            {
                double[] en = m_target.ToGrid(lon * 180 / Math.PI, lat * 180 / Math.PI);
                result[0] = en[0];
                result[1] = en[1];
            }
            else
            {
                result[0] = (lon - m_target.PrimeMeridian * Math.PI / 180) / m_target.RadiansPerUnit;
                result[1] = lat / m_target.RadiansPerUnit;
            }
            if (point.Length > 2)
            {
                result[2] = h;
            }
            return result;
        }

        /// <summary>
        /// Point scale factor of the target projection at a grid point, measured along the
        /// parallel on the target ellipsoid. False where the target is not a grid.
        /// </summary>
        public bool ScaleFactor(double dNorth, double dEast, out double dScaleFactor)
        {
            dScaleFactor = 0;
            if (m_target.Grid == null)
            {
                return false;
            }
            double[] ll = m_target.FromGrid(dEast, dNorth);
            const double dLonStep = 1e-5;
            double[] p1 = m_target.ToGrid(ll[0] - dLonStep / 2, ll[1]);
            double[] p2 = m_target.ToGrid(ll[0] + dLonStep / 2, ll[1]);
            double sinLat = Math.Sin(ll[1] * Math.PI / 180);
            double nu = m_target.A / Math.Sqrt(1 - m_target.E2 * sinLat * sinLat);
            double arc = nu * Math.Cos(ll[1] * Math.PI / 180) * dLonStep * Math.PI / 180;
            dScaleFactor = Math.Sqrt((p2[0] - p1[0]) * (p2[0] - p1[0]) + (p2[1] - p1[1]) * (p2[1] - p1[1])) * m_target.MetersPerUnit / arc;
            return true;
        }

        private static double[] ToGeocentric(End end, double lat, double lon, double h)
        {
            double sinLat = Math.Sin(lat);
            double n = end.A / Math.Sqrt(1 - end.E2 * sinLat * sinLat);
            return new double[]
            {
                (n + h) * Math.Cos(lat) * Math.Cos(lon),
                (n + h) * Math.Cos(lat) * Math.Sin(lon),
                (n * (1 - end.E2) + h) * sinLat
            };
        }

        private static void FromGeocentric(End end, double[] xyz, out double lat, out double lon, out double h)
        {
            double a = end.A;
            double b = a * Math.Sqrt(1 - end.E2);
            double p = Math.Sqrt(xyz[0] * xyz[0] + xyz[1] * xyz[1]);
            lon = Math.Atan2(xyz[1], xyz[0]);
            // Bowring's step, then (with ECEF2LLH_NEW) fixed-point passes until the latitude holds.
            double theta = Math.Atan2(xyz[2] * a, p * b);
            double ep2 = (a * a - b * b) / (b * b);
            lat = Math.Atan2(xyz[2] + ep2 * b * Math.Pow(Math.Sin(theta), 3), p - end.E2 * a * Math.Pow(Math.Cos(theta), 3));
            for (int i = 0; GeocentricTransform.ECEF2LLH_NEW && i < 10; i++)
            {
                double sinLat = Math.Sin(lat);
                double n = a / Math.Sqrt(1 - end.E2 * sinLat * sinLat);
                double next = Math.Atan2(xyz[2] + end.E2 * n * sinLat, p);
                bool bDone = Math.Abs(next - lat) < 1e-15;
                lat = next;
                if (bDone) break;
            }
            double s = Math.Sin(lat);
            h = p * Math.Cos(lat) + xyz[2] * s - a * Math.Sqrt(1 - end.E2 * s * s);
        }

        /// <summary>
        /// Datum to WGS84: X' = T + (1 + ppm) R X. WGS84 to datum (inverse): X = (1 + ppm) R' (X' - T),
        /// with the ppm applied as the datum gives it, so the caller hands the reverse direction
        /// its own sign.
        /// </summary>
        private static double[] Shift(Wgs84ConversionInfo w, double[] x, bool bInverse)
        {
            double dx = w.Dx, dy = w.Dy, dz = w.Dz;
            if (DatumTransform.OnGetDatumParameters != null)
            {
                DatumTransform.OnGetDatumParameters(out dx, out dy, out dz);
            }
            double rx = w.Ex * SEC_TO_RAD, ry = w.Ey * SEC_TO_RAD, rz = w.Ez * SEC_TO_RAD;
            double k = 1 + w.Ppm * 1e-6;
            if (!bInverse)
            {
                return new double[]
                {
                    dx + k * (x[0] - rz * x[1] + ry * x[2]),
                    dy + k * (rz * x[0] + x[1] - rx * x[2]),
                    dz + k * (-ry * x[0] + rx * x[1] + x[2])
                };
            }
            double u = x[0] - dx, v = x[1] - dy, t = x[2] - dz;
            return new double[]
            {
                k * (u + rz * v - ry * t),
                k * (-rz * u + v + rx * t),
                k * (ry * u - rx * v + t)
            };
        }
    }
}
