/*
 * Lists the ellipsoids loaded from the app's coordinate-systems store and lets the user either
 * pick one or manage them. In Browse mode a row tap returns the chosen ellipsoid to the caller. In
 * Edit mode a user-defined row opens a popup menu and a built-in row opens the editor read-only.
 * The current mode in mMode is read by the adapter when drawing rows, by bottom bar clicks and by
 * row clicks, so every mode switch refreshes both the list and the bar. Editor results come back
 * through OnActivityResult, which writes the change to the store first and then to mItems.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.CoordTransf;
using System.Collections.Generic;


namespace XPAD.CoordSystems
{
	[Activity(Label = "Ellipsoid")]
	public class EllipsoidActivity : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
	{
		/// <summary>
		/// Intent extra keys: PARAM_MODE carries an EllipsoidActivityMode as a short, and
		/// PARAM_ELLIPSOID carries a serializable Ellipsoid both on the way in (scrolled into view)
		/// and on the way out (the picked item).
		/// </summary>
		public const string PARAM_MODE = "_mode";
		public const string PARAM_ELLIPSOID = "_obj";

		/// <summary>
		/// The numeric values are what travel through the short extra, so Browse must stay 0 to
		/// match the default used in OnCreate.
		/// </summary>
		public enum EllipsoidActivityMode : int
		{
			Browse = 0,
			Edit = 1
		}

		/// <summary>
		/// Holds the same List instance as the activity's mItems, so the activity's inserts,
		/// replacements and removals show up once the adapter is notified.
		/// </summary>
		public class EllipsoidAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
		{
			EllipsoidActivity mActivity;
			List<Ellipsoid> mItems;
			ImageView icon;
			TextView textViewName;
			ImageView marker;

			public EllipsoidAdapter(EllipsoidActivity activity, List<Ellipsoid> objects, ListView listView) :
			base(activity, activity, listView, objects, Resource.Layout.item_select, Resource.Color.holo_green_light)
			{
				this.mActivity = activity;
				this.mItems = objects;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				// The base adapter builds the row first; item_select is inflated here only when it
				// returns null.
				View v = base.GetView(position, convertView, parent);

				if (v == null)
				{
					v = mActivity.LayoutInflater.Inflate(Resource.Layout.item_select, null);
				}

				// These fields are overwritten on every call, so they only ever refer to the views
				// of the most recently drawn row.
				icon = v.FindViewById<ImageView>(Resource.Id.item_icon);
				textViewName = v.FindViewById<TextView>(Resource.Id.item_name);
				marker = v.FindViewById<ImageView>(Resource.Id.item_marker);

				Ellipsoid eFile = GetItem(position) as Ellipsoid;
				if (eFile != null)
				{
					// The icon tells user-defined ellipsoids, which can be edited or deleted,
					// apart from built-in ones.
					if (eFile.UserDefined)
						icon.SetImageResource(Resource.Drawable.att_elip_udef);
					else
						icon.SetImageResource(Resource.Drawable.att_elip_def);

					textViewName.Text = eFile.Name;
				}

				// Reads the activity's mMode directly, which is why SwitchMode must call
				// NotifyDataSetChanged to show or hide markers.
				if (mActivity.mMode == EllipsoidActivityMode.Browse)
				{
					marker.Visibility = ViewStates.Gone;
				}
				else
				{
					marker.Visibility = ViewStates.Visible;

				}

				return v;
			}

			public override int Count
			{
				get
				{
					return mItems.Count;
				}
			}
		}

		EllipsoidActivityMode mMode;
		ListView listEllipsoids;
		EllipsoidAdapter mAdapter;
		List<Ellipsoid> mItems;
		MIRITIA.Components.UI.PopupMenu mMenu;

		Ellipsoid mEllipsoid;

		/// <summary>
		/// Action codes compared against bottom bar positions; equal values belong to different
		/// modes, because each mode lays out its own buttons.
		/// </summary>
		const short DoBack = 0;
		const short DoNew = 1;
		const short DoNewAfterOk = 1;
		const short DoCopy = 0;
		const short DoView = 1;
		const short DoDelete = 100;
		const short DoEdit = 101;
		// Request codes of the ellipsoid editor opened for a new, a viewed and an edited ellipsoid.
		const int NewEllipsoidRequest = 1;
		const int ViewEllipsoidRequest = 2;
		const int EditEllipsoidRequest = 3;

		string[] mStrings;

		public EllipsoidActivity() : base(AppBarOptions.None) { }

		/// <summary>
		/// Strings are loaded before InitializeComponents because it uses mStrings[0]; the mode
		/// falls back to Browse when the extra is absent.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//DEFAULTS
			mStrings = MIRITIA.LanguageManager.LoadStrings("EllipsoidActivity");

			//CHECKOUT PARAMETERS
			mMode = (EllipsoidActivityMode)Intent.GetShortExtra(PARAM_MODE, (short)EllipsoidActivityMode.Browse); //MODE
			mEllipsoid = Intent.GetSerializableExtra(PARAM_ELLIPSOID) as Ellipsoid; // OBJECT

			// VIEW
			SetContentView(Resource.Layout.ellipsoid_list);

			// INIT COMPONENTS
			InitializeComponents();
		}

		/// <summary>
		/// Only bottom bar clicks are handled, and a position means different things per mode. In
		/// Browse, 0 finishes with Ok and no data, and 1 enters Edit. In Edit, 0 goes back to
		/// Browse and 1 opens the editor read-only; other positions do nothing.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				if (mMode == EllipsoidActivityMode.Browse)
				{
					switch (position)
					{
						case DoBack:
							SetResult(Android.App.Result.Ok);
							Finish();
							break;
						case 1:
							SwitchMode();
							break;
					}
				}
				else if (mMode == EllipsoidActivityMode.Edit)
				{
					switch (position)
					{
						case DoCopy:
							SwitchMode();
							break;
						case DoView:
							Intent intent = new Intent(this, typeof(EditEllipsoidActivity));
							intent.PutExtra(EditEllipsoidActivity.PARAM_MODE, (short)EditEllipsoidActivity.EditEllipsoidActivityMode.Browse);
							StartActivityForResult(intent, ViewEllipsoidRequest);
							break;
					}
				}
			}
		}

		/// <summary>
		/// A result is applied only when it is Ok and carries a deserializable Ellipsoid; a cancel
		/// or missing extra leaves the list untouched.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == NewEllipsoidRequest)
			{
				if (resultCode == Android.App.Result.Ok)
				{
					Ellipsoid newObj = data.GetSerializableExtra(EditEllipsoidActivity.PARAM_ELLIPSOID) as Ellipsoid;
					if (newObj != null)
						ProcessNewEllipsoid(newObj);
				}
			}
			else if (requestCode == EditEllipsoidRequest)
			{
				if (resultCode == Android.App.Result.Ok)
				{
					Ellipsoid modifiedObj = data.GetSerializableExtra(EditEllipsoidActivity.PARAM_ELLIPSOID) as Ellipsoid;
					if (modifiedObj != null)
						ProcessEditEllipsoid(modifiedObj);
				}
			}
		}

		/// <summary>
		/// Clears the list shared with the adapter before disposing the adapter.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// ITEMS
			mItems.Clear();
			mAdapter.Dispose();
		}

		/// <summary>
		/// Order matters: the adapter needs mItems, and the scroll needs the adapter attached. The
		/// first bottom bar layout matches the Browse layout FillToolBars builds, and the listener
		/// is registered only once.
		/// </summary>
		private void InitializeComponents()
		{
			// APP BAR
			AppBar.Title = mStrings[0];

			// BOTTOM BAR
			BottomBar.AddButton(Resource.Drawable.ic_exit_to_app_gray_48dp);
			BottomBar.AddButton(Resource.Drawable.ic_mode_edit_gray_48dp);
			BottomBar.RegisterBarListener(this);

			// ITEMS
			mItems = MainActivity.AppActivity.CoordSystems.LoadEllipsoids();

			// ELLIPSOID
			listEllipsoids = FindViewById<ListView>(Resource.Id.list);
			mAdapter = new EllipsoidAdapter(this, mItems, listEllipsoids);
			listEllipsoids.Adapter = mAdapter;
			mAdapter.OnItemClick += selectionAdapt_OnItemClick;
			if (mEllipsoid != null)
			{
				int i = PosicionEllipsoid(mEllipsoid.Name);
				MIRITIA.Components.UI.Utils.EnsureVisible(listEllipsoids, i);
			}

			// MENU
			mMenu = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Auto);
		}

		/// <summary>
		/// Toggles between the two modes, showing mStrings[1] on entering Edit and mStrings[2] on
		/// returning to Browse.
		/// </summary>
		private void SwitchMode()
		{
			if (mMode == EllipsoidActivityMode.Browse)
			{
				mMode = EllipsoidActivityMode.Edit;
				MIRITIA.Core.Toast.MakeText(this, mStrings[1], ToastLength.Long).Show();
			}
			else if (mMode == EllipsoidActivityMode.Edit)
			{
				mMode = EllipsoidActivityMode.Browse;
				MIRITIA.Core.Toast.MakeText(this, mStrings[2], ToastLength.Long).Show();
			}

			mAdapter.NotifyDataSetChanged();
			FillToolBars();
		}

		/// <summary>
		/// Clears and rebuilds the bottom bar for the current mode: two buttons in Browse, three in
		/// Edit.
		/// </summary>
		private void FillToolBars()
		{
			BottomBar.Clear();

			if (mMode == EllipsoidActivityMode.Browse)
			{
				BottomBar.AddButton(Resource.Drawable.ic_exit_to_app_gray_48dp);
				BottomBar.AddButton(Resource.Drawable.ic_mode_edit_gray_48dp);
			}
			else
			{
				BottomBar.AddButton(Resource.Drawable.ic_library_add_gray_48dp);
				BottomBar.AddButton(Resource.Drawable.ic_find_in_page_gray_48dp);
				BottomBar.AddButton(Resource.Drawable.ic_search_gray_48dp);
			}
		}

		/// <summary>
		/// In Browse the tapped ellipsoid is returned under PARAM_ELLIPSOID and the activity
		/// finishes. In Edit nothing is returned.
		/// </summary>
		private void selectionAdapt_OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (mMode == EllipsoidActivityMode.Browse)
			{
				Intent intent = new Intent();
				intent.PutExtra(PARAM_ELLIPSOID, mAdapter.GetItem(e.Position) as Ellipsoid);
				SetResult(Android.App.Result.Ok, intent);
				Finish();
			}
			else if (mMode == EllipsoidActivityMode.Edit)
			{
				Ellipsoid eFile = mAdapter.GetItem(e.Position) as Ellipsoid;
				if (eFile != null)
				{
					if (eFile.UserDefined)
					{
						ProcessPopUp(sender, e.Position);
					}
					else
					{
						DoViewEllipsoid(eFile);
					}

				}
			}
		}

		/// <summary>
		/// Does a linear, exact-match comparison of names and returns the first hit, or
		/// ITEM_NO_SELECTED when no name matches.
		/// </summary>
		private int PosicionEllipsoid(string nombre)
		{
			int pos = AdvanceListViewAdapter.ITEM_NO_SELECTED;
			for (int i = 0; i < mItems.Count; i++)
			{
				if (mItems[i].Name == nombre)
				{
					pos = i;
					break;
				}
			}
			return pos;
		}

		/// <summary>
		/// Opens the editor read-only with StartActivity, so no result comes back.
		/// </summary>
		private void DoViewEllipsoid(Ellipsoid item)
		{
			Intent intent = new Intent(this, typeof(EditEllipsoidActivity));
			intent.PutExtra(EditEllipsoidActivity.PARAM_MODE, (short)EditEllipsoidActivity.EditEllipsoidActivityMode.Browse);
			intent.PutExtra(EditEllipsoidActivity.PARAM_ELLIPSOID, item);
			StartActivity(intent);
		}

		/// <summary>
		/// The position comes from the popup's Tag; out-of-range values are ignored, and the
		/// editor's answer arrives under EditEllipsoidRequest.
		/// </summary>
		private void ProcessEditEllipsoid(int pos)
		{
			if (pos >= 0)
			{
				if (pos < mAdapter.Count)
				{
					Ellipsoid eFile = mAdapter.GetItem(pos) as Ellipsoid;

					Intent intent = new Intent(this, typeof(EditEllipsoidActivity));
					intent.PutExtra(EditEllipsoidActivity.PARAM_MODE, (short)EditEllipsoidActivity.EditEllipsoidActivityMode.Edit);
					intent.PutExtra(EditEllipsoidActivity.PARAM_ELLIPSOID, eFile);
					StartActivityForResult(intent, EditEllipsoidRequest);
				}
			}
		}

		/// <summary>
		/// The store is always updated, but the list entry is replaced only when an item with the
		/// same Name is found.
		/// </summary>
		private void ProcessEditEllipsoid(Ellipsoid modifiedObj)
		{
			// Save in database
			MainActivity.AppActivity.CoordSystems.UpdateEllipsoid(modifiedObj);

			// Update in mListItems and mAdapter
			int i = PosicionEllipsoid(modifiedObj.Name);
			if (i >= 0)
			{
				if (i < mItems.Count)
				{
					mItems[i] = modifiedObj;
					mAdapter.NotifyDataSetChanged();
				}
			}
		}

		/// <summary>
		/// The new item is appended and then sorted with EllipsoidSortClass, and IndexOf finds it
		/// again by reference. For example, an item appended at index 5 may sort to index 2, and
		/// that index is the one scrolled into view.
		/// </summary>
		private void ProcessNewEllipsoid(Ellipsoid newObj)
		{
			// Insert in DB
			MainActivity.AppActivity.CoordSystems.AddEllipsoid(newObj);

			// Insert in mlistItems, sort and show the new item
			mItems.Add(newObj);

			IComparer<Ellipsoid> comparer = new EllipsoidSortClass();
			mItems.Sort(comparer);

			int i = mItems.IndexOf(newObj);
			mAdapter.ClearSelection();
			MIRITIA.Components.UI.Utils.EnsureVisible(listEllipsoids, i);
		}

		/// <summary>
		/// After confirmation, the callback re-reads mMenu.Tag and re-checks the bounds against the
		/// current list. The ellipsoid is fetched before RemoveAt so that its Name is still
		/// available for the store deletion.
		/// </summary>
		private void ProcessDelEllipsoid(int pos)
		{
			if (pos >= 0)
			{
				if (pos < mAdapter.Count)
				{
					MIRITIA.Messages.MessageWarningYesNo(this, mStrings[3], mStrings[4],
						(proc) =>
						{
							if (proc == MIRITIA.Messages.DialogButton.Yes)
							{
								int p = (int)mMenu.Tag;

								if (p >= 0)
								{
									if (p < mAdapter.Count)
									{
										Ellipsoid eFile = mAdapter.GetItem(p) as Ellipsoid;

										//Delete in list
										mItems.RemoveAt(p);

										// Delete in database
										bool b = MainActivity.AppActivity.CoordSystems.DeleteEllipsoid(eFile.Name);

										// Update listview, to adjust selected position
										mAdapter.ClearSelection();

										// Ensure visible
										MIRITIA.Components.UI.Utils.EnsureVisible(listEllipsoids, p);
									}
								}
							}
						});
				}
			}
		}

		/// <summary>
		/// Builds a fresh menu on each call, replacing the previous one. Action ids 0 (edit) and 1
		/// (delete) are added only for user-defined items, and Tag keeps the row position for the
		/// handlers.
		/// </summary>
		private void ProcessPopUp(object view, int pos)
		{
			Ellipsoid item = mAdapter.GetItem(pos) as Ellipsoid;
			if (item != null)
			{
				mMenu = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Auto);

				if (item.UserDefined)
				{
					mMenu.AddPopupItem(new PopupItem(0, mStrings[5], Resources.GetDrawable(Resource.Drawable.ic_arrow_upward_white_24dp)));
					mMenu.AddPopupItem(new PopupItem(1, mStrings[6], Resources.GetDrawable(Resource.Drawable.ic_clear_white_24dp)));
				}

				// Click Listener
				mMenu.SetOnActionItemClickListener(this);
				mMenu.SetOnDismissListener(this);

				mMenu.Tag = pos;
				mMenu.Show(view as View);
			}
		}

		#region IActionItemClickListener Members

		/// <summary>
		/// Dispatches on the ids given in ProcessPopUp, passing on the row position stored in the
		/// menu's Tag.
		/// </summary>
		public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
		{
			switch (actionId)
			{
				case 0:
					mAdapter.ClearSelection();
					int i = (int)mMenu.Tag;
					ProcessEditEllipsoid(i);
					break;
				case 1:
					int j = (int)mMenu.Tag;
					ProcessDelEllipsoid(j);
					break;
			}
		}


		#endregion

		#region IPopupDismissListener Members

		/// <summary>
		/// Clears the row highlight when the popup closes without an action.
		/// </summary>
		public void OnPopupDismiss()
		{
			mAdapter.ClearSelection();
		}

		#endregion
	}
}
