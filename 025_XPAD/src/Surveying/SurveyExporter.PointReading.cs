using System;
using System.Collections.Generic;

namespace Surveying
{
    internal partial class SurveyExporter
    {
        /// <summary>
        /// Builds one topo point from a record's fields, saves it to the project database and
        /// inserts it into the survey's topo-point list. Each field is split into a key prefix and
        /// a value suffix. The key is mapped to an index through a shared lookup table, and the
        /// switch on that index decides which property of the point receives the value. Fields with
        /// unknown keys are skipped, and fields that repeat a key overwrite the earlier value.
        /// </summary>
        private void ImportTopoPoint(string[] fields)
        {
            // Running counter that only the two planar-coordinate cases add to. After the loop it
            // decides XYZData, so a record carrying just one of those two coordinates counts
            // differently from one carrying both.
            var coordCount = ResourceIds.GetInt(160903);
            var point = new XPAD.Survey.TTopoPoint();
            // The date and time flags start from resource values and are changed only when a date
            // or time key is read. The point's timestamp depends on both of them after the loop.
            var hasDate = ResourceIds.GetInt(160907) != 0;
            var hasTime = ResourceIds.GetInt(160911) != 0;
            int year = ResourceIds.GetInt(160915);
            int month = ResourceIds.GetInt(160919);
            int day = ResourceIds.GetInt(160923);
            int hour = ResourceIds.GetInt(160927);
            int minute = ResourceIds.GetInt(160931);
            int second = ResourceIds.GetInt(160935);
            // Start offset and step come from resources, so the loop need not visit every field.
            for (var i = ResourceIds.GetInt(160939); i < fields.Length; i += ResourceIds.GetInt(161091))
                if (fields[i].Length >
                    ResourceIds.GetInt(160943))
                {
                    // Substring throws ArgumentOutOfRangeException when the field is shorter than
                    // start plus length, which is why the length test comes before this call.
                    var key =
                        fields[i].Substring(
                            ResourceIds.GetInt(160947),
                            ResourceIds.GetInt(160951));
                    // The value is everything after the given offset, so it can be empty when the
                    // field ends at that offset.
                    var value =
                        fields[i].Substring(
                            ResourceIds.GetInt(160955));
                    if (key != null)
                    {
                        // The table is built only on first use and stored in a static member, so
                        // every later call reuses it. If two string-table entries resolve to the
                        // same text, the collection initializer's Add throws ArgumentException
                        // while the table is being built.
                        if (ResourceIdMaps.StringIdTable7 == null)
                            ResourceIdMaps.StringIdTable7 = new Dictionary<string,
                                int>(ResourceIds.GetInt(160959))
                            {
                                {
                                    StringTable.GetString2(30095),
                                    ResourceIds.GetInt(160963)
                                },
                                {
                                    StringTable.GetString2(29902),
                                    ResourceIds.GetInt(160967)
                                },
                                {
                                    StringTable.GetString2(29779),
                                    ResourceIds.GetInt(160971)
                                },
                                {
                                    StringTable.GetString2(29912),
                                    ResourceIds.GetInt(160975)
                                },
                                {
                                    StringTable.GetString2(29917),
                                    ResourceIds.GetInt(160979)
                                },
                                {
                                    StringTable.GetString2(4060),
                                    ResourceIds.GetInt(160983)
                                },
                                {
                                    StringTable.GetString2(30075),
                                    ResourceIds.GetInt(160987)
                                },
                                {
                                    StringTable.GetString2(30080),
                                    ResourceIds.GetInt(160991)
                                },
                                {
                                    StringTable.GetString2(30085),
                                    ResourceIds.GetInt(160995)
                                },
                                {
                                    StringTable.GetString2(30198),
                                    ResourceIds.GetInt(160999)
                                },
                                {
                                    StringTable.GetString2(30155),
                                    ResourceIds.GetInt(161003)
                                },
                                {
                                    StringTable.GetString2(30203),
                                    ResourceIds.GetInt(161007)
                                }
                            };

                        int index;
                        // A key that is not in the table moves the loop on to the next field, so
                        // unrecognised fields leave the point untouched.
                        if (!ResourceIdMaps.StringIdTable7.TryGetValue(key,
                            out index)) continue;
                        // A mapped value that matches none of the case labels falls through the
                        // switch without effect.
                        switch (index)
                        {
                            case 0:
                                point.PointName = value;
                                break;
                            case 1:
                                point.PointCode = value;
                                break;
                            case 2:
                                point.PointDesc = value;
                                break;
                            case 3:
                                // The planar coordinate is assigned after the counter is bumped.
                                // The counter is therefore incremented even when the text does not
                                // parse to a meaningful number.
                                coordCount += ResourceIds.GetInt(161011);
                                point.PointPosition.Y = MIRITIA.Core.Common.StringToDouble(value);
                                break;
                            case 4:
                                coordCount += ResourceIds.GetInt(161015);
                                point.PointPosition.X = MIRITIA.Core.Common.StringToDouble(value);
                                break;
                            case 5:
                                // This is the only coordinate read with the overload that reports
                                // parse success. That flag, compared against a resource value,
                                // becomes Z.IsValue, so an unparsable height stays distinguishable
                                // from a real one.
                                point.PointPosition.Z.Value = MIRITIA.Core.Common.StringToDouble(value, out var isValue);
                                point.PointPosition.Z.IsValue =
                                    (isValue ? 1 : 0) == ResourceIds.GetInt(161019);
                                break;
                            case 6:
                                point.PointGPSPosition.Latitude = MIRITIA.Core.Common.StringToDouble(value);
                                break;
                            case 7:
                                point.PointGPSPosition.Longitude = MIRITIA.Core.Common.StringToDouble(value);
                                break;
                            case 8:
                                point.PointGPSPosition.Height = MIRITIA.Core.Common.StringToDouble(value);
                                break;
                            case 9:
                                // The value is compared against each string-table entry in turn
                                // with ordinal, case-sensitive equality. The first match sets the
                                // type, and a value matching none of them leaves PointType as it
                                // was.
                                if (value == StringTable.GetString2(30208))
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161023);
                                else if (value == StringTable.GetString2(30217)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161027);
                                else if (value == StringTable.GetString2(21041)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161031);
                                else if (value == StringTable.GetString2(30236)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161035);
                                else if (value == StringTable.GetString2(30275)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161039);
                                else if (value == StringTable.GetString2(30314)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161043);
                                else if (value == StringTable.GetString2(30333)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161047);
                                else if (value == StringTable.GetString2(30354)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161051);
                                else if (value == StringTable.GetString2(30373)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161055);
                                else if (value == StringTable.GetString2(30386)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161059);
                                else if (value == StringTable.GetString2(30405)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161063);
                                else if (value == StringTable.GetString2(30424)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161067);
                                else if (value == StringTable.GetString2(30447)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161071);
                                else if (value == StringTable.GetString2(30456)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161075);
                                else if (value == StringTable.GetString2(30471)
                                )
                                    point.PointType =
                                        (XPAD.Survey.TPointType) ResourceIds.GetInt(
                                            161079);
                                break;
                            case 10:
                                // ParseDate fills year, month and day, and ParseTime fills hour,
                                // minute and second. The same pairing is used for field-book
                                // notes.
                                ParseDate(value, out year, out month, out day);
                                // This is the only place the date flag changes. A record with no
                                // date key keeps the flag's starting value.
                                hasDate = ResourceIds.GetInt(161083) != 0;
                                break;
                            case 11:
                                ParseTime(value, out hour, out minute, out second);
                                hasTime = ResourceIds.GetInt(161087) != 0;
                                break;
                        }
                    }
                }

