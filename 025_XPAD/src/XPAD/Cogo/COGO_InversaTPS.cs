/*
 * Builds a screen that pairs a TPS instrument panel with a CAD map view and an electronic bubble.
 * InitializeViews resets the working state from stored resource values and builds the bottom bar.
 * It then places each panel according to orientation and whether the device is a tablet, fetches
 * the accelerometer and magnetometer, and ends by calling SetupTabs. SetupTabs binds a four-page
 * pager, with swiping turned off, to a hidden tab indicator that reports page changes to this
 * activity. SetPanelsVisible shows or hides the measuring panels as a group, and GetCurrentPage
 * reads the page back from the indicator.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using System;
using Surveying;
using XPAD;
using XPAD.TPS;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.Cogo
{
    public partial class COGO_InversaTPS : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Page titles come from the string table, and their order fixes page order. Paging is
        /// driven from code because the pager's swiping is disabled and its indicator is hidden.
        /// </summary>
        private void SetupTabs()
        {
            string[] tabs = {
                StringTable.GetString2(57511),
                StringTable.GetString2(57522),
                StringTable.GetString2(57533),
                StringTable.GetString2(57602)
            };
            ExtraNames = tabs;

            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = (ViewPager)FindViewById<AdvanceViewPager>(Resource.Id.Pager);
            PageControl.Adapter = PageAdapter;
            // Setting the offscreen limit to the tab count (four) keeps every page alive. Jumping
            // from page 0 to page 3 therefore recreates no fragment and loses no state.
            PageControl.OffscreenPageLimit = ExtraNames.Length;
            ((AdvanceViewPager)PageControl).PagerEnabled = false;

            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.indicator);
            // Even while hidden, the indicator stays bound to the pager. Its page-change callbacks
            // reach this activity through IOnPageChangeListener.
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
            // In landscape the indicator moves to page 1 and back to 0, so page-change handling
            // also runs for the first page, which was already current.
            if (Utils.IsLandscape(this))
            {
                ((TabPageIndicator)Indicator).SetCurrentItem(1);
                ((TabPageIndicator)Indicator).SetCurrentItem(0);
            }
        }

        /// <summary>
        /// The view lookups here depend on the inflated layout. SurveyContext is assigned before
        /// the bubble tolerance reads it, and SetupTabs is called last.
        /// </summary>
        private void InitializeViews()
        {
            CurrentMeasure = null;
            // Arc geometry and the flags below are restored from stored resource values, and each
            // stored int becomes true when it is nonzero.
            arcCenter = new XYZPoint(ResourceIds.GetDouble(346902), ResourceIds.GetDouble(346910), ResourceIds.GetDouble(346918), ResourceIds.GetInt(346926) != 0);
            arcRadius = ResourceIds.GetDouble(346930);
            StartAngle = ResourceIds.GetDouble(346938);
            EndAngle = ResourceIds.GetDouble(346946);
            arcClockwise = ResourceIds.GetInt(346954) != 0;
            ArcLength = ResourceIds.GetDouble(346958);
            DistanceValue = ResourceIds.GetDouble(346966);
            IsInitialized = ResourceIds.GetInt(346974) != 0;
            CurrentPoint = default(XYZPoint);
            ProjectName = "";
            IsSurveyMode = ResourceIds.GetInt(346978) != 0;
            CurrentStep = ResourceIds.GetInt(346982);
            // SurveyContext is later read for the bubble tolerance here and for the bubble switch
            // in SetPanelsVisible.
            SurveyContext = MainActivity.AppActivity.Document;
            IsPendingSave = ResourceIds.GetInt(346986) != 0;
            HasPoint = ResourceIds.GetInt(346990) != 0;
            // Indexes 0 to 4 of ItemNames are read for the title and button captions, so it needs
            // at least five entries.
            base.AppBar.Title = ItemNames[0];
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.OK, ItemNames[1]);
            // The left and right image buttons start hidden and are forced Gone again on the
            // ToolBar below.
            BottomBar.AddButtonWithImage((int)BottomBarButton.LEFT_BUTTON, ItemNames[2], ViewStates.Gone, Android.Resource.Drawable.IcMenuRevert);
            BottomBar.AddButtonWithImage((int)BottomBarButton.RIGHT_BUTTON, ItemNames[3], ViewStates.Gone, Android.Resource.Drawable.IcMenuSave);
            BottomBar.AddButton(BottomBarButton.EXTENDEDBUTTON);
            BottomBar.AddButtonWithImage((int)BottomBarButton.EXTENDEDBUTTON, ItemNames[4], ViewStates.Gone, Android.Resource.Drawable.IcMenuManage);
            ((ToolBar)BottomBar).SetButtonVisibility((int)BottomBarButton.LEFT_BUTTON, ViewStates.Gone);
            ((ToolBar)BottomBar).SetButtonVisibility((int)BottomBarButton.RIGHT_BUTTON, ViewStates.Gone);
            ((ToolBar)BottomBar).RegisterBarListener(this);
            RootLayout = FindViewById<LinearLayout>(Resource.Id.panel_tps);
            ContentLayout = FindViewById<LinearLayout>(Resource.Id.panel_tps2);
            MapContainer = FindViewById<RelativeLayout>(Resource.Id.map_frame);
            ParamPanel = FindViewById<LinearLayout>(Resource.Id.LinearLayout1);
            // On landscape phones, but not tablets, the parameter panel gets a fixed width of
            // LIST_WIDTH scaled by screen density. For example, 300 at density 2 gives 600 pixels.
            if (Utils.IsLandscape(this))
            {
                if (!Utils.IsTablet(this))
                {
                    RelativeLayout.LayoutParams DMAP_params = new RelativeLayout.LayoutParams((int)(ConstantsXPad.LIST_WIDTH * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.MatchParent);
                    DMAP_params.AddRule(LayoutRules.AlignParentStart, Resource.Id.map_frame);
                    DMAP_params.AddRule(LayoutRules.AlignParentTop, Resource.Id.map_frame);
                    DMAP_params.AddRule(LayoutRules.AlignParentBottom);
                    ParamPanel.LayoutParameters = DMAP_params;
                }
            }
            TpsPanel = new TPSPanel(this);
            // In landscape the TPS panel goes into the side parameter panel. Otherwise it is
            // inserted at index 0 of the root layout, so it sits above the other children.
            if (Utils.IsLandscape(this))
            {
                ParamPanel.Visibility = ViewStates.Visible;
                ParamPanel.AddView(TpsPanel);
            }
            else
            {
                RootLayout.AddView(TpsPanel, 0);
            }
            TpsPanel.Visibility = ViewStates.Visible;
            // Settings, EDM and bubble taps on the TPS panel are routed to this activity's
            // handlers.
            TpsPanel.OnTPSSettingsClick += OnSetupClicked;
            TpsPanel.OnEDMClick += OnEdmModeClicked;
            TpsPanel.OnEBubbleClick += OnEBubbleClicked;

            LabelInput = FindViewById<PanelLabelInput>(Resource.Id.PointName);
            LabelInput.Caption = ItemNames[0];

            //Mapa
            CadView = new XCAD(this);
            CadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            // Map orientation and distance units follow the open document's settings.
            CadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            CadView.CurrentPositionDisplayMode = CurrentPositionDisplayMode.TPS;
            CadView.OnRegenDrawing += OnDrawRequested;
            CadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            CadView.CloseButton = true;
            // The map calls back for the current position and moves the bubble's margin when its
            // auto-zoom button appears or disappears.
            CadView.OnCountTopoPoints += GetCurrentPosition;
            CadView.OnAutoZoomButtonVisible += SetBubbleMarginDp;
            CadView.OnAutoZoomButtonInvisible += ResetBubbleMargin;
            // Point labels, symbols and linetypes are all switched off, so the map draws plain
            // geometry.
            CadView.UseUniqueColor = false;
            CadView.UseLinetypes = false;
            CadView.DisplayPointName = false;
            CadView.DisplayPointCode = false;
            CadView.DisplayPointElev = false;
            CadView.DisplayPointSymbol = false;
            CadView.DisplayPointDescription = false;
            CadView.LineWidthFactor = ResourceIds.GetInt(347178);
            CadView.HQDrawing = false;
            CadView.ZoomAllRecalcExtView = false;

            // Index 0 puts the CAD view first in the container, so views added after it are drawn
            // on top.
            MapContainer.AddView(CadView, 0);

            MapViewer = FindViewById<OsmMapViewer>(Resource.Id.map);
            // The extra content layout is used only in landscape.
            if (Utils.IsLandscape(this))
            {
                ContentLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                ContentLayout.Visibility = ViewStates.Gone;
            }

            //Ebubble
            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

            bubbleView = FindViewById<eBubbleView>(Resource.Id.ebubble);
            // The bubble is square. Its side is the smaller of the converted LIST_WIDTH_IN_DP and
            // half the screen's short side. On a 1080×1920 screen the half is 540, so a 600-pixel
            // limit yields 540.
            int l = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            l = System.Math.Min(Graphics.DPToPixel(this, ConstantsXPad.LIST_WIDTH_IN_DP), l / 2);
            RelativeLayout.LayoutParams eBubble_params = new RelativeLayout.LayoutParams(l, l);
            // In landscape the bubble is pinned to the bottom-start corner.
            if (Utils.IsLandscape(this))
            {
                eBubble_params.AddRule(LayoutRules.AlignParentStart);
                eBubble_params.AddRule(LayoutRules.AlignParentBottom);
            }
            else
            {
                eBubble_params.AddRule(LayoutRules.CenterInParent);
                eBubble_params.AddRule(LayoutRules.AlignParentBottom);
            }
            bubbleView.LayoutParameters = eBubble_params;

            // The bubble's tolerance comes from the survey settings' maximum bubble error.
            bubbleView.Tolerance = SurveyContext.SurveySettings2.EBubbleMaxErr;
            bubbleView.Click += ShowMenu;
            // On Android, GetDefaultSensor returns null when the device has no sensor of that
            // type.
            Sensors = (SensorManager)GetSystemService(Android.Content.Context.SensorService);
            AccelerometerSensor = Sensors.GetDefaultSensor(Android.Hardware.SensorType.Accelerometer);
            MagnetometerSensor = Sensors.GetDefaultSensor(Android.Hardware.SensorType.MagneticField);

            // On landscape phones the navigation panel gets the same density-scaled fixed width as
            // the parameter panel.
            PosLayout = FindViewById<LinearLayout>(Resource.Id.panel_tps_navig);
            if (Utils.IsLandscape(this))
            {
                if (!Utils.IsTablet(this))
                {
                    RelativeLayout.LayoutParams navigpanel_params = new RelativeLayout.LayoutParams((int)(ConstantsXPad.LIST_WIDTH * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.WrapContent);
                    navigpanel_params.AddRule(LayoutRules.LeftOf, Resource.Id.MapViewFrame);
                    navigpanel_params.AddRule(LayoutRules.AlignParentTop, Resource.Id.MapViewFrame);
                    navigpanel_params.AddRule(LayoutRules.AlignParentBottom);
                    PosLayout.LayoutParameters = navigpanel_params;
                }
            }
            ResultLayout = FindViewById<LinearLayout>(Resource.Id.panel_tps_navig);
            // The navigation panel starts hidden and is shown only by SetPanelsVisible(true).
            PosLayout.Visibility = ViewStates.Gone;

            // The manual-distance button and the manual-point button are wired to target selection
            // and target height.
            MeasureButton = FindViewById<Button>(Resource.Id.ManualDistance);
            MeasureButton.Click += OnSelectTargetClicked;
            ConfirmButton = FindViewById<Button>(Resource.Id.TpsPanelOBSBTN_ManualPoint);
            ConfirmButton.Click += OnTargetHeightClicked;

            ProgressLayout = FindViewById<LinearLayout>(Resource.Id.panelListButtons);

            // Progress bar
            LoadingIndicator = FindViewById<ProgressBar>(Resource.Id.progress_count_target);
            // A maximum of 3 makes the progress bar count in three steps.
            LoadingIndicator.Max = 3;
            Instrument = MainActivity.AppActivity.TpsInstrument;
            // The cogo settings and panel state objects are built with callbacks into this
            // activity for the target line and the position marker.
            SettingsState = new CogoSettings(ShowTargetLine);
            PanelState = new CogoPanelState(HidePositionMarker);
            SetupTabs();
        }

        /// <summary>
        /// True shows the parameter panel (when present), the TPS panel and the navigation panel,
        /// and shows the bubble only when CheckEBubble is set. False hides all four. Only
        /// ParamPanel is null-checked, so InitializeViews must have run first.
        /// </summary>
        private void SetPanelsVisible(bool bEnable)
        {
            if (bEnable)
            {
                if (ParamPanel != null) {
                    ParamPanel.Visibility = ViewStates.Visible;
                }
                TpsPanel.Visibility = ViewStates.Visible;
                // CheckEBubble is re-read on every call, so a change to that setting takes effect
                // the next time the panels are shown.
                if (SurveyContext.SurveySettings2.CheckEBubble)
                {
                    bubbleView.Visibility = ViewStates.Visible;
                }
                else
                {
                    bubbleView.Visibility = ViewStates.Gone;
                }

                PosLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                if (ParamPanel != null) {
                    ParamPanel.Visibility = ViewStates.Gone;
                }
                TpsPanel.Visibility = ViewStates.Gone;
                bubbleView.Visibility = ViewStates.Gone;
                PosLayout.Visibility = ViewStates.Gone;

            }
        }

        /// <summary>
        /// The page comes from the indicator, which tracks the pager it was bound to in SetupTabs.
        /// </summary>
        internal int GetCurrentPage()
        {
            return ((TabPageIndicator)Indicator).CurrentPage;
        }
    }
}
