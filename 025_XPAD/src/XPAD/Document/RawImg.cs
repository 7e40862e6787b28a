namespace MIRITIA.Geometries
{
    /// <summary>The formats of an imported raster; DTM is the one taken when the import names none.</summary>
    public static class RawImg
    {
        public enum Formats : short
        {
            DTM
        }
    }
}
