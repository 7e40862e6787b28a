/*
 * Alrinor GeoCOM driver variant whose only change is setting the inherited m_bFlexLinePlus flag
 * when it is constructed.
 */
using MIRITIA.Core;
using MIRITIA.Communication;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
    public class TPS_AlrinorFlexLinePlus : TPS_AlrinorGeoCOM
    {
        public TPS_AlrinorFlexLinePlus(Context context, InstrumentProfileTPS profile):base(context, profile)
        {
            m_bFlexLinePlus = true;
        }
    }
}
