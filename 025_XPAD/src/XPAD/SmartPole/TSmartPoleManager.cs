using System;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Monitor;
using MIRITIA.Cloud;
using MIRITIA.Dialogs;
using MIRITIA.Update;

using XPAD;
using XPAD.Instruments;
using XPAD.CoordSystems;

using Surveying;

using g3 = MIRITIA.Core;
using cmn = MIRITIA.Core.Common;
using dlg = MIRITIA.Dialogs;


namespace XPAD.SmartPole
{
    public partial class TSmartPoleManager
    {
	    public int					RC_SMARTPOLE_SELECT_AUX_INSTRUMENT;
	    public int					RC_SMARTPOLE_AUX_STATION_SETUP;
        private const int			RC_CONNECT_GPS_NMEA_GPSHW = 3;
        private const int			RC_CONNECT_GPS_NMEA_GPSHW_REMOTE_CONTROL = 10;

        private bool				m_bActivable;
        private bool				m_bEnabled;
        private bool				m_bActivableGPSHardware;
        private bool				m_bEnabledGPSHardware;
        private InstrumentProfile	m_profileAux;
        private bool				m_bExitTask;
        private GPSReceiver			m_gpsMain;
        private TPSInstrument		m_tpsMain;
        private GPSReceiver			m_gpsAux;
        private Activity			m_startActivity;
        private Activity			m_activitySerchTPS;
        private Activity			m_activitySurveyGPS;
        private RectangleD			m_rcCadCurrentView;
        private string				m_strPointName;
        private string				m_strPointCode;
        private XYZPoint			m_pointPosition;
        private bool				m_bValidSurveyPoint;
        private CoordinateLocalizer	m_smartLocalization;
        private CoordinateLocalizer	m_smartLocalizationTemp;
        private CoordinateLocalizer	m_smartLocalizationOld;
        private SmartLocalSystemStatus m_eSystemStatus;
        private RectangleD			m_rcSmartLocalizationArea;
        private ProcNotActivateLocalizationButton		m_fNotActivateLocalizationButton;
        private Activity			m_activityCheckGPS;


		private void m_Initialize()
        {
			// Both activation flags are read from preferences only here, so a change takes effect
			// only after ResetInstrument runs.
			m_bActivable				= MainActivity.AppActivity.Preferences.GetValueInt("ENABLE_XTPAD_24_H_NEW", 0) != 0;
			m_bEnabled					= false;

			m_bActivableGPSHardware		= MainActivity.AppActivity.Preferences.GetValueInt("ENABLE_XTPAD_26_H_NEW", 0) != 0;
			m_bEnabledGPSHardware		= false;

			m_gpsMain					= null;
			m_tpsMain					= null;
			m_gpsAux					= null;
			m_profileAux				= null;
			m_bExitTask					= false;
			m_startActivity				= null;
			m_strPointName				= "";
			m_strPointCode				= "";
			m_bValidSurveyPoint			= false;
			m_activitySerchTPS			= null;
			m_activitySurveyGPS			= null;
			m_smartLocalization			= null;
			m_smartLocalizationTemp		= null;
			m_eSystemStatus				= SmartLocalSystemStatus.Unknown;

			m_fNotActivateLocalizationButton	= null;
			m_activityCheckGPS					= null;

			// Despite its name, this zeroes the localization area rectangle.
			m_CheckPointFilter();
		} // m_Initialize()



		// Habilitacion del Smart Pole M3
		/// <summary>
		/// Gets a value indicating whether Smart Pole can be activated.
		/// </summary>
		/// <returns>true: activable, false: not activable.</returns>
		public bool Activable
		{
			get
			{
				return m_bActivable;
			}
		}




		// Habilitacion del Smart Pole M3
		/// <summary>
		/// Gets a value indicating whether Smart Pole is enabled.
		/// </summary>
		/// <returns>true: enabled, false: disabled.</returns>
		public bool Enabled
        {
            get
            {
                // Enabled is gated by the preference read at initialization, so a set m_bEnabled
                // is ignored while the feature is not activable.
                if (m_bActivable)
                    return m_bEnabled;
                else
                    return false;
            }
        }





		/// <summary>
		/// Reset instrument.
		/// </summary>
		public void ResetInstrument()
		{
			m_Initialize();
		}




		/// <summary>
		/// Gets the current view in world coords.
		/// </summary>
		/// <returns>The current view.</returns>
		public RectangleD CadCurrentView
		{
			get
			{
				return m_rcCadCurrentView;
			}
		}




		/// <summary>
		/// Sets the current view.
		/// </summary>
		/// <param name="pView">Current view position.</param>
		/// <param name="pVisible">true: visible, false: IN visible.</param>
		public void SetCurrentView( RectangleD pView, bool pVisible )
		{
			if( pVisible == true )
			{
				m_rcCadCurrentView = pView;
			}
			else
			{
				// A hidden view is stored as an empty rectangle rather than kept as the last view.
				m_rcCadCurrentView = new RectangleD( 0.0, 0.0, 0.0, 0.0 );
			}
		}



		/// <summary>
		/// Gets the name of the point.
		/// </summary>
		/// <returns>The point name.</returns>
		public string PointName
		{
			get
			{
				// An empty or whitespace name falls back to the opened survey name, and so does
				// any name while the pole is disabled.
				if( Enabled == true )
				{
					if( m_strPointName.Trim() != "" )
					{
						return m_strPointName;
					}
				}

				return MainActivity.AppActivity.Document.NextPointName();
			}
			set
			{
				m_strPointName = value;
			}
		}



		/// <summary>
		/// Gets the code of the point.
		/// </summary>
		/// <returns>The point code.</returns>
		public string PointCode
		{
			get
			{
				if( Enabled == true )
				{
					if( m_strPointCode.Trim() != "" )
					{
						return m_strPointCode;
					}
				}

				return MainActivity.AppActivity.Document.DocumentSettings.LastPoint.PointCode;
			}
			set
			{
				m_strPointCode = value;
			}
		}




		/// <summary>
		/// Gets and sets the point position.
		/// </summary>
		/// <value>The point position.</value>
		public XYZPoint PointPosition
		{
			get
			{
				return m_pointPosition;
			}
			set
			{
				// Any assignment marks the position valid, including a default point; only
				// ClearSurvey clears the flag.
				m_bValidSurveyPoint = true;
				m_pointPosition		= value;
			}
		}



		/// <summary>
		/// Clears the survey.
		/// </summary>
		public void ClearSurvey()
		{
			m_strPointName		= "";
			m_strPointCode		= "";
			m_bValidSurveyPoint = false;
			m_pointPosition		= new XYZPoint();
		}



