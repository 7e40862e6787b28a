// Stand-in for the older ProjNet interface (ProjNet.CoordinateSystems): the coordinate system,
// datum, ellipsoid and projection descriptions under the names the code uses. They only hold
// values; CoordinateTransformationFactory reads them, and the served ProjNET package projects.
using System;
using System.Collections.Generic;

namespace ProjNet.CoordinateSystems
{
    public enum AxisOrientationEnum : short
    {
        Other = 0,
        North = 1,
        South = 2,
        East = 3,
        West = 4,
        Up = 5,
        Down = 6
    }

    public enum DatumType
    {
        HD_Other = 1000,
        HD_Classic = 1001,
        HD_Geocentric = 1002
    }

    public class AxisInfo
    {
        public AxisInfo(string name, AxisOrientationEnum orientation)
        {
            Name = name;
            Orientation = orientation;
        }
        public string Name { get; set; }
        public AxisOrientationEnum Orientation { get; set; }
    }

    public class AngularUnit
    {
        public AngularUnit(double radiansPerUnit) { RadiansPerUnit = radiansPerUnit; }
        public double RadiansPerUnit { get; set; }
        public static AngularUnit Degrees { get { return new AngularUnit(Math.PI / 180); } }
        public static AngularUnit Grad { get { return new AngularUnit(Math.PI / 200); } }
    }

    public class LinearUnit
    {
        public LinearUnit(double metersPerUnit) { MetersPerUnit = metersPerUnit; }
        public double MetersPerUnit { get; set; }
        public static LinearUnit Metre { get { return new LinearUnit(1); } }
    }

    public class PrimeMeridian
    {
        /// <summary>Longitude east of Greenwich, in degrees.</summary>
        public PrimeMeridian(double longitude) { Longitude = longitude; }
        public double Longitude { get; set; }
        public static PrimeMeridian Greenwich { get { return new PrimeMeridian(0); } }
    }

    /// <summary>
    /// Seven parameters from a datum to WGS84 (position vector): shifts in metres, rotations in
    /// arc-seconds, scale in ppm.
    /// </summary>
    public class Wgs84ConversionInfo
    {
        public double Dx, Dy, Dz, Ex, Ey, Ez, Ppm;

        public Wgs84ConversionInfo() { }
        public Wgs84ConversionInfo(double dx, double dy, double dz, double ex, double ey, double ez, double ppm)
        {
            Dx = dx; Dy = dy; Dz = dz; Ex = ex; Ey = ey; Ez = ez; Ppm = ppm;
        }
        public bool HasZeroValuesOnly
        {
            get { return Dx == 0 && Dy == 0 && Dz == 0 && Ex == 0 && Ey == 0 && Ez == 0 && Ppm == 0; }
        }
    }

    public interface IEllipsoid
    {
        double SemiMajorAxis { get; set; }
        double InverseFlattening { get; set; }
    }

    public class Ellipsoid : IEllipsoid
    {
        public Ellipsoid(string name, double semiMajorAxis, double inverseFlattening, LinearUnit axisUnit)
        {
            Name = name;
            // The semi-major axis is stored in metres, so 6378.137 with LinearUnit(1000) gives
            // 6378137. ProjNet keeps the value in the given axis unit.
            SemiMajorAxis = semiMajorAxis * axisUnit.MetersPerUnit;
            InverseFlattening = inverseFlattening;
        }
        public string Name { get; set; }
        public double SemiMajorAxis { get; set; }
        public double InverseFlattening { get; set; }

        /// <summary>A new WGS84 ellipsoid on each call.</summary>
        public static Ellipsoid WGS84
        {
            get { return new Ellipsoid("WGS 84", 6378137, 298.257223563, LinearUnit.Metre); }
        }
    }

    public interface IHorizontalDatum
    {
        IEllipsoid Ellipsoid { get; set; }
        Wgs84ConversionInfo Wgs84Parameters { get; set; }
    }

