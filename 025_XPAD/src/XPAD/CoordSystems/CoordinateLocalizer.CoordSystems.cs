using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The job's conversions between geodetic positions (radians) and local grid coordinates
    /// (X east, Y north) under the names the COGO, cadastral and import screens call them by:
    /// TryConvertPoint forward and TryInverse back, which give northing before easting.
    /// </summary>
    public partial class CoordinateLocalizer
    {
        public bool Forward(double latitude, double longitude, double height, out double x, out double y, out XDouble z)
        {
            return TryConvertPoint(latitude, longitude, height, out y, out x, out z);
        }

        public bool GeographicToGrid(double latitude, double longitude, double height, out double east, out double north, out XDouble elevation)
        {
            return TryConvertPoint(latitude, longitude, height, out north, out east, out elevation);
        }

        public bool GeodeticToProjected(double latitude, double longitude, double height, out double x, out double y, out XDouble z)
        {
            return TryConvertPoint(latitude, longitude, height, out y, out x, out z);
        }

        public bool LLH2Local(double latitude, double longitude, double height, out double x, out double y, out XDouble z)
        {
            return TryConvertPoint(latitude, longitude, height, out y, out x, out z);
        }

        public bool Inverse(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return TryInverse(y, x, z, out latitude, out longitude, out height);
        }

        public bool LocalToGeographic(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return TryInverse(y, x, z, out latitude, out longitude, out height);
        }

        public bool ProjectedToGeodetic(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return TryInverse(y, x, z, out latitude, out longitude, out height);
        }

        public bool IsoLocal2Ellipsoid(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return TryInverse(y, x, z, out latitude, out longitude, out height);
        }

        public bool GeodeticConversion(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return TryInverse(y, x, z, out latitude, out longitude, out height);
        }

        public bool GetGPSDataPos(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return TryInverse(y, x, z, out latitude, out longitude, out height);
        }

        /// <summary>
        /// Fits the multi-point localization to the points of its table (PointList) in the job's
        /// coordinate system and writes the localization's record to the job's file.
        /// </summary>
        public void DoSurvey(RecordFile file)
        {
            Adjustments.Compute(Adjustments.Points, ActiveCoordSystem);
            Load(file);
        }

        /// <summary>Writes the localization's record to the job's file (Load writes it).</summary>
        public void WriteTo(RecordFile file) { Load(file); }

        // Whether the job has a horizontal localization to convert with.
        public bool IsGeoTransformationValid() { return HasHorizontalLocalization(); }
        public bool HasTransformation() { return HasHorizontalLocalization(); }
        public bool IsCoordinateSystemDefined() { return HasHorizontalLocalization(); }
        public bool Initialized() { return HasHorizontalLocalization(); }
        public bool IsConnectionOpen() { return HasHorizontalLocalization(); }
        public bool HasXYZ() { return HasHorizontalLocalization(); }

        // The angle between geodetic and grid north that a receiver's direction is turned by.
        public double DirectionOffset { get { return ComputedValue; } }
        public double NorthOffset { get { return ComputedValue; } }
        public double RotationAngle { get { return ComputedValue; } }
    }
}

namespace Surveying
{
    public partial class AdjustmentTable
    {
        /// <summary>Whether the table changed since the fit, so the fit must be redone (not IsComputed).</summary>
        public bool IsModified { get { return !isValid; } set { isValid = !value; } }
    }
}
