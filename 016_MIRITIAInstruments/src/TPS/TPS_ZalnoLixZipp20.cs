/*
 * Drives a total station with CR-terminated text commands ("get/…", "set/…", "meas/…"), which it
 * sends and parses through m_port. A System.Timers timer polls in the background: each tick reads
 * either the electronic bubble or the angles, and refreshes the battery level when one has been
 * requested. Every foreground operation that talks to the port first stops polling and aborts the
 * port, then restarts polling afterwards, so the timer thread and the caller never exchange on the
 * port at the same time. Angles come back in gon and are stored in radians in the shared
 * m_dCurrentHA and m_dCurrentVA, and a continuous-tracking slope distance goes to m_dLastSD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using Android.Content;
using MIRITIA.Core;

namespace MIRITIA.Instruments.TPS
{
	public class TPS_ZalnoLixZipp20 : TPSInstrument
	{
		/// <summary>
		/// Set while a timer tick is doing port work. StartPolling and StopPolling clear it.
		/// </summary>
		bool m_bTmBusy;
		/// <summary>
		/// Null when UpdateFrequency is not positive, in which case StartPolling never enables
		/// polling.
		/// </summary>
		System.Timers.Timer m_Timer;
		/// <summary>
		/// Set by StopMeasure and consumed by the next GetHAVA, which sends the stop-tracking
		/// command.
		/// </summary>
		bool m_bStopMeasure;
		/// <summary>
		/// Held for the whole of each timer tick; StopPolling locks it to wait for a running tick
		/// to finish.
		/// </summary>
		private readonly object m_tmLock = new object();

		#region CONSTRUCTORS

		public TPS_ZalnoLixZipp20(Context context, InstrumentProfileTPS profile)
			: base(context, profile)
		{
			m_bTmBusy = false;
			if (profile.TPSSettings.UpdateFrequency > 0)
			{
				m_Timer = new System.Timers.Timer();
				m_Timer.Interval = profile.TPSSettings.UpdateFrequency;
				m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
			}
			else
				m_Timer = null;

			m_bStopMeasure = false;
		}


		#endregion

		#region BASIC FUNCTIONS

		protected override void StartDeviceConnection()
		{
			m_bConnecting = true;
			m_bOpenPort = OpenPort();
			string sResponse;
			// Any reply to "get/edm_mode" counts as connected, and its content is not checked.
			if (m_bOpenPort && m_port.SendCommand("get/edm_mode" + Common.CR, out sResponse))
			{
				m_bConnected = true;
				TPSConnected("TPS Zipp20");
				m_port.TimeoutLength = 2;
				DeviceConnectionCompleted();
			}
			if (!m_bConnected)
				TPSNotFound();

			m_bConnecting = false;
		}

		/// <summary>
		/// The timer is stopped here directly, without going through StopPolling.
		/// </summary>
		public override void DisconnectDevice()
		{
			base.DisconnectDevice();

			if (m_Timer != null)
				m_Timer.Stop();

			m_bConnecting = false;
			m_bConnected = false;
		}

		public override void DisposeDevice(bool bFinalDestroy)
		{
			base.DisposeDevice(bFinalDestroy);
		}






		/// <summary>
		/// Check Firmware and vs
		/// </summary>
		private void CheckFirmwareVs()
		{	
		}

		/// <summary>
		/// Some commands not supported
		/// </summary>
		protected override void ConfigureTPS()
		{
			//Settings
			m_tpsSettings.TPSSettings.LaserPointer = false;
			m_tpsSettings.TPSSettings.NavLight = false;
			m_tpsSettings.TPSSettings.Reticle = false;

			// Fixed setup values are sent before the reflector, EDM and prism settings that
			// follow.
			SendConfigurationCommand("set/angle_unit/0" + Common.CR);
			SendConfigurationCommand("set/distance_unit/0" + Common.CR);
			SendConfigurationCommand("set/hz_direction/0" + Common.CR);
			SendConfigurationCommand("set/ppm/0" + Common.CR);
			SendConfigurationCommand("set/temp_pressure/12,1013" + Common.CR);
			SendConfigurationCommand("set/refraction_coeff/0.13" + Common.CR);
			SendConfigurationCommand("set/hz_correction/1" + Common.CR);

			SetReflectorType(m_tpsSettings.TPSSettings.ReflectorType);
			SetEDMMode(m_tpsSettings.TPSSettings.EDMMode);
			SetLaserPointer(false);
			SetNavLight(false);
			SetReticle(false);
			// The stored setting is overwritten before it is sent, so the profile's compensator
			// value is ignored here.
			m_tpsSettings.TPSSettings.Compensator = 2;
			SetCompensator(m_tpsSettings.TPSSettings.Compensator); //2 => 2axis + Hz compensation
			SetLaserPlummetIntensity(m_tpsSettings.TPSSettings.LaserPlummetIntensity);

			// Fills the cached battery level that GetBatteryLevels reports.
			GetPowerLevel();
		}

		public override void SetEDMMode(TPSEDMMode mode)
		{
			// Acts only on a change. The EDM code the instrument receives depends on both
			// reflector type and EDM mode, so it is re-sent through SetReflectorType, which reads
			// EDMMode from the settings.
			if (mode != m_tpsSettings.TPSSettings.EDMMode)
			{
				base.SetEDMMode(mode);

				SetReflectorType(m_tpsSettings.TPSSettings.ReflectorType); //to update edm mode
			}
		}

		public override void SetReflectorType(TPSReflectorType mode)
		{
			base.SetReflectorType(mode);

			// Polling is paused and the port aborted so that a timer tick cannot interleave with
			// these commands; polling is restarted only if it was running before.
			bool bPolling = PollingActive();
			
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}

            // Prism and long-range share the codes 1 (Fast), 5 (Continuous) and 0 (any other
            // mode). Reflectorless uses 9 for Continuous and 7 otherwise, and Tape uses 10.
            if (mode == TPSReflectorType.Prism || mode == TPSReflectorType.ReflectorLongRange)
			{
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Fast)
					SendConfigurationCommand("set/edm_mode/1" + Common.CR);
				else if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
					SendConfigurationCommand("set/edm_mode/5" + Common.CR);
				else
					SendConfigurationCommand("set/edm_mode/0" + Common.CR);
			}
			else if (mode == TPSReflectorType.ReflectorLess)
			{
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
					SendConfigurationCommand("set/edm_mode/9" + Common.CR);
				else
					SendConfigurationCommand("set/edm_mode/7" + Common.CR);
			}
			else if (mode == TPSReflectorType.Tape)
				SendConfigurationCommand("set/edm_mode/10" + Common.CR);

			// Prism settings are sent after the EDM mode, while polling is still paused.
			SetPrismType();

			if (bPolling)
				StartPolling();
		}

		/// <summary>
		/// MiniPrism344 and Custom both select type 0 and then set an explicit constant: 34.4 or
		/// PrismAbsoluteConstant. Tape sets the constant to 0.0, and Reflectorless sends nothing.
		/// </summary>
		private void SetPrismType()
		{
			if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism || m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange)
			{
				string sCommand;
				if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism)
					sCommand = "set/prism_type/2";
				else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism360)
					sCommand = "set/prism_type/7";
				else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Prism360)
					sCommand = "set/prism_type/3";
				else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344)
					sCommand = "set/prism_type/0";
				else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom)
					sCommand = "set/prism_type/0";
				else
					sCommand = "set/prism_type/1";

				SendConfigurationCommand(sCommand + Common.CR);

				if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344)
					SetCustomPrismConstant(34.4);
				else if (m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom)
					SetCustomPrismConstant(m_tpsSettings.TargetIR.PrismAbsoluteConstant);
			}
			else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
			{ 

			}
			else if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape)
				SetCustomPrismConstant(0.0);
		}

		public override void SetLaserPointer(bool bValue)
		{
			base.SetLaserPointer(bValue);

			bool bPolling = PollingActive();

			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}

			if (bValue)
				SendConfigurationCommand("set/laser_pointer/1" + Common.CR);
			else
				SendConfigurationCommand("set/laser_pointer/0" + Common.CR);

			if (bPolling)
				StartPolling();
		}

		public override void SetLaserPlummet(bool bValue)
		{
			if (bValue)
			{
				SendConfigurationCommand("set/laser_plumb/1" + Common.CR);
				SetLaserPlummetIntensity(m_tpsSettings.TPSSettings.LaserPlummetIntensity);
			}
			else
				SendConfigurationCommand("set/laser_plumb/0" + Common.CR);
		}

		public override void SetLaserPlummetIntensity(short iValue)
		{
			// Intensity is shifted up by one for 0–2 (0→1, 1→2, 2→3), and any other value,
			// including negatives, is sent as 4.
			base.SetLaserPlummetIntensity(iValue);

			//need to adapt
			if (iValue == 0)
				iValue = 1;
			else if (iValue == 1)
				iValue = 2;
			else if (iValue == 2)
				iValue = 3;
			else
				iValue = 4;
			SendConfigurationCommand("set/laser_pl_intensity/" + iValue.ToString() + Common.CR);
		}

		/// <summary>
		/// Up to three attempts, each of which sends the angle in gon and then reads it back
		/// through GetHAVA. It succeeds only when the read-back is within tolerance, and polling is
		/// restored on every path.
		/// </summary>
		protected override bool SetHA(double dHorizAngle)
		{
			bool bRet = false;
			bool bPolling = PollingActive();

			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}

			dHorizAngle = Maths.AdjustAngle(dHorizAngle, AngleType.atRadians);
			// 1/720 degree equals 5 arcseconds.
			double dSetTol = Maths.DegreesToRadians(1.0 / 720); //max error is 5 sec
			

			string sResponse;
            
            int nAttempts = 3;

            for (int i = 0; i < nAttempts; i++)
			{
				// Uses 9 decimals in gon, e.g. π → "200.000000000".
				if (m_port.SendCommand("set/hz_angle/" + (dHorizAngle * 200.0 / Math.PI).ToString("F9", Common.nfs.nfi) + Common.CR, out sResponse))
				{
					TPSMeasureResult res = GetHAVA(true);
					if (res == TPSMeasureResult.OK)
					{
						// Both angles are folded from (π, 2π) into negative values so that
						// readings near zero compare correctly. For example, setting 359.9995°
						// becomes −0.0005°, a reading of 0.0003° differs by 0.0008°, and that is
						// under 0.00139°, so it is accepted.
						if (dHorizAngle > Math.PI)
							dHorizAngle = dHorizAngle - 2 * Math.PI;
						double dMHA = m_dCurrentHA.Value;
						if (dMHA > Math.PI)
							dMHA = dMHA - 2 * Math.PI;
						if (Math.Abs(dHorizAngle - dMHA) <= dSetTol)
						{ 
							bRet = true;
							break;
						}
					}
				}
				// A successful attempt breaks out before this, so the sleep only follows a failed
				// attempt.
				Thread.Sleep(100);
			}
			if (bPolling)
				StartPolling();

			return bRet;
		}

		public override bool SupportEBubble
		{
			get { return true; }
		}

		public override bool SupportSwitchOFF
		{
			get { return true; }
		}

		

		
		/// <summary>
		/// Polling is stopped and not restarted, because the instrument is being switched off.
		/// </summary>
		public override void SwitchOFF()
		{
			StopPolling();
			m_port.Abort();
			SendConfigurationCommand("%F1Q,11015:" + Common.CR);
		}

		protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
		{
			int iCode = 0;
			
			TPSMeasureResult res = TPSMeasureResult.CommunicationError;
			dHorizAngle = 0;
			dVertAngle = 0;
			dSlopeDist.IsValue = false;
			dSlopeDist.Value = 0;
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}

			try
			{
				if (bMeasureDist)
				{
					m_port.SetTimeoutTemporary(30);
					string sResponse;
					// Expects "SD,HA,VA", with both angles in gon. Any other field count is
					// treated as an error reply.
					if (m_port.SendCommand("meas/all" + Common.CR, out sResponse))
					{
						sResponse = sResponse.Trim();
						bool bOut;
						string[] values = sResponse.Split(',');
						if (values.Length == 3)
						{
							XDouble dHa, dVa;
							dHa.Value = Common.StringToDouble(values[1], out bOut);
							dHa.IsValue = !bOut;
							dVa.Value = Common.StringToDouble(values[2], out bOut);
							dVa.IsValue = !bOut;

							if (dHa.IsValue && dVa.IsValue)
							{
								// Both angles must parse before the shared state is updated. The
								// distance is parsed afterwards, and a failure there leaves
								// IsValue false while still returning OK.
								m_dCurrentHA.Value = Maths.GradsToRadians(dHa.Value);
								m_dCurrentHA.IsValue = true;
								m_dCurrentVA.Value = Maths.GradsToRadians(dVa.Value);
								m_dCurrentVA.IsValue = true;
								CheckVA();
							
								dSlopeDist.Value = Common.StringToDouble(values[0], out bOut);
								dSlopeDist.IsValue = !bOut;
								dHorizAngle = m_dCurrentHA.Value;
								dVertAngle = m_dCurrentVA.Value;
								m_currentAngleStatus = TPSMeasureResult.OK;
								res = TPSMeasureResult.OK;
							}
							else
								res = TPSMeasureResult.CommunicationError;
						}
						else
						{
							// Reads the three digits after "@E". Code 139 maps to EDMError, 151 to
							// LevelError, and anything else, including no code at all, to
							// CommunicationError.
							int iIdx = sResponse.IndexOf("@E");
							if (iIdx >= 0 && sResponse.Length >= 5)
								iCode = Common.StringToInt(sResponse.Substring(iIdx + 2, 3));
							if (iCode == 139)
								res = TPSMeasureResult.EDMError;
							else if (iCode == 151)
								res = TPSMeasureResult.LevelError;
							else
								res = TPSMeasureResult.CommunicationError;
						}
					}
					else
						res = TPSMeasureResult.Timeout;

					m_port.ResetTimeout();
				}
				else
				{
					res = GetHAVA(true);
					if (res == TPSMeasureResult.OK)
					{
						dHorizAngle = m_dCurrentHA.Value;
						dVertAngle = m_dCurrentVA.Value;
					}
				}
			}
			catch
			{
                res = TPSMeasureResult.CommunicationError;
			}
			// Unlike the distance-free path's caller, the error display here depends on bShowMsg.
			if (bShowMsg && res != TPSMeasureResult.OK)
				ShowMeasureError(res, iCode);

			if (bPolling)
				StartPolling();

			return (res == TPSMeasureResult.OK);
		}

        /// <summary>
        /// Only raises a flag. The actual stop command is sent by the next GetHAVA, normally from a
        /// polling tick, and only in Continuous mode while a measurement is active.
        /// </summary>
        public override void StopMeasure()
		{
			if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous && m_bIsMeasuring)
                m_bStopMeasure = true;
		}

		/// <summary>
		/// Measure Tap reflector if still measuring
		/// </summary>
		private TPSMeasureResult GetHAVA(bool bAccurate)
		{
			// When a stop is pending, this call reads nothing and returns the previous status
			// unchanged.
			if (m_bStopMeasure)
			{	
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous && m_bIsMeasuring)
				{
					//Stop measure
					m_port.SendCommand("meas/stop_tracking" + Common.CR);
					m_bStopMeasure = false;
					m_bIsMeasuring = false;
				}
			}
			else
			{
				string sCommand;
				// Continuous tracking returns "SD,HA,VA" and a plain angle read returns "HA,VA";
				// ix shifts the angle indexes by one when three fields arrive.
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous && m_bIsMeasuring)
				{
					sCommand = "get/tracking_data_all";
				}
				else
				{
					sCommand = "meas/angle_gon";
				}
				string sResponse;
				if (m_port.SendCommand(sCommand + Common.CR, out sResponse))
				{
					sResponse = sResponse.Trim();
					bool bOut;
					string[] values = sResponse.Split(',');
					if (values.Length >= 2)
					{
						XDouble dHa, dVa;
						int ix = 0;
						if (values.Length == 3) ix = 1;
						dHa.Value = Common.StringToDouble(values[ix], out bOut);
						dHa.IsValue = !bOut;
						dVa.Value = Common.StringToDouble(values[1 + ix], out bOut);
						dVa.IsValue = !bOut;
						// An unparsable angle gives LevelError, fewer than two fields gives
						// CommunicationError, and no reply gives Timeout.
						if (dHa.IsValue && dVa.IsValue)
						{
							m_dCurrentHA.Value = Maths.GradsToRadians(dHa.Value);
							m_dCurrentHA.IsValue = true;
							m_dCurrentVA.Value = Maths.GradsToRadians(dVa.Value);
							m_dCurrentVA.IsValue = true;
							CheckVA();
							if (values.Length == 3)
							{
								m_dLastSD.Value = Common.StringToDouble(values[0], out bOut);
								m_dLastSD.IsValue = !bOut;
							}
							m_currentAngleStatus = TPSMeasureResult.OK;
						}
						else
							m_currentAngleStatus = TPSMeasureResult.LevelError;
					}
					else
						m_currentAngleStatus = TPSMeasureResult.CommunicationError;
				}
				else
					m_currentAngleStatus = TPSMeasureResult.Timeout;

				// On any failure the angles are invalidated, and in Continuous mode the last slope
				// distance is also invalidated, so callers never see stale values marked valid.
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
			return m_currentAngleStatus;
		}


		public override void SetCompensator(short iCompensator)
		{
			// 0 and 1 are sent unchanged, and any other value sends 2.
			base.SetCompensator(iCompensator);

			//already done at configuration time
			if (iCompensator == 0)
				SendConfigurationCommand("set/tilt_correction/0" + Common.CR);
			else if (iCompensator == 1)
				SendConfigurationCommand("set/tilt_correction/1" + Common.CR);
			else
				SendConfigurationCommand("set/tilt_correction/2" + Common.CR);
		}	

		public override bool PollingEBubble
		{
			get
			{
				return base.PollingEBubble;
			}
			set
			{
				base.PollingEBubble = value;
				// Bubble polling switches the interval to 200 and angle polling to 500, replacing
				// the UpdateFrequency interval from the constructor; without a timer, only the
				// base flag changes.
				if (m_Timer == null)
					return;
				if (value)
					m_Timer.Interval = 200; //5Hz
				else
					m_Timer.Interval = 500; //2Hz
			}
		}

		/// <summary>
		/// Read Electronic bubble from instrument
		/// Used in Polling
		/// </summary>
		/// <returns></returns>
		private TPSMeasureResult GetEBubble()
		{
			string sResponse = "";
			TPSMeasureResult res = TPSMeasureResult.OK;
			// Expects at least "X,Y". Both values are negated, with field 0 going to X and field 1
			// to Y, and on failure both are cleared and marked invalid.
			if (m_port.SendCommand("meas/tilt_all" + Common.CR, out sResponse))
			{
				sResponse = sResponse.Trim();
				string[] bubbleValues = sResponse.Split(',');
				if (bubbleValues.Length >= 2)
				{
					if (res == TPSMeasureResult.OK)
					{
						bool bOut;
						m_dCurrentBubbleY.Value = -Common.StringToDouble(bubbleValues[1], out bOut);
						m_dCurrentBubbleY.IsValue = !bOut;
						m_dCurrentBubbleX.Value = -Common.StringToDouble(bubbleValues[0], out bOut);
						m_dCurrentBubbleX.IsValue = !bOut;
					}
				}
				else
					res = TPSMeasureResult.CommunicationError;
			}
			else
				res = TPSMeasureResult.Timeout;
			if (res != TPSMeasureResult.OK)
			{
				m_dCurrentBubbleX.Value = 0;
				m_dCurrentBubbleX.IsValue = false;
				m_dCurrentBubbleY.Value = 0;
				m_dCurrentBubbleY.IsValue = false;
			}
			return m_currentAngleStatus;
		}
		#endregion

		#region SUPPORT FUNCTIONS
		/// <summary>
		/// True if the instruments uses the internal value for prism constant correction
		/// False if the instruments uses the RAW measurement
		/// </summary>
		/// <returns></returns>
		public override bool UseInternalPrismConstant()
		{
			return true;
		}

		/// <summary>
		/// True if the instrument supports RL measurements
		/// </summary>
		/// <returns></returns>
		public override bool SupportRL()
		{
			return true;
		}

		/// <summary>
		/// True if the instrument supports long range RL measurements
		/// </summary>
		/// <returns></returns>
		public override bool SupportRLLongRange()
		{
			return false;
		}

		/// <summary>
		/// True if the instruments supports Laser Pointer
		/// </summary>
		/// <returns></returns>
		public override bool SupportLaserPointer()
		{
			return true;
		}

		/// <summary>
		/// True if the instruments supports custom targets
		/// </summary>
		/// <returns></returns>
		public override bool SupportCustomTargets()
		{
			return true;
		}
		#endregion

		#region BATTERY CHARGE LEVEL & RECEIVER INFO

		/// <summary>
		/// Read battery power
		/// </summary>
		private bool GetPowerLevel()
		{
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			bool bRet = false;
			// 255 marks the level as unknown.
			m_currentPowerLevel = 255;
			string sResponse;
			if (m_port.SendCommand("get/battery_level" + Common.CR, out sResponse))
			{
				// E.g. "87%" → "87 " → "87" → 87. A successful read clears the request flag, so
				// polling stops refreshing the level.
				sResponse = sResponse.Replace('%', ' ');
				sResponse = sResponse.Trim();
				double dVal = Common.StringToDouble(sResponse);
				m_currentPowerLevel = (byte)dVal;
				m_bCheckPowerLevel = false;
				bRet = true;
			}
			if (bPolling)
				StartPolling();
			return bRet;
		}

		/// <summary>
		/// Return battery level in percent (0 - 100)
		/// </summary>
		/// <param name="iPrevBatteryLifePercent"></param>
		/// <returns></returns>
		public override bool GetBatteryLevels(out byte iPrevBatteryLifePercent)
		{
			//I need to read battery each time I send a command
			m_bCheckPowerLevel = true;
			// Asks the timer to refresh the level on its next angle tick and returns the cached
			// value; it returns false until a read has succeeded.
			if (m_currentPowerLevel != 255)
			{
				iPrevBatteryLifePercent = m_currentPowerLevel;
				return true;
			}
			else
			{
				iPrevBatteryLifePercent = 0;
				return false;
			}
		}


		/// <summary>
		/// Read instrument informazion (serial number and instrument version)
		/// </summary>
		/// <param name="lstInfo"></param>
		public override bool GetReceiverInfo(List<string> lstInfo)
		{
			// Entries use "Label|||value", and the battery entry is followed by a blank entry.
			// GetPowerLevel runs while polling is already stopped, so it does not pause or restart
			// polling itself.
			lstInfo.Clear();
			bool bRet = false;
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			try
			{
				//battery
				if (GetPowerLevel())
				{
					lstInfo.Add("Battery|||" + m_currentPowerLevel.ToString() + "%");
					lstInfo.Add("");
				}

				//Instrument Name
				string sResponse;
				if (m_port.SendCommand("get/instrument_model" + Common.CR, out sResponse))
				{
					sResponse = sResponse.Trim();
					lstInfo.Add("Instrum.Name|||" + sResponse);
				}
				//SerialNumber
				if (m_port.SendCommand("get/SN" + Common.CR, out sResponse))
				{
					sResponse = sResponse.Trim();
					lstInfo.Add("Serial Number|||" + sResponse);
				}
				//FirmwareVersion
				if (m_port.SendCommand("%F1Q,110:" + Common.CR, out sResponse))
				{
					sResponse = sResponse.Trim();
					//%F1Q,110:3,"GSI.IDE.31/10/2012.06030001",2,20,0,0,main 2,sub 34,buildNo 0
					string sVersion = "";
					// Takes the numbers after "main ", "sub " and "buildNo ", each ended by a
					// comma. "main 2,sub 34,buildNo 0" gives "2.34", because the build part has no
					// trailing comma and is skipped.
					int iIdx = sResponse.IndexOf("main ");
					if (iIdx >= 0)
					{
						sResponse = sResponse.Substring(iIdx + 5);
						iIdx = sResponse.IndexOf(",");
						if (iIdx >= 0)
						{
							sVersion = sResponse.Substring(0, iIdx);
							iIdx = sResponse.IndexOf("sub ");
							if (iIdx >= 0)
							{
								sResponse = sResponse.Substring(iIdx + 4);
								iIdx = sResponse.IndexOf(",");
								if (iIdx >= 0)
								{
									sVersion += "." + sResponse.Substring(0, iIdx);
									iIdx = sResponse.IndexOf("buildNo ");
									if (iIdx >= 0)
									{
										sResponse = sResponse.Substring(iIdx + 8);
										iIdx = sResponse.IndexOf(",");
										if (iIdx >= 0)
										{
											sVersion += "." + sResponse.Substring(0, iIdx);
										}
									}
								}
							}
						}
					}

					lstInfo.Add("Firmware vers.|||" + sVersion);
				}
				// True if at least one entry was added.
				bRet = lstInfo.Count > 0;
			}
			finally
			{
				if (bPolling)
					StartPolling();
				m_sEndAnswer = "";
			}

			return bRet;
		}

		#endregion

		#region POLLING
		/// <summary>
		/// Start Polling ( m_Timer must not be NULL)
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling();

			// Polling starts only with a timer whose interval is positive, and the busy flag is
			// reset so the first tick is not skipped.
			if (m_Timer != null && m_Timer.Interval > 0)
			{	
				m_bPollingActive = true;
				m_bTmBusy = false;
				m_Timer.Enabled = true;
			}
		}

		/// <summary>
		/// Stop Polling
		/// </summary>
		public override void StopPolling()
		{
			// The timer is disabled and the port aborted first, so any in-flight tick finishes
			// quickly.
			m_bPollingActive = false;
			if (m_Timer != null)
				m_Timer.Enabled = false;
			m_bTmBusy = false;
			m_port.Abort();
			// The empty lock blocks until a running tick releases m_tmLock, so on return no tick
			// is still using the port.
			lock (m_tmLock) { }
			base.StopPolling();
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Overlapping ticks are dropped instead of queued.
			if (!Monitor.TryEnter(m_tmLock))
				return;
			try
			{
				if (!m_bTmBusy && m_bPollingActive)
				{
					m_bTmBusy = true;
					// Bubble polling reads only the tilt; otherwise angles are read, followed by
					// the battery level if one was requested.
					if (m_bPollingEBubble)
					{
						GetEBubble();
					}
					else
					{
						GetHAVA(false);
						if (m_bCheckPowerLevel)
							GetPowerLevel();					
					}
					m_bTmBusy = false;
				}
			}
			finally
			{
				Monitor.Exit(m_tmLock);
			}
		}




		#endregion

		#region FUNCTIONS
 
		#region MEASURE COMMANDS
		/// <summary>
		/// Send a configuration command to the instrument
		/// </summary>
		/// <param name="sCommand"></param>
		private void SendConfigurationCommand(string sCommand)
		{
			// While polling is active the command is sent without waiting for a reply. Otherwise
			// up to three attempts are made, 100 apart, stopping at the first reply.
			if (m_bPollingActive)
				m_port.SendCommand(sCommand);
			else
			{
				bool bRet = false;
				for (int i = 0; i < 3; i++)
				{
					string sResponse;
					if (m_port.SendCommand(sCommand, out sResponse))
					{
						bRet = true;
						break;
					}
					else
						Thread.Sleep(100);
				}
			}
		}
		#endregion
		#region CONVERSION/SUPPORT FUNCTIONS
		private void SetCustomPrismConstant(double dK)
		{
			string sCommand = "set/prism_cons/";
			// Values above zero get "+" and all others get "-". The magnitude has one decimal and
			// is zero-padded to 8 characters, e.g. 34.4 → "+000034.4".
			if (dK > 0)
				sCommand += "+";
			else
				sCommand += "-";
			sCommand += Math.Abs(dK).ToString("F1", Common.nfs.nfi).PadLeft(8, '0');
			SendConfigurationCommand(sCommand + Common.CR);
		}
		#endregion
		#endregion
	}
} //end namespace MIRITIA.Instruments.TPS
