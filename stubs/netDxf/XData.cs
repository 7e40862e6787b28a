// Stand-in for netDxf (DXF reading and writing, not served by a registry): extended entity data.
using System.Collections.Generic;
using netDxf.Tables;

namespace netDxf
{
    public class XData
    {
        public ApplicationRegistry ApplicationRegistry { get; private set; }
        public List<XDataRecord> XDataRecord { get; private set; }

        public XData(ApplicationRegistry applicationRegistry)
        {
            ApplicationRegistry = applicationRegistry;
            XDataRecord = new List<XDataRecord>();
        }
    }

    public class XDataRecord
    {
        public int Code { get; private set; }
        public object Value { get; private set; }

        public XDataRecord(int code, object value)
        {
            Code = code;
            Value = value;
        }
    }
}
