/*
 * Drives a GNSS receiver over a serial port with text commands such as "SET,…", "GET,…" and
 * "LOG,…", whose replies echo the command after "@GNSS," followed by OK or ERROR. Before each
 * waited query, m_sEndAnswer is set so that m_Port_OnCheckEndReceive can tell when the reply is
 * complete. The SendSimpleRequest overloads retry once on error 6 and record other errors in
 * m_sLastErrorMessage. Connecting reads the firmware level, which selects later command sets and
 * whether received data goes to the plain NMEA handler or to one that also splits out binary
 * frames. Configuration, base start and mountpoint queries stop periodic output first and chain
 * their commands on a success flag.
 */
using System;
using System.Text;
using MIRITIA.Communication;
using static MIRITIA.Communication.Serial;

using System.Collections.Generic;
using MIRITIA.Core;
using Android.Content;


namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// Builds on GPS_Nmea, which supplies the port, the NMEA parser, GPSData and the polling flags;
    /// this class adds the receiver's command dialect and its binary frame handling on top.
    /// </summary>
    public class GPS_Zenith1020 : GPS_Nmea
    {
        /// <summary>
        /// True while the periodic logs from StartLogNMEA are active. StartLogNMEA does nothing
        /// while it is set and StopLogNMEA clears it, so the pause-and-restore pairs around
        /// SetGLONASS and similar calls restore output only when it was running.
        /// </summary>
        protected bool bLoggingNMEA;
        /// <summary>
        /// Text that must appear in the received buffer before m_Port_OnCheckEndReceive reports a
        /// reply complete; an empty value lets any received chunk end the wait. Queries set it
        /// right before SendCommand.
        /// </summary>
        protected string m_sEndAnswer;
        /// <summary>
        /// Set for a static survey by StartFileLogging or RestartStaticLogData. It decides whether
        /// point logging starts and stops whole recordings or only places markers in a running one.
        /// </summary>
        protected bool m_bStatic;
        /// <summary>
        /// Name of the current log file. StartPointLogging uses its first four characters as the
        /// prefix of static point file names.
        /// </summary>
        string m_sLogFile;
        /// <summary>
        /// True during command sequences. GetBatteryLevels and GetGSMLevel skip their requests
        /// while it is set, so their traffic does not mix with the sequence.
        /// </summary>
        protected bool m_bConfiguring;
        /// <summary>
        /// Records whether "LOG,GEVCV" has been sent, so that PollingCovarianceFactors sends start
        /// and stop only once each. It is cleared wherever UNLOGALL is sent.
        /// </summary>
        protected bool m_bCovFactorsPolling;
        /// <summary>
        /// Firmware level found by CheckLastFirmware. The Second level enables the extra commands,
        /// the binary log and the extended receive handler guarded by it throughout this class.
        /// </summary>
        protected GPSFirmwareVer m_FirmwareVer;
        /// <summary>
        /// Handler that m_Port_OnReceivedData forwards every chunk to. It is
        /// ProcessReceivedDataBasic until StartDeviceConnection sees the Second firmware level and
        /// switches it to ProcessReceivedDataExtended.
        /// </summary>
        protected Communication.Serial.EventHandler_OnReceivedData m_procOnReceiveData;
        /// <summary>
        /// Carry-over buffer for a binary frame cut off at the end of a chunk. It is empty with the
        /// basic handler and holds 512 bytes once the extended handler is chosen; a remainder
        /// longer than that is dropped rather than carried.
        /// </summary>
        protected byte[] m_prevData;
        /// <summary>
        /// Number of valid bytes in m_prevData. ProcessReceivedDataExtended prepends them to the
        /// next chunk and then sets this back to zero.
        /// </summary>
        protected int m_iPrevDataLength;

        /// <summary>
        /// Starts with the plain receive handler, no carry buffer, and BeiDou and Galileo support
        /// off. The real firmware level and support flags are set only once StartDeviceConnection
        /// has queried the receiver.
        /// </summary>
        public GPS_Zenith1020(Context context, InstrumentProfileGPS profile, BubblePosition bubblePos, bool autoPolling)
            : base(context, profile, bubblePos, autoPolling)
        {
            bLoggingNMEA = false;
            m_sEndAnswer = "";
            m_sLogFile = "";
            m_bStatic = false;
            m_bConfiguring = false;
            m_bCovFactorsPolling = false;
            m_FirmwareVer = GPSFirmwareVer.Default;
            m_procOnReceiveData = new Communication.Serial.EventHandler_OnReceivedData(ProcessReceivedDataBasic);
            m_iPrevDataLength = 0;
            m_prevData = new byte[0];
            m_GPSData.UseGDOP = false;
            m_bSupportBeidou = false;
            m_bSupportGalileo = false;

        }

        

        /// <summary>
        /// Connection succeeds only when the port opens and the serial query gets an OK echo;
        /// otherwise the not-found event fires and the data is reset. DeviceConnectionCompleted is
        /// raised in both cases, and m_bConnecting is cleared only after it.
        /// </summary>
        protected override void StartDeviceConnection()
        {
            m_bConnected = false;
            m_bConnecting = true;
            m_bTimeout = false;
            m_bPollingActive = false;
            bLoggingNMEA = false;

            m_bOpenPort = OpenPort();
            // The serial request is sent with a waited answer, so a device that does not echo it
            // with OK counts as not found. The serial text itself is read again by GetSerial.
            if (m_bOpenPort && SendSimpleRequest("GET,DEVICE.INFO.SERIAL", true))
            {
                m_sReceiverSerial = GetSerial();
                // Must run before any configuration, because it sets m_FirmwareVer, which the
                // branch below and most command chains test.
                CheckLastFirmware();

                if (m_FirmwareVer == GPSFirmwareVer.Second)
                {
                    // With Second firmware, StartLogNMEA asks for the binary BESTPOSB log, so
                    // received data must pass through the handler that separates frames from NMEA
                    // text. The 512-byte array holds a partial frame between chunks.
                    m_procOnReceiveData = new Communication.Serial.EventHandler_OnReceivedData(ProcessReceivedDataExtended);
                    m_prevData = new byte[512];
                    m_bSupportBeidou = true;
                }

                m_bConnected = true;
                GPSConnected("ZalnoLix Zenith10/20");
             }
            
            if (!m_bConnected)
            {
                GPSNotFound();
                ResetAllData();
            }

            DeviceConnectionCompleted();

            m_bConnecting = false;
        }

        /// <summary>
        /// Stops polling before the base class closes the connection. With bStopLog set, the
        /// receiver's periodic logs are cancelled with UNLOGALL while the port is still usable.
        /// </summary>
        public override void DisconnectDevice(bool bStopLog)
        {
            StopPolling();

            if (bStopLog)
                StopLogNMEA();

            base.DisconnectDevice(bStopLog);
        }

        /// <summary>
        /// After the base class has taken the request, logging starts only when the receiver is
        /// connected and the port is open. For an external GPRS link the NTRIP connection is set up
        /// only while m_ntrip is still null. Any exception marks the receiver disconnected and
        /// polling inactive.
        /// </summary>
        public override void StartPolling(GPSPollingRequest polReq)
        {
            base.StartPolling(polReq);

            try
            {
                if (m_bConnected && m_Port != null && m_bOpenPort)
                {
                    if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal && m_ntrip == null)
                        ConnectGPRS();

                    //Start polling NMEA
                    StartLogNMEA(GPSPollingRequest.prStandard);
                    // Set after StartLogNMEA has sent its requests, so the receive handlers begin
                    // passing data to the NMEA parser only once the logs have been asked for.
                    m_bPollingActive = true;
                }
            }
            catch (Exception)
            {
                m_bConnected = false;
                m_bPollingActive = false;
            }
        }

        /// <summary>
        /// Asks for one GGA sentence and returns it up to its CR and the LF after it, when the LF
        /// has arrived. Returns "" when there is no port, no reply or no GGA in the reply.
        /// </summary>
        protected string GetGGA()
        {
            // Setting the marker to the sentence start makes the port wait until a GGA sentence
            // and a CR after it have arrived, rather than accepting the first bytes of any reply.
            m_sEndAnswer = "$GPGGA,";
            string sData;
            if (m_Port != null && m_Port.SendCommand("LOG,GGA,ONCE" + Common.CR, out sData))
            {
                // The reply can carry other text before the sentence, so the search skips ahead to
                // the first "$GPGGA,".
                int iPos = sData.IndexOf(m_sEndAnswer);
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos);
                    iPos = sData.IndexOf(Common.CR);
                    if (iPos >= 0)
                    {
                        // iPos + 2 keeps the CR and the following LF, when the LF has arrived.
                        sData = sData.Substring(0, Math.Min(iPos + 2, sData.Length));
                        return sData;
                    }
                    else
                        return "";
                }
                else
                    return "";
            }
            else
                return "";
        }

        /// <summary>
        /// Sends the periodic log requests without waiting for answers, and sets bLoggingNMEA only
        /// if none of them threw. m_bConfiguring is held for the duration and cleared in finally;
        /// an exception marks the receiver disconnected.
        /// </summary>
        protected virtual void StartLogNMEA(GPSPollingRequest polReq)
        {
            if (!bLoggingNMEA)
            {
                m_bConfiguring = true;

                try
                {
                    if (m_bConnected && m_Port != null && m_bOpenPort)
                    {
                        string szCommand;
                        string sFreq;

                        // UpdateFrequency is read as milliseconds per update: 200 gives 5HZ, 100
                        // gives 10HZ, 50 gives 20HZ, and any other value, such as 1000, falls back
                        // to 1HZ. GGA and BESTPOSB use this rate, while GSV and GSA stay at 1HZ.
                        if (GPSProfile.GPSSettings.UpdateFrequency == 200)
                            sFreq = "5HZ";
                        else if (GPSProfile.GPSSettings.UpdateFrequency == 100)
                            sFreq = "10HZ";
                        else if (GPSProfile.GPSSettings.UpdateFrequency == 50)
                            sFreq = "20HZ";
                        else
                            sFreq = "1HZ";

                        // The antenna height is sent in millimetres with no decimals, so a profile
                        // height of 1.8 becomes 1800.
                        szCommand = "SET,DEVICE.ANT_HEIGHT," + (GPSProfile.AntennaSettings.Height * 1000.0).ToString("F0");
                        SendSimpleRequest(szCommand, false);
                        //GSV - GPS Satellites in View 

                        szCommand = "LOG,GSV,ONTIME,1HZ";
                        SendSimpleRequest(szCommand, false);

                        //GSA – GPS DOP and active SVs 
                        szCommand = "LOG,GSA,ONTIME,1HZ";
                        SendSimpleRequest(szCommand, false);


                        // Default firmware gets the GST log plus GGA. Second firmware gets GGA
                        // plus the binary BESTPOSB log instead of GST, and
                        // ProcessReceivedDataExtended separates those frames from the NMEA text.
                        if (m_FirmwareVer == GPSFirmwareVer.Default)
                        {
                            //GST – GPS Pseudorange Noise Statistics 
                            szCommand = "LOG,GST,ONTIME,1HZ";
                            SendSimpleRequest(szCommand, false);

                            //GGA – Global Positioning System Fixed Data 
                            szCommand = "LOG,GGA,ONTIME," + sFreq;
                            SendSimpleRequest(szCommand, false);
                        }
                        else
                        {
                            szCommand = "LOG,GGA,ONTIME," + sFreq;
                            SendSimpleRequest(szCommand, false);

                            szCommand = "LOG,BESTPOSB,ONTIME," + sFreq;
                            SendSimpleRequest(szCommand, false);
                        }

                        // GEREF is requested every 5S only when a radio or GPRS correction link,
                        // internal or external, is configured.
                        if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal ||
                            GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal ||
                            GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal ||
                            GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioExternal)
                        {
                            //GPS Error Model
                            szCommand = "LOG,GEREF,ONTIME,5S";
                            SendSimpleRequest(szCommand, false);
                        }

                        m_pollRequest = polReq;

                        // Set last, so a failure part-way leaves the flag clear and the next call
                        // sends the whole set again.
                        bLoggingNMEA = true;
                    }
                }
                catch (Exception)
                {
                    m_bConnected = false;
                }
                finally
                {
                    m_bConfiguring = false;
                }
            }
        }

        /// <summary>
        /// UNLOGALL is sent with a waited answer, and only while connected. Both flags are cleared
        /// whatever the reply says, so a refused command still leaves this class treating logging
        /// as off.
        /// </summary>
        protected virtual void StopLogNMEA()
        {
            if (m_bConnected)
            {
                string szCommand = "UNLOGALL";
                SendSimpleRequest(szCommand, true);
                bLoggingNMEA = false;
                m_bCovFactorsPolling = false;
            }
        }

        /// <summary>
        /// m_bPollingActive is cleared here only when the port is open, the receiver is connected
        /// and no timeout is flagged. In any other state, only the base StopPolling runs.
        /// </summary>
        public override void StopPolling()
        {
            try
            {
                //Stop polling
                if (m_Port != null && m_bOpenPort && !m_bTimeout && m_bConnected)
                {
                    m_bPollingActive = false;
                }
            }
            catch (Exception)
            {
                m_bConnected = false;
                m_bPollingActive = false;
            }

            base.StopPolling();
        }
        #region INS

        public override void PollingCovarianceFactors(bool bStartPolling)
        {
            base.PollingCovarianceFactors(bStartPolling);

            if (bStartPolling)
            {
                // Repeated start calls send the GEVCV log request only once. In the stop branch,
                // the flag is cleared before UNLOG is sent, so a failed reply still leaves it off.
                if (!m_bCovFactorsPolling)
                {
                    SendSimpleRequest("LOG,GEVCV,ONTIME,1HZ", true);
                    m_bCovFactorsPolling = true;
                }
            }
            else
            {
                if (m_bCovFactorsPolling)
                {
                    m_bCovFactorsPolling = false;
                    SendSimpleRequest("UNLOG,GEVCV", true);
                }
            }
        }

        #endregion
        #region GENERAL

        /// <summary>
        /// Returns the text after the first ",OK," cut at '*'. A reply without ",OK," is returned
        /// as received, and "" comes back when there is no port.
        /// </summary>
        public override string PollingReferenceBaseAntennaType()
        {
            string sData = "";
            m_sEndAnswer = "@GNSS,GET,GPS.REFSTATION.ANTENNA_TYPE";
            if (m_Port != null && m_Port.SendCommand("GET,GPS.REFSTATION.ANTENNA_TYPE" + Common.CR, out sData))
            {
                int iPos = sData.IndexOf(",OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 4);
                    sData = CleanString(sData);
                }
            }
            return sData;
        }

        /// <summary>
        /// Only an update period of 200 gets 5HZ VTG output. The values 100 and 50, which
        /// StartLogNMEA maps to faster rates, get 1HZ here. The request is sent without waiting.
        /// </summary>
        public override void StartPollingDirectionSpeed()
        {
            string sFreq;
            if (GPSProfile.GPSSettings.UpdateFrequency == 200)
                sFreq = "5HZ";
            else
                sFreq = "1HZ";

            string szCommand = "LOG,VTG,ONTIME," + sFreq;
            SendSimpleRequest(szCommand, false);
        }

        /// <summary>
        /// Cancels VTG output and clears direction and speed in the shared GPS data.
        /// </summary>
        public override void StopPollingDirectionSpeed()
        {
            string szCommand = "UNLOG,VTG";
            SendSimpleRequest(szCommand, false);
            m_GPSData.SetDirectionSpeed(false, 0, false, 0);
        }

        /// <summary>
        /// Clears every periodic log with a waited UNLOGALL, then requests each sentence whose
        /// period in nmeaoutput is non-zero; FrequencyToString turns each period into the
        /// receiver's rate text. On port 0 with Second firmware, the external baud rate is set
        /// before any sentence is requested.
        /// </summary>
        public override void StartNMEAOutput(TNMEAOutput nmeaoutput)
        {
            base.StartNMEAOutput(nmeaoutput);

            // Cleared together with the UNLOGALL below, as StopLogNMEA does.
            m_bCovFactorsPolling = false;
            
            string sFreq, szCommand;
            szCommand = "UNLOGALL";
            SendSimpleRequest(szCommand, true);

            if (nmeaoutput.Port == 0 && m_FirmwareVer == GPSFirmwareVer.Second)
            { 
                szCommand = "SET,EXTERNAL.BAUD," + nmeaoutput.BaudRate.ToString();
                SendSimpleRequest(szCommand, true);
            }

            if (nmeaoutput.GGA != 0)
            {
                // For example, a GGA period of 500 gives "LOG,GGA,ONTIME,2HZ" and 5000 gives
                // "LOG,GGA,ONTIME,5S".
                sFreq = FrequencyToString(nmeaoutput.GGA);

                szCommand = "LOG,GGA,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }
            if (nmeaoutput.GLL != 0)
            {
                sFreq = FrequencyToString(nmeaoutput.GLL);

                szCommand = "LOG,GLL,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }

            if (nmeaoutput.GSA != 0)
            {
                sFreq = FrequencyToString(nmeaoutput.GSA);

                szCommand = "LOG,GSA,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }

            if (nmeaoutput.GSV != 0)
            {
                sFreq = FrequencyToString(nmeaoutput.GSV);

                szCommand = "LOG,GSV,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }

            if (nmeaoutput.GST != 0)
            {
                sFreq = FrequencyToString(nmeaoutput.GST);

                szCommand = "LOG,GST,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }

            if (nmeaoutput.RMC != 0)
            {
                sFreq = FrequencyToString(nmeaoutput.RMC);

                szCommand = "LOG,RMC,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }

            if (nmeaoutput.ZDA != 0)
            {
                sFreq = FrequencyToString(nmeaoutput.ZDA);

                szCommand = "LOG,ZDA,ONTIME," + sFreq;
                SendSimpleRequest(szCommand, true);
            }
        }

        /// <summary>
        /// Maps a period in milliseconds to the receiver's rate text: 1000 gives 1HZ, 500 gives
        /// 2HZ, 200 gives 5HZ, 100 gives 10HZ, 50 gives 20HZ, and 2000, 5000 and 10000 give 2S, 5S
        /// and 10S. Zero gives "", and any other value, such as 300, gives 1HZ. StartNMEAOutput
        /// skips zero periods, so "" is never sent from there.
        /// </summary>
        private string FrequencyToString(short iFreq)
        {
            if (iFreq == 0)
                return "";
            else if (iFreq == 1000)
                return "1HZ";
            else if (iFreq == 2000)
                return "2S";
            else if (iFreq == 5000)
                return "5S";
            else if (iFreq == 10000)
                return "10S";
            else if (iFreq == 500)
                return "2HZ";
            else if (iFreq == 200)
                return "5HZ";
            else if (iFreq == 100)
                return "10HZ";
            else if (iFreq == 50)
                return "20HZ";
            else
                return "1HZ";
        }

        /// <summary>
        /// Returns true when this call stopped the periodic logs, which tells the caller that
        /// RestoreNMEAlog will bring them back. When nothing was logging, the base class decides
        /// the result.
        /// </summary>
        public override bool PauseNMEAlog()
        {
            if (bLoggingNMEA)
            {
                StopLogNMEA();
                return true;
            }
            else
                return base.PauseNMEAlog();
        }

        /// <summary>
        /// StartLogNMEA does nothing while logs are already on, so calling this without a preceding
        /// pause sends no commands.
        /// </summary>
        public override void RestoreNMEAlog()
        {
             StartLogNMEA(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// Runs the whole configuration synchronously on the calling thread. With an internal GPRS
        /// link, this includes a 60-second sleep.
        /// </summary>
        public override bool ConfigureReceiver()
        {
             return DoConfigureReceiver();
        }

        /// <summary>
        /// Pushes the profile to the receiver step by step, reporting progress from 10 to 100. Most
        /// commands run only while bOK is still true, so the first failure skips the remaining
        /// checked steps. Logging is stopped first and is not restarted here, and m_pollRequest is
        /// set to none. The result is reported through GPSConfigurationCompleted and returned.
        /// </summary>
        bool DoConfigureReceiver()
        {
            m_bConfiguring = true;
            m_sLastErrorMessage = "";

            SetProgress(10);

            if (m_bConnected)
            {
                StopLogNMEA();
                m_pollRequest = GPSPollingRequest.prNone;
            }
 
            string szCommand;
            // bOK starts true and is carried through the steps. A failed waited command also
            // leaves its error text in m_sLastErrorMessage through SendSimpleRequest.
            bool bOK = true;
            
            if (bOK)
            {
                #region STEP 1
                szCommand = "SET,DEVICE.CUR_LANGUAGE,ENGLISH";
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                // STOPBASE runs with a temporary timeout of 10, and ResetTimeout restores the
                // normal timeout straight after, so only this command waits longer.
                SetTimeoutTemporary(10);

                bOK = SendSimpleRequest("SET,DEVICE.STOPBASE", true);

                ResetTimeout();
            }

            if (bOK)
            {
                szCommand = "SET,GPS.BASE.AUTO_BASE,NO";
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                szCommand = "SET,NETWORK.AUTO_CONNECT,NO";
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                szCommand = "SET,DEVICE.CUR_DATALINK,NO_DATALINK";
                bOK = SendSimpleRequest(szCommand, true);
            }

            SetProgress(20);

            if (bOK)
            {
                // The PDOP threshold of 99.0 and the RTK timeout of 60 are fixed values, not
                // profile settings.
                szCommand = "SET,DEVICE.RECORD.PDOP_THRESHOLD,99.0";
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                szCommand = "SET,GPS.RTKTIMEOUT,60";
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                // The command text has a space after the comma. Since SendSimpleRequest looks for
                // the same text echoed with ",OK", the receiver's reply must repeat it exactly.
                bOK = SendSimpleRequest("SET,NETWORK.UPLOADGGA, 0", true);
            }

            if (bOK)
            {
                bOK = SendSimpleRequest("SET,NETWORK.RESET", true);
            }
            #endregion

            SetProgress(30);

            #region STEP 2
            if (bOK)
            {
                // The cut-off angle goes both to the tracking elevation mask and to the recording
                // cut angle, the same pair of commands that SetCutOff sends.
                szCommand = "SET,GPS.ELE_MASK," + GPSProfile.GPSSettings.CutOffAngle.ToString();
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                szCommand = "SET,DEVICE.RECORD.CUTANGLE," + GPSProfile.GPSSettings.CutOffAngle.ToString();
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                if (GPSProfile.GPSSettings.UseGlonass)
                    szCommand = "SET,GPS.GLONASS,ENABLE";
                else
                    szCommand = "SET,GPS.GLONASS,DISABLE";

                bOK = SendSimpleRequest(szCommand, true);
            }

            // The BeiDou, Galileo and SBAS switches are sent only to Second firmware. The Galileo
            // reply is not assigned to bOK, so a refusal there does not stop the later steps.
            if (bOK && m_FirmwareVer == GPSFirmwareVer.Second)
            {
                if (GPSProfile.GPSSettings.UseBeiDou)
                    szCommand = "SET,GPS.BEIDOU,ENABLE";
                else
                    szCommand = "SET,GPS.BEIDOU,DISABLE";

                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK && m_FirmwareVer == GPSFirmwareVer.Second)
            {
                if (GPSProfile.GPSSettings.UseGalileo)
                    szCommand = "SET,GPS.GALILEO,ENABLE";
                else
                    szCommand = "SET,GPS.GALILEO,DISABLE";

                SendSimpleRequest(szCommand, true);
            }

            if (bOK && m_FirmwareVer == GPSFirmwareVer.Second)
            {
                if (GPSProfile.GPSSettings.UseSBAS)
                    szCommand = "SET,GPS.SBAS,ENABLE";
                else
                    szCommand = "SET,GPS.SBAS,DISABLE";

                bOK = SendSimpleRequest(szCommand, true);
            }
            

            if (bOK)
            {
                // Uses the same millimetre conversion as StartLogNMEA, so 2.0 m is sent as "2000".
                szCommand = "SET,DEVICE.ANT_HEIGHT," + (GPSProfile.AntennaSettings.Height * 1000.0).ToString("F0");
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                szCommand = "SET,DEVICE.RTK.RECORD_RAW,NO";
                bOK = SendSimpleRequest(szCommand, true);
            } 
            #endregion

            SetProgress(40);
            string sMsgType;

            #region STEP 3 - If Rover
            // Step 3 runs for a rover and step 4 for a base. Any other instrument type skips both
            // and goes straight on to the link settings.
            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
            {
                //--> SET,DEVICE.SYS_MODE,ROVER*78
                if (bOK)
                {
                    szCommand = "SET,DEVICE.SYS_MODE,ROVER";
                    bOK = SendSimpleRequest(szCommand, true);
                }

                if (bOK)
                {
                    // Resets the RTK engine straight after the switch to rover mode.
                    szCommand = "SET,GPS.RTKRESET";
                    bOK = SendSimpleRequest(szCommand, true);
                }

                //--> SET,GPS.BASE.DIFF_TYPE,RTCM3*46

                if (GPSProfile.RTKSettings.RTKDevice != RTKDevice.rtkNone)
                {
                    //MESSAGE TYPE
                    if (bOK)
                    {
                        // Message type mapping shared with the base branch: RTCM3MSM becomes
                        // "RTCM32MSM", the other named types keep their names in capitals, and any
                        // other value falls back to "RTCM3".
                        if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCA)
                            sMsgType = "RTCA";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
                            sMsgType = "RTCM2";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMR)
                            sMsgType = "CMR";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                            sMsgType = "CMRPLUS";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.DGPS)
                            sMsgType = "DGPS";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.NovatelX)
                            sMsgType = "NOVATELX";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
                            sMsgType = "RTCM32MSM";
                        else
                            sMsgType = "RTCM3";

                        szCommand = "SET,GPS.BASE.DIFF_TYPE," + sMsgType;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                }
            }
            #endregion

            #region STEP 4 - If Base
            else if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
            {
                //--> SET,GPS.BASE.PDOP_THRESHOLD,99.0*34
                if (bOK)
                {
                    // For a base, the PDOP threshold is set before the system mode is switched to
                    // BASE.
                    szCommand = "SET,GPS.BASE.PDOP_THRESHOLD,99.0";
                    bOK = SendSimpleRequest(szCommand, true);
                }

                //--> SET,DEVICE.SYS_MODE,BASE*73 
                if (bOK)
                {
                    szCommand = "SET,DEVICE.SYS_MODE,BASE";
                    bOK = SendSimpleRequest(szCommand, true);
                }

                if (GPSProfile.RTKSettings.RTKDevice != RTKDevice.rtkNone)
                {                    
                    //MESSAGE TYPE
                    if (bOK)
                    {
                        if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCA)
                            sMsgType = "RTCA";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
                            sMsgType = "RTCM2";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMR)
                            sMsgType = "CMR";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                            sMsgType = "CMRPLUS";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.DGPS)
                            sMsgType = "DGPS";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.NovatelX)
                            sMsgType = "NOVATELX";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
                            sMsgType = "RTCM32MSM";
                        else
                            sMsgType = "RTCM3";

                        szCommand = "SET,GPS.BASE.DIFF_TYPE," + sMsgType;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                }

                // The site ID is sent only when one is configured; an empty BaseID sends no site
                // ID command.
                if (bOK && GPSProfile.RTKSettings.BaseID.Length > 0)
                {
                    szCommand = "SET,GPS.BASE.SITE_ID," + GPSProfile.RTKSettings.BaseID;
                    bOK = SendSimpleRequest(szCommand, true);
                }
            }
            #endregion   

            SetProgress(50);

            #region STEP 5 - if Device internal
            // Step 5 depends on the correction link. Internal GPRS configures APN, network mode,
            // server and mountpoint. External GPRS only selects the BLUE datalink for a rover. The
            // two radio branches set datalink, baud and radio parameters.
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                //---> NETWORK CONFIGURATION <---

                //--> SET,NETWORK.APN
                if (bOK)
                {
                    szCommand = "SET,NETWORK.APN," + GPSProfile.RTKSettings.Provider.APN;
                    bOK = SendSimpleRequest(szCommand, true);
                }
                //--> SET,NETWORK.APNUSER
                if (bOK)
                {
                    szCommand = "SET,NETWORK.APNUSER," + GPSProfile.RTKSettings.Provider.UserID;
                    bOK = SendSimpleRequest(szCommand, true);
                }
                //--> SET,NETWORK.APNPASS
                if (bOK)
                {
                    szCommand = "SET,NETWORK.APNPASS," + GPSProfile.RTKSettings.Provider.Password;
                    bOK = SendSimpleRequest(szCommand, true);
                }

                SetProgress(60);

                //--> SET,NETWORK.MODE,NTRIP°° 
                if(bOK)
                {
                    // CSD mode has its own command sequence in SetCSDMode. PPP is a single mode
                    // command, and any mode other than CSD or PPP is sent as NTRIP.
                    if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                        bOK = SetCSDMode();
                    else 
                    {
                        if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                            szCommand = "SET,NETWORK.MODE,PPP";
                        else
                            szCommand = "SET,NETWORK.MODE,NTRIP";

                        bOK = SendSimpleRequest(szCommand, true);
                    }

                }

                //--> SET,NETWORK.ATTNET,ENABLE°°
                if (bOK && m_FirmwareVer == GPSFirmwareVer.Second)
                    bOK = SendSimpleRequest("SET,NETWORK.ATTNET,ENABLE", true);


                //--> SET,NETWORK.RESET°°	
                //Reset network to take new settings into the effect.
                if (bOK)
                {
                    bOK = SendSimpleRequest("SET,NETWORK.RESET", true);
                }

                //--------------------------
                if (bOK)
                {
                    // A rover always switches its datalink to the network; a base does so only in
                    // NTRIP mode.
                    if (GPSProfile.IntrumentType == InstrumentType.itGPSRover ||
                        (GPSProfile.IntrumentType == InstrumentType.itGPSBase && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP)) 
                    {
                        //--> SET,DEVICE.CUR_DATALINK,NETWORK°° v 1.66
                        szCommand = "SET,DEVICE.CUR_DATALINK,NETWORK";
                        bOK = SendSimpleRequest(szCommand, true);

                        // Blocks the calling thread for 60 seconds after the datalink switch. Only
                        // then is the network status read, and a status of 418 is answered with a
                        // disconnect.
                        System.Threading.Thread.Sleep(60000);

                        if (GetNetworkStatus() == 418)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.DISCONNECT", true);
                        }
                    }
                }
                //--------------------------
                SetProgress(70);

                // NTRIP and PPP modes need a server address and port. In CSD mode, a rover instead
                // gets its dial number, taken from the same IP field.
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP || GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                {
                    //--> SET,NETWORK.ADDR
                    if (bOK)
                    {
                        szCommand = "SET,NETWORK.ADDR," + GPSProfile.RTKSettings.NTRIPServer.IP;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                    //--> SET,NETWORK.PORT,3000°° v 1.61
                    if (bOK)
                    {
                        szCommand = "SET,NETWORK.PORT," + GPSProfile.RTKSettings.NTRIPServer.Port;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                }
                else
                {
                    if (GPSProfile.IntrumentType == InstrumentType.itGPSRover && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                    {
                        szCommand = "SET,NETWORK.BASE_NUMBER," + GPSProfile.RTKSettings.NTRIPServer.IP;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                }

                // This command is sent even when an earlier step failed, and its result overwrites
                // bOK. Auto-connect is YES only in NTRIP mode with all steps so far successful.
                if (bOK && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP)
                    szCommand = "SET,NETWORK.AUTO_CONNECT,YES";
                else
                    szCommand = "SET,NETWORK.AUTO_CONNECT,NO";

                bOK = SendSimpleRequest(szCommand, true);

                SetProgress(80);

                // The result of this branch comes from ConnectMountpoint alone, which sends the
                // mountpoint settings and then runs ConnectGPRS. Passing false keeps NMEA logging
                // off.
                bOK = ConnectMountpoint(false);
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                if (bOK && GPSProfile.IntrumentType == InstrumentType.itGPSRover)
                {
                    szCommand = "SET,DEVICE.CUR_DATALINK,BLUE";
                    bOK = SendSimpleRequest(szCommand, true);
                }
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal)
            {
                if (bOK)
                {
                    // The internal radio gets a fixed external baud rate of 38400, while the
                    // external radio branch takes its baud rate from the profile.
                    szCommand = "SET,EXTERNAL.BAUD,38400";
                    bOK = SendSimpleRequest(szCommand, true);
                }
                    //--> SET,DEVICE.CUR_DATALINK,UHF°° v 1.66
                if (bOK)
                {
                    szCommand = "SET,DEVICE.CUR_DATALINK,UHF";
                    bOK = SendSimpleRequest(szCommand, true);
                }
                //--> SET,RADIO.FREQUENCY,470.9375°° v 1.61
                if (bOK && GPSProfile.RTKSettings.RadioFrequenceList.Length > 0)
                {
                    // The frequency list is sent only when the profile holds one.
                    szCommand = "SET,RADIO.FREQUENCY," + GPSProfile.RTKSettings.RadioFrequenceList;
                    bOK = SendSimpleRequest(szCommand, true);
                }
                //--> SET,RADIO.CHANNEL,1°° v 1.66
                if (bOK)
                {
                    szCommand = "SET,RADIO.CHANNEL," + GPSProfile.RTKSettings.RadioChannel.ToString();
                    SendSimpleRequest(szCommand, true);
                }

                SetProgress(60);

                //--> SET,RADIO.MODE,HBR°° v 1.66
                szCommand = "SET,RADIO.MODE," + GPSProfile.RTKSettings.RadioMode.ToString();
                // From the radio mode onwards, commands are sent whatever bOK holds. The mode
                // reply replaces bOK, while the channel, spacing and power replies are not
                // checked.
                bOK = SendSimpleRequest(szCommand, true);

                string sAnswer;

                // A RadioSpacing of 1 gives 20, 2 gives 12.5, and any other value gives 25.
                if (GPSProfile.RTKSettings.RadioSpacing == 1)
                    szCommand = "SET,RADIO.CHANNEL_SPACING,20";
                else if (GPSProfile.RTKSettings.RadioSpacing == 2)
                    szCommand = "SET,RADIO.CHANNEL_SPACING,12.5";
                else
                    szCommand = "SET,RADIO.CHANNEL_SPACING,25";
                
                // Sent with bShowMsg false, so a refusal of the spacing does not overwrite
                // m_sLastErrorMessage.
                SendSimpleRequest(szCommand, true, false, false, out sAnswer);
             
            
                // Any positive RadioPower selects HIGH; zero or a negative value selects LOW.
                if (GPSProfile.RTKSettings.RadioPower > 0)
                    szCommand = "SET,RADIO.POWER,HIGH";
                else
                    szCommand = "SET,RADIO.POWER,LOW";

                SendSimpleRequest(szCommand, true);

                SetProgress(80);
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioExternal)
            {
                if (bOK)
                {
                    szCommand = "SET,DEVICE.CUR_DATALINK,EXT";
                    bOK = SendSimpleRequest(szCommand, true);
                }

                if (bOK)
                {
                    szCommand = "SET,EXTERNAL.BAUD," + GPSProfile.RTKSettings.RadioExtBaudRate.ToString();
                    bOK = SendSimpleRequest(szCommand, true);
                }
            }
            #endregion

            SetProgress(100);

            // Listeners learn the outcome before m_bConfiguring is cleared.
            GPSConfigurationCompleted(bOK);

            m_bConfiguring = false;

            return bOK;
        }

        /// <summary>
        /// Sets CSD network mode and, only for Second firmware, its protocol, speed and connection
        /// type, each step running only if the previous one succeeded. Protocol 0 selects ANALOG
        /// and any other value ISDN110. Speeds 1 to 4 select 2400, 4800, 9600 and 14400, and any
        /// other value selects AUTO. Connection 0 selects TRANSPARENT and any other value
        /// NON_TRANSPARENT.
        /// </summary>
        protected bool SetCSDMode()
        {
            string szCommand = "SET,NETWORK.MODE,CSD";
            bool bOK = SendSimpleRequest(szCommand, true);

            if (m_FirmwareVer == GPSFirmwareVer.Second)
            {
                if (bOK)
                {
                    if(GPSProfile.RTKSettings.NTRIPServer.Protocol == 0)
                        szCommand = "SET,NETWORK.CSD_PROTOCOL,ANALOG";
                    else
                        szCommand = "SET,NETWORK.CSD_PROTOCOL,ISDN110";

                    bOK = SendSimpleRequest(szCommand, true);
                }

                if (bOK)
                {
                    if (GPSProfile.RTKSettings.NTRIPServer.Speed == 1)
                        szCommand = "SET,NETWORK.CSD_SPEED,2400";
                    else if (GPSProfile.RTKSettings.NTRIPServer.Speed == 2)
                        szCommand = "SET,NETWORK.CSD_SPEED,4800";
                    else if (GPSProfile.RTKSettings.NTRIPServer.Speed == 3)
                        szCommand = "SET,NETWORK.CSD_SPEED,9600";
                    else if (GPSProfile.RTKSettings.NTRIPServer.Speed == 4)
                        szCommand = "SET,NETWORK.CSD_SPEED,14400";
                    else
                        szCommand = "SET,NETWORK.CSD_SPEED,AUTO";

                    bOK = SendSimpleRequest(szCommand, true);
                }

                if (bOK)
                {
                    if (GPSProfile.RTKSettings.NTRIPServer.Connection == 0)
                        szCommand = "SET,NETWORK.CSD_TYPE,TRANSPARENT";
                    else
                        szCommand = "SET,NETWORK.CSD_TYPE,NON_TRANSPARENT";

                    bOK = SendSimpleRequest(szCommand, true);
                }
           }

            return bOK;
        }



        /// <summary>
        /// Saves and restores m_bConfiguring, so a call from within DoConfigureReceiver leaves the
        /// flag set for the rest of that sequence. For internal GPRS in NTRIP mode, it sends the
        /// mountpoint, the credentials and a GGA upload interval of 5 before ConnectGPRS. The value
        /// returned is ConnectGPRS's result, not that of the earlier steps. Links other than GPRS
        /// return true without sending any command.
        /// </summary>
        public override bool ConnectMountpoint(bool bStartLoggingNMEA)
        {
            bool bRet = true;
            bool bConfiguringOld = m_bConfiguring;
            m_bConfiguring = true;

            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                string szCommand;
                if (bRet)
                {

                    //--> SET,NETWORK.MOUNTPOINT
                    if (bRet && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP)
                    {
                        szCommand = "SET,NETWORK.MOUNTPOINT," + GPSProfile.RTKSettings.CurrentMountpoint;
                        bRet = SendSimpleRequest(szCommand, true);
                    }

                    //--> SET,NETWORK.MOUNTPOINTUSERPASS,user|password
                    if (bRet && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP)
                    {
                        // User and password are joined with '|' into one parameter: user "a" and
                        // password "b" give "a|b".
                        szCommand = "SET,NETWORK.MOUNTPOINTUSERPASS," + GPSProfile.RTKSettings.NTRIPServer.UserID + "|" + GPSProfile.RTKSettings.NTRIPServer.Password;
                        bRet = SendSimpleRequest(szCommand, true);
                    }

                    //--> SET,NETWORK.UPLOADGGA,5°° //after  NETWORK.RESET
                    if (bRet && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP)
                    {
                        szCommand = "SET,NETWORK.UPLOADGGA,5";
                        bRet = SendSimpleRequest(szCommand, true);
                    }

                    bRet = ConnectGPRS();

                }
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                bRet = ConnectGPRS();
            }


            if (bStartLoggingNMEA)
                StartLogNMEA(GPSPollingRequest.prStandard);

            m_bConfiguring = bConfiguringOld;

            return bRet;
        }

        /// <summary>
        /// For internal GPRS, a rover first gets its correction message type and rover mode, then a
        /// network reconnect; rover and base both end with an RTK reset. For external GPRS, the
        /// NTRIP connection is reopened with a fresh GGA sentence. Any other link type returns
        /// false.
        /// </summary>
        public override bool ConnectGPRS()
        {
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                //-> DIFF_TYPE
                bool bOk = true;
                string szCommand;
                if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
                {
                    if (bOk)
                    {
                        string sMsgType;
                        // This mapping tests RTCM3MSM second, but it yields the same texts as the
                        // one in DoConfigureReceiver.
                        if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCA)
                            sMsgType = "RTCA";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
                            sMsgType = "RTCM32MSM";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
                            sMsgType = "RTCM2";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMR)
                            sMsgType = "CMR";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                            sMsgType = "CMRPLUS";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.DGPS)
                            sMsgType = "DGPS";
                        else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.NovatelX)
                            sMsgType = "NOVATELX";
                        else
                            sMsgType = "RTCM3";

                        szCommand = "SET,GPS.BASE.DIFF_TYPE," + sMsgType;
                        bOk = SendSimpleRequest(szCommand, true);
                    }

                    //-- > SET,DEVICE.SYS_MODE,ROVER

                    if (bOk)
                    {
                        szCommand = "SET,DEVICE.SYS_MODE,ROVER";
                        bOk = SendSimpleRequest(szCommand, true);
                    }

                    if (bOk)
                    {
                        GetNetworkStatus();

                        // Only the reconnect runs with a temporary timeout of 120; ResetTimeout
                        // restores the normal timeout straight after.
                        SetTimeoutTemporary(120);

                        szCommand = "SET,NETWORK.RECONNECT";
                        bOk = SendSimpleRequest(szCommand, true);

                        ResetTimeout();
                    }


                }

                if (bOk)
                {
                    szCommand = "SET,GPS.RTKRESET";
                    bOk = SendSimpleRequest(szCommand, true);
                }

                return bOk;
            }
            else if  (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                // Keeps the old state because StopLogNMEA clears bLoggingNMEA, and the restart
                // below depends on whether logging was on before.
                bool bLogging = bLoggingNMEA;

                if (bLoggingNMEA)
                    StopLogNMEA();

                DisconnectGPRS();

                // Periodic output is off while the one-shot GGA query runs. The sentence, or "" if
                // none came, is handed to OpenNTRIPConnection.
                string sGGA = GetGGA();

                if (bLogging)
                    StartLogNMEA(GPSPollingRequest.prStandard);

                bool bRet = OpenNTRIPConnection(sGGA);

                return bRet;
            }
            else
                return false;
        }

        /// <summary>
        /// Internal GPRS is dropped by a command to the receiver, and external GPRS by stopping the
        /// NTRIP corrections. Other links are left alone.
        /// </summary>
        public override void DisconnectGPRS()
        {
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                string szCommand = "SET,NETWORK.DISCONNECT";
                SendSimpleRequest(szCommand, true);
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                this.StopReceiveNTRIPCorrections();
            }
        }

        /// <summary>
        /// For internal GPRS, a status of 418 or 437 counts as connected. When the first query does
        /// not return 418, a second GET,NETWORK.STATUS is sent for the 437 test.
        /// </summary>
        public override bool IsConnectedGPRS()
        {
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                return GetNetworkStatus() == 418 || GetNetworkStatus() == 437;
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                return IsReceivingNTRIPCorrections();
            }
            else
                return false;
        }

        /// <summary>
        /// Wraps each non-empty correction block in a frame and writes it straight to the port,
        /// outside the command-reply handling. The frame holds two fixed start bytes, four fixed
        /// bytes, a two-byte payload length, the payload, four checksum bytes from CalcCheckSum and
        /// one fixed end byte. For example, 100 payload bytes give a 113-byte frame: length at
        /// offsets 6–7, payload at 8–107, checksum at 108–111, end byte at 112.
        /// </summary>
        protected override void ntrip_OnCorrections(byte[] data)
        {
            if (data.Length > 0)
            {
                byte[] bufferToSend = new byte[data.Length + 13];

                ulong iCheckSum = CalcCheckSum(data);

                bufferToSend[0] = (byte)0xcc;
                bufferToSend[1] = (byte)0x33;
                bufferToSend[2] = 0;
                bufferToSend[3] = 0;
                bufferToSend[4] = 1;
                bufferToSend[5] = 0;
                // On a little-endian host, the first two bytes of the int are its low half, so the
                // length goes out low byte first.
                Array.Copy(BitConverter.GetBytes(data.Length), 0, bufferToSend, 6, 2);
                Array.Copy(data, 0, bufferToSend, 8, data.Length);
                // Only the first four of the eight ulong bytes are copied. On a little-endian host
                // these hold the whole 32-bit CRC, low byte first.
                Array.Copy(BitConverter.GetBytes(iCheckSum), 0, bufferToSend, 8 + data.Length, 4);
                bufferToSend[data.Length + 12] = (byte)0xa7;

                if (m_Port != null)
                {
                    m_Port.SendDataDirect(bufferToSend);
                }

                // With RTCM31 set in the profile, the raw corrections are also passed to
                // ProcessRTCM31 after they have been sent.
                if (GPSProfile.RTKSettings.RTCM31)
                    ProcessRTCM31(data);
            }
            
        }

        /// <summary>
        /// The NTRIP client gets the last GGA sentence the parser saw, which is empty before any
        /// GGA has been parsed.
        /// </summary>
        protected override string ntrip_OnRequestGGA()
        {
            return m_nmeaparser.LastGGA;
        }

        /// <summary>
        /// NTRIP reconnect attempts are reported through the GPSReconnecting event.
        /// </summary>
        protected override void ntrip_OnReconnecting()
        {
            GPSReconnecting();
        }

        /// <summary>
        /// Table-free reflected CRC-32 with an initial value of 0 and no final inversion. For each
        /// byte, the low 8 bits of crc XOR byte pick a CRC32Value, which is XORed with crc shifted
        /// right by 8. The 0xffffff mask keeps the shifted part within 24 bits, so the result stays
        /// below 2^32. An empty array gives 0.
        /// </summary>
        ulong CalcCheckSum(byte[] data)
        {
            ulong iCRC = 0;
            ulong tmp1;
            ulong tmp2;

            for (int i = 0; i < data.Length; i++)
            {
                tmp1 = (iCRC >> 8) & 0xffffff;

                tmp2 = CRC32Value((int)((iCRC ^ data[i]) & 0xff));

                iCRC = (ulong)tmp1 ^ tmp2;
            }

            return iCRC;
        }

        /// <summary>
        /// Reflected form of the CRC-32 polynomial, applied bit by bit in CRC32Value.
        /// </summary>
        ulong CRC32_POLYNOMIAL = 0xedb88320;

        /// <summary>
        /// Computes the table entry for one byte on the fly with eight shift-and-conditional-XOR
        /// rounds. For example, 128 has its only set bit reach position 0 after seven shifts, so
        /// the eighth round gives 0 XOR the polynomial, 0xEDB88320. An input of 0 gives 0.
        /// </summary>
        ulong CRC32Value(int i)
        {
            ulong iRet = (ulong)i;
            for (int j = 8; j > 0; j--)
            {
                if ((iRet & 1) != 0)
                    iRet = (ulong)((ulong)(iRet >> 1) ^ CRC32_POLYNOMIAL);
                else
                    iRet >>= 1;
            }
            return iRet;
        }

        /// <summary>
        /// Switches the receiver to base mode at posBase and starts sending corrections over the
        /// configured link, optionally recording raw data into sPPFile. Logging is stopped first
        /// and restarted at the end whatever the outcome. Steps are chained on bOK, except the
        /// network reconnect and the CSD setup, which replace bOK. bErrorOnPPData reports only a
        /// refused STARTRECORD.
        /// </summary>
        public override bool StartBase(string sBaseName, double dAntHeight, GPSPosition posBase, string sPPFile, out bool bErrorOnPPData)
        {
             bool bOK = true;
            bErrorOnPPData = false;

            StopLogNMEA();
           
            string szCommand;
            
            if (bOK)
            {
                szCommand = "SET,DEVICE.SYS_MODE,BASE";
                bOK = SendSimpleRequest(szCommand, true);
            }

            // On Default firmware, 0.078 m is added to the antenna height before it is sent. For
            // example, 1.5 m is sent as "1578".
            if (bOK)
            {
                //check firmware
                if(m_FirmwareVer == GPSFirmwareVer.Default)
                    dAntHeight += 0.078;
                
                szCommand = "SET,DEVICE.ANT_HEIGHT," + (dAntHeight * 1000.0).ToString("F0");
                bOK = SendSimpleRequest(szCommand, true);
            }

            string sPosition, sData;

            if (bOK)
            {
                // The height sent is posBase's height plus dAntHeight, including the
                // Default-firmware offset when it was added.
                posBase.Height += dAntHeight;

                szCommand = "SET,GPS.BASE.POSITION,REPEAT";
                // Latitude and longitude are held in radians and sent in degrees with nine
                // decimals, longitude first, joined by '|'; the height has four decimals. For
                // example, a longitude of 0.1 rad is sent as 5.729577951.
                sPosition = "," + ((posBase.Longitude * 180 / Math.PI)).ToString("F9", Common.nfs.nfi) + "|"
                                + ((posBase.Latitude * 180 / Math.PI)).ToString("F9", Common.nfs.nfi) + "|"
                                 + posBase.Height.ToString("F4", Common.nfs.nfi);

                // This overload sends the command and its parameters together, but accepts an OK
                // echo of the command either with or without them.
                bOK = SendSimpleRequest(szCommand, sPosition, true, true, false, out sData);
            }
           
            string sMsgType;

            // External GPRS is absent from this list, so with that link no message type is sent
            // here.
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal ||
                GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal ||
                GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioExternal)
            {//MESSAGE TYPE
                if (bOK)
                {
                    if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCA)
                        sMsgType = "RTCA";
                    else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
                        sMsgType = "RTCM32MSM";
                    else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
                        sMsgType = "RTCM2";
                    else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMR)
                        sMsgType = "CMR";
                    else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                        sMsgType = "CMRPLUS";
                    else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.DGPS)
                        sMsgType = "DGPS";
                    else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.NovatelX)
                        sMsgType = "NOVATELX";
                    else
                        sMsgType = "RTCM3";

                    szCommand = "SET,GPS.BASE.DIFF_TYPE," + sMsgType;
                    bOK = SendSimpleRequest(szCommand, true);
                }
            }
           
            if (bOK && GPSProfile.RTKSettings.BaseID.Length > 0)
            {
                 szCommand = "SET,GPS.BASE.SITE_ID," + GPSProfile.RTKSettings.BaseID;
                 bOK = SendSimpleRequest(szCommand, true);
            }

            // Network setup here runs only for internal GPRS in CSD, NTRIP or DYNAMICDNS mode.
            // NTRIP sends no mode command in this method, while DYNAMICDNS is sent as PPP.
            if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
            {
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD ||
                    GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP ||
                    GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.DYNAMICDNS)
                {
                    if (bOK)
                    {
                        szCommand = "SET,NETWORK.APN," + GPSProfile.RTKSettings.Provider.APN;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                    //--> SET,NETWORK.APNUSER
                    if (bOK)
                    {
                        szCommand = "SET,NETWORK.APNUSER," + GPSProfile.RTKSettings.Provider.UserID;
                        bOK = SendSimpleRequest(szCommand, true);
                    }
                    //--> SET,NETWORK.APNPASS
                    if (bOK)
                    {
                        szCommand = "SET,NETWORK.APNPASS," + GPSProfile.RTKSettings.Provider.Password;
                        bOK = SendSimpleRequest(szCommand, true);
                    }

                    if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                        bOK = SetCSDMode();
                    else if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.DYNAMICDNS)
                    {
                        szCommand = "SET,NETWORK.MODE,PPP";
                        bOK = SendSimpleRequest(szCommand, true);
                    }

                    if (bOK)
                    {
                        SetTimeoutTemporary(30);

                        bOK = SendSimpleRequest("SET,NETWORK.RESET", true);

                        ResetTimeout();
                    }

                    if (bOK)
                    {
                        szCommand = "SET,DEVICE.CUR_DATALINK,NETWORK";

                        SetTimeoutTemporary(30);

                        bOK = SendSimpleRequest(szCommand, true);

                        ResetTimeout();

                        // Blocks the caller for 60 seconds after the switch to the network
                        // datalink.
                        System.Threading.Thread.Sleep(60000);
                    }

                    // The reconnect is sent without checking bOK, and its result replaces bOK.
                    if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.NTRIP || GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.DYNAMICDNS)
                    {
                        SetTimeoutTemporary(120);

                        szCommand = "SET,NETWORK.RECONNECT";
                        bOK = SendSimpleRequest(szCommand, true);

                        ResetTimeout();
                    }

                }
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal)
            {
                if (bOK)
                {
                    szCommand = "SET,DEVICE.CUR_DATALINK,UHF";
                    bOK = SendSimpleRequest(szCommand, true);
                }
            }
            else if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkRadioExternal)
            {
                if (bOK)
                {
                    szCommand = "SET,DEVICE.CUR_DATALINK,EXT";
                    bOK = SendSimpleRequest(szCommand, true);
                }

                if (bOK)
                {
                    szCommand = "SET,EXTERNAL.BAUD," + GPSProfile.RTKSettings.RadioExtBaudRate.ToString();
                    bOK = SendSimpleRequest(szCommand, true);
                }
            }

            string sResult;

            if (GPSProfile.GPSSettings.LogDataPP)
            {
                //--> STOPRECORD
                if (bOK)
                {
                    StopDataRecord();

                    // The point name is cut to eight characters, so "STATION01" becomes
                    // "STATION0".
                    if (sPPFile.Length > 8)
                        sPPFile = sPPFile.Substring(0, 8);

                    szCommand = "SET,DEVICE.RECORD.POINTNAME," + sPPFile;
                    SendSimpleRequest(szCommand, true);

                    SetLoggingRate(GPSProfile.GPSSettings.LoggingRate);

                    szCommand = "SET,DEVICE.RECORD.STARTRECORD";
                    // bShowMsg is false here, so a refused STARTRECORD sets bErrorOnPPData instead
                    // of m_sLastErrorMessage. The false bOK also skips the auto-base and start
                    // steps below.
                    bOK = SendSimpleRequest(szCommand, true, false, false, out sResult);

                    if (!bOK)
                        bErrorOnPPData = true;
                }
            }


            //  SET,GPS.BASE.AUTO_BASE,YES*5E
            if (bOK)
            {
                szCommand = "SET,GPS.BASE.AUTO_BASE,YES";
                bOK = SendSimpleRequest(szCommand, true);
            }

            if (bOK)
            {
                // Waits 5 seconds between enabling auto base and STARTBASE, which then runs with a
                // temporary timeout of 30.
                System.Threading.Thread.Sleep(5000);
                SetTimeoutTemporary(30);
                szCommand = "SET,DEVICE.STARTBASE";
                bOK = SendSimpleRequest(szCommand, true);
                ResetTimeout();
            }

            // Logging restarts even when a step failed.
            StartLogNMEA(GPSPollingRequest.prStandard);

            return bOK;
        }

        /// <summary>
        /// Returns the receiver to rover mode without corrections: any recording is stopped, the
        /// RTK engine is reset, base transmission is stopped and the datalink is cleared. No reply
        /// is checked, so every command is sent even if an earlier one failed.
        /// </summary>
        public override void ConfigureAutonomousMode()
        {
            string szCommand;
            StopDataRecord();

            //--> SET,DEVICE.SYS_MODE,ROVER*78
            szCommand = "SET,DEVICE.SYS_MODE,ROVER";
            SendSimpleRequest(szCommand, true);

            szCommand = "SET,GPS.RTKRESET";
            SendSimpleRequest(szCommand, true);

            SetTimeoutTemporary(10);

            SendSimpleRequest("SET,DEVICE.STOPBASE", true);

            ResetTimeout();

            szCommand = "SET,DEVICE.CUR_DATALINK,NO_DATALINK";
            SendSimpleRequest(szCommand, true);

        }

        /// <summary>
        /// Reads the recording status as the text after ",OK," and sends STOPRECORD only for the
        /// status codes listed. Any other status, or a failed query, sends nothing. The query runs
        /// with bShowMsg false, so its failure leaves m_sLastErrorMessage as it was.
        /// </summary>
        void StopDataRecord()
        {
            string sRecStatus = "";

            if (SendSimpleRequest("GET,DEVICE.RECORD.STATUS", true, false, true, out sRecStatus))
            {
                if (sRecStatus == "0502" || //recording
                    sRecStatus == "0503" || //memory is full
                    sRecStatus == "0505" || //mem write error
                    sRecStatus == "0506" || //mem erase err
                    sRecStatus == "0507")   //mem IO err
                {
                    string szCommand = "SET,DEVICE.RECORD.STOPRECORD";
                    SendSimpleRequest(szCommand, true);
                }
            }
        }

        /// <summary>
        /// Stops the periodic logs around the RTK reset and restarts them only if they were on
        /// before. The constellation setters below follow the same pattern.
        /// </summary>
        public override void ResetRTK()
        {
            base.ResetRTK();

            

            bool bLog = bLoggingNMEA;
            if (bLoggingNMEA)
                StopLogNMEA();

            string szCommand;
            szCommand = "SET,GPS.RTKRESET";
            SendSimpleRequest(szCommand, true);

            if (bLog)
                StartLogNMEA(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// After the base class call, sends the GLONASS switch with the logs paused as in ResetRTK.
        /// </summary>
        public override void SetGLONASS(bool bGlonass)
        {
            base.SetGLONASS(bGlonass);

            bool bLog = bLoggingNMEA;
            if (bLoggingNMEA)
                StopLogNMEA();

            string szCommand;
            if (bGlonass)
                szCommand = "SET,GPS.GLONASS,ENABLE";
            else
                szCommand = "SET,GPS.GLONASS,DISABLE";

            SendSimpleRequest(szCommand, true);

            if (bLog)
                StartLogNMEA(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// Unlike DoConfigureReceiver, this sends the BeiDou switch whatever the firmware level is.
        /// </summary>
        public override void SetBEIDOU(bool bBeiDou)
        {
            base.SetBEIDOU(bBeiDou);

            bool bLog = bLoggingNMEA;
            if (bLoggingNMEA)
                StopLogNMEA();

            string szCommand;
            if (bBeiDou)
                szCommand = "SET,GPS.BEIDOU,ENABLE";
            else
                szCommand = "SET,GPS.BEIDOU,DISABLE";

            SendSimpleRequest(szCommand, true);

            if (bLog)
                StartLogNMEA(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// Unlike DoConfigureReceiver, this sends the SBAS switch whatever the firmware level is.
        /// </summary>
        public override void SetSBAS(bool bSBAS)
        {
            base.SetSBAS(bSBAS);

            bool bLog = bLoggingNMEA;
            if (bLoggingNMEA)
                StopLogNMEA();

            string szCommand;
            if (bSBAS)
                szCommand = "SET,GPS.SBAS,ENABLE";
            else
                szCommand = "SET,GPS.SBAS,DISABLE";

            SendSimpleRequest(szCommand, true);

            if (bLog)
                StartLogNMEA(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// Unlike DoConfigureReceiver, this sends the Galileo switch whatever the firmware level
        /// is.
        /// </summary>
        public override void SetGALILEO(bool bGalileo)
        {
            base.SetGALILEO(bGalileo);

            bool bLog = bLoggingNMEA;
            if (bLoggingNMEA)
                StopLogNMEA();

            string szCommand;
            if (bGalileo)
                szCommand = "SET,GPS.GALILEO,ENABLE";
            else
                szCommand = "SET,GPS.GALILEO,DISABLE";

            SendSimpleRequest(szCommand, true);

            if (bLog)
                StartLogNMEA(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// Sets both the tracking elevation mask and the recording cut angle to the same value,
        /// without pausing the logs.
        /// </summary>
        public override void SetCutOff(int iCutOff)
        {
            string szCommand;
            szCommand = "SET,GPS.ELE_MASK," + iCutOff.ToString();
            SendSimpleRequest(szCommand, true);

            szCommand = "SET,DEVICE.RECORD.CUTANGLE," + iCutOff.ToString();
            SendSimpleRequest(szCommand, true);
        }

        /// <summary>
        /// Sends the channel directly, without pausing the logs or checking the reply.
        /// </summary>
        public override void SetRadioChannel(int iChannel)
        {
            string szCommand;
            szCommand = "SET,RADIO.CHANNEL," + iChannel.ToString();
            SendSimpleRequest(szCommand, true);
        }

        /// <summary>
        /// Converts metres to millimetres with no decimals, so 1.234 m is sent as "1234".
        /// </summary>
        public override void SetAntennaHeight(double dAntennaHeight)
        {
            string szCommand;
            szCommand = "SET,DEVICE.ANT_HEIGHT," + (dAntennaHeight * 1000.0).ToString("F0");
            SendSimpleRequest(szCommand, true);
        }

        /// <summary>
        /// Fills lst with the mountpoints of the configured caster and returns true when at least
        /// one was added. External GPRS downloads the list over NTRIP; otherwise the receiver
        /// itself is asked, after an optional full network setup. Exceptions are swallowed,
        /// m_bConfiguring is cleared in finally, and m_sLastErrorMessage carries any error reported
        /// by the receiver.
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

                    string sMountpointsList;
                    
                    bool bOK = true;

                    // Periodic output is stopped before the list query, and this method does not
                    // restart it.
                    if (bLoggingNMEA)
                        StopLogNMEA();

                    // The full setup repeats the network part of DoConfigureReceiver, but it
                    // always selects NTRIP mode.
                    if (bFullSetup)
                    {
                        #region STEP 1
                        if (bOK)
                        {
                            SetTimeoutTemporary(10);

                            bOK = SendSimpleRequest("SET,DEVICE.STOPBASE", true);

                            ResetTimeout();
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,GPS.BASE.AUTO_BASE,NO", true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,DEVICE.CUR_DATALINK,NO_DATALINK", true);
                        }

                        SetProgress(20);

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,DEVICE.RTK.RECORD_RAW,NO", true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.AUTO_CONNECT,NO", true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,GPS.RTKTIMEOUT,60", true);
                        }

                        SetProgress(30);

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.UPLOADGGA, 0", true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.RESET", true);
                        }
                        #endregion

                        #region STEP 2
                        if (bOK)
                        {
                            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
                            {
                                bOK = SendSimpleRequest("SET,DEVICE.SYS_MODE,ROVER", true);
                            }
                            else if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
                            {
                                bOK = SendSimpleRequest("SET,DEVICE.SYS_MODE,BASE", true);
                            }
                        }

                        SetProgress(40);

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,GPS.RTKRESET", true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.APN," + GPSProfile.RTKSettings.Provider.APN, true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.APNUSER," + GPSProfile.RTKSettings.Provider.UserID, true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.APNPASS," + GPSProfile.RTKSettings.Provider.Password, true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.MODE,NTRIP", true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.RESET", true);
                        }

                        SetProgress(50);

                        //--> SET,DEVICE.CUR_DATALINK,NETWORK°° v 1.66
                        if (GetDeviceCurrDataLink() != "NETWORK")
                        {
                            // The datalink switch and its 60-second wait happen only when the
                            // receiver is not already on NETWORK. The result of the switch
                            // replaces bOK.
                            bOK = SendSimpleRequest("SET,DEVICE.CUR_DATALINK,NETWORK", true);
                            System.Threading.Thread.Sleep(60000);
                        }
                        //--------------------------
                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.ADDR," + GPSProfile.RTKSettings.NTRIPServer.IP, true);
                        }

                        if (bOK)
                        {
                            bOK = SendSimpleRequest("SET,NETWORK.PORT," + GPSProfile.RTKSettings.NTRIPServer.Port, true);
                        }

                        SetProgress(60);

                    }

                    // A status of 418 is answered with a disconnect before the list is requested,
                    // in both the full and the short path.
                    if (GetNetworkStatus() == 418)
                    {
                        SendSimpleRequest("SET,NETWORK.DISCONNECT", true);
                    }
                    #endregion

                    #region STEP 3
                    if (bOK)
                    {
                        SetProgress(70);

                        // The list query runs with a temporary timeout of 120, which ResetTimeout
                        // undoes after parsing.
                        SetTimeoutTemporary(120);

                        //-> GET,NETWORK.MOUNTPOINTLIST
                        m_sEndAnswer = "@GNSS,GET,NETWORK.MOUNTPOINTLIST";
                        if (m_Port != null && m_Port.SendCommand("GET,NETWORK.MOUNTPOINTLIST" + Common.CR, out sMountpointsList))
                        {
                            SetProgress(80);

                            // The OK echo must be present. The table is the text from "SOURCETABLE
                            // 200 OK" up to, but not including, "ENDSOURCETABLE".
                            int iPos = sMountpointsList.IndexOf("@GNSS,GET,NETWORK.MOUNTPOINTLIST,OK,");
                            if (iPos >= 0)
                            {
                                iPos = sMountpointsList.IndexOf("SOURCETABLE 200 OK");
                                if (iPos >= 0)
                                {
                                    sMountpointsList = sMountpointsList.Substring(iPos);
                                    iPos = sMountpointsList.IndexOf("ENDSOURCETABLE");
                                    if (iPos >= 0)
                                    {
                                        sMountpointsList = sMountpointsList.Substring(0, iPos);
                                        // Splitting on CR and LF separately makes each CRLF yield
                                        // an empty item, and the first item is the status line
                                        // itself. AddMountpoint receives every item.
                                        string[] items = sMountpointsList.Split(new char [] {'\r', '\n'});
                                       
                                        for (int i = 0; i < items.Length; i++)
                                        {
                                            AddMountpoint(lst, items[i]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string sErrorNum, sMsg;
                                // Without the OK echo, the error number follows ",ERROR,". The
                                // message reads "description (number)", or "Error:number" when no
                                // description is known.
                                ExtractErrorNumber(sMountpointsList, out sErrorNum, out sMsg);
                                if (sMsg.Length > 0)
                                    m_sLastErrorMessage = sMsg + " (" + sErrorNum + ")";
                                else
                                    m_sLastErrorMessage = "Error:" + sErrorNum;
                            }
                        }

                        SetProgress(100);

                        m_sEndAnswer = "";

                        ResetTimeout();
                    }
                    #endregion
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_bConfiguring = false;
                }
            }

            return lst.Count > 0;
        }

        /// <summary>
        /// Only status "0502" counts as logging; the other statuses that StopDataRecord treats as
        /// stoppable return false here.
        /// </summary>
        public override bool IsLoggingData()
        {
            bool bRet = false;
            string sRecStatus = "";

            if (SendSimpleRequest("GET,DEVICE.RECORD.STATUS", true, false, true, out sRecStatus))
            {
                bRet = sRecStatus == "0502"; //recording
                            
            }

            return bRet;
        }

        public override bool SupportStaticSurvey
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Restores the static flag and the file name, so later point logging builds its names from
        /// sLogFile and handles one recording per point.
        /// </summary>
        public override void RestartStaticLogData(string sLogFile, DateTime dtStartLogTime, Int16 iOccTime)
        {
            base.RestartStaticLogData(sLogFile, dtStartLogTime, iOccTime);
            m_bStatic = true;
            m_sLogFile = sLogFile;
        }
       
        /// <summary>
        /// Returns the receiver's current record point name, taken after the 37-character OK prefix
        /// and cut at '*'. Returns "" when there is no port or no OK echo.
        /// </summary>
        public override string GetLogFileName()
        {
            string sFileName = "";
            string sData;
            //-> GET,DEVICE.RECORD.POINTNAME
            m_sEndAnswer = "@GNSS,GET,DEVICE.RECORD.POINTNAME";
            if (m_Port != null && m_Port.SendCommand("GET,DEVICE.RECORD.POINTNAME" + Common.CR, out sData))
            {
                int iPos = sData.IndexOf("@GNSS,GET,DEVICE.RECORD.POINTNAME,OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 37);
                    sFileName = CleanString(sData);
                }
            }
            return sFileName;
        }

        /// <summary>
        /// Any value not in the list, such as 3 or 0, is sent as 1HZ. The reply is waited for but
        /// not checked.
        /// </summary>
        public override void SetLoggingRate(short iRate)
        {
            string sFrec;

            //Rate Default: 1 sec
            //1: 1 sec
            //2: 2 sec
            //5: 5 sec
            //10: 10 sec
            //15: 15 sec
            //30: 30 sec
            //60: 60 sec
            //1000: 5 Hz
            //1001: 10 Hz
            //1002: 20 Hz

            if (iRate == 2)
                sFrec = "2S";
            else if (iRate == 5)
                sFrec = "5S";
            else if (iRate == 10)
                sFrec = "10S";
            else if (iRate == 15)
                sFrec = "15S";
            else if (iRate == 30)
                sFrec = "30S";
            else if (iRate == 60)
                sFrec = "60S";
            else if (iRate == 1000)
                sFrec = "5HZ";
            else if (iRate == 1001)
                sFrec = "10HZ";
            else if (iRate == 1002)
                sFrec = "20HZ";
            else
                sFrec = "1HZ";

            string szCommand;
            szCommand = "SET,DEVICE.RECORD.INTERVAL," + sFrec;
            SendSimpleRequest(szCommand, true);
        }
     
        /// <summary>
        /// In static mode only the system mode changes, and StartPointLogging then starts one
        /// recording per point. Otherwise, with LogDataPP set, the receiver records continuously
        /// under sFileName, including raw RTK data on Second firmware. A refused STARTRECORD sets
        /// bErrorOnPPData and undoes the start through StopFileLogging.
        /// </summary>
        public override void StartFileLogging(bool bStatic, string sFileName, out bool bErrorOnPPData)
        {
            base.StartFileLogging(bStatic, sFileName, out bErrorOnPPData);

            m_sLogFile = sFileName;
            m_bStatic = bStatic;

            if (m_bStatic)
            {
                string szCommand = "SET,DEVICE.SYS_MODE,STATIC";
                SendSimpleRequest(szCommand, true);
            }
            else
            {
                if (GPSProfile.GPSSettings.LogDataPP)
                {
                    StopDataRecord();

                    string szCommand = "SET,DEVICE.RECORD.POINTNAME," + sFileName;
                    SendSimpleRequest(szCommand, true);

                    SetLoggingRate(GPSProfile.GPSSettings.LoggingRate);


                    if (m_FirmwareVer == GPSFirmwareVer.Second)
                    {
                        szCommand = "SET,DEVICE.RTK.RECORD_RAW,YES";
                        SendSimpleRequest(szCommand, true);
                    }

                    szCommand = "SET,DEVICE.RECORD.STARTRECORD";
                    string sRecStatus;
                    // bShowMsg is true here, so the refusal text also lands in
                    // m_sLastErrorMessage.
                    if(!SendSimpleRequest(szCommand, true, true, false, out sRecStatus))
                    {
                        bErrorOnPPData = true;
                        StopFileLogging();
                    }
                }
            }
        }

        /// <summary>
        /// Runs only if the base class accepts the point, and sends the antenna height first.
        /// Static surveys record one file per point, named from the first four characters of the
        /// log file and of the point name: "SITEA" and "P0012" give "SITEP001". Otherwise, Second
        /// firmware places a start marker in the running recording.
        /// </summary>
        public override bool StartPointLogging(string sPointName, Int16 iOccTime, double dAntennaHeight)
        {
            if (base.StartPointLogging(sPointName, iOccTime, dAntennaHeight))
            {
                bool bRes = true;

                string szCommand = "SET,DEVICE.ANT_HEIGHT," + (dAntennaHeight * 1000.0).ToString("F0");
                SendSimpleRequest(szCommand, true);

                if (m_bStatic)
                {
                    StopDataRecord();

                    string sLog = m_sLogFile;

                    if (sLog.Length > 4)
                        sLog = sLog.Substring(0, 4);

                    if (sPointName.Length > 4)
                        sPointName = sPointName.Substring(0, 4);

                    szCommand = "SET,DEVICE.RECORD.POINTNAME," + sLog + sPointName;
                    SendSimpleRequest(szCommand, true);

                    string sAnswer;

                    szCommand = "SET,DEVICE.RECORD.STARTRECORD";
                    // The STARTRECORD result is returned. In non-static mode on Default firmware,
                    // bRes stays true and no marker is sent.
                    bRes = SendSimpleRequest(szCommand, true, true, false, out sAnswer);
                }
                else
                {
                    if (m_FirmwareVer == GPSFirmwareVer.Second)
                    {
                        szCommand = "SET,DEVICE.RECORD.MARKER_START";
                        bRes = SendSimpleRequest(szCommand, true);
                    }
                }
               
                return bRes;
            }
            else
                return false;
        }

        /// <summary>
        /// A static point ends its recording, while Second firmware closes the marker and tags it
        /// with the point name. Default firmware in non-static mode sends nothing. The base class
        /// runs last in every case.
        /// </summary>
        public override void StopPointLogging(string sPointName, double dAntennaHeight)
        {
            if (m_bStatic)
            {
                StopDataRecord();
            }
            else if (m_FirmwareVer == GPSFirmwareVer.Second)
            {
                string szCommand = "SET,DEVICE.RECORD.MARKER_STOP";
                SendSimpleRequest(szCommand, true);

                szCommand = "SET,DEVICE.RECORD.MARKER_INFO," + sPointName;
                SendSimpleRequest(szCommand, true);
            }
            base.StopPointLogging(sPointName, dAntennaHeight);
        }

        /// <summary>
        /// A static point ends its recording, while Second firmware cancels the open marker. The
        /// base class runs last in every case.
        /// </summary>
        public override void AbortPointLogging()
        {

            if (m_bStatic)
            {
                StopDataRecord();
            }
            else if (m_FirmwareVer == GPSFirmwareVer.Second)
            {
                string szCommand = "SET,DEVICE.RECORD.MARKER_CANCEL";
                SendSimpleRequest(szCommand, true);
            }

            base.AbortPointLogging();
        }
        /// <summary>
        /// Recordings are stopped here only outside static mode; in static mode they are per point
        /// and StopPointLogging ends them. Raw recording is switched off on Second firmware, and
        /// after the base call the static flag and file name are reset.
        /// </summary>
        public override void StopFileLogging()
        {
            if (!m_bStatic)
            {
                StopDataRecord();
            }

            if (m_FirmwareVer == GPSFirmwareVer.Second)
            {
                string szCommand = "SET,DEVICE.RTK.RECORD_RAW,NO";
                SendSimpleRequest(szCommand, true);
            }

            base.StopFileLogging();

            m_bStatic = false;
            m_sLogFile = "";
        }

        public override bool IsFileLogging
        {
            get
            {
                return m_bFileLogging;
            }
        }

        public override bool IsPointLogging
        {
            get
            {
                return m_bPointLogging;
            }
        }

        public override bool GetMemoryInfo(out long iMemorySize, out long iMemoryFree)
        {
            iMemoryFree = 0;
            iMemorySize = 0;
            return true;
        }

        #endregion

        #region GPROPERTIES

        /// <summary>
        /// Resets the level to Default, then raises it to Second when the cleaned string has 'V' at
        /// index 9 followed by a version of at least 1.66 in characters 10–13. Galileo support
        /// needs 2.21 or more. For example, "2.30" there gives Second with Galileo, and "1.50"
        /// leaves Default without it. A failed query or a shorter string keeps Default.
        /// </summary>
        public virtual void CheckLastFirmware()
        {
            m_FirmwareVer = GPSFirmwareVer.Default;

            m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.FIRMWARE_VER";
            string sResult;
            if (m_Port != null && m_Port.SendCommand("GET,DEVICE.INFO.FIRMWARE_VER" + Common.CR, out sResult))
            {
                int iPos = sResult.IndexOf("@GNSS,GET,DEVICE.INFO.FIRMWARE_VER,OK,");
                if (iPos >= 0)
                {
                    // 38 is the length of the OK prefix searched for above, so the remaining text
                    // starts right after it.
                    sResult = sResult.Substring(iPos + 38);
                    sResult = CleanString(sResult);

                    if (sResult.Length >= 14 && sResult[9] == 'V')
                    {
                        double dVersion = Common.StringToDouble(sResult.Substring(10, 4));

                        if (dVersion >= 1.66)
                            m_FirmwareVer = GPSFirmwareVer.Second;

                        m_bSupportGalileo = dVersion >= 2.21;
                    }
                }
            }

        }

        /// <summary>
        /// Queries the date only once. While m_dateCurrent still holds DateTime's default year 1,
        /// it asks for one ZDA sentence; after a successful parse, later calls return true without
        /// sending anything. Fields 2, 3 and 4 after the sentence start are the day, month and
        /// year.
        /// </summary>
        public override bool GetCurrentDate()
        {
            if (m_dateCurrent.Year == 1)
            {
                try
                {
                    m_sEndAnswer = "$GPZDA,";
                    string sData;
                    if (m_Port != null && m_Port.SendCommand("LOG,ZDA,ONCE" + Common.CR, out sData))
                    {
                        int iPos = sData.IndexOf(m_sEndAnswer);
                        if (iPos >= 0)
                        {
                            sData = sData.Substring(iPos);

                            string[] items = sData.Split(new char[] { ',' });

                            if (items.Length > 5 && items[2].Length > 0 && items[3].Length > 0 && items[4].Length > 0)
                            {
                                int iYear = Common.StringToInt(items[4]);
                                int iMonth = Common.StringToInt(items[3]);
                                int iDay = Common.StringToInt(items[2]);

                                // An out-of-range day, month or year makes the DateTime
                                // constructor throw out of this method; the finally block still
                                // clears the marker.
                                m_dateCurrent = new DateTime(iYear, iMonth, iDay);
                                return true;
                            }
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                finally
                {
                    m_sEndAnswer = "";
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Sends the registration code and, when "OK" appears in the reply after its first
        /// character, rereads the expiry date. The marker is cleared even if the send throws.
        /// </summary>
        protected override bool ExtendExpireDate(string sCode)
        {
            bool bRet = false;

            try
            {
                m_sEndAnswer = "@GNSS,SET,DEVICE.REGI";
                string sResult;
                if (m_Port != null && m_Port.SendCommand("SET,DEVICE.REGI," + sCode + Common.CR, out sResult))
                {
                    if (sResult.IndexOf("OK") > 0)
                    {
                        GetExpireDate();
                        bRet = true;
                    }
                }
               
            }
            finally
            {
                m_sEndAnswer = "";
            }

            return bRet;
        }

        /// <summary>
        /// After the base call, reads the expiry as eight characters: four for the year, then two
        /// each for the month and the day. "0", or text of any other length, leaves m_bExpireDate
        /// and m_dateExpire unchanged.
        /// </summary>
        protected override void GetExpireDate()
        {
            base.GetExpireDate();
            //GET,DEVICE.EXPIRE_DATE
            
            m_sEndAnswer = "@GNSS,GET,DEVICE.EXPIRE_DATE";
            string sResult;

            if (m_Port != null && m_Port.SendCommand("GET,DEVICE.EXPIRE_DATE" + Common.CR, out sResult))
            {
                int iPos = sResult.IndexOf("@GNSS,GET,DEVICE.EXPIRE_DATE,OK,");
                if (iPos >= 0)
                {
                    sResult = sResult.Substring(iPos + 32);
                    sResult = CleanString(sResult);

                    if (sResult != "0" && sResult.Length == 8)
                    {
                        int year = Common.StringToInt(sResult.Substring(0, 4));
                        int month = Common.StringToInt(sResult.Substring(4, 2));
                        int day = Common.StringToInt(sResult.Substring(6, 2));

                        m_bExpireDate = true;
                        m_dateExpire = new DateTime(year, month, day);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the current datalink name cut at '*', or "" when the query fails or has no OK
        /// echo. GetMountpointList compares the result with "NETWORK".
        /// </summary>
        public string GetDeviceCurrDataLink()
        {
            m_sEndAnswer = "@GNSS,GET,DEVICE.CUR_DATALINK";

            string sData;
            if (m_Port != null && m_Port.SendCommand("GET,DEVICE.CUR_DATALINK" + Common.CR, out sData))
            {
                int iPos = sData.IndexOf("@GNSS,GET,DEVICE.CUR_DATALINK,OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 33);
                    sData = this.CleanString(sData);
                }
                else
                    sData = "";
            }
            else
                sData = "";

            return sData;
        }

        /// <summary>
        /// Returns the numeric network status taken after the 28-character OK prefix, or -1 when
        /// there is no port, no reply or no OK echo. 418 and 437 are the values the GPRS code in
        /// this class tests.
        /// </summary>
        public int GetNetworkStatus()
        {
            int iRet = -1;
            string sData;
            
            //-> GET,NETWORK.STATUS
            m_sEndAnswer = "@GNSS,GET,NETWORK.STATUS";
            if (m_Port != null && m_Port.SendCommand("GET,NETWORK.STATUS" + Common.CR, out sData))
            {
                int iPos = sData.IndexOf("@GNSS,GET,NETWORK.STATUS,OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 28);
                    sData = CleanString(sData);

                    iRet = Common.StringToInt(sData);
                }
            }

            return iRet;
        }

        

        /// <summary>
        /// Returns the serial number cut at '*'. With no port it returns "", and a reply without
        /// the OK echo is returned as received.
        /// </summary>
        public override string GetSerial()
        {
            string sData = "";
            m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.SERIAL";
            if (m_Port != null && m_Port.SendCommand("GET,DEVICE.INFO.SERIAL" + Common.CR, out sData))
            {
                int iPos = sData.IndexOf("@GNSS,GET,DEVICE.INFO.SERIAL,OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 32);
                    sData = CleanString(sData);
                }
            }

            return sData;
        }

        /// <summary>
        /// Fills lstInfo with "label|value" lines whose labels come from GPSReceiver.strList, with
        /// empty strings between groups. The order is battery, available datalinks, expiry date,
        /// then serial, hardware, firmware and BIOS versions. Each query sets its own end marker,
        /// and the finally block clears it.
        /// </summary>
        public override bool GetReceiverInfo(List<string> lstInfo)
        {
            lstInfo.Clear();
            if (m_Port == null)
                return false;

            bool bRet = false;
            try
            {
                string sData;

                bool bGPSBattery;
                byte iPrevACLineStatus, iPrevBatteryLifePercentA, iPrevBatteryLifePercentB;
                // The battery line appears only when the direct query succeeds, which the private
                // GetBatteryLevels allows only while connected, not configuring and not polling.
                if (GetBatteryLevels(out bGPSBattery, out iPrevACLineStatus, out iPrevBatteryLifePercentA, out iPrevBatteryLifePercentB))
                {
                    lstInfo.Add(GPSReceiver.strList[93] + "|" + iPrevBatteryLifePercentA.ToString() + "%");
                    lstInfo.Add("");
                }

                m_sEndAnswer = "@GNSS,GET,DEVICE.AVAILABLE_DATALINK";
                string sNET = GPSReceiver.strList[107] + "|";
                string sUHF = GPSReceiver.strList[108] + "|";
                 
                // A failed datalink query lists both links with "?".
                if (m_Port.SendCommand("GET,DEVICE.AVAILABLE_DATALINK" + Common.CR, out sData))
                {
                    int iPos = sData.IndexOf("@GNSS,GET,DEVICE.AVAILABLE_DATALINK,OK,NETWORK");
                    if (iPos >= 0) //GPRS
                    {
                        lstInfo.Add(sNET + GPSReceiver.strList[109]);
                    }
                    else
                    {
                        lstInfo.Add(sNET + GPSReceiver.strList[110]);
                    }

                    iPos = sData.IndexOf("@GNSS,GET,DEVICE.AVAILABLE_DATALINK,OK,UHF");
                    if (iPos >= 0)  //radio
                    {
                        lstInfo.Add(sUHF + GPSReceiver.strList[109]);
                    }
                    else
                    {
                        lstInfo.Add(sUHF + GPSReceiver.strList[110]);
                    }
                    
                }
                else
                {
                    lstInfo.Add(sNET + "?");
                    lstInfo.Add(sUHF + "?");
                }

                m_sEndAnswer = "";
                lstInfo.Add("");

                if (m_bExpireDate)
                {
                    lstInfo.Add(GPSReceiver.strList[114] + "|" + m_dateExpire.ToString("dd/MM/yyyy"));
                    lstInfo.Add("");
                }

                lstInfo.Add(GPSReceiver.strList[7] + "|" + GetSerial());

                m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.HARDWARE_VER";
                if (m_Port.SendCommand("GET,DEVICE.INFO.HARDWARE_VER" + Common.CR, out sData))
                {
                    int iPos = sData.IndexOf("@GNSS,GET,DEVICE.INFO.HARDWARE_VER,OK,");
                    if (iPos >= 0)
                    {
                        sData = sData.Substring(iPos + 38);
                        lstInfo.Add(GPSReceiver.strList[8] + "|" + CleanString(sData));
                    }
                }

                m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.FIRMWARE_VER";
                if (m_Port.SendCommand("GET,DEVICE.INFO.FIRMWARE_VER" + Common.CR, out sData))
                {
                    int iPos = sData.IndexOf("@GNSS,GET,DEVICE.INFO.FIRMWARE_VER,OK,");
                    if (iPos >= 0)
                    {
                        sData = sData.Substring(iPos + 38);
                        lstInfo.Add(GPSReceiver.strList[9] + "|" + CleanString(sData));
                    }
                }

                m_sEndAnswer = "@GNSS,GET,DEVICE.INFO.BIOS_VER";
                if (m_Port.SendCommand("GET,DEVICE.INFO.BIOS_VER" + Common.CR, out sData))
                {
                    int iPos = sData.IndexOf("@GNSS,GET,DEVICE.INFO.BIOS_VER,OK,");
                    if (iPos >= 0)
                    {
                        sData = sData.Substring(iPos + 34);
                        lstInfo.Add(GPSReceiver.strList[10] + "|" + CleanString(sData));
                    }
                }
            }
            finally
            {
                m_sEndAnswer = "";
            }
            return bRet;
        }

        /// <summary>
        /// While connected and not configuring, the power-level request is sent without waiting, so
        /// its reply is not read here. ExternalParser is the method in this class that parses
        /// POWER_LEVEL replies into GPSData.
        /// </summary>
        public override void GetBatteryLevels()
        {
            base.GetBatteryLevels();

            if (m_bConnected && !m_bConfiguring)
            {
                SendSimpleRequest("GET,DEVICE.POWER_LEVEL", false);
            }
        }

        /// <summary>
        /// Returns a battery percentage from a direct query only when connected, not configuring
        /// and not polling. While polling, it falls back to the request without waiting and returns
        /// false. For example, "…POWER_LEVEL,OK,85%*…" gives 85 in level A, and level B is set to
        /// 255.
        /// </summary>
        private bool GetBatteryLevels(out bool bGPSBattery, out byte iPrevACLineStatus, out byte iPrevBatteryLifePercentA, out byte iPrevBatteryLifePercentB)
        {
            bool bRet = false;
            bGPSBattery = false;
            iPrevACLineStatus = 0;
            iPrevBatteryLifePercentA = 0;
            iPrevBatteryLifePercentB = 0;

            if (m_bConnected && !m_bConfiguring)
            {
                if (m_bPollingActive)
                {
                    GetBatteryLevels();
                }
                else
                {
                    string sStatus;

                    m_sEndAnswer = "@GNSS,GET,DEVICE.POWER_LEVEL,OK,";
                    if (m_Port != null && m_Port.SendCommand("GET,DEVICE.POWER_LEVEL" + Common.CR, out sStatus))
                    {
                        int iPos = sStatus.IndexOf("POWER_LEVEL,OK,");
                        if (iPos >= 0)
                        {
                            sStatus = sStatus.Substring(iPos + 15);
                            sStatus = CleanString(sStatus);
                            sStatus = sStatus.Replace("%", "");

                            bGPSBattery = true;
                            iPrevBatteryLifePercentA = (byte)(Common.StringToInt(sStatus));
                            iPrevBatteryLifePercentB = 255;

                            bRet = true;
                        }
                    }

                    m_sEndAnswer = "";
                }
            }
            return bRet;
        }

        /// <summary>
        /// The signal level is requested only while polling is active, without waiting;
        /// ExternalParser handles SIGNAL_LEVEL replies.
        /// </summary>
        public override void GetGSMLevel()
        {
            base.GetGSMLevel();

            if (m_bConnected && !m_bConfiguring && m_bPollingActive)
            {
                SendSimpleRequest("GET,NETWORK.SIGNAL_LEVEL", false);
            }
        }

        
        /// <summary>
        /// Cuts the text at the first '*', dropping the star and everything after it: "1234*…"
        /// gives "1234". Text without '*' is returned whole, including any CR or LF.
        /// </summary>
        protected string CleanString(string sData)
        {
            int iPos = sData.IndexOf('*');
            if (iPos >= 0)
                sData = sData.Substring(0, iPos);

            return sData;
        }

        /// <summary>
        /// Shorthand that shows error messages and extracts no result.
        /// </summary>
        protected bool SendSimpleRequest(string sData, bool bWaitAnswer)
        {
            string sResult;
            return SendSimpleRequest(sData, bWaitAnswer, true, false, out sResult);
        }

        protected bool SendSimpleRequest(string sData, bool bWaitAnswer, bool bShowMsg, bool bExtractResult, out string sErrorNum)
        {
            bool bRet = false;
            sErrorNum = "";
            if (m_Port == null)
                return false;

            if (bWaitAnswer)
            {
                m_sEndAnswer = "@GNSS," + sData;
                string sResult;
                for (int i = 0; i < 2; i++)
                {
                    if(!m_Port.SendCommand(sData + MIRITIA.Core.Common.CR, out sResult))
                        break;

                    if (sResult.IndexOf("@GNSS," + sData + ",OK") >= 0)
                    {
                        bRet = true;
                        if (bExtractResult)
                        {
                            string sResultDesc;
                            ExtractAnswerResult(sResult, out sErrorNum, out sResultDesc);
                        }

                        break;
                    }
                    else
                    {
                        string sErrorDesc;
                        ExtractErrorNumber(sResult, out sErrorNum, out sErrorDesc);

                        // Only error 6 leads to the second attempt. If that attempt also fails
                        // with 6, the loop ends without setting a message.
                        if(sErrorNum != "6") //Command busy
                        {
                            if ( bShowMsg)
                            {
                                if (sErrorDesc.Length > 0)
                                    m_sLastErrorMessage = sErrorDesc + " (" + sErrorNum + ")";
                                else
                                    m_sLastErrorMessage = "Error:" + sErrorNum;
                            }
                            break;
                        }
                    }
                }
               
                m_sEndAnswer = "";
            }
            else
            {
                m_Port.SendCommand(sData + MIRITIA.Core.Common.CR);
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Appends the parameters after the command, but the end marker uses only the command.
        /// Success accepts an echo of the command with or without the parameters; StartBase uses
        /// this overload for the base position.
        /// </summary>
        bool SendSimpleRequest(string sCommand, string sParameters, bool bWaitAnswer, bool bShowMsg, bool bExtractResult, out string sErrorNum)
        {
            bool bRet = false;
            sErrorNum = "";
            if (m_Port != null)
            {
                if (bWaitAnswer)
                {
                    m_sEndAnswer = "@GNSS," + sCommand;
                    string sResult;
                    for (int i = 0; i < 2; i++)
                    {
                        if(!m_Port.SendCommand(sCommand + sParameters + MIRITIA.Core.Common.CR, out sResult))
                            break;

                        if (sResult.IndexOf("@GNSS," + sCommand + ",OK") >= 0 ||
                            sResult.IndexOf("@GNSS," + sCommand + sParameters + ",OK") >= 0)
                        {
                            bRet = true;
                            if (bExtractResult)
                            {
                                string sResultDesc;
                                ExtractAnswerResult(sResult, out sErrorNum, out sResultDesc);
                            }

                            break;
                        }
                        else
                        {
                            string sErrorDesc;

                            ExtractErrorNumber(sResult, out sErrorNum, out sErrorDesc);

                            if (sErrorNum != "6") //Command busy
                            {
                                if (bShowMsg)
                                {
                                    if (sErrorDesc.Length > 0)
                                        m_sLastErrorMessage = sErrorDesc + " (" + sErrorNum + ")";
                                    else
                                        m_sLastErrorMessage = "Error:" + sErrorNum;
                                }
                                break;
                            }
                        }
                    }

                    m_sEndAnswer = "";
                }
                else
                {
                    m_Port.SendCommand(sCommand + sParameters + MIRITIA.Core.Common.CR);
                    bRet = true;
                }
            }
            return bRet;
        }
        #endregion

        #region Comunication events

        /// <summary>
        /// Dispatches through the handler chosen at connection, so a different firmware level
        /// changes the parsing without touching the port events.
        /// </summary>
        protected override void m_Port_OnReceivedData(byte[] data, int iLength)
        {
            m_procOnReceiveData.Invoke(data, iLength);
        }

        /// <summary>
        /// When the shared timeout counter stands at 2, the first data received resets it and
        /// raises GPSConnected with an empty name. Bytes are decoded with code page 437 and parsed
        /// as NMEA only while polling is active. The counter is reset on every chunk.
        /// </summary>
        public void ProcessReceivedDataBasic(byte[] data, int iLength)
        {
            if (m_iTimeout == 2)
            {
                m_iTimeout = 0;
                GPSConnected("");
            }

            if (m_bPollingActive)
            {
                string sData = Encoding.GetEncoding(437).GetString(data, 0, iLength);
                if (sData.Length > iLength)
                    sData = sData.Substring(0, iLength);

                m_nmeaparser.Parse(sData);
            }

            m_iTimeout = 0;
        }

        /// <summary>
        /// Splits the stream into NMEA text and binary frames. A 0xAA byte followed by 0x44, 0x12
        /// and a non-zero header length starts a frame, whose length is the header length plus the
        /// message length byte at offset 8 plus 4. Text between frames goes to the NMEA parser, and
        /// complete frames with 0x2A at offset 4 go to ProcessBestPosition. A frame cut off by the
        /// chunk end is kept in m_prevData for the next chunk.
        /// </summary>
        public void ProcessReceivedDataExtended(byte[] dataIn, int iLength)
        {
            if (m_iTimeout == 2)
            {
                m_iTimeout = 0;
                GPSConnected("");
            }
            
            if (m_bPollingActive)
            {
                byte[] data;
                // Prepends the carried-over partial frame: 80 saved bytes plus a 100-byte chunk
                // give a 180-byte buffer, scanned from the start.
                if (m_iPrevDataLength > 0)
                {
                    data = new byte[m_iPrevDataLength + iLength];
                    System.Buffer.BlockCopy(m_prevData, 0, data, 0, m_iPrevDataLength);
                    System.Buffer.BlockCopy(dataIn, 0, data, m_iPrevDataLength, iLength);
                    iLength = data.Length;
                }
                else
                    data = dataIn;

                m_iPrevDataLength = 0;

                bool bNMEAStart;
                int iLastNMEAWord, iStartNMEA;
                iLastNMEAWord = 0;
                iStartNMEA = 0;

                // iStartNMEA marks where the current text run begins, and iLastNMEAWord counts its
                // bytes. A 0xAA that does not start a frame is counted as text.
                for (int i = 0; i < iLength; i++)
                {
                    if (data[i] == 0xaa)
                    {
                        if (i + 3 < iLength)
                        {
                            if (data[i + 1] == 0x44 && data[i + 2] == 0x12 && data[i + 3] > 0)
                            {
                                // The text read before the frame is parsed first, which keeps
                                // sentences in order.
                                if (iLastNMEAWord > 0)
                                {
                                    string sNMEA = Encoding.GetEncoding(437).GetString(data, iStartNMEA, iLastNMEAWord);
                                    m_nmeaparser.Parse(sNMEA);
                                    iStartNMEA = i;
                                    iLastNMEAWord = 0;
                                }

                                int iHeaderLength = data[i + 3];

                                // Example: a frame at i = 40 with header length 28 and message
                                // length 72 spans 104 bytes. With 300 bytes in the buffer it fits,
                                // the loop resumes at 144, and the rest is parsed as text. With
                                // only 120 bytes, the 80 bytes from offset 40 are carried over.
                                if (i + iHeaderLength < iLength)
                                {
                                    int iMessageLength = data[i + 8];
                                    if (i + iHeaderLength + iMessageLength + 4 <= iLength)
                                    {
                                        if (data[i + 4] == 0x2a)
                                        {
                                            ProcessBestPosition(data, i, iHeaderLength);
                                        }
                                        i = i + iHeaderLength + iMessageLength + 4 - 1;
                                        iStartNMEA = i + 1;
                                        iLastNMEAWord = 0;
                                        bNMEAStart = false;
                                    }
                                    else
                                        bNMEAStart = true;
                                }
                                else
                                    bNMEAStart = true;
                            }
                            else
                            {
                                bNMEAStart = false;
                                iLastNMEAWord++;
                            }
                        }
                        else
                            bNMEAStart = true;

                        if (bNMEAStart)
                        {
                            // If the remainder is longer than the carry buffer, it is dropped and
                            // the next chunk starts fresh.
                            m_iPrevDataLength = iLength - i;
                            if (m_iPrevDataLength <= m_prevData.Length)
                                Array.Copy(data,i , m_prevData, 0, m_iPrevDataLength);
                            else
                                m_iPrevDataLength = 0;

                            
                            iLastNMEAWord = 0;
                            break;
                        }
                    }
                    else
                        iLastNMEAWord++;
                }

                // Any text after the last frame is parsed at the end, even when it stops
                // mid-sentence.
                if (iLastNMEAWord > 0)
                {
                    string sNMEA = Encoding.GetEncoding(437).GetString(data, iStartNMEA, iLastNMEAWord);

                    m_nmeaparser.Parse(sNMEA);
                }
            }

            m_iTimeout = 0;
        }

        protected override bool m_Port_OnCheckEndReceive(byte[] data, int iLength)
        {
            if (m_sEndAnswer.Length > 0)
            {
                bool bRet = false;
                string sData = Common.ByteArrayToString(data, iLength);
                int iPos = sData.IndexOf(m_sEndAnswer);
                if (iPos >= 0)
                {
                    int iPos2 = sData.LastIndexOf(MIRITIA.Core.Common.CR);
                    if (iPos2 > iPos)
                        bRet = true;
                }
                return bRet;
            }
            else
                return true;
        }

        /// <summary>
        /// Takes the text after the first ",ERROR," up to '*' as the error number and looks up its
        /// description: "…,ERROR,6*…" gives "6". Without ",ERROR," both outputs stay "", which
        /// callers then show as "Error:".
        /// </summary>
        protected void ExtractErrorNumber(string sData, out string sErrorNum, out string sErrorDesc)
        {
            sErrorNum = "";
            sErrorDesc = "";
            int iPos = sData.IndexOf(",ERROR,");
            if (iPos >= 0)
            {
                sErrorNum = sData.Substring(iPos + 7);
                sErrorNum = CleanString(sErrorNum);
                int iErr = Common.StringToInt(sErrorNum);

                sErrorDesc = GetErrorDesc(iErr);
            }
        }

        /// <summary>
        /// Takes the text after ",OK," up to '*' as the result, for example a status code such as
        /// "0502". A description is looked up as well, but SendSimpleRequest does not use it.
        /// </summary>
        private void ExtractAnswerResult(string sData, out string sResult, out string sResultDesc)
        {
            sResult = "";
            sResultDesc = "";
            int iPos = sData.IndexOf(",OK,");
            if (iPos >= 0)
            {
                sResult = sData.Substring(iPos + 4);
                sResult = CleanString(sResult);
                int iErr = Common.StringToInt(sResult);

                sResultDesc = GetErrorDesc(iErr);
            }
        }

        /// <summary>
        /// Maps receiver error and status numbers to text. Most come from the localized
        /// GPSReceiver.strList by fixed index, a few are fixed English strings, and unknown numbers
        /// get strList[92]. Without the string list, the number itself is returned as text.
        /// </summary>
        string GetErrorDesc(int iError)
        {
            if (GPSReceiver.strList != null)
            {
                switch (iError)
                {
                case 1: return GPSReceiver.strList[13];
                case 2: return GPSReceiver.strList[14];
                case 3: return GPSReceiver.strList[15];
                case 4: return GPSReceiver.strList[16];
                case 5: return GPSReceiver.strList[17];
                case 6: return GPSReceiver.strList[18];
                case 7: return "Command busy.";
                case 8: return "Command not supported in this model.";

                case 101: return GPSReceiver.strList[19];
                case 102: return GPSReceiver.strList[20];
                case 103: return GPSReceiver.strList[21];
                case 104: return GPSReceiver.strList[22];

                case 110: return GPSReceiver.strList[23];
                case 111: return GPSReceiver.strList[24];

                case 120: return GPSReceiver.strList[25];
                case 121: return GPSReceiver.strList[26];
                case 122: return GPSReceiver.strList[27];

                case 201: return GPSReceiver.strList[28];
                case 202: return GPSReceiver.strList[29];
                case 203: return GPSReceiver.strList[30];
                case 204: return GPSReceiver.strList[31];
                case 205: return GPSReceiver.strList[32];
                case 206: return GPSReceiver.strList[33];
                case 207: return GPSReceiver.strList[34];
                case 208: return GPSReceiver.strList[35];
                case 209: return GPSReceiver.strList[36];
                case 210: return GPSReceiver.strList[37];
                case 211: return GPSReceiver.strList[38];
                case 212: return GPSReceiver.strList[39];
                case 213: return GPSReceiver.strList[40];
                case 214: return GPSReceiver.strList[41];
                case 215: return GPSReceiver.strList[42];
                case 216: return GPSReceiver.strList[43];
                case 217: return GPSReceiver.strList[44];
                case 218: return GPSReceiver.strList[45];

                case 300: return GPSReceiver.strList[46];
                case 301: return GPSReceiver.strList[47];
                case 302: return GPSReceiver.strList[48];
                case 303: return GPSReceiver.strList[49];
                case 304: return GPSReceiver.strList[50];
                case 305: return GPSReceiver.strList[51];
                case 306: return GPSReceiver.strList[52];
                case 307: return GPSReceiver.strList[53];
                case 308: return GPSReceiver.strList[54];
                case 309: return GPSReceiver.strList[55];
                case 310: return GPSReceiver.strList[56];
                case 311: return GPSReceiver.strList[57];

                case 401: return GPSReceiver.strList[58];
                case 402: return GPSReceiver.strList[59];
                case 403: return GPSReceiver.strList[60];
                case 404: return GPSReceiver.strList[61];
                case 405: return GPSReceiver.strList[62];
                case 406: return GPSReceiver.strList[63];
                case 407: return GPSReceiver.strList[64];
                case 408: return GPSReceiver.strList[65];
                case 409: return GPSReceiver.strList[66];
                case 410: return GPSReceiver.strList[67];
                case 411: return GPSReceiver.strList[68];
                case 412: return GPSReceiver.strList[69];
                case 413: return GPSReceiver.strList[70];
                case 414: return GPSReceiver.strList[71];
                case 415: return GPSReceiver.strList[72];
                case 416: return GPSReceiver.strList[73];
                case 417: return GPSReceiver.strList[74];
                case 418: return GPSReceiver.strList[75];
                case 419: return GPSReceiver.strList[76];
                case 420: return GPSReceiver.strList[77];
                case 421: return GPSReceiver.strList[78];
                case 422: return "GPRS - Roaming not allowed.";
                case 423: return "GPRS - Network busy.";
                case 430: return "GPRS - Module initializing.";
                case 431: return "GPRS - Module ready.";
                case 432: return "GPRS - Module initialization failed.";
                case 433: return "GPRS - Establishing connection.";
                case 434: return "GPRS - Connection failed.";
                case 435: return "GPRS - Socket connected.";
                case 436: return "GPRS - Protocol error.";
                case 437: return "GPRS - Transfering.";
                case 440: return "GPRS - Module off.";

                case 501: return GPSReceiver.strList[79];
                case 502: return GPSReceiver.strList[80];
                case 503: return GPSReceiver.strList[81];
                case 507: return GPSReceiver.strList[85];
                case 508: return GPSReceiver.strList[86];

                case 509:return "LOG - Maximum PDOP overpassed.";
                case 510: return "LOG - Invalid filename.";

                case 601: return "Base mode pending to start.";
                case 602: return "Base mode transmitting.";
                case 603: return "Base mode stopped.";
                case 604: return "Rover single.";
                case 605: return "Rover fixed.";

                case 610: return "PDOP threshold not meet when base start.";


                case 1001: return GPSReceiver.strList[87];
                case 1002: return GPSReceiver.strList[88];
                case 1003: return GPSReceiver.strList[89];
                case 1004: return GPSReceiver.strList[90];
                case 1005: return GPSReceiver.strList[91];
                case 1010: return "OS - Operation timeout.";

                default: return GPSReceiver.strList[92];
                }
            }
            else
                return iError.ToString();
        }
        #endregion

        #region Pending
        public override bool SupportSwitchOFF
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stops polling and the periodic logs, then sends the waited power-off command. Connection
        /// flags are not changed here; a "power off" text seen by ExternalParser is what marks the
        /// receiver disconnected.
        /// </summary>
        public override void SwitchOFF()
        {
            StopPolling();
            StopLogNMEA();
            string szCommand;
            szCommand = "SET,DEVICE.POWEROFF";
            SendSimpleRequest(szCommand, true);
        }
        #endregion

        #region BestPosition
        /// <summary>
        /// Reads three single-precision floats at offsets 40, 44 and 48 after the header as the
        /// latitude, longitude and height deviations. The horizontal RMS is sqrt(lat² + lon²): 0.03
        /// and 0.04 give 0.05, and it is 0 when both horizontal values are zero or negative. The
        /// bound check requires the buffer to run past byte 52 after the header.
        /// </summary>
        private void ProcessBestPosition(byte[] data, int iStartPos, int iHeaderLength)
        {
            if (iStartPos + iHeaderLength + 48 + 4 < data.Length)
            {
                float dStdLat = BitConverter.ToSingle(data, iStartPos + iHeaderLength + 40);
                float dStdLon = BitConverter.ToSingle(data, iStartPos + iHeaderLength + 44);
                float dStdhgt = BitConverter.ToSingle(data, iStartPos + iHeaderLength + 48);

                float dRMSError;

                if (dStdLat > 0 || dStdLon > 0)
                {
                    dRMSError = (float)Math.Sqrt(dStdLat * dStdLat + dStdLon * dStdLon);
                }
                else
                    dRMSError = 0;

                SetRMS(dStdLat, dStdLon, dRMSError, dStdhgt);
            }
        }
        #endregion

        #region RANGED
        private DateTime GetFromGPS(int weeknumber, int msec)
        {
            /*Convert GPS week number and current time (in milliseconds into GPS week) to DateTime.
             */

            DateTime dtRet = new DateTime(1980, 1, 6, 0, 0, 0);

            dtRet = dtRet.AddDays(weeknumber * 7);
            dtRet = dtRet.AddMilliseconds(msec);

            return dtRet;
        }

        /// <summary>
        /// After the base parser runs, a "power off" text marks the receiver disconnected and
        /// invalidates the position. Otherwise, a POWER_LEVEL or SIGNAL_LEVEL OK reply is reduced
        /// to its number, with the '*' suffix and '%' removed, and stored in GPSData. For example,
        /// "…SIGNAL_LEVEL,OK,60%*…" gives a GSM level of 60.
        /// </summary>
        public override void ExternalParser(string sData)
        {
            base.ExternalParser(sData);

            if (sData.IndexOf("power off") >= 0)
            {
                m_bConnected = false;

                // Send GPS disconnected message
                GPSDisconnected();

                // Invalidate position
                InvalidatePosition();
            }
            else
            {
                int iPos;
                iPos = sData.IndexOf("POWER_LEVEL,OK,");
                if (iPos >= 0)
                {
                    sData = sData.Substring(iPos + 15);
                    sData = CleanString(sData);
                    sData = sData.Replace("%", "");

                    
                    
                    GPSData.BatteryALevel = (byte)(Common.StringToInt(sData));
                }
                else
                {
                    iPos = sData.IndexOf("SIGNAL_LEVEL,OK,");
                    if (iPos >= 0)
                    {
                        sData = sData.Substring(iPos + 16);
                        sData = CleanString(sData);
                        sData = sData.Replace("%", "");
                        GPSData.GSMLevel = (byte)(Common.StringToInt(sData));
                    }
                }
            }
        }

        /// <summary>
        /// Starts polling, waits up to 100 × 10 ms, about one second, for the parser to see a GGA
        /// sentence, then stops polling. When a GGA arrived, the position comes from GPSData;
        /// otherwise the base-class result is returned.
        /// </summary>
        public override bool GetSinglePosition(out GPSPosition posGPS, out bool bENZ, out XYZPoint posENZ)
        {
            bool bRet = base.GetSinglePosition(out posGPS, out bENZ, out posENZ);
            int iLoops = 0;

            m_nmeaparser.ResetLastGGA();
            this.StartPolling(GPSPollingRequest.prStandard);


            while (m_nmeaparser.LastGGA == "" && iLoops < 100)
            {
                System.Threading.Thread.Sleep(10);
                iLoops++;
            }

            StopPolling();

            if (m_nmeaparser.LastGGA.Length > 0)
            {
                bRet = GPSData.GetPosition(out posGPS, out bENZ, out posENZ);
            }
            return bRet;
        }

        #endregion
    }
}
