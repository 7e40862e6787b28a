using System;

namespace MIRITIA
{
    /// <summary>
    /// The state flags of a TPS measurement, kept by the job with each measure and handed to the
    /// formats through the measurement-book type callback. The formats use the short names.
    /// </summary>
    [Flags]
    public enum MeasureTPSState
    {
        mtsNone = 0,
        mtsDELETED = 1,
        mtsBACKSIGHT = 2,
        mtsUSEFORTPSSETUP = 4,
        mtsLINEWORKFIRSTPOINT = 8,
        mtsLINEWORKPOINT = 16,
        mtsFREESTATIONERR = 32,
        mtsFREESTATIONEH = 64,
        mtsFREESTATIONEV = 128,
        mtsFREESTATIONEHV = mtsFREESTATIONEH | mtsFREESTATIONEV,

        Backsight = mtsBACKSIGHT,
        LineworkFirstPoint = mtsLINEWORKFIRSTPOINT,
        LineworkPoint = mtsLINEWORKPOINT
    }
}
