/*
 * Declares part of a partial Android activity for GPS stakeout of an object: its string key
 * constants, request codes, fields and constructor. The keys come in families, one per point
 * (point 1, point 2, center, target, projection, point on direction), each with X, Y, ZVAL and ZIS
 * names, plus keys for station, offset, height difference, slopes and navigation flags. The fields
 * hold the screen widgets, the GPS receiver and position state, and the accelerometer and
 * magnetometer that go with the class's ISensorEventListener role. The remaining fields form two
 * groups of navigation state: one for geometric targets such as points, lines and arcs, and one
 * for road-axis projects.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;


using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;


using XPAD.Survey;
using XPAD.Roads;
using XPAD.GPS;

using Android.Content.Res;
using MIRITIA.Components.UI;


using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Hardware;
using MIRITIA.Instruments;
using Surveying;

namespace XPAD.Stakeout
{
	[Activity(Label = "")]
	public partial class GPSStakeoutObject : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {		

        #region Constants

        public const string PARAM_FIRSTCALL = "_ebubble";

		/// <summary>
		/// Every key has its own short string value, so no two constants can address the same entry
		/// when they are used with one store.
		/// </summary>
		public const string PARAM_MODE = "_mode";
		public const string PARAM_TYPE = "_type";

		public const string PARAM_ARC_CLOCKWISE = "_ckwise";
		public const string PARAM_POINT1_X = "_p1x";
		public const string PARAM_POINT1_Y = "_p1y";
		public const string PARAM_POINT1_ZVAL = "_p1zval";
		public const string PARAM_POINT1_ZIS = "_p1zis";
		public const string PARAM_POINT2_X = "_p2x";
		public const string PARAM_POINT2_Y = "_p2y"; 
		public const string PARAM_POINT2_ZVAL = "_p2zval";
		public const string PARAM_POINT2_ZIS = "_p2zis";
		public const string PARAM_POINTC_X = "_pCx";
		public const string PARAM_POINTC_Y = "_pCy";
		public const string PARAM_POINTC_ZVAL = "_pCzval";
		public const string PARAM_POINTC_ZIS = "_pCzis";
		public const string PARAM_RADIUS = "_radius";
        public const string PARAM_ANG1 = "_ang1";
        public const string PARAM_ANG2 = "_ang2";
        
		public const string PARAM_STATION = "_stat";
		public const string PARAM_OFFSET = "_offset";
		public const string PARAM_HDIFF = "_hdiff";

		public const string PARAM_TARGET_X = "_pTx";
		public const string PARAM_TARGET_Y = "_pTy";
		public const string PARAM_TARGET_ZVAL = "_pTzval";
		public const string PARAM_TARGET_ZIS = "_pTzis";

        public const string PARAM_NEXT_POINT = "_nextPoint";
        public const string PARAM_RIGHT_DIRECTION = "_bRightDirection";
        public const string PARAM_ALLOWNEXTPOINT = "_allownext";
		public const string PARAM_AXIS_INDEX = "_axisIndex";
		
		public const string PARAM_PROJ_X = "_pPx";
		public const string PARAM_PROJ_Y = "_pPy";
		public const string PARAM_PROJ_ZVAL = "_pPzval";
		public const string PARAM_PROJ_ZIS = "_pPzis";

		public const string PARAM_POINTONDIR_X = "_pDx";
		public const string PARAM_POINTONDIR_Y = "_pDy";
		public const string PARAM_POINTONDIR_ZVAL = "_pDzval";
		public const string PARAM_POINTONDIR_ZIS = "_pDzis";

		public const string PARAM_PROJ_SLOPE_CUT = "_pProjSlopeCut";
		public const string PARAM_PROJ_SLOPE_FILL = "_pProjSlopeFill";


		/// <summary>
		/// These request codes are compile-time values, while antennaHeightRequestCode,
		/// calibrateRequestCode and fieldBookRequestCode are looked up at run time, so a clash
		/// between the two sets cannot be seen from the numbers here.
		/// </summary>
		const int REQUEST_MANUALPOINTING_TARGET = 1;
		const int REQUEST_MANUALPOINTING_CENTER = 10;
        const int REQUEST_SET_BUBBLE_CALIBRATION = 11;

        #endregion

        #region Private Members

        /// <summary>
        /// Widgets and panels of the stakeout screen, including the drawing view, the map viewer,
        /// the three stakeout arrows and the bubble progress bar.
        /// </summary>
        private GPSPanelCoords mttPanCoord;
        private GPSPanel mttPanGps;
        private XCAD mttDraw;
        private OsmMapViewer mttMapPositions;
        
        private ImageButton btnStore;
        private StakeoutPanel sopanInfo;
        private StakeoutArrow arrowHoriz;
        private StakeoutArrow arrowTVert;
        private StakeoutArrow arrowBVert;
        private ImageButton btnWifi;
        private ImageButton btnBluetooth;
        private ImageButton btnCollect;     
        private Button btnViewOnMap;
		private ProgressBar pbBubble;
        private TextView txtDistFromStn;
        private TextView txtStatNum;
        private TextView txtBackViewNum;
        private TextView txtOccNum;
        private ImageView imgArrowSyncMode;

		/// <summary>
		/// GPS receiver and command session of this activity; mbCloseCollector starts false.
		/// </summary>
		private MIRITIA.Instruments.GPS.GPSReceiver gpsReceiver;
        private CommandLineInvoker session;
		private bool mbCloseCollector = false;


		/// <summary>
		/// Occupation height and station point; the station point starts null until one is set.
		/// </summary>
		private XDouble mttOcch;
		private TTopoPoint mttTPntStn = null;


		private GpsPositionHandler gpsHandler;
		private HideGpsHandler hideGpsHandler;
		private long mttLastTicks;

        private Marker selectedMarker;


        /// <summary>
        /// Stakeout job state: the index of the current object, the job name, an unsigned group
        /// number, a precision threshold, whether the item has been stored, and the latest GPS
        /// position with a position counter.
        /// </summary>
        private int mttActualObjectIndex;
        private string mtStakeoutJob;
		private UInt32 mttStkGroup;
		private float mttPrecision;
		private bool mbItemStored;
		private GPSPosition currentPosition;
		private XYZPoint mttCurrentPoint;
		private bool hasPosition;
		private int mttPositionCounter;
		private bool mbUpdating;

		/// <summary>
		/// Sensor manager and the two sensors whose readings reach this activity through
		/// ISensorEventListener.
		/// </summary>
		private SensorManager sensorManager;
		private Sensor accelerometer;
		private Sensor magnetometer;
        private bool ibFirstCall = false;

        private eBubbleView bubbleView;

        private bool botw;
        
        private bool ibLongPressed;
        private int mnOrientation;

        /// <summary>
        /// Mode and type select which stakeout geometry and which group of navigator fields below
        /// apply.
        /// </summary>
        private ObjectStakeoutMode stakeoutMode;
        private ObjectStakeoutType stakeoutType;

        private bool mttAzimuthActive;


        #region Azimuth Navigator Members

        /// <summary>
        /// Geometry of the current target: two defining points, an arc center and arc entity, with
        /// the arc direction kept in ibArcClockwise; station, offset and height difference are kept
        /// alongside them.
        /// </summary>
        private XYZPoint mttPointPoint1;
        private XYZPoint mttPointPoint2;
        private XYZPoint mttPointCenter;

        private double rightDistance;
        private double targetDistance;
        private double forwardDistance;
        private CadEntity mttArcEntity;
        private double mttSta;
        private double mttOff;
        private double mttDistHDiff;
        private bool ibArcClockwise;
        private XYZPoint targetPoint;
        private double mttValue1;
        private double mttValue2;
        private double mttValue3;
        private double mttValue4;
        private double mttValue5;
        private double mttValue6;
        private XDouble mttZValue1;
        private XDouble mttZValue2;
        private XDouble mttZValue3;
        private XYZPoint mttPntProj;
        private XYZPoint mttPntOnDir;
        private XYZPoint mttPntAux;
        private StakeoutVocalNavigator vocalNavigator;

        #endregion

        #region Project Navigator Members
	    
        /// <summary>
        /// Road-project state: the axis with its current segment index, the right and left cross
        /// sections, the horizontal and vertical alignment elements, the cut and fill slopes, and
        /// two bounding rectangles, each with its own flag.
        /// </summary>
        private bool ibRightDirection;
        private bool bAllowNextPoint;
        private TAxis roadAxis;
        private int segmentIndex;
        private double mttProjSlopeCut;
        private double mttProjSlopeFill;
        private bool ibProjectFlag;
        private ViewState stakeoutStatus;
        private TStakeoutAxisNextPoint axisNextPoint;
        
        private TCrossSection crossSectionRight;
        private TCrossSection mttCSectLeft;
        private THALElement horizontalAlignment;
        private TVALElement verticalAlignment;

        private StakeoutSlope slopeGraph;
        private double mttSlopeValue1;
        private double mttSlopeValue2;
        private double mttSlopeValue3;
        private double mttSlopeValue4;
        private XDouble mttSlopeOffset;
        private XDouble mttSaOffset;
        private RectangleD mttBounds1;
        private RectangleD mttBounds2;
        private bool ibBoundsFlag1;
        private bool ibBoundsFlag2;
        #endregion

        private ActivityCallback resultCallback;
        /// <summary>
        /// Stays null until a status-check timer is created.
        /// </summary>
        System.Timers.Timer timerStatusChecker = null;
        private EBubbleClick bubbleClick;
        private string[] labels;

        /// <summary>
        /// These ids and request codes come from ResourceIds when each instance is built. C# runs
        /// field initializers before the base constructor call, so they are already set while
        /// BaseActivity's constructor runs.
        /// </summary>
        private int iconIdFirst = ResourceIds.GetInt(246881);
        private int iconIdSecond = ResourceIds.GetInt(246885);
        private int antennaHeightRequestCode = ResourceIds.GetInt(246889);
        private int calibrateRequestCode = ResourceIds.GetInt(246893);
        private int fieldBookRequestCode = ResourceIds.GetInt(246897);
        private int iconIdSixth = ResourceIds.GetInt(246901);
        private int iconIdSeventh = ResourceIds.GetInt(246905);
        private int iconIdEighth = ResourceIds.GetInt(246909);
        private int iconIdNinth = ResourceIds.GetInt(246913);

        #endregion

        /// <summary>
        /// Passes BaseActivity an AppBarOptions value that is cast from an int looked up at run
        /// time, so the bar setup depends on what ResourceIds returns. The body itself does nothing
        /// more.
        /// </summary>
        public GPSStakeoutObject() : base((AppBarOptions)ResourceIds.GetInt(246917))
        {
        }
	}
}
