/*
 * Binds station values to list rows, each showing three distances: left value, station and right
 * value. Each distance is formatted with the open document's distance unit and decimal digit
 * count, read from AppActivity on every GetView call, so a settings change shows at the next
 * redraw. Selection is single. SetItemSelected replaces the map's only entry and triggers a
 * redraw, GetView highlights that row, and FirstSelectedPosition reports it.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using XPAD;
using XPAD.Roads;
using static XPAD.MainActivity;
using MIRITIA.Core;



namespace Surveying
{
	internal class StationAdapter : BaseAdapter<TValueByStation> {
		private Activity activity;
		private int layoutResourceId;
		private List<TValueByStation> items;
		/// <summary>
		/// Maps position to a selected flag; it holds one entry after each SetItemSelected call.
		/// </summary>
		private SparseBooleanArray selectedItems;
			
		public StationAdapter(Activity activity,  Context context, int layoutResourceId, List<TValueByStation> items) {
			this.activity = activity;
			this.layoutResourceId = layoutResourceId;
			this.items = items;
			this.selectedItems =  new SparseBooleanArray();
		}

		/// <summary>
		/// Positions serve as ids, so an id stays valid only until the list changes.
		/// </summary>
		public override long GetItemId(int position) {
			return position;
		}

		public override TValueByStation this[int position] {
			get {
				return this.items[position];
			}
		}

		public override int Count {
			get {
				return this.items.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent) {
			View view;
			// Only a view whose Tag is null is reused; this adapter clears Tag on every row it
			// returns, so its own rows are always reused.
			if (convertView == null || convertView.Tag != null) {
				view = this.activity.LayoutInflater.Inflate(this.layoutResourceId, parent, false) as LinearLayout;
			} else {
				view = convertView;
			}
			view.Tag = null;
			TValueByStation valueStationItem = this.items[position];
			TextView textMeasureLeftx = view.FindViewById<TextView>(Resource.Id.text_measure_left);
			TextView textMeasureStationx = view.FindViewById<TextView>(Resource.Id.text_measure_station);
			TextView textMeasureRightx = view.FindViewById<TextView>(Resource.Id.text_measure_right);
			// All three texts use the same unit and digit settings, so left, station and right
			// appear in one format.
			textMeasureLeftx.Text =  Maths.DistanceToString(valueStationItem.ValueLeft, AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,  (int)AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, true);
			textMeasureStationx.Text =  Maths.DistanceToString(valueStationItem.Station, AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,  (int)AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, true);
			textMeasureRightx.Text =  Maths.DistanceToString(valueStationItem.ValueRight, AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,  (int)AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, true);
			if (this.selectedItems != null && this.selectedItems.Get(position)) {
				view.SetBackgroundResource(Resource.Drawable.lsed_list_head);
			} else {
				view.SetBackgroundResource(Resource.Drawable.lsed_list_selector_default);
			}
			return view;
		}

		public void SetItemSelected(int position, bool selected) {
			this.selectedItems.Clear();
			// Put after Clear means only this position is marked; with selected false no row is
			// highlighted and FirstSelectedPosition returns -1.
			this.selectedItems.Put(position, selected);
			this.NotifyDataSetChanged();
		}

		public int FirstSelectedPosition() {
			// Scans positions 0 to Count-1 and stops at the first marked one; it gives -1 when
			// none is marked.
			int result = -1;
			for (int i = 0; i < this.Count; i++) {
				if (this.selectedItems.Get(i)) {
					result = i;
					break;
				}
			}
			return result;
		}
	}
}
