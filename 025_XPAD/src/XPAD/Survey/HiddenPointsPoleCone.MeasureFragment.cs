/*
 * Measures up to three points in sequence with a tilted GNSS pole and keeps, for each one, the
 * position, a horizontal radius and a height offset derived from the tilt. OnResume subscribes to
 * the receiver's epoch and completion events and starts polling; while polling, repeated calls to
 * UpdateMeasurement refresh the panels and the map. OnMeasureRequested starts a multi-epoch
 * measurement or stops the running one. When a measurement completes, the handler moves to the UI
 * thread, may ask whether to create a local system, and AddPoint stores the result in the slot
 * chosen by measureMode before the parent activity advances. SetMeasureMode clears the current
 * step's data and the data of later steps, then recentres the map.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments.GPS;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using static MIRITIA.Messages;
using Graphics = MIRITIA.Core.Graphics;
using Common = MIRITIA.Core.Common;
using Android.Support.V4.App;
using XPAD.GPS;
using Surveying;
using XPAD.CAD;
using Utils = MIRITIA.Core.Utils;


namespace XPAD.Survey
{
    /// <summary>
    /// Holds three point slots, one per step: Pole fills slot 1, Cone fills slot 2 and ShowPoints
    /// fills slot 3. The parent activity reads and drives them through the internal members.
    /// </summary>
    public class HiddenPointsPoleCone_MeasureFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        internal HiddenPointsPoleCone ParentActivity;
        /// <summary>
        /// Document of the parent activity. It supplies the survey and CAD configuration, the line
        /// store used for number formatting and the point database.
        /// </summary>
        CommandLineInvoker ac;
        internal GPSReceiver Gps;
        /// <summary>
        /// Cycles through 0 to 4 in UpdateMeasurement. The panels are refreshed only when it is 0,
        /// so they update on one call in five.
        /// </summary>
        int counter;
        GPSPanel gPSPanel;
        XCAD mapa;
        GPSPanelCoords gpsPanelCoords;
        ProgressBar progressBar;
        TextView progressText;
        Button measureButton;
        Button launchProfiles;
        LinearLayout btMenus;
        TextView lblMode;
        internal GoogleMapViewer mapViewer;
        TextView lblBubbleTilt;
        eBubbleView compass;
        /// <summary>
        /// True between StartPollingGps and StopPollingGps. UpdateMeasurement does nothing while it
        /// is false.
        /// </summary>
        bool measuring;
        /// <summary>
        /// Both delegates are assigned in OnCreateView, so UpdateMeasurement must not run before
        /// the view exists.
        /// </summary>
        HiddenPointsPoleCone.PositionReceivedHandler OnMoveTMLRDelegate;
        HiddenPointsPoleCone.VoidAction OnMoveNullDelegate;
        /// <summary>
        /// Number of epochs in one measurement, taken from the survey configuration at the
        /// receiver's update frequency. It is also the progress bar maximum.
        /// </summary>
        int epochsCount;
        /// <summary>
        /// Starts true in the constructor and becomes false once the local-system question has been
        /// answered, after which AddCoordsToTransformation no longer asks it.
        /// </summary>
        bool FromResume;
        internal FragmentPage measureMode;
        /// <summary>
        /// Set in AddPoint and cleared in SetMeasureMode. The Draw properties below expose these
        /// flags.
        /// </summary>
        internal bool point1Measured;
        internal bool point2Measured;
        internal bool point3Measured;
        internal TTopoPoint point1;
        internal TTopoPoint point2;
        internal TTopoPoint point3;
        /// <summary>
        /// Horizontal radius set in AddPoint as pole length times sine of tilt. For example, pole
        /// length 2 and tilt 0.5236 rad give 1.0.
        /// </summary>
        internal double radius1;
        internal double radius2;
        internal double radius3;
        /// <summary>
        /// Receiver antenna tilt recorded at the moment the point was stored.
        /// </summary>
        internal double tilt1;
        internal double tilt2;
        internal double tilt3;
        /// <summary>
        /// Pole length times cosine of tilt minus pole length, so it is zero when the pole is
        /// upright and negative when tilted. For example, pole length 2 and radius 1 give 1.732 - 2
        /// = -0.268.
        /// </summary>
        internal double height1;
        internal double height2;
        internal double height3;
        // The result page reads the measured points and radii under these names, and draws a
        // point once it has been measured.
        internal TTopoPoint Point1 => point1;
        internal TTopoPoint Point2 => point2;
        internal TTopoPoint Point3 => point3;
        internal double Radius1 => radius1;
        internal double Radius2 => radius2;
        internal double Radius3 => radius3;
        internal bool DrawPoint1 => point1Measured;
        internal bool DrawPoint2 => point2Measured;
        internal bool DrawPoint3 => point3Measured;

        /// <summary>
        /// Assigns nothing, so ParentActivity, ac and Gps stay null. Only the constructor taking
        /// the activity sets them.
        /// </summary>
        public HiddenPointsPoleCone_MeasureFragment()
        {
        }


        /// <summary>
        /// Starts at the Pole step with three empty, unmeasured point slots and zero radii, tilts
        /// and heights. The receiver is shared from the main activity.
        /// </summary>
        public HiddenPointsPoleCone_MeasureFragment(HiddenPointsPoleCone activity)
        {
            measuring = false;
            this.ParentActivity = activity;
            counter = 0;
            ac = ParentActivity.Document;
            Gps = MainActivity.AppActivity.Gps;
            FromResume = true;
            this.measureMode = FragmentPage.Pole;
            point1Measured = false;
            point2Measured = false;
            point1 = new TTopoPoint();
            point1.PointName = ""; 
            point2 = new TTopoPoint();
            point2.PointName =  "";
            point3 = new TTopoPoint();
            point3.PointName =  "";
            radius1 = 0;
            radius2 = 0;
            radius3 = 0;
            tilt1 = 0;
            tilt2 = 0;
            tilt3 = 0;
            height1 = 0;
            height2 = 0;
            height3 = 0;
        }



        /// <summary>
        /// SetMeasureMode runs after OnCreateView has created lblMode and the map. It re-applies
        /// the current step, which clears that step's and later steps' flags and radii and
        /// recentres the map.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            //START_MEASURE :  Register Task Handlers
            Gps.GPSData.OnMeasuredEpoch += GPSData_OnMeasuredEpoch;
            Gps.GPSData.OnMeasureCompleted += GPSData_OnMeasureCompleted;
            StartPollingGps();
            SetMeasureMode(measureMode);
        }

        /// <summary>
        /// Unsubscribing here keeps epoch and completion events from reaching a paused fragment.
        /// StopPollingGps also clears measuring, so UpdateMeasurement becomes inert.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            //START_MEASURE :  Unregister Task Handlers
            Gps.GPSData.OnMeasuredEpoch -= GPSData_OnMeasuredEpoch;
            Gps.GPSData.OnMeasureCompleted -= GPSData_OnMeasureCompleted;
            StopPollingGps();
        }

        /// <summary>
        /// Stops a measurement that is still running and turns off covariance polling, which
        /// OnPause leaves on. Removing the handlers again has no effect if OnPause already removed
        /// them, because C# event removal of an absent handler does nothing. It then updates the
        /// GPS profile and disposes both map controls.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            Gps.PollingCovarianceFactors(false);
            if(Gps.GPSData.Measuring)
            {
                Gps.GPSData.StopMeasure();
            }
            Gps.GPSData.OnMeasuredEpoch -= GPSData_OnMeasuredEpoch;
            Gps.GPSData.OnMeasureCompleted -= GPSData_OnMeasureCompleted;
            Gps.GPSProfile.UpdateProfile();

            if (mapa != null)
            {
                mapa.Dispose();
            }

            if (mapViewer != null)
                mapViewer.Dispose();
        }



        /// <summary>
        /// Builds the page: GPS panels, CAD map, bubble view, labels and buttons. It also pushes
        /// the survey quality thresholds, antenna height and screen rotation into the shared
        /// receiver data, and fixes epochsCount for later measurements.
        /// </summary>
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            view = inflater.Inflate(Resource.Layout.TL_HiddenPointsPoleCone_MeasurePage, container, false);
            gPSPanel = view.FindViewById<GPSPanel>(Resource.Id.TL_GPSPanel);
            gPSPanel.SetGPSData(Gps.GPSData);
            gPSPanel.Click += (object sender, EventArgs e) => {
                Intent myIntent = new Intent(ParentActivity, typeof(XPAD.GPS.GPSStatus));
                this.StartActivity(myIntent);
            };

            // On phones in landscape only, the GPS panel is pinned to the left at LIST_WIDTH dp.
            // The radius buttons below are pinned to the right at 60 dp.
            if (Utils.IsLandscape(ParentActivity))
            {
                if (!Utils.IsTablet(ParentActivity))
                    {
                    RelativeLayout.LayoutParams lp1 = new RelativeLayout.LayoutParams((int)(XPAD.Cogo.ConstantsXPad.LIST_WIDTH * Resources.DisplayMetrics.Density), RelativeLayout.LayoutParams.MatchParent);
                    lp1.AddRule(LayoutRules.AlignParentTop, (int)LayoutRules.True);
                    lp1.AddRule(LayoutRules.AlignParentLeft, (int)LayoutRules.True);
                    lp1.AddRule(LayoutRules.AlignParentBottom);
                    gPSPanel.LayoutParameters = lp1;
                }
            }

            LinearLayout buttonsRadius = view.FindViewById<LinearLayout>(Resource.Id.buttons_radius);
            if (Utils.IsLandscape(ParentActivity))
            {
                if (!Utils.IsTablet(ParentActivity))
                {
                    RelativeLayout.LayoutParams lp1 = new RelativeLayout.LayoutParams((int)(60 * Resources.DisplayMetrics.Density), RelativeLayout.LayoutParams.MatchParent);
                    lp1.AddRule(LayoutRules.AlignParentTop, (int)LayoutRules.True);
                    lp1.AddRule(LayoutRules.AlignParentRight, (int)LayoutRules.True);
                    lp1.AddRule(LayoutRules.AlignParentBottom);
                    buttonsRadius.LayoutParameters = lp1;
                }
                
            }

            gpsPanelCoords = view.FindViewById<GPSPanelCoords>(Resource.Id.TL_GPSPanelCoords);
            gpsPanelCoords.SetGPSData(Gps.GPSData);
            gpsPanelCoords.ShowLatLong = ac.SurveyConfig.ShowGPSLatLong;

            
            mapa = view.FindViewById<XCAD>(Resource.Id.TL_XCADControl);
            mapa.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            mapa.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            mapa.MapOrientation = ac.LineStore.CoordinateOptions.CoordsOrientation;
            mapa.DistanceUnits = ac.LineStore.DistanceUnits2.DistanceType;
            // This overrides the GPS symbol mode set from AppSettings three lines above: the view
            // follows the position (auto zoom) and draws no marker for it.
            mapa.CurrentPositionDisplayMode = MIRITIA.Cad.CurrentPositionDisplayMode.Center;
            mapa.ScanZoneRadius = 0;
            mapa.OnRegenDrawing += Mapa_OnRegenDrawing;
            mapa.OnCountTopoPoints += Mapa_OnCountTopoPoints;

            SetCADParameters();

            //---------------------------------------------------
            if (ac.CadConfig.CurrentView.X1 == ac.CadConfig.CurrentView.X2)
            {
                mapa.ZoomAll(true);
            }
            else
            {
                mapa.SetCurrentView(ac.CadConfig.CurrentView, false, false);
            }


            OnMoveTMLRDelegate = _ShowCurrentPosition;
            OnMoveNullDelegate = _HideCurrentPosition;


            compass = view.FindViewById<eBubbleView>(Resource.Id.TL_eBubbleView);
            // The bubble view is square, and its side in pixels is the smaller of 250 dp and half
            // the shorter screen side. For example, with a 1080 by 1920 px screen where 250 dp
            // converts to 750 px, the side is 540 px.
            var smallestScreenWidthDp = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            smallestScreenWidthDp = Math.Min(Graphics.DPToPixel(ParentActivity, 250), smallestScreenWidthDp / 2);
            
            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(smallestScreenWidthDp, smallestScreenWidthDp);
            lp.AddRule(LayoutRules.AlignParentTop, (int)LayoutRules.True);
            if(Utils.IsLandscape(ParentActivity))
            {
                lp.AddRule(LayoutRules.CenterVertical, (int)LayoutRules.True);
            }
            else
                lp.AddRule(LayoutRules.AlignParentRight);
            lp.RightMargin = Graphics.DPToPixel(ParentActivity, 20);
            compass.LayoutParameters = lp;
            compass.Tolerance = ac.SurveyConfig.EBubbleMaxErr;
            compass.DisplayNorth = ac.SurveyConfig.CheckEBubblePlusCompass;
            // The bubble view starts hidden; nothing in this class makes it visible.
            compass.Visibility = ViewStates.Invisible;


            lblBubbleTilt = view.FindViewById<TextView>(Resource.Id.TL_lblBubbleTilt);
            progressBar = view.FindViewById<ProgressBar>(Resource.Id.TL_ProgressBar);
            progressText = view.FindViewById<TextView>(Resource.Id.TL_ProgressText);
            lblMode = view.FindViewById<TextView>(Resource.Id.TL_lblMode);
            lblMode.Text = ParentActivity.localizedStrings[0];


            // The same quality thresholds are applied again in ResetMeasureButton and
            // GPSMeasureButton_Click before each start and stop of a measurement.
            Gps.GPSData.SetControlQuality(ac.SurveyConfig.CheckRMS, ac.SurveyConfig.HRMSMax, ac.SurveyConfig.VRMSMax,
               ac.SurveyConfig.CheckDOP, ac.SurveyConfig.DOPMax, ac.SurveyConfig.CheckSatellites, (int)ac.SurveyConfig.SatellitesMin,
               ac.SurveyConfig.CheckEBubble, ac.SurveyConfig.SensorsMode, ac.SurveyConfig.EBubbleMaxErr, ac.SurveyConfig.CheckFixedPosition);

            Gps.GPSData.AntennaHeight = Gps.GPSProfile.AntennaSettings.Height;
            Gps.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(ParentActivity);
            Gps.UseCompass = ac.SurveyConfig.CheckEBubblePlusCompass;
            epochsCount = ac.SurveyConfig.EpochsCount(Gps.GPSProfile.GPSSettings.UpdateFrequency);


            measureButton = view.FindViewById<Button>(Resource.Id.TL_MeasureButton);
            measureButton.Click += MeasureButton_Click;
            // Must follow the lookup of measureButton, because it writes the button's tag and
            // text.
            UpdateAntennaButton();

            launchProfiles = view.FindViewById<Button>(Resource.Id.TL_LocalSystem);
            // Landscape places the icon above the text; portrait places it to the left with no
            // padding.
            if (Utils.IsLandscape(ParentActivity))
            {
                launchProfiles.SetCompoundDrawablesWithIntrinsicBounds(0, ParentActivity.lineworkIcon, 0, 0);
            }
            else
            {
                launchProfiles.SetCompoundDrawablesWithIntrinsicBounds(ParentActivity.lineworkIcon, 0, 0, 0);
                launchProfiles.CompoundDrawablePadding = 0;
            }
            launchProfiles.Text = ParentActivity.lineworkText;
            return view;
		}
        /// <summary>
        /// With true, the page is idle: the three bottom-bar step buttons, the menus, the panels
        /// and the measure button are usable and progress is hidden. With false, a measurement is
        /// running: those controls are hidden or disabled and the progress bar is shown. btMenus is
        /// touched only when it is not null.
        /// </summary>
        void SetASpecificMode(bool mode)
        {
            if (mode)
            {
                ParentActivity.BottomBar.SetButtonVisibility(Resource.Id.pole_then_cone_pole, ViewStates.Visible);
                ParentActivity.BottomBar.SetButtonVisibility(Resource.Id.pole_then_cone_cone, ViewStates.Visible);
                ParentActivity.BottomBar.SetButtonVisibility(Resource.Id.pole_then_cone_unhide, ViewStates.Visible);
                if (btMenus != null)
                    btMenus.Visibility = ViewStates.Visible;

                progressBar.Visibility = ViewStates.Invisible;
                progressText.Visibility = ViewStates.Invisible;
                measureButton.Enabled = true;
            }
            else
            {
                ParentActivity.BottomBar.SetButtonVisibility(Resource.Id.pole_then_cone_pole, ViewStates.Invisible);
                ParentActivity.BottomBar.SetButtonVisibility(Resource.Id.pole_then_cone_cone, ViewStates.Invisible);
                ParentActivity.BottomBar.SetButtonVisibility(Resource.Id.pole_then_cone_unhide, ViewStates.Invisible);
                progressBar.Visibility = ViewStates.Visible;
                if (btMenus != null)
                    btMenus.Visibility = ViewStates.Invisible;
                measureButton.Enabled = false;
            }

            gPSPanel.Enabled = mode;
            gpsPanelCoords.Enabled = mode;
            measureButton.Enabled = mode;
        }

        /// <summary>
        /// Clears the flags, radii and tilts of the chosen step and every later step. Pole clears
        /// all three, Cone keeps point 1, and ShowPoints keeps points 1 and 2. The stored point
        /// objects and heights are left as they are. It sets the label from localizedStrings index
        /// 0, 2 or 7 and then recentres the map for the new step.
        /// </summary>
        internal void SetMeasureMode(FragmentPage mode)
        {
            this.measureMode = mode;
            if (mode == FragmentPage.Pole)
            {
                point1Measured = false;
                point2Measured = false;
                point3Measured = false;

                radius1 = 0;
                radius2 = 0;
                radius3 = 0;
                tilt1 = 0;
                tilt2 = 0;
                tilt3 = 0;
                lblMode.Text = ParentActivity.localizedStrings[0];
            }
            else if (mode == FragmentPage.Cone)
            {
                point2Measured = false;
                point3Measured = false;
                radius2 = 0;
                radius3 = 0;
                tilt2 = 0;
                tilt3 = 0;
                lblMode.Text = ParentActivity.localizedStrings[2];
            }
            else if (mode == FragmentPage.ShowPoints)
            {
                point3Measured = false;
                radius3 = 0;
                tilt3 = 0;
                lblMode.Text = ParentActivity.localizedStrings[7];
            }
            UpdateCurrentView();

        }

        /// <summary>
        /// In Pole, it shows a 10 by 10 box centred on the current local position, and leaves the
        /// view alone when no position is available. In Cone and ShowPoints, it shows a square of
        /// side twice the radius around point 1 or point 2. With radius 0 that box has no size.
        /// </summary>
        internal void UpdateCurrentView()
        {
            RectangleD bboxExtents;
            // Position the View to the current target point if possible
            if (measureMode == FragmentPage.Pole)
            {
                var GPSPosition = new GPSPosition(); var inLocal = true; var XYZPosition = new XYZPoint();
                if (Gps.GPSData.GetPosition(out GPSPosition, out inLocal, out XYZPosition))
                {
                    bboxExtents.X1 = XYZPosition.X - 0.5 * 10;
                    bboxExtents.X2 = XYZPosition.X + 0.5 * 10;
                    bboxExtents.Y1 = XYZPosition.Y - 0.5 * 10;
                    bboxExtents.Y2 = XYZPosition.Y + 0.5 * 10;
                    mapa.SetCurrentView(bboxExtents, true, true);
                }
            }
            else if (measureMode == FragmentPage.Cone)
            {
                // RectangleD takes the bounds in the order X1, X2, Y1, Y2, matching the field
                // assignments used for the Pole box.
                bboxExtents = new RectangleD(point1.PointPosition.X - radius1, point1.PointPosition.X + radius1, point1.PointPosition.Y - radius1, point1.PointPosition.Y + radius1);
                mapa.SetCurrentView(bboxExtents, true, true);
            }
            else if (measureMode == FragmentPage.ShowPoints)
            {

                bboxExtents = new RectangleD(point2.PointPosition.X - radius2, point2.PointPosition.X + radius2, point2.PointPosition.Y - radius2, point2.PointPosition.Y + radius2);
                mapa.SetCurrentView(bboxExtents, true, true);
            }
        }

        internal string GetBlankLabel()
        {
            return "";
        }

        /// <summary>
        /// Works only while measuring. The panels, the map position and the tilt label refresh when
        /// counter is 0, but KeepAlive runs on every call. For example, across calls with counter
        /// 0, 1, 2, 3, 4, only the first refreshes, and the sixth call refreshes again.
        /// </summary>
        internal void UpdateMeasurement()
        {
            if (measuring)
            {
                if (counter == 0)
                {
                    gPSPanel.Update();
                    var inLocal = true;
                    var position = new GPSPosition();
                    var xyzPosition = new XYZPoint();
                    double direction;
                    if (Gps.GPSData.GetPosition(out position, out inLocal, out xyzPosition))
                    {
                        // The displayed heading is the receiver direction plus the store's
                        // direction offset.
                        direction = Gps.GPSData.Direction + ac.GpsStore.DirectionOffset;
                        OnMoveTMLRDelegate(position, inLocal, xyzPosition, direction);
                        gpsPanelCoords.Update(position, inLocal, xyzPosition);
                    }
                    else
                    {
                        OnMoveNullDelegate();
                        gpsPanelCoords.NoCoords();
                    }

                    double radius = 0;
                    float tilt = 0f;
                    // Pole length here is antenna height plus OffsetAntenna, the same sum AddPoint
                    // uses. The tilt comes back in radians and is shown in degrees; when the
                    // bubble gives no reading, the label is cleared.
                    if (Gps.GPSData.BubblePosition.GetBubbleTiltAndRadius(Gps.GPSData.AntennaHeight + Gps.OffsetAntenna, out tilt, ref radius))
                    {
                        double tiltDegrees = Maths.RadiansToDegrees(tilt);
                        lblBubbleTilt.Text = tiltDegrees.ToString("", Common.nfs.nfi) + "";
                    }
                    else
                    {
                        lblBubbleTilt.Text = "";
                    }
                }
                Gps.KeepAlive();
                counter += 1;
                if (counter >= 5)
                {
                    counter = 0;
                }
            }
        }

        /// <summary>
        /// Polling starts before measuring is set, so UpdateMeasurement only runs once the receiver
        /// is being polled.
        /// </summary>
        internal void StartPollingGps()
        {
            Gps.StartPolling(GPSPollingRequest.prStandard);
            Gps.PollingCovarianceFactors(true);
            measuring = true;
        }

        /// <summary>
        /// Covariance polling, switched on in StartPollingGps, stays on here and is only switched
        /// off in OnDestroy.
        /// </summary>
        internal void StopPollingGps()
        {
            measuring = false;
            Gps.StopPolling();
        }

        /// <summary>
        /// Copies each CAD display option from the bit flags in CadConfig.CADOptions to the map.
        /// The ViewZ flag doubles the line width factor.
        /// </summary>
        public void SetCADParameters()
        {
            mapa.UseUniqueColor = (ac.CadConfig.CADOptions & CADOptions.UniqueColor) == CADOptions.UniqueColor;
            if (mapa.UseUniqueColor)
            {
                mapa.UniqueColor = ac.CadConfig.MonoColor;
            }

            // Line Types
            mapa.UseLinetypes = (ac.CadConfig.CADOptions & CADOptions.LineTypes) == CADOptions.LineTypes;

            // Point qualities
            mapa.DisplayPointName = (ac.CadConfig.CADOptions & CADOptions.ShowPointName) == CADOptions.ShowPointName;
            mapa.DisplayPointCode = (ac.CadConfig.CADOptions & CADOptions.ShowDescription) == CADOptions.ShowDescription;
            mapa.DisplayPointElev = (ac.CadConfig.CADOptions & CADOptions.ShowHeight) == CADOptions.ShowHeight;
            mapa.DisplayPointSymbol = (ac.CadConfig.CADOptions & CADOptions.ShowSymbol) == CADOptions.ShowSymbol;
            mapa.DisplayPointDescription = (ac.CadConfig.CADOptions & CADOptions.ShowAdvDescription) == CADOptions.ShowAdvDescription;

            //Line width
            if ((ac.CadConfig.CADOptions & CADOptions.ViewZ) == CADOptions.ViewZ)
            {
                mapa.LineWidthFactor = 2;
            }
            else
            {
                mapa.LineWidthFactor = 1;
            }

            //Quality drawing
            mapa.HQDrawing = (ac.CadConfig.CADOptions & CADOptions.QualityMode) == CADOptions.QualityMode;
            mapa.ZoomAllRecalcExtView = false;
        }


        /// <summary>
        /// When GeodesicOnly is true, only points inside the map's current view are counted;
        /// otherwise all topo points in the document are counted.
        /// </summary>
        void Mapa_OnCountTopoPoints(bool GeodesicOnly, out int numPoints)
        {
            if (GeodesicOnly)
            {
                ac.CountTopoPointsInView(mapa.GetCurrentView(), out numPoints);
            }
            else
            {
                ac.CountTopoPoints(out numPoints);
            }
        }

        /// <summary>
        /// Draws the position only when it has local coordinates; otherwise the marker is hidden.
        /// If the bubble gives a reading, its radius becomes the map's scan zone radius; otherwise
        /// the previous radius stays. Pole centres on the position alone. Cone and ShowPoints also
        /// pass point 1 or point 2 as the target.
        /// </summary>
        void _ShowCurrentPosition(GPSPosition position, bool inLocal, XYZPoint posXYZ, double direction)
        {
            mapa.GPSQuality = gPSPanel.ControlQuality;
            if (true == inLocal)
            {
                bool centerOnCurr = true;

                float tilt = 0f;
                double radius = 0;
                if (Gps.GPSData.BubblePosition.GetBubbleTiltAndRadius(Gps.GPSData.AntennaHeight + Gps.OffsetAntenna, out tilt, ref radius))
                {
                    mapa.ScanZoneRadius = radius;
                }
                if (measureMode == FragmentPage.Pole)
                {
                    mapa.ShowCurrentPosition(posXYZ.X, posXYZ.Y, direction, centerOnCurr, false);
                    return;
                }
                else if (measureMode == FragmentPage.Cone)
                {
                    centerOnCurr = true;
                    mapa.ShowCurrentPositionToTarget(posXYZ.X, posXYZ.Y, direction, point1.PointPosition.X, point1.PointPosition.Y, 0, centerOnCurr);
                    return;
                }
                else if (measureMode == FragmentPage.ShowPoints)
                {
                    centerOnCurr = true;
                    mapa.ShowCurrentPositionToTarget(posXYZ.X, posXYZ.Y, direction, point2.PointPosition.X, point2.PointPosition.Y, 0, centerOnCurr);
                    return;
                }
                    
            }
            else
            {
                mapa.HideCurrentPosition(false);
            }
        }

        void _HideCurrentPosition()
        {
            mapa.HideCurrentPosition(false);
        }



        // ----------------------------- MAP ---------------------------------
        void Mapa_OnRegenDrawing(object sender, EventArgs e)
        {
            ac.DrawSurveyDrawing(mapa);
            if (measureMode == FragmentPage.Cone)
            {
                mapa.DrawCircle(point1.PointPosition.X, point1.PointPosition.Y, point1.PointPosition.Z.Value, radius1, 7, 1, 1, 1, 0.75f, MIRITIA.Cad.DrawingMode.cdmNormal);
            }
            else if (measureMode == FragmentPage.ShowPoints)
            {
                var ok = mapa.DrawCircle(point1.PointPosition.X, point1.PointPosition.Y, point1.PointPosition.Z.Value, radius1, 7, 1, 1, 1, 0.75f, MIRITIA.Cad.DrawingMode.cdmNormal);
                ok = mapa.DrawCircle(point2.PointPosition.X, point2.PointPosition.Y, point2.PointPosition.Z.Value, radius2, 7, 1, 1, 1, 0.75f, MIRITIA.Cad.DrawingMode.cdmNormal);
            }
        }
        // -------------------------- MAP ---------------------------------

        internal void UpdateAntennaButton()
        {
            var offSetHeight = Gps.GPSData.AntennaHeight;
            measureButton.Tag = offSetHeight;
            measureButton.Text = ac.LineStore.FormatName(offSetHeight);
        }


        /// <summary>
        /// Because the dialog is started through the parent activity with its request code, the
        /// result is delivered to the parent activity's OnActivityResult.
        /// </summary>
        void MeasureButton_Click(object sender, EventArgs e)
        {
            // New Intent Dialog
            Intent myIntent = new Intent(ParentActivity, typeof(dlgAntennaHeight));
            ParentActivity.StartActivityForResult(myIntent, ParentActivity.fragmentRequestCode);
        }

        /// <summary>
        /// If no measurement is running, ResetMeasureButton starts one. If one is running in GNSS
        /// mode with failing quality, the user is asked with HRMS and VRMS against their limits;
        /// Yes resets the quality control and No stops. When quality fails only because of the
        /// bubble, it stops as with No. In all other cases it stops.
        /// </summary>
        internal void OnMeasureRequested(bool forceMeasure)
        {
            if (Gps.GPSData.Measuring == false)
            {
                ResetMeasureButton();
                return;
            }

            if (ParentActivity.surveyMode==MainActivity.App_Mode.Gnss)
            {
                if (!Gps.GPSData.ControlQualityStatus)
                {
                    MessageInformationYesNo(ParentActivity, "", ParentActivity.localizedStrings[46] +
                        Common.CRCR + ac.LineStore.FormatName(Gps.GPSData.HRMS) + "(" +
                        ac.LineStore.FormatName(ac.SurveyConfig.HRMSMax) + ")" + Common.CR +
                        ac.LineStore.FormatName(Gps.GPSData.VRMS) + "(" + ac.LineStore.FormatName(ac.SurveyConfig.VRMSMax) + ")" +
                        Common.CRCR + ParentActivity.localizedStrings[170], ForceMeasure);
                    return;
                }
                else if (Gps.GPSData.QualityOutBecauseOfBubble)
                {
                    ForceMeasure(DialogButton.No);
                    return;
                }
                else                                {
                GPSMeasureButton_Click(forceMeasure);
                }
            }
            else
            {
                GPSMeasureButton_Click(forceMeasure);
            }
        }

        /// <summary>
        /// Starts a measurement: it reapplies the thresholds, polls the reference base, switches
        /// the UI to measuring and resets the progress bar to run from 0 to epochsCount before
        /// StartMeasure begins.
        /// </summary>
        void ResetMeasureButton()
        {
            Gps.GPSData.SetControlQuality(ac.SurveyConfig.CheckRMS, ac.SurveyConfig.HRMSMax, ac.SurveyConfig.VRMSMax,
                ac.SurveyConfig.CheckDOP, ac.SurveyConfig.DOPMax, ac.SurveyConfig.CheckSatellites, (int)ac.SurveyConfig.SatellitesMin,
                ac.SurveyConfig.CheckEBubble, ac.SurveyConfig.SensorsMode, ac.SurveyConfig.EBubbleMaxErr, ac.SurveyConfig.CheckFixedPosition);

            Gps.PollingReferenceBase(true);
            SetASpecificMode(false);
            progressBar.Max = epochsCount;
            progressBar.Progress = 0;
            Gps.GPSData.StartMeasure(epochsCount);
            float GDOP = Gps.GetGDOP();

        }

        /// <summary>
        /// Yes resets the quality control and leaves the measurement running. No stops it and
        /// returns the page to idle. Any other button does nothing.
        /// </summary>
        public void ForceMeasure(DialogButton button)
        {
            if (button == DialogButton.Yes)
            {
                Gps.GPSData.ResetControlQuality();
            }
            else if (button == DialogButton.No)
            {
                GPSMeasureButton_Click(true);
            }
        }

        /// <summary>
        /// Stops the measurement, reapplies the quality thresholds and returns the UI to the idle
        /// state.
        /// </summary>
        void GPSMeasureButton_Click(bool forceMeasure)
        {
            Gps.GPSData.StopMeasure();
            Gps.GPSData.SetControlQuality(ac.SurveyConfig.CheckRMS, ac.SurveyConfig.HRMSMax, ac.SurveyConfig.VRMSMax,
                ac.SurveyConfig.CheckDOP, ac.SurveyConfig.DOPMax, ac.SurveyConfig.CheckSatellites, (int)ac.SurveyConfig.SatellitesMin,
                ac.SurveyConfig.CheckEBubble, ac.SurveyConfig.SensorsMode, ac.SurveyConfig.EBubbleMaxErr, ac.SurveyConfig.CheckFixedPosition);

            Gps.PollingReferenceBase(true);

            SetASpecificMode(true);
        }

        /// <summary>
        /// The completion event is moved to the UI thread because MeasurementCompleted changes
        /// views.
        /// </summary>
        void GPSData_OnMeasureCompleted()
        {
            ParentActivity.RunOnUiThread(MeasurementCompleted);
        }

        /// <summary>
        /// Each measured epoch sets the progress bar to that epoch's number.
        /// </summary>
        void GPSData_OnMeasuredEpoch(short currentepoch)
        {
            progressBar.Progress = (int)currentepoch;
        }

        /// <summary>
        /// Asks about creating a local system only while no horizontal localization exists and the
        /// question has not yet been answered. The answer continues in DoCreateLocalSystem;
        /// otherwise the point is stored directly.
        /// </summary>
        void AddCoordsToTransformation()
        {
            if (!ac.GpsStore.HasHorizontalLocalization() && FromResume)
            {
                MessageInformationYesNo(ParentActivity, "", ParentActivity.localizedStrings[26], DoCreateLocalSystem);
                return;
            }
            AddPoint(false);
        }

        /// <summary>
        /// Clearing FromResume means the question is not asked again for this fragment instance.
        /// Yes stores the point and also creates the local system from it.
        /// </summary>
        public void DoCreateLocalSystem(DialogButton button)
        {
            FromResume = false;
            if (button == DialogButton.Yes)
            {
                AddPoint(true);
                return;
            }
            AddPoint(false);
        }

        /// <summary>
        /// Returns the horizontal offset of the antenna for a pole of the given length tilted by
        /// the given angle in radians. For example, length 2 and tilt 0.5236 give 2 times 0.5,
        /// which is 1.0.
        /// </summary>
        double heightCone(float bubbletilt, double bubbleRadius)
        {
            return bubbleRadius * Math.Sin(bubbletilt);
        }
        /// <summary>
        /// Stores nothing when MeasurePosition returns no positions or the result has no local
        /// coordinates. With createLocalSystem, it first saves the GPS point under the next point
        /// name, recalculates the GPS points, and then projects it forward, which decides inLocal.
        /// On success it plays a sound and lets the parent advance. Any exception is swallowed, so
        /// the step simply does not advance.
        /// </summary>
        void AddPoint(bool createLocalSystem)
        {
            try
            {
                var inLocal = true;
                int numGPSPoints = 0;
                GPSPosition GPSPoint = new GPSPosition();
                XYZPoint XYZPoint = new XYZPoint();
                numGPSPoints = Gps.GPSData.MeasurePosition(out GPSPoint, out inLocal, out XYZPoint);
                if (numGPSPoints > 0)
                {
                    if (createLocalSystem)
                    {
                        ac.GpsStore.SetPosition(ac.Database, ac.NextPointName(), GPSPoint);
                        ac.Survey.CalculateGPSPoints(ac.Database);
                        inLocal = ac.GpsStore.Forward(GPSPoint.Latitude, GPSPoint.Longitude, GPSPoint.Height, out XYZPoint.X, out XYZPoint.Y, out XYZPoint.Z);
                    }

                    if (inLocal)
                    {
                        if (measureMode == FragmentPage.Pole)
                        {
                            point1Measured = true;
                            point1.PointGPSPosition = GPSPoint;
                            point1.XYZData = inLocal;
                            if (inLocal)
                            {
                                point1.PointPosition = XYZPoint;
                            }
                            else
                            {
                                point1.PointPosition.Reset();
                            }

                            radius1 = heightCone(Gps.GPSData.AntennaTilt, Gps.GPSData.AntennaHeight + Gps.OffsetAntenna);
                            // sqrt(L squared minus r squared) equals L times the cosine of the
                            // tilt. For example, L = 2 and r = 1 give 1.732 and a height of
                            // -0.268.
                            var antennah = Math.Sqrt(Math.Pow(Gps.GPSData.AntennaHeight + Gps.OffsetAntenna, 2) - Math.Pow(radius1, 2));
                            height1 = antennah - Gps.GPSData.AntennaHeight - Gps.OffsetAntenna;
                            tilt1 = Gps.GPSData.AntennaTilt;
                        }
                        else if (measureMode == FragmentPage.Cone)
                        {
                            point2Measured = true;
                            point2.PointGPSPosition = GPSPoint;
                            point2.XYZData = inLocal;
                            if (inLocal)
                            {
                                point2.PointPosition = XYZPoint;
                            }
                            else
                            {
                                point2.PointPosition.Reset();
                            }
                            
                            radius2 = heightCone(Gps.GPSData.AntennaTilt, Gps.GPSData.AntennaHeight + Gps.OffsetAntenna);
                            var antennah = Math.Sqrt(Math.Pow(Gps.GPSData.AntennaHeight + Gps.OffsetAntenna, 2) - Math.Pow(radius2, 2));

                            height2 = antennah - Gps.GPSData.AntennaHeight - Gps.OffsetAntenna;
                            tilt2 = Gps.GPSData.AntennaTilt;
                        }
                        else if (measureMode == FragmentPage.ShowPoints)
                        {
                            point3Measured = true;
                            point3.PointGPSPosition = GPSPoint;
                            point3.XYZData = inLocal;
                            if (inLocal)
                            {
                                point3.PointPosition = XYZPoint;
                            }
                            else
                            {
                                point3.PointPosition.Reset();
                            }
                            radius3 = heightCone(Gps.GPSData.AntennaTilt, Gps.GPSData.AntennaHeight + Gps.OffsetAntenna);
                            var antennah = Math.Sqrt(Math.Pow(Gps.GPSData.AntennaHeight + Gps.OffsetAntenna, 2) - Math.Pow(radius3, 2));
                            height3 = antennah - Gps.GPSData.AntennaHeight - Gps.OffsetAntenna;
                            tilt3 = Gps.GPSData.AntennaTilt;
                        }



                        MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.RootSounds + "tie32b.wav");
                        ParentActivity.CalculateAndAdvance();
                    }
                }
            }
            catch
            {
                return;
            }
        }



        /// <summary>
        /// Fills the progress bar, stops the measurement and returns to idle, then stores the
        /// point. Storing may first ask the local-system question.
        /// </summary>
        private void MeasurementCompleted()
        {
            progressBar.Progress = epochsCount;
            GPSMeasureButton_Click(true);

            AddCoordsToTransformation();
        }
    }

}
