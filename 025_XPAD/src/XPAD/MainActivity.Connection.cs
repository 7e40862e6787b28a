using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using XPAD.Instruments;

namespace XPAD
{
    // The connection of the main instrument (GPS receiver or total station). The screens call it
    // before they read Gps or TpsInstrument; the handlers that it registers are the ones of
    // MainActivity.MonitorDevices and MainActivity.Instruments.
    public partial class MainActivity
    {
        /// <summary>
        /// Connects the instrument of the profile, or with a null profile the main profile
        /// (LoadMainProfile) when no instrument is there yet; an instrument already made and not
        /// connected is connected again. bConfigure asks the instrument to configure itself once
        /// connected. The new instrument is kept in Gps or TpsInstrument even when the connection
        /// fails, so the callers can read IsConnected and LastErrorMessage.
        /// </summary>
        public void ConnectInstrument(InstrumentProfile profile, bool bConfigure)
        {
            if (profile == null)
            {
                if (Gps != null || TpsInstrument != null)
                {
                    if (Gps != null && !Gps.IsConnected)
                        Gps.ConnectDevice(bConfigure);
                    if (TpsInstrument != null && !TpsInstrument.IsConnected)
                        TpsInstrument.ConnectDevice(bConfigure);
                    return;
                }
                LoadMainProfile();
                profile = instrumentProfile;
                if (profile == null)
                    return;
            }

            instrumentProfile = profile;
            if (profile.IntrumentType == InstrumentType.itTotalStation)
            {
                if (TpsInstrument != null)
                {
                    TpsInstrument.DisconnectDevice();
                    TpsInstrument.DisposeDevice(true);
                }
                TpsInstrument = CreateTPSInstrument((InstrumentProfileTPS)profile);
                TpsInstrument.OnTPSConnected += ShowBrandModelNote;
                TpsInstrument.OnTPSDisconnected += OnInstrumentDisconnected;
                TpsInstrument.OnTPSNotFound += OnInstrumentNotFound;
                TpsInstrument.OnTPSError += ShowMessageOnUi;
                TpsInstrument.OnTPSProgress += ReportProgress;
                TpsInstrument.OnSmartPole += QuerySmartPole;
                TpsInstrument.OnSmartLocalization += AddSmartLocalizationPoint;
                TpsInstrument.OnIsCheckFixedTarget += HasFixedTargets;
                TpsInstrument.OnCheckFixedTarget += IsFixedTargetValid;
                TpsInstrument.ConnectDevice(bConfigure);
            }
            else if (profile.IntrumentType == InstrumentType.itGPSRover || profile.IntrumentType == InstrumentType.itGPSBase)
            {
                if (Gps != null)
                {
                    Gps.DisconnectDevice(false);
                    Gps.DisposeDevice(true);
                }
                Gps = CreateGPSReceiver((InstrumentProfileGPS)profile);
                Gps.OnGPSConnected += ShowBrandModelNote;
                Gps.OnGPSDisconnected += OnInstrumentDisconnected;
                Gps.OnGPSNotFound += OnInstrumentNotFound;
                Gps.OnGPSConfigurationCompleted += OnGpsConfigurationCompleted;
                Gps.OnGPSConfigurationError += OnGpsConfigurationError;
                Gps.OnGPSQualityChanged += UpdateFixQuality;
                Gps.OnGPSCheckQualityChanged += OnGpsCheckQualityChanged;
                Gps.OnGPSProgress += ReportProgress;
                Gps.OnGPSReconnecting += OnGpsReconnecting;
                Gps.OnGPSErrorMessage += OnGpsErrorMessage;
                Gps.OnGPSRTCM1021 += ForwardRtcm1021;
                Gps.OnGPSRTCM1023 += ForwardRtcm1023;
                Gps.OnGPSRTCM1025 += ForwardRtcm1025;
                Gps.OnConnectionLost += OnGpsConnectionLost;
                Gps.GPSData.OnCalculateNEZ += gpsOnCalculateNEZ;
                Gps.ConnectDevice(bConfigure);
            }
        }

