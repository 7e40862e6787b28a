/*
 * Reads polyline entities from a DXF-style stream of group code and value pairs. ReadNextLine
 * advances the shared reader state, groupCode and currentText, and the units and importAll fields
 * control how coordinates are parsed. In each reader, the X code starts a new point: the point
 * built so far is stored as a vertex, and later Y, Z and bulge codes fill in the new one. The last
 * point is still pending when the loop ends, so it is added after the loop. ReadLwPolyline and
 * ReadPolyline3d return a PolylineEntity, while ReadEntityPoints builds records and passes them to
 * WriteSegments itself.
 */
using System;


using MIRITIA.Core;

using netDxf;

namespace Surveying
{
    public partial class CommandParser
    {
        /// <summary>
        /// Builds a PolylineEntity from vertex sub-records, where each vertex is stored only when
        /// the next marker record or the end of the entity shows it is complete. Consumes lines
        /// until the terminating record, so the caller continues after the entity.
        /// </summary>
        private PolylineEntity ReadLwPolyline()
        {
            bool unitOk;
            // Every starting flag, bulge and count comes from ResourceIds, so vertex handling
            // starts outside vertex mode or inside it depending on those values.
            bool inVertex = ResourceIds.GetInt(196207) != 0;
            bool skipVertex = ResourceIds.GetInt(196211) != 0;
            bool PolyClosed = ResourceIds.GetInt(196215) != 0;
            double bulge = ResourceIds.GetDouble(196219);
            PolylineEntity line = new PolylineEntity();

            XYZPoint PolyXYZ = new XYZPoint();

            PolyXYZ.Reset();

            int vertexCount = ResourceIds.GetInt(196227);
            PointRecord vertex;

            // Stops at the end of input or at a zero group code whose text matches the terminating
            // string. Other zero-code records stay inside the loop so they can act as vertex
            // markers.
            while (ReadNextLine()
                && (groupCode != 0 || currentText != StringTable.GetString2(16591)))
            {
                if (groupCode == 0)
                {
                    // The first matching marker only switches on vertex mode. Each later one
                    // stores the point gathered since the previous marker, unless its flags asked
                    // for it to be skipped, and then resets skipVertex for the next vertex.
                    if (currentText == StringTable.GetString2(17113))
                    {
                        if (!inVertex)
                        {
                            inVertex = ResourceIds.GetInt(196231) != 0;
                        }
                        else
                        {
                            vertexCount += ResourceIds.GetInt(196235);
                            if (!skipVertex)
                            {
                                vertex = new PointRecord();
                                vertex.Location = PolyXYZ;
                                vertex.Distance = bulge;
                                line.AddVertex(vertex);
                            }
                            skipVertex = ResourceIds.GetInt(196239) != 0;
                        }
                    }
                }
                // Coordinate codes are read only in vertex mode, so values from the header part of
                // the entity cannot become a point.
                if (inVertex)
                {
                    int code = groupCode;
                    if (code == ResourceIds.GetInt(196247))
                    {
                        // A new X resets Z and bulge to their ResourceIds defaults, so a vertex
                        // without its own Z or bulge code does not inherit them from the previous
                        // vertex.
                        PolyXYZ.X = Maths.StringToDistance(currentText, units, out unitOk);
                        PolyXYZ.Z.IsValue = ResourceIds.GetInt(196267) != 0;
                        PolyXYZ.Z.Value = ResourceIds.GetDouble(196271);
                        bulge = ResourceIds.GetDouble(196279);
                    }
                    else if (code == ResourceIds.GetInt(196251))
                    {
                        PolyXYZ.Y = Maths.StringToDistance(currentText, units, out unitOk);
                    }
                    else if (code == ResourceIds.GetInt(196255))
                    {
                        // Without importAll the parsed Z is discarded and a fixed default is
                        // stored instead, but IsValue is still set from ResourceIds.
                        if (importAll)
                        {
                            PolyXYZ.Z.Value = Maths.StringToDistance(currentText, units, out unitOk);
                        }
                        else
                        {
                            PolyXYZ.Z.Value = ResourceIds.GetDouble(196287);
                        }
                        PolyXYZ.Z.IsValue = ResourceIds.GetInt(196295) != 0;
                    }
                    else if (code == ResourceIds.GetInt(196259))
                    {
                        bulge = Common.StringToDouble(currentText);
                    }
                    else if (code == ResourceIds.GetInt(196263))
                    {
                        int vertexFlags = Common.StringToInt(currentText);
                        // If the flag bits under the first mask equal the first value, skipVertex
                        // takes a fixed constant. Otherwise the second mask decides whether the
                        // vertex is skipped.
                        skipVertex = (vertexFlags & ResourceIds.GetInt(196299)) == ResourceIds.GetInt(196303)
                            ? ResourceIds.GetInt(196315) != 0
                            : (vertexFlags & ResourceIds.GetInt(196307)) == ResourceIds.GetInt(196311);
                    }
                }
                else
                {
                    // Outside vertex mode the flag code only decides whether the polyline is
                    // closed.
                    if (groupCode == ResourceIds.GetInt(196319))
                    {
                        int LocUnit1 = Common.StringToInt(currentText);
                        PolyClosed = (LocUnit1 & ResourceIds.GetInt(196323))
                            == ResourceIds.GetInt(196327);
                    }
                }
            }

            // The point gathered after the final marker has not been stored yet, so it is added
            // here if enough vertices were counted.
            if (vertexCount >= ResourceIds.GetInt(196331))
            {
                if (!skipVertex)
                {
                    vertex = new PointRecord();
                    vertex.Location = PolyXYZ;
                    vertex.Distance = bulge;
                    line.AddVertex(vertex);
                }
                // A closed polyline gets one more vertex that repeats the location of the stored
                // vertex at the ResourceIds index, with a fixed distance value.
                if (PolyClosed)
                {
                    vertex = new PointRecord();
                    vertex.Location = line.Vertices[ResourceIds.GetInt(196335)].Location;
                    vertex.Distance = ResourceIds.GetDouble(196339);
                    line.AddVertex(vertex);
                }
            }
            return line; // Return the created element.
        }

