/*
 * Builds the echo-sounder survey screen when the activity is created. It first restores its state
 * fields from ResourceIds lookups and the open project document. It then sets the shared GPS
 * receiver's quality filter from the project's survey settings. Next it inflates the layout and
 * looks up the GPS panels, level bubble, CAD view, map viewer, bottom bar and stakeout panel,
 * wiring their events to handlers in the other parts of this partial class. It finishes by working
 * out DirectionScale from the localization mode and station orientation. SetContentView has to run
 * before any FindViewById call, and project has to be assigned before the point and the survey
 * settings are read.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Javax.Microedition.Khronos.Egl;
using Math = System.Math;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using GPSPosition = MIRITIA.Core.GPSPosition;
using XPADImpExp;
using Surveying;
using Button = Android.Widget.Button;
using View = Android.Views.View;

namespace XPAD.Survey
{
	public partial class ESounderSurvey : BaseActivity, ToolBar.IOnBarListener
	{
		protected override void OnCreate(Bundle bundle)
		{
			// The base activity has to be initialised before the messages, the layout or the
			// toolbars are touched further down.
			base.OnCreate(bundle);
			// messages is the localized string table; later captions and titles index into it.
			messages = LanguageManager.LoadStrings(ResourceIds.GetInt(339769));
			// The project is the shared document owned by the main activity, not a copy, so
			// settings read from it further down reflect its current state.
			project = MainActivity.AppActivity.Document;
			IsOfflineMode = ResourceIds.GetInt(339773) != 0;
			IsClosing = ResourceIds.GetInt(339777) != 0;
			isMeasuring = ResourceIds.GetInt(339781) != 0;
			surveyMode = GPSSurveyMode.Istant;
			askCreateLocalSystem = ResourceIds.GetInt(339789) != 0;
			mapRevision = ResourceIds.GetInt(339793);
			pointsSinceSave = ResourceIds.GetInt(339797);
			sounderDepth = ResourceIds.GetDouble(339801);
			InitialName = "";
			lastSounderState = ResourceIds.GetInt(339809) != 0;
			// overwrite currentldata layer
			currentPoint = new TTopoPoint();
			// The new point takes its layer from the CAD configuration and its code from the last
			// point stored in the document settings.
			currentPoint.LayerIndex = project.CadConfig.LayerPoints;
			currentPoint.PointCode = project.DocumentSettings.LastPoint.PointCode;
			currentPoint.PointName = project.NextPointName();
			// ----------------------------
			surfaceName = "";
			drawContour = ResourceIds.GetInt(339813) != 0;
			contourStep = ResourceIds.GetSingle(339817);
			contourColor = (short)ResourceIds.GetInt(339821);
			lastBaseName = "";
			lastBasePosition = new GPSPosition();
			lastBaseId = (uint)ResourceIds.GetInt(339825);
			lastBaseAntennaHeight = ResourceIds.GetSingle(339829);
			IsReversed = ResourceIds.GetInt(339833) != 0;
			LockOrientation();
			useLargeIcons = MIRITIA.Core.Utils.IsLandscape(this);
			// The GPS receiver is shared with the main activity, so the quality filter and antenna
			// height set below change that receiver's GPSData for every user of it.
			gpsReceiver = MainActivity.AppActivity.Gps;
			// setup gps filter
			gpsReceiver.GPSData.SetControlQuality(
					project.SurveyConfig.CheckRMS, project.SurveyConfig.HRMSMax, project.SurveyConfig.VRMSMax,
					project.SurveyConfig.CheckDOP, project.SurveyConfig.DOPMax,
					project.SurveyConfig.CheckSatellites, (int)project.SurveyConfig.SatellitesMin,
					project.SurveyConfig.CheckEBubble, project.SurveyConfig.SensorsMode,
					project.SurveyConfig.EBubbleMaxErr, project.SurveyConfig.CheckFixedPosition
			);
			// clone antenna height
			gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;
			//eBubble surface orientation
			gpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
			// use compass for bubble centering
			gpsReceiver.UseCompass = project.SurveyConfig.CheckEBubblePlusCompass;
			// Works out the epoch count for the progress value from the survey configuration and
			// the receiver's update frequency.
			progress = project.SurveyConfig.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);
			esounderInstrument = MainActivity.AppActivity.ESounder;

			// The survey layout has to be inflated here, because every FindViewById below returns
			// views from it.
			SetContentView(Resource.Layout.survey_escounder);
			gpsPanel = FindViewById<GPS.GPSPanel>(Resource.Id.GPSPanel1);
			gpsPanel.SetGPSData(gpsReceiver.GPSData);
			gpsPanel.Click += OpenGpsStatus;
			// Only on non-tablet devices with large icons does the GPS panel get a fixed width
			// instead of its layout default.
			if (useLargeIcons && !MIRITIA.Core.Utils.IsTablet(this))
			{
				// The width is given in density-independent units, so 190 at a density of 2.0
				// gives 380 pixels.
				RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams(
						(int)(190 * Resources.DisplayMetrics.Density),
						RelativeLayout.LayoutParams.WrapContent);
				p.AddRule(LayoutRules.AlignParentTop);
				p.AddRule(LayoutRules.CenterHorizontal);
				p.AddRule(LayoutRules.Below);
				gpsPanel.LayoutParameters = p;
			}

			LinearLayout gpsPanelCoords_wrapper = FindViewById<LinearLayout>(Resource.Id.gpsPanelCoords_wrapper);

			// Phones that aren't high resolution get an explicit 130-wide coordinates wrapper
			// under the GPS panel; other devices keep the layout from the resource file.
			if (!MIRITIA.Core.Utils.IsTablet(this))
			{
				if (!MIRITIA.Core.Utils.IsHighResolution(Resources.DisplayMetrics))
				{
					RelativeLayout.LayoutParams pCoordsWrapper;
					if (useLargeIcons)
					{
						pCoordsWrapper = new RelativeLayout.LayoutParams(
								(int)(130 * Resources.DisplayMetrics.Density),
								RelativeLayout.LayoutParams.WrapContent);
						pCoordsWrapper.AddRule(LayoutRules.Below, Resource.Id.gpsPanel1);
						pCoordsWrapper.AddRule(LayoutRules.AlignEnd, Resource.Id.gpsPanel1);
						pCoordsWrapper.AddRule(LayoutRules.AlignBottom);
					}
					else
					{
						pCoordsWrapper = new RelativeLayout.LayoutParams(130, RelativeLayout.LayoutParams.WrapContent);
						pCoordsWrapper.AddRule(LayoutRules.Below, Resource.Id.gpsPanel1);
					}
					gpsPanelCoords_wrapper.LayoutParameters = pCoordsWrapper;
				}
			}

			// The coordinates panel reads the same GPSData object as the GPS panel, so both show
			// the same fix.
			GpsPanelCoords = FindViewById<GPS.GPSPanelCoords>(Resource.Id.GPSPanelCoords1);
			GpsPanelCoords.SetGPSData(gpsReceiver.GPSData);
			GpsPanelCoords.ShowLatLong = project.SurveyConfig.ShowGPSLatLong;
			progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBarGPSMin);
			bubbleView = FindViewById<eBubbleView>(Resource.Id.eBubbleView1);
			// The bubble is square and at most half the shorter screen side, capped at 130 dp. For
			// example, if 130 dp converts to 390 px, a 1080x1920 screen gives min(390, 540) = 390.
			int eBubbleSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
			eBubbleSize = Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 130), eBubbleSize / 2);
			RelativeLayout.LayoutParams pe = new RelativeLayout.LayoutParams(eBubbleSize, eBubbleSize);
			pe.AddRule(LayoutRules.AlignParentStart, Resource.Id.gpsPanelCoords_wrapper);
			// With large icons the bubble is centred vertically against the coordinates wrapper;
			// otherwise it is aligned to the end.
			if (useLargeIcons)
			{
				pe.AddRule(LayoutRules.CenterVertical, Resource.Id.gpsPanelCoords_wrapper);
			}
			else
				pe.AddRule(LayoutRules.AlignEnd);
			pe.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 20);
			bubbleView.LayoutParameters = pe;
			// The bubble's tolerance is the same EBubbleMaxErr value passed to the GPS quality
			// filter above, so what the bubble shows and what the filter checks agree.
			bubbleView.Tolerance = project.SurveyConfig.EBubbleMaxErr;
			bubbleView.DisplayNorth = (project.SurveyConfig.CheckEBubblePlusCompass);
			// Visibility comes from the survey configuration and depends on whether the receiver
			// reports on-board tilt.
			bubbleView.Visibility = project.SurveyConfig.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
			cadView = FindViewById<MIRITIA.Cad.XCAD>(Resource.Id.surveyxcad);
			cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
			cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
			cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
			cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			// The extra map button on the CAD view calls OnShowZoomButtons; the event hookups
			// below send CAD callbacks to handlers elsewhere in this class.
			ImageView ImgBtn = cadView.AddExternalButton(Resource.Drawable.ic_showmap, new EventHandler(OnShowZoomButtons));
			cadView.OnClose += this.OnFinishClicked;
			cadView.OnRegenDrawing += this.OnCadLoaded;
			cadView.OnAfterRegenDrawing += this.OnNoOpClick;
			cadView.OnCountTopoPoints += new MIRITIA.Cad.EventOnCountTopoPoints(this.GetViewIndex);
			cadView.OnGetLinetype += new MIRITIA.Cad.EventOnGetLinetype(this.TryGetLineData);
			cadView.OnDoubleTap += new MIRITIA.Cad.EventOnGeneric(this.OpenCadActivity);
			cadView.OnClick += new MIRITIA.Cad.EventOnClick(this.SelectEntityAt);
			cadView.OnAutoZoomButtonVisible += new MIRITIA.Cad.EventOnGeneric(this.SetBubbleRightMargin);
			cadView.OnAutoZoomButtonInvisible += new MIRITIA.Cad.EventOnGeneric(this.ResetBubbleRightMargin);
			// CAD parameters are applied before the view is chosen, so the zoom below works on a
			// configured drawing.
			SetCADParameters();
			// Equal X1 and X2 mean the stored view has no width, so the drawing zooms to its full
			// extent; otherwise the saved view is restored.
			if (project.CadConfig.CurrentView.X1 == project.CadConfig.CurrentView.X2)
				cadView.ZoomAll(true);
			else
				cadView.SetCurrentView(project.CadConfig.CurrentView, false, true);
			MainContentLayout = FindViewById<LinearLayout>(Resource.Id.mapWrapper);
			chartLayout = FindViewById<LinearLayout>(Resource.Id.coord_input_wrapper);
			// The chart is set up in chartLayout, which has to be fetched first.
			InitializeChart();
			profileInfo = FindViewById<ESounderProfileInfo>(Resource.Id.ESounderProfileInfo1);
			// The profile info panel starts hidden.
			profileInfo.Visibility = ViewStates.Gone;
			MapViewer = FindViewById<MIRITIA.GMaps.OsmMapViewer>(Resource.Id.OsmMapView1);
			MapViewer.OnReturn += new EventHandler(SwitchToSounderView);
			MapViewer.OnLoadData += new MIRITIA.GMaps.EventOnLoadMapData(this.UpdateMapMode);
			MapViewer.OnLoadWMS += new MIRITIA.GMaps.EventOnLoadWMS(this.LoadWmsLayers);
			MapViewer.OnRegenDrawing += new MIRITIA.GMaps.EventOnRegenMap(this.RegenerateMap);
			MapViewer.OnChangeMap += new MIRITIA.GMaps.EventOnChangeMapClick(this.ShowMapSelector);
			MapViewer.OnClose += this.OnFinishClicked;
			MapViewer.OnZoomButtonVisible += new EventHandler(this.OnRightButtonClick);
			MapViewer.OnZoomButtonInvisible += new EventHandler(this.OnLeftButtonClick);
			// Both map buttons are switched on or off from ResourceIds values, not from the
			// project settings.
			MapViewer.LocatMeButton = ResourceIds.GetInt(340005) != 0;
			MapViewer.CloseButton = ResourceIds.GetInt(340009) != 0;
			// tablet: show topo panel
			if (MIRITIA.Core.Utils.IsTablet(this) || MIRITIA.Core.Utils.IsHighResolution(this.Resources.DisplayMetrics))
			{
				MainContentLayout.Visibility = ViewStates.Visible;
			}
			else
			{
				// On small screens the topo panel is hidden, and the CAD view and map viewer are
				// each stretched to fill the space between ToolBar and BottomBar. With large icons
				// they also sit between the coordinate wrapper and the control panel.
				MainContentLayout.Visibility = ViewStates.Gone;
				cadView.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
				((RelativeLayout.LayoutParams)cadView.LayoutParameters).AddRule(LayoutRules.AlignParentTop, Resource.Id.ToolBar);
				((RelativeLayout.LayoutParams)cadView.LayoutParameters).AddRule(LayoutRules.AlignParentBottom, Resource.Id.BottomBar);

				if (useLargeIcons)
				{
					((RelativeLayout.LayoutParams)cadView.LayoutParameters).AddRule(LayoutRules.RightOf, Resource.Id.coord_input_wrapper);
					((RelativeLayout.LayoutParams)cadView.LayoutParameters).AddRule(LayoutRules.LeftOf, Resource.Id.controlpanel_wrapper);
				}

				MapViewer.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
				((RelativeLayout.LayoutParams)MapViewer.LayoutParameters).AddRule(LayoutRules.AlignParentTop, Resource.Id.ToolBar);
				((RelativeLayout.LayoutParams)MapViewer.LayoutParameters).AddRule(LayoutRules.AlignParentBottom, Resource.Id.BottomBar);

				if (useLargeIcons)
				{
					((RelativeLayout.LayoutParams)MapViewer.LayoutParameters).AddRule(LayoutRules.RightOf, Resource.Id.coord_input_wrapper);
					((RelativeLayout.LayoutParams)MapViewer.LayoutParameters).AddRule(LayoutRules.LeftOf, Resource.Id.controlpanel_wrapper);
				}

				MainContentLayout.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
				((RelativeLayout.LayoutParams)MainContentLayout.LayoutParameters).AddRule(LayoutRules.Below, Resource.Id.mapWrapper);
				((RelativeLayout.LayoutParams)MainContentLayout.LayoutParameters).AddRule(LayoutRules.Below, Resource.Id.gpsPanelCoords_wrapper);

				if (useLargeIcons)
				{
					((RelativeLayout.LayoutParams)MainContentLayout.LayoutParameters).AddRule(LayoutRules.AlignParentTop);
					((RelativeLayout.LayoutParams)MainContentLayout.LayoutParameters).AddRule(LayoutRules.AlignParentBottom);
				}

				// A zero width with weight 1 makes the chart take all the free horizontal space in
				// its linear parent.
				LinearLayout.LayoutParams controlPanelLayout = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent);
				controlPanelLayout.Weight = (float)1.0;
				chartLayout.LayoutParameters = controlPanelLayout;
			}
			// mostro codici
			NameInput = FindViewById<MIRITIA.Components.UI.PanelTextButtonInput>(Resource.Id.pinputcode);
			NameInput.Caption = messages[ResourceIds.GetInt(340157)];
			NameInput.EditComponent.SetUpperCaseEdit();
			// The name edit is seeded with the project's next point name, the same call used for
			// currentPoint above.
			NameInput.EditComponent.Text = project.NextPointName();
			NameInput.EditComponent.OnEditButtonClick += new EventHandler(OpenSessions);
			// mostro codici dalla lista
			SurveyCodeEdit = FindViewById<PanelCodesInput>(Resource.Id.pcodes);
			// The code list input starts hidden, and the point button is reused to set the antenna
			// height.
			SurveyCodeEdit.Visibility = ViewStates.Gone;
			AntennaHeightButton = FindViewById<Android.Widget.Button>(Resource.Id.pbAddPoint);
			AntennaHeightButton.Click += new EventHandler(OnAntennaHeightClick);
			// show separator and Image Button
			sep = FindViewById<Separator>(Resource.Id.sepAddButton);
			ViewToggleButton = FindViewById<ImageButton>(Resource.Id.ImageButtonAddPoint);

			// The separator and view toggle button are shown only on phones that aren't high
			// resolution, which matches the case where the topo panel was hidden above.
			if (MIRITIA.Core.Utils.IsTablet(this) || MIRITIA.Core.Utils.IsHighResolution(this.Resources.DisplayMetrics))
			{
				sep.Visibility = ViewStates.Gone;
				ViewToggleButton.Visibility = ViewStates.Gone;
			}
			else
			{
				sep.Visibility = ViewStates.Visible;
				ViewToggleButton.Visibility = ViewStates.Visible;
				ViewToggleButton.SetImageResource(Resource.Drawable.ic_store);
			}

			// The tag holds a ResourceIds value that OnViewToggleClick can read back.
			ViewToggleButton.Tag = ResourceIds.GetInt(340201);
			ViewToggleButton.Click += new EventHandler(OnViewToggleClick);
			// Runs after the button lookup above, so the antenna height display has its button
			// available.
			ShowAntennaHeight();
			// bottonbar
			AppBar.Title = messages[ResourceIds.GetInt(340205)];
			gpsBatteryButton = AppBar.AddNotifyButton(ResourceIds.GetInt(340209), ResourceIds.GetInt(340213), ToolBar.SeparatorType.None, ResourceIds.GetInt(340221));
			gpsBatteryButton.Click += new EventHandler(OpenGpsBattery);
			BottomBar.AddButton(BottomBarButton.Back, ResourceIds.GetInt(340229));
			BottomBar.AddButton(BottomBarButton.Next, messages[ResourceIds.GetInt(340237)], ViewStates.Visible, ResourceIds.GetInt(340245));
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(340249), messages[ResourceIds.GetInt(340253)], ViewStates.Visible, ResourceIds.GetInt(340261));
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(340265), messages[ResourceIds.GetInt(340269)], ViewStates.Visible, ResourceIds.GetInt(340277));
			// Registering this activity as the bar listener sends taps on the four bottom bar
			// buttons added above to its ToolBar.IOnBarListener methods.
			BottomBar.RegisterBarListener(this);
			depthButton = FindViewById<Button>(ResourceIds.GetInt(340281));
			// Large and normal icon modes use different compound drawables for the depth button;
			// its text starts as a placeholder string until a depth is shown.
			if (useLargeIcons)
				depthButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(340285), ResourceIds.GetInt(340289), ResourceIds.GetInt(340293), ResourceIds.GetInt(340297));
			else
				depthButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(340301), ResourceIds.GetInt(340305), ResourceIds.GetInt(340309), ResourceIds.GetInt(340313));
			depthButton.Text = StringTable.GetString2(6750);
			// These delegates wrap UpdateCurrentPosition and ClearCurrentPosition so other parts
			// of the class can invoke them.
			gpsPositionHandler = new GpsPositionHandler(UpdateCurrentPosition);
			ViewToggled = new ResetHandler(ClearCurrentPosition);
			pollTicks = ResourceIds.GetInt(340317);
			UpdateLocalizationState();
			// The poll timer is created and given its interval and handler here, but this method
			// does not start it.
			PollTimer = new Timer();
			// The interval is a tenth of the receiver's update frequency value, so polling runs
			// ten times per GPS update period.
			PollTimer.Interval = (gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / 10);
			PollTimer.Elapsed += new ElapsedEventHandler(OnPollTimerElapsed);
			HasStationData = ResourceIds.GetInt(340325) != 0;
			// No converter exists yet, and the last point, height and offset start from empty
			// values.
			Converter = null;
			IsInRange = ResourceIds.GetInt(340329) != 0;
			LastPoint = new XYZPoint();
			LastHeight = new XDouble();
			LastOffset = ResourceIds.GetDouble(340333);
			StakeoutView = FindViewById<StakeoutPanel>(Resource.Id.StakeoutPanel1);
			StakeoutView.StakeoutMode = MIRITIA.Components.UI.StakeoutPanelMode.ESounderRoute;
			StakeoutView.ReferenceDirection = MIRITIA.Components.UI.StakeoutReference.North;
			// The stakeout panel uses the route mode, measures against north and uses the
			// project's distance tolerance. It stays hidden until later code shows it.
			StakeoutView.ExternalLimit = 250000;
			StakeoutView.Tolerance = project.SurveyConfig.DistanceTolerance;
			StakeoutView.SetLabelStyle(this, Resource.Drawable.XDistanceInverted);
			StakeoutView.LabelLeft.Visibility = ViewStates.Visible;
			StakeoutView.LabelLeft.Gravity = GravityFlags.Center;
			StakeoutView.LabelRight.Visibility = ViewStates.Visible;
			StakeoutView.Visibility = ViewStates.Gone;
			// With no localization (None) the scale factor is only used when its magnitude exceeds 0.000005, so
			// Math.Sign never sees zero here. Math.Abs(Math.Sign(x)) is always 1 for a nonzero
			// factor; only a reversed station orientation lets the factor's sign through. For
			// example, a factor of -0.9996 gives 1 for Normal orientation and -1 otherwise.
			if ((project.GpsStore.SurveyMode == XPAD.CoordSystems.LocalizationHorizMode.None) && (Math.Abs(project.GpsStore.Project.ScaleFactor) > 0.000005))
			{
				if (project.GpsStore.Station.GetCoordsOrientation() == CoordinatesOrientation.North)
					DirectionScale = Math.Abs(Math.Sign(project.GpsStore.Project.ScaleFactor));
				else
					DirectionScale = Math.Sign(project.GpsStore.Project.ScaleFactor);
			}
			else
			{
				// SinglePoint and CoordinateSystem pin the sign to -1. A Normal orientation still ends up at
				// 1, because Math.Abs(Math.Sign(-1)) is 1, and any other orientation gets -1.
				// Every remaining mode uses 1.
				if ((project.GpsStore.SurveyMode == XPAD.CoordSystems.LocalizationHorizMode.SinglePoint) || (project.GpsStore.SurveyMode == XPAD.CoordSystems.LocalizationHorizMode.CoordinateSystem))
				{
					if (project.GpsStore.Station.GetCoordsOrientation() == CoordinatesOrientation.North)
						DirectionScale = Math.Abs(Math.Sign(-1));
					else
						DirectionScale = Math.Sign(-1);
				}
				else
					DirectionScale = 1;
			}
			// bottoni speciali
			directionView = FindViewById<Button>(Resource.Id.xdobspezzata);
			speedView = FindViewById<Button>(Resource.Id.xdobsingle);
			directionView.Text = StringTable.GetString2(6750);
			speedView.Text = StringTable.GetString2(6750);
			// lastsolutionwasdmgps starts as null, so no earlier solution type is recorded when
			// the screen opens.
			lastsolutionwasdmgps = null;
			ReferenceAzimuth = ResourceIds.GetDouble(340421);
			CurrentMethod = ESounderMethod.None;
			// The tolerance comes from the launching intent's extra; when the extra is missing,
			// the ResourceIds value is used as the default.
			Tolerance = Intent.GetDoubleExtra(StringTable.GetString2(12493), ResourceIds.GetDouble(340433));
		}
	}
}
