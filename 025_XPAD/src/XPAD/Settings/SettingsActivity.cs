/*
 * Runs a settings screen whose thirteen pages are fragments in a pager that cannot be swiped and
 * whose tab indicator is hidden. The nested adapter creates each page fragment only when the pager
 * first asks for it and stores it in a field on the activity. OnPageSelected, OnBackPressed and
 * OnActivityResult read those fields, so each of them must allow a page that has not been built
 * yet. A bottom bar of five buttons is shown or hidden per page, and its load and save-as buttons
 * open file-choosing activities whose results return through OnActivityResult. OnCreate must load
 * Strings before LoadMenus, because LoadMenus indexes Strings to fill the page titles.
 */
namespace XPAD.Settings
{
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.App;
    using Android.Support.V4.View;
    using Android.Views;
    using Android.Widget;
    using MIRITIA;
    using MIRITIA.Components.UI;
    using MIRITIA.Core;
    using MIRITIA.FileDialogs;
    using MIRITIA.Instruments;
    using MIRITIA.XDoButton;
    using Misc;
    using SmartPole;
    using Surveying;
    using System.IO;
    using System.Linq;
    using Fragment = Android.Support.V4.App.Fragment;
    using FragmentManager = Android.Support.V4.App.FragmentManager;
    using ITabPageIndicator = MIRITIA.Components.UI.TabPageIndicator;
    using Toast = MIRITIA.Core.Toast;

    [Activity(Label = "Settings")]
    public class SettingsActivity : BaseTabFormActivity, ViewPager.IOnPageChangeListener, ToolBar.IOnBarListener
    {
        #region const values

        /// <summary>
        /// These indexes are positions in the pager and in Pages, and GetItem switches on them, so
        /// a new page needs a constant, a Pages slot and a GetItem case.
        /// </summary>
        const int PAGE_MAIN = 0;
        internal const int PAGE_INSTRUMENTS = 1;
        const int PAGE_UNITS = 2;
        const int PAGE_PREC = 3;
        const int PAGE_COORDS = 4;
        const int PAGE_GPSACCURACY = 5;
        const int PAGE_GPSSURVEY = 6;
        const int PAGE_TPSSURVEY = 7;
        const int PAGE_GPSSTAKEOUT = 8;
        const int PAGE_MISC = 9;
        const int PAGE_SCAN = 10;
        const int PAGE_XLIVE = 11;
        const int PAGE_XDOBUTTON = 12;

        /// <summary>
        /// MODE_GPS is the value OnCreate uses when the starting intent carries no PARAM_MODE
        /// extra.
        /// </summary>
        const short MODE_GPS = 0;
        const short MODE_GPSTPS = 1;
        const short MODE_TPSGPS = 1;
        const short MODE_TPS = 2;
        const short MODE_LASER = 3;

        /// <summary>
        /// Key of the int extra that OnCreate reads and casts to AppModes.
        /// </summary>
        public const string PARAM_MODE = "_mode";
        #endregion

        #region menus
        /// <summary>
        /// Holds one title per page, indexed by the PAGE_ constants. Its fixed length of 13 is also
        /// the adapter's page count and the upper bound that OnPageSelected checks.
        /// </summary>
        public string[] Pages = new string[13];
        /// <summary>
        /// Sized and filled in LoadMenus according to which licence features are on.
        /// </summary>
        public string[] MenusInstruments;
        public string[] MenusJob;
        /// <summary>
        /// Each fixed-size menu array is filled by index in LoadMenus, so a change to a length
        /// needs a matching change there.
        /// </summary>
        public string[] MenusJobGPSSettings = new string[4];
        public string[] MenusJobGPSStakeout = new string[3];
        public string[] MenusJobTPSStakeout = new string[3];
        public string[] MenusJobTPSSettings = new string[2];
        public string[] MenusApp = new string[4];
        public string[] MenusXLive = new string[2];
        #endregion

        #region fragments
        /// <summary>
        /// Set by TabPageSettingsAdapter, either in GetItem or in InstantiateItem. Each field stays
        /// null until its page has been built.
        /// </summary>
        internal SettingsPageMainFragment       MainPageFragment;
        internal SettingsPageInstrumentsFragment InstrumentsPageFragment;
        internal SettingsPageUnitsFragment       UnitsPageFragment;
        internal SettingsPagePrecFragment       PrecisionPageFragment;
        internal SettingsPageCoordsFragment     CoordsPageFragment;
        internal SettingsPageGPSAccuracyFragment GpsAccuracyPageFragment;
        internal SettingsPageGPSSurvFragment GpsSurveyPageFragment;
        internal SettingsPageTPSSurvFragment TpsSurveyPageFragment;
        internal SettingsPageStakeoutFragment StakeoutPageFragment;
        internal SettingsPageMiscFragment MiscPageFragment;
        internal SettingsPageScanFragment ScanPageFragment;
        internal SettingsPageXLiveFragment XLivePageFragment;
        internal SettingsPageXDOButtonFragment XDoButtonPageFragment;
        #endregion

