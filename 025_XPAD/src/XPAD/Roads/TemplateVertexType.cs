namespace XPAD.Roads
{
    /// <summary>
    /// How a cross-section template vertex is given: by horizontal and vertical offset, by
    /// horizontal offset and slope (runoff), by base width with cut and fill slopes, or as a
    /// dynamic point. Stored as a short.
    /// </summary>
    public enum TemplateVertexType
    {
        OffsetOffset = 0,
        OffsetSlope = 1,
        BaseCutFillSlope = 2,
        DinamicPoint = 3,
        Offset = OffsetOffset,
        Runoff = OffsetSlope,
    }
}
