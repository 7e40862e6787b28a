/*
 * Lists the saved NTRIP server profiles for an instrument profile, and lets the user add, edit and
 * delete them. The screen loads the profiles into an ArrayList that the row adapter shares. Add
 * and edit open NewNTRIPServer for a result, and the returned profile is appended or replaces a
 * row. Deletes from a row popup, a swipe or multi-delete mode change that same list. Every change
 * sets a flag, and the list is written back only when the user leaves with the back button.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Bluetooth;

using Java.IO;

using System.Collections;

using XPAD.Instruments;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Utils = MIRITIA.Components.UI.Utils;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;


namespace XPAD.Settings
{
	// The NTRIP types are the GPS part's (MIRITIA.Instruments.GPS), not this app's XPAD.GPS.
	using GPS = MIRITIA.Instruments.GPS;
	/// <summary>
	/// Screen activity that holds the profile list, the adapter over it and the row popup menu, and
	/// handles the bottom bar, the popup and the swipe-delete events.
	/// </summary>
	[Activity (Label = "NTRIPServer")]			
	public class NTRIPServers : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
	{
		public const string PARAM_PROFILE_ID = "_id";
		/// <summary>
		/// Request codes passed to StartActivityForResult so OnActivityResult can tell an add
		/// result from an edit result.
		/// </summary>
		public const int RC_NTRIP_NEW 		= 1;	
		public const int RC_NTRIP_EDIT 		= 2;	

		// The ids of a row's popup items and of the menu's quick actions (the menu handler reads
		// select all as 0 and deselect all as 1).
		private const int EDIT = 1;
		private const int DELETE = 2;
		private const int CHECK_ALL = 0;
		private const int UNCHECK_ALL = 1;
		private const int ACTIVATE_SELECTION = 0;

		/// <summary>
		/// Bottom bar button indexes; they match the order of the AddButtonWithImage calls in
		/// OnCreate: back 0, menu 1, delete 2, add 3.
		/// </summary>
		private const int BB_BACK			= 0;
		private const int BB_MENU			= 1;
		private const int BB_DELELTE		= 2;
		private const int BB_ADD			= 3;

		/// <summary>
		/// The profile list; the adapter is built over this same ArrayList, so changes here change
		/// the rows shown.
		/// </summary>
		private ArrayList 				mListProfiles;

		private NTRIPServerListAdapter	mListAdapter;
		private TextView				mEmptyListTextView;
		private ListView				mListView;

		private MIRITIA.Components.UI.PopupMenu	mPopupMenu;							// Create the popup menu
		private int						mNTRIPServerType;

		/// <summary>
		/// Set by add, edit and delete; the back button saves the list only when this is true.
		/// </summary>
		private bool					mListChanged;

		/// <summary>
		/// Localized strings for this screen; internal so the nested adapter can read labels
		/// through its parent.
		/// </summary>
		internal string[]				strings;

		public NTRIPServers() : base (AppBarOptions.None)
		{
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The instrument profile id falls back to the generic receiver when the caller sends none,
			// and it is passed on unchanged to every add and edit screen.
			mNTRIPServerType = Intent.GetIntExtra (PARAM_PROFILE_ID, InstrumentsProfiles.ID_GPS_NMEA_GENERIC);

			SetContentView (Resource.Layout.NTRIPServers);

			strings = MIRITIA.LanguageManager.LoadStrings ("NTRIPServers");

			AppBar.Title = strings [AppResource.SETTINGS_NTRIPSETTINGS];

			BottomBar.AddButtonWithImage (Resource.Drawable.back, strings[AppResource.COMMON_BACK]);
			BottomBar.AddButtonWithImage (Resource.Drawable.meatballs, strings[AppResource.COMMON_MENU]);
			BottomBar.AddButtonWithImage (Resource.Drawable.icn_delete, strings[AppResource.COMMON_DELETE]);
			BottomBar.AddButtonWithImage (Resource.Drawable.icn_add, strings[AppResource.COMMON_ADD]);
			BottomBar.RegisterBarListener (this); 								
			BottomBar.SetButtonVisibility (BB_DELELTE, ViewStates.Gone);

			mListProfiles	= new ArrayList ();
			// Fills the shared list before the adapter is created over it.
			XPAD.Instruments.InstrumentsProfiles.LoadNTRIPServersList (mListProfiles);

			mEmptyListTextView = FindViewById<TextView> (Resource.Id.emptyListTextView);
			mEmptyListTextView.Text = strings[AppResource.SETTINGS_EMPTYNTRIPSERVERPROFILES];

			mListView = FindViewById<ListView> (Resource.Id.listView);
			// The activity is both the parent and the context; the adapter also keeps the parent
			// to read its strings.
			mListAdapter = new NTRIPServerListAdapter (this, this, mListView, mListProfiles, Resource.Layout.NTRIPServerRow);
			mListAdapter.DeleteWithSwipe = true;
			mListAdapter.MultiDelete = true;
			mListAdapter.OnContextButtonClick += ContextButton_OnTouch;		// Associate the edit context button click function to the listview self-made event handler method
			mListAdapter.OnDeleteButtonClick += DeleteButton_OnTouch;	// Self-made long->Event handler method association
			mListAdapter.OnStateChange += OnAdapterStateChange;
			mListAdapter.OnItemClick += EditConfiguration;
			mListView.Adapter = mListAdapter;

			// Besides the menu items, the popup's Tag holds the row position that the edit and
			// single-delete handlers read later.
			mPopupMenu = new MIRITIA.Components.UI.PopupMenu (this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);			// Set up a popup dialog box for the context button of the listview above: an alternative to the conventional pop-up menu. Tag is assigned to a popup, by which every instance of this menu knows which data row is clicked on
			mPopupMenu.AddPopupItem (new PopupItem( EDIT, strings [AppResource.COMMON_EDIT], Resources.GetDrawable( Resource.Drawable.icn_edit )));
			mPopupMenu.AddPopupItem (new PopupItem( DELETE, strings [AppResource.COMMON_DELETE], Resources.GetDrawable( Resource.Drawable.icn_delete )));
			mPopupMenu.SetOnActionItemClickListener (this);
			mPopupMenu.SetOnDismissListener (this);

			// Sets the empty-list text, list visibility and delete button from the loaded count.
			ConfigureViews ();
		}

		///////////////////////////////////////////////////////////////////////////////
		#region Toolbar
		public void OnBarItemClicked( ToolBar sender, int position )
		{
			if (sender == BottomBar) {
				switch( position )
				{
					case BB_BACK: 
						// In multi-delete mode, back only clears the selection and the screen
						// stays open.
						if ( mListAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete ) {
							mListAdapter.ClearSelection();
						} else {
							SetResult( Result.Ok );
							Finish();

							// The list is saved after Finish is called, and only if something
							// changed.
							if ( mListChanged )
								XPAD.Instruments.InstrumentsProfiles.SaveNTRIPServersList(mListProfiles);
						}
						break;

					case BB_MENU:
						// The menu offers select all and deselect all in multi-delete mode, and
						// only a select action otherwise.
						if ( mListAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete ) {
							List<QuickAction> quickActions = new List<QuickAction> ();
							quickActions.Add (new QuickAction (Resources.GetDrawable (Resource.Drawable.checked_all), strings [AppResource.COMMON_SELECTALL_DOTTED], CHECK_ALL));
							quickActions.Add (new QuickAction (Resources.GetDrawable (Resource.Drawable.unchecked_all), strings [AppResource.COMMON_DESELECTALL_DOTTED], UNCHECK_ALL));
							Dialogs.DialogMenuList (this, strings [AppResource.SETTINGS_ACTIONS], quickActions, true, true, Resources.GetDimensionPixelSize (Resource.Dimension.listAppBarIconSize), MenuListItemOnTouch);

						} else {
							List<QuickAction> quickActions = new List<QuickAction> ();
							quickActions.Add (new QuickAction (Resources.GetDrawable (Resource.Drawable.checked_box), strings [AppResource.COMMON_SELECT_DOTTED], ACTIVATE_SELECTION));
							Dialogs.DialogMenuList (this, strings [AppResource.SETTINGS_ACTIONS], quickActions, true, true, Resources.GetDimensionPixelSize (Resource.Dimension.listAppBarIconSize), MenuListItemOnTouch);
						}
						break;

					case BB_DELELTE:
						// With nothing checked, delete does nothing.
						if ( mListAdapter.CheckedItems.Count > 0 ) {
							Messages.MessageWarningYesNo (this, strings [AppResource.COMMON_CONFIRMATION], strings [AppResource.SETTINGS_CONFIRM_DELETE_ITEM], MessageDeleteMultiple_DialogButton);
						}
						break;

					// The add screen gets the new flag and the instrument profile id, but no index
					// or profile object.
					case BB_ADD: 											// New configuration, typing '+'
						Intent	intent = new Intent (this, typeof( NewNTRIPServer ));
						intent.PutExtra (NewNTRIPServer.PARAM_NTRIP_NEW, true);
						intent.PutExtra (NewNTRIPServer.PARAM_PROFILE_ID, mNTRIPServerType);
						StartActivityForResult (intent, RC_NTRIP_NEW);
						break;
				}
			}
		}
		#endregion

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if (requestCode == RC_NTRIP_NEW) {
				if (resultCode == Result.Ok) {
					mListChanged = true;
					// A null or non-profile extra is ignored, though the list is still marked as
					// changed.
					GPS.NTRIPServer profile = data.GetSerializableExtra( NewNTRIPServer.PARAM_NTRIP_OBJ) as GPS.NTRIPServer;
					if (profile != null) {
						int newId = mListProfiles.Add( profile );
						mListAdapter.ClearSelection();
						// A new profile is appended, so the list scrolls to the last row, Count -
						// 1.
						Utils.EnsureVisible (mListView, mListProfiles.Count - 1);
						ConfigureViews ();
					}
				}
			} else if (requestCode == RC_NTRIP_EDIT) {
				if (resultCode == Result.Ok) {
					// The edit screen returns the row index it was given; a missing extra gives -1,
					// so the result is then ignored.
					int position = data.GetIntExtra( NewNTRIPServer.PARAM_NTRIP_INDEX, -1);
					GPS.NTRIPServer profile = data.GetSerializableExtra( NewNTRIPServer.PARAM_NTRIP_OBJ) as GPS.NTRIPServer;
					if (position >= 0 ) {
						// The returned profile replaces the row in place, but only when the index
						// is in range and the object is a profile.
						if ( position < mListProfiles.Count && profile != null) {
							mListChanged = true;
							mListProfiles[position] = profile;
						}
					}
				}
				// On an edit result, the selection is cleared whatever the result code.
				mListAdapter.ClearSelection ();
			}
		}

		/// <summary>
		/// The empty text and the list are shown in turn by the adapter count; for example, 0
		/// profiles shows the text and hides the list.
		/// </summary>
		private void ConfigureViews( )
		{
			if ( mListAdapter.Count > 0)
			{
				mEmptyListTextView.Visibility = ViewStates.Gone;
				mListView.Visibility = ViewStates.Visible;
			} 
			else 
			{
				mEmptyListTextView.Visibility = ViewStates.Visible;
				mListView.Visibility = ViewStates.Gone;
			}

			ConfigureDeleteButton ();
		}

		private void ConfigureDeleteButton( )					// Show the delete button only if there are one or more items
		{
			if (mListProfiles.Count > 0) 
			{
				BottomBar.SetButtonVisibility (BB_DELELTE, ViewStates.Visible);
			}
			else
			{
				BottomBar.SetButtonVisibility (BB_DELELTE, ViewStates.Gone);
			}
		} 

		/// <summary>
		/// The position is the index in the quick action list: 0 is select all and 1 is deselect
		/// all in multi-delete mode. In normal mode any item switches the adapter into multi-delete
		/// mode.
		/// </summary>
		private void MenuListItemOnTouch (int position)
		{
			if (mListAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete) {
				switch (position) {
				case 0:
					mListAdapter.SelectAll ();
					break;
				case 1:
					mListAdapter.DeselectAll ();
					break;
				}
			} else {
				mListAdapter.SetMultiDeleteMode ();
			}
		}

		private void MessageDeleteMultiple_DialogButton (MIRITIA.Messages.DialogButton value) {
			if (value == Messages.DialogButton.Yes) {
				mListChanged = true;
				int cnt = mListAdapter.CheckedItems.Count;
				// Each checked item is removed by reference with ArrayList.Remove, which drops the
				// first equal entry, so rows shifting as others go does not change which profiles
				// are removed.
				for (int i = cnt - 1; i >= 0; i-=1) {
					GPS.NTRIPServer ntr = mListAdapter.CheckedItems[i] as GPS.NTRIPServer;
					if ( ntr != null ) {
						mListProfiles.Remove( ntr );
					}
				}
				mListAdapter.ClearSelection ();
				// After a bulk delete the list scrolls back to the top.
				Utils.EnsureVisible (mListView, 0);
				ConfigureViews ();
			}
		}

		private void EditConfiguration (object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			// Row taps open the editor only in normal state, so taps while selecting rows do not.
			if (mListAdapter.State == AdvanceListViewAdapter.AdapterState.Normal) {		
				EditConfiguration (e.Position);
			}
		}

		/// <summary>
		/// Out-of-range positions are ignored; the editor gets the row index back in its result and
		/// uses it to replace the right entry.
		/// </summary>
		private void EditConfiguration (int position)
		{
			if (position >= 0) {
				if (position < mListProfiles.Count) {
					GPS.NTRIPServer config = mListProfiles [position] as GPS.NTRIPServer;
					Intent intent = new Intent (this, typeof( NewNTRIPServer ));
					intent.PutExtra( NewNTRIPServer.PARAM_NTRIP_NEW, false);
					intent.PutExtra(NewNTRIPServer.PARAM_NTRIP_INDEX, position);
					intent.PutExtra(NewNTRIPServer.PARAM_NTRIP_OBJ, config);
					intent.PutExtra(NewNTRIPServer.PARAM_PROFILE_ID, mNTRIPServerType);
					StartActivityForResult (intent, RC_NTRIP_EDIT);
				}
			}
		}

		/// <summary>
		/// Only asks for confirmation, naming the profile; the removal happens in
		/// MessageDelete_DialogButtonCheck, which reads the row from mPopupMenu.Tag, not from this
		/// argument, so Tag must already hold the position.
		/// </summary>
		private void DeleteConfigurationFromPopupMenu( int position )
		{
			if (position >= 0) {
				if (position < mListProfiles.Count) {
					GPS.NTRIPServer config = mListProfiles [position] as GPS.NTRIPServer;
					Messages.MessageWarningYesNo (this, strings[AppResource.COMMON_CONFIRMATION],
						strings[AppResource.SETTINGS_CONFIRM_DELETE_ITEM] + Common.CRCR + Common.CODESTART + config.Name + Common.CODEEND, MessageDelete_DialogButtonCheck);
				}
			}
		}
			
		private void MessageDelete_DialogButtonCheck (Messages.DialogButton value)
		{
			if (value == Messages.DialogButton.Yes) {
				mListChanged = true;
				// Tag was set either by PopupMenuRowElement or by DeleteButton_OnTouch before the
				// dialog was shown.
				int tag = (int) mPopupMenu.Tag;
				if (tag >= 0 && tag < mListProfiles.Count) {
					GPS.NTRIPServer config = mListProfiles [tag] as GPS.NTRIPServer;
					mListProfiles.Remove (config);
					((BaseAdapter)mListAdapter).NotifyDataSetChanged ();
					// Keeps the list near where the removed row was.
					Utils.EnsureVisible (mListView, tag);
					ConfigureViews ();
				}
			} else {
				// Choosing no drops the row highlight that was set when the popup opened.
				mListAdapter.ClearSelection ();
			}
		}


		private void ContextButton_OnTouch (object sender, EventArgs e) {
			// The button sits inside the row view, so its parent gives the list position of that
			// row.
			View p = ((View)sender).Parent as View;
			int position = mListView.GetPositionForView (p);
			mListAdapter.ClearSelection ();
			// The row stays highlighted while its popup is open; OnPopupDismiss clears it.
			mListAdapter.SetSelectedItem (position);
			PopupMenuRowElement (sender, position);
		}

		private void DeleteButton_OnTouch (object sender, EventArgs e) {
			View p = ((Button)sender).Parent as View;
			int position = mListView.GetPositionForView (p);
			// Stores the row in the popup's Tag so the shared delete confirmation can find it.
			mPopupMenu.Tag = position;
			DeleteConfigurationFromPopupMenu (position);
		}

		/// <summary>
		/// Hides back and menu while the adapter is in multi-select state and shows them again in
		/// normal state; other states leave the buttons as they are.
		/// </summary>
		void OnAdapterStateChange (MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState state) {
			if (state == AdvanceListViewAdapter.AdapterState.Normal) {
				BottomBar.SetButtonVisibility (BB_BACK, ViewStates.Visible);
				BottomBar.SetButtonVisibility (BB_MENU, ViewStates.Visible);
			} else if (state == AdvanceListViewAdapter.AdapterState.MultiSelect) {
				BottomBar.SetButtonVisibility (BB_BACK, ViewStates.Gone);
				BottomBar.SetButtonVisibility (BB_MENU, ViewStates.Gone);
			}
		}

		private void PopupMenuRowElement(object sender, int position) {
			mPopupMenu.Tag = position;
			mPopupMenu.Show ((View)sender);
		}

		/// <summary>
		/// Both actions read the row position that PopupMenuRowElement stored in Tag when the popup
		/// opened.
		/// </summary>
		public void OnPopUpMenuItemClick (PopupWindows source, int pos, int actionId) {
			switch (actionId) {
			case EDIT:
				int positionEdit = (int) mPopupMenu.Tag;
				EditConfiguration (positionEdit);
				break;
			case DELETE:
				int positionDelete = (int)mPopupMenu.Tag;
				DeleteConfigurationFromPopupMenu (positionDelete);
				break;
			}
		}


		public void OnPopupDismiss () {
			mListAdapter.ClearSelection ();
		}
		#region NTRIPServer Adapter
		/// <summary>
		/// Row adapter over the shared profile list that fills each row's icon, name and connection
		/// text.
		/// </summary>
		private class NTRIPServerListAdapter : AdvanceListViewAdapter {			// self-made data adapter
			private NTRIPServers			mParent;

			public NTRIPServerListAdapter( NTRIPServers parent, Context context, ListView listView, System.Collections.ArrayList aList, int layoutId )
				: base( (Activity)parent, context, listView, aList, layoutId) { 
				mParent = parent;
			}

			// Overrides GetView, fills the row with the server data
			public override View GetView (int position, View convertView, ViewGroup parent) {
				// The base adapter makes or reuses the row view; this override only fills in the
				// fields.
				View view = base.GetView (position, convertView, parent);
				if (view != null) {
					GPS.NTRIPServer ntrip = GetItem (position) as GPS.NTRIPServer;
					ImageView image = view.FindViewById<ImageView> (Resource.Id.serverIconImageView);
					image.SetImageResource (Resource.Drawable.gpsicon);
					TextView name = view.FindViewById<TextView> (Resource.Id.serverNameTextView);
					TextView value = view.FindViewById<TextView> (Resource.Id.serverDescTextView);
					name.Text = ntrip.Name;
					// IP mode shows only the address; NTRIP mode also shows the service provider,
					// and any other mode shows address and port, with HTML_SPAN separators.
					if (ntrip.NetworkMode == GPS.NetworkMode.IP) {
						value.Text = mParent.strings[AppResource.SETTINGS_IP] + ntrip.IP;
					} else if (ntrip.NetworkMode == GPS.NetworkMode.NTRIP) {
						value.Text = mParent.strings[AppResource.SETTINGS_IP] + ntrip.ServiceProvider + Common.HTML_SPAN + mParent.strings[AppResource.SETTINGS_PORT] + ntrip.IP + Common.HTML_SPAN + mParent.strings[AppResource.SETTINGS_PORT] + Common.HTML_SPAN + ntrip.Port;
					} else {
						value.Text = mParent.strings[AppResource.SETTINGS_IP] + ntrip.IP + Common.HTML_SPAN + mParent.strings[AppResource.SETTINGS_PORT] + Common.HTML_SPAN + ntrip.Port;
					}
				}
				return view;
			}
		}
		#endregion
	}
}
