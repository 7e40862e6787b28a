/*
 * Drives a total station over the port using framed requests: a start byte, a two-letter prefix,
 * STX, the command text, ETX, one character, EOT and CR. Connecting sends a probe and accepts any
 * reply. Reading angles sends separate horizontal and vertical requests and stores the results in
 * the shared m_dCurrentHA and m_dCurrentVA. A distance measurement sends two requests in a fixed
 * order and parses tagged fields from the reply. Before every exchange the code sets
 * m_iWaitingAnswers, which m_port_OnCheckEndReceive uses to decide when the reply is complete.
 */
using System;
using System.Linq;
using Android.Content;
using MIRITIA.Core;

namespace MIRITIA.Instruments.TPS
{
	public class TPS_Nikkon : TPSInstrument
	{
		/// <summary>
		/// Count of m_sEndAnswer markers that m_port_OnCheckEndReceive must see before a reply
		/// counts as complete. Each exchange sets it just before SendCommand, so any new command
		/// has to set it to the number of answers that command produces.
		/// </summary>
		int m_iWaitingAnswers;

		/// <summary>
		/// These requests are fixed literals, including the character between ETX and EOT; SetHA
		/// fills that same slot at run time from CalcBCCNikon because its command text changes.
		/// </summary>
		string REQ_HA = (char)0x01 + "CT" + (char)0x02 + "?HAN" + (char)0x03 + "R" + (char)0x04 + Common.CR;
		string REQ_VA = (char)0x01 + "CT" + (char)0x02 + "?VAN" + (char)0x03 + " " + (char)0x04 + Common.CR;

		string REQ_DNX = (char)0x01 + "CT" + (char)0x02 + "$DNX" + (char)0x03 + "J" + (char)0x04 + Common.CR;
		string REQ_MEASURE = (char)0x01 + "CT" + (char)0x02 + "$MSR" + (char)0x03 + "R" + (char)0x04 + Common.CR;
		string REQ_PRISM = (char)0x01 + "CT" + (char)0x02 + "!TGTP" + (char)0x03 + "\\" + (char)0x04 + Common.CR;
		string REQ_RL = (char)0x01 + "CT" + (char)0x02 + "!TGTN" + (char)0x03 + "Z" + (char)0x04 + Common.CR;
		string REQ_STOP = (char)0x01 + "CT" + (char)0x02 + "$DOF" + (char)0x03 + "9" + (char)0x04 + Common.CR;

		/// <summary>
		/// Used only as the connection probe in StartDeviceConnection.
		/// </summary>
		string REQ_CONN = (char)0x01 + "RT" + (char)0x02 + "?CND" + (char)0x03 + "_" + (char)0x04 + Common.CR;

		public TPS_Nikkon(Context context, InstrumentProfileTPS profile)
			:base(context, profile)
		{
			m_iWaitingAnswers = 1;
		}

		/// <summary>
		/// Any reply to REQ_CONN (two end markers expected) counts as connected, and the reply text
		/// is not checked. The port timeout is shortened to 2 only after success; a failed open and
		/// a missing reply both end in TPSNotFound, and m_bConnecting is cleared on every path.
		/// </summary>
		protected override void StartDeviceConnection()
		{
			m_bConnecting = true;
			m_bOpenPort = OpenPort();
			if (m_bOpenPort)
			{
				m_iWaitingAnswers = 2;
				string sRespons;
				if (m_port.SendCommand(REQ_CONN, out sRespons))
				{
					m_bConnected = true;
					TPSConnected("TPS Nikkon");
					m_port.TimeoutLength = 2;
					DeviceConnectionCompleted();
				}
				if (!m_bConnected)
					TPSNotFound();

				m_bConnecting = false;
			}
			else
			{
				TPSNotFound();
				m_bConnecting = false;
			}
		}

		/// <summary>
		/// The base disconnect runs first, then the local flags are cleared.
		/// </summary>
		public override void DisconnectDevice()
		{
			base.DisconnectDevice();

			m_bConnecting = false;
			m_bConnected = false;
		}

		public override void DisposeDevice(bool bFinalDestroy)
		{
			base.DisposeDevice(bFinalDestroy);
		}







		/// <summary>
		/// The three flags are cleared before anything is pushed. Of these overrides, only
		/// SetReflectorType writes to the port in this class; SetEDMMode and SetLaserPointer only
		/// call the base.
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

		public override void SetEDMMode(TPSEDMMode mode)
		{
			base.SetEDMMode(mode);

		}

