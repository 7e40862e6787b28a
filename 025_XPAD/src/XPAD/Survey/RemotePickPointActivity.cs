/*
 * Shows one photo from a remote pick-point session and lets the user measure ground coordinates by
 * tapping on it, overlay known survey points and plane-alignment data projected into that photo,
 * and pick two points to read their distances. OnCreate finds the session and picks the starting
 * photo, CreateView wires the two bars and the view events, and all drawing happens in
 * OnPPViewRegenDrawing, which loads the photo lazily. Heavier work runs through WaitingDialogTask
 * procs whose completion handlers redraw or continue the flow. The shared Measurement engine is
 * created by InitMeasurement and released by FreeMeasure whenever _resetMeasurement is set. A
 * stored measure goes through the StorePoint activity, then OnActivityResult, AddPointDataToGIS
 * and SaveTopoPoint, which writes the point and a distance-distance fieldbook record.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using XPAD.CAD;
using Android.Graphics;
using Surveying;
using IT.Syrotra.Rgls;
using TriangleNet.IO;

namespace XPAD.Survey
{
    [Activity(Label = "PicPoint")]
    public partial class RemotePickPointActivity : BaseActivity, ToolBar.IOnBarListener 
    {
        /// <summary>
        /// Intent extra keys read in OnCreate. The caller must supply the photo folder path, which
        /// the Measurement engine is built from, and the session name, which is looked up in the
        /// survey.
        /// </summary>
        public const string PARAM_PICPOINT_PATH = "_photoPath";
        public const string PARAM_PICPOINT_SESSION = "_sessionName";

        const int PPM_NONE = 0;
        const int PPM_AUTO = 1;
        const int PPM_MANUAL = 2;

        const short PPQ_LOW = 0;
        const short PPQ_MEDIUM = 1;
        const short PPQ_HIGH = 2;

        const short PPS_NONE = 0;
        const short PPS_LIGHT = 1;
        const short PPS_MEDIUM = 2;
        const short PPS_STRONG = 3;

        const short PPT_PROJECT = 1;
        const short PPT_ALIGN = 2;
        const short PPT_MANUAL_MEASURE = 3;
        const short PPT_MANUAL_MEASURE_2D = 4;

        /// <summary>
        /// View that draws the photo and overlays and reports taps. Its CurrentPoint and IsInBound
        /// are read as the measuring cursor.
        /// </summary>
        ImageTargetView _ppView;
        TextView _ppInfoView;
        /// <summary>
        /// A second bar found in the layout, separate from the inherited BottomBar property. Both
        /// register this activity as listener, so OnBarItemClicked tells them apart by sender.
        /// </summary>
        BottomBar _bottomBar;
        CommandLineInvoker _document;
        /// <summary>
        /// One-shot flag. OnResume zooms to the whole photo while it is set and then reassigns it.
        /// </summary>
        bool _openDirect;
        string _sessionName;
        string _imageListFileUrl;
        string _photoFolderPath;
        /// <summary>
        /// Index of the photo that was shown before the last SelectProjectPoint call. Manual
        /// measure uses it as the source photo, and ExitManualMeasure returns to it.
        /// </summary>
        int _projectPoint;
        /// <summary>
        /// Index into the session's Points of the photo currently shown. Every GroundProject call
        /// projects into this photo.
        /// </summary>
        int _projectPointID;
        /// <summary>
        /// Photo size in pixels. LoadImage overwrites it from the file header, and the visibility
        /// rectangle, the border and the epipolar sampling all use it.
        /// </summary>
        int _imageWidth;
        int _imageHeight;
        /// <summary>
        /// Together with _imageBitmap, this decides whether OnPPViewRegenDrawing must try to load
        /// the photo again.
        /// </summary>
        bool _imageLoaded;
        BitmapRegionDecoder _imageBitmap;
        FieldbookMeasurePicPoint _picPointSessionData;
        TTopoPoint _tmpTopoPoint;
        /// <summary>
        /// Photogrammetry engine shared by all measure and projection code. It is null until
        /// InitMeasurement succeeds and again after FreeMeasure.
        /// </summary>
        Measurement _measurement;
        int _measureErr;
        int _measureQuality;
        TimeSpan _measureTime;
        /// <summary>
        /// Integer pixel on the photo where an auto or manual measure started. It is kept across
        /// the photo switch of manual mode and used as the source point there.
        /// </summary>
        int[] _measureCoord;
        /// <summary>
        /// Cursor on the second photo during a manual measure. It is stored so that OnStoreMeasure
        /// can mark the sketch at that pixel.
        /// </summary>
        double[] _measureScreenCoord;
        /// <summary>
        /// Result of the last measure. The first three slots hold the ground coordinate that
        /// OnStoreMeasure and the pick setters read, and auto measure also fills three difference
        /// slots.
        /// </summary>
        double[] _measureResult;
        bool _useMeasureManual;
        /// <summary>
        /// When set, the next InitMeasurement caller first frees the engine so that it is rebuilt.
        /// InitMeasurement reassigns it after building.
        /// </summary>
        bool _resetMeasurement;
        bool _showTopoPoints;
        bool _usePlaneAlignment;
        /// <summary>
        /// Overlay entries for survey points that project into the current photo. It is null when
        /// the overlay is off, and rebuilt by LoadTopoPointList.
        /// </summary>
        List<PointRecord> _topoPointList;
        /// <summary>
        /// Flat array of alignment points from AlignePointsProject. Points are read in fixed-size
        /// groups, with x at the group start and y at an offset.
        /// </summary>
        double[] _planeAlignParams;
        /// <summary>
        /// Triangles built from _planeAlignParams, filled green when plane alignment is shown.
        /// </summary>
        List<XPAD.Surfaces.TSurfaceTriangle> _triangleList;
        PickMode _pickMode;
        PickState _pickTool;
        /// <summary>
        /// Candidates under the last tap. It is kept as a field because OnTopoPointSelected indexes
        /// it after the chooser dialog closes.
        /// </summary>
        List<PointRecord> _selectedPointList;
        /// <summary>
        /// Localized texts loaded once in OnCreate. Every message and label below indexes into this
        /// array.
        /// </summary>
        string[] _stringArray;

        public RemotePickPointActivity()
            : base((AppBarOptions)ResourceIds.GetInt(53120))
        {

        }

        /// <summary>
        /// Resolves the session named in the intent and chooses the starting photo before any view
        /// exists. A session that is not found, or one with fewer points than the required count,
        /// gets an information message and the activity finishes without building its view.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _stringArray = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(50524));
            _document = MainActivity.AppActivity.Document;
            this.LockOrientation();
            _projectPoint = ResourceIds.GetInt(50528);
            _projectPointID = ResourceIds.GetInt(50532);
            _photoFolderPath = Intent.GetStringExtra(PARAM_PICPOINT_PATH);
            _sessionName = Intent.GetStringExtra(PARAM_PICPOINT_SESSION);
            // FindRemotePointSessionByName fills _picPointSessionData through the out parameter,
            // and the rest of the class reads that session.
            if (_document.Survey.FindRemotePointSessionByName(_sessionName, out _picPointSessionData))
            {
                if (_picPointSessionData.Points.Count >= ResourceIds.GetInt(50536))
                {
                    // Sessions with more points than this threshold start on a different photo
                    // index, and _projectPoint and _projectPointID are overwritten together.
                    if (_picPointSessionData.Points.Count > ResourceIds.GetInt(50540))
                    {
                        _projectPoint = ResourceIds.GetInt(50544);
                        _projectPointID = ResourceIds.GetInt(50548);
                    }
                    // Only the photo URL is resolved here. The bitmap itself is loaded lazily on
                    // the first redraw.
                    _imageListFileUrl = _picPointSessionData.Points[_projectPointID].GetPhotoUrl(_document, _sessionName);
                    SetContentView(ResourceIds.GetInt(50552));
                    CreateView();
                }
                else
                {
                    MIRITIA.Messages.MessageInformationOK(this, _stringArray[ResourceIds.GetInt(50556)], _stringArray[ResourceIds.GetInt(50560)]);
                    this.Finish();
                }
            }
            else
            {
                MIRITIA.Messages.MessageInformationOK(this, _stringArray[ResourceIds.GetInt(50564)], _stringArray[ResourceIds.GetInt(50568)]);
                this.Finish();
            }
        }

        /// <summary>
        /// Resets all measuring state, then builds the inherited bar and the _bottomBar view and
        /// hooks the view events. Button sets differ by orientation, because landscape also turns
        /// _bottomBar around and uses a different third button. It must run after the session is
        /// known, because UpdateInfo reads _projectPointID.
        /// </summary>
        private void CreateView()
        {
            _measurement = null;
            _openDirect = ResourceIds.GetInt(50572) != 0;
            _imageWidth = ResourceIds.GetInt(50576);
            _imageHeight = ResourceIds.GetInt(50580);
            _imageLoaded = ResourceIds.GetInt(50584) != 0;
            _imageBitmap = null;
            _tmpTopoPoint = null;
            _useMeasureManual = ResourceIds.GetInt(50588) != 0;
            _resetMeasurement = ResourceIds.GetInt(50592) != 0;
            _showTopoPoints = ResourceIds.GetInt(50596) != 0;
            _usePlaneAlignment = ResourceIds.GetInt(50600) != 0;
            _planeAlignParams = null;
            _triangleList = new List<XPAD.Surfaces.TSurfaceTriangle>();

            _ppView = (ImageTargetView)FindViewById(ResourceIds.GetInt(50604));
            _ppInfoView = (TextView)FindViewById(ResourceIds.GetInt(50608));

            AppBar.Title = _stringArray[ResourceIds.GetInt(50612)];
            // Buttons on the inherited BottomBar. OnBarItemClicked maps their positions to back,
            // the options menu and starting a measure.
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(50616));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(50620), _stringArray[ResourceIds.GetInt(50624)]);
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(50628),
                _stringArray[ResourceIds.GetInt(50632)], 
                (ViewStates)ResourceIds.GetInt(50636), 
                ResourceIds.GetInt(50640));
            // The same listener is registered on both bars, so OnBarItemClicked dispatches on the
            // sender.
            BottomBar.RegisterBarListener(this);

            _bottomBar = (BottomBar)FindViewById(ResourceIds.GetInt(50644));

            if (MIRITIA.Core.Utils.IsLandscape(this))
                _bottomBar.Orientation = (Orientation)ResourceIds.GetInt(50648);
            _bottomBar.AddButtonWithImage(ResourceIds.GetInt(50652), 
                _stringArray[ResourceIds.GetInt(50656)],
                (ViewStates)ResourceIds.GetInt(50660),
                ResourceIds.GetInt(50664));
            _bottomBar.AddSeparator();
            _bottomBar.AddButtonWithImage(ResourceIds.GetInt(50668),
                _stringArray[ResourceIds.GetInt(50672)], 
                (ViewStates)ResourceIds.GetInt(50676),
                ResourceIds.GetInt(50680));
            _bottomBar.AddSeparator();
            // The third _bottomBar button is added with different text and image resources in
            // landscape than in portrait.
            if (MIRITIA.Core.Utils.IsLandscape(this))
                _bottomBar.AddButtonWithImage(ResourceIds.GetInt(50684),
                    _stringArray[ResourceIds.GetInt(50688)], 
                    (ViewStates)ResourceIds.GetInt(50692),
                    ResourceIds.GetInt(50696));
            else
                _bottomBar.AddButtonWithImage(ResourceIds.GetInt(50700), 
                    _stringArray[ResourceIds.GetInt(50704)],
                    (ViewStates)ResourceIds.GetInt(50708), 
                    ResourceIds.GetInt(50712));
            _bottomBar.SetButtonSelected(ResourceIds.GetInt(50716));
            _bottomBar.RegisterBarListener(this);
            _ppView.ZoomAllRecalcExtView = ResourceIds.GetInt(50720) != 0;
            // Every Regen of the view ends in OnPPViewRegenDrawing, and taps arrive in
            // OnPPViewClick in drawing coordinates.
            _ppView.OnRegenDrawing += OnPPViewRegenDrawing;
            _ppView.OnClick += new MIRITIA.Components.UI.EventHandler_OnClick(OnPPViewClick);
            _pickMode = (PickMode)ResourceIds.GetInt(50724);
            UpdateInfo();
            _topoPointList = null;
            // The pick state is recreated here, so a rebuilt view starts with no picked points.
            _pickTool = new PickState();
        }

        /// <summary>
        /// The first resume after CreateView zooms the view to the whole drawing. The flag is then
        /// reassigned so later resumes keep the user's zoom.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (_openDirect)
            {
                _openDirect = ResourceIds.GetInt(50728) != 0;
                _ppView.ZoomAll(ResourceIds.GetInt(50732) != 0);
            }
        }

        /// <summary>
        /// Releases the native measurement engine together with the activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            FreeMeasure();
        }


        #region Interface toolbar
        /// <summary>
        /// Handles both bars. For the inherited bar, position 0 acts as back: it first undoes
        /// selections, then leaves manual measure, and only then finishes. Other positions open the
        /// options menu or start a measure. For _bottomBar, the tapped position is highlighted
        /// unless it is 0, and SelectGridArea acts on it.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                if (position == 0)
                {
                    // In this pick mode back unwinds step by step. A picked second point clears
                    // the whole pick state, else a picked first point is dropped and
                    // unhighlighted, and only with nothing picked does the activity finish.
                    if ((int)_pickMode == ResourceIds.GetInt(50736))
                    {
                        if (_pickTool.IsDatumSelected)
                        {
                            _pickTool.ResetState();
                            UpdateInfo();
                            return;
                        }
                        if (_pickTool.IsTopoSelected)
                        {
                            _pickTool.IsTopoSelected = ResourceIds.GetInt(50740) != 0;
                            if (_pickTool.SelectedTopoRecord != null)
                            {
                                _pickTool.SelectedTopoRecord.IsHighlighted = ResourceIds.GetInt(50744) != 0;
                                _pickTool.SelectedTopoRecord = null;
                            }
                            UpdateInfo();
                            _ppView.Regen();
                            return;
                        }
                        this.Finish();
                        return;
                    }

                    // Outside that mode, back from manual measure returns to the original photo
                    // instead of closing the activity.
                    if (_useMeasureManual)
                    {
                        ExitManualMeasure();
                        return;
                    }
                    this.Finish();
                    return;
                }

                if (position == ResourceIds.GetInt(50748))
                {
                    ShowBottomBar1Menu();
                    return;
                }

                if (position == ResourceIds.GetInt(50752))
                {
                    StartMeasure();
                    return;
                }
            }
            else if (sender == _bottomBar)
            {
                // Position 0 opens another activity, so it is not marked as the selected button.
                if (position != 0)
                    sender.SetButtonSelected(position);

                SelectGridArea(position);
            }
        }

        /// <summary>
        /// Receives the results of the StorePoint, GIS editor and settings activities, matched by
        /// request code.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == ResourceIds.GetInt(50756))
            {
                // The point accepted in StorePoint is taken back from the survey's temporary list,
                // which OnStoreMeasure filled with this single point. The list is emptied before
                // GIS data is collected.
                if ((int)resultCode == ResourceIds.GetInt(50760))
                {
                    _tmpTopoPoint = _document.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(50764));
                    _document.Survey.ClearTmpTopoPointList();
                    AddPointDataToGIS(_tmpTopoPoint.PointCode);
                }
                else
                {
                    // Otherwise the sketch photo saved by OnStoreMeasure is removed. The folder
                    // and file name are built exactly as there (document folder, document name
                    // plus the photos extension, point name plus the same suffix) and must stay in
                    // step with it.
                    string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(_document.FileName), System.IO.Path.GetFileNameWithoutExtension(_document.FileName) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
                    string path = System.IO.Path.Combine(folder, _tmpTopoPoint.PointName + StringTable.GetString2(5664));
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
            else if (requestCode == ResourceIds.GetInt(50768) && data != null)
            {
                // The GIS editor result arrives as a string extra. A missing extra becomes an
                // empty string, so SaveTopoPoint always receives a non-null value.
                string code = data.GetStringExtra(StringTable.GetString2(10386)) ?? "";
                SaveTopoPoint(code);
            }
            else if (requestCode == ResourceIds.GetInt(50772) && (int)resultCode == ResourceIds.GetInt(50776))
            {
                // Returning from the settings activity with the expected result code redraws, so
                // changed view options apply at once.
                _ppView.Regen();
            }
        }
        #endregion

        #region "Define BottomBar 1 Page"
        /// <summary>
        /// Builds the options menu. Toggle entries show a label matching the current state of the
        /// topo overlay and plane alignment, and the photo-choice entry appears only outside manual
        /// measure.
        /// </summary>
        private void ShowBottomBar1Menu()
        {
            List<QuickAction> actionList = new List<QuickAction>();

            if (_showTopoPoints)
            {
                actionList.Add(new QuickAction(_stringArray[ResourceIds.GetInt(50780)], (long)ResourceIds.GetInt(50784)));
            }
            else
            {
                actionList.Add(new QuickAction(_stringArray[ResourceIds.GetInt(50788)], (long)ResourceIds.GetInt(50792)));
            }

            if (_usePlaneAlignment)
            {
                actionList.Add(new QuickAction(_stringArray[ResourceIds.GetInt(50796)], (long)ResourceIds.GetInt(50800)));
            }
            else
            {
                actionList.Add(new QuickAction(_stringArray[ResourceIds.GetInt(50804)], (long)ResourceIds.GetInt(50808)));
            }

            if (!_useMeasureManual)
            {
                actionList.Add(new QuickAction(_stringArray[ResourceIds.GetInt(50812)], (long)ResourceIds.GetInt(50816)));
            }

            actionList.Add(new QuickAction(_stringArray[ResourceIds.GetInt(50820)], (long)ResourceIds.GetInt(50824)));

            // OnBottomBar1MenuItemClick receives the chosen item.
            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, _stringArray[ResourceIds.GetInt(50828)], actionList, ResourceIds.GetInt(50832) != 0, ResourceIds.GetInt(50836) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(50840)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnBottomBar1MenuItemClick));
        }

        /// <summary>
        /// Applies a menu choice: toggle the topo overlay, choose another photo, toggle plane
        /// alignment, or open the settings activity, whose result comes back through
        /// OnActivityResult.
        /// </summary>
        private void OnBottomBar1MenuItemClick(int item)
        {
            if (item == 0)
            {
                // The new flag comes from comparing the old one, taken as 0 or 1, with a value
                // from the resource table.
                _showTopoPoints = (_showTopoPoints ? 1 : 0) == ResourceIds.GetInt(50844);
                // Points are loaded in the background only when they will be drawn, that is with
                // the overlay on and outside manual measure. The load's completion redraws, so the
                // plain Regen is used only in the other cases.
                if (_showTopoPoints && !_useMeasureManual)
                {
                    LoadTopoPoints(ResourceIds.GetInt(50848) != 0);
                    return;
                }

                _ppView.Regen();
                return;
            }

            if (item == ResourceIds.GetInt(50852))
            {
                SelectMeasurePoint(ResourceIds.GetInt(50856) != 0);
                return;
            }

            if (item == ResourceIds.GetInt(50860))
            {
                // Same toggle pattern as for topo points. When alignment ends up on, its data is
                // loaded before the redraw, and the load's own completion redraws again.
                _usePlaneAlignment = (_usePlaneAlignment ? 1 : 0) == ResourceIds.GetInt(50864);
                if (_usePlaneAlignment)
                {
                    LoadPlaneAlignData(ResourceIds.GetInt(50868) != 0);
                }
                _ppView.Regen();
                return;
            }

            if (item == ResourceIds.GetInt(50872))
            {
                Intent intent = new Intent(this, typeof(PicPointSettings));
                StartActivityForResult(intent, ResourceIds.GetInt(50876));
            }
        }

        /// <summary>
        /// Acts on _bottomBar positions. Position 0 opens the CAD activity for a result, and the
        /// other handled positions switch _pickMode, one of them also clearing any picked points
        /// first.
        /// </summary>
        private void SelectGridArea(int position)
        {
            if (position == 0)
            {
                Intent intent = new Intent(this, typeof(XCad4DActivity));
                StartActivityForResult(intent, ResourceIds.GetInt(50880));
                return;
            }
            if (position == ResourceIds.GetInt(50884))
            {
                _pickTool.ResetState();
                _pickMode = (PickMode)ResourceIds.GetInt(50888);
                UpdateInfo();
                return;
            }
            if (position == ResourceIds.GetInt(50892))
            {
                _pickMode = (PickMode)ResourceIds.GetInt(50896);
                UpdateInfo();
            }
        }

        #endregion
        #region setPointFromPick
        /// <summary>
        /// Records the first picked point from a ground coordinate and optional overlay record, and
        /// marks it red in the current photo. Any previously highlighted first-point record is
        /// unhighlighted before the new one replaces it. The marker is drawn at the projected photo
        /// pixel with Y negated, as all drawing in this class does.
        /// </summary>
        private void setPointFromPick(double pickCoordX, double pickCoordY, double pickCoordZ, PointRecord record = null)
        {
            _pickTool.IsTopoSelected = ResourceIds.GetInt(50900) != 0;
            _pickTool.CursorPosition = new MIRITIA.Core.XYZPoint(pickCoordX, pickCoordY, pickCoordZ, ResourceIds.GetInt(50904) != 0);

            if (_pickTool.SelectedTopoRecord != null)
                _pickTool.SelectedTopoRecord.IsHighlighted = ResourceIds.GetInt(50908) != 0;

            _pickTool.SelectedTopoRecord = record;

            double[] groundPosCoord = new double[ResourceIds.GetInt(50912)];

            groundPosCoord[ResourceIds.GetInt(50916)] = _pickTool.CursorPosition.X;
            groundPosCoord[ResourceIds.GetInt(50920)] = _pickTool.CursorPosition.Y;
            groundPosCoord[ResourceIds.GetInt(50924)] = _pickTool.CursorPosition.Z.Value;

            // Leaving manual measure may switch _projectPointID back to the original photo, so it
            // has to run before the projection below, which targets _projectPointID.
            ExitManualMeasure();

            // Needs _measurement. Taps reach this only through overlay records, which exist only
            // after the engine was built, and measure results come from the engine too.
            _pickTool.projectedCursor = _measurement.GroundProject(_projectPointID, groundPosCoord);
            _ppView.DrawPoint( 
                _pickTool.projectedCursor[ResourceIds.GetInt(50928)],
                -_pickTool.projectedCursor[ResourceIds.GetInt(50932)],
                MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(50936)),
                Color.Red);

            UpdateInfo();
        }

        /// <summary>
        /// Same as setPointFromPick, for the second point stored in the datum fields. The redraw
        /// afterwards also brings in the red line between the two points that OnPPViewRegenDrawing
        /// draws once both are set.
        /// </summary>
        private void setDatumPointFromPick(double pickCoordX, double pickCoordY, double pickCoordZ, PointRecord record = null)
        {
            _pickTool.IsDatumSelected = ResourceIds.GetInt(50940) != 0;
            _pickTool.DatumPosition = new MIRITIA.Core.XYZPoint(pickCoordX, pickCoordY, pickCoordZ, ResourceIds.GetInt(50944) != 0);

            if (_pickTool.SelectedDatumRecord != null)
                _pickTool.SelectedDatumRecord.IsHighlighted = ResourceIds.GetInt(50948) != 0;

            _pickTool.SelectedDatumRecord = record;

            double[] pMeasurePos = new double[ResourceIds.GetInt(50952)];

            pMeasurePos[ResourceIds.GetInt(50956)] = _pickTool.DatumPosition.X;
            pMeasurePos[ResourceIds.GetInt(50960)] = _pickTool.DatumPosition.Y;
            pMeasurePos[ResourceIds.GetInt(50964)] = _pickTool.DatumPosition.Z.Value;

            ExitManualMeasure();
            _pickTool.projectedDatum = _measurement.GroundProject(_projectPointID, pMeasurePos);

            _ppView.DrawPoint(
                        _pickTool.projectedDatum[ResourceIds.GetInt(50968)],
                        -_pickTool.projectedDatum[ResourceIds.GetInt(50972)],
                        MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(50976)),
                        Color.Red);
            _ppView.Regen();
            UpdateInfo();
        }

        #endregion 

        #region Project point
        /// <summary>
        /// Switches to another photo of the session. Above a point-count threshold the user chooses
        /// from a dialog. Otherwise the index is set directly, to one table value when the current
        /// index is 0 and to another when it is not.
        /// </summary>
        private void SelectMeasurePoint(bool showAll)
        {
            if (_picPointSessionData.Points.Count > ResourceIds.GetInt(50988))
            {
                ShowProjectPointSelect(showAll);
                return;
            }

            if (_projectPointID == 0)
            {
                SelectProjectPoint(ResourceIds.GetInt(50992));
            }
            else
            {
                SelectProjectPoint(ResourceIds.GetInt(50996));
            }

            // Outside manual measure the engine is marked to be rebuilt for the new photo. In
            // manual measure it is kept, because _measureCoord refers to the photo it was taken
            // on.
            if (!_useMeasureManual)
            {
                _resetMeasurement = ResourceIds.GetInt(51000) != 0;
            }
            ReloadImage();
        }

        /// <summary>
        /// Lists photos as menu entries whose item value is the photo index. With showAll, every
        /// photo except the current one is listed, otherwise only the neighbours found by
        /// PrevPointIndex and NextPointIndex, which wrap around the ends. Labels join a localized
        /// word, a separator string and the index plus an offset from the table.
        /// </summary>
        private void ShowProjectPointSelect(bool showAll)
        {
            List<MIRITIA.Components.UI.QuickAction> actionList = new List<MIRITIA.Components.UI.QuickAction>();
            if (showAll)
            {
                for (int i = ResourceIds.GetInt(51004); i < _picPointSessionData.Points.Count; i += ResourceIds.GetInt(51016))
                {
                    if (i == _projectPointID)
                        continue;

                    actionList.Add(new MIRITIA.Components.UI.QuickAction(_stringArray[ResourceIds.GetInt(51008)] + StringTable.GetString2(3652) + (i + ResourceIds.GetInt(51012)), (long)i));
                }
            }
            else
            {
                int index = ResourceIds.GetInt(51020);
                if (HasPrevPoint())
                {
                    index = PrevPointIndex();
                    actionList.Add(new MIRITIA.Components.UI.QuickAction(_stringArray[ResourceIds.GetInt(51024)] + StringTable.GetString2(3652) + (index + ResourceIds.GetInt(51028)), (long)index));
                }
                if (HasNextPoint())
                {
                    index = NextPointIndex();
                    actionList.Add(new MIRITIA.Components.UI.QuickAction(_stringArray[ResourceIds.GetInt(51032)] + StringTable.GetString2(3652) + (index + ResourceIds.GetInt(51036)), (long)index));
                }
            }
            // Both a choice and a cancel handler are passed. Cancelling leads to
            // OnProjectPointSelectCancel, which leaves manual measure.
            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, _stringArray[ResourceIds.GetInt(51040)], actionList, ResourceIds.GetInt(51044) != 0, ResourceIds.GetInt(51048) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(51052)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnProjectPointSelected), new MIRITIA.Components.UI.Dialogs.DialogMenuListCancelClick(OnProjectPointSelectCancel));
        }

        /// <summary>
        /// The received item is used directly as the photo index, then the photo is reloaded
        /// exactly as in SelectMeasurePoint.
        /// </summary>
        private void OnProjectPointSelected(int item)
        {
            SelectProjectPoint(item);
            if (!_useMeasureManual)
            {
                _resetMeasurement = ResourceIds.GetInt(51056) != 0;
            }
            ReloadImage();
        }

        /// <summary>
        /// When the photo chooser was opened from OnManualMeasureConfirm, cancelling it ends manual
        /// measure and returns to the original photo.
        /// </summary>
        private void OnProjectPointSelectCancel()
        {
            ExitManualMeasure();
        }

        /// <summary>
        /// Moves the outgoing index into _projectPoint before taking the new one. For example,
        /// showing photo 2 and selecting 4 leaves _projectPoint 2 and _projectPointID 4, so later
        /// manual-measure calls use 2 as source and 4 as target.
        /// </summary>
        private void SelectProjectPoint(int index)
        {
            _projectPoint = _projectPointID;
            _projectPointID = index;
            _imageListFileUrl = _picPointSessionData.Points[_projectPointID].GetPhotoUrl(_document, _sessionName);
        }

        /// <summary>
        /// Drops the current bitmap so the next redraw loads _imageListFileUrl again. In manual
        /// measure it only redraws and keeps the engine and overlays untouched. Otherwise the
        /// overlays are recomputed for the new photo in the background, and that task's completion
        /// redraws.
        /// </summary>
        private void ReloadImage()
        {
            UpdateInfo();
            if (_useMeasureManual)
            {
                if (_imageBitmap != null)
                {
                    _imageLoaded = ResourceIds.GetInt(51060) != 0;
                    _imageBitmap.Dispose();
                    _imageBitmap = null;
                }
                _ppView.Regen();
                return;
            }
            if (_imageBitmap != null)
            {
                _imageLoaded = ResourceIds.GetInt(51064) != 0;
                _imageBitmap.Dispose();
                _imageBitmap = null;
            }
            RefreshMeasureData();
        }
        #endregion

        #region Measure data
        /// <summary>
        /// Runs RefreshMeasureDataMainProc behind a waiting dialog. OnRefreshMeasureData redraws
        /// whether or not the work succeeded.
        /// </summary>
        private void RefreshMeasureData()
        {
            MIRITIA.Dialogs.WaitingDialogTask progress = new MIRITIA.Dialogs.WaitingDialogTask(
                this,
                AppBar.Title,
                _stringArray[ResourceIds.GetInt(51068)] + StringTable.GetString2(438),
                RefreshMeasureDataMainProc,
                OnRefreshMeasureData);
            // The task takes Java objects, so a single placeholder string is passed.
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(51072)];
            args[ResourceIds.GetInt(51076)] = "";
            progress.Execute(args);
        }

        /// <summary>
        /// Recomputes what depends on the current photo. The engine is built only when an overlay
        /// or the given pick mode needs it. Topo points and alignment data are reloaded or dropped
        /// to match their flags, and picked points are reprojected so their markers follow the
        /// photo switch. Any exception yields the failure value from the table.
        /// </summary>
        private bool RefreshMeasureDataMainProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage messageHandle, params Java.Lang.String[] messages)
        {
            try
            {
                bool forced = ResourceIds.GetInt(51080) != 0;
                if (_showTopoPoints || _usePlaneAlignment || (int)_pickMode == ResourceIds.GetInt(51084))
                {
                    if (_resetMeasurement)
                        FreeMeasure();
                    InitMeasurement();
                }

                if (_showTopoPoints)
                {
                    LoadTopoPointList(forced);
                }
                else if (_topoPointList != null)
                {
                    _topoPointList.Clear();
                    _topoPointList = null;
                }

                if (_usePlaneAlignment)
                {
                    LoadPlaneAlignParams(forced);
                }
                else
                {
                    _planeAlignParams = null;
                }

                if ((int)_pickMode == ResourceIds.GetInt(51088))
                {
                    // When either point is picked, both stored ground positions are projected
                    // again into the newly shown photo.
                    if (_pickTool.IsTopoSelected || _pickTool.IsDatumSelected)
                    {
                        if (_measurement != null)
                        {
                            double[] pos = new double[ResourceIds.GetInt(51092)];
                            pos[ResourceIds.GetInt(51096)] = _pickTool.CursorPosition.X;
                            pos[ResourceIds.GetInt(51100)] = _pickTool.CursorPosition.Y;
                            pos[ResourceIds.GetInt(51104)] = _pickTool.CursorPosition.Z.Value;
                            _pickTool.projectedCursor = _measurement.GroundProject(_projectPointID, pos);

                            pos = new double[ResourceIds.GetInt(51108)];
                            pos[ResourceIds.GetInt(51112)] = _pickTool.DatumPosition.X;
                            pos[ResourceIds.GetInt(51116)] = _pickTool.DatumPosition.Y;
                            pos[ResourceIds.GetInt(51120)] = _pickTool.DatumPosition.Z.Value;
                            _pickTool.projectedDatum = _measurement.GroundProject(_projectPointID, pos);
                        }
                    }
                }
                return ResourceIds.GetInt(51124) != 0;
            }
            catch
            {
                return ResourceIds.GetInt(51128) != 0;
            }
        }

        /// <summary>
        /// Redraws after the refresh whatever its outcome, so a failed refresh still shows the new
        /// photo.
        /// </summary>
        private void OnRefreshMeasureData(bool success)
        {
            _ppView.Regen();
        }

        /// <summary>
        /// Runs LoadTopoPointsMainProc behind a waiting dialog. The forced flag travels as its
        /// string form, because the task only carries Java objects.
        /// </summary>
        private void LoadTopoPoints(bool forced)
        {
            MIRITIA.Dialogs.WaitingDialogTask progress = new MIRITIA.Dialogs.WaitingDialogTask(
                this,
                AppBar.Title,
                _stringArray[ResourceIds.GetInt(51132)] + StringTable.GetString2(438),
                LoadTopoPointsMainProc,
                OnLoadPointData);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(51136)];
            args[ResourceIds.GetInt(51140)] = forced.ToString();
            progress.Execute(args);
        }

        /// <summary>The waiting dialog's work of LoadTopoPoints: the forced flag comes back as text.</summary>
        private bool LoadTopoPointsMainProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage messageHandle, params Java.Lang.String[] messages)
        {
            LoadTopoPointList(messages.Length > 0 && messages[0] != null && bool.Parse(messages[0].ToString()));
            return true;
        }

        /// <summary>
        /// Rebuilds the overlay list when forced or when none exists, reusing the list object if
        /// present. Survey topo and datum points are kept only when they lie on the same side of
        /// the line between two session points as the camera viewpoint. Exceptions are swallowed,
        /// so the list may end up partly filled.
        /// </summary>
        private void LoadTopoPointList(bool forced)
        {
            double dist = 0, dx = 0, dy = 0, dir = 0;
            try
            {
                if (_resetMeasurement)
                {
                    FreeMeasure();
                }
                InitMeasurement();
                if (_measurement != null)
                {
                    if (forced || _topoPointList == null)
                    {
                        if (_topoPointList == null)
                            _topoPointList = new List<PointRecord>();
                        else
                            _topoPointList.Clear();

                        // Visibility rectangle sized from the current _imageWidth and
                        // _imageHeight. These hold the values read with the last loaded photo, so
                        // points are filtered against that size.
                        MIRITIA.Core.RectangleD imageRect = new MIRITIA.Core.RectangleD(ResourceIds.GetDouble(51160), ResourceIds.GetDouble(51168), (double)_imageWidth, (double)_imageHeight);
                        double x1 = _picPointSessionData.Points[ResourceIds.GetInt(51176)].PointPos.X;
                        double y1 = _picPointSessionData.Points[ResourceIds.GetInt(51180)].PointPos.Y;
                        double x2 = _picPointSessionData.Points[ResourceIds.GetInt(51184)].PointPos.X;
                        double y2 = _picPointSessionData.Points[ResourceIds.GetInt(51188)].PointPos.Y;
                        MIRITIA.Core.XYZPoint pov = _picPointSessionData.Points[ResourceIds.GetInt(51192)].PointPOV;
                        // The sign of the returned direction tells on which side of the line
                        // through (x1, y1) and (x2, y2) the viewpoint lies. Points on the opposite
                        // side are treated as behind the camera and skipped.
                        MIRITIA.Core.Maths.XY2DistSq(x1, y1, x2, y2, pov.X, _picPointSessionData.Points[ResourceIds.GetInt(51196)].PointPOV.Y, out dist, out dx, out dy, out dir);
                        int side = Math.Sign(dir);
                        AddTopoPointsOnSide(_document.Survey.TopoPoints, side, imageRect);
                        AddTopoPointsOnSide(_document.Survey.DatumPoints, side, imageRect);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds every point of the collection that passes the type test and whose side sign equals
        /// side. A point lying exactly on the baseline gets sign 0 and is kept only if the camera
        /// is also on it.
        /// </summary>
        private void AddTopoPointsOnSide(EntityCollection topoPoints, int side, MIRITIA.Core.RectangleD imageRect)
        {
            double dist = 0, dx = 0, dy = 0, dir = 0;
            for (int i = ResourceIds.GetInt(51200); i < topoPoints.Count; i += ResourceIds.GetInt(51228))
            {
                TTopoPoint topoPoint = (TTopoPoint)topoPoints[i];
                if ((int)topoPoint.PointType != ResourceIds.GetInt(51204) || (int)topoPoint.PointType != ResourceIds.GetInt(51208))
                {
                    MIRITIA.Core.Maths.XY2DistSq(_picPointSessionData.Points[ResourceIds.GetInt(51212)].PointPos.X,
                        _picPointSessionData.Points[ResourceIds.GetInt(51216)].PointPos.Y,
                        _picPointSessionData.Points[ResourceIds.GetInt(51220)].PointPos.X,
                        _picPointSessionData.Points[ResourceIds.GetInt(51224)].PointPos.Y,
                        topoPoint.PointPosition.X, topoPoint.PointPosition.Y,
                        out dist, out dx, out dy, out dir);
                    if (Math.Sign(dir) == side)
                    {
                        AddTopoPointRecord(topoPoint, imageRect);
                    }
                }
            }
        }

        /// <summary>
        /// Shared completion handler of the topo and plane-alignment loads. It redraws regardless
        /// of success.
        /// </summary>
        private void OnLoadPointData(bool success)
        {
            _ppView.Regen();
        }

        /// <summary>
        /// Projects a survey point into the current photo and adds an overlay record only if the
        /// pixel falls inside imageRect, with inclusive bounds. A failed projection is swallowed
        /// and the point is left out. SaveTopoPoint calls this directly for a newly stored point.
        /// </summary>
        private void AddTopoPointRecord(TTopoPoint topoPoint, MIRITIA.Core.RectangleD imageRect)
        {
            try
            {
                double[] groundPos = new double[ResourceIds.GetInt(51232)];
                double[] screenPos = new double[ResourceIds.GetInt(51236)];
                groundPos[ResourceIds.GetInt(51240)] = topoPoint.PointPosition.X;
                groundPos[ResourceIds.GetInt(51244)] = topoPoint.PointPosition.Y;
                groundPos[ResourceIds.GetInt(51248)] = topoPoint.PointPosition.Z.Value;
                // err is assigned from the table before the projection and again after it
                // succeeds. The record is added only when it then equals zero.
                int err = ResourceIds.GetInt(51252);
                try
                {
                    screenPos = _measurement.GroundProject(_projectPointID, groundPos);
                    err = ResourceIds.GetInt(51256);
                }
                catch
                {
                }
                if (err == 0
                    && screenPos[ResourceIds.GetInt(51260)] >= imageRect.X1
                    && screenPos[ResourceIds.GetInt(51264)] <= imageRect.X2
                    && screenPos[ResourceIds.GetInt(51268)] >= imageRect.Y1
                    && screenPos[ResourceIds.GetInt(51272)] <= imageRect.Y2)
                {
                    MIRITIA.Core.XYPoint screenPoint = default(MIRITIA.Core.XYPoint);
                    screenPoint.X = screenPos[ResourceIds.GetInt(51276)];
                    screenPoint.Y = screenPos[ResourceIds.GetInt(51280)];
                    PointRecord record = new PointRecord();
                    // World position and photo pixel are both kept. FilterTopoPoints matches taps
                    // against the pixel, and the picks use the world position.
                    record.Position = new MIRITIA.Core.XYZPoint(topoPoint.PointPosition.X, topoPoint.PointPosition.Y, topoPoint.PointPosition.Z.Value, topoPoint.PointPosition.Z.IsValue);
                    record.PointName = topoPoint.PointName;
                    record.ScreenPosition = screenPoint;
                    record.IsReference = (int)topoPoint.PointType == ResourceIds.GetInt(51284);
                    record.PointType = topoPoint.PointType;
                    _topoPointList.Add(record);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs LoadPlaneAlignMainProc behind a waiting dialog, with the same string-encoded forced
        /// flag as LoadTopoPoints.
        /// </summary>
        private void LoadPlaneAlignData(bool forced)
        {
            MIRITIA.Dialogs.WaitingDialogTask progress = new MIRITIA.Dialogs.WaitingDialogTask(
                this,
                AppBar.Title,
                _stringArray[ResourceIds.GetInt(51288)] + StringTable.GetString2(438),
                LoadPlaneAlignMainProc,
                OnLoadPointData);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(51292)];
            args[ResourceIds.GetInt(51296)] = forced.ToString();
            progress.Execute(args);
        }

        /// <summary>The waiting dialog's work of LoadPlaneAlignData: the forced flag comes back as text.</summary>
        private bool LoadPlaneAlignMainProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage messageHandle, params Java.Lang.String[] messages)
        {
            LoadPlaneAlignParams(messages.Length > 0 && messages[0] != null && bool.Parse(messages[0].ToString()));
            return true;
        }

        /// <summary>
        /// Asks the engine for alignment points of the current photo and triangulates them.
        /// _planeAlignParams is cleared before the call, so a throwing call leaves it null and
        /// nothing is drawn. If the call throws or the triangulation fails, _usePlaneAlignment is
        /// reassigned, and that flag decides whether the overlay is drawn.
        /// </summary>
        private void LoadPlaneAlignParams(bool forced)
        {
            if (_resetMeasurement)
            {
                FreeMeasure();
            }
            InitMeasurement();
            if (_measurement != null)
            {
                if (_planeAlignParams == null || forced)
                {
                    _planeAlignParams = null;
                    int err = ResourceIds.GetInt(51316);
                    try
                    {
                        _planeAlignParams = _measurement.AlignePointsProject(_projectPointID);
                        err = ResourceIds.GetInt(51320);
                    }
                    catch
                    {
                    }
                    if (err == 0)
                    {
                        if (!TriangulatePlaneAlign())
                        {
                            _usePlaneAlignment = ResourceIds.GetInt(51324) != 0;
                        }
                    }
                    else
                    {
                        _usePlaneAlignment = ResourceIds.GetInt(51332) != 0;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the flat parameter array into 2D mesh input with y negated, matching how the
        /// same points are drawn, then triangulates with TriangleNet. _triangleList is cleared
        /// before triangulating, so a failure leaves it empty. The result variable is assigned its
        /// success value only after the list is built.
        /// </summary>
        private bool TriangulatePlaneAlign()
        {
            bool result = ResourceIds.GetInt(51336) != 0;
            try
            {
                // Integer division, so a trailing incomplete group of values is ignored.
                int pointCount = _planeAlignParams.Length / ResourceIds.GetInt(51340);
                MeshData meshData = new MeshData();
                meshData.Points = new double[pointCount][];
                for (int i = ResourceIds.GetInt(51344); i < pointCount; i += ResourceIds.GetInt(51372))
                {
                    double[] point = new double[ResourceIds.GetInt(51348)];
                    point[ResourceIds.GetInt(51352)] = _planeAlignParams[i * ResourceIds.GetInt(51356)];
                    point[ResourceIds.GetInt(51360)] = -_planeAlignParams[i * ResourceIds.GetInt(51364) + ResourceIds.GetInt(51368)];
                    meshData.Points[i] = point;
                }
                TriangleNet.Mesh mesh = new TriangleNet.Mesh();
                mesh.SetOption((TriangleNet.Options)ResourceIds.GetInt(51376), ResourceIds.GetInt(51380) != 0);
                mesh.SetOption((TriangleNet.Options)ResourceIds.GetInt(51384), ResourceIds.GetInt(51388) != 0);
                _triangleList.Clear();
                mesh.Triangulate(meshData);
                BuildTriangleList(mesh, meshData);
                result = ResourceIds.GetInt(51392) != 0;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Copies the mesh triangles into _triangleList. A triangle is kept only if all three
        /// vertex indices point into the input points and each of its three edges is longer than
        /// its threshold, which drops very thin triangles.
        /// </summary>
        private void BuildTriangleList(TriangleNet.Mesh mesh, MeshData inputData)
        {
            MeshData meshData = mesh.GetMeshData(ResourceIds.GetInt(51396) != 0, ResourceIds.GetInt(51400) != 0, ResourceIds.GetInt(51404) != 0);
            for (int i = ResourceIds.GetInt(51408); i < meshData.Triangles.Length; i += ResourceIds.GetInt(51560))
            {
                int[] vertices = meshData.Triangles[i];
                // Vertex indices are checked before use, because inputData.Points is indexed with
                // them below.
                if (vertices != null
                    && vertices[ResourceIds.GetInt(51412)] >= ResourceIds.GetInt(51416) && vertices[ResourceIds.GetInt(51420)] < inputData.Points.Length
                    && vertices[ResourceIds.GetInt(51424)] >= ResourceIds.GetInt(51428) && vertices[ResourceIds.GetInt(51432)] < inputData.Points.Length
                    && vertices[ResourceIds.GetInt(51436)] >= ResourceIds.GetInt(51440) && vertices[ResourceIds.GetInt(51444)] < inputData.Points.Length)
                {
                    XPAD.Surfaces.TSurfaceTriangle triangle = new XPAD.Surfaces.TSurfaceTriangle();
                    triangle.SecondaryFlags = (uint)ResourceIds.GetInt(51448);
                    triangle.Point1.X = inputData.Points[vertices[ResourceIds.GetInt(51452)]][ResourceIds.GetInt(51456)];
                    triangle.Point1.Y = inputData.Points[vertices[ResourceIds.GetInt(51460)]][ResourceIds.GetInt(51464)];
                    triangle.Point1.Z.IsValue = ResourceIds.GetInt(51468) != 0;
                    triangle.Point1.Z.Value = inputData.Points[vertices[ResourceIds.GetInt(51472)]][ResourceIds.GetInt(51476)];
                    triangle.Point2.X = inputData.Points[vertices[ResourceIds.GetInt(51480)]][ResourceIds.GetInt(51484)];
                    triangle.Point2.Y = inputData.Points[vertices[ResourceIds.GetInt(51488)]][ResourceIds.GetInt(51492)];
                    triangle.Point2.Z.IsValue = ResourceIds.GetInt(51496) != 0;
                    triangle.Point2.Z.Value = inputData.Points[vertices[ResourceIds.GetInt(51500)]][ResourceIds.GetInt(51504)];
                    triangle.Point3.X = inputData.Points[vertices[ResourceIds.GetInt(51508)]][ResourceIds.GetInt(51512)];
                    triangle.Point3.Y = inputData.Points[vertices[ResourceIds.GetInt(51516)]][ResourceIds.GetInt(51520)];
                    triangle.Point3.Z.IsValue = ResourceIds.GetInt(51524) != 0;
                    triangle.Point3.Z.Value = inputData.Points[vertices[ResourceIds.GetInt(51528)]][ResourceIds.GetInt(51532)];
                    if (MIRITIA.Core.Maths.Distance2D(triangle.Point1, triangle.Point2) > ResourceIds.GetDouble(51536)
                        && MIRITIA.Core.Maths.Distance2D(triangle.Point1, triangle.Point3) > ResourceIds.GetDouble(51544)
                        && MIRITIA.Core.Maths.Distance2D(triangle.Point2, triangle.Point3) > ResourceIds.GetDouble(51552))
                    {
                        _triangleList.Add(triangle);
                    }
                }
            }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Reads the image size first, then opens a region decoder on the file stream so that parts
        /// of a large photo can be decoded. A missing file or any error leaves _imageLoaded
        /// unchanged, so the next redraw tries again.
        /// </summary>
        private void LoadImage(string imagePath)
        {
            if (File.Exists(imagePath))
            {
                try
                {
                    int bitDepth;
                    RasterOverlay.TryReadImageInfo(imagePath, out bitDepth, out _imageWidth, out _imageHeight);
                    StreamReader reader = new StreamReader(imagePath);
                    _imageBitmap = BitmapRegionDecoder.NewInstance(reader.BaseStream, ResourceIds.GetInt(51564) != 0);
                    reader.Close();
                    _imageLoaded = ResourceIds.GetInt(51568) != 0;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Redraw handler. It loads the photo if needed, then draws the raster with its border, and
        /// then the topo points, the plane-alignment points and triangles, the manual-measure
        /// marker and epipolar line, and the pick markers with their connecting line, in that
        /// order. Nothing is drawn while the photo is not loaded.
        /// </summary>
        private void OnPPViewRegenDrawing(object sender, EventArgs e)
        {
            if (_imageBitmap == null && !_imageLoaded)
            {
                LoadImage(_imageListFileUrl);
            }
            if (_imageLoaded && _imageBitmap != null)
            {
                _ppView.DrawRaster(_imageBitmap, default(MIRITIA.Core.XYPoint), _imageWidth, _imageHeight, ResourceIds.GetDouble(51572));
                // The photo spans x from 0 rightwards and y downwards as negative drawing y, so
                // its bottom edge lies at -height.
                double right = _imageWidth;
                double bottom = -_imageHeight;
                _ppView.DrawLineBorder(ResourceIds.GetDouble(51612), ResourceIds.GetDouble(51620), ResourceIds.GetDouble(51628), right, ResourceIds.GetDouble(51636), ResourceIds.GetDouble(51644), (short)ResourceIds.GetInt(51652));
                _ppView.DrawLineBorder(right, ResourceIds.GetDouble(51656), ResourceIds.GetDouble(51664), right, bottom, ResourceIds.GetDouble(51672), (short)ResourceIds.GetInt(51680));
                _ppView.DrawLineBorder(right, bottom, ResourceIds.GetDouble(51684), ResourceIds.GetDouble(51692), bottom, ResourceIds.GetDouble(51700), (short)ResourceIds.GetInt(51708));
                _ppView.DrawLineBorder(ResourceIds.GetDouble(51712), bottom, ResourceIds.GetDouble(51720), ResourceIds.GetDouble(51728), ResourceIds.GetDouble(51736), ResourceIds.GetDouble(51744), (short)ResourceIds.GetInt(51752));

                if (_showTopoPoints && !_useMeasureManual && _topoPointList != null)
                {
                    for (int i = ResourceIds.GetInt(51756); i < _topoPointList.Count; i += ResourceIds.GetInt(51764))
                    {
                        PointRecord record = _topoPointList[i];
                        // Points of the type compared here obey the ViewRefPoint option, and all
                        // other types obey ViewTopoPoint.
                        if ((int)record.PointType == ResourceIds.GetInt(51760))
                        {
                            if (_document.LineStore.PicPointOptions.ViewRefPoint)
                            {
                                _ppView.DrawTopoPoint(record.ScreenPosition.X, -record.ScreenPosition.Y, record.IsReference, record.PointName, record.IsHighlighted);
                            }
                        }
                        else if (_document.LineStore.PicPointOptions.ViewTopoPoint)
                        {
                            _ppView.DrawTopoPoint(record.ScreenPosition.X, -record.ScreenPosition.Y, record.IsReference, record.PointName, record.IsHighlighted);
                        }
                    }
                }

                // Alignment points are drawn from the raw array with the same grouping as
                // TriangulatePlaneAlign, plus the filled triangles.
                if (_usePlaneAlignment && _planeAlignParams != null)
                {
                    for (int i = ResourceIds.GetInt(51768); i < _planeAlignParams.Length / ResourceIds.GetInt(51792); i += ResourceIds.GetInt(51788))
                    {
                        _ppView.DrawPoint(
                            _planeAlignParams[i * ResourceIds.GetInt(51772)],
                            -_planeAlignParams[i * ResourceIds.GetInt(51776) + ResourceIds.GetInt(51780)],
                            MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(51784)),
                            Color.Green);
                    }
                    for (int i = ResourceIds.GetInt(51796); i < _triangleList.Count; i += ResourceIds.GetInt(51800))
                    {
                        _ppView.FillTriangle(_triangleList[i].Point1, _triangleList[i].Point2, _triangleList[i].Point3, Color.Green);
                    }
                }

                // In manual measure the projection of the cursor is shown, and the epipolar line
                // of the original tap when that option is set.
                if (_useMeasureManual)
                {
                    DrawProjectPoint();
                    if (_document.LineStore.PicPointOptions.ViewEpipolarLine)
                    {
                        DrawEpipolarLine();
                    }
                }

                if ((int)_pickMode == ResourceIds.GetInt(51804) && !_useMeasureManual)
                {
                    if (_pickTool.IsTopoSelected || _pickTool.IsDatumSelected)
                    {
                        if (_pickTool.IsTopoSelected)
                        {
                            _ppView.DrawPoint(
                                _pickTool.projectedCursor[ResourceIds.GetInt(51824)],
                                -_pickTool.projectedCursor[ResourceIds.GetInt(51828)],
                                MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(51832)),
                                Color.Red);
                        }
                        if (_pickTool.IsDatumSelected)
                        {
                            _ppView.DrawPoint(
                                _pickTool.projectedDatum[ResourceIds.GetInt(51852)],
                                -_pickTool.projectedDatum[ResourceIds.GetInt(51856)],
                                MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(51860)),
                                Color.Red);
                        }
                    }
                    // The connecting line appears only once both points are picked, and its length
                    // is what UpdateInfo reports.
                    if (_pickTool.IsTopoSelected && _pickTool.IsDatumSelected)
                    {
                        _ppView.DrawLine(
                            _pickTool.projectedCursor[ResourceIds.GetInt(51864)],
                            -_pickTool.projectedCursor[ResourceIds.GetInt(51868)],
                            ResourceIds.GetDouble(51872),
                            _pickTool.projectedDatum[ResourceIds.GetInt(51880)],
                            -_pickTool.projectedDatum[ResourceIds.GetInt(51884)],
                            ResourceIds.GetDouble(51888),
                            (short)MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(51896)),
                            Color.Red,
                            ResourceIds.GetInt(51900) != 0);
                    }
                }
            }
        }

        /// <summary>
        /// Picks overlay points under a tap, only in the compared pick mode with the topo overlay
        /// loaded. The tap box is a fixed number of density-independent pixels converted to drawing
        /// units, so the touch tolerance stays the same on screen at any zoom. Several candidates
        /// open a chooser. Otherwise the first candidate becomes the first point, or the second
        /// point once a first one exists.
        /// </summary>
        private void OnPPViewClick(double x, double y)
        {
            if ((int)_pickMode == ResourceIds.GetInt(51904))
            {
                if (_showTopoPoints && _topoPointList != null)
                {
                    double deltaWidth = _ppView.Pixel2Drawing(MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(51908)));
                    MIRITIA.Core.RectangleD screenRect = default(MIRITIA.Core.RectangleD);
                    screenRect.X1 = x - deltaWidth;
                    // The tap Y is already in drawing space, while ScreenPosition holds photo Y
                    // that is not negated. The tap Y is negated back to photo Y for the box.
                    screenRect.Y1 = -y - deltaWidth;
                    screenRect.X2 = x + deltaWidth;
                    screenRect.Y2 = -y + deltaWidth;
                    _selectedPointList = new List<PointRecord>();
                    FilterTopoPoints(_selectedPointList, screenRect);
                    if (_selectedPointList.Count > ResourceIds.GetInt(51912))
                    {
                        if (_selectedPointList.Count > ResourceIds.GetInt(51916))
                        {
                            ShowTopoPointSelect(_selectedPointList);
                            return;
                        }
                        if (!_pickTool.IsTopoSelected)
                        {
                            _selectedPointList[ResourceIds.GetInt(51920)].IsHighlighted = ResourceIds.GetInt(51924) != 0;
                            setPointFromPick(
                                _selectedPointList[ResourceIds.GetInt(51928)].Position.X,
                                _selectedPointList[ResourceIds.GetInt(51932)].Position.Y,
                                _selectedPointList[ResourceIds.GetInt(51936)].Position.Z.Value,
                                _selectedPointList[ResourceIds.GetInt(51940)]);
                            return;
                        }
                        _selectedPointList[ResourceIds.GetInt(51944)].IsHighlighted = ResourceIds.GetInt(51948) != 0;
                        setDatumPointFromPick(
                            _selectedPointList[ResourceIds.GetInt(51952)].Position.X,
                            _selectedPointList[ResourceIds.GetInt(51956)].Position.Y,
                            _selectedPointList[ResourceIds.GetInt(51960)].Position.Z.Value,
                            _selectedPointList[ResourceIds.GetInt(51964)]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every record whose photo pixel falls inside screenRect. The rectangle must
        /// therefore be expressed in photo coordinates.
        /// </summary>
        private void FilterTopoPoints(List<PointRecord> pointList, MIRITIA.Core.RectangleD screenRect)
        {
            foreach (PointRecord record in _topoPointList)
            {
                if (MIRITIA.Core.Maths.PointInRectangle(record.ScreenPosition.X, record.ScreenPosition.Y, screenRect))
                {
                    pointList.Add(record);
                }
            }
        }

        /// <summary>
        /// Offers the candidates by name, each with its list index as the value, which
        /// OnTopoPointSelected uses to index _selectedPointList.
        /// </summary>
        private void ShowTopoPointSelect(List<PointRecord> pointList)
        {
            List<MIRITIA.Components.UI.QuickAction> actionList = new List<MIRITIA.Components.UI.QuickAction>();
            for (int i = ResourceIds.GetInt(51968); i < pointList.Count; i += ResourceIds.GetInt(51972))
            {
                actionList.Add(new MIRITIA.Components.UI.QuickAction(pointList[i].PointName, (long)i));
            }
            MIRITIA.Components.UI.Dialogs.DialogMenuList(
                       this,
                       _stringArray[ResourceIds.GetInt(51976)],
                       actionList,
                       ResourceIds.GetInt(51980) != 0,
                       ResourceIds.GetInt(51984) != 0,
                       (int)this.Resources.GetDimension(ResourceIds.GetInt(51988)),
                       new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnTopoPointSelected)
                       );
        }

        /// <summary>
        /// Applies the chosen candidate as first or second point, like the single-candidate path in
        /// OnPPViewClick. The index is range-checked against _selectedPointList, and the record is
        /// redrawn straight away with a highlight value from the table.
        /// </summary>
        private void OnTopoPointSelected(int index)
        {
            if ((int)_pickMode == ResourceIds.GetInt(51992))
            {
                if (index >= ResourceIds.GetInt(51996) && index < _selectedPointList.Count)
                {
                    PointRecord record = _selectedPointList[index];
                    if (!_pickTool.IsTopoSelected)
                    {
                        record.IsHighlighted = ResourceIds.GetInt(52000) != 0;
                        setPointFromPick(record.Position.X, record.Position.Y, record.Position.Z.Value, record);
                        _ppView.DrawTopoPoint(record.ScreenPosition.X, -record.ScreenPosition.Y, record.IsReference, record.PointName, ResourceIds.GetInt(52004) != 0);
                        return;
                    }
                    record.IsHighlighted = ResourceIds.GetInt(52008) != 0;
                    setDatumPointFromPick(record.Position.X, record.Position.Y, record.Position.Z.Value, record);
                    _ppView.DrawTopoPoint(record.ScreenPosition.X, -record.ScreenPosition.Y, record.IsReference, record.PointName, ResourceIds.GetInt(52012) != 0);
                }
            }
        }

        /// <summary>
        /// Manual measure only. It passes the original tap on photo _projectPoint and the cursor on
        /// the shown photo _projectPointID to Project and draws the returned pixel with Y negated.
        /// A failing projection draws nothing.
        /// </summary>
        private void DrawProjectPoint()
        {
            if (_measurement != null)
            {
                double[] drawToPhotoCoord = new double[ResourceIds.GetInt(52016)];
                drawToPhotoCoord[ResourceIds.GetInt(52020)] = _ppView.CurrentPoint.X;
                drawToPhotoCoord[ResourceIds.GetInt(52024)] = _ppView.CurrentPoint.Y;
                try
                {
                    drawToPhotoCoord = _measurement.Project(
                        _measureCoord[ResourceIds.GetInt(52028)],
                        _measureCoord[ResourceIds.GetInt(52032)],
                        (int)drawToPhotoCoord[ResourceIds.GetInt(52036)],
                        (int)drawToPhotoCoord[ResourceIds.GetInt(52040)],
                        _projectPoint,
                        _projectPointID);

                    _ppView.DrawProjectPoint(
                        drawToPhotoCoord[ResourceIds.GetInt(52044)],
                        -drawToPhotoCoord[ResourceIds.GetInt(52048)]);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Draws the epipolar line of the original tap across the shown photo. It samples x
        /// positions spaced across the image width at a fixed y, projects each sample, converts it
        /// to screen pixels and joins the results into one path. Failed samples are skipped without
        /// breaking the path, and the line is drawn only when enough samples succeeded.
        /// </summary>
        private void DrawEpipolarLine()
        {
            if (_measurement != null)
            {
                try
                {
                    // Integer division. For example, with a width of 4005 and a divisor of 10 the
                    // step is 400.
                    int step = _imageWidth / ResourceIds.GetInt(52052);
                    double[] lineCoord = new double[ResourceIds.GetInt(52056)];
                    double startX = ResourceIds.GetDouble(52060);
                    double lineY = _imageHeight / ResourceIds.GetInt(52068);
                    Android.Graphics.Path pathList = new Android.Graphics.Path();
                    bool firstPoint = ResourceIds.GetInt(52072) != 0;
                    int pointCount = ResourceIds.GetInt(52076);
                    int screenX, screenY;
                    for (int j = ResourceIds.GetInt(52080); j < ResourceIds.GetInt(52136); j += ResourceIds.GetInt(52132))
                    {
                        try
                        {
                            lineCoord = _measurement.Project(
                                _measureCoord[ResourceIds.GetInt(52084)],
                                _measureCoord[ResourceIds.GetInt(52088)],
                                (int)(startX + j * step),
                                (int)lineY,
                                _projectPoint,
                                _projectPointID);
                            // The first successful sample starts the path with MoveTo, and each
                            // later one extends it with LineTo.
                            if (firstPoint)
                            {
                                firstPoint = ResourceIds.GetInt(52092) != 0;
                                _ppView.Drawing2Screen((float)lineCoord[ResourceIds.GetInt(52096)], (float)(-lineCoord[ResourceIds.GetInt(52100)]), ResourceIds.GetDouble(52104), out screenX, out screenY);
                                pathList.MoveTo((float)screenX, (float)screenY);
                            }
                            else
                            {
                                _ppView.Drawing2Screen((float)lineCoord[ResourceIds.GetInt(52112)], (float)(-lineCoord[ResourceIds.GetInt(52116)]), ResourceIds.GetDouble(52120), out screenX, out screenY);
                                pathList.LineTo((float)screenX, (float)screenY);
                            }
                            pointCount += ResourceIds.GetInt(52128);
                        }
                        catch
                        {
                        }
                    }
                    if (pointCount > ResourceIds.GetInt(52140))
                    {
                        _ppView.DrawPolylineScreen(
                            pathList,
                            Color.Red,
                            (short)MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(52144)));
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Info
        /// <summary>
        /// Sets the status text for the current mode and state. In Measure mode it shows the photo
        /// number, in two lines in portrait when measuring manually. In the pick mode it prompts
        /// for the first point, then the second, and then shows the 2D and 3D distances and the
        /// height difference, while also changing one bar button's visibility.
        /// </summary>
        private void UpdateInfo()
        {
            // Shown photo number: a separator string followed by the index plus an offset from the
            // table.
            string pointText = StringTable.GetString2(3652) + (_projectPointID + ResourceIds.GetInt(52148));
            if (_pickMode == PickMode.Measure)
            {
                if (_useMeasureManual)
                {
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        _ppInfoView.Text = _stringArray[ResourceIds.GetInt(52152)] + StringTable.GetString2(3645) + _stringArray[ResourceIds.GetInt(52156)] + pointText;
                        return;
                    }
                    _ppInfoView.Text = _stringArray[ResourceIds.GetInt(52160)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52164)] + pointText;
                    return;
                }
                _ppInfoView.Text = _stringArray[ResourceIds.GetInt(52168)] + pointText;
                return;
            }

            if ((int)_pickMode == ResourceIds.GetInt(52172))
            {
                if (!_pickTool.IsTopoSelected)
                {
                    _ppInfoView.Text = _stringArray[ResourceIds.GetInt(52176)] + StringTable.GetString2(10412);
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(52180), (ViewStates)ResourceIds.GetInt(52184));
                    return;
                }
                if (!_pickTool.IsDatumSelected)
                {
                    _ppInfoView.Text = _stringArray[ResourceIds.GetInt(52188)] + StringTable.GetString2(10419);
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(52192), (ViewStates)ResourceIds.GetInt(52196));
                    return;
                }
                if (_pickTool.IsTopoSelected && _pickTool.IsDatumSelected)
                {
                    string info = "";
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        string[] parts = new string[ResourceIds.GetInt(52200)];
                        parts[ResourceIds.GetInt(52204)] = _stringArray[ResourceIds.GetInt(52208)];
                        parts[ResourceIds.GetInt(52212)] = StringTable.GetString2(435);
                        parts[ResourceIds.GetInt(52216)] = _stringArray[ResourceIds.GetInt(52220)];
                        parts[ResourceIds.GetInt(52224)] = StringTable.GetString2(10143);
                        parts[ResourceIds.GetInt(52228)] = _document.LineStore.FormatName(MIRITIA.Core.Maths.Distance2D(_pickTool.CursorPosition, _pickTool.DatumPosition));
                        parts[ResourceIds.GetInt(52232)] = StringTable.GetString2(435);
                        parts[ResourceIds.GetInt(52236)] = _stringArray[ResourceIds.GetInt(52240)];
                        parts[ResourceIds.GetInt(52244)] = StringTable.GetString2(10143);
                        parts[ResourceIds.GetInt(52248)] = _document.LineStore.FormatName(MIRITIA.Core.Maths.Distance3D(_pickTool.CursorPosition, _pickTool.DatumPosition));
                        info = string.Concat(parts);
                        if (_pickTool.CursorPosition.Z.IsValue && _pickTool.DatumPosition.Z.IsValue)
                        {
                            // Second point height minus first point height, so a first point at Z
                            // 100.0 and a second at 102.5 give +2.5. It is only shown when both
                            // heights are valid.
                            double deltaZ = _pickTool.DatumPosition.Z.Value - _pickTool.CursorPosition.Z.Value;
                            string[] heightParts = new string[ResourceIds.GetInt(52252)];
                            heightParts[ResourceIds.GetInt(52256)] = info;
                            heightParts[ResourceIds.GetInt(52260)] = StringTable.GetString2(435);
                            heightParts[ResourceIds.GetInt(52264)] = _stringArray[ResourceIds.GetInt(52268)];
                            heightParts[ResourceIds.GetInt(52272)] = StringTable.GetString2(10143);
                            heightParts[ResourceIds.GetInt(52276)] = MIRITIA.Core.Maths.DistanceToString(deltaZ, _document.LineStore.DistanceUnits2.Units, (int)_document.LineStore.Precision.Decimals, ResourceIds.GetInt(52280) != 0);
                            info = string.Concat(heightParts);
                        }
                    }
                    else
                    {
                        string[] parts = new string[ResourceIds.GetInt(52284)];
                        parts[ResourceIds.GetInt(52288)] = _stringArray[ResourceIds.GetInt(52292)];
                        parts[ResourceIds.GetInt(52296)] = StringTable.GetString2(435);
                        parts[ResourceIds.GetInt(52300)] = _stringArray[ResourceIds.GetInt(52304)];
                        parts[ResourceIds.GetInt(52308)] = StringTable.GetString2(10143);
                        parts[ResourceIds.GetInt(52312)] = _document.LineStore.FormatName(MIRITIA.Core.Maths.Distance2D(_pickTool.CursorPosition, _pickTool.DatumPosition));
                        parts[ResourceIds.GetInt(52316)] = StringTable.GetString2(435);
                        parts[ResourceIds.GetInt(52320)] = _stringArray[ResourceIds.GetInt(52324)];
                        parts[ResourceIds.GetInt(52328)] = StringTable.GetString2(10143);
                        parts[ResourceIds.GetInt(52332)] = _document.LineStore.FormatName(MIRITIA.Core.Maths.Distance3D(_pickTool.CursorPosition, _pickTool.DatumPosition));
                        info = string.Concat(parts);
                        if (_pickTool.CursorPosition.Z.IsValue && _pickTool.DatumPosition.Z.IsValue)
                        {
                            double deltaZ = _pickTool.DatumPosition.Z.Value - _pickTool.CursorPosition.Z.Value;
                            string[] heightParts = new string[ResourceIds.GetInt(52336)];
                            heightParts[ResourceIds.GetInt(52340)] = info;
                            heightParts[ResourceIds.GetInt(52344)] = MIRITIA.Core.Common.CR;
                            heightParts[ResourceIds.GetInt(52348)] = _stringArray[ResourceIds.GetInt(52352)];
                            heightParts[ResourceIds.GetInt(52356)] = StringTable.GetString2(10143);
                            heightParts[ResourceIds.GetInt(52360)] = MIRITIA.Core.Maths.DistanceToString(deltaZ, _document.LineStore.DistanceUnits2.Units, (int)_document.LineStore.Precision.Decimals, ResourceIds.GetInt(52364) != 0);
                            info = string.Concat(heightParts);
                        }
                    }
                    _ppInfoView.Text = info;
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(52368), (ViewStates)ResourceIds.GetInt(52372));
                }
            }
        }
        #endregion

        #region Measure
        /// <summary>
        /// Starts one of three flows. Outside manual measure, the auto option runs an automatic
        /// measure toward a neighbouring photo, and otherwise the tap is recorded and manual
        /// measure begins on another photo. Inside manual measure, the point is computed from the
        /// original tap and the cursor on the second photo.
        /// </summary>
        private void StartMeasure()
        {
            if (!_useMeasureManual)
            {
                if (_document.LineStore.PicPointOptions.MeasureAutoMode)
                {
                    MIRITIA.Dialogs.WaitingDialogTask autoProgress = new MIRITIA.Dialogs.WaitingDialogTask(
                        this,
                        AppBar.Title,
                        _stringArray[ResourceIds.GetInt(52376)],
                        AutoMeasureMainProc,
                        OnAutoMeasure);
                    Java.Lang.Object[] autoArgs = new Java.Lang.Object[ResourceIds.GetInt(52380)];
                    autoArgs[ResourceIds.GetInt(52384)] = "";
                    autoProgress.Execute(autoArgs);
                    return;
                }
                MIRITIA.Dialogs.WaitingDialogTask prepareProgress = new MIRITIA.Dialogs.WaitingDialogTask(
                    this,
                    AppBar.Title,
                    _stringArray[ResourceIds.GetInt(52388)],
                    PrepareManualMeasureMainProc,
                    OnPrepareManualMeasure);
                Java.Lang.Object[] prepareArgs = new Java.Lang.Object[ResourceIds.GetInt(52392)];
                prepareArgs[ResourceIds.GetInt(52396)] = "";
                prepareProgress.Execute(prepareArgs);
                return;
            }
            MIRITIA.Dialogs.WaitingDialogTask progress = new MIRITIA.Dialogs.WaitingDialogTask(
                this,
                AppBar.Title,
                _stringArray[ResourceIds.GetInt(52400)],
                ManualMeasureMainProc,
                OnManualMeasure);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(52404)];
            args[ResourceIds.GetInt(52408)] = "";
            progress.Execute(args);
        }

        /// <summary>
        /// Leaves manual measure by showing the photo it started on again. SelectProjectPoint also
        /// moves the manual photo's index into _projectPoint. The flag is cleared before
        /// ReloadImage, so the reload takes the non-manual branch and recomputes overlays for the
        /// restored photo.
        /// </summary>
        private void ExitManualMeasure()
        {
            if (_useMeasureManual)
            {
                SelectProjectPoint(_projectPoint);
                _useMeasureManual = ResourceIds.GetInt(52412) != 0;
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(52416), (ViewStates)ResourceIds.GetInt(52420));
                ReloadImage();
            }
        }

        /// <summary>
        /// Index of the next photo, wrapping at the end: at the last index it returns a fixed table
        /// value instead of the index plus one step.
        /// </summary>
        private int NextPointIndex()
        {
            int index = _projectPointID;
            if (index == _picPointSessionData.Points.Count - ResourceIds.GetInt(52424))
            {
                return ResourceIds.GetInt(52428);
            }
            return index + ResourceIds.GetInt(52432);
        }

        /// <summary>
        /// Index of the previous photo, wrapping at the start: at index 0 it returns the point
        /// count minus a table value.
        /// </summary>
        private int PrevPointIndex()
        {
            int index = _projectPointID;
            if (index == 0)
            {
                return _picPointSessionData.Points.Count - ResourceIds.GetInt(52436);
            }
            return index - ResourceIds.GetInt(52440);
        }

        /// <summary>
        /// Tells whether a next photo exists by comparing _projectPointID with the point count.
        /// AutoMeasureMainProc uses it to prefer the next photo as the second view.
        /// </summary>
        private bool HasNextPoint()
        {
            int index = _projectPointID;
            if (index >= ResourceIds.GetInt(52444))
            {
                return index < _picPointSessionData.Points.Count - ResourceIds.GetInt(52448);
            }
            return ResourceIds.GetInt(52452) != 0;
        }

        private bool HasPrevPoint()
        {
            int index = _projectPointID;
            if (index > ResourceIds.GetInt(52456))
            {
                return (index > _picPointSessionData.Points.Count - ResourceIds.GetInt(52460) ? 1 : 0) == ResourceIds.GetInt(52464);
            }
            return ResourceIds.GetInt(52468) != 0;
        }

        /// <summary>
        /// Measures the ground point under the cursor automatically. The cursor pixel is recorded,
        /// the engine is built or rebuilt, and TakeMeasure is run against the next photo, or the
        /// previous one if there is no next. When enabled and enough photos exist, TakeMeasure2
        /// over all photos follows, and its reprojection error decides the quality. A cursor
        /// outside the photo leaves the result at its initial value.
        /// </summary>
        private bool AutoMeasureMainProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage messageHandle, params Java.Lang.String[] messages)
        {
            bool result = ResourceIds.GetInt(52472) != 0;
            try
            {
                if (_ppView.IsInBound)
                {
                    _measureErr = ResourceIds.GetInt(52476);
                    _measureQuality = ResourceIds.GetInt(52480);
                    _measureResult = new double[ResourceIds.GetInt(52484)];
                    int[] measureCoord = new int[ResourceIds.GetInt(52488)];
                    measureCoord[ResourceIds.GetInt(52492)] = (int)_ppView.CurrentPoint.X;
                    measureCoord[ResourceIds.GetInt(52496)] = (int)_ppView.CurrentPoint.Y;
                    _measureCoord = measureCoord;
                    if (_resetMeasurement)
                    {
                        FreeMeasure();
                    }
                    InitMeasurement();
                    if (_measurement != null)
                    {
                        // If neither neighbour exists, measure stays null. Reading its Quality
                        // then throws, and the catch below records the failure in _measureErr.
                        Measure measure = null;
                        try
                        {
                            if (HasNextPoint())
                            {
                                measure = _measurement.TakeMeasure(_measureCoord[ResourceIds.GetInt(52500)], _measureCoord[ResourceIds.GetInt(52504)], _projectPointID, NextPointIndex());
                            }
                            else if (HasPrevPoint())
                            {
                                measure = _measurement.TakeMeasure(_measureCoord[ResourceIds.GetInt(52508)], _measureCoord[ResourceIds.GetInt(52512)], _projectPointID, PrevPointIndex());
                            }
                            _measureQuality = measure.Quality;
                            double[] measureResultCoord = measure.GetCoord();
                            double[] measureResultDiff = measure.GetDiff();
                            // The first three result slots take the measured coordinate and the
                            // next three its differences. OnStoreMeasure reads only the first
                            // three.
                            _measureResult[ResourceIds.GetInt(52516)] = measureResultCoord[ResourceIds.GetInt(52520)];
                            _measureResult[ResourceIds.GetInt(52524)] = measureResultCoord[ResourceIds.GetInt(52528)];
                            _measureResult[ResourceIds.GetInt(52532)] = measureResultCoord[ResourceIds.GetInt(52536)];
                            _measureResult[ResourceIds.GetInt(52540)] = measureResultDiff[ResourceIds.GetInt(52544)];
                            _measureResult[ResourceIds.GetInt(52548)] = measureResultDiff[ResourceIds.GetInt(52552)];
                            _measureResult[ResourceIds.GetInt(52556)] = measureResultDiff[ResourceIds.GetInt(52560)];
                            _measureErr = ResourceIds.GetInt(52564);
                        }
                        catch
                        {
                            _measureErr = ResourceIds.GetInt(52568);
                        }
                        if (_measureErr == 0)
                        {
                            result = ResourceIds.GetInt(52572) != 0;
                            if (_document.LineStore.PicPointOptions.MeasureAutoMode && _document.LineStore.PicPointOptions.UseAllPhoto && _picPointSessionData.Points.Count > ResourceIds.GetInt(52576))
                            {
                                measure = _measurement.TakeMeasure2(_measureCoord[ResourceIds.GetInt(52580)], _measureCoord[ResourceIds.GetInt(52584)], _projectPointID);
                                if (measure != null)
                                {
                                    // The reprojection error is sorted into four bands by
                                    // thresholds from the table, and each band sets its own
                                    // quality value.
                                    if (measure.ReprojectionError < ResourceIds.GetDouble(52592))
                                    {
                                        _measureQuality = ResourceIds.GetInt(52600);
                                    }
                                    else if (measure.ReprojectionError >= ResourceIds.GetDouble(52604) && measure.ReprojectionError < ResourceIds.GetDouble(52612))
                                    {
                                        _measureQuality = ResourceIds.GetInt(52620);
                                    }
                                    else if (measure.ReprojectionError >= ResourceIds.GetDouble(52624) && measure.ReprojectionError < ResourceIds.GetDouble(52632))
                                    {
                                        _measureQuality = ResourceIds.GetInt(52640);
                                    }
                                    else
                                    {
                                        _measureQuality = ResourceIds.GetInt(52644);
                                    }

                                    // Only a quality above the threshold replaces the coordinate
                                    // with the all-photo result. Otherwise the quality is
                                    // overwritten and the result flag reassigned, leaving the
                                    // first measure in place.
                                    if (_measureQuality > ResourceIds.GetInt(52648))
                                    {
                                        double[] measureResult2Coord = measure.GetCoord();
                                        _measureResult[ResourceIds.GetInt(52652)] = measureResult2Coord[ResourceIds.GetInt(52656)];
                                        _measureResult[ResourceIds.GetInt(52660)] = measureResult2Coord[ResourceIds.GetInt(52664)];
                                        _measureResult[ResourceIds.GetInt(52668)] = measureResult2Coord[ResourceIds.GetInt(52672)];
                                        result = ResourceIds.GetInt(52676) != 0;
                                    }
                                    else
                                    {
                                        _measureQuality = ResourceIds.GetInt(52680);
                                        result = ResourceIds.GetInt(52684) != 0;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        result = ResourceIds.GetInt(52688) != 0;
                    }
                }
            }
            catch (Exception)
            {
                result = ResourceIds.GetInt(52692) != 0;
            }
            return result;
        }

        /// <summary>
        /// Decides what follows an automatic measure. Quality 0 outside manual mode offers manual
        /// measuring through a yes/no dialog, with texts depending on the AutoMeasureManual option
        /// and the photo count. One quality value stores the point straight away. Other values
        /// either enter manual measure directly or ask first. A failed measure only shows a
        /// message.
        /// </summary>
        private void OnAutoMeasure(bool success)
        {
            if (success)
            {
                if (_measureQuality == 0 && !_useMeasureManual)
                {
                    if (_document.LineStore.PicPointOptions.AutoMeasureManual)
                    {
                        if (_picPointSessionData.Points.Count > ResourceIds.GetInt(52696))
                        {
                            MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52700)], _stringArray[ResourceIds.GetInt(52704)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52708)], new MIRITIA.Messages.MessageProc(OnManualMeasureConfirm));
                            return;
                        }
                        MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52712)], _stringArray[ResourceIds.GetInt(52716)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52720)], new MIRITIA.Messages.MessageProc(OnManualMeasureConfirm));
                        return;
                    }
                    if (_picPointSessionData.Points.Count > ResourceIds.GetInt(52724))
                    {
                        MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52728)], _stringArray[ResourceIds.GetInt(52732)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52736)], new MIRITIA.Messages.MessageProc(OnManualMeasureConfirm));
                        return;
                    }
                    MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52740)], _stringArray[ResourceIds.GetInt(52744)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52748)], new MIRITIA.Messages.MessageProc(OnManualMeasureConfirm));
                    return;
                }
                if (_measureQuality == ResourceIds.GetInt(52752))
                {
                    OnStoreMeasure((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(52756));
                    return;
                }
                if (_document.LineStore.PicPointOptions.AutoMeasureManual)
                {
                    OnManualMeasureConfirm((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(52760));
                    return;
                }
                if (_picPointSessionData.Points.Count > ResourceIds.GetInt(52764))
                {
                    MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52768)], _stringArray[ResourceIds.GetInt(52772)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52776)], new MIRITIA.Messages.MessageProc(OnManualMeasureConfirm));
                    return;
                }
                MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52780)], _stringArray[ResourceIds.GetInt(52784)] + MIRITIA.Core.Common.CR + _stringArray[ResourceIds.GetInt(52788)], new MIRITIA.Messages.MessageProc(OnManualMeasureConfirm));
                return;
            }
            MIRITIA.Messages.MessageInformationOK(this, _stringArray[ResourceIds.GetInt(52792)], _stringArray[ResourceIds.GetInt(52796)]);
        }

        /// <summary>
        /// Maps _measureQuality, shifted by a table value, to one of three localized labels, with a
        /// fourth label for any other value.
        /// </summary>
        private string GetMeasureQualityText()
        {
            switch (_measureQuality - ResourceIds.GetInt(52800))
            {
                case 0:
                    return _stringArray[ResourceIds.GetInt(52804)];
                case 1:
                    return _stringArray[ResourceIds.GetInt(52808)];
                case 2:
                    return _stringArray[ResourceIds.GetInt(52812)];
                default:
                    return _stringArray[ResourceIds.GetInt(52816)];
            }
        }

        /// <summary>
        /// On the accepted answer, enters manual measure and lets the user choose the second photo.
        /// The flag is set before SelectMeasurePoint, so that call keeps the engine and the
        /// recorded tap and only switches the photo.
        /// </summary>
        private void OnManualMeasureConfirm(MIRITIA.Messages.DialogButton res)
        {
            if ((int)res == ResourceIds.GetInt(52820))
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(52824), (ViewStates)ResourceIds.GetInt(52828));
                _useMeasureManual = ResourceIds.GetInt(52832) != 0;
                SelectMeasurePoint(ResourceIds.GetInt(52836) != 0);
                UpdateInfo();
            }
        }

        /// <summary>
        /// Records the cursor pixel on the current photo as the manual-measure source and makes
        /// sure the engine exists. It runs before the photo switch, so _measureCoord refers to the
        /// original photo.
        /// </summary>
        private bool PrepareManualMeasureMainProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage messageHandle, params Java.Lang.String[] messages)
        {
            bool result;
            try
            {
                int[] measureCoord = new int[ResourceIds.GetInt(52840)];
                measureCoord[ResourceIds.GetInt(52844)] = (int)_ppView.CurrentPoint.X;
                measureCoord[ResourceIds.GetInt(52848)] = (int)_ppView.CurrentPoint.Y;
                _measureCoord = measureCoord;
                if (_resetMeasurement)
                {
                    FreeMeasure();
                }
                InitMeasurement();
                result = ResourceIds.GetInt(52852) != 0;
            }
            catch
            {
                result = ResourceIds.GetInt(52856) != 0;
            }
            return result;
        }

        /// <summary>
        /// A successful preparation goes straight into manual mode by calling the confirm handler
        /// with a fixed button value instead of asking.
        /// </summary>
        private void OnPrepareManualMeasure(bool success)
        {
            if (success)
            {
                OnManualMeasureConfirm((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(52860));
            }
        }

        /// <summary>
        /// Computes a ground point from the original tap on photo _projectPoint and the cursor on
        /// photo _projectPointID. _measureErr is assigned from the table before the attempt and
        /// again after TakeManualMeasure succeeds, and success means it equals the expected value.
        /// A cursor outside the photo or a throwing call leaves the initial value.
        /// </summary>
        private bool ManualMeasureMainProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage messageHandle, params Java.Lang.String[] messages)
        {
            bool result;
            try
            {
                InitMeasurement();
                if (_measurement != null)
                {
                    _measureErr = ResourceIds.GetInt(52864);
                    if (_ppView.IsInBound)
                    {
                        double[] pMeasureScreenCoord = new double[ResourceIds.GetInt(52868)];
                        pMeasureScreenCoord[ResourceIds.GetInt(52872)] = _ppView.CurrentPoint.X;
                        pMeasureScreenCoord[ResourceIds.GetInt(52876)] = _ppView.CurrentPoint.Y;
                        _measureScreenCoord = pMeasureScreenCoord;
                        _measureResult = new double[ResourceIds.GetInt(52880)];
                        try
                        {
                            _measureResult = _measurement.TakeManualMeasure(
                                _measureCoord[ResourceIds.GetInt(52884)],
                                _measureCoord[ResourceIds.GetInt(52888)],
                                _measureScreenCoord[ResourceIds.GetInt(52892)],
                                _measureScreenCoord[ResourceIds.GetInt(52896)],
                                _projectPoint,
                                _projectPointID);
                            _measureErr = ResourceIds.GetInt(52900);
                        }
                        catch { }
                    }
                    result = _measureErr == ResourceIds.GetInt(52904);
                }
                else
                {
                    result = ResourceIds.GetInt(52908) != 0;
                }
            }
            catch
            {
                result = ResourceIds.GetInt(52912) != 0;
            }
            return result;
        }

        /// <summary>
        /// In one pick mode a manual result is applied at once. Otherwise the user is asked whether
        /// to store it, and a failure shows a message.
        /// </summary>
        private void OnManualMeasure(bool success)
        {
            if (success)
            {
                if ((int)_pickMode == ResourceIds.GetInt(52916))
                {
                    OnStoreMeasure((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(52920));
                    return;
                }
                MIRITIA.Messages.MessageInformationYesNo(this, _stringArray[ResourceIds.GetInt(52924)], _stringArray[ResourceIds.GetInt(52928)] + MIRITIA.Core.Common.CRCR + _stringArray[ResourceIds.GetInt(52932)], new MIRITIA.Messages.MessageProc(OnStoreMeasure));
                return;
            }
            MIRITIA.Messages.MessageInformationOK(this, _stringArray[ResourceIds.GetInt(52936)], _stringArray[ResourceIds.GetInt(52940)]);
        }

        /// <summary>
        /// On the accepted answer, Measure mode turns the result into a temporary topo point. Its
        /// sketch photo, named after the new point, is saved to the photos folder next to the
        /// document, and StorePoint opens with the point in the survey's temporary list, its result
        /// returning to OnActivityResult. In the other pick mode the result becomes the first
        /// point, or the second once a first exists.
        /// </summary>
        private void OnStoreMeasure(MIRITIA.Messages.DialogButton res)
        {
            if ((int)res == ResourceIds.GetInt(52944))
            {
                if (_pickMode == PickMode.Measure)
                {
                    _tmpTopoPoint = new TTopoPoint();
                    _tmpTopoPoint.GPSData = ResourceIds.GetInt(52948) != 0;
                    _tmpTopoPoint.PointGPSPosition = default(MIRITIA.Core.GPSPosition);
                    _tmpTopoPoint.PointPosition = new MIRITIA.Core.XYZPoint(
                        _measureResult[ResourceIds.GetInt(52952)],
                        _measureResult[ResourceIds.GetInt(52956)],
                        _measureResult[ResourceIds.GetInt(52960)],
                        ResourceIds.GetInt(52964) != 0);
                    _tmpTopoPoint.PointName = _document.NextPointNameFromList3();
                    _tmpTopoPoint.PointType = (TPointType)ResourceIds.GetInt(52968);
                    _tmpTopoPoint.XYZData = ResourceIds.GetInt(52972) != 0;
                    _tmpTopoPoint.SetRTCM31(_document.GpsStore);

                    // With RTCM 3.1 transformation enabled, geographic coordinates are derived
                    // from the grid position. Y is passed before X, and GPSData records whether
                    // the inverse succeeded.
                    if (_document.GpsStore.Rtcm31Enabled)
                    {
                        _tmpTopoPoint.GPSData = _document.GpsStore.TryInverse(
                            _tmpTopoPoint.PointPosition.Y,
                            _tmpTopoPoint.PointPosition.X,
                            _tmpTopoPoint.PointPosition.Z,
                            out _tmpTopoPoint.PointGPSPosition.Latitude,
                            out _tmpTopoPoint.PointGPSPosition.Longitude,
                            out _tmpTopoPoint.PointGPSPosition.Height);
                    }

                    string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(_document.FileName), System.IO.Path.GetFileNameWithoutExtension(_document.FileName) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    string photoPath = System.IO.Path.Combine(folder, _tmpTopoPoint.PointName + StringTable.GetString2(5664));
                    // The sketch is marked where the measure was taken on the photo now shown: the
                    // original tap in auto mode, the cursor on the second photo in manual mode.
                    if (!_useMeasureManual)
                    {
                        _ppView.SaveCurrentSketch(_imageBitmap, photoPath, _measureCoord[ResourceIds.GetInt(52976)], _measureCoord[ResourceIds.GetInt(52980)]);
                    }
                    else
                    {
                        _ppView.SaveCurrentSketch(_imageBitmap, photoPath, (int)_measureScreenCoord[ResourceIds.GetInt(52984)], (int)_measureScreenCoord[ResourceIds.GetInt(52988)]);
                    }

                    Intent intent = new Intent(this, typeof(StorePoint));
                    _document.Survey.ClearTmpTopoPointList();
                    _document.Survey.AddTmpTopoPointObj(_tmpTopoPoint);
                    intent.PutExtra(StringTable.GetString2(1391), ResourceIds.GetInt(52992) != 0);
                    intent.PutExtra(StringTable.GetString2(1418), ResourceIds.GetInt(52996) != 0);
                    intent.PutExtra(StringTable.GetString2(969), _tmpTopoPoint.PointName);
                    intent.PutExtra(StringTable.GetString2(982), _tmpTopoPoint.PointCode);
                    intent.PutExtra(StringTable.GetString2(995), _tmpTopoPoint.PointDesc);
                    intent.PutExtra(StringTable.GetString2(1435), ResourceIds.GetInt(53000) != 0);
                    StartActivityForResult(intent, ResourceIds.GetInt(53004));
                    return;
                }

                if ((int)_pickMode == ResourceIds.GetInt(53008))
                {
                    if (!_pickTool.IsTopoSelected)
                    {
                        setPointFromPick(
                            _measureResult[ResourceIds.GetInt(53012)],
                            _measureResult[ResourceIds.GetInt(53016)],
                            _measureResult[ResourceIds.GetInt(53020)],
                            null);
                        return;
                    }
                    setDatumPointFromPick(
                        _measureResult[ResourceIds.GetInt(53024)],
                        _measureResult[ResourceIds.GetInt(53028)],
                        _measureResult[ResourceIds.GetInt(53032)],
                        null);
                }
            }
        }
        #endregion

        #region Store point
        /// <summary>
        /// Opens the GIS data editor for the point's code when the license feature and GIS input
        /// are enabled and the code is long enough. Its result returns through OnActivityResult and
        /// reaches SaveTopoPoint. In every other case the point is saved at once with empty GIS
        /// data.
        /// </summary>
        private void AddPointDataToGIS(string code)
        {
            if (LicenseManager.IsFeatureTen())
            {
                if (_document.LibraryGIS.InputGISData && code.Length > ResourceIds.GetInt(53036))
                {
                    Intent intent = new Intent(this, typeof(XPAD.GIS.dlgEditGISData));
                    intent.PutExtra(StringTable.GetString2(10426), code);
                    intent.PutExtra(StringTable.GetString2(10439), ResourceIds.GetInt(53040) != 0);
                    intent.PutExtra(StringTable.GetString2(10458), ResourceIds.GetInt(53044) != 0);
                    StartActivityForResult(intent, ResourceIds.GetInt(53048));
                    return;
                }
            }
            SaveTopoPoint("");
        }

        /// <summary>
        /// Saves the stored point with its GIS data and adds a distance-distance fieldbook record
        /// tying it to two session photo stations: the current one and the first other index.
        /// Nothing is saved when no second station exists. Afterwards it leaves manual measure and,
        /// if the overlay is on, adds the new point to it.
        /// </summary>
        private void SaveTopoPoint(string gisData)
        {
            PicPoint currentPoint = null;
            PicPoint otherPoint = null;
            currentPoint = _picPointSessionData.Points[_projectPointID];
            for (int i = ResourceIds.GetInt(53052); i < _picPointSessionData.Points.Count; i += ResourceIds.GetInt(53056))
            {
                if (i != _projectPointID)
                {
                    otherPoint = _picPointSessionData.Points[i];
                    break;
                }
            }
            if (currentPoint != null && otherPoint != null)
            {
                _tmpTopoPoint.GISData = gisData;
                _tmpTopoPoint.SaveWithSound(_document.Database);
                _document.Survey.TopoPoints.Insert(ResourceIds.GetInt(53060), _tmpTopoPoint);

                // Horizontal distances from each station. For example, a station at (0, 0, 10) and
                // a point at (3, 4, 12) give a horizontal distance of 5 and a vertical one of 2.
                double horizDist1 = MIRITIA.Core.Maths.Distance2D(currentPoint.PointPos, _tmpTopoPoint.PointPosition);
                double horizDist2 = MIRITIA.Core.Maths.Distance2D(otherPoint.PointPos, _tmpTopoPoint.PointPosition);
                double vertDist1 = ResourceIds.GetDouble(53064);
                double vertDist2 = ResourceIds.GetDouble(53072);
                // Vertical differences are computed only when the point has a height. Otherwise
                // they keep their defaults from the table.
                if (_tmpTopoPoint.PointPosition.Z.IsValue)
                {
                    vertDist1 = _tmpTopoPoint.PointPosition.Z.Value - currentPoint.PointPos.Z.Value;
                    vertDist2 = _tmpTopoPoint.PointPosition.Z.Value - otherPoint.PointPos.Z.Value;
                }

                FieldbookMeasureGPSDistDist measure = new FieldbookMeasureGPSDistDist();
                measure.State = (MeasureGPSState)ResourceIds.GetInt(53080);
                measure.State = (MeasureGPSState)ResourceIds.GetInt(53084);
                measure.HorizDistanceFrom1 = horizDist1;
                measure.HorizDistanceFrom2 = horizDist2;
                measure.LayerIndex = _document.CadConfig.LayerMeasures;
                measure.Point1GPSPos = currentPoint.PointGPSPos;
                measure.Point1ID = currentPoint.PointID;
                measure.Point1Name = currentPoint.PointName;
                measure.Point1Pos = currentPoint.PointPos;
                measure.Point2GPSPos = otherPoint.PointGPSPos;
                measure.Point2ID = otherPoint.PointID;
                measure.Point2Name = otherPoint.PointName;
                measure.Point2Pos = otherPoint.PointPos;
                measure.PointCode = _tmpTopoPoint.PointCode;
                measure.PointDesc = _tmpTopoPoint.PointDesc;
                if (_tmpTopoPoint != null)
                {
                    measure.PointID = _tmpTopoPoint.DataFlags;
                }
                measure.PointName = _tmpTopoPoint.PointName;
                if (_tmpTopoPoint.XYZData)
                {
                    measure.PointPos = _tmpTopoPoint.PointPosition;
                }
                if (_tmpTopoPoint.GPSData)
                {
                    measure.PointGPSPos = _tmpTopoPoint.PointGPSPosition;
                }
                measure.VertDistanceFrom1.Value = vertDist1;
                measure.VertDistanceFrom1.IsValue = ResourceIds.GetInt(53088) != 0;
                measure.VertDistanceFrom2.Value = vertDist2;
                measure.VertDistanceFrom2.IsValue = ResourceIds.GetInt(53092) != 0;
                measure.Save(_document.Database);
                _document.Survey.Fieldbook.Insert(ResourceIds.GetInt(53096), measure);

                if (_tmpTopoPoint != null)
                {
                    _document.LineStore.LastPoint.PointName = _tmpTopoPoint.PointName;
                    _document.LineStore.LastPoint.PointCode = _tmpTopoPoint.PointCode;
                }

                // Runs before the overlay update, so the new point is projected into the photo
                // that is shown after leaving manual measure.
                ExitManualMeasure();

                if (_showTopoPoints && !_useMeasureManual)
                {
                    MIRITIA.Core.RectangleD imageRect = new MIRITIA.Core.RectangleD(ResourceIds.GetDouble(53100), ResourceIds.GetDouble(53108), (double)_imageWidth, (double)_imageHeight);
                    AddTopoPointRecord(_tmpTopoPoint, imageRect);
                    _ppView.Regen();
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the engine once from the photo folder and the session's image list and reassigns
        /// _resetMeasurement. Any failure leaves _measurement null, which every caller checks
        /// before use.
        /// </summary>
        private void InitMeasurement()
        {
            if (_measurement == null)
            {
                try
                {
                    string listImageUrl = _picPointSessionData.GetListImageUrl(_document);
                    _measurement = new Measurement(_photoFolderPath, listImageUrl);
                    _resetMeasurement = ResourceIds.GetInt(53116) != 0;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Disposes the engine and nulls the field, so the next InitMeasurement builds a fresh one.
        /// </summary>
        private void FreeMeasure()
        {
            if (_measurement != null)
            {
                _measurement.Dispose();
                _measurement = null;
            }
        }

        /// <summary>
        /// One overlay entry: a survey point's name, world position, projected photo pixel,
        /// reference flag and type, plus the highlight that picks toggle.
        /// </summary>
        private class PointRecord
        {
            public string PointName;
            public MIRITIA.Core.XYZPoint Position;
            public MIRITIA.Core.XYPoint ScreenPosition;
            public bool IsReference;
            public TPointType PointType;
            public bool IsHighlighted;

            public PointRecord()
            {
                this.PointName = "";
                this.IsReference = ResourceIds.GetInt(53124) != 0;
                this.IsHighlighted = ResourceIds.GetInt(53128) != 0;
            }
        }

        /// <summary>
        /// State of the two-point pick. The first point lives in the cursor fields and the second
        /// in the datum fields, each with its ground position, its projection into the current
        /// photo and the overlay record it came from.
        /// </summary>
        private class PickState
        {
            public bool IsTopoSelected;
            public MIRITIA.Core.XYZPoint CursorPosition;
            public double[] projectedCursor;
            public bool IsDatumSelected;
            public MIRITIA.Core.XYZPoint DatumPosition;
            public double[] projectedDatum;
            public PointRecord SelectedTopoRecord;
            public PointRecord SelectedDatumRecord;

            public PickState()
            {
                ResetState();
            }
            
            /// <summary>
            /// Clears both picks. The records held so far get their highlight reassigned before
            /// being dropped, and fresh projection arrays are allocated so drawing code never
            /// indexes null.
            /// </summary>
            public void ResetState()
            {
                IsTopoSelected = ResourceIds.GetInt(53132) != 0;
                IsDatumSelected = ResourceIds.GetInt(53136) != 0;
                CursorPosition = default(MIRITIA.Core.XYZPoint);
                DatumPosition = default(MIRITIA.Core.XYZPoint);
                projectedCursor = new double[ResourceIds.GetInt(53140)];
                projectedDatum = new double[ResourceIds.GetInt(53144)];
                if (SelectedTopoRecord != null)
                    SelectedTopoRecord.IsHighlighted = ResourceIds.GetInt(53148) != 0;
                if (SelectedDatumRecord != null)
                    SelectedDatumRecord.IsHighlighted = ResourceIds.GetInt(53152) != 0;
                SelectedTopoRecord = null;
                SelectedDatumRecord = null;
            }
        }

        /// <summary>
        /// Interaction mode. Measure is compared by name, while other code compares it as an
        /// integer against table values.
        /// </summary>
        private enum PickMode : int
        {
            Measure = 0,
            Store = 1,
        }
    }
}
