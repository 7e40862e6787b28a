/*
 * Shows the station setup activity's pending backsight measures in a list, where each row can
 * switch whether its horizontal angle is used, and lets the user delete a measure through a popup
 * and a yes/no confirmation. The adapter wraps the activity's own pendingMeasures list. Edits to
 * that list or to a measure's flag appear after NotifyDataSetChanged, and each edit is followed by
 * activity.FinishStationSetup(false). A tapped row's position is stored in actionPopup.Tag and
 * read back in the popup click and dialog callbacks. OnCreateView must run first, because the
 * message methods and Update use the views and adapter it creates.
 */
using System;
using System.Collections.Generic;
using MIRITIA;
using Surveying;

namespace XPAD.TPS
{
    public class FragmentMultiBS : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        #region Constants
            const short MAX_BS = 1;
        #endregion

        #region Properties
            /// <summary>
            /// Holds the inflated layout, which stays null until OnCreateView runs.
            /// </summary>
            public Android.Views.View view;
        #endregion
 
        #region Members
        private TPSStationSetup activity;

        private Android.Widget.ListView myListView;
        private Android.Widget.TextView rMessage1;
        private Android.Widget.TextView rMessage2;

        /// <summary>
        /// Shares the same list instance as activity.pendingMeasures, so a removal from that list
        /// shows up here once NotifyDataSetChanged is called.
        /// </summary>
        internal PointListAdapter pointAdapter;

        /// <summary>
        /// Replaced on each ShowPopup. Its Tag carries the tapped row position to
        /// OnPopUpMenuItemClick and then to MessageWarningYesNoResponse.
        /// </summary>
        internal MIRITIA.Components.UI.PopupMenu actionPopup;
        #endregion

        #region Constructor
        public FragmentMultiBS()
        {

        }
        /// <summary>
        /// The fragment depends on the activity passed in here for labels, measures and
        /// recomputation. The parameterless constructor leaves it null, and OnCreateView then takes
        /// the hosting activity.
        /// </summary>
        public FragmentMultiBS(TPSStationSetup activity)
        {
            this.activity = activity;
        }
        #endregion

        #region Fragment's  Managment Methods ------------------------------------------------------------------------------------------------------------------------------
        public override void OnPause()
        {
            base.OnPause();
        }

        // Create UI
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            // If the host is not a TPSStationSetup, the as-cast leaves activity null, and the
            // Labels access below then throws a NullReferenceException.
            if (activity == null)
                activity = this.Activity as TPSStationSetup;

            // attachToRoot is false because the fragment framework attaches the view returned from
            // this method.
            view = inflater.Inflate(Resource.Layout.FragmentMultiPointsBS, container, false);

