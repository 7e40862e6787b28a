using System;
using System.Collections;
using MIRITIA.Components.UI;

namespace XPAD.GIS
{
    public partial class dlgGISAttributeValues : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// The list adapter for the attribute values.
        /// </summary>
        public class GISValuesAdapter : AdvanceListViewAdapter
        {
            /// <summary>
            /// The owner activity and the wrapped objects list.
            /// </summary>
            private Android.App.Activity ColumnLabels = null;
            /// <summary>
            /// This is the attribute's own ArrayList, so Count and each row follow its edits
            /// directly.
            /// </summary>
            private ArrayList alObjects = null;

            /// <summary>
            /// The controls of the current row.
            /// </summary>
            private Android.Widget.TextView textView = null;
            private Android.Widget.ImageButton imageButton = null;

            /// <summary>
            /// Property for the GIS attribute type.
            /// </summary>
            private GISAttributeType _typeAttribute;

            /// <summary>
            /// It constructs a new object of type GISValuesAdapter.
            /// </summary>
            /// <param name="activity">the activity</param>
            /// <param name="type">The attribute type</param>
            /// <param name="objects">The objects list</param>
            /// <param name="listView">The ListView in which it is inflated</param>
            public GISValuesAdapter(Android.App.Activity activity, GISAttributeType type,
                                    ArrayList objects, Android.Widget.ListView listView) : base(activity, activity, listView, objects,
                                                                                                    Resource.Layout.lmt_popupattributevalue,
                                                                                                    Resource.Id.PopupLayout)
            {
                // Despite the name, this holds the owner activity and is used only for its
                // LayoutInflater.
                ColumnLabels = activity;
                _typeAttribute = type;
                alObjects = objects;

            }

            /// <summary>
            /// Get a View that displays the data at the specified position in the data set. 
            /// So for each element of the data source we will create a new row view.
            /// </summary>
            /// <param name="position">The position in the list.</param>
            /// <param name="convertView">View to recycle, if not null. </param>
            /// <param name="parent">The parent ViewGroup used for inflation.</param>
            /// <returns>A View corresponding to the data at the specified position.</returns>
            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                // A view from the base class is reused; inflation here happens only when the base
                // returns null.
                Android.Views.View view = base.GetView(position, convertView, parent);

                // If there is no view for this row it inflates one
                if (view == null)
                {
                    view = ColumnLabels.LayoutInflater.Inflate(Resource.Layout.lmt_popupattributevalue, null);
                }

                // Get the controls in the view
                textView = view.FindViewById<Android.Widget.TextView>(Resource.Id.PopupTextView);
                imageButton = view.FindViewById<Android.Widget.ImageButton>(Resource.Id.PopupImageButton);

                // Show the value
                if (alObjects[position] != null)
                {
                    // Each value is cast to the type given to the adapter, so a list holding a
                    // different element type would throw here.
                    if (_typeAttribute == GISAttributeType.String)
                    {
                        textView.Text = (string)alObjects[position];
                    }
                    else if (_typeAttribute == GISAttributeType.Integer)
                    {
                        textView.Text = ((int)alObjects[position]).ToString();
                    }
                    else if (_typeAttribute == GISAttributeType.Double)
                    {
                        // Doubles are formatted with a fixed number format so the text does not
                        // change with the device locale.
                        textView.Text = ((double)alObjects[position]).ToString(MIRITIA.Core.Common.nfs.nfi);
                    }
                }

                // The row button is always hidden, since this list uses the popup menu instead.
                imageButton.Visibility = Android.Views.ViewStates.Invisible;

                return (view);
            }

            /// <summary>
            /// Get the count of items.
            /// </summary>
            /// <returns>The list count.</returns>
            public override int Count
            {
                get { return alObjects.Count; }
            }
        }
    }

}
