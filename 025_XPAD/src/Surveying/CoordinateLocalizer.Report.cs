/*
 * Builds the localization calibration report for the current job and saves it through XPADReport.
 * Every layout value, and most of the branch tests and label indices, are read from ResourceIds.
 * The report is written top to bottom as rows of cells: header, title, then a row of project file,
 * date and time. A horizontal section chosen by HorizontalMode follows, holding either station
 * data or the coordinate system, control-point table and transformation parameters, and then a
 * vertical section chosen by VerticalMode. Values come from this localizer's StationInfo,
 * ActiveCoordSystem and Adjustments, and are formatted through the invoker's LineStore, whose
 * CoordFormat also sets the grid column order.
 */
using System;

using Android.App;
using Common = MIRITIA.Core.Common;
using XPAD.CoordSystems;
using XPAD.ImportExport;

namespace Surveying
{
    public partial class CoordinateLocalizer
    {
        /// <summary>
        /// Builds the calibration report for this localizer and hands it to the report writer. It
        /// always returns the empty string held in ret. Any exception raised while building or
        /// saving is shown to the user as a warning and is not rethrown.
        /// </summary>
        public string ExportReport(Activity context, CommandLineInvoker invoker, string path)
        {
            // Nothing below assigns ret, so callers always get this initial value back, whether or
            // not the report was saved.
            string ret = "";

            // One try block covers building and saving. A failure at any step, such as a null Z
            // value or a missing coordinate system, stops the whole export, and report.Save is
            // then never reached.
            try
            {
                // ShowShareFile is passed as the callback the report uses once the file is
                // written. Where it is called is decided by XPADReport.
                var report = new MIRITIA.Report.XPADReport(path, StringTable.GetString2(20586), ShareFileActivity2.ShowShareFile);

                // Every layout value in this method (orientation, alignments, widths, spans,
                // borders, bold flags) is read through ResourceIds. The look of the report is
                // therefore set by those resource entries, not by literals here.
                report.Orientation = (MIRITIA.Report.ReportOrientation)ResourceIds.GetInt(149353);
                // UseCellMargin turns a resource integer into a bool by testing it against zero,
                // as the bold flags below do. Any nonzero entry, 1 or -1 alike, switches it on.
                report.UseCellMargin = ResourceIds.GetInt(149357) != 0;

                // The styles are created before any row is added, because every AddCell call below
                // refers to one of them. The bold flag is stored as an int and treated as true
                // when it is nonzero.
                MIRITIA.Report.ReportStyle StyleColumn = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149361), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149365), ResourceIds.GetInt(149369));
                // StyleColumn is used for the column captions of the station table and of the
                // control-point header. Only its bold flag is set after AddStyle, so its border is
                // whatever AddStyle gives it.
                StyleColumn.StyleFont.Bold = ResourceIds.GetInt(149373) != 0;

