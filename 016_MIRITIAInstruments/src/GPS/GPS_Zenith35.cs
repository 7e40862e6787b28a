/*
 * Drives a GNSS receiver over a text command protocol: each "GET,..." or "SET,..." command goes
 * out through m_Port, and the reply is parsed by finding its "@GNSS,..." echo, cleaning it and
 * splitting it on commas. StartDeviceConnection runs serial, model and firmware queries in that
 * order. Those queries set flags (m_bZ35Pro, m_bStonexS10, m_bVCVsupported, m_bTiltOnBoard,
 * m_bSupportGalileo) that configuration, logging and covariance polling read later.
 * DoConfigureReceiver turns the profile into a chain of SET commands that mostly stops sending
 * after the first failure. Synchronous queries set m_sEndAnswer around each call and wrap long
 * commands in SetTimeoutTemporary/ResetTimeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using static MIRITIA.Communication.Serial;
using MIRITIA.Core;

namespace MIRITIA.Instruments.GPS
{
 /// <summary>
 /// Receiver driver that reuses the GPS_Zenith1020 plumbing and overrides connection,
 /// configuration, mountpoint listing, logging and GDOP handling for this command set.
 /// </summary>
 public class GPS_Zenith35 : GPS_Zenith1020
  {
        public const string ASSISTANT_WEBSERVER_URL = "http://192.168.10.1";
        public const string ASSISTANT_WEBSERVER_USERID = "admin";
        public const string ASSISTANT_WEBSERVER_PSW = "password";
        /// <summary>
        /// Set by CheckModel when the model answer starts with "ZENITH35 PRO". CheckLastFirmware
        /// uses it to decide whether covariance support depends on the firmware version.
        /// </summary>
        protected bool m_bZ35Pro;
        /// <summary>
        /// Set only by CheckModel, and only when the model matches the first prefix test and
        /// m_bStonexModuleActive is true. It changes the connect message, skips RTKQUALITYLEVEL,
        /// forces default firmware handling in StartLogNMEA and suppresses GEGND logging.
        /// </summary>
        protected bool m_bStonexS10;
        /// <summary>
        /// Gate for PollingCovarianceFactors. It stays false unless CheckLastFirmware gets a
        /// parseable firmware answer.
        /// </summary>
        internal bool m_bVCVsupported;
        /// <summary>
        /// Constructor switch: without it, a model answer matching the first prefix test makes
        /// CheckModel fail, so the connection is rejected.
        /// </summary>
        internal bool m_bStonexModuleActive;
        /// <summary>
        /// Call counter for KeepAlive. Battery levels are read only when it is zero, and it wraps
        /// based on UpdateFrequency.
        /// </summary>
        int m_iKeepAliveRequests;
    #region "Constructor"
    /// <summary>
    /// Starts with tilt and Pro/S10/covariance support off; the connection queries switch them on
    /// later. Turns on GDOP use in the shared GPS data object when it exists.
    /// </summary>
    public GPS_Zenith35(Context context, InstrumentProfileGPS profile, BubblePosition bubblePos, bool autoPolling, bool bStonexModuleActive=false)
            : base(context, profile, bubblePos, autoPolling)
        {
            m_bTiltOnBoard = false;
            m_OffsetAntenna = 0.1251f; //12.51cm
            m_bZ35Pro = false;
            m_bVCVsupported = false;
            m_bStonexModuleActive = bStonexModuleActive;
            m_bStonexS10 = false;
            if (m_GPSData != null)
                m_GPSData.UseGDOP = true;
        }
    #endregion

    #region "Overrides"
    /// <summary>
    /// Connection sequence: open the port, ask for the serial (this also proves the receiver
    /// answers), then check the model and the firmware. On any failure it reports GPSNotFound,
    /// resets data and disconnects. DeviceConnectionCompleted is called on both success and
    /// failure, before m_bConnecting is cleared.
    /// </summary>
    protected override void StartDeviceConnection()
        {

            // Reset every status flag first, so a retried connection does not start with values
            // left over from an earlier session or a dropped link.
            m_bConnected = false;
            m_bConnecting = true;
            m_bTimeout = false;
            m_bPollingActive = false;
            bLoggingNMEA = false;

            m_bOpenPort = OpenPort();
            if (m_bOpenPort)
            {
                if (m_Port != null)
                    m_Port.AutoReconnect = true;
                // The result of this request only acts as a reachability check; GetSerial then
                // reads the serial that came back from it.
                if (SendSimpleRequest("GET,DEVICE.INFO.SERIAL", false))
                {
                    m_sReceiverSerial = GetSerial();
                    // CheckModel must run before CheckLastFirmware, because the firmware step
                    // reads m_bZ35Pro and m_bStonexS10 to compute m_bVCVsupported.
                    if (CheckModel())
                    {
                        CheckLastFirmware();
                        // CheckLastFirmware sets GPSFirmwareVer.Second whenever the port exists,
                        // so on this path the extended receive handler and its 512-byte carry-over
                        // buffer are always installed.
                        if (m_FirmwareVer == GPSFirmwareVer.Second) //third party firmware 
                        {
                            m_procOnReceiveData = new EventHandler_OnReceivedData(ProcessReceivedDataExtended);
                            m_prevData = new byte[512];
                        }
                        m_bConnected = true;
                        if (m_bStonexS10)
                            GPSConnected("Stonex S10");
                        else
                            GPSConnected("ZalnoLix Zenith35");
                    }
                }
            }

            // Failure cleanup runs for every failed step: port open, serial, or model check.
            if (!m_bConnected)
            {
                GPSNotFound();
                ResetAllData();
                DisconnectDevice(true);
            }


            DeviceConnectionCompleted();
            m_bConnecting = false;
        }
        private bool CheckModel()
        {
            bool bRetVal = false;
            m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.MODEL";
            if( m_Port!=null && m_Port.SendCommand("GET,DEVICE.INFO.MODEL" + Common.CR, out string sData))
            {
                // Replies may carry earlier output in front, so parsing starts at the echoed
                // command rather than at the start of the buffer.
                int iPos = sData.IndexOf(m_sEndAnswer);
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos, sData.Length - iPos);
                    sData = CleanString(sData);
                    string[] vstr = sData.Split(',');
                    // A model matching this prefix never falls through to the else-branch. When
                    // m_bStonexModuleActive is false, the method returns false and the connection
                    // is refused.
                    if (vstr.Length >= 5 && vstr[3] == "OK" && vstr[4].ToUpper().Trim().StartsWith("STONEX"))
                    {
                        if (m_bStonexModuleActive)
                        {
                            m_bStonexS10 = true;
                            bRetVal = true;
                        }
                    }
                    else if (vstr.Length >= 5 && vstr[3] == "OK")
                    {
                        // Both tests run, so a Pro model also matches "ZENITH35" and gets Galileo
                        // support. A plain "ZENITH35" model only gets Galileo.
                        if (vstr[4].ToUpper().StartsWith("ZENITH35 PRO"))
                            m_bZ35Pro = true;
                        if (vstr[4].ToUpper().StartsWith("ZENITH35"))
                            m_bSupportGalileo = true;
                        bRetVal = true;
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Fixes the firmware generation to Second and enables BeiDou without asking the receiver.
        /// It then queries the firmware version (to set covariance support) and the sensor model
        /// (to detect the tilt sensor). Each query gets a temporary 20-second timeout, and the
        /// normal timeout and an empty m_sEndAnswer are restored at the end.
        /// </summary>
        public override void CheckLastFirmware()
        {
            if (m_Port == null)
                return;
            m_FirmwareVer = GPSFirmwareVer.Second;              
            m_bSupportBeidou = true;                            //all supports beidou  for third party firmware

            SetTimeoutTemporary(20);
            m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.FIRMWARE_VER";
            bool bOK = m_Port.SendCommand("GET,DEVICE.INFO.FIRMWARE_VER" + Common.CR, out string sData);
            if (bOK)
            {
                int iPos = sData.IndexOf("@GNSS,GET,DEVICE.INFO.FIRMWARE_VER,OK,");
                if (iPos >= 0)
                {
                    // 38 is the length of the "@GNSS,GET,DEVICE.INFO.FIRMWARE_VER,OK," prefix, so
                    // what remains is the bare version text such as "2.13.0".
                    sData = sData.Substring(iPos + 38);  
                    sData = CleanString(sData);
                    
                    // Truth table: a model that is neither Pro nor S10 is always supported, a Pro
                    // model only if CheckFirmwareForCovariance passes, and an S10 never. If the
                    // reply cannot be parsed, the previous value (false from the constructor)
                    // remains.
                    m_bVCVsupported = (!m_bZ35Pro && !m_bStonexS10 ) || (!m_bStonexS10 && CheckFirmwareForCovariance(sData));
                }
            }
            SetTimeoutTemporary(20);
            m_sEndAnswer = "@GNSS,GET,SENSOR.INFO.MODEL";
            bOK = m_Port.SendCommand("GET,SENSOR.INFO.MODEL" + Common.CR, out sData);
            if (bOK)
            {
                int iPos = sData.IndexOf(m_sEndAnswer);
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos, sData.Length - iPos);
                    sData = CleanString(sData);
                    string[] vstr = sData.Split(',');
                    // An exact "SENSORV1" model field marks the tilt sensor as present. This
                    // enables the GEPOSE/GEGND logs in StartLogGEPOSE, and the sensor frequency is
                    // set to 0 right away.
                    if (vstr.Length >= 5 && vstr[3] == "OK" && vstr[4]== "SENSORV1")
                    {
                        m_bTiltOnBoard = true;
                        string sCmd = "SET,SENSOR.FREQUENCY,0";
                        SendSimpleRequest(sCmd, true);
                    }
                }
            }
            ResetTimeout();
            m_sEndAnswer = "";
        }

        /// <summary>
        /// Version test on a dotted string: major above 2 passes, major 2 needs minor 13 or more.
        /// "3.0" → true, "2.13.1" → true, "2.9" → false. A string without a dot, such as "3", gives
        /// one element and returns false.
        /// </summary>
        private bool CheckFirmwareForCovariance(string sAnswer)
        {
            bool bRetVal = false;
            List<string> list = sAnswer.Split('.').ToList();

            if (list.Count > 1)
            {
                if (Common.StringToInt(list[0]) > 2)
                    bRetVal = true;
                else if (Common.StringToInt(list[0]) == 2)
                    bRetVal = Common.StringToInt(list[1]) >= 13;
            }

            return bRetVal;
        }

        /// <summary>
        /// Covariance polling is passed to the base class only when CheckLastFirmware has marked
        /// the firmware as supporting it; otherwise the call does nothing.
        /// </summary>
        public override void PollingCovarianceFactors(bool bStartPolling)
        {
            if(m_bVCVsupported)
                base.PollingCovarianceFactors(bStartPolling);
        }

        public override bool ConfigureReceiver()
        {
            return DoConfigureReceiver();
        }

        /// <summary>
        /// Asks the receiver to level-calibrate its tilt sensor. The result is only whether the
        /// receiver acknowledged the command.
        /// </summary>
        public override bool CalibrateTiltSensor()
        {
            string sCmd = "SET,SENSOR.CALIBRATE.LEVEL";
            if (SendSimpleRequest(sCmd, true))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Pushes the whole profile to the receiver in order: general reset, satellite systems,
        /// antenna and RTK quality, then rover/base mode, then the correction link (internal GPRS,
        /// external GPRS, internal radio or external radio). Each guarded step runs only while bOK
        /// is true, and progress goes from 10 to 100. GPSConfigurationCompleted is always told the
        /// final bOK, and m_bConfiguring is cleared before returning.
        /// </summary>
        private bool DoConfigureReceiver()
        {
            m_bConfiguring = true;
            m_sLastErrorMessage = "";

            SetProgress(10);

            // Stops NMEA logging and clears pending polls, so streamed output does not mix into
            // the synchronous command answers during configuration.
            if (m_bConnected)
            {
                StopLogNMEA();
                m_pollRequest = GPSPollingRequest.prNone;
            }


            string sCmd;
            bool bOK = true;

            // bOK starts true, so this first guard always passes. It keeps the same pattern as
            // every following step.
            if (bOK)
            {
                sCmd = "SET,DEVICE.CUR_LANGUAGE,ENGLISH";
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                // STOPBASE and NETWORK.RESET get longer temporary timeouts (10 and 30 seconds),
                // and ResetTimeout restores the normal one whether the command succeeded or not.
                SetTimeoutTemporary(10);
                sCmd = "SET,DEVICE.STOPBASE";
                bOK = SendSimpleRequest(sCmd, true);
                ResetTimeout();
            }
 
            // Automatic base start, network auto-connect and the data link are switched off here.
            // Later steps then decide explicitly which link, if any, to enable.
            if (bOK)
            {
                sCmd = "SET,GPS.BASE.AUTO_BASE,NO";
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                sCmd = "SET,NETWORK.AUTO_CONNECT,NO";
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                sCmd = "SET,DEVICE.CUR_DATALINK,NO_DATALINK";
                bOK = SendSimpleRequest(sCmd, true);
            }
            SetProgress(20);
            if (bOK )
            {
                sCmd = "SET,DEVICE.RECORD.PDOP_THRESHOLD,99.0";
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                sCmd = "SET,DEVICE.RECORD.AUTO_REC,NO";
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                sCmd = "SET,NETWORK.UPLOADGGA, 0";
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                SetTimeoutTemporary(30);
                sCmd = "SET,NETWORK.RESET";
                bOK = SendSimpleRequest(sCmd, true);
                ResetTimeout();
            }

            SetProgress(30);
            if (bOK)
            {
                // The same profile cut-off angle is used both as the tracking elevation mask and
                // as the recording cut angle.
                sCmd = "SET,GPS.ELE_MASK," + GPSProfile.GPSSettings.CutOffAngle.ToString();
                bOK = SendSimpleRequest(sCmd, true);
            }
            if (bOK)
            {
                sCmd = "SET,DEVICE.RECORD.CUTANGLE," + GPSProfile.GPSSettings.CutOffAngle.ToString();
                bOK = SendSimpleRequest(sCmd, true);
            }

            if (bOK)
            {
                if (GPSProfile.GPSSettings.UseGlonass)
                    sCmd = "SET,GPS.GLONASS,ENABLE";
                else
                    sCmd = "SET,GPS.GLONASS,DISABLE";
                bOK = SendSimpleRequest(sCmd, true);
            }
            // BeiDou and SBAS are configured only for GPSFirmwareVer.Second, which
            // CheckLastFirmware always sets when the port exists.
            if (bOK && m_FirmwareVer == GPSFirmwareVer.Second)
            {
                if (GPSProfile.GPSSettings.UseBeiDou)
                    sCmd = "SET,GPS.BEIDOU,ENABLE";
                else
                    sCmd = "SET,GPS.BEIDOU,DISABLE";
                bOK = SendSimpleRequest(sCmd, true);
            }

            // SetGALILEO's result does not affect bOK, so a Galileo failure does not stop the
            // chain.
            if (bOK && m_bSupportGalileo)
                SetGALILEO(GPSProfile.GPSSettings.UseGalileo);
 


            if (bOK && m_FirmwareVer == GPSFirmwareVer.Second)
            {
                if (GPSProfile.GPSSettings.UseSBAS)
                    sCmd = "SET,GPS.SBAS,ENABLE";
                else
                    sCmd = "SET,GPS.SBAS,DISABLE";
                bOK = SendSimpleRequest(sCmd, true);
            }

            if (bOK)
            {
                // The profile height is multiplied by 1000 and sent with no decimals. For example,
                // 1.8 becomes "1800" and 1.2345 becomes "1235".
                sCmd = "SET,DEVICE.ANT_HEIGHT," + (GPSProfile.AntennaSettings.Height * 1000.0).ToString("F0");
                bOK = SendSimpleRequest(sCmd, true);
            }

            if (bOK )
            {
                sCmd = "SET,DEVICE.RTK.RECORD_RAW,NO";
                bOK = SendSimpleRequest(sCmd, true);
            }

            // The RTK quality level is skipped on the S10; there bOK just carries over unchanged.
            if (bOK && !m_bStonexS10)
            {
                if (GPSProfile.RTKSettings.UseRTKExtraSafe)
                    sCmd = "SET,GPS.RTKQUALITYLEVEL,EXTRA_SAFE";
                else
                    sCmd = "SET,GPS.RTKQUALITYLEVEL,NORMAL";
                bOK = SendSimpleRequest(sCmd, true);
            }

            SetProgress(40);
            // Rover mode also resets RTK. Base mode sets a PDOP threshold of 99.0 and, when the
            // profile has a base ID, sends it as the site ID. A non-empty ID is needed because an
            // empty suffix would send a bare command.
            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
            {
                if (bOK)
                {
                    sCmd = "SET,DEVICE.SYS_MODE,ROVER";
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if (bOK)
                {
                    sCmd = "SET,GPS.RTKRESET";
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if ( GPSProfile.RTKSettings.RTKDevice != RTKDevice.rtkNone)
                {
                    if (bOK)
                    {
                        string sValue;
                        // Profile message type to receiver token: RTCM3MSM → "RTCM32MSM", RTCM2 →
                        // "RTCM2", CMRPLUS → "CMRPLUS", and any other value falls back to "RTCM3".
                        // The base branch below uses the same mapping.
                        if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
                            sValue = "RTCM32MSM";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
                            sValue = "RTCM2";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                            sValue = "CMRPLUS";
                        else
                            sValue = "RTCM3";

                        sCmd = "SET,GPS.BASE.DIFF_TYPE," + sValue;
                        bOK = SendSimpleRequest(sCmd, true);
                    }
                }
            }
            else if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
            {
                if (bOK)
                {
                    sCmd = "SET,GPS.BASE.PDOP_THRESHOLD,99.0";
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if (bOK)
                {
                    sCmd = "SET,DEVICE.SYS_MODE,BASE";
                    bOK = SendSimpleRequest(sCmd, true);
                }

                if (GPSProfile.RTKSettings.RTKDevice != RTKDevice.rtkNone)
                {
                    if (bOK)
                    {
                        string sValue;
                        if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
                            sValue = "RTCM32MSM";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
                            sValue = "RTCM2";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                            sValue = "CMRPLUS";
                        else
                            sValue = "RTCM3";

                        sCmd = "SET,GPS.BASE.DIFF_TYPE," + sValue;
                        bOK = SendSimpleRequest(sCmd, true);
                    }
                }
                if (bOK && GPSProfile.RTKSettings.BaseID.Length > 0)
                {
                    sCmd = "SET,GPS.BASE.SITE_ID," + GPSProfile.RTKSettings.BaseID;
                    bOK = SendSimpleRequest(sCmd, true);
                }
            }


            SetProgress(50);
            // Internal GPRS path: APN credentials, network mode, network reset, then bringing up
            // the data link. Host/port or base number are set per mode, auto-connect is decided,
            // and ConnectMountpoint finishes. ConnectMountpoint's result replaces bOK, so it alone
            // decides this path's outcome.
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                if (bOK)
                {
                    sCmd = "SET,NETWORK.APN," + GPSProfile.RTKSettings.Provider.APN;
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if (bOK)
                {
                    sCmd = "SET,NETWORK.APNUSER," + GPSProfile.RTKSettings.Provider.UserID;
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if (bOK)
                {
                    sCmd = "SET,NETWORK.APNPASS," + GPSProfile.RTKSettings.Provider.Password;
                    bOK = SendSimpleRequest(sCmd, true);
                }
                SetProgress(60);
                if (bOK)
                {
                    if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                    {
                        bOK = SetCSDMode();
                    }
                    else
                    {
                        // PPP and DYNAMICDNS both put the modem into PPP mode; only NTRIP selects
                        // NTRIP mode. CSD is handled separately by SetCSDMode.
                        if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                            sCmd = "SET,NETWORK.MODE,PPP";
                        else if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.DYNAMICDNS)
                            sCmd = "SET,NETWORK.MODE,PPP";
                        else    //NetworkMode.Nrtip
                            sCmd = "SET,NETWORK.MODE,NTRIP";
                        bOK = SendSimpleRequest(sCmd, true);
                    }
                }
                if (bOK)
                {
                    SetTimeoutTemporary(30);
                    sCmd = "SET,NETWORK.RESET";
                    bOK = SendSimpleRequest(sCmd, true);
                    ResetTimeout();
                }
                // This branch is entered based on the network mode alone, without checking bOK.
                // Enabling the NETWORK data link blocks the calling thread for 60 seconds, and any
                // link that came up is then dropped, so the dynamic-DNS and port settings are
                // written while disconnected.
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.DYNAMICDNS)
                {
                    sCmd = "SET,DEVICE.CUR_DATALINK,NETWORK";
                    bOK = SendSimpleRequest(sCmd, true);
                    System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(60).TotalMilliseconds);
                    if (IsConnectedGPRS())
                        bOK = SendSimpleRequest("SET,NETWORK.DISCONNECT", true);
                    // A dynamic-DNS base registers provider, host, user, password and port with
                    // the DNS service. A dynamic-DNS rover only needs the host address and port to
                    // reach the base.
                    if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
                    {
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.DYNAMIC_DNS.ENABLE,YES";
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.DYNAMIC_DNS.SERVICE_PROVIDER," + GPSProfile.RTKSettings.NTRIPServer.ServiceProvider;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.DYNAMIC_DNS.HOST," + GPSProfile.RTKSettings.NTRIPServer.IP;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.DYNAMIC_DNS.USER," + GPSProfile.RTKSettings.NTRIPServer.UserID;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.DYNAMIC_DNS.PASS," + GPSProfile.RTKSettings.NTRIPServer.Password;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.PORT," + GPSProfile.RTKSettings.NTRIPServer.Port;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                    }
                    else if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
                    {
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.ADDR," + GPSProfile.RTKSettings.NTRIPServer.IP;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.PORT," + GPSProfile.RTKSettings.NTRIPServer.Port;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                    }
                }
                else
                {
                    if (bOK)
                    {
                        // The 60-second link bring-up is done for every rover and for NTRIP/PPP
                        // bases. A CSD base skips it.
                        if (GPSProfile.IntrumentType == InstrumentType.itGPSRover ||
                            (GPSProfile.IntrumentType == InstrumentType.itGPSBase &&
                             (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP ||
                              GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)))
                        {
                            sCmd = "SET,DEVICE.CUR_DATALINK,NETWORK";
                            bOK = SendSimpleRequest(sCmd, true);
                            System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(60).TotalMilliseconds);
                            if (IsConnectedGPRS())
                                bOK = SendSimpleRequest("SET,NETWORK.DISCONNECT", true);
                        }
                    }
                    SetProgress(70);
                    if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP ||
                        GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                    {
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.ADDR," + GPSProfile.RTKSettings.NTRIPServer.IP;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                        if (bOK)
                        {
                            sCmd = "SET,NETWORK.PORT," + GPSProfile.RTKSettings.NTRIPServer.Port;
                            bOK = SendSimpleRequest(sCmd, true);
                        }
                    }
                    else if (GPSProfile.IntrumentType == InstrumentType.itGPSRover &&
                             GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                    {
                        sCmd = "SET,NETWORK.BASE_NUMBER," + GPSProfile.RTKSettings.NTRIPServer.IP;
                        bOK = SendSimpleRequest(sCmd, true);
                    }
                } 
                // Auto-connect is YES only for NTRIP or DYNAMICDNS with bOK still true. Otherwise
                // NO is sent, and its result replaces bOK, so a failed earlier step can read as
                // success here.
                if (bOK &&
                    (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP ||
                     GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.DYNAMICDNS))
                {
                    sCmd = "SET,NETWORK.AUTO_CONNECT,YES";
                    bOK = SendSimpleRequest(sCmd, true);
                }
                else
                {
                    sCmd = "SET,NETWORK.AUTO_CONNECT,NO";
                    bOK = SendSimpleRequest(sCmd, true);
                }

                SetProgress(80);
                bOK = ConnectMountpoint(false);
             }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                // With an external GPRS device, only the rover switches its data link to
                // Bluetooth; a base keeps NO_DATALINK from the start of the method.
                if (bOK && (GPSProfile.IntrumentType == InstrumentType.itGPSRover))
                {
                    sCmd = "SET,DEVICE.CUR_DATALINK,BLUE";
                    bOK = SendSimpleRequest(sCmd, true);
                }

            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal)
            {
 
                // Internal radio: the external baud rate is fixed at 38400, then the UHF data link
                // is selected, and then the frequency list is sent when it is not empty.
                if (bOK)
                {
                    sCmd = "SET,EXTERNAL.BAUD,38400";
                    bOK = SendSimpleRequest(sCmd, true);
                }

                if (bOK)
                {
                    sCmd = "SET,DEVICE.CUR_DATALINK,UHF";
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if (bOK)    
                {
                    if (GPSProfile.RTKSettings.RadioFrequenceList.Length > 0)
                    {
                        sCmd = "SET,RADIO.FREQUENCY," + GPSProfile.RTKSettings.RadioFrequenceList;
                        bOK = SendSimpleRequest(sCmd, true);
                    }
                }
                if (bOK)
                {
                    sCmd = "SET,RADIO.CHANNEL," + GPSProfile.RTKSettings.RadioChannel.ToString();
                    // The channel result is not stored, so a channel failure does not clear bOK.
                    SendSimpleRequest(sCmd, true);
                }
                SetProgress(60);
                // RADIO.MODE is sent whatever happened before, and its result becomes bOK. From
                // here on, spacing, power and FEC are sent with their results ignored.
                int iMode = GetRadioMode();
                sCmd = "SET,RADIO.MODE," + iMode.ToString();
                bOK = SendSimpleRequest(sCmd, true);

                // RadioSpacing 1 → 20, 2 → 12.5, any other value → 25 sent as the channel spacing.
                if (GPSProfile.RTKSettings.RadioSpacing == 1)
                    sCmd = "SET,RADIO.CHANNEL_SPACING,20";
                else if (GPSProfile.RTKSettings.RadioSpacing == 2)
                    sCmd = "SET,RADIO.CHANNEL_SPACING,12.5";
                else
                    sCmd = "SET,RADIO.CHANNEL_SPACING,25";

                SendSimpleRequest(sCmd, true, false, false, out _);
                // Transmit power applies to a base only: RadioPower of 0 or below gives LOW, and
                // anything higher gives HIGH.
                if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
                {
                    if (GPSProfile.RTKSettings.RadioPower <= 0)
                        sCmd = "SET,RADIO.POWER,LOW";
                    else
                        sCmd = "SET,RADIO.POWER,HIGH";
                    SendSimpleRequest(sCmd, true);
                }
                sCmd = "SET,RADIO.FEC,OFF";
                SendSimpleRequest(sCmd, true);

                SetProgress(80);
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioExternal)
            {
                // External radio: data link EXT, then the external port baud from the profile. The
                // second step runs only if the first succeeded.
                if (bOK)
                {
                    sCmd = "SET,DEVICE.CUR_DATALINK,EXT";
                    bOK = SendSimpleRequest(sCmd, true);
                }
                if (bOK)
                {
                    sCmd = "SET,EXTERNAL.BAUD," + GPSProfile.RTKSettings.RadioExtBaudRate.ToString();
                    bOK = SendSimpleRequest(sCmd, true);
                }
            }
            SetProgress(100);
            GPSConfigurationCompleted(bOK);
            m_bConfiguring = false;
            return bOK;
        }


 

        /// <summary>
        /// Clears lst and fills it with the caster's mountpoints. The result is true only when at
        /// least one mountpoint was added. An external GPRS device downloads the list directly.
        /// Otherwise the receiver's modem is optionally reconfigured (bFullSetup), then
        /// disconnected, and then asked for the NTRIP source table. m_bConfiguring is set for the
        /// duration, and exceptions are swallowed, leaving whatever was already added.
        /// </summary>
        public override bool GetMountpointList(bool bFullSetup, List<Mountpoint> lst, bool bFastMode)
        {
            lst.Clear();
            m_sLastErrorMessage = "";
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                DownloadNTRIPMountpointsList(lst);
            }
            else
            {

                m_bConfiguring = true;
                try
                {

                    SetProgress(10);
                    bool bOK = true;
                    if (bLoggingNMEA)
                        StopLogNMEA();

                    // The full setup repeats the base reset and the NTRIP network setup from
                    // DoConfigureReceiver with NTRIP mode forced. This lets the list be fetched
                    // before a full configuration has been written.
                    if (bFullSetup)
                    {
                        if (bOK)
                        {
                            SetTimeoutTemporary(10);
                            bOK = SendSimpleRequest("SET,DEVICE.STOPBASE", true);
                            ResetTimeout();
                        }

                        if (bOK)
                            bOK = SendSimpleRequest("SET,GPS.BASE.AUTO_BASE,NO", true);
                        if (bOK)
                            bOK = SendSimpleRequest("SET,DEVICE.CUR_DATALINK,NO_DATALINK", true);
                        SetProgress(20);
                        if (bOK)
                            bOK = SendSimpleRequest("SET,DEVICE.RTK.RECORD_RAW,NO", true);
                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.AUTO_CONNECT,NO", true);
                        SetProgress(30);
                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.UPLOADGGA, 0", true);
                        if (bOK)
                        {
                            SetTimeoutTemporary(30);
                            bOK = SendSimpleRequest("SET,NETWORK.RESET", true);
                            ResetTimeout();
                        }
                        if (bOK)
                        {
                            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
                                bOK = SendSimpleRequest("SET,DEVICE.SYS_MODE,ROVER", true);
                            else if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
                                bOK = SendSimpleRequest("SET,DEVICE.SYS_MODE,BASE", true);
                        }
                        SetProgress(40);
                        if (bOK)
                            bOK = SendSimpleRequest("SET,GPS.RTKRESET", true);

                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.APN," + GPSProfile.RTKSettings.Provider.APN, true);

                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.APNUSER," + GPSProfile.RTKSettings.Provider.UserID, true);

                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.APNPASS," + GPSProfile.RTKSettings.Provider.Password, true);
                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.MODE,NTRIP", true);
                        if (bOK)
                        {
                            SetTimeoutTemporary(30);
                            bOK = SendSimpleRequest("SET,NETWORK.RESET", true);
                            ResetTimeout();
                        }

                        SetProgress(50);
                        //try connect
                        if (GetDeviceCurrDataLink() != "NETWORK")
                        {
                            bOK = SendSimpleRequest("SET,DEVICE.CUR_DATALINK,NETWORK", true);
                            for (int i = 0; i < 8; i++)
                            {
                                System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(15).TotalMilliseconds);
                                if (GetNetworkStatus() == 431)
                                    break;
                            }
                        }
                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.ADDR," + GPSProfile.RTKSettings.NTRIPServer.IP, true);

                        if (bOK)
                            bOK = SendSimpleRequest("SET,NETWORK.PORT," + GPSProfile.RTKSettings.NTRIPServer.Port, true);


                        SetProgress(60);
                    }

                    //disconnect
                    if (IsConnectedGPRS())
                        SendSimpleRequest("SET,NETWORK.DISCONNECT", true);


                    if (bOK)
                    {
                        SetProgress(70);
                        // Fetching the source table gets a 120-second temporary timeout. The
                        // normal timeout is restored only inside this bOK block.
                        SetTimeoutTemporary(120);
                        m_sEndAnswer = "@GNSS,GET,NETWORK.MOUNTPOINTLIST";
                        if (m_Port!=null && m_Port.SendCommand("GET,NETWORK.MOUNTPOINTLIST" + Common.CR, out string sData))
                        {

                            SetProgress(80);
                            int iPos = sData.IndexOf("@GNSS,GET,NETWORK.MOUNTPOINTLIST,OK,");
                            if (iPos >= 0)
                            {
                                // The table is cut from "SOURCETABLE 200 OK" up to, but not
                                // including, "ENDSOURCETABLE". If either marker is missing,
                                // nothing is added.
                                iPos = sData.IndexOf("SOURCETABLE 200 OK");
                                if (iPos >= 0)
                                {
                                    sData = sData.Substring(iPos);
                                    iPos = sData.IndexOf("ENDSOURCETABLE");
                                    if (iPos >= 0)
                                    {
                                        sData = sData.Substring(0, iPos);
                                        // Splitting on both '\r' and '\n' also produces empty
                                        // entries between CR/LF pairs, and these are passed to
                                        // AddMountpoint too.
                                        string[] vstr = sData.Split('\r', '\n');
                                        for (int i = 0; i < vstr.Length; i++)
                                            AddMountpoint(lst, vstr[i]);
                                    }
                                }
                            }
                            else
                            {
                                // Without the OK echo, the receiver's error goes into
                                // m_sLastErrorMessage. Number "12" with message "Timeout" becomes
                                // "Timeout (12)"; with no message text it becomes "Error:12".
                                ExtractErrorNumber(sData, out string sErrorNo, out string sErrorMsg);
                                if (sErrorMsg.Length > 0)
                                    m_sLastErrorMessage = sErrorMsg + " (" + sErrorNo + ")";
                                else
                                    m_sLastErrorMessage = "Error:" + sErrorNo;
                            }
                        }

                        SetProgress(100);
                        m_sEndAnswer = "";
                        ResetTimeout();
                    }
                }
                catch (Exception){ }
                finally {m_bConfiguring = false;}
            }
            return lst.Count > 0;
        }

        /// <summary>
        /// Translates the profile radio mode to the receiver's RADIO.MODE number: 4 → 5, 5 → 21, 6
        /// → 22, and any other value is sent unchanged (for example 2 → 2).
        /// </summary>
        private int GetRadioMode()
        {
            int iRes = GPSProfile.RTKSettings.RadioMode;
            if (iRes == 4)
                iRes = 5;
            else if (iRes == 5)
                iRes = 21;
            else if (iRes == 6)
                iRes = 22;
            return iRes;
        }

        /// <summary>
        /// Runs only when NMEA logging is off. For the S10, m_FirmwareVer is set to Default just
        /// for the base call and then restored, so the base class takes its default logging path.
        /// Tilt logging starts afterwards.
        /// </summary>
        protected override void StartLogNMEA(GPSPollingRequest polReq)
        {
            if (!bLoggingNMEA)
            {
                GPSFirmwareVer firmwVerSaved = m_FirmwareVer;
                if (m_bStonexS10)
                    m_FirmwareVer = GPSFirmwareVer.Default;
                base.StartLogNMEA(polReq);
                if (m_bStonexS10)
                    m_FirmwareVer = firmwVerSaved;
                StartLogGEPOSE();
            }
        }

        /// <summary>
        /// Needs a tilt sensor found by CheckLastFirmware. It requests GEPOSE at 5 Hz, and GEGND at
        /// 5 Hz as well unless the receiver is the S10. The replies are not waited for.
        /// </summary>
        private void StartLogGEPOSE()
        {
            if (m_bTiltOnBoard)
            {
                string sCmd = "LOG,GEPOSE,ONTIME,5HZ";
                SendSimpleRequest(sCmd, false);
                if (!m_bStonexS10)
                {
                    sCmd = "LOG,GEGND,ONTIME,5HZ";
                    SendSimpleRequest(sCmd, false);
                }
            }
        }
        /// <summary>
        /// Setting the flag also updates the NMEA parser, so position parsing follows the compass
        /// setting immediately.
        /// </summary>
        public override bool UseCompass
        {
            get { return base.UseCompass; }
            set
            {
                base.UseCompass = value;
                m_nmeaparser.UseCompassPosition = value;
            }
        }
    /// <summary>
    /// Internal GPRS counts as connected only for network status codes 418, 433, 435 or 437.
    /// External GPRS asks whether NTRIP corrections are arriving. Any other RTK device returns
    /// false.
    /// </summary>
    public override bool IsConnectedGPRS()
    {
        if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
        {
            int iNetStatus = GetNetworkStatus();
            if (iNetStatus == 418 /*baseOK*/ || iNetStatus == 433 /*caster*/ || iNetStatus == 435 /*csdreq*/ || iNetStatus == 437 /*roverok*/)
                return true;
        }
        else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
        {
            return IsReceivingNTRIPCorrections();
        }
        return false;
    }
    /// <summary>
    /// For an internal-GPRS rover configured with one particular fixed server address on port 80, a
    /// mountpoint list request is sent first and its answer ignored. Then the base connection runs,
    /// and tilt logging is restarted whatever its result.
    /// </summary>
    public override bool ConnectGPRS()
    {
        if (m_Port == null)
            return false;
        if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
        {
            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover && GPSProfile.RTKSettings.NTRIPServer.IP == "192.168.100.60" && GPSProfile.RTKSettings.NTRIPServer.Port == "80")
            {
                m_sEndAnswer = "@GNSS,GET,NETWORK.MOUNTPOINTLIST";
                m_Port.SendCommand("GET,NETWORK.MOUNTPOINTLIST" + Common.CR, out _);
                m_sEndAnswer = "";
            }
        }
        bool bRet = base.ConnectGPRS();
        StartLogGEPOSE();
        return bRet;
    }
    /// <summary>
    /// Sends the RTK quality level and then always resets RTK, even if the receiver rejected the
    /// command.
    /// </summary>
    public override void SetRTKExtraSafe(bool bRTKExtraSafe)
    {
        string sCmd;
        if (bRTKExtraSafe)
            sCmd = "SET,GPS.RTKQUALITYLEVEL,EXTRA_SAFE";
        else
            sCmd = "SET,GPS.RTKQUALITYLEVEL,NORMAL";
        SendSimpleRequest(sCmd, true);
        ResetRTK();
    }
        /// <summary>
        /// Handles RTCM 3.1 transformation messages only when enabled in the profile: 1021 sets
        /// datum parameters, 1023 and 1025 are decoded and applied, and 1025 also needs its own
        /// profile flag. Each message is then logged with its bytes in decimal, so bytes 0xD3, 0x00
        /// are written as "&lt;&lt;&lt;211&gt;&lt;0&gt;&gt;&gt;".
        /// </summary>
        public override void m_nmeaparser_OnRTCM31(int iMsgGroup, int iMsgType, int iBytes, byte[] vData)
        {

            if (GPSProfile.RTKSettings.RTCM31)
            {
                if (iMsgType == 1021)
                {
                    if (DecodeRTCM1021(vData, out var msg1021, true))
                    {
                        if (m_Port!= null)  m_Port.WriteLogFile("SET RTCM1021");
                        SetRTCM1021DatumParameters(msg1021);
                    }
                }
                else if (iMsgType == 1023)
                {
                    if (DecodeRTCM1023(vData, out var msg1023, true))
                    {
                        SetRTCM1023(msg1023);
                    }
                }
                else if (iMsgType == 1025)
                {
                    if (GPSProfile.RTKSettings.RTCM1025)
                    {
                        if (DecodeRTCM1025(vData, out var msg1025, true))
                        {
                            SetRTCM1025(msg1025);
                        }
                    }
                }
                // The log runs for every message type that reaches this handler while RTCM31 is
                // enabled, not only for the three it decodes.
                if (m_Port != null)
                {
                    m_Port.WriteLogFile("RTCM3.1: " + iMsgGroup + "," + iMsgType + "," + iBytes + "," + vData.Length);
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < vData.Length; i++)
                    {
                        sb.Append("<");
                        sb.Append(vData[i]);
                        sb.Append(">");
                    }
                    m_Port.WriteLogFile("<<" + sb + ">>");
                }
            }
        }


        /// <summary>
        /// A lost port connection goes to DoConnectionLost instead of the base handler.
        /// StartDeviceConnection enabled AutoReconnect on the port.
        /// </summary>
        protected override void m_Port_OnConnectionLost(object sender, EventArgs e)
        {
            DoConnectionLost();
        }

        /// <summary>
        /// Reconnection is handled entirely by the port object; without a port the call reports
        /// false.
        /// </summary>
        public override bool Reconnect()
        {
            if (m_Port != null)
                return m_Port.Reconnect();
            return false;
        }

        public override void AbortReconnect()
        {
            if (m_Port != null) 
                m_Port.AbortReconnect();
        }

        /// <summary>
        /// Battery levels are read on every call where the counter is zero. The counter goes back
        /// to zero once UpdateFrequency × counter reaches 20000. With UpdateFrequency 1000, calls 1
        /// and 21 read the battery and calls 2–20 only count.
        /// </summary>
        public override void KeepAlive()
        {
            if (GPSProfile.GPSSettings.UpdateFrequency *m_iKeepAliveRequests >= 20000 )
            {
                 m_iKeepAliveRequests = 0;
            }
            if (m_iKeepAliveRequests == 0)
                GetBatteryLevels();
            m_iKeepAliveRequests++;
        }

        public override float GetGDOP()
        {
            float res = 0;
            if (m_bConnected && !m_bConfiguring)
            {
                if (m_bPollingActive)
                    SendSimpleRequest("GET,GPS.DOP.GDOP", false);
                else //force the answer in case of polling not running
                {
                    string sData = "", sEndOfAnwer = "@GNSS,GET,GPS.DOP.GDOP,OK,";
                    m_sEndAnswer = "@GNSS,GET,GPS.DOP.GDOP";
                    if( m_Port != null && m_Port.SendCommand("GET,GPS.DOP.GDOP" + Common.CR, out sData) )
                    {        
                        int nStart_index = sData.IndexOf(sEndOfAnwer);
                        if (nStart_index >= 0)
                        {
                            sData = sData.Substring(nStart_index + sEndOfAnwer.Length);
                            sData = CleanString(sData); 
                            res = (float)Common.StringToDouble(sData, out bool ok);
                            if (!ok)
                                SetGDOP(res);
                        }
                    }
                }
            }
            return res;
        }

        public override void ExternalParser(string sData)
        {
            string sEndOfAnwer = "GET,GPS.DOP.GDOP,OK,";
            int index = sData.IndexOf(sEndOfAnwer);
            if (index >= 0)
            {
                sData = sData.Substring(index +  sEndOfAnwer.Length);
                sData = CleanString(sData);
                float res = (float)Common.StringToDouble(sData, out bool ok);
                if (!ok)
                    SetGDOP(res);
            }
            else
                base.ExternalParser(sData);
        }

        /// <summary>
        /// Sets the memory target first. When post-processing logging is on, it also selects RINEX
        /// 3, RINEX 2 or no RINEX, and for either RINEX version writes the observer and agency
        /// header fields. Base logging starts afterwards.
        /// </summary>
        public override void StartFileLogging(bool bStatic, string sFileName, out bool bErrorOnPPData)
        {
            SetMemoryType();
            if (GPSProfile.GPSSettings.LogDataPP)
            {
                string sCmd;
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                    sCmd = "SET,DEVICE.RECORD.RINEX,RINEX3";
                else if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2)
                    sCmd = "SET,DEVICE.RECORD.RINEX,RINEX2";
                else
                    sCmd = "SET,DEVICE.RECORD.RINEX,NO";
                SendSimpleRequest(sCmd, true);
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3 || GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2)
                {
                    sCmd = "SET,DEVICE.RECORD.OBSERVER,X-PAD";
                    SendSimpleRequest(sCmd, true);
                    sCmd = "SET,DEVICE.RECORD.AGENCY,X-PAD";
                    SendSimpleRequest(sCmd, true);
                }
            }
            base.StartFileLogging(bStatic, sFileName, out bErrorOnPPData);
        }

        /// <summary>
        /// Same RINEX setup as StartFileLogging, but only for static sessions (m_bStatic). The base
        /// result is returned unchanged.
        /// </summary>
        public override bool StartPointLogging(string sPointName, short iOccTime, double dAntennaHeight)
        {
            SetMemoryType();
            if (m_bStatic)
            {
                string sCmd;
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                    sCmd = "SET,DEVICE.RECORD.RINEX,RINEX3";
                else if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2)
                    sCmd = "SET,DEVICE.RECORD.RINEX,RINEX2";
                else
                    sCmd = "SET,DEVICE.RECORD.RINEX,NO";
                SendSimpleRequest(sCmd, true);
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3 || GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2)
                {
                    sCmd = "SET,DEVICE.RECORD.OBSERVER,X-PAD";
                    SendSimpleRequest(sCmd, true);
                    sCmd = "SET,DEVICE.RECORD.AGENCY,X-PAD";
                    SendSimpleRequest(sCmd, true);
                }
            }
            return base.StartPointLogging(sPointName, iOccTime, dAntennaHeight);
        }

        /// <summary>
        /// Maps the profile memory type to DISK.PREFERED. Any type other than internal memory or SD
        /// card sends nothing.
        /// </summary>
        private void SetMemoryType()
        {
            string sCmd;
            if (GPSProfile.GPSSettings.PPMemoryType == PPMemoryType.InternalReceiverMemory)
            {
                sCmd = "SET,DISK.PREFERED,INTERNAL";
                SendSimpleRequest(sCmd, true);
            }
            else if (GPSProfile.GPSSettings.PPMemoryType == PPMemoryType.SDCard)
            {
                sCmd = "SET,DISK.PREFERED,SDCARD";
                SendSimpleRequest(sCmd, true);
            }
        }

        /// <summary>
        /// Starts from the base class's memory values and then replaces iMemoryFree with the free
        /// space of the selected disk. The number after ",OK," is multiplied by 1000, so "2048"
        /// gives 2048000. iMemorySize keeps the base value. An empty value after ",OK," returns
        /// false.
        /// </summary>
        public override bool GetMemoryInfo(out long iMemorySize, out long iMemoryFree)
        {
            bool bOk = base.GetMemoryInfo(out iMemorySize, out iMemoryFree);

            SetMemoryType();
            string sData = "";
            if (GPSProfile.GPSSettings.PPMemoryType == PPMemoryType.InternalReceiverMemory)
            {
                m_sEndAnswer = "@GNSS,GET,DISK.INT_FREESPACE";
                if( m_Port != null && m_Port.SendCommand("GET,DISK.INT_FREESPACE" + Common.CR, out sData))
                    bOk = true;
                m_sEndAnswer = "";
            }
            else if (GPSProfile.GPSSettings.PPMemoryType == PPMemoryType.SDCard)
            {
                m_sEndAnswer = "@GNSS,GET,DISK.SD_FREESPACE";
                if( m_Port != null && m_Port.SendCommand("GET,DISK.SD_FREESPACE" + Common.CR, out sData))
                    bOk = true;

                m_sEndAnswer = "";
            }

            // When neither disk query ran, sData stays empty, no ",OK," is found, and the base
            // result and values are returned unchanged.
            if (bOk)
            {
                int iPos = sData.IndexOf(",OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 4);
                    sData = CleanString(sData);
                    if (sData.Length > 0)
                    {
                        iMemoryFree = Common.StringToInt(sData) * 1000L;
                        bOk = true;
                    }
                    else
                        bOk = false;
                }
            }

            return bOk;
        }
        #endregion
    }
}
