/*
 * Shows the job document's fieldbook entries in a list, opens a per-entry popup menu when an entry
 * is tapped, and keeps the host survey activity's bottom toolbar in step with the list adapter's
 * state. The constructor that takes the activity supplies SurveyActivity and the document.
 * OnCreateView then builds the adapter, the labels and the list wiring that UpdateEmptyState, the
 * click handler and ShowItemPopup all rely on. ShowItemPopup chooses menu items from the tapped
 * entry's type, license checks and deleted or aligned state, and registers this fragment as the
 * popup's listener.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Report;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;
using XPAD.Surfaces;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
       /// <summary>
       /// Root of the inflated fragment layout, assigned in OnCreateView.
       /// </summary>
       public View view;
   
#region private fields

        private const short ActionCodeOne = 1;
        private const short ActionCodeTwo = 2;
        private const short ActionCodeThree = 3;
        private const short ActionCodeFour = 4;
        private const short ActionCodeFive = 5;
        private const short ActionCodeSix = 6;

#endregion

#region public fields

        internal JobSurveyDataActivity SurveyActivity = null;
        internal FieldBooksAdapter BookAdapter = null;
        internal TSurface Surface;
        internal List<XYZPoint> Points;
        internal string Label;
        internal bool FilterActive;
        internal float ContourStep;
        internal short ContourColor;

#endregion

#region private fields

        private ListView ItemList = null;
        private TextView TitleLabel = null;
        private TextView CountLabel = null;
        private MIRITIA.Components.UI.PopupMenu popupMenu;

        /// <summary>
        /// Taken from the main activity's document when the fragment is constructed.
        /// </summary>
        private Surveying.CommandLineInvoker surveyConfig;
        // The pieces of this class read the job document as AppState.
        private Surveying.CommandLineInvoker AppState => surveyConfig;

        private List<TTopoPoint> TopoPoints;
        private List<string> Names;

        private AlignmentQuality Quality;

        private int cellAlignment = Resource.Layout.popup_survey_filterfieldbook;
        
        private ReportExportType ExportType;
        private XPADReport report = null;

#endregion

        string SearchText = "";
        string FilterText = "";

        public FieldBookFragment()
        {
        }

        /// <summary>
        /// Sets the owning survey activity and the document reference, and defaults the export
        /// format to CSV. The layout id and both search strings get the same values as their field
        /// initializers.
        /// </summary>
        public FieldBookFragment(JobSurveyDataActivity activity) : base()
        {
            cellAlignment = Resource.Layout.popup_survey_filterfieldbook;
            SearchText = "";
            FilterText= "";

            SurveyActivity = activity;
            surveyConfig = MainActivity.AppActivity.Document;
            ExportType = ReportExportType.CSV;
            report = null;
        }

         
        /// <summary>
        /// The adapter exists only after OnCreateView has run, so it is disposed only when it is
        /// non-null.
        /// </summary>
        public override void OnDestroy()
        {
            if (BookAdapter != null)
                BookAdapter.Dispose();
            base.OnDestroy();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The root is inflated without attaching it to the container; the fragment manager
            // adds the returned view itself.
            view = inflater.Inflate(Resource.Layout.fragment_survey_fielddata, container, false);
            ItemList = view.FindViewById<ListView>(Resource.Id.survey_fieldbook_list);
            // The adapter wraps the fieldbook collection of the current main-activity document.
            // MultiDelete is turned off, so removing several rows at once is not enabled here.
            BookAdapter = new FieldBooksAdapter(SurveyActivity, MainActivity.AppActivity.Document.PointCollections.Fieldbook, this.ItemList)
            {
                MultiDelete = false
            };
            // In view-only mode the adapter starts in multi-select mode.
            if (SurveyActivity.IsViewOnly)
            {
                BookAdapter.SetMultiSelectMode();
            }

            // The bitwise test passes only when every bit of คะแนนเทียบพิกัด is set in
            // SurveyDataFlags. In that case notes are shown according to the document setting.
            // Otherwise the adapter applies FilterMis instead.
            if ((SurveyActivity.SurveyDataFlags & TSurface.SurveyStepInfo.คะแนนเทียบพิกัด) == TSurface.SurveyStepInfo.คะแนนเทียบพิกัด)
            {
                BookAdapter.ShowNotes(MainActivity.AppActivity.Document.DocumentSettings.ShowNotes);
            }
            else
            {
                BookAdapter.FilterMis();
            }

            // set adapter
            ItemList.Adapter = BookAdapter;
            ItemList.FastScrollEnabled = false;

            // A new adapter is created on every OnCreateView, so the handlers are attached to that
            // new instance each time.
            BookAdapter.OnItemClick += OnItemClicked;
            BookAdapter.OnStateChange += OnAdapterStateChanged;
            TitleLabel = view.FindViewById<TextView>(Resource.Id.textview_list_count);
            // PageTitles supplies the label texts by index. For example, with 12 entries the count
            // label reads PageTitles[23] followed by " 12".
            TitleLabel.Text = SurveyActivity.PageTitles[26];
            CountLabel = view.FindViewById<TextView>(Resource.Id.textview_list_filter);
            CountLabel.Text = SurveyActivity.PageTitles[23] + " " + BookAdapter.Count;
            
            // Gives popupMenu a value before the first tap. ShowItemPopup builds a fresh menu for
            // each entry type that offers one.
            popupMenu = new MIRITIA.Components.UI.PopupMenu(Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);


            return view;
        }

        /// <summary>
        /// When the adapter has entries, the list and title are shown. When it is empty, the list
        /// becomes Invisible, which keeps its layout space, and the title becomes Gone, which frees
        /// its space. The export button and the count text are updated in both cases.
        /// </summary>
        internal void UpdateEmptyState()
        {
            if (BookAdapter.Count > 0)
            {
                ItemList.Visibility = ViewStates.Visible;
                TitleLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                ItemList.Visibility = ViewStates.Invisible;
                TitleLabel.Visibility = ViewStates.Gone;
            }

            SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Export, ViewStates.Visible);
            CountLabel.Text = SurveyActivity.PageTitles[23] + " " + BookAdapter.Count.ToString();
        }

        /// <summary>
        /// A tap acts only while the adapter is in Normal state and the คะแนนเทียบพิกัด flag is
        /// set. The selection is cleared before the tapped row is selected, so exactly one row is
        /// highlighted under the popup.
        /// </summary>
        private void OnItemClicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (BookAdapter.State == MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState.Normal)
            {
                if ((SurveyActivity.SurveyDataFlags & TSurface.SurveyStepInfo.คะแนนเทียบพิกัด) == TSurface.SurveyStepInfo.คะแนนเทียบพิกัด)
                {
                    BookAdapter.ClearSelection();
                    BookAdapter.SetSelectedItem(e.Position, true);
                    ShowItemPopup(sender, e.Position);
                }
            }
        }

        /// <summary>
        /// Normal state shows Edit and hides Delete, while MultiSelect does the reverse. DRAG
        /// removes Edit, Delete and Insert. Insert is changed only in DRAG, and any other state
        /// leaves the toolbar as it is.
        /// </summary>
        private void OnAdapterStateChanged(MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState state)
        {
            switch (state)
            {
                case AdvanceListViewAdapter.AdapterState.Normal:
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Edit, ViewStates.Visible);
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Delete, ViewStates.Invisible);
                    break;
                case AdvanceListViewAdapter.AdapterState.MultiSelect:
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Edit, ViewStates.Gone);
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Delete, ViewStates.Visible);
                    break;
                case AdvanceListViewAdapter.AdapterState.DRAG:
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Edit, ViewStates.Gone);
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Delete, ViewStates.Gone);
                    this.SurveyActivity.BottomBar.SetButtonVisibility(ToolBar.ID_Menu_Insert, ViewStates.Gone);
                    break;
            }
        }


        /// <summary>
        /// Builds the popup for the entry at position. Total points get two items, only with the
        /// feature-eleven license. Measured-picture points need the feature-fourteen license and a
        /// FieldbookMeasurePicPoint instance. Virtual points get no popup. Any other entry gets
        /// info plus either recover or delete.
        /// </summary>
        private void ShowItemPopup(object anchor, int position)
        {

            XPAD.FieldbookBase item = (XPAD.FieldbookBase)BookAdapter.Items[position];
            bool show = true;

            if (item.EntityType() == FieldbookBase.JOB_TOTAL_POINT)
            {
                show = false;
                if (Surveying.LicenseManager.IsFeatureEleven())
                {
                    show = true;
                    popupMenu = new MIRITIA.Components.UI.PopupMenu(Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);
                    popupMenu.AddPopupItem(new PopupItem(47, this.SurveyActivity.PageTitles[16], Resources.GetDrawable(Resource.Drawable.ic_edit)));
                    popupMenu.AddPopupItem(new PopupItem(49, this.SurveyActivity.PageTitles[19], Resources.GetDrawable(Resource.Drawable.ic_delete)));
                }
            }
            else if (item.EntityType() == FieldbookBase.JOB_TOTAL_POINT_MEASURED_PIC)
            {
                if (Surveying.LicenseManager.IsFeatureFourteen())
                {
                    // The "as" cast gives null when the entry is not a FieldbookMeasurePicPoint,
                    // and in that case no popup is shown.
                    FieldbookMeasurePicPoint pmember = (object)BookAdapter.Items[position] as FieldbookMeasurePicPoint;
                    if (pmember != null)
                    {
                        show = true;
                        popupMenu = new MIRITIA.Components.UI.PopupMenu(Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);
                        // The move item is offered only for points that are already aligned, while
                        // zoom, info and delete are always offered.
                        if (pmember.Aligned)
                        {
                            popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_MOVE, this.SurveyActivity.PageTitles[27], Resources.GetDrawable(Resource.Drawable.ic_back)));
                        }
                        popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_ZOOM, this.SurveyActivity.PageTitles[29], Resources.GetDrawable(Resource.Drawable.ic_zoom)));
                        popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_INFO, this.SurveyActivity.PageTitles[30], Resources.GetDrawable(Resource.Drawable.ic_info)));
                        popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_DELETE, this.SurveyActivity.PageTitles[19], Resources.GetDrawable(Resource.Drawable.ic_delete)));
                    }
                    else
                        show = false;
                }
                else
                    show = false;

            }
            else if (item.EntityType() == FieldbookBase.JOB_TOTAL_POINT_VIRTUALPOINT)
            {
                show = false;
            }
            else
            {
                FieldbookBase cpt = (object)BookAdapter.Items[position] as FieldbookBase;
                if (cpt != null)
                {
                    popupMenu = new MIRITIA.Components.UI.PopupMenu(Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);
                    popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_INFO, this.SurveyActivity.PageTitles[30], Resources.GetDrawable(Resource.Drawable.ic_info)));
                    // Deleted entries offer recover, which has no icon, instead of delete, so an
                    // entry never shows both items.
                    if (cpt.Deleted)
                    {
                        popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_RECOVER, this.SurveyActivity.PageTitles[41]));
                    }
                    else
                    {
                        popupMenu.AddPopupItem(new PopupItem(FieldbookBase.JOB_POINT_DELETE, this.SurveyActivity.PageTitles[19], Resources.GetDrawable(Resource.Drawable.ic_delete)));
                    }
                }
            }

            // This fragment receives both item clicks and dismissal. Tag stores the row position
            // so the click handler can find the entry, and the menu is anchored to the list view
            // that raised the click.
            if (item != null && show == true)
            {
                popupMenu.SetOnActionItemClickListener(this);
                popupMenu.SetOnDismissListener(this);
                popupMenu.Tag = position;
                popupMenu.Show((View)anchor);
            }

        }
    }
}
