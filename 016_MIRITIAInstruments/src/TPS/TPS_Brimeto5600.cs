using System;
using MIRITIA.Core;
using System.Timers;
using Android.Content;
using System.Threading;

namespace MIRITIA.Instruments.TPS
{
	/// <summary>
	/// Driver class for the TPS Brimeto 5600.
	/// </summary>
	public class TPS_Brimeto5600: TPSInstrument
	{
		private System.Timers.Timer m_Timer;

		private bool m_bStoppedMeasure;

		/// <summary>
		/// Initializes a new instance of the <see cref="TPS_Brimeto5600"/> class.
		/// </summary>
		/// <param name="context">Android context.</param>
		/// <param name="profile">Instrument profile.</param>
		public TPS_Brimeto5600(Context context, InstrumentProfileTPS profile) : base(context, profile)
		{
			// A zero or negative update frequency leaves the timer null, so StartPolling never
			// enables polling for this instrument.
			if (profile.TPSSettings.UpdateFrequency > 0)
			{
				m_Timer = new System.Timers.Timer();
				m_Timer.Interval = profile.TPSSettings.UpdateFrequency;
				m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
			}
			else
				m_Timer = null;
			// Replies from this instrument are taken as complete when the port sees the '>'
			// character.
			m_sEndAnswer = "" + '>';
			m_bStoppedMeasure = false;
			// This driver always works in passive mode and always reports itself as motorized,
			// whatever the profile says.
			m_tpsSettings.TPSSettings.PassiveMode = true;
			m_bMotorized = true;
		}

		/// <summary>
		/// Actions to do after a connect command and open port,
		/// set this.ConnectionResult = TPSConnectionResult.NotOpenPort if no port, 
		/// TPSConnectionResult.NotFound if wrong device or TPSConnectionResult.OK if all ok.
		/// </summary>
		protected override void StartDeviceConnection()
		{
			m_bConnecting = true;
			m_bOpenPort = OpenPort();
			if (m_bOpenPort)
			{
				string sAnswer;
				// A bare carriage return works as the presence probe; only a reply to it marks the
				// device as connected.
				if (m_port.SendCommand(Common.CR, out sAnswer))
				{
					m_bConnected = true;
					TPSConnected("TPS Brimeto 5600");
					// The shorter timeout is set only after the probe, so the first answer still
					// gets the port's default wait.
					m_port.TimeoutLength = 2;
					DeviceConnectionCompleted();
				}
			}
			// Both a port that failed to open and a probe without a reply end up here as not
			// found.
			if (!m_bConnected)
			{
				TPSNotFound();
			}
			m_bConnecting = false;
		}

		/// <summary>
		/// Disconnect the device.
		/// </summary>
		public override void DisconnectDevice()
		{
			base.DisconnectDevice();
			// The timer is only created for a positive update frequency, hence the null check.
			if (m_Timer != null)
				m_Timer.Stop();
			m_bConnecting = false;
			m_bConnected = false;
		}

		/// <summary>
		/// Destroys the device and deletes all the data, all settings will be lost.
		/// </summary>
		/// <param name="bFinalDestroy">If it's the instrument is being destroyed (app ended).</param>
		public override void DisposeDevice(bool bFinalDestroy)
		{
			base.DisposeDevice(bFinalDestroy);
		}



		//***********************************************COMMAND SENDING******************************************



		/// <summary>
		/// Configure zoom and reflector and laserpointer type.
		/// </summary>
		protected override void ConfigureTPS()
		{
			m_tpsSettings.TPSSettings.LaserPointer = false;
			m_tpsSettings.TPSSettings.NavLight = false;
			m_tpsSettings.TPSSettings.Reticle = false;
			SetReflectorType(m_tpsSettings.TPSSettings.ReflectorType);
			SetEDMMode(m_tpsSettings.TPSSettings.EDMMode);
			SetLaserPointer(false);
			SetNavLight(false);
			SetReticle(false);
		}

