namespace Surveying
{
    /// <summary>
    /// The job's units and formatters under the names the screens and reports use.
    /// </summary>
    public partial class MeasurementSettings
    {
        public ref SurveySettings2 UnitSettings { get { return ref Units; } }
        public ref SurveySettings2 Settings { get { return ref Units; } }
        public ref SurveySettings2 Configuration { get { return ref Units; } }
        public XPAD.Document.Coordinates Coordinates2 { get { return Coordinates; } }
        public XPAD.Document.Coordinates CoordFormat { get { return Coordinates; } }

        public void Save(RecordFile file) { WriteTo(file); }

        public string FormatName(double dist) { return FormatDistance(dist); }
        public string FormatName(double dist, bool hideExtDist) { return FormatDistance(dist, hideExtDist); }
        public string CoordToString(double coord) { return FormatDistanceAlt(coord); }
        public string AltitudeToString(double height) { return FormatHeight(height); }
        public string LatLonToString(double latLong, bool signed) { return FormatLatLong(latLong, signed); }
        public string FormatCoordinate(double latLong, bool signed) { return FormatLatLong(latLong, signed); }
        public string FormatHorizontalAngle(double ang) { return FormatAngle(ang); }
        public string FormatHzAngle(double ang) { return FormatAngle(ang); }
    }
}
