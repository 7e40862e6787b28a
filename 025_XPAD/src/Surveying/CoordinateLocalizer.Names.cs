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
    }
}
