using System;
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.Cad;
using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// A TOPO point is a XYZ point. 
    /// </summary>
    public class PointEntity : CadEntity
    {
        /// <summary>
        /// Coordinates of the TOPO point.
        /// </summary>
        public XYZPoint Location;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PointEntity()
        {
            this.Location.Reset();
        }
        /// <summary>
        /// Returns the type of the entity.
        /// </summary>
        /// <returns></returns>
        public override int EntityType()
        {
            return ResourceIds.GetInt(115110);
        }

        /// <summary>
        /// Draw entity.
        /// </summary>
        /// <param name="cad">Pointer to the CAD Instance.</param>
        /// <param name="iColor">Color of the entity.</param>
        /// <param name="iLType">Line type.</param>
        /// <param name="iWidth">Line width.</param>
        /// <param name="mode">DrawingMode.</param>
        /// <param name="dGlobalLTScale">Line type scale.</param>
        /// <returns>True if success in the drawing.</returns>
        public override bool DrawBase(XCAD cad, DrawingMode mode,  short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            return ResourceIds.GetInt(115114) != 0;
        }

        /// <summary>
        /// Draw a TOPO point in GoogleMap.
        /// </summary>
        /// <param name="iColor">Color of the entity.</param>
        /// <param name="map">Pointer to the Map.</param>
        /// <param name="bounds">Instance with the maximum and minimum X and Y coordinates of the maps to be drawn.</param>
        /// <returns>True if success</returns>
        public override bool DrawBaseGoogleMap(short iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
        {
            // A location that cannot be converted gives null; then no marker is added and the
            // bounds are left unchanged.
            LatLng pLoca = ToLatLng(this.Location);
            if (pLoca != null)
            {
                // Widening the bounds lets the caller fit the map view to all drawn entities.
                bounds.Include(pLoca);

                MarkerOptions mo = new MarkerOptions();
                mo = mo.SetPosition(pLoca);
                mo.InvokeIcon(BitmapDescriptorFactory.FromResource(MIRITIACad.Resource.Drawable.ic_topopoint));

                map.AddMarker(mo);
                return ResourceIds.GetInt(115118) != 0;
            }
            else
                return ResourceIds.GetInt(115122) != 0;
        }

        /// <summary>
        /// Check if an entity is selected by a rectangle.
        /// </summary>
        /// <param name="selType">Type of the selection.</param>
        /// <param name="rect">Rectangle that makes the selection.</param>
        /// <returns>True if the entity is selected.</returns>
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            // The selection type is ignored; the point is selected only when its location lies in
            // the rectangle.
            return Maths.PointInRectangle(Location, rect);
        }

        /// <summary>
        /// Offers the point itself as a snap candidate when the active snap mode has the bits it
        /// tests; the point is passed as its own X, Y and Z, so a missing Z goes through as is.
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint, ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            bool bRet = ResourceIds.GetInt(115126) != 0;

            // The if body is empty on purpose: UpdateClosestSnap does the work through its ref
            // arguments, including bRet, so its return value is not needed here.
            if (((int)currOsnap & ResourceIds.GetInt(115130)) > ResourceIds.GetInt(115134)
                && UpdateClosestSnap(dXtest, dYtest, dZtest, this.Location.X, this.Location.Y, this.Location.Z, (OsnapType)ResourceIds.GetInt(115138), ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRet))
            {}

            return bRet;
        }

        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(115142);
        }

        public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(115146);
        }

        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(115150);
        }

        /// <summary>
        /// Saves the TOPO point to a Dxf file, filling the string with the information and calling the base one.
        /// </summary>
        /// <param name="sw">Stream writer of the Dxf file.</param>
        /// <param name="docMain">Pointer to the CAD Instance.</param>
        /// <param name="sDXFFile">Path of the file. It has to be a Dxf file.</param>
        /// <param name="bDXF3D">True: save the entity in a 3d Dxf file.</param>
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, Boolean bDXF3D)
        {
            WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16604));

            // The common entity fields go between the entity type pair and the coordinates, so
            // they must be written in this order.
            WriteDxf(sw, docMain);

            WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(this.Location.X, docMain.LineStore.Units.DistanceUnit));
            WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(this.Location.Y, docMain.LineStore.Units.DistanceUnit));
            // Z is written only when it has a value and the file is 3D; otherwise the point is
            // exported with X and Y only.
            if (this.Location.Z.IsValue)
            {
                if (bDXF3D)
                {
                    WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance(this.Location.Z.Value, docMain.LineStore.Units.DistanceUnit));
                }
            }
        }

        /// <summary>
        /// Gets the information stored in the record file and insert it in the entity.
        /// </summary>
        /// <param name="file">Record file to read from.</param>
        /// <param name="lVersion">Version of the entity.</param>
        public void Initialize(RecordFile file, long lVersion)
        {
            // The version argument is stored as the handle, so a later Save edits this record
            // instead of appending a new one.
            Handle = lVersion;
            ReadFrom(file);
            Location = file.ReadPoint3D();
        }

        /// <summary>
        /// Saves the entity to the record file.
        /// </summary>
        /// <param name="db">RecordFile where the entity will be saved.</param>
        public override void Save(RecordFile db)
        {
            // Holds the store lock from the handle check through CommitRecord, so two saves cannot
            // both append or edit the same record at once.
            lock (db.SyncRoot)
            {
                // A zero DataFlags is given a fresh counter value from the store before the first
                // save, so an entity keeps the same value on later saves.
                if (DataFlags == 0u)
                {
                    DataFlags = db.IncrementCounter();
                }
                bool bSaveOK;
                // A handle equal to this sentinel means the entity has no record yet, so a new one
                // is appended; otherwise the existing record is opened for editing.
                if (Handle == ResourceIds.GetInt(115162))
                {
                    Handle = db.AppendRecord((short)ResourceIds.GetInt(115166), (ushort)ResourceIds.GetInt(115170), (uint)ResourceIds.GetInt(115174));
                    // A handle that is not above the threshold is treated as a failed append, and
                    // nothing is written.
                    bSaveOK = (Handle > ResourceIds.GetInt(115178));
                }
                else
                {
                    bSaveOK = db.TryBeginEdit(Handle);
                }

                if (bSaveOK)
                {
                    // The base data is written before Location; Initialize reads them back in the
                    // same order, and changing one side alone breaks loading.
                    WriteTo(db);
                    db.Write(Location);
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Returns the minimum and maximum X and Y values of the entity.
        /// </summary>
        /// <returns>Rectangle with the minimum (X1, Y1) and maximum (X2, Y2) coordinates of the entity.</returns>
        public override RectangleD BoundingBox()
        {
            // A point has zero extent: both corners are the location, e.g. (5, 7) gives X1 = X2 =
            // 5 and Y1 = Y2 = 7.
            RectangleD rect = new RectangleD();
            rect.X1 = Location.X;
            rect.Y1 = Location.Y;
            rect.X2 = Location.X;
            rect.Y2 = Location.Y;
            return rect;
        }

        public override double Length()
        {
            return ResourceIds.GetDouble(115182);
        }
    }
}
