// Stand-in for EGIS.ShapeFileLib: walks the records of an open shapefile in file order.
using System;
using System.Collections.ObjectModel;

namespace EGIS.ShapeFileLib
{
    public class ShapeFileEnumerator : IDisposable
    {
        /// <summary>How records are filtered by an extent; None takes every record.</summary>
        public enum IntersectionType
        {
            None
        }

        private readonly ShapeFile shapeFile;
        private int index = -1;

        internal ShapeFileEnumerator(ShapeFile file)
        {
            shapeFile = file;
        }

        public int TotalRecords { get { return shapeFile.RecordCount; } }

        public ReadOnlyCollection<PointD[]> Current { get { return shapeFile.GetShapeDataD(index); } }

        /// <summary>The heights of the current record, one array a part.</summary>
        public ReadOnlyCollection<double[]> GetCurrentZValues()
        {
            return Array.AsReadOnly(shapeFile.heights[index]);
        }

        public bool MoveNext()
        {
            if (index + 1 >= shapeFile.RecordCount)
                return false;
            index++;
            return true;
        }

        public void Dispose()
        {
        }
    }
}