        /// <summary>
        /// Taken from the PARAM_MODE intent extra in OnCreate.
        /// </summary>
        internal AppModes Mode;
        /// <summary>
        /// Localized messages, indexed by casting a SettingsMessages value to int.
        /// </summary>
        internal string[] Strings;

        /// <summary>
        /// Request codes matched in OnActivityResult. Codes 100 and 101 both expect an
        /// InstrumentProfile serialized under NewInstrumentProfile.PARAM_PROFILE_OBJ.
        /// </summary>
        public const int RC_NEW_INSTRUMENT_PROFILE = 100;
        public const int RC_EDIT_INSTRUMENT_PROFILE = 101;
        public const int RC_SETTINGS_LOAD = 102;
        public const int RC_SETTINGS_SAVEAS = 103;
        public const int RC_INSTALL_PACKAGELOC = 200;

        /// <summary>
        /// Keeps the locale request code apart from the class's other RC_ codes. Its value 1
        /// differs from 100 to 103 and 200, so OnActivityResult can tell the results apart.
        /// </summary>
        static class Constants
        {
            /// <summary>The request code the misc page opens the language package choice with.</summary>
            public const int RC_OTHERLOCALE = 1;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // If the extra is missing, the value is MODE_GPS (0).
            Mode = (AppModes)Intent.GetIntExtra(PARAM_MODE, MODE_GPS);

            SetContentView (Resource.Layout.settings_main);

            // This must run before LoadMenus, which reads titles out of Strings.
            Strings = LanguageManager.LoadStrings(Resource.Raw.settingsmessages);

            LoadMenus();

            ///////////////////////////
            /// BottomBar
            ///////////////////////////
            TitleBar.Visibility = ViewStates.Gone;
            // The order of these AddButton calls fixes the button indexes 0 to 4 that the id loop
            // below relies on.
            BottomBar.AddButton(BottomBarButton.Download);
            BottomBar.AddButton(BottomBarButton.Save);
            BottomBar.AddButton(BottomBarButton.Add);
            BottomBar.AddButton(BottomBarButton.Edit);
            BottomBar.AddButton(BottomBarButton.Delete);
            // The five buttons are known by the ids that OnBarButtonSelected and SetButtonVisibility use.
            int[] buttonIds = { Resource.Id.m_document_load, Resource.Id.m_document_saveas, Resource.Id.m_new, Resource.Id.m_edit, Resource.Id.m_delete };
            // Index i is the AddButton order, so Download gets m_document_load, Save gets
            // m_document_saveas, Add gets m_new, and so on. Reordering either list changes which
            // handler a button runs.
            for (int i = 0; i < buttonIds.Length; i++) BottomBar.GetButtonView(i).Id = buttonIds[i];
            BottomBar.RegisterBarListener (this);
            // Load and save-as start hidden, and the OnPageSelected call at the end of OnCreate
            // then decides what shows.
            BottomBar.SetButtonVisibility (Resource.Id.m_document_load, ViewStates.Invisible);
            BottomBar.SetButtonVisibility (Resource.Id.m_document_saveas, ViewStates.Invisible);

            // The adapter takes this activity so that it can store each page fragment it creates
            // in the fields above.
            PageAdapter = new TabPageSettingsAdapter(SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.view_pager);
            PageControl.Adapter = PageAdapter;
            // Disable for paging
            ((AdvanceViewPager)PageControl).PagerEnabled = false;

            Indicator = FindViewById<ITabPageIndicator>(Resource.Id.tab_indicator);
            Indicator.SetViewPager(PageControl);
            ((ITabPageIndicator)Indicator).SetOnPageChangeListener (this);
            ((ITabPageIndicator)Indicator).Visibility = ViewStates.Gone;
            // The pager reports no selection for the page it starts on, so its buttons are set here.
            OnPageSelected(PageControl.CurrentItem);
        }

        /// <summary>
        /// Of the page fragments, only the instruments page is disposed here, and only if it was
        /// built.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (InstrumentsPageFragment != null)
            {
                InstrumentsPageFragment.Dispose();
            }
        }

