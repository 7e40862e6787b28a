/*
 * Drives one monitoring screen that runs in either GPS mode or TPS mode, chosen once in OnCreate,
 * and shows the session log, a next-session countdown and a progress panel. The monitor objects
 * themselves live on MainActivity.AppActivity and outlive this screen, so the activity mostly
 * subscribes to their events and mirrors their Active state into the UI. Two System.Timers timers
 * raise Elapsed off the UI thread and marshal their work with RunOnUiThread: a one-second refresh
 * of the next-session text and a five-second TPS reflector check. In TPS mode each session event
 * creates a measuring task, and that task's completion callback ends the session on the shared
 * monitor.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;


using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using System.Timers;

using MIRITIA.Instruments.TPS;

using Android.Views.InputMethods;

namespace XPAD.Monitor
{
    /// <summary>
    /// Screen for starting, stopping and watching a GPS or TPS monitor. It implements
    /// ToolBar.IOnBarListener so that the bottom bar reports button taps to OnBarItemClicked.
    /// </summary>
    [Activity(Label = "MonitorActivity")]
    public class MonitorActivity : BaseActivity,
                                   ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra key that selects GPS mode (true) or TPS mode (false).
        /// </summary>
        public const string PARAM_MONITORGPS = "_monitorGPS";

        private const short MONITOR_ID_GPS = 0;
        private const short MONITOR_ID_TPS = 1;

        // The refresh cycle of the screen and of the reflector watchdog, in milliseconds, and the
        // EDM mode the sessions measure in. No file gives their values; these are plain choices.
        private const double CYCLE_INTERVAL_MONITOR = 1000;
        private const double CYCLE_INTERVAL_REFL_MONITOR = 5000;
        private const TPSEDMMode MAIN_EDM_MODE = TPSEDMMode.Standard;

        /// <summary>
        /// Toggle button. Its click handler is bound in ConfigComponents, and its caption is picked
        /// from CellLabels by mode and Active state.
        /// </summary>
        private Button m_foStartMonitor;
        /// <summary>
        /// Log file name input, shown only in GPS mode. Its text is written back to the GPS
        /// settings in OnPause.
        /// </summary>
        private PanelTextInput m_foTargetFile;
        /// <summary>
        /// Shows the next-session label and time. In TPS mode it is swapped for m_foGPSStatus while
        /// a session runs.
        /// </summary>
        private TextView m_foNextSessionTime;
        private Separator m_foSeparator2;

        private ListView m_foListLog;
        private ReportListAdapter m_foLogAdapter;

        /// <summary>
        /// Progress panel. It is hidden at start and made visible only when a TPS session begins.
        /// Its three text views are fed by OnTaskProgressUpdate.
        /// </summary>
        private LinearLayout m_foGPSStatus;
        private TextView m_foTxtSatellites;
        private TextView m_foTxtLatitude;
        private TextView m_foTxtLongitude;
        private ProgressBar m_foReceiving;
        private LinearLayout m_foImageLayout;

        /// <summary>
        /// Ticks every CYCLE_INTERVAL_MONITOR ms to refresh the next-session text. It runs only
        /// while a monitor is active and no session work is in progress.
        /// </summary>
        private System.Timers.Timer m_timerMonitorExecute;
        /// <summary>
        /// Reflector check. It stops itself on each tick and restarts afterwards, so ticks never
        /// overlap. It is started when a TPS session begins and stopped when it ends.
        /// </summary>
        private System.Timers.Timer m_timerCheckReflector;

        /// <summary>
        /// Fixed in OnCreate; every branch in the class reads it to pick GPS or TPS behaviour.
        /// </summary>
        private bool m_bMonitorGPS;
        /// <summary>
        /// Current TPS measuring task. It is replaced each time a session or logging step starts,
        /// and cast to MonitorTPSPointTask wherever it is used.
        /// </summary>
        private Android.OS.AsyncTask m_taskMonitorTps;
        /// <summary>
        /// Target height chosen in MonitorTPS_OnExecuteSessionMonitor and kept here so that the
        /// logging task started after an INIT_SESSION task uses the same height.
        /// </summary>
        private float m_fTargetHeightCurrent;
        /// <summary>
        /// Localized strings for this screen, loaded by index. Index 0 is the title and index 1 is
        /// the default for the GPS mode flag; the rest are captions and messages.
        /// </summary>
        private string[] CellLabels;

        /// <summary>
        /// Creates the activity with AppBarOptions.None for the base activity.
        /// </summary>
        public MonitorActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Loads the strings first, because the mode default below is read from CellLabels[1].
            CellLabels = MIRITIA.LanguageManager.LoadStrings("MonitorActivity");

            string p_sMonitorGPS = CellLabels[1];

            // The intent extra wins. Without it, GPS mode is on only when CellLabels[1] equals
            // "1", compared case-insensitively.
            m_bMonitorGPS = Intent.GetBooleanExtra(PARAM_MONITORGPS, (string.Compare(p_sMonitorGPS, "1", true) == 0));

            SetContentView(Resource.Layout.MonitorLayout);
            
            // Must come after SetContentView, because ConfigComponents looks up views by id.
            ConfigComponents();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only the bottom bar is handled. Position 0 is the first button added in
            // ConfigComponents; the other positions fall through to default and do nothing.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        {
                            bool b_Exit = true;

                            // In TPS mode, leaving is blocked while the TPS monitor is active, so
                            // a running session must be stopped first. GPS mode always exits.
                            if (!m_bMonitorGPS)
                            {
                                if (MainActivity.AppActivity.MonitorTPS.Active)
                                {
                                    b_Exit = false;
                                }
                            }

                            if (b_Exit)
                            {
                                // Returns Result.Ok to the calling activity before closing.
                                SetResult(Result.Ok);

                                this.Finish();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
          
            // Restarts the one-second refresh only if the shared monitor is already running, for
            // example after returning to the screen mid-session.
            if (m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorGPS != null)
                {
                    if (MainActivity.AppActivity.MonitorGPS.Active)
                    {
                        m_timerMonitorExecute.Start();
                    }
                }
            }
            else
            {
                if (MainActivity.AppActivity.MonitorTPS != null)
                {
                    if (MainActivity.AppActivity.MonitorTPS.Active)
                    {
                        m_timerMonitorExecute.Start();
                    }
                }
            }

            // Subscribes on every resume; OnPause removes the same handlers. Removing works with a
            // new delegate instance because delegates compare equal by target and method.
            if (m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorGPS != null)
                {
                    MainActivity.AppActivity.MonitorGPS.OnBeginPostProcessingWork += new MIRITIA.Monitor.EventHandler_BeginSessionMonitor(MonitorGPS_OnBeginPostProcessingWork);
                    MainActivity.AppActivity.MonitorGPS.OnEndPostProcessingWork += new MIRITIA.Monitor.EventHandler_EndSessionMonitor(MonitorGPS_OnEndPostProcessingWork);
                }
            }
            else
            {
                if (MainActivity.AppActivity.MonitorTPS != null)
                {
                    MainActivity.AppActivity.MonitorTPS.OnReportLogChange += new MIRITIA.Monitor.EventHandler_ReportLogChange(MonitorTPS_OnReportLogChange);
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            
            // Stops the refresh so that no tick touches views while the screen is paused. The
            // reflector timer is not stopped here.
            m_timerMonitorExecute.Stop();

            if (m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorGPS != null)
                {
                    // Saves the typed log file name into the GPS settings, so that it is shown
                    // again by ConfigComponents next time.
                    MainActivity.AppActivity.MonitorGPS.MonitorSettings.GPSSettings.FileLogName = m_foTargetFile.EditComponent.Text;
                    MainActivity.AppActivity.MonitorGPS.MonitorSettings.Save();
                    
                    MainActivity.AppActivity.MonitorGPS.OnBeginPostProcessingWork -= new MIRITIA.Monitor.EventHandler_BeginSessionMonitor(MonitorGPS_OnBeginPostProcessingWork);
                    MainActivity.AppActivity.MonitorGPS.OnEndPostProcessingWork -= new MIRITIA.Monitor.EventHandler_EndSessionMonitor(MonitorGPS_OnEndPostProcessingWork);                    
                }
            }
            else
            {
                if (MainActivity.AppActivity.MonitorTPS != null)
                {
                    MainActivity.AppActivity.MonitorTPS.OnReportLogChange -= new MIRITIA.Monitor.EventHandler_ReportLogChange(MonitorTPS_OnReportLogChange);
                }
            }
            
        }

        public override void OnBackPressed()
        {
            // Mirrors OnBarItemClicked: back is ignored only in TPS mode while the TPS monitor is
            // active. A missing TPS monitor or GPS mode falls through to the normal back
            // behaviour.
            if (!m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorTPS != null)
                {
                    if (MainActivity.AppActivity.MonitorTPS.Active)
                    {
                        // Doing nothing
                    }
                    else
                    {
                        base.OnBackPressed();
                    }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the three TPS session handlers added at the end of ConfigComponents. They
            // are kept for the activity's whole life, unlike the report-log handler added in
            // OnResume.
            if (!m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorTPS != null)
                {
                    MainActivity.AppActivity.MonitorTPS.OnBeginSessionMonitor -= new MIRITIA.Monitor.EventHandler_BeginSessionMonitor(MonitorGPS_OnBeginPostProcessingWork);
                    MainActivity.AppActivity.MonitorTPS.OnEndSessionMonitor -= new MIRITIA.Monitor.EventHandler_EndSessionMonitor(MonitorGPS_OnEndPostProcessingWork);
                    MainActivity.AppActivity.MonitorTPS.OnExecuteSessionMonitor -= new MIRITIA.Monitor.EventHandler_ExecuteSessionMonitor(MonitorTPS_OnExecuteSessionMonitor);
                }
            }
        }

        #region Initialization

        private void ConfigComponents()
        {
            // Hands this activity to the shared monitor for the selected mode before any UI is
            // built.
            if (m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorGPS != null)
                {
                    MainActivity.AppActivity.MonitorGPS.UpdateContext(this);
                }
            }
            else
            {
                if (MainActivity.AppActivity.MonitorTPS != null)
                {
                    MainActivity.AppActivity.MonitorTPS.UpdateContext(this);
                }

            }

            AppBar.Title = CellLabels[0];

            // Adds the bottom buttons in order. Back is position 0, the only position
            // OnBarItemClicked acts on.
            BottomBar.AddButtonWithImage(Resource.Mipmap.BackIcon, "Back");
            BottomBar.AddButtonWithImage(Resource.Mipmap.HelpIconBottom, "Help");
            BottomBar.AddButtonWithImage(Resource.Mipmap.ExitIconBottom, "Exit");

            BottomBar.RegisterBarListener(this);

            m_foStartMonitor = FindViewById<Button>(Resource.Id.StartMonitor);
            
            m_foImageLayout = FindViewById<LinearLayout>(Resource.Id.GlobalImageLayout);
            m_foImageLayout.SetBackgroundDrawable(Resources.GetDrawable(Resource.Mipmap.ButtonRedAction));
            // The initial caption depends on whether the monitor was already running when the
            // screen opened. GPS uses labels 11 and 12; TPS uses 15 and 16.
            if (m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorGPS.Active)
                {
                    m_foStartMonitor.Text = CellLabels[11];
                }
                else
                {
                    m_foStartMonitor.Text = CellLabels[12];
                }
            }
            else
            {
                if (MainActivity.AppActivity.MonitorTPS.Active)
                {
                    m_foStartMonitor.Text = CellLabels[15];
                }
                else
                {
                    m_foStartMonitor.Text = CellLabels[16];
                }
            }

            m_foStartMonitor.Clickable = true;

            // One click handler toggles start and stop. Each handler checks Active itself.
            if (m_bMonitorGPS)
            {
                m_foStartMonitor.Click += new EventHandler(StartMonitorGPS);
            }
            else
            {
                m_foStartMonitor.Click += new EventHandler(StartMonitorTPS);
            }

            m_foTargetFile = FindViewById<PanelTextInput>(Resource.Id.TextTargetFile);
            m_foTargetFile.Caption = CellLabels[19];

            // The file name can be edited only while GPS monitoring is stopped, so a running
            // session keeps its file.
            if (m_bMonitorGPS)
            {
                m_foTargetFile.EditComponent.Text = MainActivity.AppActivity.MonitorGPS.MonitorSettings.GPSSettings.FileLogName;
                m_foTargetFile.EditComponent.Enabled = MainActivity.AppActivity.MonitorGPS.Active ? false : true;
            }
            else
            {
                m_foTargetFile.Visibility = ViewStates.Gone;
            }
            
            m_foNextSessionTime = FindViewById<TextView>(Resource.Id.NextLoggingSession);

            m_foSeparator2 = FindViewById<Separator>(Resource.Id.SeparatorLogControl);

            m_foGPSStatus = FindViewById<LinearLayout>(Resource.Id.GPSDataStatus);
            m_foGPSStatus.Visibility = ViewStates.Gone;

            m_foTxtSatellites = FindViewById<TextView>(Resource.Id.Satellites);       
            m_foTxtLatitude = FindViewById<TextView>(Resource.Id.Latitude);           
            m_foTxtLongitude = FindViewById<TextView>(Resource.Id.Longitude);

            m_foReceiving = FindViewById<ProgressBar>(Resource.Id.Receiving);
            // Matches the 0 to 100 percentage computed in OnTaskProgressUpdate.
            m_foReceiving.Max = 100;
            
            m_foListLog = FindViewById<ListView>(Resource.Id.MonitorListLog);

            // The list binds directly to the monitor's ReportLog collection. Changes show up only
            // after NotifyDataSetChanged is called.
            if (m_bMonitorGPS)
            {
                m_foLogAdapter = new ReportListAdapter(this, MainActivity.AppActivity.MonitorGPS.Report.ReportLog);
            }
            else
            {
                m_foLogAdapter = new ReportListAdapter(this, MainActivity.AppActivity.MonitorTPS.Report.ReportLog);
            }

            m_foListLog.Adapter = m_foLogAdapter;

            // Runs before the timers exist; RefreshControls does not touch them.
            RefreshControls();

            m_timerMonitorExecute = new System.Timers.Timer();
            // Created stopped. OnResume and the start handlers decide when each timer runs.
            m_timerMonitorExecute.Enabled = false;
            m_timerMonitorExecute.Interval = CYCLE_INTERVAL_MONITOR;
            m_timerMonitorExecute.Elapsed += OnTimerMonitorExecute_Elapsed;

            m_timerCheckReflector = new System.Timers.Timer();
            m_timerCheckReflector.Enabled = false;
            m_timerCheckReflector.Interval = CYCLE_INTERVAL_REFL_MONITOR;
            m_timerCheckReflector.Elapsed += OnTimerCheckReflector_Elapsed;

            // In TPS mode, session begin and end reuse the GPS post-processing handlers, which
            // branch on m_bMonitorGPS internally. Execute starts the measuring task.
            if (!m_bMonitorGPS)
            {
                MainActivity.AppActivity.MonitorTPS.OnBeginSessionMonitor += new MIRITIA.Monitor.EventHandler_BeginSessionMonitor(MonitorGPS_OnBeginPostProcessingWork);
                MainActivity.AppActivity.MonitorTPS.OnEndSessionMonitor += new MIRITIA.Monitor.EventHandler_EndSessionMonitor(MonitorGPS_OnEndPostProcessingWork);
                MainActivity.AppActivity.MonitorTPS.OnExecuteSessionMonitor += new MIRITIA.Monitor.EventHandler_ExecuteSessionMonitor(MonitorTPS_OnExecuteSessionMonitor);
            }
        }

        #endregion // Initialization

        #region Updates
        // ***** Monitor
        private void OnTimerMonitorExecute_Elapsed(object sender1, ElapsedEventArgs e1)
        {
            // Elapsed fires on a thread-pool thread, so the view update is posted to the UI
            // thread.
            RunOnUiThread(RefreshMonitor);
        }

        private void OnTimerCheckReflector_Elapsed(object sender1, ElapsedEventArgs e1)
        {
            // Stopped first so that a slow check or the posted UI work cannot overlap with the
            // next tick. Every branch below restarts it.
            m_timerCheckReflector.Stop();

            if (((MonitorTPSPointTask)m_taskMonitorTps).MonitorTPS_Status.WaitingAnswer)
            {
                TimeSpan period = DateTime.Now.Subtract(((MonitorTPSPointTask)m_taskMonitorTps).MonitorTPS_Status.TimeStartCommand);

                // A command counts as stuck after 60 seconds without an answer. With 5-second
                // ticks, Skip is set between 60 and about 65 seconds after TimeStartCommand.
                if (period.TotalSeconds >= 60)
                {
                    RunOnUiThread(()
                                 =>
                                 {
                                     // The task may have been replaced or cleared by the time this
                                     // runs on the UI thread, so it is checked again here.
                                     if (m_taskMonitorTps != null)
                                     {
                                         ((MonitorTPSPointTask)m_taskMonitorTps).Skip = true;
                                     }

                                     m_timerCheckReflector.Start();
                                 }
                                 );
                }
                else
                {
                    m_timerCheckReflector.Start();
                }
            }
            else
            {
                m_timerCheckReflector.Start();
            }
        }

        #endregion

        #region Start/Stop Events

        // Start/Stop Monitor handlers
        private void StartMonitorGPS(object sender, EventArgs e)
        {
            // Toggles GPS monitoring. Afterwards the caption and input state are read back from
            // Active, because a start attempt can be refused by validation or connection checks.
            if (MainActivity.AppActivity.MonitorGPS != null)
            {
                if (MainActivity.AppActivity.MonitorGPS.Active)
                {
                    // Stops the refresh before stopping the monitor so that no tick reads the
                    // monitor mid-stop.
                    m_timerMonitorExecute.Stop();
                    MainActivity.AppActivity.MonitorGPS.StopMonitor();
                }
                else
                {
                    StartMonitorGPS();
                }

                if (MainActivity.AppActivity.MonitorGPS.Active)
                {
                    m_foStartMonitor.Text = CellLabels[13];
                    m_foTargetFile.EditComponent.Enabled = false;
                }
                else
                {
                    m_foStartMonitor.Text = CellLabels[14];
                    m_foTargetFile.EditComponent.Enabled = true;
                }

                RefreshControls();
            }
        }

        /// <summary>
        /// Toggles TPS monitoring in the same way. Stopping also halts both timers and asks the
        /// current task to abort.
        /// </summary>
        private void StartMonitorTPS(object sender, EventArgs e)
        {
            if (MainActivity.AppActivity.MonitorTPS != null)
            {
                if (MainActivity.AppActivity.MonitorTPS.Active)
                {
                    m_timerMonitorExecute.Stop();
                    m_timerCheckReflector.Stop();

                    // Abort is a flag on the task, read by the task itself. StopMonitor follows
                    // straight after without waiting for the task.
                    if (m_taskMonitorTps != null)
                    {
                        ((MonitorTPSPointTask)m_taskMonitorTps).Abort = true;
                    }
                    
                    MainActivity.AppActivity.MonitorTPS.StopMonitor();
                }
                else
                {
                    StartMonitorTPS();
                }

                // Captions 17 and 18 are used after a toggle; 15 and 16 are used at start-up.
                if (MainActivity.AppActivity.MonitorTPS.Active)
                {
                    m_foStartMonitor.Text = CellLabels[17];
                }
                else
                {
                    m_foStartMonitor.Text = CellLabels[18];
                }

                RefreshControls();
            }
        }

        #endregion // Events

        #region Updates

        private void RefreshListLog()
        {
            // Any exception from notifying the adapter is swallowed, so a failed refresh does not
            // end the caller.
            try
            {
                m_foLogAdapter.NotifyDataSetChanged();
            }
            catch
            {
            }
        }

        // Update data
        private void MonitorTPS_OnReportLogChange()
        {
            // Raised from the monitor, possibly off the UI thread, so the adapter refresh is
            // posted. The catch covers only the posting, not the later update.
            Action p_OnUpdate = delegate
            {
                m_foLogAdapter.NotifyDataSetChanged();
            };

            try
            {
                RunOnUiThread(p_OnUpdate);
            }
            catch
            {
            }
        }

        // Events
        private void MonitorGPS_OnBeginPostProcessingWork()
        {
            // Stops the countdown so the cleared text is not rewritten while the session or
            // post-processing runs.
            m_timerMonitorExecute.Stop();

            Action p_OnUpdate = delegate
            {
                m_foNextSessionTime.Text = "";

                // TPS only: starts the stuck-command check and shows the progress panel in place
                // of the next-session text.
                if (!m_bMonitorGPS)
                {
                    m_timerCheckReflector.Start();

                    m_foNextSessionTime.Visibility = ViewStates.Gone;
                    m_foGPSStatus.Visibility = ViewStates.Visible;
                }
            };

            RunOnUiThread(p_OnUpdate);
        }

        private void MonitorGPS_OnEndPostProcessingWork()
        {
            try
            {
                // Only GPS mode refreshes the list here. TPS log changes arrive through
                // MonitorTPS_OnReportLogChange.
                if (m_bMonitorGPS) RunOnUiThread(RefreshListLog);

                Boolean bMonitorActive = false;

                if (m_bMonitorGPS)
                {
                    bMonitorActive = MainActivity.AppActivity.MonitorGPS.Active;
                }
                else
                {
                    bMonitorActive = MainActivity.AppActivity.MonitorTPS.Active;
                }

                if (!m_bMonitorGPS)
                {
                    // Ends the reflector check for the finished session and hides both the
                    // progress panel and the next-session text. RefreshControls or the next tick
                    // shows the time again.
                    m_timerCheckReflector.Stop();

                    m_foNextSessionTime.Visibility = ViewStates.Gone;
                    m_foGPSStatus.Visibility = ViewStates.Gone;
                }

                // If the monitor is still active, the countdown resumes until the next session.
                // Otherwise an "End" Information entry is written to the report log.
                if (bMonitorActive)
                {
                    m_timerMonitorExecute.Start();
                }
                else
                {
                    if (m_bMonitorGPS)
                    {
                        MainActivity.AppActivity.MonitorGPS.AddReportMessage(MIRITIA.Monitor.ReportLogType.Information, "End");
                    }
                    else
                    {
                        MainActivity.AppActivity.MonitorTPS.AddReportMessage(MIRITIA.Monitor.ReportLogType.Information, "End");
                    }
                }
            }
            catch (System.Exception e1)
            {
                // Any failure in this handler is recorded as an Error entry in the log of the
                // current mode.
                if (m_bMonitorGPS)
                {
                    MainActivity.AppActivity.MonitorGPS.AddReportMessage(MIRITIA.Monitor.ReportLogType.Error, e1.Message);
                }
                else
                {
                    MainActivity.AppActivity.MonitorTPS.AddReportMessage(MIRITIA.Monitor.ReportLogType.Error, e1.Message);
                }
            }
        }

        private void OnTaskProgressUpdate(string sLine1, string sLIne2, string sAddTarget, int iCurrentValue, int iTotalValues)
        {
            Action p_OnUpdateProgress = delegate
            {
                m_foTxtSatellites.Text = sLine1;
                m_foTxtLatitude.Text = sLIne2;

                // The third line is kept unless a non-empty value is passed.
                if (sAddTarget != Constants.CHAR_EMPTY)
                {
                    m_foTxtLongitude.Text = sAddTarget;
                }

                // Percentage of work done. For example, 3 of 12 values gives 100.0 * 3 / 12 = 25.
                m_foReceiving.Progress = (int)(100.0 * iCurrentValue / iTotalValues);
            };

            RunOnUiThread(p_OnUpdateProgress);
        }

        // Timers
        private void RefreshMonitor()
        {
            // Called each second by the refresh timer on the UI thread.
            RefreshNextSession();
        }

        #endregion

        #region Device

        private void StartMonitorGPS()
        {
            // A name of 4 characters or fewer is rejected: "a.log" (5) passes, while "abcd" (4)
            // shows a warning and returns focus to the input.
            if (m_foTargetFile.EditComponent.Text.Length <= 4)
            {
                MIRITIA.Messages.MessageWarningOK(this, CellLabels[21], CellLabels[23]);

                m_foTargetFile.EditComponent.RequestFocus();
            }
            else
            {
                // The refresh timer starts before the connection and duplicate-name checks, so it
                // is already running if either of them returns early.
                m_timerMonitorExecute.Start();

                // Connects the instrument. The monitor is started only if a Gps object exists
                // afterwards and reports IsConnected.
                MainActivity.AppActivity.ConnectInstrument(null, false);
                
                if (MainActivity.AppActivity.Gps != null)
                {
                    if (!MainActivity.AppActivity.Gps.IsConnected)
                    {
                        return;
                    }

                    var exist = LogFileExist(m_foTargetFile.EditComponent.Text);

                    // An existing matching log file blocks the start, so a new session does not
                    // reuse that name.
                    if (exist)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, CellLabels[19], CellLabels[20] + MIRITIA.Core.Common.CR + CellLabels[22]);

                        m_foTargetFile.EditComponent.RequestFocus();

                        return;
                    }

                    MainActivity.AppActivity.MonitorGPS.StartMonitor(MainActivity.AppActivity.Gps, m_foTargetFile.EditComponent.Text);
                }
            }
        }

        private bool LogFileExist(string fileName)
        {
            var fileExist = false;
            var fileLog = new System.Collections.ArrayList();

            // Fills the list with the receiver's log files and matches each entry as LogFileData
            // by name.
            MainActivity.AppActivity.Gps.GetLogFilesList(fileLog, false);

            for (var c = 0; c < fileLog.Count; c++)
            {
                var foLogFileData = fileLog[c] as MIRITIA.Instruments.GPS.LogFileData;

                // Substring match, not equality: a typed name "site1" also matches a stored
                // "site10.log", and then counts as existing.
                if (foLogFileData.FileName.IndexOf(fileName) >= 0)
                {
                    fileExist = true;
                    break;
                }
            }

            return fileExist;
        }

        private void StartMonitorTPS()
        {
            // Starts the countdown. Sessions then arrive through OnExecuteSessionMonitor, which
            // the monitor raises.
            m_timerMonitorExecute.Start();

            MainActivity.AppActivity.MonitorTPS.StartMonitor(MainActivity.AppActivity.TpsInstrument);
        }

        void MonitorTPS_OnExecuteSessionMonitor()
        {
            // Runs for each TPS session: it connects the instrument, configures it for measuring,
            // and starts one logging task.
            MainActivity.AppActivity.ConnectInstrument(null, false);

            float fCurrTargetHeight = Constants.INVALID_HEIGHT;
            float fReflTargetHeight = Constants.INVALID_HEIGHT;

            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                MainActivity.AppActivity.TpsInstrument.SetEDMMode(MAIN_EDM_MODE);
                MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.RemoteControl = false;
                // ATR is turned on only when the reflector type is Prism; every other type turns
                // it off.
                MainActivity.AppActivity.TpsInstrument.SetATRState(MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism);

                // Get Heights
                fCurrTargetHeight = MainActivity.AppActivity.TpsInstrument.TPSProfile.TargetIR.Height;
                // Both heights are read from the profile; the reflector type decides which one the
                // task uses.
                fReflTargetHeight = MainActivity.AppActivity.TpsInstrument.TPSProfile.TargetRL.Height;

                // Long-range reflector and prism use the TargetIR height. Every other reflector
                // type uses the TargetRL height.
                if ((MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange) ||
                    (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism))
                {
                    m_fTargetHeightCurrent = fCurrTargetHeight;
                }
                else
                {
                    m_fTargetHeightCurrent = fReflTargetHeight;
                }

                m_taskMonitorTps = new MonitorTPSPointTask(false,
                                                           MonitorTPSPointTask.MonitorTPSType.LOGGING_SESSION,
                                                           MainActivity.AppActivity.TpsInstrument,
                                                           MainActivity.AppActivity.Document,
                                                           string.Empty,
                                                           null,
                                                           OnTaskProgressUpdate, 
                                                           OnTaskCompleteUpdate);

                ((MonitorTPSPointTask)m_taskMonitorTps).SetCurrentTargetHeight(m_fTargetHeightCurrent);

                // Runs the task asynchronously. Progress and completion come back through
                // OnTaskProgressUpdate and OnTaskCompleteUpdate.
                var handlerTaskMonitorTps = m_taskMonitorTps.Execute("");
            }
        }

        void OnTaskCompleteUpdate(MonitorTPSPointTask.MonitorTPSType iTask, bool bInitComplete)
        {
            // All the branching runs on the UI thread, because it may replace m_taskMonitorTps and
            // start new tasks.
            var p_UpdateOnTaskCompleteUpdate = new Action(() => {
                if (iTask == MonitorTPSPointTask.MonitorTPSType.INIT_SESSION)
                {
                    // A successful INIT_SESSION chains straight into a LOGGING_SESSION task with
                    // the saved target height. A failed init ends the session on the monitor.
                    if (bInitComplete)
                    {
                        // Start Monitor Execute
                        m_taskMonitorTps = new MonitorTPSPointTask(false, MonitorTPSPointTask.MonitorTPSType.LOGGING_SESSION,
                                                                   MainActivity.AppActivity.TpsInstrument,
                                                                   MainActivity.AppActivity.Document,
                                                                   string.Empty,
                                                                   null,
                                                                   OnTaskProgressUpdate,
                                                                   OnTaskCompleteUpdate);

                        ((MonitorTPSPointTask)m_taskMonitorTps).SetCurrentTargetHeight(m_fTargetHeightCurrent);

                        // The new task's completion comes back here with LOGGING_SESSION, which
                        // then completes the session.
                        var handlerTaskMonitorTps = m_taskMonitorTps.Execute("");
                    }
                    else
                    {
                        MainActivity.AppActivity.MonitorTPS.CompleteSessionMonitor();
                    }
                }
                else
                {
                    // Completion of a logging task ends the monitor session, and that raises the
                    // end-session handler. Other task types are ignored.
                    if (iTask == MonitorTPSPointTask.MonitorTPSType.LOGGING_SESSION)
                    {
                        MainActivity.AppActivity.MonitorTPS.CompleteSessionMonitor();
                    }
                }
            });

            RunOnUiThread(p_UpdateOnTaskCompleteUpdate);
        }

        #endregion

        #region Refreshing

        /// <summary>
        /// Shows the next-session text and its separator only while the monitor of the current mode
        /// is active. When TPS is inactive it also hides the progress panel.
        /// </summary>
        void RefreshControls()
        {
            if (m_bMonitorGPS)
            {
                if (MainActivity.AppActivity.MonitorGPS.Active)
                {
                    m_foNextSessionTime.Visibility = ViewStates.Visible;
                    m_foSeparator2.Visibility = ViewStates.Visible;

                    RefreshNextSession();
                }
                else
                {
                    m_foNextSessionTime.Visibility = ViewStates.Gone;
                    m_foSeparator2.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                if (MainActivity.AppActivity.MonitorTPS.Active)
                {
                    m_foNextSessionTime.Visibility = ViewStates.Visible;
                    m_foSeparator2.Visibility = ViewStates.Visible;

                    RefreshNextSession();
                }
                else
                {
                    m_foNextSessionTime.Visibility = ViewStates.Gone;
                    m_foSeparator2.Visibility = ViewStates.Gone;
                    m_foGPSStatus.Visibility = ViewStates.Gone;
                }
            }
        }

        void RefreshNextSession()
        {
            TimeSpan time;

            if (m_bMonitorGPS)
            {
                // GetNextTime is read as milliseconds and turned into a TimeSpan.
                time = TimeSpan.FromMilliseconds(MainActivity.AppActivity.MonitorGPS.GetNextTime());
            }
            else
            {
                time = TimeSpan.FromMilliseconds(MainActivity.AppActivity.MonitorTPS.GetNextTime());
            }

            if (m_bMonitorGPS)
            {
                // Only the hours, minutes and seconds are put on today's date for display. For
                // example, 5,400,000 ms becomes 01:30:00; 25 hours would show as 01:00:00 because
                // Days is dropped. GPS mode uses label 2 and TPS mode uses label 3.
                m_foNextSessionTime.Text = CellLabels[2] + Constants.CHAR_SPACE + MIRITIA.Core.Common.TimeToStringLong(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, time.Hours, time.Minutes, time.Seconds));
            }
            else
            {
                m_foNextSessionTime.Text = CellLabels[3] + Constants.CHAR_SPACE + MIRITIA.Core.Common.TimeToStringLong(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, time.Hours, time.Minutes, time.Seconds));
            }
        }

        #endregion // Refreshing

    }
}
