/*
 * Turns tagged text fields into GPS fieldbook data in the project's survey. Each field in a string
 * array is split at fixed offsets into a tag and a value, and the tag decides which property
 * receives the parsed value. The two GPS parsers add to an entry already held at a fixed fieldbook
 * position, but only when that entry has the expected entity type, and then save it to the project
 * database. The distance parser builds a new record, resolves its named points against the survey,
 * stamps it with a date and time, saves it and inserts it into the fieldbook. Two tag lookup
 * tables are built on first use and kept in ResourceIdMaps for later calls.
 */
namespace Surveying {
    internal partial class SurveyExporter {

        /// <summary>
        /// Fills the quality fields of an existing GPS measure from tagged fields. Fields that are
        /// too short, or whose tag is not in the lookup table, are skipped. A repeated tag
        /// overwrites the earlier value, because each case only assigns.
        /// </summary>
        private void ParseGpsMeasure(string[] fields) {
            // Skips all work when the fieldbook holds too few entries.
            if (project.Survey.Fieldbook.Count > ResourceIds.GetInt(161635)) {
                CadEntity entry = project.Survey.Fieldbook[ResourceIds.GetInt(161639)];
                // The explicit cast below throws InvalidCastException for any other entry class,
                // so this type test must keep matching FieldbookMeasureGPS.
                if (entry.EntityType() == ResourceIds.GetInt(161643)) {
                    string tag, value;
                    XPAD.FieldbookMeasureGPS measure = (XPAD.FieldbookMeasureGPS)entry;
                    // Both the start index and the step come from ResourceIds. Depending on those
                    // values, leading fields or fields between steps are never read.
                    for (int i = ResourceIds.GetInt(161647); i < fields.Length; i += ResourceIds.GetInt(161755)) {
                        // Substring with a start and a length throws ArgumentOutOfRangeException
                        // when the field is shorter than start plus length. If the offsets change,
                        // this length test must still cover them.
                        if (fields[i].Length > ResourceIds.GetInt(161651)) {
                            tag = fields[i].Substring(ResourceIds.GetInt(161655), ResourceIds.GetInt(161659));
                            // The value is everything after the offset and may be empty.
                            value = fields[i].Substring(ResourceIds.GetInt(161663));
                            string fieldName;
                            if ((fieldName = tag) != null) {
                                // The table is built once and stored in a shared field, so every
                                // later call reuses it. Dictionary.Add throws on a duplicate key,
                                // so each tag string added here must be distinct.
                                if (ResourceIdMaps.StringIdTable10 == null) {
                                    System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(ResourceIds.GetInt(161667));
                                    map.Add(StringTable.GetString2(30110), ResourceIds.GetInt(161671));
                                    map.Add(StringTable.GetString2(30070), ResourceIds.GetInt(161675));
                                    map.Add(StringTable.GetString2(30611), ResourceIds.GetInt(161679));
                                    map.Add(StringTable.GetString2(30616), ResourceIds.GetInt(161683));
                                    map.Add(StringTable.GetString2(30621), ResourceIds.GetInt(161687));
                                    map.Add(StringTable.GetString2(30626), ResourceIds.GetInt(161691));
                                    map.Add(StringTable.GetString2(30631), ResourceIds.GetInt(161695));
                                    map.Add(StringTable.GetString2(30636), ResourceIds.GetInt(161699));
                                    map.Add(StringTable.GetString2(30641), ResourceIds.GetInt(161703));
                                    map.Add(StringTable.GetString2(30646), ResourceIds.GetInt(161707));
                                    map.Add(StringTable.GetString2(30651), ResourceIds.GetInt(161711));
                                    map.Add(StringTable.GetString2(30656), ResourceIds.GetInt(161715));
                                    map.Add(StringTable.GetString2(30661), ResourceIds.GetInt(161719));
                                    ResourceIdMaps.StringIdTable10 = map;
                                }
                                int index;
                                // An unknown tag is ignored. The integer found here selects a case
                                // below, so the numbers stored in the table and the case labels
                                // must stay in step.
                                if (ResourceIdMaps.StringIdTable10.TryGetValue(fieldName, out index)) {
                                    // Inside this switch, continue moves on to the next field of
                                    // the for loop. Only the case that uses break reaches the code
                                    // after the switch.
                                    switch (index) {
                                        case 0:
                                            measure.EpochsCount = MIRITIA.Core.Common.StringToInt(value);
                                            continue;
                                        case 1:
                                            // In the default unchecked context, the cast to short
                                            // keeps only the low 16 bits, so a count above 32767
                                            // wraps around. The same applies to the other
                                            // satellite counts.
                                            measure.SatCountGPS = (short)MIRITIA.Core.Common.StringToInt(value);
                                            continue;
                                        case 2:
                                            measure.SatCountGLS = (short)MIRITIA.Core.Common.StringToInt(value);
                                            continue;
                                        case 3:
                                            measure.SatCountBDU = (short)MIRITIA.Core.Common.StringToInt(value);
                                            continue;
                                        case 4:
                                            measure.SatCountGAL = (short)MIRITIA.Core.Common.StringToInt(value);
                                            continue;
                                        case 5:
                                            // The parsed double is narrowed to float, which keeps
                                            // about seven significant digits. The same applies to
                                            // the other precision values below.
                                            measure.HDOP = (float)MIRITIA.Core.Common.StringToDouble(value);
                                            continue;
                                        case 6:
                                            measure.VDOP = (float)MIRITIA.Core.Common.StringToDouble(value);
                                            continue;
                                        case 7:
                                            measure.PDOP = (float)MIRITIA.Core.Common.StringToDouble(value);
                                            continue;
                                        case 8:
                                            measure.GDOP = (float)MIRITIA.Core.Common.StringToDouble(value);
                                            continue;
                                        case 9:
                                            measure.HRMS = (float)MIRITIA.Core.Common.StringToDouble(value);
                                            continue;
                                        case 10:
                                            measure.VRMS = (float)MIRITIA.Core.Common.StringToDouble(value);
                                            continue;
                                        case 11:
                                            // The value is compared exactly and case-sensitively
                                            // against each known quality string in turn, and the
                                            // first match sets its quality. Any other text,
                                            // including an empty value, gets the fallback quality
                                            // at the end of this case.
                                            if (value == StringTable.GetString2(30666)) {
                                                measure.Quality = (MIRITIA.Instruments.GPS.GPSFixQuality)ResourceIds.GetInt(161723);
                                                continue;
                                            }
                                            if (value == StringTable.GetString2(30685)) {
                                                measure.Quality = (MIRITIA.Instruments.GPS.GPSFixQuality)ResourceIds.GetInt(161727);
                                                continue;
                                            }
                                            if (value == StringTable.GetString2(30704)) {
                                                measure.Quality = (MIRITIA.Instruments.GPS.GPSFixQuality)ResourceIds.GetInt(161731);
                                                continue;
                                            }
                                            if (value == StringTable.GetString2(30713)) {
                                                measure.Quality = (MIRITIA.Instruments.GPS.GPSFixQuality)ResourceIds.GetInt(161735);
                                                continue;
                                            }
                                            if (value == StringTable.GetString2(30722)) {
                                                measure.Quality = (MIRITIA.Instruments.GPS.GPSFixQuality)ResourceIds.GetInt(161739);
                                                continue;
                                            }
                                            measure.Quality = (MIRITIA.Instruments.GPS.GPSFixQuality)ResourceIds.GetInt(161743);
                                            continue;
                                        case 12:
                                            break;
                                        default:
                                            continue;
                                    }
                                    // Only the break case reaches this point. The flag takes one
                                    // constant when the value equals the given string and the
                                    // other constant for any other text.
                                    if (value == StringTable.GetString2(540)) {
                                        measure.RTKExtraSafe = ResourceIds.GetInt(161747) != 0;
                                    } else {
                                        measure.RTKExtraSafe = ResourceIds.GetInt(161751) != 0;
                                    }
                                }
                            }
                        }
                    }
                    // Saving happens once, after every field has been applied, so the database
                    // receives the combined result of the whole array.
                    measure.Save(project.Database);
                }
            }
        }

