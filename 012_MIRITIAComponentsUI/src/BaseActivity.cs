/*
 * Base screen for the app's activities. It keeps the display on, writes crashes to the log file,
 * and fills an optional app bar with a clock, a device battery icon, a weather icon and a
 * Bluetooth signal icon, chosen by the AppBarOptions flags given to the constructor. OnResume adds
 * the bar buttons once per instance, starts polling and registers a minute-tick receiver whose
 * UpdateNotification refreshes the clock and counts ticks to poll battery and weather. OnPause
 * removes these registrations and OnDestroy disposes the bars, timer and receivers. Subclasses
 * register callbacks for the selection screens they start, and OnActivityResult hands each result
 * to the callback matching its request code. Several settings and caches are static, so every
 * screen in the process shares them.
 */
using System;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Android.Util;
using Android.Widget;

using MIRITIA.Core;
using TalnoNo;


namespace MIRITIA.Components.UI {
    /// <summary>
    /// Also serves as the Java default uncaught exception handler, installed from OnCreate. Since
    /// that handler is process-wide, the most recently created screen is the one that logs Java
    /// crashes.
    /// </summary>
    public abstract class BaseActivity : FragmentActivity, Java.Lang.Thread.IUncaughtExceptionHandler {
        /// <summary>
        /// Request codes for the selection screens. OnActivityResult matches a result's code
        /// against these to pick the callback set by the matching Set...CompleteProc method.
        /// </summary>
        public const short RC_TABLE_SELECTPOINT = 1000;
        public const short RC_TABLE_SELECTLAYER = 1001;
        public const short RC_TABLE_SELECTSURVCODE = 1002;
        public const short RC_TABLE_SELECTFEATURE = 1003;
        public const short RC_TABLE_SELECTTYPELINE = 1004;
        public const short RC_HANTENNAGPS = 1100;
        /// <summary>First request code of a screen's own codes, above those of the base.</summary>
        public const short REQUEST_USER_START = 2000;
        /// <summary>The padding above and below a row of a screen's menu (the coordinate systems menu).</summary>
        public const int ItemPaddingSize = 10;

        /// <summary>
        /// Identifiers passed to AppBar.AddNotifyButton and SetNotyfyVisibility to address each
        /// notification button in the bar.
        /// </summary>
        private const int NOTIFY_WEATHER = 0;
        private const int NOTIFY_BATTERY = 1;
        private const int NOTIFY_UPDATE  = 2;
        private const int NOTIFY_BTRSSI  = 3;

        private TextView m_lblTime = null;
        private ImageButton m_imgDevBattery = null;
        /// <summary>
        /// Static, so it stays true only until the first weather fetch in the process. Later
        /// resumes draw the cached weather instead of fetching again.
        /// </summary>
        public  static bool FirstWeatherPolling = true;
        private ImageButton m_imgWeather = null;
        internal ImageButton m_imgBTRSSI = null;
        /// <summary>
        /// Last battery percentage, shared by all screens. -1 means not read yet, which makes
        /// OnResume poll instead of just redrawing the icon.
        /// </summary>
        private static double m_dDeviceBatteryLevel = -1;

        private AppBarOptions m_appBarOptions;

        private bool m_bExceptionEventAssigned = false;
        private static Intent batteryStatus;
        /// <summary>
        /// Minute-tick counters. The battery is read when the first wraps to 0, every 10 ticks, and
        /// the weather when the second wraps to 0, every 60 ticks.
        /// </summary>
        private int m_iBatteryRequest = 0;
        private int m_iWeatherRequest = 0;
        /// <summary>
        /// Process-wide switches. Turning MeteoInfo off hides the weather button at the next poll.
        /// BluetoothInfo has to be true when a screen resumes for its signal button and timer to be
        /// created.
        /// </summary>
        public static bool MeteoInfo = true;
        public static bool BluetoothInfo = false;
        public string BluetoothDeviceName = "";

        /// <summary>
        /// Started in OnResume; every 10 seconds it restarts Bluetooth discovery while the screen
        /// is shown.
        /// </summary>
        private System.Timers.Timer m_tmUpdateBTRSSI = null;


        /// <summary>
        /// Receives the system time tick, sent once a minute, and drives UpdateNotification, which
        /// also paces the battery and weather polls.
        /// </summary>
        private class NotifyBroadcast : BroadcastReceiver {
            private BaseActivity m_activity;

