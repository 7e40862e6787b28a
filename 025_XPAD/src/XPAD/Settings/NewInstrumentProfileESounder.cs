/*
 * Creates or edits an ESounder instrument profile on three swipeable tab pages (profile, device,
 * parameters) and returns the result to the caller. OnCreate reads the intent extras to choose
 * between a fresh profile and a passed-in one, then builds the bottom toolbar and the pager.
 * TabPageAdapter creates each page fragment lazily and stores it in the activity's fields, where
 * the navigation and save code reads it. Back and Next flush the current page before moving. OK
 * copies the page values into Profile and returns it with the caller's index.
 */
namespace XPAD.Settings {
	using Android.App;
	using Android.OS;
	using Android.Support.V4.App;
	using Android.Support.V4.View;
	using Android.Content;
	using Android.Views;
	using Android.Widget;
	using System;
	using MIRITIA.Components.UI;
	using MIRITIA.Communication;
	using MIRITIA.Instruments;
	using MIRITIA.Instruments.ESounder;
	using XPAD.Instruments;
	using Surveying;

	[Activity(Label = "NewInstrumentProfileESounder")]
	public class NewInstrumentProfileESounder
	  : BaseTabFormActivity
	  , ToolBar.IOnBarListener {

		/// <summary>
		/// Intent extra keys shared with the caller: the new-profile flag, the list position that
		/// is sent back unchanged, and the serialized profile.
		/// </summary>
		public const string PARAM_PROFILE_NEW = "_newprofile";
		public const string PARAM_PROFILE_INDEX = "_index";
		public const string PARAM_PROFILE_OBJ = "_profile";

		/// <summary>Positions of the pages' captions: the instrument name in TabTitles, the others in Strings.</summary>
		internal enum CaptionsName { aInstrumentName = 0, device = 2, aCommunPortType = 6, mounting = 10 }

		/// <summary>Positions of the device page's communication list (Bluetooth, serial/USB, camera), as CommunicationType reads them.</summary>
		internal enum NewInstrumentCommunType { BLUETOOTH = 0, SERIALPORT = 1, CAMERA = 2 }

		/// <summary>
		/// Page positions in the pager; GetItem and UpdateFormFromData switch on the same literals
		/// 0, 1 and 2.
		/// </summary>
		internal const short PageProfileIndex = 0;
		internal const short PageDeviceIndex = 1;
		internal const short PageParamIndex = 2;

		private const short SETTINGS_INSTRUMENTS_LOCAL_STRINGS = 0;
		private const short SETTINGS_INSTRUMENTS_LOCAL_BUT_OK = 1;
		private const short SETTINGS_INSTRUMENTS_LOCAL_BUT_CLOSE = 2;
		private const short SETTINGS_INSTRUMENTS_LOCAL_BUT_TESTCONNECT = 3;

		/// <summary>
		/// Null until TabPageAdapter.GetItem first builds each page; OnDestroy disposes whichever
		/// were built.
		/// </summary>
		internal NewProfileESounder_PageProfileFragment ProfilePage;
		internal NewProfileESounder_PageDeviceFragment DevicePage;
		internal NewProfileESounder_PageParamFragment ParamPage;
		/// <summary>
		/// FillToolBar fills TabTitles, and its length is the adapter's Count, so it must be set
		/// before the adapter is created.
		/// </summary>
		internal string[] Strings, TabTitles;
		internal bool IsNewProfile, HasBluetoothDevice;
		internal InstrumentProfile Profile;
		/// <summary>
		/// Taken from the passed profile when editing, then refreshed from the profile page when
		/// leaving page 0 and on save.
		/// </summary>
		internal int InstrumentId;

		/// <summary>
		/// Request codes that tell OnActivityResult which started activity answered;
		/// initProfileIndex is replaced from the intent in OnCreate.
		/// </summary>
		internal int BluetoothRequestCode = ResourceIds.GetInt(338797);
		internal int DeviceRequestCode = ResourceIds.GetInt(338801);
		private int initProfileIndex = ResourceIds.GetInt(338805);


		public NewInstrumentProfileESounder()
		: base(AppBarOptions.None) {
		}


		/// <summary>
		/// There are three outcomes: a new profile, an edited one passed as an extra, or cancel and
		/// finish. The last happens when the extra is missing or is not an
		/// InstrumentProfileESounder, since the as cast then gives null; no UI is built in that
		/// case.
		/// </summary>
		protected override void OnCreate(Bundle bundle) {
			base.OnCreate(bundle);

			Strings = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(338581));
			SetContentView(Resource.Layout.SettingsEditParametersInstrumentProfileESounder);

			IsNewProfile = Intent.GetBooleanExtra(PARAM_PROFILE_NEW, (ResourceIds.GetInt(338589) != 0));
			initProfileIndex = Intent.GetIntExtra(PARAM_PROFILE_INDEX, ResourceIds.GetInt(338593));
			if (IsNewProfile) {
				Profile = new MIRITIA.Instruments.ESounder.InstrumentProfileESounder();
				FillToolBar();
				return;
			}
			Profile = Intent.GetSerializableExtra(PARAM_PROFILE_OBJ) as MIRITIA.Instruments.ESounder.InstrumentProfileESounder;
			if (Profile != null) {
				InstrumentId = Profile.IDInstrument;
				FillToolBar();
				return;
			}

			SetResult(Result.Canceled);
			Finish();
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			if (ProfilePage != null) {
				ProfilePage.Dispose();
			}
			if (DevicePage != null) {
				DevicePage.Dispose();
			}
			if (ParamPage != null) {
				ParamPage.Dispose();
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == BluetoothRequestCode) {
				if ((data != null) && (data.Extras != null)) {
					// The device page refills its Bluetooth list only when the picker's boolean
					// extra reports a chosen device.
					HasBluetoothDevice = data.GetBooleanExtra(StringTable.GetString2(148), false);
					if (HasBluetoothDevice) {
						DevicePage.FillBTDevice();
					}
				}
			} else if (requestCode == DeviceRequestCode) {
				// Device settings are applied only on Ok with data, and only once the device page
				// exists.
				if (resultCode == Result.Ok) {
					if ((data != null) && (DevicePage != null)) {
						DevicePage.ApplyComSettingsResult(data);
					}
				}
			}
		}

