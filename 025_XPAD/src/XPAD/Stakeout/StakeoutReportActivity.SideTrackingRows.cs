/*
 * Appends the side-tracking stakeout section to the shared report. It walks the collected stakeout
 * records from the end of the list to the start and keeps only those typed as
 * elevation-on-side-tracking stakes. Before the first such record it writes two header rows built
 * from the label strings; then each matching record becomes one data row with the staked point,
 * offset and height difference. A blank row closes the section, but only if something was written.
 * It relies on the report and its styles, the record list and the labels being set up before it is
 * called.
 */
using System;

using Android.App;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using XPAD.Survey;

using MIRITIA.Report;
using MIRITIA.Components;
using XPAD.ImportExport;
using Android.Widget;
using Android.Support.V4.View;
using Android.Content;

namespace XPAD.Stakeout
{
    public partial class StakeoutReportActivity : BaseActivity, IOnBarListener
    {
        private void FillSideTrackingRows()
        {
            String strTemp;
            // Stays true until the first matching record, so the header is written at most once;
            // it later tells whether a closing row is needed.
            Boolean blAddHeader = true;
            String[] strArrayTemp;

            // Styles are looked up by casting the style enum to an int, so the report's style list
            // must follow the enum's order.
            ReportStyle objHeaderStyle = report.Data.Styles[(int)ReportStyleName.Header];
            ReportStyle objDataStyle = report.Data.Styles[(int)ReportStyleName.Cell];

            // Counting down emits records in reverse list order, with the last-added record first.
            for (int i = m_lstReportData.Count - 1; i >= 0; i--)
            {
                StakeoutData objData = m_lstReportData[i];

                // Records of any other type are skipped, so with no match the method adds nothing
                // to the report.
                if (objData.ReportDataType == StakeoutDataType.ElevationOnSideTrackingStake ||
                    objData.ReportDataType == StakeoutDataType.ElevationOnSideTrackingStake ||
                    objData.ReportDataType == StakeoutDataType.ElevationOnSideTrackingStake)
                {
                    if (blAddHeader == true)
                    {
                        strTemp = Labels[0];
                        // Each label splits on ';' and must give at least four parts, or the
                        // indexing below throws; for "A;B;C;D", A and B get the data style and C
                        // and D the header style.
                        strArrayTemp = strTemp.Split(new Char[] { ';' });
                        report.AddRow();

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[0], objDataStyle, "02",
                            1, 1, ReportCellBorder.All);

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[1], objDataStyle, "03",
                            1, 1, ReportCellBorder.All);

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[2], objHeaderStyle, "04",
                            1, 1, ReportCellBorder.All);

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[3], objHeaderStyle, "05",
                            1, 1, ReportCellBorder.All);

                        strTemp = Labels[1];
                        strArrayTemp = strTemp.Split(new Char[] { ';' });
                        report.AddRow();

                        // This cell has no style or border, unlike the other header cells.
                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[0]);

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[1], objDataStyle, "06",
                            1, 1, ReportCellBorder.All);

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[2], objHeaderStyle, "07",
                            1, 1, ReportCellBorder.All);

                        report.AddCell(
                            ReportCellDataType.String,
                            strArrayTemp[3], objHeaderStyle, "08",
                            1, 1, ReportCellBorder.All);

                        blAddHeader = false;
                    }

                    String strOffset = AppState.Formatting.
                                        FormatName(
                                            objData.StakedOffset);

                    String strStackingHeight;

                    // A height is computed only when both elevations hold values; with a target Z
                    // of 10.50 and a staked Z of 10.20, FormatHeight receives 0.30.
                    if (objData.StakedPosition.Z.IsValue == true &&
                        objData.TargetPosition.Z.IsValue == true)
                    {
                        strStackingHeight = AppState.Formatting.
                                            FormatHeight(
                                                objData.TargetPosition.Z.Value -
                                                objData.StakedPosition.Z.Value);
                    }
                    else
                    {
                        // Without both elevations the localized not-available text is shown
                        // instead of a number.
                        strStackingHeight = Helpers.res_get_string(
                             XPADApp.M_STR_APPLICATION_NOT_AVAILABLE);
                    }

                    // The leading empty cell shifts the values right so they sit under the second
                    // to fourth header columns.
                    report.AddRow();

                    // Empty Cell.
                    report.AddCell(
                        ReportCellDataType.String,
                        "");

                    report.AddCell(
                        ReportCellDataType.String,
                        objData.StakedPoint);

                    report.AddCell(
                        ReportCellDataType.String,
                        strOffset);

                    if (strStackingHeight == Helpers.res_get_string(
                             XPADApp.M_STR_APPLICATION_NOT_AVAILABLE))
                    {
                        report.AddCell(
                            ReportCellDataType.String,
                            strStackingHeight);
                    }
                    else
                    {
                        report.AddCell(
                            ReportCellDataType.String,
                            strStackingHeight);
                    }
                }
            }

            // The closing blank row is added only after at least one record was written,
            // separating this section from what follows.
            if (blAddHeader == false)
            {
                report.AddRow();
            }
        }
    }
}
