/*
 * Shows and edits the ordered list of topo points that the host dlgNewSurface activity holds in
 * SelectedPoints, above a name field. The fragment and its nested adapter share that list, so
 * removals, swaps and additions made here change the activity's data directly before the adapter
 * redraws it. Row taps toggle a single selection and adjust the activity's bottom bar, and toolbar
 * buttons are routed through DispatchToolbarAction to the activity. OnCreateView must run before
 * any other member, because it creates the adapter that the other methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIRITIA.Components.UI;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using XPAD.Survey;

namespace XPAD.Surfaces
{
    /// <summary>
    /// Fragment for the point list page of the new surface dialog; every method except the
    /// constructors relies on baseActivity and listAdapter being set by OnCreateView.
    /// </summary>
    public class dlgNewSurface_ListFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root view inflated in OnCreateView, kept public so the host can reach it.
        /// </summary>
        public Android.Views.View view;
        /// <summary>
        /// Host activity that owns SelectedPoints, the bottom bar and the navigation actions this
        /// fragment calls.
        /// </summary>
        private dlgNewSurface baseActivity;
        private PanelLabelInput panelName;
        private ListView listView;
        private PointListAdapter listAdapter;

        /// <summary>
        /// The parameterless constructor leaves baseActivity null. OnCreateView then takes it from
        /// the host activity.
        /// </summary>
        public dlgNewSurface_ListFragment() : base() { }
        /// <summary>
        /// Stores the host directly, so OnCreateView does not need to look it up.
        /// </summary>
        public dlgNewSurface_ListFragment(dlgNewSurface activity) : base()
        {
            baseActivity = activity;
        }
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Resolves the host if the parameterless constructor was used, inflates the layout,
        /// captions the name panel and binds an adapter over baseActivity.SelectedPoints with swipe
        /// delete and item click handlers.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            if (baseActivity == null)
                baseActivity = Activity as dlgNewSurface;
            view = inflater.Inflate(Resource.Layout.frag_surface_new_list, container, false);
            panelName = view.FindViewById<PanelLabelInput>(Resource.Id.panelNewSurface_Name);
            // The caption text comes from the host's label table, indexed by the
            // DialogCaption.NameString value.
            panelName.Caption = baseActivity.Labels[(int)DialogCaption.NameString];
            listView = (ListView)view.FindViewById(Resource.Id.list);
            listView.FastScrollEnabled = true;

            // The adapter wraps the same SelectedPoints list instance, so changes made through
            // baseActivity.SelectedPoints appear after the adapter is notified.
            listAdapter = new PointListAdapter(baseActivity, this, baseActivity, listView, baseActivity.SelectedPoints, Resource.Layout.itemlist_surface_sum);
            listAdapter.DeleteWithSwipe = true; //Si es elimina o no el punt amb swipe.
            listAdapter.MultiDelete = true;
            listAdapter.OnDeleteButtonClick += HandleDeleteClick;
            listAdapter.OnItemClick += new AdvanceListViewAdapter.EventHandler_ItemClick(this.itemClick);
            listView.Adapter = listAdapter;

            return view;
        }

        /// <summary>
        /// Has the same effect as ResetSelection: both only clear the adapter's selection.
        /// </summary>
        internal void ClearPointSelection()
        {
            listAdapter.ClearSelection();
        }
        #region eventos
        /// <summary>
        /// Tapping the row that is already selected clears the selection and hides the bottom bar
        /// spacer and both arrow buttons. Tapping any other row clears the selection first, so at
        /// most the tapped row is selected afterwards.
        /// </summary>
        private void itemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (listAdapter.SelectedItemIndex == e.Position)
            {
                listAdapter.ClearSelection();

                baseActivity.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
                baseActivity.BottomBar.SetButtonVisibility((int)XDoButtons.LeftArrow, ViewStates.Gone);
                baseActivity.BottomBar.SetButtonVisibility((int)XDoButtons.RightArrow, ViewStates.Gone);

            }
            else
            {
                listAdapter.ClearSelection();

                listAdapter.SetSelectedItem(e.Position, false);

                // The spacer is shown only when the adapter reports more than one selected item;
                // otherwise the bar is left as it was.
                if (listAdapter.SelectedItemsCount > 1)
                {
                    baseActivity.BottomBar.SetSpaceVisibility(ViewStates.Visible);
                    baseActivity.BottomBar.SetButtonVisibility((int)XDoButtons.LeftArrow, ViewStates.Gone);
                    baseActivity.BottomBar.SetButtonVisibility((int)XDoButtons.RightArrow, ViewStates.Gone);
                }
            }
        }

        /// <summary>
        /// Finds the list position of the row whose delete button was pressed and removes that
        /// point from the shared list. Position 0 is never removed, and a position past the end of
        /// the list is ignored.
        /// </summary>
        internal void HandleDeleteClick(Object sender, EventArgs e)
        {
            // Takes the button's parent as the row view whose position is looked up.
            var row = ((Button)sender).Parent as View;
            int position = listView.GetPositionForView(row);
            if (position >= 1)
            {
                if (position < baseActivity.SelectedPoints.Count)
                {
                    baseActivity.SelectedPoints.RemoveAt(position);
                }
            }
            // The selection is cleared whether or not a point was removed.
            listAdapter.ClearSelection();
        }

        /// <summary>
        /// Swaps the selected point with its neighbour and moves the selection with it. Index 0
        /// never takes part in a swap: up needs index &gt; 1, and down needs index &gt;= 1 and
        /// index &lt; Count - 1. For example, with five points and index 3, up swaps 3 and 2, down
        /// swaps 3 and 4, and down from index 4 does nothing.
        /// </summary>
        internal void MoveSelectedItem(bool up)
        {
            var index = listAdapter.SelectedItemIndex;

            if (up)
            {
                if (index > 1)
                {
                    // The element is held in a temporary variable during the swap and cast back to
                    // TTopoPoint when it is written.
                    var temp = (Object)(baseActivity.SelectedPoints)[index];
                    baseActivity.SelectedPoints[index] = baseActivity.SelectedPoints[index - 1];
                    baseActivity.SelectedPoints[index - 1] = (TTopoPoint)temp;

                    listAdapter.ClearSelection();
                    listAdapter.SetSelectedItem(index - 1, true);
                }
            }
            else
            {
                if (index >= 1 && index < baseActivity.SelectedPoints.Count - 1)
                {
                    var temp = (Object)(baseActivity.SelectedPoints)[index];
                    baseActivity.SelectedPoints[index] = baseActivity.SelectedPoints[index + 1];
                    baseActivity.SelectedPoints[index + 1] = (TTopoPoint)temp;

                    listAdapter.ClearSelection();
                    listAdapter.SetSelectedItem(index + 1, true);
                }
            }
        }

        /// <summary>
        /// Maps a bottom bar button index to an action on the host. Branton gathers points and
        /// redraws the list, the arrows open the survey data or CAD activity, Refresh clears the
        /// host's selection, and any other index is ignored.
        /// </summary>
        internal void DispatchToolbarAction(int buttonIndex)
        {
            if (buttonIndex == (int)XDoButtons.Branton)
            {
                baseActivity.CollectTopoPoints();
                listAdapter.NotifyDataSetChanged();
                return;
            }
            if (buttonIndex == (int)XDoButtons.LeftArrow)
            {
                baseActivity.StartSurveyDataActivity();
                return;
            }

            if (buttonIndex == (int)XDoButtons.RightArrow)
            {
                baseActivity.StartCadActivity();
                return;
            }
            if (buttonIndex == (int)XDoButtons.Refresh)
            {
                baseActivity.ClearSelection();
            }
        }

        internal void ResetSelection()
        {
            listAdapter.ClearSelection();
        }
        #endregion

        #region Adapter List

        /// <summary>
        /// List adapter over the shared TTopoPoint list that builds rows from rowLayoutResID,
        /// caches their child views in a ViewHolder2 and picks an icon by point type.
        /// </summary>
        private class PointListAdapter : AdvanceListViewAdapter
        {

            /// <summary>
            /// Derives from Java.Lang.Object so that it can be stored in a view's Tag and fetched
            /// again when a row is recycled.
            /// </summary>
            public class ViewHolder2 : Java.Lang.Object
            {
                public ImageView pointIcon;
                public TextView nameText;
                public TextView codeText;
                public CheckBox selectBox;
                public LinearLayout deleteContainer;
                public TextView detailText;
                public CompassView compassView;
                public Button deleteButton;
                
            }
            private int rowLayoutResID;
            private dlgNewSurface baseActivity;
            private ListView lv;
            private dlgNewSurface_ListFragment fragment;
            /// <summary>
            /// The same list passed to the base adapter, used here to read the point for each
            /// position.
            /// </summary>
            private List<TTopoPoint> ObjectList;

            public PointListAdapter(dlgNewSurface activity, dlgNewSurface_ListFragment _fragment, Context context, ListView _listView, List<TTopoPoint> _ObjectList, int _rowLayoutResID)
                : base(activity, context, _listView, _ObjectList, _rowLayoutResID, Resource.Drawable.divider)
            {
                baseActivity = activity;
                lv = _listView;
                fragment = _fragment;
                rowLayoutResID = _rowLayoutResID;
                ObjectList = _ObjectList;
            }

            /// <summary>
            /// Inflates a new row with a holder when there is no view to recycle, and otherwise
            /// reuses convertView and its stored holder. It then fills the name, code and icon for
            /// the point at position.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // This call runs the base adapter's own row logic, but row is reassigned in both
                // branches below.
                View row = base.GetView(position, convertView, parent);
                ViewHolder2 viewHolder = null;
                if(convertView==null)
                {
                    row = ((Android.App.Activity)baseActivity).LayoutInflater.Inflate(rowLayoutResID, null);
                    viewHolder = new ViewHolder2();
                    viewHolder.pointIcon = row.FindViewById<ImageView>(Resource.Id.icon);
                    viewHolder.nameText = row.FindViewById<TextView>(Resource.Id.itemlist_surv_method_text);
                    viewHolder.codeText = row.FindViewById<TextView>(Resource.Id.itemlist_surv_method_function);
                    viewHolder.selectBox = row.FindViewById<CheckBox>(Resource.Id.itemlist_surv_method_checkbox);
                    viewHolder.deleteContainer = row.FindViewById<LinearLayout>(Resource.Id.swipe_buttons);
                    viewHolder.detailText = row.FindViewById<TextView>(Resource.Id.txtAngle);
                    viewHolder.compassView = row.FindViewById<CompassView>(Resource.Id.compassView);
                    viewHolder.deleteButton = row.FindViewById<Button>(Resource.Id.swipe_delete);
                    // The delete handler is attached only when a row is first inflated, so a
                    // recycled row keeps its single subscription.
                    viewHolder.deleteButton.Click += new EventHandler(fragment.HandleDeleteClick);
                    row.Tag = viewHolder;
                }
                else
                {
                    row = convertView;
                    viewHolder = (ViewHolder2)row.Tag;
                }

                if (row != null)
                { 
                    TTopoPoint topoPoint = ObjectList[position];
                    viewHolder.nameText.Text = topoPoint.PointName;
              
                    viewHolder.codeText.Text = topoPoint.PointCode;
                    // This image view is looked up on every bind and is only used for Scan points.
                    ImageView nroPoint = (ImageView)row.FindViewById(Resource.Id.itemlist_surv_method_numPoint);
                    // Any point type not listed here leaves pointIcon with whatever image the
                    // recycled row last had.
                    switch (topoPoint.PointType)
                    {
                        case TPointType.Station:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_blue);
                            break;
                        case TPointType.BackSight:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_purple);
                            break;
                        case TPointType.NormalPoint:
                            if (topoPoint.ExternalReferencePoint)
                            {
                                viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_reference);
                            }
                            else
                            {
                                viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_white);
                            }
                            break;
                        case TPointType.HorizontalPoint:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_yellow);
                            break;
                        case TPointType.Target:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_green);
                            break;
                        case TPointType.Photo:
                            if (topoPoint.ReflectorLess)
                            {
                                viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_reflectorless_photo);
                            }
                            else
                            {
                                viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_photo);
                            }
                            break;
                        // Scan points set the image on the number view instead of pointIcon.
                        case TPointType.Scan:
                            nroPoint.SetImageResource(Resource.Mipmap.xcss_survey_point_scan);
                            break;
                        case TPointType.Cyclone:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_cyclone);
                            break;
                        case TPointType.Disto:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_disto);
                            break;
                        case TPointType.Video:
                            viewHolder.pointIcon.SetImageResource(Resource.Mipmap.xcss_survey_point_video);
                            break;
                    }

                    // Each bind starts with the swipe delete buttons hidden.
                    viewHolder.deleteContainer.Visibility = ViewStates.Invisible;
               }
                return row;
            }

        }
        #endregion

        /// <summary>
        /// Moves the project's temporary points into SelectedPoints and skips any point already in
        /// that list. The loop runs from the end, so new points are appended in reverse order: temp
        /// [A, B, C] with selected [A] gives [A, C, B]. The temporary list is then emptied, and
        /// nothing happens when it is null.
        /// </summary>
        public void AddTempPoints()
        {
            if (baseActivity.Project.SurveyData.TempPointsList != null)
            {
                for (int i = baseActivity.Project.SurveyData.TempPointsList.Count - 1; i >= 0; i--)
                {
                    TTopoPoint OneTopoPoint = baseActivity.Project.SurveyData.TempPointsList[i];
                    if (baseActivity.SelectedPoints.IndexOf(OneTopoPoint) < 0)
                    {
                        baseActivity.SelectedPoints.Add(OneTopoPoint);
                    }
                }
                listAdapter.NotifyDataSetChanged();
                baseActivity.Project.SurveyData.TempPointsList.Clear();
            }
        }
    }
}
