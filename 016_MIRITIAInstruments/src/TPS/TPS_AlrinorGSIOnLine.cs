/*
 * Drives an Alrinor total station with GSI Online text commands on m_port, and parses angles and
 * distances as fixed-width GSI words by character position. Settings go out as SET and PUT
 * commands through SendConfigurationCommand, which checks m_bPollingActive to decide whether to
 * read a reply. An optional timer refreshes the shared current angles, and while continuous
 * measuring runs it also refreshes the last slope distance. SetHA and Measure stop polling and
 * abort pending reads before using the port, and restart polling only if it was running on entry.
 */
using System;
using System.Linq;
using MIRITIA.Core;
using System.Timers;
using MIRITIA.Communication;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// Alrinor instrument driven with GSI Online text commands. Angles are polled on a timer, and the
    /// slope distance is read while continuous EDM measuring is on.
    /// </summary>
    public class TPS_AlrinorGSIOnLine : TPSInstrument
    {
        /// <summary>
        /// Null when the profile's UpdateFrequency is zero or less; every use checks for null, so
        /// no polling happens in that case.
        /// </summary>
        private Timer m_Timer;

        public TPS_AlrinorGSIOnLine(Context context, InstrumentProfileTPS profile):base(context, profile)
        {
            //if polling is enabled by the profile create a timer
            if (profile.TPSSettings.UpdateFrequency > 0)
            {
                // System.Timers.Timer intervals are in milliseconds, so an UpdateFrequency of 500
                // means one poll every 500 ms. Elapsed is raised on a thread-pool thread.
                m_Timer = new System.Timers.Timer();
                m_Timer.Interval = profile.TPSSettings.UpdateFrequency;
                m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            }
            else
                m_Timer = null;
        }

        /// <summary>
        /// Starts the device connection.
        /// </summary>
        protected override void StartDeviceConnection() 
        {
            // The connection counts only when the port opens and CONF/181 gets an answer; && skips
            // the command if the open fails, and either failure ends in TPSNotFound.
            m_bConnecting = true;
            m_bOpenPort = OpenPort();
            string sAns;
            
            //send format command
            if (m_bOpenPort && m_port.SendCommand("CONF/181" + Common.CR, out sAns)) 
            {
                m_port.SendCommand("BEEP/2" + Common.CR);
                m_bConnected = true;
                TPSConnected("TPS GSI OnLine");
                m_port.TimeoutLength = 2;
                DeviceConnectionCompleted();
            }

            if (!m_bConnected)
                TPSNotFound();

            m_bConnecting = false;
        }

        /// <summary>
        /// Disconnects the device.
        /// </summary>
        public override void DisconnectDevice() 
        {
            // The timer is stopped after the base disconnect so Timer_Elapsed issues no further
            // GET commands.
            base.DisconnectDevice();

            if (m_Timer != null)
                m_Timer.Stop();

            m_bConnecting = false;
            m_bConnected = false;
        }

        /// <summary>
        /// Frees port.
        /// Disable the event mechanism and frees the port.
        /// </summary>
        public override void DisposeDevice(bool bFinalDestroy)
        {
            base.DisposeDevice(bFinalDestroy);
        }

        protected override void ConfigureTPS()
        {
            // The stored laser pointer, navigation light and reticle settings are forced off
            // before the setters run, so settings and instrument agree. In continuous mode
            // SetEDMMode sends the reflector setup a second time.
            m_tpsSettings.TPSSettings.LaserPointer = false;
            m_tpsSettings.TPSSettings.NavLight = false;
            m_tpsSettings.TPSSettings.Reticle = false;
            SetReflectorType(m_tpsSettings.TPSSettings.ReflectorType);
            SetEDMMode(m_tpsSettings.TPSSettings.EDMMode);
            SetLaserPointer(false);
            SetNavLight(false);
            SetReticle(false);
        }

        /// <summary>
        /// While polling is active the command is written without reading a reply; otherwise the
        /// answer is read and ignored. StopPolling clears the flag first, so commands sent after it
        /// use the reading form.
        /// </summary>
        private void SendConfigurationCommand(string sCommand)
        {
            if (m_bPollingActive)
                m_port.SendCommand(sCommand);
            else
            {
                string sAns;
                m_port.SendCommand(sCommand, out sAns);
            }
        }

        public override void SetEDMMode(TPSEDMMode mode)
        {
            base.SetEDMMode(mode);
            if (mode == TPSEDMMode.Continuous)
            {
                SetReflectorType(m_tpsSettings.TPSSettings.ReflectorType);
            }
        }

        public override void SetLaserPointer(bool bValue)
        {
            base.SetLaserPointer(bValue);
            if (bValue)
                SendConfigurationCommand("SET/36/1" + Common.CR);
            else
                SendConfigurationCommand("SET/36/0" + Common.CR);
        }

        /// <summary>
        /// Any reflector type without its own SET/161 value sends nothing but still reaches
        /// SetPrismType. That method reads the type from m_tpsSettings, not from mode, so it uses
        /// whatever the settings hold after base.SetReflectorType.
        /// </summary>
        public override void SetReflectorType(TPSReflectorType mode)
        {
            base.SetReflectorType(mode);
            if (mode == TPSReflectorType.Prism)
                SendConfigurationCommand("SET/161/0" + Common.CR);
            else if (mode == TPSReflectorType.ReflectorLess)
                SendConfigurationCommand("SET/161/7" + Common.CR);
            else if (mode == TPSReflectorType.ReflectorLongRange)
                SendConfigurationCommand("SET/161/6" + Common.CR);
            else if (mode == TPSReflectorType.Tape)
                SendConfigurationCommand("SET/161/10" + Common.CR);

            SetPrismType();
        }

        /// <summary>
        /// Prism and long-range reflector always send a SET/130 value, and the final else covers
        /// unlisted prism types. MiniPrism344 and Custom share one value and then also send a
        /// constant: 34.4 or the profile's own. Reflectorless always sends a constant, and uses
        /// 34.4 when its own is zero. Tape sends one only for a custom target.
        /// </summary>
        private void SetPrismType()
        {
            if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism || m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange)
            {
                string sCommand;
                if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism)
                    sCommand = "SET/130/2";
                else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism360)
                    sCommand = "SET/130/7";
                else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Prism360)
                    sCommand = "SET/130/3";
                else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344)
                    sCommand = "SET/130/0";
                else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom)
                    sCommand = "SET/130/0";
                else
                    sCommand = "SET/130/1";

                SendConfigurationCommand(sCommand + Common.CR);

                if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344)
                    SetCustomPrismConstant(34.4);
                else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom)
                {
                    SetCustomPrismConstant(m_tpsSettings.TargetIR.PrismConstant);
                }
            }
            else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
            {
                if (m_tpsSettings.TargetRL.PrismConstant != 0)
                    SetCustomPrismConstant(m_tpsSettings.TargetRL.PrismConstant);
                else
                    SetCustomPrismConstant(34.4);
            }
            else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape)
            {
                if (m_tpsSettings.TargetTape.PrismType == TPSPrismType.Custom)
                    SetCustomPrismConstant(m_tpsSettings.TargetTape.PrismConstant);
            }
        }

        /// <summary>
        /// Sign plus ten times the absolute value, padded to eight digits, then a space: -17.5
        /// gives "PUT/58..16-00000175 ". Zero gets "-" because only values above zero take "+".
        /// </summary>
        private void SetCustomPrismConstant(double dK)
        {
            string sCmd = "PUT/58..16";
            if (dK > 0)
                sCmd += "+";
            else
                sCmd += "-";

            sCmd += (Math.Abs(dK) * 10).ToString().PadLeft(8, '0');
            sCmd += " ";
            SendConfigurationCommand(sCmd + Common.CR);
        }

        public override void SetLaserPlummet(bool bValue)
        {
            if (bValue)
                SendConfigurationCommand("SET/102/1" + Common.CR);
            else
                SendConfigurationCommand("SET/102/0" + Common.CR);
        }

        /// <summary>
        /// The angle is sent in units of 0.00001 gon: radians times 200/π gives gon, times 100000,
        /// formatted with "F0" and padded to eight digits. For π/4 that is 50 gon and "05000000".
        /// The sign is always "+", and the method returns true whatever the instrument answers.
        /// </summary>
        protected override bool SetHA(double dHorizAngle)
        {
            bool bPollingActive = PollingActive();
            if (bPollingActive)
            {
                StopPolling();
                m_port.Abort();
            }

            string cmd = "PUT/21..12+";
            dHorizAngle = Maths.AdjustAngle(dHorizAngle, AngleType.atRadians);
            cmd += (Math.Abs(dHorizAngle * 200 / Math.PI * 100000)).ToString("F0").PadLeft(8, '0');
            cmd += " ";
            // StopPolling has already cleared m_bPollingActive, so this call waits for the reply.
            SendConfigurationCommand(cmd + Common.CR);

            System.Threading.Thread.Sleep(500);

            if (bPollingActive)
                StartPolling();

            return true;
        }

        /// <summary>
        /// Makes up to two attempts and leaves the loop once an answer is classified. The outputs
        /// start as zero and invalid and keep those values on failure. The method returns true only
        /// when eRes ends as OK.
        /// </summary>
        protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
        {
            TPSMeasureResult eRes = TPSMeasureResult.OK;
            dHorizAngle = 0;
            dVertAngle = 0;
            dSlopeDist.IsValue = false;
            dSlopeDist.Value = 0;

            bool bPollingActive = PollingActive();
            if (bPollingActive)
            {
                StopPolling();
                m_port.Abort();
            }

            try
            {
                for (int i = 0; i < 2; i++)
                {
                    string sAnswer = "";
                    if (bMeasureDist)
                    {
                        // In continuous mode GET/M is sent but its answer is not parsed. The
                        // angles and slope distance stay unset and eRes stays OK, and with no
                        // break both passes send these commands.
                        if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
                        {
                            if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism || m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange)
                                SendConfigurationCommand("SET/161/5" + Common.CR); //short range. With previous measurement in long range cannot override previous long range measurement !!
                            else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
                                SendConfigurationCommand("SET/161/9" + Common.CR);
                            else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape)
                                SendConfigurationCommand("SET/161/5" + Common.CR);

                            if (m_port.SendCommand("GET/M/WI31/WI21/WI22" + Common.CR, out sAnswer))
                            {
                                //GSI format does not return SD. It is returned in polling mode
                            }
                        }
                        else
                        {
                            m_port.SetTimeoutTemporary(30); //30 seconds

                            if (m_port.SendCommand("GET/M/WI31/WI21/WI22" + Common.CR, out sAnswer))
                            {
                                m_port.ResetTimeout();
                                sAnswer = sAnswer.Trim();
                                // A good answer starts with "*31" and holds 23-character words at
                                // index 1 (slope distance), 25 (horizontal) and 49 (vertical),
                                // each converted by MathsTopo.ReadGSIValue.
                                if (sAnswer.Length >= 24 && sAnswer.Substring(0, 3) == "*31")
                                {
                                    dSlopeDist.IsValue = true;
                                    dSlopeDist.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(1, 23));

                                    m_dCurrentHA.IsValue = true;
                                    m_dCurrentHA.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(25, 23));
                                    m_dCurrentVA.IsValue = true;
                                    m_dCurrentVA.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(49, 23));
                                    CheckVA();
                                    dHorizAngle = m_dCurrentHA.Value;
                                    dVertAngle = m_dCurrentVA.Value;
                                    m_currentAngleStatus = TPSMeasureResult.OK;
                                    eRes = TPSMeasureResult.OK;
                                    break;
                                }
                                else if (sAnswer == "@E139")
                                {
                                    // Only @E139 and @E158 are recognised as errors. Any other
                                    // text ends the loop with eRes unchanged: OK on the first
                                    // pass, or Timeout if the first pass timed out.
                                    eRes = TPSMeasureResult.EDMError;
                                    break;
                                }
                                else if (sAnswer == "@E158")
                                {
                                    m_currentAngleStatus = TPSMeasureResult.LevelError;
                                    eRes = TPSMeasureResult.LevelError;
                                    break;
                                }
                                else
                                    break;
                            }
                            else
                            {
                                // With no answer the shared angles are invalidated. After the
                                // first pass the port is aborted so the retry starts with no
                                // pending read.
                                m_dCurrentHA.IsValue = false;
                                m_dCurrentHA.Value = 0;
                                m_dCurrentVA.IsValue = false;
                                m_dCurrentVA.Value = 0;
                                eRes = TPSMeasureResult.Timeout;

                                if (i == 0)
                                    m_port.Abort();   
                            }

                            m_port.ResetTimeout();
                        }
                    }
                    else
                    {
                        // An angle-only answer starting with "*21" holds HA at index 1 and VA at
                        // 25. Any other answer is reported as LevelError, and a missing answer
                        // gets one retry.
                        if (m_port.SendCommand("GET/I/WI21/WI22" + Common.CR, out sAnswer))
                        {
                            if (sAnswer.Length >= 24 && sAnswer.Substring(0, 3) == "*21")
                            {
                                m_dCurrentHA.IsValue = true;
                                m_dCurrentHA.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(1, 23));
                                m_dCurrentVA.IsValue = true;
                                m_dCurrentVA.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(25, 23));
                                CheckVA();
                                dHorizAngle = m_dCurrentHA.Value;
                                dVertAngle = m_dCurrentVA.Value;
                                m_currentAngleStatus = TPSMeasureResult.OK;
                                eRes = TPSMeasureResult.OK;
                                break;
                            }
                            else
                            {
                                m_currentAngleStatus = TPSMeasureResult.LevelError;
                                eRes = TPSMeasureResult.LevelError;
                                break;
                            }
                        }
                        else
                        {
                            m_dCurrentHA.IsValue = false;
                            m_dCurrentHA.Value = 0;
                            m_dCurrentVA.IsValue = false;
                            m_dCurrentVA.Value = 0;
                            eRes = TPSMeasureResult.Timeout;
                        }
                    }
                }
            }
            catch
            {
                // Any exception ends both attempts as CommunicationError, and the message and
                // polling restart below still run.
                eRes = TPSMeasureResult.CommunicationError;
            }

            if (bShowMsg && eRes != TPSMeasureResult.OK)
                ShowMeasureError(eRes, 0);

            if (bPollingActive)
                StartPolling();

            return eRes == TPSMeasureResult.OK;
        }

        /// <summary>
        /// Clearing m_bIsMeasuring also stops Timer_Elapsed from requesting the WI31 distance word.
        /// </summary>
        public override void StopMeasure()
        {
            SendConfigurationCommand("SET/160/0" + Common.CR);
            m_bIsMeasuring = false;
        }

        /// <summary>
        /// This and the next four capability queries return fixed true values.
        /// </summary>
        public override bool UseInternalPrismConstant()
        {
            return true; 
        }

        public override bool SupportRL()
        {
            return true; 
        }

        public override bool SupportRLLongRange()
        {
            return true; 
        }

        public override bool SupportLaserPointer()
        {
            return true; 
        }

        public override bool SupportCustomTargets()
        {
            return true;
        }

        /// <summary>
        /// Starts polling in a asynchronous way to acquire the data from the instrument 
        /// Starts timer
        /// </summary>
        public override void StartPolling()
        {
            // The flag is set and the timer started only when a timer exists with a positive
            // interval; without one the flag is left as the base call left it.
            base.StartPolling();

            //start polling events
            if (m_Timer != null && m_Timer.Interval > 0)
            {
                m_bPollingActive = true;
                m_Timer.Start();
            }
        }

        public override void StopPolling()
        {
            m_bPollingActive = false;
            if (m_Timer != null)
                m_Timer.Stop();

            base.StopPolling();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            string sCmd;
            string sAnswer = "";

            if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous && m_bIsMeasuring)
                sCmd = "GET/I/WI21/WI22/WI31";
            else
                sCmd = "GET/I/WI21/WI22";

            if (m_port.SendCommand(sCmd + Common.CR, out sAnswer))
            {
                sAnswer = sAnswer.Trim();
                if (sAnswer.Length >= 24 && sAnswer.Substring(0,3) == "*21")
                {
                    m_dCurrentHA.IsValue = true;
                    m_dCurrentHA.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(1, 23));
                    m_dCurrentVA.IsValue = true;
                    m_dCurrentVA.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(25, 23));
                    CheckVA();
                    m_currentAngleStatus = TPSMeasureResult.OK;

                    if (m_bIsMeasuring && sAnswer.Length >= 49)
                    {
                        m_dLastSD.Value = Core.MathsTopo.ReadGSIValue(sAnswer.Substring(49, 23));
                        m_dLastSD.IsValue = true;
                    }
                    m_currentAngleStatus = TPSMeasureResult.OK;
                    
                }
                else if (sAnswer == "@E158")
                    m_currentAngleStatus = TPSMeasureResult.LevelError;
            }
            else
                m_currentAngleStatus = TPSMeasureResult.Timeout;

            // On any status but OK both angles are invalidated. m_dLastSD is cleared only in
            // continuous mode and left untouched in other EDM modes.
            if (m_currentAngleStatus != TPSMeasureResult.OK)
            {
                m_dCurrentHA.Value = 0;
                m_dCurrentHA.IsValue = false;
                m_dCurrentVA.Value = 0;
                m_dCurrentVA.IsValue = false;

                if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
                {
                    m_dLastSD.Value = 0;
                    m_dLastSD.IsValue = false;
                }
            }
        }
    }
}