		/// <summary>
		/// Changes the EDM mode (Single, Continuous...).
		/// </summary>
		/// <param name="mode">EDM mode.</param>
		public override void SetEDMMode(TPSEDMMode mode)
		{
			base.SetEDMMode(mode);
		}

		/// <summary>
		/// Changes the reflector type.
		/// </summary>
		/// <param name="mode">Reflector type.</param>
		public override void SetReflectorType(TPSReflectorType mode)
		{
			base.SetReflectorType(mode);
		}

		/// <summary>
		/// Changes the laser pointer value.
		/// </summary>
		/// <param name="bValue">True for laser pointer on.</param>
		public override void SetLaserPointer(bool bValue)
		{
			base.SetLaserPointer(bValue);
		}

		/// <summary>
		/// Changes the laser plummet value.
		/// </summary>
		/// <param name="bValue">True to turn laser plummet on.</param>
		public override void SetLaserPlummet(bool bValue)
		{
		}

		/// <summary>
		/// Changes the horizontal angle of the TPS.
		/// Set this.CurrentStatus = TPSMeasureResult.OK or TPSMeasureResult.Busy or TPSMeasureResult.CommunicationError
		/// </summary>
		/// <param name="dHorizAngle">Horizontal angle to set.</param>
		/// <returns>True if the horizontal angle changed ok.</returns>
		protected override bool SetHA(double dHorizAngle)
		{
			bool bOk;
			string sAnswer;
			// Polling is paused and the pending port read aborted so the timer's RG request cannot
			// interleave with this command; it is resumed at the end only if it was running
			// before.
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			// The angle is normalised to the positive clockwise range before conversion, so
			// negative inputs are never sent.
			dHorizAngle = Maths.AdjustAngle(dHorizAngle, AngleType.atRadians);
			// Radians become grads with four decimals, e.g. PI/2 gives 100.0000; the invariant
			// number format keeps a '.' decimal separator whatever the tablet locale.
			if (m_port.SendCommand("WG,21=" + (dHorizAngle * 200.0 / Math.PI).ToString("F4", Common.nfs.nfi) + Common.CR,
																																							out sAnswer))
				bOk = true;	// "OK:"
			else
				bOk = false;
			if (bPolling)
				StartPolling();
			return bOk;
		}

