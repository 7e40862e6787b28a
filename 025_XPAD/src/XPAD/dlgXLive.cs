/*
 * Runs a three-page pager (setup, connected, chat) for a collaborative session and drives it
 * through one shared bottom bar. OnCreate reads the launch extras and takes the
 * CollaborativeManager from MainActivity before Initialization loads strings, builds a first bar
 * and creates the pager. Each page change rebuilds the bar's four slots in OnPageSelected, and
 * OnBarItemClicked maps a tapped slot back to an action by current page, so both methods must keep
 * the same slot order. TabPageAdapter creates the fragments lazily and stores them on this
 * activity, where OnActivityResult and the message handler reach them.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;
using Org.Json;

namespace XPAD
{
    [Activity(Label = "")]
	public class dlgXLive : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
	{
		private const short POSITION_FIRST = 0;
		private const short POSITION_SECOND = 1;
		private const short POSITION_THIRD = 2;
		private const short POSITION_FOURTH = 3;
		private const short PAGE_SETUP = 0;

		public const short PAGE_CONNECTED = 1;
		public const short PAGE_CHAT = 2;

		internal const short ActionSetup = 1;
		internal const short ActionConnect = 2;
		internal const short ActionChat = 3;
		internal const short ActionLeave = 4;

		public const string PARAM_MODE = "_mode";
		public const string PARAM_PAGE = "_page";
		public const string PARAM_RESTART = "_restart";

		/// <summary>
		/// Tab titles in page order; its length sets the adapter's Count and the pager's offscreen
		/// limit, so a new entry also needs a matching case in GetItem, OnPageSelected and
		/// OnBarItemClicked.
		/// </summary>
		public static string[] Pages = { "Setup", "Connected", "Chat" };

		/// <summary>
		/// Request codes for the camera, attachment and save-path activities, numbered on from
		/// REQUEST_USER_START; OnActivityResult tells the replies apart by them.
		/// </summary>
		internal enum 	XLiveActivityResult { Camera = REQUEST_USER_START, Attachs = REQUEST_USER_START + 1, Save = REQUEST_USER_START + 2 };

		internal dlgXLiveMode	Mode;
		/// <summary>
		/// Page from PARAM_PAGE, default 0; the pager opens on it only when connected, and it
		/// decides whether leaving the chat page closes the activity.
		/// </summary>
		internal short			StartPage;

		/// <summary>What MainActivity opens the dialog for: the terminal's kind (tipoXLive) and its
		/// session mode (modoXLive), sent under these members' names.</summary>
		public enum tipoXLive : short { tpvCC, tpvPoleWithSurvey, tpvPoleNormal }
		public enum modoXLive : short { tmvRestClient, tmvCollaborativeSurvey }
		internal tipoXLive		pTipo;
		internal modoXLive		pModo;

		internal XLiveFragment_Setup			SetupFragment;
		internal XLiveFragment_Connected		ConnectedFragment;
		internal XLiveFragment_Chat			ChatFragment;

		internal	MIRITIA.Collaborative.CollaborativeManager	CollabManager;
		internal XLiveStrings					Strings;


		public dlgXLive() : base(AppBarOptions.None) 
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.dlgXLive);

			//Read the input parameters
			Mode = (dlgXLiveMode)Intent.GetShortExtra(PARAM_MODE, (short)dlgXLiveMode.New);
			StartPage = Intent.GetShortExtra (PARAM_PAGE, (short)0);
			// The extra keys are the strings nameof produces, so renaming these fields changes the
			// keys a sender must use.
			pTipo = (tipoXLive)Intent.GetShortExtra(nameof(pTipo), (short)tipoXLive.tpvCC);
			pModo = (modoXLive)Intent.GetShortExtra(nameof(pModo), (short)modoXLive.tmvRestClient);

			// Taken from MainActivity rather than created here, and must be set before
			// Initialization, which calls into it.
			CollabManager = MainActivity.AppActivity.XLiveManager;

			this.Initialization ();
		}

		protected override void OnDestroy ()
		{
			// A new delegate for the same method and target compares equal to the one added in
			// Initialization, so this removes that subscription and the manager stops calling into
			// this activity.
			CollabManager.OnReceiveMessage -= new MIRITIA
				.Collaborative.EventHandler_ReceiveMessage (mgrCollaborative_OnReceiveMessage);

			base.OnDestroy ();
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);


			if (requestCode == (int)XLiveActivityResult.Camera) {
				//Result from Camera Activity
				if (resultCode == Result.Ok) {
					
					// The camera activity returns the image path under the "_file" extra.
					String strImage = data.GetStringExtra ("_file");
					ChatFragment.AddChatImage (strImage);
				}
			}

			if (requestCode == (int)XLiveActivityResult.Attachs && resultCode == Result.Ok) {

				// The attachment browser returns three separate strings (first file, LAN files,
				// network attachment), passed on to the chat page unchanged.
				string first_file = data.GetStringExtra (DialogAttachBrowser.ATTACH_FIRST);
				string lan_files = data.GetStringExtra (DialogAttachBrowser.ATTACH_LAN);
				string network_attach = data.GetStringExtra (DialogAttachBrowser.ATTACH_NETWORK);

				ChatFragment.AddChatAttachs (first_file, lan_files, network_attach);
			}

			if (requestCode == (int)XLiveActivityResult.Save && resultCode == Result.Ok) {
				// The chosen path from DialogSavePath is handed to the chat page as a save entry.
				string strPath = data.GetStringExtra (DialogSavePath.PARAM_PATH);
				ChatFragment.AddChatSave (strPath);
			}
		}

		private void Initialization()
		{
			// Loaded first because the title and every bar label below index into it.
			Strings = LanguageManager.LoadStrings (Resouces.dlgXLive);

			CollabManager.Initialization ();

			AppBar.Title = Strings [Resouces.XLIVE];

			// Only a connected manager gets the message handler and a settings/disconnect bar;
			// otherwise three blank slots stand until a page is selected. When connected,
			// CreateAndInsertFragments then calls OnPageSelected, which clears and replaces these
			// buttons.
			if (CollabManager.Connected) {
				CollabManager.OnReceiveMessage += new MIRITIA.Collaborative.EventHandler_ReceiveMessage (mgrCollaborative_OnReceiveMessage);

				BottomBar.AddButton (BottomBarButton.None);
				BottomBar.AddButtonWithImage (Resource.Drawable.settings, Strings [Resouces.SETTINGS], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				BottomBar.AddButtonWithImage (Resource.Drawable.quit, Strings [Resouces.DISCONNECT], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);

				((ToolBar)BottomBar).RegisterBarListener (this);

			} else {
				BottomBar.AddButton (BottomBarButton.None);
				BottomBar.AddButton (BottomBarButton.None);
				BottomBar.AddButton (BottomBarButton.None);

				((ToolBar)BottomBar).RegisterBarListener (this);
			}

			CreateAndInsertFragments ();
		}

		void mgrCollaborative_OnReceiveMessage(Collaborative_TextMessage message, long timetoken)
		{
			// Posted to the UI thread because the steps below touch the list view, its adapter and
			// a ringtone.
			RunOnUiThread (() => {

				// Messages that arrive while another page is showing are not appended and do not
				// move LastDownloadMessageTimeToken here.
				if (((TabPageIndicator)Indicator).CurrentPage == XLiveFragment_Chat.PAGE)
				{
					Collaborative_HistoryMessage history = new Collaborative_HistoryMessage();

					history.timetoken = timetoken;
					history.Message = message;

					int nPosition = ChatFragment.list_messages.Add(history);
					ChatFragment.customAdapter.NotifyDataSetChanged();
					// Scrolls to the newest entry, which Add placed at the last index.
					ChatFragment.listChat.SetSelection(ChatFragment.list_messages.Count - 1);

					// Records the timetoken of the newest message shown in the list.
					CollabManager.LastDownloadMessageTimeToken = timetoken;

					// Plays the default notification sound only for messages sent by other users,
					// not for echoes of this user's own.
					if (message.UserID != CollabManager.UserID) {
						Android.Net.Uri notification = Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification);
						Android.Media.Ringtone r = Android.Media.RingtoneManager.GetRingtone(this, notification);
						r.Play();
					}
				}
			});
		}
			

		private void InvokeSettings ()
		{
			Intent intent = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
			// Opens settings in Collaborative mode, passed as an int extra.
			Intent next_intent = intent.PutExtra (XPAD.Settings.SettingsActivity.PARAM_MODE, (int)XPAD.Settings.AppModes.Collaborative);
			StartActivity(intent);
		}

		private void CreateAndInsertFragments() 
		{
			PageAdapter = new TabPageAdapter (SupportFragmentManager, this);
			PageControl = FindViewById<ViewPager> (Resource.Id.pager);
			PageControl.Adapter = PageAdapter;

			((AdvanceViewPager)PageControl).PagerEnabled = true;
			// With a limit of 3 and pages 0 to 2, every page stays within range of whichever page
			// is current, so no fragment is destroyed while swiping.
			PageControl.OffscreenPageLimit = Pages.Length;//For keep the fragment attached, first is necessary add all pages and second change the title of page

			Indicator = FindViewById<TabPageIndicator> (Resource.Id.indicator);
			Indicator.SetViewPager (PageControl);
			((TabPageIndicator) Indicator).SetOnPageChangeListener (this);

			//if it is connected, we move it to the requested page
			if (CollabManager.Connected) {
				Indicator.SetCurrentItem (StartPage);
				// Called directly so the bottom bar matches StartPage even if the indicator raises
				// no page change, for example when StartPage is already 0.
				OnPageSelected (StartPage);
			}
				
		}

		/// <summary>
		/// Every branch clears the bar and adds four slots, numbered 0 to 3 in the order added;
		/// OnBarItemClicked tests those same positions, so reordering buttons here must be mirrored
		/// there.
		/// </summary>
		public void OnPageSelected(int iPage) 
		{			
			if (iPage == 0) 
			{//SETUP

				BottomBar.Clear ();

				BottomBar.AddButton (BottomBarButton.None);
				BottomBar.AddButtonWithImage (Resource.Drawable.save, Strings [Resouces.ACTION_SAVE], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				BottomBar.AddButtonWithImage (Resource.Drawable.connect, Strings [Resouces.CONNECT], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				BottomBar.AddButtonWithImage (Resource.Drawable.settings, Strings [Resouces.SETTINGS], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);

			} else  if (iPage == 1) 
			{
				BottomBar.Clear ();

				BottomBar.AddButton (BottomBarButton.None);
				BottomBar.AddButtonWithImage (Resource.Drawable.settings, Strings [Resouces.SETTINGS], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				BottomBar.AddButtonWithImage (Resource.Drawable.chat, Strings [Resouces.CHAT], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				// Slot 3 on the connected page is a plain button labelled with the connect text;
				// OnBarItemClicked opens the connecting dialog for it.
				BottomBar.AddButton (BottomBarButton.None, Strings[Resouces.CONNECT]);
			} else if (iPage == XLiveFragment_Chat.PAGE)
			{
				BottomBar.Clear ();

				BottomBar.AddButton (BottomBarButton.None);
				BottomBar.AddButtonWithImage (Resource.Drawable.settings, Strings [Resouces.SETTINGS], Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				// Camera and attach buttons carry no label; they sit in slots 2 and 3.
				BottomBar.AddButtonWithImage (Resource.Drawable.ic_camera, "", Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
				BottomBar.AddButtonWithImage (Resource.Drawable.ic_AttachFile, "", Android.Views.ViewStates.Visible, ToolBar.BUTTONS_BALANCE_WITHOUT_BACKGROUND);
			}
		}

		/**
		 * ViewPager Methods
		 */
		public void OnPageScrolled (int p0, float p1, int p2)
		{
		}

		/** It is swiping page state */
		public void OnPageScrollStateChanged (int p0)
		{
		}

		/// <summary>
		/// Dispatches on the indicator's current page first and then on the slot position, matching
		/// the layouts built in OnPageSelected.
		/// </summary>
		public void OnBarItemClicked (MIRITIA.Components.UI.ToolBar sender, int position)
		{
			int nPage = ((TabPageIndicator)Indicator).CurrentPage;

			if (nPage == 0) 
			{
				//Setup Page
				if (position == 0) {
					// Slot 0 on the setup page closes the activity with Result.Ok.
					SetResult (Result.Ok);
					this.Finish ();
				} else if (position == 1) {
					
					// The setup task starts only after the setup page's inputs validate; otherwise
					// nothing happens.
					if (SetupFragment.ValidateInputs ()) {
						SetupFragment.StartSetupTask ();
					}
				} else if (position == 2 && CollabManager.Connected) {
					// While connected, Connect leaves the session, as on the connected page.
					ConnectedFragment.ShowConnectingDialog ();

				} else if (position == 3) {
					InvokeSettings ();
				}
			} else if (nPage == 1) {
				//After connection
				if (position == 0) {
					// User details are saved before the activity closes, so they are kept on the
					// way out.
					ConnectedFragment.SaveUserDetails ();

					SetResult (Result.Ok);
					this.Finish ();

				} else if (position == 1) {
					InvokeSettings ();

				} else if (position == 2) {
					Indicator.SetCurrentItem (XLiveFragment_Chat.PAGE);

				} else if (position == 3) 
				{
					ConnectedFragment.ShowConnectingDialog ();
				}
			}
			else if (nPage == XLiveFragment_Chat.PAGE)
			{
				//End chat page
				if (position == 0) {
					
					// Opened with PARAM_PAGE 2, slot 0 closes the activity; opened on page 0 or 1,
					// it returns to the connected page instead.
					if (StartPage == PAGE_CHAT) {
						
						SetResult (Result.Ok);
						this.Finish ();

					} else {
						Indicator.SetCurrentItem (XLiveFragment_Connected.PAGE);
					}

				} else if (position == 1) {
					InvokeSettings ();

				} else if (position == 2) {
					ChatFragment.ShowCamera ();

				} else if (position == 3) {
					ChatFragment.ShowAttachs ();
				}
			}
		}

		
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider {

			private dlgXLive activity;

			public TabPageAdapter (Android.Support.V4.App.FragmentManager fm, dlgXLive activity) : base (fm)
			{
				this.activity = activity;
			}


			#region implement TitleProvider interface
			public string GetTitle (int position)
			{
				// The modulo wraps positions past the end; with three titles, position 4 gives 4 %
				// 3 = 1, "CONNECTED".
				return dlgXLive.Pages [position % dlgXLive.Pages.Length].ToUpper ();

			}

			public bool IsVisible (int position)
			{
				return true;
			}

			public override int Count {
				get {
					return dlgXLive.Pages.Length;
				}
			}
			#endregion

			/// <summary>
			/// Each fragment is created once and cached on the activity, so the activity's fields
			/// and the pager's pages are the same instances.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem (int position)
			{
				Android.Support.V4.App.Fragment result = null;

				switch(position) {
				case 0: //SETUP

					if (activity.SetupFragment == null) {
						activity.SetupFragment = new XLiveFragment_Setup (activity);
					}
					result = activity.SetupFragment;

					break; 

				case 1: //CONNECTED
					
					if (activity.ConnectedFragment == null) {
						activity.ConnectedFragment = new XLiveFragment_Connected (activity);
					}
					result = activity.ConnectedFragment;
					break;

				case 2://CHAT
					if (activity.ChatFragment == null) {
						activity.ChatFragment = new XLiveFragment_Chat (activity);
					}
					result = activity.ChatFragment;
					break;
				}

				// Positions outside 0 to 2 match no case and return null.
				return result;
			}

			/// <summary>
			/// A page that the fragment manager restores (after a rotation) does not pass through
			/// GetItem, so its field is set here to the instance the pager uses.
			/// </summary>
			public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
			{
				// The base class reuses a fragment already held by the fragment manager before it
				// falls back to GetItem.
				Java.Lang.Object item = base.InstantiateItem (container, position);
				if (item is XLiveFragment_Setup) activity.SetupFragment = (XLiveFragment_Setup)item;
				else if (item is XLiveFragment_Connected) activity.ConnectedFragment = (XLiveFragment_Connected)item;
				else if (item is XLiveFragment_Chat) activity.ChatFragment = (XLiveFragment_Chat)item;
				return item;
			}

		} 
	}
}
