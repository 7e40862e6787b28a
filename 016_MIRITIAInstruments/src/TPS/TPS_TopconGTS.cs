/*
 * Drives a Topcon GTS total station over the serial port using ETX-terminated text frames.
 * Connecting sends "<060" then "Z12089". An angle read sends Z10091, then C067, then waits for the
 * data frame; a distance measurement sends Z34093, then C067. Every parsed data frame is
 * acknowledged with "\x06006\x03". m_iWaitingAnswer and m_port_OnCheckEndReceive together decide
 * when a reply is complete. Parsed angles go into the shared m_dCurrentHA, m_dCurrentVA and
 * m_currentAngleStatus fields, which the motorized subclass also relies on.
 */
using System;
using System.Threading;

using MIRITIA.Core;
using MIRITIA.Instruments;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
	 public class TPS_TopconGTS : TPSInstrument
    {
		 /// <summary>
		 /// The number of ETX terminators the current exchange must collect before the port treats
		 /// the reply as complete. At 0, the first terminator ends it. The methods that raise it
		 /// set it back to 0 when they finish.
		 /// </summary>
		 protected int m_iWaitingAnswer;

        public TPS_TopconGTS(Context context, InstrumentProfileTPS profile) : base(context, profile)
        {
			  m_sEndAnswer = Convert.ToString("\x03");
			  m_iWaitingAnswer = 0;
        }

        protected override void StartDeviceConnection()
        {
            m_bConnecting = true;
            m_bOpenPort = OpenPort();
            if (m_bOpenPort)
            {
                string sAnswer;

                // A reply to "<060" is enough to count as connected; the reply to "Z12089" is
                // ignored.
                if (m_port.SendCommand("<060" + Convert.ToString("\x03"), out sAnswer))
                {
						  m_port.SendCommand("Z12089" + Convert.ToString("\x03"), out sAnswer);
                    m_bConnected = true;
						  // Message: TPS XXX connected
                    TPSConnected("TPS Topcon GTS");
						  m_port.TimeoutLength = 2;
                    DeviceConnectionCompleted();
                }

					 if (! m_bConnected)
                {
                    TPSNotFound();
		          }

                m_bConnecting = false;
					 
            }
            else
            {
                TPSNotFound();
                m_bConnecting = false;
            }
        }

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

		      // Only prism and reflectorless send a fixed frame to the instrument; any other type
		      // changes only the base class state.
		      if (mode == TPSReflectorType.Prism)
				{
					 m_port.SendCommand("ZB0040" + Convert.ToString("\x03"));
				}
				else if (mode == TPSReflectorType.ReflectorLess)
				{
					 m_port.SendCommand("ZB1041" + Convert.ToString("\x03"));
				}
        }

        public override void SetLaserPointer(bool bValue)
        {
            base.SetLaserPointer(bValue);
        }

        public override void SetLaserPlummet(bool bValue)
        {
        }

	     /// <summary>
	     /// Reads the current angles to learn the unit letter, acknowledges that reply, then sends
	     /// "J+" with the angle in grades ×10000 padded to 7 digits, the reply's unit letter, the
	     /// BCC and ETX. For example, π/2 rad becomes "J+1000000g". Any rejected step returns
	     /// false.
	     /// </summary>
	     protected override bool SetHA(double dHorizAngle)
        {
			  string sAnswer;
			  bool bSuccess = false;

			  try
			  {
			  
					if(m_port.SendCommand("<060" + Convert.ToString("\x03")) == true)
					{
						// The C067 reply needs the acknowledgement frame and the data frame, so
						// two terminators are required.
						m_iWaitingAnswer = 2;

						if (m_port.SendCommand("C067" + Convert.ToString("\x03"), out sAnswer))
						{
							// The five-character acknowledgement frame is skipped so that index 0
							// is the layout marker of the data frame.
							int iIndexAck = sAnswer.IndexOf(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"), StringComparison.Ordinal);

							if (iIndexAck >= 0)
							{
								 sAnswer = sAnswer.Substring(iIndexAck + 5);
							}

							if (sAnswer.Length >= 26)
							{
								if (sAnswer[0] == '<' || sAnswer[0] == '\'')
								{
									 m_port.SendCommand(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"));

									int iIndex;
									bool bAccurate = (sAnswer[0] == '\'');
									if (bAccurate)
									{
										iIndex = 24;
									}
									else
									{
										iIndex = 21;
									}

									// The count drops back to one terminator before the J command,
									// whose reply is a single frame.
									m_iWaitingAnswer = 0;
									if (sAnswer[iIndex] == 'g' || sAnswer[iIndex] == 'd')
									{
										dHorizAngle = Maths.RadiansToAngleType(dHorizAngle, AngleType.atGrades);
										string sCommand = "J+" + (dHorizAngle * 10000).ToString("F0").PadLeft(7, '0') + sAnswer[iIndex];
										string sBCC = CalcBCC(sCommand);
							
										if (m_port.SendCommand(sCommand + sBCC + Convert.ToString("\x03"), out sAnswer))
										{
											bSuccess = true;
										}
										else
										{
											bSuccess = false;
										}
									}
									else
									{
										bSuccess = false;
									}
								}
								else
								{
									 bSuccess = false;
								}
							}
							else
							{
								 bSuccess = false;
							}
						}						
						else
						{
							 bSuccess = false;
						}
					}
			  }
			  finally
			  {
					// The finally block clears the count even when an exception escapes; there is
					// no catch, so the exception still propagates.
					m_iWaitingAnswer = 0;
			  }

			  return bSuccess;
        }

	     /// <summary>
	     /// XORs the character codes of the frame and writes the result in decimal, padded to 3
	     /// digits. For example, "AB" gives 65 ^ 66 = 3, which becomes "003". For ASCII input the
	     /// XOR stays below 128, so three digits always suffice.
	     /// </summary>
	     protected string CalcBCC(string sCommand)
        {
			  int iBCC = 0;

			  for (int i = 0; i < sCommand.Length; i++)
			  {
					iBCC ^= sCommand[i];
			  }

			  return iBCC.ToString().PadLeft(3, '0');
        }

		  /// <summary>
		  /// Counts how many ETX terminators are in the bytes received so far. With none, reading
		  /// continues. With a nonzero m_iWaitingAnswer, it completes once the count reaches that
		  /// number: a buffer "\x06006\x03&lt;…\x03" holds 2, which satisfies a wait for 2.
		  /// Otherwise any single terminator completes it.
		  /// </summary>
		  public override bool m_port_OnCheckEndReceive(byte[] data, int iLength) 
		  {
			  string sData = Common.ByteArrayToString(data, iLength);			  

			  int iAck = 0;
			  int iIndexOfEnd = sData.IndexOf(m_sEndAnswer, StringComparison.Ordinal);
			  while (iIndexOfEnd >= 0)
			  {
					iAck++;
					sData = sData.Substring(iIndexOfEnd + m_sEndAnswer.Length);
					iIndexOfEnd = sData.IndexOf(m_sEndAnswer, StringComparison.Ordinal);
			  }

			  if (iAck == 0)
			  {
					return false;
			  }

			  if (m_iWaitingAnswer > 0)
			  {
					if ((m_iWaitingAnswer - iAck) <= 0)
					{
						 return true;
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

        /// <summary>
        /// Returns true only when the result is OK. Exceptions become CommunicationError, the frame
        /// count is cleared in finally, and the error message is shown only when bShowMsg is set
        /// and the measurement failed.
        /// </summary>
        protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
        {			  
			  int iErrorCode = 0;
			  string sAnswer;
			  TPSMeasureResult iResult = TPSMeasureResult.CommunicationError;

			  dHorizAngle = 0;
			  dVertAngle = 0;
			  dSlopeDist.IsValue = false; dSlopeDist.Value = 0;


			  try
			  {
			  
						 if (bMeasureDist == true)
						 {
							 // Z34093 must be answered before C067 is sent. C067 then gets a 30
							 // timeout and a two-frame wait.
							 if (m_port.SendCommand("Z34093" + Convert.ToString("\x03"), out sAnswer))
							 {
									m_iWaitingAnswer = 2;
									m_port.SetTimeoutTemporary(30);

									if (m_port.SendCommand("C067" + Convert.ToString("\x03"), out sAnswer))
									{
										 m_port.SendCommand(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"));
		
										 bool bMetric = false;
										 // The data frame starts at '?' or, failing that, at '('.
										 // Finding '(' selects the longer layout flagged as
										 // bMetric.
										 int iIndex = sAnswer.IndexOf("?");
										 if (iIndex < 0)
										 {
											iIndex = sAnswer.IndexOf("(");
											bMetric = true;
										 }
										 
										 if (iIndex >= 0)
										 {
											 sAnswer = sAnswer.Substring(iIndex);
											 int iDistUnitIndex;
											 int iDistLength;
											 int iAngleUnitIndex;
											 int iAngleLength;
											 int iAngleOffsetH;
											 int iAngleOffsetV;
											 double dAngleToRad;
											 double dDistToMeters;

											 // In the '(' layout the distance has 9 digits at 2
											 // with its unit at 11, the angles have 8 digits with
											 // vertical at 12 and horizontal at 21 and the unit at
											 // 29, and the scales are 10000 and 100000. The '?'
											 // layout uses 8 digits at 2 with the unit at 10,
											 // 7-digit angles at 11 and 19 with the unit at 26,
											 // and the scales 1000 and 10000.
											 if (bMetric)
											 {
												 iDistUnitIndex = 11;
												 iDistLength = 9;
												 iAngleUnitIndex = 29;
												 iAngleLength = 8;
												 iAngleOffsetH = 21;
												 iAngleOffsetV = 12;
												 iErrorCode = 0;
												 dAngleToRad = 100000;
												 dDistToMeters = 10000;
											 }
											 else
											 {
												 iDistUnitIndex = 10;
												 iDistLength = 8;
												 iAngleUnitIndex = 26;
												 iAngleLength = 7;
												 iAngleOffsetH = 19;
												 iAngleOffsetV = 11;
												 iErrorCode = 0;
												 dAngleToRad = 10000;
												 dDistToMeters = 1000;
											 }


											 if (sAnswer.Length >= 49)
											 {
												 if (sAnswer[0] == '?' || sAnswer[0] == '(')
												 {
													  // 'm' is only rescaled; "00123456m" in the '?'
													  // layout becomes 123.456 m. 'f' is rescaled and then
													  // converted to meters. Any other letter leaves the
													  // distance invalid, which leads to
													  // CommunicationError.
													  if (sAnswer[iDistUnitIndex] == 'm')
													  {
															dSlopeDist.Value = Common.StringToDouble(sAnswer.Substring(2, iDistLength));
															dSlopeDist.Value = dSlopeDist.Value / dDistToMeters;
															dSlopeDist.IsValue = true;
													  }
													  else if (sAnswer[iDistUnitIndex] == 'f')
													  {
															dSlopeDist.Value = Common.StringToDouble(sAnswer.Substring(2, iDistLength));
															dSlopeDist.Value = Maths.FeetToMeter(dSlopeDist.Value / dDistToMeters);
															dSlopeDist.IsValue = true;
													  }

													  if (dSlopeDist.IsValue)
													  {
															if (sAnswer[iAngleUnitIndex] == 'g')
															{
																 m_dCurrentVA.Value = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV, iAngleLength));
																 m_dCurrentVA.Value = Maths.AngleTypeToRadians(m_dCurrentVA.Value / dAngleToRad, AngleType.atGrades);
																 m_dCurrentVA.IsValue = true;
																 m_dCurrentHA.Value = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH, iAngleLength));
																 m_dCurrentHA.Value = Maths.AngleTypeToRadians(m_dCurrentHA.Value / dAngleToRad, AngleType.atGrades);
																 m_dCurrentHA.IsValue = true;

																 dHorizAngle = m_dCurrentHA.Value;
																 dVertAngle = m_dCurrentVA.Value;
																 iResult = TPSMeasureResult.OK;
															}
															else if (sAnswer[iAngleUnitIndex] == 'd')
															{
																 // Degree fields are DDDMMSS; in the longer layout
																 // the seconds field has a third digit, for tenths.
																 double dValueAux = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV, 3));
																 double dValueAux1 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV + 3, 2));
																 double dValueAux2 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV + 3 + 2, iAngleLength - 5));
																 if (bMetric)
																 {
																	dValueAux2 = dValueAux2 / 10;
																 }

																 m_dCurrentVA.Value = Maths.DegreesToRadians(dValueAux + dValueAux1 / 60.0 + dValueAux2 / 3600.0);
																 m_dCurrentVA.IsValue = true;
																 dValueAux = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH, 3));
																 dValueAux1 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH + 3, 2));
																 dValueAux2 = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH + 3 + 2, iAngleLength - 5));
																 if (bMetric)
																 {
																	dValueAux2 = dValueAux2 / 10;
																 }

																 m_dCurrentHA.Value = Maths.DegreesToRadians(dValueAux + dValueAux1 / 60.0 + dValueAux2 / 3600.0);
																 m_dCurrentHA.IsValue = true;

																 dHorizAngle = m_dCurrentHA.Value;
																 dVertAngle = m_dCurrentVA.Value;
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
													  // Error code −1 marks a frame of the wrong shape for
													  // ShowMeasureError.
													  iErrorCode = -1;
													  iResult = TPSMeasureResult.CommunicationError;
												 }
											 }
											 else
											 {
												  iErrorCode = -1;
												  iResult = TPSMeasureResult.CommunicationError;
											 }
										 }
										 else
										 {
											 // A reply containing neither '?' nor '(' is reported
											 // as Timeout.
											 iResult = TPSMeasureResult.Timeout;
										 }
									 }
									 else
									 {
										 iResult = TPSMeasureResult.Timeout;
									 }
		
									 m_port.ResetTimeout();
							 }
							 else
							 {
								  iResult = TPSMeasureResult.Timeout;
							 }
						 }		// if (bMeasureDist == true)		
						 else
						 {
							  // The angles-only path uses the Z10091/C067 read below.
							  iResult = GetHAVA(true);
							  if (iResult == TPSMeasureResult.OK)
							  {
								 dHorizAngle = m_dCurrentHA.Value;
								 dVertAngle = m_dCurrentVA.Value;
							  }
						 }
			  }
			  catch
			  {
						 iResult = TPSMeasureResult.CommunicationError;
			  }
			  finally
			  {
					m_iWaitingAnswer = 0;
			  }

			  if (bShowMsg && iResult != TPSMeasureResult.OK)
			  {
					 ShowMeasureError(iResult, iErrorCode);
			  }

			return (iResult == TPSMeasureResult.OK);
        }

	     public override void StopMeasure()
        {
			  m_port.Abort2();
			  // After the pending exchange is aborted, "<060" is sent to the instrument.
			  m_port.SendCommand("<060" + Convert.ToString("\x03"));

			  m_bIsMeasuring = false;
        }

	     /// <summary>
	     /// The data frame is collected by a separate WaitAnswer call rather than by a frame count.
	     /// Vertical is read from offset 1 and horizontal from offset 9 in both layouts, with the
	     /// same scaling and DDDMMSS rules as the distance reply. The status is stored in
	     /// m_currentAngleStatus as well as returned.
	     /// </summary>
	     private TPSMeasureResult GetHAVA(bool bAccurate)
        {
			  string sAnswer;

			  if (m_port.SendCommand("Z10091" + Convert.ToString("\x03"), out sAnswer))
			  {
					if (m_port.SendCommand("C067" + Convert.ToString("\x03"), out sAnswer))
					{
							if (m_port.WaitAnswer(out sAnswer))
							{
								 m_port.SendCommand(Convert.ToString("\x06") + "006" + Convert.ToString("\x03"));
		
								 if (sAnswer.Length >= 26)
								 {
									 if (sAnswer[0] == '<' || sAnswer[0] == '\'')
									 {
										bool bAccurateValue = (sAnswer[0] == '\'');

										int iUnitIndex;								
										int iValueLength;
										int iErrorOffset;
										int iAngleOffsetV;
										int iAngleOffsetH;
										double dAngleToRad;

										if (bAccurateValue)
										{
											iUnitIndex = 24;
											iValueLength = 8;
											iAngleOffsetV = 9;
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


										 if (sAnswer[iUnitIndex] == 'g')
										 {
											 m_dCurrentVA.Value = Common.StringToDouble(sAnswer.Substring(iAngleOffsetH, iValueLength));
											 m_dCurrentVA.Value = Maths.AngleTypeToRadians(m_dCurrentVA.Value / dAngleToRad, AngleType.atGrades);
											 m_dCurrentVA.IsValue = true;
											 m_dCurrentHA.Value = Common.StringToDouble(sAnswer.Substring(iAngleOffsetV, iValueLength));
											 m_dCurrentHA.Value = Maths.AngleTypeToRadians(m_dCurrentHA.Value / dAngleToRad, AngleType.atGrades);
											 m_dCurrentHA.IsValue = true;
											 m_currentAngleStatus = TPSMeasureResult.OK;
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
											 m_currentAngleStatus = TPSMeasureResult.OK;
										 }
										 else
										 {
											 m_currentAngleStatus = TPSMeasureResult.CommunicationError;
										 }
									 }
									 else
									 {
										  m_currentAngleStatus = TPSMeasureResult.CommunicationError;
									 }
								 }
								 else
								 {
									  m_currentAngleStatus = TPSMeasureResult.CommunicationError;
								 }
							}
							else
							{
								 m_currentAngleStatus = TPSMeasureResult.Timeout;
							}
					}
					else
					{
						 m_currentAngleStatus = TPSMeasureResult.Timeout;
					}
			  }
			  else
			  {
					m_currentAngleStatus = TPSMeasureResult.Timeout;
			  }

			  return m_currentAngleStatus;
        }

        public override bool UseInternalPrismConstant()
        {
            return true;
        }

        /// <summary>
        /// Reflectorless mode is offered, matching the ZB1041 frame in SetReflectorType, while
        /// long-range reflectorless is not.
        /// </summary>
        public override bool SupportRL()
        {
            return true;
        }

        public override bool SupportRLLongRange()
        {
            return false;
        }

        public override bool SupportLaserPointer()
        {
            return false;
        }

        public override bool SupportCustomTargets()
        {
            return false;
        }
    }
}