		/// <summary>
		/// Checks the point position.
		/// </summary>
		public bool IsValidPointPosition
		{
			get
			{
				return m_bValidSurveyPoint;
			}
		}



		/// <summary>
		/// Gets the current profile.
		/// </summary>
		/// <returns>The current profile.</returns>
		public InstrumentProfile GetMainProfile()
		{
			// Throws when m_gpsMain or m_tpsMain is null, because both are dereferenced without a
			// check; GetAuxProfileType has the same precondition.
			if( m_gpsMain.MainInstrument == true )
                return m_gpsMain.GPSProfile;
			else if( m_tpsMain.MainInstrument == true )
                return m_tpsMain.TPSProfile;

			return null;
		}




		/// <summary>
		/// Gets the type of the aux profile.
		/// </summary>
		/// <returns> The aux profile type.</returns>
		public InstrumentType GetAuxProfileFilter()
		{
            // Returns All when neither instrument is the main one. A main GPS takes precedence
            // over a main TPS.
            InstrumentType eInstrumentType = InstrumentType.All;
			
			if( m_gpsMain != null )
			{
				if( m_gpsMain.MainInstrument == true )
				{
                    eInstrumentType = InstrumentType.itTotalStation;
                    return eInstrumentType;
				}
			}

			if( m_tpsMain != null )
			{
				if( m_tpsMain.MainInstrument == true )
				{
                    eInstrumentType = InstrumentType.itGPSRover;
				}
			}

            return eInstrumentType;
		}



		/// <summary>
		/// Sets the current profile.
		/// </summary>
		/// <param name="bMasterSurveyForm">If set to <c>true</c> b master survey form.</param>
		public void SetCurrentInstrument( bool bMasterSurveyForm )
		{
			if( Enabled == true )
			{
				// bMasterSurveyForm chooses the main (true) or auxiliary (false) instrument. The
				// chosen one becomes the app's only current instrument and gets its height synced
				// from the other.
				if( m_gpsMain.MainInstrument == bMasterSurveyForm )
				{
					MainActivity.AppActivity.Gps				= m_gpsMain;
					MainActivity.AppActivity.TpsInstrument		= null;
					MainActivity.AppActivity.CurrentProfile		= m_gpsMain.GPSProfile;
					UpdateHAntennaGPS();
				}
				else if( m_tpsMain.MainInstrument == bMasterSurveyForm )
				{
					MainActivity.AppActivity.Gps				= null;
					MainActivity.AppActivity.TpsInstrument		= m_tpsMain;
					MainActivity.AppActivity.CurrentProfile		= m_tpsMain.TPSProfile;
					UpdateHPrismTPS();
				}
			}
		}




		/// <summary>
		/// Update the height of the antenna used by GPS
		/// </summary>
		public void UpdateHAntennaGPS()
		{
			if( Enabled == true )
			{
                // Only when the TPS reflector is the external GPS is the TPS target height pushed
                // into the GPS antenna, and GPSData is refreshed from the profile so live data
                // uses the same height.
                if( m_tpsMain.TPSProfile.TPSSettings.ReflectorType == ReflectorType.EXTERNAL_GPS  ||
					m_tpsMain.TPSProfile.TPSSettings.ReflectorType == ReflectorType.EXTERNAL_GPS_DISTOSENSOR )
                {
                    m_gpsMain.GPSProfile.SetSmartPoleH( m_tpsMain.TPSProfile.TargetIR.Height );
                    m_gpsMain.GPSData.AntennaHeight = m_gpsMain.GPSProfile.AntennaSettings.Height;
                }
			}
		}





		/// <summary>
		/// Update the height of the prism used by TPS
		/// </summary>
		public void UpdateHPrismTPS()
		{
			if( Enabled == true )
			{
				// This is the reverse direction of UpdateHAntennaGPS: with an internal GPS
				// reflector, the GPS antenna height drives the TPS prism height.
				if( m_tpsMain.TPSProfile.TPSSettings.ReflectorType == ReflectorType.INTERNAL_GPS  ||
					m_tpsMain.TPSProfile.TPSSettings.ReflectorType == ReflectorType.INTERNAL_GPS_DISTOSENSOR )
                {
                    m_tpsMain.TPSProfile.SetSmartPoleH( m_gpsMain.GPSProfile.AntennaSettings.Height );
                }
			}
		}





		/// <summary>
		/// Management Smart Pole application.
		/// </summary>
		/// <param name="pStartActivity">Start activity.</param>
		public void ManageSmartPole( Activity pStartActivity )
		{
			if( m_startActivity == null )
				m_startActivity = pStartActivity;

            // Any hardware receiver is dropped first, so the app's Gps slot is cleared before the
            // main instrument is chosen from it.
            DisconnectGPSHardware();

			// The main instrument is picked only once: GPS is preferred when both exist and is
			// marked MainInstrument.
			if( m_gpsMain == null  && m_tpsMain == null )
			{
				if( MainActivity.AppActivity.Gps != null )
				{
					MainActivity.AppActivity.Gps.MainInstrument = true;
					m_gpsMain					= MainActivity.AppActivity.Gps;
				}
				else if( MainActivity.AppActivity.TpsInstrument != null )
				{
					MainActivity.AppActivity.TpsInstrument.MainInstrument = true;
					m_tpsMain					= MainActivity.AppActivity.TpsInstrument;
				}
			}
			
			// When not yet enabled, the profile selection task starts again each call; m_bEnabled
			// becomes true only inside that task after the auxiliary instrument connects.
			if( m_bEnabled == false )
			{
				m_profileAux	= null;

                AsyncTask task = new AuxProfileSelectTask( this ).Execute( "" );
			}
		} // ManageSmartPole





		/// <summary>
		/// Gets or sets the profile of the auxiliary instrument.
		/// </summary>
		public InstrumentProfile AuxProfile
		{
			get
			{
				return m_profileAux;
			}
            set
			{
				m_profileAux = value;
			}
		}





		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="TSmartPoleManager"/> exit task.
		/// </summary>
		/// <value><c>true</c> if exit task; otherwise, <c>false</c>.</value>
		public bool ExitTask
		{
			get
			{
				return m_bExitTask;
			}
            set
			{
				m_bExitTask = value;
			}
		}




		/// <summary>
		/// Disconnects the instrument.
		/// </summary>
		public void DisconnectInstrument()
		{
            DisconnectGPSHardware();

			if( Enabled == true )
			{
				MainActivity.AppActivity.Gps			= m_gpsMain;
				MainActivity.AppActivity.TpsInstrument	= m_tpsMain;
			}
		}