            public NotifyBroadcast(BaseActivity activity) {
                m_activity = activity;
            }
            public override void OnReceive(Context context, Intent intent) {
                if (intent.Action.CompareTo(Intent.ActionTimeTick) == 0) {
                    Log.Debug("BaseActivity", "NotifyBroadcast - OnReceive");
                    m_activity.UpdateNotification();
                }
            }
        }

        /// <summary>
        /// Static, so the logo callback set by any screen replaces the one of every other screen.
        /// </summary>
        private static LogoClickProc m_LogoClickProc = null;
        private BroadcastReceiver m_NotifyReceiver = null;
        private BluetoothInfoReceiver m_BTReceiver = null;

        protected EventHandler<EventArgs> initializedEventHandler;

        /// <summary>
        /// Callbacks for the results of the selection screens, one per request code. A null entry
        /// leaves that code's result unhandled here.
        /// </summary>
        private SelectCompleteProc m_SelectTopoPointCompleteProc = null;
        private SelectCompleteProc m_SelectLayerCompleteProc = null;
        private SelectCompleteProc m_SelectSurveyCodeCompleteProc = null;
        private SelectCompleteProc m_SelectFeatureCompleteProc = null;
        private SelectCompleteProc m_SelectTypeLineCompleteProc = null;
        private SelectCompleteProc m_SelectHAntennaGPSCompleteProc = null;

        /// <summary>
        /// Called when the battery button is clicked. Static, so one handler serves all screens.
        /// </summary>
        public static BatteryDeviceInfoProc OnBatteryDeviceInfo = null;

        /// <summary>
        /// Set on resume and cleared on pause, so it is null while no screen of this kind is in the
        /// foreground.
        /// </summary>
        public static Activity CurrentActivity = null;

        /// <summary>
        /// When true, SetContentView turns off split touch dispatch in the whole view tree it has
        /// just inflated.
        /// </summary>
        public static bool DeactivateMultiTouch = true;


        /// <summary>
        /// Without options the screen shows no app bar items. OnResume also falls back to None when
        /// the layout has no app bar.
        /// </summary>
        protected BaseActivity() {
            m_appBarOptions =  AppBarOptions.None;
        }
        protected BaseActivity(AppBarOptions appBarOptions) {
            m_appBarOptions = appBarOptions;
        }

