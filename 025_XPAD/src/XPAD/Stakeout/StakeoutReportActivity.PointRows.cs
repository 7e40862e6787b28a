/*
 * Builds the point section of a stakeout report by appending rows and cells to the shared report
 * object. It reads each entry of m_lstReportData and uses only those whose ReportDataType is
 * PointStake. While a flag loaded before the loop is set, a point entry first writes header rows
 * ahead of its own data row; the flag is then reloaded, and its final state decides whether one
 * closing row is appended after the loop. The breakPointPointMode argument picks one of two
 * layouts: a wide one with staked and target coordinates, heights and per-axis differences, or a
 * compact one with point names, a horizontal distance and a height difference. In the wide layout,
 * both header and data rows order their coordinate columns by CoordinateOptions.CoordOrderXY, so
 * the columns stay aligned.
 */
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Report;
using Surveying;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    public partial class StakeoutReportActivity : BaseActivity, IOnBarListener
    {    

        /// <summary>
        /// Appends header and data rows for point stakeout entries to report. It reads
        /// m_lstReportData, Labels and AppState.Formatting, and adds one style to the report. No
        /// rows are added for entries of any other ReportDataType, and nothing is returned.
        /// breakPointPointMode picks the layout for every row, headers included, so one call never
        /// mixes the two layouts.
        /// </summary>
        private void FillPointRows(bool breakPointPointMode)
        {
            // The three styles are looked up from report.Data.Styles, so the report must already
            // hold styles at these indexes before this method runs. Each later cell uses one of
            // them to set its look.
            ReportStyle TstyleNormal = report.Data.Styles[ResourceIds.GetInt(210831)];
            ReportStyle TstyleTitle = report.Data.Styles[ResourceIds.GetInt(210835)];
            ReportStyle TstyleSmall = report.Data.Styles[ResourceIds.GetInt(210839)];

            // Unlike the three styles above, this one is created here and added to the report on
            // every call. It is used for the blank header cells and also for the staked and target
            // point name cells in the wide layout.
            ReportStyle StyleEmptyCell = report.AddStyle((ReportStyle_HorizontalAlignment)ResourceIds.GetInt(210843), (ReportStyle_VerticalAlignment)ResourceIds.GetInt(210847), ResourceIds.GetInt(210851));

            // This flag decides whether the next point entry writes a header first. Its starting
            // value comes from a resource value. If m_lstReportData has no PointStake entries, the
            // flag keeps this starting value and alone decides the closing row after the loop.
            bool is_staked_empty = (byte)ResourceIds.GetInt(210855) != 0;

            // Both the start index and the step come from resource values, so which entries are
            // visited depends on them. Count is read on each pass, which keeps the bound right for
            // the current list.
            for (int index_data = ResourceIds.GetInt(210859); index_data < m_lstReportData.Count; index_data += ResourceIds.GetInt(211975))
            {

                XPAD.Survey.StakeoutData StakeOut = m_lstReportData[index_data];

                // Only PointStake entries produce output. Every other entry type is skipped
                // without changing the header flag.
                if (StakeOut.ReportDataType == XPAD.Survey.StakeoutDataType.PointStake)
                {
                    // The header rows are written inside this block, just before the data row of
                    // the entry that finds the flag set. That way they sit directly above the
                    // first data row they label.
                    if (is_staked_empty)
                    {

                        // The wide header has two rows. The first holds three title labels, each
                        // followed by blank cells in StyleEmptyCell. The second holds the
                        // coordinate and elevation column names for each group.
                        if (breakPointPointMode)
                        {
                            // Each row is opened with AddRow, and the AddCell calls that follow
                            // fill it in order. Cell position is given by call order alone, so
                            // adding, removing or reordering any call shifts every column after
                            // it.
                            report.AddRow(ResourceIds.GetInt(210863) != 0, ResourceIds.GetInt(210867) != 0);
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210871), Labels[ResourceIds.GetInt(210875)], TstyleTitle, ResourceIds.GetInt(210879), (uint)ResourceIds.GetInt(210883), (uint)ResourceIds.GetInt(210887), (ReportCellBorder)ResourceIds.GetInt(210891));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210895), "", StyleEmptyCell, ResourceIds.GetInt(210899), (uint)ResourceIds.GetInt(210903), (uint)ResourceIds.GetInt(210907), (ReportCellBorder)ResourceIds.GetInt(210911));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210915), "", StyleEmptyCell, ResourceIds.GetInt(210919), (uint)ResourceIds.GetInt(210923), (uint)ResourceIds.GetInt(210927), (ReportCellBorder)ResourceIds.GetInt(210931));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210935), "", StyleEmptyCell, ResourceIds.GetInt(210939), (uint)ResourceIds.GetInt(210943), (uint)ResourceIds.GetInt(210947), (ReportCellBorder)ResourceIds.GetInt(210951));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210955), Labels[ResourceIds.GetInt(210959)], TstyleTitle, ResourceIds.GetInt(210963), (uint)ResourceIds.GetInt(210967), (uint)ResourceIds.GetInt(210971), (ReportCellBorder)ResourceIds.GetInt(210975));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210979), "", StyleEmptyCell, ResourceIds.GetInt(210983), (uint)ResourceIds.GetInt(210987), (uint)ResourceIds.GetInt(210991), (ReportCellBorder)ResourceIds.GetInt(210995));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(210999), "", StyleEmptyCell, ResourceIds.GetInt(211003), (uint)ResourceIds.GetInt(211007), (uint)ResourceIds.GetInt(211011), (ReportCellBorder)ResourceIds.GetInt(211015));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211019), "", StyleEmptyCell, ResourceIds.GetInt(211023), (uint)ResourceIds.GetInt(211027), (uint)ResourceIds.GetInt(211031), (ReportCellBorder)ResourceIds.GetInt(211035));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211039), Labels[ResourceIds.GetInt(211043)], TstyleTitle, ResourceIds.GetInt(211047), (uint)ResourceIds.GetInt(211051), (uint)ResourceIds.GetInt(211055), (ReportCellBorder)ResourceIds.GetInt(211059));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211063), "", StyleEmptyCell, ResourceIds.GetInt(211067), (uint)ResourceIds.GetInt(211071), (uint)ResourceIds.GetInt(211075), (ReportCellBorder)ResourceIds.GetInt(211079));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211083), "", StyleEmptyCell, ResourceIds.GetInt(211087), (uint)ResourceIds.GetInt(211091), (uint)ResourceIds.GetInt(211095), (ReportCellBorder)ResourceIds.GetInt(211099));

                            // This second header row is filled by the loop below. Its cells must
                            // line up with the staked, target and difference groups written in
                            // each wide data row.
                            report.AddRow(ResourceIds.GetInt(211103) != 0, ResourceIds.GetInt(211107) != 0);
                            // Each pass adds one group of column names. The start, bound and step
                            // of the loop all come from resource values, so the number of groups
                            // depends on them.
                            for (int column = ResourceIds.GetInt(211111); column <= ResourceIds.GetInt(211247); column += ResourceIds.GetInt(211243))
                            {
                                // The title label cell is added only on passes whose column is
                                // below this threshold. Later passes add just the name cells, so
                                // the row's length depends on where the threshold falls.
                                if (column < ResourceIds.GetInt(211115))
                                {
                                    report.AddCell((ReportCellDataType)ResourceIds.GetInt(211119), Labels[ResourceIds.GetInt(211123)], TstyleTitle, ResourceIds.GetInt(211127), (uint)ResourceIds.GetInt(211131), (uint)ResourceIds.GetInt(211135), (ReportCellBorder)ResourceIds.GetInt(211139));
                                }

                                // This order must match the CoordOrderXY checks in the data row
                                // below. If it does not, the East and North headings sit above the
                                // wrong values.
                                if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                                {
                                    report.AddCell((ReportCellDataType)ResourceIds.GetInt(211143), AppState.Formatting.CoordinateOptions.EastName, TstyleNormal, ResourceIds.GetInt(211147), (uint)ResourceIds.GetInt(211151), (uint)ResourceIds.GetInt(211155), (ReportCellBorder)ResourceIds.GetInt(211159));
                                    report.AddCell((ReportCellDataType)ResourceIds.GetInt(211163), AppState.Formatting.CoordinateOptions.NorthName, TstyleNormal, ResourceIds.GetInt(211167), (uint)ResourceIds.GetInt(211171), (uint)ResourceIds.GetInt(211175), (ReportCellBorder)ResourceIds.GetInt(211179));
                                }
                                else
                                {
                                    report.AddCell((ReportCellDataType)ResourceIds.GetInt(211183), AppState.Formatting.CoordinateOptions.NorthName, TstyleNormal, ResourceIds.GetInt(211187), (uint)ResourceIds.GetInt(211191), (uint)ResourceIds.GetInt(211195), (ReportCellBorder)ResourceIds.GetInt(211199));
                                    report.AddCell((ReportCellDataType)ResourceIds.GetInt(211203), AppState.Formatting.CoordinateOptions.EastName, TstyleNormal, ResourceIds.GetInt(211207), (uint)ResourceIds.GetInt(211211), (uint)ResourceIds.GetInt(211215), (ReportCellBorder)ResourceIds.GetInt(211219));
                                }
                                // The elevation name is added on every pass, whatever the
                                // coordinate order. The data row likewise always adds a height
                                // cell, blank or filled, for the staked and target groups.
                                report.AddCell((ReportCellDataType)ResourceIds.GetInt(211223), AppState.Formatting.CoordinateOptions.ElevName, TstyleNormal, ResourceIds.GetInt(211227), (uint)ResourceIds.GetInt(211231), (uint)ResourceIds.GetInt(211235), (ReportCellBorder)ResourceIds.GetInt(211239));
                            }
                        }
                        else
                        {

                            // The compact header text is one Labels entry split into fields on a
                            // single separator character. The label must split into enough parts
                            // for every index read below, since fewer parts makes the array access
                            // throw IndexOutOfRangeException.
                            string headerLabel = Labels[ResourceIds.GetInt(211251)];
                            char[] separators_1 = new char[ResourceIds.GetInt(211255)];
                            separators_1[ResourceIds.GetInt(211259)] = (char)ResourceIds.GetInt(211263);
                            string[] Fields_1 = headerLabel.Split(separators_1);
                            report.AddRow(ResourceIds.GetInt(211267) != 0, ResourceIds.GetInt(211271) != 0);

                            // Only the first field takes the title style; the next four use the
                            // normal style. The five cells together form the first compact header
                            // row.
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211275), Fields_1[ResourceIds.GetInt(211279)], TstyleTitle, ResourceIds.GetInt(211283), (uint)ResourceIds.GetInt(211287), (uint)ResourceIds.GetInt(211291), (ReportCellBorder)ResourceIds.GetInt(211295));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211299), Fields_1[ResourceIds.GetInt(211303)], TstyleNormal, ResourceIds.GetInt(211307), (uint)ResourceIds.GetInt(211311), (uint)ResourceIds.GetInt(211315), (ReportCellBorder)ResourceIds.GetInt(211319));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211323), Fields_1[ResourceIds.GetInt(211327)], TstyleNormal, ResourceIds.GetInt(211331), (uint)ResourceIds.GetInt(211335), (uint)ResourceIds.GetInt(211339), (ReportCellBorder)ResourceIds.GetInt(211343));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211347), Fields_1[ResourceIds.GetInt(211351)], TstyleNormal, ResourceIds.GetInt(211355), (uint)ResourceIds.GetInt(211359), (uint)ResourceIds.GetInt(211363), (ReportCellBorder)ResourceIds.GetInt(211367));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211371), Fields_1[ResourceIds.GetInt(211375)], TstyleNormal, ResourceIds.GetInt(211379), (uint)ResourceIds.GetInt(211383), (uint)ResourceIds.GetInt(211387), (ReportCellBorder)ResourceIds.GetInt(211391));

                            // A second Labels entry is split the same way to give the second
                            // header row. It carries the same rule: it needs as many parts as the
                            // indexes read from Fields_2.
                            string displayLabel = Labels[ResourceIds.GetInt(211395)];
                            char[] separators_2 = new char[ResourceIds.GetInt(211399)];
                            separators_2[ResourceIds.GetInt(211403)] = (char)ResourceIds.GetInt(211407);
                            string[] Fields_2 = displayLabel.Split(separators_2);
                            report.AddRow(ResourceIds.GetInt(211411) != 0, ResourceIds.GetInt(211415) != 0);
                            // This first cell uses the two-argument AddCell overload with no
                            // style, span or border. The four cells after it give those values
                            // explicitly.
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211419), Fields_2[ResourceIds.GetInt(211423)]);
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211427), Fields_2[ResourceIds.GetInt(211431)], TstyleNormal, ResourceIds.GetInt(211435), (uint)ResourceIds.GetInt(211439), (uint)ResourceIds.GetInt(211443), (ReportCellBorder)ResourceIds.GetInt(211447));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211451), Fields_2[ResourceIds.GetInt(211455)], TstyleNormal, ResourceIds.GetInt(211459), (uint)ResourceIds.GetInt(211463), (uint)ResourceIds.GetInt(211467), (ReportCellBorder)ResourceIds.GetInt(211471));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211475), Fields_2[ResourceIds.GetInt(211479)], TstyleNormal, ResourceIds.GetInt(211483), (uint)ResourceIds.GetInt(211487), (uint)ResourceIds.GetInt(211491), (ReportCellBorder)ResourceIds.GetInt(211495));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211499), Fields_2[ResourceIds.GetInt(211503)], TstyleNormal, ResourceIds.GetInt(211507), (uint)ResourceIds.GetInt(211511), (uint)ResourceIds.GetInt(211515), (ReportCellBorder)ResourceIds.GetInt(211519));

                        }


                        // The flag is reloaded from a resource value right after the header is
                        // written. A nonzero value would make the next point entry write the
                        // header again, and a zero value means the header appears once.
                        is_staked_empty = (byte)ResourceIds.GetInt(211523) != 0;
                    }



                    // This check is separate from the header block, so every point entry writes a
                    // data row in the chosen layout, whether or not a header was just added.
                    if (breakPointPointMode)
                    {
                        // A wide data row holds the staked point name, its coordinates and height,
                        // then the target point name, its coordinates and height, then the
                        // target-minus-staked differences.
                        report.AddRow(ResourceIds.GetInt(211527) != 0, ResourceIds.GetInt(211531) != 0);

                        // The point name cell uses StyleEmptyCell, the same style as the blank
                        // header cells, and not one of the three looked-up styles.
                        report.AddCell((ReportCellDataType)ResourceIds.GetInt(211535), StakeOut.StakedPoint, StyleEmptyCell, ResourceIds.GetInt(211539), (uint)ResourceIds.GetInt(211543), (uint)ResourceIds.GetInt(211547), (ReportCellBorder)ResourceIds.GetInt(211551));

                        // The coordinates are formatted through FormatAngle and placed in the same
                        // order as the header names. With CoordOrderXY set, X comes first, and
                        // otherwise Y comes first.
                        if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211555), AppState.Formatting.FormatAngle(StakeOut.StakedPosition.X, ResourceIds.GetInt(211559) != 0), TstyleSmall, ResourceIds.GetInt(211563), (uint)ResourceIds.GetInt(211567), (uint)ResourceIds.GetInt(211571), (ReportCellBorder)ResourceIds.GetInt(211575));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211579), AppState.Formatting.FormatAngle(StakeOut.StakedPosition.Y, ResourceIds.GetInt(211583) != 0), TstyleSmall, ResourceIds.GetInt(211587), (uint)ResourceIds.GetInt(211591), (uint)ResourceIds.GetInt(211595), (ReportCellBorder)ResourceIds.GetInt(211599));
                        }
                        else
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211603), AppState.Formatting.FormatAngle(StakeOut.StakedPosition.Y, ResourceIds.GetInt(211607) != 0), TstyleSmall, ResourceIds.GetInt(211611), (uint)ResourceIds.GetInt(211615), (uint)ResourceIds.GetInt(211619), (ReportCellBorder)ResourceIds.GetInt(211623));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211627), AppState.Formatting.FormatAngle(StakeOut.StakedPosition.X, ResourceIds.GetInt(211631) != 0), TstyleSmall, ResourceIds.GetInt(211635), (uint)ResourceIds.GetInt(211639), (uint)ResourceIds.GetInt(211643), (ReportCellBorder)ResourceIds.GetInt(211647));
                        }

                        // A height cell holds the value when Z has one. When it does not, an empty
                        // cell keeps the later cells in line with the header.
                        if (StakeOut.StakedPosition.Z.IsValue)
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211651), AppState.Formatting.FormatHeight(StakeOut.StakedPosition.Z.Value, ResourceIds.GetInt(211655) != 0), TstyleSmall, ResourceIds.GetInt(211659), (uint)ResourceIds.GetInt(211663), (uint)ResourceIds.GetInt(211667), (ReportCellBorder)ResourceIds.GetInt(211671));
                        }
                        else
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211651), "", TstyleSmall, ResourceIds.GetInt(211659), (uint)ResourceIds.GetInt(211663), (uint)ResourceIds.GetInt(211667), (ReportCellBorder)ResourceIds.GetInt(211671));
                        }


                        // The target group repeats the staked group's pattern: name, two
                        // coordinates in CoordOrderXY order, then a height or a blank cell.
                        report.AddCell((ReportCellDataType)ResourceIds.GetInt(211675), StakeOut.TargetPoint, StyleEmptyCell, ResourceIds.GetInt(211679), (uint)ResourceIds.GetInt(211683), (uint)ResourceIds.GetInt(211687), (ReportCellBorder)ResourceIds.GetInt(211691));
                        if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211695), AppState.Formatting.FormatAngle(StakeOut.TargetPosition.X, ResourceIds.GetInt(211699) != 0), TstyleSmall, ResourceIds.GetInt(211703), (uint)ResourceIds.GetInt(211707), (uint)ResourceIds.GetInt(211711), (ReportCellBorder)ResourceIds.GetInt(211715));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211719), AppState.Formatting.FormatAngle(StakeOut.TargetPosition.Y, ResourceIds.GetInt(211723) != 0), TstyleSmall, ResourceIds.GetInt(211727), (uint)ResourceIds.GetInt(211731), (uint)ResourceIds.GetInt(211735), (ReportCellBorder)ResourceIds.GetInt(211739));
                        }
                        else
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211743), AppState.Formatting.FormatAngle(StakeOut.TargetPosition.Y, ResourceIds.GetInt(211747) != 0), TstyleSmall, ResourceIds.GetInt(211751), (uint)ResourceIds.GetInt(211755), (uint)ResourceIds.GetInt(211759), (ReportCellBorder)ResourceIds.GetInt(211763));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211767), AppState.Formatting.FormatAngle(StakeOut.TargetPosition.X, ResourceIds.GetInt(211771) != 0), TstyleSmall, ResourceIds.GetInt(211775), (uint)ResourceIds.GetInt(211779), (uint)ResourceIds.GetInt(211783), (ReportCellBorder)ResourceIds.GetInt(211787));
                        }

                        // This height cell depends only on the target Z. A target with no Z value
                        // still gets a blank cell, just as the staked height does.
                        if (StakeOut.TargetPosition.Z.IsValue)
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211791), AppState.Formatting.FormatHeight(StakeOut.TargetPosition.Z.Value, ResourceIds.GetInt(211795) != 0), TstyleSmall, ResourceIds.GetInt(211799), (uint)ResourceIds.GetInt(211803), (uint)ResourceIds.GetInt(211807), (ReportCellBorder)ResourceIds.GetInt(211811));
                        }
                        else
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211791), "", TstyleSmall, ResourceIds.GetInt(211799), (uint)ResourceIds.GetInt(211803), (uint)ResourceIds.GetInt(211807), (ReportCellBorder)ResourceIds.GetInt(211811));
                        }

                        // The differences are target minus staked, so a positive value means the
                        // target lies further along that axis. For example, a target X of 105.20
                        // and a staked X of 105.00 pass 0.20 to FormatName.
                        if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211815), AppState.Formatting.FormatName(StakeOut.TargetPosition.X - StakeOut.StakedPosition.X, ResourceIds.GetInt(211819) != 0), TstyleSmall, ResourceIds.GetInt(211823), (uint)ResourceIds.GetInt(211827), (uint)ResourceIds.GetInt(211831), (ReportCellBorder)ResourceIds.GetInt(211835));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211839), AppState.Formatting.FormatName(StakeOut.TargetPosition.Y - StakeOut.StakedPosition.Y, ResourceIds.GetInt(211843) != 0), TstyleSmall, ResourceIds.GetInt(211847), (uint)ResourceIds.GetInt(211851), (uint)ResourceIds.GetInt(211855), (ReportCellBorder)ResourceIds.GetInt(211859));
                        }
                        else
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211863), AppState.Formatting.FormatName(StakeOut.TargetPosition.Y - StakeOut.StakedPosition.Y, ResourceIds.GetInt(211867) != 0), TstyleSmall, ResourceIds.GetInt(211871), (uint)ResourceIds.GetInt(211875), (uint)ResourceIds.GetInt(211879), (ReportCellBorder)ResourceIds.GetInt(211883));
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211887), AppState.Formatting.FormatName(StakeOut.TargetPosition.X - StakeOut.StakedPosition.X, ResourceIds.GetInt(211891) != 0), TstyleSmall, ResourceIds.GetInt(211895), (uint)ResourceIds.GetInt(211899), (uint)ResourceIds.GetInt(211903), (ReportCellBorder)ResourceIds.GetInt(211907));
                        }

                        // The height difference cell is added only when both Z values are present.
                        // With either one missing, no cell is added at all, so this row ends one
                        // cell earlier than rows that have both heights.
                        if (StakeOut.TargetPosition.Z.IsValue && StakeOut.StakedPosition.Z.IsValue)
                        {

                            // For example, a target Z of 12.50 and a staked Z of 12.35 pass 0.15
                            // to FormatHeight.
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211911), AppState.Formatting.FormatHeight(StakeOut.TargetPosition.Z.Value - StakeOut.StakedPosition.Z.Value, ResourceIds.GetInt(211915) != 0), TstyleSmall, ResourceIds.GetInt(211919), (uint)ResourceIds.GetInt(211923), (uint)ResourceIds.GetInt(211927), (ReportCellBorder)ResourceIds.GetInt(211931));
                        }
                    }
                    else
                    {
                        // The compact layout works out its horizontal offset from the staked and
                        // target positions with Distance2D. It is formatted through FormatName,
                        // like the per-axis differences in the wide layout.
                        string sTemp, sHZDist = AppState.Formatting.FormatName(MIRITIA.Core.Maths.Distance2D(StakeOut.StakedPosition, StakeOut.TargetPosition), ResourceIds.GetInt(211935) != 0);

                        // The height difference uses the same target-minus-staked order as the
                        // wide layout. When either Z has no value, sTemp takes the StringTable
                        // text with id 6750 instead.
                        if (StakeOut.StakedPosition.Z.IsValue && StakeOut.TargetPosition.Z.IsValue)
                            sTemp = AppState.Formatting.FormatHeight(StakeOut.TargetPosition.Z.Value - StakeOut.StakedPosition.Z.Value, ResourceIds.GetInt(211939) != 0);
                        else
                            sTemp = StringTable.GetString2(6750);

                        // A compact data row has five cells: an empty leading cell, the staked
                        // point name, the target point name, the horizontal distance and the
                        // height text. This matches the five-cell header rows.
                        report.AddRow(ResourceIds.GetInt(211943) != 0, ResourceIds.GetInt(211947) != 0);
                        report.AddCell((ReportCellDataType)ResourceIds.GetInt(211951), "");
                        report.AddCell((ReportCellDataType)ResourceIds.GetInt(211955), StakeOut.StakedPoint);
                        report.AddCell((ReportCellDataType)ResourceIds.GetInt(211959), StakeOut.TargetPoint);
                        report.AddCell((ReportCellDataType)ResourceIds.GetInt(211963), sHZDist);
                        // The branch is chosen by comparing sTemp with the same StringTable text
                        // it was given when a Z was missing. Both branches add sTemp, but each
                        // passes a cell data type from a different resource value.
                        if (sTemp == StringTable.GetString2(6750))
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211967), sTemp);
                        }
                        else
                        {
                            report.AddCell((ReportCellDataType)ResourceIds.GetInt(211971), sTemp);
                        }
                    }
                }
            }
            // After the loop, one extra row is opened only when the flag is clear. This covers
            // both a header that was written and then cleared, and a flag that started clear with
            // no point entries to change it.
            if (!is_staked_empty)
            {
                report.AddRow(ResourceIds.GetInt(211979) != 0, ResourceIds.GetInt(211983) != 0);
            }
        }

    }
}
