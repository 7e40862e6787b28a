namespace XPAD.Surfaces
{
    /// <summary>The surface's name and id under the names the surface choice and stakeout read.</summary>
    public partial class TSurface
    {
        public string SurfaceName { get { return Label; } set { Label = value; } }
        public uint SurfaceID { get { return RecordId; } }
    }
}
