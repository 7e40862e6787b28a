/*
 * Declares fields of the partial class GPSStakeoutObject that its other parts share. They cover
 * the views and arrows, the saved map extents, the state flags and counters, and the update timer.
 * They also hold the alignment and cross sections with the points, offsets and slope values
 * derived from them, plus details of the measurement base. Nothing here is initialized, so
 * references start null, numbers zero and flags false until other code sets them.
 */
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.GMaps;
using Surveying;
using XPAD.GPS;
using XPAD.Roads;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    // The state of the object stakeout that its pieces use and that GPSStakeoutObject.cs does not
    // declare, with the types the pieces give it.
    public partial class GPSStakeoutObject
    {
        /// <summary>
        /// Reads session on every access rather than copying it, so AppState always matches the
        /// current session field, even after that field is reassigned.
        /// </summary>
        private CommandLineInvoker AppState => session;

        // views
        private XCAD cadView;
        private OsmMapViewer mapViewer;
        private GPSPanel gpsPanel;
        private GPSPanelCoords coordsPanel;
        private StakeoutPanel stakeoutPanel;
        private StakeoutArrow arrowNorth;
        private StakeoutArrow arrowEast;
        private StakeoutArrow arrowHeight;
        private ProgressBar progressBar;
        private Button actionButton;
        private ImageButton backButton;
        private ImageButton centerButton;
        private ImageButton imageButtonOne;
        private ImageButton imageButtonTwo;
        private ImageView iconImage;
        private TextView captionText;
        private TextView distanceLabel;
        private TextView bearingLabel;
        private TextView elevationLabel;
        private string timeDefaultText;
        /// <summary>
        /// A Google Maps marker type, written with its full namespace because there is no using
        /// directive for it here.
        /// </summary>
        private Android.Gms.Maps.Model.Marker targetMarker;
        private RectangleD savedPrimaryView;
        private RectangleD savedSecondaryView;
        private StakeoutSlope slopeMode;
        /// <summary>
        /// Typed as object, so any value fits, and a reader must cast it or test its runtime type
        /// before using it.
        /// </summary>
        private object pendingSelection;

        // state
        private bool isReady;
        private bool isLocked;
        private bool isAxisLocked;
        private bool isDrawing;
        private bool isClosed;
        private bool isOffsetMode;
        private bool isAutoAdvance;
        private bool isVocalEnabled;
        private bool isCompassReady;
        private bool isSensorActive;
        private bool eBubbleWasEnabled;
        private bool hasTarget;
        private bool hasFix;
        private int elapsedInterval;
        private int lastMapVersion;
        private int measureDuration;
        private int mapScale;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set, so handlers that touch the views above must marshal to the UI thread.
        /// </summary>
        private System.Timers.Timer updateTimer;

        // the object, the road and the target
        private CadEntity alignmentData;
        private TCrossSection mXSection;
        private TCrossSection crossSectionCursor;
        private TTopoPoint referencePoint;
        private XYZPoint stakeoutStart;
        private XYZPoint endPoint;
        private XYZPoint pointOnAxis;
        private XYZPoint pointOnSlope;
        private XYZPoint pointOnCross;
        private XYZPoint currentPosition2;
        private XYZPoint currentXyz;
        private double directionAngle;
        private double eastOffset;
        private double axisOffset;
        private double offsetDistance;
        private double leftOffset;
        private double lowerBound;
        private double cutSlope;
        private double fillSlope;
        private double cutDepth;
        private double fillHeight;
        private double fieldOne;
        private double fieldTwo;
        private double fieldThree;
        private double auxiliaryOne;
        private double auxiliaryTwo;
        private XDouble heightValue;
        private XDouble elevationDelta;
        private XDouble slopeDelta;
        private XDouble referenceElevation;
        private XDouble auxiliaryValue;
        private XDouble azimuthValue;

        // the base of the measurement
        private string basePointName;
        private uint sampleCount;
        private float bearingDelta;
    }
}
