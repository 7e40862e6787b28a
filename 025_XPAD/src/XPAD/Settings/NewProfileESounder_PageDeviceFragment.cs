/*
 * Builds the device page of the echo sounder profile editor. It fills one spinner with the stored
 * Bluetooth devices and another with communication port types, and exposes the chosen device name,
 * address and port type as properties. OnCreateView must call FillCommunicationType before
 * FillBTDevice: both read the bFirst flag, but only FillBTDevice clears it, so the port type is
 * taken from the profile only on that first pass. On later fills the device selection comes from
 * the index stored in OnPause, or moves to the last list entry when the host reports a Bluetooth
 * device. Serial settings go out to ComSettingsActivity and come back through
 * ApplyComSettingsResult, which writes them into the shared profile.
 */
using System;
using System.Linq;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;

using MIRITIA.Instruments;

using XPAD.Instruments;
using MIRITIA.Components.UI;
using Android.Bluetooth;
using MIRITIA.Communication;

using Surveying;

namespace XPAD.Settings
{
	public class NewProfileESounder_PageDeviceFragment : Android.Support.V4.App.Fragment
	{
		public View view;
		NewInstrumentProfileESounder activity;

		ArrayList deviceitems;
		ArrayList deviceaddresses;
		PanelLabelInput edtName;
		PanelComboInput cbDevice;
		LinearLayout llBTDevice;
		TextView txtBTSettings;
		PanelComboInput cbCommType;
		IconButton btnComSettings;
		int communicationType;
		ArrayList pairedDeviceValues;
		int deviceIndex;
		/// <summary>
		/// True until the first FillBTDevice run, so both fill methods seed their selection from
		/// the profile once and afterwards keep the fragment's own state.
		/// </summary>
		bool bFirst;


		public NewProfileESounder_PageDeviceFragment ()
		{
			bFirst = true;
		}

		/// <summary>
		/// The host activity supplies the profile, the captions and the request codes that every
		/// handler below uses.
		/// </summary>
		public NewProfileESounder_PageDeviceFragment (NewInstrumentProfileESounder ma) : base ()
		{
			bFirst = true;
			activity = ma;
			deviceitems = new ArrayList ();
			deviceaddresses = new ArrayList ();
			pairedDeviceValues = new ArrayList ();
		}

		public override View OnCreateView (LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			view =  inflater.Inflate (Resource.Layout.newinstrument_general_eso_device, container, false);

			edtName = view.FindViewById<PanelLabelInput> (Resource.Id.edtName);
			edtName.Caption = activity.TabTitles [(int)NewInstrumentProfileESounder.CaptionsName.aInstrumentName];
			cbDevice = view.FindViewById<PanelComboInput> (Resource.Id.cbDevice);
			cbDevice.Caption = activity.Strings [(int)NewInstrumentProfileESounder.CaptionsName.device];
			cbDevice.ComboComponent.SetDialogStyle (Resource.Style.Theme_PanelDialog);
			llBTDevice = view.FindViewById <LinearLayout> (Resource.Id.txtBTdevice_view );
			txtBTSettings = view.FindViewById<TextView> (Resource.Id.txtBTSettings);
			txtBTSettings.Text = activity.Strings [(int)NewInstrumentProfileESounder.CaptionsName.device];
			txtBTSettings.Click += txtBTSettingsOnClick;

			cbCommType = view.FindViewById<PanelComboInput> (Resource.Id.cbCommType);
			cbCommType.Caption =activity.Strings [(int)NewInstrumentProfileESounder.CaptionsName.aCommunPortType];
			cbCommType.Visibility =ViewStates.Gone;
			cbCommType.ComboComponent.SetDialogStyle (Resource.Style.Theme_PanelDialog);
			cbCommType.ComboComponent.ItemSelected += CbSite_ItemSelected;
			btnComSettings = view.FindViewById<IconButton> (Resource.Id.btnComSettings);
			btnComSettings.SetCompoundDrawablesWithIntrinsicBounds (Resources.GetDrawable (Resource.Drawable.ic_settings_dark), null, null, null);
			btnComSettings.Click += btnComSettingsOnClick;
			btnComSettings.Visibility = ViewStates.Gone;

			// Spinner items in display order: position 0 Bluetooth, 1 USB, 2 camera.
			// CbSite_ItemSelected and CommunicationType both read the selection by these
			// positions.
			pairedDeviceValues.Add (Resource.String.lblnewinstrumentconstructor06communportbt);
			pairedDeviceValues.Add (Resource.String.lblnewinstrumentconstructor06communportusb); 
			pairedDeviceValues.Add (Resource.String.lblnewinstrumentconstructor06communportcamera); 


			FillCommunicationType ();
			FillBTDevice ();

			return view;
		}

