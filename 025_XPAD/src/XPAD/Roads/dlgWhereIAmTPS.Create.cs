/*
 * Sets up the road "where am I" screen for a total station when the activity is created. It resets
 * the drawing flags and saved values, then reads the intent extras. It binds the TPS, measure-data
 * and coordinate panels to the shared instrument and document, and wires the CAD view and OSM map
 * viewer to handlers in this class. It builds the app and bottom bars, sizes the e-bubble and gets
 * the motion sensors. It then creates a 200 ms poll timer, which is not started here, looks up the
 * alignment axis and binds the labels and buttons. SetContentView must run before every
 * FindViewById call, so most of the order below is fixed by that.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using MIRITIA.Core;
using XPAD.TPS;
using MIRITIA.Components.UI;
using System.Timers;
using Android.Provider;
using Android.Locations;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{
	public partial class dlgWhereIAmTPS : BaseActivity, IOnBarListener, Android.Hardware.ISensorEventListener
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            LockOrientation();

			// The labels are loaded first because the title, the option caption and the bar button
			// captions below are all indexed out of choiceLabels by Strs values.
			choiceLabels = MIRITIA.LanguageManager.LoadStrings(Resource.Raw.roads_wkatps);
            destroyFlag = false;

            appSession = MainActivity.AppActivity.Document;
            lastPosition = new XYZPoint();

            // Only the map starts flagged for regeneration; the CAD and GL flags start cleared.
            cadNeedsRegen = false;
            glNeedsRegen = false;
            mapNeedsRegen = true;
            DesignElevation = new MIRITIA.Core.XDouble();
            lastPosition = new XYZPoint();
            FirstSavedDouble = 100;
                        
            SecondSavedDouble = 0;
            SavedXDouble = new XDouble();
            drawnHorizAngle = new XDouble();
            drawnVertAngle = new XDouble();
			
			// calibrateOnReturn follows the "bFollowMe" extra and is false when the extra is
			// absent.
			if (Intent.GetBooleanExtra("bFollowMe", false))
			{
				calibrateOnReturn = true;
			}
			else
			{
                calibrateOnReturn = false;
			}

			tpsInstrument = MainActivity.AppActivity.TpsInstrument;

			// Every FindViewById below depends on this layout; called before it, they would return
			// null.
			SetContentView(Resource.Layout.WhereIAmTPSRoads);

			tpsPanel = FindViewById<XPAD.TPS.TPSPanel>(Resource.Id.tpsPanel);
			// The panel is bound to the shared instrument and document before its measure mode is
			// set or its click handlers are attached.
			tpsPanel.SetTPS(this, tpsInstrument, appSession);

			tpsPanel.SetMeasureMode("", 'C');

            tpsPanel.OnTPSSetupClick += new EventHandler(OnChangeStation);
            tpsPanel.OnTPSSettingsClick += new EventHandler(OpenInstrumentSetup);
            tpsPanel.OnEDMClick += new EventHandler(OnEdmModeClicked);
            tpsPanel.OnEBubbleClick += new EventHandler(OnBubbleClicked);

            // On a landscape phone the width is scaled by density but the height is not: at
            // density 2 the panel is 900 px wide and 400 px high.
            if (Utils.IsLandscape(this) && !Utils.IsTablet(this))
            {
                RelativeLayout.LayoutParams parms = new RelativeLayout.LayoutParams((int)(450 * Resources.DisplayMetrics.Density), 400);
                parms.AddRule(LayoutRules.AlignParentLeft);
                parms.AddRule(LayoutRules.AlignParentBottom);
                parms.AddRule(LayoutRules.RightOf);
                tpsPanel.LayoutParameters = parms;
            }

            UpdateSetupInfo();
            RefreshEdmMode();
            
            measureData = FindViewById<XPAD.TPS.TPSMeasureData>(Resource.Id.tpsMeasureData);
			measureData.SetParentData(this, appSession);

			coordsPanel = FindViewById<XPAD.TPS.TPSPanelCoords>(Resource.Id.tpsPanelCoords);
			coordsPanel.SetTPS(tpsInstrument, appSession);

			cadView = FindViewById<MIRITIA.Cad.XCAD>(Resource.Id.cad);
			cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
			cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

			ImageView buttonSetView = cadView.AddExternalButton(Resource.Drawable.MIRITIA_ZoomAll, new EventHandler(OnMapButtonClick));
			buttonSetView.Id = 1000;
			topoPoints = null;

			cadView.OnClose += new EventHandler(OnCloseClicked);
			cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
			cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

            cadView.OnRegenDrawing += new EventHandler(OnCadRegen);
            cadView.OnCountTopoPoints += new EventOnCountTopoPoints(CountTopoPoints);
            cadView.OnGetLinetype += new EventOnGetLinetype(TryGetLinetypeMetrics);
            cadView.OnAutoZoomButtonVisible += new EventOnGeneric(SetRightMarginDp);
            cadView.OnAutoZoomButtonInvisible += new EventOnGeneric(SetRightMarginPx);
            cadView.OnAfterRegenDrawing += new EventHandler(OnCadAfterRegen);

            // OnGetLinetype now has two handlers, TryGetLinetypeMetrics and TryGetLayerMetrics, and both run
            // in subscription order for each request.
            cadView.OnGetLinetype += new EventOnGetLinetype(TryGetLayerMetrics);

            SetCADParameters();

            // A stored view with X1 equal to X2 has zero width and nothing to restore, so the
            // drawing is zoomed to its full extent instead.
            if (cadView.Visibility == ViewStates.Visible)
            {
                if (appSession.ProjectFile.CurrentView.X1 == appSession.ProjectFile.CurrentView.X2)
                {
                    cadView.ZoomAll(false);
                }
                else
                {
                    cadView.SetCurrentView(appSession.ProjectFile.CurrentView, false, false);
                }
            }

            // The map viewer's OnClose is wired to OnCloseClicked even though its close button is
            // turned off below.
            mapViewer = FindViewById<MIRITIA.GMaps.OsmMapViewer>(Resource.Id.mapViewer);
			mapViewer.OnReturn += new EventHandler(CloseOsmMap);
			mapViewer.OnLoadData += new MIRITIA.GMaps.EventOnLoadMapData(ApplyMapSource);
			mapViewer.OnLoadWMS += new MIRITIA.GMaps.EventOnLoadWMS(LoadWmsLayers);
			mapViewer.OnRegenDrawing += new MIRITIA.GMaps.EventOnRegenMap(ApplyMapState);
			mapViewer.OnChangeMap += new MIRITIA.GMaps.EventOnChangeMapClick(OpenMapSelector);
			mapViewer.OnClose += new EventHandler(OnCloseClicked);
			mapViewer.OnZoomButtonVisible += new EventHandler(OnLayoutChangedDp);
			mapViewer.OnZoomButtonInvisible += new EventHandler(OnLayoutChangedPx);
			mapViewer.LocatMeButton = true;
			mapViewer.CloseButton = false;
            
			AppBar.Title = choiceLabels[(int)Strs.kTitle];

			batteryButton = AppBar.AddNotifyButton(Resource.Drawable.MIRITIA_Notify, Resource.String.MIRITIA_BackDescription, SeparatorType.Before);
			batteryButton.Click += new EventHandler(OnBatteryButtonClick);


			// Strs values cast to BottomBarButton act as button identifiers. The option, map, CAD
			// and roads buttons all start Gone and must be shown elsewhere.
			BottomBar.AddButton((BottomBarButton)Strs.kBackButton, (int)Strs.kBackButtonWeight);
			BottomBar.AddButton((BottomBarButton)Strs.kOptionButton, choiceLabels[(int)Strs.kOptionCaption], ViewStates.Gone);

			BottomBar.AddButtonWithImage(Resource.Drawable.MIRITIA_Map, choiceLabels[(int)Strs.kBtnMap], ViewStates.Gone);
			BottomBar.AddButtonWithImage(Resource.Drawable.MIRITIA_CAD, choiceLabels[(int)Strs.kBtnCAD], ViewStates.Gone);
			BottomBar.AddButtonWithImage(Resource.Drawable.MIRITIA_Roads, choiceLabels[(int)Strs.kBtnRoads], ViewStates.Gone);
			// The activity implements IOnBarListener, so bottom bar clicks come back to this
			// class.
			BottomBar.RegisterBarListener(this);
			sampleCount = Resource.String.MIRITIA_Tool_GoTo;

			m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

			bubbleView = FindViewById<MIRITIA.Components.UI.eBubbleView>(Resource.Id.viewEBubble);
			// The bubble side is the smaller of 200 dp and half the shorter screen side. If 200 dp
			// converts to 600 px on a 1080 x 1920 screen, the side is min(600, 540) = 540 px.
			int minSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
			minSize = Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 200), minSize/2);
			RelativeLayout.LayoutParams bubbleParams = new RelativeLayout.LayoutParams(minSize, minSize);
			bubbleParams.AddRule(LayoutRules.AlignParentRight);
			// In landscape the bubble sits at the top right; in portrait it uses the Above rule
			// instead.
			if (Utils.IsLandscape(this))
			{
				bubbleParams.AddRule(LayoutRules.AlignParentTop);
			}
			else
			{
				bubbleParams.AddRule(LayoutRules.Above);
			}
			bubbleParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 10);
			bubbleView.LayoutParameters = bubbleParams;
			bubbleView.Tolerance = appSession.SurveySettings2.EBubbleMaxErr;
            // Invisible rather than Gone keeps the bubble's space in the layout, so the other
            // views do not shift when it is hidden.
            if (appSession.SurveySettings2.CheckEBubble)
            {
                bubbleView.Visibility = ViewStates.Visible;
            }
            else
            {
                bubbleView.Visibility = ViewStates.Invisible;
            }

            bubbleView.Click += new EventHandler(ShowSensorMenu);

            // GetDefaultSensor returns null on devices without that sensor. Listener registration
            // does not happen in this method.
            sensorManager = (Android.Hardware.SensorManager)GetSystemService(Context.SensorService);
            accelerometer = sensorManager.GetDefaultSensor(Android.Hardware.SensorType.Accelerometer);
            magnetometer = sensorManager.GetDefaultSensor(Android.Hardware.SensorType.MagneticField);
            // Without a magnetic field sensor, the bubble position is told to work from the
            // accelerometer alone.
            m_BubblePos.UseOnlyAccelerometer = (magnetometer == null);

            targetButton = FindViewById<Button>(Resource.Id.btnLesthalSetBack);
            targetButton.Click += new EventHandler(OpenSelectTarget);

            if (Utils.IsLandscape(this))
            {
                // targetHeightButton is only found in landscape, so it stays unset in portrait and any
                // other use needs a null check.
                targetHeightButton = FindViewById<Button>(Resource.Id.btnFlags);
                targetHeightButton.Click += new EventHandler(OpenHeightEdit);
            }
            // UpdateUi runs after the target buttons are looked up, so it sees targetHeightButton
            // set in landscape and null in portrait.
            UpdateUi();

            distanceEdit = null;
            
            // The dialog and bubble state machines start idle, and the working mode starts from
            // InitialMode.
            dialogState = DialogState.None;
            bubbleState = BubbleState.None;
            currentMode = InitialMode;

            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            // With Max at 100, values given to the progress bar act as percentages.
            progressBar.Max = 100;

            // The delegates are made once here and kept in fields, so the same instances can be
            // passed around later.
            drawPosition = new PanelState(DrawCurrentPosition);
            hidePosition = new ActionCallback(HideDirectionLineIfVisible);
            // elapsedTime starts from the instrument profile's update frequency; the poll interval
            // itself is fixed at 200 ms.
            elapsedTime = tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;
            // A System.Timers.Timer with no synchronizing object raises Elapsed on a thread-pool
            // thread, so OnPollTimerElapsed does not run on the UI thread.
            pollTimer = new System.Timers.Timer();
            pollTimer.Interval = 200;
            pollTimer.Elapsed += new ElapsedEventHandler(OnPollTimerElapsed);
            axisIndex = Intent.GetIntExtra("m_nPoint", -1);
            // axisIndex comes from the "m_nPoint" extra, which defaults to -1 when absent; the
            // caller must always pass a valid index into Places, and that entry must be a TAxis or
            // the cast throws.
            alignmentAxis = (TAxis)appSession.Axis[axisIndex];

            // crossSection stays null here and has to be checked before use.
            crossSection = null;

            // Labels are bound by id, and the field names differ from the ids; for example
            // horizontalElementLabel reads lblHeight and stationLabel reads lblAzimuth. Check the
            // ids, not the field names, when changing the layout.
            labelDistance = (TextView)this.FindViewById(Resource.Id.lblDistance);
            horizontalElementLabel = (TextView)this.FindViewById(Resource.Id.lblHeight);
            stationLabel = (TextView)this.FindViewById(Resource.Id.lblAzimuth);
            elevationLabel = (TextView)this.FindViewById(Resource.Id.lblElevation);
            verticalElementLabel = (TextView)this.FindViewById(Resource.Id.lblStatus);
            offsetLabel = (TextView)this.FindViewById(Resource.Id.lblEast);
            sideLabel = (TextView)this.FindViewById(Resource.Id.lblHeightCaption);
            coordinateText = (TextView)this.FindViewById(Resource.Id.txtCoordinate);
            nextButton = (Button)this.FindViewById(Resource.Id.btnNext);
            backButton = (Button)this.FindViewById(Resource.Id.btnBack);
            cancelButton = (Button)this.FindViewById(Resource.Id.btnCancel);
            confirmButton = (Button)this.FindViewById(Resource.Id.btnConfirm);
            // The next, back and cancel buttons switch between the main, second and third views.
            nextButton.Click += new EventHandler(ApplyMainView);
            backButton.Click += new EventHandler(ApplySecondView);
            cancelButton.Click += new EventHandler(ApplyThirdView);
            backButton.SetBackgroundResource(Resource.Drawable.MIRITIAButton);
            nextButton.SetBackgroundResource(Resource.Drawable.MIRITIAButton);
            cancelButton.SetBackgroundResource(Resource.Drawable.MIRITIAButton);
            confirmButton.Click += new EventHandler(OnConfirmClicked);
            // ResetLabels runs before the confirm caption is built, so the portrait caption uses
            // whatever coordinateText holds afterwards.
            ResetLabels();
            // In landscape the coordinate text is hidden and the confirm button shows only
            // confirmCaption. In portrait the text stays visible and is also appended, so a
            // caption C with text T reads "C: T".
            if (Utils.IsLandscape(this))
            {
                coordinateText.Visibility = ViewStates.Gone;
                confirmButton.Text = confirmCaption;
            }
            else
            {
                coordinateText.Visibility = ViewStates.Visible;
                confirmButton.Text = confirmCaption + ": " + coordinateText.Text;
            }
        }
    } // dlgWhereIAmTPS
} // Roads
