/*
 * Defines the shared base for GNSS receivers reached over Bluetooth, Bluetooth LE, USB, a compass
 * port or a simulation file. Each instance holds one Serial port, a GPS_Data store and, when
 * needed, an NTRIP client and an Android mock location provider. Derived classes start the link
 * through StartDeviceConnection and feed parsed receiver output into the protected Set* helpers,
 * which update GPS_Data and raise the public events. They also override the many virtual hooks,
 * whose base versions do nothing, return false or only keep state in fields. RTCM 3 byte streams
 * go through ProcessRTCM31, which splits them into frames and decodes message types 1021, 1023 and
 * 1025 into datum, grid and projection parameters that are passed on by event. Localized messages
 * live in one static string table that the first constructed receiver fills for all instances.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;

using MIRITIA.Communication;
using MIRITIA.Core;

using Android.Content;
using Android.Content.PM;
using Android.App;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Util;
using Android.Net;
using System.Net.NetworkInformation;

namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// The delegates below give the signatures of the receiver's public events; each private
    /// handler field in the Events region holds a combined delegate of one of these types, or null
    /// when nobody subscribed.
    /// </summary>
    public delegate void OnGPSConnectedEventHandler(string sReceiver);
    public delegate void OnGPSEventHandler();
    public delegate void OnGPSQualityChangedEventHandler(GPSFixQuality quality);
    public delegate void OnGPSCheckQualityChangedEventHandler(bool bQualityCheck);
    public delegate void OnGPSProgressEventHandler(int iProgress);
    public delegate void OnGPSReconnectingEventHandler();
    public delegate void OnGPSErrorMessageEventHandler(string sMessage);
    public delegate void OnGPSRTCM1021EventHandler(RTCM1021 rtcm1021);
    public delegate void OnGPSRTCM1023EventHandler(RTCM1023 rtcm1023);
    public delegate void OnGPSRTCM1025EventHandler(RTCM1025 rtcm1025);
    /// <summary>
    /// SetStrings stores the array returned by this delegate unchanged in strList, so its entries
    /// are read by GPSMessages index exactly like the built-in English table.
    /// </summary>
    public delegate string[] OnLanguageStringsEventHandlerGPS();

    /// <summary>
    /// StartDeviceConnection is the only abstract member; every other member has a base behaviour
    /// that is a no-op, a false, empty or -1 result, or plain bookkeeping in the fields below.
    /// </summary>
    public abstract class GPSReceiver
    {
        /// <summary>
        /// Static hook shared by all receivers and read only by SetStrings while strList is still
        /// null, so it takes effect only if assigned before the first receiver is constructed.
        /// </summary>
        public static OnLanguageStringsEventHandlerGPS ProcLanguageLoadStrings;
        /// <summary>
        /// Android context handed to every port constructor in OpenPort and to the
        /// MockLocationProvider created by StartMockLocation.
        /// </summary>
        protected Context m_context;

        /// <summary>
        /// The single active transport. OpenPort replaces it, DisposeDevice closes, disposes and
        /// nulls it, while DisconnectDevice only closes it and detaches the handlers, so the object
        /// stays referenced afterwards.
        /// </summary>
        protected Serial m_Port;
        /// <summary>
        /// Cleared by DisposeDevice and DisconnectDevice; this class never sets it to true, so
        /// derived classes own that transition.
        /// </summary>
        protected bool m_bOpenPort;
        /// <summary>
        /// Starts false and is not set true anywhere in this class. It gates GPSConnected,
        /// GPSDisconnected, the configuration step in DeviceConnectionCompleted, CheckExpireDate
        /// and IsConnected.
        /// </summary>
        protected bool m_bConnected;
        protected bool m_bConnecting;
        /// <summary>
        /// Set by ConnectDevice and consumed by DeviceConnectionCompleted, which clears it on every
        /// call; being private, derived classes cannot change it directly.
        /// </summary>
        private bool m_bConfigure;

        /// <summary>
        /// Reported by PollingActive; the base class only initializes it and changes it in
        /// StopPolling.
        /// </summary>
        protected bool m_bPollingActive;
        protected bool m_bAutoPolling;
        /// <summary>
        /// Returned by GetPollingRequest and starts at prNone; the base SetPollingRequest and
        /// StartPolling leave it untouched.
        /// </summary>
        protected GPSPollingRequest m_pollRequest;
        /// <summary>
        /// Assigned only in the constructor. The protected Set* helpers, InvalidatePosition and
        /// GetBaseData dereference it without a null check, so it must stay non-null for the life
        /// of the receiver.
        /// </summary>
        protected GPS_Data m_GPSData;
        /// <summary>
        /// Public and read without null checks: it supplies the port settings in OpenPort, the
        /// NTRIP server and mountpoint, the RTK device, the instrument type and the RTCM1025 switch
        /// used by ProcessRTCM31.
        /// </summary>
        public InstrumentProfileGPS GPSProfile;

        /// <summary>
        /// Both strings start empty in the constructor and are only exposed through
        /// LastErrorMessage and SerialReceiver.
        /// </summary>
        protected string m_sLastErrorMessage;
        protected string m_sReceiverSerial;

        /// <summary>
        /// Whether a usage limit applies; when false, Expired returns false without looking at
        /// either date.
        /// </summary>
        protected bool m_bExpireDate;
        /// <summary>
        /// The limit date, refreshed by GetExpireDate; the constructor sets it to the current time
        /// until then.
        /// </summary>
        protected DateTime m_dateExpire;
        /// <summary>
        /// The receiver's own notion of "now", written by GetCurrentDate and compared against
        /// m_dateExpire in Expired.
        /// </summary>
        protected DateTime m_dateCurrent;

        /// <summary>
        /// File logging and point logging are tracked independently, so both can be true at once,
        /// for example after RestartStaticLogData.
        /// </summary>
        protected bool m_bFileLogging;
        protected bool m_bPointLogging;
        /// <summary>
        /// Set only by StartFileLogging and read by LoggingFileTime.
        /// </summary>
        DateTime m_dtLoggingFileStartTime;
        /// <summary>
        /// Start of the current point occupation, written by StartPointLogging,
        /// RestartStaticLogData or the StartLoggingTime setter.
        /// </summary>
        DateTime m_dtLoggingStartTime;
        /// <summary>
        /// Occupation target in seconds, since LoggingCompleted compares it with
        /// LoggingTimeSeconds; zero or negative means the time rule never completes the occupation.
        /// </summary>
        short m_iLoggingOccupationTime;

        /// <summary>
        /// Exposed read-only through TiltOnBoard; only derived classes can turn it on.
        /// </summary>
        protected bool m_bTiltOnBoard;
        protected bool m_bUseCompass;
        // Offset between antenna phase center and bottom of pole
        protected double m_OffsetAntenna;
        /// <summary>
        /// Constellation capability flags reported by SupportBEIDOU and SupportGALILEO; both start
        /// false here.
        /// </summary>
        protected bool m_bSupportBeidou;
        protected bool m_bSupportGalileo;
        /// <summary>
        /// Holds the position routine currently in effect: SetPosition normally, SetPositionMock
        /// while a mock location provider is active. StartMockLocation and StopMockLocation switch
        /// it.
        /// </summary>
        protected SetPosition m_SetPosition;

        /// <summary>
        /// Created on demand by OpenNTRIPConnection or DownloadNTRIPMountpointsList and released by
        /// CloseNTRIPConnection; null means no NTRIP client exists.
        /// </summary>
        protected NTRIPConnection m_ntrip;
        /// <summary>
        /// Non-null exactly while mock location is active, which is what MockLocationActive tests.
        /// </summary>
        protected MockLocationProvider m_MockLocation;

        /// <summary>
        /// Plain flag stored and returned by MainInstrument; nothing else in this class reads it.
        /// </summary>
        private bool m_bMainInstrument;
        /// <summary>
        /// Static table shared by every receiver; SetStrings fills it once and later constructions
        /// reuse it.
        /// </summary>
        public static string[] strList;

        #region Events
        /// <summary>
        /// Backing delegates for the events below. The raise helpers test these fields for null and
        /// invoke them directly, so a null field simply means no subscriber and nothing is raised.
        /// </summary>
        private Serial.EventHandler_OnReceivedData m_onReceivedData;
        private OnGPSConnectedEventHandler m_onGPSConnected;
        private OnGPSEventHandler m_onGPSDisconnected;
        private OnGPSEventHandler m_onGPSNotFound;
        private OnGPSEventHandler m_onGPSConfigurationCompleted;
        private OnGPSEventHandler m_onGPSConfigurationError;
        private OnGPSQualityChangedEventHandler m_onGPSQualityChanged;
        private OnGPSCheckQualityChangedEventHandler m_onGPSCheckQualityChanged;
        private OnGPSProgressEventHandler m_onGPSProgress;
        private OnGPSReconnectingEventHandler m_onGPSReconnecting;
        private OnGPSErrorMessageEventHandler m_onGPSErrorMessage;
        private OnGPSRTCM1021EventHandler m_onGPSRTCM1021;
        private OnGPSRTCM1023EventHandler m_onGPSRTCM1023;
        private OnGPSRTCM1025EventHandler m_onGPSRTCM1025;
        private EventHandler m_onConnectionLost;

        /// <summary>
        /// Protected so only derived classes can subscribe; m_Port_OnReceivedData forwards every
        /// buffer from the port to these handlers.
        /// </summary>
        protected event Serial.EventHandler_OnReceivedData OnReceivedData
        {
            add
            {
                // Lock-free subscribe: read the current list, build a new combined delegate, and
                // publish it only if the field still holds the list that was read. If another
                // thread changed it meanwhile, CompareExchange returns the newer list and the loop
                // retries with it, so no concurrent add is lost.
                Serial.EventHandler_OnReceivedData eventHandler_OnReceivedData = this.m_onReceivedData;
                Serial.EventHandler_OnReceivedData eventHandler_OnReceivedData2;
                do
                {
                    eventHandler_OnReceivedData2 = eventHandler_OnReceivedData;
                    Serial.EventHandler_OnReceivedData value2 = (Serial.EventHandler_OnReceivedData)Delegate.Combine(eventHandler_OnReceivedData2, value);
                    eventHandler_OnReceivedData = Interlocked.CompareExchange<Serial.EventHandler_OnReceivedData>(ref this.m_onReceivedData, value2, eventHandler_OnReceivedData2);
                }
                while ((object)eventHandler_OnReceivedData != (object)eventHandler_OnReceivedData2);
            }
            remove
            {
                // Same retry loop for removal. Delegate.Remove drops the last matching occurrence,
                // leaves the list unchanged if the handler is absent, and yields null when the
                // last handler goes.
                Serial.EventHandler_OnReceivedData eventHandler_OnReceivedData = this.m_onReceivedData;
                Serial.EventHandler_OnReceivedData eventHandler_OnReceivedData2;
                do
                {
                    eventHandler_OnReceivedData2 = eventHandler_OnReceivedData;
                    Serial.EventHandler_OnReceivedData value2 = (Serial.EventHandler_OnReceivedData)Delegate.Remove(eventHandler_OnReceivedData2, value);
                    eventHandler_OnReceivedData = Interlocked.CompareExchange<Serial.EventHandler_OnReceivedData>(ref this.m_onReceivedData, value2, eventHandler_OnReceivedData2);
                }
                while ((object)eventHandler_OnReceivedData != (object)eventHandler_OnReceivedData2);
            }
        }
        /// <summary>
        /// Raised by GPSConnected with the receiver description, and only while m_bConnected is
        /// true. All events below use the same compare-and-swap accessors.
        /// </summary>
        public event OnGPSConnectedEventHandler OnGPSConnected
        {
            add
            {
                OnGPSConnectedEventHandler onGPSConnectedEventHandler = this.m_onGPSConnected;
                OnGPSConnectedEventHandler onGPSConnectedEventHandler2;
                do
                {
                    onGPSConnectedEventHandler2 = onGPSConnectedEventHandler;
                    OnGPSConnectedEventHandler value2 = (OnGPSConnectedEventHandler)Delegate.Combine(onGPSConnectedEventHandler2, value);
                    onGPSConnectedEventHandler = Interlocked.CompareExchange<OnGPSConnectedEventHandler>(ref this.m_onGPSConnected, value2, onGPSConnectedEventHandler2);
                }
                while ((object)onGPSConnectedEventHandler != (object)onGPSConnectedEventHandler2);
            }
            remove
            {
                OnGPSConnectedEventHandler onGPSConnectedEventHandler = this.m_onGPSConnected;
                OnGPSConnectedEventHandler onGPSConnectedEventHandler2;
                do
                {
                    onGPSConnectedEventHandler2 = onGPSConnectedEventHandler;
                    OnGPSConnectedEventHandler value2 = (OnGPSConnectedEventHandler)Delegate.Remove(onGPSConnectedEventHandler2, value);
                    onGPSConnectedEventHandler = Interlocked.CompareExchange<OnGPSConnectedEventHandler>(ref this.m_onGPSConnected, value2, onGPSConnectedEventHandler2);
                }
                while ((object)onGPSConnectedEventHandler != (object)onGPSConnectedEventHandler2);
            }
        }
        /// <summary>
        /// Raised by GPSDisconnected only while m_bConnected is still true; if a derived class
        /// clears the flag first, subscribers are not told.
        /// </summary>
        public event OnGPSEventHandler OnGPSDisconnected
        {
            add
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSDisconnected;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Combine(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSDisconnected, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
            remove
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSDisconnected;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Remove(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSDisconnected, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
        }
        /// <summary>
        /// Raised unconditionally by GPSNotFound.
        /// </summary>
        public event OnGPSEventHandler OnGPSNotFound
        {
            add
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSNotFound;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Combine(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSNotFound, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
            remove
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSNotFound;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Remove(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSNotFound, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
        }
        /// <summary>
        /// Raised by GPSConfigurationCompleted(true); the false case raises OnGPSConfigurationError
        /// instead, so each call raises at most one of the two.
        /// </summary>
        public event OnGPSEventHandler OnGPSConfigurationCompleted
        {
            add
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSConfigurationCompleted;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Combine(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSConfigurationCompleted, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
            remove
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSConfigurationCompleted;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Remove(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSConfigurationCompleted, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
        }
        /// <summary>
        /// Counterpart of OnGPSConfigurationCompleted, raised by GPSConfigurationCompleted(false).
        /// </summary>
        public event OnGPSEventHandler OnGPSConfigurationError
        {
            add
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSConfigurationError;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Combine(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSConfigurationError, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
            remove
            {
                OnGPSEventHandler onGPSEventHandler = this.m_onGPSConfigurationError;
                OnGPSEventHandler onGPSEventHandler2;
                do
                {
                    onGPSEventHandler2 = onGPSEventHandler;
                    OnGPSEventHandler value2 = (OnGPSEventHandler)Delegate.Remove(onGPSEventHandler2, value);
                    onGPSEventHandler = Interlocked.CompareExchange<OnGPSEventHandler>(ref this.m_onGPSConfigurationError, value2, onGPSEventHandler2);
                }
                while ((object)onGPSEventHandler != (object)onGPSEventHandler2);
            }
        }
        /// <summary>
        /// Raised by SetQuality only when the new fix quality differs from the stored one, so
        /// repeated identical qualities produce no events.
        /// </summary>
        public event OnGPSQualityChangedEventHandler OnGPSQualityChanged
        {
            add
            {
                OnGPSQualityChangedEventHandler onGPSQualityChangedEventHandler = this.m_onGPSQualityChanged;
                OnGPSQualityChangedEventHandler onGPSQualityChangedEventHandler2;
                do
                {
                    onGPSQualityChangedEventHandler2 = onGPSQualityChangedEventHandler;
                    OnGPSQualityChangedEventHandler value2 = (OnGPSQualityChangedEventHandler)Delegate.Combine(onGPSQualityChangedEventHandler2, value);
                    onGPSQualityChangedEventHandler = Interlocked.CompareExchange<OnGPSQualityChangedEventHandler>(ref this.m_onGPSQualityChanged, value2, onGPSQualityChangedEventHandler2);
                }
                while ((object)onGPSQualityChangedEventHandler != (object)onGPSQualityChangedEventHandler2);
            }
            remove
            {
                OnGPSQualityChangedEventHandler onGPSQualityChangedEventHandler = this.m_onGPSQualityChanged;
                OnGPSQualityChangedEventHandler onGPSQualityChangedEventHandler2;
                do
                {
                    onGPSQualityChangedEventHandler2 = onGPSQualityChangedEventHandler;
                    OnGPSQualityChangedEventHandler value2 = (OnGPSQualityChangedEventHandler)Delegate.Remove(onGPSQualityChangedEventHandler2, value);
                    onGPSQualityChangedEventHandler = Interlocked.CompareExchange<OnGPSQualityChangedEventHandler>(ref this.m_onGPSQualityChanged, value2, onGPSQualityChangedEventHandler2);
                }
                while ((object)onGPSQualityChangedEventHandler != (object)onGPSQualityChangedEventHandler2);
            }
        }
        /// <summary>
        /// Not raised in this class. SetPosition hands the delegate as it is at call time to
        /// GPS_Data.SetPosition, so a subscription made afterwards is not seen by that particular
        /// call.
        /// </summary>
        public event OnGPSCheckQualityChangedEventHandler OnGPSCheckQualityChanged
        {
            add
            {
                OnGPSCheckQualityChangedEventHandler onGPSCheckQualityChangedEventHandler = this.m_onGPSCheckQualityChanged;
                OnGPSCheckQualityChangedEventHandler onGPSCheckQualityChangedEventHandler2;
                do
                {
                    onGPSCheckQualityChangedEventHandler2 = onGPSCheckQualityChangedEventHandler;
                    OnGPSCheckQualityChangedEventHandler value2 = (OnGPSCheckQualityChangedEventHandler)Delegate.Combine(onGPSCheckQualityChangedEventHandler2, value);
                    onGPSCheckQualityChangedEventHandler = Interlocked.CompareExchange<OnGPSCheckQualityChangedEventHandler>(ref this.m_onGPSCheckQualityChanged, value2, onGPSCheckQualityChangedEventHandler2);
                }
                while ((object)onGPSCheckQualityChangedEventHandler != (object)onGPSCheckQualityChangedEventHandler2);
            }
            remove
            {
                OnGPSCheckQualityChangedEventHandler onGPSCheckQualityChangedEventHandler = this.m_onGPSCheckQualityChanged;
                OnGPSCheckQualityChangedEventHandler onGPSCheckQualityChangedEventHandler2;
                do
                {
                    onGPSCheckQualityChangedEventHandler2 = onGPSCheckQualityChangedEventHandler;
                    OnGPSCheckQualityChangedEventHandler value2 = (OnGPSCheckQualityChangedEventHandler)Delegate.Remove(onGPSCheckQualityChangedEventHandler2, value);
                    onGPSCheckQualityChangedEventHandler = Interlocked.CompareExchange<OnGPSCheckQualityChangedEventHandler>(ref this.m_onGPSCheckQualityChanged, value2, onGPSCheckQualityChangedEventHandler2);
                }
                while ((object)onGPSCheckQualityChangedEventHandler != (object)onGPSCheckQualityChangedEventHandler2);
            }
        }
        /// <summary>
        /// Raised by SetProgress with whatever value the caller passes; no range is enforced here.
        /// </summary>
        public event OnGPSProgressEventHandler OnGPSProgress
        {
            add
            {
                OnGPSProgressEventHandler onGPSProgressEventHandler = this.m_onGPSProgress;
                OnGPSProgressEventHandler onGPSProgressEventHandler2;
                do
                {
                    onGPSProgressEventHandler2 = onGPSProgressEventHandler;
                    OnGPSProgressEventHandler value2 = (OnGPSProgressEventHandler)Delegate.Combine(onGPSProgressEventHandler2, value);
                    onGPSProgressEventHandler = Interlocked.CompareExchange<OnGPSProgressEventHandler>(ref this.m_onGPSProgress, value2, onGPSProgressEventHandler2);
                }
                while ((object)onGPSProgressEventHandler != (object)onGPSProgressEventHandler2);
            }
            remove
            {
                OnGPSProgressEventHandler onGPSProgressEventHandler = this.m_onGPSProgress;
                OnGPSProgressEventHandler onGPSProgressEventHandler2;
                do
                {
                    onGPSProgressEventHandler2 = onGPSProgressEventHandler;
                    OnGPSProgressEventHandler value2 = (OnGPSProgressEventHandler)Delegate.Remove(onGPSProgressEventHandler2, value);
                    onGPSProgressEventHandler = Interlocked.CompareExchange<OnGPSProgressEventHandler>(ref this.m_onGPSProgress, value2, onGPSProgressEventHandler2);
                }
                while ((object)onGPSProgressEventHandler != (object)onGPSProgressEventHandler2);
            }
        }
        /// <summary>
        /// Raised by GPSReconnecting.
        /// </summary>
        public event OnGPSReconnectingEventHandler OnGPSReconnecting
        {
            add
            {
                OnGPSReconnectingEventHandler onGPSReconnectingEventHandler = this.m_onGPSReconnecting;
                OnGPSReconnectingEventHandler onGPSReconnectingEventHandler2;
                do
                {
                    onGPSReconnectingEventHandler2 = onGPSReconnectingEventHandler;
                    OnGPSReconnectingEventHandler value2 = (OnGPSReconnectingEventHandler)Delegate.Combine(onGPSReconnectingEventHandler2, value);
                    onGPSReconnectingEventHandler = Interlocked.CompareExchange<OnGPSReconnectingEventHandler>(ref this.m_onGPSReconnecting, value2, onGPSReconnectingEventHandler2);
                }
                while ((object)onGPSReconnectingEventHandler != (object)onGPSReconnectingEventHandler2);
            }
            remove
            {
                OnGPSReconnectingEventHandler onGPSReconnectingEventHandler = this.m_onGPSReconnecting;
                OnGPSReconnectingEventHandler onGPSReconnectingEventHandler2;
                do
                {
                    onGPSReconnectingEventHandler2 = onGPSReconnectingEventHandler;
                    OnGPSReconnectingEventHandler value2 = (OnGPSReconnectingEventHandler)Delegate.Remove(onGPSReconnectingEventHandler2, value);
                    onGPSReconnectingEventHandler = Interlocked.CompareExchange<OnGPSReconnectingEventHandler>(ref this.m_onGPSReconnecting, value2, onGPSReconnectingEventHandler2);
                }
                while ((object)onGPSReconnectingEventHandler != (object)onGPSReconnectingEventHandler2);
            }
        }
        /// <summary>
        /// Raised by GPSErrorMessage with the caller's text.
        /// </summary>
        public event OnGPSErrorMessageEventHandler OnGPSErrorMessage
        {
            add
            {
                OnGPSErrorMessageEventHandler onGPSErrorMessageEventHandler = this.m_onGPSErrorMessage;
                OnGPSErrorMessageEventHandler onGPSErrorMessageEventHandler2;
                do
                {
                    onGPSErrorMessageEventHandler2 = onGPSErrorMessageEventHandler;
                    OnGPSErrorMessageEventHandler value2 = (OnGPSErrorMessageEventHandler)Delegate.Combine(onGPSErrorMessageEventHandler2, value);
                    onGPSErrorMessageEventHandler = Interlocked.CompareExchange<OnGPSErrorMessageEventHandler>(ref this.m_onGPSErrorMessage, value2, onGPSErrorMessageEventHandler2);
                }
                while ((object)onGPSErrorMessageEventHandler != (object)onGPSErrorMessageEventHandler2);
            }
            remove
            {
                OnGPSErrorMessageEventHandler onGPSErrorMessageEventHandler = this.m_onGPSErrorMessage;
                OnGPSErrorMessageEventHandler onGPSErrorMessageEventHandler2;
                do
                {
                    onGPSErrorMessageEventHandler2 = onGPSErrorMessageEventHandler;
                    OnGPSErrorMessageEventHandler value2 = (OnGPSErrorMessageEventHandler)Delegate.Remove(onGPSErrorMessageEventHandler2, value);
                    onGPSErrorMessageEventHandler = Interlocked.CompareExchange<OnGPSErrorMessageEventHandler>(ref this.m_onGPSErrorMessage, value2, onGPSErrorMessageEventHandler2);
                }
                while ((object)onGPSErrorMessageEventHandler != (object)onGPSErrorMessageEventHandler2);
            }
        }
        /// <summary>
        /// Raised through SetRTCM1021DatumParameters after ProcessRTCM31 decodes a 1021 frame
        /// successfully.
        /// </summary>
        public event OnGPSRTCM1021EventHandler OnGPSRTCM1021
        {
            add
            {
                OnGPSRTCM1021EventHandler onGPSRTCM1021EventHandler = this.m_onGPSRTCM1021;
                OnGPSRTCM1021EventHandler onGPSRTCM1021EventHandler2;
                do
                {
                    onGPSRTCM1021EventHandler2 = onGPSRTCM1021EventHandler;
                    OnGPSRTCM1021EventHandler value2 = (OnGPSRTCM1021EventHandler)Delegate.Combine(onGPSRTCM1021EventHandler2, value);
                    onGPSRTCM1021EventHandler = Interlocked.CompareExchange<OnGPSRTCM1021EventHandler>(ref this.m_onGPSRTCM1021, value2, onGPSRTCM1021EventHandler2);
                }
                while ((object)onGPSRTCM1021EventHandler != (object)onGPSRTCM1021EventHandler2);
            }
            remove
            {
                OnGPSRTCM1021EventHandler onGPSRTCM1021EventHandler = this.m_onGPSRTCM1021;
                OnGPSRTCM1021EventHandler onGPSRTCM1021EventHandler2;
                do
                {
                    onGPSRTCM1021EventHandler2 = onGPSRTCM1021EventHandler;
                    OnGPSRTCM1021EventHandler value2 = (OnGPSRTCM1021EventHandler)Delegate.Remove(onGPSRTCM1021EventHandler2, value);
                    onGPSRTCM1021EventHandler = Interlocked.CompareExchange<OnGPSRTCM1021EventHandler>(ref this.m_onGPSRTCM1021, value2, onGPSRTCM1021EventHandler2);
                }
                while ((object)onGPSRTCM1021EventHandler != (object)onGPSRTCM1021EventHandler2);
            }
        }
        /// <summary>
        /// Raised by SetRTCM1023, both from ProcessRTCM31 and from any outside caller, since that
        /// method is public.
        /// </summary>
        public event OnGPSRTCM1023EventHandler OnGPSRTCM1023
        {
            add
            {
                OnGPSRTCM1023EventHandler onGPSRTCM1023EventHandler = this.m_onGPSRTCM1023;
                OnGPSRTCM1023EventHandler onGPSRTCM1023EventHandler2;
                do
                {
                    onGPSRTCM1023EventHandler2 = onGPSRTCM1023EventHandler;
                    OnGPSRTCM1023EventHandler value2 = (OnGPSRTCM1023EventHandler)Delegate.Combine(onGPSRTCM1023EventHandler2, value);
                    onGPSRTCM1023EventHandler = Interlocked.CompareExchange<OnGPSRTCM1023EventHandler>(ref this.m_onGPSRTCM1023, value2, onGPSRTCM1023EventHandler2);
                }
                while ((object)onGPSRTCM1023EventHandler != (object)onGPSRTCM1023EventHandler2);
            }
            remove
            {
                OnGPSRTCM1023EventHandler onGPSRTCM1023EventHandler = this.m_onGPSRTCM1023;
                OnGPSRTCM1023EventHandler onGPSRTCM1023EventHandler2;
                do
                {
                    onGPSRTCM1023EventHandler2 = onGPSRTCM1023EventHandler;
                    OnGPSRTCM1023EventHandler value2 = (OnGPSRTCM1023EventHandler)Delegate.Remove(onGPSRTCM1023EventHandler2, value);
                    onGPSRTCM1023EventHandler = Interlocked.CompareExchange<OnGPSRTCM1023EventHandler>(ref this.m_onGPSRTCM1023, value2, onGPSRTCM1023EventHandler2);
                }
                while ((object)onGPSRTCM1023EventHandler != (object)onGPSRTCM1023EventHandler2);
            }
        }
        /// <summary>
        /// Raised by SetRTCM1025; ProcessRTCM31 decodes 1025 frames only when
        /// GPSProfile.RTKSettings.RTCM1025 is enabled.
        /// </summary>
        public event OnGPSRTCM1025EventHandler OnGPSRTCM1025
        {
            add
            {
                OnGPSRTCM1025EventHandler onGPSRTCM1025EventHandler = this.m_onGPSRTCM1025;
                OnGPSRTCM1025EventHandler onGPSRTCM1025EventHandler2;
                do
                {
                    onGPSRTCM1025EventHandler2 = onGPSRTCM1025EventHandler;
                    OnGPSRTCM1025EventHandler value2 = (OnGPSRTCM1025EventHandler)Delegate.Combine(onGPSRTCM1025EventHandler2, value);
                    onGPSRTCM1025EventHandler = Interlocked.CompareExchange<OnGPSRTCM1025EventHandler>(ref this.m_onGPSRTCM1025, value2, onGPSRTCM1025EventHandler2);
                }
                while ((object)onGPSRTCM1025EventHandler != (object)onGPSRTCM1025EventHandler2);
            }
            remove
            {
                OnGPSRTCM1025EventHandler onGPSRTCM1025EventHandler = this.m_onGPSRTCM1025;
                OnGPSRTCM1025EventHandler onGPSRTCM1025EventHandler2;
                do
                {
                    onGPSRTCM1025EventHandler2 = onGPSRTCM1025EventHandler;
                    OnGPSRTCM1025EventHandler value2 = (OnGPSRTCM1025EventHandler)Delegate.Remove(onGPSRTCM1025EventHandler2, value);
                    onGPSRTCM1025EventHandler = Interlocked.CompareExchange<OnGPSRTCM1025EventHandler>(ref this.m_onGPSRTCM1025, value2, onGPSRTCM1025EventHandler2);
                }
                while ((object)onGPSRTCM1025EventHandler != (object)onGPSRTCM1025EventHandler2);
            }
        }
        /// <summary>
        /// Raised by DoConnectionLost with this receiver as sender and a null EventArgs, so
        /// handlers must not dereference the second argument.
        /// </summary>
        public event EventHandler OnConnectionLost
        {
            add
            {
                EventHandler eventHandler = this.m_onConnectionLost;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.m_onConnectionLost, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = this.m_onConnectionLost;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.m_onConnectionLost, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
        }
        #endregion

        /// <summary>
        /// Only prepares state; no port is opened here. ConnectDevice and the derived
        /// StartDeviceConnection do that later.
        /// </summary>
        public GPSReceiver(Context context, InstrumentProfileGPS profile, BubblePosition bubblePos)
        {
            // Runs before anything else so the shared message table exists before any field setup
            // or message lookup.
            SetStrings();

            m_context = context;
            GPSProfile = profile;
            m_bConnected = false;
            m_bConnecting = false;
            m_bConfigure = false;
            m_bPollingActive = false;
            m_bAutoPolling = false;
            m_pollRequest = GPSPollingRequest.prNone;

            // The only place m_GPSData is created; the bubble position is handed straight to
            // GPS_Data.
            m_GPSData = new GPS_Data(bubblePos);
            m_Port = null;

            m_sLastErrorMessage = "";
            m_sReceiverSerial = "";

            m_bFileLogging = false;
            m_bPointLogging = false;
            m_iLoggingOccupationTime = 0;

            m_bExpireDate = false;
            // m_dateExpire gets a placeholder of the current time until GetExpireDate runs;
            // m_dateCurrent gets the default DateTime, that is DateTime.MinValue.
            m_dateExpire = DateTime.Now;
            m_dateCurrent = new DateTime();

            m_onReceivedData = null;

            m_bTiltOnBoard = false;
            m_bUseCompass = false;
            m_OffsetAntenna = 0;
            m_bSupportBeidou = false;
            m_bSupportGalileo = false;

            m_bMainInstrument = false;

            m_ntrip = null;
            m_MockLocation = null;
            // Normal position routine; StartMockLocation swaps in SetPositionMock and
            // StopMockLocation restores this one.
            m_SetPosition = SetPosition;
        }

        /// <summary>
        /// Finalizers run on the finalizer thread, so DisposeDevice gets false here to tell the
        /// port this is not an explicit dispose.
        /// </summary>
        ~GPSReceiver()
        {
            DisposeDevice(false);
        }

        public bool MainInstrument
        {
            set { m_bMainInstrument = value; }
            get { return m_bMainInstrument; }
        }

        /// <summary>
        /// Close runs before Dispose and the reference is nulled afterwards, so IsConnected reads
        /// false from then on. Unlike DisconnectDevice, this does not detach the port handlers or
        /// close NTRIP.
        /// </summary>
        public virtual void DisposeDevice(bool bFinalDispose)
        {
            if (m_Port != null)
            {
                m_Port.Close();
                m_Port.Dispose(bFinalDispose);
                m_Port = null;
                m_bOpenPort = false;
            }
        }

        #region InstrumentConfig

        /// <summary>
        /// Base receivers report success without doing anything; derived classes with a tilt sensor
        /// override it.
        /// </summary>
        public virtual bool CalibrateTiltSensor()
        {
            return true;
        }

        public bool TiltOnBoard
        {
            get { return m_bTiltOnBoard; }
        }

        /// <summary>
        /// Virtual so a derived receiver can forward the setting to hardware; the base only stores
        /// it.
        /// </summary>
        public virtual bool UseCompass
        {
            set { m_bUseCompass = value; }
            get { return m_bUseCompass; }
        }

        #endregion InstrumentConfig

        #region Device Management

        /// <summary>
        /// Chooses the Serial implementation from GPSProfile.ComSettings.PortType, opens it with
        /// those settings and hooks the four port callbacks. The result is the value of Open, or
        /// false for unsupported cases.
        /// </summary>
        protected virtual bool OpenPort()
        {
            bool bOpen = false;

            // An earlier port that is still open is closed before a new object takes its place.
            if (m_Port != null)
            {
                if (m_Port.IsOpen)
                    m_Port.Close();
            }
            switch (GPSProfile.ComSettings.PortType)
            {
                case PortType.BlueTooth:
                    m_Port = new Bluetooth(m_context);
                    bOpen = m_Port.Open(GPSProfile.ComSettings);
                    break;
                case PortType.Compass:
                    m_Port = new CompassPort(m_context);
                    bOpen = m_Port.Open(GPSProfile.ComSettings);
                    break;
                case PortType.File:
                    m_Port = new FileSimulation(m_context);
                    bOpen = m_Port.Open(GPSProfile.ComSettings);
                    break;
                case PortType.BlueToothLE:
                    // Bluetooth LE needs Android API level 18 or higher; on older systems no new
                    // port is created and bOpen stays false.
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 18)
                    {
                        m_Port = new BluetoothLEService(m_context);
                        ((BluetoothLEService)m_Port).GattCallback = new BluetoothGattCallbackBase((BluetoothLEService)m_Port);
                        bOpen = m_Port.Open(GPSProfile.ComSettings);
                    }
                    break;
                case PortType.Usb_Serial:
                case PortType.Usb_Bluetooth:
                    // USB serial and USB Bluetooth share USBPort and are only tried when the
                    // static USBPort.AllowUSBConnection allows it; otherwise the method reports
                    // failure.
                    if (USBPort.AllowUSBConnection)
                    {
                        m_Port = new USBPort(m_context);
                        bOpen = m_Port.Open(GPSProfile.ComSettings);
                    }
                    else
                        bOpen = false;
                    break;
            }
            // Handlers are attached whenever m_Port holds an object, whether or not Open
            // succeeded.
            if (m_Port != null)
            {
                m_Port.OnReceivedData += new Serial.EventHandler_OnReceivedData(m_Port_OnReceivedData);
                m_Port.OnCheckEndReceive += new Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceive);
                m_Port.OnTimeout += new Serial.EventHandler_OnTimeout(m_Port_OnTimeout);
                m_Port.OnConnectionLost += new EventHandler(m_Port_OnConnectionLost);
            }

            return bOpen;
        }

        /// <summary>
        /// Stores the configure request before calling the derived start, because
        /// DeviceConnectionCompleted reads and then clears it. ConnectDevice(true) followed by a
        /// successful connection therefore resets data and configures the receiver once.
        /// </summary>
        public void ConnectDevice(bool bConfigure)
        {
            m_bConfigure = bConfigure;
            StartDeviceConnection();
        }
        /// <summary>
        /// The only abstract member; it must establish the link and is the step between
        /// ConnectDevice and DeviceConnectionCompleted.
        /// </summary>
        protected abstract void StartDeviceConnection();

        /// <summary>
        /// Finishes a connection attempt. When connected and configuration was requested, it resets
        /// all data and then configures, so stale values from a previous session do not mix with
        /// the new configuration; ConfigureReceiver's result is ignored here.
        /// </summary>
        public void DeviceConnectionCompleted()
        {
            // Each call adds another copy of the antenna-height handler, and each DisconnectDevice
            // removes one copy.
            if (m_GPSData != null)
                m_GPSData.OnChangeAntennaHeight += new OnChangeAntennaHeight(m_GPSData_OnChangeAntennaHeight);
            if (m_bConnected)
            {
                if (m_bConfigure)
                {
                    ResetAllData();
                    ConfigureReceiver();
                }
            }
            // Cleared whether or not the connection succeeded, so a failed attempt does not leave
            // a pending configuration for the next one.
            m_bConfigure = false;
        }

        /// <summary>
        /// Closes NTRIP first, then detaches the antenna-height handler, closes the port and
        /// unhooks its callbacks. The port object itself stays in m_Port. Removal with new
        /// delegates works because delegates with the same target and method compare equal.
        /// </summary>
        public virtual void DisconnectDevice(bool bStopLog)
        {
            CloseNTRIPConnection();

            if (m_GPSData != null)
                m_GPSData.OnChangeAntennaHeight -= new OnChangeAntennaHeight(m_GPSData_OnChangeAntennaHeight);
            if (m_Port != null)
            {
                m_Port.Close();
                m_Port.OnReceivedData -= new Serial.EventHandler_OnReceivedData(m_Port_OnReceivedData);
                m_Port.OnCheckEndReceive -= new Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceive);
                m_Port.OnTimeout -= new Serial.EventHandler_OnTimeout(m_Port_OnTimeout);
                m_Port.OnConnectionLost -= new EventHandler(m_Port_OnConnectionLost);
            }
            m_bOpenPort = false;
        }

        /// <summary>
        /// Empty hook for derived classes; nothing in this class calls it.
        /// </summary>
        public virtual void BeforeCloseConnection()
        {
        }

        /// <summary>
        /// Raises OnGPSConnected only if m_bConnected is already true, so derived classes set the
        /// flag before calling this.
        /// </summary>
        public void GPSConnected(string sReceiver)
        {
            if (m_bConnected && m_onGPSConnected != null)
                m_onGPSConnected(sReceiver);
        }
        /// <summary>
        /// ResetAllData runs even when not connected, so calling this always clears GPS_Data while
        /// the event depends on the flag.
        /// </summary>
        public void GPSDisconnected()
        {
            if (m_bConnected && m_onGPSDisconnected != null)
                m_onGPSDisconnected();
            ResetAllData();
        }
        /// <summary>
        /// Raises OnGPSNotFound with no state check.
        /// </summary>
        internal void GPSNotFound()
        {
            if (m_onGPSNotFound != null)
                m_onGPSNotFound();
        }
        /// <summary>
        /// Maps a single status to one of two events: true raises completion and false raises the
        /// configuration error.
        /// </summary>
        internal void GPSConfigurationCompleted(bool bStatus)
        {
            if (bStatus)
            {
                if (m_onGPSConfigurationCompleted != null)
                    m_onGPSConfigurationCompleted();
            }
            else
            {
                if (m_onGPSConfigurationError != null)
                    m_onGPSConfigurationError();
            }
        }

        /// <summary>
        /// Raises OnGPSReconnecting with no state check.
        /// </summary>
        internal void GPSReconnecting()
        {
            if (m_onGPSReconnecting != null)
                m_onGPSReconnecting();
        }
        /// <summary>
        /// Raises OnGPSErrorMessage with the message passed in.
        /// </summary>
        internal void GPSErrorMessage(string sMessage)
        {
            if (m_onGPSErrorMessage != null)
                m_onGPSErrorMessage(sMessage);
        }


        /// <summary>
        /// Null-checked wrapper so callers need not test m_GPSData; it delegates the reset to
        /// GPS_Data.
        /// </summary>
        protected void ResetAllData()
        {
            if (m_GPSData != null)
                m_GPSData.ResetAllData();
        }

        /// <summary>
        /// Base receivers report that mountpoint connection is not possible; the parameter is
        /// ignored.
        /// </summary>
        public virtual bool ConnectMountpoint(bool bStartLoggingNMEA)
        {
            return false;
        }

        /// <summary>
        /// GPRS support is absent in the base: connecting returns false and disconnecting does
        /// nothing.
        /// </summary>
        public virtual bool ConnectGPRS()
        {
            return false;
        }
        public virtual void DisconnectGPRS()
        {
        }
        public virtual void StartNMEAOutput(TNMEAOutput nmeaoutput)
        {
        }

        /// <summary>
        /// SetTimeoutTemporary and ResetTimeout form a pair on the port; both are silent no-ops
        /// when no port exists.
        /// </summary>
        protected void SetTimeoutTemporary(int iTimeout)
        {
            if (m_Port != null)
                m_Port.SetTimeoutTemporary(iTimeout);
        }
        protected void ResetTimeout()
        {
            if (m_Port != null)
                m_Port.ResetTimeout();
        }
        /// <summary>
        /// Raises OnConnectionLost with this receiver as sender and a null EventArgs.
        /// </summary>
        internal void DoConnectionLost()
        {
            if (m_onConnectionLost != null)
                m_onConnectionLost(this, null);
        }
        /// <summary>
        /// Needs all three: a port object, the connected flag and the port's own Connected state.
        /// After DisposeDevice it is false because the port is null.
        /// </summary>
        public bool IsConnected
        {
            get { return m_Port != null && m_bConnected && m_Port.Connected; }
        }
        public bool Connecting
        {
            get { return m_bConnecting; }
        }


        /// <summary>
        /// Base receivers claim a GPRS link is up, so callers that test this before NTRIP work
        /// proceed.
        /// </summary>
        public virtual bool IsConnectedGPRS()
        {
            return true;
        }

        public GPS_Data GPSData
        {
            get { return m_GPSData; }
        }

        /// <summary>
        /// Called by DeviceConnectionCompleted; the base has nothing to configure and reports
        /// success.
        /// </summary>
        public virtual bool ConfigureReceiver()
        {
            return true;
        }

        /// <summary>
        /// Base receivers cannot start a base station: bErrorOnPPData is false and the call fails.
        /// </summary>
        public virtual bool StartBase(string sBaseName, double dAntHeight, GPSPosition posBase, string sPPFile, out bool bErrorOnPPData)
        {
            bErrorOnPPData = false;
            return false;
        }

        /// <summary>
        /// Base version leaves lst untouched and returns false.
        /// </summary>
        public virtual bool GetMountpointList(bool bFullSetup, List<Mountpoint> lst, bool bFastMode)
        {
            return false;
        }

        public virtual void ConfigureAutonomousMode()
        {
        }

        /// <summary>
        /// Raises OnGPSProgress with the value as given.
        /// </summary>
        internal void SetProgress(int iProgress)
        {
            if (m_onGPSProgress != null)
                m_onGPSProgress(iProgress);
        }
        /// <summary>
        /// Forwards raw port bytes to OnReceivedData subscribers; an override that does not call
        /// the base stops that forwarding.
        /// </summary>
        protected virtual void m_Port_OnReceivedData(byte[] data, int iLength)
        {
            if (m_onReceivedData != null)
                m_onReceivedData(data, iLength);
        }
        /// <summary>
        /// Base answer treats every received buffer as complete.
        /// </summary>
        protected virtual bool m_Port_OnCheckEndReceive(byte[] data, int iLength)
        {
            return true;
        }
        protected virtual void m_Port_OnTimeout()
        {
        }
        protected virtual void m_Port_OnConnectionLost(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Base receivers cannot reconnect, so the method returns false; AbortReconnect has nothing
        /// to stop.
        /// </summary>
        public virtual bool Reconnect()
        {
            return false;
        }
        public virtual void AbortReconnect()
        {
        }

        /// <summary>
        /// The polling hooks below do nothing in the base and leave m_pollRequest and
        /// m_bPollingActive unchanged.
        /// </summary>
        public virtual void StartPolling(GPSPollingRequest polReq)
        {
        }
        public virtual void PollingCovarianceFactors(bool bStartPolling)
        {
        }
        public virtual void PollingReferenceBase(bool bStartPolling)
        {
        }
        /// <summary>
        /// Base has no base-antenna information and returns an empty string.
        /// </summary>
        public virtual string PollingReferenceBaseAntennaType()
        {
            return "";
        }
        public virtual void SetPollingRequest(GPSPollingRequest polReq)
        {
        }
        public virtual void StartPollingDirectionSpeed()
        {
        }
        public virtual void StopPollingDirectionSpeed()
        {
        }

        public virtual GPSPollingRequest GetPollingRequest
        {
            get { return m_pollRequest; }
        }

        public virtual void StopPolling()
        {
            if (MockLocationActive)
                m_bPollingActive = true;
        }
        public virtual bool PollingActive
        {
            get 
            {
                return m_bPollingActive;
            }
        }
        /// <summary>
        /// Base has no NMEA log to pause, so it returns false and RestoreNMEAlog does nothing.
        /// </summary>
        public virtual bool PauseNMEAlog()
        {
            return false;
        }
        public virtual void RestoreNMEAlog()
        {
        }

        /// <summary>
        /// Only checks when a limit exists. An unreadable current date counts as expired; otherwise
        /// the whole-day difference between expiry and the receiver date decides.
        /// </summary>
        public bool Expired()
        {
            if (m_bExpireDate)
            {
                if (GetCurrentDate())
                {
                    TimeSpan daysOut = m_dateExpire.Subtract(m_dateCurrent);
                    // TimeSpan.Days truncates toward zero, so 12 hours past the limit gives 0 days
                    // and is not expired, while 3 days past gives -3 and is.
                    return daysOut.Days < 0;
                }
                // Reached when GetCurrentDate fails, which is what the base version always does,
                // so a limited receiver without an override reads as expired.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Base cannot read a receiver date: it resets m_dateCurrent to the default DateTime and
        /// reports failure.
        /// </summary>
        public virtual bool GetCurrentDate()
        {
            m_dateCurrent = new DateTime();
            return false;
        }

        /// <summary>
        /// Base receivers have no usage limit; the expire date is set to the current time only as a
        /// placeholder.
        /// </summary>
        protected virtual void GetExpireDate()
        {
            m_bExpireDate = false;
            m_dateExpire = DateTime.Now;
        }

        /// <summary>
        /// Base rejects every activation code.
        /// </summary>
        protected virtual bool ExtendExpireDate(string sCode)
        {
            return false;
        }

        /// <summary>
        /// Refreshes the expiry state through GetExpireDate when connected; bRestart is always
        /// false in this version.
        /// </summary>
        public void CheckExpireDate(out bool bRestart)
        {
            bRestart = false;

            if (m_bConnected)
            {
                GetExpireDate();
                if (m_bExpireDate)
                {
                    int iDaysOut = m_dateExpire.Subtract(DateTime.Now).Days;
                }
            }
        }

        public bool IsExpireDate
        {
            get { return m_bExpireDate; }
        }
        public DateTime ExpireDate
        {
            get { return m_dateExpire; }
        }

        /// <summary>
        /// Subscribed in DeviceConnectionCompleted; it passes GPS_Data antenna height changes on to
        /// SetAntennaHeight, which is a no-op in the base.
        /// </summary>
        protected virtual void m_GPSData_OnChangeAntennaHeight(double dAntennaHeight)
        {
            SetAntennaHeight(dAntennaHeight);
        }

        #endregion Device Management

        #region Communication routines
        /// <summary>
        /// Forwards to GPS_Data; like the other helpers below, it assumes m_GPSData is not null.
        /// </summary>
        protected void InvalidatePosition()
        {
            m_GPSData.InvalidatePosition();
        }
        /// <summary>
        /// Passes the current quality-check delegate along so GPS_Data can raise
        /// OnGPSCheckQualityChanged.
        /// </summary>
        protected void SetPosition(double dLat, double dLong, double dHeight)
        {
            m_GPSData.SetPosition(dLat, dLong, dHeight, m_onGPSCheckQualityChanged);
        }

        /// <summary>
        /// Stores the position first and then reads it back from GPS_Data, so the mock provider
        /// gets exactly what was stored. Latitude, longitude and direction are converted from
        /// radians to degrees, and HRMS is passed as the accuracy.
        /// </summary>
        protected void SetPositionMock(double dLat, double dLong, double dHeight)
        {
            SetPosition(dLat, dLong, dHeight);
            GPSPosition pos;
            if (m_MockLocation != null)
            {
                // Nothing is pushed when GPS_Data does not report a valid position, for example
                // right after InvalidatePosition.
                if (m_GPSData.GetPosition(out pos))
                    m_MockLocation.SetLocation(Maths.RadiansToDegrees(pos.Latitude), Maths.RadiansToDegrees(pos.Longitude), pos.Height,
                        m_GPSData.HRMS, Maths.RadiansToDegrees(m_GPSData.Direction));
            }
        }

        /// <summary>
        /// Raises OnGPSRTCM1021 with the decoded datum parameters.
        /// </summary>
        protected void SetRTCM1021DatumParameters(RTCM1021 rtcm1021)
        {
            if (m_onGPSRTCM1021 != null)
                m_onGPSRTCM1021(rtcm1021);
        }
        /// <summary>
        /// Public counterpart for 1023 grids; raises OnGPSRTCM1023 when subscribed.
        /// </summary>
        public void SetRTCM1023(RTCM1023 rtcm1023)
        {
            if (m_onGPSRTCM1023 != null)
                m_onGPSRTCM1023(rtcm1023);
        }
        /// <summary>
        /// Public counterpart for 1025 projections; raises OnGPSRTCM1025 when subscribed.
        /// </summary>
        public void SetRTCM1025(RTCM1025 rtcm1025)
        {
            if (m_onGPSRTCM1025 != null)
                m_onGPSRTCM1025(rtcm1025);
        }

        /// <summary>
        /// The two flags tell GPS_Data which of direction and speed the values are valid for.
        /// </summary>
        protected void SetDirectionSpeed(bool bDirection, double dAngle, bool bSpeed, double dSpeed)
        {
            m_GPSData.SetDirectionSpeed(bDirection, dAngle, bSpeed, dSpeed);
        }

        /// <summary>
        /// Base receivers cannot deliver a single position: the outputs are empty new objects and
        /// the result is false.
        /// </summary>
        public virtual bool GetSinglePosition(out GPSPosition posGPS, out bool bENZ, out XYZPoint posENZ)
        {
            bENZ = false;
            posGPS = new GPSPosition();
            posENZ = new XYZPoint();
            return false;
        }

        /// <summary>
        /// Base ignores antenna height changes; derived receivers override it to send the value to
        /// hardware.
        /// </summary>
        public virtual void SetAntennaHeight(double dAntennaHeight)
        {
        }

        /// <summary>
        /// Reads straight through to the profile, so it changes when GPSProfile.RTKSettings
        /// changes.
        /// </summary>
        public RTKDevice RTKDevice
        {
            get { return GPSProfile.RTKSettings.RTKDevice; }
        }

        /// <summary>
        /// These setters write parsed values straight into GPS_Data with no range checks and raise
        /// no events.
        /// </summary>
        protected void SetUTCTime(DateTime dt)
        {
            m_GPSData.UTCTime = dt;
        }
        protected void SetHDOP(float dValue)
        {
            m_GPSData.HDOP = dValue;
        }
        protected void SetVDOP(float dValue)
        {
            m_GPSData.VDOP = dValue;
        }
        protected void SetPDOP(float dValue)
        {
            m_GPSData.PDOP = dValue;
        }
        protected void SetGDOP(float dValue)
        {
            m_GPSData.GDOP = dValue;
        }
        /// <summary>
        /// The quality event fires only on change, but confidence is stored every time; for
        /// example, reporting the same fix quality twice with confidence 5 then 7 raises no event
        /// and leaves 7 stored.
        /// </summary>
        protected void SetQuality(GPSFixQuality quality, short iConf)
        {
            if (m_GPSData.Quality != quality)
            {
                m_GPSData.Quality = quality;
                if (m_onGPSQualityChanged != null)
                    m_onGPSQualityChanged(quality);
            }
            m_GPSData.Confidence = iConf;
        }
        protected void SetAGECorrections(short iAGE)
        {
            m_GPSData.AGECorrections = iAGE;
        }
        protected void SetBaseName(string sBase)
        {
            m_GPSData.BaseName = sBase;
        }
        protected void SetBasePosition(GPSPosition pos)
        {
            m_GPSData.BasePosition = pos;
        }
        /// <summary>
        /// Virtual so a derived receiver can adjust the four RMS values before storing them.
        /// </summary>
        protected virtual void SetRMS(float dXRMS, float dYRMS, float dHRMS, float dVRMS)
        {
            m_GPSData.XRMS = dXRMS;
            m_GPSData.YRMS = dYRMS;
            m_GPSData.HRMS = dHRMS;
            m_GPSData.VRMS = dVRMS;
        }
        /// <summary>
        /// The six values are the distinct terms of a symmetric 3x3 covariance matrix, passed to
        /// GPS_Data in that order.
        /// </summary>
        protected void SetCovarianceFactors(double dCovXX, double dCovXY, double dCovXZ, double dCovYY, double dCovYZ, double dCovZZ)
        {
            m_GPSData.SetCovarianceFactors(dCovXX, dCovXY, dCovXZ, dCovYY, dCovYZ, dCovZZ);
        }

        /// <summary>
        /// Both battery levels are stored together on each call.
        /// </summary>
        protected void SetBatteryLevel(int iLevelA, int iLevelB)
        {
            m_GPSData.BatteryALevel = iLevelA;
            m_GPSData.BatteryBLevel = iLevelB;
        }
        protected void SetGSMLevel(int iLevel)
        {
            m_GPSData.GSMLevel = iLevel;
        }

        /// <summary>
        /// ResetSatellites and ClearUnusedSatellites work on one SatelliteType at a time, so a
        /// parser handling several constellations calls them once per type.
        /// </summary>
        protected void ResetSatellites(SatelliteType type)
        {
            m_GPSData.Satellites.ResetSatellites(type);
        }
        protected void ClearUnusedSatellites(SatelliteType type)
        {
            m_GPSData.Satellites.ClearUnusedSatellites(type);
        }
        /// <summary>
        /// Stores one satellite's record for the given constellation through GPS_Data.Satellites.
        /// </summary>
        protected void SetSatellite(SatelliteType type, int iSV, bool bFixed, double dAzimut, double dElevation, int iSignal)
        {
            m_GPSData.Satellites.SetSatellite(type, iSV, bFixed, dAzimut, dElevation, iSignal);
        }
        /// <summary>
        /// Stored independently of the per-satellite records; nothing here derives it from them.
        /// </summary>
        protected void SetUsedSatellites(short iUsedSatellites)
        {
            m_GPSData.Satellites.UsedSatellitesForSolution = iUsedSatellites;
        }
      
        #endregion    Communication routines
        
        #region File logging
        /// <summary>
        /// Base receivers report no logging and no log file name.
        /// </summary>
        public virtual bool IsLoggingData()
        {
            return false;
        }

        public virtual string GetLogFileName()
        {
            return "";
        }

        /// <summary>
        /// Static survey is unsupported in the base, so overrides of the logging methods decide
        /// whether it applies.
        /// </summary>
        public virtual bool SupportStaticSurvey
        {
            get { return false; }
        }

        /// <summary>
        /// Resumes a session already in progress: both logging flags go true and the point start
        /// time and occupation are restored. The file start time is left as it was, so
        /// LoggingFileTime still measures from the last StartFileLogging.
        /// </summary>
        public virtual void RestartStaticLogData(string sLogFile, DateTime dtStartLogTime, short iOccTime)
        {
            m_dtLoggingStartTime = dtStartLogTime;
            m_iLoggingOccupationTime = iOccTime;
            m_bFileLogging = true;
            m_bPointLogging = true;
        }
        /// <summary>
        /// Writable so callers can restore the point start time without calling
        /// RestartStaticLogData.
        /// </summary>
        public DateTime StartLoggingTime
        {
            set { m_dtLoggingStartTime = value; }
            get { return m_dtLoggingStartTime; }
        }
        /// <summary>
        /// Occupation in seconds, as compared by LoggingCompleted.
        /// </summary>
        public short OccupationTime
        {
            set { m_iLoggingOccupationTime = value; }
            get { return m_iLoggingOccupationTime; }
        }

        /// <summary>
        /// Base has no configurable logging rate.
        /// </summary>
        public virtual void SetLoggingRate(short iRate)
        {
        }

        /// <summary>
        /// Marks file logging active from now; bErrorOnPPData is always false in the base.
        /// </summary>
        public virtual void StartFileLogging(bool bStatic, string sFileName, out bool bErrorOnPPData)
        {
            bErrorOnPPData = false;
            m_bFileLogging = true;
            m_dtLoggingFileStartTime = DateTime.Now;
        }
        /// <summary>
        /// Clears only the flag; LoggingFileTime then returns an empty string.
        /// </summary>
        public virtual void StopFileLogging()
        {
            m_bFileLogging = false;
        }

        /// <summary>
        /// Starts timing a point occupation from now; the base always reports success.
        /// </summary>
        public virtual bool StartPointLogging(string sPointName, short iOccTime, double dAntennaHeight)
        {
            m_bPointLogging = true;
            m_dtLoggingStartTime = DateTime.Now;
            m_iLoggingOccupationTime = iOccTime;
            return true;
        }
        /// <summary>
        /// In the base, stopping and aborting are identical and only clear the flag; overrides can
        /// tell them apart.
        /// </summary>
        public virtual void StopPointLogging(string sPointName, double dAntennaHeight)
        {
            m_bPointLogging = false;
        }
        public virtual void AbortPointLogging()
        {
            m_bPointLogging = false;
        }

        /// <summary>
        /// Virtual reports of the two logging flags, so overrides can answer from receiver state
        /// instead.
        /// </summary>
        public virtual bool IsFileLogging
        {
            get { return m_bFileLogging; }
        }
        public virtual bool IsPointLogging
        {
            get { return m_bPointLogging; }
        }
        /// <summary>
        /// Turns the elapsed time into a DateTime on day one so Common.TimeToStringLong can format
        /// it; 90 seconds becomes 00:01:30. Empty when no point is logging. A clock set back before
        /// the start time gives negative ticks, which the DateTime constructor rejects with an
        /// exception.
        /// </summary>
        public string LoggingTime()
        {
            if (m_bPointLogging)
            {
                TimeSpan ts = DateTime.Now.Subtract(m_dtLoggingStartTime);
                DateTime dt = new DateTime(ts.Ticks);
                return Common.TimeToStringLong(dt);
            }
            return "";
        }
        /// <summary>
        /// Same elapsed-time formatting as LoggingTime, measured from the file logging start.
        /// </summary>
        public string LoggingFileTime()
        {
            if (m_bFileLogging)
            {
                TimeSpan ts = DateTime.Now.Subtract(m_dtLoggingFileStartTime);
                DateTime dt = new DateTime(ts.Ticks);
                return Common.TimeToStringLong(dt);
            }
            return "";
        }

        /// <summary>
        /// Whole seconds, truncated: 59.9 seconds elapsed returns 59. Returns 0 when no point is
        /// logging.
        /// </summary>
        public int LoggingTimeSeconds()
        {
            if (m_bPointLogging)
            {
                TimeSpan ts = DateTime.Now.Subtract(m_dtLoggingStartTime);
                return (int)ts.TotalSeconds;
            }
            return 0;
        }
        /// <summary>
        /// Complete when nothing is logging, or when a positive occupation has been exceeded. With
        /// 60 seconds, 60 elapsed is not complete and 61 is. An occupation of 0 never completes by
        /// time.
        /// </summary>
        public bool LoggingCompleted()
        {
            return (!m_bPointLogging || (m_iLoggingOccupationTime > 0 && LoggingTimeSeconds() > m_iLoggingOccupationTime));
        }

        /// <summary>
        /// Base receivers have no log files: listing adds nothing, and delete and download fail.
        /// </summary>
        public virtual void GetLogFilesList(ArrayList lst, bool bRinex)
        {
        }
        public virtual bool DeleteLogFile(string sLogFile, bool bRinex)
        {
            return false;
        }
        public virtual bool DownloadLogFile(string sLogFile, string sPath, bool bRinex)
        {
            return false;
        }

        /// <summary>
        /// -1 for both sizes marks the values as unknown, together with the false result.
        /// </summary>
        public virtual bool GetMemoryInfo(out long iMemorySize, out long iMemoryFree)
        {
            iMemorySize = -1;
            iMemoryFree = -1;
            return false;
        }

        #endregion File logging

        #region NTRIP
        /// <summary>
        /// Parses one NTRIP sourcetable line. Only STR records count after trimming, so CAS, NET
        /// and ENDSOURCETABLE lines are ignored. Fields 1, 3, 5, 6 and 12 become name, data format,
        /// carrier, navigation system and solution.
        /// </summary>
        public static void AddMountpoint(List<Mountpoint> lst, string sRow)
        {
            sRow = sRow.Trim();
            if (sRow.IndexOf("STR;")== 0)
            {
                // Serveral formats 1.0, 2.0, 2.1
                string[] sList = sRow.Split(';');
                // Needs at least 13 fields, so a short STR line is skipped without error; for
                // example "STR;MP1;City;RTCM 3;..." with 13 or more fields is accepted.
                if(sList.Length > 12)
                    AddMountpoint(lst, sList[1], sList[3], sList[5], sList[6], sList[12]);
            }
        }
        /// <summary>
        /// Builds one Mountpoint and appends it; the list is not checked for duplicate names.
        /// </summary>
        public static void AddMountpoint(List<Mountpoint> lst, string sName, string sDataFormat, string sCarrier, string sNavSystem, string sSolution)
        {
            Mountpoint mp = new Mountpoint();
            mp.Name = sName;
            mp.DataFormat = sDataFormat;
            // Trims the format and removes every space, so "RTCM 3.2 " becomes "RTCM3.2".
            mp.DataFormat = mp.DataFormat.Trim().Replace(" ", "");
            // Carrier code 0 maps to DGPS, 1 to L1 RTK and 2 to L1 and L2 RTK; any other text
            // leaves the carrier empty.
            if (sCarrier == "0")
                mp.Carrier = "DGPS";
            else if (sCarrier == "1")
                mp.Carrier = "RTK L1";
            else if (sCarrier == "2")
                mp.Carrier = "RTK L1 & L2";
            else
                mp.Carrier = "";

            mp.NavSystem = sNavSystem;
            // Solution 0 means a single station and 1 a network; any other value leaves it empty.
            if (sSolution == "0")
                mp.Solution = "Single station";
            else if (sSolution == "1")
                mp.Solution = "Network of stations";
            else
                mp.Solution = "";

            lst.Add(mp);
        }
        #endregion NTRIP

        #region Static Methods
        public string SerialReceiver
        {
            get { return m_sReceiverSerial; }
        }
        public string LastErrorMessage
        {
            get { return m_sLastErrorMessage; }
        }
        /// <summary>
        /// Base receivers cannot be switched off remotely, so SwitchOFF does nothing.
        /// </summary>
        public virtual bool SupportSwitchOFF
        {
            get { return false; }
        }
        public virtual void SwitchOFF()
        {
        }

        /// <summary>
        /// Reads the instrument type straight from the profile.
        /// </summary>
        public MIRITIA.Instruments.InstrumentType DeviceType()
        {
            return GPSProfile.IntrumentType;
        }

        /// <summary>
        /// Produces "Mountpoint: " plus the current mountpoint and Common.CR only for the internal
        /// or external GPRS RTK devices, and an empty string for every other RTK device.
        /// </summary>
        public string MountpointData()
        {
            if (GPSProfile.RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSInternal || GPSProfile.RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkGPRSExternal)
                return "Mountpoint: " + GPSProfile.RTKSettings.CurrentMountpoint + Common.CR;
            return "";
        }

        public virtual void ResetRTK()
        {
        }
        /// <summary>
        /// The constellation, SBAS, cut-off and radio setters are no-ops in the base and exist for
        /// derived receivers to override.
        /// </summary>
        public virtual void SetGLONASS(bool bGlonass)
        {
        }
        public virtual void SetBEIDOU(bool bBeiDou)
        {
        }
        /// <summary>
        /// Report the capability flags set by derived classes; both are false unless those classes
        /// change them.
        /// </summary>
        public virtual bool SupportBEIDOU
        {
            get { return m_bSupportBeidou; }
        }
        public virtual bool SupportGALILEO
        {
            get { return m_bSupportGalileo; }
        }
        public virtual void SetGALILEO(bool bGalileo)
        {
        }
        public virtual void SetSBAS(bool bSBAS)
        {
        }
        public virtual void SetRTKExtraSafe(bool bRTKExtraSafe)
        {
        }
        public virtual void SetCutOff(int iCutOff)
        {
        }
        public virtual void SetRadioChannel(int iChannel)
        {
        }
        /// <summary>
        /// bPos is true only with a non-empty base name and a non-zero latitude or longitude; a
        /// base named "B1" at latitude 0 and longitude 0 reports no position.
        /// </summary>
        public virtual void GetBaseData(out string sName, out bool bPos, out GPSPosition pos)
        {
            sName = m_GPSData.BaseName;
            pos = m_GPSData.BasePosition;
            bPos = m_GPSData.BaseName.Length > 0 && (m_GPSData.BasePosition.Latitude != 0 || m_GPSData.BasePosition.Longitude != 0);
            
        }
        /// <summary>
        /// Always clears the caller's list first, so callers see an empty list together with the
        /// false result.
        /// </summary>
        public virtual bool GetReceiverInfo(List<string> lstInfo)
        {
            lstInfo.Clear();
            return false;
        }
        public virtual bool GetReceiverMessages(List<string> lstMessages)
        {
            lstMessages.Clear();
            return false;
        }
        /// <summary>
        /// Base has nothing to query for battery or keep-alive; derived receivers override these.
        /// </summary>
        public virtual void GetBatteryLevels()
        {
        }

        public virtual void KeepAlive()
        {
        }

        /// <summary>
        /// Base reports GSM level 0; GetGSMLevel does not update it.
        /// </summary>
        public virtual short GetLastGSMLevel
        {
            get { return 0; }
        }
        public virtual void GetGSMLevel()
        {
        }
        /// <summary>
        /// Base returns an empty serial; the SerialReceiver property reads m_sReceiverSerial
        /// instead.
        /// </summary>
        public virtual string GetSerial()
        {
            return "";
        }
        public double OffsetAntenna
        {
            set { m_OffsetAntenna = value; }
            get { return m_OffsetAntenna; }
        }
        /// <summary>
        /// Adds a "--&gt;" prefix to mark notes written by the receiver logic; nothing is written
        /// without a port.
        /// </summary>
        public void WriteLog(string sNote)
        {
            if(m_Port != null)
                m_Port.WriteLogFile("-->" + sNote);
        }
        #endregion Static Methods

        #region RTCM
        /// <summary>
        /// Walks consecutive RTCM 3 frames in one buffer. Frames must follow each other from byte
        /// 0, which must be the 0xD3 preamble. Each frame is 3 header bytes, iLen payload bytes and
        /// 3 trailing CRC bytes.
        /// </summary>
        protected void ProcessRTCM31(byte[] vData)
        {
            if (vData.Length > 0 && vData[0] == 0xD3)
            {
                //Decodify the packet
                BitArray bits = Bits.setBits(vData, 0, vData.Length);
                int iLen;
                int iAux = 0;
                int iPos = 0;
                while (iAux < bits.Length)
                {
                    // Stops when fewer than 6 bytes remain, since the header and trailer alone
                    // need that much.
                    if (iPos + 3 + 3 > vData.Length)
                        break;
                    // The 10-bit length starts after the 8-bit preamble and 6 reserved bits, and
                    // the 12-bit message number follows it.
                    iLen = Bits.BitsToUInt16(bits, iAux + 8 + 6, 10);
                    int iMsgNum = Bits.BitsToUInt16(bits, iAux + 8 + 6 + 10, 12);
                    // A frame that runs past the buffer ends the walk; this method keeps no
                    // partial data, so the leftover bytes are dropped.
                    if (iLen < 0 || iPos + 3 + iLen + 3 > vData.Length)
                        break;
                    // Each recognised frame is copied into its own array starting at its preamble,
                    // so the decoders can use header offsets counted from bit 0 with bSkipHeader
                    // false.
                    if (iMsgNum == 1021)
                    {
                        byte[] vData1021 = new byte[iLen + 3 + 3];
                        Array.Copy(vData, iPos, vData1021, 0, iLen + 3 + 3);

                        RTCM1021 rtcm1021;
                        if (DecodeRTCM1021(vData1021, out rtcm1021, false))
                            SetRTCM1021DatumParameters(rtcm1021);
                    }
                    else if (iMsgNum == 1023)
                    {
                        byte[] vData1023 = new byte[iLen + 3 + 3];
                        Array.Copy(vData, iPos, vData1023, 0, iLen + 3 + 3);

                        RTCM1023 rtcm1023;
                        if (DecodeRTCM1023(vData1023, out rtcm1023, false))
                            SetRTCM1023(rtcm1023);
                    }
                    else if (iMsgNum == 1025 && GPSProfile.RTKSettings.RTCM1025)
                    {
                        byte[] vData1025 = new byte[iLen + 3 + 3];
                        Array.Copy(vData, iPos, vData1025, 0, iLen + 3 + 3);

                        RTCM1025 rtcm1025;
                        if (DecodeRTCM1025(vData1025, out rtcm1025, false))
                            SetRTCM1025(rtcm1025);
                    }

                    // Advances by the full frame: with iLen 19 the frame is 25 bytes, so iPos goes
                    // from 0 to 25 and iAux from 0 to 200.
                    iPos += 3 + iLen + 3;
                    iAux += (3 + iLen + 3) * 8;
                }
            }
        }

        /// <summary>
        /// With bSkipHeader false, the buffer must be over 50 bytes and start with 0xD3, and fields
        /// start at bit 36, which is the 8 + 6 + 10 + 12 header bits ProcessRTCM31 reads. With
        /// bSkipHeader true, no check is made and fields start at bit 12.
        /// </summary>
        protected bool DecodeRTCM1021(byte[] vData, out RTCM1021 rtcm1021, bool bSkipHeader)
        {
            rtcm1021 = new RTCM1021();
            rtcm1021.Reset();
            int iPos;
            bool bRTCM;
            if (bSkipHeader)
            {
                iPos = 3 + 5 + 1 + 3;
                bRTCM = true;
            }
            else
            {
                bRTCM = vData.Length > 50 && vData[0] == 0xD3;
                iPos = 3 + 6 + 10 + 12 + 5;
            }
            if (bRTCM)
            {
                BitArray bits = Bits.setBits(vData, 0, vData.Length);

                // The 5-bit value is a character count and the cursor skips that many bytes of
                // name text; a count of 4 moves iPos on by 5 + 32 bits.
                int iGNSS_Datum_CODE = Bits.BitsToUInt16(bits, iPos, 5);
                iPos += 5 + iGNSS_Datum_CODE * 8;

                int iReserved = Bits.BitsToUInt16(bits, iPos, 5);
                iPos += 5 + iReserved * 8;

                int iMessage_Count1 = Bits.BitsToUInt16(bits, iPos, 8);
                iPos += 8;
                int iMessage_Count2 = Bits.BitsToUInt16(bits, iPos, 10);
                iPos += 10;

                int iReserved2 = Bits.BitsToUInt16(bits, iPos, 5);
                iPos += 5;

                int iReserved3 = Bits.BitsToUInt16(bits, iPos, 4);
                iPos += 4;

                rtcm1021.iHeightIndicator = Bits.BitsToUInt16(bits, iPos, 2);
                iPos += 2;

                // Fields read into locals that are never stored still move iPos forward, which
                // keeps every later field aligned; dropping one of these reads would shift
                // everything after it.
                int iDatum = Bits.BitsToUInt16Complement(bits, iPos, 19);
                iPos += 19;
                int iDatum1 = Bits.BitsToUInt16Complement(bits, iPos, 20);
                iPos += 20;

                int iRotX = Bits.BitsToUInt16(bits, iPos, 14);
                iPos += 14;
                int iRotY = Bits.BitsToUInt16(bits, iPos, 14);
                iPos += 14;

                //Read shifts in mm
                int iShiftX = Bits.BitsToUInt16Complement(bits, iPos, 23);
                // Shifts arrive in millimetres and are stored in metres with the sign flipped: a
                // raw 1500 becomes -1.5.
                rtcm1021.dShiftX = -iShiftX / 1000.0;
                iPos += 23;
                int iShiftY = Bits.BitsToUInt16Complement(bits, iPos, 23);
                rtcm1021.dShiftY = -iShiftY / 1000.0;
                iPos += 23;
                int iShiftZ = Bits.BitsToUInt16Complement(bits, iPos, 23);
                rtcm1021.dShiftZ = -iShiftZ / 1000.0;
                iPos += 23;

                //Read rotations in unit of 0.00002 mas
                int iRotX1 = Bits.BitsToUInt16Complement(bits, iPos, 32);
                // A raw 100000 becomes 2.0 after division by 50000.
                rtcm1021.dRotX = iRotX1 / 50000.0;
                iPos += 32;
                int iRotY1 = Bits.BitsToUInt16Complement(bits, iPos, 32);
                rtcm1021.dRotY = iRotY1 / 50000.0;
                iPos += 32;
                int iRotZ1 = Bits.BitsToUInt16Complement(bits, iPos, 32);
                rtcm1021.dRotZ = iRotZ1 / 50000.0;
                iPos += 32;
                int iDelta1 = Bits.BitsToUInt16Complement(bits, iPos, 25);
                // The scale is also sign-flipped: a raw 250 becomes -0.0025.
                rtcm1021.dScale = -iDelta1 / 100000.0d;
                iPos += 25;

                int iSigma1 = Bits.BitsToUInt16Complement(bits, iPos, 24);
                // The error values are read to keep the cursor aligned but are not stored in
                // rtcm1021.
                double latitudeError = iSigma1 / 1000.0;
                iPos += 24;
                int iSigma2 = Bits.BitsToUInt16Complement(bits, iPos, 25);
                double longitudeError = iSigma2 / 1000.0;
                iPos += 25;
                int iSigma3 = Bits.BitsToUInt16Complement(bits, iPos, 24);
                // Axes are sent as offsets in millimetres: a raw 8137000 gives a semi-major axis
                // of 6378137.0 metres.
                rtcm1021.dEllipsoidA = iSigma3 / 1000.0 + 6370000;
                iPos += 24;
                int iSigma4 = Bits.BitsToUInt16Complement(bits, iPos, 25);
                double dEllipsoidB = iSigma4 / 1000.0 + 6350000;
                iPos += 25;

                // The inverse flattening is derived as A / (A - B). With A = 6378137 and B =
                // 6356752.314 the difference is 21384.686 and the result is about 298.257; equal
                // axes give positive infinity, not an exception.
                rtcm1021.dEllipsoidInvF = 1.0d / ((rtcm1021.dEllipsoidA - dEllipsoidB) / rtcm1021.dEllipsoidA);

                int iSigma5 = Bits.BitsToUInt16Complement(bits, iPos, 3);
                int iSigma6 = Bits.BitsToUInt16Complement(bits, iPos, 3);

                // The decoded values go to the port's log file only when a port exists; decoding
                // itself does not need one.
                if(m_Port != null)
                {
                    m_Port.WriteLogFile("RTCM 1021");
                    m_Port.WriteLogFile("ShiftX: " + rtcm1021.dShiftX.ToString("F6"));
                    m_Port.WriteLogFile("ShiftY: " + rtcm1021.dShiftY.ToString("F6"));
                    m_Port.WriteLogFile("ShiftZ: " + rtcm1021.dShiftZ.ToString("F6"));
                    m_Port.WriteLogFile("RotX: " + rtcm1021.dRotX.ToString("F6"));
                    m_Port.WriteLogFile("RotY: " + rtcm1021.dRotY.ToString("F6"));
                    m_Port.WriteLogFile("RotZ: " + rtcm1021.dRotZ.ToString("F6"));
                    m_Port.WriteLogFile("Scale: " + rtcm1021.dScale.ToString("F6"));
                    m_Port.WriteLogFile("HeightIndicator: " + rtcm1021.iHeightIndicator.ToString());
                }
                
                // Success only reflects the length and preamble test; the field values are not
                // range-checked.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when both grid spacings are positive and at least one adjustment flag
        /// is set. In every other case rtcm1023 may hold partly filled header values while the
        /// result is false.
        /// </summary>
        protected bool DecodeRTCM1023(byte[] vData, out RTCM1023 rtcm1023, bool bSkipHeader)
        {
            bool bLocalized = false;
            rtcm1023 = new RTCM1023();
            rtcm1023.Reset();
            int iPos;
            bool bRTCM;
            if (bSkipHeader)
            {
                iPos = 3 + 5 + 1 + 3;
                bRTCM = true;
            }
            else
            {
                bRTCM = vData.Length > 50 && vData[0] == 0xD3;
                iPos = 3 + 6 + 10 + 12 + 5;
            }
            if (bRTCM)
            {
                BitArray bits = Bits.setBits(vData, 0, vData.Length);

                // Skip Region Number
                int regNumber = Bits.BitsToUInt16(bits, iPos, 8);
                iPos += 8;

                // Get Region orientation adjustment flags
                rtcm1023.HAdjustment = bits[iPos];
                iPos++;
                rtcm1023.VAdjustment = bits[iPos];
                iPos++;

                // Read parametters
                int param = Bits.BitsToUInt16Complement(bits, iPos, 21);
                // Origin and spacing values are in half arc-seconds; dividing by 7200 gives degrees.
                // For example, a raw 7200 is 1 degree. The origin is signed, so south and west are
                // negative.
                rtcm1023.Phi0 = param / 7200d;
                iPos += 21;

                param = Bits.BitsToUInt16Complement(bits, iPos, 22);
                rtcm1023.Lam0 = param / 7200d;
                iPos += 22;

                // Spacings are unsigned 12-bit values using the same units as the origin: a raw
                // 360 gives 0.05 degrees.
                param = Bits.BitsToUInt16(bits, iPos, 12);
                rtcm1023.DeltaPhi = param / 7200f;
                iPos += 12;

                param = Bits.BitsToUInt16(bits, iPos, 12);
                rtcm1023.DeltaLam = param / 7200f;
                iPos += 12;

                // The mean offsets are signed: a raw -5 divided by 1000 gives -0.005, and MeanH
                // uses a 15-bit field divided by 100.
                param = Bits.BitsToUInt16Complement(bits, iPos, 8);
                rtcm1023.MeanPhi = param / 1000f;
                iPos += 8;

                param = Bits.BitsToUInt16Complement(bits, iPos, 8);
                rtcm1023.MeanLam = param / 1000f;
                iPos += 8;

                param = Bits.BitsToUInt16Complement(bits, iPos, 15);
                rtcm1023.MeanH = param / 100f;
                iPos += 15;

                // Residuals are read only for a valid grid with an adjustment flag; otherwise the
                // method returns false without reading them.
                if (rtcm1023.DeltaLam > 0 && rtcm1023.DeltaPhi > 0)
                {
                    if (rtcm1023.HAdjustment || rtcm1023.VAdjustment)
                    {
                        // Reads 16 residual triplets of three 9-bit signed values each, 432 bits
                        // in all, scaled by the constants shown.
                        for (int i = 0; i < 16; i++)
                        {
                            param = Bits.BitsToUInt16Complement(bits, iPos, 9);
                            rtcm1023.ResidualPhi[i] = param / 33333.332f;
                            iPos += 9;
                            param = Bits.BitsToUInt16Complement(bits, iPos, 9);
                            rtcm1023.ResidualLam[i] = param / 33333.332f;
                            iPos += 9;
                            param = Bits.BitsToUInt16Complement(bits, iPos, 9);
                            rtcm1023.ResidualH[i] = param / 1000f;
                            iPos += 9;
                        }
                        if (m_Port != null)
                        {
                            m_Port.WriteLogFile("RTCM 1023");
                            m_Port.WriteLogFile("Phi0: " + rtcm1023.Phi0.ToString("F12"));
                            m_Port.WriteLogFile("Lam0: " + rtcm1023.Lam0.ToString("F12"));
                            m_Port.WriteLogFile("DeltaPhi: " + rtcm1023.DeltaPhi.ToString("F12"));
                            m_Port.WriteLogFile("DeltaLam: " + rtcm1023.DeltaLam.ToString("F12"));
                            m_Port.WriteLogFile("MeanPhi: " + rtcm1023.MeanPhi.ToString("F12"));
                            m_Port.WriteLogFile("MeanLam: " + rtcm1023.MeanLam.ToString("F12"));
                            m_Port.WriteLogFile("MeanH: " + rtcm1023.MeanH.ToString("F12"));

                            int iCont = 0;
                            m_Port.WriteLogFile("Residuals Phi");
                            // Logs each residual set as 4 rows of 4, using iCont 0, 4, 8 and 12 as
                            // row starts.
                            for (int i = 0; i < 4; i++)
                            {
                                m_Port.WriteLogFile(rtcm1023.ResidualPhi[iCont].ToString("F12") + "  " +
                                    rtcm1023.ResidualPhi[iCont + 1].ToString("F12") + "  " +
                                    rtcm1023.ResidualPhi[iCont + 2].ToString("F12") + "  " +
                                    rtcm1023.ResidualPhi[iCont + 3].ToString("F12"));
                                iCont += 4;
                            }
                            iCont = 0;
                            m_Port.WriteLogFile("Residuals Lam");
                            for (int i = 0; i < 4; i++)
                            {
                                m_Port.WriteLogFile(rtcm1023.ResidualLam[iCont].ToString("F12") + "  " +
                                    rtcm1023.ResidualLam[iCont + 1].ToString("F12") + "  " +
                                    rtcm1023.ResidualLam[iCont + 2].ToString("F12") + "  " +
                                    rtcm1023.ResidualLam[iCont + 3].ToString("F12"));
                                iCont += 4;
                            }
                            iCont = 0;
                            m_Port.WriteLogFile("Residuals H");
                            for (int i = 0; i < 4; i++)
                            {
                                m_Port.WriteLogFile(rtcm1023.ResidualH[iCont].ToString("F12") + "  " +
                                    rtcm1023.ResidualH[iCont + 1].ToString("F12") + "  " +
                                    rtcm1023.ResidualH[iCont + 2].ToString("F12") + "  " +
                                    rtcm1023.ResidualH[iCont + 3].ToString("F12"));
                                iCont += 4;
                            }
                        }
                        // Set only after all 16 residual triplets have been read.
                        bLocalized = true;
                    }
                }
            }
            return bLocalized;
        }

        /// <summary>
        /// Needs more than 25 bytes and the 0xD3 preamble when the header is not skipped; the field
        /// offsets follow the same scheme as DecodeRTCM1021.
        /// </summary>
        protected bool DecodeRTCM1025(byte[] vData, out RTCM1025 rtcm1025, bool bSkipHeader)
        {
            bool bLocalized = false;
            rtcm1025 = new RTCM1025();
            rtcm1025.Reset();
            int iPos;
            bool bRTCM;
            if (bSkipHeader)
            {
                iPos = 3 + 5 + 1 + 3;
                bRTCM = true;
            }
            else
            {
                bRTCM = vData.Length > 25 && vData[0] == 0xD3;
                iPos = 3 + 6 + 10 + 12 + 5;
            }
            if (bRTCM)
            {
                BitArray bits = Bits.setBits(vData, 0, vData.Length);

                // Reserved space
                int iReserved = Bits.BitsToUInt16(bits, iPos, 8);
                iPos += 8;

                int iProjectionNumber = Bits.BitsToUInt16(bits, iPos, 6);
                iPos += 6;
                // Only projection number 1 is named, as "TM"; any other number leaves the name
                // empty and decoding still succeeds.
                if (iProjectionNumber == 1)
                    rtcm1025.ProjectionCodex = "TM";
                else
                    rtcm1025.ProjectionCodex = "";
                
                // Origins are signed values in units of 0.000000011 degrees, stored in radians: a
                // raw 1000000000 is 11 degrees, about 0.191986 radians.
                long longparam = Bits.BitsToLongComplement(bits, iPos, 34);
                rtcm1025.LatitudeOrigin = longparam * 0.000000011 * Math.PI / 180.0;
                iPos += 34;

                longparam = Bits.BitsToLongComplement(bits, iPos, 35);
                // Uses the same units as the latitude origin but a 35-bit field.
                rtcm1025.LongitudeOrigin = longparam * 0.000000011 * Math.PI / 180.0;
                iPos += 35;

                int intparam = Bits.BitsToUInt16(bits, iPos, 30);
                // The scale is an offset value in parts per million: a raw 700000 gives (7 +
                // 993000) / 1000000 = 0.993007.
                rtcm1025.Scale = (intparam * 0.00001 + 993000) / 1000000.0;
                iPos += 30;

                longparam = Bits.BitsToLongComplement(bits, iPos, 36);
                // False easting and northing are signed millimetre values stored in metres: a raw
                // 500000000 becomes 500000.0.
                rtcm1025.FalseEast = longparam / 1000.0;
                iPos += 36;

                longparam = Bits.BitsToLongComplement(bits, iPos, 35);
                rtcm1025.FalseNorth = longparam / 1000.0;
                iPos += 35;

                if(m_Port != null)
                {
                    m_Port.WriteLogFile("RTCM1025");
                    m_Port.WriteLogFile("Projection: " + rtcm1025.ProjectionCodex);
                    // The origins are converted back to degrees only for the log text; the stored
                    // values stay in radians.
                    m_Port.WriteLogFile("LatOrigin: " + (rtcm1025.LatitudeOrigin * 180.0 / Math.PI).ToString("F6"));
                    m_Port.WriteLogFile("LongOrigin: " + (rtcm1025.LongitudeOrigin * 180.0 / Math.PI).ToString("F6"));
                    m_Port.WriteLogFile("False E: " + rtcm1025.FalseEast.ToString("F3"));
                    m_Port.WriteLogFile("False N: " + rtcm1025.FalseNorth.ToString("F3"));
                    m_Port.WriteLogFile("Scale N: " + rtcm1025.Scale.ToString("F6"));
                }
                // Any frame that passes the header check counts as decoded, whatever projection
                // number it carries.
                bLocalized = true;
            }
            return bLocalized;
        }

        #endregion RTCM

        #region Strings
        /// <summary>
        /// Fills the shared table once per process. A language provider, if set, wins; otherwise
        /// English defaults are written at the GPSMessages indexes into an array of strCount
        /// entries.
        /// </summary>
        internal static void SetStrings()
        {
            // Later constructions skip all of this, so changing ProcLanguageLoadStrings after the
            // first receiver has no effect.
            if (strList == null)
            {
                if (ProcLanguageLoadStrings != null)
                {
                    strList = ProcLanguageLoadStrings();
                    // If the provider returns null, strList stays null and the next construction
                    // asks the provider again.
                    return;
                }

                strList = new String[(int)GPSMessages.strCount];
                strList[(int)GPSMessages.strConfiguringReceiver] = "Configuring receiver...";
                strList[(int)GPSMessages.strLoadingPoints] = "Configuring receiver...";
                strList[(int)GPSMessages.strReceivingList] = "Receiving list...";
                strList[(int)GPSMessages.strErrorIcon] = "Error:";
                strList[(int)GPSMessages.strSingleStation] = "Single station";
                strList[(int)GPSMessages.strNetworkStations] = "Network stations";
                // GPS receiver
                strList[(int)GPSMessages.strReceiver] = "Receiver";
                strList[(int)GPSMessages.strSerialNumber] = "Serial Num.";
                strList[(int)GPSMessages.strHardwareVersion] = "Hardware ver.";
                strList[(int)GPSMessages.strFirmwareVersion] = "Firmware ver.";
                strList[(int)GPSMessages.strBIOSVersion] = "BIOS ver.";
                // Tab protocol
                strList[(int)GPSMessages.strError] = "Error:";
                strList[(int)GPSMessages.strMissedAnswer] = "Missed answer from receiver.";
                strList[(int)GPSMessages.strIncorrectCommand] = "Incorrect command.";
                strList[(int)GPSMessages.strIncorrectPath] = "Incorrect path.";
                strList[(int)GPSMessages.strErrorPath] = "Unsupported command on path.";
                strList[(int)GPSMessages.strErrorMode] = "Unsupported command in current mode.";
                strList[(int)GPSMessages.strIncorrectArgument] = "Incorrect argument.";
                strList[(int)GPSMessages.strCommandFailed] = "Command fail.";
                strList[(int)GPSMessages.strErrorDiskInit] = "Disk initiation error.";
                strList[(int)GPSMessages.strErrorMeasEngineInit] = "Measurement engine init error.";
                strList[(int)GPSMessages.strErrorRadioInit] = "Radio init error.";
                strList[(int)GPSMessages.strErrorGPRSModule] = "GPRS module error.";
                strList[(int)GPSMessages.strErrorRegistration] = "Registration error.";
                strList[(int)GPSMessages.strErrorRegistrationExpired] = "Registration expired.";
                strList[(int)GPSMessages.strErrorLogedBlockSaving] = "Logging in progress can not start new logging.";
                strList[(int)GPSMessages.strErrorPositionRequirement] = "Postioning requirement not met.";
                strList[(int)GPSMessages.strErrorNoLogging] = "No logging in progress.";
                strList[(int)GPSMessages.strErrorFSDriveError] = "File System - Disk error.";
                strList[(int)GPSMessages.strErrorFSInitError] = "File System - File initiation error.";
                strList[(int)GPSMessages.strErrorFSNotReady] = "File System - File system not ready.";
                strList[(int)GPSMessages.strErrorFSNotExist] = "File System - File do not exist.";
                strList[(int)GPSMessages.strErrorFSPathNotExist] = "File System - Path not exist.";
                strList[(int)GPSMessages.strErrorFSInvalidName] = "File System - Invalid name.";
                strList[(int)GPSMessages.strErrorFSDenied] = "File System - Operation denied.";
                strList[(int)GPSMessages.strErrorFSExist] = "File System - File already exist.";
                strList[(int)GPSMessages.strErrorFSInvalidObject] = "File System - Invalid file object.";
                strList[(int)GPSMessages.strErrorFSWriteProtected] = "File System - Write protected.";
                strList[(int)GPSMessages.strErrorFSInvalidDrive] = "File System - Invalid drive.";
                strList[(int)GPSMessages.strErrorFSDisabled] = "File System - Filesystem disabled.";
                strList[(int)GPSMessages.strErrorFSNoFileSystem] = "File System - No filesystem.";
                strList[(int)GPSMessages.strErrorFSFormatAborted] = "File System - Format aborted.";
                strList[(int)GPSMessages.strErrorFSTimeout] = "File System - Operation timeout.";
                strList[(int)GPSMessages.strErrorFSFileLocked] = "File System - Filesystem locked.";
                strList[(int)GPSMessages.strErrorFSNotEnoughSpace] = "File System - Not enough space.";
                strList[(int)GPSMessages.strErrorFSTooManyOpenFiles] = "File System - Too many open files.";
                strList[(int)GPSMessages.strErrorRadioOK] = "Radio - Radio OK";
                strList[(int)GPSMessages.strErrorRadioUnsupportedRadio] = "Radio - Unsupported radio.";
                strList[(int)GPSMessages.strErrorRadioInitFails] = "Radio - Radio init fail.";
                strList[(int)GPSMessages.strErrorRadioNotReady] = "Radio - Radio not ready.";
                strList[(int)GPSMessages.strErrorRadioPending] = "Radio - Pending for a command process.";
                strList[(int)GPSMessages.strErrorRadioCommandTimeout] = "Radio - Command timeout.";
                strList[(int)GPSMessages.strErrorRadioCommand] = "Radio - Command error.";
                strList[(int)GPSMessages.strErrorRadioUnknownCommand] = "Radio - Unknown command.";
                strList[(int)GPSMessages.strErrorRadioOverflow] = "Radio - Buffer overflow.";
                strList[(int)GPSMessages.strErrorRadioTransmitting] = "Radio - Error transmitting.";
                strList[(int)GPSMessages.strErrorRadioTaskError] = "Radio - Task error.";
                strList[(int)GPSMessages.strErrorRadioOutOfRange] = "Radio - Frequency out of range";
                strList[(int)GPSMessages.strErrorGPRSInitError] = "GPRS - GPRS initiation error.";
                strList[(int)GPSMessages.strErrorGPRSNotReady] = "GPRS - GPRS not ready.";
                strList[(int)GPSMessages.strErrorGPRSSimNotReady] = "GPRS - Sim card not ready.";
                strList[(int)GPSMessages.strErrorGPRSGPRSNetworkError] = "GPRS - GPRS network error.";
                strList[(int)GPSMessages.strErrorGPRSGPRSRegisterError] = "GPRS - GPRS register error.";
                strList[(int)GPSMessages.strErrorGPRSCommandPending] = "GPRS - Cmmand in process.";
                strList[(int)GPSMessages.strErrorGPRSCommandError] = "GPRS - Command error.";
                strList[(int)GPSMessages.strErrorGPRSCommandUnknown] = "GPRS - Unknown command.";
                strList[(int)GPSMessages.strErrorGPRSConnectingServer] = "GPRS - Connecting server.";
                strList[(int)GPSMessages.strErrorGPRSErrorConnecting] = "GPRS - Error connecting server.";
                strList[(int)GPSMessages.strErrorGPRSConnectionTimeout] = "GPRS - Connection timeout.";
                strList[(int)GPSMessages.strErrorGPRSErrorSending] = "GPRS - Error sending data.";
                strList[(int)GPSMessages.strErrorGPRSNetworkNotReady] = "GPRS - GPRS network not ready.";
                strList[(int)GPSMessages.strErrorGPRSSMS] = "GPRS - SMS error.";
                strList[(int)GPSMessages.strErrorGPRSSetModeFail] = "GPRS - Setmode fail.";
                strList[(int)GPSMessages.strErrorGPRSSetModeError] = "GPRS - Setmode error.";
                strList[(int)GPSMessages.strErrorGPRSNoMountPointList] = "GPRS - No Mount Point List available";
                strList[(int)GPSMessages.strErrorGPRSConnected] = "GPRS - Connected";
                strList[(int)GPSMessages.strErrorGPRSReconnect] = "GPRS - Reconnect";
                strList[(int)GPSMessages.strErrorGPRSStrUnauthorized] = "GPRS - NTRIP unauthorized";
                strList[(int)GPSMessages.strErrorGPRSMountPointError] = "GPRS - Mountpoint error";
                strList[(int)GPSMessages.strErrorLogNoLogging] = "LOG - No data logging.";
                strList[(int)GPSMessages.strErrorLogLogging] = "LOG - In data logging.";
                strList[(int)GPSMessages.strErrorLogWaitData] = "LOG - Waiting to start data logging.";
                strList[(int)GPSMessages.strErrorLogNoDynLogging] = "LOG - No dynamic data logging.";
                strList[(int)GPSMessages.strErrorLogDynLogging] = "LOG - In dynamic data logging.";
                strList[(int)GPSMessages.strErrorLogWaitDataDyn] = "LOG - Waiting to start dynamic data logging.";
                strList[(int)GPSMessages.strErrorLogError] = "LOG - Error when logging data.";
                strList[(int)GPSMessages.strErrorLog10Hz20HzNotSupported] = "LOG - Upgrade needed for 10Hz/20Hz rate";
                strList[(int)GPSMessages.strErrorOSTimeout] = "OS - OS timeout.";
                strList[(int)GPSMessages.strErrorOSMboxFull] = "OS - Mailbox full.";
                strList[(int)GPSMessages.strErrorOSQueueFull] = "OS - Queue full.";
                strList[(int)GPSMessages.strErrorOSQueueEmpty] = "OS - Queue empty.";
                strList[(int)GPSMessages.strErrorOSMemFull] = "OS - OS memory full.";
                strList[(int)GPSMessages.strErrorCommandUnknown] = "Command unknown.";
                // General
                strList[(int)GPSMessages.strBattery] = "Battery";
                strList[(int)GPSMessages.strGSMConnecting] = "Connecting GPRS...";
                strList[(int)GPSMessages.strConnectionConnecting] = "Connecting";
                strList[(int)GPSMessages.strConnectedRoverGPS] = "Connected: Rover GPS";
                strList[(int)GPSMessages.strConnectedBaseGPS] = "Connected: Base GPS";
                strList[(int)GPSMessages.strModel] = "Model:";
                strList[(int)GPSMessages.strRTKInternalGPRS] = "RTK Device: Internal GPRS";
                strList[(int)GPSMessages.strServer] = "Server:";
                strList[(int)GPSMessages.strMountpoint] = "Mountpoint:";
                strList[(int)GPSMessages.strMessageType] = "Message type:";
                strList[(int)GPSMessages.strProvider] = "Provider:";
                strList[(int)GPSMessages.strRTKInternalRadio] = "RTK Device: Internal Radio";
                strList[(int)GPSMessages.strChannel] = "Channel:";
                strList[(int)GPSMessages.strRTKNoneDevice] = "RTK Device: None";
                strList[(int)GPSMessages.strDeviceGSM] = "Internal GPRS";
                strList[(int)GPSMessages.strDeviceRadio] = "Radio UHF";
                strList[(int)GPSMessages.strAvailable] = "Available";
                strList[(int)GPSMessages.strNotAvailable] = "Not available";
                strList[(int)GPSMessages.strExpireDateExtended] = "Activation code accepted.";
                strList[(int)GPSMessages.strUsingPeriodExtended] = "Using period has been extended.";
                strList[(int)GPSMessages.strExpireDateFail] = "Error on activation code.";
                strList[(int)GPSMessages.strExpireDate] = "Expire date";
                strList[(int)GPSMessages.strProtectionDeviceConnectionError] = "GPRS Connection error.";
                strList[(int)GPSMessages.strStatusFixed] = "RTK Fixed";
                strList[(int)GPSMessages.strStatusFloat] = "RTK Float";
                strList[(int)GPSMessages.strStatusDGPS] = "DGPS";
                strList[(int)GPSMessages.strStatusAutonomous] = "Autonomous";
                strList[(int)GPSMessages.strStatusQuickFix] = "Quick-Fix";
                strList[(int)GPSMessages.strStatusUnknown] = "Unknown";
            }
        }
        #endregion Strings

        #region NTRIP routines
        // ntrip connection
        protected bool OpenNTRIPConnection(string sGGA)
        {
            // The client is created once and kept between sessions, and its three handlers are
            // attached only at creation, so repeated opens do not add duplicate subscriptions.
            if (m_ntrip == null)
            {
                m_ntrip = new NTRIPConnection();
                m_ntrip.OnCorrections += new TEventOnCorrections(ntrip_OnCorrections);
                m_ntrip.OnRequestGGA += new TEventOnRequestGGA(ntrip_OnRequestGGA);
                m_ntrip.OnReconnecting += new TEventOnReconnecting(ntrip_OnReconnecting);
            }
            // Server address and credentials are reapplied on every open, so profile edits take
            // effect on the next connection without recreating the client.
            m_ntrip.SetConnectionParameters(GPSProfile.RTKSettings.NTRIPServer.IP, 
                GPSProfile.RTKSettings.NTRIPServer.Port, 
                GPSProfile.RTKSettings.NTRIPServer.UserID, 
                GPSProfile.RTKSettings.NTRIPServer.Password);

            // The mountpoint comes from the profile; sGGA and the two literal arguments are passed
            // through unchanged, and the client's result is returned as is.
            bool bOK = m_ntrip.StartReceiveCorrections(GPSProfile.RTKSettings.CurrentMountpoint, sGGA, true, 100);

            return bOK;
        }

        /// <summary>
        /// Stops, disposes and forgets the client, so the next open builds a fresh one and
        /// re-attaches the handlers; DisconnectDevice calls this first.
        /// </summary>
        protected void CloseNTRIPConnection()
        {
            if (m_ntrip != null)
            {
                m_ntrip.StopReceiveCorrections();
                m_ntrip.Dispose();
                m_ntrip = null;
            }
        }

        /// <summary>
        /// Stops corrections but keeps the client and its handlers for a later restart.
        /// </summary>
        protected void StopReceiveNTRIPCorrections()
        {
            if (m_ntrip != null)
            {
                m_ntrip.StopReceiveCorrections();
            }
        }
        /// <summary>
        /// False when no client exists, without creating one.
        /// </summary>
        protected bool IsReceivingNTRIPCorrections()
        {
            return m_ntrip != null && m_ntrip.ReceiveingCorrections;
        }
        
        protected void DownloadNTRIPMountpointsList(List<Mountpoint> lstMountpoints)
        {
            // OpenNTRIPConnection reuses an object created here, so it gets the same handlers.
            if (m_ntrip == null)
            {
                m_ntrip = new NTRIPConnection();
                m_ntrip.OnCorrections += new TEventOnCorrections(ntrip_OnCorrections);
                m_ntrip.OnRequestGGA += new TEventOnRequestGGA(ntrip_OnRequestGGA);
                m_ntrip.OnReconnecting += new TEventOnReconnecting(ntrip_OnReconnecting);
            }
            m_ntrip.SetConnectionParameters(GPSProfile.RTKSettings.NTRIPServer.IP,
                GPSProfile.RTKSettings.NTRIPServer.Port,
                GPSProfile.RTKSettings.NTRIPServer.UserID,
                GPSProfile.RTKSettings.NTRIPServer.Password);
            
            // The client stays in m_ntrip after the download, so it is released only by
            // CloseNTRIPConnection, for example through DisconnectDevice.
            m_ntrip.DownloadMountpoints(lstMountpoints);
        }

        /// <summary>
        /// Base hooks for the NTRIP client: corrections are discarded, the GGA request gets an
        /// empty string, and reconnect notices are ignored.
        /// </summary>
        protected virtual void ntrip_OnCorrections(byte[] data)
        {
        }
        protected virtual string ntrip_OnRequestGGA()
        {
            return "";
        }
        protected virtual void ntrip_OnReconnecting()
        {
        }
        #endregion NTRIP routines

        #region DOP
        /// <summary>
        /// -1 marks GDOP as unavailable in the base, unlike the GDOP value GPS_Data stores through
        /// SetGDOP.
        /// </summary>
        public virtual float GetGDOP()
        {
            return -1;
        }
        #endregion DOP

        #region Use as map position
        /// <summary>
        /// Creates a provider named "gps" on first use or resets the existing one. The mock routine
        /// is switched in only if the provider reports itself available.
        /// </summary>
        public bool StartMockLocation()
        {
            bool bOk = false;
            if (m_MockLocation == null)
                m_MockLocation = new MockLocationProvider("gps", m_context);
            else
                m_MockLocation.Reset();
            // When the provider is unavailable it is dropped, so MockLocationActive stays false
            // and m_SetPosition keeps its previous routine.
            if(m_MockLocation != null && m_MockLocation.Available)
            {
                m_SetPosition = SetPositionMock;
                bOk = true;
            }
            else
                m_MockLocation = null;
            return bOk;
        }

        /// <summary>
        /// Closes the provider and restores the plain position routine; it does nothing when mock
        /// location is not active.
        /// </summary>
        public void StopMockLocation()
        {
            if (m_MockLocation != null)
            {
                m_MockLocation.Close();
                m_MockLocation = null;
                m_SetPosition = SetPosition;
            }
        }

        /// <summary>
        /// True only between a successful StartMockLocation and the next StopMockLocation.
        /// </summary>
        public bool MockLocationActive
        {
            get { return m_MockLocation != null; }
        }
        #endregion Use as map position
    }
}
