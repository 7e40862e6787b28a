/*
 * Exposes the device orientation sensor as a port. Open registers a listener at the fastest rate.
 * Each sensor event replaces the stored value array and is pushed through the base
 * ProcessDataReceived path. Close unregisters the listener. A port on a device with no orientation
 * sensor never opens.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using MIRITIA.Core;

namespace MIRITIA.Communication
{
    public class CompassPort : Serial
    {
        /// <summary>
        /// Static, so every instance shares it and each constructor overwrites it with the manager
        /// from its own context.
        /// </summary>
        private static SensorManager m_SensorManager;
        private Sensor m_sensor;
        private CompassListener m_CompassListener;
        protected float[] m_Values = new float[3];

        public CompassPort (Context context) : base(context)
        {
            m_IsOpen = false;
            m_SensorManager = (SensorManager)(context.GetSystemService(Context.SensorService));
            // Null when the device has no orientation sensor; Open then leaves the port closed and
            // returns false.
            m_sensor = m_SensorManager.GetDefaultSensor(SensorType.Orientation);
            m_CompassListener = new CompassListener(this);
        }

        public override bool Open(CommSettings comm)
        {
            m_IsOpen = false;

            if (m_sensor != null)
            {
                m_SensorManager.RegisterListener(m_CompassListener, m_sensor, SensorDelay.Fastest);
                m_IsOpen = true;
                m_bConnected = true;
            }

            return m_IsOpen;
        }

        public override void Close()
        {
            m_IsOpen = false;
            m_bConnected = false;

            // Unregisters this listener from every sensor it was registered for.
            m_SensorManager.UnregisterListener(m_CompassListener);
        }

        public override void Dispose(bool bFinalDispose)
        {
        }

        public override void WriteData(byte[] sendData, bool bWaitResponse)
        {
        }

        public override bool IsOpen
        {
            get
            {
                return m_IsOpen;
            }
        }

        public override PortType Port
        {
            get
            {
                return PortType.Compass;
            }
        }

        public float[] Values
        {
            get { return m_Values; }
        }

        public float Azimuth
        {
            // First element of the latest event; for the orientation sensor this is the azimuth in
            // degrees.
            get { return m_Values[0]; }
        }

        private class CompassListener : Java.Lang.Object, ISensorEventListener
        {
            private CompassPort m_compass;

            public CompassListener(CompassPort compass)
            {
                m_compass = compass;
            }

            public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
            {
            }

            public void OnSensorChanged(SensorEvent e)
            {
                // Assigns a new array rather than filling the old one, so an array obtained
                // earlier from Values keeps the previous reading.
                m_compass.m_Values = e.Values.ToArray();

                byte[] barray = Common.StringToByteArray(m_compass.m_Values.ToString());
                m_compass.ProcessDataReceived(barray, barray.Length);
            }
        }
    }
}
