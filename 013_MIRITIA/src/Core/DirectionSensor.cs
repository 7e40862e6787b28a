/*
 * Keeps the latest accelerometer and magnetic-field readings and turns them into a compass azimuth
 * in radians that follows the current screen rotation. SensorChanged copies each incoming reading
 * into the matching array. Every read of Azimuth rebuilds the rotation matrix from those two
 * arrays, remaps it for the display rotation, extracts the orientation angles and normalises the
 * azimuth. DeactivateDirectionSensor unregisters the listener from both sensors and clears the
 * active flag that IsActive reports.
 */
using System.Linq;

using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hardware;
using Android.Locations;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;

using static Android.Hardware.SensorDelay;
using static Android.Hardware.SensorType;
using Android.Net;

namespace MIRITIA.Core
{
    public partial class DirectionSensor
    {
        /// <summary>
        /// The listener passed to the constructor. The same instance is unregistered from both
        /// sensors on deactivation.
        /// </summary>
        private ISensorEventListener m_mainContext;

        private SensorManager sensorMgr;

        private Android.Hardware.Sensor sensorGrav;

        private Android.Hardware.Sensor sensorMag;

        private Display m_display;

        private string m_sDeviceBrand;

        private string m_sDeviceModel;

        /// <summary>
        /// Latest accelerometer values. They start as zeros, so GetRotationMatrix reports failure
        /// until a real reading replaces them.
        /// </summary>
        private float[] Accelerometer;

        private float[] Geomagnetic;

        private float[] m_rotationMatrix;

        private float[] m_Imat;

        /// <summary>
        /// Holds azimuth, pitch and roll in radians as written by SensorManager.GetOrientation.
        /// Azimuth reads index 0.
        /// </summary>
        private float[] m_orientation;

        private bool m_bActive;

        private Orientation m_DeviceDefaultOrientation;

        /// <summary>
        /// Allocates the reading and matrix buffers, records the upper-cased brand and model for
        /// the device-specific azimuth correction, and then calls InitSensor.
        /// </summary>
        public DirectionSensor(ISensorEventListener mainContext)
        {
            m_mainContext = mainContext;

            Accelerometer = new float[3];
            Geomagnetic = new float[3];
            m_rotationMatrix = new float[16];
            m_Imat = new float[9];
            m_orientation = new float[3];

            m_bActive = false;

            m_sDeviceBrand = Build.Brand.ToUpper();
            m_sDeviceModel = Build.Model.ToUpper();

            InitSensor();
        }

        public void DeactivateDirectionSensor()
        {
            sensorMgr.UnregisterListener(m_mainContext, sensorGrav);
            sensorMgr.UnregisterListener(m_mainContext, sensorMag);
            m_bActive = false;
        }

        public bool IsActive
        {
            get
            {
                return m_bActive;
            }
        }

        public void SensorChanged(SensorEvent evt)
        {
            switch (evt.Sensor.Type)
            {
                case SensorType.Accelerometer:
                    // Stores a copy made with ToArray and Clone, so later changes to the event's
                    // values do not alter the stored reading. Events from any other sensor type
                    // are ignored.
                    Accelerometer = (float[])evt.Values.ToArray().Clone();
                    break;
                case SensorType.MagneticField:
                    Geomagnetic = (float[])evt.Values.ToArray().Clone();
                    break;
            }
        }

        public float Azimuth
        {
            get
            {
                CalcOrientation();

                // Normally in the range 0..2π after the wrap in CalcOrientation; the one specially
                // corrected device is offset by π instead.
                return m_orientation[0];
            }
        }

        /// <summary>
        /// Returns a new 16-element matrix, or null when either reading array is null or
        /// GetRotationMatrix reports failure.
        /// </summary>
        private float[] GenerateRotationMatrix()
        {
            float[] rotationMatrix = null;

            if (Accelerometer != null && Geomagnetic != null)
            {
                rotationMatrix = new float[16];
                var gotRotation = SensorManager.GetRotationMatrix(rotationMatrix, m_Imat, Accelerometer, Geomagnetic);
                if (!gotRotation)
                {
                    rotationMatrix = null;
                }
            }

            return rotationMatrix;
        }

        private void CalcOrientation()
        { 
            // RemapCoordinateSystem needs an output array separate from its input, so a new buffer
            // is used here.
            var adjustedRotationMatrix = new float[16];

            // When this yields null, GetOrientation is skipped and m_orientation keeps the angles
            // from the previous call.
            m_rotationMatrix = GenerateRotationMatrix();

            if (m_rotationMatrix != null)
            {
                // Each case maps the device axes onto the axes of the rotated screen, so the
                // azimuth stays relative to the top of the displayed content. Rotation0 uses the
                // matrix unchanged.
                switch (m_display.Rotation)

                {
                    case SurfaceOrientation.Rotation90:
                        SensorManager.RemapCoordinateSystem(m_rotationMatrix, Android.Hardware.Axis.Y, Android.Hardware.Axis.MinusX, adjustedRotationMatrix);
                        break;
                    case SurfaceOrientation.Rotation270:
                        SensorManager.RemapCoordinateSystem(m_rotationMatrix, Android.Hardware.Axis.MinusY, Android.Hardware.Axis.X, adjustedRotationMatrix);
                        break;
                    case SurfaceOrientation.Rotation180:
                        SensorManager.RemapCoordinateSystem(m_rotationMatrix, Android.Hardware.Axis.MinusX, Android.Hardware.Axis.MinusY, adjustedRotationMatrix);
                        break;
                    default: 
                        adjustedRotationMatrix = m_rotationMatrix;
                        break;
                }
                SensorManager.GetOrientation(adjustedRotationMatrix, m_orientation);
            }

            // GetOrientation returns the azimuth in -π..π. Negative values gain 2π so the result
            // falls in 0..2π; for example, -π/2 becomes 3π/2. On one specific brand and model with
            // a landscape default orientation, π is added unconditionally instead, giving a
            // half-turn offset.
            if (m_DeviceDefaultOrientation == Android.Content.Res.Orientation.Landscape)
            {
                if (m_sDeviceBrand == "GETAC" && m_sDeviceModel == "GETAC Z710")
                {
                    m_orientation[0] = (float)(m_orientation[0] + System.Math.PI);
                }
                else if (m_orientation[0] < 0)
                {
                    m_orientation[0] = (float)(m_orientation[0] + 2 * System.Math.PI);
                }
            }
            else
            {
                if (m_orientation[0] < 0)
                {
                    m_orientation[0] = (float)(m_orientation[0] + 2 * System.Math.PI);
                }
            }
        }
    }
}
