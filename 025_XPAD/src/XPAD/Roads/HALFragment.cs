/*
 * Shows the axis's horizontal alignment elements in a list and zooms the shared drawing to the
 * element the user taps. OnCreateView binds a HorizontalAlignmentAdapter to
 * ParentActivity.m_Axis.HorizontalAlignment, and UpdateVisibility counts that same collection. A
 * tap marks the row through the adapter, then ZoomToSelected turns the first selected position
 * into a bounding-box zoom, or falls back to ZoomAll when no position of zero or more is reported.
 */
using System;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Collaborative;
using Surveying;

namespace XPAD.Roads
{
    public class HALFragment : Fragment
    {
        private const short NEW_HAL_ELEMENT = 0;
        private const short IN_MODIFICATION = 1;

        public View view;
        internal AxisActivity ParentActivity;
        private Bundle bundle;
        internal ListView alignmentList;
        internal TextView titleText;
        internal HorizontalAlignmentAdapter alignmentAdapter;
        internal MIRITIA.Components.UI.PopupMenu popupMenu;

        public HALFragment() { }

        public HALFragment(AxisActivity activity)
        {
            ParentActivity = activity;
            bundle = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Recovered from the host when the parameterless constructor ran; the rest of this
            // method dereferences it.
            if (ParentActivity == null)
                ParentActivity = Activity as AxisActivity;
            view = inflater.Inflate(Resource.Layout.fragment_axis_hal, container, false);
            alignmentList = (ListView)view.FindViewById(Resource.Id.listViewAxisHal);
            // The adapter is built over the horizontal alignment of m_Axis; ZoomToSelected later
            // casts its Polylines entries to THALElement.
            alignmentAdapter = new HorizontalAlignmentAdapter(ParentActivity, ParentActivity, Resource.Layout.RoadManagerAxis_Page2Row, ParentActivity.m_Axis.HorizontalAlignment);
            alignmentList.Adapter = alignmentAdapter;
            alignmentList.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(onListItemClick);

            titleText = (TextView)view.FindViewById(Resource.Id.lblAlignmentHAL);
            titleText.Text = ParentActivity.strList[15];
            // Must come after titleText is assigned, because UpdateVisibility sets its Visibility.
            UpdateVisibility();

            alignmentAdapter.SetItemSelected(0, false);
            ParentActivity.Drawing.ZoomAll(false);

            return view;
        }

        /// <summary>
        /// Hides the title and list together when the alignment has no elements; it is internal so
        /// other classes in the assembly can rerun it.
        /// </summary>
        internal void UpdateVisibility()
        {
            if (ParentActivity.m_Axis.HorizontalAlignment.Count > 0)
            {
                titleText.Visibility = ViewStates.Visible;
                alignmentList.Visibility = ViewStates.Visible;
            }
            else
            {
                titleText.Visibility = ViewStates.Gone;
                alignmentList.Visibility = ViewStates.Gone;
            }
        }

        private void onListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            alignmentAdapter.SetItemSelected(e.Position, true);
            ZoomToSelected();
        }

        internal void ZoomToSelected()
        {
            // The first selected position is compared against zero; a negative result skips to
            // ZoomAll.
            if (alignmentAdapter.GetFirstSelectedPosition() >= NEW_HAL_ELEMENT)
            {
                alignmentAdapter.SetItemSelected(alignmentAdapter.GetFirstSelectedPosition(), false);
                // The element at the position the adapter reports now supplies its bounding box,
                // whose corners X1,Y1 and X2,Y2 become the zoom window.
                THALElement item = (THALElement)alignmentAdapter.Polylines[alignmentAdapter.GetFirstSelectedPosition()];
                MIRITIA.Core.RectangleD rectangleD = item.BoundingBox();
                ParentActivity.Drawing.ZoomWindow(rectangleD.X1, rectangleD.Y1, rectangleD.X2, rectangleD.Y2);
            }
            else
            {
                ParentActivity.Drawing.ZoomAll(false);
            }
        }
    }
}
