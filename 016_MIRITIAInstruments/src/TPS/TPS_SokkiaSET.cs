using System;
using MIRITIA.Core;
using System.Threading;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
	/// <summary>
	/// Driver class for the TPS Sokkia SET.
	/// </summary>
	public class TPS_SokkiaSET: TPSInstrument
	{
		/// <summary>
		/// String containing the previous answer from continuous measure in case the data is in two or more parts.
		/// </summary>
		private string m_sPrevMeasureData;

		/// <summary>
		/// Initializes a new instance of the <see cref="TPS_SokkiaSET"/> class.
		/// </summary>
		/// <param name="context">Android context.</param>
		/// <param name="profile">Instrument profile.</param>
		public TPS_SokkiaSET(Context context, InstrumentProfileTPS profile) : base(context, profile)
		{
			m_sPrevMeasureData = "";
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
				// Only a reply to the read-angles command marks the device as found; the reset
				// sent after it is not waited for.
				if (m_port.SendCommand("A" + Common.CR, out sAnswer))	// Read angles command
				{
					m_port.SendCommand("%" + Common.CR);	// Reset command
					m_bConnected = true;
					TPSConnected("TPS Sokkia SET");
					m_port.TimeoutLength = 2;
					DeviceConnectionCompleted();
				}
			}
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
			// Other reflector types send no command, so the instrument keeps its current setting.
			if (mode == TPSReflectorType.Prism)
				m_port.SendCommand("/C 0" + Common.CR);
			else if (mode == TPSReflectorType.ReflectorLess)
				m_port.SendCommand("/C 2" + Common.CR);
			else if (mode == TPSReflectorType.Tape)
				m_port.SendCommand("/C 1" + Common.CR);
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
			// The angle is sent in grads with four decimals; there is no reply to check, so the
			// pause gives the instrument time and the method always returns true.
			m_port.SendCommand("/Dc " + Maths.RadiansToGrads(dHorizAngle).ToString("F4", Common.nfs.nfi) + Common.CR);
			Thread.Sleep(500);
			return true;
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
			// Leftover partial data is dropped so a new continuous stream is not joined to old
			// bytes.
			m_sPrevMeasureData = "";
			try
			{
				if (bMeasureDist)
				{
					// In continuous mode only the stream is started and the method reports a
					// communication error; the values arrive through ReadContinuosMeasureData.
					if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
					{
						m_port.SendCommand("Xb" + Common.CR);	// SD/HD/VD Measurement mode (Fast)
						Thread.Sleep(200);
						m_port.SendCommand("" + (char)17);		// Continuous Measurement Start
					}
					else
					{
						// The Xa acknowledgement ends with character 6, not the usual terminator,
						// so the end marker is swapped just for this command and then restored.
						string sOldAnswer = m_sEndAnswer;
						m_sEndAnswer = "" + (char)6;
						m_port.SendCommand("Xa" + Common.CR, out sAnswer);	// Measure SD/HD/VD
						m_sEndAnswer = sOldAnswer;
						m_port.SetTimeoutTemporary(30);
						if (m_port.SendCommand("" + (char)17, out sAnswer))
						{
							sAnswer = sAnswer.Trim();
							string[] sValues = sAnswer.Split(' ');
							if (sValues.Length == 3)
							{
								// E114 to E117 are level errors, and E200, E092 and E096 are EDM
								// errors; any other E code counts as a communication error.
								if (sAnswer.IndexOf("E") >= 0)
								{
									if (sAnswer.IndexOf("E114") >= 0 || sAnswer.IndexOf("E115") >= 0 ||
										sAnswer.IndexOf("E116") >= 0 || sAnswer.IndexOf("E117") >= 0)
										result = TPSMeasureResult.LevelError;
									else if (sAnswer.IndexOf("E200") >= 0 || sAnswer.IndexOf("E092") >= 0 ||
										sAnswer.IndexOf("E096") >= 0)
										result = TPSMeasureResult.EDMError;
									else
										result = TPSMeasureResult.CommunicationError;
								}
								else
								{
									bool bInvalid;
									// Fields are "SD VA HA": angles are grads times 10000 and
									// distance is millimetres, e.g. 1000000 gives 100 gon.
									m_dCurrentHA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[2],
										out bInvalid) / 10000.0, AngleType.atGrades);
									m_dCurrentHA.IsValue = !bInvalid;
									m_dCurrentVA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[1],
										out bInvalid) / 10000.0, AngleType.atGrades);
									m_dCurrentVA.IsValue = !bInvalid;
									dSlopeDist.Value = Common.StringToDouble(sValues[0], out bInvalid) / 1000.0;
									dSlopeDist.IsValue = !bInvalid;
									dHorizAngle = m_dCurrentHA.Value;
									dVertAngle = m_dCurrentVA.Value;
									result = TPSMeasureResult.OK;
								}
							}
							else
								result = TPSMeasureResult.CommunicationError;
						}
						else
							result = TPSMeasureResult.Timeout;
						m_port.ResetTimeout();
					}
				}
				else
				{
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
			return result == TPSMeasureResult.OK;
		}

		/// <summary>
		/// Stop measuring (if it's doing it).
		/// </summary>
		public override void StopMeasure()
		{
			m_port.Abort2();
			m_port.SendCommand("" + (char)18);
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
			if (m_port.SendCommand("" + (char)0, out sAnswer))
			{
				sAnswer = sAnswer.Trim();
				string[] sValues = sAnswer.Split(' ');
				if (sValues.Length == 3)
				{
					if (sAnswer.IndexOf("E") >= 0)
					{
						if (sAnswer.IndexOf("E114") >= 0 || sAnswer.IndexOf("E115") >= 0 ||
							sAnswer.IndexOf("E116") >= 0 || sAnswer.IndexOf("E117") >= 0)
							m_currentAngleStatus = TPSMeasureResult.LevelError;
						else
							m_currentAngleStatus = TPSMeasureResult.CommunicationError;
					}
					else
					{
						bool bInvalid;
						m_dCurrentHA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[2],
							out bInvalid)/10000.0, AngleType.atGrades);
						m_dCurrentHA.IsValue = !bInvalid;
						m_dCurrentVA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[1],
							out bInvalid)/10000.0, AngleType.atGrades);
						m_dCurrentVA.IsValue = !bInvalid;
						m_currentAngleStatus = TPSMeasureResult.OK;
					}
				}
				else
					m_currentAngleStatus = TPSMeasureResult.CommunicationError;
			}
			else
				m_currentAngleStatus = TPSMeasureResult.Timeout;
			return m_currentAngleStatus;
		}

		/// <summary>
		/// Reads continuous measure returned data in the port received event.
		/// </summary>
		/// <param name="sData">Data string read from TPS.</param>
		protected override void ReadContinuosMeasureData(string sData)
		{
			// Chunks are added until a CR arrives, as a record can be split over several port
			// events.
			m_sPrevMeasureData += sData;
			int iSep = m_sPrevMeasureData.IndexOf(Common.CR);
			if (iSep >= 0)
			{
				// Only the first record is used now; anything after the CR in the buffer is kept
				// for the next port event.
				sData = m_sPrevMeasureData.Substring(0, iSep).Trim();
				m_sPrevMeasureData = m_sPrevMeasureData.Substring(iSep + 1);
				string[] sValues = sData.Split(' ');
				if (sValues.Length == 3)
				{
					if (sData.IndexOf("E") >= 0)
					{
						if (sData.IndexOf("E114") >= 0 || sData.IndexOf("E115") >= 0 ||
							sData.IndexOf("E116") >= 0 || sData.IndexOf("E117") >= 0)
							m_currentAngleStatus = TPSMeasureResult.LevelError;
						else if (sData.IndexOf("E200") >= 0 || sData.IndexOf("E092") >= 0 ||
							sData.IndexOf("E096") >= 0)
							m_currentAngleStatus = TPSMeasureResult.EDMError;
						else
							m_currentAngleStatus = TPSMeasureResult.CommunicationError;
					}
					else
					{
						bool bInvalid;
						m_dCurrentHA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[2],
							out bInvalid)/10000.0, AngleType.atGrades);
						m_dCurrentHA.IsValue = !bInvalid;
						m_dCurrentVA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[1],
							out bInvalid)/10000.0, AngleType.atGrades);
						m_dCurrentVA.IsValue = !bInvalid;
						m_dLastSD.Value = Common.StringToDouble(sValues[0], out bInvalid) / 1000.0;
						m_dLastSD.IsValue = !bInvalid;
						m_currentAngleStatus = TPSMeasureResult.OK;
					}
				}
				else
					m_currentAngleStatus = TPSMeasureResult.CommunicationError;
				// A failed record clears the cached angles and, in continuous mode, the distance,
				// so no stale values stay visible.
				if (m_currentAngleStatus != TPSMeasureResult.OK)
				{
					// Invalid values
					m_dCurrentHA.Value = 0.0;
					m_dCurrentHA.IsValue = false;
					m_dCurrentVA.Value = 0.0;
					m_dCurrentVA.IsValue = false;
					if (m_tpsSettings.TPSSettings.EDMMode == TPSEDMMode.Continuous)
					{
						m_dLastSD.Value = 0.0;
						m_dLastSD.IsValue = false;
					}
				}
			}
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
			return true;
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
	}
}
