/*
 * OnCreate loads the captions and tab titles and attaches a pager adapter whose GetItem creates
 * each page once and stores it in a field of the activity. OnResume sets a flag and posts Refresh
 * through a Handler; each Refresh pushes the receiver's current GPS_Data into the stored pages
 * that have a view and posts itself again, until OnPause clears the flag. Pages therefore get data
 * only while the screen is resumed and after the pager has built them.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using static MIRITIA.Components.UI.ToolBar;

namespace XPAD.GPS
{
    /// <summary>Indices of the location page's captions in GPSStatus.ListStringCaptions.</summary>
    public enum GPS_Activity
    {
        STR_LAST_POSITION,
        STR_LATITUDE,
        STR_LONGITUDE,
        STR_COUNTER,
        STR_CALIBRATION_TILT_STATUS,
    }

    /// <summary>
    /// The GPS status screen that the main form, COGO and stakeout open: tab pages for the sky
    /// plot, the satellite list, the quality, the location and the base, refreshed each second
    /// from the connected receiver's data.
    /// </summary>
    [Activity(Label = "GPSStatus")]
    public class GPSStatus : BaseTabFormActivity, IOnBarListener
    {
        /// <summary>
        /// Tab positions: GetItem maps each to its page, and TAB_BASE + 1 sets how many titles, and
        /// so how many tabs, there are.
        /// </summary>
        const int TAB_SKYPLOT = 0;
        const int TAB_SATLIST = 1;
        const int TAB_QUALITY = 2;
        const int TAB_LOCATION = 3;
        const int TAB_BASE = 4;
        const int RefreshMs = 1000;

        internal string[] TabTitles;
        internal string[] Labels;
        internal string[] mAlltext;
        internal string[] ListStringCaptions;
        internal MainActivity AppContext;
        // The receiver whose profile and data the pages show.
        internal GPSReceiver Gps;

        GPSSkyPlotFragment skyPlotFragment;
        GPSSatListFragment satListFragment;
        GpsQualityFragment qualityFragment;
        GPSLocationFragment locationFragment;
        GPSBaseFragment baseFragment;
        Handler refreshHandler;
        bool refreshing;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Labels = MIRITIA.LanguageManager.LoadStrings("GPSStatus");
            mAlltext = MIRITIA.LanguageManager.LoadStrings("GPSBase");
            ListStringCaptions = MIRITIA.LanguageManager.LoadStrings("GPS_Activity");
            string[] tabs = MIRITIA.LanguageManager.LoadStrings("GPSStatus.Tabs");
            // The array is sized by the tab constants, not by the string table: missing titles
            // become empty and surplus ones are dropped. With three strings in the table, tabs 3
            // and 4 get empty titles; with seven, the last two are ignored.
            TabTitles = new string[TAB_BASE + 1];
            for (int i = 0; i < TabTitles.Length; i++)
                TabTitles[i] = i < tabs.Length ? tabs[i] : "";

            AppContext = MainActivity.AppActivity;
            // Gps may be null; GetItem then builds the pages with null data and Refresh skips the
            // update.
            Gps = AppContext.Gps;

            SetContentView(Resource.Layout.GPSStatus);

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.RegisterBarListener(this);

            // TabTitles must be filled before this point, since the adapter's Count reads its
            // length.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            Indicator = FindViewById<MIRITIA.Components.UI.TabPageIndicator>(Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);

            // A Handler made without a Looper argument posts to the current thread's looper, so
            // every Refresh runs on the UI thread that created it.
            refreshHandler = new Handler();
        }

        protected override void OnResume()
        {
            base.OnResume();
            refreshing = true;
            refreshHandler.PostDelayed(Refresh, RefreshMs);
        }

        protected override void OnPause()
        {
            // Clearing the flag only stops later rounds: a Refresh already posted still runs once,
            // returns at the check and posts nothing more.
            refreshing = false;
            base.OnPause();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // The only button is Back.
            if (position == 0)
                Finish();
        }

        // Hands the receiver's latest data to the pages that exist, then comes again.
        void Refresh()
        {
            if (!refreshing)
                return;
            // Without a receiver or data this round updates nothing, but the repost below still
            // happens, so the pages start updating once data appears.
            GPS_Data data = Gps != null ? Gps.GPSData : null;
            if (data != null)
            {
                // A page with a view binds it once (Load; the quality page binds itself) and then
                // shows the data; a page without a view (not made yet or destroyed) is left alone.
                if (skyPlotFragment?.View != null) { skyPlotFragment.Load(); skyPlotFragment.UpdateGpsData(data); }
                if (satListFragment?.View != null) { satListFragment.Load(); satListFragment.UpdateGpsData(data); }
                if (qualityFragment?.View != null) qualityFragment.UpdateGpsData(data);
                if (locationFragment?.View != null) { locationFragment.Load(); locationFragment.UpdateGpsData(data); }
                if (baseFragment?.View != null) { baseFragment.Load(); baseFragment.UpdateGpsData(data); }
            }
            refreshHandler.PostDelayed(Refresh, RefreshMs);
        }

        class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            readonly GPSStatus owner;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, GPSStatus activity) : base(fm)
            {
                owner = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                // The data at the moment a page is built goes to its constructor; later data
                // reaches the page only through Refresh.
                GPS_Data data = owner.Gps != null ? owner.Gps.GPSData : null;
                switch (position)
                {
                    case TAB_SKYPLOT:
                        // ??= stores the new page in the activity's field, so a later request for
                        // the same position returns that instance, which is also the one Refresh
                        // updates.
                        return owner.skyPlotFragment ??= new GPSSkyPlotFragment(owner, data);
                    case TAB_SATLIST:
                        return owner.satListFragment ??= new GPSSatListFragment(owner, data);
                    case TAB_QUALITY:
                        return owner.qualityFragment ??= new GpsQualityFragment(owner, data);
                    case TAB_LOCATION:
                        return owner.locationFragment ??= new GPSLocationFragment(owner, data);
                    case TAB_BASE:
                        return owner.baseFragment ??= new GPSBaseFragment(owner, data);
                    default:
                        return new Android.Support.V4.App.Fragment();
                }
            }

            public override int Count
            {
                get { return owner.TabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                // The modulo keeps the index inside the array; with five titles, position 7 gets
                // the title of tab 2. The title is shown upper-cased.
                return owner.TabTitles[position % owner.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }
    }
}
