/*
 * Lets the user edit the GPS receiver settings of an instrument profile. The first time FillParam
 * runs, it copies the settings of the current profile, cast to InstrumentProfileGPS, into private
 * fields. OnPause copies the widget values back into those fields, and each OnCreateView writes
 * the fields into the new widgets through FillParam. The fields therefore keep the user's edits
 * when the view is destroyed and rebuilt. For the NMEA simulation instrument only the coordinate
 * panel is shown; any other instrument gets the cut-off angle, constellation switches and an
 * update-frequency list that depends on the instrument.
 */
using System;
using System.Collections;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;


namespace XPAD.Settings
{
    public class NewProfile_PageParamFragment : Android.Support.V4.App.Fragment
    {
        // The pages of the GPS profile editor, as its pager holds them; the RTK device is chosen
        // on the RTK page.
        internal const int _INDEX_PROFILE = 0, _INDEX_DEVICE = 1, _INDEX_RTK = 2, _INDEX_RTKDEVICE = 2, _INDEX_RTKRADIO = 3,
            _INDEX_RTKINTERNALGPRS = 4, _INDEX_COORDINATES = 5, _INDEX_ANTENNA = 6;

        /// <summary>
        /// Holds the inflated layout; FillParam looks up its containers here, so FillParam works
        /// only after OnCreateView has assigned it.
        /// </summary>
        public Android.Views.View view;
        /// <summary>
        /// Supplies the captions, the instrument id, the current profile and the RTK page that this
        /// page reads.
        /// </summary>
        NewInstrumentProfile m_NewProfile;

        public PanelLabelInput lbTitle;
        public PanelIntegerInput edtCutOffAngle;
        public PanelSwitchInput swUseGlonass;
        public PanelSwitchInput swUseBeiDou;
        public PanelSwitchInput swUseGalileo;
        public PanelSwitchInput swUseSBAS;
        public PanelComboInput cbUpdateFreq;

        public PanelLatLongInput edtLat,edtLong;
        public PanelSwitchInput swSetCoords;

        /// <summary>
        /// Labels for the update-frequency combo, rebuilt on every FillParam; updateFreqIndex is a
        /// position in this list.
        /// </summary>
        ArrayList m_strParams;

        /// <summary>
        /// Makes FillParam load from the profile once per fragment instance; later calls reuse the
        /// values OnPause saved.
        /// </summary>
        bool m_bFirstTime=true;

        /// <summary>
        /// These fields outlive the view, holding the page's values between a view's destruction
        /// and its re-creation.
        /// </summary>
        int m_nParamCutOffAngle = 0;
        bool m_bParamUseGlonass = false;
        bool m_bParamUseBeiDou = false;
        bool m_bParamUseGalileo = false;
        bool m_bParamUseSBAS = false;
        /// <summary>
        /// Set to 1 by both constructors; for a non-simulation instrument the first FillParam
        /// replaces it with the value mapped from the profile.
        /// </summary>
        internal int updateFreqIndex = 0;

        bool m_bParamSetCoords = false;
        double m_dParamLatitude = 0.0;
        double m_dParamLongitude = 0.0;

        /// <summary>
        /// Leaves m_NewProfile null, so OnCreateView takes it from the host activity.
        /// </summary>
        public NewProfile_PageParamFragment()
        {
            m_bFirstTime = true;
            updateFreqIndex = 1;
        }

        /// <summary>
        /// After the parameterless constructor, used when Android re-creates the page, OnCreateView
        /// takes the profile editor from the host activity.
        /// </summary>
        public NewProfile_PageParamFragment(NewInstrumentProfile mNewProfile)
        {
            m_bFirstTime = true;
            updateFreqIndex = 1;
            m_NewProfile = mNewProfile;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The cast requires the host activity to be a NewInstrumentProfile, otherwise it
            // throws InvalidCastException.
            m_NewProfile ??= (NewInstrumentProfile)Activity;
            // The layout holds both the coordinate panel and the GPS panel; FillParam hides the
            // one that does not apply.
            view = inflater.Inflate(Resource.Layout.Activity_ChoseUpdateFreq, container, false);

            lbTitle = view.FindViewById<PanelLabelInput>(Resource.Id.lbTitle);
            lbTitle.Caption = m_NewProfile.TabTitles[0];

            swSetCoords = view.FindViewById<PanelSwitchInput>(Resource.Id.swSetCoords);
            swSetCoords.Caption = m_NewProfile.Strings[0];
            // Each inflation creates new widgets, so the handler is attached to the new switch on
            // every view creation.
            swSetCoords.SwitchComponent.OnChangedValue += OnChangedSetCoords;
            edtLat = view.FindViewById<PanelLatLongInput>(Resource.Id.edtLatitude);
            edtLat.Caption = m_NewProfile.Strings[1];
            // The latitude and longitude editors differ only in this flag; both take the angle
            // unit and decimal count from the document settings.
            edtLat.EditComponent.LatitudeInput = true;
            edtLat.EditComponent.AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleMeasure;
            edtLat.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SecondDec;
            edtLong = view.FindViewById<PanelLatLongInput>(Resource.Id.edtLongitude);
            edtLong.Caption = m_NewProfile.Strings[2];
            edtLong.EditComponent.LatitudeInput = false;
            edtLong.EditComponent.AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleMeasure;
            edtLong.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SecondDec;

            edtCutOffAngle = view.FindViewById<PanelIntegerInput>(Resource.Id.edtCutOffAngle);
            edtCutOffAngle.Caption = m_NewProfile.Strings[1];
            // Sizes the edit box from the degree drawable.
            edtCutOffAngle.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.degree));

