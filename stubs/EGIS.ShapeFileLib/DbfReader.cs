// Stand-in for EGIS.ShapeFileLib: reads the .dbf beside a shapefile through the
// NetTopologySuite shapefile package and gives each row as text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace EGIS.ShapeFileLib
{
    public class DbfReader
    {
        private readonly List<string[]> rows = new List<string[]>();

        public DbfFileHeader DbfRecordHeader { get; private set; }

        public DbfReader(string dbfFileName)
        {
            using (NetTopologySuite.IO.Esri.Dbf.DbfReader reader = new NetTopologySuite.IO.Esri.Dbf.DbfReader(dbfFileName, Encoding.UTF8))
            {
                DbfFieldDesc[] descs = new DbfFieldDesc[reader.Fields.Count];
                int offset = 0;
                for (int i = 0; i < descs.Length; i++)
                {
                    DbfField field = reader.Fields[i];
                    descs[i] = new DbfFieldDesc();
                    descs[i].FieldName = field.Name;
                    descs[i].FieldType = ToFieldType(field.FieldType);
                    descs[i].FieldLength = field.Length;
                    descs[i].DecimalCount = field.NumericScale;
                    descs[i].RecordOffset = offset;
                    offset += field.Length;
                }
                DbfRecordHeader = new DbfFileHeader(descs);

                while (reader.Read())
                {
                    string[] row = new string[descs.Length];
                    for (int i = 0; i < descs.Length; i++)
                    {
                        row[i] = ToText(reader.Fields[i].Value);
                    }
                    rows.Add(row);
                }
            }
        }

        public string[] GetFields(int recordNumber)
        {
            return rows[recordNumber];
        }

        private static DbfFieldType ToFieldType(DbfType type)
        {
            switch (type)
            {
                case DbfType.Character: return DbfFieldType.Character;
                case DbfType.Numeric:
                case DbfType.Float: return DbfFieldType.Number;
                case DbfType.Logical: return DbfFieldType.Logical;
                default: return DbfFieldType.Other;
            }
        }

        private static string ToText(object value)
        {
            if (value == null)
                return "";
            if (value is bool)
                return (bool)value ? "T" : "F";
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The column list of a .dbf file.</summary>
    public class DbfFileHeader
    {
        private readonly DbfFieldDesc[] fieldDescs;

        public DbfFileHeader(DbfFieldDesc[] descs)
        {
            fieldDescs = descs;
        }

        public DbfFieldDesc[] GetFieldDescriptions()
        {
            return (DbfFieldDesc[])fieldDescs.Clone();
        }
    }
}
