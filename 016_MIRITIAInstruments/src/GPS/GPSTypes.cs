using MIRITIA.Core;

namespace MIRITIA.Instruments.GPS
{
    /// <summary>Quality of a GNSS fix (the GGA fix indicator and the receivers' own codes).</summary>
    public enum GPSFixQuality
    {
        fqUnknown = 0,
        fqAutonomous,
        fqDGPS,
        fqRTKFloat,
        fqRTKFixed,
        fqQuickFix,
        // Precise point positioning: converged, still converging; a receiver losing lock while searching.
        PPP,
        PPPConv,
        SearchingSattsLosingLock
    }

    /// <summary>Which data a receiver is asked to send while polling.</summary>
    public enum GPSPollingRequest
    {
        prNone = 0,
        prStandard
    }

    /// <summary>Firmware generation of a receiver, which decides the commands it takes.</summary>
    public enum GPSFirmwareVer
    {
        Default = 0,
        Second
    }

    /// <summary>Constellation of a satellite.</summary>
    public enum SatelliteType
    {
        stGPS = 0,
        stGLONASS,
        stSBAS,
        stBEIDOU,
        stGALILEO
    }

    /// <summary>Device that brings the RTK corrections. Stored as a short by RTKSettings.</summary>
    public enum RTKDevice
    {
        rtkNone = 0,
        rtkRadioInternal,
        rtkRadioExternal,
        rtkGPRSInternal,
        rtkGPRSExternal,
        // The app's profiles add: corrections over the receiver's internal Ethernet, a receiver
        // set up as a base, and the smart poles (with or without robot, full or mini).
        _INTERNALETHERNET,
        Base,
        Robot,
        NoRobot,
        Robot_mini,
        NoRobot_Mini,
        // The correction sources whose mount point the job's export reports: an NTRIP caster, an A90 link.
        rtkNTRIP,
        rtkA90,
        // The Brimeto RTK device, with which the e-bubble asks before calibrating a tilted pole.
        TR_BRIMETO
    }

    /// <summary>Model of the radio or modem of the RTK link.</summary>
    public enum RTKDeviceModel
    {
        Unknown = 0,
        Zenith25InternalGPRS,
        TelitSLG1,
        TelitGFU28,
        CinterionMC75i,
        SatelTR1SLR5,
        SatelOEM20,
        Satel3ASGFU14,
        MicrohardnL400,
        // The modems of the Zenith 10, 12 and 25 (HE and PRO) receivers that the app's profiles name.
        _ZENITH_10,
        _ZENITH_12,
        _ZENITH_25_HE,
        _ZENITH_25_PRO
    }

    /// <summary>Format of the RTK corrections.</summary>
    public enum RTKMessageType
    {
        RTCM2 = 0,
        RTCM3,
        RTCM3MSM,
        CMR,
        CMRPLUS,
        RTCA,
        DGPS,
        NovatelX,
        ZalnoLixX,
        AlrinorProprietary,
        // No message type set (a profile being reset, or a choice the receiver does not offer).
        None,
        // The data formats that the PREXISO and Zenith receivers' GPRS page offers: positions in
        // high precision, in seconds, whole, or with geoid height; code or phase DOP; VTG.
        LatLong_HP,
        LatLong_Sec,
        LatLong_Whole,
        LatLong_GeoidHP,
        DOP_Code,
        DOP_Phase,
        VTG,
        // Corrections that their radio page offers beside the ones above: RTCM 2 with message 22,
        // and RTCM 3 for GPS, GLONASS, SBAS and QZSS.
        rtcm2_st22,
        rtcm3_GPS_GLO_SBAS_QZS
    }

    /// <summary>Kind of correction network solution.</summary>
    public enum RTKNetworkType
    {
        Nearest = 0,
        SingleBase,
        VRS,
        MAX,
        IMAX,
        FKP,
        // None set (a profile being reset), and the links that the GPRS page offers: GSM 2G, 3G
        // private or public, LTE, Wi-Fi.
        None,
        CellularGSM2G,
        CellularGSM3G_Private,
        CellularGSM3G_Public,
        CellularGSMLTE_Public,
        WifiGSM
    }

