/*
 * Android screen that lists the coordinate systems of the country chosen in a dropdown. In Browse
 * mode a tap returns the chosen system to the caller. In Edit mode the user can add, edit or
 * delete user-defined systems through CartographicSystemActivity, started with request code 0x001
 * for add and 0x002 for edit; OnActivityResult writes each result to both the store and the shown
 * list. Loading a country runs inside a WaitingDialogTask: the background step fills a separate
 * list, and the completion step copies it into systemsList, the same list instance the adapter
 * draws from. The popup menu keeps the tapped row position in its Tag, which the edit and delete
 * handlers read back later.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.CoordTransf;
using MIRITIA.Components.UI;

using MIRITIA.Dialogs;

using Android.Content.PM;
using Android.Content.Res;
using Android.Views.InputMethods;
using Android.Graphics;

using PopupMenu = MIRITIA.Components.UI.PopupMenu;
using Utils = MIRITIA.Components.UI.Utils; // also the name of a class in MIRITIA.Core

namespace XPAD.CoordSystems
{
	[Activity(Label = "CartographicSystems")]			
	public class CartographicSystemsActivity : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
	{
        /// <summary>
        /// Intent extra keys; PARAM_MODE carries a CartographicSystemsActivityMode as a short.
        /// </summary>
        public const string PARAM_MODE = "_mode";
        public const string PARAM_SYSTEM = "_obj";

        /// <summary>
        /// Browse hides the per-row go-to icon and returns a tapped system; Edit shows the icon and
        /// opens rows for changes.
        /// </summary>
        public enum CartographicSystemsActivityMode { Browse, Edit };

        /// <summary>
        /// Indices into languageStrings, which OnCreate loads; some of them share a slot.
        /// </summary>
        private const short LOC_TITLE				= 0;
        private const short LOC_MSG_NOTELIST_SEL	= 1;
        private const short LOC_MSG_SELECT			= 1;
        private const short LOC_MSG_NOPICKLIST		= 0;
        private const short LOC_LIST				= 1;

        /// <summary>
        /// Action ids given to popup items and matched again in OnPopUpMenuItemClick.
        /// </summary>
        private const short POPUP_EDIT				= 100;
        private const short POPUP_DELETE			= 101;
		
        private PanelLabelInput textEditCountryFilter;
		private PanelLabelInput textEditFilter;
		private PanelComboInput comboCountries;
		private ListView listView;
		private SystemAdapter adapter;
		/// <summary>
		/// Same instance the adapter holds, so changes show after NotifyDataSetChanged.
		/// </summary>
		private List<CoordSystem> systemsList;
		/// <summary>
		/// Hand-off from the background load to the completion callback; null when no load is
		/// pending.
		/// </summary>
		private List<CoordSystem> loadedSystemsList;
		private CartographicSystemsActivityMode activityMode;
		private PopupMenu actionItemPopUpMenu;

		private string[] languageStrings;		

		public CartographicSystemsActivity() : base(AppBarOptions.None)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            languageStrings = MIRITIA.LanguageManager.LoadStrings("XPAD/COORDSYSTEMS/CARTOGRAPHICSYSTEMS");
			// With no mode extra the screen opens in Browse.
			activityMode = (CartographicSystemsActivityMode)(Intent.GetShortExtra(PARAM_MODE, (short)CartographicSystemsActivityMode.Browse));
			// The layout must be set before LoadUI, because LoadUI finds its views by id.
			SetContentView(Resource.Layout.CartographicSystems);
			LoadUI();
		}

		/// <summary>
		/// position is the index of the button in the order it was added by LoadUI or
		/// UpdateAppBarMode, so both switches depend on that order.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{			
				switch (activityMode)
				{
					case CartographicSystemsActivityMode.Browse:
                        switch (position)
                        {
                            // Returns Ok with no system attached; only a row tap in
                            // OnListViewClicked sends a system back.
                            case 0:
                                // Ok
                                SetResult(Result.Ok);
                                this.Finish();
                                break;
								
							case 1:
                                //Edit
                                ToggleActivityMode();
                                break;
                        }
						break;

					case CartographicSystemsActivityMode.Edit:
                        switch (position)
                        {
                            case 0:
                               	// Edit
								ToggleActivityMode();
                                break;
							
							case 2:
                            // Add
                            var intent = new Intent(this, typeof(CartographicSystemActivity));
                            // A new system is opened in Edit mode; the result comes back under
                            // 0x001 and is handled by AddCoordSystem.
                            intent.PutExtra(PARAM_MODE, (short)CartographicSystemActivity.CartographicSystemMode.Edit);
                            StartActivityForResult(intent, 0x001);
                            break;
                        }
						break;
				}
			}
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			// Assumes LoadUI ran, since it creates both systemsList and adapter.
			systemsList.Clear ();
			adapter.Dispose ();
		}
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			// 0x001 Add this CS to the local list and clear selection.
            if (requestCode == 0x001)
            {
                if (resultCode == Result.Ok)
                {
                    // Any other result code than Ok only clears the selection, so the tapped row
                    // stops looking selected.
                    CoordSystem cs = data.GetSerializableExtra (CartographicSystemActivity.PARAM_SYSTEM) as CoordSystem;
                    if (cs!=null)
					{
					   AddCoordSystem (cs);
					}
                }
                else
                {
					adapter.ClearSelection ();
                }

            }
            else if (requestCode == 0x002)
            {
				if (resultCode == Result.Ok)
				{
					CoordSystem cs = data.GetSerializableExtra(CartographicSystemActivity.PARAM_SYSTEM ) as CoordSystem;   
 					// The index comes back as it was sent by Edit(int); the default -1 fails the
 					// range check, so a missing index skips the update.
 					int originalPosition = data.GetIntExtra(CartographicSystemActivity.PARAM_INDEX, -1);

					if ((cs != null) && ((originalPosition >= 0) && (originalPosition < systemsList.Count)))
					{
						EditCoordSystem(originalPosition, cs);
					}
				}
                else
				{
					adapter.ClearSelection();
				}
            }
		}

		private void LoadUI()
		{
			// Format Page Title
			AppBar.Title = languageStrings [LOC_TITLE];

			// Bar buttons
			BottomBar.AddButton(BottomBarButton.OK);
			// Button order fixes the positions: OK is 0, Edit is 1, Add is 2.
			BottomBar.AddButton(BottomBarButton.Edit);
			BottomBar.AddButton(BottomBarButton.Add);
			BottomBar.RegisterBarListener(this);

			// UI components
			// Country filter
			textEditCountryFilter = FindViewById <PanelLabelInput>(Resource.Id.CartographicSystems_textEditCountryFilter);
            
			// Country name filter
            textEditFilter = FindViewById <PanelLabelInput>(Resource.Id.CartographicSystems_textEditFilter);
			
			// Dropdown with the available country CS databases
			comboCountries = FindViewById <PanelComboInput>(Resource.Id.CartographicSystems_comboCountries);
			
			// CS list
            listView = FindViewById<ListView>(Resource.Id.CartographicSystems_listView);
			
			textEditCountryFilter.Caption = languageStrings[LOC_MSG_SELECT];
			textEditFilter.Caption = languageStrings[LOC_LIST];
			
			// Each country selection reloads the list in the background through OnCountrySelected.
			comboCountries.ComboComponent.ItemSelected += OnCountrySelected;
			
			// Create data adapter
			systemsList = new List<CoordSystem>();
			// The adapter keeps a reference to systemsList rather than a copy, so every later
			// change to the list must be followed by NotifyDataSetChanged or a selection reset.
			adapter = new SystemAdapter (this, systemsList, listView);
			
			// Add data adapter to list view
            listView.Adapter = adapter;
			// Row taps go through the adapter's event, not the ListView's.
			adapter.OnItemClick += OnListViewClicked;

			// Prepare the popup menu
			actionItemPopUpMenu = new PopupMenu(this, PopupMenu.PopupAnchor.Left);


            // Runs last, because filling the combo can lead to OnCountrySelected, which needs
            // adapter and systemsList to exist.
            LoadComboCountries();
		}

		/// <summary>
		/// Flips the mode and shows a toast. NotifyDataSetChanged makes GetView redraw every row
		/// with the go-to icon set for the new mode, then the bottom bar is rebuilt.
		/// </summary>
		private void ToggleActivityMode()
		{
			if (activityMode == CartographicSystemsActivityMode.Browse)
			{
				activityMode = CartographicSystemsActivityMode.Edit;

				MIRITIA.Core.Toast.MakeText(this, languageStrings[LOC_MSG_NOTELIST_SEL], ToastLength.Long).Show();
			}
			else if (activityMode == CartographicSystemsActivityMode.Edit)
			{
				activityMode = CartographicSystemsActivityMode.Browse;

				MIRITIA.Core.Toast.MakeText(this, languageStrings[LOC_MSG_SELECT], ToastLength.Long).Show();
			}

			adapter.NotifyDataSetChanged();

			UpdateAppBarMode();
		}

		private void UpdateAppBarMode()
		{
			// Clearing and re-adding keeps the button positions that OnBarItemClicked switches on.
			BottomBar.Clear();

			if (activityMode == CartographicSystemsActivityMode.Browse)
			{
				BottomBar.AddButton(BottomBarButton.OK);
				BottomBar.AddButton(BottomBarButton.Edit);
				BottomBar.AddButton(BottomBarButton.Add);
			}
			else
			{
				BottomBar.AddButton(BottomBarButton.Edit);
				BottomBar.AddButton(BottomBarButton.Edit);
				BottomBar.AddButton(BottomBarButton.Add);
			}
		}

		private void LoadComboCountries()
		{
			// The store's country list; the user-defined group is put at the front when it is
			// missing, and then index 0 becomes the initial selection.
			List<string> countryList = MainActivity.AppActivity.CoordSystems.LoadCountries();

			if (countryList.IndexOf(CoordSystem.USER_SYSTEMS) < 0)
			{
				countryList.Insert(0, CoordSystem.USER_SYSTEMS);
			}

			if (countryList.Count > 0)
			{				
				comboCountries.ComboComponent.SetSpinner(comboCountries.Caption, countryList.ToArray(), 0);
			}
			else
			{
				comboCountries.ComboComponent.Enabled = false;
			}
		}

		private void OnCountrySelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Shows a waiting dialog using strings 3 and 4; CountrySelected_LongProcess runs
			// first, then CountrySelected_Complete. Execute passes one empty parameter, which the
			// long process ignores.
			var waitingDialog = new WaitingDialogTask(this, languageStrings[3], languageStrings[4], CountrySelected_LongProcess, CountrySelected_Complete);
			waitingDialog.Execute("");
		}

		/// <summary>
		/// Reads the combo text for the current country, loads its systems into a fresh list and
		/// parks it in loadedSystemsList; returns true whatever the load produced.
		/// </summary>
		private bool CountrySelected_LongProcess(WaitingDialogTaskUpdateMessage updateMessageCB, params Java.Lang.String[] cbParams)
		{
			// Fills a separate list off the UI thread; the shared systemsList that the adapter
			// reads is only updated in the completion callback.
			var loaded = new List<CoordSystem>();
			MainActivity.AppActivity.CoordSystems.LoadCoordSystems(comboCountries.ComboComponent.Text, loaded);
			loadedSystemsList = loaded;
			return true;
		}

		/// <summary>
		/// Replaces the shown list with the parked one, then nulls it so a later completion with no
		/// new load keeps the current list; success is not checked.
		/// </summary>
		private void CountrySelected_Complete(bool success)
		{		
			if (loadedSystemsList != null)
			{
				systemsList.Clear();
				systemsList.AddRange(loadedSystemsList);
				loadedSystemsList = null;
			}
			adapter.NotifyDataSetChanged();
		}

		private void OnListViewClicked(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Browse: returns the tapped item under PARAM_SYSTEM and closes the screen.
			if (activityMode == CartographicSystemsActivityMode.Browse)
            {
                Intent intent = new Intent();
                intent.PutExtra(CartographicSystemActivity.PARAM_SYSTEM, adapter.GetItem(e.Position) as CoordSystem);
                SetResult(Result.Ok, intent);
                this.Finish();
            }
            else if (activityMode == CartographicSystemsActivityMode.Edit)
            {
                var cs = adapter.GetItem(e.Position) as CoordSystem;

                if (cs != null)
				{
					// User-defined systems get the edit/delete popup; predefined ones open
					// read-only.
					if (cs.UserDefined == true)
					{
						ShowCoordSystemPopup(sender as View, e.Position);
					}
					else 
					{
						Edit(cs); 
					}
                }
            }
		}

		/// <summary>
		/// Linear search by Name; returns the first match or -1.
		/// </summary>
		private int FindOnList(string name)
		{
			int res = -1;
			for (int i = 0; i < systemsList.Count; i++)
			{
				if (systemsList[i].Name == name)
				{
					res = i;
					break;
				}
			}

			return res;
		}

		/// <summary>
		/// Opens a predefined system in Browse mode with StartActivity, so no result comes back.
		/// </summary>
		private void Edit(CoordSystem cs)
		{
			var intent = new Intent(this, typeof(CartographicSystemActivity));
            intent.PutExtra(CartographicSystemActivity.PARAM_MODE, (short)CartographicSystemActivity.CartographicSystemMode.Browse);
			intent.PutExtra(CartographicSystemActivity.PARAM_SYSTEM, cs);
            StartActivity(intent);
		}

		/// <summary>
		/// Ignores out-of-range positions; sends the index along so the 0x002 result can find the
		/// row again.
		/// </summary>
		private void Edit(int position)
		{
			if (position >= 0) 
			{
				if (position < adapter.Count)
				{
					var cs = adapter.GetItem(position) as CoordSystem;
					var intent = new Intent(this, typeof(CartographicSystemActivity));

					intent.PutExtra(CartographicSystemActivity.PARAM_MODE, (short)CartographicSystemActivity.CartographicSystemMode.Edit);
					intent.PutExtra(CartographicSystemActivity.PARAM_SYSTEM, cs);
					intent.PutExtra(CartographicSystemActivity.PARAM_INDEX, position);

					StartActivityForResult(intent, 0x002);
				}
			}
		}

		/// <summary>
		/// Deletes the stored entry under the old name before storing the new system, so a renamed
		/// system does not leave its old entry behind. Both calls use the country currently shown
		/// in the combo.
		/// </summary>
		private void EditCoordSystem(int listPosition, CoordSystem theSystem)
		{
			if (listPosition >= 0)
			{
				if (listPosition < systemsList.Count)
				{
					MainActivity.AppActivity.CoordSystems.DeleteCoordSystem(comboCountries.ComboComponent.Text, systemsList[listPosition].Name);
					
                    systemsList[listPosition] = theSystem;

                    MainActivity.AppActivity.CoordSystems.AddCoordSystem(comboCountries.ComboComponent.Text, systemsList[listPosition]);

					adapter.NotifyDataSetChanged();
				}
			}
		}


		/// <summary>
		/// Stores the system for the current country, appends it, sorts, then looks it up by name
		/// to scroll to it. Example: [A, C] plus B sorts to [A, B, C] and FindOnList gives 1; with
		/// a duplicate name the first match wins.
		/// </summary>
		private void AddCoordSystem (CoordSystem theSystem)
		{
			MainActivity.AppActivity.CoordSystems.AddCoordSystem(comboCountries.ComboComponent.Text, theSystem);
			systemsList.Add (theSystem);

			IComparer<CoordSystem> systemSortClass = new CoordSystemSortClass ();
			systemsList.Sort (systemSortClass);

			int positionOnList = FindOnList (theSystem.Name);

			adapter.ClearSelection ();
			Utils.EnsureVisible(listView, positionOnList);
		}

		/// <summary>
		/// Asks only for a position in range; the answer handler reads the row from the popup Tag,
		/// because the callback receives only the button.
		/// </summary>
		private void DeleteConfirmation(int position)
		{
			if (position >= 0) 
			{
				if (position < adapter.Count)
				{
					Messages.MessageWarningYesNo(this, languageStrings[6], languageStrings[7], DeleteConfirmation_Result);
				}
			}
		}

		private void DeleteConfirmation_Result(MIRITIA.Messages.DialogButton button)
		{
			if (button == Messages.DialogButton.Yes) 
			{
				// Tag was set as an int by ShowCoordSystemPopup.
				int position = (int)actionItemPopUpMenu.Tag;

				if (position >= 0) 
				{
					if (position < adapter.Count)
					{
						// The item is fetched before RemoveAt, which shifts later rows down.
						var cs = adapter.GetItem(position) as CoordSystem;
						systemsList.RemoveAt(position);
						MainActivity.AppActivity.CoordSystems.DeleteCoordSystem(comboCountries.ComboComponent.Text, cs.Name);

						adapter.ClearSelection ();						
						// Scrolls to the index the removed row had, which now holds the next row.
						Utils.EnsureVisible(listView, position);
					}
				}
			}
		}

		/// <summary>
		/// Builds a new menu on each call, adds items only for user-defined systems, and stores the
		/// row position in Tag for the click and delete handlers.
		/// </summary>
		private void ShowCoordSystemPopup(View view, int position)
		{
			var cs = adapter.GetItem(position) as CoordSystem;

			if (cs != null) 
			{
				actionItemPopUpMenu = new PopupMenu(this, PopupMenu.PopupAnchor.Left);

				if (cs.UserDefined == true)
				{
					// Edit CS
					actionItemPopUpMenu.AddPopupItem(new PopupItem (POPUP_EDIT, languageStrings[8], Resources.GetDrawable(Resource.Drawable.ic_pencil)));

					// Delete CS
					actionItemPopUpMenu.AddPopupItem(new PopupItem (POPUP_DELETE, languageStrings[9], Resources.GetDrawable(Resource.Drawable.ic_trash)));
				}
				actionItemPopUpMenu.SetOnActionItemClickListener (this);
				actionItemPopUpMenu.SetOnDismissListener (this);
				actionItemPopUpMenu.Tag = position;
				actionItemPopUpMenu.Show(view);
			}
		}

		/// <summary>
		/// actionId is the POPUP_* id given when the item was added; the row comes from Tag, not
		/// from pos.
		/// </summary>
		public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
		{
			switch (actionId)
			{
				case POPUP_EDIT:
					adapter.ClearSelection ();
					int position = (int)actionItemPopUpMenu.Tag;
					Edit(position);					
					break;

				case POPUP_DELETE:
					int position2 = (int)actionItemPopUpMenu.Tag;
					DeleteConfirmation(position2);
					break;

                default:
                    break;
			}
		}

		/// <summary>
		/// Dismissing the popup in any way clears the row selection.
		/// </summary>
		public void OnPopupDismiss()
		{
			adapter.ClearSelection ();
		}

		/// <summary>
		/// Draws one row per CoordSystem from the list it shares with the activity.
		/// </summary>
		public class SystemAdapter : AdvanceListViewAdapter
		{
            private readonly CartographicSystemsActivity activity;
            private readonly List<CoordSystem> systemData;
            
			/// <summary>
			/// Overwritten on each GetView call; these fields are meaningful only inside that call.
			/// </summary>
			private ImageView systemLogo;
            private TextView currentSystemName;
            private TextView currentSystemDetails;
            private ImageView goToCoordSystem;

			public SystemAdapter(CartographicSystemsActivity activity, List<CoordSystem> objects, ListView listView)
                : base(activity, activity, listView, objects, Resource.Layout.SystemRow, Resource.Id.xListViewHeader)
            {
				this.activity = activity;
				this.systemData = objects;
            }

			public override View GetView(int position, View convertView, ViewGroup parent)
            {
				// The base adapter may supply the row; a new SystemRow is inflated only when it
				// returns null.
				View row = base.GetView(position, convertView, parent);

				if (row == null)
					row = activity.LayoutInflater.Inflate(Resource.Layout.SystemRow, null);

				// Initialize and attach the elements of the table
				systemLogo = row.FindViewById<ImageView>(Resource.Id.systemrowLogo);
				currentSystemName = row.FindViewById<TextView>(Resource.Id.systemrowName);
				currentSystemDetails = row.FindViewById<TextView>(Resource.Id.systemrowDetails);
				goToCoordSystem = row.FindViewById<ImageView>(Resource.Id.systemrowGoToSystem);

                var item = this.GetItem(position) as CoordSystem;

                if (item != null)
                {
					if (item.UserDefined == true)
						systemLogo.SetImageResource(Resource.Drawable.ic_cs_userdefined);
					else
                        systemLogo.SetImageResource(Resource.Drawable.ic_cs_worldpredefined);

                    currentSystemName.Text = ProvideSystemName(item.Name);
                    currentSystemDetails.Text = item.LocalizationDetails(false);
                }

				// A nested class can read the activity's private mode; the go-to icon is visible
				// only in Edit mode.
				if (activity.activityMode == CartographicSystemsActivityMode.Browse)
				{
					goToCoordSystem.Visibility = ViewStates.Invisible;
				}
				else
				{
					goToCoordSystem.Visibility = ViewStates.Visible;
				}

				return row;
            }

			/// <summary>
			/// Returns the text after the first '|', e.g. "Group|Local" gives "Local"; a name
			/// without '|' is returned unchanged.
			/// </summary>
			private string ProvideSystemName(string retrievedName)
			{
				var delimiterIndex = retrievedName.IndexOf('|');

				if (delimiterIndex >= 0)
					return retrievedName.Substring(delimiterIndex + 1);
				else
					return retrievedName;
			}
			
			/// <summary>
			/// Counts the shared list, so it changes as soon as the activity adds or removes items.
			/// </summary>
			public override int Count
            {
                get { return systemData.Count; }
            }
		}
	}
}
