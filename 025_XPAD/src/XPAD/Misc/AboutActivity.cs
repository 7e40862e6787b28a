/*
 * Shows a three-tab about screen in a ViewPager, with a bottom toolbar of back, license and update
 * buttons. OnCreate loads the localized strings first and writes them over the shared static tab
 * titles. It then builds the pager, whose adapter creates each tab's fragment on first request and
 * stores it in this activity's fields. Page changes switch bottom-bar buttons on or off and start
 * an APK scan on the last tab. Bar clicks close the screen, open a license activity or launch the
 * update activity, and a successful license result refreshes the second tab.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Update;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Surveying;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace XPAD.Misc
{
    [Activity(Label = "")]
    public class AboutActivity : BaseTabFormActivity, ViewPager.IOnPageChangeListener, ToolBar.IOnBarListener
    {
        #region Constants
       
        /// <summary>
        /// Intent extra. When true, the screen opens on the third page and the back button also
        /// starts SplashActivity.
        /// </summary>
        public const string PARAM_SHOWMODULES = "_showmodules";

        /// <summary>
        /// Page indices. They must match the order of Pages and the cases in
        /// TabPageAdapter.GetItem.
        /// </summary>
        private const short PAGE_INFO = 0;
        private const short PAGE_UPDATE = PAGE_INFO + 1;
        private const short PAGE_SUPPORT = PAGE_UPDATE + 1;

        /// <summary>
        /// Bottom-bar button ids matched in OnBarItemClicked. They also serve as LocalStrings
        /// indices, for example LocalStrings[BUTTON_UPDATE] labels the download button.
        /// </summary>
        private const short BUTTON_EXIT = 0;
        private const short BUTTON_LICENSE = BUTTON_EXIT + 1;
        private const short BUTTON_UPDATE = BUTTON_LICENSE + 1;
        /// <summary>
        /// Request code shared by both license activities and checked in OnActivityResult.
        /// </summary>
        private const int REQUEST_LICENSE = 100;

        /// <summary>
        /// Menu ids that also serve as LocalStrings indices. The dialog shows LocalStrings[3] and
        /// LocalStrings[4] and hands the same id back to Menu_ItemClicked.
        /// </summary>
        private const int MENU_AUTOLICENSE = 3;
        private const int MENU_LICENSE = 4;

        private const string PARAM_OPENMYSTORE = "_openmystore";

        /// <summary>
        /// Static, so every instance shares it. OnCreate replaces the three defaults with localized
        /// text, and the adapter's Count and GetTitle read it.
        /// </summary>
        public static string[] Pages =
        {
            "Info",
            "Updates",
            "Suport"
        };
        #endregion

        #region Private attributes

        /// <summary>
        /// Set by TabPageAdapter.GetItem when the pager first asks for each page, and null until
        /// then, so the code here checks them before use.
        /// </summary>
        internal InfoFragment InfoPageFragment;
        internal AboutFragment ModulesPageFragment;
        internal ApkUpdateFragment UpdatesPageFragment;

        /// <summary>
        /// Copied from the PARAM_SHOWMODULES extra in OnCreate. It changes page-0 button visibility
        /// and what the back button does.
        /// </summary>
        private bool showmodules;
        /// <summary>
        /// Loaded in OnCreate from the "PAGE_ABOUT" group. This class reads indices 0 to 4, and
        /// InfoFragment reads index 0.
        /// </summary>
        internal string[] LocalStrings;
        #endregion

        #region Constructors

        public AboutActivity() : base(AppBarOptions.None)
        {
        }
        #endregion

        #region Public Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must contain the ViewPager and the indicator that InitPageViews looks up.
            SetContentView(Resource.Layout.tabview_form);

            // Loaded before InitPageViews, so the tab titles and the fragments find their text.
            LocalStrings = LanguageManager.LoadStrings("PAGE_ABOUT");
            Pages[PAGE_INFO] = LocalStrings[PAGE_INFO];
            Pages[PAGE_UPDATE] = LocalStrings[PAGE_UPDATE];
            Pages[PAGE_SUPPORT] = LocalStrings[PAGE_SUPPORT];

            AppBar.Title = MainActivity.APP_NAME + " - " + LocalStrings[BUTTON_EXIT];

            InitPageViews();

            BottomBar.AddButton(BottomBarButton.Back, BUTTON_EXIT);
            BottomBar.AddButton(BottomBarButton.None, BUTTON_LICENSE);
            BottomBar.AddButton(BottomBarButton.Download, LocalStrings[BUTTON_UPDATE], Resource.Drawable.download_exclamation);
            // The update button is added as Gone and then set Invisible, which hides it while it
            // still takes up its slot in the bar.
            BottomBar.AddButtonWithImage(BUTTON_UPDATE, LocalStrings[BUTTON_UPDATE], ViewStates.Gone, Resource.Drawable.mystore);
            BottomBar.SetButtonVisibility(BUTTON_UPDATE, ViewStates.Invisible);
            BottomBar.RegisterBarListener(this);

            showmodules = Intent.GetBooleanExtra(PARAM_SHOWMODULES, false);

            // Index 2 is PAGE_SUPPORT, the APK update tab.
            if (showmodules)
                Indicator.SetCurrentItem(2);
        }


        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result from a license activity refreshes the second tab. Cancelled
            // results and other request codes change nothing here.
            if (requestCode == REQUEST_LICENSE && resultCode == Android.App.Result.Ok)
            {
                if (ModulesPageFragment != null)
                {
                    ModulesPageFragment.RefreshTexts();
                }
            }
        }

        public void OnPageSelected(int iPage)
        {
            // Example: with showmodules true, page 0 fails this test and reaches the else branch,
            // which hides the back and license buttons.
            if (iPage == PAGE_INFO && !showmodules)
            {
                BottomBar.SetButtonVisibility(BUTTON_EXIT, ViewStates.Visible);
                BottomBar.SetButtonVisibility(BUTTON_LICENSE, ViewStates.Visible);
            }
            else if (iPage == PAGE_SUPPORT)
            {
                BottomBar.SetButtonVisibility(BUTTON_EXIT, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(BUTTON_LICENSE, ViewStates.Invisible);
                // UpdatesPageFragment is created lazily by the adapter; the scan is skipped when
                // the pager has not built the page through it.
                if (UpdatesPageFragment != null)
                    UpdatesPageFragment.StartApkScan();
            }
            else
            {
                BottomBar.SetButtonVisibility(BUTTON_EXIT, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(BUTTON_LICENSE, ViewStates.Invisible);
            }
        }

        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }

        public void OnPageScrollStateChanged(int p0)
        {
        }

        /// <summary>
        /// Disposes whichever fragments the adapter created before the base teardown runs. Pages
        /// never visited are still null and are skipped.
        /// </summary>
        protected override void OnDestroy()
        {
            if(InfoPageFragment != null)
                InfoPageFragment.Dispose();
            if(ModulesPageFragment != null)
                ModulesPageFragment.Dispose();
            if(UpdatesPageFragment != null)
                UpdatesPageFragment.Dispose();
            base.OnDestroy();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks from the bottom bar are handled; any other toolbar is ignored.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BUTTON_EXIT:
                    {
                        Finish();
                        // After this screen finishes, SplashActivity is started with
                        // PARAM_SKIPSPLASH set on the same intent that StartActivity receives.
                        if (showmodules)
                        {
                            Intent iSplash = new Intent(this, typeof (SplashActivity));
                            Intent iSplash2 = iSplash.PutExtra(SplashActivity.PARAM_SKIPSPLASH, true);
                            StartActivity(iSplash);
                        }
                    }
                        break;
                    case BUTTON_LICENSE:
                    {
                        // The choice between automatic and manual licensing is offered only when
                        // licensing is enabled and an internet connection is available. Otherwise
                        // the manual license screen opens directly.
                        if (LicenseManager.IsLicensingEnabled && MIRITIA.Core.Utils.CheckInternet(this))
                        {
                            List<QuickAction> menuoptions = new List<QuickAction>();

                            menuoptions.Add(new QuickAction(LocalStrings[MENU_AUTOLICENSE], MENU_AUTOLICENSE));
                            menuoptions.Add(new QuickAction(LocalStrings[MENU_LICENSE], MENU_LICENSE));

                            // The dialog is titled with LocalStrings[BUTTON_UPDATE], and the
                            // chosen id is passed to Menu_ItemClicked.
                            Dialogs.DialogMenuList(
                                                    this,
                                                    LocalStrings[BUTTON_UPDATE],
                                                    menuoptions,
                                                    false,
                                                    false,
                                                    Resources.GetDimensionPixelSize(Resource.Dimension.dialog_margins),
                                                    delegate(int resId) { Menu_ItemClicked(resId); }
                                                 );
                        }
                        else
                            OpenLicense();
                    }
                        break;
                    case BUTTON_UPDATE:
                    {
                        Intent iUpdate = new Intent(this, typeof(NewUpdateActivity));
                        iUpdate.PutExtra(PARAM_OPENMYSTORE, true);
                        StartActivity(iUpdate);
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// Ids other than MENU_AUTOLICENSE and MENU_LICENSE do nothing.
        /// </summary>
        private void Menu_ItemClicked(int resId)
        {
            if (resId == MENU_AUTOLICENSE)
            {
                OpenAutoLicense();
            }
            else if (resId == MENU_LICENSE)
            {
                OpenLicense();
            }
        }

        private void OpenAutoLicense()
        {
            // If the device has a Bluetooth adapter that is switched off, the system Bluetooth
            // settings are opened through ActivateBT. The license activity starts straight after
            // without waiting for that task, so the two screens are launched one after the other.
            if (BluetoothAdapter.DefaultAdapter != null && !BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                ActivateBT at = new ActivateBT(this);
                at.Execute("");
            }

            Intent iLicense = new Intent(this, typeof(AutoLicenseActivity));
            iLicense.PutExtra(InstrumentActivity.OPENFROMINFO, true);
            StartActivityForResult(iLicense, REQUEST_LICENSE);
        }

        private void OpenLicense()
        {
            if (BluetoothAdapter.DefaultAdapter != null && !BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                ActivateBT at = new ActivateBT(this);
                at.Execute("");
            }

            Intent iLicense = new Intent(this, typeof(LicenseActivity));
            iLicense.PutExtra(InstrumentActivity.OPENFROMINFO, true);
            StartActivityForResult(iLicense, REQUEST_LICENSE);
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Order matters: the adapter is attached to the pager before the indicator binds to the
        /// pager, and this activity registers as the page listener last.
        /// </summary>
        private void InitPageViews()
        {
            //Initialize pages control and control events
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<ViewPager>(Resource.Id.ViewPager_Pages);
            PageControl.Adapter = PageAdapter;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.TabPageIndicator_Pages);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }
        #endregion

        #region Nested Classes

        /// <summary>
        /// Stores each fragment in the activity's fields, so OnPageSelected, OnActivityResult and
        /// OnDestroy can reach it. A page is built once and the same instance is returned on later
        /// calls.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            private readonly AboutActivity context;

            public TabPageAdapter(FragmentManager fm, AboutActivity activity) : base(fm)
            {
                context = activity;
            }

            /// <summary>
            /// A position outside 0 to 2 matches no case and returns null.
            /// </summary>
            public override Fragment GetItem(int position)
            {
                Fragment fragment = null;
                switch (position)
                {
                    case PAGE_INFO:
                        if (context.InfoPageFragment == null)
                            context.InfoPageFragment = new InfoFragment(context);
                        fragment = context.InfoPageFragment;
                        break;
                    case PAGE_UPDATE:
                        if (context.ModulesPageFragment == null)
                            context.ModulesPageFragment = new AboutFragment(context);
                        fragment = context.ModulesPageFragment;
                        break;
                    case PAGE_SUPPORT:
                        if (context.UpdatesPageFragment == null)
                            context.UpdatesPageFragment = new ApkUpdateFragment(context);
                        fragment = context.UpdatesPageFragment;
                        break;
                }
                return fragment;
            }

            public override int Count
            {
                // Follows the Pages array, so the page count is 3.
                get { return Pages.Length; }
            }
            public string GetTitle(int position)
            {
                // The modulo keeps any position inside the array; for example, position 4 with 3
                // pages shows title 1, in upper case.
                return Pages[position % Pages.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }

        /// <summary>
        /// Background task that starts the system Bluetooth settings screen from its worker method
        /// and always returns true. Its pre- and post-execute hooks are empty.
        /// </summary>
        public class ActivateBT : AsyncTask<Java.Lang.String, int, bool>
        {
            private readonly Context context;
            public ActivateBT(Context context)
            {
                this.context = context;
            }

            protected override void OnPreExecute()
            {
            }
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                Intent settingsIntent = new Intent(Android.Provider.Settings.ActionBluetoothSettings);
                context.StartActivity(settingsIntent);
                return true;
            }

            protected override void OnPostExecute(bool result)
            {
            }
        }

        #endregion
    }
}
