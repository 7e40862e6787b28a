/*
 * Provides the Bluetooth-device page of the new-profile screen as an Android support fragment.
 * Creating the view captions its controls from mrc, wires a button that opens BTManagerActivity
 * for a result, and fills the device combo through FillBTDevice from
 * InstrumentsProfiles.LoadBTDevicesList. The chosen position is kept in prevDevBT across pauses.
 * The first fill selects the profile's stored device; later fills pick the last entry when
 * mrc.BtDeviceChanged is set. DeviceName, Address and IsBTLE read fields of the selected list
 * entry.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using Android.Support.V4.App;
using XPADImpExp;

namespace XPAD.Settings
{
    public class NewProfile_PageDeviceFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Supplies strings, tab titles, the current profile and the request code; only the
        /// parameterized constructor assigns it.
        /// </summary>
        NewInstrumentProfile mrc;
        /// <summary>
        /// Holds Surveying.SessionState entries in the same order as the combo items, so a combo
        /// position indexes this list directly.
        /// </summary>
        System.Collections.ArrayList listbt;
        PanelLabelInput lblTypePage;
        PanelComboInput cbBTDevices;
        LinearLayout llDevBT;
        TextView btnBTSettings;
        /// <summary>
        /// Combo position to select on the next fill; OnPause saves it and FillBTDevice recomputes
        /// and clamps it.
        /// </summary>
        int prevDevBT;
        /// <summary>
        /// True only until the first FillBTDevice, so the profile's stored device is looked up
        /// once.
        /// </summary>
        bool isEdit = true;

        public NewProfile_PageDeviceFragment() : base()
        {

        }


        public NewProfile_PageDeviceFragment(NewInstrumentProfile ma)
        {
            this.mrc = ma;

            #region BTDevices

            listbt = new System.Collections.ArrayList();

            #endregion
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.newprofile_page_3, container, false);

            #region type profile

            lblTypePage = view.FindViewById<PanelLabelInput>(Resource.Id.lblTypeProfile);
            lblTypePage.Caption = mrc.TabTitles[NewInstrumentProfile.DeviceTab];
            #endregion

            #region BTDevices

            cbBTDevices = view.FindViewById<PanelComboInput>(Resource.Id.cbBTDevices);
            cbBTDevices.Caption = mrc.Strings["DeviceBTDevices"];
            cbBTDevices.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);

            btnBTSettings = view.FindViewById<TextView>(Resource.Id.btnBTSettings);
            btnBTSettings.Text = mrc.Strings["btnBTSettings"];
            btnBTSettings.Click += delegate
            {
                Intent newActivity = new Intent(this.Activity, typeof(BTManagerActivity));
                // The request goes through the hosting activity with mrc.RequestBtManager, so the
                // activity's result handler receives the outcome, not this fragment.
                this.Activity.StartActivityForResult(newActivity, mrc.RequestBtManager);
            };
            #endregion

            llDevBT = view.FindViewById<LinearLayout>(Resource.Id.llDevBT);

            // Runs last because it needs cbBTDevices and llDevBT already looked up.
            FillBTDevice();

            return view;
        }





        public override void OnPause()
        {
            base.OnPause();

            // Saved so that a recreated view reselects the same device.
            prevDevBT = cbBTDevices.ComboComponent.SelectedItemPosition;
        }

        public void FillBTDevice()
        {


            // Cleared first so that repeated fills do not duplicate entries.
            listbt.Clear();

            XPAD.Instruments.InstrumentsProfiles.LoadBTDevicesList(listbt);

            System.Collections.ArrayList listbtnames = new System.Collections.ArrayList();

            for (int i=0; i<listbt.Count;i++)
            {
                // The combo shows each entry's FirstValue, which keeps name positions aligned with
                // listbt.
                listbtnames.Add(((global::Surveying.SessionState)listbt[i]).FirstValue);
            }



            if (isEdit == true)
            {
                isEdit = false;
                // IndexOf returns -1 when the stored device is not in the list; the check below
                // turns that into 0.
                prevDevBT = listbtnames.IndexOf(mrc.CurrentProfile.ComSettings.BTDevice);
            }
            else
            {
                if (mrc.BtDeviceChanged == true)
                {
                    // Selects the last entry, e.g. with 3 devices position 2; an empty list gives
                    // -1, clamped to 0 below.
                    prevDevBT = listbtnames.Count - 1;
                }
            }
            if (prevDevBT < 0)
            {
                prevDevBT = 0;
            }

            // With no devices, the whole device block is hidden instead of showing an empty combo.
            if (listbtnames.Count > 0)
            {
                llDevBT.Visibility = ViewStates.Visible;
                cbBTDevices.ComboComponent.SetSpinner(cbBTDevices.Caption, listbtnames, prevDevBT);
                cbBTDevices.Visibility = ViewStates.Visible;
            }
            else
            {
                
                llDevBT.Visibility = ViewStates.Gone;
                cbBTDevices.Visibility = ViewStates.Gone;

            }

        }


        public string DeviceName
        {
            get
            {
                // The bounds check covers a -1 position and a position left over from a longer
                // list; both yield an empty string.
                if (cbBTDevices.ComboComponent.SelectedItemPosition >= 0 && cbBTDevices.ComboComponent.SelectedItemPosition < listbt.Count)
                    return ((global::Surveying.SessionState)listbt[cbBTDevices.ComboComponent.SelectedItemPosition]).FirstValue;
                else
                    return "";
            }
        }

        public string Address
        {
            get
            {
                // The address comes from the entry's FourthValue field.
                if (cbBTDevices.ComboComponent.SelectedItemPosition >= 0 && cbBTDevices.ComboComponent.SelectedItemPosition < listbt.Count)
                    return ((global::Surveying.SessionState)listbt[cbBTDevices.ComboComponent.SelectedItemPosition]).FourthValue;
                else
                    return "";
            }
        }

        public bool IsBTLE
        {
            get
            {
                // The entry's IsActive flag is what this page reports as Bluetooth LE.
                if (cbBTDevices.ComboComponent.SelectedItemPosition >= 0 && cbBTDevices.ComboComponent.SelectedItemPosition < listbt.Count)
                    return ((global::Surveying.SessionState)listbt[cbBTDevices.ComboComponent.SelectedItemPosition]).IsActive;
                else
                    return false;
            }
        }
    }
}
