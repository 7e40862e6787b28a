/*
 * Writes the current localization setup to the export writer as text lines, each ended with
 * Common.CR. A header line names the survey mode and projection kind. Depending on SurveyMode, it
 * then writes one station record, one record per entry in PointList, or three records for the
 * coordinate system, its datum and its ellipsoid. An optional source-path line follows, then a
 * closing line with average elevation and scale factor. All lines share one StringBuilder that is
 * cut back before each record, and every number is formatted with Common.nfs.nfi so separators
 * stay consistent across the file.
 */
using System.Text;
using MIRITIA.Core;

namespace Surveying
{
    internal partial class SurveyExporter
    {
        /// <summary>
        /// Reads AppState.LocalizationService and AppState.SurveySettings2 and writes through the
        /// class's writer field, so the writer must already be open when this runs.
        /// </summary>
        private void WriteLocalizationSettings()
        {
            // A single builder is reused for every record. Each later block first sets Length to a
            // ResourceIds value and then appends, so text from an earlier record can't leak into
            // the next.
            StringBuilder line = new StringBuilder();
            line.Append(StringTable.GetString2(29571));
            line.Append(StringTable.GetString2(31024));
            // SurveyMode is cast to int and checked against ResourceIds values in order, and the
            // first match picks the label. A mode that matches none of the four still produces a
            // line, using the fallback text in the else branch.
            if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162867))
            {
                line.Append(StringTable.GetString2(29957));
            }
            else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162871))
            {
                line.Append(StringTable.GetString2(29970));
            }
            else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162875))
            {
                line.Append(StringTable.GetString2(29981));
            }
            else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162879))
            {
                line.Append(StringTable.GetString2(29998));
            }
            else
            {
                line.Append(StringTable.GetString2(31031));
            }
            line.Append(StringTable.GetString2(31040));
            // ProjectionKind is mapped in the same way, with three known values and a fallback
            // label, so the header line always has both fields.
            if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(162883))
            {
                line.Append(StringTable.GetString2(30023));
            }
            else if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(162887))
            {
                line.Append(StringTable.GetString2(30034));
            }
            else if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(162891))
            {
                line.Append(StringTable.GetString2(30045));
            }
            else
            {
                line.Append(StringTable.GetString2(27592));
            }
            // The header is written before any mode-specific record, so it is always the first
            // line this method emits.
            writer.Write(line.ToString() + Common.CR);

            // This second chain uses a different set of ResourceIds values from the label chain
            // above. A mode that matches none of the three branches writes no record here and goes
            // straight on to the source-path and elevation lines.
            if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162895))
            {
                // Only the station's Location2 is exported. Geographic values come from GeoPoint2
                // and grid values from GridPoint.
                var station = AppState.LocalizationService.Station.Location2;
                line.Length = ResourceIds.GetInt(162899);
                line.Append(StringTable.GetString2(29578));
                line.Append(StringTable.GetString2(31047));
                line.Append(station.Name);
                line.Append(StringTable.GetString2(31054));
                // Latitude and longitude share one format string, while height and grid
                // coordinates use another, so angular and linear values can be written with
                // different precision.
                line.Append(station.GeoPoint2.Latitude.ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31061));
                line.Append(station.GeoPoint2.Longitude.ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31068));
                line.Append(station.GeoPoint2.Height.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31075));
                line.Append(station.Address);
                line.Append(StringTable.GetString2(30962));
                line.Append(station.GridPoint.Y.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                line.Append(StringTable.GetString2(30969));
                line.Append(station.GridPoint.X.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                line.Append(StringTable.GetString2(30948));
                // The grid Z field is filled only when Z holds a value. Otherwise its separator is
                // still appended and the field is left empty, so the line keeps the same layout.
                if (station.GridPoint.Z.IsValue)
                {
                    line.Append(station.GridPoint.Z.Value.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                }
                writer.Write(line.ToString() + Common.CR);
            }
            else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162903)
                  || (int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162907))
            {
                LocationRecord point;
                // Both the start index and the step come from ResourceIds. An empty PointList
                // writes no point records and the method carries on to the lines that follow.
                for (int i = ResourceIds.GetInt(162911); i < AppState.LocalizationService.PointList.Count; i += ResourceIds.GetInt(162923))
                {
                    point = AppState.LocalizationService.PointList.Items[i];
                    line.Length = ResourceIds.GetInt(162915);
                    line.Append(StringTable.GetString2(29585));
                    line.Append(StringTable.GetString2(30892));
                    // The record number written is the loop index plus another ResourceIds value,
                    // so it may differ from the position in PointList.
                    line.Append((i + ResourceIds.GetInt(162919)).ToString());
                    line.Append(StringTable.GetString2(31024));
                    // IsValid and IsActive are each written as one of the same two strings. That
                    // pair also serves the elevation and scale-factor flags at the end.
                    if (point.IsValid)
                    {
                        line.Append(StringTable.GetString2(2815));
                    }
                    else
                    {
                        line.Append(StringTable.GetString2(2797));
                    }
                    line.Append(StringTable.GetString2(31040));
                    if (point.IsActive)
                    {
                        line.Append(StringTable.GetString2(2815));
                    }
                    else
                    {
                        line.Append(StringTable.GetString2(2797));
                    }
                    line.Append(StringTable.GetString2(31047));
                    line.Append(point.Name);
                    line.Append(StringTable.GetString2(31054));
                    // Point records take their geographic values from GpsPosition and their grid
                    // values from CartesianPosition. Apart from the leading label and the record
                    // number, the field order matches the station record.
                    line.Append(point.GpsPosition.Latitude.ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                    line.Append(StringTable.GetString2(31061));
                    line.Append(point.GpsPosition.Longitude.ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                    line.Append(StringTable.GetString2(31068));
                    line.Append(point.GpsPosition.Height.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                    line.Append(StringTable.GetString2(31075));
                    line.Append(point.Address);
                    line.Append(StringTable.GetString2(30962));
                    line.Append(point.CartesianPosition.Y.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                    line.Append(StringTable.GetString2(30969));
                    line.Append(point.CartesianPosition.X.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                    line.Append(StringTable.GetString2(30948));
                    // As with the station, the Z field is left empty after its separator when
                    // CartesianPosition.Z holds no value.
                    if (point.CartesianPosition.Z.IsValue)
                    {
                        line.Append(point.CartesianPosition.Z.Value.ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                    }
                    writer.Write(line.ToString() + Common.CR);
                }
            }
            else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(162927))
            {
                // Three records follow for this mode, written in a fixed order: coordinate system,
                // then datum, then ellipsoid. Project, its Datum and its Ellipsoid are read
                // without null checks.
                var coordSystem = AppState.LocalizationService.Project;

                line.Length = ResourceIds.GetInt(162931);
                line.Append(StringTable.GetString2(29592));
                line.Append(StringTable.GetString2(30892));
                line.Append(coordSystem.Name);
                line.Append(StringTable.GetString2(31082));
                line.Append(coordSystem.ProjectionCodex);
                line.Append(StringTable.GetString2(31089));
                line.Append(coordSystem.Datum.Name);
                line.Append(StringTable.GetString2(31096));
                line.Append(coordSystem.Ellipsoid.Name);
                line.Append(StringTable.GetString2(31054));
                // The seven Parameters entries are read at indices taken from ResourceIds. Each
                // uses one of two format strings, so the array must hold at least as many entries
                // as the largest of those indices plus one.
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162935)].ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31061));
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162939)].ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31103));
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162943)].ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31110));
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162947)].ToString(StringTable.GetString2(9388), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31117));
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162951)].ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31124));
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162955)].ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31131));
                line.Append(coordSystem.Parameters[ResourceIds.GetInt(162959)].ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                writer.Write(line.ToString() + Common.CR);

                // The datum record writes the three shifts, three rotations and scale, then a type
                // label and the three rotation-point coordinates.
                line.Length = ResourceIds.GetInt(162963);
                line.Append(StringTable.GetString2(29599));
                line.Append(StringTable.GetString2(30892));
                line.Append(coordSystem.Datum.Name);
                line.Append(StringTable.GetString2(31138));
                line.Append(coordSystem.Datum.ShiftX.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31145));
                line.Append(coordSystem.Datum.ShiftY.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31152));
                line.Append(coordSystem.Datum.ShiftZ.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31159));
                // Rotations use a different format string from shifts and scale.
                line.Append(coordSystem.Datum.RotX.ToString(StringTable.GetString2(15477), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31166));
                line.Append(coordSystem.Datum.RotY.ToString(StringTable.GetString2(15477), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31173));
                line.Append(coordSystem.Datum.RotZ.ToString(StringTable.GetString2(15477), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31117));
                line.Append(coordSystem.Datum.Scale.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                line.Append(StringTable.GetString2(30878));
                // DatumType is checked against a single ResourceIds value, and every other type
                // falls to the second label.
                if ((int)coordSystem.Datum.DatumType == ResourceIds.GetInt(162967))
                {
                    line.Append(StringTable.GetString2(30175));
                }
                else
                {
                    line.Append(StringTable.GetString2(31180));
                }
                line.Append(StringTable.GetString2(31187));
                // These three values use Common.nfs.nfi as well. Their decimal separator
                // therefore matches the other numbers on the same line.
                line.Append(coordSystem.Datum.RotPointX.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31194));
                line.Append(coordSystem.Datum.RotPointY.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31201));
                line.Append(coordSystem.Datum.RotPointZ.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                writer.Write(line.ToString() + Common.CR);

                // The ellipsoid record holds the name, A and InvF, each with its own format
                // string.
                line.Length = ResourceIds.GetInt(162971);
                line.Append(StringTable.GetString2(29606));
                line.Append(StringTable.GetString2(30892));
                line.Append(coordSystem.Ellipsoid.Name);
                line.Append(StringTable.GetString2(31208));
                line.Append(coordSystem.Ellipsoid.A.ToString(StringTable.GetString2(15477), Common.nfs.nfi));
                line.Append(StringTable.GetString2(31215));
                line.Append(coordSystem.Ellipsoid.InvF.ToString(StringTable.GetString2(27734), Common.nfs.nfi));
                writer.Write(line.ToString() + Common.CR);
            }

            // This check is independent of the SurveyMode branches above. The source-path line is
            // added for any survey mode whenever ProjectionKind matches.
            if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(162975))
            {
                line.Length = ResourceIds.GetInt(162979);
                line.Append(StringTable.GetString2(29613));
                line.Append(StringTable.GetString2(30892));
                line.Append(AppState.LocalizationService.SourcePath);
                writer.Write(line.ToString() + Common.CR);
            }

            // The closing line is always written, whatever the mode and projection, and it is the
            // last output of the method.
            line.Length = ResourceIds.GetInt(162983);
            line.Append(StringTable.GetString2(29564));
            line.Append(StringTable.GetString2(30927));
            // Each of the two settings is written as a set or unset flag followed by its Value,
            // and both values use the same format string.
            if (AppState.SurveySettings2.AverageElevation.IsValue)
            {
                line.Append(StringTable.GetString2(2815));
            }
            else
            {
                line.Append(StringTable.GetString2(2797));
            }
            line.Append(StringTable.GetString2(31222));
            line.Append(AppState.SurveySettings2.AverageElevation.Value.ToString(StringTable.GetString2(9916), Common.nfs.nfi));
            line.Append(StringTable.GetString2(31229));
            if (AppState.SurveySettings2.ScaleFactor.IsValue)
            {
                line.Append(StringTable.GetString2(2815));
            }
            else
            {
                line.Append(StringTable.GetString2(2797));
            }
            line.Append(StringTable.GetString2(31236));
            line.Append(AppState.SurveySettings2.ScaleFactor.Value.ToString(StringTable.GetString2(9916), Common.nfs.nfi));
            writer.Write(line.ToString() + Common.CR);
        }
    }
}