    /// <summary>How the receiver reaches the correction server.</summary>
    public enum NetworkMode
    {
        NTRIP = 0,
        IP,
        CSD,
        PPP,
        DYNAMICDNS
    }

    /// <summary>Where raw data for post-processing is logged.</summary>
    public enum PPMemoryType
    {
        InternalReceiverMemory = 0,
        SDCard
    }

    /// <summary>Format of the raw data logged for post-processing.</summary>
    public enum TPPFileType
    {
        Default = 0,
        Rinex2,
        Rinex3,
        // How the raw data log is recorded (the app's GPS data logging screen): continuously,
        // on a trigger, or always while moving.
        IPPFT_Continuous,
        IPPFT_Triggered,
        IPPFT_DynamicAlwaysRecording
    }

    /// <summary>Which sensors check the pole (electronic bubble, tilt).</summary>
    public enum TCheckSensorsMode
    {
        None = 0,
        EBubbleGPSReceiver,
        TiltedPoleGPSReceiver,
        // The levels of the app's GNSS accuracy page: high, medium or low without the
        // localization check.
        sensHigh,
        sensMediumNoLocal,
        sensLowNoLocal,
        // The sensor check modes of the app's survey settings (SurveySettings.SensorsMode):
        // none, automatic, or the pole held up or down.
        CsModeNone = None,
        CsModeAuto = sensLowNoLocal + 1,
        CsModeUp,
        CsModeDown,
        // The sources of the tilted pole's angles that the survey's e-bubble menu switches
        // between: the receiver's sensors, the tablet's compass alone, or the tablet's
        // inclinometer towards magnetic or true north.
        TR_GPS = EBubbleGPSReceiver,
        TR_COMPASS_ONLY = CsModeDown + 1,
        TR_INCLINOMETER_MAGNETIC,
        TR_INCLINOMETER_TRUE,
        // The tablet's own sensors check the pole (the stakeout's and monitor's e-bubble).
        cmInternalSensors
    }

    /// <summary>Sets the current position (latitude and longitude in radians, height in metres).</summary>
    public delegate void SetPosition(double dLat, double dLong, double dHeight);
    public delegate void OnGPSNewEpochEventHandler(short iEpochs);
    public delegate void OnGPSMeasureCompletedEventHandler();
    public delegate void OnChangeAntennaHeight(double dAntennaHeight);
    /// <summary>Projects a geographic position to grid coordinates; false when it cannot.</summary>
    public delegate bool OnCalculateNEZEventHandler(GPSPosition pos, out XYZPoint xyz);

    /// <summary>A satellite in view, as the GSV sentences (or the receiver) report it.</summary>
    public class Satellite : Java.Lang.Object
    {
        /// <summary>The app's hook for the satellite views' texts, set with the other parts' hooks.</summary>
        public static OnLanguageStringsEventHandlerGPS ProcLanguageLoadStrings;

        public SatelliteType Type;
        public int SVNumber;
        /// <summary>Used for the solution (tracked with a signal).</summary>
        public bool Fixed;
        /// <summary>Azimuth in radians, clockwise from north.</summary>
        public double Azimut;
        /// <summary>Elevation in radians above the horizon.</summary>
        public double Elevation;
        public int Signal;
        /// <summary>In view: reported in the last complete set of GSV sentences of its constellation.</summary>
        public bool Tracked;
        /// <summary>Set on every change, cleared by the sky plot once it has drawn it.</summary>
        public bool ChangedSkyPlot;
        internal bool Updated;

        /// <summary>The constellation's name, as the satellite lists show it.</summary>
        public static string GetSatType(SatelliteType type)
        {
            string name = type.ToString();
            return name.StartsWith("st") ? name.Substring(2) : name;
        }

        /// <summary>An azimuth (radians) in whole degrees, with the degree sign when asked.</summary>
        public static string GetAzimuthText(double azimut, bool withUnit)
        {
            return AngleText(azimut, withUnit);
        }

        /// <summary>An elevation (radians) in whole degrees, with the degree sign when asked.</summary>
        public static string GetElevationText(double elevation, bool withUnit)
        {
            return AngleText(elevation, withUnit);
        }

