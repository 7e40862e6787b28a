using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using BaseActivity = MIRITIA.Components.UI.BaseActivity;

namespace XPAD.Survey
{
    // ***********************************
    // *                                 *
    // *  B U B B L E   C A L I B R A T  *
    // *                                 *
    // ***********************************

    [Android.App.Activity(Label = "BubbleCalibrate")]
    public class BubbleCalibrate : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Starting radius for the bubble view; this class never reads it.
        /// </summary>
        private const int _BubbleInitRadius = 25;

        // *****************
        // *  Private data *
        // *****************
        private SensorManager SensorRegistry;
        /// <summary>
        /// The magnetic field sensor may be missing on some devices. The accelerometer is required,
        /// since its reading is what the calibration loop samples.
        /// </summary>
        private Sensor _AccelerometerSensor; // Sensore accelerometro
        private Sensor _MagneticFieldSensor; // Sensore campo magnetico
        /// <summary>
        /// These buffers are never assigned here; the sensor math is done inside BubblePosition.
        /// </summary>
        private float[] _accelerometer;      // Dati sensore accelerometro
        private float[] _magneticField;      // Dati sensore campo magnetico
        private float[] _rotationMatrix;     // Matrice di rotazione
        private float[] _inclination;        // Matrice dell'inclinazione
        private float[] _orientation;        // Vettore dell'orientazione del campo magnetico
        private eBubbleView BubbleView;
        /// <summary>
        /// This is shared with the GPS receiver or the main activity, so calibration changes the
        /// bubble everywhere in the app, not only on this screen.
        /// </summary>
        private BubblePosition _Data;
        private System.Timers.Timer _Timer;
        private bool _calibrated;
        private int _points;
        private double _relX;
        private double _relY;
        // *************************
        // *  Localized string(s)  *
        // *************************
        private string[] CellLabels;


        // ****************
        // *  Costructor  *
        // ****************
        public BubbleCalibrate() :
               base(AppBarOptions.None)
        {
            // Carica le stringhe localizzate
            CellLabels = LanguageManager.LoadStrings("Message.XPAD.GPS.Calibrate");

            // Inizializza le variabili locali
            if (MainActivity.AppActivity.Gps != null)
                _Data = MainActivity.AppActivity.Gps.GPSData.BubblePosition;
            else
                _Data = MainActivity.AppActivity.BubbleCurrentPosition;
            
            // The counters only mean something during a calibration run. CalibrationLoop resets
            // them before it samples.
            _calibrated = false;
            _points = 0;
            _relX = 0.0;
            _relY = 0.0;
        }


        // ******************
        // *  Event dispatch*
        // ******************

