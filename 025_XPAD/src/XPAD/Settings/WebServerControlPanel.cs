/*
 * Screen that joins a named Wi-Fi network and then shows a web page in an embedded browser,
 * sending HTTP credentials when they are given. OnCreate reads the intent extras and either runs
 * InitializeForm or shows a warning and closes. InitializeForm sets up the bars, a 30-second
 * connection timer and the broadcast receiver, then calls ConnectTo. ConnectTo loads the page at
 * once when the device is already on a matching network. Otherwise ScanWifiAndConnect picks a
 * matching scan result and ConnectToWiFi switches to that network's saved configuration. The page
 * loads when the receiver reports a connection, and a timeout message appears if the timer fires
 * first.
 */
using System;
using Android.App;
using Android.OS;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Android.Webkit;
using System.Timers;
using Android.Widget;
using System.Linq;
using Android.Content;
using Android.Net.Wifi;
using System.Collections.Generic;
using Android.Views;
using Android.Net;
using Surveying;

namespace XPAD.Settings
{
    [Activity(Label = "")]
    public class WebServerControlPanel : BaseActivity, ToolBar.IOnBarListener, IDownloadListener
    {
        /// <summary>
        /// Intent extra keys under which callers pass the title, network name, address and
        /// credentials; OnCreate reads each of them once.
        /// </summary>
        public const string PARAM_TITLE       = "_title";
        public const string PARAM_WIFI_NAME   = "_wifName";

        public const string PARAM_WEBSERVER_URL    = "_url";
        public const string PARAM_WEBSERVER_USERID = "_userid";
        public const string PARAM_WEBSERVER_PSW    = "_psw";

        /// <summary>The screen's section of the language files.</summary>
        static class Constants
        {
            public const string SECTION = "WebServerControlPanel";
        }

        WifiManager          wifiManager = null;
        WebView              browser = null;
        ProgressBar          progressBar = null;
        WiFiBroadcastReceiver receiver = null;
        /// <summary>
        /// Started only in ConnectToWiFi, and stopped either when a connection is reported or on
        /// its first tick.
        /// </summary>
        System.Timers.Timer  timerConn;
        string               paramTitle;
        string               paramWiFiName;
        string               paramURL;
        string               paramUserID;
        string               paramPSW;
        /// <summary>
        /// Strings of the screen's language section, read by index: 0 is the default title, 1 is
        /// shown when Wi-Fi is not enabled, 2 titles the network menu, 3 is shown on timeout, 4
        /// when no network matches, 11 when the network is not saved, and 12 and 13 when parameters
        /// are missing.
        /// </summary>
        string[]             _strings;

        public WebServerControlPanel() : base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Missing extras become empty strings, so the Length checks below need no null tests.
            paramTitle = Intent.GetStringExtra(PARAM_TITLE) ?? "";
            paramWiFiName = Intent.GetStringExtra(PARAM_WIFI_NAME) ?? "";
            paramURL = Intent.GetStringExtra(PARAM_WEBSERVER_URL) ?? "";
            paramUserID = Intent.GetStringExtra(PARAM_WEBSERVER_USERID) ?? "";
            paramPSW = Intent.GetStringExtra(PARAM_WEBSERVER_PSW) ?? "";

            SetContentView(Resource.Layout.webservercontrolpanel);

            browser = FindViewById<WebView>(Resource.Id.webView_Browser);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar_Browser);

            WebSettings webSettings = browser.Settings;
            webSettings.JavaScriptEnabled = true;
            webSettings.LoadWithOverviewMode = true;
            webSettings.UseWideViewPort = true;
            webSettings.AllowFileAccess = true;

            if (paramUserID.Length > 0 && paramPSW.Length > 0)
                browser.SetWebViewClient(new HttpAuthWebViewClient(paramUserID, paramPSW, Android.Net.Uri.Parse(paramURL).Host));
            else
                browser.SetWebViewClient(new WebViewClient());

            // Downloads started by the page go to OnDownloadStart.
            browser.SetDownloadListener(this);

