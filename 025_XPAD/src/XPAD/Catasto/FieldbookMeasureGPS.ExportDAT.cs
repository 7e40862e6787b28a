namespace XPAD
{
    // The covariances (XX, XY, XZ, YY, YZ, ZZ) of a hidden point's position that the DAT export
    // copies to the GPS vector it makes of the point; the records do not store them, so they
    // stay 0 (none known).
    public partial class FieldbookMeasureGPSAlignOffset
    {
        public double CovXX, CovXY, CovXZ, CovYY, CovYZ, CovZZ;
    }

    public partial class FieldbookMeasureGPSDistDist
    {
        public double CovXX, CovXY, CovXZ, CovYY, CovYZ, CovZZ;
    }
}
