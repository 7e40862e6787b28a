/*
 * Holds the stakeout selection screen's fixed values: integer string indices, drawing parameters,
 * and the string keys under which picked geometry goes out as extras and is read back. Being
 * const, each value is copied into every using site at compile time, so the sender and the reader
 * agree only while both build against these same names.
 */
namespace XPAD.Stakeout
{
    /// <summary> The object stakeout selection screen's constants: the indices of its strings (SelectStakeoutObject.Strings) and the keys of the extras it hands to the stakeout screen and reads back. </summary>
    internal static class ConstantData
    {
        /// <summary>
        /// Indices 0 to 9 run without gaps; STAKEOUTOBJECT_TAB3_NAME at 9 means the string array
        /// needs at least ten entries.
        /// </summary>
        internal const int STAKEOUTOBJECT_BASEOFSLOPE = 0;
        internal const int STAKEOUTOBJECT_CAPTION_SETREFERENCELINE = 1;
        internal const int STAKEOUTOBJECT_CAPTION_SETSTAKEOUTOBJECT = 2;
        internal const int STAKEOUTOBJECT_ERROR_INVALIDDATA = 3;
        internal const int STAKEOUTOBJECT_ERROR_INVALIDPOINT = 4;
        internal const int STAKEOUTOBJECT_ERROR_TITLE = 5;
        internal const int STAKEOUTOBJECT_SEARCHINGLABEL = 6;
        internal const int STAKEOUTOBJECT_TAB1_NAME = 7;
        internal const int STAKEOUTOBJECT_TAB2_NAME = 8;
        internal const int STAKEOUTOBJECT_TAB3_NAME = 9;
        // The drawing's numbers: the pick aperture (dp), the least distance between picked
        // points, the factors of the base of slope, ditch and offset, no label position.
        internal const int GRAPH_SELECT_ITEM_SIZE = 10;
        /// <summary>
        /// Typed double, unlike the int aperture above, so it compares directly with computed
        /// coordinate distances.
        /// </summary>
        internal const double CAD_STAKEOUTOBJECT_MINDISTANCE = 0.001;
        /// <summary>
        /// All three factors are 1.0, so multiplying by them leaves values unchanged.
        /// </summary>
        internal const double STAKEOUT_BASEOFSLOPE_SCALE = 1.0;
        internal const double STAKEOUT_DITCH_SCALE = 1.0;
        internal const double STAKEOUT_OFFSET_BASEOFSLOPE_SCALE = 1.0;
        /// <summary>
        /// Declared short, so it fits short id fields without a cast and compares with int ids by
        /// implicit widening.
        /// </summary>
        internal const short GRAPH_ID_NONE = 0;
        /// <summary>
        /// Each key's text equals its constant's name, except CONSTANT_DISTANCE; keys match only by
        /// exact string.
        /// </summary>
        internal const string CONSTANT_ABSCISSA_TYPE = "CONSTANT_ABSCISSA_TYPE";
        internal const string CONSTANT_ARCDIRECTION_IS_CCW = "CONSTANT_ARCDIRECTION_IS_CCW";
        /// <summary>
        /// A point travels as four extras under parallel keys: X, Y, Z and ZISOK. The same pattern
        /// repeats for R1, origin, reference, stakeout and target points, so a reader must fetch
        /// all four.
        /// </summary>
        internal const string CONSTANT_BASEOFSLOPE_POINT_X = "CONSTANT_BASEOFSLOPE_POINT_X";
        internal const string CONSTANT_BASEOFSLOPE_POINT_Y = "CONSTANT_BASEOFSLOPE_POINT_Y";
        internal const string CONSTANT_BASEOFSLOPE_POINT_Z = "CONSTANT_BASEOFSLOPE_POINT_Z";
        internal const string CONSTANT_BASEOFSLOPE_POINT_ZISOK = "CONSTANT_BASEOFSLOPE_POINT_ZISOK";
        internal const string CONSTANT_CIRCLE_ANGFIN = "CONSTANT_CIRCLE_ANGFIN";
        internal const string CONSTANT_CIRCLE_ANGINI = "CONSTANT_CIRCLE_ANGINI";
        internal const string CONSTANT_CIRCLE_ARCLENGTH = "CONSTANT_CIRCLE_ARCLENGTH";
        internal const string CONSTANT_CIRCLE_R1_X = "CONSTANT_CIRCLE_R1_X";
        internal const string CONSTANT_CIRCLE_R1_Y = "CONSTANT_CIRCLE_R1_Y";
        internal const string CONSTANT_CIRCLE_R1_Z = "CONSTANT_CIRCLE_R1_Z";
        internal const string CONSTANT_CIRCLE_R1_ZISOK = "CONSTANT_CIRCLE_R1_ZISOK";
        internal const string CONSTANT_CIRCLE_RADIUS = "CONSTANT_CIRCLE_RADIUS";
        internal const string CONSTANT_DIRECTION_OFFSET = "CONSTANT_DIRECTION_OFFSET";
        /// <summary>
        /// This key is stored as "distance", so reading the extra by the literal text
        /// CONSTANT_DISTANCE would find nothing.
        /// </summary>
        internal const string CONSTANT_DISTANCE = "distance";
        internal const string CONSTANT_FROMTOPOPOINTS = "CONSTANT_FROMTOPOPOINTS";
        internal const string CONSTANT_LONGITUDINAL = "CONSTANT_LONGITUDINAL";
        internal const string CONSTANT_OFFSET = "CONSTANT_OFFSET";
        internal const string CONSTANT_ORIGIN_REFPOINT_X = "CONSTANT_ORIGIN_REFPOINT_X";
        internal const string CONSTANT_ORIGIN_REFPOINT_Y = "CONSTANT_ORIGIN_REFPOINT_Y";
        internal const string CONSTANT_ORIGIN_REFPOINT_Z = "CONSTANT_ORIGIN_REFPOINT_Z";
        internal const string CONSTANT_ORIGIN_REFPOINT_ZISOK = "CONSTANT_ORIGIN_REFPOINT_ZISOK";
        internal const string CONSTANT_REFERENCEPOINT_X = "CONSTANT_REFERENCEPOINT_X";
        internal const string CONSTANT_REFERENCEPOINT_Y = "CONSTANT_REFERENCEPOINT_Y";
        internal const string CONSTANT_REFERENCEPOINT_Z = "CONSTANT_REFERENCEPOINT_Z";
        internal const string CONSTANT_REFERENCEPOINT_ZISOK = "CONSTANT_REFERENCEPOINT_ZISOK";
        internal const string CONSTANT_SIDESLOPE_CUT = "CONSTANT_SIDESLOPE_CUT";
        internal const string CONSTANT_SIDESLOPE_FILL = "CONSTANT_SIDESLOPE_FILL";
        internal const string CONSTANT_STAKEOUTPOINT_X = "CONSTANT_STAKEOUTPOINT_X";
        internal const string CONSTANT_STAKEOUTPOINT_Y = "CONSTANT_STAKEOUTPOINT_Y";
        internal const string CONSTANT_STAKEOUTPOINT_Z = "CONSTANT_STAKEOUTPOINT_Z";
        internal const string CONSTANT_STAKEOUTPOINT_ZISOK = "CONSTANT_STAKEOUTPOINT_ZISOK";
        internal const string CONSTANT_TARGET_REFPOINT_X = "CONSTANT_TARGET_REFPOINT_X";
        internal const string CONSTANT_TARGET_REFPOINT_Y = "CONSTANT_TARGET_REFPOINT_Y";
        internal const string CONSTANT_TARGET_REFPOINT_Z = "CONSTANT_TARGET_REFPOINT_Z";
        internal const string CONSTANT_TARGET_REFPOINT_ZISOK = "CONSTANT_TARGET_REFPOINT_ZISOK";
    }
}
