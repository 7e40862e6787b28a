/*
 * Lists the job folders of the current site in four pages (gallery, list, map, calendar) held by a
 * view pager, and lets the user pick a site, sort the jobs, fetch jobs from a cloud service or
 * create a new job. Refresh builds the site's job folder path. RefreshJobList then fills the
 * shared JobsList, reading each job's last GPS record for its position and date, and asks every
 * page fragment already created to redraw. The pager adapter creates the fragments lazily and
 * stores them back on the activity, so a null fragment field means a page not yet built. The
 * folder, site and page shown are read from the app settings on create and written back on
 * destroy, with OnPause keeping the page in a static field in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.IO;

using Android.Support.V4.View;
using Java.Lang;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Cloud;

using SolriTra;

using Surveying;


namespace XPAD.Document
{

    /// <summary>
    /// Activity that owns the job list and the page fragments, which are built with it as their
    /// owner. It listens to its own top and bottom bars, to page changes from the tab indicator and
    /// to clicks in the pages' popup menu.
    /// </summary>
    [Activity(Label = "JobsManager")]
    public class JobsManager : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener, PopupWindows.IActionItemClickListener
	{

        /// <summary>
        /// Intent extra keys. NewJob's result is read with the keys from PARAM_NEW_JOB to
        /// PARAM_REF_LIBGIS, and the same keys, plus PARAM_REAL_RESULT, carry those values on in
        /// the result this activity returns, so a caller must read them by these names.
        /// </summary>
        public const string PARAM_SELECTED_JOB = "_selectedJob";
        public const string PARAM_NEW_JOB = "_newJob";
        public const string PARAM_REF_JOB = "_refJob";
        public const string PARAM_NOTE_JOB = "_noteJob";
        public const string PARAM_JOBADDRESS1 = "_jobAddr1";
        public const string PARAM_JOBADDRESS2 = "_jobAddr2";
        public const string PARAM_JOBLAT = "_jobLat";
        public const string PARAM_JOBLON = "_jobLon";
        public const string PARAM_REF_LIBCODE = "_refLibCode";
        public const string PARAM_REF_LIBGIS = "_refLibGIS";
        public const string PARAM_REAL_RESULT = "_realResult";

        /// <summary>
        /// These indexes are at once the pager positions, the pages' menu action ids and the values
        /// kept in SavedViewMode. They must stay 0 to 3, in step with the four entries of Pages.
        /// </summary>
        internal const int TabGalleryIndex = 0;
        internal const int TabListIndex = 1;
        internal const int TabMapIndex = 2;
        internal const int TabCalendarIndex = 3;

        private const short RESULT_CLOUDJOB_EDITORS = 200;
        /// <summary>
        /// Request code whose Ok result sets PhotoPath in OnActivityResult; as a short it widens to
        /// compare with the int requestCode.
        /// </summary>
        private const short RESULT_CLOUDFOLDER_EDITORS = 201;

        /// <summary>
        /// Page titles, one per tab index. The adapter's Count is this array's length, so the
        /// length sets how many pages the pager has.
        /// </summary>
        public string[] Pages;
		/// <summary>
		/// Null until the adapter's GetItem or InstantiateItem sets it; every use in this class
		/// checks for null first.
		/// </summary>
		internal JobsManagerGalleryFragment GalleryFragment = null;
		internal JobsManagerListFragment ListFragment = null;
        internal JobsManagerMapFragment MapFragment = null;
        internal JobsManagerCalendarFragment CalendarFragment = null;
        /// <summary>
        /// The values are the action ids of the sort dialog's entries and come back to
        /// ListOrder_Click as ints, so their order matches the dialog's labels MenuLabels[0] to
        /// MenuLabels[3].
        /// </summary>
        private enum SortMode:int { DateAscending, DateDescending, NameAscending, NameDescending }
        // The positions of the top bar's site button and of the bottom bar's close, sort, cloud
        // and new job buttons, in the order the bars get them.
        private enum TopActioBarButton { Button1 }
        private enum BottomActioBarButton { Button1, Button2, Button3, Button4 }
		/// <summary>
		/// Starts at NameAscending to match the sort button's first icon, ic_SortNameAsc, set in
		/// OnCreate.
		/// </summary>
		private SortMode mOrderMode = SortMode.NameAscending;
		/// <summary>
		/// Opens mPopMenuHeader on a phone; on a tablet it is hidden, because each page has its own
		/// button.
		/// </summary>
		private View pagesMenuButton;
		private MIRITIA.Components.UI.PopupMenu mPopMenuHeader;
		private bool isTablet;
        /// <summary>
        /// Set in OnCreate and cleared on the first OnResume, so coming back from the site manager
        /// or a cloud screen keeps the page the user is on instead of jumping to the saved one.
        /// </summary>
        private bool restorePageOnResume;


        /// <summary>
        /// Rebuilt in place by RefreshJobList (Clear then Add), so a reference taken earlier sees
        /// the new rows. After each refresh it holds at least one entry: the job folders, or one
        /// Empty placeholder.
        /// </summary>
        internal List<JobData> JobsList { get; set; } = new List<JobData>();
        /// <summary>
        /// Static, so the page index outlives one instance of this activity: OnPause writes it,
        /// OnResume applies it and OnDestroy stores it in the app settings.
        /// </summary>
        internal static int SavedViewMode;
        /// <summary>
        /// Path returned by the cloud folder picker. It is emptied when that file does not exist
        /// and whenever a cloud service is set up anew.
        /// </summary>
        internal string PhotoPath;
        internal string[] MenuLabels;
        /// <summary>
        /// SitesFolder and CurrentSite together build the job folder path in Refresh and
        /// RefreshAfterDownload as SitesFolder + separator + CurrentSite + JobFolderSuffix.
        /// </summary>
        public string SitesFolder { get; set; }
        public string CurrentSite { get; set; }

        /// <summary>
        /// Popup callback, also called directly by OnResume on a phone. It first switches the pager
        /// to the tab whose index equals actionId, then swaps the Gallery button's icon. pos is
        /// ignored, and an actionId outside 0 to 3 changes nothing.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            CheckPopUpMenuItemClick(actionId);

            if (actionId==0)
            {
                // The Gallery button shows the icon of the current view mode.
                ActionBar.SetIconButton(Resource.Drawable.ic_Job, ActionBarButton.Gallery); 
            }else if (actionId==1)
            {
                ActionBar.SetIconButton(Resource.Drawable.ic_Photos, ActionBarButton.Gallery);
            }
            else if (actionId == 2)
            {
                ActionBar.SetIconButton(Resource.Drawable.ic_Map, ActionBarButton.Gallery);
            }
            else if (actionId == 3)
            {
                ActionBar.SetIconButton(Resource.Drawable.ic_Calendar, ActionBarButton.Gallery);
            }
        }

        /// <summary>
        /// Moves the tab indicator, and through it the pager, to the tab with the same index as
        /// actionId; ids outside 0 to 3 are ignored. Tablet clicks arrive as position - 2, so the
        /// Map button at position 4 selects tab 2.
        /// </summary>
        private void CheckPopUpMenuItemClick(int actionId)
        {
            if (actionId == 0)
            {
                ((TabPageIndicator)Indicator).SetCurrentItem(JobsManager.TabGalleryIndex);
            }
            else if (actionId == 1)
            {
                ((TabPageIndicator)Indicator).SetCurrentItem(JobsManager.TabListIndex);
            }
            else if (actionId == 2)
            {
                ((TabPageIndicator)Indicator).SetCurrentItem(JobsManager.TabMapIndex);
            }
            else if (actionId == 3)
            {
                ((TabPageIndicator)Indicator).SetCurrentItem(JobsManager.TabCalendarIndex);
            }
        }

        /// <summary>
        /// Decodes the percent-encoded path of the launching intent's data URI. It needs
        /// Intent.Data to be non-null, which CheckIntent checks before calling it.
        /// </summary>
        private string GetIntentData() 
		{
            return Android.Net.Uri.Decode(this.Intent.Data.EncodedPath);
        }

        /// <summary>
        /// Returns the decoded file path when the activity was started with a file URI, the scheme
        /// being compared in lower case. It returns an empty string for no data, no scheme, any
        /// other scheme or an exception while reading the path.
        /// </summary>
        private string CheckIntent() 
		{
		    Android.Net.Uri intent_data = this.Intent.Data;
			if (intent_data == null || intent_data.Scheme == null)
				return "";
			try
			{
			    if (intent_data.Scheme.ToLower().Equals("file"))
			    {
			        return GetIntentData();
			    }
			    else
			    {
			        return "";
			    }
            }catch
			{
				return "";
			}
		}

	    /// <summary>
	    /// Wires the view pager, its adapter and the tab indicator. The indicator is bound to the
	    /// pager and this activity listens for page changes through it, so OnPageSelected runs on
	    /// each switch.
	    /// </summary>
	    private void InitTapPage()
	    {
	        PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
	        PageControl = this.FindViewById<AdvanceViewPager>(Resource.Id.vp_main);
			PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;
            // With four pages, a limit of 4 keeps every page's fragment alive once it is created,
            // so Refresh can update all of them and not only the page in view.
            PageControl.OffscreenPageLimit = 4;
            Indicator = this.FindViewById<TabPageIndicator>(Resource.Id.tpi_titles);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).SetTabTextStyle(Resource.Style.TabPageIndicatorText);
            ((TabPageIndicator)Indicator).SetBackgroundColor(Resources.GetColor(Resource.Color.pisBackgroundColor));
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
	    }

        /// <summary>
        /// Builds the screen once. It loads the labels, reads the saved settings and adds the bar
        /// buttons in the order their positions are compared in OnBarItemClicked. It then fills the
        /// pages' menu and finally sets up the pager. The job list itself is loaded by OnResume,
        /// not here.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.JobsManager);

            // The texts of the sort and cloud menus (0-5), of the empty list (6) and of the map page.
            MenuLabels = MIRITIA.LanguageManager.LoadStrings("JobsManager");
            // One page a tab index (gallery, list, map, calendar).
            Pages = new string[] { "", "", "", "" };

            // The sites folder, the site and the page last shown, as OnDestroy keeps them.
            SitesFolder = MainActivity.AppActivity.AppSettings.SitesPath;
            CurrentSite = MainActivity.AppActivity.AppSettings.CurrentSite;
            SavedViewMode = MainActivity.AppActivity.AppSettings.JobManagerViewMode;
            PhotoPath = "";
            // The first OnResume shows the page last shown.
            restorePageOnResume = true;
            // A tablet's top bar has a button a page; else one button opens the pages' menu.
            isTablet = MIRITIA.Core.Utils.IsTablet(this);

            // Top bar: the site (Button1), the pages' menu, then the pages at 2..5 (tab index + 2).
            ActionBar.AddButton(Resource.Drawable.ic_folders, 0, this.CurrentSite, false, 0);
            // On a phone this is the top bar's second and last button, so any click other than on
            // the site button opens the pages' menu.
            pagesMenuButton = ActionBar.AddButton(Resource.Drawable.ic_Job, 0, "", true, 80);
            if (isTablet)
            {
                pagesMenuButton.Visibility = ViewStates.Gone;
                ActionBar.AddButton(ActionBarButton.Gallery);
                ActionBar.AddButton(ActionBarButton.List);
                ActionBar.AddButton(ActionBarButton.Maps);
                ActionBar.AddButton(ActionBarButton.Calendar);
            }
            ActionBar.RegisterBarListener(this);

            // The pages' menu: its action ids are the tab indexes, with the icons OnPopUpMenuItemClick gives the button.
            mPopMenuHeader = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
            mPopMenuHeader.AddPopupItem(new PopupItem(TabGalleryIndex, Pages[TabGalleryIndex], Resources.GetDrawable(Resource.Drawable.ic_Job)));
            mPopMenuHeader.AddPopupItem(new PopupItem(TabListIndex, Pages[TabListIndex], Resources.GetDrawable(Resource.Drawable.ic_Photos)));
            mPopMenuHeader.AddPopupItem(new PopupItem(TabMapIndex, Pages[TabMapIndex], Resources.GetDrawable(Resource.Drawable.ic_Map)));
            mPopMenuHeader.AddPopupItem(new PopupItem(TabCalendarIndex, Pages[TabCalendarIndex], Resources.GetDrawable(Resource.Drawable.ic_Calendar)));
            mPopMenuHeader.SetOnActionItemClickListener(this);

            // Bottom bar (BottomActioBarButton): close, sort (by name ascending first), the cloud's jobs, new job.
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(TalnoNo.Resource.Drawable.ic_SortNameAsc);
            BottomBar.AddButton(BottomBarButton.Download);
            BottomBar.AddButton(BottomBarButton.Add);
            BottomBar.RegisterBarListener(this);

            InitTapPage();
        }

        /// <summary>
        /// Reloads the job list on every resume, so a site picked in the site manager shows at
        /// once. Android delivers OnActivityResult before OnResume, so a new CurrentSite is already
        /// set when Refresh runs.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            Refresh();


            // restorePageOnResume makes this restore step run once. It is cleared before the tab is reapplied.
            if (restorePageOnResume)
            {
                restorePageOnResume = false;
                if (isTablet)
                {
                    // SavedViewMode 2 (map), for example, selects top bar button 4 and switches
                    // the pager to tab 2.
                    ActionBar.SetButtonSelected(SavedViewMode + 2);
                    CheckPopUpMenuItemClick(SavedViewMode);
                }
                else
                {
                    // On a phone the same restore also sets the pages' button icon, by passing the
                    // saved index as the menu action id.
                    OnPopUpMenuItemClick(mPopMenuHeader, SavedViewMode, SavedViewMode);
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // The indicator's current page equals the tab index, so the value can be fed back as
            // an action id on the next resume.
            SavedViewMode = ((TabPageIndicator)Indicator).CurrentPage;
        }

        /// <summary>
        /// Disposes the list, map and calendar fragments that were created, then writes the folder,
        /// site and page back to the app settings, so the next OnCreate starts where this instance
        /// left off.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (this.ListFragment != null)
            {
                ListFragment.Dispose();
            }

            if (this.MapFragment != null)
            {
                MapFragment.Dispose();
            }

            if (this.CalendarFragment != null)
            {
                CalendarFragment.Dispose();
            }

            // Aggiorna App.Settings
            MainActivity.AppActivity.AppSettings.SitesPath = this.SitesFolder;
            MainActivity.AppActivity.AppSettings.CurrentSite = this.CurrentSite;
            MainActivity.AppActivity.AppSettings.JobManagerViewMode = JobsManager.SavedViewMode;
        }

        /// <summary>
        /// Routes results by request code. A picked site replaces CurrentSite, and OnResume reloads
        /// the list. A new job is passed on to the caller and the activity ends. A cloud download
        /// reloads the list at once, and a cloud folder result sets PhotoPath. Other codes and
        /// results other than Ok change nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == (int)MIRITIACamera.RequestCode.GET_SITE)
            {
                if (resultCode == Result.Ok)
                {
                    this.CurrentSite = data.GetStringExtra(FileUriHandler.EXTRA_FILENAME);
                }
            }
            else if (requestCode == (int)MIRITIACamera.RequestCode.NEW_JOBDATA)
            {   // Chiamato dopo MIRITIACamera.NewJob
                if (resultCode == Result.Ok)
                {
                    string new_job, ref_job, note_job, address1, address2;
                    double lat, lon;

                    new_job   = data.GetStringExtra(PARAM_NEW_JOB);
                    ref_job   = data.GetStringExtra(PARAM_REF_JOB);
                    note_job  = data.GetStringExtra(PARAM_NOTE_JOB);
                    address1  = data.GetStringExtra(PARAM_JOBADDRESS1);
                    address2  = data.GetStringExtra(PARAM_JOBADDRESS2);
                    // Missing coordinates fall back to GPSPosition.UNKNOW_POSITION, and missing
                    // library codes become empty strings rather than null.
                    lat       = data.GetDoubleExtra(PARAM_JOBLAT, MIRITIA.Core.GPSPosition.UNKNOW_POSITION);
                    lon       = data.GetDoubleExtra(PARAM_JOBLON, MIRITIA.Core.GPSPosition.UNKNOW_POSITION);
                    var ref_lib_code  = data.GetStringExtra(PARAM_REF_LIBCODE) ?? "";
                    var ref_lib_gis   = data.GetStringExtra(PARAM_REF_LIBGIS) ?? "";

                    // A fresh intent carries every value of the new job. The activity then ends
                    // with FIRE_CAMERA cast to a Result, so its caller receives the new job and
                    // not a choice made in this list.
                    Intent intent = new Intent();
                    intent.PutExtra(PARAM_NEW_JOB, new_job);
                    intent.PutExtra(PARAM_REAL_RESULT, true); //Flag che indica che siamo ritornati dopo che è stato creato un nuovo job (non perciò dalla camera direttamente...)
                    intent.PutExtra(PARAM_REF_JOB, ref_job);
                    intent.PutExtra(PARAM_NOTE_JOB, note_job);
                    intent.PutExtra(PARAM_JOBADDRESS1, address1);
                    intent.PutExtra(PARAM_JOBADDRESS2, address2);
                    intent.PutExtra(PARAM_JOBLAT, lat);
                    intent.PutExtra(PARAM_JOBLON, lon);
                    intent.PutExtra(PARAM_REF_LIBCODE, ref_lib_code);
                    intent.PutExtra(PARAM_REF_LIBGIS, ref_lib_gis);
                    SetResult((Result)MIRITIACamera.RequestCode.FIRE_CAMERA, intent);
                    this.Finish();
                }
            }
            else if (requestCode == (int)MIRITIACamera.RequestCode.DOWNLOAD_CLOUDJOB)
            {
                if (resultCode == Result.Ok)
                {
                    Refresh();
                }
            }
            else if (requestCode == RESULT_CLOUDFOLDER_EDITORS)
            {
                if (resultCode == Result.Ok)
                {
                    this.PhotoPath = data.GetStringExtra(FileUriHandler.EXTRA_FILENAME);
                    // A returned path that names no existing file clears PhotoPath before the list
                    // is reloaded.
                    if (System.IO.File.Exists(this.PhotoPath)==false)
                        this.PhotoPath = "";
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Dispatches bar clicks by sender and position. On the top bar, position 0 opens the site
        /// manager; any other position selects a page on a tablet or shows the pages' menu on a
        /// phone. On the bottom bar, positions 0 to 3 close, sort, fetch from the cloud or create a
        /// job.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.ActionBar)
            {
                if (position == (int)TopActioBarButton.Button1)
                {   // CHOOSE SITE
                    Intent intent = new Intent(this, typeof(SitesManager2));
                    intent.PutExtra(SitesManager2.PARAM_SITESFOLDER, this.SitesFolder);
                    this.StartActivityForResult(intent, (int)MIRITIACamera.RequestCode.GET_SITE);
                }
                else if (this.isTablet)
                {
                    sender.SetButtonSelected(position);
                    CheckPopUpMenuItemClick(position - 2);
                }
                else
                {
                    this.mPopMenuHeader.Show(this.pagesMenuButton);
                }
            }
            else if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case (int)BottomActioBarButton.Button1:
                        // Closing returns Canceled to the caller, with no data.
                        SetResult(Result.Canceled);
                        this.Finish();
                        break;
                    case (int)BottomActioBarButton.Button2:

                        // Each entry's id is a SortMode value, which the dialog hands to
                        // ListOrder_Click once the user picks an entry.
                        var qagood = new List<QuickAction>();

                        qagood.Add(new QuickAction(this.MenuLabels[0], (long)SortMode.DateAscending));
                        qagood.Add(new QuickAction(this.MenuLabels[1], (long)SortMode.DateDescending));
                        qagood.Add(new QuickAction(this.MenuLabels[2], (long)SortMode.NameAscending));
                        qagood.Add(new QuickAction(this.MenuLabels[3], (long)SortMode.NameDescending));

                        Dialogs.DialogMenuList(this,
                            this.MenuLabels[4],
                            qagood,
                            true,
                            false,
                            Resources.GetDimensionPixelSize(Resource.Dimension.iconSizeSmall),
                            ListOrder_Click
                        );

                        break;
                    case (int)BottomActioBarButton.Button3:

                        var qacloud = new List<QuickAction>();
                        // Each available cloud server becomes an entry whose id is its position in
                        // the returned list, and JobsCloudRetrieve_Click compares that id with the
                        // CloudService index constants. With no servers the dialog has no entries.
                        var cloudsAvail = CloudService.AvailableCloudServer();
                        for (int i = 0; i < cloudsAvail.Count; i++)
                        {
                            qacloud.Add(new QuickAction(cloudsAvail[i].Icon, cloudsAvail[i].Title, i));
                        }
                        Dialogs.DialogMenuList(this,
                            this.MenuLabels[5],
                            qacloud,
                            true,
                            false,
                            Resources.GetDimensionPixelSize(Resource.Dimension.iconSizeSmall),
                            JobsCloudRetrieve_Click
                        );

                        break;
                    case (int)BottomActioBarButton.Button4:
                        // NewJob gets the sites folder and the current site. Its Ok result comes
                        // back as NEW_JOBDATA and ends this activity with the new job.
                        Intent newjob = new Intent(this, typeof(NewJob));
                        newjob.PutExtra(SitesManager2.PARAM_SITESFOLDER, this.SitesFolder);
                        newjob.PutExtra(FileUriHandler.EXTRA_FILENAME, this.CurrentSite);
                        this.StartActivityForResult(newjob, (int)MIRITIACamera.RequestCode.NEW_JOBDATA);
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the chosen sort mode, shows its icon on the sort button (bottom bar index 1, the
        /// Button2 position) and reloads, because sorting happens in RefreshJobList as the folders
        /// are read. An id outside the four modes leaves the icon as it was, and RefreshJobList
        /// then builds no ordering and shows the Empty entry.
        /// </summary>
        void ListOrder_Click(int orderInt)
        {
            this.mOrderMode = (SortMode)orderInt;
            switch (this.mOrderMode)
            {
                case SortMode.DateAscending:
                    this.BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortDatAsc);
                    break;
                case SortMode.DateDescending:
                    this.BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortDatDesc);
                    break;
                case SortMode.NameAscending:
                    this.BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortNameAsc);
                    break;
                case SortMode.NameDescending:
                    this.BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortNameDesc);
                    break;
            }
            this.Refresh();
        }

        /// <summary>
        /// Left empty: only page selection is acted on.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2)
        {

        }

        public void OnPageScrollStateChanged(int p0)
        {

        }

        /// <summary>
        /// Called through the tab indicator on every page switch. The calendar is redrawn when its
        /// page is selected. The sort button is visible only on the gallery and list pages and is
        /// set to Gone on the map and calendar pages.
        /// </summary>
        public void OnPageSelected(int p0)
        {
            if (p0 == TabCalendarIndex)   // Calendar mode
            {
                if (this.CalendarFragment != null)
                {
                    this.CalendarFragment.RefreshCalendar();
                }
            }

            if (p0 == TabGalleryIndex || p0 == TabListIndex)
            {//gallery or list mode
                this.BottomBar.SetButtonVisibility((int)BottomActioBarButton.Button2, ViewStates.Visible);
            }
            else
            {
                this.BottomBar.SetButtonVisibility((int)BottomActioBarButton.Button2, ViewStates.Gone);
            }
        }

        /// <summary>
        /// Rebuilds the current site's job folder path, shows the site name on the top bar's first
        /// button and reloads the list. For example, SitesFolder "/data/Sites" and CurrentSite
        /// "North" give "/data/Sites/North" followed by JobFolderSuffix.
        /// </summary>
        private void Refresh()
        {
            string curSitePath = this.SitesFolder + System.IO.Path.DirectorySeparatorChar + this.CurrentSite + CommandLineInvoker.JobFolderSuffix;
            this.ActionBar.SetButtonText((int)TopActioBarButton.Button1, this.CurrentSite);
            RefreshJobList(curSitePath);
        }

        /// <summary>
        /// Clears and refills JobsList from path_folder, then has each created fragment redraw. Any
        /// exception, such as a missing folder, is swallowed, and the entries added before it are
        /// kept. It returns true on every path.
        /// </summary>
        private bool RefreshJobList(string path_folder)
        {
            this.JobsList.Clear();

            try
            {
                DirectoryInfo dir = new DirectoryInfo(path_folder);

                // GetFiles lists only the top level of the site folder. The ordering is lazy, so
                // the sort runs when the foreach below goes through it, still inside the try.
                IOrderedEnumerable<System.IO.FileInfo> orderby_folders = null;

                switch (mOrderMode)
                {
                    case SortMode.DateAscending:
                        // In DateAscending, a folder last written on day 1 comes before one
                        // written on day 3. The name modes compare FileInfo.Name with the default
                        // string comparer.
                        orderby_folders = dir.GetFiles(FilesManager.FolSearchPattern + CommandLineInvoker.DirectorySeparator, SearchOption.TopDirectoryOnly).OrderBy(f => f.LastWriteTime);
                        break;
                    case SortMode.DateDescending:
                        orderby_folders = dir.GetFiles(FilesManager.FolSearchPattern + CommandLineInvoker.DirectorySeparator, SearchOption.TopDirectoryOnly).OrderByDescending(f => f.LastWriteTime);
                        break;
                    case SortMode.NameAscending:
                        orderby_folders = dir.GetFiles(FilesManager.FolSearchPattern + CommandLineInvoker.DirectorySeparator, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name);
                        break;
                    case SortMode.NameDescending:
                        orderby_folders = dir.GetFiles(FilesManager.FolSearchPattern + CommandLineInvoker.DirectorySeparator, SearchOption.TopDirectoryOnly).OrderByDescending(f => f.Name);
                        break;
                }

                if (orderby_folders != null)
                {
                    GPSPosition fol_position;
                    DateTime fol_date;

                    foreach (FileInfo fol in orderby_folders)
                    {
                        // Position and date come from the job's last GPS record. When none is
                        // found, the position is zero and the date is the current time.
                        bool bValidPosition = this.GetFolderPosition(fol.FullName, out fol_position, out fol_date);
                        this.JobsList.Add(new JobData(FileDataType.File, fol, fol_position, fol_date));
                    }

                }
            }
            catch
            {
            }

            // An empty folder, a missing folder or a failed read all end here with one Empty entry
            // whose text is MenuLabels[6], so the pages always have a row to show.
            if (JobsList.Count <= 0)
            {
                this.JobsList.Add(new JobData(FileDataType.Empty, this.MenuLabels[6], ""));
            }

            if (this.GalleryFragment != null)
            {
                // RunOnUiThread runs the update at once when already on the UI thread, and
                // otherwise posts it to that thread.
                RunOnUiThread(() => { this.GalleryFragment.Update(); });
            }

            if (this.ListFragment != null)
            {
                RunOnUiThread(() => { this.ListFragment.UpdateList(); });
            }

            if (this.MapFragment != null)
            {
                RunOnUiThread(() => { this.MapFragment.UpdateMap(); });
            }

            if (this.CalendarFragment != null)
            {
                RunOnUiThread(() => { this.CalendarFragment.UpdateCalendar(); });
            }

            return true;
        }

        /// <summary>
        /// Fills position and jobdate for one job folder. For the job open in the document (paths
        /// compared in upper case) it takes the document's position from memory; otherwise it opens
        /// the job's records and uses the last GPS record. It returns true only when such a record
        /// was read. Invalid positions are set to zero, and jobdate stays DateTime.Now when no
        /// record supplies one.
        /// </summary>
        private bool GetFolderPosition(string sJobFolder, out GPSPosition position, out DateTime jobdate)
        {
            bool ret = false;

            // The out values get defaults first, so every return path, the catch included, leaves
            // them assigned.
            position.Latitude = 0.0;
            position.Longitude = 0.0;
            position.Height = 0.0;
            jobdate = DateTime.Now;

            try
            {
                if (sJobFolder.ToUpper() == MainActivity.AppActivity.Document.CurrentFile.ToUpper())
                {   // deve essere gestito il nuovo lavoro

                    // This branch leaves ret false, and jobdate keeps the current time.
                    position = MainActivity.AppActivity.Document.VolumeStore.Position;
                }
                else
                {   // Carica la posizione del site


                    RecordFile containerLast = new RecordFile(CommandLineInvoker.ReaderFormat);
                    // Both validators are attached before Open, so they apply as the file's
                    // records are read.
                    containerLast.RecordHeaderValidating += new EventHandler_CheckValidRecordHeader(FileIniUtilities_CheckValidRecordHeader);
                    containerLast.RecordTypeValidating += new EventHandler_CheckValidRecordType(FileIniUtilities_CheckValidRecordByType);
                    if (containerLast.Open(sJobFolder, true) == true)
                    {
                        // lastindex holds the previous record offset. When MovePrevious leaves
                        // RecordOffset unchanged, the loop stops; for example, offsets 400, 250,
                        // 100, 100 stop at the second 100. The loop also ends on the first GPS
                        // record or when HasData returns true.
                        long lastindex = -1;
                        // Records are searched from this point backwards with MovePrevious until
                        // the first MIRITIA_GPSP record is found. Its position and timestamp are then
                        // used for the job.
                        containerLast.MoveNext();
                        while (!containerLast.HasData())
                        {
                            if (containerLast.RecordType == RecordTypes.MIRITIA_GPSP)
                            {
                                PositionRecord lastPosition = new PositionRecord();
                                // The record is read at its offset with its flags to get its
                                // position and timestamp.
                                lastPosition.Read(containerLast, containerLast.RecordOffset, containerLast.RecordFlags);
                                position = lastPosition.Position;
                                jobdate = lastPosition.Timestamp;
                                ret = true;
                                break;
                            }

                            bool bValidRecord = containerLast.MovePrevious();

                            if (lastindex == containerLast.RecordOffset) break;
                            else lastindex = containerLast.RecordOffset;
                        }

                        containerLast.CloseFiles();

                    }
                }

                // Whatever the source, an invalid position is reset to 0, 0, 0, so callers get one
                // fixed value that means no position.
                if (!position.ValidPosition())
                {
                    position.Latitude = 0.0;
                    position.Longitude = 0.0;
                    position.Height = 0.0;
                }

            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Record validators for RecordFile. Both pass the block size and the device settings
        /// straight to CommandLineInvoker's checks.
        /// </summary>
        private bool FileIniUtilities_CheckValidRecordByType(ushort dimBlock, DeviceSettings type)
        {
            return CommandLineInvoker.IsValidRecordType(dimBlock, type);
        }

        private bool FileIniUtilities_CheckValidRecordHeader(ushort dimBlock, DeviceSettings contrainttype)
        {
            return CommandLineInvoker.IsValidRecordHeader(dimBlock, contrainttype);
        }

        /// <summary>
        /// Opens the cloud job picker in folder selection mode, starting at the current site's job
        /// folder. Its Ok result comes back as DOWNLOAD_CLOUDJOB, which reloads the list.
        /// </summary>
        private void RefreshAfterDownload()
        {
            Intent intent = new Intent(this, typeof(MIRITIA.Cloud.CloudJob));
            intent.PutExtra(FileUriHandler.EXTRA_FILENAME, CommandLineInvoker.DirectorySeparator);
            intent.PutExtra(MIRITIA.Cloud.FilesManagerEditBoxActivity.EXTRA_TYPE_SELECTION, (int)FilesManagerEditBoxActivity.SelectionTypes.FOLDER);
            intent.PutExtra(FileUriHandler.EXTRA_DOTEXTENSIONTOFIND, CommandLineInvoker.DirectorySeparator);
            string StartDir = this.SitesFolder + System.IO.Path.DirectorySeparatorChar + this.CurrentSite + CommandLineInvoker.JobFolderSuffix;
            intent.PutExtra(FilesManagerEditBoxActivity.EXTRA_STARTDIRECTORY, StartDir);
            this.StartActivityForResult(intent, (int)MIRITIACamera.RequestCode.DOWNLOAD_CLOUDJOB);
        }

        /// <summary>
        /// If the user is already logged in to the chosen server, the picker opens at once.
        /// Otherwise PhotoPath is cleared and the service is set up for that server. The picker
        /// then opens if an access token is available; if not, Connect starts the login. Ids that
        /// match no case do nothing.
        /// </summary>
        private void JobsCloudRetrieve_Click(int selectserver)
        {
            switch (selectserver)
            {
                case CloudService.DropboxIndex:
                    if (CloudService.IsLogged && CloudService.Server == CloudServerType.DropBox)
                    {
                        RefreshAfterDownload();
                    }
                    else
                    {
                        this.PhotoPath = "";
                        CloudService.InitCloudService(CloudServerType.DropBox, this, CommandLineInvoker.CloudClientId, null);
                        if (CloudService.IsAvailableAccessToken())
                        {
                            RefreshAfterDownload();
                        }
                        else
                        {
                            CloudService.Connect(Common.PARAM_CONNECTANDSCREENSHOT);
                        }
                    }
                    break;
                case CloudService.GoogleDriveIndex:
                    if (CloudService.IsLogged && CloudService.Server == CloudServerType.GDrive)
                    {
                        RefreshAfterDownload();
                    }
                    else
                    {
                        this.PhotoPath = "";
                        // Only Google Drive gets an auth-complete callback,
                        // JobsCloudGoogleRetrieve_Click, which opens the picker once the login
                        // finishes; the other servers pass null.
                        CloudService.InitCloudService(CloudServerType.GDrive, this, CommandLineInvoker.CloudClientId, new EventHandler_AuthComplete (JobsCloudGoogleRetrieve_Click));
                        if (CloudService.IsAvailableAccessToken())
                        {
                            RefreshAfterDownload();
                        }
                        else
                        {
                            CloudService.Connect(Common.PARAM_CONNECTANDSCREENSHOT);
                        }
                    }
                    break;
                case CloudService.MicrosoftOneDriveIndex:
                    if (CloudService.IsLogged && CloudService.Server == CloudServerType.SkyDrive)
                    {
                        RefreshAfterDownload();
                    }
                    else
                    {
                        this.PhotoPath = "";
                        CloudService.InitCloudService(CloudServerType.SkyDrive, this, CommandLineInvoker.CloudClientId, null);
                        if (CloudService.IsAvailableAccessToken())
                        {
                            RefreshAfterDownload();
                        }
                        else
                        {
                            CloudService.Connect(Common.PARAM_CONNECTANDSCREENSHOT);
                        }
                    }
                    break;
            }
        }

		private void JobsCloudGoogleRetrieve_Click()
		{
			RefreshAfterDownload();
        }

        /// <summary>
        /// Pager adapter that hands out the four page fragments. It creates each one once and
        /// stores it on the owner activity, so Refresh and OnPageSelected can reach it.
        /// </summary>
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            private JobsManager mOwner;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, Activity mainActivity) : base(fm)
            {
                mOwner = (JobsManager)mainActivity;
            }

            /// <summary>
            /// Returns the fragment for a position and creates it only when the owner's field is
            /// null. A position outside 0 to 3 yields null.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;

                switch (position)
                {
                    case TabGalleryIndex:
                        if (mOwner.GalleryFragment == null)
                        {
                            mOwner.GalleryFragment = new JobsManagerGalleryFragment(mOwner);
                        }
                        fragment = mOwner.GalleryFragment;
                        break;
                    case TabListIndex:
                        if (mOwner.ListFragment == null)
                        {
                            mOwner.ListFragment = new JobsManagerListFragment(mOwner);
                        }
                        fragment = mOwner.ListFragment;
                        break;
                    case TabMapIndex:
                        if (mOwner.MapFragment == null)
                        {
                            mOwner.MapFragment = new JobsManagerMapFragment(mOwner);
                        }
                        fragment = mOwner.MapFragment;
                        break;
                    case TabCalendarIndex:
                        if (mOwner.CalendarFragment == null)
                        {
                            mOwner.CalendarFragment = new JobsManagerCalendarFragment(mOwner);
                        }
                        fragment = mOwner.CalendarFragment;
                        break;
                }

                return fragment;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // After recreation the pager reuses the existing fragments without calling GetItem.
                Java.Lang.Object item = base.InstantiateItem(container, position);

                // Storing the returned fragment keeps the owner's fields on the fragments the
                // pager actually shows, whichever path created them.
                if (item is JobsManagerGalleryFragment) mOwner.GalleryFragment = (JobsManagerGalleryFragment)item;
                else if (item is JobsManagerListFragment) mOwner.ListFragment = (JobsManagerListFragment)item;
                else if (item is JobsManagerMapFragment) mOwner.MapFragment = (JobsManagerMapFragment)item;
                else if (item is JobsManagerCalendarFragment) mOwner.CalendarFragment = (JobsManagerCalendarFragment)item;

                return item;
            }

            public override int Count
            {
                // Four, since OnCreate gives Pages four entries.
                get { return mOwner.Pages.Length; }
            }

            public string GetTitle(int position)
            {
                // Titles are upper-cased. The modulo wraps any position into the array, so
                // position 5 with four pages gives the title at index 1.
                return mOwner.Pages[position % mOwner.Pages.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab is shown in the indicator.
                return true;
            }
        }

    }
}
