using System.Collections;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Hardware;
using Android.Util;

using Android.Support.V4.App;

using Android.Net;

using MIRITIA.Collaborative;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.Locator;
using MIRITIA.Instruments.Laser;
using MIRITIA.Instruments.ESounder;
using MIRITIA.GMaps;

using MIRITIA.CoordTransf;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.XDoButton;
using MIRITIA.Chart;
using MIRITIA.Monitor;
using MIRITIA.Report;
using MIRITIA.Update;

using XPAD.Settings;
using XPAD.SmartPole;

namespace XPAD
{
    [Activity(Label = "X•PAD")]
    public partial class MainActivity : BaseTabFormActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Static, so one value is shared by the whole process; the static constructor sets it from
        /// a resource integer.
        /// </summary>
        public static bool IsRunning;
        /// <summary>
        /// Static text for the about page, read from the string table in the static constructor
        /// rather than set inline.
        /// </summary>
        public static string APP_NAME, APP_VERSION, APP_COPYRIGHT;
        // The logo that the about page shows: the app's logo, as the splash shows it.
        public static int APP_LOGO = Resource.Drawable.xpadlogobest;
        //Contiene il numero che configura la versione
        public static int VERSION_NUMBER;

        /// <summary>
        /// Runs once, before the first use of MainActivity or any of its static members, so these
        /// fields are filled before any instance exists.
        /// </summary>
        static MainActivity()
        {
            // The flag is true for any nonzero resource value and false only for zero.
            IsRunning = Surveying.ResourceIds.GetInt(64868) != 0;
            // The three strings come from consecutive calls on one table; each call has its own
            // id, so changing one id leaves the others alone.
            APP_NAME = Surveying.StringTable.GetString2(13432);
            APP_VERSION = Surveying.StringTable.GetString2(13443);
            APP_COPYRIGHT = Surveying.StringTable.GetString2(13458);
            // Read from the same integer table as IsRunning.
            VERSION_NUMBER = Surveying.ResourceIds.GetInt(64872);
        }

        /// <summary>
        /// Four short-valued states numbered 0 to 3, so each maps to one small integer.
        /// </summary>
        private const short StateIdle = 0;
        private const short StateScanning = 1;
        private const short StateMeasuring = 2;
        private const short StateStored = 3;

        /// <summary>
        /// Public constants, so other classes can read the cloud-storage client values from the
        /// activity without holding an instance.
        /// </summary>
        public const string DROPBOX_CONSUMER_KEY = "YOUR_DROPBOX_CONSUMER_KEY";
        public const string DROPBOX_CONSUMER_SECRET = "YOUR_DROPBOX_CONSUMER_SECRET";

        public const string GDRIVE_CONSUMER_KEY = "YOUR_GDRIVE_CLIENT_ID";

        public const string SKYDRIVE_CONSUMER_KEY = "YOUR_SKYDRIVE_CLIENT_ID";

        /// <summary>
        /// Twelve tab titles, held per instance; the index of a title here is its position in the
        /// array, so reordering entries shifts every position after it.
        /// </summary>
        public string[] Pages = {
                                     "Map",
                                     "Professional Tools",
                                     "Engineering Tools",
                                     "GNSS",
                                     "Base GNSS",
                                     "Tilt Sensor",
                                     "Total Station",
                                     "Field Topography",
                                     "Laser Disto",
                                     "Echo Sounder",
                                     "Level",
                                     "Camera"
        };

        /// <summary>
        /// Holds a single title.
        /// </summary>
        public string[] PagesClosedDoc = {
                                             "Open Files"
        };

        /// <summary>
        /// Two titles, one for the mobile receiver and one for the base receiver.
        /// </summary>
        public string[] PagesGPSBase = {
                                           "GPS Mobile",
                                           "GPS Base"
        };

        /// <summary>
        /// Consecutive values 0 to 8; code that switches on them depends on these exact numbers,
        /// not on the names.
        /// </summary>
        private const int OptionZero = 0;
        private const int OptionOne = 1;
        private const int OptionTwo = 2;
        private const int OptionThree = 3;
        private const int OptionFour = 4;
        private const int OptionFive = 5;
        private const int OptionSix = 6;
        private const int OptionSeven = 7;
        private const int OptionEight = 8;

        /// <summary>
        /// The values 1 to 12 repeat in the ModeOneAlt group below, so a stored number alone cannot
        /// tell which group it came from.
        /// </summary>
        private const int ModeOne = 1;
        private const int ModeTwo = 2;
        private const int ModeThree = 3;
        private const int ModeFour = 4;
        private const int ModeFive = 5;
        private const int ModeSix = 6;
        private const int ModeSeven = 7;
        private const int ModeEight = 8;
        private const int ModeNine = 9;
        private const int ModeTen = 10;
        private const int ModeEleven = 11;
        private const int ModeTwelve = 12;

