/*
 * Builds the job header block of a survey report by appending rows and cells to an XPADReport. It
 * adds a heading row, then three label-and-value rows for the survey file's name, its last write
 * time and the volume store owner, and finally a closing row. Every row flag, cell data type,
 * span, size and border argument, and every style key, is read from Surveying.ConstantTable, so
 * the layout is set there rather than here. Labels come from SurveyActivity.PageTitles and values
 * from surveyConfig, which must already hold a file path and a volume store when this runs.
 */
using System;
using System.IO;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Core;
using MIRITIA.Report;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment,
        IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// Only appends to the report, so it must be called at the point where the header block
        /// belongs. The cells added after each AddRow call make up that row.
        /// </summary>
        private void WriteJobHeader(XPADReport report)
        {
            // All style lookups happen before any row is added, so every key must already exist in
            // report.Data.Styles. The heading uses its own style, and each label/value row pairs
            // one left-styled label cell with one right-styled value cell.
            ReportStyle style_headerFooter = report.Data.Styles[Surveying.ConstantTable.GetInt(173791)];
            _ = report.Data.Styles[Surveying.ConstantTable.GetInt(173795)];
            ReportStyle style_headerFooterLeft = report.Data.Styles[Surveying.ConstantTable.GetInt(173799)];
            ReportStyle style_headerFooterRight = report.Data.Styles[Surveying.ConstantTable.GetInt(173803)];

            // Opens the heading row, which gets a single page-title cell and no value cell.
            report.AddRow(Surveying.ConstantTable.GetInt(173807) != 0, Surveying.ConstantTable.GetInt(173811) != 0);
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173815),
                           SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(173819)],
                           style_headerFooter, Surveying.ConstantTable.GetInt(173823),
                           (uint)Surveying.ConstantTable.GetInt(173827), (uint)Surveying.ConstantTable.GetInt(173831),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173835));

            // Each label is a page title with a looked-up string appended, and the same pattern
            // repeats in the rows below. The value cell that follows holds the file name with its
            // directory and extension removed, so folder/site.job gives site.
            report.AddRow(Surveying.ConstantTable.GetInt(173839) != 0, Surveying.ConstantTable.GetInt(173843) != 0);
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173847),
                           SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(173851)] + Surveying.StringLookup.GetString2(5410),
                           style_headerFooterLeft, Surveying.ConstantTable.GetInt(173855),
                           (uint)Surveying.ConstantTable.GetInt(173859), (uint)Surveying.ConstantTable.GetInt(173863),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173867));

            // Table name
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173871),
                           Path.GetFileNameWithoutExtension(surveyConfig.FilePath),
                           style_headerFooterRight, Surveying.ConstantTable.GetInt(173875),
                           (uint)Surveying.ConstantTable.GetInt(173879), (uint)Surveying.ConstantTable.GetInt(173883),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173887));

            // Last edit date and time
            DateTime dt = File.GetLastWriteTime(surveyConfig.FilePath);
            // The time shown is read from the file system when the report is written, not from the
            // survey data.
            report.AddRow(Surveying.ConstantTable.GetInt(173891) != 0, Surveying.ConstantTable.GetInt(173895) != 0);
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173899),
                           SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(173903)] + Surveying.StringLookup.GetString2(5410),
                           style_headerFooterLeft, Surveying.ConstantTable.GetInt(173907),
                           (uint)Surveying.ConstantTable.GetInt(173911), (uint)Surveying.ConstantTable.GetInt(173915),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173919));
            // Date and time are formatted separately by Common and joined with a looked-up string
            // into a single value cell.
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173923),
                           Common.DateToStringLong(dt) + Surveying.StringLookup.GetString2(435) +
                           Common.TimeToStringLong(dt),
                           style_headerFooterRight, Surveying.ConstantTable.GetInt(173927),
                           (uint)Surveying.ConstantTable.GetInt(173931), (uint)Surveying.ConstantTable.GetInt(173935),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173939));

            report.AddRow(Surveying.ConstantTable.GetInt(173943) != 0, Surveying.ConstantTable.GetInt(173947) != 0);
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173951),
                           SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(173955)] + Surveying.StringLookup.GetString2(5410),
                           style_headerFooterLeft, Surveying.ConstantTable.GetInt(173959),
                           (uint)Surveying.ConstantTable.GetInt(173963), (uint)Surveying.ConstantTable.GetInt(173967),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173971));
            // Shows the owner exactly as stored on surveyConfig.VolumeStore.
            report.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(173975),
                           surveyConfig.VolumeStore.Owner,
                           style_headerFooterRight, Surveying.ConstantTable.GetInt(173979),
                           (uint)Surveying.ConstantTable.GetInt(173983), (uint)Surveying.ConstantTable.GetInt(173987),
                           (ReportCellBorder)Surveying.ConstantTable.GetInt(173991));

            // Closes the block with a row that gets no cells, leaving an empty row before whatever
            // the report adds next.
            report.AddRow(Surveying.ConstantTable.GetInt(173995) != 0, Surveying.ConstantTable.GetInt(173999) != 0);
        }
    }
}
