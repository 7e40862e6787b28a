/*
 * Shows a live status screen for the connected total station: horizontal and vertical angles,
 * slope, horizontal and vertical distances, and the target, distance-meter, tracking, laser and
 * battery controls. The screen takes the shared instrument and document from MainActivity in
 * OnCreate, builds the controls in HandleGUI, and then refreshes the readouts on a timer whose
 * ticks are passed to the UI thread. OnResume attaches the instrument events and starts polling,
 * OnPause reverses both, and OnDestroy also stops GPS polling and any running measurement. A
 * measurement runs in TPSMeasureTask, which hides the navigation buttons until it ends, or, for a
 * manual instrument, through a TPSManualMeasure round trip whose answer arrives in
 * OnActivityResult.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using Surveying;
using XPAD.Instruments;
using Timer = System.Timers.Timer;

namespace XPAD.TPS
{
    #region DECLARACIonES

    [Activity(Label = "TPSStatus")]
    public class TPSStatus : BaseActivity, ToolBar.IOnBarListener
    {
        #region DECLARACIon

        /// <summary>
        /// Bottom-bar positions 0 to 4. They must match the order in which HandleGUI adds the
        /// buttons, because OnBarItemClicked and StartedMeasure/MeasureStoped address buttons by
        /// these indexes.
        /// </summary>
        private const short c_BOTTOMBAR_BUTTON_BACK = 0;
        private const short c_BOTTOMBAR_BUTTON_TPS_SETUP = 1;
        private const short c_BOTTOMBAR_BUTTON_TPS_COORDINATES = 2;
        private const short c_BOTTOMBAR_BUTTON_START_STOP_MEASURE = 3;
        private const short c_BOTTOMBAR_BUTTON_SETUP = 4;

        /// <summary>
        /// Request codes that OnActivityResult uses to tell apart the results of the screens this
        /// activity opens.
        /// </summary>
        private const int c_REQUEST_SETUP = 100;
        private const int c_REQUEST_TPS_SETUP = 101;
        private const int c_REQUEST_MANUAL_SET_HA = 102;
        private const int c_REQUEST_SELECT_TARGET = 103;

        private const int c_UNLOCK_PRISM_VALUE = 0;
        private const int c_LOCK_PRISM_VALUE = 1;

        // Interfaz
        private PanelLabelInput c_PnlHAInput;
        private PanelLabelInput c_PnlVAInput;

        private TextView c_LblHACaption;
        private TextView c_LblVACaption;
        private TextView c_LblHARead;
        private TextView c_LblVARead;
        private TextView c_LblDistanceRead;
        private TextView c_LblHDRead;
        private TextView c_LblVDRead;

        private AngleEdit c_EditHA;

        private Button c_BtnTarget;

        private ImageButton c_BtnEDM;
        private ImageButton c_BtnATR;
        private ImageButton c_BtnLaser;
        private ImageButton c_BtnBattery;

        private Timer c_Timer;

        private TPSInstrument c_AuxTPS;

        /// <summary>
        /// Counts consecutive timer ticks with no valid horizontal or vertical angle.
        /// UpdateDisplayFreq blanks a reading only after more than three such ticks.
        /// </summary>
        private int c_AuxCountHA;
        private int c_AuxCountVA;

        /// <summary>
        /// Shared document whose LineStore formats angles and distances and whose SurveyConfig
        /// supplies the average elevation and scale factor for distance reduction.
        /// </summary>
        private CommandLineInvoker c_Document;

        /// <summary>
        /// Last lock status drawn on the tracking button. ShowBtnATRStatus compares it with the
        /// instrument's current status and redraws the icon only when they differ.
        /// </summary>
        private TPSLockStatus c_LastLockStatus;
        /// <summary>
        /// True while the tracking button shows a locked state. OnClickATRSearch uses it to choose
        /// between opening setup and running a lock/unlock task.
        /// </summary>
        private bool c_PrismLocked;
        private string[] c_StrLanguage;
        /// <summary>
        /// Despite its name, this flag is set false in OnCreate and true in OnDestroy.
        /// TPSMeasureTask reads it to skip UI updates after the activity has been destroyed.
        /// </summary>
        private bool c_OnCreateExecuted;

        #endregion

        #region Constructor

        public TPSStatus() : base(AppBarOptions.None)
        {

        }
        #endregion

        #region METODOS DE ACTIVIDAD

        /// <summary>
        /// Loads the strings and layout, takes the shared instrument and document, resets the
        /// state, and builds the controls. The timer is created here but only started by Reconnect
        /// in OnResume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            LockOrientation();

            // Cargar Textos del Idioma
            c_StrLanguage = LanguageManager.LoadStrings(Resource.Array.TPSStatusStrings);

            SetContentView(Resource.Layout.TPSStatusLayout);

            // The instrument and document belong to MainActivity and are shared with other
            // screens, so this activity detaches from their events instead of disposing them.
            c_AuxTPS = MainActivity.AppActivity.TpsInstrument;
            c_Document = MainActivity.AppActivity.Document;

            // Inicialización de Variables
            c_LastLockStatus = (TPSLockStatus) 99;
            c_PrismLocked = false;
            c_EditHA = null;
            c_OnCreateExecuted = false;

            HandleGUI();
        }

        /// <summary>
        /// Tears down in order. The flag goes first so a still-running TPSMeasureTask stops
        /// touching views, then polling and the timer stop, then any measurement, then event
        /// handlers and the reusable angle editor.
        /// </summary>
        protected override void OnDestroy()
        {
            // Evitar que la tarea en segundo plano actualice la pantalla
            c_OnCreateExecuted = true;
            // Passing true also stops GPS polling, which OnPause leaves running.
            Disconnect(true);

            if (c_Timer != null)
            {
                // Unhooking before Stop keeps a tick that is already queued from calling back into
                // a destroyed activity.
                c_Timer.Elapsed -= c_timer_Elapsed;
                c_Timer.Stop();
                c_Timer.Dispose();
            }

            if (c_AuxTPS.IsMeasuring)
            {
                c_AuxTPS.StopMeasure();
            }

            // Desenganchar eventos de la TPS si es manual
            if (c_AuxTPS.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual) c_AuxTPS).OnTPSReadMeasure -= TPSStatus_OnTPSReadMeasure;
            }
            c_AuxTPS.OnTPSSearchingPrism -= c_AuxTPS_OnTPSSearchingPrism;

            if (c_EditHA != null)
            {
                c_EditHA.Dispose();
                c_EditHA = null;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// While a measurement runs, the first Back press only stops the measurement and keeps the
        /// screen open. A second press leaves normally.
        /// </summary>
        public override void OnBackPressed()
        {
            if (c_AuxTPS.IsMeasuring)
            {
                c_AuxTPS.StopMeasure();
                return;
            }
            base.OnBackPressed();
        }

        /// <summary>
        /// Event subscriptions are paired with OnPause, so handlers are attached only while the
        /// screen is in the foreground and are never added twice.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Engancharse a los eventos de la TPS si es manual
            if (c_AuxTPS.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual) c_AuxTPS).OnTPSReadMeasure += TPSStatus_OnTPSReadMeasure;

            }
            c_AuxTPS.OnTPSSearchingPrism += c_AuxTPS_OnTPSSearchingPrism;

            Reconnect();
        }

        /// <summary>
        /// Disconnect(false) stops the timer and instrument polling but keeps GPS polling alive
        /// across pause, for example while a child screen opened from here is shown.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            // Desenganchar eventos de la TPS si es manual
            if (c_AuxTPS.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual)c_AuxTPS).OnTPSReadMeasure -= TPSStatus_OnTPSReadMeasure;
            }
            c_AuxTPS.OnTPSSearchingPrism -= c_AuxTPS_OnTPSSearchingPrism;

            Disconnect(false);
        }

        /// <summary>
        /// Clicks from any toolbar other than the bottom bar are ignored. Positions 3 and 4 both
        /// call StartStopMeasure.
        /// </summary>
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if (sender != BottomBar)
            {
                return;
            }
            // Segun el boton, realizar una acción determinada
            switch (position)
            {
                case c_BOTTOMBAR_BUTTON_BACK:
                    {
                        SetResult(Result.Ok);
                        Finish();
                        break;
                    }
                case c_BOTTOMBAR_BUTTON_TPS_SETUP:
                    {
                        LaunchSetup();
                        break;
                    }
                case c_BOTTOMBAR_BUTTON_TPS_COORDINATES:
                    {
                        ShowSetupManual();
                        break;
                    }
                case c_BOTTOMBAR_BUTTON_START_STOP_MEASURE:
                case c_BOTTOMBAR_BUTTON_SETUP:
                    {
                        StartStopMeasure();
                        break;
                    }
            }
        }

        /// <summary>
        /// Each branch handles one request code and returns. A result for c_REQUEST_SETUP
        /// (mechanical setup) matches no branch and changes nothing here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Flujo para Asignacion del Ángulo Horizontal
            if (requestCode == c_REQUEST_MANUAL_SET_HA
                && resultCode == Result.Ok)
            {
                // ApplyHorizontalAngle reads the value from c_EditHA, which ShowSetupManual filled
                // before starting the keyboard dialog.
                ApplyHorizontalAngle();
                return;
            }

            // Flujo de la funcionalidad TPS SETUP
            if (requestCode == c_REQUEST_TPS_SETUP
                && resultCode == Result.Ok)
            {
                RefreshTarget();
                UpdateSettingsLaserPointer();
                return;
            }

            // Flujo funcionalidad SELECT TARGET
            if (requestCode == c_REQUEST_SELECT_TARGET) 
            {
                UpdateSettingsEDM();
                RefreshTarget();
                return;
            }

            // Flujo de la medición manual
            if (requestCode == (int) IntentsAndResults.CodeSelectTPSMeasure)
            {
                if(resultCode == Result.Ok)
                {
                    var newVA = data.GetDoubleExtra(TPSManualMeasure.PARAM_VA, 0);
                    XDouble newSD;
                    // Without PARAM_ASK_SD the distance is marked as having no value, so
                    // ShowMeasuredPoint will not compute distances from it.
                    if (data.GetBooleanExtra(TPSManualMeasure.PARAM_ASK_SD, false))
                    {
                        newSD.Value = data.GetDoubleExtra(TPSManualMeasure.PARAM_SD, 0);
                        newSD.IsValue = true;
                    }
                    else
                    {
                        newSD.Value = 0;
                        newSD.IsValue = false;
                    }
                    ShowMeasuredPoint(newVA, newSD);
                }
                // Runs on OK and on cancel alike, so the bottom bar and controls are restored
                // however the manual measurement ends.
                ShowMeasureStarted(false);
            }
        }

        #region Events Handler

        /// <summary>
        /// The battery icon changes only when the instrument reports a level. On failure the
        /// previous icon stays.
        /// </summary>
        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();

            byte batteryLevel;

            if (c_AuxTPS.GetBatteryLevels(out batteryLevel))
            {
                BatteryIconHelper.SetBatteryIcon(c_BtnBattery, batteryLevel);
            }
        }

        #endregion
        #endregion

        #region METODOS PRIVADOS

        /// <summary>
        /// Builds the app bar, the bottom bar, the readout labels and the instrument buttons, then
        /// draws the target, EDM and laser states from the instrument profile. c_StrLanguage
        /// indexes pick the localized texts.
        /// </summary>
        private void HandleGUI()
        {
            // Inicialización de los contadores de cambio en HD Y VD
            c_AuxCountHA = 0;
            c_AuxCountVA = 0;

            // Asignación del título
            AppBar.Title = c_StrLanguage[0];

            // Botones de Notificacion y Volver
            c_BtnBattery = AppBar.AddNotifyButton(Resource.Drawable.notification_battery_40, Resource.Drawable.notification_battery_20, ToolBar.SeparatorType.None);
            c_BtnBattery.Click += BatteryOnClick;

            // Botones de la barra de ToolBar de Abajo            
            BottomBar.AddButton(BottomBarButton.Back);
            // Robotic instruments get a separate icon and caption (string 1 instead of 2) for the
            // same setup position.
            if (c_AuxTPS.IsRobotic)
            {
                BottomBar.AddButtonWithImage(Resource.Drawable.config_tps_robotic, c_StrLanguage[1], ViewStates.Visible);
            }
            else
            {
                BottomBar.AddButtonWithImage(Resource.Drawable.config_tps, c_StrLanguage[2], ViewStates.Visible);
            }
            BottomBar.AddButton(BottomBarButton.NewTarget, c_StrLanguage[3]);
            BottomBar.AddButtonWithImage(Resource.Drawable.tps_measure, c_StrLanguage[4], ViewStates.Visible);
            BottomBar.AddButtonWithImage(Resource.Drawable.setup, c_StrLanguage[5], ViewStates.Visible);
            BottomBar.RegisterBarListener(this);

            // Rellenamos las etiquetas del GUI
            c_PnlHAInput = FindViewById<PanelLabelInput>(Resource.Id.sbHAInput);
            c_PnlVAInput = FindViewById<PanelLabelInput>(Resource.Id.sbVAInput);

            c_LblHACaption = FindViewById<TextView>(Resource.Id.listregister_field_id_value);
            c_LblVACaption = FindViewById<TextView>(Resource.Id.listregister_field_name_value);
            c_LblHARead = FindViewById<TextView>(Resource.Id.listregister_field_x_value);
            c_LblVARead = FindViewById<TextView>(Resource.Id.listregister_field_y_value);
            c_LblDistanceRead = FindViewById<TextView>(Resource.Id.listregister_field_z_value);
            c_LblHDRead = FindViewById<TextView>(Resource.Id.listregister_field_nv_value);
            c_LblVDRead = FindViewById<TextView>(Resource.Id.listregister_field_ev_value);
            
            c_BtnTarget = FindViewById<Button>(Resource.Id.btnTarget);
            c_BtnTarget.Click += target_Click;
            
            RefreshTarget();
            
            c_BtnEDM = FindViewById<ImageButton>(Resource.Id.btnEDM);
            c_BtnEDM.Click += OnClickEDM;
            
            UpdateSettingsEDM();

            c_BtnATR = FindViewById<ImageButton>(Resource.Id.btnATR);
            c_BtnATR.Click += OnClickATRSearch;
            // Tracking search is only available on robotic instruments. MeasureStoped applies a
            // stricter rule later.
            c_BtnATR.Enabled = c_AuxTPS.IsRobotic;

            c_BtnLaser = FindViewById<ImageButton>(Resource.Id.btnLaser);
            c_BtnLaser.SetImageResource(Resource.Drawable.flash);
            c_BtnLaser.Click += OnClickLedLaser;

            UpdateSettingsLaserPointer();

            c_PnlHAInput.Caption = c_StrLanguage[9];
            c_PnlVAInput.Caption = c_StrLanguage[10];
            c_LblHACaption.Text = c_StrLanguage[17];
            c_LblVACaption.Text = c_StrLanguage[18];
            c_LblHARead.Text = HardcodedResources.BlankSpace;
            c_LblVARead.Text = HardcodedResources.BlankSpace;
            c_LblDistanceRead.Text = HardcodedResources.BlankSpace;
            c_LblHDRead.Text = HardcodedResources.BlankSpace;
            c_LblVDRead.Text = HardcodedResources.BlankSpace;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so c_timer_Elapsed must
            // hand the work to the UI thread.
            c_Timer = new Timer();

            // A configured update frequency of zero or less falls back to the default TPS
            // frequency. Otherwise the setting is used directly as the interval in milliseconds.
            if (c_AuxTPS.TPSProfile.TPSSettings.UpdateFrequency > 0)
            {
                c_Timer.Interval = c_AuxTPS.TPSProfile.TPSSettings.UpdateFrequency;
            }
            else
            {
                c_Timer.Interval = FrequencyDefaults.FrequencyTPS;
            }

            c_Timer.Elapsed += c_timer_Elapsed;
        }

        /// <summary>
        /// Called from OnResume. It restarts the timer and instrument polling, and GPS polling only
        /// when GPS hardware is enabled on the smart pole manager.
        /// </summary>
        private void Reconnect()
        {
            c_Timer.Start();

            c_AuxTPS.StartPolling();

            if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
            {
                MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling(GPSPollingRequest.prStandard);
            }
        }

        /// <summary>
        /// With killConnection false only the timer and instrument polling stop. True also stops
        /// GPS polling, when GPS hardware is enabled.
        /// </summary>
        private void Disconnect(bool killConnection)
        {
            c_Timer.Stop();

            c_AuxTPS.StopPolling();

            if (killConnection)
            {
                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                {
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread, so the label updates in UpdateDisplayFreq are posted to the UI
        /// thread.
        /// </summary>
        private void c_timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            RunOnUiThread(UpdateDisplayFreq);
        }

        /// <summary>
        /// With a valid slope distance it shows the distance, the absolute horizontal distance
        /// reduced with refraction, average elevation and scale factor, and the vertical offset.
        /// Without a distance it blanks the three labels unless EDM is off, in which case the
        /// previous values stay.
        /// </summary>
        private void ShowMeasuredPoint(double va, XDouble sd)
        {
            // Si hay valor de distancia, pues se muestra el resultado
            if (sd.IsValue)
            {
                c_LblDistanceRead.Text = c_Document.LineStore.FormatDistanceAlt(sd.Value);
                c_LblHDRead.Text = c_Document.LineStore.FormatDistanceAlt(Math.Abs(TraverseCalculator.ComputeOffsetDistance(sd.Value, va, true, c_AuxTPS.TPSProfile.TPSSettings.RefractionSfericity, c_Document.SurveyConfig.AverageElevation, c_Document.SurveyConfig.ScaleFactor)));
                c_LblVDRead.Text = c_Document.LineStore.FormatElevation(TraverseCalculator.ComputeVerticalOffset(sd.Value, va, true, c_AuxTPS.TPSProfile.TPSSettings.RefractionSfericity));
            }
            else if (c_AuxTPS.TPSProfile.TPSSettings.EDMMode != TPSEDMMode.TPSEDMModeDoNothing)
            {
                c_LblDistanceRead.Text = HardcodedResources.BlankSpace;
                c_LblHDRead.Text = HardcodedResources.BlankSpace;
                c_LblVDRead.Text = HardcodedResources.BlankSpace;
            }

        }

        private void OnClickLedLaser(object sender, EventArgs e)
        {
            // Flips the stored laser setting first and sends the new value to the instrument. The
            // button colour is then redrawn from the stored setting, not from an instrument reply.
            c_AuxTPS.TPSProfile.TPSSettings.LaserPointer = (c_AuxTPS.TPSProfile.TPSSettings.LaserPointer == false);
            c_AuxTPS.SetLaserPointer(c_AuxTPS.TPSProfile.TPSSettings.LaserPointer);

            UpdateSettingsLaserPointer();
        }

        /// <summary>
        /// Cycles the EDM mode: off goes to coarse, coarse goes to continuous, and continuous goes
        /// back to coarse. Any other mode falls through to the coarse default, so once switched on,
        /// this button never turns EDM off again.
        /// </summary>
        private void OnClickEDM(object sender, EventArgs e)
        {
            var newMode = TPSEDMMode.TPSEDMModeMeasuringCoarse;

            if (c_AuxTPS.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.TPSEDMModeDoNothing)
            {
                newMode = TPSEDMMode.TPSEDMModeMeasuringCoarse;
            }
            else if ((int) c_AuxTPS.TPSProfile.TPSSettings.EDMMode == (int)TPSEDMMode.TPSEDMModeMeasuringCoarse)
            {
                newMode = TPSEDMMode.Continuous;
            }
            else if ((int) c_AuxTPS.TPSProfile.TPSSettings.EDMMode == (int)TPSEDMMode.Continuous)
            {
                newMode = TPSEDMMode.TPSEDMModeMeasuringCoarse;
            }

            c_AuxTPS.SetEDMMode(newMode);

            UpdateSettingsEDM();
        }

        private void UpdateSettingsEDM()
        {
            // Posted to the UI thread because the method is also called from OnActivityResult and
            // click handlers, and this keeps every icon change on the UI thread.
            RunOnUiThread(UpdateEDMGui);
        }

        /// <summary>
        /// Opens the keyboard dialog for entering a horizontal angle. The AngleEdit is created once
        /// with the document's angle precision, type and direction, then reused until OnDestroy
        /// disposes it.
        /// </summary>
        private void ShowSetupManual()
        {
            if (c_EditHA == null)
            {
                c_EditHA = new AngleEdit(this)
                {
                    DecDigits = (int) c_Document.LineStore.Precision.AngleDecimals,
                    AngleType = c_Document.LineStore.Units.AngleType,
                    AngleDirection = c_Document.LineStore.Units.AngleDirection
                };
            }

            // Si el Ángulo Horizontal era válido se coge lo que hubiera guardado
            var horHA = c_AuxTPS.CurrentHA;
            // Si es válido, asignar ese valor al Ángulo Horizontal
            if (horHA.IsValue)
            {
                c_EditHA.Value = c_AuxTPS.CurrentHA.Value;
            }
            else
            {
                c_EditHA.Value = HardcodedResources.DefaultAngle;
            }

            c_EditHA.ClearFocus();
            c_EditHA.Enabled = true;

            // The editor is handed to BaseDlgKeyboardActivity through a static call before the
            // intent starts. The result comes back as c_REQUEST_MANUAL_SET_HA.
            BaseDlgKeyboardActivity.SetDlgKeyboard(c_StrLanguage[7], c_EditHA);

            var i = new Intent(this, typeof (BaseDlgKeyboardActivity));

            StartActivityForResult(i, c_REQUEST_MANUAL_SET_HA);
        }

        /// <summary>
        /// Raised by the manual instrument when it needs values typed in. It forwards which values
        /// to ask for and the current ones to TPSManualMeasure, whose answer is handled in
        /// OnActivityResult.
        /// </summary>
        private void TPSStatus_OnTPSReadMeasure(bool hasVA, bool hasHA, bool hasSD, double ha, double va, XDouble sd)
        {
            var intent = new Intent(this, typeof(TPSManualMeasure));

                   intent.PutExtra(TPSManualMeasure.PARAM_ASK_VA, hasVA)
                   .PutExtra(TPSManualMeasure.PARAM_ASK_HA, hasHA)
                   .PutExtra(TPSManualMeasure.PARAM_ASK_SD, hasSD)
                   .PutExtra(TPSManualMeasure.PARAM_HA, ha)
                   .PutExtra(TPSManualMeasure.PARAM_VA, va)
                   .PutExtra(TPSManualMeasure.PARAM_SD, sd.Value);

            StartActivityForResult(intent, (int) IntentsAndResults.CodeSelectTPSMeasure);
        }

        private void target_Click(object sender, EventArgs e)
        {
            Intent i = new Intent (this, typeof(TPSSelectTarget));
            StartActivityForResult(i, c_REQUEST_SELECT_TARGET);
        }

        /// <summary>
        /// When the prism is shown locked, the button opens the setup screen. Otherwise it runs a
        /// lock/unlock task with no follow-up callback.
        /// </summary>
        private void OnClickATRSearch(object sender, EventArgs e)
        {
            if (c_PrismLocked)
            {
                LaunchSetup();
            }
            else
            {
                var lockUnlockTask = new LockUnlockPrism(this, null, false);
                lockUnlockTask.Execute();
            }
        }

        /// <summary>
        /// Only acts on robotic instruments. With ATR on, it shows the eye icon once and marks the
        /// state locked. With ATR off, it redraws the lock icon when the status has changed or when
        /// FromBackGround forces it. For example, a change from LockedIn to another status clears
        /// c_PrismLocked and shows the open lock.
        /// </summary>
        private void ShowBtnATRStatus(bool FromBackGround)
        {
            if (c_AuxTPS.IsRobotic)
            {
                if (c_AuxTPS.TPSProfile.TPSSettings.ATRState == true)
                {
                    if (!c_PrismLocked)
                    {
                        c_BtnATR.SetImageResource(Resource.Drawable.ic_eye);
                        c_PrismLocked = true;
                        c_LastLockStatus = TPSLockStatus.LockedIn;
                    }
                }
                else
                {
                    if (c_AuxTPS.CurrentLockStatus != c_LastLockStatus || FromBackGround)
                    {
                        c_LastLockStatus = c_AuxTPS.CurrentLockStatus;
                        c_PrismLocked = c_LastLockStatus == TPSLockStatus.LockedIn;
                        if (c_LastLockStatus == TPSLockStatus.LockedIn)
                        {
                            c_BtnATR.SetImageResource(Resource.Drawable.ic_lock);
                        }
                        else
                        {
                            c_BtnATR.SetImageResource(Resource.Drawable.ic_openlock);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised by the instrument when it starts looking for the prism. It copies the GPS-assist
        /// setting from the smart pole manager, then shows the instrument's find-target dialog
        /// titled with this screen's title.
        /// </summary>
        private void c_AuxTPS_OnTPSSearchingPrism()
        {
            c_AuxTPS.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
            c_AuxTPS.ShowFinTargetDialog((Activity) this, AppBar.Title);
        }


        /// <summary>
        /// Runs on the UI thread once per timer tick. A missing angle is tolerated for three ticks:
        /// the counter reaches 1, 2 and 3 with the old text kept, and on the fourth consecutive
        /// invalid tick the label is blanked. A valid reading resets the counter.
        /// </summary>
        private void UpdateDisplayFreq()
        {

            try
            {
                if (c_AuxTPS.CurrentHA.IsValue)
                {
                    c_AuxCountHA = 0;
                    c_LblHARead.Text = c_Document.LineStore.FormatAngleByDirection(c_AuxTPS.CurrentHA.Value);
                }
                else
                {
                    c_AuxCountHA++;
                    if (c_AuxCountHA > 3)
                    {
                        c_LblHARead.Text = HardcodedResources.BlankSpace;
                    }
                }

                if (c_AuxTPS.CurrentVA.IsValue)
                {
                    c_AuxCountVA = 0;
                    c_LblVARead.Text = c_Document.LineStore.FormatAngleSigned(c_AuxTPS.CurrentVA.Value);
                }
                else
                {
                    c_AuxCountVA++;
                    if (c_AuxCountVA > 3)
                    {
                        c_LblVARead.Text = HardcodedResources.BlankSpace;
                    }
                }

                // Uses the instrument's last slope distance on every tick, so the distance labels
                // follow whatever the instrument last measured.
                ShowMeasuredPoint(c_AuxTPS.CurrentVA.Value, c_AuxTPS.LastSD);

                if (c_AuxTPS.IsRobotic)
                {
                    ShowBtnATRStatus(false);
                }
            }
            catch
            {
            }
        }

        private void ApplyHorizontalAngle()
        {
            bool result = c_AuxTPS.SetHorizontalAngle(c_EditHA.Value);
        }

        /// <summary>
        /// When idle, it clears the distance labels and starts a measurement. With a prism that is
        /// locked and remote control on, a lock/unlock task runs first and starts the measurement
        /// through OnClickStartMeasure. Otherwise TPSMeasureTask starts directly. When already
        /// measuring, it stops and restores the controls.
        /// </summary>
        private void StartStopMeasure()
        {
            if (!c_AuxTPS.IsMeasuring)
            {
                // Poner las etiquetas con proyecciones a espacio en blanco
                c_LblDistanceRead.Text = HardcodedResources.BlankSpace;
                c_LblHDRead.Text = HardcodedResources.BlankSpace;
                c_LblVDRead.Text = HardcodedResources.BlankSpace;

                if ((c_AuxTPS.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism) &&
                    (c_AuxTPS.CurrentLockStatus == TPSLockStatus.LockedIn) &&
                    (c_AuxTPS.TPSProfile.TPSSettings.RemoteControl))
                {
                    var lockUnlock = new LockUnlockPrism(this, OnClickStartMeasure, false);
                    lockUnlock.Execute();
                }
                else
                {
                    var asyncMeasure = new TPSMeasureTask(this);
                    // The task ignores its argument. An empty Java string is passed only to
                    // satisfy the AsyncTask signature.
                    asyncMeasure.Execute(new Java.Lang.String(""));
                }
                return;
            }

            c_AuxTPS.StopMeasure();

            ShowMeasureStarted(false);
        }

        /// <summary>
        /// Callback given to LockUnlockPrism so the measurement starts only after that task has
        /// finished.
        /// </summary>
        private void OnClickStartMeasure(object sender, EventArgs e)
        {
            var asyncMeasure = new TPSMeasureTask(this);
            asyncMeasure.Execute(new Java.Lang.String(""));
        }

        /// <summary>
        /// Can be called from TPSMeasureTask's background thread, so the chosen bar update is
        /// always posted to the UI thread.
        /// </summary>
        private void ShowMeasureStarted(bool started)
        {
            System.Action tarea;

            if (started)
            {
                tarea = StartedMeasure;
            }
            else
            {
                tarea = MeasureStoped;
            }

            RunOnUiThread(tarea);
        }

        /// <summary>
        /// Motorized instruments open the robotic setup, whose OK result refreshes the target and
        /// laser here. Other instruments open the mechanical setup under a code that
        /// OnActivityResult does not act on.
        /// </summary>
        private void LaunchSetup()
        {
            if (c_AuxTPS.IsMotorized)
            {
                var intent = new Intent(this, typeof(TPSRoboticSetup));
                StartActivityForResult(intent, c_REQUEST_TPS_SETUP);
                return;
            }

            var intent2 = new Intent(this, typeof(TPSMechanicalSetup));
            StartActivityForResult(intent2, c_REQUEST_SETUP);
        }

        private void UpdateSettingsLaserPointer()
        {
            RunOnUiThread(UpdateButtonLaser);
        }

        private void RefreshTarget()
        {
            RunOnUiThread(UpdateTargetGui);
        }

        private void UpdateButtonLaser()
        {   
            if (c_AuxTPS.TPSProfile.TPSSettings.LaserPointer)
            {
                c_BtnLaser.SetBackgroundColor(Color.Red);
            }
            else
            {
                c_BtnLaser.SetBackgroundColor(Resources.GetColor(Resource.Color.GrayForButtons));
            }
        }

        private void UpdateEDMGui()
        {
            if (c_AuxTPS.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.TPSEDMModeDoNothing)
            {
                c_BtnEDM.SetImageResource(Resource.Drawable.tps_measure_off);
            }
            else if ((int) c_AuxTPS.TPSProfile.TPSSettings.EDMMode == (int)TPSEDMMode.TPSEDMModeMeasuringCoarse)
            {
                c_BtnEDM.SetImageResource(Resource.Drawable.target_fast);
            }
            else if ((int) c_AuxTPS.TPSProfile.TPSSettings.EDMMode == (int)TPSEDMMode.Continuous)
            {
                c_BtnEDM.SetImageResource(Resource.Drawable.target_precise);
            }
        }

        /// <summary>
        /// Sets the target caption, then an icon by reflector type and, for prisms, by prism type.
        /// Mini prism, mini 360, mini pole and tape share one icon, and unlisted prism types get
        /// the standard prism icon. A reflector type not listed keeps the previous icon.
        /// </summary>
        private void UpdateTargetGui()
        {
            c_BtnTarget.Text = TPSUtilities.GetTargetDesc(c_AuxTPS.TPSProfile, false);

            if (c_AuxTPS.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
            {
                if (c_AuxTPS.TPSProfile.TargetIR.PrismType == TPSPrismType.Prism360)
                {
                    c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_pris_360, 0, 0, 0);
                }
                else if (c_AuxTPS.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism)
                {
                    c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_tipo_prisma_mini, 0, 0, 0);
                }
                else if (c_AuxTPS.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism360 ||
                         c_AuxTPS.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrismPole)
                {
                    c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_tipo_prisma_mini, 0, 0, 0);
                }
                else if (c_AuxTPS.TPSProfile.TargetIR.PrismType == TPSPrismType.Tape)
                {
                    c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_tipo_prisma_mini, 0, 0, 0);
                }
                else
                {
                    c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_tipo_prisma, 0, 0, 0);
                }
            }
            else if (c_AuxTPS.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
            {
                c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_libre_rojo, 0, 0, 0);
            }
            else if (c_AuxTPS.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorlessInfrared)
            {
                c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_libre_infrarrojo, 0, 0, 0);
            }
            else if (c_AuxTPS.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorlessGreen)
            {
                c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ref_libre_verde, 0, 0, 0);
            }
            else if (c_AuxTPS.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Cylinder)
            {
                c_BtnTarget.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.cylinder, 0, 0, 0);
            }
        }

        private void BatteryOnClick(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(TPSBatteryActivity));

            StartActivity(intent);
        }

        /// <summary>
        /// During a measurement, Back, instrument setup and coordinates are hidden while positions
        /// 3 and 4 stay visible so the measurement can still be stopped. The instrument buttons are
        /// disabled.
        /// </summary>
        private void StartedMeasure()
        {
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_BACK, ViewStates.Invisible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_TPS_SETUP, ViewStates.Invisible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_TPS_COORDINATES, ViewStates.Invisible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_START_STOP_MEASURE, ViewStates.Visible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_SETUP, ViewStates.Visible);
            c_BtnLaser.Enabled = false;
            c_BtnEDM.Enabled = false;
            c_BtnATR.Enabled = false;
            c_BtnTarget.Enabled = false;
        }

        private void MeasureStoped()
        {
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_BACK, ViewStates.Visible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_TPS_SETUP, ViewStates.Visible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_TPS_COORDINATES, ViewStates.Visible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_START_STOP_MEASURE, ViewStates.Visible);
            BottomBar.SetButtonVisibility(c_BOTTOMBAR_BUTTON_SETUP, ViewStates.Visible);
            c_BtnLaser.Enabled = true;
            c_BtnEDM.Enabled = true;
            // Tracking search comes back only on robotic instruments with ATR off, since with ATR
            // on ShowBtnATRStatus treats the prism as locked.
            c_BtnATR.Enabled = c_AuxTPS.IsRobotic && c_AuxTPS.TPSProfile.TPSSettings.ATRState == false;
            c_BtnTarget.Enabled = true;
        }

        #endregion

        /// <summary>
        /// Runs one instrument reading off the UI thread. OnPreExecute marks the measurement as
        /// started on the UI thread, and RunInBackground reads the instrument and reports back
        /// through the parent activity.
        /// </summary>
        private class TPSMeasureTask : AsyncTask<Java.Lang.String, int, bool>
        {

            private readonly TPSStatus c_parent;

            public TPSMeasureTask(TPSStatus pare)
            {
                c_parent = pare;
                // Debug
                Android.Util.Log.Debug("DMG", "AsyncTask instanciado");
            }

            protected override void OnPreExecute()
            {
                // Debug
                Android.Util.Log.Debug("DMG", "OnPreExecute");
                // Indicar que la medición ha comenzado
                c_parent.ShowMeasureStarted(true);
                // Debug
                Android.Util.Log.Debug("DMG", "OnPreExecute END");
            }

            /// <summary>
            /// Reads the instrument and, if the activity is neither finishing nor destroyed, acts
            /// on the EDM mode. With EDM off it restarts polling. Otherwise it shows the reading on
            /// success and restores the controls. It returns false only when an exception was
            /// thrown.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {

                try
                {
                    // Inicialización de variables de ángulos
                    double aHXRead;
                    double aVXRead;

                    XDouble dXRead;

                    // Debug
                    Android.Util.Log.Debug("DMG", "RunInBackground");
                    // Enviar comando TPS
                    var result = c_parent.c_AuxTPS.ReadTPSData(false, true, out aHXRead, out aVXRead, out dXRead);
                    // Debug
                    Android.Util.Log.Debug("DMG", "AuxTPS.ReadTPSData");
                    // The finishing and destroyed checks keep the result from being applied to an
                    // activity that is gone, since the reading can finish after the screen closes.
                    if (!(c_parent == null))
                    {
                        if (!c_parent.IsFinishing && !c_parent.c_OnCreateExecuted)
                        {
                            // Si el EDM está apagado se hace un Polling Data
                            if (c_parent.c_AuxTPS.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.TPSEDMModeDoNothing)
                            {
                                // Iniciar Polling
                                c_parent.c_AuxTPS.StartPolling();
                            }
                            else
                            {
                                if (result)
                                {
                                    // The captured angle and distance are shown through
                                    // RunOnUiThread because this code runs on the background
                                    // thread.
                                    c_parent.RunOnUiThread(() => c_parent.ShowMeasuredPoint(aVXRead, dXRead));
                                }
                                c_parent.ShowMeasureStarted(false);
                            }
                        }
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Intentionally empty; all result handling happens inside RunInBackground.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {

            }

        }
    }
    #endregion
}