        /// <summary>
        /// Codes fall into numbered bands (100s, 150s, 200s and so on), so a new code should take a
        /// free value within its band rather than reuse an existing one.
        /// </summary>
        private const int Code100 = 100;
        private const int Code101 = 101;
        private const int Code102 = 102;
        private const int Code103 = 103;
        private const int Code104 = 104;
        private const int Code105 = 105;
        private const int Code106 = 106;
        private const int Code107  =107;

        private const int Code150 = 150;
        private const int Code151 = 151;
        private const int Code152 = 152;
        private const int Code153 = 153;

        private const int Code154 = 154;

        private const int Code160 = 160;
        private const int Code161 = 161;
        private const int Code162 = 162;

        private const int Code200 = 200;
        private const int Code201 = 201;
        private const int Code202 = 202;

        private const int Code203 = 203;
        private const int Code204 = 204;
        private const int Code205 = 205;
        private const int Code206 = 206;

        private const int Code207 = 207;

        private const int Code208 = 208;

        private const int Code209 = 209;
        private const int Code210 = 210;

        private const int Code250 = 250;
        private const int Code251 = 251;
        private const int Code252 = 252;
        private const int Code253 = 253;
        private const int Code254 = 254;
        private const int Code255 = 255;
        private const int Code256 = 256;

        private const int Code300 = 300;
        private const int Code301 = 301;
        private const int Code302 = 302;
        private const int Code303 = 303;
        private const int Code304 = 304;
        private const int Code305 = 305;

        private const int Code400 = 400;
        private const int Code401 = 401;
        private const int Code402 = 402;
        private const int Code403 = 403;

        private const int Code450 = 450;
        private const int Code451 = 451;

        private const int Code701 = 701;

        /// <summary>
        /// These four codes are public, unlike the private codes around them, so other classes can
        /// pass them in; they run 702 to 705, between Code701 and Code706.
        /// </summary>
        public const int
            CMD_ROADS_STAKEOUT = 702,
            CMD_ROADS_SIDESLOPE_STAKEOUT = 703,
            CMD_ROADS_WHERE = 704,
            CMD_ROADS_STAKEOUT_REPORT = 705;
        /// <summary>
        /// Follows the public 702 to 705 run, so the 700 band stays unbroken.
        /// </summary>
        private const int Code706 = 706;

        private const int Code600 = 600;
        private const int Code601 = 601;
        private const int Code602 = 602;
        private const int Code603 = 603;
        private const int Code604 = 604;
        private const int Code605 = 605;
        private const int Code606 = 606;
        private const int Code607 = 607;
        private const int Code608 = 608;
        private const int Code609 = 609;
        private const int Code610 = 610;

        /// <summary>
        /// Repeats values from the Mode group and goes on to 24, skipping 3 and 4.
        /// </summary>
        private const int ModeOneAlt = 1;
        private const int ModeTwoAlt = 2;
        private const int ModeFiveAlt = 5;
        private const int ModeSixAlt = 6;
        private const int ModeSevenAlt = 7;
        private const int ModeEightAlt = 8;
        private const int ModeNineAlt = 9;
        private const int ModeTenAlt = 10;
        private const int ModeElevenAlt = 11;
        private const int ModeTwelveAlt = 12;
        private const int ModeThirteen = 13;
        private const int ModeFourteen = 14;
        private const int ModeFifteen = 15;
        private const int ModeSixteen = 16;
        private const int ModeSeventeen = 17;
        private const int ModeEighteen = 18;
        private const int ModeNineteen = 19;
        private const int ModeTwenty = 20;
        private const int ModeTwentyOne = 21;
        private const int ModeTwentyTwo = 22;
        private const int ModeTwentyThree = 23;
        private const int ModeTwentyFour = 24;

        /// <summary>
        /// Null until it is assigned; nothing in this part gives it a value.
        /// </summary>
        private int[] pageIds;

        /// <summary>
        /// Nine fragment fields in one declaration; each stays null until it is assigned.
        /// </summary>
        internal MainPageFragment

            JobsFragment,
            GpsFragment,
            GpsTpsFragment,
            ChartFragment,
            FileFragment,
            GpsSurveyFragment,
            LicensedFragment,
            AlarmsFragment,
            CoordinatesFragment;

        /// <summary>
        /// Public instrument fields, so other classes reach the connected devices through the
        /// activity instance.
        /// </summary>
        public GPSReceiver Gps;
        public TPSInstrument TpsInstrument;
        public LaserDistoInstrument LaserDisto;
        public ESounderInstrument ESounder;
        public LocatorInstrument Locator;