        /// <summary>
        /// Shows the receiver's new fix quality (a toast, as the other instrument notices are).
        /// </summary>
        private void UpdateGPSFixInfo(GPSReceiver gps)
        {
            if (gps != null)
                MIRITIA.Core.Toast.MakeText(Android.App.Application.Context, gps.GPSProfile.Name + ": " + GPS_Data.GetFixQualityText(gps.GPSData.Quality),
                    Android.Widget.ToastLength.Short).Show();
        }

        /// <summary>
        /// The description of the last accessory instrument connected (laser, echo sounder,
        /// locator): brand, model and kind. The main layout that the shipped ids give holds no
        /// such field, so the text is kept in a view of its own.
        /// </summary>
        private Android.Widget.TextView edDescription
        {
            get
            {
                if (accessoryDescription == null)
                    accessoryDescription = new Android.Widget.TextView(this);
                return accessoryDescription;
            }
        }
        private Android.Widget.TextView accessoryDescription;

        /// <summary>The extension of the survey code list files (the surveycode folder's files).</summary>
        public const string SurveyCodeListExtension = ".xpscl";

        /// <summary>
        /// The receiver driver of the profile's instrument; the plain NMEA receiver for the others.
        /// </summary>
        private GPSReceiver CreateGPSReceiver(InstrumentProfileGPS profile)
        {
            int id = profile.IDInstrument;
            if (id == InstrumentsProfiles.ID_GPS_NMEA_GPSHW)
                return new GPS_Hardware(this, profile, bubblePosition, false, false);
            if (InstrumentsProfiles.IsZenith25Series(id))
                return new GPS_Zenith25(this, profile, bubblePosition, false);
            if (id == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH35PRO)
                return new GPS_Zenith35PRO(this, profile, bubblePosition, false);
            if (InstrumentsProfiles.IsZenith35Series(id))
                return new GPS_Zenith35(this, profile, bubblePosition, false, id == InstrumentsProfiles.ID_GPS_STONEX_S10);
            if (id == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8)
                return new GPS_HITargetQBox(this, profile, bubblePosition, false);
            return new GPS_Nmea(this, profile, bubblePosition, false);
        }

        /// <summary>
        /// The total station driver of the profile's instrument; the manual one for the others.
        /// </summary>
        private TPSInstrument CreateTPSInstrument(InstrumentProfileTPS profile)
        {
            int id = profile.IDInstrument;
            if (id == InstrumentsProfiles.ID_TPS_ZALNOLIX_GEOCOM || id == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOM ||
                id == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOM_1200 || id == InstrumentsProfiles.ID_TPS_ZALNOLIX_GEOCOM_ZOOM35 ||
                id == InstrumentsProfiles.ID_TPS_ZALNOLIX_GEOCOM_ZOOM2550)
                return new TPS_AlrinorGeoCOM(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ALRINOR_GEOCOMAUTO)
                return new TPS_AlrinorGeoCOMAuto(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ALRINOR_FLEXLINEPLUS)
                return new TPS_AlrinorFlexLinePlus(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ALRINOR_GSIONLINE || id == InstrumentsProfiles.ID_TPS_ZALNOLIX_GSIONLINE)
                return new TPS_AlrinorGSIOnLine(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_SOKKIA_BASIC)
                return new TPS_SokkiaBasic(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_SOKKIA_SET)
                return new TPS_SokkiaSET(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80 || id == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM40)
                return new TPS_ZalnoLixZoom80(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80_BTLR)
                return new TPS_ZalnoLixZoom80BTLR(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90)
                return new TPS_ZalnoLixZoom90(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90_BTLR)
                return new TPS_ZalnoLixZoom90BTLR(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZIPP20)
                return new TPS_ZalnoLixZipp20(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_BRIMETO_5600 || id == InstrumentsProfiles.ID_TPS_BRIMETO_3600 ||
                id == InstrumentsProfiles.ID_TPS_GEODIMETER_600)
                return new TPS_Brimeto5600(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_TOPCON_GTS || id == InstrumentsProfiles.ID_TPS_TOPCON_GPT)
                return new TPS_TopconGTS(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_TOPCON_GPT_MOTORIZED)
                return new TPS_TopconGPTMotorized(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_PENTAX_BASIC)
                return new TPS_PentaxBasic(this, profile);
            if (id == InstrumentsProfiles.ID_TPS_NIKON_STANDARD)
                return new TPS_Nikkon(this, profile);
            return new TPS_Manual(this, profile);
        }
    }
}
