/*
 * Android activity that lists stakeout results from the open survey and can write them to a CSV
 * report. OnCreate reads two intent extras to pick either road and profile results or all other
 * results. It copies the matching items from session.Survey.StakeoutReport into m_lstReportData
 * and binds that list to a ListView through StakeoutAdapter. The bottom bar drives the rest: one
 * button closes the activity, another builds the report. BuildReport writes the title, file and
 * date rows, then calls the row-filling methods in a fixed order and saves.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Widget;
using Android.Graphics;

using MIRITIA.Components.UI;

using MIRITIA;
using XPAD.Survey;
using MIRITIA.Report;
using Surveying;

using Path = System.IO.Path;

namespace XPAD.Stakeout
{
    // ==============================
    [Activity(Label = "StaekoutReport")]
    // ==============================
    public partial class StakeoutReportActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// BuildReport joins this name to the survey file's folder, so every build for the same
        /// survey targets the same path.
        /// </summary>
        private const string ReportFileName = "StakeoutReport.csv";
        /// <summary>
        /// Read only when PARAM_ROAD_REPORT is true; -1 is the default when the extra is absent.
        /// </summary>
        public const string PARAM_AXIS_ID = "_axisId";
        /// <summary>
        /// Selects which result types are listed; a missing extra means false, which lists the
        /// non-road results.
        /// </summary>
        public const string PARAM_ROAD_REPORT = "_isroadReport";
        // -------------------------------
        // Costanti
        // -------------------------------
        private const short ModeFirst = 1;
        private const short ModeSecond = 2;
        private const short ModeThird = 3;

        // -------------------------------
        // Riferimenti
        // -------------------------------
        internal CommandLineInvoker session;

        // -------------------------------
        // Attributi
        // -------------------------------
        private StakeoutAdapter adapter;
        /// <summary>
        /// Filled in the constructor. Indices 0 to 4 are used here: title, cancel label, file
        /// label, date label and time label.
        /// </summary>
        private string[] Labels;
        private ListView listView;
        private XPADReport report;
        private string reportPath;
        /// <summary>
        /// Contiene i dati della stakeout da riportare
        /// </summary>
        public List<StakeoutData> m_lstReportData;
        /// <summary>
        /// Set from the intent in OnCreate and read by FillReportData to choose the filter.
        /// </summary>
        private bool isRoadReport;
        /// <summary>
        /// Stays at 0 unless road mode is on, and 0 or less means every axis is kept.
        /// </summary>
        private int axisId;

        // -------------------------------
        /// <summary>
        /// Inizializza i parametri necessari all'activity.
        /// </summary>
        public StakeoutReportActivity() : base(AppBarOptions.None)
        {
            // Loaded in the constructor so that OnCreate can use Labels[0] and Labels[1] right
            // away.
            Labels = LanguageManager.LoadStrings("StakeoutReport");
        }

        // -------------------------------
        protected override void OnCreate(Bundle bundle)
        {
            // --------------------------------
            base.OnCreate(bundle);
            // session must be set before FillReportData runs, because the results are read from
            // its survey.
            session = MainActivity.AppActivity.Document;
            SetContentView(Resource.Layout.StakeoutReport);

            AppBar.Title = Labels[0];

            BottomBar.AddButton(BottomBarButton.Print);
            BottomBar.AddButton(BottomBarButton.Share, ModeSecond);
            BottomBar.AddButton(BottomBarButton.Cancel, Labels[1]);

            // Routes bar clicks to OnBarItemClicked on this activity.
            BottomBar.RegisterBarListener(this as ToolBar.IOnBarListener);

            // Recupero i dati della stakeout
            m_lstReportData = new List<StakeoutData>();

            isRoadReport = Intent.GetBooleanExtra(PARAM_ROAD_REPORT, false);
            if (isRoadReport)
            {
                // Only road reports filter by axis, so the id is read only in that mode.
                axisId = Intent.GetIntExtra(PARAM_AXIS_ID, -1);
            }

            listView = FindViewById<ListView>(Resource.Id.ReportCoordinateListView);

            // Must run before the adapter is built, because the adapter is given m_lstReportData.
            // The filter reads the isRoadReport field set above.
            FillReportData(isRoadReport);

            adapter = new StakeoutAdapter(this, this, m_lstReportData);
            listView.Adapter = adapter;
        }
        // -------------------------------------------------------
        private void FillReportData( bool roadReport)
        {
            // The two branches split the results by type: road mode keeps RoadStake and
            // ProfileStake items, and the other mode keeps everything else. No item appears in
            // both modes.
            if( isRoadReport)
            {
                for( int i = 0; i < session.Survey.StakeoutReport.Count; i++ )
                {
                    StakeoutData item = session.Survey.StakeoutReport[i];

                    // An axisId of 0 or less, including the default -1, disables the axis filter.
                    // For example, with axisId 3 only items whose IDSubDoc equals 3 are kept.
                    if( axisId <= 0 || axisId == (long)item.IDSubDoc) { 
                        if(item.ReportDataType == StakeoutDataType.RoadStake 
                            || item.ReportDataType == StakeoutDataType.ProfileStake
                            )
                        {
                            m_lstReportData.Add(item);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < session.Survey.StakeoutReport.Count; i++)
                {
                    StakeoutData item = session.Survey.StakeoutReport[i];

                    if (item.ReportDataType != StakeoutDataType.RoadStake
                        && item.ReportDataType != StakeoutDataType.ProfileStake)
                    {
                        m_lstReportData.Add(item);
                    }
                }
            }        
        }

        #region OnBarListener

        // -------------------------------
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Clicks from any other toolbar are ignored.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Position 0 closes the activity and reports Result.Ok to the caller.
                    case 0:
                        SetResult(Result.Ok);
                        Finish();
                        break;
                    // Position 1 builds the report. Any other position does nothing here.
                    case ModeFirst:
                        BuildReport();
                        break;
                }
            }

        }

        // -------------------------------
        // QUESTA PARTE DI CODICE SERVE A GENERARE IL REPORT
        // -------------------------------
        private void BuildReport()
        {
            // The report is written next to the survey file.
            string folder = Path.GetDirectoryName(session.FilePath);
            reportPath = Path.Combine(folder, ReportFileName);
            // Allocazione classe report
            report = new XPADReport(reportPath, GetString(Resource.String.app_title), XPAD.ImportExport.ShareFileActivity2.ShowShareFile);

            report.Orientation = ReportOrientation.Portrait;
            // A settings value of 0 turns cell margins off, and any other value turns them on.
            report.UseCellMargin = (MainActivity.AppActivity.AppSettings.ReportSettings.UseCellMargin != 0);
            report.SetReportHeader(MainActivity.AppActivity.AppSettings.ReportSettings.Header,
                                      MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

            ReportStyle titleStyle = report.AddStyle(ReportStyle_HorizontalAlignment.Left,
                ReportStyle_VerticalAlignment.Center, Color.Gray);
            // Bold gray is used for label cells. basicStyle2 has the same settings and is the one
            // used below.
            titleStyle.StyleFont.Bold = true;

            ReportStyle basicStyle2 = report.AddStyle(ReportStyle_HorizontalAlignment.Left,
                        ReportStyle_VerticalAlignment.Center, Color.Gray);
            basicStyle2.StyleFont.Bold = true;

            // Cyan is used for the value cells that follow each label.
            ReportStyle basicStyle = report.AddStyle(ReportStyle_HorizontalAlignment.Left,
                ReportStyle_VerticalAlignment.Center, Color.Cyan);

            ReportStyle basicStyle3 = report.AddStyle(ReportStyle_HorizontalAlignment.Left,
                        ReportStyle_VerticalAlignment.Center, Color.Black);

            //Aggiungo titolo
            report.AddRow(true,false);
            // The title row holds one cell with the localized title.
            report.AddCell(ReportCellDataType.String, Labels[0], basicStyle2, 0, 1, 2, ReportCellBorder.All);

            //Aggiungo cartella e nome file
            string fileName = Labels[2]+Path.GetFileName(session.FilePath);
            // The label and file name are split at '/'. For example, "File/" + "site.xpad" gives
            // ["File", "site.xpad"], so Labels[2] must contain a '/' or cellText[1] does not
            // exist. Path.GetFileName drops directory separators, so the file name adds no further
            // pieces.
            string[] cellText = fileName.Split('/');

            report.AddRow(true, false);

            report.AddCell(ReportCellDataType.String, cellText[0], basicStyle2, 0,    1, 2,  ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Left);
            report.AddCell(ReportCellDataType.String, cellText[1], basicStyle, 0,    1, 2,  ReportCellBorder.Top | ReportCellBorder.Right);

            //Aggiungo data e ora 
            string dateTime = Labels[3] + MIRITIA.Core.Common.DateToStringShort(DateTime.Now)+ Labels[4] + MIRITIA.Core.Common.TimeToStringShort(DateTime.Now);
            // The four cells below take pieces 0 to 3 in order: date label, date, time label and
            // time. The joined text must therefore split into at least four pieces.
            cellText = dateTime.Split('/');

            report.AddRow(true, false);

            report.AddCell(ReportCellDataType.String, cellText[0], basicStyle2, 0, 1, 2,  ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Left| ReportCellBorder.Bottom);
            report.AddCell(ReportCellDataType.String, cellText[1], basicStyle, 0,    1, 2,  ReportCellBorder.Top | ReportCellBorder.Right|ReportCellBorder.Bottom);
            report.AddCell(ReportCellDataType.String, cellText[2], basicStyle2, 0, 1, 2,  ReportCellBorder.Top | ReportCellBorder.Right | ReportCellBorder.Bottom);
            report.AddCell(ReportCellDataType.String, cellText[3], basicStyle, 0,    1, 2,  ReportCellBorder.Top | ReportCellBorder.Right|ReportCellBorder.Bottom);

            // Two empty rows leave space between the header block and the result sections.
            report.AddRow(true, false);
            report.AddRow(true, false);

            // Each section appends its rows to the same report. This call order sets the order of
            // the sections in the saved file.
            FillPointRows(true);
            FillSideTrackingRows();
            FillStationOffsetRows();
            FillDifferenceRows();
            FillTrackingRows();
            FillRoadRows();

            // Writes the report to reportPath. The share callback was supplied when the report was
            // created.
            report.Save(this);
        }

        #endregion
    }
}
