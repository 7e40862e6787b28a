namespace MIRITIA.Cad
{
    /// <summary>
    /// Flag utilizzati per la definizione del tipo di punto topografico
    /// </summary>
    public enum TopoPointType
    {
        /// <summary>
        /// Explicit contiguous values 0 to 10; keep them fixed if they are stored or exchanged as
        /// integers.
        /// </summary>
        cptSquare = 0,
        cptTriangle = 1,
        cptTPSStation = 2,
        cptTPSCurrentStation = 3,
        cptPrism = 4,
        cptCurrentPoint = 5,
        cptCurrentStakePoint = 6,
        cptAlreadyStakeout = 7,
        cptXLivePoint = 8,
        cptXLiveUserPos = 9,
        // A cross at the point (the subdivision screen marks its parcel's corners with it).
        CAD_TP_CROSS = 10,
    }
}
