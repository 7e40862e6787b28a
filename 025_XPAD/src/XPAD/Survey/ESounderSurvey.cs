/*
 * Declares an Android activity that ties a GPSReceiver and an ESounderInstrument to GPS panels, a
 * CAD view, a map viewer, a chart and a stakeout panel, keeping their widgets and the survey's
 * running state as fields. Its many request codes are read through Surveying.ResourceIds when the
 * object is created. The constructor passes another value from the same lookup, cast to
 * AppBarOptions, to BaseActivity. Sounding methods and survey modes are plain short numbers rather
 * than an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Timers;
using System.Web;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Hardware;
using Java.IO;

using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Chart;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments.ESounder;
using MIRITIA.Instruments.GPS;
using XPAD.GPS;

namespace XPAD.Survey {
    [Activity(Label = "ESounderSurvey")]
    public partial class ESounderSurvey : MIRITIA.Components.UI.BaseActivity, IOnBarListener {

        /// <summary>
        /// Method selectors are numbered from 0. Their values 1, 2 and 3 are also used by the
        /// survey modes below, so a method and a mode can't be told apart by value alone.
        /// </summary>
        private const short SOUNDERING_LINE = 0;
        private const short AUTOMATIC_SOUNDERING = 1;
        private const short PICK_FROM_DXF = 2;
        private const short ALONG_TSURFACE = 3;
        /// <summary>
        /// Typed short like the selectors, so any arithmetic with it is promoted to int.
        /// </summary>
        private const short ACCEPTED_EVENTS_SEPARATION = 30;
        /// <summary>
        /// Survey modes start at 1, so a short left at its default of 0 matches none of them.
        /// </summary>
        private const short SURVEY_SOUNDERINGS = 1;
        private const short SURVEY_DRAPE = 2;
        private const short SURVEY_MODE_3 = 3;
        private const short SURVEY_MODE_4 = 4;
        private const short SURVEY_MODE_5 = 5;
        private const short SURVEY_MODE_6 = 6;

        /// <summary>
        /// Public, so code outside this class can use the same key string. The leading underscore
        /// is part of the key.
        /// </summary>
        public const string PARAM_POSITION_TOLERANCE = "_posTolerance";

        private GPSPanel gpsPanel;
        private GPSPanelCoords GpsPanelCoords;
        private XCAD cadView;
        private MIRITIA.GMaps.OsmMapViewer MapViewer;
        private ImageButton toolButton;
        private ProgressBar progressBar;
        private eBubbleView bubbleView;
        private Button depthButton;
        private PanelTextButtonInput NameInput;
        private PanelCodesInput codesInput;
        private Button AntennaHeightButton;
        private LinearLayout MainContentLayout;
        private LinearLayout chartLayout;
        private ChartView chartView;
        private Com.Jalrevex.Graphview.GraphViewSeries graphSeries;
        private ESounderProfileInfo profileInfo;
        private ImageButton ViewToggleButton;
        private Separator separator;

        private bool isActive;
        private bool IsOfflineMode;
        private bool isMeasuring;
        private bool hasFixedPosition;
        private XYZPoint currentXYZ;
        private GPSPosition currentGpsPosition;
        private long lastMeasureTicks;
        private bool hasResult;
        private int progress;
        private GPSPosition savedGpsPosition;
        private XYZPoint savedXyzPoint;
        private bool savedXyzValid;
        private bool isBusy;
        private int pollTicks;
        private int intervalCounter;
        private XPAD.Survey.GPSSurveyMode surveyMode;
        private bool askCreateLocalSystem;
        private TTopoPoint currentPoint;
        private long mapRevision;
        private double accumulatedDistance;
        private double sounderDepth;
        private int pointsSinceSave;
        private XYZPoint lastPlottedPoint;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread by default, so any work it
        /// starts that touches the widgets above has to be posted back to the UI thread.
        /// </summary>
        private System.Timers.Timer PollTimer;
        private ESounderSurvey.GpsPositionHandler gpsPositionHandler;

        private ESounderSurvey.ResetHandler ViewToggled;
        private bool IsClosing;
        private GPSReceiver gpsReceiver;
        private ESounderInstrument esounderInstrument;
        /// <summary>
        /// Holds the job document. AppState only returns this field, so both names see the same
        /// object, and a null here is null there too.
        /// </summary>
        private Surveying.CommandLineInvoker project;
        // The pieces of this class read the job document as AppState.
        private Surveying.CommandLineInvoker AppState => project;
        private ESounderLine CurrentLine;
        private string InitialName;
        private bool useLargeIcons;
        private bool lastSounderState;
        private XPAD.Surfaces.TSurface surface;
        /// <summary>
        /// Reference fields such as this list start out null, and nothing in this declaration
        /// creates the list.
        /// </summary>
        private List<XYZPoint> surfacePoints;
        private string surfaceName;
        private bool drawContour;
        private float contourStep;
        private short contourColor;
        private bool HasStationData;
        private Surveying.CadEntity Converter;
        private bool IsInRange;
        private XYZPoint LastPoint;
        private XDouble LastHeight;
        private double LastOffset;
        private StakeoutPanel StakeoutView;
        private int DirectionScale;
        private Button directionView;
        private Button speedView;
        private AzimuthEdit azimuthEdit;
        private double ReferenceAzimuth;

        private ESounderMethod CurrentMethod;
        private double Tolerance;
        private string lastBaseName;
        private GPSPosition lastBasePosition;

        private uint lastBaseId;
        private float lastBaseAntennaHeight;
        private bool IsReversed;
        private string[] messages;

        /// <summary>
        /// In C#, instance field initializers like these run before the base constructor call, so
        /// every request code is already set when BaseActivity's constructor runs. Outside a
        /// checked context, the explicit cast to short keeps only the low 16 bits, so a looked-up
        /// value such as 40000 becomes -25536.
        /// </summary>
        private short cadRequestCode = (short)Surveying.ResourceIds.GetInt(342297);
        private short antennaHeightRequestCode = (short)Surveying.ResourceIds.GetInt(342301);
        private short extraRequestCode1 = (short)Surveying.ResourceIds.GetInt(342305);
        private short extraRequestCode2 = (short)Surveying.ResourceIds.GetInt(342309);
        private short extraRequestCode3 = (short)Surveying.ResourceIds.GetInt(342313);
        private short extraRequestCode4 = (short)Surveying.ResourceIds.GetInt(342317);
        private short extraRequestCode5 = (short)Surveying.ResourceIds.GetInt(342321);
        private short surfaceSessionsRequestCode = (short)Surveying.ResourceIds.GetInt(342325);
        private short extraRequestCode6 = (short)Surveying.ResourceIds.GetInt(342329);
        /// <summary>
        /// The map selection dialog's request code, filled from the same resource lookup as the
        /// request codes above and also narrowed to short.
        /// </summary>
        private short selectMapRequestCode = (short)Surveying.ResourceIds.GetInt(342333);

        /// <summary>
        /// Unlike the request codes above, this is an int with a fixed value of 1 rather than a
        /// value taken from the resource lookup.
        /// </summary>
        private const int RESULT_LOAD_IMAGE = 1;

        // Constructor

        public ESounderSurvey()
            : base((AppBarOptions)Surveying.ResourceIds.GetInt(342337)) {

        }

    }

}
