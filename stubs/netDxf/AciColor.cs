// Stand-in for netDxf (DXF reading and writing, not served by a registry): an AutoCAD colour index.
namespace netDxf
{
    public class AciColor
    {
        public short Index { get; private set; }

        /// <summary>
        /// Any index is accepted here; netDxf's public AciColor constructor throws for indexes
        /// outside 1 to 255.
        /// </summary>
        public AciColor(short index)
        {
            Index = index;
        }

        public static AciColor ByLayer { get { return new AciColor(256); } }

        public static AciColor ByBlock { get { return new AciColor(0); } }

        public override bool Equals(object obj)
        {
            AciColor other = obj as AciColor;
            return other != null && other.Index == Index;
        }

        public override int GetHashCode()
        {
            return Index;
        }

        public static bool operator ==(AciColor a, AciColor b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(AciColor a, AciColor b)
        {
            return !(a == b);
        }
    }
}
