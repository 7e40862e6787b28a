namespace MIRITIA.Cad
{
    /// <summary>The DXF names of the entities that the app writes (the value of group code 0).</summary>
    public static class CPObjectKeywords
    {
        public const string CIRCLE = "CIRCLE";
    }
}