        public override void OnBackPressed()
        {
            // Leaving the screen keeps what was entered: each page that was built writes its inputs
            // into the settings, as CADSettingsActivity's OK does for its pages.
            UnitsPageFragment?.SaveData();
            // The main and instruments pages have no save call here. The XDo button page saves
            // through SaveButtons instead of SaveData.
            PrecisionPageFragment?.SaveData();
            CoordsPageFragment?.SaveData();
            GpsAccuracyPageFragment?.SaveData();
            GpsSurveyPageFragment?.SaveData();
            TpsSurveyPageFragment?.SaveData();
            StakeoutPageFragment?.SaveData();
            MiscPageFragment?.SaveData();
            ScanPageFragment?.SaveData();
            XLivePageFragment?.SaveData();
            XDoButtonPageFragment?.SaveButtons();
            base.OnBackPressed();
        }

        /// <summary>
        /// Called by the indicator when the page changes and once by OnCreate. It sets the app bar
        /// title and the bottom-bar buttons for page iPage.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            // Pages 1 to 12 take this branch. Page 0 and any out-of-range index fall through to
            // the main-page handling below.
            if (iPage > PAGE_MAIN && iPage < Pages.Count())
            {
                // The precision page is refreshed each time it is shown, if it has been built. For
                // example, OnPageSelected(3) updates it, sets the title to Pages[3] and hides the
                // new, edit and delete buttons.
                if (iPage == PAGE_PREC && PrecisionPageFragment != null)
                {
                    PrecisionPageFragment.UpdateData();
                }

                AppBar.Title = Pages[iPage];
                // The load button is shown only on page 0.
                BottomBar.SetButtonVisibility (Resource.Id.m_document_load, ViewStates.Invisible);

                // Only on the instruments and XDo button pages, and only once their fragment
                // exists, are new, edit and delete shown.
                if (iPage == PAGE_INSTRUMENTS && InstrumentsPageFragment != null)
                {
                    BottomBar.SetButtonVisibility (Resource.Id.m_new, ViewStates.Visible);
                    BottomBar.SetButtonVisibility (Resource.Id.m_edit, ViewStates.Visible);
                    BottomBar.SetButtonVisibility (Resource.Id.m_delete, ViewStates.Visible);

                    InstrumentsPageFragment.LoadProfiles();
                }
                else if (iPage == PAGE_XDOBUTTON && XDoButtonPageFragment != null)
                {
                    BottomBar.SetButtonVisibility (Resource.Id.m_new, ViewStates.Visible);
                    BottomBar.SetButtonVisibility (Resource.Id.m_edit, ViewStates.Visible);
                    BottomBar.SetButtonVisibility (Resource.Id.m_delete, ViewStates.Visible);

                    InstrumentsPageFragment.LoadProfiles();
                }
                else
                {
                    BottomBar.SetButtonVisibility (Resource.Id.m_new, ViewStates.Invisible);
                    BottomBar.SetButtonVisibility (Resource.Id.m_edit, ViewStates.Invisible);
                    BottomBar.SetButtonVisibility (Resource.Id.m_delete, ViewStates.Invisible);
                }

                return;
            }

            // An out-of-range index also gets the main title here. However, only an index of
            // exactly 0 makes the load button visible.
            AppBar.Title = Pages[PAGE_MAIN];
            if (iPage == 0)
            {
                BottomBar.SetButtonVisibility(Resource.Id.m_document_load, ViewStates.Visible);
            }

            // Save-as is offered only while the app has an open document, because the save path is
            // built from that document's file name.
            if (MainActivity.AppActivity.Document != null)
            {
                BottomBar.SetButtonVisibility(Resource.Id.m_document_saveas, ViewStates.Visible);
            }
            else
            {
                BottomBar.SetButtonVisibility(Resource.Id.m_document_saveas, ViewStates.Invisible);
            }

