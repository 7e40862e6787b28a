/*
 * An Android activity for creating or editing a locator instrument profile across two pager pages,
 * a profile page and a device page, driven by a bottom toolbar. OnCreate reads the intent to
 * choose between a fresh InstrumentProfileLocator and one passed in serialized, and cancels if an
 * edited profile is missing. ConfigureMenus then builds the tab titles, toolbar buttons and pager.
 * The nested adapter creates the two page fragments lazily and stores them on the activity, where
 * the navigation and save code reads them. Toolbar clicks step between pages, open a Bluetooth
 * manager whose result refreshes the device page, or copy the form into the profile and return it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.Locator;
using MIRITIA;
using Android.Content.PM;
using Android.Support.V4.View;
using Surveying;

namespace XPAD.Settings
{
    [Activity(Label = "NewInstrumentProfileLocator")]
    public class NewInstrumentProfileLocator : BaseTabFormActivity,ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra keys shared by the caller and the result: PARAM_PROFILE_NEW chooses new
        /// versus edit, PARAM_PROFILE_INDEX is read in and echoed back unchanged, and
        /// PARAM_PROFILE_OBJ carries the serialized profile both in and out.
        /// </summary>
        public const String PARAM_PROFILE_NEW = "_newprofile";
        public const String PARAM_PROFILE_INDEX = "_index";
        public const String PARAM_PROFILE_OBJ = "_profile";

        /// <summary>
        /// Pager positions of the two pages; GetItem and BeforeLeavingTabPage use the same values
        /// as the literals 0 and 1.
        /// </summary>
        internal const short ProfileTabIndex = 0x00;
        internal const short DeviceTabIndex = 0x01;
        /// <summary>
        /// Bottom bar button positions; OnBarItemClicked switches on these same values 0 to 3 as
        /// literals.
        /// </summary>
        const short ACT_CANCEL = 0x00;
        const short ADD_BLUETOOTH = 0x01;
        const short ACT_SAVE = 0x02;
        const short ACT_ACCEPT = 0x03;

        /// <summary>
        /// Null until the pager first asks TabPageAdapter.GetItem for their page; disposed in
        /// OnDestroy.
        /// </summary>
        internal NewProfileLocator_PageProfileFragment ProfilePageFragment;
        internal NewProfileLocator_PageDeviceFragment DevicePageFragment;
        internal String[] Strings;
        internal String[] TabTitles;
        internal bool IsNewProfile;
        internal InstrumentProfile Profile;
        internal int InstrumentId;
        /// <summary>
        /// Set from the Bluetooth manager's result extra in OnActivityResult.
        /// </summary>
        internal bool BtDeviceSelected;
        /// <summary>
        /// Lets OnActivityResult tell the Bluetooth manager's result apart from any other request.
        /// </summary>
        internal int BtManagerRequestCode = ResourceIds.GetInt(350399);
        /// <summary>
        /// Overwritten from the intent in OnCreate and put back into the result intent when the
        /// profile is accepted.
        /// </summary>
        int FInstrumentIDPosition = ResourceIds.GetInt(350403);

        public NewInstrumentProfileLocator() : base((AppBarOptions)ResourceIds.GetInt(350407)) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Translations
            Strings = LanguageManager.LoadStrings(Resource.Array.NEW_ADD_PROFILE_LOCATOR_TABS_TITLES);
            SetContentView(Resource.Layout.Layout_BaseTabFormActivity);

            IsNewProfile = Intent.GetBooleanExtra(PARAM_PROFILE_NEW, ResourceIds.GetInt(350195) != 0);
            FInstrumentIDPosition = Intent.GetIntExtra(PARAM_PROFILE_INDEX, ResourceIds.GetInt(350199));

            // ConfigureMenus runs only once Profile is known, so the UI is never built for a
            // missing profile.
            if (IsNewProfile)
            {
                Profile = new InstrumentProfileLocator();
                ConfigureMenus();
            }
            else
            {
                // The as cast yields null when the extra is absent or not an
                // InstrumentProfileLocator, which leads to the cancel branch.
                Profile = Intent.GetSerializableExtra(PARAM_PROFILE_OBJ) as InstrumentProfileLocator;
                if (Profile != null)
                {
                    InstrumentId = Profile.IDInstrument;
                    ConfigureMenus();
                }
                else
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Either fragment may still be null if the pager never requested its page.
            if (ProfilePageFragment != null)
                ProfilePageFragment.Dispose();

            if (DevicePageFragment != null)
                DevicePageFragment.Dispose();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // FillBTDevice is called on DevicePageFragment, so this path relies on the pager
            // having already created the device page.
            if (requestCode == BtManagerRequestCode) {
                if (data != null && data.Extras != null){
                    BtDeviceSelected = data.GetBooleanExtra(BTManagerActivity.PARAM_BTMANAGER_CHANGED,false);
                    if(BtDeviceSelected){
                        DevicePageFragment.FillBTDevice();
                    }
                }
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Clicks from any toolbar other than the bottom bar are ignored.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        ProcessBarCancelButton();
                        break;

                    case 2:
                        ProcessBarBackAcceptButton();
                        break;

                    case 1:
                        // The result returns through OnActivityResult under BtManagerRequestCode.
                        Intent BTManager = new Intent(this, typeof(BTManagerActivity));
                        StartActivityForResult(BTManager, BtManagerRequestCode);
                        break;

                    case 3:
                        // The form is copied into the same Profile object that is then serialized
                        // into the result, together with the index received at start.
                        CopyFormToProfile(Profile);
                        Intent ResultIndent = new Intent();
                        ResultIndent.PutExtra(PARAM_PROFILE_INDEX,FInstrumentIDPosition);
                        ResultIndent.PutExtra(PARAM_PROFILE_OBJ, (Java.IO.ISerializable)Profile);
                        SetResult((Result)ResourceIds.GetInt(350211), ResultIndent);
                        Finish();
                        break;
                }
            }
        }

        void ConfigureMenus()
        {
            String[] tabTitles = new String[ResourceIds.GetInt(350215)];
            tabTitles[ResourceIds.GetInt(350219)] = Strings[ResourceIds.GetInt(350223)];
            tabTitles[ResourceIds.GetInt(350227)] = Strings[ResourceIds.GetInt(350231)];
            TabTitles = tabTitles;
            if (IsNewProfile)
                AppBar.Title = Strings[ResourceIds.GetInt(350235)];
            else
                AppBar.Title = Strings[ResourceIds.GetInt(350239)];

            // Four buttons are added in order, so their positions match the cases handled in
            // OnBarItemClicked.
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(350243));
            BottomBar.AddButton(ResourceIds.GetInt(350247));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(350251));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(350255));

            BottomBar.SetButtonVisibility(ResourceIds.GetInt(350259), (ViewStates)ResourceIds.GetInt(350263));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(350267), (ViewStates)ResourceIds.GetInt(350271));
            BottomBar.RegisterBarListener(this);

            // Must come after TabTitles is assigned, because the adapter's Count reads
            // TabTitles.Length.
            ConfigurePageAdapter();
        }

        void ConfigurePageAdapter()
        {
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.patternTabPager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;
            // A limit of five pages on each side of the current one keeps both pages alive.
            PageControl.OffscreenPageLimit = 5;
            Indicator = FindViewById<TabPageIndicator>(Resource.Id.tabPageIndicator);
            Indicator.SetViewPager(PageControl);

            ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
        }
        #region Events
        void ProcessBarCancelButton()
        {
            // Lets the page being left run its pause handling before any navigation.
            int position = Indicator.CurrentPage;
            BeforeLeavingTabPage(position);
            // On the first page Cancel closes the activity; Finish does not return, so the button
            // and page updates below still run.
            if (position == 0)
            {
                SetResult((Result)ResourceIds.GetInt(350295));
                Finish();
            }
            else if (position > ResourceIds.GetInt(350299))
                position = position - ResourceIds.GetInt(350303);

            if (position == ResourceIds.GetInt(350307))
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(350311), (ViewStates)ResourceIds.GetInt(350315));
            else
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(350319), (ViewStates)ResourceIds.GetInt(350323));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(350327), (ViewStates)ResourceIds.GetInt(350331));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(350335), (ViewStates)ResourceIds.GetInt(350339));
            Indicator.SetCurrentItem(position);
        }

        /// <summary>
        /// Moves forward one step and adjusts button visibility for the page reached.
        /// </summary>
        void ProcessBarBackAcceptButton()
        {
            int position = Indicator.CurrentPage;
            BeforeLeavingTabPage(position);
            // Leaving the profile page records the chosen instrument on the activity before
            // advancing.
            if (position == 0)
            {
                InstrumentId = ProfilePageFragment.InstrumentID;
                position = position + ResourceIds.GetInt(350343);
            }
            else if (position == ResourceIds.GetInt(350347))
            {
                position = position + ResourceIds.GetInt(350351);
            }
            else if (position + ResourceIds.GetInt(350355) < PageAdapter.Count)
                position = position + ResourceIds.GetInt(350359);

            if (position == ResourceIds.GetInt(350363))
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(350367), (ViewStates)ResourceIds.GetInt(350371));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(350375), (ViewStates)ResourceIds.GetInt(350379));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(350383), (ViewStates)ResourceIds.GetInt(350387));
            }
            Indicator.SetCurrentItem(position);
        }

        /// <summary>
        /// Triggered when the pages are about to be changed
        /// </summary>
        /// <param name="position">Current tab position</param>
        void BeforeLeavingTabPage(int position)
        {
            // Calls the fragment's OnPause directly; positions other than 0 and 1 do nothing.
            switch (position)
            {
                case 0:
                    ProfilePageFragment.OnPause();
                    break;

                case 1:
                    DevicePageFragment.OnPause();
                    break;

            }
        }
        #endregion

        #region Data Filling
        /// <summary>
        /// Fills Profile with data entered by the User
        /// </summary>
        /// <param name="profile"></param>
        internal void CopyFormToProfile(InstrumentProfile profile)
        {
            // Any exception stops the copy at that step and is swallowed, so fields set before it
            // keep their new values and the rest keep their old ones.
            try
            {
                // Also updates the activity's InstrumentId, not only the profile.
                InstrumentId = ProfilePageFragment.InstrumentID;
                profile.IDInstrument = InstrumentId;
                profile.IntrumentType = (InstrumentType)ResourceIds.GetInt(350391);
                profile.Name = ProfilePageFragment.edtProfileName.EditComponent.Text;
                // A blank or whitespace-only name falls back to brand and model joined by a dash,
                // e.g. brand "A" and model "B" give "A-B".
                if (profile.Name.Trim().Length == 0)
                    profile.Name = ProfilePageFragment.Brand + "-" + ProfilePageFragment.Model;
                profile.ComSettings.PortType = (MIRITIA.Communication.PortType)ResourceIds.GetInt(350395);
                // Bluetooth name and address come from the device page, which may have been
                // refilled from the Bluetooth manager's result.
                profile.ComSettings.BTDevice = DevicePageFragment.DeviceName;
                profile.ComSettings.BTAddress = DevicePageFragment.Address;
            }
            catch { }
        }
        #endregion
      
        /// <summary>
        /// Supplies the pager's pages by returning the activity's cached fragments, creating each
        /// on its first request, and supplies uppercased tab titles for the indicator.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            NewInstrumentProfileLocator FActivity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, NewInstrumentProfileLocator activity) : base(fm)
            {
                FActivity = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment result = null;

                switch(position){
                    case 0:
                        if (FActivity.ProfilePageFragment == null){
                            FActivity.ProfilePageFragment = new NewProfileLocator_PageProfileFragment(FActivity);
                        }
                        result = FActivity.ProfilePageFragment;
                        break;

                    case 1:
                        if (FActivity.DevicePageFragment == null){
                            FActivity.DevicePageFragment = new NewProfileLocator_PageDeviceFragment(FActivity);
                        }
                        result = FActivity.DevicePageFragment;
                        break;
                    default:
                        // Any position past the two known pages gets a fresh blank fragment that
                        // is not cached.
                        return new Android.Support.V4.App.Fragment();
                }
                return result;
            }

            public override int Count
            {
                // Reads TabTitles, so the page count equals the number of titles built in
                // ConfigureMenus.
                get { return FActivity.TabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                // The index wraps with modulo, e.g. with two titles position 3 reads title 1.
                return FActivity.TabTitles[position % FActivity.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every page is reported visible.
                return true;
            }
        }
    }
}