		public override void SetReflectorType(TPSReflectorType mode)
		{
			base.SetReflectorType(mode);

			// Reflectorless sends REQ_RL and every other reflector type sends REQ_PRISM; no reply
			// is awaited.
			if (mode == TPSReflectorType.ReflectorLess)
				m_port.SendCommand(REQ_RL);
			else
				m_port.SendCommand(REQ_PRISM);
		}

		public override void SetLaserPointer(bool bValue)
		{
			base.SetLaserPointer(bValue);

		}

		public override void SetLaserPlummet(bool bValue)
		{
		}

		protected override bool SetHA(double dHorizAngle)
		{
            // Converts radians to gon and scales by 10000, e.g. π/2 → 100 gon → 1000000, which
            // formats as "1000000"; PadLeft zero-fills shorter values to 7 digits.
            dHorizAngle = dHorizAngle * 200 / Math.PI;
            dHorizAngle *= 10000;

            string sCommand = "RT" + (char)0x02 + "!HAN" + dHorizAngle.ToString("F0").PadLeft(7, '0') + (char)0x03;

            // The check value is summed over the text from "RT" through ETX, before SOH is
            // prepended, so SOH is not part of the sum.
            int iBCC = CalcBCCNikon(sCommand);
            sCommand = (char)0x01 + sCommand + (char)iBCC + (char)0x04 + Common.CR;

			// One answer is expected; success means only that a reply arrived, not that the angle
			// was accepted.
			m_iWaitingAnswers = 1;
			string sResponse;
			return m_port.SendCommand(sCommand, out sResponse);
		}

  
		protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
		{
			int iCode = 0;
			bool bOut;
			string sResponse, sOut;
			TPSMeasureResult res = TPSMeasureResult.CommunicationError;
			dHorizAngle = 0;
			dVertAngle = 0;
			dSlopeDist.IsValue = false;
			dSlopeDist.Value = 0;

			XDouble dHa, dVa, dSD;
			dHa = new XDouble();
			dVa = new XDouble();
			dSD = new XDouble();

			try
			{
				// REQ_DNX (one answer) must succeed before REQ_MEASURE (two answers) is sent under
				// a temporary timeout of 30. If REQ_DNX fails, nothing else is sent and res stays
				// CommunicationError.
				if (bMeasureDist)
				{
					m_iWaitingAnswers = 1;
					if (m_port.SendCommand(REQ_DNX, out sResponse))
					{
						m_iWaitingAnswers = 2;
						m_port.SetTimeoutTemporary(30);

						// While this flag is set, a StopMeasure call from elsewhere also calls
						// Abort2, which breaks the pending wait.
						m_bIsMeasuring = true;
						if (m_port.SendCommand(REQ_MEASURE, out sResponse))
						{
							int iIdx;
							iIdx = sResponse.IndexOf("HA");
							if (iIdx >= 0)
							{
								// Skips the two-letter tag plus one character and takes 9
								// characters, e.g. "012345678" → 12345678 / 100000 = 123.45678
								// degrees, then radians. A reply too short for Substring throws,
								// and the catch below turns that into CommunicationError.
								sOut = sResponse.Substring(iIdx + 3, 9);
								dHa.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sOut, out bOut) / 100000, AngleType.atDegree);
								dHa.IsValue = !bOut;
							}
							iIdx = sResponse.IndexOf("VA");
							if (iIdx >= 0)
							{
								sOut = sResponse.Substring(iIdx + 3, 9);
								dVa.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sOut, out bOut) / 100000, AngleType.atDegree);
								dVa.IsValue = !bOut;
							}
							iIdx = sResponse.IndexOf("SD");
							if (iIdx >= 0)
							{
								sOut = sResponse.Substring(iIdx + 3, 9);
								// The distance uses a scale of 10000, e.g. "000123456" → 12.3456.
								dSD.Value = Common.StringToDouble(sOut, out bOut) / 10000;
								dSD.IsValue = !bOut;
							}

							// All three fields must parse. Otherwise the result is EDMError and
							// the shared current angles keep their previous values.
							if (dHa.IsValue && dVa.IsValue && dSD.IsValue)
							{
								dHorizAngle = dHa.Value;
								dVertAngle = dVa.Value;
								dSlopeDist = dSD;

								m_dCurrentHA = dHa;
								m_dCurrentVA = dVa;
								m_currentAngleStatus = TPSMeasureResult.OK;

								res = TPSMeasureResult.OK;
							}
							else
								res = TPSMeasureResult.EDMError;

							// The flag is cleared before StopMeasure, so only REQ_STOP is sent and
							// Abort2 is not called.
							m_bIsMeasuring = false;
							StopMeasure();
						}
						else
							res = TPSMeasureResult.Timeout;

