/*
 * Sets up the GPS stakeout screen for a drawing object when the activity is created. OnCreate
 * first fills the activity's state from the shared session document, numeric defaults read through
 * ResourceIds, and the extras of the launching Intent. It then applies the survey settings to the
 * GPS receiver's quality checks and builds the view: toolbar and bottom bar buttons, GPS panels,
 * CAD view, map viewer, electronic bubble, stakeout arrows and surface-info labels. Layout rules
 * branch on tablet versus phone and landscape versus portrait. The method ends by creating the
 * position handlers and a poll timer whose Elapsed event drives OnPollTimerElapsed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Hardware;
using System.Threading;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using MIRITIA.XDoButton;
using XPAD.Roads;
using XPAD.GPS;
using XPAD.Stakeout;
using XPAD.Survey;
using Surveying;
using static XPAD.Survey.TGPSStakeoutReference;

namespace XPAD.Stakeout {
  public partial class GPSStakeoutObject: BaseActivity, IOnBarListener, ISensorEventListener {

    /// <summary>
    /// Order matters here: state fields and stakeout geometry are read before UpdateStakeoutLine
    /// and before any view is bound, and the GPS data is configured before the panels receive it
    /// through SetGPSData.
    /// </summary>
    protected override void OnCreate(Bundle bundle) {
      base.OnCreate(bundle);
      // The screen orientation is locked first, so the surface orientation read later for the
      // bubble rotation matches the layout chosen below.
      LockOrientation();

      // The loaded labels are indexed by position further down, for example 15, 29 and 69 for the
      // title and 23 and 24 for the surface captions.
      labels = LanguageManager.LoadStrings (GlobalStrings);
      resultCallback = ActivityCallback.Off;
      isReady = ResourceIds.GetInt(241873) != 0;

      //Recuperamos el contenido del documento en el que se guardará el trackeo
      session = MainActivity.AppActivity.Document;
      // A reference of None is replaced by DXF directly in the shared session settings, so the
      // change stays in the document after this screen closes.
      if (session.SurveySettings2.ReferenceGPS == TGPSStakeoutReference.None)
        session.SurveySettings2.ReferenceGPS = TGPSStakeoutReference.DXF;
      // The reference point is read only after the reference type has been normalised above.
      referencePoint = session.SurveySettings2.StakeoutRefPoint;
      // The fields from here to pendingSelection are reset on every creation, so a recreated
      // activity does not carry over values from an earlier run.
      azimuthValue = default(XDouble);
      lastMapVersion = ResourceIds.GetInt(241885);

      timeDefaultText = "";
      sampleCount = 0;
      bearingDelta = ResourceIds.GetSingle(241893);
      hasFix = ResourceIds.GetInt(241897) != 0;
      hasPosition = ResourceIds.GetInt(241901) != 0;
      currentXyz = default(XYZPoint);
      currentPosition = default(GPSPosition);
      hasTarget = ResourceIds.GetInt(241905) != 0;
      currentPosition2 = default(XYZPoint);
      directionAngle = ResourceIds.GetDouble(241909);
      eastOffset = ResourceIds.GetDouble(241917);
      targetDistance = ResourceIds.GetDouble(241925);
      forwardDistance = ResourceIds.GetDouble(241933);
      rightDistance = ResourceIds.GetDouble(241941);
      // XDouble pairs a number with a flag, as the Z fields below show through Value and IsValue,
      // so a height can be present or absent independently of its numeric value.
      heightValue = new XDouble(ResourceIds.GetDouble(241949), ResourceIds.GetInt(241957) != 0);
      elevationDelta = new XDouble(ResourceIds.GetDouble(241961), ResourceIds.GetInt(241969) != 0);
      axisOffset = ResourceIds.GetDouble(241973);
      referenceElevation = new XDouble(ResourceIds.GetDouble(241981), ResourceIds.GetInt(241989) != 0);
      // The vocal navigator receives this activity and the same session document.
      vocalNavigator = new StakeoutVocalNavigator(this, session);
      isVocalEnabled = ResourceIds.GetInt(241993) != 0;
      auxiliaryOne = ResourceIds.GetDouble(241997);
      auxiliaryTwo = ResourceIds.GetDouble(242005);
      auxiliaryValue = default(XDouble);
      pendingSelection = null;

      // mapScale takes one of three values. In the first branch the sign of the project scale
      // factor is kept only when the station has a non-default orientation. For example, a factor
      // of -0.9996 gives 1 with the default orientation and -1 otherwise.
      double scaleFactor = session.LocalizationService.Project.ScaleFactor;
      if ((int)session.LocalizationService.SurveyMode == ResourceIds.GetInt(242013)
          && Math.Abs(scaleFactor) > ResourceIds.GetDouble(242017)) {
        // Math.Abs(Math.Sign(...)) drops the sign, while Math.Sign alone keeps it.
        if (session.LocalizationService.Station.GetOrientation() == default(CoordinatesOrientation))
          mapScale = Math.Abs(Math.Sign(scaleFactor));
        else
          mapScale = Math.Sign(scaleFactor);
      }
      else if (((int)session.LocalizationService.SurveyMode == ResourceIds.GetInt(242025)
                || (int)session.LocalizationService.SurveyMode == ResourceIds.GetInt(242029))
               && (int)session.LocalizationService.Station.GetOrientation() == ResourceIds.GetInt(242033)) {
        // The second case applies only when the survey mode matches either of two configured
        // values and the station orientation equals a configured value. Every other combination
        // falls to the final default.
        mapScale = ResourceIds.GetInt(242037);
      }
      else
        mapScale = ResourceIds.GetInt(242041);

      //Inicializar parámetros activity
      stakeoutMode = (ObjectStakeoutMode)Intent.GetIntExtra(StringTable.GetString2(696), ResourceIds.GetInt(242045));
      stakeoutType = (ObjectStakeoutType)Intent.GetIntExtra(StringTable.GetString2(445), ResourceIds.GetInt(242049));
      isAxisLocked = Intent.GetBooleanExtra(StringTable.GetString2(707), ResourceIds.GetInt(242053) != 0);

      // Each point is read coordinate by coordinate. Z is split into Value and IsValue extras so
      // that the caller can send a point without a height.
      stakeoutStart.X = Intent.GetDoubleExtra(StringTable.GetString2(722), ResourceIds.GetDouble(242057));
      stakeoutStart.Y = Intent.GetDoubleExtra(StringTable.GetString2(731), ResourceIds.GetDouble(242065));
      stakeoutStart.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(740), ResourceIds.GetDouble(242073));
      stakeoutStart.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(755), ResourceIds.GetInt(242081) != 0);

      endPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(768), ResourceIds.GetDouble(242085));
      endPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(777), ResourceIds.GetDouble(242093));
      endPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(786), ResourceIds.GetDouble(242101));
      endPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(801), ResourceIds.GetInt(242109) != 0);

      targetPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(814), ResourceIds.GetDouble(242113));
      targetPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(823), ResourceIds.GetDouble(242121));
      targetPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(832), ResourceIds.GetDouble(242129));
      targetPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(847), ResourceIds.GetInt(242137) != 0);

      // The slopes, offset and three generic fields are read as plain doubles. Each has its own
      // ResourceIds default.
      cutSlope = Intent.GetDoubleExtra(StringTable.GetString2(860), ResourceIds.GetDouble(242141));
      fillSlope = Intent.GetDoubleExtra(StringTable.GetString2(875), ResourceIds.GetDouble(242149));
      offsetDistance = Intent.GetDoubleExtra(StringTable.GetString2(886), ResourceIds.GetDouble(242157));
      fieldOne = Intent.GetDoubleExtra(StringTable.GetString2(897), ResourceIds.GetDouble(242165));
      fieldTwo = Intent.GetDoubleExtra(StringTable.GetString2(908), ResourceIds.GetDouble(242173));
      fieldThree = Intent.GetDoubleExtra(StringTable.GetString2(923), ResourceIds.GetDouble(242181));

      // The axis, slope and cross points are filled the same way as the start, end and target
      // points above.
      pointOnAxis.X = Intent.GetDoubleExtra(StringTable.GetString2(6030), ResourceIds.GetDouble(242189));
      pointOnAxis.Y = Intent.GetDoubleExtra(StringTable.GetString2(6039), ResourceIds.GetDouble(242197));
      pointOnAxis.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(6048), ResourceIds.GetDouble(242205));
      pointOnAxis.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(6063), ResourceIds.GetInt(242213) != 0);

      isClosed = Intent.GetBooleanExtra(StringTable.GetString2(6168), ResourceIds.GetInt(242217) != 0);

      pointOnSlope.X = Intent.GetDoubleExtra(StringTable.GetString2(6076), ResourceIds.GetDouble(242221));
      pointOnSlope.Y = Intent.GetDoubleExtra(StringTable.GetString2(6085), ResourceIds.GetDouble(242229));
      pointOnSlope.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(6094), ResourceIds.GetDouble(242237));
      pointOnSlope.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(6109), ResourceIds.GetInt(242245) != 0);

      pointOnCross.X = Intent.GetDoubleExtra(StringTable.GetString2(6122), ResourceIds.GetDouble(242249));
      pointOnCross.Y = Intent.GetDoubleExtra(StringTable.GetString2(6131), ResourceIds.GetDouble(242257));
      pointOnCross.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(6140), ResourceIds.GetDouble(242265));
      pointOnCross.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(6155), ResourceIds.GetInt(242273) != 0);

      // The auto-advance flag read here later decides whether the addCorrectsButton stays visible.
      isAutoAdvance = Intent.GetBooleanExtra(StringTable.GetString2(6261), ResourceIds.GetInt(242277) != 0);
      slopeMode = StakeoutSlope.Slope;
      // currentPosition2 starts at the point on the axis that was read just above.
      currentPosition2 = pointOnAxis;
      pendingSelection = null;
      leftOffset = Intent.GetDoubleExtra(StringTable.GetString2(6201), ResourceIds.GetDouble(242285));
      lowerBound = Intent.GetDoubleExtra(StringTable.GetString2(6230), ResourceIds.GetDouble(242293));

      session = MainActivity.AppActivity.Document;
      // An axis is taken from session.Axes only when the index exceeds a configured threshold.
      // Otherwise roadAxis keeps whatever value it already has.
      segmentIndex = Intent.GetIntExtra(StringTable.GetString2(6009), ResourceIds.GetInt(242301));
      if (segmentIndex > ResourceIds.GetInt(242305))
        roadAxis = (TAxis)session.Axes[segmentIndex];
      // The cross section is shared with the session and is not copied here.
      crossSectionRight = session.CrossSection;
      axisNextPoint = TStakeoutAxisNextPoint.None;
      slopeDelta.Value = ResourceIds.GetDouble(242313);
      slopeDelta.IsValue = ResourceIds.GetInt(242321) != 0;
      savedPrimaryView = default(RectangleD);
      savedSecondaryView = default(RectangleD);
      isDrawing = ResourceIds.GetInt(242325) != 0;
      isLocked = ResourceIds.GetInt(242329) != 0;

      // When the drawing selection holds enough entities, one entry is taken as the alignment and
      // the selection is cleared. This consumes the selection, so returning to the drawing shows
      // nothing selected.
      if (session.Drawing.SelectedEntities != null && session.Drawing.SelectedEntities.Count >= ResourceIds.GetInt(242333)) {
        alignmentData = session.Drawing.SelectedEntities[ResourceIds.GetInt(242337)];
        session.Drawing.SelectedEntities.Clear();
      }
      else
        alignmentData = null;

      // Whether the sensor starts active depends on a boolean extra. Each outcome maps to its own
      // configured value.
      if (Intent.GetBooleanExtra(StringTable.GetString2(936), ResourceIds.GetInt(242341) != 0))
        isSensorActive = ResourceIds.GetInt(242345) != 0;
      else
        isSensorActive = ResourceIds.GetInt(242349) != 0;

      // For line objects, UpdateStakeoutLine runs only after the start, end and target points have
      // been loaded from the Intent.
      if (stakeoutMode == ObjectStakeoutMode.LineObject)
        UpdateStakeoutLine();

      gpsReceiver = MainActivity.AppActivity.Gps;

      // The RMS, DOP, satellite, bubble and fixed-position thresholds from the survey settings are
      // pushed into the receiver's GPS data. The panels bound below then show positions checked
      // against them.
      gpsReceiver.GPSData.SetControlQuality(session.SurveySettings2.CheckRMS, session.SurveySettings2.HRMSMax, session.SurveySettings2.VRMSMax,
                                    session.SurveySettings2.CheckDOP, session.SurveySettings2.DOPMax, session.SurveySettings2.CheckSatellites,
                                    session.SurveySettings2.SatellitesMin, session.SurveySettings2.CheckEBubble, session.SurveySettings2.SensorsMode,
                                    session.SurveySettings2.EBubbleMaxErr, session.SurveySettings2.CheckFixedPosition);

      // The bubble rotation follows the current display rotation, so tilt readings line up with
      // the locked orientation.
      gpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
          
      // The compass is used only when the bubble-plus-compass setting is on. The same setting
      // controls DisplayNorth on the bubble view below.
      gpsReceiver.UseCompass = session.SurveySettings2.CheckEBubblePlusCompass;
      // The antenna height is copied from the active GPS profile into the live GPS data.
      gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;

      MIRITIA.Instruments.GPS.GPSSettings  optionsGPS = gpsReceiver.GPSProfile.GPSSettings;     

      // The measuring duration is the number of epochs the survey settings derive from the
      // receiver's update frequency.
      measureDuration = session.SurveySettings2.EpochsCount(optionsGPS.UpdateFrequency);
      
      //Inicializar vista
      SetContentView( Resource.Layout.GPSStakeout );

      // The title depends on the mode: offset objects, slope and banquet objects, and every other
      // mode each get their own label.
      if (stakeoutMode == ObjectStakeoutMode.OffsetObject) 
        base.AppBar.Title = labels[15];
      else if (stakeoutMode == ObjectStakeoutMode.SlopeObject || stakeoutMode == ObjectStakeoutMode.BanquetObject) 
        base.AppBar.Title = labels[29];
      else 
        base.AppBar.Title = labels[69];
        
      // The notify button added to the app bar calls OnBatteryInfoClick when clicked.
      backButton = base.AppBar.AddNotifyButton(Resource.Drawable.ic_next_state, Resource.Drawable.ic_next_stateOn,
                                                     ToolBar.SeparatorType.Before, GlobalSystemButtonID);
      backButton.Click += OnBatteryInfoClick;

      // Cancel plus four configured buttons are added. Their ids, labels, visibility and images
      // come from ResourceIds.
      base.BottomBar.AddButton(BottomBarButton.Cancel, GlobalCancel);
      base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(242409), labels[ResourceIds.GetInt(242413)],
                               (ViewStates)ResourceIds.GetInt(242417), ResourceIds.GetInt(242421));
      base.BottomBar.AddButtonWithImage(ResourceIds.GetInt(242425), labels[ResourceIds.GetInt(242429)],
                                        (ViewStates)ResourceIds.GetInt(242433), ResourceIds.GetInt(242437));
      base.BottomBar.AddButtonWithImage(ResourceIds.GetInt(242441), labels[ResourceIds.GetInt(242445)],
                                        (ViewStates)ResourceIds.GetInt(242449), ResourceIds.GetInt(242453));
      base.BottomBar.AddButtonWithImage(ResourceIds.GetInt(242457), labels[ResourceIds.GetInt(242461)],
                                        (ViewStates)ResourceIds.GetInt(242465), ResourceIds.GetInt(242469));
      
      // This activity implements IOnBarListener, so it receives bottom bar button events once
      // registered.
      base.BottomBar.RegisterBarListener(this);

      // The add-corrections button is hidden in slope mode, or whenever auto-advance is off.
      if ((stakeoutMode == ObjectStakeoutMode.SlopeObject) || (! isAutoAdvance)) 
        base.BottomBar.SetButtonVisibility(Resource.Id.addCorrectsButton, ViewStates.Invisible);

      //Mostrar GPSPanel
      gpsPanel = FindViewById<GPSPanel>(Resource.Id.gps_panel);
      // Both GPS panels share the receiver's GPSData instance that was configured above.
      gpsPanel.SetGPSData(gpsReceiver.GPSData);
      gpsPanel.Click += OnGpsStatusClick;

      RelativeLayout.LayoutParams p;
      // On a landscape phone the GPS panel is pinned top-right at 160 dp wide. For example, a
      // density of 2.0 gives 320 px.
      if (MIRITIA.Core.Utils.IsLandscape(this) && !MIRITIA.Core.Utils.IsTablet(this)) {
        p = new RelativeLayout.LayoutParams ((int) (160 * Resources.DisplayMetrics.Density),
                                                                        ViewGroup.LayoutParams.WrapContent);
        p.AddRule(LayoutRules.AlignParentTop);
        p.AddRule(LayoutRules.AlignParentRight);
        p.AddRule(LayoutRules.CenterHorizontal);
        gpsPanel.LayoutParameters = p;  
      }

      //Inicializar Coordinates GPSPanel
      coordsPanel = FindViewById<GPSPanelCoords>(Resource.Id.region_gps_coords);
      coordsPanel.SetGPSData(gpsReceiver.GPSData);
      coordsPanel.ShowLatLong = session.SurveySettings2.ShowGPSLatLong;

      //Mostrar CAD View
      cadView = FindViewById<XCAD>(Resource.Id.cadview);

      // The symbols path is the app data folder joined with the data folder name.
      cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
      cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
      cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
      cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

      // The left external button calls OnZoomControlsReady. The right one calls OnAutoZoomClick
      // and keeps its ImageView in iconImage.
      ImageView toggleModeAuto = cadView.AddExternalButton(Resource.Drawable.ic_autozoom, new System.EventHandler(OnZoomControlsReady));
      iconImage = cadView.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, new System.EventHandler(OnAutoZoomClick), CadViewAutoZoomText);
            
      // Closing the CAD view and closing the map viewer both go to OnFinishRequested.
      cadView.OnClose += new System.EventHandler(OnFinishRequested);
      cadView.OnRegenDrawing += new System.EventHandler(OnDrawOverlay);
      cadView.OnCountTopoPoints += new MIRITIA.Cad.EventOnCountTopoPoints(OnCountTopoPoints);
      cadView.OnGetLinetype += new MIRITIA.Cad.EventOnGetLinetype(GetLinetype);

      // The CAD view is hidden on phones, so the zoom step below runs only on tablets.
      if (!MIRITIA.Core.Utils.IsTablet(this))  
        cadView.Visibility = ViewStates.Gone;
        
      // The bubble's right margin is adjusted as the auto-zoom button appears or disappears.
      cadView.OnAutoZoomButtonVisible += new EventOnGeneric (SetBubbleRightMargin);
      cadView.OnAutoZoomButtonInvisible += new EventOnGeneric (ResetBubbleRightMargin);

      //Inicializar parámetros
      SetCADParameters();
      //Zoom a límites
      if (cadView.Visibility == ViewStates.Visible) {
        // A saved view whose X1 equals X2 has no width, so the drawing is zoomed to its extents
        // instead of restoring that view.
        if (session.ProjectFile.CurrentView.X1 == session.ProjectFile.CurrentView.X2)
          cadView.ZoomAll(ResourceIds.GetInt(242537) != 0);        
        else
          cadView.SetCurrentView(session.ProjectFile.CurrentView, false, false);        
      }

      //Mostrar Mapa View
      mapViewer = FindViewById<OsmMapViewer>(Resource.Id.region_map_view);
      // The map viewer's events are wired to this activity's handlers. The locate-me and close
      // buttons are switched on or off by configured flags.
      mapViewer.OnReturn += new System.EventHandler(ResetToDefaultView);
      mapViewer.OnLoadData += new EventOnLoadMapData(ApplyMapSettings);
      mapViewer.OnLoadWMS += new EventOnLoadWMS(LoadWmsLayers);
      mapViewer.OnChangeMap += new EventOnChangeMapClick(OpenMapSelector);
      mapViewer.OnClose += new System.EventHandler(OnFinishRequested);
      mapViewer.OnZoomButtonVisible += new System.EventHandler(OnMapButtonClicked);
      mapViewer.OnZoomButtonInvisible += new System.EventHandler(OnNextClicked);
      mapViewer.LocatMeButton = ResourceIds.GetInt(242553) != 0;
      mapViewer.CloseButton = ResourceIds.GetInt(242557) != 0;

      //Mostrar Burbuja
      bubbleView = FindViewById<eBubbleView>(Resource.Id.ebubble);
      // The bubble side is the smaller of the 120 dp conversion and one third of the shorter
      // screen side. For a 900 px short side where 120 dp converts to 315 px, the bubble is 300 by
      // 300 px.
      int min_size = Math.Min (this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels);
      min_size = Math.Min (MIRITIA.Core.Graphics.DPToPixel (this,120), min_size / 3);          

      p = new RelativeLayout.LayoutParams ( min_size, min_size);
    
      // On tablets the bubble sits below the GPS region in landscape, or below the map in
      // portrait. On phones it sits at the left edge, at the bottom in landscape and at the top in
      // portrait.
      if(MIRITIA.Core.Utils.IsTablet(this)) {
        if(MIRITIA.Core.Utils.IsLandscape(this)){
          p.AddRule(LayoutRules.Below, Resource.Id.region_gps);
          p.AddRule(LayoutRules.AlignParentRight);
        }
        else {
          p.AddRule(LayoutRules.AlignParentBottom);
          p.AddRule(LayoutRules.Below, Resource.Id.region_map_view);
        }
      } else {
        p.AddRule(LayoutRules.AlignParentLeft);
        if(MIRITIA.Core.Utils.IsLandscape(this)) {
          p.AddRule(LayoutRules.AlignParentBottom);
        } else {
          p.AddRule(LayoutRules.AlignParentTop);
        }
      }
      // A 5 dp right margin applies in every layout case. The margin handlers registered above
      // change it later.
      p.RightMargin = MIRITIA.Core.Graphics.DPToPixel (this,5);
      bubbleView.LayoutParameters = p;
      // The bubble tolerance is the same EBubbleMaxErr limit that was passed to the GPS quality
      // control.
      bubbleView.Tolerance = session.SurveySettings2.EBubbleMaxErr;
      bubbleView.DisplayNorth = session.SurveySettings2.CheckEBubblePlusCompass;
      // Whether the bubble is visible depends on the settings and on whether the receiver reports
      // a built-in tilt sensor.
      bubbleView.Visibility = session.SurveySettings2.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
      bubbleView.Click += SetupEBubbleClick;

      sensorManager = (SensorManager)GetSystemService(Context.SensorService);
      accelerometer = sensorManager.GetDefaultSensor(SensorType.Accelerometer);
      magnetometer = sensorManager.GetDefaultSensor(SensorType.MagneticField);

      // GetDefaultSensor returns null when a device lacks a magnetic field sensor. In that case
      // the bubble position is computed from the accelerometer alone.
      gpsReceiver.GPSData.BubblePosition.UseOnlyAccelerometer = (magnetometer == null);

      // On phones the button region is pinned top-right, and it is also centred vertically in
      // landscape. The stakeout list is given half the screen width and anchored to the bottom.
      if (!MIRITIA.Core.Utils.IsTablet(this)) {
        var buttonRegion = FindViewById<RelativeLayout>(Resource.Id.region_buttons);
        p = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        p.AddRule(LayoutRules.AlignParentTop);
        p.AddRule(LayoutRules.AlignParentRight);
        if(MIRITIA.Core.Utils.IsLandscape(this)) p.AddRule(LayoutRules.CenterVertical);
        buttonRegion.LayoutParameters = p;

        var stkoutlist = FindViewById<LinearLayout>(Resource.Id.list1_region);

        p = new RelativeLayout.LayoutParams(
                        Resources.DisplayMetrics.WidthPixels / 2, 
                        ViewGroup.LayoutParams.MatchParent);
        p.AddRule(LayoutRules.AlignParentBottom);
        stkoutlist.LayoutParameters = p;
      }

      //<-----------------gpsStakeoutPanel---------------Stakeout Panel---------->
      stakeoutPanel = FindViewById<StakeoutPanel>(Resource.Id.stkStakeoutPanel);
      // The panel uses Object mode only for offset objects. All other modes use Point mode.
      if(stakeoutMode == ObjectStakeoutMode.OffsetObject) 
        stakeoutPanel.StakeoutMode = StakeoutPanelMode.Object;
      else 
        stakeoutPanel.StakeoutMode = StakeoutPanelMode.Point;

      stakeoutPanel.Tolerance = session.SurveySettings2.DistanceTolerance;
      // A compass limit inside the configured range is used as is. Any value outside it falls back
      // to 0.5.
      stakeoutPanel.ExternalLimit = (session.SurveySettings2.CompassLimit >= ResourceIds.GetSingle(242701)
                                     && session.SurveySettings2.CompassLimit <= ResourceIds.GetSingle(242705)
                              ? session.SurveySettings2.CompassLimit : 0.5);

      stakeoutPanel.SetLabelStyle(this, Resource.Style.StakeoutSmallText);
      // The panel's reference direction is set only after its mode and tolerance have been
      // assigned.
      UpdatePanelReferenceDirection();

      // The north and east arrows share the horizontal distance tolerance, while the height arrow
      // below uses the elevation tolerance.
      arrowNorth = FindViewById<StakeoutArrow>(Resource.Id.stkStackeoutArrow);
      arrowNorth.Tolerance = session.SurveySettings2.DistanceTolerance;
      arrowNorth.SetMode(StakeoutArrowMode.ForwardBackward);
      arrowNorth.SetLabelStyle(this, Resource.Style.StakeoutSmallText);
       
      arrowEast = FindViewById<StakeoutArrow>(Resource.Id.stkStackeoutArrow2);
      arrowEast.Tolerance = session.SurveySettings2.DistanceTolerance;
      arrowEast.SetMode(StakeoutArrowMode.LeftRight);
      arrowEast.SetLabelStyle(this, Resource.Style.StakeoutSmallText);

      arrowHeight = FindViewById<StakeoutArrow>(Resource.Id.stkStackeoutArrow3);
      arrowHeight.Tolerance = session.SurveySettings2.ElevTolerance;

      // For slope and banquet objects, the height arrow shows its state image and starts in Slope
      // state. Clicking it calls OnSlopeUpdated.
      if (stakeoutMode == ObjectStakeoutMode.SlopeObject || stakeoutMode == ObjectStakeoutMode.BanquetObject) {
        if (isClosed) 
          arrowHeight.SetMode(StakeoutArrowMode.UpDown);
        else 
          arrowHeight.SetMode(StakeoutArrowMode.UpDown);

        slopeMode = StakeoutSlope.Slope;
        arrowHeight.SetStateValue(slopeMode);

        arrowHeight.m_imgState.Visibility = ViewStates.Visible;
        arrowHeight.Click += OnSlopeUpdated;
      }
      else arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(242773));
      arrowHeight.SetTitleLabelStyle(this, Resource.Style.StakeoutSmallText);
      arrowHeight.SetLabelStyle(this, Resource.Style.StakeoutSmallText);

      // Elevations measured from the reference surface apply to every mode except offset and point
      // objects.
      if (!(stakeoutMode == ObjectStakeoutMode.OffsetObject || stakeoutMode == ObjectStakeoutMode.PointObject))
        arrowHeight.ElevationFromSurface = session.SurveySettings2.IsReferenceSurface;

      // The reference surface is loaded from the survey settings after the height arrow has its
      // surface flag.
      session.SurveySettings2.LoadReferenceSurface();

      // Tablets start in the CAD state and phones in the stakeout state, which matches the CAD
      // view visibility set earlier.
      if (MIRITIA.Core.Utils.IsTablet(this))
        stakeoutStatus = ViewState.Cad;
      else
        stakeoutStatus = ViewState.Stakeout;

      // Each of these three image buttons gets its click handler and then an immediate icon
      // refresh, so the icon matches the current state before the first click.
      imageButtonOne = FindViewById<ImageButton>(Resource.Id.btn_show_map);
      imageButtonOne.Click += OnVocalInfoClick;
      UpdateVocalInfoIcon();

      imageButtonTwo = FindViewById<ImageButton>(Resource.Id.btn_show_xpadLogo);
      imageButtonTwo.Click += ShowDisplayMenu;
      UpdateReferenceButtonImage();

      centerButton = FindViewById<ImageButton>(Resource.Id.btnZonaCAD);
      centerButton.Click += UpdateStakeoutView;
      UpdateStateIcon();

    // The two text styles swap with orientation: in landscape the CAD captions use MapElementsText
    // and the map captions the large blue style, and in portrait the reverse.
    int XCadViewMsgStyle;
    int MapMsgStyle;
    if (MIRITIA.Core.Utils.IsLandscape(this)) {
      XCadViewMsgStyle = Resource.Style.MapElementsText;
      MapMsgStyle = Resource.Style.GlobalTextLargeBlue;
    } 
    else {
      XCadViewMsgStyle = Resource.Style.GlobalTextLargeBlue;
      MapMsgStyle = Resource.Style.MapElementsText;
    }

      // Four labels are added to this container in code. Each label's Id is set before a later
      // label refers to it in a Below rule: bearingLabel sits below distanceLabel and captionText
      // below elevationLabel.
      var surfaceInfo = FindViewById<RelativeLayout>(ResourceIds.GetInt(242829));

    distanceLabel = new TextView (this);
    distanceLabel.SetTextAppearance (this, XCadViewMsgStyle);
    var pp = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
    pp.AddRule (LayoutRules.AlignParentTop);
    pp.AddRule (LayoutRules.AlignParentRight);
    distanceLabel.LayoutParameters = pp;
    distanceLabel.Text = labels[23];
    distanceLabel.Id = Resource.Id.tvSurfaceTitle;   
    surfaceInfo.AddView (distanceLabel);

    bearingLabel = new TextView (this);
    bearingLabel.SetTextAppearance (this, MapMsgStyle);
    pp = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
    pp.AddRule (LayoutRules.Below, distanceLabel.Id);
    pp.AddRule (LayoutRules.AlignParentRight);
    bearingLabel.LayoutParameters = pp;
    bearingLabel.Text = "";  
    bearingLabel.Id = Resource.Id.txtSurfaceName;
    surfaceInfo.AddView (bearingLabel);

    elevationLabel = new TextView (this);
    elevationLabel.SetTextAppearance (this, MapMsgStyle);
    pp = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
    pp.AddRule (LayoutRules.AlignParentTop);
    pp.AddRule (LayoutRules.AlignParentLeft);
    elevationLabel.LayoutParameters = pp;
    elevationLabel.Id = Resource.Id.tvRefPointTitle;
    surfaceInfo.AddView (elevationLabel);

    captionText = new TextView (this);
    captionText.SetTextAppearance (this, XCadViewMsgStyle);
    pp = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
    pp.AddRule (LayoutRules.Below, Resource.Id.tvRefPointTitle);
    pp.AddRule (LayoutRules.AlignParentLeft);
    captionText.LayoutParameters = pp;
    captionText.Text = labels[24];
    captionText.Id = Resource.Id.tvRefPointName;
    surfaceInfo.AddView (captionText);

      actionButton = FindViewById<Button>(Resource.Id.btn_change_ref_surface);
      actionButton.Click += OnAntennaHeightClick;
      UpdateAntennaHeightButton();

      progressBar = FindViewById<ProgressBar>(Resource.Id.QualityProgress);
      // On a phone in portrait, distanceLabel is moved, cleared and limited to one right-aligned
      // line. The other three labels are hidden, and the progress bar becomes a 4 dp strip at the
      // bottom, below distanceLabel.
      if(!MIRITIA.Core.Utils.IsTablet(this)) {
        if (! MIRITIA.Core.Utils.IsLandscape(this)) {
          p = new RelativeLayout.LayoutParams ( ResourceIds.GetInt(242933), ResourceIds.GetInt(242937) );
          p.AddRule(LayoutRules.AlignParentRight);
          p.AddRule((LayoutRules)ResourceIds.GetInt(242945), ResourceIds.GetInt(242949));
          distanceLabel.LayoutParameters = p;

          distanceLabel.Text = "";
          distanceLabel.Gravity = GravityFlags.Right;
          distanceLabel.SetSingleLine(true);
          bearingLabel.Visibility = ViewStates.Gone;
          captionText.Visibility = ViewStates.Gone;
          elevationLabel.Visibility = ViewStates.Gone;

          p = new RelativeLayout.LayoutParams ( ViewGroup.LayoutParams.MatchParent,
                                                MIRITIA.Core.Graphics.DPToPixel(this, 4));
          p.AddRule(LayoutRules.AlignParentBottom);
          p.AddRule(LayoutRules.Below, distanceLabel.Id);
          progressBar.LayoutParameters = p;
        }
      }

      // The handlers wrap UpdatePosition and HidePosition for later position and hide events.
      gpsHandler = new GpsPositionHandler(UpdatePosition);
      hideGpsHandler = new HideGpsHandler(HidePosition);
      isOffsetMode = ResourceIds.GetInt(242993) != 0;
      // The localization state is refreshed after isOffsetMode has been set.
      UpdateLocalizationState();

      // The timer interval is half of the GPS update frequency value, so 1000 gives 500. This
      // method wires Elapsed but does not start the timer.
      updateTimer = new System.Timers.Timer();
      updateTimer.Interval = optionsGPS.UpdateFrequency / 2;  
      updateTimer.Elapsed += OnPollTimerElapsed;

      //Fuentes para XDoButtonManager
      string fonts_path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath 
                        + "/" + CommandLineInvoker.CloudClientId
                        + "/" + CommandLineInvoker.AppFolder
                        + "/" + CommandLineInvoker.DataFolder
                        + "/";

      // The button manager is initialised with a fonts folder built from external storage, the
      // cloud client id, the app folder and the data folder, with a trailing slash.
      XDoButtonManager.Init(fonts_path);
    }

  } //end GPSStakeoutObject
} //end XPAD.Stakeout
