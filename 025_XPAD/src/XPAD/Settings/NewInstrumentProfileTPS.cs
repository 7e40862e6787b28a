/*
 * Runs a two-page Android editor for a total-station instrument profile: an info page, then a
 * device page, both hosted in a pager that only the bottom bar can move. OnCreate reads the
 * new/existing flag, index and profile from the intent, then builds the bar and pager. The bar's
 * Next and Cancel handlers step between pages and call the leaving fragment's OnPause. Finish
 * copies both fragments' fields into the profile through FillProfile and returns it with its
 * index. The adapter creates the two fragments lazily and stores them on the activity, and the
 * other methods reach them through those fields.
 */
using System;
using System.Linq;
using XPAD.Instruments;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using System.Xml.Serialization;
using Android.OS;
using Android.Views;
using MIRITIA.Components.UI;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.App;
using Android.Widget;
using Android.Content;

namespace XPAD.Settings
{
    /// <summary>
    /// Activity hosting the profile editor; it also listens to its own bottom bar, whose button
    /// positions 0–3 follow the AddButton order in OnStart.
    /// </summary>
    [Activity(Label = "NewInstrumentProfileTPS")]
    public class NewInstrumentProfileTPS : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        #region ATTRIBUTES

        /// <summary>
        /// These intent keys serve for input and, for index and profile, also for the result intent
        /// built on finish.
        /// </summary>
        public const string PARAM_PROFILE_NEW = "_newprofile";
        public const string PARAM_PROFILE_INDEX = "_index";
        public const string PARAM_PROFILE_OBJ = "_profile";
        /// <summary>Whether the editor starts from a copy of a profile; the settings screen passes false for a new profile.</summary>
        public const string PARAM_CREATECOPY_PROFILE = "_createcopy";
        /// <summary>
        /// Page indexes; they match the adapter's GetItem positions and the indicator's CurrentPage
        /// values.
        /// </summary>
        private const Int16 _PAGE_INFO = 0;
        private const Int16 _PAGE_DEVICE = 1;
        private const Int16 _BAR_NEXT = 2;
        private const Int16 _BAR_FINISH = 3;
        internal const Int16 StateNew = 0;
        internal const Int16 StateExisting = 1;
        internal string[] TabTitles = new string[2];     

        internal int BluetoothRequestCode;
        internal int DeviceRequestCode;
        internal NewProfileTPS_PageProfileFragment ProfileFragment;
        internal NewProfileTPS_PageDeviceFragment DeviceFragment;

        internal bool IsNewProfile;
        internal InstrumentProfile Profile;
        internal int InstrumentId;

        int _IndexProfile;
        internal bool BtDeviceSelected;
        internal bool IsBluetooth;
        internal string[] Labels;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Labels is indexed directly: 0 and 1 are tab titles, 3 and 5 are window titles.
            Labels = MIRITIA.LanguageManager.LoadStrings("Lang_DD");

            //Content view (two fragments loaded onCreate)
            SetContentView(Resource.Layout.NewInstrumentProfileTPS);

            //input parameters
            IsNewProfile = this.Intent.GetBooleanExtra(PARAM_PROFILE_NEW, true);
            // Defaults to -1 when absent; the value is echoed back unchanged in the finish result.
            _IndexProfile = this.Intent.GetIntExtra(PARAM_PROFILE_INDEX, -1);
            IsBluetooth = false;

