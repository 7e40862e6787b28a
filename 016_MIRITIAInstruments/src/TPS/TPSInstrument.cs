using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Communication;
using MIRITIA.Instruments.GPS;

#pragma warning disable CS1591
#pragma warning disable 0612

namespace MIRITIA.Instruments.TPS
    
{
    /// <summary>
    /// Base for all total station drivers. Subclasses supply connection, configuration, measurement
    /// and positioning. This class keeps the shared state (angles, last distance, lock status),
    /// routes port data and raises the events the UI listens to.
    /// </summary>
    public abstract class TPSInstrument

    {
        /// <summary>
        /// The EDM mode of the remote-control stations in which the station tracks the pole's
        /// prism (which the smart pole's continuous localization waits for). No driver of this
        /// build reports it: the value is none of TPSEDMMode's.
        /// </summary>
        public static class C_PlusIQ
        {
            public static class EDM_MEASUREMENT_MODES
            {
                public const TPSEDMMode RC_TRK_ON = (TPSEDMMode)1000;
            }
        }

        /// <summary>
        /// Event to ask to Language class to provide of strings
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;

        protected Context m_context;
        protected bool m_bPollingActive;
        protected bool m_bConnected;
        protected bool m_bOpenPort;
        protected bool m_bConnecting;
        private bool m_bConfigure;
        protected bool m_bIsMeasuring;
        protected InstrumentProfileTPS m_tpsSettings;

        protected Serial m_port;
        protected string m_sEndAnswer;

        protected bool m_bRobotic;
        protected bool m_bPowerSearch;
        protected bool m_bMotorized;
        protected bool m_bATR;
        protected bool m_bJoystick;
        
        protected bool m_bStopOperation;

        protected bool m_bPollingEBubble;
        protected XDouble m_dCurrentBubbleX;
        protected XDouble m_dCurrentBubbleY;

        private float dPrismConstant;

        /// <summary>
        /// Current station horizontal angle
        /// </summary>
        protected XDouble m_dCurrentHA;
        /// <summary>
        /// Current station vertical angle
        /// </summary>
        protected XDouble m_dCurrentVA;
        protected XDouble m_dLastSD;

        // common
        protected TPSMeasureResult m_currentAngleStatus;
        protected TPSLockStatus m_currentLockStatus;
        protected int m_currentLockStatusTime;

        protected bool m_bCheckPowerLevel;
        protected byte m_currentPowerLevel;

        /// <summary>
        /// Event for TPS Events
        /// </summary>
        public event OnTPSConnectedEventHandler OnTPSConnected;
        public event OnTPSPassiveMeasureDataEventHandler OnTPSPassiveMeasureData;
        public event OnTPSEventHandler OnTPSDisconnected;
        public event OnTPSEventHandler OnTPSNotFound;
        public event OnTPSEventHandler OnLock;
        public event OnTPSEventHandler OnUnlock;
        public event OnTPSEventHandler OnPrismNotFound;
        public event OnTPSErrorEventHandler OnTPSError;
        public event OnTPSProgressEventHandler OnTPSProgress;

        public event OnTPSSearchPrismHandler OnTPSSearchingPrism;

        public event OnTPSSmartPoleEventHandler OnSmartPole;
        public event OnTPSSmartLocalizationEventHandler OnSmartLocalization;

        public event OnTPSIsCheckFixedTargetEventHandler OnIsCheckFixedTarget;
        public event OnTPSCheckFixedTargetEventHandler OnCheckFixedTarget;

        private bool m_bMainInstrument;

        private bool m_bUseGPSforFindTarget;
        /// <summary>
        /// Activity on which open dialog search target (with GPS Freehand)
        /// </summary>
        protected Activity m_ActivityLockPrismByGPS;


        /// <summary>
        /// Constructor of base class
        /// </summary>
        /// <param name="context">Context of application</param>
        /// <param name="profile">User profile with all instrument parameters (type, model, settings...)</param>
        /// <returns></returns>
        public TPSInstrument(Context context, InstrumentProfileTPS profile)
        {
            SetStrings();

            m_context = context;
            m_tpsSettings = profile;
            
            dPrismConstant = 0;
            m_bConnected = false;
            m_bOpenPort = false;
            m_bConnecting = false;
            m_bConfigure = false;
            m_bIsMeasuring = false;
            m_bPollingActive = false;
            m_bRobotic = false;
            m_bPowerSearch = false;
            m_bMotorized = false;
            m_bATR = false;
            m_bJoystick = false;
            m_bStopOperation = false;
            m_bPollingEBubble = false;
            m_dCurrentBubbleX = new XDouble();
            m_dCurrentBubbleY = new XDouble();
            m_bCheckPowerLevel = true;
            m_currentPowerLevel = 255;

            m_dCurrentHA = new XDouble();
            m_dCurrentVA = new XDouble();
            m_dLastSD = new XDouble();

            m_currentAngleStatus = TPSMeasureResult.OK;
            m_currentLockStatus = TPSLockStatus.Unknown;
            m_currentLockStatusTime = 0;

            m_port = null;
            // Any handlers subscribed before construction are dropped. Subscribers must attach
            // after the instance is created.
            OnTPSPassiveMeasureData = null; // esto desasocia todos las estructuras de invocación del evento de passive measures
            m_sEndAnswer = Common.CR;

            m_bMainInstrument = false;
            m_bUseGPSforFindTarget = false;
            m_ActivityLockPrismByGPS = null;

            OnSmartPole = null;
            OnSmartLocalization = null;

            OnCheckFixedTarget = null;
            OnIsCheckFixedTarget = null;
        }

        // Destructor
        // Keeping a destructor spawns a corresponding
        //     finalization queue entry at creation time in a .NET Framework application.
        /// <summary>
        /// Destuctor class
        /// </summary>
        ~TPSInstrument()
        {
            // The finalizer disconnects before disposing, so lights are switched off while the
            // port still exists.
            DisconnectDevice();
            DisposeDevice(false);
        }
        /// <summary>
        /// Current TPS is main instrument for get GPS position (in Smartpole)
        /// </summary>
        public bool MainInstrument
        {
            get { return m_bMainInstrument; }
            set { m_bMainInstrument = value; 
            }
        }

        public bool UseGPSforFindPrism
        {
            get {return m_bUseGPSforFindTarget; }
            set {m_bUseGPSforFindTarget=value ;
            }
        }

