/*
 * Gives the job's unit settings, report header, decimal digits and coordinate format, and their
 * formatters, extra names that lead to the same members. The ref properties hand back a reference
 * to the stored Units, Report or Precision rather than a value. A caller that assigns through any
 * of them, such as UnitSettings.Units = x, therefore changes the job's own settings, and every
 * other name sees the change at once.
 */
namespace Surveying
{
    /// <summary>
    /// The job's units and formatters under the names the screens and reports use.
    /// </summary>
    public partial class MeasurementSettings
    {
        /// <summary>
        /// All six names return a ref to the one Units storage, and none keeps its own copy.
        /// </summary>
        public ref SurveySettings2 UnitSettings { get { return ref Units; } }
        public ref SurveySettings2 Settings { get { return ref Units; } }
        public ref SurveySettings2 Configuration { get { return ref Units; } }
        public ref SurveySettings2 DistanceUnits2 { get { return ref Units; } }
        public ref SurveySettings2 DistanceSettings { get { return ref Units; } }
        public ref SurveySettings2 distancesSettings { get { return ref Units; } }
        // The last point names (Report.LastPointName) under the names the import and COGO screens set them by.
        public ref ReportHeader PointCounter { get { return ref Report; } }
        public ref ReportHeader PointNames { get { return ref Report; } }
        public ref ReportHeader StoreSettings { get { return ref Report; } }
        public ref ShortMatrix PrecisionSettings { get { return ref Precision; } }
        public ref ShortMatrix precisionSettings { get { return ref Precision; } }
        public ref ShortMatrix DecimalSettings { get { return ref Precision; } }
        public ref ShortMatrix Decimals { get { return ref Precision; } }
        public ref ShortMatrix Digits { get { return ref Precision; } }
        /// <summary>
        /// Unlike the ref members above, these have no setter and no ref, so callers can read
        /// Coordinates but cannot reassign it through these names.
        /// </summary>
        public XPAD.Document.Coordinates Coordinates2 { get { return Coordinates; } }
        public XPAD.Document.Coordinates CoordFormat { get { return Coordinates; } }

        /// <summary>
        /// Save is WriteTo under another name; nothing is done before or after it.
        /// </summary>
        public void Save(RecordFile file) { WriteTo(file); }

        public string FormatName(double dist) { return FormatDistance(dist); }
        public string FormatName(double dist, bool hideExtDist) { return FormatDistance(dist, hideExtDist); }
        public string CoordToString(double coord) { return FormatDistanceAlt(coord); }
        // The reports and exports pass coordinates (X, Y, Z and their differences) with the flag.
        public string FormatAngle(double coord, bool hideExtDist) { return FormatDistanceAlt(coord, hideExtDist); }
        public string AltitudeToString(double height) { return FormatHeight(height); }
        public string LatLonToString(double latLong, bool signed) { return FormatLatLong(latLong, signed); }
        public string FormatCoordinate(double latLong, bool signed) { return FormatLatLong(latLong, signed); }
        /// <summary>
        /// These call the one-argument FormatAngle, not the two-argument FormatAngle above, which
        /// formats coordinates.
        /// </summary>
        public string FormatHorizontalAngle(double ang) { return FormatAngle(ang); }
        public string FormatHzAngle(double ang) { return FormatAngle(ang); }
        public string FormatHorizAngle(double ang) { return FormatAngle(ang); }
    }
}
