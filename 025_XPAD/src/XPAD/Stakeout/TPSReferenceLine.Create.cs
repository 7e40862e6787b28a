/*
 * Builds the reference-line stakeout screen for a total station when the activity is created, and
 * leaves it with its state loaded and its views wired but with the poll timer not yet started.
 * Working fields are first reset from ResourceIds lookups and from the current document session.
 * The line or arc geometry and the stakeout mode and type are then read from the launching Intent,
 * and a selected drawing entity, if any, is taken over. After the content view is set, each panel,
 * CAD view, map, e-bubble, arrow and label is looked up or created, sized for phone or tablet and
 * landscape or portrait, and subscribed to this activity's handlers. Several steps depend on
 * order: the session before its settings, the label texts before any caption, the content view
 * before every FindViewById, and each dynamic label's Id before a sibling's layout rule refers to
 * it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Hardware;
using System;
using System.Linq;
using System.Threading;
using System.Timers;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments;
using MIRITIA.Collaborative;

using XPAD.TPS;

using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
    public partial class TPSReferenceLine : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Activity creation
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            // Android requires the base OnCreate to run before any other activity setup, or the
            // activity fails with a SuperNotCalledException.
            base.OnCreate(bundle);
            LockOrientation();

            //Necessary access			
            labelTexts = LanguageManager.LoadStrings(ResourceIds.GetInt(4888));
            // These fields are set anew on every creation, including recreation, so no value from
            // an earlier instance carries over.
            isClosing = ResourceIds.GetInt(4892) != 0;

            // The session must be assigned first, because the next line and most of the setup
            // below read its settings, drawing, project file and station setup.
            session = MainActivity.AppActivity.Document;
            stakeoutRefPoint = session.SurveySettings2.StakeoutRefPoint;
            // At this point the reference point is built only from ResourceIds values, not from
            // the Intent, and it keeps those coordinates until the stakeout panel's limit is
            // computed further down.
            referencePoint = new XYZPoint(ResourceIds.GetDouble(4896), ResourceIds.GetDouble(4904), ResourceIds.GetDouble(4912), ResourceIds.GetInt(4920) != 0);
            elapsedTicks = ResourceIds.GetInt(4924);
            isInitialized = ResourceIds.GetInt(4928) != 0;
            importedValueA = ResourceIds.GetDouble(4932);
            endDistance = ResourceIds.GetDouble(4940);
            // These three XDouble fields start at their default value instead of a looked-up
            // number.
            heightOffset = default(XDouble);
            lastHA = default(XDouble);
            bearingValue = default(XDouble);
            elevationDelta = ResourceIds.GetDouble(4948);
            currentPosition = new XYZPoint(ResourceIds.GetDouble(4956), ResourceIds.GetDouble(4964), ResourceIds.GetDouble(4972), ResourceIds.GetInt(4980) != 0);
            isEdmActive = ResourceIds.GetInt(4984) != 0;
            isVisible = ResourceIds.GetInt(4988) != 0;

            //Selection mode
            stakeoutMode = (ObjectStakeoutMode)Intent.GetIntExtra(StringTable.GetString2(696), ResourceIds.GetInt(4992));

            //Stakeout type
            stakeoutType = (ObjectStakeoutType)Intent.GetIntExtra(StringTable.GetString2(445), ResourceIds.GetInt(4996));

            // GetBooleanExtra and GetDoubleExtra return the supplied fallback when the Intent
            // lacks the key, so every geometry field below always gets a value, taken from
            // ResourceIds when the caller sent nothing.
            isClockwiseArc = Intent.GetBooleanExtra(StringTable.GetString2(707), ResourceIds.GetInt(5000) != 0);
            firstPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(722), ResourceIds.GetDouble(5004));
            firstPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(731), ResourceIds.GetDouble(5012));
            // The Z coordinate has both a value and a flag saying whether it holds a value, so the
            // height and its validity are read as two separate extras.
            firstPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(740), ResourceIds.GetDouble(5020));
            firstPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(755), ResourceIds.GetInt(5028) != 0);
            endPoint.X = Intent.GetDoubleExtra(StringTable.GetString2(768), ResourceIds.GetDouble(5032));
            endPoint.Y = Intent.GetDoubleExtra(StringTable.GetString2(777), ResourceIds.GetDouble(5040));
            endPoint.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(786), ResourceIds.GetDouble(5048));
            endPoint.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(801), ResourceIds.GetInt(5056) != 0);
            // The arc centre, radius and start and end angles are read whatever the stakeout type
            // is, so for a straight line they simply keep their fallbacks.
            arcCenter.X = Intent.GetDoubleExtra(StringTable.GetString2(814), ResourceIds.GetDouble(5060));
            arcCenter.Y = Intent.GetDoubleExtra(StringTable.GetString2(823), ResourceIds.GetDouble(5068));
            arcCenter.Z.Value = Intent.GetDoubleExtra(StringTable.GetString2(832), ResourceIds.GetDouble(5076));
            arcCenter.Z.IsValue = Intent.GetBooleanExtra(StringTable.GetString2(847), ResourceIds.GetInt(5084) != 0);
            arcRadius = Intent.GetDoubleExtra(StringTable.GetString2(860), ResourceIds.GetDouble(5088));
            arcStartAngle = Intent.GetDoubleExtra(StringTable.GetString2(875), ResourceIds.GetDouble(5096));
            arcEndAngle = Intent.GetDoubleExtra(StringTable.GetString2(886), ResourceIds.GetDouble(5104));
            northing = Intent.GetDoubleExtra(StringTable.GetString2(908), ResourceIds.GetDouble(5112));

            //Selected object
            if (session.Drawing.SelectedEntities != null && session.Drawing.SelectedEntities.Count >= ResourceIds.GetInt(5120))
            {
                // The entity is taken out of the drawing's selection and the selection is then
                // cleared; when the selection is null or too short, objectDrawer is set to null,
                // and later code has to allow for that.
                objectDrawer = session.Drawing.SelectedEntities[ResourceIds.GetInt(5124)];
                session.Drawing.SelectedEntities.Clear();
            }
            else {
                objectDrawer = null;
            }

            // This runs after all the geometry extras have been read, so it sees the values just
            // loaded, but it runs before the content view is set.
            if ((int)stakeoutMode == ResourceIds.GetInt(5128)) {
                UpdateStakeoutOffset();
            }

            // A boolean extra chooses which of two ResourceIds values sets isCompleted; the
            // extra's own fallback is also a looked-up value.
            if (Intent.GetBooleanExtra(StringTable.GetString2(936), ResourceIds.GetInt(5132) != 0))
            {
                isCompleted = ResourceIds.GetInt(5136) != 0;
            }
            else
            {
                isCompleted = ResourceIds.GetInt(5140) != 0;
            }

            //Reference to calculate distances
            primaryDistanceReference = (TReferenceLineDistanceReference)ResourceIds.GetInt(5144);
            // The primary and end distance references start from fixed looked-up values here, not
            // from the Intent.
            endReference = (TReferenceLineDistanceReference)ResourceIds.GetInt(5148);

            //Local data
            instrument = MainActivity.AppActivity.TpsInstrument;

            //Set the view
            SetContentView(ResourceIds.GetInt(5152));

            //App Bar
            AppBar.Title = labelTexts[ResourceIds.GetInt(5156)];
            // The notify button is kept in actionButton so that it can be updated later; its click
            // goes to OnBatteryInfoClicked.
            actionButton = AppBar.AddNotifyButton(ResourceIds.GetInt(5160), ResourceIds.GetInt(5164), (SeparatorType)ResourceIds.GetInt(5168), ResourceIds.GetInt(5172));
            actionButton.Click += new EventHandler(OnBatteryInfoClicked);

            //Bottom Bar
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(5176), ResourceIds.GetInt(5180));
            // Each bottom bar button gets its caption from labelTexts, so the strings must be
            // loaded before this point, as they are at the top of OnCreate.
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(5184), labelTexts[ResourceIds.GetInt(5188)], (ViewStates)ResourceIds.GetInt(5192), ResourceIds.GetInt(5196));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(5200), labelTexts[ResourceIds.GetInt(5204)], (ViewStates)ResourceIds.GetInt(5208), ResourceIds.GetInt(5212));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(5216), labelTexts[ResourceIds.GetInt(5220)], (ViewStates)ResourceIds.GetInt(5224), ResourceIds.GetInt(5228));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(5232), labelTexts[ResourceIds.GetInt(5236)], (ViewStates)ResourceIds.GetInt(5240), ResourceIds.GetInt(5244));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(5248), labelTexts[ResourceIds.GetInt(5252)], (ViewStates)ResourceIds.GetInt(5256), ResourceIds.GetInt(5260));

            // The listener is registered after all the buttons exist, so presses on any of them
            // reach this activity through IOnBarListener.
            BottomBar.RegisterBarListener(this);

            // Two of the buttons just added have their visibility set again from ResourceIds right
            // after registration.
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(5264), (ViewStates)ResourceIds.GetInt(5268));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(5272), (ViewStates)ResourceIds.GetInt(5276));

            //TPSPanel
            tpsPanel = FindViewById<TPSPanel>(ResourceIds.GetInt(5280));
            // The instrument and session are both assigned above, and this call has to stay after
            // those assignments.
            tpsPanel.SetTPS(this, instrument, session);
            tpsPanel.SetMeasureMode("", ResourceIds.GetInt(5284));
            tpsPanel.OnTPSSettingsClick += new EventHandler(OpenInstrumentSetup);
            tpsPanel.OnEDMClick += new EventHandler(ShowEdmModeChoice);
            tpsPanel.OnEBubbleClick += new EventHandler(OnBubbleClicked);

            //Set parameters depending screen size
            if (Utils.IsLandscape(this) && !Utils.IsTablet(this)) {
                // Converts a dp width to pixels using the screen density, for example 2.0 turns
                // each dp into two pixels, and the int cast drops any fraction; this applies only
                // to landscape phones.
                RelativeLayout.LayoutParams relLayoutAux = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(5288) * Resources.DisplayMetrics.Density), ResourceIds.GetInt(5292));
                relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5296), ResourceIds.GetInt(5300));
                relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5304), ResourceIds.GetInt(5308));
                relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5312));
                tpsPanel.LayoutParameters = relLayoutAux;

            }
            // These run only after the panel has its instrument and session, and after its layout
            // has been adjusted.
            UpdatePanelSetupInfo();
            SyncPanelEdmMode();

            //TPS Measure data
            measureData = FindViewById<TPSMeasureData>(ResourceIds.GetInt(5316));
            measureData.SetParentData(this, session);

            // TPS update coords
            coordsView = FindViewById<TPSPanelCoords>(ResourceIds.GetInt(5320));
            coordsView.SetTPS(instrument, session);

            //StakeoutCAD
            cadView = FindViewById<XCAD>(ResourceIds.GetInt(5324));
            // The symbols path is the app data folder joined directly with the data folder string,
            // with no separator added here.
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(5328);
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            ImageView aux = cadView.AddExternalButton(ResourceIds.GetInt(5332), new EventHandler(OnZoomButtonsRequested));
            cadView.OnClose += new EventHandler(OnCancelClicked);
            // Regeneration raises two hooks: OnDrawStakeout during the redraw and DrawStationPoint
            // after it, so the station point is drawn on top.
            cadView.OnRegenDrawing += new EventHandler(OnDrawStakeout);
            cadView.OnAfterRegenDrawing += new EventHandler(DrawStationPoint);
            // The CAD view calls back into this activity to count topo points and to resolve
            // linetypes, so these handlers must be in place before any zoom or redraw below.
            cadView.OnCountTopoPoints += new EventOnCountTopoPoints(OnCountTopoPoints);
            cadView.OnGetLinetype += new EventOnGetLinetype(GetLinetype);
            cadView.OnAutoZoomButtonVisible += new EventOnGeneric(SetBubbleRightMarginDp);
            cadView.OnAutoZoomButtonInvisible += new EventOnGeneric(ResetBubbleRightMargin);

            //Check size only in phones
            if (!Utils.IsTablet(this))
            {
                // On phones the CAD view's visibility is overwritten from ResourceIds, while on
                // tablets it keeps the value from the layout, and that decides whether the zoom
                // block below runs.
                cadView.Visibility = (ViewStates)ResourceIds.GetInt(5336);
            }
            SetCADParameters();
            if (cadView.Visibility == ViewStates.Visible)
            {
                // Equal X bounds mean the saved view has zero width and cannot be restored, so the
                // drawing is zoomed to its full extent instead.
                if (session.ProjectFile.CurrentView.X1 == session.ProjectFile.CurrentView.X2)
                {
                    //First time ZoomAll and redraw points
                    cadView.ZoomAll(ResourceIds.GetInt(5340) != 0);
                }
                else {
                    //Only redraw points
                    cadView.SetCurrentView(session.ProjectFile.CurrentView, ResourceIds.GetInt(5344) != 0, ResourceIds.GetInt(5348) != 0);
                }
            }

            //Map
            mapViewer = FindViewById<OsmMapViewer>(ResourceIds.GetInt(5352));
            // The map's return, load, WMS, map change, close and zoom-button events each go to a
            // handler on this activity; close shares OnCancelClicked with the CAD view.
            mapViewer.OnReturn += new EventHandler(ShowFallbackLayout);
            mapViewer.OnLoadData += new EventOnLoadMapData(OnMapReady);
            mapViewer.OnLoadWMS += new EventOnLoadWMS(LoadWmsLayers);
            mapViewer.OnChangeMap += new EventOnChangeMapClick(ShowMapSelector);
            mapViewer.OnClose += new EventHandler(OnCancelClicked);
            mapViewer.OnZoomButtonVisible += new EventHandler(OnToolbarActionClicked);
            mapViewer.OnZoomButtonInvisible += new EventHandler(OnSecondaryActionClicked);
            mapViewer.LocatMeButton = ResourceIds.GetInt(5356) != 0;
            mapViewer.CloseButton = ResourceIds.GetInt(5360) != 0;

            // m_BubblePos must be assigned here, before the sensor step below writes
            // UseOnlyAccelerometer on it.
            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

            // EBubble
            bubbleView = FindViewById<eBubbleView>(ResourceIds.GetInt(5364));
            // The bubble side is the smaller of a dp cap and the screen's shorter side divided by
            // a looked-up divisor; for example, on a 1080 by 1920 screen with a divisor of 4, that
            // gives min(cap, 270) pixels after integer division.
            int min = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            min = Math.Min(Graphics.DPToPixel(this, ResourceIds.GetInt(5368)), min / ResourceIds.GetInt(5372));
            RelativeLayout.LayoutParams aux1 = new RelativeLayout.LayoutParams(min, min);
            // Tablets anchor the bubble by orientation alone, while phones first add one shared
            // rule and then one rule for landscape or portrait.
            if (Utils.IsTablet(this))
            {
                if (Utils.IsLandscape(this))
                {
                    aux1.AddRule((LayoutRules)ResourceIds.GetInt(5376), ResourceIds.GetInt(5380));
                    aux1.AddRule((LayoutRules)ResourceIds.GetInt(5384), ResourceIds.GetInt(5388));
                }
                else
                {
                    aux1.AddRule((LayoutRules)ResourceIds.GetInt(5392));
                    aux1.AddRule((LayoutRules)ResourceIds.GetInt(5396), ResourceIds.GetInt(5400));
                }
            }
            else
            {
                aux1.AddRule((LayoutRules)ResourceIds.GetInt(5404), ResourceIds.GetInt(5408));

                if (Utils.IsLandscape(this))
                {
                    aux1.AddRule((LayoutRules)ResourceIds.GetInt(5412), ResourceIds.GetInt(5416));
                }
                else
                {
                    aux1.AddRule((LayoutRules)ResourceIds.GetInt(5420));
                }

            }
            // The right margin is given in dp and converted to pixels, so it is the same physical
            // size on every screen density.
            aux1.RightMargin = Graphics.DPToPixel(this, ResourceIds.GetInt(5424));
            bubbleView.LayoutParameters = aux1;
            // The bubble's tolerance is taken from the survey settings, and its visibility follows
            // the CheckEBubble setting, with one of two ResourceIds states for each case.
            bubbleView.Tolerance = session.SurveySettings2.EBubbleMaxErr;
            if (session.SurveySettings2.CheckEBubble)
            {
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(5428);
            }
            else
            {
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(5432);
            }
            bubbleView.Click += new EventHandler(ShowSensorMenu);

            //Orientation sensor
            sensorManager = (SensorManager)GetSystemService(StringTable.GetString2(953));
            // GetDefaultSensor returns null when the device has no sensor of that type, and the
            // sensors are only obtained here, not registered.
            accelerometer = sensorManager.GetDefaultSensor((SensorType)ResourceIds.GetInt(5436));
            magnetometer = sensorManager.GetDefaultSensor((SensorType)ResourceIds.GetInt(5440));
            // Without a magnetometer the bubble is told to rely only on the accelerometer.
            m_BubblePos.UseOnlyAccelerometer = (magnetometer == null);

            //Button confirm
            confirmButton = FindViewById<Button>(ResourceIds.GetInt(5444));
            confirmButton.Click += new EventHandler(OpenSelectTarget);

            //Button cancel
            if(Utils.IsLandscape(this)){
                // In portrait this method leaves cancelButton unassigned, so any code that uses it
                // must allow for that.
                cancelButton = FindViewById<Button>(ResourceIds.GetInt(5448));
                cancelButton.Click += new EventHandler(OpenTargetHeightEdit);
            }

            // This call happens before the stakeout panel, arrows, reference buttons and labels
            // below are looked up or created.
            RefreshOnUiThread();

            //In landscape without enought space
            LinearLayout btnLayout;
            if (Utils.IsLandscape(this) && !Utils.IsTablet(this))
            {
                // The button row is re-laid out only on high-resolution landscape phones; other
                // devices keep the layout's own parameters.
                if (Utils.IsHighResolution(Resources.DisplayMetrics)) {
                    btnLayout = FindViewById<LinearLayout>(ResourceIds.GetInt(5452));
                    RelativeLayout.LayoutParams relLayoutAux = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5456), Graphics.DPToPixel(this, ResourceIds.GetInt(5460)));
                    relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5464));
                    btnLayout.LayoutParameters = relLayoutAux;
                }
            }

            //Panel stakeout
            RelativeLayout.LayoutParams pnlParams;
            if (!Utils.IsTablet(this))
            {
                // On phones only, the stakeout container and its inner panel get new layout
                // parameters, and the panel's width becomes the screen width divided by a
                // looked-up divisor, using integer division.
                RelativeLayout relay = FindViewById<RelativeLayout>(ResourceIds.GetInt(5468));
                RelativeLayout.LayoutParams relLayoutAux = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5472), ResourceIds.GetInt(5476));
                relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5480), ResourceIds.GetInt(5484));
                relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5488), ResourceIds.GetInt(5492));
                if (Utils.IsLandscape(this))
                {
                    relLayoutAux.AddRule((LayoutRules)ResourceIds.GetInt(5496), ResourceIds.GetInt(5500));
                }
                
                relay.LayoutParameters = relLayoutAux;

                LinearLayout llPanel = FindViewById<LinearLayout>(ResourceIds.GetInt(5504));
                pnlParams = new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(5508), ResourceIds.GetInt(5512));
                pnlParams.AddRule((LayoutRules)ResourceIds.GetInt(5516));
                llPanel.LayoutParameters = pnlParams;
            }
            stakeoutPanel = FindViewById<StakeoutPanel>(ResourceIds.GetInt(5520));

            // The panel mode is one of two looked-up values, chosen by comparing the stakeout mode
            // read from the Intent with a ResourceIds value.
            if ((int)stakeoutMode == ResourceIds.GetInt(5524))
            {
                stakeoutPanel.StakeoutMode = (StakeoutPanelMode)ResourceIds.GetInt(5528);
            }
            else
            {
                stakeoutPanel.StakeoutMode = (StakeoutPanelMode)ResourceIds.GetInt(5532);
            }

            stakeoutPanel.Tolerance = ResourceIds.GetDouble(5536);
            
            // The external limit is the horizontal distance from the station position to
            // referencePoint, ignoring elevation; for example, station (0,0) and reference point
            // (3,4) give 5.
            stakeoutPanel.ExternalLimit = Maths.Distance2D(session.StationSetup.StationPos.X, session.StationSetup.StationPos.Y, referencePoint.X, referencePoint.Y);
            stakeoutPanel.ReferenceImage = ResourceIds.GetInt(5544);
            stakeoutPanel.ReferenceRedImage = ResourceIds.GetInt(5548);
            stakeoutPanel.ReferenceOppositeImage = ResourceIds.GetInt(5552);
            if (Utils.IsLandscape(this))
            {
                stakeoutPanel.SetLabelStyle(this, ResourceIds.GetInt(5556));
            }
            else
            {
                stakeoutPanel.SetLabelStyle(this, ResourceIds.GetInt(5560));
            }

            isLocked = ResourceIds.GetInt(5564) != 0;

            //Direction arrow
            directionArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(5568));
            // The first arrow's tolerance is a fixed looked-up value, while the distance and
            // elevation arrows below take theirs from the survey settings.
            directionArrow.Tolerance = ResourceIds.GetDouble(5572);
            directionArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(5580));
            directionArrow.SetTitleLabelStyle(this, ResourceIds.GetInt(5584));
            directionArrow.SetLabelStyle(this, ResourceIds.GetInt(5588));

            //Distance tolerance arrow
            secondArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(5592));
            secondArrow.Tolerance = (double)session.SurveySettings2.DistanceTolerance;
            secondArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(5596));
            secondArrow.SetTitleLabelStyle(this, ResourceIds.GetInt(5600));
            secondArrow.SetLabelStyle(this, ResourceIds.GetInt(5604));

            //Elevation tolerance arrow
            thirdArrow = FindViewById<StakeoutArrow>(ResourceIds.GetInt(5608));
            thirdArrow.Tolerance = (double)session.SurveySettings2.ElevTolerance;
            thirdArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(5612));
            thirdArrow.SetTitleLabelStyle(this, ResourceIds.GetInt(5616));
            thirdArrow.SetLabelStyle(this, ResourceIds.GetInt(5620));

            //Primary reference button
            modeButton = FindViewById<ImageButton>(ResourceIds.GetInt(5624));
            modeButton.Click += new EventHandler(OnPrimaryReferenceClicked);
            // Each reference or toggle button is refreshed right after it is found and wired, so
            // its icon matches the current state from the start.
            UpdatePrimaryReferenceView();

            //Secondary reference button
            distanceButton = FindViewById<ImageButton>(ResourceIds.GetInt(5628));
            distanceButton.Click += new EventHandler(OnSecondaryReferenceClicked);
            UpdateSecondaryReferenceView();

            //View toggle button
            centerButton = FindViewById<ImageButton>(ResourceIds.GetInt(5632));
            centerButton.Click += new EventHandler(ArrangeLayout);
            UpdateViewToggleIcon();

            //TextViews
            int titleStyle;
            int labelStyle;
            // Landscape and portrait each use their own pair of text styles, a title style and a
            // label style, for the labels created in code below.
            if (Utils.IsLandscape(this))
            {
                titleStyle = ResourceIds.GetInt(5636);
                labelStyle = ResourceIds.GetInt(5640);
            }
            else
            { 
                titleStyle = ResourceIds.GetInt(5644);
                labelStyle = ResourceIds.GetInt(5648);
            }

            RelativeLayout textLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(5652));

            // The labels are built in code rather than inflated, so each one needs an explicit Id
            // before another label's layout rule can point to it.
            distanceLabel = new TextView(this);
            distanceLabel.SetTextAppearance(this, titleStyle);
            RelativeLayout.LayoutParams  relParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5656), ResourceIds.GetInt(5660));
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5664));
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5668)); 
            distanceLabel.LayoutParameters = relParams;
            distanceLabel.Text = labelTexts[ResourceIds.GetInt(5672)];
            distanceLabel.Id = ResourceIds.GetInt(5676);
            distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(5680);
            textLayout.AddView(distanceLabel);

            bearingLabel = new TextView(this);
            bearingLabel.SetTextAppearance(this,labelStyle);
            relParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5684), ResourceIds.GetInt(5688));
            // This rule uses distanceLabel.Id, so that Id must be assigned before this line, as it
            // is above.
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5692), distanceLabel.Id);
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5696));
            bearingLabel.LayoutParameters = relParams;
            bearingLabel.Text = "";
            bearingLabel.Id = ResourceIds.GetInt(5700);
            textLayout.AddView(bearingLabel);

            fourthLabel = new TextView(this);
            fourthLabel.SetTextAppearance(this, labelStyle);
            relParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5704), ResourceIds.GetInt(5708));
            // Unlike the other labels, this rule's anchor is a looked-up id rather than a
            // sibling's Id.
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5712), ResourceIds.GetInt(5716));
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5720));
            fourthLabel.LayoutParameters = relParams;
            fourthLabel.Id = ResourceIds.GetInt(5724);
            textLayout.AddView(fourthLabel);

            heightLabel = new TextView(this);
            heightLabel.SetTextAppearance(this, titleStyle);
            relParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5728), ResourceIds.GetInt(5732));
            // heightLabel is placed relative to fourthLabel, whose Id is set just above; changing
            // that order would break the rule.
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5736), fourthLabel.Id);
            relParams.AddRule((LayoutRules)ResourceIds.GetInt(5740));
            heightLabel.LayoutParameters = relParams;
            heightLabel.Id = ResourceIds.GetInt(5744);
            heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(5748);
            textLayout.AddView(heightLabel);

            //ProgressBar
            loadingBar = FindViewById<ProgressBar>(ResourceIds.GetInt(5752));
            loadingBar.Max = ResourceIds.GetInt(5756);

            // Progress message
            if(!Utils.IsTablet(this) && !Utils.IsLandscape(this))
            {
                // On portrait phones the distance label is reused as a single-line progress
                // message: it is re-laid out and cleared, and the other three labels get new
                // visibility states.
                relParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5760),
                    ResourceIds.GetInt(5764));
                relParams.AddRule((LayoutRules)ResourceIds.GetInt(5768));
                relParams.AddRule((LayoutRules)ResourceIds.GetInt(5772), ResourceIds.GetInt(5776));
                distanceLabel.LayoutParameters = relParams;
                distanceLabel.Text = "";
                distanceLabel.Gravity = (GravityFlags)ResourceIds.GetInt(5780);
                distanceLabel.SetSingleLine(ResourceIds.GetInt(5784) != 0);
                bearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(5788);
                heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(5792);
                fourthLabel.Visibility = (ViewStates)ResourceIds.GetInt(5796);

                relParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(5800),
                    Graphics.DPToPixel(this, ResourceIds.GetInt(5804)));
                relParams.AddRule((LayoutRules)ResourceIds.GetInt(5808), ResourceIds.GetInt(5812));
                // The loading bar is placed relative to distanceLabel's Id, so it follows the
                // label's new position on portrait phones.
                relParams.AddRule((LayoutRules)ResourceIds.GetInt(5816), distanceLabel.Id);
                loadingBar.LayoutParameters = relParams;
            }

            // The two handlers are stored as delegates so that other methods can invoke them later
            // to draw or hide the direction line.
            drawPosition = new TPSReferenceLine.DrawPointHandler(UpdateDirectionLine);
            hidePosition = new TPSReferenceLine.HidePositionHandler(HideDirectionLine);

            SetPanelState(ResourceIds.GetInt(5820));

            //Init update coords
            elapsedTime = instrument.TPSProfile.TPSSettings.UpdateFrequency;
            // The timer is created, given an interval and subscribed, but not started here;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler has to
            // move any view work onto the UI thread.
            pollTimer = new System.Timers.Timer();
            pollTimer.Interval = ResourceIds.GetDouble(5824);
            pollTimer.Elapsed += new ElapsedEventHandler(OnPollTimerElapsed);
        }
    }
}
