using Surveying;

namespace XPAD.Catasto
{
    /// <summary>
    /// The kind of record the EMP import removes before a new import: the raster map, whose
    /// sub-document type is the one RasterOverlay is made with.
    /// </summary>
    public static class AppConstants
    {
        public static readonly int ENTITY_TYPE_Map = ResourceIds.GetInt(301145);
    }
}
