/*
 * Builds the cadastral measurement report for the field book screen. CreateReport sets up a
 * landscape report named after SurveyActivity.SurveyMeasureReportFileName in the survey file's
 * folder, keeps it in the shared report field, and hands BuildReportStyles to a WaitingDialogTask.
 * BuildReportStyles registers the styles and then calls the section writers in a fixed order on
 * that same report, and its bool result goes to OnReportBuilt, which saves only on success.
 * AddReportHeader writes the opening block. WritePointRow writes one fixed-width text line
 * comparing a measured point with a known point.
 */
using System;
using System.Text;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;


using System.IO;

using Android.Util;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using MIRITIA.Core;

using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Report;
using MIRITIA.Dialogs;





namespace XPAD.Survey
{
    using m_Fragment = Android.Support.V4.App.Fragment;

    public partial class FieldBookFragment : m_Fragment, IActionItemClickListener, IPopupDismissListener
    {

        #region

        /// <summary>
        /// Writes the measured name and coordinates, then the known ones, then known minus measured
        /// differences. The line is written only when both points are given; if either is null
        /// nothing is written. For example, measured X 100.00 and known X 100.03 give an X
        /// difference of 0.03.
        /// </summary>
        void WritePointRow(StreamWriter SWriter, FieldbookMeasureTPS aMeasH, TTopoPoint aTM)
        {
            if (aMeasH != null)
            {

                if (aTM != null)
                {
                    double xe, ye, xp, yp;
                    // When this option is false, X and Y are swapped for both points before the
                    // differences are taken, so each difference stays under its own column. For
                    // example, measured (10, 20) and known (11, 22) give xe 20 and xp 22, so the
                    // first difference is 2.
                    if (surveyConfig.LineStore.CoordinateOptions.CoordOrderXY == true)
                    {
                        xe = aMeasH.PointPos.X;
                        ye = aMeasH.PointPos.Y;
                        xp = aTM.PointPosition.X;
                        yp = aTM.PointPosition.Y;
                    }
                    else
                    {
                        xe = aMeasH.PointPos.Y;
                        ye = aMeasH.PointPos.X;
                        xp = aTM.PointPosition.Y;
                        yp = aTM.PointPosition.X;
                    }
                    // Column widths all come from Surveying.ConstantTable, so the measured, known
                    // and difference groups only line up when those widths match the header row
                    // that goes with this line. A point without a height leaves its height and
                    // the height difference empty.
                    WriteLine2(SWriter, PadRightFill(aMeasH.PointName, Surveying.ConstantTable.GetInt(173367)) +
                        PadLeftFill(surveyConfig.LineStore.FormatDistanceAlt(xe), Surveying.ConstantTable.GetInt(173375)) +
                        PadLeftFill(surveyConfig.LineStore.FormatDistanceAlt(ye), Surveying.ConstantTable.GetInt(173383)) +
                        PadLeftFill(aMeasH.PointPos.Z.IsValue ? surveyConfig.LineStore.FormatHeight(aMeasH.PointPos.Z.Value) : "", Surveying.ConstantTable.GetInt(173391)) +
                        "  " +
                        PadRightFill(aTM.PointName, Surveying.ConstantTable.GetInt(173403)) +
                        PadLeftFill(surveyConfig.LineStore.FormatDistanceAlt(xp), Surveying.ConstantTable.GetInt(173411)) +
                        PadLeftFill(surveyConfig.LineStore.FormatDistanceAlt(yp), Surveying.ConstantTable.GetInt(173419)) +
                        PadLeftFill(aTM.PointPosition.Z.IsValue ? surveyConfig.LineStore.FormatHeight(aTM.PointPosition.Z.Value) : "", Surveying.ConstantTable.GetInt(173427)) +
                        "  " +
                        PadLeftFill(surveyConfig.LineStore.FormatName(xp - xe), Surveying.ConstantTable.GetInt(173439)) +
                        PadLeftFill(surveyConfig.LineStore.FormatName(yp - ye), Surveying.ConstantTable.GetInt(173447)) +
                        PadLeftFill(aTM.PointPosition.Z.IsValue && aMeasH.PointPos.Z.IsValue ? surveyConfig.LineStore.FormatHeight(aTM.PointPosition.Z.Value - aMeasH.PointPos.Z.Value) : "", Surveying.ConstantTable.GetInt(173455))
                        );
                }
            }
        }

        #endregion


        #region REPORT TOOLS