            MIRITIA.Components.UI.PanelLabelInput panelLabelInput1 = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panelLabelInput1);
            panelLabelInput1.Caption = activity.Labels[17];

            this.myListView = (Android.Widget.ListView)view.FindViewById(Resource.Id.listViewBS);
            this.rMessage1 = (Android.Widget.TextView)view.FindViewById(Resource.Id.textView1);
            this.rMessage2 = (Android.Widget.TextView)view.FindViewById(Resource.Id.textView2);
            this.pointAdapter = new PointListAdapter(activity, view.Context, Resource.Layout.ListRowMultipleBS, activity.pendingMeasures, this.myListView);
            this.myListView.Adapter = this.pointAdapter;
            this.myListView.ItemClick += MyListView_ItemClick;
            this.pointAdapter.NotifyDataSetChanged();

            // Create Popup Options
            actionPopup = new MIRITIA.Components.UI.PopupMenu(this.Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Auto);

            return view;
        }

        /// <summary>
        /// Highlights only the tapped row, then opens the delete popup anchored to that row's view.
        /// </summary>
        private void MyListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            pointAdapter.ClearSelection();
            pointAdapter.SelectPosition(e.Position, true);
            ShowPopup(e.View, e.Position);
        }

        public void StoreData()
        {
            
        }

        public void RestoreData()
        {


        }

        /// <summary>
        /// Needs OnCreateView to have run first, because both text views are assigned there.
        /// </summary>
        public void OKResultMessage(string sResult1, string sResult2)
        {
            this.rMessage1.Text = sResult1;
            this.rMessage2.Text = sResult2;
        }

        /// <summary>
        /// Shows the label pair 23/24. NoResultMessage uses 25/26 and OKResultMessage uses caller
        /// text in the same two fields.
        /// </summary>
        public void EmptyListMessage()
        {
            this.rMessage1.Text = activity.Labels[23];
            this.rMessage2.Text = activity.Labels[24];
        }

        public void NoResultMessage()
        {
            this.rMessage1.Text = activity.Labels[25];
            this.rMessage2.Text = activity.Labels[26];
        }

        public void Update()
        {
            this.pointAdapter.NotifyDataSetChanged();
        }

        private void ShowPopup(Android.Views.View v, int position)
        {
            // Create Popup Options
            actionPopup = new MIRITIA.Components.UI.PopupMenu(this.Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Auto);
            // The popup offers a single entry, delete, identified by DialogButton.Ok.
            // OnPopUpMenuItemClick reacts only to that id.
            actionPopup.AddPopupItem(new MIRITIA.Components.UI.PopupItem((int)MIRITIA.Messages.DialogButton.Ok, activity.Labels[22], Resources.GetDrawable(Resource.Drawable.ic_clear_white_24dp)));
            actionPopup.SetOnActionItemClickListener(this);
            actionPopup.SetOnDismissListener(this);
            actionPopup.Tag = position;
            // The listeners and Tag are set either way, but the popup is shown only for a position
            // that exists in the list.
            if (position >= 0 && position < activity.pendingMeasures.Count)
            {
                actionPopup.Show(v);
            }
        }

        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            int position;
            switch (actionId)
            {
                case (int)MIRITIA.Messages.DialogButton.Ok:
                    // Unboxes the position that ShowPopup stored. Any other action id is ignored.
                    position = (int)actionPopup.Tag;
                    ShowDeleteBS(position);
                    break;
            }
        }
        /// <summary>
        /// Runs on every dismissal, whether or not delete was chosen, so the highlight is always
        /// removed.
        /// </summary>
        public void OnPopupDismiss()
        {
            this.pointAdapter.ClearSelection();
        }

        private void ShowDeleteBS(int position)
        {
            // Checks the range again because the list may have changed since the popup opened. An
            // invalid position just clears the highlight.
            if (position >= 0 && position < activity.pendingMeasures.Count)
            {
                FieldbookMeasureTPS BS = activity.pendingMeasures[position];
                // The confirmation is asynchronous. Its answer arrives in
                // MessageWarningYesNoResponse, which reads the position from actionPopup.Tag
                // rather than from this parameter.
                MIRITIA.Messages.MessageWarningYesNo(activity, ((MIRITIA.Components.UI.BaseActivity)activity).AppBar.Title, activity.Labels[11] + MIRITIA.Core.Common.CRCR + StringTable.GetString2(470) + BS.PointName + "\'?", MessageWarningYesNoResponse);
            }
            else
                this.pointAdapter.ClearSelection();
        }

        private void MessageWarningYesNoResponse(MIRITIA.Messages.DialogButton actionId)
        {
            switch (actionId)
            {
                case MIRITIA.Messages.DialogButton.Yes:
                    // Checks again after the dialog, since the list can change while it is open.
                    // Answers other than Yes do nothing.
                    int position = (int)actionPopup.Tag;
                    if (position >= 0 && position < activity.pendingMeasures.Count)
                    {
                        FieldbookMeasureTPS BS = activity.pendingMeasures[position];
                        // The adapter is notified before FinishStationSetup so that the list
                        // reflects the smaller set.
                        activity.pendingMeasures.Remove(BS);
                        this.pointAdapter.NotifyDataSetChanged();
                        activity.FinishStationSetup(false);
                        // After removal, the same index points at the item that followed the
                        // deleted one. For example, deleting index 1 of three items scrolls to the
                        // former index 2.
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.myListView, position);
                    }
                    break;
            }
        }


        /// <summary>
        /// Adapts the shared measure list to rows with a name, a toggle arrow and an angle summary.
        /// The selection is kept in a sparse boolean array keyed by position.
        /// </summary>
        internal class PointListAdapter : Android.Widget.BaseAdapter<FieldbookMeasureTPS>
        {

            #region Members
            TPSStationSetup activity;
            int resource;
            List<FieldbookMeasureTPS> items;
            Android.Widget.ListView rListView;
            Android.Widget.ImageView rSelectedItem;
            /// <summary>
            /// Holds at most one true entry, because SelectPosition clears the array before setting
            /// a position.
            /// </summary>
            Android.Util.SparseBooleanArray mSelectedItemsIds;
            #endregion

            public PointListAdapter(TPSStationSetup activity, Android.Content.Context context, int resource, List<FieldbookMeasureTPS> items, Android.Widget.ListView lv)
            {
                this.activity = activity;
                this.resource = resource;
                this.items = items;
                this.rListView = lv;
                this.mSelectedItemsIds = new Android.Util.SparseBooleanArray();
            }

            /// <summary>
            /// The id is the position, so ids shift when an earlier item is removed.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            public override FieldbookMeasureTPS this[int position]
            {
                get
                {
                    return items[position];
                }
            }

            public override int Count
            {
                get
                {
                    return items.Count;
                }
            }

            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                FieldbookMeasureTPS item = items[position];

                Android.Views.View view;
                if (convertView == null)
                {
                    view = ((Android.App.Activity)activity).LayoutInflater.Inflate(Resource.Layout.ListRowMultipleBS, parent, false);
                }
                else
                {
                    view = convertView;
                }

                // This field is overwritten for every row drawn, so it refers only to the row
                // currently being bound.
                rSelectedItem = view.FindViewById<Android.Widget.ImageView>(Resource.Id.image);
                // The handler is attached only when a row is freshly inflated, so recycled rows do
                // not stack handlers. The handler finds the row's current position at click time.
                if (convertView == null)
                {
                    rSelectedItem.Click += RSelectedItem_Click;
                }

                Android.Widget.TextView textName = (Android.Widget.TextView)view.FindViewById(Resource.Id.text_view_id);
                textName.Text = item.PointName;

                Android.Widget.TextView textSummary = (Android.Widget.TextView)view.FindViewById(Resource.Id.text_view_summary);
                // An up arrow marks a measure whose horizontal angle is used, and a down arrow
                // marks one that is not.
                if (item.FreeStationUseH)
                    rSelectedItem.SetImageResource(Resource.Drawable.ic_keyboard_arrow_up_white_36dp);
                else
                    rSelectedItem.SetImageResource(Resource.Drawable.ic_keyboard_arrow_down_white_36dp);

                if (item.FreeStationUseH)
                {
                    // Subtracts the measured horizontal angle from the azimuth from the station to
                    // PointAux1, in degrees. For example, an azimuth of 100 and a HorizAngle of 40
                    // give 60 before adjustment.
                    double hA = MIRITIA.Core.Maths.SegmentAzimut(activity.StationContext.StationSetup.StationPos.X, activity.StationContext.StationSetup.StationPos.Y, item.PointAux1.X, item.PointAux1.Y) - item.HorizAngle;
                    hA = MIRITIA.Core.Maths.AdjustAngle(hA, MIRITIA.Core.AngleType.atDegree);
                    // Subtracts 360 once if the adjusted angle is still above 360. For example,
                    // 370 becomes 10.
                    if (hA > 360.0)
                    {
                        hA -= 360.0;
                    }
                    // The summary shows activity.AngleSum minus this angle. For example, an
                    // AngleSum of 75 with hA of 60 displays 15 in the current angle units.
                    double cAngleBS = activity.AngleSum - hA;
                    textSummary.Text = StringTable.GetString2(10289) + activity.Labels[24] + "°" + activity.StationContext.Units.FormatAngle(cAngleBS);
                }
                else
                {
                    textSummary.Text = StringTable.GetString2(10289) + activity.Labels[24] + StringTable.GetString2(10292);
                }

                // The selected position gets the ListSelector background and every other row gets
                // ListNoSelector. Recycled views are always reset, so an old highlight cannot
                // carry over.
                if (mSelectedItemsIds != null)
                {
                    if (mSelectedItemsIds.Get(position))
                        view.SetBackgroundResource(Resource.Drawable.ListSelector);
                    else
                        view.SetBackgroundResource(Resource.Drawable.ListNoSelector);
                }
                else
                    view.SetBackgroundResource(Resource.Drawable.ListNoSelector);

                return view;
            }

            private void RSelectedItem_Click(object sender, System.EventArgs e)
            {
                // Assumes the image's direct parent is the row view, because that parent is what
                // GetPositionForView resolves to a list position.
                Android.Views.View wantedView = ((Android.Views.View)sender).Parent as Android.Views.View;
                int wantedPosition = rListView.GetPositionForView(wantedView);
                FieldbookMeasureTPS item = items[wantedPosition];
                // Flips whether this measure's horizontal angle is used, then calls
                // FinishStationSetup(false) after the change.
                if (item.FreeStationUseH)
                    item.FreeStationUseH = false;
                else
                    item.FreeStationUseH = true;
                activity.FinishStationSetup(false);
            }

            public void ClearSelection()
            {
                mSelectedItemsIds.Clear();
                this.NotifyDataSetChanged();
            }

            /// <summary>
            /// Clears the array first, which keeps the selection to a single position before the
            /// list is redrawn.
            /// </summary>
            public void SelectPosition(int position, bool value)
            {
                mSelectedItemsIds.Clear();
                mSelectedItemsIds.Put(position, value);
                this.NotifyDataSetChanged();
            }
        }

    }
}
#endregion
