using System;

namespace XPAD
{
    /// <summary>
    /// The state flags of a picture point measure (FieldbookMeasurePicPoint), written as a short.
    /// </summary>
    [Flags]
    public enum MeasurePicPointState : short
    {
        Created = 0,
        Aligned = 1
    }
}
