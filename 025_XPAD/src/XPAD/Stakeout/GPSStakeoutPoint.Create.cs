/*
 * Builds the GPS stakeout screen when the activity is created. It first fills the screen's state
 * fields with starting values from the resource table, then overrides the target point and options
 * with extras from the launching Intent. When grid conversion is requested it also runs a
 * coordinate converter. Next it applies the survey quality limits to the shared GPS data object.
 * Only after SetContentView does it locate and wire the views: toolbar, bottom bar, GPS panels,
 * CAD view, map view, tilt bubble, stakeout panel and arrows, and the next-point area. It ends by
 * creating the refresh timer and initialising the button manager with a data folder path.
 */
using System;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.XDoButton;
using XPAD.Survey;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
	{
		#region Methods
		protected override void OnCreate(Bundle bundle)
		{
			// Calls the base setup first so the app bar, bottom bar and window exist before any of
			// them are configured below.
			base.OnCreate(bundle);

            LockOrientation();
            
			// Loads the localized label array; every later labels[...] lookup indexes into this
			// array, so it must be filled before the toolbar and bottom bar are built.
			labels = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(156423));
			activeView = (ActiveViewKind)ResourceIds.GetInt(156427);
			isStakeoutActive = ResourceIds.GetInt(156431) != 0;
			// Holds the current document; nearly every setting read below comes from its
			// SurveySettings2, LocalizationService or ProjectFile.
			session = MainActivity.AppActivity.Document;
			
			// If the stakeout reference mode is the one that needs a stored reference point and
			// none is stored, the mode is switched to another value so the screen never runs that
			// mode with a null point.
			if ((int)session.SurveySettings2.ReferenceGPS == ResourceIds.GetInt(156435))
			{
				if (session.SurveySettings2.StakeoutRefPoint == null)
				{
					session.SurveySettings2.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(156439);
				}
			}
			// Read after the mode check above, so referencePoint may be null when the mode was
			// just switched.
			referencePoint = session.SurveySettings2.StakeoutRefPoint;
			azimuthOffset = default(XDouble);
			// Starting target coordinates; the Intent extras read further down replace X, Y and Z,
			// with these resource values used only as the extras' defaults.
			targetPoint = new XYZPoint(ResourceIds.GetDouble(156443), ResourceIds.GetDouble(156451), ResourceIds.GetDouble(156459), ResourceIds.GetInt(156467) != 0);
			distanceToTarget = ResourceIds.GetDouble(156471);
			bearingToTarget = ResourceIds.GetDouble(156479);
			elevationDifference.IsValue = ResourceIds.GetInt(156487) != 0;
			elevationDifference.Value = ResourceIds.GetDouble(156491);
			horizontalDistance = ResourceIds.GetDouble(156499);
			forwardDistance = ResourceIds.GetDouble(156507);
			rightDistance = ResourceIds.GetDouble(156515);
			lastBaseName = "";
			baseId = (uint)ResourceIds.GetInt(156523);
			accuracyMeters = ResourceIds.GetSingle(156527);
			isMapReady = ResourceIds.GetInt(156531) != 0;
			gridConverted = ResourceIds.GetInt(156535) != 0;
			gridPoint = default(XYZPoint);
			gpsPosition = default(GPSPosition);
			vocalNavigator = new StakeoutVocalNavigator(this, session);
			nextPointMode = (StakeoutNextPointMode)ResourceIds.GetInt(156539);
			autoZoomEnabled = ResourceIds.GetInt(156543) != 0;
			isTimerRunning = ResourceIds.GetInt(156547) != 0;
			gridLoaded = ResourceIds.GetInt(156551) != 0;
			isResumed = ResourceIds.GetInt(156555) != 0;
			lastSelection = (PanelTopoPointInput.TLastSelection)ResourceIds.GetInt(156559);

            // Chooses the sign used for distances. The first branch needs a matching survey mode
            // and a scale factor whose magnitude exceeds the resource threshold.
            if ((int)session.LocalizationService.SurveyMode == ResourceIds.GetInt(156563) &&
                System.Math.Abs(session.LocalizationService.Project.ScaleFactor) > ResourceIds.GetDouble(156567))
            {
                if (session.LocalizationService.Station.GetCoordinatesOrientation() == default(CoordinatesOrientation))
                {
                    // Abs(Sign(f)) is 1 for any nonzero factor, so this branch drops the sign; for
                    // f = -0.9996 it gives 1.
                    distanceScale = System.Math.Abs(System.Math.Sign(session.LocalizationService.Project.ScaleFactor));
                }
                else
                {
                    // Keeps the factor's sign; for f = -0.9996 this gives -1, which flips distance
                    // directions.
                    distanceScale = System.Math.Sign(session.LocalizationService.Project.ScaleFactor);
                }
            }
            else
                if (((int)session.LocalizationService.SurveyMode == ResourceIds.GetInt(156575) ||
                     (int)session.LocalizationService.SurveyMode == ResourceIds.GetInt(156579)) &&
                    (int)session.LocalizationService.Station.GetCoordinatesOrientation() == ResourceIds.GetInt(156583))
                {
                    distanceScale = ResourceIds.GetInt(156587);
                }
                else
                {
                    distanceScale = ResourceIds.GetInt(156591);
                }

            isNewPoint = ResourceIds.GetInt(156595) != 0;

            // Takes the pending topo point before the temporary list is cleared on the next line;
            // reversing the two calls would always yield the cleared list's result.
            selectedTopoPoint = session.LineProcessor.GetTmpTopoPointObj(ResourceIds.GetInt(156599));
            session.LineProcessor.ClearTmpTopoPointList();

            // Each Intent read falls back to a resource-table default when the caller did not
            // supply that extra.
            targetPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(2821), ResourceIds.GetDouble(156603));
            targetPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(2826), ResourceIds.GetDouble(156611));
            targetPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(12542), ResourceIds.GetDouble(156619));
            targetPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(12553), ResourceIds.GetInt(156627) != 0);
            // GetStringExtra returns null when the extra is missing, so pointName can be null.
            pointName = Intent.GetStringExtra(StringTable.GetString2(2786));
            convertToGrid = Intent.GetBooleanExtra(StringTable.GetString2(12562), ResourceIds.GetInt(156631) != 0);
            lastGpsPosition.Latitude = Intent.GetDoubleExtra(StringTable.GetString2(12575), ResourceIds.GetDouble(156635));
            lastGpsPosition.Longitude = Intent.GetDoubleExtra(StringTable.GetString2(12584), ResourceIds.GetDouble(156643));
            lastGpsPosition.Height = Intent.GetDoubleExtra(StringTable.GetString2(12593), ResourceIds.GetDouble(156651));
            isNearestMode = Intent.GetBooleanExtra(StringTable.GetString2(456), ResourceIds.GetInt(156659) != 0);

            // The Intent flag only chooses which of two resource values sets bubbleCalibrating;
            // the flag itself is not stored.
            if (Intent.GetBooleanExtra(StringTable.GetString2(936), ResourceIds.GetInt(156663) != 0))
            {
                bubbleCalibrating = ResourceIds.GetInt(156667) != 0;
            }
            else
            {
                bubbleCalibrating = ResourceIds.GetInt(156671) != 0;
            }
            // Overrides the lastSelection value set earlier whenever the Intent carries this
            // extra; it is later handed to the topo point panel.
            lastSelection = (PanelTopoPointInput.TLastSelection)Intent.GetIntExtra(StringTable.GetString2(28915), ResourceIds.GetInt(156675));

            isBubbleVisible = Intent.GetBooleanExtra(StringTable.GetString2(12598), ResourceIds.GetInt(156679) != 0);

            // In grid mode, a converter is given the last GPS position from the Intent with fixed
            // name, code and point fields, then run. The base azimuth and target coordinates are
            // then taken from the resource table instead of the Intent values.
            if (convertToGrid)
            {
                coordinateConverter = new CoordinateConverter2();
                coordinateConverter.Input.Name = "";
                coordinateConverter.Input.Position = lastGpsPosition;
                coordinateConverter.Input.IsGeographic = ResourceIds.GetInt(156683) != 0;
                coordinateConverter.Input.Code = "";
                coordinateConverter.Input.Point.X = ResourceIds.GetDouble(156687);
                coordinateConverter.Input.Point.Y = ResourceIds.GetDouble(156695);
                coordinateConverter.Input.Point.Z.IsValue = ResourceIds.GetInt(156703) != 0;
                coordinateConverter.Input.Point.Z.Value = ResourceIds.GetDouble(156707);
                coordinateConverter.Convert();
                azimuthBase = ResourceIds.GetDouble(156715);
                targetPoint.X = ResourceIds.GetDouble(156723);
                targetPoint.Y = ResourceIds.GetDouble(156731);
                targetPoint.Z.IsValue = ResourceIds.GetInt(156739) != 0;
                targetPoint.Z.Value = ResourceIds.GetDouble(156743);
            }
            else
            {
                // Without conversion, the base azimuth comes from the localization service.
                azimuthBase = session.LocalizationService.BaseAzimuth;
            }

            // Shares the app-wide GPS receiver; its GPSData object is later handed to both GPS
            // panels, so the quality limits set next apply to what they display.
            gpsReceiver = MainActivity.AppActivity.Gps;
            // Passes each RMS, DOP, satellite-count, e-bubble and fixed-position check flag from
            // the survey settings together with its limit, so the receiver can grade incoming
            // positions.
            gpsReceiver.GPSData.SetControlQuality(session.SurveySettings2.CheckRMS,
                                           session.SurveySettings2.HRMSMax,
                                           session.SurveySettings2.VRMSMax,
                                           session.SurveySettings2.CheckDOP,
                                           session.SurveySettings2.DOPMax,
                                           session.SurveySettings2.CheckSatellites,
                                           (int)session.SurveySettings2.SatellitesMin,
                                           session.SurveySettings2.CheckEBubble,
                                           session.SurveySettings2.SensorsMode,
                                           session.SurveySettings2.EBubbleMaxErr,
                                           session.SurveySettings2.CheckFixedPosition);
            // Gives the bubble calculation the current screen rotation.
            gpsReceiver.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);
            gpsReceiver.UseCompass = session.SurveySettings2.CheckEBubblePlusCompass;
            // Copies the antenna height from the active GPS profile into the shared GPS data.
            gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;
            
            // The epoch count depends on the receiver's update frequency, so the GPS profile must
            // already be loaded.
            measurementCount = session.SurveySettings2.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);

			// Inflates the layout; every FindViewById below returns null if it runs before this
			// call.
			SetContentView(ResourceIds.GetInt(156751));

			AppBar.Title = labels[ResourceIds.GetInt(156755)];
			primaryImageButton = AppBar.AddNotifyButton(ResourceIds.GetInt(156759), ResourceIds.GetInt(156763), (ToolBar.SeparatorType)ResourceIds.GetInt(156767), ResourceIds.GetInt(156771));
			// The app-bar button opens battery information.
			primaryImageButton.Click += new EventHandler(OnBatteryInfoClicked);

			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(156775), ResourceIds.GetInt(156779));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(156783), labels[ResourceIds.GetInt(156787)], (ViewStates)ResourceIds.GetInt(156791), ResourceIds.GetInt(156795));
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(156799), labels[ResourceIds.GetInt(156803)], (ViewStates)ResourceIds.GetInt(156807), ResourceIds.GetInt(156811));
			// When no pending topo point exists, one bottom-bar button gets a different visibility
			// from the resource table.
			if (selectedTopoPoint == null)
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(156815), (ViewStates)ResourceIds.GetInt(156819));
			
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(156823), labels[ResourceIds.GetInt(156827)], (ViewStates)ResourceIds.GetInt(156831), ResourceIds.GetInt(156835));
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(156839), labels[ResourceIds.GetInt(156843)], (ViewStates)ResourceIds.GetInt(156847), ResourceIds.GetInt(156851));

			// The activity implements ToolBar.IOnBarListener, so bottom-bar presses arrive in its
			// own listener methods.
			BottomBar.RegisterBarListener(this);

            gpsPanel = FindViewById<XPAD.GPS.GPSPanel>(ResourceIds.GetInt(156855));
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.Click += new EventHandler(OpenGpsStatus);
            RelativeLayout.LayoutParams lp;
            // Only phones in landscape get custom GPS panel layout parameters. The width is a dp
            // value multiplied by the screen density to give pixels.
            if (Utils.IsLandscape(this))
            {
                if (!Utils.IsTablet(this))
                {
                    lp = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(156859) * Resources.DisplayMetrics.Density), ResourceIds.GetInt(156863));
                    lp.AddRule((LayoutRules)ResourceIds.GetInt(156867), ResourceIds.GetInt(156871));
                    lp.AddRule((LayoutRules)ResourceIds.GetInt(156875), ResourceIds.GetInt(156879));
                    lp.AddRule((LayoutRules)ResourceIds.GetInt(156883));
                    gpsPanel.LayoutParameters = lp;
                }
            }

            coordsPanel = FindViewById<XPAD.GPS.GPSPanelCoords>(ResourceIds.GetInt(156887));
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            // The coordinates panel shows latitude and longitude only when the survey settings ask
            // for it.
            coordsPanel.ShowLatLong = session.SurveySettings2.ShowGPSLatLong;

			cadView = FindViewById<XCAD>(ResourceIds.GetInt(156891));
			cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            // The first external CAD button gets a fixed Id so the second button can be placed
            // below it by that Id.
            ImageView btnExtMapCAD = cadView.AddExternalButton(ResourceIds.GetInt(156895), new System.EventHandler(OnFirstModeSelected));
            btnExtMapCAD.Id = ResourceIds.GetInt(156899);
            cadView.AddExternalButtonBelow(ResourceIds.GetInt(156903), new System.EventHandler(OnSecondModeSelected), btnExtMapCAD.Id);
            // The auto-zoom button is created right of another view; the handlers registered just
            // below move buttons when it shows or hides.
            autoZoomImage = cadView.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, new System.EventHandler(OnAutoZoomClick), ResourceIds.GetInt(156907));
            cadView.OnClose += new EventHandler(OnCloseClick);
			cadView.OnRegenDrawing += new EventHandler(OnDrawRequested);
			cadView.OnCountTopoPoints += new EventOnCountTopoPoints(OnCountTopoPoints);
			cadView.OnGetLinetype   += new EventOnGetLinetype(GetLinetype);
         	cadView.OnAutoZoomButtonVisible += new EventOnGeneric(SetButtonMarginDp);
         	cadView.OnAutoZoomButtonInvisible += new EventOnGeneric(ResetButtonMargin);
            // On phones the CAD view starts with a visibility from the resource table instead of
            // the layout's value.
            if (!Utils.IsTablet(this))
            {
                cadView.Visibility = (ViewStates)ResourceIds.GetInt(156911);
            }
			// Applies CAD parameters before the zoom decision below, which only runs if the view
			// is currently visible.
			SetCADParameters();
			if (cadView.Visibility == ViewStates.Visible)
			{
				// A saved view whose X1 equals X2 has no width to restore, so the drawing is
				// zoomed to its full extent instead.
				if (session.ProjectFile.CurrentView.X1 == session.ProjectFile.CurrentView.X2)
				{
					cadView.ZoomAll(ResourceIds.GetInt(156915) != 0);
				}
				else
				{
					cadView.SetCurrentView(session.ProjectFile.CurrentView, ResourceIds.GetInt(156919) != 0, ResourceIds.GetInt(156923) != 0);
				}
			}

			mapView = FindViewById<OsmMapViewer>(ResourceIds.GetInt(156927));
			// Map events route back here: return, data loading, WMS layers, map selection, close,
			// extra buttons and zoom-button visibility.
			mapView.OnReturn += new EventHandler(ShowMapFallback);
			mapView.OnLoadData += new EventOnLoadMapData(ConfigureMap);
			mapView.OnLoadWMS += new EventOnLoadWMS(LoadWmsLayers);
            mapView.OnChangeMap += new EventOnChangeMapClick(ShowMapSelector);
            mapView.OnClose += new EventHandler(OnCloseClick);
			mapView.OnAddExternalButton += new MIRITIA.GMaps.EventOnAddExternalButton(AddMapButton);
            mapView.OnZoomButtonVisible += new EventHandler(OnResetClicked);
            mapView.OnZoomButtonInvisible += new EventHandler(OnRefreshClicked);
			mapView.LocatMeButton = ResourceIds.GetInt(156931) != 0;
			mapView.CloseButton = ResourceIds.GetInt(156935) != 0;

            bubbleView = FindViewById<eBubbleView>(ResourceIds.GetInt(156939));

            // Bubble size starts from the shorter screen side, for example 1080 on a 1080×2160
            // screen. It is then capped by both a dp size converted to pixels and that side
            // divided by the resource divisor.
            int _eBubbleViewWidthHeight = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            _eBubbleViewWidthHeight = System.Math.Min(Graphics.DPToPixel(this, ResourceIds.GetInt(156943)), _eBubbleViewWidthHeight / ResourceIds.GetInt(156947));
            RelativeLayout.LayoutParams lp1 = new RelativeLayout.LayoutParams(_eBubbleViewWidthHeight, _eBubbleViewWidthHeight);
            // Placement rules for the bubble differ by tablet or phone and by orientation; the
            // same right margin is applied in every case.
            if (Utils.IsTablet(this))
            {
                if (Utils.IsLandscape(this))
                {
                    lp1.AddRule((LayoutRules)ResourceIds.GetInt(156951), ResourceIds.GetInt(156955));
                    lp1.AddRule((LayoutRules)ResourceIds.GetInt(156959), ResourceIds.GetInt(156963));
                }
                else
                {
                    lp1.AddRule((LayoutRules)ResourceIds.GetInt(156967));
                    lp1.AddRule((LayoutRules)ResourceIds.GetInt(156971), ResourceIds.GetInt(156975));
                }
            }
            else
            {
                lp1.AddRule((LayoutRules)ResourceIds.GetInt(156979), ResourceIds.GetInt(156983));
                if (Utils.IsLandscape(this))
                {
                    lp1.AddRule((LayoutRules)ResourceIds.GetInt(156987), ResourceIds.GetInt(156991));
                }
                else
                {
                    lp1.AddRule((LayoutRules)ResourceIds.GetInt(156995));
                }
            }
            lp1.RightMargin = Graphics.DPToPixel(this, ResourceIds.GetInt(156999));
            bubbleView.LayoutParameters = lp1;
            bubbleView.Tolerance = session.SurveySettings2.EBubbleMaxErr;
            bubbleView.DisplayNorth = session.SurveySettings2.CheckEBubblePlusCompass;
            // Bubble visibility depends on the survey settings and on whether the receiver reports
            // tilt sensing on board.
            bubbleView.Visibility = session.SurveySettings2.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
            bubbleView.Click += new EventHandler(SetupBubbleClick);

            sensorManager = (SensorManager)GetSystemService(StringTable.GetString2(953));
            // GetDefaultSensor returns null when the device lacks that sensor type.
            accelerometer = sensorManager.GetDefaultSensor((SensorType)ResourceIds.GetInt(157003));
            magnetometer = sensorManager.GetDefaultSensor((SensorType)ResourceIds.GetInt(157007));
            // Without a magnetometer, the bubble position falls back to accelerometer-only mode.
            gpsReceiver.GPSData.BubblePosition.UseOnlyAccelerometer = magnetometer == null;

            // On phones the info block and button row get layout parameters in code. The button
            // row's width is the screen width divided by a resource value.
            if (!(Utils.IsTablet(this)))
            {
                RelativeLayout _LayInfo = FindViewById<RelativeLayout>(ResourceIds.GetInt(157011));
                lp = new RelativeLayout.LayoutParams(ResourceIds.GetInt(157015), ResourceIds.GetInt(157019));
                lp.AddRule((LayoutRules)ResourceIds.GetInt(157023), ResourceIds.GetInt(157027));
                lp.AddRule((LayoutRules)ResourceIds.GetInt(157031), ResourceIds.GetInt(157035));
                if (Utils.IsLandscape(this))
                {
                    lp.AddRule((LayoutRules)ResourceIds.GetInt(157039), ResourceIds.GetInt(157043));
                }
                _LayInfo.LayoutParameters = lp;

                LinearLayout _LayButtons = FindViewById<LinearLayout>(ResourceIds.GetInt(157047));
                lp = new RelativeLayout.LayoutParams(Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(157051), ResourceIds.GetInt(157055));
                lp.AddRule((LayoutRules)ResourceIds.GetInt(157059));
                _LayButtons.LayoutParameters = lp;
            }

            stakeoutPanel = FindViewById<StakeoutPanel>(ResourceIds.GetInt(157063));
            stakeoutPanel.StakeoutMode = (StakeoutPanelMode)ResourceIds.GetInt(157067);
            stakeoutPanel.Tolerance = session.SurveySettings2.DistanceTolerance;

            // CompassLimit is used only when it lies inside the range bounded by two resource
            // values. Values below or above that range both get the same fallback limit.
            if (session.SurveySettings2.CompassLimit >= ResourceIds.GetSingle(157071))
            {
                if (session.SurveySettings2.CompassLimit <= ResourceIds.GetSingle(157075))
                {
                    stakeoutPanel.ExternalLimit = session.SurveySettings2.CompassLimit;
                }
                else
                {
                    stakeoutPanel.ExternalLimit = ResourceIds.GetDouble(157079);
                }
            }
            else
            {
                stakeoutPanel.ExternalLimit = ResourceIds.GetDouble(157079);
            }
            stakeoutPanel.SetLabelStyle(this, ResourceIds.GetInt(157087));
            // Runs after the stakeout panel has its mode, tolerance and limit, so the reference
            // direction is applied to a configured panel.
            UpdateReferenceDirection();

            eastArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(157091));
            // The east and north arrows both use the horizontal distance tolerance.
            eastArrow.Tolerance = session.SurveySettings2.DistanceTolerance;
            eastArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(157095));
            eastArrow.SetLabelStyle(this, ResourceIds.GetInt(157099));

            northArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(157103));
            northArrow.Tolerance = session.SurveySettings2.DistanceTolerance;
            northArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(157107));
            northArrow.SetLabelStyle(this, ResourceIds.GetInt(157111));

            azimuthArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(157115));
            // This arrow instead uses the elevation tolerance and the reference-surface flag; the
            // surface itself is then loaded from the settings.
            azimuthArrow.Tolerance = session.SurveySettings2.ElevTolerance;
            azimuthArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(157119));
            azimuthArrow.SetLabelStyle(this, ResourceIds.GetInt(157123));
            azimuthArrow.ElevationFromSurface = session.SurveySettings2.IsReferenceSurface;
            session.SurveySettings2.LoadReferenceSurface();
            firstToolButton = FindViewById<ImageButton>(ResourceIds.GetInt(157127));
            firstToolButton.Click += new EventHandler(ToggleVocalInfo);
            // Each image button below has its icon refreshed right after wiring, so it shows the
            // current state before any click.
            UpdateVocalIcon();

            centerImageButton = FindViewById<ImageButton>(ResourceIds.GetInt(157131));
            centerImageButton.Click += new EventHandler(ShowReferenceChoice);
            UpdateReferenceIcons();

            panelToggleButton = FindViewById<ImageButton>(ResourceIds.GetInt(157135));
            panelToggleButton.Click += new EventHandler(LayoutViews);
            UpdateToggleIcon();

            RelativeLayout _nextPointLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(157139));
            // The topo point panel is always constructed but only added to the layout when a
            // pending topo point exists.
            topoPointPanel = new PanelTopoPointInput(this);
            if (selectedTopoPoint != null)
            {
                int withScreen = Resources.DisplayMetrics.WidthPixels;

                if (Utils.IsLandscape(this))
                {
                    // Panel width is the screen width divided by an orientation-specific divisor,
                    // truncated to whole pixels by the int cast.
                    lp1 = new RelativeLayout.LayoutParams((int)(withScreen / ResourceIds.GetDouble(157143)), ResourceIds.GetInt(157151));
                }
                else
                {
                    lp1 = new RelativeLayout.LayoutParams((int)(withScreen / ResourceIds.GetDouble(157155)), ResourceIds.GetInt(157163));
                }

                lp1.AddRule((LayoutRules)ResourceIds.GetInt(157167));
                lp1.AddRule((LayoutRules)ResourceIds.GetInt(157171));

                topoPointPanel.EditComponent.SetTextAppearance(this, ResourceIds.GetInt(157175));
                topoPointPanel.LayoutParameters = lp1;
                topoPointPanel.Id = ResourceIds.GetInt(157179);
                topoPointPanel.PointSelected = selectedTopoPoint;
                topoPointPanel.Caption_Visibility = (ViewStates)ResourceIds.GetInt(157183);
                topoPointPanel.OnSelectedPoint += new EventHandler(OnPointSelectedChanged);
                topoPointPanel.SelectDatumPoints = ResourceIds.GetInt(157187) != 0;
         
                // Restores the selection mode read from the Intent so the panel resumes where the
                // caller left off.
                topoPointPanel.LastSelection = lastSelection;
                topoPointPanel.SetPadding(Graphics.DPToPixel(this, ResourceIds.GetInt(157191)), Graphics.DPToPixel(this, ResourceIds.GetInt(157195)), Graphics.DPToPixel(this, ResourceIds.GetInt(157199)), Graphics.DPToPixel(this, ResourceIds.GetInt(157203)));
                _nextPointLayout.AddView(topoPointPanel);
            }
            else
            {

                // Without a pending topo point, a text view shows the target instead of the point
                // input panel.
                infoText = new TextView(this);
                infoText.SetTextAppearance(this, ResourceIds.GetInt(157207));
                lp1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(157211), ResourceIds.GetInt(157215));
                lp1.AddRule((LayoutRules)ResourceIds.GetInt(157219));
                lp1.AddRule((LayoutRules)ResourceIds.GetInt(157223));
                infoText.LayoutParameters = lp1;
                if (!convertToGrid)
                {
                    // Shows the formatted target coordinates; in grid mode the text starts empty.
                    infoText.Text = session.DocumentSettings.FormatCoordinates(targetPoint);
                }
                else
                {
                    infoText.Text = "";
                }
                _nextPointLayout.AddView(infoText);
            }


            actionButton = FindViewById<Button>(ResourceIds.GetInt(157227));
            actionButton.Click += new EventHandler(OnAntennaHeightClick);
            // Shows the current antenna height on the button right after its click handler is
            // attached.
            UpdateAntennaHeightText();

			progressBar = FindViewById<ProgressBar>(ResourceIds.GetInt(157231));
			// Stores the position update and hide delegates in fields so later code can reuse the
			// same instances.
			positionCallback = new PositionCallback(UpdatePosition);
			hidePosition = new HidePositionHandler(HideCurrentPositionView);
			isAutoAdvance = ResourceIds.GetInt(157235) != 0;
			isSoundEnabled = ResourceIds.GetInt(157239) != 0;

            // Checks the localization only after all views exist, since its result may need to be
            // shown on them.
            CheckLocalization();
        
            refreshTimer = new System.Timers.Timer();
            // The timer's interval is the GPS update frequency divided by a resource divisor; it
            // is created and wired here but not started.
            refreshTimer.Interval = gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / ResourceIds.GetInt(157243);
            refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnRefreshTimerElapsed);

			// The button manager's root is built from the external storage path, the cloud client
			// id, the app folder and the data folder, joined by the same separator string.
			String rootPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + StringTable.GetString2(966) +
							  CommandLineInvoker.CloudClientId + StringTable.GetString2(966) +
							  CommandLineInvoker.AppFolder + StringTable.GetString2(966) +
							  CommandLineInvoker.DataFolder + StringTable.GetString2(966);
			XDoButtonManager.Init(rootPath);
        }
		#endregion
	}
}