        internal void CreateReport()
        {
            // The report lands in the same folder as the survey file, so moving the survey file
            // moves where reports are written.
            string XPADReportsPath = System.IO.Path.GetDirectoryName(surveyConfig.FilePath);
            string ReportFilename = System.IO.Path.Combine(XPADReportsPath, SurveyActivity.SurveyMeasureReportFileName);
            // The report is kept in a field so that the task's work method and OnReportBuilt both
            // act on this same instance; creating a new one between them would save an empty
            // report.
            report = new MIRITIA.Report.XPADReport(ReportFilename, Application.Context.GetString(Resource.String.MeasureCadastral), XPAD.ImportExport.ShareFileActivity2.ShowShareFile);
            report.Orientation = MIRITIA.Report.ReportOrientation.Landscape;
            // Any nonzero setting turns cell margins on and only zero turns them off.
            report.UseCellMargin = (MainActivity.AppActivity.AppSettings.ReportSettings.UseCellMargin != 0) ? true : false;
            // BuildReportStyles is the task's work and OnReportBuilt receives its bool result, so
            // saving happens only after every section has been written.
            WaitingDialogTask MyTask = new WaitingDialogTask(SurveyActivity, SurveyActivity.PageTitles[20], SurveyActivity.PageTitles[54], BuildReportStyles,
                OnReportBuilt);
            // The one empty string is the task's parameter; BuildReportStyles builds everything
            // from fields and settings instead of from its parameters.
            MyTask.Execute("");//AsyncTask
        }
        bool BuildReportStyles(
           WaitingDialogTaskUpdateMessage UpdateMessageProcedure,
           params Java.Lang.String[] parameters)
        {
            bool ret = false;
            try
            {
                // Each AddStyle appends to the report's style list, so the call order fixes each
                // style's index. Add new styles after the existing ones so that the indices
                // AddReportHeader relies on do not shift.
                MIRITIA.Report.ReportStyle DefaultStyle = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Left, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                DefaultStyle.StyleFont.Bold = false;
                MIRITIA.Report.ReportStyle RStyleResult = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleResult.StyleFont.Bold = false;
                MIRITIA.Report.ReportStyle RStyleBoldLeft = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Left, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleBoldLeft.StyleFont.Bold = true;
                MIRITIA.Report.ReportStyle RStyleBoldCenter = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleBoldCenter.StyleFont.Bold = true;
                MIRITIA.Report.ReportStyle RStyleBoldRight = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Right, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleBoldRight.StyleFont.Bold = true;
                MIRITIA.Report.ReportStyle RStyleRow = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleRow.StyleFont.Bold = true;
                RStyleRow.Border = MIRITIA.Report.ReportCellBorder.None;

                MIRITIA.Report.ReportStyle RStyleRowHeaderBorder = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleRowHeaderBorder.StyleFont.Bold = true;
                RStyleRowHeaderBorder.Border = MIRITIA.Report.ReportCellBorder.Bottom;
                MIRITIA.Report.ReportStyle RStyleRowBorder = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleRowBorder.StyleFont.Bold = true;
                RStyleRowBorder.Border = MIRITIA.Report.ReportCellBorder.Bottom;
                MIRITIA.Report.ReportStyle RStyleResultBorder = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleResultBorder.StyleFont.Bold = true;
                RStyleResultBorder.Border = MIRITIA.Report.ReportCellBorder.Bottom;
                MIRITIA.Report.ReportStyle RStyleBoldLeftBorder = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Left, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleBoldLeftBorder.StyleFont.Bold = true;
                RStyleBoldLeftBorder.Border = MIRITIA.Report.ReportCellBorder.Bottom;
                MIRITIA.Report.ReportStyle RStyleBoldCenterBorder = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleBoldCenterBorder.StyleFont.Bold = true;
                RStyleBoldCenterBorder.Border = MIRITIA.Report.ReportCellBorder.Bottom;
                MIRITIA.Report.ReportStyle RStyleBoldRightBorder = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Right, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);
                RStyleBoldRightBorder.StyleFont.Bold = true;
                RStyleBoldRightBorder.Border = MIRITIA.Report.ReportCellBorder.Bottom;


                // Styles have to be added before these calls, because AddReportHeader reads styles
                // back by their position in the report's style list. The writers run in this
                // order and so fill the report in this order (the job's localization
                // section follows the header section).
                AddReportHeader(report);
                WriteJobHeader(report);
                WriteLocalizationReport(report);
                FillFieldBookReportTables(report);
                ProcessFieldbook(report);

                // Reached only when style setup and all five writers returned without throwing.
                ret = true;
            }
            catch (System.Exception)
            {
                // Any exception from a style or a writer ends the build with false. Sections
                // already added stay in the report object, but OnReportBuilt then skips saving.
                ret = false;
            }
            return ret;
        }
        void OnReportBuilt(bool success)
        {
            if (success)
            {
                // Save takes the activity as its context. On a false result this call is skipped,
                // so a failed build is never saved.
                report.Save(this.SurveyActivity);
            }
        }
        private void AddReportHeader(MIRITIA.Report.XPADReport aReport)
        {
            // StyleNames.ROW_WHITE is cast to a position in the style list, so it only picks the
            // intended style while the AddStyle order in BuildReportStyles is unchanged.
            MIRITIA.Report.ReportStyle RStyleResult = aReport.Data.Styles[(int)StyleNames.ROW_WHITE];

            // The header text and logo come from the app-wide report settings, so they are the
            // same for every survey.
            aReport.SetReportHeader(MainActivity.AppActivity.AppSettings.ReportSettings.Header, MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

            // Opens the row that receives the page title cell below.
            aReport.AddRow(false, true);

            aReport.AddCell(MIRITIA.Report.ReportCellDataType.String, SurveyActivity.PageTitles[5],//Name
                RStyleResult, TOPO_REPORT_FIXED_HEIGHT, (uint)1, (uint)1, MIRITIA.Report.ReportCellBorder.None);


            // These two rows get no cells and only separate the title from the timestamp.
            aReport.AddRow(false, true);
            aReport.AddRow(false, true);



            // DateTime.Now is the device's local time when the report is built, so the stamp shows
            // when the report was made, not when the points were measured.
            aReport.AddCell(MIRITIA.Report.ReportCellDataType.String, MIRITIA.Core.Common.DateToStringLong(System.DateTime.Now) + " " + MIRITIA.Core.Common.TimeToStringLong(System.DateTime.Now),
                RStyleResult, TOPO_REPORT_FIXED_HEIGHT, (uint)1, (uint)1, MIRITIA.Report.ReportCellBorder.None);

            // Closes the header block with one more row before WriteJobHeader adds its section.
            aReport.AddRow(false, true);
        }
        #endregion








    }
}
