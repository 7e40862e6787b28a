namespace XPAD.Cogo
{
    /// <summary>
    /// The drawing values of the TPS inverse's plan view (the heights, line-type scale and
    /// direction its lines and marks are drawn with; the GPS inverse reads the same values from
    /// ResourceIds). Their values are not in the source: like ResourceIds' they give the default, 0.
    /// </summary>
    internal static class Drw
    {
        internal static class ColorType { internal const short White = 0, Red = 0; }
        internal static class LineType { internal const short Normal = 0, Dash = 0, Dash6 = 0; }
    }
}
