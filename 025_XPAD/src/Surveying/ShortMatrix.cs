/*
 * Gives each cell of the decimal-digit matrix many names, each property reading and writing one
 * cell directly, so names that share a cell are the same setting: after Elevation = 3,
 * HeightDecimals, DecDigZ and ElevDecimals all read 3. Setters store any short as given, with no
 * range check. Because ShortMatrix is a struct, a write reaches the job only through a reference
 * such as MeasurementSettings.Precision or its ref names (Decimals, Digits, PrecisionSettings); a
 * write made to a copy is lost.
 */
namespace Surveying
{
    /// <summary>
    /// The job's decimal digits (MeasurementSettings.Precision) under the names the screens read
    /// and set them by; the formatters of MeasurementSettings give each cell its use: distances M11,
    /// heights M12, coordinates M13, angles M21, stations M22, slopes M23, areas M31, volumes M32.
    /// </summary>
    public partial struct ShortMatrix
    {
        /// <summary>
        /// M11 is the distance cell; the five names here and DistancesDigits below all share it.
        /// </summary>
        public short Distance { get { return M11; } set { M11 = value; } }
        public short DistanceDecimals { get { return M11; } set { M11 = value; } }
        public short DistanceDigits { get { return M11; } set { M11 = value; } }
        public short DecimalsForDistances { get { return M11; } set { M11 = value; } }
        public short LinearDecimals { get { return M11; } set { M11 = value; } }
        public short Height { get { return M12; } set { M12 = value; } }
        public short HeightDecimals { get { return M12; } set { M12 = value; } }
        public short HeightDigits { get { return M12; } set { M12 = value; } }
        public short AltitudeDecimals { get { return M12; } set { M12 = value; } }
        public short Elevation { get { return M12; } set { M12 = value; } }
        /// <summary>
        /// CoordDecimals, CoordinateDigits, CoordinateDecimals, DecimalDigits and DecDigEN all
        /// share M13, which is separate from the latitude and longitude cell M33 set just below.
        /// </summary>
        public short CoordDecimals { get { return M13; } set { M13 = value; } }
        public short CoordinateDigits { get { return M13; } set { M13 = value; } }
        // Latitude and longitude (FormatLatLong) use M33.
        public short LatLongOutDec { get { return M33; } set { M33 = value; } }
        public short DegDecPlaces { get { return M33; } set { M33 = value; } }
        public short CoordinateDecimals { get { return M13; } set { M13 = value; } }
        public short Angle { get { return M21; } set { M21 = value; } }
        public short AngleDecimals { get { return M21; } set { M21 = value; } }
        public short Station { get { return M22; } set { M22 = value; } }
        public short StationDecs { get { return M22; } set { M22 = value; } }
        /// <summary>
        /// The slope names all use M23 and the angle names use M21, so changing the angle digits
        /// leaves the slope digits as they were.
        /// </summary>
        public short SlopeDecimals { get { return M23; } set { M23 = value; } }
        public short SlopeDecs { get { return M23; } set { M23 = value; } }
        public short SlopeAngleDecimals { get { return M23; } set { M23 = value; } }
        public short AreaDecimals { get { return M31; } set { M31 = value; } }
        public short VolumeDecs { get { return M32; } set { M32 = value; } }
        public short VolumeDigits { get { return M32; } set { M32 = value; } }
        /// <summary>
        /// DecDigZ and ElevDecimals are further names for the height cell M12.
        /// </summary>
        public short DecDigZ { get { return M12; } set { M12 = value; } }
        public short ElevDecimals { get { return M12; } set { M12 = value; } }
        public short DistancesDigits { get { return M11; } set { M11 = value; } }
        public short DecimalDigits { get { return M13; } set { M13 = value; } }
        public short DecDigEN { get { return M13; } set { M13 = value; } }
        public short AngleDigits { get { return M21; } set { M21 = value; } }
        public short AngularDigits { get { return M21; } set { M21 = value; } }
        public short AngularDecimals { get { return M21; } set { M21 = value; } }
        public short AngleDecimalDigits { get { return M21; } set { M21 = value; } }
        public short DecDigAngle { get { return M21; } set { M21 = value; } }
        public short SlopeDigits { get { return M23; } set { M23 = value; } }
        public short SlopeDecimalDigits { get { return M23; } set { M23 = value; } }
        public short AreaDigits { get { return M31; } set { M31 = value; } }
    }
}
