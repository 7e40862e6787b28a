/*
 * Binds a list of site entries to a list view. Entries of type 1 become two-line separator rows;
 * every other entry becomes a site row showing an icon, the entry's name without extension and the
 * number of ".xpa" files in its folder. Rows are inflated through the SitesManager2's layout
 * inflater, which also supplies the localized text after the count. The adapter keeps a reference
 * to the caller's list, so a caller that changes the list must then call NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using System.IO;
using System.Xml.Serialization;

using XPAD.Document;
using XPAD;

namespace Surveying
{
    class SitesAdapter : BaseAdapter<SiteEntry>
    {
        SitesManager2 context;
        int layout_id;
        /// <summary>
        /// The most recently inflated separator view; each separator row gets its own.
        /// </summary>
        View vi;
        List<SiteEntry> SitesList;

        public SitesAdapter(SitesManager2 context, Context ctx, int layout_id, List<SiteEntry> SitesList)
        {
            this.context = context;
            this.layout_id = layout_id;
            vi = null;
            this.SitesList = SitesList;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override SiteEntry this[int position]
        {
            get { return SitesList[position]; }
        }

        public override int Count
        {
            get { return SitesList.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SiteEntry cell = (SiteEntry)GetItem(position);

            // Separator rows are inflated fresh on each call and never reuse convertView.
            if ((int)cell.Type == 1)
            {
                vi = context.LayoutInflater.Inflate(Resource.Layout.sites_manager_item_separator, parent, false) as LinearLayout;
                TextView separator1 = (TextView)vi.FindViewById(Resource.Id.sites_manager_item_separator_tvSeparator1);
                TextView separator2 = (TextView)vi.FindViewById(Resource.Id.sites_manager_item_separator_tvSeparator2);
                separator1.Text = cell.Message1;
                separator2.Text = cell.Message2;
                return vi;
            }
            // A recycled separator row has no icon view, so it is replaced by a newly inflated
            // site row rather than reused.
            if (convertView == null || convertView.FindViewById(Resource.Id.sites_manager_item_ivIcon) == null)
            {
                convertView = context.LayoutInflater.Inflate(layout_id, parent, false) as LinearLayout;
            }

            ImageView icon2 = (ImageView)convertView.FindViewById(Resource.Id.sites_manager_item_ivIcon);
            icon2.SetImageResource(Resource.Drawable.list_icon);
            TextView site_name = (TextView)convertView.FindViewById(Resource.Id.sites_manager_item_tvSiteName);
            site_name.Text = System.IO.Path.GetFileNameWithoutExtension(cell.Info.Name);
            TextView itens_quantity = (TextView)convertView.FindViewById(Resource.Id.sites_manager_item_tvQuantidadeItens);
            // The folder is read from disk on each bind: a folder holding three .xpa files shows
            // "3 " followed by the localized string.
            itens_quantity.Text = Count_XPA_Items(cell.Info.FullName.ToString()) + " " + context.LocalStrings[ResourceIds.GetInt(101478)];

            return convertView;
        }

        /// <summary>
        /// Counts only files matching *.xpa directly inside the folder at path s, not in its
        /// subfolders; GetFiles throws if the folder does not exist.
        /// </summary>
        private int Count_XPA_Items(string s)
        {
            DirectoryInfo di = new DirectoryInfo(s);
            FileInfo[] rgFiles = di.GetFiles("*.xpa");
            return rgFiles.Length;
        }
    }
}
