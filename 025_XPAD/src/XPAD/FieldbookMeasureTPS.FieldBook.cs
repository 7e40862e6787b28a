namespace XPAD
{
    public partial class FieldbookMeasureTPS
    {
        /// <summary>
        /// The measure modes whose captions the field book's rows show (single, first and last
        /// vertex, first and last axis point, remote height). No screen saves them yet: they take
        /// the numbers after TPSMeasureMode's own.
        /// </summary>
        public static class TMeasureMode
        {
            public const TPSMeasureMode Single = (TPSMeasureMode)51;
            public const TPSMeasureMode Vertex_First = (TPSMeasureMode)52;
            public const TPSMeasureMode Vertex_Last = (TPSMeasureMode)53;
            public const TPSMeasureMode Axis_First = (TPSMeasureMode)54;
            public const TPSMeasureMode Axis_Last = (TPSMeasureMode)55;
            public const TPSMeasureMode Remote_Height = (TPSMeasureMode)56;
        }
    }
}
