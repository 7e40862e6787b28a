/*
 * Lets the user browse survey sites kept as ".XPAD" subfolders of one sites folder, in two tabs: a
 * list and a map. OnCreate resolves the sites folder, creating it if needed, builds the bottom bar
 * and sets up the pager. The adapter creates the two fragments and stores them on the activity.
 * Returning to the screen, changing the sort order or adding a site all end in UpdateDocuments.
 * UpdateDocuments rebuilds the shared SitesList from the folder, reads each site's "_sitedata.ini"
 * for coordinates, and asks both fragments to redraw. Adding a site opens NewSite, then creates
 * the folder structure and writes the data file from the result it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;
using static MIRITIA.Components.UI.Dialogs;

using A = Android;

namespace XPAD.Document
{
    [Activity(Label = "SitesManager2")]
    public class SitesManager2 : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Page 0 is the list and page 1 the map. Each fragment is created on first request and
        /// stored on the activity, which is how UpdateDocuments and OnDestroy reach it.
        /// </summary>
        public class TabPageSitesAdapter : FragmentPagerAdapter, TitleProvider
        {
            private SitesManager2 mainActivity;

            public TabPageSitesAdapter(FragmentManager fm, A.App.Activity mainActivity) : base(fm)
            {
                this.mainActivity = (SitesManager2)mainActivity;
            }
            public override global::Android.Support.V4.App.Fragment GetItem(int position)
            {
                global::Android.Support.V4.App.Fragment page = null;
                // Any position other than 0 or 1 returns null; Count is the length of Pages (two),
                // so only those two positions are requested.
                switch (position)
                {
                    case 0:
                        if (mainActivity.ListFragment == null) mainActivity.ListFragment = new SitesManagerListFragment(mainActivity);
                        page = mainActivity.ListFragment;
                        break;
                    case 1:
                        if (mainActivity.MapFragment == null) mainActivity.MapFragment = new SitesManagerMapFragment(mainActivity);
                        page = mainActivity.MapFragment;
                        break;
                }

                return page;
            }
            public override global::Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // After recreation the pager reuses the existing fragments without calling GetItem.
                global::Java.Lang.Object item = base.InstantiateItem(container, position);
                // Storing the returned instance keeps ListFragment and MapFragment pointing at the
                // fragments actually shown, even when GetItem was skipped.
                if (item is SitesManagerListFragment) mainActivity.ListFragment = (SitesManagerListFragment)item;
                else if (item is SitesManagerMapFragment) mainActivity.MapFragment = (SitesManagerMapFragment)item;
                return item;
            }
            public override int Count
            {
                get { return this.mainActivity.Pages.Length; }
            }
            public string GetTitle(int position)
            {
                // The modulo keeps the index inside Pages; with two pages, position 3 reads
                // Pages[1].
                return this.mainActivity.Pages[position % this.mainActivity.Pages.Length].ToUpper();
            }
            public bool IsVisible(int position)
            {
                return true;
            }
        }

        internal enum SortOrder
        {
            NameAscending,
            NameDescending,
        }

        public const string SYSFILE_SITEGPSPOS = "_sitedata.ini";
        public const string PARAM_SITES_FOLDER = "_sitesFolder";
        /// <summary>
        /// Same value as PARAM_SITES_FOLDER, "_sitesFolder", which OnCreate and the add-site intent
        /// also write out as a literal.
        /// </summary>
        public const string PARAM_SITESFOLDER = PARAM_SITES_FOLDER;
        public const string PARAM_SELECTED_SITE = "_selectedSite";
        public const string PARAM_ENABLEDADD = "_enabledAdd";


        /// <summary>
        /// Its length sets the tab count; OnCreate replaces both entries with localized titles.
        /// </summary>
        public string[] Pages = new string[]
        {
            "XPAD_FOLDERS",
            "GPS_MAP",
        };
        
        internal SitesManagerListFragment ListFragment;
        internal SitesManagerMapFragment MapFragment;
        private string sitesFolder;
        private bool enableAdd;
        /// <summary>
        /// Indices used here are 0 for the title, 7 and 2 for the tab titles, 5 for the empty-list
        /// message and 13 to 15 for the sort menu.
        /// </summary>
        internal string[] LocalStrings;
        internal SortOrder CurrentSortOrder;
        
        internal List<SiteEntry> SitesList { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SitesManager2);

           LocalStrings = MIRITIA.LanguageManager.LoadStrings("XPADExplorer");
           // When the extra is absent, adding is allowed.
           enableAdd = Intent.GetBooleanExtra(PARAM_ENABLEDADD, true);

            AppBar.Title = LocalStrings[0];
            Pages[0] = LocalStrings[7];
            Pages[1] = LocalStrings[2];

            // Button order fixes the positions OnBarItemClicked handles: 0 back, 1 sort, 2 add
            // (present only when enableAdd is true).
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(TalnoNo.Resource.Drawable.ic_SortNameAsc);
            if (enableAdd)
                BottomBar.AddButton(BottomBarButton.Add);
            base.BottomBar.RegisterBarListener(this);

            SitesList = new List<SiteEntry>();
            sitesFolder = Intent.GetStringExtra("_sitesFolder");
            // A missing, empty or nonexistent folder falls back to "XPAD_SITES" on external
            // storage.
            if (sitesFolder == null || sitesFolder.Length == 0 || !Directory.Exists(sitesFolder))
            {
                sitesFolder = A.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + "XPAD_SITES";
            }
            if (!Directory.Exists(sitesFolder))
            {
                // The root gets the same PROFILES and _temps_ subfolders as a site, but without
                // the ".XPAD" extension it is never listed as one.
                CreateNewSite(sitesFolder);
            }

            this.CurrentSortOrder = SortOrder.NameAscending;

            // The sort order must already be set here, because the first scan reads it.
            this.LoadPager();
        }

        /// <summary>
        /// The adapter must be on the pager before SetViewPager, so the indicator can read page
        /// count and titles.
        /// </summary>
        private void LoadPager()
        {
            this.PageAdapter = new TabPageSitesAdapter(this.SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.Pager);
            PageControl.Adapter = PageAdapter;
            ((MIRITIA.Components.UI.AdvanceViewPager)PageControl).PagerEnabled = true;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.TabPageIndicator);
            this.Indicator.SetViewPager(this.PageControl);
            ((MIRITIA.Components.UI.TabPageIndicator)Indicator).SetTabTextStyle(Resource.Style.Light8Bottom);
            ((A.Views.View)((TabPageIndicator)Indicator)).SetBackgroundColor(Resources.GetColor(Resource.Color.primary_material_dark));
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Rescans on every return to the foreground, so the list follows changes made on disk
            // while the screen was away.
            this.RefreshDocuments();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Each fragment may never have been created, depending on which pages the pager built.
            if (ListFragment != null)
                ListFragment.Dispose();
            if (MapFragment != null)
                MapFragment.Dispose();
        }
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        //Cancel
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case 1:
                        //Sort
                        List<QuickAction> actions = new List<QuickAction>();
                        actions.Add(new QuickAction(LocalStrings[14], (int)SortOrder.NameAscending));
                        actions.Add(new QuickAction(LocalStrings[15], (int)SortOrder.NameDescending));
                        // SortClick receives the chosen QuickAction's id, which is the SortOrder
                        // value cast to int.
                        Dialogs.DialogMenuList(this, LocalStrings[13], actions, false, true, this.Resources.GetDimensionPixelSize(Resource.Dimension.AMD_ActionsWindHeight), this.SortClick);
                        break;
                    case 2:
                        //Add new site
                        var newsite = new A.Content.Intent(this, typeof(NewSite));
                        newsite.PutExtra("_sitesFolder", this.sitesFolder);
                        // Request code 0 is the one OnActivityResult treats as "new site added".
                        this.StartActivityForResult(newsite, 0);
                        break;
                }
            }
        }

        private void SortClick(int action)
        {
            // The action ids come from the sort menu, so they are always valid SortOrder values.
            this.CurrentSortOrder = (SortOrder)action;
            switch (CurrentSortOrder)
            {
                case SortOrder.NameAscending:
                    BottomBar.SetIconButton(2, TalnoNo.Resource.Drawable.ic_SortNameAsc);
                    break;
                case SortOrder.NameDescending:
                    BottomBar.SetIconButton(2, TalnoNo.Resource.Drawable.ic_SortNameDesc);
                    break;
            }

            this.RefreshDocuments();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            //New site added
            if (requestCode == 0)
            {
                if (resultCode == Result.Ok)
                {
                    string sName = data.GetStringExtra(NewSite.PARAM_SITENAME);
                    string sDate = data.GetStringExtra("sDate");
                    string sHour = data.GetStringExtra("sHour");
                    // NewSite sends microdegrees; the file keeps degrees. Missing coordinates arrive
                    // as UNDEFINED_DOUBLE and are written to the file as they are.
                    double sLatitude = data.GetDoubleExtra(NewSite.PARAM_SITELAT, Common.UNDEFINED_DOUBLE) / 1000000;
                    double sLongitude = data.GetDoubleExtra(NewSite.PARAM_SITELON, Common.UNDEFINED_DOUBLE) / 1000000;

                    // The ".XPAD" suffix is what UpdateDocuments looks for. The folder must exist
                    // before the data file can be written into it.
                    CreateNewSite(sitesFolder + "/" + sName + ".XPAD");
                    AddSiteGPSPositionFile(sitesFolder + "/" + sName + ".XPAD", sDate, sHour, sLatitude, sLongitude);

                    this.UpdateDocuments();
                }
            }
        }

        /// <summary>
        /// Only forwards to UpdateDocuments.
        /// </summary>
        private void RefreshDocuments()
        {
            this.UpdateDocuments();
        }
        
        /// <summary>
        /// Clears SitesList and rebuilds it from disk. Any exception ends the scan silently and
        /// leaves whatever entries were added so far. The fragments are then asked to redraw in
        /// either case.
        /// </summary>
        private void UpdateDocuments()
        {
            try
            {
                SitesList.Clear();
                
                List<DirectoryInfo> sitesList = new List<DirectoryInfo>();

                var srcDir = new DirectoryInfo(sitesFolder);
                var srcFolders = srcDir.GetDirectories();
                
                foreach (var srcFolder in srcFolders)
                {
                    //is a folder?
                    if ((srcFolder.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        //is a xpad site?
                        if (Path.GetExtension(srcFolder.FullName) == ".XPAD")
                            sitesList.Add(srcFolder);
                    }
                }
                
                switch (this.CurrentSortOrder)
                {
                    case SortOrder.NameAscending:
                        // Names include the ".XPAD" suffix and are compared with the default
                        // culture-aware string ordering.
                        sitesList = sitesList.OrderBy(donor => donor.Name).ToList();
                        break;
                    case SortOrder.NameDescending:
                        sitesList = sitesList.OrderByDescending(donor => donor.Name).ToList();
                        break;
                    default:
                        break;
                }

                //Projects list
                foreach (var siteFolder in sitesList)
                {
                    // A site without a readable data file gets a position whose coordinates are
                    // all UNDEFINED_DOUBLE.
                    var pGPSPos = ReadSiteGPSPositionFile(siteFolder.FullName);

                    this.SitesList.Add(
                        new SiteEntry
                        (
                            DirectoryDataType.Folder,
                            siteFolder,
                            pGPSPos
                        )
                    );
                }

                //In the case the list is empty
                if (this.SitesList.Count <= 0)
                {
                    this.SitesList.Add(
                        new SiteEntry
                        (
                            DirectoryDataType.Message,
                            this.LocalStrings[5],
                            ""
                        )
                    );
                }
            }
            catch
            {
            }

            // The redraw is posted to the UI thread. Nothing is redrawn while the pager has not
            // yet created the list fragment.
            if (ListFragment != null)
                base.RunOnUiThread(() => { ListFragment.UpdateList(); this.MapFragment.UpdateMap(); });
        }

        /// <summary>
        /// Directory.CreateDirectory does nothing for folders that already exist, so calling this
        /// on an existing site is harmless.
        /// </summary>
        private void CreateNewSite(string sitePath)
        {
            Directory.CreateDirectory(sitePath);
            Directory.CreateDirectory(sitePath + "/" + "PROFILES");
            Directory.CreateDirectory(sitePath + "/" + "_temps_");
        }

        /// <summary>
        /// Writes four lines: latitude and longitude with seven decimals using the shared number
        /// format, then date and hour. Any existing file is replaced. A write error is swallowed
        /// and can leave a partial file.
        /// </summary>
        private void AddSiteGPSPositionFile(string sitePath, string pDate, string pHour, double sLatitude, double sLongitude)
        {
            //Save
            var filePath = sitePath + "/" + "_sitedata.ini";
            if (File.Exists(filePath))
                File.Delete(filePath);
            using (var w = new StreamWriter(filePath))
            {
                try
                {
                    // For example, 45.123456 is written as "45.1234560".
                    w.WriteLine(sLatitude.ToString("F7", MIRITIA.Core.Common.nfs.nfi));
                    w.WriteLine(sLongitude.ToString("F7", MIRITIA.Core.Common.nfs.nfi));
                    w.WriteLine(pDate);
                    w.WriteLine(pHour);
                }
                catch
                {

                }
                finally
                {
                    w.Close();
                    w.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads only the first two lines, as latitude and longitude; date, hour and height are not
        /// read. Both coordinates are set only when both lines exist. A parse exception is
        /// swallowed and keeps whatever values were already assigned.
        /// </summary>
        private GPSPosition ReadSiteGPSPositionFile(string sitePath)
        {
            GPSPosition pGPSPos = new GPSPosition();
            pGPSPos.Latitude = MIRITIA.Core.Common.UNDEFINED_DOUBLE;
            pGPSPos.Longitude = MIRITIA.Core.Common.UNDEFINED_DOUBLE;
            pGPSPos.Height = MIRITIA.Core.Common.UNDEFINED_DOUBLE;

            var filePath = sitePath + "/" + "_sitedata.ini";
            if (File.Exists(filePath))
            {
                using (var r = new StreamReader(filePath))
                {
                    try
                    {
                        string pLat = r.ReadLine();
                        if (pLat != null)
                        {
                            string pLon = r.ReadLine();
                            if (pLon != null)
                            {
                                pGPSPos.Latitude = MIRITIA.Core.Common.StringToDouble(pLat);
                                pGPSPos.Longitude = MIRITIA.Core.Common.StringToDouble(pLon);
                            }
                        }
                    }
                    catch
                    {

                    }
                    finally
                    {
                        r.Close();
                        r.Dispose();
                    }
                }
            }

            return pGPSPos;
        }
    }

    public class TDirectorySortClass : IComparer<DirectoryInfo>
    {
        int IComparer<DirectoryInfo>.Compare(DirectoryInfo x, DirectoryInfo y)
        {
            // Orders directories by Name with culture-aware string comparison, ascending.
            return x.Name.CompareTo(y.Name);
        }
    }
}
