namespace XPAD.Roads
{
    /// <summary>What an axis is: a road axis (the generic one), a road edge, a track, or a polyline referred to a road edge. Stored as a short.</summary>
    public enum TAxisType
    {
        Generic = 0,
        atRoad = Generic,
        RoadEdge = 1,
        Track = 2,
        ReferencePolyline = 3,
    }
}
