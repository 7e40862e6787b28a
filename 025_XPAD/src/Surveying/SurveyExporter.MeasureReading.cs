/*
 * Builds one fieldbook measurement from a block of key/value text lines, with one routine for
 * total-station records and one for GPS records. Each routine walks the lines and splits each
 * long-enough line into a fixed-position key and the text after it. It compares the key with
 * StringTable entries to pick the measurement field that receives the value, while date and time
 * keys go through ParseDate and ParseTime into local integers. After the loop, names are looked up
 * in project.Survey so the record carries the matching point's identifier and positions. Each
 * record is timestamped, saved to project.Database and only then inserted into the survey
 * fieldbook.
 */
using System;

namespace Surveying
{
    internal partial class SurveyExporter
    {
        /// <summary>
        /// Accumulates every recognised line of the array into a single FieldbookMeasureTPS, so the
        /// whole array describes one record. The loop's start index and step come from ResourceIds,
        /// so not every line is necessarily read. When a key repeats, the later line overwrites the
        /// earlier value.
        /// </summary>
        private void ImportTpsRecords(string[] lines)
        {
            // These parts start at resource defaults and change only when a date or time key is
            // found. They are combined into RecordDateTime after the loop.
            int year = ResourceIds.GetInt(161187);
            int month = ResourceIds.GetInt(161191);
            int day = ResourceIds.GetInt(161195);
            int hour = ResourceIds.GetInt(161199);
            int minute = ResourceIds.GetInt(161203);
            int second = ResourceIds.GetInt(161207);

            System.String key, value;

            XPAD.FieldbookMeasureTPS measure = new XPAD.FieldbookMeasureTPS();
            for (int i = ResourceIds.GetInt(161211);
                 i < lines.Length; i += ResourceIds.GetInt(161419))
            {
                // Lines whose length does not exceed the resource threshold are skipped entirely
                // and never split.
                if (lines[i].Length > ResourceIds.GetInt(161215))
                {
                    // The key is a slice with a fixed offset and length. The value is everything
                    // from a second fixed offset to the end of the line, so it may include
                    // whatever separator text lies past the key.
                    key = lines[i].Substring(ResourceIds.GetInt(161219), ResourceIds.GetInt(161223));
                    value = lines[i].Substring(ResourceIds.GetInt(161227));
                    // The chain stops at the first match, using ordinary case-sensitive string
                    // equality. A key that matches no branch is silently ignored.
                    if (key == StringTable.GetString2(30155))
                        ParseDate(value, out year, out month, out day);
                    else if (key == StringTable.GetString2(30203))
                        ParseTime(value, out hour, out minute, out second);
                    else if (key == StringTable.GetString2(30486))
                        measure.InstrumentHeight = (float)MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30491))
                        measure.StationName = value;
                    else if (key == StringTable.GetString2(30496))
                        measure.PointName = value;
                    else if (key == StringTable.GetString2(29902))
                        measure.PointCode = value;
                    else if (key == StringTable.GetString2(30501))
                        measure.HorizAngle = MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(4047))
                    {
                        // Several keys write one of the three offset fields and also set
                        // MeasureMode. The mode therefore reflects whichever of these keys appears
                        // last in line order: if the line matching StringTable 4047 comes first
                        // and the one matching 30516 comes later, the mode ends up as resource
                        // 161351.
                        measure.OffsetDistance = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161339);
                    }
                    else if (key == StringTable.GetString2(30506))
                        measure.VertAngle = MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(4052))
                    {
                        measure.OffsetDistance = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161343);
                    }
                    else if (key == StringTable.GetString2(30511))
                    {
                        // Besides the value, this marks the slope distance as present. That flag
                        // is checked after the loop when deciding the fallback mode.
                        measure.SlopeDist.Value = MIRITIA.Core.Common.StringToDouble(value);
                        measure.SlopeDist.IsValue = ResourceIds.GetInt(161347) != 0;
                    }
                    else if (key == StringTable.GetString2(30516))
                    {
                        measure.OffsetDistance = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161351);
                    }
                    else if (key == StringTable.GetString2(30521))
                    {
                        measure.OffsetOffset = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161355);
                    }
                    else if (key == StringTable.GetString2(30526))
                    {
                        measure.OffsetVertical = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161359);
                    }
                    else if (key == StringTable.GetString2(30531))
                    {
                        measure.OffsetDistance = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161363);
                    }
                    else if (key == StringTable.GetString2(30536))
                    {
                        measure.OffsetOffset = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161367);
                    }
                    else if (key == StringTable.GetString2(30541))
                    {
                        measure.OffsetVertical = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161371);
                    }
                    else if (key == StringTable.GetString2(30546))
                    {
                        // The second angle and distance keys also overwrite MeasureMode, on the
                        // same last-key-wins basis as the offset keys.
                        measure.HorizAngle2 = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161375);
                    }
                    else if (key == StringTable.GetString2(30551))
                    {
                        measure.VertAngle2 = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161379);
                    }
                    else if (key == StringTable.GetString2(30556))
                    {
                        measure.SlopeDist2 = MIRITIA.Core.Common.StringToDouble(value);
                        measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161383);
                    }
                    else if (key == StringTable.GetString2(30561))
                        measure.PrismHeight = (float)MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30566))
                    {
                        // Three specific value strings map to their own reflector types. Any other
                        // value, including an empty one, falls through to the default resource
                        // value. The same three StringTable entries are reused below for the aim
                        // mode.
                        if (value == StringTable.GetString2(540))
                            measure.ReflectorType = (MIRITIA.Instruments.TPS.TPSReflectorType)ResourceIds.GetInt(161387);
                        else if (value == StringTable.GetString2(543))
                            measure.ReflectorType = (MIRITIA.Instruments.TPS.TPSReflectorType)ResourceIds.GetInt(161391);
                        else if (value == StringTable.GetString2(4065))
                            measure.ReflectorType = (MIRITIA.Instruments.TPS.TPSReflectorType)ResourceIds.GetInt(161395);
                        else
                            measure.ReflectorType = (MIRITIA.Instruments.TPS.TPSReflectorType)ResourceIds.GetInt(161399);
                    }
                    else if (key == StringTable.GetString2(30571))
                        measure.PrismConstant = (float)MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30576))
                        measure.PPM = (float)MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30581))
                    {
                        if (value == StringTable.GetString2(540))
                            measure.PrismAimMode = (MIRITIA.Instruments.TPS.TPSPrismAimMode)ResourceIds.GetInt(161403);
                        else if (value == StringTable.GetString2(543))
                            measure.PrismAimMode = (MIRITIA.Instruments.TPS.TPSPrismAimMode)ResourceIds.GetInt(161407);
                        else if (value == StringTable.GetString2(4065))
                            measure.PrismAimMode = (MIRITIA.Instruments.TPS.TPSPrismAimMode)ResourceIds.GetInt(161411);
                        else
                            measure.PrismAimMode = (MIRITIA.Instruments.TPS.TPSPrismAimMode)ResourceIds.GetInt(161415);
                    }
                    else if (key == StringTable.GetString2(29779))
                        measure.PointDesc = value;
                }
            }
            // The fallback mode is applied only when MeasureMode still equals zero and no
            // slope-distance line set IsValue.
            if (measure.MeasureMode == 0 && !measure.SlopeDist.IsValue)
                measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(161423);
            XPAD.Survey.TTopoPoint point;
            // The station is resolved only when its name is longer than the threshold and
            // FindPointByName succeeds. Otherwise StationID and StationPos keep whatever
            // FieldbookMeasureTPS starts with.
            if (measure.StationName.Length > ResourceIds.GetInt(161427))
                if (project.Survey.FindPointByName(measure.StationName, ResourceIds.GetInt(161431) != 0, ResourceIds.GetInt(161435) != 0, out point))
                {
                    // The found point's DataFlags value is stored as the station identifier
                    // alongside its plane position.
                    measure.StationID = point.DataFlags;
                    measure.StationPos = point.PointPosition;
                }
            // The target point is resolved in the same way as the station, using its own resource
            // thresholds and lookup flags.
            if (measure.PointName.Length > ResourceIds.GetInt(161439))
                if (project.Survey.FindPointByName(measure.PointName, ResourceIds.GetInt(161443) != 0, ResourceIds.GetInt(161447) != 0, out point))
                {
                    measure.PointID = point.DataFlags;
                    measure.PointPos = point.PointPosition;
                }
            // Uses the parsed date and time parts, or their resource defaults for any part that no
            // line supplied.
            measure.RecordDateTime = new DateTime(year, month, day, hour, minute, second);
            // The measure is saved to the database first, then inserted into the fieldbook at a
            // resource-given index.
            measure.Save(project.Database);
            project.Survey.Fieldbook.Insert(ResourceIds.GetInt(161451), measure);
        }

        /// <summary>
        /// Same line-splitting scheme as the total-station import, but fills a FieldbookMeasureGPS.
        /// It also tracks optional begin and end times, which are kept apart from the record time.
        /// </summary>
        private void ImportGpsRecords(string[] lines)
        {
            int year = ResourceIds.GetInt(161455);
            int month = ResourceIds.GetInt(161459);
            int day = ResourceIds.GetInt(161463);
            int hour = ResourceIds.GetInt(161467);
            int minute = ResourceIds.GetInt(161471);
            int second = ResourceIds.GetInt(161475);
            // Begin and end times are held separately from the record time. They are paired with
            // the hasBegin and hasEnd flags, which start from resource values.
            int beginHour = ResourceIds.GetInt(161479);
            int beginMinute = ResourceIds.GetInt(161483);
            int beginSecond = ResourceIds.GetInt(161487);
            int endHour = ResourceIds.GetInt(161491);
            int endMinute = ResourceIds.GetInt(161495);
            int endSecond = ResourceIds.GetInt(161499);
            bool hasBegin = ResourceIds.GetInt(161503) != 0;
            bool hasEnd = ResourceIds.GetInt(161507) != 0;
            System.String key, value;

            XPAD.FieldbookMeasureGPS measure = new XPAD.FieldbookMeasureGPS();
            for (int i = ResourceIds.GetInt(161511);
                 i < lines.Length; i += ResourceIds.GetInt(161595))
            {
                if (lines[i].Length > ResourceIds.GetInt(161515))
                {
                    key = lines[i].Substring(ResourceIds.GetInt(161519), ResourceIds.GetInt(161523));
                    value = lines[i].Substring(ResourceIds.GetInt(161527));
                    if (key == StringTable.GetString2(30155))
                        ParseDate(value, out year, out month, out day);
                    else if (key == StringTable.GetString2(30203))
                        ParseTime(value, out hour, out minute, out second);
                    else if (key == StringTable.GetString2(30586))
                        measure.BaseName = value;
                    else if (key == StringTable.GetString2(30496))
                        measure.PointName = value;
                    else if (key == StringTable.GetString2(29902))
                        measure.PointCode = value;
                    else if (key == StringTable.GetString2(30075))
                        measure.PointGPSPos.Latitude = MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30080))
                        measure.PointGPSPos.Longitude = MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30085))
                        measure.PointGPSPos.Height = MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30591))
                        measure.RoverAntennaHeight = (float)MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30596))
                        measure.BaseAntennaHeight = (float)MIRITIA.Core.Common.StringToDouble(value);
                    else if (key == StringTable.GetString2(30601))
                    {
                        // The begin flag is reassigned only when a begin-time key is present. The
                        // end-time key below does the same for its own flag.
                        hasBegin = ResourceIds.GetInt(161587) != 0;
                        ParseTime(value, out beginHour, out beginMinute, out beginSecond);
                    }
                    else if (key == StringTable.GetString2(30606))
                    {
                        hasEnd = ResourceIds.GetInt(161591) != 0;
                        ParseTime(value, out endHour, out endMinute, out endSecond);
                    }
                    else if (key == StringTable.GetString2(29779))
                        measure.PointDesc = value;
                }
            }
            XPAD.Survey.TTopoPoint point;
            // When the base point is found, its GPS position, identifier and plane position are
            // all copied. A state bit is OR-ed in only if the point has XYZData, and any state
            // bits already set are kept.
            if (measure.BaseName.Length > ResourceIds.GetInt(161599))
                if (project.Survey.FindPointByName(measure.BaseName, ResourceIds.GetInt(161603) != 0, ResourceIds.GetInt(161607) != 0, out point))
                {
                    measure.BaseGPSPos = point.PointGPSPosition;
                    measure.BaseID = point.DataFlags;
                    measure.BasePos = point.PointPosition;
                    if (point.XYZData)
                        measure.State |= (XPAD.MeasureGPSState)ResourceIds.GetInt(161611);
                }
            // A successful lookup replaces any PointGPSPos built from the latitude, longitude and
            // height lines with the stored point's GPS position. The parsed coordinates survive
            // only when the name is too short or not found.
            if (measure.PointName.Length > ResourceIds.GetInt(161615) && project.Survey.FindPointByName(measure.PointName, ResourceIds.GetInt(161619) != 0, ResourceIds.GetInt(161623) != 0, out point))
            {
                measure.PointGPSPos = point.PointGPSPosition;
                measure.PointID = point.DataFlags;
                measure.PointPos = point.PointPosition;
                if (point.XYZData)
                    measure.State |= (XPAD.MeasureGPSState)ResourceIds.GetInt(161627);
            }
            // The record time is built from the parsed or default date and time parts.
            measure.RecordDateTime = new DateTime(year, month, day, hour, minute, second);
            // Begin and end are written only when both keys appeared. Only times are parsed for
            // them, so both reuse the record's year, month and day.
            if (hasBegin && hasEnd)
            {
                measure.UTCDateTimeBegin = new DateTime(year, month, day, beginHour, beginMinute, beginSecond);
                measure.UTCDateTimeEnd = new DateTime(year, month, day, endHour, endMinute, endSecond);
            }
            // Saving comes before fieldbook insertion, matching the total-station import.
            measure.Save(project.Database);
            project.Survey.Fieldbook.Insert(ResourceIds.GetInt(161631), measure);
        }
    }
}
