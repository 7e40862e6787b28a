/*
 * Declares the state of an Android activity for GPS stakeout, as one part of a partial class
 * derived from BaseActivity that also receives toolbar and sensor events. Public string constants
 * name the parameters a target can be described by: grid X, Y, a Z value and flag and a name, or
 * WGS84 latitude, longitude and height. Request codes and resource ids are fetched through
 * ResourceIds.GetInt when an instance is created. The remaining fields hold the map, CAD and 3D
 * views, the stakeout arrows and panels, GPS fixes, computed offsets to the target, sensor handles
 * and a refresh timer.
 */
using Surveying;
using Android.App;
using Android.Graphics;
using Android.Hardware;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using XPAD.GPS;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    [Activity(Label = "")]
    public partial class GPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Because these keys are public const, their strings are copied into every assembly that
        /// references them at compile time, so changing one means rebuilding those callers to keep
        /// both sides matching.
        /// </summary>
        public const string PARAM_TARGET_POINT_X = "_x";
        public const string PARAM_TARGET_POINT_Y = "_y";
        public const string PARAM_TARGET_POINT_Z_VAL = "_zval";
        public const string PARAM_TARGET_POINT_Z_IS = "_zis";
        public const string PARAM_TARGET_POINT_NAME = "_name";

        public const string PARAM_TARGET_WGS84 = "_wgs84";
        public const string PARAM_TARGET_LAT = "_lat";
        public const string PARAM_TARGET_LON = "_lon";
        public const string PARAM_TARGET_H = "_h";
        public const string PARAM_LIST = "_list";
        public const string PARAM_FIRSTCALL = "_ebubble";
        public const string PARAM_LAST_SELECTION = "_lastselection";
        public const string PARAM_CLOSE_IN_THE_END = "_closeintheend";
        /// <summary>
        /// Unlike the const keys, these are instance fields evaluated in declaration order each
        /// time an activity object is created, before the base constructor runs; each holds
        /// whatever ResourceIds.GetInt returns for its key.
        /// </summary>
        private int pointRequestCode =
            ResourceIds.GetInt(159511);
        private int settingsRequestCode =
            ResourceIds.GetInt(159515);
        private int bubbleRequestCode =
            ResourceIds.GetInt(159519);
        private int antennaHeightRequestCode =
            ResourceIds.GetInt(159523);
        private int cancelResourceId =
            ResourceIds.GetInt(159527);
        private int messageResourceId =
            ResourceIds.GetInt(159531);
        private int errorResourceId =
            ResourceIds.GetInt(159535);
        private int successResourceId =
            ResourceIds.GetInt(159539);
        private int jobSurveyRequestCode =
            ResourceIds.GetInt(159543);
        private int infoResourceId =
            ResourceIds.GetInt(159547);
        private int closeResourceId =
            ResourceIds.GetInt(159551);


        /// <summary>
        /// These three are compile-time constants fixed in code, not values looked up like the
        /// fields above.
        /// </summary>
        private const int DefaultModeCode = 1;
        private const int LocationRequestCode = 12;
        private const int SensorRequestCode = 13;

        private GPSPanelCoords coordsPanel;
        private GPSPanel gpsPanel;
        private XCAD cadView;
        private MIRITIA.GMaps.OsmMapViewer mapView;
        private GL3DViewer glViewer;
        private ImageButton primaryImageButton;
        private StakeoutPanel stakeoutPanel;
        private StakeoutArrow eastArrow;
        private StakeoutArrow northArrow;
        private StakeoutArrow azimuthArrow;
        private ImageButton firstToolButton;
        private ImageButton centerImageButton;
        private ImageButton panelToggleButton;
        private Button actionButton;
        private ProgressBar progressBar;
        private PanelTopoPointInput topoPointPanel;
        private TextView infoText;
        private ImageView autoZoomImage;
        private GPSReceiver gpsReceiver;
        private CommandLineInvoker session;
        private bool isStakeoutActive;
        private XDouble azimuthOffset;
        private XYZPoint targetPoint;
        private string pointName;
        private TTopoPoint selectedTopoPoint;
        private bool convertToGrid;
        private bool isNewPoint = false;
        private GPSPosition lastGpsPosition;

        /// <summary>
        /// These plain doubles start at 0 until assigned, so reading one before the first update
        /// gives zero rather than a missing value; the elevation difference uses XDouble instead.
        /// </summary>
        private double distanceToTarget;
        private double bearingToTarget;
        private double horizontalDistance;
        private double forwardDistance;

        private double rightDistance;
        private XDouble elevationDifference;

        private TTopoPoint referencePoint;
        private PositionCallback positionCallback;
        private HidePositionHandler hidePosition;
        private Marker targetMarker;
        private CoordinateConverter2 coordinateConverter;

        private int measurementCount;
        private string lastBaseName = null;
        private uint baseId;

        private float accuracyMeters;
        private bool isMapReady;
        private GPSPosition gpsPosition;
        private XYZPoint gridPoint;
        private bool gridConverted;
        private bool isNearestMode;
        private StakeoutVocalNavigator vocalNavigator;
        private double azimuthBase;

        private StakeoutNextPointMode nextPointMode;
        private bool isAutoAdvance;

        private int distanceScale;

        private PanelTopoPointInput.TLastSelection lastSelection;

        private bool isBubbleVisible;
        private bool bubbleCalibrating;

        private SensorManager sensorManager;
        private Sensor accelerometer;
        private Sensor magnetometer;

        private bool isCalibrating;
        private eBubbleView bubbleView;

        private bool eBubbleChecked;
        private bool isSoundEnabled;
        private int elapsedInterval;
        private bool autoZoomEnabled;

        private bool isTimerRunning;
        private bool gridLoaded;
        private bool isResumed;

        private ActiveViewKind activeView;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set, so any work it triggers on Android views has to be passed to the UI thread.
        /// </summary>
        private System.Timers.Timer refreshTimer;

        private EBubbleClick bubbleClick;
        private string[] labels;


        /// <summary>
        /// The int from ResourceIds.GetInt is cast straight to AppBarOptions and handed to
        /// BaseActivity; a C# enum cast does not check that the value is a defined member.
        /// </summary>
        public GPSStakeoutPoint() : base((AppBarOptions)ResourceIds.GetInt(159555)) {}

    }
}
