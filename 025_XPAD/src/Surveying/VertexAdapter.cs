using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using XPAD.Roads;

namespace Surveying
{
	/// <summary>
	/// A data model for the ListView.
	/// </summary>
	class VertexAdapter : BaseAdapter<TCrossSectionSurfaceVertex>
	{
		/// <summary>
		/// The activity whose LayoutInflater builds the rows.
		/// </summary>
		Activity ColumnLabels;
		int _resourceID;
		/// <summary>
		/// Kept by reference to the surface's own vertex list, not as a copy.
		/// </summary>
		internal System.Collections.Generic.List<TCrossSectionSurfaceVertex> vertices;
		internal Android.Util.SparseBooleanArray selectedPositions;
		/// <summary>
		/// These hold only the views of the row most recently bound in GetView.
		/// </summary>
		internal TextView xTextView;
		internal TextView yTextView;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VertexAdapter"/> class.
		/// </summary>
		/// <param name="context">The Android View context.</param>
		/// <param name="resourceID">The layout to use for each item.</param>
		/// <param name="items">A list of model items which will be displayed.</param>
		public VertexAdapter(Activity context, Context context_new, int resourceID, System.Collections.Generic.List<TCrossSectionSurfaceVertex> items)
		{
			ColumnLabels = context;
			_resourceID = resourceID;
			vertices = items;
			selectedPositions = new Android.Util.SparseBooleanArray();
		}
		
		/// <summary>
		/// Gets the identifier for this item.
		/// </summary>
		/// <value>The item position.</value>
		public override long GetItemId(int position)
		{
			// The id is the row position, so ids are not stable when the list contents change.
			return position;
		}
		/// <summary>
		/// Gets the vertex at the specified position.
		/// </summary>
		/// <param name="position">The requested item index.</param>
		public override TCrossSectionSurfaceVertex this [int position]
		{
			get
			{
				return vertices[position];
			}
		}
		/// <summary>
		/// Gets the count of data to process.
		/// </summary>
		/// <value>The count.</value>
		public override int Count
		{
			get
			{
				return vertices.Count;
			}
		}
		
		/// <summary>
		/// Get a View for displaying a data set for this ListView.
		/// </summary>
		/// <returns>The View for our ListView item.</returns>
		/// <param name="position">The item index within the adapter's data set of the item whose view we want.</param>
		/// <param name="convertView">The old view to reuse, if possible.</param>
		/// <param name="parent">The parent that this view will eventually be attached to.</param>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			// A recycled view is reused only when its Tag is null. Any tagged view is inflated
			// fresh instead.
			if (view == null || view.Tag != null)
			{
				view = ColumnLabels.LayoutInflater.Inflate(_resourceID, parent, ResourceIds.GetInt(26440) != 0) as LinearLayout;
			}
			// Clears the tag so this row can be recycled by the check above.
			view.Tag = null;

			TCrossSectionSurfaceVertex item = vertices[position];

			xTextView = (TextView)view.FindViewById(ResourceIds.GetInt(26444));
			yTextView = (TextView)view.FindViewById(ResourceIds.GetInt(26448));


            xTextView.Text = MIRITIA.Core.Maths.DistanceToString (
                item.X,   XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, ResourceIds.GetInt(26452) != 0);

            yTextView.Text = MIRITIA.Core.Maths.DistanceToString (
                item.Y, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, ResourceIds.GetInt(26456) != 0);

			// Decide what color we need to use for the background.
			if (selectedPositions != null && selectedPositions.Get(position)) // ListView selected item       
			{
                view.SetBackgroundResource(ResourceIds.GetInt(26460));
			}
			else
			{
                view.SetBackgroundResource(ResourceIds.GetInt(26464)); // ListView not selected item
			}
			// Return the view to be used as a list item.
			return view;
		}

		/// <summary>
		/// The selection is cleared first, so at most one position is ever stored. Passing false
		/// leaves nothing selected.
		/// </summary>
		public void SetSelected(int position, bool selected)
		{
			// Clear all selections prior to selecting an item.
			selectedPositions.Clear();
			selectedPositions.Put(position, selected);
			
			// Let the system know that a change has been made.
			NotifyDataSetChanged();
		}

        /// <summary>
        /// Scans only 0..Count-1. A stored position outside the list is not reported, and the
        /// initial value is returned instead.
        /// </summary>
        public int GetFirstSelectedPosition()
        {
            int retVal = ResourceIds.GetInt(26468);
            for (int i = ResourceIds.GetInt(26472); i < Count; i += ResourceIds.GetInt(26476))
            {
                if (selectedPositions.Get(i))
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }
	}
}
