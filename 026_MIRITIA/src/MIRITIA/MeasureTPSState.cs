using System;

namespace MIRITIA
{
    /// <summary>
    /// The state flags of a TPS measurement as the formats read them from the measurement-book
    /// type callback; the values are the app's (XPAD.MeasureTPSState mtsBACKSIGHT,
    /// mtsLINEWORKFIRSTPOINT, mtsLINEWORKPOINT).
    /// </summary>
    [Flags]
    internal enum MeasureTPSState
    {
        Backsight = 2,
        LineworkFirstPoint = 8,
        LineworkPoint = 16
    }
}
