/*
 * Writes a fixed-width, plain-text report of the current localization settings to a StreamWriter,
 * as part of the FieldBookFragment partial class. The one method reads all of its data from
 * AppState.LocalizationService at call time and formats numbers through AppState.Formatting. After
 * a shared title block, the survey mode picks one of three layouts: the project's projection and
 * datum parameters, the geodetic and grid position of a single station, or three tables over the
 * adjustment points. Labels come from ColumnLabels, fixed text from StringTable, and column widths
 * and array indices from ResourceIds, so the layout is set by those lookups and not by literals
 * here.
 */
using System.IO;
using Android.Support.V4.App;
using static MIRITIA.Components.UI.PopupWindows;
using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Fragment, IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// Takes no input other than the writer; everything else is read from AppState. The writer
        /// must already be open. The method neither flushes nor closes it, so the caller owns its
        /// lifetime and decides when the text reaches the stream.
        /// </summary>
        void WriteLocalizationReport(StreamWriter writer)
        {
            // Any exception thrown while writing is passed on to the caller by the catch below, so
            // a failure part way is not taken for a whole report. Lines already passed to the
            // writer stay in it.
            try
            {
                // The report title is a label written between two lines built by CreateBlankField.
                // The datum section below repeats this three-line pattern with its own ids.
                WriteLine2(writer, CreateBlankField(ResourceIds.GetInt(170747)));
                WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(170751)]);
                WriteLine2(writer, CreateBlankField(ResourceIds.GetInt(170755)));
                // Every path writes these four title lines first. When SurveyMode matches none of
                // the three branches below, these lines are the whole report.
                WriteLine2(writer, "");

                // SurveyMode is cast to int and compared with looked-up values in order: this one,
                // then the two else-if tests. Only the first match is written, so if two lookups
                // returned the same value the later branch could never run.
                if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(170759))
                {
                    // The project is read once and reused for the rest of this branch. Its Name,
                    // Ellipsoid and Datum are dereferenced directly.
                    var project = AppState.LocalizationService.Project;

                    // Each label/value row in this branch is built the same way: the label joined
                    // with StringTable entry 5410 is padded to one width, and the value is padded
                    // to a second width, both looked up. To change a column's width, change the
                    // looked-up value, not this expression.
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170763)] + StringTable.GetString2(5410), ResourceIds.GetInt(170767)) + PadRightFill(project.Name, ResourceIds.GetInt(170771)));
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170775)] + StringTable.GetString2(5410), ResourceIds.GetInt(170779)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170783)], ResourceIds.GetInt(170787)));

                    // The projection row is written only when the mode is not None. In that case
                    // it is written only when ProjectionKind equals one of the four tested values.
                    // Any other kind writes no projection row, and the report goes straight on to
                    // the source path.
                    if (AppState.LocalizationService.SurveyMode != CoordSystems.LocalizationHorizMode.None)
                    {
                        // ProjectionKind is cast to int once so it can be compared with looked-up
                        // ints and with the literal 0 in the last case.
                        int projectionKind = (int)AppState.LocalizationService.ProjectionKind;
                        if (projectionKind == ResourceIds.GetInt(170791))
                        {
                            // Each projection case writes a fixed label pair chosen by its own
                            // ids. No projection data goes into the row; only the kind decides
                            // which row appears.
                            WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170795)] + StringTable.GetString2(5410), ResourceIds.GetInt(170799)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170803)], ResourceIds.GetInt(170807)));
                        }
                        else if (projectionKind == ResourceIds.GetInt(170811))
                        {
                            WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170815)] + StringTable.GetString2(5410), ResourceIds.GetInt(170819)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170823)], ResourceIds.GetInt(170827)));
                        }
                        else if (projectionKind == ResourceIds.GetInt(170831))
                        {
                            WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170835)] + StringTable.GetString2(5410), ResourceIds.GetInt(170839)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170843)], ResourceIds.GetInt(170847)));
                        }
                        else if (projectionKind == 0)
                        {
                            // Kind 0 is tested against a literal rather than a looked-up value. It
                            // is the last case tried.
                            WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170851)] + StringTable.GetString2(5410), ResourceIds.GetInt(170855)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170859)], ResourceIds.GetInt(170863)));
                        }
                    }

                    // SourcePath is dereferenced without a null check. A null value throws here,
                    // and the error then reaches the caller.
                    string sourcePath = AppState.LocalizationService.SourcePath;
                    // When the path is longer than the looked-up threshold, only the file name
                    // goes into the row, with directory and extension removed. For example,
                    // "/maps/site.loc" becomes "site". Otherwise the row shows StringTable entry
                    // 2689 in place of a name.
                    if (sourcePath.Length > ResourceIds.GetInt(170867))
                    {
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170871)] + StringTable.GetString2(5410), ResourceIds.GetInt(170875)) + PadRightFill(Path.GetFileNameWithoutExtension(sourcePath), ResourceIds.GetInt(170879)));
                    }
                    else
                    {
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170883)] + StringTable.GetString2(5410), ResourceIds.GetInt(170887)) + PadRightFill(StringTable.GetString2(2689), ResourceIds.GetInt(170891)));
                    }

                    // The ellipsoid name and projection codex rows come right after the source
                    // row. A blank line then closes this block.
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170895)] + StringTable.GetString2(5410), ResourceIds.GetInt(170899)) + PadRightFill(project.Ellipsoid.Name, ResourceIds.GetInt(170903)));
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170907)] + StringTable.GetString2(5410), ResourceIds.GetInt(170911)) + PadRightFill(project.ProjectionCodex, ResourceIds.GetInt(170915)));
                    WriteLine2(writer, "");

                    // The five-row parameter block appears only when the codex equals StringTable
                    // entry 28442 exactly, using ordinary string equality. Each row reads
                    // project.Parameters at a looked-up index. An index outside Parameters throws,
                    // and the error reaches the caller through the rethrow.
                    if (project.ProjectionCodex == StringTable.GetString2(28442))
                    {
                        // The second argument to FormatCoordinate is true when the looked-up int
                        // is nonzero. The two coordinate rows each pass their own flag, so each
                        // can be formatted differently.
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170919)] + StringTable.GetString2(5410), ResourceIds.GetInt(170923)) + PadRightFill(AppState.Formatting.FormatCoordinate(project.Parameters[ResourceIds.GetInt(170927)], ResourceIds.GetInt(170931) != 0), ResourceIds.GetInt(170935)));
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170939)] + StringTable.GetString2(5410), ResourceIds.GetInt(170943)) + PadRightFill(AppState.Formatting.FormatCoordinate(project.Parameters[ResourceIds.GetInt(170947)], ResourceIds.GetInt(170951) != 0), ResourceIds.GetInt(170955)));
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170959)] + StringTable.GetString2(5410), ResourceIds.GetInt(170963)) + PadRightFill(AppState.Formatting.FormatAngle(project.Parameters[ResourceIds.GetInt(170967)]), ResourceIds.GetInt(170971)));
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170975)] + StringTable.GetString2(5410), ResourceIds.GetInt(170979)) + PadRightFill(AppState.Formatting.FormatAngle(project.Parameters[ResourceIds.GetInt(170983)]), ResourceIds.GetInt(170987)));
                        // This parameter is printed with a plain numeric format string, entry
                        // 9906. The datum shifts and rotation-point coordinates below use the same
                        // format.
                        WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(170991)] + StringTable.GetString2(5410), ResourceIds.GetInt(170995)) + PadRightFill(project.Parameters[ResourceIds.GetInt(170999)].ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171003)));
                        WriteLine2(writer, "");
                    }

                    // The datum section opens with its own title block, built the same way as the
                    // report title.
                    WriteLine2(writer, CreateBlankField(ResourceIds.GetInt(171007)));
                    WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(171011)]);
                    WriteLine2(writer, CreateBlankField(ResourceIds.GetInt(171015)));
                    WriteLine2(writer, "");
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171019)] + StringTable.GetString2(5410), ResourceIds.GetInt(171023)) + PadRightFill(project.Datum.Name, ResourceIds.GetInt(171027)));
                    WriteLine2(writer, "");
                    // This header row names three columns: an axis-style tag, a label and a value.
                    // The seven rows below follow that layout, each padded to its own looked-up
                    // widths.
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171031)], ResourceIds.GetInt(171035)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171039)], ResourceIds.GetInt(171043)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171047)], ResourceIds.GetInt(171051)));
                    // The three shifts use numeric format 9906. The three rotations and the scale
                    // use format 27800, so changing one of these format entries affects only its
                    // own group.
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(540), ResourceIds.GetInt(171055)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171059)], ResourceIds.GetInt(171063)) + PadRightFill(project.Datum.ShiftX.ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171067)));
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(543), ResourceIds.GetInt(171071)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171075)], ResourceIds.GetInt(171079)) + PadRightFill(project.Datum.ShiftY.ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171083)));
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(4065), ResourceIds.GetInt(171087)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171091)], ResourceIds.GetInt(171095)) + PadRightFill(project.Datum.ShiftZ.ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171099)));
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(4068), ResourceIds.GetInt(171103)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171107)], ResourceIds.GetInt(171111)) + PadRightFill(project.Datum.RotX.ToString(StringTable.GetString2(27800)), ResourceIds.GetInt(171115)));
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(4071), ResourceIds.GetInt(171119)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171123)], ResourceIds.GetInt(171127)) + PadRightFill(project.Datum.RotY.ToString(StringTable.GetString2(27800)), ResourceIds.GetInt(171131)));
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(549), ResourceIds.GetInt(171135)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171139)], ResourceIds.GetInt(171143)) + PadRightFill(project.Datum.RotZ.ToString(StringTable.GetString2(27800)), ResourceIds.GetInt(171147)));
                    WriteLine2(writer, PadRightFill(StringTable.GetString2(2623), ResourceIds.GetInt(171151)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171155)], ResourceIds.GetInt(171159)) + PadRightFill(project.Datum.Scale.ToString(StringTable.GetString2(27800)), ResourceIds.GetInt(171163)));

                    // Rotation-point rows are added only when DatumType, cast to int, equals the
                    // looked-up value. For any other datum type, the datum table ends with the
                    // scale row.
                    if ((int)project.Datum.DatumType == ResourceIds.GetInt(171167))
                    {
                        // The middle column of each of these three rows comes from StringTable,
                        // not from ColumnLabels as in the rows above.
                        writer.WriteLine(PadRightFill(StringTable.GetString2(546), ResourceIds.GetInt(171171)) + PadRightFill(StringTable.GetString2(28464), ResourceIds.GetInt(171175)) + PadRightFill(project.Datum.RotPointX.ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171179)));
                        writer.WriteLine(PadRightFill(StringTable.GetString2(33179), ResourceIds.GetInt(171183)) + PadRightFill(StringTable.GetString2(28487), ResourceIds.GetInt(171187)) + PadRightFill(project.Datum.RotPointY.ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171191)));
                        writer.WriteLine(PadRightFill(StringTable.GetString2(16425), ResourceIds.GetInt(171195)) + PadRightFill(StringTable.GetString2(28510), ResourceIds.GetInt(171199)) + PadRightFill(project.Datum.RotPointZ.ToString(StringTable.GetString2(9906)), ResourceIds.GetInt(171203)));
                    }
                }
                else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(171207))
                {
                    // The first localization point is used without null checks. A missing station
                    // throws, and the error then reaches the caller.
                    var location = AppState.LocalizationService.FirstPoints.Points[0];

                    // The single-station layout writes a label pair, then two small tables for one
                    // point: geodetic and grid.
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171211)] + StringTable.GetString2(5410), ResourceIds.GetInt(171215)) + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171219)], ResourceIds.GetInt(171223)));
                    WriteLine2(writer, "");
                    WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(171227)]);
                    // The header's first column is a padded empty string, so the three column
                    // labels line up over the values in the row below. Those value columns are
                    // padded on the left, which right-aligns the numbers.
                    WriteLine2(writer, PadRightFill("", ResourceIds.GetInt(171231)) + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(171235)], ResourceIds.GetInt(171239)) + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(171243)], ResourceIds.GetInt(171247)) + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(171251)], ResourceIds.GetInt(171255)));
                    // The geodetic row is keyed by location.Name. Latitude and longitude each pass
                    // their own looked-up flag to FormatCoordinate, and the height uses
                    // FormatHeight.
                    WriteLine2(writer, PadRightFill(location.Name, ResourceIds.GetInt(171259)) + PadLeftFill(AppState.Formatting.FormatCoordinate(location.GpsPosition.Latitude, ResourceIds.GetInt(171263) != 0), ResourceIds.GetInt(171267)) + PadLeftFill(AppState.Formatting.FormatCoordinate(location.GpsPosition.Longitude, ResourceIds.GetInt(171271) != 0), ResourceIds.GetInt(171275)) + PadLeftFill(AppState.Formatting.FormatHeight(location.GpsPosition.Height), ResourceIds.GetInt(171279)));
                    WriteLine2(writer, "");
                    WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(171283)]);
                    // The grid column headings are the east, north and elevation names from the
                    // current coordinate options. They therefore follow the user's formatting
                    // settings rather than fixed labels.
                    WriteLine2(writer, PadRightFill("", ResourceIds.GetInt(171287)) + PadLeftFill(AppState.Formatting.CoordinateOptions.EastName, ResourceIds.GetInt(171291)) + PadLeftFill(AppState.Formatting.CoordinateOptions.NorthName, ResourceIds.GetInt(171295)) + PadLeftFill(AppState.Formatting.CoordinateOptions.ElevName, ResourceIds.GetInt(171299)));
                    // The grid row begins with location.Address, not Name. A station without a
                    // grid height (Z.IsValue false) leaves the height column empty.
                    WriteLine2(writer, PadRightFill(location.Address, ResourceIds.GetInt(171303)) + PadLeftFill(AppState.Formatting.FormatDistanceAlt(location.CartesianPosition.X), ResourceIds.GetInt(171307)) + PadLeftFill(AppState.Formatting.FormatDistanceAlt(location.CartesianPosition.Y), ResourceIds.GetInt(171311)) + PadLeftFill(location.CartesianPosition.Z.IsValue ? AppState.Formatting.FormatHeight(location.CartesianPosition.Z.Value) : "", ResourceIds.GetInt(171315)));
                    WriteLine2(writer, "");
                }
                else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(171319))
                {
                    // The adjustments collection drives all three tables in this branch. Each
                    // table loops over it separately, from a looked-up start index with a
                    // looked-up step, up to points.Count. When Count is not above the start index,
                    // each table keeps only its header.
                    var points = AppState.LocalizationService.Adjustments;

                    // This branch reads Project.Name straight from the service, without holding
                    // the project in a local.
                    WriteLine2(writer, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171323)] + StringTable.GetString2(5410), ResourceIds.GetInt(171327)) + PadRightFill(AppState.LocalizationService.Project.Name, ResourceIds.GetInt(171331)));
                    WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(171335)]);

                    // The header is built in an array that string.Concat joins in index order. The
                    // looked-up indices, not the order of the assignments, therefore set the
                    // column order. Any slot left unassigned stays null and is joined as empty
                    // text. An index at or beyond the looked-up array size throws.
                    string[] header = new string[ResourceIds.GetInt(171339)];
                    header[ResourceIds.GetInt(171343)] = PadRightFill("", ResourceIds.GetInt(171347));
                    header[ResourceIds.GetInt(171351)] = PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171355)], ResourceIds.GetInt(171359));
                    header[ResourceIds.GetInt(171363)] = PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(171367)], ResourceIds.GetInt(171371));
                    header[ResourceIds.GetInt(171375)] = PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(171379)], ResourceIds.GetInt(171383));
                    header[ResourceIds.GetInt(171387)] = PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(171391)], ResourceIds.GetInt(171395));
                    WriteLine2(writer, string.Concat(header));

                    // status is declared once outside the loops, but each iteration resets it
                    // before choosing, so no value carries over from one record to the next.
                    string status = "";
                    // Each record is read through points.Points[i] while i stays below
                    // points.Count. This relies on Count matching the number of entries in Points.
                    for (int i = ResourceIds.GetInt(171399); i < points.Count; i += ResourceIds.GetInt(171467))
                    {
                        LocationRecord record = points.Points[i];
                        // A record that is neither valid nor active keeps this default text. For
                        // example, IsValid true with IsActive false skips the first test and takes
                        // the label with id 171407.
                        status = StringTable.GetString2(2689);
                        if (record.IsValid && record.IsActive)
                        {
                            status = ColumnLabels.Labels[ResourceIds.GetInt(171403)];
                        }
                        else if (record.IsValid)
                        {
                            status = ColumnLabels.Labels[ResourceIds.GetInt(171407)];
                        }
                        else if (record.IsActive)
                        {
                            status = ColumnLabels.Labels[ResourceIds.GetInt(171411)];
                        }

                        // The row uses the same array-and-Concat layout as the header above. The
                        // row's slot count and widths are separate lookups from the header's, and
                        // both must agree for the columns to line up.
                        string[] row = new string[ResourceIds.GetInt(171415)];
                        row[ResourceIds.GetInt(171419)] = PadRightFill(record.Name, ResourceIds.GetInt(171423));
                        row[ResourceIds.GetInt(171427)] = PadRightFill(status, ResourceIds.GetInt(171431));
                        row[ResourceIds.GetInt(171435)] = PadLeftFill(AppState.Formatting.FormatCoordinate(record.GpsPosition.Latitude, ResourceIds.GetInt(171439) != 0), ResourceIds.GetInt(171443));
                        row[ResourceIds.GetInt(171447)] = PadLeftFill(AppState.Formatting.FormatCoordinate(record.GpsPosition.Longitude, ResourceIds.GetInt(171451) != 0), ResourceIds.GetInt(171455));
                        row[ResourceIds.GetInt(171459)] = PadLeftFill(AppState.Formatting.FormatHeight(record.GpsPosition.Height), ResourceIds.GetInt(171463));
                        WriteLine2(writer, string.Concat(row));
                    }

                    WriteLine2(writer, "");
                    // The second table lists the same records in grid coordinates under its own
                    // title. Its header uses the coordinate-option names, as the single-station
                    // grid table does.
                    WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(171471)]);

                    string[] gridHeader = new string[ResourceIds.GetInt(171475)];
                    gridHeader[ResourceIds.GetInt(171479)] = PadRightFill("", ResourceIds.GetInt(171483));
                    gridHeader[ResourceIds.GetInt(171487)] = PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(171491)], ResourceIds.GetInt(171495));
                    gridHeader[ResourceIds.GetInt(171499)] = PadLeftFill(AppState.Formatting.CoordinateOptions.EastName, ResourceIds.GetInt(171503));
                    gridHeader[ResourceIds.GetInt(171507)] = PadLeftFill(AppState.Formatting.CoordinateOptions.NorthName, ResourceIds.GetInt(171511));
                    gridHeader[ResourceIds.GetInt(171515)] = PadLeftFill(AppState.Formatting.CoordinateOptions.ElevName, ResourceIds.GetInt(171519));
                    WriteLine2(writer, string.Concat(gridHeader));

                    // This loop repeats the status choice with its own label ids. Editing the
                    // status labels of one table does not change the other.
                    for (int i = ResourceIds.GetInt(171523); i < points.Count; i += ResourceIds.GetInt(171583))
                    {
                        LocationRecord record = points.Points[i];
                        status = StringTable.GetString2(2689);
                        if (record.IsValid && record.IsActive)
                        {
                            status = ColumnLabels.Labels[ResourceIds.GetInt(171527)];
                        }
                        else if (record.IsValid)
                        {
                            status = ColumnLabels.Labels[ResourceIds.GetInt(171531)];
                        }
                        else if (record.IsActive)
                        {
                            status = ColumnLabels.Labels[ResourceIds.GetInt(171535)];
                        }

                        string[] gridRow = new string[ResourceIds.GetInt(171539)];
                        // The grid table identifies each point by Address, as the station grid row
                        // does. A record without a grid height leaves the height column empty.
                        gridRow[ResourceIds.GetInt(171543)] = PadRightFill(record.Address, ResourceIds.GetInt(171547));
                        gridRow[ResourceIds.GetInt(171551)] = PadRightFill(status, ResourceIds.GetInt(171555));
                        // X and Y go through FormatDistanceAlt, while the optional Z goes through
                        // FormatHeight. This matches the single-station grid row.
                        gridRow[ResourceIds.GetInt(171559)] = PadLeftFill(AppState.Formatting.FormatDistanceAlt(record.CartesianPosition.X), ResourceIds.GetInt(171563));
                        gridRow[ResourceIds.GetInt(171567)] = PadLeftFill(AppState.Formatting.FormatDistanceAlt(record.CartesianPosition.Y), ResourceIds.GetInt(171571));
                        gridRow[ResourceIds.GetInt(171575)] = PadLeftFill(record.CartesianPosition.Z.IsValue ? AppState.Formatting.FormatHeight(record.CartesianPosition.Z.Value) : "", ResourceIds.GetInt(171579));
                        WriteLine2(writer, string.Concat(gridRow));
                    }

                    WriteLine2(writer, "");
                    // The third table has no status column. Its two headings are labels prefixed
                    // with StringTable entry 10289, above a blank first column.
                    WriteLine2(writer, ColumnLabels.Labels[ResourceIds.GetInt(171587)]);
                    WriteLine2(writer, PadRightFill("", ResourceIds.GetInt(171591)) + PadRightFill(StringTable.GetString2(10289) + ColumnLabels.Labels[ResourceIds.GetInt(171595)], ResourceIds.GetInt(171599)) + PadRightFill(StringTable.GetString2(10289) + ColumnLabels.Labels[ResourceIds.GetInt(171603)], ResourceIds.GetInt(171607)));

                    for (int i = ResourceIds.GetInt(171611); i < points.Count; i += ResourceIds.GetInt(171627))
                    {
                        LocationRecord record = points.Points[i];
                        // Each row is keyed by Address and shows Accuracy through FormatName and
                        // Uncertainty through FormatHeight. All three columns are padded on the
                        // right, unlike the right-aligned numbers in the tables above.
                        WriteLine2(writer, PadRightFill(record.Address, ResourceIds.GetInt(171615)) + PadRightFill(AppState.Formatting.FormatName(record.Accuracy), ResourceIds.GetInt(171619)) + PadRightFill(AppState.Formatting.FormatHeight(record.Uncertainty), ResourceIds.GetInt(171623)));
                    }

                    // A blank line ends the report in this branch, as in the single-station
                    // branch. The project branch instead ends on its last datum row.
                    WriteLine2(writer, "");
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
