namespace XPAD.Survey
{
    /// <summary>
    /// The drawing tools of the line-work tools screen (dlgLineWorkTools), in the order of its grid;
    /// the screen returns the chosen one as an int (PARAM_DRAWING_TYPE).
    /// </summary>
    public enum DrawingChainType
    {
        DC_UNDEFINED = 0,
        DC_FREE = 1,
        DC_ORTHOGONAL = 2,
        DC_PARALLEL = 3,
        DC_CHAINING = 4,
        DC_OFFSET = 5,
        DC_DISTANCES = 6,
        DC_AZIMUTHS = 7,
        DC_COORDINATES = 8,
        DC_ROTATION = 9,
        DC_PHOTO = 10,
        DC_INTERSECTION = 11,
        DC_VERTEX = 12,
        DC_ARCS = 13,
        DC_INFLECTION = 14,
    }

    /// <summary>The job's current drawing tool, which the line-work tools screen shows as checked.</summary>
    public class DrawingChain
    {
        public DrawingChainType Type = DrawingChainType.DC_UNDEFINED;
    }
}
