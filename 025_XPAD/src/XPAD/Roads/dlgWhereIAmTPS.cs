/*
 * Declares the fields, constants and constructor of a partial Android activity that also
 * implements a toolbar listener and ISensorEventListener. The fields hold views, an instrument
 * reference, alignment data, sensor handles, per-view redraw flags and a timer. The constructor
 * has an empty body and passes AppBarOptions.None to BaseActivity.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using XPAD.Survey;
using XPAD.TPS;

namespace XPAD.Roads
{
  [Activity(Label = "dlgWhereIAmTPS")]
  public partial class dlgWhereIAmTPS : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
  {
    /// <summary>
    /// One arc-second is 1/3600 of a degree, so π / (180 × 3600) = π / 648000 ≈ 4.848e-6 radians.
    /// </summary>
    private const double ArcSecondInRadians = 4.84813681109536e-06;
    /// <summary>
    /// These keys are public consts, so their values are compiled into any code that references
    /// them, and changing one requires rebuilding those callers.
    /// </summary>
    public const string PARAM_FIRSTCALL = "_ebubble";
    public const string PARAM_AXIS_INDEX = "__axisIndex";
    public const string PARAM_TARGET_POINT = "_pointTPS";
    public const string PARAM_TARGET_POINT_NAME = "_nameTPS";
    
    internal int InitialMode =0;
    TPSPanelCoords coordsPanel;
    TPSPanel tpsPanel;
    MIRITIA.Cad.XCAD cadView;
    OsmMapViewer mapViewer;
    GL3DViewer glViewer3D;

    ImageButton batteryButton;
    DistanceEdit distanceEdit;
    ProgressBar progressBar;
    TextView labelDistance;
    TextView stationLabel;
    TextView horizontalElementLabel;
    TextView elevationLabel;
    TextView offsetLabel;
    TextView verticalElementLabel;
    Button confirmButton;

    TextView coordinateText;
    TextView sideLabel;
    Button nextButton;
    Button backButton;
    Button cancelButton;
        
    Surveying.CommandLineInvoker appSession;

    private bool destroyFlag = false;
    XYPoint targetPoint;
    PanelState drawPosition = null;
    const int ModeOne = 1;
    /// <summary>
    /// Five Int16 state codes run from 0 to 4, so a state held in a short compares directly against
    /// them.
    /// </summary>
    const Int16 StateIdle = 0;
    const Int16 StateActive = 1;
    const Int16 StateHold = 2;
    const Int16 StateStop = 3;
    const Int16 StateDone = 4;
    ActionCallback hidePosition;
    XYZPoint lastPosition;
    List<TTopoPoint> topoPoints;

    bool calibrateOnReturn = false;
    bool calcSucceeded = false;
    const Int16 ModeDefault = 0;
    /// <summary>
    /// ModeOneSecond and ModeOne both hold 1, so a comparison against either one matches the same
    /// value.
    /// </summary>
    const int ModeOneSecond = 1;
    const int IntCode2 = 2;
    const int IntCode3 = 3;
    const int IntCode4 = 4;
    const int IntCode5 = 5;
    const int IntCode6 = 6;
    const int IntCode7 = 7;
    const int IntCode8 = 8;
    const int IntCode9 = 9;
    const int IntCode10 = 10;
    const int IntCode11 = 11;
    const int IntCode12 = 12;
    const int IntCode13 = 13;
    const int IntCode14 = 14;
    const int IntCode15 = 15;
    const int IntCode16 = 16;
    const int IntCode17 = 17;
    const Int16 ShortCode10 = 10;
    const Int16 ShortCode11 = 11;
    const Int16 ShortCode12 = 12;
    const Int16 ShortCode13 = 13;
    const Int16 ShortCode14 = 14;
    const Int16 ShortCode15 = 15;
    const Int16 ShortCode16 = 16;

    /// <summary>
    /// Instance field initializers run before the base constructor, so both resource ids are
    /// resolved through Surveying.ResourceIds.GetInt when the object is constructed, ahead of any
    /// lifecycle callback.
    /// </summary>
    internal int LayoutResId = Surveying.ResourceIds.GetInt(32680);
    internal int MenuResId = Surveying.ResourceIds.GetInt(32684);

    internal TPSInstrument tpsInstrument;
    XDouble drawnHorizAngle;
    XDouble drawnVertAngle;
    TCrossSection crossSection;
    SensorManager sensorManager;
    /// <summary>
    /// Holds the accelerometer and magnetometer handles obtained through sensorManager.
    /// </summary>
    Sensor accelerometer;
    Sensor magnetometer;
    bool isCalibrated = false;
    int sampleCount;
    int elapsedTime;
    Button targetButton, targetHeightButton;

    internal XDouble DesignElevation;
    eBubbleView bubbleView;

    /// <summary>
    /// These three flags start false and are kept separately for the CAD, 3D and map views.
    /// </summary>
    bool cadNeedsRegen = false;
    bool glNeedsRegen = false;
    bool mapNeedsRegen = false;
    int currentMode;
    int axisIndex;
    TAxis alignmentAxis;
    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the Android UI thread.
    /// </summary>
    System.Timers.Timer pollTimer;
    XDouble chainageValue;
    XDouble offsetValue;
    THALElement halElement;
    TVALElement valElement;
    DialogState dialogState;
    BubbleState bubbleState;
    RectangleD mainViewRect;
    RectangleD secondViewRect;
    RectangleD thirdViewRect;

    TPSMeasureData measureData;
    bool eBubbleEnabledBefore;
    public BubblePosition m_BubblePos;
        
    List<QuickAction> quickActions;

    internal double FirstSavedDouble;
    internal double SecondSavedDouble;

    internal XDouble SavedXDouble;
    string[] choiceLabels;

    /// <summary>
    /// Passes AppBarOptions.None to the base class and does no other setup.
    /// </summary>
    public dlgWhereIAmTPS()
      : base(AppBarOptions.None)
    {
    }
}
}