		/// <summary>
		/// Performs a measure.
		/// </summary>
		/// <param name="bMeasureDist">True to measure angles and distance, false to measure just the angles.</param>
		/// <param name="bShowMsg">True for showing error messages if a problem happens.</param>
		/// <param name="dHorizAngle">Measured horizontal angle, undefined if unable measure.</param>
		/// <param name="dVertAngle">Measured vertical angle, undefined if unable measure.</param>
		/// <param name="dSlopeDist">Measured slope distance, undetermined if unable measure.</param>
		/// <returns>True if the measurement has finished ok.</returns>
		protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle,
			out double dVertAngle, out XDouble dSlopeDist)
		{
			int iRetries = 0;
			string sAnswer;
			TPSMeasureResult result = TPSMeasureResult.CommunicationError;
			dHorizAngle = 0.0;
			dVertAngle = 0.0;
			dSlopeDist.IsValue = false;
			dSlopeDist.Value = 0.0;
			XDouble dHA, dVA, dSD;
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
					// TG starts the distance measurement; RG then reads the result, which may not
					// hold a distance yet.
					if (m_port.SendCommand("TG" + Common.CR, out sAnswer))
					{
						m_bStoppedMeasure = false;
						// Polls up to 30 times with a one second pause after each answered read,
						// so a distance has roughly 30 seconds to arrive.
						for (int i = 0; i < 30; ++i)
						{
							// StopMeasure sets this flag from another thread to end the wait
							// early; the attempt is then reported as a communication error.
							if (m_bStoppedMeasure)
							{
								result = TPSMeasureResult.CommunicationError;
								iRetries = 0;
								break;
							}
							if (m_port.SendCommand("RG" + Common.CR, out sAnswer))
							{
								// A reply counts only when angles and distance are all present;
								// until then the loop keeps waiting.
								if (ReadHAVASD(sAnswer, true, out dHA, out dVA, out dSD) && dHA.IsValue && dVA.IsValue && dSD.IsValue)
								{
									dHorizAngle = dHA.Value;
									dVertAngle = dVA.Value;
									dSlopeDist = dSD;
									result = TPSMeasureResult.OK;
									break;
								}
								// The pause only follows an answered read; a read that times out
								// retries at once after the port's own timeout.
								Thread.Sleep(1000);
							}
						}
						// The flag is cleared again so a stop request cannot leak into the next
						// measurement.
						m_bStoppedMeasure = false;
					}
					else
						result = TPSMeasureResult.Timeout;
					// Restores the default timeout in case the port changed it during the wait.
					m_port.ResetTimeout();
				}
				else
				{
					// Angle-only measurements read angles once and never wait for a distance.
					result = GetHAVA(true);
					if (result == TPSMeasureResult.OK)
					{
						dHorizAngle = m_dCurrentHA.Value;
						dVertAngle = m_dCurrentVA.Value;
					}
				}
			}
			catch
			{
				result = TPSMeasureResult.CommunicationError;
			}
			// Show message
			if (bShowMsg && result != TPSMeasureResult.OK)
				ShowMeasureError(result, iRetries);
			if (bPolling)
				StartPolling();
			return result == TPSMeasureResult.OK;
		}

		/// <summary>
		/// Stop measuring (if it's doing it).
		/// </summary>
		public override void StopMeasure()
		{
			// Abort2 releases a read in progress before TG is sent again to stop the measurement.
			m_port.Abort2();
			m_port.SendCommand("TG" + Common.CR);
			// Picked up by the polling loop in Measure, which then gives up.
			m_bStoppedMeasure = true;
			m_bIsMeasuring = false;
		}

		/// <summary>
		/// Obtains the Horizontal angle and Vertical angle values.
		/// </summary>
		/// <param name="bAccurate">True takes more time but is more accurate (to specify).</param>
		/// <returns>Measure result.</returns>
		private TPSMeasureResult GetHAVA(bool bAccurate)
		{
			string sAnswer;
			if (m_port.SendCommand("RG" + Common.CR, out sAnswer))
			{
				XDouble dHA, dVA, dSD;
				if (ReadHAVASD(sAnswer, false, out dHA, out dVA, out dSD))
				{
					m_dCurrentHA = dHA;
					m_dCurrentVA = dVA;
					// When the reply parses but lacks an angle the status is left unchanged, so a
					// stale value can persist here.
					if (m_dCurrentHA.IsValue && m_dCurrentVA.IsValue)
						m_currentAngleStatus = TPSMeasureResult.OK;
				}
				else
					m_currentAngleStatus = TPSMeasureResult.LevelError;
			}
			else
				m_currentAngleStatus = TPSMeasureResult.Timeout;
			// On any failure the cached angles are cleared so callers never use values from an
			// earlier read.
			if (m_currentAngleStatus != TPSMeasureResult.OK)
			{
				// Invalid value.
				m_dCurrentHA.Value = 0.0;
				m_dCurrentHA.IsValue = false;
				m_dCurrentVA.Value = 0.0;
				m_dCurrentVA.IsValue = false;
				// The last slope distance is only dropped in continuous mode, where it is tied to
				// the angle stream.
				if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
				{
					m_dLastSD.Value = 0.0;
					m_dLastSD.IsValue = false;
				}
			}
			return m_currentAngleStatus;
		}

		/// <summary>
		/// Reads an angles and distance from the TPS measurement.
		/// </summary>
		/// <param name="sAnswer">TPS measurement data.</param>
		/// <param name="bDist">True if measurement includes horizontal distance.</param>
		/// <param name="dHA">Horizontal angle.</param>
		/// <param name="dVA">Vertical angle.</param>
		/// <param name="dSD">Slope distance.</param>
		/// <returns>True if data read properly.</returns>
		private bool ReadHAVASD(string sAnswer, bool bDist, out XDouble dHA, out XDouble dVA, out XDouble dSD)
		{
			bool bRes = false;
			dHA.IsValue = false;
			dHA.Value = 0.0;
			dVA.IsValue = false;
			dVA.Value = 0.0;
			dSD.IsValue = false;
			dSD.Value = 0.0;
			// Trimming first removes the trailing CR so the split gives no empty last line.
			sAnswer = sAnswer.Trim();
			string sData;
			bool bInvalid;
			int iIndex;
			string[] sLines = sAnswer.Split(Common.CR.ToCharArray());
			// A reply needs at least three lines, and its first line must be 0 or 3, before any
			// field is read.
			if (sLines.Length >= 3)
			{
				if (sLines[0] == "0" || sLines[0] == "3")
				{
					for (int i = 0; i < sLines.Length; i++)
					{
						// Each line is matched on its "7=", "8=" and "9=" labels, for HA, VA and
						// SD in that order; angles arrive in grads and the distance is taken as
						// is.
						if (sLines[i].IndexOf("7=") >= 0)
						{
							iIndex = sLines[i].IndexOf("7=");
							sData = sLines[i].Substring(iIndex+2);
							// An empty value leaves that field marked invalid, so the method can
							// return true with missing fields; callers check IsValue themselves.
							if (sData.Length > 0)
							{
								dHA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sData, out bInvalid), AngleType.atGrades);
								dHA.IsValue = !bInvalid;
							}
						}
						else if (sLines[i].IndexOf("8=") >= 0)
						{
							iIndex = sLines[i].IndexOf("8=");
							sData = sLines[i].Substring(iIndex+2);
							if (sData.Length > 0)
							{
								dVA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sData, out bInvalid), AngleType.atGrades);
								dVA.IsValue = !bInvalid;
							}
						}
						else if (sLines[i].IndexOf("9=") >= 0)
						{
							iIndex = sLines[i].IndexOf("9=");
							sData = sLines[i].Substring(iIndex+2);
							if (sData.Length > 0)
							{
								dSD.Value = Common.StringToDouble(sData, out bInvalid);
								dSD.IsValue = !bInvalid;
							}
						}
					}
					// True means only that the reply had the expected shape, not that every field
					// was found.
					bRes = true;
				}
			}
			return bRes;
		}

		/// <summary>
		/// Read passive measurement answer.
		/// </summary>
		/// <param name="sData">Data string read from TPS.</param>
		/// <param name="dHA">Horizontal angle.</param>
		/// <param name="dVA">Vertical angle.</param>
		/// <param name="dSD">Slope distance.</param>
		/// <returns>True if it was able to read the data.</returns>
		override protected bool ReadPassiveMeasureData(string sData, out double dHA, out double dVA, out XDouble dSD)
		{
			dHA = 0.0;
			dVA = 0.0;
			dSD.IsValue = false;
			dSD.Value = 0.0;
			XDouble dHAv, dVAv, dSDv;
			// Passive data counts only when angles and distance are all present.
			if (ReadHAVASD(sData, true, out dHAv, out dVAv, out dSDv) && dHAv.IsValue && dVAv.IsValue && dSDv.IsValue)
			{
				dHA = dHAv.Value;
				dVA = dVAv.Value;
				dSD = dSDv;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets that the TPS is using the internal prism constant (so doesn't need to load it).
		/// </summary>
		/// <returns>True if it uses internal prism constant, false if it uses from the softwre settings.</returns>
		public override bool UseInternalPrismConstant()
		{
			return true;
		}

		/// <summary>
		/// Indicates if the TPS supports R&L function (measure with both faces).
		/// </summary>
		/// <returns>True if it supports it.</returns>
		public override bool SupportRL()
		{
			return false;
		}

		/// <summary>
		/// Indicates if the TPS supports R&L long range function (measure long range with both faces).
		/// </summary>
		/// <returns>True if it supports it.</returns>
		public override bool SupportRLLongRange()
		{
			return false;
		}

		/// <summary>
		/// Indicates if the TPS supports laser pointer function.
		/// </summary>
		/// <returns>True if it supports it.</returns>
		public override bool SupportLaserPointer()
		{
			return false;
		}

		/// <summary>
		/// Indicates if the TPS supports custom prism constants.
		/// </summary>
		/// <returns>True if it supports it.</returns>
		public override bool SupportCustomTargets()
		{
			return false;
		}

		/// <summary>
		/// Supports electronic bubble.
		/// </summary>
		public override bool SupportEBubble
		{
			get { return false; }
		}

		/// <summary>
		/// Start polling TPS position values in real time.
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling();
			// Polling is enabled only when a timer exists with a positive interval; otherwise only
			// the base polling runs.
			if ((m_Timer != null) && (m_Timer.Interval > 0.0))
			{
				m_bPollingActive = true;
				m_Timer.Enabled = true;
			}
		}

		/// <summary>
		/// Stop polling TPS position values in real time.
		/// </summary>
		public override void StopPolling()
		{
			// The flag is cleared before the timer is disabled so PollingActive reports false at
			// once.
			m_bPollingActive = false;
			if (m_Timer != null)
				m_Timer.Enabled = false;
			base.StopPolling();
		}

		/// <summary>
		/// Timer elapsed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Timer ticks refresh the cached angles and status; the result is read from the
			// fields, not from the return value.
			GetHAVA(false);
		}

		// OTHERS

		/// <summary>
		/// Positioning relative: depending on TPS type it's automatic or manual.
		/// </summary>
		/// <param name="dDeltaHA">Delta HA (rad)</param>
		/// <param name="dDeltaVA">Delta VA (rad)</param>
		/// <returns>True if done.</returns>
		public override bool PositioningRelative(double dDeltaHA, double dDeltaVA)
		{
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			// The base call decides the returned result; the motor commands below do not change
			// it.
			bool bRes = base.PositioningRelative(dDeltaHA, dDeltaVA);
			if (m_bMotorized)
			{
				// Get current HA and VA again because maybe TBC has changed
				if (GetHAVA(true) == TPSMeasureResult.OK)
				{
					// Kept at 1 the deltas are applied unchanged.
					int iMultiplier = 1;
					string sAnswer;
					// Target = current + delta, normalised and sent in grads; e.g. HA 390 gon plus
					// 20 gon gives 10.0000.
					double dHA = Maths.AdjustAngle(m_dCurrentHA.Value + dDeltaHA*iMultiplier, AngleType.atRadians) *
						200.0 / Math.PI;
					string sHA = dHA.ToString("F4", Common.nfs.nfi);
					double dVA = Maths.AdjustAngle(m_dCurrentVA.Value + dDeltaVA*iMultiplier, AngleType.atRadians) *
						200.0 / Math.PI;
					string sVA = dVA.ToString("F4", Common.nfs.nfi);
					// 27 and 26 take the target HA and VA; the turn is started only if both were
					// accepted.
					if (m_port.SendCommand("WG,27=" + sHA + Common.CR, out sAnswer) &&
						m_port.SendCommand("WG,26=" + sVA + Common.CR, out sAnswer))
					{
						// Turning the instrument can take long, so the reply is waited for up to
						// 30 seconds before the normal timeout comes back.
						m_port.SetTimeoutTemporary(30);
						m_port.SendCommand("WS=PH01V01" + Common.CR, out sAnswer);
						m_port.ResetTimeout();
					}
				}
			}
			if (bPolling)
				StartPolling();
			return bRes;
		}

		/// <summary>
		/// Positioning: depending on TPS type it's automatic or manual.
		/// </summary>
		/// <param name="dHA">HA (rad)</param>
		/// <param name="dVA">VA (rad)</param>
		/// <returns>True if done.</returns>
		public override bool PositioningAbsolute(double dHA, double dVA)
		{
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			bool bRes = base.PositioningAbsolute(dHA, dVA);
			if (m_bMotorized)
			{
				string sAnswer, sHA, sVA;
				// Absolute targets are sent as given, without normalisation, so negative radians
				// give negative grads.
				double dHa = dHA * 200.0 / Math.PI;
				sHA = dHa.ToString("F4", Common.nfs.nfi);
				sVA = (dVA * 200.0 / Math.PI).ToString("F4", Common.nfs.nfi);
				if (m_port.SendCommand("WG,27=" + sHA + Common.CR, out sAnswer) &&
					m_port.SendCommand("WG,26=" + sVA + Common.CR, out sAnswer))
				{
					m_port.SetTimeoutTemporary(30);
					m_port.SendCommand("WS=PH01V01" + Common.CR, out sAnswer);
					m_port.ResetTimeout();
				}
			}
			if (bPolling)
				StartPolling();
			return bRes;
		}

		/// <summary>
		/// Positioning: depending on TPS type it's automatic or manual.
		/// </summary>
		/// <param name="dHA">HA (rad)</param>
		/// <returns>True if done.</returns>
		public override bool PositioningAbsolute(double dHA)
		{
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			bool bRes = base.PositioningAbsolute(dHA);
			if (m_bMotorized)
			{
				string sAnswer, sHA, sVA;
				double dHa = dHA * 200.0 / Math.PI;
				sHA = dHa.ToString("F4", Common.nfs.nfi);
				// The vertical angle is kept at the last cached value, which may be stale if
				// polling was not running.
				sVA = (m_dCurrentVA.Value * 200.0 / Math.PI).ToString("F4", Common.nfs.nfi);
				if (m_port.SendCommand("WG,27=" + sHA + Common.CR, out sAnswer) &&
					m_port.SendCommand("WG,26=" + sVA + Common.CR, out sAnswer))
				{
					m_port.SetTimeoutTemporary(30);
					m_port.SendCommand("WS=PH01V01" + Common.CR, out sAnswer);
					m_port.ResetTimeout();
				}
			}
			if (bPolling)
				StartPolling();
			return bRes;
		}

		/// <summary>
		/// Positioning change face: depending on TPS type it's automatic or manual.
		/// </summary>
		/// <returns>True if done.</returns>
		public override bool ChangeFace()
		{
			bool bPolling = PollingActive();
			if (bPolling)
			{
				StopPolling();
				m_port.Abort();
			}
			bool bRes = base.ChangeFace();
			if (m_bMotorized)
			{ 
				// Get current HA and VA again because maybe TBC has changed
				if (GetHAVA(true) == TPSMeasureResult.OK)
				{
					string sAnswer;
					// Changing face adds PI (200 gon) to HA and mirrors VA to the full circle minus
					// VA; e.g. HA 50 gon becomes 250.0000 and VA 80 gon becomes 320.0000.
					double dHA = Maths.AdjustAngle(m_dCurrentHA.Value + Math.PI, AngleType.atRadians) *
						200.0 / Math.PI;
					string sHA = dHA.ToString("F4", Common.nfs.nfi);
					double dVA = Maths.AdjustAngle(2 * Math.PI - m_dCurrentVA.Value, AngleType.atRadians) *
						200.0 / Math.PI;
					string sVA = dVA.ToString("F4", Common.nfs.nfi);
					if (m_port.SendCommand("WG,27=" + sHA + Common.CR, out sAnswer) &&
						m_port.SendCommand("WG,26=" + sVA + Common.CR, out sAnswer))
					{
						m_port.SetTimeoutTemporary(30);
						m_port.SendCommand("WS=PH01V01" + Common.CR, out sAnswer);
						m_port.ResetTimeout();
					}
				}
			}
			if (bPolling)
				StartPolling();
			return bRes;
		}
	}
}
