/*
 * Turns NMEA bytes from a serial port into receiver state. Received data is parsed by a
 * TNMEAParser, whose events are forwarded to the GPSReceiver setters for position, quality, DOP,
 * satellites and more. Connection and polling are tracked by the m_bConnected, m_bConnecting and
 * m_bPollingActive flags. StartDeviceConnection opens the port and may start polling, and incoming
 * data is parsed only while polling is active. A counter driven by port timeouts and received data
 * reports disconnection after two silent timeout periods and reconnection when data returns.
 */
using System;
using Android.Content;
using MIRITIA.Communication;
using MIRITIA.Core;

namespace MIRITIA.Instruments.GPS
{
    public class GPS_Nmea : GPSReceiver
    {
        /// <summary>
        /// Created once in the constructor with all handlers attached, and reused across port
        /// reconnections.
        /// </summary>
        protected TNMEAParser m_nmeaparser;
        protected bool m_bTimeout;
        /// <summary>
        /// Timeout counter: 0 means data is flowing, 1 means one timeout was seen, 2 means
        /// disconnection was reported. Only m_Port_OnTimeout raises it, and received data resets it
        /// to 0.
        /// </summary>
        protected byte m_iTimeout;
        protected bool m_autoPolling;
        private InstrumentProfileGPS m_profile;
        /// <summary>
        /// Start coordinates of a simulator file, captured from its first position so that later
        /// positions can be shifted onto the configured coordinates.
        /// </summary>
        protected double m_dLatStart;
        protected double m_dLonStart;
        /// <summary>
        /// Cleared once the simulator start point is captured, so the capture happens at most once
        /// per object.
        /// </summary>
        protected bool m_bFirstTimeNmeaParser;

        public GPS_Nmea(Context context, InstrumentProfileGPS profile, BubblePosition bubblePos, bool autoPolling) :
            base(context, profile, bubblePos)
        {
            m_autoPolling = autoPolling;

            m_bTimeout = false;
            m_iTimeout = 0;

            m_profile = profile;
            m_dLatStart = 0;
            m_dLonStart = 0;
            m_bFirstTimeNmeaParser = true;

            m_nmeaparser = new TNMEAParser();
            m_nmeaparser.OnDOP += m_nmeaparser_OnDOP;
            m_nmeaparser.OnGenericSentence += m_nmeaparser_OnGenericSentence;
            m_nmeaparser.OnInvalidPosition += m_nmeaparser_OnInvalidPosition;
            m_nmeaparser.OnQuality += m_nmeaparser_OnQuality;
            m_nmeaparser.OnPosition += m_nmeaparser_OnPosition;
            m_nmeaparser.OnPositionGround += m_nmeaparser_OnPositionGround;
            m_nmeaparser.OnUsedSatellites += m_nmeaparser_OnUsedSatellites;
            m_nmeaparser.OnBaseName += m_nmeaparser_OnBaseName;
            m_nmeaparser.OnPosition2D += m_nmeaparser_OnPosition2D;
            m_nmeaparser.OnRMS += m_nmeaparser_OnRMS;
            m_nmeaparser.OnSatellites += m_nmeaparser_OnSatellites;
            m_nmeaparser.OnReferencePosition += m_nmeaparser_OnReferencePosition;
            m_nmeaparser.OnCovarianceFactors += m_nmeaparser_OnCovarianceFactors;
            m_nmeaparser.OnBatteryLevel += m_nmeaparser_OnBatteryLevel;
            m_nmeaparser.OnGSMLevel += m_nmeaparser_OnGSMLevel;
            m_nmeaparser.OnMessage += m_nmeaparser_OnMessage;
            m_nmeaparser.OnRTCM31 += m_nmeaparser_OnRTCM31;
            m_nmeaparser.OnSensorPosition += m_nmeaparser_OnSensorPose;
            m_nmeaparser.OnDirectionSpeed += m_nmeaparser_OnDirectionSpeed;
        }

        /// <summary>
        /// Clears the timeout state before the base releases the device, so a later connection
        /// starts with the counter at 0.
        /// </summary>
        public override void DisposeDevice(bool bFinalDispose)
        {
            m_bTimeout = false;
            m_iTimeout = 0;

            base.DisposeDevice(bFinalDispose);
        }

