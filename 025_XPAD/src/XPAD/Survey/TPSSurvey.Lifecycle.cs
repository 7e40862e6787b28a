/*
 * Runs the total-station survey screen through its lifecycle: it attaches instrument,
 * hardware-button and tilt-sensor handlers while the screen is active and removes them when it
 * pauses. OnResume subscribes the handlers and calls BeginPolling; OnPause unsubscribes them,
 * passes the current drawing extent to the shared SmartPole manager and calls EndPolling.
 * OnNewIntent reads the point name, code and position back from that manager into the inputs.
 * OnDestroy stops any running measurement and saves the line store, CAD view and preview image
 * before disposing the views. Volume keys start a measurement, and the back button stops a running
 * one.
 */
using System.Timers;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;

using Android.Graphics.Drawables;
using Android.Preferences;
using Android.Hardware;

using Android.Content.PM;

using MIRITIA.XDoButton;
using static MIRITIA.Components.UI.ToolBar;


using MIRITIA.Cad;
using MIRITIA.Core;

using XPAD.Instruments;

using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;

namespace XPAD.Survey
{
	public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, QuickActionWidget.IOnQuickActionClickListener
	{
		protected override void OnDestroy ()
		{
			this.isFinishing = false;
			this.EndPolling (false);
            // 15/02/2016 Compensador INTELLIGENT: begin
            if (this.updateTimer != null)
            {
                // The handler is detached before Stop and Dispose so that a System.Timers tick
                // already queued on a pool thread does not reach OnPollTimerElapsed while the
                // screen is being torn down.
                this.updateTimer.Elapsed -= new ElapsedEventHandler (this.OnPollTimerElapsed);
                this.updateTimer.Stop ();
                this.updateTimer.Dispose ();
            }
            // 15/02/2016 Compensador INTELLIGENT: end

            if (this.tpsInstrument.IsMeasuring)
            {
                this.tpsInstrument.StopMeasure();
            }
            // The cast to TPS_Manual is only valid for the manual profile, so the read-measure
            // handler is removed under the same check OnResume uses to add it. Removing a handler
            // that OnPause already removed does nothing.
            if (this.tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((MIRITIA.Instruments.TPS.TPS_Manual)this.tpsInstrument).OnTPSReadMeasure-= new MIRITIA.Instruments.TPS.OnTPSReadMeasureEventHandler(this.StartManualMeasure);
            }
            this.tpsInstrument.OnTPSSearchingPrism -= new MIRITIA.Instruments.TPS.OnTPSSearchPrismHandler(this.ShowTargetDialog);
            this.tpsInstrument.TPSProfile.UpdateProfile();

            // The code of the point being edited is copied onto the last stored point before the
            // line store is written to the database.
            this.surveyContext.LineStore.LastPoint.PointCode =  this.topoPoint.PointCode;
            this.surveyContext.LineStore.Save (this.surveyContext.Database);

            //Guardar los datos del planimetrado
            if (cadView != null)
            {
                this.surveyContext.CadConfig.CurrentView = this.cadView.GetCurrentView();
				this.surveyContext.CadConfig.Save (this.surveyContext.Database);
            }
            Bitmap bitmap;
            if (this.cadView != null)
            {
                // The preview bitmap has to be captured before the CAD view is disposed, because
                // the image is rendered from that view.
                bitmap = this.cadView.GetCurrentViewAsBitmap(false);

                this.surveyContext.SavePreviewImage(bitmap);

                this.cadView.Dispose();

            }

            mapViewer.Dispose();
            // Lines are processed only after the line store and CAD configuration have been saved.
            this.surveyContext.Survey.ProcessLines ();


            // A laser distance meter is disconnected only when one exists and reports a
            // connection.
            if (MainActivity.AppActivity.LaserDisto != null)
            {
                if (MainActivity.AppActivity.LaserDisto.IsConnected)
                {
                    MainActivity.AppActivity.DisconnectLaserDisto();
                }
            }

			base.OnDestroy ();
			// Detaching the activity from the SmartPole manager and clearing its survey stop the
			// manager from holding on to this destroyed screen.
			MainActivity.AppActivity.SmartPoleManager.ActivityTPSSurvey = null;
			MainActivity.AppActivity.SmartPoleManager.ClearSurvey ();
        }

        protected override void OnNewIntent(Intent intent)
        {
            // New points go on the points layer set in the CAD configuration.
            this.topoPoint.LayerIndex = this.surveyContext.CadConfig.LayerPoints;

            this.topoPoint.PointCode = MainActivity.AppActivity.SmartPoleManager.PointCode;
            this.topoPoint.PointName = MainActivity.AppActivity.SmartPoleManager.PointName;

            this.surveyContext.LineWorkManager.InitComponent(this, cadView, mapViewer, null, actionButton, codesInputPanel);

            this.topoPoint.PointPosition = MainActivity.AppActivity.SmartPoleManager.PointPosition;

            // GPS follow is on only while the SmartPole manager reports a valid point position.
            this.gpsFollowEnabled = MainActivity.AppActivity.SmartPoleManager.IsValidPointPosition;

            if (this.cadView.Visibility == ViewStates.Visible)
            {
                // When the CAD view was hidden, OnPause stores new RectangleD(). Any extent whose
                // X1 equals X2 has no width and is skipped, so the view keeps its own extent.
                if (MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X1 != MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X2)
                {
                    this.cadView.SetCurrentView(MainActivity.AppActivity.SmartPoleManager.CadCurrentView, true, false);
                }
            }
            // isAutoSave stays true only while the inputs below are filled in by code, and it is
            // reset once the linework button has been updated.
            this.isAutoSave = true;

            this.surveyContext.LineWorkManager.BeginUpdate();
            // When a linework or a linework command is active, the code input shows the current
            // linework's code instead of the point's own code.
            if (this.surveyContext.LineWorkManager.LineworksActive || 
                this.surveyContext.LineWorkManager.LineworksCommandActive)
            {
                this.codesInputPanel.EditComponent.Text = this.surveyContext.LineWorkManager.CurrentLineWork.Code;
            }
            else
            {
                this.codesInputPanel.EditComponent.Text = this.topoPoint.PointCode;
            }
            this.pointNameInput.EditComponent.Text = this.topoPoint.PointName;
            this.surveyContext.LineWorkManager.EndUpdate();

            this.surveyContext.LineWorkManager.SetLineworkButton();

            this.isAutoSave = false;

            base.OnNewIntent(intent);
        }

		protected override void OnResume()
		{
			base.OnResume ();

			// Without a total station in the main activity, the screen returns before subscribing
			// to anything or starting to poll.
			if (MainActivity.AppActivity.TpsInstrument == null)
			{
				return;
			}

			// LIBRERÍA XDOBUTTON
            XDoButtonManager.RegisterButtonsEvents();
            XDoButtonManager.OnClick += OnButtonClick;
            XDoButtonManager.OnDoubleClick += OnButtonDoubleClick;
            XDoButtonManager.OnHoldClick += OnButtonHold;

			// SmartPole: begin
			if (MainActivity.AppActivity.SmartPoleManager.Activable)
			{
				// The notify button is created only once, so later resumes do not add a second
				// button or attach Click twice.
				if (this.notifyButton == null)
				{
					this.notifyButton = (ImageButton)this.AppBar.AddNotifyButton (Resource.Drawable.ic_smartpole, 1, SeparatorType.Before);
					this.notifyButton.Click += this.OnSurveyClick;
				}
			}
			// SmartPole: end

            // Uso del sensor de inclinación: begin
            this.isSensorActive = false;
            // Tilt sensors are registered only when the electronic bubble check is on in the
            // EBubbleGPSReceiver mode. isSensorActive records this so OnPause knows to unregister
            // them.
            if (this.surveyContext.SurveyConfig.CheckEBubble && this.surveyContext.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.EBubbleGPSReceiver)
            {
                this.isSensorActive = true;
                this.sensorManager.RegisterListener(this, this.accelerometer, SensorDelay.Ui);
                this.sensorManager.RegisterListener(this, this.magneticSensor, SensorDelay.Ui);

            }
            // Uso del sensor de inclinación: end

            if (this.tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((MIRITIA.Instruments.TPS.TPS_Manual)this.tpsInstrument).OnTPSReadMeasure += new MIRITIA.Instruments.TPS.OnTPSReadMeasureEventHandler(this.StartManualMeasure);
            }

            this.tpsInstrument.OnTPSSearchingPrism += new MIRITIA.Instruments.TPS.OnTPSSearchPrismHandler(this.ShowTargetDialog);
            this.tpsInstrument.OnTPSPassiveMeasureData += new MIRITIA.Instruments.TPS.OnTPSPassiveMeasureDataEventHandler(this.QueueAngleUpdate);

            BeginPolling();

            // Polling starts first, then a refresh runs immediately so the screen does not wait
            // for the first tick.
            OnRefreshClick();
		}

        protected override void OnPause()
        {
			// LIBRERÍA XDOBUTTON
			XDoButtonManager.OnClick -= OnButtonClick;
            XDoButtonManager.OnDoubleClick -= OnButtonDoubleClick;
            XDoButtonManager.OnHoldClick -= OnButtonHold;
            XDoButtonManager.UnregisterButtonsEvents();

            // The visible drawing extent is handed to the SmartPole manager, which OnNewIntent
            // later reads back to restore it.
            if(this.cadView.Visibility == ViewStates.Visible)
            {
                MainActivity.AppActivity.SmartPoleManager.SetCurrentView(this.cadView.GetCurrentView(), false);
            }
            else
            {
                MainActivity.AppActivity.SmartPoleManager.SetCurrentView(new RectangleD(), false);
            }


            if (this.tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((MIRITIA.Instruments.TPS.TPS_Manual)this.tpsInstrument).OnTPSReadMeasure -= new MIRITIA.Instruments.TPS.OnTPSReadMeasureEventHandler(this.StartManualMeasure);
            }
            this.tpsInstrument.OnTPSSearchingPrism -= new MIRITIA.Instruments.TPS.OnTPSSearchPrismHandler(this.ShowTargetDialog);
            this.tpsInstrument.OnTPSPassiveMeasureData -= new MIRITIA.Instruments.TPS.OnTPSPassiveMeasureDataEventHandler(this.QueueAngleUpdate);

            // Borrado de eventos de sensores de orientación
            if (this.isSensorActive || (this.surveyContext.SurveyConfig.CheckEBubble && this.surveyContext.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.EBubbleGPSReceiver))
            {
                this.sensorManager.UnregisterListener(this, this.accelerometer);
                this.sensorManager.UnregisterListener(this, this.magneticSensor);
                this.isSensorActive = false;
            }

			this.EndPolling (false);

			base.OnPause ();
        }
        
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Either volume key starts a measurement. Returning true consumes the key, so the
            // system volume does not change.
            if (keyCode == Keycode.VolumeDown || keyCode == Keycode.VolumeUp)
            {
                this.BeginMeasurement (true);
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        private bool HandleMeasureKey(Keycode keyCode, KeyEvent keyEvent)
        {
            // Uses the same volume-key test as OnKeyDown, but reads the code from keyEvent.KeyCode
            // and ignores the keyCode parameter.
            if (keyEvent.KeyCode == Keycode.VolumeDown || keyEvent.KeyCode == Keycode.VolumeUp)
            {
                this.BeginMeasurement (true);
                return true;
            }
            return false;
        }

        private void OnPointNameChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // The edited name is mirrored into the SmartPole manager, which is where OnNewIntent
            // reads the point name from.
            MainActivity.AppActivity.SmartPoleManager.PointName = this.pointNameInput.EditComponent.Text;
        }


        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // The bubble indicator takes the new surface rotation so its tilt display matches the
            // screen orientation.
            this.m_BubblePos.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnBackPressed()
        {
			// A back press during a measurement only stops the measurement. A second press leaves
			// the screen.
			if (this.tpsInstrument.IsMeasuring)
            {
                this.tpsInstrument.StopMeasure();
               return;
            }
            base.OnBackPressed();
		}
		
		
	}
}
