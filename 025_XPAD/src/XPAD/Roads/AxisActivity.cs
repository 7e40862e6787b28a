/*
 * Lets the user view and edit one road axis taken from the shared document's axis collection,
 * pairing a tabbed pager of list fragments with a CAD drawing that redraws whatever the current
 * tab shows. OnCreate reads the axis index from the intent, loads the axis and the section
 * templates, builds the tab titles from the axis type, and wires the pager, indicator and bottom
 * bar to this activity. The nested adapter creates the fragments on demand and keeps them in
 * activity fields, which page selection, drawing regeneration and dialog results all reach
 * through. Editing dialogs are started for a result, and OnActivityResult re-sorts and reselects
 * the affected list. The Back button saves the axis through SaveAxis before finishing with an OK
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using XPAD;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using System.Collections;
using Surveying;
using static XPAD.MainActivity;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{
    [Activity(Label = "RoadManagerAxis")]
    public class AxisActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Intent extra key for the axis's position in the document's AxisCollection; OnCreate
        /// reads it with a default of 0, so a caller that omits it gets the first axis.
        /// </summary>
        public const string PARAM_AXIS_INDEX = "_axisIndex";
        public const string PARAM_AXIS_OBJ = "_objAxis";

        /// <summary>
        /// Tab positions. They must match the case order in TabPageAdapter.GetItem and the order of
        /// titles built in Set_Tab, since the same numbers pick the fragment, the title and the
        /// branch in OnPageSelected and On_RegenDrawing. A non-generic axis has only three titles,
        /// so only positions 0 to 2 exist for it.
        /// </summary>
        const short TAB_NAME = 0;
        const short TAB_HORIZONTAL = 1;
        const short TAB_VERTICAL = 2;
        const short TAB_CROSS = 3;
        const short TAB_TEMPLATE = 4;
        const short TAB_SUPERELEVATIONS = 5;
        const short TAB_WIDENINGS = 6;
        const short TAB_ROADEDGES = 7;

        /// <summary>
        /// Tag of the single entry in the options menu; dlgClick switches on it.
        /// </summary>
        const int TAG_REFERENCES = 0;

        /// <summary>
        /// Request codes for StartActivityForResult, each distinct so OnActivityResult can tell the
        /// dialogs apart. The Accept button sends the three OPION codes, and their result branches
        /// also check the returned index against the list count; RequestCodeSuperElevation,
        /// RequestCodeTemplate and RequestCodeWidening run the same steps without that upper check.
        /// </summary>
        const short REQUEST_SELECT_ELEVATION = 0;
        const int REQUEST_CROSSSECTION_OPION = 1;
        const int REQUEST_SUPERELEVATION_OPION = 2;
        const int REQUEST_TEMPLATE_OPION = 3;
        const int REQUEST_WIDENING_OPION = 4;
        internal const int RequestCodeAxisEdit = 5;
        internal const int RequestCodeSuperElevation = 6;
        internal const int RequestCodeTemplate = 7;
        internal const int RequestCodeWidening = 8;
        internal const int RequestCodeRoadEdge = 9;
        internal const int RequestCodePlay = 10;

        /// <summary>
        /// Titles for the pager, set by Set_Tab; its length is the adapter's page count, so it must
        /// be assigned before the adapter is queried.
        /// </summary>
        internal string[] TabTitles;

        /// <summary>
        /// The axis being edited, set by LoadAxis; the save, regen and result handlers all read it.
        /// </summary>
        public TAxis m_Axis;

        List<SectionTemplate> m_SectionTemplateList;

        public CommandLineInvoker m_doc;

        internal int AxisIndex;

        /// <summary>
        /// Count of polyline references when the axis was loaded; SaveAxis compares against it and
        /// clears the axis's Loaded flag when the count has changed. Example: loaded with 2
        /// references, leaving with 3 sets Loaded to false.
        /// </summary>
        int m_PolylinesReferenceCount;

        PanelLabelInput m_pnLabel;

        /// <summary>
        /// CAD view shared by every tab; On_RegenDrawing chooses what it shows from the current
        /// tab.
        /// </summary>
        internal XCAD Drawing;

        /// <summary>
        /// Tab fragments, created on first request by TabPageAdapter.GetItem; other members reach
        /// each tab's adapter and helpers through these fields.
        /// </summary>
        internal AxisNameFragment NameFragment;
        internal HALFragment HalFragment;
        internal VALFragment ValFragment;
        internal CrossSectionFragment CrossSectionView;
        internal TemplateFragment TemplatePage;
        internal SuperElevationFragment SuperElevationPage;
        internal WideningsFragment WideningPage;
        internal RoadEdgeFragment RoadEdgePage;
        /// <summary>
        /// Panel shown only while the horizontal tab is selected; OnPageSelected toggles it.
        /// </summary>
        LinearLayout m_ShowPointsH;

        public string[] strList;

        /// <summary>
        /// Picks the axis at AxisIndex out of the shared document, remembers its reference count
        /// for SaveAxis, and loads the section templates that the template tab's drawing matches by
        /// name. Must run before Set_Tab, which reads the axis type.
        /// </summary>
        private void LoadAxis()
        {
            m_Axis = (TAxis)m_doc.AxisCollection[AxisIndex];
            m_PolylinesReferenceCount = m_Axis.PolylinesReference.Count;
            m_SectionTemplateList = new List<SectionTemplate>();
            SectionTemplates sections = new SectionTemplates();
            m_SectionTemplateList = sections.LoadTemplates();
        }

        public AxisActivity()
            : base(AppBarOptions.None)
        {

        }
        /// <summary>
        /// Builds the screen in a fixed order: bottom bar, document and axis, label, drawing setup,
        /// then tabs. Only Back is left visible at first; OnPageSelected later shows or hides
        /// Options and Accept.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.RoadAxis);
            // Every caption and title below is picked by position from this array, so its order
            // must stay in step with those indexes.
            strList = MIRITIA.LanguageManager.LoadStrings(Resource.Array.RoadAxis_strings);

            BottomBar.AddButton(BottomBarButton.Back, ToolBar.BUTTON_BACK);
            BottomBar.AddButton(BottomBarButton.Next, ToolBar.BUTTON_NEXT);
            BottomBar.AddButton(BottomBarButton.Option, ToolBar.BUTTON_OPTIONS);
            BottomBar.AddButton(BottomBarButton.OK, ToolBar.BUTTON_ACCEPT);
            BottomBar.RegisterBarListener(this);
            BottomBar.SetButtonVisibility(ToolBar.BUTTON_NEXT, Android.Views.ViewStates.Gone);
            BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, Android.Views.ViewStates.Gone);
            BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, Android.Views.ViewStates.Gone);

            AppBar.Title = strList[0];

            // m_doc must be set before LoadAxis, which reads its AxisCollection.
            m_doc = MainActivity.AppActivity.Document;
            AxisIndex = Intent.GetIntExtra(PARAM_AXIS_INDEX, 0);
            LoadAxis();

            m_pnLabel = FindViewById<PanelLabelInput>(Resource.Id.XPAD_RoadAxis_LabelText_Axis);
            m_pnLabel.Caption = strList[7];

            Drawing = FindViewById<XCAD>(Resource.Id.drawing);
            Drawing.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            // Every regeneration of the drawing calls On_RegenDrawing, which decides what to draw
            // from the current tab.
            Drawing.OnRegenDrawing += On_RegenDrawing;

            Drawing.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            Drawing.CloseButton = false;
            Drawing.UseUniqueColor = false;
            Drawing.UseLinetypes = true;

            Drawing.DisplayPointName = true;
            Drawing.DisplayPointCode = false;
            Drawing.DisplayPointElev = false;
            Drawing.DisplayPointSymbol = true;
            Drawing.DisplayPointDescription = false;

            Drawing.LineWidthFactor = 1;
            Drawing.HQDrawing = true;
            Drawing.ZoomAllRecalcExtView = true;

            Drawing.ZoomAll(true);

            // Looked up before Set_Tab attaches this activity as the page-change listener, since
            // OnPageSelected sets this panel's visibility.
            m_ShowPointsH = FindViewById<LinearLayout>(Resource.Id.XPAD_AxisStation_LinearLayout_ShowPoints);
            Set_Tab();

            // On a phone in portrait the pager starts with weight 0.40, the same value
            // OnPageSelected uses for the name tab; tablets and landscape keep the layout's own
            // weight.
            if (!Utils.IsTablet(this))
            {
                if (!Utils.IsLandscape(this))
                {
                    ((LinearLayout.LayoutParams)PageControl.LayoutParameters).Weight = 0.40F;
                }
            }
        }

        /// <summary>
        /// Disposes only the fragments that exist; the null-conditional calls skip any tab whose
        /// field was never filled.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NameFragment?.Dispose();
            HalFragment?.Dispose();
            ValFragment?.Dispose();
            CrossSectionView?.Dispose();
            TemplatePage?.Dispose();
            SuperElevationPage?.Dispose();
            WideningPage?.Dispose();
            RoadEdgePage?.Dispose();
        }
        /// <summary>
        /// Refreshes the tab whose dialog returned, then zooms the drawing to all for every request
        /// code. For list dialogs the returned index goes through the page's Sort method by ref,
        /// and the index it leaves behind is the row that gets checked, so the edited entry stays
        /// selected after reordering. Example: a superelevation dialog returning 2 with Ok while
        /// three superelevations are stored passes 0 ≤ 2 &lt; 3, is sorted, and the adapter redraws
        /// and checks the resulting row.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == REQUEST_SUPERELEVATION_OPION)
            {
                if (resultCode == Result.Ok)
                {
                    // A missing extra reads as 0 here, so an Ok result without an index re-sorts
                    // and checks the first row; the template branches read -1 instead and skip.
                    int i = data.GetIntExtra(dlgSuperElevation.PARAM_SUPERELEVATION_INDEX, 0);
                    if (i >= 0)
                    {
                        if (i < m_Axis.Superelevations.Count)
                        {
                            SuperElevationPage.SortSuperelevations(ref i);
                            SuperElevationPage.ElevationAdapter.NotifyDataSetChanged();
                            SuperElevationPage.ElevationAdapter.SetItemChecked(i, true);
                            SuperElevationPage.UpdateViewVisibility();
                        }
                    }
                }
            }
            else if (requestCode == RequestCodeSuperElevation)
            {
                if (resultCode == Result.Ok)
                {
                    int i = data.GetIntExtra(dlgSuperElevation.PARAM_SUPERELEVATION_INDEX, 0);
                    if (i >= 0)
                    {
                        SuperElevationPage.SortSuperelevations(ref i);
                        SuperElevationPage.ElevationAdapter.NotifyDataSetChanged();
                        SuperElevationPage.ElevationAdapter.SetItemChecked(i, true);
                        SuperElevationPage.UpdateViewVisibility();
                    }
                }
            }
            else if (requestCode == REQUEST_TEMPLATE_OPION)
            {
                if (resultCode == Result.Ok)
                {
                    int i = data.GetIntExtra(dlgAxisTemplate.PARAM_AXIS_TEMPLATE_INDEX, -1);
                    if (i >= 0)
                    {
                        if (i < m_Axis.TemplatePositions.Count)
                        {
                            TemplatePage.SortPositions(ref i);
                            TemplatePage.PositionAdapter.NotifyDataSetChanged();
                            TemplatePage.PositionAdapter.SetItemChecked(i, true);
                            TemplatePage.UpdateVisibility();
                        }
                    }
                }
            }
            else if (requestCode == RequestCodeTemplate)
            {
                if (resultCode == Result.Ok)
                {
                    int i = data.GetIntExtra(dlgAxisTemplate.PARAM_AXIS_TEMPLATE_INDEX, -1);
                    if (i >= 0)
                    {
                        TemplatePage.SortPositions(ref i);
                        TemplatePage.PositionAdapter.NotifyDataSetChanged();
                        TemplatePage.PositionAdapter.SetItemChecked(i, true);
                        TemplatePage.UpdateVisibility();
                    }
                }
            }
            else if (requestCode == REQUEST_WIDENING_OPION)
            {
                if (resultCode == Result.Ok)
                {
                    int i = data.GetIntExtra(dlgWidening.PARAM_WIDENING_INDEX, 0);
                    if (i >= 0)
                    {
                        if (i < m_Axis.Widenings.Count)
                        {
                            WideningPage.SortWidenings(ref i);
                            WideningPage.adapter.NotifyDataSetChanged();
                            WideningPage.adapter.SetItemSelected(i, true);
                            WideningPage.UpdateEmptyState();
                        }
                    }
                }
            }
            else if (requestCode == RequestCodeWidening)
            {
                if (resultCode == Result.Ok)
                {
                    int i = data.GetIntExtra(dlgWidening.PARAM_WIDENING_INDEX, 0);
                    if (i >= 0)
                    {
                        WideningPage.SortWidenings(ref i);
                        WideningPage.adapter.NotifyDataSetChanged();
                        WideningPage.adapter.SetItemSelected(i, true);
                        WideningPage.UpdateEmptyState();
                    }
                }
            }
            else if (requestCode == RequestCodeRoadEdge)
            {
                if (resultCode == Result.Ok)
                {
                    // With no references the road edge list is not refreshed at all.
                    if (m_Axis.PolylinesReference.Count > 0)
                    {
                        RoadEdgePage.Adapter.NotifyDataSetChanged();
                        RoadEdgePage.Adapter.SetItemSelected(0, false);
                        RoadEdgePage.UpdateEmptyState();
                    }
                }
            }
            else if (requestCode == REQUEST_SELECT_ELEVATION)
            {
                // This branch ignores resultCode: any return from request 0 nulls the document's
                // m_2DModel.
                m_doc.m_2DModel = null;
            }
            // Reached after every branch, including RequestCodePlay, which has no branch of its
            // own.
            Drawing.ZoomAll(true);
        }
        /// <summary>
        /// A generic axis gets eight tab titles from strList[10..17], any other type three from
        /// strList[18..20]. The adapter's Count follows this array, so the pager never offers the
        /// later tabs for a non-generic axis. The titles must exist before the adapter is created
        /// and attached.
        /// </summary>
        void Set_Tab()
        {
            if (m_Axis.AxisType == TAxisType.Generic)
            {
                TabTitles = new string[]{  strList[10],
                                            strList[11],
                                            strList[12],
                                            strList[13],
                                            strList[14],
                                            strList[15],
                                            strList[16],
                                            strList[17] };
            }
            else
            {
                TabTitles = new string[]{  strList[18],
                                            strList[19],
                                            strList[20] };
            }
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.drawingPager);
            PageControl.Adapter = PageAdapter;
            // Setting the offscreen limit to the number of tabs lets the pager retain every page
            // once created instead of tearing down distant ones.
            PageControl.OffscreenPageLimit = TabTitles.Length;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;

            // The indicator, not the pager, carries the page-change listener; OnPageSelected and
            // On_RegenDrawing both read its CurrentPage.
            Indicator = FindViewById<TabPageIndicator>(Resource.Id.XPAD_RoadAxis_Indicator);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Visible;
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }
        /// <summary>
        /// Adjusts the screen to the newly selected tab. Only the horizontal tab shows the points
        /// panel, and only the name tab shows Options and Accept. Most tabs, when their list is not
        /// empty, hand row 0 to the adapter before the page's own zoom call.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            if (iPage == TAB_HORIZONTAL)
            {
                m_ShowPointsH.Visibility = ViewStates.Visible;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                Drawing.ZoomAll(true);
                // The empty check keeps index 0 from being used on an axis without horizontal
                // elements.
                if (m_Axis.HorizontalAlignment.Count > 0)
                {
                    HalFragment.alignmentAdapter.SetItemSelected(0, false);
                    HalFragment.ZoomToSelected();
                }
            }
            else if (iPage == TAB_VERTICAL)
            {
                m_ShowPointsH.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                Drawing.ZoomAll(true);
                if (m_Axis.VerticalAlignment.Count > 0)
                {
                    ValFragment.alignmentAdapter.SetItemChecked(0, false);
                    ValFragment.ZoomToSelected();
                }
            }
            else if (iPage == TAB_CROSS)
            {
                m_ShowPointsH.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                Drawing.ZoomAll(true);
                if (m_Axis.VerticalAlignment.Count > 0) CrossSectionView.SectionAdapter.SetItemChecked(0, false);

            }
            else if (iPage == TAB_TEMPLATE)
            {
                m_ShowPointsH.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                if (m_Axis.TemplatePositions.Count > 0)
                {
                    TemplatePage.PositionAdapter.SetItemChecked(0, false);
                    TemplatePage.ZoomToAll();
                }
            }
            else if (iPage == TAB_SUPERELEVATIONS)
            {
                m_ShowPointsH.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                if (m_Axis.Superelevations.Count > 0)
                {
                    SuperElevationPage.ElevationAdapter.SetItemChecked(0, false);
                    SuperElevationPage.ZoomToFit();
                }
            }
            else if (iPage == TAB_WIDENINGS)
            {
                m_ShowPointsH.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                if (m_Axis.Widenings.Count > 0)
                {
                    WideningPage.adapter.SetItemSelected(0, false);
                    WideningPage.ZoomToFit();
                }
            }
            else if (iPage == TAB_ROADEDGES)
            {
                // The points panel is left in whatever state the previous tab set.
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Gone);
                if (m_Axis.PolylinesReference.Count > 0) RoadEdgePage.Adapter.SetItemSelected(0, false);
                Drawing.ZoomAll(true);
            }
            else if (iPage == TAB_NAME)
            {
                m_ShowPointsH.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_OPTIONS, ViewStates.Visible);
                BottomBar.SetButtonVisibility(ToolBar.BUTTON_ACCEPT, ViewStates.Visible);
                Drawing.ZoomAll(true);
                if (!Utils.IsTablet(this) && !Utils.IsLandscape(this))
                {
                    ((LinearLayout.LayoutParams)PageControl.LayoutParameters).Weight = 0.40F;
                }
            }
            // On a phone in portrait the pager weight is 0.40 for the name tab and 0.70 for any
            // other tab; tablets and landscape keep the weight untouched. Example: switching from
            // tab 0 to tab 2 on a portrait phone raises the weight from 0.40 to 0.70.
            if (iPage != 0 && !Utils.IsTablet(this))
            {
                if (!Utils.IsLandscape(this))
                {
                    ((LinearLayout.LayoutParams)PageControl.LayoutParameters).Weight = 0.70F;
                }
            }
        }
        /// <summary>
        /// Scroll callbacks are required by the listener interface and do nothing here.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }
        public void OnPageScrollStateChanged(int p0)
        {
        }
        /// <summary>
        /// Handles only the bottom bar. Back saves, sets Ok and closes. Options opens a one-item
        /// menu whose choice comes back through dlgClick. Accept opens the edit dialog that belongs
        /// to the current tab.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case ToolBar.BUTTON_BACK:
                        SaveAxis();
                        SetResult(Result.Ok);
                        Finish();
                        break;
                    case ToolBar.BUTTON_OPTIONS:
                        List<QuickAction> items = new List<QuickAction>();
                        items.Add(new QuickAction(strList[66] + "...", TAG_REFERENCES));
                        Dialogs.DialogMenuList(this, strList[64], items, true, true, Resources.GetDimensionPixelSize(Resource.Dimension.dlgDefaultWidth), dlgClick);
                        break;
                    case ToolBar.BUTTON_ACCEPT:
                        // Only four tab positions start a dialog; on any other tab this case does
                        // nothing.
                        int iCurrentTemplate = ((TabPageIndicator)Indicator).CurrentPage;
                        switch (iCurrentTemplate)
                        {
                            case TAB_TEMPLATE:
                                // Each of these dialogs opens in edit mode (ADDEDIT false) on the
                                // first checked row, with the axis identified by its collection
                                // index.
                                Intent intentTemplate = new Intent(this, typeof(dlgAxisTemplate));
                                intentTemplate.PutExtra(dlgAxisTemplate.PARAM_AXIS_TEMPLATE_INDEX, TemplatePage.PositionAdapter.FindFirstChecked());
                                intentTemplate.PutExtra(dlgAxisTemplate.PARAM_ROAD_INDEX, AxisIndex);
                                intentTemplate.PutExtra(dlgAxisTemplate.PARAM_AXIS_TEMPLATE_ADDEDIT, false);
                                StartActivityForResult(intentTemplate, REQUEST_TEMPLATE_OPION);
                                break;
                            case TAB_SUPERELEVATIONS:
                                Intent intentSuperelevation = new Intent(this, typeof(dlgSuperElevation));
                                intentSuperelevation.PutExtra(dlgSuperElevation.PARAM_SUPERELEVATION_INDEX, SuperElevationPage.ElevationAdapter.FindFirstChecked());
                                intentSuperelevation.PutExtra(dlgSuperElevation.PARAM_ROAD_INDEX, AxisIndex);
                                intentSuperelevation.PutExtra(dlgSuperElevation.PARAM_SUPERELEVATION_ADDEDIT, false);
                                StartActivityForResult(intentSuperelevation, REQUEST_SUPERELEVATION_OPION);
                                break;
                            case TAB_WIDENINGS:

                                Intent intentWidening = new Intent(this, typeof(dlgWidening));
                                intentWidening.PutExtra(dlgWidening.PARAM_WIDENING_INDEX, WideningPage.adapter.FirstSelectedPosition());
                                intentWidening.PutExtra(dlgWidening.PARAM_ROAD_INDEX, AxisIndex);
                                intentWidening.PutExtra(dlgWidening.PARAM_WIDENING_ADDEDIT, false);
                                StartActivityForResult(intentWidening, REQUEST_WIDENING_OPION);
                                break;
                            case TAB_ROADEDGES:

                                // No item index is sent; on return the road edge branch of
                                // OnActivityResult refreshes the whole list.
                                Intent intentPolylineReference = new Intent(this, typeof(dlgRoadEdge));
                                // The road edge dialog gets the axis's position in the collection
                                // under its PARAM_ROAD_INDEX key.
                                intentPolylineReference.PutExtra(dlgRoadEdge.PARAM_ROAD_INDEX, AxisIndex);
                                StartActivityForResult(intentPolylineReference, RequestCodeRoadEdge);
                                break;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Copies the name tab's edits back into m_Axis and saves the axis to the document
        /// database. The recalculation test runs before the fields are overwritten, because it
        /// compares the old start station and start point with the edited ones; after the
        /// assignments it would always be false.
        /// </summary>
        void SaveAxis()
        {
            MIRITIA.Core.XYPoint p1;
            // The easting and northing fields map to X and Y according to the store's coordinate
            // order: with CoordOrderXY, E becomes X and N becomes Y; otherwise they swap. Example:
            // E=500, N=300 gives (500,300) in XY order and (300,500) otherwise.
            if (m_doc.LineStore.Coordinates.CoordOrderXY)
            {
                p1.X = ((DoubleEdit)NameFragment.m_edtE.EditComponent).Value;
                p1.Y = ((DoubleEdit)NameFragment.m_edtN.EditComponent).Value;
            }
            else
            {
                p1.X = ((DoubleEdit)NameFragment.m_edtN.EditComponent).Value;
                p1.Y = ((DoubleEdit)NameFragment.m_edtE.EditComponent).Value;
            }

            // Recalculation is needed when the start station differs at all or the start point
            // moved more than 0.001 in plan. Example: with the same station, start (100, 200)
            // edited to (100.0005, 200) moves 0.0005 and skips UpdateHAL and UpdateVAL; edited to
            // (100.002, 200) it moves 0.002 and triggers them.
            bool recalcAxis = ((m_Axis.StartStation != ((DoubleEdit)NameFragment.m_edtStart.EditComponent).Value) ||
                               (MIRITIA.Core.Maths.Distance2D(m_Axis.StartPoint.X, m_Axis.StartPoint.Y, p1.X, p1.Y) > 0.001)) ? true : false;
            // A changed reference count clears Loaded before Save is called.
            if (m_Axis.PolylinesReference.Count != m_PolylinesReferenceCount)
            {
                m_Axis.Loaded = false;
            }
            // The label is trimmed, so leading and trailing spaces are not stored.
            m_Axis.Label = ((TextView)NameFragment.m_edtName.EditComponent).Text.Trim();
            m_Axis.StartStation = ((DoubleEdit)NameFragment.m_edtStart.EditComponent).Value;
            m_Axis.StartPoint = p1;
            m_Axis.Save(m_doc.Database);

            // UpdateHAL and UpdateVAL run only after Save has been called with the new start
            // values.
            if (recalcAxis)
            {
                m_Axis.UpdateHAL();
                m_Axis.UpdateVAL();
            }
        }

        /// <summary>
        /// Draws the content of the current tab whenever the drawing regenerates. Nothing is drawn
        /// when the document has no axes or m_Axis is null, and tabs that need a selected row draw
        /// nothing when none is selected. Every branch that draws sets RatioXY to 1 first.
        /// </summary>
        void On_RegenDrawing(object sender, System.EventArgs e)
        {
            if (m_doc.AxisCollection.Count > 0)
            {
                if (m_Axis != null)
                {
                    double dDistanceSS;
                    double dTickSS;

                    int iCurrentTemplate = ((TabPageIndicator)Indicator).CurrentPage;
                    List<CadEntity> colObjects = new List<CadEntity>();

                    if (iCurrentTemplate == TAB_HORIZONTAL)
                    {

                        Drawing.RatioXY = 1;
                        m_Axis.Regen(Drawing, colObjects);
                    }
                    else if (iCurrentTemplate == TAB_VERTICAL)
                    {
                        Drawing.RatioXY = 1;
                        // The vertical tab draws through RegenVAL rather than Regen.
                        m_Axis.RegenVAL(Drawing, colObjects, out dDistanceSS, out dTickSS);
                    }
                    else if (iCurrentTemplate == TAB_CROSS)
                    {
                        // The cross-section index is the first checked row of the cross-section
                        // list; a negative result means none is checked and nothing is drawn.
                        if (CrossSectionView.SectionAdapter.FindFirstChecked() >= 0)
                        {
                            Drawing.RatioXY = 1;
                            TCrossSection xs = m_Axis.CrossSections[CrossSectionView.SectionAdapter.FindFirstChecked()];
                            xs.DrawXSecView(Drawing, null, false);
                        }
                    }
                    else if (iCurrentTemplate == TAB_TEMPLATE)
                    {
                        Drawing.RatioXY = 1;

                        // Each loaded template is compared by name with the left and right
                        // template of the first checked position. A match is drawn with final
                        // argument 1 for the left side and 0 for the right, so a template named on
                        // both sides is drawn twice. Example: a position with TemplateLeft "A" and
                        // TemplateRight "B" draws A with 1 and B with 0 and skips every other
                        // template.
                        for (int i = 0; i < m_SectionTemplateList.Count; i++)
                        {
                            if (TemplatePage.PositionAdapter.FindFirstChecked() >= 0)
                                {
                                    if (m_SectionTemplateList[i].Name == TemplatePage.PositionAdapter[TemplatePage.PositionAdapter.FindFirstChecked()].TemplateLeft)
                                    {
                                        m_SectionTemplateList[i].Draw(m_doc, Drawing, DrawingMode.cdmNormal, null, 1);
                                    }
                                    if (m_SectionTemplateList[i].Name == TemplatePage.PositionAdapter[TemplatePage.PositionAdapter.FindFirstChecked()].TemplateRight)
                                    {
                                        m_SectionTemplateList[i].Draw(m_doc, Drawing, DrawingMode.cdmNormal, null, 0);
                                    }
                                }
                        }
                    }
                    else if (iCurrentTemplate == TAB_SUPERELEVATIONS)
                    {
                        ArrayList colSections = new ArrayList();

                        Drawing.RatioXY = 1;
                        if (SuperElevationPage.ElevationAdapter.FindFirstChecked() > -1)
                        {
                            // Only the superelevation at the first checked row is drawn, with a
                            // fresh colSections list for this call.
                            m_Axis.RegenSuperelevations(Drawing, colSections, m_Axis.Superelevations[SuperElevationPage.ElevationAdapter.FindFirstChecked()]);
                        }
                    }
                    else if (iCurrentTemplate == TAB_WIDENINGS)
                    {
                        ArrayList colSections = new ArrayList();

                        Drawing.RatioXY = 1;
                        if (WideningPage.adapter.FirstSelectedPosition() > -1)
                        {
                            // The widening at the first selected row is drawn, or nothing when no
                            // row is selected.
                            m_Axis.RegenWidenings(Drawing, colSections, m_Axis.Widenings[WideningPage.adapter.FirstSelectedPosition()]);
                        }
                    }
                    else if (iCurrentTemplate == TAB_ROADEDGES)
                    {
                        Drawing.RatioXY = 1;
                        // The selected road edge row indexes PolylinesReference, whose IDPolyline
                        // is looked up as another axis in the collection. That axis, not m_Axis,
                        // is drawn, and a reference with no matching axis draws nothing.
                        int i = RoadEdgePage.Adapter.FirstSelectedPosition();
                        if (i >= 0)
                        {
                            TAxis a = m_doc.AxisCollection.FindAxis(m_Axis.PolylinesReference[i].IDPolyline);
                            if (a != null)
                            {
                                a.Regen(Drawing, colObjects);
                            }
                        }

                    }
                    else if(iCurrentTemplate == TAB_NAME)
                    {
                        // The name tab draws the whole axis with the same call as the horizontal
                        // tab.
                        Drawing.RatioXY = 1;
                        m_Axis.Regen(Drawing, colObjects);
                    }
                }
            }
        }
        /// <summary>
        /// Receives the tag of the option picked from the menu; the single entry starts the play
        /// dialog, whose result gets no handling in OnActivityResult beyond the final zoom.
        /// </summary>
        private void dlgClick(int iDlg)
        {
            switch (iDlg)
            {
                case TAG_REFERENCES:
                    Intent intentPlay = new Intent(this, typeof(dlgAxisPlay));
                    // The play dialog also gets the axis's collection position, not an id, under
                    // its PARAM_INDEX_PLAY key.
                    intentPlay.PutExtra(dlgAxisPlay.PARAM_INDEX_PLAY, AxisIndex);
                    StartActivityForResult(intentPlay, RequestCodePlay);
                    break;
            }
        }
        #region tabs
        /// <summary>
        /// Supplies the pager's pages and the indicator's titles. GetItem creates each tab's
        /// fragment the first time its position is requested and stores it in the activity's field,
        /// so later calls and other activity members use that same instance.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            AxisActivity Activity;
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, AxisActivity activity) : base(fm)
            {
                Activity = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case TAB_NAME:
                        if (Activity.NameFragment == null) Activity.NameFragment = new AxisNameFragment(Activity);
                        fragment = Activity.NameFragment;
                        break;
                    case TAB_HORIZONTAL:
                        if (Activity.HalFragment == null) Activity.HalFragment = new HALFragment(Activity);
                        fragment = Activity.HalFragment;
                        break;
                    case TAB_VERTICAL:
                        if (Activity.ValFragment == null) Activity.ValFragment = new VALFragment(Activity);
                        fragment = Activity.ValFragment;
                        break;
                    case TAB_CROSS:
                        if (Activity.CrossSectionView == null) Activity.CrossSectionView = new CrossSectionFragment(Activity);
                        fragment = Activity.CrossSectionView;
                        break;
                    case TAB_TEMPLATE:
                        if (Activity.TemplatePage == null) Activity.TemplatePage = new TemplateFragment(Activity);
                        fragment = Activity.TemplatePage;
                        break;
                    case TAB_SUPERELEVATIONS:
                        if (Activity.SuperElevationPage == null) Activity.SuperElevationPage = new SuperElevationFragment(Activity);
                        fragment = Activity.SuperElevationPage;
                        break;
                    case TAB_WIDENINGS:
                        if (Activity.WideningPage == null) Activity.WideningPage = new WideningsFragment(Activity);
                        fragment = Activity.WideningPage;
                        break;
                    case TAB_ROADEDGES:
                        if (Activity.RoadEdgePage == null) Activity.RoadEdgePage = new RoadEdgeFragment(Activity);
                        fragment = Activity.RoadEdgePage;
                        break;
                    // Positions without a tab constant get a blank fragment.
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            /// <summary>
            /// The page count follows TabTitles, so it is three or eight depending on the axis
            /// type.
            /// </summary>
            public override int Count
            {
                get
                {
                    return Activity.TabTitles.Length;
                }
            }

            /// <summary>
            /// Titles are upper-cased; the modulo keeps any position inside the array, e.g.
            /// position 9 with eight titles gives title 1.
            /// </summary>
            public string GetTitle(int position)
            {
                return Activity.TabTitles[position % Activity.TabTitles.Length].ToUpper();
            }

            /// <summary>
            /// Every tab is reported visible.
            /// </summary>
            public bool IsVisible(int position)
            {
                return true;
            }
        }
        #endregion
    }
}
