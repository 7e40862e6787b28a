/*
 * Extends a point record with a GPS position, which is written right after the base point fields
 * and read back in that same order, so the two methods must stay in step.
 */
using System;
using System.Xml.Serialization;
using MIRITIA.Core;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.Survey
{
    public class ESounderLineVertex : PointRecord
    {
        public GPSPosition GPSPos = new GPSPosition();

        public override void Load(RecordFile db, Int64 iPos, ushort iVersion)
        {
            base.Load(db, iPos, iVersion);
            GPSPos = db.ReadGpsPosition();
        }

        public override void Save(RecordFile db, Boolean bSaveWithHeader = false)
        {
            base.Save(db, bSaveWithHeader);
            db.Write(GPSPos);
        }
    }
}
