/*
 * Models a single-line text entity in the CAD drawing. It holds an insertion point, the string, a
 * rotation in radians, a character height and a width factor. Rendering goes either through XCAD
 * for the 2D view, with snap markers at the insertion point, or into a GLText added to the 3D
 * viewer's list. Selection tests the diagonal from the insertion point to the far corner of the
 * rotated text box against the selection rectangle. Save writes the shared entity fields first and
 * then the text fields in a fixed order, which Load reads back in the same order; DxfOut emits the
 * same data as DXF pairs.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Android.Content;
using Android.Util;

using MIRITIA.Core;
using MIRITIA.Cad;

namespace Surveying
{
	public class TextEntity : CadEntity
	{
		public XYZPoint Location;
        public string Text;
        public double Rotation;
        public double Height, WidthFactor;
        /// <summary>
        /// Read and written with the record but not used by drawing or selection here; it starts at
        /// zero.
        /// </summary>
        public uint Flags;
		
		public TextEntity ()
		{
			// Location is a value type, so Reset clears it in place; the defaults for rotation,
			// height and width factor come from ResourceIds.
			this.Location.Reset ();
            this.Text = "";
            this.Rotation = ResourceIds.GetDouble(116318);
            this.Height = ResourceIds.GetDouble(116326);
            this.WidthFactor = ResourceIds.GetDouble(116334);
		}

        public override int EntityType()
        {
            return ResourceIds.GetInt(116222);
        }

        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			bool b;

            // The drawn character width is Height times WidthFactor, and the entity's own line
            // type scale is multiplied by the global one.
            b = cad.DrawText(this.Text, Location.X, Location.Y, Location.Z.Value,
                this.Height, this.Height * this.WidthFactor,
                this.Rotation, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
			// In snapping modes the insertion point is also marked; a found snap passes an extra
			// mark style, while plain snapping uses the default overload.
			if (mode == DrawingMode.Snapping || mode == DrawingMode.SnapFound)
			{
				if (mode == DrawingMode.SnapFound)
				{
					cad.DrawMarkPoint(Location.X, Location.Y, Location.Z.Value, (short)ResourceIds.GetInt(116238));
				}
				else
				{
					cad.DrawMarkPoint(Location.X, Location.Y, Location.Z.Value);
				}
			}
			return b;
		}

		public override bool DrawBaseGL3DViewer(short iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
		{
			GLText glText;

			// Text without an elevation is placed at Z = 0 in the 3D view.
			if (Location.Z.IsValue)
			{
                glText = new GLText(renderer, this.Text, Location.X, Location.Y, Location.Z.Value, this.Height);
            }
			else
			{
                glText = new GLText(renderer, this.Text, Location.X, Location.Y, 0.0, this.Height);
			}
			// iColor indexes XCAD.CADColors, so it must be a valid index into that table.
			glText.SetColor(XCAD.CADColors[iColor]);
			lstEntities.Add(glText);
			return true;
        }

        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude,
            bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint,
            ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            return true;
        }

        public override bool Select(SelectionType selType, RectangleD rect)
        {
            double dLength, dX, dY;
            XYZPoint pEnd;

            // Each character is taken as Height times WidthFactor wide, and pEnd is the corner
            // opposite Location: the length along the rotation direction plus the height
            // perpendicular to it. For "ABCD" with Height 2, WidthFactor 1 and Rotation 0, dLength
            // is 8 and pEnd is (X+8, Y+2).
            dLength = this.Text.Length * this.Height * this.WidthFactor;
            pEnd.X = Location.X + dLength * Math.Cos(this.Rotation) - this.Height * Math.Sin(this.Rotation);
            pEnd.Y = Location.Y + dLength * Math.Sin(this.Rotation) + this.Height * Math.Cos(this.Rotation);
            pEnd.Z = Location.Z;

            // A full window needs both corners inside the rectangle; testing Location first skips
            // the second test when the first already fails.
            if (selType == SelectionType.stWindowFull)
            {
                if (Maths.PointInRectangle(Location, rect))
                {
                    return Maths.PointInRectangle(pEnd, rect);
                }
                return false;
            }

            // Other selection types test the diagonal segment against the rectangle, with the
            // crossing flag set only for stWindowCross.
            return Maths.CheckIntersectionLineRect(selType == SelectionType.stWindowCross, Location, pEnd, rect);
        }

        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(116266);
        }

        public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(116270);
        }

        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(116274);
        }

        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
            string sDXFValue;

            sDXFValue = this.Text;
            // The text goes through a string substitution before it is written as the text value.
            sDXFValue = sDXFValue.Replace(StringTable.GetString2(16521), StringTable.GetString2(435));

            WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17205));
            // Shared entity properties are written by the base class between the entity type pair
            // and the text-specific pairs.
            WriteDxf(sw, docMain);
            WriteDxfPair2(sw, StringTable.GetString2(540), sDXFValue);
            WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(Location.X, docMain.LineStore.Settings.DistanceUnits));
            WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(Location.Y, docMain.LineStore.Settings.DistanceUnits));
            // Z is written only when it has a value and a 3D export was requested; otherwise the
            // text is exported with X and Y alone.
            if (Location.Z.IsValue)
            {
                if (bDXF3D)
                {
                    WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance(Location.Z.Value, docMain.LineStore.Settings.DistanceUnits));
                }
            }
            WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(this.Height, docMain.LineStore.Settings.DistanceUnits));
            WriteDxfPair2(sw, StringTable.GetString2(17214), this.WidthFactor.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi));
            // Rotation is held in radians and converted to degrees for the file; width factor and
            // angle use a fixed format string and the number format info from MIRITIA.Core.Common
            // rather than the current culture.
            WriteDxfPair2(sw, StringTable.GetString2(4588), Maths.RadiansToDegrees(this.Rotation).ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi));
        }

        /// <summary>
        /// iPos becomes the Handle, so a later Save edits this record instead of appending a new
        /// one. The reads must stay in the same order as the writes in Save, after the shared
        /// fields read by ReadFrom.
        /// </summary>
        public void Load(RecordFile db, long iPos)
        {
            this.Handle = iPos;
            ReadFrom(db);
            this.Location = db.ReadPoint3D();
            this.Flags = db.ReadUInt();
            this.Text = db.ReadString();
            this.Rotation = db.ReadDouble();
            this.Height = db.ReadDouble();
            this.WidthFactor = db.ReadDouble();
        }

        public override void Save(RecordFile db)
        {
            bool bSave;
            // The counter, the append or edit, and the writes through CommitRecord all happen
            // under db.SyncRoot, so they form one step for other threads locking the same file.
            lock (db.SyncRoot)
            {
                // A zero DataFlags gets the next counter value from the file once; later saves
                // keep it.
                if (this.DataFlags == 0)
                {
                    this.DataFlags = db.IncrementCounter();
                }
                // A Handle of -1 marks an entity not yet in the file, so it is appended, and a
                // non-positive handle from AppendRecord means nothing is written. An existing
                // record is written only if TryBeginEdit succeeds.
                if (this.Handle == -1)
                {
                    this.Handle = db.AppendRecord((short)ResourceIds.GetInt(116290), (ushort)ResourceIds.GetInt(116294), (uint)ResourceIds.GetInt(116298));
                    bSave = this.Handle > 0;
                }
                else
                {
                    bSave = db.TryBeginEdit(this.Handle);
                }
                if (bSave)
                {
                    this.WriteTo(db);
                    db.Write(Location);
                    db.Write(Flags);
                    db.WriteString(this.Text);
                    db.Write(Rotation);
                    db.Write(Height);
                    db.Write(WidthFactor);
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// The box is the single insertion point; height, width and rotation are not included.
        /// </summary>
        public override RectangleD BoundingBox()
		{
            RectangleD rect = new RectangleD();
			rect.X1 = Location.X;
			rect.Y1 = Location.Y;
			rect.X2 = Location.X;
			rect.Y2 = Location.Y;
			return rect;
		}

		public override double Length()
		{
			return ResourceIds.GetDouble(116306);
		}

        public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
        {
            // The outputs come from the base implementation; this override returns true whatever
            // the base call returns.
            base.XYZ2StationOffset(dX, dY, out dXProj, out dYProj, out dZProj, out dStation, out dOffset, out dDirection);
            return true;
        }
    }
}
