/*
 * Page three lists the activity's ResultRows as label and value rows. The adapter keeps a
 * reference to that same list rather than a copy, so after the activity changes the rows,
 * UpdateResults only has to notify the adapter to redraw. The adapter is created in OnCreateView
 * and disposed in OnDestroy.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
	public class StorePoint_Page3Fragment : Android.Support.V4.App.Fragment
	{
		#region Members
		public View view;
		internal StorePoint Store;
		internal ListView listView;
		/// <summary>
		/// Created in OnCreateView, so UpdateResults must not be called before the view exists.
		/// </summary>
		private ItemAdapter adapter;
		bool createControls;
		#endregion

		#region Constructors
		public StorePoint_Page3Fragment()
		{
		}

		public StorePoint_Page3Fragment(StorePoint activity)
		{
			this.Store = activity;
			this.createControls = true;
		}
		#endregion

		#region	Framework events
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.view = inflater.Inflate(Resource.Layout.page_3_sp, container, false);

			this.listView = (ListView)view.FindViewById(Resource.Id.lvConfigComponents);

			//Fill listview
			adapter = new ItemAdapter(Activity, view.Context, Resource.Layout.sp_page3_listitem, Store.ResultRows);
			this.listView.Adapter = adapter;
			adapter.NotifyDataSetChanged();

			return view;
		}

		/// <summary>
		/// The adapter is disposed only once the fragment itself is destroyed, not when only its
		/// view is.
		/// </summary>
		public override void OnDestroy()
		{
			if (adapter != null)
			{
				adapter.Dispose();
			}
			base.OnDestroy();
		}
		#endregion

		#region Implementation
		public override void OnPause()
		{
			base.OnPause();
			SaveData();
		}

		private void SaveData()
		{
		}

		private void GuardarValores()
		{
			if (createControls)
			{
				this.createControls = false;
			}
		}

		public void UpdateResults()
		{
			this.adapter.NotifyDataSetChanged();
		}
		#endregion

		#region Auxiliar

		/// <summary>
		/// Item ids are simply positions, and Count and the indexer read the shared list directly,
		/// so they reflect its current contents.
		/// </summary>
		private class ItemAdapter : BaseAdapter<ConfigEntry>
		{
			Activity context;
			int layout;
			List<ConfigEntry> lines;

			public ItemAdapter(Activity context, Context c, int l, List<ConfigEntry> l2s)
			{
				this.context = context;
				this.layout = l;
				this.lines = l2s;
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override ConfigEntry this[int position]
			{
				get { return lines[position]; }
			}

			public override int Count
			{
				get { return lines.Count; }
			}

			/// <summary>
			/// Recycled row views are reused, and every visible field is set on each call so no
			/// text or alignment carries over from an earlier row.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				// Reuse a previously created view if available
				var item = this[position];
				View view;
				if (convertView == null)
					view = context.LayoutInflater.Inflate(Resource.Layout.sp_page3_listitem, parent, false);
				else
					view = convertView;

				//Fill data
				TextView txtName = (TextView)view.FindViewById(Resource.Id.name);
				txtName.Text = item.Label;
				TextView txtValue = (TextView)view.FindViewById(Resource.Id.value);
				// Enabled entries are right-aligned and disabled entries left-aligned; the value
				// text comes from the entry's Hint.
				if (item.IsEnabled)
				{
					txtValue.Gravity = GravityFlags.Right;
				}
				else
				{
					txtValue.Gravity = GravityFlags.Left;
				}
				txtValue.Text = item.Hint;
				return view;
			}
		}
		#endregion
    }
}
