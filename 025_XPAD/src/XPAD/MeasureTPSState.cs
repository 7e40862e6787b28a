using System;

namespace XPAD
{
    /// <summary>
    /// The state flags of a TPS measure (FieldbookMeasureTPS), written as a short in the job file.
    /// </summary>
    [Flags]
    public enum MeasureTPSState : short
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
        mtsFREESTATIONEHV = mtsFREESTATIONEH | mtsFREESTATIONEV
    }
}
