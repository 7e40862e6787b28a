/*
 * Models one surveyed point as a CAD entity: a name, code and description, a planar position with
 * an optional elevation, an optional GPS position in radians, and a PointFlags bit field that
 * backs nearly every boolean property. Each viewer has its own draw method (CAD canvas, Google
 * map, 3D GL scene, OSM map), and each checks the XYZ and GPS flags to decide whether and where to
 * draw. Save writes every field to a RecordFile in one fixed order, and Load reads them back in
 * that order, reading the later fields only for newer record versions. The Java serialization
 * hooks mirror that order in a separate stream. A photo file whose location is built from the
 * document path and the point name is used by deletion, DXF export, sharing and the sketch check,
 * and Publish sends part of the point as JSON to a collaborative channel.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Net;
using Android.OS;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Collaborative;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.GMaps;
using MIRITIA.Instruments.TPS;
using Newtonsoft.Json;
using Surveying;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace XPAD.Survey
{
	public partial class TTopoPoint : CadEntity, ICollaborativeMessagingManager
	{
		#region Variables

		/// <summary>
		/// Used as the photo file name stem, the map marker title, the text label in every viewer
		/// and the first shared line, so changing it also changes which photo file the point finds.
		/// </summary>
		public string PointName;
		public string PointCode;
		public string PointDesc;
		public string ReferenceStation;
        /// <summary>
        /// Selects the symbol shape and the three resource-configured style values in DrawBase. The
        /// map methods compare it as an int against resource values.
        /// </summary>
        public TPointType PointType;
		/// <summary>
		/// Planar X and Y, plus a Z that may be absent; code checks Z.IsValue before casting,
		/// drawing or exporting the elevation.
		/// </summary>
		public XYZPoint PointPosition;
        /// <summary>
        /// Latitude and longitude are kept in radians and converted to degrees before they reach
        /// any map or geo URI. Height is passed through unchanged.
        /// </summary>
        public GPSPosition PointGPSPosition;
		public short PointSymbol;
		/// <summary>
		/// Bit field behind Deleted, Marked, ReflectorLess, ExternalReferencePoint, Used, XYZData,
		/// GPSData, RTCM31Point and the automeasuring options; it is stored as a short in both Save
		/// and WriteObject.
		/// </summary>
		public TTopoPointFlags PointFlags;
        /// <summary>
        /// Set to UTC by Reset and by Save for new records, and stored as raw ticks.
        /// </summary>
        public DateTime PointDateTime;
		/// <summary>
		/// Distance tolerance in thousandths of a unit, read and written through DistanceTolerance.
		/// </summary>
		public short QualityPlan;
		/// <summary>
		/// Elevation tolerance in thousandths of a unit, read and written through
		/// ElevationTolerance.
		/// </summary>
		public short QualityAlt;
        /// <summary>
        /// Raw GIS attribute data. DXF export turns it into extra labels only when the license
        /// feature is present and the string is longer than XADCollection.MIN_ACAD_ATTRIBUTES.
        /// </summary>
        public string GISData;
        public float SymbolSize;
        /// <summary>
        /// Passed by ref to DrawTopoPoint, so the drawing call can change the stored label
        /// position.
        /// </summary>
        public short LabelPos;
        public TPSReflectorType TargetType;
        public TPSPrismType PrismType;

		#endregion

		#region Constructor

		/// <summary>
		/// Every new point starts from the Reset defaults, so Load leaves those defaults in place
		/// for fields that older record versions do not contain.
		/// </summary>
		public TTopoPoint()
		{
            Reset();
		}

		#endregion


		#region CadEntity methods

        /// <summary>
        /// Restores every field to its default. The two position members are cleared with their own
        /// Reset calls rather than being replaced.
        /// </summary>
        public void Reset()
		{
            ColorIndex = EntityLayer.DefaultColor;
            // The default layer and line type scale come from the resource table, while colour and
            // line weight come from EntityLayer.
            LayerIndex = ResourceIds.GetInt(111238);
            LineTypeIndex = EntityLayer.DefaultLineWeight;
            LineTypeScale2 = ResourceIds.GetSingle(111242);
            
            PointName = "";
            PointCode = "";
            PointDesc = "";

            ReferenceStation = "";
            
            // Clears the planar position, including the elevation marker.
            PointPosition.Reset();
            
            PointType = TPointType.TOPOPOINT;
            PointGPSPosition.Reset();
            
            PointSymbol = 0;
            // Assigning the flags outright clears every other bit, including Deleted and GPS_DATA.
            // A reset point therefore appears in CAD views at its planar position but has no GPS
            // source.
            PointFlags = TTopoPointFlags.XYZ_DATA;
            // Stored in UTC so the ticks written by Save do not depend on the device time zone.
            PointDateTime = DateTime.Now.ToUniversalTime();
            QualityPlan = 0;
            QualityAlt = 0;
            GISData = "";
            SymbolSize = 0;
            LabelPos = 0;

            // Default target settings used by automeasuring and stored by Save from record version
            // 305 on.
            TargetType = TPSReflectorType.Prism;
            PrismType = TPSPrismType.RoundPrism;
        }
        /// <summary>
        /// The same TEntType value is used as the record type when Save appends a new record, which
        /// lets a reader tell topo point records apart.
        /// </summary>
        public override int EntityType()
        {
            return (int)TEntType.EntTopoPoint;
        }


		/// <summary>
		/// Draws only points that have planar data and are not deleted; every other case returns
		/// false. PointType chooses the marker shape and three style values from the resource
		/// table. Every branch returns the result of cad.DrawTopoPoint, which receives the
		/// elevation twice and may update LabelPos.
		/// </summary>
		public override bool DrawBase (XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
            if (XYZData)
            {
                if (!Deleted)
                {
                    // In property-selection mode an enabled point is drawn as selected, so it
                    // stands out among the points being edited.
                    if (mode == DrawingMode.PROPPERTIES_SELECTION && IsEnabled)
                        mode = DrawingMode.cdmSelected;
                    // While the canvas computes its drawing extent, tutor points are switched to
                    // draw-only mode.
                    if (cad.CalculatingExtension && PointType == TPointType.TUTOR)
                        mode = DrawingMode.DRAW_ONLY;

                    if (PointType == TPointType.TOPOPOINT)
                    {
                        TopoPointType ptType = TopoPointType.cptSquare;
                        // Topo points use a square marker and the first group of resource style
                        // values.
                        return cad.DrawTopoPoint(PointPosition.X, PointPosition.Y, (double)PointPosition.Z, PointName, PointCode, PointPosition.Z, PointSymbol, SymbolSize, iColor, (short)ResourceIds.GetInt(111306), (short)ResourceIds.GetInt(111310), (short)ResourceIds.GetInt(111314), mode, ptType, XCAD.WriteTopoPoints, ref LabelPos, PointDesc);
                    }
                    else if (PointType == TPointType.CONTROLPOINT)
                    {
                        TopoPointType ptType = TopoPointType.cptSquare;
                        // Control points also use a square marker but take a different group of
                        // style values, so they look different from topo points.
                        return cad.DrawTopoPoint(PointPosition.X, PointPosition.Y, (double)PointPosition.Z, PointName, PointCode, PointPosition.Z, PointSymbol, SymbolSize, iColor, (short)ResourceIds.GetInt(111330), (short)ResourceIds.GetInt(111334), (short)ResourceIds.GetInt(111338), mode, ptType, XCAD.WriteTopoPoints, ref LabelPos, PointDesc);
                    }
                    else if (PointType == TPointType.COLLABORATIVE)
                    {
                        // Collaborative points are drawn only while the live points display option
                        // is on; otherwise the method returns false for them.
                        if (cad.DisplayXLivePoints)
                        {
                            TopoPointType ptType = TopoPointType.cptXLivePoint;
                            return cad.DrawTopoPoint(PointPosition.X, PointPosition.Y, (double)PointPosition.Z, PointName, PointCode, PointPosition.Z, PointSymbol, SymbolSize, iColor, (short)ResourceIds.GetInt(111354), (short)ResourceIds.GetInt(111358), (short)ResourceIds.GetInt(111362), mode, ptType, XCAD.WriteTopoPoints, ref LabelPos, PointDesc);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else // TUTOR
                    {
                        // This final branch handles TUTOR and any PointType value not matched
                        // above, using a triangle marker.
                        TopoPointType ptType = TopoPointType.cptTriangle;
                        return cad.DrawTopoPoint(PointPosition.X, PointPosition.Y, (double)PointPosition.Z, PointName, PointCode, PointPosition.Z, PointSymbol, SymbolSize, iColor, (short)ResourceIds.GetInt(111378), (short)ResourceIds.GetInt(111382), (short)ResourceIds.GetInt(111386), mode, ptType, XCAD.WriteTopoPoints, ref LabelPos, PointDesc);
                    }
                }
            }
			return false;
		}

		/// <summary>
		/// Prefers the GPS position and converts it from radians to degrees. Without GPS data it
		/// falls back to converting the planar position with ToLatLng. A point with neither flag
		/// adds nothing and returns false.
		/// </summary>
		public override bool DrawBaseGoogleMap(short iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
		{
			LatLng location = null;

			if (GPSData)
			{
				location = new LatLng(Maths.RadiansToDegrees(PointGPSPosition.Latitude), Maths.RadiansToDegrees(PointGPSPosition.Longitude));
			}
			else if (XYZData)
			{
				location = ToLatLng(PointPosition);
			}

			if (location!=null)
			{
				// The bounds are extended before the marker is added, so a caller that fits the
				// camera to the builder includes every point that returned true.
				bounds.Include(location);

				MarkerOptions markerOptions = new MarkerOptions()
				      .SetPosition(location)
				      .Anchor(0.5f, 1);

				// The numeric PointType is compared with a resource value; a match gets the
				// alternate icon and every other type gets the topo point icon.
				if ((int)PointType == ResourceIds.GetInt(111414))
				{
					markerOptions.InvokeIcon(BitmapDescriptorFactory.FromResource (MIRITIACad.Resource.Drawable.ic_tps48));
				}
				else
				{
					markerOptions.InvokeIcon(BitmapDescriptorFactory.FromResource (MIRITIACad.Resource.Drawable.ic_topopoint));
				}

				markerOptions.SetTitle(this.PointName);
				map.AddMarker(markerOptions);

				return true;
			}

			return false;
		}

        /// <summary>
        /// Adds two entities to the scene list for a visible planar point: a topo point sprite and
        /// a text label with the point name. Deleted points and points without XYZ data add nothing
        /// and return false.
        /// </summary>
        public override bool DrawBaseGL3DViewer(short iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            if (XYZData)
            {
                if (!Deleted)
                {
                    GLPoint glpoint = new GLPoint();
                    glpoint.SpriteMode = PointSpriteMode.TopoPoint;
                    glpoint.SetColor(System.Drawing.Color.Black.ToArgb());
                    // A point without elevation is placed at Z = 0 so it still shows in the 3D
                    // scene.
                    if (PointPosition.Z.IsValue)
                    {
                        glpoint.SetVerts(renderer, PointPosition.X, PointPosition.Y, (double)PointPosition.Z);
                    }
                    else
                    {
                        glpoint.SetVerts(renderer, PointPosition.X, PointPosition.Y, 0);
                    }
                    lstEntities.Add(glpoint);

                    GLText gltext;
                    if (PointPosition.Z.IsValue)
                    {
                        // With a real elevation the label gets a last argument of 0.05; without
                        // one the label is placed at Z = 0 with 0 as that argument.
                        gltext = new GLText(renderer, PointName, PointPosition.X, PointPosition.Y, (double)PointPosition.Z, 0.05F);
                    }
                    else
                    {
                        gltext = new GLText(renderer, PointName, PointPosition.X, PointPosition.Y, 0, 0);
                    }
                    lstEntities.Add(gltext);

                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Collaborative points are skipped but report success. Other points use their GPS
		/// position, converted to degrees, or, failing that, the planar position converted by
		/// TryToGpsPosition. If that conversion fails the method returns false.
		/// </summary>
		public override bool DrawBaseOsmMap(OsmMapViewer map, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			bool bSucces = true;

			MIRITIA.Core.GPSPosition localized_xyz2GPS = default(GPSPosition);

            if (PointType != TPointType.COLLABORATIVE)
            {
                if (this.GPSData)
                {
                    // The OSM viewer takes degrees, so the radians are converted here and the
                    // height is passed through unchanged.
                    localized_xyz2GPS = new GPSPosition(Maths.RadiansToDegrees(PointGPSPosition.Latitude), Maths.RadiansToDegrees(PointGPSPosition.Longitude), PointGPSPosition.Height);
                    bSucces = true;
                }
                else if (XYZData)
                {
                    bSucces = TryToGpsPosition(PointPosition, out localized_xyz2GPS);
                }

                if (bSucces)
                {
                    // The icon is chosen by comparing the numeric type with resource values,
                    // checked in order, with the topo point icon as the fallback. Success means
                    // DrawPoint returned a non-null marker.
                    if ((int)PointType == ResourceIds.GetInt(111490))
                    {
                        return (map.DrawPoint(PointName, localized_xyz2GPS, MIRITIACad.Resource.Drawable.ic_tps48) != null);
                    }
                    else if ((int)PointType == ResourceIds.GetInt(111498))
                    {
                        return (map.DrawPoint(PointName, localized_xyz2GPS, MIRITIACad.Resource.Drawable.ic_datumpoint) != null);
                    }
                    else if ((int)PointType == ResourceIds.GetInt(111506))
                    {
                        return (map.DrawPoint(PointName, localized_xyz2GPS, MIRITIACad.Resource.Drawable.ic_collaborativepoint) != null);
                    }
                    else
                    {
                        return (map.DrawPoint(PointName, localized_xyz2GPS, MIRITIACad.Resource.Drawable.ic_topopoint) != null);
                    }
                }

                return false;
            }
            else
            {
                return true;
            }
		}

		/// <summary>
		/// Points flagged as external references are left completely alone: neither their photo nor
		/// their record is deleted. For other points the photo is removed first and then the
		/// record. The photo folder sits next to the database file and is named after its stem plus
		/// PHOTOS_FOLDER_EXTENSION; for example, a database "Job1.db" gives the folder "Job1"
		/// followed by that extension, and the file is the point name followed by ImageExtension.
		/// </summary>
		public override void Delete(RecordFile db)
		{
            if (!ExternalReferencePoint)
            {
                string sPathPhotos = Path.Combine(Path.GetDirectoryName(db.FilePath), Path.GetFileNameWithoutExtension(db.FilePath) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
                string sFilePhoto = Path.Combine(sPathPhotos, this.PointName + CommandLineInvoker.ImageExtension);

                if (File.Exists(sFilePhoto))
                {
                    File.Delete(sFilePhoto);
                }
                
                base.Delete(db);
            }
		}

		/// <summary>
		/// The getter tests a single flag bit. The setter ORs that bit in or masks it out, leaving
		/// every other flag unchanged; the other flag properties below follow the same pattern.
		/// </summary>
		public override bool Deleted
		{
            get { return (PointFlags & TTopoPointFlags.DELETED) == TTopoPointFlags.DELETED; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.DELETED;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.DELETED;
                }
            }
		}

        /// <summary>
        /// Toggles only the MARKED bit of PointFlags.
        /// </summary>
        public bool Marked
        {
            get { return (PointFlags & TTopoPointFlags.MARKED) == TTopoPointFlags.MARKED; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.MARKED;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.MARKED;
                }
            }
        }

        /// <summary>
        /// Toggles only the REFLECTORLESS bit of PointFlags.
        /// </summary>
        public bool ReflectorLess
        {
            get { return (PointFlags & TTopoPointFlags.REFLECTORLESS) == TTopoPointFlags.REFLECTORLESS; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.REFLECTORLESS;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.REFLECTORLESS;
                }
            }
        }

        /// <summary>
        /// Checked by Delete, which leaves points with this bit set completely untouched.
        /// </summary>
        public bool ExternalReferencePoint
        {
            get { return (PointFlags & TTopoPointFlags.EXTERNAL_REFERENCE_POINT) == TTopoPointFlags.EXTERNAL_REFERENCE_POINT; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.EXTERNAL_REFERENCE_POINT;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.EXTERNAL_REFERENCE_POINT;
                }
            }
        }

        /// <summary>
        /// Toggles only the USED bit of PointFlags.
        /// </summary>
        public bool Used
        {
            get { return (PointFlags & TTopoPointFlags.USED) == TTopoPointFlags.USED; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.USED;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.USED;
                }
            }
        }

		/// <summary>
		/// The selection type is ignored. A point with planar data is selected when its position
		/// lies in the rectangle, and points without XYZ data are never selected.
		/// </summary>
		public override bool Select(SelectionType selType, RectangleD rect)
		{
			if (this.XYZData)
			{
				return Maths.PointInRectangle(PointPosition, rect);
			}
			
			return false;
		}

        /// <summary>
        /// Calcula el punto mas cercano del punto a la posicion indicada para aplicar snap
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint,
                                            ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            // Offers only one candidate, the point position as a node snap, and only when the node
            // bit is set in the current snap mask. The running best coordinates, snap type and
            // distance are passed by ref to UpdateClosestSnap, and the return value is whatever
            // that call leaves in bSnapFound.
            bool bSnapFound = false;

            if (this.XYZData)
            {
                if ((currOsnap & OsnapType.otNode) > OsnapType.otNone)
                {
                    UpdateClosestSnap(dXtest, dYtest, dZtest, PointPosition.X, PointPosition.Y, PointPosition.Z, OsnapType.otNode, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bSnapFound);
                }
            }
            
            return bSnapFound;
        }

        /// <summary>
        /// A point has no extent, so every intersection query reports zero hits and leaves the list
        /// as it is.
        /// </summary>
        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
		{
			return 0;
		}
		public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
		{
			return 0;
		}
		public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
		{
			return 0;
		}

        /// <summary>
        /// Writes only undeleted points with planar data, in one of two layouts. With the BLOCKS
        /// option, a block record is followed by label entries for name, elevation, code,
        /// description and reference station, then the optional GIS attributes, each 2.5 label
        /// heights above the previous one, and the whole is closed by a final pair. Without it, a
        /// plain point is followed by separate text entities. Z is written only when the point has
        /// an elevation and bDXF3D is set.
        /// </summary>
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
		{
			// Localized field names, indexed by the CommandLineInvoker constants and converted
			// with ACADNameToString, give each label entry its name.
			string[] sStrings = MIRITIA.LanguageManager.LoadStrings(Resource.Raw.acad);

			if (XYZData)
			{
                if (!Deleted)
                {
                    if ((docMain.CadConfig.DXFOptions & DXFExportOptions.BLOCKS) == DXFExportOptions.BLOCKS)
                    {
                        // Point
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16395));
                        // The common entity properties from the base class must come right after
                        // the entity start pair, before the point-specific pairs.
                        WriteDxf(sw, docMain);
                        WriteDxfPair2(sw, StringTable.GetString2(4563), StringTable.GetString2(540));
                        WriteDxfPair2(sw, StringTable.GetString2(543), StringTable.GetString2(16408));
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(PointPosition.Y, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        // Appends the photo link pairs when that export option is on and a photo
                        // exists.
                        DxfEntityOut(sw, sDXFFile, docMain);

                        // Label con el nombre del punto
                        double ypoint = PointPosition.Y + docMain.CadConfig.PointLabelHeight * 2.5;
                        // The name label sits 2.5 label heights above the point, and each later
                        // label adds another 2.5. For example, with PointLabelHeight 0.4 the name,
                        // elevation, code, description and reference station labels land at Y +
                        // 1.0, 2.0, 3.0, 4.0 and 5.0.
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16440));
                        WriteDxfPair2(sw, StringTable.GetString2(546), Utils.ACADNameToString(sStrings[CommandLineInvoker.PointName]));
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(ypoint, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(docMain.CadConfig.PointLabelHeight, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(540), PointName);
                        WriteDxfPair2(sw, StringTable.GetString2(543), StringTable.GetString2(16453));
                        WriteDxfPair2(sw, StringTable.GetString2(16126), StringTable.GetString2(467));
                        ypoint += docMain.CadConfig.PointLabelHeight * 2.5;

                        // Label con la cota del punto
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16440));
                        WriteDxfPair2(sw, StringTable.GetString2(546), Utils.ACADNameToString(sStrings[CommandLineInvoker.ColElev]));
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(ypoint, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(docMain.CadConfig.PointLabelHeight, docMain.LineStore.UnitSettings.DistanceUnits));
                        // A point without elevation still gets its elevation label, with an empty
                        // value, so every block carries the same fixed labels.
                        if (PointPosition.Z.IsValue)
                        {
                            WriteDxfPair2(sw, StringTable.GetString2(540), docMain.LineStore.FormatElevation((double)PointPosition.Z));
                        }
                        else
                        {
                            WriteDxfPair2(sw, StringTable.GetString2(540), "");
                        }
                        WriteDxfPair2(sw, StringTable.GetString2(543), StringTable.GetString2(16474));
                        WriteDxfPair2(sw, StringTable.GetString2(16126), StringTable.GetString2(467));
                        ypoint += docMain.CadConfig.PointLabelHeight * 2.5;

                        // Label con el codigo del punto
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16440));
                        WriteDxfPair2(sw, StringTable.GetString2(546), Utils.ACADNameToString(sStrings[CommandLineInvoker.PointCode]));
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(ypoint, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(docMain.CadConfig.PointLabelHeight, docMain.LineStore.UnitSettings.DistanceUnits));
                        // The code is trimmed here, while the plain layout writes it untrimmed.
                        WriteDxfPair2(sw, StringTable.GetString2(540), PointCode.Trim());
                        WriteDxfPair2(sw, StringTable.GetString2(543), StringTable.GetString2(16495));
                        WriteDxfPair2(sw, StringTable.GetString2(16126), StringTable.GetString2(467));
                        ypoint += docMain.CadConfig.PointLabelHeight * 2.5;

                        // Label con la descripcion del punto
                        string strDesc = PointDesc.Trim();
                        // Two string-table substrings in the description are both replaced with
                        // the same string-table value before it is written as a label value.
                        strDesc = strDesc.Replace(StringTable.GetString2(16516), StringTable.GetString2(435));
                        strDesc = strDesc.Replace(StringTable.GetString2(16521), StringTable.GetString2(435));
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16440));
                        WriteDxfPair2(sw, StringTable.GetString2(546), Utils.ACADNameToString(sStrings[CommandLineInvoker.Description]));
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(ypoint, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(docMain.CadConfig.PointLabelHeight, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(540), strDesc);
                        WriteDxfPair2(sw, StringTable.GetString2(543), StringTable.GetString2(16524));
                        WriteDxfPair2(sw, StringTable.GetString2(16126), StringTable.GetString2(467));
                        ypoint += docMain.CadConfig.PointLabelHeight * 2.5;

                        // Label con la estacion de referencia (si es que la hay)
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16440));
                        WriteDxfPair2(sw, StringTable.GetString2(546), Utils.ACADNameToString(sStrings[CommandLineInvoker.RefStation]));
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(ypoint, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(docMain.CadConfig.PointLabelHeight, docMain.LineStore.UnitSettings.DistanceUnits));
                        // The reference station label is written even when the station is empty,
                        // as the original note on this label allows.
                        WriteDxfPair2(sw, StringTable.GetString2(540), ReferenceStation);
                        WriteDxfPair2(sw, StringTable.GetString2(543), StringTable.GetString2(16545));
                        WriteDxfPair2(sw, StringTable.GetString2(16126), StringTable.GetString2(467));
                    
                        // GIS labels are added only with the licensed feature and only when
                        // GISData is longer than the minimum. The converted text is split on
                        // NOJABA_SEP, and only the elements at even positions 0, 2, 4… are read.
                        // Each non-empty element is split on NOJABA_AND, and elements with fewer
                        // than two parts are skipped. For example, split results ["a1", "x", "b2",
                        // "y"] read only "a1" and "b2".
                        if (LicenseManager.IsFeatureTen() && (GISData.Length>XADCollection.MIN_ACAD_ATTRIBUTES))
                        {
                            string strSIG = docMain.LibraryGIS.Attributes_ASCIIOut(GISData);
                            string[] strParsGIS = strSIG.Split(XADCollection.NOJABA_SEP);
                            for (int i = 0; i < strParsGIS.Length; i+=2)
                            {
                                if (strParsGIS[i].Length > 0)
                                {
                                    string[] strAtts = strParsGIS[i].Split(XADCollection.NOJABA_AND);
                                    if (strAtts.Length >= 2)
                                    {
                                        // Each accepted attribute continues the stack upward from
                                        // the reference station label by another 2.5 label
                                        // heights.
                                        ypoint += docMain.CadConfig.PointLabelHeight * 2.5;
                                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16440));
                                        WriteDxfPair2(sw, StringTable.GetString2(546), StringTable.GetString2(16572));
                                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(ypoint, docMain.LineStore.UnitSettings.DistanceUnits));
                                        if (PointPosition.Z.IsValue)
                                        {
                                            if (bDXF3D)
                                            {
                                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                                            }
                                        }
                                        WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(docMain.CadConfig.PointLabelHeight, docMain.LineStore.UnitSettings.DistanceUnits));
                                        // The first part is written under the same code that
                                        // carries the other labels' values, and the second under
                                        // the code that carries each label's fixed string.
                                        WriteDxfPair2(sw, StringTable.GetString2(540), strAtts[0]);
                                        WriteDxfPair2(sw, StringTable.GetString2(543), strAtts[1]);
                                        WriteDxfPair2(sw, StringTable.GetString2(16126), StringTable.GetString2(467));
                                    }
                                }
                            }
                        }
                        
                        // This closing pair ends the block sequence and must come after all label
                        // entries, the GIS ones included.
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16591));
                    }
                    else
                    {
                        // Plain layout: a point entity carrying the same coordinates and photo
                        // link, followed by standalone text entities.
                        WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(16604));
                        WriteDxf(sw, docMain);
                        WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(PointPosition.X, docMain.LineStore.UnitSettings.DistanceUnits));
                        WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(PointPosition.Y, docMain.LineStore.UnitSettings.DistanceUnits));
                        if (PointPosition.Z.IsValue)
                        {
                            if (bDXF3D)
                            {
                                WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance((double)PointPosition.Z, docMain.LineStore.UnitSettings.DistanceUnits));
                            }
                        }
                        DxfEntityOut(sw, sDXFFile, docMain);
                    
                        // A single text entity is reused for every label; only its location and
                        // text change between writes, while style, layer and colour come from the
                        // point and rotation and width factor from resources.
                        TextEntity sDXFTemp = new TextEntity();
                        sDXFTemp.Rotation = ResourceIds.GetDouble(111770);
                        sDXFTemp.ColorIndex = ColorIndex;
                        sDXFTemp.Height = docMain.CadConfig.PointLabelHeight;
                        sDXFTemp.LayerIndex = LayerIndex;
                        sDXFTemp.LineTypeIndex = LineTypeIndex;
                        sDXFTemp.LineTypeScale2 = LineTypeScale2;
                        sDXFTemp.WidthFactor = ResourceIds.GetDouble(111778);
                        sDXFTemp.Location.X = PointPosition.X;
                        // Text offsets are 1.5, 2.5, 3.5 and 4.5 label heights above the point.
                        // For example, with height 0.4 the name is at Y + 0.6 and the description
                        // at Y + 1.8. The code and description keep their fixed offsets even when
                        // the elevation line is missing.
                        sDXFTemp.Location.Y = PointPosition.Y + sDXFTemp.Height * 1.5;
                        sDXFTemp.Location.Z = PointPosition.Z;
                        sDXFTemp.Text = PointName;
                        sDXFTemp.DxfOut(sw, docMain, "", bDXF3D);
                        if (PointPosition.Z.IsValue)
                        {
                            sDXFTemp.Location.X = PointPosition.X;
                            sDXFTemp.Location.Y = PointPosition.Y + sDXFTemp.Height * 2.5;
                            sDXFTemp.Location.Z = PointPosition.Z;
                            sDXFTemp.Text = docMain.LineStore.FormatElevation((double)PointPosition.Z);
                            sDXFTemp.DxfOut(sw, docMain, "", bDXF3D);
                        }

                        // The code and description texts are written only when not empty; this
                        // test does not trim, so a code of only spaces is still written.
                        if (PointCode.Length > 0)
                        {
                            sDXFTemp.Location.X = PointPosition.X;
                            sDXFTemp.Location.Y = PointPosition.Y + sDXFTemp.Height * 3.5;
                            sDXFTemp.Location.Z = PointPosition.Z;
                            sDXFTemp.Text = PointCode;
                            sDXFTemp.DxfOut(sw, docMain, "", bDXF3D);
                        }
                        if (PointDesc.Length > 0)
                        {
                            sDXFTemp.Location.X = PointPosition.X;
                            sDXFTemp.Location.Y = PointPosition.Y + sDXFTemp.Height * 4.5;
                            sDXFTemp.Location.Z = PointPosition.Z;
                            sDXFTemp.Text = PointDesc;
                            sDXFTemp.DxfOut(sw, docMain, "", bDXF3D);
                        }
                    }
                }
			}
		}
        
        /// <summary>
        /// Adds the photo link pairs to the current entity only when the photo-reference option is
        /// set and the photo file exists next to the document. The linked path is built from the
        /// DXF file stem rather than the document name, so it points to a location relative to the
        /// exported file.
        /// </summary>
        void DxfEntityOut(StreamWriter sw, string sDXFFile, CommandLineInvoker docMain)
		{
            if ((docMain.CadConfig.DXFOptions & DXFExportOptions.PHOTOS_AS_EXTERNAL_REFERENCES) == DXFExportOptions.PHOTOS_AS_EXTERNAL_REFERENCES)
            {
                string sPathPhotos = Path.Combine(Path.GetDirectoryName(docMain.FileName), Path.GetFileNameWithoutExtension(docMain.FileName) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
                string sFilePhoto = Path.Combine(sPathPhotos, this.PointName + CommandLineInvoker.ImageExtension);

                if (File.Exists(sFilePhoto))
                {
                    WriteDxfPair2(sw, StringTable.GetString2(16615), StringTable.GetString2(16624));
                    WriteDxfPair2(sw, StringTable.GetString2(16637), Path.GetFileNameWithoutExtension(sDXFFile) + StringTable.GetString2(16646) + PointName + CommandLineInvoker.ImageExtension);
                    WriteDxfPair2(sw, StringTable.GetString2(16657), StringTable.GetString2(16666));
                    WriteDxfPair2(sw, StringTable.GetString2(16637), StringTable.GetString2(16669));
                    WriteDxfPair2(sw, StringTable.GetString2(16657), StringTable.GetString2(16682));
                }
            }
		}
        
		/// <summary>
		/// The handle must be set before base.ReadFrom, and fields are read in exactly the order
		/// Save writes them. GISData needs version 303 or later; SymbolSize needs 304 and the
		/// target and prism types need 305, and both of those checks sit inside the 303 check.
		/// Fields missing from older records keep their current values, which are the Reset
		/// defaults for a newly built point.
		/// </summary>
		public void Load(RecordFile db, long iPos, ushort iVersion)
		{
            base.Handle = iPos;
            base.ReadFrom(db);
            
			PointName = db.ReadString();
			PointCode = db.ReadString();
			PointDesc = db.ReadString();
            ReferenceStation = db.ReadString();
            PointPosition = db.ReadPoint3D();
            PointType = (TPointType)db.ReadInt();
            PointGPSPosition.Latitude = db.ReadDouble();
            PointGPSPosition.Longitude = db.ReadDouble();
            PointGPSPosition.Height = db.ReadDouble();
			PointSymbol = db.ReadShort();
			PointFlags = (TTopoPointFlags)db.ReadShort();
            // The ticks are read back as a DateTime with unspecified kind, although Reset and Save
            // set the value in UTC.
            PointDateTime = new DateTime (db.ReadLong());
            QualityPlan = db.ReadShort();
            QualityAlt = db.ReadShort();

            if (iVersion >= 303)
            {
                GISData = db.ReadString();

                if (iVersion >= 304)
                {
                    SymbolSize = db.ReadFloat();
                }

                if (iVersion >= 305)
                {
                    TargetType = (TPSReflectorType)db.ReadShort();
                    PrismType = (TPSPrismType)db.ReadShort();
                }
            }
		}

		/// <summary>
		/// All work runs under the file's SyncRoot lock. A missing DataFlags value is filled from
		/// the file counter first. A point with a null handle appends a new record; any other point
		/// must first open its record with TryBeginEdit. When neither succeeds nothing is written
		/// and no error is reported. The fields are always written in the full layout that Load
		/// reads from version 305 on.
		/// </summary>
		public override void Save(RecordFile db)
		{
            bool bDoSave = false;

            lock (db.SyncRoot)
            {
                if (DataFlags == 0)
                {
                    DataFlags = db.IncrementCounter();
                }

                if (Handle == RecordFile.POS_NULL)
                {
                    Handle = db.AppendRecord((short)TEntType.EntTopoPoint, CommandLineInvoker.ReaderFormat, RecordFile.MIN_STD_REC);
                    
                    // A point that reaches storage without a timestamp gets the current UTC time,
                    // but only when its record is first created.
                    if (PointDateTime.Ticks == 0)
                    {
                        PointDateTime = DateTime.Now.ToUniversalTime();
                    }

                    // An appended handle greater than POS_NULL means the record was created, so
                    // its contents may be written.
                    bDoSave = (Handle > RecordFile.POS_NULL);
                }
                else
                {
                    bDoSave = db.TryBeginEdit(Handle);
                }

                if (bDoSave)
                {
                    // The base entity data has to come first in the record, which is the order
                    // Load expects.
                    WriteTo(db);

                    db.WriteString(PointName);
                    db.WriteString(PointCode);
                    db.WriteString(PointDesc);
                    db.WriteString(ReferenceStation);
                    db.Write(PointPosition);
                    db.Write((int)PointType);
                    db.Write(PointGPSPosition.Latitude);
                    db.Write(PointGPSPosition.Longitude);
                    db.Write(PointGPSPosition.Height);
                    db.Write(PointSymbol);
                    db.Write((short)PointFlags);
                    db.Write(PointDateTime.Ticks);
                    db.Write(QualityPlan);
                    db.Write(QualityAlt);
                    db.WriteString(GISData);
                    db.Write(SymbolSize);
                    db.Write((short)TargetType);
                    db.Write((short)PrismType);

                    // Commits the record only after every field has been written.
                    db.CommitRecord();
                }
            }
		}

        /// <summary>
        /// Plays the saving sound and shows the confirmation toast after Save, whether or not Save
        /// actually wrote the record.
        /// </summary>
        public void SaveWithSound(RecordFile db)
        {
            Save(db);
            Sound.PlaySound (MainActivity.AppActivity.RootSounds +  "/" + XPADApplicationConfig.SAVING_SOUND_FILE);
            MIRITIA.Core.Toast.MakeText(Android.App.Application.Context, StringTable.GetString2(16685), ToastLength.Short).Show();
        }

        /// <summary>
        /// Gates CAD drawing, selection, snapping and DXF export, and is the fallback source of
        /// position for the map viewers.
        /// </summary>
        public bool XYZData
        {
            get { return (PointFlags & TTopoPointFlags.XYZ_DATA) == TTopoPointFlags.XYZ_DATA; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.XYZ_DATA;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.XYZ_DATA;
                }
            }
        }

        /// <summary>
        /// When set, the map viewers use PointGPSPosition in preference to the planar position.
        /// </summary>
        public bool GPSData
        {
            get { return (PointFlags & TTopoPointFlags.GPS_DATA) == TTopoPointFlags.GPS_DATA; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.GPS_DATA;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.GPS_DATA;
                }
            }
        }

        /// <summary>
        /// Marks a GPS position that has already been transformed by SetRTCM31.
        /// </summary>
        public bool RTCM31Point
        {
            get { return (PointFlags & TTopoPointFlags.RTCM31) == TTopoPointFlags.RTCM31; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.RTCM31;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.RTCM31;
                }
            }
        }

        /// <summary>
        /// The transformation is applied only when the localizer enables it, the point has GPS data
        /// and TryApplyRtcm1023 succeeds. The localized position replaces PointGPSPosition only
        /// when the flag was not already set, so repeated calls do not transform it twice. Every
        /// other outcome clears the flag and leaves PointGPSPosition as it is.
        /// </summary>
        public void SetRTCM31(CoordinateLocalizer localization)
        {
            if (localization.Rtcm31Enabled)
            {
                if (GPSData)
                {
                    GPSPosition localized_gps, unlocalized_gps;

                    if (localization.TryApplyRtcm1023(PointGPSPosition, out localized_gps, out unlocalized_gps))
                    {
                        if (!RTCM31Point)
                        {
                            RTCM31Point = true;
                            PointGPSPosition = localized_gps;
                        }
                    }
                    else
                    {
                        RTCM31Point = false;
                    }
                }
                else
                {
                    RTCM31Point = false;
                }
            }
            else
            {
                RTCM31Point = false;
            }
        }

        /// <summary>
        /// Toggles only the AUTOMEASURING_USE_TARGET_TYPE bit of PointFlags.
        /// </summary>
        public bool AutoMeasuring_UseTargetType
        {
            get { return (PointFlags & TTopoPointFlags.AUTOMEASURING_USE_TARGET_TYPE) == TTopoPointFlags.AUTOMEASURING_USE_TARGET_TYPE; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.AUTOMEASURING_USE_TARGET_TYPE;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.AUTOMEASURING_USE_TARGET_TYPE;
                }
            }
        }

        /// <summary>
        /// Toggles only the AUTOMEASURING_USE_TOLERANCE bit of PointFlags.
        /// </summary>
        public bool AutoMeasuring_UseTolerance
        {
            get { return (PointFlags & TTopoPointFlags.AUTOMEASURING_USE_TOLERANCE) == TTopoPointFlags.AUTOMEASURING_USE_TOLERANCE; }
            set
            {
                if (value)
                {
                    PointFlags |= TTopoPointFlags.AUTOMEASURING_USE_TOLERANCE;
                }
                else
                {
                    PointFlags &= ~TTopoPointFlags.AUTOMEASURING_USE_TOLERANCE;
                }
            }
        }

        /// <summary>
        /// Scales by 1000 into QualityPlan; for example, 0.025 is stored as 25 and read back as
        /// 0.025. The cast truncates, so 0.0259 is stored as 25. Values must stay within about
        /// ±32.767 to fit in a short.
        /// </summary>
        public double DistanceTolerance
        {
            get { return (double)QualityPlan / 1000.0; }
            set { QualityPlan = (short)(value * 1000); }
        }

        /// <summary>
        /// Same thousandths encoding as DistanceTolerance, stored in QualityAlt with the same
        /// truncation and range.
        /// </summary>
        public double ElevationTolerance
        {
            get { return (double)QualityAlt / 1000.0; }
            set { QualityAlt = (short)(value * 1000); }
        }

		/// <summary>
		/// A point's box has zero size: both corners are the planar position.
		/// </summary>
		public override RectangleD BoundingBox()
		{
            return new RectangleD() { X1 = this.PointPosition.X, Y1 = this.PointPosition.Y, X2 = this.PointPosition.X, Y2 = this.PointPosition.Y };
		}

		/// <summary>
		/// A point has no length.
		/// </summary>
		public override double Length()
		{
			return 0;
		}

		/// <summary>
		/// Inclusive test on all four edges, which assumes X1 ≤ X2 and Y1 ≤ Y2 in the view
		/// rectangle; a point exactly on an edge counts as visible.
		/// </summary>
		public override bool IsInCurrentView(RectangleD rView)
		{
            if (PointPosition.X >= rView.X1)
                if (PointPosition.X <= rView.X2)
                    if (PointPosition.Y >= rView.Y1)
                        if (PointPosition.Y <= rView.Y2)
                            return true;
            return false;
		}

        /// <summary>
        /// Has no point-specific logic and returns the base entity result.
        /// </summary>
        public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
		{
			return base.XYZ2StationOffset(dX, dY, out dXProj, out dYProj, out dZProj, out dStation, out dOffset, out dDirection);            
		}

		/// <summary>
		/// Always returns the expected photo path through sFileName; the result only reports
		/// whether that file exists.
		/// </summary>
		public bool GetImagePath (string sDocumentName, out string sFileName)
		{
			string sPathPhotos = Path.Combine (Path.GetDirectoryName (sDocumentName), Path.GetFileNameWithoutExtension (sDocumentName) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
			sFileName = Path.Combine (sPathPhotos, this.PointName + CommandLineInvoker.ImageExtension);
			
			return File.Exists (sFileName);
		}

        /// <summary>
        /// Builds a plain-text summary: the name, then the code and description when non-blank
        /// after trimming, GPS latitude, longitude and height when GPSData is set, the planar
        /// coordinates in the configured axis order, and the elevation when present. It then adds a
        /// geo URI, attaches the photo if one exists, and opens the system share chooser.
        /// </summary>
        public void SharePoint(Context context, CommandLineInvoker doc)
        {
            string[] sStrings = MIRITIA.LanguageManager.LoadStrings(Resource.Raw.acad);

            //crear un string que contenga el Name, el Descr, la lat i la long
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, XPADApplicationConfig.EXPORT_ARCHIVE_HEADING + "entre datos de Punto Topografico: " + PointName);

            StringBuilder mediaCuerpo = new StringBuilder();
            mediaCuerpo.Append(sStrings[CommandLineInvoker.PointName] + ": " + PointName + Common.CR);
            if (PointCode.Trim().Length>0)
            {
                mediaCuerpo.Append(sStrings[CommandLineInvoker.PointCode] + ": " + PointCode + Common.CR);
            }
            if (PointDesc.Trim().Length > 0)
            {
                mediaCuerpo.Append(sStrings[CommandLineInvoker.Description] + ": " + PointDesc + Common.CR);
            }
            if (GPSData)
            {
                mediaCuerpo.Append(sStrings[CommandLineInvoker.Lat] + ": " + doc.LineStore.FormatLatLong(PointGPSPosition.Latitude, ResourceIds.GetInt(112054) != 0) + Common.CR);
                mediaCuerpo.Append(sStrings[CommandLineInvoker.Lon] + ": " + doc.LineStore.FormatLatLong(PointGPSPosition.Longitude, ResourceIds.GetInt(112062) != 0) + Common.CR);
                mediaCuerpo.Append(sStrings[CommandLineInvoker.Height] + ": " + doc.LineStore.CoordToString(PointGPSPosition.Height) + Common.CR);
            }
            // The document's axis order decides whether east or north is listed first, using the
            // document's own axis names.
            if (doc.LineStore.Coordinates.CoordOrderXY)
            {
                mediaCuerpo.Append(doc.LineStore.Coordinates.EastName + ": " + doc.LineStore.CoordToString(PointPosition.X) + Common.CR);
                mediaCuerpo.Append(doc.LineStore.Coordinates.NorthName + ": " + doc.LineStore.CoordToString(PointPosition.Y) + Common.CR);
            }
            else
            {
                mediaCuerpo.Append(doc.LineStore.Coordinates.NorthName + ": " + doc.LineStore.CoordToString(PointPosition.Y) + Common.CR);
                mediaCuerpo.Append(doc.LineStore.Coordinates.EastName + ": " + doc.LineStore.CoordToString(PointPosition.X) + Common.CR);                
            }
            if (PointPosition.Z.IsValue)
            {
                mediaCuerpo.Append(doc.LineStore.Coordinates.ElevName + ": " + doc.LineStore.CoordToString((double)PointPosition.Z) + Common.CR);
            }
 
            // The geo URI gives latitude and then longitude in degrees, formatted with a fixed
            // format string and the shared number format info so the decimal separator does not
            // depend on the device locale.
            string _geo = "geo:" + Maths.RadiansToAngleType(this.PointGPSPosition.Latitude, AngleType.Degrees).ToString(StringTable.GetString2(9906), Common.nfs.nfi) + "," + Maths.RadiansToAngleType(this.PointGPSPosition.Longitude, AngleType.Degrees).ToString(StringTable.GetString2(9906), Common.nfs.nfi);
            mediaCuerpo.Append(_geo);
            intent.PutExtra(Intent.ExtraText, mediaCuerpo.ToString());

            // The same text is also supplied as the HTML extra for apps that read that one.
            intent.PutExtra(Intent.ExtraHtmlText, mediaCuerpo.ToString()); //html es lo mismo sin las etiquetas html.

            //filenames not supported chars from O.S.
            String filename = this.PointName.Replace('\\', '_');
            //check if exist photo with this Point and share
            String filepath = Path.Combine(Path.GetDirectoryName(doc.FileName), Path.GetFileNameWithoutExtension(doc.FileName) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
            // The photo name has backslashes replaced with underscores, unlike GetImagePath and
            // SketchExists.
            String file = Path.Combine(filepath, filename + CommandLineInvoker.ImageExtension);

            if (System.IO.File.Exists(file))
            {
                // A string-table substring is removed from the path before it is turned into a
                // file URI for the attachment.
                file = file.Replace(StringTable.GetString2(16973), "");

                intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file:///" + file));
            }

            context.StartActivity(Intent.CreateChooser(intent, "Enviar"));
        }

        /// <summary>
        /// Same photo location rule as GetImagePath, but based on the document file name and
        /// reporting only whether the file exists.
        /// </summary>
        public bool SketchExists(CommandLineInvoker doc)
        {
            string sPathOutput = Path.Combine(Path.GetDirectoryName(doc.FileName), Path.GetFileNameWithoutExtension(doc.FileName) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
            String sFile = Path.Combine(sPathOutput, PointName + CommandLineInvoker.ImageExtension);

            if (System.IO.File.Exists(sFile))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region ISerialization

        /// <summary>
        /// Java serialization hook. It must read exactly the fields and order that WriteObject
        /// writes, with no version check. Elevation and its presence flag are read separately, so a
        /// point without Z survives the round trip.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new [] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
		void ReadObject (Java.IO.ObjectInputStream stream)
		{
            PointName = stream.ReadUTF();
            PointCode = stream.ReadUTF();
            PointDesc = stream.ReadUTF();
            ReferenceStation = stream.ReadUTF();
            PointPosition.X = stream.ReadDouble();
            PointPosition.Y = stream.ReadDouble();
            PointPosition.Z.Value = stream.ReadDouble();
            PointPosition.Z.IsValue = stream.ReadBoolean();
            PointType = (TPointType)stream.ReadInt();
            PointGPSPosition.Latitude = stream.ReadDouble();
            PointGPSPosition.Longitude = stream.ReadDouble();
            PointGPSPosition.Height = stream.ReadDouble();
            PointSymbol = stream.ReadShort();
            PointFlags = (TTopoPointFlags)stream.ReadShort();
            PointDateTime  = new DateTime (stream.ReadLong());
            QualityPlan = stream.ReadShort();
            QualityAlt = stream.ReadShort();
            GISData = stream.ReadUTF();
            TargetType = (TPSReflectorType)stream.ReadShort();
            PrismType = (TPSPrismType)stream.ReadShort();
		}

		/// <summary>
		/// Writes the fields in the order ReadObject reads them; changing either method alone
		/// breaks the stream.
		/// </summary>
		[Java.Interop.Export("writeObject", Throws = new [] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
		void WriteObject (Java.IO.ObjectOutputStream stream)
		{
            stream.WriteUTF(PointName);
            stream.WriteUTF(PointCode);
            stream.WriteUTF(PointDesc);
            stream.WriteUTF(ReferenceStation);
            stream.WriteDouble(PointPosition.X);
            stream.WriteDouble(PointPosition.Y);
            stream.WriteDouble(PointPosition.Z.Value);
            stream.WriteBoolean(PointPosition.Z.IsValue);
            stream.WriteInt((int)PointType);
            stream.WriteDouble(PointGPSPosition.Latitude);
            stream.WriteDouble(PointGPSPosition.Longitude);
            stream.WriteDouble(PointGPSPosition.Height);
            stream.WriteShort(PointSymbol);
            stream.WriteShort((short)PointFlags);
            stream.WriteLong(PointDateTime.Ticks);
            stream.WriteShort(QualityPlan);
            stream.WriteShort(QualityAlt);
            stream.WriteUTF(GISData);
            stream.WriteShort((short)TargetType);
            stream.WriteShort((short)PrismType);
		}

        /// <summary>
        /// Copies the point fields onto another instance but always sets the target's GISData to an
        /// empty string. SymbolSize, LabelPos and the base entity properties are not copied.
        /// </summary>
        public void CopyTo (TTopoPoint point)
        {
            point.PointName = this.PointName;
            point.PointCode = this.PointCode;
            point.PointDesc = this.PointDesc;
            point.ReferenceStation = this.ReferenceStation;
            point.PointPosition = this.PointPosition;
            point.PointType = this.PointType;
            point.PointGPSPosition = this.PointGPSPosition;
            point.PointSymbol = this.PointSymbol;
            point.PointFlags = this.PointFlags;
            point.PointDateTime = this.PointDateTime;
            point.QualityPlan = this.QualityPlan;
            point.QualityAlt = this.QualityAlt;
            point.GISData = "";
            point.TargetType = this.TargetType;
            point.PrismType = this.PrismType;
        }

        /// <summary>
        /// Returns false without a manager. Otherwise fills a collaborative message with the user
        /// identity, name, code, description, planar and GPS coordinates and the two data flags.
        /// The message is serialized to JSON with Newtonsoft.Json and published on the survey
        /// channel, and the method returns the manager's publish result.
        /// </summary>
        public bool Publish (CollaborativeManager manager)
        {
            if (manager != null)
            {
                Collaborative_TopoPoint message = new Collaborative_TopoPoint();

                message.UserID = manager.UserID;
                message.UserCode = manager.UserCode;
                message.Name = this.PointName;
                message.Code = this.PointCode;
                message.Descr = this.PointDesc;
                message.X = this.PointPosition.X;
                message.Y = this.PointPosition.Y;
                message.Z = (double)this.PointPosition.Z;
                // GPS coordinates are sent in radians, exactly as stored; no degree conversion
                // happens here.
                message.Lat = this.PointGPSPosition.Latitude;
                message.Lon = this.PointGPSPosition.Longitude;
                message.Height = this.PointGPSPosition.Height;
                message.GPSData = this.GPSData;
                message.XYZData = this.XYZData;

                string jsonFormatShipment = JsonConvert.SerializeObject(message);
                return (manager.Publish(manager.SurveyChannel, jsonFormatShipment));
            }

            return false;
        }
        #endregion
    }
}