        /// <summary>
        /// One profile field per instrument kind; CurrentProfile reads and writes only the first of
        /// these.
        /// </summary>
        InstrumentProfile
            instrumentProfile,
            laserDistoProfile,
            eSounderProfile,
            locatorProfile;

        /// <summary>
        /// A static reference to an activity instance, reachable from anywhere without passing the
        /// activity along.
        /// </summary>
        public static MainActivity AppActivity;

        public ApplicationSettings AppSettings;

        /// <summary>
        /// Public, so other classes run document commands through this object.
        /// </summary>
        public Surveying.CommandLineInvoker Document;

        private bool isSmartPoleActive;

        private MIRITIA.CoordTransf.CoordSystems coordSystem;

        /// <summary>
        /// Two folder paths for language files, both declared in one statement.
        /// </summary>
        private string
            LanguageBaseFolder,
            LanguageFolder;
        
        /// <summary>
        /// Internal, so other classes in the same assembly can read or change it.
        /// </summary>
        internal bool LicenseAccepted;

        private bool isGpsBubbleVisible;

        private BubblePosition bubblePosition;

        /// <summary>
        /// Holds a single command code, so storing a second one replaces the first.
        /// </summary>
        private int pendingCommand;
        
        private MonitorGPS gpsMonitor;
        private MonitorTPS monitorTps;

        private DirectionSensor directionSensor;

        private bool isProgressShown;
        
        /// <summary>
        /// Holds a progress callback delegate for GPS work; it stays null until assigned.
        /// </summary>
        private ProgressDialogTaskUpdateProgressProc gpsProgressProc;

        /// <summary>
        /// Two pager adapters, one for GPS pages and one as the default set.
        /// </summary>
        private TabPageMainAdapter
            GpsPagerAdapter,
            DefaultPagerAdapter;

        /// <summary>
        /// Untyped ArrayList collections, so items are stored as object and need a cast when read
        /// back.
        /// </summary>
        private ArrayList
            mainPageItems,
            documentPageItems,
            toolsPageItems,
            mainMenuItems,
            settingsMenuItems,
            secondaryMenuItems,
            extraMenuItems,
            navigationMenuItems,
            extraPageItems;

        /// <summary>
        /// Public, so other classes can reach the menu command handling through the activity.
        /// </summary>
        public XPADMenuManager MenuCommandsManager;

        private ImageButton updateButton;

        /// <summary>
        /// Public request code that other classes can use to match a result to this request.
        /// </summary>
        public const int RC_SMARLOCALIZATION_GPSHARDWARE = 0x1A;

        /// <summary>
        /// Two separate pending flags, so a version check and an install check can each be pending
        /// on its own.
        /// </summary>
        private bool versionCheckPending;

        private bool installCheckPending;

        /// <summary>
        /// Read-only to other classes through SmartPoleManager.
        /// </summary>
        private TSmartPoleManager smartPoleManager;

        /// <summary>
        /// Has only a getter, so callers get the stored manager but cannot replace it.
        /// </summary>
        public TSmartPoleManager SmartPoleManager
        {
            get { return smartPoleManager; }
        }

        /// <summary>
        /// Backing field for SmartDlgTPSSurvey.
        /// </summary>
        private Intent smartDlgTpsIntent;

        /// <summary>
        /// Gets or sets the stored Intent as is, with no check on the value, so null can be stored.
        /// </summary>
        public Intent SmartDlgTPSSurvey
        {
            get { return smartDlgTpsIntent; }
            set { smartDlgTpsIntent = value; }
        }

        private Intent gpsSurveyIntent;
        /// <summary>
        /// Same pattern as SmartDlgTPSSurvey, over its own backing field.
        /// </summary>
        public Intent SmartDlgGPSSurvey
        {
            get { return gpsSurveyIntent; }
            set { gpsSurveyIntent = value; }
        }

        private bool gpsHardwareActive;

        private ImageButton xLiveButton;

        /// <summary>
        /// Reads and writes instrumentProfile directly; a set replaces only that field and leaves
        /// the laser, echo-sounder and locator profiles as they are.
        /// </summary>
        public InstrumentProfile CurrentProfile
        {
            get
            {
                return instrumentProfile;
            }
            set
            {
                instrumentProfile = value;
            }
        }

        /// <summary>
        /// Public field, so any class holding the activity can read or replace the manager.
        /// </summary>
        public MIRITIA.Collaborative.CollaborativeManager XLiveManager;

        /// <summary>
        /// Backing array returned as is by strListForSmartPole.
        /// </summary>
        private string[] languageStrings;

        /// <summary>
        /// Returns the internal array itself rather than a copy, so changes made by a caller are
        /// seen here too; null until languageStrings is set.
        /// </summary>
        public string[] strListForSmartPole { get { return languageStrings; } }

    }

}
