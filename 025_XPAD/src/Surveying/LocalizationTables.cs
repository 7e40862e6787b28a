using MIRITIA.CoordTransf;
using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The localization's point tables (CoordinateLocalizer.Adjustments, FirstPoints,
    /// DestinationTable) under the names the localizer reads and writes them by: the stored table of
    /// points (Points, Count) that Calculate fits the transformation to, and the transformation
    /// itself (TryForward from geographic to local, TryReverseTransform back).
    /// </summary>
    public partial class AdjustmentTable
    {
        private LocationRecord[] table;

        /// <summary>Number of points stored in the table (the file keeps it negative when Reversed).</summary>
        public int Count;
        public bool IsEnabled;
        public bool IsMetric;
        public bool UseHorizontal;
        public bool UseVertical;
        public bool isgeodetic;
        public bool forpolyhedra;
        public bool Reversed;
        public bool KeepScale { get { return UseLongitudeFirst; } set { UseLongitudeFirst = value; } }

        public LocationRecord[] Points
        {
            get
            {
                if (table == null)
                {
                    table = new LocationRecord[MaxPoints];
                    for (int i = 0; i < MaxPoints; i++)
                        table[i] = new LocationRecord();
                }
                return table;
            }
        }

        /// <summary>Fits the transformation to the first Count points of the table.</summary>
        public bool Calculate(LocationRecord[] points, CoordSystem system)
        {
            int used = System.Math.Min(System.Math.Max(Count, 0), points.Length);
            LocationRecord[] stored = new LocationRecord[used];
            System.Array.Copy(points, stored, used);
            Calibrate(stored, system);
            return IsValid;
        }

        public bool Compute(LocationRecord[] points, CoordSystem system)
        {
            return Calculate(points, system);
        }

        /// <summary>Stores one more point in the table and hands it back to be filled.</summary>
        public LocationRecord AddNew()
        {
            LocationRecord record = new LocationRecord();
            Points[Count] = record;
            Count++;
            return record;
        }

        public LocationRecord AddPoint()
        {
            return AddNew();
        }

        public void Reset()
        {
            ResetState();
            Count = 0;
        }

        /// <summary>Copies the source's table and flags into this instance and fits it again.</summary>
        public void CopyFrom(AdjustmentTable source)
        {
            Reset();
            Count = source.Count;
            for (int i = 0; i < MaxPoints; i++)
                Points[i].CopyFrom(source.Points[i]);
            IsEnabled = source.IsEnabled;
            IsMetric = source.IsMetric;
            UseHorizontal = source.UseHorizontal;
            UseVertical = source.UseVertical;
            isgeodetic = source.isgeodetic;
            forpolyhedra = source.forpolyhedra;
            Reversed = source.Reversed;
            UseLongitudeFirst = source.UseLongitudeFirst;
            UseProjectionParams = source.UseProjectionParams;
            if (source.IsValid)
                Calculate(Points, source.coordSystem);
        }

        /// <summary>Geographic to local plane; the plane fit leaves the height as it is.</summary>
        public bool TryForward(double latitude, double longitude, double height, out double northing, out double easting, out double elevation)
        {
            elevation = height;
            return TryToLocal(latitude, longitude, out easting, out northing);
        }

        public bool TryReverseTransform(double northing, double easting, XDouble elevation, out double latitude, out double longitude, out double height)
        {
            height = elevation.Value;
            return TryToGeographic(easting, northing, out latitude, out longitude);
        }
    }

    /// <summary>
    /// The one-point localization (CoordinateLocalizer.HorizontalLocalizer): its station
    /// (StationInfo, also read as Station) and the projection set up on it by Calculate.
    /// </summary>
    public partial class CoordinateConverter2
    {
        public LocationRecord StationInfo
        {
            get
            {
                if (location == null)
                    location = new LocationRecord();
                return location;
            }
        }

        public LocationRecord Station { get { return StationInfo; } }

        /// <summary>Copies the source's station and the projection set up on it.</summary>
        public void CopyFrom(CoordinateConverter2 source)
        {
            if (source.location != null)
            {
                StationInfo.CopyFrom(source.location);
            }
            else
            {
                location = null;
            }
            factory = source.factory;
            geographicSystem = source.geographicSystem;
            projection = source.projection;
            projectedSystem = source.projectedSystem;
            transformationFactory = source.transformationFactory;
            toProjectedTransformation = source.toProjectedTransformation;
            toGeographicTransformation = source.toGeographicTransformation;
            parameters = source.parameters;
            heightScale = source.heightScale;
            rotate = source.rotate;
            rotationAngle = source.rotationAngle;
        }

        public void Calculate(LocationRecord station, bool useRotation, double angle)
        {
            Configure(station, 1, useRotation, angle);
        }

        public bool TryForward(double latitude, double longitude, double height, out double northing, out double easting, out double elevation)
        {
            return ToProjected(latitude, longitude, height, out easting, out northing, out elevation);
        }

        public bool TryReverseTransform(double northing, double easting, XDouble elevation, out double latitude, out double longitude, out double height)
        {
            return ToGeographic(easting, northing, elevation, out latitude, out longitude, out height);
        }
    }

    /// <summary>
    /// A localization point under the names the localizer's tables use: the horizontal and
    /// vertical use flags, its code, its geodetic and its cartesian (local) position, and whether it
    /// is fixed.
    /// </summary>
    public partial class LocationRecord
    {
        public bool UseHorizontal { get { return IsValid; } set { IsValid = value; } }
        public bool UseVertical { get { return IsActive; } set { IsActive = value; } }
        public string Code { get { return Address; } set { Address = value; } }
        public GPSPosition GeodeticCoordinate { get { return GpsPosition; } set { GpsPosition = value; } }
        public GPSPosition Geodetic { get { return GpsPosition; } set { GpsPosition = value; } }
        public XYZPoint CartesianPoint { get { return CartesianPosition; } set { CartesianPosition = value; } }
        public XYZPoint Cartesian { get { return CartesianPosition; } set { CartesianPosition = value; } }
        public bool IsFixed { get { return IsEnabled; } set { IsEnabled = value; } }
        /// <summary>The station's rotation and scale, which the localizer's settings set on every load.</summary>
        public double Rotation;
        public double Scale;
    }
}

