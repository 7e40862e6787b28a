/*
 * Drives a GNSS receiver over a serial port using checksummed $PLEIS setting and $PLEIQ query
 * sentences, on top of the GPS_Nmea base class. SendSetting, SendQueryAck and the SendQuery
 * overloads first store the reply prefixes that m_Port_OnCheckEndReceive waits for, then call
 * SendRequest, which passes any receiver MSG line to the parser and takes the ACK status or the
 * matching reply. StartDeviceConnection calls GetSerial as soon as the port opens; GetSerial sets
 * the model, firmware and constellation fields that later rate, constellation and RINEX branches
 * read. StartDataLogging turns on the streamed messages, and the logging, base-start and
 * configuration methods either wrap their commands in PauseDataLogging and ResumeDataLogging or
 * stop and restart that stream. RTK corrections come either through the receiver's own modem or
 * radio, set up by DoConfigureReceiver and ConnectGPRS, or from an NTRIP client whose data is
 * forwarded over a second Bluetooth port.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;

using MIRITIA.Core;
using MIRITIA.Communication;
using Android.Content;
using Android.Hardware.Usb;

namespace MIRITIA.Instruments.GPS
{
    public class GPS_Zenith25 : GPS_Nmea
    {
        /// <summary>
        /// Receiver-side name of the open log file. StartFileLogging cuts it to 30 characters and
        /// turns spaces into underscores. When it is empty, StopFileLogging first asks the receiver
        /// for the name, and StopFileLogging empties it again at the end.
        /// </summary>
        private string m_sLogFile;
        /// <summary>
        /// Rate code that goes into the LOG and ROL commands. SetLoggingRate converts profile
        /// intervals into this code, and the constructor's 4 is also SetLoggingRate's fallback for
        /// unknown intervals.
        /// </summary>
        private short m_iLoggingRate;
        /// <summary>
        /// True once StartDataLogging has sent its stream requests. It stops StartDataLogging from
        /// sending them twice, and it gates StopDataLogging and PauseDataLogging.
        /// </summary>
        private bool m_bDataLogging;
        /// <summary>
        /// Set while PauseDataLogging holds the stream. Because of it, a nested pause returns false
        /// and only the outermost caller resumes.
        /// </summary>
        private bool m_bPausedDataLogging;
        /// <summary>
        /// While true, m_Port_OnReceivedData parses incoming text even when polling is off, and the
        /// private GetBatteryLevels skips its own query.
        /// </summary>
        private bool m_bConfiguring;
        /// <summary>
        /// Reply prefix that m_Port_OnCheckEndReceive searches for and that SendRequest trims the
        /// answer to. It is built from the three-letter code at characters 7 to 9 of the command,
        /// e.g. "$PLEIQ,LOG,0,200" gives "$PLEIR,LOG". When it is empty, the end check reports
        /// completion at once.
        /// </summary>
        private string m_sEndAnswer;
        /// <summary>
        /// Second accepted reply prefix, the ACK form, used by the query helpers. It is empty for
        /// settings, so the end check then tries only one prefix.
        /// </summary>
        private string m_sEndAnswer2;
        /// <summary>
        /// Text of the most recent receiver message. ConnectGPRS appends it to its dial error and
        /// then clears it.
        /// </summary>
        private string m_sLastMessage;
        /// <summary>
        /// Receiver messages with time stamps, newest first. m_nmeaparser_OnMessage caps the list
        /// at ten entries.
        /// </summary>
        private List<string> m_sLastMessages;
        /// <summary>
        /// Firmware version read by GetSerial as major.minor. Several commands and parser options
        /// are used only from 1.9 on.
        /// </summary>
        private float m_dFirmwareVersion;
        /// <summary>
        /// Set in GetSerial by which of two DPM modem settings the receiver acknowledges.
        /// GetDeviceType and GetMountpointList use it to pick the modem name, type and port.
        /// </summary>
        private bool m_bZenith25PRO;
        /// <summary>
        /// True when field 2 of the INF reply is 60. It removes the two fastest rate codes and
        /// makes the BeiDou and Galileo setters do nothing.
        /// </summary>
        private bool m_bIsZenith15;
        /// <summary>
        /// Bluetooth link that carries NTRIP corrections to the receiver when the RTK device is an
        /// external GPRS. ConnectGPRS creates it and DisposeNTRIPPort releases it.
        /// </summary>
        protected Serial m_PortNTRIP;

        /// <summary>
        /// Starts from conservative capability values. Firmware 1 keeps every branch that needs 1.9
        /// off, and BeiDou and Galileo stay unsupported until GetSerial reads the receiver.
        /// m_bIsZenith15 keeps its default false, so the fast rate codes stay allowed until then.
        /// </summary>
        public GPS_Zenith25(Context context, InstrumentProfileGPS profile, BubblePosition bubblePos, bool autoPolling)
            : base(context, profile, bubblePos, autoPolling)
		{
			m_bTimeout = false;
            m_iTimeout = 0;
            m_sEndAnswer = "";
            m_bDataLogging = false;
            m_bPausedDataLogging = false;
            m_bConfiguring = false;
            m_sLogFile = "";
            m_iLoggingRate = 4;	/* 1Hz */
            m_sLastMessage = "";
            m_sLastMessages = new List<string>();
            m_dFirmwareVersion = 1f;
            m_bZenith25PRO = false;
            m_bSupportBeidou = false;
            m_bSupportGalileo = false;
            m_GPSData.UseGDOP = true;	//always use GDOP, not PTDOP
            m_PortNTRIP = null;
		}

        /// <summary>
        /// Resets the timeout state and releases the NTRIP port before the base disposes the rest,
        /// so the second link is closed as part of the same teardown.
        /// </summary>
        public override void DisposeDevice(bool bFinalDestroy)
        {
            m_bTimeout = false;
            m_iTimeout = 0;
            DisposeNTRIPPort();
            base.DisposeDevice(bFinalDestroy);
        }
        /// <summary>
        /// A port that opens counts as connected even if GetSerial returns an empty serial. A
        /// failed open reports the receiver as not found and clears all data. In both cases
        /// DeviceConnectionCompleted is raised and the connecting flag is dropped.
        /// </summary>
        protected override void StartDeviceConnection()
        {
            m_bConnected = false;
            m_bConnecting = true;
            m_bTimeout = false;
            m_bPollingActive = false;
            m_bPointLogging = false;
            m_bFileLogging = false;
            m_bDataLogging = false;
            m_bOpenPort = OpenPort();
            if (m_bOpenPort)
            {
                    // GetSerial sets the model, firmware and constellation fields, which the next
                    // line and every later command path read.
                    m_sReceiverSerial = GetSerial();
                    // AllGGA needs firmware 1.9 or later. The small offset GetSerial adds to the
                    // version makes a receiver reporting exactly 1.9 pass this test.
                    m_nmeaparser.AllGGA = m_dFirmwareVersion >= 1.9;
                    // m_bConnected must be true before StopPolling, because StopPolling clears the
                    // polling flag only while connected.
                    m_bConnected = true;
                    this.StopPolling();
                    m_bConnected = true;
                    GPSConnected("ZalnoLix Zenith25");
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
        /// The NTRIP link is torn down before polling stops. The STP stop command for the streams
        /// is sent only when bStopLog is set; otherwise no stream command goes out before the base
        /// disconnects.
        /// </summary>
        public override void DisconnectDevice(bool bStopLog)
        {
            CloseNTRIPConnection();
            DisposeNTRIPPort();
            this.StopPolling();
            if (bStopLog)
            {
                this.StopDataLogging();
            }

            base.DisconnectDevice(bStopLog);
        }
        /// <summary>
        /// The base runs first. The DPM 106 setting is sent only while still connected, and its
        /// acknowledgement is not checked.
        /// </summary>
        public override void BeforeCloseConnection()
        {
            base.BeforeCloseConnection();
            if (this.IsConnected)
            {
                this.SendSetting("$PLEIS,DPM,106,RS232,1");
            }
        }

        /// <summary>
        /// Closes and disposes the port, then nulls the field, so a second call finds null and does
        /// nothing.
        /// </summary>
        private void DisposeNTRIPPort()
        {
            if (m_PortNTRIP != null)
            {
                m_PortNTRIP.Close();
                m_PortNTRIP.Dispose(false);
                m_PortNTRIP = null;
            }
        }
        /// <summary>
        /// After the base, asks StartDataLogging for the streams with bReconnect true, so a rover
        /// with an internal or external GPRS device also redials. Any exception marks the receiver
        /// disconnected and polling off.
        /// </summary>
        public override void StartPolling(GPSPollingRequest polReq)
        {
            base.StartPolling(polReq);
            try
            {
                if (m_bConnected && m_Port != null && m_bOpenPort)
                {
                    this.StartDataLogging(polReq, true);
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
        /// Clears the polling flag only when the port is open, connected and not timed out. No stop
        /// command is sent here; the streams are stopped only by StopDataLogging.
        /// </summary>
        public override void StopPolling()
        {
            try
            {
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
        /// <summary>
        /// Does nothing when the streams are already running, so repeated StartPolling calls send
        /// no duplicate requests. m_bConfiguring is raised meanwhile so replies get parsed. The
        /// finally block lowers it even if a caller had raised it, which is why ConnectMountpoint
        /// restores its own value afterwards. A failure marks the receiver disconnected and leaves
        /// m_bDataLogging false.
        /// </summary>
        private void StartDataLogging(GPSPollingRequest polReq, bool bReconnect)
        {
            if (!m_bDataLogging)
            {
                m_bConfiguring = true;
                try
                {
                    if (m_bConnected && m_Port != null && m_bOpenPort)
                    {
                        this.SendQueryAck("$PLEIQ,MSG,0,201,0");
                        if (bReconnect)
                        {
                            // Only rovers redial, and only with an internal or external GPRS
                            // device. Restarts after a download or a memory query pass bReconnect
                            // false and skip this.
                            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
                            {
                                if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal || GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
                                {
                                    this.ConnectGPRSInternal();
                                }
                            }
                        }
                        this.SendQueryAck("$PLEIQ,BAT,0,15");
                        this.SendQueryAck("$PLEIQ,GSV,0,8");
                        this.SendQueryAck("$PLEIQ,TPV,0,4,0");
                        string sFreq;
                        // Profile rate to POS code: 200 gives 2; 100 and 50 give 1 and 150, except
                        // on the m_bIsZenith15 model; any other value gives 4. For example, 100 on
                        // that model sends "$PLEIQ,POS,0,4,5".
                        if (GPSProfile.GPSSettings.UpdateFrequency == 200)
                        {
                            sFreq = "2";	//50Hz
                        }
                        else if (GPSProfile.GPSSettings.UpdateFrequency == 100 && !m_bIsZenith15)
                        {
                            sFreq = "1";	//100Hz
                        }
                        else if (GPSProfile.GPSSettings.UpdateFrequency == 50 && !m_bIsZenith15)
                        {
                            sFreq = "150";	//200Hz
                        }
                        else
                        {
                            sFreq = "4";	//10Hz
                        }
                        this.SendQueryAck("$PLEIQ,POS,0," + sFreq + ",5");
                        this.SendQueryAck("$PLEIQ,GGA,0,4");
                        // The request is stored only after the stream commands have gone out, so
                        // an exception above keeps the previous request.
                        m_pollRequest = polReq;
                        // RTM is requested only when RTCM 3.1 decoding is on and corrections do
                        // not come over the external NTRIP path. On that path ntrip_OnCorrections
                        // decodes them itself.
                        if (GPSProfile.RTKSettings.RTCM31 && GPSProfile.RTKSettings.RTKDevice != global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
                        {
                            this.SendQueryAck("$PLEIQ,RTM,0,201,896");
                        }
                        // The reference-base request is sent without waiting for an answer, so it
                        // never fails this sequence.
                        this.PollingReferenceBase(true);
                        m_bDataLogging = true;
                        m_bPausedDataLogging = false;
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
        /// Sends the stop only while the streams are running and the receiver is connected. When
        /// disconnected the flags stay set, and StartDataLogging keeps skipping until
        /// StartDeviceConnection or DoConfigureReceiver clears them.
        /// </summary>
        private void StopDataLogging()
        {
            if (m_bDataLogging && m_bConnected)
            {
                this.SendSetting("$PLEIS,STP,0,0");
                m_bDataLogging = false;
                m_bPausedDataLogging = false;
            }
        }
        /// <summary>
        /// Only two codes are used here: profile 200 sends 2 and every other value sends 4, with no
        /// model check.
        /// </summary>
        public override void StartPollingDirectionSpeed()
        {
            string sFreq;
            if (GPSProfile.GPSSettings.UpdateFrequency == 200)
            {
                sFreq = "2";	//50Hz
            }
            else
            {
                sFreq = "4";	//10Hz
            }
            this.SendQueryAck("$PLEIQ,VTG,0," + sFreq);
        }
        /// <summary>
        /// Clears only the stored direction and speed; no command goes to the receiver.
        /// </summary>
        public override void StopPollingDirectionSpeed()
        {
            m_GPSData.SetDirectionSpeed(false, 0, false, 0);
        }

        /// <summary>
        /// Returns true only when this call actually paused the streams. Callers keep that result
        /// and resume only on true, so nested pairs resume once, at the outer level. For example,
        /// StartBase pauses and then calls StartFileLogging, whose own pause, and that of the
        /// StopFileLogging it calls, both return false.
        /// </summary>
        private bool PauseDataLogging()
        {
            if (m_bDataLogging && m_bConnected && !m_bPausedDataLogging)
            {
                this.SendSetting("$PLEIS,STP,0,1");
                m_bPausedDataLogging = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Resumes only streams this class paused, and only while connected; otherwise
        /// m_bPausedDataLogging stays set.
        /// </summary>
        private void ResumeDataLogging()
        {
            if (m_bPausedDataLogging && m_bConnected)
            {
                this.SendSetting("$PLEIS,STP,0,2");
                m_bPausedDataLogging = false;
            }
        }
        /// <summary>
        /// Fire-and-forget: SendRequest with no wait returns true without reading a reply. A false
        /// argument sends nothing.
        /// </summary>
        public override void PollingReferenceBase(bool bStartPolling)
        {
            if (bStartPolling)
            {
                this.SendRequest("$PLEIQ,RTP,0,200,0", false);	//200msec, resend until receiver received reference base message
            }
        }
        /// <summary>
        /// Port 0 maps to receiver port 1 and any other port to 5. Only port 0 gets a baud setting:
        /// 9600, 19200, 38400 and 57600 map to codes 6 to 9 and any other rate to 10. Each message
        /// with a nonzero interval then gets its own rate request. For example, Port 0 with GGA
        /// 1000 sends "$PLEIQ,GGA,1,4".
        /// </summary>
        public override void StartNMEAOutput(TNMEAOutput nmeaoutput)
        {
            base.StartNMEAOutput(nmeaoutput);
            string sFreq;

            string sPort;
            if (nmeaoutput.Port == 0)
            {
                sPort = "1";
            }
            else
            {
                sPort = "5";
            }
            // Both candidate ports get the STP command before any rate request, whichever port was
            // selected.
            SendSetting("$PLEIS,STP,1,0");
            SendSetting("$PLEIS,STP,5,0");
            if (nmeaoutput.Port == 0)
            {
                string sBaud;
                if (nmeaoutput.BaudRate == 9600)
                {
                    sBaud = "6";
                }
                else if (nmeaoutput.BaudRate == 19200)
                {
                    sBaud = "7";
                }
                else if (nmeaoutput.BaudRate == 38400)
                {
                    sBaud = "8";
                }
                else if (nmeaoutput.BaudRate == 57600)
                {
                    sBaud = "9";
                }
                else
                {
                    sBaud = "10";
                }
                // E.g. 38400 baud sends "$PLEIS,DCF,1,RS232,0,8,0,8,1,0".
                SendSetting("$PLEIS,DCF,1,RS232,0," + sBaud + ",0,8,1,0");
            }
            // A message with interval 0 gets no command from this call.
            if (nmeaoutput.GGA != 0)
            {
                sFreq = this.FrequencyToString(nmeaoutput.GGA);
                this.SendQueryAck("$PLEIQ,GGA," + sPort + "," + sFreq);
            }

            if (nmeaoutput.GLL != 0)
            {
                sFreq = this.FrequencyToString(nmeaoutput.GLL);
                this.SendQueryAck("$PLEIQ,GLL," + sPort + "," + sFreq);
            }
            if (nmeaoutput.GSA != 0)
            {
                sFreq = this.FrequencyToString(nmeaoutput.GSA);
                this.SendQueryAck("$PLEIQ,GSA," + sPort + "," + sFreq);
            }
            if (nmeaoutput.GSV != 0)
            {
                sFreq = this.FrequencyToString(nmeaoutput.GSV);
                this.SendQueryAck("$PLEIQ,GSV," + sPort + "," + sFreq);
            }
            if (nmeaoutput.RMC != 0)
            {
                sFreq = this.FrequencyToString(nmeaoutput.RMC);
                this.SendQueryAck("$PLEIQ,RMC," + sPort + "," + sFreq);
            }
            if (nmeaoutput.ZDA != 0)
            {
                sFreq = this.FrequencyToString(nmeaoutput.ZDA);
                this.SendQueryAck("$PLEIQ,ZDA," + sPort + "," + sFreq);
            }
        }
        /// <summary>
        /// Maps an output interval to a receiver rate code. 0 gives an empty string, though callers
        /// skip 0 before calling. Each listed interval gives its code. Any other value, and 100 or
        /// 50 on the m_bIsZenith15 model, falls back to 4. E.g. 5000 gives 8 and 300 gives 4.
        /// </summary>
        private string FrequencyToString(short iFreq)
        {
            if (iFreq == 0)
            {
                return "";
            }
            if (iFreq == 1000)
            {
                return "4";	//10Hz
            }
            if (iFreq == 2000)
            {
                return "5";	//5Hz
            }
            if (iFreq == 5000)
            {
                return "8";	//2Hz
            }
            if (iFreq == 10000)
            {
                return "10";	//1Hz
            }
            if (iFreq == 500)
            {
                return "3";	//20Hz
            }
            if (iFreq == 200)
            {
                return "2";	//50Hz
            }
            if (iFreq == 100 && !m_bIsZenith15)
            {
                return "1";	//100Hz
            }
            if (iFreq == 50 && !m_bIsZenith15)
            {
                return "150";	//200Hz
            }
            return "4";//10Hz
        }

        //IGPSNmea protocol
        public override void m_nmeaparser_OnRTCM31(int iMsgGroup, int iMsgType, int iBytes, byte[] vData)
        {
            // Ignored unless RTCM 3.1 is enabled in the profile. Types 1021 and 1023 are decoded
            // and applied; 1025 also needs the profile's RTCM1025 option. Whatever the type, a
            // header and every byte are then written to the port log as decimal values in angle
            // brackets. For example, data {3, 250} logs "<<<3><250>>>".
            if (GPSProfile.RTKSettings.RTCM31)
            {
                if (iMsgType == 1021)
                {
                    RTCM1021 rtcm1021;
                    if (this.DecodeRTCM1021(vData, out rtcm1021, false))
                    {
                        if (m_Port != null)
                        {
                            // Logged only after decoding succeeds, before the datum parameters are
                            // applied.
                            m_Port.WriteLogFile("SET RTCM1021");
                        }
                        this.SetRTCM1021DatumParameters(rtcm1021);
                    }
                }
                else if (iMsgType == 1023)
                {
                    RTCM1023 rtcm1023;
                    if (this.DecodeRTCM1023(vData, out rtcm1023, false))
                    {
                        this.SetRTCM1023(rtcm1023);
                    }
                }
                else if (iMsgType == 1025)
                {
                    if (GPSProfile.RTKSettings.RTCM1025)
                    {
                        RTCM1025 rtcm1025;
                        if (this.DecodeRTCM1025(vData, out rtcm1025, false))
                        {
                            this.SetRTCM1025(rtcm1025);
                        }
                    }
                }
                if (m_Port != null)
                {
                    // Logs the parser's byte count iBytes next to the actual array length, so the
                    // two can be compared in the log.
                    m_Port.WriteLogFile("RTCM3.1: " + iMsgGroup.ToString() + "," + iMsgType.ToString() + "," + iBytes.ToString() + "," + vData.Length.ToString());
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < vData.Length; i++)
                {
                    sb.Append("<");
                    sb.Append(vData[i].ToString());
                    sb.Append(">");
                }
                if (m_Port != null)
                {
                    m_Port.WriteLogFile("<<" + sb.ToString() + ">>");
                }
            }
        }
        /// <summary>
        /// Keeps the latest text for error reports and puts a time-stamped copy at the front of the
        /// history. The loop trims from the end, so an 11th message pushes out the oldest entry.
        /// </summary>
        public override void m_nmeaparser_OnMessage(string message)
        {
            m_sLastMessage = message;
            m_sLastMessages.Insert(0, Common.TimeToStringLong(DateTime.Now) + "@" + message);
            while (m_sLastMessages.Count > 10)
            {
                m_sLastMessages.RemoveAt(m_sLastMessages.Count -1);
            }
        }
        /// <summary>
        /// Levels from the streamed BAT output are stored as they arrive. While polling is active,
        /// the private GetBatteryLevels depends on these values instead of querying.
        /// </summary>
        public override void m_nmeaparser_OnBatteryLevel(int iLevelA, int iLevelB)
        {
            m_GPSData.BatteryALevel = iLevelA;
            m_GPSData.BatteryBLevel = iLevelB;
        }
        /// <summary>
        /// Does nothing. Levels come from m_nmeaparser_OnBatteryLevel or from the private overload
        /// below.
        /// </summary>
        public override void GetBatteryLevels()
        {
        }
        /// <summary>
        /// True means the caller should use the outputs. When disconnected or configuring, it
        /// returns true with all outputs zero and m_GPSData untouched. While polling, it returns
        /// false because the stream already feeds the levels. Otherwise it sends a BAT query:
        /// fields 3 and 4 are multiplied by 10 and negative values become -1. For example, fields 7
        /// and -1 give 70 and -1. A failed query leaves both at -1.
        /// </summary>
        private bool GetBatteryLevels(out bool bGPSBattery, out byte iPrevACLineStatus, out byte iPrevBatteryLifePercentA, out byte iPrevBatteryLifePercentB)
        {
            bool bIgnore = true;
            bGPSBattery = false;
            iPrevACLineStatus = (byte)0;
            iPrevBatteryLifePercentA = (byte)0;
            iPrevBatteryLifePercentB = (byte)0;
            int iLifeA = -1;
            int iLifeB = -1;
            if (m_bConnected && !m_bConfiguring)
            {
                if (m_bPollingActive)
                {
                    bIgnore = false;
                }
                else
                {
                    string sAnswer;
                    if (this.SendQuery("$PLEIQ,BAT,0,200", out sAnswer))
                    {
                        // A field that is not an integer makes Convert.ToInt32 throw, and this
                        // method does not catch it.
                        string[] vc = sAnswer.Split(new char[] { ',' });
                        if (vc.Length >= 5)
                        {
                            if (vc[3].Length > 0)
                            {
                                iLifeA = Convert.ToInt32(vc[3]);
                                iLifeA *= 10;
                                if (iLifeA < 0)
                                {
                                    iLifeA = -1;
                                }
                            }
                            if (vc[4].Length > 0)
                            {
                                iLifeB = Convert.ToInt32(vc[4]);
                                iLifeB *= 10;
                                if (iLifeB < 0)
                                {
                                    iLifeB = -1;
                                }
                            }
                            bIgnore = true;
                        }
                    }
                }
                if (bIgnore)
                {
                    bGPSBattery = (iLifeA >= 0) || (iLifeB >= 0);
                    // The unchecked cast turns -1 into 255, which GetReceiverInfo treats as above
                    // 100 and shows as not available.
                    iPrevBatteryLifePercentA = (byte)iLifeA;
                    iPrevBatteryLifePercentB = (byte)iLifeB;
                    m_GPSData.BatteryALevel = iLifeA;
                    m_GPSData.BatteryBLevel = iLifeB;
                }
            }
            return bIgnore;
        }

        /// <summary>
        /// Fills lstInfo with label|value rows. A battery row and a blank separator come first when
        /// battery data is usable. Next come serial, model name and, when field 4 is 5, firmware as
        /// field 8 dot field 7 from one INF query, then a GLONASS row from a second INF query. A
        /// missing or short reply just leaves its rows out.
        /// </summary>
        public override bool GetReceiverInfo(List<string> lstInfo)
        {
            lstInfo.Clear();
            //append Battery A and Battery B (in not charger connected) information to first items
            bool bResult = false;
            string sAnswer;
            bool bGPSBattery = true;
            byte iPrevACLineStatus = 0;
            byte iPrevBatteryLifePercentA = 0;
            byte iPrevBatteryLifePercentB = 0;
            // While polling is active, GetBatteryLevels returns false and no battery row appears.
            if (this.GetBatteryLevels(out bGPSBattery, out iPrevACLineStatus, out iPrevBatteryLifePercentA, out iPrevBatteryLifePercentB))
            {
                if (iPrevBatteryLifePercentA > 100)
                {
                    // A level missing from the reply arrives here as 255.
                    lstInfo.Add("Battery A|Not available");
                }
                else
                {
                    lstInfo.Add("Battery A|" + iPrevBatteryLifePercentA.ToString() + "%");
                }
                lstInfo.Add("");
            }
            if (this.SendQuery("$PLEIQ,INF,0,200,2,5", out sAnswer))
            {
                var v = sAnswer.Split(new char[] { ',' });
                if (v.Length >= 5)
                {
                    // The serial row takes its label from GPSReceiver.strList and its value from
                    // field 3.
                    lstInfo.Add(GPSReceiver.strList[7] + "|" + v[3]);
                    lstInfo.Add("Model|" + GetModelName(v[2]));
                    if (v[4] == "5")
                    {
                        lstInfo.Add("Firmware|" + v[8] + "." + v[7]);
                    }
                }
            }
            if (this.SendQuery("$PLEIQ,INF,0,200,2,12", out sAnswer))
            {
                var v = sAnswer.Split(new char[] { ',' });
                if (v.Length >= 7)
                {
                    if (v[6] == "1")
                    {
                        lstInfo.Add("GLONASS|Available");
                    }
                    else
                    {
                        lstInfo.Add("GLONASS|Not available");
                    }
                }
            }
            return bResult;
        }
        /// <summary>
        /// Copies the history newest first. With no messages it returns false and leaves
        /// lstMessages unchanged.
        /// </summary>
        public override bool GetReceiverMessages(List<string> lstMessages)
        {
            if (m_sLastMessages.Count > 0)
            {
                lstMessages.Clear();
                foreach (var s in m_sLastMessages)
                {
                    lstMessages.Add(s);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// StartDeviceConnection calls this right after the port opens. The modem variant is chosen
        /// by which DPM setting the receiver acknowledges. BeiDou and Galileo support come from
        /// field 6 of two INF queries. The serial INF reply gives the model flag (field 2 equal to
        /// 60), the firmware (field 8 dot field 7) and the serial (field 3). A failed query or
        /// fewer than nine fields returns an empty serial.
        /// </summary>
        public override string GetSerial()
        {
            // The modem probe runs under a 20 s timeout, which m_Port.ResetTimeout restores before
            // the INF queries.
            this.SetTimeoutTemporary(20);
            //determine type
            if (this.SendSetting("$PLEIS,DPM,102,Cinterion PHS8,3"))
            {
                m_bZenith25PRO = true;
            }
            else
            {
                // If the first variant is not acknowledged, the second is sent and assumed,
                // whatever its own acknowledgement.
                this.SendSetting("$PLEIS,DPM,102,Cinterion BGS2,3");
                m_bZenith25PRO = false;
            }
            m_Port.ResetTimeout();

            //determine BeiDou and Galileo support
            m_bSupportBeidou = false;
            string sAnswerInfo;
            this.SendQuery("$PLEIQ,INF,0,200,0,22", out sAnswerInfo);	//BeiDou
            // The answer is examined even when the query failed. A reply with fewer than seven
            // fields, such as a bare ACK, leaves support false.
            if (sAnswerInfo.Length > 0)
            {
                var v = sAnswerInfo.Split(new char[] { ',' });
                if (v.Length > 6)
                {
                    m_bSupportBeidou = (v[6] == "1");
                }
            }
            m_bSupportGalileo = false;
            this.SendQuery("$PLEIQ,INF,0,200,0,19", out sAnswerInfo);	//Galileo
            if (sAnswerInfo.Length > 0)
            {
                var v = sAnswerInfo.Split(new char[] { ',' });
                if (v.Length > 6)
                {
                    m_bSupportGalileo = (v[6] == "1");
                }
            }
            //serial number and model
            string sAnswer;
            if (this.SendQuery("$PLEIQ,INF,0,200,2,5", out sAnswer))
            {
                var v = sAnswer.Split(new char[] { ',' });
                // With fewer than nine fields, m_bIsZenith15 and the firmware version keep their
                // previous values.
                if (v.Length >= 9)
                {
                    m_bIsZenith15 = v[2] == "60";
                    // The 0.00001 is added because the float nearest 1.9 is about 1.89999998,
                    // which fails the >= 1.9 tests once widened to double. 1.90001 passes them.
                    m_dFirmwareVersion = (float)(Common.StringToDouble(v[8].ToString() + "." + v[7].ToString()) + 0.00001);
                    return v[3];
                }
                return "";
            }
            return "";
        }
        /// <summary>
        /// Reports reconnecting, then dials through ConnectGPRS; the dial result is dropped.
        /// </summary>
        private void ConnectGPRSInternal()
        {
            this.GPSReconnecting();
            this.ConnectGPRS();
        }
        private void DoDisconnectGPRS()
        {
            DisconnectGPRS();
        }
        /// <summary>
        /// External GPRS: any old link is torn down, a Bluetooth port on the next channel is opened
        /// with the profile's COM settings, and the NTRIP client starts with the last GGA sentence
        /// as handshake. A failed open disposes the port and returns false. Internal GPRS: sends a
        /// dial command (CSD, only when not yet connected) or a connect command (other modes) under
        /// a 60 s timeout, with one retry. CSD that is already connected returns true without
        /// sending. Any other device returns false.
        /// </summary>
        public override bool ConnectGPRS()
        {
            bool bResult = false;
            if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
            {
                this.DisconnectGPRS();
                // A new port is created each time; DisconnectGPRS just above has already disposed
                // the previous one.
                m_PortNTRIP = new MIRITIA.Communication.Bluetooth(m_context);
                ((MIRITIA.Communication.Bluetooth)m_PortNTRIP).UseNextChannel = true;
                if (!m_PortNTRIP.Open(GPSProfile.ComSettings))
                {
                    this.DisposeNTRIPPort();
                    return false;
                }
                string sHandshake = m_nmeaparser.LastGGA;
                bool bOpen = OpenNTRIPConnection(sHandshake);
                return bOpen;
            }
            else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal)
            {
                string sGPRSDevice;
                string sType;
                string sPort = "";
                string sDevType = "";
                // For CSD, sDevType from GetDeviceType is overwritten below, so only the device
                // name from this call is used.
                GetDeviceType(out sGPRSDevice, out sType, ref sPort, ref sDevType);
                string sCmdDialIn = "";
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                {
                    if (!IsConnectedGPRS())
                    {
                        sDevType = "19";	//GSM/GPRS
                        sCmdDialIn = "$PLEIS,DCT,3," + sGPRSDevice + "," + sDevType + "," + GPSProfile.RTKSettings.NTRIPServer.IP + ",0,0,0,1,1";
                    }
                }
                else
                {
                    sCmdDialIn = "$PLEIS,CNT,1,100,1";
                }
                if (sCmdDialIn.Length > 0)
                {
                    this.SetTimeoutTemporary(60);
                    // Two attempts. A first failure just loops. A second failure raises an error
                    // with the last receiver message appended to the base text, then clears that
                    // message. Success waits 1 s. Any pass that does not hit the continue leaves
                    // the loop through the break.
                    for (int i = 0; i < 2; i++)
                    {
                        if (!this.SendSetting(sCmdDialIn))
                        {
                            if (i == 1)
                            {
                                if (m_sLastMessage.Length > 0)
                                {
                                    this.GPSErrorMessage(GPSReceiver.strList[115] + Common.CRCR + m_sLastMessage);
                                }
                                else
                                {
                                    this.GPSErrorMessage(GPSReceiver.strList[115]);
                                }
                                m_sLastMessage = "";
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            Thread.Sleep(1000);
                            bResult = true;
                        }
                        break;
                    }
                    // Restores the normal timeout after the temporary 60 s one.
                    this.ResetTimeout();
                }
                else
                {
                    bResult = true;
                }
            }
            return bResult;
        }
        /// <summary>
        /// Counterpart of ConnectGPRS. External GPRS stops the NTRIP feed and drops the Bluetooth
        /// port. Internal GPRS sends the same DCT or CNT command as the connect path, with its last
        /// field 0, then waits 1 s under a 60 s timeout. Other RTK devices do nothing.
        /// </summary>
        public override void DisconnectGPRS()
        {
            if (GPSProfile.RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
            {
                StopReceiveNTRIPCorrections();
                this.DisposeNTRIPPort();
            }
            else if (GPSProfile.RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal)
            {
                this.SetTimeoutTemporary(60);
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                {
                    string sGPRSDevice;
                    string sType;
                    string sPort ="";
                    string sDevType = "";
                    GetDeviceType(out sGPRSDevice, out sType, ref sPort, ref sDevType);
                    sDevType = "19";	//GSM/GPRS
                    this.SendSetting("$PLEIS,DCT,3," + sGPRSDevice + "," + sDevType + "," + GPSProfile.RTKSettings.NTRIPServer.IP + ",0,0,0,1,0");
                }
                else
                {
                    this.SendSetting("$PLEIS,CNT,1,100,0");
                }
                Thread.Sleep(1000);
                this.ResetTimeout();
            }
        }
        /// <summary>
        /// External GPRS counts as connected while NTRIP corrections are arriving. Internal CSD
        /// needs field 10 of the DCT query to equal 1, read under a 10 s timeout. Other internal
        /// modes need field 3 of the CTL query to equal 1. Short or failed replies, and other
        /// devices, give false.
        /// </summary>
        public override bool IsConnectedGPRS()
        {
            bool bResult = false;
            if (GPSProfile.RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
            {
                bResult = this.IsReceivingNTRIPCorrections();
            }
            else if (GPSProfile.RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal)
            {
                string sAnswer;
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                {
                    this.SetTimeoutTemporary(10);
                    if (this.SendQuery("$PLEIQ,DCT,0,200,3", out sAnswer))
                    {
                        var v = sAnswer.Split(new char[] { ',' });
                        if (v.Length > 10)
                        {
                            bResult = v[10] == "1";
                        }
                    }
                    this.ResetTimeout();
                }
                else
                {
                    if (this.SendQuery("$PLEIQ,CTL,0,200,128", out sAnswer))
                    {
                        var v = sAnswer.Split(new char[] { ',' });
                        if (v.Length > 3)
                        {
                            bResult = v[3] == "1";
                        }
                    }
                }
            }
            return bResult;
        }
        /// <summary>
        /// Corrections go to the receiver through m_PortNTRIP and, with RTCM 3.1 enabled, are also
        /// decoded here. Empty data or a missing port drops them, so nothing is decoded either.
        /// </summary>
        protected override void ntrip_OnCorrections(byte[] data)
        {
            if (data.Length > 0 && m_PortNTRIP != null)
            {
                m_PortNTRIP.SendData(data);
                if (GPSProfile.RTKSettings.RTCM31)
                {
                    ProcessRTCM31(data);
                }
            }
        }

        /// <summary>
        /// The NTRIP client gets the last GGA the parser saw, the same sentence ConnectGPRS uses as
        /// handshake.
        /// </summary>
        protected override string ntrip_OnRequestGGA()
        {
            return m_nmeaparser.LastGGA;
        }
        protected override void ntrip_OnReconnecting()
        {
            GPSReconnecting();
        }

        /// <summary>
        /// The whole configuration runs on the calling thread. Because of the fixed sleeps in
        /// DoConfigureReceiver, it can block for more than 30 s.
        /// </summary>
        public override bool ConfigureReceiver()
        {
            return DoConfigureReceiver();
        }
        /// <summary>
        /// Brings the receiver to a fixed starting point, then configures it for the profile's
        /// role. It drops any data call, stops streams and file logging, sends fixed RTK, CTL and
        /// CNT commands, sets cut-off and constellations, resets antenna and RTK ports, sets the
        /// position rate, then runs the rover or base branch. Most steps check bResult first, but
        /// some plain assignments overwrite earlier failures. Progress goes 0, 25, 50, 75, 100, and
        /// GPSConfigurationCompleted receives the final bResult.
        /// </summary>
        private bool DoConfigureReceiver()
        {
            m_bConfiguring = true;
            this.SetProgress(0);
            // Defaults before GetDeviceType are the profile's GPRSPort and device type 19. Models
            // that set their own values replace them.
            string sPort = GPSProfile.RTKSettings.GPRSPort.ToString();
            string sGPRSDevice;
            string sType;
            string sDevType = "19";	//GSM/GPRS
            GetDeviceType(out sGPRSDevice, out sType, ref sPort, ref sDevType);
            string sMessageType;
            string sDatum;
            string sOutputMode;
            // The message type picks three codes for the RTK command: message, datum and output
            // mode. An unlisted type gets the same message and output codes as RTCM2 but datum 4.
            if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
            {
                sMessageType = "12";
                sDatum = "0";
                sOutputMode = "0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMR)
            {
                sMessageType = "9";
                sDatum = "0";
                sOutputMode = "0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
            {
                sMessageType = "13";
                sDatum = "1";
                sOutputMode = "6";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.AlrinorProprietary)
            {
                sMessageType = "0";
                sDatum = "1";
                sOutputMode = "0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.ZalnoLixX)
            {
                sMessageType = "17";
                sDatum = "1";
                sOutputMode = "0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
            {
                sMessageType = "18";
                sDatum = "4";
                sOutputMode = "6";
            }
            else
            {
                sMessageType = "13";
                sDatum = "4";	//WGS84
                sOutputMode = "6";
            }
            // The data call is dropped before the 30 s timeout is set, because DisconnectGPRS ends
            // by resetting the timeout and would otherwise undo it.
            this.DoDisconnectGPRS();
            this.SetTimeoutTemporary(30); //5s is not sufficient
            this.SetProgress(25);
            // Sends the stop and clears both flags without the guards in StopDataLogging, so the
            // STP command goes out even when the flags are already false or the link is marked
            // disconnected.
            this.SendSetting("$PLEIS,STP,0,0");
            Thread.Sleep(100);
            this.m_bDataLogging = false;
            this.m_bPausedDataLogging = false;
            this.StopFileLogging();
            Thread.Sleep(100);
            this.SendQueryAck("$PLEIQ,MSG,0,201,0");
            Thread.Sleep(100);
            // sPort here is the value after GetDeviceType, e.g. 3 for the built-in modem model.
            this.SendSetting("$PLEIS,RTK,2,0," + sPort);
            Thread.Sleep(100);
            this.SendSetting("$PLEIS,CTL,128,0");
            Thread.Sleep(100);
            this.SendSetting("$PLEIS,CNT,1,100,0");
            Thread.Sleep(100);

            // If the cut-off command fails, the constellation step is skipped, but the commands
            // after it still run.
            bool bResult = this.SendSetting("$PLEIS,CUT," + GPSProfile.GPSSettings.CutOffAngle.ToString());
            Thread.Sleep(100);
            if (bResult)
            {
                // System bitmask: 1 is GLONASS, 16 is BeiDou (needs support and firmware 1.9), 4
                // is Galileo (needs support). E.g. GLONASS and Galileo on with BeiDou off gives 5,
                // sent as "$PLEIS,CFG,64,5". With nothing selected, 0 is sent.
                int iGNSS = 0;
                if (GPSProfile.GPSSettings.UseGlonass)
                {
                    iGNSS += 1;
                }
                if (m_bSupportBeidou && GPSProfile.GPSSettings.UseBeiDou && m_dFirmwareVersion >= 1.9)
                {
                    iGNSS += 16;
                }
                if (m_bSupportGalileo && GPSProfile.GPSSettings.UseGalileo)
                {
                    iGNSS += 4;
                }
                string sCmd = "$PLEIS,CFG,64," + iGNSS.ToString();	//use Glonass/BeiDou/Galileo
                bResult = this.SendSetting(sCmd);
            }
            Thread.Sleep(100);
            // The SBAS choice is sent only with firmware 1.9 or later and after a successful
            // constellation step.
            if (bResult && m_dFirmwareVersion >= 1.9)
            {
                string sCmd;
                if (GPSProfile.GPSSettings.UseSBAS)
                {
                    sCmd = "$PLEIS,CFG,8192,1";//use SBAS
                }
                else
                {
                    sCmd = "$PLEIS,CFG,8192,0";//use SBAS
                }
                bResult = this.SendSetting(sCmd);
            }
            {
                // This block has no condition: CFG 4096 is always sent and its result replaces
                // bResult, whatever the SBAS step returned.
                string sCmd = "$PLEIS,CFG,4096,1";	//use SBAS Corrections?
                bResult = this.SendSetting(sCmd);
            }
            Thread.Sleep(100);
            // From here on each command assigns bResult directly, so after this run bResult holds
            // only the result of the last NET command.
            bResult = this.SendSetting("$PLEIS,AHT,0,0.0,0");
            bResult = this.SendSetting("$PLEIS,AHT,2,0.0,0");
            bResult = this.SendSetting("$PLEIS,AMG,1,0");
            // The antenna model comes from the profile. Heights are zeroed here and set later by
            // StartBase or StartFileLogging.
            bResult = this.SendSetting("$PLEIS,ANT,0," + GPSProfile.AntennaSettings.Model + ",,0,0,0,0,0,0,0,0");
            bResult = this.SendSetting("$PLEIS,RTK,2,0,100");
            bResult = this.SendSetting("$PLEIS,RTK,2,0,101");
            bResult = this.SendSetting("$PLEIS,RTK,2,0,102");
            bResult = this.SendSetting("$PLEIS,RTK,2,0,1");
            bResult = this.SendSetting("$PLEIS,RTK,2,0,2");
            bResult = this.SendSetting("$PLEIS,RTK,2,0,3");
            bResult = this.SendSetting("$PLEIS,NET,100,2,0,0");
            bResult = this.SendSetting("$PLEIS,NET,100,3,0,0");
            this.SetProgress(50);
            // Same mapping as StartDataLogging, except that 50 has no code here and falls to 4.
            string sFreq;
            if (GPSProfile.GPSSettings.UpdateFrequency == 200)
            {
                sFreq = "2";	//50Hz
            }
            else if (GPSProfile.GPSSettings.UpdateFrequency == 100 && !m_bIsZenith15)
            {
                sFreq = "1";	//100Hz
            }
            else
            {
                sFreq = "4";	//10Hz
            }
            // The PUR result is not kept in bResult.
            this.SendSetting("$PLEIS,PUR," + sFreq);
            //set rover config
            if (GPSProfile.IntrumentType == InstrumentType.itGPSRover)
            {
                bResult = this.SendSetting("$PLEIS,CNF,Rover");
                Thread.Sleep(1000);
                if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal && sGPRSDevice.Length > 0)
                {
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,DPM,102," + sGPRSDevice + "," + sPort);
                        Thread.Sleep(1000);
                    }
                    // IP and PPP store the provider credentials, then the modem's PIN and APN. CSD
                    // instead sets up the dial entry, with its last field 0.
                    if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.IP || GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                    {
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,NET,100,3,1,0," + GPSProfile.RTKSettings.Provider.UserID + "," + GPSProfile.RTKSettings.Provider.Password);
                        }
                        if (bResult)
                        {
                            // The PIN is trimmed; the APN is sent exactly as stored.
                            bResult = this.SendSetting("$PLEIS,NET,101," + sGPRSDevice + ",1,0," + GPSProfile.RTKSettings.Provider.PIN.Trim() + ",," + GPSProfile.RTKSettings.Provider.APN + ",0,0");
                            Thread.Sleep(1000);
                        }
                    }
                    else if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                    {
                        if (bResult)
                        {
                            sType = "19";	//GSM/GPRS
                            bResult = this.SendSetting("$PLEIS,DCT,3," + sGPRSDevice + "," + sType + "," + GPSProfile.RTKSettings.NTRIPServer.IP + ",0,0,0,1,0");
                            Thread.Sleep(1000);
                        }
                    }
                    if (bResult)
                    {
                        // Every network rover path uses base ID 65535. Each listed profile network
                        // type maps to code 1, 2, 4, 5 or 6; any other type keeps 0.
                        string sBaseID = "65535";
                        string sNetType = "0";
                        if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.VRS)
                        {
                            sNetType = "1";
                        }
                        else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.FKP)
                        {
                            sNetType = "2";
                        }
                        else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.SingleBase)
                        {
                            sNetType = "4";
                        }
                        else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.IMAX)
                        {
                            sNetType = "5";
                        }
                        else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.MAX)
                        {
                            sNetType = "6";
                        }
                        // CSD sends the RTK command on the modem port with a shorter field list.
                        // Other modes use port 100, with the job and user IDs appended when
                        // SendGPUID is set.
                        if (bResult && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                        {
                            bResult = this.SendSetting("$PLEIS,RTK,1,1," + sPort + "," + sMessageType + "," + sBaseID + ",,0," + sOutputMode + "," + sDatum + ",1,0");
                        }
                        else if (GPSProfile.RTKSettings.SendGPUID)
                        {
                            bResult = this.SendSetting("$PLEIS,RTK,1,1,100," + sMessageType + "," + sBaseID + ",,0," + sOutputMode + "," + sDatum + ",1,1," + sNetType + ",1," + GPSProfile.RTKSettings.GPUIDJobID + "," + GPSProfile.RTKSettings.GPUIDUserID + ",0");
                        }
                        else
                        {
                            bResult = this.SendSetting("$PLEIS,RTK,1,1,100," + sMessageType + "," + sBaseID + ",,0," + sOutputMode + "," + sDatum + ",1,1," + sNetType + ",0,0");
                        }
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.IP || GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                        {
                            bResult = this.SendSetting("$PLEIS,PRT,100,2,0," + GPSProfile.RTKSettings.NTRIPServer.IP + "," + GPSProfile.RTKSettings.NTRIPServer.Port + ",0");
                            Thread.Sleep(1000);
                        }
                    }
                    // IP sends the mountpoint and NTRIP credentials; PPP sends a fixed form. Both
                    // are followed by a 30 s wait.
                    if (bResult && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.IP)
                    {
                        bResult = this.SendSetting("$PLEIS,NET,102,100,2,0," + GPSProfile.RTKSettings.CurrentMountpoint + "," + GPSProfile.RTKSettings.NTRIPServer.Password + "," + GPSProfile.RTKSettings.NTRIPServer.UserID);
                        Thread.Sleep(30000);//IP session close timeout=30s
                    }
                    else if (bResult && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.PPP)
                    {
                        bResult = this.SendSetting("$PLEIS,NET,102,100,0,0");
                        Thread.Sleep(30000);//IP session close timeout=30s
                    }
                    this.SetProgress(75);
                    // Dials only when every earlier step succeeded; the dial result is not added
                    // to bResult.
                    if (bResult)
                    {
                        this.ConnectGPRS();
                    }
                }
                else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
                {
                    // External GPRS sends only this RTK command, on port 7 with the network type.
                    // Corrections for this device come through m_PortNTRIP in ntrip_OnCorrections.
                    string sBaseID = "65535";
                    string sNetType = "0";
                    if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.VRS)
                    {
                        sNetType = "1";
                    }
                    else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.FKP)
                    {
                        sNetType = "2";
                    }
                    else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.SingleBase)
                    {
                        sNetType = "4";
                    }
                    else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.IMAX)
                    {
                        sNetType = "5";
                    }
                    else if (GPSProfile.RTKSettings.NetworkType == RTKNetworkType.MAX)
                    {
                        sNetType = "6";
                    }
                    bResult = this.SendSetting("$PLEIS,RTK,1,1,7," + sMessageType + "," + sBaseID + ",,0," + sOutputMode + "," + sDatum + ",1,1," + sNetType + ",0,0");
                    this.SetProgress(75);
                }
                else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioInternal || GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioExternal)
                {
                    // Radio rover: the DPM queries before and after are sent with their answers
                    // ignored. The base ID comes from the profile when UseBaseID is set, and the
                    // channel command runs under a 10 s timeout.
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,NET,100,2,0,0");
                        Thread.Sleep(1000);
                    }
                    this.SendQuery("$PLEIQ,DPM,0,200,102," + sPort + ",0");
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,DPM,102," + sGPRSDevice + "," + sPort);
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        string sBaseID = "65535";
                        if (GPSProfile.RTKSettings.UseBaseID)
                        {
                            sBaseID = GPSProfile.RTKSettings.BaseID;
                        }
                        bResult = this.SendSetting("$PLEIS,RTK,1,1," + sPort + "," + sMessageType + "," + sBaseID + ",,0," + sOutputMode + "," + sDatum + ",1,0");
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        this.SetTimeoutTemporary(10);
                        bResult = this.SendSetting("$PLEIS,DCT," + sPort + "," + sGPRSDevice + ",1," + GPSProfile.RTKSettings.RadioChannel.ToString());
                        this.ResetTimeout();
                    }
                    this.SendQuery("$PLEIQ,DPM,0,200,102," + sPort + ",0");
                }
                else
                {
                    //no real time
                    if (GPSProfile.GPSSettings.UseSBAS)
                    {
                        // With no real-time device, an RTK command is sent only when SBAS is in
                        // use.
                        bResult = this.SendSetting("$PLEIS,RTK,1,1,0,14,65535,,0,0,0,1,0");
                    }
                }
                this.SetProgress(75);
            }
            else if (GPSProfile.IntrumentType == InstrumentType.itGPSBase)
            {
                // Base branch. The CNF Base result replaces any earlier failure. Radio devices get
                // DPM 101 and a 5 s wait, and only the internal radio also gets the channel
                // command. GPRS CSD and GPRS IP each need a known modem name; any other
                // combination configures only CNF Base.
                if (bResult)
                {
                    bResult = this.SendSetting("$PLEIS,NET,100,2,0,0");
                    Thread.Sleep(1000);
                }
                bResult = this.SendSetting("$PLEIS,CNF,Base");
                Thread.Sleep(1000);
                if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioInternal || GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioExternal)
                {
                    this.SetProgress(50);
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,DPM,101," + sGPRSDevice + "," + sPort);
                        Thread.Sleep(5000);
                    }
                    if (bResult && GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioInternal)
                    {
                        bResult = this.SendSetting("$PLEIS,DCT," + sPort + "," + sGPRSDevice + ",1," + GPSProfile.RTKSettings.RadioChannel.ToString());
                    }
                }
                else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal && sGPRSDevice.Length > 0 && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
                {
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,DPM,101," + sGPRSDevice + "," + sPort);
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        sType = "19";	//GSM/GPRS
                        // Unlike the rover's CSD command, this base DCT command leaves the address
                        // field empty.
                        bResult = this.SendSetting("$PLEIS,DCT," + sPort + "," + sGPRSDevice + "," + sType + ",,0,0,0,1,0");
                    }
                }
                else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal && sGPRSDevice.Length > 0 && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.IP)
                {
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,DPM,101," + sGPRSDevice + "," + sPort);
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,NET,101," + sGPRSDevice + ",1,0," + GPSProfile.RTKSettings.Provider.PIN.Trim() + ",," + GPSProfile.RTKSettings.Provider.APN + ",0,0");
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,NET,100,3,1,0," + GPSProfile.RTKSettings.Provider.UserID + "," + GPSProfile.RTKSettings.Provider.Password);
                        // After the credentials the branch waits 15 s, then sends the caster
                        // address and the mountpoint, followed by a 30 s wait.
                        Thread.Sleep(15000);
                    }
                    if (bResult)
                    {
                        bResult = this.SendSetting("$PLEIS,PRT,100,2,0," + GPSProfile.RTKSettings.NTRIPServer.IP + "," + GPSProfile.RTKSettings.NTRIPServer.Port + ",0");
                        Thread.Sleep(1000);
                    }
                    if (bResult)
                    {
                        // Base form of the mountpoint command: field 1 where the rover uses 2, and
                        // no user ID.
                        bResult = this.SendSetting("$PLEIS,NET,102,100,1,0," + GPSProfile.RTKSettings.CurrentMountpoint + "," + GPSProfile.RTKSettings.NTRIPServer.Password);
                        Thread.Sleep(30000);//IP session close timeout=30s
                    }
                }
                this.SetProgress(75);
            }
            this.ResetTimeout();
            this.SetProgress(100);
            this.GPSConfigurationCompleted(bResult);
            m_bConfiguring = false;
            return bResult;
        }
        /// <summary>
        /// Sent once, with no retry, and the result is dropped.
        /// </summary>
        public override void SetCutOff(int iCutOff)
        {
            SendSetting("$PLEIS,CUT," + iCutOff.ToString());
        }

        /// <summary>
        /// Fills the modem name and type for the profile's modem model. sPort and sDevType are ref
        /// parameters, so the caller's defaults survive for models that do not set them. For the
        /// built-in modem model, m_bZenith25PRO chooses between two names and types, both on port
        /// 3. An external radio overrides all four values last, whatever the model. An unknown
        /// model leaves name and type empty.
        /// </summary>
        private void GetDeviceType(out string sGPRSDevice, out string sType, ref string sPort, ref string sDevType)
        {
            sGPRSDevice = "";
            sType = "";
            if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.TelitGFU28)
            {
                sGPRSDevice = "Telit GSM(GFU28)";
                sType = "19";	//GSM/GPRS
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.Satel3ASGFU14)
            {
                sGPRSDevice = "Satel 3AS(GFU14)";
                sType = "6";	//CDMA
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.SatelTR1SLR5)
            {
                sGPRSDevice = "Satel TR1(SLR5)";
                sType = "19";	//GSM/GPRS
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.TelitSLG1)
            {
                sGPRSDevice = "Telit GSM(SLG1)";
                sType = "16";	//custom
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.CinterionMC75i)
            {
                sGPRSDevice = "Cinterion MC75i";
                sType = "18";	//Cinterion MC75i
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.Zenith25InternalGPRS)
            {
                if (m_bZenith25PRO)
                {
                    sGPRSDevice = "Cinterion PHS8";
                    sType = "23";	//Cinterion PHS8
                    sPort = "3";//0 for test only serial port, 3 external modem
                    sDevType = "20";//external modem
                }
                else
                {
                    sGPRSDevice = "Cinterion BGS2";
                    sType = "22";	//Cinterion BGS2 or ?
                    sPort = "3";
                    sDevType = "2";
                }
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.SatelOEM20)
            {
                sGPRSDevice = "Satel OEM20";
                sType = "20";	//external radio
                sPort = "2";
                sDevType = "1";
            }
            else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.MicrohardnL400)
            {
                sGPRSDevice = "Microhard nL400";
                sType = "20";	//external cellular
                sPort = "2";
                sDevType = "1";
            }
            if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioExternal)
            {
                sGPRSDevice = GetExternalRadio();
                sType = "20";//external modem
                sPort = "1";
                sDevType = "1";
            }
        }
        /// <summary>
        /// Fixed name used for the external radio in both GetDeviceType and StartBase, so both send
        /// the same device string.
        /// </summary>
        private string GetExternalRadio()
        {
            return "Satel TR1(GFU27)";
        }
        /// <summary>
        /// Keeps m_bConfiguring true so replies are parsed even without polling, sends the
        /// mountpoint with the NTRIP password and user, then blocks for 30 s. When asked,
        /// StartPolling lowers the flag through StartDataLogging, so the saved value is written
        /// back afterwards. Only the NET command's result is returned.
        /// </summary>
        public override bool ConnectMountpoint(bool bStartLoggingNMEA)
        {
            bool bResult = true;
            bool bConfiguringOld = m_bConfiguring;
            m_bConfiguring = true;
            if (bResult)
            {
                bResult = this.SendSetting("$PLEIS,NET,102,100,2,0," + GPSProfile.RTKSettings.CurrentMountpoint + "," + GPSProfile.RTKSettings.NTRIPServer.Password + "," + GPSProfile.RTKSettings.NTRIPServer.UserID);
                Thread.Sleep(30000);//IP session close timeout=30s
            }
            if (bStartLoggingNMEA)
            {
                StartPolling(GPSPollingRequest.prStandard);
            }
            m_bConfiguring = bConfiguringOld;
            return bResult;
        }

        public override void ConfigureAutonomousMode()
        {
            //do nothing
        }
        /// <summary>
        /// Sets this receiver up as a reference station at posBase, with the antenna height and an
        /// optional raw-data file. The streams are paused for the duration and resumed only if this
        /// call paused them. bResult starts true, so the RTK command always goes out, and later
        /// steps depend on its acknowledgement. bErrorOnPPData is set false and never changed.
        /// </summary>
        public override bool StartBase(string sBaseName, double dAntHeight, GPSPosition posBase, string sPPFile, out bool bErrorOnPPData)
        {
            bErrorOnPPData = false;
            bool bRestartDataLogging = PauseDataLogging();
            string sPort = GPSProfile.RTKSettings.GPRSPort.ToString();
            string sMessageType;
            string sDatum;
            string sOutputMode;
            string sCorrections;
            // Besides the three RTK codes, each message type has its own list of correction fields
            // appended to the end of the RTK command. An unlisted type uses message 13 with the
            // RTCM3MSM correction list.
            if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
            {
                sMessageType = "12";
                sDatum = "0";
                sOutputMode = "0";
                sCorrections = "0,4";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.CMR)
            {
                sMessageType = "9";
                sDatum = "0";
                sOutputMode = "0";
                sCorrections = "0,12,15,4";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2)
            {
                sMessageType = "13";
                sDatum = "1";
                sOutputMode = "6";
                sCorrections = "0,12,0,4,0,4,4,0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.AlrinorProprietary)
            {
                sMessageType = "0";
                sDatum = "1";
                sOutputMode = "0";
                sCorrections = "0,0,0,12,15,4,0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.ZalnoLixX)
            {
                sMessageType = "17";
                sDatum = "1";
                sOutputMode = "0";
                sCorrections = "4,12,15,0";
            }
            else if (GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM)
            {
                sMessageType = "18";
                sDatum = "4";
                sOutputMode = "6";
                sCorrections = "4,12,15,12,0";
            }
            else
            {
                sMessageType = "13";
                sDatum = "4";	//WGS84
                sOutputMode = "6";
                sCorrections = "4,12,15,12,0";
            }
            // The station ID defaults to 1 here, unlike 65535 in the rover commands. UseBaseID
            // replaces it with the profile value.
            string sInitID = "1";
            if (GPSProfile.RTKSettings.UseBaseID)
            {
                sInitID = GPSProfile.RTKSettings.BaseID;
            }

            string sLogFile = sInitID;//base name is obtained sending messages
            // With post-processing logging on, the file name takes the station ID's place. Names
            // over 30 characters are cut to their first 16, and spaces become underscores. E.g. a
            // 31-character name keeps 16 characters, and "Base 1" becomes "Base_1".
            if (GPSProfile.GPSSettings.LogDataPP && sPPFile.Length > 0)
            {
                sLogFile = sPPFile;
                if (sLogFile.Length > 30)
                {
                    sLogFile = sLogFile.Substring(0, 16);
                }
                sLogFile = sLogFile.Replace(' ', '_');
            }


            string sAntPos;
            string sLatOrLong;
            double dWhole;
            double dFrac;
            double dInteger;
            // The three outputs of RadiansToDMS are folded into two: the third, divided by 60, is
            // added to the second. The first is written unsigned with at least 2 digits (3 for
            // longitude), then the second with 9 decimals padded to 12 characters, with a leading
            // minus for negative values. E.g. outputs 45, 5 and 30 give 5.5 and "4505.500000000".
            Maths.RadiansToDMS(posBase.Latitude, 9, out dWhole, out dFrac, out dInteger);
            dFrac += dInteger / 60;
            if (posBase.Latitude < 0)
            {
                sLatOrLong = "-";
            }
            else
            {
                sLatOrLong = "";
            }
            sAntPos = sLatOrLong + Math.Abs(dWhole).ToString("F0").PadLeft(2, '0') + dFrac.ToString("F9", Common.nfs.nfi).PadLeft(12, '0');
            Maths.RadiansToDMS(posBase.Longitude, 9, out dWhole, out dFrac, out dInteger);
            dFrac += dInteger / 60;
            if (posBase.Longitude < 0)
            {
                sLatOrLong = "-";
            }
            else
            {
                sLatOrLong = "";
            }
            sAntPos += "," + sLatOrLong + Math.Abs(dWhole).ToString("F0").PadLeft(3, '0') + dFrac.ToString("F9", Common.nfs.nfi).PadLeft(12, '0');
            // Height with three decimals. The three parts are joined by commas for the RTK and INI
            // commands.
            sAntPos += "," + posBase.Height.ToString("F3", Common.nfs.nfi);

            this.SetTimeoutTemporary(20);
            bool bResult = true;
            // The antenna height goes into both AHT slots with three decimals.
            this.SendSetting("$PLEIS,AHT,0," + dAntHeight.ToString("F3", Common.nfs.nfi) + ",0");
            this.SendSetting("$PLEIS,AHT,2," + dAntHeight.ToString("F3", Common.nfs.nfi) + ",0");
            this.SendSetting("$PLEIS,AMG,1,0");
            this.SendSetting("$PLEIS,ANT,0," + GPSProfile.AntennaSettings.Model + ",,0,0,0,0,0,0,0,0");
            // Output port: 1 for an external radio, 2 for an internal radio, 3 for internal GPRS
            // on CSD, 100 for internal GPRS on IP. Any other combination keeps the profile's
            // GPRSPort.
            if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioExternal)
            {
                sPort = "1";
            }
            else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioInternal)
            {
                sPort = "2";//"RFPORT";
            }
            else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.CSD)
            {
                sPort = "3";//"GSM/CDMA";
            }
            else if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal && GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.IP)
            {
                sPort = "100";
            }
            if (bResult)
            {
                // Fields in order: port, message code, station ID, file name, output mode, datum,
                // position, then the correction list. This command's result gates the steps after
                // it.
                bResult = this.SendSetting("$PLEIS,RTK,0,1," + sPort + "," + sMessageType + "," + sInitID + "," +  sLogFile + ",0," + sOutputMode + "," + sDatum + "," + sAntPos + ",0,0,1," + sCorrections);
                Thread.Sleep(5000);
            }
            // Internal GPRS in any non-CSD mode dials out once the base setup is acknowledged.
            if (bResult && GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal && GPSProfile.RTKSettings.NTRIPServer.NetworkMode != NetworkMode.CSD)
            {
                ConnectGPRS();
            }
            if (bResult && GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioExternal)
            {
                string sRadio = this.GetExternalRadio();
                // The channel command's result is not checked.
                this.SendSetting("$PLEIS,DCT," + sPort + "," + sRadio + ",1," + GPSProfile.RTKSettings.RadioChannel.ToString());
            }
            // Logging starts even if the RTK command failed. SetLoggingRate must run first because
            // StartFileLogging reads m_iLoggingRate, and the pause above makes StartFileLogging's
            // own pause do nothing.
            if (GPSProfile.GPSSettings.LogDataPP && sPPFile.Length > 0)
            {
                SetLoggingRate(GPSProfile.GPSSettings.LoggingRate);
                bool bErrorOnPPDataDummy;
                StartFileLogging(false, sPPFile, out bErrorOnPPDataDummy);
            }
            if (bResult)
            {
                // Only radio setups get the INI command with the antenna position.
                if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioInternal || GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkRadioExternal)
                {
                    bResult = this.SendSetting("$PLEIS,INI,16," + sAntPos);
                }
            }
            this.ResetTimeout();
            if (bRestartDataLogging)
            {
                this.ResumeDataLogging();
            }
            return bResult;
        }

        /// <summary>
        /// External GPRS fetches the list through NTRIP. Otherwise the receiver's modem is used:
        /// the streams are stopped and not restarted here, an optional full setup dials in, then
        /// NET 103 returns a count in field 3 and names from field 4 on. Fast mode adds names only;
        /// otherwise each name is looked up with NET 104, and replies with at least 17 fields
        /// supply fields 3, 5, 10, 11 and 16. Exceptions are swallowed, and the result is whether
        /// the list has entries.
        /// </summary>
        public override bool GetMountpointList(bool bFullSetup, List<Mountpoint> lst, bool bFastMode)
        {
            lst.Clear();
            m_sLastErrorMessage = "";
            if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
            {
                DownloadNTRIPMountpointsList(lst);
            }
            else
            {
                // m_bConfiguring stays up for the whole exchange so replies are parsed; finally
                // lowers it even after an exception.
                m_bConfiguring = true;
                try
                {
                    this.SetProgress(10);
                    bool bResult = true;
                    this.StopDataLogging();
                    string sPort = GPSProfile.RTKSettings.GPRSPort.ToString();
                    string sGPRSDevice = "";
                    // Only some modem models get a name here; the others send an empty device name
                    // in the DPM command.
                    if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.TelitGFU28)
                    {
                        sGPRSDevice = "Telit GSM(GFU28)";
                    }
                    else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.TelitSLG1)
                    {
                        sGPRSDevice = "Telit GSM(SLG1)";
                    }
                    else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.CinterionMC75i)
                    {
                        sGPRSDevice = "Cinterion MC75i";
                    }
                    else if (GPSProfile.RTKSettings.GPRSDevice == RTKDeviceModel.Zenith25InternalGPRS)
                    {
                        if (m_bZenith25PRO)
                        {
                            sGPRSDevice = "Cinterion PHS8";
                            sPort = "3";
                        }
                        else
                        {
                            sGPRSDevice = "Cinterion BGS2";
                            sPort = "3";
                        }
                    }
                    this.SendQueryAck("$PLEIQ,MSG,0,201,0");
                    Thread.Sleep(100);
                    this.SendSetting("$PLEIS,RTK,2,0,2");
                    this.SetProgress(20);
                    // The full setup repeats the rover modem configuration with fixed RTK codes
                    // and a DUMMY mountpoint before the list is queried.
                    if (bFullSetup)
                    {
                        bResult = this.SendSetting("$PLEIS,CNF,Rover");
                        Thread.Sleep(1000);
                        this.SetProgress(30);
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,DPM,102," + sGPRSDevice + "," + sPort);
                            Thread.Sleep(1000);
                        }
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,NET,100,3,1,0," + GPSProfile.RTKSettings.Provider.UserID + "," + GPSProfile.RTKSettings.Provider.Password);
                        }
                        this.SetProgress(40);
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,NET,101," + sGPRSDevice + ",1,0," + GPSProfile.RTKSettings.Provider.PIN.Trim() + ",," + GPSProfile.RTKSettings.Provider.APN + ",0,0");
                            Thread.Sleep(1000);
                        }
                        this.SetProgress(50);
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,RTK,1,1,100,13,65535,,0,6,4,1,1,1,0,0");
                            Thread.Sleep(1000);
                        }
                        this.SetProgress(60);
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,NET,102,100,2,0,DUMMY," + GPSProfile.RTKSettings.NTRIPServer.Password + "," + GPSProfile.RTKSettings.NTRIPServer.UserID);
                            Thread.Sleep(1000);
                        }
                        if (bResult)
                        {
                            bResult = this.SendSetting("$PLEIS,PRT,100,2,0," + GPSProfile.RTKSettings.NTRIPServer.IP + "," + GPSProfile.RTKSettings.NTRIPServer.Port + ",0");
                            // 30 s wait after the caster address, before the list query.
                            Thread.Sleep(30000);//IP session close timeout=30s
                        }
                    }
                    if (bResult)
                    {
                        this.SetProgress(70);
                        this.SetTimeoutTemporary(120);
                        string sAnswer;
                        if (this.SendQuery("$PLEIQ,NET,0,200,103", out sAnswer))
                        {
                            var v = sAnswer.Split(new char[] { ',' });
                            // A reply without field 3, or with fewer names than its count, makes
                            // the indexing throw. The catch below swallows that and keeps the
                            // entries added so far.
                            int iCnt = Common.StringToInt(v[3]);
                            for (int i = 0; i < iCnt; i++)
                            {

                                // Progress moves from 70 toward 100 in equal steps. With 3 entries
                                // it shows 70, 80 and 90.
                                this.SetProgress(70 + (int)((30.0 * i) / iCnt));
                                if (bFastMode)
                                {
                                    // Fast mode stores only the name, with empty details.
                                    AddMountpoint(lst, v[4 + i], "", "", "", "");
                                }
                                else
                                {
                                    if (this.SendQuery("$PLEIQ,NET,0,200,104," + v[i + 4], out sAnswer))
                                    {
                                        var w = sAnswer.Split(new char[] { ',' });
                                        if (w.Length >= 17)
                                        {
                                            AddMountpoint(lst, w[3], w[5], w[10], w[11], w[16]);
                                        }
                                    }
                                }
                            }
                        }
                        // Clearing the expected prefix makes m_Port_OnCheckEndReceive accept any
                        // data as complete until the next command sets a new one.
                        m_sEndAnswer = "";
                        this.ResetTimeout();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_bConfiguring = false;
                }
            }
            return (lst.Count > 0);
        }

        /// <summary>
        /// Rebuilds the whole constellation mask, taking GLONASS from the argument and the other
        /// systems from the profile and capability fields, and sends it without waiting for an
        /// acknowledgement. E.g. bGlonass true, BeiDou supported and enabled on firmware 2.0, and
        /// Galileo off give 17.
        /// </summary>
        public override void SetGLONASS(bool bGlonass)
        {
            base.SetGLONASS(bGlonass);
            int iGNSS = 0;
            if (bGlonass)
            {
                iGNSS += 1;
            }
            if (m_bSupportBeidou && GPSProfile.GPSSettings.UseBeiDou && m_dFirmwareVersion >= 1.9)
            {
                iGNSS += 16;
            }
            if (m_bSupportGalileo && GPSProfile.GPSSettings.UseGalileo)
            {
                iGNSS += 4;
            }
            string sCmd = "$PLEIS,CFG,64," + iGNSS.ToString();	//use Glonass/Beidou/Galileo
            this.SendRequest(sCmd, false);
        }
        /// <summary>
        /// On the m_bIsZenith15 model nothing is sent after the base call. Otherwise the mask is
        /// rebuilt with BeiDou taken from the argument, still requiring support and firmware 1.9.
        /// </summary>
        public override void SetBEIDOU(bool bBeiDou)
        {
            base.SetBEIDOU(bBeiDou);
            if (!m_bIsZenith15)
            {
                int iGNSS = 0;
                if (GPSProfile.GPSSettings.UseGlonass)
                {
                    iGNSS += 1;
                }
                if (m_bSupportBeidou)
                {
                    if (bBeiDou && m_dFirmwareVersion >= 1.9)
                    {
                        iGNSS += 16;
                    }
                }
                if (m_bSupportGalileo && GPSProfile.GPSSettings.UseGalileo)
                {
                    iGNSS += 4;
                }
                string sCmd = "$PLEIS,CFG,64," + iGNSS.ToString();	//use Glonass/Beidou/Galileo
                this.SendRequest(sCmd, false);
            }
        }
        /// <summary>
        /// On the m_bIsZenith15 model nothing is sent after the base call. Otherwise the mask is
        /// rebuilt with Galileo taken from the argument, still requiring support.
        /// </summary>
        public override void SetGALILEO(bool bGalileo)
        {
            base.SetGALILEO(bGalileo);
            if (!m_bIsZenith15)
            {
                int iGNSS = 0;
                if (GPSProfile.GPSSettings.UseGlonass)
                {
                    iGNSS += 1;
                }
                if (m_bSupportBeidou && GPSProfile.GPSSettings.UseBeiDou && m_dFirmwareVersion >= 1.9)
                {
                    iGNSS += 16;
                }
                if (m_bSupportGalileo)
                {
                    if (bGalileo)
                    {
                        iGNSS += 4;
                    }
                }
                string sCmd = "$PLEIS,CFG,64," + iGNSS.ToString();	//use Glonass/Beidou/Galileo
                this.SendRequest(sCmd, false);
            }
        }
        /// <summary>
        /// The command reads UseSBAS from the profile, not bSBAS, so it sends whatever value
        /// base.SetSBAS left there. Firmware below 1.9 sends nothing.
        /// </summary>
        public override void SetSBAS(bool bSBAS)
        {
            base.SetSBAS(bSBAS);
            if (m_dFirmwareVersion >= 1.9)
            {
                string sCmd;
                if (GPSProfile.GPSSettings.UseSBAS)
                {
                    sCmd = "$PLEIS,CFG,8192,1";//use SBAS
                }
                else
                {
                    sCmd = "$PLEIS,CFG,8192,0";//use SBAS
                }
                this.SendRequest(sCmd, false);
            }
        }
        /// <summary>
        /// The base state is reset first, then the receiver command is sent without waiting.
        /// </summary>
        public override void ResetRTK()
        {
            base.ResetRTK();
            this.SendRequest("$PLEIS,INT,0", false);
        }
        /// <summary>
        /// Resolves the port and device name through GetDeviceType, with the profile's GPRSPort as
        /// default port, then sends the channel command; the result is dropped.
        /// </summary>
        public override void SetRadioChannel(int iChannel)
        {
            string sPort = GPSProfile.RTKSettings.GPRSPort.ToString();
            string sGPRSDevice;
            string sType;
            string sDevType = "19";	//GSM/GPRS
            GetDeviceType(out sGPRSDevice, out sType, ref sPort, ref sDevType);
            this.SendSetting("$PLEIS,DCT," + sPort + "," + sGPRSDevice + ",1," + iChannel.ToString());
        }
        public override bool SupportStaticSurvey
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Stores sLogFile as given, without the 30-character cut and underscore replacement that
        /// StartFileLogging applies, so StopFileLogging later sends exactly this name.
        /// </summary>
        public override void RestartStaticLogData(string sLogFile, DateTime dtStartLogTime, short iOccTime)
        {
            base.RestartStaticLogData(sLogFile, dtStartLogTime, iOccTime);
            m_sLogFile = sLogFile;
        }

        /// <summary>
        /// Converts a profile interval into the receiver rate code in m_iLoggingRate. It only
        /// stores the code; it takes effect at the next StartFileLogging. E.g. 30 gives 14 and 1000
        /// gives 2. 1001 and 1002 give 1 and 150, except on the m_bIsZenith15 model, where they,
        /// like any unlisted value, give 4.
        /// </summary>
        public override void SetLoggingRate(short iRate)
        {
            if (iRate == 2)
            {
                m_iLoggingRate = 5;
            }
            else if (iRate == 5)
            {
                m_iLoggingRate = 8;
            }
            else if (iRate == 10)
            {
                m_iLoggingRate = 10;
            }
            else if (iRate == 15)
            {
                m_iLoggingRate = 12;
            }
            else if (iRate == 30)
            {
                m_iLoggingRate = 14;
            }
            else if (iRate == 60)
            {
                m_iLoggingRate = 15;
            }
            else if (iRate == 1000)
            {
                m_iLoggingRate = 2;
            }
            else if (iRate == 1001 && !m_bIsZenith15)
            {
                m_iLoggingRate = 1;
            }
            else if (iRate == 1002 && !m_bIsZenith15)
            {
                m_iLoggingRate = 150;
            }
            else
            {
                m_iLoggingRate = 4;
            }
        }
        /// <summary>
        /// Pauses the streams, aborts point logging and closes any open file, then starts the new
        /// file under a name cut to 30 characters with spaces as underscores ("Site A" becomes
        /// "Site_A"). RINEX types on firmware 1.9 or later also set both antenna heights, switch
        /// the parser to ground positions and start ROL with type 0 or 1; other cases use LOG. The
        /// streams resume in finally only if this call paused them.
        /// </summary>
        public override void StartFileLogging(bool bStatic, string sFileName, out bool bErrorOnPPData)
        {
            bool bRestartDataLogging = PauseDataLogging();
            try
            {
                this.AbortPointLogging();
                this.StopFileLogging();
                base.StartFileLogging(bStatic, sFileName, out bErrorOnPPData);
                m_sLogFile = sFileName;
                if (m_sLogFile.Length > 30)
                {
                    m_sLogFile = m_sLogFile.Substring(0, 30);
                }
                m_sLogFile = m_sLogFile.Replace(' ', '_');
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2 || GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                {
                    if (m_dFirmwareVersion >= 1.9)
                    {
                        SendSetting("$PLEIS,AHT,0," + GPSProfile.AntennaSettings.Height.ToString("F3", Common.nfs.nfi) + ",0");
                        SendSetting("$PLEIS,AHT,2," + GPSProfile.AntennaSettings.Height.ToString("F3", Common.nfs.nfi) + ",0");
                        // The parser stays in ground-position mode until StopFileLogging clears
                        // it.
                        m_nmeaparser.AlrinorPOSPositionGround = true;
                        string sType = "0";
                        if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                        {
                            sType = "1";
                        }
                        // ROL carries the rate code, the RINEX type and the log name, which is
                        // sent twice.
                        SendSetting("$PLEIS,ROL,1," + m_iLoggingRate.ToString() + "," + sType + ",1," + m_sLogFile + "," + m_sLogFile + ",0");
                    }
                    else
                    {
                        SendSetting("$PLEIS,LOG," + m_iLoggingRate.ToString() + ",0,0,0,0," + m_sLogFile + ",0,0.0,0");
                    }
                }
                else
                {
                    SendSetting("$PLEIS,LOG," + m_iLoggingRate.ToString() + ",0,0,0,0," + m_sLogFile + ",0,0.0,0");
                }
            }
            finally
            {
                if (bRestartDataLogging)
                {
                    this.ResumeDataLogging();
                }
            }
        }
        /// <summary>
        /// With no stored name, the receiver's current log name is fetched. If that is empty too,
        /// no receiver command is sent, but the base still stops and the name is cleared. Otherwise
        /// RINEX on firmware 1.9 first sends ROL with rate 0, then LOG with rate 0 goes out, then
        /// the ground-position mode and antenna heights set by StartFileLogging are undone.
        /// </summary>
        public override void StopFileLogging()
        {
            if (m_sLogFile.Length == 0)
            {
                m_sLogFile = GetLogFileName();
            }
            if (m_sLogFile.Length > 0)
            {
                bool bRestartDataLogging = PauseDataLogging();
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2 || GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                {
                    if (m_dFirmwareVersion >= 1.9)
                    {
                        string sType = "0";
                        if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                        {
                            sType = "1";
                        }
                        SendSetting("$PLEIS,ROL,1,0," + sType + ",0," + m_sLogFile + "," + m_sLogFile + ",0");
                    }
                }
                // LOG with rate 0 is sent for every file type, after any ROL stop.
                SendSetting("$PLEIS,LOG,0,0,0,0,0," + m_sLogFile + ",0,0.0,0");
                if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2 || GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                {
                    if (m_dFirmwareVersion >= 1.9)
                    {
                        m_nmeaparser.AlrinorPOSPositionGround = false;
                        SendSetting("$PLEIS,AHT,0,0.0,0");
                        SendSetting("$PLEIS,AHT,2,0.0,0");
                    }
                }
                if (bRestartDataLogging)
                {
                    this.ResumeDataLogging();
                }
            }
            base.StopFileLogging();
            m_sLogFile = "";
        }
        /// <summary>
        /// The base must accept the point first; if it returns false, no command is sent. RINEX on
        /// firmware 1.9 sends the point name and antenna height before POB, and only the POB
        /// acknowledgement is returned.
        /// </summary>
        public override bool StartPointLogging(string sPointName, short iOccTime, double dAntennaHeight)
        {
            if (base.StartPointLogging(sPointName, iOccTime, dAntennaHeight))
            {
                bool bResult = false;
                bool bRestartDataLogging = PauseDataLogging();
                try
                {
                    if (GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex2 || GPSProfile.GPSSettings.PPFileType == TPPFileType.Rinex3)
                    {
                        if (m_dFirmwareVersion >= 1.9)
                        {
                            SendSetting("$PLEIS,ROL,2," + sPointName);
                            SendSetting("$PLEIS,ROL,4," + dAntennaHeight.ToString("F3", Common.nfs.nfi) + ",0");
                        }
                    }
                    bResult = this.SendSetting("$PLEIS,POB");
                }
                finally
                {
                    if (bRestartDataLogging)
                    {
                        this.ResumeDataLogging();
                    }
                }
                return bResult;
            }
            return false;
        }
        /// <summary>
        /// Names are cut to 16 characters, and the base also receives the cut name. The POE command
        /// runs under a 10 s timeout, and the base is told whatever POE returned.
        /// </summary>
        public override void StopPointLogging(string sPointName, double dAntennaHeight)
        {
            bool bRestartDataLogging = PauseDataLogging();
            try
            {
                if (sPointName.Length > 16)
                {
                    sPointName = sPointName.Substring(0, 16);
                }
                this.SetTimeoutTemporary(10);
                this.SendSetting("$PLEIS,POE," + sPointName + "," + dAntennaHeight.ToString("F3", Common.nfs.nfi) + ",0");
                this.ResetTimeout();
            }
            finally
            {
                if (bRestartDataLogging)
                {
                    this.ResumeDataLogging();
                }
            }
            base.StopPointLogging(sPointName, dAntennaHeight);
        }
        /// <summary>
        /// Sent without checking whether a point is being logged. StartFileLogging calls it before
        /// every new file.
        /// </summary>
        public override void AbortPointLogging()
        {
            this.SendSetting("$PLEIS,POQ,0");
            base.AbortPointLogging();
        }
        /// <summary>
        /// Returns field 7 of a LOG reply with at least ten fields. Anything else gives an empty
        /// name, and StopFileLogging then sends no receiver commands.
        /// </summary>
        public override string GetLogFileName()
        {
            string sAnswer;
            string sName = "";
            if (this.SendQuery("$PLEIQ,LOG,0,200", out sAnswer))
            {
                var v = sAnswer.Split(new char[] { ',' });
                if (v.Length >= 10)
                {
                    sName = v[7];
                }
            }
            return sName;
        }
        /// <summary>
        /// Logging is reported when field 2 of the LOG reply is not 0; a failed query gives false.
        /// </summary>
        public override bool IsLoggingData()
        {
            bool bResult = false;
            string sAnswer;
            if (this.SendQuery("$PLEIQ,LOG,0,200", out sAnswer))
            {
                var v = sAnswer.Split(new char[] { ',' });
                if (v[2] != "0")
                {
                    bResult = true;
                }
            }
            return bResult;
        }
        /// <summary>
        /// Reports only the local flag, without asking the receiver; IsLoggingData asks the
        /// receiver.
        /// </summary>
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
                return this.m_bPointLogging;
            }
        }
        /// <summary>
        /// Reads the directory page by page; the first request passes 0 and later ones pass 1. Each
        /// reply has a last-page flag in field 2 (1 ends the loop), a count in field 3, and five
        /// fields per file from field 4, where offsets 1 to 4 are name, size, time and date. A page
        /// with too few fields adds no entries, but its flag is still read. A failed query, or a
        /// reply with three fields or fewer, ends the listing.
        /// </summary>
        public override void GetLogFilesList(System.Collections.ArrayList lst, bool bRinex)
        {
            lst.Clear();
            string sDataType;
            if (bRinex)
            {
                sDataType = "126"; //ppf
            }
            else
            {
                sDataType = "104"; //SSF
            }
            LogFileData lfd;
            string sAnswer;
            string sIterations = "0";
            bool bEnd = false;
            while (!bEnd)
            {
                if (this.SendQuery("$PLEIQ,DIR,0,200,4," + sDataType + "," + sIterations, out sAnswer))
                {
                    var v = sAnswer.Split(new char[] { ',' });
                    if(v.Length > 3)
                    { 
                        int iCount = Common.StringToInt(v[3]);
                        if (v.Length >= 4 + (iCount * 5))
                        {
                            for (int i = 0; i < iCount; i++)
                            {
                                lfd = new LogFileData();
                                lfd.FileName = v[4 + (i * 5) + 1];
                                lfd.FileSize = v[4 + (i * 5) + 2];
                                // When the time field is longer than six characters, both fields
                                // are reformatted: the time's first four characters become "12:34"
                                // and the date becomes three pairs joined by dashes, e.g. "010203"
                                // becomes "01-02-03". Otherwise both are copied unchanged.
                                if (v[4 + (i * 5) + 3].Length > 6)
                                {
                                    lfd.FileDateTime = v[4 + (i * 5) + 3].Substring(0, 2) + ":" + v[4 + (i * 5) + 3].Substring(2, 2);
                                }
                                else
                                {
                                    lfd.FileDateTime = v[4 + (i * 5) + 3];
                                }
                                if (v[4 + (i * 5) + 3].Length > 6)
                                {
                                    lfd.FileDateTime += " " + v[4 + (i * 5) + 4].Substring(0, 2) + "-" + v[4 + (i * 5) + 4].Substring(2, 2) + "-" + v[4 + (i * 5) + 4].Substring(4, 2);
                                }
                                else
                                {
                                    lfd.FileDateTime += " " + v[4 + (i * 5) + 4];
                                }
                                lst.Add(lfd);
                            }
                        }
                        bEnd = v[2] == "1";
                    }
                    else
                    {
                        bEnd = true;
                    }
                    // Every request after the first asks for the next page.
                    sIterations = "1";
                }
                else
                {
                    bEnd = true;
                }
            }
        }
        /// <summary>
        /// Deletes the named file from the RINEX or raw area; the result is the acknowledgement
        /// status.
        /// </summary>
        public override bool DeleteLogFile(string sLogFile, bool bRinex)
        {
            string sDataType;
            if (bRinex)
            {
                sDataType = "126"; //ppf
            }
            else
            {
                sDataType = "104"; //SSF
            }
            if (this.SendSetting("$PLEIS,DEL,4," + sDataType + ",0," + sLogFile))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Stops the streams before a download and returns whether they were running; pass that
        /// value to EndDownloadLogFile to restart them.
        /// </summary>
        public bool BeginDownloadLogFile()
        {
            bool bDataLogging = m_bDataLogging;
            if (m_bDataLogging)
            {
                this.StopDataLogging();
            }
            return bDataLogging;
        }
        /// <summary>
        /// Restarts with the standard request and without a GPRS redial, because bReconnect is
        /// false.
        /// </summary>
        public void EndDownloadLogFile(bool bSaveDataLog)
        {
            if (bSaveDataLog)
            {
                StartDataLogging(GPSPollingRequest.prStandard, false);
            }
        }
        /// <summary>
        /// Downloads the file in 1024-byte blocks. The first reply gives the block count in field 2
        /// and this block's byte count in field 6. The payload starts right after the first
        /// occurrence of that count plus a comma, and the same offset is used in buffer. Blocks 2
        /// up to the total follow, so a total of 3 fetches blocks 1, 2 and 3. A failed block
        /// returns false, and the partly written file stays.
        /// </summary>
        public override bool DownloadLogFile(string sLogFile, string sPath, bool bRinex)
        {
            try
            {
                string sDataType;
                if (bRinex)
                {
                    sDataType = "126"; //ppf
                }
                else
                {
                    sDataType = "104"; //SSF
                }
                // The usual check ends a reply at the last line end after the prefix, and a CR
                // byte inside block data could meet that too early. The DLF check also needs the
                // checksum trailer, and finally puts the usual check back.
                m_Port.OnCheckEndReceive -= new Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceive);
                m_Port.OnCheckEndReceive += new Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceiveDLF);

                string sAnswer;
                byte[] buffer;
                if (this.SendQuery("$PLEIQ,DLF,0,200,4," + sDataType + "," + sLogFile + ",1024,1", out sAnswer, out buffer))
                {
                    var v = sAnswer.Split(new char[] { ',' });
                    int iStart = sAnswer.IndexOf(v[6] + ",") + (v[6] + ",").Length;
                    int iTotal = Convert.ToInt32(v[2]);
                    // FileMode.Create overwrites an existing file with the same name in sPath.
                    using (var fs = new System.IO.FileStream(System.IO.Path.Combine(sPath, sLogFile), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                    {
                        var bw = new System.IO.BinaryWriter(fs);
                        bw.Write(buffer, iStart, Convert.ToInt32(v[6]));
                        for (int iBlock = 2; iBlock <= iTotal; iBlock++)
                        {
                            // A block whose query fails ends the download as unsuccessful.
                            if (this.SendQuery("$PLEIQ,DLF,0,200,4," + sDataType + "," + sLogFile + "," + 1024 + "," + (iBlock).ToString(), out sAnswer, out buffer))
                            {
                                v = sAnswer.Split(new char[] { ',' });
                                iStart = sAnswer.IndexOf(v[6] + ",") + (v[6] + ",").Length;
                                bw.Write(buffer, iStart, Convert.ToInt32(v[6]));//v[6] is block size
                            }
                            else
                            {
                                // Returning inside the using block still disposes the stream, and
                                // the finally below restores the handler.
                                return false;
                            }
                        }
                        bw.Close();
                        fs.Close();
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                m_Port.OnCheckEndReceive -= new Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceiveDLF);
                m_Port.OnCheckEndReceive += new Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceive);
            }
        }

        /// <summary>
        /// The base fills defaults first. The streams stop for the MST query and restart afterwards
        /// if they were running. Field 2 is a bit mask, and each flagged section takes two fields
        /// from field 3 on; only section 0x10 is read, as size and used amount in units of 1024.
        /// E.g. mask 0x13 skips fields 3 to 6, then 2048 and 512 in fields 7 and 8 give a size of
        /// 2,097,152 and 1,572,864 free.
        /// </summary>
        public override bool GetMemoryInfo(out long iMemorySize, out long iMemoryFree)
        {
            bool bResult = base.GetMemoryInfo(out iMemorySize, out iMemoryFree);
            bool bRestart = m_bDataLogging;
            if (m_bDataLogging)
            {
                this.StopDataLogging();
            }
            string sAnswer;
            if (this.SendQuery("$PLEIQ,MST,0,200", out sAnswer))
            {
                var v = sAnswer.Split(new char[] { ',' });
                if (v.Length > 3)
                {
                    int iBitFlag = Common.StringToInt(v[2]);
                    int iRAMPos = 3;
                    if ((iBitFlag & 0x1) == 0x1)
                    {
                        iRAMPos += 2;
                    }
                    if ((iBitFlag & 0x2) == 0x2)
                    {
                        iRAMPos += 2;
                    }
                    if ((iBitFlag & 0x10) == 0x10)
                    {
                        iMemorySize = Common.StringToInt(v[iRAMPos]) * 1024L;
                        iMemoryFree = iMemorySize - (Common.StringToInt(v[iRAMPos + 1]) * 1024L);
                        iRAMPos += 2;
                        bResult = true;
                    }
                    if ((iBitFlag & 0x20) == 0x20)
                    {
                        iRAMPos += 2;
                    }
                    if ((iBitFlag & 0x40) == 0x40)
                    {
                        iRAMPos += 2;//flash
                    }
                }
            }
            if (bRestart)
            {
                // The restart uses the standard request, not the one that was active before.
                this.StartDataLogging(GPSPollingRequest.prStandard, false);
            }
            return bResult;
        }

        public override bool SupportSwitchOFF
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Polling, streams, point logging and file logging are ended before the power command, so
        /// StopFileLogging's commands reach the receiver first. The data call is dropped only for
        /// GPRS devices in IP mode.
        /// </summary>
        public override void SwitchOFF()
        {
            this.StopPolling();
            this.StopDataLogging();
            if (m_bPointLogging)
            {
                this.AbortPointLogging();
            }
            if (m_bFileLogging)
            {
                this.StopFileLogging();
            }
            if (GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal || GPSProfile.RTKSettings.RTKDevice == global::MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
            {
                if (GPSProfile.RTKSettings.NTRIPServer.NetworkMode == NetworkMode.IP)
                {
                    this.DisconnectGPRS();
                }
            }
            this.SendSetting("$PLEIS,PWR,0");
        }

        /// <summary>
        /// A setting succeeds only on an ACK whose last field is 0. The three-letter code at
        /// characters 7 to 9 forms the ACK prefix, e.g. "$PLEIS,CUT,10" expects "$PLEIR,ACK,CUT". A
        /// string shorter than ten characters makes Substring throw.
        /// </summary>
        protected bool SendSetting(string sData)
        {
            m_sEndAnswer = "$PLEIR,ACK," + sData.Substring(7, 3);
            m_sEndAnswer2 = "";
            string sAnswer;
            return this.SendRequest(sData, true, true, out sAnswer);
        }
        /// <summary>
        /// Queries accept either the reply sentence or an ACK. If an ACK is present, SendRequest
        /// uses its status and text instead of the reply.
        /// </summary>
        protected bool SendQuery(string sData)
        {
            m_sEndAnswer = "$PLEIR," + sData.Substring(7, 3);
            m_sEndAnswer2 = "$PLEIR,ACK," + sData.Substring(7, 3);
            string sAnswer;
            return this.SendRequest(sData, true, false, out sAnswer);
        }
        protected bool SendQuery(string sData, out string sAnswer)
        {
            m_sEndAnswer = "$PLEIR," + sData.Substring(7, 3);
            m_sEndAnswer2 = "$PLEIR,ACK," + sData.Substring(7, 3);
            return this.SendRequest(sData, true, false, out sAnswer);
        }
        /// <summary>
        /// Binary variant used for DLF blocks; the raw reply bytes come back in buffer next to the
        /// text.
        /// </summary>
        protected bool SendQuery(string sData, out string sAnswer, out byte[] buffer)
        {
            m_sEndAnswer = "$PLEIR," + sData.Substring(7, 3);
            m_sEndAnswer2 = "$PLEIR,ACK," + sData.Substring(7, 3);
            return this.SendRequestBin(sData, true, false, out sAnswer, out buffer);
        }

        /// <summary>
        /// Same expectation as SendSetting, used for the $PLEIQ stream requests, which the receiver
        /// answers with an ACK.
        /// </summary>
        private bool SendQueryAck(string sData)
        {
            m_sEndAnswer = "$PLEIR,ACK," + sData.Substring(7, 3);
            m_sEndAnswer2 = "";
            string sAnswer;
            return this.SendRequest(sData, true, true, out sAnswer);
        }
        /// <summary>
        /// Fire-and-forget shortcut when bWaitAnswer is false. m_sEndAnswer keeps whatever the
        /// previous command set.
        /// </summary>
        private bool SendRequest(string sData, bool bWaitAnswer)
        {
            string sAnswer;
            return this.SendRequest(sData, bWaitAnswer, false, out sAnswer);
        }
        /// <summary>
        /// Appends '*', the two-digit checksum and Common.CR to sData. Without waiting, it sends
        /// and returns true. When waiting, the last $PLEIR,MSG line in the reply goes to the parser
        /// first. An ACK is checked next, trimmed to before '*', and succeeds only when its last
        /// field is 0: "...,ACK,CUT,0*xx" gives true and "...,ACK,CUT,3*xx" false. Otherwise the
        /// text from m_sEndAnswer on counts as success. A missing port, no reply, or neither form
        /// gives false.
        /// </summary>
        private bool SendRequest(string sData, bool bWaitAnswer, bool bCheckError, out string sAnswer)
        {
            sAnswer = "";
            if (m_Port == null)
            {
                return false;
            }
            bool bResult = false;
            if (bWaitAnswer)
            {
                if (m_Port.SendCommand(sData + '*' + CalcChecksum(sData) + Common.CR, out sAnswer))
                {
                    int i = sAnswer.LastIndexOf("$PLEIR,MSG");
                    if (i >= 0)
                    {
                        string s = sAnswer.Substring(i);
                        i = s.IndexOf(Common.CR);
                        if (i >= 0)
                        {
                            // Keeps the line up to two characters past where Common.CR begins, so
                            // the parser gets the MSG line with its line ending.
                            s = s.Substring(0, i + 2);
                            m_nmeaparser.ParseAlrinor(s);
                        }
                    }
                    i = sAnswer.IndexOf("$PLEIR,ACK");
                    if (i >= 0)
                    {
                        sAnswer = sAnswer.Substring(i);
                        sAnswer = sAnswer.Replace(Common.CR, "");
                        i = sAnswer.IndexOf('*');
                        // i > 2 guarantees that the two characters looked at before '*' exist.
                        if(i > 2)
                        { 
                            bResult = (sAnswer[i - 1] == '0') && (sAnswer[i - 2] == ',');
                            sAnswer = sAnswer.Substring(0, i);
                        }
                    }
                    else
                    {
                        // Without an ACK, only m_sEndAnswer is tried here; m_sEndAnswer2 is used
                        // only by the end-of-receive check.
                        i = sAnswer.IndexOf(m_sEndAnswer);
                        if (i >= 0)
                        {
                            sAnswer = sAnswer.Substring(i);
                            i = sAnswer.IndexOf('*');
                            if (i >= 0)
                            {
                                sAnswer = sAnswer.Substring(0, i);
                            }
                            bResult = true;
                        }
                    }
                }
            }
            else
            {
                sAnswer = "";
                m_Port.SendCommand(sData + '*' + CalcChecksum(sData) + Common.CR);
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Same steps as SendRequest, but also returns the raw reply bytes. buffer starts as an
        /// empty array and stays empty when no wait is requested.
        /// </summary>
        private bool SendRequestBin(string sData, bool bWaitAnswer, bool bCheckError, out string sAnswer, out byte[] buffer)
        {
            sAnswer = "";
            buffer = new byte[0];
            if (m_Port == null)
            {
                return false;
            }
            bool bResult = false;
            if (bWaitAnswer)
            {
                if (m_Port.SendCommand(sData + '*' + CalcChecksum(sData) + Common.CR, out sAnswer, out buffer))
                {
                    int i = sAnswer.LastIndexOf("$PLEIR,MSG");
                    if (i >= 0)
                    {
                        string s = sAnswer.Substring(i);
                        i = s.IndexOf(Common.CR);
                        if (i >= 0)
                        {
                            s = s.Substring(0, i + 2);
                            m_nmeaparser.ParseAlrinor(s);
                        }
                    }
                    i = sAnswer.IndexOf("$PLEIR,ACK");
                    if (i >= 0)
                    {
                        sAnswer = sAnswer.Substring(i);
                        sAnswer = sAnswer.Replace(Common.CR, "");
                        i = sAnswer.IndexOf('*');
                        if (i > 2)
                        { 
                            bResult = (sAnswer[i - 1] == '0') && (sAnswer[i - 2] == ',');
                            sAnswer = sAnswer.Substring(0, i);
                        }
                    }
                    else
                    {
                        i = sAnswer.IndexOf(m_sEndAnswer);
                        if (i >= 0)
                        {
                            sAnswer = sAnswer.Substring(i);
                            i = sAnswer.IndexOf('*');
                            if (i >= 0)
                            {
                                sAnswer = sAnswer.Substring(0, i);
                            }
                            bResult = true;
                        }
                    }
                }
            }
            else
            {
                sAnswer = "";
                buffer = new byte[0];
                m_Port.SendCommand(sData + '*' + CalcChecksum(sData) + Common.CR);
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Tells the port whether a reply is complete. It returns true once m_sEndAnswer, or else
        /// m_sEndAnswer2, appears with a Common.CR somewhere after it. An empty m_sEndAnswer
        /// accepts any data, and an empty second prefix ends the loop after one check, so it runs
        /// at most twice.
        /// </summary>
        protected override bool m_Port_OnCheckEndReceive(byte[] data, int iLength)
        {
            if (m_sEndAnswer.Length > 0)
            {
                bool bResult = false;
                string sData = Common.ByteArrayToString(data, iLength);
                int i;
                int iStep = 0;
                string sEndAnswer = m_sEndAnswer;
                while (sEndAnswer.Length > 0)
                {
                    i = sData.IndexOf(sEndAnswer);
                    if (i >= 0)
                    {
                        int j = sData.LastIndexOf(Common.CR);
                        if (j > i)
                        {
                            bResult = true;
                            break;
                        }
                    }
                    if (iStep == 1)
                    {
                        break;
                    }
                    else
                    {
                        sEndAnswer = m_sEndAnswer2;
                        iStep++;
                    }
                }
                return bResult;
            }
            return true;
        }
        /// <summary>
        /// Same search, but completion also needs '*' exactly three characters before the last
        /// Common.CR, i.e. a checksum trailer. A CR inside binary block data without that trailer
        /// does not end the reply.
        /// </summary>
        private bool m_Port_OnCheckEndReceiveDLF(byte[] data, int iLength)//minimice characters checked
        {
            if (m_sEndAnswer.Length > 0)
            {
                bool bResult = false;
                string sData = Common.ByteArrayToString(data, iLength);
                int i;
                int iStep = 0;
                string sEndAnswer = m_sEndAnswer;
                while (sEndAnswer.Length > 0)
                {
                    i = sData.IndexOf(sEndAnswer);
                    if (i >= 0)
                    {
                        int j = sData.LastIndexOf(Common.CR);
                        if (j > i)
                        {
                            if (sData[j - 3] == '*')
                            {
                                bResult = true;
                            }
                            else
                            {
                                bResult = false;
                            }
                            break;
                        }
                    }
                    if (iStep == 1)
                    {
                        break;
                    }
                    else
                    {
                        sEndAnswer = m_sEndAnswer2;
                        iStep++;
                    }
                }
                return bResult;
            }
            return true;
        }
        /// <summary>
        /// When m_iTimeout is 2, the first data received reports the connection again with an empty
        /// name. Text is parsed only while polling or configuring; otherwise incoming data is not
        /// parsed. Any received data resets m_iTimeout to 0.
        /// </summary>
        protected override void m_Port_OnReceivedData(byte[] data, int iLength)
        {
            if (m_iTimeout == 2)
            {
                this.m_iTimeout = 0;
                this.GPSConnected("");
            }
            string s = Encoding.GetEncoding(437).GetString(data, 0, iLength);
            // Code page 437 is single-byte, so the string should already have iLength characters;
            // the cut only guards against a longer result.
            if (s.Length > iLength)
            {
                s = s.Substring(0, iLength);
            }
            if (m_bPollingActive || m_bConfiguring)
            {
                m_nmeaparser.ParseAlrinor(s);
            }
            this.m_iTimeout = 0;
        }
        /// <summary>
        /// Looks up a model name for the numeric model field. IDs that are not listed, such as 47
        /// or 58, give "Unknown".
        /// </summary>
        private string GetModelName(string sModelID)
        {
            switch (sModelID)
            {
                case "0":
                    return "SR510";
                case "1":
                    return "SR520";
                case "2":
                    return "SR530";
                case "3":
                    return "SR540";
                case "4":
                    return "GS50";
                case "5":
                    return "RS500";
                case "6":
                    return "MC500";
                case "7":
                    return "GS50 PLUS";
                case "8":
                    return "GX1210";
                case "9":
                    return "GX1220";
                case "10":
                    return "GX1230";
                case "11":
                    return "GRX1200 Classic";
                case "12":
                    return "GRX1200 Pro";
                case "13":
                    return "GRX1200 Lite";
                case "14":
                    return "MNS1210";
                case "15":
                    return "MNS1230";
                case "16":
                    return "RX1250";
                case "17":
                    return "GTX1230";
                case "18":
                    return "AGRS";
                case "19":
                    return "RX1250X";
                case "20":
                    return "GX1230 GG";
                case "21":
                    return "GRX1200 GG Pro";
                case "22":
                    return "MNS1200 GG";
                case "23":
                    return "MNS1230 MPC";
                case "24":
                    return "RX900";
                case "25":
                    return "ZGP800C";
                case "26":
                    return "GX1220 GG";
                case "27":
                    return "MNS1230 GG MPC";
                case "28":
                    return "RX1250T";
                case "29":
                    return "RX1250GC";
                case "30":
                    return "RX1250XC";
                case "31":
                    return "RX1250TC";
                case "32":
                    return "RX900C";
                case "33":
                    return "RX900CS";
                case "34":
                    return "RX900CSC";
                case "35":
                    return "MNS12500GG";
                case "36":
                    return "MCP950C";
                case "37":
                    return "MNS1250GGBase";
                case "38":
                    return "GX1230+ GNSS";
                case "39":
                    return "GRX1200+ GNSS";
                case "40":
                    return "MNS1230+ GNSS";
                case "41":
                    return "GX1220+ GNSS";
                case "42":
                    return "MNS1250+ GNSS";
                case "43":
                    return "GX1210+";
                case "44":
                    return "GX1220+";
                case "45":
                    return "GX1230+";
                case "46":
                    return "GRX1200+";
                case "50":
                    return "GS10";
                case "51":
                    return "GS15";
                case "52":
                    return "GS25";
                case "53":
                    return "GR10";
                case "54":
                    return "GR25";
                case "55":
                    return "GMX902GG";
                case "56":
                    return "GMX902 GNSS";
                case "57":
                    return "GM10";
                case "59":
                    return "Zenith 25";
                default:
                    return "Unknown";
            }
        }
        /// <summary>
        /// NMEA-style checksum: the XOR of the characters after '$', stopping before '*', as two
        /// uppercase hex digits. The zero test gives the same value as XOR starting from 0. E.g.
        /// "$AB" gives 0x41 ^ 0x42, written "03". A character above 255 makes Convert.ToByte throw.
        /// </summary>
        private string CalcChecksum(string sentence)
        {
            byte checksum = 0;
            bool started = false;

            foreach (char c in sentence)
            {
                if (c == '$')
                {
                    started = true;
                }
                else if (c == '*')
                {
                    break;
                }
                else if (started)
                {
                    if (checksum == 0)
                    {
                        checksum = Convert.ToByte(c);
                    }
                    else
                    {
                        checksum ^= Convert.ToByte(c);
                    }
                }
            }

            return checksum.ToString("X2");
        }
        /// <summary>
        /// Starts from the base result, then sends one POS query. If it is answered, the reply is
        /// parsed and the result becomes whether the parsed data holds a position; a failed query
        /// keeps the base values.
        /// </summary>
        public override bool GetSinglePosition(out GPSPosition posGPS, out bool bENZ, out XYZPoint posENZ)
        {
            bool bResult = base.GetSinglePosition(out posGPS, out bENZ, out posENZ);
            string sAnswer;
            if (this.SendQuery("$PLEIQ,POS,0,200,5", out sAnswer))
            {
                m_nmeaparser.ParseAlrinorPOS(sAnswer);
                bResult = GPSData.GetPosition(out posGPS, out bENZ, out posENZ);
            }
            return bResult;
        }
    }
}
