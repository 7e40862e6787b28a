namespace XPAD.CAD
{
    /// <summary>The extras under which the layer, colour and line type given to the drawing's
    /// edited entities come back to it.</summary>
    public static class CADChangeCADLayout
    {
        public const string PARAM_IDLAYER = "_idlayer";
        public const string PARAM_COLOR_IDX = "_coloridx";
        public const string PARAM_LINETYPE_IDX = "_linetypeidx";
    }
}
