using Android.Hardware;
using MIRITIA.Components.UI;

namespace XPAD.Stakeout
{
    // The bar and sensor callbacks that the class declares (IOnBarListener, ISensorEventListener),
    // written after those of the sibling stakeout screens (GPSStakeoutPoint, TPSReferenceLine).
    public partial class GPSReferenceLine
    {
        /// <summary>
        /// The first bar item closes the screen; the others toggle the measurement.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (position == 0)
                this.Finish();
            else
                RefreshMeasurement();
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Until the bubble is calibrated each event asks the UI thread to start the calibration;
        /// the event data always goes to the receiver's bubble.
        /// </summary>
        public virtual void OnSensorChanged(SensorEvent e)
        {
            if (!isCalibratingBubble && session.SurveyConfig.CheckEBubble)
                RunOnUiThread(StartBubbleCalibration);
            gpsReceiver.GPSData.BubblePosition.SetSensorEventData(e);
        }
    }
}
