/*
 * Runs a three-page wizard that picks the reference geometry for an object stakeout and then
 * starts the GPS or total-station stakeout screen. Page 0 (ReferenceFragment) chooses, by combo
 * index, a two-point line (0), a three-point arc (1), a two-point arc with a radius (2) or an
 * existing drawing entity (3). Page 1 (DistOffsetFragment) sets the chainage, offset and height.
 * Page 2 (SideslopeFragment) is reached only in side-slope mode. TryCalculateStakeout rebuilds the
 * shared geometry fields from the fragments on every OK press and every map redraw, and
 * OnButton_SelectStakeoutObject packs those fields into intent extras for the launched activity.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using MIRITIA.Core;

using Surveying;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Activity that hosts the wizard and also handles its own bottom bar through
    /// ToolBar.IOnBarListener, which Initialize registers.
    /// </summary>
    [Activity(Label = "SelectStakeoutObject")]
    public class SelectStakeoutObject : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        #region Constants and Internal Variables

        /// <summary>
        /// Bottom-bar button positions, in the order Back, Reverse, OK that Initialize uses to add
        /// the buttons.
        /// </summary>
        private const short BUTTON_CANCEL = 0;
        private const short BUTTON_REVERSE = 1;
        private const short BUTTON_OK = 2;

        private const short MODE_SELECT_REFERENCELINE = 0;
        private const short MODE_SELECT_HORIZONTAL_OFFSET = 1;
        private const short MODE_SELECT_SIDESLOPE = 2;

        /// <summary>
        /// PARAM_MODE carries an ObjectStakeoutMode as an int, both into this activity and on to
        /// the launched stakeout screen. PARAM_REFERENCELINE switches the title and the target
        /// activity to the reference-line variants.
        /// </summary>
        public const string PARAM_MODE = "_mode";
        public const string PARAM_REFERENCELINE = "_refline";

        /// <summary>
        /// The three page fragments are created on first request by TabPageAdapter.GetItem and
        /// stored here, so the activity reads their inputs directly. Each one stays null until the
        /// pager asks for its page.
        /// </summary>
        internal ReferenceFragment ReferenceTab;
        internal DistOffsetFragment OffsetTab;
        internal SideslopeFragment SideslopeTab;

        private LinearLayout m_layoutMap;
        private PanelLabelInput m_edtSearchingLabel;
        /// <summary>
        /// Map view built in Initialize, added to layoutMap and disposed in OnDestroy. Its regen
        /// event drives OnDrawGraph.
        /// </summary>
        internal XCAD CadView;
        /// <summary>
        /// Shared application document. Its Drawing.SelectedEntities list is how entities are
        /// passed to and from other activities, see OnActivityResult and
        /// OnButton_SelectStakeoutObject.
        /// </summary>
        private CommandLineInvoker m_document;

        /// <summary>
        /// False when the activity is created and set to true after the first stakeout launch.
        /// Later launches therefore send true as CONSTANT_FROMTOPOPOINTS.
        /// </summary>
        private bool m_bFromTopoPoints;
        /// <summary>
        /// Taken from the PARAM_REFERENCELINE extra. Chooses the caption and whether a
        /// reference-line or a stakeout-object activity is started.
        /// </summary>
        private bool m_bFromReferenceLine;

        /// <summary>
        /// Reference arc as center, radius, and start and end angles. TryCalculateStakeout fills
        /// these for combo indexes 1 and 2 and zeroes them at the start of every run. GetLength,
        /// OnDrawGraph, CalculateArcStakeout and the launch intent all read these values.
        /// </summary>
        private XYZPoint m_r1;
        private double m_cr1rc1_radius;
        private double m_cr1rc1_angleIni;
        private double m_cr1rc1_angleFin;
        /// <summary>
        /// Arc direction flag, derived from the three points for combo 1 or taken from the switch
        /// for combo 2. It is passed to DrawArcWithDirection, to CadArc.Clockwise and to the intent
        /// as CONSTANT_ARCDIRECTION_IS_CCW.
        /// </summary>
        private bool m_CCW;

        /// <summary>
        /// Set to true only once an offset point has been computed for the current inputs. It gates
        /// leaving page 1, the offset preview drawing and the reference-to-offset line.
        /// </summary>
        private bool m_bOffsetOK;

        /// <summary>
        /// Point to be staked: the reference position at the chosen chainage, moved sideways by the
        /// signed offset, with the height value added to its Z when the Z is known.
        /// </summary>
        internal XYZPoint OffsetPointA;

        /// <summary>
        /// m_baseOfSlopeIni is evaluated at the same chainage but at the fixed
        /// STAKEOUT_OFFSET_BASEOFSLOPE_SCALE offset on the chosen side. m_refPoint is the reference
        /// position on the line, arc or entity.
        /// </summary>
        private XYZPoint m_baseOfSlopeIni;
        private XYZPoint m_refPoint;
        /// <summary>
        /// Read from PARAM_MODE. It decides whether the side-slope page is used and whether the
        /// Reverse button and the offset previews appear.
        /// </summary>
        internal ObjectStakeoutMode StakeoutMode;

        /// <summary>
        /// SelectedObject is the drawing entity picked for combo index 3. ActiveObject is the shape
        /// that map taps are tested against: a reused CadLine or CadArc, the entity itself, or
        /// null.
        /// </summary>
        internal CadEntity SelectedObject;
        internal CadEntity ActiveObject;

        /// <summary>
        /// Localized string table indexed by ConstantData.STAKEOUTOBJECT_* constants. It must be
        /// loaded before Initialize runs.
        /// </summary>
        internal string[] Strings;

        /// <summary>
        /// Request codes for StartActivityForResult, matched in OnActivityResult.
        /// RequestReferenceOffset is used for the stakeout launch, and the other two are matched
        /// when their results come back.
        /// </summary>
        internal short RequestSelectObject = 1;
        internal short RequestReferenceOffset = 2;
        internal short RequestOffsetValue = 3;
        /// <summary>
        /// Page titles, replaced in InitTabs. The array length is also the adapter's page count and
        /// the pager's offscreen limit.
        /// </summary>
        internal string[] TabTitles = new string[3];

        #endregion

        public SelectStakeoutObject()
            : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Falls back to StakeoutRefLine when the caller passed no mode.
            StakeoutMode = (ObjectStakeoutMode)Intent.GetIntExtra(PARAM_MODE, (int)ObjectStakeoutMode.StakeoutRefLine);

            m_bFromReferenceLine = Intent.GetBooleanExtra(PARAM_REFERENCELINE, false);
            m_bFromTopoPoints = false;

            // The strings and the layout must exist before Initialize, because Initialize and
            // InitTabs index Strings and look up views in this layout.
            Strings = LanguageManager.LoadStrings(LanguageManager.STAKEOUTOBJECT_ARRAY);
            SetContentView(Resource.Layout.stakeoutobject);
            Initialize();
        }

        protected override void OnDestroy()
        {
            // The map view is disposed before the base teardown and the fragments after it. Each
            // one is null-checked because it may never have been created.
            if (CadView != null)
                CadView.Dispose();
            base.OnDestroy();

            if (ReferenceTab != null)
                ReferenceTab.Dispose();
            if (OffsetTab != null)
                OffsetTab.Dispose();
            if (SideslopeTab != null)
                SideslopeTab.Dispose();

        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only the bottom bar is handled. Positions 0, 1 and 2 match the order in which
            // Initialize added Back, Reverse and OK.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0: //CANCEL
                        OnButton_Cancel();
                        break;
                    case 1: //REVERSE
                        OnButton_Reverse();
                        break;
                    case 2: //OK
                        OnButton_OK();
                        break;
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Result of an entity pick: the first entity in the shared selection becomes
            // SelectedObject, and the list is cleared so the pick does not leak into later
            // screens. A cancelled pick falls through to the other checks, which cannot match this
            // request code.
            if (requestCode == RequestSelectObject)
            {
                if (resultCode == Result.Ok)
                {
                    if (m_document.Drawing.SelectedEntities != null && m_document.Drawing.SelectedEntities.Count >= 1)
                    {
                        SelectedObject = m_document.Drawing.SelectedEntities[0];
                        CadView.ZoomAll(false);
                        m_document.Drawing.SelectedEntities.Clear();
                    }
                    return;
                }
            }

            // After a stakeout run returns OK, the step value is added to the chainage so the next
            // point is ready. For example, a distance of 10 with a step of 5 becomes 15.
            if (requestCode == RequestReferenceOffset && resultCode == Result.Ok)
            {
                ((DoubleEdit)OffsetTab.DistanceInput.EditComponent).Value = ((DoubleEdit)OffsetTab.DistanceInput.EditComponent).Value + ((DoubleEdit)OffsetTab.DistanceButtonInput.EditComponent).Value;
                return;
            }

            // Step value returned from an input screen. A missing extra gives 0.0.
            if (requestCode == RequestOffsetValue && resultCode == Result.Ok)
            {
                double distance = data.GetDoubleExtra(ConstantData.CONSTANT_DISTANCE, 0.0);
                OffsetTab.SetStepValue(distance);
            }
        }

        #region Methods

        void Initialize()
        {
            // Resets all geometry state, sets the caption, builds the bottom bar and the map view,
            // and creates the pages last.
            m_document = MainActivity.AppActivity.Document;

            m_r1 = new XYZPoint(0, 0, 0, false);
            m_cr1rc1_radius = 0;
            m_cr1rc1_angleIni = 0;
            m_cr1rc1_angleFin = 0;
            m_CCW = false;
            m_bOffsetOK = false;

            OffsetPointA = default(XYZPoint);
            m_refPoint = default(XYZPoint);
            m_baseOfSlopeIni = default(XYZPoint);

            SelectedObject = null;
            ActiveObject = null;

            // The caption depends on whether the wizard defines a reference line or a stakeout
            // object.
            if (m_bFromReferenceLine)
                AppBar.Title = Strings[ConstantData.STAKEOUTOBJECT_CAPTION_SETREFERENCELINE];
            else
                AppBar.Title = Strings[ConstantData.STAKEOUTOBJECT_CAPTION_SETSTAKEOUTOBJECT];

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Reverse);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);
            // Reverse starts hidden. OnButton_OK shows it when leaving page 0 in horizontal-offset
            // mode, and OnButton_Cancel hides it again on any step back.
            BottomBar.SetButtonVisibility(BUTTON_REVERSE, ViewStates.Invisible);

            //CAD - MAP EDITION

            m_layoutMap = FindViewById<LinearLayout>(Resource.Id.layoutMap);
            m_edtSearchingLabel = FindViewById<PanelLabelInput>(Resource.Id.edtSearchingLabel);
            m_edtSearchingLabel.Caption = Strings[ConstantData.STAKEOUTOBJECT_SEARCHINGLABEL];

            // Point labels, symbols, linetypes and high-quality drawing are switched off, so the
            // map mainly shows the reference geometry that OnDrawGraph draws on each regen through
            // OnRegenDrawing.
            CadView = new XCAD(this);
            CadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.BackupBaseName);
            CadView.OnRegenDrawing += new EventHandler(OnDrawGraph);
            CadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            CadView.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;
            CadView.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            CadView.CloseButton = false;
            CadView.OnCountTopoPoints += new EventOnCountTopoPoints(OnCountTopoPoints);
            CadView.UseUniqueColor = false;
            CadView.UseLinetypes = false;
            CadView.DisplayPointName = false;
            CadView.DisplayPointCode = false;
            CadView.DisplayPointElev = false;
            CadView.DisplayPointSymbol = false;
            CadView.DisplayPointDescription = false;
            CadView.LineWidthFactor = 5;
            CadView.HQDrawing = false;
            CadView.ZoomAllRecalcExtView = false;
            m_layoutMap.AddView(CadView);

            // Pages are created last, after the map view and strings exist, because the fragments
            // are built with this activity.
            InitTabs();
        }

        /// <summary>
        /// Tap handler in drawing coordinates. It builds a square around the tap and reverses the
        /// reference when the tap crosses ActiveObject.
        /// </summary>
        void OnGraphTouchListener(double x, double y)
        {
            // Converts a fixed dp size to pixels and then to drawing units, so the tap tolerance
            // stays the same on screen at any zoom. For example, a tap at (100, 50) with an
            // aperture of 0.5 tests the window (99.5, 49.5)–(100.5, 50.5).
            double rAperture = CadView.Pixel2Drawing(CadView.DpToPixel(ConstantData.GRAPH_SELECT_ITEM_SIZE));
            RectangleD selectionBlock;
            selectionBlock.X1 = x - rAperture;
            selectionBlock.Y1 = y - rAperture;
            selectionBlock.X2 = x + rAperture;
            selectionBlock.Y2 = y + rAperture;

            if (ActiveObject != null && ActiveObject.Select(SelectionType.stWindowCross, selectionBlock))
                OnButton_Reverse();
        }

        /// <summary>
        /// Length of the current reference. Combo 0 gives the 2D distance between the two points,
        /// so (0,0) to (3,4) gives 5, or 0 if either point is missing or has no coordinates. Combos
        /// 1 and 2 give the arc length. Any other case gives the entity length, or 0 with no
        /// entity.
        /// </summary>
        internal double GetLength()
        {
            if (ReferenceTab.SelectedComboIndex == 0)
            {
                if (ReferenceTab.FirstSelectedPoint != null && ReferenceTab.FirstSelectedPoint.XYZData)
                    if (ReferenceTab.SecondSelectedPoint != null && ReferenceTab.SecondSelectedPoint.XYZData)
                        return Maths.Distance2D(ReferenceTab.FirstSelectedPoint.PointPosition, ReferenceTab.SecondSelectedPoint.PointPosition);
                return 0.0;
            }

            // Uses the arc fields left by the last TryCalculateStakeout, so the result is stale or
            // zero if that has not run for the current points.
            if (ReferenceTab.SelectedComboIndex == 1 || ReferenceTab.SelectedComboIndex == 2)
            {
                XYZPoint p1, p2;
                Maths.CalcArcExtremePoints(m_r1, m_cr1rc1_radius, m_cr1rc1_angleIni, m_cr1rc1_angleFin, out p1, out p2);
                return Maths.CalcArcLength(m_r1.X, m_r1.Y, p1.X, p1.Y, p2.X, p2.Y, m_cr1rc1_radius, m_CCW);
            }

            if (SelectedObject != null)
                return SelectedObject.Length();
            return 0.0;
        }

        /// <summary>
        /// Builds the three pages and ties the pager to the tab indicator.
        /// </summary>
        void InitTabs()
        {
            string[] title_values = new string[3];

            title_values[0] = Strings[ConstantData.STAKEOUTOBJECT_TAB1_NAME];
            title_values[1] = Strings[ConstantData.STAKEOUTOBJECT_TAB2_NAME];
            title_values[2] = Strings[ConstantData.STAKEOUTOBJECT_TAB3_NAME];

            TabTitles = title_values;

            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            // An offscreen limit equal to the page count keeps every page alive, so the fragment
            // fields the activity reads stay populated. Swiping is disabled and the indicator is
            // hidden, so pages change only through the bottom bar.
            PageControl.OffscreenPageLimit = TabTitles.Length;
            ((AdvanceViewPager)PageControl).PagerEnabled = false;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// The current page is read from the indicator, which OnButton_OK and OnButton_Cancel move
        /// with SetCurrentItem.
        /// </summary>
        internal int GetCurrentPage()
        {
            return ((TabPageIndicator)Indicator).CurrentPage;
        }

        /// <summary>
        /// On page 0 this cancels the activity. Otherwise it steps back one page: it pauses the
        /// offset page when leaving it, clears input focus when returning to page 0, and hides
        /// Reverse.
        /// </summary>
        void OnButton_Cancel()
        {
            int pos = GetCurrentPage();
            if (pos == 0)
            {
                SetResult(Result.Canceled);
                Finish();
            }
            else
            {
                if (pos == 1)
                    OffsetTab.OnPause();
                if (pos > 0)
                    pos--;
                if (pos == 0)
                    ReferenceTab.ClearInputFocus();
                BottomBar.SetButtonVisibility(BUTTON_REVERSE, ViewStates.Invisible);
            }
            Indicator.SetCurrentItem(pos);
            CadView.ZoomAll(false);
        }

        /// <summary>
        /// Validates the current page and then either advances or launches the stakeout. On page 0
        /// the checks run in this order: first point missing, first point without coordinates,
        /// second point (same two checks), third point for combo 1, entity for combo 3, and last
        /// the geometry through TryCalculateStakeout(true), which shows its own warning. Combo 3
        /// skips every point check.
        /// </summary>
        void OnButton_OK()
        {
            int pos = GetCurrentPage();
            bool bNextTab = true;
            if (pos == 0)
            {
                // Pausing the page first lets the fragment commit its inputs before they are read.
                ReferenceTab.OnPause();

                int index = ReferenceTab.SelectedComboIndex;
                if (index != 3 && ReferenceTab.FirstSelectedPoint == null)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                    ((TextEdit)ReferenceTab.FirstPointPanel.EditComponent).RequestFocus();
                }
                else if (index != 3 && !ReferenceTab.FirstSelectedPoint.XYZData)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                    ((TextEdit)ReferenceTab.FirstPointPanel.EditComponent).RequestFocus();
                }
                else if (index != 3 && ReferenceTab.SecondSelectedPoint == null)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                    ((TextEdit)ReferenceTab.SecondPointPanel.EditComponent).RequestFocus();
                }
                else if (index != 3 && !ReferenceTab.SecondSelectedPoint.XYZData)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                    ((TextEdit)ReferenceTab.SecondPointPanel.EditComponent).RequestFocus();
                }
                else if (index == 1 && ReferenceTab.ThirdSelectedPoint == null)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                    ((TextEdit)ReferenceTab.ThirdPointPanel.EditComponent).RequestFocus();
                }
                else if (index == 1 && !ReferenceTab.ThirdSelectedPoint.XYZData)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                    ((TextEdit)ReferenceTab.ThirdPointPanel.EditComponent).RequestFocus();
                }
                else if (index == 3 && SelectedObject == null)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDDATA]);
                }
                else if (!TryCalculateStakeout(true))
                {
                    bNextTab = false;
                }
            }
            else if (pos == 1)
            {
                // Page 1 can only be left once the last calculation produced an offset point.
                OffsetTab.OnPause();
                if (!m_bOffsetOK)
                {
                    bNextTab = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                                        Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDDATA]);
                }
            }

            if (bNextTab)
            {
                // Launch point: after page 1 in every mode except side slopes, or after page 2 in
                // side-slope mode.
                if ((pos == 1 && StakeoutMode != ObjectStakeoutMode.StakeoutSideSlopes) ||
                    (pos == 2 && StakeoutMode == ObjectStakeoutMode.StakeoutSideSlopes))
                {
                    OnButton_SelectStakeoutObject();
                    return;
                }

                // Reverse becomes visible when moving from page 0 to page 1 in horizontal-offset
                // mode.
                if (pos == 0 && StakeoutMode == ObjectStakeoutMode.StakeoutHorizontalOffset)
                    BottomBar.SetButtonVisibility(BUTTON_REVERSE, ViewStates.Visible);

                // The bound keeps the page index inside the adapter, so with three pages an OK on
                // page 2 stays on page 2.
                if (pos + 1 < PageAdapter.Count)
                    pos++;
                Indicator.SetCurrentItem(pos);
                CadView.ZoomAll(false);
            }
        }

        /// <summary>
        /// Chooses the target activity by connected instrument, with GPS first and then total
        /// station. If neither is present, nothing is started. Otherwise every computed value is
        /// passed as intent extras.
        /// </summary>
        void OnButton_SelectStakeoutObject()
        {
            Intent intent = null;

            if (m_bFromReferenceLine)
            {
                if (MainActivity.AppActivity.Gps != null)
                {
                    intent = new Intent(this, typeof(GPSReferenceLine));
                }
                else if (MainActivity.AppActivity.TpsInstrument != null)
                {
                    intent = new Intent(this, typeof(TPSReferenceLine));
                }
            }
            else
            {
                if (MainActivity.AppActivity.Gps != null)
                {
                    intent = new Intent(this, typeof(GPSStakeoutObject));
                }
                else if (MainActivity.AppActivity.TpsInstrument != null)
                {
                    intent = new Intent(this, typeof(TPSStakeoutObject));
                }
            }

            if (intent != null)
            {
                // Abscissa type is 0 for a two-point line, 1 for either arc kind and 2 for an
                // entity.
                intent.PutExtra(PARAM_MODE, (int)StakeoutMode);

                //TAB 1 (PARAMETERS)

                if (ReferenceTab.SelectedComboIndex == 0)
                    intent.PutExtra(ConstantData.CONSTANT_ABSCISSA_TYPE, 0);
                else if (ReferenceTab.SelectedComboIndex == 1 || ReferenceTab.SelectedComboIndex == 2)
                    intent.PutExtra(ConstantData.CONSTANT_ABSCISSA_TYPE, 1);
                else if (ReferenceTab.SelectedComboIndex == 3)
                    intent.PutExtra(ConstantData.CONSTANT_ABSCISSA_TYPE, 2);

                intent.PutExtra(ConstantData.CONSTANT_ARCDIRECTION_IS_CCW, m_CCW);

                // A missing point is sent as X, Y, Z = 0 with ZISOK false, so the receiver always
                // gets every key.
                if (ReferenceTab.FirstSelectedPoint != null)
                {
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_X, ReferenceTab.FirstSelectedPoint.PointPosition.X);
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_Y, ReferenceTab.FirstSelectedPoint.PointPosition.Y);
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_Z, ReferenceTab.FirstSelectedPoint.PointPosition.Z.Value);
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_ZISOK, ReferenceTab.FirstSelectedPoint.PointPosition.Z.IsValue);
                }
                else
                {
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_X, 0);
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_Y, 0);
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_Z, 0);
                    intent.PutExtra(ConstantData.CONSTANT_ORIGIN_REFPOINT_ZISOK, false);
                }

                if (ReferenceTab.SecondSelectedPoint != null)
                {
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_X, ReferenceTab.SecondSelectedPoint.PointPosition.X);
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_Y, ReferenceTab.SecondSelectedPoint.PointPosition.Y);
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_Z, ReferenceTab.SecondSelectedPoint.PointPosition.Z.Value);
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_ZISOK, ReferenceTab.SecondSelectedPoint.PointPosition.Z.IsValue);
                }
                else
                {
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_X, 0);
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_Y, 0);
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_Z, 0);
                    intent.PutExtra(ConstantData.CONSTANT_TARGET_REFPOINT_ZISOK, false);
                }

                // The arc fields are always sent. For a straight line or an entity they hold the
                // zeroed values from TryCalculateStakeout.
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_R1_X, m_r1.X);
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_R1_Y, m_r1.Y);
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_R1_Z, m_r1.Z.Value);
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_R1_ZISOK, m_r1.Z.IsValue);

                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_RADIUS, m_cr1rc1_radius);
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_ANGINI, m_cr1rc1_angleIni);
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_ANGFIN, m_cr1rc1_angleFin);
                intent.PutExtra(ConstantData.CONSTANT_CIRCLE_ARCLENGTH, OffsetTab.DistanceValue);

                // The offset is sent signed: positive to the right, negative to the left. For
                // example, 2.5 to the left is sent as -2.5, together with the direction flag.
                if (OffsetTab.LeftRightInput.LeftRightButton.RightDirection)
                {
                    intent.PutExtra(ConstantData.CONSTANT_DIRECTION_OFFSET, true);
                    intent.PutExtra(ConstantData.CONSTANT_OFFSET, OffsetTab.OffsetValue);
                }
                else
                {
                    intent.PutExtra(ConstantData.CONSTANT_DIRECTION_OFFSET, false);
                    intent.PutExtra(ConstantData.CONSTANT_OFFSET, -OffsetTab.OffsetValue);
                }

                // Longitudinal value is positive when the up/down button points up and negated
                // otherwise.
                if (OffsetTab.UpDownInput.UpDownButton.UpDirection)
                {
                    intent.PutExtra(ConstantData.CONSTANT_LONGITUDINAL, ((DoubleEdit)OffsetTab.UpDownInput.EditComponent).Value);
                }
                else
                {
                    intent.PutExtra(ConstantData.CONSTANT_LONGITUDINAL, -((DoubleEdit)OffsetTab.UpDownInput.EditComponent).Value);
                }
                intent.PutExtra(ConstantData.CONSTANT_STAKEOUTPOINT_X, OffsetPointA.X);
                intent.PutExtra(ConstantData.CONSTANT_STAKEOUTPOINT_Y, OffsetPointA.Y);
                intent.PutExtra(ConstantData.CONSTANT_STAKEOUTPOINT_Z, OffsetPointA.Z.Value);
                intent.PutExtra(ConstantData.CONSTANT_STAKEOUTPOINT_ZISOK, OffsetPointA.Z.IsValue);

                intent.PutExtra(ConstantData.CONSTANT_REFERENCEPOINT_X, m_refPoint.X);
                intent.PutExtra(ConstantData.CONSTANT_REFERENCEPOINT_Y, m_refPoint.Y);
                intent.PutExtra(ConstantData.CONSTANT_REFERENCEPOINT_Z, m_refPoint.Z.Value);
                intent.PutExtra(ConstantData.CONSTANT_REFERENCEPOINT_ZISOK, m_refPoint.Z.IsValue);

                intent.PutExtra(ConstantData.CONSTANT_BASEOFSLOPE_POINT_X, m_baseOfSlopeIni.X);
                intent.PutExtra(ConstantData.CONSTANT_BASEOFSLOPE_POINT_Y, m_baseOfSlopeIni.Y);
                intent.PutExtra(ConstantData.CONSTANT_BASEOFSLOPE_POINT_Z, m_baseOfSlopeIni.Z.Value);
                intent.PutExtra(ConstantData.CONSTANT_BASEOFSLOPE_POINT_ZISOK, m_baseOfSlopeIni.Z.IsValue);

                intent.PutExtra(ConstantData.CONSTANT_FROMTOPOPOINTS, m_bFromTopoPoints);

                // Cut is sent as entered and fill is sent negated.
                intent.PutExtra(ConstantData.CONSTANT_SIDESLOPE_CUT, ((DoubleEdit)SideslopeTab.CutInput.EditComponent).Value);
                intent.PutExtra(ConstantData.CONSTANT_SIDESLOPE_FILL, -((DoubleEdit)SideslopeTab.m_edtFill.EditComponent).Value);

                // The entity is handed over through the shared selection list, which is created if
                // needed. The RequestSelectObject branch of OnActivityResult reads and clears this
                // same list.
                if (m_document.Drawing.SelectedEntities == null)
                    m_document.Drawing.SelectedEntities = new List<CadEntity>();
                m_document.Drawing.SelectedEntities.Add(SelectedObject);

                // The result comes back under RequestReferenceOffset, which advances the chainage.
                // The flag is set only after the launch, so the first launch sends false.
                StartActivityForResult(intent, RequestReferenceOffset);
                m_bFromTopoPoints = true;
            }
        }

        /// <summary>
        /// Redraw overlay. On pages 0 and 1 it recalculates silently, draws the reference with
        /// direction and an offset preview, refreshes ActiveObject and marks the chosen points. On
        /// page 2 in side-slope mode it draws a schematic cross-section instead.
        /// </summary>
        void OnDrawGraph(object sender, EventArgs e)
        {
            XYZPoint p1 = default(XYZPoint), p2 = default(XYZPoint);
            int page = GetCurrentPage();

            if (page == 0 || page == 1)
            {
                // No warning dialogs here, because this runs on every regen.
                if (TryCalculateStakeout(false))
                {
                    double offset = 0.0;
                    // The offset is taken as a magnitude and signed by the left/right button,
                    // negative for left. On page 0 it stays 0, so no offset preview is drawn
                    // there.
                    if (page == 1)
                    {
                        offset = Math.Abs(OffsetTab.OffsetValue);
                        if (!OffsetTab.LeftRightInput.LeftRightButton.RightDirection)
                            offset = -offset;
                    }

                    if (ReferenceTab.SelectedComboIndex == 0 &&
                        ReferenceTab.FirstSelectedPoint != null &&
                        ReferenceTab.SecondSelectedPoint != null)
                    {
                        if (m_bOffsetOK)
                        {
                            CadView.DrawLine(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y, 0.0,
                                m_refPoint.X, m_refPoint.Y, 0.0, 3, 0, 1, 1.0f, DrawingMode.cdmNormal);
                        }
                        CadView.DrawLineWithDirection(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y, 0.0,
                            ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y, 0.0, 5, 0, 1, 1.0f, DrawingMode.cdmNormal);

                        // The CadLine is reused between redraws and rebuilt only when the active
                        // object is of another type or is the drawing entity. It is the shape that
                        // taps are tested against.
                        if (ActiveObject == null || !(ActiveObject is CadLine) || ActiveObject == SelectedObject)
                            ActiveObject = new CadLine();
                        ((CadLine)ActiveObject).Start = ReferenceTab.FirstSelectedPoint.PointPosition;
                        ((CadLine)ActiveObject).End = ReferenceTab.SecondSelectedPoint.PointPosition;

                        // Parallel preview line: one point is offset from the first point toward
                        // the second, the other from the second toward the first. The second call
                        // runs in the reverse direction, so its offset is negated to stay on the
                        // same side of the line.
                        if (StakeoutMode == ObjectStakeoutMode.StakeoutHorizontalOffset && page == 1 && offset != 0.0)
                        {
                            double auxX, auxY;
                            Maths.DistSq2XY(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                                ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                                0.0, offset, out p1.X, out p1.Y, out auxX, out auxY);
                            Maths.DistSq2XY(ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                                ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                                0.0, -offset, out p2.X, out p2.Y, out auxX, out auxY);
                            CadView.DrawLine(p1.X, p1.Y, 0.0, p2.X, p2.Y, 0.0, 1, 0, 1, 1.0f, DrawingMode.cdmNormal);
                        }
                    }
                    else if (ReferenceTab.SelectedComboIndex == 1 || ReferenceTab.SelectedComboIndex == 2)
                    {
                        // The arc is drawn twice: once with the direction flag inverted and once
                        // with the direction arrows using the flag.
                        CadView.DrawArc(m_r1.X, m_r1.Y, 0.0, m_cr1rc1_radius, m_cr1rc1_angleIni, m_cr1rc1_angleFin, !m_CCW, 8, 2, 1, 1.0f, DrawingMode.cdmNormal);
                        CadView.DrawArcWithDirection(m_r1.X, m_r1.Y, 0.0, m_cr1rc1_radius, m_cr1rc1_angleIni, m_cr1rc1_angleFin, m_CCW, 5, 0, 1, 1.0f, DrawingMode.cdmNormal);

                        // Same reuse rule as the line case. A new CadArc is built only when the
                        // active object is of another type or is the drawing entity.
                        if (ActiveObject == null || !(ActiveObject is CadArc) || ActiveObject == SelectedObject)
                            ActiveObject = new CadArc();
                        ((CadArc)ActiveObject).Center = m_r1;
                        ((CadArc)ActiveObject).Radius = m_cr1rc1_radius;
                        ((CadArc)ActiveObject).StartAngle = m_cr1rc1_angleIni;
                        ((CadArc)ActiveObject).EndAngle = m_cr1rc1_angleFin;
                        ((CadArc)ActiveObject).Clockwise = m_CCW;

                        // Offset arc preview: the radius shrinks or grows by the signed offset
                        // depending on direction. For example, radius 20 with offset 2 gives 22
                        // when m_CCW is false and 18 when it is true.
                        if (StakeoutMode == ObjectStakeoutMode.StakeoutHorizontalOffset && page == 1 && offset != 0.0)
                        {
                            double r = Math.Abs(m_cr1rc1_radius);
                            if (m_CCW)
                                r -= offset;
                            else
                                r += offset;
                            CadView.DrawArc(m_r1.X, m_r1.Y, 0.0, r, m_cr1rc1_angleIni, m_cr1rc1_angleFin, m_CCW, 1, 0, 1, 1.0f, DrawingMode.cdmNormal);
                        }
                    }
                    else if (ReferenceTab.SelectedComboIndex == 3 && SelectedObject != null)
                    {
                        // The entity itself is tinted and drawn as selected. Its offset copy from
                        // GetEntityAtParam is drawn only in horizontal-offset mode on page 1 with
                        // a non-zero offset.
                        SelectedObject.ColorIndex = 5;
                        SelectedObject.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                        if (StakeoutMode == ObjectStakeoutMode.StakeoutHorizontalOffset && page == 1)
                        {
                            if (offset != 0.0)
                            {
                                CadEntity offsetEntity = SelectedObject.GetEntityAtParam(offset);
                                if (offsetEntity != null)
                                {
                                    offsetEntity.ColorIndex = 1;
                                    offsetEntity.DrawWithLayer(m_document, CadView, DrawingMode.cdmNormal);
                                }
                            }
                        }
                        // For entities, taps are tested against the drawing entity itself.
                        ActiveObject = SelectedObject;
                    }
                    else
                    {
                        ActiveObject = null;
                    }
                }
                else
                {
                    // A failed calculation leaves nothing to tap, so taps do not trigger Reverse.
                    ActiveObject = null;
                }

                // The chosen points are marked whether or not the calculation succeeded: two for a
                // line or a radius arc, three for a three-point arc.
                if (ReferenceTab.SelectedComboIndex == 0 &&
                    ReferenceTab.FirstSelectedPoint != null &&
                    ReferenceTab.SecondSelectedPoint != null)
                {
                    ReferenceTab.FirstSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                    ReferenceTab.SecondSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                }
                else if (ReferenceTab.SelectedComboIndex == 1 &&
                    ReferenceTab.FirstSelectedPoint != null &&
                    ReferenceTab.SecondSelectedPoint != null &&
                    ReferenceTab.ThirdSelectedPoint != null)
                {
                    ReferenceTab.FirstSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                    ReferenceTab.SecondSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                    ReferenceTab.ThirdSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                }
                else if (ReferenceTab.SelectedComboIndex == 2 &&
                    ReferenceTab.FirstSelectedPoint != null &&
                    ReferenceTab.SecondSelectedPoint != null)
                {
                    ReferenceTab.FirstSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                    ReferenceTab.SecondSelectedPoint.DrawWithLayer(m_document, CadView, DrawingMode.cdmSelected);
                }

                // In horizontal-offset or side-slope mode, once an offset point exists, a line
                // from the reference point to the offset point and a triangle marker are drawn.
                if ((StakeoutMode == ObjectStakeoutMode.StakeoutHorizontalOffset || StakeoutMode == ObjectStakeoutMode.StakeoutSideSlopes) && m_bOffsetOK)
                {
                    CadView.DrawLine(m_refPoint.X, m_refPoint.Y, 0.0, OffsetPointA.X, OffsetPointA.Y, 0.0, 3, 0, 1, 1.0f, DrawingMode.cdmNormal);
                    short auxId = ConstantData.GRAPH_ID_NONE;
                    CadView.DrawTopoPoint(OffsetPointA.X, OffsetPointA.Y, OffsetPointA.Z.Value, Strings[ConstantData.STAKEOUTOBJECT_BASEOFSLOPE], "",
                        OffsetPointA.Z, 3, 1, 1, 1, DrawingMode.cdmNormal, TopoPointType.cptTriangle, true, ref auxId, null);
                }
            }
            else if (page == 2 && StakeoutMode == ObjectStakeoutMode.StakeoutSideSlopes)
            {
                // Side-slope schematic in local coordinates: the reference is at (0,0), the offset
                // runs horizontally and the height runs vertically. The offset is converted
                // ground-to-grid and the sign follows the left/right button. For example, 3 to the
                // right with height 1.5 gives lines (0,0)–(3,0), (3,0)–(3,1.5) and the diagonal.
                double sign = 1.0;
                double offset = m_document.SurveyConfig.GroundToGrid(((DoubleEdit)OffsetTab.LeftRightInput.EditComponent).Value);
                if (!OffsetTab.LeftRightInput.LeftRightButton.RightDirection)
                {
                    offset = -offset;
                    sign = -sign;
                }

                double height = ((DoubleEdit)OffsetTab.UpDownInput.EditComponent).Value;
                // The height is negated unless the button points down.
                if (!OffsetTab.UpDownInput.UpDownButton.DownDirection)
                {
                    height = -height;
                }
                // Cut and fill values are scaled into slopes for the arrows. Each arrow runs one
                // unit outward, in the offset's direction, from the offset point.
                double baseOfSlope = ConstantData.STAKEOUT_BASEOFSLOPE_SCALE * ((DoubleEdit)SideslopeTab.CutInput.EditComponent).Value;
                double ditch = ConstantData.STAKEOUT_DITCH_SCALE * ((DoubleEdit)SideslopeTab.m_edtFill.EditComponent).Value;

                CadView.DrawLine(-1.0, baseOfSlope, 0.0, 1.0, ditch, 0.0, 8, 0, 1, 1.0f, DrawingMode.cdmNormal);

                CadView.DrawLine(0.0, 0.0, 0.0, offset, 0.0, 0.0, 5, 0, 1, 1.0f, DrawingMode.cdmNormal);
                CadView.DrawLine(offset, 0.0, 0.0, offset, height, 0.0, 5, 0, 1, 1.0f, DrawingMode.cdmNormal);
                CadView.DrawLine(0.0, 0.0, 0.0, offset, height, 0.0, 3, 0, 1, 1.0f, DrawingMode.cdmNormal);

                CadView.DrawLineWithArrow(offset, height, 0.0, offset + sign, height + baseOfSlope, 0.0, 1, 0, 1, 1.0f, DrawingMode.cdmNormal);
                CadView.DrawLineWithArrow(offset, height, 0.0, offset + sign, height + ditch, 0.0, 1, 0, 1, 1.0f, DrawingMode.cdmNormal);

                // Small circles mark the origin and the offset point, with the radius converted
                // from pixels to drawing units.
                double delta = CadView.Pixel2Drawing(ConstantData.GRAPH_SELECT_ITEM_SIZE);
                CadView.DrawCircle(0.0, 0.0, 0.0, delta, 5, 0, 1, 1, 1.0f, DrawingMode.cdmNormal);
                CadView.DrawCircle(offset, height, 0.0, delta, 3, 0, 1, 1, 1.0f, DrawingMode.cdmNormal);
            }
        }

        /// <summary>
        /// Reports ConstantData.GRAPH_ID_NONE as the topo point count, whatever value was passed
        /// in.
        /// </summary>
        void OnCountTopoPoints(bool bCurrentCountValue, out int numPoints)
        {
            numPoints = ConstantData.GRAPH_ID_NONE;
        }

        /// <summary>
        /// Reverses the reference direction for the selected combo. Combo 0 swaps the two points.
        /// Combo 1 swaps the first and third points and keeps the middle one. Combo 2 swaps the
        /// points and toggles the direction switch. Combo 3 calls Reset2 on the entity, regenerates
        /// the map and saves the entity to the session.
        /// </summary>
        void OnButton_Reverse()
        {
            TTopoPoint point;

            switch (ReferenceTab.ComboPanel.ComboComponent.SelectedItemPosition)
            {
                case 0:
                    point = ReferenceTab.FirstPointPanel.PointSelected;
                    ReferenceTab.FirstPointPanel.PointSelected = ReferenceTab.SecondPointPanel.PointSelected;
                    ReferenceTab.SecondPointPanel.PointSelected = point;
                    break;
                case 1:
                    point = ReferenceTab.FirstPointPanel.PointSelected;
                    ReferenceTab.FirstPointPanel.PointSelected = ReferenceTab.ThirdPointPanel.PointSelected;
                    ReferenceTab.ThirdPointPanel.PointSelected = point;
                    break;
                case 2:
                    point = ReferenceTab.FirstPointPanel.PointSelected;
                    ReferenceTab.FirstPointPanel.PointSelected = ReferenceTab.SecondPointPanel.PointSelected;
                    ReferenceTab.SecondPointPanel.PointSelected = point;
                    ((SwitchButtonBase)ReferenceTab.SwitchPanel.SwitchComponent).Checked = !((SwitchButtonBase)ReferenceTab.SwitchPanel.SwitchComponent).Checked;
                    break;
                case 3:
                    // Assumes an entity was picked. OnButton_OK does not allow leaving page 0 with
                    // combo 3 and no entity.
                    SelectedObject.Reset2();
                    CadView.Regen();
                    SelectedObject.Save(m_document.Session);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Recomputes all shared geometry from the current inputs. It first zeroes the arc fields
        /// and the offset flag, so values from an earlier combo never survive. The result starts
        /// true and becomes false only in the validation failures below. Missing points, or combo 3
        /// on page 0, leave it true with m_bOffsetOK false. With bMessage it warns and focuses the
        /// field at fault.
        /// </summary>
        internal bool TryCalculateStakeout(bool bMessage)
        {
            double angIni = 0.0, angEnd = 0.0, angDelta = 0.0;

            bool result = true;
            int page = GetCurrentPage();
            m_r1.Reset();
            m_cr1rc1_radius = 0.0;
            m_cr1rc1_angleIni = 0.0;
            m_cr1rc1_angleFin = 0.0;
            m_CCW = false;
            m_bOffsetOK = false;

            // Height is negated unless the up/down button is checked. It is added later to the
            // offset point's Z.
            double heightValue = 0.0;
            if (OffsetTab != null && OffsetTab.UpDownInput != null)
            {
                heightValue = ((DoubleEdit)OffsetTab.UpDownInput.EditComponent).Value;
                if (!((SwitchButtonBase)OffsetTab.UpDownInput.UpDownButton).Checked)
                    heightValue = -heightValue;
            }

            if (ReferenceTab.SelectedComboIndex == 0 &&
                ReferenceTab.FirstSelectedPoint != null &&
                ReferenceTab.SecondSelectedPoint != null &&
                ReferenceTab.FirstSelectedPoint.XYZData &&
                ReferenceTab.SecondSelectedPoint.XYZData)
            {
                double distance = Maths.Distance2D(ReferenceTab.FirstSelectedPoint.PointPosition, ReferenceTab.SecondSelectedPoint.PointPosition);
                // Points closer than the minimum distance cannot define a direction, so the line
                // is rejected.
                if (distance < ConstantData.CAD_STAKEOUTOBJECT_MINDISTANCE)
                {
                    if (bMessage)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                            Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                        ((TextEdit)ReferenceTab.FirstPointPanel.EditComponent).RequestFocus();
                    }
                    result = false;
                }
                else if (page >= 1)
                {
                    double offsetValue = OffsetTab.OffsetValue;
                    // The base-of-slope offset is a fixed scale constant that takes the same side
                    // as the user's offset.
                    double offsetSign = ConstantData.STAKEOUT_OFFSET_BASEOFSLOPE_SCALE;
                    if (!OffsetTab.LeftRightInput.LeftRightButton.RightDirection)
                    {
                        offsetValue = -offsetValue;
                        offsetSign = -offsetSign;
                    }

                    // Two evaluations at the same chainage: the first gives the base-of-slope
                    // point, the second the staked point. Both also write m_refPoint's X and Y,
                    // and the second call supplies m_refPoint.Z.
                    Maths.DistSq2XY(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y, ReferenceTab.FirstSelectedPoint.PointPosition.Z,
                        ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y, ReferenceTab.SecondSelectedPoint.PointPosition.Z,
                        OffsetTab.DistanceValue, offsetSign,
                        out m_baseOfSlopeIni.X, out m_baseOfSlopeIni.Y, out m_refPoint.X, out m_refPoint.Y, out m_baseOfSlopeIni.Z);

                    Maths.DistSq2XY(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y, ReferenceTab.FirstSelectedPoint.PointPosition.Z,
                        ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y, ReferenceTab.SecondSelectedPoint.PointPosition.Z,
                        OffsetTab.DistanceValue, offsetValue,
                        out OffsetPointA.X, out OffsetPointA.Y, out m_refPoint.X, out m_refPoint.Y, out m_refPoint.Z);

                    // The staked Z is the reference Z plus the height only when the reference has
                    // a Z. Otherwise the Z is marked as missing.
                    if (m_refPoint.Z.IsValue)
                    {
                        OffsetPointA.Z.Value = m_refPoint.Z.Value + heightValue;
                        OffsetPointA.Z.IsValue = true;
                    }
                    else
                    {
                        OffsetPointA.Z.Value = 0.0;
                        OffsetPointA.Z.IsValue = false;
                    }

                    m_bOffsetOK = true;
                }
            }
            else if (ReferenceTab.SelectedComboIndex == 1 &&
                ReferenceTab.FirstSelectedPoint != null &&
                ReferenceTab.SecondSelectedPoint != null &&
                ReferenceTab.ThirdSelectedPoint != null &&
                ReferenceTab.FirstSelectedPoint.XYZData &&
                ReferenceTab.SecondSelectedPoint.XYZData &&
                ReferenceTab.ThirdSelectedPoint.XYZData)
            {
                // All three pairwise distances must reach the minimum, or no circle is fitted.
                double d12 = Maths.Distance2D(ReferenceTab.FirstSelectedPoint.PointPosition, ReferenceTab.SecondSelectedPoint.PointPosition);
                double d13 = Maths.Distance2D(ReferenceTab.FirstSelectedPoint.PointPosition, ReferenceTab.ThirdSelectedPoint.PointPosition);
                double d23 = Maths.Distance2D(ReferenceTab.SecondSelectedPoint.PointPosition, ReferenceTab.ThirdSelectedPoint.PointPosition);

                if (d12 < ConstantData.CAD_STAKEOUTOBJECT_MINDISTANCE ||
                    (d13 < ConstantData.CAD_STAKEOUTOBJECT_MINDISTANCE || d23 < ConstantData.CAD_STAKEOUTOBJECT_MINDISTANCE))
                {
                    if (bMessage)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                            Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                        ((TextEdit)ReferenceTab.FirstPointPanel.EditComponent).RequestFocus();
                    }
                    result = false;
                }
                else if (Maths.Points2Circle(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                        ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                        ReferenceTab.ThirdSelectedPoint.PointPosition.X, ReferenceTab.ThirdSelectedPoint.PointPosition.Y,
                        out m_r1.X, out m_r1.Y, out m_cr1rc1_radius))
                {
                    // The start and end angles are the directions from the fitted center to the
                    // first and third points.
                    double ug1x, ug1y, perp_x, perp_y, ll;
                    Maths.Versore(m_r1.X, m_r1.Y, ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                        out ug1x, out ug1y, out perp_x, out perp_y, out ll);
                    m_cr1rc1_angleIni = Maths.Versore2Ang(ug1x, ug1y);
                    Maths.Versore(m_r1.X, m_r1.Y, ReferenceTab.ThirdSelectedPoint.PointPosition.X, ReferenceTab.ThirdSelectedPoint.PointPosition.Y,
                        out ug1x, out ug1y, out perp_x, out perp_y, out ll);
                    m_cr1rc1_angleFin = Maths.Versore2Ang(ug1x, ug1y);

                    // The sign of the delta computed from the first, third and second points
                    // decides the direction: a negative delta sets m_CCW.
                    Maths.XY2DistSq(ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                        ReferenceTab.ThirdSelectedPoint.PointPosition.X, ReferenceTab.ThirdSelectedPoint.PointPosition.Y,
                        ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                        out angIni, out angEnd, out ll, out angDelta);

                    m_CCW = angDelta < 0.0;
                }
                else
                {
                    if (bMessage)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                            Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                        ((TextEdit)ReferenceTab.FirstPointPanel.EditComponent).RequestFocus();
                    }
                    result = false;
                }

                // Runs after both the fit and the failure branch. It clears m_bOffsetOK itself and
                // recomputes it on pages 1 and above.
                CalculateArcStakeout(heightValue);
            }
            else if (ReferenceTab.SelectedComboIndex == 2 &&
                ReferenceTab.FirstSelectedPoint != null &&
                ReferenceTab.SecondSelectedPoint != null &&
                ReferenceTab.FirstSelectedPoint.XYZData &&
                ReferenceTab.SecondSelectedPoint.XYZData)
            {
                XYZPoint iPoint1, iPoint2;
                // Candidate centers are where circles of the given radius around both points
                // intersect. No intersection, when the points are further apart than twice the
                // radius, fails with a warning on the radius field.
                int nInters = Maths.IntersectCircles(ReferenceTab.FirstSelectedPoint.PointPosition,
                    ReferenceTab.RadiusValue,
                    ReferenceTab.SecondSelectedPoint.PointPosition,
                    ReferenceTab.RadiusValue,
                    out iPoint1, out iPoint2);

                if (nInters >= 1)
                {
                    double ug1x, ug1y, perp_x, perp_y, ll;
                    if (nInters == 1)
                    {
                        m_r1 = iPoint1;
                    }
                    else
                    {
                        // With two candidates, the center giving the shorter arc in the switch's
                        // direction wins. On a tie the second candidate is used.
                        double d1 = Maths.CalcArcLength(iPoint1.X, iPoint1.Y,
                            ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                            ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                            ReferenceTab.RadiusValue,
                            ((SwitchButtonBase)ReferenceTab.SwitchPanel.SwitchComponent).Checked);

                        double d2 = Maths.CalcArcLength(iPoint2.X, iPoint2.Y,
                            ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                            ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                            ReferenceTab.RadiusValue,
                            ((SwitchButtonBase)ReferenceTab.SwitchPanel.SwitchComponent).Checked);

                        if (d1 < d2)
                        {
                            m_r1 = iPoint1;
                        }
                        else
                        {
                            m_r1 = iPoint2;
                        }
                    }

                    Maths.Versore(m_r1.X, m_r1.Y, ReferenceTab.FirstSelectedPoint.PointPosition.X, ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                        out ug1x, out ug1y, out perp_x, out perp_y, out ll);
                    m_cr1rc1_angleIni = Maths.Versore2Ang(ug1x, ug1y);
                    Maths.Versore(m_r1.X, m_r1.Y, ReferenceTab.SecondSelectedPoint.PointPosition.X, ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                        out ug1x, out ug1y, out perp_x, out perp_y, out ll);
                    m_cr1rc1_angleFin = Maths.Versore2Ang(ug1x, ug1y);

                    // For a radius arc, the direction comes straight from the switch, which
                    // Reverse toggles.
                    m_CCW = ((SwitchButtonBase)ReferenceTab.SwitchPanel.SwitchComponent).Checked;
                    m_cr1rc1_radius = ReferenceTab.RadiusValue;

                    CalculateArcStakeout(heightValue);
                }
                else
                {
                    if (bMessage)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, Strings[ConstantData.STAKEOUTOBJECT_ERROR_TITLE],
                                            Strings[ConstantData.STAKEOUTOBJECT_ERROR_INVALIDPOINT]);
                        ((TextEdit)ReferenceTab.DistancePanel.EditComponent).RequestFocus();
                    }

                    result = false;
                }
            }
            else if (ReferenceTab.SelectedComboIndex == 3 && SelectedObject != null && page >= 1)
            {
                // Entity branch, used only from page 1 on. The same two evaluations as for a line,
                // done by the entity. m_bOffsetOK keeps the result of the second one.
                double offsetValue = OffsetTab.OffsetValue;
                double offsetSign = ConstantData.STAKEOUT_OFFSET_BASEOFSLOPE_SCALE;
                if (!OffsetTab.LeftRightInput.LeftRightButton.RightDirection)
                {
                    offsetValue = -offsetValue;
                    offsetSign = -offsetSign;
                }

                m_bOffsetOK = SelectedObject.EvaluatePoint(OffsetTab.DistanceValue, offsetSign,
                    out m_baseOfSlopeIni.X, out m_baseOfSlopeIni.Y, out m_baseOfSlopeIni.Z,
                    out m_refPoint.X, out m_refPoint.Y, out m_refPoint.Z);
                m_bOffsetOK = SelectedObject.EvaluatePoint(OffsetTab.DistanceValue, offsetValue,
                    out OffsetPointA.X, out OffsetPointA.Y, out OffsetPointA.Z,
                    out m_refPoint.X, out m_refPoint.Y, out m_refPoint.Z);

                // The height is added only when the entity returned a Z.
                if (OffsetPointA.Z.IsValue)
                {
                    OffsetPointA.Z.Value = OffsetPointA.Z.Value + heightValue;
                }
            }

            return result;
        }

        /// <summary>
        /// Evaluates the offset and base-of-slope points on the arc fields. It needs page 1 or
        /// later; on page 0 it only clears m_bOffsetOK.
        /// </summary>
        void CalculateArcStakeout(double heightValue)
        {
            m_bOffsetOK = false;
            int page = GetCurrentPage();
            if (page >= 1)
            {
                double offsetValue = OffsetTab.OffsetValue;
                double offsetSign = ConstantData.STAKEOUT_OFFSET_BASEOFSLOPE_SCALE;
                if (!OffsetTab.LeftRightInput.LeftRightButton.RightDirection)
                {
                    offsetValue = -offsetValue;
                    offsetSign = -offsetSign;
                }

                // A temporary CadArc is built from the fields, so its EvaluatePoint gives the
                // points at the chainage.
                CadArc arc = new CadArc();
                arc.StartAngle = m_cr1rc1_angleIni;
                arc.EndAngle = m_cr1rc1_angleFin;
                arc.Clockwise = m_CCW;
                arc.Center = m_r1;
                arc.Radius = m_cr1rc1_radius;

                arc.EvaluatePoint(OffsetTab.DistanceValue, offsetSign,
                    out m_baseOfSlopeIni.X, out m_baseOfSlopeIni.Y, out m_baseOfSlopeIni.Z,
                    out m_refPoint.X, out m_refPoint.Y, out m_refPoint.Z);

                // Only a successful evaluation sets m_bOffsetOK and fills in the Z values. The
                // base-of-slope evaluation's result is not checked.
                if (arc.EvaluatePoint(OffsetTab.DistanceValue, offsetValue,
                    out OffsetPointA.X, out OffsetPointA.Y, out OffsetPointA.Z,
                    out m_refPoint.X, out m_refPoint.Y, out m_refPoint.Z))
                {
                    // The reference Z is interpolated along the arc, from the start point's Z at 0
                    // to the end point's Z at the full arc length, using the chainage. The end
                    // point is the third point for combo 1 and the second for combo 2, and both
                    // need a Z. Otherwise the Z is marked as missing.
                    if (ReferenceTab.SelectedComboIndex == 1 &&
                        ReferenceTab.FirstSelectedPoint != null &&
                        ReferenceTab.FirstSelectedPoint.PointPosition.Z.IsValue &&
                        ReferenceTab.ThirdSelectedPoint != null &&
                        ReferenceTab.ThirdSelectedPoint.PointPosition.Z.IsValue)
                    {
                        double p = Maths.CalcArcLength(m_r1.X, m_r1.Y,
                            ReferenceTab.FirstSelectedPoint.PointPosition.X,
                            ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                            ReferenceTab.ThirdSelectedPoint.PointPosition.X,
                            ReferenceTab.ThirdSelectedPoint.PointPosition.Y,
                            m_cr1rc1_radius, m_CCW);

                        m_refPoint.Z.Value = Maths.Interpolate(0.0,
                            ReferenceTab.FirstSelectedPoint.PointPosition.Z.Value,
                            p,
                            ReferenceTab.ThirdSelectedPoint.PointPosition.Z.Value,
                            OffsetTab.DistanceValue);
                        m_refPoint.Z.IsValue = true;
                    }
                    else if (ReferenceTab.SelectedComboIndex == 2 &&
                        ReferenceTab.FirstSelectedPoint != null &&
                        ReferenceTab.FirstSelectedPoint.PointPosition.Z.IsValue &&
                        ReferenceTab.SecondSelectedPoint != null &&
                        ReferenceTab.SecondSelectedPoint.PointPosition.Z.IsValue)
                    {
                        double p = Maths.CalcArcLength(m_r1.X, m_r1.Y,
                            ReferenceTab.FirstSelectedPoint.PointPosition.X,
                            ReferenceTab.FirstSelectedPoint.PointPosition.Y,
                            ReferenceTab.SecondSelectedPoint.PointPosition.X,
                            ReferenceTab.SecondSelectedPoint.PointPosition.Y,
                            m_cr1rc1_radius, m_CCW);

                        m_refPoint.Z.Value = Maths.Interpolate(0.0,
                            ReferenceTab.FirstSelectedPoint.PointPosition.Z.Value,
                            p,
                            ReferenceTab.SecondSelectedPoint.PointPosition.Z.Value,
                            OffsetTab.DistanceValue);
                        m_refPoint.Z.IsValue = true;
                    }
                    else
                    {
                        m_refPoint.Z.Value = 0.0;
                        m_refPoint.Z.IsValue = false;
                    }

                    // The staked point and the base of slope take the reference Z, and only the
                    // staked point gets the height added.
                    OffsetPointA.Z = m_refPoint.Z;
                    if (OffsetPointA.Z.IsValue)
                    {
                        OffsetPointA.Z.Value = OffsetPointA.Z.Value + heightValue;
                    }
                    m_baseOfSlopeIni.Z = m_refPoint.Z;
                    m_bOffsetOK = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Pager adapter that returns the activity's fragments and titles, so the activity and the
        /// pager share one instance of each page.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            private SelectStakeoutObject m_activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, SelectStakeoutObject activity)
                : base(fm)
            {
                m_activity = activity;
            }

            /// <summary>
            /// Each page fragment is created once, on first request, and stored in the activity.
            /// Any position past 2 gets an empty fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case 0:
                        if (m_activity.ReferenceTab == null)
                            m_activity.ReferenceTab = new ReferenceFragment(m_activity);
                        fragment = m_activity.ReferenceTab;
                        break;
                    case 1:
                        if (m_activity.OffsetTab == null)
                            m_activity.OffsetTab = new DistOffsetFragment(m_activity);
                        fragment = m_activity.OffsetTab;
                        break;
                    case 2:
                        if (m_activity.SideslopeTab == null)
                            m_activity.SideslopeTab = new SideslopeFragment(m_activity);
                        fragment = m_activity.SideslopeTab;
                        break;
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }

                return fragment;
            }

            /// <summary>
            /// The page count is the length of TabTitles, three after InitTabs.
            /// </summary>
            public override int Count
            {
                get { return m_activity.TabTitles.Length; }
            }

            /// <summary>
            /// Titles are upper-cased, and the position wraps modulo the title count. For example,
            /// position 4 with three titles shows title 1.
            /// </summary>
            public string GetTitle(int position)
            {
                return m_activity.TabTitles[position % m_activity.TabTitles.Length].ToUpper();
            }

            /// <summary>
            /// Every page reports itself visible, even though the indicator itself is hidden in
            /// InitTabs.
            /// </summary>
            public bool IsVisible(int position)
            {
                return true;
            }
        }
    }
}
