using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Android.Views;

namespace MIRITIA.Core
{
    public partial class DirectionSensor
    {
        /// <summary>
        /// Looks up the accelerometer and magnetic field sensors and the display through the
        /// listener's context. On a device without them the sensors stay null.
        /// </summary>
        private void InitSensor()
        {
            Context context = (Context)m_mainContext;

            sensorMgr = (SensorManager)context.GetSystemService(Context.SensorService);
            sensorGrav = sensorMgr.GetDefaultSensor(SensorType.Accelerometer);
            sensorMag = sensorMgr.GetDefaultSensor(SensorType.MagneticField);

            m_display = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay;
            m_DeviceDefaultOrientation = Utils.GetDeviceDefaultOrientation(context);
        }

        /// <summary>
        /// Registers the listener for both sensors; active only when both are there.
        /// </summary>
        public void ActivateDirectionSensor()
        {
            if (sensorGrav == null || sensorMag == null)
                return;
            m_bActive = sensorMgr.RegisterListener(m_mainContext, sensorGrav, SensorDelay.Ui)
                && sensorMgr.RegisterListener(m_mainContext, sensorMag, SensorDelay.Ui);
        }
    }
}
