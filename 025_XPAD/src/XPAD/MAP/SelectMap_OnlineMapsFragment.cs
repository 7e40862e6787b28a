/*
 * Shows the online map sources from OsmMapViewer.GetMapsOnline in a list inside the dlgSelectMap
 * dialog and lets the user pick one. OnCreateView inflates the layout, binds a MapSourceAdapter to
 * the same list the fragment holds, and scrolls to the dialog's current source. A row click writes
 * the chosen source back to the dialog and turns online maps on. The adapter reads the dialog's
 * CurrentMapSource on every redraw to mark the selected row, so the dialog is the shared state
 * between fragment and adapter.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Graphics.Drawables;

namespace XPAD.MAP
{
    public class SelectMap_OnlineMapsFragment: Fragment
    {
		public View view;

        internal dlgSelectMap parentDialog;
        List<TOsmMapSourceProvider> Dataset = null;
        ListView xListView;
        MapSourceAdapter xAdapter;

		/// <summary>
		/// Parameterless constructor, which Android uses when it recreates a fragment; parentDialog
		/// and Dataset stay null until OnCreateView fills them.
		/// </summary>
		public SelectMap_OnlineMapsFragment()
		{ }
		public SelectMap_OnlineMapsFragment(dlgSelectMap activity)
        {
            this.parentDialog = activity;
            Dataset =  OsmMapViewer.GetMapsOnline();
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			// Covers the recreated case: the host activity is taken as the dialog, and a
			// non-dialog host leaves parentDialog null.
			if (parentDialog == null)
				parentDialog = Activity as dlgSelectMap;
			if (Dataset == null)
				Dataset = OsmMapViewer.GetMapsOnline();
			view = inflater.Inflate(Resource.Layout.XPAD_MAP_SelectMap_Layout, container, false);

            xListView = view.FindViewById<ListView>(Resource.Id.listView1);

            // The adapter gets the same list instance, so positions from ItemClick index the same
            // items it draws.
            xAdapter = new MapSourceAdapter(parentDialog, view.Context, Dataset);
            xListView.Adapter = xAdapter;
            xListView.FastScrollEnabled = true;

            xListView.ItemClick += XListView_ItemClick;

			int index = Dataset.IndexOf(parentDialog.CurrentMapSource);
			// Scrolls only for a positive index, so a source not in the list (-1) and the first
			// row (0) leave the list at the top.
			if (index > 0)
			{
				Utils.EnsureVisible(xListView, index);
			}

			return view;
        }
        private void XListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var selectedItem = Dataset[e.Position];
            // Clicking the row that is already current does nothing, which avoids a needless
            // redraw.
            if (selectedItem != parentDialog.CurrentMapSource)
            {
                parentDialog.OnlineMapsEnabled = true;
                parentDialog.CurrentMapSource = Dataset[e.Position];
                // Redraw is needed because GetView reads CurrentMapSource to choose the check icon
                // and background; without it the old row stays highlighted.
                xAdapter.NotifyDataSetChanged();
            }
        }

		#region "ListView Adapter"
		private class MapSourceAdapter : BaseAdapter<TOsmMapSourceProvider>
        {
            dlgSelectMap activity;
            List<TOsmMapSourceProvider> Dataset;
            Android.Util.SparseBooleanArray selectedItems;

            public MapSourceAdapter(dlgSelectMap activity, Context context, List<TOsmMapSourceProvider> dataset)
            {
                this.activity = activity;
                Dataset = dataset;
                selectedItems = new Android.Util.SparseBooleanArray();
            }

            public override long GetItemId(int position)
            {
                // The position doubles as the row id.
                return position;
            }

            public override TOsmMapSourceProvider this[int position]
            {
                get
                {
                    return Dataset[position];
                }
            }

            public override int Count
            {
                get
                {
                    return Dataset.Count;
                }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row;
                ViewHolder2 holder = null;

                // Rows are recycled: a new row is inflated with its child views cached in a holder
                // stored in Tag, and a reused row gets its holder back from Tag.
                if (convertView == null)
                {
                    row = ((Android.App.Activity)activity).LayoutInflater.Inflate(Resource.Layout.XPAD_MAP_SelectMap_Row, parent, false) as LinearLayout;

                    holder = new ViewHolder2();

                    holder.selectionIcon = row.FindViewById<ImageView>(Resource.Id.itemImage);
                    holder.statusIcon = row.FindViewById<ImageView>(Resource.Id.itemSelected);
                    holder.titleText = row.FindViewById<TextView>(Resource.Id.itemTitle);

                    row.Tag = holder;
                }
                else
                {
                    row = convertView;
                    holder = (ViewHolder2)row.Tag;
                }

                TOsmMapSourceProvider item = Dataset[position];
                if (holder != null)
                {
                    holder.statusIcon.SetImageResource(Android.Resource.Color.Transparent);

                    // Both branches set icon and background, so a recycled row never keeps the
                    // highlight of the item it showed before.
                    if (activity.CurrentMapSource == item)
                    {
                        holder.selectionIcon.SetImageResource(Resource.Drawable.PNG_SmallChecked);
						row.SetBackgroundResource(Resource.Drawable.XPAD_SelectRow);
					}
                    else
                    {
                        holder.selectionIcon.SetImageResource(Resource.Color.transparent);
                        row.SetBackgroundResource(Resource.Drawable.XPAD_UnselectRow);
                    }

                    holder.titleText.Text = OsmMapViewer.OsmMapSourceProviderToString(item);
                }

                return row;
            }

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in the Java-side View.Tag.
            /// </summary>
            public class ViewHolder2 : Java.Lang.Object
            {
                public ImageView selectionIcon;
                public ImageView statusIcon;
                public TextView titleText;
            }

            public delegate void MapEventHandler(object sender, EventArgs e);
            public delegate void MapRefreshHandler(object sender, EventArgs e);
		}
		#endregion
	}
}
