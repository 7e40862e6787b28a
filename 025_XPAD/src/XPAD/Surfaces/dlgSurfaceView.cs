/*
 * Shows one surface from the shared document in a map view, a 2D CAD view or a 3D view, and lets
 * the user draw, swap and delete its triangles. OnCreate takes the surface from the document's
 * surface list and calls RefreshForm, which wires the map and 2D views; the 3D view is created
 * only when first requested. Bottom-bar clicks start one of three AsyncTasks. Each task picks
 * points or triangles from the 2D view on a worker thread and pushes UI work back through
 * RunOnUiThread. The UI thread and the task thread coordinate only through CadInputMode and
 * isTaskRunning. A running task also sets ExternalRegenHandler so that every regeneration of the
 * 2D drawing redraws the task's selection overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using XPAD.CAD;
using XPAD.MAP;
using XPAD.Survey;
using Surveying;

namespace XPAD.Surfaces
{

    /// <summary>
    /// Activity that edits the active surface. It receives bottom-bar clicks through
    /// ToolBar.IOnBarListener and popup choices through
    /// QuickActionWidget.IOnQuickActionClickListener. One instance serves as the owner of every
    /// background task it starts.
    /// </summary>
    [Activity(Label = "dlgSurfaceView")]
    public class dlgSurfaceView : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {

        #region Constants

        private const int REQUEST_CODE_SURFPROP = 101;
        private const int REQUEST_CODE_SELECTMAP = 102;

        #endregion


        #region Property enums

        private const short PROP_SCREEN = 0;
        private const short PROP_MAP = 1;
        private const short PROP_CAD = 2;
        private const short PROP_3D = 3;
        private const short PROP_SYMB = 4;

        private const short VISUAL_SCREEN = 0;
        private const short VISUAL_MAP = 1;
        private const short VISUAL_CAD = 2;

        private const short QACTION_MAP = 1;
        private const int QACTION_3D = 2;

        private const int VIEW3D_TOP = 300;
        private const int VIEW3D_FRONT = 301;
        private const int VIEW3D_BACK = 302;
        private const int VIEW3D_LEFT = 303;
        private const int VIEW3D_RIGHT = 304;
        private const int VIEW3D_SWISO = 305;
        private const int VIEW3D_SEISO = 306;
        private const int VIEW3D_NEISO = 307;
        private const int VIEW3D_NWISO = 308;

        #endregion

        #region Class attributes

        /// <summary>
        /// Localized strings loaded in OnCreate. Titles, button captions, prompts and toasts index
        /// into this array, so it must be loaded before RefreshForm or any task runs.
        /// </summary>
        private string[] _oStrings;
        /// <summary>
        /// Shared document taken from the main activity. It holds the surface list, the survey
        /// points, the CAD options and the model path that every Save call writes to.
        /// </summary>
        private CommandLineInvoker _oDocument;
        /// <summary>
        /// Surface being edited, taken from the document's surface list in OnCreate. The tasks add
        /// triangles to it and remove triangles from it, and then save it.
        /// </summary>
        private TSurface _oActiveSurface;
        /// <summary>
        /// 2D CAD view. Besides drawing, it is the input source the tasks read points from on their
        /// worker threads, and its Abort is how the UI thread ends a pending input step.
        /// </summary>
        private XCAD _oCad;
        /// <summary>
        /// 3D viewer. It stays null until CreateGLSCAD runs, and OnDestroy sets it back to null, so
        /// every use outside the 3D handlers checks it first.
        /// </summary>
        private GL3DViewer _oCad3D;
        /// <summary>
        /// Map viewer found in RefreshForm. Its load and regen events feed it survey points, WMS
        /// layers and the surface outline.
        /// </summary>
        private OsmMapViewer _oMap;
        /// <summary>
        /// Container of the prompt panels. Each selection method makes it visible before showing
        /// its prompt, and RefreshOnUiThread sets its visibility again when a task ends.
        /// </summary>
        private RelativeLayout _lytMain;
        /// <summary>
        /// Point-name input panel. It is looked up on first use in SelectTopoPoint.
        /// OnTopoPointSelected writes into its edit field, and the field branch of the selection
        /// loop reads from it.
        /// </summary>
        internal PanelTopoPointInput TopoPointInput;
        internal PanelLabelInput LabelInput;
        /// <summary>
        /// Popup with the nine 3D view presets. It is built once by DoVisualParameters(ToolBar) and
        /// reused. OnQuickActionClicked compares the widget with it to tell its tags apart from
        /// those of the map/3D popup.
        /// </summary>
        private QuickActionBar _cadExtraButtonsQuickActionBar;
        /// <summary>
        /// Pending-repaint flag. When it is set, RepaintSurface regenerates the visible view even
        /// if the surface did not change; RepaintSurface resets it to a looked-up value.
        /// </summary>
        private bool _bProperties;

        /// <summary>
        /// Handshake between the threads. Bar clicks and callbacks on the UI thread write a mode
        /// here after aborting CAD input. Task loops read it through ShouldContinueTask,
        /// WaitForConfirmation and SelectTopoPoint to decide whether to continue, confirm or stop.
        /// </summary>
        internal CADInputButtons CadInputMode;
        /// <summary>
        /// Decides what the bottom-bar positions mean in OnBarItemClicked. While it is set, the
        /// buttons steer the running task instead of starting a new one. The tasks set it in
        /// OnPreExecute and reset it in OnPostExecute.
        /// </summary>
        internal bool isTaskRunning;

        /// <summary>
        /// Callback that the running task installs so fRefreshCadDevs can redraw the task's
        /// selection overlay after the drawing is regenerated. Each task clears it in a finally
        /// block, so it never outlives RunInBackground.
        /// </summary>
        internal EventOnExternalTaskRegen ExternalRegenHandler;

        #endregion


        /// <summary>
        /// The app-bar options passed to BaseActivity come from a ResourceIds lookup.
        /// </summary>
        public dlgSurfaceView() : base((AppBarOptions)ResourceIds.GetInt(272721)) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The document belongs to the main activity and is shared, not copied. Changes made
            // here are visible to the rest of the program.
            _oDocument = MainActivity.AppActivity.Document;

            _bProperties = ResourceIds.GetInt(271757) != 0;

            // The activity keeps running only when the document has a surface list with more
            // entries than the looked-up threshold. A null or too-short list falls through to
            // Finish before any content view is set.
            if (_oDocument.ListSurfaceProperties != null) {
                if (_oDocument.ListSurfaceProperties.Count > ResourceIds.GetInt(271761)) {
                    // The active surface is the list entry at a looked-up index. The strings and
                    // the layout are loaded only after the list check passes.
                    _oActiveSurface = _oDocument.ListSurfaceProperties[ResourceIds.GetInt(271765)];
                    _oStrings = LanguageManager.LoadStrings(ResourceIds.GetInt(271769));
                    SetContentView(ResourceIds.GetInt(271773));

                    // RefreshForm finds views by id, so it must run after SetContentView.
                    RefreshForm();

                    return;
                }
            }

            Finish();  //esto sería un error porque lo normal es que existan varias superficies
        }

        /// <summary>
        /// Disposes whichever viewers were created. The 3D viewer is also set to null so that later
        /// visibility checks treat it as absent.
        /// </summary>
        protected override void OnDestroy() {

            if (_oCad != null) _oCad.Dispose();

            if (_oMap != null) _oMap.Dispose();

            if (_oCad3D != null) {
                _oCad3D.Dispose();
                _oCad3D = null;
            }

            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // Ends any pending CAD input before leaving, the same way the bar handlers end a
            // task's input step. The running flag is then reset from a looked-up value.
            _oCad.Abort();

            isTaskRunning = ResourceIds.GetInt(271777) != 0;

            base.OnBackPressed();
        }

        /// <summary>
        /// Handles the results of the two child activities. The surface-properties result may
        /// change the surface, and the map-selection result assigns a new map.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {

            base.OnActivityResult(requestCode, resultCode, data);

            // The request code and the result code are both compared with looked-up values. Only a
            // matching pair saves and repaints, and the return then skips the map branch.
            if (requestCode == ResourceIds.GetInt(271781)) {
                if ((int)resultCode == ResourceIds.GetInt(271785)) {
                    //si había alguna propiedad de la superficie que ha cambiado pues se la recarga de nuevo
                    _oActiveSurface.Save(_oDocument.FileName_ModelPath);
                    // The surface is saved before the repaint, so the model file holds the changed
                    // properties before any view regenerates from them.
                    RepaintSurface(ResourceIds.GetInt(271789) != 0);
                    return;
                }
            }

            // The map-selection result is applied only when data is present. A pick that returns
            // no Intent leaves the current map unchanged.
            if (requestCode == ResourceIds.GetInt(271793) && data != null) {
                //se asigna el mapa seleccionado
                XPAD.MAP.dlgSelectMap.SetMap(data, _oMap, _oDocument);
            }
        }

        /// <summary>
        /// Regenerates only the first visible view, checked in the order map, 2D, 3D. For example,
        /// with bSurfaceChanged false and _bProperties set, the flag is reset and, if the map is
        /// visible, only the map regenerates. When both flags are clear, nothing happens.
        /// </summary>
        private void RepaintSurface(bool bSurfaceChanged) {

            if (bSurfaceChanged || _bProperties) {
                _bProperties = ResourceIds.GetInt(271797) != 0;
                if (_oMap.Visibility == ViewStates.Visible) {
                    _oMap.Regen();
                    return;
                }
                if (_oCad.Visibility == ViewStates.Visible) {
                    _oCad.Regen();
                    return;
                }
                if (_oCad3D != null && _oCad3D.Visibility == ViewStates.Visible) {
                    _oCad3D.GLView.Regen();
                }
            }
        }

        /// <summary>
        /// The 3D viewer receives OnPause only when it exists and is visible. OnResume below
        /// applies the same condition, so a hidden viewer is neither paused nor resumed.
        /// </summary>
        protected override void OnPause() {
            if (_oCad3D != null) {
                if (_oCad3D.Visibility == ViewStates.Visible) {
                    _oCad3D.OnPause();
                }
            }
            base.OnPause();
        }

        protected override void OnResume() {
            base.OnResume();
            if (_oCad3D != null) {
                if (_oCad3D.Visibility == ViewStates.Visible) {
                    _oCad3D.OnResume();
                }
            }
        }

        /// <summary>
        /// Events from any toolbar other than the bottom bar are ignored.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar) {
                // While a task runs, the first three handled positions abort the pending CAD input
                // and set a new CadInputMode. The task thread, waiting in ShouldContinueTask,
                // WaitForConfirmation or SelectTopoPoint, then sees the new mode and acts on it.
                if (isTaskRunning) {
                    if (position == 0) {
                        _oCad.Abort();
                        CadInputMode = (CADInputButtons)ResourceIds.GetInt(271801);
                        return;
                    }
                    if (position == ResourceIds.GetInt(271805)) {
                        _oCad.Abort();
                        CadInputMode = (CADInputButtons)ResourceIds.GetInt(271809);
                        return;
                    }
                    if (position == ResourceIds.GetInt(271813)) {
                        _oCad.Abort();
                        CadInputMode = (CADInputButtons)ResourceIds.GetInt(271817);
                        return;
                    }
                }
                else {
                    // With no task running, the positions open the properties activity, start one
                    // of the three editing tasks, or open the 3D preset popup. Position 0 is
                    // compared literally; the other positions are looked up.
                    if (position == 0) {
                        ShowSurfaceProperties();
                        return;
                    }
                    if (position == ResourceIds.GetInt(271821)) {
                        RunDrawTriangles();
                        return;
                    }
                    if (position == ResourceIds.GetInt(271825)) {
                        RunSwapTriangles();
                        return;
                    }
                    if (position == ResourceIds.GetInt(271829)) {
                        RunDeleteTriangles();
                        return;
                    }
                    if (position == ResourceIds.GetInt(271833)) {
                        this.DoVisualParameters(sender);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the screen after the content view is set: the title, the idle bottom bar, the map
        /// and 2D event wiring, the CAD display options and the initial zoom. RepaintSurface,
        /// ShowCad and ShowMap rely on the fields it assigns.
        /// </summary>
        private void RefreshForm() {

            // The title joins a localized prefix, a fixed string from StringTable and the surface
            // label.
            base.AppBar.Title = _oStrings[ResourceIds.GetInt(271837)] + StringTable.GetString2(3645) + _oActiveSurface.Label;

            RefreshButtonBar();
            base.BottomBar.RegisterBarListener(this);

            _lytMain = this.FindViewById<RelativeLayout>(ResourceIds.GetInt(271841));

            _oMap = this.FindViewById<OsmMapViewer>(ResourceIds.GetInt(271845));
            // The map's events feed it survey points (fLoadOSMData), WMS layers (fLoadWMS) and the
            // surface outline (fRefreshOsmMapDevs). Its return and close events lead back to the
            // 2D view or out of the activity.
            _oMap.OnReturn += fMapReturn;
            _oMap.OnLoadData += fLoadOSMData;
            _oMap.OnLoadWMS += fLoadWMS;
            _oMap.OnRegenDrawing += fRefreshOsmMapDevs;
            _oMap.OnChangeMap += fChangeMap;
            _oMap.OnClose += fCloseCadClick;

            _oMap.LocatMeButton = ResourceIds.GetInt(271849) != 0;
            _oMap.CloseButton = ResourceIds.GetInt(271853) != 0;

            // The 2D view gets its symbol folder, GPS symbol mode, axis orientation and distance
            // units from the app settings and the document before any drawing happens.
            _oCad = this.FindViewById<XCAD>(ResourceIds.GetInt(271857));
            _oCad.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            _oCad.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;

            _oCad.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;
            _oCad.DistanceUnits = _oDocument.LineStore.DistanceUnits2.LengthUnits;

            // fRefreshCadDevs repaints the surface and points on each regeneration. The map, 2D
            // and 3D views all share fCloseCadClick for their close buttons.
            _oCad.OnRegenDrawing += fRefreshCadDevs;
            _oCad.OnClose += fCloseCadClick;
            _oCad.OnCountTopoPoints += fCadOnCountTopoPoints;
            _oCad.CloseButton = ResourceIds.GetInt(271861) != 0;

            // The extra button on the 2D view opens the map/3D popup, or returns to 2D from
            // another view. The returned ImageView is not used afterwards.
            ImageView imageView = _oCad.AddExternalButton(
            ResourceIds.GetInt(271865), fExtraCadButtonsClick);

            // The option flags are applied before the zoom below triggers the first drawing.
            this.SetCADParameters();

            CadInputMode = (CADInputButtons)ResourceIds.GetInt(271869);

            isTaskRunning = ResourceIds.GetInt(271873) != 0;

            // Zooms to the surface boundary only when it is a proper rectangle with X1 < X2 and Y1
            // < Y2. For example, a boundary of (10,20)-(10,50) has X1 equal to X2, so ZoomAll is
            // used instead.
            if (_oActiveSurface != null && _oActiveSurface.Boundary.X1 < _oActiveSurface.Boundary.X2 && _oActiveSurface.Boundary.Y1 < _oActiveSurface.Boundary.Y2)
                _oCad.ZoomWindow(_oActiveSurface.Boundary.X1, _oActiveSurface.Boundary.Y1, _oActiveSurface.Boundary.X2, _oActiveSurface.Boundary.Y2);
            else
                _oCad.ZoomAll(ResourceIds.GetInt(271877) != 0);

            // No task is running yet, so there is no overlay to redraw on regeneration.
            this.ExternalRegenHandler = null;
        }


        /// <summary>
        /// Copies the document's CAD option bits into the 2D view. Each flag is the test (options
        /// &amp; mask) == target, with mask and target looked up. For instance, if the options were
        /// 6 and both mask and target were 2, the flag would be true. It is public so other code
        /// can reapply options after they change.
        /// </summary>
        public void SetCADParameters() {

            // The monochrome colour is copied only when the single-colour flag comes out true.
            // Otherwise the view keeps its previous UniqueColor.
            _oCad.UseUniqueColor = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271881)) == ResourceIds.GetInt(271885);
            if (_oCad.UseUniqueColor)
                _oCad.UniqueColor = _oDocument.CadConfig.MonoColor;

            _oCad.UseLinetypes = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271889)) == ResourceIds.GetInt(271893);
            _oCad.DisplayPointName = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271897)) == ResourceIds.GetInt(271901);
            _oCad.DisplayPointCode = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271905)) == ResourceIds.GetInt(271909);
            _oCad.DisplayPointElev = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271913)) == ResourceIds.GetInt(271917);
            _oCad.DisplayPointSymbol = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271921)) == ResourceIds.GetInt(271925);
            _oCad.DisplayPointDescription = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271929)) == ResourceIds.GetInt(271933);

            // The line width factor is one of two looked-up values, chosen by the same masked-bit
            // test.
            if (((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271937)) == ResourceIds.GetInt(271941))
                _oCad.LineWidthFactor = ResourceIds.GetInt(271945);
            else
                _oCad.LineWidthFactor = ResourceIds.GetInt(271949);

            _oCad.HQDrawing = ((int)_oDocument.CadConfig.CADOptions & ResourceIds.GetInt(271953)) == ResourceIds.GetInt(271957);
            // The zoom-all extent recalculation flag is set from a looked-up value, regardless of
            // the document options.
            _oCad.ZoomAllRecalcExtView = ResourceIds.GetInt(271961) != 0;
        }

        /// <summary>
        /// Rebuilds the idle bottom bar from scratch with five entries. The entry order defines the
        /// positions OnBarItemClicked compares when no task is running.
        /// </summary>
        private void RefreshButtonBar() {

            BottomBar.Clear();

            BottomBar.AddButtonWithImage(ResourceIds.GetInt(271965), _oStrings[ResourceIds.GetInt(271969)], (ViewStates)ResourceIds.GetInt(271973), ResourceIds.GetInt(271977));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(271981), _oStrings[ResourceIds.GetInt(271985)], (ViewStates)ResourceIds.GetInt(271989), ResourceIds.GetInt(271993));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(271997), _oStrings[ResourceIds.GetInt(272001)], (ViewStates)ResourceIds.GetInt(272005), ResourceIds.GetInt(272009));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(272013), _oStrings[ResourceIds.GetInt(272017)]);
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(272021), _oStrings[ResourceIds.GetInt(272025)], (ViewStates)ResourceIds.GetInt(272029), ResourceIds.GetInt(272033));

        }

        /// <summary>
        /// Restores the idle screen after a task finishes. It is called from OnPostExecute and
        /// marshals to the UI thread. The prompt container's visibility is set only when it differs
        /// from the looked-up state, then the zoom buttons are reset and the idle bar is rebuilt.
        /// </summary>
        internal void RefreshOnUiThread() {
            RunOnUiThread(() => {
                if ((int)_lytMain.Visibility != ResourceIds.GetInt(272705)) _lytMain.Visibility = (ViewStates)ResourceIds.GetInt(272709);
                if (_oCad != null) _oCad.ResetZoomButtonsPos();
                RefreshButtonBar();
            });
        }

        /// <summary>
        /// Loop condition for all three tasks. If the mode differs from the first looked-up value,
        /// the ternary turns "mode equals the second value" into 1 or 0 and compares it with a
        /// third value. The result is therefore that equality or its negation. Otherwise a fixed
        /// looked-up answer is returned.
        /// </summary>
        internal bool ShouldContinueTask() {
            if ((int)CadInputMode != ResourceIds.GetInt(272037)) {
                return ((int)CadInputMode == ResourceIds.GetInt(272041) ? 1 : 0) == ResourceIds.GetInt(272045);
            }
            return ResourceIds.GetInt(272049) != 0;
        }

        /// <summary>
        /// Replaces the bottom bar with the task-input layout of four entries. It then shows or
        /// hides three buttons by testing looked-up bits of inputMode. All of this runs on the UI
        /// thread because the tasks call it from their worker threads.
        /// </summary>
        internal void SetCadInputMode(CADInputButtons inputMode) {
            RunOnUiThread(() => {
                BottomBar.Clear();
                BottomBar.AddButtonWithImage(ResourceIds.GetInt(352227), _oStrings[ResourceIds.GetInt(352231)], (ViewStates)ResourceIds.GetInt(352235), ResourceIds.GetInt(352239));
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(352243));
                BottomBar.AddButtonWithImage(ResourceIds.GetInt(352247), _oStrings[ResourceIds.GetInt(352251)], (ViewStates)ResourceIds.GetInt(352255), ResourceIds.GetInt(352259));
                BottomBar.AddButtonWithImage(ResourceIds.GetInt(352263), _oStrings[ResourceIds.GetInt(352267)], (ViewStates)ResourceIds.GetInt(352271), ResourceIds.GetInt(352275));

                if (((int)inputMode & ResourceIds.GetInt(352279)) == ResourceIds.GetInt(352283))
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(352287), (ViewStates)ResourceIds.GetInt(352291));
                else
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(352295), (ViewStates)ResourceIds.GetInt(352299));

                if (((int)inputMode & ResourceIds.GetInt(352303)) == ResourceIds.GetInt(352307))
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(352311), (ViewStates)ResourceIds.GetInt(352315));
                else
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(352319), (ViewStates)ResourceIds.GetInt(352323));

                if (((int)inputMode & ResourceIds.GetInt(352327)) == ResourceIds.GetInt(352331))
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(352335), (ViewStates)ResourceIds.GetInt(352339));
                else
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(352343), (ViewStates)ResourceIds.GetInt(352347));
            });
        }

        /// <summary>
        /// Hides both prompt panels before one is shown. The null checks are needed because each
        /// panel is looked up only on first use.
        /// </summary>
        private void HideInputPanels() {
            if (LabelInput != null)
                LabelInput.Visibility = (ViewStates)ResourceIds.GetInt(272053);
            if (TopoPointInput != null)
                TopoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(272057);
        }

        /// <summary>
        /// Callback for the survey's point-choice menu. For an id above the looked-up floor that
        /// FindPointByID resolves, it writes the point name into the edit field and aborts CAD
        /// input. This hands the choice back to the SelectTopoPoint loop through CadInputMode.
        /// </summary>
        private void OnTopoPointSelected(long id) {
            if (id >= ResourceIds.GetInt(272061)) {
                TTopoPoint topo;
                if (_oDocument.Survey.FindPointByID((uint)id, out topo) >= ResourceIds.GetInt(272065)) {
                    ((TextView)TopoPointInput.EditComponent).Text = topo.PointName;
                    _oCad.Abort();
                    CadInputMode = (CADInputButtons)ResourceIds.GetInt(272069);
                }
            }
        }

        /// <summary>
        /// Opens the properties activity. OnActivityResult saves and repaints the surface when it
        /// returns the expected result.
        /// </summary>
        private void ShowSurfaceProperties() {
            Intent intent = new Intent(this, typeof(dlgSurfaceProp));
            this.StartActivityForResult(intent, ResourceIds.GetInt(272073));
        }

        /// <summary>
        /// AsyncTask.Execute runs OnPreExecute on the UI thread and RunInBackground on a worker
        /// thread. The single-string argument array is not read by the tasks.
        /// </summary>
        private void RunDrawTriangles() {
            DrawTrianglesTask task = new DrawTrianglesTask(this);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(272077)];
            args[ResourceIds.GetInt(272081)] = "";
            ((AsyncTask)task).Execute(args);
        }

        private void RunSwapTriangles() {
            SwapTrianglesTask task = new SwapTrianglesTask(this);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(272085)];
            args[ResourceIds.GetInt(272089)] = "";
            ((AsyncTask)task).Execute(args);
        }

        /// <summary>
        /// The delete action runs SelectEntitiesTask, which accumulates triangle picks and removes
        /// them after confirmation.
        /// </summary>
        private void RunDeleteTriangles() {
            SelectEntitiesTask task = new SelectEntitiesTask(this);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(272093)];
            args[ResourceIds.GetInt(272097)] = "";
            ((AsyncTask)task).Execute(args);
        }

        /// <summary>
        /// Asks a yes/no question from a worker thread. It sets the mode and the bar, shows the
        /// prompt on the UI thread, then loops until a bar click changes CadInputMode away from
        /// NONE. Calling it on the UI thread would block the very click that ends the wait.
        /// </summary>
        private bool WaitForConfirmation(string strPrompt) {

            CadInputMode = (CADInputButtons)ResourceIds.GetInt(272137);
            SetCadInputMode((CADInputButtons)ResourceIds.GetInt(272141));

            RunOnUiThread(() => {
                _lytMain.Visibility = (ViewStates)ResourceIds.GetInt(352351);
                HideInputPanels();
                if (LabelInput == null)
                    LabelInput = this.FindViewById<PanelLabelInput>(ResourceIds.GetInt(352355));
                LabelInput.Visibility = (ViewStates)ResourceIds.GetInt(352359);
                LabelInput.Caption = strPrompt;
            });

            // Spins on the calling thread without sleeping. Only a write to CadInputMode from the
            // UI thread ends the loop.
            do {
            } while (CadInputMode == CADInputButtons.NONE);

            // The answer is true or false depending on whether the mode set by the click equals
            // the looked-up confirming value.
            if ((int)CadInputMode == ResourceIds.GetInt(272145))
                return ResourceIds.GetInt(272149) != 0;

            return ResourceIds.GetInt(272153) != 0;
        }

        /// <summary>
        /// Blocks a worker thread until a survey point is chosen, by a pick in the 2D view or by a
        /// name typed in the panel, or until the input mode ends the loop. On success, oTopo holds
        /// the point, a marker flashes at it and a toast shows its formatted coordinates.
        /// </summary>
        private bool SelectTopoPoint(string strPrompt, bool bOnlyLastSession, bool bForceSelect, bool bPaintPoint, out TTopoPoint oTopo) {

            bool bFound;
            bool bExit;
            bool bCreate;
            double dMinRange;
            string s;
            OsnapType osnapType;
            XYZPoint point;
            TTopoPoint selectedPoint = null;
            RectangleD rect;

            // Both the mode field and the bar layout are set before the UI update is queued, so
            // the loop below starts with a known mode.
            bFound = ResourceIds.GetInt(272157) != 0;
            oTopo = null;
            CadInputMode = (CADInputButtons)ResourceIds.GetInt(272161);
            SetCadInputMode((CADInputButtons)ResourceIds.GetInt(272165));

            // Queued to the UI thread, where it raises the zoom buttons, shows the point panel
            // with the prompt, clears and focuses the name field, and sets its SelectByCAD flag.
            RunOnUiThread(() => {
                _oCad.MoveZoomButtonsUp(ResourceIds.GetInt(352363));
                _lytMain.Visibility = (ViewStates)ResourceIds.GetInt(352367);
                HideInputPanels();
                if (TopoPointInput == null)
                    TopoPointInput = this.FindViewById<PanelTopoPointInput>(ResourceIds.GetInt(352371));
                TopoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(352375);
                TopoPointInput.Caption = strPrompt;
                ((TextView)TopoPointInput.EditComponent).Text = "";
                TopoPointInput.SelectByCAD = ResourceIds.GetInt(352379) != 0;
                ((TextView)TopoPointInput.EditComponent).RequestFocus();
            });

            // The exit flag and the snap symbol type are both looked up before the loop. The same
            // symbol type marks every found point.
            bExit = ResourceIds.GetInt(272169) != 0;
            osnapType = (OsnapType)ResourceIds.GetInt(272173);

            do {
                // First branch: the 2D view returned a picked point.
                if (_oCad.InputPoint(out point)) {

                    // The pick tolerance is a density-independent size converted to pixels and
                    // then to drawing units. For example, 10 dp on a screen with density 2 gives
                    // 20 px; at 0.05 drawing units per pixel that is a 1-unit radius.
                    dMinRange = _oCad.Pixel2Drawing(_oCad.DpToPixel(ResourceIds.GetSingle(272177)));

                    // The survey resolves the pick within dMinRange. It may open a choice menu
                    // whose result arrives through OnTopoPointSelected. When it reports bCreate,
                    // rect is an area the 2D view is moved to, and the loop asks again.
                    oTopo = _oDocument.Survey.SelectTopoPoint(
                        this, point.X, point.Y, dMinRange,
                        bOnlyLastSession, bForceSelect, new DialogMenuListItemInt64Click(OnTopoPointSelected),
                        out bCreate, out rect);

                    if (bCreate) {
                        RunOnUiThread(() => {
                            _oCad.SetCurrentView(rect, ResourceIds.GetInt(352383) != 0, ResourceIds.GetInt(352387) != 0);
                        });
                    }
                    else if (oTopo != null) {
                        //el marcador brilla y luego se apaga
                        point = oTopo.PointPosition;
                        // The point is copied to selectedPoint for the UI lambda, because oTopo is
                        // an out parameter and the lambda cannot capture it.
                        selectedPoint = oTopo;
                        bExit = ResourceIds.GetInt(272181) != 0;
                        bFound = ResourceIds.GetInt(272185) != 0;
                        RunOnUiThread(() => {
                            if (bPaintPoint)
                                selectedPoint.DrawWithLayer(_oDocument, _oCad, (DrawingMode)ResourceIds.GetInt(352391));
                            _oCad.DrawOsnapSymbol(osnapType, point.X, point.Y, point.Z.Value, ResourceIds.GetInt(352395), ResourceIds.GetInt(352399) != 0);
                        });
                        // The worker thread sleeps for a looked-up time while the snap symbol is
                        // on screen, then hides it. The exit and found flags are set again
                        // afterwards from looked-up values.
                        System.Threading.Thread.Sleep(ResourceIds.GetInt(272189));
                        _oCad.HideOsnapSymbol();
                        bExit = ResourceIds.GetInt(272193) != 0;
                        bFound = ResourceIds.GetInt(272197) != 0;
                    }
                }
                else if ((int)CadInputMode == ResourceIds.GetInt(272201)) {

                    //toma el punto del campo del panel y selecciona el punto

                    s = ((TextView)TopoPointInput.EditComponent).Text.Trim();
                    // Only a trimmed name longer than the looked-up length is searched. Otherwise
                    // the mode and exit flag are reset so the loop asks again.
                    if (s.Length > ResourceIds.GetInt(272205)) {

                        // Name lookup with two looked-up flags. On a miss, a not-found toast is
                        // shown on the UI thread and the exit flag stays as it was.
                        if (_oDocument.Survey.FindPointByName(s, ResourceIds.GetInt(272209) != 0, ResourceIds.GetInt(272213) != 0, out oTopo)) {

                            point = oTopo.PointPosition;
                            selectedPoint = oTopo;
                            bExit = ResourceIds.GetInt(272217) != 0;
                            bFound = ResourceIds.GetInt(272221) != 0;
                            RunOnUiThread(() => {
                                if (bPaintPoint)
                                    selectedPoint.DrawWithLayer(_oDocument, _oCad, (DrawingMode)ResourceIds.GetInt(352403));
                                _oCad.DrawOsnapSymbol(osnapType, point.X, point.Y, point.Z.Value, ResourceIds.GetInt(352407), ResourceIds.GetInt(352411) != 0);
                            });
                            System.Threading.Thread.Sleep(ResourceIds.GetInt(272225));
                            _oCad.HideOsnapSymbol();
                        }
                        else
                            RunOnUiThread(ShowPointNotFound);
                    }
                    else {
                        CadInputMode = (CADInputButtons)ResourceIds.GetInt(272229);  //nos obliga a repetir el bucle
                        bExit = ResourceIds.GetInt(272233) != 0;
                    }
                }
                else
                    bExit = ResourceIds.GetInt(272237) != 0;

            } while (!bExit);

            // The found point's coordinates are formatted by the document's line store and shown
            // in a toast on the UI thread.
            if (bFound) {
                string message = _oDocument.LineStore.FormatPoint(point);
                RunOnUiThread(() => {
                    MIRITIA.Core.Toast.MakeText(this, message, (ToastLength)ResourceIds.GetInt(352415)).Show();
                });
            }

            return bFound;
        }

        /// <summary>
        /// Makes one pick and adds the entities found in a square window around it to listSelected.
        /// This method never clears the list, and SelectEntitiesTask passes the same list on every
        /// call, so picks accumulate. It returns true once the list count exceeds a looked-up
        /// threshold.
        /// </summary>
        private bool SelectTriangles(string strPrompt, int[] aCodeIds, bool bForceSelect, out XYZPoint pnt, List<CadEntity> listSelected) {

            bool bSelected;
            RectangleD rect = new RectangleD();
            double dMinRg;

            // The result starts from a looked-up value and is changed only when a pick succeeds
            // and enough entities are selected.
            bSelected = ResourceIds.GetInt(272241) != 0;
            CadInputMode = (CADInputButtons)ResourceIds.GetInt(272245);
            SetCadInputMode((CADInputButtons)ResourceIds.GetInt(272249));

            RunOnUiThread(() => {
                _oCad.MoveZoomButtonsUp(ResourceIds.GetInt(352419));
                _lytMain.Visibility = (ViewStates)ResourceIds.GetInt(352423);
                HideInputPanels();
                if (LabelInput == null)
                    LabelInput = this.FindViewById<PanelLabelInput>(ResourceIds.GetInt(352427));
                LabelInput.Visibility = (ViewStates)ResourceIds.GetInt(352431);
                LabelInput.Caption = strPrompt;
            });

            // The window is centred on the pick with half-side dMinRg. For example, a pick at
            // (100,50) with dMinRg 2 gives the rectangle (98,48)-(102,52).
            if (_oCad.InputPoint(out pnt)) {
                dMinRg = _oCad.Pixel2Drawing(_oCad.DpToPixel(ResourceIds.GetSingle(272253)));
                rect.X1 = pnt.X - dMinRg;
                rect.Y1 = pnt.Y - dMinRg;
                rect.X2 = pnt.X + dMinRg;
                rect.Y2 = pnt.Y + dMinRg;
                // The selection is limited to the entity codes in aCodeIds and uses a looked-up
                // selection type. The results are appended to listSelected through the 2D view.
                _oDocument.SelectEntities(ResourceIds.GetInt(272257) != 0, bForceSelect, ResourceIds.GetInt(272261) != 0, aCodeIds, rect, (SelectionType)ResourceIds.GetInt(272265), _oCad, listSelected);
                if (listSelected.Count > ResourceIds.GetInt(272269))
                    bSelected = ResourceIds.GetInt(272273) != 0;
            }

            return bSelected;
        }

        /// <summary>
        /// Same pick-and-window routine as SelectTriangles, but it first changes one bar button's
        /// visibility. It succeeds only when the list count equals a looked-up value, which lets
        /// SwapTrianglesTask read two entries from it.
        /// </summary>
        private bool SelectTrianglePair(string strPrompt, int[] aCodeIds, bool bForceSelect, out XYZPoint pnt, List<CadEntity> listSelected) {

            bool bSelected;
            RectangleD rect = new RectangleD();
            double dMinRg;

            bSelected = ResourceIds.GetInt(272277) != 0;
            CadInputMode = (CADInputButtons)ResourceIds.GetInt(272281);
            SetCadInputMode((CADInputButtons)ResourceIds.GetInt(272285));

            RunOnUiThread(() => {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(352435), (ViewStates)ResourceIds.GetInt(352439));
                _oCad.MoveZoomButtonsUp(ResourceIds.GetInt(352443));
                _lytMain.Visibility = (ViewStates)ResourceIds.GetInt(352447);
                HideInputPanels();
                if (LabelInput == null)
                    LabelInput = this.FindViewById<PanelLabelInput>(ResourceIds.GetInt(352451));
                LabelInput.Visibility = (ViewStates)ResourceIds.GetInt(352455);
                LabelInput.Caption = strPrompt;
            });

            if (_oCad.InputPoint(out pnt)) {
                dMinRg = _oCad.Pixel2Drawing(_oCad.DpToPixel(ResourceIds.GetSingle(272289)));
                rect.X1 = pnt.X - dMinRg;
                rect.Y1 = pnt.Y - dMinRg;
                rect.X2 = pnt.X + dMinRg;
                rect.Y2 = pnt.Y + dMinRg;
                _oDocument.SelectEntities(ResourceIds.GetInt(272293) != 0, bForceSelect, ResourceIds.GetInt(272297) != 0, aCodeIds, rect, (SelectionType)ResourceIds.GetInt(272301), _oCad, listSelected);
                // An equality test rather than a threshold, so too few or too many hits both
                // return the initial result.
                if (listSelected.Count == ResourceIds.GetInt(272305))
                    bSelected = ResourceIds.GetInt(272309) != 0;
            }

            return bSelected;
        }

        /// <summary>
        /// Shows a toast and therefore must run on the UI thread; SelectTopoPoint calls it through
        /// RunOnUiThread.
        /// </summary>
        private void ShowPointNotFound() {
            MIRITIA.Core.Toast.MakeText(this, _oStrings[ResourceIds.GetInt(272713)], (ToastLength)ResourceIds.GetInt(272717)).Show();
        }


        #region Events

        #region GUI events

        #region Buttons

        /// <summary>
        /// Handler of the extra button on the 2D and 3D views, also used when the map returns. With
        /// the 2D view visible it opens a popup offering the map and the 3D view; from any other
        /// view it goes back to 2D.
        /// </summary>
        private void fExtraCadButtonsClick(object sender, EventArgs e)
        {
            // A new popup is built on each click and anchored to the tapped ImageView. This
            // handler therefore assumes the sender is an ImageView.
            if (_oCad.Visibility == ViewStates.Visible) {
                _oCad.ShowZoomButtons();

                QuickAction qMap = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272101)),
                   _oStrings[ResourceIds.GetInt(272105)], (long)ResourceIds.GetInt(272109));
                QuickAction q3D = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272113)),
                   _oStrings[ResourceIds.GetInt(272117)], (long)ResourceIds.GetInt(272121));

                QuickActionBar quickActionBar = new QuickActionBar(this);
                quickActionBar.AddQuickAction(qMap);
                quickActionBar.AddQuickAction(q3D);
                quickActionBar.Show((ImageView)sender);
                quickActionBar.SetOnQuickActionClickListener(this);
                return;
            }

            ShowCad();
        }

        /// <summary>
        /// Handles both popups. The map and 3D tags are checked first; any other tag is treated as
        /// a 3D preset, but only when it comes from the preset popup.
        /// </summary>
        public void OnQuickActionClicked(QuickActionWidget widget, int position, int tag) {
            if (tag == ResourceIds.GetInt(272125)) {
                ShowMap();
                return;
            }
            if (tag == ResourceIds.GetInt(272129)) {
                DoParametersGLS();
                return;
            }
            if (widget == _cadExtraButtonsQuickActionBar) {
                DoVisualParameters(tag);
            }
        }

        /// <summary>
        /// Shared close handler, applied in priority order. From 3D it returns to 2D. During a task
        /// it aborts input and resets the running flag so the task loop can end. Otherwise it
        /// closes the activity.
        /// </summary>
        private void fCloseCadClick(object sender, EventArgs e) {
            if (_oCad3D != null && _oCad3D.Visibility == ViewStates.Visible) {
                ShowCad();
                return;
            }
            if (isTaskRunning) {
                _oCad.Abort();
                isTaskRunning = ResourceIds.GetInt(272133) != 0;
                return;
            }
            this.Finish();
        }

        /// <summary>
        /// Runs after each 2D regeneration. It redraws the active surface and the survey points,
        /// then calls the running task's overlay callback so the selection stays visible.
        /// </summary>
        private void fRefreshCadDevs(object sender, EventArgs e) {
            if (_oActiveSurface != null) {
                _oDocument.RegenSurface(_oCad, _oActiveSurface);
                List<CadEntity> entities = new List<CadEntity>();
                _oDocument.Survey.TopoPoints.RegenCad(_oDocument, _oCad, entities);
                if (ExternalRegenHandler != null)
                    ExternalRegenHandler();
            }
        }

        /// <summary>
        /// Supplies the 2D view with a point count, either for the current view rectangle or for
        /// the whole survey.
        /// </summary>
        private void fCadOnCountTopoPoints(bool bInView, out int iCount) {
            if (bInView) {
                _oDocument.CountTopoPointsInView(_oCad.GetCurrentView(), out iCount);
                return;
            }
            _oDocument.CountTopoPoints(out iCount);
        }

        #endregion

        /// <summary>
        /// Switches to the map view. If InitializeMap or any later step throws, the catch falls
        /// back to the 2D view, so the user never stays on a half-initialized map.
        /// </summary>
        private void ShowMap() {
            try {
                _oMap.InitializeMap(this, ResourceIds.GetInt(272313) != 0);
                _oCad.Visibility = (ViewStates)ResourceIds.GetInt(272317);
                _oMap.Visibility = (ViewStates)ResourceIds.GetInt(272321);

                this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272325), (ViewStates)ResourceIds.GetInt(272329));
                this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272333), (ViewStates)ResourceIds.GetInt(272337));
                this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272341), (ViewStates)ResourceIds.GetInt(272345));
                this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272349), (ViewStates)ResourceIds.GetInt(272353));
            }
            catch {
                ShowCad();
            }
        }

        /// <summary>
        /// Returns to the 2D view. It hides the GPS marker and the map, hides the 3D view if it
        /// exists, resets four bar buttons and shows the 2D view with its zoom buttons.
        /// </summary>
        private void ShowCad() {
            if (_oMap != null) {
                _oMap.HideGPSPosition();
                _oMap.Visibility = (ViewStates)ResourceIds.GetInt(272389);
            }
            if (_oCad3D != null)
                _oCad3D.Visibility = (ViewStates)ResourceIds.GetInt(272393);

            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272397), (ViewStates)ResourceIds.GetInt(272401));
            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272405), (ViewStates)ResourceIds.GetInt(272409));
            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272413), (ViewStates)ResourceIds.GetInt(272417));
            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272421), (ViewStates)ResourceIds.GetInt(272425));

            // Sets the 2D view's temporary layer flag from a looked-up value before the view
            // becomes visible.
            _oCad.SetTemporaryLayer(ResourceIds.GetInt(272429) != 0);
            _oCad.Visibility = (ViewStates)ResourceIds.GetInt(272433);
            _oCad.ShowZoomButtons();

            // The repaint flag and the stored _bProperties are both set from looked-up values
            // afterwards. The order matters because RepaintSurface itself resets _bProperties.
            RepaintSurface(ResourceIds.GetInt(272437) != 0);
            _bProperties = ResourceIds.GetInt(272441) != 0;
        }

        /// <summary>
        /// Reuses the extra-button logic, so returning from the map switches to 2D unless the 2D
        /// view is already visible.
        /// </summary>
        private void fMapReturn(object sender, EventArgs e)
        {
            fExtraCadButtonsClick(sender, e);
        }

        /// <summary>
        /// Only the initial load chooses between the document's online map and its offline map. The
        /// survey points are reloaded on every call, as the existing comment notes.
        /// </summary>
        private void fLoadOSMData(OsmMapViewer sender, bool bInitMap) {
            if (bInitMap) {
                if (_oDocument.MapSettings.OnlineMode)
                {
                    _oMap.CurrentMapOnline = _oDocument.MapSettings.MapOnline;
                }
                else
                {
                    _oMap.SetOfflineMap(_oDocument.MapSettings.MapOnffline);
                }
            }

            //siempre hay que recargar las coordenadas
            _oDocument.Survey.TopoPoints.RegenOsmMap(_oDocument, sender);
        }

        /// <summary>
        /// Passes the online or the offline WMS server list to the map. LINQ ToList makes a new
        /// list, so the map gets a copy rather than the document's collection.
        /// </summary>
        private void fLoadWMS(bool bOnline) {

            List<TWMSMap_Server> lst = null;
            if (bOnline) {
                lst = _oDocument.MapSettings.WMSOnlineList.ToList<TWMSMap_Server>();
            }else {
                lst = _oDocument.MapSettings.WMSOfflineList.ToList<TWMSMap_Server>();
            }

            if(lst != null) {
                _oMap.LoadWMSLayer(lst, bOnline, ResourceIds.GetInt(272445) != 0);
            }
        }

        /// <summary>
        /// Draws the active surface on the map after each map regeneration. Nothing is drawn when
        /// there is no active surface.
        /// </summary>
        private void fRefreshOsmMapDevs(OsmMapViewer osmControl) {
            if(_oActiveSurface != null)
                _oActiveSurface.RegenOsmMap(osmControl);
        }

        /// <summary>
        /// Opens map selection with a looked-up request code. The chosen map comes back through
        /// OnActivityResult and dlgSelectMap.SetMap.
        /// </summary>
        private void fChangeMap() {
            XPAD.MAP.dlgSelectMap.SelectMap(this, ResourceIds.GetInt(272449), _oMap);
        }


        #region 3D CAD

        /// <summary>
        /// Creates the 3D viewer on first use only. It wires the close and extra buttons, the
        /// scene-extent and entity-loading callbacks, and adds the viewer to the container with
        /// layout rules and a visibility from looked-up values.
        /// </summary>
        private void CreateGLSCAD()
        {
            if (_oCad3D == null)
            {
                RelativeLayout contenedor = this.FindViewById<RelativeLayout>(ResourceIds.GetInt(272453));

                _oCad3D = new GL3DViewer(this);

                _oCad3D.OnClose += fCloseCadClick;

                _oCad3D.AddExternalButton(
                    ResourceIds.GetInt(272457),
                    fExtraCadButtonsClick);

                // The 3D scene asks for its extent and its entities through these events, so the
                // viewer itself holds no reference to the document.
                _oCad3D.GLView.OnGetSceneParameters += fGetScnParams;
                _oCad3D.GLView.OnLoadEntities += LoadSurfaces3D;

                RelativeLayout.LayoutParams viewParam = new RelativeLayout.LayoutParams(
                    ResourceIds.GetInt(272461), ResourceIds.GetInt(272465));
                viewParam.AddRule((LayoutRules)ResourceIds.GetInt(272469), ResourceIds.GetInt(272473));
                viewParam.AddRule((LayoutRules)ResourceIds.GetInt(272477), ResourceIds.GetInt(272481));

                // The viewer is inserted at a looked-up child index of the container rather than
                // appended.
                contenedor.AddView(_oCad3D, ResourceIds.GetInt(272485), viewParam);
                _oCad3D.Visibility = (ViewStates)ResourceIds.GetInt(272489);

            }
        }

        /// <summary>
        /// Switches to the 3D view. It aborts CAD input, creates the viewer if needed, hides
        /// whichever of the 2D or map views is visible, shows the 3D viewer, adjusts four bar
        /// buttons and repaints.
        /// </summary>
        private void DoParametersGLS()
        {
            _oCad.Abort();

            CreateGLSCAD();

            // Only one source view is hidden. The 2D view is checked before the map, mirroring the
            // visibility order RepaintSurface uses.
            if (_oCad.Visibility == ViewStates.Visible)
            {
                _oCad.SetTemporaryLayer(ResourceIds.GetInt(272493) != 0);
                _oCad.Visibility = (ViewStates)ResourceIds.GetInt(272497);
            }
            else if (_oMap.Visibility == ViewStates.Visible)
            {
                _oMap.HideGPSPosition();
                _oMap.Visibility = (ViewStates)ResourceIds.GetInt(272501);
            }

            _oCad3D.Visibility = (ViewStates)ResourceIds.GetInt(272505);

            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272509), (ViewStates)ResourceIds.GetInt(272513));
            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272517), (ViewStates)ResourceIds.GetInt(272521));
            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272525), (ViewStates)ResourceIds.GetInt(272529));
            this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(272533), (ViewStates)ResourceIds.GetInt(272537));

            RepaintSurface(ResourceIds.GetInt(272541) != 0);
            _bProperties = ResourceIds.GetInt(272545) != 0;
        }

        /// <summary>
        /// The 3D scene extent comes from the 2D drawing's extension, so both views frame the same
        /// region.
        /// </summary>
        private void fGetScnParams(out Rectangle3D ext)
        {
            ext = _oCad.GetDrawingExtension(ResourceIds.GetInt(272549) != 0);
        }

        /// <summary>
        /// Only the active surface is loaded into the 3D viewer; survey points are not added here.
        /// </summary>
        private void LoadSurfaces3D(GL3DRenderer painter, List<GLBasicEntity> Entities)
        {
            _oActiveSurface.RegenGL3DViewer(painter, Entities);
        }

        #endregion


        /// <summary>
        /// Opens the 3D preset popup anchored to the bottom bar. The nine actions are created only
        /// on the first call; later calls just show the cached popup.
        /// </summary>
        private void DoVisualParameters(ToolBar arg) {

            if (_cadExtraButtonsQuickActionBar == null) {
                _cadExtraButtonsQuickActionBar = new QuickActionBar(this, ResourceIds.GetInt(272553) != 0, ResourceIds.GetInt(272557) != 0);
                QuickAction q1 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272561)),
                   _oStrings[ResourceIds.GetInt(272565)], (long)ResourceIds.GetInt(272569));
                QuickAction q2 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272573)),
                   _oStrings[ResourceIds.GetInt(272577)], (long)ResourceIds.GetInt(272581));
                QuickAction q3 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272585)),
                   _oStrings[ResourceIds.GetInt(272589)], (long)ResourceIds.GetInt(272593));
                QuickAction q4 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272597)),
                   _oStrings[ResourceIds.GetInt(272601)], (long)ResourceIds.GetInt(272605));
                QuickAction q5 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272609)),
                   _oStrings[ResourceIds.GetInt(272613)], (long)ResourceIds.GetInt(272617));
                QuickAction q6 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272621)),
                   _oStrings[ResourceIds.GetInt(272625)], (long)ResourceIds.GetInt(272629));
                QuickAction q7 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272633)),
                   _oStrings[ResourceIds.GetInt(272637)], (long)ResourceIds.GetInt(272641));
                QuickAction q8 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272645)),
                   _oStrings[ResourceIds.GetInt(272649)], (long)ResourceIds.GetInt(272653));
                QuickAction q9 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(272657)),
                   _oStrings[ResourceIds.GetInt(272661)], (long)ResourceIds.GetInt(272665));

                _cadExtraButtonsQuickActionBar.AddQuickAction(q1);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q2);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q3);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q4);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q5);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q6);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q7);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q8);
                _cadExtraButtonsQuickActionBar.AddQuickAction(q9);

                // The listener is this activity, so a choice arrives in OnQuickActionClicked and
                // is routed to DoVisualParameters(int) by the widget comparison there.
                _cadExtraButtonsQuickActionBar.SetOnQuickActionClickListener(this);
            }

            _cadExtraButtonsQuickActionBar.Show(arg);
        }

        /// <summary>
        /// Maps a popup tag to one of nine camera presets on the 3D viewer. Each call dereferences
        /// _oCad3D, so the 3D viewer must have been created first. An unmatched tag does nothing.
        /// </summary>
        private void DoVisualParameters(int iItem) {
            if (iItem == ResourceIds.GetInt(272669)) { _oCad3D.GLView.TopView(); return; }
            if (iItem == ResourceIds.GetInt(272673)) { _oCad3D.GLView.FrontView(); return; }
            if (iItem == ResourceIds.GetInt(272677)) { _oCad3D.GLView.BackView(); return; }
            if (iItem == ResourceIds.GetInt(272681)) { _oCad3D.GLView.LeftView(); return; }
            if (iItem == ResourceIds.GetInt(272685)) { _oCad3D.GLView.RightView(); return; }
            if (iItem == ResourceIds.GetInt(272689)) { _oCad3D.GLView.SWIsoView(); return; }
            if (iItem == ResourceIds.GetInt(272693)) { _oCad3D.GLView.SEIsoView(); return; }
            if (iItem == ResourceIds.GetInt(272697)) { _oCad3D.GLView.NEIsoView(); return; }
            if (iItem == ResourceIds.GetInt(272701)) { _oCad3D.GLView.NWIsoView(); }
        }
        #endregion

        #endregion


        /// <summary>
        /// Builds triangles from three survey points picked in turn. The nested loops keep the
        /// first point while triangles are added. The picked points and their flags are fields so
        /// DrawSelection can redraw them, both directly and when the 2D view regenerates through
        /// ExternalRegenHandler.
        /// </summary>
        private class DrawTrianglesTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private dlgSurfaceView _owner;
            /// <summary>
            /// Each flag tells DrawSelection whether the matching point field currently counts as
            /// picked. A point field may still hold a stale point after its flag is reset.
            /// </summary>
            private bool _bFirstSelected;
            private bool _bSecondSelected;
            private bool _bThirdSelected;
            private TTopoPoint _oPoint1;
            private TTopoPoint _oPoint2;
            private TTopoPoint _oPoint3;

            public DrawTrianglesTask(dlgSurfaceView owner) {
                _owner = owner;
            }

            /// <summary>
            /// Runs on the UI thread before the worker starts. It sets the running flag and the
            /// mode so the bottom bar steers this task from the first click.
            /// </summary>
            protected override void OnPreExecute() {
                _owner.isTaskRunning = ResourceIds.GetInt(272725) != 0;
                _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(272729);
            }

            /// <summary>
            /// The result is true once at least one triangle has been saved. OnPostExecute then
            /// also saves the surface.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params) {
                bool bSaved = ResourceIds.GetInt(272733) != 0;
                _bFirstSelected = ResourceIds.GetInt(272737) != 0;
                _bSecondSelected = ResourceIds.GetInt(272741) != 0;
                _bThirdSelected = ResourceIds.GetInt(272745) != 0;
                _oPoint1 = null;
                _oPoint2 = null;
                _oPoint3 = null;
                // Installed before any picking, so a regeneration during selection redraws the
                // partial triangle.
                _owner.ExternalRegenHandler = new EventOnExternalTaskRegen(DrawSelection);
                try {
                    try {
                        // Outer loop: one pass per first vertex, using the prompt and flags for
                        // the first point. It ends when ShouldContinueTask fails or no point is
                        // selected.
                        while (_owner.ShouldContinueTask() && _owner.SelectTopoPoint(_owner._oStrings[ResourceIds.GetInt(272865)], ResourceIds.GetInt(272869) != 0, ResourceIds.GetInt(272873) != 0, ResourceIds.GetInt(272877) != 0, out _oPoint1)) {
                            _bFirstSelected = ResourceIds.GetInt(272749) != 0;
                            DrawSelection();
                            // Second vertex, kept while third vertices are tried against the same
                            // first two points.
                            while (_owner.ShouldContinueTask() && _owner.SelectTopoPoint(_owner._oStrings[ResourceIds.GetInt(272845)], ResourceIds.GetInt(272849) != 0, ResourceIds.GetInt(272853) != 0, ResourceIds.GetInt(272857) != 0, out _oPoint2)) {
                                _bSecondSelected = ResourceIds.GetInt(272753) != 0;
                                DrawSelection();
                                // Third vertex. Every pass ends with the break below, whether or
                                // not a triangle was created.
                                while (_owner.ShouldContinueTask() && _owner.SelectTopoPoint(_owner._oStrings[ResourceIds.GetInt(272825)], ResourceIds.GetInt(272829) != 0, ResourceIds.GetInt(272833) != 0, ResourceIds.GetInt(272837) != 0, out _oPoint3)) {
                                    _bThirdSelected = ResourceIds.GetInt(272757) != 0;
                                    DrawSelection();
                                    // All three pairwise 2D distances must exceed their looked-up
                                    // tolerances. For example, with a tolerance of 0.01, vertices
                                    // at (0,0) and (0.005,0) are only 0.005 apart, so no triangle
                                    // is created.
                                    if (Maths.Distance2D(_oPoint1.PointPosition, _oPoint2.PointPosition) > ResourceIds.GetDouble(272761)) {
                                        if (Maths.Distance2D(_oPoint1.PointPosition, _oPoint3.PointPosition) > ResourceIds.GetDouble(272769)) {
                                            if (Maths.Distance2D(_oPoint2.PointPosition, _oPoint3.PointPosition) > ResourceIds.GetDouble(272777)) {
                                                System.Threading.Thread.Sleep(ResourceIds.GetInt(272785));
                                                TSurfaceTriangle triangle = new TSurfaceTriangle();
                                                // The new triangle records the surface id in
                                                // SecondaryFlags and each vertex's DataFlags as its
                                                // point id, alongside a copy of the point positions.
                                                triangle.SecondaryFlags = _owner._oActiveSurface.SurfaceID;
                                                triangle.IDTPoint1 = _oPoint1.DataFlags;
                                                triangle.Point1 = _oPoint1.PointPosition;
                                                triangle.IDTPoint2 = _oPoint2.DataFlags;
                                                triangle.Point2 = _oPoint2.PointPosition;
                                                triangle.IDTPoint3 = _oPoint3.DataFlags;
                                                triangle.Point3 = _oPoint3.PointPosition;
                                                // The triangle is saved to the model path before it
                                                // is added to the surface, drawn with its three
                                                // vertices and registered with the document.
                                                triangle.Save(_owner._oDocument.FileName_ModelPath);
                                                _owner._oActiveSurface.Triangles.Add(triangle);
                                                triangle.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(272789));
                                                _oPoint3.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(272793));
                                                _oPoint2.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(272797));
                                                _oPoint1.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(272801));
                                                _owner._oDocument.RegisterTriangle(triangle);
                                                Repaint();
                                                // After a save, the result is set and all three
                                                // selection flags are reset from looked-up values
                                                // for the next triangle.
                                                bSaved = ResourceIds.GetInt(272805) != 0;
                                                _bFirstSelected = ResourceIds.GetInt(272809) != 0;
                                                _bSecondSelected = ResourceIds.GetInt(272813) != 0;
                                                _bThirdSelected = ResourceIds.GetInt(272817) != 0;
                                            }
                                        }
                                    }
                                    // Reached after any third pick: the surface area is reset, the
                                    // mode is set from a looked-up value and the third-point loop
                                    // ends.
                                    _owner._oActiveSurface.ResetArea();
                                    _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(272821);
                                    break;
                                }
                                _bThirdSelected = ResourceIds.GetInt(272841) != 0;
                                // Leaves the second-point loop after a save or when the mode is
                                // NONE. Otherwise another second point is requested for the same
                                // first point.
                                if (bSaved || _owner.CadInputMode == CADInputButtons.NONE) {
                                    Repaint();
                                    break;
                                }
                            }
                            // The second-point flag is reset and the overlay redrawn before the
                            // outer loop asks for a new first point.
                            _bSecondSelected = ResourceIds.GetInt(272861) != 0;
                            DrawSelection();
                        }
                    }
                    catch {
                    }
                }
                finally {
                    // Cleared on every exit path, including a swallowed exception, so later
                    // regenerations no longer call into this task.
                    _owner.ExternalRegenHandler = null;
                }
                return bSaved;
            }

            /// <summary>
            /// Runs on the UI thread. The surface is saved only if a triangle was saved, then the
            /// view is repainted, the idle screen restored and the running flag reset.
            /// </summary>
            protected override void OnPostExecute(bool result) {
                if (result)
                    _owner._oActiveSurface.Save(_owner._oDocument.FileName_ModelPath);
                Repaint();
                _owner.RefreshOnUiThread();
                _owner.isTaskRunning = ResourceIds.GetInt(272881) != 0;
            }

            /// <summary>
            /// Every repaint goes through the UI thread because the task calls it from its worker
            /// thread.
            /// </summary>
            private void Repaint() {
                _owner.RunOnUiThread(() => _owner._oCad.Repaint());
            }

            /// <summary>
            /// Draws the pick overlay. Edge 1–2 appears once two points are picked; edges 2–3 and
            /// 3–1 appear once the third is picked; each picked point gets a mark. Z.Value needs
            /// every drawn point to have an elevation, otherwise the Nullable throws.
            /// </summary>
            private void DrawSelection() {
                bool bDrawing = _owner._oCad.BeginDrawSelected();
                if (_bFirstSelected) {
                    if (_oPoint1 != null && _bSecondSelected && _oPoint2 != null)
                        _owner._oCad.DrawLineSelected(_oPoint1.PointPosition.X, _oPoint1.PointPosition.Y, _oPoint1.PointPosition.Z.Value, _oPoint2.PointPosition.X, _oPoint2.PointPosition.Y, _oPoint2.PointPosition.Z.Value);
                }
                if (_bSecondSelected && _oPoint2 != null && _bThirdSelected && _oPoint3 != null) {
                    _owner._oCad.DrawLineSelected(_oPoint2.PointPosition.X, _oPoint2.PointPosition.Y, _oPoint2.PointPosition.Z.Value, _oPoint3.PointPosition.X, _oPoint3.PointPosition.Y, _oPoint3.PointPosition.Z.Value);
                    _owner._oCad.DrawLineSelected(_oPoint3.PointPosition.X, _oPoint3.PointPosition.Y, _oPoint3.PointPosition.Z.Value, _oPoint1.PointPosition.X, _oPoint1.PointPosition.Y, _oPoint1.PointPosition.Z.Value);
                }
                if (_bFirstSelected && _oPoint1 != null)
                    _owner._oCad.DrawMarkPoint(_oPoint1.PointPosition.X, _oPoint1.PointPosition.Y, _oPoint1.PointPosition.Z.Value);
                if (_bSecondSelected && _oPoint2 != null)
                    _owner._oCad.DrawMarkPoint(_oPoint2.PointPosition.X, _oPoint2.PointPosition.Y, _oPoint2.PointPosition.Z.Value);
                if (_bThirdSelected && _oPoint3 != null)
                    _owner._oCad.DrawMarkPoint(_oPoint3.PointPosition.X, _oPoint3.PointPosition.Y, _oPoint3.PointPosition.Z.Value);
                // EndDrawSelected is called only when BeginDrawSelected returned true, so begin
                // and end stay paired.
                if (bDrawing)
                    _owner._oCad.EndDrawSelected();
            }
        }

        /// <summary>
        /// Deletes triangles. It accumulates picks into one list, asks for confirmation showing the
        /// count, then removes the triangles from the surface, the document and the 2D view, or
        /// unselects them if the answer is no.
        /// </summary>
        private class SelectEntitiesTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private dlgSurfaceView _owner;
            /// <summary>
            /// One list is kept for the whole task, so every pick adds to the same selection that
            /// DrawSelection outlines.
            /// </summary>
            private List<CadEntity> _listSelected;

            public SelectEntitiesTask(dlgSurfaceView owner) {
                _owner = owner;
            }

            /// <summary>
            /// Sets the running flag and mode on the UI thread before selection starts, the same
            /// way DrawTrianglesTask does.
            /// </summary>
            protected override void OnPreExecute() {
                _owner.isTaskRunning = ResourceIds.GetInt(272885) != 0;
                _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(272889);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params) {
                bool bDeleted = ResourceIds.GetInt(272893) != 0;
                _owner.ExternalRegenHandler = new EventOnExternalTaskRegen(DrawSelection);
                try {
                    try {
                        XYZPoint pnt;
                        int[] aCodeIds;
                        string sCount;
                        TSurfaceTriangle triangle;
                        int i;
                        // The code filter holds one looked-up entity code at a looked-up index. It
                        // limits SelectTriangles to the entities this task may delete.
                        int[] codes = new int[ResourceIds.GetInt(272897)];
                        codes[ResourceIds.GetInt(272901)] = ResourceIds.GetInt(272905);
                        aCodeIds = codes;
                        _listSelected = new List<CadEntity>();
                        sCount = "";
                        // Each pass adds picks to the selection. Once the count passes a looked-up
                        // threshold, the prompt ends with the count wrapped in two StringTable
                        // strings, for example the prompt followed by those strings around "3".
                        while (_owner.ShouldContinueTask() && _owner.SelectTriangles(_owner._oStrings[ResourceIds.GetInt(272913)] + sCount, aCodeIds, ResourceIds.GetInt(272917) != 0, out pnt, _listSelected)) {
                            if (_listSelected.Count > ResourceIds.GetInt(272909))
                                sCount = StringTable.GetString2(2669) + _listSelected.Count.ToString() + StringTable.GetString2(2681);
                            DrawSelection();
                        }
                        // Confirmation is asked only when something is selected and the mode
                        // equals the looked-up value set by the ending click. Any other ending
                        // discards the selection.
                        if (_listSelected.Count > ResourceIds.GetInt(272921) && (int)_owner.CadInputMode == ResourceIds.GetInt(272925)) {
                            if (_owner.WaitForConfirmation(_owner._oStrings[ResourceIds.GetInt(272929)] + StringTable.GetString2(2669) + _listSelected.Count.ToString() + StringTable.GetString2(2681))) {
                                // The cast assumes every selected entity is a TSurfaceTriangle,
                                // which relies on the code filter used during selection.
                                for (i = ResourceIds.GetInt(272933); i < _listSelected.Count; i += ResourceIds.GetInt(272937)) {
                                    triangle = (TSurfaceTriangle)_listSelected[i];
                                    _owner._oActiveSurface.Triangles.RemoveEntity(triangle);
                                }
                                // The zoom-all extent recalculation flag is set before the
                                // entities are deleted from the document and the 2D view, then the
                                // selection is reset and the area recalculated.
                                _owner._oCad.ZoomAllRecalcExtView = ResourceIds.GetInt(272941) != 0;
                                _owner._oDocument.DeleteEntities(_owner._oCad, _listSelected, ResourceIds.GetInt(272945) != 0);
                                _owner._oCad.ResetSelection();
                                Repaint();
                                _owner._oActiveSurface.ResetArea();
                                bDeleted = ResourceIds.GetInt(272949) != 0;
                            }
                            else {
                                // A rejected confirmation keeps the surface unchanged. It only
                                // clears the highlight and the list, and the result comes from a
                                // looked-up value.
                                _owner._oCad.ResetSelection();
                                _owner._oDocument.UnselectEntities(_owner._oCad, _listSelected);
                                _listSelected.Clear();
                                bDeleted = ResourceIds.GetInt(272953) != 0;
                            }
                            _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(272957);
                        }
                        else {
                            _owner._oCad.ResetSelection();
                            _owner._oDocument.UnselectEntities(_owner._oCad, _listSelected);
                            _listSelected.Clear();
                            bDeleted = ResourceIds.GetInt(272961) != 0;
                            _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(272965);
                        }
                    }
                    catch {
                    }
                }
                finally {
                    _owner.ExternalRegenHandler = null;
                }
                return bDeleted;
            }

            /// <summary>
            /// Saves the surface if something was deleted. A full Regen is used rather than a
            /// repaint, so removed triangles disappear from the redrawn drawing.
            /// </summary>
            protected override void OnPostExecute(bool result) {
                if (result)
                    _owner._oActiveSurface.Save(_owner._oDocument.FileName_ModelPath);
                _owner._oCad.Regen();
                _owner.RefreshOnUiThread();
                _owner.isTaskRunning = ResourceIds.GetInt(272969) != 0;
            }

            private void Repaint() {
                _owner.RunOnUiThread(() => _owner._oCad.Repaint());
            }

            /// <summary>
            /// Outlines each selected entity whose EntityType equals the looked-up value as three
            /// edges. Other entity types in the list are skipped.
            /// </summary>
            private void DrawSelection() {
                bool bDrawing = _owner._oCad.BeginDrawSelected();
                if (_listSelected.Count > ResourceIds.GetInt(272973)) {
                    TSurfaceTriangle triangle;
                    for (int i = ResourceIds.GetInt(272977); i < _listSelected.Count; i += ResourceIds.GetInt(272985)) {
                        if (_listSelected[i].EntityType() == ResourceIds.GetInt(272981)) {
                            triangle = _listSelected[i] as TSurfaceTriangle;
                            _owner._oCad.DrawLineSelected(triangle.Point1.X, triangle.Point1.Y, triangle.Point1.Z.Value, triangle.Point2.X, triangle.Point2.Y, triangle.Point2.Z.Value);
                            _owner._oCad.DrawLineSelected(triangle.Point2.X, triangle.Point2.Y, triangle.Point2.Z.Value, triangle.Point3.X, triangle.Point3.Y, triangle.Point3.Z.Value);
                            _owner._oCad.DrawLineSelected(triangle.Point3.X, triangle.Point3.Y, triangle.Point3.Z.Value, triangle.Point1.X, triangle.Point1.Y, triangle.Point1.Z.Value);
                        }
                    }
                }
                if (bDrawing)
                    _owner._oCad.EndDrawSelected();
            }
        }

        /// <summary>
        /// Flips the shared diagonal of two adjacent triangles. When their common edge is crossed
        /// by the segment joining the two opposite vertices, both triangles are rewritten to share
        /// that segment instead.
        /// </summary>
        private class SwapTrianglesTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private dlgSurfaceView _owner;
            private List<CadEntity> _listSelected;
            /// <summary>
            /// Both triangles are fields so DrawSelection can outline the pair during
            /// regenerations. They are reset to null at the start of every pass.
            /// </summary>
            private TSurfaceTriangle _oTriangle1;
            private TSurfaceTriangle _oTriangle2;

            public SwapTrianglesTask(dlgSurfaceView owner) {
                _owner = owner;
            }

            /// <summary>
            /// Sets the running flag and mode on the UI thread before the first pick.
            /// </summary>
            protected override void OnPreExecute() {
                _owner.isTaskRunning = ResourceIds.GetInt(272989) != 0;
                _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(272993);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params) {
                bool bSwapped, bIntersects;
                double dParam1, dParam2;
                uint edgeStartId, edgeEndId, oppositeId1, oppositeId2;
                XYZPoint edgeStart, edgeEnd, opposite1, otherStart, otherEnd, opposite2, pnt;
                int[] aCodeIds;
                int i, j;

                bSwapped = ResourceIds.GetInt(272997) != 0;
                // The overlay callback is installed before picking and removed in the finally
                // block.
                _owner.ExternalRegenHandler = new EventOnExternalTaskRegen(DrawSelection);
                try {
                    try {
                        int[] codes = new int[ResourceIds.GetInt(273001)];
                        codes[ResourceIds.GetInt(273005)] = ResourceIds.GetInt(273009);
                        aCodeIds = codes;
                        _listSelected = new List<CadEntity>();
                        // Unlike the other tasks, this loop also tests isTaskRunning, which
                        // fCloseCadClick clears, so the close button ends it as well.
                        while (_owner.ShouldContinueTask() && _owner.isTaskRunning) {
                            _oTriangle1 = null;
                            _oTriangle2 = null;
                            if (_owner.SelectTrianglePair(_owner._oStrings[ResourceIds.GetInt(273013)], aCodeIds, ResourceIds.GetInt(273017) != 0, out pnt, _listSelected)) {
                                // Exactly the looked-up count of entities was selected, so the two
                                // looked-up indices are read as the first and second triangle.
                                _oTriangle1 = (TSurfaceTriangle)_listSelected[ResourceIds.GetInt(273021)];
                                _oTriangle2 = (TSurfaceTriangle)_listSelected[ResourceIds.GetInt(273025)];
                                DrawSelection();
                                if (_listSelected.Count > ResourceIds.GetInt(273029)) {
                                    // Each pass takes one edge of the first triangle and its
                                    // opposite vertex. Pass 0 uses P1→P2 with P3 opposite. The
                                    // pass equal to the looked-up value uses P2→P3 with P1. Any
                                    // other pass uses P3→P1 with P2.
                                    for (i = ResourceIds.GetInt(273033); i < ResourceIds.GetInt(273117); i += ResourceIds.GetInt(273113)) {
                                        if (i == 0) {
                                            edgeStartId = _oTriangle1.IDTPoint1;
                                            edgeEndId = _oTriangle1.IDTPoint2;
                                            oppositeId1 = _oTriangle1.IDTPoint3;
                                            edgeStart = _oTriangle1.Point1;
                                            edgeEnd = _oTriangle1.Point2;
                                            opposite1 = _oTriangle1.Point3;
                                        }
                                        else if (i == ResourceIds.GetInt(273037)) {
                                            edgeStartId = _oTriangle1.IDTPoint2;
                                            edgeEndId = _oTriangle1.IDTPoint3;
                                            oppositeId1 = _oTriangle1.IDTPoint1;
                                            edgeStart = _oTriangle1.Point2;
                                            edgeEnd = _oTriangle1.Point3;
                                            opposite1 = _oTriangle1.Point1;
                                        }
                                        else {
                                            edgeStartId = _oTriangle1.IDTPoint3;
                                            edgeEndId = _oTriangle1.IDTPoint1;
                                            oppositeId1 = _oTriangle1.IDTPoint2;
                                            edgeStart = _oTriangle1.Point3;
                                            edgeEnd = _oTriangle1.Point1;
                                            opposite1 = _oTriangle1.Point2;
                                        }
                                        // The same three edges are taken from the second triangle.
                                        // Only its opposite vertex id is kept, because the shared
                                        // edge ids come from the first triangle.
                                        for (j = ResourceIds.GetInt(273041); j < ResourceIds.GetInt(273109); j += ResourceIds.GetInt(273105)) {
                                            if (j == 0) {
                                                oppositeId2 = _oTriangle2.IDTPoint3;
                                                otherStart = _oTriangle2.Point1;
                                                otherEnd = _oTriangle2.Point2;
                                                opposite2 = _oTriangle2.Point3;
                                            }
                                            else if (j == ResourceIds.GetInt(273045)) {
                                                oppositeId2 = _oTriangle2.IDTPoint1;
                                                otherStart = _oTriangle2.Point2;
                                                otherEnd = _oTriangle2.Point3;
                                                opposite2 = _oTriangle2.Point1;
                                            }
                                            else {
                                                oppositeId2 = _oTriangle2.IDTPoint2;
                                                otherStart = _oTriangle2.Point3;
                                                otherEnd = _oTriangle2.Point1;
                                                opposite2 = _oTriangle2.Point2;
                                            }
                                            // The edges match if their endpoints coincide within
                                            // tolerance in the same or the reversed direction. For
                                            // example, (0,0)-(10,0) against (10,0)-(0,0) fails the
                                            // direct test but passes the reversed one.
                                            // Non-matching pairs skip to the next pass.
                                            if (!Maths.SamePoint2D(edgeStart, otherStart, ResourceIds.GetDouble(273049)) || !Maths.SamePoint2D(edgeEnd, otherEnd, ResourceIds.GetDouble(273057))) {
                                                if (!Maths.SamePoint2D(edgeStart, otherEnd, ResourceIds.GetDouble(273065)))
                                                    continue;
                                                if (!Maths.SamePoint2D(edgeEnd, otherStart, ResourceIds.GetDouble(273073)))
                                                    continue;
                                            }
                                            // A flip happens only when the segment between the
                                            // opposite vertices crosses the shared edge. For
                                            // example, edge (0,0)-(10,0) with opposites (5,5) and
                                            // (5,-5) crosses at (5,0). The new triangles are then
                                            // (5,5),(5,-5),(0,0) and (5,5),(5,-5),(10,0).
                                            if (Maths.IntersectSegments(opposite1, opposite2, edgeStart, edgeEnd, out dParam1, out dParam2, out bIntersects) && bIntersects) {
                                                // Each triangle is drawn with one looked-up mode
                                                // before its vertices change and with another
                                                // afterwards.
                                                _oTriangle1.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(273081));
                                                _oTriangle2.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(273085));
                                                // Both triangles now start with the new diagonal,
                                                // opposite1 then opposite2. The first keeps the old
                                                // edge's start as its third vertex and the second
                                                // keeps the old edge's end.
                                                _oTriangle1.IDTPoint1 = oppositeId1;
                                                _oTriangle1.IDTPoint2 = oppositeId2;
                                                _oTriangle1.IDTPoint3 = edgeStartId;
                                                _oTriangle1.Point1 = opposite1;
                                                _oTriangle1.Point2 = opposite2;
                                                _oTriangle1.Point3 = edgeStart;
                                                // Each triangle is saved to the model path as soon
                                                // as its vertices are rewritten, before the redraw.
                                                _oTriangle1.Save(_owner._oDocument.FileName_ModelPath);
                                                _oTriangle2.IDTPoint1 = oppositeId1;
                                                _oTriangle2.IDTPoint2 = oppositeId2;
                                                _oTriangle2.IDTPoint3 = edgeEndId;
                                                _oTriangle2.Point1 = opposite1;
                                                _oTriangle2.Point2 = opposite2;
                                                _oTriangle2.Point3 = edgeEnd;
                                                _oTriangle2.Save(_owner._oDocument.FileName_ModelPath);
                                                _oTriangle1.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(273089));
                                                _oTriangle2.DrawWithLayer(_owner._oDocument, _owner._oCad, (DrawingMode)ResourceIds.GetInt(273093));
                                                Repaint();
                                                bSwapped = ResourceIds.GetInt(273097) != 0;
                                            }
                                            else {
                                                // OR-ing keeps any earlier successful swap recorded.
                                                // The error toast is reached only for a matched
                                                // shared edge whose diagonal does not cross it.
                                                bSwapped |= ResourceIds.GetInt(273101) != 0;
                                                _owner.RunOnUiThread(ShowSwapError);
                                            }
                                        }
                                    }
                                    // After all edge pairs are tried, the selection is cleared and
                                    // the mode set from a looked-up value for the next pass.
                                    _owner._oCad.ResetSelection();
                                    _owner._oDocument.UnselectEntities(_owner._oCad, _listSelected);
                                    _listSelected.Clear();
                                    _owner.CadInputMode = (CADInputButtons)ResourceIds.GetInt(273121);
                                }
                            }
                            // Cleanup at the end of every pass, so a failed or incomplete pair
                            // pick does not carry into the next one.
                            _owner._oCad.ResetSelection();
                            _owner._oDocument.UnselectEntities(_owner._oCad, _listSelected);
                            _listSelected.Clear();
                        }
                    }
                    catch {
                    }
                }
                finally {
                    // Removes the overlay callback whether the loop ended normally or through the
                    // swallowed exception.
                    _owner.ExternalRegenHandler = null;
                }
                return bSwapped;
            }

            /// <summary>
            /// Runs on the UI thread. It saves the surface if any swap happened, clears a selection
            /// still left in the list, then regenerates and restores the idle screen.
            /// </summary>
            protected override void OnPostExecute(bool result) {
                if (result)
                    _owner._oActiveSurface.Save(_owner._oDocument.FileName_ModelPath);
                if (_listSelected.Count > ResourceIds.GetInt(273125)) {
                    _owner._oCad.ResetSelection();
                    _owner._oDocument.UnselectEntities(_owner._oCad, _listSelected);
                    _listSelected.Clear();
                }
                _owner._oCad.Regen();
                _owner.RefreshOnUiThread();
                _owner.isTaskRunning = ResourceIds.GetInt(273129) != 0;
            }

            private void Repaint() {
                _owner.RunOnUiThread(() => _owner._oCad.Repaint());
            }

            /// <summary>
            /// The pair is outlined only when both triangles are set, so a half-read selection
            /// draws nothing.
            /// </summary>
            private void DrawSelection() {
                bool bDrawing = _owner._oCad.BeginDrawSelected();
                if (_oTriangle1 != null) {
                    if (_oTriangle2 != null) {
                        _owner._oCad.DrawLineSelected(_oTriangle1.Point1.X, _oTriangle1.Point1.Y, _oTriangle1.Point1.Z.Value, _oTriangle1.Point2.X, _oTriangle1.Point2.Y, _oTriangle1.Point2.Z.Value);
                        _owner._oCad.DrawLineSelected(_oTriangle1.Point2.X, _oTriangle1.Point2.Y, _oTriangle1.Point2.Z.Value, _oTriangle1.Point3.X, _oTriangle1.Point3.Y, _oTriangle1.Point3.Z.Value);
                        _owner._oCad.DrawLineSelected(_oTriangle1.Point3.X, _oTriangle1.Point3.Y, _oTriangle1.Point3.Z.Value, _oTriangle1.Point1.X, _oTriangle1.Point1.Y, _oTriangle1.Point1.Z.Value);
                        _owner._oCad.DrawLineSelected(_oTriangle2.Point1.X, _oTriangle2.Point1.Y, _oTriangle2.Point1.Z.Value, _oTriangle2.Point2.X, _oTriangle2.Point2.Y, _oTriangle2.Point2.Z.Value);
                        _owner._oCad.DrawLineSelected(_oTriangle2.Point2.X, _oTriangle2.Point2.Y, _oTriangle2.Point2.Z.Value, _oTriangle2.Point3.X, _oTriangle2.Point3.Y, _oTriangle2.Point3.Z.Value);
                        _owner._oCad.DrawLineSelected(_oTriangle2.Point3.X, _oTriangle2.Point3.Y, _oTriangle2.Point3.Z.Value, _oTriangle2.Point1.X, _oTriangle2.Point1.Y, _oTriangle2.Point1.Z.Value);
                    }
                }
                if (bDrawing)
                    _owner._oCad.EndDrawSelected();
            }

            /// <summary>
            /// Toast shown through RunOnUiThread when matching edges cannot be flipped. It uses the
            /// owner activity as its context.
            /// </summary>
            private void ShowSwapError() {
                MIRITIA.Core.Toast.MakeText(_owner, _owner._oStrings[ResourceIds.GetInt(273133)], (ToastLength)ResourceIds.GetInt(273137)).Show();
            }
        }
    }

}
