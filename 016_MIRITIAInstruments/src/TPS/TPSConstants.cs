namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// The instrument's faces as GetCurrentFace numbers them (1 direct, 2 reverse); a measure that
    /// takes both faces asks for the next number.
    /// </summary>
    public static class TPSConstants
    {
        public const int TPS_POSITION_A_FACE = 1;
        public const int TPS_POSITION_B_FACE = 2;
        public const int TPS_POSITION_BOTH_FACES = 3;
    }
}
