using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The job's units and decimal digits under the names the export screen hands them to the
    /// exporters by (MainExport: the exporters' parameters say what each is): Options gives the
    /// distance unit (SwapAxes), the angle unit (UseLonLat, DrawingDecimalPoint) and the angle
    /// direction (UseElevation); Ellipsoid gives the decimals of coordinates (Axis_a), heights
    /// (Axis_b), distances (Eccentricity), latitudes and longitudes (Flattening) and angles
    /// (InverseFlattening).
    /// </summary>
    public partial class MeasurementSettings
    {
        public ExportUnits Options { get { return new ExportUnits(this); } }
        public ExportDecimals Ellipsoid { get { return new ExportDecimals(this); } }

        public class ExportUnits
        {
            readonly MeasurementSettings settings;
            internal ExportUnits(MeasurementSettings settings) { this.settings = settings; }
            public DistanceUnits SwapAxes { get { return settings.Units.DistanceUnit; } }
            public AngleType UseLonLat { get { return settings.Units.AngleUnit; } }
            public AngleType DrawingDecimalPoint { get { return settings.Units.AngleUnit; } }
            public AngleDirection UseElevation { get { return settings.Units.AngleDirection; } }
        }

        public class ExportDecimals
        {
            readonly MeasurementSettings settings;
            internal ExportDecimals(MeasurementSettings settings) { this.settings = settings; }
            public short Axis_a { get { return settings.Precision.CoordDecimals; } }
            public short Axis_b { get { return settings.Precision.HeightDecimals; } }
            public short Eccentricity { get { return settings.Precision.DistanceDecimals; } }
            public short Flattening { get { return settings.Precision.LatLongOutDec; } }
            public short InverseFlattening { get { return settings.Precision.AngleDecimals; } }
        }
    }
}
