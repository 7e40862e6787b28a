/*
 * An Android support fragment that lists survey points for FiducialiActivity and switches between
 * two data sources depending on the activity's searchType. In FIDUCIALE_DISTANCE mode the list is
 * fed by PFAroundMeAdapter over the activity's pfItems list of TPFData, with distance and a
 * compass arrow per row; otherwise PFCursorAdapter binds rows straight from the activity's
 * pfCursor. The activity drives the fragment through RefreshList, NotifyAdapterChanged and
 * ShowProgress, and the fragment calls back into it to open a detail view, delete a point and
 * rerun the search. Row taps either open the detail directly or show a two-item popup, depending
 * on the selected province entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Graphics.Drawables;

using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;

namespace XPAD.Catasto.Fiduciali
{
    public class FiduciliListFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        private const short DIST_PF_UBICAZIONE = 1;
        private const short DIST_PF_RELIEVO_WORK_ITEM = 2;

        /// <summary>
        /// Root view inflated in OnCreateView; the other view fields are looked up from it there
        /// and are null before that call.
        /// </summary>
        public View view;

        private FiducialiActivity activity;
        internal TextView emptyLabel;
        internal ListView listView;
        private PFCursorAdapter pfCursorAdapter;
        private PFAroundMeAdapter pfAroundMeAdapter;
        internal RelativeLayout progressPanel;
        ProgressBar progressBar;

        MIRITIA.Components.UI.PopupMenu pPopUpPF;

        public FiduciliListFragment() { }
        /// <summary>
        /// The fragment depends on the activity passed here; after the empty constructor, used when
        /// Android re-creates the fragment, it is taken from the host activity in OnCreateView.
        /// </summary>
        public FiduciliListFragment(FiducialiActivity activity)
            : base()
        {
            // Stored so that RefreshList and the click handlers can read the activity's search
            // state and data before OnCreateView runs.
            this.activity = activity;
        }

        public override void OnDestroy()
        {
            // Only the cursor adapter is disposed here, and only if RefreshList ever built one.
            if (pfCursorAdapter != null)
                pfCursorAdapter.Dispose();
            base.OnDestroy();
        }
        public override void OnResume()
        {
            base.OnResume();
        }
        public override void OnPause()
        {
            base.OnPause();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // When Android re-creates the fragment through the empty constructor, the field is
            // null and is filled from the host activity, which must be a FiducialiActivity or the
            // cast throws.
            activity ??= (FiducialiActivity)Activity;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.ListGenDoc, container, false);

            emptyLabel = view.FindViewById<TextView>(Resource.Id.lbTitle);
            emptyLabel.Text = CatastoUtils.TranslateString(LanguageKeys.GoToNearestPFAllUF);
            listView = view.FindViewById<ListView>(Resource.Id.lvGenDoc);
            listView.FastScrollEnabled = true;
            listView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(lvPF_ItemClick);
            progressPanel = view.FindViewById<RelativeLayout>(Resource.Id.pnlWait);
            progressPanel.Visibility = ViewStates.Gone;
            progressBar = view.FindViewById<ProgressBar>(Resource.Id.pbWaitGPS);

            // Must run after every view lookup above, because RefreshList writes to emptyLabel and
            // listView.
            RefreshList();

            return view;
        }

        /// <summary>
        /// Chooses what the list shows: a prompt when the activity has no province names, the
        /// distance adapter in FIDUCIALE_DISTANCE mode, or a fresh cursor adapter otherwise, with
        /// an empty-list message when the cursor has no rows.
        /// </summary>
        internal void RefreshList()
        {
            if (this.activity.provinceNames.Count <= 0)
            {
                emptyLabel.Text = CatastoUtils.TranslateString(LanguageKeys.GoToNearestPFAllUF);
                emptyLabel.Visibility = ViewStates.Visible;
                ((View)listView).Visibility = ViewStates.Gone;
            }
            else
            {
                if (this.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
                {
                    emptyLabel.Visibility = ViewStates.Gone;
                    // The distance adapter is created once and reused; later calls only notify it,
                    // because it reads the activity's pfItems list in place.
                    if (pfAroundMeAdapter == null)
                    {
                        pfAroundMeAdapter = new PFAroundMeAdapter(this.activity, this, this.activity.pfItems, listView);
                        this.listView.Adapter = pfAroundMeAdapter;
                    }
                    else
                    {
                        pfAroundMeAdapter.NotifyDataSetChanged();
                        // Re-attaches the adapter if the list view was switched to the cursor
                        // adapter by an earlier call in the other mode.
                        if (this.listView.Adapter != pfAroundMeAdapter)
                            this.listView.Adapter = pfAroundMeAdapter;
                    }
                }
                else
                {
                    emptyLabel.Visibility = ViewStates.Gone;
                    this.listView.Visibility = ViewStates.Visible;
                    // A new cursor adapter is built on every call in this mode, so it always wraps
                    // the activity's current pfCursor.
                    pfCursorAdapter = new PFCursorAdapter(this.activity, this, this.activity.pfCursor);
                    this.listView.Adapter = pfCursorAdapter;
                    if (pfCursorAdapter.Count > 0)
                    {
                        emptyLabel.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        emptyLabel.Text = CatastoUtils.TranslateString(LanguageKeys.EmptyListPFFiduciali);
                        emptyLabel.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        private void lvPF_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // When the province combo is on its first entry the tap opens the action popup; on any
            // other entry it opens the detail at once, from the list item or the cursor row
            // depending on the mode.
            if (activity.provincePanel.ComboComponent.SelectedItemPosition == 0)
                showPopupPF(e.View, e.Position);
            else
            {
                if (this.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
                {
                    TPFData pf = this.pfAroundMeAdapter.GetItem(e.Position) as TPFData;
                    this.activity.OpenDetailFromItem(pf);
                }
                else
                {
                    ICursor c = (ICursor)pfCursorAdapter.GetItem(e.Position);
                    this.activity.OpenDetailFromCursor(c);
                }
            }
        }

        /// <summary>
        /// Tells the adapter of the current mode to redraw. In the cursor branch there is no null
        /// check, so RefreshList must already have run in that mode.
        /// </summary>
        internal void NotifyAdapterChanged()
        {
            if (this.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
            {
                if (pfAroundMeAdapter != null)
                {
                    this.pfAroundMeAdapter.NotifyDataSetChanged();
                }
            }
            else
            {
                this.pfCursorAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Computes the initial great-circle bearing from the first point to the second with atan2,
        /// so the result is in radians between -π and π. Math.Sin and Math.Cos treat every argument
        /// as radians.
        /// </summary>
        internal double CalculateBearing(double lat1, double long1, double lat2, double long2)
        {
            double dLon = (long2 - long1);

            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);

            return Math.Atan2(y, x);
        }

        internal void ShowProgress(bool show)
        {
            // While showing, the list is hidden and the wait panel with an indeterminate bar takes
            // its place; hiding reverses this.
            if (show)
            {
                this.listView.Visibility = ViewStates.Gone;
                this.progressPanel.Visibility = ViewStates.Visible;
                this.progressBar.Visibility = ViewStates.Visible;
                this.progressBar.Indeterminate = true;
            }
            else
            {
                this.progressBar.Indeterminate = false;
                this.listView.Visibility = ViewStates.Visible;
                this.progressPanel.Visibility = ViewStates.Gone;
            }
        }

        #region POP UP FIDUCIALE LIST CON DISTANZA
        /// <summary>
        /// Builds a new popup on every call with action ids 1 (go to point) and 2 (delete), which
        /// OnPopUpMenuItemClick switches on.
        /// </summary>
        void showPopupPF(object shownFrom, int selectedIndex)
        {
            pPopUpPF = new MIRITIA.Components.UI.PopupMenu(this.Activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);
            pPopUpPF.AddPopupItem(new MIRITIA.Components.UI.PopupItem(1, CatastoUtils.TranslateString(LanguageKeys.GotoPF), this.Resources.GetDrawable(Resource.Drawable.ic_distance_marker_48)));
            pPopUpPF.AddPopupItem(new MIRITIA.Components.UI.PopupItem(2, CatastoUtils.TranslateString(LanguageKeys.DeletePF), this.Resources.GetDrawable(Resource.Drawable.ic_cancel_48)));
            pPopUpPF.SetOnActionItemClickListener(this);
            pPopUpPF.SetOnDismissListener(this);

            if (this.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
            {
                TPFData pf = this.pfAroundMeAdapter.GetItem(selectedIndex) as TPFData;
                // The popup is shown only when the tapped position yields an item, and the
                // position is kept in Tag so the click handler can find the same item later.
                if (pf != null)
                {
                    pPopUpPF.Tag = selectedIndex;
                    pPopUpPF.Show((View)shownFrom);
                }
            }
            else
            {
                ICursor c = (ICursor)pfCursorAdapter.GetItem(selectedIndex);
                if (c != null)
                {
                    pPopUpPF.Tag = selectedIndex;
                    pPopUpPF.Show((View)shownFrom);
                }
            }
        }

        /// <summary>
        /// Dispatches on the action id set in showPopupPF, reading the row position back from the
        /// popup's Tag.
        /// </summary>
        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            int itemPos;

            switch (actionId)
            {
                case 1:
                    // Opens the detail for the stored row in the same way a direct tap does in
                    // lvPF_ItemClick.
                    itemPos = (int)pPopUpPF.Tag;
                    if (this.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
                    {
                        TPFData pf = this.pfAroundMeAdapter.GetItem(itemPos) as TPFData;
                        this.activity.OpenDetailFromItem(pf);
                    }
                    else
                    {
                        ICursor c = (ICursor)pfCursorAdapter.GetItem(itemPos);
                        this.activity.OpenDetailFromCursor(c);
                    }
                    break;
                case 2: //delete pf
                    // itemPos is captured now and used later inside the dialog callback, which
                    // runs only after the user answers.
                    itemPos = (int)pPopUpPF.Tag;
                    MIRITIA.Messages.MessageWarningYesNo(this.activity, CatastoUtils.TranslateString(LanguageKeys.Err_Error_CAP), CatastoUtils.TranslateString(LanguageKeys.AreYouSureYouWantToDeleteThePF),
                            delegate(MIRITIA.Messages.DialogButton button)
                            {
                                if (button == MIRITIA.Messages.DialogButton.Yes)
                                {
                                    if (this.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
                                    {
                                        // In distance mode the TPFData holds the ID directly; the
                                        // cursor branch first turns the row into a TPFData through
                                        // the activity.
                                        TPFData pf = this.pfAroundMeAdapter.GetItem(itemPos) as TPFData;
                                        this.activity.tafDatabase.DeletePF(pf.ID);
                                        this.pfAroundMeAdapter.ClearSelection();
                                    }
                                    else
                                    {
                                        ICursor c = (ICursor)pfCursorAdapter.GetItem(itemPos);
                                        TPFData pf = this.activity.ReadTpfFromCursor(c);
                                        this.activity.tafDatabase.DeletePF(pf.ID);
                                        this.pfCursorAdapter.NotifyDataSetChanged();
                                    }
                                    // After either delete path the activity reruns the search,
                                    // which rebuilds the data the list shows.
                                    this.activity.RunSearch();
                                }
                            });
                    break;
            }
        }

        /// <summary>
        /// Required by IPopupDismissListener; nothing happens when the popup closes.
        /// </summary>
        public void OnPopupDismiss() { }
        #endregion POP UP FIDUCIALE LIST CON DISTANZA

        /// <summary>
        /// Binds rows from the activity's cursor using the SimpleList layout; rows show name and
        /// description only.
        /// </summary>
        public class PFCursorAdapter : CursorAdapter
        {
            FiduciliListFragment fragment;

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in View.Tag, which holds Java
            /// objects.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                public TextView NameLabel;
                public TextView lbDesc;
                public LinearLayout pnlDist;
                public TextView lbDist;
                public MIRITIA.Components.UI.CompassView Compass;
            }

            public PFCursorAdapter(Context context, FiduciliListFragment fragment, ICursor c)
                : base(context, c)
            {
                this.fragment = fragment;
            }

            /// <summary>
            /// Called only when the list has no view to recycle; the looked-up children are cached
            /// in the tag so BindView avoids repeated FindViewById calls.
            /// </summary>
            public override View NewView(Context context, ICursor cursor, ViewGroup parent)
            {
                View view = LayoutInflater.From(context).Inflate(Resource.Layout.SimpleList, null);
                ViewHolder holder = new ViewHolder();
                holder.NameLabel = view.FindViewById<TextView>(Resource.Id.lbSimpleItemCol1);
                holder.lbDesc = view.FindViewById<TextView>(Resource.Id.lbSimpleItemCol2);
                holder.pnlDist = view.FindViewById<LinearLayout>(Resource.Id.pnlSimpleItemDistance);
                holder.lbDist = view.FindViewById<TextView>(Resource.Id.lbSimpleItemDistance);
                holder.Compass = view.FindViewById<MIRITIA.Components.UI.CompassView>(Resource.Id.compassView);
                view.Tag = holder;
                return view;
            }

            public override void BindView(View view, Context context, ICursor cursor)
            {
                // Column indices are resolved on each bind by name from DBTaf field constants.
                int nCol = cursor.GetColumnIndex(DBTaf.TAF_FIELD_PF);
                int dCol = cursor.GetColumnIndex(DBTaf.TAF_FIELD_DESC_MONOGRAFIA_PLAN);

                ViewHolder holder = (ViewHolder)view.Tag;
                holder.NameLabel.Text = cursor.GetString(nCol);
                holder.lbDesc.Text = cursor.GetString(dCol);
                // The distance panel is always hidden because cursor rows carry no distance data.
                holder.pnlDist.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows the activity's TPFData list with distance and a compass arrow toward each point
        /// when a valid GPS position exists.
        /// </summary>
        public class PFAroundMeAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
        {
            public class ViewHolder : Java.Lang.Object
            {
                public TextView NameLabel;
                public TextView lbDesc;
                public LinearLayout pnlDist;
                public TextView lbDist;
                public MIRITIA.Components.UI.CompassView Compass;
            }

            private FiducialiActivity activity;
            private FiduciliListFragment fragment;

            /// <summary>
            /// The same list instance as the activity's pfItems, so adding or removing items there
            /// is visible to Count; if the activity assigns a new list, this reference still points
            /// to the old one.
            /// </summary>
            private List<TPFData> objects;

            public PFAroundMeAdapter(FiducialiActivity activity, FiduciliListFragment fragment,
                                List<TPFData> objects, ListView listView)
                : base(activity, activity, listView, objects, 5, 2)
            {
                this.activity = activity;
                this.objects = objects;
                this.fragment = fragment;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View v = base.GetView(position, convertView, parent);
                ViewHolder holder = null;
                // With no recycled view a new ListPF_Dist row and holder are created; otherwise
                // the holder stored in the recycled view's tag is reused.
                if (convertView == null)
                {
                    v = this.activity.LayoutInflater.Inflate(Resource.Layout.ListPF_Dist, null);

                    holder = new ViewHolder();

                    holder.NameLabel = v.FindViewById<TextView>(Resource.Id.lbListPF_DistCol1);
                    holder.lbDesc = v.FindViewById<TextView>(Resource.Id.lbListPF_DistCol2);
                    holder.pnlDist = v.FindViewById<LinearLayout>(Resource.Id.pnlListPF_DistDistance);
                    holder.lbDist = v.FindViewById<TextView>(Resource.Id.lbListPF_DistDistance);
                    holder.Compass = v.FindViewById<MIRITIA.Components.UI.CompassView>(Resource.Id.compassView);

                    v.Tag = holder;
                }
                else
                {
                    v = convertView;
                    holder = (ViewHolder)v.Tag;
                }

                TPFData pf = this.GetItem(position) as TPFData;
                if (pf != null)
                {
                    holder.NameLabel.Text = pf.Nome;
                    holder.lbDesc.Text = pf.Desc;
                    // if local GPS Fix
                    if (fragment.activity.gpsReceiver != null && fragment.activity.searchType == TypeSearchPF.FIDUCIALE_DISTANCE)
                    {
                        // The distance panel is shown whenever a GPS receiver exists in this mode,
                        // even before a fix, so the row can show a placeholder.
                        holder.pnlDist.Visibility = ViewStates.Visible;
                        if (!fragment.activity.trackState.HasValidPosition)
                        {
                            // Without a valid position the distance reads "---" and the compass is
                            // hidden.
                            holder.lbDist.Text = "---";
                            holder.Compass.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            // The bearing runs from the point to the current position. Subtracting
                            // π reverses it to face from the position toward the point, and
                            // subtracting that from the device azimuth gives the arrow angle
                            // relative to the current heading, converted to degrees for the
                            // compass.
                            double currentAzimuth = fragment.CalculateBearing(pf.GPSPosition.Latitude, pf.GPSPosition.Longitude, fragment.activity.trackState.Position.Latitude, fragment.activity.trackState.Position.Longitude);
                            currentAzimuth = Maths.RadiansToDegrees(fragment.activity.trackState.Azimuth - currentAzimuth - Math.PI);

                            // Formats the stored distance in the unit chosen in the main
                            // document's settings.
                            holder.lbDist.Text = Maths.GetDistance(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, pf.DistanceFromCurrPos);
                            holder.Compass.Visibility = ViewStates.Visible;
                            holder.Compass.Direction = (float)currentAzimuth;
                            // InPlace is set when the absolute distance is under 10; for example
                            // 7.5 gives true and -12 gives false.
                            holder.Compass.InPlace = Math.Abs(pf.DistanceFromCurrPos) < 10;
                            // PostInvalidate queues a redraw so the compass shows the new
                            // direction and state.
                            holder.Compass.PostInvalidate();
                        }
                    }
                    else
                    {
                        holder.pnlDist.Visibility = ViewStates.Gone;
                    }
                }

                return v;
            }

            public override int Count
            {
                // Counts the shared list directly, so the row count follows the activity's current
                // items.
                get { return objects.Count; }
            }
        }
    }
}