        /// <summary>
        /// The signal (dB-Hz) as a level for the lists' bars (the signal itself, 0 to 99) and as
        /// text, with its unit when asked.
        /// </summary>
        public static void GetSignalLevelText(float signal, ref int level, ref string text, bool withUnit)
        {
            level = (int)System.Math.Max(0, System.Math.Min(99, System.Math.Round(signal)));
            text = System.Math.Round(signal).ToString(System.Globalization.CultureInfo.InvariantCulture) + (withUnit ? " dB-Hz" : "");
        }

        static string AngleText(double radians, bool withUnit)
        {
            double degrees = radians * 180.0 / System.Math.PI;
            return System.Math.Round(degrees).ToString(System.Globalization.CultureInfo.InvariantCulture) + (withUnit ? "\u00B0" : "");
        }
    }

    /// <summary>
    /// The satellites in view, indexed by their number (1 to MAX_SATELLITES; the parser moves
    /// GLONASS, BeiDou and Galileo numbers above the GPS ones), and the counts of those used.
    /// </summary>
    public class Satellites
    {
        public const int MAX_SATELLITES = 300;

        private Satellite[] m_list = new Satellite[MAX_SATELLITES + 1];

        public Satellite[] SatelliteList { get { return m_list; } }

        /// <summary>Satellites the receiver says it uses for the solution (GGA).</summary>
        public short UsedSatellitesForSolution { get; set; }

        public short UsedSatellites { get { return CountUsed(null); } }
        public short UsedSatellitesGPS { get { return CountUsed(SatelliteType.stGPS); } }
        public short UsedSatellitesGLONASS { get { return CountUsed(SatelliteType.stGLONASS); } }
        public short UsedSatellitesSBAS { get { return CountUsed(SatelliteType.stSBAS); } }
        public short UsedSatellitesBEIDOU { get { return CountUsed(SatelliteType.stBEIDOU); } }
        public short UsedSatellitesGALILEO { get { return CountUsed(SatelliteType.stGALILEO); } }

        private short CountUsed(SatelliteType? type)
        {
            short n = 0;
            foreach (Satellite sat in m_list)
                if (sat != null && sat.Tracked && sat.Fixed && (type == null || sat.Type == type))
                    n++;
            return n;
        }

        public void ResetSatellitesAll()
        {
            m_list = new Satellite[MAX_SATELLITES + 1];
            UsedSatellitesForSolution = 0;
        }

        /// <summary>Drops every satellite of a constellation.</summary>
        public void ResetSatellites(SatelliteType type)
        {
            for (int i = 0; i < m_list.Length; i++)
                if (m_list[i] != null && m_list[i].Type == type)
                    m_list[i] = null;
        }

        /// <summary>Adds or updates a satellite; a number out of range is ignored.</summary>
        public void SetSatellite(SatelliteType type, int iSV, bool bFixed, double dAzimut, double dElevation, int iSignal)
        {
            if (iSV < 1 || iSV > MAX_SATELLITES)
                return;
            Satellite sat = m_list[iSV];
            if (sat == null)
                m_list[iSV] = sat = new Satellite();
            sat.ChangedSkyPlot = sat.ChangedSkyPlot || !sat.Tracked || sat.Type != type || sat.Fixed != bFixed
                || sat.Azimut != dAzimut || sat.Elevation != dElevation || sat.Signal != iSignal;
            sat.Type = type;
            sat.SVNumber = iSV;
            sat.Fixed = bFixed;
            sat.Azimut = dAzimut;
            sat.Elevation = dElevation;
            sat.Signal = iSignal;
            sat.Tracked = true;
            sat.Updated = true;
        }

        /// <summary>
        /// Ends a set of GSV sentences: the satellites of the constellation that it did not report
        /// are dropped, and the others wait for the next set.
        /// </summary>
        public void ClearUnusedSatellites(SatelliteType type)
        {
            for (int i = 0; i < m_list.Length; i++)
            {
                Satellite sat = m_list[i];
                if (sat == null || sat.Type != type)
                    continue;
                if (sat.Updated)
                    sat.Updated = false;
                else
                    m_list[i] = null;
            }
        }
    }
}