        /// <summary>
        /// m_bConnecting stays true for the whole attempt. It is cleared only after
        /// DeviceConnectionCompleted, on both the success and the failure path.
        /// </summary>
        protected override void StartDeviceConnection()
        {
            m_bConnected = false;
            m_bConnecting = true;
            m_bPollingActive = false;
            m_bTimeout = false;

            m_bOpenPort = OpenPort();

            if (m_Port != null)
            {
                // Alrinor ports parse every GGA sentence; other ports use the basic parser. This is
                // decided per connection because OpenPort may swap the port.
                m_nmeaparser.AllGGA = (m_Port.Port == PortType.Alrinor);
            }

            if (m_bOpenPort)
            {
                m_bConnected = true;
                GPSConnected("NMEA");

                if (m_autoPolling)
                {
                    // Polling starts only after m_bConnected is set, because StartPolling ignores
                    // the request while disconnected.
                    StartPolling(m_pollRequest);
                }
            }
            else
            {
                // On failure, stored data is reset so that no stale position survives a failed
                // connection.
                GPSNotFound();
                ResetAllData();
            }

            DeviceConnectionCompleted();
            m_bConnecting = false;
        }

        /// <summary>
        /// StopPolling runs before the flags are cleared, because it needs m_bPollingActive still
        /// true to stop the timeout and the listeners.
        /// </summary>
        public override void DisconnectDevice(bool bStopLog)
        {
            base.DisconnectDevice(bStopLog);

            StopPolling();

            m_bPollingActive = false;
            m_bConnecting = false;
            m_bConnected = false;
            m_bTimeout = false;
            m_iTimeout = 0;
        }

        /// <summary>
        /// The base is always called, but the port is activated only when connected and not already
        /// polling, so a repeated call does not restart the listeners or the timeout.
        /// </summary>
        public override void StartPolling(GPSPollingRequest polReq)
        {
            base.StartPolling(polReq);

            if (m_Port != null)
            {
                if (m_bConnected && (m_bPollingActive == false))
                {
                    m_bTimeout = false;
                    m_bPollingActive = true;

                    if (m_Port is GPSPort)
                    {
                        ((GPSPort) m_Port).ActivateGPSListeners();
                    }

                    m_Port.StartTimeout();
                }
            }
        }

        /// <summary>
        /// Cleanup runs only when polling was active; the base StopPolling is called in every case.
        /// </summary>
        public override void StopPolling()
        {
            if (m_bPollingActive)
            {
                m_bPollingActive = false;

                if (m_Port != null)
                {
                    m_Port.StopTimeout();
                }

                if ((m_Port != null) && (m_Port is GPSPort))
                {
                    ((GPSPort) m_Port).DeactivateGPSListeners();
                }

                if (m_bConnected)
                {
                    m_bTimeout = false;
                }
            }

            base.StopPolling();
        }

        /// <summary>
        /// Any received data, even while not polling, resets the timeout counter. If a
        /// disconnection had been reported (counter 2), reconnection is reported first.
        /// </summary>
        protected override void m_Port_OnReceivedData(byte[] data, int iLength)
        {
            if (m_iTimeout == 2)
            {
                m_iTimeout = 0;
                GPSConnected("NMEA GPS Receiver");
            }

            if (m_bPollingActive)
            {
                string sData = MIRITIA.Core.Common.ByteArrayToString(data);

                // The converted string is trimmed to iLength, because the buffer may be longer
                // than the bytes actually received.
                if (sData.Length > iLength)
                {
                    sData = sData.Substring(0, iLength);
                }

                if (m_Port.Port == PortType.Alrinor)
                {
                    m_nmeaparser.ParseAlrinor(sData);
                }
                else
                {
                    m_nmeaparser.ParseBasic(sData);
                }

                // The base handler runs only for data that was parsed.
                base.m_Port_OnReceivedData(data, iLength);
            }

            m_iTimeout = 0;
        }

