namespace XPAD.Drawing
{
    /// <summary>
    /// How a polyline was drawn (PolylineEntity.CurveType, written as a short in the job file):
    /// a free polyline, or a rectangle rebuilt from two or three referenced points.
    /// </summary>
    public enum PolylineType
    {
        Polyline,
        Rectangle2Points,
        Square2Points,
        Rectangle3Points,
        Square3Points
    }
}
