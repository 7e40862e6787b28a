/*
 * Sets up the reference-line stakeout screen when the activity is created. It reads the line's
 * start and end points, a symbol point and several offsets from the launching intent, and takes
 * the first selected drawing entity as the offset line. It also derives a north-axis sign from the
 * localization settings. It then applies quality checks to the shared GPS receiver and builds the
 * toolbar, bottom bar, GPS panels, CAD view, map viewer, e-bubble and stakeout arrows, plus four
 * labels created at runtime whose layout depends on device type and orientation. Finally it
 * creates the position handlers and a processing timer, and initializes the button manager with a
 * data folder path.
 */
using System;
using System.Linq;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Graphics;
using System.Threading;
using System.Timers;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Cad;
using MIRITIA.XDoButton;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.LanguageManager;

namespace XPAD.Stakeout
{
    [Activity(Label = "")]
    public partial class GPSReferenceLine : MIRITIA.Components.UI.BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Several steps depend on their order. Intent data is read before AdjustStakeoutLines, the
        /// content view is set before any FindViewById, and each label's Id is assigned before
        /// another label's layout rule refers to it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            LockOrientation();

            // The string table loaded here is indexed below at 0, 1, 2, 4, 7, 20 and 21, so it
            // must hold at least 22 entries.
            strText = LoadStrings("GPSStakeoutReferenceLine");

            bShowLinesDetail = false;

            // The session comes from the main activity's open document and supplies the survey
            // settings, localization, drawing and project file used through the rest of this
            // method.
            session = MainActivity.AppActivity.Document;

            refPoint = session.SurveySettings2.StakeoutRefPoint;

            msgError = new XDouble();
            lastTicks = Surveying.ResourceIds.GetInt(2452);
            lastBaseName = "";
            baseId = (uint)Surveying.ResourceIds.GetInt(2456);
            lastBaseAntennaHeight = Surveying.ResourceIds.GetSingle(2460);

            stakeoutPending = false;
            hasXyzData = false;

            // Measured, last GPS and target positions start as struct defaults, so nothing is
            // carried over until new data arrives.
            measuredPoint = default(XYZPoint);

            //Init the measure GPS position
            lastGpsPosition = default(GPSPosition);

            showPoint = true;

            targetPoint = default(XYZPoint);

            // Each optional value pairs a number with a validity flag; any nonzero resource
            // integer makes the flag true.
            optionalHeading = new XDouble(Surveying.ResourceIds.GetDouble(2476), Surveying.ResourceIds.GetInt(2484) != 0);
            optionalSpeed = new XDouble(Surveying.ResourceIds.GetDouble(2488), Surveying.ResourceIds.GetInt(2496) != 0);
            heightValue = Surveying.ResourceIds.GetDouble(2500);
            bSecondReference = Surveying.ResourceIds.GetInt(2508) != 0;

            // The primary distance is measured from the front of the line and the second reference
            // from the back.
            distanceReferenceType = TReferenceLineDistanceReference.RLDR_FRONT;
            DistanceReferenceType_2nd = TReferenceLineDistanceReference.RLDR_BACK;

            // The sign factor for the north axis is chosen as follows. With no horizontal
            // localization and a scale factor larger than 0.00001 in size, north orientation gives
            // 1, and any other orientation takes the sign of the scale factor: for example, a
            // scale of -0.9996 gives -1. With single-point or coordinate-system localization and a
            // non-north orientation the factor is -1. Every other case gives 1, including no
            // localization with a near-zero scale.
            if ((session.LocalizationService.SurveyMode == XPAD.CoordSystems.LocalizationHorizMode.None) && (Math.Abs(session.LocalizationService.Project.ScaleFactor) > 0.00001))
            {
                if (session.LocalizationService.Station.GetOrientation() == MIRITIA.Core.CoordinatesOrientation.North)
                    northCoordFactor = Math.Abs(Math.Sign(session.LocalizationService.Project.ScaleFactor));
                else
                    northCoordFactor = Math.Sign(session.LocalizationService.Project.ScaleFactor);
            }
            else if (((session.LocalizationService.SurveyMode == XPAD.CoordSystems.LocalizationHorizMode.SinglePoint) || (session.LocalizationService.SurveyMode == XPAD.CoordSystems.LocalizationHorizMode.CoordinateSystem)) && (session.LocalizationService.Station.GetOrientation() != MIRITIA.Core.CoordinatesOrientation.North))
                northCoordFactor = -1;
            else
                northCoordFactor = 1;

