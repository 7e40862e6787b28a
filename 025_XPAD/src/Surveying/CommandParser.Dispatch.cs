/*
 * Reads records from a drawing file and routes each one to a reader by its type text.
 * `DispatchToken`, `ParseTerminator` and `ParseSeparator` look at `currentText` and either call a
 * reader or set `currentText` to "" when nothing matches. Each reader keeps calling
 * `ReadNextLine`, branches on `groupCode` to collect an id, label, coordinates, color, thickness
 * and a deleted flag, and stops when the code is 0 or reading fails. Most then pass the values to
 * an Add method, and some return an object instead. Shared fields such as `units`, `importAll`,
 * `hasTail` and `compactOutput` shape what is read and what is emitted, and code values and
 * thresholds come from `ResourceIds` lookups.
 */
using System.Collections.Generic;
using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// Lettura dei record del file di disegno.
    /// </summary>
    public partial class CommandParser
    {
        /// <summary>
        /// Maps record-type text to a switch index for `DispatchToken`. It is static, so all
        /// instances share it, and it is built on the first dispatch with non-null text and then
        /// reused. Adding a duplicate key while building would throw `ArgumentException`, so the
        /// table entries must stay distinct.
        /// </summary>
        private static Dictionary<string, int> tokenIndexes;

        #region Smistamento dei record

        /// <summary>
        /// Smista il record corrente verso il metodo di lettura adatto.
        /// </summary>
        private void DispatchToken()
        {
            string text = currentText;
            if (text != null)
            {
                // Builds the table only once. The capacity and each index value come from
                // resources, so the switch cases below depend on those resource values rather than
                // on the order of the Add calls.
                if (tokenIndexes == null)
                {
                    Dictionary<string, int> indexes = new Dictionary<string, int>(ResourceIds.GetInt(195283));
                    indexes.Add(StringTable.GetString2(16604), ResourceIds.GetInt(195287));
                    indexes.Add(StringTable.GetString2(34880), ResourceIds.GetInt(195291));
                    indexes.Add(StringTable.GetString2(16395), ResourceIds.GetInt(195295));
                    indexes.Add(StringTable.GetString2(17089), ResourceIds.GetInt(195299));
                    indexes.Add(StringTable.GetString2(17180), ResourceIds.GetInt(195303));
                    indexes.Add(StringTable.GetString2(17193), ResourceIds.GetInt(195307));
                    indexes.Add(StringTable.GetString2(17136), ResourceIds.GetInt(195311));
                    indexes.Add(StringTable.GetString2(34795), ResourceIds.GetInt(195315));
                    indexes.Add(StringTable.GetString2(17205), ResourceIds.GetInt(195319));
                    indexes.Add(StringTable.GetString2(34907), ResourceIds.GetInt(195323));
                    indexes.Add(StringTable.GetString2(16440), ResourceIds.GetInt(195327));
                    indexes.Add(StringTable.GetString2(34918), ResourceIds.GetInt(195331));
                    tokenIndexes = indexes;
                }

                int index;
                // Text that is missing from the table falls through to the reset at the end of the
                // method, the same as null text.
                if (tokenIndexes.TryGetValue(text, out index))
                {
                    switch (index)
                    {
                        // Indices 0 and 1 share one reader, so two different type texts are parsed
                        // as the same standard point record.
                        case 0:
                        case 1:
                            ParseStandardRecord();
                            return;
                        case 2:
                            // Index 2 is read only when `hasTail` is set. Otherwise the record is
                            // dropped by clearing `currentText`, and none of its lines are read
                            // here.
                            if (hasTail)
                            {
                                ParseShortRecord();
                                return;
                            }
                            currentText = "";
                            return;
                        case 3:
                            ParseExtendedRecord();
                            return;
                        case 4:
                            ParseTimedRecord();
                            return;
                        case 5:
                            ReadArc();
                            return;
                        case 6:
                            ReadPolyline();
                            return;
                        case 7:
                            ReadEntityPoints();
                            return;
                        case 8:
                            // Cases 8, 9 and 10 call the same text reader and differ only in the
                            // boolean they pass, which comes from a resource value compared with
                            // zero.
                            ReadTextEntity(ResourceIds.GetInt(195335) != 0);
                            return;
                        case 9:
                            ReadTextEntity(ResourceIds.GetInt(195339) != 0);
                            return;
                        case 10:
                            ReadTextEntity(ResourceIds.GetInt(195343) != 0);
                            return;
                        case 11:
                            ReadFaceEntity(ResourceIds.GetInt(195347) != 0);
                            return;
                    }
                }
            }
            // Clearing `currentText` marks the record as not handled, for null text, unknown text,
            // or an index that has no case.
            currentText = "";
        }

        /// <summary>
        /// Gestisce il record di chiusura.
        /// </summary>
        private void ParseTerminator()
        {
            string text = currentText;
            // Only one type text is accepted here, and it uses the same string-table entry as the
            // last key added to `tokenIndexes`. Its flag comes from a different resource than the
            // one used by the switch.
            if (text != null && text == StringTable.GetString2(34918))
            {
                ReadFaceEntity(ResourceIds.GetInt(195351) != 0);
                return;
            }
            currentText = "";
        }

        /// <summary>
        /// Gestisce il record separatore.
        /// </summary>
        private void ParseSeparator()
        {
            string text = currentText;
            if (text != null)
            {
                // Only two type texts, both also keys in `tokenIndexes`, are routed here, to the
                // polyline and entity-point readers. Any other text is cleared.
                if (text == StringTable.GetString2(17136))
                {
                    ReadPolyline();
                    return;
                }
                if (text == StringTable.GetString2(34795))
                {
                    ReadEntityPoints();
                    return;
                }
            }
            currentText = "";
        }

        #endregion

        #region Lettura dei record

        /// <summary>
        /// Legge un punto completo di etichetta.
        /// </summary>
        private void ParseStandardRecord()
        {
            // `converted` receives the success flag from each `StringToDistance` call but is never
            // checked, so a value that fails to parse is still assigned.
            bool converted;
            bool deleted = ResourceIds.GetInt(195355) != 0;
            int id = ResourceIds.GetInt(195359);
            short color = EntityLayer.DefaultColor;
            short layer = EntityLayer.DefaultLineWeight;
            float thickness = ResourceIds.GetSingle(195363);
            string label = "";
            XYZPoint point = default(XYZPoint);
            point.Reset();

            // Stops at group code 0, which ends the record, or when `ReadNextLine` returns false.
            while (ReadNextLine() && groupCode != 0)
            {
                int code = groupCode;
                // Codes at or below a resource threshold are measured from a base code. For
                // example, a code 2 above the base sets both the id and the label from the same
                // text, and a code 4 above the base sets X.
                if (code <= ResourceIds.GetInt(195367))
                {
                    int offset = code - ResourceIds.GetInt(195371);
                    if (offset == 2)
                    {
                        id = ResolvePointId(currentText);
                        label = currentText;
                    }
                    else if (offset == 4)
                        point.X = Maths.StringToDistance(currentText, units, out converted);
                    else if ((offset < 0 || offset > 4) && code == ResourceIds.GetInt(195375))
                        point.Y = Maths.StringToDistance(currentText, units, out converted);
                }
                else if (code == ResourceIds.GetInt(195379))
                {
                    // When `importAll` is false the elevation text is ignored and Z gets a fixed
                    // resource value instead. `IsValue` is set from a resource value in both
                    // cases.
                    if (importAll)
                        point.Z.Value = Maths.StringToDistance(currentText, units, out converted);
                    else
                        point.Z.Value = ResourceIds.GetDouble(195391);
                    point.Z.IsValue = ResourceIds.GetInt(195399) != 0;
                }
                else if (code == ResourceIds.GetInt(195383))
                    color = ParseShortCode(currentText);
                else if (code == ResourceIds.GetInt(195387))
                    deleted = currentText.Trim() == StringTable.GetString2(540);
            }

            // The point is emitted only when its id reaches the resource minimum and no deleted
            // flag was read. `compactOutput` chooses `AddTopoPoint`, which drops the label, or
            // `AddPoint`, which keeps it. `layer` stays at its default because no code in this
            // record changes it.
            if (id >= ResourceIds.GetInt(195403) && !deleted)
            {
                if (compactOutput)
                    AddTopoPoint(point, id, color, layer, thickness);
                else
                    AddPoint(point, id, color, layer, thickness, label);
            }
        }

        /// <summary>
        /// Legge un punto in formato ridotto.
        /// </summary>
        private void ParseShortRecord()
        {
            // Reads the same coordinate, id and deleted codes as the standard record, but keeps no
            // label and reads no color.
            bool converted;
            bool deleted = ResourceIds.GetInt(195407) != 0;
            int id = ResourceIds.GetInt(195411);
            short color = EntityLayer.DefaultColor;
            short layer = EntityLayer.DefaultLineWeight;
            float thickness = ResourceIds.GetSingle(195415);
            XYZPoint point = default(XYZPoint);
            point.Reset();

            // The loop has the same exit rule as the standard record: group code 0, or
            // `ReadNextLine` returning false.
            while (ReadNextLine() && groupCode != 0)
            {
                int code = groupCode;
                if (code <= ResourceIds.GetInt(195419))
                {
                    int offset = code - ResourceIds.GetInt(195423);
                    if (offset == 2)
                        id = ResolvePointId(currentText);
                    else if (offset == 4)
                        point.X = Maths.StringToDistance(currentText, units, out converted);
                    else if ((offset < 0 || offset > 4) && code == ResourceIds.GetInt(195427))
                        point.Y = Maths.StringToDistance(currentText, units, out converted);
                }
                else if (code == ResourceIds.GetInt(195431))
                {
                    if (importAll)
                        point.Z.Value = Maths.StringToDistance(currentText, units, out converted);
                    else
                        point.Z.Value = ResourceIds.GetDouble(195439);
                    point.Z.IsValue = ResourceIds.GetInt(195447) != 0;
                }
                else if (code == ResourceIds.GetInt(195435))
                    deleted = currentText.Trim() == StringTable.GetString2(540);
            }

            // `hasTail` is tested again here as well as in `DispatchToken`. The point is always
            // emitted through `AddTopoPoint`, whatever `compactOutput` says.
            if (hasTail && id >= ResourceIds.GetInt(195451) && !deleted)
                AddTopoPoint(point, id, color, layer, thickness);
        }

        /// <summary>
        /// Legge una linea tra due punti.
        /// </summary>
        private void ParseExtendedRecord()
        {
            // Reads two points, start and end, from pairs of adjacent codes, each measured from
            // its own base.
            bool converted;
            bool deleted = ResourceIds.GetInt(195455) != 0;
            int id = ResourceIds.GetInt(195459);
            short color = EntityLayer.DefaultColor;
            short layer = EntityLayer.DefaultLineWeight;
            float thickness = ResourceIds.GetSingle(195463);
            string label = "";
            XYZPoint start = default(XYZPoint);
            XYZPoint end = default(XYZPoint);
            start.Reset();
            end.Reset();

            while (ReadNextLine() && groupCode != 0)
            {
                int code = groupCode;
                // The if-chain order matters. `offset` is tested before `offsetY` and `offsetZ`,
                // so a code that matches more than one base takes the first branch that fits.
                if (code <= ResourceIds.GetInt(195467))
                {
                    int offset = code - ResourceIds.GetInt(195471);
                    int offsetY = code - ResourceIds.GetInt(195475);
                    int offsetZ = code - ResourceIds.GetInt(195479);
                    // Unlike the point records, this record reads its layer from the text at the
                    // base code.
                    if (offset == 0)
                        layer = GetLayerIndex(currentText);
                    else if (offset == 1 || offset == 3)
                        continue;
                    else if (offset == 2)
                    {
                        id = ResolvePointId(currentText);
                        label = currentText;
                    }
                    else if (offset == 4)
                        start.X = Maths.StringToDistance(currentText, units, out converted);
                    else if (offset == 5)
                        end.X = Maths.StringToDistance(currentText, units, out converted);
                    else if (offsetY == 0)
                        start.Y = Maths.StringToDistance(currentText, units, out converted);
                    else if (offsetY == 1)
                        end.Y = Maths.StringToDistance(currentText, units, out converted);
                    else if (offsetZ == 0)
                    {
                        // Start and end elevations follow the same `importAll` rule as the point
                        // records, and each sets its own `IsValue` from a resource.
                        if (importAll)
                            start.Z.Value = Maths.StringToDistance(currentText, units, out converted);
                        else
                            start.Z.Value = ResourceIds.GetDouble(195495);
                        start.Z.IsValue = ResourceIds.GetInt(195503) != 0;
                    }
                    else if (offsetZ == 1)
                    {
                        if (importAll)
                            end.Z.Value = Maths.StringToDistance(currentText, units, out converted);
                        else
                            end.Z.Value = ResourceIds.GetDouble(195507);
                        end.Z.IsValue = ResourceIds.GetInt(195515) != 0;
                    }
                }
                else if (code == ResourceIds.GetInt(195483))
                    thickness = (float)Common.StringToDouble(currentText);
                else if (code == ResourceIds.GetInt(195487))
                    color = ParseShortCode(currentText);
                else if (code == ResourceIds.GetInt(195491))
                    deleted = currentText.Trim() == StringTable.GetString2(540);
            }

            // The line is added only when its id reaches the resource minimum and it is not marked
            // deleted.
            if (id >= ResourceIds.GetInt(195519) && !deleted)
                AddLine(start, end, id, color, layer, thickness, label);
        }

        /// <summary>
        /// Legge una coppia di punti planimetrici.
        /// </summary>
        /// <returns>Il segmento letto.</returns>
        private CadLine ParsePointPair()
        {
            // Reads only the X and Y of two points and ignores every other group code. Z is left
            // in its reset state.
            bool converted;
            XYZPoint start = default(XYZPoint);
            XYZPoint end = default(XYZPoint);
            start.Reset();
            end.Reset();

            while (ReadNextLine() && groupCode != 0)
            {
                int code = groupCode;
                // Codes are not limited by a threshold here. X uses the base code and the code one
                // above it, and Y uses its own base in the same way.
                int offsetX = code - ResourceIds.GetInt(195523);
                int offsetY = code - ResourceIds.GetInt(195527);
                if (offsetX == 0)
                    start.X = Maths.StringToDistance(currentText, units, out converted);
                else if (offsetX == 1)
                    end.X = Maths.StringToDistance(currentText, units, out converted);
                else if (offsetY == 0)
                    start.Y = Maths.StringToDistance(currentText, units, out converted);
                else if (offsetY == 1)
                    end.Y = Maths.StringToDistance(currentText, units, out converted);
            }

            // The segment is returned even if no coordinate code appeared, in which case both
            // points are left in their reset state.
            CadLine line = new CadLine();
            line.Start = start;
            line.End = end;
            return line;
        }

        /// <summary>
        /// Legge un cerchio.
        /// </summary>
        private void ParseTimedRecord()
        {
            // Reads a center, radius, thickness, color and deleted flag, and passes them to
            // `AddCircle`.
            bool converted;
            bool deleted = ResourceIds.GetInt(195531) != 0;
            int id = ResourceIds.GetInt(195535);
            short color = EntityLayer.DefaultColor;
            short layer = EntityLayer.DefaultLineWeight;
            float thickness = ResourceIds.GetSingle(195539);
            string label = "";
            XYZPoint center = default(XYZPoint);
            center.Reset();
            // The radius starts at a resource value and changes only if a radius code appears. The
            // final check decides whether that default is enough to add the circle.
            double radius = ResourceIds.GetDouble(195543);

            while (ReadNextLine() && groupCode != 0)
            {
                int code = groupCode;
                // Codes are checked against two thresholds. The lowest band holds the layer, id
                // and center codes, the middle band holds the radius and thickness, and the codes
                // above it hold the color and deleted flag.
                if (code <= ResourceIds.GetInt(195551))
                {
                    int offset = code - ResourceIds.GetInt(195555);
                    if (offset == 0)
                        layer = GetLayerIndex(currentText);
                    else if (offset == 1 || offset == 3)
                        continue;
                    else if (offset == 2)
                    {
                        id = ResolvePointId(currentText);
                        label = currentText;
                    }
                    else if (offset == 4)
                        center.X = Maths.StringToDistance(currentText, units, out converted);
                    else if (code == ResourceIds.GetInt(195559))
                        center.Y = Maths.StringToDistance(currentText, units, out converted);
                    else if (code == ResourceIds.GetInt(195563))
                    {
                        // The center elevation follows the same `importAll` rule as the point
                        // records.
                        if (importAll)
                            center.Z.Value = Maths.StringToDistance(currentText, units, out converted);
                        else
                            center.Z.Value = ResourceIds.GetDouble(195587);
                        center.Z.IsValue = ResourceIds.GetInt(195595) != 0;
                    }
                }
                else if (code <= ResourceIds.GetInt(195567))
                {
                    // The radius is converted with `units`, while thickness is parsed as a plain
                    // number.
                    if (code == ResourceIds.GetInt(195571))
                        radius = Maths.StringToDistance(currentText, units, out converted);
                    else if (code == ResourceIds.GetInt(195575))
                        thickness = (float)Common.StringToDouble(currentText);
                }
                else if (code == ResourceIds.GetInt(195579))
                    color = ParseShortCode(currentText);
                else if (code == ResourceIds.GetInt(195583))
                    deleted = currentText.Trim() == StringTable.GetString2(540);
            }

            // All three tests must pass: the radius must be above the resource limit, the id must
            // reach the minimum, and the record must not be marked deleted.
            if (radius > ResourceIds.GetDouble(195599) && id >= ResourceIds.GetInt(195607) && !deleted)
                AddCircle(center, radius, id, color, layer, thickness, label);
        }

        /// <summary>
        /// Legge un punto con raggio.
        /// </summary>
        /// <returns>Il cerchio letto, oppure null se il raggio non è valido.</returns>
        private CircleEntity ParseOffsetPoint()
        {
            // Reads only the center X, the center Y and the radius. Other codes are skipped, and
            // no id, layer or deleted flag is read.
            bool converted;
            XYZPoint center = default(XYZPoint);
            double radius = ResourceIds.GetDouble(195611);

            while (ReadNextLine() && groupCode != 0)
            {
                int code = groupCode;
                if (code == ResourceIds.GetInt(195619))
                    center.X = Maths.StringToDistance(currentText, units, out converted);
                else if (code == ResourceIds.GetInt(195623))
                    center.Y = Maths.StringToDistance(currentText, units, out converted);
                else if (code == ResourceIds.GetInt(195627))
                    radius = Maths.StringToDistance(currentText, units, out converted);
            }

            // Returns null when the radius does not exceed the resource limit, including when no
            // radius code was read and the default is not above that limit. Callers must check for
            // null.
            if (radius > ResourceIds.GetDouble(195631))
            {
                CircleEntity circle = new CircleEntity();
                circle.Center = center;
                circle.Radius = radius;
                return circle;
            }
            return null;
        }

        #endregion
    }
}
