using XPAD.Document;

namespace XPAD.TPS
{
    /// <summary>
    /// The station setup's mode as its tab pages and its title read it: the job's TPSSetupMode,
    /// with the kinds that decide which pages are shown.
    /// </summary>
    public class TPSESMode
    {
        /// <summary>The modes by the names the setup screen gives them.</summary>
        public static class ESMode
        {
            public const TPSSetupMode Traditional = TPSSetupMode.Known;
            public const TPSSetupMode FreeStation = TPSSetupMode.FreeStation;
            public const TPSSetupMode SingleBS = TPSSetupMode.tsmKnownAzimuth;
            public const TPSSetupMode SingleBSPoint = TPSSetupMode.tsmKnownPoint;
            public const TPSSetupMode RemoteElev = TPSSetupMode.tsmHeightTransfer;
            public const TPSSetupMode MultiBS = TPSSetupMode.tsmMultiplePoints;
        }

        public TPSSetupMode SetupMode;

        public TPSESMode(TPSSetupMode setupMode)
        {
            SetupMode = setupMode;
        }

        /// <summary>The station is computed from the measures to known points (the free station pages).</summary>
        public bool IsFreeStationMode()
        {
            return SetupMode == TPSSetupMode.FreeStation || SetupMode == TPSSetupMode.FreeStation3D ||
                SetupMode == TPSSetupMode.FreeStationKnownPlane || SetupMode == TPSSetupMode.FreeStationKnownZ ||
                SetupMode == TPSSetupMode.FreeStationKnownHeight;
        }

        public bool IsMultiBSMode()
        {
            return SetupMode == ESMode.MultiBS;
        }
    }

    /// <summary>
    /// The setup modes in which the station is a new point that the setup computes (free stations),
    /// by the names the station page gives them.
    /// </summary>
    public static class XPADTPSMode
    {
        public const TPSSetupMode TPS_Setup_G5_Station = TPSSetupMode.FreeStation;
        public const TPSSetupMode TPS_Setup_G5T_Station = TPSSetupMode.FreeStation3D;
        public const TPSSetupMode TPS_Setup_TSshot_Station = TPSSetupMode.FreeStationKnownZ;
    }
}
