/*
 * Unlike TPS_ZalnoLixZoom90, this class does not override SupportNavLight, so it keeps the
 * inherited value.
 */
using MIRITIA.Core;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// Same Zoom90 feature detection as TPS_ZalnoLixZoom90, layered on the long-range Bluetooth
    /// transport of the Zoom80 BTLR class.
    /// </summary>
    public class TPS_ZalnoLixZoom90BTLR : TPS_ZalnoLixZoom80BTLR
    {
        /// <summary>
        /// Starts true, so all three capability queries report support unless RequestTPSInfo clears
        /// it.
        /// </summary>
        private bool m_bSupportRLAndLaserPoint;

        public TPS_ZalnoLixZoom90BTLR(Context context, InstrumentProfileTPS profile)
            : base(context, profile)
        {
            m_bSupportRLAndLaserPoint = true;
        }

        protected override string SequenceNumber
        {
            get
            {
                // Reading advances the shared generator only when m_bAskNext is set, and then
                // clears it, so later reads repeat the same comma-prefixed number.
                if (m_bAskNext)
                {
                    int iSeqNumber = m_seqNumberGenerator.NextSequenceNumber;
                    m_iLastSequenceNumber = iSeqNumber;
                    m_bAskNext = false;
                    return "," + iSeqNumber.ToString();
                }
                else
                    return "," + m_iLastSequenceNumber.ToString();
            }
        }

        protected override void RequestTPSInfo()
        {
            base.RequestTPSInfo();
            int iResult;
            string[] sAns;
            // Runs after base.RequestTPSInfo. No reply, or fewer than four fields, leaves the flag
            // unchanged; a fourth field of "73" clears it.
            if (SendCommand("%R1Q,5140" + SequenceNumber + ":5" + Common.CR, out iResult, out sAns))
            {
                if (sAns.Length >= 4)
                    m_bSupportRLAndLaserPoint = (sAns[3] != "73");
            }
        }

        public override bool SupportRL()
        {
            return m_bSupportRLAndLaserPoint;
        }

        public override bool SupportRLLongRange()
        {
            return m_bSupportRLAndLaserPoint;
        }

        public override bool SupportLaserPointer()
        {
            return m_bSupportRLAndLaserPoint;
        }
    }
}
