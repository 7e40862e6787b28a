/*
 * Builds a landscape RTK survey report with Polish headings and writes it through an XPADReport,
 * using measurement data that the host supplies as callback delegates. The constructor creates the
 * report and its styles. Export stores the callbacks and appends sections in a fixed order:
 * receiver and coordinate-system header, staked or control points, ordinary GPS points, two kinds
 * of hidden points, averaged points, and a legend. All writers share m_Report and fetch styles
 * back by index. The stakeout pass fills m_lstStakeData before the plain GPS pass uses it to leave
 * those names out. SaveReport writes the file afterwards.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MIRITIA.Core;
using MIRITIA.Report;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// One instance builds one report. Its callbacks, report and stake list stay in place between
    /// calls, so a second Export on the same instance appends another copy of every section to the
    /// same report and keeps the stake entries from the first run.
    /// </summary>
    public class TRTKPolskiSUD
    {
        public const string DEFAULT_EXT = ".txt";
        /// <summary>
        /// Report file name exactly as passed in. The constructor joins it to the directory of the
        /// document name to get the full output path.
        /// </summary>
        private string sFileName;
        /// <summary>
        /// Host callbacks that supply all measurement data. Export overwrites each one from its
        /// arguments. Export tests the four measurement-book callbacks before writing anything, and
        /// tests the point-count, topo-point and point-measures callbacks before the averaged
        /// section. The remaining callbacks are called directly, so a null one throws, and the
        /// nearest catch swallows the exception.
        /// </summary>
        private TExternal_PointCount m_pPointCount;
        private TExternal_ExportPoint m_pExportTopoPoint;
        private TExternal_ExportPoint m_pExportDatumPoint;
        private TExternal_PointType m_pointTypeProc;
        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookGPS m_pExportMeasBookGPSFunc;
        private TExternal_ExportGetMeasBookGPSExtraData m_pExportMeasBookGPSExtraDataFunc;
        private TExternal_GetPointMeasures m_pGetPointMeasures;
        private TExternal_ExportMeasBookGPSDistDist m_pExportMeasBookGPSDistDistFunc;
        private TExternal_ExportMeasBookHIDE m_pExportMeasBookHIDEFunc;
        private TExportLocalizationExternal m_pExportLocalizationExternal;
        private TExportCoordinateSystemExternal m_pExportCoordinateSystemExternal;
        private TExportLocalizationMultiPointsCount m_pLocalizationMultiPointsCount;
        private TExportLocalizationMultiPointsData m_pLocalizationMultiPointsData;
        private TReportStakeoutCountExternal m_pReportStakeoutCount;
        private TReportStakeoutDataExternal m_pReportStakeoutData;
        /// <summary>
        /// Receives a percentage from the two GPS passes, then 100 when Export ends, whether the
        /// export succeeded or not. The constructor clears any handler attached earlier.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;
        /// <summary>
        /// When true, every east/north pair in titles and values is written east first (X, then Y).
        /// When false, north comes first (Y, then X). Elevation always follows the pair.
        /// </summary>
        private bool m_bOrderXY;
        /// <summary>
        /// Coordinate column captions. They also appear with a "d" prefix in delta columns and
        /// inside the station coordinate line.
        /// </summary>
        private string m_sEastName;
        private string m_sNorthName;
        private string m_sElevName;
        /// <summary>
        /// The single report that every writer appends rows and cells to. It is created in the
        /// constructor and only written to disk by SaveReport.
        /// </summary>
        private XPADReport m_Report;
        /// <summary>
        /// Filled by WriteStakeoutControlPoint and then searched by name. The searches return the
        /// stored objects themselves, so fields set on a returned entry remain visible to later
        /// rows.
        /// </summary>
        private List<TStakeoutData> m_lstStakeData;

        /// <summary>
        /// One stakeout entry: the target point and the measured stake point, with their positions.
        /// It also holds GNSS quality data copied later from a separate GPS record whose name
        /// equals the target name.
        /// </summary>
        private class TStakeoutData {
            public string TargetPoint;
            public string StakePoint;
            public XYZPoint TargetPos;
            public XYZPoint StakePos;
            /// <summary>
            /// Set only when a GPS record named like TargetPoint is met. Until then the target row
            /// prints blank time, type, antenna and quality cells.
            /// </summary>
            public bool ValidMeasure;
            public DateTime OriginalDateTime;
            /// <summary>
            /// Copied from the record's horizontal and vertical quality values. WriteMeasureRowGPS
            /// multiplies them by 1000 when printing.
            /// </summary>
            public double HRMS;
            public double VRMS;
            public double Hant;
            /// <summary>
            /// False when the record's base position is not valid. BaseX, BaseY and BaseZ are then
            /// zero and the target row shows empty base-delta cells.
            /// </summary>
            public bool ValidBasePos;
            /// <summary>
            /// Rover position minus base position, per component, taken from the target's GPS
            /// record.
            /// </summary>
            public double BaseX;
            public double BaseY;
            public double BaseZ;
            public double PDOP;
            /// <summary>
            /// Sum of the GPS and GLONASS satellite counts of the target record.
            /// </summary>
            public int Sat;
            /// <summary>
            /// Epoch count of the target record.
            /// </summary>
            public int E;
        }

        /// <summary>
        /// Sets up the report only; no data is read until Export. The path is the document's
        /// directory joined with sTxtFile. For example, /data/job/a.job with r.txt gives
        /// /data/job/r.txt. Path.Combine returns sTxtFile alone when sTxtFile is itself rooted.
        /// </summary>
        public TRTKPolskiSUD(string sTxtFile, bool bOrderXY, string sEastName, string sNorthName, string sElevName,
                               string sDocumentName, XPADReport.TExternal_ShowShareFile ShowShareFileProc, string sHeader, string sLogoPath)
        {
            sFileName = sTxtFile;
            m_bOrderXY = bOrderXY;
            m_sEastName = sEastName;
            m_sNorthName = sNorthName;
            m_sElevName = sElevName;
            // Every callback starts out null, and Export must supply them before any data section
            // can be written.
            m_pPointCount = null;
            m_pExportTopoPoint = null;
            m_pExportDatumPoint = null;
            m_pointTypeProc = null;
            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookGPSFunc = null;
            m_pExportMeasBookGPSExtraDataFunc = null;
            m_pGetPointMeasures = null;
            m_pExportMeasBookHIDEFunc = null;
            m_pExportLocalizationExternal = null;
            m_pExportCoordinateSystemExternal = null;
            m_pLocalizationMultiPointsCount = null;
            m_pLocalizationMultiPointsData = null;
            OnSetProgressBar = null;
            // Starts empty. Only the first phase of WriteStakeoutControlPoint adds entries.
            m_lstStakeData = new List<TStakeoutData>();

            // For a bare file name, GetDirectoryName returns an empty string, so the report is
            // placed at sFileName relative to the working directory. A null document name makes it
            // return null, and Path.Combine then throws ArgumentNullException out of the
            // constructor.
            string sPath = Path.GetDirectoryName(sDocumentName);
            string sFullFileName = Path.Combine(sPath, sFileName);
            // The second argument is the report title text. ShowShareFileProc is handed to the
            // report unchanged.
            m_Report = new XPADReport(sFullFileName, "Report", ShowShareFileProc);
            m_Report.Orientation = ReportOrientation.Landscape;
            m_Report.UseCellMargin = true;
            m_Report.SetReportHeader(sHeader, sLogoPath);
            // Must run after the report exists. The order of the styles added there is what every
            // writer's index lookups depend on.
            SetStyles();
        }

        /// <summary>
        /// Adds ten styles in a fixed order, which the rest of the class fetches from
        /// m_Report.Data.Styles by position. 0 is the bold heading; 1 is plain text (used as
        /// oStyleData); 2 is right-aligned; 3 is bold and bordered; 4 is bordered text; 5 is a
        /// bordered number with three decimals; 6 is a bold, centred, bordered title; 7 is one
        /// decimal; 8 is two decimals; 9 is an integer. Inserting, removing or reordering a call
        /// shifts every index used elsewhere.
        /// </summary>
        private void SetStyles()
        {
            ReportStyle oStyleHeader = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 8);
            oStyleHeader.StyleFont.Bold = true;
            // Index 1. Every writer uses it as the plain data style for full-width text lines and
            // spacer cells.
            ReportStyle oTimeStyle = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 8);
            oTimeStyle.StyleFont.Bold = false;
            // Index 2. No writer in this class fetches this position.
            ReportStyle oNumber4Decimals = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 8);
            
            oTimeStyle.StyleFont.Bold = false;
            // "0." followed by three zeros gives the format string "0.000".
            oTimeStyle.NumberFormat = "0." + "".PadRight(3, '0');

            // Index 3, bold text with borders on all sides.
            ReportStyle oStyleSummaryHeader = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryHeader.StyleFont.Bold = true;
            oStyleSummaryHeader.Border = ReportCellBorder.All;

            // Index 4. The writers use it as oStyleNameOrigWith for bordered text cells such as
            // names, dates and the FIXED label.
            ReportStyle oStyleSummaryInfo = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryInfo.StyleFont.Bold = false;
            oStyleSummaryInfo.Border = ReportCellBorder.All;

            // Index 5, "0.000". It is the style for coordinate, delta and distance cells, which
            // are also preformatted with F3.
            ReportStyle oStyleSummaryNum = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryNum.StyleFont.Bold = false;
            oStyleSummaryNum.Border = ReportCellBorder.All;
            oStyleSummaryNum.NumberFormat = "0." + "".PadRight(3, '0');

            // Index 6, bold centred bordered text. It is used for column title cells.
            ReportStyle oStyleSummaryCenter = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryCenter.StyleFont.Bold = true;
            oStyleSummaryCenter.Border = ReportCellBorder.All;

            // Index 7, "0.0". It is used for PDOP and RMS cells, whose text is already formatted
            // with F1.
            ReportStyle oStyleSummaryTime = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryTime.StyleFont.Bold = false;
            oStyleSummaryTime.Border = ReportCellBorder.All;
            oStyleSummaryTime.NumberFormat = "0." + "".PadRight(1, '0');

            // Index 8, "0.00". WriteMeasureRowGPS uses it for the antenna height cell, which is
            // also preformatted with F2.
            ReportStyle oStyleSummaryNum12 = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryNum12.StyleFont.Bold = false;
            oStyleSummaryNum12.Border = ReportCellBorder.All;
            oStyleSummaryNum12.NumberFormat = "0." + "".PadRight(2, '0');

            // Index 9, "0" with no decimals. It is used for the epoch and satellite count cells.
            ReportStyle oStyleSummaryEpoch = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 8);
            oStyleSummaryEpoch.StyleFont.Bold = false;
            oStyleSummaryEpoch.Border = ReportCellBorder.All;
            oStyleSummaryEpoch.NumberFormat = "0";
        }

        /// <summary>
        /// Stores every callback, then appends all report sections in order. It returns true only
        /// when the four measurement-book callbacks are non-null and no exception escapes a
        /// section. On false, the report keeps whatever sections were already added before the
        /// failure. Nothing is saved here; call SaveReport afterwards.
        /// </summary>
        public bool Export   (string sJobName, DateTime dtaJob, string sCrew,
                               string sGPSName, string sGPSSerial, string sNTRIPName, string sNTRIPLogin, string sMountPoint,short iCutOffAngle,
                               TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportTopoPointFunc, TExternal_ExportPoint pExportDatumPointFunc, TExternal_PointType pPointTypeFunc,
                               TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, 
                               TExternal_ExportMeasBookGPS pExportMeasBookGPSFunc, 
                               TExternal_ExportGetMeasBookGPSExtraData pExportMeasBookGPSExtraDataFunc, TExternal_GetPointMeasures pGetPointMeasuresFunc, 
                               TExternal_ExportMeasBookHIDE pExportMeasBookHIDEFunc, TExportLocalizationExternal pExportLocalizationExternal, TExportCoordinateSystemExternal pExportCoordinateSystemExternal,
                               TReportStakeoutCountExternal pReportStakeoutCount, TReportStakeoutDataExternal pReportStakeoutData,
                               TExportLocalizationMultiPointsCount pLocalizationMultiPointsCount, TExportLocalizationMultiPointsData pLocalizationMultiPointsData
                             )
        {
            bool bRet = false;
            m_pPointCount = pPointCountFunc;
            m_pExportTopoPoint = pExportTopoPointFunc;
            m_pExportDatumPoint = pExportDatumPointFunc;
            m_pointTypeProc = pPointTypeFunc;
            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookGPSFunc = pExportMeasBookGPSFunc;
            m_pExportMeasBookGPSExtraDataFunc = pExportMeasBookGPSExtraDataFunc;
            m_pGetPointMeasures = pGetPointMeasuresFunc;
            m_pExportMeasBookHIDEFunc = pExportMeasBookHIDEFunc;
            m_pExportLocalizationExternal = pExportLocalizationExternal;
            m_pExportCoordinateSystemExternal = pExportCoordinateSystemExternal;
            m_pLocalizationMultiPointsCount = pLocalizationMultiPointsCount;
            m_pLocalizationMultiPointsData = pLocalizationMultiPointsData;
            m_pReportStakeoutCount = pReportStakeoutCount;
            m_pReportStakeoutData = pReportStakeoutData;

            // If any of these four callbacks is null, nothing is written, no progress is reported
            // and false is returned.
            if ((m_pMeasBookCountFunc != null) && (m_pMeasBookTypeFunc != null) && (m_pExportMeasBookGPSFunc != null)
                && (m_pExportMeasBookGPSExtraDataFunc != null))
                {
                try
                    {
                    // The header calls the localization and coordinate-system callbacks without
                    // checking them. A null one throws into the catch below, and every later
                    // section is skipped.
                    WriteHeader(sJobName, dtaJob, sCrew, sGPSName, sGPSSerial, sNTRIPName, sNTRIPLogin, sMountPoint, iCutOffAngle);

                    // Must run before WriteMeasureGPS. It fills m_lstStakeData, and
                    // WriteMeasureGPS uses that list to leave staked and target points out of the
                    // plain point list.
                    WriteStakeoutControlPoint(sMountPoint);
                    WriteMeasureGPS(sMountPoint);

                    // Both hidden-point passes test the HIDE callback for each entry. When it is
                    // null, they add no section and do not fail.
                    WriteHiddenPointsDistDist();
                    WriteHiddenPointsDistOffset();

                    // The averaged-points section needs three more callbacks. If any of them is
                    // missing, the section is skipped and the export still succeeds.
                    if ((m_pPointCount != null) && (m_pExportTopoPoint != null) && (m_pGetPointMeasures != null))
                        {
                        WriteAvgPoints();
                        }

                    // The legend is appended last, after all data tables.
                    WriteLegend();
                    // Reached only when no section threw past its own catch. Most writers swallow
                    // their own exceptions, so true does not mean every row was written.
                    bRet = true;
                    }
                catch
                    {
                    // Nothing to do
                    }
                finally
                    {
                    // Runs after success and after a swallowed failure, so once the callback check
                    // passes, the progress bar always ends at 100.
                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);
                    }
            }

            return (bRet);
        }

        private string CenterString(string text, int fixedWidth)
        {
            // Pads both sides so the text sits in the middle, with any odd space going to the
            // right. For "ab" at width 6: (6-2)/2+2 = 4 gives "  ab", and PadRight(6) gives "  ab
            // ". Text longer than fixedWidth is returned unchanged, because both pads ask for less
            // than its length. The text must not be null.
            return (text.PadLeft((fixedWidth - text.Length) / 2 + text.Length).PadRight(fixedWidth));
        }


        /// <summary>
        /// Writes header sections 1, 2 and 3 in that order. Each helper starts its lines with
        /// AddRow, so they simply continue the report.
        /// </summary>
        private void WriteHeader(string sJobName, DateTime dtaJob, string sCrew,
                                string sGPSName, string sGPSSerial, string sNTRIPName, string sNTRIPLogin, string sMountPoint, short iCutOffAngle)
        {
            WriteHeader_InfoGPS(sGPSName, sGPSSerial, sNTRIPName, sNTRIPLogin, sMountPoint);
            WriteHeader_InfoCoordSystem(iCutOffAngle);
            WriteHeader_InfoJob(dtaJob, sCrew);
        }

        /// <summary>
        /// Writes section 1, the receiver and correction-stream data, as full-width single cells
        /// 200 wide. As used throughout, AddRow(true) opens a row that the following AddCell calls
        /// fill, so two AddRow calls in a row leave a blank line, as happens after the serial
        /// number.
        /// </summary>
        private void WriteHeader_InfoGPS(string sGPSName, string sGPSSerial, string sNTRIPName, string sNTRIPLogin, string sMountPoint)
            {
            ReportStyle oStyleHeader = m_Report.Data.Styles[0];
            ReportStyle oStyleData = m_Report.Data.Styles[1];

            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "1. DANE ODBIORNIKA RUCHOMEGO", oStyleHeader, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Producent i model odbiornika: " + sGPSName, oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Numer seryjny odbiornika:" + sGPSSerial, oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Wykorzystywanie systemu: " + sNTRIPName, oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Nazwa uzytkownika dostepowego do Systemu: " + sNTRIPLogin, oStyleData, 200);
            m_Report.AddRow(true);
            // The correction type and raw-observation lines are fixed text and do not come from
            // any argument.
            m_Report.AddCell(ReportCellDataType.String, "Typ wykorzystanych poprawek: RTN", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Zapis surowych obserwacji: NIE", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Wykorzystany strumien poprawek systemu: " + sMountPoint, oStyleData, 200);
            // This trailing AddRow opens a row that the next section leaves empty, which separates
            // section 1 from section 2.
            m_Report.AddRow(true);

            }
        /// <summary>
        /// Maps a projection code to the display name printed in section 2.1. Comparison is exact
        /// and case-sensitive, and unknown codes come back unchanged. For example, "TM" gives
        /// "Poprzeczne Merkatora", while "tm" or "XYZ" is returned as given.
        /// </summary>
        private string GetProjectionType(string sPrj){
            if (sPrj == "TM"){return "Poprzeczne Merkatora";}
            else if (sPrj == "OM"){return "Ukośne Mercator";}
            else if (sPrj == "OS"){return "Ukośne Stereo";}
            else if (sPrj == "LAMBERT_2SP"){return "Lambert 2SP";}
            else if (sPrj == "LAMBERT_1SP"){return "Lambert 1SP";}
            else if (sPrj == "LAMBERT_2SP_BELGIUM"){return "Belgium Grid";}
            else if (sPrj == "SPAIN_IGN_GRID"){return "Spain IGN Grid";}
            else if (sPrj == "SPAINB_IGN_GRID"){return "Baleares IGN Grid";}
            else if (sPrj == "UK_OSTN02"){return "UK Grid OSTN02";}
            else if (sPrj == "BH_AINALABD"){return "Bahrain Ain Al Abd";}
            else if (sPrj == "IRELAND_GRID"){return "Ireland Grid";}
            else if (sPrj == "FRANCE_GRID"){return "France Grid";}
            return sPrj;
        }

        /// <summary>
        /// Writes section 2, the measurement settings. It fetches localization and
        /// coordinate-system data from two callbacks and prints the ellipsoid, geoid and WGS84
        /// lines. It then adds subsection 2.1, either a two-point transformation table or
        /// projection parameters, depending on the localization type.
        /// </summary>
        private void WriteHeader_InfoCoordSystem(short iCutOffAngle)
        {
            ReportStyle oStyleHeader = m_Report.Data.Styles[0];
            ReportStyle oStyleData = m_Report.Data.Styles[1];
            ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
            ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
            ReportStyle oStyleTitleMeas = m_Report.Data.Styles[6];

            int iLocType;
            int iLoc2PointsCount;
            string sLocName;
            string sLocTransType;
            string sLocElevType;
            string sLocRms;
            string sLocGeoidFile;

            string sCrdSysName = "";
            string sCrdSysOpDesc = "";
            string sCrdSysDatumName = "";
            string sCrdSysTrfName = "";
            string sCrdSysGridType = "";
            string sCrdSysTypeProj = "";

            double dWGS84DeltaX = 0;
            double dWGS84DeltaY = 0;
            double dWGS84DeltaZ = 0;
            double dWGS84RotX = 0;
            double dWGS84RotY = 0;
            double dWGS84RotZ = 0;
            double dWGS84Scale = 0;

            double dCrdSysA1Factor = 0;
            double dCrdSysA2Factor = 0;
            double dCrdSysTrueOrigin = 0;
            double dCrdSysMeridian = 0;
            double dCrdSysFalseEasting = 0;
            double dCrdSysFalseNorthing = 0;
            double dCrdSysScaleFactor = 0;
            double dCrdSysStd1 = 0;
            double dCrdSysStd2 = 0;
            double dCrdSysFalseElevation = 0;
            double dCrdSysCentralParallel = 0;
            double dCrdSysStdVertical = 0;

            int iCoordSysDim;

            // Called without a null check, as is the coordinate-system callback below. A null
            // delegate throws out of the whole header into Export's catch, leaving only section 1
            // in the report.
            m_pExportLocalizationExternal(out iLocType, out iLoc2PointsCount, out sLocName, out sLocTransType,
                                          out sLocElevType, out sLocRms, out sLocGeoidFile);

            m_pExportCoordinateSystemExternal(out sCrdSysName, out sCrdSysOpDesc,
                                                out dWGS84DeltaX, out dWGS84DeltaY, out dWGS84DeltaZ, out dWGS84RotX, out dWGS84RotY, out dWGS84RotZ, out dWGS84Scale,
                                                out sCrdSysDatumName, out dCrdSysA1Factor, out dCrdSysA2Factor,
                                                out sCrdSysTrfName, out sCrdSysGridType, out sCrdSysTypeProj,
                                                out dCrdSysTrueOrigin, out dCrdSysMeridian, out dCrdSysFalseEasting, out dCrdSysFalseNorthing, out dCrdSysScaleFactor,
                                                out dCrdSysStd1, out dCrdSysStd2, out iCoordSysDim,
                                                out dCrdSysFalseElevation, out dCrdSysCentralParallel, out dCrdSysStdVertical);

            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "2. USTAWIENIA POMIARU", oStyleHeader, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Uklad wspólrzednych: " + sCrdSysName, oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Model elipsoidy: " + sCrdSysDatumName, oStyleData, 200);
            m_Report.AddRow(true);
            // Printed with six decimals using the shared Common.nfs.nfi format provider rather
            // than the device culture, like every number in this class.
            m_Report.AddCell(ReportCellDataType.String, "Pólos elipsoidy: " + dCrdSysA1Factor.ToString("F6", Common.nfs.nfi), oStyleData, 200);
            m_Report.AddRow(true);
            // The flattening line is fixed text and is not derived from any callback value.
            m_Report.AddCell(ReportCellDataType.String, "Splaszczenie elipsoidy: 0.003353", oStyleData, 200);
            // With a geoid file path, the model line shows the name without its extension and the
            // file line shows the full name. For example, /g/model.gsb gives "model" and
            // "model.gsb". An empty path prints both labels with nothing after them. A null path
            // throws.
            if (sLocGeoidFile.Length > 0)
                {
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Model geoidy: " + Path.GetFileNameWithoutExtension(sLocGeoidFile), oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Nazwa pliku: " + Path.GetFileName(sLocGeoidFile), oStyleData, 200);
                }
            else
                {
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Model geoidy:", oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Nazwa pliku:", oStyleData, 200);
                }
            m_Report.AddRow(true);
            // These two WGS84 lines are fixed text.
            m_Report.AddCell(ReportCellDataType.String, "Uklad odniesienia: WGS84", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Uklad wspólrzednych: WGS84", oStyleData, 200);
            m_Report.AddRow(true);
            // Only LOC_2POINTS and LOC_PROJ add a subsection. Any other localization type ends the
            // section after the WGS84 lines.
            if (iLocType == (int)TLocalizationMethod.LOC_2POINTS)
                {
                double dLoc2PointsScaleFactor;
                int iCount;
                // Compute number of normal points in the localization
                iCount = m_pLocalizationMultiPointsCount(out dLoc2PointsScaleFactor);

                // The transformation subsection prints the localization name and type, a fixed
                // height-type line, and the scale factor returned by the count callback.
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "2.1 Transfomracja", oStyleHeader, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Nazwa: " + sLocName, oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Typ: " + sLocTransType, oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Rodzaj wysokoœci: ortometryczne", oStyleData, 200);
                m_Report.AddRow(true);
                // The scale is printed with nine decimals, so 1.0000123456 shows as 1.000012346.
                m_Report.AddCell(ReportCellDataType.String, "Skala: " + dLoc2PointsScaleFactor.ToString("F9", Common.nfs.nfi), oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddRow(true);
                // The point table, with its label row, title row and data rows, appears only when
                // the count callback reports at least one point.
                if (iCount > 0)
                    {
                    // The label row places "Punkt pierwotny" over the first point group, "Punkt
                    // wtórny" over the second, and "Odchy³ki" over the deltas, using empty spacer
                    // cells.
                    m_Report.AddRow(true);

                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
                    m_Report.AddCell(ReportCellDataType.String, "Punkt pierwotny", oStyleHeader, 25);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
                    m_Report.AddCell(ReportCellDataType.String, "Punkt wtórny", oStyleHeader, 25);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 0);
                    m_Report.AddCell(ReportCellDataType.String, "Odchy³ki", oStyleHeader, 25);

                    m_Report.AddRow(true);

                    // Titles for the 2 points parameters table
                    m_Report.AddCell(ReportCellDataType.String, "Nazwa", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);
                    // First group titles: the ECEF-style local position of the point, written as
                    // X, Y and Z.
                    m_Report.AddCell(ReportCellDataType.String, "X", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "Y", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "Z", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    // A borderless spacer cell separates the two point groups in both the title
                    // row and the data rows.
                    m_Report.AddCell(ReportCellDataType.String, "  ", oStyleData, 25, 0, 0, ReportCellBorder.None);
                    m_Report.AddCell(ReportCellDataType.String, "Nazwa", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);

                    // Information about the projection points
                    if (m_bOrderXY)
                        {
                        m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                        }
                    else
                        {
                        m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                        }
                    // The second group ends with the elevation, followed by two delta columns, ΔD
                    // and ΔH.
                    m_Report.AddCell(ReportCellDataType.String, m_sElevName, oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);

                    m_Report.AddCell(ReportCellDataType.String, "ΔD", oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "ΔH", oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);

                    // Opens the first data row. Each written point closes its row with another
                    // AddRow.
                    m_Report.AddRow(true);

                    // For each one, the transformation/localization 2 points parameters
                    bool isPoint1;
                    bool isPoint2;
                    double deltaPlanimetric;
                    double deltaHeight;
                    TGPSPositionECEF gpsPositionLocal;
                    GPSPosition gpsPositionWGS84;
                    XYZPoint pointProj;
                    string sEcef1;
                    string sEcef2;

                    // Each index is passed to the data callback. When it returns false, that index
                    // adds nothing.
                    for (int i = 0; i < iCount; i++)
                        {
                        if (m_pLocalizationMultiPointsData(i, out sEcef1, out gpsPositionLocal, out gpsPositionWGS84, out sEcef2, out pointProj,
                                                            out deltaPlanimetric, out deltaHeight, out isPoint1, out isPoint2))
                            {
                            // A row is written only when isPoint1 or isPoint2 is set. Points with
                            // neither flag are skipped entirely.
                            if (isPoint1 || isPoint2)
                                {
                                // Names longer than 16 characters are cut to their first 16 to fit
                                // the 25-wide cell. A 20-character name keeps only its first 16.
                                // The same rule applies to the second name and to every name cell
                                // elsewhere in this class.
                                if (sEcef1.Length > 16)
                                    m_Report.AddCell(ReportCellDataType.String, sEcef1.Substring(0, 16), oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                                else
                                    m_Report.AddCell(ReportCellDataType.String, sEcef1, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                                // Local position components, each with three decimals, under the
                                // X, Y and Z titles.
                                m_Report.AddCell(ReportCellDataType.Number, gpsPositionLocal.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                m_Report.AddCell(ReportCellDataType.Number, gpsPositionLocal.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                m_Report.AddCell(ReportCellDataType.Number, gpsPositionLocal.Z.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                m_Report.AddCell(ReportCellDataType.String, "  ", oStyleData, 25, 0, 0, ReportCellBorder.None);
                                if (sEcef2.Length > 16)
                                    m_Report.AddCell(ReportCellDataType.String, sEcef2.Substring(0, 16), oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                                else
                                    m_Report.AddCell(ReportCellDataType.String, sEcef2, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                                // Projected coordinates follow the same east/north order as the
                                // titles above them.
                                if (m_bOrderXY)
                                    {
                                    m_Report.AddCell(ReportCellDataType.Number, pointProj.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                    m_Report.AddCell(ReportCellDataType.Number, pointProj.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                    }
                                else
                                    {
                                    m_Report.AddCell(ReportCellDataType.Number, pointProj.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                    m_Report.AddCell(ReportCellDataType.Number, pointProj.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                    }
                                // Z is read through Value, so the callback must supply an
                                // elevation. Otherwise Value throws, and the header ends in
                                // Export's catch.
                                m_Report.AddCell(ReportCellDataType.Number, pointProj.Z.Value.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                                // Deltas parameters
                                if (isPoint1)
                                    m_Report.AddCell(ReportCellDataType.Number, deltaPlanimetric.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                                else
                                    m_Report.AddCell(ReportCellDataType.String, new string(' ', 9), oStyleNameOrigWith, 14, 0, 0, ReportCellBorder.All);
                                // ΔH follows the same rule with isPoint2, so the column count is
                                // the same on every row.
                                if (isPoint2)
                                    m_Report.AddCell(ReportCellDataType.Number, deltaHeight.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                                else
                                    m_Report.AddCell(ReportCellDataType.String, new string(' ', 9), oStyleNameOrigWith, 14, 0, 0, ReportCellBorder.All);

                                // Closes this point's row, so the next point starts on a new line.
                                m_Report.AddRow(true);
                                }
                            }
                        }
                    }
                }
            else if (iLocType == (int)TLocalizationMethod.LOC_PROJ)
                {
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "2.1 Odwzorowanie", oStyleHeader, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Nazwa odwzorowania: " + sCrdSysName, oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Typ: " + GetProjectionType(sCrdSysTypeProj), oStyleData, 200);
                m_Report.AddRow(true);
                // The false easting is printed under the "Y" label and the false northing under
                // the "X" label, each with six decimals.
                m_Report.AddCell(ReportCellDataType.String, "Y punktu glównego: " + dCrdSysFalseEasting.ToString("F6", Common.nfs.nfi), oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "X punktu glównego: " + dCrdSysFalseNorthing.ToString("F6", Common.nfs.nfi), oStyleData, 200);
                m_Report.AddRow(true);
                // Angles are converted to DMS text by Maths.LatLongToString with the extra
                // arguments 0, true, true, which apply to both angle lines.
                m_Report.AddCell(ReportCellDataType.String, "Dlug. p.glównego: " + Maths.LatLongToString(dCrdSysMeridian, AngleType.atDegreeDMS, 0, true, true), oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Szer. p. glównego: " + Maths.LatLongToString(dCrdSysTrueOrigin, AngleType.atDegreeDMS, 0, true, true), oStyleData, 200);
                m_Report.AddRow(true);
                // The zone width and the RTK interval lines are fixed text, not values from the
                // coordinate system.
                m_Report.AddCell(ReportCellDataType.String, "Szerokosc strefy: 2°58'12\"", oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Skala: " + dCrdSysScaleFactor.ToString("F6", Common.nfs.nfi), oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Interwal obserwacji RTK: 1 sek.", oStyleData, 200);
                m_Report.AddRow(true);
                // A short converted to text followed by a degree sign, so 10 gives "10°".
                m_Report.AddCell(ReportCellDataType.String, "Kat obciecia horyzontu: " + iCutOffAngle.ToString() + '°', oStyleData, 200);
                }
            }

        /// <summary>
        /// Writes section 3 after two blank lines. The place label has nothing after it, and the
        /// crew text follows the contractor label. dtaJob is accepted here, but no line in this
        /// method prints it.
        /// </summary>
        private void WriteHeader_InfoJob(DateTime dtaJob, string sCrew)
            {
            ReportStyle oStyleHeader = m_Report.Data.Styles[0];
            ReportStyle oStyleData = m_Report.Data.Styles[1];
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "3. POMIARY SYTUACYJNO-WYSOKOSCIOWE", oStyleHeader, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Miejsce:", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Wykonawca: " + sCrew, oStyleData, 200);
            }

        /// <summary>
        /// Appends the legend that explains the table abbreviations. Its RMS lines say millimetres,
        /// which matches the multiplication by 1000 done by the row writers.
        /// </summary>
        private void WriteLegend()
        {
            ReportStyle oStyleHeader = m_Report.Data.Styles[0];
            ReportStyle oStyleData = m_Report.Data.Styles[1];
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "Objasnienia skrótów:", oStyleHeader, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "k - punkt kontrolny pomierzony za pomoca pomiarów GNSS", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "* - punkt usredniony", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "t - czas rozpoczecia pomiaru punktu", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "n - typ rozwiazania nieoznaczonosci:  Fixed/DGNSS/Nawig.", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "dXbaza, dYbaza, dZbaza - przyrosty wspólrzednych kartezjanskich w ukladzie WGS84", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "x, y - wspólrzedne w lokalnym ukladzie wspólrzednych", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "h - wysokosc normalna lub elipsoidalna", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "e - liczba epok/czas pomiaru na punkcie", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "sat - liczba sledzonych satelitów, na podstawie których zostala wyznaczona pozycja", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "PDOP - parametr rozmieszczenia geometrycznego satelitów", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "RMS2D - (Root Mean Square) odchylenie standardowe wspólrzednych plaskich 1s (poziom ufnosci 68%) w milimetrach", oStyleData, 200);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "RMS1D - (Root Mean Square) odchylenie standardowe wspólrzednych wysokościowych 1s (poziom ufnosci 68%) w milimetrach", oStyleData, 200);
            m_Report.AddRow(true);
        }

        /// <summary>
        /// Writes the control and stakeout table in two phases. First it copies stakeout records
        /// into m_lstStakeData. Then it walks the measurement book from the last entry to the
        /// first. It writes a row pair for each GPS record named like a stake point, and copies
        /// quality data into the shared entry for each record named like a target point.
        /// </summary>
        private void WriteStakeoutControlPoint(string sMountPoint)
        {
            // The same value is used in WriteMeasureGPS. Both passes must select the same GPS
            // entries.
            const int MEASBOOK_GPS = 302;
            int idx;
            int msrType;
            string sTargetPoint;
            string sMeasuredPoint;
            XYZPoint targetPos;
            XYZPoint measuredPos;
            TStakeoutData stakeData;

            // Phase one runs outside the try block. A null stakeout callback therefore throws up
            // to Export, and the remaining sections are not written.
            m_pReportStakeoutCount(out idx);
            for (int i = 0; i < idx; i++)
                {
                if (m_pReportStakeoutData(i, out msrType, out sTargetPoint, out sMeasuredPoint, out targetPos, out measuredPos))
                    {
                    // Only records whose measurement type is 0 are kept. Indices for which the
                    // callback returns false are skipped.
                    if (msrType == 0)
                        {
                        stakeData = new TStakeoutData();
                        stakeData.TargetPoint = sTargetPoint;
                        stakeData.StakePoint = sMeasuredPoint;
                        stakeData.TargetPos = targetPos;
                        stakeData.StakePos = measuredPos;
                        m_lstStakeData.Add(stakeData);
                        }
                    }
                }

            // Phase two's exceptions are swallowed here. A failure part way through leaves the
            // rows written so far and lets Export continue with the next section.
            try
                {
                uint idPoint;
                string sName;
                string sPoint;
                string sCode;
                string sAntenna;
                string sStation;
                XYZPoint bpBasePos;
                GPSPosition bpBaseLLH;
                XYZPoint rpPointPos;
                GPSPosition rpPointLLH;
                double dHTarget;
                double dHant;
                double dQuaHandle;
                double dQuaVandle;
                double dPDOP;
                double dHDOP;
                double dGeoidHeight;
                double dGeoidAmend;
                short iQuality;
                string sSystemECEF;
                double dLat;
                double dLong;
                double dElevation;
                double dLatMeas;
                double dLongMeas;
                double dElevationMeas;
                int iSatGPS;
                int iSatGLONASS;
                int iObsMeas;
                int iObsUsed;
                int iObsRejected;
                int iNumEpochs;
                bool isRef;
                bool isDup;
                DateTime dtaStart;
                DateTime dtaMeasure;
                DateTime dtaEnd;
                float fQuality;
                float fQualHandle;
                float fQualVandle;
                int iChannel;
                string sGPSCode;
                string sGPSInfo;
                string sGPSExtra;

                // Station tracking is local to this pass. With an empty station and channel -1 as
                // starting values, the first written record normally gets a station block, unless
                // that record itself has an empty station and channel -1.
                string sLastStation = "";
                int iOldChannel = -1;

                int iCount = m_pMeasBookCountFunc();
                int iMeasType;
                uint iMsrTime;
                TStakeoutData currentStakeData;
                int iProgress = 0;
                // Walks from the highest index down. iProgress counts entries visited, so the
                // percentage grows as i falls. An empty book skips the loop, so there is no
                // division by a zero count.
                for (int i = iCount - 1; i >= 0; i--)
                    {
                    iProgress++;
                    // Progress is reported only when i is a multiple of 10. With 25 entries: at
                    // i=20 iProgress is 5, giving 20%; at i=10 it is 15, giving 60%; at i=0 it is
                    // 25, giving 100%.
                    if (((i % 10) == 0) && (OnSetProgressBar != null))
                        {
                        OnSetProgressBar((int)(100.0 * (iProgress) / iCount));
                        }
                    m_pMeasBookTypeFunc(i, out iMeasType, out var id, out iMsrTime);
                    if (iMeasType == MEASBOOK_GPS)
                        {
                        m_pExportMeasBookGPSFunc(i, out idPoint, out sName, out sPoint, out sCode, out sAntenna, out sStation,
                                         out bpBasePos, out bpBaseLLH, out rpPointPos, out rpPointLLH,
                                         out dHTarget, out dHant, out dQuaHandle, out dQuaVandle, out dPDOP, out dHDOP,
                                         out dGeoidHeight, out dGeoidAmend, out iQuality, out sSystemECEF,
                                         out dLat, out dLong, out dElevation, out dLatMeas, out dLongMeas, out dElevationMeas,
                                         out iSatGPS, out iSatGLONASS, out iObsMeas, out iObsUsed, out iObsRejected, out iNumEpochs,
                                         out isRef, out isDup, out dtaStart, out dtaMeasure, out dtaEnd,
                                         out fQuality, out fQualHandle, out fQualVandle);

                        MathsTopo.LLH2ECEF(bpBaseLLH);
                        MathsTopo.LLH2ECEF(rpPointLLH);

                        // Non-duplicate records named like a stake point produce a row pair.
                        // IsStakedPoint hands back the list entry, so the pair shows the target
                        // data gathered so far.
                        if ((!isDup) && IsStakedPoint(sName, out currentStakeData))
                        {
                            // Get extra data: RTCM stations, and amend type
                            m_pExportMeasBookGPSExtraDataFunc(i, out idPoint, out iChannel, out sGPSCode, out sGPSInfo, out sGPSExtra);

                            // A new station block, with its column titles, is written whenever the
                            // channel or the station name differs from the previous written
                            // record. For example, records on S1 channel 1, S1 channel 1, then S2
                            // channel 1 get blocks before the first and third rows.
                            if ((iChannel != iOldChannel) || (sStation != sLastStation))
                            {
                                // bStakeHeader true adds the caption for control and staked
                                // points, plus three delta title columns, matching the extra cells
                                // WriteMeasureRowGPS writes when stakeData is given.
                                WriteStation(sStation, dtaMeasure, bpBasePos.X, bpBasePos.Y, bpBasePos.Z.Value, sMountPoint, true);
                                sLastStation = sStation;
                                iOldChannel = iChannel;
                            }

                            // Base deltas are rover minus base for each component. For example,
                            // rover X 5000.250 with base X 4000.000 gives 1000.250. Both Z values
                            // must be present, because Value throws otherwise.
                            WriteMeasureRowGPS(sName, dtaMeasure, iQuality,
                                dHant, rpPointPos.X - bpBasePos.X, rpPointPos.Y - bpBasePos.Y, rpPointPos.Z.Value - bpBasePos.Z.Value,
                                rpPointPos.X, rpPointPos.Y, rpPointPos.Z.Value,
                                iNumEpochs, iSatGPS + iSatGLONASS, dPDOP, dQuaVandle, dQuaHandle,
                                dHant, sCode, true, currentStakeData);
                        }
                        else if (IsStakedTargetPoint(sName, out currentStakeData))
                        {
                            // Reached for any GPS record that names a target point and did not
                            // take the branch above, duplicates included. Because rows are written
                            // as the loop moves from high to low indices, a stake row reflects
                            // only target records at higher indices than its own record. A later
                            // match at a lower index overwrites these fields.
                            currentStakeData.ValidMeasure = true;
                            currentStakeData.OriginalDateTime = dtaMeasure;
                            currentStakeData.HRMS = dQuaHandle;
                            currentStakeData.VRMS = dQuaVandle;
                            currentStakeData.Hant = dHant;
                            // When the base LLH is not valid, base deltas are zeroed and flagged,
                            // and the target row then leaves those three cells blank.
                            if (bpBaseLLH.ValidPosition())
                            {
                                currentStakeData.ValidBasePos = true;
                                currentStakeData.BaseX = rpPointPos.X - bpBasePos.X;
                                currentStakeData.BaseY = rpPointPos.Y - bpBasePos.Y;
                                currentStakeData.BaseZ = rpPointPos.Z.Value - bpBasePos.Z.Value;
                            }
                            else
                            {
                                currentStakeData.ValidBasePos = false;
                                currentStakeData.BaseX = 0;
                                currentStakeData.BaseY = 0;
                                currentStakeData.BaseZ = 0;
                            }
                            currentStakeData.E = iNumEpochs;
                            currentStakeData.PDOP = dPDOP;
                            // The satellite total is GPS plus GLONASS, matching the sat column of
                            // the stake row itself.
                            currentStakeData.Sat = iSatGPS + iSatGLONASS;
                        }
                    }
                    }
                }
            catch
                {
                // Nothing to do
                }
            }
        /// <summary>
        /// Linear search over the stake list by target name with ordinal string equality. The first
        /// match wins, so a repeated target name always resolves to its earliest entry. On a miss
        /// it returns false with a fresh empty entry, not null, so callers must check the result
        /// before using the entry.
        /// </summary>
        private bool IsStakedTargetPoint(string sPoint, out TStakeoutData stakeData)
        {
            bool bRet = false;
            stakeData = new TStakeoutData();
            foreach (TStakeoutData stake in m_lstStakeData)
            {
                if (stake.TargetPoint == sPoint)
                {
                    stakeData = stake;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Same search as IsStakedTargetPoint but on the stake point name. The first entry added
        /// wins when names repeat, and a miss yields false with a new empty entry.
        /// </summary>
        private bool IsStakedPoint(string sPoint, out TStakeoutData stakeData)
        {
            bool bRet = false;
            stakeData = new TStakeoutData();
            foreach (TStakeoutData stake in m_lstStakeData)
            {
                if (stake.StakePoint == sPoint)
                {
                    stakeData = stake;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Writes the ordinary point list. It walks the measurement book from the last entry to the
        /// first, writes a station block when the station or channel changes, and writes one row
        /// per non-duplicate GPS record not already covered by the stakeout table.
        /// </summary>
        private void WriteMeasureGPS(string sMountPoint)
        {
            const int MEASBOOK_GPS = 302;
            try
                {
                uint idPoint;
                string sName;
                string sPoint;
                string sCode;
                string sAntenna;
                string sStation;
                XYZPoint bpBasePos;
                GPSPosition bpBaseLLH;
                XYZPoint rpPointPos;
                GPSPosition rpPointLLH;
                double dHTarget;
                double dHant;
                double dQuaHandle;
                double dQuaVandle;
                double dPDOP;
                double dHDOP;
                double dGeoidHeight;
                double dGeoidAmend;
                short iQuality;
                string sSystemECEF;
                double dLat;
                double dLong;
                double dElevation;
                double dLatMeas;
                double dLongMeas;
                double dElevationMeas;
                int iSatGPS;
                int iSatGLONASS;
                int iObsMeas;
                int iObsUsed;
                int iObsRejected;
                int iNumEpochs;
                bool isRef;
                bool isDup;
                DateTime dtaStart;
                DateTime dtaMeasure;
                DateTime dtaEnd;
                float fQuality;
                float fQualHandle;
                float fQualVandle;
                int iChannel;
                string sGPSCode;
                string sGPSInfo;
                string sGPSExtra;
                TStakeoutData stakeData;

                string sLastStation = "";
                int iOldChannel = -1;

                int iCount = m_pMeasBookCountFunc();
                int iMeasType;
                uint iMsrTime;

                int iProgress = 0;
                for (int i = iCount - 1; i >= 0; i--)
                    {
                    iProgress++;
                    // Same progress scheme as the stakeout pass: a report on every index divisible
                    // by 10, reaching 100% at index 0.
                    if (((i % 10) == 0) && (OnSetProgressBar != null))
                        {
                        OnSetProgressBar((int)(100.0 * (iProgress) / iCount));
                        }
                    m_pMeasBookTypeFunc(i, out iMeasType, out var id, out iMsrTime);
                    if (iMeasType == MEASBOOK_GPS)
                        {
                        m_pExportMeasBookGPSFunc(i, out idPoint, out sName, out sPoint, out sCode, out sAntenna, out sStation,
                                         out bpBasePos, out bpBaseLLH, out rpPointPos, out rpPointLLH,
                                         out dHTarget, out dHant, out dQuaHandle, out dQuaVandle, out dPDOP, out dHDOP,
                                         out dGeoidHeight, out dGeoidAmend, out iQuality, out sSystemECEF,
                                         out dLat, out dLong, out dElevation, out dLatMeas, out dLongMeas, out dElevationMeas,
                                         out iSatGPS, out iSatGLONASS, out iObsMeas, out iObsUsed, out iObsRejected, out iNumEpochs,
                                         out isRef, out isDup, out dtaStart, out dtaMeasure, out dtaEnd,
                                         out fQuality, out fQualHandle, out fQualVandle);

                        // Names matching either a target or a stake name are left out here, since
                        // the stakeout table already shows them. The stakeData these searches
                        // return is not used.
                        if ((!isDup) && (!IsStakedTargetPoint(sName,out stakeData)) && (!IsStakedPoint(sName, out stakeData)))
                        {
                            // Get extra data: RTCM stations, and amend type
                            m_pExportMeasBookGPSExtraDataFunc(i, out idPoint, out iChannel, out sGPSCode, out sGPSInfo, out sGPSExtra);
                            MathsTopo.LLH2ECEF(bpBaseLLH);
                            MathsTopo.LLH2ECEF(rpPointLLH);

                            // Tracking starts fresh in this pass, so the first plain row gets its
                            // own station block even when the stakeout pass ended on the same
                            // station.
                            if ((iChannel != iOldChannel) || (sStation != sLastStation))
                            {
                                // bStakeHeader false gives the caption for measured points and no
                                // delta columns, matching a row written with null stakeData.
                                WriteStation(sStation, dtaMeasure, bpBasePos.X, bpBasePos.Y, bpBasePos.Z.Value, sMountPoint, false);
                                sLastStation = sStation;
                                iOldChannel = iChannel;
                            }

                            // Null stakeData makes WriteMeasureRowGPS write a single row of 15
                            // cells, without the target row or the delta cells.
                            WriteMeasureRowGPS(sName, dtaMeasure, iQuality, dHant,
                                rpPointPos.X - bpBasePos.X, rpPointPos.Y - bpBasePos.Y, rpPointPos.Z.Value - bpBasePos.Z.Value,
                                rpPointPos.X, rpPointPos.Y, rpPointPos.Z.Value,
                                iNumEpochs, iSatGPS + iSatGLONASS, dPDOP, dQuaVandle, dQuaHandle,
                                dHant, sCode, false, null);
                        }
                    }
                    }
                }
            catch
                {
                // Nothing to do
                }
            }

        /// <summary>
        /// Writes a station block: the station name, its coordinates from the record's base
        /// position, the mount point, a caption cell positioned after spacer cells 114 wide, and
        /// the column title row. In stake mode the title row has 18 columns; otherwise it has 15.
        /// WriteMeasureRowGPS must write the same number of cells in the same order.
        /// </summary>
        private void WriteStation(string sStationName, DateTime dtaMeas, double X, double Y, double Z, string sMountpoint, bool bStakeHeader)
            {
            try
                {
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];
                ReportStyle oStyleTitleMeas = m_Report.Data.Styles[6];

                m_Report.AddRow(true);
                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Stacja referencyjna: " + sStationName, oStyleData, 200);
                m_Report.AddRow(true);
                // The coordinate line follows the east/north order. With names E and N and
                // m_bOrderXY true it reads "...: E=<X> N=<Y> H=<Z>", each value with three
                // decimals. With false, N and Y come first.
                if (m_bOrderXY)
                    {
                    m_Report.AddCell(ReportCellDataType.String, "Wspólrzedne stacji z RTCM: " + m_sEastName + "=" + X.ToString("F3", Common.nfs.nfi) + " " +
                                                                m_sNorthName + "=" + Y.ToString("F3", Common.nfs.nfi) + " H=" + Z.ToString("F3", Common.nfs.nfi),
                                     oStyleData, 200);
                    }
                else
                    {
                    m_Report.AddCell(ReportCellDataType.String, "Wspólrzedne stacji z RTCM: " + m_sNorthName + "=" + Y.ToString("F3", Common.nfs.nfi) + " " +
                                                                m_sEastName + "=" + X.ToString("F3", Common.nfs.nfi) + " H=" + Z.ToString("F3", Common.nfs.nfi),
                                     oStyleData, 200);
                    }
                m_Report.AddRow(true);
                // The mount point from Export is repeated in every station block.
                m_Report.AddCell(ReportCellDataType.String, "Wykorzystany strumieñ poprawek FIXED: " + sMountpoint, oStyleData, 200);
                m_Report.AddRow(true);
                m_Report.AddRow(true);

                // The spacer widths 25, 32, 9, 10, 19 and 19 push the caption past the time, type,
                // antenna and base-delta columns.
                if (bStakeHeader)
                {
                    // Header of points stake
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 32);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 9);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 10);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "Pomiar punktów kontrolnych/tyczonych", oStyleHeader, 70);
                }
                else
                {
                    // Header of measured points
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 32);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 9);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 10);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 19);
                    m_Report.AddCell(ReportCellDataType.String, "Pomiar punktów/pikiet", oStyleHeader, 70);
                }

                m_Report.AddRow(true);

                // Header point measured by rover
                m_Report.AddCell(ReportCellDataType.String, "k", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);
                // Title cells for the name (k), time (t), solution type (n) and antenna height
                // come first, in the same order as the row cells.
                m_Report.AddCell(ReportCellDataType.String, "t", oStyleTitleMeas, 32, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "n", oStyleTitleMeas, 10, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "Hant", oStyleTitleMeas, 9, 0, 0, ReportCellBorder.All);

                // Information about the base point
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.String, "d" + m_sEastName + " baza", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "d" + m_sNorthName + " baza", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.String, "d" + m_sNorthName + " baza", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "d" + m_sEastName + " baza", oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.String, "dZ baza", oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);

                // Information about the projection points
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.String, m_sElevName, oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);
                // Delta titles appear only in stake mode. They reuse the coordinate names with a
                // "d" prefix and follow the east/north order.
                if (bStakeHeader)
                {
                    if (m_bOrderXY)
                    {
                        m_Report.AddCell(ReportCellDataType.String, "d" + m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "d" + m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    }
                    else
                    {
                        m_Report.AddCell(ReportCellDataType.String, "d" + m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "d" + m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    }
                    m_Report.AddCell(ReportCellDataType.String, "d" + m_sElevName, oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);
                }
                // The five trailing quality titles come last in both modes: epochs, satellites,
                // PDOP, RMS2D and RMS1D.
                m_Report.AddCell(ReportCellDataType.String, "e", oStyleTitleMeas, 6, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "sat", oStyleTitleMeas, 6, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "PDOP", oStyleTitleMeas, 9, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "RMS2D", oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "RMS1D", oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                }
            catch
                {
                // Nothing to do
                }
            }

        /// <summary>
        /// Writes one data row, or two in stake mode. In stake mode it first writes the target row
        /// with the target's stored quality data, its coordinates and empty delta cells. It then
        /// writes the measured row with its own values and the deltas. The cell order must match
        /// the titles written by WriteStation. Any exception is swallowed, which can leave a
        /// partial row.
        /// </summary>
        private void WriteMeasureRowGPS(string sPointName, DateTime dtaMeas, int iQuality,
                              double dHant, double dX, double dY, double dZ,
                              double X, double Y, double Z,
                              int E, int Sat, double PDOP, double VRMS, double HRMS, double HAnt, string code,
                              bool bStakeoutReport, TStakeoutData stakeData)
            {
            try
                {
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];
                ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
                ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
                ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[7];
                ReportStyle oStyleTime = m_Report.Data.Styles[8];
                ReportStyle oStyleEpoch = m_Report.Data.Styles[9];

                // Stake mode needs both the flag and a non-null entry. Otherwise only the measured
                // row is written, without delta cells.
                if (bStakeoutReport && (stakeData!=null))
                    {
                    m_Report.AddRow(true);
                    if (stakeData.TargetPoint.Length > 16)
                        m_Report.AddCell(ReportCellDataType.String, stakeData.TargetPoint.Substring(0, 16), oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                    else
                        m_Report.AddCell(ReportCellDataType.String, stakeData.TargetPoint, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);

                    // Time, type, antenna and base-delta cells come from the stored target record
                    // only after a target GPS record has filled the entry. Otherwise six blank
                    // cells keep the columns aligned.
                    if (stakeData.ValidMeasure)
                    {
                        // ToLocalTime leaves a Local value unchanged and treats an Unspecified
                        // value as UTC. The result is date and time joined by a space, in
                        // yyyy-MM-dd and HH:mm:ss order.
                        string sDate = stakeData.OriginalDateTime.ToLocalTime().ToString("yyyy-MM-dd") + " " + stakeData.OriginalDateTime.ToLocalTime().ToString("HH:mm:ss");
                        m_Report.AddCell(ReportCellDataType.String, sDate, oStyleNameOrigWith, 32, 0, 0, ReportCellBorder.All);
                        // The type column is always the fixed text FIXED, here and on the measured
                        // row.
                        m_Report.AddCell(ReportCellDataType.String, "FIXED", oStyleNameOrigWith, 10, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, stakeData.Hant.ToString("F2", Common.nfs.nfi), oStyleNumberOrigWith, 9, 0, 0, ReportCellBorder.All);
                        // An invalid base position gives three empty cells instead of zero deltas.
                        if (stakeData.ValidBasePos)
                        {
                            if (m_bOrderXY)
                            {
                                m_Report.AddCell(ReportCellDataType.String, stakeData.BaseX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                m_Report.AddCell(ReportCellDataType.String, stakeData.BaseY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                            }
                            else
                            {
                                m_Report.AddCell(ReportCellDataType.String, stakeData.BaseY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                                m_Report.AddCell(ReportCellDataType.String, stakeData.BaseX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                            }
                            m_Report.AddCell(ReportCellDataType.String, stakeData.BaseZ.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                        }
                        else
                        {
                            m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                            m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                            m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                        }
                    }
                    else
                    {
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNameOrigWith, 32, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNameOrigWith, 10, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 9, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                    }

                    // The target's coordinates always come from the stakeout record, whether or
                    // not a GPS record for it was found.
                    if (m_bOrderXY)
                    {
                        m_Report.AddCell(ReportCellDataType.Number, stakeData.TargetPos.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.Number, stakeData.TargetPos.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    }
                    else
                    {
                        m_Report.AddCell(ReportCellDataType.Number, stakeData.TargetPos.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.Number, stakeData.TargetPos.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    }
                    // TargetPos.Z must have a value; otherwise Value throws and the rest of this
                    // row pair is lost.
                    m_Report.AddCell(ReportCellDataType.Number, stakeData.TargetPos.Z.Value.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                    // The target row leaves the three delta cells empty. The deltas appear on the
                    // measured row below it.
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                    if (stakeData.ValidMeasure)
                    {
                        m_Report.AddCell(ReportCellDataType.String, stakeData.E.ToString(), oStyleNumberOrigWith, 6, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, stakeData.Sat.ToString(), oStyleNumberOrigWith, 6, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, stakeData.PDOP.ToString("F1", Common.nfs.nfi), oStyleNumberOrigWith, 9, 0, 0, ReportCellBorder.All);
                        // RMS values are multiplied by 1000 and printed with one decimal. For
                        // example, 0.0123 shows as 12.3, and the legend labels this as
                        // millimetres.
                        m_Report.AddCell(ReportCellDataType.String, (stakeData.HRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, (stakeData.VRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                    }
                    else
                    {
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 6, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 6, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 9, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                    }
                }

                // Opens the measured row. In stake mode this is the second row of the pair;
                // otherwise it is the only row.
                m_Report.AddRow(true);
                if (sPointName.Length > 16)
                    m_Report.AddCell(ReportCellDataType.String, sPointName.Substring(0, 16), oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                else
                    m_Report.AddCell(ReportCellDataType.String, sPointName, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);

                string sDateMeasure = dtaMeas.ToLocalTime().ToString("yyyy-MM-dd") + " " + dtaMeas.ToLocalTime().ToString("HH:mm:ss");
                m_Report.AddCell(ReportCellDataType.String, sDateMeasure, oStyleNameOrigWith, 32, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, "FIXED", oStyleNameOrigWith, 10, 0, 0, ReportCellBorder.All);
                // The antenna height uses style 8 and two decimals, so 1.8 prints as 1.80.
                m_Report.AddCell(ReportCellDataType.Number, dHant.ToString("F2", Common.nfs.nfi), oStyleTime, 9, 0, 0, ReportCellBorder.All);

                // Base deltas follow the east/north order, with dX as the east value.
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.Number, dZ.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                // Rover coordinates follow the same east/north order as the titles.
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.Number, X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.Number, Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.Number, Z.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                // Deltas are target minus stake position from the stakeout record. For example,
                // target X 100.000 and stake X 99.985 give 0.015.
                if (bStakeoutReport && (stakeData != null))
                {
                    if (m_bOrderXY)
                    {
                        m_Report.AddCell(ReportCellDataType.Number, (stakeData.TargetPos.X - stakeData.StakePos.X).ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.Number, (stakeData.TargetPos.Y - stakeData.StakePos.Y).ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    }
                    else
                    {
                        m_Report.AddCell(ReportCellDataType.Number, (stakeData.TargetPos.Y - stakeData.StakePos.Y).ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        m_Report.AddCell(ReportCellDataType.Number, (stakeData.TargetPos.X - stakeData.StakePos.X).ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    }
                    m_Report.AddCell(ReportCellDataType.Number, (stakeData.TargetPos.Z.Value - stakeData.StakePos.Z.Value).ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                }
                // The counts use style 9 with no decimals. PDOP and RMS use style 7 with one
                // decimal, and RMS is scaled by 1000 as on the target row.
                m_Report.AddCell(ReportCellDataType.Number, E.ToString(), oStyleEpoch, 6, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, Sat.ToString(), oStyleEpoch, 6, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, PDOP.ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 9, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, (HRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, (VRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
                }
            catch
                {
                // Nothing to do
                }
            }

        /// <summary>
        /// Writes the hidden points located by two distances. It walks the measurement book from
        /// the last entry to the first, selects non-duplicate entries of this type, and writes a
        /// header before the first one only. With no such entries, the section is absent. RMS for
        /// each row comes from CalcRMS on the two reference points.
        /// </summary>
        private void WriteHiddenPointsDistDist()
        {
            const int MEASBOOK_DIST_DIST = 303;
            try
                {
                bool bFirstItem = true;
                string sPointName;
                string sPointA;
                string sPointB;
                XYZPoint pointProj;
                GPSPosition positionLLH;
                double dDistFromA;
                double dDistFromB;
                int iPosToLineAB;
                double dHRMS;
                double dVRMS;
                bool isRef;
                bool isDup;

                int iCount = m_pMeasBookCountFunc();
                int iMeasType;
                uint iMsrTime;
                for (int i = iCount - 1; i >= 0; i--)
                    {
                    m_pMeasBookTypeFunc(i, out iMeasType, out var id, out iMsrTime);
                    // The HIDE callback is tested for each entry, so when it is null this loop
                    // just walks the book without writing.
                    if ((iMeasType == MEASBOOK_DIST_DIST) && (m_pExportMeasBookHIDEFunc != null))
                        {
                        m_pExportMeasBookHIDEFunc(i, out sPointName, out pointProj, out positionLLH, out var iIDPointA, out var iIDPointB,
                                                  out sPointA, out sPointB, out iPosToLineAB,
                                                  out dDistFromA, out dDistFromB, out var dOffset, out var dHeight,
                                                  out var dtaMeas, out isRef, out isDup);
                        // Duplicates are skipped before the header check, so a book that holds
                        // only duplicates of this type gets no header.
                        if (!isDup)
                            {
                            // First item for this type?, show the header
                            if (bFirstItem)
                                {
                                // The flag is cleared before the header is written, so the header
                                // appears exactly once per pass.
                                bFirstItem = false;
                                WriteHiddenPointsDistDistHeader();
                                }

                            // Compute RMS
                            CalcRMS(iIDPointA, iIDPointB, out dHRMS, out dVRMS);

                            // Point Z must have a value; otherwise Value throws and the outer
                            // catch ends this pass.
                            WriteMeasureHiddenRowGPSDistDist(sPointName, dtaMeas,
                                                 sPointA, sPointB, dDistFromA, dDistFromB, iPosToLineAB,
                                                 pointProj.X, pointProj.Y, pointProj.Z.Value, dHRMS, dVRMS);
                            }
                        }
                    }
                }
            catch
                {
                }
            }

        /// <summary>
        /// Writes a blank line, a caption row after spacer cells 107 wide, and the 12 column
        /// titles. WriteMeasureHiddenRowGPSDistDist writes the same cells in the same order.
        /// </summary>
        private void WriteHiddenPointsDistDistHeader()
        {
            ReportStyle oStyleHeader = m_Report.Data.Styles[0];
            ReportStyle oStyleData = m_Report.Data.Styles[1];
            // This variable holds style 6, the bold centred bordered title style, which is what
            // the title cells below use.
            ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[6];
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 32);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
            m_Report.AddCell(ReportCellDataType.String, "Punkty niedostepne: 2 odleglosci", oStyleHeader, 150);
            m_Report.AddRow(true);

            // Titles for the HIDE points
            m_Report.AddCell(ReportCellDataType.String, "", oStyleNumberOrigTime, 25, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "t", oStyleNumberOrigTime, 32, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Punkt A", oStyleNumberOrigTime, 25, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Punkt B", oStyleNumberOrigTime, 25, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Odl. A", oStyleNumberOrigTime, 14, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Odl. B", oStyleNumberOrigTime, 14, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Polozenie", oStyleNumberOrigTime, 24, 0, 0, ReportCellBorder.All);
            if (m_bOrderXY)
                {
                m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleNumberOrigTime, 19, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleNumberOrigTime, 19, 0, 0, ReportCellBorder.All);
                }
            else
                {
                m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleNumberOrigTime, 19, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleNumberOrigTime, 19, 0, 0, ReportCellBorder.All);
                }
            m_Report.AddCell(ReportCellDataType.String, m_sElevName, oStyleNumberOrigTime, 14, 0, 0, ReportCellBorder.All);

            m_Report.AddCell(ReportCellDataType.String, "RMS2D", oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "RMS1D", oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
            }

        /// <summary>
        /// Writes one hidden-point row: the name cut to 16 characters, the local date and time, the
        /// two reference names, both distances, the side of line AB, the coordinates, and the RMS
        /// values scaled by 1000. Exceptions are swallowed, which can leave a partial row.
        /// </summary>
        private void WriteMeasureHiddenRowGPSDistDist(string sPointName, DateTime dtaMeas, string sPointA, string sPointB,
                                     double dDistFromA, double dDistFromB, int iPosToLineAB,
                                     double dX, double dY, double dZ, double dHRMS, double dVRMS)
            {
            try
                {
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];
                ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
                ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
                ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[7];

                m_Report.AddRow(true);
                if (sPointName.Length > 16)
                    m_Report.AddCell(ReportCellDataType.String, sPointName.Substring(0, 16), oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                else
                    m_Report.AddCell(ReportCellDataType.String, sPointName, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);

                string sDateMeasure = dtaMeas.ToLocalTime().ToString("yyyy-MM-dd") + " " + dtaMeas.ToLocalTime().ToString("HH:mm:ss");
                m_Report.AddCell(ReportCellDataType.String, sDateMeasure, oStyleNameOrigWith, 32, 0, 0, ReportCellBorder.All);

                m_Report.AddCell(ReportCellDataType.String, sPointA, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, sPointB, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, dDistFromA.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, dDistFromB.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                // A negative value prints the left-of-AB text; zero or positive prints the
                // right-of-AB text. So -1 is left and 0 is right.
                if (iPosToLineAB < 0)
                    m_Report.AddCell(ReportCellDataType.String, "Lewo od AB", oStyleNameOrigWith, 24, 0, 0, ReportCellBorder.All);
                else
                    m_Report.AddCell(ReportCellDataType.String, "Prawo od AB", oStyleNameOrigWith, 24, 0, 0, ReportCellBorder.All);

                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.Number, dZ.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                // CalcRMS means are scaled by 1000 with one decimal. Both are 0.0 when neither
                // reference point had exactly one measure.
                m_Report.AddCell(ReportCellDataType.Number, (dHRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, (dVRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
                }
            catch
                {
                }
            }

        /// <summary>
        /// Same walk and once-only header as the two-distance pass, for entries of the offset type.
        /// Rows use the same layout as the two-distance rows.
        /// </summary>
        private void WriteHiddenPointsDistOffset()
        {
            const int MEASBOOK_DIST_OFFSET = 304;
            try
                {
                bool bFirstItem = true;
                string sPointName;
                string sPointA;
                string sPointB;
                XYZPoint pointProj;
                GPSPosition positionLLH;
                double dDistFromA;
                double dDistFromB;
                double dOffset;
                double dHeight;
                bool isRef;
                bool isDup;

                int iCount = m_pMeasBookCountFunc();
                int iMeasType;
                uint iMsrTime;
                for (int i = iCount - 1; i >= 0; i--)
                    {
                    m_pMeasBookTypeFunc(i, out iMeasType, out var id, out iMsrTime);
                    // When the HIDE callback is null, this pass writes nothing, just like the
                    // two-distance pass.
                    if ((iMeasType == MEASBOOK_DIST_OFFSET) && (m_pExportMeasBookHIDEFunc != null))
                        {
                        m_pExportMeasBookHIDEFunc(i, out sPointName, out pointProj, out positionLLH, out var iIDPointA, out var iIDPointB,
                                                  out sPointA, out sPointB, out var iPosToLineAB,
                                                  out dDistFromA, out dDistFromB, out dOffset, out dHeight,
                                                  out var dtaMeas, out isRef, out isDup);
                        // Only non-duplicate entries produce the header and rows.
                        if (!isDup)
                            {
                            // First item for this type?, show the header
                            if (bFirstItem)
                                {
                                bFirstItem = false;
                                WriteHiddenPointsDistOffsetHeader();
                                }

                            // Compute RMS
                            CalcRMS(iIDPointA, iIDPointB, out var dHRMS, out var dVRMS);

                            // Point Z must be present; otherwise Value throws and the outer catch
                            // ends this pass without affecting Export.
                            WriteMeasureHiddenRowGPSDistOffset(sPointName, dtaMeas,
                                                 sPointA, sPointB, dDistFromA, dDistFromB, iPosToLineAB,
                                                 pointProj.X, pointProj.Y, pointProj.Z.Value, dHRMS, dVRMS);
                            }
                        }
                    }
                }
            catch
                {
                // Nothing to do
                }
            }

        /// <summary>
        /// Writes the caption and 12 titles for offset hidden points, laid out like the
        /// two-distance header, with the two distance columns titled "Odciêta" and "Rzêdna".
        /// </summary>
        private void WriteHiddenPointsDistOffsetHeader()
        {
            ReportStyle oStyleHeader = m_Report.Data.Styles[0];
            ReportStyle oStyleData = m_Report.Data.Styles[1];
            ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
            ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
            ReportStyle oStyleTitleMeas = m_Report.Data.Styles[6];
            ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[7];
            m_Report.AddRow(true);
            m_Report.AddRow(true);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 32);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
            m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
            // The caption starts after spacer cells 107 wide, the same as the two-distance header.
            m_Report.AddCell(ReportCellDataType.String, "Punkty niedostepne: odciêta i rzêdna", oStyleHeader, 150);
            m_Report.AddRow(true);

            // Titles for the HIDE points
            m_Report.AddCell(ReportCellDataType.String, "", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "t", oStyleTitleMeas, 32, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Punkt A", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Punkt B", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Odciêta", oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Rzêdna", oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "Polozenie", oStyleTitleMeas, 24, 0, 0, ReportCellBorder.All);
            if (m_bOrderXY)
                {
                m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
            else
                {
                m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
            m_Report.AddCell(ReportCellDataType.String, m_sElevName, oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);

            m_Report.AddCell(ReportCellDataType.String, "RMS2D", oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
            m_Report.AddCell(ReportCellDataType.String, "RMS1D", oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
            }

        /// <summary>
        /// Writes one offset hidden-point row with the same column order as the two-distance row.
        /// Only the RMS cells differ: they are added as String cells here. Exceptions are
        /// swallowed.
        /// </summary>
        private void WriteMeasureHiddenRowGPSDistOffset(string sPointName, DateTime dtaMeas, string sPointA, string sPointB,
                                     double dDistFromA, double dDistFromB, int iPosToLineAB,
                                     double dX, double dY, double dZ, double dHRMS, double dVRMS)
            {
            try
                {
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];
                ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
                ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
                ReportStyle oStyleTitleMeas = m_Report.Data.Styles[6];
                ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[7];

                m_Report.AddRow(true);
                if (sPointName.Length > 16)
                    m_Report.AddCell(ReportCellDataType.String, sPointName.Substring(0, 16), oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                else
                    m_Report.AddCell(ReportCellDataType.String, sPointName, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);

                string sDateMeasure = dtaMeas.ToLocalTime().ToString("yyyy-MM-dd") + " " + dtaMeas.ToLocalTime().ToString("HH:mm:ss");
                m_Report.AddCell(ReportCellDataType.String, sDateMeasure, oStyleNameOrigWith, 32, 0, 0, ReportCellBorder.All);

                m_Report.AddCell(ReportCellDataType.String, sPointA, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, sPointB, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, dDistFromA.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.Number, dDistFromB.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                // Same side rule as the two-distance row: negative is left, zero or positive is
                // right.
                if (iPosToLineAB < 0)
                    m_Report.AddCell(ReportCellDataType.String, "Lewo od AB", oStyleNameOrigWith, 24, 0, 0, ReportCellBorder.All);
                else
                    m_Report.AddCell(ReportCellDataType.String, "Prawo od AB", oStyleNameOrigWith, 24, 0, 0, ReportCellBorder.All);
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.Number, dZ.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                m_Report.AddCell(ReportCellDataType.String, (dHRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
                m_Report.AddCell(ReportCellDataType.String, (dVRMS * 1000).ToString("F1", Common.nfs.nfi), oStyleNumberOrigTime, 12, 0, 0, ReportCellBorder.All);
                }
            catch
                {
                }
            }

        /// <summary>
        /// Averages the quality values of the two reference points, counting only those with
        /// exactly one stored measure. If A gives 0.010 and B gives 0.020, the horizontal RMS is
        /// 0.015. If B has two measures, only A counts and the result is 0.010. If neither
        /// qualifies, both outputs stay 0.
        /// </summary>
        private void CalcRMS(uint iIDPointA, uint iIDPointB, out double dHRMS, out double dVRMS)
        {
            dHRMS = 0;
            dVRMS = 0;

            int iValidPoints = 0;
            uint idPoint;
            string sName;
            string sPoint;
            string sCode;
            string sAntenna;
            string sStation;
            XYZPoint bpBasePos;
            GPSPosition bpBaseLLH;
            XYZPoint rpPointPos;
            GPSPosition rpPointLLH;
            double dHTarget;
            double dHant;
            double dQuaHandle;
            double dQuaVandle;
            double dPDOP;
            double dHDOP;
            double dGeoidHeight;
            double dGeoidAmend;
            short iQuality;
            string sSystemECEF;
            double dLat;
            double dLong;
            double dElevation;
            double dLatMeas;
            double dLongMeas;
            double dElevationMeas;
            int iSatGPS;
            int iSatGLONASS;
            int iObsMeas;
            int iObsUsed;
            int iObsRejected;
            int iNumEpochs;
            bool isRef;
            bool isDup;
            DateTime dtaStart;
            DateTime dtaMeasure;
            DateTime dtaEnd;
            float fQuality;
            float fQualHandle;
            float fQualVandle;

            // The list holds measurement-book indices. Its elements are unboxed as int, so the
            // callback must store int values. A null list throws to the caller's catch.
            ArrayList arr = m_pGetPointMeasures(iIDPointA, true);
            if (arr.Count == 1)
                {
                // Only the horizontal and vertical quality outputs of this call are used for the
                // mean.
                m_pExportMeasBookGPSFunc((int)arr[0], out idPoint, out sName, out sPoint, out sCode, out sAntenna, out sStation,
                                 out bpBasePos, out bpBaseLLH, out rpPointPos, out rpPointLLH,
                                 out dHTarget, out dHant, out dQuaHandle, out dQuaVandle, out dPDOP, out dHDOP,
                                 out dGeoidHeight, out dGeoidAmend, out iQuality, out sSystemECEF,
                                 out dLat, out dLong, out dElevation, out dLatMeas, out dLongMeas, out dElevationMeas,
                                 out iSatGPS, out iSatGLONASS, out iObsMeas, out iObsUsed, out iObsRejected, out iNumEpochs,
                                 out isRef, out isDup, out dtaStart, out dtaMeasure, out dtaEnd,
                                 out fQuality, out fQualHandle, out fQualVandle);
                // Sums accumulate across both points before the division below.
                dHRMS = dHRMS + dQuaHandle;
                dVRMS = dVRMS + dQuaVandle;
                iValidPoints++;
                }
            arr = m_pGetPointMeasures(iIDPointB, true);
            if (arr.Count == 1)
                {
                m_pExportMeasBookGPSFunc((int)arr[0], out idPoint, out sName, out sPoint, out sCode, out sAntenna, out sStation,
                                 out bpBasePos, out bpBaseLLH, out rpPointPos, out rpPointLLH,
                                 out dHTarget, out dHant, out dQuaHandle, out dQuaVandle, out dPDOP, out dHDOP,
                                 out dGeoidHeight, out dGeoidAmend, out iQuality, out sSystemECEF,
                                 out dLat, out dLong, out dElevation, out dLatMeas, out dLongMeas, out dElevationMeas,
                                 out iSatGPS, out iSatGLONASS, out iObsMeas, out iObsUsed, out iObsRejected, out iNumEpochs,
                                 out isRef, out isDup, out dtaStart, out dtaMeasure, out dtaEnd,
                                 out fQuality, out fQualHandle, out fQualVandle);
                dHRMS = dHRMS + dQuaHandle;
                dVRMS = dVRMS + dQuaVandle;
                iValidPoints++;
                }

            // With no valid point there is no division, and 0 is returned.
            if (iValidPoints > 0)
                {
                // Compute the mean
                dHRMS = dHRMS / iValidPoints;
                dVRMS = dVRMS / iValidPoints;
                }
            }

        /// <summary>
        /// Writes the averaged-points section. It walks the point list from the last index to the
        /// first, keeps points of type POINT_TYPE_AVG that are not hidden and have at least one
        /// measure, and writes the section title once before the first such point. Each point gets
        /// its own column header, followed by its measures and the average.
        /// </summary>
        private void WriteAvgPoints()
        {
            const int POINT_TYPE_AVG = 8192;
            try
                {
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];

                bool bFirstItem = true;
                uint idPoint;
                int iType;
                string sName;
                string sPoint;
                string sCode;
                XYZPoint PointLocal;
                GPSPosition positionLLH;
                bool isRef;
                bool isAvg;
                bool isDup;
                bool isHide;
                string sLocRMS;
                int iCount;

                // The same false argument is passed to the type callback, which is then queried
                // with the same indices.
                iCount = m_pPointCount(false);

                // Points are assigned in reverse order
                for (int i = iCount - 1; i >= 0; i--)
                    {
                    // Gives the point type and id. The id is what m_pGetPointMeasures expects.
                    m_pointTypeProc(false, i, out iType, out idPoint, out bool isMoved, out DateTime dtaMove);
                    m_pExportTopoPoint(i, out sName, out sPoint, out sCode,
                                      out PointLocal, out positionLLH, out isAvg, out isDup, out sLocRMS, out isHide, out isRef);

                    // Hidden averaged points and points of any other type are skipped without a
                    // row.
                    if ((iType == POINT_TYPE_AVG) && !isHide)
                        {
                        // Get the arraylist with all the measures of this average
                        ArrayList arrAvg;
                        arrAvg = m_pGetPointMeasures(idPoint, true);
                        int iValidMeas = arrAvg.Count;
                        // Averaged points with an empty measure list add nothing, not even the
                        // section title.
                        if (iValidMeas > 0)
                            {
                            // The section title is written only before the first qualifying point.
                            if (bFirstItem)
                                {
                                bFirstItem = false;
                                m_Report.AddRow(true);
                                m_Report.AddRow(true);
                                m_Report.AddCell(ReportCellDataType.String, "", oStyleData, 25);
                                m_Report.AddCell(ReportCellDataType.String, "Wykaz uœrednionych wspó³rzêdnych p³askich i wysokoœci", oStyleHeader, 200);
                                }

                            // Write columns header
                            WriteHeader_AvgPoints();

                            // Point Z must have a value; otherwise Value throws and the outer
                            // catch ends the section, keeping the rows already written.
                            WriteAvgPoint(sName, PointLocal.X, PointLocal.Y, PointLocal.Z.Value, arrAvg);
                            }
                        }
                    }
                }
            catch
                {
                // Nothing to do
                }
            }


        /// <summary>
        /// Writes the seven-column title row repeated before each averaged point. It contains the
        /// number, the coordinate pair, the elevation, and three deviation columns in the same
        /// east/north order. WriteAvgPoint fills the same cells.
        /// </summary>
        private void WriteHeader_AvgPoints()
        {
            try
                {
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];
                ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
                ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
                ReportStyle oStyleTitleMeas = m_Report.Data.Styles[6];
                ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[7];

                m_Report.AddRow(true);
                m_Report.AddCell(ReportCellDataType.String, "Nr", oStyleTitleMeas, 25, 0, 0, ReportCellBorder.All);
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.String, m_sElevName, oStyleTitleMeas, 14, 0, 0, ReportCellBorder.All);
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.String, m_sNorthName, oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.String, m_sEastName, oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.String, "odch." + m_sElevName, oStyleTitleMeas, 12, 0, 0, ReportCellBorder.All);
                }
            catch
                {
                // Nothing to do
                }
            }
        /// <summary>
        /// Writes one row per non-duplicate measure of an averaged point, showing the measured
        /// coordinates and their deviation from the average, then one row for the average itself.
        /// Each row is closed by opening the next one, so the average row lands on the row opened
        /// after the last measure. Exceptions are swallowed.
        /// </summary>
        private void WriteAvgPoint(string sPointName, double dAvgX, double dAvgY, double dAvgZ, ArrayList lstMeasures)
        {
            try
                { 
                ReportStyle oStyleHeader = m_Report.Data.Styles[0];
                ReportStyle oStyleData = m_Report.Data.Styles[1];
                ReportStyle oStyleNameOrigWith = m_Report.Data.Styles[4];
                ReportStyle oStyleNumberOrigWith = m_Report.Data.Styles[5];
                ReportStyle oStyleTitleMeas = m_Report.Data.Styles[6];
                ReportStyle oStyleNumberOrigTime = m_Report.Data.Styles[7];

                // Opens the first row. If every measure is a duplicate, the average row goes
                // straight into this one.
                m_Report.AddRow(true);

                uint idPoint;
                string sName;
                string sPoint;
                string sCode;
                string sAntenna;
                string sStation;
                XYZPoint bpBasePos;
                GPSPosition bpBaseLLH;
                XYZPoint rpPointPos;
                GPSPosition rpPointLLH;
                double dHTarget;
                double dHant;
                double dQuaHandle;
                double dQuaVandle;
                double dPDOP;
                double dHDOP;
                double dGeoidHeight;
                double dGeoidAmend;
                short iQuality;
                string sSystemECEF;
                double dLat;
                double dLong;
                double dElevation;
                double dLatMeas;
                double dLongMeas;
                double dElevationMeas;
                int iSatGPS;
                int iSatGLONASS;
                int iObsMeas;
                int iObsUsed;
                int iObsRejected;
                int iNumEpochs;
                bool isRef;
                bool isDup;
                DateTime dtaStart;
                DateTime dtaMeasure;
                DateTime dtaEnd;
                float fQuality;
                float fQualHandle;
                float fQualVandle;
                double dDeltaX;
                double dDeltaY;
                double dDeltaZ;

                int iValidMeas = 0;
                for (int i = 0; i < lstMeasures.Count; i++)
                    {
                    // Each list element must be a boxed int index into the measurement book.
                    m_pExportMeasBookGPSFunc((int)lstMeasures[i], out idPoint, out sName, out sPoint, out sCode, out sAntenna, out sStation,
                                     out bpBasePos, out bpBaseLLH, out rpPointPos, out rpPointLLH,
                                     out dHTarget, out dHant, out dQuaHandle, out dQuaVandle, out dPDOP, out dHDOP,
                                     out dGeoidHeight, out dGeoidAmend, out iQuality, out sSystemECEF,
                                     out dLat, out dLong, out dElevation, out dLatMeas, out dLongMeas, out dElevationMeas,
                                     out iSatGPS, out iSatGLONASS, out iObsMeas, out iObsUsed, out iObsRejected, out iNumEpochs,
                                     out isRef, out isDup, out dtaStart, out dtaMeasure, out dtaEnd,
                                     out fQuality, out fQualHandle, out fQualVandle);
                    // Duplicate measures add no row and are not counted.
                    if (!isDup)
                        {
                        // Deviations are measure minus average. For example, measured X 100.012
                        // with an average of 100.000 gives 0.012. A negative value means the
                        // measure lies below the average.
                        dDeltaX = rpPointPos.X - dAvgX;
                        dDeltaY = rpPointPos.Y - dAvgY;
                        dDeltaZ = rpPointPos.Z.Value - dAvgZ;
                        m_Report.AddCell(ReportCellDataType.String, sName, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                        if (m_bOrderXY)
                        {
                            m_Report.AddCell(ReportCellDataType.Number, rpPointPos.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                            m_Report.AddCell(ReportCellDataType.Number, rpPointPos.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        }
                        else
                        {
                            m_Report.AddCell(ReportCellDataType.Number, rpPointPos.Y.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                            m_Report.AddCell(ReportCellDataType.Number, rpPointPos.X.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                        }
                        m_Report.AddCell(ReportCellDataType.Number, rpPointPos.Z.Value.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);

                        if (m_bOrderXY)
                        {
                            m_Report.AddCell(ReportCellDataType.Number, dDeltaX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                            m_Report.AddCell(ReportCellDataType.Number, dDeltaY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                        }
                        else
                        {
                            m_Report.AddCell(ReportCellDataType.Number, dDeltaY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                            m_Report.AddCell(ReportCellDataType.Number, dDeltaX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);
                        }
                        m_Report.AddCell(ReportCellDataType.Number, dDeltaZ.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 12, 0, 0, ReportCellBorder.All);


                        // Opens the next row, which holds either the next measure or the average
                        // row.
                        m_Report.AddRow(true);
                        iValidMeas++;
                        }
                    }

                // The average row repeats the point name passed in. Its name is not cut to 16
                // characters, unlike the other name cells.
                m_Report.AddCell(ReportCellDataType.String, sPointName, oStyleNameOrigWith, 25, 0, 0, ReportCellBorder.All);
                if (m_bOrderXY)
                {
                    m_Report.AddCell(ReportCellDataType.Number, dAvgX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dAvgY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    m_Report.AddCell(ReportCellDataType.Number, dAvgY.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                    m_Report.AddCell(ReportCellDataType.Number, dAvgX.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 19, 0, 0, ReportCellBorder.All);
                }
                m_Report.AddCell(ReportCellDataType.Number, dAvgZ.ToString("F3", Common.nfs.nfi), oStyleNumberOrigWith, 14, 0, 0, ReportCellBorder.All);
                // A 36-wide label cell takes the place of the three deviation columns on the
                // average row.
                m_Report.AddCell(ReportCellDataType.String, " (punkt uśredniony)", oStyleNameOrigWith, 36, 0, 0, ReportCellBorder.All);

                // Leaves an open empty row that separates this point from the next point's column
                // header.
                m_Report.AddRow(true);

                }
            catch
                {
                // Nothing to do
                }
            }

        /// <summary>
        /// Writes the assembled report through the Android activity context. Export only builds
        /// rows in memory, so this must be called after Export to produce the file.
        /// </summary>
        public void SaveReport(Android.App.Activity context)
            {
            m_Report.Save(context);
            }

        }
}
