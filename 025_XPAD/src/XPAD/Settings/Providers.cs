/*
 * An Android screen that lists GSM providers loaded through InstrumentsProfiles and lets the user
 * edit them, add new ones, or delete them one at a time or several at once in multi delete mode.
 * Adding and editing happen in the NewProvider activity, and the results come back through
 * OnActivityResult, told apart by request code. All changes are made to the in-memory
 * Providerslist, which the activity and the adapter share. fChanged records that something
 * changed, and the list is saved only when Done is pressed outside multi delete mode. Menu.Tag
 * carries a row position from the moment a popup or delete button opens until the confirmation
 * handler uses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using Utils = MIRITIA.Components.UI.Utils;
using XPAD.Instruments;
using static MIRITIA.Messages;
using PopupMenu = MIRITIA.Components.UI.PopupMenu;

namespace XPAD.Settings
{
	[Activity (Label = "Providers")]			
	public class Providers :
		BaseActivity,
		ToolBar.IOnBarListener,
		PopupWindows.IActionItemClickListener,
		PopupWindows.IPopupDismissListener
	{
		/**********************
		 * Constants
		 *********************/
		public const int RC_PROVIDER_NEW = 1;
		/// <summary>
		/// Request codes passed to StartActivityForResult; OnActivityResult uses them to tell a
		/// returning new-provider call from an edit call.
		/// </summary>
		public const int RC_PROVIDER_EDIT = 2;

		/// <summary>
		/// These values are the bottom bar positions, fixed by the order of the AddButtonWithImage
		/// calls in OnCreate: done, menu, delete, then new.
		/// </summary>
		private const int BUTTON_DONE = 0;
		private const int BUTTON_MENU = 1;
		private const int BUTTON_DELETE = 2;
		private const int BUTTON_NEW = 3;

		/// <summary>The screen's section of the language files and the positions of its title and empty-list texts.</summary>
		static class XPADStrings
		{
			public const string FORM_PROVIDERS = "Providers";
			public const int INDEX_PROVIDERS = 4;
			public const int INDEX_NO_PROVIDERS = 10;
		}

		/// <summary>The ids of the quick actions of the menu button.</summary>
		enum Operations { SELECT_ALL = 1, SELECT_NONE, SELECT }

		/// <summary>The ids of a row's popup items: edit and delete the provider.</summary>
		enum ActionItems { CONFIG = 1, DELETE }

		/**********************
		 * Controls
		 *********************/
		private ArrayList Providerslist;
		
		/// <summary>
		/// The adapter is built over Providerslist, so adding to or removing from that list changes
		/// the rows shown.
		/// </summary>
		private ProviderListAdapter Adapter;
		private TextView lblEmpty;
		private ListView lstProviders;

		/// <summary>
		/// Besides showing the row popup, its Tag holds the position of the row that edit and
		/// delete act on.
		/// </summary>
		private PopupMenu Menu;
		
		/**********************
		 * Tools
		 *********************/
		private bool fChanged = false;

		/// <summary>
		/// Texts for this screen, read by fixed index; internal so the nested adapter can read
		/// strings[9] for the row description.
		/// </summary>
		internal string[] strings;

		/**********************
		 * Constructors
		 *********************/
		public Providers( ) : base(AppBarOptions.None)
		{
		}

		/**********************
		 * Init routines
		 *********************/
		protected override void OnCreate( Bundle savedInstanceState )
		{
			base.OnCreate( savedInstanceState );

			// Set our view from the layout resource
			SetContentView( Resource.Layout.ProvidersView );

			// Set the language looking for the view
			strings = LanguageManager.LoadStrings( XPADStrings.FORM_PROVIDERS );

			AppBar.Title = strings[XPADStrings.INDEX_PROVIDERS];

			// Buttons for toolbars
			BottomBar.AddButtonWithImage( Resource.Drawable.done, strings[6] ); // 0
			BottomBar.AddButtonWithImage( Resource.Drawable.menu, strings[7] ); // 1
			BottomBar.AddButtonWithImage( Resource.Drawable.unselect_basket, strings[2] ); // 2
			BottomBar.AddButtonWithImage( Resource.Drawable.share, strings[19] ); // 3

			// Only the done button is made visible here; the menu button follows CheckBottomBar,
			// and delete and new follow the adapter's state handler.
			BottomBar.RegisterBarListener( this );
			BottomBar.SetButtonVisibility( 0, ViewStates.Visible );

			// Load the providers
			Providerslist = new ArrayList( );
			// LoadProvidersList fills the list passed in rather than returning a new one.
			InstrumentsProfiles.LoadProvidersList( Providerslist );

			// No providers found
			lblEmpty = FindViewById<TextView>( Resource.Id.lblNoNormSel );
			lblEmpty.Text = strings[XPADStrings.INDEX_NO_PROVIDERS];

			// Providers
			lstProviders = FindViewById<ListView>( Resource.Id.lstNormSel );
			Adapter = new ProviderListAdapter( this, this, lstProviders, Providerslist, Resource.Layout.ProviderItem );
			Adapter.DeleteWithSwipe = true;
			Adapter.MultiDelete = true;
			Adapter.OnContextButtonClick += ( sender, e ) =>
				{
					// The context button sits inside the row, so its parent is the row view used
					// to find the position. Only this row is then selected so it stays highlighted
					// while its popup is open.
					View view = (sender as View).Parent as View;
					int p = lstProviders.GetPositionForView( view );
					Adapter.ClearSelection( );
					Adapter.SetSelectedItem( p, true );
					ShowPopupMenu_ProviderSettings( sender, p );
				};
			Adapter.OnDeleteButtonClick += ( sender, e ) =>
			{
				View view = (sender as Button).Parent as View;
				int p = lstProviders.GetPositionForView( view );
				// The delete handler reads the index from Menu.Tag, not from its argument, so Tag
				// must be set before asking for confirmation.
				Menu.Tag = p;
				ConfirmProviderDelete_Single( p );
			};
			Adapter.OnStateChange += ( state ) =>
			{
				// Button 2 (delete) is shown only while the list is in multi delete mode and
				// hidden again when it returns to idle; button 3 (new) stays shown in both.
				if ( state == AdvanceListViewAdapter.AdapterState.Normal )
				{
					BottomBar.SetButtonVisibility( 2, ViewStates.Gone );
					BottomBar.SetButtonVisibility( 3, ViewStates.Visible );
				}
				else if ( state == AdvanceListViewAdapter.AdapterState.MultiDelete )
				{
					BottomBar.SetButtonVisibility( 2, ViewStates.Visible );
					BottomBar.SetButtonVisibility( 3, ViewStates.Visible );
				}
			};
			Adapter.OnItemClick += ( sender, e ) =>
			{
				// A click opens the editor only in Normal state; in multi delete mode it has no
				// effect here.
				if ( Adapter.State == AdvanceListViewAdapter.AdapterState.Normal )
				{
					EditProvider( e.Position );
				}
			};
			lstProviders.Adapter = Adapter;

			// Set up menu
			Menu = new PopupMenu( this, PopupMenu.PopupAnchor.Right );
			// The item ids are ActionItems values, which OnPopUpMenuItemClick converts back to
			// choose between edit and delete.
			Menu.AddPopupItem( new PopupItem( (int)ActionItems.CONFIG, strings[1], Resources.GetDrawable( Resource.Drawable.edit ) ) );
			Menu.AddPopupItem( new PopupItem( (int)ActionItems.DELETE, strings[0], Resources.GetDrawable( Resource.Drawable.delete ) ) );
			Menu.SetOnActionItemClickListener( this );
			Menu.SetOnDismissListener( this );

			
			// Sets the first empty-label and menu-button state from the loaded list.
			CheckVisibility( );
		}

		public void OnBarItemClicked( ToolBar sender, int position )
		{
			if ( sender == BottomBar )
			{
				switch( position )
				{
					case BUTTON_DONE:
					{
						// In multi delete mode Done only clears the selection. Otherwise it closes
						// the screen with Ok and saves the list if anything was added, edited or
						// deleted.
						if ( Adapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete )
							Adapter.ClearSelection( );
						else
						{
							SetResult( Result.Ok );
							Finish( );

							if ( fChanged == true )
							{
								InstrumentsProfiles.SaveProvidersList( Providerslist );
							}
						}
						break;
					}
					case BUTTON_MENU:
					{
						// The menu offers select all or select none in multi delete mode, and only
						// "select" otherwise; both cases report to OnMenuOperationSelected.
						if ( Adapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete )
						{
							// Multidelete mode, display only options for selection
							List< QuickAction > actions = new List< QuickAction >( );
							actions.Add( new QuickAction( Resources.GetDrawable( Resource.Drawable.select ),	strings[17], ( int )Operations.SELECT_ALL ) );
							actions.Add( new QuickAction( Resources.GetDrawable( Resource.Drawable.unselect ), strings[18], ( int )Operations.SELECT_NONE ) );
							Dialogs.DialogMenuList( this, strings[8], actions, false, false, Resources.GetDimensionPixelSize( Resource.Dimension.dialogfirst_width ), OnMenuOperationSelected );
						}
						else
						{
							// Operation options (when in idle state)
							List< QuickAction > actions = new List< QuickAction >( );
							actions.Add( new QuickAction( Resources.GetDrawable( Resource.Drawable.multiselect ), strings[3], ( int )Operations.SELECT ) );
							Dialogs.DialogMenuList( this, strings[8], actions, false, false, Resources.GetDimensionPixelSize( Resource.Dimension.dialogfirst_width ), OnMenuOperationSelected );
						}
						break;
					}
					case BUTTON_DELETE:
					{
						// Nothing happens if no rows are checked; otherwise a yes/no warning leads
						// to ConfirmProviderDelete_Batch.
						if ( Adapter.CheckedItems.Count > 0 )
							MessageWarningYesNo( this, strings[32], strings[5], new MessageProc( ConfirmProviderDelete_Batch ) );
						break;
					}
					case BUTTON_NEW:
					{
						
						Intent intent = new Intent( this, typeof( NewProvider ) );
						// Marks a new provider, with no index or object, so the result is handled
						// under RC_PROVIDER_NEW.
						intent.PutExtra( NewProvider.PARAM_PROVIDER_NEW, true );
						StartActivityForResult( intent, RC_PROVIDER_NEW );
						break;
					}
				}
			}
		}

		private void OnMenuOperationSelected( int index )
		{
			// index is a QuickAction id. Outside multi delete mode the only offered action is
			// SELECT, so any choice enters multi delete mode.
			if ( Adapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete )
			{
				switch (index)
				{
					case (int)Operations.SELECT_ALL:
					{
						Adapter.SelectAll( );
						break;
					}
					case (int)Operations.SELECT_NONE:
					{
						Adapter.DeselectAll( );
						break;
					}
				}
			}
			else
			{
				Adapter.SetMultiDeleteMode( );
			}
		}

		/**********************
		 * Activity methods
		 *********************/
		protected override void OnActivityResult( int requestCode, Result resultCode, Intent data )
		{
			base.OnActivityResult( requestCode, resultCode, data );
			
			// Call to create a new provider
			if ( requestCode == RC_PROVIDER_NEW )
			{
				if ( resultCode == Result.Ok )
				{
					fChanged = true;
					// The new provider is appended, scrolled into view, and CheckVisibility runs
					// because the list may have gone from empty to non-empty.
					GSMProvider provider = data.GetSerializableExtra( NewProvider.PARAM_PROVIDER_OBJ ) as GSMProvider;
					if ( provider != null )
					{
						Providerslist.Add( provider );
						Adapter.ClearSelection( );
						Utils.EnsureVisible( lstProviders, Providerslist.Count - 1 );
						CheckVisibility( );
					}
				}
			}
			// Cal to edit an existing provider
			else if ( requestCode == RC_PROVIDER_EDIT )
			{
				if ( resultCode == Result.Ok )
				{
					fChanged = true;
					// The index is the one EditProvider sent. A missing extra yields -1, which the
					// bounds check rejects, so the list is left unchanged.
					int position = data.GetIntExtra( NewProvider.PARAM_PROVIDER_INDEX, -1 );
					GSMProvider provider = data.GetSerializableExtra( NewProvider.PARAM_PROVIDER_OBJ ) as GSMProvider;
					if ( position >= 0 && position < Providerslist.Count && provider != null )
					{
						fChanged = true;
						Providerslist[position] = provider;
					}
				}
				// Clears the row highlight whether the edit was saved or cancelled.
				Adapter.ClearSelection( );
			}
		}


		/**********************
		 * Private Methods
		 *********************/
		private void CheckVisibility( )
		{
			if ( Adapter.Count > 0 )
			{
				lblEmpty.Visibility = ViewStates.Gone;
				lstProviders.Visibility = ViewStates.Visible;
			}
			else
			{
				lblEmpty.Visibility = ViewStates.Visible;
				lstProviders.Visibility = ViewStates.Gone;
			}

			CheckBottomBar( );
		}

		private void CheckBottomBar( )
		{
			// The menu button is hidden when there are no providers to select.
			if ( Providerslist.Count > 0 )
				BottomBar.SetButtonVisibility( 1, ViewStates.Visible );
			else
				BottomBar.SetButtonVisibility( 1, ViewStates.Gone );
		}

		/**********************
		 * Control events
		 *********************/
		private void EditProvider( int Index )
		{
			// Indices outside the list are ignored without a message.
			if ( Index >= 0 )
			{
				if ( Index < Providerslist.Count )
				{
					GSMProvider provider = Providerslist[Index] as GSMProvider;
					Intent i = new Intent( this, typeof( NewProvider ) );
					i.PutExtra( NewProvider.PARAM_PROVIDER_NEW, false );
					i.PutExtra( NewProvider.PARAM_PROVIDER_INDEX, Index );
					i.PutExtra( NewProvider.PARAM_PROVIDER_OBJ, provider );
					StartActivityForResult( i, RC_PROVIDER_EDIT );
				}
			}
		}

		private void ConfirmProviderDelete_Single( int Index )
		{
			if ( Index >= 0 )
			{
				if ( Index < Providerslist.Count)
				{
					GSMProvider provider = Providerslist[Index] as GSMProvider;
					// The message is strings[32], then Common.CRCR, then the provider name in
					// parentheses.
					MessageWarningYesNo( this, strings[0], strings[32] + Common.CRCR + " (" + provider.Name + ") ?", new MessageProc( ConfirmProviderDelete_Single_Handler ) );
				}
			}
		}

		private void ConfirmProviderDelete_Single_Handler( DialogButton choice )
		{
			if ( choice == DialogButton.Yes )
			{
				fChanged = true;

				// The position comes from Menu.Tag, set by the row popup or the delete button, not
				// from ConfirmProviderDelete_Single.
				int idx = ( int )Menu.Tag;
				if ( idx >= 0 && idx < Providerslist.Count )
				{
					GSMProvider ba = Providerslist[idx] as GSMProvider;
					Providerslist.Remove( ba );
					// After removal the rows are refreshed, the view scrolls near the old
					// position, and CheckVisibility shows the empty label if the last provider was
					// removed.
					Adapter.NotifyDataSetChanged( );
					// Adujust view
					Utils.EnsureVisible( lstProviders, idx );
					// Adjust toolbar
					CheckVisibility( );
				}
			}
			else
				Adapter.ClearSelection( );
		}

		private void ConfirmProviderDelete_Batch( DialogButton choice )
		{

			if ( choice == DialogButton.Yes )
			{
				fChanged = true;

				int count = Adapter.CheckedItems.Count;
				// Each checked provider is removed from Providerslist by object, not by position;
				// entries that are not GSMProvider are skipped.
				for ( int i = count - 1; i >= 0; i-- )
				{
					GSMProvider ba = Adapter.CheckedItems[i] as GSMProvider;
					if ( ba != null )
						Providerslist.Remove( ba );
				}
				
				Adapter.ClearSelection( );

				// Adjust view
				Utils.EnsureVisible( lstProviders, 0 );
				CheckVisibility( );
			}
		}

		private void ShowPopupMenu_ProviderSettings( object anchor, int position )
		{
			// Stores the row so OnPopUpMenuItemClick knows which provider the chosen item applies
			// to.
			Menu.Tag = position;
			Menu.Show( ( View )anchor );
		}
		
		public void OnPopUpMenuItemClick( PopupWindows source, int pos, int actionId )
		{
			switch ((ActionItems)actionId)
			{
				case ActionItems.CONFIG: // EDIT PROVIDER
				{
					// Both items use the position stored in Menu.Tag when the popup was shown.
					int index = (int)Menu.Tag;
					EditProvider( index );
					break;
				}
				case ActionItems.DELETE: // DELETE PROVIDER
				{
					int index = (int)Menu.Tag;
					ConfirmProviderDelete_Single( index );
					break;
				}
			}
		}
		
		public void OnPopupDismiss( )
		{
			// Removes the highlight set when the popup was opened.
			Adapter.ClearSelection( );
		}

		/**********************
		 * List adapter
		 *********************/
		private class ProviderListAdapter : AdvanceListViewAdapter
		{
			private Providers owner;

			public ProviderListAdapter( Providers owner, Context context, ListView listView, ArrayList items, int layoutId )
				: base( owner, context, listView, items, layoutId, Resource.Id.btnContext )
			{
				this.owner = owner;
			}

			public override View GetView( int position, View convertView, ViewGroup parent )
			{
				// The base adapter creates or reuses the row; this override fills in the icon, the
				// provider name and strings[9] followed by the APN.
				View view = base.GetView( position, convertView, parent );
				if ( view != null )
				{
					GSMProvider provider = GetItem( position ) as GSMProvider;
					ImageView imgIcon = view.FindViewById<ImageView>( Resource.Id.imgIcon );
					imgIcon.SetImageResource( Resource.Drawable.provider );
					TextView lblName = view.FindViewById<TextView>( Resource.Id.lblName );
					TextView lblDescription = view.FindViewById<TextView>( Resource.Id.lblDescription );
					lblName.Text = provider.Name;
					lblDescription.Text = owner.strings[9] + provider.APN;
				}
				return view;
			}
		}

	}
}
