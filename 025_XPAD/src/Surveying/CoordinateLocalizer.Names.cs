using XPAD.CoordSystems;
using MIRITIA.CoordTransf;

namespace Surveying
{
    /// <summary>
    /// The localization under the names the screens read it by (as the job's GpsStore or
    /// LocalizationService): its coordinate system (Project) and its horizontal and vertical modes.
    /// </summary>
    public partial class CoordinateLocalizer
    {
        public CoordSystem Project { get { return ActiveCoordSystem; } }
        public LocalizationHorizMode SurveyMode { get { return HorizontalMode; } set { HorizontalMode = value; } }
        public LocalizationHorizMode LocalizationOptionsHoriz { get { return HorizontalMode; } set { HorizontalMode = value; } }
        public LocalizationVertMode LocalizationOptionsVert { get { return VerticalMode; } set { VerticalMode = value; } }
        public LocalizationVertMode ProjectionKind { get { return VerticalMode; } set { VerticalMode = value; } }
        public string SourcePath { get { return GeoidFileName; } set { GeoidFileName = value; } }
        public CoordinateConverter2 Station { get { return HorizontalLocalizer; } }
        public AdjustmentTable PointList { get { return Adjustments; } }
        /// <summary>Stores the localization in the job file (Load writes the record).</summary>
        public void Save(RecordFile file) { Load(file); }

        /// <summary>Rebuilds the coordinate system from the parameters just set and hands the job's
        /// coordinate orientation on, as the job's opening does after its coordinate settings.</summary>
        public void ApplyCoordinateSystem(MeasurementSettings settings)
        {
            ActiveCoordSystem.ApplyParameters(out string message);
            SetOrientation(settings.Coordinates.CoordsOrientation);
        }
    }
}