        /// <summary>
        /// Counts consecutive timeouts without data. The first moves the counter to 1; the second
        /// moves it to 2 and reports disconnection once; later timeouts leave it at 2. Example:
        /// timeout, timeout, data gives 1, then 2 with GPSDisconnected, then GPSConnected and 0.
        /// </summary>
        protected override void m_Port_OnTimeout()
        {
            if (m_iTimeout == 0)
            {
                m_iTimeout = 1;
            }
            else if (m_iTimeout == 1)
            {
                m_iTimeout = 2;
                GPSDisconnected();
            }

            m_bTimeout = true;
        }

        /// <summary>
        /// Hook for derived classes that receives every sentence passed to OnGenericSentence. It
        /// does nothing here.
        /// </summary>
        public virtual void ExternalParser(string sData)
        {
        }

        /// <summary>
        /// A GSV sentence carries up to four satellites, and a slot with an SV number of 0 or less
        /// is skipped. A satellite counts as used when its SNR is above 0. Azimuth and elevation
        /// are converted from degrees to radians; for example, 90 becomes π/2.
        /// </summary>
        private void m_nmeaparser_OnSatellites(SatelliteType type,
            int iSV1, double dAz1, double dElev1, int iSNR1,
            int iSV2, double dAz2, double dElev2, int iSNR2,
            int iSV3, double dAz3, double dElev3, int iSNR3,
            int iSV4, double dAz4, double dElev4, int iSNR4,
            bool bFirstGSVSentence, bool bLastGSVSentence)
        {
            if (iSV1 > 0)
            {
                SetSatellite(type, iSV1, (iSNR1 > 0), dAz1 * Math.PI / 180.0, dElev1 * Math.PI / 180.0, iSNR1);
            }

            if (iSV2 > 0)
            {
                SetSatellite(type, iSV2, (iSNR2 > 0), dAz2 * Math.PI / 180.0, dElev2 * Math.PI / 180.0, iSNR2);
            }

            if (iSV3 > 0)
            {
                SetSatellite(type, iSV3, (iSNR3 > 0), dAz3 * Math.PI / 180.0, dElev3 * Math.PI / 180.0, iSNR3);
            }

            if (iSV4 > 0)
            {
                SetSatellite(type, iSV4, (iSNR4 > 0), dAz4 * Math.PI / 180.0, dElev4 * Math.PI / 180.0, iSNR4);
            }

            // Clearing of unreported satellites of this type waits for the last sentence of the
            // GSV group.
            if (bLastGSVSentence)
            {
                ClearUnusedSatellites(type);
            }
        }

        private void m_nmeaparser_OnRMS(float dXRMS, float dYRMS, float dHRMS, float dVRMS)
        {
            SetRMS(dXRMS, dYRMS, dHRMS, dVRMS);
        }

        /// <summary>
        /// When a simulator file is configured, positions are shifted so the recorded track starts
        /// at the configured coordinates. Example: a first fix at lat 10.0 with configured 45.0
        /// gives 45.0, and a later 10.001 gives 45.001. The start is captured only if SettedCoords
        /// is true; until then the start values stay 0 and the configured values are simply added
        /// to the raw ones.
        /// </summary>
        private void m_nmeaparser_OnPosition(double dLat, double dLon, double dH)
        {
            if (m_profile.ComSettings.FileSimulator.Length > 0)
            {
                if (m_bFirstTimeNmeaParser && m_profile.GPSSettings.SettedCoords)
                {
                    m_dLatStart = dLat;
                    m_dLonStart = dLon;
                    m_bFirstTimeNmeaParser = false;
                }
                dLat = dLat - m_dLatStart + m_profile.GPSSettings.Latitude;
                dLon = dLon - m_dLonStart + m_profile.GPSSettings.Longitude;
            }

            m_SetPosition(dLat, dLon, dH);
        }

        /// <summary>
        /// Ground positions get the antenna height added before they are stored.
        /// </summary>
        private void m_nmeaparser_OnPositionGround(double dLat, double dLon, double dH)
        {
            m_SetPosition(dLat, dLon, dH + m_GPSData.AntennaHeight);
        }

