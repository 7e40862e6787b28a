/*
 * An Android activity that shows monitoring results from a total station (TPS) in two swipeable
 * tabs, one by point and one by session, and lets the user export whichever tab is showing.
 * OnCreate loads the localized labels and sets the layout, then InitializeControl takes the shared
 * document, builds the report with the distance and elevation tolerances from the monitor
 * settings, calculates it and sets up the pager. The nested adapter creates each tab fragment on
 * first request and stores it on the activity, and OnDestroy disposes those fragments along with
 * the report. The bottom bar's Back button closes the activity and its Option button opens an
 * export menu, whose choices either write a file and pass it to a share activity or open the
 * custom ASCII export screen.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using Android.App;
using Android.Views;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Monitor;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;
using MIRITIA.Report;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Monitor
{
    /// <summary>
    /// Implements the bar listener so that the bottom bar buttons registered in InitializeControl
    /// call back into OnBarItemClicked.
    /// </summary>
    [Activity(Label = "MonitorTPSResult")]
    public class MonitorTPSResult : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        #region Declarations

        /// <summary>
        /// Pager positions of the tabs, which must match the order of TabTitles in
        /// InitializeTabControl and the cases in GetItem.
        /// </summary>
        private const short TAB_POINT_DATA = 0;
        private const short TAB_SESSION_DATA = 1;

        /// <summary>
        /// Passed as a short extra to ExportASCIIActivity to say which report the custom export
        /// should use.
        /// </summary>
        private const short REPORT_BY_POINT = 0;
        private const short REPORT_BY_SESSION = 1;

        /// <summary>
        /// Indices of the menu entries, in the order ShowMenu adds them; MenuListItemClick compares
        /// itemIndex with these and not with the QuickAction ids 1 to 3, so reordering the Add
        /// calls changes which action runs.
        /// </summary>
        private const short MENU_EXPORT_ASCII = 0;
        private const short MENU_EXPORT_SPATIAL = 1;
        private const short MENU_EXPORT_CUSTOM = 2;

        #endregion

        #region TabPageAdapter

        // Define TabPageAdapter

        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// Reference to the owning activity, through which the adapter reads the tab titles and
            /// stores the fragments it creates.
            /// </summary>
            MonitorTPSResult ColumnLabels;
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, MonitorTPSResult activity) : base(fm)
            {
                ColumnLabels = activity;
            }

            /// <summary>
            /// A fragment is created on its first request and kept on the activity, so later calls
            /// for the same position return the same instance; any other position gets a new empty
            /// fragment that is not kept.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;

                switch (position)
                {
                    case MonitorTPSResult.TAB_POINT_DATA:
                        {
                            if (ColumnLabels.PointFragment == null)
                            {
                                ColumnLabels.PointFragment = new MonitorTPSResultPointFragment(ColumnLabels);
                            }
                            fragment = ColumnLabels.PointFragment;                         
                            break;
                        }
                    case MonitorTPSResult.TAB_SESSION_DATA:
                        {
                            if (ColumnLabels.SessionFragment == null)
                            {
                                ColumnLabels.SessionFragment = new MonitorTPSResultSessionFragment(ColumnLabels);
                            }
                            fragment = ColumnLabels.SessionFragment;  
                            break;
                        }
                    default:
                        {
                            fragment = new Android.Support.V4.App.Fragment();
                            break;
                        }
                }

                return fragment;
            }

            public override int Count
            {
                // The page count follows TabTitles, so the titles must be set before the adapter
                // is attached, as InitializeTabControl does.
                get { return ColumnLabels.TabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                // The modulo wraps the position, so with two titles position 3 gives the session
                // title.
                return ColumnLabels.TabTitles[position % ColumnLabels.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }

        #endregion

        #region Declarations

        /// <summary>
        /// Set in InitializeTabControl; the fragment fields stay null until the adapter first asks
        /// for their tab.
        /// </summary>
        internal string[] TabTitles;
        internal MonitorTPSResultPointFragment PointFragment;
        internal MonitorTPSResultSessionFragment SessionFragment;

        /// <summary>
        /// The shared document taken from the main activity and passed to the report.
        /// </summary>
        internal Surveying.CommandLineInvoker Document;
        internal TMonitorTPSResultReport Report;

        /// <summary>
        /// Localized strings indexed by the XPAD.LanguageStrings constants for the title, tab names
        /// and menu entries.
        /// </summary>
        internal string[] Labels;

        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Loaded before InitializeControl, which reads Labels for the title, tabs and menu.
            Labels = MIRITIA.LanguageManager.LoadStrings(Constants.LNG_MonitorTPSResultActivity);

            // The layout must be set before InitializeTabControl looks up the pager and indicator
            // by id.
            SetContentView(XPAD.Resource.Layout.MonitorTPSResult);

            InitializeControl();
        }

        #region ToolBar.IOnBarListener interface

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Positions count only real buttons: Back is 0, the spacer is skipped and Option is 1.
            if (position == 0 /* Back */)
            {
                Finish();
            }
            else if (position == 1 /* Option (the space takes no position) */)
            {
                ShowMenu();
            }
        }

        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Releases the report built in InitializeControl; each fragment is disposed only if
            // the adapter created it.
            Report.Dispose(true);

            if (PointFragment != null) PointFragment.Dispose();
            if (SessionFragment != null) SessionFragment.Dispose();
        }

        #region Controls events

        private void InitializeControl()
        {
            Document = MainActivity.AppActivity.Document;

            // Bottom bar

            AppBar.Title = Labels[XPAD.LanguageStrings.Monitor_TPSResult_Title];

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.AddButton(BottomBarButton.Option);
            BottomBar.RegisterBarListener(this);

            Report = new TMonitorTPSResultReport(Document, MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance, MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance);
            // The report is calculated here, before InitializeTabControl creates the pager and its
            // fragments.
            Report.CalculateReport(-1, true, true);

            InitializeTabControl();
        }

        #endregion

        #region Tab Control events

        private void InitializeTabControl()
        {
            TabTitles = new string[] { Labels[XPAD.LanguageStrings.MonitorTPSResult_TabPoint], 
                                  Labels[XPAD.LanguageStrings.MonitorTPSResult_TabSession] };

            // The adapter receives this activity so it can store the fragments it creates in
            // PointFragment and SessionFragment.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(XPAD.Resource.Id.viewpagerControl);
            PageControl.Adapter = PageAdapter;

            Indicator = FindViewById<MIRITIA.Components.UI.TabPageIndicator>(XPAD.Resource.Id.indicatorTPS);
            // Bound after the adapter is set, so the indicator gets its tab titles from the
            // adapter's GetTitle.
            Indicator.SetViewPager(PageControl);
        }

        #endregion
 
        #region Option Menu

        private void ShowMenu()
        {
            // The menu opens only when the SD card is mounted; otherwise pressing Option does
            // nothing.
            if (Utils.IsSDCardMounted())
            {
                List<QuickAction> menuList = new List<QuickAction>();

                menuList.Add(new QuickAction(Labels[XPAD.LanguageStrings.MonitorTPSResult_Menu_ExportASCII], (long)1));        // 0
                menuList.Add(new QuickAction(Labels[XPAD.LanguageStrings.MonitorTPSResult_Menu_ExportSpatial], (long)2));      // 1
                menuList.Add(new QuickAction(Labels[XPAD.LanguageStrings.MonitorTPSResult_Menu_ExportCustom], (long)3));       // 2

                // The chosen entry's index is passed to MenuListItemClick.
                Dialogs.DialogMenuList(this, Labels[XPAD.LanguageStrings.MonitorTPSResult_Menu_Title], menuList, true, true, (int)Resources.GetDimension(XPAD.Resource.Dimension.medium_size_quickaction), MenuListItemClick);
            }
        }

        private void MenuListItemClick(int itemIndex)
        {
            // EXPORT ASCII
            if (itemIndex == MENU_EXPORT_ASCII)
            {
                // Filled through the out parameter of the export call for the visible tab.
                String FileName = "";

                Boolean ExportSuccessful = true;

                // The visible tab decides whether the point report or the session report is
                // exported.
                if (PageControl.CurrentItem == TAB_POINT_DATA)
                {
                    ExportSuccessful = Report.Export_ReportByPoint(ReportExportType.ASCII, out FileName);
                }
                else if (PageControl.CurrentItem == TAB_SESSION_DATA)
                {
                    ExportSuccessful = Report.Export_ReportBySession(ReportExportType.ASCII, out FileName);
                }

                if (ExportSuccessful == true)
                {
                    // On success, the written file goes to the share activity as a one-element
                    // path array, set for sharing by email in ASCII format.
                    Intent i = new Intent(this, typeof(XPAD.ImportExport.ShareFileActivity2));
                    i.PutExtra(ExportConstants.EXTRA_FILES_PATH, new String[] { FileName });
                    i.PutExtra(ExportConstants.EXTRA_SHARE_TYPE, ExportConstants.SHARE_BY_EMAIL);
                    i.PutExtra(ExportConstants.EXTRA_FILE_FORMAT, ExportConstants.FILE_FORMAT_ASCII);

                    StartActivity(i);
                }
            }
            // EXPORT SPATIAL
            else if (itemIndex == MENU_EXPORT_SPATIAL)
            {
                String FileName = "";

                Boolean ExportSuccessful = true;

                // Same flow as the ASCII branch, but with the spatial export type and the spatial
                // file format.
                if (PageControl.CurrentItem == TAB_POINT_DATA)
                {
                    ExportSuccessful = Report.Export_ReportByPoint(ReportExportType.Spatial, out FileName);
                }
                else if (PageControl.CurrentItem == TAB_SESSION_DATA)
                {
                    ExportSuccessful = Report.Export_ReportBySession(ReportExportType.Spatial, out FileName);
                }

                if (ExportSuccessful == true)
                {
                    Intent i = new Intent(this, typeof(XPAD.ImportExport.ShareFileActivity2));
                    i.PutExtra(ExportConstants.EXTRA_FILES_PATH, new String[] { FileName });
                    i.PutExtra(ExportConstants.EXTRA_SHARE_TYPE, ExportConstants.SHARE_BY_EMAIL);
                    i.PutExtra(ExportConstants.EXTRA_FILE_FORMAT, ExportConstants.FILE_FORMAT_SPATIAL);

                    StartActivity(i);
                }
            }
            // EXPORT CUSTOM ASCII
            else if (itemIndex == MENU_EXPORT_CUSTOM)
            {
                // No file is written here: the custom export screen opens, flagged as a report
                // export, and the report source extra tells it whether to use the point or the
                // session report.
                Intent i = new Intent(this, typeof(XPAD.ImportExport.ExportASCIIActivity));
                i.PutExtra(ExportConstants.EXTRA_EXPORT_REPORT, true);

                if (PageControl.CurrentItem == TAB_POINT_DATA)
                {
                    i.PutExtra(ExportConstants.EXTRA_REPORT_SOURCE, (short)REPORT_BY_POINT);
                }
                else if (PageControl.CurrentItem == TAB_SESSION_DATA)
                {
                    i.PutExtra(ExportConstants.EXTRA_REPORT_SOURCE, (short)REPORT_BY_SESSION);
                }

                StartActivity(i);
            }
        }

        #endregion
    }
}
