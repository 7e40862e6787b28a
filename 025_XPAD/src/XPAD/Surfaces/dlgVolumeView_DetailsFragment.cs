/*
 * Displays the host dlgVolumeView's ReportItems as a list. OnCreateView inflates the list layout,
 * finds the parent activity if the constructor did not supply one, and binds a VolumeItemAdapter
 * to the activity's list. The adapter keeps a reference to that list rather than a copy, so the
 * rows it shows are the activity's current items. For each row the adapter sets the title and its
 * text style, sets the subtitle and its gravity, and hides the loading image.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using Surveying;

using Fragment = Android.Support.V4.App.Fragment;

namespace XPAD.Surfaces
{
    /// <summary>
    /// Shows the parent activity's report rows as a list. parentActivity is set by the
    /// constructor that takes the activity, or from the host activity when the view is created.
    /// </summary>
    public class dlgVolumeView_DetailsFragment : Fragment
    {
        dlgVolumeView parentActivity;
        public View view;
        ListView lv;
        internal VolumeItemAdapter adapter;
        public dlgVolumeView_DetailsFragment() { }
        public dlgVolumeView_DetailsFragment(dlgVolumeView activity)
        {
            this.parentActivity = activity;
        }
        public override void OnPause()
        {
            base.OnPause();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.DataResultList, container, false);

            lv = view.FindViewById<ListView>(Resource.Id.listView1);

            // The empty constructor leaves parentActivity null, so it falls back to the host
            // activity. If the host is not a dlgVolumeView, the cast yields null and reading
            // ReportItems on the next line throws.
            if (parentActivity == null)
                parentActivity = Activity as dlgVolumeView;
            adapter = new VolumeItemAdapter(parentActivity, parentActivity, parentActivity.ReportItems);

            lv.Adapter = adapter;
            return view;
        }
        internal class VolumeItemAdapter : BaseAdapter<VolumeItem>
        {

            private List<VolumeItem> items;

            private Activity context;

            public VolumeItemAdapter(Activity context, Context codeContext, List<VolumeItem> items)
            {
                this.context = context;
                this.items = items;
            }
            /// <summary>
            /// Row ids are just positions, so an item's id changes when rows are inserted or
            /// removed before it.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }
            public override VolumeItem this[int position]
            {
                get { return items[position]; }
            }
            public override int Count
            {
                get { return items.Count; }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled row still shows the text, style and gravity of its previous item.
                // That is why every property below is set on each call, not only when a new row is
                // inflated.
                View view = convertView; // re-use an existing view, if one is available
                if (view == null) // otherwise create a new one
                    view = context.LayoutInflater.Inflate(Resource.Layout.DataResultListItem, parent, false);

                VolumeItem item = items[position];
                // Find references to each subview in the list item's view
                var txtName = (TextView)view.FindViewById(Resource.Id.txtName);
                var txtField = (TextView)view.FindViewById(Resource.Id.txtField);
                var img = (ImageView)view.FindViewById(Resource.Id.loadingImage);

                txtName.Text = item.Title;
                if (item.IsHighlighted)
                    txtName.SetTextAppearance(context, Resource.Style.TextAppearance_AppCompat_Medium);
                else
                    txtName.SetTextAppearance(context, Resource.Style.TextAppearance_AppCompat_Caption_Inverse);
                if (item.IsRightAligned)
                    txtField.Gravity = Android.Views.GravityFlags.Left;
                else
                    txtField.Gravity = Android.Views.GravityFlags.Right;
                txtField.Text = item.Subtitle;
                // The loading image is hidden on every row, including recycled rows that may have
                // shown it before.
                img.Visibility = ViewStates.Gone;
                
                return view;
            }
        }
    }
}
