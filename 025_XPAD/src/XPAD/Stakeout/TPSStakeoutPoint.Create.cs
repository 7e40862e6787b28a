/*
 * Builds the screen for staking out one point with a total station (TPS) and prepares its state
 * before any measurement arrives. It reads start values from ResourceIds, the shared document and
 * the Intent extras that carry the target coordinates. For a FreeStation3D setup it passes a copy
 * point through a PositionEstimator. It then inflates the layout and connects the TPS panel, CAD
 * view, map, eBubble, stakeout panel, arrows and point picker to handlers defined elsewhere in the
 * partial class. On phones and tablets, and in portrait and landscape, it places several panels in
 * code rather than leaving them as the layout file sets them. Last it creates a half-second
 * polling timer and sets up the XDoButton data folder.
 */
using System;
using System.Linq;

using Android.Runtime;
using Android.Content.PM;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Hardware;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments;
using MIRITIA.Collaborative;
using MIRITIA.XDoButton;
using XPAD.TPS;
using XPAD.Survey;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
  public partial class TPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
  {
        /// <summary>
        /// Android calls this when the activity is created. Order matters here: targetPoint is
        /// filled from the Intent before the stakeout panel and status label read it, and every
        /// FindViewById lookup must come after SetContentView.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);
      // The IsLandscape and IsTablet checks further down are evaluated only here, so each
      // placement chosen in this method depends on the orientation at creation time.
      LockOrientation();

      // Cargamos los strings a usar por este formulario
      labels = LanguageManager.LoadStrings(ResourceIds.GetInt(296145));
      currentState = (StakeoutMode)ResourceIds.GetInt(296149);
      isTracking = ResourceIds.GetInt(296153) != 0;

      // Obtenemos el documento a usar
      session = MainActivity.AppActivity.Document;
      // The poJack reference is not kept when the document has no StakeoutRefPoint; it falls back
      // to poCadRefLine. This writes to the session's settings, not only to this screen.
      if (session.SurveySettings2.ReferenceTPS == TTPSStakeoutReference.poJack &&
          session.SurveySettings2.StakeoutRefPoint == null)
        session.SurveySettings2.ReferenceTPS = TTPSStakeoutReference.poCadRefLine;
      referencePoint = session.SurveySettings2.StakeoutRefPoint;

      // Cargamos lo datos del punto a replantear
      targetPoint = new XYZPoint(0.0, 0.0, 0.0, false);
      deltaNorth = ResourceIds.GetDouble(296193);
      deltaEast = ResourceIds.GetDouble(296201);
      distanceValue.IsValue = false;
      distanceValue.Value = 0.0;
      distance = ResourceIds.GetDouble(296221);
      lastTickMillis = ResourceIds.GetInt(296229);
      isMarkerShown = ResourceIds.GetInt(296233) != 0;
      vocalNavigator = new StakeoutVocalNavigator(this, session);
      TargetHeight = ResourceIds.GetDouble(296237);
      TargetOffset = ResourceIds.GetDouble(296245);
      VerticalAngle = default(XDouble);
      bearingValue = default(XDouble);
      heightOffset = default(XDouble);
      lastPlayedDistance = ResourceIds.GetDouble(296253);
      PreviousTargetHeight = ResourceIds.GetDouble(296261);
      MeasuredPoint = new XYZPoint(0.0, 0.0, 0.0, false);
      ReferencePoint = new XYZPoint(0.0, 0.0, 0.0, false);
      IsEdmReady = ResourceIds.GetInt(296325) != 0;
      isSoundOn = ResourceIds.GetInt(296329) != 0;
      nextPointMode = StakeoutNextPointMode.NoMode;
      isAutoAdvance = ResourceIds.GetInt(296337) != 0;
      isFirstCall = ResourceIds.GetInt(296341) != 0;
      lastPointPosition = new XYZPoint(0.0, 0.0, 0.0, false);
      lastSelection = PanelTopoPointInput.TLastSelection.None;
      IsPrismLocked = ResourceIds.GetInt(296377) != 0;

      // Only the first temporary topo point is taken, and the temporary list is cleared at once,
      // so the hand-off can be read a single time. A null topoPoint later hides one bottom-bar
      // button and shows a coordinate label instead of the point picker.
      topoPoint = session.LineProcessor.GetTmpTopoPointObj(0);
      session.LineProcessor.ClearTmpTopoPointList();

      // Each coordinate extra defaults to 0.0, so a caller that passes no target gives a plan
      // target of (0, 0).
      targetPoint.X = Intent.GetDoubleExtra("ToPointX", 0.0);
      targetPoint.Y = Intent.GetDoubleExtra("ToPointY", 0.0);
      targetPoint.Z.Value = Intent.GetDoubleExtra("ToPointZ", 0.0);
      // The flag marking whether the elevation is set comes from the "ToPointZValid" extra,
      // which defaults to false when the caller omits it.
      targetPoint.Z.IsValue = Intent.GetBooleanExtra("ToPointZValid", false);
      // Android's GetStringExtra returns null for a missing key, so pointName can be null here.
      pointName = Intent.GetStringExtra("ToPointComment");
      isPaused = Intent.GetBooleanExtra("CheckAltimeter", false);

      //desde el cad
      if (Intent.GetBooleanExtra("StakeoutFromVectorButtons", false))
        calibrateRequested = true;
      else
        calibrateRequested = false;

      // When the caller passes no "LastPointSelection", None is used, which overrides the value
      // set earlier in this method.
      lastSelection = (PanelTopoPointInput.TLastSelection)(Intent.GetIntExtra("LastPointSelection", (int)PanelTopoPointInput.TLastSelection.None));
      isDialogOpen = Intent.GetBooleanExtra("GotoTrueNorthTpsPanel", false);

      // SISTEMA 3D
      PositionEstimator estimator;
      // In a FreeStation3D setup the estimator is preset from the station setup's reference plane
      // points. backsightPoint is then set from targetPoint and transformed in place through the
      // ref arguments. Other setup modes load backsightPoint and its elevation flag from
      // ResourceIds instead.
      if (session.StationSetup.SetupMode == XPAD.Document.TPSSetupMode.FreeStation3D)
      {
        estimator = new PositionEstimator();
        estimator.SetPreset(session.StationSetup.RefPlaneDestPoint1.X,
                    session.StationSetup.RefPlaneDestPoint1.Y,
                    session.StationSetup.RefPlaneDestPoint1.Z.Value,
                    session.StationSetup.RefPlaneDestPoint2.X,
                    session.StationSetup.RefPlaneDestPoint2.Y,
                    session.StationSetup.RefPlaneDestPoint2.Z.Value,
                    session.StationSetup.RefPlaneDestPoint3.X);
        backsightPoint = targetPoint;
        estimator.Transform(ref backsightPoint.X, ref backsightPoint.Y, ref backsightPoint.Z.Value);
      }
      else
      {
        backsightPoint.X = ResourceIds.GetDouble(296441);
        backsightPoint.Y = ResourceIds.GetDouble(296449);
        backsightPoint.Z.Value = ResourceIds.GetDouble(296457);
        backsightPoint.Z.IsValue = ResourceIds.GetInt(296465) != 0;
      }

      // Recuperamos el TPS
      tpsInstrument = MainActivity.AppActivity.TpsInstrument;
      // Android's FindViewById returns null until a content view is set, so every view lookup
      // below depends on this call coming first.
      SetContentView(Resource.Layout.TPSStakeoutPoint);

      // Initialize the toolbar
      AppBar.Title = labels[0];
      menuButton = AppBar.AddNotifyButton(ResourceIds.GetInt(296477), Resource.String.Accept, SeparatorType.None, ResourceIds.GetInt(296489));
      menuButton.Click += (object sender, EventArgs e) =>
      {
        OnBatteryInfoClicked(sender, e);
      };

      // Initialize the bottom bar
      BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(296493), ResourceIds.GetInt(296497));
      BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(296501), labels[ResourceIds.GetInt(296505)], (ViewStates)ResourceIds.GetInt(296509), ResourceIds.GetInt(296513));
      BottomBar.AddButtonWithImage(ResourceIds.GetInt(296517), labels[ResourceIds.GetInt(296521)], (ViewStates)ResourceIds.GetInt(296525), ResourceIds.GetInt(296529));
      // With no topo point handed over, the bottom-bar button with this id is made invisible,
      // while the others keep their configured states.
      if (topoPoint == null)
        BottomBar.SetButtonVisibility(ResourceIds.GetInt(296533), ViewStates.Invisible);
      BottomBar.AddButtonWithImage(ResourceIds.GetInt(296541), labels[ResourceIds.GetInt(296545)], (ViewStates)ResourceIds.GetInt(296549), ResourceIds.GetInt(296553));
      BottomBar.AddButtonWithImage(ResourceIds.GetInt(296557), labels[ResourceIds.GetInt(296561)], (ViewStates)ResourceIds.GetInt(296565), ResourceIds.GetInt(296569));
      BottomBar.AddButtonWithImage(ResourceIds.GetInt(296573), labels[ResourceIds.GetInt(296577)], (ViewStates)ResourceIds.GetInt(296581), ResourceIds.GetInt(296585));
      // The activity receives the bottom-bar button events through its IOnBarListener
      // implementation.
      BottomBar.RegisterBarListener(this);

      // TPS
      tpsPanel = FindViewById<TPSPanel>(Resource.Id.TPSPanel);
      // The panel gets the instrument and the session, and its three click events are routed to
      // this activity's handlers.
      tpsPanel.SetTPS(this, tpsInstrument, session);
      tpsPanel.SetMeasureMode("", -1);
      tpsPanel.OnTPSSettingsClick += (object sender, EventArgs e) =>
      {
        OpenInstrumentSetup(sender, e);
      };
      tpsPanel.OnEDMClick += (object sender, EventArgs e) =>
      {
        ShowEdmModeDialog(sender, e);
      };
      tpsPanel.OnEBubbleClick += (object sender, EventArgs e) =>
      {
        OpenEBubbleActivity(sender, e);
      };

      RelativeLayout.LayoutParams layoutParams;
      // Only a landscape phone narrows the TPS panel, to 340 dp turned into pixels. For example,
      // density 2.0 gives 680 px. Tablets and portrait keep the layout file's parameters.
      if (Utils.IsLandscape(this))
      {
        if (!Utils.IsTablet(this))
        {
          // En móbil los otros paneles también están en la izquierda ocupando todo el ancho, por lo que reducimos su ancho
          layoutParams = new RelativeLayout.LayoutParams((int)(340 * Resources.DisplayMetrics.Density), Android.Views.ViewGroup.LayoutParams.WrapContent);
          layoutParams.AddRule(LayoutRules.CenterInParent, ResourceIds.GetInt(296609));
          layoutParams.AddRule(LayoutRules.AlignParentLeft, ResourceIds.GetInt(296617));
          layoutParams.AddRule(LayoutRules.AlignParentTop);
          tpsPanel.LayoutParameters = layoutParams;
        }
      }

      UpdatePanelSetupInfo();
      UpdatePanelEdmMode();

      // Cargamos los datos de la medidas
      MeasureDisplay = FindViewById<TPSMeasureData>(Resource.Id.TPSMeasureData);
      MeasureDisplay.SetParentData(this, session);

      // TPS Coords
      panelCoords = FindViewById<TPSPanelCoords>(Resource.Id.TPSPanelCoords);
      panelCoords.SetTPS(tpsInstrument, session);

      // CAD
      cadView = FindViewById<XCAD>(Resource.Id.cpCAD);
      cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
      cadView.CurrentPositionDisplayMode = CurrentPositionDisplayMode.None;
      cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

      Android.Widget.ImageView btnOpenExtCad = cadView.AddExternalButton(Resource.Drawable.ic_extButtonsPressed, new EventHandler(InitializeCadView));
      cadView.OnClose += (object sender, EventArgs e) =>
      {
        OnFinishClicked(sender, e);
      };
      cadView.OnRegenDrawing += (object sender, EventArgs e) =>
      {
        DrawScene(sender, e);
      };
      cadView.OnAfterRegenDrawing += (object sender, EventArgs e) =>
      {
        DrawStationTopoPoint(sender, e);
      };
      cadView.OnCountTopoPoints += OnCountTopoPoints;
      cadView.OnGetLinetype += GetLinetype;
      cadView.OnAutoZoomButtonVisible += AdjustBubbleViewMargin;
      cadView.OnAutoZoomButtonInvisible += PositionBubbleView;
      // On phones the CAD view is Gone, so the initial zoom below runs only where the layout
      // leaves it visible.
      if (!Utils.IsTablet(this))
      {
        cadView.Visibility = ViewStates.Gone;
      }
      autoZoomButton = cadView.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, new EventHandler(this.OnAutoZoomClicked), Resource.Drawable.ic_autozoom);
      // The CAD parameters are applied before the first zoom, so that zoom uses them.
      SetCADParameters();
      if (cadView.Visibility == ViewStates.Visible)
      {
        // A saved view whose X1 equals X2 has no width, so the drawing is zoomed to its extents.
        // Otherwise the document's stored view is restored.
        if (session.ProjectFile.CurrentView.X1 == session.ProjectFile.CurrentView.X2)
          cadView.ZoomAll(ResourceIds.GetInt(296653) != 0);
        else
          cadView.SetCurrentView(session.ProjectFile.CurrentView, true, true);
      }

      // MAPA
      mapView = FindViewById<OsmMapViewer>(Resource.Id.OSMMapView);
      // The map's return, close and zoom-button events are routed to this activity's handlers.
      // Data and WMS loading go through DrawStakeoutPoint and LoadWmsLayers.
      mapView.OnReturn += (object sender, EventArgs e) =>
      {
        ResetViews(sender, e);
      };
      mapView.OnLoadData += DrawStakeoutPoint;
      mapView.OnLoadWMS += LoadWmsLayers;
      mapView.OnChangeMap += ShowMapSelector;
      mapView.OnClose += (object sender, EventArgs e) =>
      {
        OnFinishClicked(sender, e);
      };
      mapView.OnZoomButtonVisible += (object sender, EventArgs e) =>
      {
        OnMapButtonClick(sender, e);
      };
      mapView.OnZoomButtonInvisible += (object sender, EventArgs e) =>
      {
        OnSettingsChanged(sender, e);
      };
      mapView.CloseButton = ResourceIds.GetInt(296669) != 0;

      // eBubble
      m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;
      bubbleView = FindViewById<eBubbleView>(Resource.Id.EBubble);
      // The bubble is a square whose side is the smaller of half the shorter screen side and 130
      // dp in pixels. For example, on a 1080x1920 screen, with DPToPixel(130) returning 260, iSize
      // is min(540, 260) = 260.
      int iSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
      iSize = Math.Min(iSize / 2, Graphics.DPToPixel(this, 130));
      layoutParams = new RelativeLayout.LayoutParams(iSize, iSize);
      // Tablets place the bubble top-right in landscape and bottom-left in portrait. Phones use
      // the right edge with bottom alignment in both orientations. A 20 dp right margin is added
      // in every case.
      if (Utils.IsTablet(this))
      {
        if (Utils.IsLandscape(this))
        {
          layoutParams.AddRule(LayoutRules.AlignParentRight, ResourceIds.GetInt(296689));
          layoutParams.AddRule(LayoutRules.AlignParentTop, ResourceIds.GetInt(296697));
        }
        else
        {
          layoutParams.AddRule(LayoutRules.AlignParentBottom);
          layoutParams.AddRule(LayoutRules.AlignParentLeft, ResourceIds.GetInt(296709));
        }
      }
      else
      {
        layoutParams.AddRule(LayoutRules.AlignParentRight, ResourceIds.GetInt(296717));
        if (Utils.IsLandscape(this))
        {
          layoutParams.AddRule(LayoutRules.AlignParentBottom, ResourceIds.GetInt(296725));
        }
        else
        {
          layoutParams.AddRule(LayoutRules.AlignParentBottom);
        }
      }
      layoutParams.RightMargin = Graphics.DPToPixel(this, 20);
      bubbleView.LayoutParameters = layoutParams;

      bubbleView.Tolerance = session.SurveySettings2.EBubbleMaxErr;
      // The bubble is shown only when the survey settings ask for eBubble checking, and it uses
      // their maximum error as its tolerance.
      if (session.SurveySettings2.CheckEBubble)
        bubbleView.Visibility = ViewStates.Visible;
      else
        bubbleView.Visibility = ViewStates.Gone;
      bubbleView.Click += (object sender, EventArgs e) =>
      {
        ShowOptionsMenu(sender, e);
      };
      // Android returns null from GetDefaultSensor when a device lacks the sensor. Without a
      // magnetometer, the bubble position is told to rely on the accelerometer alone.
      sensorManager = (SensorManager)GetSystemService(Context.SensorService);
      accelerometer = sensorManager.GetDefaultSensor(SensorType.Accelerometer);
      magnetometer = sensorManager.GetDefaultSensor(SensorType.MagneticField);
      m_BubblePos.UseOnlyAccelerometer = (magnetometer == null);

      // Cargamos el close panel
      nextButton = FindViewById<Button>(Resource.Id.btnClose);
      nextButton.Click += (object sender, EventArgs e) =>
      {
        OpenSelectTarget(sender, e);
      };
      // cancelButton is looked up and given a handler only in landscape.
      if (Utils.IsLandscape(this))
      {
        cancelButton = FindViewById<Button>(Resource.Id.btnClose_Clock);
        cancelButton.Click += (object sender, EventArgs e) =>
        {
          EditTargetHeight(sender, e);
        };
      }

      RefreshOnUiThread();

      // TPS CAMERA
      LinearLayout LinearLayoutCamera = FindViewById<LinearLayout>(Resource.Id.LinearLayoutCamera);
      // Only a high-resolution landscape phone gets its camera strip resized, to full width and
      // 170 dp tall at the bottom.
      if (Utils.IsLandscape(this))
      {
        if (!Utils.IsTablet(this))
        {
          if (Utils.IsHighResolution(Resources.DisplayMetrics))
          {
            layoutParams = new RelativeLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Graphics.DPToPixel(this, 170));
            layoutParams.AddRule(LayoutRules.AlignParentBottom);
            LinearLayoutCamera.LayoutParameters = layoutParams;
          }
        }
      }

      // PANEL STAKEOUT
      RelativeLayout m_StakSettings;
      // On phones the stakeout settings panel spans the full width along the bottom. It is also
      // centred vertically in landscape. The mini panel takes half the screen width, so a 1080 px
      // wide screen gives 540 px, and sits at the top.
      if (!Utils.IsTablet(this))
      {
        m_StakSettings = FindViewById<RelativeLayout>(Resource.Id.StakeoutSettings);
        layoutParams = new RelativeLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
        layoutParams.AddRule(LayoutRules.AlignParentRight, ResourceIds.GetInt(296793));
        layoutParams.AddRule(LayoutRules.AlignParentBottom, ResourceIds.GetInt(296801));
        if (Utils.IsLandscape(this))
        {
          layoutParams.AddRule(LayoutRules.CenterVertical, ResourceIds.GetInt(296809));
        }
        m_StakSettings.LayoutParameters = layoutParams;

        LinearLayout LinearLayoutMiniPanel;
        LinearLayoutMiniPanel = FindViewById<LinearLayout>(Resource.Id.LinearLayoutMiniPanel);
        layoutParams = new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels / 2, Android.Views.ViewGroup.LayoutParams.WrapContent);
        layoutParams.AddRule(LayoutRules.AlignParentTop);
        LinearLayoutMiniPanel.LayoutParameters = layoutParams;
      }
      stakeoutPanel = FindViewById<StakeoutPanel>(Resource.Id.UIStakeoutPanel);
      stakeoutPanel.StakeoutMode = StakeoutPanelMode.Point;
      stakeoutPanel.Tolerance = session.SurveySettings2.DistanceTolerance;
      // ExternalLimit is the plan distance from the station to the target. For example, a station
      // at (100, 200) and a target at (103, 204) give 5.
      stakeoutPanel.ExternalLimit = Maths.Distance2D(session.StationSetup.StationPos.X, session.StationSetup.StationPos.Y, targetPoint.X, targetPoint.Y);
      stakeoutPanel.ReferenceImage = Resource.Drawable.ic_map_arrow_green;
      stakeoutPanel.ReferenceRedImage = Resource.Drawable.ic_map_arrow_red;
      stakeoutPanel.ReferenceOppositeImage = Resource.Drawable.ic_map_arrow_magenta;
      // With remote control on, guidance is given relative to north, as the object stakeout gives
      // it; otherwise relative to the instrument.
      if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
        stakeoutPanel.ReferenceDirection = StakeoutReference.North;
      else
        stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
      // Landscape uses the larger label style on the stakeout panel, and portrait uses the smaller
      // one.
      if (Utils.IsLandscape(this))
      {
        stakeoutPanel.SetLabelStyle(this, Resource.Style.Text_Stakeout_xl);
      }
      else
      {
        stakeoutPanel.SetLabelStyle(this, Resource.Style.Text_Stakeout_xs);
      }
      // The drawing flag is reset before UpdateReferenceDirection runs, so the reference direction
      // is applied to a drawing not yet marked as initialized.
      isDrawingInitialized = false;
      UpdateReferenceDirection();

      // STAKEOUT ARROWS
      arrowFirst = FindViewById<StakeoutArrow>(Resource.Id.StakeoutLat);
      arrowFirst.Tolerance = session.SurveySettings2.DistanceTolerance;
      arrowFirst.SetMode(StakeoutArrowMode.LeftRight);
      arrowFirst.SetTitleLabelStyle(this, Resource.Style.Text_Stakeout_xxs);
      arrowFirst.SetLabelStyle(this, Resource.Style.Text_Stakeout_xxs);
      arrowSecond = FindViewById<StakeoutArrow>(Resource.Id.StakeoutLong);
      arrowSecond.Tolerance = session.SurveySettings2.DistanceTolerance;
      arrowSecond.SetMode(StakeoutArrowMode.ForwardBackward);
      arrowSecond.SetTitleLabelStyle(this, Resource.Style.Text_Stakeout_xxs);
      arrowSecond.SetLabelStyle(this, Resource.Style.Text_Stakeout_xxs);
      arrowThird = FindViewById<StakeoutArrow>(Resource.Id.StakeoutElev);
      arrowThird.Tolerance = session.SurveySettings2.ElevTolerance;
      arrowThird.SetMode(StakeoutArrowMode.UpDown);
      arrowThird.SetTitleLabelStyle(this, Resource.Style.Text_Stakeout_xxs);
      arrowThird.SetLabelStyle(this, Resource.Style.Text_Stakeout_xxs);
      arrowThird.ElevationFromSurface = session.SurveySettings2.IsReferenceSurface;
      session.SurveySettings2.LoadReferenceSurface();

      recordButton = FindViewById<ImageButton>(Resource.Id.btnCreatePoint);
      // The create-point button runs OnVocalInfoClick, and UpdateVocalIcon then sets the icon to
      // match the current state.
      recordButton.Click += (object sender, EventArgs e) =>
      {
        OnVocalInfoClick(sender, e);
      };
      UpdateVocalIcon();

      // BUTTON BAR
      measureButton = FindViewById<ImageButton>(Resource.Id.btn_goLeft);
      measureButton.Click += (object sender, EventArgs e) =>
      {
        ShowReferenceChoice(sender, e);
      };
      UpdateReferenceIcon();
      skipButton = FindViewById<ImageButton>(ResourceIds.GetInt(296925));
      skipButton.Click += (object sender, EventArgs e) =>
      {
        UpdateLayoutForOrientation(sender, e);
      };
      UpdateToggleImage();

      //Seleccionar punto a replantear
      RelativeLayout m_Stakpanel = FindViewById<RelativeLayout>(Resource.Id.StakPanel);
      // The point picker is always created but is added to the stake panel only when a topo point
      // was handed over.
      topoPointInput = new PanelTopoPointInput(this);
      if (topoPoint != null)
      {
        // In landscape the picker is 11/32 of the screen width in integer arithmetic, so 1920 px
        // gives 21120 / 32 = 660 px. In portrait it is full width and placed above the camera
        // strip.
        iSize = this.Resources.DisplayMetrics.WidthPixels;
        if (Utils.IsLandscape(this))
          layoutParams = new RelativeLayout.LayoutParams(iSize * 11 / 32, Android.Views.ViewGroup.LayoutParams.WrapContent);
        else
          layoutParams = new RelativeLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
        layoutParams.AddRule(LayoutRules.CenterHorizontal);
        if (!Utils.IsLandscape(this))
          layoutParams.AddRule(LayoutRules.Above, LinearLayoutCamera.Id);
        layoutParams.AddRule(LayoutRules.AlignParentRight);
        topoPointInput.EditComponent.SetTextAppearance(this, Resource.Style.Text_Stakeout_xs);
        topoPointInput.LayoutParameters = layoutParams;
        // Views built in code have no id by default, so a fixed id is assigned before the picker
        // is added to the relative layout.
        topoPointInput.Id = 123456789;
        topoPointInput.PointSelected = topoPoint;
        topoPointInput.Caption_Visibility = ViewStates.Gone;
        topoPointInput.OnSelectedPoint += (object sender, EventArgs e) =>
        {
          OnPointSourceChanged(sender, e);
        };
        topoPointInput.SelectDatumPoints = false;
        // The picker starts from the last-selection value read from the Intent, which defaults to
        // None.
        topoPointInput.LastSelection = lastSelection;
        topoPointInput.SetPadding(Graphics.DPToPixel(this, 10), Graphics.DPToPixel(this, 5), Graphics.DPToPixel(this, 5), Graphics.DPToPixel(this, 5));
        m_Stakpanel.AddView(topoPointInput);
      }
      else
      {
        // Without a topo point, a plain label shows the target's coordinates as the session
        // formats them, aligned left and bottom in the stake panel.
        StatusText = new TextView(this);
        StatusText.SetTextAppearance(this, Resource.Style.Text_Stakeout_xs);
        layoutParams = new RelativeLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
        layoutParams.AddRule(LayoutRules.AlignParentLeft);
        layoutParams.AddRule(LayoutRules.AlignParentBottom);
        StatusText.LayoutParameters = layoutParams;
        StatusText.Text = session.Formatting.FormatCoordinates(targetPoint);
        m_Stakpanel.AddView(StatusText);
      }

      progressBar = FindViewById<ProgressBar>(Resource.Id.progressBarTime);
      // With Max at 100, the progress values given to this bar are on a 0 to 100 scale.
      progressBar.Max = 100;

      // EVENTOS
      drawPosition = new DrawPointCallback(RefreshDrawing);
      hidePosition = new HidePositionHandler(ClearDirectionLine);
      SetStakeoutState(ResourceIds.GetInt(297025));

      // Timer para la actualización del TPS del panel de medidas
      elapsedTime = tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;
      refreshTimer = new System.Timers.Timer();
      refreshTimer.Interval = 500d;    // Tiempo entre lecturas
      // A System.Timers.Timer with no synchronizing object raises Elapsed on a thread-pool thread,
      // so OnPollTimerElapsed does not run on the UI thread. The timer is created disabled and is
      // not started in this method.
      refreshTimer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
      {
        OnPollTimerElapsed(sender, e);
      };

      // The data path is the external storage root followed by the client id, app folder and data
      // folder, each joined with '/' and ending in '/'. It is passed to XDoButtonManager.Init.
      string PBF_DIR = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder + "/" + CommandLineInvoker.DataFolder + "/";
      XDoButtonManager.Init(PBF_DIR);
    }
  }
}
