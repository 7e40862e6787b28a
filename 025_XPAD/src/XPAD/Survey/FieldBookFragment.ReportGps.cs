/*
 * Writes one GPS measurement into an XPAD report as a block of table rows. The single method takes
 * the report and a FieldbookMeasureGPS and writes rows from top to bottom by calling AddRow and
 * then AddCell. Each cell goes into the row opened last, so the order of the calls is the layout.
 * Most rows use four columns: a localized label, the base value, a spacer or second value, and the
 * rover point value. Settings in AppState.Formatting decide whether east or north comes first and
 * how numbers are formatted. Every cell is given Account.SelectedColorSurvey.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using Android.Graphics;
using Android.Support.V4.App;
using PubNubMessaging.Core;
using Android.Content;
using Java.Lang;
using Newtonsoft.Json.Linq;

namespace XPAD.Survey
{
    /// <summary>
    ///     Class handling "Fieldbook" view, displaying all measure data.
    /// </summary>
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener,
        MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Adds the GPS section for pMeasureGPS to pReportXPAD and returns nothing. The caller owns
        /// the report and any rows written before or after. The section holds, in order: a header
        /// naming the base and the point, the receiver brand and model, antenna heights, base and
        /// point coordinates, start and end times, duration, RMS accuracies, GPS differences, 3D
        /// distance and DOP values. pMeasureGPS is dereferenced without a check. BasePos and
        /// PointPos must both carry an elevation, because reading Z.Value when Z is null throws
        /// InvalidOperationException.
        /// </summary>
        private void WriteGpsReportSection(MIRITIA.Report.XPADReport pReportXPAD, FieldbookMeasureGPS pMeasureGPS)
        {
            // Styles
            var wStyleH1 = pReportXPAD.Data.Styles[(int) StyleNames.H1];
            // Styles are picked by casting StyleNames members to int, so the order of Data.Styles
            // must match that enum. The white row style marks the measured base and point values.
            var wStyleBaseRoverPoint = pReportXPAD.Data.Styles[(int) StyleNames.ROW_WHITE];
            // The grey style is used for labels, spacer cells and the remaining text cells of the
            // section.
            var wStyleGPS = pReportXPAD.Data.Styles[(int) StyleNames.ROW_GREY];
            // The ROW_TOTAL style is used only once, on the heading cell that opens the coordinate
            // block.
            var wStyleAccuraciesPDOP = pReportXPAD.Data.Styles[(int) StyleNames.ROW_TOTAL];
            // Header row: its four cells use a bottom border, while every later cell uses a right
            // border. This underlines the column titles.
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, Languages.TextL(94), // Base
                wStyleH1, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Bottom);
            // The second column is titled with TextL(94) joined to BaseName by a horizontal bar.
            // Later rows put base values under it.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(94) + UnicodeSymbols.HORIZONTAL_BAR + pMeasureGPS.BaseName, wStyleH1,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Bottom);
            // The third column is left empty in the header and works as a spacer between the base
            // column and the point column.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleH1, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Bottom);
            // The fourth column is titled with TextL(95) joined to PointName. Later rows put the
            // point (rover) values under it.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(95) + UnicodeSymbols.HORIZONTAL_BAR + pMeasureGPS.PointName, wStyleH1,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Bottom);
            // GetBrandAndModel fills both strings through out parameters from GPSModelID. They are
            // written to the report as returned, without a check for empty text.
            string wBrandName, wModelName;
            XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(pMeasureGPS.GPSModelID, out wBrandName, out wModelName);
            pReportXPAD.AddRow(true, false);
            // Instrument row: the brand goes under the base column and the model under the point
            // column, so one receiver description spans both.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, Languages.TextL(97) + Languages.TextL(30), // GPS
                wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, wBrandName, wStyleGPS,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, wModelName, wStyleGPS,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddRow(true, false);
            // Antenna height row: BaseAntennaHeight goes under the base column and
            // RoverAntennaHeight under the point column. Both pass through FormatHeight so they
            // match the elevation row below.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(1), // GPS : Hauteur
                wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatHeight(pMeasureGPS.BaseAntennaHeight), wStyleBaseRoverPoint,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatHeight(pMeasureGPS.RoverAntennaHeight), wStyleBaseRoverPoint,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // The first AddRow leaves an empty row as a separator. The second opens a row that
            // gets only the coordinate heading cell.
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(68), // GPS : Coord
                wStyleAccuraciesPDOP, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // CoordOrderXY decides only whether the east row comes before the north row. Both
            // branches write the same two rows with the same cells, only swapped. X is always
            // shown under EastName and Y under NorthName.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                // East row: base X in column two, an empty spacer in column three, and point X in
                // column four.
                pReportXPAD.AddRow(true, false);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    UnicodeSymbols.BULLET + AppState.Formatting.CoordinateOptions.EastName, // Est
                    wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.BasePos.X), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0,
                    0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.PointPos.X), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                // North row: same layout as the east row, with base Y and point Y.
                pReportXPAD.AddRow(true, false);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    UnicodeSymbols.BULLET + AppState.Formatting.CoordinateOptions.NorthName, // Nord
                    wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.BasePos.Y), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0,
                    0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.PointPos.Y), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            }
            else
            {
                // North-first order, used when CoordOrderXY is false. The cells are identical to
                // the other branch, so the base and point columns stay aligned.
                pReportXPAD.AddRow(true, false);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    UnicodeSymbols.BULLET + AppState.Formatting.CoordinateOptions.NorthName, // Nord
                    wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.BasePos.Y), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0,
                    0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.PointPos.Y), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddRow(true, false);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    UnicodeSymbols.BULLET + AppState.Formatting.CoordinateOptions.EastName, // Est
                    wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.BasePos.X), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0,
                    0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.FormatName(pMeasureGPS.PointPos.X), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            }
            // The elevation row is the same in both orders. It reads Z.Value on both positions and
            // formats it with FormatHeight, like the antenna heights.
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                UnicodeSymbols.BULLET + AppState.Formatting.CoordinateOptions.ElevName, // Alti
                wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatHeight(pMeasureGPS.BasePos.Z.Value), wStyleBaseRoverPoint,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatHeight(pMeasureGPS.PointPos.Z.Value), wStyleBaseRoverPoint,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // An empty row as a separator, then a new row that gets the date cells.
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddRow(true, false); // GPS : séparateur
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(349), // GPS : Date
                wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // The date row breaks the usual pattern: start in column two, end in column three, and
            // column four empty. Each cell joins the long date and the long time of the UTC value
            // with a spaced bar.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                MIRITIA.Core.Common.DateToStringLong(pMeasureGPS.UTCDateTimeBegin) + UnicodeSymbols.HORIZONTAL_BAR_SPACED +
                MIRITIA.Core.Common.TimeToStringLong(pMeasureGPS.UTCDateTimeBegin), wStyleGPS, Account.SelectedColorSurvey,
                0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                MIRITIA.Core.Common.DateToStringLong(pMeasureGPS.UTCDateTimeEnd) + UnicodeSymbols.HORIZONTAL_BAR_SPACED +
                MIRITIA.Core.Common.TimeToStringLong(pMeasureGPS.UTCDateTimeEnd), wStyleGPS, Account.SelectedColorSurvey,
                0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            // Duration is UTCDateTimeEnd minus UTCDateTimeBegin as a TimeSpan. If the end is
            // earlier than the start, the printed value is negative.
            var wDurationTS = pMeasureGPS.UTCDateTimeEnd - pMeasureGPS.UTCDateTimeBegin;
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(167), // GPS : Durée
                wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // The "#,##0.0" format keeps one decimal and groups thousands by the current culture.
            // For example, 3725.46 total seconds prints as "3,725.5" under English settings,
            // followed by a space and TextL(536).
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                wDurationTS.TotalSeconds.ToString("#,##0.0") + UnicodeSymbols.SPACE + Languages.TextL(536),
                wStyleBaseRoverPoint, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // Duration has only one value, so the last two cells are empty to fill out the four
            // columns.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            // The RMS row puts three accuracies in columns two to four instead of base and point
            // values. East and north swap with CoordOrderXY, and the vertical RMS always comes
            // last.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                pReportXPAD.AddRow(true, false);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    Languages.TextL(97) + Languages.TextL(68) + UnicodeSymbols.BULLET + " " + Languages.TextL(240),
                    wStyleGPS, // Coordonnées ; précisions rms
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                // Each RMS cell starts with the axis name and a bar. XRMS and YRMS are formatted
                // with FormatName, and VRMS with FormatHeight.
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.CoordinateOptions.EastName + UnicodeSymbols.HORIZONTAL_BAR +
                    AppState.Formatting.FormatName(pMeasureGPS.XRMS), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.CoordinateOptions.NorthName + UnicodeSymbols.HORIZONTAL_BAR +
                    AppState.Formatting.FormatName(pMeasureGPS.YRMS), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.CoordinateOptions.ElevName + UnicodeSymbols.HORIZONTAL_BAR +
                    AppState.Formatting.FormatHeight(pMeasureGPS.VRMS), wStyleBaseRoverPoint,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            }
            else
            {
                // North-first variant: YRMS goes in column two and XRMS in column three, followed
                // by VRMS in column four.
                pReportXPAD.AddRow(true, false);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    Languages.TextL(97) + Languages.TextL(68) + UnicodeSymbols.BULLET + " " + Languages.TextL(240),
                    wStyleGPS, // Coordonnées ; précisions rms
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.CoordinateOptions.NorthName + UnicodeSymbols.HORIZONTAL_BAR +
                    AppState.Formatting.FormatName(pMeasureGPS.YRMS), wStyleGPS,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.CoordinateOptions.EastName + UnicodeSymbols.HORIZONTAL_BAR +
                    AppState.Formatting.FormatName(pMeasureGPS.XRMS), wStyleGPS,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
                pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                    AppState.Formatting.CoordinateOptions.ElevName + UnicodeSymbols.HORIZONTAL_BAR +
                    AppState.Formatting.FormatHeight(pMeasureGPS.VRMS), wStyleGPS,
                    Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            }
            // Difference row: point minus base on the raw GPS positions, with latitude, longitude
            // and height in columns two to four. For example, a point latitude of 45.5 and a base
            // latitude of 45.4 give 0.1 before FormatCoordinate is applied.
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(68) + UnicodeSymbols.BULLET + " " + Languages.TextL(240),
                wStyleGPS, // Coordonnées ; diff. GPS
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // Latitude and longitude differences both go through FormatCoordinate with true as the
            // second argument. The height difference uses FormatHeight instead.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatCoordinate(pMeasureGPS.PointGPSPos.Latitude -
                                                     pMeasureGPS.BaseGPSPos.Latitude, true),
                wStyleBaseRoverPoint, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatCoordinate(pMeasureGPS.PointGPSPos.Longitude -
                                                     pMeasureGPS.BaseGPSPos.Longitude, true),
                wStyleBaseRoverPoint, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatHeight(pMeasureGPS.PointGPSPos.Height -
                                                 pMeasureGPS.BaseGPSPos.Height), wStyleBaseRoverPoint,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(68) + UnicodeSymbols.BULLET + " " + Languages.TextL(240),
                wStyleGPS, // Coordonnées ; Distance
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // The distance is Distance3D between PointPos and BasePos, the positions shown in the
            // coordinate rows, not the BaseGPSPos and PointGPSPos used in the difference row. It
            // is a single value, so two empty cells follow.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                AppState.Formatting.FormatName(MIRITIA.Core.Maths.Distance3D(pMeasureGPS.PointPos, pMeasureGPS.BasePos)),
                wStyleBaseRoverPoint, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String, "", wStyleGPS, Account.SelectedColorSurvey, 0, 0,
                MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddRow(true, false);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                Languages.TextL(97) + Languages.TextL(68) + UnicodeSymbols.BULLET + " " +
                Languages.TextL(240), // Coordonnées ; Précision
                wStyleGPS, Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // Each DOP value is rounded to one decimal by "0.0", after its symbol and a bar. For
            // example, a PDOP of 1.26 prints as "1.3". PDOP, HDOP and VDOP fill columns two to
            // four.
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                UnicodeSymbols.PDOP + UnicodeSymbols.HORIZONTAL_BAR + pMeasureGPS.PDOP.ToString("0.0"), wStyleGPS,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                UnicodeSymbols.HDOP + UnicodeSymbols.HORIZONTAL_BAR + pMeasureGPS.HDOP.ToString("0.0"), wStyleGPS,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            pReportXPAD.AddCell(MIRITIA.Report.ReportCellDataType.String,
                UnicodeSymbols.VDOP + UnicodeSymbols.HORIZONTAL_BAR + pMeasureGPS.VDOP.ToString("0.0"), wStyleGPS,
                Account.SelectedColorSurvey, 0, 0, MIRITIA.Report.ReportCellBorder.Right);
            // The section ends with two rows that get no cells here. This leaves blank space
            // before whatever the caller writes next.
            pReportXPAD.AddRow(true, false); // séparateur
            pReportXPAD.AddRow(true, false);
        }
    }
}
