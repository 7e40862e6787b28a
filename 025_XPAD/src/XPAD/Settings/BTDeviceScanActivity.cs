// BTDeviceScanActivity - Scanner dispositivi Bluetooth.

using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections;
using Android.App;
using Android.Bluetooth;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Util;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Settings
{
    [Activity(Label = "BTDeviceScanActivity")]
    public class BTDeviceScanActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Name of the boolean Intent extra that OnCreate reads into confirmConnection; a missing
        /// extra counts as true, and only when it is true can the serial-port scan path replace the
        /// Android Bluetooth scan.
        /// </summary>
        public const string PARAM_USE_BTLRSLOT = "_useBTLRSlot";
        #region Constructors
        /// <summary>
        /// Passes AppBarOptions.None to the base activity; the title and bottom-bar buttons are
        /// still set up in OnCreate through AppBar and BottomBar.
        /// </summary>
        public BTDeviceScanActivity() : base(AppBarOptions.None)
        {
        }
        #endregion Constructors

        #region Costanti
        /// <summary>
        /// Request code for the "enable Bluetooth" system prompt started in ScanBluetoothDevices;
        /// OnActivityResult matches on it to either rescan or close.
        /// </summary>
        private const int SELECT_READ_BT = 1;
        private const short LIST_NO_DATA = 0;
        private const short LIST_UPDATE_DATA = 1;
        #endregion Costanti

        #region Member variables
        /// <summary>
        /// Backing list shared by reference with Adapter, so adding or clearing here changes what
        /// the list view shows once NotifyDataSetChanged is called; it holds SessionState rows from
        /// bonded devices, discovery, LE scan or the serial scan.
        /// </summary>
        internal ArrayList DeviceList;
        internal DeviceListAdapter Adapter;
        private ScanDeviceReceiver mReceiver;
        private BluetoothAdapter mBtAdapter;
        /// <summary>
        /// Static, so the last created instance owns it; rowView_Click reads the adapter back
        /// through it.
        /// </summary>
        private static ListView listView;
        /// <summary>
        /// Static so that callers can read the choice through SelectedDevice after this activity
        /// has finished; it is replaced with a new list in each OnCreate.
        /// </summary>
        private static ArrayList selectedDevice;
        private ProgressBar progressBar;
        private TextView messageTextView;
        private TextView infoTextView;
        private ProgressDialog progressDialog;
        internal BluetoothLEScanListener LeScanListener;
        /// <summary>
        /// Copy of the PARAM_USE_BTLRSLOT extra.
        /// </summary>
        private bool confirmConnection;
        /// <summary>
        /// Set in OnCreate when the serial scan should start, and consumed once in OnResume, so the
        /// scan runs after the activity is visible rather than inside OnCreate.
        /// </summary>
        private bool scanLTE;
        /// <summary>
        /// Localised string table loaded in OnCreate; every label, message and toast in this class
        /// is picked from it by index.
        /// </summary>
        internal string[] Strings;
        #endregion Member variables

        #region Protected
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.BTDeviceScanActivity);
            Strings = MIRITIA.LanguageManager.LoadStrings("XPAD.Settings.BTDeviceScanActivity");
            // Defaults to true when the caller did not put the extra in the Intent.
            confirmConnection = this.Intent.GetBooleanExtra(PARAM_USE_BTLRSLOT, true);
            this.AppBar.Title = Strings[4];
            // The order of these three AddButtonWithImage calls sets the positions 0, 1 and 2 that
            // OnBarItemClicked switches on.
            this.BottomBar.AddButtonWithImage(Resource.Drawable.btn_cancel_static_dialog, Strings[5]);
            this.BottomBar.AddButtonWithImage(Resource.Drawable.reset, Strings[34]);
            this.BottomBar.AddButtonWithImage(Resource.Drawable.ok_static_dialog, Strings[0]);
            BottomBar.RegisterBarListener(this);


            // The list must exist before the adapter, which keeps this same reference.
            DeviceList = new ArrayList();

            Adapter = new DeviceListAdapter(this, this, DeviceList);

            listView = FindViewById<ListView>(Resource.Id.scanDeviceListView_Id);
            listView.Adapter = Adapter;
            listView.SetSelector(Android.Resource.Color.BackgroundLight);
            // A tap both toggles the row and closes the activity; see rowView_Click.
            listView.ItemClick += rowView_Click;




            selectedDevice = new ArrayList();

            RelativeLayout linearLayout = this.FindViewById<RelativeLayout>(Resource.Id.scanDeviceListView_LinearLayout);

            // Aggiunge progressbar
            progressBar = new ProgressBar(this);
            progressBar.Indeterminate = true;
            progressBar.Id = Resource.Id.scanDeviceListView_ProgressBar;
            progressBar.Visibility =ViewStates.Gone;
            RelativeLayout.LayoutParams layoutParamsProgressBar = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent);
            layoutParamsProgressBar.AddRule(LayoutRules.CenterInParent);
            progressBar.LayoutParameters = layoutParamsProgressBar;
            linearLayout.AddView(progressBar);

            // Messaggio di attesa
            messageTextView = new TextView(this);
            messageTextView.Visibility = ViewStates.Visible;
