/*
 * Exposes the device's GPS receiver as a Serial port that only reads. Each NMEA sentence from the
 * location manager is turned into bytes and passed to the base class's ProcessDataReceived, and
 * each location fix goes to a caller-supplied mock-location delegate. Open only checks that the
 * GPS provider is enabled; the listeners are registered separately by ActivateGPSListeners and
 * removed by Close or DeactivateGPSListeners. The location manager is cached in m_locMgr, and
 * LastLocation depends on it.
 */
using System;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.App;
using Android.Content.Res;

namespace MIRITIA.Communication
{
    public class GPSPort:Serial
    {
        private Context m_context;

        private LocationManager m_locMgr;
        LocationListener m_locListener;
        NMEAListener m_NmeaListener;
        GpsStutsListener m_GpsStatusListener;        
        EventHandler_MockLocation m_OnMockLocation;

        public GPSPort(Context context, EventHandler_MockLocation MockLocation)
            : base(context)
        {
            m_context = context;
            m_IsOpen = false;
            m_bConnected = false;
            m_OnMockLocation = MockLocation;
            m_locListener = new LocationListener(this);
            m_NmeaListener = new NMEAListener(this);
            m_GpsStatusListener = new GpsStutsListener(this);
        }

        #region public functions
        /// <summary>
        /// The settings argument is ignored. The port counts as open only when the GPS provider is
        /// enabled, and no listener is registered here.
        /// </summary>
        public override bool Open(CommSettings comm)
        {
            m_locMgr = GetLocationManager();
            

            m_IsOpen = false;

            if (m_locMgr.IsProviderEnabled(LocationManager.GpsProvider))
            {
                 try
                    {
                       m_IsOpen = true;
                        m_bConnected = true;
                    }
                    catch
                    {
                    }                
            }

           
            return m_IsOpen;
        }
        #region Static methods

        /// <summary>
        /// Returns if the localization provider (GPS) is available
        /// </summary>
        /// <param name="context"></param>
        /// <returns>If the provider is available</returns>
        public static bool IsGPSLocalizationAvailable(Context context)
        {
            LocationManager manager = context.GetSystemService(Context.LocationService) as LocationManager;
            // Null-safe: a missing location service reports false.
            return manager != null && manager.IsProviderEnabled(LocationManager.GpsProvider);
        }


        public static void EnableGPSLocalization(Activity context, int requestCode)
        {
            Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            // The user's choice comes back to the activity's result callback with the given
            // request code.
            context.StartActivityForResult(intent, requestCode);
        }

        #endregion

        /// <summary>
        /// Removes the listeners but keeps m_locMgr, unlike DeactivateGPSListeners, which disposes
        /// it.
        /// </summary>
        public override void Close()
        {
            m_IsOpen = false;
            m_bConnected = false;

            if (m_locMgr != null)
            {
                m_locMgr.RemoveNmeaListener(m_NmeaListener);
                m_locMgr.RemoveGpsStatusListener(m_GpsStatusListener);
                m_locMgr.RemoveUpdates(m_locListener);
            }
        }


        public override void Dispose(bool bFinalDispose)
        {
        }


        private LocationManager GetLocationManager()
        {
            // The manager is fetched once and cached until DeactivateGPSListeners clears it.
            if (m_locMgr == null)
                m_locMgr = m_context.GetSystemService(Context.LocationService) as LocationManager;
            return m_locMgr;
        }


        public void ActivateGPSListeners()
        {
            m_locMgr = GetLocationManager();

            // Start request GPS frames
            m_locMgr.RequestLocationUpdates(LocationManager.GpsProvider, 2000, 0, m_locListener);

            // Get GPS Data
            m_locMgr.AddNmeaListener(m_NmeaListener);
            m_locMgr.AddGpsStatusListener(m_GpsStatusListener);
        }


        public void DeactivateGPSListeners()
        {
            if (m_locMgr != null)
            {
                m_locMgr.RemoveNmeaListener(m_NmeaListener);

                m_locMgr.RemoveGpsStatusListener(m_GpsStatusListener);

                m_locMgr.RemoveUpdates(m_locListener);
                // After this, m_locMgr is null, so the next call goes back through
                // GetLocationManager for a fresh one.
                m_locMgr.Dispose();
                m_locMgr = null;
            }
        }



        #endregion

        #region Abstract methods
        public override void WriteData(byte[] sendData, bool bWaitResponse)
        {
            // Nothing to send
        }

        public override bool IsOpen
        {
            get { return m_IsOpen; }
        }

        public override PortType Port
        {
            get { return PortType.GPSHardware; }
        }

        #endregion

        public Location LastLocation
        {
            get
            {
                // Needs m_locMgr from Open or ActivateGPSListeners; after DeactivateGPSListeners
                // it is null.
                return m_locMgr.GetLastKnownLocation(LocationManager.GpsProvider);
            }
        }


        #region NMEA Listener
        public class NMEAListener : Java.Lang.Object, GpsStatus.INmeaListener
        {
            GPSPort m_gps;

            public NMEAListener() : base()
            {
            }

            public NMEAListener(GPSPort gps)
                : base()
            {
                m_gps = gps;
            }

            public void OnNmeaReceived(long timestamp, string nmea)
            {
                // The sentence text becomes bytes and goes through the same data path as bytes
                // read from a serial port.
                byte[] nmeaArray = Core.Common.StringToByteArray(nmea);
                m_gps.ProcessDataReceived(nmeaArray, nmeaArray.Length);
            }
        }
        #endregion

        #region GPS STatus Listener

        public class GpsStutsListener : Java.Lang.Object, GpsStatus.IListener
        {
            GPSPort m_gps;

            public GpsStutsListener()
                : base()
            {
            }

            public GpsStutsListener(GPSPort gps)
                : base()
            {
                m_gps = gps;
            }

            /// <summary>
            /// Every status event is received and ignored.
            /// </summary>
            public void OnGpsStatusChanged(GpsEvent e)
            {
                switch (e)
                {
                    case GpsEvent.FirstFix:
                        break;

                    case GpsEvent.SatelliteStatus:
                        break;

                    case GpsEvent.Started:
                        break;

                    case GpsEvent.Stopped:
                        break;
                }
            }
        }
        #endregion


        public class LocationListener : Java.Lang.Object, ILocationListener
        {
            Context m_context;
            GPSPort m_gps;

            public LocationListener()
                : base()
            {
            }

            public LocationListener(GPSPort gps)
                : base()
            {
                m_gps = gps;
            }

            public void OnLocationChanged(Location location)
            {
                // Each fix is forwarded only when both the port and its mock-location delegate are
                // set.
                if (m_gps != null)
                    if (m_gps.m_OnMockLocation != null)
                        m_gps.m_OnMockLocation(location);
            }

            public void OnProviderDisabled(string provider)
            {
            }

            public void OnProviderEnabled(string provider)
            {
            }

            public void OnStatusChanged(string provider, Availability status, Bundle extras)
            {
            }

        }

    }
}
