using System;
using MIRITIA.Core;
using System.Threading;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
	/// <summary>
	/// Driver class for the TPS Sokkia Basic.
	/// </summary>
	public class TPS_SokkiaBasic: TPSInstrument
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TPS_SokkiaBasic"/> class.
		/// </summary>
		/// <param name="context">Android context.</param>
		/// <param name="profile">Instrument profile.</param>
		public TPS_SokkiaBasic(Context context, InstrumentProfileTPS profile) : base(context, profile)
		{
		}

		/// <summary>
		/// Actions to do after a connect command and open port,
		/// set this.ConnectionResult = TPSConnectionResult.NotOpenPort if no port, 
		/// TPSConnectionResult.NotFound if wrong device or TPSConnectionResult.OK if all ok.
		/// </summary>
		protected override void StartDeviceConnection()
		{
			// This instrument is not probed: an open port alone counts as connected.
			m_bConnecting = true;
			m_bOpenPort = OpenPort();
			if (m_bOpenPort)
			{
				m_bConnected = true;
				TPSConnected("TPS Sokkia Basic");
				m_port.TimeoutLength = 2;
				DeviceConnectionCompleted();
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
			return false;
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
			try
			{
				if (bMeasureDist)
				{
					// A read-angles request is sent first, and its answer is discarded.
					m_port.SendCommand(((char)0) + "", out sAnswer);
					// The distance measurement can take long, so up to 30 seconds are allowed for
					// the reply.
					m_port.SetTimeoutTemporary(30);
					// Character 17 asks for a full measurement; the reply is taken as "SD VA HA"
					// separated by spaces.
					if (m_port.SendCommand(((char)17) + "", out sAnswer))
					{
						sAnswer = sAnswer.Trim();
						string[] sValues = sAnswer.Split(' ');
						if (sValues.Length >= 3)
						{
							// An E in the distance field is an EDM error, and in the vertical
							// field a level error.
							if (sValues[0].IndexOf("E") >= 0)
								result = TPSMeasureResult.EDMError;
							else if (sValues[1].IndexOf("E") >= 0)
								result = TPSMeasureResult.LevelError;
							else
							{
								bool bInvalid;
								// Angles come as grads times 10000 and the distance in
								// millimetres; e.g. 1234567 gives 123.4567 gon, 12345 gives 12.345
								// m.
								m_dCurrentHA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[2],
									out bInvalid) / 10000.0, AngleType.atGrades);
								m_dCurrentHA.IsValue = !bInvalid;
								m_dCurrentVA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sValues[1],
									out bInvalid) / 10000.0, AngleType.atGrades);
								m_dCurrentVA.IsValue = !bInvalid;
								dSlopeDist.Value = Common.StringToDouble(sValues[0], out bInvalid) / 1000.0;
								dSlopeDist.IsValue = !bInvalid;
								// OK is reported even if one field failed to parse; IsValue shows
								// which did.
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
			// Character 18 stops a measurement in progress.
			m_port.SendCommand(((char)18) + "");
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
			// Character 0 requests angles only; the reply must have exactly three space-separated
			// fields.
			if (m_port.SendCommand(((char)0) + "", out sAnswer))
			{
				sAnswer = sAnswer.Trim();
				string[] sValues = sAnswer.Split(' ');
				// Unlike Measure, anything but three fields is an error here.
				if (sValues.Length == 3)
				{
					// Only the vertical field is checked for an E, which is reported as a level
					// error.
					if (sValues[1].IndexOf("E") >= 0)
						m_currentAngleStatus = TPSMeasureResult.LevelError;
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
	}
}
