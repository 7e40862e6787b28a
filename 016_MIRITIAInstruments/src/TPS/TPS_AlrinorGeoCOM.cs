/*
 * Drives a total station over a serial-style port using the GeoCOM text protocol: "%R1Q,..."
 * request strings go out and the comma-separated replies are checked for a return code. Connecting
 * probes the device, then reads instrument info and firmware numbers into fields that later pick
 * which reflector and prism commands to send. Settings, angle setting and measuring each pause the
 * polling timer and abort the port first, then restart polling, so timer requests never overlap a
 * command. The timer callback reads angles or the electronic bubble, plus the battery level when
 * asked, and keeps the shared current-angle, bubble and power fields up to date.
 */
using System;
using System.Timers;

using Android.Hardware.Usb;

using MIRITIA.Core;

namespace MIRITIA.Instruments.TPS
{
	/// <summary>
	/// Works through the port and settings inherited from TPSInstrument; every request ends with
	/// Core.Common.CR, and replies are read with the return code after the colon in the third
	/// field.
	/// </summary>
	public class TPS_AlrinorGeoCOM : TPSInstrument
	{
		/// <summary>
		/// Set by StopMeasure and checked inside the search and distance loops of Measure so those
		/// loops can end early.
		/// </summary>
		bool m_bStoppedMeasure;
		/// <summary>
		/// When true, SetCustomPrismConstant sends nothing; it starts false here and is not set
		/// true in this class.
		/// </summary>
		protected bool m_bFlexLinePlus;
		/// <summary>
		/// F1, F2 and F3 are the three firmware numbers from the 5034 reply; they start at 99999 so
		/// that a failed query passes the firmware test in SetPrismType.
		/// </summary>
		int m_iF1;
		int m_iF2;
		int m_iF3;
		/// <summary>
		/// True when the instrument name in the 5004 reply starts with "ZOOM25 or "ZOOM50 (quote
		/// included, as the reply sends it).
		/// </summary>
		bool m_bZoom25_50;
		/// <summary>
		/// Set by RequestTPSInfo; SetReflectorType uses it to choose between two sets of prism
		/// values.
		/// </summary>
		bool m_bTPS1100;

		/// <summary>
		/// Null when UpdateFrequency is zero or less, so every use checks for null; Interval is in
		/// milliseconds.
		/// </summary>
		System.Timers.Timer m_Timer;

		#region constructor & destructor

		public TPS_AlrinorGeoCOM(Android.Content.Context context, 
			InstrumentProfileTPS profile)
			: base(context, profile)
		{
			// For example, UpdateFrequency 500 makes Timer_Elapsed fire every 500 ms once
			// StartPolling enables the timer.
			if (profile.TPSSettings.UpdateFrequency > 0)
			{
				this.m_Timer = new System.Timers.Timer();
				this.m_Timer.Interval = profile.TPSSettings.UpdateFrequency;
				this.m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
			}
			else
				this.m_Timer = null;
			m_bStoppedMeasure = false;
			m_bFlexLinePlus = false;
			// Passive mode makes GetHAVA first try to read starred replies through
			// ReadMeasureData.
			this.m_tpsSettings.TPSSettings.PassiveMode = true;
			this.m_bTPS1100 = false;

			this.m_bZoom25_50 = false;

		}
		#endregion

		#region connection
		protected override void StartDeviceConnection()
		{
			//if not opened port, try open port
			//connect to device 
			this.m_bConnecting = true;
			// The 11004 probe is sent only after the port opens; a false send result leaves
			// m_bConnected false, so TPSNotFound is reported.
			this.m_bOpenPort = OpenPort();
			if (this.m_bOpenPort )
			{
				string sReceive;
				if ( this.m_port.SendCommand("%R1Q,11004:" + Core.Common.CR, out sReceive))
				{
					// RequestTPSInfo and CheckFirmwareVs must run here, before any settings are
					// sent, because SetReflectorType and SetPrismType read the fields they fill.
					this.RequestTPSInfo();
					this.m_bConnected = true;
					this.CheckFirmwareVs();

					this.TPSConnected("TPS Alrinor GeoCOM");
                    // The short timeout is set only after the handshake, so the probe and info
                    // requests still use the port's earlier timeout.
                    this.m_port.TimeoutLength = 2;
    
					DeviceConnectionCompleted();
				}
			}

			if ( this.m_bConnected == false )
				this.TPSNotFound();

			this.m_bConnecting = false;
		}

		public override void DisconnectDevice()
		{
			base.DisconnectDevice();
			// The timer is stopped as well as disconnected, so Timer_Elapsed does not keep sending
			// requests to a closed port.
			if (this.m_Timer != null)
				this.m_Timer.Stop();
			this.m_bConnecting = false;
			this.m_bConnected = false;
		}

		public override void DisposeDevice(bool bFinalDestroy)
		{
			base.DisposeDevice(bFinalDestroy);
		}
		#endregion