            BottomBar.SetButtonVisibility(Resource.Id.m_new, ViewStates.Invisible);
            BottomBar.SetButtonVisibility(Resource.Id.m_edit, ViewStates.Invisible);
            BottomBar.SetButtonVisibility(Resource.Id.m_delete, ViewStates.Invisible);
        }

        public override void OnConfigurationChanged (Configuration newConfig)
        {
            base.OnConfigurationChanged (newConfig);
        }

        #region Pagination
        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }

        public void OnPageScrollStateChanged(int p0)
        {
        }
        #endregion

        #region toolbar

        /// <summary>
        /// The bar reports a position, so the id given to that button view in OnCreate is looked up
        /// and the handler dispatches on the id.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            OnBarButtonSelected(sender.GetButtonView(position).Id);
        }

        /// <summary>
        /// Load and save-as each open a file activity filtered to .set files. The chosen path comes
        /// back through OnActivityResult under RC_SETTINGS_LOAD or RC_SETTINGS_SAVEAS.
        /// </summary>
        private void OnBarButtonSelected(int buttonID)
        {
            if (buttonID == Resource.Id.m_document_load)
            {
                // string.Concat joins the parts with no separators, so any path separators must
                // already be part of AppDataFolder and DataFolder. Document.FileName is read here,
                // so a document must be open.
                var path = string.Concat(new string[]{MainActivity.AppDataFolder, CommandLineInvoker.DataFolder, "Jobs",
                    Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.FileName), "Settings"});

                var intent = new Intent (this, typeof(OpenFileActivity));
                intent.PutExtra(OpenFileActivity.PARAM_SELECTED_FILE, path);
                intent.PutExtra(OpenFileActivity.PARAM_FILTER, ".set|*.set");
                intent.PutExtra(OpenFileActivity.PARAM_CLOUD_APPFOLDER, string.Concat(CommandLineInvoker.CloudClientId, "Jobs", CommandLineInvoker.AppFolder));
                intent.PutExtra(OpenFileActivity.PARAM_CLOUD_APPFOLDER, CommandLineInvoker.CloudClientId);
                // The open dialog is held to the starting folder and keeps a path history.
                intent.PutExtra(OpenFileActivity.PARAM_CHANGEFOLDER, false);
                intent.PutExtra(OpenFileActivity.PARAM_PATH_HISTORY_ENABLE, true);

                StartActivityForResult (intent, RC_SETTINGS_LOAD);
            }
            else if (buttonID == Resource.Id.m_document_saveas)
            {
                var path = string.Concat(new string[]{MainActivity.AppDataFolder, CommandLineInvoker.DataFolder, "Jobs",
                    Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.FileName), "Settings"});

                var intent = new Intent (this, typeof(SaveFileActivity));
                intent.PutExtra(SaveFileActivity.PARAM_SELECTED_FILE, path);
                intent.PutExtra(SaveFileActivity.PARAM_FILTER, ".set|*.set");
                intent.PutExtra(SaveFileActivity.PARAM_CLOUD_APPFOLDER, string.Concat(CommandLineInvoker.CloudClientId, "Jobs", CommandLineInvoker.AppFolder));
                intent.PutExtra(SaveFileActivity.PARAM_CLOUD_APPFOLDER, CommandLineInvoker.CloudClientId);
                // Unlike the load dialog, the save dialog may change folder, and it asks before
                // overwriting an existing file.
                intent.PutExtra(SaveFileActivity.PARAM_CHANGEFOLDER, true);
                intent.PutExtra(SaveFileActivity.PARAM_CONFIRM_OVERWRITE, true);

                StartActivityForResult (intent, RC_SETTINGS_SAVEAS);
            }
            else if (buttonID == Resource.Id.m_new)
            {
                // The new button only shows a message, and only when the open document has a
                // non-empty file path.
                if (!string.IsNullOrEmpty(MainActivity.AppActivity.Document.FilePath))
                {
                    Toast.MakeText(this, Strings[(int)SettingsMessages.DEVICESPARAMETERSMODIFIEDNEEDFILEBEFORECONNECT], ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// When iPage is 0, this opens NewInstrumentProfile; any other value opens
        /// NewInstrumentProfileTPS. Both open with no copy of an existing profile and report back
        /// under RC_NEW_INSTRUMENT_PROFILE.
        /// </summary>
        private void StartNewProfile(int iPage)
        {
            Intent intent;

            if (iPage == 0)
            {
                intent = new Intent(this, typeof(NewInstrumentProfile));
                intent.PutExtra(NewInstrumentProfile.PARAM_CREATECOPY_PROFILE, false);
                StartActivityForResult(intent, RC_NEW_INSTRUMENT_PROFILE);
            }
            else
            {
                intent = new Intent(this, typeof(NewInstrumentProfileTPS));
                intent.PutExtra(NewInstrumentProfileTPS.PARAM_CREATECOPY_PROFILE, false);
                StartActivityForResult(intent, RC_NEW_INSTRUMENT_PROFILE);
            }
        }

        /// <summary>
        /// Each handled result returns early. A result that is not OK, or that lacks the expected
        /// extra, falls out of its branch and does nothing further.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum]Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == RC_NEW_INSTRUMENT_PROFILE)
            {
                if (resultCode == Result.Ok)
                {
                    if (InstrumentsPageFragment != null)
                    {
                        // The pattern match also filters out a null extra or one of another type,
                        // so only a real InstrumentProfile is added.
                        if (data.GetSerializableExtra(NewInstrumentProfile.PARAM_PROFILE_OBJ) is InstrumentProfile instrumentProfile)
                        {
                            InstrumentsPageFragment.AddProfile(instrumentProfile, true);

                            return;
                        }
                    }
                }
            }
            else if (requestCode == RC_EDIT_INSTRUMENT_PROFILE)
            {
                if (resultCode == Result.Ok)
                {
                    if (InstrumentsPageFragment != null)
                    {
                        // If the returned intent carries no index, the position is -1, and
                        // UpdateProfile receives that value.
                        int position = data.GetIntExtra(NewInstrumentProfile.PARAM_PROFILE_INDEX, -1);

                        if (data.GetSerializableExtra(NewInstrumentProfile.PARAM_PROFILE_OBJ) is InstrumentProfile instrumentProfile)
                        {
                            InstrumentsPageFragment.UpdateProfile(instrumentProfile, position, true);

                            return;
                        }
                    }
                }
            }
            else if (requestCode == RC_SETTINGS_LOAD)
            {
                if (resultCode == Result.Ok)
                {
                    // The file chosen in OpenFileActivity is imported into the current document by
                    // DialogSettingsLoad.
                    string fileName = data.GetStringExtra(OpenFileActivity.PARAM_SELECTED_FILE);
                    DialogSettingsLoad(fileName);
                    return;
                }
            }
            else if (requestCode == RC_SETTINGS_SAVEAS)
            {
                if (resultCode == Result.Ok)
                {
                    string fileName = data.GetStringExtra(SaveFileActivity.PARAM_SELECTED_FILE);
                    DialogSettingsSaveAs(fileName);
                    return;
                }
            }
            else if (requestCode == Constants.RC_OTHERLOCALE)
            {
                // The install button is enabled again whatever the result, so that a cancelled
                // choice does not leave it disabled.
                MiscPageFragment.InstallPackageButton.Button.Enabled = true;
                if (resultCode == Result.Ok)
                {
                    var sDownload = data.GetStringExtra(XPAD.Misc.SelectInstallPackageLocalizationActivity.PARAM_PACKAGEFILE);
                    // A missing package file extra is passed on as an empty string instead of
                    // null.
                    if (sDownload == null)
                    {
                        sDownload = string.Empty;
                    }

                    PackageLocalization.InstallPackageLocalization(this, sDownload, MiscPageFragment.AskToDeletePackageFile);
                }

                return;
            }
            else if (requestCode == RC_INSTALL_PACKAGELOC)
            {
                // An OK result ends here. Any other result goes on to check the smart-pole
                // hardware.
                if (resultCode == Result.Ok)
                {
                    return;
                }

                // If the check leads the smart-pole manager to call NotActivateGPSHardware, this
                // screen closes.
                bool bInstalled = ChkSmartPoleInstrumentInserted();
            }
        }

        /// <summary>
        /// Fills the menu arrays and Pages from Strings. It needs Strings loaded first and sets the
        /// app bar to the main title.
        /// </summary>
        private void LoadMenus()
        {
            // Starts at 7 and adds one slot for each licence feature. With both features on,
            // uiSize is 9, the scanner title goes to slot 3 and the XLive title to slot 4.
            int uiSize = 7;

            if (LicenseManager.IsFeatureEleven())
            {
                uiSize += 1;
            }

            if (LicenseManager.IsFeatureTwelve())
            {
                uiSize += 1;
            }

            MenusInstruments = new string[uiSize];

            MenusInstruments[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_APPLICATION];
            MenusInstruments[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_INSTRUMENTS];
            MenusInstruments[2] = Strings[(int)SettingsMessages.CONFIG_TITLE_UNITSSYSTEM];

            // uiCount is the next free slot after the three fixed titles, so the optional titles
            // pack together with no gap when only one feature is on.
            int uiCount = 3;

            if (LicenseManager.IsFeatureEleven())
            {
                MenusInstruments[uiCount] = Strings[(int)SettingsMessages.CONFIG_TITLE_SCANNER];
                uiCount += 1;
            }

            if (LicenseManager.IsFeatureTwelve())
            {
                MenusInstruments[uiCount] = Strings[(int)SettingsMessages.CONFIG_TITLE_XLIVE];
                uiCount += 1;
            }

            // MenusJob has 11 entries when XDo buttons are available and 10 otherwise. The
            // index-10 write below is guarded by the same check so that it stays in range.
            if (XDoButtonManager.Available)
            {
                MenusJob = new string[] {
                    Strings[(int)SettingsMessages.CONFIG_TITLE_JOB],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_INSTRUMENTS],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_UNITSSYSTEM],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_ACCURACY],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSURVEY],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_TPSSURVEY],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSTAKEOUT],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_MISC],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_XDOBUTTON]
                };
            }
            else
            {
                MenusJob = new string[] {
                    Strings[(int)SettingsMessages.CONFIG_TITLE_JOB],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_INSTRUMENTS],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_UNITSSYSTEM],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_ACCURACY],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSURVEY],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_TPSSURVEY],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSTAKEOUT],
                    Strings[(int)SettingsMessages.CONFIG_TITLE_MISC]
                };
            }

            MenusJob[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_JOB];
            MenusJob[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_INSTRUMENTS];
            MenusJob[2] = Strings[(int)SettingsMessages.CONFIG_TITLE_UNITSSYSTEM];
            MenusJob[3] = Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION];
            MenusJob[4] = Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM];
            MenusJob[5] = Strings[(int)SettingsMessages.CONFIG_TITLE_ACCURACY];
            MenusJob[6] = Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSURVEY];
            MenusJob[7] = Strings[(int)SettingsMessages.CONFIG_TITLE_TPSSURVEY];
            MenusJob[8] = Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSTAKEOUT];
            MenusJob[9] = Strings[(int)SettingsMessages.CONFIG_TITLE_MISC];

            if (XDoButtonManager.Available)
            {
                MenusJob[10] = Strings[(int)SettingsMessages.CONFIG_TITLE_XDOBUTTON];
            }

            // These fixed arrays were sized at their declarations: 4, 3, 3, 2, 4 and 2 entries.
            MenusJobGPSSettings[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION];
            MenusJobGPSSettings[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM];
            MenusJobGPSSettings[2] = Strings[(int)SettingsMessages.CONFIG_TITLE_ACCURACY];
            MenusJobGPSSettings[3] = Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSURVEY];

            MenusJobGPSStakeout[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION];
            MenusJobGPSStakeout[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM];
            MenusJobGPSStakeout[2] = Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSTAKEOUT];

            MenusJobTPSStakeout[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION];
            MenusJobTPSStakeout[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM];
            MenusJobTPSStakeout[2] = Strings[(int)SettingsMessages.CONFIG_TITLE_TPSSTAKEOUT];

            MenusJobTPSSettings[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION];
            MenusJobTPSSettings[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM];

            MenusApp[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_APPLICATION];
            MenusApp[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_INSTRUMENTS];
            MenusApp[2] = Strings[(int)SettingsMessages.CONFIG_TITLE_UNITSSYSTEM];
            MenusApp[3] = Strings[(int)SettingsMessages.CONFIG_TITLE_MISC];

            MenusXLive[0] = Strings[(int)SettingsMessages.CONFIG_TITLE_XLIVE];
            MenusXLive[1] = Strings[(int)SettingsMessages.CONFIG_TITLE_MISC];

            // Each title is stored at its PAGE_ index, so the adapter's page positions and the
            // title lookups stay in step.
            Pages[PAGE_MAIN] = Strings[(int)SettingsMessages.CONFIG_TITLE_MAIN];
            Pages[PAGE_INSTRUMENTS] = Strings[(int)SettingsMessages.CONFIG_TITLE_INSTRUMENTS];
            Pages[PAGE_UNITS] = Strings[(int)SettingsMessages.CONFIG_TITLE_UNITSSYSTEM];
            Pages[PAGE_PREC] = Strings[(int)SettingsMessages.CONFIG_TITLE_PRECISION];
            Pages[PAGE_COORDS] = Strings[(int)SettingsMessages.CONFIG_TITLE_COORDSYSTEM];
            Pages[PAGE_GPSACCURACY] = Strings[(int)SettingsMessages.CONFIG_TITLE_ACCURACY];
            Pages[PAGE_GPSSURVEY] = Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSURVEY];
            Pages[PAGE_TPSSURVEY] = Strings[(int)SettingsMessages.CONFIG_TITLE_TPSSURVEY];
            Pages[PAGE_GPSSTAKEOUT] = Strings[(int)SettingsMessages.CONFIG_TITLE_GNSSSTAKEOUT];
            Pages[PAGE_MISC] = Strings[(int)SettingsMessages.CONFIG_TITLE_MISC];
            Pages[PAGE_SCAN] = Strings[(int)SettingsMessages.CONFIG_TITLE_SCANNER];
            Pages[PAGE_XLIVE] = Strings[(int)SettingsMessages.CONFIG_TITLE_XLIVE];
            Pages[PAGE_XDOBUTTON] = Strings[(int)SettingsMessages.CONFIG_TITLE_XDOBUTTON];

            AppBar.Title = Pages[PAGE_MAIN];
        }

        /// <summary>
        /// Imports the chosen settings file into the open document. It shows a toast on success and
        /// a warning dialog with reasons on failure.
        /// </summary>
        private void DialogSettingsLoad(string sFile)
        {
            if (MainActivity.AppActivity.Document.ImportArchive(sFile))
            {
                Toast.MakeText(this, Strings[(int)SettingsMessages.SETTINGSLOADED], ToastLength.Long).Show();
            }
            else
            {
                Messages.MessageWarningOK(this, Strings[(int)SettingsMessages.CANNOTLOAD], Strings[(int)SettingsMessages.CANNOTLOAD_REASONS]);
            }
        }

        /// <summary>
        /// Passes the chosen file to the document's LoadBackup with true. It shows a toast when
        /// that returns true and a warning dialog otherwise.
        /// </summary>
        private void DialogSettingsSaveAs(string sFile)
        {
            if (MainActivity.AppActivity.Document.LoadBackup(sFile, true))
            {
                Toast.MakeText(this, Strings[(int)SettingsMessages.SETTINGSSAVED], ToastLength.Long).Show();
            }
            else
            {
                Messages.MessageWarningOK(this, Strings[(int)SettingsMessages.CANNOTSAVE], Strings[(int)SettingsMessages.CANNOTSAVE_REASONS]);
            }
        }

        #region PropertyGrid Callbacks
        /// <summary>
        /// Callback handed to the smart-pole manager. When the manager calls it, this settings
        /// screen finishes.
        /// </summary>
        public void NotActivateGPSHardware()
        {
            Finish();
        }

        /// <summary>
        /// The callback is set before ChkConnectGPSHardware runs, so the manager can already close
        /// this screen during the check. The method returns the check's result.
        /// </summary>
        private bool ChkSmartPoleInstrumentInserted()
        {
            MainActivity.AppActivity.SmartPoleManager.NotActivateLocalizationButton = new TSmartPoleManager.ProcNotActivateLocalizationButton(NotActivateGPSHardware);

            return MainActivity.AppActivity.SmartPoleManager.ChkConnectGPSHardware(true, this);
        }
        #endregion
        #endregion

        #region pager adapter
        /// <summary>
        /// Supplies the page fragments and tab titles to the pager and indicator. Inside this
        /// class, MainActivity is the field holding the settings screen, not the app-wide
        /// MainActivity class.
        /// </summary>
        public class TabPageSettingsAdapter : FragmentPagerAdapter, TitleProvider
        {
            SettingsActivity MainActivity;

            /// <summary>
            /// The cast throws InvalidCastException if the activity passed in is not a
            /// SettingsActivity.
            /// </summary>
            public TabPageSettingsAdapter(FragmentManager fm, Activity mainActivity) : base(fm)
            {
                MainActivity = (SettingsActivity)mainActivity;
            }

            /// <summary>
            /// Builds each page's fragment at most once, keeps it in the matching activity field,
            /// and returns the same instance on later calls. A position without a case returns
            /// null.
            /// </summary>
            public override Fragment GetItem(int position)
            {
                Fragment frag = null;

                switch (position)
                {
                    case SettingsActivity.PAGE_MAIN:
                        if (MainActivity.MainPageFragment == null)
                        {
                            MainActivity.MainPageFragment = new SettingsPageMainFragment(MainActivity);
                        }

                        frag = MainActivity.MainPageFragment;

                        break;
                    case SettingsActivity.PAGE_INSTRUMENTS:
                        if (MainActivity.InstrumentsPageFragment == null)
                        {
                            MainActivity.InstrumentsPageFragment = new SettingsPageInstrumentsFragment(MainActivity);
                        }

                        frag = MainActivity.InstrumentsPageFragment;

                        break;
                    case SettingsActivity.PAGE_UNITS:
                        if (MainActivity.UnitsPageFragment == null)
                        {
                            MainActivity.UnitsPageFragment = new SettingsPageUnitsFragment(MainActivity);
                        }

                        frag = MainActivity.UnitsPageFragment;

                        break;
                    case SettingsActivity.PAGE_PREC:
                        if (MainActivity.PrecisionPageFragment == null)
                        {
                            MainActivity.PrecisionPageFragment = new SettingsPagePrecFragment(MainActivity);
                        }

                        frag = MainActivity.PrecisionPageFragment;

                        break;
                    case SettingsActivity.PAGE_COORDS:
                        if (MainActivity.CoordsPageFragment == null)
                        {
                            MainActivity.CoordsPageFragment = new SettingsPageCoordsFragment(MainActivity);
                        }

                        frag = MainActivity.CoordsPageFragment;

                        break;
                    case SettingsActivity.PAGE_GPSACCURACY:
                        if (MainActivity.GpsAccuracyPageFragment == null)
                        {
                            MainActivity.GpsAccuracyPageFragment = new SettingsPageGPSAccuracyFragment(MainActivity);
                        }

                        frag = MainActivity.GpsAccuracyPageFragment;

                        break;
                    case SettingsActivity.PAGE_GPSSURVEY:
                        if (MainActivity.GpsSurveyPageFragment == null)
                        {
                            MainActivity.GpsSurveyPageFragment = new SettingsPageGPSSurvFragment(MainActivity);
                        }

                        frag = MainActivity.GpsSurveyPageFragment;

                        break;
                    case SettingsActivity.PAGE_TPSSURVEY:
                        if (MainActivity.TpsSurveyPageFragment == null)
                        {
                            MainActivity.TpsSurveyPageFragment = new SettingsPageTPSSurvFragment(MainActivity);
                        }

                        frag = MainActivity.TpsSurveyPageFragment;

                        break;
                    case SettingsActivity.PAGE_GPSSTAKEOUT:
                        if (MainActivity.StakeoutPageFragment == null)
                        {
                            MainActivity.StakeoutPageFragment = new SettingsPageStakeoutFragment(MainActivity);
                        }

                        frag = MainActivity.StakeoutPageFragment;

                        break;
                    case SettingsActivity.PAGE_MISC:
                        if (MainActivity.MiscPageFragment == null)
                        {
                            MainActivity.MiscPageFragment = new SettingsPageMiscFragment(MainActivity);
                        }

                        frag = MainActivity.MiscPageFragment;

                        break;
                    case SettingsActivity.PAGE_SCAN:
                        if (MainActivity.ScanPageFragment == null)
                        {
                            MainActivity.ScanPageFragment = new SettingsPageScanFragment(MainActivity);
                        }

                        frag = MainActivity.ScanPageFragment;

                        break;
                    case SettingsActivity.PAGE_XLIVE:
                        if (MainActivity.XLivePageFragment == null)
                        {
                            MainActivity.XLivePageFragment = new SettingsPageXLiveFragment(MainActivity);
                        }

                        frag = MainActivity.XLivePageFragment;

                        break;
                    case SettingsActivity.PAGE_XDOBUTTON:
                        if (MainActivity.XDoButtonPageFragment == null)
                        {
                            MainActivity.XDoButtonPageFragment = new SettingsPageXDOButtonFragment(MainActivity);
                        }

                        frag = MainActivity.XDoButtonPageFragment;

                        break;
                }

                return frag;
            }

            /// <summary>
            /// A page that the fragment manager restores (after a rotation) does not pass through
            /// GetItem, so its field is set here to the instance the pager uses.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // The base call either returns the fragment the fragment manager already holds or
                // calls GetItem. The type switch then stores whichever instance the pager actually
                // uses.
                Java.Lang.Object ret = base.InstantiateItem(container, position);
                switch (ret)
                {
                    case SettingsPageMainFragment f: MainActivity.MainPageFragment = f; break;
                    case SettingsPageInstrumentsFragment f: MainActivity.InstrumentsPageFragment = f; break;
                    case SettingsPageUnitsFragment f: MainActivity.UnitsPageFragment = f; break;
                    case SettingsPagePrecFragment f: MainActivity.PrecisionPageFragment = f; break;
                    case SettingsPageCoordsFragment f: MainActivity.CoordsPageFragment = f; break;
                    case SettingsPageGPSAccuracyFragment f: MainActivity.GpsAccuracyPageFragment = f; break;
                    case SettingsPageGPSSurvFragment f: MainActivity.GpsSurveyPageFragment = f; break;
                    case SettingsPageTPSSurvFragment f: MainActivity.TpsSurveyPageFragment = f; break;
                    case SettingsPageStakeoutFragment f: MainActivity.StakeoutPageFragment = f; break;
                    case SettingsPageMiscFragment f: MainActivity.MiscPageFragment = f; break;
                    case SettingsPageScanFragment f: MainActivity.ScanPageFragment = f; break;
                    case SettingsPageXLiveFragment f: MainActivity.XLivePageFragment = f; break;
                    case SettingsPageXDOButtonFragment f: MainActivity.XDoButtonPageFragment = f; break;
                }
                return ret;
            }

            /// <summary>
            /// Always 13, the length of Pages, whichever menus LoadMenus built.
            /// </summary>
            public override int Count
            {
                get { return MainActivity.Pages.Length; }
            }

            /// <summary>
            /// The modulo keeps any position inside Pages; with 13 pages, position 14 gives
            /// Pages[1]. The title is upper-cased.
            /// </summary>
            public string GetTitle(int position)
            {
                return MainActivity.Pages[position % MainActivity.Pages.Length].ToUpper();
            }

            /// <summary>
            /// Every page is reported visible, whatever its position.
            /// </summary>
            public bool IsVisible(int position)
            {
                return true;
            }
        }
        #endregion
    }
}
