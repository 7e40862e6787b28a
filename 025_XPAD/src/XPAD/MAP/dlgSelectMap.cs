/*
 * Lets the user choose what an OsmMapViewer shows: an online tile source with online WMS servers,
 * or an offline map with offline WMS servers. SelectMap starts the activity with the viewer's
 * current online source, offline name and mode. On OK the activity returns those values with three
 * change flags, and SetMap applies that result to the viewer and saves it through the
 * CommandLineInvoker. A switch picks the mode, and a single two-page pager serves both modes: the
 * adapter swaps its titles, and GetItem maps each pager position to one of four fragments cached
 * in this activity's fields.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using XPAD;
using Android.Widget;
using XPAD.MAP;
using Android.Support.V4.View;
using MIRITIA;
using Android.Graphics;
using MIRITIA.Components.UI;
using MIRITIA.Components;
using Uri = Android.Net.Uri;
using MIRITIA.GMaps;
using System.Linq;
using MIRITIA.GMaps.WMS;
using Surveying;

namespace XPAD.MAP
{
    /// <summary>
    /// The activity is its own bottom-bar and page-change listener, so bar clicks and page changes
    /// both come back to this class.
    /// </summary>
    [Activity(Label = "")]
    public class dlgSelectMap : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>The bottom bar's buttons by position, as OnBarItemClicked handles them (OK, then
        /// the two WMS buttons); BT_NEXT is no button of this bar.</summary>
        static class BarButtonNames
        {
            /// <summary>
            /// OnBarItemClicked tests the literal positions 0, 1 and 2, which match BT_OK, BT_TXT_1
            /// and BT_TXT_2.
            /// </summary>
            internal const int BT_OK = 0, BT_TXT_1 = 1, BT_TXT_2 = 2, BT_NEXT = 3;
        }

        /// <summary>
        /// SelectMap, OnBarItemClicked and SetMap share these extra keys. The online source travels
        /// as a short, so every TOsmMapSourceProvider value must fit in a short.
        /// </summary>
        public const string PARAM_MAP_ONLINE = "_mapOnline";
        public const string PARAM_MAP_OFFLINE = "_mapOffline";
        public const string PARAM_MAP_MODE = "_mapMode";
        /// <summary>
        /// The three changed-map flags carry OnlineMapsEnabled, OnlineWmsEnabled and
        /// OfflineMapsEnabled in the returned Intent.
        /// </summary>
        public const string PARAM_CHANGED_MAP_ONLINE = "_changedMapType";
        public const string PARAM_CHANGED_MAP_WMS = "_changedWMS";
        public const string PARAM_CHANGED_MAP_OFFLINE = "_changedMapOffline";

        const short BarItem_Accept = 0;
        const short BarItem_New = 1;
        const short BarItem_Server = 2;

        internal String[] OnlineTitles;
        internal String[] OfflineTitles;

        /// <summary>
        /// The adapter's Count is 2, so 2 and 3 are reached only through the offline remap in
        /// GetItem and OnPageSelected. Values 0 and 1 also index both title arrays.
        /// </summary>
        const short TabPage_Maps_Online = 0;          // Ortomapas on-line
        const short TabPage_Maps_WMS_Online = 1;      // Ortomapas WMS-Server on-line
        const short TabPage_Maps_Offline = 2;         // Ortomapas mbtiles off-line
        const short TabPage_Maps_WMS_Offline = 3;  // Ortomapas WMS-Server off-line

        /// <summary>
        /// Both codes start at 0. OnActivityResult tests ServerRequestCode first and returns after
        /// an added server.
        /// </summary>
        internal short WmsRequestCode = 0;
        internal short ServerRequestCode = 0;

        /// <summary>
        /// GetItem creates each fragment once and stores it here. It hands back the same instance
        /// on later calls, and OnDestroy disposes it.
        /// </summary>
        internal SelectMap_OnlineMapsFragment OnlineMapsView;
        internal SelectMap_OnlineWMSFragment OnlineWmsView;

        internal SelectMap_OfflineMapsFragment OfflineMapsView;
        internal SelectMap_OfflineWMSFragment OfflineWmsView;


        PanelSwitchInput swMapMode;

        TabPageAdapter adapter;

        /// <summary>
        /// These three values are seeded from the starting Intent and written back into the result
        /// by OnBarItemClicked.
        /// </summary>
        internal TOsmMapSourceProvider CurrentMapSource;

        internal String CurrentMapOffline;

        internal bool IsOnlineMap;

        /// <summary>
        /// OnCreate resets these flags to false, so the result reports no change unless they are
        /// set while the dialog is open.
        /// </summary>
        internal bool OnlineMapsEnabled = false;
        
        internal bool OnlineWmsEnabled = false;

        internal bool OfflineMapsEnabled = false;

        /// <summary>
        /// Entries 0 to 3 are tab titles, 10 is the app bar title and 11 is the switch caption.
        /// </summary>
        internal String[] Labels;

        /// <summary>
        /// The result Intent this activity returns on OK is the one SetMap reads. The caller's
        /// requestCode identifies that result.
        /// </summary>
        public static void SelectMap(Activity context, int requestCode, OsmMapViewer map)
        {
            Intent data = new Intent(context, typeof(dlgSelectMap));
            data.PutExtra(PARAM_MAP_ONLINE, (short)map.CurrentMapOnline);
            data.PutExtra(PARAM_MAP_OFFLINE, map.CurrentMapOffline);
            data.PutExtra(PARAM_MAP_MODE, map.IsOnlineMap);
            context.StartActivityForResult(data, requestCode);
        }

        // Asigna el nuevo mapa al OsmMapViewer seleccionado
        public static void SetMap(Intent data, OsmMapViewer map, CommandLineInvoker doc)
        {
            // Every missing extra falls back to the viewer's own value or to false. An empty
            // Intent therefore gives the same mode and no change flags.
            bool bMapMode = data.GetBooleanExtra(PARAM_MAP_MODE, map.IsOnlineMap);
            bool bMapOnlChanged = data.GetBooleanExtra(PARAM_CHANGED_MAP_ONLINE, false);
            bool bMapWMSOnlChanged = data.GetBooleanExtra(PARAM_CHANGED_MAP_WMS, false);
            bool bMapOfflChanged = data.GetBooleanExtra(PARAM_CHANGED_MAP_OFFLINE, false);

            TOsmMapSourceProvider mapOnline = (TOsmMapSourceProvider)data.GetShortExtra(PARAM_MAP_ONLINE,
                                               (short)map.CurrentMapOnline);
            String mapOffline = data.GetStringExtra(PARAM_MAP_OFFLINE) ?? "";

            // True when the returned mode equals the viewer's mode. In that case the chosen maps
            // are reapplied even with no change flag. Example: viewer online, result online, no
            // flags: CurrentMapOnline is set, and with a doc the online WMS layer is reloaded and
            // saved.
            bool bMapSetted = bMapMode == map.IsOnlineMap;
            bool bPermitChange = false;
            if (bMapMode)
            {
                if ((bMapOnlChanged) || (bMapSetted))
                {
                    bPermitChange = true;
                    map.CurrentMapOnline = mapOnline;
                }
                // The online WMS list comes from the document, so without a doc the WMS layer is
                // left alone.
                if ((doc != null) && ((bMapWMSOnlChanged) || (bMapSetted)))
                {
                    bPermitChange = true;
                    map.LoadWMSLayer(doc._Maps.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>(), false, false);
                }
            }
            else
            {
                // An empty offline name is never applied. Example: viewer online, result offline,
                // OfflineMapsEnabled true, name "x": SetOfflineMap("x") runs, and the offline WMS
                // list loads only if the WMS flag was set.
                if (((bMapOfflChanged) && (mapOffline.Length > 0)) || ((bMapSetted) && (mapOffline.Length > 0)))
                {
                    bPermitChange = true;
                    map.SetOfflineMap(mapOffline);
                }
                if (doc != null)
                {
                    // The offline branch reads the same WMS change flag, PARAM_CHANGED_MAP_WMS, as
                    // the online branch.
                    if ((bMapWMSOnlChanged) || (bMapSetted))
                    {
                        bPermitChange = true;
                        map.LoadWMSLayer(doc._Maps.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>(), true, false);
                    }
                }
            }
            // The mode and both map values are saved together, and only when something was
            // applied. Saving needs the doc's database.
            if ((bPermitChange) && (doc != null))
            {
                doc._Maps.OnlineMode = bMapMode;
                doc._Maps.MapOnline = mapOnline;
                doc._Maps.MapOnffline = mapOffline;
                doc._Maps.Save(doc.Database);
            }

        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // Labels must be loaded before UpdateActivityComponents, which reads entries 0 to 3,
            // 10 and 11.
            Labels = LanguageManager.LoadStrings("dlgSelectMap");

            SetContentView(Resource.Layout.dlgSelectMap);

            // The flags start false on every creation, including a recreated activity.
            OnlineMapsEnabled = false;
            OnlineWmsEnabled = false;
            OfflineMapsEnabled = false;
            // With no extra, the dialog starts on the viewer's default online map, an empty
            // offline name and a true mode.
            CurrentMapSource = (TOsmMapSourceProvider)Intent.GetShortExtra(PARAM_MAP_ONLINE, (short)OsmMapViewer.DefaultMapOnline);
            CurrentMapOffline = Intent.GetStringExtra(PARAM_MAP_OFFLINE) ?? "";
            IsOnlineMap = Intent.GetBooleanExtra(PARAM_MAP_MODE, true);

            UpdateActivityComponents();
        }

        /// <summary>
        /// The fragments live in fields for the activity's lifetime, so they are disposed here
        /// before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            if (OnlineMapsView != null)
            {
                OnlineMapsView.Dispose();
            }
            if (OnlineWmsView != null)
            {
                OnlineWmsView.Dispose();
            }
            if (OfflineMapsView != null)
            {
                OfflineMapsView.Dispose();
            }
            if (OfflineWmsView != null)
            {
                OfflineWmsView.Dispose();
            }
            base.OnDestroy();

        }

        void UpdateActivityComponents()
        {

            // Three buttons are added in order: two text buttons and then the OK/cancel/help
            // button. OnBarItemClicked receives their positions.
            AppBar.Title = Labels[10];
            BottomBar.AddButton(BottomBarButton.BARBUTTON_TEXTVIEW);
            BottomBar.AddButton(BottomBarButton.BARBUTTON_TEXTVIEW);
            BottomBar.AddButton(BottomBarButton.BARBUTTON_OK_CANCEL_HELP);

            BottomBar.RegisterBarListener(this);
            BottomBar.SetButtonVisibility(BarButtonNames.BT_OK, ViewStates.Visible);
            BottomBar.SetButtonVisibility(BarButtonNames.BT_NEXT, ViewStates.Gone);

            swMapMode = FindViewById<PanelSwitchInput>(Resource.Id.swMapMode);
            swMapMode.Caption = Labels[11];
            // The switch is first set false before the handler is attached and the pager is built.
            // Setting it from IsOnlineMap afterwards then fires swMapMode_OnChangedValue, when the
            // state changes, once the adapter and indicator exist.
            swMapMode.SwitchComponent.Checked = false;
            swMapMode.SwitchComponent.OnChangedValue += new EventHandler(swMapMode_OnChangedValue);
            UpdateTitles();
            swMapMode.SwitchComponent.Checked = !IsOnlineMap;
        }

        void UpdateTitles()
        {
            // Both arrays hold two entries indexed by pager position. OfflineTitles[0] titles
            // pager page 0, which GetItem maps to the offline WMS page, and OfflineTitles[1]
            // titles the offline maps page.
            OnlineTitles = new String[2];
            OnlineTitles[TabPage_Maps_Online] = Labels[0];
            OnlineTitles[TabPage_Maps_WMS_Online] = Labels[1];
            OfflineTitles = new String[2];
            OfflineTitles[TabPage_Maps_Online] = Labels[2];
            OfflineTitles[TabPage_Maps_WMS_Online] = Labels[3];

            // The adapter always starts with the online titles. The switch handler swaps them when
            // the switch is later set to true.
            adapter = new TabPageAdapter(SupportFragmentManager, this, OnlineTitles);

            PageControl = FindViewById<ViewPager>(Resource.Id.pager);
            PageControl.Adapter = adapter;

            // The page-change listener is set on the indicator, so OnPageSelected runs for tab
            // changes made through it.
            Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result with data adds a server to the online WMS fragment. A cancelled
            // result, or one without data, falls through to the WmsRequestCode test.
            if (requestCode == ServerRequestCode)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        String sName = data.GetStringExtra("WMS_NAME");
                        String sURL = data.GetStringExtra("WMS_URL");
                        String sPath = data.GetStringExtra("WMS_PATH");
                        String sImgFormat = data.GetStringExtra("WMS_IMGFORMAT");
                        String sVersion = data.GetStringExtra("WMS_VERSION");
                        String sFormat = data.GetStringExtra("WMS_FORMAT");
                        if (OnlineWmsView != null)
                        {
                            OnlineWmsView.AddServer(sName, sURL, sPath, sImgFormat, sVersion, sFormat);
                        }
                        // With equal request codes, this return keeps an added server from also
                        // being passed to UpdateServer below.
                        return;
                    }
                }
            }
            // The same six extras are read here to update an existing server instead of adding
            // one.
            if (requestCode == WmsRequestCode)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        String sName = data.GetStringExtra("WMS_NAME");
                        String sURL = data.GetStringExtra("WMS_URL");
                        String sPath = data.GetStringExtra("WMS_PATH");
                        String sImgFormat = data.GetStringExtra("WMS_IMGFORMAT");
                        String sVersion = data.GetStringExtra("WMS_VERSION");
                        String sFormat = data.GetStringExtra("WMS_FORMAT");
                        if (OnlineWmsView != null)
                        {
                            OnlineWmsView.UpdateServer(sName, sURL, sPath, sImgFormat, sVersion, sFormat);
                        }
                    }
                }
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // The result always carries both current map values, whichever mode is chosen. SetMap
            // decides which one to apply.
            if (position == 0)
            {
                Intent data = new Intent();
                // The mode written here is the inverse of the switch state, and SetMap reads it as
                // the value compared with OsmMapViewer.IsOnlineMap.
                data.PutExtra(PARAM_MAP_MODE, swMapMode.SwitchComponent.Checked == false);
                data.PutExtra(PARAM_CHANGED_MAP_ONLINE, OnlineMapsEnabled);
                data.PutExtra(PARAM_CHANGED_MAP_WMS, OnlineWmsEnabled);
                data.PutExtra(PARAM_CHANGED_MAP_OFFLINE, OfflineMapsEnabled);

                data.PutExtra(PARAM_MAP_ONLINE, (short)CurrentMapSource);
                data.PutExtra(PARAM_MAP_OFFLINE, CurrentMapOffline);

                SetResult(Result.Ok, data);
                Finish();
            }
            else if (position == 1)
            {
                // A checked switch means offline mode, which is the same test the adapter uses to
                // choose the offline pages.
                if (swMapMode.SwitchComponent.Checked)
                {
                    if (OfflineWmsView != null)
                    {
                        OfflineWmsView.ShowOfflineMenu();
                    }
                }
                else
                {
                    if (OnlineWmsView != null)
                    {
                        OnlineWmsView.ShowActionsDialog();
                    }
                }
            }
            else if (position == 2)
            {
                // The WMS server dialog opens only in online mode, and only once the online WMS
                // fragment exists to receive its result.
                if (swMapMode.SwitchComponent.Checked)
                {
                    return;
                }
                if (OnlineWmsView != null)
                {
                    // Its result comes back to OnActivityResult under ServerRequestCode, where
                    // AddServer is called.
                    Intent intent = new Intent(this, typeof(MIRITIA.GMaps.dlgWMSServer));
                    StartActivityForResult(intent, ServerRequestCode);
                }
            }
        }

        void swMapMode_OnChangedValue(object sender, EventArgs e)
        {
            // Detaching and reattaching the adapter makes the pager ask GetItem for its pages
            // again, and GetItem then reads the new switch state.
            PageControl.Adapter = null;
            if (swMapMode.SwitchComponent.Checked)
            {
                adapter.Update(OfflineTitles, true);
            }
            else
            {
                adapter.Update(OnlineTitles, true);
            }
            // The indicator is refreshed after the adapter returns, so the tabs show the new
            // titles.
            PageControl.Adapter = adapter;
            Indicator.NotifyDataSetChanged();
        }

        public void OnPageSelected(int iPage)
        {
            // OnPageSelected uses the same remap as GetItem so that the page numbers match the
            // TabPage constants.
            if (swMapMode.SwitchComponent.Checked)
            {
                // In offline mode, position 0 becomes 3 (offline WMS) and position 1 becomes 2
                // (offline maps).
                if (iPage == 0) { iPage = 3; }
                else { if (iPage == 1) { iPage = 2; } }

                if (iPage == TabPage_Maps_WMS_Offline)
                {
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_1, ViewStates.Visible);
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_2, ViewStates.Visible);
                }
                else if (iPage == TabPage_Maps_Offline)
                {
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_1, ViewStates.Gone);
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_2, ViewStates.Gone);
                }
            }
            else
            {
                // In online mode the two text buttons show on page 0 and hide on page 1, the
                // online WMS page. Page numbers outside 0 and 1 leave the buttons unchanged.
                if (iPage == TabPage_Maps_Online)
                {
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_1, ViewStates.Visible);
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_2, ViewStates.Visible);
                }
                else if (iPage == TabPage_Maps_WMS_Online)
                {
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_1, ViewStates.Gone);
                    BottomBar.SetButtonVisibility(BarButtonNames.BT_TXT_2, ViewStates.Gone);
                }
            }
        }

        public void OnPageScrolled(int p0, float p1, int p2)
        {

        }

        public void OnPageScrollStateChanged(int p0)
        {

        }

        /// <summary>
        /// A single adapter serves both modes. Its titles come from arPages, and its fragments come
        /// from the owner's switch state.
        /// </summary>
        public class TabPageAdapter : FragmentStatePagerAdapter, TitleProvider
        {
            dlgSelectMap Owner;
            String[] arPages;
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, dlgSelectMap activity, String[] pages)
                : base(fm)
            {
                Owner = activity;
                arPages = pages;
            }

            /// <summary>
            /// Returns null for a position that maps to no TabPage constant. With Count 2, the
            /// positions reached are 0 and 1.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {

                Android.Support.V4.App.Fragment ret = null;
                // In offline mode the visible positions are flipped onto the offline constants: 0
                // becomes 3 and 1 becomes 2.
                if (Owner.swMapMode.SwitchComponent.Checked)
                {
                    if (position == 0)
                    {
                        position = 3;
                    }
                    else
                    {
                        if (position == 1)
                        {
                            position = 2;
                        }
                    }
                }

                switch (position)
                {
                    case TabPage_Maps_Online:
                        // Each fragment is created at most once and kept in the owner's field.
                        // Switching modes shows the same instances again instead of new ones.
                        if (Owner.OnlineMapsView == null)
                        {
                            Owner.OnlineMapsView = new SelectMap_OnlineMapsFragment(Owner);
                        }
                        ret = Owner.OnlineMapsView;
                        break;
                    case TabPage_Maps_WMS_Online:
                        if (Owner.OnlineWmsView == null)
                        {
                            Owner.OnlineWmsView = new SelectMap_OnlineWMSFragment(Owner);
                        }
                        ret = Owner.OnlineWmsView;
                        break;
                    case TabPage_Maps_Offline:
                        if (Owner.OfflineMapsView == null)
                        {
                            Owner.OfflineMapsView = new SelectMap_OfflineMapsFragment(Owner);
                        }
                        ret = Owner.OfflineMapsView;
                        break;
                    case TabPage_Maps_WMS_Offline:
                        if (Owner.OfflineWmsView == null)
                        {
                            Owner.OfflineWmsView = new SelectMap_OfflineWMSFragment(Owner);
                        }
                        ret = Owner.OfflineWmsView;
                        break;
                }
                return ret;
            }

            /// <summary>
            /// The count is the length of the current title array, which is 2 for both modes.
            /// </summary>
            public override int Count
            {
                get { return arPages.Length; }
            }

            public String GetTitle(int position)
            {
                // The modulo keeps the index in range. With two titles, position 3 reads index 1.
                return arPages[position % arPages.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return (true);
            }

            /// <summary>
            /// Returning PositionNone marks every page as changed. After NotifyDataSetChanged the
            /// pager then discards its pages and requests them again through GetItem.
            /// </summary>
            public override int GetItemPosition(Java.Lang.Object p0)
            {
                return PositionNone;
            }

            public void Update(String[] pages, bool bForceUpdate)
            {
                // The title array is swapped even when bForceUpdate is false, but the pager learns
                // of it only when NotifyDataSetChanged runs.
                arPages = pages;
                if (bForceUpdate)
                {
                    NotifyDataSetChanged();
                }
            }
        }
    }
}
