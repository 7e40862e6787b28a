/*
 * Names the positions of the instrument profile texts, covering radio settings, external radio
 * modes and RTK radio choices, with implicit values counted from zero in order.
 */
namespace XPAD.Settings
{
    /// <summary>
    /// The positions of the instrument profile pages' texts in their language form (NewInstrumentProfile.TabTitles).
    /// </summary>
    public enum StringId
    {
        RK_InstrumentHeader,
        RK_INSTRUMENT_RADIO_MODE,
        RK_INSTRUMENT_RADIO_SPACING,
        RK_INSTRUMENT_RADIO_POWER,
        RK_INSTRUMENT_RADIO_FREQUENCIES,
        RK_INSTRUMENT_DIFFERENTIAL_FORMAT,
        RK_INSTRUMENT_BASE_ID,
        RK_INSTRUMENT_BASE_ID_NUMBER,
        RK_INSTRUMENT_RADIO_BAUDRATE,
        /// <summary>
        /// The nine external radio mode members take 9 through 17, and the RTK choices take 18 to
        /// 20; an insertion above moves them all.
        /// </summary>
        RK_RADIO_EXT_MODE_DISABLED,
        RK_RADIO_EXT_MODE_433_bps9600,
        RK_RADIO_EXT_MODE_443,
        RK_RADIO_EXT_MODE_460_bps9600,
        RK_RADIO_EXT_MODE_433_bps19200,
        RK_RADIO_EXT_MODE_460_bps19200,
        RK_RADIO_EXT_MODE_SE_10_UHF,
        RK_RADIO_EXT_MODE_GE_10_UHF,
        RK_RADIO_30_UHF,
        RK_RTK_RADIO_NONE,
        RK_RTK_RADIO_NARROW,
        RK_RTK_RADIO_WIDE,
        RK_CANCEL_OPERATION,
    }
}
