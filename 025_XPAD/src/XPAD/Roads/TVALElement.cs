/*
 * Abstract base for profile elements that are stored as records in a RecordFile. It holds the
 * start point, horizontal length, incoming slope and own slope that every element shares. Save
 * writes these inside a lock on db.SyncRoot and leaves bEdit set, so a subclass can append its own
 * fields and commit the record. Load reads the fields in the same order. Snapping, intersection
 * and selection return fixed results, DXF export writes nothing, and the bounding box spans the
 * two end points.
 */
using System.Collections.Generic;
using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;


namespace XPAD.Roads
{
    public abstract class TVALElement : CadEntity
    {
        /// <summary>
        /// X is station and Y is elevation. EndPoint is not persisted and must be recomputed by
        /// each subclass.
        /// </summary>
        public XYPoint StartPoint, EndPoint;
        public double Length, SlopeIn, Slope;
        /// <summary>
        /// Set by Save and read by subclasses right after base.Save to decide whether to write
        /// their own fields and call CommitRecord.
        /// </summary>
        protected bool bEdit;


        public abstract bool Station2Elevation(double dStation, out double dElev);
        public abstract ushort EntityVersion();
        public abstract string GetLabel();


        /// <summary>
        /// The sub-document id goes into SecondaryFlags. Load later overwrites it with the project
        /// id.
        /// </summary>
        public TVALElement(uint iIDSubDoc)
        {
            SecondaryFlags = iIDSubDoc;
        }


        /// <summary>
        /// Handle becomes the record position. ReadFrom consumes the entity header first, and the
        /// four reads must match the order of Save's writes.
        /// </summary>
        public virtual void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            Handle = iPos;
            SecondaryFlags = iIDSubPrj;
            ReadFrom(db);
            StartPoint = db.ReadPoint();
            Length = db.ReadDouble();
            SlopeIn = db.ReadDouble();
            Slope = db.ReadDouble();
        }
        public override void Save(RecordFile db)
        {
            bEdit = ResourceIds.GetInt(44448) != 0;
            bool bLocked = ResourceIds.GetInt(44452) != 0;
            try
            {
                // Monitor.Enter sets bLocked only when the lock is taken, so finally releases it
                // only if it is held.
                System.Threading.Monitor.Enter(db.SyncRoot, ref bLocked);//CRITICAL SECTION ON
                // A DataFlags value of zero gets a fresh counter value on the first save.
                if (DataFlags == 0)
                {
                    DataFlags = db.IncrementCounter();
                }
                // A Handle equal to the resource value marks an unsaved entity, which gets a new
                // record. bEdit is true only if the returned handle exceeds the resource
                // threshold.
                if (Handle == ResourceIds.GetInt(44456))
                {
                    // new entity
                    Handle = db.AppendRecord((short)EntityType(), EntityVersion(), SecondaryFlags);
                    bEdit = Handle > ResourceIds.GetInt(44460);
                }
                else
                {
                    // An existing record is edited only if TryBeginEdit grants it. Otherwise
                    // nothing is written and subclasses skip their fields.
                    bEdit = db.TryBeginEdit(Handle);
                }
                if (bEdit)
                {
                    // Edit
                    WriteTo(db);
                    db.Write(StartPoint);
                    db.Write(Length);
                    db.Write(SlopeIn);
                    db.Write(Slope);
                }
            }
            finally
            {
                if (bLocked)
                {
                    System.Threading.Monitor.Exit(db.SyncRoot);
                }
            } // CRITICAL SECTION OFF
        }
        
        /// <summary>
        /// Never moves the snap. The ref outputs are left unchanged and a fixed flag is returned.
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint, ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            bool bFound = ResourceIds.GetInt(44464) != 0;
            
            return bFound;
        }

        /// <summary>
        /// The intersection methods add no points and return a fixed count.
        /// </summary>
        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(44468);
        }
        
        public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(44472);
        }
        
        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(44476);
        }
        
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            return ResourceIds.GetInt(44480) != 0;
        }

        public override void DxfOut(System.IO.StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
            
        }
        

        
        /// <summary>
        /// Z comes from resource values. Only the start and end points are used, so an arc's rise
        /// between them is not included.
        /// </summary>
        public override RectangleD BoundingBox()
        {
            XYZPoint pStart = new XYZPoint(), pEnd = new XYZPoint();
            
            // start
            pStart.X = StartPoint.X;
            pStart.Y = StartPoint.Y;
            pStart.Z.IsValue = ResourceIds.GetInt(44484) != 0;
            pStart.Z.Value = ResourceIds.GetDouble(44488);
            // end
            pEnd.X = EndPoint.X;
            pEnd.Y = EndPoint.Y;
            pEnd.Z.IsValue = ResourceIds.GetInt(44496) != 0;
            pEnd.Z.Value = ResourceIds.GetDouble(44500);
            RectangleD rectOut = Maths.CalcRectangle(pStart, pEnd);

            return rectOut;
        }


    }
}
