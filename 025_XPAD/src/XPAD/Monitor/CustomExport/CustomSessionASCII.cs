/*
 * Exports monitoring session results to an ASCII text file, one line per session that has results.
 * Execute replaces any existing file, builds the list of points of four chosen types from the
 * survey, then walks the report from its last item to its first and writes a station line for
 * each. Each line holds the session date, time and ID, then one three-field group per listed
 * point, so columns line up across sessions. The point list must be filled before lines are
 * written, because WriteStationLine reads it.
 */
using Surveying;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using XPAD.Survey;

namespace XPAD.Monitor.CustomExport
{
    public class CustomSessionASCII
    {
        private List<TResultReportSessionItem> theReport;
        private string FileName;
        /// <summary>
        /// Supplies the survey points, the coordinate order and the number formatting used on each
        /// line.
        /// </summary>
        private CommandLineInvoker doc;
        /// <summary>
        /// Points that get a column group on every line; filled by InitTemporaryPointList.
        /// </summary>
        private List<TTopoPoint> thePoints;
        public CustomSessionASCII(List<TResultReportSessionItem> report, string fileName, CommandLineInvoker doc)
        {
            this.theReport = report;
            this.FileName = fileName;
            this.doc = doc;
        }

        public void Execute()
        {
            // Deleting first means the append-mode writer below starts an empty file rather than
            // adding to an older export.
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            StreamWriter theFile = new StreamWriter(this.FileName, true, Encoding.ASCII);
            try
            {
                try
                {
                    InitTemporaryPointList();
                    // Sessions are written in reverse report order, and a session with no results
                    // gets no line.
                    for (int i = theReport.Count - 1; i >= 0; i--)
                    {
                        if (theReport[i].Result.Count > 0)
                            WriteStationLine(theFile, theReport[i]);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // Runs even if writing stopped early, so a partly written file is still flushed
                // and closed.
                theFile.Flush();
                theFile.Close();
            }
        }

        private void InitTemporaryPointList()
        {
            thePoints = new List<TTopoPoint>();
            TTopoPoint thePoint;
            // Walking from the end puts the columns in reverse of the survey's point order.
            for (int i = doc.Survey.TopoPoints.Count - 1; i >= 0; i--)
            {
                thePoint = (TTopoPoint)doc.Survey.TopoPoints[i];
                // Only points of these four types become columns; the enum values are compared as
                // integers.
                if ((int)thePoint.PointType == (int)EPointType.R ||
                    (int)thePoint.PointType == (int)EPointType.SR ||
                    (int)thePoint.PointType == (int)EPointType.InRo ||
                    (int)thePoint.PointType == (int)EPointType.OutRo)
                {
                    thePoints.Add(thePoint);
                }
            }

        }
        private void WriteStationLine(StreamWriter theFile, TResultReportSessionItem sessionItem)
        {
            string theString = "";
            DateTime tempDate = sessionItem.Date.ToLocalTime();
            theString += tempDate.ToString("dd/MM/yyyy") + "\t" + MIRITIA.Core.Common.TimeToStringLong(sessionItem.Date.ToLocalTime()) + "\t";
            theString += sessionItem.IDSession;
            bool found = false;
            TResultReportSession_PointItem ThePoint = null;
            foreach (TTopoPoint thePoint in this.thePoints)
            {
                // found is reset for each point, so ThePoint, which keeps the last match, is
                // written only when this point itself matched.
                found = false;
                for (int i = 0; i < sessionItem.Result.Count; i++)
                {
                    // A point not marked Used counts as missing, and the first result with a
                    // matching name wins.
                    if (sessionItem.Result[i].Point == thePoint.PointName && thePoint.Used)
                    {
                        found = true;
                        ThePoint = sessionItem.Result[i];
                        break;
                    }
                }
                if (found && ThePoint != null)
                {
                    theString += "\t";
                    // CoordOrderXY decides whether DX or DY comes first; DZ is always last.
                    if (doc.LineStore.CoordinateOptions.CoordOrderXY)
                    {
                        theString += doc.LineStore.FormatAngle(ThePoint.DX, false) + "\t";
                        theString += doc.LineStore.FormatAngle(ThePoint.DY, false) + "\t";
                    }
                    else
                    {
                        theString += doc.LineStore.FormatAngle(ThePoint.DY, false) + "\t";
                        theString += doc.LineStore.FormatAngle(ThePoint.DX, false) + "\t";
                    }
                    theString += doc.LineStore.FormatAngle(ThePoint.DZ, false);
                }
                else
                {
                    // An empty group still emits three tabs, like a filled one, so later columns
                    // stay aligned: with two points where only the second matched, the line reads
                    // date, time, ID, three empty fields, then that point's three values.
                    theString += "\t";
                    theString += "";
                    theString += "" + "\t";
                    theString += "\t" + "";
                }
            }
            theFile.Write(theString + MIRITIA.Core.Common.CR);
        }
    }
}
