namespace Surveying
{
    /// <summary>
    /// The job's formatters under the names the COGO result pages use.
    /// </summary>
    public partial class MeasurementSettings
    {
        public string FormatAzimuth(double ang) { return FormatAngle(ang); }
        public string AngleFormat(double ang) { return FormatAngle(ang); }
        // Grid and ground distances and arc lengths of the inverse.
        public string ScaleFormat(double dist) { return FormatDistance(dist); }
        // Elevations and antenna heights of the inverse.
        public string FormatCoordinate(double height) { return FormatHeight(height); }
        // The vertical line store's settings: its starting point is the point the GPS inverse saved last.
        public VerticalStoreSettings pdsVert = new VerticalStoreSettings();
        public class VerticalStoreSettings { public string pdsFromPointId1 = ""; }
        /// <summary>Writes the settings (with the line table) to the job's record file, as the imports do after adding points.</summary>
        public void SaveQuickTableData(RecordFile file) { Save(file); }
    }
}