            swUseGlonass = view.FindViewById<PanelSwitchInput>(Resource.Id.swUseGlonass);
            swUseGlonass.Caption = m_NewProfile.Strings[2];

            swUseBeiDou = view.FindViewById<PanelSwitchInput>(Resource.Id.swUseBeiDou);
            swUseBeiDou.Caption = m_NewProfile.Strings[3];

            swUseGalileo = view.FindViewById<PanelSwitchInput>(Resource.Id.swUseGalileo);
            swUseGalileo.Caption = m_NewProfile.Strings[4];

            swUseSBAS = view.FindViewById<PanelSwitchInput>(Resource.Id.swUseSBAS);
            swUseSBAS.Caption = m_NewProfile.Strings[5];

            cbUpdateFreq = view.FindViewById<PanelComboInput>(Resource.Id.cbUpdateFreq);
            cbUpdateFreq.Caption = m_NewProfile.Strings[6];
            cbUpdateFreq.ComboComponent.SetDialogStyle(1);

            // Must follow all the lookups above, since FillParam writes into every one of these
            // widgets.
            FillParam();

            return view;
        }

        /// <summary>
        /// Enables the latitude and longitude editors only while the set-coordinates switch is on.
        /// </summary>
        void OnChangedSetCoords(object sender, EventArgs e)
        {
            edtLat.EditComponent.SetEnabled(swSetCoords.SwitchComponent.Checked);
            edtLong.EditComponent.SetEnabled(swSetCoords.SwitchComponent.Checked);
        }

        public override void OnPause()
        {
            base.OnPause();

            // Only the group visible for this instrument is read back; the fields of the other
            // group keep their earlier values.
            if (m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION)
            {
                m_bParamSetCoords = swSetCoords.SwitchComponent.Checked;
                m_dParamLatitude = edtLat.EditComponent.Value;
                m_dParamLongitude = edtLong.EditComponent.Value;
            }
            else
            {
                m_nParamCutOffAngle = edtCutOffAngle.EditComponent.Value;
                m_bParamUseGlonass = swUseGlonass.SwitchComponent.Checked;
                m_bParamUseBeiDou = swUseBeiDou.SwitchComponent.Checked;
                m_bParamUseGalileo = swUseGalileo.SwitchComponent.Checked;
                m_bParamUseSBAS = swUseSBAS.SwitchComponent.Checked;
                // Saves the combo position, not a period, so FillParam can reselect the same entry
                // when the view is rebuilt.
                updateFreqIndex = cbUpdateFreq.ComboComponent.SelectedItemPosition;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public void FillParam()
        {
            // Cleared before loading, so later FillParam calls skip the profile and show the
            // values OnPause saved.
            if (m_bFirstTime)
            {
                m_bFirstTime = false;

                if (m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION)
                {
                    // Each cast assumes CurrentProfile is an InstrumentProfileGPS; any other type
                    // throws InvalidCastException.
                    m_bParamSetCoords = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.SettedCoords;
                    m_dParamLatitude = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.Latitude;
                    m_dParamLongitude = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.Longitude;
                }
                else
                {
                    m_nParamCutOffAngle = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.CutOffAngle;
                    m_bParamUseGlonass = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UseGlonass;
                    m_bParamUseBeiDou = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UseBeiDou;
                    m_bParamUseGalileo = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UseGalileo;
                    m_bParamUseSBAS = ((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UseSBAS;

                    // Maps the stored update interval (a period in ms) onto a combo position: 50
                    // (20 Hz) gives index 3, 100 (10 Hz) gives 2, 200 (5 Hz) gives 1, and any other
                    // value, 1000 (1 Hz) included, gives 0.
                    if (((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UpdateFrequency == 50)
                        updateFreqIndex = 3;
                    else if (((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UpdateFrequency == 100)
                        updateFreqIndex = 2;
                    else if (((InstrumentProfileGPS)m_NewProfile.CurrentProfile).GPSSettings.UpdateFrequency == 200)
                        updateFreqIndex = 1;
                    else 
                        updateFreqIndex = 0;
                }
            }

            // The simulation branch shows only the coordinate panel and returns before the combo
            // and switch visibility are set.
            if (m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION)
            {
                LinearLayout llLatLongData = view.FindViewById<LinearLayout>(Resource.Id.llLatLongData);
                llLatLongData.Visibility = ViewStates.Visible;
                LinearLayout llGPSData = view.FindViewById<LinearLayout>(Resource.Id.llGPSData);
                llGPSData.Visibility = ViewStates.Gone;

                swSetCoords.SwitchComponent.Checked = m_bParamSetCoords;
                edtLat.EditComponent.Value = m_dParamLatitude;
                edtLong.EditComponent.Value = m_dParamLongitude;

                return;
            }

            // Restores the GPS widgets from the fields, whether these came from the profile or
            // from the last OnPause.
            edtCutOffAngle.EditComponent.Value = m_nParamCutOffAngle;
            swUseGlonass.SwitchComponent.Checked = m_bParamUseGlonass;
            swUseBeiDou.SwitchComponent.Checked = m_bParamUseBeiDou;
            swUseGalileo.SwitchComponent.Checked = m_bParamUseGalileo;
            swUseSBAS.SwitchComponent.Checked = m_bParamUseSBAS;

            // Strings[7] is always the first entry. Prexiso GNSS and the Zenith25 and Zenith35
            // series add Strings[8], and any of them whose id is not Zenith15 also adds Strings[9]
            // and Strings[10]. For example, Prexiso GNSS gets four entries, matching indices 0 to
            // 3 of the mapping above, while an instrument outside these groups gets one.
            m_strParams = new ArrayList();
            m_strParams.Add(m_NewProfile.Strings[7]);

            if (m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
                InstrumentsProfiles.IsZenith25Series(m_NewProfile.InstrumentId) ||
                InstrumentsProfiles.IsZenith35Series(m_NewProfile.InstrumentId))
            {
                m_strParams.Add(m_NewProfile.Strings[8]);
                if (m_NewProfile.InstrumentId != InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
                {
                    m_strParams.Add(m_NewProfile.Strings[9]);
                    m_strParams.Add(m_NewProfile.Strings[10]);
                }
            }

            // Keeps the index inside the list. For example, index 3 (50 ms) on an instrument with
            // a one-entry list becomes 0. For instrument id 0 the index is passed on unchecked.
            if (m_NewProfile.InstrumentId != 0)
            {
                if (updateFreqIndex < 0 || updateFreqIndex >= m_strParams.Count)
                {
                    updateFreqIndex = 0;
                }
            }

            // BeiDou is offered for Prexiso GNSS, for the exact Zenith25 id and for the whole
            // Zenith35 series.
            if (m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH25
                || InstrumentsProfiles.IsZenith35Series(m_NewProfile.InstrumentId))
            {
                swUseBeiDou.Visibility = ViewStates.Visible;
            }
            else
            {
                swUseBeiDou.Visibility = ViewStates.Gone;
            }

            // Galileo is offered for the same instruments as BeiDou.
            if (m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
                InstrumentsProfiles.IsZenith35Series(m_NewProfile.InstrumentId) ||
                m_NewProfile.InstrumentId == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH25)
            {
                swUseGalileo.Visibility = ViewStates.Visible;
            }
            else
            {
                swUseGalileo.Visibility = ViewStates.Gone;
            }

            // SBAS appears only for the Zenith25 or Zenith35 series when the RTK page exists and
            // reports a Base device. The RTK choice is read when FillParam runs, so a change made
            // later on the RTK page shows here once this view is rebuilt.
            if ((InstrumentsProfiles.IsZenith25Series(m_NewProfile.InstrumentId) ||
                InstrumentsProfiles.IsZenith35Series(m_NewProfile.InstrumentId)) &&
                m_NewProfile.RtkPage != null && m_NewProfile.RtkPage.GetRTKDevice() == RTKDevice.Base)
            {
                swUseSBAS.Visibility = ViewStates.Visible;
            }
            else
            {
                swUseSBAS.Visibility = ViewStates.Gone;
            }


            // Fills the combo with the caption and labels, selecting the entry at updateFreqIndex.
            cbUpdateFreq.ComboComponent.SetSpinner(cbUpdateFreq.Caption, m_strParams, updateFreqIndex); 
        }
    }
}
