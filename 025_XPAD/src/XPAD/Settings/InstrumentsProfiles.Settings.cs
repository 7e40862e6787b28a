namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        // The positions of the RTK GPRS page's captions: its title in the profile editor's
        // TabTitles (the page's own tab), the rest in its strings, after the 21 that the editor
        // and its other pages take.
        public const int RESOURCE_RTK_LABEL = 4;
        public const int RESOURCE_PROVIDER_LABEL = 21, RESOURCE_CAST_LABEL = 22, RESOURCE_CAST_CODE_LABEL = 23,
            RESOURCE_CAST_DATAFORMAT_LABEL = 24, RESOURCE_CAST_NETWORK_LABEL = 25, RESOURCE_CAST_RTCM31_LABEL = 26,
            RESOURCE_CAST_SENDGPUID_LABEL = 27, RESOURCE_CAST_GPUIDJID_LABEL = 28, RESOURCE_CAST_GPUIDUID_LABEL = 29,
            RESOURCE_MANAGE_PROVIDERS_LABEL = 30, RESOURCE_MANAGE_CASTS_LABEL = 31;
    }
}
