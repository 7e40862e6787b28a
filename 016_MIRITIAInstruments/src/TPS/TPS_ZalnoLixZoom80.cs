/*
 * Drives a motorized total station over a text command protocol. Each operation builds a
 * "%R1Q,<code>:<args>" request, sends it through the inherited m_port and splits the
 * comma-separated reply; the third field holds the return code after a colon. Connecting opens the
 * port, reads the firmware, authenticates, sends an init command and reads feature bits;
 * authentication may leave a key that switches later ATR, search and positioning commands to keyed
 * variants. A System.Timers.Timer polls angles, lock status, bubble and battery in the background.
 * Any operation that needs its own reply first stops polling and aborts the port, then restarts
 * polling, and IsTmBusy lets StopPolling wait for a running tick. Measurement, search, locking and
 * positioning share the current angle, lock-status and last-locked fields, and a
 * Prediction-to-LockedOut change seen by the timer starts the configured target recovery.
 */
using System;
using MIRITIA.Core;
using Android.Content;
using Com.Selviza.Authenticationlibrary;
using System.Collections.Generic;

namespace MIRITIA.Instruments.TPS
{
	/// <summary>
	/// Builds on TPSInstrument, which supplies m_port, m_tpsSettings and the shared state read and
	/// written here (m_dCurrentHA, m_dCurrentVA, m_currentLockStatus, m_bPollingActive and the
	/// capability flags).
	/// </summary>
	public class TPS_ZalnoLixZoom80 : TPSInstrument
	{
		/// <summary>
		/// True while a timer tick is running. It is read and written only through IsTmBusy, so the
		/// timer thread and a thread calling StopPolling see it under m_lckTmBusy.
		/// </summary>
		private bool m_bTmBusy;
		private object m_lckTmBusy = new object();
		/// <summary>
		/// Stays null when UpdateFrequency is zero or less, and every use checks for null, so in
		/// that case polling never starts and StartPolling only runs the base logic.
		/// </summary>
		private System.Timers.Timer m_Timer;
		/// <summary>
		/// Set by StopMeasure and checked by the ATR lock loop and the distance wait loop in
		/// Measure, so a stop from another thread ends those loops early.
		/// </summary>
		private bool m_bStoppedMeasure;
		/// <summary>
		/// Signed size of the last horizontal jump larger than PI/100. Only its sign is used, to
		/// pick the direction of PowerSearchTarget; the constructor sets it to 1, so the first
		/// search turns positive.
		/// </summary>
		private double m_dAngleDir;
		/// <summary>
		/// Raised by the timer tick when it stops a continuous measurement to run a target
		/// recovery. DoRestartMeasure reads it and always clears it.
		/// </summary>
		private bool m_bRestartMeasure;
		/// <summary>
		/// True once a tick has seen LockedIn and copied the angles into m_dLastLockedHA/VA.
		/// DoFindTargetProc, DoRestartMeasure and UnlockTarget clear it, so ReturnToLastLock only
		/// moves to angles captured since then.
		/// </summary>
		private bool m_bLastLockedAngles;
		private XDouble m_dLastLockedHA;
		private XDouble m_dLastLockedVA;
		/// <summary>
		/// Quoted password left by CheckAuthentication, or empty. A non-empty key selects the keyed
		/// command codes (9108 to 9112) that append it, instead of the unkeyed codes.
		/// </summary>
		private string m_sKey;
		/// <summary>
		/// Firmware version parts from CheckFirmwareVs, or -99999 when the reply has the wrong
		/// shape. m_iF1 decides whether Zoom80 profiles keep the key.
		/// </summary>
		private int m_iF1;
		private int m_iF2;
		private int m_iF3;
		/// <summary>
		/// ATR state put aside when the reflector type switches to reflectorless or tape, so it can
		/// be restored when the prism is selected again.
		/// </summary>
		private TSaveATRState m_saveATR;

		/// <summary>
		/// The timer is created with an Interval equal to UpdateFrequency in milliseconds, but it
		/// is not started here; StartPolling enables it later.
		/// </summary>
		public TPS_ZalnoLixZoom80 (Context context, InstrumentProfileTPS profile)
			: base (context, profile)
		{
			// A non-positive frequency turns background polling off completely for this instance.
			if (profile.TPSSettings.UpdateFrequency > 0) {
				m_Timer = new System.Timers.Timer ();
				m_Timer.Interval = profile.TPSSettings.UpdateFrequency;
				m_Timer.Elapsed += new System.Timers.ElapsedEventHandler (Timer_Elapsed);
			} else {
				m_Timer = null;
			}
			m_bStoppedMeasure = false;
			m_dAngleDir = 1;
			m_saveATR.IsValue = false;
			m_saveATR.Value = false;
			m_bAskNext = true;
			m_iLastSequenceNumber = 0;
			m_seqNumberGenerator = new SequenceNumberGenerator ();
			m_iLastRC = 0;
			m_bLastLockedAngles = false;
			m_dLastLockedHA = new XDouble ();
			m_dLastLockedVA = new XDouble ();
		}

		/// <summary>
		/// Maps m_iLastRC, the return code of the latest parsed reply from either SendCommand
		/// overload, including replies to polling commands. 0 gives OK, 8723 gives SideCoverOpen
		/// and any other code gives GenericError.
		/// </summary>
		public override TPSResult LastResult {
			get {
				if (m_iLastRC == 0) {
					return TPSResult.OK;
				} else if (m_iLastRC == 8723) {
					return TPSResult.SideCoverOpen;
				}
				return TPSResult.GenericError;
			}
		}

		protected override void StartDeviceConnection ()
		{
			// m_bConnecting is set for the whole attempt and cleared at the end on every path,
			// whether or not the connection succeeds.
			m_bConnecting = true;
			m_bOpenPort = OpenPort ();
			if (m_bOpenPort) {
				// For non-Zoom90 profiles the firmware is read before authentication, because
				// CheckAuthentication tests m_iF1 to decide whether Zoom80 profiles keep their
				// key.
				if (m_tpsSettings.IDInstrument != TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90 && m_tpsSettings.IDInstrument != TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90_BTLR) {
					CheckFirmwareVs ();
				}
				// The || short-circuits: the second authentication runs only when the first
				// returns false, so this makes at most two attempts.
				if (CheckAuthentication () || CheckAuthentication ()) {
					// Fix to get the firmware version of Zoom90
					CheckFirmwareVs ();
					string sAnswer;
					// Only a successful port call gates the connection; the content of the reply
					// to this init command is not examined.
					if (m_port.SendCommand ("%R1Q,11004" + SequenceNumber + ":" + Common.CR, out sAnswer)) {
						// Feature bits must be read before ConfigureTPS and the motor or search
						// methods run, because those methods test m_bMotorized, m_bATR, m_bRobotic
						// and m_bPowerSearch.
						RequestTPSInfo ();
						m_bConnected = true;
						TPSConnected ("TPS ZalnoLix Zoom80");
						// The reply timeout is shortened once connected. Long operations raise it
						// with SetTimeoutTemporary and restore it with ResetTimeout.
						m_port.TimeoutLength = 2;
						DeviceConnectionCompleted ();
					}
				}
			}
			// Any failure above (port not opened, both authentication attempts failing, no init
			// reply) reaches this check with m_bConnected still false.
			if (!m_bConnected) {
				TPSNotFound ();
			}
			m_bConnecting = false;
		}

		/// <summary>
		/// Stops the timer directly rather than through StopPolling, so it does not wait for a tick
		/// that is already running.
		/// </summary>
		public override void DisconnectDevice ()
		{
			base.DisconnectDevice ();
			if (m_Timer != null) {
				m_Timer.Stop ();
			}
			m_bConnecting = false;
			m_bConnected = false;
		}

		public override void DisposeDevice (bool bFinalDestroy)
		{
			base.DisposeDevice (bFinalDestroy);
		}
		#region Configuration

