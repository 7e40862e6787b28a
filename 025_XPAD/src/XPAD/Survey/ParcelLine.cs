/*
 * Defines a parcel outline as a polyline whose vertices carry a name and a type, together with a
 * label, stored areas, a barycenter and a style code. Drawing on the CAD view, drawing on the OSM
 * map and DXF export all pick color 2 or 3 from the style code and then hand off to
 * PolylineEntity. The CAD and DXF paths also recompute the area and barycenter when UpdateValues
 * is set, then place the parcel name at the barycenter. Load and Save keep one field order: vertex
 * count, then header fields, then each vertex record.
 */
using System;
using System.IO;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.GMaps;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// A point record extended with two strings, which are stored right after the base point data.
    /// </summary>
    public class ParcelLineVertex : PointRecord
    {
        public string VertexName;
        public string VertexType;
        public ParcelLineVertex()
            : base()
        {
            VertexName = "";
            VertexType = "";
        }
        public override void Load(RecordFile db, long iPos, ushort iVersion)
        {
            base.Load(db, iPos, iVersion);
            VertexName = db.ReadString();
            VertexType = db.ReadString();
	    }
        public override void Save(RecordFile db, bool bSaveWithHeader = false)
	    {
		    // The base record is always saved with the header flag true, whatever the caller
		    // passed. The two strings then follow in the order Load reads them.
		    base.Save(db, true);
		    db.WriteString(VertexName);
		    db.WriteString(VertexType);
        }
    }

    public class ParcelLine : PolylineEntity
    {
        public string ParcelName;
        public XYZPoint PointBarycenter;
        public XDouble AreaReal;    //Total area for a line
        public XDouble AreaCens;
        /// <summary>
        /// When true, the next CAD draw or DXF export refreshes AreaReal and PointBarycenter
        /// through UpdateSurfaces and clears this flag.
        /// </summary>
        public bool UpdateValues;
        public ParcelType ParcelType;
        /// <summary>
        /// Only the third character counts, and only when the string has at least five characters:
        /// 'S' selects color 2 and 'N' selects color 3. For example, "ABS12" gives color 2; any
        /// other character keeps the color passed in.
        /// </summary>
        public string ColorLinetype;
        public ParcelLine()
            : base()
        {
            PointBarycenter = new XYZPoint(0, 0, 0, false);
            AreaReal = new XDouble(0.0, false);
            AreaCens = new XDouble(0.0, false);
            ParcelName = "";
            UpdateValues = false;
            ParcelType = default(ParcelType);
            ColorLinetype = "";
        }
        public override int EntityType()
        {
            return ConstantTable.GetInt(118842);
        }
        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            if (ColorLinetype.Length >= 5)
            {
                if (ColorLinetype[2] == 'S')
                {
                    iColor = 2;
                }
                else if (ColorLinetype[2] == 'N')
                {
                    iColor = 3;
                }
            }

            // The width argument is forced to 1 for the outline, and the label below also uses
            // width 1.
            bool drawn = base.DrawBase(cad, mode, iColor, iLType, 1, dGlobalLTScale);

            if (UpdateValues == true)
            {
                UpdateSurfaces();
            }

            // The name is drawn only when an area was computed and the outline itself was drawn.
            // Its height is 15 screen pixels converted to drawing units, so it keeps the same
            // on-screen size at any zoom.
            if (AreaReal.IsValue == true)
            {
                if (drawn == true)
                {
                    double fontSize = cad.Pixel2Drawing(15);
                    bool area = cad.DrawText(ParcelName, PointBarycenter.X, PointBarycenter.Y, PointBarycenter.Z.Value, fontSize, fontSize, 0.0, iColor, iLType, 1, dGlobalLTScale, mode);
                }
            }

            return drawn;
        }
        public override bool DrawBaseOsmMap(OsmMapViewer map, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            if (ColorLinetype.Length >= 5)
            {
                if (ColorLinetype[2] == 'S')
                {
                    iColor = 2;
                }
                else if (ColorLinetype[2] == 'N')
                {
                    iColor = 3;
                }
            }
            return base.DrawBaseOsmMap(map, mode, iColor, iLType, iWidth, dGlobalLTScale);
        }
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
	    {
            short oldColor = ColorIndex;

            if (ColorLinetype.Length >= 5)
            {
                if (ColorLinetype[2] == 'S')
                {
                    ColorIndex = 2;
                }
                else if (ColorLinetype[2] == 'N')
                {
                    ColorIndex = 3;
                }
            }

            // ColorIndex stays overridden through the base export and the label below, so both get
            // the parcel color. It is restored only at the end.
            base.DxfOut(sw, docMain, sDXFFile, bDXF3D);

            if (UpdateValues == true)
            {
                UpdateSurfaces();
            }

            if (AreaReal.IsValue)
            {
                TextEntity nameText = new TextEntity();
                nameText.Rotation = ConstantTable.GetDouble(118950);
                nameText.ColorIndex = ColorIndex;
                nameText.Height = ConstantTable.GetDouble(118958);
                nameText.LayerIndex = LayerIndex;
                nameText.LineTypeIndex = LineTypeIndex;
                nameText.LineTypeScale2 = LineTypeScale2;
                nameText.Location = PointBarycenter;
                nameText.WidthFactor = ConstantTable.GetDouble(118966);
                nameText.Text = ParcelName;
                nameText.DxfOut(sw, docMain, sDXFFile, bDXF3D);
            }
            ColorIndex = oldColor;
        }
        public override void Load(RecordFile db, long iPos, ushort iVersion)
        {
            Handle = iPos;
            ReadFrom(db);
            // The vertex count comes before the header fields but is used only after them, when
            // the vertex records are read.
            int num = (int)db.ReadUInt();
            ParcelName = db.ReadString();
            IsClosed = db.ReadBool();
            PointBarycenter = db.ReadPoint3D();
            AreaReal = db.ReadXDouble();
            AreaCens = db.ReadXDouble();
            UpdateValues = db.ReadBool();
            ParcelType = (ParcelType)db.ReadShort();
            ColorLinetype = db.ReadString();
            for (int i = 0; i < num; i += 1)
            {
                ParcelLineVertex vertex = new ParcelLineVertex();
                // Vertex records follow inline, so position 0 is passed instead of a record
                // handle.
                vertex.Load(db, 0, 0);
                AddVertex(vertex);
            }
            UpdateExtent();
        }
        public override void Save(RecordFile db)
        {
            lock (db.SyncRoot)
            {
                bool add;
                if (DataFlags == 0) {
				    DataFlags = db.IncrementCounter();
			    }
			    if (Handle == 0) {
                    Handle = db.AppendRecord(35, 12, (uint)ConstantTable.GetInt(119010));
				    add = (Handle > 0);
			    } else {
				    add = db.TryBeginEdit(Handle);
			    }
                if (add)
                {
				    WriteTo(db);
				    // The count is written first, matching Load. Every vertex must be a
				    // ParcelLineVertex, or the cast below throws.
				    db.Write(Vertices.Count);
				    db.WriteString(ParcelName);
				    db.Write(IsClosed);
				    db.Write(PointBarycenter);
				    db.Write(AreaReal);
				    db.Write(AreaCens);
				    db.Write(UpdateValues);
				    db.Write((short)ParcelType);
				    db.WriteString(ColorLinetype);
				    for (int i = 0; i < Vertices.Count; i += 1) {
	                    ParcelLineVertex vertex = (ParcelLineVertex)Vertices[i];
					    vertex.Save(db, true);
				    }
                    db.CommitRecord();
                }
            }
            // The extent is refreshed even when the record could not be added or edited.
            UpdateExtent();
        }
	    void UpdateSurfaces()
        {
            double dPerimeter;
            MIRITIA.Core.XDouble PerimeterDIRGON;
            // TryGetArea's success flag decides whether the area is valid. The perimeter values
            // are discarded, and the barycenter is overwritten whether or not the call succeeds.
            AreaReal.IsValue = TryGetArea(out AreaReal.Value, out dPerimeter, out PerimeterDIRGON, out PointBarycenter);
            UpdateValues = false;
        }
    }
}
