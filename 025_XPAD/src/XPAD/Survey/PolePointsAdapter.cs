/*
 * List adapter for pole target measures kept in an ArrayList. GetView fills each row with the
 * target name, a label and the delta, plus a check image that shows whether the measure is used.
 * Tapping that image flips UseMeasure on the row's item and redraws the list. The row count comes
 * straight from the shared list, so edits to that list appear after the next refresh.
 */
using System.Collections;

using Android.Widget;
using Android.Views;

using MIRITIA.Components.UI;


namespace XPAD.Survey
{
	public class PolePointsAdapter:AdvanceListViewAdapter
	{
		TDlgMeasurePole activity;
		ArrayList data;
		ListView listView;

		/// <summary>
		/// These fields are overwritten on every GetView call. The click handler does not use them;
		/// it finds its row through the sender instead.
		/// </summary>
		ImageView imgChecked;
		TextView tvRowNumber;
		TextView tvLabelPoleTop;
		TextView tvLabelDelta;
			
		public PolePointsAdapter (TDlgMeasurePole activity, ArrayList objects, ListView listView)
			:base(activity,activity,listView,objects,Resource.Layout.adapterGpaPolePoints,Resource.Id.rowData)
		{
			this.data = objects;
			this.listView = listView;
			this.activity = activity;
		}

		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			View view = base.GetView (position, convertView, parent);

			imgChecked = view.FindViewById<ImageView> (Resource.Id.imgChecked);
			imgChecked.SetImageResource (Resource.Drawable.checked_on);

			tvLabelPoleTop = view.FindViewById<TextView> (Resource.Id.tvLabelPoleTop);
			tvLabelDelta = view.FindViewById<TextView> (Resource.Id.tvLabelDelta);
			tvRowNumber = view.FindViewById<TextView> (Resource.Id.tvRowNumber1);

			// The handler is attached only when no recycled view is passed in. A reused view that
			// already has it does not get a second subscription.
			if (convertView == null) 
			{
				imgChecked.Click += ImgChecked_Click;
			}

			TPoleTargetMeasure rowData = (GetItem(position) as TPoleTargetMeasure);

			if (rowData != null) 
			{
				if (rowData.UseMeasure) {
					imgChecked.SetImageResource (Resource.Drawable.checked_on);
				} else {
					imgChecked.SetImageResource (Resource.Drawable.checked_off);
				}

				tvRowNumber.Text = activity.FormatTargetName (rowData.IDTarget);
				tvLabelPoleTop.Text = GPAStrings.MESS002;
				// -999.00 marks a missing delta and shows MESS001. Other values get one decimal,
				// so 1.26 shows as "1.3".
				if (rowData.Delta == -999.00) {
					tvLabelDelta.Text = GPAStrings.MESS001;
				} else {
					tvLabelDelta.Text = rowData.Delta.ToString ("0.0");
				}
			}

			return view;
		}

		void ImgChecked_Click (object sender, System.EventArgs e)
		{
			// The image's parent is taken as the row view, and the list maps it back to an item
			// position.
			View row = (sender as View).Parent as View;
			int rowPosition = listView.GetPositionForView (row);

			TPoleTargetMeasure rowData = (GetItem (rowPosition) as TPoleTargetMeasure);
			rowData.UseMeasure = (rowData.UseMeasure) ? false : true;

			// Rebuilds the rows, so GetView swaps the check image to match the new flag.
			NotifyDataSetChanged ();
		}

		public override int Count{
			get{
				return data.Count;
			}
		}
	}
}
