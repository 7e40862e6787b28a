/*
 * Reads arc and polyline entities from a stream of DXF-style group-code and value pairs and turns
 * them into drawing objects. Each reader pulls pairs through ReadNextLine, which updates the
 * shared groupCode and currentText fields, and dispatches on the code until the next record or the
 * end of input. ReadArc and ReadPolyline store their results through AddArc, CreateRecord,
 * AddPoint and WriteSegments, while ReadArcData returns a CadArc for its caller to place. When an
 * extrusion vector differs from its default, points are converted with netDxf MathHelper.Transform
 * before they are stored.
 */
namespace Surveying;

public partial class CommandParser
{
    private void ReadArc()
    {
        // Receives the success flag from StringToDistance, but nothing reads it, so a distance
        // that fails to parse still assigns whatever value the call returns.
        bool parsed;
        bool hidden = (byte)ResourceIds.GetInt(195639) != 0;
        int layer = ResourceIds.GetInt(195643);
        short color = EntityLayer.DefaultColor;
        short lineType = EntityLayer.DefaultLineWeight;
        float lineTypeScale = ResourceIds.GetSingle(195647);
        string layerName = "";
        // Reset sets the center's initial state, so an arc record with no Z pair keeps the Z that
        // Reset left.
        MIRITIA.Core.XYZPoint center = new MIRITIA.Core.XYZPoint();
        center.Reset();
        double radius = ResourceIds.GetDouble(195651);
        double startAngle = ResourceIds.GetDouble(195659);
        double endAngle = ResourceIds.GetDouble(195667);
        double extrusionX = ResourceIds.GetDouble(195675);
        double extrusionY = ResourceIds.GetDouble(195683);
        double extrusionZ = ResourceIds.GetDouble(195691);
        double dirX;
        double dirY;
        double unused1;
        double unused2;
        double unused3;
        MIRITIA.Core.XYZPoint startPoint;
        MIRITIA.Core.XYZPoint endPoint;
        netDxf.Vector3 normal;
        netDxf.Vector3 transformed;
        // Consumes pairs until ReadNextLine reports no more input or a zero group code starts the
        // next record; that zero pair stays in groupCode and currentText for the caller.
        while (this.ReadNextLine() && this.groupCode != 0)
        {
            int code = this.groupCode;
            // Several codes are tested as offsets from one table value (base, base + 2, base + 4),
            // so changing that entry moves all three codes together.
            if (code == ResourceIds.GetInt(195707))
            {
                lineType = GetLayerIndex(currentText);
            }
            else if (code == ResourceIds.GetInt(195707) + 2)
            {
                // layer receives the number used in the validity test below, while layerName keeps
                // the raw text that is passed on to AddArc.
                layer = ResolvePointId(currentText);
                layerName = currentText;
            }
            else if (code == ResourceIds.GetInt(195707) + 4)
            {
                center.X = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
            }
            else if (code == ResourceIds.GetInt(195711))
            {
                center.Y = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
            }
            else if (code == ResourceIds.GetInt(195715))
            {
                // Without importAll, the Z read from the file is ignored and a table default is
                // used instead; IsValue is set from the table in both cases.
                if (this.importAll)
                {
                    center.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
                }
                else
                {
                    center.Z.Value = ResourceIds.GetDouble(195751);
                }

                center.Z.IsValue = ResourceIds.GetInt(195759) != 0;
            }
            else if (code == ResourceIds.GetInt(195719))
            {
                radius = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
            }
            else if (code == ResourceIds.GetInt(195723))
            {
                lineTypeScale = (float)MIRITIA.Core.Common.StringToDouble(currentText);
            }
            else if (code == ResourceIds.GetInt(195723) + 2)
            {
                // Angles arrive in degrees and are stored in radians, so the wrap step and all
                // later angle work use radians.
                startAngle = MIRITIA.Core.Maths.DegreesToRadians(MIRITIA.Core.Common.StringToDouble(currentText));
            }
            else if (code == ResourceIds.GetInt(195723) + 3)
            {
                endAngle = MIRITIA.Core.Maths.DegreesToRadians(MIRITIA.Core.Common.StringToDouble(currentText));
            }
            else if (code == ResourceIds.GetInt(195731))
            {
                color = ParseShortCode(currentText);
            }
            else if (code == ResourceIds.GetInt(195735))
            {
                // hidden is true only when the trimmed text equals string-table entry 540 exactly;
                // any other text, including the same word in a different case, clears it.
                hidden = currentText.Trim() == StringTable.GetString2(540);
            }
            else if (code == ResourceIds.GetInt(195739))
            {
                extrusionX = MIRITIA.Core.Common.StringToDouble(currentText);
            }
            else if (code == ResourceIds.GetInt(195743))
            {
                extrusionY = MIRITIA.Core.Common.StringToDouble(currentText);
            }
            else if (code == ResourceIds.GetInt(195747))
            {
                extrusionZ = MIRITIA.Core.Common.StringToDouble(currentText);
            }
        }
        // If the end angle is below the start, the table amount is added to the end so the sweep
        // runs forward from start; for example, start 5.5 with end 0.5 becomes end 0.5 plus that
        // amount.
        if (endAngle < startAngle)
        {
            endAngle += ResourceIds.GetDouble(195763);
        }

        // An arc is dropped without any report when its radius is not above the table threshold,
        // its layer result is below the table minimum, or it is marked hidden.
        if (radius > ResourceIds.GetDouble(195771) && layer >= ResourceIds.GetInt(195779) && !hidden)
        {
            // Any extrusion component that differs from its table default sends the arc through
            // the conversion; only an exact match on all three skips it.
            if (extrusionX != ResourceIds.GetDouble(195783) || extrusionY != ResourceIds.GetDouble(195791) || extrusionZ != ResourceIds.GetDouble(195799))
            {
                // The end points are computed before the center is converted, because they come
                // from the unconverted center, radius and angles in the arc's own coordinate
                // system.
                MIRITIA.Core.Maths.CalcArcExtremePoints(center, radius, startAngle, endAngle, out startPoint, out endPoint);
                normal = new netDxf.Vector3(extrusionX, extrusionY, extrusionZ);
                // Each point is converted with the extrusion as the normal, from one coordinate
                // system to another, both chosen by table entries.
                transformed = netDxf.MathHelper.Transform(new netDxf.Vector3(center.X, center.Y, center.Z.Value), normal, (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(195807), (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(195811));
                center.X = transformed.X;
                center.Y = transformed.Y;
                center.Z.Value = transformed.Z;
                transformed = netDxf.MathHelper.Transform(new netDxf.Vector3(startPoint.X, startPoint.Y, startPoint.Z.Value), normal, (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(195815), (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(195819));
                startPoint.X = transformed.X;
                startPoint.Y = transformed.Y;
                startPoint.Z.Value = transformed.Z;
                transformed = netDxf.MathHelper.Transform(new netDxf.Vector3(endPoint.X, endPoint.Y, endPoint.Z.Value), normal, (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(195823), (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(195827));
                endPoint.X = transformed.X;
                endPoint.Y = transformed.Y;
                endPoint.Z.Value = transformed.Z;
                // Radius and both angles are rebuilt from the converted points using only X and Y,
                // so they are measured in the XY plane.
                radius = MIRITIA.Core.Maths.Distance2D(center, startPoint);
                // The first two outputs of Versore, taken from the center toward the point, feed
                // Versore2Ang to give the new angle; the other outputs are not read.
                MIRITIA.Core.Maths.Versore(center.X, center.Y, startPoint.X, startPoint.Y, out dirX, out dirY, out unused1, out unused2, out unused3);
                startAngle = MIRITIA.Core.Maths.Versore2Ang(dirX, dirY);
                MIRITIA.Core.Maths.Versore(center.X, center.Y, endPoint.X, endPoint.Y, out dirX, out dirY, out unused1, out unused2, out unused3);
                endAngle = MIRITIA.Core.Maths.Versore2Ang(dirX, dirY);
                // A mirrored extrusion reverses the sweep in world coordinates, so the ends swap.
                if (extrusionZ < 0)
                {
                    double swapAngle = startAngle;
                    startAngle = endAngle;
                    endAngle = swapAngle;
                }
                // The swap or the rebuilt angles can leave the end below the start, so the same
                // forward wrap is applied again.
                if (endAngle < startAngle)
                {
                    endAngle += ResourceIds.GetDouble(195831);
                }
            }

            // The direction flag comes from the table, not from anything in the record.
            this.AddArc(center, radius, startAngle, endAngle, ResourceIds.GetInt(195839) != 0, layer, color, lineType, lineTypeScale, layerName);
        }
    }

    /// <summary>
    /// Reads only center X and Y, the radius and the two angles, ignoring every other code. It
    /// returns null when the radius is not above the table threshold, so callers must check for
    /// null. The center Z keeps its Reset state, and no layer, visibility or extrusion handling is
    /// applied.
    /// </summary>
    private CadArc ReadArcData()
    {
        bool parsed;
        MIRITIA.Core.XYZPoint center = new MIRITIA.Core.XYZPoint();
        center.Reset();
        double radius = ResourceIds.GetDouble(195843);
        double startAngle = ResourceIds.GetDouble(195851);
        double endAngle = ResourceIds.GetDouble(195859);
        while (this.ReadNextLine() && this.groupCode != 0)
        {
            int code = this.groupCode;
            if (code == ResourceIds.GetInt(195871))
            {
                center.X = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
            }
            else if (code == ResourceIds.GetInt(195875))
            {
                center.Y = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
            }
            else if (code == ResourceIds.GetInt(195879))
            {
                radius = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
            }
            else if (code == ResourceIds.GetInt(195883))
            {
                startAngle = MIRITIA.Core.Maths.DegreesToRadians(MIRITIA.Core.Common.StringToDouble(currentText));
            }
            else if (code == ResourceIds.GetInt(195883) + 1)
            {
                endAngle = MIRITIA.Core.Maths.DegreesToRadians(MIRITIA.Core.Common.StringToDouble(currentText));
            }
        }
        // The same forward wrap as in ReadArc, applied before the radius check so a returned arc
        // already has its angles wrapped.
        if (endAngle < startAngle)
        {
            endAngle += ResourceIds.GetDouble(195887);
        }

        if (radius > ResourceIds.GetDouble(195895))
        {
            CadArc arc = new CadArc();
            arc.Center = center;
            arc.Radius = radius;
            arc.StartAngle = startAngle;
            arc.EndAngle = endAngle;
            // Clockwise is set from the table, because the record itself carries no direction.
            arc.Clockwise = ResourceIds.GetInt(195903) != 0;
            return arc;
        }
        return null;
    }

    private void ReadPolyline()
    {
        bool parsed;
        bool hidden = (byte)ResourceIds.GetInt(195907) != 0;

        int layer = ResourceIds.GetInt(195911);

        short color = EntityLayer.DefaultColor;
        short lineType = EntityLayer.DefaultLineWeight;
        float lineTypeScale = ResourceIds.GetSingle(195915);
        string layerName = "";
        double extrusionX = ResourceIds.GetDouble(195919);
        double extrusionY = ResourceIds.GetDouble(195927);
        double extrusionZ = ResourceIds.GetDouble(195935);
        // inVertices switches the loop from header codes to vertex codes, and it is only assigned
        // again at the first vertex marker.
        bool inVertices = (byte)ResourceIds.GetInt(195943) != 0;

        // skipVertex marks the pending vertex as one not to add. It is recomputed from each
        // vertex's flags and reset to a table value after every flush.
        bool skipVertex = (byte)ResourceIds.GetInt(195947) != 0;

        bool closed = (byte)ResourceIds.GetInt(195951) != 0;

        // bulge belongs to the pending vertex and is reset whenever a new X coordinate arrives.
        double bulge = ResourceIds.GetDouble(195955);
        PolylineEntity polyline = null;
        MIRITIA.Core.XYZPoint vertex = new MIRITIA.Core.XYZPoint();
        MIRITIA.Core.XYZPoint firstVertex = new MIRITIA.Core.XYZPoint();
        System.Collections.Generic.List<int> faceIndices = new System.Collections.Generic.List<int>();
        vertex.Reset();
        firstVertex.Reset();
        // vertexCount counts vertex markers after the first one, and reaching a table value starts
        // a new polyline record.
        int vertexCount = ResourceIds.GetInt(195963);
        int vertexFlags;
        int polylineFlags;
        netDxf.Vector3 normal;
        PointRecord record;
        netDxf.Vector3 transformed;
        int i;
        PointRecord vertexRecord;
        int j;
        // The loop ends at the end of input or at a zero-code pair whose text equals string-table
        // entry 16591; all other zero-code pairs, including vertex markers, stay inside the loop.
        while (this.ReadNextLine() && (this.groupCode != 0 || !(this.currentText == StringTable.GetString2(16591))))
        {
            // A zero-code pair matching string-table entry 17113 marks a vertex. The first marker
            // only enters vertex mode, because no vertex has been read yet. Each later marker adds
            // the vertex read since the previous marker.
            if (this.groupCode == 0 && this.currentText == StringTable.GetString2(17113))
            {
                if (!inVertices)
                {
                    inVertices = (byte)ResourceIds.GetInt(195967) != 0;
                }
                else
                {
                    vertexCount += ResourceIds.GetInt(195971);
                    // When the count reaches the table value, any polyline being built is
                    // finished, closed with a copy of its first vertex if needed. A new record is
                    // then created from the header settings only if the layer is at or above the
                    // minimum and the entity is not hidden.
                    if (vertexCount == ResourceIds.GetInt(195975))
                    {
                        if (polyline != null)
                        {
                            if (closed)
                            {
                                this.AddPoint(polyline, firstVertex, ResourceIds.GetDouble(195979), ResourceIds.GetInt(195987) != 0);
                            }

                            this.WriteSegments(polyline, faceIndices, layerName);
                        }

                        // XYZPoint is a struct, so this copies the coordinates and later vertex
                        // fields do not overwrite firstVertex.
                        firstVertex = vertex;
                        if (layer >= ResourceIds.GetInt(195991) && !hidden)
                        {
                            polyline = this.CreateRecord(layer, color, lineType, lineTypeScale, ResourceIds.GetInt(195995) != 0);
                        }
                    }

                    // The pending vertex is added unless its flags asked to skip it or no record
                    // exists; with no record, the vertex is read but not kept.
                    if (!skipVertex && polyline != null)
                    {
                        this.AddPoint(polyline, vertex, bulge, ResourceIds.GetInt(195999) != 0);
                    }

                    skipVertex = (byte)ResourceIds.GetInt(196003) != 0;
                }
            }
            int code = this.groupCode;
            // In vertex mode only vertex codes are checked and continue skips the header dispatch,
            // so header values that appear after the first marker are not read.
            if (inVertices)
            {
                if (code == ResourceIds.GetInt(196011))
                {
                    // A new X starts a new vertex: Z validity, Z value and bulge go back to table
                    // defaults so values from the previous vertex do not carry over.
                    vertex.X = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
                    vertex.Z.IsValue = ResourceIds.GetInt(196031) != 0;

                    vertex.Z.Value = ResourceIds.GetDouble(196035);

                    bulge = ResourceIds.GetDouble(196043);
                }
                else if (code == ResourceIds.GetInt(196015))
                {
                    vertex.Y = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
                }
                else if (code == ResourceIds.GetInt(196019))
                {
                    if (this.importAll)
                    {
                        vertex.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, this.units, out parsed);
                    }
                    else
                    {
                        vertex.Z.Value = ResourceIds.GetDouble(196051);
                    }

                    vertex.Z.IsValue = ResourceIds.GetInt(196059) != 0;
                }
                else if (code == ResourceIds.GetInt(196023))
                {
                    bulge = MIRITIA.Core.Common.StringToDouble(currentText);
                }
                else if (code == ResourceIds.GetInt(196027))
                {
                    vertexFlags = MIRITIA.Core.Common.StringToInt(currentText);
                    // A vertex is skipped when either masked flag test matches its table value;
                    // otherwise it is skipped when the whole flag value equals a third table
                    // value. The result is narrowed to a byte before it is tested against zero.
                    skipVertex = (byte)((((vertexFlags & ResourceIds.GetInt(196063)) == ResourceIds.GetInt(196067) || (vertexFlags & ResourceIds.GetInt(196071)) == ResourceIds.GetInt(196075)) ? ResourceIds.GetInt(196083) : ((vertexFlags == ResourceIds.GetInt(196079)) ? 1 : 0))) != 0;
                }
                else if (code >= ResourceIds.GetInt(196027) + 1 && code <= ResourceIds.GetInt(196027) + 4)
                {
                    // Each of the four codes after the flags code adds one integer to faceIndices,
                    // in the order it is read.
                    faceIndices.Add(MIRITIA.Core.Common.StringToInt(currentText));
                }
                continue;
            }
            if (code == ResourceIds.GetInt(196095))
            {
                lineType = GetLayerIndex(currentText);
            }
            else if (code == ResourceIds.GetInt(196095) + 2)
            {
                layer = ResolvePointId(currentText);
                layerName = currentText;
            }
            else if (code == ResourceIds.GetInt(196099))
            {
                lineTypeScale = (float)MIRITIA.Core.Common.StringToDouble(currentText);
            }
            else if (code == ResourceIds.GetInt(196103))
            {
                color = ParseShortCode(currentText);
            }
            else if (code == ResourceIds.GetInt(196107))
            {
                hidden = currentText.Trim() == StringTable.GetString2(540);
            }
            else if (code == ResourceIds.GetInt(196115))
            {
                polylineFlags = MIRITIA.Core.Common.StringToInt(currentText);
                // Only the masked bit test decides closed, so other bits in the header flags do
                // not affect it.
                closed = (polylineFlags & ResourceIds.GetInt(196131)) == ResourceIds.GetInt(196135);
            }
            else if (code == ResourceIds.GetInt(196119))
            {
                extrusionX = MIRITIA.Core.Common.StringToDouble(currentText);
            }
            else if (code == ResourceIds.GetInt(196123))
            {
                extrusionY = MIRITIA.Core.Common.StringToDouble(currentText);
            }
            else if (code == ResourceIds.GetInt(196127))
            {
                extrusionZ = MIRITIA.Core.Common.StringToDouble(currentText);
            }
        }
        // No marker follows the last vertex, so it is added here after the loop, followed by the
        // closing copy of the first vertex; this needs the table minimum of markers and an
        // existing record.
        if (vertexCount >= ResourceIds.GetInt(196139) && polyline != null)
        {
            if (!skipVertex)
            {
                this.AddPoint(polyline, vertex, bulge, ResourceIds.GetInt(196143) != 0);
            }

            if (closed)
            {
                this.AddPoint(polyline, firstVertex, ResourceIds.GetDouble(196147), ResourceIds.GetInt(196155) != 0);
            }

            // The conversion covers every vertex stored at this point, including the closing copy
            // appended just above.
            if (extrusionX != ResourceIds.GetDouble(196159) || extrusionY != ResourceIds.GetDouble(196167) || extrusionZ != ResourceIds.GetDouble(196175))
            {
                normal = new netDxf.Vector3(extrusionX, extrusionY, extrusionZ);
                for (i = ResourceIds.GetInt(196183); i < polyline.Vertices.Count; i += ResourceIds.GetInt(196195))
                {
                    record = polyline.Vertices[i];
                    transformed = netDxf.MathHelper.Transform(new netDxf.Vector3(record.Location.X, record.Location.Y, record.Location.Z.Value), normal, (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(196187), (netDxf.MathHelper.CoordinateSystem)ResourceIds.GetInt(196191));
                    record.Location.X = transformed.X;
                    record.Location.Y = transformed.Y;
                    record.Location.Z.Value = transformed.Z;
                }
            }

            // With ExportAuxiliaryLines set, each vertex is also added as a separate point that
            // carries the polyline's layer, color and line style values.
            if (this.ExportAuxiliaryLines)
            {
                for (j = ResourceIds.GetInt(196199); j < polyline.Vertices.Count; j += ResourceIds.GetInt(196203))
                {
                    vertexRecord = polyline.Vertices[j];
                    this.AddTopoPoint(vertexRecord.Location, polyline.LayerIndex, polyline.ColorIndex, polyline.LineTypeIndex, polyline.LineTypeScale2);
                }
            }

            // WriteSegments receives all the collected face indices and the raw layer text.
            this.WriteSegments(polyline, faceIndices, layerName);
        }
    }
}
