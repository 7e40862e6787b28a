/*
 * Drives a Pentax total station over the serial port with single-letter commands. "e" serves as
 * the connection probe and also as the angles-only read, and "a" takes a full measurement that
 * returns both angles and a slope distance. Replies are fixed-column text: HHG, VVG and SLM
 * markers sit at known offsets and are followed by numeric fields. Angle fields count 1/10000
 * grade and are stored in radians in the shared m_dCurrentHA and m_dCurrentVA fields, which
 * Measure copies to its out parameters. Setting the horizontal angle, the laser plummet and the
 * optional features are not supported.
 */
using System.Threading;

using MIRITIA.Core;
using MIRITIA.Instruments;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
	 public class TPS_PentaxBasic : TPSInstrument
    {
        public TPS_PentaxBasic(Context context, InstrumentProfileTPS profile) : base(context, profile)
        {
        }

        /// <summary>
        /// The port counts as connected only if the "e" probe gets a reply. The port timeout is
        /// then set to 2 before DeviceConnectionCompleted is called, and m_bConnecting is cleared
        /// on both the success and the failure path.
        /// </summary>
        protected override void StartDeviceConnection()
        {
            m_bConnecting = true;
            m_bOpenPort = OpenPort();
            if (m_bOpenPort)
            {
					 string sAnswer;
		          if (m_port.SendCommand("e", out sAnswer))
				    {
                    m_bConnected = true;
						  // Message: TPS XXX connected
                    TPSConnected("TPS Pentax");
						  m_port.TimeoutLength = 2;
                    DeviceConnectionCompleted();
                }

					 // Reached after both outcomes of the probe; the not-found message is raised
					 // only when no reply set m_bConnected.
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

        /// <summary>
        /// The stored settings are forced off before the matching setters run, so settings and
        /// device agree. Reflector type and EDM mode are taken from the saved settings as they are.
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
        }

        public override void SetLaserPointer(bool bValue)
        {
            base.SetLaserPointer(bValue);
        }

        public override void SetLaserPlummet(bool bValue)
        {
		  }

	     /// <summary>
	     /// The horizontal angle cannot be set on this instrument, so callers always get failure.
	     /// </summary>
	     protected override bool SetHA(double dHorizAngle)
        {
			  return false;
        }

        /// <summary>
        /// Returns true only when the result is OK. Any exception becomes CommunicationError, and
        /// the error message is shown only when bShowMsg is set and the measurement failed.
        /// </summary>
        protected override bool Measure(bool bMeasureDist, bool bShowMsg, out double dHorizAngle, out double dVertAngle, out XDouble dSlopeDist)
        {			  
			  int iErrorCode = 0;
			  string sAnswer;
			  TPSMeasureResult iResult = TPSMeasureResult.CommunicationError;

			  dHorizAngle = 0;
			  dVertAngle = 0;
			  // The fields are assigned one by one to definitely assign the out struct. All
			  // outputs stay zero and invalid unless parsing succeeds.
			  dSlopeDist.IsValue = false; dSlopeDist.Value = 0;


			  try
			  {
					if (bMeasureDist == true)
					{

						 // A distance measurement gets a temporary 30 timeout, which ResetTimeout
						 // below restores after the reply or a timeout.
						 m_port.SetTimeoutTemporary(30);
						 if (m_port.SendCommand("a", out sAnswer))
						 {
							// The layout has HHG at 0 with 8 digits at 7, VVG at 15 with 8 digits
							// at 22, and SLM at 30 with 9 digits at 34, so 43 characters are
							// needed for the last Substring. For example, "01000000" gives
							// 1000000/10000 = 100 grades = π/2 rad.
							if (sAnswer.Length >= 43 && sAnswer.Substring(0,3) == "HHG" && sAnswer.Substring(15,3) == "VVG" && sAnswer.Substring(30,3) == "SLM")
                     {
								 m_dCurrentHA.Value = Common.StringToDouble(sAnswer.Substring(7, 8));
								 m_dCurrentHA.Value = Maths.AngleTypeToRadians(m_dCurrentHA.Value / 10000, AngleType.atGrades);
								 m_dCurrentHA.IsValue = true;
								 m_dCurrentVA.Value = Common.StringToDouble(sAnswer.Substring(22, 8));
								 m_dCurrentVA.Value = Maths.AngleTypeToRadians(m_dCurrentVA.Value / 10000, AngleType.atGrades);
								 m_dCurrentVA.IsValue = true;
						       // The slope distance is stored exactly as parsed, with no scaling
						       // applied.
						       dSlopeDist.Value = Common.StringToDouble(sAnswer.Substring(34, 9));
						       dSlopeDist.IsValue = true;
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
							 iResult = TPSMeasureResult.Timeout;
						 }
						 m_port.ResetTimeout();
					}		// if (bMeasureDist == true)		
					else
					{
						 // The angles-only path reuses the "e" read, which also refreshes
						 // m_currentAngleStatus.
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

			  if (bShowMsg && iResult != TPSMeasureResult.OK)
			  {
					 ShowMeasureError(iResult, iErrorCode);
			  }

			  return (iResult == TPSMeasureResult.OK);
        }

	     public override void StopMeasure()
        {
			  // Abort2 interrupts any pending port exchange before the measuring flag is cleared.
			  m_port.Abort2();
			  m_bIsMeasuring = false;
        }

	     /// <summary>
	     /// The reply uses the same layout as the first 30 characters of the "a" reply. The status
	     /// is stored in m_currentAngleStatus as well as returned, so other code can read the last
	     /// angle outcome.
	     /// </summary>
	     private TPSMeasureResult GetHAVA(bool bAccurate)
        {
			  string sAnswer;

			  if (m_port.SendCommand("e", out sAnswer))
			  {				  
					if (sAnswer.Length >= 30 && sAnswer.Substring(0,3) == "HHG" && sAnswer.Substring(15,3) == "VVG")
					{
						m_dCurrentHA.Value = Common.StringToDouble(sAnswer.Substring(7, 8));
						m_dCurrentHA.Value = Maths.AngleTypeToRadians(m_dCurrentHA.Value / 10000, AngleType.atGrades);
						m_dCurrentHA.IsValue = true;
						m_dCurrentVA.Value = Common.StringToDouble(sAnswer.Substring(22, 8));
						m_dCurrentVA.Value = Maths.AngleTypeToRadians(m_dCurrentVA.Value / 10000, AngleType.atGrades);
						m_dCurrentVA.IsValue = true;
						m_currentAngleStatus = TPSMeasureResult.OK;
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

			  return m_currentAngleStatus;
        }

        /// <summary>
        /// The capability answers below tell the base class which features to offer for this model.
        /// </summary>
        public override bool UseInternalPrismConstant()
        {
            return true;
        }

        public override bool SupportRL()
        {
            return false;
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
