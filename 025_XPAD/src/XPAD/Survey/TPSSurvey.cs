/*
 * An Android activity for a total-station survey screen that also listens for sensor events, tool
 * bar clicks and quick action clicks. Its fields hold the UI panels, the CAD and map views, the
 * TPS instrument, the accelerometer and magnetic sensors with the bubble view, a timer with its
 * callbacks, and the angle, distance and offset values of the measurement in progress. The click
 * handler shown passes control to the smart pole or GPS survey when the GPS store is enabled or
 * the total station is not the main instrument. Otherwise it warns the user with text taken from
 * the messages array.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Views;
using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using XPAD.TPS;
using Surveying;


namespace XPAD.Survey
{
    [global::Android.App.Activity(Label = "TPSSurvey")]

    public partial class TPSSurvey : MIRITIA.Components.UI.BaseActivity, IOnBarListener, ISensorEventListener, IOnQuickActionClickListener
    {
        /// <summary>
        /// Radians per arc second, which is pi / 648000; for example, 10 arc seconds times this
        /// gives about 4.85E-05 radians.
        /// </summary>
        const double ArcSecondToRadian = 4.84813681109536E-06;
        const double SmoothingFactor = 0.020;
        //=========================================================================================================

        const int ActionCode1 = 1;
        const int ActionCode2 = 2;
        const int ActionCode3 = 3;
        const int ActionCode4 = 4;
        const int ActionCode5 = 5;
        const int ActionCode6 = 6;
        const int ActionCode7 = 7;
        const int ActionCode8 = 8;
        const int ActionCode9 = 9;
        const int ActionCode10 = 10;
        const int ActionCode11 = 11;
        const int ActionCode12 = 12;
        const int ActionCode13 = 13;
        const int ActionCode14 = 14;
        const int ActionCode15 = 15;
        const int ActionCode16 = 16;
        const int ActionCode17 = 17;
        const int ActionCode18 = 18;

        const short KeyCode2 = 2;
        const short KeyCode3 = 3;
        const short KeyCode4 = 4;
        const short KeyCode5 = 5;
        const short KeyCode6 = 6;
        const short KeyCode7 = 7;
        const short KeyCode8 = 8;
        const short KeyCode10 = 10;
        const short KeyCode11 = 11;
        const short KeyCode12 = 12;
        const short KeyCode13 = 13;
        const short KeyCode14 = 14;
        const short KeyCode15 = 15;
        const short KeyCode16 = 16;
        //=========================================================================================================
        XPAD.TPS.TPSPanelCoords coordsPanel;
        XPAD.TPS.TPSPanel tpsPanel;
        XPAD.TPS.TPSMeasureData measureData;
        XCAD cadView;
        OsmMapViewer mapViewer;
        ImageButton batteryButton;
        PanelTextInput pointNameInput;
        PanelCodesInput codesInputPanel;
        ProgressBar progressBar;
        Button primaryButton;
        Button actionButton;
        TPSMeasureMode measureMode;
        LinearLayout buttonLayout;
        Button extraButton;
        DistanceEdit distanceEdit;
        private MIRITIA.Instruments.TPS.TPSInstrument tpsInstrument;
        CommandLineInvoker surveyContext;
        private bool gpsFollowEnabled;
        private TTopoPoint topoPoint;
        private TTopoPoint lastPoint;
        private bool isRecording;
        private bool gisPromptDone;
        private TTopoPoint currentPoint;
        private bool isPointStored;
        private bool calibrationRequested;
        private long elapsedTicks;
        private XDouble lastHorizontalAngle;
        private XDouble lastVerticalAngle;
        private int elapsedMs;
        private int currentState;
        private bool hasFix;
        private bool isCalibrated;
        private List<TTopoPoint> topoPoints;
        private XYZPoint startPoint;
        private XYZPoint endPoint;
        private bool isMeasuring;
        private SensorManager sensorManager;
        private Sensor accelerometer;
        private Sensor magneticSensor;
        private bool isSensorActive;
        private eBubbleView bubbleView;
        private bool eBubbleEnabled;
        /// <summary>
        /// The bubble position is public, unlike the other fields, so code outside this class can
        /// read or replace it.
        /// </summary>
        public BubblePosition m_BubblePos;
        private System.Timers.Timer updateTimer;
        private PositionCallback redrawHandler;
        private CompletionCallback completed;
        private bool isFinishing;
        private double horizontalAngle;
        private double inclinationAngle;
        private double faceHorizontalAngle;
        private double verticalAngle;
        private double lastVerticalAngle2;
        private double faceVerticalAngle;
        private XDouble distance;
        private XDouble eastingValue;
        private XDouble faceDistance;
        private double horizontalReading;
        private double horizontalOffset;
        private double northOffset;
        private double eastOffset;
        private double angleOffset;
        TextEdit focusedEdit;
        private bool isAutoSave;
        ImageButton notifyButton;
        private bool isHeightLocked;
        private XYZPoint currentPosition;
        private bool hasLastPoint;
        private MeasurementResult pendingResult;
        string[] messages;

        /// <summary>
        /// The app bar options come from an integer resource, are cast to AppBarOptions and are
        /// handed to the base activity constructor.
        /// </summary>
        public TPSSurvey() : base((MIRITIA.Components.UI.AppBarOptions)ResourceIds.GetInt(268269)) { }
        void SetImageButtonEnabled(bool enable)
        {
            // The null check turns the call into a no-op while notifyButton is still unassigned.
            if (notifyButton != null)
                notifyButton.Enabled = enable;
        }
        private void OnSurveyClick(object sender, EventArgs e)
        {
            // surveyContext and tpsInstrument are dereferenced without checks, so both must be set
            // before this handler runs. The GPS side is taken when the GPS store is enabled or the
            // total station is not the main instrument.
            if (surveyContext.GpsStore.Enabled || !tpsInstrument.MainInstrument)
            {
                // Polling is ended before the switch away from the total station, and the flag
                // read from a resource counts as true for any non-zero value.
                EndPolling(ResourceIds.GetInt(263621) != 0);
                if (MainActivity.AppActivity.SmartPoleManager.Enabled)
                {
                    MainActivity.AppActivity.SmartPoleManager.ManageSmartPole(this);
                    // The main-instrument flag is turned into 1 or 0 and compared with a resource
                    // value, so the second GPSSurvey argument is true only when the two match. For
                    // example, a main instrument (1) and a resource value of 1 give true.
                    MainActivity.AppActivity.GPSSurvey((GPSSurveyMode)ResourceIds.GetInt(263625), (tpsInstrument.MainInstrument ? 1 : 0) == ResourceIds.GetInt(263629));
                }
                else
                {
                    // Without the smart pole enabled, only the smart pole manager is called and no
                    // GPS survey is started.
                    MainActivity.AppActivity.SmartPoleManager.ManageSmartPole(this);
                }
            }
            else
            {
                // The title and body come from the messages array at indices read from resources,
                // and the body is two messages joined by Common.CR. The array must be filled and
                // long enough, or the indexing throws.
                MIRITIA.Messages.MessageWarningOK(this, messages[ResourceIds.GetInt(263633)], messages[ResourceIds.GetInt(263637)] + MIRITIA.Core.Common.CR + messages[ResourceIds.GetInt(263641)]);
            }
        }
    }
}
