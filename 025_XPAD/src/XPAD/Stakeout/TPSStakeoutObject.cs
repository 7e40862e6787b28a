/*
 * Holds the constants and instance state of an Android activity declared partial, with the
 * Activity attribute, that implements IOnBarListener and ISensorEventListener. The public string
 * keys and the private integer codes give fixed names for values shared with other code. The
 * fields hold UI widgets, the CAD and map views, the TPSInstrument and CommandLineInvoker, the
 * sensor handles, road-axis and cross-section data, target coordinates, and a System.Timers.Timer.
 * The constructor is the only code that runs here. It looks up an integer through ResourceIds,
 * casts it to AppBarOptions and passes it to BaseActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using System.Diagnostics;

using MIRITIA.Instruments.GPS;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;

using static MIRITIA.Components.UI.ToolBar;
using XPAD.Survey;
using XPAD.TPS;
using XPAD.Roads;
using MIRITIA.Cad;
using Android.Hardware;
using MIRITIA.GMaps;
using Android.Preferences;
using Surveying;

namespace XPAD.Stakeout
{
    [Activity(Label = "")]
    public partial class TPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Equals pi / 648000, which is one arc second (1/3600 of a degree) in radians; multiplying
        /// an angle in arc seconds by it converts it, so 5 arc seconds becomes about 2.424e-05 rad.
        /// </summary>
        private const double ArcSecondInRadians = 4.84813681109536e-06;

        /// <summary>
        /// Public string keys, each with a distinct short value, so other code can use these names
        /// instead of repeating the literals; the _pP-prefixed keys mirror the target X, Y, Z value
        /// and Z flag keys.
        /// </summary>
        public const string PARAM_TARGET_POINT = "_point";
        public const string PARAM_TARGET_POINT_X = "_x";
        public const string PARAM_TARGET_POINT_Y = "_y";
        public const string PARAM_TARGET_POINT_Z_VAL = "_zval";
        public const string PARAM_TARGET_POINT_Z_IS = "_zis";
        public const string PARAM_TARGET_POINT_NAME = "_name";
        public const string PARAM_LIST = "_list";
        public const string PARAM_FIRSTCALL = "_ebubble";
        public const string PARAM_JUMPTOSIDESLOPE = "_jumpslope";
        public const string PARAM_AXIS_INDEX = "_axisIndex";
        public const string PARAM_PROJ_X = "_pPx";
        public const string PARAM_PROJ_Y = "_pPy";
        public const string PARAM_PROJ_ZVAL = "_pPzval";
        public const string PARAM_PROJ_ZIS = "_pPzis";

        /// <summary>
        /// StatusReady has the same value as StatusActive, so a stored status of 1 matches both
        /// names.
        /// </summary>
        const int StatusReady = 1;

        /// <summary>
        /// Private const integers, inlined wherever they are used; they are plain ints rather than
        /// an enum, so nothing stops a code from one group (status, slope side, view) from being
        /// used where another group is expected.
        /// </summary>
        const int StatusIdle = 0;
        const int StatusActive = 1;
        const int StatusPaused = 2;
        const int StatusDone = 3;
        const int StatusFailed = 4;
        const int StatusCancelled = 5;
        const int SlopeNone = 0;
        const int SlopeLeft = 1;
        const int SlopeRight = 2;
        /// <summary>
        /// The view codes skip 4: ViewDetailed is 3 and ViewExpanded is 5.
        /// </summary>
        const int ViewCompact = 1;
        const int ViewStandard = 2;
        const int ViewDetailed = 3;
        const int ViewExpanded = 5;
        const int ViewFull = 6;
        /// <summary>
        /// Code9 through Code15 each hold the number in their own name, covering 9 to 15 with no
        /// gap.
        /// </summary>
        const int Code9 = 9;
        const int Code10 = 10;

        const int Code11 = 11;
        const int Code12 = 12;
        const int Code13 = 13;
        const int Code14 = 14;
        const int Code15 = 15;

        TPSPanelCoords coordsPanel;

        TPSPanel tpsPanel;

        TPSMeasureData MeasureData;
        XCAD cadView;
        OsmMapViewer MapViewer;
        ImageButton BackButton;
        StakeoutPanel stakeoutPanel;
        StakeoutArrow LeftArrow, RightArrow, TargetArrow;

        ImageButton ZoomInButton;
        ImageButton ZoomOutButton;
        ImageButton CenterButton;

        ProgressBar progressBar;
        TextView DistanceLabel;
        TextView BearingLabel;
        TextView HeightLabel;
        TextView StatusLabel;
        Button NextButton;
        Button SaveButton;
        DistanceEdit DistanceInput;
        ImageView CompassImage;

        MIRITIA.Instruments.TPS.TPSInstrument instrument;
        CommandLineInvoker session;

        bool IsLoaded;
        bool IsRecording;
        XYZPoint StakeoutPoint;

        double DistanceTolerance;
        double HeightTolerance;
        double StartChainage;

        XPAD.Survey.TTopoPoint TopoPoint;
        DrawPointHandler drawPosition;
        HidePositionHandler hidePosition;

        long mapChangedTicks;

        Android.Gms.Maps.Model.Marker TargetMarker;
        bool IsMarkerShown;

        StakeoutVocalNavigator vocalNavigator;

        int elapsedTime;
        double Azimuth;
        double CurrentElevation;
        XDouble Chainage;
        XDouble OffsetLeft;
        XDouble OffsetRight;
        double LastDistance;
        double LastHeight;
        bool IsSlopeMode;
        XYZPoint OffsetPoint;
        bool IsAutoAdvance;
        bool IsRunning;
        int panelState;

        bool IsSensorReady;
        bool IsCompassActive;
        bool IsMoving;
        bool IsTilted;

        /// <summary>
        /// Android SensorManager plus the accelerometer and magnetometer Sensor handles; per the
        /// Android API, readings from sensors registered with a listener reach this class through
        /// its ISensorEventListener implementation.
        /// </summary>
        private SensorManager SensorService;
        private Sensor AccelerometerSensor;
        private Sensor MagnetometerSensor;

        bool IsBubbleVisible;
        eBubbleView bubbleView;
        bool IsBubbleEnabled;
        /// <summary>
        /// The only public instance field, so code outside the class can read or replace the bubble
        /// position directly.
        /// </summary>
        public BubblePosition m_BubblePos;
        bool IsInitialized;

        ObjectStakeoutMode stakeoutMode;
        ObjectStakeoutType stakeoutType;
        bool IsPaused;

        XYZPoint TargetPoint;
        XYZPoint PreviousPoint;
        XYZPoint NextPoint;
        double Northing;
        double Easting;
        double TargetElevation;

        CadEntity selectedEntity;
        double StartOffset;
        double targetX;
        double SlopeRatio;
        XDouble LeftSlope;
        XDouble RightSlope;
        XDouble CrossSlope;
        double targetY;
        XYZPoint LeftEdgePoint;
        XYZPoint RightEdgePoint;
        XYZPoint CenterPoint;

        XPAD.Roads.TAxis RoadAxis;
        int SegmentIndex;
        double StationStart;
        double arrowSpreadY;
        bool IsAxisLocked;

        ViewState stakeoutStatus;

        TStakeoutAxisNextPoint AxisNextPoint;

        TCrossSection StartSection;
        TCrossSection EndSection;
        THALElement HorizontalElement;
        TVALElement VerticalElement;
        RectangleD savedView;
        RectangleD DisplayArea;

        bool IsNearTarget;
        bool hasSavedView;

        StakeoutSlope SlopeView;
        XDouble slopeValue;

        double MinOffset;
        double MaxOffset;
        double ToleranceBand;
        double PitchAngle;
        double RollAngle;
        XDouble SlopeOffset;

        StakeoutState Navigation;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so any work started from it
        /// that touches Android views has to be posted back to the UI thread.
        /// </summary>
        private System.Timers.Timer UpdateTimer;

        private string[] labels;

        /// <summary>
        /// Reads an integer through ResourceIds.GetInt, casts it to AppBarOptions and hands the
        /// result to the BaseActivity constructor before any field is set.
        /// </summary>
        public TPSStakeoutObject() : base((AppBarOptions)ResourceIds.GetInt(308645)) { }
    }
}
