using XPAD.CAD;

namespace XPAD.Surfaces
{
    public partial class dlgVolumeView
    {
        // The entries of the app's strings form ("AppStrings", Labels) that the volume view reads,
        // in the order of their first use.
        internal const int ktVolume = 0;
        internal const int kmnView = 1;
        internal const int ktLoading = 2;
        internal const int SMSurface = 3;
        internal const int SMPointSurface = 4;
        internal const int kmnPrismoidalAb = 5;
        internal const int kmnPrismoidal = 6;
        internal const int konDate = 7;
        internal const int ktGeom = 8;
        internal const int knSurface = 9;
        internal const int kmnReferenceLevel = 10;
        internal const int knPoint = 11;
        internal const int ktCut = 12;
        internal const int ktFill = 13;
        internal const int kmnCutCorrected = 14;
        internal const int knMass = 15;
        internal const int konAreas = 16;
        internal const int knTotal = 17;
        internal const int kmnTotalDev = 18;
        internal const int kmnCut = 19;
        internal const int kmnFill = 20;
        internal const int knCADSize = 21;
        internal const int kmnOrientation = 22;
        internal const int knGenerateReport = 23;
        internal const int knVolumeData = 24;
        internal const int ktProject = 25;
        internal const int kmnExportedOn_ = 26;
        internal const int kmnElev = 27;
        internal const int kmnDetails = 28;

        // The calculation modes the view tells apart (TSurface's volume calculations): a level,
        // a point and its level, a stockpile's base, and a plane through three points (which
        // may be adjusted, AutoAdjust).
        const short VOLUME_MODE_2PLANES_SURFACE = (short)TVolumeCalculationMode.WithRefElevation;
        const short VOLUME_MODE_POINT_SURFACE = (short)TVolumeCalculationMode.WithRefPoint;
        const short VOLUME_MODE_PLANE_SURFACE = (short)TVolumeCalculationMode.StockPilesAndQuarries;
        const short VOLUME_MODE_PRISMOIDAL = (short)TVolumeCalculationMode.WithRefPlane;

        // The CAD settings' display flags (CADOptions) that the view's drawing follows.
        const int CAD_COLORS_MONO = (int)CADOptions.UniqueColor;
        const int CAD_USE_LINETYPES = (int)CADOptions.LineTypes;
        const int CAD_DISPLAY_POINTNAME = (int)CADOptions.ShowPointName;
        const int CAD_DISPLAY_POINTCODE = (int)CADOptions.ShowCode;
        const int CAD_DISPLAY_POINTELEV = (int)CADOptions.ShowHeight;
        const int CAD_DISPLAY_POINTSYMBOL = (int)CADOptions.ShowSymbol;
        const int CAD_DISPLAY_POINTDESCRIPTION = (int)CADOptions.ShowDescription;
        const int CAD_HIGH_QUALITY_DRAWING = (int)CADOptions.QualityMode;
        // The flag under which the drawing screen doubles the line width.
        const int CAD_BOLD_LINES = (int)CADOptions.AllLinesOneWidth;
    }
}

namespace MIRITIA.Languages
{
    /// <summary>The entries of the app's strings form ("AppStrings") that the volume view's drawing page reads.</summary>
    public static class LanguageManager
    {
        public const int DLGFragments_VolumenCorte = 29;
        public const int DLGFragments_VolumenRelleno = 30;
        public const int alertUserOutside = 31;
        public const int alertUserSelectedPoint = 32;
        public const int alertUserNotofication = 33;
    }
}