        private void m_nmeaparser_OnUsedSatellites(short iUsedSatellites)
        {
            SetUsedSatellites(iUsedSatellites);
        }

        private void m_nmeaparser_OnBaseName(string sBase)
        {
            SetBaseName(sBase);
        }

        /// <summary>
        /// 2D positions are ignored.
        /// </summary>
        private void m_nmeaparser_OnPosition2D(double dLat, double dLon)
        {
        }

        private void m_nmeaparser_OnInvalidPosition()
        {
            InvalidatePosition();
        }

        /// <summary>
        /// A quality event sets the UTC time, the fix quality and the correction age together.
        /// </summary>
        private void m_nmeaparser_OnQuality(GPSFixQuality quality, short iAGE, DateTime dt)
        {
            SetUTCTime(dt);
            SetQuality(quality, 0);
            SetAGECorrections(iAGE);
        }

        private void m_nmeaparser_OnGenericSentence(string sentence)
        {
            ExternalParser(sentence);
        }

        /// <summary>
        /// GDOP is set only when the sentence carried one, so a missing GDOP leaves the previous
        /// value in place.
        /// </summary>
        private void m_nmeaparser_OnDOP(float dPDOP, float dHDOP,
            float dVDOP, bool bGDOP, float dGDOP)
        {
            SetPDOP(dPDOP);
            SetHDOP(dHDOP);
            SetVDOP(dVDOP);

            if (bGDOP)
            {
                SetGDOP(dGDOP);
            }
        }

        /// <summary>
        /// The base station name is not used; only the coordinates are stored.
        /// </summary>
        private void m_nmeaparser_OnReferencePosition(double dLat, double dLon,
            double dH, string sBase)
        {
            SetBasePosition(new GPSPosition(dLat, dLon, dH));
        }

        private void m_nmeaparser_OnCovarianceFactors(double dCovXX, double dCovXY,
            double dCovXZ, double dCovYY,
            double dCovYZ, double dCovZZ)
        {
            SetCovarianceFactors(dCovXX, dCovXY, dCovXZ, dCovYY, dCovYZ, dCovZZ);
        }

        public virtual void m_nmeaparser_OnBatteryLevel(int iLevelA, int iLevelB)
        {
            SetBatteryLevel(iLevelA, iLevelB);
        }

        public virtual void m_nmeaparser_OnMessage(string message)
        {
        }

        public virtual void m_nmeaparser_OnGSMLevel(int iLevel)
        {
            SetGSMLevel(iLevel);
        }

        public virtual void m_nmeaparser_OnRTCM31(int iMsgGroup, int iMsgType,
            int iBytes, byte[] vData)
        {
        }

        /// <summary>
        /// Pitch and roll are narrowed to float for the bubble position.
        /// </summary>
        private void m_nmeaparser_OnSensorPose(double dPitch, double dRoll,
            double dTilt, double dOrientation, bool bInterference)
        {
            m_GPSData.BubblePosition.SetGPSBubblePitchRoll((float) dPitch,
                (float) dRoll, dOrientation, bInterference);
        }

        private void m_nmeaparser_OnDirectionSpeed(bool bDirection, double dAngle,
            bool bSpeed, double dSpeed)
        {
            SetDirectionSpeed(bDirection, dAngle, bSpeed, dSpeed);
        }

        public override bool SupportStaticSurvey
        {
            get
            {
                // A Alrinor port reports static survey support whatever the base class says.
                if (m_Port != null && m_Port.Port == PortType.Alrinor)
                {
                    return true;
                }

                return base.SupportStaticSurvey;
            }
        }

        /// <summary>
        /// True while either point logging or file logging is running.
        /// </summary>
        public override bool IsLoggingData()
        {
            return m_bPointLogging || m_bFileLogging;
        }

        /// <summary>
        /// Reads the stored position directly; no new measurement is requested from the port.
        /// </summary>
        public override bool GetSinglePosition(out GPSPosition posGPS,
            out bool bENZ, out XYZPoint posENZ)
        {
            return GPSData.GetPosition(out posGPS, out bENZ, out posENZ);
        }
    }
}
