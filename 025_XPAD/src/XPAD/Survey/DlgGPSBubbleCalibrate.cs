/*
 * Shows an electronic bubble level driven by the GPS receiver's tilt data and lets the user
 * calibrate the tilt sensor. OnCreate loads the localized labels, sets up the bottom bar and
 * builds a refresh timer. OnResume and OnPause start and stop that timer, GPS polling and the
 * direction sensor together. Each timer tick hops to the UI thread to redraw the bubble. OK runs
 * the calibration inside a waiting dialog and reports the outcome with a toast.
 */
using System;
using System.Timers;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using Surveying;

namespace XPAD.Survey
{
    [Activity(Label = "DlgGPSBubbleCalibrate")]
    public class DlgGPSBubbleCalibrate : BaseActivity, ToolBar.IOnBarListener 
    {
        System.Timers.Timer _refreshTimer;
        private eBubbleView BubbleView;

        private CommandLineInvoker AppState;
        private MIRITIA.Instruments.GPS.GPSReceiver GpsController;
        private Boolean _OnResume;
        private String[] CellLabels;

        public DlgGPSBubbleCalibrate()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DlgGPSBubbleCalibrate);

            CellLabels = LanguageManager.LoadStrings(ConstantTable.GetInt(48232));

            AppState = MainActivity.AppActivity.Document;
            GpsController = MainActivity.AppActivity.Gps;

            BottomBar.AddButton(BottomBarButton.Cancel, 0);
            BottomBar.AddButton(BottomBarButton.OK, 1);
            BottomBar.AddButtonWithImage(ConstantTable.GetInt(48252), CellLabels[ConstantTable.GetInt(48256)], ViewStates.Invisible, 2);
            BottomBar.RegisterBarListener(this);

            AppBar.Title = CellLabels[ConstantTable.GetInt(48268)];
            TextView _msg1 = FindViewById<TextView>(Resource.Id.msg1);
            _msg1.Text = CellLabels[ConstantTable.GetInt(48276)];
            BubbleView = FindViewById<eBubbleView>(Resource.Id.bubbleView);

            _refreshTimer = new System.Timers.Timer();
            // Timer.Interval is in milliseconds, so an UpdateFrequency of 1000 gives a 500 ms
            // tick. The timer is created here but not started; OnResume starts it.
            _refreshTimer.Interval = ((GpsController.GPSProfile.GPSSettings.UpdateFrequency) / 2);
            _refreshTimer.Elapsed += RefreshTimer_Elapsed;

            // This stays false until the first OnResume finishes, so only the first _StartPolling
            // call takes the first-start path through MainActivity.
            _OnResume = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            _refreshTimer.Start();
            _StartPolling();
            // This is set after _StartPolling, so the first resume uses StartFirstGPSPolling and
            // every later resume uses standard polling.
            _OnResume = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
            _refreshTimer.Stop();
            _StopPolling();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Position 0 is Cancel and 1 is OK. The image button added with position 2
                    // starts invisible and has no case here.
                    case 0:
                        this.SetResult(Result.Canceled);
                        this.Finish();
                        break;

                    case 1:
                        // _ExecuteRoutine runs while the waiting dialog shows, and its bool is
                        // passed to _Progress_TaskCompleted.
                        WaitingDialogTask GpsTask = new WaitingDialogTask(this, CellLabels[ConstantTable.GetInt(48300)], CellLabels[ConstantTable.GetInt(48304)], _ExecuteRoutine, _Progress_TaskCompleted);
                        GpsTask.Execute("");
                        break;
                }
            }
        }

        /// <summary>
        /// The result comes straight from GpsController.CalibrateTiltSensor. The update callback
        /// and args are not read.
        /// </summary>
        private bool _ExecuteRoutine(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
        {
            if (GpsController.CalibrateTiltSensor())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void _Progress_TaskCompleted(bool result)
        {
            if (result)
            {
                MIRITIA.Core.Toast.MakeText(this, CellLabels[ConstantTable.GetInt(48324)], ToastLength.Short).Show();
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, CellLabels[ConstantTable.GetInt(48332)], ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so view updates must be
        /// posted to the UI thread.
        /// </summary>
        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

              RunOnUiThread(() => Refresh());
        }

        private void _StartPolling()
        {
            _refreshTimer.Start();

            if (_refreshTimer != null)
            {
                _refreshTimer.Start();
            }

            if (!_OnResume)
            {
                RunOnUiThread(() => MainActivity.AppActivity.StartFirstGPSPolling(this, null));
            }
            else
            {
                GpsController.StartPolling(GPSPollingRequest.prStandard);
            }

            // This is paired with DeactivateDirectionSensor in _StopPolling, so the sensor runs
            // only while the activity is in the foreground.
            MainActivity.AppActivity.ActivateDirectionSensor();
         
        }

        private void _StopPolling()
        {
            _refreshTimer.Stop();

            if (_refreshTimer != null)
            {
                _refreshTimer.Stop();
            }

            GpsController.StopPolling();
            MainActivity.AppActivity.DeactivateDirectionSensor();
        }


        /// <summary>
        /// Nothing is redrawn when the view is missing or the CheckEBubble survey setting is off.
        /// Otherwise the bool returned by GetCurrentBubblePosition sets the bubble's visibility,
        /// and the out parameters give its X and Y.
        /// </summary>
        private void Refresh()
        {
            if (BubbleView != null)
            {
                if (AppState.SurveySettings2.CheckEBubble)
                {
                    float BubbleX = 0;
                    float BubbleY = 0;
                    bool visibile = false;

                    visibile = GpsController.GPSData.BubblePosition.GetCurrentBubblePosition(out BubbleX, out BubbleY);

                    BubbleView.Update(visibile, BubbleX, BubbleY);
                }
            }
        }
    }
}