#pragma warning disable CS0618 // Il tipo o il membro è considerato obsoleto
            messageTextView.SetTextAppearance(this, Android.Resource.Attribute.TextAppearanceMediumInverse);
#pragma warning restore CS0618 // Il tipo o il membro è considerato obsoleto
            RelativeLayout.LayoutParams layoutParamsMessage = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent);
            layoutParamsMessage.AddRule(LayoutRules.CenterHorizontal);
            layoutParamsMessage.AddRule(LayoutRules.Above, progressBar.Id);
            messageTextView.SetPadding(10, 10, 10, 10);
            messageTextView.LayoutParameters = layoutParamsMessage;
            messageTextView.Gravity = GravityFlags.CenterHorizontal;
            messageTextView.Text = Strings[6];
            linearLayout.AddView(messageTextView);

            // Messaggio elenco vuoto
            infoTextView = new TextView(this);
            infoTextView.Visibility = ViewStates.Gone;
#pragma warning disable CS0618 // Il tipo o il membro è considerato obsoleto
            infoTextView.SetTextAppearance(this, Android.Resource.Attribute.TextAppearanceMediumInverse);
#pragma warning restore CS0618 // Il tipo o il membro è considerato obsoleto
            RelativeLayout.LayoutParams layoutParamsInfo = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent);
            layoutParamsInfo.AddRule(LayoutRules.CenterInParent);
            infoTextView.LayoutParameters = layoutParamsInfo;
            infoTextView.Gravity = GravityFlags.CenterHorizontal;
            infoTextView.Text = Strings[9];
            linearLayout.AddView(infoTextView);


           
            // The LE listener is created only on Lollipop or later; elsewhere LeScanListener stays
            // null, and the discovery-finished handler then skips the LE scan.
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.Lollipop)
            {
                // Bluetooth LE
                LeScanListener = new BluetoothLEScanListener(this);              
            }

            // On the controller model checked here, with confirmConnection true, OnCreate returns
            // before initPhysicalComponents, so mReceiver and mBtAdapter stay null and the device
            // list is filled only by the serial-port scan started in OnResume.
            if (confirmConnection)
            {
                if (MIRITIA.Core.Utils.ControllerModel == MIRITIA.Core.TControllerModel.NautizX8)
                {
                    scanLTE = true;
                    return;
               }   
            }

            initPhysicalComponents();
            ScanBluetoothDevices();
        }

        /// <summary>
        /// Registers the discovery receiver for found-device and discovery-finished broadcasts, and
        /// caches the default adapter; ScanBluetoothDevices depends on mBtAdapter being set here
        /// first.
        /// </summary>
        private void initPhysicalComponents()
        {
            mReceiver = new ScanDeviceReceiver(this);
            IntentFilter filter = new IntentFilter(global::Android.Bluetooth.BluetoothDevice.ActionFound);
            filter.AddAction(global::Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished);
            RegisterReceiver(mReceiver, filter);

            mBtAdapter = BluetoothAdapter.DefaultAdapter;
        }

        /// <summary>
        /// Receives the answer to the enable-Bluetooth prompt: Ok retries the scan, which now finds
        /// the adapter enabled; any other result closes the activity without setting a result.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == SELECT_READ_BT)
            {
                if (resultCode == Result.Ok)
                {
                    ScanBluetoothDevices();
                }
                else
                    Finish();
            }
        }

        /// <summary>
        /// Positions follow the order of the buttons added in OnCreate: 0 cancels and closes, and 1
        /// rescans, using the serial scan on the matching controller model and the Android scan
        /// otherwise.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case 0:
                        // close
                        SetResult(Result.Canceled);
                        this.Finish();
                        return;

                    case 1:
                        // trova bt Move2
                        if (MIRITIA.Core.Utils.ControllerModel == MIRITIA.Core.TControllerModel.NautizX8)
                        {
                            // Runs findDeviceOfMove2Controller through a waiting-dialog task, so
                            // the blocking serial exchange happens inside that task while the
                            // dialog is shown.
                            new MIRITIA.Dialogs.WaitingDialogTask(this,
                                                                  Title,
                                                                  Strings[39],
                                                                  new MIRITIA.Dialogs.WaitingDialogTaskMainProc(findDeviceOfMove2Controller),
                                                                  null).Execute("");
                            return;
                        }

                        ScanBluetoothDevices();
                        break;
                }
            }

        }
        protected override void OnStart() 
        { 
            base.OnStart(); 
        }

        protected override void OnResume() 
        { 
            base.OnResume();

            // Clearing the flag first makes the serial scan run only on the first resume, not each
            // time the activity returns to the foreground.
            if (scanLTE)
            {
                scanLTE = false;
                new MIRITIA.Dialogs.WaitingDialogTask(this,
                                                  Title,
                                                  Strings[42],
                                                  new MIRITIA.Dialogs.WaitingDialogTaskMainProc(findDeviceOfMove2Controller),
                                                  null).Execute("");
            }
        }
        /// <summary>
        /// Both members are null-checked because the early return in OnCreate leaves them unset;
        /// unregistering keeps the receiver from firing into a destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (mBtAdapter != null)
            {
                mBtAdapter.CancelDiscovery();
            }

            // Unregister broadcast listeners
            if (mReceiver != null)
            {
                UnregisterReceiver(mReceiver);
            }
        }
        #endregion Protected

        #region Methods

        #region Private

        // startProgressDialog
        private void startProgressDialog()
        {
#pragma warning disable CS0618 // Il tipo o il membro è considerato obsoleto
            // API 10 and below build the dialog with the default style; newer versions pass the
            // shared progress dialog style.
            if ((int)Android.OS.Build.VERSION.SdkInt <= (int)BuildVersionCodes.GingerbreadMr1)
            {
                progressDialog = new ProgressDialog(this);
            }
            else
            {
                progressDialog = new ProgressDialog(this, MIRITIA.Core.Common.StyleManager.DialogProgress_Style);
            }
            progressDialog.SetMessage(Strings[35]);
            progressDialog.Indeterminate = true;
            progressDialog.SetCancelable(true);
            progressDialog.Show();

            // Motifica stili dei testi
            Android.Content.Res.Resources.Theme theme = this.Theme;
            // Resolves the title text appearance from the style's attribute; GetResourceId returns
            // MessageTitleTextStyle itself when the attribute is not defined.
            Android.Content.Res.TypedArray styledTextAttributes = theme.ObtainStyledAttributes(Resource.Style.MessageTitleTextStyle, new int[] { PelneDor.Resource.Attribute.messagetitleyle });
            int textAppearanceId = styledTextAttributes.GetResourceId(0, Resource.Style.MessageTitleTextStyle);

            // The dialog title view has no public Id, so it is looked up by the platform's
            // internal "alertTitle" resource name after Show has created the views.
            int titleID = progressDialog.Context.Resources.GetIdentifier("alertTitle", "id", "android");
            progressDialog.FindViewById<TextView>(titleID).SetTextAppearance(progressDialog.Context, textAppearanceId);

            var messageText = progressDialog.FindViewById<TextView>(Android.Resource.Id.Message);
            if (messageText != null)
                messageText.SetTextAppearance(progressDialog.Context, Resource.Style.MessageTitleTextStyle);
#pragma warning restore CS0618 // Il tipo o il membro è considerato obsoleto
        }

        // ScanBluetoothDevices
        private void ScanBluetoothDevices()
        {
            // Cambia visibilità
            infoTextView.Visibility = ViewStates.Gone;
            // The waiting message and spinner are shown before the enabled check, so they stay
            // visible while the enable prompt is open.
            messageTextView.Visibility = ViewStates.Visible;
            progressBar.Visibility = ViewStates.Visible;

            // selezioni e abilita se richiesto
            if (!mBtAdapter.IsEnabled)
            {
                // Request discover from BluetoothAdapter
                Intent intent = new Intent(Android.Bluetooth.BluetoothAdapter.ActionRequestEnable);
                // The scan resumes from OnActivityResult once the user answers the prompt.
                StartActivityForResult(intent, SELECT_READ_BT);
                return;
            }

            startProgressDialog();

            // Clears earlier results, including rows added by the receiver or the LE listener,
            // before bonded devices are added again.
            DeviceList.Clear();

            foreach (BluetoothDevice btd in mBtAdapter.BondedDevices)
            {
                var si = new SessionState();

                si.FirstValue = btd.Name;
                si.ThirdValue = btd.Name;
                si.FourthValue = btd.Address;

                // BluetoothDevice.Type only exists from Lollipop on; IsActive is set only for
                // LE-only devices, so dual-mode and classic devices keep the default.
                if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
                {
                    switch (btd.Type)
                    {
                        case BluetoothDeviceType.Le:
                            {
                                si.IsActive = true;
                            }
                            break;
                    }
                }
                int position = DeviceList.Add(si);
            }
            Adapter.NotifyDataSetChanged();

            if (mBtAdapter != null)
            {
                // An ongoing discovery is cancelled and started again so the found broadcasts that
                // follow belong to this scan.
                if (mBtAdapter.IsDiscovering)
                {
                    mBtAdapter.CancelDiscovery();
                }
                mBtAdapter.StartDiscovery();
            }


        }

        // rowView_Click
        private void rowView_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            bool value = Adapter.getCheckStateArray().Get(e.Position);

            Adapter.SetItemCheckStateArray(e.Position, (value == false));

            selectedDevice.Clear();
            for (int count = 0; listView.Adapter.Count > count; count = count + 1)
            {
                DeviceListAdapter a = ((DeviceListAdapter)listView.Adapter);
                var c = a.getCheckStateArray();
                if (c.Get(count))
                {
                    int pos = selectedDevice.Add(((DeviceListAdapter)listView.Adapter)[count]);
                }
            }

            SetResult(Result.Ok);
            this.Finish();
        }

        // ContainsDevice

        internal Boolean ContainsDevice(string name)
        {
            Boolean res = false;
            foreach (SessionState item in DeviceList)
            {
                if (item.FirstValue.ToUpper() == name.ToUpper())
                {
                    res = true;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Read by the caller after this activity returns; it holds the SessionState rows of the
        /// checked devices from the last tap.
        /// </summary>
        public static ArrayList SelectedDevice
        {
            get { return selectedDevice; }
        }

        // FindDevice of Move2 controller
        private bool findDeviceOfMove2Controller(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage inThread, params Java.Lang.String[] parameters)
        {
            try
            {

                RunOnUiThread(() =>
                {
                    this.infoTextView.Visibility = ViewStates.Gone;
                    this.messageTextView.Visibility = ViewStates.Visible;
                    this.progressBar.Visibility = ViewStates.Visible;
                });

                var me = new MIRITIA.Communication.SerialCOMPort(this);

                if (me.Open("/dev/ttyMSM1", 57600))
                {
                    startProgressDialog();

                    // The port is switched to AT mode before the handlers are attached and the
                    // command is sent.
                    ChangeMode(me, true);

                    me.OnReceivedData +=new MIRITIA.Communication.SerialCOMPort.EventHandler_OnReceivedData(me_OnReceivedData);
                    me.OnCheckEndReceive += new MIRITIA.Communication.SerialCOMPort.EventHandler_OnCheckEndReceive(me_OnCheckEndReceive);
                    me.TimeoutLength = 90;
                    string strDatiLetti;
                    // The handlers attached just above parse the reply; strDatiLetti and result
                    // are not read afterwards.
                    var result = me.SendCommand("AT+BTSCAN" + MIRITIA.Core.Common.CR, out strDatiLetti);

                    progressDialog.Dismiss();
                    MIRITIA.Core.Toast.MakeText(this, Strings[27], Android.Widget.ToastLength.Long).Show();
                    me.Close();
                }

                // Runs whether or not Open succeeded, but an exception skips it.
                me.Dispose(true);
            }
            catch
            {

            }
            return true;
        }

        // OnReceivedData
        private void me_OnReceivedData(byte[] data, Int32 count)
        {
        }

        // OnCheckEndReceive
        private bool me_OnCheckEndReceive(byte[] data, Int32 count)
        {
            Boolean res = false;
            int numDevices = 0;

            string strDatiLetti, sTemp;
            Int32 i;
            char[] sSeparetor = {(char)0xD, (char)0xA };
            string[] vTemp;

            // Each call parses the whole data buffer it is given from the start, so the list is
            // cleared and the count reset first to avoid adding rows twice.
            numDevices = 0;
            RunOnUiThread(() =>
            {
                DeviceList.Clear();
                Adapter.NotifyDataSetChanged();
            });
            // The bytes are read as ASCII and split on CR and LF, so either line ending works and
            // blank pieces are skipped by the Length check.
            strDatiLetti = System.Text.Encoding.ASCII.GetString(data, 0, count);

            vTemp = strDatiLetti.Split(sSeparetor);

            foreach (string s in vTemp)
            {
                sTemp = s.Trim();

                if (sTemp.Length > 0)
                {
                    if (sTemp.Contains("DEVICES"))
                    {
                        // The count text starts right after the seven letters of "DEVICES"; with
                        // "+DEVICES 3" the substring is " 3".
                        i = sTemp.IndexOf("DEVICES");
                        numDevices = MIRITIA.Core.Common.StringToInt(sTemp.Substring(i + 7));
                        RunOnUiThread(() =>
                        {
                            DeviceList.Clear();
                            Adapter.NotifyDataSetChanged();
                        });
                        // A zero count only ends the scan when some text followed "DEVICES", so a
                        // line cut off after the keyword leaves the end check false.
                        if (numDevices == 0 && sTemp.Substring(i + 7).Trim().Length > 0)
                        {
                            res = true;
                            RunOnUiThread(() =>
                            {
                                messageTextView.Visibility = ViewStates.Gone;
                                this.progressBar.Visibility = ViewStates.Gone;
                                infoTextView.Visibility = ViewStates.Visible;
                            });
                            break;
                        }
                    }
                    else if (sTemp.Contains("BTSCAN") && numDevices > 0)
                    {
                        sTemp = sTemp.Replace("+BTSCAN:", "");
                        // All spaces are removed, including those inside device names.
                        sTemp = sTemp.Replace(" ", "");
                        string[] sBtData = sTemp.Split(',');
                        // Lines without exactly three fields are not added, but still count toward
                        // the expected number below.
                        if (sBtData.Count() == 3)
                        {
                            var si = new SessionState();

                            si.FirstValue = sBtData[0];
                            si.ThirdValue = sBtData[1];
                            si.FourthValue = sBtData[2];

                            // The raw address is upper-cased and split into colon-separated byte
                            // pairs.
                            si.FourthValue = ConvertToSingleBT(si.FourthValue.ToUpper());

                            // The list update and the adapter notification are posted to the UI thread.
                            RunOnUiThread(() =>
                            {
                                DeviceList.Add(si);
                                Adapter.NotifyDataSetChanged();
                            });
                        }
                        // Once the expected number of scan lines has been seen, the search stops
                        // and the waiting views are hidden.
                        numDevices--;
                        if (numDevices == 0)
                        {
                            res = true;
                            RunOnUiThread(() =>
                            {
                                messageTextView.Visibility = ViewStates.Gone;
                                this.progressBar.Visibility = ViewStates.Gone;
                                if (Adapter.Count == 0)
                                {
                                    infoTextView.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    Adapter.NotifyDataSetChanged();
                                }
                            });
                            break;
                        }
                    }
                }
            }
            return res;
        }

        // ConvertToSingleBT
        private string ConvertToSingleBT(string value)
        {
              string res = "";
            
            for (int k = 0; k < value.Length; k += 2)
            {
                res = res + value.Substring(k, 2) + ":";
            }
            
            res = res.Substring(0, res.Length-1);
            return res;
        }

        /// <summary>
        /// Writes the AT-mode command with 200 ms and 300 ms pauses around it, or the normal-mode
        /// command with no pauses.
        /// </summary>
        public void ChangeMode(MIRITIA.Communication.SerialCOMPort port, bool AT_Mode)
        {
            if (AT_Mode == true)
            {
                Android.OS.SystemClock.Sleep(200);
                port.Write("AT+MODE AT");
                Android.OS.SystemClock.Sleep(300);
            }
            else 
                port.Write("AT+MODE NORM");
        }
        #endregion Private

        #endregion Methods

        #region Classes
        // DeviceListAdapter
        internal class DeviceListAdapter : BaseAdapter<SessionState>
        {
            #region Member variables
            Activity activity;
            ArrayList deviceList;

            /// <summary>
            /// These fields only hold the views of the row bound most recently in GetView.
            /// </summary>
            TextView Primoelemento;
            TextView Secondoelemento;

            /// <summary>
            /// Per-position tap state, keyed by row index rather than by device.
            /// </summary>
            Android.Util.SparseBooleanArray checkStateArray;

            #endregion Member variables

            #region Constructors
            public DeviceListAdapter(Activity activity, Context context, ArrayList deviceList)
                : base()
            {
                this.activity = activity;
                this.deviceList = deviceList;
                checkStateArray = new SparseBooleanArray();
            }
            #endregion Constructors

            #region Public

            #region Override
            public override long GetItemId(int position)
            {
                return position;
            }

            public override SessionState this[int position]
            {
                get { return deviceList[position] as SessionState; }
            }

            public override int Count
            {
                get { return this.deviceList.Count; }
            }

            /// <summary>
            /// Reuses convertView when the list view offers one, so every field and the background
            /// must be set on each call to avoid showing an earlier row's state.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = convertView;

                if (view == null) // no view to re-use, create new
                    view = this.activity.LayoutInflater.Inflate(Resource.Layout.BluetoothListItem, parent, false) as LinearLayout;

                Primoelemento = view.FindViewById<TextView>(Resource.Id.PrimoElemento);
                Secondoelemento = view.FindViewById<TextView>(Resource.Id.SecondoElemento);

                var palooza = deviceList[position] as SessionState;

                Primoelemento.Text = palooza.FirstValue;
                // The second line shows the address in FourthValue; ThirdValue is not displayed.
                Secondoelemento.Text = palooza.FourthValue;

                // Checked rows get the highlight drawable, all others the plain background.
                if (checkStateArray != null && checkStateArray.Get(position) == true) view.SetBackgroundResource(Resource.Drawable.holo_blue_light);
                else view.SetBackgroundResource(Resource.Drawable.background_light_color);
                view.SetPadding(9, 18, 9, 18);
                return view;
            }

            #endregion Override


            /// <summary>
            /// ritorna la lista
            /// </summary>
            public Android.Util.SparseBooleanArray getCheckStateArray()
            {
                return checkStateArray;
            }


            /// <summary>
            /// Stores the state and notifies the list, so the highlight redraws at once.
            /// </summary>
            public void SetItemCheckStateArray(int position, bool isSelected)
            {
                checkStateArray.Put(position, isSelected);
                NotifyDataSetChanged();
            }

            #endregion Public
        }

        // ScanDeviceReceiver
        public class ScanDeviceReceiver : BroadcastReceiver
        {
            private BTDeviceScanActivity myActivity;

            /// <summary>
            /// Holds the activity so found devices go straight into its DeviceList and Adapter.
            /// </summary>
            public ScanDeviceReceiver(BTDeviceScanActivity activity)
            {
                myActivity = activity;
            }

            public override void OnReceive(Context context, Intent intent)
           {
                string action = intent.Action;

                if (action == global::Android.Bluetooth.BluetoothDevice.ActionFound)
                {
                    BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra(global::Android.Bluetooth.BluetoothDevice.ExtraDevice);

                    if (device != null)
                    {
                        // Bonded devices are already listed by ScanBluetoothDevices, so only
                        // unbonded devices with a non-blank name that is not in the list yet are
                        // added here.
                        if (device.BondState != Bond.Bonded)
                        {
                            if (device.Name != null)
                            {
                                if ((device.Name.Trim().Length > 0))
                                {

                                    if (!myActivity.ContainsDevice(device.Name))
                                    {
                                        var si = new SessionState();

                                        si.FirstValue = device.Name;
                                        si.ThirdValue = device.Name;
                                        si.FourthValue = device.Address;

                                        // As in ScanBluetoothDevices, the LE flag is set only from
                                        // Lollipop on and only for LE-only devices.
                                        if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
                                        {
                                            switch (device.Type)
                                            {
                                                case BluetoothDeviceType.Le:
                                                    {
                                                        si.IsActive = true;
                                                    }
                                                    break;
                                            }
                                        }
                                        int position = myActivity.DeviceList.Add(si);

                                        myActivity.RunOnUiThread(() =>
                                        {
                                            myActivity.Adapter.NotifyDataSetChanged();
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                else if (action == global::Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished)
                {
                // scan bt e ble
#pragma warning disable CS0618 // Il tipo o il membro è considerato obsoleto
                if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop && myActivity.LeScanListener != null)
#pragma warning restore CS0618 // Il tipo o il membro è considerato obsoleto
                    {
                    // Starts the three-second LE scan without awaiting it, so the waiting views
                    // are hidden and the toast is shown while LE results are still arriving
                    // through BluetoothLEScanListener.
                    var result = ScanBTLTEDevices();
                    }

                    myActivity.messageTextView.Visibility = ViewStates.Gone;
                    myActivity.progressBar.Visibility = ViewStates.Gone;
                    // The empty-list message is checked before any LE results arrive, so it may
                    // show even if the LE scan adds rows later.
                    if (myActivity.Adapter.Count == 0)
                    {
                        myActivity.infoTextView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        myActivity.RunOnUiThread(() =>
                        {
                            myActivity.Adapter.NotifyDataSetChanged();
                        });

                    }

                    // Closes the dialog opened by startProgressDialog at the start of the scan.
                    myActivity.progressDialog.Dismiss();
                    MIRITIA.Core.Toast.MakeText(myActivity, myActivity.Strings[26], Android.Widget.ToastLength.Long).Show();
                }


            }

            // Funzione di scan dei device BT ql
            public async Task ScanBTLTEDevices()
            {
                BluetoothAdapter.DefaultAdapter.StartLeScan(myActivity.LeScanListener);
                await Task.Delay(3000);
                BluetoothAdapter.DefaultAdapter.StopLeScan(myActivity.LeScanListener);
            }

        }

        // BluetoothLEScanListener
        public class BluetoothLEScanListener :  Java.Lang.Object, BluetoothAdapter.ILeScanCallback
        {
            BTDeviceScanActivity myActivity;
            public BluetoothLEScanListener(BTDeviceScanActivity activity)
            {
                myActivity = activity;
            }

            /// <summary>
            /// Every device reported here came from an LE scan, so IsActive is always set. The rows
            /// are added on the UI thread and the adapter is notified.
            /// </summary>
            public void OnLeScan(global::Android.Bluetooth.BluetoothDevice device, int rssi, byte[] scanRecord)
            {
                // Unnamed devices are skipped, because ContainsDevice and the row text both use
                // the name.
                if (device != null)
                {
                    if (device.Name != null)
                    {
                        // First duplicate check, made on the scan thread before the row is built.
                        if (!myActivity.ContainsDevice(device.Name))
                        {
                            var si = new SessionState();

                            si.FirstValue = device.Name;
                            si.ThirdValue = device.Name;
                            si.FourthValue = device.Address;
                            si.IsActive = true;

                            myActivity.RunOnUiThread(() =>
                            {
                                // Checked again here, as a report of the same device may still be waiting to be added.
                                if (myActivity.ContainsDevice(si.FirstValue)) return;
                                myActivity.DeviceList.Add(si);
                                myActivity.Adapter.NotifyDataSetChanged();
                            });
                        }
                    }
                }
            }
        }
        #endregion Classes
    }
}
