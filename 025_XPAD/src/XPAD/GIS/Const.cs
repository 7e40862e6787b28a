namespace XPAD.GIS
{
    /// <summary>
    /// The names of the GIS features file (.xgd) that GISFeatures writes and reads back: its
    /// root, the survey codes' and the features' nodes with their attributes, and the words for
    /// true and false. The RAW format's tags (EpgsInput, EpgsOutput) stand with the format's
    /// other tags, which the code reads from StringTable: they are empty here too.
    /// </summary>
    public static class Const
    {
        public const string XML_MAIN_NODE = "GISFeatures";
        public const string FEATURES_CODE_NODE = "Code";
        public const string FEATURES_CODE = "code";
        public const string FEATURES_CODE_NAME = "feature";
        public const string FEATURE_NODE = "Feature";
        public const string ATTR_NODE = "Attribute";
        public const string ATTR_VALUES = "Values";
        public const string XML_GENERIC_NAME = "name";
        public const string XML_ID = "id";
        public const string ATTR_PROMPT = "prompt";
        public const string ATTR_TYPE = "type";
        public const string XML_ATTR_CHECK_MIN_VALUE = "checkMin";
        public const string XML_ATTR_CHECK_MAX_VALUE = "checkMax";
        public const string XML_ATTR_MIN_VALUE = "min";
        public const string XML_ATTR_MAX_VALUE = "max";
        public const string ATTR_DEFAULT_VALUE = "default";
        public const string ATTR_FIXED_LIST = "fixedList";
        public const string ATTR_MODE = "mode";
        public const string ATTR_REQUIRE = "require";
        public const string ATTR_VALUE = "value";
        public const string XML_ATTR_VALUE_TRUE = "true";
        public const string XML_ATTR_VALUE_FALSE = "false";

        public static class EpgsInput
        {
            public const string GIS_ATTRIBUTES = "";
        }

        public static class EpgsOutput
        {
            public const string GIS_ATTRIBUTES_FEAT = "";
            public const string GIS_ATTRIBUTES_ATTR = "";
            public const string OUTPUT_FIELD_SEPARATOR = "";
        }
    }
}
