/*
 * Runs a screen that locates a hidden point from pole measurements taken on a measure page and
 * stores the chosen solution from a result page. OnCreate reads the launch extras, saves the
 * profile's sensors mode and compass flag and switches both off, then builds the bars, a refresh
 * timer and a two-tab pager. CalculateAndAdvance passes two or three measured points, each with a
 * radius and height, to the result fragment. Record puts a TTopoPoint built from the selected
 * solution in the survey's temporary list for StorePoint. On OK the point and a fieldbook GPS
 * record are saved. ExitActivity restores the saved settings and returns the calibrate flag.
 */
using Android.Support.V4.App;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using System;
using System.Timers;
using Surveying;
using XPAD.GIS;
using XPAD.GPS;
using XPAD.MAP;
using static MIRITIA.Messages;
using static XPAD.Survey.HiddenPointsPoleCone;

namespace XPAD.Survey
{
    //////////////////////////////////////////////////////
    // HiddenPointsPoleCone
    //////////////////////////////////////////////////////
    [Android.App.ActivityAttribute(Label="HiddenPointsPoleCone")]
    public partial class HiddenPointsPoleCone : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Intent extra keys. OnCreate reads the mode, calibrate and linework keys, and
        /// ExitActivity sends PARAM_CALIBRATE back in the result intent.
        /// </summary>
        public const String PARAM_MODE = "_mode";
        public const String PARAM_CALIBRATE = "_calib";
        public const String PARAM_LINEWORK_MODE = "_lineworkMode";
        public const String PARAM_LINEWORK_TEXT = "_lineworkModeText";
        public const String PARAM_LINEWORK_ICON = "_lineworkModeIcon";
        public const String PARAM_POLETYPE = "_poletype";
        public const String PARAM_ANTENNA_HEIGHT = "_hAntenna";

        /// <summary>
        /// Pager positions. The adapter builds real fragments only for PageMeasure and PageResult.
        /// Count comes from TabTitles, which InitPages fills with two titles, so the pager holds
        /// only the first two pages.
        /// </summary>
        internal const short PageMeasure = 0;
        internal const short PageResult = 1;
        internal const short PageThird = 2;
        internal const short PageFourth = 3;
        internal const short PageFifth = 4;

        /// <summary>
        /// Integer codes that OnActivityResult compares with resultCode cast to int, for the store
        /// point and fragment requests.
        /// </summary>
        const short C_RESULT_EMPTY = 0;
        const short C_RESULT_OK = 1;

        internal string[] TabTitles;
        internal CommandLineInvoker Document;
        /// <summary>
        /// Profile values saved in OnCreate before being overridden. ExitActivity writes them back.
        /// </summary>
        private TCheckSensorsMode m_ProfileSensorsMode;
        private bool m_ProfileUseCompass;
        private Android.Widget.ImageButton m_BtnGPSState;
        internal GPSSurveyMode surveyMode;
        internal LineworkType lineworkType;
        /// <summary>
        /// Cache of the last base written to the fieldbook. When the same base name and position
        /// come again, StorePointNativeFieldbookGPS reuses the cached ID and antenna height and
        /// skips the point lookup.
        /// </summary>
        private string m_sLastBaseName;
        private GPSPosition m_LastBasePosition;
        private uint m_LastBaseID;
        private float m_fLastBaseHeight;
        internal string lineworkText;
        internal int lineworkIcon;
        /// <summary>
        /// Point being stored. CollectHiddenPointData builds it, a successful StorePoint result
        /// replaces it with the temporary list entry, and ContinueMeasure clears it so the next
        /// record starts fresh.
        /// </summary>
        private TTopoPoint m_MeasuredPoint;
        /// <summary>
        /// When true, InitPages disables pager swiping and shows the tab indicator. Otherwise the
        /// indicator is hidden.
        /// </summary>
        internal bool calibrate = false;
        internal HiddenPointsPoleCone_MeasureFragment measureFragment;
        internal HiddenPointsPoleCone_ResultFragment resultFragment;
        /// <summary>
        /// Refreshes the visible page while the activity is resumed. It is created in InitActivity
        /// and started and stopped by OnResume and OnPause.
        /// </summary>
        private System.Timers.Timer m_TimerQuality;
        internal string[] localizedStrings;

