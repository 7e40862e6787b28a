using System;
using System.Collections.Generic;

using Android.Hardware;
using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;

using XPAD.GPS;
using XPAD.Locator;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// The state of the GPS survey screen that its pieces share: the job document, the receiver,
    /// the views and panels, the point being measured, the measuring flags and counters, the
    /// handlers switched between the CAD, map and 3D views, and the request codes of the screens
    /// it starts. Every piece of the class reads and writes these under these names.
    /// </summary>
    public partial class GPSSurvey
    {
        // The job document and the receiver.
        private CommandLineInvoker surveyContext;
        // GPSSurvey.BarAndCodes.cs reads the job document as AppState.
        private CommandLineInvoker AppState => surveyContext;
        // The app's collaborative (XLive) manager, as the pieces name it.
        private CollaborativeManager Collaboration => MainActivity.AppActivity.XLiveManager;
        private GPSReceiver gpsReceiver;
        private GPSSurveyMode surveyMode;
        private GPSSurveyMode previousMode;
        private string[] labels;

        // Views and panels.
        private XCAD cadView;
        private OsmMapViewer mapViewer;
        private GL3DViewer glViewer;
        private eBubbleView bubbleView;
        private GPSPanel gpsPanel;
        private GPSPanelCoords coordsPanel;
        private LocatorPanelInfo locatorPanel;
        private PanelTextInput pointNameInput;
        private PanelCodesInput codesInput;
        private TextEdit commentEdit;
        private ProgressBar progressBar;
        private TextView statusText;
        private LinearLayout buttonLayout;
        private ImageView autoZoomImage;
        private Button ActionButton;
        private Button antennaHeightButton;
        private ImageButton pointButton;
        private ImageButton MessageButton;
        private ImageButton SmartPoleButton;
        private EBubbleClick bubbleClick;

        // The points: the one being measured, the one it replaces, the end point picked for a line
        // and the hidden points waiting for the linework.
        private TTopoPoint currentPoint;
        private TTopoPoint previousPoint;
        private TTopoPoint endPoint;
        internal static List<TTopoPoint> lstHiddePoints = new List<TTopoPoint>();
        private XYZPoint averagePoint;
        private GPSPosition averagePosition;
        private GPSPosition previousPosition;
        private XYZPoint previousXyz;
        private string lastBaseName;
        private GPSPosition lastBasePosition;
        private uint lastBaseId;
        private double accuracy;
        private Dictionary<string, Collaborative_UserPos> remotePositions = new Dictionary<string, Collaborative_UserPos>();

        // The handlers that change with the view shown.
        private Action<GPSPosition, bool, XYZPoint, double> gpsPositionHandler;
        private Action<TTopoPoint> cadState;
        private Action mapState;
        private Action resetPointHandler;

        // Timers, counters and flags.
        private System.Timers.Timer pollTimer;
        private System.Timers.Timer locatorPollTimer;
        private int EpochCount;
        private int elapsedIntervalMs;
        private long lastTicks;
        private int selectedIndex;
        private short LastViewMode;
        private Sensor PrimarySensor;
        private Sensor SecondarySensor;
        private bool SensorsActive;
        private bool IsResumed;
        private bool SaveStateOnDestroy;
        private bool ShowLineworkCode;
        private bool isMeasuring;
        private bool hasFix;
        private bool holdFix;
        private bool isLocked;
        private bool isHeadingLocked;
        private bool isSensorActive;
        private bool isCollecting;
        private bool isCollaborating;
        private bool isNetworkReady;
        private bool isSyncing;
        private bool isLoggingEnabled;
        private bool calibrationPending;
        private bool eBubbleEnabled;
        private bool entitiesLoaded;
        private bool antennaStationary;
        private bool continuousRecording;
        private bool askLocalSystem;
        private bool autoFollow;

        // The request codes of the screens started for a result.
        private const int storePointRequestCode = 1;
        private const int surveyPosRequestCode = 2;
        private const int logDataRequestCode = 3;
        private const int xLiveMenuRequestCode = 4;
        private const int liveViewRequestCode = 5;
        private const int poleConeRequestCode = 6;
        private const int pointAverageRequestCode = 7;
        private const int settingsRequestCode = 8;
        private const int cadRequestCode = 9;
        private const int gisRequestCode = 10;
        private const int calibrateRequestCode = 11;
        private const int antennaHeightRequestCode = 12;
        private const int fieldBookMeasRequestCode = 13;
        private const int fieldBookNoteRequestCode = 14;
        private const int distDistRequestCode = 15;
        private const int alignOffRequestCode = 16;
    }
}