        /// <summary>
        /// Each bar property looks the view up by id on every call and yields null when the current
        /// layout lacks it, which is why every use below checks for null.
        /// </summary>
        public ActionBar ActionBar  {
            get {
                return FindViewById<ActionBar> (Resource.Id.actionbar); 
            }
        }
        public AppBar AppBar {
            get {
                return FindViewById<AppBar> (Resource.Id.appbar);
            }
        }
        public TitleBar TitleBar {
            get {
                return FindViewById<TitleBar> (Resource.Id.titlebar);
            }
        }
        public BottomBar BottomBar {
            get {
                return FindViewById<BottomBar> (Resource.Id.bottombar);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // Set no sleep
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // Replaces the Java default handler for the whole process, then hooks the .NET and
            // Android runtime unhandled-exception events, so a crash on either side ends up in the
            // log file.
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = this;
            EnabledExceptionEventHandler();
        }

        public override Android.Views.View OnCreateView(string name, Android.Content.Context context, Android.Util.IAttributeSet attrs) {
            return base.OnCreateView(name, context, attrs);
        }

        public override void SetContentView(int layoutResID) {
            base.SetContentView(layoutResID);

            // Si fa DisableMultiTouch qui per velocizzare caricamento della pagina (view già caricata)
            if (DeactivateMultiTouch) DisableMultiTouch();
        }

        /// <summary>
        /// Walks the tree from the given view, or from the window's decor view when none is passed,
        /// and turns off motion event splitting. A second finger then cannot send touches to a
        /// different child at the same time.
        /// </summary>
        public void DisableMultiTouch(View root = null) {
            if (root == null) {
                root = Window.DecorView.RootView; // Root View
            }

            if (root!=null) {
                // A FrameLayout is only passed through: its own splitting setting is left as it
                // is, and only its first child is followed, so any other children of a FrameLayout
                // are not visited.
                if (root is FrameLayout) {
                    if (((FrameLayout)root).ChildCount > 0)
                        // first child is the actual root view in android
                        DisableMultiTouch(((FrameLayout)root).GetChildAt(0));

                } else if (root is ViewGroup) {
                    ((ViewGroup)root).MotionEventSplittingEnabled = false;

                    // Only child ViewGroups are followed, since plain views have no children to
                    // split touches among.
                    for (int x = 0; x < ((ViewGroup)root).ChildCount; x++) {
                        if (((ViewGroup)root).GetChildAt(x) is ViewGroup) {
                            DisableMultiTouch(((ViewGroup)root).GetChildAt(x) as ViewGroup);
                        }
                    }
                }
            }
        }

        protected override void OnResume() {
            base.OnResume();

            // Re-adds the exception hooks removed in OnPause. The flag inside keeps them from
            // being added twice.
            EnabledExceptionEventHandler();

            CurrentActivity = this;

            // Without an app bar every option is cleared, so the flag checks below never touch a
            // null AppBar.
            if (AppBar == null)
                m_appBarOptions = AppBarOptions.None;

            // Subscribed on each resume and removed on each pause, so the handler stays attached
            // only once.
            if (AppBar != null)
                AppBar.OnLogoItemClick += AppBarLogoClick;

            if ((m_appBarOptions & AppBarOptions.Time) == AppBarOptions.Time) {
                // Bar buttons are created once per screen instance. The null checks keep later
                // resumes from adding them again.
                if (m_lblTime==null) {
                    m_lblTime = AppBar.TimeView;
                    m_lblTime.Visibility = ViewStates.Visible;
                }
            }

            if ((m_appBarOptions & AppBarOptions.DeviceBattery) == AppBarOptions.DeviceBattery) {
                if (m_imgDevBattery == null) {
                    // Starts with the full-battery icon; UpdateBatteryIcon later draws the real
                    // level.
                    m_imgDevBattery = AppBar.AddNotifyButton(Resource.Drawable.ic_battDev100, NOTIFY_BATTERY, ToolBar.SeparatorType.After | ToolBar.SeparatorType.Before);
                    m_imgDevBattery.Click += DevBatteryClick;
                }
            }

            if (BluetoothInfo && ((m_appBarOptions & AppBarOptions.BluetoothRSSI) == AppBarOptions.BluetoothRSSI)) {
                if (m_imgBTRSSI == null) {
                    m_imgBTRSSI = AppBar.AddNotifyButton(Resource.Drawable.ic_BTRssi0, NOTIFY_BTRSSI, ToolBar.SeparatorType.Before);

                    // The timer is created together with the button but only started further down,
                    // after the Bluetooth receiver is registered.
                    m_tmUpdateBTRSSI = new System.Timers.Timer();
                    m_tmUpdateBTRSSI.Interval = 10000;
                    m_tmUpdateBTRSSI.Elapsed += m_tmUpdateBTRSSI_Elapsed;
                }
            }

            if (m_appBarOptions != AppBarOptions.None) {
                // Forzate per far eseguire subito il primo giro
                m_iBatteryRequest = -1;
                m_iWeatherRequest = 0;

                if (m_lblTime != null)
                    m_lblTime.Text = Common.TimeToStringShort(System.DateTime.Now);
                // Fetches weather only on the first resume in the process; otherwise it shows the
                // cached result.
                WeatherPolling(FirstWeatherPolling);

                // Registrazione del brodcast receiver
                if (m_NotifyReceiver == null) {
                    m_NotifyReceiver = new NotifyBroadcast(this);
                }
                // The level is static, so screens resumed later reuse the last reading until the
                // next polling tick.
                if (m_dDeviceBatteryLevel < 0)
                    OnBatteryPolling();
                else
                    UpdateBatteryIcon();

                RegisterReceiver(m_NotifyReceiver, new IntentFilter(Intent.ActionTimeTick));

                if (BluetoothInfo && ((m_appBarOptions & AppBarOptions.BluetoothRSSI) == AppBarOptions.BluetoothRSSI)) {
                    if (m_BTReceiver == null) {
                        m_BTReceiver = new BluetoothInfoReceiver(this);
                    }

                    // Listens for devices found during discovery and for bond changes. The timer
                    // then restarts discovery every 10 seconds.
                    IntentFilter filter = new IntentFilter();
                    filter.AddAction(BluetoothDevice.ActionFound);
                    filter.AddAction(BluetoothDevice.ActionBondStateChanged);
                    RegisterReceiver(m_BTReceiver, filter);

                    if (m_tmUpdateBTRSSI != null)
                        m_tmUpdateBTRSSI.Start();
                }
            }
        }

        /// <summary>
        /// Runs on a thread pool thread. The timer is stopped while the body runs, so a slow call
        /// cannot overlap the next tick, and is started again afterwards.
        /// </summary>
        private void m_tmUpdateBTRSSI_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            m_tmUpdateBTRSSI.Stop();

            if (BluetoothAdapter.DefaultAdapter.IsDiscovering == false)
                BluetoothAdapter.DefaultAdapter.StartDiscovery();

            m_tmUpdateBTRSSI.Start();
        }

