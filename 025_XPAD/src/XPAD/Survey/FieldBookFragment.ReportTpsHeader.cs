/*
 * Writes the header block of the TPS field book report into the given XPADReport. It looks up the
 * report styles by index, adds a leading row, then a title row with one cell, and then a header
 * row of fourteen column labels. Most labels come from the survey activity's page titles. The
 * coordinate labels come from the coordinate formatting options, with their order set by the
 * east/north display setting. The calls are ordered so that each group of AddCell calls comes
 * right after the AddRow it follows, so the cells and their rows line up.
 */
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Report;

namespace XPAD.Survey
{
    using Surveying;

    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        #region Drawing_FieldBook

        /// <summary>
        /// Appends rows and cells to pReport and returns nothing. Every index it reads from
        /// pReport.Data.Styles and SurveyActivity.PageTitles has to exist in those collections, or
        /// the indexer lookups fail before or partway through the header.
        /// </summary>
        private void WriteTpsHeader(XPADReport pReport)
        {
            // Each style is taken from the report's own style collection by an integer index, so
            // the header looks the same as the rest of the report that shares those styles.
            ReportStyle rsTitle = pReport.Data.Styles[ConstantTable.GetInt(182215)];
            ReportStyle rsHeaderFirst = pReport.Data.Styles[ConstantTable.GetInt(182219)];
            ReportStyle rsHeaderSelRow = pReport.Data.Styles[ConstantTable.GetInt(182223)];
            ReportStyle rsHeader = pReport.Data.Styles[ConstantTable.GetInt(182227)];
            ReportStyle rsHeaderCont = pReport.Data.Styles[ConstantTable.GetInt(182231)];

            // AddRow takes two boolean flags, each built by checking whether a table integer is
            // nonzero. This first row gets no cells here.
            pReport.AddRow(ConstantTable.GetInt(182235) != 0, ConstantTable.GetInt(182239) != 0);

            pReport.AddRow(ConstantTable.GetInt(182243) != 0, ConstantTable.GetInt(182247) != 0);
            // The single title cell uses rsTitle. Its text is a page title, and its data type,
            // alignment, two unsigned sizing values and border all come from the table.
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182251), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182255)], rsTitle, ConstantTable.GetInt(182259), (uint)ConstantTable.GetInt(182263), (uint)ConstantTable.GetInt(182267), (ReportCellBorder)ConstantTable.GetInt(182271));

            //
            // inizializzo i campi coordinata in base alla configurazione di visualizzazione
            string strFirstCoord, strSecondCoord;
            // When CoordOrderXY is true, the east label goes in the sixth header column and the
            // north label in the seventh. When it is false, the two swap, so the header matches
            // the configured coordinate display order.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                strFirstCoord = AppState.Formatting.CoordinateOptions.EastName;
                strSecondCoord = AppState.Formatting.CoordinateOptions.NorthName;
            }
            else
            {
                strFirstCoord = AppState.Formatting.CoordinateOptions.NorthName;
                strSecondCoord = AppState.Formatting.CoordinateOptions.EastName;
            }

            //HEADER//
            pReport.AddRow(ConstantTable.GetInt(182275) != 0, ConstantTable.GetInt(182279) != 0);

            // Only this first header cell uses rsHeaderFirst, and every later header cell uses
            // rsHeader, so the leading column can be styled differently.
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182283), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182287)], rsHeaderFirst, ConstantTable.GetInt(182291), (uint)ConstantTable.GetInt(182295), (uint)ConstantTable.GetInt(182299), (ReportCellBorder)ConstantTable.GetInt(182303));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182307), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182311)], rsHeader, ConstantTable.GetInt(182315), (uint)ConstantTable.GetInt(182319), (uint)ConstantTable.GetInt(182323), (ReportCellBorder)ConstantTable.GetInt(182327));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182331), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182335)], rsHeader, ConstantTable.GetInt(182339), (uint)ConstantTable.GetInt(182343), (uint)ConstantTable.GetInt(182347), (ReportCellBorder)ConstantTable.GetInt(182351));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182355), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182359)], rsHeader, ConstantTable.GetInt(182363), (uint)ConstantTable.GetInt(182367), (uint)ConstantTable.GetInt(182371), (ReportCellBorder)ConstantTable.GetInt(182375));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182379), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182383)], rsHeader, ConstantTable.GetInt(182387), (uint)ConstantTable.GetInt(182391), (uint)ConstantTable.GetInt(182395), (ReportCellBorder)ConstantTable.GetInt(182399));
            // The sixth and seventh columns take the labels chosen above instead of page titles.
            // Changing the order setting therefore moves these labels without touching any other
            // column.
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182403), strFirstCoord, rsHeader, ConstantTable.GetInt(182407), (uint)ConstantTable.GetInt(182411), (uint)ConstantTable.GetInt(182415), (ReportCellBorder)ConstantTable.GetInt(182419));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182423), strSecondCoord, rsHeader, ConstantTable.GetInt(182427), (uint)ConstantTable.GetInt(182431), (uint)ConstantTable.GetInt(182435), (ReportCellBorder)ConstantTable.GetInt(182439));
            // The elevation label is read directly from the coordinate options, and it stays in
            // the eighth column whatever the coordinate order is.
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182443), AppState.Formatting.CoordinateOptions.ElevName, rsHeader, ConstantTable.GetInt(182447), (uint)ConstantTable.GetInt(182451), (uint)ConstantTable.GetInt(182455), (ReportCellBorder)ConstantTable.GetInt(182459));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182463), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182467)], rsHeader, ConstantTable.GetInt(182471), (uint)ConstantTable.GetInt(182475), (uint)ConstantTable.GetInt(182479), (ReportCellBorder)ConstantTable.GetInt(182483));
            // This is the only header cell whose alignment comes from the fragment's cellAlignment
            // field instead of the table, so its alignment follows the instance state when the
            // header is written.
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182487), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182491)], rsHeader, this.cellAlignment, (uint)ConstantTable.GetInt(182495), (uint)ConstantTable.GetInt(182499), (ReportCellBorder)ConstantTable.GetInt(182503));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182507), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182511)], rsHeader, ConstantTable.GetInt(182515), (uint)ConstantTable.GetInt(182519), (uint)ConstantTable.GetInt(182523), (ReportCellBorder)ConstantTable.GetInt(182527));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182531), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182535)], rsHeader, ConstantTable.GetInt(182539), (uint)ConstantTable.GetInt(182543), (uint)ConstantTable.GetInt(182547), (ReportCellBorder)ConstantTable.GetInt(182551));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182555), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182559)], rsHeader, ConstantTable.GetInt(182563), (uint)ConstantTable.GetInt(182567), (uint)ConstantTable.GetInt(182571), (ReportCellBorder)ConstantTable.GetInt(182575));
            pReport.AddCell((ReportCellDataType)ConstantTable.GetInt(182579), this.SurveyActivity.PageTitles[ConstantTable.GetInt(182583)], rsHeader, ConstantTable.GetInt(182587), (uint)ConstantTable.GetInt(182591), (uint)ConstantTable.GetInt(182595), (ReportCellBorder)ConstantTable.GetInt(182599));
        }

        #endregion
    }
}
