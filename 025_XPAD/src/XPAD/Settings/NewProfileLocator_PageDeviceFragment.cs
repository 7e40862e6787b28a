/*
 * A page fragment of the profile locator that lists Bluetooth devices in a combo and offers a link
 * to a device manager screen. OnCreateView binds the layout and then calls FillBTDevice.
 * FillBTDevice loads SessionState entries through InstrumentsProfiles.LoadBTDevicesList, builds a
 * list of their names and picks the starting selection. OnPause stores the combo position in
 * devicePosition, and the next FillBTDevice keeps it unless the first-load flag or the locator's
 * BtDeviceSelected flag sets a new one. DeviceName and Address read the selected entry and return
 * an empty string when the selection is outside the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using XPAD.Instruments;

using Android.Net;
using Android.Support.V4.App;
using Android.Util;
using MIRITIA.Instruments;

using Surveying;

namespace XPAD.Settings
{
    public class NewProfileLocator_PageDeviceFragment : Android.Support.V4.App.Fragment 
    {
        /// <summary>
        /// Binds entries of an ArrayList to rows that show a name and an address, and highlights at
        /// most one row through checkedStates.
        /// </summary>
        private class BtDeviceAdapter : BaseAdapter<Android.Bluetooth.BluetoothProfile>
        {
            Activity activity;
            ArrayList list;
            TextView txtName;
            TextView txtAddress;
            /// <summary>
            /// Keyed by row position; after SetItemChecked it holds exactly one entry.
            /// </summary>
            Android.Util.SparseBooleanArray checkedStates;


            /// <summary>
            /// The adapter keeps a reference to objects rather than a copy, so changes to that list
            /// show up after NotifyDataSetChanged.
            /// </summary>
            public BtDeviceAdapter(Activity context, Android.Content.Context context1,
                ArrayList objects)
            {
                activity = context;
                list = objects;
                checkedStates = new Android.Util.SparseBooleanArray();
            }

            /// <summary>
            /// The ID is just the position, so an ID follows the row slot and not the device if the
            /// list changes.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            public override Android.Bluetooth.BluetoothProfile this[int position]
            { 
                get { return list[position] as Android.Bluetooth.BluetoothProfile; }
            }

            public override int Count
            {
                get { return list.Count; }
            }

            public SparseBooleanArray GetCheckedStates()
            { 
                return checkedStates; 
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View itemView;

                // Android passes a recycled row in convertView when it has one; a new row is
                // inflated only when it does not.
                if (convertView == null)
                {
                    itemView = activity.LayoutInflater.Inflate(ResourceIds.GetInt(350659), parent,
                        ResourceIds.GetInt(350663) != 0) as LinearLayout;
                }
                else
                {
                    itemView = convertView;
                }

                // These fields are overwritten for every row drawn, so afterwards they refer only
                // to the last row rendered.
                txtName = itemView.FindViewById<TextView>(ResourceIds.GetInt(350667));
                txtAddress = itemView.FindViewById<TextView>(ResourceIds.GetInt(350671));

                // FirstValue is shown as the name and FourthValue as the address, the same fields
                // that DeviceName and Address read.
                SessionState device = list[position] as SessionState;
                txtName.Text = device.FirstValue;
                txtAddress.Text = device.FourthValue;

                // Both branches set a background, so a recycled row never keeps the highlight of
                // the row it showed before.
                if (checkedStates != null && checkedStates.Get(position))
                {
                    itemView.SetBackgroundResource(ResourceIds.GetInt(350675));
                }
                else
                {
                    itemView.SetBackgroundResource(ResourceIds.GetInt(350679));
                }

                return itemView;
            }

            /// <summary>
            /// Clearing first means only the latest position is recorded: checking 2 and then 5
            /// leaves only 5 marked. NotifyDataSetChanged redraws the rows so their backgrounds
            /// update.
            /// </summary>
            public void SetItemChecked(int position, bool isChecked)
            {             
                checkedStates.Clear();
                checkedStates.Put(position, isChecked);
                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// The host activity, which supplies the strings, the tab titles, the profile being edited,
        /// the manager request code and the BtDeviceSelected flag.
        /// </summary>
        private NewInstrumentProfileLocator locator;
        public View view;

        // Devices List Items
        private ArrayList devicesList;
        private ArrayList auxList;
        private MIRITIA.Components.UI.PanelLabelInput lblTitle;
        private MIRITIA.Components.UI.PanelComboInput cbDevice;
        private LinearLayout layoutDevice;
        private TextView txtManageDevices;
        /// <summary>
        /// The combo selection saved in OnPause and used again by FillBTDevice.
        /// </summary>
        private int devicePosition;
        private bool isFirstLoad = false;

        //------------------------------------------------------------------------------------------
        //       C R E A T O R 
        //------------------------------------------------------------------------------------------
        public NewProfileLocator_PageDeviceFragment() 
        {
            // This constructor, which Android uses when it re-creates the page, leaves locator and
            // the device list unset; OnCreateView takes them from the host activity.
            isFirstLoad = (0 != ResourceIds.GetInt(350651)); 
        }

        /// <summary>
        /// Allocates the lists here so that FillBTDevice can clear and fill them.
        /// </summary>
        public NewProfileLocator_PageDeviceFragment(NewInstrumentProfileLocator ma)
        {
            isFirstLoad = (0 != ResourceIds.GetInt(350655)); 

            locator = ma;

            devicesList = new ArrayList();
            auxList = new ArrayList();
        }

        //------------------------------------------------------------------------------------------

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {         
            // The ??= operators keep the values set by the two-argument constructor and fill them
            // only when the parameterless constructor was used.
            locator ??= (NewInstrumentProfileLocator)Activity;
            devicesList ??= new ArrayList();
            view = inflater.Inflate(ResourceIds.GetInt(350559), container, ResourceIds.GetInt(350563) != 0);
           
            lblTitle = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(
                ResourceIds.GetInt(350567));
            lblTitle.Caption = locator.TabTitles[ResourceIds.GetInt(350571)];


            cbDevice = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(
                ResourceIds.GetInt(350575));
            cbDevice.Caption = locator.Strings[ResourceIds.GetInt(350579)];
            cbDevice.ComboComponent.SetDialogStyle(ResourceIds.GetInt(350583));

            layoutDevice = view.FindViewById<LinearLayout>(
                ResourceIds.GetInt(350587));

            txtManageDevices = view.FindViewById<TextView>(
                ResourceIds.GetInt(350591));
            txtManageDevices.Text = locator.Strings[ResourceIds.GetInt(350595)];
            txtManageDevices.Click += new EventHandler(txtManageDevices_Click);


            // FillBTDevice sets visibility on layoutDevice and cbDevice, so it has to run after
            // those views are found.
            FillBTDevice();
            
            return view;
        }

        //------------------------------------------------------------------------------------------

        public override void OnPause()
        {
            base.OnPause();
     
            // Saved so that the next FillBTDevice call can select the same device again.
            devicePosition = cbDevice.ComboComponent.SelectedItemPosition;
        }

        //------------------------------------------------------------------------------------------

        private void txtManageDevices_Click(object sender, System.EventArgs e)
        {
            // The activity is started through the host Activity, not the fragment, so the result
            // is delivered to the host's OnActivityResult under BtManagerRequestCode.
            Intent intent = new Intent(Activity, typeof(BTManagerActivity));
            Activity.StartActivityForResult(intent, locator.BtManagerRequestCode);
        }

        //------------------------------------------------------------------------------------------

        public void FillBTDevice()
        {            
            // Cleared first so that reloading does not add duplicate entries.
            devicesList.Clear();
            InstrumentsProfiles.LoadBTDevicesList(devicesList);

            System.Collections.ArrayList deviceNames = new System.Collections.ArrayList();
           
            // Each name added is the FirstValue of the entry at i; DeviceName and Address index
            // devicesList with the combo position.
            for (int i = ResourceIds.GetInt(350599); i < devicesList.Count; i += ResourceIds.GetInt(350603))
            {
                int index = deviceNames.Add(((SessionState)devicesList[i]).FirstValue);
            }

            // se non devo automaticamente selezionare un nuovo bluetooth lo lascio in seleziona da lista
           if (isFirstLoad)
            {
                // On first load the selection comes from the profile's saved BTDevice name.
                // IndexOf returns -1 when that name is not in the list, and the check below
                // handles that.
                isFirstLoad = ResourceIds.GetInt(350607) != 0;
              
                devicePosition = deviceNames.IndexOf(locator.Profile.ComSettings.BTDevice);
            }
            else if (locator.BtDeviceSelected)
            { 
                // When the locator reports a newly selected device, the position is counted back
                // from the end of the name list by a ResourceIds offset.
                devicePosition = deviceNames.Count - ResourceIds.GetInt(350611);
            }
                      
           // A negative position, such as -1 from IndexOf, is replaced by a fallback index.
           if (devicePosition < ResourceIds.GetInt(350615)) { devicePosition = ResourceIds.GetInt(350619); }


            // The combo is filled only when the number of names is above this threshold; otherwise
            // the layout and the combo get other visibility values.
            if (deviceNames.Count > ResourceIds.GetInt(350623))
            {
                layoutDevice.Visibility = (ViewStates)ResourceIds.GetInt(350627);
                cbDevice.ComboComponent.SetSpinner(cbDevice.Caption, deviceNames, devicePosition);
                cbDevice.Visibility = (ViewStates)ResourceIds.GetInt(350631);          
            }
            else
            {
                layoutDevice.Visibility = (ViewStates)ResourceIds.GetInt(350635);
                cbDevice.Visibility = (ViewStates)ResourceIds.GetInt(350639);
            }
        }

        //------------------------------------------------------------------------------------------
        #region Get/Set properties
        //------------------------------------------------------------------------------------------

        public string DeviceName
        {
            get
            {               
                // The bounds check covers a selection left stale after the list was reloaded; in
                // that case an empty string is returned.
                if (cbDevice.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(350643) && cbDevice.ComboComponent.SelectedItemPosition < devicesList.Count)
                {
                    return ((SessionState)devicesList[cbDevice.ComboComponent.SelectedItemPosition]).FirstValue;                   
                }

                return "";
            }
        }

        //------------------------------------------------------------------------------------------

        public string Address
        {
            get
            {
                // Same range check as DeviceName, but returns the entry's FourthValue.
                if (cbDevice.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(350647) && cbDevice.ComboComponent.SelectedItemPosition < devicesList.Count)
                {
                    return ((SessionState)devicesList[cbDevice.ComboComponent.SelectedItemPosition]).FourthValue;
                }

                return "";
            }
        }

        #endregion
    }
}
