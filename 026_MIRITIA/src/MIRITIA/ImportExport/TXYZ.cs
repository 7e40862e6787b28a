using System.Collections.Generic;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// A surface vertex read from a file, kept with the number the file gives it so that the
    /// triangles, which refer to vertices by that number, can find it again.
    /// </summary>
    public class TXYZ
    {
        public int id;
        public double x;
        public double y;
        public double z;

        public TXYZ()
        {
        }

        public TXYZ(int iID, double dX, double dY, double dZ)
        {
            id = iID;
            x = dX;
            y = dY;
            z = dZ;
        }
    }

    /// <summary>
    /// Orders vertices by their number, so that a sorted list can be searched with BinarySearch.
    /// </summary>
    public class PointSortClass : IComparer<TXYZ>
    {
        int IComparer<TXYZ>.Compare(TXYZ p1, TXYZ p2)
        {
            return p1.id.CompareTo(p2.id);
        }
    }
}