		private void CheckFirmwareVs()
		{
			// Reset before querying so a missing or short reply leaves the 99999 values, which
			// SetPrismType's firmware test treats as recent firmware.
			this.m_iF1 = 99999;
			this.m_iF2 = 99999;
			this.m_iF3 = 99999;
			
			string sReceive;
			if (m_port.SendCommand("%R1Q,5004:" + Core.Common.CR, out sReceive))
			{
				string[] sReceived = sReceive.Split(',');
				{
					// Only a reply of exactly four fields is used; the name in field 3 keeps its
					// leading quote, which is why the test includes the quote character.
					if (sReceived.Length == 4)
					{
						this.m_bZoom25_50 = ( sReceived[3].ToUpper().StartsWith("\"ZOOM25") ||
							sReceived[3].ToUpper().StartsWith("\"ZOOM50"));
					}
				}
			}

			if (m_port.SendCommand("%R1Q,5034:" + Core.Common.CR, out sReceive))
			{
				string[] sReceived = sReceive.Split(',');
				// A six-field reply carries major, minor and build numbers in fields 3 to 5; for
				// example fields "2","0","46" give F1=2, F2=0, F3=46.
				if (sReceived.Length == 6)
				{
					this.m_iF1 =  Core.Common.StringToInt( sReceived[3] );
					this.m_iF2 =  Core.Common.StringToInt( sReceived[4] );
					this.m_iF3 =  Core.Common.StringToInt( sReceived[5] );
				}
			}
		}

		protected void RequestTPSInfo()
		{
			int iReturnCode;
			string[] sReceivedValues;

			// Needs a successful send, a zero return code and at least five fields before field 3
			// is read.
			if ( this.SendCommand(
				"%R1Q,5035:" + Core.Common.CR, out iReturnCode, out sReceivedValues) && 
				iReturnCode == (int)TPSReturnCode.GRC_OK && 
				sReceivedValues.Length >= 5 )
			{
				iReturnCode = Core.Common.StringToInt( sReceivedValues[3] );
				// A value in field 3 of 8 or less marks the instrument as TPS1100; larger values
				// and failed requests leave the flag false.
				if (iReturnCode <= 8)
				{
					this.m_bTPS1100 = true;
				}
			}
		}

		#region settings

		/// <summary>
		/// The three stored flags are cleared before the matching commands are sent. SetEDMMode
		/// gets the mode already stored, so its inequality check fails and it sends nothing.
		/// </summary>
		protected override void ConfigureTPS()
		{
			//turn Laser Pointer Off
			this.m_tpsSettings.TPSSettings.LaserPointer = false;

			//turn NavLight Off
			this.m_tpsSettings.TPSSettings.NavLight = false;

			//turn Reticle Off
			this.m_tpsSettings.TPSSettings.Reticle = false;

			//set reflector type
			SetReflectorType(m_tpsSettings.TPSSettings.ReflectorType);

			//set EDM Mode
			SetEDMMode(m_tpsSettings.TPSSettings.EDMMode);

			
			SetLaserPointer(false);
			SetNavLight(false);
			SetReticle( false );
		}

		public override void SetEDMMode(TPSEDMMode mode)
		{
			// Nothing is sent when the mode is unchanged.
			if (mode != this.m_tpsSettings.TPSSettings.EDMMode)
			{
				base.SetEDMMode(mode);

				//if reflector mode is prism -> resend reflector type command
				if (this.m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism)
					SetReflectorType(this.m_tpsSettings.TPSSettings.ReflectorType);
			}
		}

		public override void SetReflectorType(TPSReflectorType mode)
		{
			base.SetReflectorType(mode);
			// Polling is stopped and the port aborted so a pending timer request does not mix with
			// these replies; polling restarts only if it was running.
			bool bPollingActive = this.PollingActive();
			if (bPollingActive)
			{
				this.StopPolling();
				this.m_port.Abort();
			}

			if (mode == TPSReflectorType.Prism)
			{
				// The value sent depends on both the model flag and the EDM mode: TPS1100 sends 2
				// in Fast mode and 0 otherwise, and other models send 3 and 2.
				if (this.m_bTPS1100)
				{
					if (this.m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Fast)
						SendConfigurationCommand("%R1Q,2020:2" + Core.Common.CR);
					else
						SendConfigurationCommand("%R1Q,2020:0" + Core.Common.CR);
				}
				else
				{
					if (this.m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Fast)
						SendConfigurationCommand("%R1Q,2020:3" + Core.Common.CR);
					else
						SendConfigurationCommand("%R1Q,2020:2" + Core.Common.CR);
				}
			}
			else if (mode == TPSReflectorType.ReflectorLess)
				//ReflectorLess
				SendConfigurationCommand("%R1Q,2020:5" + Core.Common.CR);
			else if (mode == TPSReflectorType.ReflectorLongRange)
				//ReflectorLongRange
				SendConfigurationCommand("SET/161/6" + Core.Common.CR);
			else if (mode == TPSReflectorType.Tape)
				SendConfigurationCommand("%R1Q,2020:1" + Core.Common.CR);
			// Runs after the reflector command because it reads the reflector type and target
			// settings to choose the prism command.
			this.SetPrismType();
			if (bPollingActive)
				this.StartPolling();
		}