        /// <summary>
        /// Reads a polyline whose vertices arrive as repeated coordinate codes with no vertex
        /// markers. The records are written through WriteSegments rather than returned. A record is
        /// created only for a resolved layer that is not in paper space, and points read while no
        /// record exists are dropped.
        /// </summary>
        private void ReadEntityPoints()
        {
            bool unitOk;
            bool PaperSpace = ResourceIds.GetInt(196347) != 0;
            int layer = ResourceIds.GetInt(196351);
            short color = EntityLayer.DefaultColor;
            short lineType = EntityLayer.DefaultLineWeight;
            float lineTypeScale = ResourceIds.GetSingle(196355);
            string layerName = "";
            double xDir = ResourceIds.GetDouble(196359);
            double yDir = ResourceIds.GetDouble(196367);
            double zDir = ResourceIds.GetDouble(196375);
            PolylineEntity line = null;
            int vertexCount = ResourceIds.GetInt(196383);
            bool PolyClosed = ResourceIds.GetInt(196387) != 0;
            double xyzDataZ = ResourceIds.GetDouble(196391);
            XDouble elevation = new XDouble(ResourceIds.GetDouble(196399), ResourceIds.GetInt(196407) != 0);

            XYZPoint PolyXYZ = new XYZPoint();
            XYZPoint PrevXYZ = new XYZPoint();

            PolyXYZ.Reset();
            PrevXYZ.Reset();

            PointRecord Point;

            while (ReadNextLine()
                && groupCode != 0)
            {
                int code = groupCode;
                // The layer-related codes are taken as offsets 0, 2 and 4 from this base value.
                int baseCode = ResourceIds.GetInt(196419);
                if (code == baseCode)
                {
                    lineType = GetLayerIndex(currentText);
                }
                else if (code == baseCode + 2)
                {
                    // The resolved index decides whether a record is created, and the raw text is
                    // kept as the name passed to WriteSegments.
                    layer = ResolvePointId(currentText);
                    layerName = currentText;
                }
                else if (code == baseCode + 4)
                {
                    // Every coordinate start increments the count. Once it passes the threshold,
                    // the point gathered before this code is complete and is flushed below.
                    vertexCount += ResourceIds.GetInt(196471);
                    if (vertexCount > ResourceIds.GetInt(196475))
                    {
                        // At this specific count, any open record is finished and written, with a
                        // closing point if requested. PrevXYZ then keeps the pending point so that
                        // a closed record can return to it, and a new record is started.
                        if (vertexCount == ResourceIds.GetInt(196479))
                        {
                            if (line != null)
                            {
                                if (PolyClosed)
                                {
                                    AddPoint(line, PrevXYZ, ResourceIds.GetDouble(196483),
                                        ResourceIds.GetInt(196491) != 0);
                                }
                                WriteSegments(line, null, layerName);
                            }
                            PrevXYZ = PolyXYZ;
                            if (layer >= ResourceIds.GetInt(196495) && !PaperSpace)
                            {
                                line = CreateRecord(layer, color, lineType, lineTypeScale,
                                    ResourceIds.GetInt(196499) != 0);
                            }
                        }
                        if (line != null)
                        {
                            AddPoint(line, PolyXYZ, xyzDataZ,
                                ResourceIds.GetInt(196503) != 0);
                        }
                    }
                    // Starts the next point. Its xyzDataZ is reset and its Z comes from the
                    // current elevation, so elevation must be read before the X code to take
                    // effect.
                    PolyXYZ.X = Maths.StringToDistance(currentText, units, out unitOk);
                    xyzDataZ = ResourceIds.GetDouble(196507);
                    PolyXYZ.Z = elevation;
                }
                else if (code == ResourceIds.GetInt(196423))
                {
                    PolyXYZ.Y = Maths.StringToDistance(currentText, units, out unitOk);
                }
                else if (code == ResourceIds.GetInt(196427))
                {
                    if (importAll)
                    {
                        PolyXYZ.Z.Value = Maths.StringToDistance(currentText, units, out unitOk);
                    }
                    else
                    {
                        PolyXYZ.Z.Value = ResourceIds.GetDouble(196515);
                    }
                    PolyXYZ.Z.IsValue = ResourceIds.GetInt(196523) != 0;
                }
                else if (code == ResourceIds.GetInt(196431))
                {
                    // Sets the default Z for points started after this code. A direct Z code can
                    // still override it per point.
                    if (importAll)
                    {
                        elevation.Value = Maths.StringToDistance(currentText, units, out unitOk);
                    }
                    else
                    {
                        elevation.Value = ResourceIds.GetDouble(196527);
                    }
                    elevation.IsValue = ResourceIds.GetInt(196535) != 0;
                }
                else if (code == ResourceIds.GetInt(196435))
                {
                    xyzDataZ = Common.StringToDouble(currentText);
                }
                else if (code == ResourceIds.GetInt(196439))
                {
                    lineTypeScale = (float)(Common.StringToDouble(currentText));
                }
                else if (code == ResourceIds.GetInt(196447))
                {
                    color = ParseShortCode(currentText);
                }
                else if (code == ResourceIds.GetInt(196451))
                {
                    // Paper space is detected by comparing the trimmed text with a table string,
                    // and it stops new records from being created.
                    PaperSpace = currentText.Trim() == StringTable.GetString2(540);
                }
                else if (code == ResourceIds.GetInt(196455))
                {
                    int LocUnit1 = Common.StringToInt(currentText);
                    PolyClosed = (LocUnit1 & ResourceIds.GetInt(196539))
                        == ResourceIds.GetInt(196543);
                }
                else if (code == ResourceIds.GetInt(196459))
                {
                    // xDir, yDir and zDir form the extrusion direction used to map the vertices
                    // after the loop.
                    xDir = Common.StringToDouble(currentText);
                }
                else if (code == ResourceIds.GetInt(196463))
                {
                    yDir = Common.StringToDouble(currentText);
                }
                else if (code == ResourceIds.GetInt(196467))
                {
                    zDir = Common.StringToDouble(currentText);
                }
            }

            // Adds the last pending point. If the polyline is closed, it marks the record closed
            // and appends PrevXYZ again to complete the loop.
            if (vertexCount >= ResourceIds.GetInt(196547)
                && line != null)
            {
                AddPoint(line, PolyXYZ, xyzDataZ,
                    ResourceIds.GetInt(196551) != 0);
                if (PolyClosed)
                {
                    line.IsClosed = ResourceIds.GetInt(196555) != 0;
                    AddPoint(line, PrevXYZ, ResourceIds.GetDouble(196559),
                        ResourceIds.GetInt(196567) != 0);
                }

                // The transform runs only when some component differs from its default, which
                // avoids needless work for the usual direction.
                if (xDir != ResourceIds.GetDouble(196571) || yDir != ResourceIds.GetDouble(196579)
                || zDir != ResourceIds.GetDouble(196587))
                {
                    netDxf.Vector3 dxfVector =
                        new Vector3(xDir, yDir, zDir);
                    for (int i = ResourceIds.GetInt(196595); i < line.Vertices.Count; i += ResourceIds.GetInt(196607))
                    {
                        PointRecord polyPoint = line.Vertices[i];
                        // Each stored vertex is mapped from object to world coordinates using the
                        // extrusion direction as the normal. The loop assigns back through
                        // polyPoint.Location, so the vertices in line are changed in place.
                        Vector3 vVertex = netDxf.MathHelper.Transform(
                            new Vector3(
                            polyPoint.Location.X,
                            polyPoint.Location.Y,
                            polyPoint.Location.Z.Value),
                            dxfVector,
                            netDxf.MathHelper.CoordinateSystem.Object,
                            netDxf.MathHelper.CoordinateSystem.World);
                        polyPoint.Location.X = vVertex.X;
                        polyPoint.Location.Y = vVertex.Y;
                        polyPoint.Location.Z.Value = vVertex.Z;
                    }
                }
                // The auxiliary export runs after the transform, so each vertex is added as a topo
                // point in world coordinates with the layer, color and line-type values of its
                // record.
                if (ExportAuxiliaryLines)
                {
                    for (int i = ResourceIds.GetInt(196611); i < line.Vertices.Count; i += ResourceIds.GetInt(196615))
                    {
                        Point = line.Vertices[i];
                        AddTopoPoint(Point.Location,
                            line.LayerIndex, line.ColorIndex, line.LineTypeIndex,
                            line.LineTypeScale2);
                    }
                }
                // Only the final record of the entity is written here. Earlier ones were written
                // when the count reset inside the loop.
                WriteSegments(line, null, layerName);
            }
        }

