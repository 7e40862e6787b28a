/*
 * Builds a table of RTK measurements inside a caller-supplied XPADReport. The constructor
 * registers nine cell styles in a fixed order, and WriteHeader and Export later fetch them back by
 * position. Export writes two header rows, then reads records through three caller-supplied
 * callbacks (record count, record type, record detail). It keeps the records of type 302 that are
 * not rejected and groups them by session name into points through TPointHelper. The
 * single-measure flag chooses whether the rows list points with exactly one measurement or points
 * with several; the latter also get three columns of averaged coordinates. Progress goes out
 * through OnSetProgressBar and ends at 100 whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MIRITIA.Core;
using MIRITIA.ImportExport;
using MIRITIA.Report;
namespace XPADImpExp
{
    /// <summary>
    /// Holds one report and one mode flag per instance; the constructor must have run SetStyles
    /// before Export, because both writers index the styles it adds.
    /// </summary>
    public class RTKExport
    {
        /// <summary>
        /// Report that receives every style, row and cell; it is supplied by the caller and written
        /// to in place.
        /// </summary>
        private XPADReport m_Report;
        private string m_sFileName;
        /// <summary>
        /// When true, only points with exactly one measurement are listed and the three average
        /// columns are left out of both header rows and data rows; when false, only points with two
        /// or more are listed.
        /// </summary>
        private bool m_bOnlySingleMeasure;
        //Progress
        public event UpdateProgressProc OnSetProgressBar;
        /// <summary>
        /// Calls SetStyles here so the styles exist at positions 0 to 8 before WriteHeader or
        /// Export looks them up.
        /// </summary>
        public RTKExport(string sDocumentName, XPADReport report, bool bOnlySingleMeasure)
        {
            m_sFileName = sDocumentName;
            m_bOnlySingleMeasure = bOnlySingleMeasure;
            string sFilePath = Path.GetDirectoryName(sDocumentName);
            Path.Combine(sFilePath, m_sFileName);
            m_Report = report;
            SetStyles();
            OnSetProgressBar = null;
        }
        /// <summary>
        /// Export and WriteHeader fetch styles from m_Report.Data.Styles by position, matching the
        /// numbered order of the calls below, so inserting, removing or reordering a call shifts
        /// every later index.
        /// </summary>
        private void SetStyles()
        {
            // 0: fill
            ReportStyle stylePoint = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            stylePoint.StyleFont.Bold = false;
            stylePoint.Border = ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom;
            // Style 0 shades all rows of odd-numbered points in Export (first, third, ...).
            stylePoint.BackgroundColor = "#CCFFCC";
            // 1: fill
            ReportStyle styleEquipment = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleEquipment.StyleFont.Bold = false;
            styleEquipment.Border = ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom;
            // Style 1 is used for all rows of even-numbered points in Export, so consecutive
            // points alternate between styles 0 and 1.
            styleEquipment.BackgroundColor = "";
            // 2: fill
            ReportStyle styleMerge = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleMerge.StyleFont.Bold = false;
            styleMerge.Border = ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom;
            // Style 2 is used by WriteHeader for the blank cells of the first header row and for
            // most label cells of the second.
            styleMerge.BackgroundColor = "#B8CCE4";
            styleMerge.WrapText = 1;
            // 3: Rotation
            ReportStyle styleRotation = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleRotation.StyleFont.Bold = false;
            styleRotation.Border = ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom;
            styleRotation.BackgroundColor = "#B8CCE4";
            // Style 3 turns the text by 90 degrees; WriteHeader uses it for the labels of the
            // narrow columns such as the width-5 session column and the width-7 epoch, Hz and
            // satellite columns.
            styleRotation.Rotation = 90;
            styleRotation.WrapText = 1;

            // 4: Hide lien
            ReportStyle styleHide = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleHide.StyleFont.Bold = false;
            styleHide.BackgroundColor = "#B8CCE4";
            styleHide.WrapText = 1;

            // 5: style Left Right
            m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);

            // 6: style
            ReportStyle styleLeft = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleLeft.StyleFont.Bold = false;
            // The left, centre and right band styles each leave out the inner borders, so three
            // adjacent header cells draw as one framed box around a title.
            styleLeft.Border = ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Bottom;
            styleLeft.BackgroundColor = "#B8CCE4";
            styleLeft.WrapText = 1;

            // 7: style
            ReportStyle styleCenter = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleCenter.StyleFont.Bold = false;
            styleCenter.Border = ReportCellBorder.Top | ReportCellBorder.Bottom;
            styleCenter.BackgroundColor = "#B8CCE4";
            styleCenter.WrapText = 1;

            // 8: style
            ReportStyle styleRight = m_Report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 8);
            styleRight.StyleFont.Bold = false;
            styleRight.Border = ReportCellBorder.Top |ReportCellBorder.Right | ReportCellBorder.Bottom;
            styleRight.BackgroundColor = "#B8CCE4";
            styleRight.WrapText = 1;
        }
        /// <summary>
        /// Writes the header first, then the data rows. The three names label the coordinate
        /// columns in the header only. Returns false when a record cannot be read or a row
        /// cannot be written; the report is then incomplete.
        /// </summary>
        public bool Export(TExternal_MeasBookCount measCountProc,
                           TExternal_MeasBookType measTypeProc,
                           TExternal_ExportMeasBookGPS exportMeasProc,
                           string sEastName, string sNorthName, string sElevName)
        {
            // Stays false unless every data row has been written; the outer catch is empty, so any
            // failure after the read loop simply leaves it false.
            bool bRet = false;
            try{
                // The header goes in before any record is read, so even a failed export leaves
                // both header rows in the report.
                WriteHeader(sEastName, sNorthName, sElevName);                
                TPointHelper helper = new TPointHelper();
                TMeasure measure;
                bool bSkip, bRejected;
                // Below, only the session name, start time, epoch, the five counts I1 to I5, RMS,
                // PDOP, solution type, antenna height, grid coordinates and the rejected flag are
                // used; the other out values are received and dropped.
                string sSessionName, S0, S2, S3, S4, sSolutionType;
                XYZPoint XYZ, GridXYZ;
                GPSPosition GPS, GridGPS;
                double
                    D0, dAntennaHeight, dRMS, D3, dPDOP, D5, D6, D7,
                    D8, D9, D10, D11, D12, D13;
                DateTime StartDateTime, EndDateTime, CoordinateDateTime;
                int I1, I2, I3, I4, I5, iEpoch;
                int iTimeInterval;
                uint dwSessionID;
                short nValue;
                float
                    SessionRMS_E,
                    SessionRMS_N,
                    SessionRMS_H;
                // Any exception inside the read loop ends the export, and false tells the caller
                // that the report misses the remaining records.
                try
                {
                    // Holds the record count returned by measCountProc; a count of zero or less
                    // skips the loop and yields a header-only report.
                    iTimeInterval = measCountProc();
                    int iCount = 0;
                    // Records are read from the last index down to 0. Points therefore appear in
                    // the order their last record is met, and within a point session 1 is the
                    // highest-indexed record.
                    for (int i = iTimeInterval - 1; i >= 0; i--) {
                        iCount++;
                        // Reports every tenth record. With 250 records, iCount 50 sends
                        // (int)(100.0*50/250) = 20. Because iCount is at least 1 inside the loop,
                        // the count is never zero at the division.
                        if (iCount % 10 == 0 && OnSetProgressBar != null)
                        {
                            //Progress
                            OnSetProgressBar((int)(100.0 * iCount / iTimeInterval));
                        }
                        int iRecordType;
                        int iObjectType;
                        uint iObjectIndex;
                        measTypeProc(i, out iRecordType, out iObjectType, out iObjectIndex);
                        // Records of any other type are skipped without being read in detail.
                        if (iRecordType == 302)
                        {
                            exportMeasProc(i, out dwSessionID, out sSessionName, out S0, out S2, out S3, out S4, out XYZ, out GPS, out GridXYZ, out GridGPS,
                                out D0, out dAntennaHeight, out dRMS, out D3, out dPDOP, out D5, out D6, out D7, out nValue, out sSolutionType,
                                out D8, out D9, out D10, out D11, out D12, out D13, out I1, out I2, out I3, out I4, out I5, out iEpoch,
                                out bSkip, out bRejected, out StartDateTime, out EndDateTime, out CoordinateDateTime, out SessionRMS_E, out SessionRMS_N, out SessionRMS_H);
                            // Rejected records are dropped here, so they count neither toward a
                            // point's measurements nor toward its averages.
                            if (!bRejected)
                            {
                                // Hz is fixed at 1, and the satellite count is the sum of the five
                                // counts, for example 8+6+3+0+0 = 17. The mount point is a fixed
                                // string, and the coordinates come from the grid point, not the
                                // GPS position.
                                measure = new TMeasure(
                                    StartDateTime,
                                    iEpoch,
                                    1,
                                    I1 + I2 + I3 + I4 + I5,
                                    dRMS,
                                    dPDOP,
                                    sSolutionType,
                                    "RTCM31",
                                    dAntennaHeight,
                                    GridXYZ.X,
                                    GridXYZ.Y,
                                    GridXYZ.Z.Value);
                                // The session name becomes the point key, so records sharing a
                                // session name are merged into one point and listed under that
                                // name.
                                helper.AddMeasure(sSessionName, measure);
                            }
                        }
                    }
                }catch(Exception)
                {
                    // Returning here still runs the outer finally, so the progress callback
                    // receives 100 before the caller sees false.
                    return false;
                }
                // Only styles 0 and 1 are used for data; which one applies depends on the point's
                // position in the filtered list, not on the row.
                ReportStyle PointStyle = m_Report.Data.Styles[0];
                ReportStyle LeftStyle = m_Report.Data.Styles[1];
                // Counts points, not rows, starting at 1, so every row of the first point uses
                // style 0.
                int iRowIndex = 1;
                // The two modes keep disjoint sets of points. A point can never have zero
                // measurements, because TPoint is always created with one.
                if (m_bOnlySingleMeasure)
                    helper.lstPoint = helper.lstPoint.Where(p => p.lstMeasure.Count == 1).ToList();
                else
                    helper.lstPoint = helper.lstPoint.Where(p => p.lstMeasure.Count > 1).ToList();
                foreach (TPoint point in helper.lstPoint)
                {
                    // Opens the first row of a point; its first cell carries the point name and
                    // the later rows of the same point get a blank cell in its place.
                    m_Report.AddRow(true, false);
                    if (iRowIndex % 2 == 1)
                        m_Report.AddCell(ReportCellDataType.String, point.PointName, PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                    else
                        m_Report.AddCell(ReportCellDataType.String, point.PointName, LeftStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                    // Session number shown in the second column, counting 1, 2, ... within the
                    // current point.
                    int iCol = 1;
                    foreach (RTKExport.TMeasure mea in point.lstMeasure)
                    {
                        // Each further measurement of the point starts a new row with a blank name
                        // cell, so its cells stay under the same columns as the first row.
                        if(iCol>1)
                        {
                            m_Report.AddRow(true, false);
                            if (iRowIndex % 2 == 1)
                                m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            else
                                m_Report.AddCell(ReportCellDataType.String, "", LeftStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                        }
                        // The widths 10, 5, 35, 7, 7, 7, 12, 10, 20, 20, 21, 17, 17, 22 follow the
                        // label cells in WriteHeader one for one. A column added or moved here
                        // must be added or moved there too.
                        if (iRowIndex % 2 == 1)
                        {
                            m_Report.AddCell(ReportCellDataType.Number, iCol.ToString(), PointStyle, 5, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            // No format provider is passed, so the '/' and ':' separators come
                            // from the current culture, while the F3 numbers below use the nfs.nfi
                            // provider.
                            m_Report.AddCell(ReportCellDataType.String, mea.Date.ToString("dd/MM/yyyy HH:mm:ss"), PointStyle, 35, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Epoch.ToString(), PointStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Hz.ToString(), PointStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Satellites.ToString(), PointStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            // F3 rounds to three decimals, so an RMS of 0.01234 prints as 0.012.
                            m_Report.AddCell(ReportCellDataType.Number, mea.RMS.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 12, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.PDOP.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.String, mea.SolutionType, PointStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.String, mea.MountPoint, PointStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.AntennaHeight.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 21, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.H.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 22, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                        }
                        else
                        {
                            m_Report.AddCell(ReportCellDataType.Number, iCol.ToString(), LeftStyle, 5, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.String, mea.Date.ToString("dd/MM/yyyy HH:mm:ss"), LeftStyle, 35, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Epoch.ToString(), LeftStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Hz.ToString(), LeftStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Satellites.ToString(), LeftStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.RMS.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 12, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.PDOP.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.String, mea.SolutionType, LeftStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.String, mea.MountPoint, LeftStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.AntennaHeight.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 21, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                            m_Report.AddCell(ReportCellDataType.Number, mea.H.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 22, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                        }
                        // The extra three columns match the second band and the three labels that
                        // WriteHeader adds in the same mode.
                        if(!m_bOnlySingleMeasure)
                        {
                            // The averages go only on the point's first row. For example, heights
                            // 50.100 and 50.120 show 50.110 on row 1, and row 2 gets blanks.
                            if (iCol == 1)
                            {
                                if (iRowIndex % 2 == 1)
                                {
                                    m_Report.AddCell(ReportCellDataType.Number, point.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.Number, point.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.Number, point.H.ToString("F3", MIRITIA.Core.Common.nfs.nfi), PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                }
                                else
                                {
                                    m_Report.AddCell(ReportCellDataType.Number, point.X.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.Number, point.Y.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.Number, point.H.ToString("F3", MIRITIA.Core.Common.nfs.nfi), LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                }
                            }
                            else
                            {
                                // Blank cells give the later rows the same cell count as the
                                // first, so the styled grid has no gaps.
                                if (iRowIndex % 2 == 1)
                                {
                                    m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                }
                                else
                                {
                                    m_Report.AddCell(ReportCellDataType.String, "", LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.String, "", LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                    m_Report.AddCell(ReportCellDataType.String, "", LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                                }
                            }
                        }
                        iCol++;
                    }
                    // Advances once per point, which is what makes the shading switch between
                    // points rather than between rows.
                    iRowIndex++;
                }
                // Reached only after every point and measurement has been written.
                bRet = true;
            }catch{
            }finally{
                //Progress
                if (OnSetProgressBar != null)
                {
                    //Progress
                    OnSetProgressBar(100);
                }
            }
            return bRet;
        }
       
        /// <summary>
        /// Writes two rows: a band row with blank cells over the measurement columns and one or two
        /// titled coordinate bands, then a row of column labels. The labels use the same widths and
        /// order as Export's data cells.
        /// </summary>
        private void WriteHeader(string sEastName, string sNorthName, string sElevName)
        {
            // Styles 2 to 8 belong to the header. Styles 0 and 1 belong to data rows.
            ReportStyle PointStyle = m_Report.Data.Styles[2];
            ReportStyle EquipStyle = m_Report.Data.Styles[3];
            ReportStyle HideStyle = m_Report.Data.Styles[4];
            ReportStyle LeftRightStyle = m_Report.Data.Styles[5];
            ReportStyle LeftStyle = m_Report.Data.Styles[6];
            ReportStyle CenterStyle = m_Report.Data.Styles[7];
            ReportStyle RightStyle = m_Report.Data.Styles[8];
            // The blank cells in this row repeat the data column widths, so the bands sit above
            // the coordinate columns only.
            m_Report.AddRow(true, false);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 5, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 35, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 12, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", PointStyle, 21, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            // Left, centre and right cells together frame the title over the three coordinate
            // columns (widths 17, 17, 22).
            m_Report.AddCell(ReportCellDataType.String, "", LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "COORDINATES", CenterStyle, 17, 0, 0, ReportCellBorder.Top | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "", RightStyle, 22, 0, 0, ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            // The second band sits over the three average columns that Export adds in
            // multi-measure mode.
            if (!m_bOnlySingleMeasure)
            {
                m_Report.AddCell(ReportCellDataType.String, "", LeftStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Bottom);
                m_Report.AddCell(ReportCellDataType.String, "ABSOLUTE COORDINATES(ITRF-TM 3°30° E)", CenterStyle, 17, 0, 0, ReportCellBorder.Top | ReportCellBorder.Bottom);
                m_Report.AddCell(ReportCellDataType.String, "", RightStyle, 17, 0, 0, ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            }
            // Second header row; each label lines up with the data cell of the same width in
            // Export.
            m_Report.AddRow(true, false);
            m_Report.AddCell(ReportCellDataType.String, "Point number", PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            // EquipStyle is style 3, so the session, epoch, Hz, satellite, solution type, mount
            // point and antenna labels are drawn turned by 90 degrees.
            m_Report.AddCell(ReportCellDataType.String, "Session No.", EquipStyle, 5, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Session Date&Time (UTC)", PointStyle, 35, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Number of Epoch", EquipStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Hz", EquipStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Number of Satellite", EquipStyle, 7, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "RMS (m)", PointStyle, 12, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "PDOP", PointStyle, 10, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Solution Type", EquipStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Mountpoint (VRS,FKP,MAC)", EquipStyle, 20, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Antenna Height", EquipStyle, 21, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            // The caller's axis names go inside the labels. An east name of "E" gives "(E)(m)",
            // and an elevation name of "h" gives "Elipsoidal Height (h)(m)".
            m_Report.AddCell(ReportCellDataType.String, "(" + sEastName +")(m)", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "(" + sNorthName + ")(m)", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            m_Report.AddCell(ReportCellDataType.String, "Elipsoidal Height (" + sElevName + ")(m)", PointStyle, 22, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            // The labels over the average columns repeat the axis names without the "Elipsoidal
            // Height" text.
            if (!m_bOnlySingleMeasure)
            {
                m_Report.AddCell(ReportCellDataType.String, "(" + sEastName + ")(m)", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                m_Report.AddCell(ReportCellDataType.String, "(" + sNorthName + ")(m)", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
                m_Report.AddCell(ReportCellDataType.String, "(" + sElevName + ")(m)", PointStyle, 17, 0, 0, ReportCellBorder.Left | ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            }
        }
       #region Struct
        /// <summary>
        /// One accepted record as one table row. Export fills Hz with 1 and MountPoint with a fixed
        /// string, and X, Y and H come from the record's grid coordinates.
        /// </summary>
        internal class TMeasure
        {
            public DateTime Date;
            public int Epoch;
            public int Hz;
            public int Satellites;
            public double RMS;
            public double PDOP;
            public string SolutionType;
            public string MountPoint;
            public double AntennaHeight;
            public double X;
            public double Y;
            public double H;
            public TMeasure()
            {
            }
            public TMeasure(DateTime dtDate, int iEpoch, int iHz, int iSatellites, double dRMS, double dPDOP, string sSolutionType, string sMountPoint, double dAntennaHeight, double dX, double dY, double dH)
            {
                this.Date = dtDate;
                this.Epoch = iEpoch;
                this.Hz = iHz;
                this.Satellites = iSatellites;
                this.RMS = dRMS;
                this.PDOP = dPDOP;
                this.SolutionType = sSolutionType;
                this.MountPoint = sMountPoint;
                this.AntennaHeight = dAntennaHeight;
                this.X = dX;
                this.Y = dY;
                this.H = dH;
            }
        }
        /// <summary>
        /// All accepted measurements that share one session name. The name is shown in the first
        /// column, and X, Y and H feed the average columns.
        /// </summary>
        internal class TPoint
        {
            public string PointName;
            public List<TMeasure> lstMeasure;
            /// <summary>
            /// A point is always created with its first measurement, so the list is never empty
            /// after construction.
            /// </summary>
            public TPoint(string sPointName, TMeasure measure)
            {
                this.PointName = sPointName;
                lstMeasure = new List<TMeasure>();
                lstMeasure.Add(measure);
            }
            public void AddMeasure(TMeasure measure)
            {
                // Recreates the list if it has been set to null, since lstMeasure is a public
                // field.
                if (lstMeasure == null) lstMeasure = new List<TMeasure>();
                lstMeasure.Add(measure);
            }
            /// <summary>
            /// Mean of the measurements' X values, worked out again on each read. For example,
            /// 100.000 and 100.010 give 100.005.
            /// </summary>
            public double X
            {
                get
                {
                    double dX = 0;
                    // An empty or null list returns 0 instead of dividing by zero.
                    if (lstMeasure != null && lstMeasure.Count > 0)
                    {
                        foreach (var measure in lstMeasure)
                        {
                            dX += measure.X;
                        }
                        dX = dX / lstMeasure.Count;
                    }
                    return dX;
                }
            }
            /// <summary>
            /// Same averaging as X, applied to the Y values.
            /// </summary>
            public double Y
            {
                get
                {
                    double dY = 0;
                    if (lstMeasure != null && lstMeasure.Count > 0)
                    {
                        foreach (var measure in lstMeasure)
                        {
                            dY += measure.Y;
                        }
                        dY = dY / lstMeasure.Count;
                    }
                    return dY;
                }
            }
            /// <summary>
            /// Same averaging as X, applied to the heights.
            /// </summary>
            public double H
            {
                get
                {
                    double dH = 0;
                    if (lstMeasure != null && lstMeasure.Count > 0)
                    {
                        foreach (var measure in lstMeasure)
                        {
                            dH += measure.H;
                        }
                        dH = dH / lstMeasure.Count;
                    }
                    return dH;
                }
            }
        }
        /// <summary>
        /// Groups measurements into points by name and keeps the points in the order each name was
        /// first added.
        /// </summary>
        internal class TPointHelper
        {
            public List<TPoint> lstPoint;
            public TPointHelper()
            {
                lstPoint = new List<TPoint>();
            }
            /// <summary>
            /// Scans the list from the start and appends to the first point whose name is equal
            /// under ordinal, case-sensitive string comparison; otherwise it creates a point at the
            /// end. Two null names count as equal.
            /// </summary>
            public void AddMeasure(string sPointName, TMeasure measure)
            {
                bool isExist = false;
                for (int i = 0; i < lstPoint.Count;i++ )
                {
                    if(lstPoint[i].PointName==sPointName)
                    {
                        // Adds straight to the point's list. The list cannot be null here, because
                        // points only come from the TPoint constructor, which creates it.
                        lstPoint[i].lstMeasure.Add(measure);
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                    lstPoint.Add(new TPoint(sPointName,measure));
            }
        }
        #endregion
    }
}
