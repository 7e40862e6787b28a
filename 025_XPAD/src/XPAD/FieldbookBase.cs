/*
 * Provides the common base for fieldbook records kept as CAD entities. Reset gives each new record
 * a default colour, layer, line type and record type, plus a UTC creation time. The drawing,
 * snapping, selection and DXF overrides do nothing and report success, and the bounding box is
 * empty, so a fieldbook record adds nothing visible to the drawing. Derived records add their own
 * fields and persistence; the Java serialization hooks here carry only the record type and the
 * timestamp.
 */
using System;

using Java.Interop;

using MIRITIA.Core;
using MIRITIA.Cad;

namespace XPAD
{
    public abstract partial class FieldbookBase : Surveying.CadEntity
    {
        /// <summary>The job file's record type of a fieldbook measure (FieldbookMeasureTPS.Save); past the survey's 41-45.</summary>
        public const short kTABLE_CODE = 46;

        /// <summary>
        /// Set by Reset and overwritten by derived constructors; written to Java streams as a
        /// short.
        /// </summary>
        public FieldbookType RecordType;
	    public DateTime RecordDateTime;

	    public FieldbookBase()
	    {
		    // Derived constructors run after this one, so their field values replace the defaults
		    // set by Reset.
		    this.Reset();
	    }

        public override int EntityType()
        {
            return Surveying.ResourceIds.GetInt(116342);
        }

        public void Reset()
        {
            this.ColorIndex = Surveying.EntityLayer.DefaultColor;
            this.LayerIndex = Surveying.ResourceIds.GetInt(116346);
            this.LineTypeIndex = Surveying.EntityLayer.DefaultLineWeight;
            this.LineTypeScale2 = Surveying.ResourceIds.GetSingle(116350);
            this.RecordType = (FieldbookType)Surveying.ResourceIds.GetInt(116354);
            // Each construction stamps the current time in UTC.
            this.RecordDateTime = System.DateTime.Now.ToUniversalTime();
        }

        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            return true;
        }

        public override bool GetSnapPoint(System.Collections.Generic.List<Surveying.CadEntity> lstSelected, Surveying.CadEntity entToExclude, bool bInternalInt,
           OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint,
           ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            return true;
        }

        public override bool Select(SelectionType selType, RectangleD rect)
	    {
		    return true;
	    }

        public override void DxfOut(System.IO.StreamWriter sw, Surveying.CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
        }

        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref System.Collections.Generic.List<XYZPoint> lstIntPoints)
        {
            return Surveying.ResourceIds.GetInt(116370);
        }

        public override int CircleIntersection(XYZPoint pC, double dRadius, ref System.Collections.Generic.List<XYZPoint> lstIntPoints)
        {
            return Surveying.ResourceIds.GetInt(116374);
        }

        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref System.Collections.Generic.List<XYZPoint> lstIntPoints)
        {
            return Surveying.ResourceIds.GetInt(116378);
        }

        public override RectangleD BoundingBox()
	    {
            return new RectangleD();
	    }

        public override double Length()
        {
            return Surveying.ResourceIds.GetDouble(116382);
        }

        /// <summary>
        /// Exported under the Java name so Java object serialization calls it. The reads must match
        /// WriteObject's order: a short record type, then the tick count.
        /// </summary>
        [Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void ReadObject(Java.IO.ObjectInputStream stream)
        {
            this.RecordType = (FieldbookType)stream.ReadShort();
            // Only ticks are stored, so the restored DateTime has Kind Unspecified even though
            // Reset created it as UTC.
            this.RecordDateTime = new DateTime(stream.ReadLong());
        }

        [Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void WriteObject(Java.IO.ObjectOutputStream stream)
        {
            stream.WriteShort((short)this.RecordType);
            stream.WriteLong(this.RecordDateTime.Ticks);
        }
    }
}
