/*
 * Binds a list of polyline references to rows, each showing a favourite icon and the label of the
 * axis the reference points to. Selection is single. SetItemSelected keeps one entry in a
 * SparseBooleanArray and redraws. GetView paints that row with the highlight background, and
 * FirstSelectedPosition reads the entry back.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using XPAD;
using XPAD.Roads;



namespace Surveying
{
	internal class PolylineAdapter : BaseAdapter<TPolylineReference>
	{
		private AxisActivity activity;
		private int layoutResourceId;
		private List<TPolylineReference> items;
		/// <summary>
		/// Maps position to a selected flag; after each SetItemSelected call it holds exactly one
		/// key.
		/// </summary>
		private SparseBooleanArray selectedItems;
		
		public PolylineAdapter(AxisActivity activity, Context context, int layoutResourceId, List<TPolylineReference> items)
		{
			this.activity = activity;
			this.layoutResourceId = layoutResourceId;
			this.items = items;
			this.selectedItems =  new SparseBooleanArray();
		}

		/// <summary>
		/// Ids are just positions, so they change whenever items are inserted or removed.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override TPolylineReference this[int position]
		{
			get
			{
				return this.items[position];
			}
		}

		public override int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view;
			// A recycled row is reused only when its Tag is null; rows from this adapter always
			// qualify, because Tag is cleared below.
			if (convertView == null || convertView.Tag != null)
			{
                view = this.activity.LayoutInflater.Inflate(this.layoutResourceId, parent, false) as LinearLayout;
			}
			else
			{
				view = convertView;
			}
			view.Tag = null;
			// The axis is found through the activity's current axis at this position, not through
			// items; a null result leaves the label empty.
			TAxis axis = this.activity.m_doc.Axes.FindAxis(this.activity.m_Axis.PolylinesReference[position].IDPolyline);
			ImageView imageViewFavoritex = view.FindViewById<ImageView>(Resource.Id.imageview_favorite);
			TextView textViewLocationx = view.FindViewById<TextView>(Resource.Id.text_location);
			imageViewFavoritex.SetImageResource(Resource.Drawable.lsed_ic_favorite);
			textViewLocationx.Text = "";
			if (axis != null)
			{
				textViewLocationx.Text = axis.Label;
			}
			if (this.selectedItems != null && this.selectedItems.Get(position))
			{
				view.SetBackgroundResource(Resource.Drawable.lsed_list_head);
			}
			else
			{
				view.SetBackgroundResource(Resource.Drawable.lsed_list_selector_default);
			}
			return view;
		}

		public void SetItemSelected(int position, bool selected)
		{
			// Clearing first keeps the selection single. SetItemSelected(3, true) then
			// FirstSelectedPosition() gives 3, while passing false leaves no row marked and gives
			// -1.
			this.selectedItems.Clear();
			this.selectedItems.Put(position, selected);
			this.NotifyDataSetChanged();
		}

		public int FirstSelectedPosition()
		{
			// -1 means nothing is marked, or the marked position is at or past Count.
			int result = -1;
			for (int i = 0; i < this.Count; i++)
			{
				if (this.selectedItems.Get(i))
				{
					result = i;
					break;
				}
			}
			return result;
		}
	}
}