        /// <summary>
        /// Request codes that OnActivityResult uses to route each result. mapRequestCode comes from
        /// LoadLastFormID, not a new allocation, and is narrowed to short.
        /// </summary>
        internal int storePointRequestCode = LanguageManager._getNextFormID();
        internal int gisRequestCode = LanguageManager._getNextFormID();
        internal int fragmentRequestCode = LanguageManager._getNextFormID();
        internal int pendingRequestCode = LanguageManager._getNextFormID();
        internal short mapRequestCode = (short)LanguageManager.LoadLastFormID();

        public HiddenPointsPoleCone() : base(AppBarOptions.None) { }
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            LockOrientation();

            SetContentView(Resource.Layout.HiddenPointsPole);
            // With no extra, the mode falls back to GPSSurveyMode.Base.
            surveyMode = (GPSSurveyMode)Intent.GetIntExtra(PARAM_MODE, (int)GPSSurveyMode.Base);
            calibrate = Intent.GetBooleanExtra(PARAM_CALIBRATE, false);
            lineworkType = (LineworkType)Intent.GetIntExtra(PARAM_LINEWORK_MODE, (int)LineworkType.None);
            lineworkText = Intent.GetStringExtra(PARAM_LINEWORK_TEXT);
            lineworkIcon = Intent.GetIntExtra(PARAM_LINEWORK_ICON, Resource.Drawable.fig_none);
            Document = MainActivity.AppActivity.Document;
            // The sensors mode and compass flag are set to off for the life of the screen.
            // ExitActivity is the path that puts the saved values back.
            m_ProfileSensorsMode = Document.SurveyConfig.SensorsMode;
            Document.SurveyConfig.SensorsMode = TCheckSensorsMode.None;
            m_ProfileUseCompass = MainActivity.AppActivity.Gps.UseCompass;
            MainActivity.AppActivity.Gps.UseCompass = false;
            // This must follow the extras: InitPages reads calibrate, and InitActivity reads the
            // GPS profile reached through MainActivity.AppActivity.
            InitActivity();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null check covers a destroy that happens before InitActivity created the timer.
            // The handler is detached before the timer is stopped and disposed.
            if (m_TimerQuality != null)
            {
                m_TimerQuality.Elapsed -= M_TimerQuality_Elapsed;
                m_TimerQuality.Stop();
                m_TimerQuality.Dispose();
            }
            // The fragments are created lazily by the adapter, so either may still be null here.
            if (measureFragment != null) { measureFragment.Dispose(); }
            if (resultFragment != null) { resultFragment.Dispose(); }
        }


        protected override void OnResume()
        {
            base.OnResume();
            // Relies on OnCreate having created the timer, since OnResume follows OnCreate.
            m_TimerQuality.Start();
        }

        protected override void OnPause()
        {
            base.OnPause();
            m_TimerQuality.Stop();
        }
        private void InitActivity()
        {
            localizedStrings = LanguageManager.LoadStrings("HiddenPointsPoleCone");
            // Resets the base cache so the first fieldbook record of this screen looks up or
            // creates its base point.
            m_sLastBaseName = "";
            m_LastBaseID = 0;
            m_fLastBaseHeight = 0;
            m_LastBasePosition = new GPSPosition();
            // localizedStrings holds this screen's texts. Indexes 0 to 4 label the title and the
            // bottom bar buttons.
            AppBar.Title = localizedStrings[0];

            // Bottom Bar
            BottomBar.AddButton((BottomBarButton)ExtraBottomBarButtons.GPSConfig);
            BottomBar.AddButton((BottomBarButton)ExtraBottomBarButtons.Record);
            BottomBar.AddButton((BottomBarButton)ExtraBottomBarButtons.Navigate, localizedStrings[1], ViewStates.Visible);
            // PrevPart and NextPart start hidden. OnPageSelected shows them on the result page.
            BottomBar.AddButtonWithImage((int)ExtraBottomBarButtons.PrevPart, localizedStrings[2], ViewStates.Gone, Resource.Drawable.icon_left_double_arrow);
            BottomBar.AddButtonWithImage((int)ExtraBottomBarButtons.NextPart, localizedStrings[3], ViewStates.Gone, Resource.Drawable.icon_right_double_arrow);
            BottomBar.AddButton((BottomBarButton)ExtraBottomBarButtons.SelectMap, localizedStrings[4], Resource.Drawable.icon_map_layer);
            BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.CalibrateCompass, ViewStates.Gone);
            BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.GotoPoint, ViewStates.Gone);
            // Clicks on the bottom bar come back through OnBarItemClicked.
            BottomBar.RegisterBarListener(this);

            // App bar
            m_BtnGPSState = AppBar.AddNotifyButton(Resource.Drawable.gps_rtkfixed, Resource.Drawable.btn_notify_warn, ToolBar.SeparatorType.Before, 0);
            (m_BtnGPSState as Android.Views.View).Click += M_BtnGPSState_Click;

            m_TimerQuality = new System.Timers.Timer();
            // Timer.Interval is in milliseconds and is set to half of UpdateFrequency. For
            // example, 1000 gives a refresh every 500 ms. The Interval setter rejects zero or
            // negative values, so the half must stay positive.
            m_TimerQuality.Interval = MainActivity.AppActivity.Gps.GPSProfile.GPSSettings.UpdateFrequency / 2;
            m_TimerQuality.Elapsed += M_TimerQuality_Elapsed;
            // Pages are set up last, after the strings and bars they depend on.
            InitPages();
        }

        private void ExitActivity()
        {
            // Puts back the profile values saved in OnCreate before the result is sent.
            MainActivity.AppActivity.Gps.UseCompass = m_ProfileUseCompass;
            Document.SurveyConfig.SensorsMode = m_ProfileSensorsMode;

            Android.Content.Intent result = new Android.Content.Intent();
            // Returns the calibrate flag to the caller with an Ok result.
            result = result.PutExtra(PARAM_CALIBRATE, calibrate);
            SetResult(Android.App.Result.Ok, result);
            Finish();
        }



        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                // Position 0 acts as the back action. HandleMeasureAction decides whether to step
                // back or leave.
                if (position == 0)
                {
                    HandleMeasureAction();
                }
                else if (position == (int)ExtraBottomBarButtons.Navigate)
                {
                    // Returning to the measure page in Unknown mode means the next position-0
                    // click exits the screen.
                    Indicator.SetCurrentItem(PageMeasure);
                    measureFragment.SetMeasureMode(FragmentPage.Unknown);
                }
                else if (position == (int)ExtraBottomBarButtons.PrevPart)
                {
                    // PrevPart reaches the fragment only while the measure page is current.
                    // NextPart calls it on any page.
                    if (PageControl.CurrentItem == PageMeasure)
                    {
                        measureFragment.OnMeasureRequested(false);
                    }
                }
                else if (position == (int)ExtraBottomBarButtons.NextPart)
                {
                    measureFragment.OnMeasureRequested(true);
                }
                else if (position == (int)ExtraBottomBarButtons.Record)
                {
                    // Record stores the currently selected solution through StorePoint.
                    CollectHiddenPointData();
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The chained results are handled here: StorePoint leads to GIS data entry, which
            // leads to the save. Each step is matched by its request code.
            if (requestCode == storePointRequestCode && (int)resultCode == C_RESULT_OK)
            {
                // StorePoint may have edited the temporary point, so it is read back from index 0
                // and the list is cleared. A null read skips the save, but the continue question
                // is still asked.
                m_MeasuredPoint = Document.Survey.GetTmpTopoPointObj(0);
                Document.Survey.ClearTmpTopoPointList();
                if (m_MeasuredPoint != null)
                {
                    AssignGISData(m_MeasuredPoint.PointCode);
                }
                // Yes keeps measuring through ContinueMeasure. No leaves through ExitActivity.
                MIRITIA.Messages.MessageInformationYesNo(this,
                                                    AppBar.Title,
                                                    localizedStrings[(int)ExitMessage.ExitWithoutSave],
                                                    ContinueMeasure);
            }
            else if (requestCode == gisRequestCode && data != null)
            {
                // A missing extra becomes an empty GIS string. The point is saved whenever data is
                // present, whatever the result code.
                string sGISData = data.GetStringExtra(dlgEditGISData.PARAM_GISDATA) ?? "";
                SaveMeasurePoint(sGISData);
            }
            else if (requestCode == fragmentRequestCode && (int)resultCode == C_RESULT_OK)
            {
                measureFragment.UpdateAntennaButton();
            }
            else if (requestCode == mapRequestCode && data != null)
            {
                // Applies the chosen map to the result page's viewer.
                dlgSelectMap.SetMap(data, resultFragment.MapViewer, Document);
            }
        }

        public void ContinueMeasure(DialogButton button)
        {
            if (button == DialogButton.Yes)
            {
                // Dropping the point makes the next Record build a new TTopoPoint rather than
                // reuse this one.
                m_MeasuredPoint = null;
                measureFragment.SetMeasureMode(FragmentPage.PointMeasure);
                Indicator.SetCurrentItem(PageMeasure);
            }
            else
            {
                ExitActivity();
            }
        }



        private void M_BtnGPSState_Click(object sender, EventArgs e)
        {
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(GPSBatteryActivity));
            StartActivity(intent);
        }
        /// <summary>
        /// System.Timers raises Elapsed off the UI thread, so the page refresh is posted to the UI
        /// thread because the fragments update views.
        /// </summary>
        private void M_TimerQuality_Elapsed(object sender, ElapsedEventArgs e)
        {
            RunOnUiThread(new Action(UpdateCurrentPage));
        }

        private void CollectHiddenPointData()
        {
            // A point left over from a StorePoint run that did not return OK is reused. Only a
            // point cleared by ContinueMeasure, or none at all, gets a fresh TTopoPoint.
            if (m_MeasuredPoint == null)
            {
                m_MeasuredPoint = new TTopoPoint();
            }
            // The result page's selection picks which of its two solutions becomes the stored
            // position. Either branch marks the point as having XYZ data.
            if (resultFragment.isFirstSolutionSelected)
            {
                m_MeasuredPoint.XYZData = true;
                m_MeasuredPoint.PointPosition = resultFragment.solutionPoint1;
            }
            else
            {
                m_MeasuredPoint.XYZData = true;
                m_MeasuredPoint.PointPosition = resultFragment.solutionPoint2;
            }
            GPSPosition LLH;
            // Geographic coordinates are derived only with a horizontal localization and RTCM31
            // off, and only if LocalToGeographic succeeds. Otherwise GPSData and PointGPSPosition
            // stay as they were.
            if (Document.GpsStore.HasHorizontalLocalization()
                && MainActivity.AppActivity.Gps.GPSProfile.RTKSettings.RTCM31 == false)
            {
                if (Document.GpsStore.LocalToGeographic(m_MeasuredPoint.PointPosition.X, m_MeasuredPoint.PointPosition.Y, m_MeasuredPoint.PointPosition.Z,
                                                                out LLH.Latitude, out LLH.Longitude, out LLH.Height))
                {
                    m_MeasuredPoint.GPSData = true;
                    m_MeasuredPoint.PointGPSPosition.Latitude = LLH.Latitude;
                    m_MeasuredPoint.PointGPSPosition.Longitude = LLH.Longitude;
                    m_MeasuredPoint.PointGPSPosition.Height = LLH.Height;
                }
            }
            m_MeasuredPoint.PointType = TPointType.pntPalo;
            m_MeasuredPoint.PointName = Document.NextPointNameFromList3();
            m_MeasuredPoint.PointDesc = measureFragment.GetBlankLabel();
            m_MeasuredPoint.SetRTCM31(Document.GpsStore);
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(StorePoint));
            // The temporary list is cleared first so the point sits at index 0, the index
            // OnActivityResult reads back from.
            Document.Survey.ClearTmpTopoPointList();
            Document.Survey.AddTmpTopoPointObj(m_MeasuredPoint);
            intent = intent.PutExtra(StorePoint.PARAM_SHOWRESULTS, true);
            intent = intent.PutExtra(StorePoint.PARAM_ADVCHECK, false);
            intent = intent.PutExtra(StorePoint.PARAM_POINTNAME, m_MeasuredPoint.PointName);
            intent = intent.PutExtra(StorePoint.PARAM_POINTCODE, m_MeasuredPoint.PointCode);
            intent = intent.PutExtra(StorePoint.PARAM_POINTDESC, m_MeasuredPoint.PointDesc);
            // StorePoint is asked to show results without the advanced check. The name, code and
            // description prefill its fields.
            intent = intent.PutExtra(StorePoint.PARAM_NEWMEASURE, false);
            StartActivityForResult(intent, storePointRequestCode);
        }

        private void AssignGISData(string sPointCode)
        {
            // GIS entry is offered only when IsFeatureTen holds, the library asks for GIS input,
            // and the code is longer than C_MIN_LENGTH_GISDATA. In that case the save waits for
            // the dialog's result under gisRequestCode.
            if (LicenseManager.IsFeatureTen())
            {
                if (Document.LibraryGIS.InputGISData && sPointCode.Length > Constant.C_MIN_LENGTH_GISDATA)
                {
                    Android.Content.Intent intent = new Android.Content.Intent(this, typeof(dlgEditGISData));
                    intent = intent.PutExtra(dlgEditGISData.PARAM_CODES, sPointCode);
                    intent = intent.PutExtra(Constant.C_ONLY_READ, false);
                    intent = intent.PutExtra(dlgEditGISData.PARAM_NEWPOINT, false);
                    StartActivityForResult(intent, gisRequestCode);
                    return;
                }
            }
            // In every other case the point is saved at once with an empty GIS string.
            SaveMeasurePoint("");
        }

        private void SaveMeasurePoint(string sGISData)
        {
            m_MeasuredPoint.GISData = sGISData;
            // The point is saved to the database and added to the survey before the fieldbook
            // record is built. The fieldbook step then copies this point's DataFlags into PointID.
            m_MeasuredPoint.SaveWithSound(Document.Database);
            Document.Survey.TopoPoints.Insert(-1, m_MeasuredPoint);
            StorePointNativeFieldbookGPS();
            // The point is also added to GPSSurvey.lstHiddePoints, and its name and code become
            // the line store's last point.
            GPSSurvey.lstHiddePoints.Add(m_MeasuredPoint);
            if (m_MeasuredPoint != null)
            {
                Document.LineStore.LastPoint.PointName = m_MeasuredPoint.PointName;
                Document.LineStore.LastPoint.PointCode = m_MeasuredPoint.PointCode;
            }
        }
        private void StorePointNativeFieldbookGPS()
        {
            // Store fieldbook GPS
            MIRITIA.Instruments.GPS.GPSFixQuality Quality;
            int EpochsCount;
            short SatCountGPS, SatCountGLS, SatCountBDU, SatCountGAL;
            float HRMS, VRMS, XRMS, YRMS, VDOP, PDOP, HDOP, GDOP;
            double AntennaHeight, AntennaTilt;
            DateTime BeginDateTime, EndDateTime;
            // Takes the receiver's measure statistics: epochs, fix quality, per-system satellite
            // counts, RMS, DOP, antenna data and time span. These fill the fieldbook record below.
            MainActivity.AppActivity.Gps.GPSData.MeasureQuality(out EpochsCount, out Quality, out SatCountGPS, out SatCountGLS, out SatCountBDU, out SatCountGAL,
                                            out HRMS, out VRMS, out XRMS, out YRMS,
                                            out AntennaHeight, out AntennaTilt,
                                            out HDOP, out PDOP, out VDOP, out GDOP,
                                            out BeginDateTime, out EndDateTime);
            string sBaseName;
            bool bBaseIsVolatile;
            GPSPosition sBaseLLH;
            MainActivity.AppActivity.Gps.GetBaseData(out sBaseName, out bBaseIsVolatile, out sBaseLLH);
            FieldbookMeasureGPS GPSMesure = new FieldbookMeasureGPS();
            GPSMesure.LayerIndex = Document.CadConfig.LayerMeasures;
            // The base antenna height stays 0 unless a matching stored base or the base cache
            // supplies one.
            GPSMesure.BaseAntennaHeight = 0;
            GPSMesure.BaseName = sBaseName;
            // Base position, base point and base ID are filled only for a volatile base. Otherwise
            // the record keeps just the base name.
            if (bBaseIsVolatile)
            {
                if (MainActivity.AppActivity.Gps.GPSProfile.RTKSettings.IsRadio())
                {
                    // With a radio link, a valid stored base at the same 2D position gives its
                    // height to the reported base, along with its antenna height. That antenna
                    // height is kept for later cache hits.
                    if (Document.SurfaceStore.BaseGPSPos.ValidPosition())
                    {
                        if (Document.SurfaceStore.BaseGPSPos.SamePosition2D(sBaseLLH))
                        {
                            sBaseLLH.Height = Document.SurfaceStore.BaseGPSPos.Height;
                            GPSMesure.BaseAntennaHeight = Document.SurfaceStore.BaseAntennaHeight;
                            m_fLastBaseHeight = Document.SurfaceStore.BaseAntennaHeight;
                        }
                    }
                }
                GPSMesure.BaseGPSPos = sBaseLLH;
                bool BaseDataXYZ;
                // Base XYZ comes from Forward only with a horizontal localization. Its success
                // decides whether a newly created base point gets XYZ data.
                if (Document.GpsStore.HasHorizontalLocalization())
                {
                    BaseDataXYZ = Document.GpsStore.Forward(sBaseLLH.Latitude, sBaseLLH.Longitude, sBaseLLH.Height, out GPSMesure.BasePos.X, out GPSMesure.BasePos.Y, out GPSMesure.BasePos.Z);
                }
                else
                {
                    BaseDataXYZ = false;
                }
                // Cache hit: the same name and position as the previous record reuse the ID and
                // antenna height. For example, a second store against the same base at the same
                // spot skips FindPointByName.
                if (m_sLastBaseName == sBaseName && m_LastBasePosition.SamePosition(sBaseLLH))
                {
                    GPSMesure.BaseID = m_LastBaseID;
                    GPSMesure.BaseAntennaHeight = m_fLastBaseHeight;
                }
                else
                {
                    m_sLastBaseName = sBaseName;
                    m_LastBasePosition = sBaseLLH;
                    TTopoPoint TopoPoint;
                    // If no survey point has the base's name, a station point is created from the
                    // base's geographic position, plus XYZ when Forward succeeded, and saved.
                    // Either way its DataFlags becomes the BaseID, and the cache keeps it.
                    if (!Document.Survey.FindPointByName(m_sLastBaseName, false, false, out TopoPoint))
                    {
                        TopoPoint = new TTopoPoint();
                        TopoPoint.GPSData = true;
                        TopoPoint.PointGPSPosition = sBaseLLH;
                        TopoPoint.RTCM31Point = Document.GpsStore.Rtcm31Enabled;
                        TopoPoint.PointName = m_sLastBaseName;
                        TopoPoint.XYZData = BaseDataXYZ;
                        if (BaseDataXYZ)
                        {
                            TopoPoint.PointPosition = GPSMesure.BasePos;
                        }
                        TopoPoint.PointType = TPointType.pntPuntoEstacion;
                        TopoPoint.SaveWithSound(Document.Database);
                        Document.Survey.TopoPoints.Insert(-1, TopoPoint);
                    }
                    GPSMesure.BaseID = TopoPoint.DataFlags;
                    m_LastBaseID = TopoPoint.DataFlags;
                }
            }
            GPSMesure.PointName = m_MeasuredPoint.PointName;
            GPSMesure.PointCode = m_MeasuredPoint.PointCode;
            GPSMesure.PointDesc = m_MeasuredPoint.PointDesc;
            GPSMesure.PointGPSPos = m_MeasuredPoint.PointGPSPosition;
            GPSMesure.PointPos = m_MeasuredPoint.PointPosition;
            GPSMesure.PointID = m_MeasuredPoint.DataFlags;
            // The receiver's antenna height is a double, narrowed to float for the record.
            GPSMesure.RoverAntennaHeight = (float)MainActivity.AppActivity.Gps.GPSData.AntennaHeight;
            MainActivity.AppActivity.Gps.GPSData.MeasureCovarianceFactors(out GPSMesure.CovXX, out GPSMesure.CovXY, out GPSMesure.CovXZ, out GPSMesure.CovYY, out GPSMesure.CovYZ, out GPSMesure.CovZZ);
            GPSMesure.HDOP = HDOP;
            GPSMesure.VDOP = VDOP;
            GPSMesure.PDOP = PDOP;
            GPSMesure.GDOP = GDOP;
            GPSMesure.HRMS = HRMS;
            GPSMesure.VRMS = VRMS;
            GPSMesure.XRMS = XRMS;
            GPSMesure.YRMS = YRMS;
            GPSMesure.Quality = Quality;
            GPSMesure.SatCountGPS = SatCountGPS;
            GPSMesure.SatCountGLS = SatCountGLS;
            GPSMesure.SatCountBDU = SatCountBDU;
            GPSMesure.SatCountGAL = SatCountGAL;
            GPSMesure.EpochsCount = EpochsCount;
            // State starts as F_HIDDEN. PositionXYZ, Differential and F_FIJO are then ORed in, and
            // F_FIJO is added unconditionally.
            GPSMesure.State = FieldbookMeasureGPS.F_HIDDEN;
            GPSMesure.SetRTCM31(Document.GpsStore);
            GPSMesure.RTKExtraSafe = MainActivity.AppActivity.Gps.GPSProfile.RTKSettings.UseRTKExtraSafe;
            GPSMesure.AntennaTilt = MainActivity.AppActivity.Gps.GPSData.AntennaTilt;
            if (m_MeasuredPoint.XYZData)
            {
                GPSMesure.State |= MeasureGPSState.PositionXYZ;
            }
            if (GPSMesure.BaseName.Length > 0)
            {
                // Differential is set only for a named base whose latitude and longitude are not both
                // zero.
                if ((GPSMesure.BaseGPSPos.Latitude != 0.0) || (GPSMesure.BaseGPSPos.Longitude != 0.0))
                {
                    GPSMesure.State |= MeasureGPSState.Differential;
                }
            }
            GPSMesure.State |= FieldbookMeasureGPS.F_FIJO;
            GPSMesure.UTCDateTimeBegin = BeginDateTime;
            GPSMesure.UTCDateTimeEnd = EndDateTime;
            GPSMesure.GPSModelID = (short)MainActivity.AppActivity.Gps.GPSProfile.IDInstrument;
            GPSMesure.AntennaModelID = 0;
            // The record is saved before it is added to the survey fieldbook, mirroring the order
            // used for the point.
            GPSMesure.Save(Document.Database);
            Document.Survey.Fieldbook.Insert(-1, GPSMesure);
        }

        private void InitPages()
        {
            // Two titles, so the adapter's Count is 2: the measure page and the result page.
            string[] pages = { LanguageManager.LoadStrings("CommonLabels")[15], LanguageManager.LoadStrings("AddObject")[1] };
            TabTitles = pages;

            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

            PageControl = FindViewById<MIRITIA.Components.UI.AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            (PageControl as AdvanceViewPager).PagerEnabled = !calibrate;
            Indicator = FindViewById<MIRITIA.Components.UI.TabPageIndicator>(Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);
            (Indicator as MIRITIA.Components.UI.TabPageIndicator).Visibility = calibrate ? ViewStates.Visible : ViewStates.Gone;
            (Indicator as MIRITIA.Components.UI.TabPageIndicator).SetOnPageChangeListener(this);
        }
        internal int GetCurrentPage()
        {
            // The current page is read from the indicator, not from PageControl as in other
            // methods.
            return (Indicator as TabPageIndicator).CurrentPage;
        }
        /// <summary>
        /// Back action. On the measure page, Unknown mode exits, Calibrate steps to PointMeasure,
        /// Hidden steps to Calibrate, and PointMeasure does nothing. On any other page it moves one
        /// page back, for example from 1 to 0.
        /// </summary>
        internal void HandleMeasureAction()
        {
            int active = GetCurrentPage();
            if (active == PageMeasure)
            {
                // The Unknown mode on the measure page makes the back action leave the screen.
                if (measureFragment.measureMode == FragmentPage.Unknown)
                {
                    ExitActivity();
                    return;
                }
            }
            if (active == PageMeasure)
            {
                if (measureFragment.measureMode == FragmentPage.Calibrate)
                {
                    measureFragment.SetMeasureMode(FragmentPage.PointMeasure);
                    return;
                }
                if (measureFragment.measureMode == FragmentPage.Hidden)
                {
                    measureFragment.SetMeasureMode(FragmentPage.Calibrate);
                    return;
                }
            }
            else
            {
                if (active > PageMeasure)
                {
                    active -= 1;
                }
                Indicator.SetCurrentItem(active);
            }
        }

        /// <summary>
        /// Works only on the measure page. Outside Unknown mode it advances once the second point
        /// is measured and CalculateSolution succeeds.
        /// </summary>
        internal void CalculateAndAdvance()
        {
            bool bCanNavigate = false;
            int active = GetCurrentPage();
            if (active == PageMeasure)
            {
                // In the Unknown mode the result page can't be reached yet. Once the first point is
                // measured, this switches to PointMeasure.
                if (measureFragment.measureMode == FragmentPage.Unknown)
                {
                    bCanNavigate = false;
                    if (measureFragment.point1Measured)
                    {
                        measureFragment.SetMeasureMode(FragmentPage.PointMeasure);
                    }
                }
                else
                {
                    bCanNavigate = measureFragment.point2Measured;
                }
            }
            if (bCanNavigate && (active == PageMeasure))
            {
                // The third point is passed even when it is not measured. point3Measured tells the
                // result fragment whether to use it.
                if (resultFragment.CalculateSolution(measureFragment.point1.PointPosition,
                                                measureFragment.radius1,
                                                measureFragment.height1,
                                                measureFragment.point2.PointPosition,
                                                measureFragment.radius2,
                                                measureFragment.height2,
                                                measureFragment.point3Measured,
                                                measureFragment.point3.PointPosition,
                                                measureFragment.radius3,
                                                measureFragment.height3))
                {
                    // Advancing is capped at the last page. With two pages, 0 becomes 1 and no
                    // further.
                    if ((active + 1) < PageAdapter.Count)
                    {
                        active += 1;
                    }
                    Indicator.SetCurrentItem(active);
                    return;
                }
                // A failed calculation leaves the measure page current and shows the warning.
                MessageWarningOK(this, MainActivity.APP_NAME, localizedStrings[(int)EnterMessage.TargetPosNotMeasured]);
            }
        }
        public void OnPageSelected(int iPage)
        {
            switch (iPage) {
                case PageMeasure:
                    {
                        // The measure page hides the calibrate compass, PrevPart and NextPart
                        // buttons.
                        BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.CalibrateCompass, ViewStates.Gone);
                        BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.PrevPart, ViewStates.Gone);
                        BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.NextPart, ViewStates.Gone);
                        break;
                    }
                case PageResult:
                    {
                        // The result page shows calibrate compass and NextPart, hides PrevPart in
                        // Calibrate mode, and fits the map to the points. Other page numbers
                        // change nothing.
                        BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.CalibrateCompass, ViewStates.Visible);
                        if (measureFragment.measureMode == FragmentPage.Calibrate)
                        {
                            BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.PrevPart, ViewStates.Gone);
                        }
                        else
                        {
                            BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.PrevPart, ViewStates.Visible);
                        }
                        BottomBar.SetButtonVisibility((int)ExtraBottomBarButtons.NextPart, ViewStates.Visible);
                        resultFragment.ZoomToPoints();
                        break;
                    }
            }
        }
        public void OnPageScrolled(int p0, float p1, int p2) { }
        public void OnPageScrollStateChanged(int p0) { }

        private void UpdateCurrentPage()
        {
            // Only the visible page is refreshed on each timer tick. The null checks cover
            // fragments the adapter has not built yet.
            if (PageControl.CurrentItem == PageMeasure && measureFragment != null)
            {
                measureFragment.UpdateMeasurement();
                return;
            }
            if (PageControl.CurrentItem == PageResult && resultFragment != null)
            {
                resultFragment.UpdatePosition();
            }
        }

        //////////////////////////////////////////////////////
        // Local class TabPageAdapter
        //////////////////////////////////////////////////////
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider
        {
            /// <summary>
            /// Owning activity. The adapter stores the fragments it creates on it, so the activity
            /// and the pager use the same instances.
            /// </summary>
            HiddenPointsPoleCone m_Activity;

            public TabPageAdapter(FragmentManager fm, HiddenPointsPoleCone activity)
                : base(fm)
            {
                m_Activity = activity;
            }

            public override Fragment GetItem(int position)
            {
                Fragment frag = null;
                switch (position)
                {
                    case HiddenPointsPoleCone.PageMeasure:
                        // Each fragment is created once and cached on the activity, so later
                        // GetItem calls return the same object.
                        if (m_Activity.measureFragment == null)
                        {
                            m_Activity.measureFragment = new HiddenPointsPoleCone_MeasureFragment(m_Activity);
                        }
                        frag = m_Activity.measureFragment;
                        break;
                    case HiddenPointsPoleCone.PageResult:
                        if (m_Activity.resultFragment == null)
                        {
                            m_Activity.resultFragment = new HiddenPointsPoleCone_ResultFragment(m_Activity);
                        }
                        frag = m_Activity.resultFragment;
                        break;
                    default:
                        // Positions beyond the two known pages get an empty Fragment.
                        frag = new Android.Support.V4.App.Fragment();
                        break;
                }
                return frag;
            }

            public override int Count
            {
                // The page count follows the number of tab titles.
                get
                { return m_Activity.TabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                // The modulo wraps positions past the title count, so position 3 with two titles
                // gives index 1. The title is uppercased.
                return m_Activity.TabTitles[position % m_Activity.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }

        internal delegate void VoidAction();
        internal delegate void PositionReceivedHandler(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
    }
}
