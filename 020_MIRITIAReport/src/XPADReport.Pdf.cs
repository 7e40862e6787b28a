/*
 * Writes the report data to a PDF file through the PDF library's flow document. SavePDF adds the
 * optional header from GetPDFHeader, then walks each report page row by row. It asks GetPDFTable
 * for a new set of columns whenever a table must start, and GetPDFCell for each cell's content,
 * style and borders. Columns are sized to the page width less margins, and cells are widened with
 * ColSpan so that every row fills its table. Any failure while building or saving makes SavePDF
 * return false instead of throwing.
 */
using System;
using System.Collections.Generic;

using Xfinium.Pdf;
using Xfinium.Pdf.FlowDocument;
using Xfinium.Pdf.Graphics;

namespace MIRITIA.Report
{
    /// <summary>
    /// The PDF export: the header, then each page's rows as flow tables; a row that starts a new
    /// table sets the columns for the rows after it, and a row marked NewPage starts a new PDF page.
    /// </summary>
    public partial class XPADReport
    {
        private bool SavePDF (out string fileName, bool bChangeExt)
        {
            // fileName is assigned before the try, so the out value is set even when saving fails.
            bool res = false;

            if (bChangeExt)
            {
                // For example, a report named "survey.xls" is saved as "survey.pdf"; without
                // bChangeExt the PDF is written to m_FileName as it is.
                fileName = System.IO.Path.ChangeExtension (m_FileName, ".pdf");
            }
            else
            {
                fileName = m_FileName;
            }

            try
            {
                PdfFlowDocument document = new PdfFlowDocument ();
                document.PageCreated += Document_PageCreated;

                // The page width is 842 in landscape and 595 otherwise, less GetPDFSize(10) on
                // each side; every table, the header included, is spread over this width.
                double tableWidth = (m_ReportOrientation == ReportOrientation.Landscape ? 842 : 595) - 2 * GetPDFSize (10);

                if (m_bUseHeader)
                {
                    document.AddContent (GetPDFHeader (tableWidth));
                }

                for (int idx = 0; idx < m_ReportData.Pages.Count; idx++)
                {
                    ReportPage page = m_ReportData.Pages [idx];
                    PdfFlowTableContent table = null;

                    // Each report page after the first begins on a new PDF page; table is null at
                    // the start of every report page, so its first row always builds a new table.
                    if (idx > 0)
                    {
                        document.StartNewPage ();
                    }

                    for (int r = 0; r < page.Rows.Count; r++)
                    {
                        ReportRow row = page.Rows [r];

                        // A NewPage flag on a page's first row is skipped because that row already
                        // starts a page. Clearing table makes the row after the break start a new
                        // table whose columns are built from it.
                        if (row.NewPage && r > 0)
                        {
                            document.StartNewPage ();
                            table = null;
                        }

                        if (table == null || row.NewTable)
                        {
                            // The columns come from this row and the rows after it, up to the next
                            // NewTable or NewPage row, so every row of the table fits them.
                            table = GetPDFTable (page, r, tableWidth);
                            document.AddContent (table);
                        }

                        PdfFlowTableRow pdfRow = new PdfFlowTableRow ();
                        // column is the 1-based table column at which the next cell would start;
                        // ReportCell.Index also counts from 1.
                        int column = 1;

                        for (int c = 0; c < row.Cells.Count; c++)
                        {
                            ReportCell cell = row.Cells [c];

                            // Columns skipped before a cell stay empty; a cell reaches up to the next
                            // cell's column, the last one to the end of the table.
                            if (cell.Index > column)
                            {
                                pdfRow.Cells.Add (new PdfFlowTableStringCell ("") { ColSpan = cell.Index - column });
                            }

                            // Example: with 4 columns and cells at Index 2 and 3, column starts at
                            // 1, so an empty cell spans column 1. The first cell spans 3 - 2 = 1,
                            // and column becomes 3. The second cell, being last, spans 5 - 3 = 2
                            // and covers columns 3 and 4.
                            int next = c + 1 < row.Cells.Count ? row.Cells [c + 1].Index : table.Columns.Count + 1;
                            PdfFlowTableCell pdfCell = GetPDFCell (cell);

                            // Max keeps a span of at least one column when the next cell's Index
                            // is not greater than this one's.
                            pdfCell.ColSpan = Math.Max (1, next - cell.Index);
                            column = cell.Index + pdfCell.ColSpan;
                            pdfRow.Cells.Add (pdfCell);
                        }

                        table.Rows.Add (pdfRow);
                    }
                }

                using (System.IO.FileStream stream = System.IO.File.Create (fileName))
                {
                    document.Save (stream);
                }

                res = true;
            }
            catch
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// The logo, when its file exists, beside the header text.
        /// </summary>
        private PdfFlowTableContent GetPDFHeader (double tableWidth)
        {
            PdfFlowTableContent table = new PdfFlowTableContent ();
            PdfFlowTableRow row = new PdfFlowTableRow ();
            PdfFlowTableStringCell title = new PdfFlowTableStringCell (m_sHeader);

            title.Font = new PdfStandardFont (PdfStandardFontFace.Helvetica, 14);
            title.Font.Bold = true;
            title.VerticalAlign = PdfStringVerticalAlign.Middle;
            title.Padding = GetPDFSize (2);

            // An empty or missing logo path gives a single full-width column; otherwise the logo
            // takes a quarter of the width and the text three quarters.
            if (m_sLogoFileName.Length > 0 && System.IO.File.Exists (m_sLogoFileName))
            {
                using (System.IO.FileStream logo = System.IO.File.OpenRead (m_sLogoFileName))
                {
                    row.Cells.Add (new PdfFlowTableImageCell (new PdfImage (logo)));
                }
                table.Columns.Add (new PdfFlowTableColumn (tableWidth / 4));
                table.Columns.Add (new PdfFlowTableColumn (tableWidth * 3 / 4));
            }
            else
            {
                table.Columns.Add (new PdfFlowTableColumn (tableWidth));
            }

            row.Cells.Add (title);
            table.Rows.Add (row);

            return table;
        }

        /// <summary>
        /// Columns for the rows from firstRow up to the next row that starts a new table or page:
        /// as many as the farthest cell index, each as wide as the first cell Width given for it,
        /// scaled to fill the page; a column with no Width gets the mean of the others.
        /// </summary>
        private PdfFlowTableContent GetPDFTable (ReportPage page, int firstRow, double tableWidth)
        {
            List<double> widths = new List<double> ();

            // The first row is always taken, even when it is flagged NewTable or NewPage; the scan
            // stops before the next flagged row.
            for (int r = firstRow; r < page.Rows.Count && (r == firstRow || !(page.Rows [r].NewTable || page.Rows [r].NewPage)); r++)
            {
                foreach (ReportCell cell in page.Rows [r].Cells)
                {
                    // The list grows to the farthest Index seen, so a column that no cell names
                    // still gets an entry of 0.
                    while (widths.Count < cell.Index)
                    {
                        widths.Add (0);
                    }

                    // The first positive Width given for a column wins, and later widths for it
                    // are ignored.
                    if (widths [cell.Index - 1] == 0 && cell.Width > 0)
                    {
                        widths [cell.Index - 1] = cell.Width;
                    }
                }
            }

            // A range with no cells still gets one column, which then takes the full width.
            if (widths.Count == 0)
            {
                widths.Add (0);
            }

            double sum = 0;
            int given = 0;

            foreach (double w in widths)
            {
                sum += w;
                given += w > 0 ? 1 : 0;
            }

            // Example: widths 30, 0 and 10 give a sum of 40 from 2 given widths, so the mean is
            // 20. The missing width counts as 20, making the sum 60, and with a table width of 600
            // the columns are 300, 200 and 100. With no width given at all, the mean is 1 and
            // every column is equal.
            double mean = given > 0 ? sum / given : 1;

            sum += (widths.Count - given) * mean;

            PdfFlowTableContent table = new PdfFlowTableContent ();

            foreach (double w in widths)
            {
                table.Columns.Add (new PdfFlowTableColumn ((w > 0 ? w : mean) * tableWidth / sum));
            }

            return table;
        }

        private PdfFlowTableCell GetPDFCell (ReportCell cell)
        {
            PdfFlowTableCell pdfCell;
            ReportStyle style = cell.Style;

            if (cell.DataType == ReportCellDataType.Image)
            {
                // An image cell whose value is not a Stream, or is an empty one, becomes an empty
                // text cell.
                System.IO.Stream picture = cell.Value as System.IO.Stream;

                if (picture != null && picture.Length > 0)
                {
                    // The stream is rewound so the image is read from the start even if it was
                    // read before.
                    picture.Position = 0;
                    pdfCell = new PdfFlowTableImageCell (new PdfImage (picture));
                }
                else
                {
                    pdfCell = new PdfFlowTableStringCell ("");
                }
            }
            else
            {
                // Convert.ToString turns a null value into an empty string.
                PdfFlowTableStringCell textCell = new PdfFlowTableStringCell (Convert.ToString (cell.Value));

                // Without a style the text keeps the cell's default font, colour and alignment;
                // Left and Top alignment likewise set nothing.
                if (style != null)
                {
                    textCell.Font = new PdfStandardFont (PdfStandardFontFace.Helvetica, style.StyleFont.Size);
                    textCell.Font.Bold = style.StyleFont.Bold;
                    textCell.TextColor = new PdfBrush (GetPDFColor (style.StyleFont.FontColor));

                    if (style.HorizontalAlignment == ReportStyle_HorizontalAlignment.Center)
                    {
                        textCell.HorizontalAlign = PdfStringHorizontalAlign.Center;
                    }
                    else if (style.HorizontalAlignment == ReportStyle_HorizontalAlignment.Right)
                    {
                        textCell.HorizontalAlign = PdfStringHorizontalAlign.Right;
                    }

                    if (style.VerticalAlignment == ReportStyle_VerticalAlignment.Center)
                    {
                        textCell.VerticalAlign = PdfStringVerticalAlign.Middle;
                    }
                    else if (style.VerticalAlignment == ReportStyle_VerticalAlignment.Bottom)
                    {
                        textCell.VerticalAlign = PdfStringVerticalAlign.Bottom;
                    }
                }

                pdfCell = textCell;
            }

            if (style != null && (style.HasBackgroundColor || style.Color.Length > 0))
            {
                // HasBackgroundColor takes precedence; otherwise a non-empty style.Color fills the
                // background.
                pdfCell.BackgroundColor = GetPDFColor (style.HasBackgroundColor ? style.BackgroundColor : style.Color);
            }

            if (m_bUseCellMargin)
            {
                pdfCell.Padding = GetPDFSize (1);
            }

            // Each side gets the same thin black pen when its border flag is set, and no border
            // otherwise.
            PdfPen pen = new PdfPen (new PdfRgbColor (0, 0, 0), 0.5);

            pdfCell.Border.Left = cell.BorderLeft ? pen : null;
            pdfCell.Border.Top = cell.BorderTop ? pen : null;
            pdfCell.Border.Right = cell.BorderRight ? pen : null;
            pdfCell.Border.Bottom = cell.BorderBottom ? pen : null;

            return pdfCell;
        }

        private PdfRgbColor GetPDFColor (string htmlColor)
        {
            // Parses HTML colour notation; for example, "#FF8000" gives red 255, green 128 and
            // blue 0, and any alpha is dropped.
            System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml (htmlColor);

            return new PdfRgbColor (color.R, color.G, color.B);
        }
    }
}