		// Check for user/service or sdks technician authentication
		// %R1Q,5105
		// %R1P,0,0:0,1248964550,$SDKS
		// If SDK technician access, it needs an authentication key
		// Use offical SDK Authentication Library for ZalnoLix
		// %R1Q,5106:"105",1248993171
		// %R1P,0,0:0,1248993171
		// %R1P,0,0:0,1248993171,$SDKS
		protected bool CheckAuthentication ()
		{
			// Returns true only after the 5106 reply is parsed, or for the GEOCOM_1200 profile
			// when no password was produced. The 5105 reply must carry a non-zero number in field
			// 3; with a missing, empty or zero field the method returns false.
			bool bConn = false;
			int iRC;
			string[] tmp;
			if (SendCommand ("%R1Q,5105:" + Common.CR, out iRC, out tmp)) {
				// Example from the header comment: "%R1P,0,0:0,1248964550,$SDKS" splits into five
				// fields, and tmp[3] is "1248964550", which is passed to the authentication
				// library and echoed back in 5106.
				if (tmp.Length > 3 && tmp [3].Length > 0) {
					// Convert.ToInt32 throws FormatException on non-numeric text, unlike
					// Common.StringToInt, which parses every other field in this class.
					int iSeqNumberInt = Convert.ToInt32 (tmp [3]);
					if (iSeqNumberInt != 0) {
						// For profiles other than the Zoom80 and Zoom90 pairs no password is
						// generated, so only the GEOCOM_1200 branch below can still succeed.
						string sPassword = "";
						if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM80 || m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM80BTLR) {
							sPassword = AuthenticationLibrary.GetAuthenticationData (AuthenticationLibrary.SoftwarePackage.SWPLSEZoom80, iSeqNumberInt, m_seqNumberGenerator);
						} else if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90 || m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90_BTLR) {
							sPassword = AuthenticationLibrary.GetAuthenticationData (AuthenticationLibrary.SoftwarePackage.SWPLSEZoom90, iSeqNumberInt, m_seqNumberGenerator);
						}
						if (sPassword.Length > 0) {
							// The password is sent in quotes, followed by the same number the
							// instrument supplied. A failed send leaves bConn false.
							if (SendCommand ("%R1Q,5106:\"" + sPassword + "\"," + iSeqNumberInt.ToString () + Common.CR, out iRC, out tmp)) {
								bConn = true;
								// Stored with its quotes so keyed commands can append it as-is.
								m_sKey = "\"" + sPassword + "\"";
								if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM80 || m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM80BTLR) {
									// Zoom80 profiles keep the key only when the firmware major
									// version is 2 or more. With firmware 1.x, or the -99999 left
									// by an unreadable reply, the key is cleared and the unkeyed
									// codes 9037, 9013, 9051, 9029 and 9027 are used.
									if (m_iF1 < 2) {
										m_sKey = "";
									}
								} else if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ALRINOR_GEOCOM_1200) {
									// Alrinor GeoCom1200 doesn't have KEY
									m_sKey = "";
								} else if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90 || m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90_BTLR) {
									m_sKey = "";
								}
							} else {
								bConn = false;
							}
						} else if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ALRINOR_GEOCOM_1200) {
							m_sKey = "";
							bConn = true;
						}
					}
				}
			}
			return bConn;
		}

		// Read firmwarwe
		protected void CheckFirmwareVs ()
		{
			// %R1Q,5034:0
			// %R1P,0,0:0,1248819159,5.3.0
			m_iF1 = -99999;
			m_iF2 = -99999;
			m_iF3 = -99999;
			string smessage;
			// Uses m_port directly, so m_iLastRC is not updated by this query.
			if (m_port.SendCommand ("%R1Q,5034" + SequenceNumber + ":" + Common.CR, out smessage)) {
				string[] tmp = smessage.Split (',');
				if (tmp.Length == 6) {
					// Fields 3, 4 and 5 become the three version parts that GetReceiverInfo later
					// shows joined by dots.
					m_iF1 = Common.StringToInt (tmp [3]);
					m_iF2 = Common.StringToInt (tmp [4]);
					m_iF3 = Common.StringToInt (tmp [5]);
				}
			}
		}

		// Read available instrument features
		protected virtual void RequestTPSInfo ()
		{
			// %R1Q,5035:0
			// %R1P,0,0:0,0,14973:0,10240
			int iRC;
			string[] tmp;
			if (SendCommand ("%R1Q,5035" + SequenceNumber + ":" + Common.CR, out iRC, out tmp)) {
				// The features word is field 4; a reply with fewer than five fields or a non-zero
				// code leaves every capability flag as it was.
				if (iRC == 0 && tmp.Length >= 5) {
					iRC = Common.StringToInt (tmp [4]);
					// 4 Motorized instrument
					// 8 Servo
					// 2048 PowerLocking
					m_bMotorized = (iRC & 4) == 4;
					m_bRobotic = m_bMotorized;
					m_bPowerSearch = (iRC & 2048) == 2048;
					m_bATR = (iRC & 8) == 8;
					m_bATR = m_bMotorized;
					m_bJoystick = m_bMotorized;
				}
			}
		}

		/// <summary>
		/// Inserted right after the command code in most requests. This class returns an empty
		/// string, so nothing is added; the authentication and keyed requests never include it.
		/// </summary>
		protected virtual string SequenceNumber {
			get {
				return "";
			}
		}

		#endregion

		#region Monitor

		/// <summary>
		/// Only raises m_bAskNext; m_port_OnSendOut calls it after each send.
		/// </summary>
		public void AskNextSequenceNumber ()
		{
			m_bAskNext = true;
		}

		public override void m_port_OnSendOut ()
		{
			AskNextSequenceNumber ();
		}

		protected override void ConfigureTPS ()
		{
			// Disabilita puntatore e navlight
			m_tpsSettings.TPSSettings.LaserPointer = false;
			m_tpsSettings.TPSSettings.NavLight = false;
			m_tpsSettings.TPSSettings.Reticle = false;
			// With ATR, the stored ATR state is applied and, when on, the reflector is forced to
			// Prism before SetReflectorType runs below. Without ATR, the setting is forced off.
			if (m_bATR) {
				SetATRState (m_tpsSettings.TPSSettings.ATRState);
				if (m_tpsSettings.TPSSettings.ATRState) {
					m_tpsSettings.TPSSettings.ReflectorType = TPSReflectorType.Prism;
				}
				// Copies the visibility the instrument reports into the settings, overwriting the
				// profile value.
				GetATRVisibility ();
			} else {
				SetATRState (false);
				m_tpsSettings.TPSSettings.ATRState = false;
			}
			// Reflector type, EDM type, Prism type
			SetReflectorType (m_tpsSettings.TPSSettings.ReflectorType);
			SetEDMMode (m_tpsSettings.TPSSettings.EDMMode);
			SetLaserPointer (false);
			SetNavLight (false);
			SetReticle (false);
			SetLaserPlummetIntensity (m_tpsSettings.TPSSettings.LaserPlummetIntensity);
			// Registra temperatura ppm, pressione mbar, curvatura e costante rifrezione
			// %R1Q,2028:<temperatureParts per million>,<pressure [mbar]>,<humidity[%]>,<drybulbtemp [C°]>,<wetbulbtemp [C°]>
			ResetTemperaturePressureRefraction ();

			// The distance range is enabled only when both SearchArea and SearchDistanceRange are
			// set.
			if (m_bRobotic) {
				SetSearchDistanceRange (m_tpsSettings.TPSSettings.SearchArea && m_tpsSettings.TPSSettings.SearchDistanceRange, m_tpsSettings.TPSSettings.SearchAreaDistMin,
					m_tpsSettings.TPSSettings.SearchAreaDistMax);
				SetSearchArea (m_tpsSettings.TPSSettings.SearchArea, m_tpsSettings.TPSSettings.SearchAreaXMin, m_tpsSettings.TPSSettings.SearchAreaYMin,
					m_tpsSettings.TPSSettings.SearchAreaXMax, m_tpsSettings.TPSSettings.SearchAreaYMax);
			}
		}

		// Set distance measure mode
		public override void SetEDMMode (TPSEDMMode mode)
		{
			// Nothing is sent when the requested mode equals the stored mode.
			if (mode != m_tpsSettings.TPSSettings.EDMMode) {
				// %R1Q,2009:1,<mode>
				base.SetEDMMode (mode);
				// %R1P,0,0:0
				if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism) {
					// Rimpostala correttamente l'EDM
					SetReflectorType (m_tpsSettings.TPSSettings.ReflectorType);
				}
			}
		}

		public override void SetReflectorType (TPSReflectorType mode)
		{
			// %R1Q,2020:0
			// %R1P,0,0:0
			base.SetReflectorType (mode);
			// Polling is paused and the port aborted so a pending poll reply is dropped and does
			// not mix with these configuration replies.
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			if (mode == TPSReflectorType.Prism) {
				// ATR automatica se in ATR
				if (m_saveATR.IsValue && m_saveATR.Value != m_tpsSettings.TPSSettings.ATRState) {
					SetATRState (m_saveATR.Value);
					m_saveATR.IsValue = false;
					m_saveATR.Value = false;
				}
				// Prism code 3 is used for Fast EDM and 2 for every other mode.
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Fast) {
					// Ref Prism Fast
					SendConfigurationCommand ("%R1Q,2020" + SequenceNumber + ":3" + Common.CR);
				} else {
					// Ref Prism Standard Coaxial
					SendConfigurationCommand ("%R1Q,2020" + SequenceNumber + ":2" + Common.CR);
				}
			} else if (mode == TPSReflectorType.ReflectorLess) {
				// Reflectorless and tape both save an active ATR state and switch ATR off before
				// sending their code (5 and 1); long range (4) leaves ATR as it is.
				if (m_tpsSettings.TPSSettings.ATRState) {
					m_saveATR.IsValue = true;
					m_saveATR.Value = m_tpsSettings.TPSSettings.ATRState;
					SetATRState (false);
				}
				SendConfigurationCommand ("%R1Q,2020" + SequenceNumber + ":5" + Common.CR);
			} else if (mode == TPSReflectorType.ReflectorLongRange) {
				SendConfigurationCommand ("%R1Q,2020" + SequenceNumber + ":4" + Common.CR);
			} else if (mode == TPSReflectorType.Tape) {
				if (m_tpsSettings.TPSSettings.ATRState) {
					m_saveATR.IsValue = true;
					m_saveATR.Value = m_tpsSettings.TPSSettings.ATRState;
					SetATRState (false);
				}
				SendConfigurationCommand ("%R1Q,2020" + SequenceNumber + ":1" + Common.CR);
			}
			// SetPrismType reads the reflector type from the settings, not the argument passed in
			// here.
			SetPrismType ();
			if (bPolling) {
				StartPolling (); ;
			}
		}

		private void SetPrismType ()
		{
			string sMessage;
			// Prism and long range send a prism code for every prism type. Reflectorless and tape
			// only send the user code 9 when their constant is non-zero, so a zero constant sends
			// nothing.
			if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism || m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange) {
				if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism) {
					// %R1Q,17008:1<Mini Prism>
					sMessage = "%R1Q,17008" + SequenceNumber + ":1";
				} else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism360) {
					// %R1Q,17008:7<Mini Prism 360>
					sMessage = "%R1Q,17008" + SequenceNumber + ":7";
				} else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Prism360) {
					// %R1Q,17008:3<Prism 360>
					sMessage = "%R1Q,17008" + SequenceNumber + ":3";
				} else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344) {
					// %R1Q,17008:9<USER>
					sMessage = "%R1Q,17008" + SequenceNumber + ":9";
				} else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom) {
					// %R1Q,17008:9<USER>
					sMessage = "%R1Q,17008" + SequenceNumber + ":9";
				} else {
					// %R1Q,17008:0
					sMessage = "%R1Q,17008" + SequenceNumber + ":0";
				}
				SendConfigurationCommand (sMessage + Common.CR);
				// MiniPrism344 uses the fixed constant 34.4, which SetCustomPrismConstant divides
				// by 1000 and sends as "0.0344".
				if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344) {
					SetCustomPrismConstant (34.4);
				} else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom) {
					SetCustomPrismConstant (m_tpsSettings.TargetIR.PrismConstant);
				}
			} else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess) {
				if (m_tpsSettings.TargetRL.PrismConstant != 0) {
					// %R1Q,17008:9<USER>
					sMessage = "%R1Q,17008" + SequenceNumber + ":9";
					SendConfigurationCommand (sMessage + Common.CR);
					SetCustomPrismConstant (m_tpsSettings.TargetRL.PrismConstant);
				}
			} else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape) {
				if (m_tpsSettings.TargetTape.PrismConstant != 0) {
					// %R1Q,17008:9<USER>
					sMessage = "%R1Q,17008" + SequenceNumber + ":9";
					SendConfigurationCommand (sMessage + Common.CR);
					SetCustomPrismConstant (m_tpsSettings.TargetTape.PrismConstant);
				}
			}
		}

		// Attiva/disattiva il puntatore
		public override void SetLaserPointer (bool bValue)
		{
			// The base method is always called, but nothing is sent to the instrument while the
			// lock status is LockedIn.
			base.SetLaserPointer (bValue);
			// Il puntatore può essere fatto solo quando l'accurata non è in corso
			if (m_currentLockStatus != TPSLockStatus.LockedIn) {
				// %R1Q,1004:0 = off; %R1Q,1004:1 = on
				// %R1P,0,0:0
				bool bPolling = PollingActive ();
				if (bPolling) {
					StopPolling ();
					m_port.Abort ();
				}
				if (bValue) {
					SendConfigurationCommand ("%R1Q,1004" + SequenceNumber + ":1" + Common.CR);
				} else {
					SendConfigurationCommand ("%R1Q,1004" + SequenceNumber + ":0" + Common.CR);
				}
				if (bPolling) {
					StartPolling ();
				}
			}
		}

		// Attiva/disattiva navlight
		public override void SetNavLight (bool bValue)
		{
			// Same pause, send and resume pattern as SetLaserPointer, without the lock condition:
			// 3 is sent for on and 0 for off.
			base.SetNavLight (bValue);
			// %R1P,0,0:0
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			// 2 = flashing; 3 = fixed
			if (bValue) {
				// %R1Q,1059:3
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,1059" + SequenceNumber + ":3" + Common.CR);
			} else {
				// %R1Q,1059:0
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,1059" + SequenceNumber + ":0" + Common.CR);
			}
			if (bPolling) {
				StartPolling ();
			}
		}

		// Attiva/disattiva il reticolo luminoso
		public override void SetReticle (bool bValue)
		{
			// Sends "10" for on and "00" for off, with polling paused around the command.
			base.SetReticle (bValue);
			// %R1P,0,0:0
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			// Light = 0 off; 4 flash; 8 normal; 16 Bright
			// Lock = 0 Off; 1 On
			if (bValue) {
				// %R1Q,1057:10
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,1057" + SequenceNumber + ":10" + Common.CR);
			} else {
				// %R1Q,1057:00
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,1057" + SequenceNumber + ":00" + Common.CR);
			}
			if (bPolling) {
				StartPolling ();
			}
		}

		// Attiva/disattiva laser plummet
		public override void SetLaserPlummet (bool bValue)
		{
			// Unlike the other switches, polling is not paused here. SendConfigurationCommand
			// therefore sends without waiting for a reply when polling is active.
			if (bValue) {
				// %R1Q,5043:1
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,5043" + SequenceNumber + ":1" + Common.CR);
			} else {
				// %R1Q,5043:0
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,5043" + SequenceNumber + ":0" + Common.CR);
			}
		}

		// Imposta intentsità dl plummet
		public override void SetLaserPlummetIntensity (short iValue)
		{
			base.SetLaserPlummetIntensity (iValue);
			// Maps the 0 to 2 index to 25, 50 and 75. Any other value, including negatives and 3
			// or more, becomes 100.
			if (iValue == 0) {
				// 25 - Down 1
				iValue = 25;
			} else if (iValue == 1) {
				// 50 - Down 2
				iValue = 50;
			} else if (iValue == 2) {
				// 75 - Medium
				iValue = 75;
			} else {
				// 100 - High
				iValue = 100;
			}
			// %R1Q,5040:100
			// %R1P,0,0:0
			SendConfigurationCommand ("%R1Q,5040" + SequenceNumber + ":" + iValue.ToString () + Common.CR);
		}

		// Posiziona l'HA all'angolo richiesto
		protected override bool SetHA (double dHorizAngle)
		{
			// Sends the target horizontal angle up to three times and succeeds once an accurate
			// read-back is within 5 arcseconds. Polling is paused for the whole exchange.
			bool bSet = false;
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			// Adjust Angle
			dHorizAngle = Maths.AdjustAngle (dHorizAngle, AngleType.atRadians);
			// 5/3600 degrees converted to radians is about 2.42e-5 rad, so read-backs further off
			// than that count as a failed attempt.
			double dMaxDiff = Maths.DegreesToRadians (5d / (60 * 60));
			int iRC;
			string[] tmp;
			const int MAX_TRIES = 3;
			for (int i = 0; i < MAX_TRIES; i++) {
				// The angle is sent with nine decimals in radians. An attempt counts only if the
				// reply parses and its code is 0.
				if (SendCommand ("%R1Q,2113" + SequenceNumber + ":" + dHorizAngle.ToString ("F9", Common.nfs.nfi) + Common.CR, out iRC, out tmp) && iRC == 0) {
					GetHAVA (true);
					if (m_currentAngleStatus == TPSMeasureResult.OK) {
						// Both angles are moved into the range -PI to PI before comparing, so
						// 6.28315 rad and 0.00001 rad are compared as -0.00004 and 0.00001, about
						// 5e-5 apart, not about 6.28 apart.
						if (dHorizAngle > Math.PI) {
							dHorizAngle -= 2 * Math.PI;
						}
						double dN = m_dCurrentHA.Value;
						if (dN > Math.PI) {
							dN -= 2 * Math.PI;
						}
						if (Math.Abs (dHorizAngle - dN) <= dMaxDiff) {
							bSet = true;
							break;
						}
					}
				}
				// Reached only after an attempt that did not break out, so a full failure costs
				// three tries and about 300 ms of sleep.
				System.Threading.Thread.Sleep (100);
			}
			if (bPolling) {
				StartPolling ();
			}
			return bSet;
		}
		#endregion

		#region Power on/off
		// Attiva lo spegnimento da remoto
		public override bool SupportSwitchOFF {
			get {
				return true;
			}
		}

		// Spegne la macchina
		public override void SwitchOFF ()
		{
			// Polling is stopped and not restarted, because the instrument is being switched off.
			StopPolling ();
			m_port.Abort ();
			// %R1Q,112:0
			SendConfigurationCommand ("%R1Q,112" + SequenceNumber + ":0" + Common.CR);
		}
		#endregion

		private void ResetTemperaturePressureRefraction ()
		{
			// Temperatura 15
			// Interferometro, rifrazione aree aperte temperate
			// Default 0.00007500
			// K costante da (7 a 15) è 0.0000065 vedi manuale a pag. 250
			string tpp = "0.000000658";

			// Umidità 65%
			string ub = "12";
			// Temperatura a bulbo umido 8.264283605097269
			string dbt = "8.264283605097269";
			// Pressione 1013.25bar
			string hpa = "1013.25";
			// %R1Q,2028:0.0006570,1013.25,12,8.264283605097269,8.245385083326205
			// %R1P,0,0:0
			SendConfigurationCommand ("%R1Q,2028" + SequenceNumber + ":" + tpp + "," + hpa + "," + ub + "," + dbt + Common.CR);
			// EarthRadius = 6.37800e+006 m
			// Default Curvature 0.14
			// K = 0.13 (Taylor)
			// %R1Q,2030:0,6370800.0000,0.1300000000
			// %R1P,0,0:0
			SendConfigurationCommand ("%R1Q,2030" + SequenceNumber + ":0,6378000,0.13" + Common.CR);
		}
		#region Measure
		protected override bool Measure (bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
		{
			// iResult keeps the instrument code for ShowMeasureError, while rResult starts as
			// CommunicationError so every path that does not set OK reports a failure.
			int iResult = 0;
			TPSMeasureResult rResult = TPSMeasureResult.CommunicationError;
			dHorizAngle = 0;
			dVertAngle = 0;
			dSlopeDist.IsValue = false;
			dSlopeDist.Value = 0;
			// Polling is paused for the whole measurement so the distance replies are read here
			// and not by the timer.
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			m_bIsMeasuring = true;
			m_bRestartMeasure = false;
			try {
				if (bMeasureDist) {
					bool bRes;
					string sMessage;
					// Continuous mode only starts tracking (10,1 reflectorless, 8,1 otherwise) and
					// returns false with zero outputs. Later readings arrive through GetHAVA
					// during polling.
					if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous) {
						if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess) {
							// %R1Q,2008:10,1
							// %R1P,0,0:0
							if (m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":10,1" + Common.CR, out sMessage)) {
								//None
							}
						} else {
							// %R1Q,2008:8,1
							// %R1P,0,0:0
							if (m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":8,1" + Common.CR, out sMessage)) {
								//None
							}
						}
					} else {
						int iRC = 0;
						// Fix the angular errors presents in measuring ditance if ATR is active
						m_bStoppedMeasure = false;
						// Fine ATR locking runs only with ATR available and on, no lock yet, and a
						// reflector other than reflectorless.
						if (m_bATR && m_tpsSettings.TPSSettings.ATRState && m_currentLockStatus != TPSLockStatus.LockedIn &&
							m_tpsSettings.TPSSettings.ReflectorType != TPSReflectorType.ReflectorLess) {
							m_port.SetTimeoutTemporary (60);
							double dW = 0.04;
							string sW;
							string[] tmp;
							// Standard mode tries windows 0.04, 0.08 and 0.16. Fine tries only
							// 0.04 and UltraFine only 0.02, each sent as horizontal and vertical
							// with two decimals.
							int iMax = 3;
							if (m_tpsSettings.TPSSettings.ATRSearchingMode == TPSATRSearchingMode.Fine) {
								iMax = 1;
							} else if (m_tpsSettings.TPSSettings.ATRSearchingMode == TPSATRSearchingMode.UltraFine) {
								iMax = 1;
								dW = 0.02;
							}
							for (int i = 0; i < iMax; i++) {
								sW = dW.ToString ("F2", Common.nfs.nfi);
								if (m_sKey.Length > 0) {
									SendCommand ("%R1Q,9109:" + sW + "," + sW + ",0," + m_sKey + Common.CR, out iRC, out tmp);
								} else {
									// Fast locking
									//%R1Q, 9029: 0.04， 0.04， 0
									//%R1P, 0, 0:0
									SendCommand ("%R1Q,9037" + SequenceNumber + ":" + sW + "," + sW + ",0" + Common.CR, out iRC, out tmp);
								}
								// Stops on the first success or when StopMeasure has raised
								// m_bStoppedMeasure. Otherwise the window doubles for the next
								// try.
								if (iRC == 0 || m_bStoppedMeasure) {
									break;
								}
								dW *= 2;
							}
							m_port.ResetTimeout ();
						}
						// When the ATR step was skipped, iRC is still 0, so the distance
						// measurement starts directly.
						if (iRC != 0) {
							// 8710 is reported as PrismNotFound, 8723 as SideCoverOpen and any
							// other code as Timeout.
							if (iRC == 8710) {
								// ERR_ATA_PRISM_NOT_FOUND
								rResult = TPSMeasureResult.PrismNotFound;
							} else if (iRC == 8723) {
								rResult = TPSMeasureResult.SideCoverOpen;
							} else {
								rResult = TPSMeasureResult.Timeout;
							}
							iResult = iRC;
						} else {
							// %R1Q,2008:1,1
							// %R1P,0,0:0
							if (m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":1,1" + Common.CR, out sMessage)) {
								// Verifica bolla
								// Attendi timeout 30 Sec max
								m_bStoppedMeasure = false;
								// Polls the combined angle and distance reply up to 30 times. Each
								// reply ends the loop except code 1285, a wrong field count or a
								// failed send, which retry.
								for (int iW = 0; iW < 30; iW++) {
									if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ALRINOR_GEOCOM_1200) {
										// Fix to stop the polling during xzero measure
										System.Threading.Thread.Sleep (1000);
									}
									if (m_bStoppedMeasure) {
										rResult = TPSMeasureResult.CommunicationError;
										iResult = 0;
										break;
									}
									// %R1Q,2167:1000,1
									// %R1P,0,0:0,0,10:0,0,0,88.728013296,93.742585765,0,0,2,213.583,213.000
									if (m_port.SendCommand ("%R1Q,2167" + SequenceNumber + ":1000,1" + Common.CR, out sMessage)) {
										sMessage = sMessage.Trim ();
										string[] tmp = sMessage.Split (',');
										// The expected reply has 11 fields. In the sample above,
										// fields 3 and 4 are HA and VA, 6 and 7 are the bubble
										// errors, and 9 is the slope distance.
										if (tmp.Length == 11) {
											int iPos = tmp [2].IndexOf (":");
											iResult = Common.StringToInt (tmp [2].Substring (iPos + 1));
											double dHBErr = Common.StringToDouble (tmp [6], out bRes);
											double dVBErr = Common.StringToDouble (tmp [7], out bRes);
											// Fix random bubble reading
											if (iResult == 0) {
												// A reply with code 0 whose bubble error exceeds
												// BubbleMaxLevelError in either axis is turned into
												// code 1283, so it ends up as a LevelError.
												if (Math.Abs (dHBErr) > m_tpsSettings.TPSSettings.BubbleMaxLevelError || Math.Abs (dVBErr) > m_tpsSettings.TPSSettings.BubbleMaxLevelError) {
													iResult = 1283;
												}
											}
											if (iResult == 0) {
												m_dCurrentHA.Value = Common.StringToDouble (tmp [3], out bRes);
												// Each value is marked valid only when the flag
												// returned by StringToDouble is false.
												m_dCurrentHA.IsValue = !bRes;
												m_dCurrentVA.Value = Common.StringToDouble (tmp [4], out bRes);
												m_dCurrentVA.IsValue = !bRes;
												CheckVA ();
												m_currentAngleStatus = TPSMeasureResult.OK;
												dSlopeDist.Value = Common.StringToDouble (tmp [9], out bRes);
												dSlopeDist.IsValue = !bRes;
												dHorizAngle = m_dCurrentHA.Value;
												dVertAngle = m_dCurrentVA.Value;
												rResult = TPSMeasureResult.OK;
												// Spegni la bolla
												SendConfigurationCommand ("%R1Q,11003" + SequenceNumber + ":" + Common.CR);
												break;
											} else if (iResult == 1285) {
												if (iW == 29) {
													rResult = TPSMeasureResult.EDMError;
												}
											} else if (iResult == 1292) {
												rResult = TPSMeasureResult.EDMError;
												break;
											} else if (iResult == 1283 || iResult == 1288) {
												m_currentAngleStatus = TPSMeasureResult.LevelError;
												rResult = TPSMeasureResult.LevelError;
												break;
											} else {
												break;
											}
										} else {
											// A wrong field count does not end the loop, so the
											// next iteration polls again, and the last failure
											// decides the result.
											rResult = TPSMeasureResult.CommunicationError;
										}
									} else {
										rResult = TPSMeasureResult.Timeout;
									}
								}
							} else {
								rResult = TPSMeasureResult.Timeout;
							}
						}
					}
				} else {
					// Verifica solo i dati correnti
					rResult = GetHAVA (true);
					if (rResult == TPSMeasureResult.OK) {
						dHorizAngle = m_dCurrentHA.Value;
						dVertAngle = m_dCurrentVA.Value;
					}
				}
			} catch {
				// Some error
				rResult = TPSMeasureResult.CommunicationError;
			}
			// Error messages are shown only when asked, and only for results other than OK.
			if (bShowMsg && rResult != TPSMeasureResult.OK) {
				ShowMeasureError (rResult, iResult);
			}
			if (bPolling) {
				StartPolling ();
			}
			return rResult == TPSMeasureResult.OK;
		}

		// Ferma la misurazione in corso
		public override void StopMeasure ()
		{
			// The port is aborted first so a command blocked on a reply is released, then the flag
			// ends the loops in Measure.
			m_port.Abort ();
			m_bStoppedMeasure = true;
			string sMessage;
			// Zoom90 profiles wait for the reply to the stop command; other profiles send it
			// without reading an answer.
			if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90 || m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90_BTLR) {
				// Fix because the answer is different from command
				m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":0" + Common.CR, out sMessage);
			} else {
				m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":0" + Common.CR);
			}
			m_bIsMeasuring = false;
		}

		// Verifica HA e VA. Restituisce l'insieme degli errori HA e VA
		private TPSMeasureResult GetHAVA (bool bAccurate)
		{
			string sMessage;
			// The continuous-tracking query is used only while measuring in Continuous mode and
			// not asked for accuracy. Otherwise 2003 is sent for an accurate read and 2107 for a
			// quick read.
			if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous && m_bIsMeasuring && !bAccurate) {
				// %R1Q,2167,1000,1
				// %R1P,0,0,0:0,1000ms delta time,53:0,0,0,179.220294335,90.989425852,0,0,2,3,,,<disth?>
				sMessage = "%R1Q,2167" + SequenceNumber + ":1000,1";
				bAccurate = false;
			} else if (bAccurate) {
				// %R1Q,2003:1
				// %R1P,0,0:0,0,10:0,0,0,89.951875925,106.777345342,0,0,2
				sMessage = "%R1Q,2003" + SequenceNumber + ":1";
			} else {
				// %R1Q,2107:1
				// %R1P,0,0:0,0:0,0,0,90.004564557,108.806887243,0,0,2
				sMessage = "%R1Q,2107" + SequenceNumber + ":1";
			}
			if (m_port.SendCommand (sMessage + Common.CR, out sMessage)) {
				sMessage = sMessage.Trim ();
				string[] tmp = sMessage.Split (',');
				if (tmp.Length >= 5) {
					// The code after the colon in field 2 decides the status: 1283/1288 are a
					// level error unless the lock is in Prediction; 0 and 1285 are OK; 1284 is OK
					// only for non-accurate reads; anything else is a CommunicationError.
					int iPos = tmp [2].IndexOf (":");
					int iResult = Common.StringToInt (tmp [2].Substring (iPos + 1));
					// Verifica se ci sono errori
					if (iResult == 1283 || iResult == 1288) {
						// Fix to check if prediction mode is active
						if (m_currentLockStatus == TPSLockStatus.Prediction) {
							m_currentAngleStatus = TPSMeasureResult.OK;
						} else {
							m_currentAngleStatus = TPSMeasureResult.LevelError;
						}
					} else if (iResult == 0 || iResult == 1285) {
						m_currentAngleStatus = TPSMeasureResult.OK;
					} else if (iResult == 1284 && !bAccurate) {
						// Misura automatica
						iResult = 0;
						m_currentAngleStatus = TPSMeasureResult.OK;
					} else {
						m_currentAngleStatus = TPSMeasureResult.CommunicationError;
					}
					if (m_currentAngleStatus == TPSMeasureResult.OK) {
						bool bRes;
						// Controlla il set di misura
						double dNewAngle = Common.StringToDouble (tmp [3], out bRes);
						// A jump larger than PI/100 (1.8 degrees) updates the search direction.
						// From 1.00 to 1.10 rad the difference is 0.10 > 0.0314, so m_dAngleDir
						// becomes +0.10.
						if (m_dCurrentHA.IsValue && Math.Abs (dNewAngle - m_dCurrentHA.Value) > Math.PI / 100) {
							// Change angle direction
							m_dAngleDir = dNewAngle - m_dCurrentHA.Value;
						}
						m_dCurrentHA.Value = dNewAngle;
						m_dCurrentHA.IsValue = !bRes;
						m_dCurrentVA.Value = Common.StringToDouble (tmp [4], out bRes);
						m_dCurrentVA.IsValue = !bRes;
						CheckVA ();
						m_currentAngleStatus = TPSMeasureResult.OK;
						// Bubble and distance fields are read only from an 11-field reply with
						// code 0, which is the 2167 tracking reply. A bubble error above the limit
						// turns the status into LevelError and clears the last distance.
						if (tmp.Length == 11 && iResult == 0) {
							double dHBErr = Common.StringToDouble (tmp [6], out bRes);
							double dVBErr = Common.StringToDouble (tmp [7], out bRes);
							// Fix random bubble reading
							if (Math.Abs (dHBErr) > m_tpsSettings.TPSSettings.BubbleMaxLevelError || Math.Abs (dVBErr) > m_tpsSettings.TPSSettings.BubbleMaxLevelError) {
								m_currentAngleStatus = TPSMeasureResult.LevelError;
								m_dLastSD.Value = 0;
								m_dLastSD.IsValue = false;
							} else {
								m_dLastSD.Value = Common.StringToDouble (tmp [9], out bRes);
								m_dLastSD.IsValue = !bRes;
							}
						}
					}
				} else {
					m_currentAngleStatus = TPSMeasureResult.CommunicationError;
				}
			} else {
				// A failed send changes the status only for accurate reads. A quick poll that gets
				// no answer keeps the previous status and angles.
				if (bAccurate) {
					m_currentAngleStatus = TPSMeasureResult.CommunicationError;
				}
			}
			// On any error, the angles are invalidated. The distance is also cleared in Continuous
			// mode, and the bubble values when e-bubble polling is on.
			if (m_currentAngleStatus != TPSMeasureResult.OK) {
				m_dCurrentHA.Value = 0;
				m_dCurrentHA.IsValue = false;
				m_dCurrentVA.Value = 0;
				m_dCurrentVA.IsValue = false;
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous) {
					m_dLastSD.Value = 0;
					m_dLastSD.IsValue = false;
				}
				if (m_bPollingEBubble) {
					m_dCurrentBubbleX.Value = 0;
					m_dCurrentBubbleX.IsValue = false;
					m_dCurrentBubbleY.Value = 0;
					m_dCurrentBubbleY.IsValue = false;
				}
			}
			return m_currentAngleStatus;
		}

		// Attiva/disattiva il compensatore
		public override void SetCompensator (short iCompensator)
		{
			base.SetCompensator (iCompensator);
			// Zero turns the compensator off; any other value turns it on.
			if (iCompensator == 0) {
				// %R1Q,2006:0
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,2006" + SequenceNumber + ":0" + Common.CR);
			} else {
				// %R1Q,2006:1
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,2006" + SequenceNumber + ":1" + Common.CR);
			}
		}

		// Legge gli errori dell'essagono
		private TPSMeasureResult GetEBubble ()
		{
			// Reads the bubble values from the 2003 reply. Y comes from field 7 and X from field
			// 8, and 1284 counts as OK like 0.
			string sMessage = "";
			TPSMeasureResult rResult = TPSMeasureResult.OK;
			// %R1Q,2003:1
			// %R1P,0,0:0,0,10:0,-65.391,23.384,92.156726093,71.795888191,0
			if (m_port.SendCommand ("%R1Q,2003" + SequenceNumber + ":1" + Common.CR, out sMessage)) {
				sMessage = sMessage.Trim ();
				string[] tmp = sMessage.Split (',');
				if (tmp.Length >= 9) {
					int iPos = tmp [2].IndexOf (":");
					int iResult = Common.StringToInt (tmp [2].Substring (iPos + 1));
					// Verifica se ci sono errori
					if (iResult == 1283 || iResult == 1290) {
						rResult = TPSMeasureResult.LevelError;
					} else if (iResult == 0 || iResult == 1284) {
						rResult = TPSMeasureResult.OK;
					} else {
						rResult = TPSMeasureResult.CommunicationError;
					}
					if (rResult == TPSMeasureResult.OK) {
						bool bRes;
						m_dCurrentBubbleY.Value = Common.StringToDouble (tmp [7], out bRes);
						m_dCurrentBubbleY.IsValue = !bRes;
						m_dCurrentBubbleX.Value = Common.StringToDouble (tmp [8], out bRes);
						m_dCurrentBubbleX.IsValue = !bRes;
					}
				} else {
					rResult = TPSMeasureResult.CommunicationError;
				}
			}
			// A failed parse or a level error invalidates both bubble values. A failed send leaves
			// rResult OK, so the previous values stay.
			if (rResult != TPSMeasureResult.OK) {
				m_dCurrentBubbleX.Value = 0;
				m_dCurrentBubbleX.IsValue = false;
				m_dCurrentBubbleY.Value = 0;
				m_dCurrentBubbleY.IsValue = false;
			}
			return m_currentAngleStatus;
		}

		// Legge lo stato di aggancio
		private void GetLockStatus ()
		{
			int iRC;
			string[] tmp;
			string sTmp;
			// 0 = ATV off; 1 = ATV on and target found; 2 = ATV on but no target found
			if (m_bMotorized && m_bATR && SendCommand ("%R1Q,6021" + SequenceNumber + ":" + Common.CR, out iRC, out tmp, out sTmp)) {
				if (iRC == 0 && tmp.Length == 4) {
					iRC = Common.StringToInt (tmp [3]);
					if (iRC == 1) {
						// Target found
						CurrentLockStatus = TPSLockStatus.LockedIn;
					} else if (iRC == 2) {
						// Target Not Found
						CurrentLockStatus = TPSLockStatus.Prediction;
					} else if (iRC == 0) {
						// ATR off
						CurrentLockStatus = TPSLockStatus.LockedOut;
					}
				}
			}
		}
		#endregion

		#region Support

		// Supporta i prism interni
		public override bool UseInternalPrismConstant ()
		{
			return true;
		}

		public override bool SupportRL ()
		{
			return true;
		}

		public override bool SupportRLLongRange ()
		{
			return true;
		}

		public override bool SupportLaserPointer ()
		{
			return true;
		}

		public override bool SupportCustomTargets ()
		{
			return true;
		}

		public override bool SupportEBubble {
			get {
				return true;
			}
		}

		public override bool SupportNavLight {
			get {
				return true;
			}
		}

		public override bool GetReceiverInfo (List<string> lstInfo)
		{
			// Entries are "Label|value" strings. An empty entry follows the battery line, and
			// labels whose queries fail are left out.
			lstInfo.Clear ();
			bool bRetVal = false;
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			try {
				// Stato della batteria
				if (GetPowerLevel ()) {
					lstInfo.Add ("Battery|" + m_currentPowerLevel.ToString () + "%");
					lstInfo.Add ("");
				}
				// Nome strumento
				int iRC;
				string[] tmp;
				if (SendCommand ("%R1Q,5004" + SequenceNumber + ":" + Common.CR, out iRC, out tmp)) {
					if (iRC == 0 && tmp.Length >= 4) {
						lstInfo.Add ("Instrum.Name|" + tmp [3].Replace ("\"", ""));
					}
				}
				// Serial number
				if (SendCommand ("%R1Q,5003" + SequenceNumber + ":" + Common.CR, out iRC, out tmp)) {
					if (iRC == 0 && tmp.Length >= 4) {
						lstInfo.Add ("Serial Number|" + tmp [3]);
					}
				}
				// Firmware version
				lstInfo.Add ("Firmware vers.|" + m_iF1.ToString () + "." + m_iF2.ToString () + "." + m_iF3.ToString ());
				// Returns true whenever no exception is thrown, even if every query above failed.
				// The finally block restarts polling in every case.
				bRetVal = true;
			} finally {
				if (bPolling) {
					StartPolling ();
				}
				m_sEndAnswer = "";
			}
			return bRetVal;
		}

		public override int GetCurrentFace ()
		{
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			int iFace;
			string sMessage;
			// RC_TMC_LOOK_DIRECTORY_NORMAL 0, RC_TMC_LOOK_DIRECTORY_OPPOSITE 1
			if (m_port.SendCommand ("%R1Q,2026" + SequenceNumber + ":" + Common.CR, out sMessage)) {
				string[] tmp = sMessage.Split (',');
				if (tmp.Length == 4) {
					if (Common.StringToInt (tmp [3]) == 0) {
						iFace = 1;
					} else {
						// 2
						iFace = 2;
					}
				} else {
					iFace = base.GetCurrentFace ();
				}
			} else {
				iFace = base.GetCurrentFace ();
			}
			if (bPolling) {
				StartPolling ();
			}
			return iFace;
		}
		#endregion

		/// <summary>
		/// Every read and write goes through m_lckTmBusy, so the timer thread and the thread
		/// waiting in StopPolling always see the latest value.
		/// </summary>
		public bool IsTmBusy {
			get {
				bool bRetVal;
				lock (m_lckTmBusy) {
					// Indicates thread is still in use
					bRetVal = m_bTmBusy;
				}
				return bRetVal;
			}
			set {
				lock (m_lckTmBusy) {
					// Cannot be changed upon a second thread
					m_bTmBusy = value;
				}
			}
		}

		#region Polling

		// Avvio del polling con le condizioni corrette
		public override void StartPolling ()
		{
			base.StartPolling ();
			// Ignored when there is no timer, the interval is zero or polling is already active,
			// so repeated calls do not start it twice.
			if (m_Timer != null && m_Timer.Interval > 0 && !m_bPollingActive) {
				WriteLog ("StartPolling");
				IsTmBusy = false;
				m_bPollingActive = true;
				m_Timer.Enabled = true;
			}
		}

		// Arresta il polling con le condizioni corrette
		public override void StopPolling ()
		{
			// Only acts when polling is active. It then waits in 20 ms steps until the current
			// tick clears IsTmBusy, so a caller on the timer thread itself must clear IsTmBusy
			// first or wait forever.
			if (m_bPollingActive) {
				WriteLog ("StopPolling");
				m_bPollingActive = false;
				if (m_Timer != null) {
					m_Timer.Stop ();
					m_Timer.Enabled = false;
					// Wait for the thread
					while (IsTmBusy) {
						System.Threading.Thread.Sleep (20);
					}
				}
				m_port.Abort ();
			}
			base.StopPolling ();
		}

		// Verifica rivelazione prisma
		private void Timer_Elapsed (object sender, System.Timers.ElapsedEventArgs e)
		{
			// A tick that finds the previous one still running is skipped rather than queued.
			if (!IsTmBusy) {
				lock (this) {
					IsTmBusy = true;
					// In e-bubble mode each tick reads only the bubble; angles, lock status and
					// battery are not polled.
					if (m_bPollingEBubble) {
						GetEBubble ();
					} else {
						GetHAVA (false);
						// The status before this tick's GetLockStatus is kept so the change from
						// Prediction to LockedOut can be detected.
						TPSLockStatus LastLockStatus = m_currentLockStatus;
						GetLockStatus ();
						// Fix to check power level after a timeout
						if (m_bCheckPowerLevel) {
							GetPowerLevel ();
						}
						// Fix to stop and restart measure if target is back and measure is paused
						if (m_bMotorized && m_bATR) {
							// The copies are taken on every LockedIn tick, so the last-locked
							// angles always hold the newest locked reading.
							if (m_currentLockStatus == TPSLockStatus.LockedIn) {
								m_bLastLockedAngles = true;
								m_dLastLockedHA = m_dCurrentHA;
								m_dLastLockedVA = m_dCurrentVA;
							}
							if (LastLockStatus == TPSLockStatus.Prediction
								&& m_currentLockStatus == TPSLockStatus.LockedOut) {
								// Prepare to start a process that return the target
								if (m_tpsSettings.TPSSettings.ActionOnLost == TPSActionOnLost.Aim360Scout || m_tpsSettings.TPSSettings.ActionOnLost == TPSActionOnLost.ScoutOnly ||
									m_tpsSettings.TPSSettings.ActionOnLost == TPSActionOnLost.ReturnToLastLock || m_tpsSettings.TPSSettings.ActionOnLost == TPSActionOnLost.UseGPSPosition) {
									// A Prediction-to-LockedOut change arms the recovery (value
									// 500) for the four listed actions; other actions disarm it.
									m_currentLockStatusTime = 500;
								} else {
									m_currentLockStatusTime = 0;
								}
							} else if (m_currentLockStatus == TPSLockStatus.LockedOut && m_currentLockStatusTime > 0) {
								m_currentLockStatusTime += 500;
								if (m_currentLockStatusTime > 0) {
									m_currentLockStatusTime = 0;
									m_bRestartMeasure = false;
									// A continuous measurement is stopped so the recovery can move
									// the instrument. m_bRestartMeasure lets DoRestartMeasure
									// resume it later.
									if (IsMeasuring && m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous) {
										// C'è una misura in corso, serve fermarla per eseguire una nuova prediction
										StopMeasure ();
										m_bRestartMeasure = true;
										m_dLastSD.IsValue = false;
									}
									if (m_bPollingActive) {
										// IsTmBusy must be cleared before StopPolling, because
										// StopPolling waits for it and is called here from the
										// tick it would otherwise be waiting for.
										IsTmBusy = false;
										StopPolling ();
									}
									DoFindTargetProc ();
								}
							} else {
								m_currentLockStatusTime = 0;
							}
						}
					}
					// Cleared on every path that entered the lock, including after a recovery.
					IsTmBusy = false;
				}
			}
		}

		internal override void DoFindTargetProc ()
		{
			// ReturnToLastLock moves to the saved angles (if any) and restarts polling. Every
			// other action runs FindTarget. The saved angles are dropped afterwards in both cases.
			if (m_tpsSettings.TPSSettings.ActionOnLost == TPSActionOnLost.ReturnToLastLock) {
				// Move the instrument towards last locked hz and va
				if (m_bLastLockedAngles) {
					PositioningAbsolute (m_dLastLockedHA.Value, m_dLastLockedVA.Value);
				}
				// WARNING If timeout  is not completed, the end back must be sent
				StartPolling ();
			} else {
				WriteLog ("Ricerca automatica - Inizio");
				FindTarget (true, null);
				WriteLog ("Ricerca automatica - Fine");
			}
			m_bLastLockedAngles = false;
		}

		internal override void DoRestartMeasure ()
		{
			// Resumes continuous tracking only when the lock has come back and a measurement was
			// stopped for the recovery. The restart flag and saved angles are always cleared.
			m_bLastLockedAngles = false;
			if (m_currentLockStatus == TPSLockStatus.LockedIn && m_bRestartMeasure) {
				m_bIsMeasuring = true;
				string sMessage;
				if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess) {
					// %R1Q,2008:10,1
					// %R1P,0,0:0
					if (m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":10,1" + Common.CR, out sMessage)) {
						//None
					}
				} else {
					// %R1Q,2008:8,1
					// %R1P,0,0:0
					m_port.SendCommand ("%R1Q,2008" + SequenceNumber + ":8,1" + Common.CR, out sMessage);
				}
			}
			m_bRestartMeasure = false;
		}

		private bool GetPowerLevel ()
		{
			bool bRetVal = false;
			// 255 marks the level as unknown, and GetBatteryLevels treats it that way. It is reset
			// on each call, so a failed read leaves the level unknown.
			m_currentPowerLevel = 255;
			// %R1Q,5039:0
			// %R1P,0,0:0,0,18,0,23
			// %R1P,0,0:0,0,16,0,33
			string sMessage;
			if (m_port.SendCommand ("%R1Q,5039" + SequenceNumber + ":" + Common.CR, out sMessage)) {
				sMessage = sMessage.Trim ();
				string[] tmp = sMessage.Split (',');
				if (tmp.Length >= 3) {
					int iPos = tmp [2].IndexOf (":");
					int iResult = Common.StringToInt (tmp [2].Substring (iPos + 1));
					// Verifica se ci sono errori
					if (iResult == 0 || iResult == 16 || iResult == 18) {
						if (tmp.Length > 3) {
							m_currentPowerLevel = (byte)Common.StringToInt (tmp [3]);
							m_bCheckPowerLevel = false;
							bRetVal = true;
						}
					}
				}
			}
			return bRetVal;
		}

		public override bool GetBatteryLevels (out Byte iPrevBatteryLifePercent)
		{
			if (m_currentPowerLevel != 255) {
				iPrevBatteryLifePercent = m_currentPowerLevel;
				return true;
			}
			iPrevBatteryLifePercent = 0;
			return false;
		}
		#endregion

		#region Private

		// Invia comando a seconda dello stato
		private bool SendConfigurationCommand (string sCommand)
		{
			// While polling is active the command is sent without waiting for an answer and
			// reported as successful, so the timer is not starved. Otherwise the result of the
			// send with a reply is returned.
			if (m_bPollingActive) {
				m_port.SendCommand (sCommand);
				return true;
			}
			string sAnswer;
			return m_port.SendCommand (sCommand, out sAnswer);
		}

		private void SetCustomPrismConstant (double dK)
		{
			// The three reflector branches send the same pair of commands; any other reflector
			// type sends nothing. The constant is divided by 1000 and sent with four decimals, for
			// example 12.5 as "0.0125".
			if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism || m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange) {
				// %R1Q,17032:"USER_EXTSW",<K constant>,1,"USER_EXTSW"
				// %R1Q,17030:9,"USER_EXTSW"
				SendConfigurationCommand ("%R1Q,17032" + SequenceNumber + ":\"USER_EXTSW\"," + (dK / 1000).ToString ("F4", Common.nfs.nfi) + ",1,\"USER_EXTSW\"" + Common.CR);
				SendConfigurationCommand ("%R1Q,17030" + SequenceNumber + ":9,\"USER_EXTSW\"" + Common.CR);
			} else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess) {
				// %R1Q,17032:"USER_EXTSW",<K constant>,1,"USER_EXTSW"
				// %R1Q,17030:9,"USER_EXTSW"
				SendConfigurationCommand ("%R1Q,17032" + SequenceNumber + ":\"USER_EXTSW\"," + (dK / 1000).ToString ("F4", Common.nfs.nfi) + ",1,\"USER_EXTSW\"" + Common.CR);
				SendConfigurationCommand ("%R1Q,17030" + SequenceNumber + ":9,\"USER_EXTSW\"" + Common.CR);
			} else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape) {
				// %R1Q,17032:"USER_EXTSW",<K constant>,1,"USER_EXTSW"
				// %R1Q,17030:9,"USER_EXTSW"
				SendConfigurationCommand ("%R1Q,17032" + SequenceNumber + ":\"USER_EXTSW\"," + (dK / 1000).ToString ("F4", Common.nfs.nfi) + ",1,\"USER_EXTSW\"" + Common.CR);
				SendConfigurationCommand ("%R1Q,17030" + SequenceNumber + ":9,\"USER_EXTSW\"" + Common.CR);
			}
		}

		protected bool SendCommand (string sCommand, out int iRC, out string[] sValue)
		{
			// Clears any earlier StopOperation request before each command sent through this
			// overload.
			m_bStopOperation = false;
			string sAnswer = "";
			return SendCommand (sCommand, out iRC, out sValue, out sAnswer);
		}

		private bool SendCommand (string sCommand, out int iRC, out string[] sValue, out string sAnswer)
		{
			// Returns true when the reply has at least three fields, whatever the code. For
			// "%R1P,0,0:8710", field 2 is "0:8710" and iRC is 8710. Without a reply, iRC stays -1
			// and sValue null.
			bool bRetVal = false;
			iRC = -1;
			sAnswer = "";
			sValue = null;
			if (m_port.SendCommand (sCommand, out sAnswer)) {
				sAnswer = sAnswer.Trim ();
				sValue = sAnswer.Split (',');
				if (sValue.Length >= 3) {
					int iPos = sValue [2].IndexOf (":");
					iRC = Common.StringToInt (sValue [2].Substring (iPos + 1));
					// On codes 32 or 27, Zoom90 profiles re-run the authentication before the code
					// is recorded.
					if (iRC == 32 || iRC == 27) {
						// Lockstatus 32 or pointsearch 27
						// Firmware 4-5 authentication fails
						if (m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90 || m_tpsSettings.IDInstrument == TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90_BTLR) {
							// The 5105 query is left out because CheckAuthentication sends it
							// through this method, which would otherwise start the authentication
							// again from inside itself.
							if (sCommand.IndexOf ("%R1Q,5105:") < 0) {
								// Try to solve the problem
								CheckAuthentication ();
							}
						}
					}
					m_iLastRC = iRC;
					bRetVal = true;
				}
			}
			return bRetVal;
		}
		#endregion
		#region ATR

		// Imposta l'utilizzo dell'ATR
		public override void SetATRState (bool bOn)
		{
			// The base is always updated, but the command is sent only on instruments with ATR.
			base.SetATRState (bOn);
			if (m_bATR) {
				// %R1Q,18005:1
				if (bOn) {
					SendConfigurationCommand ("%R1Q,18005" + SequenceNumber + ":1" + Common.CR);
				} else {
					SendConfigurationCommand ("%R1Q,18005" + SequenceNumber + ":0" + Common.CR);
				}
			}
		}

		// Legge la visibilità prismi dell'ATR
		private void GetATRVisibility ()
		{
			// %R1Q,17034
			// %R1P,0,0:0,0,0
			int iRC;
			string[] tmp;
			if (m_bATR && SendCommand ("%R1Q,17034" + SequenceNumber + ":" + Common.CR, out iRC, out tmp)) {
				if (iRC == 0 && tmp.Length > 3) {
					// Reply values 4 to 1 map to HighAlways, High, LowAlways and Low; any other
					// value becomes Normal. The result overwrites the ATRVisibility setting.
					if (tmp [3] == "4") {
						m_tpsSettings.TPSSettings.ATRVisibility = TPSATRVisibility.HighAlways;
					} else if (tmp [3] == "3") {
						m_tpsSettings.TPSSettings.ATRVisibility = TPSATRVisibility.High;
					} else if (tmp [3] == "2") {
						m_tpsSettings.TPSSettings.ATRVisibility = TPSATRVisibility.LowAlways;
					} else if (tmp [3] == "1") {
						m_tpsSettings.TPSSettings.ATRVisibility = TPSATRVisibility.Low;
					} else {
						m_tpsSettings.TPSSettings.ATRVisibility = TPSATRVisibility.Normal;
					}
				}
			}
		}

		public override void SetATRVisibility (TPSATRVisibility visibility)
		{
			// The inverse of the mapping in GetATRVisibility. The value is then read back so the
			// settings hold what the instrument reports, not only what was sent.
			base.SetATRVisibility (visibility);
			if (m_bATR) {
				// %R1Q,17035:0
				// %R1P,0,0:0
				if (visibility == TPSATRVisibility.HighAlways) {
					SendConfigurationCommand ("%R1Q,17035" + SequenceNumber + ":4" + Common.CR);
				} else if (visibility == TPSATRVisibility.High) {
					SendConfigurationCommand ("%R1Q,17035" + SequenceNumber + ":3" + Common.CR);
				} else if (visibility == TPSATRVisibility.LowAlways) {
					SendConfigurationCommand ("%R1Q,17035" + SequenceNumber + ":2" + Common.CR);
				} else if (visibility == TPSATRVisibility.Low) {
					SendConfigurationCommand ("%R1Q,17035" + SequenceNumber + ":1" + Common.CR);
				} else {
					SendConfigurationCommand ("%R1Q,17035" + SequenceNumber + ":0" + Common.CR);
				}
				// %R1Q,17034
				// %R1P,0,0:0,0,0
				GetATRVisibility ();
			}
		}
		#endregion
		#region Search

		// Definisce l'angolo sferico dove effettuare la ricerca del prisma
		public override void SetSearchArea (bool bEnabled, float dXMin, float dYMin, float dXMax, float dYMax)
		{
			base.SetSearchArea (bEnabled, dXMin, dYMin, dXMax, dYMax);
			if (m_bRobotic) {
				// %R1Q,9043:1,3,0,0,1
				// %R1P,0,0:0
				double dXC = (dXMax + dXMin) / 2.0F;
				double dYC = (dYMax + dYMin) / 2.0F;
				double dSA1 = Maths.AdjustAngle (dXMax - dXMin, AngleType.atRadians);
				double dSA2 = Maths.AdjustAngle (Math.Abs (dYMax - dYMin), AngleType.atRadians);
				string sActive;
				if (bEnabled) {
					sActive = "1";
				} else {
					sActive = "0";
				}
				SendConfigurationCommand ("%R1Q,9043" + SequenceNumber + ":" + dXC.ToString ("F6", Common.nfs.nfi) +
				"," + dYC.ToString ("F6", Common.nfs.nfi) + "," + dSA1.ToString ("F6", Common.nfs.nfi) + "," + dSA2.ToString ("F6", Common.nfs.nfi) + "," + sActive + Common.CR);
			}
		}

		public override void SetSearchDistanceRange (bool bEnabled, float dDistMin, float dDistMax)
		{
			base.SetSearchDistanceRange (bEnabled, dDistMin, dDistMax);
			if (m_bRobotic) {
				// The range is normalized before sending. (500, 20) swaps to 20..500, clamps to
				// 20..400 and is kept. (5, 8) sets the minimum to 8-10 = -2, which is raised to 0,
				// giving 0..8.
				if (dDistMax < dDistMin) {
					Common.Swap (ref dDistMin, ref dDistMax);
				}
				if (dDistMax > 400) {
					dDistMax = 400;
				}
				if ((dDistMax - 10) < dDistMin) {
					dDistMin = dDistMax - 10;
				}
				if (dDistMin < 0) {
					dDistMin = 0;
				}
				// The base setter is called a second time so it ends with the normalized range,
				// not the raw values passed in.
				base.SetSearchDistanceRange (bEnabled, dDistMin, dDistMax);
				// %R1Q,9047:10,100
				// %R1P,0,0:0
				// %R1Q,9048:0
				// %R1P,0,0:0
				if (bEnabled) {
					// When enabled, the range is sent as whole numbers and then activated with
					// 9048:1; when disabled, only 9048:0 is sent.
					SendConfigurationCommand ("%R1Q,9047" + SequenceNumber + ":" + dDistMin.ToString ("F0") + "," + dDistMax.ToString ("F0") + Common.CR);
					SendConfigurationCommand ("%R1Q,9048" + SequenceNumber + ":1" + Common.CR);
				} else {
					SendConfigurationCommand ("%R1Q,9048" + SequenceNumber + ":0" + Common.CR);
				}
			}
		}
		#endregion
		#region Motorized Instrument
		// Inizia la rotazione angolare
		public override void StartRotation ()
		{
			if (m_bMotorized) {
				// %R1Q,6001:1
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,6001" + SequenceNumber + ":1" + Common.CR);
			}
		}

		// Blocca la rotazione angolare
		public override bool StopRotation ()
		{
			// Starts from the base result. On motorized instruments the stop command's code
			// decides success, and 6001:2 follows only when that command got a reply.
			bool bRetVal = base.StopRotation ();
			if (m_bMotorized) {
				int iRC;
				string[] tmp;
				if (SendCommand ("%R1Q,6002" + SequenceNumber + ":1" + Common.CR, out iRC, out tmp)) {
					bRetVal = iRC == 0;
					SendConfigurationCommand ("%R1Q,6001" + SequenceNumber + ":2" + Common.CR);
				} else {
					bRetVal = false;
				}
			}
			return bRetVal;
		}

		// Sblocca il prisma (impostazioni fissate) e si mmette in search
		public override bool UnlockTarget ()
		{
			// Unlocks, then reapplies the stored ATR state and marks the status LockedOut locally.
			// Polling is paused around the commands, and non-motorized instruments return false.
			if (m_bMotorized) {
				// Check for polling
				bool bPolling = PollingActive ();
				if (bPolling) {
					StopPolling ();
					m_port.Abort ();
				}
				// %R1Q,18007
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,18007" + SequenceNumber + ":0" + Common.CR);
				SetATRState (m_tpsSettings.TPSSettings.ATRState);
				CurrentLockStatus = TPSLockStatus.LockedOut;
				// Try to resume polling
				if (bPolling) {
					StartPolling ();
				}
				m_bLastLockedAngles = false;
				return true;
			}
			return false;
		}

		// Processo di wake up del robot
		internal override void DoFindTarget ()
		{
			// Stops measurement and rotation, then sends the 18007:1 lock command and reads the
			// lock status. A search runs only if the instrument is not locked afterwards.
			if (m_bRobotic) {
				// Prima di cercare il follow ferma tutti i movimenti
				StopMeasure ();
				// rimane indeciso se dover fare uno stop o meno
				StopRotation ();
				// Acquisisce il prisma, in caso non fosse già stato acquisito
				// %R1Q,18007:1 ATR_OLOFF
				// %R1P,0,0:0
				SendConfigurationCommand ("%R1Q,18007" + SequenceNumber + ":1" + Common.CR);
				// The settings are marked with ATR off once the lock command is sent, as in every
				// other place that sends 18007:1.
				m_tpsSettings.TPSSettings.ATRState = false;
				GetLockStatus ();
				// Dopo aver fermato tutto, un eventuale prisma trovato viene annullato
				if (CurrentLockStatus != TPSLockStatus.LockedIn) {
					m_port.SetTimeoutTemporary (120);
					int iRC;
					string[] tmp;
					string sMessage;
					// The keyed lock command is used when a key exists; otherwise the unkeyed 9013
					// is sent. The timeout is raised to 120 for the search.
					if (m_sKey.Length > 0) {
						sMessage = "%R1Q,9111:" + m_sKey;
					} else {
						// Fast Lock
						// %R1Q,9015:1,0.069813170079773
						// %R1P,0,0:0
						sMessage = "%R1Q,9013" + SequenceNumber + ":";
					}
					if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
						// Codes 517, 3 and 512 start a wider search: with power search, an
						// Aim360Scout search is tried first, then the area power search and then
						// the horizontal power search; without power search, SearchTarget tries
						// three windows. Success leads to TryToLock, failure to PrismNotFound.
						if (iRC == 517 || iRC == 3 || iRC == 512) {
							// Not found the prism "ERR_AUT_TIMEOUT" || ERR_AUT_NO_TARGET_DETECTED || ERR_AUT_BIG_SRCH_WIN
							// Fai una power search completa sul prisma verificando anche gli angoli
							bool bFound;
							if (IsPowerSearch) {
								if (TPSProfile.TPSSettings.ActionOnLost == TPSActionOnLost.Aim360Scout && SearchTarget (false)) {
									bFound = true;
								} else if (!m_bStopOperation) {
									if (TPSProfile.TPSSettings.SearchArea) {
										bFound = PowerSearchAreaTarget ();
										if (!bFound) {
											bFound = PowerSearchTarget ();
										}
									} else {
										bFound = PowerSearchTarget ();
									}
								} else {
									bFound = false;
								}
							} else {
								bFound = SearchTarget (true);
							}
							if (bFound) {
								TryToLock ();
							} else {
								PrismNotFound ();
							}
						} else if (iRC == 0) {
							// Get prism info, forced by instrument after timeout
							GetLockStatus ();
						} 
					} else {
						// Problemi con il controller
					}
					m_port.ResetTimeout ();
				} else {
					// Il prisma è stato trovato
				}
			}
		}

		// Prova ad agganciare
		internal override void TryToLock ()
		{
			// Acquisisce il prisma, in caso non fosse già stato acquisito
			// %R1Q,18007:1 ATR_OLOFF
			// %R1P,0,0:0
			SendConfigurationCommand ("%R1Q,18007" + SequenceNumber + ":1" + Common.CR);
			m_tpsSettings.TPSSettings.ATRState = false;
			// WARNING 17 not documented, it takes always abort(08723) or not found (08710)
			// Force faster lock using the fast lock with target at the center of telescope
			// %R1Q,9015:1,0.017453292519943
			// %R1P,0,0:0
			m_port.SetTimeoutTemporary (5);
			string sMessage;
			if (m_sKey.Length > 0) {
				sMessage = "%R1Q,9111:" + m_sKey;
			} else {
				sMessage = "%R1Q,9013" + SequenceNumber + ":";
			}
			int iRC;
			string[] tmp;
			SendCommand (sMessage + Common.CR, out iRC, out tmp);
			m_port.ResetTimeout ();
			// Get prism info
			GetLockStatus ();
		}

		// Power search nell'area specificata tramite % 
		private bool PowerSearchAreaTarget ()
		{
			bool bRetVal = false;
			// Runs the area power search only on instruments with power search. True only for code
			// 0.
			if (m_bPowerSearch) {
				m_port.SetTimeoutTemporary (120);
				int iRC;
				string[] tmp;
				// %R1Q,9052
				// %R1P,0,0:0
				if (SendCommand ("%R1Q,9052" + SequenceNumber + ":" + Common.CR, out iRC, out tmp)) {
					bRetVal = iRC == 0;
				}
				m_port.ResetTimeout ();
			}
			return bRetVal;
		}

		// Timeout facendo power search
		private bool PowerSearchTarget ()
		{
			bool bRetVal = false;
			if (m_bPowerSearch) {
				int iRC;
				string[] tmp;
				string sDir;
				// The direction comes from the sign of the last large horizontal move
				// (m_dAngleDir), so the search turns the way the target was last seen moving.
				if (m_dAngleDir > 0) {
					sDir = "1";
				} else {
					sDir = "-1";
				}
				m_port.SetTimeoutTemporary (120);
				// 8723 Cover Open
				string sMessage;
				bool bCheck = true;
				bool bExit = false;
				// Repeats the search while the fixed-target check asks for another pass. A
				// non-zero code still counts as found if a lock-status read then shows LockedIn. A
				// failed send reports PrismNotFound and ends the loop.
				while (bCheck && !bExit) {
					if (m_sKey.Length > 0) {
						sMessage = "%R1Q,9112:" + sDir + ",1," + m_sKey;
					} else {
						// Horizontal power search
						// %R1Q,9051:1,1
						// %R1P,0,0:0
						sMessage = "%R1Q,9051" + SequenceNumber + ":" + sDir + ",1";
					}
					if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
						bRetVal = iRC == 0;
						if (!bRetVal) {
							GetLockStatus ();
							if (CurrentLockStatus == TPSLockStatus.LockedIn) {
								bRetVal = true;
							}
						}
						// With the fixed-target check active, a found target counts only when
						// DoCheckFixedTarget returns false for the current accurate HA; otherwise
						// the loop searches again.
						if (bRetVal && DoIsCheckFixedTarget ()) {
							bRetVal = false;
							GetHAVA (true);
							bCheck = DoCheckFixedTarget (m_dCurrentHA);
							if (!bCheck) {
								bRetVal = true;
							}
						} else {
							bCheck = false;
							bExit = true;
						}
					} else {
						GetLockStatus ();
						PrismNotFound ();
						bCheck = false;
						bExit = true;
					}
				}
				m_port.ResetTimeout ();
			}
			return bRetVal;
		}

		// Ricerca del target
		private bool SearchTarget (bool bMultiple)
		{
			// Tries a window of 0.07 by 0.07 rad. When multiple is set, it widens to 0.14 by 0.07
			// and then 0.28 by 0.14, stopping at the first success.
			bool bRetVal = SearchTarget (0.07F, 0.07F);
			if (!bRetVal && bMultiple) {
				bRetVal = SearchTarget (0.14F, 0.07F);
				if (!bRetVal) {
					bRetVal = SearchTarget (0.28F, 0.14F);
				}
			}
			return bRetVal;
		}

		// Ricerca del target
		private bool SearchTarget (double dSearchWinAngleHA, double dSearchWinAngleVA)
		{
			bool bRetVal = false;
			if (m_bMotorized && m_bATR) {
				m_port.SetTimeoutTemporary (120);
				int iRC;
				string[] tmp;
				string sMessage;
				// The windows are formatted with Maths.AngleToString as radians with three
				// decimals. Only motorized instruments with ATR search; others return false.
				string sMode = Maths.AngleToString (dSearchWinAngleHA, AngleType.atRadians, AngleDirection.adNorthClockwise, 3, false, false);
				string sCal = Maths.AngleToString (dSearchWinAngleVA, AngleType.atRadians, AngleDirection.adNorthClockwise, 3, false, false);
				if (m_sKey.Length > 0) {
					sMessage = string.Format ("%R1Q,9110:{0},{1},0," + m_sKey, sMode, sCal);
				} else {
					// %R1Q,9024:0.0872664625997144,0.0872664625997101,0
					// %R1P,0,0:0
					sMessage = string.Format ("%R1Q,9029" + SequenceNumber + ":{0},{1},0", sMode, sCal);
				}
				if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
					bRetVal = iRC == 0;
				}
				m_port.ResetTimeout ();
			}
			return bRetVal;
		}

		// Power search nell'area specificata tramite % 
		internal override void DoPowerSearchArea ()
		{
			if (m_bPowerSearch) {
				m_port.SetTimeoutTemporary (120);
				int iRC;
				string[] tmp;
				// %R1Q,9052
				// %R1P,0,0:0
				if (SendCommand ("%R1Q,9052" + SequenceNumber + ":" + Common.CR, out iRC, out tmp)) {
					// Any reply other than 8723 is followed by a lock attempt and a lock-status
					// read, even when the search code is non-zero. A failed send reports
					// PrismNotFound.
					if (iRC != 8723) {
						// Aggancia il prisma
						SendConfigurationCommand ("%R1Q,18007" + SequenceNumber + ":1" + Common.CR);
						m_tpsSettings.TPSSettings.ATRState = false;
						string sMessage;
						if (m_sKey.Length > 0) {
							sMessage = "%R1Q,9111:" + m_sKey;
						} else {
							sMessage = "%R1Q,9013" + SequenceNumber + ":";
						}
						SendCommand (sMessage + Common.CR, out iRC, out tmp);
						GetLockStatus ();
					}
				} else {
					PrismNotFound ();
				}
				m_port.ResetTimeout ();
			}
		}

		// Timeout facendo power search
		internal override void DoPowerSearchLeft ()
		{
			if (m_bPowerSearch) {
				int iRC;
				string[] tmp;
				// % Ultima posizione è negativa
				string sDir;
				// The direction is normally -1 and flips to 1 in RemoteControl mode;
				// DoPowerSearchRight uses the opposite values.
				if (TPSProfile.TPSSettings.RemoteControl) {
					sDir = "1";
				} else {
					sDir = "-1";
				}
				m_port.SetTimeoutTemporary (120);
				// 8723 Cover Open
				string sMessage;
				bool bCheck = true;
				bool bExit = false;
				// Each pass searches, then sends the lock command and reads the status. 8723 ends
				// the loop without locking, and the loop repeats only while locked with the
				// fixed-target check asking for another pass.
				while (bCheck && !bExit) {
					if (m_sKey.Length > 0) {
						sMessage = "%R1Q,9112:" + sDir + ",1," + m_sKey;
					} else {
						// Horizontal power search
						// %R1Q,9051:1,1
						// %R1P,0,0:0
						sMessage = "%R1Q,9051" + SequenceNumber + ":" + sDir + ",1";
					}
					if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
						if (iRC == 8723) {
							bExit = true;
						} else {
							// Aggancia il prisma
							SendConfigurationCommand ("%R1Q,18007" + SequenceNumber + ":1" + Common.CR);
							m_tpsSettings.TPSSettings.ATRState = false;
							if (m_sKey.Length > 0) {
								sMessage = "%R1Q,9111:" + m_sKey;
							} else {
								sMessage = "%R1Q,9013" + SequenceNumber + ":";
							}
							SendCommand (sMessage + Common.CR, out iRC, out tmp);
							GetLockStatus ();
							if (CurrentLockStatus == TPSLockStatus.LockedIn && DoIsCheckFixedTarget ()) {
								GetHAVA (true);
								bCheck = DoCheckFixedTarget (m_dCurrentHA);
							} else {
								bCheck = false;
								bExit = true;
							}
						}
					} else {
						GetLockStatus ();
						PrismNotFound ();
						bCheck = false;
						bExit = true;
					}
				}
				m_port.ResetTimeout ();
			}
		}

		// Timeout facendo power search
		internal override void DoPowerSearchRight ()
		{
			if (m_bPowerSearch) {
				int iRC;
				string[] tmp;
				// % Ultima posizione è positiva
				string sDir;
				// Mirror of DoPowerSearchLeft, with 1 normally and -1 in RemoteControl mode; the
				// rest of the loop is identical.
				if (TPSProfile.TPSSettings.RemoteControl) {
					sDir = "-1";
				} else {
					sDir = "1";
				}
				m_port.SetTimeoutTemporary (120);
				// 8723 Cover Open
				string sMessage;
				bool bCheck = true;
				bool bExit = false;
				while (bCheck && !bExit) {
					if (m_sKey.Length > 0) {
						sMessage = "%R1Q,9112:" + sDir + ",1," + m_sKey;
					} else {
						// Horizontal power search
						// %R1Q,9051:1,1
						// %R1P,0,0:0
						sMessage = "%R1Q,9051" + SequenceNumber + ":" + sDir + ",1";
					}
					if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
						if (iRC == 8723) {
							bExit = true;
						} else {
							// Aggancia il prisma
							SendConfigurationCommand ("%R1Q,18007" + SequenceNumber + ":1" + Common.CR);
							m_tpsSettings.TPSSettings.ATRState = false;
							if (m_sKey.Length > 0) {
								sMessage = "%R1Q,9111:" + m_sKey;
							} else {
								sMessage = "%R1Q,9013" + SequenceNumber + ":";
							}
							SendCommand (sMessage + Common.CR, out iRC, out tmp);
							GetLockStatus ();
							if (CurrentLockStatus == TPSLockStatus.LockedIn && DoIsCheckFixedTarget ()) {
								GetHAVA (true);
								bCheck = DoCheckFixedTarget (m_dCurrentHA);
							} else {
								bCheck = false;
								bExit = true;
							}
						}
					} else {
						GetLockStatus ();
						PrismNotFound ();
						bCheck = false;
						bExit = true;
					}
				}
				m_port.ResetTimeout ();
			}
		}
		#endregion
		#region ATR - ZalnoLix
		// Posiziona HA e VA relativi all'angolo attuale
		// OK 08807
		public override bool PositioningRelative (double dDeltaHA, double dDeltaVA)
		{
			// The move is relative to a fresh accurate read. If that read fails, or the instrument
			// is not motorized, the base result is returned unchanged.
			bool bOK = base.PositioningRelative (dDeltaHA, dDeltaVA);
			// Generate new angles
			if (m_bMotorized && GetHAVA (true) == TPSMeasureResult.OK) {
				int iRC;
				string[] tmp;
				int iDir = 1;
				if (TPSProfile.TPSSettings.RemoteControl) {
					iDir = -1;
				}
				string sHA, sVA, sMessage;
				// Adjust Angle
				double dHA = Maths.AdjustAngle (m_dCurrentHA.Value + dDeltaHA * iDir, AngleType.atRadians);
				sHA = dHA.ToString ("F6", Common.nfs.nfi);
				sVA = Maths.AdjustAngle ((m_dCurrentVA.Value + dDeltaVA), AngleType.atRadians).ToString ("F6", Common.nfs.nfi);
				m_port.SetTimeoutTemporary (60);
				if (m_sKey.Length > 0) {
					sMessage = "%R1Q,9108:" + sHA + "," + sVA + ",1,0,," + m_sKey;
				} else {
					// No PowerSearch - Search area - Stop at nearest target - No Fixed target control
					// %R1Q,9014:1.5707963267949,1.5707963267949,1,0
					// %R1P,0,0:0
					sMessage = "%R1Q,9027" + SequenceNumber + ":" + sHA + "," + sVA + ",1,0";
				}
				// 8723 gives false; otherwise success means code 0. With no parsed reply, bOK
				// keeps the base result.
				if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
					if (iRC == 8723) {
						// Cover open
						bOK = false;
					} else {
						bOK = iRC == 0;
					}
				}
				m_port.ResetTimeout ();
			}
			return bOK;
		}

		// Posiziona HA e VA assoluti
		// OK 08807
		public override bool PositioningAbsolute (double dHA, double dVA)
		{
			bool bOK = base.PositioningAbsolute (dHA, dVA);
			if (m_bMotorized) {
				int iRC;
				string[] tmp;
				string sHA, sVA, sMessage;
				// Adjust Angle
				double dAdjustHA = Maths.AdjustAngle (dHA, AngleType.atRadians);
				sHA = dAdjustHA.ToString ("F6", Common.nfs.nfi);
				sVA = Maths.AdjustAngle (dVA, AngleType.atRadians).ToString ("F6", Common.nfs.nfi);
				m_port.SetTimeoutTemporary (60);
				if (m_sKey.Length > 0) {
					sMessage = "%R1Q,9108:" + sHA + "," + sVA + ",1,0,," + m_sKey;
				} else {
					// No PowerSearch - Search area - Stop at nearest target - No Fixed target control
					// %R1Q,9014:1.5707963267949,1.5707963267949,1,0
					// %R1P,0,0:0
					sMessage = "%R1Q,9027" + SequenceNumber + ":" + sHA + "," + sVA + ",1,0";
				}
				if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
					if (iRC == 8723) {
						// Cover open
						bOK = false;
					} else {
						bOK = iRC == 0;
					}
				}
				m_port.ResetTimeout ();
			}
			return bOK;
		}

		// Posiziona HA assoluto
		// OK 08807
		public override bool PositioningAbsolute (double dHA)
		{
			bool bOK = base.PositioningAbsolute (dHA);
			if (m_bMotorized) {
				int iRC;
				string[] tmp;
				string sHA, sVA, sMessage;
				// Adjust Angle
				double dAdjustHA = Maths.AdjustAngle (dHA, AngleType.atRadians);
				sHA = dAdjustHA.ToString ("F6", Common.nfs.nfi);
				// The vertical angle is kept at the current VA. If the VA is unknown, PI/2 is used
				// instead.
				if (m_dCurrentVA.IsValue) {
					double dAdjustVA = Maths.AdjustAngle (m_dCurrentVA.Value, AngleType.atRadians);
					sVA = dAdjustVA.ToString ("F6", Common.nfs.nfi);
				} else {
					sVA = Maths.AdjustAngle (Math.PI / 2, AngleType.atRadians).ToString ("F6", Common.nfs.nfi);
				}
				m_port.SetTimeoutTemporary (60);
				if (m_sKey.Length > 0) {
					sMessage = "%R1Q,9108:" + sHA + "," + sVA + ",1,0,," + m_sKey;
				} else {
					// No PowerSearch - Search area - Stop at nearest target - No Fixed target control
					// %R1Q,9014:1.5707963267949,1.5707963267949,1,0
					// %R1P,0,0:0
					sMessage = "%R1Q,9027" + SequenceNumber + ":" + sHA + "," + sVA + ",1,0";
				}
				if (SendCommand (sMessage + Common.CR, out iRC, out tmp)) {
					if (iRC == 8723) {
						// Cover open
						bOK = false;
					} else {
						bOK = iRC == 0;
					}
				}
				m_port.ResetTimeout ();
			}
			return bOK;
		}

		// Cambia faccia telescopio
		// OK 08807
		public override bool ChangeFace ()
		{
			bool bOK = base.ChangeFace ();
			if (m_bMotorized) {
				// Check for polling
				bool bPolling = PollingActive ();
				if (bPolling) {
					StopPolling ();
					m_port.Abort ();
				}
				m_port.SetTimeoutTemporary (60);
				int iRC;
				string[] tmp;
				// Polling is paused and the timeout raised to 60 while the face change runs.
				// Success means code 0, and 8723 gives false.
				if (SendCommand ("%R1Q,9028" + SequenceNumber + ":0,0,0" + Common.CR, out iRC, out tmp)) {
					if (iRC == 8723) {
						// Cover open
						bOK = false;
					} else {
						bOK = iRC == 0;
					}
				}
				m_port.ResetTimeout ();
				// Try to resume polling
				if (bPolling) {
					StartPolling ();
				}
			}
			return bOK;
		}

		// Imposta la velocità di rotazione
		public override void SetSpeed (double dSpeed, int iDirH, int iDirV)
		{
			if (m_bMotorized) {
				// In RemoteControl mode the horizontal direction is flipped. Only the sign of each
				// direction is used: speed 0.4 with iDirH 3 sends "0.40", or "-0.40" in
				// RemoteControl mode, and a direction of 0 sends "0.00".
				if (TPSProfile.TPSSettings.RemoteControl) {
					iDirH = -iDirH;
				}
				int iRC;
				string[] tmp;
				string sH = (dSpeed * Math.Sign (iDirH)).ToString ("F2", Common.nfs.nfi);
				string sV = (dSpeed * Math.Sign (iDirV)).ToString ("F2", Common.nfs.nfi);
				// %R1Q,6004:<Speed horizontal>,<Speed vertical>
				// %R1P,0,0:0
				SendCommand ("%R1Q,6004" + SequenceNumber + ":" + sH + "," + sV + Common.CR, out iRC, out tmp);
			}
		}

		// Imposta la velocità di rotazione
		public override void SetSpeed (TPSRotationSpeed speed, int iDirH, int iDirV)
		{
			if (m_bMotorized) {
				int iRC;
				string[] tmp;
				double dSpeed;
				// Medium maps to 0.4 and High to 0.7; every other value maps to 0.1.
				if (speed == TPSRotationSpeed.Medium) {
					dSpeed = 0.4;
				} else if (speed == TPSRotationSpeed.High) {
					dSpeed = 0.7;
				} else {
					dSpeed = 0.1;
				}
				if (TPSProfile.TPSSettings.RemoteControl) {
					iDirH = -iDirH;
				}
				string sH = (dSpeed * Math.Sign (iDirH)).ToString ("F2", Common.nfs.nfi);
				string sV = (dSpeed * Math.Sign (iDirV)).ToString ("F2", Common.nfs.nfi);
				// %R1Q,6004:<Speed horizontal>,<Speed vertical>
				// %R1P,0,0:0
				SendCommand ("%R1Q,6004" + SequenceNumber + ":" + sH + "," + sV + Common.CR, out iRC, out tmp);
			}
		}

		// Blocca tutti i comandi asincroniamente
		// OK 08807
		public override void StopOperation ()
		{
			// The request flag is raised only on motorized instruments. Abort2 releases the port
			// before a bare "c" is sent without reading a reply.
			m_bStopOperation = false;
			// Operativo solo sui motorizzati
			if (m_bMotorized) {
				m_bStopOperation = true;
				m_port.Abort2 ();
				m_port.SendCommand ("c" + Common.CR);
			}
		}

		// Cerca il prisma, posizionando il teso al centro di una quadrupletta di punti
		protected override void SearchPrism_GPSQualityNotFixed (bool bGoodAccuracy, bool bGoodDistance, double dSearchWinAngleHA, double dSearchWinAngleVA)
		{
			// With good accuracy and distance, only a search in the given window runs. Otherwise
			// power search is used when available, else the same window search. Success leads to
			// TryToLock, failure to PrismNotFound.
			bool bFound = false;
			// Cerca il prisma sul punto dove dovrebbe esserci il prisma
			if (bGoodAccuracy && bGoodDistance != false) {
				// Cerco solo se sono sicuro di non mancare il prisma
				bFound = SearchTarget (dSearchWinAngleHA, dSearchWinAngleVA);
				// Faccio anche il power search
			} else if (IsPowerSearch) {
				bFound = PowerSearchTarget ();
			} else {
				bFound = SearchTarget (dSearchWinAngleHA, dSearchWinAngleVA);
			}
			if (bFound) {
				TryToLock ();
			} else {
				PrismNotFound ();
			}
		}
		#endregion
		#region Utility
		// Imposta direzione della rotazione se la distanza è stata superiore ad un'angolo di 1.8°
		// Restituice la direzione alterata da -1 a 1
		protected override double SetHADirection (double dHA)
		{
			// Returns 0 when the current HA is unknown or the move is within PI/100. Otherwise it
			// returns the sign of the move and stores the move in m_dAngleDir: from 1.0 to 0.9 rad
			// the difference -0.1 exceeds 0.0314, so it returns -1.
			double dHADir = 0;
			if (m_dCurrentHA.IsValue && Math.Abs (dHA - m_dCurrentHA.Value) > Math.PI / 100) {
				// Change angle direction
				m_dAngleDir = dHA - m_dCurrentHA.Value;
				if (m_dAngleDir > 0) {
					dHADir = 1;
				} else {
					dHADir = -1;
				}
			}
			return dHADir;
		}
		#endregion

		#region Station Set-Up
		public override bool SupportReadWriteStationSetup ()
		{
			return true;
		}

		public override bool ReadStationSetup (out double dX, out double dY, out double dZ, out double dIH)
		{
			// Outputs stay 0 and the result false unless the reply has exactly seven fields;
			// fields 3 to 6 are X, Y, Z and instrument height.
			dX = 0;
			dY = 0;
			dZ = 0;
			dIH = 0;
			bool bRetVal = false;
			string sMessage;
			if (m_port.SendCommand ("%R1Q,2009" + SequenceNumber + ":" + Common.CR, out sMessage)) {
				string[] tmp = sMessage.Split (',');
				if (tmp.Length == 7) {
					dX = Common.StringToDouble (tmp [3]);
					dY = Common.StringToDouble (tmp [4]);
					dZ = Common.StringToDouble (tmp [5]);
					dIH = Common.StringToDouble (tmp [6]);
					bRetVal = true;
				}
			}
			return bRetVal;
		}

		public override bool WriteStationSetup (double dX, double dY, double dZ, double dIH)
		{
			// The values are sent with four decimals. While polling is active the result is always
			// true, because SendConfigurationCommand does not wait for an answer.
			bool bPolling = PollingActive ();
			if (bPolling) {
				StopPolling ();
				m_port.Abort ();
			}
			bool bRetVal = SendConfigurationCommand ("%R1Q,2010" + SequenceNumber + ":" + dX.ToString ("F4", Common.nfs.nfi) + "," +
				dY.ToString ("F4", Common.nfs.nfi) + "," + dZ.ToString ("F4", Common.nfs.nfi) + "," + dIH.ToString ("F4", Common.nfs.nfi) + Common.CR);
			if (bPolling) {
				StartPolling ();
			}
			return bRetVal;
		}
		#endregion
		/// <summary>
		/// IsValue marks that a state was saved and Value holds it. Both are cleared once the state
		/// has been restored.
		/// </summary>
		private struct TSaveATRState
		{
			public bool IsValue;
			public bool Value;
		}


		/// <summary>
		/// Code from the latest reply parsed by SendCommand, read by LastResult.
		/// </summary>
		private int m_iLastRC;
		protected bool m_bAskNext;
		protected int m_iLastSequenceNumber;
		/// <summary>
		/// Created in the constructor and passed to the authentication library together with the
		/// number from the 5105 reply.
		/// </summary>
		protected SequenceNumberGenerator m_seqNumberGenerator;

	}
}
