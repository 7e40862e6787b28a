namespace XPAD.GIS
{
    /// <summary>
    /// How a point's GIS data is kept as text: the feature's fields apart (GISFeatures'
    /// field separator), each attribute's id and value apart (its attribute separator), and a
    /// switch's value as the GIS file's words for true and false, which GISFeatures reads back.
    /// </summary>
    public static class GISUtils
    {
        public static readonly string FIELD_SEPARATOR = GISFeatures.FIELD_SEPARATOR.ToString();
        public static readonly string FIELD_INNER_SEPARATOR = GISFeatures.ATTRIBUTE_SEPARATOR.ToString();
        public const string RESULT_YES = Const.XML_ATTR_VALUE_TRUE;
        public const string RESULT_NO = Const.XML_ATTR_VALUE_FALSE;
    }

    /// <summary>The GIS data screen's entries of its language form (labels) that its pages read by name.</summary>
    public enum AS_TextID
    {
        MessageNumberError = 17
    }
}
