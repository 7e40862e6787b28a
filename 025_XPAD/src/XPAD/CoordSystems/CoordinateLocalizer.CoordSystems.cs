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

        /// <summary>Whether the fit holds the scale at one (the rotation-only fit: KeepScale off), as the localization file gives it.</summary>
        public bool FixedScale { get { return !KeepScale; } set { KeepScale = !value; } }

        /// <summary>Whether the fit is three-dimensional: the plane fit is not (its transformation
        /// has no height shift and no tilt, GetTransformationParameters gives them as 0).</summary>
        public bool IsThreeDimensional { get { return false; } }

        /// <summary>The calibration report's description of the table's vertical part: the points
        /// used for heights out of all the points, as "used/total" (as GetSummary does for the fit).</summary>
        public string GetVerticalDescription()
        {
            int count = System.Math.Min(System.Math.Max(Count, 0), Points.Length);
            int used = 0;
            for (int i = 0; i < count; i++)
                if (Points[i] != null && Points[i].UseVertical)
                    used++;
            return used.ToString() + "/" + count.ToString();
        }

        /// <summary>Whether the localization file marks the rotation as fixed. The plane fit has no form that holds the rotation, so the flag is only kept.</summary>
        public bool FixedRotation;

        /// <summary>The UTM zone (1-60) of the mean longitude of the fit's points, 0 with none;
        /// the localization file records it beside the transformation.</summary>
        public int UtmZone
        {
            get
            {
                if (pointCount == 0) return 0;
                double longitude = 0;
                for (int i = 0; i < pointCount; i++) longitude += sourcePoints[i].GpsPosition.Longitude;
                double degrees = longitude / pointCount * 180.0 / System.Math.PI;
                return System.Math.Min(60, (int)System.Math.Floor((degrees + 180.0) / 6.0) + 1);
            }
        }

        /// <summary>The hemisphere of the mean latitude of the fit's points: 'N' or 'S'.</summary>
        public char utm_Hemisphere
        {
            get
            {
                double latitude = 0;
                for (int i = 0; i < pointCount; i++) latitude += sourcePoints[i].GpsPosition.Latitude;
                return latitude < 0 ? 'S' : 'N';
            }
        }

        /// <summary>
        /// The plane fit in the form of a seven-parameter transformation: its shifts east and
        /// north (no height shift), its rotation about the vertical (no tilt), its scale, and the
        /// rotation axis east and north as the last two values.
        /// </summary>
        public bool GetTransformationParameters(out double shiftX, out double shiftY, out double shiftZ,
            out double rotationX, out double rotationY, out double rotationZ, out double scaleValue,
            out double axialEast, out double axialNorth)
        {
            double a, b;
            bool valid = GetTransformParameters(out shiftX, out shiftY, out a, out b, out scaleValue, out axialEast, out axialNorth);
            shiftZ = 0;
            rotationX = 0;
            rotationY = 0;
            rotationZ = System.Math.Atan2(b, a);
            return valid;
        }
    }
}
