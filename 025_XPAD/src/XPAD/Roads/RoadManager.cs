/*
 * Runs an Android screen that lists the document's road axes, draws the selected one in an
 * embedded CAD view and drives several import paths that add new axes. The shown list lstAxis is
 * rebuilt from Document.Axis by checkImport, with either every axis or only those of type atRoad,
 * and the adapter marks one entry as selected. OnRegenDrawingRingFit draws that selected axis in
 * one of two modes, chosen by the two buttons under the view. Tapping an entry selects it, loads
 * its data on a background task when needed, and then offers an edit/delete popup whose Tag
 * carries the list position. Import choices walk through nested menu dialogs, open a file picker
 * or another activity, and come back through OnActivityResult, which starts the matching
 * background import and rebuilds the list when it completes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Communication;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;

using MIRITIA.Cad;


using Surveying;

namespace XPAD.Roads
{
    /// <summary>
    /// Activity holding the road list, the CAD preview and the import menus. It listens to its own
    /// bottom bar, to the per-axis popup's item clicks and to that popup's dismissal, which it
    /// ignores.
    /// </summary>
    [Activity(Label = "RoadManager")]
    public class RoadManager : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Bottom bar positions compared in OnBarItemClicked: position 1 closes the screen and
        /// position 2 opens the import menu. Any other position falls through the switch with no
        /// action.
        /// </summary>
        private const short _BUTTON_BACK = 1;

        private const short _BUTTON_IMPORT = 2;

        /// <summary>
        /// Action ids of the two items of the per-axis popup built in OnRoadItemPopupRequested and
        /// matched in OnPopUpMenuItemClick.
        /// </summary>
        private const short _POPUP_ROAD_EDIT = 0;

        private const short _POPUP_ROAD_DELETE = 1;

        /// <summary>
        /// Tags of the items of the menu handled by OnRoadRingfitOpen. That menu is built with only two
        /// entries, so _DIALOG_IMPORT (2) is never offered by the list built there.
        /// </summary>
        private const short _DIALOG_LIST_ALL = 0;

        private const short _DIALOG_LIST_ROADS = 1;

        private const short _DIALOG_IMPORT = 2;

        /// <summary>
        /// Tags of the items of the import type menu (dialogItemsImportRoad) handled by
        /// OnRoadImportTypeOpen.
        /// </summary>
        private const short _IMPORT_MENU_DXF = 0;

        private const short _IMPORT_MENU_LANDXML = 1;

        private const short _IMPORT_MENU_CAD = 2;

        private const short _IMPORT_MENU_XML = 3;

        /// <summary>
        /// Tags of the polyline source menus' items handled by OnImportPolylineSourceOpen: the CAD
        /// menu's two entries, and the DXF menu's two file entries.
        /// </summary>
        private const short _IMPORT_FROM_CAD_AXIS = 0;

        private const short _IMPORT_FROM_CAD_POLYLINE = 1;

        private const short _IMPORT_FROM_FILE_AXIS = 2;

        private const short _IMPORT_FROM_FILE_POLYLINE = 3;

        /// <summary>
        /// Tags of the items of the exchange file menu (dialogItemsImportXml) handled by
        /// OnImportXmlTypeOpen.
        /// </summary>
        private const short _DIALOG_IMPORT_XML = 0;

        private const short _DIALOG_IMPORT_FIKSU = 1;

        private const short _DIALOG_IMPORT_XROAD = 2;

        private const short _DIALOG_IMPORT_CLIP_POLYLINE = 3;

        /// <summary>
        /// Intent extra key under which LaunchEditRoad passes the tapped list position to
        /// AxisActivity.
        /// </summary>
        public const string PARAM_AXIS_INDEX = "_axisIndex";

        public const string PARAM_IMPORT_TYPE = "_importType";

        /// <summary>
        /// Values put into the intents that start XCad4DActivity in OnImportPolylineSourceOpen:
        /// mode 1 or 2 is sent as a short, and 3 is sent inside an int array.
        /// </summary>
        private const int _IMPORT_MODE_1 = 1;

        private const int _IMPORT_MODE_2 = 2;

        private const int _IMPORT_MODE_3 = 3;

        private const int _IMPORT_MODE_4 = 4;

        private const int _IMPORT_MODE_5 = 5;

        private const int _IMPORT_MODE_6 = 6;

        private const int _IMPORT_MODE_7 = 7;

        private const int _IMPORT_MODE_8 = 8;

        private const int _IMPORT_MODE_9 = 9;

        /// <summary>
        /// Document shared with the main activity, taken in OnCreate. Its Axis collection is the
        /// source of the list and the target of the imports, and its Drawing selection feeds the
        /// CAD polyline import.
        /// </summary>
        internal CommandLineInvoker Document;

        /// <summary>
        /// Embedded CAD view. Its OnRegenDrawing event is served by OnRegenDrawingRingFit, and
        /// ZoomAll(true) is called on it when the selection, the draw mode or the loaded data
        /// change.
        /// </summary>
        private XCAD xCadRingFit;

        internal ListView axisListView;

        /// <summary>
        /// Adapter over lstAxis that also keeps the selected position; FindSelectedAxis returns
        /// that position to the drawing and Back handlers.
        /// </summary>
        private AxisListAdapter fRoadsAdapter;

        private IconButton cmdRingFit;

        private IconButton cmdImportRoad;

        /// <summary>
        /// Popup for the tapped entry, recreated on each request. Its Tag holds the list position
        /// that the edit and delete handlers read later, so those handlers rely on a popup having
        /// been shown first.
        /// </summary>
        internal MIRITIA.Components.UI.PopupMenu axisPopupMenu;

        private TextView lblRoadsListIsEmpty;

        /// <summary>
        /// Width field, only filled with a default label in OnCreate.
        /// </summary>
        private TextView cboMaxWidth;

        /// <summary>
        /// Set in OnImportPolylineSourceOpen before the DXF file picker opens. onSavePolyline later
        /// passes it to ImportAxisFromPLine for each polyline handed back by that file's import.
        /// </summary>
        private bool importAxisAsPolyline;

        /// <summary>
        /// Entries shown by the list. This is the same instance given to the adapter in OnCreate,
        /// so checkImport and the delete handler change it in place instead of replacing it.
        /// </summary>
        private List<TAxis> lstAxis;

        /// <summary>
        /// Draw mode of the CAD view: true draws with RegenVAL, false with Regen. It starts false,
        /// which matches the import button's highlighted background set in OnCreate.
        /// </summary>
        private bool bDrawRingFit;

        /// <summary>
        /// Filter passed to checkImport after file and exchange imports: true keeps every axis,
        /// false keeps only atRoad ones. It also picks the first label of the import menu, and
        /// OnRoadRingfitOpen flips it on either list choice.
        /// </summary>
        private bool bImportRoadIsXCad4D;

        private List<QuickAction> dialogItemsImport;

        private List<QuickAction> dialogItemsImportRoad;

        private List<QuickAction> dialogItemsImportXml;

        private List<QuickAction> dialogItemsImportPolyline;

        /// <summary>
        /// Position of the last tapped entry whose axis was not loaded at tap time; a second tap on
        /// that same position opens the popup.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// Position found in OnCreate for the axis whose RecordId equals
        /// Document.Axis.LastAxisUsed. A negative value means no selection is restored.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// Path of the file being imported. It is set before a background DXF or LandXML task
        /// starts, because those task procs receive only an array holding one null string and read
        /// the path from here. The completion handlers reuse it in the error toast.
        /// </summary>
        private string lastImportedFileName;

        /// <summary>
        /// Localized texts of this module, indexed by RoadManagerConst constants.
        /// </summary>
        internal string[] strings;

        public RoadManager() : base(AppBarOptions.None) { }

        // entering activity
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.RoadsView);

            // Strings are loaded before any caption, label or menu is built, since everything
            // below indexes this array.
            this.strings = MIRITIA.LanguageManager.LoadStrings(RoadManagerConst.ROAD_MANAGER_MODULE_NAME);
            this.BottomBar.AddButton(BottomBarButton.Delete, Resource.Drawable.delete_24dp);
            this.BottomBar.AddButton(BottomBarButton.Back, Resource.Drawable.ic_back);
            this.BottomBar.AddButton(BottomBarButton.Option, Resource.Drawable.ic_settings);
            // Registers this activity so bottom bar taps reach OnBarItemClicked.
            this.BottomBar.RegisterBarListener(this);

            this.AppBar.Title = this.strings[RoadManagerConst.STRING_SETTINGS_CAPTION];

            // The document object is the main activity's own, so axes added or removed here also
            // change its collection.
            this.Document = MainActivity.AppActivity.Document;
            this.lstAxis = new List<TAxis>();

            this.axisListView = (ListView)this.FindViewById(Resource.Id.RoadsView_lvRoads);
            // The adapter is built over the still-empty lstAxis; checkImport(false) below fills it
            // with road axes only.
            this.fRoadsAdapter = new AxisListAdapter(this, this, Resource.Layout.RoadsItem, this.lstAxis);
            this.axisListView.Adapter = this.fRoadsAdapter;
            this.axisListView.ItemClick += onRoadListItemClick;

            this.lblRoadsListIsEmpty = (TextView)this.FindViewById(Resource.Id.RoadsView_lblEmptyRoads);
            this.lblRoadsListIsEmpty.Text = this.strings[RoadManagerConst.STRING_ROADS_LIST_EMPTY];
            // The first view shows only atRoad axes, which is consistent with bImportRoadIsXCad4D
            // starting false.
            this.checkImport(false);

            this.cboMaxWidth = this.FindViewById<TextView>(Resource.Id.RoadsView_etWidth);
            this.cboMaxWidth.Text = this.strings[RoadManagerConst.STRING_MAXWIDTH_DEFAULT_NAME];


            // load the CAD objects
            this.xCadRingFit = this.FindViewById<MIRITIA.Cad.XCAD>(Resource.Id.roadManager_cadRingFit);

            this.xCadRingFit.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            // Each regeneration of the view calls back into OnRegenDrawingRingFit, which draws the
            // currently selected axis.
            this.xCadRingFit.OnRegenDrawing += OnRegenDrawingRingFit;
            // Distance units come from the document's unit settings, so the CAD view follows the
            // same unit as the rest of the document.
            this.xCadRingFit.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            this.xCadRingFit.CloseButton = false;

            this.xCadRingFit.UseUniqueColor = false;
            this.xCadRingFit.UseLinetypes = true;
            this.xCadRingFit.DisplayPointName = true;
            this.xCadRingFit.DisplayPointCode = false;
            this.xCadRingFit.DisplayPointElev = false;
            this.xCadRingFit.DisplayPointSymbol = true;
            this.xCadRingFit.DisplayPointDescription = false;
            this.xCadRingFit.LineWidthFactor = 1;
            this.xCadRingFit.HQDrawing = true;
            this.xCadRingFit.ZoomAllRecalcExtView = true;

            LinearLayout llRingFitZoom = this.FindViewById<LinearLayout>(Resource.Id.roadManager_lnZoom);

            // Both buttons share this layout object with weight 0.5, so each takes an equal share
            // of the zoom row.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

            layoutParams.Weight = 0.5f;

            this.cmdImportRoad = new IconButton(this, null, TalnoNo.Resource.Attribute.bottombar_ButtonStyle);
            this.cmdImportRoad.SetBackgroundColor(this.Resources.GetColor(TalnoNo.Resource.Color.back_color_darkgray));
            this.cmdImportRoad.SetPadding(-2, -2, -2, -2);
            this.cmdImportRoad.Gravity = GravityFlags.Center;
            this.cmdImportRoad.LayoutParameters = layoutParams;

            this.cmdImportRoad.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_import_road, 0, 0);
            // This second SetBackgroundColor replaces the dark gray set above, so the import
            // button starts highlighted in the same state as bDrawRingFit = false.
            this.cmdImportRoad.SetBackgroundColor(this.Resources.GetColor(Resource.Color.start_color));


            this.cmdImportRoad.Click += OncmdImportRoadClick;
            llRingFitZoom.AddView(this.cmdImportRoad);

            this.cmdRingFit = new IconButton(this, null, TalnoNo.Resource.Attribute.bottombar_ButtonStyle);
            this.cmdRingFit.SetPadding(-2, -2, -2, -2);
            this.cmdRingFit.Gravity = GravityFlags.Center;
            this.cmdRingFit.LayoutParameters = layoutParams;

            // The ring-fit button gets no background color here, so it starts unhighlighted.
            this.cmdRingFit.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_ringfit, 0, 0);
            this.cmdRingFit.Click += OnCmdRingFitClick;
            llRingFitZoom.AddView(this.cmdRingFit);

            this.lastImportedFileName = "";

            // Restores the selection that the Back button stored as LastAxisUsed on an earlier
            // visit. A negative result skips the selection and the zoom.
            this.currentIndex = this.Document.Axis.FindAxisById(this.Document.Axis.LastAxisUsed);
            if (this.currentIndex > -1)
            {
                this.fRoadsAdapter.SetItemSelected(this.currentIndex, true);
                MIRITIA.Components.UI.Utils.EnsureVisible(this.axisListView, this.currentIndex);
                TAxis _axis = (TAxis)this.Document.Axis[this.currentIndex];
                // Only an already loaded axis is zoomed to here; OnCreate itself does not start
                // loading the axis.
                if (_axis.Loaded)
                {
                    this.xCadRingFit.ZoomAll(true);
                }
            }
            else
            {
                // With no match, -1 is passed to the adapter so no entry is selected.
                this.fRoadsAdapter.SetItemSelected(-1, false);
            }
        }



        /// <summary>
        /// Switches between the empty-list label and the list itself based on the count of lstAxis.
        /// It is called after each rebuild and after a deletion.
        /// </summary>
        internal void UpdateEmptyState()
        {
            if (this.lstAxis.Count > 0)
            {
                this.lblRoadsListIsEmpty.Visibility = ViewStates.Gone;
                this.axisListView.Visibility = ViewStates.Visible;
            }
            else
            {
                this.lblRoadsListIsEmpty.Visibility = ViewStates.Visible;
                this.axisListView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Selects the entry at axisIndex and refreshes the view and the list. If the axis at that
        /// index of Document.Axis has no data yet, it loads the data in a WaitingDialogTask. The
        /// index crosses to the background proc as a one-element Java string array, matching the
        /// task's parameter type, and doLoadAxisCompleted zooms again once the data exist.
        /// </summary>
        private void doSelectAxis(int axisIndex)
        {
            Java.Lang.String[] param = new Java.Lang.String[1];
            param[0] = new Java.Lang.String(axisIndex.ToString());

            this.fRoadsAdapter.SetItemSelected(axisIndex, true);
            this.xCadRingFit.ZoomAll(true);
            this.UpdateList();
            // The count check guards the indexer when the document holds no axes, as after
            // deleting the last one.
            if (this.Document.Axis.Count > 0)
            {
                TAxis _axis = (TAxis)this.Document.Axis[axisIndex];
                if (!_axis.Loaded)
                {
                    new WaitingDialogTask(
                    this,
                    this.Document.Axis[axisIndex].Label,
                    this.strings[RoadManagerConst.STRING_LOADING_BUT_CAN_CANCEL] + RoadManagerConst.ELLIPSES,
                    new WaitingDialogTaskMainProc(doWorkLoadAxis),
                    new ProgressDialogTaskCompleteProc(doLoadAxisCompleted)).Execute(param);
                }
            }
        }
        // information about an executed activity
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // DXF picker: the chosen path goes to doImportDXFFile, which uses the axis/polyline
            // choice made before the picker opened.
            if ((requestCode == MainActivity.INTENT_DXF_IMPORT) && resultCode == Result.Ok && data != null)
            {
                string cadFilename = data.GetStringExtra(Params.PARAM_FILENAME);
                this.doImportDXFFile(cadFilename);

                return;
            }
            else if ((requestCode == MainActivity.INTENT_XML_IMPORT_TLANDXML) && resultCode == Result.Ok && data != null)
            {
                string filename = data.GetStringExtra(Params.PARAM_FILENAME);

                this.doImportXMLFileTLandXML(filename);
                return;
            }
            else if ((requestCode == MainActivity.INTENT_CLIP_IMPORT_MULTIPLE_PRE_SELECT_POLYLINE) && resultCode == Result.Ok)
            {
                if (this.Document.Drawing.SelectedEntities != null)
                {
                    if (this.Document.Drawing.SelectedEntities.Count >= 1)
                    {
                        Java.Lang.String[] param = new Java.Lang.String[1];
                        param[0] = new Java.Lang.String(false.ToString());

                        new WaitingDialogTask(
                            this,
                            this.Document.Drawing.SelectedEntities.Count.ToString() + " " +
                            this.strings[RoadManagerConst.STRING_POINTS_ADDED],
                            this.strings[RoadManagerConst.STRING_IMPORTING_BUT_CANT_CANCEL] + RoadManagerConst.ELLIPSES,
                            new WaitingDialogTaskMainProc(doImportSelectedPolyline),
                            new ProgressDialogTaskCompleteProc(doImportSelectedPolylineCompleted)).Execute(param);
                        return;
                    }
                }
            }
            else if ((requestCode == MainActivity.INTENT_XML_IMPORT_MULTIPLE_PRE_SELECT_POLYLINE) && resultCode == Result.Ok)
            {
                if (this.Document.Drawing.SelectedEntities != null)
                {
                    if (this.Document.Drawing.SelectedEntities.Count >= 1)
                    {

                        Java.Lang.String[] param = new Java.Lang.String[1];
                        param[0] = new Java.Lang.String(false.ToString());

                        new WaitingDialogTask(
                            this,
                            this.Document.Drawing.SelectedEntities.Count.ToString() + " " +
                            this.strings[RoadManagerConst.STRING_POINTS_ADDED],
                            this.strings[RoadManagerConst.STRING_IMPORTING_BUT_CANT_CANCEL] + RoadManagerConst.ELLIPSES,
                            new WaitingDialogTaskMainProc(doImportSelectedPolyline),
                            new ProgressDialogTaskCompleteProc(doImportSelectedPolylineCompleted)).Execute(param);
                        return;
                    }
                }
            }
            else if ((requestCode == MainActivity.INTENT_CLIP_IMPORT_LINE) && resultCode == Result.Ok)
            {
                this.checkImport(this.bImportRoadIsXCad4D);
                return;
            }
            else if ((requestCode == MainActivity.INTENT_POINTS_IMPORT_FIKSU) && resultCode == Result.Ok)
            {
                string filename = data.GetStringExtra(Params.PARAM_FILENAME);

                Java.Lang.String[] param = new Java.Lang.String[1];
                param[0] = new Java.Lang.String(filename);

                WaitingDialogTask task = new WaitingDialogTask(
                    this,
                    this.strings[RoadManagerConst.STRING_ADDING],
                    this.strings[RoadManagerConst.STRING_IMPORTING_BUT_CANT_CANCEL] + RoadManagerConst.ELLIPSES,
                    new WaitingDialogTaskMainProc(doImportFiksu),
                    new ProgressDialogTaskCompleteProc(doImportFiksuCompleted));

                task.Execute(param);

                return;
            }
            else if ((requestCode == MainActivity.INTENT_XML_IMPORT_XROAD) && resultCode == Result.Ok)
            {
                string filename = data.GetStringExtra(Params.PARAM_FILENAME);

                Java.Lang.String[] param = new Java.Lang.String[1];
                param[0] = new Java.Lang.String(filename);

                WaitingDialogTask task = new WaitingDialogTask(
                    this,
                    this.strings[RoadManagerConst.STRING_ADDING],
                    this.strings[RoadManagerConst.STRING_IMPORTING_BUT_CANT_CANCEL] + RoadManagerConst.ELLIPSES,
                    new WaitingDialogTaskMainProc(doImportXRoad),
                    new ProgressDialogTaskCompleteProc(doImportXRoadCompleted));

                task.Execute(param);

                return;
            }
            else if ((requestCode == MainActivity.INTENT_CLIP_IMPORT_POLYLINE) && resultCode == Result.Ok)
            {
                this.checkImport(this.bImportRoadIsXCad4D);
                return;
            }
            else if (requestCode == MainActivity.INTENT_ROAD_EDIT)
            {
                this.fRoadsAdapter.NotifyDataSetChanged();
            }
        }


        /// <summary>
        /// Tap handling in two steps. A tap selects the entry and may start a background load. The
        /// popup opens at once when the axis is already loaded; otherwise the position is
        /// remembered and a second tap on it opens the popup. Because loading runs in the
        /// background, Loaded can still be false right after doSelectAxis: a first tap on position
        /// 3 of an unloaded axis stores 3, and the next tap on 3 shows the menu.
        /// </summary>
        private void onRoadListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            TAxis _axis = (TAxis)(this.Document.Axis[e.Position]);

            if (e.Position >= 0)
            {
                this.doSelectAxis(e.Position);
            }

            if (_axis.Loaded)
            {
                // Make a popup menu
                OnRoadItemPopupRequested(e.View, e.Position);
                return;
            }

            if (this.selectedIndex == e.Position)
            {
                OnRoadItemPopupRequested(e.View, e.Position);
                return;
            }

            this.selectedIndex = e.Position;
        }

        /// <summary>
        /// Background proc of the axis load. It reads the index back from the first string and
        /// loads data by RecordId only if the axis is still unloaded, so a repeated request does
        /// not load twice. Any exception, including a bad index, yields false, and the completion
        /// handler then skips the repaint.
        /// </summary>
        private bool doWorkLoadAxis(WaitingDialogTaskUpdateMessage waitingUpdateMessage, params Java.Lang.String[] _params)
        {
            try
            {
                int axisIndex = System.Convert.ToInt32(_params[0].ToString());

                TAxis _axis = (TAxis)Document.Axis[axisIndex];

                if (!_axis.Loaded)
                {
                    _axis.LoadAxisData(_axis.RecordId);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs after the load task; the zoom is posted with RunOnUiThread so the view is touched
        /// on the UI thread.
        /// </summary>
        private void doLoadAxisCompleted(bool success)
        {
            if (success)
            {
                this.RunOnUiThread(new Action(RepaintRingFit));
            }
        }

        /// <summary>
        /// Rebuilds lstAxis from Document.Axis in document order: with b true every axis is kept,
        /// with b false only those of type atRoad. For example, axes of types road, another type
        /// and road give 3 entries for true and 2 for false. The empty-state views and the adapter
        /// are refreshed afterwards, so callers need no further update.
        /// </summary>
        private void checkImport(bool b)
        {
            this.lstAxis.Clear();
            for (int i = 0; i < this.Document.Axis.Count; i++)
            {
                TAxis _axis = (TAxis)this.Document.Axis[i];
                if (b)
                {
                    this.lstAxis.Add(_axis);
                }
                else if (_axis.AxisType == TAxisType.atRoad)
                {
                    this.lstAxis.Add(_axis);
                }
            }
            this.UpdateEmptyState();
            this.UpdateList();
        }

        /// <summary>
        /// Switches the view to RegenVAL drawing and moves the highlight to this button. A tap
        /// while already in that mode does nothing.
        /// </summary>
        private void OnCmdRingFitClick(object sender, EventArgs e)
        {
            if (!this.bDrawRingFit)
            {
                this.bDrawRingFit = true;
                this.xCadRingFit.ZoomAll(true);
                this.cmdRingFit.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_ringfit, 0, 0);
                this.cmdRingFit.SetBackgroundColor(this.Resources.GetColor(Resource.Color.start_color));
                this.cmdImportRoad.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_import_road, 0, 0);
                this.cmdImportRoad.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }

        /// <summary>
        /// Switches back to Regen drawing and moves the highlight to the import road button. It has
        /// no effect when that mode is already active.
        /// </summary>
        private void OncmdImportRoadClick(object sender, EventArgs e)
        {
            if (this.bDrawRingFit)
            {
                this.bDrawRingFit = false;
                this.xCadRingFit.ZoomAll(true);
                this.cmdRingFit.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_ringfit, 0, 0);
                this.cmdRingFit.SetBackgroundColor(Android.Graphics.Color.Transparent);
                this.cmdImportRoad.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_import_road, 0, 0);
                this.cmdImportRoad.SetBackgroundColor(this.Resources.GetColor(Resource.Color.start_color));
            }
        }

        /// <summary>
        /// Regeneration callback of the CAD view. It draws the axis at the adapter's selected
        /// position only if that position lies within Document.Axis; for example, a selection of 5
        /// with 5 axes draws nothing. Both modes set RatioXY to 1 and hand a new entity list to the
        /// axis.
        /// </summary>
        private void OnRegenDrawingRingFit(object sender, EventArgs e)
        {
            // Check the document
            if (this.Document.Axis.Count > 0)
            {
                // Axis to draw
                TAxis _axis = null;
                // Select index drawing
                int _axisDrawIndex = this.fRoadsAdapter.FindSelectedAxis();

                if (_axisDrawIndex >= 0)
                    if (_axisDrawIndex < this.Document.Axis.Count)
                        _axis = (TAxis)this.Document.Axis[_axisDrawIndex];

                if (_axis != null)
                {
                    double _minX;
                    double _minY;
                    List<CadEntity> _drawingLines = new List<CadEntity>();
                    if (this.bDrawRingFit)
                    {
                        this.xCadRingFit.RatioXY = 1;
                        _axis.RegenVAL(this.xCadRingFit, _drawingLines, out _minX, out _minY);

                    }
                    else
                    {
                        this.xCadRingFit.RatioXY = 1;
                        _axis.Regen(this.xCadRingFit, _drawingLines);
                    }
                }
            }
        }

        /// <summary>
        /// Opens AxisActivity for the given list position; OnActivityResult refreshes the adapter
        /// when INTENT_ROAD_EDIT comes back.
        /// </summary>
        private void LaunchEditRoad(int position)
        {
            Intent intentSettings = new Intent(this, typeof(AxisActivity));
            intentSettings.PutExtra(RoadManager.PARAM_AXIS_INDEX, position);
            this.StartActivityForResult(intentSettings, MainActivity.INTENT_ROAD_EDIT);
        }

        /// <summary>
        /// Asks for confirmation; only a Yes answer reaches the deletion in OnDeleteAxisAnswer.
        /// </summary>
        private void DoConfirmDeleteAxis()
        {
            MIRITIA.Messages.MessageInformationYesNo(this,
                this.strings[RoadManagerConst.STRING_ROAD_DELETE_BUTTON],
                this.strings[RoadManagerConst.STRING_ROAD_DELETE_QUESTION],
                new MIRITIA.Messages.MessageProc(OnDeleteAxisAnswer));
        }

        /// <summary>
        /// Deletes the list entry whose position is stored in the popup Tag: first from the
        /// database, then from Document.Axis and lstAxis. It then picks a neighbour to select. When
        /// the last entry was removed, the previous one is selected: with 3 entries, deleting
        /// position 2 leaves 2 and selects 1, while deleting position 0 of 3 selects the new
        /// position 0.
        /// </summary>
        private void OnDeleteAxisAnswer(MIRITIA.Messages.DialogButton button)
        {
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                int _axisDeleteIndex = (int)this.axisPopupMenu.Tag;

                TAxis _axisDelete = this.lstAxis[_axisDeleteIndex];

                _axisDelete.Delete(this.Document.Database);

                bool _rem = this.Document.Axis.Remove(_axisDelete);

                this.lstAxis.RemoveAt(_axisDeleteIndex);

                if (_axisDeleteIndex == this.lstAxis.Count && this.lstAxis.Count > 0)
                {
                    _axisDeleteIndex = _axisDeleteIndex - 1;
                }
                this.fRoadsAdapter.SetItemSelected(_axisDeleteIndex, true);
                // Keeps the popup's Tag in step with the newly selected position.
                this.axisPopupMenu.Tag = _axisDeleteIndex;
                if (_axisDeleteIndex >= 0)
                {
                    this.doSelectAxis(_axisDeleteIndex);
                }
                // Shows the empty label when the deleted entry was the only one left.
                this.UpdateEmptyState();
            }
        }

        // Update the list content
        public void UpdateList()
        {
            if (this.fRoadsAdapter != null) this.fRoadsAdapter.NotifyDataSetChanged();
        }
        // Event pop-up menu items updates
        public void OnPopupDismiss()
        { }
        /// <summary>
        /// Handles the per-axis popup. Edit opens AxisActivity for the position in the popup Tag;
        /// delete asks for confirmation first and leaves the Tag for OnDeleteAxisAnswer to read.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            switch (actionId)
            {
                case _POPUP_ROAD_EDIT:
                    int _axisEditIndex = (int)axisPopupMenu.Tag;

                    TAxis _axisEdit = this.lstAxis[_axisEditIndex];

                    // We launch the edit screen
                    LaunchEditRoad(_axisEditIndex);

                    break;
                case _POPUP_ROAD_DELETE:
                    int _axisDeleteIndex = (int)axisPopupMenu.Tag;

                    this.DoConfirmDeleteAxis();

                    break;
            }
        }
        /// <summary>
        /// Builds a fresh two-item popup each time, anchored on the tapped row, and stores the
        /// position in its Tag. Any exception while building or showing it is swallowed, so no menu
        /// appears.
        /// </summary>
        private void OnRoadItemPopupRequested(object sender, int axisIndex)
        {
            try
            {
                // Set up the popup
                axisPopupMenu = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);
                axisPopupMenu.AddPopupItem(new PopupItem(_POPUP_ROAD_EDIT, this.strings[RoadManagerConst.STRING_SETTINGS_VIEW_PROFILE], this.Resources.GetDrawable(Resource.Drawable.ic_edit)));
                axisPopupMenu.AddPopupItem(new PopupItem(_POPUP_ROAD_DELETE, this.strings[RoadManagerConst.STRING_ROAD_DELETE_BUTTON], this.Resources.GetDrawable(Resource.Drawable.ic_trash)));


                axisPopupMenu.SetOnActionItemClickListener(this);
                axisPopupMenu.SetOnDismissListener(this);
                axisPopupMenu.Tag = axisIndex;
                axisPopupMenu.Show((View)sender);
            }
            catch { }
        }

        /// <summary>
        /// Only events from this activity's bottom bar are handled. Back stores the selected axis's
        /// RecordId as LastAxisUsed, which OnCreate looks up on the next visit, then sets the
        /// result to Ok and closes. The import position shows a two-item menu whose choices go to
        /// OnRoadRingfitOpen.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case _BUTTON_BACK:
                        // The result is set before Finish, so this Ok replaces any Canceled set
                        // earlier by a failed Fiksu or XRoad import.
                        this.SetResult(Result.Ok);

                        if (this.fRoadsAdapter.FindSelectedAxis() >= 0)
                        {
                            Document.Axis.LastAxisUsed = Document.Axis[this.fRoadsAdapter.FindSelectedAxis()].RecordId;
                        }

                        this.Finish();
                        break;

                    case _BUTTON_IMPORT:
                        // The first entry's label follows the filter state. The items' tags are
                        // _DIALOG_LIST_ALL and _DIALOG_LIST_ROADS, handled in OnRoadRingfitOpen.
                        this.dialogItemsImport = new List<QuickAction>();

                        if (this.bImportRoadIsXCad4D)
                        {
                            this.dialogItemsImport.Add(new QuickAction(this.strings[RoadManagerConst.STRING_POLYLINE_PLAN], _DIALOG_LIST_ALL));
                        }
                        else
                        {
                            this.dialogItemsImport.Add(new QuickAction(this.strings[RoadManagerConst.STRING_MENU_IMPORT_AXIS_DXF], _DIALOG_LIST_ALL));
                        }
                        this.dialogItemsImport.Add(new QuickAction(this.strings[RoadManagerConst.STRING_IMPORT_VP_FILE], _DIALOG_LIST_ROADS));

                        MIRITIA.Components.UI.Dialogs.DialogMenuList(this,
                            this.strings[RoadManagerConst.STRING_SELECT_IMPORT_TYPE_CAPTION], this.dialogItemsImport, false, false,
                            this.Resources.GetDimensionPixelSize(Resource.Dimension.popup_border_radius),
                            new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnRoadRingfitOpen));

                        break;
                }

            }
        }


        /// <summary>
        /// The expression !flag == true evaluates to !flag, so both list choices toggle
        /// bImportRoadIsXCad4D before rebuilding: the first keeps every axis, the second only
        /// atRoad axes. The toggle also swaps the first label of the next import menu and the
        /// filter used after later imports.
        /// </summary>
        private void OnRoadRingfitOpen(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case _DIALOG_LIST_ALL:
                    this.bImportRoadIsXCad4D = !this.bImportRoadIsXCad4D == true;
                    this.checkImport(true);
                    break;
                case _DIALOG_LIST_ROADS:
                    this.bImportRoadIsXCad4D = !this.bImportRoadIsXCad4D == true;
                    this.checkImport(false);
                    break;
                // Builds the four-entry import type menu and sends the choice to
                // OnRoadImportTypeOpen.
                case _DIALOG_IMPORT:
                    this.dialogItemsImportRoad = new List<QuickAction>();

                    this.dialogItemsImportRoad.Add(new QuickAction(StringTable.GetString2(8563), _IMPORT_MENU_DXF));
                    this.dialogItemsImportRoad.Add(new QuickAction(StringTable.GetString2(8570), _IMPORT_MENU_LANDXML));
                    this.dialogItemsImportRoad.Add(new QuickAction(this.strings[RoadManagerConst.STRING_MENU_IMPORT_AXIS_TXT], _IMPORT_MENU_CAD));
                    this.dialogItemsImportRoad.Add(new QuickAction(this.strings[RoadManagerConst.STRING_MENU_IMPORT_AXIS_XML] + RoadManagerConst.ELLIPSES, _IMPORT_MENU_XML));


                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this,
                        this.strings[RoadManagerConst.STRING_SELECT_IMPORT_TYPE_CAPTION], this.dialogItemsImportRoad, false, false,
                        this.Resources.GetDimensionPixelSize(Resource.Dimension.popup_border_radius),
                        new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnRoadImportTypeOpen));
                    break;
            }
        }



        /// <summary>
        /// Second menu level. DXF and CAD open a two-entry source menu handled by
        /// OnImportPolylineSourceOpen; LandXML opens a file picker that returns with
        /// INTENT_XML_IMPORT_TLANDXML; the exchange entry opens a four-entry menu handled by
        /// OnImportXmlTypeOpen. dialogItemsImportPolyline is reused for both source menus.
        /// </summary>
        private void OnRoadImportTypeOpen(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case _IMPORT_MENU_DXF:
                    this.dialogItemsImportPolyline = new List<QuickAction>();

                    this.dialogItemsImportPolyline.Add(new QuickAction(this.strings[RoadManagerConst.STRING_MENU_IMPORT_AXIS_DXF], _IMPORT_FROM_FILE_AXIS));
                    this.dialogItemsImportPolyline.Add(new QuickAction(this.strings[RoadManagerConst.STRING_POLYLINE_PLAN], _IMPORT_FROM_FILE_POLYLINE));

                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this,
                        this.strings[RoadManagerConst.STRING_SELECT_IMPORT_TYPE_CAPTION], this.dialogItemsImportPolyline, false, false,
                        this.Resources.GetDimensionPixelSize(Resource.Dimension.popup_border_radius),
                        new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnImportPolylineSourceOpen));
                    break;
                case _IMPORT_MENU_LANDXML:
                    MainActivity.AppActivity.DoOpenFileDialog(this,
                        StringTable.GetString2(8587),
                        MainActivity.INTENT_XML_IMPORT_TLANDXML);
                    break;
                case _IMPORT_MENU_CAD:
                    this.dialogItemsImportPolyline = new List<QuickAction>();

                    this.dialogItemsImportPolyline.Add(new QuickAction(this.strings[RoadManagerConst.STRING_MENU_IMPORT_AXIS_FIKSU], _IMPORT_FROM_CAD_AXIS));
                    this.dialogItemsImportPolyline.Add(new QuickAction(this.strings[RoadManagerConst.STRING_MENU_IMPORT_AXIS_XROAD], _IMPORT_FROM_CAD_POLYLINE));

                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this,
                        this.strings[RoadManagerConst.STRING_SELECT_IMPORT_TYPE_CAPTION], this.dialogItemsImportPolyline, false, false,
                        this.Resources.GetDimensionPixelSize(Resource.Dimension.popup_border_radius),
                        new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnImportPolylineSourceOpen));
                    break;
                case _IMPORT_MENU_XML:
                    this.dialogItemsImportXml = new List<QuickAction>();

                    this.dialogItemsImportXml.Add(new QuickAction(StringTable.GetString2(8719), _DIALOG_IMPORT_XML));
                    this.dialogItemsImportXml.Add(new QuickAction(StringTable.GetString2(8742), _DIALOG_IMPORT_FIKSU));
                    this.dialogItemsImportXml.Add(new QuickAction(StringTable.GetString2(8781), _DIALOG_IMPORT_XROAD));
                    this.dialogItemsImportXml.Add(new QuickAction(StringTable.GetString2(8810), _DIALOG_IMPORT_CLIP_POLYLINE));

                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this,
                        this.strings[RoadManagerConst.STRING_SELECT_IMPORT_TYPE_CAPTION], this.dialogItemsImportXml, false, false,
                        this.Resources.GetDimensionPixelSize(Resource.Dimension.popup_border_radius),
                        new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnImportXmlTypeOpen));
                    break;
            }

        }

        /// <summary>
        /// Starts the DXF import as a progress task. The dialog text shows the file name without
        /// its extension, and the path is stored first for the background proc to read.
        /// </summary>
        private void doImportDXFFile(string filename)
        {
            this.lastImportedFileName = filename;
            new ProgressDialogTask(
                this,
                StringTable.GetString2(8563),
                this.strings[RoadManagerConst.STRING_IMPORTING_FILE] + RoadManagerConst.SPACE + System.IO.Path.GetFileNameWithoutExtension(filename) + RoadManagerConst.ELLIPSES,
                new ProgressDialogTaskMainProc(doImportDXFPolylines),
                new ProgressDialogTaskCompleteProc(doImportDXFCompleted),
                false,
                null).Execute(new Java.Lang.String[1]);
        }

        /// <summary>
        /// Callback handed to ImportPolylines. It adds an axis to Document.Axis using the
        /// axis/polyline choice from OnImportPolylineSourceOpen, and the list shows it after
        /// doImportDXFCompleted rebuilds it.
        /// </summary>
        private void onSavePolyline(PolylineEntity polyline)
        {
            TAxis _newAxis = this.Document.Axis.ImportAxisFromPLine(polyline, this.importAxisAsPolyline);
        }

        /// <summary>
        /// Background part of the DXF import. Progress from CommandParser reaches the dialog
        /// through ump, and any exception becomes false for doImportDXFCompleted.
        /// </summary>
        private bool doImportDXFPolylines(ProgressDialogTaskUpdateProgressProc ump, params Java.Lang.String[] _params)
        {
            try
            {
                CommandParser importFile = new CommandParser(this, this.Document);
                importFile.ProgressUpdated += ump;
                importFile.ImportPolylines(this.lastImportedFileName, new XPAD.ImportExport.TDXFInOnSavePolyline(onSavePolyline));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// On success it rebuilds the list with the current filter and selects its last entry; for
        /// example, 4 entries select position 3. On failure it shows the file name in a long toast.
        /// </summary>
        private void doImportDXFCompleted(bool success)
        {
            if (success)
            {
                MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_OK], ToastLength.Short).Show();
                this.checkImport(this.bImportRoadIsXCad4D);
                if (this.lstAxis.Count > 0)
                {
                    int _lastAxisIndex = this.lstAxis.Count - 1;
                    this.doSelectAxis(_lastAxisIndex);
                }
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_ERROR] + MIRITIA.Core.Common.CRCR + System.IO.Path.GetFileName(this.lastImportedFileName), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Starts the LandXML import the same way as the DXF path, storing the path first because
        /// doImportXMLAxisTLandXML reads it from lastImportedFileName.
        /// </summary>
        private void doImportXMLFileTLandXML(string filename)
        {
            this.lastImportedFileName = filename;
            new ProgressDialogTask(
                this,
                StringTable.GetString2(8839),
                this.strings[RoadManagerConst.STRING_IMPORTING_FILE] + RoadManagerConst.SPACE + System.IO.Path.GetFileNameWithoutExtension(filename) + RoadManagerConst.ELLIPSES,
                new ProgressDialogTaskMainProc(doImportXMLAxisTLandXML),
                new ProgressDialogTaskCompleteProc(doImportXMLCompleted),
                false,
                null).Execute(new Java.Lang.String[1]);
        }

        /// <summary>
        /// Parses the LandXML file and hands each kind of element to the matching Document.Axis
        /// callback. Document.bAcceptCancel is false while ImportAlignments runs and is set true
        /// again when it returns normally.
        /// </summary>
        private bool doImportXMLAxisTLandXML(ProgressDialogTaskUpdateProgressProc ump, params Java.Lang.String[] _params)
        {

            try
            {
                this.Document.bAcceptCancel = false;

                TLandXML importFile = new TLandXML(this, this.lastImportedFileName);
                importFile.OnSetProgressBar += new UpdateProgressProc(ump.Invoke);
                importFile.ImportAlignments(
                    this.Document.Axis.AddAlignmentExt,
                    this.Document.Axis.SetAlignmentTypeExt,
                    this.Document.Axis.AddHALElementExt,
                    this.Document.Axis.AddVALElementExt,
                    this.Document.Axis.AddXSectionExt,
                    this.Document.Axis.AddXSectionSurfaceExt,
                    this.Document.Axis.AddXSectionSurfaceVertexExt,
                    this.Document.Axis.CheckSurfaceAndSave,
                    this.Document.Axis.AddVALVertexesList,
                    this.Document.Axis.AddPolylineReference);

                this.Document.bAcceptCancel = true;
                return true;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same completion as the DXF path: rebuild with the current filter and select the last
        /// entry, or show the error with the file name.
        /// </summary>
        private void doImportXMLCompleted(bool success)
        {
            if (success)
            {
                MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_OK], ToastLength.Short).Show();
                this.checkImport(this.bImportRoadIsXCad4D);
                if (this.lstAxis.Count > 0)
                {
                    int _lastAxisIndex = this.lstAxis.Count - 1;
                    this.doSelectAxis(_lastAxisIndex);
                }
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_ERROR] + MIRITIA.Core.Common.CRCR + System.IO.Path.GetFileName(this.lastImportedFileName), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Background proc for a CAD selection. It parses the flag string, which is False from both
        /// current callers, and imports only the first selected entity. That entity must be a
        /// PolylineEntity, or the cast throws and false is returned. The selection is cleared only
        /// after a successful import.
        /// </summary>
        private bool doImportSelectedPolyline(WaitingDialogTaskUpdateMessage waitingUpdateMessage, params Java.Lang.String[] _params)
        {
            try
            {
                bool _importAxisAsPolyline = System.Convert.ToBoolean(_params[0].ToString());

                TAxis _newAxis = this.Document.Axis.ImportAxisFromPLine((PolylineEntity)this.Document.Drawing.SelectedEntities[0], _importAxisAsPolyline);

                this.Document.Drawing.SelectedEntities.Clear();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the list on the UI thread after a successful import; a failure gives no
        /// message.
        /// </summary>
        private void doImportSelectedPolylineCompleted(bool success)
        {
            if (success)
            {
                this.RunOnUiThread(new Action(reloadAxisList));
            }
        }

        /// <summary>
        /// Source menu choices. The two file entries set importAxisAsPolyline and open the DXF
        /// picker. The two CAD entries start XCad4DActivity with mode 1 or 2 and a one-element type
        /// array holding 3, under different request codes that OnActivityResult handles the same
        /// way.
        /// </summary>
        private void OnImportPolylineSourceOpen(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case _IMPORT_FROM_FILE_AXIS:
                    this.importAxisAsPolyline = false;
                    MainActivity.AppActivity.DoOpenFileDialog(this, StringTable.GetString2(279), MainActivity.INTENT_DXF_IMPORT);
                    break;
                case _IMPORT_FROM_FILE_POLYLINE:
                    this.importAxisAsPolyline = true;
                    MainActivity.AppActivity.DoOpenFileDialog(this, StringTable.GetString2(279), MainActivity.INTENT_DXF_IMPORT);
                    break;
                case _IMPORT_FROM_CAD_AXIS:
                    int[] axisTypes = new int[1];
                    axisTypes[0] = _IMPORT_MODE_3;
                    Intent intentCadAxis = new Intent(this, typeof(XPAD.CAD.XCad4DActivity));
                    intentCadAxis.PutExtra(StringTable.GetString2(8854), (short)_IMPORT_MODE_1);
                    intentCadAxis.PutExtra(StringTable.GetString2(1894), axisTypes);
                    this.StartActivityForResult(intentCadAxis, MainActivity.INTENT_CLIP_IMPORT_MULTIPLE_PRE_SELECT_POLYLINE);
                    break;
                case _IMPORT_FROM_CAD_POLYLINE:
                    int[] polylineTypes = new int[1];
                    polylineTypes[0] = _IMPORT_MODE_3;
                    Intent intentCadPolyline = new Intent(this, typeof(XPAD.CAD.XCad4DActivity));
                    intentCadPolyline.PutExtra(StringTable.GetString2(8854), (short)_IMPORT_MODE_2);
                    intentCadPolyline.PutExtra(StringTable.GetString2(1894), polylineTypes);
                    this.StartActivityForResult(intentCadPolyline, MainActivity.INTENT_XML_IMPORT_MULTIPLE_PRE_SELECT_POLYLINE);
                    break;
            }
        }

        /// <summary>
        /// Exchange menu choices. The XML and clip polyline entries start the same dlgImportCLIP
        /// with the same extras and differ only by request code. Fiksu and XRoad open file pickers
        /// whose results start background imports.
        /// </summary>
        private void OnImportXmlTypeOpen(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case _DIALOG_IMPORT_XML:
                    Intent intentImport = new Intent(this, typeof(dlgImportCLIP));
                    intentImport.PutExtra(Params.PARAM_XML_TYPE, Params.PARAM_XML_XML);

                    this.StartActivityForResult(intentImport, MainActivity.INTENT_CLIP_IMPORT_LINE);
                    break;
                case _DIALOG_IMPORT_FIKSU:
                    MainActivity.AppActivity.DoOpenFileDialog(this,
                        StringTable.GetString2(8871),
                        MainActivity.INTENT_POINTS_IMPORT_FIKSU);
                    break;
                case _DIALOG_IMPORT_XROAD:
                    MainActivity.AppActivity.DoOpenFileDialog(this,
                        StringTable.GetString2(9013),
                        MainActivity.INTENT_XML_IMPORT_XROAD);
                    break;
                case _DIALOG_IMPORT_CLIP_POLYLINE:
                    Intent intentImport2 = new Intent(this, typeof(dlgImportCLIP));
                    intentImport2.PutExtra(Params.PARAM_XML_TYPE, Params.PARAM_XML_XML);

                    this.StartActivityForResult(intentImport2, MainActivity.INTENT_CLIP_IMPORT_POLYLINE);
                    break;
            }
        }

        /// <summary>
        /// Imports alignments from a Fiksu file through three Document.Axis callbacks. The finally
        /// block restores bAcceptCancel whether or not the import throws, and any exception gives
        /// false.
        /// </summary>
        private bool doImportFiksu(WaitingDialogTaskUpdateMessage waitingUpdateMessage, params Java.Lang.String[] _params)
        {
            bool result;
            // Convert.ToString on the Java string yields its text, which is the path put there in
            // OnActivityResult.
            string filename = System.Convert.ToString(_params[0]);
            this.Document.bAcceptCancel = false;
            try
            {
                TFiksu importFile = new TFiksu(filename);
                importFile.ImportAlignments(
                    this.Document.Axis.AddAlignmentExt,
                    this.Document.Axis.AddHALElementExt,
                    this.Document.Axis.AddVALVertexesList);
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                this.Document.bAcceptCancel = true;
            }
            return result;
        }

        /// <summary>
        /// Shows a toast and sets the activity result: Ok plus a list rebuild on success, Canceled
        /// on failure. The error message carries no file name.
        /// </summary>
        private void doImportFiksuCompleted(bool success)
        {
            if (success)
            {
                MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_OK], ToastLength.Short).Show();
                this.SetResult(Result.Ok);
                this.checkImport(this.bImportRoadIsXCad4D);
                return;
            }
            MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_ERROR], ToastLength.Long).Show();
            this.SetResult(Result.Canceled);
        }

        /// <summary>
        /// Same flow as doImportFiksu with an XRoad reader. bAcceptCancel is cleared before the
        /// try, so the finally block restores it in every outcome.
        /// </summary>
        private bool doImportXRoad(WaitingDialogTaskUpdateMessage waitingUpdateMessage, params Java.Lang.String[] _params)
        {
            this.Document.bAcceptCancel = false;
            bool result;
            string filename = System.Convert.ToString(_params[0]);
            try
            {
                TXRoad importFile = new TXRoad(filename);
                importFile.ImportAlignments(
                    this.Document.Axis.AddAlignmentExt,
                    this.Document.Axis.AddHALElementExt,
                    this.Document.Axis.AddVALVertexesList);
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                this.Document.bAcceptCancel = true;
            }
            return result;
        }

        /// <summary>
        /// Same outcome handling as doImportFiksuCompleted: a toast, then Ok with a rebuild, or
        /// Canceled.
        /// </summary>
        private void doImportXRoadCompleted(bool success)
        {
            if (success)
            {
                MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_OK], ToastLength.Short).Show();
                this.SetResult(Result.Ok);
                this.checkImport(this.bImportRoadIsXCad4D);
                return;
            }
            MIRITIA.Core.Toast.MakeText(this, this.strings[RoadManagerConst.STRING_IMPORT_FILE_ERROR], ToastLength.Long).Show();
            this.SetResult(Result.Canceled);
        }

        /// <summary>
        /// Zoom-all on the CAD view, run through RunOnUiThread after an axis load finishes.
        /// </summary>
        private void RepaintRingFit()
        {
            this.xCadRingFit.ZoomAll(true);
        }

        /// <summary>
        /// Rebuilds the list with atRoad axes only, whatever the current filter flag.
        /// </summary>
        private void reloadAxisList()
        {
            this.checkImport(false);
        }
    }
}
