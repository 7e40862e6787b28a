namespace XPAD
{
    /// <summary>
    /// The request codes under which the road manager starts its import and edit screens and
    /// tells their results apart (RoadManager.OnActivityResult); each a number of its own.
    /// </summary>
    public partial class MainActivity
    {
        public const int INTENT_DXF_IMPORT = 7001;
        public const int INTENT_XML_IMPORT_TLANDXML = 7002;
        public const int INTENT_CLIP_IMPORT_MULTIPLE_PRE_SELECT_POLYLINE = 7003;
        public const int INTENT_XML_IMPORT_MULTIPLE_PRE_SELECT_POLYLINE = 7004;
        public const int INTENT_CLIP_IMPORT_LINE = 7005;
        public const int INTENT_POINTS_IMPORT_FIKSU = 7006;
        public const int INTENT_XML_IMPORT_XROAD = 7007;
        public const int INTENT_CLIP_IMPORT_POLYLINE = 7008;
        public const int INTENT_ROAD_EDIT = 7009;
    }
}
