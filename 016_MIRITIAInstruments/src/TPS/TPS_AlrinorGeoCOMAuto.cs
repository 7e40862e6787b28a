/*
 * Adds motor, ATR and face control to the Alrinor GeoCOM driver by sending %R1Q requests through
 * inherited helpers. Requests that need an outcome use the SendCommand overload that returns a
 * numeric result code, and 0 counts as success. Most overrides call their base version first, and
 * positioning and face changes keep the base result when no answer arrives. Motor requests are
 * sent only while m_bMotorized is set. Moves use a temporary 30-second timeout and face changes a
 * 60-second one, reset afterwards.
 */
using System;
using MIRITIA.Core;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
    public class TPS_AlrinorGeoCOMAuto : TPS_AlrinorGeoCOM
    {
        public TPS_AlrinorGeoCOMAuto(Context context, InstrumentProfileTPS profile):base(context, profile)     
        {
            // Of these flags, m_bMotorized and m_bATR are the ones the overrides below check
            // before sending anything.
            m_bMotorized = true;
            m_bJoystick = true;
            m_bATR = true;
            m_bRobotic = true;
            m_bPowerSearch = true;
        }

        /// <summary>
        /// Turning ATR on also forces the stored reflector type to Prism. Without ATR, both the
        /// instrument and the stored setting are set to off.
        /// </summary>
        protected override void ConfigureTPS()
        {
            base.ConfigureTPS();

            if (m_bATR)
            {
                SetATRState(m_tpsSettings.TPSSettings.ATRState);

                if (m_tpsSettings.TPSSettings.ATRState) m_tpsSettings.TPSSettings.ReflectorType = TPSReflectorType.Prism;
            }
            else
            {
                SetATRState(false);
                m_tpsSettings.TPSSettings.ATRState = false;
            }
        }

        /// <summary>
        /// The base state is updated even without ATR, but the 9018 request is sent only when
        /// m_bATR is set.
        /// </summary>
        public override void SetATRState(bool bOn)
        {
            base.SetATRState(bOn);
            if (m_bATR)
            {
                if (bOn)
                    SendConfigurationCommand("%R1Q,9018:1" + Common.CR);
                else
                    SendConfigurationCommand("%R1Q,9018:0" + Common.CR);
            }
        }

        /// <summary>
        /// Starts the rotation of the TPS in the specified direction with the specified speed. Setes the speed compatible
        /// </summary>
        public override void StartRotation()
        {
            // Does not call the base method and sends nothing unless motorized.
            if (m_bMotorized)
                SendConfigurationCommand("%R1Q,6001:1" + Common.CR);
        }

        /// <summary>
        /// Stops the rotation of the TPS 
        /// </summary>
        /// <returns>Returns true if the rotation was stopped</returns>
        public override bool StopRotation()
        {
            // The follow-up 6001:2 is sent only when 6002 got an answer; no answer makes the
            // result false.
            bool bRes = base.StopRotation();
            if (m_bMotorized)
            {
                int iResult;
                string[] sParams;
                if (SendCommand("%R1Q,6002:1" + Common.CR, out iResult, out sParams))
                {
                    bRes = iResult == 0;
                    SendConfigurationCommand("%R1Q,6001:2" + Common.CR);
                }
                else
                    bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// OverRoad of PositioningRelative
        /// Turns the instrument horizontally to the relative horizontal angle and vertically to the relative vertical angle
        /// </summary>
        public override bool PositioningRelative(double dDeltaHA, double dDeltaVA)
        {
            bool bRes = base.PositioningRelative(dDeltaHA, dDeltaVA); //Whenever the instrument stops it action the command PositioningRelative is sent to the device (0.0;0.0)
            // Moves only when the current angles can be read, aiming at current plus delta, with
            // the horizontal delta negated under RemoteControl. Example: HA 1.0 rad, delta 0.5
            // with RemoteControl on gives 0.5, which goes through AdjustAngle and is formatted
            // with six decimals.
            if (m_bMotorized && GetHAVA(true) == TPSMeasureResult.OK)
            {
                int iResult;
                string[] sParams;
                int iInvert = 1;
                if (TPSProfile.TPSSettings.RemoteControl) iInvert = -1;
                
                string sHorizAngle = Maths.AdjustAngle(m_dCurrentHA.Value + (dDeltaHA * iInvert), AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                string sVertAngle = Maths.AdjustAngle(m_dCurrentVA.Value + dDeltaVA, AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                m_port.SetTimeoutTemporary(30); //30 seconds
                if (SendCommand("%R1Q,9027:" + sHorizAngle + "," + sVertAngle + ",1,0" + Common.CR, out iResult, out sParams)){
                    bRes = iResult == 0;
                }
                m_port.ResetTimeout();
            }
            return bRes;
        }

        /// <summary>
        /// OverRoad of PositioningAbsolute
        /// Turns the instrument horizontally to the absolute horizontal angle and vertically to the absolute vertical angle
        /// </summary>
        public override bool PositioningAbsolute(double dHA, double dVA)
        {
            // Unlike the relative move, this does not read the current position before sending
            // both target angles.
            bool bRes = base.PositioningAbsolute(dHA, dVA);
            if (m_bMotorized)
            {
                int iResult;
                string[] sParams;
                
                string sHorizAngle = Maths.AdjustAngle(dHA, AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                string sVertAngle = Maths.AdjustAngle(dVA, AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                m_port.SetTimeoutTemporary(30); //30 seconds
                if (SendCommand("%R1Q,9027:" + sHorizAngle + "," + sVertAngle + ",1,0" + Common.CR, out iResult, out sParams))
                    bRes = iResult == 0;
                m_port.ResetTimeout();
            }
            return bRes;
        }

        public override bool PositioningAbsolute(double dHA)
        {
            // The vertical target is the last valid vertical angle, or π/2 when none is valid, so
            // the 9027 request always carries both angles.
            bool bRes = base.PositioningAbsolute(dHA);
            if (m_bMotorized)
            {
                int iResult;
                string[] sParams;

                string sHorizAngle = Maths.AdjustAngle(dHA, AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                string sVertAngle;

                if (m_dCurrentVA.IsValue)
                    sVertAngle = Maths.AdjustAngle(m_dCurrentVA.Value, AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                else
                    sVertAngle = Maths.AdjustAngle(Math.PI / 2, AngleType.atRadians).ToString("F6", Common.nfs.nfi);
                
                m_port.SetTimeoutTemporary(30); //30 seconds
                if (SendCommand("%R1Q,9027:" + sHorizAngle + "," + sVertAngle + ",1,0" + Common.CR, out iResult, out sParams))
                    bRes = iResult == 0;
                m_port.ResetTimeout();
            }
            return bRes;
        }
 
        public override bool ChangeFace()
        {
            bool bRes = base.ChangeFace();

            if (m_bMotorized)
            {
                // Polling is paused and pending reads are aborted during the 9028 request, and
                // polling resumes only if it was active on entry.
                bool bPollingActive = PollingActive();
                if (bPollingActive)
                {
                    StopPolling();
                    m_port.Abort();
                }

                m_port.SetTimeoutTemporary(60); //60 seconds
                int iResult;
                string[] sParams;
                if (SendCommand("%R1Q,9028:0,0,0" + Common.CR, out iResult, out sParams))
                    bRes = iResult == 0;
                m_port.ResetTimeout();

                if (bPollingActive)
                    StartPolling(); //restart polling
            }

            return bRes;
        }

        public override int GetCurrentFace()
        {
 	        // The 2026 answer must have exactly four comma-separated fields; a fourth field of 0
 	        // means face 1 and anything else face 2. A different field count or no answer falls
 	        // back to base.GetCurrentFace.
 	        int iFace;

            bool bPollingActive = PollingActive();
            if (bPollingActive)
            {
                StopPolling();
                m_port.Abort();
            }

            string sAns;
            if (m_port.SendCommand("%R1Q,2026:" + Common.CR, out sAns))
            {
                string[] sAnsParts = sAns.Split(new char[] { ',' });
                if (sAnsParts.Length == 4)
                {
                    if (Common.StringToInt(sAnsParts[3]) == 0)
                        iFace = 1;
                    else
                        iFace = 2;
                }
                else
                    iFace = base.GetCurrentFace();
            }
            else
                iFace = base.GetCurrentFace();

            if(bPollingActive)
                StartPolling();
                
            return iFace;
        }

        /// <summary>
        /// Only each direction's sign counts, so a direction of 0 sends 0.00 for that axis.
        /// Example: dSpeed 0.4, iDirH 3, iDirV -1 with RemoteControl on gives "-0.40" and "-0.40".
        /// The result code is not checked.
        /// </summary>
        public override void SetSpeed(double dSpeed, int iDirH, int iDirV)
        {
            if (m_bMotorized)
            {
                if (TPSProfile.TPSSettings.RemoteControl)
                    iDirH = -iDirH;

                int iResult;
                string[] sParams;
                string sHSpeed = (dSpeed * Math.Sign(iDirH)).ToString("F2", Common.nfs.nfi);
                string sVSpeed = (dSpeed * Math.Sign(iDirV)).ToString("F2", Common.nfs.nfi);
                SendCommand("%R1Q,6004:" + sHSpeed + "," + sVSpeed + Common.CR, out iResult, out sParams);
            }
        }

        public override void SetSpeed(TPSRotationSpeed speed, int iDirH, int iDirV)
        {
            if (m_bMotorized)
            {
                int iResult;
                string[] sParams;
                double dSpeed;

                // Medium maps to 0.4 and High to 0.7, and any other value gets 0.1.
                if (speed == TPSRotationSpeed.Medium)
                    dSpeed = 0.4;
                else if (speed == TPSRotationSpeed.High)
                    dSpeed = 0.7;
                else
                    dSpeed = 0.1;


                if (TPSProfile.TPSSettings.RemoteControl)
                    iDirH = -iDirH;

                string sHSpeed = (dSpeed * Math.Sign(iDirH)).ToString("F2", Common.nfs.nfi);
                string sVSpeed = (dSpeed * Math.Sign(iDirV)).ToString("F2", Common.nfs.nfi);
                SendCommand("%R1Q,6004:" + sHSpeed + "," + sVSpeed + Common.CR, out iResult, out sParams);
            }
        }
    }
}
