/*
 * Lets the user choose a point to stake out and starts the GPS or total-station stakeout screen
 * for it. The target can be typed as plane or ECEF coordinates, typed as latitude, longitude and
 * height, picked in the CAD drawing, or taken from a stakeout point list. OnCreate builds the
 * bottom bar and a four-tab pager. Its adapter creates each tab fragment on first request and
 * stores it in a field of this activity. OnPageSelected adapts the buttons, input focus and
 * sensors to the tab, while OnBarItemClicked and OnActivityResult collect the target and pass it
 * to DoStakeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Hardware;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;
using XPAD.CAD;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Screen that collects a stakeout target from one of four tabs and forwards it to the stakeout
    /// activity that suits the connected instrument. It also listens to the accelerometer and
    /// magnetometer while the list tab is shown.
    /// </summary>
    [Activity(Label = "SelectStakeoutPoint")]
    public class SelectStakeoutPointActivity : BaseTabFormActivity , ViewPager.IOnPageChangeListener , ToolBar.IOnBarListener, ISensorEventListener
    {
        #region Constants
        /// <summary>
        /// Pager positions of the four tabs. The adapter's GetItem switch, OnPageSelected and the
        /// bar handlers all compare against these, so the order here must match the order the
        /// adapter serves pages in.
        /// </summary>
        const int TAB_MAIN = 0;
        const int TAB_COORDS = 1;
        const int TAB_LIST = 2;
        const int TAB_WGS84 = 3;

        /// <summary>
        /// Request codes for StartActivityForResult. OnActivityResult tells the replies apart by
        /// these values, so each code must stay unique. They are internal so other types in the
        /// assembly can start activities with the same codes.
        /// </summary>
        internal const int RequestCadPoint        = 100;
        internal const int RequestGpsPoint        = 101;
        internal const int RequestListSelection   = 102;
        internal const int RequestCoordsInput     = 103;
        internal const int RequestLoadPoints      = 104;
        internal const int RequestSavePoints      = 105;
        internal const int RequestSelectionUpdate = 106;

        const short GESTURE_NONE = 0;
        const short GESTURE_PAN = 1;
        internal const short StakeoutModeTps = 3;
        internal const short StakeoutModeGps = 2;
        internal const short StakeoutModeManual = 4;
        internal const short StakeoutModeSimulated = 5;
        internal const short StakeoutModeOffline = 6;
        #endregion

        #region Private members
        /// <summary>
        /// Tab titles. Their count, four, is the pager's page count returned by the adapter, so it
        /// must stay equal to the number of TAB_ constants.
        /// </summary>
        public string[] Pages = { "", "", "", "" };
        /// <summary>
        /// Filled in OnCreate from Strings[1..5], plus Strings[6..7] when a GPS receiver is
        /// connected, giving 7 entries with a receiver and 5 without.
        /// </summary>
        public string[] Menus;

        // Tab pages
        internal PageMainFragment MainPage;
        internal PageCoordsFragment CoordsPage;
        internal PageListFragment ListPage;
        internal PageWGS84Fragment Wgs84Page;

        // Document
        internal CommandLineInvoker SurveyDocument;

        // TRUE if one point has been staked
        private bool StakedPoint;

        /// <summary>
        /// Localized texts loaded in OnCreate. The code indexes them directly, from 0 (the title)
        /// up to 22 (the second half of the no-fix warning), so the resource array must keep that
        /// order and length.
        /// </summary>
        internal string[] Strings;

        /// <summary>
        /// Sent to the stakeout activity under PANEL_LAST_SEL_POINT, but only when a TTopoPoint
        /// object is passed to DoStakeout.
        /// </summary>
        private XPAD.Survey.PanelTopoPointInput.TLastSelection mLastSelection;

        // Internal sensors
        internal SensorManager SensorService;
        /// <summary>
        /// Reused for both sensor lookups in InitializeSensors. After that it holds only the
        /// magnetic-field list.
        /// </summary>
        internal IList<Sensor> SensorList;
        internal Sensor AccelerometerSensor;
        internal Sensor MagneticSensor;
        /// <summary>
        /// Receives copies of the latest accelerometer and magnetometer readings from
        /// OnSensorChanged.
        /// </summary>
        internal SensorUtils SensorData;
        #endregion

        #region Base form activity inherits
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Strings must be loaded before anything below, because the menu texts, bar labels and
            // title all index into it.
            Strings = MIRITIA.LanguageManager.LoadStrings(Resource.Array.SelectStakeoutPointsMess);
            
            // The menu is sized by whether a GPS receiver is connected, so the two extra GPS
            // entries are written only when that slot exists.
            if (MainActivity.AppActivity.Gps != null) 
                         Menus = new string[7];
            else         Menus = new string[5];

            Menus[0] = Strings[1];
            Menus[1] = Strings[2];
            Menus[2] = Strings[3];
            Menus[3] = Strings[4];
            Menus[4] = Strings[5];
            if (MainActivity.AppActivity.Gps != null)
            {
                Menus[5] = Strings[6];
                Menus[6] = Strings[7];
            }

            // The last selection is reset here and at every OnActivityResult. It only becomes
            // CAD after a point is returned from the drawing or from the receiver.
            mLastSelection = XPAD.Survey.PanelTopoPointInput.TLastSelection.None;

            // The activity works on the document held by the main activity, so points read or
            // written through SurveyDocument.Survey are shared with the rest of the app.
            SurveyDocument = MainActivity.AppActivity.Document;
            // Reset so the first stakeout launched from this screen passes false under the DOC
            // extra. DoStakeout sets it to true afterwards.
            StakedPoint = false;
            
            SetContentView(Resource.Layout.UI_Tabbed);
            
            AppBar.Title = Strings[0];
            TitleBar.Visibility = ViewStates.Gone; 

            // ••• BottomBar •••
            BottomBar.AddButton(BottomBarButton.Stakeout, Strings[9]);
            BottomBar.AddButton(BottomBarButton.Point, Strings[10]);
            // The remaining buttons start hidden. OnPageSelected shows Cad, Delete and Option only
            // on the list tab. Load and Save are not toggled in this class.
            BottomBar.AddButton(BottomBarButton.Cad, Strings[11], ViewStates.Gone , BottomBar.VP);  
            BottomBar.AddButton(BottomBarButton.Load, Strings[8] , ViewStates.Gone , BottomBar.VP);

            BottomBar.AddButton(BottomBarButton.Save, Strings[12] , ViewStates.Gone , BottomBar.VP);
            BottomBar.AddButton(BottomBarButton.Delete, Strings[13] , ViewStates.Gone , BottomBar.VP); 

            BottomBar.AddButton(BottomBarButton.Option, Strings[14] , ViewStates.Gone ,  BottomBar.VP);  
            
            // Button presses are delivered to OnBarItemClicked through this registration.
            BottomBar.RegisterBarListener(this);

            // •••••••••••   TABS   ••••••••••••••••
            
            PageAdapter = new TabPageSettingsAdapter(this.SupportFragmentManager, this);
            // The adapter is attached before the indicator binds to the pager, because
            // SetViewPager reads the pager's adapter.
            PageControl = (ViewPager)FindViewById<MIRITIA.Components.UI.AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = (PagerAdapter)PageAdapter;
            ((MIRITIA.Components.UI.AdvanceViewPager)PageControl).PagerEnabled = true;

            // The indicator is still wired to the pager and to this listener, so CurrentPage and
            // page-change callbacks work even though the strip is hidden below. Swiping stays
            // enabled through PagerEnabled.
            Indicator = FindViewById(Resource.Id.indicator) as MIRITIA.Components.UI.TabPageIndicator;

            // Registering this activity as the page listener routes every tab change to
            // OnPageSelected.
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
            
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
            
            // Sensor monitoring
            InitializeSensors();
        }
        #endregion

        #region Interface: ViewPager.IOnPageChangeListener
        /// <summary>
        /// Sets up the screen for the newly selected tab. Cad, Delete and Option are visible only
        /// on the list tab, while Stakeout and Point are shown on every tab. The list tab also
        /// starts the sensor listeners and, when the survey has no stakeout points yet, loads the
        /// configured list file or opens the list menu.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            if (iPage == TAB_MAIN)
            {
                BottomBar.SetButtonVisibility((int)BottomBarButton.Cad, ViewStates.Gone);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Delete, ViewStates.Gone);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Option, ViewStates.Gone);
            }
            else if (iPage == TAB_COORDS)
            {
                BottomBar.SetButtonVisibility((int)BottomBarButton.Cad, ViewStates.Gone);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Delete, ViewStates.Gone);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Option, ViewStates.Gone);
            }
            else if (iPage == TAB_LIST)
            {
                BottomBar.SetButtonVisibility((int)BottomBarButton.Cad, ViewStates.Visible);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Delete, ViewStates.Visible);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Option, ViewStates.Visible);

                // ListPage is null until the adapter has created the list fragment, so sensors are
                // started only after that.
                if (ListPage != null)
                {
                    SensorService.RegisterListener(this, AccelerometerSensor, SensorDelay.Normal);
                    SensorService.RegisterListener(this, MagneticSensor, SensorDelay.Normal);
                }

            }
            else if (iPage == TAB_WGS84)
            {
                BottomBar.SetButtonVisibility((int)BottomBarButton.Cad, ViewStates.Gone);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Delete, ViewStates.Gone);
                BottomBar.SetButtonVisibility((int)BottomBarButton.Option, ViewStates.Gone);
            }

            BottomBar.SetSpaceVisibility(ViewStates.Gone);
            BottomBar.SetButtonVisibility((int)BottomBarButton.Stakeout, ViewStates.Visible);
            BottomBar.SetButtonVisibility((int)BottomBarButton.Point, ViewStates.Visible);

            // Puts the cursor in the first field of the coordinate tabs. CoordsPage and Wgs84Page
            // are read here without a null check, so they are expected to exist once their tab is
            // selected.
            if (iPage == TAB_COORDS)
                CoordsPage.eastInput.EditComponent.RequestFocus();
            else if (iPage == TAB_WGS84)
                 Wgs84Page.latitudeInput.EditComponent.RequestFocus();

            // Runs only when the survey's stakeout list is null or empty. The trailing else
            // belongs to the inner test: with no file named in the configuration, the list menu
            // opens. When a file is named but missing, nothing happens.
            if (iPage == TAB_LIST)
            {
                if ((SurveyDocument.Survey.StakeoutPointsList == null) || 
                    (SurveyDocument.Survey.StakeoutPointsList.Count == 0))
                     if (SurveyDocument.SurveyConfig.ListStakedPoint.Length > 0)
                     {
                         // The list file is taken from the job's folder. For example, FilePath
                         // "/jobs/site.xpd" and ListStakedPoint "stake.txt" give
                         // "/jobs/stake.txt".
                         string filePathName = Path.GetDirectoryName(SurveyDocument.FilePath) + "/" + SurveyDocument.SurveyConfig.ListStakedPoint;
                         if (System.IO.File.Exists(filePathName))
                             ListPage.LoadPoints(filePathName);
                     }
                     else 
                         LocalMenuClick();
            }
        }
        
        /// <summary>
        /// Scrolling progress is not used. Only the final page selection matters.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2)
        {}

        public void OnPageScrollStateChanged(int p0)
        {}
        #endregion
   
        /// <summary>
        /// Only defers to the base class. Nothing on this screen is rebuilt on rotation or other
        /// configuration changes.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        #region Interface: ToolBar.IOnBarListener
        /// <summary>
        /// Handles bar presses by position. Position 0 is back navigation, 1 opens the CAD picker,
        /// 2 and 3 move a list row, 4 opens the list menu, 5 deletes the selected list points and 6
        /// starts a stakeout from the current tab.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            switch (position)
            {
                // Fire: App Bar
                // •••••••••••••••••••••••••••••••••••••
                case 0:
                    {
                        // On the main tab, back closes the screen unless the list has unsaved
                        // points. In that case the save prompt is shown and the screen stays open.
                        // On any other tab, back first leaves multi-delete mode if active,
                        // otherwise it returns to the main tab.
                        if (((TabPageIndicator)Indicator).CurrentPage == TAB_MAIN)
                        { 
                            if ((ListPage != null) && (ListPage.ListToSave) && (SurveyDocument.Survey.StakeoutPointsList.Count > 0))
                            {
                                ListPage.AskForSaveList();
                                return;
                            }

                            SetResult(Result.Ok);
                            this.Finish();
                        }
                        else
                            if (ListPage.IsMultiDeleteMode)
                                ListPage.ClearSelection();
                        else
                            Indicator.SetCurrentItem(TAB_MAIN);
                        break;
                    }

                // Fire: Toolbar
                // •••••••••••••••••••••••••••••••••••••
                case 1:
                    {
                        // Opens the drawing in point-pick mode. The picked point comes back
                        // through the survey's temporary point list, read in OnActivityResult
                        // under RequestCadPoint.
                        Intent Cad = new Intent(this, typeof(XCad4DActivity));
                        Cad.PutExtra(PanelTopoPointInput.PANEL_OPENMODE, (short)PanelTopoPointInput.OPENMODE_GET_POINT_COORDINATES);
                        
                        this.StartActivityForResult(Cad, RequestCadPoint);
                        break;
                    }

                // Opens the same list menu that OnPageSelected shows when no stakeout list file is
                // configured.
                case 4:
                    {
                        LocalMenuClick();
                        break;
                    }

                // The stakeout source depends on the current tab. The coords tab passes typed
                // plane coordinates, or ECEF values in the latitude, longitude and height slots
                // when useEcef is set. The list tab passes the selected point, or else the next
                // point the survey proposes. The WGS84 tab passes typed geographic values with
                // Coord set to true. Polar mode is taken from the main tab each time.
                case 6:
                    {
                        if (((TabPageIndicator)Indicator).CurrentPage == TAB_COORDS)
                        {
                            double X ; double Y; XDouble Z;
                            // GetValues returning false means the typed values were not accepted,
                            // and nothing is launched.
                            if (CoordsPage.GetValues(out X, out Y, out Z))
                                if (CoordsPage.useEcef)
                                    DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, 
                                         null , 
                                         true, 0, 0, default(XDouble), false, X, Y, Z.Value);
                                else
                                    DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar,
                                        null , 
                                        false, X, Y, Z,  false, 0, 0, 0);
                        }
                        else if (((TabPageIndicator)Indicator).CurrentPage == TAB_LIST)
                        {
                            // A selected row takes priority. Without one, GetNextPointToStakeout
                            // chooses a point using the polar flag, the next-point mode from the
                            // main tab and whether a receiver is connected. If it finds none,
                            // Strings[19] is shown as a warning.
                            var point = ListPage.GetSelectedPoint();
                            if (point != null) 
                                DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, point , point.XYZData, point.PointPosition.X, point.PointPosition.Y, point.PointPosition.Z, 
                                                                                            point.GPSData, point.PointGPSPosition.Latitude, point.PointGPSPosition.Longitude, point.PointGPSPosition.Height);
                            else
                            if (SurveyDocument.Survey.GetNextPointToStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, (StakeoutNextPointMode)MainPage.ModePoint, null , MainActivity.AppActivity.Gps != null, new XYZPoint(), out point))
                            DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, point, point.XYZData, point.PointPosition.X, point.PointPosition.Y, point.PointPosition.Z, 
                                                                                          point.GPSData, point.PointGPSPosition.Latitude, point.PointGPSPosition.Longitude, point.PointGPSPosition.Height);
                               else
                                   MIRITIA.Messages.MessageWarningOK(this, "", Strings[19]);

                            // The selection is cleared whether or not a stakeout started, so the
                            // next press falls back to the survey's next-point rule unless a row
                            // is picked again.
                            ListPage.ClearSelection();
                        }
                        else if (((TabPageIndicator)Indicator).CurrentPage == TAB_WGS84)
                        {
                            double Lat; double Long; double Height;

                            if (Wgs84Page.GetValues(out Lat, out Long, out Height))
                                DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, null , true, 0, 0,
                                            default(XDouble), false, Lat, Long, Height);
                        }

                        break;
                    }

                // Both positions move the selected list row. Position 3 passes true and position 2
                // passes false, and rows move only while the list tab is current.
                case 2:
                case 3:
                    {
                        if (((TabPageIndicator)Indicator).CurrentPage == TAB_LIST)
                        {
                            ListPage.SwapRow(position == 3 ? true : false);
                        }
                        break;
                    }

                // Deletion acts on the list tab's selected points only.
                case 5:
                    {
                        if (((TabPageIndicator)Indicator).CurrentPage == TAB_LIST) 
                        { ListPage.DeleteSelectedPoints();
                        }
                        break;
                    }
            }
        }
        #endregion

        #region Base form activity overridables
        /// <summary>
        /// Receives the results of the pickers and file dialogs started from this screen and its
        /// tabs. Results other than Ok are ignored, and mLastSelection is reset first so it is CAD
        /// only when a point was just returned.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            XPAD.Survey.TTopoPoint Topopoint = null;
            mLastSelection = XPAD.Survey.PanelTopoPointInput.TLastSelection.None;

            if (requestCode == RequestCadPoint)
            { if ((resultCode == Result.Ok) && (null != data))
              { 
                    mLastSelection = XPAD.Survey.PanelTopoPointInput.TLastSelection.CAD;

                    // The picked point is taken from slot 0 of the survey's temporary list, which
                    // is then emptied. DoStakeout puts the same object back as the only entry
                    // before starting the stakeout screen.
                    Topopoint = SurveyDocument.Survey.GetTmpTopoPointObj(0);
                    SurveyDocument.Survey.ClearTmpTopoPointList();

                    DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, Topopoint, Topopoint.XYZData, Topopoint.PointPosition.X, Topopoint.PointPosition.Y, Topopoint.PointPosition.Z, 
                                                                                    Topopoint.GPSData, Topopoint.PointGPSPosition.Latitude, Topopoint.PointGPSPosition.Longitude, Topopoint.PointGPSPosition.Height);
                }
            }
            else if (requestCode == RequestGpsPoint)
            {
                if ((resultCode == Result.Ok) && (null != data))
                {
                    mLastSelection = XPAD.Survey.PanelTopoPointInput.TLastSelection.CAD;

                    Topopoint = SurveyDocument.Survey.GetTmpTopoPointObj(0);
                    SurveyDocument.Survey.ClearTmpTopoPointList();

                    // A receiver point is passed with Coord set to true, which in DoStakeout
                    // forces the convert-only flag on. The GPS stakeout then starts without
                    // waiting for a fix, and the geographic values are zero.
                    DoStakeout(MainPage.Mode == (int)ObjectStakeoutMode.Polar, Topopoint, Topopoint.XYZData, Topopoint.PointPosition.X, Topopoint.PointPosition.Y, Topopoint.PointPosition.Z, 
                                                                                    true,
                                                                                    0, 0, 0);
                }
            }
            else if (requestCode == RequestListSelection)
            {
                if ((resultCode == Result.Ok) && (null != ListPage))
                {
                    ListPage.UpdateListFromSelection();
                }
            }
            else if (requestCode == RequestCoordsInput)
            {
                if ((resultCode == Result.Ok) && (null != data))
                {
                    // Coordinates typed in another screen are copied into the coords tab. The Z
                    // value counts only when ToPointZValid is true, and missing extras default to
                    // 0 and false.
                    double X = data.GetDoubleExtra("ToPointX", 0);
                    double Y = data.GetDoubleExtra("ToPointY", 0);
                    XDouble Z;
                    Z.Value = data.GetDoubleExtra("ToPointZ", 0);
                    Z.IsValue = data.GetBooleanExtra("ToPointZValid", false);
                    CoordsPage.SetValues(X, Y, Z);
                }
            }
            else if (requestCode == RequestLoadPoints) // Open Point List
            {
                if ((resultCode == Result.Ok) && (null != data) && (ListPage != null))
                {
                    // The file picker returns the chosen path under FilePathName, and the list tab
                    // reads the points from it.
                    string FilePathName = data.GetStringExtra("FilePathName");
                    ListPage.LoadPoints(FilePathName);
                }
            }
            else if (requestCode == RequestSavePoints) // Save Point List
            {
                if ((resultCode == Result.Ok) && (null != data) && (ListPage != null))
                {
                    // Same exchange as for loading, but the list tab writes its points to the
                    // returned path.
                    string FilePathName = data.GetStringExtra("FilePathName");
                    ListPage.SavePoints(FilePathName);
                }
            }
            else if (requestCode == RequestSelectionUpdate)
            {
                // Handled exactly like RequestListSelection: the list tab refreshes from the
                // current selection.
                if ((resultCode == Result.Ok) && (null != ListPage))
                {
                    ListPage.UpdateListFromSelection();
                }
            }
        }
        #endregion

        #region Sensors Beeper

        /// <summary>
        /// Restarts the two sensor listeners when the screen returns to the foreground on the list
        /// tab, matching the registration in OnPageSelected.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            int currentPage = ((TabPageIndicator)Indicator).CurrentPage;

            if (currentPage == TAB_LIST)
            {
                if (ListPage != null)
                {
                    SensorService.RegisterListener(this, AccelerometerSensor, SensorDelay.Normal);
                    SensorService.RegisterListener(this, MagneticSensor, SensorDelay.Normal);
                }
            }
        }

        /// <summary>
        /// This mirrors OnResume, so the sensors stop while the screen is in the background. They
        /// are unregistered whichever tab is current at pause time.
        /// </summary>
        protected override void OnPause()
        {
            // UnregisterListener(this) removes this listener from all sensors, so both sensors are
            // already stopped before the per-sensor calls below.
            base.OnPause();

            SensorService.UnregisterListener(this);

            int currentPage = ((TabPageIndicator)Indicator).CurrentPage;

            if (currentPage == TAB_LIST)
            {
                if (ListPage != null)
                {
                    SensorService.UnregisterListener(this, AccelerometerSensor);
                    SensorService.UnregisterListener(this, MagneticSensor);
                }
            }
        }

        #endregion

        #region Stakeout handling
        /// <summary>
        /// Starts the stakeout activity for the connected instrument: GPS takes precedence over a
        /// total station. A TopoPoint object overrides the ToPoint arguments and is handed over
        /// through the survey's temporary point list. The From* values and the convert-only flag
        /// are sent only to the GPS screen. With neither instrument connected, nothing is launched.
        /// </summary>
        private void DoStakeout(bool Polar,
                                XPAD.Survey.TTopoPoint TopoPoint,
                                bool Coord,
                                double ToPointX , double ToPointY , XDouble ToPointZ, bool OnlyConvertToUTM ,
                                double FromPointLat , double FromPointLong , double FromPointHeight)
        {
            if (MainActivity.AppActivity.Gps != null)
            {
                Intent IntentGPSStakeout = new Intent(this, typeof(GPSStakeoutPoint));

                // Both routes send the same ToPoint keys. Only the object route adds the point
                // name as the comment and the last-selection kind.
                if (TopoPoint != null)
                {
                    SurveyDocument.Survey.ClearTmpTopoPointList();
                    SurveyDocument.Survey.AddTmpTopoPointObj(TopoPoint);

                    IntentGPSStakeout.PutExtra("ToPointX", TopoPoint.PointPosition.X);
                    IntentGPSStakeout.PutExtra("ToPointY", TopoPoint.PointPosition.Y);
                    IntentGPSStakeout.PutExtra("ToPointZ", TopoPoint.PointPosition.Z.Value);
                    IntentGPSStakeout.PutExtra("ToPointZValid", TopoPoint.PointPosition.Z.IsValue);
                    IntentGPSStakeout.PutExtra("ToPointComment", TopoPoint.PointName);
                    IntentGPSStakeout.PutExtra(PanelTopoPointInput.PANEL_LAST_SEL_POINT, (int)mLastSelection);
                }
                else
                {
                    IntentGPSStakeout.PutExtra("ToPointX", ToPointX);
                    IntentGPSStakeout.PutExtra("ToPointY", ToPointY);
                    IntentGPSStakeout.PutExtra("ToPointZ", ToPointZ.Value);
                    IntentGPSStakeout.PutExtra("ToPointZValid", ToPointZ.IsValue);
                    IntentGPSStakeout.PutExtra("ToPointComment", "");
                }

                // Coord forces the convert-only flag. So a call from the WGS84 tab, with Coord
                // true and OnlyConvertToUTM false, still sends true and skips the fix check below.
                if (Coord)
                    OnlyConvertToUTM = true;

                IntentGPSStakeout.PutExtra(StakeoutPointBaseActivity.ONLY_LLH_UTM, OnlyConvertToUTM);
                IntentGPSStakeout.PutExtra("FromPointLat", FromPointLat);
                IntentGPSStakeout.PutExtra("FromPointLong", FromPointLong);
                IntentGPSStakeout.PutExtra("FromPointHeight", FromPointHeight);
                IntentGPSStakeout.PutExtra("zDocumentModelMain.zMode", Polar);

                IntentGPSStakeout.PutExtra(StakeoutPointBaseActivity.DOC, StakedPoint);

                // The GPS stakeout starts only with a valid fix, unless only a conversion is
                // requested. Otherwise Strings[21] and Strings[22] are shown, separated by
                // Common.CRCR.
                if ((SurveyDocument.GpsStore.HasValidFix()) || (OnlyConvertToUTM))
                     StartActivity(IntentGPSStakeout); 
                else 
                    MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME , Strings[21] + Common.CRCR + Strings[22]); 
            }
            else
                if (MainActivity.AppActivity.TpsInstrument != null)
            {
                // The total-station route gets only the plane target, the comment, the polar flag
                // and the DOC flag.
                Intent IntentTPSStakeout = new Intent(this, typeof(TPSStakeoutPoint));

                if (TopoPoint != null)
                {
                    SurveyDocument.Survey.ClearTmpTopoPointList();
                    SurveyDocument.Survey.AddTmpTopoPointObj(TopoPoint);

                    IntentTPSStakeout.PutExtra("ToPointX", TopoPoint.PointPosition.X);
                    IntentTPSStakeout.PutExtra("ToPointY", TopoPoint.PointPosition.Y);
                    IntentTPSStakeout.PutExtra("ToPointZ", TopoPoint.PointPosition.Z.Value);
                    IntentTPSStakeout.PutExtra("ToPointZValid", TopoPoint.PointPosition.Z.IsValue);
                    IntentTPSStakeout.PutExtra("ToPointComment", TopoPoint.PointName);
                    IntentTPSStakeout.PutExtra(PanelTopoPointInput.PANEL_LAST_SEL_POINT, (int)mLastSelection);
                }
                else
                {
                    IntentTPSStakeout.PutExtra("ToPointX", ToPointX);
                    IntentTPSStakeout.PutExtra("ToPointY", ToPointY);
                    IntentTPSStakeout.PutExtra("ToPointZ", ToPointZ.Value);
                    IntentTPSStakeout.PutExtra("ToPointZValid", ToPointZ.IsValue);
                    IntentTPSStakeout.PutExtra("ToPointComment", "");
                }

                IntentTPSStakeout.PutExtra("zDocumentModelMain.zMode", Polar);

                IntentTPSStakeout.PutExtra(StakeoutPointBaseActivity.DOC, StakedPoint);

                this.StartActivity(IntentTPSStakeout); 
            }

            // Set after every call, whichever branch ran. So only the first call from this screen
            // sends false under DOC, and every later call sends true.
            StakedPoint = true;
        }
        #endregion

        #region Local...
        /// <summary>
        /// Shows eight list actions with ids 0 to 7, labelled by Strings[1..8], and forwards the
        /// chosen id to the list tab. The ids must match the cases handled by the list tab's own
        /// LocalMenuClick.
        /// </summary>
        private void LocalMenuClick()
        {
            List<QuickAction> filteredItems = new List<QuickAction>();
            filteredItems.Add(new QuickAction(Strings[1], 0));
            filteredItems.Add(new QuickAction(Strings[2], 1));
            filteredItems.Add(new QuickAction(Strings[3], 2));
            filteredItems.Add(new QuickAction(Strings[4], 3));
            filteredItems.Add(new QuickAction(Strings[5], 4));
            filteredItems.Add(new QuickAction(Strings[6], 5));
            filteredItems.Add(new QuickAction(Strings[7], 6));
            filteredItems.Add(new QuickAction(Strings[8], 7));

            // The item height comes from a dimension resource, converted to int by truncation.
            Dialogs.DialogMenuList(this, Strings[20], filteredItems, false, false, (int)this.Resources.GetDimension(Resource.Dimension.ActionListLongPressDialogItemHeight), (int ii) =>
            {
                // ListPage is read when the user picks an item, not when the menu opens.
                ListPage.LocalMenuClick(ii);
            }
            );
        }
        #endregion

        #region Tab Page Adapter
        /// <summary>
        /// Supplies the four tab fragments to the pager. Each fragment is cached in the owning
        /// activity's field, so the activity's handlers reach the same instance the pager shows.
        /// </summary>
        public class TabPageSettingsAdapter : FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider
        {
            private SelectStakeoutPointActivity Activity;
         
            public TabPageSettingsAdapter(Android.Support.V4.App.FragmentManager fm, Android.App.Activity mainActivity)
                : base(fm)
            {
                // The constructor takes a general Activity but casts it at once, so it must be
                // given a SelectStakeoutPointActivity.
                Activity = (SelectStakeoutPointActivity)mainActivity;
            }

            /// <summary>
            /// A fragment is built only when its field is null, so repeated requests for a position
            /// return the same object. A position outside the four tabs yields null.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment Page = null;

                switch (position)
                {
                    case TAB_MAIN:
                        if (Activity.MainPage == null) Activity.MainPage = new PageMainFragment(Activity);
                        Page = Activity.MainPage;
                        break;
                    
                    case TAB_COORDS:
                        if (Activity.CoordsPage == null) Activity.CoordsPage = new PageCoordsFragment(Activity);
                        Page = Activity.CoordsPage;
                        break;

                    case TAB_LIST:
                        if (Activity.ListPage == null) Activity.ListPage = new PageListFragment(Activity);
                        Page = Activity.ListPage;
                        break;
                    
                    case TAB_WGS84:
                        if (Activity.Wgs84Page == null) Activity.Wgs84Page = new PageWGS84Fragment(Activity);
                        Page = Activity.Wgs84Page;
                        break;
                }

                return Page;
            }

            public override int Count
            {
                // Equals the length of Pages, which is 4.
                get { return Activity.Pages.Length ; }
            }
            
            public string GetTitle(int position)
            {
                // The modulo keeps any position inside the array. For example, position 5 with 4
                // titles reads title 1, upper-cased.
                return Activity.Pages[position % Activity.Pages.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }
        #endregion

        #region Sensors: beeper
        /// <summary>
        /// Keeps the first sensor of each type. If the device has none, the field stays null.
        /// </summary>
        private void InitializeSensors()
        {
            SensorData = new SensorUtils(this);
            SensorService = (SensorManager)GetSystemService(Context.SensorService);

            // Get accelerometer sensor.
            SensorList = SensorService.GetSensorList(SensorType.Accelerometer);
            if (SensorList.Count > 0)
                AccelerometerSensor = SensorList[0];

            // Get magnetic sensor.
            SensorList = SensorService.GetSensorList(SensorType.MagneticField);
            if (SensorList.Count > 0)
                MagneticSensor = SensorList[0];
        }

        /// <summary>
        /// Each reading is copied into a new array stored in SensorData, replacing the previous
        /// one. The sensor type decides whether it goes to Accelerometer or Geomagnetic, and other
        /// types are ignored.
        /// </summary>
        public virtual void OnSensorChanged(SensorEvent evt)
        {
            SensorType sensorType = evt.Sensor.Type;
            switch (sensorType)
            {
                case (SensorType.Accelerometer):
                    SensorData.Accelerometer = (float[])evt.Values.ToArray<float>().Clone();
                    break;

                case (SensorType.MagneticField):
                    SensorData.Geomagnetic = (float[])evt.Values.ToArray<float>().Clone();
                    break;
            }

        }

        /// <summary>
        /// Accuracy changes are not acted on. Readings are stored whatever their accuracy.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        #endregion
    }
}
