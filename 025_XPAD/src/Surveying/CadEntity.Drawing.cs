namespace Surveying
{
    public abstract partial class CadEntity
    {
        /// <summary>The alpha of a filled shape's colour on the map, as the picture point's cone is filled.</summary>
        protected const byte OVERLAY_POLY_ALPHAFILLCOL = 100;
        /// <summary>Where the vertex count of a whole circle starts before CountArcSegments adds its segments (0, as its first call wants).</summary>
        protected const int DEFAULT_MAX_VERTICES_PER_CIRCLE = 0;
    }
}
