/*
 * Builds the differences section of a stakeout report by walking the report data from its last
 * entry to its first. For each entry of type DATA_STAKEOUT it writes one row with the
 * staked-minus-target slope, station and offset and a height difference, and it writes two header
 * rows once, before the first such row. Everything goes through report.AddRow and AddCell, so the
 * report and its base styles must already exist.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Java.IO;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Report;
using System;
using XPAD;
using XPAD.Stakeout;
using XPAD.Survey;

namespace XPAD.Stakeout
{
	public partial class StakeoutReportActivity : BaseActivity, IOnBarListener
	{
		private void FillDifferenceRows()
		{
			var lblStyle = report.Data.Styles[(int)ReportStyleName.Header];
			var cellDataStyle = report.Data.Styles[(int)ReportStyleName.Cell];
			var cellValueStyle = report.Data.Styles[(int)ReportStyleName.Value];
			// Adds a new style that is right-aligned, vertically centred and red; it is used for
			// the second header row's first cell and for each row's first two cells.
			var cellValueGreenStyle = report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, System.Drawing.Color.Red);
			var isOddRow = true;

			// Walking backwards writes the rows in reverse list order.
			for (var i = this.m_lstReportData.Count - 1; i >= 0; i--)
			{
				var point = this.m_lstReportData[i];

				if (point.ReportDataType == Survey.StakeoutDataType.DATA_STAKEOUT ||
					point.ReportDataType == Survey.StakeoutDataType.DATA_STAKEOUT)
				{
					// isOddRow also marks whether the headers have been written: it stays true
					// only until the first matching point, so the headers appear once, or not at
					// all when no point matches.
					if (isOddRow)
					{
						// Labels[0] and Labels[1] must each split into at least six parts,
						// otherwise aux[5] throws IndexOutOfRangeException.
						var aux = Labels[0].Split(MIRITIA.Constants.SEP_CHAR);

						report.AddRow(isOddRow);
						report.AddCell(ReportCellDataType.String, aux[0], cellDataStyle);
						report.AddCell(ReportCellDataType.String, aux[1], cellDataStyle);
						report.AddCell(ReportCellDataType.String, aux[2], lblStyle);
						report.AddCell(ReportCellDataType.String, aux[3], lblStyle);
						report.AddCell(ReportCellDataType.String, aux[4], lblStyle);
						report.AddCell(ReportCellDataType.String, aux[5], lblStyle);

						aux = Labels[1].Split(MIRITIA.Constants.SEP_CHAR);
						report.AddRow(isOddRow, false);
						report.AddCell(ReportCellDataType.String, aux[0], cellValueGreenStyle);
						report.AddCell(ReportCellDataType.String, aux[1], cellDataStyle);
						report.AddCell(ReportCellDataType.String, aux[2], lblStyle);
						report.AddCell(ReportCellDataType.String, aux[3], lblStyle);
						report.AddCell(ReportCellDataType.String, aux[4], lblStyle);
						report.AddCell(ReportCellDataType.String, aux[5], lblStyle);

						isOddRow = false;
					}

					var sDltH = this.session.LineStore.FormatSlope(point.StakedSlope - point.TargetSlope, true);
					var sDltStation = this.session.LineStore.FormatStation(point.StakedStation - point.TargetStation, true);
					var sDltOffset = this.session.LineStore.FormatName(point.StakedOffset - point.TargetOffset, true);
					string sDltV;
					// Height difference is target minus staked, the reverse of the other three;
					// e.g. target Z 10.50 and staked Z 10.42 give +0.08.
					if (point.StakedPosition.Z.IsValue && point.TargetPosition.Z.IsValue)
					{
						sDltV = this.session.LineStore.FormatHeight((point.TargetPosition.Z.Value - point.StakedPosition.Z.Value), true);
					}
					else
					{
						sDltV = Helpers.res_get_string(XPADApp.M_STR_APPLICATION_NOT_AVAILABLE);
					}

					// Once the headers are written isOddRow is false, so every data row is added
					// with true.
					report.AddRow(!isOddRow);
					report.AddCell(ReportCellDataType.String, string.Empty, cellValueGreenStyle);
					report.AddCell(ReportCellDataType.String, point.StakedPoint, cellValueGreenStyle);
					report.AddCell(ReportCellDataType.String, sDltH, cellValueStyle);
					report.AddCell(ReportCellDataType.String, sDltStation, cellValueStyle);
					report.AddCell(ReportCellDataType.String, sDltOffset, cellValueStyle);

					if (sDltV == Helpers.res_get_string(XPADApp.M_STR_APPLICATION_NOT_AVAILABLE))
					{
						report.AddCell(ReportCellDataType.String, sDltV, cellValueStyle);
					}
					else
					{
						report.AddCell(ReportCellDataType.String, sDltV, cellValueStyle);
					}
				}
			}

			// The closing row is added only when at least one point row was written.
			if (!isOddRow)
			{
				report.AddRow(isOddRow, false);
			}
		}
	}
}
