/*
 * Implements an instrument that talks to no device: connecting succeeds at once, and IsConnected
 * always reports true. Every capability flag and support query reports true, except
 * UseInternalPrismConstant. A 1000 ms timer started by StartPolling advances the current
 * horizontal angle on each tick, and sets a level vertical angle if none is held. The positioning
 * methods write the requested angles straight into the same fields. Measure reports those current
 * angles through OnTPSReadMeasure instead of returning them.
 */
using System;
using MIRITIA.Core;
using static MIRITIA.Core.Common;
using System.Timers;
using Android.Content;
using Android.Preferences;

namespace MIRITIA.Instruments.TPS
{
    public class TPS_Manual : TPSInstrument
    {
        /// <summary>
        /// Drives the angle updates; once started, it runs Timer_Elapsed on a thread-pool thread
        /// every second.
        /// </summary>
        private System.Timers.Timer m_Timer;

        public event OnTPSReadMeasureEventHandler OnTPSReadMeasure;

        public TPS_Manual(Context context, InstrumentProfileTPS profile)
            : base(context, profile)
        {
            m_Timer = new System.Timers.Timer();
            m_Timer.Interval = 1000;
            m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);

            m_bRobotic = true;
            m_bMotorized = true;
            m_bATR = true;
            m_bJoystick = true;
            m_bPowerSearch = true;
        }

        // Properties

        public override bool IsConnected
        {
            get { return true; }
        }

        //Methods

        protected override void StartDeviceConnection()
        {
            // m_bConnected is set before TPSConnected and DeviceConnectionCompleted run, and
            // m_bConnecting stays true until both have returned.
            m_bConnecting = true;

            m_bConnected = true;

            TPSConnected("TPS Manual");

            DeviceConnectionCompleted();

            m_bConnecting = false;
        }

        public override void DisconnectDevice()
        {
            base.DisconnectDevice();

            // Stopping the timer here halts the angle drift once the instrument is disconnected.
            m_Timer.Stop();

            m_bConnecting = false;
            m_bConnected = false;
        }

        public override void DisposeDevice(bool bFinalDestroy)
        {
            base.DisposeDevice(bFinalDestroy);
        }

        // Protected methods

        protected override void ConfigureTPS()
        {
        }

        public override void SetEDMMode(TPSEDMMode mode)
        {
            base.SetEDMMode(mode);
        }

        public override void SetLaserPointer(bool bValue)
        {
            base.SetLaserPointer(bValue);
        }

        public override void SetReflectorType(TPSReflectorType mode)
        {
            base.SetReflectorType(mode);
        }

        /// <summary>
        /// Always returns false and leaves the out values at HA 0, VA π/2 and an invalid distance.
        /// The current angles and the last slope distance go to OnTPSReadMeasure subscribers
        /// instead, and measuring is stopped before returning. With no subscriber, nothing is
        /// reported.
        /// </summary>
        protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
        {
            dHorizAngle = 0.0;
            dVertAngle = Math.PI / 2.0;
            dSlopeDist.IsValue = false;
            dSlopeDist.Value = 0.0;

            if (this.OnTPSReadMeasure != null)
            {
                this.OnTPSReadMeasure(true, true, bMeasureDist, m_dCurrentHA.Value, m_dCurrentVA.Value, m_dLastSD);
            }

            StopMeasure();

            return false;
        }

        public override void StopMeasure()
        {
            m_bIsMeasuring = false;
        }

        protected override bool SetHA(double dHorizAngle)
        {
            return true;
        }

        public override void StartPolling()
        {
            base.StartPolling();

            // With the constructor's 1000 ms interval this guard passes, so polling is flagged
            // active and the timer starts.
            if (m_Timer.Interval > 0)
            {
                m_bPollingActive = true;
                m_Timer.Start();
            }
        }

        public override void StopPolling()
        {
            // Reverses StartPolling: the flag and timer are cleared here, before the base class
            // stops its own polling.
            m_bPollingActive = false;
            m_Timer.Stop();

            base.StopPolling();
        }

        public override bool UseInternalPrismConstant()
        {
            return false;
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

        public override bool SupportEBubble
        {
            get { return true; }
        }

        // Private methods

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_dCurrentHA.IsValue = true;
            // Adds π/200 rad (one gon) per tick and passes the sum through Maths.AdjustAngle. A
            // full 2π turn therefore takes 400 ticks, about 400 seconds.
            m_dCurrentHA.Value = Maths.AdjustAngle(m_dCurrentHA.Value + (Math.PI / 200.0), AngleType.atRadians);

            // Only a tick that finds VA without a value sets it to π/2, a level sight. Later ticks
            // keep any VA set by positioning.
            if(!m_dCurrentVA.IsValue)
            {
                m_dCurrentVA.IsValue = true;
                m_dCurrentVA.Value = Math.PI / 2.0;
            }

            this.m_currentAngleStatus = TPSMeasureResult.OK;
        }


        // Robotic methods
        public override bool PositioningRelative(double dDeltaHA, double dDeltaVA)
        {
            base.PositioningRelative(dDeltaHA, dDeltaVA);

            // Relative moves change only angles that already hold a value. Before the first tick
            // or an absolute move, a relative move leaves that axis unchanged, yet true is still
            // returned.
            if (m_dCurrentHA.IsValue)
            {
                m_dCurrentHA.Value += dDeltaHA;
            }

            if (m_dCurrentVA.IsValue)
            {
                m_dCurrentVA.Value += dDeltaVA;
            }

            return true;
        }

        public override bool PositioningAbsolute(double dHA, double dVA)
        {
            base.PositioningAbsolute(dHA,dVA);

            m_dCurrentHA.IsValue = true;
            m_dCurrentHA.Value = dHA;

            m_dCurrentVA.IsValue = true;
            m_dCurrentVA.Value = dVA;

            return true;
        }

        /// <summary>
        /// Sets only the horizontal angle and leaves VA as it was.
        /// </summary>
        public override bool PositioningAbsolute(double dHA)
        {
            base.PositioningAbsolute(dHA);

            m_dCurrentHA.IsValue = true;
            m_dCurrentHA.Value = dHA;

            return true;
        }
    }
}
