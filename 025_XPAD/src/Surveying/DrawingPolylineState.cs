using System;

namespace Surveying
{
    /// <summary>
    /// The state flags of a drawn polyline (PolylineEntity.State), written as a short in the job file.
    /// </summary>
    [Flags]
    public enum DrawingPolylineState : short
    {
        None = 0
    }
}