		/// <summary>
		/// Saves the instruments profile.
		/// </summary>
		public void SaveInstrumentsProfile()
		{
			if( Enabled == true )
			{
				if( m_gpsMain != null )
				{
					m_gpsMain.GPSProfile.UpdateProfile();
				}

				if( m_tpsMain != null )
				{
					m_tpsMain.TPSProfile.UpdateProfile();
				}
			}
		}



		/// <summary>
		/// Gets the type of the aux profile.
		/// </summary>
		/// <returns>The aux profile type.</returns>
		public InstrumentType GetAuxProfileType()
		{
			if( m_gpsMain.MainInstrument == false )
			{
				return InstrumentType.itGPSRover;
			}
			else if( m_tpsMain.MainInstrument == false )
			{
				return InstrumentType.itTotalStation;
			}

			return InstrumentType.NONE;
		}




		/// <summary>
		/// Gps the inuse GPSReceiver.
		/// </summary>
		/// <returns>The inuse.</returns>
		public GPSReceiver GPSReceiverInUse
		{
			get
			{
				// The main GPS takes precedence over the hardware receiver; callers that use the
				// result directly need one of them present.
				if( m_gpsMain != null )
				{
					return m_gpsMain;
				}
				else if( m_gpsAux != null )
				{
					return m_gpsAux;
				}

				return null;
			}
		}




        /// <summary>
        /// Gps Keep alive.
        /// </summary>
        public void GPS_KeepAlive()
        {
            if( m_gpsMain != null )
            {
                if( Enabled == true )
                {
                    m_gpsMain.KeepAlive();
                }
            }
        }