		/// <summary>
		/// Sends one prism command per reflector type, and for custom cases a constant through
		/// SetCustomPrismConstant. Reflector types not listed here send nothing.
		/// </summary>
		private void SetPrismType()
		{
			string sCommand;

			if (this.m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Prism ||
				this.m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange)
			{
				if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism)
					sCommand = "%R1Q,17008:1";
				else if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism360)
					sCommand = "%R1Q,17008:7";
				else if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.Prism360)
					sCommand = "%R1Q,17008:3";
				else if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344)
					sCommand = "%R1Q,17008:9";
				else if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom)
					sCommand = "%R1Q,17008:9";
				else
					sCommand = "%R1Q,17008:0";

				SendConfigurationCommand(sCommand + Core.Common.CR);

				// MiniPrism344 and Custom both use value 9 and are then followed by an explicit
				// constant: 34.4 for MiniPrism344, or the user's constant.
				if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.MiniPrism344)
					this.SetCustomPrismConstant(34.4);
				else if (this.m_tpsSettings.TargetIR.PrismType == TPSPrismType.Custom)
					this.SetCustomPrismConstant(this.m_tpsSettings.TargetIR.PrismConstant);
			}
			else if (this.m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
			{
				// A nonzero reflectorless constant always wins over the firmware test below.
				if (m_tpsSettings.TargetRL.PrismConstant != 0)
				{
					sCommand = "%R1Q,17008:9";
					SendConfigurationCommand(sCommand + Core.Common.CR);
					this.SetCustomPrismConstant(m_tpsSettings.TargetRL.PrismConstant);
				}
				else if (m_bZoom25_50 || m_iF1 > 2 || (m_iF1 == 2 && m_iF2 > 0) || (m_iF1 == 2 && m_iF2 == 0 && m_iF3 >= 46))
				{
					//zoom 2.5/5.0      
					//1.0.0    902-  45 (uscita 8/99)
					//1.2.0    912-  63
					//1.2.0    929-  60
					//2.1.0    954-  46 (uscita 8/99)
					//2.21.0   955-  45 (uscita 8/99)
					//3.30.0   956-  45 (uscita 8/99)
					//3.40.0   963-  45 (uscita 10/99)
					//3.50.0   970-  45 (uscita 12/99)
					//3.50.0   970-  65 ZOOM52 & Zoom25 uscita 12/99
					//4.1.0    979-  65 uscita 1/2000
					//4.14.0   987-  65
					//4.14.0   997-7
					//4.5.0    998-  65
					;
				}
				else
				{
					sCommand = "%R1Q,17008:9";
					SendConfigurationCommand(sCommand + Core.Common.CR);
					this.SetCustomPrismConstant(34.4);
				}
			}
			else if (this.m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape)
			{
				// A tape target with constant 0 sends the 17030 command with "None" instead of a
				// custom constant.
				if (m_tpsSettings.TargetTape.PrismConstant != 0)
				{
					sCommand = "%R1Q,17008:9";
					SendConfigurationCommand(sCommand + Core.Common.CR);
					this.SetCustomPrismConstant(m_tpsSettings.TargetTape.PrismConstant);
				}
				else
				{
					sCommand = "%R1Q,17030:2,\"None\"";
					SendConfigurationCommand(sCommand + Core.Common.CR);
				}
			}
		}

		public override void SetLaserPointer(bool bValue)
		{
			base.SetLaserPointer(bValue);
			// Stops polling and aborts the port before sending, then restarts polling, like the
			// other setters.
			bool bPollingActive = this.PollingActive();
			if (bPollingActive)
			{
				this.StopPolling();
				this.m_port.Abort();
			}
			if (bValue)
				//LaserPointer on
				SendConfigurationCommand("%R1Q,1004:1" + Core.Common.CR);
			else
				//LaserPointer off
				SendConfigurationCommand("%R1Q,1004:0" + Core.Common.CR);
			if (bPollingActive)
				this.StartPolling();
		}

		public override void SetNavLight(bool bValue)
		{
			base.SetNavLight(bValue);
			bool bPollingActive = this.PollingActive();
			if (bPollingActive)
			{
				this.StopPolling();
				this.m_port.Abort();
			}
			if (bValue)
				SendConfigurationCommand("%R1Q,1059:3" + Core.Common.CR);
			else
				SendConfigurationCommand("%R1Q,1059:0" + Core.Common.CR);
			if (bPollingActive)
				this.StartPolling();
		}
		#endregion

		#region laser plummet
		/// <summary>
		/// Unlike the other setters, this does not pause polling, so SendConfigurationCommand may
		/// send without waiting for a reply.
		/// </summary>
		public override void SetLaserPlummet(bool bValue)
		{
			if (bValue)
				SendConfigurationCommand("SET/102/1" + Core.Common.CR);
			else
				SendConfigurationCommand("SET/102/0" + Core.Common.CR);
		}
		#endregion

		#region set HA
		protected override bool SetHA(double dHorizAngle)
		{
			bool bPollingActive = this.PollingActive();
			if (bPollingActive)
			{
				this.StopPolling();
				this.m_port.Abort();
			}
			bool bReturn = false;
			
			// The target is first normalised by AdjustAngle. The tolerance 0.0013888... degrees
			// equals 5 arc seconds, about 2.42e-5 radians.
			dHorizAngle = Core.Maths.AdjustAngle(dHorizAngle, AngleType.atRadians);
			double dTolerance = Core.Maths.DegreesToRadians(0.001388888888888889);

			// Up to three attempts; a successful check breaks out before the 100 ms sleep, so only
			// failed attempts wait.
			for (int i = 0; i < 3; i++)
			{
				int iReturnCode;
				string[] sReceivedValues;
				// The angle is sent in radians with nine decimals through the shared number
				// format.
				string sMsg = "%R1Q,2113:" + dHorizAngle.ToString("F9", Common.nfs.nfi) + Core.Common.CR;
				if (this.SendCommand(sMsg, out iReturnCode, out sReceivedValues) && 
					iReturnCode == (int)TPSReturnCode.GRC_OK)
				{
					TPSMeasureResult measureResult = this.GetHAVA(true);
					if (measureResult == TPSMeasureResult.OK)
					{
						// Both angles are moved into the -pi..pi range before comparing, so a
						// target of 0 and a reading of 6.28318 (just under 2*pi) become 0 and
						// about -0.00001 and pass the check.
						if (dHorizAngle > System.Math.PI)
							dHorizAngle -= 2 * System.Math.PI;
						double dCurrHA = this.m_dCurrentHA.Value;
						if (dCurrHA > System.Math.PI)
							dCurrHA -= 2 * System.Math.PI;

						if (System.Math.Abs(dHorizAngle - dCurrHA) <= dTolerance)
						{
							bReturn = true;
							break;
						}
					}
				}
				System.Threading.Thread.Sleep(100);
			}
			if (bPollingActive)
				this.StartPolling();
			return bReturn;
		}
		#endregion

		#region Special Functions

		public override bool SupportEBubble
		{
			get
			{
				return true;
			}
		}

		public override bool SupportSwitchOFF
		{
			get
			{
				return true;
			}
		}

		public override bool SupportNavLight
		{
			get
			{
				return true;
			}
		}

		public override void SwitchOFF()
		{
			// Polling is stopped and not restarted, since the instrument is being switched off.
			this.StopPolling();
			this.m_port.Abort();
			SendConfigurationCommand("%R1Q,112:0" + Core.Common.CR);
		}
		#endregion

		#region measure
		protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
		{
			int iReturnCode = 0;
			TPSMeasureResult measureResult = TPSMeasureResult.CommunicationError;

 			// Outputs default to zero with no distance so every failure path returns defined
 			// values.
 			dHorizAngle = 0;
			dVertAngle = 0;
			dSlopeDist.IsValue = false;
			dSlopeDist.Value = 0;

			bool bPollingActive = this.PollingActive();
			if ( bPollingActive )
			{
				this.StopPolling();
				this.m_port.Abort();
			}
			try
			{
				//measure dist
				if ( bMeasureDist)
				{
					string sReceived;
					//signal=0 ->  360=>          signal=255<- 360
					//            10                      7
					//signal=0 ->  360prism=>1500 <-signal=255
					//           100                      95
					//signal=0 ->  miniprism=>500 <-signal=255
					//           100                      97
					//signal=0 ->  roundprism=>12000 <-signal=255
					//            97                      93

					if (this.m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
					{
						string sMsg;
						if (m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess ||
							m_tpsSettings.TPSSettings.ReflectorType == TPSReflectorType.Tape )
							sMsg = "%R1Q,2008:10,1";
						else
							sMsg = "%R1Q,2008:8,1";

						if (m_port.SendCommand(sMsg + Core.Common.CR, out sReceived))
						{
							measureResult = TPSMeasureResult.OK;
						}
					}
					else
					{
						int iStatus = 0;
						m_bStoppedMeasure = false;
						// The search runs only when the instrument has ATR, ATR is enabled and the
						// reflector is not reflectorless; the timeout is raised to 60 during the
						// search.
						if (this.m_bATR && m_tpsSettings.TPSSettings.ATRState && 
							m_tpsSettings.TPSSettings.ReflectorType != TPSReflectorType.ReflectorLess)
						{
							//no gsi command for ATR.(gpAPI.c) 
							this.m_port.SetTimeoutTemporary(60);
							//1 "0.02"  2 "0.04" 3 "0.08" 4 "0.17" 5 "0.34" 6 "0.68" 7 "1.36"
							double dSearchArea = 0.04;
							string sMsg;
							string[] sSearchValues;
							// The search area doubles after each failed try: 0.04, 0.08, then
							// 0.16, formatted with two decimals. The loop ends early on a zero
							// status or a stop request.
							for (int i = 0; i < 3; i++)
							{
								sMsg = dSearchArea.ToString("F2", Common.nfs.nfi);
								SendCommand("%R1Q,9037:" + sMsg + "," + sMsg + ",0" + Core.Common.CR, out iStatus, out sSearchValues);
								if (iStatus == (int)TPSReturnCode.GRC_OK || this.m_bStoppedMeasure)
									break;
								dSearchArea *= 2;
							}
							// The timeout is restored here.
							this.m_port.ResetTimeout();
						}

						// A stop during the search skips the distance command entirely.
						if (this.m_bStoppedMeasure)
							measureResult = TPSMeasureResult.CommunicationError;
						else if (m_port.SendCommand("%R1Q,2008:1,1" + Core.Common.CR, out sReceived))
						{
							//if ATR returns a valid answer , all is done, otherwise look for e-bubble error, timeout .....
							m_bStoppedMeasure = false;
							// Polls for a result up to 30 times. Each reply must have exactly six
							// fields: return code in field 2, then HA, VA and slope distance in
							// fields 3 to 5.
							for (int i = 0; i < 30; i++)
							{
								if (this.m_bStoppedMeasure)
								{
									measureResult = TPSMeasureResult.CommunicationError;
									iReturnCode = (int)TPSReturnCode.GRC_OK;
									break;
								}
								string sReceive;
								if (m_port.SendCommand( "%R1Q,2108:1000,1" + Core.Common.CR, out sReceive))
								{
									sReceive = sReceive.Trim();
									string[] sReceived2 = sReceive.Split(',');
									if (sReceived2.Length == 6)
									{
										int iColon = sReceived2[2].IndexOf(":");
										iReturnCode = Core.Common.StringToInt(sReceived2[2].Substring(iColon + 1));
										if (iReturnCode == (int)TPSReturnCode.GRC_OK)
										{
											bool bIsValue;
											this.m_dCurrentHA.Value = Core.Common.StringToDouble(sReceived2[3], out bIsValue);
											// IsValue is set to the negation of the flag
											// StringToDouble reports, the same pattern used for
											// every parsed number in this class.
											this.m_dCurrentHA.IsValue = !bIsValue;
											this.m_dCurrentVA.Value = Core.Common.StringToDouble(sReceived2[4], out bIsValue);
											this.m_dCurrentVA.IsValue = !bIsValue;
											// CheckVA runs before the vertical angle is copied to
											// the output, so the output gets the value after
											// CheckVA.
											CheckVA();
											this.m_currentAngleStatus = TPSMeasureResult.OK;
											dSlopeDist.Value = Core.Common.StringToDouble(sReceived2[5], out bIsValue);
											dSlopeDist.IsValue = !bIsValue;
											dHorizAngle = this.m_dCurrentHA.Value;
											dVertAngle = this.m_dCurrentVA.Value;
											measureResult = TPSMeasureResult.OK;
											m_port.SendCommand("BEEP/2" + Common.CR);
											break;
										}
										else if (iReturnCode == (int)TPSReturnCode.GRC_TPS_ABS_NOT_ACTIVE)
										{
											// This code means try again; only the last of the 30
											// polls turns it into an EDM error.
											if (i == 29)
												measureResult = TPSMeasureResult.EDMError;
											continue;
										}
										else if (iReturnCode == (int)TPSReturnCode.GRC_TPS_ATR_NOT_READY) 
										{
											measureResult = TPSMeasureResult.EDMError;
											break;
										}
										else if (iReturnCode == (int)TPSReturnCode.GRC_TPS_AUTO_INCLINE_ERROR || 
											iReturnCode == (int)TPSReturnCode.GRC_TPS_INCL_ERROR)
										{
											this.m_currentAngleStatus = TPSMeasureResult.LevelError;
											measureResult = TPSMeasureResult.LevelError;
											break;
										}
										else
											break;
									}
									else
										measureResult = TPSMeasureResult.CommunicationError ;
								}
								else
								{
									// A failed send marks Timeout and the loop still tries again;
									// the last poll decides the result if no break occurs.
									measureResult = TPSMeasureResult.Timeout;
								}
							}
						}
						else
							measureResult = TPSMeasureResult.Timeout;
					}
				}
				else
				{
					//get hor. angle and vert. angle
					measureResult = GetHAVA( true );
					if ( measureResult == TPSMeasureResult.OK)
					{
						dHorizAngle = this.m_dCurrentHA.Value;
						dVertAngle = this.m_dCurrentVA.Value;
					}
				}
			}
			catch
			{
				measureResult = TPSMeasureResult.CommunicationError;
			}
			if ( bShowMsg && measureResult != TPSMeasureResult.OK)
				ShowMeasureError(measureResult, iReturnCode);
			if (bPollingActive)
				this.StartPolling();
			return measureResult == TPSMeasureResult.OK;
		}

		public override void StopMeasure()
		{
			//cancel ATR
			this.m_port.Abort();
			m_port.SendCommand("%R1Q,2008:0" + Core.Common.CR);
			m_bStoppedMeasure = true;
			this.m_bIsMeasuring = false;
		}

		/// <summary>
		/// Returns the stored angle status; when the port is busy nothing is sent and the previous
		/// status is returned unchanged.
		/// </summary>
		protected TPSMeasureResult GetHAVA( bool bAccurate )
		{
			if (!this.m_port.IsBusy)
			{
				string sReceive;
				string sCommand = "";
				// Chooses one of three commands: the running-measurement poll in Continuous mode
				// while measuring and not accurate, the 2003 command when accurate, otherwise the
				// quick 2107 command.
				if ((this.m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous) &&
					this.m_bIsMeasuring && !bAccurate )
					sCommand = "%R1Q,2108:1000,1";
				else if ( bAccurate )
					// Direct measure(without new distance measurement)
					//<- %R1Q,2003:WAIT,EC,HAR,VAR,SDR<CR><LF> 
					sCommand = "%R1Q,2003:1";
				else
					//quick angle (inaccurate)
					//<- %R1Q,2107:WAIT,RC,HAR,VAR,TIME_MSEC<CR><LF>
					sCommand = "%R1Q,2107:1";

				if ( this.m_port.SendCommand( sCommand + Core.Common.CR, 
					out sReceive) )
				{
					bool bCheckData = true;
					sReceive = sReceive.Trim();
					if (this.m_tpsSettings.TPSSettings.PassiveMode )
					{
						// A starred reply is parsed by ReadMeasureData; if that succeeds the comma
						// parsing below is skipped.
						if ( sReceive.IndexOf('*') >= 0)
						{
							if (this.ReadMeasureData(sReceive))
							{
								//ReadMeasureData sets  this.m_dCurrentHA,  this.m_dCurrentVA, this.m_dLastSD
								//if data are read , no need to send the command to the device
								m_currentAngleStatus = TPSMeasureResult.OK ;
								bCheckData = false;
							}
						}
					}

					if (bCheckData)
					{
						sReceive = sReceive.Trim();
						string[] sReceived = sReceive.Split(',');
						if (sReceived.Length >= 5)
						{
							int iColon = sReceived[2].IndexOf(":");
							int iReturnCode = Core.Common.StringToInt(sReceived[2].Substring(iColon + 1));
							if (iReturnCode == (int)TPSReturnCode.GRC_TPS_AUTO_INCLINE_ERROR || iReturnCode == (int)TPSReturnCode.GRC_TPS_INCL_ERROR)
								m_currentAngleStatus = TPSMeasureResult.LevelError;
							else if (iReturnCode == (int)TPSReturnCode.GRC_OK ||
								(iReturnCode == (int)TPSReturnCode.GRC_TPS_MEAS_ANG_NOT_DONE && !bAccurate))
								//no accurate angle
								m_currentAngleStatus = TPSMeasureResult.OK;
							else
								m_currentAngleStatus = TPSMeasureResult.CommunicationError;

							if (m_currentAngleStatus == TPSMeasureResult.OK)
							{
								//read Ha and Va
								bool bIsValue;
								this.m_dCurrentHA.Value = Core.Common.StringToDouble(sReceived[3], out bIsValue);
								this.m_dCurrentHA.IsValue = !bIsValue;
								this.m_dCurrentVA.Value = Core.Common.StringToDouble(sReceived[4], out bIsValue);
								this.m_dCurrentVA.IsValue = !bIsValue;
								CheckVA();
								m_currentAngleStatus = TPSMeasureResult.OK;
								// A sixth field is read as slope distance only when exactly six
								// fields arrive.
								if (sReceived.Length == 6)
								{
									this.m_dLastSD.Value = Core.Common.StringToDouble(sReceived[5], out bIsValue);
									this.m_dLastSD.IsValue = !bIsValue;
								}
							}
						} 
						else
							m_currentAngleStatus = TPSMeasureResult.CommunicationError;
					}
				}
				else
					m_currentAngleStatus = TPSMeasureResult.Timeout;

				// On any failure the current angles are cleared, and the last distance too in
				// Continuous mode, so stale values are not shown.
				if (m_currentAngleStatus != TPSMeasureResult.OK)
				{
					this.m_dCurrentHA.Value = 0;
					this.m_dCurrentHA.IsValue = false;
					this.m_dCurrentVA.Value = 0;
					this.m_dCurrentVA.IsValue = false;
					if (this.m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
					{
						this.m_dLastSD.Value = 0;
						this.m_dLastSD.IsValue = false;
					}
				}
			}
			return m_currentAngleStatus;
		}

		private TPSMeasureResult GetEBubble()
		{
			//<- %R1Q,2003:WAIT,EC,HAR,VAR,SDR<CR><LF> 
			string sReceive = "";
			TPSMeasureResult measureResult = TPSMeasureResult.OK;
			// Reads the bubble from the same 2003 reply, which must have at least nine fields; Y
			// comes from field 7 and X from field 8.
			if (this.m_port.SendCommand("%R1Q,2003:1" + Core.Common.CR, out sReceive))
			{
				sReceive = sReceive.Trim();
				string[] sReceived = sReceive.Split(',');
				if (sReceived.Length >= 9)
				{
					int iColon = sReceived[2].IndexOf(":");
					int iReturnCode = Core.Common.StringToInt(sReceived[2].Substring(iColon + 1));
					if (iReturnCode == (int)TPSReturnCode.GRC_TPS_AUTO_INCLINE_ERROR ||
						iReturnCode == (int)TPSReturnCode.GRC_TPS_INCL_ERROR_NOT_USEABLE)
						measureResult = TPSMeasureResult.LevelError;
					else if (iReturnCode == (int)TPSReturnCode.GRC_OK
						|| iReturnCode == (int)TPSReturnCode.GRC_TPS_MEAS_ANG_NOT_DONE)
						measureResult = TPSMeasureResult.OK;
					else
						measureResult = TPSMeasureResult.CommunicationError;
					if (measureResult == TPSMeasureResult.OK)
					{
						//read only eBubble
						bool bIsValue;
						this.m_dCurrentBubbleY.Value = Core.Common.StringToDouble(sReceived[7], out bIsValue);
						this.m_dCurrentBubbleY.IsValue = !bIsValue;
						this.m_dCurrentBubbleX.Value = Core.Common.StringToDouble(sReceived[8], out bIsValue);
						this.m_dCurrentBubbleX.IsValue = !bIsValue;
					}
				} 
				else
					measureResult = TPSMeasureResult.CommunicationError;
			}
			if (measureResult != TPSMeasureResult.OK)
			{
				this.m_dCurrentBubbleX.Value = 0;
				this.m_dCurrentBubbleX.IsValue = false;
				this.m_dCurrentBubbleY.Value = 0;
				this.m_dCurrentBubbleY.IsValue = false;
			}
			// The value returned is the stored angle status from GetHAVA or Measure, not the
			// bubble result computed above.
			return this.m_currentAngleStatus;
		}
		#endregion

		#region reading passive mode
		protected override bool ReadPassiveMeasureData(string sData,
			out double dHA, out double dVA, out XDouble dSD)
		{
			bool bHorizAngle = false;
			bool bVertAngle = false;
			dHA = 0;
			dVA = 0;
			dSD.IsValue = false;
			dSD.Value = 0;

			// Splits the passive data on spaces into GSI words: a word starting with 21 gives HA,
			// 22 gives VA and 31 gives slope distance, and words of two characters or fewer are
			// skipped.
			string[] sGSIs = sData.Split(' ');
			for (int i = 0; i < sGSIs.Length; i++)
			{
				if (sGSIs[i].Length > 2)
				{
					if (sGSIs[i].Substring(0, 2) == "21")
					{
						dHA = Core.MathsTopo.ReadGSIValue(sGSIs[i]);
						bHorizAngle = true;
					}
					else if (sGSIs[i].Substring(0, 2) == "22")
					{
						dVA = Core.MathsTopo.ReadGSIValue(sGSIs[i]);
						bVertAngle = true;
					}
					else if (sGSIs[i].Substring(0, 2) == "31")
					{
						dSD.Value = Core.MathsTopo.ReadGSIValue(sGSIs[i]);
						dSD.IsValue = true;
					}
				}
			}

			// True only when all three values were found; later words with the same prefix
			// overwrite earlier ones.
			return bHorizAngle && bVertAngle != false && dSD.IsValue;
		}
		#endregion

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

		private bool GetPowerLevel()
		{
			bool bPollingActive = this.PollingActive();
			if (bPollingActive)
			{
				this.StopPolling();
				this.m_port.Abort();
			}
			bool bReturn = false;
			// 255 marks no known level and stays set if the query fails. A success needs return
			// code OK, sleep mode or sensor mode plus a fourth field, and clears the check-power
			// flag.
			this.m_currentPowerLevel = 255;
			string sReceive;
			if (this.m_port.SendCommand("%R1Q,5039:" + Core.Common.CR, out sReceive))
			{
				sReceive = sReceive.Trim();
				string[] sReceived = sReceive.Split(',');
				if (sReceived.Length >= 3)
				{
					int iColon = sReceived[2].IndexOf(":");
					int iReturnCode = Core.Common.StringToInt(sReceived[2].Substring(iColon + 1));
					if (iReturnCode == (int)TPSReturnCode.GRC_OK || iReturnCode == (int)TPSReturnCode.GRC_TPS_IN_SLEEP_MODE ||
						iReturnCode == (int)TPSReturnCode.GRC_TPS_IN_SENSOR_MODE)
					{
						if (sReceived.Length > 3)
						{
							this.m_currentPowerLevel = (byte)Core.Common.StringToInt(sReceived[3]);
							m_bCheckPowerLevel = false;
							bReturn = true;
						}
					}
				}
			}
			if (bPollingActive)
				this.StartPolling();
			return bReturn;
		}

		public override bool GetBatteryLevels(out byte iPrevBatteryLifePercent)
		{
			// Does not query the device; it asks the next timer tick to fetch the level and
			// returns the cached value, false while the level is still 255.
			this.m_bCheckPowerLevel = true;
			if (this.m_currentPowerLevel != 255)
			{
				iPrevBatteryLifePercent = this.m_currentPowerLevel;
				return true;
			}
			iPrevBatteryLifePercent = 0;
			return false;
		}

		public override bool GetReceiverInfo(System.Collections.Generic.List<string> lstInfo)
		{
			//Battery
			//Name
			//Serial Number
			//Firmware version
			lstInfo.Clear();
			bool bReturn = false;
			bool bPollingActive = this.PollingActive();
			if (bPollingActive)
			{
				this.StopPolling();
				this.m_port.Abort();
			}
			try
			{
				if (this.GetPowerLevel())
				{
					// Each item is a "label|value" string; the name has its quotes removed and the
					// firmware fields are joined as "a.b.c".
					lstInfo.Add("Battery|" + this.m_currentPowerLevel.ToString() + "%");
					lstInfo.Add("");
				}
				int iReturnCode;
				string[] sReceivedValues;

				if (this.SendCommand(
					"%R1Q,5004:" + Core.Common.CR, out iReturnCode, out sReceivedValues) && 
					iReturnCode == (int)TPSReturnCode.GRC_OK && 
					sReceivedValues.Length >= 4 )
				{
					lstInfo.Add("Instrum.Name|" + sReceivedValues[3].Replace("\"", ""));
				}

				if (this.SendCommand(
					"%R1Q,5003:" + Core.Common.CR, out iReturnCode, out sReceivedValues) && 
					iReturnCode == (int)TPSReturnCode.GRC_OK && 
					sReceivedValues.Length >= 4 )
				{
					lstInfo.Add("Serial Number|" + sReceivedValues[3]);
				}

				if (this.SendCommand(
					"%R1Q,5034:" + Core.Common.CR, out iReturnCode, out sReceivedValues) && 
					iReturnCode == (int)TPSReturnCode.GRC_OK && 
					sReceivedValues.Length >= 6 )
				{
					lstInfo.Add("Firmware vers.|" + sReceivedValues[3] + "." + 
						sReceivedValues[4] + "." + sReceivedValues[5]);
				}
			}
			finally
			{
				// Polling is restarted in finally so an exception in any query still resumes it.
				if (bPollingActive)
					this.StartPolling();
			}
			return bReturn;
		}

		#region polling

		public override void StartPolling()
		{
			base.StartPolling();
			// Without a timer only the base polling starts and m_bPollingActive stays as it was.
			if (this.m_Timer != null && this.m_Timer.Interval > 0)
			{
				m_bPollingActive = true;
				this.m_Timer.Enabled = true;
			}
		}

		public override void StopPolling()
		{
			m_bPollingActive = false;
			if (this.m_Timer != null)
				this.m_Timer.Enabled = false;
			base.StopPolling();
		}

		/// <summary>
		/// Runs on each timer tick, on a thread-pool thread with System.Timers.Timer. It reads
		/// either the bubble or the quick angles, then the power level only when GetBatteryLevels
		/// asked for it.
		/// </summary>
		void Timer_Elapsed( object sender, ElapsedEventArgs e)
		{
			if (this.m_bPollingEBubble)
				//this is more fast
				GetEBubble();
			else
				//this is more slow
				GetHAVA(false);
			if (this.m_bCheckPowerLevel)
				this.GetPowerLevel();
		}
		#endregion

		#region support methods

		protected void SendConfigurationCommand(string sCommand)
		{
			// While polling is active the command is sent without reading a reply; otherwise the
			// reply is awaited and ignored.
			if (this.m_bPollingActive)
				this.m_port.SendCommand(sCommand);
			else
			{
				string sReceived;
				this.m_port.SendCommand(sCommand, out sReceived);
			}
		}

		private void SetCustomPrismConstant(double dK)
		{
			// Builds "PUT/58..16", a sign, ten times the constant padded to eight digits, and a
			// trailing space; for example 17.5 gives "PUT/58..16+00000175 " and -2.0 gives
			// "PUT/58..16-00000020 ". Zero gets the minus sign.
			if ( !this.m_bFlexLinePlus)
			{
				string sCommand = "PUT/58..16";
				if ( dK > 0)
					sCommand += "+";
				else
					sCommand += "-";
				sCommand += (System.Math.Abs(dK) * 10).ToString(Common.nfs.nfi).PadLeft(8, '0');
				sCommand += " ";
				SendConfigurationCommand(sCommand + Core.Common.CR);
			}
		}

		/// <summary>
		/// Splits the trimmed reply on commas and reads the return code after the colon in field 2;
		/// for a field "0:0" the code is 0. With no colon the whole field is parsed. Returns false,
		/// with code -1, when the send fails or fewer than three fields arrive.
		/// </summary>
		protected bool SendCommand(string sCommand, out int iRC, out string[] sValue)
		{
			bool bReturn = false;
			iRC = -1;
			sValue = null;
			string sReceived;
			if (this.m_port.SendCommand(sCommand, out sReceived))
			{
				sReceived = sReceived.Trim();
				sValue = sReceived.Split(',');
				if ( sValue.Length  >= 3)
				{
					int iColon = sValue[2].IndexOf(":");
					iRC = Core.Common.StringToInt(sValue[2].Substring(iColon + 1));
					bReturn = true;
				}
			}
			return bReturn;
		}
		#endregion
	}
}
