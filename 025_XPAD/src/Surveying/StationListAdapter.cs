/*
 * Binds a list of TStationInfo rows to Android list items. Each row shows the station, formatted
 * as a distance in the current document's unit and decimal settings, and its description. A
 * SparseBooleanArray holds a single selection: SelectItem replaces it and redraws, GetView
 * highlights the selected row, and GetSelectedPosition reads the first selected index back.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using XPAD;
using XPAD.Roads;
using MIRITIA.Collaborative;

namespace Surveying
{
    internal class StationListAdapter : BaseAdapter<TStationInfo>
    {
        #region Variables internes
        private Android.App.Activity mContext;
        private int mResourceId;
        internal List<TStationInfo> Items;
        #endregion
        #region Variables internes
        internal SparseBooleanArray Selection;
        /// <summary>
        /// Overwritten on every GetView call, so these hold the text views of the most recently
        /// bound row only.
        /// </summary>
        internal TextView DistanceText;
        internal TextView DescriptionText;
        #endregion


        public StationListAdapter(Android.App.Activity context, Android.Content.Context _ctx, int textViewResourceId, List<TStationInfo> stationsList) : base()
        {

            mContext = context;
            mResourceId = textViewResourceId;
            this.Items = stationsList;

            Selection = new SparseBooleanArray();
        }

        #region Overrides

        public override long GetItemId(int position)
        {
            // The row position doubles as the item id, so an id follows the position, not the
            // station, if Items is reordered.
            return position;
        }

        public override TStationInfo this[int position]
        {
            get
            {
                return Items[position];
            }
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view;

            // A recycled view is reused only when its Tag is null; a tagged view is replaced by a
            // fresh inflation. The Tag is cleared below so this view can be reused later.
            if (convertView == null || convertView.Tag != null)
            {
                view = mContext.LayoutInflater.Inflate(mResourceId, parent, false) as LinearLayout;
            }
            else
            {
                view = convertView;
            }

            view.Tag = null;

            TStationInfo station = Items[position];

            DistanceText = (TextView)view.FindViewById(Resource.Id.dlgStations_list_item_lblStation);
            DescriptionText = (TextView)view.FindViewById(Resource.Id.dlgStations_list_item_lblDescription);

            DistanceText.Text = Maths.DistanceToString(station.Station, XPAD.MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits, true);
            DescriptionText.Text = station.Description;

            // A background is set for every row because a recycled view may still carry the
            // highlight of a previously selected row.
            if (Selection != null && Selection.Get(position))
            {
                view.SetBackgroundResource(Resource.Drawable.dialog_full_holo_light_fix_blue_focused);
            }
            else
            {
                view.SetBackgroundResource(Resource.Drawable.dlgFullBackLight);
            }
            return view;
        }

        #endregion

        #region Functions
        public void SelectItem(int position, bool value)
        {
            // Clearing first keeps at most one entry, so the list is single-select.
            Selection.Clear();
            Selection.Put(position, value);
            NotifyDataSetChanged();
        }

        public int GetSelectedPosition()
        {
            // Returns 0 both when row 0 is selected and when nothing is.
            int position = 0;
            for (int i = 0; i < Count; i++)
            {
                if (Selection.Get(i))
                {
                    position = i;
                    break;
                }
            }
            return position;
        }

        #endregion
    }
}