        /// <summary>
        /// Disposes COM port
        /// </summary>
        /// <param name="bFinalDestroy"></param>
        public virtual void DisposeDevice(bool bFinalDestroy)
        {
            if (m_port != null)
            {
                m_port.Close();
                m_port.Dispose(bFinalDestroy);
                m_port = null;
                m_bOpenPort = false;
            }
        }
        /// <summary>
        /// Gets the string (for Language system)
        /// </summary>
        internal static void SetStrings()
        {
            // The strings are loaded once per process and shared by all instances. A language
            // handler set after the first load has no effect until strList is reset to null.
            if (strList == null)
            {
                if (ProcLanguageLoadStrings != null)
                {
                    strList = ProcLanguageLoadStrings();
                }
                else
                {
                    //en
                    strList = new string[16];
                    strList[0] = "Impossible to measure distance.";
                    strList[1] = "Inaccurate aiming or incorrect target.";
                    strList[2] = "Instrument out of level.";
                    strList[3] = "Missing answer from TPS.";
                    strList[4] = "Reflectorless";
                    strList[5] = "Tape";
                    strList[6] = "Custom";
                    strList[7] = "Mini";
                    strList[8] = "Circular";
                    strList[9] = "Auto target";
                    strList[10] = "Target locked";
                    strList[11] = "Manual aiming";
                    strList[12] = "Prism not found.";
                    strList[13] = "Close the side cover.";
                    strList[14] = "Searching for target...";
                    strList[15] = "Searching for target using GPS...";
                }
            }
        }


        public static int ID_TPS_ZALNOLIX_ZOOM80 = 113;
        public static int ID_TPS_ALRINOR_GEOCOM_1200 = 114;
        public static int ID_TPS_ZALNOLIX_ZOOM80BTLR = 125;
        public static int ID_TPS_ZALNOLIX_ZOOM90 = 138;
        public static int ID_TPS_ZALNOLIX_ZOOM90_BTLR = 139;

        /// <summary>
        /// Opens COM port
        /// </summary>
        /// <returns></returns>
        protected virtual bool OpenPort()
        {
            bool ret = false;
            // An open port is closed before it is replaced. Its event handlers stay attached to
            // the old object.
            if ((m_port != null) && (m_port.IsOpen))
            {
                m_port.Close();
            }

            switch (TPSProfile.ComSettings.PortType)
            {
                case PortType.BlueTooth:
                    m_port = new Bluetooth(m_context);
                    ret = m_port.Open(TPSProfile.ComSettings);
                    break;
                case PortType.GPSHardware:
                    m_port = new GPSPort(m_context, null);
                    ret = m_port.Open(TPSProfile.ComSettings);
                    break;
                case PortType.Compass:
                    m_port = new CompassPort(m_context);
                    ret = m_port.Open(TPSProfile.ComSettings);
                    break;
                case PortType.File:
                    m_port = new FileSimulation(m_context);
                    ret = m_port.Open(TPSProfile.ComSettings);
                    break;
                case PortType.Serial:
                    m_port = new SerialCOMPort(m_context);
                    ret = m_port.Open(TPSProfile.ComSettings);
                    break;
                case PortType.Usb_Serial:
                case PortType.Usb_Bluetooth:
                    if (USBPort.AllowUSBConnection)
                    {
                        m_port = new USBPort(m_context);
                        ret = m_port.Open(TPSProfile.ComSettings);
                    }
                    else
                    {
                        ret = false;
                    }
                    break;
            }

            // Handlers are attached only when a port object was created. An unknown port type, or
            // USB when not allowed, leaves m_port unchanged, and the method returns false.
            if (m_port != null)
            {
                m_port.OnReceivedData += m_port_OnReceivedData;
                m_port.OnCheckEndReceive += m_port_OnCheckEndReceive;
                m_port.OnTimeout += m_port_OnTimeout;
                m_port.OnSendOut += m_port_OnSendOut;
            }

            return ret;
        }
        /// <summary>
        /// Starts the device connection
        /// </summary>
        /// <param name="bConfigure">If true, configures the TPS. If false, don't do it.</param>
        public void ConnectDevice(bool bConfigure)
        {
            m_bConfigure = bConfigure;
            StartDeviceConnection();
        }
        /// <summary>
        /// Starts the effective connection with the device
        /// </summary>
        protected abstract void StartDeviceConnection();
        /// <summary>
        /// Called when connection is completed
        /// </summary>
        public void DeviceConnectionCompleted()
        {
            // Configuration runs only if the connection succeeded and ConnectDevice asked for it.
            // The flag is cleared either way, so a later connection completion does not
            // reconfigure.
            if (m_bConnected && m_bConfigure)
                ConfigureTPS();

            m_bConfigure = false;
        } 
        /// <summary>
        /// When connection is successful, this method configures the TPS
        /// </summary>
        protected abstract void ConfigureTPS(); 
        
        /// <summary>
        /// Disconnects and closes TPS
        /// </summary>
        public virtual void DisconnectDevice()
        {
            m_bPollingActive = false;

            // Laser pointer, navigation light and reticle are switched off only while still
            // connected, because the commands need the link. The profile flags are cleared first
            // so the stored settings match the instrument.
            if ((m_port != null) && (m_bConnected))
            {
                m_tpsSettings.TPSSettings.LaserPointer = false;
                SetLaserPointer(false);

                m_tpsSettings.TPSSettings.NavLight = false;
                SetNavLight(false);

                m_tpsSettings.TPSSettings.Reticle = false;
                SetReticle(false);
            }

            // The port is closed but kept, so Reconnect and AbortReconnect can still use it.
            // DisposeDevice releases it.
            if (m_port != null)
            {
                m_port.Close();
                m_port.OnReceivedData -= m_port_OnReceivedData;
                m_port.OnCheckEndReceive -= m_port_OnCheckEndReceive;
                m_port.OnTimeout -= m_port_OnTimeout;
            }

            m_bOpenPort = false;
        }
        /// <summary>
        /// Launch an event to inform that the TPS has been connected
        /// </summary>
        public void TPSConnected(string sReceiver)
        {
            if ((m_bConnected) && (OnTPSConnected != null))
                OnTPSConnected(sReceiver);
        }
        /// <summary>
        /// Launch an event to inform that the TPS has been disconnected
        /// </summary>
        public void TPSDisconnected()
        {
            if ((m_bConnected) && (OnTPSDisconnected != null))
                OnTPSDisconnected();
        }
        /// <summary>
        /// Launch an event to inform that the TPS has not been fount
        /// </summary>
        internal void TPSNotFound()
        {
            if (OnTPSNotFound != null)
                OnTPSNotFound();
        }
        /// <summary>
        /// Launch an event to inform that the prism has not been found
        /// </summary>
        internal void PrismNotFound()
        {
            if (OnPrismNotFound != null)
                OnPrismNotFound();
        }
        /// <summary>
        /// Gets if the TPS is connected
        /// </summary>
        public virtual bool IsConnected
        {
            // This needs both the flag set by the subclass and the port's own link state.
            get { return (m_bConnected && (m_port.Connected)); }
        }
        /// <summary>
        /// Gets if TPS is in process of connection
        /// </summary>
        public bool Connecting
        {
            get { return m_bConnecting; }
        }
        /// <summary>
        /// Gets the type of the port
        /// </summary>
        public PortType PortType
        {
            get { if (m_port != null) return m_port.Port; else return PortType.None; }
        }
        /// <summary>
        /// Event when data are sent from port COM
        /// </summary>
        public virtual void m_port_OnSendOut()
        {

        }