                MIRITIA.Report.ReportStyle StyleLabel = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149377), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149381), ResourceIds.GetInt(149385));
                // StyleLabel is used by almost every label cell, from the title row to the
                // vertical section. A change to its alignment or bold flag therefore alters nearly
                // every row of the report at once.
                StyleLabel.StyleFont.Bold = ResourceIds.GetInt(149389) != 0;

                // StyleText gets no bold flag or border after AddStyle. It is used for free text:
                // the file name, date, time, station name and address, and the vertical
                // description.
                MIRITIA.Report.ReportStyle StyleText = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149393), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149397), ResourceIds.GetInt(149401));

                // StyleValue is also left as AddStyle builds it. It holds formatted numbers:
                // station values, projection parameters, datum values, transformation parameters
                // and the computed and known coordinates of each point.
                MIRITIA.Report.ReportStyle StyleValue = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149405), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149409), ResourceIds.GetInt(149413));

                MIRITIA.Report.ReportStyle StyleTableTitle = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149417), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149421), ResourceIds.GetInt(149425));
                // StyleTableTitle styles only the first cell of the control-point title row. The
                // other title cells use StyleTableTitleSide or StyleHead.
                StyleTableTitle.StyleFont.Bold = ResourceIds.GetInt(149429) != 0;
                StyleTableTitle.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149433);

                // The table header uses separate styles for the first column, the side columns and
                // the last header row. This lets borders differ at the table edges and under the
                // final header line.
                MIRITIA.Report.ReportStyle StyleHeadFirst = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149437), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149441), ResourceIds.GetInt(149445));
                // StyleHeadFirst is the first cell of the three middle header rows. The last
                // header row uses StyleLastHeadFirst instead.
                StyleHeadFirst.StyleFont.Bold = ResourceIds.GetInt(149449) != 0;
                StyleHeadFirst.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149453);

                // StylePointName is the first cell of each point's first and second rows. It holds
                // the point name in the first and stays blank in the second, so the name appears
                // once per point.
                MIRITIA.Report.ReportStyle StylePointName = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149457), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149461), ResourceIds.GetInt(149465));
                StylePointName.StyleFont.Bold = ResourceIds.GetInt(149469) != 0;
                StylePointName.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149473);

                // The residual styles are kept apart from the value styles so the third row of
                // each point can be bordered and formatted on its own.
                MIRITIA.Report.ReportStyle StyleResidualFirst = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149477), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149481), ResourceIds.GetInt(149485));
                // StyleResidualFirst styles only the blank first cell of each residual row.
                StyleResidualFirst.StyleFont.Bold = ResourceIds.GetInt(149489) != 0;
                StyleResidualFirst.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149493);

                // StyleLastHeadFirst appears only in the last header row, as its first cell.
                MIRITIA.Report.ReportStyle StyleLastHeadFirst = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149497), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149501), ResourceIds.GetInt(149505));
                StyleLastHeadFirst.StyleFont.Bold = ResourceIds.GetInt(149509) != 0;
                StyleLastHeadFirst.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149513);

                // StyleHead is used only in the title row, for the cells above the geographic and
                // grid columns.
                MIRITIA.Report.ReportStyle StyleHead = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149517), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149521), ResourceIds.GetInt(149525));
                StyleHead.StyleFont.Bold = ResourceIds.GetInt(149529) != 0;
                StyleHead.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149533);

                // StyleLastHead styles the last header row's cells in columns three, four, six and
                // seven, the caption among them.
                MIRITIA.Report.ReportStyle StyleLastHead = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149537), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149541), ResourceIds.GetInt(149545));
                StyleLastHead.StyleFont.Bold = ResourceIds.GetInt(149549) != 0;
                StyleLastHead.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149553);

                // StyleHeadSide is used in columns two, five and eight of the three middle header
                // rows, the columns that have their own side styles in the point rows too.
                MIRITIA.Report.ReportStyle StyleHeadSide = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149557), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149561), ResourceIds.GetInt(149565));
                StyleHeadSide.StyleFont.Bold = ResourceIds.GetInt(149569) != 0;
                StyleHeadSide.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149573);

                // StyleState is used by the cells holding the valid and active texts in each
                // point's first two rows.
                MIRITIA.Report.ReportStyle StyleState = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149577), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149581), ResourceIds.GetInt(149585));
                StyleState.StyleFont.Bold = ResourceIds.GetInt(149589) != 0;
                StyleState.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149593);

                // StyleResidualState is used only by the blank second cell of each residual row.
                MIRITIA.Report.ReportStyle StyleResidualState = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149597), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149601), ResourceIds.GetInt(149605));
                StyleResidualState.StyleFont.Bold = ResourceIds.GetInt(149609) != 0;
                StyleResidualState.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149613);

                // StyleHeight is used by the height columns five and eight of each point's first
                // two rows: GPS height, calcZ, the earth-centred Z and the known Z.
                MIRITIA.Report.ReportStyle StyleHeight = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149617), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149621), ResourceIds.GetInt(149625));
                StyleHeight.StyleFont.Bold = ResourceIds.GetInt(149629) != 0;
                StyleHeight.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149633);

                // StyleResidualHeight is used by the blank fifth cell and the dZ cell of each
                // residual row.
                MIRITIA.Report.ReportStyle StyleResidualHeight = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149637), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149641), ResourceIds.GetInt(149645));
                StyleResidualHeight.StyleFont.Bold = ResourceIds.GetInt(149649) != 0;
                StyleResidualHeight.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149653);

                // StyleResidual is used by the residual row's blank third and fourth cells and by
                // the dX and dY cells.
                MIRITIA.Report.ReportStyle StyleResidual = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149657), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149661), ResourceIds.GetInt(149665));
                StyleResidual.StyleFont.Bold = ResourceIds.GetInt(149669) != 0;
                StyleResidual.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149673);

                MIRITIA.Report.ReportStyle StyleExtra = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149677), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149681), ResourceIds.GetInt(149685));
                StyleExtra.StyleFont.Bold = ResourceIds.GetInt(149689) != 0;
                StyleExtra.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149693);

                MIRITIA.Report.ReportStyle StyleLastHeadSide = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149697), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149701), ResourceIds.GetInt(149705));
                // StyleLastHeadSide is used in columns two, five and eight of the last header row.
                StyleLastHeadSide.StyleFont.Bold = ResourceIds.GetInt(149709) != 0;
                StyleLastHeadSide.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149713);

                MIRITIA.Report.ReportStyle StyleTableTitleSide = report.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(149717), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(149721), ResourceIds.GetInt(149725));
                // StyleTableTitleSide is used in columns two, five and eight of the control-point
                // title row.
                StyleTableTitleSide.StyleFont.Bold = ResourceIds.GetInt(149729) != 0;
                StyleTableTitleSide.Border = (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149733);

                // The header text and logo come from the application-wide report settings. Every
                // report built from the same settings shares them.
                report.SetReportHeader(XPAD.MainActivity.AppActivity.AppSettings.ReportSettings.Header, XPAD.MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

                // title
                report.AddRow(ResourceIds.GetInt(149737) != 0, ResourceIds.GetInt(149741) != 0);
                // The title is one label cell. Like every label looked up in errorMessages, its
                // index comes from ResourceIds, so an index past the end of errorMessages throws
                // and the catch below ends the export.
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149745), errorMessages[ResourceIds.GetInt(149749)], StyleLabel, ResourceIds.GetInt(149753), (uint)ResourceIds.GetInt(149757), (uint)ResourceIds.GetInt(149761), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149765));

                // project file
                report.AddRow(ResourceIds.GetInt(149769) != 0, ResourceIds.GetInt(149773) != 0);
                // No AddRow comes between the project, date and time pairs, so all three go into
                // the row opened just above. That row holds six cells: label, value, three times.
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149777), errorMessages[ResourceIds.GetInt(149781)], StyleLabel, ResourceIds.GetInt(149785), (uint)ResourceIds.GetInt(149789), (uint)ResourceIds.GetInt(149793), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149797));
                // Only the file name of the project path is printed, without its directory.
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149801), System.IO.Path.GetFileName(invoker.FilePath), StyleText, ResourceIds.GetInt(149805), (uint)ResourceIds.GetInt(149809), (uint)ResourceIds.GetInt(149813), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149817));

                // date
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149821), errorMessages[ResourceIds.GetInt(149825)], StyleLabel, ResourceIds.GetInt(149829), (uint)ResourceIds.GetInt(149833), (uint)ResourceIds.GetInt(149837), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149841));
                // The date and time are taken from two separate DateTime.Now calls. A report built
                // exactly at midnight can therefore show a date and a time from different days.
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149845), Common.DateToStringShort(DateTime.Now), StyleText, ResourceIds.GetInt(149849), (uint)ResourceIds.GetInt(149853), (uint)ResourceIds.GetInt(149857), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149861));

                // time
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149865), errorMessages[ResourceIds.GetInt(149869)], StyleLabel, ResourceIds.GetInt(149873), (uint)ResourceIds.GetInt(149877), (uint)ResourceIds.GetInt(149881), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149885));
                // Date and time come from the device clock through Common's short formatters, not
                // from the job, so two exports of one job differ in these cells.
                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149889), Common.TimeToStringShort(DateTime.Now), StyleText, ResourceIds.GetInt(149893), (uint)ResourceIds.GetInt(149897), (uint)ResourceIds.GetInt(149901), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149905));

                // The rows added here carry no cells and act as spacing between sections.
                report.AddRow(ResourceIds.GetInt(149909) != 0, ResourceIds.GetInt(149913) != 0);

                // This second row is where the horizontal section puts its first cells. The None
                // branch and the station branch each add their first label pair to it. When the
                // coordinate-system branch runs, or no branch matches, it stays empty.
                report.AddRow(ResourceIds.GetInt(149917) != 0, ResourceIds.GetInt(149921) != 0);

                #region horizontal

                // With no horizontal mode, the report only states that fact. The vertical section
                // further down is skipped as well, because it is guarded by the same condition.
                if (HorizontalMode == LocalizationHorizMode.None)
                {
                    // In the None branch only two label cells are written. StationInfo,
                    // ActiveCoordSystem and Adjustments are not read, so none of them needs to be
                    // set for this report.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149925), errorMessages[ResourceIds.GetInt(149929)], StyleLabel, ResourceIds.GetInt(149933), (uint)ResourceIds.GetInt(149937), (uint)ResourceIds.GetInt(149941), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149945));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149949), errorMessages[ResourceIds.GetInt(149953)], StyleLabel, ResourceIds.GetInt(149957), (uint)ResourceIds.GetInt(149961), (uint)ResourceIds.GetInt(149965), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149969));
                }
                else if ((int)HorizontalMode == ResourceIds.GetInt(149973))
                {
                    // This branch and the ones after it compare the enum's integer value with a
                    // resource entry. None is tested first by enum, so it wins even if a resource
                    // entry has the same value.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(149977), errorMessages[ResourceIds.GetInt(149981)], StyleLabel, ResourceIds.GetInt(149985), (uint)ResourceIds.GetInt(149989), (uint)ResourceIds.GetInt(149993), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(149997));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150001), errorMessages[ResourceIds.GetInt(150005)], StyleLabel, ResourceIds.GetInt(150009), (uint)ResourceIds.GetInt(150013), (uint)ResourceIds.GetInt(150017), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150021));

                    // The second label pair of the station branch gets a row of its own.
                    report.AddRow(ResourceIds.GetInt(150025) != 0, ResourceIds.GetInt(150029) != 0);
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150033), errorMessages[ResourceIds.GetInt(150037)], StyleLabel, ResourceIds.GetInt(150041), (uint)ResourceIds.GetInt(150045), (uint)ResourceIds.GetInt(150049), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150053));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150057), errorMessages[ResourceIds.GetInt(150061)], StyleLabel, ResourceIds.GetInt(150065), (uint)ResourceIds.GetInt(150069), (uint)ResourceIds.GetInt(150073), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150077));

                    // The caption row has eight cells: a label, three column captions, another
                    // label, then EastName, NorthName and ElevName. This order is fixed, whatever
                    // CoordOrderXY says.
                    report.AddRow(ResourceIds.GetInt(150081) != 0, ResourceIds.GetInt(150085) != 0);
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150089), errorMessages[ResourceIds.GetInt(150093)], StyleLabel, ResourceIds.GetInt(150097), (uint)ResourceIds.GetInt(150101), (uint)ResourceIds.GetInt(150105), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150109));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150113), errorMessages[ResourceIds.GetInt(150117)], StyleColumn, ResourceIds.GetInt(150121), (uint)ResourceIds.GetInt(150125), (uint)ResourceIds.GetInt(150129), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150133));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150137), errorMessages[ResourceIds.GetInt(150141)], StyleColumn, ResourceIds.GetInt(150145), (uint)ResourceIds.GetInt(150149), (uint)ResourceIds.GetInt(150153), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150157));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150161), errorMessages[ResourceIds.GetInt(150165)], StyleColumn, ResourceIds.GetInt(150169), (uint)ResourceIds.GetInt(150173), (uint)ResourceIds.GetInt(150177), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150181));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150185), errorMessages[ResourceIds.GetInt(150189)], StyleLabel, ResourceIds.GetInt(150193), (uint)ResourceIds.GetInt(150197), (uint)ResourceIds.GetInt(150201), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150205));
                    // The axis names come from the invoker's CoordFormat, so renaming an axis in
                    // the user's settings renames these captions too.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150209), invoker.LineStore.CoordFormat.EastName, StyleColumn, ResourceIds.GetInt(150213), (uint)ResourceIds.GetInt(150217), (uint)ResourceIds.GetInt(150221), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150225));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150229), invoker.LineStore.CoordFormat.NorthName, StyleColumn, ResourceIds.GetInt(150233), (uint)ResourceIds.GetInt(150237), (uint)ResourceIds.GetInt(150241), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150245));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150249), invoker.LineStore.CoordFormat.ElevName, StyleColumn, ResourceIds.GetInt(150253), (uint)ResourceIds.GetInt(150257), (uint)ResourceIds.GetInt(150261), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150265));

                    // The value row matches the caption row cell for cell: station name, then
                    // latitude, longitude and height, then address, then X, Y and Z of the
                    // Cartesian position. X and Y stay in that order, under the fixed EastName and
                    // NorthName captions.
                    report.AddRow(ResourceIds.GetInt(150269) != 0, ResourceIds.GetInt(150273) != 0);
                    // StationInfo must be set in this mode. A null station throws here and ends
                    // the export through the catch block.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150277), HorizontalLocalizer.StationInfo.Name, StyleText, ResourceIds.GetInt(150281), (uint)ResourceIds.GetInt(150285), (uint)ResourceIds.GetInt(150289), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150293));
                    // Latitude and longitude both go through LatLonToString. The flag passed with
                    // each is read from its own resource entry, so the two calls can be given
                    // different flags.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150297), invoker.LineStore.LatLonToString(HorizontalLocalizer.StationInfo.GpsPosition.Latitude, ResourceIds.GetInt(150301) != 0), StyleValue, ResourceIds.GetInt(150305), (uint)ResourceIds.GetInt(150309), (uint)ResourceIds.GetInt(150313), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150317));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150321), invoker.LineStore.LatLonToString(HorizontalLocalizer.StationInfo.GpsPosition.Longitude, ResourceIds.GetInt(150325) != 0), StyleValue, ResourceIds.GetInt(150329), (uint)ResourceIds.GetInt(150333), (uint)ResourceIds.GetInt(150337), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150341));
                    // Height uses AltitudeToString, the formatter this report uses for every
                    // height, elevation and vertical residual.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150345), invoker.LineStore.AltitudeToString(HorizontalLocalizer.StationInfo.GpsPosition.Height), StyleValue, ResourceIds.GetInt(150349), (uint)ResourceIds.GetInt(150353), (uint)ResourceIds.GetInt(150357), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150361));
                    // The address is printed as stored, with no placeholder for an empty value,
                    // unlike systemName in the control-point table.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150365), HorizontalLocalizer.StationInfo.Address, StyleText, ResourceIds.GetInt(150369), (uint)ResourceIds.GetInt(150373), (uint)ResourceIds.GetInt(150377), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150381));
                    // The station's grid values go through CoordToString, the same formatter the
                    // control points use, so station and point coordinates print alike.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150385), invoker.LineStore.CoordToString(HorizontalLocalizer.StationInfo.CartesianPosition.X), StyleValue, ResourceIds.GetInt(150389), (uint)ResourceIds.GetInt(150393), (uint)ResourceIds.GetInt(150397), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150401));
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150405), invoker.LineStore.CoordToString(HorizontalLocalizer.StationInfo.CartesianPosition.Y), StyleValue, ResourceIds.GetInt(150409), (uint)ResourceIds.GetInt(150413), (uint)ResourceIds.GetInt(150417), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150421));
                    // Z is nullable, and .Value throws when it is empty, which aborts the export.
                    // The same rule applies to every control point below.
                    report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150425), invoker.LineStore.AltitudeToString(HorizontalLocalizer.StationInfo.CartesianPosition.Z.Value), StyleValue, ResourceIds.GetInt(150429), (uint)ResourceIds.GetInt(150433), (uint)ResourceIds.GetInt(150437), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150441));
                }
                else if ((int)HorizontalMode == ResourceIds.GetInt(150445) || (int)HorizontalMode == ResourceIds.GetInt(150449))
                {
                    #region coordinate system

                    // A blank or whitespace-only system name skips the whole block: projection,
                    // datum and ellipsoid. The control-point table then uses a placeholder caption
                    // instead of the name.
                    if (!string.IsNullOrWhiteSpace(ActiveCoordSystem.Name))
                    {
                        // The coordinate-system block opens with a two-label heading row and a
                        // spacing row, so the system name lands on the third row of the block.
                        report.AddRow(ResourceIds.GetInt(150453) != 0, ResourceIds.GetInt(150457) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150461), errorMessages[ResourceIds.GetInt(150465)], StyleLabel, ResourceIds.GetInt(150469), (uint)ResourceIds.GetInt(150473), (uint)ResourceIds.GetInt(150477), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150481));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150485), errorMessages[ResourceIds.GetInt(150489)], StyleLabel, ResourceIds.GetInt(150493), (uint)ResourceIds.GetInt(150497), (uint)ResourceIds.GetInt(150501), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150505));

                        // This row gets no cells and only separates the heading from the system
                        // details.
                        report.AddRow(ResourceIds.GetInt(150509) != 0, ResourceIds.GetInt(150513) != 0);

                        report.AddRow(ResourceIds.GetInt(150517) != 0, ResourceIds.GetInt(150521) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150525), errorMessages[ResourceIds.GetInt(150529)], StyleLabel, ResourceIds.GetInt(150533), (uint)ResourceIds.GetInt(150537), (uint)ResourceIds.GetInt(150541), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150545));
                        // The system name is written in StyleLabel, not StyleValue, so it is
                        // styled like the labels beside it.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150549), ActiveCoordSystem.Name, StyleLabel, ResourceIds.GetInt(150553), (uint)ResourceIds.GetInt(150557), (uint)ResourceIds.GetInt(150561), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150565));

                        report.AddRow(ResourceIds.GetInt(150569) != 0, ResourceIds.GetInt(150573) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150577), errorMessages[ResourceIds.GetInt(150581)], StyleLabel, ResourceIds.GetInt(150585), (uint)ResourceIds.GetInt(150589), (uint)ResourceIds.GetInt(150593), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150597));
                        // The projection code is printed as the raw ProjectionCodex string, the
                        // same value compared below to decide whether parameter rows follow.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150601), ActiveCoordSystem.ProjectionCodex, StyleLabel, ResourceIds.GetInt(150605), (uint)ResourceIds.GetInt(150609), (uint)ResourceIds.GetInt(150613), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150617));

                        // The projection parameters are printed only when the projection code
                        // equals this one string table entry. Any other projection shows just its
                        // code. Parameters are read by index, so the array must be long enough for
                        // those indices.
                        if (ActiveCoordSystem.ProjectionCodex == StringTable.GetString2(28442))
                        {
                            report.AddRow(ResourceIds.GetInt(150621) != 0, ResourceIds.GetInt(150625) != 0);
                            // Each parameter row has two cells, a label and one value. Only the
                            // formatter changes from row to row.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150629), errorMessages[ResourceIds.GetInt(150633)], StyleLabel, ResourceIds.GetInt(150637), (uint)ResourceIds.GetInt(150641), (uint)ResourceIds.GetInt(150645), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150649));
                            // The first two parameters go through the angle formatter and the next
                            // two through the coordinate formatter. Changing the parameter order
                            // in the coordinate system would mislabel these rows.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150653), invoker.LineStore.LatLonToString(ActiveCoordSystem.Parameters[ResourceIds.GetInt(150657)], ResourceIds.GetInt(150661) != 0), StyleValue, ResourceIds.GetInt(150665), (uint)ResourceIds.GetInt(150669), (uint)ResourceIds.GetInt(150673), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150677));

                            report.AddRow(ResourceIds.GetInt(150681) != 0, ResourceIds.GetInt(150685) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150689), errorMessages[ResourceIds.GetInt(150693)], StyleLabel, ResourceIds.GetInt(150697), (uint)ResourceIds.GetInt(150701), (uint)ResourceIds.GetInt(150705), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150709));
                            // LatLonToString, used above for the station's latitude and longitude,
                            // prints this projection parameter in the user's latitude and
                            // longitude style.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150713), invoker.LineStore.LatLonToString(ActiveCoordSystem.Parameters[ResourceIds.GetInt(150717)], ResourceIds.GetInt(150721) != 0), StyleValue, ResourceIds.GetInt(150725), (uint)ResourceIds.GetInt(150729), (uint)ResourceIds.GetInt(150733), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150737));

                            report.AddRow(ResourceIds.GetInt(150741) != 0, ResourceIds.GetInt(150745) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150749), errorMessages[ResourceIds.GetInt(150753)], StyleLabel, ResourceIds.GetInt(150757), (uint)ResourceIds.GetInt(150761), (uint)ResourceIds.GetInt(150765), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150769));
                            // CoordToString prints this parameter with the same formatting as the
                            // station's grid coordinates.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150773), invoker.LineStore.CoordToString(ActiveCoordSystem.Parameters[ResourceIds.GetInt(150777)]), StyleValue, ResourceIds.GetInt(150781), (uint)ResourceIds.GetInt(150785), (uint)ResourceIds.GetInt(150789), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150793));

                            report.AddRow(ResourceIds.GetInt(150797) != 0, ResourceIds.GetInt(150801) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150805), errorMessages[ResourceIds.GetInt(150809)], StyleLabel, ResourceIds.GetInt(150813), (uint)ResourceIds.GetInt(150817), (uint)ResourceIds.GetInt(150821), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150825));
                            // The fourth parameter row repeats the third, with its own parameter
                            // index and cell settings.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150829), invoker.LineStore.CoordToString(ActiveCoordSystem.Parameters[ResourceIds.GetInt(150833)]), StyleValue, ResourceIds.GetInt(150837), (uint)ResourceIds.GetInt(150841), (uint)ResourceIds.GetInt(150845), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150849));

                            report.AddRow(ResourceIds.GetInt(150853) != 0, ResourceIds.GetInt(150857) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150861), errorMessages[ResourceIds.GetInt(150865)], StyleLabel, ResourceIds.GetInt(150869), (uint)ResourceIds.GetInt(150873), (uint)ResourceIds.GetInt(150877), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150881));
                            // The last projection parameter is printed with a fixed numeric format
                            // and the shared number format info. Its output therefore does not
                            // depend on the device culture.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150885), ActiveCoordSystem.Parameters[ResourceIds.GetInt(150889)].ToString(StringTable.GetString2(9906), Common.nfs.nfi), StyleValue, ResourceIds.GetInt(150893), (uint)ResourceIds.GetInt(150897), (uint)ResourceIds.GetInt(150901), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150905));
                        }

                        #region datum

                        // This spacing row is added whether or not the projection parameters were
                        // printed, so the datum always starts after a gap.
                        report.AddRow(ResourceIds.GetInt(150909) != 0, ResourceIds.GetInt(150913) != 0);

                        report.AddRow(ResourceIds.GetInt(150917) != 0, ResourceIds.GetInt(150921) != 0);
                        // The datum heading is a single label cell on its own row.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150925), errorMessages[ResourceIds.GetInt(150929)], StyleLabel, ResourceIds.GetInt(150933), (uint)ResourceIds.GetInt(150937), (uint)ResourceIds.GetInt(150941), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150945));

                        report.AddRow(ResourceIds.GetInt(150949) != 0, ResourceIds.GetInt(150953) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150957), errorMessages[ResourceIds.GetInt(150961)], StyleLabel, ResourceIds.GetInt(150965), (uint)ResourceIds.GetInt(150969), (uint)ResourceIds.GetInt(150973), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150977));
                        // The datum name uses StyleValue, unlike the system name above, which uses
                        // StyleLabel.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(150981), ActiveCoordSystem.Datum.Name, StyleValue, ResourceIds.GetInt(150985), (uint)ResourceIds.GetInt(150989), (uint)ResourceIds.GetInt(150993), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(150997));

                        report.AddRow(ResourceIds.GetInt(151001) != 0, ResourceIds.GetInt(151005) != 0);
                        // Each of the seven datum values gets its own two-cell row, in the order:
                        // three shifts, three rotations, scale.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151009), errorMessages[ResourceIds.GetInt(151013)], StyleLabel, ResourceIds.GetInt(151017), (uint)ResourceIds.GetInt(151021), (uint)ResourceIds.GetInt(151025), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151029));
                        // The datum shifts use the distance format from the line store
                        // configuration, so they follow the user's unit settings.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151033), MIRITIA.Core.Maths.DistanceToString(ActiveCoordSystem.Datum.ShiftX, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(151037), ResourceIds.GetInt(151041) != 0), StyleValue, ResourceIds.GetInt(151045), (uint)ResourceIds.GetInt(151049), (uint)ResourceIds.GetInt(151053), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151057));

                        report.AddRow(ResourceIds.GetInt(151061) != 0, ResourceIds.GetInt(151065) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151069), errorMessages[ResourceIds.GetInt(151073)], StyleLabel, ResourceIds.GetInt(151077), (uint)ResourceIds.GetInt(151081), (uint)ResourceIds.GetInt(151085), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151089));
                        // ShiftY repeats ShiftX's call. The two resource arguments to
                        // DistanceToString are read anew for each row, so they can differ from row
                        // to row.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151093), MIRITIA.Core.Maths.DistanceToString(ActiveCoordSystem.Datum.ShiftY, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(151097), ResourceIds.GetInt(151101) != 0), StyleValue, ResourceIds.GetInt(151105), (uint)ResourceIds.GetInt(151109), (uint)ResourceIds.GetInt(151113), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151117));

                        report.AddRow(ResourceIds.GetInt(151121) != 0, ResourceIds.GetInt(151125) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151129), errorMessages[ResourceIds.GetInt(151133)], StyleLabel, ResourceIds.GetInt(151137), (uint)ResourceIds.GetInt(151141), (uint)ResourceIds.GetInt(151145), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151149));
                        // ShiftZ is the last shift. Like the others it is formatted from the raw
                        // datum value, with no scaling.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151153), MIRITIA.Core.Maths.DistanceToString(ActiveCoordSystem.Datum.ShiftZ, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(151157), ResourceIds.GetInt(151161) != 0), StyleValue, ResourceIds.GetInt(151165), (uint)ResourceIds.GetInt(151169), (uint)ResourceIds.GetInt(151173), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151177));

                        report.AddRow(ResourceIds.GetInt(151181) != 0, ResourceIds.GetInt(151185) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151189), errorMessages[ResourceIds.GetInt(151193)], StyleLabel, ResourceIds.GetInt(151197), (uint)ResourceIds.GetInt(151201), (uint)ResourceIds.GetInt(151205), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151209));
                        // The datum rotations use the user's angle format and its coding, the same
                        // as the transformation rotations further down.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151213), MIRITIA.Core.Maths.AngleToString(ActiveCoordSystem.Datum.RotX, invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(151217), ResourceIds.GetInt(151221) != 0, ResourceIds.GetInt(151225) != 0), StyleValue, ResourceIds.GetInt(151229), (uint)ResourceIds.GetInt(151233), (uint)ResourceIds.GetInt(151237), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151241));

                        report.AddRow(ResourceIds.GetInt(151245) != 0, ResourceIds.GetInt(151249) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151253), errorMessages[ResourceIds.GetInt(151257)], StyleLabel, ResourceIds.GetInt(151261), (uint)ResourceIds.GetInt(151265), (uint)ResourceIds.GetInt(151269), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151273));
                        // RotY uses the same angle format and coding as RotX. Only the resource
                        // arguments are read separately.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151277), MIRITIA.Core.Maths.AngleToString(ActiveCoordSystem.Datum.RotY, invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(151281), ResourceIds.GetInt(151285) != 0, ResourceIds.GetInt(151289) != 0), StyleValue, ResourceIds.GetInt(151293), (uint)ResourceIds.GetInt(151297), (uint)ResourceIds.GetInt(151301), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151305));

                        report.AddRow(ResourceIds.GetInt(151309) != 0, ResourceIds.GetInt(151313) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151317), errorMessages[ResourceIds.GetInt(151321)], StyleLabel, ResourceIds.GetInt(151325), (uint)ResourceIds.GetInt(151329), (uint)ResourceIds.GetInt(151333), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151337));
                        // RotZ ends the rotation rows. The next row holds the datum scale.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151341), MIRITIA.Core.Maths.AngleToString(ActiveCoordSystem.Datum.RotZ, invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(151345), ResourceIds.GetInt(151349) != 0, ResourceIds.GetInt(151353) != 0), StyleValue, ResourceIds.GetInt(151357), (uint)ResourceIds.GetInt(151361), (uint)ResourceIds.GetInt(151365), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151369));

                        report.AddRow(ResourceIds.GetInt(151373) != 0, ResourceIds.GetInt(151377) != 0);
                        // The scale row's value cell is one of the two below, picked by the
                        // threshold test, so the row always gets exactly one value.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151381), errorMessages[ResourceIds.GetInt(151385)], StyleLabel, ResourceIds.GetInt(151389), (uint)ResourceIds.GetInt(151393), (uint)ResourceIds.GetInt(151397), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151401));
                        // The scale is split on a resource threshold. Above it, the value is
                        // printed after one prefix string. Otherwise its absolute value is printed
                        // after a different prefix, so the sign appears as text and not as a minus
                        // sign. The same rule is used twice more below for the computed scale.
                        if (ActiveCoordSystem.Datum.Scale > ResourceIds.GetDouble(151405))
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151413), StringTable.GetString2(28447) + ActiveCoordSystem.Datum.Scale.ToString(StringTable.GetString2(9916), Common.nfs.nfi) + StringTable.GetString2(28452), StyleValue, ResourceIds.GetInt(151417), (uint)ResourceIds.GetInt(151421), (uint)ResourceIds.GetInt(151425), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151429));
                        else
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151433), StringTable.GetString2(28459) + Math.Abs(ActiveCoordSystem.Datum.Scale).ToString(StringTable.GetString2(9916), Common.nfs.nfi) + StringTable.GetString2(28452), StyleValue, ResourceIds.GetInt(151437), (uint)ResourceIds.GetInt(151441), (uint)ResourceIds.GetInt(151445), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151449));

                        // The rotation-point rows appear only for one datum type. These AddCell
                        // calls pass no style, width or border, so they take the writer's
                        // defaults.
                        if ((int)ActiveCoordSystem.Datum.DatumType == ResourceIds.GetInt(151453))
                        {
                            report.AddRow(ResourceIds.GetInt(151457) != 0, ResourceIds.GetInt(151461) != 0);
                            // Unlike the other datum rows, the rotation-point labels come from
                            // StringTable rather than errorMessages.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151465), StringTable.GetString2(28464), StyleLabel, ResourceIds.GetInt(151469), (uint)ResourceIds.GetInt(151473), (uint)ResourceIds.GetInt(151477), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151481));
                            // The rotation-point values use the fixed format entry and the shared
                            // number format info, not CoordToString, so they do not follow the
                            // user's coordinate format.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151485), ActiveCoordSystem.Datum.RotPointX.ToString(StringTable.GetString2(9906), Common.nfs.nfi));

                            report.AddRow(ResourceIds.GetInt(151489) != 0, ResourceIds.GetInt(151493) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151497), StringTable.GetString2(28487), StyleLabel, ResourceIds.GetInt(151501), (uint)ResourceIds.GetInt(151505), (uint)ResourceIds.GetInt(151509), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151513));
                            // RotPointY is printed the same way as RotPointX, with the same format
                            // entry.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151517), ActiveCoordSystem.Datum.RotPointY.ToString(StringTable.GetString2(9906), Common.nfs.nfi));

                            report.AddRow(ResourceIds.GetInt(151521) != 0, ResourceIds.GetInt(151525) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151529), StringTable.GetString2(28510), StyleLabel, ResourceIds.GetInt(151533), (uint)ResourceIds.GetInt(151537), (uint)ResourceIds.GetInt(151541), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151545));
                            // RotPointZ closes the block for this datum type, and the ellipsoid
                            // section follows.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151549), ActiveCoordSystem.Datum.RotPointZ.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                        }

                        #endregion

                        #region ellipsoid

                        // This spacing row separates the datum from the ellipsoid and is always
                        // added when the system has a name.
                        report.AddRow(ResourceIds.GetInt(151553) != 0, ResourceIds.GetInt(151557) != 0);

                        report.AddRow(ResourceIds.GetInt(151561) != 0, ResourceIds.GetInt(151565) != 0);
                        // The ellipsoid heading is a single label cell on its own row.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151569), errorMessages[ResourceIds.GetInt(151573)], StyleLabel, ResourceIds.GetInt(151577), (uint)ResourceIds.GetInt(151581), (uint)ResourceIds.GetInt(151585), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151589));

                        report.AddRow(ResourceIds.GetInt(151593) != 0, ResourceIds.GetInt(151597) != 0);
                        // The name row holds a label and the ellipsoid's Name. Only a data type
                        // and text are passed for the name cell.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151601), errorMessages[ResourceIds.GetInt(151605)], StyleLabel, ResourceIds.GetInt(151609), (uint)ResourceIds.GetInt(151613), (uint)ResourceIds.GetInt(151617), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151621));
                        // The ellipsoid name, semi-major axis and inverse flattening cells also
                        // use the default cell settings. A and InvF share one numeric format
                        // string.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151625), ActiveCoordSystem.Ellipsoid.Name);

                        report.AddRow(ResourceIds.GetInt(151629) != 0, ResourceIds.GetInt(151633) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151637), errorMessages[ResourceIds.GetInt(151641)], StyleLabel, ResourceIds.GetInt(151645), (uint)ResourceIds.GetInt(151649), (uint)ResourceIds.GetInt(151653), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151657));
                        // A is printed with a fixed format entry and the shared number format
                        // info, so it does not follow the user's distance format.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151661), ActiveCoordSystem.Ellipsoid.A.ToString(StringTable.GetString2(15477), Common.nfs.nfi));

                        report.AddRow(ResourceIds.GetInt(151665) != 0, ResourceIds.GetInt(151669) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151673), errorMessages[ResourceIds.GetInt(151677)], StyleLabel, ResourceIds.GetInt(151681), (uint)ResourceIds.GetInt(151685), (uint)ResourceIds.GetInt(151689), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151693));
                        // InvF uses the same format entry as A, so changing that one entry changes
                        // both cells.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151697), ActiveCoordSystem.Ellipsoid.InvF.ToString(StringTable.GetString2(15477), Common.nfs.nfi));

                        #endregion
                    }

                    #endregion

                    #region control points

                    // The control-point table and the transformation parameters are printed only
                    // in this horizontal mode.
                    if ((int)HorizontalMode == ResourceIds.GetInt(151701))
                    {
                        // The control-point test is nested in the outer branch, so the table needs
                        // HorizontalMode to match one of the outer two values and this third one
                        // as well.
                        report.AddRow(ResourceIds.GetInt(151705) != 0, ResourceIds.GetInt(151709) != 0);

                        report.AddRow(ResourceIds.GetInt(151713) != 0, ResourceIds.GetInt(151717) != 0);
                        // A two-label heading row opens the control-point block.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151721), errorMessages[ResourceIds.GetInt(151725)], StyleLabel, ResourceIds.GetInt(151729), (uint)ResourceIds.GetInt(151733), (uint)ResourceIds.GetInt(151737), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151741));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151745), errorMessages[ResourceIds.GetInt(151749)], StyleLabel, ResourceIds.GetInt(151753), (uint)ResourceIds.GetInt(151757), (uint)ResourceIds.GetInt(151761), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151765));

                        report.AddRow(ResourceIds.GetInt(151769) != 0, ResourceIds.GetInt(151773) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151777), errorMessages[ResourceIds.GetInt(151781)], StyleLabel, ResourceIds.GetInt(151785), (uint)ResourceIds.GetInt(151789), (uint)ResourceIds.GetInt(151793), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151797));
                        // GetHorizontalLabel turns the current HorizontalMode into the text shown
                        // beside the mode label.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151801), GetHorizontalLabel(HorizontalMode), StyleLabel, ResourceIds.GetInt(151805), (uint)ResourceIds.GetInt(151809), (uint)ResourceIds.GetInt(151813), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151817));

                        // This spacing row separates the mode row from the table.
                        report.AddRow(ResourceIds.GetInt(151821) != 0, ResourceIds.GetInt(151825) != 0);

                        // These four widths are shared by the header rows and by every point row.
                        // Changing one here keeps the columns aligned. A width taken straight from
                        // ResourceIds in a single cell does not.
                        int widthFirst = ResourceIds.GetInt(151829);
                        int widthSide = ResourceIds.GetInt(151833);
                        int widthColumn = ResourceIds.GetInt(151837);
                        int widthLast = ResourceIds.GetInt(151841);
                        // When the system has no name, a placeholder message is used as the
                        // caption, so the header cell is never blank.
                        string systemName = string.IsNullOrWhiteSpace(ActiveCoordSystem.Name) ? errorMessages[ResourceIds.GetInt(151845)] : ActiveCoordSystem.Name;

                        // table title
                        report.AddRow(ResourceIds.GetInt(151849) != 0, ResourceIds.GetInt(151853) != 0);
                        // The title row has eight cells, one per table column. Columns one and two
                        // carry errorMessages texts, column four a StringTable caption and column
                        // seven systemName. Columns three, five, six and eight stay blank.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151857), errorMessages[ResourceIds.GetInt(151861)], StyleTableTitle, widthFirst, (uint)ResourceIds.GetInt(151865), (uint)ResourceIds.GetInt(151869), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151873));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151877), errorMessages[ResourceIds.GetInt(151881)], StyleTableTitleSide, ResourceIds.GetInt(151885), (uint)ResourceIds.GetInt(151889), (uint)ResourceIds.GetInt(151893), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151897));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151901), "", StyleHead, ResourceIds.GetInt(151905), (uint)ResourceIds.GetInt(151909), (uint)ResourceIds.GetInt(151913), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151917));
                        // This caption sits in column four, among the geographic columns three to
                        // five of the point rows.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151921), StringTable.GetString2(28533), StyleHead, ResourceIds.GetInt(151925), (uint)ResourceIds.GetInt(151929), (uint)ResourceIds.GetInt(151933), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151937));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151941), "", StyleTableTitleSide, widthSide, (uint)ResourceIds.GetInt(151945), (uint)ResourceIds.GetInt(151949), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151953));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151957), "", StyleHead, widthColumn, (uint)ResourceIds.GetInt(151961), (uint)ResourceIds.GetInt(151965), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151969));
                        // systemName sits in column seven, above the second grid column, while
                        // column six stays blank.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151973), systemName, StyleHead, widthColumn, (uint)ResourceIds.GetInt(151977), (uint)ResourceIds.GetInt(151981), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(151985));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(151989), "", StyleTableTitleSide, widthLast, (uint)ResourceIds.GetInt(151993), (uint)ResourceIds.GetInt(151997), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152001));

                        // column captions
                        report.AddRow(ResourceIds.GetInt(152005) != 0, ResourceIds.GetInt(152009) != 0);
                        // The caption row matches each point's first row. An empty first cell,
                        // then captions over the state, latitude, longitude and height columns,
                        // then the grid captions in the user's order.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152013), "", StyleHeadFirst, widthFirst, (uint)ResourceIds.GetInt(152017), (uint)ResourceIds.GetInt(152021), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152025));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152029), errorMessages[ResourceIds.GetInt(152033)], StyleHeadSide, ResourceIds.GetInt(152037), (uint)ResourceIds.GetInt(152041), (uint)ResourceIds.GetInt(152045), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152049));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152053), errorMessages[ResourceIds.GetInt(152057)], StyleColumn, ResourceIds.GetInt(152061), (uint)ResourceIds.GetInt(152065), (uint)ResourceIds.GetInt(152069), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152073));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152077), errorMessages[ResourceIds.GetInt(152081)], StyleColumn, ResourceIds.GetInt(152085), (uint)ResourceIds.GetInt(152089), (uint)ResourceIds.GetInt(152093), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152097));
                        // The height caption uses widthSide, the width given to the height cells
                        // of the point rows.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152101), errorMessages[ResourceIds.GetInt(152105)], StyleHeadSide, widthSide, (uint)ResourceIds.GetInt(152109), (uint)ResourceIds.GetInt(152113), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152117));
                        // The grid columns follow the user's coordinate order. The same
                        // CoordOrderXY test is repeated for the captions, the computed values, the
                        // known values, the residuals and the rotation centre. All of them must
                        // change together, or values end up under the wrong caption.
                        if (invoker.LineStore.CoordFormat.CoordOrderXY)
                        {
                            // With CoordOrderXY true, column six is captioned EastName and column
                            // seven NorthName. The point rows put X values in column six in that
                            // case.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152121), invoker.LineStore.CoordFormat.EastName, StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152125), (uint)ResourceIds.GetInt(152129), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152133));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152137), invoker.LineStore.CoordFormat.NorthName, StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152141), (uint)ResourceIds.GetInt(152145), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152149));
                        }
                        else
                        {
                            // With CoordOrderXY false the captions swap: NorthName in column six
                            // and EastName in column seven, matching the Y-first value order
                            // below.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152153), invoker.LineStore.CoordFormat.NorthName, StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152157), (uint)ResourceIds.GetInt(152161), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152165));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152169), invoker.LineStore.CoordFormat.EastName, StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152173), (uint)ResourceIds.GetInt(152177), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152181));
                        }
                        // Elevation is always the last column, whatever the coordinate order.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152185), invoker.LineStore.CoordFormat.ElevName, StyleHeadSide, widthLast, (uint)ResourceIds.GetInt(152189), (uint)ResourceIds.GetInt(152193), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152197));

                        // The header spans four rows. Their cells line up with the three rows each
                        // point gets: geographic and computed, earth-centred and known, and
                        // residual.
                        report.AddRow(ResourceIds.GetInt(152201) != 0, ResourceIds.GetInt(152205) != 0);
                        // This row matches each point's second row: a caption over the active
                        // text, three StringTable captions over the earth-centred X, Y and Z, and
                        // one caption in column seven over the known grid values.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152209), "", StyleHeadFirst, widthFirst, (uint)ResourceIds.GetInt(152213), (uint)ResourceIds.GetInt(152217), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152221));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152225), errorMessages[ResourceIds.GetInt(152229)], StyleHeadSide, ResourceIds.GetInt(152233), (uint)ResourceIds.GetInt(152237), (uint)ResourceIds.GetInt(152241), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152245));
                        // These three captions come from StringTable rather than errorMessages.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152249), StringTable.GetString2(28562), StyleColumn, ResourceIds.GetInt(152253), (uint)ResourceIds.GetInt(152257), (uint)ResourceIds.GetInt(152261), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152265));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152269), StringTable.GetString2(28575), StyleColumn, ResourceIds.GetInt(152273), (uint)ResourceIds.GetInt(152277), (uint)ResourceIds.GetInt(152281), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152285));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152289), StringTable.GetString2(28588), StyleHeadSide, widthSide, (uint)ResourceIds.GetInt(152293), (uint)ResourceIds.GetInt(152297), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152301));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152305), "", StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152309), (uint)ResourceIds.GetInt(152313), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152317));
                        // Column seven gets a caption while column six stays blank, as in the
                        // title row.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152321), errorMessages[ResourceIds.GetInt(152325)], StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152329), (uint)ResourceIds.GetInt(152333), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152337));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152341), "", StyleHeadSide, widthLast, (uint)ResourceIds.GetInt(152345), (uint)ResourceIds.GetInt(152349), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152353));

                        report.AddRow(ResourceIds.GetInt(152357) != 0, ResourceIds.GetInt(152361) != 0);
                        // This row is blank except for the caption in column seven. Its other
                        // cells only carry the header styles down the table.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152365), "", StyleHeadFirst, widthFirst, (uint)ResourceIds.GetInt(152369), (uint)ResourceIds.GetInt(152373), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152377));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152381), "", StyleHeadSide, ResourceIds.GetInt(152385), (uint)ResourceIds.GetInt(152389), (uint)ResourceIds.GetInt(152393), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152397));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152401), "", StyleColumn, ResourceIds.GetInt(152405), (uint)ResourceIds.GetInt(152409), (uint)ResourceIds.GetInt(152413), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152417));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152421), "", StyleColumn, ResourceIds.GetInt(152425), (uint)ResourceIds.GetInt(152429), (uint)ResourceIds.GetInt(152433), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152437));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152441), "", StyleHeadSide, widthSide, (uint)ResourceIds.GetInt(152445), (uint)ResourceIds.GetInt(152449), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152453));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152457), "", StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152461), (uint)ResourceIds.GetInt(152465), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152469));
                        // The single caption of this row again sits in column seven, over the grid
                        // columns.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152473), errorMessages[ResourceIds.GetInt(152477)], StyleColumn, widthColumn, (uint)ResourceIds.GetInt(152481), (uint)ResourceIds.GetInt(152485), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152489));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152493), "", StyleHeadSide, widthLast, (uint)ResourceIds.GetInt(152497), (uint)ResourceIds.GetInt(152501), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152505));

                        // The last header row uses the "last" styles so a separating border can be
                        // drawn between the header and the first point.
                        report.AddRow(ResourceIds.GetInt(152509) != 0, ResourceIds.GetInt(152513) != 0);
                        // The last header row has the same blank layout with one caption in column
                        // seven, but every cell uses a Last style.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152517), "", StyleLastHeadFirst, widthFirst, (uint)ResourceIds.GetInt(152521), (uint)ResourceIds.GetInt(152525), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152529));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152533), "", StyleLastHeadSide, ResourceIds.GetInt(152537), (uint)ResourceIds.GetInt(152541), (uint)ResourceIds.GetInt(152545), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152549));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152553), "", StyleLastHead, ResourceIds.GetInt(152557), (uint)ResourceIds.GetInt(152561), (uint)ResourceIds.GetInt(152565), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152569));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152573), "", StyleLastHead, ResourceIds.GetInt(152577), (uint)ResourceIds.GetInt(152581), (uint)ResourceIds.GetInt(152585), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152589));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152593), "", StyleLastHeadSide, widthSide, (uint)ResourceIds.GetInt(152597), (uint)ResourceIds.GetInt(152601), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152605));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152609), "", StyleLastHead, widthColumn, (uint)ResourceIds.GetInt(152613), (uint)ResourceIds.GetInt(152617), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152621));
                        // Column seven holds the caption of the last header row.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152625), errorMessages[ResourceIds.GetInt(152629)], StyleLastHead, widthColumn, (uint)ResourceIds.GetInt(152633), (uint)ResourceIds.GetInt(152637), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152641));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152645), "", StyleLastHeadSide, widthLast, (uint)ResourceIds.GetInt(152649), (uint)ResourceIds.GetInt(152653), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152657));

                        // Points are visited by index up to the table's Count (all its points,
                        // used or not). Both the start index and the step come from resources.
                        // With no points the loop does not run, and only the header is printed.
                        for (int i = ResourceIds.GetInt(152661); i < Adjustments.Count; i += ResourceIds.GetInt(153229))
                        {
                            // Invalid and inactive points are still listed. Their state is only
                            // written out as text, not used to skip them.
                            LocationRecord point = Adjustments.Points[i];
                            // Both texts come from errorMessages, picked by IsValid and IsActive.
                            // A point can be valid and inactive, and each flag is printed in its
                            // own row.
                            string validText, activeText;
                            if (point.IsValid)
                                validText = errorMessages[ResourceIds.GetInt(152665)];
                            else
                                validText = errorMessages[ResourceIds.GetInt(152669)];
                            // IsActive is tested separately from IsValid, so all four combinations
                            // reach the report.
                            if (point.IsActive)
                                activeText = errorMessages[ResourceIds.GetInt(152673)];
                            else
                                activeText = errorMessages[ResourceIds.GetInt(152677)];

                            // The computed grid position is found by running the point's
                            // geographic position forward through the current adjustment.
                            double calcX, calcY, calcZ;
                            // Watch the out order: TryForward's first out value goes into calcY
                            // and the second into calcX. Swapping them here would swap the
                            // computed grid columns and the dX and dY residuals.
                            Adjustments.TryForward(point.GpsPosition.Latitude, point.GpsPosition.Longitude, point.GpsPosition.Height, out calcY, out calcX, out calcZ);
                            // A residual is the computed value minus the known value. A positive
                            // dX means the transformation places the point east of, or beyond, its
                            // known X. Example: calcX 1000.034 and known X 1000.000 give dX =
                            // +0.034.
                            double dX = calcX - point.CartesianPosition.X;
                            // dY follows the same rule on the second axis. Example: calcY 500.010
                            // and known Y 500.025 give dY = -0.015.
                            double dY = calcY - point.CartesianPosition.Y;
                            // This requires the point's known Z. A point with no elevation throws
                            // here, so no report is saved.
                            double dZ = calcZ - point.CartesianPosition.Z.Value;

                            // geographic and computed grid coordinates
                            report.AddRow(ResourceIds.GetInt(152681) != 0, ResourceIds.GetInt(152685) != 0);
                            // Each point's first row: name, valid text, latitude, longitude and
                            // height, then the two computed grid values in caption order, then
                            // calcZ.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152689), point.Name, StylePointName, widthFirst, (uint)ResourceIds.GetInt(152693), (uint)ResourceIds.GetInt(152697), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152701));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152705), validText, StyleState, ResourceIds.GetInt(152709), (uint)ResourceIds.GetInt(152713), (uint)ResourceIds.GetInt(152717), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152721));
                            // The point's latitude and longitude use the same formatter as the
                            // station's, each with its own flag read from a resource.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152725), invoker.LineStore.LatLonToString(point.GpsPosition.Latitude, ResourceIds.GetInt(152729) != 0), StyleValue, ResourceIds.GetInt(152733), (uint)ResourceIds.GetInt(152737), (uint)ResourceIds.GetInt(152741), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152745));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152749), invoker.LineStore.LatLonToString(point.GpsPosition.Longitude, ResourceIds.GetInt(152753) != 0), StyleValue, ResourceIds.GetInt(152757), (uint)ResourceIds.GetInt(152761), (uint)ResourceIds.GetInt(152765), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152769));
                            // The height cell uses widthSide and StyleHeight, like the height
                            // caption above it, so the column stays aligned.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152773), invoker.LineStore.AltitudeToString(point.GpsPosition.Height), StyleHeight, widthSide, (uint)ResourceIds.GetInt(152777), (uint)ResourceIds.GetInt(152781), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152785));
                            if (invoker.LineStore.CoordFormat.CoordOrderXY)
                            {
                                // With CoordOrderXY true, calcX goes to column six under EastName
                                // and calcY to column seven.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152789), invoker.LineStore.CoordToString(calcX), StyleValue, widthColumn, (uint)ResourceIds.GetInt(152793), (uint)ResourceIds.GetInt(152797), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152801));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152805), invoker.LineStore.CoordToString(calcY), StyleValue, widthColumn, (uint)ResourceIds.GetInt(152809), (uint)ResourceIds.GetInt(152813), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152817));
                            }
                            else
                            {
                                // With CoordOrderXY false, calcY comes first and calcX second,
                                // matching the swapped captions.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152821), invoker.LineStore.CoordToString(calcY), StyleValue, widthColumn, (uint)ResourceIds.GetInt(152825), (uint)ResourceIds.GetInt(152829), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152833));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152837), invoker.LineStore.CoordToString(calcX), StyleValue, widthColumn, (uint)ResourceIds.GetInt(152841), (uint)ResourceIds.GetInt(152845), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152849));
                            }
                            // calcZ uses AltitudeToString and widthLast, the elevation column's
                            // formatter and width.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152853), invoker.LineStore.AltitudeToString(calcZ), StyleHeight, widthLast, (uint)ResourceIds.GetInt(152857), (uint)ResourceIds.GetInt(152861), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152865));

                            // earth-centred and known grid coordinates
                            MIRITIA.Core.TGPSPositionECEF ecef = MIRITIA.Core.MathsTopo.LLH2ECEF(point.GpsPosition);
                            // Each point's second row: a blank name cell, the active text, the
                            // earth-centred X, Y and Z, then the known grid values and known Z.
                            report.AddRow(ResourceIds.GetInt(152869) != 0, ResourceIds.GetInt(152873) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152877), "", StylePointName, widthFirst, (uint)ResourceIds.GetInt(152881), (uint)ResourceIds.GetInt(152885), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152889));
                            // The active text sits under the valid text of the row above, in the
                            // state column.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152893), activeText, StyleState, ResourceIds.GetInt(152897), (uint)ResourceIds.GetInt(152901), (uint)ResourceIds.GetInt(152905), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152909));
                            // These values come from LLH2ECEF applied to the same GpsPosition used
                            // for the computed values, so both rows describe one observation.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152913), invoker.LineStore.CoordToString(ecef.X), StyleValue, ResourceIds.GetInt(152917), (uint)ResourceIds.GetInt(152921), (uint)ResourceIds.GetInt(152925), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152929));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152933), invoker.LineStore.CoordToString(ecef.Y), StyleValue, ResourceIds.GetInt(152937), (uint)ResourceIds.GetInt(152941), (uint)ResourceIds.GetInt(152945), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152949));
                            // ecef.Z goes through the altitude formatter while X and Y use the
                            // coordinate formatter. This matches the height style of that column.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152953), invoker.LineStore.AltitudeToString(ecef.Z), StyleHeight, widthSide, (uint)ResourceIds.GetInt(152957), (uint)ResourceIds.GetInt(152961), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152965));
                            if (invoker.LineStore.CoordFormat.CoordOrderXY)
                            {
                                // The known values keep the same column order as the computed
                                // values above, so each known value sits under its computed one.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152969), invoker.LineStore.CoordToString(point.CartesianPosition.X), StyleValue, widthColumn, (uint)ResourceIds.GetInt(152973), (uint)ResourceIds.GetInt(152977), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152981));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(152985), invoker.LineStore.CoordToString(point.CartesianPosition.Y), StyleValue, widthColumn, (uint)ResourceIds.GetInt(152989), (uint)ResourceIds.GetInt(152993), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(152997));
                            }
                            else
                            {
                                // In the Y-first order, the known Y leads, as calcY did in the
                                // first row.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153001), invoker.LineStore.CoordToString(point.CartesianPosition.Y), StyleValue, widthColumn, (uint)ResourceIds.GetInt(153005), (uint)ResourceIds.GetInt(153009), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153013));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153017), invoker.LineStore.CoordToString(point.CartesianPosition.X), StyleValue, widthColumn, (uint)ResourceIds.GetInt(153021), (uint)ResourceIds.GetInt(153025), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153029));
                            }
                            // dZ has already read CartesianPosition.Z.Value above, so a point with
                            // no Z never gets this far.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153033), invoker.LineStore.AltitudeToString(point.CartesianPosition.Z.Value), StyleHeight, widthLast, (uint)ResourceIds.GetInt(153037), (uint)ResourceIds.GetInt(153041), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153045));

                            // residuals
                            report.AddRow(ResourceIds.GetInt(153049) != 0, ResourceIds.GetInt(153053) != 0);
                            // The first five cells of the residual row are left empty so the
                            // residuals fall under the grid columns.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153057), "", StyleResidualFirst, widthFirst, (uint)ResourceIds.GetInt(153061), (uint)ResourceIds.GetInt(153065), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153069));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153073), "", StyleResidualState, ResourceIds.GetInt(153077), (uint)ResourceIds.GetInt(153081), (uint)ResourceIds.GetInt(153085), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153089));
                            // These blank cells still carry the residual styles, so the third row
                            // keeps its own borders even where nothing is printed.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153093), "", StyleResidual, ResourceIds.GetInt(153097), (uint)ResourceIds.GetInt(153101), (uint)ResourceIds.GetInt(153105), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153109));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153113), "", StyleResidual, ResourceIds.GetInt(153117), (uint)ResourceIds.GetInt(153121), (uint)ResourceIds.GetInt(153125), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153129));
                            // The blank fifth cell uses widthSide, so the residuals start in
                            // column six, as the grid values do.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153133), "", StyleResidualHeight, widthSide, (uint)ResourceIds.GetInt(153137), (uint)ResourceIds.GetInt(153141), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153145));

                            // A residual is flagged by putting a marker string before its value.
                            // Horizontal residuals are tested against HRMSMax and the vertical one
                            // against VRMSMax, each by absolute value. Example: with HRMSMax
                            // 0.020, dX = -0.034 is marked and dY = 0.015 is not. A value exactly
                            // equal to the limit is not marked.
                            string markX, markY, markZ;
                            // HRMSMax and VRMSMax come from the invoker's SurveyConfig, not from
                            // this localizer. Changing the survey settings changes which residuals
                            // are marked without touching the adjustment.
                            if (Math.Abs(dX) > invoker.SurveyConfig.HRMSMax)
                                markX = StringTable.GetString2(28601);
                            else
                                markX = "";
                            // dY is tested against the same HRMSMax as dX, so both horizontal axes
                            // share one limit.
                            if (Math.Abs(dY) > invoker.SurveyConfig.HRMSMax)
                                markY = StringTable.GetString2(28601);
                            else
                                markY = "";
                            // Example: with VRMSMax 0.030, dZ = 0.031 is marked and dZ = -0.030 is
                            // not, since only a strictly greater absolute value counts.
                            if (Math.Abs(dZ) > invoker.SurveyConfig.VRMSMax)
                                markZ = StringTable.GetString2(28601);
                            else
                                markZ = "";

                            // The markers belong to their own axis. When the columns swap for the
                            // north-first order, markY must stay with dY.
                            if (invoker.LineStore.CoordFormat.CoordOrderXY)
                            {
                                // The residual text is the marker followed by the formatted value.
                                // An unmarked residual starts with the empty string, so its text
                                // is just the number.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153149), markX + invoker.LineStore.CoordToString(dX), StyleResidual, widthColumn, (uint)ResourceIds.GetInt(153153), (uint)ResourceIds.GetInt(153157), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153161));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153165), markY + invoker.LineStore.CoordToString(dY), StyleResidual, widthColumn, (uint)ResourceIds.GetInt(153169), (uint)ResourceIds.GetInt(153173), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153177));
                            }
                            else
                            {
                                // In the Y-first order, markY travels with dY into column six and
                                // markX with dX into column seven.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153181), markY + invoker.LineStore.CoordToString(dY), StyleResidual, widthColumn, (uint)ResourceIds.GetInt(153185), (uint)ResourceIds.GetInt(153189), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153193));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153197), markX + invoker.LineStore.CoordToString(dX), StyleResidual, widthColumn, (uint)ResourceIds.GetInt(153201), (uint)ResourceIds.GetInt(153205), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153209));
                            }
                            // dZ goes through AltitudeToString, like the elevations above it,
                            // while dX and dY use CoordToString.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153213), markZ + invoker.LineStore.AltitudeToString(dZ), StyleResidualHeight, widthLast, (uint)ResourceIds.GetInt(153217), (uint)ResourceIds.GetInt(153221), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153225));
                        }

                        #region transformation parameters

                        // This spacing row separates the last point from the transformation
                        // parameters, and it is added even when there are no points.
                        report.AddRow(ResourceIds.GetInt(153233) != 0, ResourceIds.GetInt(153237) != 0);

                        // The transformation is computed once, after the point loop, from the
                        // adjustment's current state.
                        double shiftX, shiftY, shiftZ, rotX, rotY, rotZ, scale, centerEast, centerNorth;
                        // C# requires all nine out values to be set, so every parameter is
                        // available. The two-dimensional branch prints only some of them.
                        Adjustments.GetTransformationParameters(out shiftX, out shiftY, out shiftZ, out rotX, out rotY, out rotZ, out scale, out centerEast, out centerNorth);
                        // The raw scale is multiplied by one resource constant and then reduced by
                        // another before it is shown. The threshold and sign handling below apply
                        // to this rescaled value, not to the raw factor.
                        scale = scale * ResourceIds.GetDouble(153241) - ResourceIds.GetDouble(153249);

                        // A three-dimensional adjustment lists the three shifts and the three
                        // rotations separately. A two-dimensional one lists only the two shifts,
                        // one rotation and the rotation centre.
                        if (Adjustments.IsThreeDimensional)
                        {
                            // Each of the six parameters takes a two-cell row: three shifts
                            // through DistanceToString with the user's distance format, then three
                            // rotations through AngleToString with the user's angle format and
                            // coding.
                            report.AddRow(ResourceIds.GetInt(153257) != 0, ResourceIds.GetInt(153261) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153265), errorMessages[ResourceIds.GetInt(153269)], StyleLabel, ResourceIds.GetInt(153273), (uint)ResourceIds.GetInt(153277), (uint)ResourceIds.GetInt(153281), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153285));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153289), MIRITIA.Core.Maths.DistanceToString(shiftX, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(153293), ResourceIds.GetInt(153297) != 0), StyleValue, ResourceIds.GetInt(153301), (uint)ResourceIds.GetInt(153305), (uint)ResourceIds.GetInt(153309), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153313));

                            report.AddRow(ResourceIds.GetInt(153317) != 0, ResourceIds.GetInt(153321) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153325), errorMessages[ResourceIds.GetInt(153329)], StyleLabel, ResourceIds.GetInt(153333), (uint)ResourceIds.GetInt(153337), (uint)ResourceIds.GetInt(153341), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153345));
                            // shiftY is formatted like shiftX, with its own resource arguments.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153349), MIRITIA.Core.Maths.DistanceToString(shiftY, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(153353), ResourceIds.GetInt(153357) != 0), StyleValue, ResourceIds.GetInt(153361), (uint)ResourceIds.GetInt(153365), (uint)ResourceIds.GetInt(153369), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153373));

                            report.AddRow(ResourceIds.GetInt(153377) != 0, ResourceIds.GetInt(153381) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153385), errorMessages[ResourceIds.GetInt(153389)], StyleLabel, ResourceIds.GetInt(153393), (uint)ResourceIds.GetInt(153397), (uint)ResourceIds.GetInt(153401), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153405));
                            // shiftZ is printed only in this branch. The two-dimensional branch
                            // has no Z shift row.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153409), MIRITIA.Core.Maths.DistanceToString(shiftZ, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(153413), ResourceIds.GetInt(153417) != 0), StyleValue, ResourceIds.GetInt(153421), (uint)ResourceIds.GetInt(153425), (uint)ResourceIds.GetInt(153429), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153433));

                            report.AddRow(ResourceIds.GetInt(153437) != 0, ResourceIds.GetInt(153441) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153445), errorMessages[ResourceIds.GetInt(153449)], StyleLabel, ResourceIds.GetInt(153453), (uint)ResourceIds.GetInt(153457), (uint)ResourceIds.GetInt(153461), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153465));
                            // The rotations use the same formatter, angle format and coding as the
                            // datum rotations, so both sections show angles alike.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153469), MIRITIA.Core.Maths.AngleToString(rotX, invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(153473), ResourceIds.GetInt(153477) != 0, ResourceIds.GetInt(153481) != 0), StyleValue, ResourceIds.GetInt(153485), (uint)ResourceIds.GetInt(153489), (uint)ResourceIds.GetInt(153493), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153497));

                            report.AddRow(ResourceIds.GetInt(153501) != 0, ResourceIds.GetInt(153505) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153509), errorMessages[ResourceIds.GetInt(153513)], StyleLabel, ResourceIds.GetInt(153517), (uint)ResourceIds.GetInt(153521), (uint)ResourceIds.GetInt(153525), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153529));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153533), MIRITIA.Core.Maths.AngleToString(rotY, invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(153537), ResourceIds.GetInt(153541) != 0, ResourceIds.GetInt(153545) != 0), StyleValue, ResourceIds.GetInt(153549), (uint)ResourceIds.GetInt(153553), (uint)ResourceIds.GetInt(153557), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153561));

                            report.AddRow(ResourceIds.GetInt(153565) != 0, ResourceIds.GetInt(153569) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153573), errorMessages[ResourceIds.GetInt(153577)], StyleLabel, ResourceIds.GetInt(153581), (uint)ResourceIds.GetInt(153585), (uint)ResourceIds.GetInt(153589), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153593));
                            // rotZ is printed only here. The two-dimensional branch prints one
                            // angle built from rotX and rotY instead.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153597), MIRITIA.Core.Maths.AngleToString(rotZ, invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(153601), ResourceIds.GetInt(153605) != 0, ResourceIds.GetInt(153609) != 0), StyleValue, ResourceIds.GetInt(153613), (uint)ResourceIds.GetInt(153617), (uint)ResourceIds.GetInt(153621), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153625));

                            report.AddRow(ResourceIds.GetInt(153629) != 0, ResourceIds.GetInt(153633) != 0);
                            // The scale row follows the rotations. Its value cell is picked by the
                            // threshold test below.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153637), errorMessages[ResourceIds.GetInt(153641)], StyleLabel, ResourceIds.GetInt(153645), (uint)ResourceIds.GetInt(153649), (uint)ResourceIds.GetInt(153653), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153657));
                            // The rescaled value is compared here, while the datum scale earlier
                            // was compared unscaled. The threshold comes from its own resource
                            // entry.
                            if (scale > ResourceIds.GetDouble(153661))
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153669), StringTable.GetString2(28447) + scale.ToString(StringTable.GetString2(9916), Common.nfs.nfi) + StringTable.GetString2(28452), StyleValue, ResourceIds.GetInt(153673), (uint)ResourceIds.GetInt(153677), (uint)ResourceIds.GetInt(153681), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153685));
                            else
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153689), StringTable.GetString2(28459) + Math.Abs(scale).ToString(StringTable.GetString2(9916), Common.nfs.nfi) + StringTable.GetString2(28452), StyleValue, ResourceIds.GetInt(153693), (uint)ResourceIds.GetInt(153697), (uint)ResourceIds.GetInt(153701), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153705));
                        }
                        else
                        {
                            report.AddRow(ResourceIds.GetInt(153709) != 0, ResourceIds.GetInt(153713) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153717), errorMessages[ResourceIds.GetInt(153721)], StyleLabel, ResourceIds.GetInt(153725), (uint)ResourceIds.GetInt(153729), (uint)ResourceIds.GetInt(153733), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153737));
                            // The two-dimensional branch starts with the same two shift rows as
                            // the three-dimensional one, using the same formatter.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153741), MIRITIA.Core.Maths.DistanceToString(shiftX, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(153745), ResourceIds.GetInt(153749) != 0), StyleValue, ResourceIds.GetInt(153753), (uint)ResourceIds.GetInt(153757), (uint)ResourceIds.GetInt(153761), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153765));

                            report.AddRow(ResourceIds.GetInt(153769) != 0, ResourceIds.GetInt(153773) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153777), errorMessages[ResourceIds.GetInt(153781)], StyleLabel, ResourceIds.GetInt(153785), (uint)ResourceIds.GetInt(153789), (uint)ResourceIds.GetInt(153793), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153797));
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153801), MIRITIA.Core.Maths.DistanceToString(shiftY, invoker.LineStore.Configuration.DistanceFormat, ResourceIds.GetInt(153805), ResourceIds.GetInt(153809) != 0), StyleValue, ResourceIds.GetInt(153813), (uint)ResourceIds.GetInt(153817), (uint)ResourceIds.GetInt(153821), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153825));

                            report.AddRow(ResourceIds.GetInt(153829) != 0, ResourceIds.GetInt(153833) != 0);
                            // The single rotation row follows the shifts, before the scale.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153837), errorMessages[ResourceIds.GetInt(153841)], StyleLabel, ResourceIds.GetInt(153845), (uint)ResourceIds.GetInt(153849), (uint)ResourceIds.GetInt(153853), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153857));
                            // In the two-dimensional case the single rotation angle is Atan2(rotY,
                            // rotX). This treats the two rotation outputs as a direction vector.
                            // Example: rotX = 1 and rotY = 1 give 45 degrees, and the sign of each
                            // term decides the quadrant.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153861), MIRITIA.Core.Maths.AngleToString(Math.Atan2(rotY, rotX), invoker.LineStore.Configuration.AngleFormat, invoker.LineStore.Configuration.AngleCoded, ResourceIds.GetInt(153865), ResourceIds.GetInt(153869) != 0, ResourceIds.GetInt(153873) != 0), StyleValue, ResourceIds.GetInt(153877), (uint)ResourceIds.GetInt(153881), (uint)ResourceIds.GetInt(153885), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153889));

                            report.AddRow(ResourceIds.GetInt(153893) != 0, ResourceIds.GetInt(153897) != 0);
                            // The scale row here works exactly as in the three-dimensional branch.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153901), errorMessages[ResourceIds.GetInt(153905)], StyleLabel, ResourceIds.GetInt(153909), (uint)ResourceIds.GetInt(153913), (uint)ResourceIds.GetInt(153917), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153921));
                            // The threshold entry here is separate from the one in the other
                            // branch, so the two can be set apart.
                            if (scale > ResourceIds.GetDouble(153925))
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153933), StringTable.GetString2(28447) + scale.ToString(StringTable.GetString2(9916), Common.nfs.nfi) + StringTable.GetString2(28452), StyleValue, ResourceIds.GetInt(153937), (uint)ResourceIds.GetInt(153941), (uint)ResourceIds.GetInt(153945), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153949));
                            else
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153953), StringTable.GetString2(28459) + Math.Abs(scale).ToString(StringTable.GetString2(9916), Common.nfs.nfi) + StringTable.GetString2(28452), StyleValue, ResourceIds.GetInt(153957), (uint)ResourceIds.GetInt(153961), (uint)ResourceIds.GetInt(153965), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(153969));

                            // This spacing row separates the parameters from the rotation centre
                            // block.
                            report.AddRow(ResourceIds.GetInt(153973) != 0, ResourceIds.GetInt(153977) != 0);

                            // rotation centre
                            report.AddRow(ResourceIds.GetInt(153981) != 0, ResourceIds.GetInt(153985) != 0);
                            // The rotation-centre heading is a single label cell on its own row.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(153989), errorMessages[ResourceIds.GetInt(153993)], StyleLabel, ResourceIds.GetInt(153997), (uint)ResourceIds.GetInt(154001), (uint)ResourceIds.GetInt(154005), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154009));

                            // Each centre coordinate takes its own row. This row holds the first
                            // axis, and a second AddRow inside each branch opens the row for the
                            // other.
                            report.AddRow(ResourceIds.GetInt(154013) != 0, ResourceIds.GetInt(154017) != 0);
                            // The centre coordinates follow the user's axis order. Each label is
                            // the axis name followed by the same suffix string.
                            if (invoker.LineStore.CoordFormat.CoordOrderXY)
                            {
                                // The label is the axis name followed by a fixed suffix string
                                // from StringTable, so it changes with the user's axis names.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154021), invoker.LineStore.CoordFormat.EastName + StringTable.GetString2(467), StyleLabel, ResourceIds.GetInt(154025), (uint)ResourceIds.GetInt(154029), (uint)ResourceIds.GetInt(154033), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154037));
                                // centerEast is printed with CoordToString, like the grid
                                // coordinates of the points.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154041), invoker.LineStore.CoordToString(centerEast), StyleValue, ResourceIds.GetInt(154045), (uint)ResourceIds.GetInt(154049), (uint)ResourceIds.GetInt(154053), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154057));

                                report.AddRow(ResourceIds.GetInt(154061) != 0, ResourceIds.GetInt(154065) != 0);
                                // The second centre row pairs NorthName with centerNorth when east
                                // comes first.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154069), invoker.LineStore.CoordFormat.NorthName + StringTable.GetString2(467), StyleLabel, ResourceIds.GetInt(154073), (uint)ResourceIds.GetInt(154077), (uint)ResourceIds.GetInt(154081), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154085));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154089), invoker.LineStore.CoordToString(centerNorth), StyleValue, ResourceIds.GetInt(154093), (uint)ResourceIds.GetInt(154097), (uint)ResourceIds.GetInt(154101), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154105));
                            }
                            else
                            {
                                // When north comes first, centerNorth leads, matching the column
                                // order of the point table.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154109), invoker.LineStore.CoordFormat.NorthName + StringTable.GetString2(467), StyleLabel, ResourceIds.GetInt(154113), (uint)ResourceIds.GetInt(154117), (uint)ResourceIds.GetInt(154121), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154125));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154129), invoker.LineStore.CoordToString(centerNorth), StyleValue, ResourceIds.GetInt(154133), (uint)ResourceIds.GetInt(154137), (uint)ResourceIds.GetInt(154141), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154145));

                                report.AddRow(ResourceIds.GetInt(154149) != 0, ResourceIds.GetInt(154153) != 0);
                                // The second row then holds EastName and centerEast.
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154157), invoker.LineStore.CoordFormat.EastName + StringTable.GetString2(467), StyleLabel, ResourceIds.GetInt(154161), (uint)ResourceIds.GetInt(154165), (uint)ResourceIds.GetInt(154169), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154173));
                                report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154177), invoker.LineStore.CoordToString(centerEast), StyleValue, ResourceIds.GetInt(154181), (uint)ResourceIds.GetInt(154185), (uint)ResourceIds.GetInt(154189), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154193));
                            }
                        }

                        #endregion
                    }

                    #endregion
                }

                #endregion

                #region vertical

                // The vertical section appears only when a horizontal mode is set, so a report
                // with no horizontal calibration says nothing about height.
                if (HorizontalMode != LocalizationHorizMode.None)
                {
                    // This spacing row separates the horizontal section from the vertical one.
                    report.AddRow(ResourceIds.GetInt(154201) != 0, ResourceIds.GetInt(154205) != 0);

                    // Each vertical mode prints its own fixed label pair. A mode that matches none
                    // of these branches prints nothing.
                    if ((int)VerticalMode == ResourceIds.GetInt(154209))
                    {
                        report.AddRow(ResourceIds.GetInt(154213) != 0, ResourceIds.GetInt(154217) != 0);
                        // Each vertical branch opens one row and writes two label cells from
                        // errorMessages. Only the second branch can add more.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154221), errorMessages[ResourceIds.GetInt(154225)], StyleLabel, ResourceIds.GetInt(154229), (uint)ResourceIds.GetInt(154233), (uint)ResourceIds.GetInt(154237), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154241));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154245), errorMessages[ResourceIds.GetInt(154249)], StyleLabel, ResourceIds.GetInt(154253), (uint)ResourceIds.GetInt(154257), (uint)ResourceIds.GetInt(154261), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154265));
                    }
                    else if ((int)VerticalMode == ResourceIds.GetInt(154269))
                    {
                        // VerticalMode is compared as an integer with resource entries, like
                        // HorizontalMode above.
                        report.AddRow(ResourceIds.GetInt(154273) != 0, ResourceIds.GetInt(154277) != 0);
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154281), errorMessages[ResourceIds.GetInt(154285)], StyleLabel, ResourceIds.GetInt(154289), (uint)ResourceIds.GetInt(154293), (uint)ResourceIds.GetInt(154297), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154301));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154305), errorMessages[ResourceIds.GetInt(154309)], StyleLabel, ResourceIds.GetInt(154313), (uint)ResourceIds.GetInt(154317), (uint)ResourceIds.GetInt(154321), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154325));
                        // The description of the vertical adjustment appears only together with
                        // the horizontal mode that built the adjustment. Otherwise Adjustments is
                        // not consulted here.
                        if ((int)HorizontalMode == ResourceIds.GetInt(154329))
                        {
                            // The vertical description gets its own row after the mode labels.
                            report.AddRow(ResourceIds.GetInt(154333) != 0, ResourceIds.GetInt(154337) != 0);
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154341), errorMessages[ResourceIds.GetInt(154345)], StyleLabel, ResourceIds.GetInt(154349), (uint)ResourceIds.GetInt(154353), (uint)ResourceIds.GetInt(154357), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154361));
                            // GetVerticalDescription supplies free text, so the cell uses
                            // StyleText.
                            report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154365), Adjustments.GetVerticalDescription(), StyleText, ResourceIds.GetInt(154369), (uint)ResourceIds.GetInt(154373), (uint)ResourceIds.GetInt(154377), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154381));
                        }
                    }
                    else if ((int)VerticalMode == ResourceIds.GetInt(154385))
                    {
                        report.AddRow(ResourceIds.GetInt(154389) != 0, ResourceIds.GetInt(154393) != 0);
                        // The third branch writes only its label pair and reads nothing from
                        // Adjustments.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154397), errorMessages[ResourceIds.GetInt(154401)], StyleLabel, ResourceIds.GetInt(154405), (uint)ResourceIds.GetInt(154409), (uint)ResourceIds.GetInt(154413), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154417));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154421), errorMessages[ResourceIds.GetInt(154425)], StyleLabel, ResourceIds.GetInt(154429), (uint)ResourceIds.GetInt(154433), (uint)ResourceIds.GetInt(154437), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154441));
                    }
                    else if (VerticalMode == LocalizationVertMode.None)
                    {
                        // The three tests above come first, so VerticalMode None reaches this
                        // branch only if its value matches none of their resource entries.
                        report.AddRow(ResourceIds.GetInt(154445) != 0, ResourceIds.GetInt(154449) != 0);
                        // The None branch also writes a label pair, so the vertical section always
                        // says something for None.
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154453), errorMessages[ResourceIds.GetInt(154457)], StyleLabel, ResourceIds.GetInt(154461), (uint)ResourceIds.GetInt(154465), (uint)ResourceIds.GetInt(154469), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154473));
                        report.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(154477), errorMessages[ResourceIds.GetInt(154481)], StyleLabel, ResourceIds.GetInt(154485), (uint)ResourceIds.GetInt(154489), (uint)ResourceIds.GetInt(154493), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(154497));
                    }
                }

                #endregion

                // Saving is the last step, so a failure anywhere above leaves no partial file
                // written by this call.
                report.Save(context);
            }
            catch (Exception exe)
            {
                // The error is shown with the exception message under a fixed heading. The method
                // still returns normally afterwards.
                MIRITIA.Messages.MessageWarningOK(context, StringTable.GetString2(15482), StringTable.GetString2(28606) + Common.CRCR + exe.Message);
            }
            // The caller cannot tell success from failure by the return value.
            return ret;
        }
    }
}