						// Reached only when REQ_DNX succeeded, which is the only path that set the
						// temporary timeout.
						m_port.ResetTimeout();
					}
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
			finally { m_bIsMeasuring = false; }
			// This class shows the error for every failed result, whatever bShowMsg says; iCode
			// stays 0.
			if (res != TPSMeasureResult.OK)
				ShowMeasureError(res, iCode);

			return (res == TPSMeasureResult.OK);
		}

		/// <summary>
		/// REQ_STOP is sent without waiting for a reply; Abort2 runs only if a measurement read is
		/// still pending.
		/// </summary>
		public override void StopMeasure()
		{
			m_port.SendCommand(REQ_STOP);

			if (m_bIsMeasuring)
			{
				m_port.Abort2();
				m_bIsMeasuring = false;
			}
		}
		#region HAVA
		/// <summary>
		/// Get HA and VA from instrument and update variables
		/// </summary>
		/// <returns></returns>
		private TPSMeasureResult GetHAVA(bool bAccurate)
		{
			// Both requests expect two end markers. VA is requested only after the HA reply
			// contains "HA". No HA reply gives Timeout, and any later failure gives
			// CommunicationError. m_dCurrentHA is updated even when the VA step fails.
			m_iWaitingAnswers = 2;
			string sResponse;
			string sOut;
			bool bOut;
			if (m_port.SendCommand(REQ_HA, out sResponse))
			{
				sResponse = sResponse.Trim();
				int iIdx = sResponse.IndexOf("HA");
				if (iIdx >= 0)
				{
					sOut = sResponse.Substring(iIdx + 3, 9);
					m_dCurrentHA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sOut, out bOut) / 100000, AngleType.atDegree);
					m_dCurrentHA.IsValue = !bOut;
					if (m_port.SendCommand(REQ_VA, out sResponse))
					{
						iIdx = sResponse.IndexOf("VA");
						if (iIdx >= 0)
						{
							sOut = sResponse.Substring(iIdx + 3, 9);
							m_dCurrentVA.Value = Maths.AngleTypeToRadians(Common.StringToDouble(sOut, out bOut) / 100000, AngleType.atDegree);
							m_dCurrentVA.IsValue = !bOut;
							m_currentAngleStatus = (m_dCurrentHA.IsValue && m_dCurrentVA.IsValue) ? TPSMeasureResult.OK : TPSMeasureResult.CommunicationError;
						}
						else
							m_currentAngleStatus = TPSMeasureResult.CommunicationError;
					}
					else
						m_currentAngleStatus = TPSMeasureResult.CommunicationError;
				}
				else
					m_currentAngleStatus = TPSMeasureResult.CommunicationError;
			}
			else
				m_currentAngleStatus = TPSMeasureResult.Timeout;

			return m_currentAngleStatus;
		}
		#endregion

		/// <summary>
		/// True if the instruments uses the internal value for prism constant correction
		/// False if the instruments uses the RAW measurement
		/// </summary>
		/// <returns></returns>
		public override bool UseInternalPrismConstant()
		{
			return true;
		}

		#region SUPPORT FUNCTIONS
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
			return false;
		}

		/// <summary>
		/// True if the instruments supports custom targets
		/// </summary>
		/// <returns></returns>
		public override bool SupportCustomTargets()
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Counts non-overlapping occurrences of m_sEndAnswer in the received bytes, and the reply
		/// is complete only when the count equals m_iWaitingAnswers exactly. With 2 expected, one
		/// marker returns false and reading continues; three markers also return false. An empty
		/// m_sEndAnswer ends the reply at once.
		/// </summary>
		public override bool m_port_OnCheckEndReceive(byte[] data, int iLength)
		{
			if (m_sEndAnswer.Length > 0)
			{
				string sData = Common.ByteArrayToString(data, iLength);
				int iNANSW = 0;
				int iIdx = sData.IndexOf(m_sEndAnswer);
				while (iIdx >= 0)
				{
					iNANSW++;
					sData = sData.Substring(iIdx + m_sEndAnswer.Length);
					iIdx = sData.IndexOf(m_sEndAnswer);
				}
				if (iNANSW == m_iWaitingAnswers)
					return true;
				return false;
			}
			return true;
		}

		#region Nikkon
		/// <summary>
		/// The character codes are summed, reduced modulo 64 and offset by 32, which keeps the
		/// result within 32–95, e.g. a sum of 500 → 52 → 84 ('T').
		/// </summary>
		int CalcBCCNikon(string sCommand)
		{
			int iSum = 0;
			for (int i = 0; i < sCommand.Length; i++)
				iSum += (int)sCommand[i];
			iSum %= 64;
			iSum += 32;
			return iSum;
		}

		#endregion
	}
} //end namespace MIRITIA.Instruments.TPS
