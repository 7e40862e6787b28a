/*
 * Builds the device page of the TPS instrument-profile editor. It inflates the layout, looks up
 * its panels, and fills the connection-type, update-frequency and Bluetooth-device combos from the
 * host activity's profile. The three Fill methods run in a fixed order on each view build and
 * share isFirstInit, so only the first build takes its starting selections from the profile; later
 * builds reuse the positions that OnPause saved. Read-only properties expose the user's choices,
 * and two buttons start other activities for result. ReadComSettingsResult copies the returned
 * serial settings into the profile, and a nested adapter draws device rows with a single checked
 * position.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Communication;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using Surveying;
using XPAD.Instruments;
using XPAD.Settings;

namespace XPAD.Settings{
	
	public class NewProfileTPS_PageDeviceFragment : Android.Support.V4.App.Fragment {

		/// <summary>
		/// The inflated page root, replaced each time OnCreateView runs.
		/// </summary>
		public  View view;
	
		/// <summary>
		/// Host activity that owns the profile being edited, its label tables and its request
		/// codes. It is set by the constructor or, after re-creation, taken from Activity.
		/// </summary>
		private NewInstrumentProfileTPS newInstrumentProfileTPS;
		/// <summary>
		/// Holds the entries loaded by InstrumentsProfiles.LoadBTDevicesList, cast to SessionState.
		/// Positions in lstBTDevices index this list directly, because FillBTDevice builds the
		/// combo items in the same order.
		/// </summary>
		private ArrayList arrayBTDevice;			
		/// <summary>
		/// Update-frequency captions, rebuilt by FillData. UpdateFreq uses their count as the upper
		/// bound for the selected position.
		/// </summary>
		private ArrayList arrayStringUpdateUnits;
	   
		private PanelLabelInput instrumentName;			
		private LinearLayout libConnectionType;
		private PanelComboInput conectionType;			
		private IconButton btnSettings;					
		private PanelComboInput lstBTDevices;			
		private LinearLayout libBluetooth;
		private TextView btnBTFind;
		private LinearLayout libUpdateFreq;		
		private PanelComboInput panelUpdateFreq;			
		private PanelLabelInput panelTiltAxisOffset;			
		private PanelSwitchInput switchInvertVA;
		
		/// <summary>
		/// Combo positions used whenever a spinner is filled. They start at 0 and are set from the
		/// profile on the first build. OnPause overwrites them with the current selections, so a
		/// rebuilt view reopens on the same entries.
		/// </summary>
		private int mInitBTDeviceIndex = 0;
		private int mInitUpdateFreqIndex = 0;
		private int mInitConnectionType = 0;

		/// <summary>
		/// Stays true until FillBTDevice finishes its first pass. While it holds, FillData and
		/// FillCommunicationType derive their positions from the profile rather than from saved
		/// selections.
		/// </summary>
		private bool isFirstInit = true;
		private ArrayList ConnectionItems;
		
		public NewProfileTPS_PageDeviceFragment():base(){
		}
		/// <summary>
		/// This constructor allocates the lists that the Fill methods and properties use. After the
		/// parameterless one, which Android uses when it re-creates the page, OnCreateView takes
		/// the host activity and allocates them.
		/// </summary>
		public NewProfileTPS_PageDeviceFragment(NewInstrumentProfileTPS ma):base(){
			newInstrumentProfileTPS = ma;
			arrayBTDevice = new ArrayList();
			arrayStringUpdateUnits = new ArrayList();	
			ConnectionItems = new ArrayList();
		}
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState){
			// These ??= steps cover re-creation through the parameterless constructor, where no
			// field was set. After construction with the activity, they change nothing.
			newInstrumentProfileTPS ??= (NewInstrumentProfileTPS)Activity;
			arrayBTDevice ??= new ArrayList();
			arrayStringUpdateUnits ??= new ArrayList();
			ConnectionItems ??= new ArrayList();
			view = inflater.Inflate(Resource.Layout.NewProfileTPS_DeviceLayout, container, false);

			instrumentName = view.FindViewById<PanelLabelInput>(Resource.Id.NewProfileTPS_Page_Device_InstrumentName);
			instrumentName.Caption = this.newInstrumentProfileTPS.TabTitles[MIRITIA.ResString.Profile_InstrumentName];
			 
			libConnectionType = view.FindViewById<LinearLayout>(Resource.Id.NewProfileTPS_Page_Device_Conection_Layout);

			conectionType = view.FindViewById<PanelComboInput>(Resource.Id.NewProfileTPS_Page_Device_networkType_Combo);
			conectionType.Caption=this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_Port];
			// The combo is hidden here, and nothing in this class shows it again. It is still
			// filled, and CommunicationType still reads its position.
			conectionType.Visibility = ViewStates.Gone;
			conectionType.ComboComponent.SetDialogStyle(1);
			// OnItemSelected keeps IsBluetooth and the settings button in step with the chosen
			// position.
			conectionType.ComboComponent.ItemSelected+=OnItemSelected;
			
			btnSettings = view.FindViewById<IconButton>(Resource.Id.NewProfileTPS_Page_Device_Conection_SettingsButton);
			btnSettings.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.BtnSettingsInstance), null, null, null);
			btnSettings.Click+=OnBtnSettingsClick;
			// Starts hidden; only OnItemSelected shows it, for positions 2 and 3.
			btnSettings.Visibility = ViewStates.Gone;

			lstBTDevices = view.FindViewById<PanelComboInput>(Resource.Id.NewProfileTPS_Page_Device_Conection_deviceList);
			lstBTDevices.Caption=this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_Port];
			lstBTDevices.ComboComponent.SetDialogStyle(1); 
			
			libBluetooth = view.FindViewById<LinearLayout>(Resource.Id.NewProfileTPS_Page_Device_Bluetooth_Layout);
			
			btnBTFind = view.FindViewById<TextView>(Resource.Id.NewProfileTPS_Page_Device_Bluetooth_find_btn);
			btnBTFind.Text=this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_Btn_BTFind];
			btnBTFind.Click+=OnBtnBTFindClick;


			panelTiltAxisOffset = view.FindViewById<PanelLabelInput>(Resource.Id.NewProfileTPS_Page_Device_Panel_TiltAxisOffset);
			panelTiltAxisOffset.Caption=this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_TPS_TiltAxisOffset];
				
			libUpdateFreq = view.FindViewById<LinearLayout>(Resource.Id.NewProfileTPS_Page_Device_Conection_UpdateFreq_Layout);
			
			panelUpdateFreq = view.FindViewById<PanelComboInput>(Resource.Id.NewProfileTPS_Page_Device_Conection_Panel_UpdateFreq);

			// The first three entries are always present. Their order has to match the positions
			// used by OnItemSelected, FillCommunicationType and CommunicationType. The list is
			// cleared first, so a rebuilt view does not append the entries again.
			ConnectionItems.Clear();
			ConnectionItems.Add(StringTable.GetString2(42522));
			ConnectionItems.Add(StringTable.GetString2(42541));
			ConnectionItems.Add(StringTable.GetString2(42578));
			// A fourth entry is added only when the controller model value equals 6 and one of the
			// two license checks passes. Otherwise the combo offers three entries.
			if ((int)MIRITIA.Core.Utils.ControllerModel == 6) {
				if(LicenseManager.GetFeatureFlags()[LicenseManager.FeatureFive] > 4 || LicenseManager.IsFeatureNine()) {
					ConnectionItems.Add(StringTable.GetString2(42621));
				}
			}

			// A hidden extra panel; only its label caption is set here.
			LinearLayout extraLayout = view.FindViewById<LinearLayout>(ResourceIds.GetInt(224959));
			extraLayout.Visibility = ViewStates.Gone;
			PanelLabelInput extraLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(224967));
			extraLabel.Caption = StringTable.GetString2(42654);

			switchInvertVA = view.FindViewById<PanelSwitchInput>(Resource.Id.NewProfileTPS_Page_Device_Panel_InvertVA);
            switchInvertVA.Caption = "Invertir valor vertical";

			int instrumentId = this.newInstrumentProfileTPS.InstrumentId;
			// Only these instrument ids make the page show the invert switch and the frequency
			// separator. For any other id, both keep the visibility they were inflated with.
			if (instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_GEOCOM
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_GEOCOM_ZOOM2550
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_GEOCOM_ZOOM35
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_GSIONLINE
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZIPP20
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM40
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80
				|| instrumentId == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90
				|| instrumentId == InstrumentsProfiles.ID_TPS_ALRINOR_FLEXLINEPLUS
				|| instrumentId == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOM
				|| instrumentId == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOM_1200
				|| instrumentId == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOMAUTO) {
				switchInvertVA.Visibility = ViewStates.Visible;
				panelUpdateFreq.Separator_Visibility = ViewStates.Visible;
			}
			
			// The order matters: FillBTDevice clears isFirstInit, so it must run last. Otherwise
			// FillData and FillCommunicationType would skip reading the profile on the first
			// build.
			FillData();
			FillCommunicationType();
			FillBTDevice();
				
			return view;
			
		}

		/// <summary>
		/// The positions are saved after base.OnPause. The next OnCreateView, where isFirstInit is
		/// already false, then puts each combo back on the entry the user left.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			mInitBTDeviceIndex = lstBTDevices.ComboComponent.SelectedItemPosition;
			mInitUpdateFreqIndex = panelUpdateFreq.ComboComponent.SelectedItemPosition;
			mInitConnectionType = conectionType.ComboComponent.SelectedItemPosition;
		}
		
		
		
		/// <summary>
		/// Opens the Bluetooth manager for result with the host's BluetoothRequestCode, so Android
		/// delivers the result to that activity. The slot flag is added only while IsBluetooth is
		/// true.
		/// </summary>
		private void OnBtnBTFindClick(object sender, EventArgs e){
			Intent intent = new Intent(this.Activity, typeof(BTManagerActivity));
			if (this.newInstrumentProfileTPS.IsBluetooth == true) { 
				Intent intent0 = intent.PutExtra(BTManagerActivity.PARAM_USE_BTLRSLOT, true);
			}
			((Activity)this.Activity).StartActivityForResult(intent, this.newInstrumentProfileTPS.BluetoothRequestCode);
			
		}
		
		/// <summary>
		/// Rebuilds the three frequency captions and picks the starting position. It also sets page
		/// visibility from the instrument id and the invert switch from the profile settings.
		/// </summary>
		public void FillData(){
			arrayStringUpdateUnits.Clear();
			int index0 = arrayStringUpdateUnits.Add(this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_UNITS_1000]);
			int index1 = arrayStringUpdateUnits.Add(this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_UNITS_3000]);
			arrayStringUpdateUnits.Add(this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_UNITS_6000]); 

			// This method always hides the frequency panel, although its combo is still filled and
			// UpdateFreq reads it.
			libUpdateFreq.Visibility = ViewStates.Gone;
			// Only the first pass maps the profile's UpdateFrequency to a position: UVALUE_1_HZ
			// picks 2, UVALUE_3_HZ picks 3, and any other value picks 1. Later passes keep
			// whatever OnPause saved.
			if (isFirstInit) {
				int act = ((InstrumentProfileTPS)this.newInstrumentProfileTPS.Profile).TPSSettings.UpdateFrequency;
				if (act == InstrumentProfileTPS.UVALUE_1_HZ && arrayStringUpdateUnits.Count >= 2) {
					mInitUpdateFreqIndex = 2;
				}
				else if (act == InstrumentProfileTPS.UVALUE_3_HZ && arrayStringUpdateUnits.Count >= 3) {
					mInitUpdateFreqIndex = 3;
				}else{
					mInitUpdateFreqIndex = 1;
				}


			}
			panelUpdateFreq.ComboComponent.SetSpinner(this.newInstrumentProfileTPS.Labels[MIRITIA.ResString.Profile_UpdateFrequency], arrayStringUpdateUnits, mInitUpdateFreqIndex);
			// The manual profile hides the connection and instrument-name panels; any other id
			// shows them.
			if (this.newInstrumentProfileTPS.InstrumentId == InstrumentsProfiles.ID_TPS_MANUAL) {
				libConnectionType.Visibility = ViewStates.Gone;
				instrumentName.Visibility = ViewStates.Gone;
			} else {
				libConnectionType.Visibility = ViewStates.Visible;
				instrumentName.Visibility = ViewStates.Visible;
			}
			switchInvertVA.SwitchComponent.Checked = ((InstrumentProfileTPS)this.newInstrumentProfileTPS.Profile).TPSSettings.InvertVA;
		}
		
		/// <summary>
		/// Reloads the devices and lists their FirstValue names. It then chooses the starting
		/// position and shows the Bluetooth panel only when at least one device exists.
		/// </summary>
		public void FillBTDevice(){
			arrayBTDevice.Clear();
			InstrumentsProfiles.LoadBTDevicesList(arrayBTDevice);
			
			ArrayList list = new ArrayList();
			for (int i = 0; i < arrayBTDevice.Count; i++) {
				int index1 = list.Add(((SessionState)arrayBTDevice[i]).FirstValue);
			}

			// On the first pass, the profile's stored BTDevice is selected by name and
			// initialisation is marked done. On later passes, the last entry is chosen when the
			// host reports BtDeviceSelected; otherwise the saved position stays.
			if (isFirstInit) {
				isFirstInit = false;
				mInitBTDeviceIndex = list.IndexOf(this.newInstrumentProfileTPS.Profile.ComSettings.BTDevice);				
			} else {
				if(this.newInstrumentProfileTPS.BtDeviceSelected) mInitBTDeviceIndex = list.Count - 1;
			}
			// IndexOf gives -1 when the stored name is absent, and Count - 1 gives -1 for an empty
			// list; both become 0. For example, a stored name missing from a three-entry list
			// gives -1, which selects the first device.
			if (mInitBTDeviceIndex < 0) mInitBTDeviceIndex = 0;


			if (list.Count > 0) {
				libBluetooth.Visibility = ViewStates.Visible;
				lstBTDevices.ComboComponent.SetSpinner(lstBTDevices.Caption, list, mInitBTDeviceIndex);
				lstBTDevices.Visibility = ViewStates.Visible;
			} else {
				libBluetooth.Visibility = ViewStates.Gone;
				lstBTDevices.Visibility = ViewStates.Gone;
			}
		}
		
		/// <summary>
		/// Every selection clears IsBluetooth first, so only position 0 leaves it true. Positions 2
		/// and 3 show the settings button, while 0, 1 and 4 onward hide it. For example, position 1
		/// leaves IsBluetooth false and the button hidden.
		/// </summary>
		private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) {
				this.newInstrumentProfileTPS.IsBluetooth = false;
				if (e.Position > 1 && e.Position < 4) {
					btnSettings.Visibility = ViewStates.Visible;
				}else{
					btnSettings.Visibility = ViewStates.Gone;
					if (e.Position == 0) {
						this.newInstrumentProfileTPS.IsBluetooth = true;
					}
				}
		}
		
		/// <summary>
		/// On the first pass, the stored PortType maps Usb_Serial to 0 and BlueTooth to 1. Any
		/// other type maps to 2 when the host's IsBluetooth is set and more than two items exist,
		/// else to 0. Later passes reuse the saved position.
		/// </summary>
		public void FillCommunicationType(){
			if (isFirstInit) {
				if ((int)this.newInstrumentProfileTPS.Profile.ComSettings.PortType == (int)PortType.Usb_Serial) {
					mInitConnectionType = 0;
				} else if ((int)this.newInstrumentProfileTPS.Profile.ComSettings.PortType == (int)PortType.BlueTooth) {
					mInitConnectionType = 1;
				} else { 
					if (this.newInstrumentProfileTPS.IsBluetooth) { 
						if (ConnectionItems.Count > 2) { 
							mInitConnectionType = 2;
						} else {
							mInitConnectionType = 0;
						}
					} else {
						mInitConnectionType = 0; 
					}
				}
			} 

			// A position saved while nothing was selected is -1; it is clamped to 0 before the
			// combo is filled.
			if (mInitConnectionType < 0) mInitConnectionType = 0;

			conectionType.ComboComponent.SetSpinner(conectionType.Caption, ConnectionItems, mInitConnectionType);
		}
		
		/// <summary>
		/// Passes the profile's four current serial values to the settings editor. It starts that
		/// editor from the host activity, which receives the result under DeviceRequestCode.
		/// </summary>
		private void OnBtnSettingsClick(object sender, EventArgs e){			
			Intent intent = new Intent(this.Activity, typeof(ComSettingsActivity));
			Intent intent0 = intent.PutExtra(ComSettingsActivity.PARAM_COM_SETTINGS_BAUDRATE, this.newInstrumentProfileTPS.Profile.ComSettings.BaudRate);
			Intent intent1 = intent.PutExtra(ComSettingsActivity.PARAM_COM_SETTINGS_PARITY, this.newInstrumentProfileTPS.Profile.ComSettings.Parity);
			Intent intent2 = intent.PutExtra(ComSettingsActivity.PARAM_COM_SETTINGS_DATABITS, this.newInstrumentProfileTPS.Profile.ComSettings.DataBits);
			Intent intent3 = intent.PutExtra(ComSettingsActivity.PARAM_COM_SETTINGS_STOPBITS, this.newInstrumentProfileTPS.Profile.ComSettings.StopBits);
			((Activity)this.newInstrumentProfileTPS).StartActivityForResult(intent, this.newInstrumentProfileTPS.DeviceRequestCode);
		}
		
		
		/// <summary>
		/// Copies the four serial values from a returned intent into the profile. A missing extra
		/// falls back to 115200 baud, parity 0, 8 data bits and stop bits 0. The intent must not be
		/// null, since its getters are called directly.
		/// </summary>
		internal void ReadComSettingsResult(Intent data)
		{
			this.newInstrumentProfileTPS.Profile.ComSettings.BaudRate = data.GetIntExtra(ComSettingsActivity.PARAM_COM_SETTINGS_BAUDRATE, 115200);
			this.newInstrumentProfileTPS.Profile.ComSettings.Parity = data.GetShortExtra(ComSettingsActivity.PARAM_COM_SETTINGS_PARITY, 0);
			this.newInstrumentProfileTPS.Profile.ComSettings.DataBits = data.GetShortExtra(ComSettingsActivity.PARAM_COM_SETTINGS_DATABITS, 8);
			this.newInstrumentProfileTPS.Profile.ComSettings.StopBits = data.GetShortExtra(ComSettingsActivity.PARAM_COM_SETTINGS_STOPBITS, 0);			
		}
		
		/// <summary>
		/// Returns the FirstValue of arrayBTDevice at the combo's position. It gives an empty
		/// string when nothing is selected or the position lies past the list, for example -1, or a
		/// list emptied by a reload.
		/// </summary>
		public string DeviceName {
			get { return lstBTDevices.ComboComponent.SelectedItemPosition >= 0 && lstBTDevices.ComboComponent.SelectedItemPosition < arrayBTDevice.Count ? ((SessionState)arrayBTDevice[lstBTDevices.ComboComponent.SelectedItemPosition]).FirstValue : ""; }
		}
		/// <summary>
		/// Uses the same lookup as DeviceName but returns FourthValue, the value the adapter shows
		/// as a row's address text.
		/// </summary>
		public string Address{
			get { return lstBTDevices.ComboComponent.SelectedItemPosition >= 0 && lstBTDevices.ComboComponent.SelectedItemPosition < arrayBTDevice.Count ? ((SessionState)arrayBTDevice[lstBTDevices.ComboComponent.SelectedItemPosition]).FourthValue : ""; }
		}
		
		/// <summary>
		/// Returns the selected position itself, not a frequency value; out-of-range positions give
		/// 0.
		/// </summary>
		public int UpdateFreq{
			get { return panelUpdateFreq.ComboComponent.SelectedItemPosition >= 0 && panelUpdateFreq.ComboComponent.SelectedItemPosition < arrayStringUpdateUnits.Count ? panelUpdateFreq.ComboComponent.SelectedItemPosition : 0; }
		}

        public bool InvertVA
        {
            get { return switchInvertVA.SwitchComponent.Checked; }
        }

        /// <summary>
        /// When USB connections are allowed, the connection position maps back: 0 gives Usb_Serial,
        /// 1 gives BlueTooth, and any higher position gives Usb_Bluetooth. Otherwise, including a
        /// negative position, the result is None.
        /// </summary>
        public PortType CommunicationType{
			get { 		
				if (MIRITIA.Communication.USBPort.AllowUSBConnection) {
					if (conectionType.ComboComponent.SelectedItemPosition >= 0 && panelUpdateFreq.ComboComponent.SelectedItemPosition < arrayStringUpdateUnits.Count) {
						if (conectionType.ComboComponent.SelectedItemPosition == 0) {
							return PortType.Usb_Serial;
						} else if (conectionType.ComboComponent.SelectedItemPosition == 1) {
							return PortType.BlueTooth;
						} else {
							return PortType.Usb_Bluetooth;
						}
					}
				}
				return PortType.None;

			}
		}

        /// <summary>
        /// List adapter for Bluetooth device rows. Each row shows a SessionState's FirstValue and
        /// FourthValue, with a background chosen from a single checked position.
        /// </summary>
        private class BtDeviceAdapter : BaseAdapter<SessionState> {

			private Activity context;
			private ArrayList items;
			private TextView textViewName, textViewAddress;

			/// <summary>
			/// Checked flags keyed by position; SetItemChecked keeps at most one entry.
			/// </summary>
			private Android.Util.SparseBooleanArray mSelectedItemsIds;
			
			public BtDeviceAdapter (Activity context, Context _cont, ArrayList items) : base () {
				this.context = context;
				this.items = items;
				mSelectedItemsIds = new SparseBooleanArray ();
			}
			
			/// <summary>
			/// Item ids are plain positions, so they change whenever the list order changes.
			/// </summary>
			public override long GetItemId (int position) { 
				return position; 
			}
			
			public override SessionState this [int position] {  
				get { return items [position] as SessionState; }
			}
			
			public override int Count {
				get { return items.Count; }
			}

			public SparseBooleanArray GetCheckedStates () {
				return mSelectedItemsIds;
			}
			
			/// <summary>
			/// Reuses convertView when Android passes one and inflates a new row otherwise. Either
			/// way, both texts and the background are set again, because a recycled row still shows
			/// the previous item's values.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent){
				View vv;
				if (convertView == null) {
					vv = context.LayoutInflater.Inflate (Resource.Layout.BTDeviceInfoItem, parent, false) as LinearLayout;
				} else {
					vv = convertView;
				}
				textViewName = vv.FindViewById<TextView> (Resource.Id.TextViewName);
				textViewAddress = vv.FindViewById<TextView> (Resource.Id.TextViewAddress);
				
				SessionState item = items [position] as SessionState;
				textViewName.Text = item.FirstValue;
				textViewAddress.Text = item.FourthValue;

				if (mSelectedItemsIds != null && mSelectedItemsIds.Get (position)) {
					vv.SetBackgroundResource (Resource.Drawable.custom_list_selector_item_checked);
				} else {
					vv.SetBackgroundResource (Resource.Drawable.custom_list_selector_item_unchecked);	
				}
				return vv;
			}
			
			/// <summary>
			/// Clearing before Put keeps a single selection: checking 2 after 0 leaves only 2
			/// flagged, and passing false leaves no row checked. The notify call then redraws the
			/// rows.
			/// </summary>
			public void SetItemChecked (int position, bool value) {
				mSelectedItemsIds.Clear ();
				mSelectedItemsIds.Put (position, value);

				this.NotifyDataSetChanged ();
			}
		}
	}
}
