// Stand-in for netDxf (DXF reading and writing, not served by a registry): the file versions.
namespace netDxf.Header
{
    public enum DxfVersion
    {
        AutoCad12,
        AutoCad2000,
        AutoCad2004,
        AutoCad2007,
        AutoCad2010
    }
}
