/*
 * Prepares the GPS inverse screen and must run before the screen is used. It first resets working
 * fields and loads their start values from the shared resource table, then builds the bottom bar
 * and registers this activity as its listener. It then finds the layout views, places the GPS
 * panel and sizes several views according to orientation, creates the CAD view and links map and
 * drawing events to this activity's handlers. Finally it reads the sensor manager and two default
 * sensors, applies the document's quality limits to any connected receiver, wraps two methods as
 * callbacks and sets up the pager last.
 */
namespace XPAD.Cogo
{
    public partial class COGO_InversaGPS : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
        private void InitializeControls()
        {
            // Clears any reference entity left from earlier use. The numeric and flag defaults
            // that follow are read from the resource table rather than written as literals, so
            // change them there.
            ReferenceEntity = null;
            // The arc centre takes three doubles and a flag. Here, as in every flag on this
            // screen, a stored integer becomes true when it is non-zero.
            arcCenter = new MIRITIA.Core.XYZPoint(Surveying.ResourceIds.GetDouble(343421), Surveying.ResourceIds.GetDouble(343429), Surveying.ResourceIds.GetDouble(343437), Surveying.ResourceIds.GetInt(343445) != 0);
            arcRadius = Surveying.ResourceIds.GetDouble(343449);
            StartAngle = Surveying.ResourceIds.GetDouble(343457);
            EndAngle = Surveying.ResourceIds.GetDouble(343465);
            arcClockwise = Surveying.ResourceIds.GetInt(343473) != 0;
            ReferenceLength = Surveying.ResourceIds.GetDouble(343477);
            HorizontalDistance = Surveying.ResourceIds.GetDouble(343485);
            AutoSaveEnabled = Surveying.ResourceIds.GetInt(343493) != 0;
            // Starts with the default value of the point type, so no position is held until one is
            // set elsewhere.
            CurrentPoint2 = default(MIRITIA.Core.XYZPoint);
            ActiveLabel = "";
            ModeIndex = Surveying.ResourceIds.GetInt(343497);
            // Caches the open document. The bubble tolerance and the GPS quality settings below
            // are read through this field, so it must be set before those lines.
            CurrentDocument = MainActivity.AppActivity.Document;
            KeepTmpPoints = Surveying.ResourceIds.GetInt(343501) != 0;
            // The title is a FieldValues entry whose index comes from the resource table.
            base.AppBar.Title = FieldValues[Surveying.ResourceIds.GetInt(343505)];
            // Buttons are added in this order. The SetButtonVisibility calls after them look
            // buttons up by ids from the table, so those ids have to match buttons created here.
            base.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(343509));
            base.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(343513), FieldValues[Surveying.ResourceIds.GetInt(343517)]);
            base.BottomBar.AddButtonWithImage(Surveying.ResourceIds.GetInt(343521), FieldValues[Surveying.ResourceIds.GetInt(343525)], (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343529), Surveying.ResourceIds.GetInt(343533));
            base.BottomBar.AddButtonWithImage(Surveying.ResourceIds.GetInt(343537), FieldValues[Surveying.ResourceIds.GetInt(343541)], (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343545), Surveying.ResourceIds.GetInt(343549));
            base.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(343553));
            // This is the last button added. Changing visibility or registering the listener only
            // works once the bar holds all its buttons.
            base.BottomBar.AddButtonWithImage(Surveying.ResourceIds.GetInt(343557), FieldValues[Surveying.ResourceIds.GetInt(343561)], (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343565), Surveying.ResourceIds.GetInt(343569));
            ((MIRITIA.Components.UI.ToolBar)base.BottomBar).SetButtonVisibility(Surveying.ResourceIds.GetInt(343573), (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343577));
            ((MIRITIA.Components.UI.ToolBar)base.BottomBar).SetButtonVisibility(Surveying.ResourceIds.GetInt(343581), (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343585));
            ((MIRITIA.Components.UI.ToolBar)base.BottomBar).RegisterBarListener(this);
            // Each view is found by an id from the table. FindViewById returns null when the
            // layout lacks that id, and later lines use these fields without checking.
            MainLayout = base.FindViewById<Android.Widget.LinearLayout>(Surveying.ResourceIds.GetInt(343589));
            ButtonPanel = base.FindViewById<Android.Widget.LinearLayout>(Surveying.ResourceIds.GetInt(343593));
            BottomPanelLayout = base.FindViewById<Android.Widget.RelativeLayout>(Surveying.ResourceIds.GetInt(343597));
            GpsPanelContainer = base.FindViewById<Android.Widget.LinearLayout>(Surveying.ResourceIds.GetInt(343601));
            // This one variable holds in turn the parameters for the GPS container, the GPS panel,
            // the bubble view and the bubble container. Each use assigns a fresh instance, so no
            // view's parameters are changed afterwards.
            Android.Widget.RelativeLayout.LayoutParams layoutParams;
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    // Only phones in landscape get an explicit container width. The stored dp
                    // value is multiplied by the screen density and truncated: a stored 200 at
                    // density 2.0 gives 400 pixels.
                    layoutParams = new Android.Widget.RelativeLayout.LayoutParams((int)(Surveying.ResourceIds.GetSingle(343605) * this.Resources.DisplayMetrics.Density), Surveying.ResourceIds.GetInt(343609));
                    layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343613), Surveying.ResourceIds.GetInt(343617));
                    layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343621), Surveying.ResourceIds.GetInt(343625));
                    layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343629));
                    GpsPanelContainer.LayoutParameters = layoutParams;
                }
            }
            // The panel is created in every orientation, but its parent depends on orientation. In
            // landscape it goes inside the container; in portrait it is inserted into the main
            // layout at a stored index.
            GpsPanel = new XPAD.GPS.GPSPanel(this);
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                layoutParams = new Android.Widget.RelativeLayout.LayoutParams(Surveying.ResourceIds.GetInt(343633), Surveying.ResourceIds.GetInt(343637));
                GpsPanel.LayoutParameters = layoutParams;
                GpsPanelContainer.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343641);
                GpsPanelContainer.AddView(GpsPanel);
            }
            else
            {
                MainLayout.AddView(GpsPanel, Surveying.ResourceIds.GetInt(343645));
            }
            // Visibility is set after the panel is attached, so it applies whichever branch ran.
            GpsPanel.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343649);
            GpsPanel.Click += new System.EventHandler(OnGpsStatusClick);
            CoordinatesInput = base.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Surveying.ResourceIds.GetInt(343653));
            ((MIRITIA.Components.UI.PanelInput)CoordinatesInput).Caption = FieldValues[Surveying.ResourceIds.GetInt(343657)];
            // The map viewer's events are linked to this activity's methods. Because the viewer
            // then holds references to this activity, those handlers can run whenever it raises an
            // event.
            MapViewer = base.FindViewById<MIRITIA.GMaps.OsmMapViewer>(Surveying.ResourceIds.GetInt(343661));
            MapViewer.OnReturn += new System.EventHandler(ShowCadView);
            MapViewer.OnLoadData += new MIRITIA.GMaps.EventOnLoadMapData(HandleMapLoaded);
            MapViewer.OnLoadWMS += new MIRITIA.GMaps.EventOnLoadWMS(LoadWmsLayers);
            MapViewer.OnRegenDrawing += new MIRITIA.GMaps.EventOnRegenMap(OnWmsLayerChanged);
            MapViewer.OnChangeMap += new MIRITIA.GMaps.EventOnChangeMapClick(ShowMapSelector);
            MapViewer.OnZoomButtonVisible += new System.EventHandler(OnRefreshClick);
            MapViewer.OnZoomButtonInvisible += new System.EventHandler(OnSettingsClick);
            MapViewer.LocatMeButton = Surveying.ResourceIds.GetInt(343665) != 0;
            MapViewer.CloseButton = Surveying.ResourceIds.GetInt(343669) != 0;
            // The CAD view is built in code rather than taken from the layout. It is fully
            // configured before it is added to the bottom panel at a stored index.
            CadView = new MIRITIA.Cad.XCAD(this);
            // string.Concat adds no separator, so the path is correct only if the first part ends
            // with one or the second part starts with one.
            CadView.SetSymbolsPath(string.Concat(MainActivity.AppDataFolder, Surveying.CommandLineInvoker.DataFolder));
            CadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            CadView.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;
            CadView.OnRegenDrawing += new System.EventHandler(OnDrawingClick);
            CadView.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            CadView.CloseButton = Surveying.ResourceIds.GetInt(343673) != 0;
            // Adds an extra button to the CAD view with an id from the table; clicking it runs
            // OnMapLoaded.
            CadView.AddExternalButton(Surveying.ResourceIds.GetInt(343677), new System.EventHandler(OnMapLoaded));
            // The CAD view obtains its topo point count through GetToolBarIndex.
            CadView.OnCountTopoPoints += new MIRITIA.Cad.EventOnCountTopoPoints(GetToolBarIndex);
            // When the auto-zoom button appears, the bubble margin is moved; when it disappears,
            // the margin is reset.
            CadView.OnAutoZoomButtonVisible += new MIRITIA.Cad.EventOnGeneric(SetBubbleMargin);
            CadView.OnAutoZoomButtonInvisible += new MIRITIA.Cad.EventOnGeneric(ResetBubbleMargin);
            CadView.UseUniqueColor = Surveying.ResourceIds.GetInt(343681) != 0;
            CadView.UseLinetypes = Surveying.ResourceIds.GetInt(343685) != 0;
            CadView.DisplayPointName = Surveying.ResourceIds.GetInt(343689) != 0;
            CadView.DisplayPointCode = Surveying.ResourceIds.GetInt(343693) != 0;
            CadView.DisplayPointElev = Surveying.ResourceIds.GetInt(343697) != 0;
            CadView.DisplayPointSymbol = Surveying.ResourceIds.GetInt(343701) != 0;
            CadView.DisplayPointDescription = Surveying.ResourceIds.GetInt(343705) != 0;
            CadView.LineWidthFactor = Surveying.ResourceIds.GetInt(343709);
            CadView.HQDrawing = Surveying.ResourceIds.GetInt(343713) != 0;
            CadView.ZoomAllRecalcExtView = Surveying.ResourceIds.GetInt(343717) != 0;
            BottomPanelLayout.AddView(CadView, Surveying.ResourceIds.GetInt(343721));
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                ButtonPanel.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343725);
            }
            else
            {
                ButtonPanel.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343729);
            }
            // Keeps the bubble position stored on the main activity.
            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;
            bubbleView = base.FindViewById<MIRITIA.Components.UI.eBubbleView>(Surveying.ResourceIds.GetInt(343733));
            // The bubble size is the smaller screen side, capped again by a dp-based size. For a
            // 1080×1920 screen with a divisor of 4, the size is min(dp pixels, 270). A divisor of
            // zero would throw DivideByZeroException.
            int bubbleSize = System.Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels);
            bubbleSize = System.Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, Surveying.ResourceIds.GetInt(343737)), bubbleSize / Surveying.ResourceIds.GetInt(343741));
            // Width and height are both bubbleSize, so the bubble is square.
            layoutParams = new Android.Widget.RelativeLayout.LayoutParams(bubbleSize, bubbleSize);
            // The bubble is anchored by different rules in landscape and portrait.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343745));
                layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343749));
            }
            else
            {
                layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343753));
                layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343757));
            }
            bubbleView.LayoutParameters = layoutParams;
            // The bubble takes the same EBubbleMaxErr limit that is later passed to the receiver's
            // quality check, so both use one tolerance.
            bubbleView.Tolerance = CurrentDocument.SurveyConfig.EBubbleMaxErr;
            bubbleView.DisplayNorth = CurrentDocument.SurveyConfig.CheckEBubblePlusCompass;
            bubbleView.Click += new System.EventHandler(SetupBubbleClick);
            // The service name comes from the string table and the result is only cast. The next
            // two lines dereference it with no null check.
            SensorService = (Android.Hardware.SensorManager)(object)this.GetSystemService(Surveying.StringTable.GetString2(953));
            // GetDefaultSensor returns null when the device has no sensor of the requested type,
            // so either sensor field can be null.
            AccelerometerSensor = SensorService.GetDefaultSensor((Android.Hardware.SensorType)Surveying.ResourceIds.GetInt(343761));
            MagneticSensor = SensorService.GetDefaultSensor((Android.Hardware.SensorType)Surveying.ResourceIds.GetInt(343765));
            BubbleContainer = base.FindViewById<Android.Widget.LinearLayout>(Surveying.ResourceIds.GetInt(343769));
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    // Uses the same dp-to-pixel width rule as the GPS container, and again only
                    // for phones in landscape.
                    layoutParams = new Android.Widget.RelativeLayout.LayoutParams((int)(Surveying.ResourceIds.GetSingle(343773) * this.Resources.DisplayMetrics.Density), Surveying.ResourceIds.GetInt(343777));
                    layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343781), Surveying.ResourceIds.GetInt(343785));
                    layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343789), Surveying.ResourceIds.GetInt(343793));
                    layoutParams.AddRule((Android.Widget.LayoutRules)Surveying.ResourceIds.GetInt(343797));
                    BubbleContainer.LayoutParameters = layoutParams;
                }
            }
            ButtonsContainer = base.FindViewById<Android.Widget.LinearLayout>(Surveying.ResourceIds.GetInt(343801));
            BubbleContainer.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343805);
            ActionButton = base.FindViewById<Android.Widget.Button>(Surveying.ResourceIds.GetInt(343809));
            // The action button opens the antenna height handling through OnAntennaHeightClick.
            ActionButton.Click += new System.EventHandler(OnAntennaHeightClick);
            SecondaryButton = base.FindViewById<Android.Widget.Button>(Surveying.ResourceIds.GetInt(343813));
            // In landscape, a separator is found and its visibility set here. It is not stored, so
            // nothing else can reach it through a field.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                SecondaryButton.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343817);
                MIRITIA.Components.UI.Separator separator = base.FindViewById<MIRITIA.Components.UI.Separator>(Surveying.ResourceIds.GetInt(343821));
                separator.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343825);
            }
            else
            {
                SecondaryButton.Visibility = (Android.Views.ViewStates)Surveying.ResourceIds.GetInt(343829);
            }
            ProgressContainer = base.FindViewById<Android.Widget.LinearLayout>(Surveying.ResourceIds.GetInt(343833));
            LoadProgress = base.FindViewById<Android.Widget.ProgressBar>(Surveying.ResourceIds.GetInt(343837));
            // The progress bar's maximum comes from the table, so callers must report progress on
            // that same scale.
            LoadProgress.Max = Surveying.ResourceIds.GetInt(343841);
            // The receiver can be null, and then no quality limits, antenna height or compass flag
            // are applied.
            GpsReceiver = MainActivity.AppActivity.Gps;
            if ((object)GpsReceiver != null)
            {
                // Each check flag is passed with its limit. SatellitesMin is cast to int, so any
                // fraction is dropped: 4.9 becomes 4.
                GpsReceiver.GPSData.SetControlQuality(CurrentDocument.SurveyConfig.CheckRMS, CurrentDocument.SurveyConfig.HRMSMax, CurrentDocument.SurveyConfig.VRMSMax, CurrentDocument.SurveyConfig.CheckDOP, CurrentDocument.SurveyConfig.DOPMax, CurrentDocument.SurveyConfig.CheckSatellites, (int)CurrentDocument.SurveyConfig.SatellitesMin, CurrentDocument.SurveyConfig.CheckEBubble, CurrentDocument.SurveyConfig.SensorsMode, CurrentDocument.SurveyConfig.EBubbleMaxErr, CurrentDocument.SurveyConfig.CheckFixedPosition);
                // Copies the profile's antenna height as it is at this moment.
                GpsReceiver.GPSData.AntennaHeight = GpsReceiver.GPSProfile.AntennaSettings.Height;
                // Stores the current surface rotation, so the bubble readings follow the
                // orientation chosen for the layout above.
                GpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
                GpsReceiver.UseCompass = CurrentDocument.SurveyConfig.CheckEBubblePlusCompass;
            }
            // Wraps UpdateGpsPosition and HideCurrentPosition as callbacks. They are created even
            // when no receiver is present.
            Config = new COGO_InversaGPS.ConfigHolder(UpdateGpsPosition);
            Results = new COGO_InversaGPS.FailureCallback(HideCurrentPosition);
            // Runs last, after every view and field above has been assigned.
            SetupPager();
        }
    }
}