        /// <summary>
        /// Builds a PolylineEntity where every X code both stores the previous point and begins a
        /// new one. No Z code is handled, so each point keeps the Z that PolyXYZ had after Reset.
        /// </summary>
        private PolylineEntity ReadPolyline3d()
        {
            bool unitOk;
            PolylineEntity line = new PolylineEntity();
            PointRecord vertex;
            int vertexCount = ResourceIds.GetInt(196619);
            bool PolyClosed = ResourceIds.GetInt(196623) != 0;
            double bulge = ResourceIds.GetDouble(196627);

            XYZPoint PolyXYZ = new XYZPoint();
            PolyXYZ.Reset();

            while (ReadNextLine()
                && groupCode != 0)
            {
                int code = groupCode;
                if (code == ResourceIds.GetInt(196639))
                {
                    vertexCount += ResourceIds.GetInt(196655);
                    // For example, if the threshold stays below the second increment, the first X
                    // code only starts a point, and the second X code stores that first point
                    // before parsing its own.
                    if (vertexCount > ResourceIds.GetInt(196659))
                    {
                        vertex = new PointRecord();
                        vertex.Location = PolyXYZ;
                        vertex.Distance = bulge;
                        line.AddVertex(vertex);
                    }
                    PolyXYZ.X = Maths.StringToDistance(currentText, units, out unitOk);
                    // Resets the bulge for the new point so it does not carry over the previous
                    // point's bulge.
                    bulge = ResourceIds.GetDouble(196663);
                }
                else if (code == ResourceIds.GetInt(196643))
                {
                    PolyXYZ.Y = Maths.StringToDistance(currentText, units, out unitOk);
                }
                else if (code == ResourceIds.GetInt(196647))
                {
                    bulge = Common.StringToDouble(currentText);
                }
                else if (code == ResourceIds.GetInt(196651))
                {
                    // Only the masked bits of the flag value decide whether the polyline is
                    // closed.
                    int LocUnit1 = Common.StringToInt(currentText);
                    PolyClosed = (LocUnit1 & ResourceIds.GetInt(196671))
                        == ResourceIds.GetInt(196675);
                }
            }

            // The last point is never followed by another X code, so it is stored here once the
            // count reaches the threshold.
            if (vertexCount >= ResourceIds.GetInt(196679)
                && line != null)
            {
                vertex = new PointRecord();
                vertex.Location = PolyXYZ;
                vertex.Distance = bulge;
                line.AddVertex(vertex);
                if (PolyClosed)
                {
                    // The closing vertex copies the location of the stored vertex at the
                    // ResourceIds index and uses a fixed distance, the same as in ReadLwPolyline.
                    line.IsClosed = ResourceIds.GetInt(196683) != 0;
                    vertex = new PointRecord();
                    vertex.Location = line.Vertices[ResourceIds.GetInt(196687)].Location;
                    vertex.Distance = ResourceIds.GetDouble(196691);
                    line.AddVertex(vertex);
                }
            }
            return line; // Return the created element.
        }
    }
}