    public class HorizontalDatum : IHorizontalDatum
    {
        public HorizontalDatum(string name, DatumType datumType, IEllipsoid ellipsoid, Wgs84ConversionInfo toWgs84)
        {
            Name = name;
            DatumType = datumType;
            Ellipsoid = ellipsoid;
            Wgs84Parameters = toWgs84;
        }
        public string Name { get; set; }
        public DatumType DatumType { get; set; }
        public IEllipsoid Ellipsoid { get; set; }
        public Wgs84ConversionInfo Wgs84Parameters { get; set; }

        /// <summary>A new WGS84 datum on each call, so changing one leaves the others as they are.</summary>
        public static HorizontalDatum WGS84
        {
            get { return new HorizontalDatum("WGS_1984", DatumType.HD_Geocentric, new Ellipsoid("WGS 84", 6378137, 298.257223563, LinearUnit.Metre), new Wgs84ConversionInfo()); }
        }
    }

    public interface ICoordinateSystem
    {
        string Name { get; }
    }

    public interface IGeographicCoordinateSystem : ICoordinateSystem
    {
        AngularUnit AngularUnit { get; }
        IHorizontalDatum HorizontalDatum { get; }
        PrimeMeridian PrimeMeridian { get; }
    }

    public class ProjectionParameter
    {
        public ProjectionParameter(string name, double value)
        {
            Name = name;
            Value = value;
        }
        public string Name { get; set; }
        public double Value { get; set; }
    }

    public interface IProjection
    {
        string ClassName { get; }
        List<ProjectionParameter> Parameters { get; }
    }

    public interface IProjectedCoordinateSystem : ICoordinateSystem
    {
        IGeographicCoordinateSystem GeographicCoordinateSystem { get; }
        IProjection Projection { get; set; }
        LinearUnit LinearUnit { get; }
    }

    internal class GeographicCoordinateSystem : IGeographicCoordinateSystem
    {
        public string Name { get; set; }
        public AngularUnit AngularUnit { get; set; }
        public IHorizontalDatum HorizontalDatum { get; set; }
        public PrimeMeridian PrimeMeridian { get; set; }
    }

    internal class Projection : IProjection
    {
        public string Name { get; set; }
        public string ClassName { get; set; }
        public List<ProjectionParameter> Parameters { get; set; }
    }

    internal class ProjectedCoordinateSystem : IProjectedCoordinateSystem
    {
        public string Name { get; set; }
        public IGeographicCoordinateSystem GeographicCoordinateSystem { get; set; }
        public IProjection Projection { get; set; }
        public LinearUnit LinearUnit { get; set; }
    }

    /// <summary>
    /// Builds the descriptions. The axes are taken as (east, north), the only order the code uses.
    /// </summary>
    public class CoordinateSystemFactory
    {
        public IEllipsoid CreateFlattenedSphere(string name, double semiMajorAxis, double inverseFlattening, LinearUnit linearUnit)
        {
            return new Ellipsoid(name, semiMajorAxis, inverseFlattening, linearUnit);
        }

        public IHorizontalDatum CreateHorizontalDatum(string name, DatumType datumType, IEllipsoid ellipsoid, Wgs84ConversionInfo toWgs84)
        {
            return new HorizontalDatum(name, datumType, ellipsoid, toWgs84);
        }

        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(string name, AngularUnit angularUnit, IHorizontalDatum datum, PrimeMeridian primeMeridian, AxisInfo axis0, AxisInfo axis1)
        {
            // Both axis arguments are dropped, unlike ProjNet, which keeps them as the system's
            // axis info.
            return new GeographicCoordinateSystem { Name = name, AngularUnit = angularUnit, HorizontalDatum = datum, PrimeMeridian = primeMeridian };
        }

        public IProjection CreateProjection(string name, string wktProjectionClass, List<ProjectionParameter> parameters)
        {
            return new Projection { Name = name, ClassName = wktProjectionClass, Parameters = new List<ProjectionParameter>(parameters) };
        }

        public IProjectedCoordinateSystem CreateProjectedCoordinateSystem(string name, IGeographicCoordinateSystem gcs, IProjection projection, LinearUnit linearUnit, AxisInfo axis0, AxisInfo axis1)
        {
            // The axis arguments are dropped here as well.
            return new ProjectedCoordinateSystem { Name = name, GeographicCoordinateSystem = gcs, Projection = projection, LinearUnit = linearUnit };
        }
    }
}
