/*
 * Lists the template positions of the parent activity's axis, with the same empty-state label
 * switch and two-tap selection as the cross-section list, but its popup offers edit and delete.
 * Edit starts the axis template dialog for the tapped row. Delete asks for confirmation, then
 * removes the position from the database and from the axis list, moves the check to a remaining
 * row, and refreshes the drawing, the list and the visibility. The tapped row index travels in
 * ActionPopup.Tag from ShowPopupMenu to the item and confirmation handlers, so the popup must
 * already exist when either handler runs. SortPositions orders positions by station in place and
 * saves each swap.
 */
using System;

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
    public class TemplateFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        private const short MenuEdit = 0;
        private const short MenuDelete = 1;

        public Android.Views.View view;
        internal AxisActivity ParentActivity;
        Bundle m_SavedInstanceState;

        internal ListView TemplateList;
        internal TextView TitleLabel;
        internal TemplatePositionAdapter PositionAdapter;

        internal MIRITIA.Components.UI.PopupMenu ActionPopup;
        private int selectedItem;

        public TemplateFragment()
        {
        }

        public TemplateFragment(AxisActivity activity)
        {
            this.ParentActivity = activity;
            this.m_SavedInstanceState = new Bundle();
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The parameterless constructor leaves ParentActivity null, so the hosting Activity is
            // used here instead.
            if (this.ParentActivity == null)
                this.ParentActivity = this.Activity as AxisActivity;
            this.view = inflater.Inflate(Resource.Layout.templates_list, container, false);

            TemplateList = (ListView)this.view.FindViewById(Resource.Id.templates_list);
            PositionAdapter = new TemplatePositionAdapter(ParentActivity, ParentActivity, Resource.Drawable.icon, ParentActivity.m_Axis.TemplatePositions);
            TemplateList.Adapter = PositionAdapter;

            this.TemplateList.ItemClick += (sender, e) => {

                // A second tap on the already selected row opens the edit and delete popup for it;
                // a tap on another row only selects that row.
                if (this.selectedItem == e.Position)
                    ShowPopupMenu(e.View, e.Position);
                else this.selectedItem = e.Position;
                this.PositionAdapter.SetItemChecked(e.Position, true);
                ZoomToAll();
            };

            this.TitleLabel = (TextView)this.view.FindViewById(Resource.Id.templates_title);
            this.TitleLabel.Text = ParentActivity.strList[21];

            this.UpdateVisibility();

            this.PositionAdapter.SetItemChecked(0, false);
            ParentActivity.Drawing.ZoomAll(true);

            return view;
        }

        internal void UpdateVisibility()
        {
            if (ParentActivity.m_Axis.TemplatePositions.Count <= 0)
            {
                this.TitleLabel.Visibility = ViewStates.Visible;
                this.TemplateList.Visibility = ViewStates.Gone;
            }
            else
            {
                this.TitleLabel.Visibility = ViewStates.Gone;
                this.TemplateList.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Exchange sort: each entry i is compared with every later j, and when i's station is
        /// larger their field values are swapped, not their list slots. Example with stations
        /// [30,10,20] and selTemplate 0: the first swap gives [10,30,20] and selTemplate 1; the
        /// next swap gives [10,20,30] and selTemplate 2. selTemplate must be a valid index on
        /// entry.
        /// </summary>
        internal void SortPositions(ref int selTemplate)
        {
            // Scratch holder for the three swapped fields.
            TTemplatePosition tempPos = new TTemplatePosition(0);
            TTemplatePosition tempPos1, tempPos2;
            // The selected entry is tracked by its station value, because swaps move values
            // between objects rather than moving the objects.
            double oldStationSelTemplate = ParentActivity.m_Axis.TemplatePositions[selTemplate].Station;

            for (int i = 0; i < ParentActivity.m_Axis.TemplatePositions.Count - 1; i++)
            {
                tempPos1 = ParentActivity.m_Axis.TemplatePositions[i];
                for (int j = i + 1; j < ParentActivity.m_Axis.TemplatePositions.Count; j += 1)
                {
                    tempPos2 = ParentActivity.m_Axis.TemplatePositions[j];
                    if (tempPos1.Station > tempPos2.Station)
                    {
                        // Swap station and templates
                        tempPos.Station = tempPos1.Station;
                        tempPos.TemplateLeft = tempPos1.TemplateLeft;
                        tempPos.TemplateRight = tempPos1.TemplateRight;
                        tempPos1.Station = tempPos2.Station;
                        tempPos1.TemplateLeft = tempPos2.TemplateLeft;
                        tempPos1.TemplateRight = tempPos2.TemplateRight;
                        tempPos2.Station = tempPos.Station;
                        tempPos2.TemplateLeft = tempPos.TemplateLeft;
                        tempPos2.TemplateRight = tempPos.TemplateRight;
                        // Both records are saved straight after each swap, so the database follows
                        // every intermediate order.
                        tempPos1.Save(ParentActivity.m_doc.ApplicationDatabase);
                        tempPos2.Save(ParentActivity.m_doc.ApplicationDatabase);

                        // Update pos if it was changed item
                        if (oldStationSelTemplate == tempPos2.Station)
                            selTemplate = ParentActivity.m_Axis.TemplatePositions.IndexOf(tempPos2);
                        else if (oldStationSelTemplate == tempPos1.Station)
                            selTemplate = ParentActivity.m_Axis.TemplatePositions.IndexOf(tempPos1);
                    }
                }
            }
        }

        internal void ZoomToAll()
        {
            ParentActivity.Drawing.ZoomAll(true);
        }

        public void UpdateList()
        {
            PositionAdapter.NotifyDataSetChanged();
        }


        public void OnPopupDismiss()
        {

        }

        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            // Ids 0 and 1 match the edit and delete items added in ShowPopupMenu, and the row
            // comes from the int that was stored in Tag.
            switch (actionId)
            {
                case 0:
                    int ploti = (int)ActionPopup.Tag;
                    EditTemplates(ploti);
                    break;

                case 1:
                    int i = (int)ActionPopup.Tag;
                    DeleteTemplates(i);
                    break;

                default:
                    break;
            }
        }

        private void ShowPopupMenu(object sender, int tag)
        {
            try
            {
                ActionPopup = new MIRITIA.Components.UI.PopupMenu(ParentActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Left);

                ActionPopup.AddPopupItem(new MIRITIA.Components.UI.PopupItem(0, ParentActivity.strList[23], ParentActivity.Resources.GetDrawable(Resource.Drawable.ic_action_edit)));
                ActionPopup.AddPopupItem(new MIRITIA.Components.UI.PopupItem(1, ParentActivity.strList[24], ParentActivity.Resources.GetDrawable(Resource.Drawable.ic_action_remove)));

                ActionPopup.SetOnActionItemClickListener(this);
                ActionPopup.SetOnDismissListener(this);

                // The boxed row index read back by the item and confirmation handlers.
                ActionPopup.Tag = tag;
                ActionPopup.Show(sender as View);
            }
            catch { }
        }

        void EditTemplates(int tag)
        {
            // The dialog receives the row index, a false add/edit flag and the axis index.
            Intent i = new Intent(ParentActivity, typeof(dlgAxisTemplate));
            i.PutExtra(dlgAxisTemplate.PARAM_AXIS_TEMPLATE_INDEX, tag);
            i.PutExtra(dlgAxisTemplate.PARAM_AXIS_TEMPLATE_ADDEDIT, false);
            i.PutExtra(dlgAxisTemplate.PARAM_ROAD_INDEX, ParentActivity.AxisIndex);
            // RequestCodeTemplate identifies this result in the parent activity.
            ParentActivity.StartActivityForResult(i, AxisActivity.RequestCodeTemplate);
        }

        void DeleteTemplates(int tag)
        {
            // The range check stops a confirmation for a row that no longer exists.
            if (tag >= 0 && tag < ParentActivity.m_Axis.TemplatePositions.Count)
            {
                // Deletion happens in the callback, which rereads ActionPopup.Tag rather than
                // taking tag, so Tag must not change while the dialog is open.
                MIRITIA.Messages.MessageWarningYesNo(ParentActivity, ParentActivity.strList[24], ParentActivity.strList[32], new MIRITIA.Messages.MessageProc(OnDeleteTemplateConfirmed));
            }
        }

        private void OnDeleteTemplateConfirmed(MIRITIA.Messages.DialogButton Result)
        {
            if (Result == MIRITIA.Messages.DialogButton.Yes)
            {
                int pos = (int)ActionPopup.Tag;
                if (pos >= 0 && pos < ParentActivity.m_Axis.TemplatePositions.Count)
                {
                    TTemplatePosition templatepos = ParentActivity.m_Axis.TemplatePositions[pos];
                    // The database record is deleted before the entry is removed from the
                    // in-memory list.
                    templatepos.Delete(ParentActivity.m_doc.ApplicationDatabase);
                    ParentActivity.m_Axis.TemplatePositions.Remove(templatepos);

                    // Keeps the check on a remaining row: with 3 rows, deleting row 2 leaves 2
                    // rows and pos becomes 1. Deleting the only row makes pos -1.
                    if (pos == ParentActivity.m_Axis.TemplatePositions.Count)
                    {
                        pos = pos - 1;
                    }
                    PositionAdapter.SetItemChecked(pos, false);
                    // Keeps Tag in step with the row that is now checked.
                    ActionPopup.Tag = pos;

                    ParentActivity.Drawing.ZoomAll(true);
                    PositionAdapter.NotifyDataSetChanged();
                    // Switches to the title label once the last position has been removed.
                    UpdateVisibility();
                }
            }
        }
    }
}