        /// <summary>
        /// Sets the covariance terms of the same kind of existing GPS entry, using the same guards,
        /// field splitting and single save as the measure parser. Tags are matched by a chain of
        /// exact string comparisons instead of a table. A tag that matches none of them is ignored,
        /// and a repeated tag keeps its last value.
        /// </summary>
        private void ParseGpsCovariance(string[] fields) {
            if (project.Survey.Fieldbook.Count > ResourceIds.GetInt(161759)) {
                CadEntity entry = project.Survey.Fieldbook[ResourceIds.GetInt(161763)];
                if (entry.EntityType() == ResourceIds.GetInt(161767)) {
                    string tag, value;
                    XPAD.FieldbookMeasureGPS measure = (XPAD.FieldbookMeasureGPS)entry;
                    for (int i = ResourceIds.GetInt(161771); i < fields.Length; i += ResourceIds.GetInt(161791)) {
                        // This is the same Substring guard as in the measure parser and must still
                        // cover the tag offsets.
                        if (fields[i].Length > ResourceIds.GetInt(161775)) {
                            tag = fields[i].Substring(ResourceIds.GetInt(161779), ResourceIds.GetInt(161783));
                            value = fields[i].Substring(ResourceIds.GetInt(161787));
                            string fieldName;
                            if ((fieldName = tag) != null) {
                                if (fieldName == StringTable.GetString2(30747)) {
                                    measure.CovXX = MIRITIA.Core.Common.StringToDouble(value);
                                } else if (fieldName == StringTable.GetString2(30752)) {
                                    measure.CovXY = MIRITIA.Core.Common.StringToDouble(value);
                                } else if (fieldName == StringTable.GetString2(30757)) {
                                    measure.CovXZ = MIRITIA.Core.Common.StringToDouble(value);
                                } else if (fieldName == StringTable.GetString2(30762)) {
                                    measure.CovYY = MIRITIA.Core.Common.StringToDouble(value);
                                } else if (fieldName == StringTable.GetString2(30767)) {
                                    measure.CovYZ = MIRITIA.Core.Common.StringToDouble(value);
                                } else if (fieldName == StringTable.GetString2(30772)) {
                                    measure.CovZZ = MIRITIA.Core.Common.StringToDouble(value);
                                }
                            }
                        }
                    }
                    // Saving happens once, after every field is applied. Terms that have no tag
                    // keep whatever value the entry already held.
                    measure.Save(project.Database);
                }
            }
        }

