/*
 * Receives positions from the device's own location provider instead of a serial NMEA stream, and
 * on the D302-RTK model also reads accuracy, fix and satellite data from the location's extras
 * bundle. The constructor detects the model from the Android build. For that model with extended
 * mode on, it fills a table that maps numeric IDs to extras keys. Every Extract_ method looks its
 * key up in that table, so an empty table turns them all into no-ops. OpenPort wires up a GPSPort
 * whose location callback drives the extraction chain, and the SetRMS override pushes each updated
 * position on to the mock location.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using Java.Lang;
using MIRITIA.Communication;
using static MIRITIA.Communication.Serial;
using MIRITIA.Core;
using System.Collections.Generic;

namespace MIRITIA.Instruments.GPS
{
    public class GPS_Hardware : GPS_Nmea
    {
        #region variables and constants

        /// <summary>
        /// Numeric keys into m_dictExtraValues, each naming one value the D302-RTK puts in
        /// Location.Extras. They only index the table, so their values just need to be distinct.
        /// </summary>
        private const int ID_HDOP = 0;
        private const int ID_VDOP = 1;
        private const int ID_PDOP = 2;
        private const int ID_DIFFAGE = 3;
        private const int ID_DIFFSTATUS = 4;
        private const int ID_HRMS = 5;
        private const int ID_VRMS = 6;
        private const int ID_UTCTIME = 7;
        private const int ID_SATELLITES_ID = 8;
        private const int ID_SATELLITES_ELEV = 9;
        private const int ID_SATELLITES_AZM = 10;
        private const int ID_SATELLITES_SNR = 11;
        private const int ID_SATELLITES_USE = 12;

        /// <summary>
        /// Compared against Android.OS.Build.Model after it is upper-cased, so this constant must
        /// stay upper case for the match to succeed.
        /// </summary>
        private const string MODEL_D302RTK = "D302-RTK";

        private enum ModelBrand
        {
            None = 0,
            D302RTK = 1,
        }

        /// <summary>
        /// Set once in the constructor. None makes the received-data override fall back to NMEA
        /// parsing and leaves the extras table empty.
        /// </summary>
        private ModelBrand m_ModelBrand;
        /// <summary>
        /// Maps the ID_ constants to Location.Extras key strings. It is filled only for the
        /// D302-RTK in extended mode; otherwise it stays empty and every TryGetValue lookup fails.
        /// </summary>
        private Dictionary<int, string> m_dictExtraValues;

        #endregion

        public GPS_Hardware(Context context, InstrumentProfileGPS profile, 
            BubblePosition bubblePos, bool autoPolling, bool IsGPSExtended) : 
            base(context, profile, bubblePos, autoPolling)
        {
            m_dictExtraValues = new Dictionary<int, string>();

            // SetModelBrand must run before FillDictionaryExtraValues, because the fill checks
            // m_ModelBrand; in the reverse order the table would always stay empty.
            SetModelBrand();
            FillDictionaryExtraValues(IsGPSExtended);
        }

        #region interface implementation

        #region public methods

        /// <summary>
        /// Releases the base device first and then stops the mock location output.
        /// </summary>
        public override void DisposeDevice(bool bFinalDispose)
        {           
            base.DisposeDevice(bFinalDispose);

            StopMockLocation();
        }

        #endregion

        #region protected common methods

        /// <summary>
        /// Closes any open port, then builds a GPSPort only for the GPSHardware port type. For
        /// other types m_Port keeps its previous object and the method returns false. The port's
        /// location callback is OnExternalMockLocation, which is how positions enter this class.
        /// </summary>
        protected override bool OpenPort()
        {
            bool bOpenPort = false;

            if (m_Port != null && m_Port.IsOpen)
            {
                m_Port.Close();
            }

            PortType portType = GPSProfile.ComSettings.PortType;

            if (portType == PortType.GPSHardware)
            {
                m_Port = new GPSPort(m_context, OnExternalMockLocation);
                bOpenPort = m_Port.Open(GPSProfile.ComSettings);
            }
            #region null port        
            
            // Event handlers are attached whenever a port object exists, even when Open returned
            // false.
            if (m_Port != null)
            {
                m_Port.OnReceivedData += m_Port_OnReceivedData;
                m_Port.OnCheckEndReceive += m_Port_OnCheckEndReceive;
                m_Port.OnTimeout += m_Port_OnTimeout;
                m_Port.OnConnectionLost += m_Port_OnConnectionLost;
            }

            #endregion

            return bOpenPort;
        }
        
        public override void StopPolling()
        {           
            base.StopPolling();
        }

        /// <summary>
        /// On the D302-RTK, raw bytes from the port are dropped entirely. Neither the NMEA parser
        /// nor the base timeout-counter reset sees them, and data arrives only through
        /// OnExternalMockLocation. Other models go through the normal NMEA path.
        /// </summary>
        protected override void m_Port_OnReceivedData(byte[] data, int iLength)
        {
            if (m_ModelBrand != ModelBrand.D302RTK)
            {
                base.m_Port_OnReceivedData(data, iLength);
            }
        }
        
        #endregion

        #endregion

        #region private methods

        private void SetModelBrand()
        {
            m_ModelBrand = ModelBrand.None;

            // Upper-cased so that a model reported as d302-rtk still matches.
            string model = Android.OS.Build.Model.ToUpper();

            if (model == MODEL_D302RTK)
            {
                m_ModelBrand = ModelBrand.D302RTK;
            }
        }

        /// <summary>
        /// Adds the 13 key mappings only when the model is D302-RTK and extended mode is requested.
        /// It runs once from the constructor on an empty dictionary; a second call would throw on
        /// the duplicate keys passed to Dictionary.Add.
        /// </summary>
        private void FillDictionaryExtraValues(bool IsGPSExtended)
        {
            if (m_ModelBrand == ModelBrand.D302RTK)
            {
                if (IsGPSExtended)
                {
                    m_dictExtraValues.Add(ID_HDOP, "hdop");
                    m_dictExtraValues.Add(ID_VDOP, "vdop");
                    m_dictExtraValues.Add(ID_PDOP, "pdop");
                    m_dictExtraValues.Add(ID_DIFFAGE, "diffAge");
                    m_dictExtraValues.Add(ID_DIFFSTATUS, "diffStatus");
                    m_dictExtraValues.Add(ID_HRMS, "hrms");
                    m_dictExtraValues.Add(ID_VRMS, "vrms");
                    m_dictExtraValues.Add(ID_UTCTIME, "utcTime");
                    m_dictExtraValues.Add(ID_SATELLITES_ID, "satellitesId");
                    m_dictExtraValues.Add(ID_SATELLITES_ELEV, "satellitesElv");
                    m_dictExtraValues.Add(ID_SATELLITES_AZM, "satellitesAzm");
                    m_dictExtraValues.Add(ID_SATELLITES_SNR, "satellitesSnr");
                    m_dictExtraValues.Add(ID_SATELLITES_USE, "satellitesUse");
                }
            }
        }

        #region events

        /// <summary>
        /// Entry point for each location from GPSPort. The position is converted from degrees to
        /// radians before SetPosition. Extras are read only when the bundle exists. Each Extract_
        /// call is independent, so a missing or wrongly typed extra skips just that value.
        /// </summary>
        private void OnExternalMockLocation(Location location)
        {
            if (location != null && m_GPSData != null)
            {
                SetPosition(Maths.DegreesToRadians(location.Latitude, false), Maths.DegreesToRadians(location.Longitude, false), location.Altitude);

                if (location.Extras != null)
                {
                    Extract_HDOP(location);
                    Extract_VDOP(location);
                    Extract_PDOP(location);
                    Extract_AGECorrections(location);
                    Extract_Quality(location);
                    Extract_QualityHRMSAndVRMS(location);
                    Extract_QualityUTCTime(location);
                    Extract_Satellites(location);
                }
            }
        }

        /// <summary>
        /// Reads HDOP only if its key is registered and the bundle holds a Java Float; a value
        /// stored as another type, such as Double, is ignored. Example: a Float 1.2 under the hdop
        /// key gives SetHDOP(1.2f).
        /// </summary>
        private void Extract_HDOP(Location location)
        {
            string extKeyHDOP;
            if (m_dictExtraValues.TryGetValue(ID_HDOP, out extKeyHDOP))
            {
                Java.Lang.Object objHDOP = location.Extras.Get(extKeyHDOP);
                if (objHDOP != null)
                {
                    Float floatHDOP = objHDOP as Float;
                    if (floatHDOP != null)
                    {
                        SetHDOP((float)System.Convert.ToDouble(floatHDOP));
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as Extract_HDOP, applied to VDOP.
        /// </summary>
        private void Extract_VDOP(Location location)
        {
            string extKeyVDOP;
            if (m_dictExtraValues.TryGetValue(ID_VDOP, out extKeyVDOP))
            {
                Java.Lang.Object objVDOP = location.Extras.Get(extKeyVDOP);
                if (objVDOP != null)
                {
                    Float floatVDOP = objVDOP as Float;
                    if (floatVDOP != null)
                    {
                        SetVDOP((float)System.Convert.ToDouble(floatVDOP));
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as Extract_HDOP, applied to PDOP.
        /// </summary>
        private void Extract_PDOP(Location location)
        {
            string extKeyPDOP;
            if (m_dictExtraValues.TryGetValue(ID_PDOP, out extKeyPDOP))
            {
                Java.Lang.Object objPDOP = location.Extras.Get(extKeyPDOP);
                if (objPDOP != null)
                {
                    Float floatPDOP = objPDOP as Float;
                    if (floatPDOP != null)
                    {
                        SetPDOP((float)System.Convert.ToDouble(floatPDOP));
                    }
                }
            }
        }

        /// <summary>
        /// The differential correction age arrives as a Float and is rounded to a whole number
        /// before being narrowed to short. Example: 2.6 becomes 3 and 2.4 becomes 2, while 2.5
        /// becomes 2 because Math.Round rounds halves to even by default.
        /// </summary>
        private void Extract_AGECorrections(Location location)
        {
            string extKeyDiffAge;
            if (m_dictExtraValues.TryGetValue(ID_DIFFAGE, out extKeyDiffAge))
            {
                Java.Lang.Object objDiffAge = location.Extras.Get(extKeyDiffAge);
                if (objDiffAge != null)
                {
                    Float floatDiffAge = objDiffAge as Float;
                    if (floatDiffAge != null)
                    {
                        double dDiffAge = System.Convert.ToDouble(floatDiffAge);
                        SetAGECorrections((short)System.Math.Round(dDiffAge));
                    }
                }
            }
        }

        /// <summary>
        /// Maps the receiver's integer diff status to GPSFixQuality: 1 autonomous, 2 DGPS, 4 RTK
        /// fixed, 5 RTK float. Any other integer, such as 0 or 3, keeps fqUnknown, but SetQuality
        /// is still called, so an unknown status overwrites the previous quality. Non-Integer
        /// values are ignored.
        /// </summary>
        private void Extract_Quality(Location location)
        {
            string extKeyQuality;
            if (m_dictExtraValues.TryGetValue(ID_DIFFSTATUS, out extKeyQuality))
            {
                Java.Lang.Object objQuality = location.Extras.Get(extKeyQuality);
                if (objQuality != null)
                {
                    GPSFixQuality quality = GPSFixQuality.fqUnknown;

                    #region D302-RTK

                    if (m_ModelBrand == ModelBrand.D302RTK)
                    {
                        if (objQuality is Integer)
                        {
                            int iQualityInt = System.Convert.ToInt32(objQuality);

                            switch (iQualityInt)
                            {
                                case 1:
                                    quality = GPSFixQuality.fqAutonomous;
                                    break;
                                case 2:
                                    quality = GPSFixQuality.fqDGPS;
                                    break;
                                case 4:
                                    quality = GPSFixQuality.fqRTKFixed;
                                    break;
                                case 5:
                                    quality = GPSFixQuality.fqRTKFloat;
                                    break;
                            }

                            SetQuality(quality, 0);
                        }
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// HRMS and VRMS are read separately, and a missing or non-Float value leaves that
        /// component at 0. SetRMS runs when either extra object exists, even if neither is a Float.
        /// X and Y RMS are always passed as 0. Example: only hrms present, as 0.02, gives SetRMS(0,
        /// 0, 0.02, 0).
        /// </summary>
        private void Extract_QualityHRMSAndVRMS(Location location)
        {
            string extKeyHRMS, extKeyVRMS;

            Java.Lang.Object objHRMS = null, objVRMS = null;
            float HRMS = 0, VRMS = 0;

            if (m_dictExtraValues.TryGetValue(ID_HRMS, out extKeyHRMS))
            {
                objHRMS = location.Extras.Get(extKeyHRMS);

                if (objHRMS != null)
                {
                    Float floatHRMS = objHRMS as Float;

                    if (floatHRMS != null)
                    {
                        HRMS = (float)System.Convert.ToDouble(floatHRMS);
                    }
                }
            }

            if (m_dictExtraValues.TryGetValue(ID_VRMS, out extKeyVRMS))
            {
                objVRMS = location.Extras.Get(extKeyVRMS);

                if (objVRMS != null)
                {
                    Float floatVRMS = objVRMS as Float;
                    if (floatVRMS != null)
                    {
                        VRMS = (float)System.Convert.ToDouble(floatVRMS);
                    }
                }
            }

            if (objHRMS != null || objVRMS != null)
            {
                SetRMS(0, 0, HRMS, VRMS);
            }
        }

        /// <summary>
        /// The UTC time extra is taken as milliseconds since 1970-01-01 and converted to a whole
        /// count before being added. Example: 1000 gives 1970-01-01 00:00:01. The resulting
        /// DateTime has unspecified kind.
        /// </summary>
        private void Extract_QualityUTCTime(Location location)
        {
            string extKeyUTCTime;

            if (m_dictExtraValues.TryGetValue(ID_UTCTIME, out extKeyUTCTime))
            {
                Java.Lang.Object objUTCTime = location.Extras.Get(extKeyUTCTime);
                if (objUTCTime != null)
                {
                    Float floatUTCTime = objUTCTime as Float;
                    if (floatUTCTime != null)
                    {
                        #region D302-RTK

                        if (m_ModelBrand == ModelBrand.D302RTK)
                        {
                            long lUTCTime = System.Convert.ToInt64(floatUTCTime);
                            System.DateTime epoch = new System.DateTime(1970, 1, 1).AddMilliseconds(lUTCTime);
                            SetUTCTime(epoch);
                        }

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Requires all five satellite keys to be registered and all five extras to be present;
        /// otherwise nothing is updated. The arrays are read in parallel by index, with the ID
        /// array's length driving the loop, so the other four must be at least as long.
        /// </summary>
        private void Extract_Satellites(Location location)
        {
            string extKeySatID, extKeySatElev, extKeySatAzm, extKeySatSNR, extKeySatUse;

            if (m_ModelBrand == ModelBrand.D302RTK)
            {
                #region D302-RTK

                if (m_dictExtraValues.TryGetValue(ID_SATELLITES_ID, out extKeySatID) &&
                    m_dictExtraValues.TryGetValue(ID_SATELLITES_ELEV, out extKeySatElev) &&
                    m_dictExtraValues.TryGetValue(ID_SATELLITES_AZM, out extKeySatAzm) &&
                    m_dictExtraValues.TryGetValue(ID_SATELLITES_SNR, out extKeySatSNR) &&
                    m_dictExtraValues.TryGetValue(ID_SATELLITES_USE, out extKeySatUse)
                    )
                {
                    Java.Lang.Object objSatID = location.Extras.Get(extKeySatID);
                    Java.Lang.Object objSatElev = location.Extras.Get(extKeySatElev);
                    Java.Lang.Object objSatAzm = location.Extras.Get(extKeySatAzm);
                    Java.Lang.Object objSatSNR = location.Extras.Get(extKeySatSNR);
                    Java.Lang.Object objSatUse = location.Extras.Get(extKeySatUse);

                    if (objSatID != null && objSatElev != null && objSatAzm != null &&
                        objSatSNR != null && objSatUse != null)
                    {
                        int[] iasSatID = (int[])objSatID;
                        double[] dasSatElev = (double[])objSatElev;
                        double[] dasSatAzm = (double[])objSatAzm;
                        int[] iasSatSNR = (int[])objSatSNR;
                        bool[] basSatUse = (bool[])objSatUse;
                        
                        for (int i = 0; i < iasSatID.Length; i++)
                        {
                            // Each ID is incremented in place before use, so both the type ranges
                            // and the ID passed to SetSatellite see the incremented value.
                            // Example: raw 40 becomes 41, which falls in the GLONASS range.
                            ++iasSatID[i];
                        
                            SatelliteType type;
                            // After the increment, 0 to 32 is GPS, 33 to 59 GLONASS and 60 to 90
                            // Galileo. Anything else, such as 120, is reported as GPS.
                            if (iasSatID[i] >= 0 && iasSatID[i] <= 32)
                            {
                                type = SatelliteType.stGPS;
                            }
                            else if (iasSatID[i] >= 33 && iasSatID[i] <= 59)
                            {
                                type = SatelliteType.stGLONASS;
                            }
                            else if (iasSatID[i] >= 60 && iasSatID[i] <= 90)
                            {
                                type = SatelliteType.stGALILEO;
                            }
                            else
                            {
                                type = SatelliteType.stGPS;
                            }

                            // The used flag comes straight from the receiver. The NMEA path in the
                            // base class instead derives it from SNR above 0.
                            bool active = basSatUse[i];
                            double azm = Maths.DegreesToRadians(dasSatAzm[i], false);
                            double elev = Maths.DegreesToRadians(dasSatElev[i], false);
                            int SNR = iasSatSNR[i];

                            // Azimuth and elevation are converted from degrees to radians,
                            // as for GSV sentences.
                            SetSatellite(type, iasSatID[i], active, azm, elev, SNR);
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Every RMS update, whether from the extras here or from the NMEA parser's RMS event, also
        /// refreshes the mock location through this override. The stored position is converted back
        /// to degrees and sent with HRMS and the direction. Nothing is pushed when there is no mock
        /// location or no stored position.
        /// </summary>
        protected override void SetRMS(float dXRMS, float dYRMS, float dHRMS, float dVRMS)
        {
            base.SetRMS(dXRMS, dYRMS, dHRMS, dVRMS);

            GPSPosition posGPS;
            if (m_MockLocation != null && m_GPSData.GetPosition(out posGPS))
            {
                m_MockLocation.SetLocation(
                    Maths.RadiansToDegrees(posGPS.Latitude), 
                    Maths.RadiansToDegrees(posGPS.Longitude), 
                    posGPS.Height, m_GPSData.HRMS, Maths.RadiansToDegrees(m_GPSData.Direction));
            }
        }

        #endregion

        #endregion
    }
}
