/*
 * Adds motorized turning to the Topcon GTS driver. Each move first reads the current angles and
 * the instrument's angle unit with C067, computes the target in radians, and writes both angles
 * back in that unit as a TFA frame with a block check. Frames end in ETX (\x03). m_iWaitingAnswer
 * tells the inherited end-of-receive check how many terminators a reply needs: 2 covers an
 * acknowledgement frame plus a data frame. Each data reply is acknowledged with "\x06006\x03", and
 * a failure sends "<060". The base class positioning result is replaced only when the angle read
 * succeeds.
 */
using System;
using System.Threading;

using MIRITIA.Core;
using MIRITIA.Instruments;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
	 public class TPS_TopconGPTMotorized : TPS_TopconGTS
    {
		 public TPS_TopconGPTMotorized(Context context, InstrumentProfileTPS profile) : base(context, profile)
        {
			  // ETX is the frame terminator counted by the inherited m_port_OnCheckEndReceive.
			  m_sEndAnswer = Convert.ToString("\x03");
			  m_iWaitingAnswer  = 0;
			  m_bMotorized = true;
        }

	     /// <summary>
	     /// Returns the unit letter the instrument reported, defaulting to "g", so SetHAVA can
	     /// reply in the same unit. It refreshes m_dCurrentVA and m_dCurrentHA on success.
	     /// </summary>
	     private TPSMeasureResult GetHAVA(out string sAngleUnit)
        {			  
			  string sAnswer;
			  TPSMeasureResult iResult = TPSMeasureResult.CommunicationError;
			  sAngleUnit = "g";

			  // The reply is complete only after two terminators: the acknowledgement frame and
			  // the data frame.
			  m_iWaitingAnswer = 2;
			  if (m_port.SendCommand("C067" + Convert.ToString("\x03"), out sAnswer))
			  {
					m_port.SendCommand(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"));

					// If the acknowledgement frame is in the buffer, its five characters are
					// skipped so that sAnswer starts at the data frame.
					int iIndexAck = sAnswer.IndexOf(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"));
					if (iIndexAck >= 0)
					{
						 sAnswer = sAnswer.Substring(iIndexAck + 5);
					}

					if (sAnswer.Length >= 26)
					{
						 // '<' marks the 7-digit layout and '\'' the 8-digit layout, which has its
						 // unit letter 3 places later.
						 if (sAnswer[0] == '<' || sAnswer[0] == '\'')
						 {
							bool bAccurateValue = (sAnswer[0] == '\'');

							int iUnitIndex;
							int iValueLength;
							int iErrorOffset;
							int iAngleOffsetV;
							int iAngleOffsetH;
							double dAngleToRad;


							// In the 8-digit layout, values sit at 1 and 10 and are scaled by
							// 100000; "10000000" gives 100 grades. In the 7-digit layout, values
							// sit at 1 and 9 and are scaled by 10000.
							if (bAccurateValue)
							{
								iUnitIndex = 24;
								iValueLength = 8;
								iAngleOffsetV = 10;
								iAngleOffsetH = 1;
								iErrorOffset = 1;
								dAngleToRad = 100000;
							}
							else
							{
								iUnitIndex = 21;
								iValueLength = 7;
								iAngleOffsetV = 9;
								iAngleOffsetH = 1;
								iErrorOffset = 0;
								dAngleToRad = 10000;
							}

 							sAngleUnit = Convert.ToString(sAnswer[iUnitIndex]);
							// The first field (offset iAngleOffsetH) is stored as the vertical
							// angle and the second as the horizontal angle.
							if (sAnswer[iUnitIndex] == 'g')
							{
								m_dCurrentVA.Value = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH, iValueLength));
								m_dCurrentVA.Value = Maths.AngleTypeToRadians(m_dCurrentVA.Value / dAngleToRad, AngleType.atGrades);
								m_dCurrentVA.IsValue = true;
								m_dCurrentHA.Value = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV, iValueLength));
								m_dCurrentHA.Value = Maths.AngleTypeToRadians(m_dCurrentHA.Value / dAngleToRad, AngleType.atGrades);
								m_dCurrentHA.IsValue = true;
								iResult = TPSMeasureResult.OK;
							}
							else if (sAnswer[iUnitIndex] == 'd')
							{
								double dValueAux = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH, 3));
								double dValueAux1 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH + 3, 2));
								double dValueAux2 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH + 3 + 2, 2 + iErrorOffset));
								if (bAccurateValue)
								{
									dValueAux2 = dValueAux2 / 10;
								}

								m_dCurrentVA.Value = Maths.DegreesToRadians(dValueAux + dValueAux1 / 60.0 + dValueAux2 / 3600.0);
								m_dCurrentVA.IsValue = true;
								dValueAux = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV, 3));
								dValueAux1 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV + 3, 2));
								dValueAux2 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV + 3 + 2, 2 + iErrorOffset));
								if (bAccurateValue)
								{
								  dValueAux2 = dValueAux2 / 10;
								}

								m_dCurrentHA.Value = Maths.DegreesToRadians(dValueAux + dValueAux1 / 60.0 + dValueAux2 / 3600.0);
								m_dCurrentHA.IsValue = true;
								iResult = TPSMeasureResult.OK;
							}
							else
							{
								 iResult = TPSMeasureResult.CommunicationError;
							}
						 }
						 else
						 {
							  iResult = TPSMeasureResult.CommunicationError;
						 }
					}
					else
					{
						 iResult = TPSMeasureResult.CommunicationError;
					}
			  }
			  else
			  {
					iResult = TPSMeasureResult.Timeout;
			  }

			  // Any failed read sends "<060".
			  if (iResult != TPSMeasureResult.OK)
			  {					
					m_port.SendCommand("<060" + Convert.ToString("\x03"));
			  }

			  // Restoring the timeout and clearing the frame count lets later commands finish on
			  // their first terminator.
			  m_port.ResetTimeout();
			  m_iWaitingAnswer = 0;

			  return iResult;
        }

	     /// <summary>
	     /// Builds DDDMMSS with whole seconds and carries rounding overflow upward. For example,
	     /// 359°59'59.6" rounds to 60 s, which carries to 0 s, 60 min to 0 min, and 360° to 0°,
	     /// giving "0000000".
	     /// </summary>
	     private static string FormatDMS(double dDeg, double dMin, double dSec)
        {
			  double dS = Math.Round(dSec, MidpointRounding.AwayFromZero);
			  if (dS >= 60) { dS -= 60; dMin += 1; }
			  if (dMin >= 60) { dMin -= 60; dDeg += 1; }
			  if (dDeg >= 360) { dDeg -= 360; }
			  return dDeg.ToString("F0").PadLeft(3, '0') + dMin.ToString("F0").PadLeft(2, '0') + dS.ToString("F0").PadLeft(2, '0');
        }

	     /// <summary>
	     /// Unit letters other than "g" and "d" leave both strings empty, so nothing is sent and
	     /// false is returned.
	     /// </summary>
	     private bool SetHAVA(double dHA, double dVA, string sAngleUnit)
        {
			  bool bSuccess = false;
			  string sHa = "";
			  string sVa = "";
			  if (sAngleUnit == "g")
			  {
					dHA = Maths.RadiansToGrads(dHA);
					dVA = Maths.RadiansToGrads(dVA);
					// Grades are multiplied by 10000 and padded to 7 digits; 100 grades becomes
					// "1000000".
					double dAux = (dHA * 10000);
					sHa = dAux.ToString("F0").PadLeft(7, '0');
					dAux = (dVA * 10000);
					sVa = dAux.ToString("F0").PadLeft(7, '0');
			  }
			  else if (sAngleUnit == "d")
			  {
					double dDeg;
					double dMin;
					double dSec;
					Maths.RadiansToDMS(dHA, 4, out dDeg, out dMin, out dSec);
					sHa = FormatDMS(dDeg, dMin, dSec);
					Maths.RadiansToDMS(dVA, 4, out dDeg, out dMin, out dSec);
					sVa = FormatDMS(dDeg, dMin, dSec);
			  }

			  if (sHa.Length > 0 && sVa.Length > 0)
			  {
					m_iWaitingAnswer = 2;
					string sAnswer = "";
					// The frame is "TFA+" + vertical + "+" + horizontal + unit letter, then the
					// CalcBCC checksum of that text and ETX. Vertical comes first, matching the
					// read order.
					string sAux = "TFA+" + sVa + "+" + sHa + sAngleUnit;
					string sBCC = CalcBCC(sAux);
	
					m_port.SetTimeoutTemporary(30);
					if (m_port.SendCommand(sAux + sBCC + Convert.ToString("\x03"), out sAnswer))
					{
						 m_port.SendCommand(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"));
						 // Success means only that a reply arrived; its content is not checked
						 // before the acknowledgement is sent.
						 bSuccess = true;
					}
					else
					{
						 bSuccess = false;
					}

					if (!bSuccess)
					{					
						 m_port.SendCommand("<060" + Convert.ToString("\x03"));
					}

					m_port.ResetTimeout();
					m_iWaitingAnswer = 0;			  
			  }

			  return bSuccess;
		 }

		 /// <summary>
		 /// The deltas are added to the freshly read angles and wrapped by AdjustAngle, so targets
		 /// stay in range even when crossing zero.
		 /// </summary>
		 public override bool PositioningRelative(double dDeltaHA, double dDeltaVA)
		 {
			  bool bSuccess = base.PositioningRelative(dDeltaHA, dDeltaVA);

			  if (m_bMotorized)
			  {
					string sAngleUnit;
					TPSMeasureResult iResult = GetHAVA(out sAngleUnit);
					if (iResult == TPSMeasureResult.OK)
					{
						 int iDirMotor = 1;
						 double dNewHA = Maths.AdjustAngle(m_dCurrentHA.Value + dDeltaHA * iDirMotor, AngleType.atRadians);
						 double dNewVA = Maths.AdjustAngle(m_dCurrentVA.Value + dDeltaVA * iDirMotor, AngleType.atRadians);

						 bSuccess = SetHAVA(dNewHA, dNewVA, sAngleUnit);
					}
			  }

			  return bSuccess;
		 }

	     public override bool PositioningAbsolute(double dHA, double dVA)
        {
			  bool bSuccess = base.PositioningAbsolute(dHA, dVA);

			  if (m_bMotorized)
			  {					
					string sAngleUnit;
					TPSMeasureResult iResult = GetHAVA(out sAngleUnit);
					if (iResult == TPSMeasureResult.OK)
					{
						 bSuccess = SetHAVA(dHA, dVA, sAngleUnit);
					}
			  }

			  return bSuccess;
		 }

	     /// <summary>
	     /// The vertical angle just read is written back unchanged, so only the horizontal angle
	     /// moves.
	     /// </summary>
	     public override bool PositioningAbsolute(double dHA)
        {
			  bool bSuccess = base.PositioningAbsolute(dHA);

			  if (m_bMotorized)
			  {					
					string sAngleUnit;
					TPSMeasureResult iResult = GetHAVA(out sAngleUnit);
					if (iResult == TPSMeasureResult.OK)
					{
						 bSuccess = SetHAVA(dHA, m_dCurrentVA.Value, sAngleUnit);
					}
			  }

			  return bSuccess;
		 }

		 /// <summary>
		 /// The opposite face is HA + π and VA mirrored as 2π − VA. For example, HA 0.5 and VA 1.5
		 /// become 3.6416 and 4.7832 rad.
		 /// </summary>
		 public override bool ChangeFace()
		 {
			  bool bSuccess = base.ChangeFace();

			  if (m_bMotorized)
			  {					
					string sAngleUnit = "";
					TPSMeasureResult iResult = GetHAVA(out sAngleUnit);
					if (iResult == TPSMeasureResult.OK)
					{
						 double dNewHA = Maths.AdjustAngle(m_dCurrentHA.Value + Math.PI, AngleType.atRadians);
						 double dNewVA = Maths.AdjustAngle(2 * Math.PI - m_dCurrentVA.Value, AngleType.atRadians);

						 bSuccess = SetHAVA(dNewHA, dNewVA, sAngleUnit);
					}
			  }

			  return bSuccess;
		 }
    }
}
