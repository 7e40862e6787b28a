/*
 * Declares the fields, constants and constructor of an Android activity for reference-line
 * stakeout with a total station (`TPSInstrument`). It implements toolbar and sensor listener
 * interfaces and keeps state for the instrument session, the CAD and map views, the stakeout panel
 * and arrows, an accelerometer/magnetometer bubble, and line or arc geometry. Those fields are
 * shared state across the partial class.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Hardware;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.TPS;
using XPAD.Survey;
using Surveying;


namespace XPAD.Stakeout
{
    [Activity (Label = "")]
    public partial class TPSReferenceLine : BaseActivity, IOnBarListener, ISensorEventListener
    {
        #region Identifiers
        /// <summary>
        /// Equals pi / (180 * 3600), so multiplying an arc-second value converts it to radians; for
        /// example, 10 arc-seconds times this constant gives about 4.848e-05 rad.
        /// </summary>
        const double ArcSecondToRadian = 4.84813681109536e-06;
        /// <summary>
        /// Public key strings. Being `const`, their values are compiled into any referencing code,
        /// so changing one requires rebuilding those callers as well.
        /// </summary>
        public const String PARAM_TARGET_POINT = "_point";

        public const String PARAM_TARGET_POINT_X = "_x";
        public const String PARAM_TARGET_POINT_Y = "_y";
        public const String PARAM_TARGET_POINT_Z_VAL = "_zval";
        public const String PARAM_TARGET_POINT_Z_IS = "_zis";
        public const String PARAM_TARGET_POINT_NAME = "_name";
        public const String PARAM_LIST = "_list";
        public const String PARAM_FIRSTCALL = "_ebubble";

        /// <summary>
        /// `StateIdle`, `StepOne`, `OptionFirst` and `ThresholdOne` all equal 1, so a stored int
        /// cannot tell which of these names was meant; only the context of a comparison gives the
        /// meaning.
        /// </summary>
        private const int StateIdle = 1;
        private const int ModeNone = 0;
        private const int StepOne = 1;
        private const int StepTwo = 2;
        private const int StepThree = 3;
        private const int StepFour = 4;
        private const int StepFive = 5;
        private const int OptionNone = 0;
        private const int OptionFirst = 1;
        private const int OptionSecond = 2;
        private const int ThresholdOne = 1;
        private const int ThresholdThree = 3;
        private const int ThresholdSix = 6;
        private const int ThresholdNine = 9;
        private const int ThresholdTen = 10;
        private const int ThresholdEleven = 11;
        /// <summary>
        /// `ReturnKey` sits at 12 inside the threshold sequence, between `ThresholdEleven` and
        /// `ThresholdThirteen`, so renumbering that sequence also shifts this value.
        /// </summary>
        private const int ReturnKey = 12;
        private const int ThresholdThirteen = 13;
        #endregion
        #region Attributes

        private XPAD.TPS.TPSPanelCoords coordsView;
        private XPAD.TPS.TPSPanel tpsPanel;
        private XPAD.TPS.TPSMeasureData measureData;

        private XCAD cadView;

        //Map
        private OsmMapViewer mapViewer;

        private ImageButton actionButton;
        private StakeoutPanel stakeoutPanel;
        private StakeoutArrow directionArrow;
        private StakeoutArrow secondArrow;
        private StakeoutArrow thirdArrow;
        private ImageButton modeButton;
        private ImageButton distanceButton;
        private ImageButton centerButton;
        private ProgressBar loadingBar;
        private TextView distanceLabel;
        private TextView bearingLabel;
        private TextView heightLabel;
        private TextView fourthLabel;
        private Button confirmButton;
        private Button cancelButton;
        private DistanceEdit distanceEdit;

        private TPSInstrument instrument;
        private CommandLineInvoker session;

        private bool isClosing;
        private bool drawPoint;
        private XYZPoint referencePoint;
        private TTopoPoint stakeoutRefPoint;
        private TPSReferenceLine.DrawPointHandler drawPosition;
        private TPSReferenceLine.HidePositionHandler hidePosition;

        private long elapsedTicks;
        private bool isInitialized;
        private int elapsedTime;
        private double importedValueA;
        private double endDistance;
        /// <summary>
        /// These three hold `XDouble` values, while the neighbouring numeric fields are plain
        /// doubles; values moving between the two types need converting.
        /// </summary>
        private MIRITIA.Core.XDouble heightOffset;
        private MIRITIA.Core.XDouble lastHA;
        private MIRITIA.Core.XDouble bearingValue;
        private double elevationDelta;
        private bool isEdmActive;
        private XYZPoint currentPosition;
        private bool isLocked;
        private int panelState;
        private bool isVisible;
        private bool isCompleted;

        /// <summary>
        /// The accelerometer and magnetometer pair with `isSensorActive` and `bubbleView` for the
        /// electronic bubble level.
        /// </summary>
        private SensorManager sensorManager;
        private Sensor accelerometer;
        private Sensor magnetometer;
        private bool isSensorActive;
        private eBubbleView bubbleView;
        private bool isBubbleCentered;
        /// <summary>
        /// `m_BubblePos` is the only public mutable field here, so code outside the class can
        /// change it directly.
        /// </summary>
        public BubblePosition m_BubblePos;
        private bool isAutoRecording;

        private ObjectStakeoutMode stakeoutMode;
        private ObjectStakeoutType stakeoutType;
        /// <summary>
        /// An arc is described by its centre, radius, start and end angles and a clockwise flag;
        /// `firstPoint` and `endPoint` give the ends of a line.
        /// </summary>
        private bool isClockwiseArc;
        private XYZPoint firstPoint;
        private XYZPoint endPoint;
        private XYZPoint arcCenter;
        private double arcRadius;
        private double arcStartAngle;
        private double arcEndAngle;
        private CadEntity objectDrawer;
        private double northing;
        private double easting;
        private MIRITIA.Core.XDouble northingDelta;
        private MIRITIA.Core.XDouble distanceCorrection;
        private TReferenceLineDistanceReference primaryDistanceReference;
        private TReferenceLineDistanceReference endReference;

        /// <summary>
        /// `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, so any Android view
        /// touched from that handler must be updated on the UI thread.
        /// </summary>
        private System.Timers.Timer pollTimer;

        private string[] labelTexts;
        /// <summary>
        /// This field initializer runs before the base constructor, so `ResourceIds.GetInt` is
        /// called before `BaseActivity` sets anything up.
        /// </summary>
        private int mapRequestCode = ResourceIds.GetInt (8028);
        #endregion

        /// <summary>
        /// The cast to `AppBarOptions` does not check that the resource integer is a defined enum
        /// value.
        /// </summary>
        public TPSReferenceLine () : base ((AppBarOptions) ResourceIds.GetInt (8032))
        {
        }
    }
}