        /// <summary>
        /// Builds a new distance record from tagged fields: names, code, description and the
        /// distances from two reference points. It then looks up to three named points in the
        /// survey and copies their positions and identifiers into the record. The date and time
        /// parts start from fixed defaults and are replaced only when their tags appear. The
        /// finished record is saved before it is inserted into the fieldbook at a fixed position.
        /// </summary>
        private void ParseDistanceRecord(string[] fields) {
            bool isValid;
            // These defaults remain when no date or time tag is present. Together they must form a
            // valid DateTime, because the constructor at the end throws
            // ArgumentOutOfRangeException otherwise.
            int year = ResourceIds.GetInt(161795);
            int month = ResourceIds.GetInt(161799);
            int day = ResourceIds.GetInt(161803);
            int hour = ResourceIds.GetInt(161807);
            int minute = ResourceIds.GetInt(161811);
            int second = ResourceIds.GetInt(161815);
            string tag, value;
            // A new record is created on every call, so no field carries over from an earlier
            // record.
            XPAD.FieldbookMeasureGPSDistDist record = new XPAD.FieldbookMeasureGPSDistDist();
            int i;
            XPAD.Survey.TTopoPoint point;
            // Each matched case ends with continue, which moves on to the next field. Only the
            // description case breaks out to the assignment after the switch.
            for (i = ResourceIds.GetInt(161819); i < fields.Length; i += ResourceIds.GetInt(161895)) {
                if (fields[i].Length > ResourceIds.GetInt(161823)) {
                    tag = fields[i].Substring(ResourceIds.GetInt(161827), ResourceIds.GetInt(161831));
                    value = fields[i].Substring(ResourceIds.GetInt(161835));
                    string fieldName;
                    if ((fieldName = tag) != null) {
                        // Like the measure table, this table is built once, reused on later calls,
                        // and must contain distinct keys.
                        if (ResourceIdMaps.StringIdTable11 == null) {
                            System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(ResourceIds.GetInt(161839));
                            map.Add(StringTable.GetString2(30155), ResourceIds.GetInt(161843));
                            map.Add(StringTable.GetString2(30203), ResourceIds.GetInt(161847));
                            map.Add(StringTable.GetString2(30496), ResourceIds.GetInt(161851));
                            map.Add(StringTable.GetString2(29902), ResourceIds.GetInt(161855));
                            map.Add(StringTable.GetString2(30777), ResourceIds.GetInt(161859));
                            map.Add(StringTable.GetString2(30782), ResourceIds.GetInt(161863));
                            map.Add(StringTable.GetString2(30536), ResourceIds.GetInt(161867));
                            map.Add(StringTable.GetString2(30787), ResourceIds.GetInt(161871));
                            map.Add(StringTable.GetString2(30792), ResourceIds.GetInt(161875));
                            map.Add(StringTable.GetString2(30551), ResourceIds.GetInt(161879));
                            map.Add(StringTable.GetString2(29779), ResourceIds.GetInt(161883));
                            ResourceIdMaps.StringIdTable11 = map;
                        }
                        int index;
                        if (ResourceIdMaps.StringIdTable11.TryGetValue(fieldName, out index)) {
                            switch (index) {
                                case 0:
                                    // As out parameters, all three parts are always written, so a
                                    // date tag replaces the defaults as a set. A later date tag in
                                    // the same array overrides an earlier one, and time tags
                                    // behave the same way.
                                    ParseDate(value, out year, out month, out day);
                                    continue;
                                case 1:
                                    ParseTime(value, out hour, out minute, out second);
                                    continue;
                                case 2:
                                    record.PointName = value;
                                    continue;
                                case 3:
                                    record.PointCode = value;
                                    continue;
                                case 4:
                                    record.Point1Name = value;
                                    continue;
                                case 5:
                                    record.HorizDistanceFrom1 = MIRITIA.Core.Common.StringToDouble(value);
                                    continue;
                                case 6:
                                    // The parse reports success through isValid. IsValue is true
                                    // only when that flag, taken as 0 or 1, equals the configured
                                    // constant, so Value may hold a number that IsValue marks as
                                    // not present.
                                    record.VertDistanceFrom1.Value = MIRITIA.Core.Common.StringToDouble(value, out isValid);
                                    record.VertDistanceFrom1.IsValue = (isValid ? 1 : 0) == ResourceIds.GetInt(161887);
                                    continue;
                                case 7:
                                    record.Point2Name = value;
                                    continue;
                                case 8:
                                    record.HorizDistanceFrom2 = MIRITIA.Core.Common.StringToDouble(value);
                                    continue;
                                case 9:
                                    record.VertDistanceFrom2.Value = MIRITIA.Core.Common.StringToDouble(value, out isValid);
                                    record.VertDistanceFrom2.IsValue = (isValid ? 1 : 0) == ResourceIds.GetInt(161891);
                                    continue;
                                case 10:
                                    break;
                                default:
                                    continue;
                            }
                            // The raw value is stored unchanged as the description.
                            record.PointDesc = value;
                        }
                    }
                }
            }
            // The first point is resolved only when its name is longer than the threshold and the
            // survey finds it, with both lookup options taken from constants. On a match the
            // record takes the point's GPS position, its DataFlags as the identifier and its grid
            // position. XYZData adds a flag bit to State with a bitwise OR, so bits set by the
            // other lookups are kept.
            if (record.Point1Name.Length > ResourceIds.GetInt(161899) && project.Survey.FindPointByName(record.Point1Name, ResourceIds.GetInt(161903) != 0, ResourceIds.GetInt(161907) != 0, out point)) {
                record.Point1GPSPos = point.PointGPSPosition;
                record.Point1ID = point.DataFlags;
                record.Point1Pos = point.PointPosition;
                if (point.XYZData) {
                    record.State = (XPAD.MeasureGPSState)((int)record.State | ResourceIds.GetInt(161911));
                }
            }
            // The second point and the main point follow the same lookup and copy steps, and each
            // ORs its own bit into State. A point that is not found leaves those record fields as
            // they were.
            if (record.Point2Name.Length > ResourceIds.GetInt(161915)) {
                if (project.Survey.FindPointByName(record.Point2Name, ResourceIds.GetInt(161919) != 0, ResourceIds.GetInt(161923) != 0, out point)) {
                    record.Point2GPSPos = point.PointGPSPosition;
                    record.Point2ID = point.DataFlags;
                    record.Point2Pos = point.PointPosition;
                    if (point.XYZData) {
                        record.State = (XPAD.MeasureGPSState)((int)record.State | ResourceIds.GetInt(161927));
                    }
                }
            }
            if (record.PointName.Length > ResourceIds.GetInt(161931)) {
                if (project.Survey.FindPointByName(record.PointName, ResourceIds.GetInt(161935) != 0, ResourceIds.GetInt(161939) != 0, out point)) {
                    record.PointGPSPos = point.PointGPSPosition;
                    record.PointID = point.DataFlags;
                    record.PointPos = point.PointPosition;
                    if (point.XYZData) {
                        record.State = (XPAD.MeasureGPSState)((int)record.State | ResourceIds.GetInt(161943));
                    }
                }
            }
            // The timestamp is built after all fields are read, from defaults or parsed parts. An
            // invalid combination, such as a day past the end of the month, throws here before
            // anything is saved.
            record.RecordDateTime = new System.DateTime(year, month, day, hour, minute, second);
            record.Save(project.Database);
            // The record is saved first, so the database holds it before the in-memory fieldbook
            // lists it.
            project.Survey.Fieldbook.Insert(ResourceIds.GetInt(161947), record);
        }
    }
}
