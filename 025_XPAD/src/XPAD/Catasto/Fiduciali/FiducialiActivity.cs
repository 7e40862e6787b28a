/*
 * Lets the user pick a province, search its survey points (PF) by name, by sheet, all at once or
 * around the current GPS position, and show the results on a list tab or a map tab. OnCreate loads
 * the province names and builds the screen, restoring the last province from shared preferences.
 * Choosing a province opens a new DBTaf, and the search controls call RunSearch, which fills
 * pfCursor or pfItems. RefreshCurrentPage then tells the visible fragment to redraw. Two timers
 * run the GPS side: tmTrack moves trackState only after enough motion or turning, and tmBackScan
 * reruns the search. The fragments read the shared internal fields directly.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Hardware;
using Android.OS;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using MIRITIA.Core;

using XPAD.MAP;
using XPAD.Instruments;

using Surveying;

namespace XPAD.Catasto.Fiduciali
{
    /// <summary>
    /// The activity listens to its own bottom toolbar and to the accelerometer and magnetometer,
    /// whose readings feed the azimuth used by GPS tracking.
    /// </summary>
    [Activity (Label = "MainFiduciali")]			
    public class FiducialiActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        public const string ARCH_PFUSER = "Archivio_Utente";
        /// <summary>
        /// Tab positions; they match cases 0 and 1 of TabPageAdapter.GetItem and are compared with
        /// the indicator's CurrentPage.
        /// </summary>
        internal const short ListTabIndex = 0;
        internal const short MapTabIndex = 1;
        /// <summary>
        /// Mode codes taken by SelectSearchMode; the menu dialog built for BarMenu passes the
        /// chosen item's id straight to SelectSearchMode, so those ids arrive here as modes.
        /// </summary>
        private const short SearchByName = 0;
        private const short SearchBySheet = 1;
        private const short SearchAll = 2;
        private const short SearchByGps = 3;
        private const short ProvinceRequestCode = 1;
        /// <summary>
        /// Positions of the four bottom-bar buttons as OnBarItemClicked receives them.
        /// </summary>
        private const short BarExit = 0;
        private const short BarProvince = 1;
        private const short BarSearch = 2;
        private const short BarMenu = 3;
        internal const short InitialTabIndex = 1;
        internal const double DefaultTolerance = 0.25;

        /// <summary>
        /// Tab titles built by initPages; the adapter's Count is the length of this array, and
        /// GetTitle indexes it.
        /// </summary>
        public string [] Pages;
        /// <summary>
        /// Request code whose result intents are handed to dlgSelectMap.SetMap together with the
        /// map fragment's viewer.
        /// </summary>
        internal short MapRequestCode;
        /// <summary>
        /// Created on first use by TabPageAdapter.GetItem, so they can be null until the pager asks
        /// for them; most callers check for null, and OnDestroy disposes them.
        /// </summary>
        internal FiduciliListFragment listFragment;
        internal FiduciliMapFragment mapFragment;
        /// <summary>
        /// Position 0 of this spinner is the default entry that fill_arrayList_Province always
        /// inserts; ReadTpfFromCursor and dispPFData treat that position as a special case.
        /// </summary>
        internal PanelComboInput provincePanel;

        private LinearLayout pnlMessage;
        private LinearLayout pnlMain;
        
        PanelPFInput panelPF;
        PanelComboInput panelTP;
        PanelComboInput panelTAF;
        Button btnPFUp;
        Button btnFIMap;
        Button btnGPSLOn;
        Button btnPFDown;
        LinearLayout panelFiduciali;
        internal ImageView statusImage;
        /// <summary>
        /// Reopened for each province in _ProvComboItemSelected, which closes the previous instance
        /// first; closed and disposed in OnDestroy.
        /// </summary>
        internal DBTaf tafDatabase;
        internal string dataFolder;
        /// <summary>
        /// Selects the branch RunSearch takes and decides whether several handlers react at all.
        /// </summary>
        internal TypeSearchPF searchType;
        /// <summary>
        /// Holds the result of the last non-GPS search; ReadTpfFromCursor reads its current row,
        /// and OnDestroy closes it.
        /// </summary>
        internal ICursor pfCursor;
        internal GPSReceiver gpsReceiver;
        /// <summary>
        /// Filled in place by the GPS branch of RunSearch instead of producing a cursor.
        /// </summary>
        internal List<TPFData> pfItems;
        /// <summary>
        /// Toggled by the SearchByGps mode; its final value picks the bottom-bar button background
        /// at the end of SelectSearchMode.
        /// </summary>
        internal bool gpsSearchActive;

        /// <summary>
        /// Index 0 is always the default entry; province names follow in the order DBProvince
        /// returns them.
        /// </summary>
        internal ArrayList provinceNames;
        internal ArrayList sheetNames;
        /// <summary>
        /// Parallel to the municipality spinner: SelectedMunicipality and _TPComboItemSelected
        /// index it with the spinner position, so both must be filled together by
        /// CatastoUtils.LoadComuni.
        /// </summary>
        private ArrayList arIDsComuni;
        private ArrayList arIDsFogli;
        private ArrayList arComuni;

        /// <summary>
        /// Passed to every DBTaf opened, together with dataFolder.
        /// </summary>
        public bool WorkData_ExternalSD;
        public DBProvince dbProvince;

        /// <summary>
        /// Set in OnCreate, so it points to the most recently created instance.
        /// </summary>
        public static FiducialiActivity AppFiduciali;
        internal SensorManager sensorManager;
        internal IList<Sensor> sensorList;
        internal Sensor accelerometer;
        internal Sensor magnetometer;

        /// <summary>
        /// Receives raw accelerometer and magnetometer arrays from OnSensorChanged; its Azimuth is
        /// read by tmTrack_Tick.
        /// </summary>
        internal SensorUtils sensorUtils;

        /// <summary>
        /// Both are System.Timers.Timer, whose Elapsed runs off the UI thread, which is why both
        /// tick handlers go through RunOnUiThread.
        /// </summary>
        private Timer tmTrack;
        private Timer tmBackScan;

        /// <summary>
        /// Last accepted GPS fix and heading, replaced by StartGps and advanced by tmTrack_Tick.
        /// </summary>
        internal GpsTrackState trackState;
        /// <summary>
        /// Assigned only in the branch where StartGps builds its own receiver; ReleaseGps tears the
        /// receiver down only while this is set, so a receiver borrowed from MainActivity is left
        /// connected.
        /// </summary>
        private bool AppGPS_Mine;
        /// <summary>
        /// Gate for RefreshCurrentPage: it redraws only when this is set and reassigns it after
        /// every call; RunSearch, a province or municipality change and the province activity's
        /// result set it.
        /// </summary>
        private bool resumed;
        internal bool isLoading;

        /// <summary>
        /// The base form is built with app-bar options read from ResourceIds.
        /// </summary>
        public FiducialiActivity() : base((AppBarOptions)ResourceIds.GetInt(231627))
        {
            
        }

        /// <summary>
        /// The order matters: the data folder and the province list must exist before initView,
        /// which reads provinceNames.Count and binds the province spinner to it.
        /// </summary>
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            AppFiduciali = this;

            WorkData_ExternalSD = MIRITIA.Core.Utils.IsSDCardMounted();
            // Folder handed to DBTaf for the per-province databases, built under
            // MainActivity.AppDataFolder.
            dataFolder = MainActivity.AppDataFolder + StringTable.GetString2(49401);

            SetContentView (ResourceIds.GetInt(230807));

            dbProvince = new DBProvince(this);
            provinceNames = new ArrayList();
            arIDsComuni = new ArrayList();
            arIDsFogli = new ArrayList();
            arComuni = new ArrayList();
            pfItems = new List<TPFData>();

            // Must run before initView, which reads the count and fills the spinner from this
            // list.
            fill_arrayList_Province();
            initView();
		}


        /// <summary>
        /// write_prefs runs before anything is disposed because it reads the province spinner's
        /// position; then GPS, fragments, lists, cursor and both databases are released.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            write_prefs();
            // Tears down only a receiver this activity created; see AppGPS_Mine.
            ReleaseGps();

            if (listFragment != null)
                listFragment.Dispose();

            if (mapFragment != null)
                mapFragment.Dispose();

            provinceNames.Clear();
            arIDsComuni.Clear();
            arIDsFogli.Clear();
            arComuni.Clear();
            pfItems.Clear();

            if (pfCursor != null)
            {
                pfCursor.Close();
                pfCursor.Dispose();
            }

            if (tafDatabase != null)
            {
                tafDatabase.Close();
                tafDatabase.Dispose();
            }

            dbProvince.Close();
            dbProvince.Dispose();

        }

        /// <summary>
        /// Sensors are registered here and unregistered in OnPause; sensorManager and both sensors
        /// come from initSensors, called during OnCreate, so they exist by the time this runs.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            bool sens = this.sensorManager.RegisterListener(this, this.accelerometer, (SensorDelay)ResourceIds.GetInt(230811));
            this.sensorManager.RegisterListener(this, this.magnetometer, (SensorDelay)ResourceIds.GetInt(230815));

            // Page 0 is ListTabIndex; polling and the back-scan timer restart only when the list
            // is visible and searchType matches the configured value, mirroring what OnPause
            // stops.
            int pos = ((TabPageIndicator)Indicator).CurrentPage;
            if (pos == 0)
            {
                if ((int)searchType == ResourceIds.GetInt(230819))
                {
                    StartGpsPolling();
                    tmBackScan.Start();
                }
            }
        }

        /// <summary>
        /// Stops everything OnResume may start: sensor listeners, GPS polling with tmTrack, and the
        /// back-scan timer.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            this.sensorManager.UnregisterListener(this, this.accelerometer);
            this.sensorManager.UnregisterListener(this, this.magnetometer);

            StopGpsPolling();

            tmBackScan.Stop();

        }

        
        /// <summary>
        /// Ignores toolbars other than BottomBar; the position is matched against the Bar
        /// constants.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case BarExit:
                        SetResult((Result)ResourceIds.GetInt(230823));
                        this.Finish();
                        break;
                    case BarProvince:
                        selectProvince(ResourceIds.GetInt(230831) != 0);
                        break;
                    case BarSearch:
                        SelectSearchMode(ResourceIds.GetInt(230827));
                        break;
                    case BarMenu:
                        // The menu offers two fixed entries plus a third only when the province
                        // spinner's position is above a configured threshold; the chosen item's id
                        // goes to SelectSearchMode.
                        List<QuickAction> actions = new List<QuickAction>();
                        actions.Add(new QuickAction(StringTable.GetString2(49422), ResourceIds.GetInt(230835)));
                        if (provincePanel.ComboComponent.SelectedItemPosition > ResourceIds.GetInt(230839))
                            actions.Add(new QuickAction(StringTable.GetString2(49455), ResourceIds.GetInt(230843)));
                        actions.Add(new QuickAction(StringTable.GetString2(49506), ResourceIds.GetInt(230847)));
                        MIRITIA.Components.UI.Dialogs.DialogMenuList(this, StringTable.GetString2(49549), actions,
                            ResourceIds.GetInt(230851) != 0, ResourceIds.GetInt(230855) != 0,
                            this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(230859)),
                            new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(SelectSearchMode));
                        break;
                }
            }
        }

        /// <summary>
        /// Handles both the province picker and the map selector; the province picker's result
        /// reloads the province list.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == ResourceIds.GetInt(230863))
            {
                fill_arrayList_Province();

                // With provinces available, the message panel and the fiduciali panel swap
                // visibility and two bar buttons change state; otherwise the message stays and
                // resumed is reassigned before RefreshCurrentPage.
                if (provinceNames.Count > ResourceIds.GetInt(230867))
                {
                    pnlMessage.Visibility = (ViewStates)ResourceIds.GetInt(230871);
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(230875), (ViewStates)ResourceIds.GetInt(230879));
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(230883), (ViewStates)ResourceIds.GetInt(230887));
                    panelFiduciali.Visibility = (ViewStates)ResourceIds.GetInt(230891);
                    // The spinner is refilled from the reloaded list while keeping the position it
                    // had, so a reload does not jump to another province.
                    provincePanel.ComboComponent.SetSpinner(provincePanel.Caption, provinceNames,
                        provincePanel.ComboComponent.SelectedItemPosition);
                }
                else
                {
                    pnlMessage.Visibility = (ViewStates)ResourceIds.GetInt(230895);
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(230899), (ViewStates)ResourceIds.GetInt(230903));
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(230907), (ViewStates)ResourceIds.GetInt(230911));
                    panelFiduciali.Visibility = (ViewStates)ResourceIds.GetInt(230915);
                    resumed = ResourceIds.GetInt(230919) != 0;
                    RefreshCurrentPage();
                }
            }
            else if (requestCode == this.MapRequestCode)
            {
                // A cancelled map selection returns no data and leaves the map untouched.
                if (data != null)
                    dlgSelectMap.SetMap(data, mapFragment.MapViewer, MainActivity.AppActivity.Document);
            }

        }

        //================================
        // Inizializzazione controlli
        //================================

        void initView()
        {
            // Visibility of the message panel, bar buttons and fiduciali panel all depend on how
            // many provinces fill_arrayList_Province found.
            pnlMessage = FindViewById<LinearLayout>(ResourceIds.GetInt(230923));
            pnlMain = FindViewById<LinearLayout>(ResourceIds.GetInt(230927));
            if (provinceNames.Count > ResourceIds.GetInt(230931))
                pnlMessage.Visibility = (ViewStates)ResourceIds.GetInt(230935);
            else
                pnlMessage.Visibility = (ViewStates)ResourceIds.GetInt(230939);

            this.AppBar.Title = StringTable.GetString2(49570);

            // Four buttons are added in order; OnBarItemClicked maps the positions it receives to
            // BarExit, BarProvince, BarSearch and BarMenu.
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(230943));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(230947), StringTable.GetString2(49601),
                (ViewStates)ResourceIds.GetInt(230951), ResourceIds.GetInt(230955));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(230959), StringTable.GetString2(49618),
                (ViewStates)ResourceIds.GetInt(230963), ResourceIds.GetInt(230967));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(230971), StringTable.GetString2(49637));
            if (provinceNames.Count < ResourceIds.GetInt(230975))
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(230979), (ViewStates)ResourceIds.GetInt(230983));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(230987), (ViewStates)ResourceIds.GetInt(230991));
            }
            // Registered after the buttons exist so clicks land in OnBarItemClicked.
            BottomBar.RegisterBarListener(this);

            panelFiduciali = base.FindViewById<LinearLayout>(ResourceIds.GetInt(230995));
            if (provinceNames.Count > ResourceIds.GetInt(230999))
                panelFiduciali.Visibility = (ViewStates)ResourceIds.GetInt(231003);
            else
                panelFiduciali.Visibility = (ViewStates)ResourceIds.GetInt(231007);

            this.provincePanel = base.FindViewById<PanelComboInput>(ResourceIds.GetInt(231011));
            provincePanel.Caption = StringTable.GetString2(49652);
            // This handler opens the province's DBTaf; it is attached here, before the spinner is
            // filled with the saved position further down.
            provincePanel.ComboComponent.ItemSelected += _ProvComboItemSelected;
            provincePanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(231015);
            this.panelPF = base.FindViewById<PanelPFInput>(ResourceIds.GetInt(231019));
            panelPF.Caption = StringTable.GetString2(49671);
            // Every edit of the name field runs RunSearch via _PFEditChanged.
            panelPF.EditComponent.AfterTextChanged += _PFEditChanged;
            this.panelTP = base.FindViewById<PanelComboInput>(ResourceIds.GetInt(231023));
            panelTP.Caption = StringTable.GetString2(49686);
            panelTP.ComboComponent.ItemSelected += _TPComboItemSelected;
            this.panelTAF = base.FindViewById<PanelComboInput>(ResourceIds.GetInt(231027));
            panelTAF.Caption = StringTable.GetString2(49699);
            panelTAF.ComboComponent.ItemSelected += _TAFComboItemSelected;


            // The up/map buttons act as a two-state tab switch; their backgrounds are swapped in
            // _onPFUp and _onFIMap.
            this.btnPFUp = base.FindViewById<Button>(ResourceIds.GetInt(231031));
            btnPFUp.Click += new EventHandler(_onPFUp);

            this.btnFIMap = base.FindViewById<Button>(ResourceIds.GetInt(231035));
            btnFIMap.Click += new EventHandler(_onFIMap);

            this.btnGPSLOn = base.FindViewById<Button>(ResourceIds.GetInt(231039));
            Separator swGPSLOn = base.FindViewById<Separator>(ResourceIds.GetInt(231043));
            Separator swPFDown = base.FindViewById<Separator>(ResourceIds.GetInt(231047));

            this.btnPFDown = base.FindViewById<Button>(ResourceIds.GetInt(231059));


            btnGPSLOn.Visibility = (ViewStates)ResourceIds.GetInt(231051);
            swGPSLOn.Visibility = (ViewStates)ResourceIds.GetInt(231055);
            swPFDown.Visibility = (ViewStates)ResourceIds.GetInt(231063);
            btnPFDown.Visibility = (ViewStates)ResourceIds.GetInt(231067);

            btnPFUp.SetBackgroundDrawable(this.Resources.GetDrawable(ResourceIds.GetInt(231071)));
            btnFIMap.SetBackgroundResource(ResourceIds.GetInt(231075));

            // The saved position is clamped to the list: a stored 7 with only 5 names, or a
            // negative value, is replaced by a configured default before it reaches the spinner.
            int ic1 = read_prefs();
            if (ic1 < ResourceIds.GetInt(231079) || ic1 >= provinceNames.Count)
                ic1 = ResourceIds.GetInt(231083);

            provincePanel.ComboComponent.SetSpinner(provincePanel.Caption, provinceNames, ic1);

            // initSensors must run here, since OnResume registers listeners on the sensors it
            // finds.
            initPages();
            initSensors();

            // Created once; the null check keeps a repeated initView from adding a second Elapsed
            // handler.
            if (tmBackScan == null)
            {
                tmBackScan = new Timer();
                tmBackScan.Interval = ResourceIds.GetDouble(231087);
                tmBackScan.Elapsed += new ElapsedEventHandler(tmBackScan_Tick);
            }
            // Without provinces a warning is shown, and its OK opens the province picker through
            // _dlgMessage_OK.
            if (provinceNames.Count <= ResourceIds.GetInt(231095))
            {
                MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString2(37464), StringTable.GetString2(49712)
                    + MIRITIA.Core.Common.CR + StringTable.GetString2(49771),
                    new MIRITIA.Messages.MessageProc(_dlgMessage_OK), ResourceIds.GetInt(231099) != 0);
            }
        }

        /// <summary>
        /// The preference key is the same string table entry used as the province caption; a
        /// missing key returns a configured default.
        /// </summary>
        int read_prefs()
        {
            ISharedPreferences mPrefs = this.GetSharedPreferences(StringTable.GetString2(49842),
                (FileCreationMode)ResourceIds.GetInt(231103));
            return mPrefs.GetInt(StringTable.GetString2(49652), ResourceIds.GetInt(231107));
        }

        /// <summary>
        /// Commit writes synchronously and returns whether it succeeded; the result is only kept in
        /// a local.
        /// </summary>
        void write_prefs()
        {
            ISharedPreferences mPrefs = this.GetSharedPreferences(StringTable.GetString2(49842),
                (FileCreationMode)ResourceIds.GetInt(231111));
            ISharedPreferencesEditor prefsEditor = mPrefs.Edit();
            prefsEditor.PutInt(StringTable.GetString2(49652), provincePanel.ComboComponent.SelectedItemPosition);
            bool pa = prefsEditor.Commit();
        }


        /// <summary>
        /// Callback of the no-province warning: opens the province picker.
        /// </summary>
        void _dlgMessage_OK(MIRITIA.Messages.DialogButton selectedButton)
        {
            selectProvince(ResourceIds.GetInt(231115) != 0);
        }

        /// <summary>
        /// Two titles are stored; the adapter reads them for both page count and tab labels, so
        /// Pages must be set before the adapter is attached.
        /// </summary>
        void initPages()
        {
            string[] pages = new string[ResourceIds.GetInt(231119)];
            pages[ResourceIds.GetInt(231123)] = StringTable.GetString2(49865);
            pages[ResourceIds.GetInt(231127)] = StringTable.GetString2(14233);
            this.Pages = pages;

            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(ResourceIds.GetInt(231131));
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = ResourceIds.GetInt(231135) != 0;
            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(ResourceIds.GetInt(231139));
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = (ViewStates)ResourceIds.GetInt(231143);
        }

        /// <summary>
        /// Clears before adding, so repeated calls from OnCreate and OnActivityResult never
        /// duplicate names.
        /// </summary>
        void fill_arrayList_Province()
        {
            List<Provincia> prov = dbProvince.GetProvince((ProvinceArchType)ResourceIds.GetInt(231147),
                ResourceIds.GetInt(231151) != 0);
            
            provinceNames.Clear ();
            provinceNames.Add(StringTable.GetString2(49876)); // c'è sempre un valore di default.
            for (int i = ResourceIds.GetInt(231155); i < prov.Count; i += ResourceIds.GetInt(231159))
            {
                provinceNames.Add(prov[i].Nome);
            }

        }


        /// <summary>
        /// Switches to the list tab, restarts polling only for the matching search type, refreshes
        /// the list and marks this button as the active one.
        /// </summary>
        void _onPFUp (object gSender, EventArgs e)
        {
            if ((int)searchType == ResourceIds.GetInt(231163))
            {
                StartGpsPolling();
            }

            ((TabPageIndicator)Indicator).SetCurrentItem(ResourceIds.GetInt(231167));
			listFragment.RefreshList();

            btnPFUp.SetBackgroundDrawable(this.Resources.GetDrawable(ResourceIds.GetInt(231171)));
            btnFIMap.SetBackgroundResource(ResourceIds.GetInt(231175));

        }

        /// <summary>
        /// Switches to the map tab; polling stops unless the search type matches the configured
        /// value, then the map redraws and the button backgrounds swap.
        /// </summary>
        void _onFIMap (object gSender, EventArgs e)
        {
            if ((int)searchType != ResourceIds.GetInt(231179))
                StopGpsPolling();

            ((TabPageIndicator)Indicator).SetCurrentItem(ResourceIds.GetInt(231183));

            mapFragment.UpdateMap();
            btnFIMap.SetBackgroundDrawable(this.Resources.GetDrawable(ResourceIds.GetInt(231187)));
            btnPFUp.SetBackgroundResource(ResourceIds.GetInt(231191));
        }

        
        /// <summary>
        /// Nothing happens until the indicator and both fragments exist; only the visible page
        /// redraws, only when resumed is set, and resumed is reassigned in every case.
        /// </summary>
        internal void RefreshCurrentPage()
        {
            if ((Indicator != null))
            {
                if (listFragment != null && mapFragment != null)
                {
                    int pos = ((TabPageIndicator)Indicator).CurrentPage;
                    if (pos == ListTabIndex && listFragment != null && resumed)
                    {
                        listFragment.RefreshList();
                    }
                    else if (pos == ResourceIds.GetInt(231195) && mapFragment != null && resumed)
                    {
                        mapFragment.UpdateMap();
                    }
                    resumed = ResourceIds.GetInt(231199) != 0;
                }
            }
        }

        /// <summary>
        /// resumed is set first so the RefreshCurrentPage that follows actually redraws; the
        /// branches differ in which DBTaf.GetPF overload they use.
        /// </summary>
        internal void RunSearch()
        {
            resumed = ResourceIds.GetInt(231203) != 0;
            if ((int)searchType == ResourceIds.GetInt(231207))
            {
                // Without both a municipality and a sheet the query falls back to all points;
                // SelectedMunicipality and SelectedSheet return empty strings on a bad spinner
                // position.
                if (SelectedMunicipality != string.Empty && SelectedSheet != string.Empty)
                    pfCursor = tafDatabase.GetPF(SelectedMunicipality, SelectedSheet);
                else
                    pfCursor = tafDatabase.GetPF();
            }
            else if ((int)searchType == ResourceIds.GetInt(231211))
            {
                // Name text at or below the configured length also falls back to all points.
                if (ParcelText.Length > ResourceIds.GetInt(231215))
                    pfCursor = tafDatabase.GetPF(ParcelText);
                else
                    pfCursor = tafDatabase.GetPF();
            }
            else if ((int)searchType == ResourceIds.GetInt(231219))
            {
                // Without a connected receiver and a fix nothing is searched and the previous
                // results stay as they are.
                if (gpsReceiver != null && gpsReceiver.IsConnected && trackState.HasFix)
                {
                    listFragment.ShowProgress(ResourceIds.GetInt(231223) != 0);

                    // Fills pfItems in place from the current reference position, instead of
                    // returning a cursor like the other branches.
                    tafDatabase.GetPF(pfItems, trackState.ReferencePosition, ResourceIds.GetDouble(231227));
                    RefreshCurrentPage();
                }
            }
            else
            {
                // Any other type stops GPS polling, loads all points and redraws.
                StopGpsPolling();
                pfCursor = tafDatabase.GetPF();
                RefreshCurrentPage();
            }
        }

        /// <summary>
        /// Reads the cursor's current row, so the caller must have positioned it; a closed cursor
        /// yields null, which dispPFData ignores.
        /// </summary>
        internal TPFData ReadTpfFromCursor(ICursor cursor)
        {
            if (cursor.IsClosed)
                return null;

            TPFData tpf = new TPFData();
            tpf.ID = cursor.GetInt(cursor.GetColumnIndex(StringTable.GetString2(25655)));
            tpf.Nome = cursor.GetString(cursor.GetColumnIndex(StringTable.GetString2(552)));
            tpf.Desc = cursor.GetString(cursor.GetColumnIndex(StringTable.GetString2(49907)));
            tpf.DescAlt = cursor.GetString(cursor.GetColumnIndex(StringTable.GetString2(49936)));
            tpf.Position.Y = cursor.GetDouble(cursor.GetColumnIndex(StringTable.GetString2(49963)));
            tpf.Position.X = cursor.GetDouble(cursor.GetColumnIndex(StringTable.GetString2(49972)));
            tpf.Position.Z.Value = cursor.GetDouble(cursor.GetColumnIndex(StringTable.GetString2(49979)));
            tpf.Position.Z.IsValue = ResourceIds.GetInt(231235) != 0;
            tpf.Part = cursor.GetString(cursor.GetColumnIndex(StringTable.GetString2(49986)));
            tpf.Att = cursor.GetInt(cursor.GetColumnIndex(StringTable.GetString2(50007)));
            tpf.AttAlt = cursor.GetInt(cursor.GetColumnIndex(StringTable.GetString2(50044)));
            tpf.GPSPosition.Latitude = cursor.GetDouble(cursor.GetColumnIndex(StringTable.GetString2(14566)));
            tpf.GPSPosition.Longitude = cursor.GetDouble(cursor.GetColumnIndex(StringTable.GetString2(50079)));
            // Height is copied from the same column as Z only while the default province entry is
            // selected.
            if (provincePanel.ComboComponent.SelectedItemPosition == 0)
                tpf.GPSPosition.Height = cursor.GetDouble(cursor.GetColumnIndex(StringTable.GetString2(49979)));
            // The flag comes from two equality tests: when Latitude equals a configured value a
            // configured integer decides it; otherwise it is set when the Longitude test's 0/1
            // result equals another configured integer.
            tpf.bGPSPosition = (tpf.GPSPosition.Latitude == ResourceIds.GetDouble(231239)
                ? ResourceIds.GetInt(231259)
                : ((tpf.GPSPosition.Longitude == ResourceIds.GetDouble(231247) ? 1 : 0) == ResourceIds.GetInt(231255) ? 1 : 0)) != 0;
            return tpf;
        }

        /// <summary>
        /// Province code looked up by CatastoUtils from the text shown in the province spinner.
        /// </summary>
        internal string SelectedProvinceCode
        {
            get { return CatastoUtils.GetSiglaProvincia(this,((TextView)provincePanel.ComboComponent).Text); }
        }
        internal string SelectedProvinceName
        {
            get { return ((TextView)provincePanel.ComboComponent).Text; }
        }
        /// <summary>
        /// Any failure, such as position -1 or a position past the end of arIDsComuni, returns an
        /// empty string, which RunSearch treats as no filter.
        /// </summary>
        internal string SelectedMunicipality
        {
            get
            {
                try
                {
                    return (string)arIDsComuni[panelTP.ComboComponent.SelectedItemPosition];
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Same fallback as SelectedMunicipality, applied to sheetNames, which stays null until a
        /// municipality has been chosen.
        /// </summary>
        internal string SelectedSheet
        {
            get
            {
                try
                {
                    return (string)sheetNames[panelTAF.ComboComponent.SelectedItemPosition];
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        internal string ParcelText { get { return ((TextView)panelPF.EditComponent).Text; } }


        /// <summary>
        /// Both entry points end in dispPFData: list rows backed by pfCursor use this one, GPS
        /// results in pfItems the other.
        /// </summary>
        internal void OpenDetailFromCursor(ICursor Cu)
        {
            TPFData tpf = ReadTpfFromCursor(Cu);
            dispPFData(tpf);
        }

        internal void OpenDetailFromItem(TPFData tpf)
        {
            dispPFData(tpf);
        }


        /// <summary>
        /// A null point does nothing; otherwise the detail activity gets the point plus a province
        /// name and code.
        /// </summary>
        void dispPFData(TPFData tpf)
        {
            if (tpf != null)
            {
                Intent intent = new Intent(this, typeof(PFDetail));
                Intent i_PFDetail = intent.PutExtra(StringTable.GetString2(50086), tpf); // Pachetto dati sempre

                // With the default entry selected the points can belong to any province, so the
                // province is derived from the municipality code embedded in the point's name.
                if (provincePanel.ComboComponent.SelectedItemPosition == 0)
                {
                    string idProv = dbProvince.GetProvinciaFromCodComune(CatastoUtils.ExtractCodComune(tpf.Nome));
                    Intent i_PFDetail_provName = intent.PutExtra(StringTable.GetString2(50101),
                        CatastoUtils.GetProvincia(this, idProv));
                    intent.PutExtra(StringTable.GetString2(50122), idProv);
                }
                else
                {
                    intent.PutExtra(StringTable.GetString2(50101), SelectedProvinceName);
                    intent.PutExtra(StringTable.GetString2(50122), SelectedProvinceCode);
                }

                // The GPS extra is true only when the province spinner sits at the configured
                // position.
                Intent i_PFDetail_GPS = intent.PutExtra(StringTable.GetString2(50149),
                    provincePanel.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(231263));

                this.StartActivity(intent);
            }
        }

        /// <summary>
        /// Returns the current instrument profile only when its type matches one of two configured
        /// values; otherwise, or when no current index is returned, the result is null.
        /// </summary>
        MIRITIA.Instruments.InstrumentProfile loadGPSProfile()
        {
            MIRITIA.Instruments.InstrumentProfile gpsProfile = null;

            XPAD.Instruments.InstrumentsProfiles insProfiles = new XPAD.Instruments.InstrumentsProfiles();
            List<MIRITIA.Instruments.InstrumentProfile> arProfiles = new List<MIRITIA.Instruments.InstrumentProfile>();

            int curIndProfile = insProfiles.LoadProfilesList(arProfiles);
            if (curIndProfile >= ResourceIds.GetInt(231267))
            {
                if ((int)arProfiles[curIndProfile].IntrumentType == ResourceIds.GetInt(231271) ||
                    (int)arProfiles[curIndProfile].IntrumentType == ResourceIds.GetInt(231275))
                {
                    gpsProfile = (InstrumentProfileGPS)arProfiles[curIndProfile];
                }
            }

            return gpsProfile;
        }


        /// <summary>
        /// ReleaseGps runs first so a receiver owned from an earlier call is disconnected before
        /// trackState is replaced.
        /// </summary>
        internal void StartGps()
        {
            ReleaseGps();
            trackState = new GpsTrackState();
            trackState.Reset();

            // The main activity's receiver is reused when it exists; only when it is null does
            // this activity build and connect its own NMEA receiver.
            gpsReceiver = MainActivity.AppActivity.Gps;

            if (gpsReceiver == null)
            {
                AppGPS_Mine = ResourceIds.GetInt(231279) != 0;
                MIRITIA.Instruments.InstrumentProfile gpsProfile = new InstrumentProfileGPS(ResourceIds.GetInt(231283) != 0);
                gpsProfile.ComSettings.PortType = (MIRITIA.Communication.PortType)ResourceIds.GetInt(231287);

                gpsReceiver = new GPS_Nmea(this, (InstrumentProfileGPS)gpsProfile, null, ResourceIds.GetInt(231291) != 0);
                gpsReceiver.GPSData.OnCalculateNEZ += new OnCalculateNEZEventHandler(MainActivity.AppActivity.gpsOnCalculateNEZ);

                gpsReceiver.ConnectDevice(ResourceIds.GetInt(231295) != 0);

            }

            // prealloca il timer lettura gps
            if (tmTrack == null)
            {
                tmTrack = new Timer();
                // Interval is the profile's UpdateFrequency divided by a configured value; the
                // timer is built once, so later calls keep the first interval even if the receiver
                // changes.
                tmTrack.Interval = (double)(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / ResourceIds.GetInt(231299));
                tmTrack.Elapsed += new ElapsedEventHandler(tmTrack_Tick);
            }

            StartGpsPolling();
        }

        /// <summary>
        /// A borrowed receiver is left untouched; an owned one is unhooked, disconnected, disposed
        /// and forgotten, and ownership is cleared.
        /// </summary>
        internal void ReleaseGps()
        {
            if (AppGPS_Mine)
            {
                if (gpsReceiver != null)
                {
                    gpsReceiver.GPSData.OnCalculateNEZ -= new OnCalculateNEZEventHandler(MainActivity.AppActivity.gpsOnCalculateNEZ);
                    gpsReceiver.DisconnectDevice(ResourceIds.GetInt(231303) != 0);
                    gpsReceiver.DisposeDevice(ResourceIds.GetInt(231307) != 0);
                    gpsReceiver = null;
                    AppGPS_Mine = false;
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread; ReferenceOffset is written on every successful read, but the
        /// reference position and azimuth move only after enough motion or turning.
        /// </summary>
        void tmTrack_Tick(object gSender, ElapsedEventArgs e)
        {
            bool doUpdate;
            MIRITIA.Core.GPSPosition curGPSdata;
            bool bloccata;
            bool abilitaAzimut;

            doUpdate = ResourceIds.GetInt(231311) != 0;

            if (gpsReceiver.GPSData.GetPosition(out curGPSdata, out bloccata, out trackState.ReferenceOffset))
            {
                double dLat = trackState.ReferencePosition.Latitude - curGPSdata.Latitude;
                double dLon = trackState.ReferencePosition.Longitude - curGPSdata.Longitude;
                // Turning is measured in degrees between the last accepted heading and the current
                // sensor azimuth, against a configured threshold.
                abilitaAzimut = (Math.Abs(Maths.RadiansToDegrees(trackState.ReferenceAzimuth)
                    - Maths.RadiansToDegrees(sensorUtils.Azimuth)) > ResourceIds.GetDouble(231315));

                // A per-axis check on the latitude and longitude differences rejects small moves
                // cheaply before the distance is computed.
                if (Math.Abs(dLat) >= ResourceIds.GetDouble(231323) || Math.Abs(dLon) >= ResourceIds.GetDouble(231331) || abilitaAzimut)
                {
                    // The longitude difference is scaled by the cosine of the summed latitudes
                    // divided by a configured value, then the planar length is multiplied by a
                    // configured factor.
                    dLon *= Math.Cos((trackState.ReferencePosition.Latitude + curGPSdata.Latitude) / ResourceIds.GetDouble(231339));
                    double dDist = Math.Sqrt(dLon * dLon + dLat * dLat) * ResourceIds.GetDouble(231347);
                    if (Math.Abs(dDist) >= ResourceIds.GetDouble(231355) || abilitaAzimut)
                    {
                        doUpdate = ResourceIds.GetInt(231363) != 0;
                        trackState.HasFix = ResourceIds.GetInt(231367) != 0;
                        // Accepting a fix moves the reference here, so later distances are
                        // measured from the last accepted fix, not from the previous tick.
                        trackState.ReferencePosition = curGPSdata;
                        trackState.ReferenceAzimuth = sensorUtils.Azimuth;
                    }
                }
            }
            else
            {
                trackState.HasFix = ResourceIds.GetInt(231371) != 0;
                doUpdate = ResourceIds.GetInt(231375) != 0;
            }

            if (doUpdate)
            {
                // Views can only be touched on the UI thread, hence the marshal.
                RunOnUiThread(() => updateGpsView());
            }
        }

        /// <summary>
        /// A missing or disconnected receiver makes this a no-op; tmTrack starts only if StartGps
        /// has created it and it is not already running.
        /// </summary>
        internal void StartGpsPolling()
        {
            if (gpsReceiver != null)
            {
                if (gpsReceiver.IsConnected)
                {
                    gpsReceiver.StartPolling((GPSPollingRequest)ResourceIds.GetInt(231379));
                    if (tmTrack != null && tmTrack.Enabled != true)
                        tmTrack.Start();
                }
            }
        }

        /// <summary>
        /// per disabilitare gps. Non toglie la presenza GPS in ingresso.
        /// </summary>
        internal void StopGpsPolling()
        {
            // The map's locate-me mode and GPS marker are switched off before the timer and
            // polling stop; the receiver stays connected.
            if (mapFragment != null)
            {
                mapFragment.LocateMeEnabled = ResourceIds.GetInt(231383) != 0;
                mapFragment.HideGPSPosition();
            }

            if (tmTrack != null)
                tmTrack.Stop();

            if (gpsReceiver != null)
                gpsReceiver.StopPolling();
        }

        /// <summary>
        /// The first sensor of each type is kept; when a type has none the field stays null.
        /// </summary>
        void initSensors()
        {
            // controllo presenza connessione sensore angolo azimutale
            sensorUtils = new SensorUtils(this);
            sensorManager = (SensorManager)GetSystemService(StringTable.GetString2(953));
            sensorList = sensorManager.GetSensorList((SensorType)ResourceIds.GetInt(231387));
            if (sensorList.Count > ResourceIds.GetInt(231391))
                accelerometer = sensorList[ResourceIds.GetInt(231395)];
            sensorList = sensorManager.GetSensorList((SensorType)ResourceIds.GetInt(231399));
            if (sensorList.Count > ResourceIds.GetInt(231403))
                magnetometer = sensorList[ResourceIds.GetInt(231407)];
        }

        /// <summary>
        /// Sensor type minus a configured base selects the slot; each reading is copied into a
        /// separate array before it goes to sensorUtils.
        /// </summary>
        public virtual void OnSensorChanged(SensorEvent evt)
        {
            SensorType sensorType = evt.Sensor.Type;
            switch ((int)sensorType - ResourceIds.GetInt(231411))
            {
                case 0:
                    sensorUtils.Accelerometer = (float[])evt.Values.ToArray().Clone();
                    break;
                case 1:
                    sensorUtils.Geomagnetic = (float[])evt.Values.ToArray().Clone();
                    break;
            }
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
            
        }

        /// <summary>
        /// The back-scan timer stops first; each mode sets searchType, shows or hides the input
        /// panels, moves focus and, except by sheet, runs a search at once.
        /// </summary>
        void SelectSearchMode(int mode)
        {
            int pos = ((TabPageIndicator)Indicator).CurrentPage;
            tmBackScan.Stop();

            switch (mode)
            {
                case SearchByName:
                    gpsSearchActive = ResourceIds.GetInt(231415) != 0;
                    StopGpsPolling();
                    searchType = (TypeSearchPF)ResourceIds.GetInt(231419);
                    pnlMain.Visibility = (ViewStates)ResourceIds.GetInt(231423);
                    provincePanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(231427);
                    panelTP.Visibility = (ViewStates)ResourceIds.GetInt(231431);
                    panelTAF.Visibility = (ViewStates)ResourceIds.GetInt(231435);
                    panelPF.Visibility = (ViewStates)ResourceIds.GetInt(231439);
                    panelPF.EditComponent.RequestFocus();
                    RunSearch();
                    break;
                case SearchBySheet:
                    gpsSearchActive = ResourceIds.GetInt(231443) != 0;
                    StopGpsPolling();
                    searchType = (TypeSearchPF)ResourceIds.GetInt(231447);
                    pnlMain.Visibility = (ViewStates)ResourceIds.GetInt(231451);
                    provincePanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(231455);
                    panelPF.Visibility = (ViewStates)ResourceIds.GetInt(231459);
                    panelTP.Visibility = (ViewStates)ResourceIds.GetInt(231463);
                    panelTAF.Visibility = (ViewStates)ResourceIds.GetInt(231467);
                    panelTP.ComboComponent.RequestFocus();
                    // The sheet search only runs once both the municipality and the sheet spinners
                    // show text.
                    if (((TextView)panelTP.ComboComponent).Text.Length > ResourceIds.GetInt(231471))
                    {
                        if (((TextView)panelTAF.ComboComponent).Text.Length > ResourceIds.GetInt(231475))
                        {
                            RunSearch();
                            RefreshCurrentPage();
                        }
                    }
                    break;
                case SearchAll:
                    gpsSearchActive = ResourceIds.GetInt(231479) != 0;
                    StopGpsPolling();
                    searchType = (TypeSearchPF)ResourceIds.GetInt(231483);
                    provincePanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(231487);
                    pnlMain.Visibility = (ViewStates)ResourceIds.GetInt(231491);
                    RunSearch();
                    break;
                case SearchByGps:
                    // Compares the current flag with a configured value, so repeated selections of
                    // this mode can toggle GPS search on and off.
                    gpsSearchActive = (gpsSearchActive ? 1 : 0) == ResourceIds.GetInt(231495);
                    if (gpsSearchActive)
                    {
                        MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(50172), (ToastLength)ResourceIds.GetInt(231499)).Show();
                        BottomBar.SetButtonBackgroundDrawable(ResourceIds.GetInt(231503),
                            Resources.GetDrawable(ResourceIds.GetInt(231507)));
                        listFragment.ShowProgress(ResourceIds.GetInt(231511) != 0);
                        // Turning GPS search on starts the receiver, then the back-scan timer,
                        // which reruns RunSearch periodically.
                        StartGps();
                        tmBackScan.Start();
                        searchType = (TypeSearchPF)ResourceIds.GetInt(231515);
                    }
                    else
                    {
                        BottomBar.SetButtonBackgroundResource(ResourceIds.GetInt(231519), ResourceIds.GetInt(231523));
                        StopGpsPolling();
                        searchType = (TypeSearchPF)ResourceIds.GetInt(231527);
                    }

                    provincePanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(231531);
                    pnlMain.Visibility = (ViewStates)ResourceIds.GetInt(231535);
                    RunSearch();
                    break;
            }

            // The button background is chosen from the final flag, so every mode leaves the bar
            // consistent.
            if (gpsSearchActive)
                BottomBar.SetButtonBackgroundDrawable(ResourceIds.GetInt(231539), Resources.GetDrawable(ResourceIds.GetInt(231543)));
            else
                BottomBar.SetButtonBackgroundResource(ResourceIds.GetInt(231547), ResourceIds.GetInt(231551));
        }

        /// <summary>
        /// Timer thread; backScan touches views, so it runs on the UI thread.
        /// </summary>
        void tmBackScan_Tick(object gSender, ElapsedEventArgs e)
        {
            RunOnUiThread(() => backScan());
        }

        /// <summary>
        /// Position 0 uses the default entry's string as province code; municipality lists and a
        /// new DBTaf are loaded for it.
        /// </summary>
        void _ProvComboItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string zSiglaProv = string.Empty;

            if (e.Position == 0)
            {
                zSiglaProv = StringTable.GetString2(49876);
            }
            else
            {
                zSiglaProv = CatastoUtils.GetSiglaProvincia(this, ((TextView)provincePanel.ComboComponent).Text);
            }

            CatastoUtils.LoadComuni(this, zSiglaProv, arIDsComuni, arIDsFogli, arComuni);

            // The previous database is closed before the reference is replaced.
            if (tafDatabase != null)
                tafDatabase.Close();
            
            tafDatabase = new DBTaf(this, WorkData_ExternalSD, dataFolder, zSiglaProv);

            if (mapFragment != null)
                mapFragment.ResetMapViewSettings();

            // Refilling the municipality spinner and clearing the three inputs drops any filter
            // from the old province.
            panelTP.ComboComponent.SetSpinner(StringTable.GetString2(17933) + ((TextView)provincePanel.ComboComponent).Text,
                arComuni, ResourceIds.GetInt(231555));

            ((TextView)panelTP.ComboComponent).Text = string.Empty;
            ((TextView)panelTAF.ComboComponent).Text = string.Empty;
            ((TextView)panelPF.EditComponent).Text = string.Empty;
            resumed = ResourceIds.GetInt(231559) != 0;

        }

        /// <summary>
        /// Only for the matching search type: loads the sheets of the selected municipality into
        /// the sheet spinner.
        /// </summary>
        void _TPComboItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)searchType == ResourceIds.GetInt(231563))
            {
                string zCodComune = (string)arIDsComuni[panelTP.ComboComponent.SelectedItemPosition];

                sheetNames = tafDatabase.GetFogli(zCodComune);

                panelTAF.ComboComponent.SetSpinner(panelTAF.Caption, sheetNames, ResourceIds.GetInt(231567));
                resumed = ResourceIds.GetInt(231571) != 0;

            }
        }

        /// <summary>
        /// Runs the search on every sheet change; the redraw is skipped when searchType is zero.
        /// </summary>
        void _TAFComboItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            RunSearch();
            if (searchType != 0)
            {
                RefreshCurrentPage();
            }
        }

        /// <summary>
        /// For the matching type, a search with results opens the detail of the first row directly.
        /// </summary>
        void _PFEditChanged(object gSender, Android.Text.AfterTextChangedEventArgs e)
        {
            RunSearch();
            if ((int)searchType == ResourceIds.GetInt(231575))
            {
                RefreshCurrentPage();
                if (pfCursor.Count > ResourceIds.GetInt(231579))
                {
                    if (pfCursor.MoveToFirst())
                        OpenDetailFromCursor(pfCursor);
                }
            }
        }

        /// <summary>
        /// Runs openProvinceDatabase behind a waiting dialog and opens this activity only when it
        /// reports success.
        /// </summary>
        public static void StartFiduciali()
        {
            new WaitingDialogTask(MainActivity.AppActivity, StringTable.GetString2(50231), StringTable.GetString2(37112),
                new WaitingDialogTaskMainProc(openProvinceDatabase),
                new ProgressDialogTaskCompleteProc(onProvinceDatabaseOpened))
                .Execute(new Java.Lang.String[ResourceIds.GetInt(231583)]);
        }

        /// <summary>
        /// Touching ReadableDatabase makes the database open inside the task; any exception becomes
        /// the returned flag.
        /// </summary>
        static bool openProvinceDatabase(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
        {
            try
            {
                DBProvince db = new DBProvince(MainActivity.AppActivity);
                var database = db.ReadableDatabase;
                return ResourceIds.GetInt(231587) != 0;
            }
            catch
            {
                return ResourceIds.GetInt(231591) != 0;
            }
        }

        static void onProvinceDatabaseOpened(bool opened)
        {
            if (opened)
            {
                Intent intent = new Intent(MainActivity.AppActivity, typeof(FiducialiActivity));
                MainActivity.AppActivity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Opens the province picker; its result comes back to OnActivityResult, which reloads the
        /// province list.
        /// </summary>
        void selectProvince(bool startMode)
        {
            Intent intentProvince = new Intent(this, typeof(ProvinceActivity));
            if (startMode)
                intentProvince.PutExtra(StringTable.GetString2(696), (short)ResourceIds.GetInt(231595));
            intentProvince.PutExtra(StringTable.GetString2(50268), (short)ResourceIds.GetInt(231599)); 
            StartActivityForResult(intentProvince, ResourceIds.GetInt(231603));
        }

        /// <summary>
        /// Called on the UI thread after a GPS update: the list only refreshes its adapter, the map
        /// redraws the GPS position.
        /// </summary>
        void updateGpsView()
        {
            int pos = ((TabPageIndicator)Indicator).CurrentPage;
            if (pos == ListTabIndex)
            {
                listFragment.NotifyAdapterChanged();
            }
            else if (pos == ResourceIds.GetInt(231607))
            {
                mapFragment.ShowGPSPosition(ResourceIds.GetInt(231611) != 0);
            }
        }

        /// <summary>
        /// Remembers the first visible row, reruns the search and scrolls back, so periodic rescans
        /// keep the user's place.
        /// </summary>
        void backScan()
        {
            int pos = listFragment.listView.FirstVisiblePosition;
            RunSearch();
            MIRITIA.Components.UI.Utils.EnsureVisible(listFragment.listView, pos);
        }

        /// <summary>
        /// State shared between tmTrack_Tick, RunSearch and the fragments; a new instance starts
        /// already reset.
        /// </summary>
        internal class GpsTrackState
        {
            public MIRITIA.Core.GPSPosition ReferencePosition;
            public MIRITIA.Core.XYZPoint ReferenceOffset;
            public float ReferenceAzimuth;
            public bool HasFix;

            // The list and the map read the same state under these names.
            public MIRITIA.Core.GPSPosition Position { get { return ReferencePosition; } }
            public float Azimuth { get { return ReferenceAzimuth; } }
            public float Heading { get { return ReferenceAzimuth; } }
            public bool HasValidPosition { get { return HasFix; } }

            public GpsTrackState()
            {
                Reset();
            }

            public void Reset()
            {
                ReferencePosition = new MIRITIA.Core.GPSPosition(ResourceIds.GetDouble(231631), ResourceIds.GetDouble(231639),
                    ResourceIds.GetDouble(231647));
                ReferenceAzimuth = ResourceIds.GetSingle(231655);
                HasFix = ResourceIds.GetInt(231659) != 0;
            }

            /// <summary>
            /// Distance and direction from ReferenceOffset to (x, y); the direction is turned by
            /// the document's rotation, converted to degrees and made relative to the stored
            /// heading. It is not wrapped, so a target at 10 degrees with heading 350 gives -340.
            /// </summary>
            public void ComputeOffset(double x, double y, out double distance, out double azimuth)
            {
                double versorX, versorY, partX, partY, length;
                Maths.Versore(ReferenceOffset.X, ReferenceOffset.Y, x, y,
                    out versorX, out versorY, out partX, out partY, out length);
                double refAzimuth = Maths.RadiansToDegrees(ReferenceAzimuth);
                double az = Maths.Versore2Azimut(versorX, versorY);
                az = Maths.RadiansToDegrees(az - MainActivity.AppActivity.Document.DocumentRefresher.RotationAngle);
                az -= refAzimuth;
                distance = length;
                azimuth = az;
            }
        }

        /// <summary>
        /// Keeps the fragments in the owner's fields, so the pager and the activity always share
        /// the same instances.
        /// </summary>
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            private FiducialiActivity owner;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, FiducialiActivity activity) : base(fm)
            {
                owner = activity;
            }

            /// <summary>
            /// Positions 0 and 1 reuse or lazily create the list and map fragments; any other
            /// position gets an empty fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case 0:
                        if (owner.listFragment == null)
                            owner.listFragment = new FiduciliListFragment(owner);
                        fragment = owner.listFragment;
                        break;
                    case 1:
                        if (owner.mapFragment == null)
                            owner.mapFragment = new FiduciliMapFragment(owner);
                        fragment = owner.mapFragment;
                        break;
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            public override int Count
            {
                get { return owner.Pages.Length; }
            }

            /// <summary>
            /// The modulo keeps any position inside Pages; titles are upper-cased.
            /// </summary>
            public string GetTitle(int position)
            {
                return owner.Pages[position % owner.Pages.Length].ToUpper();
            }

            /// <summary>
            /// Every tab gets the same configured visibility.
            /// </summary>
            public bool IsVisible(int position)
            {
                return ResourceIds.GetInt(231663) != 0;
            }
        }
    }
}
