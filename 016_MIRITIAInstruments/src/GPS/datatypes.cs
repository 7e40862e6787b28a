/*
 * Holds the data types for the GPS instrument: a record of log file names, sizes and dates, an
 * electronic bubble (tilt) estimator, and mutable structs for the current position, fix quality,
 * the measurement being accumulated and the quality thresholds. BubblePosition gets its tilt
 * angles in one of two ways. In the device path, SetSensorEventData filters and sums accelerometer
 * and magnetometer samples, and UpdateDeviceBubblePosition averages them into a rotation matrix.
 * In the receiver path, SetGPSBubblePitchRoll stores angles supplied by the GNSS receiver. Both
 * paths write the same orientation array, which GetCurrentBubblePosition reads through a delegate
 * that CheckEBubbleType selects. The structs expose public fields, and each has a Reset that
 * restores its defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Hardware;
using Android.Views;
using MIRITIA.Core;

namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// Clase con los datos de cada uno de los archivos de log
    /// </summary>
    public class LogFileData : Java.Lang.Object
    {
        /// <summary>
        /// Nombre del archivo
        /// </summary>
        public String FileName { get; set; }
        /// <summary>
        /// Tamaño del archivo
        /// </summary>
        public String FileSize { get; set; }
        /// <summary>
        /// Fecha del archivo
        /// </summary>
        public String FileDateTime { get; set; }
        
        /// <summary>
        /// Starts every property as an empty string rather than null.
        /// </summary>
        public LogFileData()
        {
            FileName = "";
            FileSize = "";
            FileDateTime = "";
        }

        /// <summary>
        /// Stores the three strings exactly as given. The size and the date are not parsed or
        /// checked.
        /// </summary>
        public LogFileData(String sFileName, String sFileSize, String sDateTime)
        {
            FileName = sFileName;
            FileSize = sFileSize;
            FileDateTime = sDateTime;
        }
    }
    
    /// <summary>
    /// Turns device sensors or receiver-supplied angles into bubble offsets, scaled by
    /// ANTENNA_HEIGHT_REF, plus a calibration origin that is subtracted from the device angles.
    /// </summary>
    public class BubblePosition
    {
        /// <summary>
        /// Altura de referencia de la antena
        /// </summary>
        private const double ANTENNA_HEIGHT_REF = 2.0;

        /// <summary>
        /// Holds the most recent LowPassFilter result. Each filtering step replaces this array with
        /// a new one.
        /// </summary>
        private float[] smooth = new float[3];
        /// <summary>
        /// Angles in radians in SensorManager.GetOrientation order: [0] azimuth, [1] pitch, [2]
        /// roll. SetGPSBubblePitchRoll writes the receiver's roll into [1] and its pitch into [2].
        /// </summary>
        private float[] orientation = new float[3];
        /// <summary>
        /// Latest filtered accelerometer vector, also passed back to the filter as its previous
        /// value on the next sample.
        /// </summary>
        private float[] mAccel = new float[3];
        private float[] mAccelRef = new float[3];
        /// <summary>
        /// Running sums of filtered samples since the last update. UpdateDeviceBubblePosition
        /// divides them by m_iCountAcc.
        /// </summary>
        private float[] mAccelAverage = new float[3];
        private float[] mGeomagnetic = new float[3];
        private float[] mGeomagneticRef = new float[3];
        private float[] mGeomagneticAverage = new float[3];
        private float[] rotationMatrix = new float[9];
        /// <summary>
        /// Cleared by every sensor event and by Calibrate. Once set, it stops
        /// UpdateDeviceBubblePosition from recomputing until new data arrives.
        /// </summary>
        private bool m_bUpdated;
        internal bool m_bBubblePos;
        internal bool m_bGPSBubblePos;
        /// <summary>
        /// Calibration origin in radians: X is subtracted from roll (orientation[2]) and Y from
        /// pitch (orientation[1]) in the device paths.
        /// </summary>
        internal float m_dBubbleOriginX;
        internal float m_dBubbleOriginY;
        /// <summary>
        /// Display rotation used as the row index into the adjust table, so only 0 to 3 are usable.
        /// </summary>
        private int m_iRotation;
        /// <summary>
        /// Sample counts since the last update. Both must be above zero before an average is taken.
        /// </summary>
        private int m_iCountAcc;
        private int m_iCountGeo;
        private bool m_bInterference;

        public bool UseOnlyAccelerometer;
        public bool BubbleCalibrated;
        internal TCheckSensorsMode m_CheckEBubbleType;

        /// <summary>
        /// Chosen by CheckEBubbleType, and called by both GetCurrentBubblePosition overloads.
        /// </summary>
        private GetBubblePositionHandler m_pGetCurrentBubblePosition;

        /// <summary>
        /// Reset does not touch the origin or the rotation, so they are set here. The device path
        /// is the default source.
        /// </summary>
        public BubblePosition()
        {
            m_dBubbleOriginX = 0.0f;
            m_dBubbleOriginY = 0.0f;
            m_iRotation = 0;
            UseOnlyAccelerometer = false;
            Reset();

            m_CheckEBubbleType = TCheckSensorsMode.None;
            m_pGetCurrentBubblePosition = GetDeviceBubblePosition;
        }

        //
        // Delegates. 
        //

        private delegate bool GetBubblePositionHandler(out float dX, out float dY, out float dDir, out bool bInterference);

        /// <summary>
        /// Clears the flags and the sample counters. The calibration origin, the rotation and the
        /// stored sensor vectors are kept.
        /// </summary>
        public void Reset()
        {
            m_bUpdated = false;
            m_bBubblePos = false;
            m_bGPSBubblePos = false;
            m_bInterference = false;
            m_iCountAcc = 0;
            m_iCountGeo = 0;
            BubbleCalibrated = false;
        }

        /// <summary>
        /// Sets the rotation property. 
        /// </summary>
        /// <value>The rotation.</value>
        public SurfaceOrientation Rotation
        {
            set
            {
                // SurfaceOrientation.Rotation0 to Rotation270 cast to 0 to 3, matching the rows of
                // the adjust table.
                m_iRotation = (int)value;
            }
        }

        /// <summary>
        /// Property que establece el delegado que implementa la detección de la posición de la burbuja electrónica. 
        /// </summary>
        internal TCheckSensorsMode CheckEBubbleType
        {
            set
            {
                // Acts only on a change of mode. The two receiver modes read receiver angles;
                // every other mode reads device sensors.
                if (m_CheckEBubbleType != value)
                {
                    if (value == TCheckSensorsMode.EBubbleGPSReceiver || value == TCheckSensorsMode.TiltedPoleGPSReceiver)
                    {
                        m_pGetCurrentBubblePosition = GetGPSBubblePosition;
                    }
                    else
                    {
                        m_pGetCurrentBubblePosition = GetDeviceBubblePosition;
                    }
                    m_CheckEBubbleType = value;
                }
            }
        }

        /// <summary>
        /// Accelerometer and magnetic field events are used. Any other sensor type only clears
        /// m_bUpdated.
        /// </summary>
        public void SetSensorEventData(SensorEvent e)
        {
            m_bUpdated = false;

            if (e.Sensor.Type == SensorType.Accelerometer)
            {
                if (UseOnlyAccelerometer)
                {
                    // gravity is a fresh zero array on each call, so with g = 0.8 it becomes 0.2
                    // times the reading and mAccel 0.8 times it. For example, x = 5 gives gravity
                    // 1.0 and mAccel 4.0.
                    float[] gravity = new float[3];

                    // Remaps x and y to the display rotation before the values are used.
                    float[] _value = adjustAccelOrientation(m_iRotation, e.Values.ToArray());

                    float g = 0.8f;
                    gravity[0] = g * gravity[0] + (1 - g) * _value[0];
                    gravity[1] = g * gravity[1] + (1 - g) * _value[1];
                    gravity[2] = g * gravity[2] + (1 - g) * _value[2];

                    mAccel[0] = _value[0] - gravity[0];
                    mAccel[1] = _value[1] - gravity[1];
                    mAccel[2] = _value[2] - gravity[2];
                }
                else
                {
                    // Sensor-fusion path: the rotated sample is filtered against the previous
                    // mAccel, then added to the sums that UpdateDeviceBubblePosition averages.
                    float[] mAccelValues = adjustAccelOrientation(m_iRotation, e.Values.ToArray());

                    smooth = LowPassFilter.filter(0.1f, 0.2f, mAccelValues, mAccel);

                    mAccelAverage[0] = mAccelAverage[0] + smooth[0];
                    mAccelAverage[1] = mAccelAverage[1] + smooth[1];
                    mAccelAverage[2] = mAccelAverage[2] + smooth[2];
                    m_iCountAcc += 1;

                    mAccel[0] = smooth[0];
                    mAccel[1] = smooth[1];
                    mAccel[2] = smooth[2];
                }
            }


            // Unlike the accelerometer, magnetometer values are filtered without the
            // display-rotation remap.
            if (e.Sensor.Type == SensorType.MagneticField)
            {
                smooth = LowPassFilter.filter(2f, 5f, e.Values.ToArray(), mGeomagnetic);
                
                mGeomagneticAverage[0] = mGeomagneticAverage[0] + smooth[0];
                mGeomagneticAverage[1] = mGeomagneticAverage[1] + smooth[1];
                mGeomagneticAverage[2] = mGeomagneticAverage[2] + smooth[2];
                m_iCountGeo++;
                
                mGeomagnetic[0] = smooth[0];
                mGeomagnetic[1] = smooth[1];
                mGeomagnetic[2] = smooth[2];
            }
        }

        /// <summary>
        /// Update bubble position with the current orientation and the calibration.
        /// </summary>
        internal void UpdateDeviceBubblePosition()
        {
            // Recomputes once per batch of fresh samples. Requiring both counts above zero also
            // keeps the divisions below from dividing by zero.
            if (!m_bUpdated && m_iCountAcc > 0 && m_iCountGeo > 0)
            {
                m_bUpdated = true;
                float[] current = new float[3];

                // Mean of the batch; for example, three x samples summing to 29.4 average to 9.8.
                current[0] = mAccelAverage[0] / m_iCountAcc;
                current[1] = mAccelAverage[1] / m_iCountAcc;
                current[2] = mAccelAverage[2] / m_iCountAcc;

                // The batch mean is smoothed again against the previous reference before it feeds
                // the rotation matrix.
                smooth = LowPassFilter.filter(0.1f, 0.2f, current, mAccelRef);

                mAccelRef[0] = smooth[0];
                mAccelRef[1] = smooth[1];
                mAccelRef[2] = smooth[2];

                current[0] = mGeomagneticAverage[0] / m_iCountGeo;
                current[1] = mGeomagneticAverage[1] / m_iCountGeo;
                current[2] = mGeomagneticAverage[2] / m_iCountGeo;

                smooth = LowPassFilter.filter(2f, 5f, current, mGeomagneticRef);

                mGeomagneticRef[0] = smooth[0];
                mGeomagneticRef[1] = smooth[1];
                mGeomagneticRef[2] = smooth[2];
                
                // Returns null when SensorManager cannot build a matrix. In that case the old
                // orientation stays and the position is flagged invalid.
                rotationMatrix = GenerateRotationMatrix();
                if (rotationMatrix != null)
                {
                    SensorManager.GetOrientation(rotationMatrix, orientation);
                    // Subtracts the calibration origin so that a calibrated level reads as zero.
                    orientation[2] -= m_dBubbleOriginX;
                    orientation[1] -= m_dBubbleOriginY;
                    m_bBubblePos = true;
                }
                else
                {
                    m_bBubblePos = false;
                }

                // Clears the sums and counts so the next average covers only new samples.
                m_iCountAcc = 0;
                m_iCountGeo = 0;
                mAccelAverage[0] = 0;
                mAccelAverage[1] = 0;
                mAccelAverage[2] = 0;
                mGeomagneticAverage[0] = 0;
                mGeomagneticAverage[1] = 0;
                mGeomagneticAverage[2] = 0;
            }
        }

        /// <summary>
        /// Perform necessary axis change based on rotation.
        /// </summary>
        private static float[] adjustAccelOrientation(int displayRotation, float[] eventValues)
        {
            // Each row holds x sign, y sign, source index for x and source index for y. For row 1
            // (Rotation90), (3, 4, 9.8) becomes (-4, -3, 9.8). z is always copied unchanged.
            float[] _value = new float[3];

            int[,] adjust = {
                {1,-1, 0, 1},
                {-1, -1, 1, 0},
                {-1,  1, 0, 1},
                {1,  1, 1, 0}};

            _value[0] = adjust[displayRotation, 0] * eventValues[adjust[displayRotation, 2]];
            _value[1] = adjust[displayRotation, 1] * eventValues[adjust[displayRotation, 3]];
            _value[2] = eventValues[2];
            return _value;
        }

        /// <summary>
        /// Devuelve la posición de la burbuja electrónica en coordenadas X e Y y la dirección y el indicador de interferencia radioeléctrica no disponibles. 
        /// </summary>
        /// <returns>true si se ha realizado la lectura de la posición correctamente.</returns>
        private bool GetDeviceBubblePosition(out float dX, out float dY, out float dDir, out bool bInterference)
        {
            // Accelerometer-only path: the angles come from the direction of mAccel alone, without
            // the magnetometer.
            if (UseOnlyAccelerometer)
            {
                double alpha = 0.5f;

                double accelX = 0;
                double accelY = 0;
                double accelZ = 0; 
                // accelX, accelY and accelZ start at 0 on every call, so with alpha 0.5 each is
                // half of mAccel. Both atan2 ratios below cancel that halving.
                accelX = mAccel[0] * alpha + accelX * (1.0 - alpha);
                accelY = mAccel[1] * alpha + accelY * (1.0 - alpha);
                accelZ = mAccel[2] * alpha + accelZ * (1.0 - alpha);

                // Calculate the angle of inclination
                double roll = Math.Atan2(-accelY, accelZ) * 180.0 / Math.PI;
                double pitch = Math.Atan2(accelX, Math.Sqrt(accelY * accelY + accelZ * accelZ)) * 180.0 / Math.PI;

                // Compute
                roll = roll >= 0.0 ? 180.0 - roll : -roll - 180.0;

                // The roll fold above maps 10° to 170° and -10° to -170°. This keeps the sine, so
                // dY is unchanged before the origin is subtracted.
                orientation[1] = (float)Maths.DegreesToRadians(pitch);
                orientation[2] = (float)Maths.DegreesToRadians(roll);
                orientation[2] -= m_dBubbleOriginX;
                orientation[1] -= m_dBubbleOriginY;
                
                // Offset on a circle of radius ANTENNA_HEIGHT_REF; for example, pitch 0.1 rad
                // gives dX ≈ 2 × 0.0998 ≈ 0.1997.
                dX = (float)(ANTENNA_HEIGHT_REF * Math.Sin(orientation[1]));
                dY = (float)(-ANTENNA_HEIGHT_REF * Math.Sin(orientation[2]));

                dDir = 0.0f;
                bInterference = false;
                
                m_bBubblePos = true;
            }
            else
            {
                // If no new samples arrived, the update does nothing. The previous orientation and
                // m_bBubblePos are then reused. This branch builds dX from roll and dY from pitch,
                // the reverse of the accelerometer-only branch.
                UpdateDeviceBubblePosition();
                dX = (float)(-ANTENNA_HEIGHT_REF * Math.Sin(orientation[2]));
                dY = (float)(ANTENNA_HEIGHT_REF * Math.Sin(orientation[1]));

                dDir = 0.0f;
                bInterference = false;
            }

            return m_bBubblePos;
        }

        /// <summary>
        /// Genera una matriz de rotación a partir de las mediciones de los sensores
        /// acelerómetro y campo magnético calculadas.
        /// </summary>
        private float[] GenerateRotationMatrix()
        {
            // Builds a 4x4 (16-element) matrix and passes null for the inclination matrix. A
            // failed SensorManager.GetRotationMatrix call turns into a null result.
            float[] rotationM = null;
            if (mAccelRef != null && mGeomagneticRef != null)
            {
                rotationM = new float[16];
                bool success = SensorManager.GetRotationMatrix(rotationM, null, mAccelRef, mGeomagneticRef);

                if(!success)
                {
                    rotationM = null;
                }
            }
            return rotationM;
        }

        /// <summary>
        /// Obtiene la posición de la burbuja a partir del receptor GNSS.
        /// </summary>
        /// <param name="dOrientation">Might be negative. Could be added 2PI.</param>
        /// <returns>true if success</returns>
        private bool GetGPSBubblePosition(out float dX, out float dY, out float dOrientation, out bool bInterference)
        {
            // Reads the angles stored by SetGPSBubblePitchRoll, so dX comes from the receiver's
            // roll and dY from its pitch. No calibration origin is subtracted in this path.
            dX = (float)(ANTENNA_HEIGHT_REF * Math.Sin(orientation[1]));
            dY = (float)(-ANTENNA_HEIGHT_REF * Math.Sin(orientation[2]));

            dOrientation = orientation[0];
            bInterference = m_bInterference;
            
            // Becomes true after the first SetGPSBubblePitchRoll call and false again only through
            // Reset.
            return m_bGPSBubblePos;
        }

        /// <summary>
        /// Marks the receiver angles as available; the double orientation is narrowed to float.
        /// </summary>
        internal void SetGPSBubblePitchRoll(float dPitch, float dRoll, double dOrientation, bool bInterference)
        {
            m_bGPSBubblePos = true;
            orientation[1] = dRoll;
            orientation[2] = dPitch;
            orientation[0] = (float)dOrientation;
            m_bInterference = bInterference;
        }

        /// <summary>
        /// Obtiene la inclinación del eje central del receptor y el radio de giro de la antena GNSS con la altura indicada.
        /// </summary>
        /// <param name="dTilt">(out) Inclinación</param>
        /// <param name="dRadius">(in,out) Radio</param>
        /// <returns>true cuando ha sido posible calcular los datos</returns>
        public bool GetBubbleTiltAndRadius(double dHAntenna, out float dTilt, ref double dRadius)
        {
            // The tilt is always computed from the current orientation. dRadius is written only
            // when receiver angles exist; otherwise the caller's value is left as it was. For
            // example, height 2.0 and tilt 0.05 rad give a radius of about 0.09998.
            dTilt = GetCurrentTilt();

            if (m_bGPSBubblePos)
            {
                dRadius = dHAntenna * Math.Sin(dTilt);
            }

            return m_bGPSBubblePos;
        }

        /// <summary>
        /// Obtiene la inclinación del eje central del receptor.
        /// </summary>
        internal float GetCurrentTilt()
        {
            double dTetha = orientation[1];
            double dPhi = orientation[2];
            // Tilt of the axis after two rotations: acos(cos φ · cos θ). θ = 0.1, φ = 0 gives 0.1,
            // and both at zero give 0.
            return (float)Math.Acos(Math.Cos(dPhi) * Math.Cos(dTetha));
        }

        /// <summary>
        /// Devuelve la posición de la burbuja electrónica en coordenadas X e Y
        /// </summary>
        /// <returns>true si se ha leído la posición correctamente</returns>
        public bool GetCurrentBubblePosition(out float dX, out float dY)
        {
            // The out values need a default before the delegate call, and they are also what the
            // false branch returns.
            dX = 0.0f;
            dY = 0.0f;

            bool bInterference;
            float dDir;

            if (m_pGetCurrentBubblePosition != null)
            {
                return m_pGetCurrentBubblePosition(out dX, out dY, out dDir, out bInterference);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Devuelve la posición de la burbuja electrónica en coordenadas X e Y y la dirección y el indicador de interferencia radioeléctrica. 
        /// </summary>
        /// <returns>true si se ha realizado la lectura de la posición correctamente.</returns>
        public bool GetCurrentBubblePosition(out float dX, out float dY, out float dDir, out bool bInterference)
        {
            dX = 0;
            dY = 0;
            dDir = 0;
            bInterference = false;

            if (m_pGetCurrentBubblePosition != null)
            {
                return m_pGetCurrentBubblePosition(out dX, out dY, out dDir, out bInterference);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// In accelerometer-only mode this returns the angles from the last GetDeviceBubblePosition
        /// call, which already include the calibration origin.
        /// </summary>
        public bool GetBubbleDirection(out float dX, out float dY)
        {
            if (UseOnlyAccelerometer)
            {
                dX = orientation[2];
                dY = orientation[1];
                return true;
            }

            // Uses the stored references instead of fresh averages and works on local arrays
            // without subtracting the calibration origin, so this returns the uncalibrated
            // direction.
            float[] dirMatrix = GenerateRotationMatrix();
            if (dirMatrix != null)
            {
                float[] dirOrientation = new float[3];
                SensorManager.GetOrientation(dirMatrix, dirOrientation);
                dX = dirOrientation[2];
                dY = dirOrientation[1];
                return true;
            }
            else
            {
                dX = 0;
                dY = 0;
                return false;
            }
        }

        /// <summary>
        /// The origins are in radians. Clearing m_bUpdated lets the next update apply them, but
        /// only once buffered samples exist. BubbleCalibrated is not set here.
        /// </summary>
        public void Calibrate(float dOriginX, float dOriginY)
        {
            m_dBubbleOriginX = dOriginX;
            m_dBubbleOriginY = dOriginY;
            m_bUpdated = false;
        }

        /// <summary>
        /// Returns the origin last set by Calibrate, or 0 from construction.
        /// </summary>
        public void GetCalibrationData(out float dOriginX, out float dOriginY)
        {
            dOriginX = m_dBubbleOriginX;
            dOriginY = m_dBubbleOriginY;
        }
    }

    /// <summary>
    /// A mutable struct, so Reset and field writes affect only the copy they are made on.
    /// </summary>
    internal struct CurrentGPSPosition
    {
        public bool m_bValidPosition;
        public GPSPosition m_gpsPosition;
        public GPSPosition m_gpsPosition4Dir;
        public double m_dDirection;
        public double m_dSpeed;
        public bool m_bValidDirection;
        public bool m_bValidSpeed;
        public bool m_bManualCalcDirection;

        public void Reset()
        {
            m_bValidPosition = false;
            m_gpsPosition.Reset();
            m_gpsPosition4Dir.Reset();
            m_dSpeed = 0.0;
            m_bValidDirection = false;
            m_bValidSpeed = false;
            // A reset turns manual direction calculation back on.
            m_bManualCalcDirection = true;
        }
    }

    /// <summary>
    /// Wraps fix-quality figures and a BubblePosition. When the caller passes a bubble, that
    /// instance is shared rather than copied.
    /// </summary>
    public class CurrentGPSQuality
    {
        public CurrentGPSQuality(BubblePosition bubble)
        {
            if (bubble == null)
            {
                m_BubblePos = new BubblePosition();
            }
            else
            {
                m_BubblePos = bubble;
            }
            // Called last because Reset also resets m_BubblePos, which must already be assigned.
            Reset();
        }

        public void Reset()
        {
            m_dHDOP = 0.0f;
            m_dVDOP = 0.0f;
            m_dPDOP = 0.0f;
            m_dGDOP = 0.0f;
            m_FixQuality = GPSFixQuality.fqUnknown;
            m_dXRMS = 0.0f;
            m_dYRMS = 0.0f;
            m_dHRMS = 0.0f;
            m_dVRMS = 0.0f;
            m_iAGE = -1;
            m_dCovXX = 0.0;
            m_dCovXY = 0.0;
            m_dCovXZ = 0.0;
            m_dCovYY = 0.0;
            m_dCovYZ = 0.0;
            m_dCovZZ = 0.0;
            // If the bubble is shared, this clears its flags and counters for every holder.
            m_BubblePos.Reset();
            m_iConfidence = 0;
        }

        public float m_dHDOP;
        public float m_dVDOP;
        public float m_dPDOP;
        public float m_dGDOP;
        public GPSFixQuality m_FixQuality;
        public float m_dXRMS;
        public float m_dYRMS;
        public float m_dHRMS;
        public float m_dVRMS;
        public short m_iAGE;
        public double m_dCovXX;
        public double m_dCovXY;
        public double m_dCovXZ;
        public double m_dCovYY;
        public double m_dCovYZ;
        public double m_dCovZZ;
        public BubblePosition m_BubblePos;
        public short m_iConfidence;
    }

	/// <summary>
	/// Accumulates one measurement: epoch counts, per-constellation satellite counts, RMS, DOP,
	/// times and per-epoch coordinate lists.
	/// </summary>
	internal struct CurrentGPSMeasure
	{
		public bool m_bAddingEpoch;
		public bool m_bMeasuring;
		public short m_iEpochs;
		public GPSPosition m_pPosition;
		public short m_iGPSCount;
		public short m_iGLSCount;
		public short m_iBDUCount;
		public short m_iSBASCount;
		public short m_iGALCount;
		public float m_dXRMS;
		public float m_dYRMS;
		public float m_dHRMS;
		public float m_dVRMS;
		public GPSFixQuality m_FixQuality;
		public float m_dHDOP;
		public float m_dPDOP;
		public float m_dVDOP;
		public float m_dGDOP;
		public DateTime UTCTimeStart;
		public DateTime UTCTimeEnd;
		public List<double> vLat;
		public List<double> vLong;
		public List<double> vElev;
		public double m_dCovXX;
		public double m_dCovXY;
		public double m_dCovXZ;
		public double m_dCovYY;
		public double m_dCovYZ;
		public double m_dCovZZ;
		public float m_dAntennaTilt;

		public void Reset()
		{
			m_bMeasuring = false;
			m_bAddingEpoch = false;
			m_iEpochs = 0;
			m_pPosition.Reset();
			m_iGPSCount = 0;
			m_iGLSCount = 0;
			m_iBDUCount = 0;
			m_iSBASCount = 0;
            		m_iGALCount = 0;            
			m_dXRMS = 0.0f;
			m_dYRMS = 0.0f;
			m_dHRMS = 0.0f;
			m_dVRMS = 0.0f;
			m_FixQuality = GPSFixQuality.fqUnknown;
			m_dHDOP = 0.0f;
			m_dVDOP = 0.0f;
			m_dPDOP = 0.0f;
			m_dGDOP = 0.0f;
			// Zero ticks, that is DateTime.MinValue, marks an unset start or end.
			UTCTimeStart = new DateTime(0);
			UTCTimeEnd = new DateTime(0);
			// A default struct has null lists, so the first Reset creates them. Later resets clear
			// them in place, which also empties them for any copy of the struct sharing the lists.
			// Only vLat is checked, so the three lists are expected to be created together.
			if (vLat == null)
			{
				vLat = new List<double>();
				vLong = new List<double>();
				vElev = new List<double>();
			}
			else
			{
				vLat.Clear();
				vLong.Clear();
				vElev.Clear();
			}
			m_dCovXX = 0.0;
			m_dCovXY = 0.0;
			m_dCovXZ = 0.0;
			m_dCovYY = 0.0;
			m_dCovYZ = 0.0;
			m_dCovZZ = 0.0;
			m_dAntennaTilt = 0.0f;
		}
	}

    /// <summary>
    /// Acceptance thresholds for measurements. Reset turns the RMS check on and the DOP, satellite
    /// and bubble checks off, while still loading their limits.
    /// </summary>
    internal struct GPSControlQuality
    {
        public bool m_bDefined;
        public bool m_bCurrentQualityCheck;
        public int m_iCondEpochsMax;
        public bool m_bCheckFixedPosition;
        public bool m_bCondCheckRMS;
        public float m_dCondHRMSMax;
        public float m_dCondVRMSMax;
        public bool m_bCondCheckDOP;
        public float m_dCondDOPMax;
        public bool m_bCondCheckSat;
        public int m_iCondSatMin;
        public bool m_bCondCheckEBubble;
        public float m_dCondEBubbleMaxErr;
        public bool m_bOutBecauseOfBubble;

        public void Reset()
        {
            m_bDefined = false;
            m_bCurrentQualityCheck = false;
            m_iCondEpochsMax = 3;
            m_bCheckFixedPosition = false;
            m_bCondCheckRMS = true;
            m_dCondHRMSMax = 0.05f;
            m_dCondVRMSMax = 0.05f;
            m_bCondCheckDOP = false;
            m_dCondDOPMax = 5.0f;
            m_bCondCheckSat = false;
            m_iCondSatMin = 5;
            m_bCondCheckEBubble = false;
            m_dCondEBubbleMaxErr = 0.02f;
            m_bOutBecauseOfBubble = false;
        }
    }
}
