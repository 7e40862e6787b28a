/*
 * Computes device orientation angles from accelerometer and magnetic-field readings that callers
 * write into the public Accelerometer and Geomagnetic arrays. Each read of Orientation or Azimuth
 * rebuilds the rotation matrix from those arrays, remaps it for the default display's current
 * rotation, and writes azimuth, pitch and roll into a shared buffer. The device's default
 * orientation is found once in the constructor through Utils.GetDeviceDefaultOrientation. It
 * decides how the azimuth is normalised.
 */
using Android.Content;
using Android.Content.Res;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace MIRITIA.Core
{
    public class SensorUtils
    {
        private Context m_context;

        /// <summary>
        /// Public so callers can assign the latest readings directly; three values are expected.
        /// Setting it to null stops the angles from updating.
        /// </summary>
        public float[] Accelerometer;

        public float[] Geomagnetic;

        private float[] m_rotationMatrix;

        private float[] m_Imat;

        private float[] m_orientation;

        private string m_sDeviceBrand;
        private string m_sDeviceModel;

        private Orientation m_DeviceDefaultOrientation;

        public SensorUtils(Context context)
        {
            m_context = context;

            Accelerometer = new float[3];
            Geomagnetic = new float[3];
            m_rotationMatrix = new float[16];
            m_Imat = new float[9];
            m_orientation = new float[3];

            m_sDeviceBrand = Build.Brand.ToUpper();
            m_sDeviceModel = Build.Model.ToUpper();

            // Evaluated only once, so the result reflects the rotation and configuration present
            // at construction time.
            m_DeviceDefaultOrientation = Utils.GetDeviceDefaultOrientation(m_context);
        }

        /// <summary>
        /// Returns the same m_orientation array every time, so a reference kept by the caller
        /// changes on every later read of Orientation or Azimuth.
        /// </summary>
        public float[] Orientation
        {
            get
            {
                CalcOrientation();

                return m_orientation;
            }
        }

        public float Azimuth
        {
            get
            {
                CalcOrientation();

                // Reading Orientation runs CalcOrientation again before index 0 is taken.
                return Orientation[0];
            }
        }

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
            // The window manager and display are looked up on every call, so the current rotation
            // is used.
            IWindowManager windowManager = m_context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            Display display = windowManager.DefaultDisplay;
            var adjustedRotationMatrix = new float[16];

            // This is null when a reading array is null or GetRotationMatrix fails. In that case
            // the previous angles are kept.
            m_rotationMatrix = GenerateRotationMatrix();

            if (m_rotationMatrix != null)
            {
                switch (display.Rotation)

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

            // Same normalisation as DirectionSensor: a negative azimuth gains 2π to land in 0..2π,
            // while one specific brand and model on a landscape-default device gets π added
            // instead.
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
