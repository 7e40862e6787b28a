namespace Surveying
{
    /// <summary>
    /// The entries of the "RoadEdge" strings form that the horizontal alignment list reads (the
    /// names of its straight, arc and spiral elements), in the order of their first use.
    /// </summary>
    enum strRoadEdge
    {
        PC = 0,
        Arc = 1,
        Clotoide = 2
    }
}
