/*
 * Binds a list of road section templates to an Android list view, showing each as a row with a
 * fixed carriageway image and the template's name. At most one row is tracked as checked in a
 * sparse boolean map. SetItemChecked replaces that entry and asks the view to redraw. GetView then
 * paints the checked row with the highlight colour and every other row white.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Text;
using System.Collections.Generic;
using Android.Util;
using XPAD;

namespace Surveying
{
    class TemplateListAdapter : Android.Widget.BaseAdapter<XPAD.Roads.SectionTemplate>
    {
        private Activity mActivity;
        /// <summary>
        /// Layout resource id inflated for each new row in GetView.
        /// </summary>
        private int mItem;
        private List<XPAD.Roads.SectionTemplate> mSections;
        /// <summary>
        /// Maps row position to checked state; SetItemChecked clears it before each put, so it
        /// holds at most one entry.
        /// </summary>
        private SparseBooleanArray mLastSelectedIndex;
        /// <summary>
        /// When true, GetView hides the GPS image in every row it builds.
        /// </summary>
        private bool mSimplified;

        public TemplateListAdapter(Activity activity,
            Context context, int item, List<XPAD.Roads.SectionTemplate> sections, bool simplified)
        {
            this.mActivity = activity;
            this.mItem = item;
            this.mSections = sections;
            mSimplified = simplified;
            mLastSelectedIndex = new SparseBooleanArray();
        }

        public override long GetItemId(int position)
        {
            // The row position doubles as the item id, so ids follow list order rather than the
            // template itself.
            return position;
        }

        public override XPAD.Roads.SectionTemplate this[int position]
        {
            get
            {
                return mSections[position];
            }
        }
            
        public override int Count
        {
            get
            {
                return mSections.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            XPAD.Roads.SectionTemplate item = (XPAD.Roads.SectionTemplate)GetItem(position);

            View view;
            // A recycled row is reused only when its Tag is null; a row carrying a Tag is replaced
            // by a freshly inflated one.
            if (convertView == null || convertView.Tag != null)
            {
                view = mActivity.LayoutInflater.Inflate(mItem, parent, false) as LinearLayout;
            }
            else
            {
                view = convertView;
            }

            // Resetting the Tag marks this row as reusable by the check above on a later call.
            view.Tag = null;

            ImageView img = (ImageView)view.FindViewById(Resource.Id.unit_selection_image);
            img.SetImageResource(Resource.Drawable.carriageway0);

            TextView vText = (TextView)view.FindViewById(Resource.Id.unit_selection);
            vText.Text = item.Name;

            // The image is only ever hidden here and never shown again; rows stay consistent
            // because the flag is set once in the constructor.
            if (mSimplified)
            {
                ImageView imgGPS = (ImageView)view.FindViewById(Resource.Id.unit_selection_gps);
                imgGPS.Visibility = ViewStates.Gone;
            }

            // The background is set on every call, so a recycled row does not keep the highlight
            // of the position it showed before.
            if( mLastSelectedIndex != null)
                if (mLastSelectedIndex.Get(position))
                {
                    view.SetBackgroundResource(Resource.Color.highlighted_text_holo_light);
                }
                else
                {
                    view.SetBackgroundResource(Resource.Color.white);
                }

            return view;
        }
        
        public void SetItemChecked(int index, bool selected)
        {
            // Clearing first keeps the selection single: SetItemChecked(2, true) then
            // SetItemChecked(5, true) leaves only row 5 highlighted, and SetItemChecked(5, false)
            // leaves none.
            mLastSelectedIndex.Clear();
            mLastSelectedIndex.Put(index, selected);
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Scans rows in order and returns the first checked one; with no checked row the result is
        /// 0, the same as when row 0 is checked.
        /// </summary>
        public int GetSelectedPosition()
        {
            int c = 0;

            for (int i = 0; i < Count; i++)
                if (mLastSelectedIndex.Get(i))
                {
                    c = i;
                    break;
                }

            return c;
        }
    }
}
