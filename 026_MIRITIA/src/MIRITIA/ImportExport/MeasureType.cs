using System;

namespace MIRITIA.ImportExport
{
    // The measurement-book record types and state bits as the formats name them. The record types
    // are the codes of ImportExport; the app sets the state bits, so their values must be those
    // it stores.

    internal enum MeasureType
    {
        GPS = ImportExport.RECTYPE_FBMEASUREGPS,
        TPS = ImportExport.RECTYPE_FBMEASURETPS
    }

    internal enum eMPType
    {
        mptGPS = ImportExport.RECTYPE_FBMEASUREGPS,
        mptDescro = ImportExport.RECTYPE_FBNOTE,
        mptTPS = ImportExport.RECTYPE_FBMEASURETPS,
        mptSetup = ImportExport.RECTYPE_FBTPSSETUP
    }

    [Flags]
    internal enum MeasureGPSState
    {
        LineworkFirstPoint = 0x100,
        LineworkPoint = 0x200,
        STATE_COORD = 0x800
    }

    /// <summary>
    /// The localization method that the localization callback reports; 0 is none.
    /// </summary>
    public enum TLocalizationMethod
    {
        LOC_2POINTS = 1,
        LOC_PROJ = 2
    }
}
