/*
 * Zoom80 variant that asks at connection time whether reflectorless measuring and the laser
 * pointer exist, and always reports navigation light support.
 */
using MIRITIA.Core;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
    public class TPS_ZalnoLixZoom90 : TPS_ZalnoLixZoom80
    {
        private bool m_bSupportRLAndLaserPoint;

        public TPS_ZalnoLixZoom90(Context context, InstrumentProfileTPS profile)
            : base(context, profile)
        {
            m_bSupportRLAndLaserPoint = true;
        }

        protected override string SequenceNumber
        {
            get
            {
                // A new number is drawn only while m_bAskNext is set, and drawing it clears the
                // flag. If the generator yields 7, every read returns ",7" until the flag is set
                // again.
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

        public override bool SupportNavLight
        {
            get  { return true; }
        }

        protected override void RequestTPSInfo()
        {
            base.RequestTPSInfo();
            int iResult;
            string[] sAns;
            // The flag drops to false only when the fourth reply field is "73".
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