        /// <summary>
        /// Use the GPS position for find prism.
        /// </summary>
        /// <returns>true: Use GPS position for find prism, false: not.</returns>
        public bool UseGPSforFindPrism
        {
            get
            {
                if( m_tpsMain != null )
                {
                    if( Enabled == true )
                    {
                        // When the pole is enabled, UseGpsAfterLost is not consulted; with
                        // hardware GPS both it and UseGPSPositionForRotateTPS must be true.
                        return m_tpsMain.UseGPSforFindPrism;
                    }
                    else if( m_bEnabledGPSHardware == true )
                    {
                        if( m_tpsMain.UseGPSforFindPrism == true )
                            return m_tpsMain.TPSProfile.TPSSettings.UseGpsAfterLost;
                        else
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                }

                return false;
            }
        }




        /// <summary>
        /// GPS the quality is fixed.
        /// </summary>
        /// <returns><c>true</c>, if quality is fixed, <c>false</c> otherwise.</returns>
        public bool GPSQualityIsFixed
        {
            get
            {
                if( Enabled == true )
                {
                    return( GPSReceiverInUse.GPSData.Quality == GPSFixQuality.fqRTKFixed );
                }
                else
                {
                    return false;
                }
            }
        }



        /// <summary>
        /// GPS the has goog accuracy.
        /// </summary>
        /// <returns><c>true</c>, if has goog accuracy, <c>false</c> otherwise.</returns>
        public bool GPSHaveGoodAccuracy
        {
            get
            {
            	// Hardware GPS accuracy is always accepted. Otherwise an HRMS of zero or below
            	// counts as unknown and fails; for example 0.08 passes and 0.12 fails.
            	if( m_bEnabledGPSHardware == true )
            	{
            		return true;
            	}
            	
                if( GPSReceiverInUse.GPSData.HRMS > 0 )
                {
                    return ( ( GPSReceiverInUse.GPSData.HRMS <= 0.1 ) == true );
                }

                return false;
            }
        }




        /// <summary>
        /// Gets the search window.
        /// </summary>
        /// <returns>The search window.</returns>
        public double GetSearcWindow()
        {
            // An HRMS of zero selects a different search window resource from a measured HRMS.
            if( GPSReceiverInUse.GPSData.HRMS == 0 )
            {
                return ResourceIds.GetDouble( 47192 );
            }

            return ResourceIds.GetDouble( 47200 );
        }



        /// <summary>
        /// Gets the minimum distance from TPS.
        /// </summary>
        /// <returns>The minimum distance from TPS.</returns>
        public double GetMinDistanceFromTPS()
        {
            return 2;   // 2 metros es demasiado cuando estamos midiendo los puntos más cercanos.
        }




		// GPS por hardware.
		/// <summary>
		/// Gets a value indicating whether this <see cref="TSmartPoleManager"/> activable GPS hardware.
		/// </summary>
		/// <value><c>true</c> if activable GPS hardware; otherwise, <c>false</c>.</value>
		public bool ActivableGPSHardware
		{
			get
			{
				return m_bActivableGPSHardware;
			}
		}





		// GPS por hardware.
		/// <summary>
		/// Gets a value indicating whether this <see cref="TSmartPoleManager"/> enabled GPS hardware.
		/// </summary>
		/// <value><c>true</c> if enabled GPS hardware; otherwise, <c>false</c>.</value>
		public bool EnabledGPSHardware
		{
			get
			{
				if( m_bActivableGPSHardware == true )
					return m_bEnabledGPSHardware;
				else
					return false;
			}
		}





		// GPS por hardware.
		/// <summary>
		/// Connects the GPS hardware.
		/// </summary>
		public void ConnectGPSHardware()
		{
			if( ActivableGPSHardware == true )
			{
				// Connects only when no main GPS exists and the hardware is not yet enabled, so
				// repeated calls do not create a second receiver.
				if( m_bEnabledGPSHardware == false  &&  m_gpsMain == null )
				{
					InstrumentProfileGPS instrumentGPS = new InstrumentProfileGPS( true );
					instrumentGPS.ComSettings.PortType = PortType.Serial;
			
					m_gpsAux = new GPS_Hardware( MainActivity.AppActivity, instrumentGPS,
								MainActivity.AppActivity.BubbleCurrentPosition,
								(MainActivity.AppActivity.Preferences.GetValueInt("ENABLE_GPS_NMEA_GPSHW", 0) == RC_CONNECT_GPS_NMEA_GPSHW_REMOTE_CONTROL),
								(MainActivity.AppActivity.Preferences.GetValueInt("ENABLE_GPS_NMEA_GPSHW", 0) == RC_CONNECT_GPS_NMEA_GPSHW)
							);
					// The handler is attached before connecting and removed in
					// DisconnectGPSHardware, so a failed connect still cleans it up.
					m_gpsAux.GPSData.OnCalculateNEZ += MainActivity.AppActivity.gpsOnCalculateNEZ;
			
					m_gpsAux.ConnectDevice( true );
					
					m_bEnabledGPSHardware = m_gpsAux.IsConnected;


                    if( m_bEnabledGPSHardware == true )
                    {
						if( MainActivity.AppActivity.TpsInstrument != null )
						{
							// With the hardware receiver connected, the TPS becomes the main
							// instrument; DisconnectGPSHardware undoes this.
							MainActivity.AppActivity.TpsInstrument.MainInstrument = true;
							m_tpsMain					= MainActivity.AppActivity.TpsInstrument;
						}
                    }
                    else
                    {
                        DisconnectGPSHardware();
                    }
				}
			}
		}




		// GPS por hardware.
		/// <summary>
		/// Disconnects the GPS hardware.
		/// </summary>
		public void DisconnectGPSHardware()
		{
			if( m_gpsAux != null )
			{
				// Polling stops and the handler is detached before disconnect and dispose, so no
				// NEZ callback reaches the app from a device being torn down.
				m_gpsAux.StopPolling();
				m_gpsAux.GPSData.OnCalculateNEZ -= MainActivity.AppActivity.gpsOnCalculateNEZ;
				m_gpsAux.DisconnectDevice(true);
				m_gpsAux.DisposeDevice( true );
				m_gpsAux = null;
				MainActivity.AppActivity.Gps = null;
				
				m_bEnabledGPSHardware = false;

				if( m_tpsMain != null )
				{
					// This uses the app's current TPS, not m_tpsMain, so it throws if the app slot
					// was already cleared.
					MainActivity.AppActivity.TpsInstrument.MainInstrument = false;
					m_tpsMain					= null;
				}
			}
		}



		/// <summary>
		/// Gets the not activate localization button.
		/// </summary>
		/// <value>The not activate localization button.</value>
		public ProcNotActivateLocalizationButton NotActivateLocalizationButton
		{
			get
			{
				return m_fNotActivateLocalizationButton;
			}
			set
			{
				m_fNotActivateLocalizationButton = value;
			}
		}




        /// <summary>
        /// Chf the connect GPS hardware.
        /// </summary>
        public bool ChkConnectGPSHardware( bool bRunTPSComman, Activity currentActivity )
        {
        	m_activityCheckGPS = currentActivity;
            bool bTempExitSurvey = false;

            if( MainActivity.AppActivity.TpsInstrument != null )
            {
                if( MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.UseGpsAfterLost == true )
                {
                	if( MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.RemoteControl == true )
                	{
						// With location services off, the hardware is dropped and the user is
						// asked to enable them; the true return tells the caller to leave the
						// survey.
						if( GPSPort.IsGPSLocalizationAvailable( currentActivity ) == false )
						{
							bTempExitSurvey = true;
							MainActivity.AppActivity.SmartPoleManager.DisconnectGPSHardware();

							Messages.MessageInformationYesNo( currentActivity, MainActivity.AppActivity.strListForSmartPole[3],
															MainActivity.AppActivity.strListForSmartPole[0] +
															cmn.CRCR + MainActivity.AppActivity.strListForSmartPole[1],
																( btn ) =>
                                 								{
                                 									if( btn == Messages.DialogButton.Yes )
                                 									{
                                         								GPSPort.EnableGPSLocalization( m_activityCheckGPS, 4 );
                                 									}
                                 									else
                                 									{
                                 										Messages.MessageInformationOK( m_activityCheckGPS, MainActivity.AppActivity.strListForSmartPole[4],
																				MainActivity.AppActivity.strListForSmartPole[5] + cmn.CRCR,
																				( btn2 ) =>
                                 												{
																					// The delegate must be set before this path runs, or
																					// the call throws.
																					NotActivateLocalizationButton();
																				} );
                                 									}
                                 								} );
						}
						else
						{
							MainActivity.AppActivity.SmartPoleManager.ConnectGPSHardware();
							if( bRunTPSComman == true )
							{
								NotActivateLocalizationButton();
							}
						}
					}
					else
					{
						MainActivity.AppActivity.SmartPoleManager.DisconnectGPSHardware();
					}
                }
                else
                {
                    MainActivity.AppActivity.SmartPoleManager.DisconnectGPSHardware();
                }
            }

            return bTempExitSurvey;
        }




        /// <summary>
        /// Assigns the survey localization.
        /// </summary>
        /// <param name="localization">Localization.</param>
        public void AssignSmartLocalization( CoordinateLocalizer localization )
        {
            // The caller's localization is backed up into m_smartLocalizationOld first so
            // RestoreLocalization can put it back. m_smartLocalization must be non-null here or
            // the next lines throw.
            if( m_smartLocalizationOld == null )
                m_smartLocalizationOld = new CoordinateLocalizer();

            m_smartLocalizationOld.CopyFrom( localization );

            m_smartLocalization.HorizontalMode = LocalizationHorizMode.CHAIN;
            m_smartLocalization.VerticalMode = LocalizationVertMode.VTX;

            // The caller's localizer is overwritten with the smart pole one, using CHAIN
            // horizontal mode. The return value of the prepare step is not used.
            localization.CopyFrom( m_smartLocalization );
            bool bTempSmartActive = localization.Adjustments.Calculate( localization.Adjustments.Points, null );       // Prepare Data
        } // AssignSmartLocalization( CoordinateLocalizer localization )







        /// <summary>
        /// Restores the localization.
        /// </summary>
        /// <param name="localization">Localization.</param>
        public void RestoreLocalization( CoordinateLocalizer localization )
        {
            if( m_smartLocalizationOld != null )
            {
                // The backup is copied back, then cleared and dropped. While it is non-null,
                // DocumentLocalizationActive reports true.
                localization.CopyFrom( m_smartLocalizationOld );
                m_smartLocalizationOld.LoadDefaults();
                m_smartLocalizationOld = null;
            }
        } // RestoreLocalization( CoordinateLocalizer localization )





        /// <summary>
		/// Gets a value indicating whether this <see cref="TSmartPoleManager"/> active localization.
        /// </summary>
		/// <value><c>true</c> if active localization; otherwise, <c>false</c>.</value>
		public bool DocumentLocalizationActive()
		{
			if( m_smartLocalizationOld != null )
				return true;

			if( EnabledGPSHardware )
				return true;

			return MainActivity.AppActivity.Document.DocumentRefresher.HasHorizontalLocalization();
		} // Label_ActiveLocalization





        /// <summary>
        /// Loads the survey localization.
        /// </summary>
        public void LoadSmartLocalization( RecordFile db )
        {
			SmartLocalizationData oSmartLocalization = MainActivity.AppActivity.Document.SmartLocalizationData;

            if( oSmartLocalization != null )
            {
                if( oSmartLocalization.RecordFound == true )
                {
                    if( m_smartLocalization == null )
                        m_CreateLocalization();

			        // The record file position is saved and restored in finally, so callers
			        // reading db sequentially keep their place even when SetSequence throws.
			        long lPosBkp = db.Position;                      // data index buffer save, salva en indice de buffer
                    db.Position = oSmartLocalization.Position;          // bloque a recuperar	
			        try
			        {
                        m_smartLocalization.SetSequence( db, oSmartLocalization.RecordPosition, oSmartLocalization.RecordVersion );
			        }
			        finally
			        {
				        db.Position = lPosBkp;                             // recover last index in used buffer, recupera el indice utilizado
			        }

					// Must follow SetSequence so the loaded points get their Quality encoding
					// before the status is computed from them.
					_SmartLocalizationSetOldPositionsToTrue();

					m_CalculateSystemStatus();
					return;
                }
            }

            // Reached when there is no stored data or no record was found; any existing
            // m_smartLocalization is kept as it is.
            m_eSystemStatus = SmartLocalSystemStatus.Unknown;
        } // Label_LoadSmartLocalization




		private void _SmartLocalizationSetOldPositionsToTrue()
		{
			// On load, every point is marked valid. A stored valid flag is turned into one of two
			// Quality values, so the IsValid-from-Quality rule in SaveSmartLocalization recovers
			// it on the next save.
			for( int i = 0;  i < m_smartLocalization.Adjustments.Count;  i += 1 )
			{
				if( m_smartLocalization.Adjustments.Points[i].IsValid == true )
				{
					m_smartLocalization.Adjustments.Points[i].Quality = ResourceIds.GetInt( 47328 );
				}
				else
				{
					m_smartLocalization.Adjustments.Points[i].Quality = ResourceIds.GetInt( 47332 );
				}

				m_smartLocalization.Adjustments.Points[i].IsValid = true;
			}
		}




        /// <summary>
        /// Saves the survey localization.
        /// </summary>
        public void SaveSmartLocalization( RecordFile db )
        {
            if( this.SmartLocalization != null )
            {
				// Before writing, IsValid is rebuilt from Quality: above 20 means invalid,
				// otherwise valid. This undoes the encoding done by
				// _SmartLocalizationSetOldPositionsToTrue.
				for( int i = 0; i < m_smartLocalization.Adjustments.Count; i += 1 )
				{
					if( m_smartLocalization.Adjustments.Points[i].Quality > 20 )
					{
						m_smartLocalization.Adjustments.Points[i].IsValid = false;
					}
					else
					{
						m_smartLocalization.Adjustments.Points[i].IsValid = true;
					}
				}

                m_smartLocalization.WriteSettings( db, (short)MainActivity.AppActivity.Preferences.GetValueInt( "CURRENT_PROFILE_ID", 0 ) );
            }
        } // Label_SaveSmartLocalization





        /// <summary>
        /// Clears the points of survey localization.
        /// </summary>
        public void ClearPointsSmartLocalization()
        {
            if( m_smartLocalization != null )
            {
                m_smartLocalization.Adjustments.Reset();
			    m_CheckPointFilter();
				m_eSystemStatus				= SmartLocalSystemStatus.Unknown;
            }
        } // Label_ClearSmartLocalization





        /// <summary>
        /// Resets the survey localization.
        /// </summary>
        public void ResetSmartLocalization()
        {
			if( m_smartLocalization != null )
			{
				if( m_smartLocalizationTemp == null )
				{
					m_smartLocalizationTemp = new CoordinateLocalizer();
				}
				else
				{
					m_smartLocalizationTemp.LoadDefaults();
				}

				// The current localization is saved to the temporary copy before being reset, so
				// UsePreviousSmartLocalization can bring it back.
				m_smartLocalizationTemp.CopyFrom( m_smartLocalization );
				m_smartLocalization.LoadDefaults();
				m_eSystemStatus				= SmartLocalSystemStatus.Unknown;
			}
        }





        /// <summary>
        /// Uses the previous survey localization.
        /// </summary>
        public void UsePreviousSmartLocalization( RecordFile db )
        {
            if( m_smartLocalizationTemp != null )
            {
                // The current timestamp is kept across CopyFrom, so restoring the temporary copy
                // does not change the identity that Load reads by. m_smartLocalization must be
                // non-null here.
                long lTempSmOldId = m_smartLocalization.Timestamp;

                m_smartLocalization.CopyFrom( m_smartLocalizationTemp );
                m_smartLocalization.Timestamp = lTempSmOldId;
                m_smartLocalization.Load( db );
				_SmartLocalizationSetOldPositionsToTrue();
				m_CalculateSystemStatus();
            }
        }



        /// <summary>
        /// Gets the survey localization.
        /// </summary>
        /// <returns>The localization.</returns>
        public CoordinateLocalizer SmartLocalization
        {
            get
            {
                return m_smartLocalization;
            }
        }




        /// <summary>
        /// Checks the use GPS position.
        /// </summary>
        /// <returns><c>true</c>, if use GPS position was checked, <c>false</c> otherwise.</returns>
        private bool m_ChkEnabledGPS
        {
            get
            {
				if( GPSReceiverInUse != null )
				{
					if( GPSReceiverInUse.IsConnected == true )
					{
						// A position counts only when it comes from the hardware receiver or the
						// NMEA hardware profile, and only when a localization is active.
						if( ( EnabledGPSHardware == true )  ||
							( GPSReceiverInUse.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_NMEA_GPSHW ) )
						{
							return ( DocumentLocalizationActive() == true );
						}
					}
				}

				return false;
            }
        }



        /// <summary>
        /// Checks the use GPS position.
        /// </summary>
        /// <returns><c>true</c>, if use GPS position was checked, <c>false</c> otherwise.</returns>
        public bool ChkUseGPSPosition
        {
            get
            {
                if( GPSReceiverInUse == null )
                {
                    return false;
                }

                if( EnabledGPSHardware == true )
                {
                    // With hardware GPS, GPS positions are used only when both UseGpsAfterLost and
                    // remote control are on. This needs a current TPS.
                    if( MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.UseGpsAfterLost == true )
                    {
                        return MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.RemoteControl;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
        }





        /// <summary>
        /// Checks the add survey localization point.
        /// </summary>
        /// <returns><c>true</c>, if add survey localization point was checked, <c>false</c> otherwise.</returns>
        public bool ChkAddSmartLocalizationPoint
        {
            get
            {
                if( m_ChkEnabledGPS == true )
                {
                    return ChkUseGPSPosition;
                }
                else
                {
                    return false;
                }
            }
        }





        /// <summary>
        /// Addition of new Smart Pole localization points, in support mode
        /// </summary>
        /// <returns><c>true</c>, if add survey localization point was checked, <c>false</c> otherwise.</returns>
        public bool ChkContinuosAddSmartLocalizationPoint
        {
            get
            {
				// Reflector types 2 and 3 are compared as raw integers, and the TPS must be in
				// remote-control tracking mode.
				bool bIsExternalGPS = ( (int)MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ReflectorType == 2 )  ||
									  ( (int)MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ReflectorType == 3 )? true : false;
				bool bIsEnableRcOnMT = ( MainActivity.AppActivity.TpsInstrument.GetEDMMode() == TPSInstrument.C_PlusIQ.EDM_MEASUREMENT_MODES.RC_TRK_ON );
                if( ChkAddSmartLocalizationPoint == true )
                {
					if( ( bIsExternalGPS ) &&
						( bIsEnableRcOnMT ) )
					{
						return ( MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.RemoteControl == true );
					}
					else
					{
						return false;
					}
				}
                
                return false;
            }
        }





		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="TSmartPoleManager"/> existing localization.
		/// </summary>
		/// <value><c>true</c> if existing localization; otherwise, <c>false</c>.</value>
		public bool SmartLocalizationHavePoints
		{
			get
			{
				if( m_smartLocalization != null )
					return ( m_smartLocalization.Adjustments.Count > 0 );

				return false;
			}
		}



        /// <summary>
        /// Systems the status.
        /// </summary>
        /// <returns><c>true</c>, if status was systemed, <c>false</c> otherwise.</returns>
        public SmartLocalSystemStatus SmartLocalSystemStatus
        {
            get
            {
                return m_eSystemStatus;
            }
        }



        /// <summary>
        /// Systems the status is good.
        /// </summary>
        /// <returns><c>true</c>, if status is good was systemed, <c>false</c> otherwise.</returns>
        public bool SmartLocalSystemIsGood
        {
            get
            {
				return ( m_eSystemStatus == SmartLocalSystemStatus.Calculated );
            }
        }



        /// <summary>
        /// Creates the localization for Smart Pole.
        /// </summary>
        private void m_CreateLocalization()
        {
            m_smartLocalization										= new CoordinateLocalizer();
            m_smartLocalization.HorizontalMode						= LocalizationHorizMode.VERTEX;
            m_smartLocalization.VerticalMode						= LocalizationVertMode.VTX;
            m_smartLocalization.Adjustments.EnabledModifiers		= true;
            m_smartLocalization.Adjustments.AbleToEdit				= true;
			m_eSystemStatus											= SmartLocalSystemStatus.Unknown;
        } // Label_CreateLocalization





        /// <summary>
        /// Adds the localization point.
        /// </summary>
        /// <param name="dHA">Horizontal angle.</param>
        /// <param name="dVA">Vertical angle.</param>
        /// <param name="dSD">Slope distance.</param>
        public void AddLocalizationPoint( double dHA, double dVA, double dSD )
        {
            // A target height of zero means no prism, and the method returns before any
            // computation or GPS read, so no point is added.
            if( MainActivity.AppActivity.TpsInstrument.TPSProfile.TargetHeight == 0 )     // No prism added
            {
                return;
            }

            g3.GPSPosition gps;
            XYZPoint vertex;
            XYZPoint gpsVertex;
            bool proceed;


            // The computed vertex and its return value are not checked; the point is stored as
            // soon as a GPS single position is obtained.
            bool ret = TraverseCalculator.ComputeCurvePoint(
					                                         MainActivity.AppActivity.Document.TpsConfig.StationPos,
                                                             MainActivity.AppActivity.Document.TpsConfig.InstrumHeight,
                                                             MainActivity.AppActivity.TpsInstrument.TPSProfile.TargetHeight,
                                                             dHA,
                                                             MainActivity.AppActivity.Document.TpsConfig.CorrectionAngle,
                                                             dVA,
                                                             dSD,
                                                             ResourceIds.GetInt( 47456 ) != 0,
                                                             MainActivity.AppActivity.Document.GpsSettings.AverageElevation,
                                                             MainActivity.AppActivity.Document.GpsSettings.ScaleFactor,
                                                             MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
															 out vertex
                                                           );

            // A localization point is only added when the receiver returns a position.
            // GPSReceiverInUse must be non-null here or this call throws.
            if( GPSReceiverInUse.GetSinglePosition( out gps, out proceed, out gpsVertex ) )
            {
                if( m_smartLocalization == null )
                    m_CreateLocalization();

				LocationRecord localizationPoint = m_smartLocalization.Adjustments.AddNew();
				if( localizationPoint != null )
				{
					// The name is the new count, so with two points stored the third one is called
					// "3". Names can repeat after points are deleted.
					localizationPoint.Name				= m_smartLocalization.Adjustments.Count.ToString();
					localizationPoint.GpsPosition		= gps;
					localizationPoint.Address			= localizationPoint.Name;
					localizationPoint.CartesianPosition	= vertex;
					localizationPoint.IsValid			= true;

					if( Enabled == true )
						localizationPoint.IsActive = ResourceIds.GetInt( 47464 ) != 0;
					else
						localizationPoint.IsActive = ResourceIds.GetInt( 47468 ) != 0;

					// The closeness check runs only after a resource-defined count is passed.
					// Because usCount already includes the point just added, the count compared
					// here counts that new point.
					if( m_smartLocalization.Adjustments.Count > ResourceIds.GetInt( 47472 ) )
					{
						if( _IsTooClosePosition( vertex ) ) // We compare the last position with the rest
						{
							localizationPoint.Quality = ResourceIds.GetInt( 47476 );
						}
						else
						{
							localizationPoint.Quality = ResourceIds.GetInt( 47480 );
						}
					}
					else
					{
						localizationPoint.Quality = ResourceIds.GetInt( 47480 );
					}
                }

                m_FilterPoint();
            }
        } // Label_AddLocalizationPoint




        /// <summary>
        /// Clears the localization area.
        /// </summary>
        private void m_CheckPointFilter()
        {
            m_rcSmartLocalizationArea.X1 = 0;
            m_rcSmartLocalizationArea.Y1 = 0;
            m_rcSmartLocalizationArea.X2 = 0;
            m_rcSmartLocalizationArea.Y2 = 0;
        } // m_CheckPointFilter()




        /// <summary>
        /// Filtros the point.
        /// </summary>
        private void m_FilterPoint()
        {
			// Filtering starts only once the point count passes a resource threshold; below it the
			// new point is kept and only the status is recomputed.
			if( m_smartLocalization.Adjustments.Count > ResourceIds.GetInt( 47536 ) )
            {
				if( m_smartLocalization.Adjustments.Calculate( m_smartLocalization.Adjustments.Points, null ) != false  )
                {
					LocationRecord maxResidualPoint;

					double maxResidual = 0;

					int maxResidualPos = 0;

                    

					// Only points with Quality 0 are considered. Index 0 is never chosen as the
					// worst point, because maxResidualPos == 0 means "nothing chosen yet" and is
					// also the test below, so the first point is never deleted by this filter.
					for (int i = 0; i < m_smartLocalization.Adjustments.Count; i++)
                    {
						maxResidualPoint = m_smartLocalization.Adjustments.Points[i];
                        if (maxResidualPoint.Quality == 0)       // The point is active
                        {
                            if (maxResidualPos == 0)
                            {
                                maxResidual = System.Math.Abs(maxResidualPoint.Accuracy);
                                maxResidualPos = i;
                            }
                            else if (System.Math.Abs(maxResidualPoint.Accuracy) > maxResidual)
                            {
                                maxResidual = System.Math.Abs(maxResidualPoint.Accuracy);
                                maxResidualPos = i;
                            }
                        }
                    }

                    // At most one point is deleted per added point, and only after
                    // Calculate has succeeded, so Accuracy holds residuals from
                    // that computation.
                    if(maxResidualPos != 0)
                    {
                        m_smartLocalization.Adjustments.Delete(m_smartLocalization.Adjustments.Points[maxResidualPos]);
                    }
                }
            }

            m_CalculateSystemStatus();
        } // Label_FilterPoint




        /// <summary>
        /// Calculates the status of the system.
        /// </summary>
        private void m_CalculateSystemStatus()
        {
			// Too few points gives POINT_TOO_FEW without trying a solution; otherwise the status
			// is GOOD or BAD_SOLUTION depending on whether the coefficients could be precomputed.
			if( m_smartLocalization.Adjustments.Count >= ResourceIds.GetInt( 47568 ) )
            {
				if( m_smartLocalization.Adjustments.Calculate( m_smartLocalization.Adjustments.Points, null ) )
                {
                    m_eSystemStatus = SmartLocalSystemStatus.Calculated;
                }
                else
                {
                    m_eSystemStatus = SmartLocalSystemStatus.Unknown;
                }
            }
            else
            {
                m_eSystemStatus = SmartLocalSystemStatus.None;
            }
        } // Label_CalculateSystemStatus





        /// <summary>
        /// Calculates the average residual dist.
        /// </summary>
        /// <param name="dResH">D res h.</param>
        /// <param name="dResV">D res v.</param>
        public void CalcAverageResidualDist( out double dResH, out double dResV )
        {
            dResH = 0;
            dResV = 0;

			if( m_smartLocalization != null )
			{
				if( m_smartLocalization.Adjustments.Count <= 0 )
	                return;
			}
			else
			{
				return;
			}

            LocationRecord localizationLine;
            for( int i = 0;  i < m_smartLocalization.Adjustments.Count;  i += 1 )
            {
				localizationLine = m_smartLocalization.Adjustments.Points[i];
                dResH += Math.Abs( localizationLine.Accuracy );
				if( localizationLine.IsActive == true )
				{
                	dResV += Math.Abs( localizationLine.Uncertainty );
				}
            }

			// Both sums are divided by the full count, so inactive points pull the vertical
			// average down: for example residuals 0.02 and 0.04 with one active point give a
			// vertical average of 0.01.
			dResH = dResH / m_smartLocalization.Adjustments.Count;
			dResV = dResV / m_smartLocalization.Adjustments.Count;
        } // CalcAverageResidualDist




        /// <summary>
        /// Ensures the status of the smart localization.
        /// </summary>
        /// <returns><c>true</c>, if the smart localization can be used, <c>false</c> otherwise.</returns>
        private bool m_EnsureSmartLocalizationStatus()
        {
            if( EnabledGPSHardware == true )
            {
                return ( m_eSystemStatus == SmartLocalSystemStatus.Calculated );
            }

            return MainActivity.AppActivity.Document.DocumentRefresher.HasHorizontalLocalization();
        } // Label_EnsureSmartLocalizationStatus




        /// <summary>
        /// Checks the is point in local area.
        /// </summary>
        /// <returns><c>true</c>, if is point in local area was checked, <c>false</c> otherwise.</returns>
        /// <param name="cGPSPosition">GPS position.</param>
        /// <param name="cLocalPosition">Position in local coordinates.</param>
        private bool m_IsPointInLocalArea( g3.GPSPosition cGPSPosition, out XYZPoint cLocalPosition )
        {
            cLocalPosition = new XYZPoint( 0, 0, 0, false );
            if( m_smartLocalization != null )
            {
				// The result says whether the inverse transform succeeded; without a localization
				// it is false and the output point stays at zero.
				return m_smartLocalization.Adjustments.TryForward( cGPSPosition.Latitude, cGPSPosition.Longitude, cGPSPosition.Height,
																	out cLocalPosition.Y, out cLocalPosition.X, out cLocalPosition.Z.Value );
            }

            return false;
        } // Label_IsPointInLocalArea



        /// <summary>
        /// Gets or sets the start activity.
        /// </summary>
        /// <returns>The start activity.</returns>
        public Activity StartActivity
        {
            get
            {
				// Falls back to the main activity, so the selection screen always has a host to
				// start from.
				if( m_startActivity == null )
					return MainActivity.AppActivity;

                return m_startActivity;
            }
        }



        /// <summary>
        /// Resets the start activity.
        /// </summary>
        /// <returns>The start activity.</returns>
        public void ResetStartActivity()
        {
            m_startActivity = null;
        }



        /// <summary>
        /// Gets or sets the activity serch TPS.
        /// </summary>
        /// <returns>The activity serch TPS.</returns>
        public Activity ActivityTPSSurvey
        {
            get
            {
                return m_activitySerchTPS;
            }
            set
            {
                m_activitySerchTPS = value;
            }
        }



        /// <summary>
        /// Gets or sets the activity survey GPS.
        /// </summary>
        /// <returns>The activity survey GPS.</returns>
        public Activity ActivityGPSSurvey
        {
            get
            {
                return m_activitySurveyGPS;
            }
            set
            {
                m_activitySurveyGPS = value;
            }
        }




        /// <summary>
        /// Local task for aux instrument connection
        /// </summary>
        private class AuxProfileSelectTask : AsyncTask<Java.Lang.String, int, bool>	// Params, Progress, Result
        {
            private TSmartPoleManager m_eOuterInstance;


            /// <summary>
            /// Initializes a new instance of the <see cref="TSmartPoleManager.AuxProfileSelectTask"/> class.
            /// </summary>
            /// <param name="cOuterInstance">C outer instance.</param>
            public AuxProfileSelectTask( TSmartPoleManager cOuterInstance )
            {
                m_eOuterInstance = cOuterInstance;
            }

            protected override void OnPreExecute()
            {
				// Nada
            }

            protected override bool RunInBackground( params Java.Lang.String[] @params )
            {
                bool ret = false;
                // Cleared before the profile selection screen is launched, so a true left over
                // from an earlier run cannot end the wait loop below at once.
                m_eOuterInstance.ExitTask = false;
                Intent intent = new Intent( m_eOuterInstance.StartActivity, typeof( SelectInstrumentProfileActivity ) );
                m_eOuterInstance.StartActivity.StartActivityForResult( intent, m_eOuterInstance.RC_SMARTPOLE_SELECT_AUX_INSTRUMENT );

                try
                {
                    // Busy-waits on this background thread until ExitTask is set true from
                    // outside; nothing else ends the loop, so if ExitTask is never set the task
                    // spins forever and OnPostExecute never runs.
                    do
                    {
                    }
                    while( m_eOuterInstance.ExitTask == false );
                    
                    // The result is true only when an auxiliary profile was assigned while the
                    // selection screen was open; ManageSmartPole sets AuxProfile to null before
                    // starting this task.
                    ret = ( m_eOuterInstance.AuxProfile != null );
                }
                catch
                {
                    // Nada
                }


                return ret;
            } // RunInBackground



            protected override void OnPostExecute( bool result )
            {
                if( result == true )
                {
	                dlg.WaitingDialogTask wt = null;
                    if( m_eOuterInstance.AuxProfile.IntrumentType == InstrumentType.itGPSRover )
                    {
                        wt = new dlg.WaitingDialogTask( SelectInstrumentProfileActivity.AppActivity,
                                                				MainActivity.AppActivity.strListForSmartPole[6],
                                                				MainActivity.AppActivity.strListForSmartPole[7],
                                                               ( uc, par ) =>
                                                               {
                                                               		return m_TaskRun_GPS( uc, par );
                                                               }, null
                                                             );
                    }
                    else if( m_eOuterInstance.AuxProfile.IntrumentType == InstrumentType.itTotalStation )
                    {
                        wt = new dlg.WaitingDialogTask( SelectInstrumentProfileActivity.AppActivity,
                                                				MainActivity.AppActivity.strListForSmartPole[8],
                                                				MainActivity.AppActivity.strListForSmartPole[9],
                                                               ( uc, par ) =>
                                                               {
                                                               		// The TPS branch also runs m_TaskRun_GPS, which
                                                               		// handles both types by checking AuxProfile.
                                                               		return m_TaskRun_GPS( uc, par );
                                                               }, null
                                                             );
                    }

                    // wt stays null if the profile is neither GPS nor TPS.
                    wt.Execute( "" );
                }
                else
                {
                    SelectInstrumentProfileActivity.AppActivity.Finish();
                }
            }



            private bool m_TaskRun_GPS( dlg.WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] @params )
            {
                if( m_eOuterInstance.AuxProfile.IntrumentType == InstrumentType.itTotalStation )
                {
                    // The app slot for the auxiliary type is cleared before ConnectInstrument
                    // connects the chosen profile into it.
                    MainActivity.AppActivity.TpsInstrument = null;
                }
                else if( m_eOuterInstance.AuxProfile.IntrumentType == InstrumentType.itGPSRover )
                {
                    MainActivity.AppActivity.Gps = null;
                }

                bool bCurrentEnabled = false;

                MainActivity.AppActivity.CurrentProfile = null;
                MainActivity.AppActivity.ConnectInstrument( m_eOuterInstance.AuxProfile, false );

				if( m_eOuterInstance.AuxProfile.IntrumentType == InstrumentType.itGPSRover )
                {
                    // On failure the device is released and the previous main instrument is put
                    // back as the current one.
                    if( MainActivity.AppActivity.Gps.IsConnected == true )
                    {
						// Aux => GPS & Main => TPS (ok)
                        m_eOuterInstance.m_gpsMain		 				= MainActivity.AppActivity.Gps;
						MainActivity.AppActivity.TpsInstrument			= null;
                        m_eOuterInstance.UpdateHPrismTPS();
                        MainActivity.AppActivity.CurrentProfile			= m_eOuterInstance.m_gpsMain.GPSProfile;
						bCurrentEnabled 								= true;
                    }
					else
					{
						// Aux => GPS & Main => TPS (error)
						MainActivity.AppActivity.Gps.DisconnectDevice( true );
						MainActivity.AppActivity.Gps.DisposeDevice( true );

						// Aux = GPS = null
						MainActivity.AppActivity.Gps					= null;
						// Main = TPS
						MainActivity.AppActivity.TpsInstrument			= m_eOuterInstance.m_tpsMain;
						MainActivity.AppActivity.CurrentProfile			= m_eOuterInstance.m_tpsMain.TPSProfile;
					}
                }
                else if( m_eOuterInstance.AuxProfile.IntrumentType == InstrumentType.itTotalStation )
                {
                    if( MainActivity.AppActivity.TpsInstrument.IsConnected == true )
                    {
						// Aux => TPS & Main => GPS (ok)
                        m_eOuterInstance.m_tpsMain		 				= MainActivity.AppActivity.TpsInstrument;
						MainActivity.AppActivity.Gps					= null;
						bCurrentEnabled									= true;
                    }
                    else
                    {
						// Aux => TPS & Main => GPS (error)
						MainActivity.AppActivity.TpsInstrument.DisconnectDevice();
						MainActivity.AppActivity.TpsInstrument.DisposeDevice( true );

						// Aux = TPS = null
						MainActivity.AppActivity.TpsInstrument			= null;
                        m_eOuterInstance.UpdateHAntennaGPS();
						// Main = GPS
						MainActivity.AppActivity.Gps					= m_eOuterInstance.m_gpsMain;
						MainActivity.AppActivity.CurrentProfile			= m_eOuterInstance.m_gpsMain.GPSProfile;
                    }
				}

				// Only after a successful connection is the pole enabled, and heights are synced
				// from whichever instrument is now current.
				if( bCurrentEnabled == true )
				{
					m_eOuterInstance.m_bEnabled = true;
                    if( MainActivity.AppActivity.Gps != null )
                    	m_eOuterInstance.UpdateHAntennaGPS();
					else if( MainActivity.AppActivity.TpsInstrument != null )
						m_eOuterInstance.UpdateHPrismTPS();
				}

				SelectInstrumentProfileActivity.AppActivity.Finish();
				// The selection screen is always closed, and false is always returned.
				return false;
            }

        } // Class AuxProfileSelectTask




		/// <summary>
		/// Delegate realizado para desactivar la captura cuando esta en proceso la búsqueda del TPS.
		/// </summary>
		public delegate void ProcNotActivateLocalizationButton();

    }
}
