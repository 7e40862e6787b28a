/*
 * Appends the localization section of a report to an XPADReport. It reads values from
 * AppState.LocalizationService and formats them through AppState.Formatting. Styles, cell types,
 * spans, borders and row flags all come from ResourceIds by number, labels from
 * ColumnLabels.Labels, and fixed text from StringTable, so the code holds no literal layout
 * values. The layout is the call sequence itself: each AddRow is followed by the AddCell calls
 * meant for that row, so moving a call moves its cell. After a shared title row, one of three
 * survey-mode branches writes its own block, and a closing row ends the section.
 */
using Surveying;

namespace XPAD.Survey {
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener {
        /// <summary>
        /// Appends the current job's localization settings to the report as rows of label and value
        /// cells. Which rows appear depends on the survey mode, the projection kind, the source
        /// path, the projection codex and the datum type. The whole body sits in a try whose catch
        /// rethrows. Any exception therefore stops output at that point and reaches the caller,
        /// which then reports the report build as failed.
        /// </summary>
        private void WriteLocalizationReport(MIRITIA.Report.XPADReport document) {
            // Everything from the style reads to the closing row sits in this block. Nothing here
            // removes rows already appended, so a failure partway leaves a partial section in the
            // document.
            try {
                // All styles except the empty-cell style are read from the document by looked-up
                // index. A missing entry throws, and the error then reaches the caller.
                MIRITIA.Report.ReportStyle headerStyle = document.Data.Styles[ResourceIds.GetInt(174003)];
                // All styles are read up front regardless of survey mode. A style used by only one
                // branch, like this summary style, must still exist in Styles or every mode fails
                // here.
                MIRITIA.Report.ReportStyle summaryStyle = document.Data.Styles[ResourceIds.GetInt(174007)];
                // Unlike the other styles, this one is built here with AddStyle rather than read
                // from document.Data.Styles, so it is created again on every call. Its only use is
                // the blank corner cell of the grid-coordinate table.
                MIRITIA.Report.ReportStyle emptyStyle = document.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(174011), (MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(174015), ResourceIds.GetInt(174019));
                // The label style is used for "label plus separator" cells and for the column
                // labels of the datum table.
                MIRITIA.Report.ReportStyle labelStyle = document.Data.Styles[ResourceIds.GetInt(174023)];
                // The value style is used for every formatted number: coordinates, angles,
                // distances, heights and plain number strings.
                MIRITIA.Report.ReportStyle valueStyle = document.Data.Styles[ResourceIds.GetInt(174027)];
                // The column style is used only for column headings in the station and control
                // point tables.
                MIRITIA.Report.ReportStyle columnStyle = document.Data.Styles[ResourceIds.GetInt(174031)];
                // The text style is used for names, addresses, fixed label values and the first
                // column of each table.
                MIRITIA.Report.ReportStyle textStyle = document.Data.Styles[ResourceIds.GetInt(174035)];
                // Title row with the section heading. It is written before the mode checks, so it
                // is always present once the styles are found.
                document.AddRow(ResourceIds.GetInt(174039) != 0, ResourceIds.GetInt(174043) != 0);
                // The header style used for this title is reused for the datum header, the table
                // titles and the control point summary label.
                document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174047), ColumnLabels.Labels[ResourceIds.GetInt(174051)], headerStyle, ResourceIds.GetInt(174055), (uint)ResourceIds.GetInt(174059), (uint)ResourceIds.GetInt(174063), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174067));
                // The survey mode is matched against three looked-up values. A mode that matches
                // none of them writes only the title row above and the closing row at the end.
                if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(174071)) {
                    // The project block opens with a row pairing a label with Project.Name.
                    // Project must be non-null for this branch, since Name, Ellipsoid,
                    // ProjectionCodex, Parameters and Datum are all read from it.
                    document.AddRow(ResourceIds.GetInt(174075) != 0, ResourceIds.GetInt(174079) != 0);
                    // The label text is a ColumnLabels entry joined with the same StringTable
                    // separator that every label cell in this method appends.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174083), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174087)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174091), (uint)ResourceIds.GetInt(174095), (uint)ResourceIds.GetInt(174099), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174103));
                    // Project.Name goes into the cell as is, with no formatting or trimming.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174107), AppState.LocalizationService.Project.Name, textStyle, ResourceIds.GetInt(174111), (uint)ResourceIds.GetInt(174115), (uint)ResourceIds.GetInt(174119), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174123));
                    // This is the second project row. Its value is also a fixed label, not live
                    // data.
                    document.AddRow(ResourceIds.GetInt(174127) != 0, ResourceIds.GetInt(174131) != 0);
                    // The label cell follows the same label plus separator pattern as the row
                    // above.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174135), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174139)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174143), (uint)ResourceIds.GetInt(174147), (uint)ResourceIds.GetInt(174151), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174155));
                    // The value shown here is a ColumnLabels entry, so this row reads the same for
                    // every project.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174159), ColumnLabels.Labels[ResourceIds.GetInt(174163)], textStyle, ResourceIds.GetInt(174167), (uint)ResourceIds.GetInt(174171), (uint)ResourceIds.GetInt(174175), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174179));
                    // This sits inside a branch where the mode already equals a looked-up value,
                    // so the projection row is written only when that value is nonzero. When the
                    // value is zero, the projection row is skipped entirely.
                    if (AppState.LocalizationService.SurveyMode != CoordSystems.LocalizationHorizMode.None) {
                        // The row is added before the projection kind is tested, so exactly one
                        // row is written here whenever the outer test holds, filled or not.
                        document.AddRow(ResourceIds.GetInt(174183) != 0, ResourceIds.GetInt(174187) != 0);
                        // The projection kind is matched against three looked-up values and zero.
                        // If none match, the row added above stays without cells and appears as a
                        // blank line.
                        if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(174191)) {
                            // First projection kind, shown as a label cell followed by a
                            // fixed-text value cell.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174195), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174199)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174203), (uint)ResourceIds.GetInt(174207), (uint)ResourceIds.GetInt(174211), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174215));
                            // The displayed kind is a ColumnLabels entry chosen by this branch. No
                            // text is read from the projection object itself.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174219), ColumnLabels.Labels[ResourceIds.GetInt(174223)], textStyle, ResourceIds.GetInt(174227), (uint)ResourceIds.GetInt(174231), (uint)ResourceIds.GetInt(174235), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174239));
                        } else if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(174243)) {
                            // Second projection kind. It has the same two-cell shape with
                            // different label lookups.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174247), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174251)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174255), (uint)ResourceIds.GetInt(174259), (uint)ResourceIds.GetInt(174263), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174267));
                            // The value text is again a fixed label selected by the branch.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174271), ColumnLabels.Labels[ResourceIds.GetInt(174275)], textStyle, ResourceIds.GetInt(174279), (uint)ResourceIds.GetInt(174283), (uint)ResourceIds.GetInt(174287), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174291));
                        } else if ((int)AppState.LocalizationService.ProjectionKind == ResourceIds.GetInt(174295)) {
                            // Third projection kind, with the same two-cell shape.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174299), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174303)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174307), (uint)ResourceIds.GetInt(174311), (uint)ResourceIds.GetInt(174315), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174319));
                            // The fixed label value for the third kind.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174323), ColumnLabels.Labels[ResourceIds.GetInt(174327)], textStyle, ResourceIds.GetInt(174331), (uint)ResourceIds.GetInt(174335), (uint)ResourceIds.GetInt(174339), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174343));
                        } else if (AppState.LocalizationService.ProjectionKind == CoordSystems.LocalizationVertMode.NONE) {
                            // This last case compares against an enum member directly, not a
                            // looked-up number, so it still matches if the lookup table changes.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174347), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174351)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174355), (uint)ResourceIds.GetInt(174359), (uint)ResourceIds.GetInt(174363), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174367));
                            // The value text for the case where the kind equals NONE.
                            document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174371), ColumnLabels.Labels[ResourceIds.GetInt(174375)], textStyle, ResourceIds.GetInt(174379), (uint)ResourceIds.GetInt(174383), (uint)ResourceIds.GetInt(174387), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174391));
                        }
                    }
                    // The source file row is written only when the path is longer than the
                    // looked-up threshold. Otherwise the same label is paired with fixed text from
                    // the string table, so the row is present either way.
                    if (AppState.LocalizationService.SourcePath.Length > ResourceIds.GetInt(174395)) {
                        // SourcePath is read through Length, so it must be non-null. A null path
                        // throws before this row is added.
                        document.AddRow(ResourceIds.GetInt(174399) != 0, ResourceIds.GetInt(174403) != 0);
                        // The label cell for the source file row.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174407), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174411)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174415), (uint)ResourceIds.GetInt(174419), (uint)ResourceIds.GetInt(174423), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174427));
                        // Only the bare file name is shown. For example, "/sdcard/jobs/site.prj"
                        // becomes "site".
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174431), System.IO.Path.GetFileNameWithoutExtension(AppState.LocalizationService.SourcePath), textStyle, ResourceIds.GetInt(174435), (uint)ResourceIds.GetInt(174439), (uint)ResourceIds.GetInt(174443), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174447));
                    } else {
                        // The fallback branch for a path no longer than the threshold. It still
                        // writes one row, so the row count does not depend on the path.
                        document.AddRow(ResourceIds.GetInt(174451) != 0, ResourceIds.GetInt(174455) != 0);
                        // The label comes from its own lookup, separate from the one in the branch
                        // above.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174459), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174463)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174467), (uint)ResourceIds.GetInt(174471), (uint)ResourceIds.GetInt(174475), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174479));
                        // Fixed StringTable text stands in for the file name when the path is too
                        // short.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174483), StringTable.GetString2(33221), textStyle, ResourceIds.GetInt(174487), (uint)ResourceIds.GetInt(174491), (uint)ResourceIds.GetInt(174495), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174499));
                    }
                    // The ellipsoid row. Project.Ellipsoid must be non-null, since its Name is
                    // read without a check.
                    document.AddRow(ResourceIds.GetInt(174503) != 0, ResourceIds.GetInt(174507) != 0);
                    // The label cell for the ellipsoid row.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174511), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174515)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174519), (uint)ResourceIds.GetInt(174523), (uint)ResourceIds.GetInt(174527), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174531));
                    // The ellipsoid name is shown unformatted.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174535), AppState.LocalizationService.Project.Ellipsoid.Name, textStyle, ResourceIds.GetInt(174539), (uint)ResourceIds.GetInt(174543), (uint)ResourceIds.GetInt(174547), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174551));
                    // The projection codex row comes just before the spacer row and the optional
                    // parameter block.
                    document.AddRow(ResourceIds.GetInt(174555) != 0, ResourceIds.GetInt(174559) != 0);
                    // The label cell for the codex row.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174563), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174567)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174571), (uint)ResourceIds.GetInt(174575), (uint)ResourceIds.GetInt(174579), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174583));
                    // The codex string is shown here and then compared below with ==, which for C#
                    // strings is an ordinal, case-sensitive match, so a codex differing only in
                    // case skips the parameter block.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174587), AppState.LocalizationService.Project.ProjectionCodex, textStyle, ResourceIds.GetInt(174591), (uint)ResourceIds.GetInt(174595), (uint)ResourceIds.GetInt(174599), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174603));
                    // This empty row is added whether or not the parameter block follows, so the
                    // spacing before the datum header stays the same in both cases.
                    document.AddRow(ResourceIds.GetInt(174607) != 0, ResourceIds.GetInt(174611) != 0);
                    // The parameter rows are written only for the one codex that equals this table
                    // string. Any other codex gets just the codex name above.
                    if (AppState.LocalizationService.Project.ProjectionCodex == StringTable.GetString2(28442)) {
                        // The first of five parameter rows, each holding a label cell and a value
                        // cell in valueStyle.
                        document.AddRow(ResourceIds.GetInt(174615) != 0, ResourceIds.GetInt(174619) != 0);
                        // The label cell for the first parameter.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174623), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174627)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174631), (uint)ResourceIds.GetInt(174635), (uint)ResourceIds.GetInt(174639), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174643));
                        // Parameters is read by looked-up index. The order of these five reads
                        // fixes which parameter lands under which label. Entries are shown as
                        // coordinates, angles, or as a plain number with a format string.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174647), AppState.Formatting.FormatCoordinate(AppState.LocalizationService.Project.Parameters[ResourceIds.GetInt(174651)], ResourceIds.GetInt(174655) != 0), valueStyle, ResourceIds.GetInt(174659), (uint)ResourceIds.GetInt(174663), (uint)ResourceIds.GetInt(174667), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174671));
                        // Second parameter row. Like the first, it is formatted as a coordinate
                        // with a looked-up flag.
                        document.AddRow(ResourceIds.GetInt(174675) != 0, ResourceIds.GetInt(174679) != 0);
                        // The label cell for the second parameter.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174683), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174687)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174691), (uint)ResourceIds.GetInt(174695), (uint)ResourceIds.GetInt(174699), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174703));
                        // Parameters is indexed without a bounds check, so the array must hold at
                        // least as many entries as the largest looked-up index.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174707), AppState.Formatting.FormatCoordinate(AppState.LocalizationService.Project.Parameters[ResourceIds.GetInt(174711)], ResourceIds.GetInt(174715) != 0), valueStyle, ResourceIds.GetInt(174719), (uint)ResourceIds.GetInt(174723), (uint)ResourceIds.GetInt(174727), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174731));
                        // Third parameter row, shown as an angle.
                        document.AddRow(ResourceIds.GetInt(174735) != 0, ResourceIds.GetInt(174739) != 0);
                        // The label cell for the third parameter.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174743), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174747)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174751), (uint)ResourceIds.GetInt(174755), (uint)ResourceIds.GetInt(174759), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174763));
                        // FormatAngle is called here with one argument, unlike the two-argument
                        // calls in the station grid table.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174767), AppState.Formatting.FormatAngle(AppState.LocalizationService.Project.Parameters[ResourceIds.GetInt(174771)]), valueStyle, ResourceIds.GetInt(174775), (uint)ResourceIds.GetInt(174779), (uint)ResourceIds.GetInt(174783), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174787));
                        // Fourth parameter row, also shown as an angle.
                        document.AddRow(ResourceIds.GetInt(174791) != 0, ResourceIds.GetInt(174795) != 0);
                        // The label cell for the fourth parameter.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174799), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174803)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174807), (uint)ResourceIds.GetInt(174811), (uint)ResourceIds.GetInt(174815), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174819));
                        // FormatAngle is again called with a single argument, so this row follows
                        // the same angle display as the third.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174823), AppState.Formatting.FormatAngle(AppState.LocalizationService.Project.Parameters[ResourceIds.GetInt(174827)]), valueStyle, ResourceIds.GetInt(174831), (uint)ResourceIds.GetInt(174835), (uint)ResourceIds.GetInt(174839), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174843));
                        // Fifth and last parameter row.
                        document.AddRow(ResourceIds.GetInt(174847) != 0, ResourceIds.GetInt(174851) != 0);
                        // The label cell for the fifth parameter.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174855), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174859)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174863), (uint)ResourceIds.GetInt(174867), (uint)ResourceIds.GetInt(174871), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174875));
                        // This parameter is formatted with a string-table format rather than a
                        // Formatting helper. It therefore ignores the user's display settings for
                        // coordinates and angles.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174879), AppState.LocalizationService.Project.Parameters[ResourceIds.GetInt(174883)].ToString(StringTable.GetString2(9906)), valueStyle, ResourceIds.GetInt(174887), (uint)ResourceIds.GetInt(174891), (uint)ResourceIds.GetInt(174895), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174899));
                        // Empty row that separates the parameter block from the datum section.
                        document.AddRow(ResourceIds.GetInt(174903) != 0, ResourceIds.GetInt(174907) != 0);
                    }
                    // Datum header. It starts a new block after either the parameter rows or the
                    // codex row.
                    document.AddRow(ResourceIds.GetInt(174911) != 0, ResourceIds.GetInt(174915) != 0);
                    // Datum block title, written in headerStyle like the section title.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174919), ColumnLabels.Labels[ResourceIds.GetInt(174923)], headerStyle, ResourceIds.GetInt(174927), (uint)ResourceIds.GetInt(174931), (uint)ResourceIds.GetInt(174935), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174939));
                    // Datum name row, a label and value pair.
                    document.AddRow(ResourceIds.GetInt(174943) != 0, ResourceIds.GetInt(174947) != 0);
                    // The label cell for the datum name.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174951), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(174955)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(174959), (uint)ResourceIds.GetInt(174963), (uint)ResourceIds.GetInt(174967), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174971));
                    // Project.Datum must be non-null. Its Name is read here, and its shifts,
                    // rotations and scale below.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(174975), AppState.LocalizationService.Project.Datum.Name, textStyle, ResourceIds.GetInt(174979), (uint)ResourceIds.GetInt(174983), (uint)ResourceIds.GetInt(174987), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(174991));
                    // Spacer row between the datum name and the seven-parameter table.
                    document.AddRow(ResourceIds.GetInt(174995) != 0, ResourceIds.GetInt(174999) != 0);
                    // Column labels for the datum table, written before the shift and rotation
                    // rows.
                    document.AddRow(ResourceIds.GetInt(175003) != 0, ResourceIds.GetInt(175007) != 0);
                    // The datum table header has two cells in labelStyle, one over the row labels
                    // and one over the values.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175011), ColumnLabels.Labels[ResourceIds.GetInt(175015)], labelStyle, ResourceIds.GetInt(175019), (uint)ResourceIds.GetInt(175023), (uint)ResourceIds.GetInt(175027), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175031));
                    // The second heading sits over the value column written by each row below.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175035), ColumnLabels.Labels[ResourceIds.GetInt(175039)], labelStyle, ResourceIds.GetInt(175043), (uint)ResourceIds.GetInt(175047), (uint)ResourceIds.GetInt(175051), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175055));
                    // ShiftX row. Each datum row holds a textStyle label cell and a valueStyle
                    // value cell, matching the two header cells.
                    document.AddRow(ResourceIds.GetInt(175059) != 0, ResourceIds.GetInt(175063) != 0);
                    // The row label is a fixed ColumnLabels entry.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175067), ColumnLabels.Labels[ResourceIds.GetInt(175071)], textStyle, ResourceIds.GetInt(175075), (uint)ResourceIds.GetInt(175079), (uint)ResourceIds.GetInt(175083), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175087));
                    // Shifts are converted into the current distance units before display, so the
                    // printed numbers follow the user's unit choice and not the stored unit.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175091), MIRITIA.Core.Maths.DistanceToString(AppState.LocalizationService.Project.Datum.ShiftX, AppState.Formatting.DistanceUnits2.Current, ResourceIds.GetInt(175095), ResourceIds.GetInt(175099) != 0), valueStyle, ResourceIds.GetInt(175103), (uint)ResourceIds.GetInt(175107), (uint)ResourceIds.GetInt(175111), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175115));
                    // ShiftY row, with the same two-cell shape and the same unit conversion as
                    // ShiftX.
                    document.AddRow(ResourceIds.GetInt(175119) != 0, ResourceIds.GetInt(175123) != 0);
                    // The label cell for ShiftY.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175127), ColumnLabels.Labels[ResourceIds.GetInt(175131)], textStyle, ResourceIds.GetInt(175135), (uint)ResourceIds.GetInt(175139), (uint)ResourceIds.GetInt(175143), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175147));
                    // DistanceToString takes the value, the current distance unit, a looked-up
                    // number and a looked-up flag. Each shift passes its own lookups for the last
                    // two.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175151), MIRITIA.Core.Maths.DistanceToString(AppState.LocalizationService.Project.Datum.ShiftY, AppState.Formatting.DistanceUnits2.Current, ResourceIds.GetInt(175155), ResourceIds.GetInt(175159) != 0), valueStyle, ResourceIds.GetInt(175163), (uint)ResourceIds.GetInt(175167), (uint)ResourceIds.GetInt(175171), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175175));
                    // ShiftZ row.
                    document.AddRow(ResourceIds.GetInt(175179) != 0, ResourceIds.GetInt(175183) != 0);
                    // The label cell for ShiftZ.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175187), ColumnLabels.Labels[ResourceIds.GetInt(175191)], textStyle, ResourceIds.GetInt(175195), (uint)ResourceIds.GetInt(175199), (uint)ResourceIds.GetInt(175203), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175207));
                    // Converted with DistanceToString in the same way as X and Y.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175211), MIRITIA.Core.Maths.DistanceToString(AppState.LocalizationService.Project.Datum.ShiftZ, AppState.Formatting.DistanceUnits2.Current, ResourceIds.GetInt(175215), ResourceIds.GetInt(175219) != 0), valueStyle, ResourceIds.GetInt(175223), (uint)ResourceIds.GetInt(175227), (uint)ResourceIds.GetInt(175231), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175235));
                    // RotX row. Rotations are printed as raw numbers, with no angle formatter and
                    // no unit conversion.
                    document.AddRow(ResourceIds.GetInt(175239) != 0, ResourceIds.GetInt(175243) != 0);
                    // The label cell for RotX.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175247), ColumnLabels.Labels[ResourceIds.GetInt(175251)], textStyle, ResourceIds.GetInt(175255), (uint)ResourceIds.GetInt(175259), (uint)ResourceIds.GetInt(175263), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175267));
                    // Rotations and scale share one format string from the table, so changing it
                    // alters all four rows together.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175271), AppState.LocalizationService.Project.Datum.RotX.ToString(StringTable.GetString2(27800)), valueStyle, ResourceIds.GetInt(175275), (uint)ResourceIds.GetInt(175279), (uint)ResourceIds.GetInt(175283), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175287));
                    // RotY row.
                    document.AddRow(ResourceIds.GetInt(175291) != 0, ResourceIds.GetInt(175295) != 0);
                    // The label cell for RotY.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175299), ColumnLabels.Labels[ResourceIds.GetInt(175303)], textStyle, ResourceIds.GetInt(175307), (uint)ResourceIds.GetInt(175311), (uint)ResourceIds.GetInt(175315), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175319));
                    // RotY uses the shared format string.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175323), AppState.LocalizationService.Project.Datum.RotY.ToString(StringTable.GetString2(27800)), valueStyle, ResourceIds.GetInt(175327), (uint)ResourceIds.GetInt(175331), (uint)ResourceIds.GetInt(175335), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175339));
                    // RotZ row.
                    document.AddRow(ResourceIds.GetInt(175343) != 0, ResourceIds.GetInt(175347) != 0);
                    // The label cell for RotZ.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175351), ColumnLabels.Labels[ResourceIds.GetInt(175355)], textStyle, ResourceIds.GetInt(175359), (uint)ResourceIds.GetInt(175363), (uint)ResourceIds.GetInt(175367), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175371));
                    // RotZ uses the same format string as the other rotations.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175375), AppState.LocalizationService.Project.Datum.RotZ.ToString(StringTable.GetString2(27800)), valueStyle, ResourceIds.GetInt(175379), (uint)ResourceIds.GetInt(175383), (uint)ResourceIds.GetInt(175387), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175391));
                    // Scale row, the last row written for every datum type.
                    document.AddRow(ResourceIds.GetInt(175395) != 0, ResourceIds.GetInt(175399) != 0);
                    // The label cell for the scale row.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175403), ColumnLabels.Labels[ResourceIds.GetInt(175407)], textStyle, ResourceIds.GetInt(175411), (uint)ResourceIds.GetInt(175415), (uint)ResourceIds.GetInt(175419), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175423));
                    // Scale uses the same format string as the rotations, so its precision is tied
                    // to theirs.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175427), AppState.LocalizationService.Project.Datum.Scale.ToString(StringTable.GetString2(27800)), valueStyle, ResourceIds.GetInt(175431), (uint)ResourceIds.GetInt(175435), (uint)ResourceIds.GetInt(175439), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175443));
                    // The rotation-point rows are written only for one datum type. Other types end
                    // the datum section after the scale row.
                    if ((int)AppState.LocalizationService.Project.Datum.DatumType == ResourceIds.GetInt(175447)) {
                        // The first rotation-point row.
                        document.AddRow(ResourceIds.GetInt(175451) != 0, ResourceIds.GetInt(175455) != 0);
                        // Unlike the other datum rows, these labels come from StringTable entries,
                        // not ColumnLabels.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175459), StringTable.GetString2(28464), textStyle, ResourceIds.GetInt(175463), (uint)ResourceIds.GetInt(175467), (uint)ResourceIds.GetInt(175471), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175475));
                        // The rotation point coordinates use the same plain number format as the
                        // last projection parameter, not the coordinate formatter.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175479), AppState.LocalizationService.Project.Datum.RotPointX.ToString(StringTable.GetString2(9906)), valueStyle, ResourceIds.GetInt(175483), (uint)ResourceIds.GetInt(175487), (uint)ResourceIds.GetInt(175491), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175495));
                        // The second rotation-point row.
                        document.AddRow(ResourceIds.GetInt(175499) != 0, ResourceIds.GetInt(175503) != 0);
                        // The row label comes from its own StringTable entry.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175507), StringTable.GetString2(28487), textStyle, ResourceIds.GetInt(175511), (uint)ResourceIds.GetInt(175515), (uint)ResourceIds.GetInt(175519), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175523));
                        // RotPointY uses the same format as RotPointX.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175527), AppState.LocalizationService.Project.Datum.RotPointY.ToString(StringTable.GetString2(9906)), valueStyle, ResourceIds.GetInt(175531), (uint)ResourceIds.GetInt(175535), (uint)ResourceIds.GetInt(175539), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175543));
                        // The third rotation-point row.
                        document.AddRow(ResourceIds.GetInt(175547) != 0, ResourceIds.GetInt(175551) != 0);
                        // The row label comes from StringTable, like the two above.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175555), StringTable.GetString2(28510), textStyle, ResourceIds.GetInt(175559), (uint)ResourceIds.GetInt(175563), (uint)ResourceIds.GetInt(175567), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175571));
                        // RotPointZ is formatted the same way. This is the last row of the datum
                        // section for this type.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175575), AppState.LocalizationService.Project.Datum.RotPointZ.ToString(StringTable.GetString2(9906)), valueStyle, ResourceIds.GetInt(175579), (uint)ResourceIds.GetInt(175583), (uint)ResourceIds.GetInt(175587), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175591));
                    }
                } else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(175595)) {
                    // The station mode writes a single label and value row, then two tables for
                    // the station: geographic and grid.
                    document.AddRow(ResourceIds.GetInt(175599) != 0, ResourceIds.GetInt(175603) != 0);
                    // The label cell of the station mode's single label and value row.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175607), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(175611)], StringTable.GetString2(5410)), labelStyle, ResourceIds.GetInt(175615), (uint)ResourceIds.GetInt(175619), (uint)ResourceIds.GetInt(175623), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175627));
                    // The value is a fixed ColumnLabels entry, not data read from the station.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175631), ColumnLabels.Labels[ResourceIds.GetInt(175635)], textStyle, ResourceIds.GetInt(175639), (uint)ResourceIds.GetInt(175643), (uint)ResourceIds.GetInt(175647), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175651));
                    // Spacer row before the geographic station table.
                    document.AddRow(ResourceIds.GetInt(175655) != 0, ResourceIds.GetInt(175659) != 0);
                    // The row holding the geographic table title.
                    document.AddRow(ResourceIds.GetInt(175663) != 0, ResourceIds.GetInt(175667) != 0);
                    // The geographic table title in headerStyle.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175671), ColumnLabels.Labels[ResourceIds.GetInt(175675)], headerStyle, ResourceIds.GetInt(175679), (uint)ResourceIds.GetInt(175683), (uint)ResourceIds.GetInt(175687), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175691));
                    // The geographic header row: one textStyle cell over the name column, then
                    // three column headings.
                    document.AddRow(ResourceIds.GetInt(175695) != 0, ResourceIds.GetInt(175699) != 0);
                    // The heading over the station name column.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175703), ColumnLabels.Labels[ResourceIds.GetInt(175707)], textStyle, ResourceIds.GetInt(175711), (uint)ResourceIds.GetInt(175715), (uint)ResourceIds.GetInt(175719), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175723));
                    // The first of the three coordinate column headings, matched by latitude in
                    // the data row.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175727), ColumnLabels.Labels[ResourceIds.GetInt(175731)], columnStyle, ResourceIds.GetInt(175735), (uint)ResourceIds.GetInt(175739), (uint)ResourceIds.GetInt(175743), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175747));
                    // The second heading, matched by longitude.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175751), ColumnLabels.Labels[ResourceIds.GetInt(175755)], columnStyle, ResourceIds.GetInt(175759), (uint)ResourceIds.GetInt(175763), (uint)ResourceIds.GetInt(175767), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175771));
                    // The third heading, matched by height.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175775), ColumnLabels.Labels[ResourceIds.GetInt(175779)], columnStyle, ResourceIds.GetInt(175783), (uint)ResourceIds.GetInt(175787), (uint)ResourceIds.GetInt(175791), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175795));
                    // The single data row of the geographic table.
                    document.AddRow(ResourceIds.GetInt(175799) != 0, ResourceIds.GetInt(175803) != 0);
                    // Station.Location2 must be non-null. Its Name, GeoPoint2, Address and
                    // GridPoint are all read without checks.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175807), AppState.LocalizationService.Station.Location2.Name, textStyle, ResourceIds.GetInt(175811), (uint)ResourceIds.GetInt(175815), (uint)ResourceIds.GetInt(175819), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175823));
                    // The station table pairs the geographic position with the grid position
                    // below. Both tables share the station name and address columns, so the cell
                    // counts per row must match their headers: four here, four below.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175827), AppState.Formatting.FormatCoordinate(AppState.LocalizationService.Station.Location2.GeoPoint2.Latitude, ResourceIds.GetInt(175831) != 0), valueStyle, ResourceIds.GetInt(175835), (uint)ResourceIds.GetInt(175839), (uint)ResourceIds.GetInt(175843), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175847));
                    // Longitude gets its own looked-up flag, separate from latitude's.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175851), AppState.Formatting.FormatCoordinate(AppState.LocalizationService.Station.Location2.GeoPoint2.Longitude, ResourceIds.GetInt(175855) != 0), valueStyle, ResourceIds.GetInt(175859), (uint)ResourceIds.GetInt(175863), (uint)ResourceIds.GetInt(175867), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175871));
                    // Height uses the two-argument FormatHeight, unlike the one-argument call used
                    // per control point.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175875), AppState.Formatting.FormatHeight(AppState.LocalizationService.Station.Location2.GeoPoint2.Height, ResourceIds.GetInt(175879) != 0), valueStyle, ResourceIds.GetInt(175883), (uint)ResourceIds.GetInt(175887), (uint)ResourceIds.GetInt(175891), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175895));
                    // Spacer row between the geographic and grid station tables.
                    document.AddRow(ResourceIds.GetInt(175899) != 0, ResourceIds.GetInt(175903) != 0);
                    // The row holding the grid table title.
                    document.AddRow(ResourceIds.GetInt(175907) != 0, ResourceIds.GetInt(175911) != 0);
                    // The grid table title in headerStyle.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175915), ColumnLabels.Labels[ResourceIds.GetInt(175919)], headerStyle, ResourceIds.GetInt(175923), (uint)ResourceIds.GetInt(175927), (uint)ResourceIds.GetInt(175931), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175935));
                    // The grid table header row, again four cells wide.
                    document.AddRow(ResourceIds.GetInt(175939) != 0, ResourceIds.GetInt(175943) != 0);
                    // The heading over the address column.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175947), ColumnLabels.Labels[ResourceIds.GetInt(175951)], textStyle, ResourceIds.GetInt(175955), (uint)ResourceIds.GetInt(175959), (uint)ResourceIds.GetInt(175963), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175967));
                    // The coordinate headings are taken from CoordinateOptions, so they follow the
                    // user's axis naming. Their east, north, elevation order matches the X, Y, Z
                    // cells below.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175971), AppState.Formatting.CoordinateOptions.EastName, columnStyle, ResourceIds.GetInt(175975), (uint)ResourceIds.GetInt(175979), (uint)ResourceIds.GetInt(175983), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(175987));
                    // The north heading sits over GridPoint.Y.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(175991), AppState.Formatting.CoordinateOptions.NorthName, columnStyle, ResourceIds.GetInt(175995), (uint)ResourceIds.GetInt(175999), (uint)ResourceIds.GetInt(176003), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176007));
                    // The elevation heading sits over the optional Z cell.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176011), AppState.Formatting.CoordinateOptions.ElevName, columnStyle, ResourceIds.GetInt(176015), (uint)ResourceIds.GetInt(176019), (uint)ResourceIds.GetInt(176023), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176027));
                    // The single data row of the grid table.
                    document.AddRow(ResourceIds.GetInt(176031) != 0, ResourceIds.GetInt(176035) != 0);
                    // The grid table identifies the station by Address, while the geographic table
                    // above uses Name.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176039), AppState.LocalizationService.Station.Location2.Address, textStyle, ResourceIds.GetInt(176043), (uint)ResourceIds.GetInt(176047), (uint)ResourceIds.GetInt(176051), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176055));
                    // Grid X and Y go through the two-argument FormatAngle, the coordinate
                    // formatter of the reports (FormatDistanceAlt), not the angle one above.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176059), AppState.Formatting.FormatAngle(AppState.LocalizationService.Station.Location2.GridPoint.X, ResourceIds.GetInt(176063) != 0), valueStyle, ResourceIds.GetInt(176067), (uint)ResourceIds.GetInt(176071), (uint)ResourceIds.GetInt(176075), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176079));
                    // GridPoint.Y is formatted with the same call and its own looked-up flag.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176083), AppState.Formatting.FormatAngle(AppState.LocalizationService.Station.Location2.GridPoint.Y, ResourceIds.GetInt(176087) != 0), valueStyle, ResourceIds.GetInt(176091), (uint)ResourceIds.GetInt(176095), (uint)ResourceIds.GetInt(176099), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176103));
                    // A station without a grid height (Z.IsValue false) gets an empty cell here,
                    // so the row keeps its last column.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176107), AppState.LocalizationService.Station.Location2.GridPoint.Z.IsValue ? AppState.Formatting.FormatHeight(AppState.LocalizationService.Station.Location2.GridPoint.Z.Value, ResourceIds.GetInt(176111) != 0) : "", valueStyle, ResourceIds.GetInt(176115), (uint)ResourceIds.GetInt(176119), (uint)ResourceIds.GetInt(176123), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176127));
                    // Closing empty row of the station block, before the shared closing row.
                    document.AddRow(ResourceIds.GetInt(176131) != 0, ResourceIds.GetInt(176135) != 0);
                } else if ((int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(176139)) {
                    // The control point mode writes the point summary, then three per-point
                    // tables: geographic, grid and residuals.
                    document.AddRow(ResourceIds.GetInt(176143) != 0, ResourceIds.GetInt(176147) != 0);
                    // This label is written in headerStyle, not labelStyle, so it stands out from
                    // the other label cells.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176151), string.Concat(ColumnLabels.Labels[ResourceIds.GetInt(176155)], StringTable.GetString2(5410)), headerStyle, ResourceIds.GetInt(176159), (uint)ResourceIds.GetInt(176163), (uint)ResourceIds.GetInt(176167), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176171));
                    // The summary text comes from the point list itself and is shown beside the
                    // header label.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176175), AppState.LocalizationService.PointList.GetSummary(), summaryStyle, ResourceIds.GetInt(176179), (uint)ResourceIds.GetInt(176183), (uint)ResourceIds.GetInt(176187), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176191));
                    // Spacer row between the summary and the geographic point table.
                    document.AddRow(ResourceIds.GetInt(176195) != 0, ResourceIds.GetInt(176199) != 0);
                    // The row holding the geographic table title.
                    document.AddRow(ResourceIds.GetInt(176203) != 0, ResourceIds.GetInt(176207) != 0);
                    // The geographic point table title.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176211), ColumnLabels.Labels[ResourceIds.GetInt(176215)], headerStyle, ResourceIds.GetInt(176219), (uint)ResourceIds.GetInt(176223), (uint)ResourceIds.GetInt(176227), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176231));
                    // The geographic point table header row.
                    document.AddRow(ResourceIds.GetInt(176235) != 0, ResourceIds.GetInt(176239) != 0);
                    // Five header cells here match the five cells written per point in the loop
                    // below: name, status, latitude, longitude and height.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176243), StringTable.GetString2(28006), textStyle, ResourceIds.GetInt(176247), (uint)ResourceIds.GetInt(176251), (uint)ResourceIds.GetInt(176255), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176259));
                    // The heading over the status column.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176263), ColumnLabels.Labels[ResourceIds.GetInt(176267)], columnStyle, ResourceIds.GetInt(176271), (uint)ResourceIds.GetInt(176275), (uint)ResourceIds.GetInt(176279), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176283));
                    // The heading over latitude.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176287), ColumnLabels.Labels[ResourceIds.GetInt(176291)], columnStyle, ResourceIds.GetInt(176295), (uint)ResourceIds.GetInt(176299), (uint)ResourceIds.GetInt(176303), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176307));
                    // The heading over longitude.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176311), ColumnLabels.Labels[ResourceIds.GetInt(176315)], columnStyle, ResourceIds.GetInt(176319), (uint)ResourceIds.GetInt(176323), (uint)ResourceIds.GetInt(176327), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176331));
                    // The heading over height.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176335), ColumnLabels.Labels[ResourceIds.GetInt(176339)], columnStyle, ResourceIds.GetInt(176343), (uint)ResourceIds.GetInt(176347), (uint)ResourceIds.GetInt(176351), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176355));
                    // Status is reset for every point inside the loop. A point that is neither
                    // valid nor active keeps the default table string.
                    string status = "";
                    // Declared once and reassigned in each of the three loops below. It always
                    // holds the point of the current iteration.
                    LocationRecord location;
                    // Three loops walk the same PointList. Rows in each table follow list order,
                    // so the list must not change between loops or the tables stop lining up point
                    // by point. An empty list writes only the headers.
                    for (int i = ResourceIds.GetInt(176359); i < AppState.LocalizationService.PointList.Count; i += ResourceIds.GetInt(176491)) {
                        // Count is re-read on every pass and Items is indexed directly, so the
                        // index must stay below Count. The loop start and step are both looked-up
                        // values.
                        location = AppState.LocalizationService.PointList.Items[i];
                        // The default is assigned on every iteration, so a point that matches no
                        // branch never inherits the previous point's status.
                        status = StringTable.GetString2(2689);
                        // Both flags must be tested together before either alone. Reordering these
                        // checks would label a valid and active point by only one of its flags.
                        if (location.IsValid && location.IsActive) {
                            // The status text shown when the point is both valid and active.
                            status = ColumnLabels.Labels[ResourceIds.GetInt(176363)];
                        } else if (location.IsValid) {
                            // The status text shown when the point is valid only.
                            status = ColumnLabels.Labels[ResourceIds.GetInt(176367)];
                        } else if (location.IsActive) {
                            // The status text shown when the point is active only.
                            status = ColumnLabels.Labels[ResourceIds.GetInt(176371)];
                        }
                        // One row per visited point, holding five cells.
                        document.AddRow(ResourceIds.GetInt(176375) != 0, ResourceIds.GetInt(176379) != 0);
                        // This table identifies points by Name, while the grid and residual tables
                        // use Address.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176383), location.Name, textStyle, ResourceIds.GetInt(176387), (uint)ResourceIds.GetInt(176391), (uint)ResourceIds.GetInt(176395), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176399));
                        // The status string chosen above.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176403), status, textStyle, ResourceIds.GetInt(176407), (uint)ResourceIds.GetInt(176411), (uint)ResourceIds.GetInt(176415), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176419));
                        // GpsPosition must be non-null for each point, since its latitude,
                        // longitude and height are read directly.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176423), AppState.Formatting.FormatCoordinate(location.GpsPosition.Latitude, ResourceIds.GetInt(176427) != 0), valueStyle, ResourceIds.GetInt(176431), (uint)ResourceIds.GetInt(176435), (uint)ResourceIds.GetInt(176439), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176443));
                        // Longitude takes its own looked-up flag.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176447), AppState.Formatting.FormatCoordinate(location.GpsPosition.Longitude, ResourceIds.GetInt(176451) != 0), valueStyle, ResourceIds.GetInt(176455), (uint)ResourceIds.GetInt(176459), (uint)ResourceIds.GetInt(176463), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176467));
                        // FormatHeight is called here with one argument, so it takes no flag like
                        // the station height.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176471), AppState.Formatting.FormatHeight(location.GpsPosition.Height), valueStyle, ResourceIds.GetInt(176475), (uint)ResourceIds.GetInt(176479), (uint)ResourceIds.GetInt(176483), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176487));
                    }
                    // Spacer row after the last geographic point row.
                    document.AddRow(ResourceIds.GetInt(176495) != 0, ResourceIds.GetInt(176499) != 0);
                    // The row holding the grid table title.
                    document.AddRow(ResourceIds.GetInt(176503) != 0, ResourceIds.GetInt(176507) != 0);
                    // The grid point table title.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176511), ColumnLabels.Labels[ResourceIds.GetInt(176515)], headerStyle, ResourceIds.GetInt(176519), (uint)ResourceIds.GetInt(176523), (uint)ResourceIds.GetInt(176527), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176531));
                    // The grid table header row.
                    document.AddRow(ResourceIds.GetInt(176535) != 0, ResourceIds.GetInt(176539) != 0);
                    // The empty first cell keeps the header five wide, matching the address,
                    // status, X, Y and Z cells of each row below.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176543), "", emptyStyle, ResourceIds.GetInt(176547), (uint)ResourceIds.GetInt(176551), (uint)ResourceIds.GetInt(176555), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176559));
                    // The heading over the status column.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176563), ColumnLabels.Labels[ResourceIds.GetInt(176567)], columnStyle, ResourceIds.GetInt(176571), (uint)ResourceIds.GetInt(176575), (uint)ResourceIds.GetInt(176579), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176583));
                    // The east heading comes from CoordinateOptions and sits over
                    // CartesianPosition.X.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176587), AppState.Formatting.CoordinateOptions.EastName, columnStyle, ResourceIds.GetInt(176591), (uint)ResourceIds.GetInt(176595), (uint)ResourceIds.GetInt(176599), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176603));
                    // The north heading sits over CartesianPosition.Y.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176607), AppState.Formatting.CoordinateOptions.NorthName, columnStyle, ResourceIds.GetInt(176611), (uint)ResourceIds.GetInt(176615), (uint)ResourceIds.GetInt(176619), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176623));
                    // The elevation heading sits over the optional Z cell.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176627), AppState.Formatting.CoordinateOptions.ElevName, columnStyle, ResourceIds.GetInt(176631), (uint)ResourceIds.GetInt(176635), (uint)ResourceIds.GetInt(176639), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176643));
                    // The start and step here come from lookups separate from the first loop's.
                    // The two tables line up point by point only while those values are the same.
                    for (int i = ResourceIds.GetInt(176647); i < AppState.LocalizationService.PointList.Count; i += ResourceIds.GetInt(176771)) {
                        // Indexed the same way as in the first loop.
                        location = AppState.LocalizationService.PointList.Items[i];
                        // The default status is reset for each point.
                        status = StringTable.GetString2(2689);
                        // These status rules must stay in step with the first loop so that the
                        // same point shows the same status in both tables.
                        if (location.IsValid && location.IsActive) {
                            // These ColumnLabels indices are separate lookups from the first
                            // loop's. Both sets must resolve to the same entries for the statuses
                            // to match.
                            status = ColumnLabels.Labels[ResourceIds.GetInt(176651)];
                        } else if (location.IsValid) {
                            // The status text for a point that is valid only.
                            status = ColumnLabels.Labels[ResourceIds.GetInt(176655)];
                        } else if (location.IsActive) {
                            // The status text for a point that is active only.
                            status = ColumnLabels.Labels[ResourceIds.GetInt(176659)];
                        }
                        // One grid row per visited point, holding five cells to match the header.
                        document.AddRow(ResourceIds.GetInt(176663) != 0, ResourceIds.GetInt(176667) != 0);
                        // The grid table identifies points by Address.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176671), location.Address, textStyle, ResourceIds.GetInt(176675), (uint)ResourceIds.GetInt(176679), (uint)ResourceIds.GetInt(176683), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176687));
                        // The status string chosen above.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176691), status, textStyle, ResourceIds.GetInt(176695), (uint)ResourceIds.GetInt(176699), (uint)ResourceIds.GetInt(176703), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176707));
                        // Control point X and Y use FormatDistanceAlt, while the station grid
                        // cells call a different Formatting method. The two tables can therefore
                        // show grid values differently.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176711), AppState.Formatting.FormatDistanceAlt(location.CartesianPosition.X), valueStyle, ResourceIds.GetInt(176715), (uint)ResourceIds.GetInt(176719), (uint)ResourceIds.GetInt(176723), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176727));
                        // Y is formatted the same way as X.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176731), AppState.Formatting.FormatDistanceAlt(location.CartesianPosition.Y), valueStyle, ResourceIds.GetInt(176735), (uint)ResourceIds.GetInt(176739), (uint)ResourceIds.GetInt(176743), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176747));
                        // As with the station height, a control point with no Z gets an empty
                        // cell here.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176751), location.CartesianPosition.Z.IsValue ? AppState.Formatting.FormatHeight(location.CartesianPosition.Z.Value) : "", valueStyle, ResourceIds.GetInt(176755), (uint)ResourceIds.GetInt(176759), (uint)ResourceIds.GetInt(176763), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176767));
                    }
                    // Spacer row after the last grid point row.
                    document.AddRow(ResourceIds.GetInt(176775) != 0, ResourceIds.GetInt(176779) != 0);
                    // The row holding the residual table title.
                    document.AddRow(ResourceIds.GetInt(176783) != 0, ResourceIds.GetInt(176787) != 0);
                    // The residual table title in headerStyle.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176791), ColumnLabels.Labels[ResourceIds.GetInt(176795)], headerStyle, ResourceIds.GetInt(176799), (uint)ResourceIds.GetInt(176803), (uint)ResourceIds.GetInt(176807), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176811));
                    // The residual table header row, three cells wide.
                    document.AddRow(ResourceIds.GetInt(176815) != 0, ResourceIds.GetInt(176819) != 0);
                    // An empty leading cell over the address column. The header is three cells
                    // wide, matching the address, accuracy and uncertainty written per row.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176823), "", textStyle, ResourceIds.GetInt(176827), (uint)ResourceIds.GetInt(176831), (uint)ResourceIds.GetInt(176835), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176839));
                    // The same table string is prefixed to both column labels.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176843), string.Concat(StringTable.GetString2(10289), ColumnLabels.Labels[ResourceIds.GetInt(176847)]), columnStyle, ResourceIds.GetInt(176851), (uint)ResourceIds.GetInt(176855), (uint)ResourceIds.GetInt(176859), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176863));
                    // The second column label, with the same StringTable prefix.
                    document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176867), string.Concat(StringTable.GetString2(10289), ColumnLabels.Labels[ResourceIds.GetInt(176871)]), columnStyle, ResourceIds.GetInt(176875), (uint)ResourceIds.GetInt(176879), (uint)ResourceIds.GetInt(176883), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176887));
                    // The third walk over the same list. It writes no status column, so each row
                    // holds three cells.
                    for (int i = ResourceIds.GetInt(176891); i < AppState.LocalizationService.PointList.Count; i += ResourceIds.GetInt(176963)) {
                        // The current point for the residual row.
                        location = AppState.LocalizationService.PointList.Items[i];
                        // One residual row per visited point.
                        document.AddRow(ResourceIds.GetInt(176895) != 0, ResourceIds.GetInt(176899) != 0);
                        // Rows are identified by Address, as in the grid table.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176903), location.Address, textStyle, ResourceIds.GetInt(176907), (uint)ResourceIds.GetInt(176911), (uint)ResourceIds.GetInt(176915), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176919));
                        // Accuracy goes through FormatName while uncertainty goes through
                        // FormatHeight, so the two columns can differ in units and precision.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176923), AppState.Formatting.FormatName(location.Accuracy), valueStyle, ResourceIds.GetInt(176927), (uint)ResourceIds.GetInt(176931), (uint)ResourceIds.GetInt(176935), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176939));
                        // Uncertainty is formatted with the one-argument FormatHeight and no
                        // validity check, unlike the Z cells above.
                        document.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(176943), AppState.Formatting.FormatHeight(location.Uncertainty), valueStyle, ResourceIds.GetInt(176947), (uint)ResourceIds.GetInt(176951), (uint)ResourceIds.GetInt(176955), (MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(176959));
                    }
                    // Empty row that closes the residual table within this mode.
                    document.AddRow(ResourceIds.GetInt(176967) != 0, ResourceIds.GetInt(176971) != 0);
                }
                // This closing row is added after every mode branch, including when no mode
                // matched.
                document.AddRow(ResourceIds.GetInt(176975) != 0, ResourceIds.GetInt(176979) != 0);
            } catch {
                // A bare throw passes the original exception on with its stack trace unchanged.
                throw;
            }
        }
    }
}