		/// <summary>
		/// Only bottom-bar clicks are handled, and positions follow FillToolBar's AddButton order:
		/// 0 Back, 1 Bluetooth, 2 Next, 3 OK.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position) {

			if (sender == BottomBar) {
				switch (position) {
					case 0: {
							PageControl_OnBackPressed();
							break;
						}
					case 1: {
							Intent intent1;
							intent1 = new Intent((Context)this, typeof(BTManagerActivity));
							StartActivityForResult(intent1, BluetoothRequestCode);
							break;
						}
					case 2: {
							PageControl_OnPageEnd();
							break;
						}
					case 3: {
							// A failed save leaves the activity open behind the warning that
							// SaveProfile showed.
							if (!SaveProfile(Profile)) {
								break;
							}
							Intent intent2;
							intent2 = new Intent();
							// The result carries the caller's original index and the edited
							// Profile object as a serializable extra.
							Intent intent3 = intent2.PutExtra(PARAM_PROFILE_INDEX, initProfileIndex);
							Intent intent4 = intent2.PutExtra(PARAM_PROFILE_OBJ, (Java.IO.ISerializable)Profile);
							SetResult(Result.Ok, intent2);
							Finish();
							break;
						}
				}

			}
		}

		/// <summary>
		/// Titles come from Strings[3], Strings[4] and Strings[10]. OK and Bluetooth start hidden,
		/// so page 0 shows only Back and Next. The pager is built last because its adapter needs
		/// TabTitles.
		/// </summary>
		private void FillToolBar() {
			string[] titles = new string[3];
			titles[0] = Strings[3];
			titles[1] = Strings[4];
			titles[2] = Strings[(int)CaptionsName.mounting];
			TabTitles = titles;
			if (IsNewProfile) {
				AppBar.Title = Strings[108];
			} else {
				AppBar.Title = Strings[109];
			}
			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButton(Resource.Drawable.tb_bluetooth);
			BottomBar.AddButton(BottomBarButton.Next);
			BottomBar.AddButton(BottomBarButton.OK);
			BottomBar.SetButtonVisibility(Resource.Drawable.tb_ok, ViewStates.Gone);
			BottomBar.SetButtonVisibility(Resource.Drawable.tb_bluetooth, ViewStates.Gone);

			BottomBar.RegisterBarListener((ToolBar.IOnBarListener)this);
			FillPageControl();
		}

		private void FillPageControl() {
			// An OffscreenPageLimit of 2 keeps all three fragments attached, so their fields can
			// still be read after the user has swiped away from them.
			PageAdapter = (FragmentPagerAdapter)new NewInstrumentProfileESounder.TabPageAdapter(SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager)PageControl).PagerEnabled = true;
			((ViewPager)((AdvanceViewPager)PageControl)).OffscreenPageLimit = 2;
			Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.tabindicator);
			Indicator.SetViewPager(PageControl);
			((View)((TabPageIndicator)Indicator)).Visibility = ViewStates.Visible;

		}

		/// <summary>
		/// Flushes the current page and then, on page 0, cancels and finishes; on any other page it
		/// goes back one. For example, from page 2 idx becomes 1, so Bluetooth is shown, OK is
		/// hidden, Next is shown and the indicator moves to page 1.
		/// </summary>
		private void PageControl_OnBackPressed() {
			int idx = ((TabPageIndicator)Indicator).CurrentPage;
			UpdateFormFromData(idx);
			if (idx == 0) {
				SetResult(Result.Canceled);
				Finish();
			} else if (idx >= 1) {
				idx -= 1;
			}
			if (idx == 1) {
				BottomBar.SetButtonVisibility(Resource.Drawable.tb_bluetooth, ViewStates.Visible);
			} else {
				BottomBar.SetButtonVisibility(Resource.Drawable.tb_bluetooth, ViewStates.Gone);
			}
			BottomBar.SetButtonVisibility(Resource.Drawable.tb_ok, ViewStates.Gone);
			BottomBar.SetButtonVisibility(Resource.Drawable.next, ViewStates.Visible);

			Indicator.SetCurrentItem(idx);
		}

		/// <summary>
		/// Leaving page 0 copies the instrument chosen there into InstrumentId. Pages 0 and 1
		/// always advance, and later pages advance only while a next page exists. Reaching page 2
		/// hides Next and Bluetooth and shows OK; for example, pressing Next on page 1 gives pos 2.
		/// </summary>
		private void PageControl_OnPageEnd() {
			int pos = ((TabPageIndicator)Indicator).CurrentPage;
			UpdateFormFromData(pos);
			if (pos == 0) {
				InstrumentId = ProfilePage.InstrumentID;
				pos += 1;
			} else if (pos == 1) {
				pos += 1;
			} else if (pos + 1 < PageAdapter.Count) {
				pos += 1;
			}
			if (pos == 2) {
				BottomBar.SetButtonVisibility(Resource.Drawable.next, ViewStates.Gone);
				BottomBar.SetButtonVisibility(Resource.Drawable.tb_bluetooth, ViewStates.Gone);
				BottomBar.SetButtonVisibility(Resource.Drawable.tb_ok, ViewStates.Visible);
			}
			Indicator.SetCurrentItem(pos);
		}

		/// <summary>
		/// Calls the page fragment's OnPause directly so its own pause handling runs before the
		/// page changes; other ids do nothing.
		/// </summary>
		private void UpdateFormFromData(int pageId) {
			switch (pageId) {
				case 0:
					ProfilePage.OnPause();
					break;
				case 1:
					DevicePage.OnPause();
					break;
				case 2:
					ParamPage.OnPause();
					break;
			}
		}

		/// <summary>
		/// Reads the pages in order: profile (instrument, name), device (port, Bluetooth name and
		/// address), then parameters (depth), and writes them into the given profile.
		/// </summary>
		internal bool SaveProfile(InstrumentProfile objInstrumentProfile) {
			// Any exception while reading the pages is shown in a warning and gives false, so the
			// OK path does not return a profile that keeps only the fields assigned before it.
			try {
				InstrumentId = ProfilePage.InstrumentID;

				objInstrumentProfile.IDInstrument = InstrumentId;
				objInstrumentProfile.IntrumentType = InstrumentType.itESounder;
				objInstrumentProfile.Name = ((TextView)ProfilePage.edtProfileName.EditComponent).Text;
				// A blank or whitespace-only name is replaced by Brand + " " + Model from the
				// profile page.
				if (objInstrumentProfile.Name.Trim().Length == 0) {
					objInstrumentProfile.Name = ProfilePage.Brand + " " + ProfilePage.Model;
				}
				objInstrumentProfile.ComSettings.PortType = DevicePage.CommunicationType;
				// The simulation instrument always gets the File port type, whatever the device
				// page selected.
				if (objInstrumentProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_ESOUNDER_SIMULATION) {
					objInstrumentProfile.ComSettings.PortType = PortType.File;
				}
				objInstrumentProfile.ComSettings.BTDevice = DevicePage.DeviceName;
				objInstrumentProfile.ComSettings.BTAddress = DevicePage.Address;
				((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)objInstrumentProfile).ESounderSettings.AngleDepth = ParamPage.edtDepth.EditComponent.Value;
			} catch (Exception ex) {
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, ex.Message);
				return false;
			}
			return true;
		}

		public class TabPageAdapter
		  : FragmentPagerAdapter
		  , TitleProvider {
			private NewInstrumentProfileESounder objParent;

			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, NewInstrumentProfileESounder activity)
			: base(fm) {

				objParent = activity;
			}

			/// <summary>
			/// Builds each page once and caches it in the parent's field so activity code can reach
			/// it. Positions outside 0–2 get a plain fragment that is not stored.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position) {
				Android.Support.V4.App.Fragment f = null;


				switch (position) {
					case 0:
						if (objParent.ProfilePage == null)
							objParent.ProfilePage = new NewProfileESounder_PageProfileFragment(objParent);
						f = objParent.ProfilePage;
						break;
					case 1:
						if (objParent.DevicePage == null)
							objParent.DevicePage = new NewProfileESounder_PageDeviceFragment(objParent);
						f = objParent.DevicePage;
						break;
					case 2:
						if (objParent.ParamPage == null)
							objParent.ParamPage = new NewProfileESounder_PageParamFragment(objParent);
						f = objParent.ParamPage;
						break;
					default:
						Android.Support.V4.App.Fragment emptyFragment = new Android.Support.V4.App.Fragment();
						return emptyFragment;
				}

				return f;
			}

			public override int Count {
				get { return objParent.TabTitles.Length; }
			}

			public string GetTitle(int position) {
				// The modulo keeps any position inside TabTitles (3 % 3 gives 0), and the title is
				// shown in upper case.
				return objParent.TabTitles[position % objParent.TabTitles.Length].ToUpper();
			}

			public bool IsVisible(int position) {
				return true;
			}
		}
	}
}
