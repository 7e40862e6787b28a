// CAD_OPTIONS is the name some screens give the same flags.
global using CAD_OPTIONS = XPAD.CAD.CADOptions;

using System;

namespace XPAD.CAD
{
    /// <summary>The drawing options kept as one set of flags in the CAD settings.</summary>
    [Flags]
    public enum CADOptions
    {
        /// <summary>
        /// None is zero, the empty set: a flag is read as (options &amp; flag) != 0, and
        /// HasFlag(None) is true for any value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Each flag owns one bit, 1 &lt;&lt; n for n from 0 to 30, so any mix ORs into one int
        /// without overlap; for example ThreeD | Polyline = 1 + 4 = 5.
        /// </summary>
        ThreeD = 1 << 0,
        Survey = 1 << 1,
        Polyline = 1 << 2,
        Picchetti = 1 << 3,
        PointTextHide = 1 << 4,
        SingleCodePoints = 1 << 5,
        MultipleCodePoints = 1 << 6,
        AutoConstruction = 1 << 7,
        AddOnlyPointsInPoliline = 1 << 8,
        DuplicateNumberPoints = 1 << 9,
        DuplicateCoodPointsLayer = 1 << 10,
        MixPointStationsInsideBlock = 1 << 11,
        LocalDisplaySystem = 1 << 12,
        InternationalOption = 1 << 13,
        ScriviUltimoPoligonoElaborato = 1 << 14,
        UseApproximatedThetaLieboDist = 1 << 15,
        StylusSizeMM = 1 << 16,
        WithFileHelper = 1 << 17,
        ViewZ = 1 << 18,
        UniqueColor = 1 << 19,
        ShowSymbol = 1 << 20,
        ShowPointName = 1 << 21,
        ShowHeight = 1 << 22,
        ShowDescription = 1 << 23,
        ShowAdvDescription = 1 << 24,
        QualityMode = 1 << 25,
        LineTypes = 1 << 26,
        ShowCode = 1 << 27,
        XLivePoints = 1 << 28,
        AllLinesOneWidth = 1 << 29,
        /// <summary>
        /// Bit 30 is the highest in use, so even all flags together stay a positive int; bit 31
        /// would be the sign bit.
        /// </summary>
        ChangeExtensions = 1 << 30,

        // The same flags under the names of the drawing and survey screens.
        CAD_UNIQUE_COLOR = UniqueColor, UNIQUE_COLOR = UniqueColor,
        /// <summary>
        /// Each alias has the very value of the flag it names, so setting either sets both, and
        /// Enum.ToString on such a value may print either name.
        /// </summary>
        CAD_LINETYPE = LineTypes, LINE_TYPES = LineTypes,
        CAD_POINT_NAME = ShowPointName, SHOW_NAME = ShowPointName,
        CAD_POINT_CODE = ShowCode, SHOW_CODE = ShowCode,
        CAD_POINT_ELEVATION = ShowHeight, SHOW_ELEVATION = ShowHeight,
        CAD_POINT_SYMBOL = ShowSymbol, SHOW_POINTS = ShowSymbol,
        CAD_POINT_DESC = ShowDescription, SHOW_DESCRIPTION = ShowDescription,
        CAD_XLIVE = XLivePoints, USE_XLIVE_BAT = XLivePoints,
        CAD_ALL_LINES_ONE_WIDTH = AllLinesOneWidth, LINEWIDTH_THIN = AllLinesOneWidth,
        CAD_QUALITY_DRAWING = QualityMode, HIGH_QUALITY = QualityMode,
        CAD_CHANGE_EXTENSIONS = ChangeExtensions
    }

    /// <summary>The DXF import and export options kept as one set of flags in the CAD settings.</summary>
    [Flags]
    public enum TImportExportDXFOptions
    {
        /// <summary>
        /// As in CADOptions, zero means no option is set.
        /// </summary>
        None = 0,
        /// <summary>
        /// The ieo flags take bits 0 to 7 and the erop flags bits 8 to 14, so both groups share one
        /// int; ieoMultiLayer | eropSwapXY = 4 + 8192 = 8196.
        /// </summary>
        ieoFileCreatePoints = 1 << 0,
        ieoFileCreateEntities = 1 << 1,
        ieoMultiLayer = 1 << 2,
        ieoOnlyEdited = 1 << 3,
        ieoStringDxf = 1 << 4,
        ieoUnZipFile = 1 << 5,
        ieoMxLineWeights = 1 << 6,
        ieoMxPolygonFaces = 1 << 7,
        /// <summary>
        /// The erop group starts at bit 8, right after ieoMxPolygonFaces at bit 7.
        /// </summary>
        eropImportPoints = 1 << 8,
        eropImportLines = 1 << 9,
        eropImportPolylines = 1 << 10,
        eropImportTexts = 1 << 11,
        eropImportCadFormat = 1 << 12,
        eropSwapXY = 1 << 13,
        eropConvertToNEZ = 1 << 14
    }
}