            // Both the network name and the address are required. Without them the screen only
            // shows a warning, and pressing OK closes it.
            if (paramWiFiName.Length > 0 && paramURL.Length > 0)
                InitializeForm();
            else
            {
                // Strings are loaded here just for the warning, because InitializeForm does not
                // run on this path.
                if (_strings == null)
                    _strings = LanguageManager.LoadStrings(Constants.SECTION);
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, string.Concat(_strings[12], Common.CR, _strings[13]), new Messages.MessageProc(btnOK_EV), true);
            }
        }

        void InitializeForm()
        {
            _strings = LanguageManager.LoadStrings(Constants.SECTION);

            if (paramTitle.Length > 0)
                AppBar.Title = paramTitle;
            else
                AppBar.Title = _strings[0];

            // Cancel is added first; OnBarItemClicked acts on position 0.
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.AddButton(BottomBarButton.Refresh);
            BottomBar.RegisterBarListener(this);

            timerConn = new System.Timers.Timer();
            // 30000 ms gives each connection attempt 30 seconds. The timer stays off until
            // ConnectToWiFi starts it.
            timerConn.Interval = 30000;
            timerConn.Enabled = false;
            timerConn.Elapsed += TimerConn_Elapsed;

            // The receiver is created only here, so OnResume and OnPause skip it when the screen
            // closed early through the warning in OnCreate.
            receiver = new WiFiBroadcastReceiver();

            ConnectTo();
        }

        protected override void OnDestroy()
        {
            // timerConn is null when InitializeForm never ran. The handler is detached and the
            // timer disposed so that no tick can post a message after the screen is gone.
            if (timerConn != null)
            {
                timerConn.Elapsed -= TimerConn_Elapsed;
                timerConn.Stop();
                timerConn.Dispose();
            }

            base.OnDestroy();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            switch (position)
            {
                // Cancel button: returns a canceled result to the caller and closes the screen.
                case 0:
                    SetResult(Result.Canceled);
                    Finish();
                    break;

            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Connectivity changes are received only while the screen is in the foreground.
            if (receiver != null)
                RegisterReceiver(receiver, new IntentFilter(ConnectivityManager.ConnectivityAction));
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (receiver != null)
            {
                // The connection handler is detached here as well; only ConnectToWiFi attaches it
                // again.
                receiver.OnConnected -= OnConnected_EV;
                UnregisterReceiver(receiver);
            }
        }

        internal void LoadPage()
        {
            // Loads the address given in the intent. The client set in OnCreate answers any
            // authentication request.
            browser.LoadUrl(paramURL);
        }

        void btnOK_EV(Messages.DialogButton button)
        {
            Finish();
        }

        public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            // Hands the download address to whichever app handles a view intent for it, instead of
            // downloading inside the browser.
            var intent = new Intent(Intent.ActionView);
            var data = intent.SetData(Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        void TimerConn_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped first so the timeout is reported once. Elapsed runs off the UI
            // thread, so RunOnUiThread is needed to show the dialog.
            timerConn.Stop();
            RunOnUiThread(new System.Action(ShowConnectionTimeout));
        }

        void ConnectTo()
        {                      
            // Tries to turn Wi-Fi on, then checks the state straight away. If the state is still
            // not Enabled, _strings[1] is shown and OK closes the screen.
            wifiManager = (WifiManager)GetSystemService(WifiService);

            if (wifiManager.WifiState != WifiState.Enabled)
                wifiManager.SetWifiEnabled(true);

            if (wifiManager.WifiState == WifiState.Enabled)
            {

                if (wifiManager.ConnectionInfo != null)
                {
                    // This is a substring match on the current SSID: a name Base also matches
                    // Base-2. When the device is already connected, the page loads directly
                    // without the timer or the receiver.
                    if (wifiManager.ConnectionInfo.SSID.IndexOf(paramWiFiName) >= 0)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        browser.Visibility = ViewStates.Visible;
                        LoadPage();
                        return;
                    }
                }

                ScanWifiAndConnect();                
            }
            else
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, _strings[1], new Messages.MessageProc(btnOK_EV), true);
            }
        }

        void ScanWifiAndConnect()
        {
            // Results are read immediately after the scan request, so the list is whatever the
            // manager holds at that moment. If the request fails or the list is empty, no message
            // is shown.
            if (wifiManager.StartScan())
            {
                if (wifiManager.ScanResults.Count > 0)
                {
                    var wifiList = wifiManager.ScanResults.ToList();
                    var visibleWifiList = new List<QuickAction>();
                    for (int iWiFi = 0; iWiFi < wifiList.Count; iWiFi++)
                    {
                        if (wifiList[iWiFi].Ssid.IndexOf(paramWiFiName) >= 0)
                        {
                            // Each entry keeps its index in the scan list as its tag, and
                            // ConnectToWiFi uses that index to look up the result again.
                            visibleWifiList.Add(new QuickAction(wifiList[iWiFi].Ssid, iWiFi));
                        }
                    }

                    if (visibleWifiList.Count > 0)
                    {
                        // Several matches are offered in a menu, and cancelling the menu closes
                        // the screen. A single match is joined directly.
                        if (visibleWifiList.Count > 1)
                        {
                            Dialogs.DialogMenuList(this, _strings[2], visibleWifiList, false, true, (int)Resources.GetDimension(Resource.Dimension.btnHeight),
                                delegate (int selected) {
                                    ConnectToWiFi(selected);
                                }, delegate ()
                                {
                                    CancelConnectToWifi();
                                });
                        }
                        else
                        {
                            ConnectToWiFi((int)visibleWifiList[0].Tag);
                        }
                    }
                    else
                    {
                        Messages.MessageWarningOK(this, MainActivity.APP_NAME, _strings[4], new Messages.MessageProc(btnOK_EV), true);
                    }
                }
            }
        }

        void ConnectToWiFi(int position)
        {
            // Positions outside the scan list are ignored and no message is shown.
            if (position >= 0 && position < wifiManager.ScanResults.Count)
            {
                // The handler is subscribed before switching networks, so the broadcast for the
                // new connection reaches it.
                receiver.OnConnected += OnConnected_EV;

                var result = wifiManager.ScanResults[position];
                var wifiNetworkName = result.Ssid;
                
                // Only networks already saved on the device can be joined. Otherwise _strings[11]
                // is shown and OK closes the screen.
                WifiConfiguration wifiCfg = IsConfigured(wifiNetworkName);
                if (wifiCfg != null)
                {
                    // The timer starts before the switch. Disconnect, EnableNetwork with the other
                    // networks disabled, and Reconnect then move the device to the saved network.
                    timerConn.Start();
                    var disOk = wifiManager.Disconnect();
                    var enableOk = wifiManager.EnableNetwork(wifiCfg.NetworkId, true);
                    var reconnOK = wifiManager.Reconnect();
                }
                else
                {
                    Messages.MessageWarningOK(this, MainActivity.APP_NAME, _strings[11], new Messages.MessageProc(btnOK_EV), true);
                }
            }
        }

        WifiConfiguration IsConfigured(string networkSSID)
        {
            WifiConfiguration foundWifiConfiguration = null;

            // The saved networks are copied into a list, and the first entry with the same name is
            // returned; null means none matched.
            List<WifiConfiguration> configs = new List<WifiConfiguration>(wifiManager.ConfiguredNetworks);

            for (int i = 0; i < configs.Count; i++)
            {
                // Saved configurations keep the SSID in double quotes, so Site is compared as
                // "Site".
                if ((configs[i].Ssid == "\"" + networkSSID + "\""))
                {
                    foundWifiConfiguration = configs[i];
                    break;
                }
            }

            return foundWifiConfiguration;
        }

        void CancelConnectToWifi()
        {
            Finish();
        }

        void OnConnected_EV(object source, EventArgs e)
        {
            // Stops the timeout and detaches itself, so later connectivity broadcasts do not
            // reload the page.
            timerConn.Stop();
            receiver.OnConnected -= OnConnected_EV;

            progressBar.Visibility = ViewStates.Gone;
            browser.Visibility = ViewStates.Visible;

            LoadPage();
        }

        void ShowConnectionTimeout()
        {
            // Shown when 30 seconds pass without a reported connection; OK closes the screen.
            Messages.MessageWarningOK(this, MainActivity.APP_NAME, _strings[3], new Messages.MessageProc(btnOK_EV), true);
        }
    }
}
