/*
 * Builds the station-setup section of a field-book report by writing rows and cells in a fixed
 * order into an XPADReport, from one FieldbookTPSSetup and the measures and points that
 * AppState.LineProcessor resolves. Every label comes from a language lookup, and every number is
 * formatted through AppState.Formatting, so units and angle style follow the current settings. A
 * general block is written first: date, setup type, model, instrument height and station
 * coordinates. Then a block for the setup type follows: control points with standard deviations,
 * free-station points with orientation, backsight checks, or a bearing. The layout depends on
 * AddCell filling the row opened by the most recent AddRow, so reordering these calls moves cells
 * between rows.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Report;
using System;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// Appends the whole report section for one setup, with no return value. The CoordOrderXY
        /// option is read several times, and each reading must agree so that the column labels and
        /// coordinate values stay paired. Measures that cannot be found by ID are skipped without
        /// any output. Each measure that is found is cast to FieldbookMeasureTPS, so a field-book
        /// object of any other type would throw InvalidCastException at the cast. Setup types not
        /// listed in the later condition get only the general block.
        /// </summary>
        private void WriteSetupToReport(MIRITIA.Report.XPADReport report, FieldbookTPSSetup setup)
        {
            report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]); //statyion title            
            // The second row holds only the Name header cell and is filled by nothing else, so it
            // acts as a labelled sub-title above the key/value rows that follow.
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
            report.AddCell(ReportCellDataType.String, Tools.StationBaseLanguageGlobal.GetWord(StationBaseLanguage.Name), report.StyleData[ReportStyles.Header5]);
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
            // Each key/value row takes an upper-cased header in Header5 style and a left-aligned
            // value. Here the value joins the short date and the long time of the recording with
            // one space.
            report.AddCell(ReportCellDataType.String, DeviceCommonLanguageGlobal.GetWord(DeviceCommonLanguage.Date).ToUpper(), report.StyleData[ReportStyles.Header5]);
            report.AddCell(ReportCellDataType.String, setup.RecordDateTime.DateToStringShort() + " " + setup.RecordDateTime.TimeToStringLong(), report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
            report.AddCell(ReportCellDataType.String, DeviceCommonLanguageGlobal.GetWord(DeviceCommonLanguage.Type).ToUpper(), report.StyleData[ReportStyles.Header5]);
            // GetSetupModeLabel turns the numeric SetupType into display text. The same raw value
            // is cast to TPSSetupType further down to choose the type-specific block.
            report.AddCell(ReportCellDataType.String, GetSetupModeLabel(setup.SetupType), report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);
            string aTPSModelName, aTPSModelAlias;
            // Looks up both display strings for the instrument model by its ID through out
            // parameters. Both are read with .Length next, so the lookup is expected to leave them
            // non-null.
            XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(setup.TPSModelID, out aTPSModelName, out aTPSModelAlias);
            // The model row appears only when both strings are non-empty, so a model with no
            // alias, or an unknown ID that yields empty strings, leaves no Model row at all
            // instead of a half-filled one.
            if (aTPSModelName.Length > 0 && aTPSModelAlias.Length > 0)
            {
                report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);                            
                report.AddCell(ReportCellDataType.String, Tools.StationBaseLanguageGlobal.GetWord(StationBaseLanguage.Model).ToUpper(), report.StyleData[ReportStyles.Header5]);
                // Printed as name followed by alias in parentheses. For example, a name "TS16"
                // with alias "T16" appears as "TS16 (T16)".
                report.AddCell(ReportCellDataType.String, aTPSModelName + " (" + aTPSModelAlias + ")", report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);   
            }
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);                                              
            report.AddCell(ReportCellDataType.String, Tools.StationBaseLanguageGlobal.GetWord(StationBaseLanguage.Height).ToUpper(), report.StyleData[ReportStyles.Header5]);
            // Instrument height is formatted as a height and right-aligned, unlike the
            // left-aligned text values above it.
            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(setup.InstrumHeight), report.StyleData[ReportStyles.Data11], ReportCellTextAlignment.Right);
            // This row gets no cells, so it leaves a blank line between the general data and the
            // coordinate block.
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]); //header coords
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
            report.AddCell(ReportCellDataType.String, Tools.CoordinatesLanguageGlobal.GetWord(CoordinatesLanguage.CoordinateSystem).ToUpper(), report.StyleData[ReportStyles.Header5]);
            // Despite their names, these two hold whichever axis label comes first and second in
            // the current coordinate order. They are reused for every coordinate header later in
            // the method, so the labels printed with the backsight and the closing block follow
            // the same order.
            string anEast, aNorth;
            // With CoordOrderXY set, the first column is labelled EastName and the second
            // NorthName. Otherwise the labels swap, so the first column reads NorthName.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                anEast = AppState.Formatting.CoordinateOptions.EastName;
                aNorth = AppState.Formatting.CoordinateOptions.NorthName;
            }
            else
            {
                anEast = AppState.Formatting.CoordinateOptions.NorthName;
                aNorth = AppState.Formatting.CoordinateOptions.EastName;                
            }
            // Header row for the coordinates: the CoordinateSystem title, then the two plane-axis
            // labels in display order and the elevation label. That makes four cells, which line
            // up with the four cells of the station row below.
            report.AddCell(ReportCellDataType.String, anEast, report.StyleData[ReportStyles.Data7]);
            report.AddCell(ReportCellDataType.String, aNorth, report.StyleData[ReportStyles.Data7]);
            report.AddCell(ReportCellDataType.String, AppState.Formatting.CoordinateOptions.ElevName, report.StyleData[ReportStyles.Data7]);    
            // Station row: name, then the two plane coordinates in the same order as the labels
            // above, then the height.
            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]); 
            // The branches differ only in the order of X and Y. For example, with StationPos
            // X=1000.000 and Y=2000.000, XY order prints 1000.000 then 2000.000, and the other
            // order prints 2000.000 then 1000.000, each under its matching label.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                report.AddCell(ReportCellDataType.String, setup.StationName, report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.X), report.StyleData[ReportStyles.Data11]);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.Y), report.StyleData[ReportStyles.Data11]);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(setup.StationPos.Z.Value), report.StyleData[ReportStyles.Data11]);
            }
            else
            {
                report.AddCell(ReportCellDataType.String, setup.StationName, report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.Y), report.StyleData[ReportStyles.Data11]);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.X), report.StyleData[ReportStyles.Data11]);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(setup.StationPos.Z.Value), report.StyleData[ReportStyles.Data11]);
            }

            // Seven setup types get a type-specific part and the closing coordinate block. Only
            // StationControl, FreeStation, BackSight and BearingGround have their own branches
            // inside. StationFreeStation, StationFreeStationFrame and StationFrame reach only the
            // closing coordinate block at the end. Any other type gets nothing after the general
            // block.
            if ((TPSSetupType)setup.SetupType == TPSSetupType.StationControl ||
                (TPSSetupType)setup.SetupType == TPSSetupType.StationFreeStation ||
                (TPSSetupType)setup.SetupType == TPSSetupType.StationFreeStationFrame ||
                (TPSSetupType)setup.SetupType == TPSSetupType.StationFrame ||
                (TPSSetupType)setup.SetupType == TPSSetupType.FreeStation ||
                (TPSSetupType)setup.SetupType == TPSSetupType.BackSight ||
                (TPSSetupType)setup.SetupType == TPSSetupType.BearingGround)
            {
                // Control-station branch: a table of every control measure, then the east, north
                // and optional elevation standard deviations and the azimuth correction.
                if ((TPSSetupType)setup.SetupType == TPSSetupType.StationControl)
                {
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                    report.AddCell(ReportCellDataType.String, Tools.ControlLanguageGlobal.GetWord(ControlLanguage.ControlPoints), report.StyleData[ReportStyles.Header5]);
                    // One table row per measure ID in setup.Measures. With an empty list the
                    // ControlPoints title is still written, but no column header and no data rows
                    // follow.
                    for (int i = 0; i < setup.Measures.Count; i++)
                    {
                        // The column header is written on the first iteration, before the lookup,
                        // so it appears even when the first measure ID cannot be resolved. It does
                        // not appear at all when Measures is empty.
                        if (i == 0)
                        {
                            report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                            report.AddCell(ReportCellDataType.String, BaseLanguageGlobal.GetWord(BaseLanguage.Point).ToUpper(), report.StyleData[ReportStyles.Header5]);
                            report.AddCell(ReportCellDataType.String, BaseLanguageGlobal.GetWord(BaseLanguage.Code), report.StyleData[ReportStyles.Header7]);                                                
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.Hz).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.V).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.DH).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.HV).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.Height).ToUpper(), report.StyleData[ReportStyles.Header7]);

                            // Twelve header cells in total: point, code, Hz, V, DH, HV, height,
                            // target type, prism constant and the three offset labels. The data
                            // row below must add exactly twelve cells in the same order to stay
                            // aligned. The target type column uses the class field cellAlignment
                            // for alignment, both here and in the data cell.
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.Language.InstrumentMessagesLanguageGlobal.GetWord(MIRITIA.Instruments.Language.TPSInstrumentMessagesLanguage.TargetType).ToUpper(), report.StyleData[ReportStyles.Header7], cellAlignment);
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.Language.InstrumentMessagesLanguageGlobal.GetWord(MIRITIA.Instruments.Language.TPSInstrumentMessagesLanguage.PrismConstant).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetDistance.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetOffset.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetVertical.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                        }
                        // Receives the field-book entry for this measure ID. It is used only when
                        // FindMeasureByID returns true, so a missing ID produces no row and no
                        // placeholder.
                        FieldbookBase aSetObject;
                        if (AppState.LineProcessor.FindMeasureByID(setup.Measures[i], out aSetObject))
                        {
                            // Free-station use flags are reduced to one short code for the HV
                            // column. Both flags set gives HV, only height gives H, only vertical
                            // gives V, and neither leaves the empty string, so the cell stays
                            // blank.
                            string anFSStatus = "";
                            bool aUseHeight = ((FieldbookMeasureTPS)aSetObject).FreeStationUseH;
                            bool aUseVertical = ((FieldbookMeasureTPS)aSetObject).FreeStationUseV;
                            // The second test compares aUseVertical with false, which is the same
                            // as testing the flag itself. For example, UseH=true and UseV=false
                            // skips this case and takes the H branch.
                            if (aUseHeight && aUseVertical != false)
                            {
                                anFSStatus = TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.HV);
                            }
                            else if (aUseHeight)
                            {
                                anFSStatus = TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.H);
                            }
                            else if (aUseVertical)
                            {
                                anFSStatus = TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.V);
                            }
                            // GetTargetType is called with false. Its text goes into the target
                            // type column, aligned by cellAlignment like its header.
                            string aTargetTypeStr = ((FieldbookMeasureTPS)aSetObject).GetTargetType(false);
                            string aPointCode = ((FieldbookMeasureTPS)aSetObject).PointCode;
                            // Data row in the same twelve-column order as the header: name, code,
                            // formatted horizontal and vertical angles, slope distance, status
                            // code, prism height, target type, prism constant and three offsets.
                            report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                            report.AddCell(ReportCellDataType.String, ((FieldbookMeasureTPS)aSetObject).PointName, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                            report.AddCell(ReportCellDataType.String, aPointCode, report.StyleData[ReportStyles.Data6]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(((FieldbookMeasureTPS)aSetObject).HorizAngle), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatVerticalAngle(((FieldbookMeasureTPS)aSetObject).VertAngle), report.StyleData[ReportStyles.Data10]);
                            // The slope distance is read through .Value and written under the DH
                            // header. Its string comes from FormatName, as does the prism height
                            // two cells later.
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(((FieldbookMeasureTPS)aSetObject).SlopeDist.Value), report.StyleData[ReportStyles.Data10]);
                            // The free-station status code computed above goes into the HV column,
                            // in Data12 style.
                            report.AddCell(ReportCellDataType.String, anFSStatus, report.StyleData[ReportStyles.Data12]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(((FieldbookMeasureTPS)aSetObject).PrismHeight), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, aTargetTypeStr, report.StyleData[ReportStyles.Data12], cellAlignment);
                            // The shown prism constant is worked out from the reflector type, the
                            // target model ID cast to TPSPrismType, and the stored constant, so
                            // the value printed can depend on the chosen prism model and not only
                            // on the stored number.
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.TPS.TPSUtilities.GetPrismConstant(((FieldbookMeasureTPS)aSetObject).ReflectorType, (TPSPrismType)((FieldbookMeasureTPS)aSetObject).TargetModelID, ((FieldbookMeasureTPS)aSetObject).PrismConstant), report.StyleData[ReportStyles.Data10]);
                            // Offsets are printed only for measures taken in OffsetReflector mode,
                            // and each offset value goes through FormatOffset.
                            if ((OffsetMode)((FieldbookMeasureTPS)aSetObject).MeasureMode == OffsetMode.OffsetReflector)
                            {
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetDistance), report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetOffset), report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetVertical), report.StyleData[ReportStyles.Data10]);
                            }
                            else 
                            {
                                // In every other mode three empty cells are written so that the
                                // row still has twelve cells and later columns do not shift left.
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                            }
                        }
                    }

                    // A separator row in title style, then the accuracy figures, each on its own
                    // key/value row.
                    report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);

                    // The label joins the localized standard-deviation word, the configured east
                    // axis name and a colon. The value row appends the distance unit name from
                    // DistanceUnits2.
                    report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.EastStandardDeviation) + " " + AppState.Formatting.CoordinateOptions.EastName + ":", report.StyleData[ReportStyles.Header7], ReportCellTextAlignment.Left);
                    // FormatDistanceAlt is called with a second argument of true. The unit suffix
                    // comes from DistanceUnitToString for the configured distance type, separated
                    // by a space.
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.dFreeStationDevStdX.Value, true) + " " + MIRITIA.Core.Maths.DistanceUnitToString(AppState.Formatting.DistanceUnits2.DistanceType), report.StyleData[ReportStyles.Data10]);
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                    report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.NorthStandardDeviation) + " " + AppState.Formatting.CoordinateOptions.NorthName + ":", report.StyleData[ReportStyles.Header7], ReportCellTextAlignment.Left);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.dFreeStationDevStdY.Value, true) + " " + MIRITIA.Core.Maths.DistanceUnitToString(AppState.Formatting.DistanceUnits2.DistanceType), report.StyleData[ReportStyles.Data10]);
                    // The elevation deviation row is written only when a Z deviation is present,
                    // so a purely planar solution shows just the east and north rows.
                    if (setup.dFreeStationDevStdZ.IsValue)
                    {
                        report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                        report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.ElevationStandardDeviation) + " " + AppState.Formatting.CoordinateOptions.ElevName + ":", report.StyleData[ReportStyles.Header7], ReportCellTextAlignment.Left);
                        report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.dFreeStationDevStdZ.Value, true) + " " + MIRITIA.Core.Maths.DistanceUnitToString(AppState.Formatting.DistanceUnits2.DistanceType), report.StyleData[ReportStyles.Data10]);
                    }
                    // The azimuth correction is printed as an angle in the current angle format,
                    // under an upper-cased heading.
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);           
                    report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.CorrectionAzimuta).ToUpper(), report.StyleData[ReportStyles.Header5]);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(setup.dFreeStationDevStdCorrAz.Value), report.StyleData[ReportStyles.Data10]);
                }
                else if ((TPSSetupType)setup.SetupType == TPSSetupType.FreeStation)
                {
                    // Free-station branch: the same measure table as for a control station but
                    // without the HV status column, then the instrument orientation.
                    report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                    report.AddCell(ReportCellDataType.String, Tools.ControlLanguageGlobal.GetWord(ControlLanguage.ControlPoints), report.StyleData[ReportStyles.Header5]);
                    // As above, a missing measure is skipped without output, and the header is
                    // written on the first iteration even when that measure is missing.
                    for (int i = 0; i < setup.Measures.Count; i++)
                    {
                        if (i == 0)
                        {
                            // Eleven header cells here, since there is no HV column. The data row
                            // below adds eleven cells in the matching order.
                            report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                            report.AddCell(ReportCellDataType.String, BaseLanguageGlobal.GetWord(BaseLanguage.Point).ToUpper(), report.StyleData[ReportStyles.Header5]);
                            report.AddCell(ReportCellDataType.String, BaseLanguageGlobal.GetWord(BaseLanguage.Code), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.Hz).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.V).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.DH).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.Height).ToUpper(), report.StyleData[ReportStyles.Header7]);

                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.Language.InstrumentMessagesLanguageGlobal.GetWord(MIRITIA.Instruments.Language.TPSInstrumentMessagesLanguage.TargetType).ToUpper(), report.StyleData[ReportStyles.Header7], cellAlignment);
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.Language.InstrumentMessagesLanguageGlobal.GetWord(MIRITIA.Instruments.Language.TPSInstrumentMessagesLanguage.PrismConstant).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetDistance.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetOffset.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetVertical.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                        }
                        FieldbookBase aSetObject;
                        // The found entry is cast to FieldbookMeasureTPS for each field, so it
                        // must be a TPS measure.
                        if (AppState.LineProcessor.FindMeasureByID(setup.Measures[i], out aSetObject))
                        {
                            // The data row order is name, code, Hz, V, slope distance, prism
                            // height, target type, prism constant, then the three offsets or three
                            // blanks.
                            string aTargetTypeStr = ((FieldbookMeasureTPS)aSetObject).GetTargetType(false);
                            report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                            report.AddCell(ReportCellDataType.String, ((FieldbookMeasureTPS)aSetObject).PointName, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                            report.AddCell(ReportCellDataType.String, ((FieldbookMeasureTPS)aSetObject).PointCode, report.StyleData[ReportStyles.Data6]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(((FieldbookMeasureTPS)aSetObject).HorizAngle), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatVerticalAngle(((FieldbookMeasureTPS)aSetObject).VertAngle), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(((FieldbookMeasureTPS)aSetObject).SlopeDist.Value), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(((FieldbookMeasureTPS)aSetObject).PrismHeight), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, aTargetTypeStr, report.StyleData[ReportStyles.Data12], cellAlignment);
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.TPS.TPSUtilities.GetPrismConstant(((FieldbookMeasureTPS)aSetObject).ReflectorType, (TPSPrismType)((FieldbookMeasureTPS)aSetObject).TargetModelID, ((FieldbookMeasureTPS)aSetObject).PrismConstant), report.StyleData[ReportStyles.Data10]);
                            if ((OffsetMode)((FieldbookMeasureTPS)aSetObject).MeasureMode == OffsetMode.OffsetReflector)
                            {
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetDistance), report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetOffset), report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetVertical), report.StyleData[ReportStyles.Data10]);
                            }
                            else
                            {
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                            }
                        }
                    }

                    // The orientation is read from dFreeStationDevStdCorrAz, the same field that
                    // the control-station branch prints as the azimuth correction.
                    report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);     
                    report.AddCell(ReportCellDataType.String, Tools.CoordinatesLanguageGlobal.GetWord(CoordinatesLanguage.InstrumentOrientation), report.StyleData[ReportStyles.Header5]);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(setup.dFreeStationDevStdCorrAz.Value), report.StyleData[ReportStyles.Data10]);
                }
                else if ((TPSSetupType)setup.SetupType == TPSSetupType.BackSight)
                {
                    // Backsight branch: the backsight point's coordinates, then the first measure
                    // as a control point, then the observed angle, distance and elevation
                    // difference checks.
                    TTopoPoint aBSTopoPoint;
                    // The return value of the lookup is not used. Whether the backsight point was
                    // found is judged only by the out value being non-null.
                    AppState.LineProcessor.FindPointByID(setup.BSPointID, out aBSTopoPoint);
                    // If the point is not found, its coordinate block is skipped, and so are the
                    // observed checks further down, which test the same variable again.
                    if (aBSTopoPoint != null)
                    {
                        report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                        report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                        report.AddCell(ReportCellDataType.String, Tools.BackSightLanguageGlobal.GetWord(BackSightLanguage.BackSight), report.StyleData[ReportStyles.Header5]);
                        // Reuses the ordered axis labels worked out at the top, so this header
                        // matches the coordinate order used for the station.
                        report.AddCell(ReportCellDataType.String, anEast, report.StyleData[ReportStyles.Data7]);
                        report.AddCell(ReportCellDataType.String, aNorth, report.StyleData[ReportStyles.Data7]);
                        report.AddCell(ReportCellDataType.String, AppState.Formatting.CoordinateOptions.ElevName, report.StyleData[ReportStyles.Data7]);
                        report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                        report.AddCell(ReportCellDataType.String, aBSTopoPoint.PointName, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                        // Each cell picks X or Y with the same CoordOrderXY test as the station
                        // rows, so the backsight point's coordinates line up under anEast and
                        // aNorth.
                        report.AddCell(ReportCellDataType.String, AppState.Formatting.CoordinateOptions.CoordOrderXY ? AppState.Formatting.FormatDistanceAlt(aBSTopoPoint.PointPosition.X) : AppState.Formatting.FormatDistanceAlt(aBSTopoPoint.PointPosition.Y), report.StyleData[ReportStyles.Data11]);
                        report.AddCell(ReportCellDataType.String, AppState.Formatting.CoordinateOptions.CoordOrderXY ? AppState.Formatting.FormatDistanceAlt(aBSTopoPoint.PointPosition.Y) : AppState.Formatting.FormatDistanceAlt(aBSTopoPoint.PointPosition.X), report.StyleData[ReportStyles.Data11]);
                        report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(aBSTopoPoint.PointPosition.Z.Value), report.StyleData[ReportStyles.Data11]);
                    }
                    // Only the first measure is reported. Any further entries in Measures are not
                    // shown in this branch.
                    if (setup.Measures.Count > 0)
                    {
                        FieldbookBase aSetObject;
                        // If the first measure ID cannot be resolved, the control-point table and
                        // all observed checks are left out, even when the backsight point was
                        // found.
                        if (AppState.LineProcessor.FindMeasureByID(setup.Measures[0], out aSetObject))
                        {
                            report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                            // Title row in Row11 style, then an eleven-column header in the same
                            // order as the free-station table.
                            report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);                    
                            report.AddCell(ReportCellDataType.String, Tools.ControlLanguageGlobal.GetWord(ControlLanguage.ControlPoint), report.StyleData[ReportStyles.Header5]);
                            report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                            report.AddCell(ReportCellDataType.String, BaseLanguageGlobal.GetWord(BaseLanguage.Point).ToUpper(), report.StyleData[ReportStyles.Header5]);
                            report.AddCell(ReportCellDataType.String, BaseLanguageGlobal.GetWord(BaseLanguage.Code), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.Hz).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.V).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.DH).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.Height).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.Language.InstrumentMessagesLanguageGlobal.GetWord(MIRITIA.Instruments.Language.TPSInstrumentMessagesLanguage.TargetType).ToUpper(), report.StyleData[ReportStyles.Header7], cellAlignment);
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.Language.InstrumentMessagesLanguageGlobal.GetWord(MIRITIA.Instruments.Language.TPSInstrumentMessagesLanguage.PrismConstant).ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetDistance.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetOffset.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            report.AddCell(ReportCellDataType.String, OffsetMode.OffsetVertical.GetWord().ToUpper(), report.StyleData[ReportStyles.Header7]);
                            // The data row uses the Row10 style, unlike the Row11 style of the
                            // multi-row tables, but it has the same eleven cells.
                            report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);                                                        
                            report.AddCell(ReportCellDataType.String, ((FieldbookMeasureTPS)aSetObject).PointName, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                            // Target type text is fetched between the name and code cells. It is
                            // not written until the target type column is reached.
                            string aTargetTypeStr = ((FieldbookMeasureTPS)aSetObject).GetTargetType(false);

                            report.AddCell(ReportCellDataType.String, ((FieldbookMeasureTPS)aSetObject).PointCode, report.StyleData[ReportStyles.Data6]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(((FieldbookMeasureTPS)aSetObject).HorizAngle), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatVerticalAngle(((FieldbookMeasureTPS)aSetObject).VertAngle), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(((FieldbookMeasureTPS)aSetObject).SlopeDist.Value), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(((FieldbookMeasureTPS)aSetObject).PrismHeight), report.StyleData[ReportStyles.Data10]);
                            report.AddCell(ReportCellDataType.String, aTargetTypeStr, report.StyleData[ReportStyles.Data12], cellAlignment);
                            report.AddCell(ReportCellDataType.String, MIRITIA.Instruments.TPS.TPSUtilities.GetPrismConstant(((FieldbookMeasureTPS)aSetObject).ReflectorType, (TPSPrismType)((FieldbookMeasureTPS)aSetObject).TargetModelID, ((FieldbookMeasureTPS)aSetObject).PrismConstant), report.StyleData[ReportStyles.Data10]);
                            // Offset values for OffsetReflector mode, otherwise three empty cells
                            // that keep the row at eleven columns.
                            if ((OffsetMode)((FieldbookMeasureTPS)aSetObject).MeasureMode == OffsetMode.OffsetReflector)
                            {
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetDistance), report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetOffset), report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, FormatOffset(((FieldbookMeasureTPS)aSetObject).OffsetVertical), report.StyleData[ReportStyles.Data10]);
                            }
                            else
                            {
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                                report.AddCell(ReportCellDataType.String, "", report.StyleData[ReportStyles.Data10]);
                            }

                            // The observed checks need both the backsight point's coordinates and
                            // the measured point, so they run only when both were found.
                            if (aBSTopoPoint != null)
                            {
                                report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);

                                report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                                report.AddCell(ReportCellDataType.String, Tools.BackSightLanguageGlobal.GetWord(BackSightLanguage.BackSight), report.StyleData[ReportStyles.Header5]);
                                // Observed angle = BSDirection minus (measured Hz plus its azimuth
                                // correction), passed to AdjustAngle with the configured angle
                                // type. For example, BSDirection 120, Hz 80 and correction 5 give
                                // a raw value of 35.
                                double anObservedAngle = MIRITIA.Core.Maths.AdjustAngle(setup.BSDirection - (((FieldbookMeasureTPS)aSetObject).HorizAngle + ((FieldbookMeasureTPS)aSetObject).AzimutCorr), AppState.Formatting.DistanceUnits2.AngleType);
                                // A result above 360 is reduced by one full turn. For example,
                                // 370.5 becomes 10.5. Only one turn is removed, and the test uses
                                // 360 whatever angle type is set.
                                if (anObservedAngle > 360)
                                {
                                    anObservedAngle = anObservedAngle - 360;
                                }

                                report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                                report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.ObservedAngle), report.StyleData[ReportStyles.Header5]);
                                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(anObservedAngle), report.StyleData[ReportStyles.Data10]);
                                report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                                report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.ObservedDistance), report.StyleData[ReportStyles.Header5]);
                                // Observed distance is the plane distance between the stored
                                // backsight coordinates and the position computed for the measured
                                // point. It is formatted with FormatName.
                                report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatName(MIRITIA.Core.Maths.Distance2D(aBSTopoPoint.PointPosition, ((FieldbookMeasureTPS)aSetObject).PointPos)), report.StyleData[ReportStyles.Data10]);
                                // The elevation difference needs a Z value on both points. If
                                // either one lacks a Z, the row is left out instead of printing a
                                // partial value.
                                if (aBSTopoPoint.PointPosition.Z.IsValue && ((FieldbookMeasureTPS)aSetObject).PointPos.Z.IsValue)
                                {
                                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                                    report.AddCell(ReportCellDataType.String, TPSMessagesLanguageGlobal.GetWord(TPSMessagesLanguage.ObservedElevationDifference), report.StyleData[ReportStyles.Header5]);
                                    // The difference is the backsight point's Z minus the measured
                                    // point's Z. For example, 102.50 - 102.47 prints as 0.03 in
                                    // the height format.
                                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(aBSTopoPoint.PointPosition.Z.Value - ((FieldbookMeasureTPS)aSetObject).PointPos.Z.Value), report.StyleData[ReportStyles.Data10]);
                                }
                            }
                        }                        
                    }
                }
                else if ((TPSSetupType)setup.SetupType == TPSSetupType.BearingGround)
                {
                    // Bearing branch: a separator row, then one key/value row that prints
                    // BSDirection as an angle in the current format.
                    report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                    report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                    report.AddCell(ReportCellDataType.String, Tools.BearingGroundLanguageGlobal.GetWord(BearingGroundLanguage.Bearing), report.StyleData[ReportStyles.Header5]);            
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatAngle(setup.BSDirection), report.StyleData[ReportStyles.Data12]);
                }
                // Closing block for all seven listed setup types: a separator, a CoordinateSystem
                // title, and a four-column header and value row with the station name and
                // coordinates. It uses the same axis order as the general block.
                report.AddRow(report.StyleData[ReportStyles.Row12], report.StyleData[ReportStyles.Cell8]);
                report.AddRow(report.StyleData[ReportStyles.Row10], report.StyleData[ReportStyles.Cell6]);
                report.AddCell(ReportCellDataType.String, Tools.CoordinatesLanguageGlobal.GetWord(CoordinatesLanguage.CoordinateSystem).ToUpper(), report.StyleData[ReportStyles.Header5]);                
                // Unlike the earlier coordinate header, this one opens with an upper-cased Name
                // cell and left-aligns the axis labels, in Row11 style.
                report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]);
                report.AddCell(ReportCellDataType.String, Tools.StationBaseLanguageGlobal.GetWord(StationBaseLanguage.Name).ToUpper(), report.StyleData[ReportStyles.Header5]);
                report.AddCell(ReportCellDataType.String, anEast, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                report.AddCell(ReportCellDataType.String, aNorth, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                report.AddCell(ReportCellDataType.String, AppState.Formatting.CoordinateOptions.ElevName, report.StyleData[ReportStyles.Data7], ReportCellTextAlignment.Left);
                report.AddRow(report.StyleData[ReportStyles.Row11], report.StyleData[ReportStyles.Cell4]); 
                // Same X/Y ordering rule as the station row near the top. The two must match the
                // labels written just above, which come from the same anEast and aNorth values.
                if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                {
                    report.AddCell(ReportCellDataType.String, setup.StationName, report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.X), report.StyleData[ReportStyles.Data11]);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.Y), report.StyleData[ReportStyles.Data11]);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(setup.StationPos.Z.Value), report.StyleData[ReportStyles.Data11]);
                }
                else
                {
                    report.AddCell(ReportCellDataType.String, setup.StationName, report.StyleData[ReportStyles.Data10], ReportCellTextAlignment.Left);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.Y), report.StyleData[ReportStyles.Data11]);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatDistanceAlt(setup.StationPos.X), report.StyleData[ReportStyles.Data11]);
                    report.AddCell(ReportCellDataType.String, AppState.Formatting.FormatHeight(setup.StationPos.Z.Value), report.StyleData[ReportStyles.Data11]);
                }
            }
        }        
    }
}
