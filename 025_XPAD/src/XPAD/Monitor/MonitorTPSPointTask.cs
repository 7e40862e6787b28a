/*
 * Runs one total-station monitoring pass as an Android AsyncTask: the background step checks that
 * the instrument is present and connected, then delegates to Task, turning a disconnection, a
 * missing instrument or any exception into false. Both constructors funnel into Initialize, which
 * clears the measurement state, chooses datum or topo points by mode and, for datum monitoring,
 * copies scale, correction angle, station position and an optional 3D free-station transform into
 * the shared monitor object. OnPostExecute then logs report messages, may queue a follow-up step
 * on the UI thread based on the result and on recorded errors or warnings, and calls the
 * completion callback.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Surveying;
using MIRITIA.Monitor;
using MIRITIA.Instruments.TPS;
using XPAD.Survey;
using MIRITIA.Core;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
    {
        /// <summary>
        /// Created and reset in Initialize, so every task starts with a cleared status.
        /// </summary>
        public MonitorTPSStatus MonitorTPS_Status;
        private const double Tolerance = 0.5;
        /// <summary>
        /// Backed by abortRequested; OnPostExecute reads it to pick the abort message and to report
        /// success to the completion callback, then clears it.
        /// </summary>
        public bool Abort
        {
            get { return abortRequested; }
            set { abortRequested = value; }
        }
        /// <summary>
        /// Backed by isAbortRequested, a flag separate from Abort; Initialize sets it from a
        /// resource integer, nonzero meaning true.
        /// </summary>
        public bool Skip
        {
            get { return isAbortRequested; }
            set { isAbortRequested = value; }
        }
        public bool ManualAim;
        public bool WaitAim;
        public int CurrPoint;
        public bool ContinueSession;
        public int CurrMis;
        public bool FaceF1;
        /// <summary>
        /// Returns previousPoint, which Initialize sets to a point at the origin.
        /// </summary>
        public XYZPoint TargetPos
        {
            get { return previousPoint; }
        }
        public TTopoPoint TargetPoint
        {
            get { return pointRecord; }
        }

        public bool IsCurrPos
        {
            get { return isCurrPos; }
        }
        public XYZPoint CurrPos
        {
            get { return currPos; }
        }
        public List<FieldbookMeasureTPS> MeasuredPoint
        {
            get { return fieldbookMeasures; }
            set { fieldbookMeasures = value; }
        }
        public void SetCurrentTargetHeight(float targetHeight)
        {
            this.targetHeight = targetHeight;
        }
        public string CurrentPointName
        {
            get { return currentPointName; }
        }
        /// <summary>
        /// Reads and writes firstDistance; Initialize zeroes it together with the other first- and
        /// second-face values.
        /// </summary>
        public double MeasuredHA
        {
            get { return firstDistance; }
            set { firstDistance = value; }
        }
        public double MeasuredVA
        {
            get { return firstAngle; }
            set { firstAngle = value; }
        }
        /// <summary>
        /// Initialize gives this a new XDouble instead of zeroing it, as it does for MeasuredSD2.
        /// </summary>
        public XDouble MeasuredSD
        {
            get { return firstElevation; }
            set { firstElevation = value; }
        }
        public double MeasuredHA2
        {
            get { return horizAngle2; }
            set { horizAngle2 = value; }
        }
        public double MeasuredVA2
        {
            get { return measuredVA2; }
            set { measuredVA2 = value; }
        }
        public XDouble MeasuredSD2
        {
            get { return measuredSD2; }
            set { measuredSD2 = value; }
        }

        /// <summary>
        /// Passes no callbacks, so OnPostExecute skips the completion callback for tasks built this
        /// way; CurrMis and FaceF1 are set from resource integers before Initialize runs.
        /// </summary>
        public MonitorTPSPointTask(bool bManual, MonitorTPSType type, MIRITIA.Instruments.TPS.TPSInstrument tps, CommandLineInvoker doc, String sCaption)
            : base()
        {
            CurrMis = ResourceIds.GetInt(328565);
            FaceF1 = ResourceIds.GetInt(328569) != 0;
            Initialize(bManual, type, tps, doc, sCaption, null, null, null);
        }
        /// <summary>
        /// Reads CurrMis and FaceF1 from different resource ids than the other constructor, then
        /// stores the three callbacks through Initialize.
        /// </summary>
        public MonitorTPSPointTask(bool bManual, MonitorTPSType type, MIRITIA.Instruments.TPS.TPSInstrument tps, CommandLineInvoker doc, String sCaption,
            Update updateProc, UpdateProgress updateProgressProc, CompleteProc completeProc)
            : base()
        {
            CurrMis = ResourceIds.GetInt(328573);
            FaceF1 = ResourceIds.GetInt(328577) != 0;
            Initialize(bManual, type, tps, doc, sCaption, updateProc, updateProgressProc, completeProc);
        }

        /// <summary>
        /// Must run before the task executes, since RunInBackground and OnPostExecute depend on
        /// instrument, monitor, mode and the callbacks it stores.
        /// </summary>
        private void Initialize(bool bManual, MonitorTPSType typeTasks, MIRITIA.Instruments.TPS.TPSInstrument tps, CommandLineInvoker doc, String sCaption,
            Update updateProc, UpdateProgress updateProgressProc, CompleteProc completeProc)
        {
            // bManual only controls whether OnPostExecute plays the completion sound.
            this.playSound = bManual;
            this.instrument = tps;
            this.document = doc;
            // The monitor comes from the main activity, so the datum branch below writes into
            // state shared application-wide.
            this.monitor = MainActivity.AppActivity.MonitorTPS;
            this.caption = sCaption;
            this.mode = typeTasks;
            // Both flags come from resource integers, nonzero meaning true.
            this.abortRequested = ResourceIds.GetInt(324837) != 0;
            this.isAbortRequested = ResourceIds.GetInt(324841) != 0;
            this.firstDistance = 0.0;
            this.firstAngle = 0.0;
            this.firstElevation = new XDouble();
            this.horizAngle2 = 0.0;
            this.measuredVA2 = 0.0;
            this.measuredSD2 = new XDouble();
            this.previousPoint = new XYZPoint(0, 0, 0, ResourceIds.GetInt(324901) != 0);
            this.pointRecord = null;
            this.currentPointName = "";
            this.currPos = new XYZPoint(0, 0, 0, ResourceIds.GetInt(324929) != 0);
            this.isCurrPos = ResourceIds.GetInt(324933) != 0;
            this.fieldbookMeasures = new List<FieldbookMeasureTPS>();

            // Datum monitoring is the only mode that pushes survey and station configuration into
            // the monitor.
            if (typeTasks == MonitorTPSType.MonitorDatumPoints)
            {
                this.points = document.Survey.DatumPoints;
                monitor.ScaleFactor = document.SurveyConfig.ScaleFactor;
                monitor.CorrectionAngle = document.TpsConfig.CorrectionAngle;
                monitor.CurrStationPos = document.TpsConfig.StationPos;
                // When the setup mode's integer value equals the resource value, the stored
                // reference plane and destination points are copied as forward and inverse 3D
                // transforms, taking only the X of each third point as the scale.
                if ((int)document.TpsConfig.SetupMode == ResourceIds.GetInt(324937))
                {
                    monitor.FreeStation3Ddelta = document.TpsConfig.RefPlaneOrPoint1;
                    monitor.FreeStation3Drot = document.TpsConfig.RefPlaneOrPoint2;
                    monitor.FreeStation3Dscale = document.TpsConfig.RefPlaneOrPoint3.X;
                    monitor.FreeStation3DInvdelta = document.TpsConfig.RefPlaneDestPoint1;
                    monitor.FreeStation3DInvrot = document.TpsConfig.RefPlaneDestPoint2;
                    monitor.FreeStation3DInvscale = document.TpsConfig.RefPlaneDestPoint3.X;
                    // Starts the secondary adjustment with the forward delta, rotation and scale;
                    // the Z components are read through their Value members.
                    TraverseCalculator.StartSecondaryAdjustment((double)monitor.FreeStation3Ddelta.X, (double)monitor.FreeStation3Ddelta.Y, (double)monitor.FreeStation3Ddelta.Z.Value,
                       (double)monitor.FreeStation3Drot.X, (double)monitor.FreeStation3Drot.Y, (double)monitor.FreeStation3Drot.Z.Value, monitor.FreeStation3Dscale);
                }
                else
                {
                    // Resetting keeps an adjustment started by an earlier datum run from carrying
                    // into this one.
                    TraverseCalculator.ResetSecondaryAdjustment();
                }
            }
            else
            {
                // Every mode other than datum monitoring works on the topo points.
                this.points = document.Survey.TopoPoints;
            }
            MonitorTPS_Status = new MonitorTPSStatus();
            MonitorTPS_Status.Reset();
            this.updateCallback = updateProc;
            this.progressCallback = updateProgressProc;
            this.completeCallback = completeProc;
            isSurveyRun = ResourceIds.GetInt(324941) != 0;
            // Starts empty, keyed by an integer.
            pendingMeasurements = new System.Collections.Generic.Dictionary<Int32, MonitorTPSPointTask.PendingMeasurement>();
        }

        bool playSound = false;
        MIRITIA.Instruments.TPS.TPSInstrument instrument = null;
        private CommandLineInvoker document = null;
        private MIRITIA.Monitor.MonitorTPS monitor = null;
        private bool abortRequested = false;
        private bool isAbortRequested = false;
        private DateTime startTime;
        private double firstDistance;
        private double firstAngle;
        private XDouble firstElevation;
        private double horizAngle2;
        private double measuredVA2;
        private XDouble measuredSD2;
        private XYZPoint previousPoint;
        private TTopoPoint pointRecord = null;
        private string currentPointName;
        private XYZPoint currPos;
        private bool isCurrPos;
        private float targetHeight = 0.0f;
        private List<FieldbookMeasureTPS> fieldbookMeasures;

        private EntityCollection points = null;
        private List<TTopoPoint> topoPoints = null;
        private string caption;
        private MonitorTPSType mode;
        private int pointIndex;
        private Update updateCallback = null;
        private UpdateProgress progressCallback = null;
        private CompleteProc completeCallback = null;
        private bool isSurveyRun;
        private Dictionary<Int32, PendingMeasurement> pendingMeasurements;

        /// <summary>
        /// The params are not read; everything the task needs was stored by Initialize.
        /// </summary>
        protected override bool RunInBackground(params Java.Lang.String[] @params)
        {
            if (instrument != null)
            {
                if (!instrument.IsConnected)
                {
                    // A disconnected instrument is logged and reported as failure without calling
                    // Task.
                    this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325037),
                        this.monitor.CustomMessages.GetMessage(ResourceIds.GetInt(325041)));
                    return false;
                }
                // Any exception from Task becomes false, so OnPostExecute handles it like an
                // ordinary failed run.
                try
                { return this.Task(); }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on the UI thread after RunInBackground, receiving its return value.
        /// </summary>
        protected override void OnPostExecute(bool result)
        {
            // isSurveyRun is fixed in Initialize from a resource integer; when false, only the
            // error check and callback in the else branch run.
            if (isSurveyRun)
            {
                // When the instrument is present and its EDM mode equals the resource value,
                // nothing is logged and no callback fires, though abortRequested is still cleared
                // at the end.
                if (instrument == null || (int)instrument.TPSProfile.TPSSettings.EDMMode != ResourceIds.GetInt(325749))
                {
                    if (this.mode == MonitorTPSType.MonitorDatumPoints)
                    {
                        // Datum monitoring reports only failed runs.
                        if (!result)
                        {
                            // An abort adds a message combining the caption with a monitor string
                            // before the session message.
                            if (this.abortRequested)
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325753), StringTable.GetString2(470) + this.caption +
                                    StringTable.GetString2(63312) + MonitorTPS.strList[ResourceIds.GetInt(325757)]);
                            }
                            this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325761), MonitorTPS.strList[ResourceIds.GetInt(325765)] +
                                this.monitor.IDSession);
                            // The follow-up step is queued on the UI thread only when errors or
                            // warnings were recorded.
                            if (this.monitor.ReportErrors.Count > 0 || this.monitor.ReportWarnings.Count > 0)
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325777), MonitorTPS.strList[ResourceIds.GetInt(325781)]);
                                (this.monitor.Context as Activity).RunOnUiThread(StartReferenceThread);
                            }
                        }
                    }
                    else
                    {
                        // Other modes always log a session message with the current IDSession
                        // before looking at the result.
                        this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325785), MonitorTPS.strList[ResourceIds.GetInt(325789)] +
                            this.monitor.IDSession);
                        if (result)
                        {
                            // On success, recorded errors lead to StartMonitorThread; otherwise
                            // StartWarningCheckThread is queued.
                            if (this.monitor.ReportErrors.Count > 0)
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325797), MonitorTPS.strList[ResourceIds.GetInt(325801)]);
                                (this.monitor.Context as Activity).RunOnUiThread(StartMonitorThread);
                            }
                            else
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325805), MonitorTPS.strList[ResourceIds.GetInt(325809)]);
                                (this.monitor.Context as Activity).RunOnUiThread(StartWarningCheckThread);
                            }
                        }
                        else
                        {
                            // On failure, StartCompletionThread runs only if errors or warnings
                            // exist, and the abort or custom message is logged either way.
                            if (this.monitor.ReportErrors.Count > 0 || this.monitor.ReportWarnings.Count > 0)
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325821), MonitorTPS.strList[ResourceIds.GetInt(325825)]);
                                (this.monitor.Context as Activity).RunOnUiThread(StartCompletionThread);
                            }
                            if (this.abortRequested)
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325829), StringTable.GetString2(470) + this.caption +
                                    StringTable.GetString2(63312) + MonitorTPS.strList[ResourceIds.GetInt(325833)]);
                            }
                            else
                            {
                                this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325837), StringTable.GetString2(470) + this.caption +
                                    StringTable.GetString2(63312) + this.monitor.CustomMessages.GetMessage(ResourceIds.GetInt(325841)));
                            }
                        }
                        // Set only when the task was built with bManual true.
                        if (playSound)
                        {
                            Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(2950));
                        }
                    }
                    // An aborted run reports true to the callback whatever the result, so callers
                    // see an abort as a finished run rather than a failure.
                    if (!this.abortRequested)
                    {
                        if (this.completeCallback != null)
                            this.completeCallback(this.mode, result);
                    }
                    else
                    {
                        if (this.completeCallback != null)
                            this.completeCallback(this.mode, true);
                    }
                }
            }
            else
            {
                // Without a survey run only errors are checked; warnings do not trigger
                // StartCancelThread.
                if (this.monitor.ReportErrors.Count > 0)
                {
                    this.monitor.AddReportMessage((ReportLogType)ResourceIds.GetInt(325853), MonitorTPS.strList[ResourceIds.GetInt(325857)]);
                    (this.monitor.Context as Activity).RunOnUiThread(StartCancelThread);
                }
                // Same callback rule as above: an abort always passes true.
                if (!this.abortRequested)
                {
                    if (this.completeCallback != null)
                        this.completeCallback(this.mode, result);
                }
                else
                {
                    if (this.completeCallback != null)
                        this.completeCallback(this.mode, true);
                }
            }
            // Cleared after the callback so the Abort property reads false once post-execution has
            // finished.
            this.abortRequested = false;
        }

        /// <summary>
        /// Datum monitoring only; other modes leave the line store and session id untouched.
        /// </summary>
        private void SaveFieldbookNote()
        {
            if (this.mode == MonitorTPSType.MonitorDatumPoints)
            {
                // Each call bumps the header version, e.g. 4 becomes 5, and that same number goes
                // into the note text and into IDSession.
                document.LineStore.Header.Version++;
                FieldbookNote oNotebook = new FieldbookNote();
                oNotebook.NoteType = FieldbookNoteType.GeneralNote;
                oNotebook.Note = MonitorTPS.strList[ResourceIds.GetInt(325877)] + StringTable.GetString2(10301) +
                   document.LineStore.Header.Version.ToString() + StringTable.GetString2(9393);
                // The note is saved to the data logger before the line store is saved through it.
                oNotebook.Save(document.DataLogger);
                // Inserting at index 0 keeps the newest note first in the fieldbook.
                this.document.Survey.Fieldbook.Insert(0, oNotebook);
                document.LineStore.SaveDataLogger(document.DataLogger);
                // IDSession then matches the version written in the note, which later session
                // report messages append.
                monitor.IDSession = document.LineStore.Header.Version;
            }
        }
    }
}
