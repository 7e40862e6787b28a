/*
 * Turns line-based import records into survey project objects: a fieldbook GPS align-offset
 * measurement, a polyline drawing whose vertices come from named survey points, and a rectangle
 * drawing built from two named points. Each method cuts every line at fixed offsets into a key and
 * a value and acts only on keys it recognises. It then resolves point names through
 * project.Survey.FindPointByName to copy positions and identifiers. Each result is saved to
 * project.Database before it is added to the survey's fieldbook or drawing list. The fieldbook
 * reader builds its key-to-field table on first use and keeps it in ResourceIdMaps.StringIdTable12
 * for later calls.
 */
using System;
using System.Collections.Generic;

namespace Surveying {
    internal partial class SurveyExporter {
        /// <summary>
        /// The date and time parts start from configured defaults, so a record with no date or time
        /// key still reaches the DateTime constructor at the end. If the final values are out of
        /// range, for example month 0, that constructor throws ArgumentOutOfRangeException.
        /// </summary>
        private void ImportFieldbookMeasure(string[] lines) {
            bool isValid;
            int year = ResourceIds.GetInt(161951), month = ResourceIds.GetInt(161955), day = ResourceIds.GetInt(161959), hour = ResourceIds.GetInt(161963), minute = ResourceIds.GetInt(161967), second = ResourceIds.GetInt(161971);
            string key, value;
            XPAD.FieldbookMeasureGPSAlignOffset measure = new XPAD.FieldbookMeasureGPSAlignOffset();
            XPAD.Survey.TTopoPoint point;
            // The start index and stride come from ResourceIds. Lines no longer than the
            // configured length are skipped without effect.
            for (int i = ResourceIds.GetInt(161975); i < lines.Length; i += ResourceIds.GetInt(162047)) {
                if (lines[i].Length > ResourceIds.GetInt(161979)) {
                    key = lines[i].Substring(ResourceIds.GetInt(161983), ResourceIds.GetInt(161987));
                    value = lines[i].Substring(ResourceIds.GetInt(161991));
                    if (key != null) {
                        // The key table is built only once and then reused by every later call.
                        // Its eleven keys must be distinct, because Dictionary.Add throws
                        // ArgumentException on a duplicate.
                        if (ResourceIdMaps.StringIdTable12 == null) {
                            System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(ResourceIds.GetInt(161995));
                            map.Add(StringTable.GetString2(30155), ResourceIds.GetInt(161999)); map.Add(StringTable.GetString2(30203), ResourceIds.GetInt(162003)); map.Add(StringTable.GetString2(30496), ResourceIds.GetInt(162007));
                            map.Add(StringTable.GetString2(29902), ResourceIds.GetInt(162011)); map.Add(StringTable.GetString2(30777), ResourceIds.GetInt(162015)); map.Add(StringTable.GetString2(30787), ResourceIds.GetInt(162019));
                            map.Add(StringTable.GetString2(4042), ResourceIds.GetInt(162023)); map.Add(StringTable.GetString2(29789), ResourceIds.GetInt(162027)); map.Add(StringTable.GetString2(30797), ResourceIds.GetInt(162031));
                            map.Add(StringTable.GetString2(30626), ResourceIds.GetInt(162035)); map.Add(StringTable.GetString2(29779), ResourceIds.GetInt(162039));
                            ResourceIdMaps.StringIdTable12 = map;
                        }
                        int fieldIndex;
                        // Keys that are not in the table are ignored. The case labels 0 to 10 must
                        // match the numbers stored in the table; a key mapped to any other number
                        // falls through the switch and is dropped.
                        if (ResourceIdMaps.StringIdTable12.TryGetValue(key, out fieldIndex)) {
                            switch (fieldIndex) {
                                case 0:
                                    // ParseDate overwrites all three date parts through out
                                    // parameters. If a second date key appears, it replaces the
                                    // first.
                                    ParseDate(value, out year, out month, out day);
                                    break;
                                case 1:
                                    ParseTime(value, out hour, out minute, out second);
                                    break;
                                case 2:
                                    measure.PointName = value;
                                    break;
                                case 3:
                                    measure.PointCode = value;
                                    break;
                                case 4:
                                    measure.Point1Name = value;
                                    break;
                                case 5:
                                    measure.Point2Name = value;
                                    break;
                                case 6:
                                    // The flag is true only when the value exactly equals the
                                    // configured string. String == is ordinal and case-sensitive,
                                    // so text differing only in case gives false.
                                    measure.ReferencePointFirst = value == StringTable.GetString2(2815);
                                    break;
                                case 7:
                                    measure.Distance = MIRITIA.Core.Common.StringToDouble(value);
                                    break;
                                case 8:
                                    measure.HorizOffset = MIRITIA.Core.Common.StringToDouble(value);
                                    break;
                                case 9:
                                    // The parse success flag is compared with a configured code to
                                    // set IsValue. This lets readers tell a parsed offset apart
                                    // from a failed parse, instead of relying on Value alone.
                                    measure.VertOffset.Value = MIRITIA.Core.Common.StringToDouble(value, out isValid);
                                    measure.VertOffset.IsValue = (isValid ? 1 : 0) == ResourceIds.GetInt(162043);
                                    break;
                                case 10:
                                    measure.PointDesc = value;
                                    break;
                            }
                        }
                    }
                }
            }
            // A named point is looked up only when its name is longer than the threshold. A found
            // point supplies its GPS position, its DataFlags as the identifier and its grid
            // position. A point with XYZ data ORs a bit into State, so bits set for other points
            // are kept.
            if (measure.Point1Name.Length > ResourceIds.GetInt(162051)) {
                if (project.Survey.FindPointByName(measure.Point1Name, ResourceIds.GetInt(162055) != 0, ResourceIds.GetInt(162059) != 0, out point)) {
                    measure.Point1GPSPos = point.PointGPSPosition;
                    measure.Point1ID = point.DataFlags;
                    measure.Point1Pos = point.PointPosition;
                    if (point.XYZData)
                        measure.State = (XPAD.MeasureGPSState)((int)measure.State | ResourceIds.GetInt(162063));
                }
            }
            // This is the same lookup as for the first point, with the length test and the search
            // joined into one condition.
            if (measure.Point2Name.Length > ResourceIds.GetInt(162067) && project.Survey.FindPointByName(measure.Point2Name, ResourceIds.GetInt(162071) != 0, ResourceIds.GetInt(162075) != 0, out point)) {
                measure.Point2GPSPos = point.PointGPSPosition;
                measure.Point2ID = point.DataFlags;
                measure.Point2Pos = point.PointPosition;
                if (point.XYZData)
                    measure.State = (XPAD.MeasureGPSState)((int)measure.State | ResourceIds.GetInt(162079));
            }
            if (measure.PointName.Length > ResourceIds.GetInt(162083)) {
                if (project.Survey.FindPointByName(measure.PointName, ResourceIds.GetInt(162087) != 0, ResourceIds.GetInt(162091) != 0, out point)) {
                    measure.PointGPSPos = point.PointGPSPosition;
                    measure.PointID = point.DataFlags;
                    measure.PointPos = point.PointPosition;
                    if (point.XYZData)
                        measure.State = (XPAD.MeasureGPSState)((int)measure.State | ResourceIds.GetInt(162095));
                }
            }
            // The timestamp is built only after every line is read, so the date and time keys may
            // appear in any order.
            measure.RecordDateTime = new System.DateTime(year, month, day, hour, minute, second);
            // The measure is saved to the database before it is inserted into the fieldbook at the
            // configured position.
            measure.Save(project.Database);
            project.Survey.Fieldbook.Insert(ResourceIds.GetInt(162099), (CadEntity)measure);
        }
        /// <summary>
        /// Header keys set the layer, label and closed flag. The remaining lines are read as point
        /// data that alternates between a point name and a distance.
        /// </summary>
        private void ImportSurveyDrawing(string[] lines) {
            string key, value;
            PolylineEntity polyline = new PolylineEntity();
            // The polyline takes a fresh number from the database counter. That number is later
            // written into each vertex's Revision to tie the vertex to this polyline.
            polyline.DataFlags = project.Database.IncrementCounter();
            polyline.SecondaryFlags = project.Survey.RecordId;
            polyline.SavesVerticesSeparately = ResourceIds.GetInt(162103) != 0;
            PointRecord vertex = new PointRecord();
            XPAD.Survey.TTopoPoint point = null;
            bool isPointData;
            // step and pointFound form a two-state machine. When step is 0, the next point line is
            // read as a name; otherwise it is read as the distance for the preceding name.
            int step = ResourceIds.GetInt(162107);
            bool pointFound = ((byte)ResourceIds.GetInt(162111) != 0);
            for (int i = ResourceIds.GetInt(162115); i < lines.Length; i += ResourceIds.GetInt(162187)) {
                // isPointData is reset on every line. The two recognised header keys and the one
                // excluded key keep the default. Any other key on a long enough line takes one
                // configured value, and a short line takes another.
                isPointData = ((byte)ResourceIds.GetInt(162119) != 0);
                if (lines[i].Length >= ResourceIds.GetInt(162123)) {
                    key = lines[i].Substring(ResourceIds.GetInt(162127), ResourceIds.GetInt(162131));
                    value = lines[i].Substring(ResourceIds.GetInt(162135));
                    string codeDescription;
                    int layerIndex;
                    short codeValue1, codeValue2;
                    XPAD.Survey.SurveyCodeType codeType;
                    float codeSize;
                    if (key == StringTable.GetString2(29902)) {
                        polyline.LayerIndex = ResourceIds.GetInt(162139);
                        polyline.Label = value;
                        // ExtraValue receives the linework number for this label from the active
                        // lineworks. The layer index starts at a configured default and is
                        // replaced by the code library's layer when the label is a known code.
                        polyline.ExtraValue = project.LineWorkManager.GetLineWorkNumber(project.LineWorkManager.ActiveLineworks, value);
                        if (project.CodeLibrary.GetCodeData(value, out codeDescription, out layerIndex, out codeValue1, out codeValue2, out codeType, out codeSize)) {
                            polyline.LayerIndex = layerIndex;
                        }
                    } else if (key == StringTable.GetString2(30802)) {
                        // This compares against the same configured string that
                        // ReferencePointFirst uses for a true flag.
                        polyline.IsClosed = ((value == StringTable.GetString2(2815)) ? ResourceIds.GetInt(162147) : ResourceIds.GetInt(162143)) != 0;
                    } else if (key != StringTable.GetString2(4037)) {
                        isPointData = ((byte)ResourceIds.GetInt(162151) != 0);
                    }
                } else {
                    isPointData = ((byte)ResourceIds.GetInt(162155) != 0);
                }
                // Empty lines leave the name/distance state unchanged, so a blank line between a
                // name and its distance does not break the pairing.
                if (lines[i] != "") {
                    if (isPointData) {
                        if (step == 0) {
                            // The whole line, not the value part, is used as the point name.
                            if (project.Survey.FindPointByName(lines[i], ResourceIds.GetInt(162159) != 0, ResourceIds.GetInt(162163) != 0, out point)) {
                                vertex.Code = point.DataFlags;
                                vertex.Location = point.PointPosition;
                                pointFound = (byte)ResourceIds.GetInt(162167) != 0;
                            } else {
                                pointFound = (byte)ResourceIds.GetInt(162171) != 0;
                            }
                            step = ResourceIds.GetInt(162175);
                        } else {
                            // A vertex is added only when the preceding name was resolved. A
                            // distance that follows an unknown name is still consumed and dropped,
                            // which keeps the name/distance alternation aligned.
                            if (pointFound) {
                                vertex.Revision = polyline.DataFlags;
                                vertex.Distance = (float)MIRITIA.Core.Common.StringToDouble(lines[i]);
                                polyline.AddVertex(vertex);
                                // A new record is started so the next name fills a separate
                                // vertex.
                                vertex = new PointRecord();
                            }
                            step = ResourceIds.GetInt(162179);
                            pointFound = (byte)ResourceIds.GetInt(162183) != 0;
                        }
                    }
                }
            }
            // The polyline is saved and added to the drawing data even when no vertex was added.
            polyline.Save(project.Database);
            project.Survey.SurveyDrawingData.Add((CadEntity)polyline);
        }
        /// <summary>
        /// The method reads a layer code and two corner point names. It then builds a five-vertex
        /// polyline around the rectangle those two points span.
        /// </summary>
        private void ImportRectangleDrawing(string[] lines) {
            string key, value;
            PolylineEntity polyline = new PolylineEntity();
            XPAD.Survey.TTopoPoint firstPoint = null, secondPoint = null;
            polyline.SecondaryFlags = project.Survey.RecordId;
            polyline.CurveType = (XPAD.Drawing.PolylineType)ResourceIds.GetInt(162191);
            MIRITIA.Core.XYZPoint[] corners;
            for (int i = ResourceIds.GetInt(162195); i < lines.Length; i += ResourceIds.GetInt(162235)) {
                if (lines[i].Length > ResourceIds.GetInt(162199)) {
                    key = lines[i].Substring(ResourceIds.GetInt(162203), ResourceIds.GetInt(162207));
                    value = lines[i].Substring(ResourceIds.GetInt(162211));
                    int layerIndex;
                    short codeValue1, codeValue2;
                    XPAD.Survey.SurveyCodeType codeType;
                    float codeSize;
                    if (key == StringTable.GetString2(29902)) {
                        polyline.LayerIndex = ResourceIds.GetInt(162215);
                        if (project.CodeLibrary.GetCodeData(value, out string codeDescription, out layerIndex, out codeValue1, out codeValue2, out codeType, out codeSize)) {
                            polyline.LayerIndex = layerIndex;
                        }
                    } else if (key == StringTable.GetString2(30807)) {
                        // FindPointByName assigns the out variable on every call. If this key
                        // appears again, the later name wins.
                        project.Survey.FindPointByName(value, ResourceIds.GetInt(162219) != 0, ResourceIds.GetInt(162223) != 0, out firstPoint);
                    } else if (key == StringTable.GetString2(30812)) {
                        project.Survey.FindPointByName(value, ResourceIds.GetInt(162227) != 0, ResourceIds.GetInt(162231) != 0, out secondPoint);
                    }
                }
            }
            // If either key was missing or its name did not match a survey point, the variable is
            // still null and no rectangle is built.
            if (firstPoint == null || secondPoint == null)
                return;
            // The corners are computed from the two point positions and a default third point. The
            // corner indices and the per-vertex doubles come from ResourceIds.
            corners = MIRITIA.Core.Maths.CalcRectangleVertexes(ResourceIds.GetInt(162239) != 0, ResourceIds.GetInt(162243) != 0, firstPoint.PointPosition, secondPoint.PointPosition, default(MIRITIA.Core.XYZPoint));
            // The first and third vertices carry the DataFlags of the two input points; the other
            // vertices carry configured identifiers.
            AddLabelVertex(polyline, corners[ResourceIds.GetInt(162247)], ResourceIds.GetDouble(162251), firstPoint.DataFlags); AddLabelVertex(polyline, corners[ResourceIds.GetInt(162259)], ResourceIds.GetDouble(162263), (uint)ResourceIds.GetInt(162271));
            AddLabelVertex(polyline, corners[ResourceIds.GetInt(162275)], ResourceIds.GetDouble(162279), secondPoint.DataFlags); AddLabelVertex(polyline, corners[ResourceIds.GetInt(162287)], ResourceIds.GetDouble(162291), (uint)ResourceIds.GetInt(162299));
            AddLabelVertex(polyline, corners[ResourceIds.GetInt(162303)], ResourceIds.GetDouble(162307), (uint)ResourceIds.GetInt(162315));
            // The closed flag is derived from the vertices first. Only then is the polyline
            // updated from the points and saved, so Save stores the final state.
            polyline.UpdateClosedFlag();
            polyline.UpdateFromPoints(project.Database, project, out bool changed);
            polyline.Save(project.Database);
            project.Survey.SurveyDrawingData.Add((CadEntity)polyline);
        }
    }
}
