/*
 * Declares the shared fields of the partial class GPSReferenceLine. They cover the session handle
 * and GPS receiver, the views and buttons, the sensors and update timer, the activity request
 * codes, the line and target geometry, and the last GPS measurement with its base details. None
 * has an initializer, so until another part of the class assigns them, references start as null,
 * numbers as zero and flags as false. Any part that reads a field before that assignment sees
 * those defaults.
 */
using System;
using Android.Hardware;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using XPAD.Survey;
using Surveying;

namespace XPAD.Stakeout
{
    // The state of the reference-line GPS stakeout that its pieces set in OnCreate and read later,
    // declared with the types the pieces give them (the sibling TPSReferenceLine holds the same
    // kind of state).
    public partial class GPSReferenceLine
    {
        private CommandLineInvoker session;
        /// <summary>
        /// A read-only alias that reads session again on every access, so both names always reach
        /// the same object and it follows any later assignment to session.
        /// </summary>
        private CommandLineInvoker AppState => session;
        private GPSReceiver gpsReceiver;

        // views
        private XCAD cadView;
        private OsmMapViewer mapViewer;
        private XPAD.GPS.GPSPanel gpsPanel;
        private XPAD.GPS.GPSPanelCoords coordsPanel;
        private StakeoutPanel stakeoutPanel;
        private StakeoutArrow primaryArrow;
        private StakeoutArrow secondaryArrow;
        private StakeoutArrow elevationView;
        private StakeoutArrow stakeoutArrowElevView;
        private eBubbleView bubbleView;
        private ProgressBar progressBar;
        private Button actionButton;
        private ImageButton firstImageButton;
        private ImageButton secondImageButton;
        private ImageButton thirdImageButton;
        private ImageButton butSetHeight;
        private ImageView butAddMeasurements;
        private TextView firstLabel;
        private TextView secondLabel;
        private TextView thirdLabel;
        private TextView fourthLabel;
        private string[] strText;
        private string[] colors;
        private int selectedMapIndex;

        // sensors and timers
        private SensorManager sensorManager;
        private Sensor sensorAccelerometer;
        private Sensor sensorCompass;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set, so a handler that touches the views above has to move that work onto the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer updateTimer;
        private int elapsedTime;
        private bool isRunning;
        private bool isCalibratingBubble;
        private LocationChangeListener onPosition;
        private HidePositionHandler hideHandler;

        // request codes
        private int bubbleCalibrateRequestCode;
        /// <summary>
        /// These three ints start at zero like the rest, so an activity-result handler can tell its
        /// requests apart only if they hold distinct values by the time the activities are started.
        /// </summary>
        private int stakeoutResultRequestCode;
        private int storePointRequestCode;

        // the line and the target
        private ObjectStakeoutMode stakeoutMode;
        private ObjectStakeoutType stakeoutType;
        private TReferenceLineDistanceReference distanceReferenceType;
        private TReferenceLineDistanceReference DistanceReferenceType_2nd;
        private bool bSecondReference;
        private bool bShowLinesDetail;
        private TTopoPoint refPoint;
        private TTopoPoint PointReferenceGPS;
        private XYZPoint lineStart;
        private XYZPoint lineEnd;
        private XYZPoint CircleCenter;
        private XYZPoint symbolPoint;
        private XYZPoint targetPoint;
        private XYZPoint measuredPoint;
        private CadEntity lineOffset;
        private bool reverseDirection;
        private bool showPoint;
        private double offsetEast;
        private double offsetNorth;
        private double offsetUp;
        private double offsetPoints;
        private double offsetPrior;
        private double currentOffset;
        private double heightValue;
        private int heightOutput;
        private int extraDistanceMode;
        private double scale;
        private int northCoordFactor;
        private XDouble optionalHeading;
        private XDouble optionalSpeed;
        private XDouble PlanimetricAngle;
        private XDouble msgError;

        // the measurement
        private GPSPosition lastGpsPosition;
        private bool hasXyzData;
        private int progressValue;
        private bool stakeoutPending;
        private long lastTicks;
        private string lastBaseName;
        private uint baseId;
        private float lastBaseAntennaHeight;
    }
}
