/*
 * Builds the RTK page of the new-profile wizard: it lists the RTK device choices the chosen
 * instrument supports, turns the profile's saved RTKDevice into a list position and back, and
 * shows the extra-safe switch only for IsZenith35Series models other than the S10 when a device is
 * chosen. FillRTK reads the profile's RTKSettings only on its first run after construction. Later
 * runs restore the position and switch state that OnPause stored in fields, so unsaved edits
 * survive while this instance lives. GetRTKDevice must follow the same per-model position order
 * that FillRTK builds, or a chosen position maps to the wrong device.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

namespace XPAD.Settings
{
    using System;
    using System.Linq;

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.App;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using MIRITIA.Components.UI;
    using MIRITIA.Instruments.GPS;

    using XPAD.Instruments;
    // MIRITIA.Instruments.GPS holds that part's own Resource class; this page's ids are the app's.
    using Resource = XPAD.Resource;

    public class NewProfile_PageRTKFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        // RTK controls

        public PanelComboInput cbRTKDevice;

        public PanelSwitchInput swUseRTKExtraSafe;

        /// <summary>
        /// Wizard activity that supplies InstrumentId, CurrentProfile and the Strings list of
        /// device names; it comes from the constructor or, when null, from the host Activity.
        /// </summary>
        private NewInstrumentProfile profile;

        private PanelLabelInput vRTK;

        /// <summary>
        /// True until FillRTK first runs; it decides whether FillRTK seeds the position and switch
        /// fields from the profile or keeps the values OnPause stored.
        /// </summary>
        private bool isCalledFromRestoreState;

        /// <summary>
        /// Spinner position to select on the next FillRTK; its meaning depends on the model's list,
        /// e.g. position 1 is rtkGPRSExternal on a Zenith25 but rtkGPRSInternal on a QBOX8.
        /// </summary>
        private int lastPosSelRTKDeviceAntenna;

        private bool lastUseRTKExtraSafe;

        /// <summary>
        /// Parameterless constructor that Android uses when it recreates the fragment; profile
        /// stays null here and OnCreateView takes it from the host Activity.
        /// </summary>
        public NewProfile_PageRTKFragment()
        {
            this.isCalledFromRestoreState = true;
        }

        public NewProfile_PageRTKFragment(NewInstrumentProfile p)
        {
            this.isCalledFromRestoreState = true;
            this.profile = p;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A fragment built without a profile relies on its host being a NewInstrumentProfile,
            // or this cast throws.
            this.profile ??= (NewInstrumentProfile)this.Activity;
            this.view = inflater.Inflate(Resource.Layout.settings_profile_new_5_rtk, container, false);

            // ------------------------------------------------------- User inteface
            this.vRTK = this.view.FindViewById<PanelLabelInput>(Resource.Id.vRTK);
            this.vRTK.Caption = MIRITIA.LanguageManager.profile_new_5_text_001;

            this.cbRTKDevice = this.view.FindViewById<PanelComboInput>(Resource.Id.cbRTKDevice);
            this.cbRTKDevice.Caption = MIRITIA.LanguageManager.profile_new_5_text_002;
            this.cbRTKDevice.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);

            this.swUseRTKExtraSafe = this.view.FindViewById<PanelSwitchInput>(Resource.Id.swUseRTKExtraSafe);
            this.swUseRTKExtraSafe.Caption = MIRITIA.LanguageManager.profile_new_5_text_003;

            // ------------------------------------------------------- Events
            this.cbRTKDevice.ComboComponent.ItemSelected += (sender, e) =>
            {
                // Only IsZenith35Series models can show the extra-safe switch; every other model,
                // Prexiso included, keeps it and the separator hidden.
                if (InstrumentsProfiles.IsZenith35Series(this.profile.InstrumentId))
                {
                    if (this.GetRTKDevice() == RTKDevice.rtkNone)
                    {
                        this.cbRTKDevice.Separator_Visibility = ViewStates.Gone;
                        this.swUseRTKExtraSafe.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // On the S10 the switch stays hidden even when a device is chosen.
                        if (this.profile.InstrumentId == InstrumentsProfiles.ID_GPS_STONEX_S10)
                        {
                            this.cbRTKDevice.Separator_Visibility = ViewStates.Gone;
                            this.swUseRTKExtraSafe.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            this.cbRTKDevice.Separator_Visibility = ViewStates.Visible;
                            this.swUseRTKExtraSafe.Visibility = ViewStates.Visible;
                        }
                    }
                }
                else
                {
                    this.cbRTKDevice.Separator_Visibility = ViewStates.Gone;
                    this.swUseRTKExtraSafe.Visibility = ViewStates.Gone;
                }
            };

            // Fills the spinner with this model's choices and restores the selected position and
            // switch state.
            this.FillRTK();

            return this.view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Stored so that a later OnCreateView of this same instance, whose FillRTK no longer
            // reads the profile, shows what the user picked rather than the profile's saved
            // values.
            this.lastPosSelRTKDeviceAntenna = this.cbRTKDevice.ComboComponent.SelectedItemPosition;
            this.lastUseRTKExtraSafe = this.swUseRTKExtraSafe.SwitchComponent.Checked;
        }

        public void FillRTK()
        {
            // If this method is called from Restore State we have to take the values from the current profile
            if (this.isCalledFromRestoreState)
            {
                // Cleared so that later calls keep the values OnPause stored instead of reloading
                // them from the profile.
                this.isCalledFromRestoreState = false;

                // Assumes the current profile is an InstrumentProfileGPS; the 0 to 4 order matches
                // GetRTKDevice for the five-entry models, and a device not listed here leaves the
                // position unchanged.
                switch (((InstrumentProfileGPS)this.profile.CurrentProfile).RTKSettings.RTKDevice)
                {
                    case RTKDevice.rtkNone:
                        this.lastPosSelRTKDeviceAntenna = 0;
                        break;

                    case RTKDevice.rtkGPRSExternal:
                        this.lastPosSelRTKDeviceAntenna = 1;
                        break;

                    case RTKDevice.rtkRadioInternal:
                        this.lastPosSelRTKDeviceAntenna = 2;
                        break;

                    case RTKDevice.rtkRadioExternal:
                        this.lastPosSelRTKDeviceAntenna = 3;
                        break;

                    case RTKDevice.rtkGPRSInternal:
                        this.lastPosSelRTKDeviceAntenna = 4;
                        break;
                }

                this.lastUseRTKExtraSafe = ((InstrumentProfileGPS)this.profile.CurrentProfile).RTKSettings.UseRTKExtraSafe;
            }

            // RTK

            var rtkList = new System.Collections.ArrayList();

            // Entry 0 is always present, so position 0 is valid for every model and maps to
            // RTKDevice.rtkNone.
            rtkList.Add(this.profile.Strings[0]);

            // Prexiso and Zenith35 models list all five entries, Strings[0] to Strings[4], so each
            // list position equals its Strings index.
            if (this.profile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(this.profile.InstrumentId))
            {
                rtkList.Add(this.profile.Strings[1]);
                rtkList.Add(this.profile.Strings[2]);
                rtkList.Add(this.profile.Strings[3]);
                rtkList.Add(this.profile.Strings[4]);
            }
            else if (InstrumentsProfiles.IsZenith25Series(this.profile.InstrumentId))
            {
                rtkList.Add(this.profile.Strings[1]);
                rtkList.Add(this.profile.Strings[2]);
                rtkList.Add(this.profile.Strings[3]);
                rtkList.Add(this.profile.Strings[4]);
            }
            else if (this.profile.InstrumentId == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8)
            {
                // QBOX8 lists only None and Strings[4], so the seeded position 4 (rtkGPRSInternal)
                // must become 1; e.g. a profile with rtkGPRSInternal seeds 4, which is remapped to
                // 1, and GetRTKDevice maps 1 back to rtkGPRSInternal.
                if (lastPosSelRTKDeviceAntenna == 4)
                {
                    lastPosSelRTKDeviceAntenna = 1;
                }
                rtkList.Add(this.profile.Strings[4]);
            }

            // Resets any position the current list can't show; e.g. on a model that lists only
            // entry 0, a seeded 3 becomes 0, which is None.
            if (this.lastPosSelRTKDeviceAntenna < 0 || this.lastPosSelRTKDeviceAntenna >= rtkList.Count)
            {
                this.lastPosSelRTKDeviceAntenna = 0;
            }

            // DeviceNames refers to the same list instance that is handed to the spinner.
            this.DeviceNames = rtkList;
            this.cbRTKDevice.ComboComponent.SetSpinner(this.cbRTKDevice.Caption, rtkList, this.lastPosSelRTKDeviceAntenna);
            this.swUseRTKExtraSafe.SwitchComponent.Checked = this.lastUseRTKExtraSafe;
        }

        /// <summary>The names of the devices as the device list shows them (set by FillRTK).</summary>
        internal System.Collections.ArrayList DeviceNames = new System.Collections.ArrayList();

        /// <summary>The position of the device of that name in the list, or -1 when the list has none.</summary>
        internal int GetRTKDeviceItem(string name, System.Collections.IList list)
        {
            // Gives -1 for a null list and also for a name the list doesn't contain.
            return list == null ? -1 : list.IndexOf(name);
        }

        /// <summary>
        /// Turns the spinner position into an RTKDevice using the per-model order FillRTK builds;
        /// an unmatched position, and any model without a branch here, gives rtkNone.
        /// </summary>
        public RTKDevice GetRTKDevice()
        {
            if (this.profile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(this.profile.InstrumentId))
            {
                if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 1)
                {
                    return RTKDevice.rtkGPRSExternal;
                }
                else if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 2)
                {
                    return RTKDevice.rtkRadioInternal;
                }
                else if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 3)
                {
                    return RTKDevice.rtkRadioExternal;
                }
                else if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 4)
                {
                    return RTKDevice.rtkGPRSInternal;
                }
                return RTKDevice.rtkNone;
            }
            else if (InstrumentsProfiles.IsZenith25Series(this.profile.InstrumentId))
            {
                if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 1)
                {
                    return RTKDevice.rtkGPRSExternal;
                }
                else if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 2)
                {
                    return RTKDevice.rtkRadioInternal;
                }
                else if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 3)
                {
                    return RTKDevice.rtkRadioExternal;
                }
                else if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 4)
                {
                    return RTKDevice.rtkGPRSInternal;
                }
                return RTKDevice.rtkNone;
            }
            else if (this.profile.InstrumentId == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8)
            {
                // QBOX8 has only two entries, so any nonzero position means rtkGPRSInternal.
                if (this.cbRTKDevice.ComboComponent.SelectedItemPosition == 0)
                {
                    return RTKDevice.rtkNone;
                }
                else
                {
                    return RTKDevice.rtkGPRSInternal;
                }
            }

            // Models with only the None entry can select position 0 alone.
            return RTKDevice.rtkNone;
        }
    }
}
