using System;
using System.Collections;

namespace XPAD.GIS
{
    /// <summary>
    /// The kind of value a GIS attribute holds. The first five follow the type spinner of
    /// dlgEditGISAttribute (it stores the item position); each value also stands under the
    /// names the other screens and the feature file reader use.
    /// </summary>
    public enum GISAttributeType
    {
        cText = 0, String = cText, GISAT_TEXT = cText,
        cInteger = 1, Integer = cInteger, GISAT_INTEGER = cInteger,
        cReal = 2, Double = cReal, GISAT_DOUBLE = cReal,
        cBoolean = 3, GISAT_BOOLEAN = cBoolean,
        GISAT_LIST = 4,
        Title = 5,
        Date = 6,
        Time = 7
    }

    /// <summary>How an attribute is shown in the survey form (the mode spinner's item order).</summary>
    public enum GISAttributeMode
    {
        GISAM_EDITABLE = 0,
        GISAM_READONLY = 1,
        GISAM_INVISIBLE = 2,
        GISAM_AUTOMATIC = 3
    }

    /// <summary>
    /// One attribute of a GIS feature: its kind, how it is shown, the default value, the
    /// optional bounds and the list of allowed values.
    /// </summary>
    public class GISAttribute : Java.Lang.Object
    {
        /// <summary>The attribute kinds under the names of the data form (GISDataFragment).</summary>
        public static class AttributeType
        {
            public const GISAttributeType TEXT = GISAttributeType.cText;
            public const GISAttributeType INTEGER = GISAttributeType.cInteger;
            public const GISAttributeType FLOAT = GISAttributeType.cReal;
            public const GISAttributeType CHECK = GISAttributeType.cBoolean;
            public const GISAttributeType TITLE = GISAttributeType.Title;
        }

        /// <summary>The attribute modes under the names of the data form (GISDataFragment).</summary>
        public static class AttributeMode
        {
            public const GISAttributeMode EDITABLE = GISAttributeMode.GISAM_EDITABLE;
            public const GISAttributeMode READONLY = GISAttributeMode.GISAM_READONLY;
            public const GISAttributeMode INVISIBLE = GISAttributeMode.GISAM_INVISIBLE;
        }

        public uint ID;
        public string Name = "";
        public string Prompt = "";
        public GISAttributeType Type = GISAttributeType.cText;
        public GISAttributeMode Mode = GISAttributeMode.GISAM_EDITABLE;
        public bool FixedList;
        public bool Require;
        public bool CheckMinValue;
        public bool CheckMaxValue;
        public object MinValue;
        public object MaxValue;
        public object DefaultValue;
        public object Value;
        public ArrayList ListValues = new ArrayList();
    }
}
