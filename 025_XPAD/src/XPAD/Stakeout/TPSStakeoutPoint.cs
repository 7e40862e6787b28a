/*
 * Declares the constants and per-instance fields of a partial Android activity that also listens
 * for toolbar and sensor events. The empty constructor only passes AppBarOptions.None to
 * BaseActivity, so every field below starts at its default until the class's other methods assign
 * it.
 */
using Android.App;
using Android.Widget;
using Android.Hardware;
using Android.Gms.Maps.Model;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using XPAD.TPS;
using XPAD.Survey;
using Surveying;

namespace XPAD.Stakeout
{
	[Activity(Label = "")]
	public partial class TPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// Equals pi / (180 * 3600). For example, 3600 arcseconds times this value gives about
		/// 0.017453 radians, which is one degree.
		/// </summary>
		private const double RadiansPerArcsecond = 4.84813681109536e-06;

		/// <summary>
		/// These keys are public, so code outside the class can name the same parameters. Each key
		/// must keep a distinct value.
		/// </summary>
		public const string PARAM_TARGET_POINT_X = "_x";
		public const string PARAM_TARGET_POINT_Y = "_y";
		public const string PARAM_TARGET_POINT_Z_VAL = "_zval";
		public const string PARAM_TARGET_POINT_Z_IS = "_zis";
		public const string PARAM_TARGET_POINT_NAME = "_name";
		public const string PARAM_LIST = "_list";
		public const string PARAM_FIRSTCALL = "_ebubble";
		public const string PARAM_LAST_SELECTION = "_lastselection";
		public const string PARAM_CLOSE_IN_THE_END = "_closeintheend";

		private const int StepMeasure = 1;

		/// <summary>
		/// Step codes run from 0 through 5 in increasing order. They are plain ints, so nothing
		/// limits a stored step to this range.
		/// </summary>
		private const int StepIdle = 0;
		private const int StepAim = 1;
		private const int StepLevel = 2;
		private const int StepRecord = 3;
		private const int StepConfirm = 4;
		private const int StepFinish = 5;

		/// <summary>
		/// PanelNone uses 0, so the zero default of an int field means no panel.
		/// </summary>
		private const int PanelNone = 0;
		private const int PanelPoint = 1;
		private const int PanelMap = 2;

		/// <summary>
		/// Arrow directions start at 1, so a default 0 matches none of them.
		/// </summary>
		private const int ArrowLeft = 1;
		private const int ArrowRight = 2;
		private const int ArrowAhead = 3;

		/// <summary>
		/// Action codes are consecutive from 5 through 15, with no value repeated.
		/// </summary>
		private const int ActionSave = 5;
		private const int ActionSkip = 6;
		private const int ActionRepeat = 7;
		private const int ActionMeasure = 8;
		private const int ActionNext = 9;
		private const int ActionBack = 10;
		private const int ActionCancel = 11;
		private const int ActionDone = 12;
		private const int ActionReset = 13;
		private const int ActionOpen = 14;
		private const int ActionClose = 15;

		private TPSPanelCoords		panelCoords;
		private TPSPanel			tpsPanel;
		private TPSMeasureData		MeasureDisplay;
		private XCAD				cadView;
		private OsmMapViewer		mapView;

		private ImageButton			menuButton;

		private StakeoutPanel		stakeoutPanel;
		private StakeoutArrow		arrowFirst;
		private StakeoutArrow		arrowSecond;
		private StakeoutArrow		arrowThird;
		private ImageButton			recordButton;
		private ImageButton			measureButton;
		private ImageButton			skipButton;

		private ProgressBar			progressBar;

		private PanelTopoPointInput	topoPointInput;

		private TextView			StatusText;
		private Button				nextButton;
		private Button				cancelButton;
		private DistanceEdit		distanceEdit;

		private ImageView			autoZoomButton;

		private MIRITIA.Instruments.TPS.TPSInstrument	tpsInstrument;
		private CommandLineInvoker	session;

		private bool				isTracking;
		private XYZPoint			targetPoint;
		private XYZPoint			backsightPoint;

		private string				pointName;
		private TTopoPoint			topoPoint;
		private double				deltaNorth;
		private double				deltaEast;
		private double				distance;
		private XDouble				distanceValue;

		private TTopoPoint			referencePoint;
		private DrawPointCallback	drawPosition;
		private HidePositionHandler			hidePosition;
		private long				lastTickMillis;

		private Marker				positionMarker;
		private bool				isMarkerShown;
		private bool				isPaused;
		private StakeoutVocalNavigator	vocalNavigator;
		private int					elapsedTime;

		private double				TargetHeight;
		private double				TargetOffset;
		private XDouble				VerticalAngle;
		private XDouble				bearingValue;
		private XDouble				heightOffset;
		private double				lastPlayedDistance;
		private double				PreviousTargetHeight;
		private bool				IsEdmReady;
		private XYZPoint			MeasuredPoint;
		private XYZPoint			ReferencePoint;
		private bool				isDrawingInitialized;
		private bool				isSoundOn;
		private int					StakeoutState;
		private StakeoutNextPointMode	nextPointMode;
		private bool				isAutoAdvance;
		private bool				isFirstCall;
		private XYZPoint			lastPointPosition;
		private PanelTopoPointInput.TLastSelection	lastSelection;	//selection of last point when save is clicked
		private bool				isDialogOpen;
		private bool				IsPrismLocked;
		private bool				calibrateRequested;
		private SensorManager		sensorManager;
		private Sensor				accelerometer;
		private Sensor				magnetometer;
		private bool				isBubbleVisible;
		private eBubbleView			bubbleView;
		private bool				eBubbleEnabled;

		/// <summary>
		/// This is the only public instance field, so outside code can read or replace the bubble
		/// position directly.
		/// </summary>
		public BubblePosition		m_BubblePos;
		private bool				isRunning;
		private StakeoutMode		currentState;
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread. Any handler that touches
		/// views must therefore switch to the UI thread.
		/// </summary>
		private System.Timers.Timer	refreshTimer;
		private string[]			labels;

		/// <summary>
		/// The body is empty, so bools start false, numbers start at zero, and references start
		/// null.
		/// </summary>
		public TPSStakeoutPoint() : base(AppBarOptions.None)
		{

		}
	}
}
