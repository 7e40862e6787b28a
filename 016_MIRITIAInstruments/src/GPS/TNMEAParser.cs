/*
 * Turns a stream of GNSS receiver text into typed events. Callers push raw chunks into ParseBasic,
 * Parse or ParseAlrinor. Each one appends the chunk to one shared buffer, cuts out every complete
 * line, checks its XOR checksum and dispatches the line on its first six (or eleven) characters to
 * a sentence-specific Parse method. Every valid line is first reported through OnNMEASentence,
 * stripped of its checksum; lines that fail the check or have no handler go to OnGenericSentence.
 * The sentence methods split the text on commas, convert the fields they need and raise one or
 * more events, most of them only when a listener is attached. State links sentences together: the
 * last GGA text is kept for LastGGA, the age from a GGA is reused by the next $PLEIR,POS, and a
 * seen $GLGGA changes which GGA kinds ParseAlrinor uses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MIRITIA.Core;

namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// One instance holds the unread text of one stream, the last GGA, the GLONASS flag and the
    /// correction age, so separate receivers need separate instances.
    /// </summary>
    public class TNMEAParser
    {

        //Находится, если в данный момент был получен NMEA-пакет с данными о ГЛОНАСС позиционировании
        private bool m_bGlonassData;
        /// <summary>
        /// When true, ParseAlrinor hands every $GPGGA and $GNGGA to ParseAlrinorGPGGA, whatever
        /// m_bGlonassData holds. A $GLGGA then still sets m_bGlonassData.
        /// </summary>
        private bool m_bAllGGA;
        private bool m_bUseCompassPosition;
        /// <summary>
        /// Text received but not yet consumed. Each entry point appends its chunk here and removes
        /// lines as it handles them, so a line split across two calls is completed by the next
        /// call. All three entry points share this buffer, so one stream should be fed through only
        /// one of them.
        /// </summary>
        private string sPrevSentence;
        /// <summary>
        /// The last GGA sentence, without its '*' and checksum; LastGGA adds those back. ParseGPGGA
        /// stores it only when OnPosition has a listener, while ParseAlrinorGPGGA stores it every
        /// time it runs.
        /// </summary>
        private string m_sLastGGA;
        /// <summary>
        /// Chooses where ParseAlrinorPOS sends a valid point: OnPositionGround when true,
        /// OnPosition when false.
        /// </summary>
        private bool m_bAlrinorPOSPositionGround;
        /// <summary>
        /// The line ends ParseBasic splits on; either character alone ends a line.
        /// </summary>
        private char[] m_vEOL;
        /// <summary>
        /// Correction age from the latest GGA handled by ParseAlrinorGPGGA, rounded up to a whole
        /// number, or -1 when that field was empty or no GGA has come yet. ParseAlrinorPOS reports
        /// it together with its fix quality.
        /// </summary>
        private short m_iAGE;

        #region OnRMS Event
        /// <summary>
        /// ParseGPGST and the RMS part of ParseAlrinorPOS fill all four values. ParseGPGGQ and
        /// ParseGPACCURACY fill only the third and pass 0 for the other three.
        /// </summary>
        public delegate void OnRMSEventHandler(float dXRMS, float dYRMS, float dHRMS, float dVRMS);
        private OnRMSEventHandler evOnRMS;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnRMSEventHandler OnRMS
        {
            add
            {
                OnRMSEventHandler firstEvent = this.evOnRMS;
                OnRMSEventHandler secondEvent;
                // Lock-free subscribe: build a new invocation list from the current one, then
                // store it only if the field still holds the list that was read. If another thread
                // changed the field in between, CompareExchange returns that newer list and the
                // loop retries with it, so no concurrent add or remove is lost. Every event in
                // this class uses the same pattern.
                do
                {
                    secondEvent = firstEvent;
                    OnRMSEventHandler newEvent = (OnRMSEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnRMS, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            // Same retry loop with Delegate.Remove. Removing a handler that is not in the list
            // leaves the list as it was. Removing the last handler sets the field back to null,
            // which the parse methods read as "no listener".
            remove
            {
                OnRMSEventHandler firstEvent = this.evOnRMS;
                OnRMSEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnRMSEventHandler newEvent = (OnRMSEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnRMS, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnRMS Event

        #region OnDOP Event
        /// <summary>
        /// bGDOP tells whether dGDOP carries a value: ParseGPGSA passes false and 0, and
        /// ParseAlrinorTPV passes true with its own figures.
        /// </summary>
        public delegate void OnDOPEventHandler(float dPDOP, float dHDOP, float dVDOP, bool bGDOP, float dGDOP);
        private OnDOPEventHandler evOnDOP;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnDOPEventHandler OnDOP
        {
            add
            {
                OnDOPEventHandler firstEvent = this.evOnDOP;
                OnDOPEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnDOPEventHandler newEvent = (OnDOPEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnDOP, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnDOPEventHandler firstEvent = this.evOnDOP;
                OnDOPEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnDOPEventHandler newEvent = (OnDOPEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnDOP, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnDOP Event

        #region OnPosition Event
        /// <summary>
        /// Raised with latitude, longitude and height by ParseGPGGA (unless UseCompassPosition is
        /// set) and by ParseAlrinorPOS (unless AlrinorPOSPositionGround is set). Whether
        /// evOnPosition is null also decides whether ParseGPGGA, ParseGPGLL, ParseAlrinorPOS and
        /// ParseAlrinorTPV do any work.
        /// </summary>
        public delegate void OnPositionEventHandler(double dLat, double dLon, double dH);
        private OnPositionEventHandler evOnPosition;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnPositionEventHandler OnPosition
        {
            add
            {
                OnPositionEventHandler firstEvent = this.evOnPosition;
                OnPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnPositionEventHandler newEvent = (OnPositionEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnPosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnPositionEventHandler firstEvent = this.evOnPosition;
                OnPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnPositionEventHandler newEvent = (OnPositionEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnPosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnPosition Event

        #region OnPositionGround Event
        /// <summary>
        /// Uses the OnPosition signature. It is raised by ParseGEGND when UseCompassPosition is set
        /// and by ParseAlrinorPOS when AlrinorPOSPositionGround is set; both convert degrees by
        /// multiplying with π/180.
        /// </summary>
        private OnPositionEventHandler evOnPositionGround;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnPositionEventHandler OnPositionGround
        {
            add
            {
                OnPositionEventHandler firstEvent = this.evOnPositionGround;
                OnPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnPositionEventHandler newEvent = (OnPositionEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnPositionGround, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnPositionEventHandler firstEvent = this.evOnPositionGround;
                OnPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnPositionEventHandler newEvent = (OnPositionEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnPositionGround, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnPositionGround Event

        #region OnPosition2D Event
        /// <summary>
        /// Raised only by ParseGPGLL, whose sentence carries no height.
        /// </summary>
        public delegate void OnPosition2DEventHandler(double dLat, double dLon);
        private OnPosition2DEventHandler evOnPosition2D;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnPosition2DEventHandler OnPosition2D
        {
            add
            {
                OnPosition2DEventHandler firstEvent = this.evOnPosition2D;
                OnPosition2DEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnPosition2DEventHandler newEvent = (OnPosition2DEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnPosition2D, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnPosition2DEventHandler firstEvent = this.evOnPosition2D;
                OnPosition2DEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnPosition2DEventHandler newEvent = (OnPosition2DEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnPosition2D, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnPosition2D Event

        #region OnSatellites Event
        /// <summary>
        /// One GSV sentence holds up to four satellites, so each call gives four slots of number,
        /// azimuth, elevation and signal strength. Slots missing from the sentence arrive as 0,
        /// plus any number offset. The two flags mark the first and last sentence of a
        /// multi-sentence GSV group, so a listener can gather a full sky view.
        /// </summary>
        public delegate void OnSatellitesEventHandler(SatelliteType type, int iSV1, double dAz1, double dElev1, int iSNR1, int iSV2, double dAz2, double dElev2, int iSNR2, int iSV3, double dAz3, double dElev3, int iSNR3, int iSV4, double dAz4, double dElev4, int iSNR4, bool bFirstGSVSentence, bool bLastGSVSentence);
        private OnSatellitesEventHandler evOnSatellites;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnSatellitesEventHandler OnSatellites
        {
            add
            {
                OnSatellitesEventHandler firstEvent = this.evOnSatellites;
                OnSatellitesEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSatellitesEventHandler newEvent = (OnSatellitesEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnSatellites, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnSatellitesEventHandler firstEvent = this.evOnSatellites;
                OnSatellitesEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSatellitesEventHandler newEvent = (OnSatellitesEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnSatellites, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnSatellites Event

        #region OnReferencePosition Event
        /// <summary>
        /// ParseGEREF passes the base name from its sentence; ParseAlrinorReferenceBase passes an
        /// empty string every time.
        /// </summary>
        public delegate void OnReferencePositionEventHandler(double dLat, double dLon, double dH, string sBase);
        private OnReferencePositionEventHandler evOnReferencePosition;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnReferencePositionEventHandler OnReferencePosition
        {
            add
            {
                OnReferencePositionEventHandler firstEvent = this.evOnReferencePosition;
                OnReferencePositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnReferencePositionEventHandler newEvent = (OnReferencePositionEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnReferencePosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnReferencePositionEventHandler firstEvent = this.evOnReferencePosition;
                OnReferencePositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnReferencePositionEventHandler newEvent = (OnReferencePositionEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnReferencePosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnReferencePosition Event
        #region OnInvalidPosition Event
        /// <summary>
        /// Raised when a sentence arrives but its position fields are empty: by ParseGPGGA,
        /// ParseGPGLL, ParseGEGND and ParseAlrinorPOS.
        /// </summary>
        public delegate void OnInvalidPositionEventHandler();
        private OnInvalidPositionEventHandler evOnInvalidPosition;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnInvalidPositionEventHandler OnInvalidPosition
        {
            add
            {
                OnInvalidPositionEventHandler firstEvent = this.evOnInvalidPosition;
                OnInvalidPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnInvalidPositionEventHandler newEvent = (OnInvalidPositionEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnInvalidPosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnInvalidPositionEventHandler firstEvent = this.evOnInvalidPosition;
                OnInvalidPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnInvalidPositionEventHandler newEvent = (OnInvalidPositionEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnInvalidPosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnInvalidPosition Event
        #region OnQuality Event
        /// <summary>
        /// iAGE is -1 when no correction age is known. dt pairs the time from the sentence with the
        /// current UTC date. ParseAlrinorPOS takes the month and day from its own sentence instead.
        /// </summary>
        public delegate void OnQualityEventHandler(GPSFixQuality quality, short iAGE, DateTime dt);
        private OnQualityEventHandler evOnQuality;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnQualityEventHandler OnQuality
        {
            add
            {
                OnQualityEventHandler firstEvent = this.evOnQuality;
                OnQualityEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnQualityEventHandler newEvent = (OnQualityEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnQuality, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnQualityEventHandler firstEvent = this.evOnQuality;
                OnQualityEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnQualityEventHandler newEvent = (OnQualityEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnQuality, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnQuality Event

        #region OnCovarianceFactors Event
        /// <summary>
        /// The six distinct entries of a symmetric 3×3 covariance. Raised by ParseGECVC and by both
        /// layouts of ParseAlrinorPOS.
        /// </summary>
        public delegate void OnCovarianceFactorsEventHandler(double dCovXX, double dCovXY, double dCovXZ, double dCovYY, double dCovYZ, double dCovZZ);
        private OnCovarianceFactorsEventHandler evOnCovarianceFactors;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnCovarianceFactorsEventHandler OnCovarianceFactors
        {
            add
            {
                OnCovarianceFactorsEventHandler firstEvent = this.evOnCovarianceFactors;
                OnCovarianceFactorsEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnCovarianceFactorsEventHandler newEvent = (OnCovarianceFactorsEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnCovarianceFactors, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnCovarianceFactorsEventHandler firstEvent = this.evOnCovarianceFactors;
                OnCovarianceFactorsEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnCovarianceFactorsEventHandler newEvent = (OnCovarianceFactorsEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnCovarianceFactors, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnCovarianceFactors Event

        #region OnBatteryLevel Event
        /// <summary>
        /// Both levels arrive already multiplied by ten, or as -1 for an empty field. Raised by
        /// ParseAlrinorBattery.
        /// </summary>
        public delegate void OnBatteryLevelEventHandler(int iLevelA, int iLevelB);
        private OnBatteryLevelEventHandler evOnBatteryLevel;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnBatteryLevelEventHandler OnBatteryLevel
        {
            add
            {
                OnBatteryLevelEventHandler firstEvent = this.evOnBatteryLevel;
                OnBatteryLevelEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnBatteryLevelEventHandler newEvent = (OnBatteryLevelEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnBatteryLevel, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnBatteryLevelEventHandler firstEvent = this.evOnBatteryLevel;
                OnBatteryLevelEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnBatteryLevelEventHandler newEvent = (OnBatteryLevelEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnBatteryLevel, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnBatteryLevel Event

        #region OnUsedSatellites Event
        /// <summary>
        /// Raised with the GGA satellite count by ParseGPGGA and ParseAlrinorGPGGA; the count is 0
        /// when the field is empty.
        /// </summary>
        public delegate void OnUsedSatellitesEventHandler(short iUsedSatellites);
        private OnUsedSatellitesEventHandler evOnUsedSatellites;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnUsedSatellitesEventHandler OnUsedSatellites
        {
            add
            {
                OnUsedSatellitesEventHandler firstEvent = this.evOnUsedSatellites;
                OnUsedSatellitesEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnUsedSatellitesEventHandler newEvent = (OnUsedSatellitesEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnUsedSatellites, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnUsedSatellitesEventHandler firstEvent = this.evOnUsedSatellites;
                OnUsedSatellitesEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnUsedSatellitesEventHandler newEvent = (OnUsedSatellitesEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnUsedSatellites, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnUsedSatellites Event

        #region OnBaseName Event
        /// <summary>
        /// Raised with GGA field 14 by the same two GGA methods; it can be an empty string.
        /// </summary>
        public delegate void OnBaseNameEventHandler(string sBase);
        private OnBaseNameEventHandler evOnBaseName;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnBaseNameEventHandler OnBaseName
        {
            add
            {
                OnBaseNameEventHandler firstEvent = this.evOnBaseName;
                OnBaseNameEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnBaseNameEventHandler newEvent = (OnBaseNameEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnBaseName, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnBaseNameEventHandler firstEvent = this.evOnBaseName;
                OnBaseNameEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnBaseNameEventHandler newEvent = (OnBaseNameEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnBaseName, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnBaseName Event

        #region OnDirectionSpeed Event
        /// <summary>
        /// bDirection is true when the VTG course is marked "T", and bSpeed is true when the speed
        /// unit is "K". Raised by ParseGPVTG.
        /// </summary>
        public delegate void OnDirectionSpeedEventHandler(bool bDirection, double dAngle, bool bSpeed, double dSpeed);
        private OnDirectionSpeedEventHandler evOnDirectionSpeed;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnDirectionSpeedEventHandler OnDirectionSpeed
        {
            add
            {
                OnDirectionSpeedEventHandler firstEvent = this.evOnDirectionSpeed;
                OnDirectionSpeedEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnDirectionSpeedEventHandler newEvent = (OnDirectionSpeedEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnDirectionSpeed, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnDirectionSpeedEventHandler firstEvent = this.evOnDirectionSpeed;
                OnDirectionSpeedEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnDirectionSpeedEventHandler newEvent = (OnDirectionSpeedEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnDirectionSpeed, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnDirectionSpeed Event

        #region OnGSMLevel Event
        public delegate void OnGSMLevelEventHandler(int iLevel);
        private OnGSMLevelEventHandler evOnGSMLevel;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnGSMLevelEventHandler OnGSMLevel
        {
            add
            {
                OnGSMLevelEventHandler firstEvent = this.evOnGSMLevel;
                OnGSMLevelEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnGSMLevelEventHandler newEvent = (OnGSMLevelEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnGSMLevel, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnGSMLevelEventHandler firstEvent = this.evOnGSMLevel;
                OnGSMLevelEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnGSMLevelEventHandler newEvent = (OnGSMLevelEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnGSMLevel, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnGSMLevel Event

        #region OnNMEASentence Event
        /// <summary>
        /// Shared by OnNMEASentence and OnGenericSentence.
        /// </summary>
        public delegate void OnSentenceEventHandler(string sentence);

        /// <summary>
        /// Gets every line that passed the checksum, cut to start at its start character and end
        /// before the '*', just before the line is dispatched.
        /// </summary>
        private OnSentenceEventHandler evOnNMEASentence;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnSentenceEventHandler OnNMEASentence
        {
            add
            {
                OnSentenceEventHandler firstEvent = this.evOnNMEASentence;
                OnSentenceEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSentenceEventHandler newEvent = (OnSentenceEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnNMEASentence, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnSentenceEventHandler firstEvent = this.evOnNMEASentence;
                OnSentenceEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSentenceEventHandler newEvent = (OnSentenceEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnNMEASentence, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnNMEASentence Event
        #region OnGenericSentence Event
        /// <summary>
        /// Gets lines that failed the checksum, exactly as cut at the line end (leading bytes and
        /// the "*hh" tail included), and valid lines whose type no method handles.
        /// </summary>
        private OnSentenceEventHandler evOnGenericSentence;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnSentenceEventHandler OnGenericSentence
        {
            add
            {
                OnSentenceEventHandler firstEvent = this.evOnGenericSentence;
                OnSentenceEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSentenceEventHandler newEvent = (OnSentenceEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnGenericSentence, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnSentenceEventHandler firstEvent = this.evOnGenericSentence;
                OnSentenceEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSentenceEventHandler newEvent = (OnSentenceEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnGenericSentence, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnGenericSentence Event

        #region OnMessage Event
        /// <summary>
        /// Raised by ParseAlrinorMessage with the text of field 6.
        /// </summary>
        public delegate void OnMessageEventHandler(string message);
        private OnMessageEventHandler evOnMessage;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnMessageEventHandler OnMessage
        {
            add
            {
                OnMessageEventHandler firstEvent = this.evOnMessage;
                OnMessageEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnMessageEventHandler newEvent = (OnMessageEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnMessage, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnMessageEventHandler firstEvent = this.evOnMessage;
                OnMessageEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnMessageEventHandler newEvent = (OnMessageEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnMessage, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnMessage Event

        #region OnRTCM31 Event
        public delegate void OnRTCM31EventHandler(int iMsgGroup, int iMsgType, int iBytes, byte[] vData);
        private OnRTCM31EventHandler evOnRTCM31;
        /// <summary>
        /// Событие возникает при получении резултата процедуры
        /// </summary>
        public event OnRTCM31EventHandler OnRTCM31
        {
            add
            {
                OnRTCM31EventHandler firstEvent = this.evOnRTCM31;
                OnRTCM31EventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnRTCM31EventHandler newEvent = (OnRTCM31EventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnRTCM31, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnRTCM31EventHandler firstEvent = this.evOnRTCM31;
                OnRTCM31EventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnRTCM31EventHandler newEvent = (OnRTCM31EventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnRTCM31, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnRTCM31 Event

        #region OnSensorPosition Event
        /// <summary>
        /// Angles arrive after Maths.DegreesToRadians. bInterference is true when its sentence
        /// field reads "0". Raised by ParseGEPOSE.
        /// </summary>
        public delegate void OnSensorPoseEventHandler(double dPitch, double dRoll, double dTilt, double dOrientation, bool bInterference);
        private OnSensorPoseEventHandler evOnSensorPose;

        public event OnSensorPoseEventHandler OnSensorPosition
        {
            add
            {
                OnSensorPoseEventHandler firstEvent = this.evOnSensorPose;
                OnSensorPoseEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSensorPoseEventHandler newEvent = (OnSensorPoseEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnSensorPose, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnSensorPoseEventHandler firstEvent = this.evOnSensorPose;
                OnSensorPoseEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSensorPoseEventHandler newEvent = (OnSensorPoseEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnSensorPose, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnSensorPosition Event

        #region OnSensorGroundPosition Event
        public delegate void OnSensorGroundPositionEventHandler(double dLat, double dLon, double dHeight);
        private OnSensorGroundPositionEventHandler evOnSensorGroundPosition;

        public event OnSensorGroundPositionEventHandler OnSensorGroundPosition
        {
            add
            {
                OnSensorGroundPositionEventHandler firstEvent = this.evOnSensorGroundPosition;
                OnSensorGroundPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSensorGroundPositionEventHandler newEvent = (OnSensorGroundPositionEventHandler)Delegate.Combine(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnSensorGroundPosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
            remove
            {
                OnSensorGroundPositionEventHandler firstEvent = this.evOnSensorGroundPosition;
                OnSensorGroundPositionEventHandler secondEvent;
                do
                {
                    secondEvent = firstEvent;
                    OnSensorGroundPositionEventHandler newEvent = (OnSensorGroundPositionEventHandler)Delegate.Remove(secondEvent, value);
                    firstEvent = System.Threading.Interlocked.CompareExchange(ref evOnSensorGroundPosition, newEvent, secondEvent);
                } while (firstEvent != secondEvent);
            }
        }
        #endregion //OnSensorGroundPosition Event

        /// <summary>
        /// Starts with an empty buffer, no stored GGA and all options off. The age starts at -1, so
        /// ParseAlrinorPOS reports no age until a GGA has been read.
        /// </summary>
        public TNMEAParser()
        {
            sPrevSentence = "";
            m_bGlonassData = false;
            m_sLastGGA = "";
            m_bAllGGA = false;
            m_bUseCompassPosition = false;
            m_vEOL = new char[] {'\r', '\n'};
            m_bAlrinorPOSPositionGround = false;
            m_iAGE = -1;
        }


        public void ParseBasic(string sentence)
        {
            int iEOL = -1;
            try
            {
                // Appending to the tail left by the previous call lets a line split between chunks
                // be seen whole; an empty buffer simply takes the chunk.
                if (sPrevSentence.Length > 0)
                    sPrevSentence += sentence;
                else
                    sPrevSentence = sentence;

                // -1 means no complete line yet, so the whole buffer waits for more data and the
                // loop body never runs.
                iEOL = sPrevSentence.IndexOfAny(m_vEOL);
                while (iEOL >= 0)
                {
                    sentence = sPrevSentence.Substring(0, iEOL);
                    if (this.IsValidNMEA(sentence))
                    {
                        // The checksum passed, so the line holds a start character. Text before
                        // it, such as the <STX> shown in the POS examples further down, is
                        // dropped. The cut ends before the first '*', so neither the event nor the
                        // parsers ever see "*hh".
                        int iIndex = sentence.IndexOf('$');
                        if (iIndex < 0)
                            iIndex = sentence.IndexOf('@');
                        sentence = sentence.Substring(iIndex,
                            sentence.IndexOf('*') - iIndex);
                        if (evOnNMEASentence != null)
                            evOnNMEASentence(sentence);

                        // Only the start character, talker and type are compared, e.g. "$GNGGA"
                        // from "$GNGGA,101956.00,...". The match is case-sensitive, and anything
                        // without a branch falls to OnGenericSentence.
                        string sSentenceType = sentence.Substring(0, 6);
                        //$GPGGA&$GNGGA
                        if ((sSentenceType == "$GPGGA") || (sSentenceType == "$GNGGA"))
                            this.ParseGPGGA(sentence);

                        //$GPGLL&$GNGLL
                        else if ((sSentenceType == "$GPGLL") || (sSentenceType == "$GNGLL"))
                            this.ParseGPGLL(sentence);

                        else if (sSentenceType == "$GPGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGPS);

                        else if (sSentenceType == "$GLGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGLONASS);

                        else if (sSentenceType == "$BDGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stBEIDOU);

                        else if (sSentenceType == "$GAGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGALILEO);

                        //$GPGSA&$GNGSA
                        else if ((sSentenceType == "$GPGSA") || (sSentenceType == "$GNGSA"))
                            this.ParseGPGSA(sentence);

                        //$GPGST&$GNGST
                        else if ((sSentenceType == "$GPGST") || (sSentenceType == "$GNGST"))
                            this.ParseGPGST(sentence);

                        else if (sSentenceType == "$GPGGQ")
                            this.ParseGPGGQ(sentence);

                        //$GPVTG&$GNVTG
                        else if ((sSentenceType == "$GPVTG") || (sSentenceType == "$GNVTG"))
                            this.ParseGPVTG(sentence);

                        else if (sSentenceType == "$GPACC")
                            this.ParseGPACCURACY(sentence);

                        else if (evOnGenericSentence != null)
                            evOnGenericSentence(sentence);
                    }
                    else
                    {
                        // A line that failed the checksum is passed on whole, including anything
                        // before the start character and after the '*'.
                        if (evOnGenericSentence != null)
                            evOnGenericSentence(sentence);
                    }
                    // Skips the line plus a two-character terminator. For example, with
                    // "$X*12\r\n$GP" iEOL is 5 and the buffer becomes "$GP", kept for the next
                    // call. When nothing follows the terminator, the buffer is emptied and the
                    // loop stops.
                    if (sPrevSentence.Length > iEOL + 2)
                        sPrevSentence = sPrevSentence.Substring(iEOL + 2);//пропускаем \r\n
                    else
                    {
                        sPrevSentence = "";
                        break;
                    }

                    iEOL = sPrevSentence.IndexOfAny(m_vEOL);
                }
            }
            catch
            {
                // The line being handled when the exception occurred is dropped, so that the
                // next call goes on with the lines after it.
                if (iEOL >= 0)
                    sPrevSentence = (sPrevSentence.Length > iEOL + 2) ? sPrevSentence.Substring(iEOL + 2) : "";
            }
        }

        /// <summary>
        /// Entry point for streams that mix standard NMEA with @-prefixed sentences. A line ends
        /// only at a Common.CR that sits three characters after a '*', so the same character
        /// elsewhere inside a payload does not split the line. Validity and the start position both
        /// come from IsValidGENMEA.
        /// </summary>
        public void Parse(string sentence)
        {
            int iCR = -1;
            try
            {
                if (sPrevSentence.Length > 0)
                    sPrevSentence += sentence;
                else
                    sPrevSentence = sentence;

                int iIndex;
                // Finds the first Common.CR that closes a checksum. In "$A*1F" followed by the CR,
                // the CR is at index 5 and index 2 holds '*', so it is accepted. A CR at index 3
                // or later with anything else three places back is passed over, and the search
                // goes on from the next character. A CR at index 0–2 is taken without that test.
                iCR = sPrevSentence.IndexOf(Common.CR);
                while ((iCR >= 3) && (sPrevSentence[iCR - 3] != '*'))
                    iCR = sPrevSentence.IndexOf(Common.CR, iCR + 1);
                while (iCR >= 0)
                {
                    sentence = sPrevSentence.Substring(0, iCR);
                    // iIndex receives the position of the start byte found while the checksum was
                    // computed. Code page 437 is single-byte, so that byte index is also the
                    // character index that Substring needs.
                    if (this.IsValidGENMEA(sentence, out iIndex))
                    {
                        // The cut runs from the start byte to the last '*', so a '*' earlier in
                        // the text stays in the sentence.
                        sentence = sentence.Substring(iIndex, sentence.LastIndexOf('*') - iIndex);
                        if (evOnNMEASentence != null)
                            evOnNMEASentence(sentence);

                        string sSentenceType = sentence.Substring(0, 6);
                        //$GPGGA&$GNGGA
                        if ((sSentenceType == "$GPGGA") || (sSentenceType == "$GNGGA"))
                            this.ParseGPGGA(sentence);

                        //$GPGLL&$GNGLL
                        else if ((sSentenceType == "$GPGLL") || (sSentenceType == "$GNGLL"))
                            this.ParseGPGLL(sentence);

                        else if (sSentenceType == "$GPGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGPS);

                        else if (sSentenceType == "$GLGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGLONASS);

                        else if (sSentenceType == "$BDGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stBEIDOU);

                        else if (sSentenceType == "$GAGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGALILEO);

                        //$GPGSA&$GNGSA
                        else if ((sSentenceType == "$GPGSA") || (sSentenceType == "$GNGSA"))
                            this.ParseGPGSA(sentence);

                        //$GPGST&$GNGST
                        else if ((sSentenceType == "$GPGST") || (sSentenceType == "$GNGST"))
                            this.ParseGPGST(sentence);

                        else if (sSentenceType == "$GPGGQ")
                            this.ParseGPGGQ(sentence);

                        else if (sSentenceType == "@GEREF")
                            this.ParseGEREF(sentence);

                        else if (sSentenceType == "@GEVCV")
                            this.ParseGECVC(sentence);

                        else if ((sSentenceType == "$GPVTG") || (sSentenceType == "$GNVTG"))
                            this.ParseGPVTG(sentence);

                        else if (sSentenceType == "@GEPOS")
                            this.ParseGEPOSE(sentence);

                        else if (sSentenceType == "@GEGND")
                            this.ParseGEGND(sentence);

                        else if (sSentenceType == "@GERTC")
                        {
                            // RTCM lines are told apart by the message number after the prefix,
                            // e.g. "@GERTCM1023,..." goes to ParseGERTCM with 1023. Other numbers
                            // match no branch and are dropped without reaching OnGenericSentence.
                            sSentenceType = sentence.Substring(0, 11);
                            if (sSentenceType == "@GERTCM1021")
                                this.ParseGERTCM(sentence, 1021);
                            else if (sSentenceType == "@GERTCM1023")
                                this.ParseGERTCM(sentence, 1023);
                            else if (sSentenceType == "@GERTCM1025")
                                this.ParseGERTCM(sentence, 1025);
                        }
                        else if (evOnGenericSentence != null)
                            evOnGenericSentence(sentence);
                    }
                    else
                    {
                        if (evOnGenericSentence != null)
                            evOnGenericSentence(sentence);
                    }
                    // Same two-character skip as in ParseBasic.
                    if (sPrevSentence.Length > iCR + 2)
                        sPrevSentence = sPrevSentence.Substring(iCR + 2);//пропускаем \r\n
                    else
                    {
                        sPrevSentence = "";
                        break;
                    }

                    // Repeats the '*'-anchored search on the remaining text, with the same index
                    // 0–2 behaviour as before the loop.
                    iCR = sPrevSentence.IndexOf(Common.CR);
                    while ((iCR >= 3) && (sPrevSentence[iCR - 3] != '*'))
                        iCR = sPrevSentence.IndexOf(Common.CR, iCR + 1);
                }
            }
            catch
            {
                // The line being handled when the exception occurred is dropped, so that the
                // next call goes on with the lines after it.
                if (iCR >= 0)
                    sPrevSentence = (sPrevSentence.Length > iCR + 2) ? sPrevSentence.Substring(iCR + 2) : "";
            }
        }
        
        /// <summary>
        /// Entry point for the stream carrying $PLEIR sentences. Line splitting matches Parse, but
        /// only '$' starts a sentence. GGA goes to ParseAlrinorGPGGA, which updates only the
        /// satellite count, base name and age; positions come from $PLEIR,POS.
        /// </summary>
        public void ParseAlrinor(string sentence)
        {
            int iCR = -1;
            try
            {
                if (sPrevSentence.Length > 0)
                    sPrevSentence += sentence;
                else
                    sPrevSentence = sentence;

                int iIndex;
                iCR = sPrevSentence.IndexOf(Common.CR);
                while ((iCR >= 3) && (sPrevSentence[iCR - 3] != '*'))
                    iCR = sPrevSentence.IndexOf(Common.CR, iCR + 1);
                while (iCR >= 0)
                {
                    sentence = sPrevSentence.Substring(0, iCR);
                    if (this.IsValidAlrinorNMEA(sentence))
                    {
                        // IsValidAlrinorNMEA succeeded, so a '$' exists and IndexOf cannot return
                        // -1 here.
                        iIndex = sentence.IndexOf('$');
                        sentence = sentence.Substring(iIndex, sentence.LastIndexOf('*') - iIndex);
                        if (evOnNMEASentence != null)
                            evOnNMEASentence(sentence);

                        // The GGA choice depends on m_bGlonassData. Before any $GLGGA, $GPGGA is
                        // used and $GNGGA is not. The first $GLGGA only sets the flag; after that,
                        // $GNGGA is used and $GPGGA and $GLGGA are not. A GGA that is not used
                        // fails every later test and ends at OnGenericSentence. With AllGGA set,
                        // $GPGGA and $GNGGA are used every time.
                        string sSentenceType = sentence.Substring(0, 6);
                        //$GPGGA
                        if ((sSentenceType == "$GPGGA") && (m_bAllGGA || (!m_bGlonassData)))
                            this.ParseAlrinorGPGGA(sentence);
                        else if ((sSentenceType == "$GLGGA") && (m_bAllGGA || (!m_bGlonassData)))
                            m_bGlonassData = true;
                        //$GNGGA
                        else if ((sSentenceType == "$GNGGA") && (m_bAllGGA || m_bGlonassData))
                            this.ParseAlrinorGPGGA(sentence);
                        else if (sSentenceType == "$GPGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGPS);

                        else if (sSentenceType == "$GLGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGLONASS);

                        else if (sSentenceType == "$BDGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stBEIDOU);

                        else if (sSentenceType == "$GAGSV")
                            this.ParseGPGSV(sentence, SatelliteType.stGALILEO);

                        //$GPGSA&$GNGSA&$GLGSA
                        else if ((sSentenceType == "$GPGSA") || (sSentenceType == "$GNGSA") || (sSentenceType == "$GLGSA"))
                            this.ParseGPGSA(sentence);

                        //$GPVTG&$GNVTG
                        else if ((sSentenceType == "$GPVTG") || (sSentenceType == "$GNVTG"))
                            this.ParseGPVTG(sentence);

                        else
                        {
                            // The proprietary sentences share the "$PLEIR," head, so the type is
                            // taken from the first eleven characters, e.g. "$PLEIR,BAT," from
                            // "$PLEIR,BAT,0111,3,4".
                            sSentenceType = sentence.Substring(0, 11);
                            if (sSentenceType == "$PLEIR,POS,")
                                this.ParseAlrinorPOS(sentence);
                            else if (sSentenceType == "$PLEIR,BAT,")
                                this.ParseAlrinorBattery(sentence);
                            else if (sSentenceType == "$PLEIR,RTP,")
                                this.ParseAlrinorReferenceBase(sentence);
                            else if (sSentenceType == "$PLEIR,MSG,")
                                this.ParseAlrinorMessage(sentence);
                            else if (sSentenceType == "$PLEIR,RTM,")
                                this.ParseAlrinorRTCM31(sentence);
                            else if (sSentenceType == "$PLEIR,TPV,")
                                this.ParseAlrinorTPV(sentence);
                            else if (evOnGenericSentence != null)
                                evOnGenericSentence(sentence);
                        }
                    }
                    else
                    {
                        if (evOnGenericSentence != null)
                            evOnGenericSentence(sentence);
                    }
                    if (sPrevSentence.Length > iCR + 2)
                        sPrevSentence = sPrevSentence.Substring(iCR + 2);//пропускаем \r\n
                    else
                    {
                        sPrevSentence = "";
                        break;
                    }

                    iCR = sPrevSentence.IndexOf(Common.CR);
                    while ((iCR >= 3) && (sPrevSentence[iCR - 3] != '*'))
                        iCR = sPrevSentence.IndexOf(Common.CR, iCR + 1);
                }
            }
            catch
            {
                // The line being handled when the exception occurred is dropped, so that the
                // next call goes on with the lines after it.
                if (iCR >= 0)
                    sPrevSentence = (sPrevSentence.Length > iCR + 2) ? sPrevSentence.Substring(iCR + 2) : "";
            }
        }


        /// <summary>
        /// Set to use every GGA kind in ParseAlrinor, regardless of whether a $GLGGA has been seen.
        /// </summary>
        public bool AllGGA
        {
            set { m_bAllGGA = value; }
        }
        public bool UseCompassPosition
        {
            set { m_bUseCompassPosition = value; }
        }

        //@GEREF,15.80945124293076,46.41786810190354,1.097271800881624,c9,0*32
        public void ParseGEREF(string sentence)
        {
            // Fields 1–3 are decimal degrees and a height, and field 4 is the base name. With the
            // example above this gives about 0.27593 rad, 0.81014 rad, height 1.0973 and base
            // "c9"; the dispatcher has already removed "*32", so field 5 is "0".
            if (evOnReferencePosition != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 5)
                {
                    if ((vWords[1].Length > 0) && (vWords[2].Length > 0) && (vWords[3].Length > 0))
                    {
                        double dLat = Common.StringToDouble(vWords[1]) * Math.PI / 180; // Rad
                        double dLon = Common.StringToDouble(vWords[2]) * Math.PI / 180; // Rad
                        double dH = Common.StringToDouble(vWords[3]);
                        evOnReferencePosition(dLat, dLon, dH, vWords[4]);
                    }
                }
            }
        }

        public void ParseGECVC(string sentence)
        {
            if (evOnCovarianceFactors != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 10)
                {
                    if ((vWords[1].Length > 0) && (vWords[2].Length > 0) && (vWords[3].Length > 0) &&
                        (vWords[5].Length > 0) && (vWords[6].Length > 0) && (vWords[9].Length > 0))
                    {
                        double dCovXX = Common.StringToDouble(vWords[1]);
                        double dCovXY = Common.StringToDouble(vWords[2]);
                        double dCovXZ = Common.StringToDouble(vWords[3]);
                        double dCovYY = Common.StringToDouble(vWords[5]);
                        double dCovYZ = Common.StringToDouble(vWords[6]);
                        double dCovZZ = Common.StringToDouble(vWords[9]);
                        evOnCovarianceFactors(dCovXX, dCovXY, dCovXZ, dCovYY, dCovYZ, dCovZZ);
                    }
                }
            }
        }

        /// <summary>
        /// Fields 6 and 7 are the two horizontal errors and field 8 the vertical one. The
        /// horizontal RMS is the larger of the first two, e.g. "0.012" and "0.009" give 0.012, with
        /// 0.020 from field 8 passed as the vertical value.
        /// </summary>
        public void ParseGPGST(string sentence)
        {
            if (evOnRMS != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 9)
                {
                    if ((vWords[6].Length > 0) && (vWords[7].Length > 0) && (vWords[8].Length > 0))
                    {
                        double dRMajor = Common.StringToDouble(vWords[6]);
                        double dRMinor = Common.StringToDouble(vWords[7]);
                        float fHRMS = (float)Math.Max(dRMajor, dRMinor);
                        float fVRMS = (float)Common.StringToDouble(vWords[8]);
                        evOnRMS((float)dRMajor, (float)dRMinor, fHRMS, fVRMS);
                    }
                }
            }
        }

        /// <summary>
        /// GSA carries the mode, the fix type and twelve satellite slots in fields 1–14. The three
        /// DOP values therefore sit at 15–17, and at least 18 fields are needed even when the slots
        /// are empty.
        /// </summary>
        public void ParseGPGSA(string sentence)
        {
            if (evOnDOP != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 18)
                {
                    if ((vWords[15].Length > 0) && (vWords[16].Length > 0) && (vWords[17].Length > 0))
                    {
                        float dPDOP = (float)Common.StringToDouble(vWords[15]);
                        float dHDOP = (float)Common.StringToDouble(vWords[16]);
                        float dVDOP = (float)Common.StringToDouble(vWords[17]);
                        evOnDOP(dPDOP, dHDOP, dVDOP, false, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Only field 9 is read, as horizontal RMS; the other three values are 0.
        /// </summary>
        public void ParseGPGGQ(string sentence)
        {
            if (evOnRMS != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 9)
                {
                    if (vWords[9].Length > 0)
                    {
                        float dHRMS = (float)Common.StringToDouble(vWords[9]);
                        evOnRMS(0f, 0f, dHRMS, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Decodes GGA fix time, position, quality, satellite count, age and station. It raises
        /// OnPosition, OnQuality, OnUsedSatellites and OnBaseName, or OnInvalidPosition in place of
        /// OnPosition when a position field is empty. Without an OnPosition listener nothing
        /// happens, and m_sLastGGA is not stored either.
        /// </summary>
        public void ParseGPGGA(string sentence)
        {
            if (evOnPosition != null)
            {
                m_sLastGGA = sentence;
                // Fallback time when field 1 is empty. It also supplies the date, since GGA
                // carries none.
                DateTime dt = DateTime.Now.ToUniversalTime();
                short iAGE;
                string sBase;
                double dLat;
                double dLon;
                double dH;
                GPSFixQuality quality;
                bool b = false;

                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 15)
                {
                    // Time 
                    if (vWords[1].Length > 0)
                    {
                        // Field 1 is hhmmss[.sss]; "101956.00" gives 10, 19 and 56.
                        int hh = Convert.ToInt32(vWords[1].Substring(0, 2));
                        int mm = Convert.ToInt32(vWords[1].Substring(2, 2));
                        int ss = Convert.ToInt32(vWords[1].Substring(4, 2));
                        int ms = 0;
                        // The fraction digits are read as thousandths of a second. For example,
                        // "102337.421" gives 421 ms and "101956.5" gives 500 ms.
                        if (vWords[1].Length > 7)
                            ms = Convert.ToInt32(vWords[1].Substring(7).PadRight(3, '0').Substring(0, 3));
                        // Carries a seconds value of 60 into the next minute and a minute value of
                        // 60 into the next hour, so 10:59:60 becomes 11:00:00.
                        if (ss >= 60)
                        {
                            ss = 0;
                            ++mm;
                        }
                        if (mm >= 60)
                        {
                            mm = 0;
                            ++hh;
                        }
                        // Year, month and day come from the current UTC clock.
                        dt = new DateTime(dt.Year, dt.Month, dt.Day, hh, mm, ss, ms);
                    }
                    // Latitude + Longitude + Altitude
                    if ((vWords[2].Length > 0) && (vWords[3].Length > 0) &&
                        (vWords[4].Length > 0) && (vWords[5].Length > 0) &&
                        (vWords[9].Length > 0))
                    {
                        // Pads the part before the decimal point to four digits so that the
                        // degrees are always the first two characters: "624.1491" becomes
                        // "0624.1491" and reads as 6° 24.1491'.
                        int iPos = vWords[2].IndexOf(".");
                        string sTmp = "";
                        if (iPos >= 0)
                        {
                            sTmp = vWords[2].Substring(0, iPos);
                            sTmp = sTmp.PadLeft(4, '0');
                            vWords[2] = sTmp + vWords[2].Substring(iPos);
                        }
                        double dDeg;
                        double dMin;
                        dDeg = Common.StringToDouble(vWords[2].Substring(0, 2));
                        dMin = Common.StringToDouble(vWords[2].Substring(2));
                        // For example, "4624.1491" gives 46 + 24.1491/60 = 46.402485° before
                        // conversion, and the result is negated for 'S'.
                        dLat = Maths.DegreesToRadians(dDeg + dMin / 60);
                        if (vWords[3][0] == 'S')
                            dLat = -dLat;

                        // Longitude gets the same padding with three degree digits: "1530.3829"
                        // becomes "01530.3829" and gives 15 + 30.3829/60 = 15.506382°, negated for
                        // 'W'.
                        iPos = vWords[4].IndexOf(".");
                        sTmp = "";
                        if (iPos >= 0)
                        {
                            sTmp = vWords[4].Substring(0, iPos);
                            sTmp = sTmp.PadLeft(5, '0');
                            vWords[4] = sTmp + vWords[4].Substring(iPos);
                        }

                        dDeg = Common.StringToDouble(vWords[4].Substring(0, 3));
                        dMin = Common.StringToDouble(vWords[4].Substring(3));
                        dLon = Maths.DegreesToRadians(dDeg + dMin / 60);
                        if (vWords[5][0] == 'W')
                            dLon = -dLon;

                        // Height is field 9 plus field 11 when field 11 is present. In GGA these
                        // are the altitude above the geoid and the geoid separation. With the
                        // example above ParseAlrinorGPGGA, that is 369.069 + 42.232 = 411.301.
                        dH = Common.StringToDouble(vWords[9]);
                        if (vWords[11].Length > 0)
                            dH += Common.StringToDouble(vWords[11]);

                        b = true;
                    }
                    else
                    {
                        // These zeros are placeholders: b stays false, so they are never reported
                        // as a position.
                        dLat = 0;
                        dLon = 0;
                        dH = 0;
                    }
                    // AGE
                    if (vWords[13].Length > 0)
                        iAGE = (short)Common.StringToDouble(vWords[13]);
                    else
                        iAGE = -1;
                    // Station
                    sBase = vWords[14];
                    // Quality
                    quality = GPSFixQuality.fqUnknown;
                    // The age from field 13 was cast to short above, which truncates: "23.9"
                    // becomes 23, where ParseAlrinorGPGGA rounds up to 24. GGA code '1' maps to
                    // autonomous here, while ParseAlrinorPOS maps its own "1" to RTK float.
                    if (vWords[6].Length > 0)
                    {
                        // Only the first character of field 6 is read. Codes not listed stay
                        // fqUnknown.
                        if (vWords[6][0] == '0')
                            quality = GPSFixQuality.fqUnknown;
                        else if (vWords[6][0] == '1')
                            quality = GPSFixQuality.fqAutonomous;
                        else if (vWords[6][0] == '2')
                            quality = GPSFixQuality.fqDGPS;
                        else if (vWords[6][0] == '4')
                            quality = GPSFixQuality.fqRTKFixed;
                        else if (vWords[6][0] == '5')
                            quality = GPSFixQuality.fqRTKFloat;
                    }
                    // Used Satellites
                    short iUsedSatellites;
                    // Convert.ToInt16 needs a plain integer such as "20". Any other text throws,
                    // and the catch in the entry point drops the line.
                    if (vWords[7].Length > 0)
                        iUsedSatellites = Convert.ToInt16(vWords[7]);
                    else
                        iUsedSatellites = 0;

                    // A valid fix raises quality, satellite count and base name even when
                    // UseCompassPosition holds back OnPosition. For an invalid fix, those three
                    // follow OnInvalidPosition only when that event has a listener.
                    if (b)
                    {
                        if (!m_bUseCompassPosition)
                            evOnPosition(dLat, dLon, dH);
                        evOnQuality(quality, iAGE, dt);
                        evOnUsedSatellites(iUsedSatellites);
                        evOnBaseName(sBase);
                    }
                    else
                    {
                        if (evOnInvalidPosition != null)
                        {
                            evOnInvalidPosition();
                            evOnQuality(quality, iAGE, dt);
                            evOnUsedSatellites(iUsedSatellites);
                            evOnBaseName(sBase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the GLL latitude (field 1, with N/S in field 2) and longitude (field 3, with E/W
        /// in field 4) for OnPosition2D. Unlike ParseGPGGA it does not pad the degree digits, so
        /// "4624.1491" reads as 46° 24.1491' only when all four digits are present. It does nothing
        /// unless OnPosition has a listener.
        /// </summary>
        public void ParseGPGLL(string sentence)
        {
            if (evOnPosition != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 5)
                {
                    double dLat;
                    double dLon;
                    bool b = false;
                    if ((vWords[1].Length > 0) && (vWords[2].Length > 0) &&
                        (vWords[3].Length > 0) && (vWords[4].Length > 0))
                    {

                        double dDeg;
                        double dMin;
                        dDeg = Common.StringToDouble(vWords[1].Substring(0, 2));
                        dMin = Common.StringToDouble(vWords[1].Substring(2));
                        dLat = Maths.DegreesToRadians(dDeg + dMin / 60);
                        if (vWords[2][0] == 'S')
                            dLat = -dLat;

                        dDeg = Common.StringToDouble(vWords[3].Substring(0, 3));
                        dMin = Common.StringToDouble(vWords[3].Substring(3));
                        dLon = Maths.DegreesToRadians(dDeg + dMin / 60);
                        if (vWords[4][0] == 'W')
                            dLon = -dLon;

                        b = true;
                    }
                    else
                    {
                        dLat = 0;
                        dLon = 0;
                    }
                    if (b)
                    {
                        // OnPosition2D is raised only when someone listens to it.
                        if (evOnPosition2D != null)
                            evOnPosition2D(dLat, dLon);
                    }
                    else
                    {
                        if (evOnInvalidPosition != null)
                            evOnInvalidPosition();
                    }
                }
            }
        }

        /// <summary>
        /// Reads one GSV sentence. Field 1 is the number of sentences in the group and field 2 this
        /// sentence's number. Then come up to four blocks of satellite number, elevation, azimuth
        /// and signal strength, starting at fields 4, 8, 12 and 16.
        /// </summary>
        public void ParseGPGSV(string sentence, SatelliteType satType)
        {
            if (evOnSatellites != null)
            {
                int iSV1 = 0, iSV2 = 0, iSV3 = 0, iSV4 = 0, iSNR1 = 0, iSNR2 = 0, iSNR3 = 0, iSNR4 = 0;
                double dAz1 = 0, dAz2 = 0, dAz3 = 0, dAz4 = 0, dElev1 = 0, dElev2 = 0, dElev3 = 0, dElev4 = 0;
                bool bFirstGSVSentence, bLastGSVSentence;
                string[] vWords = this.GetWords(sentence);
                // The sentence is first when field 2 starts with '1' and last when field 2 equals
                // field 1. So "3,1" is first, "3,3" is last, and a one-sentence group "1,1" is
                // both.
                if (vWords[2].Length > 0)
                {
                    bFirstGSVSentence = (vWords[2][0] == '1');
                    bLastGSVSentence = (vWords[2] == vWords[1]);
                }
                else
                {
                    bFirstGSVSentence = false;
                    bLastGSVSentence = false;
                }

                for (int i = 1; i <= 4; ++i)
                {
                    // Block i spans fields 4i to 4i+3 and is read only if all four fields exist
                    // and its number is non-empty. For example, 15 fields (indices 0–14) allow
                    // blocks 1 and 2 only, since block 3 needs index 15.
                    if ((vWords.Length - 1 >= i * 4 + 3) && (vWords[i * 4].Length > 0))
                    {
                        if (i == 1)
                        {
                            iSV1 = Common.StringToInt(vWords[i * 4]);
                            dElev1 = Common.StringToDouble(vWords[i * 4 + 1]);
                            dAz1 = Common.StringToDouble(vWords[i * 4 + 2]);
                            iSNR1 = Common.StringToInt(vWords[i * 4 + 3]);
                            // A first satellite numbered 33–63 reclassifies the whole sentence as
                            // SBAS, whatever its talker, so no number offset is applied below.
                            if (iSV1 >= 33 && iSV1 <= 63)
                                satType = SatelliteType.stSBAS;
                        }
                        else if (i == 2)
                        {
                            iSV2 = Common.StringToInt(vWords[i * 4]);
                            dAz2 = Common.StringToDouble(vWords[i * 4 + 2]);
                            dElev2 = Common.StringToDouble(vWords[i * 4 + 1]);
                            iSNR2 = Common.StringToInt(vWords[i * 4 + 3]);
                        }
                        else if (i == 3)
                        {
                            iSV3 = Common.StringToInt(vWords[i * 4]);
                            dElev3 = Common.StringToDouble(vWords[i * 4 + 1]);
                            dAz3 = Common.StringToDouble(vWords[i * 4 + 2]);
                            iSNR3 = Common.StringToInt(vWords[i * 4 + 3]);
                        }
                        else if (i == 4)
                        {
                            iSV4 = Common.StringToInt(vWords[i * 4]);
                            dElev4 = Common.StringToDouble(vWords[i * 4 + 1]);
                            dAz4 = Common.StringToDouble(vWords[i * 4 + 2]);
                            iSNR4 = Common.StringToInt(vWords[i * 4 + 3]);
                        }
                    }
                }
                // Numbers are shifted into one range per system. The shift is chosen by the first
                // satellite only and added to all four slots, empty ones included: a $GLGSV with
                // 1, 2, 3 and an empty fourth slot reports 65, 66, 67 and 64. A first number
                // already at or above the threshold (65, 191 or 33) means no shift.
                int nAddValue = 0;
                if ((satType == SatelliteType.stGLONASS) && (iSV1 < 65))
                    nAddValue = 64;//начиная с этого спутника идут глонасовские
                if ((satType == SatelliteType.stBEIDOU) && (iSV1 < 191))
                    nAddValue = 190;
                if ((satType == SatelliteType.stGALILEO) && (iSV1 < 33))
                    nAddValue = 250;
                evOnSatellites(satType, iSV1 + nAddValue, dAz1, dElev1, iSNR1, iSV2 + nAddValue, dAz2, dElev2, iSNR2, iSV3 + nAddValue, dAz3, dElev3, iSNR3, iSV4 + nAddValue, dAz4, dElev4, iSNR4, bFirstGSVSentence, bLastGSVSentence);
            }
        }

        /// <summary>
        /// Needs at least 10 fields. The course comes from field 1 and the speed from field 7, and
        /// the unit letters in fields 2 and 8 become the two flags. The other VTG fields are not
        /// read.
        /// </summary>
        public void ParseGPVTG(string sentence)
        {
            if (evOnDirectionSpeed != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 10)
                {
                    if ((vWords[1].Length > 0) && (vWords[2].Length > 0) &&
                        (vWords[7].Length > 0) && (vWords[8].Length > 0))
                    {
                        double dAngle = Common.StringToDouble(vWords[1]);
                        dAngle = Maths.DegreesToRadians(dAngle);
                        bool bDirection = (vWords[2] == "T");
                        double dSpeed = Common.StringToDouble(vWords[7]);
                        bool bSpeed = (vWords[8] == "K");
                        evOnDirectionSpeed(bDirection, dAngle, bSpeed, dSpeed);
                    }
                }
            }
        }

        /// <summary>
        /// Fields 2 to 5 go to the pitch, roll, tilt and orientation arguments, and field 7 sets
        /// bInterference. Only fields 1–3 are tested for content before reading.
        /// </summary>
        private void ParseGEPOSE(string sentence)
        {
            if (evOnSensorPose != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 9)
                {
                    if ((vWords[1].Length > 0) && (vWords[2].Length > 0) && (vWords[3].Length > 0))
                    {
                        double dPitch = Maths.DegreesToRadians(Common.StringToDouble(vWords[2]));
                        double dRoll = Maths.DegreesToRadians(Common.StringToDouble(vWords[3]));
                        double dTilt = Maths.DegreesToRadians(Common.StringToDouble(vWords[4]));
                        double dAngle = Maths.DegreesToRadians(Common.StringToDouble(vWords[5]));
                        bool bInterference = (vWords[7] == "0");
                        evOnSensorPose(dPitch, dRoll, dTilt, dAngle, bInterference);
                    }
                }
            }
        }

        /// <summary>
        /// Works only when UseCompassPosition is set, matching ParseGPGGA holding back OnPosition
        /// in that mode. Fields 3–5 are decimal-degree latitude, longitude and height. If any of
        /// them is empty, OnInvalidPosition is raised instead.
        /// </summary>
        private void ParseGEGND(string sentence)
        {
            if (m_bUseCompassPosition)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 10)
                {
                    if ((vWords[3].Length > 0) && (vWords[4].Length > 0) && (vWords[5].Length > 0))
                    {
                        double dLat = Common.StringToDouble(vWords[3]) * Math.PI / 180; // Rad
                        double dLon = Common.StringToDouble(vWords[4]) * Math.PI / 180; // Rad
                        double dHeight = Common.StringToDouble(vWords[5]);
                        evOnPositionGround(dLat, dLon, dHeight);
                    }
                    else
                    {
                        evOnInvalidPosition();
                    }
                }
            }
        }

        //MT=@GERTCM1021
        //@GERTCM1021,59,001111100000100000101100100000000000000100000000 _02 c0
        //01111000000101110010111011010111000110001000000000000010001110000101010111010010000110100001010001100011100100110001000000000000010000000000100110001011110111101111001100011011011000010111010000111011010010101111001001100100000011001010011110100111000111001010100111011100101010010110001011111011001001011000111101101110100100000000001001011110000100101100000000000000000000000000000000000010001000000001110111110101010101000011011*60
        private void ParseGERTCM(string sentence, int iMsgType)
        {
            // Field 1 gives the byte count. The payload is everything after the second comma, so
            // any later commas stay in it. With the example above, iBytes is 59 and the payload
            // starts "0011111".
            if (evOnRTCM31 != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 3)
                {
                    int iBytes = Common.StringToInt(vWords[1]);
                    int iIndex;
                    for (int i = 1; i <= 2; ++i)
                    {
                        iIndex = sentence.IndexOf(',');
                        if (iIndex < 0)
                            break;
                        sentence = sentence.Substring(iIndex + 1);
                    }
                    // Code page 437 maps each character to one byte, so vData.Length equals the
                    // payload's character count.
                    byte[] vData = Encoding.GetEncoding(437).GetBytes(sentence);
                    evOnRTCM31(0, iMsgType, iBytes, vData);
                }
            }
        }
 
        /// <summary>
        /// Reached from "$GPACC" lines in ParseBasic only. Field 1 becomes the horizontal RMS, and
        /// the other three values are 0.
        /// </summary>
        private void ParseGPACCURACY(string sentence)
        {
            if (evOnRMS != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 2)
                {
                    float dHRMS = (float)Common.StringToDouble(vWords[1]);
                    evOnRMS(0f, 0f, dHRMS, 0f);
                }
            }
        }

        //"$PLEIR,RTP,000000000000000,ARC1,4,-15,46,-24,380,23,1"
        public void ParseAlrinorReferenceBase(string sentence)
        {
            // Fields 5 and 6 are signed ddmm.mmmm and dddmm.mmmm. "4624.1491" gives 46 +
            // 24.1491/60 = 46.402485°, about 0.80988 rad, and "-01530.3829" gives about -0.27064
            // rad. Field 7 is the height, and the base name is left empty.
            if (evOnReferencePosition != null)
            {
                string[] vWords = sentence.Split(new char[] { ',' });
                if (vWords.Length >= 8)
                {
                    int iSign = 1;
                    string sTmp = vWords[5];
                    // The leading '-' is removed before slicing, so the degree digits keep their
                    // fixed width of two (latitude) or three (longitude).
                    if (sTmp[0] == '-')
                    {
                        iSign = -1;
                        sTmp = sTmp.Substring(1);
                    }
                    double dDeg = Common.StringToDouble(sTmp.Substring(0, 2));
                    double dMin = Common.StringToDouble(sTmp.Substring(2));
                    double dLat = iSign * (dDeg + dMin / 60) * Math.PI / 180; // Rad
                    iSign = 1;
                    sTmp = vWords[6];
                    if (sTmp[0] == '-')
                    {
                        iSign = -1;
                        sTmp = sTmp.Substring(1);
                    }
                    dDeg = Common.StringToDouble(sTmp.Substring(0, 3));
                    dMin = Common.StringToDouble(sTmp.Substring(3));
                    double dLon = iSign * (dDeg + dMin / 60) * Math.PI / 180;
                    double dH = Common.StringToDouble(vWords[7]);
                    
                    evOnReferencePosition(dLat, dLon, dH, "");
                }
            }
        }

        //$PLEIR,BAT,0111,3,4 -> 30 i 40
        public void ParseAlrinorBattery(string sentence)
        {
            // Fields 3 and 4 are the two levels. An empty field gives -1 in place of a scaled
            // value.
            if (evOnBatteryLevel != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 5)
                {
                    int iBatteryA = -1;
                    int iBatteryB = -1;
                    if (vWords[3].Length > 0)
                        iBatteryA = Convert.ToInt32(vWords[3]) * 10;
                    if (vWords[4].Length > 0)
                        iBatteryB = Convert.ToInt32(vWords[4]) * 10;
                    evOnBatteryLevel(iBatteryA, iBatteryB);
                }
            }
        }

        //$GPGGA,101956.00,4624.1491,N,01530.3829,E,2,20,0.6,369.069,M,42.232,M,23.0,1933*5C
        public void ParseAlrinorGPGGA(string sentence)
        {
            // Stores the sentence for LastGGA. With the example above this gives 20 satellites,
            // base "1933" and an age of 23, the ceiling of 23.0; "2.1" would give 3.
            m_sLastGGA = sentence;
            string[] vWords = this.GetWords(sentence);
            if (vWords.Length >= 15)
            {
                // Used Satellites
                short iUsedSatellites;
                if (vWords[7].Length > 0)
                    iUsedSatellites = Convert.ToInt16(vWords[7]);
                else
                    iUsedSatellites = 0;
                // Station
                string sBase = vWords[14];
                // AGE
                if (vWords[13].Length > 0)
                    m_iAGE = (short)Math.Ceiling(Common.StringToDouble(vWords[13]));
                else
                    m_iAGE = -1;
                // No position, quality or invalid-position event is raised here; ParseAlrinorPOS
                // supplies those using the m_iAGE set above.
                evOnUsedSatellites(iUsedSatellites);
                evOnBaseName(sBase);
            }
        }


        public bool AlrinorPOSPositionGround
        {
            get { return m_bAlrinorPOSPositionGround; }
            set { m_bAlrinorPOSPositionGround = value; }
        }

        //<STX>$PLEIQ,POS,102337.421,002337.419,130314,000,0.0635*46<CR><LF>
        //<STX>$PLEIQ,POS,111553.54,21:36:57.0,080914,042,0.7192,297,02,11,709.703511259780,7685357.742462,5104530.054321,-120.045412,52353.40979653,15.80947051,46.41771596,13.05,0.001557*41<CR><LF>
        //$PLEIR,POS,101956.00,,,,5,20,0.934*2C
        public void ParseAlrinorPOS(string sentence)
        {
            // Field 10 selects the layout. "5" carries time, date, quality, covariance, position
            // and RMS, "7" carries covariance only, and other values are ignored. In every case
            // OnPosition must have a listener for anything to happen.
            if (evOnPosition != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 15)
                {
                    if (vWords[10] == "5")//LT191 style
                    {
                        DateTime dt = DateTime.Now.ToUniversalTime();
                        // Field 2 is hhmmss[.sss] and field 3 ddmmyy. The year comes from the
                        // current UTC clock, and month and day from field 3. For example,
                        // "111553.54" gives 11:15:53 and 540 ms.
                        if (vWords[2].Length > 0 && vWords[3].Length > 0)
                        {
                            int hh = Convert.ToInt32(vWords[2].Substring(0, 2));
                            int mm = Convert.ToInt32(vWords[2].Substring(2, 2));
                            int ss = Convert.ToInt32(vWords[2].Substring(4, 2));
                            int ms = 0;
                            if (vWords[2].Length > 7)
                                ms = Convert.ToInt32(vWords[2].Substring(7).PadRight(3, '0').Substring(0, 3));
                            int dd = Convert.ToInt32(vWords[3].Substring(0, 2));
                            int mn = Convert.ToInt32(vWords[3].Substring(2, 2));
                            Convert.ToInt32(vWords[3].Substring(4, 2));
                            dt = new DateTime(dt.Year, mn, dd, hh, mm, ss, ms);
                        }
                        // Age comes from the last GGA seen by ParseAlrinorGPGGA, not from this
                        // sentence.
                        short iAGE = m_iAGE;
                        if (vWords[5].Length > 0)
                            Convert.ToInt16(vWords[5]);
                        GPSFixQuality quality = GPSFixQuality.fqUnknown;
                        // Field 7 uses its own codes, each in a three-digit and a one-digit form:
                        // 254 or 2 is RTK fixed, 253 or 1 RTK float, 255 or 3 autonomous, and 252
                        // or 5 quick fix. A value starting with '0', or any code not listed, stays
                        // unknown.
                        if (vWords[7].Length > 0)
                        {
                            if (vWords[7][0] == '0')
                                quality = GPSFixQuality.fqUnknown;
                            else if ((vWords[7] == "254") || (vWords[7] == "2"))
                                quality = GPSFixQuality.fqRTKFixed;
                            else if ((vWords[7] == "253") || (vWords[7] == "1"))
                                quality = GPSFixQuality.fqRTKFloat;
                            else if ((vWords[7] == "255") || (vWords[7] == "3"))
                                quality = GPSFixQuality.fqAutonomous;
                            else if ((vWords[7] == "252") || (vWords[7] == "5"))
                                quality = GPSFixQuality.fqQuickFix;
                        }

                        // Fields 13–18 hold the six distinct entries in the order XX, XY, XZ, YY,
                        // YZ, ZZ, unlike the nine-field @GEVCV layout.
                        if (vWords[13].Length > 0 && vWords[14].Length > 0 && vWords[15].Length > 0 
                            && vWords[16].Length > 0 && vWords[17].Length > 0 && vWords[18].Length > 0)
                        {
                            double CovXX = Common.StringToDouble(vWords[13]);
                            double CovXY = Common.StringToDouble(vWords[14]);
                            double CovXZ = Common.StringToDouble(vWords[15]);
                            double CovYY = Common.StringToDouble(vWords[16]);
                            double CovYZ = Common.StringToDouble(vWords[17]);
                            double CovZZ = Common.StringToDouble(vWords[18]);
                            evOnCovarianceFactors(CovXX, CovXY, CovXZ, CovYY, CovYZ, CovZZ);
                        }
                        double dLat;
                        double dLon;
                        double dH;
                        bool bValidPoint = false;
                        // Fields 19–21 are latitude, longitude and height. The point counts as
                        // valid only if all three are non-empty.
                        if (vWords[19].Length > 0 && vWords[20].Length > 0 && vWords[21].Length > 0)
                        {
                            int iSign = 1;
                            string sTmp = vWords[19];
                            if (sTmp[0] == '-')
                            {
                                iSign = -1;
                                sTmp = sTmp.Substring(1);
                            }
                            // Same signed ddmm / dddmm layout as in ParseAlrinorReferenceBase.
                            double dDeg = Common.StringToDouble(sTmp.Substring(0, 2));
                            double dMin = Common.StringToDouble(sTmp.Substring(2));
                            dLat = iSign * (dDeg + dMin / 60) * Math.PI / 180;

                            iSign = 1;
                            sTmp = vWords[20];
                            if (sTmp[0] == '-')
                            {
                                iSign = -1;
                                sTmp = sTmp.Substring(1);
                            }
                            dDeg = Common.StringToDouble(sTmp.Substring(0, 3));
                            dMin = Common.StringToDouble(sTmp.Substring(3));
                            dLon = iSign * (dDeg + dMin / 60) * Math.PI / 180;

                            dH = Common.StringToDouble(vWords[21]);
                            bValidPoint = true;

                        }
                        else
                        {
                            dLat = 0;
                            dLon = 0;
                            dH = 0;
                        }
                        

                        if (bValidPoint)
                        {
                            // AlrinorPOSPositionGround sends the point to OnPositionGround instead
                            // of OnPosition.
                            if (m_bAlrinorPOSPositionGround)
                                evOnPositionGround(dLat, dLon, dH);
                            else
                                evOnPosition(dLat, dLon, dH);
                            // Quality is raised after the position, so a listener gets the point
                            // before its quality and age.
                            evOnQuality(quality, iAGE, dt);
                        }
                        else
                        {
                            // As in ParseGPGGA, quality for an invalid point is reported only when
                            // OnInvalidPosition has a listener.
                            if (evOnInvalidPosition != null)
                            {
                                evOnInvalidPosition();
                                evOnQuality(quality, iAGE, dt);
                            }
                        }

                        // RMS from fields 22–24 is reported whether or not the point was valid.
                        // The horizontal value is the larger of fields 22 and 23, as in
                        // ParseGPGST.
                        double dRMajor = Common.StringToDouble(vWords[22]);
                        double dRMinor = Common.StringToDouble(vWords[23]);
                        float fHRMS = (float)Math.Max(dRMajor, dRMinor);
                        float fVRMS = (float)Common.StringToDouble(vWords[24]);
                        evOnRMS((float)dRMajor, (float)dRMinor, fHRMS, fVRMS);
                    }
                    else if (vWords[10] == "7" && vWords[13].Length > 0 && vWords[14].Length > 0 && vWords[15].Length > 0
                            && vWords[16].Length > 0 && vWords[17].Length > 0 && vWords[18].Length > 0)//PP400 style
                    {
                        double CovXX = Common.StringToDouble(vWords[13]);
                        double CovXY = Common.StringToDouble(vWords[14]);
                        double CovXZ = Common.StringToDouble(vWords[15]);
                        double CovYY = Common.StringToDouble(vWords[16]);
                        double CovYZ = Common.StringToDouble(vWords[17]);
                        double CovZZ = Common.StringToDouble(vWords[18]);
                        evOnCovarianceFactors(CovXX, CovXY, CovXZ, CovYY, CovYZ, CovZZ);
                    }
                }
            }
        }

        //$PLEIR,TPV,193.200,0,-156.507,156.507,0*4F
        public void ParseAlrinorTPV(string sentence)
        {
            // Needs 26 fields and reads fields 20–22 as north, east and up. The horizontal norm
            // goes in the PDOP slot, north and east in the HDOP and VDOP slots, and the three-axis
            // norm in the GDOP slot with bGDOP true. North 3, east 4 and up 12 give (5, 3, 4,
            // true, 13).
            if (evOnPosition != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 26)
                {
                    float fNorth = (float)Common.StringToDouble(vWords[20]);
                    float fEast = (float)Common.StringToDouble(vWords[21]);
                    float fUp = (float)Common.StringToDouble(vWords[22]);
                    float fHDOP = (float)Math.Sqrt(fNorth * fNorth + fEast * fEast);
                    float fVDOP = (float)Math.Sqrt(fHDOP * fHDOP + fUp * fUp);
                    if (evOnDOP != null)
                        evOnDOP(fHDOP, fNorth, fEast, true, fVDOP);
                }
            }
        }

        //$PLEIR,MSG,0,0,32,02080000,MSG: !PC R ARC1!*1D
        public void ParseAlrinorMessage(string sentence)
        {
            // The text is split on commas first, so a message that contains a comma arrives cut at
            // it. With the example above, the listener gets "MSG: !PC R ARC1!", since the
            // dispatcher has already removed "*1D".
            if (evOnMessage != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 7)
                {
                    if (vWords[6].Length > 0)
                    {
                        evOnMessage(vWords[6]);
                    }
                }
            }
        }

        //MT=1005
        //$PLEIR,RTM,0,1005,0,1005,484*55
        //01111000100000110100000001010010110110110110000001001010100110010010101111010011111011100101011100000000001010110111111111101*60
        //001111000100000110100000001010010110110110110000001001010100110010010101111010011111011100101011100000000001010110111111111101*
        public void ParseAlrinorRTCM31(string sentence)
        {
            // Fields 2–4 give the group, type and byte count, and the payload is whatever follows
            // the fifth comma. For the header line in the comment above, that is group 0, type
            // 1005, byte count 0 and payload "484".
            if (evOnRTCM31 != null)
            {
                string[] vWords = this.GetWords(sentence);
                if (vWords.Length >= 6)
                {
                    int iMsgGroup = Common.StringToInt(vWords[2]);
                    int iMsgType = Common.StringToInt(vWords[3]);
                    int iBytes = Common.StringToInt(vWords[4]);
                    int iIndex;
                    // vWords has at least six fields, so the five commas to remove are always
                    // present.
                    for (int i = 1; i <= 5; ++i)
                    {
                        iIndex = sentence.IndexOf(',');
                        if (iIndex < 0)
                            break;
                        sentence = sentence.Substring(iIndex + 1);
                    }
                    byte[] vData = Encoding.GetEncoding(437).GetBytes(sentence);
                    evOnRTCM31(iMsgGroup, iMsgType, iBytes, vData);
                }
            }
        }

        /// <summary>
        /// Rebuilds a full sentence from the stored GGA, which lacks "*hh": GetChecksum XORs the
        /// characters after '$' and formats the result as two uppercase hex digits. No line end is
        /// added, and the result is empty when no GGA is stored.
        /// </summary>
        public string LastGGA
        {
            get
            {
                if (m_sLastGGA.Length > 0)
                {
                    return m_sLastGGA + "*" + this.GetChecksum(m_sLastGGA);
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Makes LastGGA return an empty string until the next GGA is stored.
        /// </summary>
        public void ResetLastGGA()
        {
            m_sLastGGA = "";
        }

        #region Private
        /// <summary>
        /// Empty fields stay as empty strings, so field numbers keep their positions:
        /// "$PLEIR,POS,101956.00,,,,5" gives "" at indices 3–5 and "5" at index 6.
        /// </summary>
        private string[] GetWords(string sentence)
        {
            return sentence.Split(new char[] { ',' });
        }

        /// <summary>
        /// The text after the first '*' must equal the computed checksum exactly, so lowercase hex
        /// or trailing characters fail. A line with no start character gets an empty checksum and
        /// fails, and lines of six characters or fewer are rejected.
        /// </summary>
        private bool IsValidNMEA(string sentence)
        {
            if (sentence.Length > 6)
            {
                string sChecksum = this.GetChecksum(sentence);
                return (sChecksum.Length > 0) && (sentence.Substring(sentence.IndexOf('*') + 1) == sChecksum);
            }
            else
                return false;
        }

        /// <summary>
        /// Requires '*' as the third-last character, i.e. exactly two checksum characters at the
        /// end. The checksum is computed over the text before the '*', from just after the first
        /// start byte. When no start byte is found, iStart stays -1 and the computed checksum is
        /// empty, so the line fails.
        /// </summary>
        private bool IsValidGENMEA(string sentence, out int iStart)
        {
            iStart = -1;
            if ((sentence.Length > 6) && (sentence[sentence.Length - 3] == '*'))
            {
                string sChecksum = sentence.Substring(sentence.Length - 2);
                string s = this.GetChecksumExt2(sentence.Substring(0, sentence.Length - 3), 36, 64, out iStart);
                return (sChecksum.Length > 0) && (sChecksum == s);
            }
            else
                return false;
        }

        /// <summary>
        /// Same shape check as IsValidGENMEA, with a single start byte and no start index returned.
        /// </summary>
        private bool IsValidAlrinorNMEA(string sentence)
        {
            if ((sentence.Length > 6) && (sentence[sentence.Length - 3] == '*'))
            {
                string sChecksum = sentence.Substring(sentence.Length - 2);
                string s = this.GetChecksumExt(sentence.Substring(0, sentence.Length - 3), 36);
                return (sChecksum.Length > 0) && (sChecksum == s);
            }
            else
                return false;
        }


        /// <summary>
        /// XOR of every character after the first '$' or '@' up to the first '*', leaving out any
        /// later '$' or '@', formatted as two uppercase hex digits. It returns "" when no start
        /// character occurs. For example, "$AB*" gives 0x41 ^ 0x42 = 0x03, i.e. "03".
        /// </summary>
        private string GetChecksum(string sentence)
        {
            int dsum = 0;
            bool bIsStarted = false;
            char c;
            foreach (char c1 in sentence)
            {
                c = (char)c1;
                if ((c == '$') || (c == '@'))
                    bIsStarted = true;
                else
                {
                    if (c == '*')
                        break;
                    if (bIsStarted)
                    {
                        // Starting from the first byte gives the same value as XOR-ing it into 0,
                        // since 0 ^ b = b.
                        if (dsum == 0)
                            dsum = Convert.ToByte(c1);
                        else
                            dsum = dsum ^ Convert.ToByte(c1);
                    }
                }
            }
            if (bIsStarted)
                return dsum.ToString("X2");
            else
                return "";
        }

        /// <summary>
        /// Like GetChecksumExt2 but with a single start byte and no start index; '$' is passed in
        /// by IsValidAlrinorNMEA.
        /// </summary>
        private string GetChecksumExt(string sentence, byte bStartCharacter)
        {
            int dsum = 0;
            bool bIsStarted = false;
            byte[] bytes = Encoding.GetEncoding(437).GetBytes(sentence);
            foreach (byte b in bytes)
            {
                // Only the first start byte switches summing on; later start bytes are XOR-ed like
                // any other byte, unlike GetChecksum. The input must already end before the '*',
                // because every remaining byte is summed.
                if (b == bStartCharacter && !bIsStarted)
                    bIsStarted = true;
                else if (bIsStarted)
                {
                    if (dsum == 0)
                        dsum = b;
                    else
                        dsum = dsum ^ b;
                }
            }
            if (bIsStarted)
                return dsum.ToString("X2");
            return "";
        }



        /// <summary>
        /// Same XOR as GetChecksumExt, but either of two bytes can start it. The byte index of that
        /// start is returned through iStart, or -1 if neither byte occurs.
        /// </summary>
        private string GetChecksumExt2(string sentence, byte bStartCharacter1, byte bStartCharacter2, out int iStart)
        {
            iStart = -1;
            int dsum = 0;
            bool bIsStarted = false;
            int i = -1;
            byte[] bytes = Encoding.GetEncoding(437).GetBytes(sentence);
            foreach (byte b in bytes)
            {
                ++i;
                if ((b == bStartCharacter1 || b == bStartCharacter2) && !bIsStarted)
                {
                    bIsStarted = true;
                    iStart = i;
                }
                else if (bIsStarted)
                {
                    if (dsum == 0)
                        dsum = b;
                    else
                        dsum = dsum ^ b;
                }
            }
            if (bIsStarted)
                return dsum.ToString("X2");
            return "";
        }
        #endregion

    }
}
