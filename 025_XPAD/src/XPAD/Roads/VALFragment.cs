/*
 * Lists the axis's vertical alignment elements and zooms the shared drawing to a tapped element.
 * It follows the horizontal list page but uses an ElementAdapter over m_Axis.VerticalAlignment,
 * where checked state serves as selection: SetItemChecked marks a row and FindFirstChecked reads
 * it back. OnCreateView wires the list, then runs UpdateVisibility and an initial ZoomAll.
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
    public class VALFragment : Fragment
    {
        public View view;
        internal AxisActivity ParentActivity;
        private Bundle bundle;
        internal TextView titleText;
        internal ListView alignmentList;
        internal ElementAdapter alignmentAdapter;

        public VALFragment() { }

        public VALFragment(AxisActivity activity)
        {
            ParentActivity = activity;
            bundle = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Recovered from the host when the parameterless constructor ran; every later line in
            // this method needs it.
            if (ParentActivity == null)
                ParentActivity = Activity as AxisActivity;
            view = inflater.Inflate(Resource.Layout.fragment_axis_val, container, false);
            alignmentList = (ListView)view.FindViewById(Resource.Id.listViewAxisVal);
            // The adapter takes the vertical alignment collection; ZoomToSelected casts its Items
            // entries to TVALElement.
            alignmentAdapter = new ElementAdapter(ParentActivity, ParentActivity, Resource.Layout.RoadManagerAxis_Page2Row, ParentActivity.m_Axis.VerticalAlignment);
            alignmentList.Adapter = alignmentAdapter;
            alignmentList.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(onListItemClick);

            titleText = (TextView)view.FindViewById(Resource.Id.lblAlignmentVAL);
            titleText.Text = ParentActivity.strList[17];

            // Runs after titleText is assigned, since it sets that view's Visibility.
            UpdateVisibility();

            alignmentAdapter.SetItemChecked(0, false);
            ParentActivity.Drawing.ZoomAll(false);

            return view;
        }

        /// <summary>
        /// Title and list follow one rule: they are shown only when VerticalAlignment holds at
        /// least one element.
        /// </summary>
        internal void UpdateVisibility()
        {
            if (ParentActivity.m_Axis.VerticalAlignment.Count > 0)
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
            // The tapped row is checked before zooming so that FindFirstChecked can find it.
            alignmentAdapter.SetItemChecked(e.Position, true);
            ZoomToSelected();
        }

        internal void ZoomToSelected()
        {
            // A non-negative position means a row is checked; otherwise the whole drawing is
            // shown.
            if (alignmentAdapter.FindFirstChecked() >= 0)
            {
                alignmentAdapter.SetItemChecked(alignmentAdapter.FindFirstChecked(), false);
                // The element's bounding box corners become the window passed to ZoomWindow.
                TVALElement item = (TVALElement)alignmentAdapter.Items[alignmentAdapter.FindFirstChecked()];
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
