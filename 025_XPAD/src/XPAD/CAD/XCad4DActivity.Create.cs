/*
 * Sets up the CAD drawing screen when the activity is created. It takes the shared survey
 * document, GPS receiver and total-station instrument from MainActivity.AppActivity and resets
 * this screen's state fields. It then loads the drawing layout and connects the CAD canvas and the
 * map viewer to handler methods of this class. The first view is centred on a pending temporary
 * topo point if one has coordinates; otherwise it comes from the document's saved CAD view. Last,
 * the bottom toolbar gets its buttons, and this activity registers as its ToolBar listener to
 * receive button presses.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.App;
using Android.Widget;

using A = Android;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;

using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Android requires the base OnCreate to run before any other activity setup.
            base.OnCreate(bundle);

            // Fixed positions up to 23 are read from this array when the toolbar is built, so the
            // string resource must hold at least 24 entries or those lookups throw.
            buttonLabels = MIRITIA.LanguageManager.LoadStrings(Resource.String.VGPS_Buttons);
            // These are shared references owned by the main activity. tpsInstrument may be null,
            // which is why later code checks it before offering position buttons.
            surveyContext = MainActivity.AppActivity.Document;
            gpsReceiver = MainActivity.AppActivity.Gps;
            tpsInstrument = MainActivity.AppActivity.TpsInstrument;
            // These flags and counters come from ResourceIds.GetInt lookups; for the bool fields,
            // any non-zero result means true.
            gpsCreatedHere = ResourceIds.GetInt(130842) != 0;
            inputButtons = (CADInputButtons)ResourceIds.GetInt(130846);
            finishRequested = ResourceIds.GetInt(130850) != 0;
            // Clearing the selection and the cached entities means a recreated activity starts
            // with nothing selected.
            selectedTopoPoint = null;
            selectedEntity = null;
            mapLastCount = ResourceIds.GetInt(130854);
            lastTicks = ResourceIds.GetInt(130858);
            // Unlike the counters around it, this one starts from the document's active layer id.
            view3DLastCount = surveyContext.MapInfo.ActiveLayerId;
            gpsEnabled = ResourceIds.GetInt(130862) != 0;
            isFilterEnabled = ResourceIds.GetInt(130866) != 0;
            IsSelectionActive = ResourceIds.GetInt(130870) != 0;
            SelectedPoint = new XYZPoint();
            lastPoint = new XYZPoint();
            ExternalTaskRegen = null;
            view3DNeedsRegen = ResourceIds.GetInt(130874) != 0;
            cadNeedsRegen = ResourceIds.GetInt(130878) != 0;
            mapNeedsRegen = ResourceIds.GetInt(130882) != 0;
            cadEntities = null;
            lastHorizontalAngle = new XDouble();
            lastVerticalAngle = new XDouble();

            // Defaults for the add-text tool: the height comes from the app settings, the angle is
            // zero, no object is selected and the text is empty.
            m_dHeightWriteText = MainActivity.AppActivity.AppSettings.CADAddTextHeight;
            m_dAngleWriteText = 0;
            m_bSelectObjWriteText = false;
            m_sTextWriteText = "";

            // The extra is stored as a short, so it is cast back to the enum. A caller that sets
            // no extra gets NOTDEFINED, which skips the HUD buttons added under the NONE check
            // below.
            selectionMode = (CADSelectionMode)Intent.GetShortExtra(XPAD.AppEnv.CAD_SELECTION, (short)CADSelectionMode.NOTDEFINED);

            // The point must be fetched before the next line clears the temporary list. The result
            // may be null, which the view setup below handles.
            XPAD.Survey.TTopoPoint oTPoint = MainActivity.AppActivity.Document.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(130902));
            MainActivity.AppActivity.Document.Survey.ClearTmpTopoPointList();

            // FindViewById only finds these views after the layout is set, so this call must come
            // before the lookups.
            this.SetContentView(Resource.Layout.CADDrawingLayout);
            cadLayout = FindViewById<RelativeLayout>(Resource.Id.MessageFrameLayout);
            cadView = FindViewById<XCAD>(Resource.Id.XCAD1);

            // The two parts are joined by plain concatenation with no separator added, so the data
            // folder value must supply any path separator.
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

            if (selectionMode == CADSelectionMode.NONE)
            {
                A.Widget.ImageView imageView = cadView.AddExternalButton(Resource.Drawable.Location128_HUD, new EventHandler(ShowQuickActions)); 
                // The right-hand toggle appears only if the GPS store has a horizontal
                // localization or an instrument is present. The same condition drives
                // mapViewer.LocatMeButton further down.
                if (surveyContext.GpsStore.HasHorizontalLocalization() || tpsInstrument != null)
                {
                    cadView.AddExternalButtonRight(Resource.Drawable.ManualCAD, new EventHandler(OnGpsToggleClick), Resource.Color.HUDButtonBack);
                }
            }

            // Both the canvas and the map viewer send their close events to OnBackClick, so either
            // view leaves the screen the same way.
            cadView.OnClose += new EventHandler(OnBackClick);
            cadView.OnRegenDrawing += new EventHandler(OnSurveyUpdate);
            cadView.OnAfterRepaintDrawing += new EventHandler(OnDrawingRefresh);
            cadView.OnAfterRegenDrawing += new EventHandler(OnAfterRegen);
            cadView.OnCountTopoPoints += new MIRITIA.Cad.EventOnCountTopoPoints(CountTopoPoints);
            cadView.OnGetLinetype += new MIRITIA.Cad.EventOnGetLinetype(GetLinetype);
            cadView.OnClick += new MIRITIA.Cad.EventOnClick(HandleCanvasTap);
            cadView.OnZoomMinus += new MIRITIA.Cad.EventOnGeneric(ZoomMinus);
            cadView.OnZoomPlus += new MIRITIA.Cad.EventOnGeneric(ZoomPlus);

            cadView.DEMOVersion = LicenseManager.IsFeatureSeven();

            // This runs after the canvas handlers are attached and before the first view is set.
            SetCADParameters();

            // The point is used only if it exists and has XYZ data. Otherwise the saved document
            // view is tried.
            if (oTPoint != null && oTPoint.XYZData)
            {
                MIRITIA.Core.RectangleD RVisual;
                // Builds a 4-unit square centred on the point. For example, a point at (100, 50)
                // gives corners (98, 48) and (102, 52).
                RVisual = new MIRITIA.Core.RectangleD(oTPoint.PointPosition.X - 2, oTPoint.PointPosition.Y - 2, oTPoint.PointPosition.X + 2, oTPoint.PointPosition.Y + 2);
                cadView.SetCurrentView(RVisual, true, true);
                hasInitialView = ResourceIds.GetInt(130970) != 0;
            }
            else
            {
                // The saved view is applied only if X1 and X2 differ. A zero-width rectangle is
                // skipped, and the canvas keeps its current view.
                if (surveyContext.CadConfig.CurrentView.X1 != surveyContext.CadConfig.CurrentView.X2)
                    cadView.SetCurrentView(surveyContext.CadConfig.CurrentView, true, true);
                hasInitialView = ResourceIds.GetInt(130982) != 0;
            }

            // The map viewer is in the same layout, and its close, regen and locate events are
            // handled by this activity too.
            mapViewer = FindViewById<MIRITIA.GMaps.OsmMapViewer>(Resource.Id.MapViewer);
            mapViewer.OnClose += new EventHandler(OnBackClick);
            mapViewer.OnReturn += new EventHandler(OnReturnClicked);
            mapViewer.OnLoadData += new MIRITIA.GMaps.EventOnLoadMapData(ApplyMapSource);
            mapViewer.OnLoadWMS += new MIRITIA.GMaps.EventOnLoadWMS(LoadWmsLayers);
            mapViewer.OnCaptureMapView += new MIRITIA.GMaps.EventOnCaptureMapView(OnScreenshotTaken);
            mapViewer.OnRegenDrawing += new MIRITIA.GMaps.EventOnRegenMap(AttachMapToProject);
            mapViewer.OnChangeMap += new MIRITIA.GMaps.EventOnChangeMapClick(ChooseMap);
            mapViewer.OnCreateOfflineMapComplete += new MIRITIA.GMaps.EventOnCreateOfflineMapComplete(ShowMapWarningAndToolbar);
            mapViewer.OnLocateMe += new EventHandler(RefreshWhenGpsStopped);
            mapViewer.MarkerClick += new MIRITIA.GMaps.EventOnMarkerClick(OnMarkerTapped);
            mapViewer.LocatMeButton = (surveyContext.GpsStore.HasHorizontalLocalization() || tpsInstrument != null);

            mapViewer.CloseButton = ResourceIds.GetInt(130998) != 0;

            // Each button takes an ENUM_BUTTONS id, a label from buttonLabels, a normal drawable
            // passed in the ViewStates parameter, and an "on" drawable.
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.NORTH, buttonLabels[4], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_North, Resource.Drawable.CAD_Bottom_NorthOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.CENTER_POSITION, buttonLabels[3], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_Center, Resource.Drawable.CAD_Bottom_CenterOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.ZOOM_IN, buttonLabels[7], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_ZoomIn, Resource.Drawable.CAD_Bottom_ZoomInOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.ZOOM_OUT, buttonLabels[6], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_ZoomOut, Resource.Drawable.CAD_Bottom_ZoomOutOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.FIT2SCAL_IN, buttonLabels[18], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_ReSize, Resource.Drawable.CAD_Bottom_ReSizeOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.FIT2SCAL_OUT, buttonLabels[17], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_FitScale, Resource.Drawable.CAD_Bottom_FitScaleOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.FULLSCREEN, buttonLabels[19], (A.Views.ViewStates)Resource.Drawable.BottomBar_Fullscreen, Resource.Drawable.BottomBar_FullscreenOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.MAP, buttonLabels[9], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_Map, Resource.Drawable.CAD_Bottom_MapOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.QUICKACTIONS, buttonLabels[21], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_Manual, Resource.Drawable.CAD_Bottom_ManualOn);
            // ADD_POINT, ADD_POINT_END and ADD_COORD_POINT all use label index 0. Only their
            // images tell them apart.
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.ADD_POINT, buttonLabels[0], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_AddPoint, Resource.Drawable.CAD_Bottom_AddPointOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.ADD_POINT_END, buttonLabels[0], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_AddPointEnd, Resource.Drawable.CAD_Bottom_AddPointEndOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.ADD_COORD_POINT, buttonLabels[0], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_PointCoords, Resource.Drawable.CAD_Bottom_PointCoordsOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.SEL_POINT, buttonLabels[20], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_Select, Resource.Drawable.CAD_Bottom_SelectOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.SEL_MULTISELECT, buttonLabels[23], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_SelectMulti, Resource.Drawable.CAD_Bottom_SelectMultiOn);
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.SEL_POINT_FREE, buttonLabels[22], (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_SelectOrigin, Resource.Drawable.CAD_Bottom_SelectOriginOn);
            // For this button and the next two, the id, label index and both drawables come from
            // ResourceIds lookups. The label index must be inside buttonLabels.
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(131242), buttonLabels[ResourceIds.GetInt(131246)], (A.Views.ViewStates)ResourceIds.GetInt(131250), ResourceIds.GetInt(131254));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(131258), buttonLabels[ResourceIds.GetInt(131262)], (A.Views.ViewStates)ResourceIds.GetInt(131266), ResourceIds.GetInt(131270));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(131274), buttonLabels[ResourceIds.GetInt(131278)], (A.Views.ViewStates)ResourceIds.GetInt(131282), ResourceIds.GetInt(131286));
            // The menu button's label comes from AppEnv.RESOURCE_KEY_MENU, not from buttonLabels.
            BottomBar.AddButtonWithImage((int)ENUM_BUTTONS.MENU, AppEnv.RESOURCE_KEY_MENU, (A.Views.ViewStates)Resource.Drawable.CAD_Bottom_Menu, Resource.Drawable.CAD_Bottom_MenuOn);
            // The last button also comes from ResourceIds lookups. The listener is registered only
            // after every button has been added, so presses are delivered to this activity from a
            // complete toolbar.
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(131302), buttonLabels[ResourceIds.GetInt(131306)], (A.Views.ViewStates)ResourceIds.GetInt(131310), ResourceIds.GetInt(131314));
            ((ToolBar)BottomBar).RegisterBarListener(this);
        }
    }
}
