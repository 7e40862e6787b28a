namespace MIRITIA.Cad
{
    /// <summary>
    /// The DXF group codes that an entity is written with: its type, its centre's X, Y and Z and a circle's radius.
    /// </summary>
    public static class XCADKeywordList
    {
        public const string EntityType = "0";
        public const string CenterPointX = "10";
        public const string CenterPointY = "20";
        public const string CenterPointZ = "30";
        public const string CircleRadius = "40";
    }
}