            // If the extra is absent, -1 is cast into each enum, which matches neither mode tested
            // below.
            stakeoutMode = (ObjectStakeoutMode)Intent.GetIntExtra("StakeoutMode", -1);
            stakeoutType = (ObjectStakeoutType)Intent.GetIntExtra("StakeoutType", -1);

            // The reverse-direction flag is taken from the "AddMeasurement" extra and is false
            // when it is missing.
            reverseDirection = Intent.GetBooleanExtra("AddMeasurement", false);

            // Read Initial Point
            lineStart.X = Intent.GetDoubleExtra("InitialPoint_X", 0);
            lineStart.Y = Intent.GetDoubleExtra("InitialPoint_Y", 0);
            // The height and its validity flag are read separately. With no extras the start point
            // is (0, 0) and its height is marked not valid, and the end point below follows the
            // same rule.
            lineStart.Z.Value = Intent.GetDoubleExtra("InitialPoint_Height", 0);
            lineStart.Z.IsValue = Intent.GetBooleanExtra("InitialPoint_HeightOK", false);

            //Read Final Point
            lineEnd.X = Intent.GetDoubleExtra("FinalPoint_X", 0);
            lineEnd.Y = Intent.GetDoubleExtra("FinalPoint_Y", 0);
            lineEnd.Z.Value = Intent.GetDoubleExtra("FinalPoint_Height", 0);
            lineEnd.Z.IsValue = Intent.GetBooleanExtra("FinalPoint_HeightOK", false);

            // Read Symbol Point
            symbolPoint.X = Intent.GetDoubleExtra("SymbolPoint_X", 0);
            symbolPoint.Y = Intent.GetDoubleExtra("SymbolPoint_Y", 0);
            // For the symbol point, the Z slot carries a direction value and its flag rather than
            // a height.
            symbolPoint.Z.Value = Intent.GetDoubleExtra("SymbolPoint_Direction", 0);
            symbolPoint.Z.IsValue = Intent.GetBooleanExtra("SymbolPoint_DirectionOK", false);

            // Read Offset
            currentOffset = Intent.GetDoubleExtra("OffsetObject", 0);
            offsetPoints = Intent.GetDoubleExtra("OffsetPoints", 0);
            offsetPrior = Intent.GetDoubleExtra("OffsetPrior", 0);
            // The extra keys for the north and east offsets come from the string table, not from
            // literals like the neighbouring keys.
            offsetNorth = Intent.GetDoubleExtra(Surveying.StringTable.GetString2(897), 0);
            offsetEast = Intent.GetDoubleExtra(Surveying.StringTable.GetString2(908), 0);
            offsetUp = Intent.GetDoubleExtra("OffsetElevation", 0);

            // The first selected entity becomes the offset line and the whole selection is then
            // cleared. A null or empty selection leaves the offset line null.
            if ((session.Drawing.SelectedEntities != null) && (session.Drawing.SelectedEntities.Count >= 1))
            {
                lineOffset = session.Drawing.SelectedEntities[0];
                session.Drawing.SelectedEntities.Clear();
            }
            else
                lineOffset = null;

            // Bubble calibration is switched on only when the intent carries "QCDone" as true.
            if (Intent.GetBooleanExtra("QCDone", false))
                isCalibratingBubble = true;
            else
                isCalibratingBubble = false;

            // Only new object stakeouts adjust the stakeout lines. This runs after the line points
            // and offsets have been read from the intent.
            if (stakeoutMode == ObjectStakeoutMode.OSM_NEW)
            {
                AdjustStakeoutLines();
            }