namespace Surveying
{
    /// <summary>
    /// The one-point localization as the screens and exporters reach it (CoordinateLocalizer.Station):
    /// its station under the names Location and Location2, and the coordinates' orientation that
    /// CoordinateLocalizer.SetOrientation hands to it.
    /// </summary>
    public partial class CoordinateConverter2
    {
        private CoordinatesOrientation orientation;

        public LocationRecord Location { get { return StationInfo; } }
        public LocationRecord Location2 { get { return StationInfo; } set { StationInfo.CopyFrom(value); } }

        public void SetOrientation(CoordinatesOrientation value) { orientation = value; }
        public CoordinatesOrientation GetOrientation() { return orientation; }
        public CoordinatesOrientation GetCoordsOrientation() { return orientation; }
        public CoordinatesOrientation GetCoordinatesOrientation() { return orientation; }
    }

    /// <summary>
    /// The localization's table of points as the import and report screens reach it
    /// (CoordinateLocalizer.PointList): its points (Items), their count, emptying it (Initialize)
    /// and whether the fit is current (IsComputed); and the coordinates' orientation.
    /// </summary>
    public partial class AdjustmentTable
    {
        public CoordinatesOrientation Orientation;

        public LocationRecord[] Items { get { return Points; } }
        public int DatumPointCount { get { return Count; } }
        /// <summary>The fitted transformation's rotation, which the localizer keeps as its grid convergence.</summary>
        public double ComputedValue { get { return RotationAzimuth; } }
        public bool IsComputed { get { return isValid; } set { isValid = value; } }
        public void Initialize() { Reset(); }
        public void SetOrientation(CoordinatesOrientation value) { Orientation = value; }
    }

    /// <summary>A localization point's geodetic and grid positions under the names the field book report reads.</summary>
    public partial class LocationRecord
    {
        public GPSPosition GeoPoint2 { get { return GpsPosition; } set { GpsPosition = value; } }
        public XYZPoint GridPoint { get { return CartesianPosition; } set { CartesianPosition = value; } }
    }
}
