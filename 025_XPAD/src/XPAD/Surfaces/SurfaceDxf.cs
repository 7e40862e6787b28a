namespace XPAD.Surfaces
{
    /// <summary>
    /// The DXF group codes that a surface face writes (DXF's own: 0 entity name, 10/20/30 to
    /// 13/23/33 the four corners' X, Y and Z).
    /// </summary>
    public static class GroupCode
    {
        public const string GroupCode_EntityName = "0";
        public const string GroupCode_X1 = "10";
        public const string GroupCode_Y1 = "20";
        public const string GroupCode_Z1 = "30";
        public const string GroupCode_X2 = "11";
        public const string GroupCode_Y2 = "21";
        public const string GroupCode_Z2 = "31";
        public const string GroupCode_X3 = "12";
        public const string GroupCode_Y3 = "22";
        public const string GroupCode_Z3 = "32";
        public const string GroupCode_X4 = "13";
        public const string GroupCode_Y4 = "23";
        public const string GroupCode_Z4 = "33";
    }

    /// <summary>The DXF entity a surface face is written as: a four-corner 3D face.</summary>
    public static class DXFEntity
    {
        public const string DXF_E_ENTITY = "3DFACE";
    }

    /// <summary>The entity type of a surface face (EntityType, and the record's checksum).</summary>
    public static class ENT
    {
        public const int SURF_TRIANGLE = 3;
    }

    /// <summary>Line types of the CAD view: 0 draws a continuous line.</summary>
    public static class LT
    {
        public const short NONE = 0;
    }

    /// <summary>
    /// Where a volume's face lies against the reference plane, kept as the face's colour index
    /// until SetColorByCutFill colours the faces by height.
    /// </summary>
    public enum PlaneIntersectionType : short
    {
        None = 0,
        Cut = 1,
        Fill = 2
    }
}

namespace XPAD.Surfaces
{
    /// <summary>The CAD palette colour a face's elevation colour starts at (index into XCAD.CADColors).</summary>
    public static class CAD
    {
        public const short LightGray = 253;
    }
}
