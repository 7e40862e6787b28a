/*
 * Shows the cross sections of the parent activity's axis in a list, and shows a title label in
 * place of the list when there are none. The first tap on a row selects it, and a second tap on
 * the same row opens a popup with one settings action. That action stores the checked cross
 * section on the document and starts the cross-section dialog for a result on the parent activity.
 * All data, labels and the drawing come from ParentActivity. UpdateList and UpdateVisibility
 * depend on the views and adapter that OnCreateView creates, so they must not run before it.
 */
using Android.OS;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Support.V4.App;

using MIRITIA;
using Surveying;

namespace XPAD.Roads
{
    public class CrossSectionFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        private const short MenuEdit = 0;
        private const short MenuSettings = 0;
        private const short MenuDelete = 1;

        public Android.Views.View view;
        /// <summary>
        /// Set by the parameterized constructor; the parameterless one leaves it null, and
        /// OnCreateView then falls back to the hosting Activity.
        /// </summary>
        internal AxisActivity ParentActivity;
        Bundle m_SavedInstanceState;

        internal TextView TitleLabel;
        internal ListView CrossSectionList;
        internal CrossSectionAdapter SectionAdapter;

        internal MIRITIA.Components.UI.PopupMenu ActionPopup;
        /// <summary>
        /// Row index of the previous tap; it starts at 0, so a first tap on row 0 opens the popup
        /// at once.
        /// </summary>
        private int selectedItem;

        public CrossSectionFragment()
        {
        }

        public CrossSectionFragment(AxisActivity activity)
        {
            this.ParentActivity = activity;
            this.m_SavedInstanceState = new Bundle();
        }



        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (ParentActivity == null)
                ParentActivity = Activity as AxisActivity;
            this.view = inflater.Inflate(Resource.Layout.cross_section_guide_constructor, container, false);

            CrossSectionList = (ListView)this.view.FindViewById(Resource.Id.cross_section_guide_list);
            // The adapter is built over the axis's CrossSections collection; after that collection
            // changes, UpdateList must run for the rows to redraw.
            SectionAdapter = new CrossSectionAdapter(ParentActivity, ParentActivity, Resource.Drawable.docfile, ParentActivity.m_Axis.CrossSections);
            CrossSectionList.Adapter = SectionAdapter;

            this.CrossSectionList.ItemClick += (sender, e) => {

                // Two-tap selection: with selectedItem 0, tapping row 2 only stores 2; tapping row
                // 2 again opens the popup for row 2. Either way the tapped row is checked and the
                // drawing is re-zoomed.
                if (this.selectedItem == e.Position)
                    ShowPopupMenu(e.View, e.Position);
                else this.selectedItem = e.Position;
                this.SectionAdapter.SetItemChecked(e.Position, true);
                ParentActivity.Drawing.ZoomAll(true);
            };

            this.TitleLabel = (TextView)this.view.FindViewById(Resource.Id.cross_section_guide_overview_title);
            this.TitleLabel.Text = ParentActivity.strList[11];
            UpdateVisibility();
            // Row 0 is checked only when there is at least one cross section.
            if (ParentActivity.m_Axis.CrossSections.Count > 0)
                this.SectionAdapter.SetItemChecked(0, false);
            ParentActivity.Drawing.ZoomAll(true);

            return view;
        }

        internal void UpdateVisibility()
        {
            // With an empty collection the list is hidden and the title label serves as the
            // empty-state text.
            if (ParentActivity.m_Axis.CrossSections.Count > 0)
            {
                this.TitleLabel.Visibility = ViewStates.Gone;
                this.CrossSectionList.Visibility = ViewStates.Visible;
            }
            else
            {
                this.TitleLabel.Visibility = ViewStates.Visible;
                this.CrossSectionList.Visibility = ViewStates.Gone;
            }
        }

        internal void ZoomToAll()
        {
            ParentActivity.Drawing.ZoomAll(true);
        }

        public void UpdateList()
        {
            SectionAdapter.NotifyDataSetChanged();
        }


        public void OnPopupDismiss()
        {

        }

        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            // Action 0 is the only item ShowPopupMenu adds, so every other id is ignored.
            switch (actionId)
            {
                case 0:
                    this.CrossSectionSettings();
                    break;

                default:
                    break;
            }
        }

        private void ShowPopupMenu(object sender, int tag)
        {
            try
            {
                // A new popup replaces the field on every show.
                ActionPopup = new MIRITIA.Components.UI.PopupMenu(ParentActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Left);

                ActionPopup.AddPopupItem(new MIRITIA.Components.UI.PopupItem(0, ParentActivity.strList[11], ParentActivity.Resources.GetDrawable(Resource.Drawable.ic_action_settings)));

                ActionPopup.SetOnActionItemClickListener(this);
                ActionPopup.SetOnDismissListener(this);

                // Holds the tapped row, although CrossSectionSettings reads the adapter's checked
                // row instead.
                ActionPopup.Tag = tag;
                ActionPopup.Show(sender as View);
            }
            catch { }
        }

        void CrossSectionSettings()
        {
            // The click handler has already checked the tapped row by the time a popup action
            // fires, so this is normally the row the popup was opened on.
            int pos = SectionAdapter.FindFirstChecked();

            ParentActivity.m_doc.m_TempCrossSection = ParentActivity.m_Axis.CrossSections[pos];

            Intent i = new Intent(ParentActivity, typeof(dlgCrossSection));
            i.PutExtra("is_pavement", ParentActivity.AxisIndex);
            // The dialog's result comes back to ParentActivity's OnActivityResult under request
            // code 18.
            ParentActivity.StartActivityForResult(i, 18);
        }
    }
}
