/*
 * Shows a list of command menu items, in one list on phones or split over two columns on tablets,
 * and runs the tapped command through the main activity. OnCreateView inflates the layout, treats
 * the presence of a second list as the tablet case, and gives each list a MenuAdapter2 over the
 * same shared ArrayList. On tablets the first column shows the even item indices and the second
 * the odd ones. Clicks are forwarded to ExecuteCommand only once the license is accepted. Update
 * and SetMenus use PrimaryAdapter, which exists only after OnCreateView has run.
 */
using System;
using System.Collections;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD
{
	public class MainPageFragment : Android.Support.V4.App.Fragment
	{
		private bool onTablet;
		public View view;

		internal ListView SecondaryList;
        internal MenuAdapter2 SecondaryAdapter;
        internal ListView PrimaryList;
		internal MenuAdapter2 PrimaryAdapter;
		private MainActivity mainActivity;
		private ArrayList menus;
        bool bOpenedDocument;

		public MainPageFragment()
		{
		}

		/// <summary>
		/// OnCreateView and both click handlers use the activity stored here. The parameterless
		/// constructor leaves it and the menu list unset.
		/// </summary>
		public MainPageFragment(MainActivity ma, ArrayList menus, bool bOpenedDoc)
		{
            this.mainActivity = ma;
            this.menus = menus;
            bOpenedDocument = bOpenedDoc;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.MainPage, container, false);

			// A second list is the tablet's second column.
			PrimaryList = view.FindViewById<ListView>(Resource.Id.lwMenus);
			SecondaryList = view.FindViewById<ListView>(Resource.Id.lwMenus2);
			// The tablet mode depends only on whether the inflated layout contains lwMenus2. Both
			// adapters and the click handlers branch on this flag.
			onTablet = SecondaryList != null;

			PrimaryAdapter = new MenuAdapter2(mainActivity, mainActivity, this, Resource.Layout.MenuListRow, onTablet, menus, true);
			PrimaryList.Adapter = PrimaryAdapter;
			PrimaryList.ItemClick += ListView_ItemClick;
			if (onTablet)
			{
				// This adapter shares the same menus list as the primary one. Passing firstColumn
				// false makes it show the odd item indices.
				SecondaryAdapter = new MenuAdapter2(mainActivity, mainActivity, this, Resource.Layout.MenuListRow, onTablet, menus, false);
				SecondaryList.Adapter = SecondaryAdapter;
				SecondaryList.ItemClick += ListView_ItemClickOpened;
			}

			return view;
		}

		public void Update()
		{
			PrimaryAdapter.NotifyDataSetChanged ();
			if (onTablet) {
				SecondaryAdapter.NotifyDataSetChanged ();
			}
		}

		private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
            if (mainActivity.LicenseAccepted)
            {

                if (onTablet)
                {
                    // The adapter indexer reads the raw item index, not the row, so the row is
                    // mapped here. Row r of the first column is item 2r; for example, row 1 is
                    // item 2.
                    mainActivity.ExecuteCommand(this, PrimaryAdapter[e.Position * 2].Command);
                }
                else
                {
                    mainActivity.ExecuteCommand(this, PrimaryAdapter[e.Position].Command);
                }
            }
		}

		private void ListView_ItemClickOpened(object sender, AdapterView.ItemClickEventArgs e)
		{
            if (mainActivity.LicenseAccepted)
            {

                if (onTablet)
                {
                    // Row r of the second column is item 2r+1; for example, row 0 is item 1. This
                    // handler is attached only on tablets.
                    mainActivity.ExecuteCommand(this, SecondaryAdapter[e.Position * 2 + 1].Command);
                }
            }
        }

        public bool OpenedDocument
        {
			get { return bOpenedDocument; }
		}

        /// <summary>
        /// Both adapters get the new list, so the two columns stay split over the same items.
        /// SecondaryAdapter stays null on phones, hence the check.
        /// </summary>
        public void SetMenus(ArrayList menus)
		{
			this.menus = menus;
			PrimaryAdapter.SetItems(menus);
            PrimaryAdapter.NotifyDataSetChanged();

            if (SecondaryAdapter != null)
            {
                SecondaryAdapter.SetItems(menus);
                SecondaryAdapter.NotifyDataSetChanged();
            }
		}

        internal class MenuAdapter2 : BaseAdapter<CmdMenuItem>
        {
            private bool onTablet;
            private bool firstColumn;
            private Activity activity;
            private Android.Support.V4.App.Fragment fragment;
            private int layoutId;
            private ArrayList items;

            public MenuAdapter2(Activity activity, Context context, Android.Support.V4.App.Fragment fragment, int layoutId, bool onTablet, ArrayList items, bool firstColumn)
            {
                this.activity = activity;
                this.layoutId = layoutId;
                this.items = items;
                this.onTablet = onTablet;
                this.firstColumn = firstColumn;
                this.fragment = fragment;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            /// <summary>
            /// Indexes the whole item list directly. Callers must already have turned a column row
            /// into an item index.
            /// </summary>
            public override CmdMenuItem this[int position]
            {
                get { return (CmdMenuItem)items[position]; }
            }

            public override int Count
            {
                get
                {
                    // On phones every item gets its own row. On tablets the first column takes the
                    // extra odd item. With 5 items the first column has 5/2+5%2 = 3 rows (items 0,
                    // 2, 4) and the second has 2 rows (items 1, 3).
                    if (!onTablet)
                        return items.Count;

                    if (firstColumn)
                        return items.Count / 2 + items.Count % 2;

                    return items.Count / 2;
                }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View itemView = convertView;
                // A recycled convertView is reused. Only a fresh row is inflated from layoutId.
                if (itemView == null)
                {
                    itemView = activity.LayoutInflater.Inflate(layoutId, parent, false) as LinearLayout;
                }

                int index;
                int textAppearance;
                MenuItem menuItem;
                if (onTablet)
                {
                    menuItem = (MenuItem)itemView.FindViewById(ResourceIds.GetInt(65032));
                    // This uses the same even/odd mapping as the fragment's click handlers, so a
                    // drawn row and its click resolve to the same item.
                    index = firstColumn ? position * 2 : position * 2 + 1;
                    textAppearance = ResourceIds.GetInt(65048);
                }
                else
                {
                    menuItem = (MenuItem)itemView.FindViewById(ResourceIds.GetInt(65052));
                    index = position;
                    textAppearance = ResourceIds.GetInt(65056);
                }

                CmdMenuItem cmd = (CmdMenuItem)items[index];
                menuItem.Text = cmd.Text;
                // The row's Tag carries the command object as well as its displayed text.
                menuItem.Tag = (Java.Lang.Object)cmd.Command;
                menuItem.SetTextApparance(textAppearance);
                ((MainActivity)activity).SetMenuIcon(fragment, menuItem, index);

                return itemView;
            }

            public void SetItems(ArrayList items)
            {
                this.items = items;
            }
        }
    }
}
