/*
 * Runs a two-step coordinate system wizard on the shared document's GpsStore, with this one
 * activity class started twice. In Create mode the radio list chooses the horizontal SurveyMode.
 * Next then either finishes at once (None) or starts the single-point, multi-point or
 * cartographic-system activity, and an Ok result from any of these opens a second instance of this
 * activity in Modify mode. In Modify mode the list shows two fixed items and then one item per
 * geoid name, and Next writes ProjectionKind, SourcePath and LocalYDatum before returning Ok. When
 * the Modify instance returns Ok, the Create instance also returns Ok and finishes, so both
 * screens close together.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;

using MIRITIA;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.CoordSystems
{
    [Activity(Label = "CoordSystemsMode")]
    public class CoordSystemsModeActivity: BaseTabFormActivity, ToolBar.IOnBarListener
    {
        #region Constants
        private const short CHECK_ID_NONE = 100;
        private const short CHECK_ID_1POINT = 101;
        private const short CHECK_ID_MULTIPOINTS = 102;
        /// <summary>
        /// Only this id is tested, in OnRadioGroupItemClick, where it triggers the missing-project
        /// warning in Create mode.
        /// </summary>
        private const short CHECK_ID_COORDSYSTEM = 200;

        /// <summary>
        /// Bottom bar positions. They match the order in which InitBar adds Back and then Next, so
        /// changing that order changes which case in OnBarItemClicked runs.
        /// </summary>
        private const short BOTTOM_BUTTON_BACK = 0;
        private const short BOTTOM_BUTTON_NEXT = 1;
        /// <summary>
        /// Request code for the Modify instance started by OpenNextActivity. An Ok result under
        /// this code closes this instance as well.
        /// </summary>
        private const short CODE_COORDSYSTS_MODE = 1;

        private const short BOTTOM_BUTTON_HELP = 2;

        /// <summary>
        /// Pipe-separated pairs of description and pattern, with the same extension listed in three
        /// letter casings.
        /// </summary>
        public const string SYSTEMCOORD_FILTER = "Sistema coordinate (*.pcs)|*.pcs|Sistema coordinate (*.pcs)|*.Pcs|Sistema coordinate (*.pcs)|*.PCS";
        public const string REPORT_FILTER = "System report (*.csv)|*.csv";

        /// <summary>
        /// Create runs the horizontal step and Modify runs the vertical step. The value is passed
        /// between instances as a short in PARAM_COORDSYSTMODE_MODE.
        /// </summary>
        internal enum EditMode
        {
            Create = 0,
            Modify = 1
        }

        /// <summary>
        /// Intent extra keys. TYPE and MODE are read with GetShortExtra, so senders must put short
        /// values, as OpenNextActivity does with its casts. SET_CARTOGRAPHIC is read as a bool.
        /// </summary>
        public const string PARAM_COORDSYSTMODE_TYPE = "_type";

        public const string PARAM_COORDSYSTMODE_MODE = "_mode";
        public const string PARAM_COORDSYSTMODE_SET_CARTOGRAPHIC = "_setCartographic";
        #endregion

        #region public methods
        public CoordSystemsModeActivity() : base(AppBarOptions.None)
        { }
        #endregion
        #region private members
        private PanelLabelInput m_panelSystem;
        private RadioGroupMenu m_radioGroup;
        private LinearLayout m_layoutMode;
        private PanelLabelInput labelZofCaptionWidget;
        private PanelDistanceInput fenceWidget;
        /// <summary>
        /// Shared document taken from MainActivity. Choices are written directly into its GpsStore
        /// and are not held in this activity; in Create mode, Back calls ResetCartographicSystem on
        /// the way out.
        /// </summary>
        private CommandLineInvoker m_Doc;
        private FixStage m_type;
        private EditMode m_mode;
        /// <summary>
        /// Geoid names loaded in Modify mode. They are listed after the two fixed radio items, so
        /// radio index minus 2 gives the position in this list.
        /// </summary>
        private List<string> m_geoids;
        /// <summary>
        /// Localized texts for this screen, read by fixed index. Every index used here, such as 4,
        /// 15 and 31, must exist in the loaded table.
        /// </summary>
        private string[] _strings;
        /// <summary>
        /// Used only in Create mode with a GPS type, to preselect the coordinate-system item when
        /// the project has a name. OpenNextActivity does not pass it, so Modify instances read
        /// false.
        /// </summary>
        bool m_setCartographic;
        #endregion

        #region protected members
        /// <summary>
        /// Views, the document and the intent parameters must all be set before InitBar, which
        /// reads m_mode and m_Doc. The radio list itself is filled later, by OnResume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            /* load the strings */
            _strings = LanguageManager.LoadStrings("CoordSystemsMode");

            /* set the correct layout */
            SetContentView(Resource.Layout.ActivityCoordSystems);

            m_panelSystem = FindViewById<PanelLabelInput>(Resource.Id.PanelSystemMode);
            m_radioGroup = FindViewById<RadioGroupMenu>(Resource.Id.Radio);
            m_radioGroup.OnItemClick += OnRadioGroupItemClick;

            m_layoutMode = FindViewById<LinearLayout>(Resource.Id.cMode);
            this.labelZofCaptionWidget = FindViewById<PanelLabelInput>(Resource.Id.labelZofCaption);
            this.fenceWidget = FindViewById<PanelDistanceInput>(Resource.Id.fence);

            /* get the document*/
            m_Doc = MainActivity.AppActivity.Document;

            /* Get the parameters */
            m_type = (FixStage)Intent.GetShortExtra(PARAM_COORDSYSTMODE_TYPE, (short)FixStage.GPS);
            // A missing mode extra means Create, and a missing type extra means GPS.
            m_mode = (EditMode)Intent.GetShortExtra(PARAM_COORDSYSTMODE_MODE, (short)EditMode.Create);
            m_setCartographic = Intent.GetBooleanExtra(PARAM_COORDSYSTMODE_SET_CARTOGRAPHIC, false);

            /* create an empty list */
            m_geoids = new List<string>();

            this.InitBar();
        }

        /// <summary>
        /// Only bottom bar clicks are handled, chosen by button position.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BOTTOM_BUTTON_BACK:

                        // Back still sets Result.Ok. When Back closes a Modify instance, the
                        // Create instance that opened it therefore gets Ok on CODE_COORDSYSTS_MODE
                        // and finishes too.
                        if (m_mode == EditMode.Create)
                        {
                            m_Doc.GpsStore.ResetCartographicSystem(m_Doc.PointLocalizationMode);
                        }

                        SetResult(Result.Ok);
                        this.Finish();
                        break;

                    // In Create mode, Next only applies the horizontal choice and may start a
                    // sub-activity; the screen stays open until a result arrives. In Modify mode,
                    // Next saves the vertical choice and returns Ok.
                    case BOTTOM_BUTTON_NEXT:
                        if (m_mode == EditMode.Create)
                        {
                            this.SelectLocalSystemCord();
                            break;
                        }

                        this.SelectGPSSystemCord();

                        SetResult(Result.Ok);
                        this.Finish();

                        break;
                }
            }
        }

        /// <summary>
        /// Routes results by request code. A non-Ok result matches no branch, so the screen stays
        /// open and OnResume rebuilds the list from the document.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == LocalSystem1PointActivity.CODE_LOCALSYSTEM_1POINT)
            {
                if (resultCode == Result.Ok)
                {
                    // The edited point comes back as a serializable extra. It replaces
                    // Station.Location2 before the vertical step opens.
                    var location = data.GetSerializableExtra(LocalSystem1PointActivity.PARAM_LS_OBJ) as LocationRecord;
                    m_Doc.GpsStore.Station.Location2 = location;
                    this.OpenNextActivity();
                    return;
                }
            }

            // For multi-point and cartographic results only the result code is used; nothing is
            // read from data.
            if ((requestCode == LocalSystemMultiPointActivity.CODE_MULTIPOINTS) && (resultCode == Result.Ok))
            {
                this.OpenNextActivity();
                return;
            }

            if ((requestCode == CartographicSystemActivity.RequestSystemEdit) && (resultCode == Result.Ok))
            {
                this.OpenNextActivity();
                return;
            }

            // The Modify instance finished with Ok, so this instance closes too and passes Ok to
            // its own caller.
            if ((requestCode == CODE_COORDSYSTS_MODE) && (resultCode == Result.Ok))
            {
                SetResult(Result.Ok);
                this.Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The list is rebuilt on each resume, including the return from a sub-activity, so the
            // items and selection follow the current GpsStore values.
            this.InitInfoPoint();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Releases the geoid names loaded by InitInfoPoint.
            m_geoids.Clear();
        }
        #endregion
        #region Private Mthods

        /// <summary>
        /// init the app bar and the bottom bar
        /// </summary>
        private void InitBar()
        {
            /* set the title */
            AppBar.Title = _strings[4];

            /* add bottom bar buttons */
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Next);

            // Create mode hides the vertical-step layout and fills the third bar slot with None.
            // Modify mode shows the layout, fills the fence field from LocalYDatum and adds Help
            // as the third button.
            if (this.m_mode == EditMode.Create)
            {
                /*set the caption*/
                m_panelSystem.Caption = _strings[1];
                m_layoutMode.Visibility = ViewStates.Gone;

                BottomBar.AddButton(BottomBarButton.None);
            }
            else
            {
                /*set the caption*/
                m_panelSystem.Caption = _strings[24];
                m_layoutMode.Visibility = ViewStates.Visible;

                this.labelZofCaptionWidget.Caption = _strings[29];
                this.fenceWidget.Caption = _strings[25];

                // The fence field uses the document's coordinate distance unit, and its accuracy
                // as the number of decimal digits. The casts rely on the edit component being a
                // DoubleEdit, and SelectGPSSystemCord reads the value back the same way.
                this.fenceWidget.EditComponent.DistanceType = this.m_Doc.LineStore.DistanceUnits2.CoordinateDistanceType;
                ((DoubleEdit)this.fenceWidget.EditComponent).DecDigits = (int)this.m_Doc.LineStore.Precision.CoordinateDistanceAccuracy;

                ((DoubleEdit)this.fenceWidget.EditComponent).Value = this.m_Doc.GpsStore.LocalYDatum;

                BottomBar.AddButton(BottomBarButton.Help);
            }

            // The listener is registered after all buttons exist, so OnBarItemClicked receives
            // positions 0 and 1 for Back and Next.
            BottomBar.RegisterBarListener(this);

        }

        /// <summary>
        /// check the selected paramter
        /// </summary>
        private void SelectLocalSystemCord()
        {
            bool Open = true;

            // For Local, index 0 sets None and index 1 sets SinglePoint. Any other index leaves
            // SurveyMode as it was.
            if (m_type == FixStage.Local)
            {
                switch (m_radioGroup.SelectedItemIndex)
                {
                    case 0:
                        m_Doc.GpsStore.SurveyMode = LocalizationHorizMode.None;
                        break;

                    case 1:
                        m_Doc.GpsStore.SurveyMode = LocalizationHorizMode.SinglePoint;
                        break;
                }
            }
            else if (m_type == FixStage.GPS)
            {
                // This mapping must follow the item order InitInfoPoint builds for GPS: 0
                // coordinate system, 1 none, 2 single point, 3 multi points. For example, index 2
                // sets SinglePoint, and an index outside 0 to 3 leaves SurveyMode unchanged.
                switch (m_radioGroup.SelectedItemIndex)
                {
                    case 0:
                        m_Doc.GpsStore.SurveyMode = LocalizationHorizMode.CoordinateSystem;
                        break;

                    case 1:
                        m_Doc.GpsStore.SurveyMode = LocalizationHorizMode.None;
                        break;

                    case 2:
                        m_Doc.GpsStore.SurveyMode = LocalizationHorizMode.SinglePoint;
                        break;

                    case 3:
                        m_Doc.GpsStore.SurveyMode = LocalizationHorizMode.MultiPoints;
                        break;
                }
            }

            if (Open)
            {
                if (m_mode != EditMode.Create)
                {
                    return;
                }

                // The next step depends on the mode just stored. None needs no vertical step, so
                // it clears ProjectionKind and SourcePath and returns Ok at once.
                switch (m_Doc.GpsStore.SurveyMode)
                {
                    case LocalizationHorizMode.None:
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.NONE;
                        m_Doc.GpsStore.SourcePath = "";
                        SetResult(Result.Ok);
                        Finish();
                        break;

                    case LocalizationHorizMode.SinglePoint:
                        var point1Activity = new Intent(this, typeof(LocalSystem1PointActivity));
                        // PARAM_LS_NEW is true and the current Location2 is sent for editing. The
                        // result is handled under CODE_LOCALSYSTEM_1POINT in OnActivityResult.
                        point1Activity.PutExtra(LocalSystem1PointActivity.PARAM_LS_NEW, true)
                                      .PutExtra(LocalSystem1PointActivity.PARAM_LS_OBJ, m_Doc.GpsStore.Station.Location2);
                        StartActivityForResult(point1Activity, LocalSystem1PointActivity.CODE_LOCALSYSTEM_1POINT);
                        break;

                    case LocalizationHorizMode.MultiPoints:
                        var pointsActivity = new Intent(this, typeof(LocalSystemMultiPointActivity));
                        StartActivityForResult(pointsActivity, LocalSystemMultiPointActivity.CODE_MULTIPOINTS);
                        break;

                    case LocalizationHorizMode.CoordinateSystem:
                        // Without a project name nothing is started and the screen stays open.
                        if (m_Doc.GpsStore.Project.Name.Length <= 0)
                        {
                            break;
                        }

                        var cartographicModeActivity = new Intent(this, typeof(CartographicSystemActivity));
                        // The current project is sent in Edit mode. An Ok result under
                        // RequestSystemEdit leads to OpenNextActivity.
                        cartographicModeActivity.PutExtra(CartographicSystemActivity.PARAM_SYSTEM, m_Doc.GpsStore.Project)
                                                .PutExtra(CartographicSystemActivity.PARAM_MODE, (short)CartographicSystemActivity.CartographicSystemMode.Edit);
                        StartActivityForResult(cartographicModeActivity, CartographicSystemActivity.RequestSystemEdit);
                        break;
                }

                return;
            }

            SetResult(Result.Ok);
            Finish();
        }

        /// <summary>
        /// Check the options and eventualy the response is already in the vertical system
        /// </summary>
        private void SelectGPSSystemCord()
        {
            // Only GPS surveys get a vertical setting. For other types, Next in Modify mode saves
            // nothing, not even LocalYDatum.
            if (this.m_type == FixStage.GPS)
            {
                // What items 0 and 1 mean depends on SurveyMode, matching the fixed items
                // InitInfoPoint adds. With a coordinate system, 0 sets convergence, 1 sets none
                // and 2 or more sets a geoid. Example: index 3 with three geoids gives
                // GEOID_ONDULATION and SourcePath m_geoids[1]. In this branch an index past the
                // list keeps the old SourcePath.
                if (this.m_Doc.GpsStore.SurveyMode ==
                    LocalizationHorizMode.CoordinateSystem)
                {
                    if (this.m_radioGroup.SelectedItemIndex == 0)
                    {
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.CONVERGENZECALCOLATE;
                    }
                    else if (this.m_radioGroup.SelectedItemIndex == 1)
                    {
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.NONE;
                    }
                    else if (this.m_radioGroup.SelectedItemIndex > 1)
                    {
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.GEOID_ONDULATION;
                        if ((this.m_radioGroup.SelectedItemIndex - 2) >= 0)
                        {
                            if ((this.m_radioGroup.SelectedItemIndex - 2) < this.m_geoids.Count)
                            {
                                m_Doc.GpsStore.SourcePath = this.m_geoids[this.m_radioGroup.SelectedItemIndex - 2];
                            }
                        }
                    }
                }
                else
                {
                    // For the other survey modes, items 0 and 1 both set no vertical model and
                    // clear SourcePath.
                    if (this.m_radioGroup.SelectedItemIndex == 0)
                    {
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.NONE;
                        m_Doc.GpsStore.SourcePath = "";
                    }
                    else if (this.m_radioGroup.SelectedItemIndex == 1)
                    {
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.NONE;
                        m_Doc.GpsStore.SourcePath = "";
                    }
                    else if (this.m_radioGroup.SelectedItemIndex > 1)
                    {
                        m_Doc.GpsStore.ProjectionKind = LocalizationVertMode.GEOID_ONDULATION;
                        // In this branch geoids are read from index 2. For example, index 4 picks
                        // m_geoids[2]. An index past the list clears SourcePath instead of keeping
                        // it.
                        if ((this.m_radioGroup.SelectedItemIndex - 2) >= 0)
                        {
                            if ((this.m_radioGroup.SelectedItemIndex - 2) < this.m_geoids.Count)
                            {
                                m_Doc.GpsStore.SourcePath = this.m_geoids[this.m_radioGroup.SelectedItemIndex - 2];
                            }
                            else
                            {
                                m_Doc.GpsStore.SourcePath = "";
                            }
                        }
                        else
                        {
                            m_Doc.GpsStore.SourcePath = "";
                        }
                    }
                }

                // LocalYDatum is saved from the fence field whichever radio item is chosen.
                if (this.fenceWidget != null)
                {
                    this.m_Doc.GpsStore.LocalYDatum = ((DoubleEdit)this.fenceWidget.EditComponent).Value;
                }
            }
        }

        /// <summary>
        /// Open the next activity
        /// </summary>
        private void OpenNextActivity()
        {
            // Starts a new instance of this class in Modify mode with the same survey type. Its
            // result comes back under CODE_COORDSYSTS_MODE.
            Intent coordSystMode = new Intent(this, typeof(CoordSystemsModeActivity));
            coordSystMode.PutExtra(PARAM_COORDSYSTMODE_TYPE, (short)m_type);
            coordSystMode.PutExtra(PARAM_COORDSYSTMODE_MODE, (short)EditMode.Modify);
            StartActivityForResult(coordSystMode, CODE_COORDSYSTS_MODE);
        }

        /// <summary>
        /// init the info
        /// </summary>
        private void InitInfoPoint()
        {
            // The list must be cleared first because OnResume calls this method again after every
            // sub-activity; without it, items would pile up.
            this.m_radioGroup.Clear();

            if (this.m_mode == EditMode.Create)
            {
                // Create with GPS lists four horizontal choices in the order SelectLocalSystemCord
                // maps: coordinate system, none, single point, multi points. Create with Local
                // adds no items here.
                if (this.m_type == FixStage.GPS)
                {
                    this.m_radioGroup.AddItem(this._strings[15],
                         "WarningOK",
                         true,
                         this.Resources.GetColor(Resource.Color.black),
                         this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));

                    this.m_radioGroup.AddItem(this._strings[22],
                         this.m_Doc.GpsStore.GetImageResource(LocalizationHorizMode.None),
                         true,
                         this.Resources.GetColor(Resource.Color.gray),
                         this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));

                    this.m_radioGroup.AddItem(this._strings[23],
                         this.m_Doc.GpsStore.GetImageResource(LocalizationHorizMode.SinglePoint),
                         true,
                         this.Resources.GetColor(Resource.Color.gray),
                         this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));

                    this.m_radioGroup.AddItem(this._strings[26],
                         this.m_Doc.GpsStore.GetImageResource(LocalizationHorizMode.MultiPoints),
                         true,
                         this.Resources.GetColor(Resource.Color.gray),
                         this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));
                }
            }
            else
            {
                // Geoid names are reloaded from MainActivity.AppDataFolder on each call.
                this.m_geoids.Clear();
                MIRITIA.CoordTransf.Geoid.GetGeoidsList(MainActivity.AppDataFolder,
                                                    this.m_geoids);
                // Modify lists two fixed items, whose first text depends on SurveyMode, and then
                // the geoids. The second item's flag is true only when at least one geoid item
                // follows it.
                if (this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.SinglePoint)
                {
                    this.m_radioGroup.AddItem(this._strings[30],
                       true,
                       this.Resources.GetColor(Resource.Color.black),
                       this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));

                    this.m_radioGroup.AddItem(this._strings[31],
                         (this.m_geoids.Count > 0),
                         this.Resources.GetColor(Resource.Color.black),
                         this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));
                }
                else
                {
                    this.m_radioGroup.AddItem(this._strings[15],
                        true,
                        this.Resources.GetColor(Resource.Color.black),
                        this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));

                    this.m_radioGroup.AddItem(this._strings[31],
                        (this.m_geoids.Count > 0),
                        this.Resources.GetColor(Resource.Color.black),
                        this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));
                }

                // SetGeoids appends the geoid items and may already select one. The selection code
                // below can replace that choice.
                this.SetGeoids();
            }


            // The preselection follows the stored mode. In Create with GPS, None selects 1,
            // SinglePoint selects 2, CoordinateSystem selects 0 if the project is named and 1 if
            // not, and any other mode selects 3.
            if (this.m_mode == EditMode.Create)
            {
                if (this.m_type == FixStage.Local)
                {
                    return;
                }

                if (this.m_type == FixStage.GPS)
                {
                    if (this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.None)
                    {
                        this.m_radioGroup.SelectedItemIndex = 1;
                    }
                    else if (this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.SinglePoint)
                    {
                        this.m_radioGroup.SelectedItemIndex = 2;
                    }
                    else if (this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.CoordinateSystem)
                    {
                        if (this.m_Doc.GpsStore.Project.Name.Length > 0)
                        {
                            this.m_radioGroup.SelectedItemIndex = 0;
                        }
                        else
                        {
                            this.m_radioGroup.SelectedItemIndex = 1;
                        }
                    }
                    else
                    {
                        this.m_radioGroup.SelectedItemIndex = 3;
                    }

                    // The cartographic flag changes the selection only when the project has a
                    // name.
                    if (this.m_setCartographic == true)
                    {
                        if (this.m_Doc.GpsStore.Project.Name.Length > 0)
                        {
                            this.m_radioGroup.SelectedItemIndex = 0;
                            return;
                        }
                    }
                }
            }
            else
            {
                // In Modify mode a ProjectionKind of NONE selects item 1 in every survey mode.
                if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.NONE)
                {
                    this.m_radioGroup.SelectedItemIndex = 1;
                    return;
                }

                // Coordinate system and single point map convergence to 0 and other non-geoid
                // kinds to 1. Multi points swaps them: convergence selects 1 and other kinds
                // select 0. Other survey modes keep the choice SetGeoids made.
                if ((this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.CoordinateSystem)
                    ||
                    (this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.SinglePoint))
                {
                    if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.CONVERGENZECALCOLATE)
                    {
                        this.m_radioGroup.SelectedItemIndex = 0;
                        return;
                    }

                    if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.GEOID_ONDULATION)
                    {
                        this.SetDefaultGeoid();
                        return;
                    }

                    this.m_radioGroup.SelectedItemIndex = 1;
                    return;
                }

                if (this.m_Doc.GpsStore.SurveyMode == LocalizationHorizMode.MultiPoints)
                {
                    if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.CONVERGENZECALCOLATE)
                    {
                        this.m_radioGroup.SelectedItemIndex = 1;
                        return;
                    }

                    if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.GEOID_ONDULATION)
                    {
                        this.SetDefaultGeoid();
                        return;
                    }

                    this.m_radioGroup.SelectedItemIndex = 0;
                }
            }

            return;
        }

        /// <summary>
        /// Select the response with the MeasureMode selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="checkedId"></param>
        /// <param name="selResIndex"></param>
        private void OnRadioGroupItemClick(object sender, int checkedId, int selResIndex)
        {
            // Only Create mode reacts. Choosing the coordinate-system id without a project name
            // sets the selection to selResIndex and shows a warning.
            if (this.m_mode == EditMode.Create)
            {
                if (checkedId == CHECK_ID_COORDSYSTEM)
                {
                    if (this.m_Doc.GpsStore.Project.Name.Length <= 0)
                    {
                        this.m_radioGroup.SelectedItemIndex = selResIndex;
                        Messages.MessageWarningOK(this, this._strings[15], this._strings[21]);
                    }
                }
            }
        }

        private void SetGeoids()
        {
            // Each geoid becomes one item after the two fixed ones. The flag is true for every
            // geoid except the last; with geoids A and B, A gets true and B gets false.
            for (int i = 0; i < this.m_geoids.Count; i += 1)
            {
                this.m_radioGroup.AddItem(this._strings[16] + " " + this.m_geoids[i],
                    (i < (this.m_geoids.Count - 1)),
                    this.Resources.GetColor(Resource.Color.black),
                    this.Resources.GetDimensionPixelSize(Resource.Dimension.TextSizeSmall));

                // A geoid is selected only when GEOID_ONDULATION is active and the upper-cased
                // SourcePath equals its name. If several names match, the last one is selected.
                if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.GEOID_ONDULATION)
                {
                    if (this.m_Doc.GpsStore.SourcePath.ToUpper() == this.m_geoids[i])
                    {
                        // The radio item for geoid i is selected as i + 2. Both this and
                        // SetDefaultGeoid use the same offset, so the two must change together.
                        this.m_radioGroup.SelectedItemIndex = i + 2;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first geoid that matches SourcePath, or item 2 (the first geoid position) if
        /// none matches.
        /// </summary>
        private void SetDefaultGeoid()
        {
            bool found = false;

            for (int i = 0; i < this.m_geoids.Count; i += 1)
            {
                if (this.m_Doc.GpsStore.ProjectionKind == LocalizationVertMode.GEOID_ONDULATION)
                {
                    if (this.m_Doc.GpsStore.SourcePath.ToUpper() == this.m_geoids[i])
                    {
                        // Same i + 2 offset as in SetGeoids. SourcePath is upper-cased before the
                        // match, so it only matches geoid names that are upper-case as listed.
                        this.m_radioGroup.SelectedItemIndex = i + 2;
                        found = true;
                        break;
                    }
                }
            }
            if (found == false)
            {
                this.m_radioGroup.SelectedItemIndex = 2;
            }
        }

        #endregion
    }
}
