/*
 * Writes one section of the stakeout report as a table of point-stake results, one row per entry.
 * Heading rows come from tab-separated label strings and are added only once, just before the
 * first row that qualifies. Each data row shows the point name, then station, offset and height
 * differences, formatted through the app's formatting helpers.
 */
using System;

using Android.App;
using Android.OS;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

namespace XPAD.Stakeout
{
    public partial class StakeoutReportActivity : BaseActivity, IOnBarListener
    {
        /// <summary>
        /// Fills the report from m_lstReportData; if no entry qualifies, nothing at all is added,
        /// not even headings or the closing row.
        /// </summary>
        private void FillStationOffsetRows()
        {
            bool bFirst;
            int i;
            string s;
            string sStation;
            string sOffset;
            string sHeight;
            string[] arrValues;
            XPAD.Survey.StakeoutData cEntry;
            MIRITIA.Report.ReportStyle cTitleStyle = report.Data.Styles[(int)ReportStyleName.Title];
            MIRITIA.Report.ReportStyle cColumnTitleStyle = report.Data.Styles[(int)ReportStyleName.Header];
            MIRITIA.Report.ReportStyle cRegularStyle = report.Data.Styles[(int)ReportStyleName.Cell];
            // A new style named "CENTERED" is added to the report on every call; it is used for
            // the first column and the point name.
            MIRITIA.Report.ReportStyle cCenteredStyle = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center, "CENTERED");

            bFirst = true;
            // Walks the list from last to first, so the newest entries appear at the top of the
            // table.
            for (i = m_lstReportData.Count - 1; i >= 0; i--)
            {
                cEntry = m_lstReportData[i];

                if (cEntry.ReportDataType == XPAD.Survey.StakeoutDataType.PointStake || cEntry.ReportDataType == XPAD.Survey.StakeoutDataType.PointStake || cEntry.ReportDataType == XPAD.Survey.StakeoutDataType.PointStake)
                {
                    if (bFirst == true)
                    {
                        // The label is split on tab characters (char 9), and the first five parts
                        // fill the five header cells; a label with fewer parts throws
                        // IndexOutOfRangeException.
                        s = Labels[29];
                        char[] delimiter = new char[]{ (char) 9};
                        arrValues = s.Split(delimiter);
                        report.AddRow(true, true);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[0], cColumnTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[1], cColumnTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[2], cTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[3], cTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[4], cTitleStyle);

                        s = Labels[33];
                        // The second heading label is also split on tab characters, and also needs
                        // at least five parts.
                        char[] delimiter2 = new char[]{ (char) 9};
                        arrValues = s.Split(delimiter2);
                        report.AddRow(true, true);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[0], cCenteredStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[1], cColumnTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[2], cTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[3], cTitleStyle);
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrValues[4], cTitleStyle);

                        bFirst = false;
                    }

                    // Each difference is computed before formatting; for example, staked station
                    // 105.20 and target station 100.00 give 5.20, with the sign kept.
                    sStation = AppState.Formatting.FormatDistance(cEntry.StakedStation - cEntry.TargetStation, false);
                    sOffset = AppState.Formatting.FormatName(cEntry.StakedOffset - cEntry.TargetOffset, false);
                    // A height difference needs both Z values; if either is missing, the
                    // placeholder "-----" is shown instead.
                    if (cEntry.StakedPosition.Z.IsValue == true && cEntry.TargetPosition.Z.IsValue == true)
                        sHeight = AppState.Formatting.FormatHeight(cEntry.TargetPosition.Z.Value - cEntry.StakedPosition.Z.Value, false);
                    else
                        sHeight = "-----";

                    report.AddRow(true, true);
                    // The first column is left blank so that data rows line up under the
                    // five-column headings.
                    report.AddCell(MIRITIA.Report.ReportCellDataType.String, "", cCenteredStyle);
                    report.AddCell(MIRITIA.Report.ReportCellDataType.String, cEntry.StakedPoint,  cCenteredStyle);
                    report.AddCell(MIRITIA.Report.ReportCellDataType.String, sStation,  cRegularStyle);
                    report.AddCell(MIRITIA.Report.ReportCellDataType.String, sOffset,  cRegularStyle);
                    if (sHeight == "-----")
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, sHeight, cRegularStyle);
                    else
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, sHeight, cRegularStyle);
                }
            }

            // A closing row follows the table only when at least one entry was written, since
            // bFirst is cleared only then.
            if (bFirst == false)
                report.AddRow(true, true);
        }
    }
}