        // Creazione della Activity
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle); // Chiama l'evento ereditato

            // Associa il layout alla classe
            SetContentView(Resource.Layout.BubbleCalibrate);

            // Imposta il titolo
            AppBar.Title = CellLabels[0];

            // Stringa delle informazioni
            TextView _Tv = FindViewById<TextView>(Resource.Id.TextViewLine);
            // CellLabels must hold at least six entries, indexes 0 to 5, or these lookups throw.
            _Tv.Text = CellLabels[1];
            _Tv = FindViewById<TextView>(Resource.Id.TextViewInformation);
            _Tv.Text = CellLabels[2];
            // Pulsanti
            BottomBar.AddButton(BottomBarButton.Back, "");
            BottomBar.AddButton(BottomBarButton.Space, "");
            // The space takes no position, so OK sits at index 1 in OnBarItemClicked.
            BottomBar.AddButton(BottomBarButton.OK, CellLabels[3], ViewStates.Visible);
            // Registra il gestore degli eventi dei pulsanti
            BottomBar.RegisterBarListener(this);

            // Vista
            BubbleView = FindViewById<eBubbleView>(Resource.Id.LevelBubbleView);

            // Ottiene il servizio del sensore del sistema
            SensorRegistry = (SensorManager)GetSystemService(SensorService);
            // Ottiene l'accelerometro
            _AccelerometerSensor = SensorRegistry.GetDefaultSensor(SensorType.Accelerometer);
            // Ottiene il campo magnetico
            _MagneticFieldSensor = SensorRegistry.GetDefaultSensor(SensorType.MagneticField);

            // Verifica se ci sono i sensori necessari
            _Data.UseOnlyAccelerometer = (_MagneticFieldSensor == null);

            // Imposta l'orientamento
            _Data.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);

            // Crea il timer
            _Timer = new System.Timers.Timer();
            // Timer ticks are 100 ms apart, so twenty samples take about two seconds once
            // calibration starts.
            _Timer.Interval = 100;
            _Timer.Elapsed += OnTimedEvent;
        }
        // Visualizzazione e attivazione
        protected override void OnResume()
        {
            base.OnResume();

            // Attiva i sensori
            SensorRegistry.RegisterListener(this, _AccelerometerSensor, SensorDelay.Game);
            // This returns false when the magnetic sensor is missing. The accelerometer-only mode
            // set in OnCreate already covers that case.
            bool _Rc = SensorRegistry.RegisterListener(this, _MagneticFieldSensor, SensorDelay.Game);

            // Attiva il timer
            _Timer.Start();
        }
        // Chiusura dell'activity
        protected override void OnPause()
        {
            base.OnPause();

            // Disattiva il timer
            _Timer.Stop();

            // Disattiva i sensori (per risparmiare batteria)
            SensorRegistry.UnregisterListener(this, _AccelerometerSensor);
            // Sensors must be unregistered in OnPause, which is paired with the registration in
            // OnResume. Otherwise the listener keeps the activity alive and drains the battery.
            SensorRegistry.UnregisterListener(this, _MagneticFieldSensor);
        }
        // Cambio orientamento dello schermo
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // The rotation is refreshed before the base call, so the bubble axes follow the new
            // screen orientation.
            _Data.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig); // Chiama l'evento della classe base
        }
        // Distruzione activity
        protected override void OnDestroy()
        {
            base.OnDestroy(); // Chiama l'evento ereditato
        }

        // Evento del timer
        private void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Comando per invalidare la vista
            RunOnUiThread(DoTimerEvent);
        }

        // Cambio di accuratezza del sensore
        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy) { }

        // Aggiornamento dei valori del sensore
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e) { _Data.SetSensorEventData(e); }


        // Pressione di un pulsante
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Position 0 is the back button.
                    case 0: // Annulla
                        SetResult(Android.App.Result.Canceled);
                        Finish(); // Termina l'activity corrente
                        return;
                    // Position 1 is OK (Button3): the space before it takes no position.
                    case 1: // Avvia la calibrazione
                        ProgressDialogTask _TSK = new ProgressDialogTask(
                            this, CellLabels[4], CellLabels[5], CalibrationLoop, CalibrationLoopCompleted, true);
                        AsyncTask t = _TSK.Execute(new Java.Lang.Object[] { "" });
                        break;
                }
            }
        }

        /// <summary>
        /// This runs on the progress task's background thread. It busy-waits while the UI-thread
        /// timer adds one sample per tick.
        /// </summary>
        private bool CalibrationLoop(
            ProgressDialogTaskUpdateProgressProc UpdateProgressProc,
            params Java.Lang.String[] args)
        {
            _points = 0;
            _relX = 0;
            _relY = 0;
            // The calibration offset is zeroed first, so the samples are taken from the raw,
            // uncalibrated direction.
            _Data.Calibrate(0.0f, 0.0f);

            // This flag tells DoTimerEvent to start accumulating. Both threads share it without a
            // lock.
            _calibrated = true;

            // Esegue n. 20 misure
            while (_points < 20)
            {
                // Aggiorna la finestra di avanzamento
                UpdateProgressProc((int)((_points * 100.0) / 20.0));
            }
            // Sampling stops here. Because the timer runs on another thread, _points can exceed 20
            // by the time the averages are taken.
            _calibrated = false;

            // Calcola i valori medi e imposta il punto di calibrazione
            _relX /= _points;
            _relY /= _points;
            // The averaged direction becomes the new zero point of the bubble.
            _Data.Calibrate((float)_relX, (float)_relY);

            // Operazione con successo
            return true;
        }

        /// <summary>
        /// This runs when the task ends. The sound is posted to the UI thread explicitly.
        /// </summary>
        private void CalibrationLoopCompleted(bool success)
        {
            // Controlla se tutto è andato a buon fine
            if (success)
            {
                // La bolla è stata calibrata ed è pronta per l'uso
                _Data.BubbleCalibrated = true;
                // Suono dell'apparecchio a calibrazione conclusa
                RunOnUiThread(delegate()
                {
                    // Riproduce un suono di completamento
                    MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.RootSounds + @"signal_bubble.ogg");
                });
            }
        }

        // Evento del timer
        private void DoTimerEvent()
        {
            // Variabili di lavoro
            float _x, _y;

            // Ottiene la posizione corrente della bolla
            bool _bub = _Data.GetCurrentBubblePosition(out _x, out _y);
            
            // Aggiorna la vista
            if (BubbleView != null)
                BubbleView.Update(_bub, _x, _y);

            // Verifica se è necessario calibrare
            if (_calibrated)
            {
                // Each tick contributes one direction sample. The boolean result is ignored, so
                // invalid readings are also summed.
                bool _val = _Data.GetBubbleDirection(out _x, out _y);
                ++_points;
                _relX += _x;
                _relY += _y;
            }
        }
    }
}
