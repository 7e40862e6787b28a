namespace Surveying
{
    /// <summary>The drawing info screen's caption over its list: a hidden string, which gives the
    /// default (empty) as StringTable's do.</summary>
    public static partial class ResourceStrings
    {
        public static readonly string Temp_PointList = "";
    }
}
