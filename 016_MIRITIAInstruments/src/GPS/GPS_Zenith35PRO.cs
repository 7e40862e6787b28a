using System.IO.Ports;

#if __ANDROID__
using MIRITIA.Communication;
using MIRITIA.Communication.Serial;
using MIRITIA.Communication.Network.Http;
#else
#endif

namespace MIRITIA.Instruments.GPS
{
	public class GPS_Zenith35PRO : GPS_Zenith35
	{
		public GPS_Zenith35PRO(Android.Content.Context context, InstrumentProfileGPS profile, BubblePosition bubblePos, bool autoPolling) : base(context, profile, bubblePos, autoPolling, false)
		{
		}

	}
}
