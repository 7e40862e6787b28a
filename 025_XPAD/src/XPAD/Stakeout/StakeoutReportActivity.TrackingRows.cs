/*
 * Builds the tracking-stake part of the stakeout report from m_lstReportData, the Labels strings
 * and the shared report object. The list is read from its last entry to its first, and only
 * entries of type ElevationOnTrackingStake produce output. Before the first such entry, two header
 * rows are written once. Each entry then adds one row holding the point name, two plan coordinates
 * and three height values.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;

using MIRITIA.Report;
using XPAD.Survey;

namespace XPAD.Stakeout
{
	public partial class StakeoutReportActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
        #region Private methods

        /// <summary>
        /// Labels[0] must split on commas into at least four parts and Labels[1] into at least six,
        /// or the indexing below throws. If no entry matches, nothing is added, not even the
        /// headers.
        /// </summary>
        private void FillTrackingRows()
		{

			// Makes sure the two header rows are written only once, and only when at least one
			// matching entry exists.
			bool bFirstTime = true;
			string strValue, strValueZ, strValueZTarget, strValueZStaked;
			string[] arrTargetParts;
			StakeoutData data;
			ReportStyle fontNormalCenter = report.Data.Styles[(int)ReportStyleName.Header];
			ReportStyle fontNormalCenterBorder = report.Data.Styles[(int)ReportStyleName.Cell];
			ReportStyle fontNormalRight = report.Data.Styles[(int)ReportStyleName.Value];
			// Created once per call, before the loop, and reused by every header cell and
			// point-name cell that uses this style.
			ReportStyle fontHeader = report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Center, MIRITIA.Report.ReportStyle_VerticalAlignment.Center, Surveying.ResourceIds.GetInt(213367));
			// The reverse loop makes rows appear in the opposite order to the list. With an empty
			// list the body never runs.
			for (int i = m_lstReportData.Count - 1; i >= 0; i--)
			{
				data = m_lstReportData[i];				
				//Add cells depending the type of data
					if (data.ReportDataType == StakeoutDataType.ElevationOnTrackingStake)
					{
						if (bFirstTime) {
							// Part 0 titles the first column and parts 1 to 3 title the three
							// height columns. The two coordinate titles come from the formatting
							// options instead of the label.
							arrTargetParts = Labels[0].Split(',');
							report.AddRow(false, false);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[0], fontNormalCenterBorder);
							// Uses the same CoordOrderXY test as the data rows so that titles and
							// values stay aligned. X is shown under the East title and Y under the
							// North title.
							if (AppState.Formatting.CoordinateOptions.CoordOrderXY) {
								report.AddCell(MIRITIA.Report.ReportCellDataType.String, AppState.Formatting.CoordinateOptions.EastName, fontNormalCenter);
								report.AddCell(MIRITIA.Report.ReportCellDataType.String, AppState.Formatting.CoordinateOptions.NorthName, fontNormalCenter);
							} else {
								report.AddCell(MIRITIA.Report.ReportCellDataType.String, AppState.Formatting.CoordinateOptions.NorthName, fontNormalCenter);
								report.AddCell(MIRITIA.Report.ReportCellDataType.String, AppState.Formatting.CoordinateOptions.EastName, fontNormalCenter);
							}
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[1], fontNormalCenter);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[2], fontNormalCenter);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[3], fontNormalCenter);
							report.AddRow(false, false);
							// Unlike the first header row, this second row styles its first three
							// parts with fontHeader.
							arrTargetParts = Labels[1].Split(',');
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[0], fontHeader);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[1], fontHeader);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[2], fontHeader);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[3], fontNormalCenter);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[4], fontNormalCenter);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, arrTargetParts[5], fontNormalCenter);
							// Adds a seventh, empty cell, so this row has one cell more than the
							// first header row.
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, "");
							bFirstTime = false;
						}

						// The difference is staked minus target, so a positive value means the
						// staked point is above the target. For example, staked 101.25 and target
						// 100.00 give 1.25. A missing Z value is shown as "-----".
						strValueZTarget = (data.StakedPosition.Z.IsValue && data.TargetPosition.Z.IsValue) ? AppState.Formatting.FormatHeight(data.StakedPosition.Z.Value - data.TargetPosition.Z.Value, Surveying.ResourceIds.GetInt(213759) != 0) : "-----";
						// Each height is formatted on its own. A missing staked Z gives "-----"
						// here even when the target Z exists.
						strValueZStaked = data.StakedPosition.Z.IsValue ? AppState.Formatting.FormatHeight(data.StakedPosition.Z.Value, Surveying.ResourceIds.GetInt(213763) != 0) : "-----";
						strValueZ = data.TargetPosition.Z.IsValue ? AppState.Formatting.FormatHeight(data.TargetPosition.Z.Value, Surveying.ResourceIds.GetInt(213767) != 0) : "-----";
						report.AddRow(false, false);
						report.AddCell(MIRITIA.Report.ReportCellDataType.String, data.StakedPoint, fontHeader);						
						if (AppState.Formatting.CoordinateOptions.CoordOrderXY) {
							// Each coordinate uses its own resource flag, so X and Y can be
							// formatted differently.
							strValue = AppState.Formatting.FormatName(data.StakedPosition.X, Surveying.ResourceIds.GetInt(213799) != 0);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValue, fontNormalRight);
							strValue = AppState.Formatting.FormatName(data.StakedPosition.Y, Surveying.ResourceIds.GetInt(213823) != 0);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValue, fontNormalRight);
						} else {
							strValue = AppState.Formatting.FormatName(data.StakedPosition.Y, Surveying.ResourceIds.GetInt(213847) != 0);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValue, fontNormalRight);
							strValue = AppState.Formatting.FormatName(data.StakedPosition.X, Surveying.ResourceIds.GetInt(213871) != 0);
							report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValue, fontNormalRight);
						}
						// Written in the order difference, staked and target, which matches label
						// parts 1 to 3 of the first header row.
						report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValueZTarget, fontNormalRight);
						report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValueZStaked, fontNormalRight);
						report.AddCell(MIRITIA.Report.ReportCellDataType.String, strValueZ, fontNormalRight);
					}				
			}
		}	

        #endregion
    }
}
