/*
 * Sets up the total-station stakeout screen when the activity is created. OnCreate first resets
 * the stakeout state fields. It then reads the mode, the target, previous, next, edge and centre
 * points and several flags from the launching Intent, and only after that inflates the layout and
 * wires the views. Literal settings come from ResourceIds and Intent keys from StringTable, so
 * every branch below depends on those tables. The shared document held in session and the
 * instrument from MainActivity.AppActivity feed the TPS panel, coordinate panel, CAD view,
 * stakeout panel and arrows. Later behaviour runs through the registered view handlers, the sensor
 * manager and an update timer.
 */
using System;
using System.Linq;
using System.Timers;

using Android;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Hardware;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;

using XPAD.Roads;
using XPAD.TPS;
using XPAD.Survey;

using Surveying;



namespace XPAD.Stakeout
{
    public partial class TPSStakeoutObject : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
	{
        /// <summary>
        /// The order of steps matters because later steps read fields set earlier. stakeoutMode
        /// must be known before the title, button visibility and arrow modes are chosen. instrument
        /// must be set before the panels receive it. SetContentView must come before every
        /// FindViewById.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Android requires the base OnCreate to run before the activity does its own setup.
            base.OnCreate(bundle);

            // Runs before the many IsLandscape branches below that choose layout rules.
            LockOrientation();
            // labels is indexed later for the title, bottom-bar captions and top-bar texts, so it
            // must be loaded before any of those lookups.
            labels = LanguageManager.LoadStrings(ResourceIds.GetInt(302245));
            Navigation = (StakeoutState)ResourceIds.GetInt(302249);
            IsLoaded = ResourceIds.GetInt(302253) != 0;
            // session is read again further down from the same MainActivity.AppActivity.Document,
            // so both reads refer to the one shared document.
            session = MainActivity.AppActivity.Document;
            // A StakeoutRefPoint is needed only when the reference setting holds the value tested
            // here.
            if ((int)session.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(302257))
            {
                // With no reference point stored, the reference setting is replaced in the shared
                // settings, so the reference mode and the stored point agree before TopoPoint is
                // copied.
                if (session.SurveySettings2.StakeoutRefPoint == null)
                {
                    session.SurveySettings2.ReferenceTPS = (TTPSStakeoutReference)ResourceIds.GetInt(302261);
                }
            }
            // TopoPoint is copied after the correction above and may be null when no reference
            // point is stored.
            TopoPoint = session.SurveySettings2.StakeoutRefPoint;
            // This value holds only until StakeoutPoint is reassigned from LeftEdgePoint further
            // down.
            StakeoutPoint = new XYZPoint(ResourceIds.GetDouble(302265), ResourceIds.GetDouble(302273), ResourceIds.GetDouble(302281), ResourceIds.GetInt(302289) != 0);
            DistanceTolerance = ResourceIds.GetDouble(302293);
            HeightTolerance = ResourceIds.GetDouble(302301);
            StartChainage = ResourceIds.GetDouble(302309);
            mapChangedTicks = ResourceIds.GetInt(302317);
            IsMarkerShown = ResourceIds.GetInt(302321) != 0;
            vocalNavigator = new StakeoutVocalNavigator(this, session);
            Azimuth = ResourceIds.GetDouble(302325);
            CurrentElevation = ResourceIds.GetDouble(302333);
            // Chainage and both offsets start from default(XDouble) and are filled later. For the
            // one mode tested before UpdateOffsets, that happens further down in this method.
            Chainage = default(XDouble);
            OffsetLeft = default(XDouble);
            OffsetRight = default(XDouble);
            // LastDistance and LastHeight start from fixed resource values before any measurement
            // arrives.
            LastDistance = ResourceIds.GetDouble(302341);
            LastHeight = ResourceIds.GetDouble(302349);
            OffsetPoint = new XYZPoint(ResourceIds.GetDouble(302357), ResourceIds.GetDouble(302365), ResourceIds.GetDouble(302373), ResourceIds.GetInt(302381) != 0);
            IsSlopeMode = ResourceIds.GetInt(302385) != 0;
            IsRunning = ResourceIds.GetInt(302389) != 0;
            IsSensorReady = ResourceIds.GetInt(302393) != 0;
            PitchAngle = ResourceIds.GetDouble(302397);
            RollAngle = ResourceIds.GetDouble(302405);
            SlopeOffset = default(XDouble);
            IsMoving = ResourceIds.GetInt(302413) != 0;
            // When an extra is missing, each GetXxxExtra call returns its second argument, so
            // every Intent value below falls back to a ResourceIds value.
            stakeoutMode = (ObjectStakeoutMode)Intent.GetIntExtra(StringTable.GetString2(696), ResourceIds.GetInt(302417));
            stakeoutType = (ObjectStakeoutType)Intent.GetIntExtra(StringTable.GetString2(445), ResourceIds.GetInt(302421));
            IsPaused = Intent.GetBooleanExtra(StringTable.GetString2(707), ResourceIds.GetInt(302425) != 0);

