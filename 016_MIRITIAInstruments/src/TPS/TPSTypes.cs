using MIRITIA.Core;
using MIRITIA.Instruments.GPS;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>Target the EDM measures to. Stored as a short by TPSSettings.</summary>
    public enum TPSReflectorType
    {
        Prism = 0,
        ReflectorLess,
        Tape,
        ReflectorLongRange,
        // The targets that the app's target lists, robotic searches and status icons tell apart:
        // the prisms by model (360 degrees, mini, the makers' named ones, custom),
        // the reflectorless lasers and the cylinder, the stakeout's reflector types,
        // the auto-measuring page's built-in and generic targets, and the field book's kinds.
        Standard360, MiniPrism, MA_20, Sigma, Custom, PRISMA_360_SWAP, TPSPRISM_CORNER_CUBE, TPSPRISM_OPEN_AREA, TPSPRISM_NULL,
        ReflectorlessInfrared, ReflectorlessGreen, Cylinder, StandardIR, SurveyReflex, FineRangeNT,
        TT_BUILTIN_REFLECTOR, TT_BUILTIN_CONTROLLER, TT_BUILTIN_SPY, TT_GENERIC_REFLECTOR, rtPrismFree, rtSmartTarget, rtReflectorCompact,
        // A prism that the instrument follows (locked tracking), which the joystick releases before moving.
        Tracking,
        // The classic target and the Wavefarer, which the TPS position screen shows with their own icons.
        Classic, Wavefarer
    }

    /// <summary>Outcome of a command or a measure sent to a total station.</summary>
    public enum TPSMeasureResult
    {
        OK = 0,
        CommunicationError,
        Timeout,
        Busy,
        LevelError,
        EDMError,
        SideCoverOpen,
        PrismNotFound,
        // No measure has been taken yet.
        MissingMeasure
    }

    /// <summary>
    /// Return codes in the replies of GeoCOM stations ("%R1P,0,0:RC,..."), as the drivers of this
    /// part read them: angles measured but the distance not yet (keep polling), no distance, tilt
    /// errors, and the stand-by modes in which a station still answers.
    /// </summary>
    public enum TPSReturnCode
    {
        GRC_OK = 0,
        GRC_TPS_IN_SLEEP_MODE = 16,
        GRC_TPS_IN_SENSOR_MODE = 18,
        GRC_TPS_AUTO_INCLINE_ERROR = 1283,
        GRC_TPS_MEAS_ANG_NOT_DONE = 1284,
        GRC_TPS_ABS_NOT_ACTIVE = 1285,
        GRC_TPS_INCL_ERROR = 1288,
        GRC_TPS_INCL_ERROR_NOT_USEABLE = 1290,
        GRC_TPS_ATR_NOT_READY = 1292
    }

    /// <summary>Outcome of an instrument check (e.g. the side cover of a robotic station).</summary>
    public enum TPSResult
    {
        OK = 0,
        SideCoverOpen,
        GenericError,
        // A search that ended without finding a prism (the robotic page tells the user so).
        PRISM_NOT_FOUND,
        // An automatic turn whose instrument readings (the compass) could not be read.
        AutoMoveReadInfo
    }

    /// <summary>Distance measuring mode. Stored as a short by TPSSettings.</summary>
    public enum TPSEDMMode
    {
        Standard = 0,
        Fast,
        Continuous,
        // The app's further modes: long range, reflectorless (single or continuous), silent, a
        // coarse measure, and none (the EDM is left as it is).
        FAR,
        REFLECT_TARGET,
        REFLECT_TARGET_ROUND,
        EDM_SILENT,
        TPSEDMModeMeasuringCoarse,
        TPSEDMModeDoNothing,
        // The modes that the survey and stakeout screens' EDM lists offer besides: the reference
        // line's linear, averaged and precise modes, the API modes, the remote point's front and
        // average readings.
        linear, linearAVG, linearPREC, API, APITBL, DELANTE, MEDIA
    }

    /// <summary>Prism model of a target; each model but Custom has its own constant.</summary>
    public enum TPSPrismType
    {
        None = 0,
        RoundPrism,
        MiniPrism,
        Prism360,
        MiniPrism360,
        MiniPrism344,
        Custom,
        // The models that the app's target lists, icons and stakeout tell apart: the tape, the
        // minis with and without cap and with zero constant, the makers' named prisms and poles.
        Tape, MiniwithCap, MiniwithoutCap, MiniZero, PT_CIRCULAR_GMP111_0, PT_CIRCULAR_MINI_ROUND,
        REFLECTIVE, HDS, RECKLESS, Feinbar, Avegant, Alrinor, BrankerSmartPole, MiniBrankerSmartPole,
        Brimeto_CompacPrism,
        // The mini prism on its pole, shown with the mini-prism icon.
        MiniPrismPole,
        // The makers' prisms that the point stakeout shows with their own icons.
        PrismMathesPro, PrismMathesOnePoint, PrismFixPro,
        // The ring (corner-cube) and circular reflectors that the TPS position screen shows with their own icons.
        RingCornerCube, RingReflector, CircularReflector
    }

    /// <summary>ATR sensitivity to the visibility of the prism.</summary>
    public enum TPSATRVisibility
    {
        Normal = 0,
        Low,
        LowAlways,
        High,
        HighAlways
    }

    /// <summary>Precision of the ATR fine search.</summary>
    public enum TPSATRSearchingMode
    {
        Standard = 0,
        Fine,
        UltraFine
    }

    /// <summary>What a robotic station does when it loses the prism.</summary>
    public enum TPSActionOnLost
    {
        ReturnToLastLock = 0,
        Aim360Scout,
        ScoutOnly,
        UseGPSPosition,
        // The app's settings page offers these: do nothing, stop the running task, search again,
        // switch the station off.
        Nothing,
        Stop_Task,
        Autosearch,
        Power_off
    }

    /// <summary>Lock of a robotic station on its prism.</summary>
    public enum TPSLockStatus
    {
        Unknown = 0,
        LockedIn,
        LockedOut,
        Prediction
    }

    /// <summary>How the station aims at the prism.</summary>
    public enum TPSPrismAimMode
    {
        None = 0,
        ATR,
        Lock,
        Manual
    }

    /// <summary>Rotation speed of a motorized station; the values also serve as joystick rates.</summary>
    public enum TPSRotationSpeed
    {
        Low = 1,
        Medium = 2,
        High = 3
    }

    /// <summary>Automatic turn of the station to the point to stake out.</summary>
    public enum TPSTurnToPoint
    {
        None = 0,
        Horizontal,
        VerticalAndHorizontal,
        // The names the instrument profiles file gives them (its older "1" is Measured).
        Measured = Horizontal,
        Planned = VerticalAndHorizontal
    }

    /// <summary>Handling of the vertical angle while measuring.</summary>
    public enum TPSVerticalAngle
    {
        HoldAfterDist = 0,
        // The vertical angle shown as a zenith angle or as a height angle (the app's settings page).
        Zenital,
        Quota
    }

    public delegate void OnTPSEventHandler();
    public delegate void OnTPSConnectedEventHandler(string sReceiver);
    public delegate void OnTPSErrorEventHandler(string sMessage);
    public delegate void OnTPSProgressEventHandler(int iProgress);
    public delegate void OnTPSSearchPrismHandler();
    public delegate void OnTPSPassiveMeasureDataEventHandler(double dHA, double dVA, XDouble dSD);
    public delegate void OnTPSSmartLocalizationEventHandler(double dHA, double dVA, double dSD);
    public delegate bool OnTPSIsCheckFixedTargetEventHandler();
    public delegate bool OnTPSCheckFixedTargetEventHandler(double dHA);
    /// <summary>
    /// Gives the position of the GPS on the smart pole to search the prism from, with the angles of
    /// the pole, the quality of the fix and how the search should run. False when no position is
    /// available.
    /// </summary>
    public delegate bool OnTPSSmartPoleEventHandler(out double dAngleA, out double dAngleB, out XYZPoint pos, out GPSFixQuality gpsQuality,
        out bool bCallBackRefreshDevicePosition, out bool bPositionConstant, out bool bRTK, out double dSearchWinAngleHA, out double dSearchWinAngleVA);
    /// <summary>Raised by the manual station, which has no port, for the operator to type the measure.</summary>
    public delegate void OnTPSReadMeasureEventHandler(bool bHA, bool bVA, bool bMeasureDist, double dHA, double dVA, XDouble dSD);
}