		public override void OnPause ()
		{
			base.OnPause ();

			// Stores the selection so that a later FillBTDevice, when the view is rebuilt,
			// restores it instead of the profile value.
			deviceIndex = cbDevice.ComboComponent.SelectedItemPosition;
		}


		void txtBTSettingsOnClick (object sender, EventArgs e)
		{
			// Started through the host activity with BluetoothRequestCode, so the result goes to
			// the activity's OnActivityResult rather than to this fragment.
			Intent intent = new Intent (Activity, typeof(BTManagerActivity));
			Activity.StartActivityForResult (intent, activity.BluetoothRequestCode);
		}


		public void FillBTDevice ()
		{
			// Reloads the stored device list on each call, so devices added in the Bluetooth
			// manager appear on the next fill.
			deviceitems.Clear ();
			InstrumentsProfiles.LoadBTDevicesList (deviceitems);


			ArrayList names = new ArrayList ();
			for (int i = 0; i < deviceitems.Count; i++) {
				names.Add (((SessionState)deviceitems [i]).FirstValue);
			}
			// The first pass selects the device whose name matches the profile's BTDevice; for
			// example, names [A, B, C] with BTDevice "B" give index 1. Later passes choose the
			// last entry if the host has a Bluetooth device, and otherwise keep the index saved in
			// OnPause.
			if (bFirst) {
				bFirst = false;
				deviceIndex = names.IndexOf (activity.Profile.ComSettings.BTDevice);
			} else if (activity.HasBluetoothDevice) {
				deviceIndex = names.Count - 1;
			}
			// IndexOf returns -1 when the profile device is not in the list; that value, like any
			// other negative index, falls back to the first entry.
			if (deviceIndex < 0) {
				deviceIndex = 0;
			}
				


			// With no stored devices, both the device combo and its container are hidden, and
			// SetSpinner is not called with an empty list.
			if (names.Count > 0) {
				llBTDevice.Visibility = ViewStates.Visible;
				cbDevice.ComboComponent.SetSpinner (cbDevice.Caption, names, deviceIndex);
				cbDevice.Visibility= ViewStates.Visible;
			} else {
				llBTDevice.Visibility = ViewStates.Gone;
				cbDevice.Visibility= ViewStates.Gone;
			}

		}
		public void FillCommunicationType ()
		{
			// Set spinner communication type

			if (bFirst) {
				// Maps the profile port type to a spinner position: Bluetooth and Serial go to
				// their own entries, and every other type goes to the camera entry.
				if (((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.PortType == MIRITIA.Communication.PortType.BlueTooth) {
					communicationType = (int)NewInstrumentProfileESounder.NewInstrumentCommunType.BLUETOOTH;
				} else if (((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.PortType == MIRITIA.Communication.PortType.Serial) {
					communicationType = (int)NewInstrumentProfileESounder.NewInstrumentCommunType.SERIALPORT;
				} else {
					communicationType = (int)NewInstrumentProfileESounder.NewInstrumentCommunType.CAMERA;
				}
			}
			// A negative value falls back to Bluetooth. After the first pass nothing reassigns
			// communicationType, so the earlier position is reused.
			if (communicationType < 0) {
				communicationType = (int)NewInstrumentProfileESounder.NewInstrumentCommunType.BLUETOOTH;
			}

			cbCommType.ComboComponent.SetSpinner (cbCommType.Caption, pairedDeviceValues, communicationType);
		}

		void CbSite_ItemSelected (object sender, AdapterView.ItemSelectedEventArgs e)
		{

			// The settings button is shown only for positions 1 and 2; position 0 and any position
			// from 3 up hide it.
			if (e.Position > 0) {
				if (e.Position < 3) {
					btnComSettings.Visibility = ViewStates.Visible;
				} else {
					btnComSettings.Visibility = ViewStates.Gone;
				}
			} else {
				btnComSettings.Visibility = ViewStates.Gone;
			}
		}

		void btnComSettingsOnClick (object sender, EventArgs e)
		{
			// Passes the profile's current baud rate, parity, data bits and stop bits so the
			// settings screen opens with them. It is started through the host with
			// DeviceRequestCode.
			Intent intent = new Intent (Activity, typeof(ComSettingsActivity));
			intent.PutExtra (ComSettingsActivity.PARAM_COM_SETTINGS_BAUDRATE, ((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.BaudRate);
			intent.PutExtra (ComSettingsActivity.PARAM_COM_SETTINGS_PARITY, ((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.Parity);
			intent.PutExtra (ComSettingsActivity.PARAM_COM_SETTINGS_DATABITS, ((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.DataBits);
			intent.PutExtra (ComSettingsActivity.PARAM_COM_SETTINGS_STOPBITS, ((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.StopBits);
			activity.StartActivityForResult (intent, activity.DeviceRequestCode);
		}




		/// <summary>
		/// Copies the four serial values from the result into the profile's ComSettings; any
		/// missing extra is read as 0.
		/// </summary>
		internal void ApplyComSettingsResult (Intent data)
		{
			((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.BaudRate = data.GetIntExtra (ComSettingsActivity.PARAM_COM_SETTINGS_BAUDRATE, 0);
			((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.Parity = data.GetShortExtra (ComSettingsActivity.PARAM_COM_SETTINGS_PARITY, 0);
			((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.DataBits = data.GetShortExtra (ComSettingsActivity.PARAM_COM_SETTINGS_DATABITS, 0);
			((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)activity.Profile).ComSettings.StopBits = data.GetShortExtra (ComSettingsActivity.PARAM_COM_SETTINGS_STOPBITS, 0);
		}



		/// <summary>
		/// Returns the FirstValue of the stored entry at the selected position, or an empty string
		/// when nothing is selected (-1) or the position lies outside deviceitems.
		/// </summary>
		public string DeviceName {
			get {
				if (cbDevice.ComboComponent.SelectedItemPosition >= 0) {
					if (cbDevice.ComboComponent.SelectedItemPosition < deviceitems.Count) {
						return ((SessionState)deviceitems [cbDevice.ComboComponent.SelectedItemPosition]).FirstValue;
					}
				}
				return "";
			}
		}
		/// <summary>
		/// Applies the same bounds checks as DeviceName but returns the entry's FourthValue.
		/// </summary>
		public string Address {
			get {
				if (cbDevice.ComboComponent.SelectedItemPosition >= 0) {
					if (cbDevice.ComboComponent.SelectedItemPosition < deviceitems.Count) {
						return ((SessionState)deviceitems [cbDevice.ComboComponent.SelectedItemPosition]).FourthValue;
					}
				}
				return "";
			}
		}
			
		/// <summary>
		/// When USB connections are not allowed this is always BlueTooth. When they are, position 1
		/// gives Usb_Serial, position 2 gives Usb_Bluetooth, and any other position, including no
		/// selection, gives BlueTooth.
		/// </summary>
		public PortType CommunicationType {
			get {
				if (MIRITIA.Communication.USBPort.AllowUSBConnection) {
					if (cbCommType.ComboComponent.SelectedItemPosition >= 0) {
						if (cbCommType.ComboComponent.SelectedItemPosition == 1) {
							return PortType.Usb_Serial;
						} else if (cbCommType.ComboComponent.SelectedItemPosition == 2) { 
							return PortType.Usb_Bluetooth;
						} else {
							return PortType.BlueTooth;
						}
					} else {  
						return PortType.BlueTooth;
					}
				} else {
					return PortType.BlueTooth;
				}
			}
		}

		/// <summary>
		/// List adapter for device entries that tracks which row is highlighted in selectedItems.
		/// </summary>
		private class BluetoothDeviceAdapter : BaseAdapter<BluetoothProfile>
		{
			Activity context;
			ArrayList data;
			TextView txtName;
			TextView txtAddress;

			SparseBooleanArray selectedItems;

			public BluetoothDeviceAdapter (Activity context, Context ctx, ArrayList btDevices) : base ()
			{
				this.context = context;
				data = btDevices;
				selectedItems = new SparseBooleanArray ();
			}

			public override long GetItemId (int position)
			{
				return position;
			}

			public override BluetoothProfile this [int position] {
				get {
					return data [position] as BluetoothProfile;  
				}
			}

			public override int Count {
				get {
					return data.Count;
				}
			}

			public SparseBooleanArray GetCheckedStates ()
			{
				return selectedItems;
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				View view = convertView;

				// Reuses the recycled row view when one is passed in, and inflates a new row only
				// otherwise.
				if (view == null) {
					view = context.LayoutInflater.Inflate (Resource.Layout.bt_manager_items, parent, false) as LinearLayout;
				}

				txtName = view.FindViewById<TextView> (Resource.Id.lblBTDeviceName);
				txtAddress = view.FindViewById<TextView> (Resource.Id.lblBTDeviceAddress);

				// Each row reads its entry as a SessionState, showing FirstValue as the name and
				// FourthValue as the address.
				SessionState item = data [position] as SessionState;

				txtName.Text = item.FirstValue;
				txtAddress.Text = item.FourthValue;

				if (selectedItems != null && selectedItems.Get (position)) {
					view.SetBackgroundResource (Resource.Color.XPAD_OptionSelected);
				} else {
					view.SetBackgroundResource (Resource.Color.XPAD_transparenteClaro);
				}


				return view;
			}

			public void SetItemChecked (int position, bool value)
			{
				// Clearing first keeps at most one row marked, and the notification redraws every
				// row's background.
				selectedItems.Clear ();
				selectedItems.Put (position, value);
				this.NotifyDataSetChanged ();
			}
		}
	}
}
