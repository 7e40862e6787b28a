using System;

namespace MIRITIA.Core
{
    /// <summary>
    /// Measurement-book record types as TExportTopko names them; the codes of ImportExport.
    /// mtImport, a record that is skipped, has no code of its own there.
    /// </summary>
    internal enum MeasurementType
    {
        mtImport = 301,
        mtGP = ImportExport.ImportExport.RECTYPE_FBMEASUREGPS,
        mtGPDD = ImportExport.ImportExport.RECTYPE_FBMEASUREGPS_DISTDIST,
        mtGPOA = ImportExport.ImportExport.RECTYPE_FBMEASUREGPS_ALIGNOFF,
        mtTotalStation = ImportExport.ImportExport.RECTYPE_FBMEASURETPS
    }

    /// <summary>
    /// State bit of a GPS measurement taken on a base.
    /// </summary>
    [Flags]
    internal enum MeasurementState
    {
        instBase = 0x400
    }
}