            // The timestamp is assigned only when both flags are set. The DateTime constructor
            // throws ArgumentOutOfRangeException if any parsed or default component is out of
            // range, for example month 13 or day 0.
            if (hasDate)
                if (hasTime)
                    point.PointDateTime = new DateTime(year, month, day, hour, minute, second);

            // XYZData is true only when the counter, after the loop, equals the resource target
            // exactly.
            point.XYZData = coordCount == ResourceIds.GetInt(161095);
            // When latitude differs from the resource sentinel, GPSData takes a resource flag
            // directly. Otherwise it depends on whether longitude equals its sentinel, turned into
            // 1 or 0 and compared with another resource value.
            point.GPSData = point.PointGPSPosition.Latitude !=
                            ResourceIds.GetDouble(161099)
                ? ResourceIds.GetInt(161119) != 0
                : (point.PointGPSPosition.Longitude ==
                   ResourceIds.GetDouble(161107) ? 1 : 0) ==
                  ResourceIds.GetInt(161115);
            // The point is saved before it enters the in-memory list, so a failing save leaves the
            // list unchanged.
            point.Save(project.Database);
            // The insert position comes from a resource, and AttachGisData reads back from the
            // same list by position.
            project.Survey.TopoPoints.Insert(
                ResourceIds.GetInt(161123),
                point);
        }

