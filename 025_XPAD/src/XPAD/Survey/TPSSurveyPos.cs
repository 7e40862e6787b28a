/*
 * Holds the shared state of a partial Android activity that works with a total station instrument,
 * a survey job context, input panels and the device accelerometer and magnetometer. The class
 * declares the toolbar-listener and sensor-listener contracts, and its fields carry instrument
 * readings for each face, step and stage counters, busy and lock flags and a poll timer. The
 * constructor only passes AppBarOptions.None to the base activity.
 */
using System.Collections;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Android.Graphics;
using Android.Views;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Hardware;
using XPAD.TPS;

namespace XPAD.Survey
{
	[Activity(Label = "")]
	public partial class TPSSurveyPos : BaseActivity, IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// One arcsecond is π/648000 radians, so multiplying an angle in arcseconds by this value
		/// gives radians; for example, 10 arcseconds × 4.848e-06 ≈ 4.848e-05 rad.
		/// </summary>
		private const double ArcSecondInRadians = 4.84813681109536e-06;
		private const int StepOne = 1;
		private const int StepTwo = 2;
		private const int StepThree = 3;
		private const int StepFour = 4;
		private const int StepFive = 5;
		private const int StepSeven = 7;
		private const int StepEight = 8;
		private const int StepNine = 9;
		private const int StepTen = 10;
		private const int StepEleven = 11;

		private const short ItemSix = 6;
		private const short ItemSeven = 7;
		private const short ItemTen = 10;
		private const short ItemEleven = 11;
		private const short ItemTwelve = 12;
		private const short ItemThirteen = 13;
		private const short ItemFourteen = 14;

		/// <summary>
		/// These are public constants, so C# compiles their values into every assembly that reads
		/// them; changing a value means those callers must be rebuilt to see it.
		/// </summary>
		public const string PARAM_MEASURE_DESC = "_desc";
		public const string PARAM_FIXED_NAME = "_fixname";
		public const string PARAM_POINT_NAME = "_pntname";
		public const string PARAM_SAVE_MEASURE = "_savemeas";
		public const string PARAM_SAVE_POINT = "_savepnt";
		public const string PARAM_EXISTING_POINT = "_exist";
		public const string PARAM_CALIBRATE = "_calib";
		public const string PARAM_SELECTONLY_DATUMPOINT = "_datumPoint";
		public const string PARAM_MEASUREMODE_ENABLED = "_measureModeEnabled";
		public const string PARAM_MEASURE_DIST = "_measdist";
		public const string PARAM_REFPOINT = "_refPoint";
		public const string PARAM_SETHA = "_setha";
		public const string PARAM_SETHA_VALUE = "_sethavalue";
		public const string PARAM_MEASUREMODE = "_measmode";
		public const string PARAM_IDTARGET_POLE = "_idtarget";
		public const string PARAM_UPDATE_POLE = "_updpole";
		public const string PARAM_NRFLECTOR_POLE = "_nreflector";
		public const string PARAM_USEFOR_TPSSETUP = "_useforTPSSetup";
		public const string PARAM_SAVEPROFILE = "_saveprofile";

		private TPSPanelCoords panelCoords;
		private TPSPanel tpsPanel;
		private TPSMeasureData measureData;
		private ImageButton imageButton;
		private PanelTextInput NameInput;
		private PanelTopoPointInput TopoPointInput;
		private PanelCodesInput codeInput;
		private ProgressBar progressBar;
		private Button saveButton;
		private TPSMeasureMode measureMode;
		private int elapsedMilliseconds;
		private TextView statusText;
		private Button actionButton;
		private DistanceEdit distanceEdit;
		private ArrayList ReflectorItems;
		private PanelComboInput ReflectorInput;
		private PolePanel PolePanelControl; // Pole panel

		private int PendingReflectorCount;
		private int CurrentTargetIndex;
		private bool isCalibrated;
		private TPSInstrument instrument;
		private Surveying.CommandLineInvoker SurveyContext;
		// The pieces of this class read the job document as AppState.
		private Surveying.CommandLineInvoker AppState => SurveyContext;
		private bool UseAutoFace;
		private TTopoPoint topoPoint;
		private FieldbookMeasureTPS fieldbookMeasure;
		private bool KeepPointName;
		private bool IsNameLocked;
		private bool SuppressBubble;
		private int measureStage;

		private bool isBusy;
		private bool isPointSaved;
		private bool isFixedName;
		private bool IsReadOnly;
		private bool IsTextEntryMode;
		private bool isLocked;
		private bool isReady;
		private bool isSensorRegistered;
		private bool isTimerRunning;

		private SensorManager sensorManager;
		private Sensor accelerometer;
		private Sensor magnetometer;
		private bool isDirty;
		private eBubbleView bubbleView;
		private bool isVisible;
		public BubblePosition m_BubblePos;
		/// <summary>
		/// A System.Timers.Timer raises Elapsed on a thread-pool thread, not the Android UI thread,
		/// so any handler that touches views has to switch back to the UI thread first.
		/// </summary>
		private Timer PollTimer;
		private bool IsPaused;

		/// <summary>
		/// Each reading has a plain field plus separate Face1 and Face2 copies, so storing one
		/// face's value leaves the other face's value untouched.
		/// </summary>
		private double horizontalAngle;
		private double horizontalAngleFace1;
		private double horizontalAngleFace2;
		private double verticalAngle;
		private double verticalAngleFace1;
		private double verticalAngleFace2;
		private XDouble slopeDistance;
		private XDouble slopeDistanceFace1;
		private XDouble slopeDistanceFace2;
		private double offsetHorizontal;
		private double offsetVertical;
		private double deltaX;
		private double deltaY;
		private double deltaZ;
		/// <summary>
		/// Stored as XDouble rather than double, like the slope distances, so it is read through
		/// that type's members instead of as a raw number.
		/// </summary>
		private XDouble fixedHorizontalAngle;
		private bool isRefreshing;
		private bool StationOptionOne;
		private bool StationOptionTwo;
		private bool isCancelled;

		/// <summary>
		/// Static, so one value is shared by every instance of this activity, and anything assigned
		/// here outlives any single activity instance.
		/// </summary>
		public static TPSSurveyPosOnSelectPoint OnSelectPoint;

		private string[] MessageTexts;

		/// <summary>
		/// No fields are set here, so until they are assigned every reference is null, every flag
		/// is false and every counter and angle is zero.
		/// </summary>
		public TPSSurveyPos() : base(AppBarOptions.None)
		{
		}
	}
}
