// Stand-in for the Android platform: Android.Hardware sensors. This machine has no sensors: a
// SensorManager gives no default sensor and registers no listener. The rotation maths are real.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware
{
    public enum SensorType { Accelerometer = 1, MagneticField = 2, Orientation = 3, Gyroscope = 4, Light = 5, Pressure = 6, Proximity = 8, Gravity = 9, LinearAcceleration = 10, RotationVector = 11 }
    public enum SensorDelay { Fastest = 0, Game = 1, Ui = 2, Normal = 3 }
    public enum SensorStatus { NoContact = -1, Unreliable = 0, AccuracyLow = 1, AccuracyMedium = 2, AccuracyHigh = 3 }
    public enum Axis { X = 1, Y = 2, Z = 3, MinusX = 129, MinusY = 130, MinusZ = 131 }

    public partial class Sensor : Java.Lang.Object
    {
        public SensorType Type { get; set; }
        public string Name { get; set; }
    }

    public partial class SensorEvent : Java.Lang.Object
    {
        public Sensor Sensor { get; set; }
        public IList<float> Values { get; set; } = new List<float>();
        public SensorStatus Accuracy { get; set; }
        public long Timestamp { get; set; }
    }

    public partial interface ISensorEventListener : IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public partial class SensorManager : Java.Lang.Object
    {
        public virtual Sensor GetDefaultSensor(SensorType type) => null;
        // The device has no sensors, so every list is empty.
        public virtual System.Collections.Generic.IList<Sensor> GetSensorList(SensorType type) => new System.Collections.Generic.List<Sensor>();
        public virtual bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rate) => false;
        public virtual void UnregisterListener(ISensorEventListener listener, Sensor sensor) { }
        public virtual void UnregisterListener(ISensorEventListener listener) { }

        /// <summary>
        /// R (3x3 or 4x4, row-major) maps device axes to the world frame (East, North, Up) from
        /// gravity and the geomagnetic field; I (optional) is the inclination matrix. False when
        /// the device is in free fall or the two vectors are nearly parallel.
        /// </summary>
        public static bool GetRotationMatrix(float[] R, float[] I, float[] gravity, float[] geomagnetic)
        {
            double ax = gravity[0], ay = gravity[1], az = gravity[2];
            double ex = geomagnetic[0], ey = geomagnetic[1], ez = geomagnetic[2];
            double normG = Math.Sqrt(ax * ax + ay * ay + az * az);
            if (normG < 0.1 * 9.80665)
                return false;
            double hx = ey * az - ez * ay, hy = ez * ax - ex * az, hz = ex * ay - ey * ax;
            double normH = Math.Sqrt(hx * hx + hy * hy + hz * hz);
            if (normH < 0.1)
                return false;
            hx /= normH; hy /= normH; hz /= normH;
            ax /= normG; ay /= normG; az /= normG;
            double mx = ay * hz - az * hy, my = az * hx - ax * hz, mz = ax * hy - ay * hx;
            double[] m = { hx, hy, hz, mx, my, mz, ax, ay, az };
            if (R != null)
                Fill(R, m);
            if (I != null)
            {
                double normE = Math.Sqrt(ex * ex + ey * ey + ez * ez);
                double c = (ex * mx + ey * my + ez * mz) / normE, s = (ex * ax + ey * ay + ez * az) / normE;
                Fill(I, new double[] { 1, 0, 0, 0, c, s, 0, -s, c });
            }
            return true;
        }

        static void Fill(float[] target, double[] m3)
        {
            int n = target.Length == 16 ? 4 : 3;
            Array.Clear(target, 0, target.Length);
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    target[r * n + c] = (float)m3[r * 3 + c];
            if (n == 4)
                target[15] = 1;
        }

        /// <summary>
        /// Rewrites R for other device axes: the new X axis is the old axis X names, the new Y
        /// axis the one Y names (Minus* for the opposite direction). False if X and Y share an axis.
        /// </summary>
        public static bool RemapCoordinateSystem(float[] inR, Axis X, Axis Y, float[] outR)
        {
            int x = (int)X & 3, y = (int)Y & 3;
            if (x == 0 || y == 0 || x == y || ((int)X & 0x7C) != 0 || ((int)Y & 0x7C) != 0 || inR.Length != outR.Length)
                return false;
            int n = inR.Length == 16 ? 4 : 3;
            // Column c of the result is the old column of the axis named for new axis c (negated
            // for Minus*); the new Z column is X cross Y.
            double[] cx = new double[3], cy = new double[3];
            for (int r = 0; r < 3; r++)
            {
                cx[r] = ((int)X >= 0x80 ? -1 : 1) * inR[r * n + x - 1];
                cy[r] = ((int)Y >= 0x80 ? -1 : 1) * inR[r * n + y - 1];
            }
            double[] m = new double[9];
            for (int r = 0; r < 3; r++)
            {
                m[r * 3] = cx[r];
                m[r * 3 + 1] = cy[r];
                m[r * 3 + 2] = cx[(r + 1) % 3] * cy[(r + 2) % 3] - cx[(r + 2) % 3] * cy[(r + 1) % 3];
            }
            Fill(outR, m);
            return true;
        }

        /// <summary>
        /// Azimuth, pitch and roll (radians) from a rotation matrix.
        /// </summary>
        public static float[] GetOrientation(float[] R, float[] values)
        {
            int n = R.Length == 16 ? 4 : 3;
            values[0] = (float)Math.Atan2(R[1], R[n + 1]);
            values[1] = (float)Math.Asin(-R[2 * n + 1]);
            values[2] = (float)Math.Atan2(-R[2 * n], R[2 * n + 2]);
            return values;
        }
    }
}