            // TargetPoint is filled member by member rather than replaced. Z carries both a value
            // and an IsValue flag, so the caller can mark the elevation as absent.
            TargetPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(722), ResourceIds.GetDouble(302429));
            TargetPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(731), ResourceIds.GetDouble(302437));
            TargetPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(740), ResourceIds.GetDouble(302445));
            TargetPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(755), ResourceIds.GetInt(302453) != 0);
               
            // The previous and next points use the same four-part pattern as TargetPoint, each
            // with its own Intent keys.
            PreviousPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(768), ResourceIds.GetDouble(302457));
            PreviousPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(777), ResourceIds.GetDouble(302465));
            PreviousPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(786), ResourceIds.GetDouble(302473));
            PreviousPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(801), ResourceIds.GetInt(302481) != 0);
                
            NextPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(814), ResourceIds.GetDouble(302485));
            NextPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(823), ResourceIds.GetDouble(302493));
            NextPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(832), ResourceIds.GetDouble(302501));
            NextPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(847), ResourceIds.GetInt(302509) != 0);

            // Northing, Easting, TargetElevation, StartOffset, targetX and targetY are plain
            // doubles with their own Intent keys and defaults.
            Northing = Intent.GetDoubleExtra(StringTable.GetString2(860), ResourceIds.GetDouble(302513));
            Easting = Intent.GetDoubleExtra(StringTable.GetString2(875), ResourceIds.GetDouble(302521));
            TargetElevation = Intent.GetDoubleExtra(StringTable.GetString2(886), ResourceIds.GetDouble(302529));
            StartOffset = Intent.GetDoubleExtra(StringTable.GetString2(897), ResourceIds.GetDouble(302537));
            targetX = Intent.GetDoubleExtra(StringTable.GetString2(908), ResourceIds.GetDouble(302545));
            targetY = Intent.GetDoubleExtra(StringTable.GetString2(923), ResourceIds.GetDouble(302553));

            // The left edge, right edge and centre points repeat the X, Y, Z.Value and Z.IsValue
            // pattern.
            LeftEdgePoint.X = Intent.GetDoubleExtra(StringTable.GetString2(6030), ResourceIds.GetDouble(302561));
            LeftEdgePoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(6039), ResourceIds.GetDouble(302569));
            LeftEdgePoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(6048), ResourceIds.GetDouble(302577));
            LeftEdgePoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(6063), ResourceIds.GetInt(302585) != 0);
            // IsAxisLocked later decides which mode TargetArrow gets in the two modes checked near
            // the arrow setup.
            IsAxisLocked = Intent.GetBooleanExtra(StringTable.GetString2(6168), ResourceIds.GetInt(302589) != 0);

            RightEdgePoint.X = Intent.GetDoubleExtra(StringTable.GetString2(6076), ResourceIds.GetDouble(302593));
            RightEdgePoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(6085), ResourceIds.GetDouble(302601));
            RightEdgePoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(6094), ResourceIds.GetDouble(302609));
            RightEdgePoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(6109), ResourceIds.GetInt(302617) != 0);
             
            CenterPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(6122), ResourceIds.GetDouble(302621));
            CenterPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(6131), ResourceIds.GetDouble(302629));
            CenterPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(6140), ResourceIds.GetDouble(302637));
            CenterPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(6155), ResourceIds.GetInt(302645) != 0);

            // IsCompassActive is read here and used after the bottom bar is built to hide one of
            // its buttons.
            IsCompassActive = Intent.GetBooleanExtra(StringTable.GetString2(6261), ResourceIds.GetInt(302649) != 0);
            // SlopeView starts from a fixed value and is overwritten for the two modes that make
            // TargetArrow clickable.
            SlopeView = (StakeoutSlope)ResourceIds.GetInt(302653);
            // From here StakeoutPoint takes LeftEdgePoint, so the ExternalLimit computed for
            // stakeoutPanel uses the left edge's X and Y.
            StakeoutPoint = LeftEdgePoint;
            StartSection = null;

            // SegmentIndex picks the entry of session.Axes used as RoadAxis. StationStart and
            // arrowSpreadY are read alongside it.
            SegmentIndex = Intent.GetIntExtra(StringTable.GetString2(6009), ResourceIds.GetInt(302657));
            StationStart = Intent.GetDoubleExtra(StringTable.GetString2(6201), ResourceIds.GetDouble(302661));
            arrowSpreadY = Intent.GetDoubleExtra(StringTable.GetString2(6230), ResourceIds.GetDouble(302669));
            session = MainActivity.AppActivity.Document;

            // session.Axes is indexed only when SegmentIndex is above the resource threshold.
            // Otherwise RoadAxis is left as it was.
            if (SegmentIndex > ResourceIds.GetInt(302677))
                RoadAxis = (TAxis)session.Axes[SegmentIndex];

            // EndSection comes from the document's current section while StartSection stays null.
            EndSection = session.CurrentSection;
            AxisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(302681);
            savedView = default(RectangleD);
            DisplayArea = default(RectangleD);
            IsNearTarget = ResourceIds.GetInt(302685) != 0;
            hasSavedView = ResourceIds.GetInt(302689) != 0;

            // In this mode recording is reset and StakeoutPoint is again taken from the left edge
            // point.
            if ((int)stakeoutMode == ResourceIds.GetInt(302693))
            {
                IsRecording = ResourceIds.GetInt(302697) != 0;
                StakeoutPoint = LeftEdgePoint;
            }
          
            // The first-choice entry is taken only when the selection list exists and holds at
            // least the required count. Otherwise selectedEntity is set to null.
            if (session.Drawing.SelectedEntities != null &&
                session.Drawing.SelectedEntities.Count >= ResourceIds.GetInt(302701))
            {
                selectedEntity = session.Drawing.SelectedEntities[ResourceIds.GetInt(302705)];

                // Clearing after taking the entry consumes the selection, so the shared drawing no
                // longer reports it as selected.
                session.Drawing.SelectedEntities.Clear();
            }
            else
            {
                selectedEntity = null;
            }

            // UpdateOffsets runs only in this mode. It runs after all points, RoadAxis and
            // EndSection are loaded.
            if ((int)stakeoutMode == ResourceIds.GetInt(302709))
            {
                UpdateOffsets();
            }

            // IsTilted is set from one of two resource values depending on the Intent flag, and is
            // not taken from the flag directly.
            if (Intent.GetBooleanExtra(StringTable.GetString2(936), ResourceIds.GetInt(302713) != 0))
            {
                IsTilted = ResourceIds.GetInt(302717) != 0;
            }
            else
            {
                IsTilted = ResourceIds.GetInt(302721) != 0;
            }


            // instrument must be set before tpsPanel.SetTPS, coordsPanel.SetTPS and the read of
            // its update frequency near the end.
            instrument = MainActivity.AppActivity.TpsInstrument;

            // FindViewById returns views only after the layout is inflated, so every lookup below
            // depends on this call.
            SetContentView(ResourceIds.GetInt(302725));
            
            // The title is chosen in three ways by stakeoutMode: one mode, a pair of modes, and
            // all others.
            if ((int)stakeoutMode == ResourceIds.GetInt(302729))
            {
                AppBar.Title = labels[ResourceIds.GetInt(302733)];
            }
            else if ((int)stakeoutMode == ResourceIds.GetInt(302737) ||
                     (int)stakeoutMode == ResourceIds.GetInt(302741))
            {
                AppBar.Title = labels[ResourceIds.GetInt(302745)];
            }
            else
            {
                AppBar.Title = labels[ResourceIds.GetInt(302749)];
            }

            // The notify button added to the app bar is wired to OpenBatteryActivity.
            BackButton = AppBar.AddNotifyButton(ResourceIds.GetInt(302753), ResourceIds.GetInt(302757), (MIRITIA.Components.UI.ToolBar.SeparatorType)ResourceIds.GetInt(302761), ResourceIds.GetInt(302765));
            BackButton.Click += OpenBatteryActivity;
              
            // The bottom bar gets one plain button and five captioned buttons. Four of them carry
            // images, and each has its own visibility and id from ResourceIds.
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(302769), ResourceIds.GetInt(302773));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(302777), labels[ResourceIds.GetInt(302781)], (ViewStates)ResourceIds.GetInt(302785), ResourceIds.GetInt(302789));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(302793), labels[ResourceIds.GetInt(302797)], (ViewStates)ResourceIds.GetInt(302801), ResourceIds.GetInt(302805));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(302809), labels[ResourceIds.GetInt(302813)], (ViewStates)ResourceIds.GetInt(302817), ResourceIds.GetInt(302821));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(302825), labels[ResourceIds.GetInt(302829)], (ViewStates)ResourceIds.GetInt(302833), ResourceIds.GetInt(302837));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(302841), labels[ResourceIds.GetInt(302845)], (ViewStates)ResourceIds.GetInt(302849), ResourceIds.GetInt(302853));

            // Registering this activity as the bar listener routes bottom-bar clicks to its
            // IOnBarListener implementation.
            BottomBar.RegisterBarListener(this);

            // One bottom-bar button is hidden either in the tested mode or whenever the compass is
            // inactive.
            if ((int)stakeoutMode == ResourceIds.GetInt(302857) || !IsCompassActive)
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(302861), (ViewStates)ResourceIds.GetInt(302865));
            }

            // tpsPanel receives the activity, instrument and session before its click events are
            // wired and its setup and EDM info is refreshed.
            tpsPanel = FindViewById<TPSPanel>(ResourceIds.GetInt(302869));
            tpsPanel.SetTPS(this, instrument, session);
            tpsPanel.SetMeasureMode("", ResourceIds.GetInt(302873));
            
            tpsPanel.OnTPSSettingsClick += OnSetupClicked;
            tpsPanel.OnEDMClick += ShowEdmModeDialog;
            tpsPanel.OnEBubbleClick += OpenBubbleView;


            // Only landscape phones get a fixed panel width. The width is converted from dp by
            // screen density, so 160 dp at density 2.0 gives 320 px, with the int cast dropping
            // any fraction.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    RelativeLayout.LayoutParams tpsparam = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(302877) * Resources.DisplayMetrics.Density), ResourceIds.GetInt(302881));
                    tpsparam.AddRule((LayoutRules)ResourceIds.GetInt(302885), ResourceIds.GetInt(302889));
                    tpsparam.AddRule((LayoutRules)ResourceIds.GetInt(302893), ResourceIds.GetInt(302897));
                    tpsparam.AddRule((LayoutRules)ResourceIds.GetInt(302901));
                    tpsPanel.LayoutParameters = tpsparam;
                }
            }
            // Both refreshes run after SetTPS and after any layout change above, so they fill the
            // panel that is shown.
            UpdatePanelSetupInfo();
            RefreshPanelEdmMode();


            // The measure-data and coordinate panels receive the same session, and coordsPanel
            // also receives the instrument.
            MeasureData = FindViewById<TPSMeasureData>(ResourceIds.GetInt(302905));
            MeasureData.SetParentData(this, session);
            coordsPanel = FindViewById<TPSPanelCoords>(ResourceIds.GetInt(302909));
            coordsPanel.SetTPS(instrument, session);

            // The CAD view takes its symbol path, map orientation and distance unit from the app
            // and document settings before SetCADParameters and the zoom below.
            cadView = FindViewById<XCAD>(ResourceIds.GetInt(302913));
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(302917);
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            cadView.AddExternalButton(ResourceIds.GetInt(302921), OnZoomClicked);
            // The button returned for OnAutoZoomClicked is stored in CompassImage.
            CompassImage = cadView.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, OnAutoZoomClicked, ResourceIds.GetInt(302925));
            cadView.OnClose += OnCancelClicked;
            // DrawStakeout runs on regeneration and HandleRedraw after it, while UpdateDrawing
            // follows each repaint.
            cadView.OnRegenDrawing += DrawStakeout;
            cadView.OnAfterRegenDrawing += HandleRedraw;
            cadView.OnAfterRepaintDrawing += UpdateDrawing;
            cadView.OnCountTopoPoints += OnCountTopoPoints;
            cadView.OnGetLinetype += GetLinetype;
            // Showing and hiding the CAD view's auto-zoom button moves the bubble margin through
            // SetBubbleMarginDp and ResetBubbleMargin.
            cadView.OnAutoZoomButtonVisible += SetBubbleMarginDp;
            cadView.OnAutoZoomButtonInvisible += ResetBubbleMargin;
            
            // On phones the CAD view's visibility is replaced here, and the zoom block below runs
            // only when the result is Visible.
            if (!MIRITIA.Core.Utils.IsTablet(this))
            {
                cadView.Visibility = (ViewStates)ResourceIds.GetInt(302929);
            }

            // The CAD parameters are applied before the view is zoomed or restored.
            SetCADParameters();
            if (cadView.Visibility == ViewStates.Visible)
            {
                // Only X1 and X2 are compared, so any stored view with zero width goes to ZoomAll.
                // Any other stored view is restored as it is.
                if (session.ProjectFile.CurrentView.X1 == session.ProjectFile.CurrentView.X2) // it is 0,0-0,0
                {
                    cadView.ZoomAll(ResourceIds.GetInt(302933) != 0);
                }
                else
                {
                    cadView.SetCurrentView(session.ProjectFile.CurrentView, ResourceIds.GetInt(302937) != 0, ResourceIds.GetInt(302941) != 0);
                }
            }

            // The map viewer shares OnCancelClicked with the CAD view for closing. Its zoom-button
            // visibility events are wired to OnPrimaryActionClicked and OnSecondaryActionClicked.
            MapViewer = FindViewById<OsmMapViewer>(ResourceIds.GetInt(302945));
            MapViewer.OnReturn += ResetToDefaultView;
            MapViewer.OnLoadData += RefreshMapMarker;
            MapViewer.OnLoadWMS += LoadWmsLayers;
            MapViewer.OnChangeMap += OpenMapSelector;
            MapViewer.OnClose += OnCancelClicked;
            MapViewer.OnZoomButtonVisible += OnPrimaryActionClicked;
            MapViewer.OnZoomButtonInvisible += OnSecondaryActionClicked;
            MapViewer.CloseButton = ResourceIds.GetInt(302949) != 0;

            // load last bubble position
            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

            // Instance the eBuble view
            bubbleView = FindViewById<eBubbleView>(ResourceIds.GetInt(302953));

            //  read display size in pixels
            int bubbleDiameter =
            Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            // The diameter is the smaller of a fixed dp size and the screen's shorter side divided
            // by a resource divisor. For example, a 1080 px short side with divisor 4 gives 270
            // px, and a 300 px dp size would be cut to 270. The integer division truncates.
            bubbleDiameter = Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(302957)), (bubbleDiameter / ResourceIds.GetInt(302961)));
            RelativeLayout.LayoutParams evparm =
                    new RelativeLayout.LayoutParams(bubbleDiameter, bubbleDiameter);
            // Placement rules differ for all four combinations of tablet or phone and landscape or
            // portrait. Phones always get one shared rule before the orientation-specific one.
            if (MIRITIA.Core.Utils.IsTablet(this))
            {
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    evparm.AddRule((LayoutRules)ResourceIds.GetInt(302965), ResourceIds.GetInt(302969));
                    evparm.AddRule((LayoutRules)ResourceIds.GetInt(302973), ResourceIds.GetInt(302977));
                }
                else
                {
                    evparm.AddRule((LayoutRules)ResourceIds.GetInt(302981));
                    evparm.AddRule((LayoutRules)ResourceIds.GetInt(302985), ResourceIds.GetInt(302989));
                }
            }
            else
            {
                evparm.AddRule((LayoutRules)ResourceIds.GetInt(302993), ResourceIds.GetInt(302997));
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    evparm.AddRule((LayoutRules)ResourceIds.GetInt(303001), ResourceIds.GetInt(303005));
                }
                else
                {
                    evparm.AddRule((LayoutRules)ResourceIds.GetInt(303009));
                }

            }

            // The right margin is set after the rules for every layout and is given in dp
            // converted to pixels.
            evparm.RightMargin = (MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(303013)));

            // set parameters
            bubbleView.LayoutParameters = evparm;
            // The bubble uses the survey settings' maximum error as its tolerance.
            bubbleView.Tolerance =
                        session.SurveySettings2.EBubbleMaxErr;
            // The bubble's visibility follows the CheckEBubble setting.
            if (session.SurveySettings2.CheckEBubble)
            {
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(303017);
            }
            else
            {
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(303021);
            }

            // A tap on the bubble opens the sensor menu.
            bubbleView.Click += ShowSensorMenu;

            // Setup Sensor Manager and Sensors
            SensorService = (SensorManager)GetSystemService(StringTable.GetString2(953));
            // GetDefaultSensor returns null when the device has no sensor of that type. The
            // magnetometer result is tested on the next line.
            AccelerometerSensor = SensorService.GetDefaultSensor((SensorType)ResourceIds.GetInt(303025));
            MagnetometerSensor = SensorService.GetDefaultSensor((SensorType)ResourceIds.GetInt(303029));

            // if no magnetic sensor exists , get it from accelerometer
            m_BubblePos.UseOnlyAccelerometer = (MagnetometerSensor == null);

            // The next button is wired to OnSelectTargetClicked.
            NextButton = FindViewById<Button>(ResourceIds.GetInt(303033));
            NextButton.Click += OnSelectTargetClicked;

            // SaveButton is looked up and wired only in landscape, so in portrait this method
            // leaves it unassigned.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                SaveButton = FindViewById<Button>(ResourceIds.GetInt(303037));
                SaveButton.Click += OnEditHeightClicked;
            }
           
            // This runs before stakeoutPanel, the arrows and the top-bar labels are looked up
            // further down.
            RefreshOnUiThread();

            // Only high-resolution landscape phones get a fixed height, in dp, for the external
            // button strip.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    if (MIRITIA.Core.Utils.IsHighResolution(Resources.DisplayMetrics))
                    {

                        LinearLayout btnExternalbuttons = FindViewById<LinearLayout>(ResourceIds.GetInt(303041));
                        RelativeLayout.LayoutParams btnextparam = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303045), MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(303049)));
                        btnextparam.AddRule((LayoutRules)ResourceIds.GetInt(303053));
                        btnExternalbuttons.LayoutParameters = btnextparam;


                    }
                }

            }

            // On phones the table area and external buttons get explicit layout rules. The table
            // area gets one extra rule in landscape.
            if (!MIRITIA.Core.Utils.IsTablet(this))
            {
                RelativeLayout tableto = FindViewById<RelativeLayout>(ResourceIds.GetInt(303057));
                RelativeLayout.LayoutParams tabletoparam = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303061), ResourceIds.GetInt(303065));
                tabletoparam.AddRule((LayoutRules)ResourceIds.GetInt(303069), ResourceIds.GetInt(303073));
                tabletoparam.AddRule((LayoutRules)ResourceIds.GetInt(303077), ResourceIds.GetInt(303081));
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    tabletoparam.AddRule((LayoutRules)ResourceIds.GetInt(303085), ResourceIds.GetInt(303089));
                }
                tableto.LayoutParameters = tabletoparam;

                LinearLayout externalbuttons = FindViewById<LinearLayout>(ResourceIds.GetInt(303093));
                // The external buttons' width is the screen width divided by a resource divisor
                // using integer division, so 1080 px divided by 3 gives 360 px.
                RelativeLayout.LayoutParams externalbuttonsparam = new RelativeLayout.LayoutParams(Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(303097), ResourceIds.GetInt(303101));
                externalbuttonsparam.AddRule((LayoutRules)ResourceIds.GetInt(303105));
                externalbuttons.LayoutParameters = externalbuttonsparam;
            }

            // The panel gets one of two modes depending on whether stakeoutMode equals the tested
            // value.
            stakeoutPanel = FindViewById<StakeoutPanel>(ResourceIds.GetInt(303109));

            if ((int)stakeoutMode == ResourceIds.GetInt(303113))
                stakeoutPanel.StakeoutMode = (StakeoutPanelMode)ResourceIds.GetInt(303117);
            else
                stakeoutPanel.StakeoutMode = (StakeoutPanelMode)ResourceIds.GetInt(303121);
            
            // The panel and both side arrows share the distance tolerance, while TargetArrow uses
            // the elevation tolerance.
            stakeoutPanel.Tolerance = (double)session.SurveySettings2.DistanceTolerance;
            // ExternalLimit is the planar distance from the station position to StakeoutPoint,
            // which at this point is LeftEdgePoint. Heights are ignored.
            stakeoutPanel.ExternalLimit = MIRITIA.Core.Maths.Distance2D(session.StationSetup.StationPos.X,
                session.StationSetup.StationPos.Y, StakeoutPoint.X, StakeoutPoint.Y);

            // The reference images are set before ApplyReferenceDirection runs below.
            stakeoutPanel.ReferenceImage = ResourceIds.GetInt(303125);
            stakeoutPanel.ReferenceRedImage = ResourceIds.GetInt(303129);
            stakeoutPanel.ReferenceOppositeImage = ResourceIds.GetInt(303133);
            if (MIRITIA.Core.Utils.IsLandscape(this))
                stakeoutPanel.SetLabelStyle(this, ResourceIds.GetInt(303137));
            else
                stakeoutPanel.SetLabelStyle(this, ResourceIds.GetInt(303141));
  
            // Auto-advance is reset before the reference direction is applied.
            IsAutoAdvance = ResourceIds.GetInt(303145) != 0;
            ApplyReferenceDirection();

            // The left and right arrows are configured identically apart from their ids, modes and
            // label styles.
            LeftArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(303149));
            LeftArrow.Tolerance = (double)session.SurveySettings2.DistanceTolerance;
            LeftArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(303153));
            LeftArrow.SetTitleLabelStyle(this, ResourceIds.GetInt(303157));
            LeftArrow.SetLabelStyle(this, ResourceIds.GetInt(303161));

            RightArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(303165));
            RightArrow.Tolerance = (double)session.SurveySettings2.DistanceTolerance;
            RightArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(303169));
            RightArrow.SetTitleLabelStyle(this, ResourceIds.GetInt(303173));
            RightArrow.SetLabelStyle(this, ResourceIds.GetInt(303177));

            // TargetArrow's setup depends on the mode, so only its tolerance is set before the
            // branch.
            TargetArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(303181));
            TargetArrow.Tolerance = (double)session.SurveySettings2.ElevTolerance;

            // In these two modes TargetArrow shows a slope state. IsAxisLocked picks its mode, and
            // taps go to OnSlopeChanged.
            if ((int)stakeoutMode == ResourceIds.GetInt(303185) || (int)stakeoutMode == ResourceIds.GetInt(303189))
            {
                if (IsAxisLocked)
                {
                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(303193));
                }
                else
                {
                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(303197));
                }
                SlopeView = (StakeoutSlope)ResourceIds.GetInt(303201);
                // SlopeView is reassigned just before being passed to the arrow, so the arrow
                // shows the state set here and not the earlier one.
                TargetArrow.SetStateValue(SlopeView);
                TargetArrow.m_imgState.Visibility = (ViewStates)ResourceIds.GetInt(303205);
                TargetArrow.Click += OnSlopeChanged;

            }
            else
            {
                // In every other mode TargetArrow gets a fixed mode with no state image or click
                // handler.
                TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(303209));
            }

            TargetArrow.SetTitleLabelStyle(this, ResourceIds.GetInt(303213));
            TargetArrow.SetLabelStyle(this, ResourceIds.GetInt(303217));
            // ElevationFromSurface is copied only outside the two tested modes.
            if ((int)stakeoutMode != ResourceIds.GetInt(303221) && (int)stakeoutMode != ResourceIds.GetInt(303225))
                TargetArrow.ElevationFromSurface = session.SurveySettings2.IsReferenceSurface;

            // The reference surface is loaded after IsReferenceSurface has already been copied to
            // TargetArrow.
            session.SurveySettings2.LoadReferenceSurface();

            // stakeoutStatus starts with a different view state on tablets than on phones.
            if (MIRITIA.Core.Utils.IsTablet(this))
            {
                stakeoutStatus = (ViewState)ResourceIds.GetInt(303229);
            }
            else
            {
                stakeoutStatus = (ViewState)ResourceIds.GetInt(303233);
            }

            // The button in ZoomInButton is wired to OnVocalToggleClick and its icon set right
            // away. The next two buttons follow the same pattern for the reference menu and mode
            // change.
            ZoomInButton = FindViewById<ImageButton>(ResourceIds.GetInt(303237));
            ZoomInButton.Click += OnVocalToggleClick;
            UpdateVocalIcon();

            ZoomOutButton = FindViewById<ImageButton>(ResourceIds.GetInt(303241));
            ZoomOutButton.Click += ShowReferenceMenu;
            UpdateReferenceIcon();

            CenterButton = FindViewById<ImageButton>(ResourceIds.GetInt(303245));
            CenterButton.Click += HandleModeChanged;
            UpdateStateIcon();

            // RelStyle is used for the distance and height captions and RelStyleValue for the
            // bearing and status texts. Each pair depends on orientation.
            int RelStyle, RelStyleValue;
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                RelStyle = ResourceIds.GetInt(303249);
                RelStyleValue = ResourceIds.GetInt(303253);
            }
            else
            {
                RelStyle = ResourceIds.GetInt(303257);
                RelStyleValue = ResourceIds.GetInt(303261);
            }

            RelativeLayout topbarrelative = FindViewById<RelativeLayout>(ResourceIds.GetInt(303265));

            // The four top-bar labels are created in code and added to topbarrelative.
            DistanceLabel = new TextView(this);
            DistanceLabel.SetTextAppearance(this, RelStyle);
            RelativeLayout.LayoutParams lacoparam1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303269), ResourceIds.GetInt(303273));
            lacoparam1.AddRule((LayoutRules)ResourceIds.GetInt(303277));
            lacoparam1.AddRule((LayoutRules)ResourceIds.GetInt(303281));
            DistanceLabel.LayoutParameters = lacoparam1;
            DistanceLabel.Text = labels[ResourceIds.GetInt(303285)];
            // The Id is set before BearingLabel's rule reads DistanceLabel.Id. The rule stores the
            // value it reads at the time it is built.
            DistanceLabel.Id = ResourceIds.GetInt(303289);
            DistanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(303293);
            topbarrelative.AddView(DistanceLabel);
                  
            BearingLabel = new TextView(this);
            BearingLabel.SetTextAppearance(this, RelStyleValue);
            RelativeLayout.LayoutParams lacoparam2 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303297), ResourceIds.GetInt(303301));
            lacoparam2.AddRule((LayoutRules)ResourceIds.GetInt(303305), DistanceLabel.Id);
            lacoparam2.AddRule((LayoutRules)ResourceIds.GetInt(303309));
            BearingLabel.LayoutParameters = lacoparam2;
            BearingLabel.Text = "";
            BearingLabel.Id = ResourceIds.GetInt(303313);
            topbarrelative.AddView(BearingLabel);
            
            StatusLabel = new TextView(this);
            StatusLabel.SetTextAppearance(this, RelStyleValue);
            RelativeLayout.LayoutParams lblparam3 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303317), ResourceIds.GetInt(303321));
            lblparam3.AddRule((LayoutRules)ResourceIds.GetInt(303325), ResourceIds.GetInt(303329));
            lblparam3.AddRule((LayoutRules)ResourceIds.GetInt(303333));
            StatusLabel.LayoutParameters = lblparam3;
            // StatusLabel's Id must be set before HeightLabel's rule, which is built from it.
            StatusLabel.Id = ResourceIds.GetInt(303337);
            topbarrelative.AddView(StatusLabel);

            HeightLabel = new TextView(this);
            HeightLabel.SetTextAppearance(this, RelStyle);
            RelativeLayout.LayoutParams relabs4param = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303341), ResourceIds.GetInt(303345));
            relabs4param.AddRule((LayoutRules)ResourceIds.GetInt(303349), StatusLabel.Id);
            relabs4param.AddRule((LayoutRules)ResourceIds.GetInt(303353));
            HeightLabel.LayoutParameters = relabs4param;
            HeightLabel.Text = labels[ResourceIds.GetInt(303357)];
            HeightLabel.Id = ResourceIds.GetInt(303361);
            HeightLabel.Visibility = (ViewStates)ResourceIds.GetInt(303365);
            topbarrelative.AddView(HeightLabel);


            // The progress bar's maximum comes from ResourceIds.
            progressBar = FindViewById<ProgressBar>(ResourceIds.GetInt(303369));
            progressBar.Max = ResourceIds.GetInt(303373);

            // Portrait phones switch to a single-line DistanceLabel with no text and hide the
            // other three labels.
            if (!MIRITIA.Core.Utils.IsTablet(this) && !MIRITIA.Core.Utils.IsLandscape(this))
            {
                // Reassigning relabs4param does not change HeightLabel, which keeps the params
                // object it already holds.
                relabs4param = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303377), ResourceIds.GetInt(303381));
                relabs4param.AddRule((LayoutRules)ResourceIds.GetInt(303385));
                relabs4param.AddRule((LayoutRules)ResourceIds.GetInt(303389), ResourceIds.GetInt(303393));
                DistanceLabel.LayoutParameters = relabs4param;
                DistanceLabel.Text = "";
                DistanceLabel.Gravity = (GravityFlags)ResourceIds.GetInt(303397);
                DistanceLabel.SetSingleLine(ResourceIds.GetInt(303401) != 0);
                BearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(303405);
                HeightLabel.Visibility = (ViewStates)ResourceIds.GetInt(303409);
                StatusLabel.Visibility = (ViewStates)ResourceIds.GetInt(303413);

                // The progress bar is moved below DistanceLabel by its Id, with its height
                // converted from dp.
                relabs4param = new RelativeLayout.LayoutParams(ResourceIds.GetInt(303417), MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(303421)));
                relabs4param.AddRule((LayoutRules)ResourceIds.GetInt(303425), ResourceIds.GetInt(303429));
                relabs4param.AddRule((LayoutRules)ResourceIds.GetInt(303433), DistanceLabel.Id);
                progressBar.LayoutParameters = relabs4param;

            }

            // These delegates wrap RefreshStakeoutDisplay and ClearDirectionLine.
            drawPosition = new DrawPointHandler(RefreshStakeoutDisplay);
            hidePosition = new HidePositionHandler(ClearDirectionLine);
            SetPanelState(ResourceIds.GetInt(303437));

            // elapsedTime takes the instrument profile's update frequency.
            elapsedTime = instrument.TPSProfile.TPSSettings.UpdateFrequency;

            // The timer's interval comes from ResourceIds, not elapsedTime, and the timer is not
            // started here. With no SynchronizingObject set, Elapsed fires on a thread-pool thread
            // rather than the UI thread.
            UpdateTimer = new System.Timers.Timer();
            UpdateTimer.Interval = ResourceIds.GetDouble(303441);
            UpdateTimer.Elapsed += OnPollingTimerElapsed;
            
            // The path is the external storage root followed by the cloud client id, app folder
            // and data folder. The same StringTable entry goes between each part and after the
            // last.
            String str = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath
                + StringTable.GetString2(966) + CommandLineInvoker.CloudClientId
                + StringTable.GetString2(966) + CommandLineInvoker.AppFolder
                + StringTable.GetString2(966) + CommandLineInvoker.DataFolder
                + StringTable.GetString2(966);

            // The button manager is initialised with that path as the final setup step.
            MIRITIA.XDoButton.XDoButtonManager.Init(str);
        }
    }
}
