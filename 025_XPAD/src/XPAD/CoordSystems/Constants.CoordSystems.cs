namespace MIRITIA
{
    public static partial class Constants
    {
        // The start of the combined factor (elevation factor times grid scale) that the TPS
        // coefficients page shows: 1, as the new job's page starts the same product.
        public const double PCT_RN_SALOTE_1955 = 1.0;
    }
}