            // Getting the GPS
            gpsReceiver = MainActivity.AppActivity.Gps;

            // Set control quality
            gpsReceiver.GPSData.SetControlQuality(session.SurveySettings2.CheckRMS, session.SurveySettings2.HRMSMax, session.SurveySettings2.VRMSMax, session.SurveySettings2.CheckDOP, session.SurveySettings2.DOPMax, session.SurveySettings2.CheckSatellites, session.SurveySettings2.SatellitesMin, session.SurveySettings2.CheckEBubble, session.SurveySettings2.SensorsMode, session.SurveySettings2.EBubbleMaxErr, session.SurveySettings2.CheckFixedPosition);

            // The bubble rotation follows the current screen surface orientation.
            gpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);

            gpsReceiver.UseCompass = session.SurveySettings2.CheckEBubblePlusCompass;

            // The antenna height is copied from the receiver profile once, at creation.
            gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;

            // The progress target is the number of epochs that the settings derive from the
            // receiver's update frequency.
            progressValue = session.SurveySettings2.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);

            // Set the view
            SetContentView(Resource.Layout.gpsreferenceline);

            //! Setup the toolbar.
            AppBar.Title = strText[0];

            butSetHeight = AppBar.AddNotifyButton(MIRITIACad.Resource.Drawable.setheight, MIRITIACad.Resource.Drawable.setheightPressed, SeparatorType.None, Color.White);
            butSetHeight.Click += new System.EventHandler(this.ButSaveClick);

            // Bottom Bar
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Back, Resource.Drawable.bt_back_arrow_face);

            // The Option button is added hidden, so the visible bottom bar shows Back and the
            // three stakeout image buttons.
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Option, strText[1], ViewStates.Gone);

            // Standard options for Stakeout
            BottomBar.AddButtonWithImage(Resource.Drawable.measurereflinetopo, strText[2], ViewStates.Visible);

            BottomBar.AddButtonWithImage(Resource.Drawable.add_point_to_plan, strText[7], ViewStates.Visible);

            BottomBar.AddButtonWithImage(Resource.Drawable.localize_point, strText[4], ViewStates.Visible);

            // Add listener for Toolbar (bottom bar buttons)
            BottomBar.RegisterBarListener(this);

            // Display position panel
            gpsPanel = FindViewById<XPAD.GPS.GPSPanel>(Resource.Id.GPSPanel1);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.Click += ButGPSPanelClick;

            // On a phone in landscape the GPS panel is fixed at 160 dp wide and pinned
            // bottom-right; at density 2.0 that is 320 pixels.
            if ((MIRITIA.Core.Utils.IsLandscape(this) == true) && (MIRITIA.Core.Utils.IsTablet(this) == false))
            {
                // Set the position ignoring the tabbar
                RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams((int)(160 * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.WrapContent);
                param.AddRule(LayoutRules.AlignParentBottom, 1);
                param.AddRule(LayoutRules.AlignParentRight, 1);
                param.AddRule((LayoutRules)Surveying.ResourceIds.GetInt(2844));

                gpsPanel.LayoutParameters = param;
            }

            // Display position panel
            coordsPanel = FindViewById<XPAD.GPS.GPSPanelCoords>(Resource.Id.GPSPanelCoords);
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            coordsPanel.ShowLatLong = session.SurveySettings2.ShowGPSLatLong;

            // Display CAD control
            cadView = FindViewById<MIRITIA.Cad.XCAD>(Resource.Id.viewCAD);
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + Surveying.CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            ImageView butBack = cadView.AddExternalButton(MIRITIACad.Resource.Drawable.ic_backtodefaultview, new System.EventHandler(this.OnClickDefaultView));
            butAddMeasurements = cadView.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, new System.EventHandler(this.OnClickAddMeasures), MIRITIACad.Resource.Drawable.ic_autozoom);
            cadView.OnClose += new EventHandler(this.EndActivity);
            cadView.OnRegenDrawing += new System.EventHandler(this.OnRegenDrawing);
            cadView.OnCountTopoPoints += new EventOnCountTopoPoints(this.OnCountTopoPoints);
            cadView.OnGetLinetype += new EventOnGetLinetype(this.GetLinetype);
            // Phones hide the CAD view, which also skips the default zoom below because that zoom
            // depends on the view being visible.
            if (MIRITIA.Core.Utils.IsTablet(this) == false) cadView.Visibility = ViewStates.Gone;
            cadView.OnAutoZoomButtonVisible += new EventOnGeneric(this.OnAutoZoomButtonVisible);
            cadView.OnAutoZoomButtonInvisible += new EventOnGeneric(this.OnAutoZoomButtonInvisible);

            // The CAD parameters are applied after all CAD event handlers are attached and before
            // the initial zoom.
            SetCADParameters();

            // Force to set zoom to a default
            if (cadView.Visibility == ViewStates.Visible)
            {
                // A saved view whose X1 equals X2 has zero width, so the drawing is zoomed to its
                // extents; otherwise the saved project view is restored.
                if (session.ProjectFile.CurrentView.X1 == session.ProjectFile.CurrentView.X2)
                    cadView.ZoomAll(false);
                else
                    cadView.SetCurrentView(session.ProjectFile.CurrentView, false, false);
            }

            //Init map control
            mapViewer = FindViewById<MIRITIA.GMaps.OsmMapViewer>(Resource.Id.viewMap);
            // The map viewer reports back through these events for returning to the fallback view,
            // loading data and WMS layers, changing the map, closing, and showing or hiding its
            // zoom button.
            mapViewer.OnReturn += new EventHandler(this.ShowFallbackView);
            mapViewer.OnLoadData += new MIRITIA.GMaps.EventOnLoadMapData(this.RefreshMap);
            mapViewer.OnLoadWMS += new MIRITIA.GMaps.EventOnLoadWMS(this.LoadWmsLayers);
            mapViewer.OnChangeMap += new MIRITIA.GMaps.EventOnChangeMapClick(this.ShowMapSelector);
            mapViewer.OnClose += new EventHandler(this.EndActivity);
            mapViewer.OnZoomButtonVisible += new EventHandler(this.OnPrimaryAction);
            mapViewer.OnZoomButtonInvisible += new EventHandler(this.OnSecondaryAction);
            mapViewer.LocatMeButton = true;
            mapViewer.CloseButton = true;

            // Load the graphical eBubble view
            bubbleView = FindViewById<MIRITIA.Components.UI.eBubbleView>(Resource.Id.GraphicalEBubbleView);
            // The bubble side is the smaller of 150 dp in pixels and half the shorter screen edge.
            // For example, on a 1080x2340 screen at density 3, 150 dp is 450 pixels and half of
            // 1080 is 540, so the size is 450.
            int realEBubbleSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            realEBubbleSize = Math.Min(Graphics.DPToPixel(this, 150), realEBubbleSize / 2);

            RelativeLayout.LayoutParams paramEB = new RelativeLayout.LayoutParams(realEBubbleSize, realEBubbleSize);
            // On tablets the bubble sits at the left edge in landscape or at the bottom centre in
            // portrait. On phones it sits at the right edge, above the GPS panel in landscape or
            // at the bottom in portrait.
            if (MIRITIA.Core.Utils.IsTablet(this) == true)
            {
                if (MIRITIA.Core.Utils.IsLandscape(this) == true)
                {
                    paramEB.AddRule(LayoutRules.AlignParentLeft, 1);
                    paramEB.AddRule(LayoutRules.CenterVertical, 1);
                }
                else
                {
                    paramEB.AddRule(LayoutRules.AlignParentBottom);
                    paramEB.AddRule(LayoutRules.CenterHorizontal, 1);
                }
            }
            else
            {
                paramEB.AddRule(LayoutRules.AlignParentRight, 1);

                if (MIRITIA.Core.Utils.IsLandscape(this) == true)
                    paramEB.AddRule(LayoutRules.Above, Resource.Id.GPSPanel1);
                else
                    paramEB.AddRule(LayoutRules.AlignParentBottom);
            }
            paramEB.RightMargin = Graphics.DPToPixel(this, 5); // 5 DP
            bubbleView.LayoutParameters = paramEB;

            bubbleView.Tolerance = session.SurveySettings2.EBubbleMaxErr;
            // Bubble visibility is decided by the survey settings together with whether the
            // receiver reports an on-board tilt sensor.
            bubbleView.Visibility = session.SurveySettings2.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
            bubbleView.DisplayNorth = session.SurveySettings2.CheckEBubblePlusCompass;
            bubbleView.Click += new System.EventHandler(this.OnClickEBubble);

            // Get Sensor Manager
            sensorManager = (SensorManager)GetSystemService(Context.SensorService);

            sensorAccelerometer = sensorManager.GetDefaultSensor(SensorType.Accelerometer);
            sensorCompass = sensorManager.GetDefaultSensor(SensorType.MagneticField);

            // If the device has no magnetic field sensor, the bubble position uses only the
            // accelerometer.
            gpsReceiver.GPSData.BubblePosition.UseOnlyAccelerometer = (sensorCompass == null);

            // On phones the lower panel is sized from resource values and placed above the bottom
            // buttons, and it stretches from start to end in landscape.
            if (MIRITIA.Core.Utils.IsTablet(this) == false)
            {
                RelativeLayout rlPanelLower = FindViewById<RelativeLayout>(Resource.Id.RLPanelLower);
                RelativeLayout.LayoutParams paramsGIS = new RelativeLayout.LayoutParams(Surveying.ResourceIds.GetInt(2968), Surveying.ResourceIds.GetInt(2972));
                paramsGIS.AddRule(LayoutRules.Above, Resource.Id.RelativeLayoutBottom);
                paramsGIS.AddRule(LayoutRules.AlignParentEnd, 1);
                if (MIRITIA.Core.Utils.IsLandscape(this) == true)
                    paramsGIS.AddRule(LayoutRules.AlignParentStart, 1);   
                rlPanelLower.LayoutParameters = paramsGIS;

                LinearLayout relativeLayoutBottom = FindViewById<LinearLayout>(Resource.Id.RelativeLayoutBottom);
                // On phones the bottom button row takes half the screen width; on a
                // 1080-pixel-wide screen that is 540 pixels.
                RelativeLayout.LayoutParams paramsButtons = new RelativeLayout.LayoutParams(Resources.DisplayMetrics.WidthPixels / 2, Surveying.ResourceIds.GetInt(3008));
                paramsButtons.AddRule(LayoutRules.AlignParentBottom);
                relativeLayoutBottom.LayoutParameters = paramsButtons;
            }

            // Initializing Stakeout Panel
            stakeoutPanel = FindViewById<MIRITIA.Components.UI.StakeoutPanel>(Resource.Id.StakeoutPanel);

            // New object stakeouts show the panel in object mode, and every other mode, including
            // the -1 default, shows point mode.
            if (stakeoutMode == ObjectStakeoutMode.OSM_NEW)
                stakeoutPanel.StakeoutMode = MIRITIA.Components.UI.StakeoutPanelMode.Object;
            else
                stakeoutPanel.StakeoutMode = MIRITIA.Components.UI.StakeoutPanelMode.Point;

            stakeoutPanel.Tolerance = session.SurveySettings2.DistanceTolerance;

            // External Limit can be located into Compass Limit or to a 0.02
            if ((session.SurveySettings2.CompassLimit >= 0.01) && (session.SurveySettings2.CompassLimit <= 0.1))
                stakeoutPanel.ExternalLimit = session.SurveySettings2.CompassLimit;
            else
                stakeoutPanel.ExternalLimit = 0.02;
            stakeoutPanel.SetLabelStyle(this, Resource.Style.StakeoutPanelValue);
            stakeoutPanel.Tolerance = 0;

            // Init Bearing View
            primaryArrow = FindViewById<MIRITIA.Components.UI.StakeoutArrow>(Resource.Id.StakeoutArrowBearingView);
            // Unlike the distance and elevation arrows, which take their tolerances from the
            // survey settings, the offset arrow gets zero tolerance.
            primaryArrow.Tolerance = 0;

            primaryArrow.SetMode(MIRITIA.Components.UI.StakeoutArrowMode.RefLineOffset);
            primaryArrow.SetLabelStyle(this, Resource.Style.StakeoutPanelDistValue);

            // Init Distance View
            secondaryArrow = FindViewById<MIRITIA.Components.UI.StakeoutArrow>(Resource.Id.StakeoutArrowDistView);
            secondaryArrow.Tolerance = (double)session.SurveySettings2.DistanceTolerance;

            secondaryArrow.SetMode(MIRITIA.Components.UI.StakeoutArrowMode.RefLineStationFromStart);
            secondaryArrow.SetLabelStyle(this, Resource.Style.StakeoutPanelValue);

            // Init Elevation View
            stakeoutArrowElevView = FindViewById<MIRITIA.Components.UI.StakeoutArrow>(Resource.Id.StakeoutArrowElevView);
            stakeoutArrowElevView.Tolerance = (double)session.SurveySettings2.ElevTolerance;

            stakeoutArrowElevView.SetMode(MIRITIA.Components.UI.StakeoutArrowMode.RefLineElevation);
            stakeoutArrowElevView.SetLabelStyle(this, Resource.Style.StakeoutPanelValue);

            // Init Settings View

            firstImageButton = FindViewById<ImageButton>(Resource.Id.btnSettingsPrior);
            // Each settings button gets its handler and then a refresh, so its icon matches the
            // current state before the first click.
            firstImageButton.Click += new System.EventHandler(this.OnClickSettingsPrior);
            RefreshSettingsPriorButton();
            secondImageButton = FindViewById<ImageButton>(Resource.Id.btnSettingsFollowing);
            secondImageButton.Click += new System.EventHandler(this.OnClickSettingsFollowing);
            RefreshSettingsFollowingButton();
            thirdImageButton = FindViewById<ImageButton>(Resource.Id.btnSettingsParallel);
            // The third settings button relayouts the panels, and UpdateToggleIcon sets its icon
            // at start.
            thirdImageButton.Click += new System.EventHandler(this.LayoutPanels);
            UpdateToggleIcon();

            int styleLabel;
            int styleValue;
            // The label and value text styles are resource ids chosen by orientation, and they are
            // applied to all four runtime labels.
            if (MIRITIA.Core.Utils.IsLandscape(this) == true)
            {
                styleLabel = Surveying.ResourceIds.GetInt(3116);
                styleValue = Surveying.ResourceIds.GetInt(3120);
            }
            else
            {
                styleLabel = Surveying.ResourceIds.GetInt(3124);
                styleValue = Surveying.ResourceIds.GetInt(3128);
            }

            // Set Offset and Height Calc View Values
            RelativeLayout rl = FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutStakeoutPanelOffsetCalcView);

            // Top Offset
            firstLabel = new TextView(this);
            RelativeLayout.LayoutParams paramOffsetH = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            paramOffsetH.AddRule(LayoutRules.AlignParentTop, 1);
            paramOffsetH.AddRule(LayoutRules.AlignParentEnd, 1);
            firstLabel.LayoutParameters = paramOffsetH;

            firstLabel.Text = strText[20];
            firstLabel.SetTextAppearance(this, styleLabel);
            // The fixed Ids let the following labels and the progress bar place themselves below
            // this label with relative-layout rules.
            firstLabel.Id = 20001;
            rl.AddView(firstLabel);

            // Bottom offset
            secondLabel = new TextView(this);
            RelativeLayout.LayoutParams paramOffsetV = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            // This rule refers to the Id of the first label, so that Id must already be set, as it
            // is above.
            paramOffsetV.AddRule(LayoutRules.Below, firstLabel.Id);
            paramOffsetV.AddRule(LayoutRules.AlignParentEnd, 1);
            secondLabel.LayoutParameters = paramOffsetV;

            secondLabel.Text = "";
            secondLabel.SetTextAppearance(this, styleValue);
            secondLabel.Id = 20002;
            rl.AddView(secondLabel);

            // Top prior
            fourthLabel = new TextView(this);
            RelativeLayout.LayoutParams paramPriorH = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            paramPriorH.AddRule(LayoutRules.AlignParentTop, 1);
            paramPriorH.AddRule(LayoutRules.AlignParentStart, 1);
            fourthLabel.LayoutParameters = paramPriorH;

            // The prior value label starts with no text, and the label beneath it shows
            // strText[21].
            fourthLabel.SetTextAppearance(this, styleValue);
            fourthLabel.Id = 20003;
            rl.AddView(fourthLabel);

            // Bottom prior
            thirdLabel = new TextView(this);
            RelativeLayout.LayoutParams paramPriorV = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            paramPriorV.AddRule(LayoutRules.Below, fourthLabel.Id);
            paramPriorV.AddRule(LayoutRules.AlignParentStart, 1);
            thirdLabel.LayoutParameters = paramPriorV;

            thirdLabel.Text = strText[21];
            thirdLabel.SetTextAppearance(this, styleLabel);
            thirdLabel.Id = 20004;
            rl.AddView(thirdLabel);

            actionButton = FindViewById<Button>(Resource.Id.ButMailForInfo);
            actionButton.Click += new EventHandler(this.OnClickMailForInfo);
            RefreshMailButton();

            progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBarMain);
            // On a phone in portrait the four labels collapse into the first one, which spans the
            // full width, is centred, wraps text and starts empty. The other three are hidden, and
            // the progress bar becomes a 4 dp strip under the first label.
            if (MIRITIA.Core.Utils.IsTablet(this) == false)
            {
                if (MIRITIA.Core.Utils.IsLandscape(this) == false)
                {
                    // Set Layout
                    paramOffsetH = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    paramOffsetH.AddRule(LayoutRules.AlignParentTop, 1);
                    paramOffsetH.AddRule(LayoutRules.AlignParentEnd, 1);
                    firstLabel.LayoutParameters = paramOffsetH;

                    firstLabel.Text = "";
                    firstLabel.Gravity = GravityFlags.Center;
                    firstLabel.SetSingleLine(false);

                    secondLabel.Visibility = ViewStates.Gone;
                    thirdLabel.Visibility = ViewStates.Gone;
                    fourthLabel.Visibility = ViewStates.Gone;

                    // Set Layout
                    RelativeLayout.LayoutParams paramProgressBar = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, Graphics.DPToPixel(this, 4));
                    paramProgressBar.AddRule(LayoutRules.AlignParentEnd, 1);
                    paramProgressBar.AddRule(LayoutRules.Below, firstLabel.Id);
                    progressBar.LayoutParameters = paramProgressBar;
                }
            }

            // The location and hide-position delegates and the running flag are set before
            // AttachGpsHandlers is called.
            onPosition = new LocationChangeListener(this.OnLocationChanged);
            hideHandler = new HidePositionHandler(this.OnHidePosition);
            isRunning = Surveying.ResourceIds.GetInt(3296) != 0;
            AttachGpsHandlers();

            updateTimer = new System.Timers.Timer();
            // The timer ticks five times per receiver update period; for example, an update
            // frequency of 1000 gives a 200 ms interval. The timer is created and its handler
            // attached here, but it is not started in this method.
            updateTimer.Interval = gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / 5;
            updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnProcessGPSPositions);

            // The button manager's folder is built from the external storage root, then the client
            // id, app folder and data folder, each joined by a separator string from the string
            // table and ending with that separator.
            String dir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + Surveying.StringTable.GetString2(966) + Surveying.CommandLineInvoker.CloudClientId + Surveying.StringTable.GetString2(966) + Surveying.CommandLineInvoker.AppFolder + Surveying.StringTable.GetString2(966) + Surveying.CommandLineInvoker.DataFolder + Surveying.StringTable.GetString2(966);
            XDoButtonManager.Init(dir);
        }
    }
}