        public virtual void m_port_OnTimeout()
        {

        }

        public virtual bool Reconnect()
        {
            return m_port.Reconnect();
        }
        /// <summary>
        /// Cancells the process of reconnection
        /// </summary>
        public virtual void AbortReconnect()
        {
            m_port.AbortReconnect();
        }

        /// <summary>
        /// Called when port has received the data requested or not
        /// </summary>
        /// <param name="data">Byte data received</param>
        /// <param name="iLength">Length of the array of bytes data</param>
        public virtual void m_port_OnReceivedData(Byte[] data, int iLength)
        {
            // Port data is routed by state. During a measurement it goes to the continuous reader.
            // Otherwise it is parsed as a passive measurement, but only when passive mode is on
            // and someone is listening. In every other case the data is dropped.
            if (m_bIsMeasuring)
            {
                String sData = Common.ByteArrayToString(data, iLength);
                ReadContinuosMeasureData(sData);
            }
            else if ((m_tpsSettings.TPSSettings.PassiveMode) && (OnTPSPassiveMeasureData != null))
            {
                String sData = Common.ByteArrayToString(data, iLength);
                double dHA;
                double dVA;
                XDouble dSD;

                if (ReadPassiveMeasureData(sData, out dHA, out dVA, out dSD))
                {
                    OnTPSPassiveMeasureData(dHA, dVA, dSD);
                }
            }
        }
        /// <summary>
        /// Reads the measure data from the string sAnswer
        /// </summary>
        /// <param name="sAnswer">String to read</param>
        /// <returns>True if data have been read successfully</returns>
        protected bool ReadMeasureData(string sAnswer)
        {
            double dHA;
            double dVA;
            XDouble dSD;

            // In passive mode, values are accepted only when there is a subscriber and the
            // subclass parser succeeds. In that case the current angles and last distance are
            // updated before the event is raised.
            if (m_tpsSettings.TPSSettings.PassiveMode)
            {
                if ((OnTPSPassiveMeasureData != null) && (ReadPassiveMeasureData(sAnswer, out dHA, out dVA, out dSD)))
                {
                    m_dCurrentHA.IsValue = true;
                    m_dCurrentHA.Value = dHA;
                    m_dCurrentVA.IsValue = true;
                    m_dCurrentVA.Value = dVA;
                    m_dLastSD = dSD;
                    OnTPSPassiveMeasureData(dHA, dVA, dSD);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Event for reading the data
        /// </summary>
        /// <param name="sData">Name of string data</param>
        /// <param name="dHA">Out with HA</param>
        /// <param name="dVA">Out with VA</param>
        /// <param name="dSD">Out with SD</param>
        /// <returns></returns>
        protected virtual bool ReadPassiveMeasureData(string sData, out double dHA, out double dVA, out XDouble dSD)
        {
            dHA = 0;
            dVA = 0;
            // The base parser never recognises data. Subclasses that support passive mode must
            // override it.
            dSD.IsValue = false;
            dSD.Value = 0;
            return false;
        }

        protected virtual void ReadContinuosMeasureData(string sData)
        {
        }

        /// <summary>
        /// Called when port has received the data requested or not
        /// </summary>
        /// <param name="data">Byte data received</param>
        /// <param name="iLength">Length of the array of bytes data</param>
        public virtual bool m_port_OnCheckEndReceive(Byte[] data, int iLength)
        {
            // A reply counts as complete once it contains m_sEndAnswer anywhere. The default is a
            // carriage return. With an empty terminator, every chunk counts as complete.
            if (m_sEndAnswer.Length > 0)
            {
                String sResponse = Common.ByteArrayToString(data, iLength);
                int i = sResponse.IndexOf(m_sEndAnswer);
                if (i >= 0 )
                {


                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Writes a note in log file
        /// </summary>
        /// <param name="sNote"></param>
        public void WriteLog(string sNote)
        {
            m_port.WriteLogFile("-->" + sNote);
        }

        /// <summary>
        /// Starts the polling
        /// </summary>
        public virtual void StartPolling()
        {
        }
        /// <summary>
        /// Stops polling
        /// </summary>
        public virtual void StopPolling()
        {
        }
        public virtual bool PollingActive()
        {
            return m_bPollingActive;
        }

        
        /// <summary>
        /// Reads data from TPS
        /// </summary>
        /// <param name="bMeasureDist">If true, measures EDM</param>
        /// <param name="bShowMsg">If true, shows a message when error</param>
        /// <param name="dHorizAngle">Out horizontal angle</param>
        /// <param name="dVertAngle">Out vertical angle</param>
        /// <param name="dSlopeDist">Out slope distance</param>
        /// <returns></returns>
        public bool ReadTPSData(bool bMeasureDist, bool bShowMsg,
                                out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
        {
            bool bOk = false;

            // The outputs and last distance are cleared first. A failed or exception-ended
            // measurement therefore never leaves stale values.
            dHorizAngle = 0.0;
            dVertAngle = 0.0;
            dSlopeDist.Value = 0.0;
            dSlopeDist.IsValue = false;
            m_dLastSD.IsValue = false;
            m_dLastSD.Value = 0.0;

            // This must be set before Measure runs. Replies that arrive during the measurement are
            // then sent to the continuous reader instead of the passive-mode handler.
            m_bIsMeasuring = true;
            try
            {
                if (Measure(bMeasureDist, bShowMsg, out dHorizAngle, out dVertAngle, out dSlopeDist))
                {
                    m_dCurrentHA.IsValue = true;
                    m_dCurrentHA.Value = dHorizAngle;
                    m_dCurrentVA.IsValue = true;
                    m_dCurrentVA.Value = dVertAngle;

                    m_currentAngleStatus = TPSMeasureResult.OK;

                    // When no distance was requested, a successful angle reading alone is success.
                    // When a distance was requested, success also needs a valid corrected
                    // distance.
                    if (bMeasureDist)
                    {
                        if (dSlopeDist.IsValue)
                        {

                            if (m_tpsSettings.TPSSettings.AtmosphericCorrection)
                            {
                                // The atmospheric correction is applied as a scale factor of (1 +
                                // correction). For example, a correction of 0.00002 turns 100.000
                                // m into 100.002 m. It is applied before the prism constant, so
                                // the constant itself is never scaled.
                                dSlopeDist.Value = dSlopeDist.Value * (1+
                                        MathsTopo.CalcAtmosphereCorrection(m_tpsSettings.TPSSettings.Temperature,
                                                                           m_tpsSettings.TPSSettings.Pressure));
                            }

                            if (UseInternalPrismConstant() == false)
                                dSlopeDist.Value = dSlopeDist.Value + (dPrismConstant / 1000.0f);

                            // A corrected slope distance of 0.01 m or less counts as no distance.
                            // IsValue is cleared and the call returns false, so a zero or
                            // near-zero return from the instrument is never reported as a valid
                            // measurement.
                            if (dSlopeDist.Value <= 0.01)
                            {
                                dSlopeDist.IsValue = false;
                            }
                            else
                            {
                                bOk = true;
                            }

                            // LastSD is updated even when the distance was rejected. It then holds
                            // IsValue false.
                            m_dLastSD = dSlopeDist;
                        }
                    }
                    else
                    {
                        bOk = true;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // m_bIsMeasuring is cleared here only for the single-shot EDM modes (standard and
                // fast). In continuous mode it stays true after the call returns. That keeps incoming
                // port data routed to ReadContinuosMeasureData until StopMeasure clears it.
                if (( m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Standard) ||
                    (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Fast))
                {
                    m_bIsMeasuring = false;
                }
                // Smart localization is reported only for prism and long-range reflector targets,
                // and only with remote control enabled.
                bool bShowIncrementPointsDialog = (m_tpsSettings.TPSSettings.ReflectorType== TPSReflectorType.Prism)
                                          || (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange);


                if (bOk)
                {
                    if (bMeasureDist)
                    {
                        if (bShowIncrementPointsDialog && (OnSmartLocalization != null) && (TPSProfile.TPSSettings.RemoteControl))
                            OnSmartLocalization(dHorizAngle, dVertAngle, dSlopeDist.Value);
                    }
                }

            }
            return bOk;
        }
        /// <summary>
        /// Measures
        /// </summary>
        /// <param name="bMeasureDist">If true, measures EDM</param>
        /// <param name="bShowMsg">If true, shows a message when error</param>
        /// <param name="dHorizAngle">Out horizontal angle</param>
        /// <param name="dVertAngle">Out vertical angle</param>
        /// <param name="dSlopeDist">Out slope distance</param>
        /// <returns></returns>
        protected abstract bool Measure(bool bMeasureDist, bool bShowMsg,
                                out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist);
        /// <summary>
        /// Gets if TPS is in process of measure
        /// </summary>
        public bool IsMeasuring
        {
            get { return m_bIsMeasuring; }
        }

        /// <summary>
        /// Stops measurement and polling
        /// </summary>
        public abstract void StopMeasure();

        /// <summary>
        /// Sets Horizontal Angle to zero
        /// </summary>
        /// <returns></returns>
        public bool ResetHorizontalAngle()
        {
            return SetHorizontalAngle(0.0);
        }
        /// <summary>
        /// Sets Horizontal Angle to specific value
        /// </summary>
        /// <param name="dHA"></param>
        /// <returns></returns>
        public bool SetHorizontalAngle(double dHA)
        {
            if (SetHA(dHA))
            {
                m_dCurrentHA.IsValue = true;
                m_dCurrentHA.Value = dHA;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Sets effective Horizontal Angle Zero
        /// </summary>
        /// <param name="dHorizAngle"></param>
        /// <returns></returns>
        protected abstract bool SetHA(double dHorizAngle);
        /// <summary>
        /// Checks Vertical Angle, if inverted
        /// </summary>
        protected void CheckVA()
        {
            if (m_tpsSettings.TPSSettings.InvertVA)
            {
                //invertido
                m_dCurrentVA.Value = 2 * Math.PI - m_dCurrentVA.Value;
            }
        }
        public abstract bool UseInternalPrismConstant();
        /// <summary>
        /// Current Horizontal Angle
        /// </summary>
        public XDouble CurrentHA
        {
            get { return m_dCurrentHA; }
        }
        /// <summary>
        /// Current Vertical Angle
        /// </summary>
        public XDouble CurrentVA
        {
            get { return m_dCurrentVA; }
        }
        /// <summary>
        /// Current bubble correction in X
        /// </summary>
        public XDouble CurrentBubbleX
        {
            get { return m_dCurrentBubbleX; }
        }
        /// <summary>
        /// Current bubble correction in Y
        /// </summary>
        public XDouble CurrentBubbleY
        {
            get { return m_dCurrentBubbleY; }
        }
        /// <summary>
        /// Last measured slope distance
        /// </summary>
        public XDouble LastSD
        {
            get { return m_dLastSD; }
        }

        /// <summary>
        /// Current status
        /// </summary>
        public TPSMeasureResult CurrentStatus
        {
            get { return m_currentAngleStatus; }
        }
        /// <summary>
        /// Current Lock Status
        /// </summary>
        public TPSLockStatus CurrentLockStatus
        {
            // Events fire only on a change. Leaving LockedIn for any other state raises OnUnlock.
            // Entering LockedIn from any state raises OnLock. Changes between non-locked states
            // raise nothing.
            set
            {
                if (m_currentLockStatus != value)
                {
                    if (m_currentLockStatus == TPSLockStatus.LockedIn)
                    {
                        //si está ajustado y pasa a unlock...lanzar el evento
                        if (OnUnlock != null)
                            OnUnlock();
                    }
                    else if (value == TPSLockStatus.LockedIn)
                    {
                        //si pasa a ajustado, lanzar el evento de lock
                        if (OnLock != null)
                            OnLock();
                    }

                    m_currentLockStatus = value;
                }
            }
            get
            {
                return m_currentLockStatus;
            }
        }
        /// <summary>
        /// Gets if the current device is supporting Range R-L (In Zalnolix only)
        /// </summary>
        /// <returns></returns>
        public abstract bool SupportRL();
        /// <summary>
        /// Gets if the current device is supporting Range R-L with longer ranges (In Zalnolix only)
        /// </summary>
        /// <returns></returns>
        public abstract bool SupportRLLongRange();
        /// <summary>
        /// Gets if the current device is supporting Laser Pointer
        /// </summary>
        /// <returns></returns>
        public abstract bool SupportLaserPointer();
        /// <summary>
        /// Gets if the current device is supporting Custom Targets
        /// </summary>
        /// <returns></returns>
        public abstract bool SupportCustomTargets();
        /// <summary>
        /// Gets the current face
        /// </summary>
        /// <returns></returns>
        public virtual int GetCurrentFace()
        {
            // A vertical angle above π (in radians) is face 2. Exactly π and below is face 1.
            if (m_dCurrentVA.Value > Math.PI)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Shows the error when measuring
        /// </summary>
        /// <param name="result">Result of the measure</param>
        /// <param name="iReturnCode">Code of the return from TPS</param>
        protected void ShowMeasureError(TPSMeasureResult result, int iReturnCode)
        {
            if (OnTPSError != null)
            {
                if (result == TPSMeasureResult.EDMError)
                {
                    // Reflectorless measurement shows only the distance message. Other reflector
                    // types also show the aiming hint.
                    if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
                        OnTPSError(strList[0]);
                    else
                        OnTPSError(strList[0] + Common.CRCR + strList[1]);
                }
                else if (result == TPSMeasureResult.LevelError)
                {
                    OnTPSError(strList[0] + Common.CRCR + strList[2]);
                }
                else if (result == TPSMeasureResult.Timeout)
                {
                    
                    OnTPSError(strList[0] + Common.CRCR + strList[3]);
                }
                else if ((result == TPSMeasureResult.CommunicationError) && (iReturnCode != 0))
                {
                    OnTPSError(strList[0] + Common.CRCR + iReturnCode.ToString());
                }
                else if ((result == TPSMeasureResult.PrismNotFound) && (iReturnCode != 0))
                {
                    OnTPSError(strList[12] + Common.CRCR + iReturnCode.ToString());
                }
                else if ((result == TPSMeasureResult.SideCoverOpen) && (iReturnCode != 0))
                {
                    OnTPSError(strList[13] + Common.CRCR + iReturnCode.ToString());
                }
            }
        }
        /// <summary>
        /// Gets the TPS last result
        /// </summary>
        public virtual TPSResult LastResult
        {
            get
            {
                return TPSResult.OK;
            }
        }
        /// <summary>
        /// Event set the progress
        /// </summary>
        /// <param name="iProgress"></param>
        internal void SetProgress(int iProgress)
        {
            if (OnTPSProgress != null)
                OnTPSProgress(iProgress);
        }
        /// <summary>
        /// Sets and gets if polling electronic bubble is active
        /// </summary>
        public virtual bool PollingEBubble
        {
            set { m_bPollingEBubble = value; }
            get { return m_bPollingEBubble; }
        }

        /// <summary>
        /// Sets the compensator
        /// </summary>
        /// <param name="iCompensator"></param>
        public virtual void SetCompensator(short iCompensator)
        {
            m_tpsSettings.TPSSettings.Compensator = iCompensator;
        }

        /// <summary>
        /// Sets the intensity of laser plummet
        /// </summary>
        /// <param name="iIntensity"></param>
        public virtual void SetLaserPlummetIntensity(short iIntensity)
        {
            m_tpsSettings.TPSSettings.LaserPlummetIntensity = iIntensity;
        }
        /// <summary>
        /// Gets if TPS supports electronic bubble
        /// </summary>
        public virtual bool SupportEBubble
        {
            get { return false; }
        }
        /// <summary>
        /// Gets if TPS supports turn Off
        /// </summary>
        public virtual bool SupportSwitchOFF
        {
            get { return false; }
        }


        /// <summary>
        /// Gets if TPS supports nav light
        /// </summary>
        public virtual bool SupportNavLight
        {
            get { return false; }
        }


        /// <summary>
        /// Turns off the TPS
        /// </summary>
        public virtual void SwitchOFF()
        {
        }
        /// <summary>
        /// Gets the battery levels
        /// </summary>
        /// <param name="iPrevBatteryLifePercent">Battery level 1</param>
        /// <returns>True if succeded</returns>
        public virtual bool GetBatteryLevels(out byte iPrevBatteryLifePercent)
        {

            iPrevBatteryLifePercent = 0;
            return false;
        }

        /// <summary>
        /// Gets the current profile
        /// </summary>
        public InstrumentProfileTPS TPSProfile
        {
            get { return m_tpsSettings; }
        }

        /// <summary>
        /// Gets the current EDM Mode
        /// </summary>
        public virtual TPSEDMMode GetEDMMode()
        {
            return m_tpsSettings.TPSSettings.EDMMode;
        }
        /// <summary>
        /// Sets the current EDM
        /// </summary>
        /// <param name="mode"></param>
        public virtual void SetEDMMode(TPSEDMMode mode)
        {
            m_tpsSettings.TPSSettings.EDMMode = mode;
        }
        /// <summary>
        /// Sets the Laser Pointer state
        /// </summary>
        /// <param name="bValue"></param>
        public virtual void SetLaserPointer(bool bValue)
        {
            m_tpsSettings.TPSSettings.LaserPointer = bValue;
        }
        /// <summary>
        /// Sets the light state
        /// </summary>
        /// <param name="bValue">If true, sets the light. If false, removes it</param>
        public virtual void SetNavLight(bool bValue)
        {
            m_tpsSettings.TPSSettings.NavLight = bValue;
        }
        /// <summary>
        /// Set telescope illumination state
        /// </summary>
        /// <param name="bValue"></param>
        public virtual void SetReticle(bool bValue)
        {
            m_tpsSettings.TPSSettings.Reticle = bValue;
        }

        /// <summary>
        /// Sets the current reflector type
        /// </summary>
        /// <param name="mode"></param>
        public virtual void SetReflectorType(TPSReflectorType mode)
        {
            m_tpsSettings.TPSSettings.ReflectorType = mode;
        }
        /// <summary>
        /// Sets the state of the Laser Plummet
        /// </summary>
        /// <param name="bValue"></param>
        public virtual void SetLaserPlummet(bool bValue)
        {
        }

        /// <summary>
        /// Gets the receiver info
        /// </summary>
        /// <param name="lstInfo">List of strings of information</param>
        /// <returns></returns>
        public virtual bool GetReceiverInfo(List<string>  lstInfo)
        {
            lstInfo.Clear();
            return false;
        }
        /// <summary>
        /// Gets if TPS supports motors
        /// </summary>
        public bool IsMotorized
        {
            get { return m_bMotorized; }
        }
        /// <summary>
        /// Gets if TPS supports motors and tracking
        /// </summary>
        public bool IsRobotic
        {
            get { return m_bRobotic; }
        }
        /// <summary>
        /// Gets if TPS is able to power search prism
        /// </summary>
        /// <summary>Whether the instrument sounds while it turns; the stakeout's key action turns it silently.</summary>
        public bool SendMoveSounds { get; set; }

        public bool IsPowerSearch
        {
            get { return m_bPowerSearch; }
        }
        /// <summary>
        /// Gets instrument supports ATR
        /// </summary>
        public bool IsATR
        {
            get { return m_bATR; }
        }

        /// <summary>
        /// Gets instrument supports Joystick
        /// </summary>
        public bool IsJoystick
        {
            get { return m_bJoystick; }
        }
        /// <summary>
        /// Gets instrument supports read/write station Setup
        /// </summary>
        /// <returns></returns>
        public virtual bool SupportReadWriteStationSetup()
        {
            return false;
        }
        /// <summary>
        /// Reads the station setup
        /// </summary>
        /// <param name="dX">Out X</param>
        /// <param name="dY">Out Y</param>
        /// <param name="dZ">Out Z</param>
        /// <param name="dIH">Our instrument height</param>
        /// <returns></returns>
        public virtual bool ReadStationSetup(out double dX, out double dY, out double dZ, out double dIH)
        {
            dX = 0;
            dY = 0;
            dZ = 0;
            dIH = 0;
            return false;
        }
        /// <summary>
        /// Writes the station setup
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="dZ"></param>
        /// <param name="dIH"></param>
        /// <returns></returns>
        public virtual bool WriteStationSetup(double dX, double dY, double dZ, double dIH)
        {
            return false;
        }

        /// <summary>
        /// Sets the state of the ATR
        /// </summary>
        /// <param name="bOn"></param>
        public virtual void SetATRState(bool bOn)
        {
            m_tpsSettings.TPSSettings.ATRState = bOn;
        }

        /// <summary>
        /// Sets the visibility of the ATR
        /// </summary>  
        /// <param name="visibility"></param>
        public virtual void SetATRVisibility(TPSATRVisibility visibility)
        {
            m_tpsSettings.TPSSettings.ATRVisibility = visibility;
        }
        /// <summary>
        /// Unlocks the target in Robotic TPS
        /// </summary>
        /// <returns></returns>
        public virtual bool UnlockTarget()
        {
            return false;
        }

        /// <summary>
        /// Strings of language
        /// </summary>
        public static string[] strList;

        /// <summary>
        /// Show Dialog to search prism with or without gps
        /// </summary>
        /// <param name="activity">Activity that calls</param>
        /// <param name="sTitle">Dialog title</param>
        public void ShowFinTargetDialog  (Activity activity, string sTitle)
        {
            m_ActivityLockPrismByGPS = activity;
            // The dialog has to be created on the UI thread. The search itself runs in
            // DoSearchPrism inside the dialog task.
            activity.RunOnUiThread(() =>
            {
                string sMessage;  
                if (UseGPSforFindPrism)
                    sMessage = strList[15];
                else 
                    sMessage = strList[14];


                WaitingDialogTask wdt = new WaitingDialogTask(activity, sTitle, sMessage, true, DoSearchPrism, DoSearchPrismComplete, DoSearchPrismCanceled);
                wdt.Execute("");

            });
        }
        /// <summary>
        /// Do search prism
        /// </summary>
        /// <param name="UpdateMessageProc"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        private bool DoSearchPrism    (WaitingDialogTaskUpdateMessage UpdateMessageProc, params Java.Lang.String[] @params)
        {
            // false is passed so that FindTarget performs the search directly instead of raising
            // OnTPSSearchingPrism again from inside the dialog.
            FindTarget(false, m_ActivityLockPrismByGPS);
            return true;
        }
        /// <summary>
        /// After searching
        /// </summary>
        /// <param name="bResult"></param>
        private void DoSearchPrismComplete (bool bResult)
        {
            m_ActivityLockPrismByGPS = null;
        }

        /// <summary>
        /// After canceled search
        /// </summary>
        private void DoSearchPrismCanceled()
        {
            // Cancelling the dialog only asks the instrument to stop. Search loops check
            // m_bStopOperation to exit.
            StopOperation();

        }
        /// <summary>
        /// Try to find any target
        /// </summary>
        /// <returns></returns>
        public bool FindTarget(bool bWaitingDialog, Activity activity = null)
        {
            // When a waiting dialog is requested and a handler is attached, this only raises
            // OnTPSSearchingPrism. The handler is expected to drive the search, for example
            // through ShowFinTargetDialog. In every other case the search runs here on the calling
            // thread.
            if (bWaitingDialog && OnTPSSearchingPrism != null) OnTPSSearchingPrism();
            
            else
            {
                m_ActivityLockPrismByGPS = activity;

                if (UseGPSforFindPrism)
                {
                    LockPrismByGPS(true, m_ActivityLockPrismByGPS);
                }
                else
                {
                    DoFindTarget();
                }
                // Measurement and polling are restarted after the search whether or not the target
                // was found.
                DoRestartMeasure();
               
                StartPolling();
            }
            // The result is read from CurrentLockStatus, so it is only correct if the subclass
            // updates the lock status during the search.
            return (CurrentLockStatus == TPSLockStatus.LockedIn);
        }
        /// <summary>
        /// Do a find target
        /// </summary>
        internal virtual void DoFindTarget()
        {
        }

        internal virtual void TryToLock()
        {

        }

        /// <summary>
        /// Do a power search leftward
        /// </summary>
        /// <returns></returns>
        public bool PowerSearchLeft()
        {
            DoPowerSearchLeft();
            return (CurrentLockStatus == TPSLockStatus.LockedIn);
        }
        /// <summary>
        /// Do a power search leftward
        /// </summary>
        internal virtual void DoPowerSearchLeft()
        {
        }
        /// <summary>
        /// Do a power search rightward
        /// </summary>
        /// <returns></returns>
        public bool PowerSearchRight()
        {
            DoPowerSearchRight();
            return (CurrentLockStatus == TPSLockStatus.LockedIn);
        }
        /// <summary>
        /// Do a power search rightward
        /// </summary>
        internal virtual void DoPowerSearchRight()
        {
        }
        /// <summary>
        /// Do a power search in set range
        /// </summary>
        /// <returns></returns>
        public bool PowerSearchArea()
        {
            DoPowerSearchArea();
            return (CurrentLockStatus == TPSLockStatus.LockedIn);
        }
        /// <summary>
        /// Do a power search in set range
        /// </summary>
        internal virtual void DoPowerSearchArea()
        {
        }
        /// <summary>
        /// Sets power search distance range
        /// </summary>
        /// <param name="bEnabled">If true, activates this mode</param>
        /// <param name="dDistMin">Min distance</param>
        /// <param name="dDistMax">Max distance</param>
        public virtual void SetSearchDistanceRange(bool bEnabled, float dDistMin, float dDistMax)
        {
            m_tpsSettings.TPSSettings.SearchDistanceRange = bEnabled;
            m_tpsSettings.TPSSettings.SearchAreaDistMin = dDistMin;
            m_tpsSettings.TPSSettings.SearchAreaDistMax = dDistMax;
        }
        /// <summary>
        /// Sets power search area
        /// </summary>
        /// <param name="bEnabled">If true, activates the power search</param>
        /// <param name="dXMin">Min X</param>
        /// <param name="dYMin">Min Y</param>
        /// <param name="dXMax">Max X</param>
        /// <param name="dYMax">Max Y</param>
        public virtual void SetSearchArea(bool bEnabled, float dXMin, float dYMin, float dXMax, float dYMax)
        {
            // An all-zero area is treated as no area, so the search area is disabled even when
            // bEnabled is requested. The zero bounds are still stored.
            if ((bEnabled) && (dXMin == 0) && (dYMin == 0) && (dXMax == 0) && (dYMax == 0))
            {
                //desactivar si es el rango es cero
                bEnabled = false;
            }
            m_tpsSettings.TPSSettings.SearchArea = bEnabled;
            m_tpsSettings.TPSSettings.SearchAreaXMin = dXMin;
            m_tpsSettings.TPSSettings.SearchAreaYMin = dYMin;
            m_tpsSettings.TPSSettings.SearchAreaXMax = dXMax;
            m_tpsSettings.TPSSettings.SearchAreaYMax = dYMax;
        }

        /// <summary>
        /// Move the TPS to a angle relative to actual position
        /// </summary>
        /// <param name="dDeltaHA">Delta horizontal angle</param>
        /// <param name="dDeltaVA">Delta vertical angle</param>
        /// <returns></returns>
        public virtual bool PositioningRelative(double dDeltaHA, double dDeltaVA)
        {
            return false;
        }

        /// <summary>
        /// Move the TPS to a angle 
        /// </summary>
        /// <param name="dHA">Horizontal angle</param>
        /// <param name="dVA">Vertical angle</param>
        /// <returns></returns>
        public virtual bool PositioningAbsolute(double dHA, double dVA)
        {
            return false;
        }

        /// <summary>
        /// Move the TPS to a horizontal angle
        /// </summary>
        /// <param name="dHA">Horizontal angle</param>
        /// <returns></returns>
        public virtual bool PositioningAbsolute(double dHA)
        {
            return false;
        }
        /// <summary>
        /// Changes face
        /// </summary>
        /// <returns></returns>
        public virtual bool ChangeFace()
        {
            return false;
        }
        /// <summary>
        /// Start Rotation
        /// </summary>
        public virtual void StartRotation()
        {

        }
        /// <summary>
        /// Stop Rotation
        /// </summary>
        /// <returns></returns>
        public virtual bool StopRotation()
        {
            return true;
        }
        /// <summary>
        /// Sets the speed of rotation
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="iDirH"></param>
        /// <param name="iDirV"></param>
        public virtual void SetSpeed(TPSRotationSpeed speed, int iDirH, int iDirV)
        {

        }
        /// <summary>
        /// Sets the speed of rotation
        /// </summary>
        /// <param name="dSpeed"></param>
        /// <param name="iDirH"></param>
        /// <param name="iDirV"></param>
        public virtual void SetSpeed(double dSpeed, int iDirH, int iDirV)
        {
        }

        /// <summary>
        /// Sets the horizontal direction
        /// </summary>
        /// <param name="dHA"></param>
        /// <returns></returns>
        protected virtual double SetHADirection(double dHA)
        {
            return 0;
        }
        /// <summary>
        /// Stops any operation ortder
        /// </summary>
        public virtual void StopOperation()
        {
        }
        /// <summary>
        /// Does the find target procedure
        /// </summary>
        internal virtual void DoFindTargetProc()
        {
        }
        /// <summary>
        /// Gets if the fixed target has to be checked
        /// </summary>
        /// <returns></returns>
        internal bool DoIsCheckFixedTarget()
        {
            // With no subscriber, fixed-target checking is off.
            return (OnIsCheckFixedTarget != null) && OnIsCheckFixedTarget();
        }
        /// <summary>
        /// Checks fixedTarget
        /// </summary>
        /// <param name="dHA"></param>
        /// <returns></returns>
        internal bool DoCheckFixedTarget(XDouble dHA)
        {
            // An angle without a value is never confirmed as a fixed target.
            return ((OnCheckFixedTarget != null) && (dHA.IsValue) && (OnCheckFixedTarget(dHA.Value)));
        }
        /// <summary>
        /// Does a restart measure
        /// </summary>
        internal virtual void DoRestartMeasure()
        {

        }
        /// <summary>
        /// Lock prism by GPS in Smartpoles
        /// </summary>
        /// <param name="bWaitingDialog">If true, presents a waiting dialog. If false, not present it.</param>
        /// <param name="activity">Activity to which is associated (For graphic purposes)</param>
        /// <returns></returns>
        public bool LockPrismByGPS(bool bWaitingDialog, Activity activity = null)
        {
            m_ActivityLockPrismByGPS = activity;
            // The stop flag is reset before each search. A StopOperation from an earlier search
            // would otherwise end this one immediately.
            m_bStopOperation = false;
            if (OnSmartPole != null)
                DoGetSmartPoleGPSPosition(bWaitingDialog);

            // The activity is cleared on return, so toasts are never shown on an activity from an
            // earlier search.
            m_ActivityLockPrismByGPS = null;
            // This also returns true when the operator stopped the search. A cancelled search
            // therefore does not look like a failure to the caller.
            return ((CurrentLockStatus == TPSLockStatus.LockedIn) || (m_bStopOperation));
        }
        /// <summary>
        /// Gets the GPS position in smartpole
        /// </summary>
        /// <param name="bWaitingDialog">If dialog waiting is active or not</param>
        private void DoGetSmartPoleGPSPosition(bool bWaitingDialog)
        {
            double dAngleA;
            double dAngleB;
            XYZPoint pos;
            GPSFixQuality gpsQuality;
            bool bCallBackRefreshDevicePosition = false;
            bool bPositionConstant = false;
            bool bRTK = false;
            double dSearchWinAngleHA = 0;
            double dSearchWinAngleVA = 0;

            if (OnSmartPole != null)
            {
                // A false result from the handler means no position is available, and no search is
                // done.
                if (OnSmartPole(out dAngleA, out dAngleB, out pos, out gpsQuality, out bCallBackRefreshDevicePosition,
                                out bPositionConstant, out bRTK, out dSearchWinAngleHA, out dSearchWinAngleVA))
                {
                    // A constant (internal device) GPS position means waiting until the operator
                    // stands still. A moving pole with a waiting dialog means waiting for two
                    // readings that agree. Without a dialog, the search is done at once with the
                    // first reading.
                    if (bPositionConstant)
                    {
                        DoSearchPrismWith_InternalGPS(bWaitingDialog, pos);
                    }
                    else
                    {
                        if (bWaitingDialog)
                        {
                            DoSearchPrismWith_XPole(pos);
                        }
                        else
                        {
                            DoSearchByGPS(gpsQuality, bCallBackRefreshDevicePosition, bRTK, dAngleA, dAngleB, dSearchWinAngleHA,
                                          dSearchWinAngleVA);
                        }
                    }
                }
            }
        }

        private void DoSearchPrismWith_XPole(XYZPoint pos1)
        {
            double dAngleA;
            double dAngleB;
            XYZPoint pos2;
            GPSFixQuality gpsQuality;
            bool bCallBackRefreshDevicePosition;
            bool bPositionConstant;
            bool bRTK;
            double dSearchWinAngleHA = 0;
            double dSearchWinAngleVA = 0;
            bool bEq;


            // The pole position is polled once per second. The search runs only when two
            // consecutive readings are within 0.2 m: 3D distance with an RTK fixed solution, 2D
            // when bCallBackRefreshDevicePosition is set, and always otherwise.
            do
            {
                Thread.Sleep(1000);
                if ((OnSmartPole != null) &&
                    OnSmartPole(out dAngleA, out dAngleB, out pos2, out gpsQuality, out bCallBackRefreshDevicePosition,
                                out bPositionConstant, out bRTK, out dSearchWinAngleHA, out dSearchWinAngleVA))
                {
                    //como debería ser un xpole, la calidad suele ser FIX, pero en algunos casos puede ser 3D y tener una precisión de 10 cm
                    if (gpsQuality == GPSFixQuality.fqRTKFixed)
                        bEq = Maths.Distance3D(pos1, pos2) <= 0.2f;
                    else if (bCallBackRefreshDevicePosition)
                    {
                        bEq = Maths.Distance2D(pos1, pos2) <= 0.2f;
                    }
                    else
                        bEq = true;


                    if (bEq)
                    {
                        DoSearchByGPS(gpsQuality, bCallBackRefreshDevicePosition, bRTK, dAngleA, dAngleB, dSearchWinAngleHA,
                                      dSearchWinAngleVA);
                    }

                    // With bCallBackRefreshDevicePosition set, the loop repeats until the prism is
                    // locked or StopOperation sets m_bStopOperation. Without it, a single pass
                    // ends the loop.
                    if (bCallBackRefreshDevicePosition)
                        bEq = (CurrentLockStatus == TPSLockStatus.LockedIn);
                    else
                        bEq = true;
                    // The comparison always uses the previous reading, not the first one, so slow
                    // drift does not block the search forever.
                    pos1 = pos2;

                }
                else
                    bEq = true;
            } while (!m_bStopOperation && (!bEq));
        }

        private void DoSearchPrismWith_InternalGPS(bool bWaitingDialog, XYZPoint pos1)
        {
            double dAngleA;
            double dAngleB;
            XYZPoint pos2;
            GPSFixQuality gpsQuality;
            bool bCallBackRefreshDevicePosition;
            bool bPositionConstant;
            bool bRTK;
            double dSearchWinAngleHA = 0;
            double dSearchWinAngleVA = 0;

            bool bEq = false;
            int iCountEq = 0;
            if (m_ActivityLockPrismByGPS != null)
                m_ActivityLockPrismByGPS.RunOnUiThread(() =>  MIRITIA.Core.Toast.MakeText(m_ActivityLockPrismByGPS,strList[16], ToastLength.Short).Show());
            do
            {
                if ((OnSmartPole != null) &&
                    OnSmartPole(out dAngleA, out dAngleB, out pos2, out gpsQuality, out bCallBackRefreshDevicePosition,
                                out bPositionConstant, out bRTK, out dSearchWinAngleHA, out dSearchWinAngleVA))
                {
                    //cuando es el internal GPS, generalmente la precisión suele ser de 3 a 8 metros

                    if (bWaitingDialog)
                    {
                        XYZPoint pt = pos1;

                        
                        //esto obliga a esperar que la estabilidad del movimiento en base con el valor de parada
                        //aqui usamos el parámetro estabilidad al mover
                        bEq = Maths.Distance2D(pt, pos2) <=
                              TPSProfile.TPSSettings.SearchPrismGPSHardwareWalkStop;
                     
                        if (bEq)
                        {
                            iCountEq++;
                            // Two stable readings are not enough. With a waiting dialog, the
                            // search starts only on the third consecutive GPS reading within
                            // SearchPrismGPSHardwareWalkStop of the reference position, which
                            // gives at least about two seconds of standing still at one reading
                            // per second. Any reading outside that distance resets the count and
                            // moves the reference to the new position.
                            if (iCountEq <= 2)
                                bEq = false;
                        }
                        else
                        {
                            // The counter restarts from zero, so the stable readings must be
                            // consecutive.
                            iCountEq = 0;
                            pos1 = pos2;
                        }
                    }
                    else
                    {
                        bEq = true;
                    }

                    if (bEq)
                        DoSearchByGPS(gpsQuality, bCallBackRefreshDevicePosition, bRTK, dAngleA, dAngleB, dSearchWinAngleHA,
                                      dSearchWinAngleVA);
                    else
                        Thread.Sleep(1000);

                }
                else
                    bEq = true;
            } while (!m_bStopOperation && (!bEq));
        }

        private void DoSearchByGPS(GPSFixQuality quality, bool bGoodAccuracy, bool bGoodDistance, double dHAgps,
                                    double dVAgps, double dSearchWinAngleHA, double dSearchWinAngleVA)
        {
            // With an RTK fixed solution both GPS angles are trusted. The instrument turns to that
            // HA and VA and then tries to lock. Lower fix qualities take the slower search path
            // below.
            if ((quality == GPSFixQuality.fqRTKFixed) && (!m_bStopOperation))
            {
                PositioningAbsolute(dHAgps, dVAgps);
                TryToLock();
            }
            else
            {
                if (m_ActivityLockPrismByGPS != null)
                    m_ActivityLockPrismByGPS.RunOnUiThread(() =>
                                                               MIRITIA.Core.Toast.
                                                                   MakeText(
                                                                       m_ActivityLockPrismByGPS,
                                                                        strList
                                                                           [17], ToastLength.Short).Show());
                if (!m_bStopOperation)
                {
                    // The GPS horizontal direction is passed to the instrument before any move or
                    // search, on both branches below.
                    SetHADirection(dHAgps);

                    //si hay buena estabilidad puede mover, si no...no herí a case que no tiene G50 como Nikon
                    if (IsPowerSearch && (bGoodAccuracy) && (bGoodDistance) ||
                            !IsPowerSearch)
                    {
                        PositioningAbsolute(dHAgps);
                        
                    }

                    // The search window angles come from the OnSmartPole handler. Whether and how
                    // they are used is decided by the subclass.
                    SearchPrism_GPSQualityNotFixed(bGoodAccuracy, bGoodDistance, dSearchWinAngleHA, dSearchWinAngleVA);
                }
            }
        }



        /// <summary>
        /// Search prism when GPS is not SS FIX
        /// </summary>
        /// <param name="bGoodAccuracy"></param>
        /// <param name="bGoodDistance"></param>
        /// <param name="dSearchWinAngleHA"></param>
        /// <param name="dSearchWinAngleVA"></param>
        protected virtual void SearchPrism_GPSQualityNotFixed(bool bGoodAccuracy, bool bGoodDistance, double dSearchWinAngleHA, double dSearchWinAngleVA)
        {
            
        }

    }
}
