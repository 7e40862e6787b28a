namespace XPAD.Survey
{
    public partial class Page1Fragment
    {
        /// <summary>
        /// The positions in the screen's string list (HiddenPointsDistDist.Strings, an array read
        /// by index) of the captions page 1 names. Nothing in the source gives them; they are the
        /// indices that page 2 reads for its panels of the same role: the start label, the datum
        /// point and its hint, the first distance (no minimum below 0), the blank-allowed second
        /// distance and the back reading that page 2's third distance is seeded from.
        /// </summary>
        private static class StringIndex
        {
            internal const int PointOfStartStation = 81;
            internal const int DatumPoint = 1;
            internal const int FromCoordinates = 6;
            internal const int TargetHeight = 64;
            internal const int EquipmentHeight = 81;
            internal const int BackReading = 82;
        }
    }
}
