/*
 * Builds a Polish-language GNSS survey report from job data that the caller exposes only through
 * callback delegates, then saves it through an Android activity. The constructor fixes the output
 * path, axis labels and axis order, and registers seven cell styles that the write methods later
 * fetch by position. Export stores the callbacks and writes the report's sections in a fixed
 * order: a job header, the GPS measurements grouped under each reference station, averaged points
 * with per-measurement deviations, a comparison of measured points against catalogue points with
 * the same name, and a list of measured points. Progress is reported through OnSetProgressBar
 * while the measurement book is read, and once more with 100 when Export ends. Export only fills
 * m_Report in memory, and SaveReport is the step that passes the result to Save, so the calls must
 * come in the order constructor, Export, SaveReport.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MIRITIA.Core;
using MIRITIA.Report;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// One instance holds one report. State is shared between methods through fields rather than
    /// parameters: Export stores the data-source callbacks, every write method appends to the same
    /// m_Report, and the axis names and m_bOrderXY decide each coordinate column's title and
    /// position.
    /// </summary>
    public class TRTKPolski
    {
        public const string DEFAULT_EXT = ".txt";
        /// <summary>
        /// Output file name as passed to the constructor. It is combined with the job document's
        /// directory, so a bare name lands next to the document.
        /// </summary>
        private string sFileName;
        /// <summary>
        /// Data-source callbacks. They stay null until Export copies in the caller's delegates, and
        /// the write methods read them from these fields, so no write method can run meaningfully
        /// before Export.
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

        /// <summary>
        /// Holds every subscriber of OnSetProgressBar as one combined delegate. It is invoked with
        /// a percentage, and a null value means nobody listens, which is why each call site checks
        /// for null first.
        /// </summary>
        private UpdateProgressProc m_pUpdateProgress;
        /// <summary>
        /// Custom accessors merge subscribers into m_pUpdateProgress with Delegate.Combine and take
        /// them out with Delegate.Remove, so WriteMeasureGPS and Export can raise progress by
        /// invoking the field directly.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar
        {
            add
            {
                m_pUpdateProgress = (UpdateProgressProc)Delegate.Combine(m_pUpdateProgress, value);
            }
            remove
            {
                m_pUpdateProgress = (UpdateProgressProc)Delegate.Remove(m_pUpdateProgress, value);
            }
        }

        /// <summary>
        /// When true, every coordinate table puts the east/X column before the north/Y column; when
        /// false the two are swapped in headers and rows alike. Elevation always stays in its own
        /// column after the pair.
        /// </summary>
        private bool m_bOrderXY;
        /// <summary>
        /// Caller-supplied axis labels, used as column titles as given. The deviation columns reuse
        /// them with a "d" or "odch." prefix.
        /// </summary>
        private string m_sEastName;
        private string m_sNorthName;
        private string m_sElevName;
        /// <summary>
        /// The report document being built. It is created once in the constructor, and each section
        /// appends rows and cells to it in the order the methods run.
        /// </summary>
        private MIRITIA.Report.XPADReport m_Report;

        /// <summary>
        /// Stores the axis options and creates the report. sDocumentName is read only for its
        /// directory, which becomes the folder of the output file.
        /// </summary>
        public TRTKPolski(string sTxtFile, bool bOrderXY, string sEastName, string sNorthName, string sElevName,
                          string sDocumentName, MIRITIA.Report.XPADReport.TExternal_ShowShareFile ShowShareFileProc,
                          string sHeader, string sLogoPath)
        {
            this.sFileName = sTxtFile;
            this.m_bOrderXY = bOrderXY;
            this.m_sEastName = sEastName;
            this.m_sNorthName = sNorthName;
            this.m_sElevName = sElevName;

            // Callbacks start unset and are supplied later through Export, so a freshly built
            // instance holds no data source yet.
            this.m_pPointCount = null;
            this.m_pExportTopoPoint = null;
            this.m_pExportDatumPoint = null;
            this.m_pointTypeProc = null;
            this.m_pMeasBookCountFunc = null;
            this.m_pMeasBookTypeFunc = null;
            this.m_pExportMeasBookGPSFunc = null;
            this.m_pExportMeasBookGPSExtraDataFunc = null;
            this.m_pGetPointMeasures = null;

            // The report file sits beside the job document: a document "/jobs/site.job" with
            // sTxtFile "gnss.txt" gives "/jobs/gnss.txt". If sTxtFile is itself a rooted path,
            // Path.Combine returns it unchanged and the document's directory is ignored.
            string sDirectory = System.IO.Path.GetDirectoryName(sDocumentName);
            string sFullFileName = System.IO.Path.Combine(sDirectory, this.sFileName);

            // The report receives the share-file callback here. Portrait layout, cell margins and
            // the header text with its logo are set before any row is added.
            this.m_Report = new MIRITIA.Report.XPADReport(sFullFileName, "Report", ShowShareFileProc);
            this.m_Report.Orientation = ReportOrientation.Portrait;
            this.m_Report.UseCellMargin = true;
            this.m_Report.SetReportHeader(sHeader, sLogoPath);
            // Styles have to be registered before any write method runs, because the write methods
            // look them up by index in m_Report.Data.Styles.
            this.SetStyles();
            // Subscribers can only be added after the constructor returns, so clearing the field
            // here drops no handler.
            this.m_pUpdateProgress = null;
        }

        /// <summary>
        /// Registers seven styles in a fixed order. Later methods fetch them by index 0 to 6: 0
        /// bold centred title, 1 plain centred text, 2 right-aligned three-decimal number, 3 bold
        /// bordered table header, 4 centred bordered cell, 5 right-aligned bordered three-decimal
        /// cell, 6 smaller bordered integer cell. Reordering these calls changes the styling of
        /// every section.
        /// </summary>
        private void SetStyles()
        {
            ReportStyle StyleHeader_01 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                9);
            StyleHeader_01.StyleFont.Bold = true;

            ReportStyle StyleHeader_02 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                9);
            StyleHeader_02.StyleFont.Bold = false;

            ReportStyle StyleHeader_03 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                9);
            StyleHeader_03.StyleFont.Bold = false;
            // Builds the format "0.000": three zeros padded onto an empty string. A value of
            // 1234.5 displays as 1234.500.
            StyleHeader_03.NumberFormat = "0." + "".PadRight(3, '0');

            ReportStyle StyleHeader_04 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                9);
            StyleHeader_04.StyleFont.Bold = true;
            StyleHeader_04.Border = ReportCellBorder.All;

            ReportStyle StyleCell_01 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                9);
            StyleCell_01.StyleFont.Bold = false;
            StyleCell_01.Border = ReportCellBorder.All;

            ReportStyle StyleCell_02 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                9);
            StyleCell_02.StyleFont.Bold = false;
            StyleCell_02.Border = ReportCellBorder.All;
            StyleCell_02.NumberFormat = "0." + "".PadRight(3, '0');

            // Index 6 is the only 8-point style and has integer format "0". WriteMeasureRowGPS
            // uses it for the epoch and satellite counts, so 15 displays as 15.
            ReportStyle StyleCell_03 = this.m_Report.AddStyle(ReportStyle_HorizontalAlignment.Right,
                                                                ReportStyle_VerticalAlignment.Center,
                                                                8);
            StyleCell_03.StyleFont.Bold = false;
            StyleCell_03.Border = ReportCellBorder.All;
            StyleCell_03.NumberFormat = "0"; 
        }

        /// <summary>
        /// Stores all nine callbacks and then writes every section into m_Report. It returns false
        /// without writing anything, and without raising progress, when any of the four
        /// measurement-book callbacks is null. The point callbacks are optional per section.
        /// Nothing is saved here; SaveReport does that afterwards.
        /// </summary>
        public Boolean Export(string sJobName, string sCoordSystemName, string sGeoid,
                              TExternal_PointCount pPointCountFunc,
                              TExternal_ExportPoint pExportTopoPointFunc,
                              TExternal_ExportPoint pExportDatumPointFunc,
                              TExternal_PointType pPointTypeFunc,
                              TExternal_MeasBookCount pMeasBookCountFunc,
                              TExternal_MeasBookType pMeasBookFunc,
                              TExternal_ExportMeasBookGPS pExportMeasBookGPSFunc,
                              TExternal_ExportGetMeasBookGPSExtraData pExportMeasBookGPSExtraDataFunc,
                              TExternal_GetPointMeasures pGetPointMeasuresFunc)
        {
            Boolean result = false;
            this.m_pPointCount = pPointCountFunc;
            this.m_pExportTopoPoint = pExportTopoPointFunc;
            this.m_pExportDatumPoint = pExportDatumPointFunc;
            this.m_pointTypeProc = pPointTypeFunc;
            this.m_pMeasBookCountFunc = pMeasBookCountFunc;
            this.m_pMeasBookTypeFunc = pMeasBookFunc;
            this.m_pExportMeasBookGPSFunc = pExportMeasBookGPSFunc;
            this.m_pExportMeasBookGPSExtraDataFunc = pExportMeasBookGPSExtraDataFunc;
            this.m_pGetPointMeasures = pGetPointMeasuresFunc;

            // The four measurement-book callbacks gate the whole export, because the header and
            // GPS section are always attempted once this check passes.
            if (this.m_pMeasBookCountFunc != null
                && this.m_pMeasBookTypeFunc != null
                && this.m_pExportMeasBookGPSFunc != null
                && this.m_pExportMeasBookGPSExtraDataFunc != null)
            {
                try
                {
                    // Sections go into the report in the order they are called here. WriteHeader
                    // is the only one without its own try/catch, so only a failure while writing
                    // the header reaches the catch below and leaves the result false.
                    this.WriteHeader(sJobName, sCoordSystemName, sGeoid);
                    this.WriteMeasureGPS();
                    // The averaged-point section also calls m_pointTypeProc, but only these three
                    // callbacks are checked here. A null m_pointTypeProc raises an exception that
                    // WriteAvgPoints catches itself, which ends only that section.
                    if (this.m_pPointCount != null
                        && this.m_pExportTopoPoint != null
                        && this.m_pGetPointMeasures != null)
                    {
                        this.WriteAvgPoints();
                    }
                    // The catalogue comparison needs the datum export callback on top of the point
                    // count and topo export, so a null pExportDatumPointFunc skips just this
                    // section.
                    if (this.m_pPointCount != null
                        && this.m_pExportTopoPoint != null
                        && this.m_pExportDatumPoint != null)
                    {
                        this.WriteDatumPoints();
                    }
                    // Runs without a null check. Any null callback it uses makes it throw, and its
                    // own catch ends the point list early while Export still returns true.
                    this.WritePoints(); 
                    // Because WriteMeasureGPS, WriteAvgPoints, WriteDatumPoints and WritePoints
                    // swallow their own exceptions, reaching this line means the header was
                    // written, not that every section is complete.
                    result = true;
                }
                catch { }
                finally
                {
                    // Runs on success and on a caught failure alike, so a listener always receives
                    // a final 100 once the required callbacks were present, even if the last value
                    // WriteMeasureGPS sent was lower.
                    if (this.m_pUpdateProgress != null)
                        this.m_pUpdateProgress(100);
                }
            }
            return result;
        }

        #region Write Header
            /// <summary>
            /// Writes the report title and its underline, then three info blocks: the job name, the
            /// coordinate zone and the geoid file. The coordinate system line is a fixed text; only
            /// the zone name comes from the caller.
            /// </summary>
            private void WriteHeader(string sJobName, string sCoordSystemName, string sGeoid)
            {
                // Index 0 is the bold title style and index 1 the plain one, in the order
                // SetStyles registered them.
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                ReportStyle StyleHeader_02 = this.m_Report.Data.Styles[1];
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, "RAPORT Z POMIARÓW GNSS", StyleHeader_01, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, "======================", StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddRow(true, false);

                // The info blocks depend on the spacing rows above and on each other's trailing
                // AddRow calls for their layout, so they must stay in this order.
                this.WriteHeader_InfoDocument(sJobName);
                this.WriteHeader_InfoCoordSystem(sCoordSystemName);
                this.WriteHeader_InfoGeoid(sGeoid);
            }

            /// <summary>
            /// Writes the job name line followed by two AddRow calls that separate it from the
            /// coordinate-system block.
            /// </summary>
            private void WriteHeader_InfoDocument(string sJobName)
            {
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                this.m_Report.AddCell(ReportCellDataType.String, "Nazwa projektu: " + sJobName, StyleHeader_01, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddRow(true, false);
            }

            /// <summary>
            /// Writes a bold block title and two plain lines. The second line carries
            /// sCoordSystemName as given, so an empty name leaves just the label.
            /// </summary>
            private void WriteHeader_InfoCoordSystem(string sCoordSystemName)
            {
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                ReportStyle StyleHeader_02 = this.m_Report.Data.Styles[1];
                this.m_Report.AddCell(ReportCellDataType.String, "System Wspólrzednych", StyleHeader_01, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " System: European Systems", StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " Strefa: " + sCoordSystemName, StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddRow(true, false);
            }

            /// <summary>
            /// Writes the vertical-adjustment block. It ends on the geoid cell without a closing
            /// AddRow; the first block written after it starts with its own AddRow calls.
            /// </summary>
            private void WriteHeader_InfoGeoid(string sGeoid)
            {
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                ReportStyle StyleHeader_02 = this.m_Report.Data.Styles[1];
                this.m_Report.AddCell(ReportCellDataType.String, "Wyrównanie pionowe", StyleHeader_01, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " Rodzaj wyrównania: kombinowany", StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " Plik geoidy: " + sGeoid, StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
            }

            /// <summary>
            /// Writes the receiver block: antenna type and its two offsets, exactly as the
            /// extra-data callback returned them as strings. WriteMeasureGPS calls it each time a
            /// new station block begins, so it can appear several times in one report.
            /// </summary>
            private void WriteHeader_InfoGPS(string sGPSName, string sGPSL1, string sGPSL2)
            {
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                ReportStyle StyleHeader_02 = this.m_Report.Data.Styles[1];
                this.m_Report.AddRow(true, false);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, "Odbiornik GPS", StyleHeader_01, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " Typ anteny: Desc =" + sGPSName, StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " Przesuniecie L1: " + sGPSL1, StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, " Przesuniecie L2: " + sGPSL2, StyleHeader_02, 200, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);
                this.m_Report.AddRow(true, false);
            }
        #endregion Write Header

        #region Write Measures GPS
            /// <summary>
            /// Walks the measurement book from its last index down to 0 and reports only records of
            /// type 302 that are not flagged as blunders. Consecutive accepted records that share a
            /// station name and an iFixeMinPoint value go under one station block. Whenever either
            /// value changes, a new receiver block and station table are written before the
            /// record's row. One outer try means the first exception, such as a null Z value, ends
            /// the whole section.
            /// </summary>
            private void WriteMeasureGPS()
            {
                try
                {
                    String sStationName = "";
                    // Sentinels for the station block currently open. An empty name and -1 make
                    // the first accepted record open a block unless its station name is empty and
                    // its value is -1.
                    int iFixeMinStation = -1;
                    int iMeasCount = this.m_pMeasBookCountFunc();
                    int iType;
                    int iExtraType;
                    uint iPoint;
                    int iCounter = 0;
                    // The book is read from the last index to the first, so the report lists
                    // measurements in the reverse of their index order.
                    for (int i = iMeasCount - 1; i >= 0; i--)
                    {
                        iCounter++;
                        // Progress fires on indices divisible by 10, based on how many records
                        // have been visited so far. With 25 records: i=20 gives 5/25 = 20, i=10
                        // gives 15/25 = 60, i=0 gives 25/25 = 100. With zero records the loop
                        // never runs and no division happens.
                        if (i % 10 == 0 && this.m_pUpdateProgress != null)
                        {
                            this.m_pUpdateProgress((int)(100.0 * iCounter / iMeasCount));
                        }
                        // Only the type is read here; iExtraType and iPoint are fetched but not
                        // used in this method.
                        this.m_pMeasBookTypeFunc(i, out iType, out iExtraType, out iPoint);
                        switch (iType)
                        {
                            // Records of any other type fall through the switch without output.
                            // They still advance iCounter, so progress still counts them.
                            case 302:
                                {
                                    uint iPointNumber;
                                    String sPointName;
                                    String sObs;
                                    String sCode;
                                    String sAnte;
                                    String sStation;
                                    XYZPoint pECEF;
                                    GPSPosition GPSBase;
                                    XYZPoint pTopo;
                                    GPSPosition GPSRover;
                                    double DistBaseLine;
                                    double dHAnteBar;
                                    double dHRMS;
                                    double dVRMS;
                                    double dPDOP;
                                    double AZBaseLine;
                                    double dVSlope;
                                    double dSlopeDist;
                                    short DGPSQual;
                                    string sDiffBase;
                                    double dRMS;
                                    double DeltaUp;
                                    double DeltaEast;
                                    double DeltaNorth;
                                    double dE;
                                    double dElevMask;
                                    int iSatGPS;
                                    int iSatGLONASS;
                                    int iInterval;
                                    int iEpochStop;
                                    int iEpochRest;
                                    int iEpochCicle;
                                    Boolean IsReCalc;
                                    Boolean Blunder;
                                    DateTime dtaSurvey;
                                    DateTime dtaMeas;
                                    DateTime dtaEpoch;
                                    float fPDOP;
                                    float fHDOP;
                                    float fVDOP;
                                    // Fetches the full record for index i. Only the point name,
                                    // measurement time, quality, the ECEF and topo points, the
                                    // base position, epoch and satellite counts, PDOP, the two RMS
                                    // values, antenna height, code, station and blunder flag are
                                    // used below.
                                    this.m_pExportMeasBookGPSFunc(i, out iPointNumber, out sPointName, out sObs, out sCode, out sAnte, out sStation,
                                                                  out pECEF, out GPSBase, out pTopo, out GPSRover,
                                                                  out DistBaseLine, out dHAnteBar, out dHRMS, out dVRMS, out dPDOP, out AZBaseLine, out dVSlope, out dSlopeDist,
                                                                  out DGPSQual, out sDiffBase,
                                                                  out dRMS, out DeltaUp, out DeltaEast, out DeltaNorth, out dE, out dElevMask,
                                                                  out iSatGPS, out iSatGLONASS, out iInterval, out iEpochStop, out iEpochRest, out iEpochCicle,
                                                                  out IsReCalc, out Blunder, out dtaSurvey, out dtaMeas, out dtaEpoch,
                                                                  out fPDOP, out fHDOP, out fVDOP);
                                    // Blunder records are skipped entirely. They neither open a
                                    // station block nor write a row.
                                    if (!Blunder)
                                    {
                                        int iFixeMinPoint;
                                        String sAntennaType;
                                        String sOffsetL1;
                                        String sOffsetL2;
                                        // Extra data supplies the antenna text and offsets for the
                                        // receiver block, plus iFixeMinPoint, which joins the
                                        // station name in deciding when a new block starts.
                                        this.m_pExportMeasBookGPSExtraDataFunc(i, out iPointNumber, out iFixeMinPoint, out sAntennaType, out sOffsetL1, out sOffsetL2);

                                        // The base position GPSBase is converted to ECEF with
                                        // LLH2ECEF, and the X, Y, Z it returns are what the
                                        // station table prints as the station's coordinates.
                                        MIRITIA.Core.TGPSPositionECEF ptBase = MathsTopo.LLH2ECEF(GPSBase);

                                        // A block opens when the station name or iFixeMinPoint
                                        // differs from the previous accepted record. Alternating
                                        // between two stations therefore opens a new block at
                                        // every switch, even when a station has appeared before.
                                        if ((iFixeMinPoint != iFixeMinStation) || (sStation != sStationName))
                                        {
                                            this.WriteHeader_InfoGPS(sAntennaType, sOffsetL1, sOffsetL2);
                                            this.WriteStation(sStation, dtaMeas, ptBase.X, ptBase.Y, ptBase.Z);
                                            sStationName = sStation;
                                            iFixeMinStation = iFixeMinPoint;
                                        }

                                        // Differences are topo minus ECEF per axis: pTopo.X
                                        // 5000.120 and pECEF.X 4999.870 give 0.250. Sat is the GPS
                                        // plus GLONASS count, so 9 and 6 print as 15. A null Z on
                                        // either point throws at .Value and ends the section.
                                        this.WriteMeasureRowGPS(sPointName, dtaMeas, DGPSQual, pTopo.X - pECEF.X, pTopo.Y - pECEF.Y, pTopo.Z.Value - pECEF.Z.Value,
                                                                pTopo.X, pTopo.Y, pTopo.Z.Value, iEpochCicle, iSatGPS + iSatGLONASS, dPDOP, dVRMS, dHRMS, 
                                                                dHAnteBar, sCode);
                                    }
                                }
                                break;
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the reference-station table (label, header, one row of station values) and
            /// then the title and header row of the measurement table that follows. The measurement
            /// header ends without AddRow because WriteMeasureRowGPS starts each row with one. The
            /// cell widths here must stay equal to the ones in WriteMeasureRowGPS.
            /// </summary>
            private void WriteStation(String sStationName, DateTime dtaMeas, double X, double Y, double Z)
            {
                try {
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                ReportStyle StyleHeader_04 = this.m_Report.Data.Styles[3];
                ReportStyle StyleCell_01 = this.m_Report.Data.Styles[4];
                ReportStyle StyleCell_02 = this.m_Report.Data.Styles[5];
                this.m_Report.AddCell(ReportCellDataType.String, "Stacja referencyjna", StyleHeader_01, 17, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);

                // Header
                this.m_Report.AddCell(ReportCellDataType.String, "Nr", StyleHeader_04, 21, 0, 0, ReportCellBorder.All);

                this.m_Report.AddCell(ReportCellDataType.String, "Data", StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Czas", StyleHeader_04, 14, 0, 0, ReportCellBorder.All);
                // Column order follows m_bOrderXY here and in the value row below, so the titles
                // stay above the matching values: true puts X under the east name, false puts Y
                // first under the north name.
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.String, "H", StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                this.m_Report.AddRow(true, false);

                this.m_Report.AddCell(ReportCellDataType.String, sStationName, StyleCell_01, 21, 0, 0, ReportCellBorder.All);
                // Date and time are shown after ToLocalTime, so the device's time zone decides the
                // printed values; a DateTime that is already marked as local is left unchanged.
                this.m_Report.AddCell(ReportCellDataType.String, dtaMeas.ToLocalTime().ToString("dd-MM-yyyy"), StyleCell_01, 17, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, dtaMeas.ToLocalTime().ToString("HH:mm:ss"), StyleCell_01, 14, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.Number, Z.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                this.m_Report.AddRow(true, false);

                // The measurement table has 18 columns, widths 35, 17, 14, 14, 11, 17, 17, 17, 21,
                // 21, 14, 6, 7, 11, 13, 13, 10, 9, a total of 267, one-for-one with the cells that
                // WriteMeasureRowGPS writes.
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, "Pomiary sytuacyjno-wysokosciowe", StyleHeader_01, 100, 0, 0, ReportCellBorder.None);
                this.m_Report.AddRow(true, false);

                // Header
                this.m_Report.AddCell(ReportCellDataType.String, "Nr", StyleHeader_04, 35, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Data", StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Czas", StyleHeader_04, 14, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "GMT", StyleHeader_04, 14, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Tryb", StyleHeader_04, 11, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.String, "d" + this.m_sEastName, StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, "d" + this.m_sNorthName, StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.String, "d" + this.m_sNorthName, StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, "d" + this.m_sEastName, StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.String, "d" + this.m_sElevName, StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.String, "H", StyleHeader_04, 14, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "E", StyleHeader_04, 6, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Sat", StyleHeader_04, 7, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "PDOP", StyleHeader_04, 11, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Rms2D", StyleHeader_04, 13, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Rms1D", StyleHeader_04, 13, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "H.ant", StyleHeader_04, 10, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, "Kod", StyleHeader_04, 9, 0, 0, ReportCellBorder.All);
                }
                catch { }
            }

            /// <summary>
            /// Writes one measurement row under the header from WriteStation. Values are printed in
            /// argument order, so callers must pass differences, coordinates and quality figures in
            /// the positions this signature lists.
            /// </summary>
            private void WriteMeasureRowGPS(String sPointName, DateTime dtaMeas, int iQuality,
                                            double dX, double dY, double dZ, 
                                            double X, double Y, double Z, 
                                            int E, int Sat,
                                            double PDOP, double VRMS, double HRMS, double HAnt, string code)
            {
                try { 
                ReportStyle StyleCell_01 = this.m_Report.Data.Styles[4];
                ReportStyle StyleCell_04 = this.m_Report.Data.Styles[5];
                ReportStyle StyleCell_05 = this.m_Report.Data.Styles[6];
                // Maps the quality code to text: 1 Fix, 2 Float, 4 Auto, 5 Q-Fix. Any other code,
                // 0 and 3 included, shows as "None".
                string sFixedString = "None";
                if (iQuality == 1)
                {
                    sFixedString = "Fix";
                }
                else if (iQuality == 2)
                {
                    sFixedString = "Float";
                }
                else if (iQuality == 4)
                {
                    sFixedString = "Auto";
                }
                else if (iQuality == 5)
                {
                    sFixedString = "Q-Fix";
                }
                // Each row begins with AddRow, which pairs with the measurement header that
                // WriteStation leaves open.
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, sPointName, StyleCell_01, 35, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, dtaMeas.ToLocalTime().ToString("dd-MM-yyyy"), StyleCell_01, 17, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, dtaMeas.ToLocalTime().ToString("HH:mm:ss"), StyleCell_01, 14, 0, 0, ReportCellBorder.All);
                // Unlike the two cells before it, this one formats dtaMeas without ToLocalTime, so
                // it shows the time exactly as the callback stored it.
                this.m_Report.AddCell(ReportCellDataType.String, dtaMeas.ToString("HH:mm:ss"), StyleCell_01, 14, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, sFixedString, StyleCell_01, 11, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 17, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 17, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 17, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 17, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.Number, dZ.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 17, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 21, 0, 0, ReportCellBorder.All);
                }
                else 
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 21, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.Number, Z.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 14, 0, 0, ReportCellBorder.All);
                // The E column gets the epoch count the caller passed in, printed with the integer
                // style at index 6.
                this.m_Report.AddCell(ReportCellDataType.Number, E.ToString(), StyleCell_05, 6, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.Number, Sat.ToString(), StyleCell_05, 7, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.Number, PDOP.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 11, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.Number, VRMS.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 13, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.Number, HRMS.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 13, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.Number, HAnt.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_04, 10, 0, 0, ReportCellBorder.All);
                this.m_Report.AddCell(ReportCellDataType.String, code, StyleCell_01, 9, 0, 0, ReportCellBorder.All);
                }
                catch { }
            }
        #endregion Write Measures GPS

        #region Write Averaged Points
            /// <summary>
            /// Lists averaged points. Each non-hidden point of type 8192 that has at least one
            /// measurement gets a header row, one row per measurement and a summary row with its
            /// stored coordinates. The section title is written only before the first such point,
            /// and nothing is written if none qualifies.
            /// </summary>
            private void WriteAvgPoints()
            {
                try
                {
                    ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];

                    uint iCodeIndex;
                    int iType;
                    string sShortName;
                    string sLongName;
                    string sSubCode;
                    XYZPoint pTopo = new XYZPoint();
                    GPSPosition pLLH = new GPSPosition();
                    Boolean bLongNameIsCode = false;
                    Boolean bShow = false;
                    Boolean bHidden = false;
                    Boolean bSurveyResult = false;
                    string sCopyFile;
                    DateTime dtmSurvey;
                    int iPoints = 0;
                    // false asks for the measured points rather than the catalogue points;
                    // WriteDatumPoints passes true for the latter.
                    iPoints = this.m_pPointCount(false);
                    bool bWriteHeader = true;
                    for (int i = iPoints - 1; i >= 0; i--)
                    {
                        // The type is queried before the export call, but the export runs for
                        // every index, including points that the type test then rejects.
                        this.m_pointTypeProc(false, i, out iType, out iCodeIndex, out bSurveyResult, out dtmSurvey);
                        this.m_pExportTopoPoint(i, out sShortName, out sLongName, out sSubCode,
                                                    out pTopo, out pLLH, out bLongNameIsCode,
                                                    out bShow, out sCopyFile, out bHidden, out bSurveyResult);

                        // 8192 is compared as a raw code and no named constant is used. Hidden
                        // points are left out even when they have measurements.
                        if ((iType == 8192) && !bHidden)
                        {
                            // iCodeIndex from the type callback, not the loop index i, selects the
                            // measurement list. A null list throws here and ends the section
                            // through the catch.
                            ArrayList lstMeasures = this.m_pGetPointMeasures(iCodeIndex, true);
                            if (lstMeasures.Count > 0)
                            {
                                // bWriteHeader turns the title into a one-time write: it flips to
                                // false on the first qualifying point and stays false for the rest
                                // of the loop.
                                if (bWriteHeader)
                                {
                                    bWriteHeader = false;
                                    this.m_Report.AddRow(true, false);
                                    this.m_Report.AddRow(true, false);
                                    this.m_Report.AddCell(ReportCellDataType.String, "Wykaz uśrednionych współrzędnych płaskich i wysokości", StyleHeader_01, 200, 0, 0, ReportCellBorder.None);
                                    this.m_Report.AddRow(true, false);
                                }
                                // The column header is written again for every qualifying point,
                                // so each point's block stands under its own header row.
                                this.WriteHeader_AvgPoints();
                                this.WriteAvgPoint(sShortName, pTopo.X, pTopo.Y, pTopo.Z.Value, lstMeasures); 
                            }
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the seven-column header shared by the averaged-point and catalogue sections:
            /// name, two plan coordinates, elevation and three deviations ("odch." plus the axis
            /// name). Widths are 35, 21, 21, 14, 12, 12, 17, 132 in total.
            /// </summary>
            private void WriteHeader_AvgPoints()
            {
                try { 
                ReportStyle StyleHeader_04 = this.m_Report.Data.Styles[3];

                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, "Nr", StyleHeader_04, 35, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.String, this.m_sElevName, StyleHeader_04, 14, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.String, "odch." + this.m_sEastName, StyleHeader_04, 12, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, "odch." + this.m_sNorthName, StyleHeader_04, 12, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.String, "odch." + this.m_sNorthName, StyleHeader_04, 12, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, "odch." + this.m_sEastName, StyleHeader_04, 12, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.String, "odch." + this.m_sElevName, StyleHeader_04, 17, 0, 0, ReportCellBorder.All);
                }
                catch { }
            }

            /// <summary>
            /// Writes one row per non-blunder measurement in lstMeasures: its point name, its
            /// coordinates and its difference from the point's stored coordinates. A closing row
            /// repeats the stored values. dAvgX, dAvgY and dAvgZ come from the point record, not
            /// from averaging the list here.
            /// </summary>
            private void WriteAvgPoint(string sPointName, double dAvgX, double dAvgY, double dAvgZ, ArrayList lstMeasures)
            {
                try { 
                ReportStyle StyleCell_01 = this.m_Report.Data.Styles[4];
                ReportStyle StyleCell_02 = this.m_Report.Data.Styles[5];

                Boolean IsReCalc;
                Boolean Blunder;
                string sPointShort;
                string sObs;
                string sCode;
                string sAnte;
                string sStation;
                XYZPoint pECEF;
                GPSPosition pBaseLL;
                XYZPoint pTopo;
                GPSPosition pll;
                double dDist;
                double dHAnte;
                double dHRMS;
                double dVRMS;
                double dPDOP;
                double dAzimut;
                double dVSlope;
                double dSlope_Dist;
                short DGPSQual;
                string sDiffBase;
                double dRMS;
                double dV_E;
                double dV_N;
                double dV_H;
                double dE;
                double dElevMask;
                uint PointNumber;
                int iNumSatGPS;
                int iNumSatGLONASS;
                int iInterval;
                int iStepWait;
                int iRestEpoch;
                int iNumEpoch;
                DateTime dtaSurvey;
                DateTime dtaMeas;
                DateTime dEpoch;
                float fPDOP;
                float fHDOP;
                float fVDOP;

                double dX;
                double dY;
                double dZ;
                int iCounter = 0;
                // AddRow runs for every index, before the blunder test, so a blunder leaves a row
                // with no cells.
                for (int iPoint = 0; iPoint < lstMeasures.Count; iPoint++)
                {
                    m_Report.AddRow(true, false);

                    // Each list element is unboxed with an int cast. An element boxed as another
                    // type, uint included, throws InvalidCastException, and the catch stops this
                    // point's block before its summary row.
                    this.m_pExportMeasBookGPSFunc((int)lstMeasures[iPoint], out PointNumber,
                                                        out sPointShort, out sObs, out sCode, out sAnte, out sStation,
                                                        out pECEF, out pBaseLL, out pTopo, out pll,
                                                        out dDist, out dHAnte, out dHRMS, out dVRMS,
                                                        out dPDOP, out dAzimut, out dVSlope, out dSlope_Dist,
                                                        out DGPSQual, out sDiffBase,
                                                        out dRMS, out dV_E, out dV_N, out dV_H, out dE, out dElevMask,
                                                        out iNumSatGPS, out iNumSatGLONASS, out iInterval, out iStepWait,
                                                        out iRestEpoch, out iNumEpoch,
                                                        out IsReCalc, out Blunder, out dtaSurvey, out dtaMeas,
                                                        out dEpoch, out fPDOP, out fHDOP, out fVDOP);
                    // Deviations are measured minus stored: X 1000.012 against 1000.000 gives
                    // 0.012, and a measurement below the stored value gives a negative number.
                    if (!Blunder)
                    {
                        dX = pTopo.X - dAvgX;
                        dY = pTopo.Y - dAvgY;
                        dZ = pTopo.Z.Value - dAvgZ;
                        this.m_Report.AddCell(ReportCellDataType.String, sPointShort, StyleCell_01, 35, 0, 0, ReportCellBorder.All);
                        if (this.m_bOrderXY)
                        {
                            this.m_Report.AddCell(ReportCellDataType.Number, pTopo.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                            this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                        }
                        else
                        {
                            this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                            this.m_Report.AddCell(ReportCellDataType.Number, pTopo.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                        }
                        this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Z.Value.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 14, 0, 0, ReportCellBorder.All);
                        if (this.m_bOrderXY)
                        {
                            this.m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 12, 0, 0, ReportCellBorder.All);
                            this.m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 12, 0, 0, ReportCellBorder.All);
                        }
                        else
                        {
                            this.m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 12, 0, 0, ReportCellBorder.All);
                            this.m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 12, 0, 0, ReportCellBorder.All);
                        }
                        this.m_Report.AddCell(ReportCellDataType.Number, dZ.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 17, 0, 0, ReportCellBorder.All);
                        iCounter++;
                    }
                }
                // The summary row leaves the name cell empty, prints the stored coordinates in the
                // same m_bOrderXY order as the measurement rows, and ends with AddRow so the next
                // point's header starts on a fresh row.
                this.m_Report.AddRow(true, false);
                this.m_Report.AddCell(ReportCellDataType.String, "", StyleCell_01, 35, 0, 0, ReportCellBorder.All);
                if (this.m_bOrderXY)
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, dAvgX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, dAvgY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                }
                else
                {
                    this.m_Report.AddCell(ReportCellDataType.Number, dAvgY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.Number, dAvgX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                }
                this.m_Report.AddCell(ReportCellDataType.Number, dAvgZ.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 14, 0, 0, ReportCellBorder.All);
                // The width 41 equals 12 + 12 + 17, the three deviation columns from
                // WriteHeader_AvgPoints, so the label fills the space where deviations appear in
                // the rows above.
                this.m_Report.AddCell(ReportCellDataType.String, " (punkt uśredniony)", StyleCell_01, 41, 0, 0, ReportCellBorder.All);
                this.m_Report.AddRow(true, false);
                }
                catch { }
            }
        #endregion Write Averaged Points

        #region Write Datum Points
            /// <summary>
            /// Compares measured points with catalogue points of the same short name. For each
            /// non-hidden measured point it scans the catalogue from the last index down and uses
            /// the first non-hidden entry whose name matches exactly. Two rows follow: catalogue
            /// coordinates, then measured coordinates with differences. The scan is nested, so its
            /// cost grows with the product of the two counts.
            /// </summary>
            private void WriteDatumPoints()
            {
                try
                {
                    // Indexes 0 to 2 are the unbordered styles, and every cell in this section
                    // uses ReportCellBorder.None, so it prints as plain text rows without a grid.
                    ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                    ReportStyle StyleCell_01 = this.m_Report.Data.Styles[1];
                    ReportStyle StyleCell_02 = this.m_Report.Data.Styles[2];

                    string sShortName;
                    string sDatumName;
                    string sLongName;
                    string sDatumLongName;
                    string sSubCode;
                    XYZPoint pTopo = new XYZPoint();
                    GPSPosition pLLH = new GPSPosition();
                    XYZPoint pDatum = new XYZPoint();
                    GPSPosition pDatumLL = new GPSPosition();
                    Boolean bLongNameIsCode = false;
                    Boolean bShow = false;
                    Boolean bHidden = false;
                    Boolean bSurveyResult;
                    string sCopyFile;

					int iMeasuredPoints = 0;
                    // false counts measured points and true counts catalogue points. The two
                    // callbacks share one counter with a flag.
                    iMeasuredPoints = this.m_pPointCount(false);
					int iDatumsPoints = 0;
                    iDatumsPoints = this.m_pPointCount(true);
                    bool bWriteHeader = true;
                    for (int i = iMeasuredPoints - 1; i >= 0; i--)
                    {
                        this.m_pExportTopoPoint(i, out sShortName, out sLongName, out sSubCode,
                                                    out pTopo, out pLLH, out bLongNameIsCode,
                                                    out bShow, out sCopyFile, out bHidden, out bSurveyResult);
                        // bHidden is tested right after the topo export, before the inner loop
                        // overwrites it with each catalogue point's flag. The next outer pass
                        // exports again and refreshes it.
                        if (!bHidden)
						{
                            // Scanning from the end means that when several catalogue entries
                            // share a name, the one with the highest index is used.
                            for (int j = iDatumsPoints - 1; j >= 0; j--)
                            {
                                this.m_pExportDatumPoint(j, out sDatumName, out sDatumLongName, out sSubCode,
                                                             out pDatum, out pDatumLL, out bLongNameIsCode,
                                                             out bShow, out sCopyFile, out bHidden, out bSurveyResult);
                                // String == compares ordinal and case-sensitive, so "P1" and "p1"
                                // do not match. A hidden catalogue point with the matching name is
                                // passed over and the scan continues.
                                if (sDatumName == sShortName && !bHidden)
								{
									// The title and the shared header from WriteHeader_AvgPoints
									// are written once, before the first matched pair. If nothing
									// matches, the section adds nothing.
									if (bWriteHeader)
									{
                                        bWriteHeader = false;
                                        this.m_Report.AddRow(true, false);
                                        this.m_Report.AddCell(ReportCellDataType.String, "Wykaz współrzędnych płaskich i wysokości z pomiaru kontrolnego", StyleHeader_01, 45, 0, 0, ReportCellBorder.None);
                                        this.m_Report.AddRow(true, false);
                                        this.WriteHeader_AvgPoints();
                                    }

                                    double dX;
                                    double dY;
                                    double dZ;
                                    // Differences are measured minus catalogue: 500.010 against
                                    // 500.000 gives dX 0.010. A null Z on either point throws at
                                    // .Value and the catch ends the section.
                                    dX = pTopo.X - pDatum.X;
                                    dY = pTopo.Y - pDatum.Y;
                                    dZ = pTopo.Z.Value - pDatum.Z.Value;
                                    this.m_Report.AddRow(true, false);
                                    this.m_Report.AddCell(ReportCellDataType.String, sShortName, StyleCell_01, 35, 0, 0, ReportCellBorder.None);
                                    if (this.m_bOrderXY)
                                    {
                                        this.m_Report.AddCell(ReportCellDataType.Number, pDatum.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                        this.m_Report.AddCell(ReportCellDataType.Number, pDatum.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                    }
                                    else
                                    {
                                        this.m_Report.AddCell(ReportCellDataType.Number, pDatum.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                        this.m_Report.AddCell(ReportCellDataType.Number, pDatum.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                    }
                                    this.m_Report.AddCell(ReportCellDataType.Number, pDatum.Z.Value.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 14, 0, 0, ReportCellBorder.None);
                                    this.m_Report.AddCell(ReportCellDataType.String, " (współrzędne katalogowe)", StyleCell_01, 19, 0, 0, ReportCellBorder.None);
                                    this.m_Report.AddRow(true, false);

                                    this.m_Report.AddCell(ReportCellDataType.String, sShortName, StyleCell_01, 21, 0, 0, ReportCellBorder.None);
                                    if (this.m_bOrderXY)
                                    {
                                        this.m_Report.AddCell(ReportCellDataType.Number, pTopo.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                        this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                    }
                                    else
                                    {
                                        this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                        this.m_Report.AddCell(ReportCellDataType.Number, pTopo.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.None);
                                    }
                                    this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Z.Value.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_01, 14, 0, 0, ReportCellBorder.None);
                                    this.m_Report.AddCell(ReportCellDataType.Number, dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 9, 0, 0, ReportCellBorder.None);
                                    this.m_Report.AddCell(ReportCellDataType.Number, dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 11, 0, 0, ReportCellBorder.None);
                                    this.m_Report.AddCell(ReportCellDataType.Number, dZ.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 11, 0, 0, ReportCellBorder.None);
                                    // Stops after the first match, so each measured point yields
                                    // at most one pair of rows.
                                    break;
                                }
                            }
						}
                    }
                }
                catch { }
            }
        #endregion Write Datum Points

        #region Write Points
            /// <summary>
            /// Lists measured points: a title, an underline and a header row, then one row per
            /// point that is not hidden and whose type is not 2, 16, 32 or 128. Points are read
            /// from the last index down, and nothing at all is written when the count is 0 or
            /// below.
            /// </summary>
            private void WritePoints()
            {
                try { 
                ReportStyle StyleHeader_01 = this.m_Report.Data.Styles[0];
                ReportStyle StyleHeader_02 = this.m_Report.Data.Styles[1];
                ReportStyle StyleHeader_04 = this.m_Report.Data.Styles[3];
                ReportStyle StyleCell_01 = this.m_Report.Data.Styles[4];
                ReportStyle StyleCell_02 = this.m_Report.Data.Styles[5];

                uint iCodeIndex;
                int iType;
                string sShortName;
                string sLongName;
                string sSubCode;
                XYZPoint pTopo = new XYZPoint();
                GPSPosition pLLH = new GPSPosition();
                Boolean bLongNameIsCode = false;
                Boolean bShow = false;
                Boolean bHidden = false;
                Boolean bSurveyResult = false;
                string sCopyFile;
                int iPoints = 0;
                DateTime dtmSurvey;
                iPoints = this.m_pPointCount(false);
                // The title and header depend on the raw count, so they are written even if every
                // point is later skipped by type or by its hidden flag.
                if (iPoints > 0)
                {
                    this.m_Report.AddRow(true, false);
                    this.m_Report.AddRow(true, false);
                    this.m_Report.AddCell(ReportCellDataType.String, "Wykaz współrzędnych punktów pomierzonych", StyleHeader_01, 41, 0, 0, ReportCellBorder.None);
                    this.m_Report.AddRow(true, false);
                    this.m_Report.AddCell(ReportCellDataType.String, "========================================", StyleHeader_02, 40, 0, 0, ReportCellBorder.None);
                    this.m_Report.AddRow(true, false);
                    this.m_Report.AddRow(true, false);

                    this.m_Report.AddCell(ReportCellDataType.String, "Nr", StyleHeader_04, 35, 0, 0, ReportCellBorder.All);
                    if (this.m_bOrderXY)
                    {
                        this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                        this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    }
                    else
                    {
                        this.m_Report.AddCell(ReportCellDataType.String, this.m_sNorthName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                        this.m_Report.AddCell(ReportCellDataType.String, this.m_sEastName, StyleHeader_04, 21, 0, 0, ReportCellBorder.All);
                    }
                    this.m_Report.AddCell(ReportCellDataType.String, "H", StyleHeader_04, 14, 0, 0, ReportCellBorder.All);
                    this.m_Report.AddCell(ReportCellDataType.String, "Kod", StyleHeader_04, 14, 0, 0, ReportCellBorder.All);

                    // Each iteration queries the type first and exports the point only if the type
                    // passes, so skipped points never reach m_pExportTopoPoint.
                    for (int i = iPoints - 1; i >= 0; i--)
                    {
                        this.m_pointTypeProc(false, i, out iType, out iCodeIndex, out bSurveyResult, out dtmSurvey);

                        // Types 2, 16, 32 and 128 leave the point out of the list. Every other
                        // value, 8192 included, is listed when the point is not hidden.
                        switch (iType)
                        {
                            case 2:
                            case 16:
                            case 32:
                            case 128:
                                continue;
                        }

                        this.m_pExportTopoPoint(i, out sShortName, out sLongName, out sSubCode,
                                                    out pTopo, out pLLH, out bLongNameIsCode,
                                                    out bShow, out sCopyFile, out bHidden, out bSurveyResult);
                        // The hidden flag comes from the topo export, not from the type query, so
                        // it is checked only after the export call.
                        if (!bHidden)
                        {
                            this.m_Report.AddRow(true, false);
                            this.m_Report.AddCell(ReportCellDataType.String, sShortName, StyleCell_01, 35, 0, 0, ReportCellBorder.All);
                            if (this.m_bOrderXY)
                            {
                                this.m_Report.AddCell(ReportCellDataType.Number, pTopo.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                                this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                            }
                            else
                            {
                                this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                                this.m_Report.AddCell(ReportCellDataType.Number, pTopo.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 21, 0, 0, ReportCellBorder.All);
                            }
                            this.m_Report.AddCell(ReportCellDataType.Number, pTopo.Z.Value.ToString("F3", MIRITIA.Core.Common.nfs.nfi), StyleCell_02, 14, 0, 0, ReportCellBorder.All);
                            // The last column, titled "Kod", is filled with the point's long name
                            // as returned by the export callback.
                            this.m_Report.AddCell(ReportCellDataType.String, sLongName, StyleCell_01, 14, 0, 0, ReportCellBorder.All);
                        }
                    }
                }
                }
                catch { }
            }
        #endregion Write Points

        /// <summary>
        /// Hands the finished report to Save together with the Android activity. Export only builds
        /// m_Report in memory, so this has to be called after Export for the sections to be
        /// included.
        /// </summary>
        public void SaveReport(Android.App.Activity context)
        {
            this.m_Report.Save(context); // Generate Report
        }
    }
}