        protected override void OnPause() {
            base.OnPause();
            CurrentActivity = null;
            // Removes the exception hooks, so a paused screen does not log crashes. OnResume or
            // OnActivityResult adds them back.
            DisabledExceptionEventHandler();

            if (((m_appBarOptions & AppBarOptions.Time) == AppBarOptions.Time) && (m_NotifyReceiver != null) && (m_NotifyReceiver != null)) {
                UnregisterReceiver(m_NotifyReceiver);
            }

            // Stops the discovery timer before unregistering, so no new scan is started while the
            // screen is hidden.
            if (((m_appBarOptions & AppBarOptions.BluetoothRSSI) == AppBarOptions.BluetoothRSSI) && (m_BTReceiver != null)) {
                if (m_tmUpdateBTRSSI != null)
                    m_tmUpdateBTRSSI.Stop();

                if (m_BTReceiver != null) {
                    UnregisterReceiver(m_BTReceiver);
                }
            }

            if (AppBar != null)
                AppBar.OnLogoItemClick -= AppBarLogoClick;

            // Cancelling the running weather fetch means its OnPostExecute is not called, so the
            // result does not update a paused screen.
            if (m_WeatherTask != null) {
                m_WeatherTask.Cancel(true);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);

            // A result can arrive before OnResume runs, so the hooks are ensured here as well.
            EnabledExceptionEventHandler();

            // Each code goes to its own callback and then returns. For example, code 1002 with a
            // survey-code callback set calls that callback with resultCode and data. A code with
            // no callback, or any other code, gets only the base handling.
            if ((requestCode == RC_TABLE_SELECTPOINT) && (m_SelectTopoPointCompleteProc != null)) {
                m_SelectTopoPointCompleteProc(resultCode, data);
                return;
            }

            if ((requestCode == RC_TABLE_SELECTLAYER) && (m_SelectLayerCompleteProc != null)) {
                m_SelectLayerCompleteProc(resultCode, data);
                return;
            }

            if ((requestCode == RC_TABLE_SELECTSURVCODE) && (m_SelectSurveyCodeCompleteProc != null)) {
                m_SelectSurveyCodeCompleteProc(resultCode, data);
                return;
            }

            if ((requestCode == RC_TABLE_SELECTFEATURE) && (m_SelectFeatureCompleteProc != null)) {
                m_SelectFeatureCompleteProc(resultCode, data);
                return;
            }

            if ((requestCode == RC_TABLE_SELECTTYPELINE) && (m_SelectTypeLineCompleteProc != null)) {
                m_SelectTypeLineCompleteProc(resultCode, data);
                return;
            }

            if ((requestCode == RC_HANTENNAGPS) && (m_SelectHAntennaGPSCompleteProc != null)) {
                m_SelectHAntennaGPSCompleteProc(resultCode, data);
                return;
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            // Dispose the managed wrappers of the bars, the discovery timer and both receivers.
            if (AppBar != null)
                AppBar.Dispose();
            if (TitleBar != null)
                TitleBar.Dispose();
            if (BottomBar != null)
                BottomBar.Dispose();

            if (m_tmUpdateBTRSSI != null) {
                m_tmUpdateBTRSSI.Stop();
                m_tmUpdateBTRSSI.Dispose();
            }

            if (m_NotifyReceiver != null)
                m_NotifyReceiver.Dispose();
            if (m_BTReceiver != null) {
                m_BTReceiver.Dispose();
            }
        }

        public override void OnBackPressed() {
            // When the bottom bar has a back button, Back acts as a click on it, so that button's
            // handler decides what leaving means; otherwise the default handling runs.
            if ((BottomBar != null) && (BottomBar.BackButtonIndex >= 0)) {
                BottomBar.DoClick(BottomBar, BottomBar.BackButtonIndex);
            } else
                base.OnBackPressed();
        }

        public override void OnConfigurationChanged(Configuration newConfig) {
            base.OnConfigurationChanged(newConfig);

            // Aggiorna la larghezza della bottom bar
            if (BottomBar != null) {
                // Exact type match, so bars whose layout params are a subclass or belong to
                // another layout type are left alone. The bar gets full width and the
                // bottombar_height dimension, then lays itself out again.
                if (BottomBar.LayoutParameters.GetType() == typeof(LinearLayout.LayoutParams)) {
                    BottomBar.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, (int)Resources.GetDimension(Resource.Dimension.bottombar_height));
                    BottomBar.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Forwards to the static logo callback, so the callback most recently set by any screen is
        /// the one that runs.
        /// </summary>
        void AppBarLogoClick(object sender, EventArgs e) {
            if (m_LogoClickProc != null)
                m_LogoClickProc();
        }

        /// <summary>
        /// The flag guards against adding the same handlers twice, since OnCreate, OnResume and
        /// OnActivityResult all call this.
        /// </summary>
        private void EnabledExceptionEventHandler() {
            if (!m_bExceptionEventAssigned) {
                m_bExceptionEventAssigned = true;
                AppDomain.CurrentDomain.UnhandledException += ExceptionEventHandler;
                Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += ExceptionRaiser;
            }
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so this can run even when the
        /// flag is already false.
        /// </summary>
        private void DisabledExceptionEventHandler() {
            m_bExceptionEventAssigned = false;
            AppDomain.CurrentDomain.UnhandledException -= ExceptionEventHandler;
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser -= ExceptionRaiser;
        }

        /// <summary>
        /// Turns logging on, then writes the message, the Java stack, one level of cause with its
        /// stack, device data and the app version. Any failure while logging is swallowed, so the
        /// handler itself does not throw.
        /// </summary>
        public void UncaughtException(Java.Lang.Thread thread, Java.Lang.Throwable ex) {
            try {
                // Per scrivere il file di log
                LogManager.Active = true;

                LogManager.WriteLogFile(LocalClassName + ":UncaughtException");
                LogManager.WriteLogFile(ex.Message);

                Java.Lang.StackTraceElement[] stackTrace = ex.GetStackTrace();
                System.Text.StringBuilder report = new System.Text.StringBuilder();
                report.AppendLine(ex.Message);

                report.AppendLine("--------- Stack trace ---------"); 
                for (int i = 0; i < stackTrace.Length; i++) {
                    report.AppendLine(stackTrace[i].ToString()); 
                }

                // If the exception was thrown in a background thread inside
                // AsyncTask, then the actual exception can be found with getCause
                Java.Lang.Throwable cause = ex.Cause;
                if (cause != null) {
                    report.AppendLine(""); 
                    report.AppendLine("--------- Cause ---------");
                    report.AppendLine(cause.ToString()); 
                    stackTrace = cause.GetStackTrace();
                    for (int i = 0; i < stackTrace.Length; i++) {
                        report.AppendLine(stackTrace[i].ToString()); 
                    }
                }

                report.AppendLine("");
                report.AppendLine("--------- Device ---------"); 
                report.AppendLine("Brand: " + Build.Brand);
                report.AppendLine("Device: " + Build.Device);
                report.AppendLine("Model: " + Build.Model);

                report.AppendLine("Android Ver.: " + Build.VERSION.Release);

                LogManager.WriteLogFile("--------- Application ---------");
                LogManager.WriteLogFile("Ver.: " + LogManager.AppVersion);
                LogManager.WriteLogFile(report.ToString());
            } catch {}
        }

        private void ExceptionEventHandler(object sender, UnhandledExceptionEventArgs e) {
            try {
                // The cast expects a .NET Exception; any other object throws inside the try, and
                // nothing is logged.
                Exception exc = (Exception)e.ExceptionObject;

                // Per scrivere il file di log
                LogManager.Active = true;

                LogManager.WriteLogFile("ExceptionEventHandler");
                WriteException(exc);
            } catch {}
        }

        private void ExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs e) {
            try {
                // Per scrivere il file di log
                LogManager.Active = true;

                // Logs exceptions that the Android runtime raises into managed code, tagged with
                // the screen's class name.
                LogManager.WriteLogFile(LocalClassName + ":ExceptionRaiser");
                WriteException(e.Exception);
            } catch {}
        }

        /// <summary>
        /// Writes the message, the managed stack, device data and the app version as separate log
        /// lines. A null exception writes nothing.
        /// </summary>
        private void WriteException(Exception e) {
            if (e != null) {
                LogManager.WriteLogFile("ERROR: " + e.Message);

                LogManager.WriteLogFile("--------- Stack trace ---------"); 
                LogManager.WriteLogFile(e.StackTrace);

                LogManager.WriteLogFile("--------- Device ---------"); 
                LogManager.WriteLogFile("Brand: " + Build.Brand);
                LogManager.WriteLogFile("Device: " + Build.Device);
                LogManager.WriteLogFile("Model: " + Build.Model);

                LogManager.WriteLogFile("Android Ver.: " + Build.VERSION.Release);

                LogManager.WriteLogFile("--------- Application ---------"); 
                LogManager.WriteLogFile("Ver.: " + LogManager.AppVersion);
            }
        }

        /// <summary>
        /// Called once a minute from NotifyBroadcast. Example: after resume the battery counter is
        /// -1, so the first tick makes it 0 and polls. Ticks 2 to 10 count from 1 to 9, and the
        /// 11th wraps 10 to 0 and polls again.
        /// </summary>
        private void UpdateNotification() {
            System.DateTime now = System.DateTime.Now;
            string[] dtFormats = now.GetDateTimeFormats();

            if (m_lblTime != null)
                m_lblTime.Text = Common.TimeToStringShort(System.DateTime.Now);

            // Aggiorna batteria e meteo
            m_iBatteryRequest++;
            if (m_iBatteryRequest >= 10) m_iBatteryRequest = 0;
            if (m_iBatteryRequest == 0)
                OnBatteryPolling();

            m_iWeatherRequest++;
            // The weather counter wraps at 60, so with one tick a minute the weather is fetched
            // about once an hour.
            if (m_iWeatherRequest >= 60)
                m_iWeatherRequest = 0;
            if (m_iWeatherRequest == 0) 
                WeatherPolling(true);
        }

        /// <summary>
        /// Does nothing while the screen has no battery button. Registering a null receiver for the
        /// battery action returns the last sticky battery broadcast without subscribing to later
        /// ones.
        /// </summary>
        public virtual void OnBatteryPolling() {
            if (m_imgDevBattery != null) {
                Log.Debug("BaseActivity", "OnBatteryPollingIn");
                batteryStatus = RegisterReceiver(null, new IntentFilter(Intent.ActionBatteryChanged));

                if (batteryStatus != null) {
                    float level = batteryStatus.GetIntExtra(BatteryManager.ExtraLevel, -1);
                    float scale = batteryStatus.GetIntExtra(BatteryManager.ExtraScale, -1);

                    // Percentage from level and scale. For example, level 45 of scale 100 gives
                    // 45.0, which UpdateBatteryIcon draws with the 50 icon.
                    m_dDeviceBatteryLevel = level / scale * 100.0;

                    UpdateBatteryIcon();
                }
                Log.Debug("BaseActivity", "OnBatteryPollingOut");
            }
        }

        /// <summary>
        /// Maps signal strength to four icons: -60 or more is full, -61 to -75 half, -76 to -85 a
        /// quarter, lower values empty. For example, -80 shows the quarter icon. With BluetoothInfo
        /// off, the button is hidden instead.
        /// </summary>
        public virtual void OnBluetoothRSSI(short rssi) {
            if (m_imgBTRSSI != null) {
                if (BluetoothInfo) {
                    if (rssi >= -60) m_imgBTRSSI.SetImageResource(Resource.Drawable.ic_BTRssi100);
                    else if (rssi >= -75) m_imgBTRSSI.SetImageResource(Resource.Drawable.ic_BTRssi50);
                    else if (rssi >= -85) m_imgBTRSSI.SetImageResource(Resource.Drawable.ic_BTRssi25);
                    else m_imgBTRSSI.SetImageResource(Resource.Drawable.ic_BTRssi0);
                } else
                    AppBar.SetNotyfyVisibility(NOTIFY_BTRSSI, ViewStates.Gone);
            }
        }

        /// <summary>
        /// Buckets are 90 and up, then from 65, from 35, from 10 and from 0. A negative level,
        /// meaning not read yet, clears the image.
        /// </summary>
        private void UpdateBatteryIcon() {
            if (m_imgDevBattery != null) {
                if (m_dDeviceBatteryLevel >= 90)
                    m_imgDevBattery.SetImageResource(Resource.Drawable.ic_battDev100);
                else if (m_dDeviceBatteryLevel >= 65)
                    m_imgDevBattery.SetImageResource(Resource.Drawable.ic_battDev75);
                else if (m_dDeviceBatteryLevel >= 35)
                    m_imgDevBattery.SetImageResource(Resource.Drawable.ic_battDev50);
                else if (m_dDeviceBatteryLevel >= 10)
                    m_imgDevBattery.SetImageResource(Resource.Drawable.ic_battDev25);
                else if (m_dDeviceBatteryLevel >= 0)
                    m_imgDevBattery.SetImageResource(Resource.Drawable.ic_battDev0);
                else
                    m_imgDevBattery.SetImageDrawable(null);
            }
        }

        private WeatherTask m_WeatherTask = null;
        /// <summary>
        /// The weather button is created hidden and shown only once weather data is known. With
        /// runWeatherTask a background fetch is started and FirstWeatherPolling is cleared. Without
        /// it the last fetched data is drawn, or the button is hidden when no data is available.
        /// Errors are only logged.
        /// </summary>
        public virtual void WeatherPolling(bool runWeatherTask) {
            if ((MeteoInfo) && ((m_appBarOptions & AppBarOptions.Weather) == AppBarOptions.Weather)) {
                Log.Debug("BaseActivity", "WeatherPollingIn - 01");
                if (m_imgWeather == null) {
                    Log.Debug("BaseActivity", "WeatherPollingIn - 02");
                    m_imgWeather = AppBar.AddNotifyButton(NOTIFY_WEATHER, NOTIFY_WEATHER, ToolBar.SeparatorType.Before);
                    AppBar.SetNotyfyVisibility(NOTIFY_WEATHER, ViewStates.Gone);
                    m_imgWeather.Click += WeatherClick;
                    Log.Debug("BaseActivity", "WeatherPollingIn - 03");
                }

                Log.Debug("BaseActivity", "WeatherPollingIn - 04");
                try {
                    if (runWeatherTask) {
                        FirstWeatherPolling = false;
                        m_WeatherTask = new WeatherTask(this);
                        m_WeatherTask.Execute("");
                    } else {
                        if (OpenWeatherAPI.LastWeatherData.Type != WeatherType.Anvailable) {
                            m_imgWeather.SetImageResource(OpenWeatherAPI.GetWeatherIcon(OpenWeatherAPI.LastWeatherData.Type, true));
                            AppBar.SetNotyfyVisibility(NOTIFY_WEATHER, ViewStates.Visible);
                        } else
                            AppBar.SetNotyfyVisibility(NOTIFY_WEATHER, ViewStates.Gone);
                    }
                } 
                catch( Exception exc ) {
                    Log.Debug("BaseActivity", "WeatherPollingExc: " + exc.Message);
                }
                Log.Debug("BaseActivity", "WeatherPollingOut");
            } else if (!MeteoInfo && (m_imgWeather != null)) {
                AppBar.SetNotyfyVisibility(NOTIFY_WEATHER, ViewStates.Gone);
            }
        }

        /// <summary>
        /// Fetches the current weather in the background, then shows or hides the weather button
        /// according to the result.
        /// </summary>
        private class WeatherTask : AsyncTask<Java.Lang.String, int, bool> {
            private BaseActivity m_activity;
            /// <summary>
            /// Written in RunInBackground and read in OnPostExecute, which runs after it.
            /// </summary>
            private Weather data;

            public WeatherTask(BaseActivity activity) {
                Log.Debug("BaseActivity", "WeatherTask - 01");
                m_activity = activity;
            }

            protected override void OnPreExecute() {
                
            }

            protected override bool RunInBackground(params Java.Lang.String[] parameters) {
                try {
                    Looper myLooper = Looper.MyLooper();
                    // Looper.Prepare throws when the thread already has a Looper, hence the check
                    // first.
                    if (myLooper == null) Looper.Prepare();

                    Log.Debug("BaseActivity", "RunInBackground");
                    data = OpenWeatherAPI.CurrentWeatherByDeviceLocation();
                    // An unavailable result counts as a failure, which hides the button.
                    if (data.Type == WeatherType.Anvailable) return false;
                    return true;
                } catch (Exception exc) {
                    Log.Debug("BaseActivity", "RunInBackground: " + exc.Message);
                    return false;
                }
            }

            protected override void OnPostExecute(bool result) {
                try {
                    Log.Debug("BaseActivity", "OnPostExecute");
                    m_activity.RunOnUiThread(() => {
                        if (result) {
                            m_activity.m_imgWeather.SetImageResource(OpenWeatherAPI.GetWeatherIcon(data.Type, true));
                            m_activity.AppBar.SetNotyfyVisibility(NOTIFY_WEATHER, ViewStates.Visible);
                        } else
                            m_activity.AppBar.SetNotyfyVisibility(NOTIFY_WEATHER, ViewStates.Gone);
                    });
                } catch (Exception exc) {
                    Log.Debug("BaseActivity", "OnPostExecute: " + exc.Message);
                }
            }
        }

        private void WeatherClick(object sender, EventArgs e) {
            Intent vIntent = new Intent(this, typeof(WeatherActivity));
            StartActivity(vIntent);
        }

        private void DevBatteryClick(object sender, EventArgs e) {
            if (OnBatteryDeviceInfo != null)
                OnBatteryDeviceInfo();
        }

        /// <summary>
        /// Each setter replaces the callback for one request code; passing null turns off handling
        /// for that code.
        /// </summary>
        public void SetSelectTopoPointCompleteProc(SelectCompleteProc proc) {
            m_SelectTopoPointCompleteProc = proc;
        }

        public void SetSelectLayerCompleteProc(SelectCompleteProc proc) {
            m_SelectLayerCompleteProc = proc;
        }

        public void SetSelectSurveyCodeCompleteProc(SelectCompleteProc proc) {
            m_SelectSurveyCodeCompleteProc = proc;
        }

        public void SetSelectFeatureCompleteProc(SelectCompleteProc proc) {
            m_SelectFeatureCompleteProc = proc;
        }

        public void SetSelectTypeLineCompleteProc(SelectCompleteProc proc) {
            m_SelectTypeLineCompleteProc = proc;
        }

        public void SetSelectHAntennaGPSCompleteProc(SelectCompleteProc proc) {
            m_SelectHAntennaGPSCompleteProc = proc;
        }

        /// <summary>
        /// The callback is static, so this setting applies to every screen.
        /// </summary>
        public void SetLogoClick(LogoClickProc proc) {
            m_LogoClickProc = proc;
        }

        /// <summary>
        /// Fixes the requested orientation to the one now on screen. It infers the device's natural
        /// orientation from the rotation and the current size, so this works on devices whose
        /// natural orientation is landscape as well as portrait.
        /// </summary>
        public void LockOrientation() {
            var display = this.WindowManager.DefaultDisplay;

            var rotation = display.Rotation;
            DisplayMetrics realDisplayMetrics = new DisplayMetrics();
            display.GetMetrics(realDisplayMetrics);
            Android.Graphics.Point realSize = new Android.Graphics.Point();
            realSize.X = realDisplayMetrics.WidthPixels;
            realSize.Y = realDisplayMetrics.HeightPixels;

            // At 0 or 180 degrees the screen shape shows the natural orientation directly. For
            // example, a 1280x800 display at Rotation0 locks Landscape, and at Rotation180 it
            // locks ReverseLandscape.
            if ((rotation == SurfaceOrientation.Rotation0) || (rotation == SurfaceOrientation.Rotation180)) {
                if (realSize.X > realSize.Y) {
                    if (rotation == SurfaceOrientation.Rotation0)
                        RequestedOrientation = ScreenOrientation.Landscape;
                    else
                        RequestedOrientation = ScreenOrientation.ReverseLandscape;
                } else {
                    if (rotation == SurfaceOrientation.Rotation0)
                        RequestedOrientation = ScreenOrientation.Portrait;
                    else
                        RequestedOrientation = ScreenOrientation.ReversePortrait;
                }
            } else {
                // At 90 or 270 degrees the device is turned sideways. For example, 1280x800 at
                // Rotation90 locks Landscape and at Rotation270 ReverseLandscape, while a tall
                // display at Rotation90 locks ReversePortrait.
                if (realSize.X > realSize.Y) {
                    if (rotation == SurfaceOrientation.Rotation90)
                        RequestedOrientation = ScreenOrientation.Landscape;
                    else
                        RequestedOrientation = ScreenOrientation.ReverseLandscape;
                } else {
                    if (rotation == SurfaceOrientation.Rotation90)
                        RequestedOrientation = ScreenOrientation.ReversePortrait;
                    else
                        RequestedOrientation = ScreenOrientation.Portrait;
                }
            }
        }
    }
}
