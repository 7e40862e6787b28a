// Stand-in for EGIS.ShapeFileLib: the description of one .dbf column.
namespace EGIS.ShapeFileLib
{
    public enum DbfFieldType
    {
        Character,
        Number,
        Logical,
        Other
    }

    public class DbfFieldDesc
    {
        public string FieldName;
        public DbfFieldType FieldType;
        public int FieldLength;
        public int DecimalCount;
        /// <summary>Offset of the column inside a record.</summary>
        public int RecordOffset;
    }
}