            //Load data profile
            if (IsNewProfile)
            {
                // A new profile starts empty with IsBluetooth false, so the title and pager are
                // built straight away.
                Profile = new InstrumentProfileTPS();
                OnStart();
            }
            else
            {
                //Load selected Profile
                Profile = this.Intent.GetSerializableExtra(PARAM_PROFILE_OBJ) as InstrumentProfileTPS;
                // The `as` cast yields null when the extra is missing or is not a TPS profile,
                // which leads to a cancelled result.
                if (Profile != null)
                {
                    //Load info profile
                    InstrumentId = Profile.IDInstrument;
                    // Bluetooth long-range models are folded into their base model for editing,
                    // and IsBluetooth records the fold; FillProfile reverses it, e.g. Zoom90 BTLR
                    // edits as Zoom90 and is saved back as Zoom90 BTLR.
                    if (InstrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80_BTLR)
                    {
                        InstrumentId = InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80;
                        IsBluetooth = true;
                    }
                    else if (InstrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90_BTLR)
                    {
                        InstrumentId = InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90;
                        IsBluetooth = true;
                    }

                    OnStart();
                }
                else
                {
                    //No profile loaded
                    this.SetResult(Result.Canceled);
                    this.Finish();
                }
            }
        }

        #endregion

        #region IOnBarListener members
        /// <summary>
        /// Only clicks from BottomBar are handled; position 0 is Cancel, 1 Bluetooth, 2 Next, 3 OK.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case 0: //cancel/back
                        onBarCancelClick();
                        break;
                    case 1: //Bt_Manager
                        var btm = new Intent(this, typeof(BTManagerActivity));
                        // The long-range slot flag is sent only when the loaded profile was a BTLR
                        // model.
                        if (IsBluetooth) btm.PutExtra(BTManagerActivity.PARAM_USE_BTLRSLOT, true);
                        StartActivityForResult(btm, BluetoothRequestCode);
                        break;
                    case 2: //next
                        onBarNextClick();
                        break;
                    case 3://finish
                        // FillProfile writes into the same Profile object that is then put into
                        // the result intent.
                        FillProfile(Profile);
                        Intent result = new Intent();
                        result.PutExtra(PARAM_PROFILE_INDEX, _IndexProfile);
                        result.PutExtra(PARAM_PROFILE_OBJ, Profile);                       

                        this.SetResult(Result.Ok, result);
                        this.Finish();
                        break;
                }
            }
        }
        #endregion

        #region PLACE_ORGANIZER

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Bluetooth is tested first, so if both request codes are equal the Bluetooth branch
            // takes the result.
            if (requestCode == BluetoothRequestCode)
            {
                // The result code is not checked here; only the changed flag in the returned
                // extras decides whether the device list refreshes.
                if (data != null)
                {
                    if (data.Extras != null)
                    {
                        BtDeviceSelected = data.GetBooleanExtra(BTManagerActivity.PARAM_BTMANAGER_CHANGED, false);

                        if (BtDeviceSelected)
                        {
                            this.DeviceFragment.FillBTDevice();
                        }
                    }
                }
            }
            else if (requestCode == DeviceRequestCode)
            {
                //Select Device or Search device loaded
                if (resultCode == Result.Ok)
                {
                    // The device result is used only on Ok and only once the device fragment has
                    // been created by the adapter.
                    if ((data != null) && (DeviceFragment != null))
                    {
                        DeviceFragment.ReadComSettingsResult(data);
                    }
                }
            }            
        }

        #endregion

        #region Methods
        /// <summary>
        /// Called directly from OnCreate once Profile is set; it must run before the pager exists,
        /// since the bar and pager are built here.
        /// </summary>
        void OnStart()
        {
            if (IsNewProfile)
            {
                this.AppBar.Title = Labels[3]; //NEW INSTRUMENT PROFILE
            }
            else
            {
                this.AppBar.Title = Labels[5]; //INSTRUMENT PROFILE
            }

            //Button bar        
            this.BottomBar.AddButton(BottomBarButton.Cancel);
            this.BottomBar.AddButton(Resource.Drawable.Bluetooth);
            this.BottomBar.AddButton(BottomBarButton.Next);
            this.BottomBar.AddButton(BottomBarButton.OK);
            // On the first page only Cancel and Next show; Bluetooth and OK start hidden.
            this.BottomBar.SetButtonVisibility(1, ViewStates.Gone);
            this.BottomBar.SetButtonVisibility(3, ViewStates.Gone);
            this.BottomBar.RegisterBarListener(this);

            OnStartViewPager();
        }

        void OnStartViewPager()
        {
            // TabTitles holds the two pages' slots. Count is taken from its length, so its size
            // decides how many pages the pager has.
            TabTitles[0] = Labels[0]; //INFO
            TabTitles[1] = Labels[1]; //DEVICE          

            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = false;
            // With two pages, a limit of 2 keeps the pager from destroying either page while the
            // other is shown.
            PageControl.OffscreenPageLimit = 2;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Builds the saved profile from the fragments' current values; any exception, including a
        /// failed cast when p is not a TPS profile, is swallowed, leaving the fields set up to that
        /// point.
        /// </summary>
        internal void FillProfile(InstrumentProfile p)
        {
            try
            {
                // The info page's current selection replaces the id read in OnCreate.
                InstrumentId = ProfileFragment.InstrumentID;

                if (IsBluetooth)
                {
                    if (InstrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80)
                    {
                        InstrumentId = InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80_BTLR;
                    }
                    else if (InstrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90)
                    {
                        InstrumentId = InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90_BTLR;
                    }
                }

                string strBrand = "";
                string strModel = ProfileFragment.Model;

                // For Bluetooth profiles the model is taken from the instrument table instead of
                // the info page.
                if (IsBluetooth) InstrumentsProfiles.GetBrandAndModel(InstrumentId, out strBrand, out strModel);

                p.IDInstrument = InstrumentId; 
                p.IntrumentType = InstrumentType.itTotalStation;
                p.Name = ProfileFragment.edtProfileName.EditComponent.Text;
                // A blank or whitespace-only name falls back to the fragment's brand and the
                // model, e.g. "ZalnoLix" + " " + "Zoom80".
                if (p.Name.Trim().Length == 0) p.Name = ProfileFragment.Brand + " " + strModel;
                p.ComSettings.PortType = DeviceFragment.CommunicationType;

                // A manual instrument stores empty Bluetooth device and address.
                if (p.IDInstrument != InstrumentsProfiles.ID_TPS_MANUAL)
                {
                    p.ComSettings.BTDevice = DeviceFragment.DeviceName;
                    p.ComSettings.BTAddress = DeviceFragment.Address;
                }
                else
                {
                    p.ComSettings.BTDevice = "";
                    p.ComSettings.BTAddress = "";                
                }

                // The device page's choice index maps to a frequency value: 0 gives 2500, 1 gives
                // 1500, 2 gives 500; any other index leaves the profile's value unchanged.
                if (DeviceFragment.UpdateFreq == 0)
                {
                    ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)p).TPSSettings.UpdateFrequency = 2500;
                }
                else if (DeviceFragment.UpdateFreq == 1)
                {
                    ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)p).TPSSettings.UpdateFrequency = 1500;
                }
                else if (DeviceFragment.UpdateFreq == 2)
                {
                    ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)p).TPSSettings.UpdateFrequency = 500;
                }

                ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)p).TPSSettings.InvertVA = DeviceFragment.InvertVA;                

                // These five instrument ids, cable and BTLR alike, force the 360 prism.
                if ((p.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80) ||
                    (p.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80_BTLR) ||
                    (p.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90) ||
                    (p.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90_BTLR) ||
                    (p.IDInstrument == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOM_1200))
                {
                    //Only prism 360 with these instruments
                    ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)p).TargetIR.PrismType = TPSPrismType.Prism360;
                    // Remote control is switched on only for new profiles, so an edited profile
                    // keeps its stored setting.
                    if (IsNewProfile) ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)p).TPSSettings.RemoteControl = true;
                }
            }
            catch {
            }            
        }

        //Backward keypress
        void onBarCancelClick()
        {
            //Get current visible tab            
            int nFragOrder = ((TabPageIndicator)Indicator).CurrentPage;

            #region INFO PREVIEW FRAGMENT CONTROL
                // The page being left gets its OnPause call before the page index changes.
                InfoPreview_FragmentClose(nFragOrder);
            #endregion            

            #region RETURN PREVIOUS FRAGMENT
            // On the first page Cancel ends the activity with a cancelled result; on later pages
            // it steps back one page.
            if (nFragOrder == 0)
            {
                //Cancel task          
                this.SetResult(Result.Canceled);
                this.Finish();
                //First page loaded....leave above
            }
            else if (nFragOrder > 0)
            {
                //Switch view
                nFragOrder--;
            }
            #endregion

            // Going back always lands on a page with Bluetooth and Next shown and OK hidden.
            BottomBar.SetButtonVisibility(1, ViewStates.Visible); //Bluethoot ON
            BottomBar.SetButtonVisibility(2, ViewStates.Visible); //next
            BottomBar.SetButtonVisibility(3, ViewStates.Gone); //Finsish
            Indicator.SetCurrentItem(nFragOrder);
        }

        void onBarNextClick()
        {
            //Get current visible tab
            int nFragOrder = ((TabPageIndicator)Indicator).CurrentPage;

            #region INFO PREVIEW FRAGMENT CONTROL
            InfoPreview_FragmentClose(nFragOrder);
            #endregion

            #region NEXT FRAGMENT
            //Next keypress
            if (nFragOrder == 0)
            { 
                 // The instrument choice is captured before leaving the info page.
                 InstrumentId = ProfileFragment.InstrumentID;
                 nFragOrder += _PAGE_DEVICE;             
            }
            else if (nFragOrder == _PAGE_DEVICE)
            {
                // From the device page the value becomes 2, which skips the refresh block below.
                nFragOrder += _PAGE_DEVICE;                
            }                
            else if (nFragOrder + 1 < PageAdapter.Count)
            {
                nFragOrder++;
            }

            // Arriving on the device page refreshes its data and hides both Next and OK.
            if (nFragOrder == _PAGE_DEVICE)
            {
                //from INFO to DEVICE....refresh is needed
                DeviceFragment.FillData();

                //Update BarButtons
                BottomBar.SetButtonVisibility(1, ViewStates.Visible); //Bluethoot ON
                BottomBar.SetButtonVisibility(2, ViewStates.Gone);    //next
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);    //Finish
            }
            #endregion

            Indicator.SetCurrentItem(nFragOrder);
        }

        /// <summary>
        /// Calls the fragment's OnPause directly, outside the normal lifecycle; indexes other than
        /// the two pages do nothing.
        /// </summary>
        void InfoPreview_FragmentClose(Int32 i)
        {
            switch (i)
            {
                case _PAGE_INFO:
                    ProfileFragment.OnPause();
                    break;
                case _PAGE_DEVICE:
                    DeviceFragment.OnPause();
                    break;
            }
        }

        /// <summary>
        /// Acts only while the info page is shown: the manual instrument hides Next, any other
        /// instrument shows it, and Bluetooth is shown in both cases.
        /// </summary>
        internal void UpdateButtonsForInstrument(Int32 i)
        {
            Int32 nFragOrder = ((TabPageIndicator)Indicator).CurrentPage;

            if (nFragOrder == _PAGE_INFO)
            {
                if (i == InstrumentsProfiles.ID_TPS_MANUAL)
                {
                    BottomBar.SetButtonVisibility(1, ViewStates.Visible); //Bluethoot ON
                    BottomBar.SetButtonVisibility(2, ViewStates.Gone); //next
                }
                else
                {
                    BottomBar.SetButtonVisibility(1, ViewStates.Visible); //Bluethoot ON
                    BottomBar.SetButtonVisibility(2, ViewStates.Visible); //next
                }
            }
        }
        #endregion

        #region SUB_CLASSES

        /// <summary>
        /// Adapter over the two pages; page count and titles come from the activity's TabTitles
        /// array.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            NewInstrumentProfileTPS activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, NewInstrumentProfileTPS activity)
                : base(fm)
            {
                this.activity = activity;
            }

            /// <summary>
            /// Fragments are created once and stored on the activity, so later calls return the
            /// same instances the activity's methods use.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case _PAGE_INFO:
                        if (activity.ProfileFragment == null)
                        {
                            activity.ProfileFragment = new NewProfileTPS_PageProfileFragment(activity);
                        }
                        fragment = activity.ProfileFragment;
                        break;
                    case _PAGE_DEVICE:
                        if (activity.DeviceFragment == null)
                        {
                            activity.DeviceFragment = new NewProfileTPS_PageDeviceFragment(activity);
                        }
                        fragment = activity.DeviceFragment;
                        break;
                    // Positions beyond the two pages get a blank fragment that is not stored.
                    default:
                        return new Android.Support.V4.App.Fragment();
                }
                return fragment;
            }

            public override int Count
            {
                // Equals the TabTitles length, which is 2.
                get { return activity.TabTitles.Length; }
            }

            public String GetTitle(int position)
            {
                // The modulo wraps the position, e.g. position 3 gives 3 % 2 = 1, the DEVICE
                // title, upper-cased.
                return activity.TabTitles[position % activity.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab is reported as visible.
                return true;
            }
        }
        #endregion
    }
}