        /// <summary>
        /// Attaches GIS attributes from a record to an already imported topo point, picked by
        /// position in the survey's topo-point list. It relies on ImportTopoPoint having inserted
        /// that point first, so the order in which the two records are processed matters.
        /// </summary>
        private void AttachGisData(string[] fields)
        {
            // Without enough points in the list the record is ignored, which keeps the indexed
            // read below from going out of range.
            if (project.Survey.TopoPoints.Count <=
                ResourceIds.GetInt(161127)) return;
            // The cast throws InvalidCastException if the entry at that position is not a
            // TTopoPoint.
            var point = (XPAD.Survey.TTopoPoint) project.Survey.TopoPoints[
                ResourceIds.GetInt(161131)];
            // Replaces any GIS data already on the point instead of merging with it.
            point.GISData = project.LibraryGIS.Attributes_RAWIn(fields);
        }

        /// <summary>
        /// Builds one field-book note from a record, parsing a date, a time and the note text, then
        /// saves it and inserts it into the survey's field book. Keys are compared directly against
        /// three string-table entries instead of going through the lookup table. Those entries are
        /// the same ones the topo-point table maps to its date, time and description slots.
        /// </summary>
        private void
            ImportFieldbookNote(string[] fields)
        {
            // Resource defaults stand in for any date or time part the record does not supply.
            int year = ResourceIds.GetInt(161135);
            int month = ResourceIds.GetInt(161139);
            int day = ResourceIds.GetInt(161143);
            int hour = ResourceIds.GetInt(161147);
            int minute = ResourceIds.GetInt(161151);
            int second = ResourceIds.GetInt(161155);
            var t = new XPAD.FieldbookNote();
            // Offset, step and the key's position inside a field all come from their own resource
            // values, separate from the ones the topo-point import uses.
            for (var i = ResourceIds.GetInt(161159); i < fields.Length; i += ResourceIds.GetInt(161179))
                if (fields[i].Length > ResourceIds.GetInt(161163))
                {
                    var key =
                        fields[i].Substring(
                            ResourceIds.GetInt(161167),
                            ResourceIds.GetInt(161171));
                    var value =
                        fields[i].Substring(
                            ResourceIds.GetInt(161175));
                    // When a key appears more than once, the later field wins. Fields with other
                    // keys are ignored.
                    if (key == StringTable.GetString2(30155))
                        ParseDate(value, out year, out month, out day);
                    else if (key == StringTable.GetString2(30203))
                        ParseTime(value, out hour, out minute, out second);
                    else if (key == StringTable.GetString2(29779))
                        t.Note = value;
                }

            // Unlike the topo-point import, the timestamp is always built, even when no date or
            // time key was seen. Out-of-range parts make the DateTime constructor throw
            // ArgumentOutOfRangeException before anything is saved.
            t.RecordDateTime = new DateTime(year, month, day, hour, minute, second);
            // Saving comes before insertion, so the in-memory field book only receives notes whose
            // save returned.
            t.Save(project.Database);
            project.Survey.Fieldbook.Insert(
                ResourceIds.GetInt(161183),
                t);
        }
    }
}
