/*
 * Collects report content through an append-only builder API and exports it as a spreadsheet XML
 * workbook, a semicolon-separated file, a fixed-width text file or a PDF. AddPage, AddRow and
 * AddCell always append to the last page and its last row, so calls must come in that order; a row
 * added before any page, or a cell added before any row, is dropped silently. Styles come from
 * AddStyle and are numbered by position. Save(Activity) shows a format menu, and the chosen entry
 * runs the matching writer, passes the file to the share callback and raises OnAfterSave.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;

using Xfinium.Pdf;
using Xfinium.Pdf.FlowDocument;
using Xfinium.Pdf.Graphics;

using MIRITIA.Components.UI;
using MIRITIA.Core;

using Java.IO;

namespace MIRITIA.Report
{
    public partial class XPADReport
    {
        #region variables

        /// <summary>
        /// Set only by Save(Activity); until then SaveReportItemClick does nothing.
        /// </summary>
        private Activity m_context;
        private string m_FileName;
        private ReportData m_ReportData;
        private ReportOrientation m_ReportOrientation;
        /// <summary>
        /// Set by SetReportHeader; the XML, CSV and text writers here do not read the header
        /// fields.
        /// </summary>
        private bool m_bUseHeader;
        private string m_sHeader;
        private string m_sLogoFileName;
        private bool m_bUseCellMargin;
        /// <summary>
        /// Called after a menu-driven save succeeds, with the written file name, its extension and
        /// its MIME type.
        /// </summary>
        private TExternal_ShowShareFile m_ShowShareFileProc;

        #endregion

        // String table.
        string[] strList;

        /// <summary>
        /// The format argument receives the extension including its dot, for example ".csv".
        /// </summary>
        public delegate void TExternal_ShowShareFile(Context context, String fileName, String format, String mimeType);

        /// <summary>
        /// Raised after each menu selection, once context and share callback are set, whether or
        /// not the file was written.
        /// </summary>
        public event EventHandler OnAfterSave;

        /// <summary>
        /// A first page is added only when defaultPageName is non-empty; with "" the caller must
        /// call AddPage before any AddRow, or rows and cells are lost.
        /// </summary>
        public XPADReport (string fileName, string defaultPageName, TExternal_ShowShareFile showShareFileProc)
        {
            m_context = null;
            m_FileName = fileName;
            m_sHeader = "";
            m_sLogoFileName = "";
            m_bUseHeader = false;
            m_bUseCellMargin = false;
            m_ReportOrientation = ReportOrientation.Portrait;
            m_ReportData = new ReportData ();

            if (defaultPageName.Length > 0)
            {
                AddPage (defaultPageName);
            }
            m_ShowShareFileProc = showShareFileProc;

            // Load strings.
            strList = LanguageManager.LoadStrings(188);
        }

        #region properties

        public string FileName
        {
            get
            {
                return m_FileName;
            }
        }

        public ReportData Data
        {
            get
            {
                return m_ReportData;
            }
        }

        /// <summary>The shared style list (Data.Styles) under the name the app's writers use.</summary>
        public List <ReportStyle> StyleData { get { return m_ReportData.Styles; } }

        /// <summary>
        /// Read each time a PDF page is created, so a change affects only pages created afterwards.
        /// </summary>
        public ReportOrientation Orientation
        {
            get
            {
                return m_ReportOrientation;
            }
            set
            {
                m_ReportOrientation = value;
            }
        }

        public bool UseCellMargin
        {
            get
            {
                return m_bUseCellMargin;
            }
            set
            {
                m_bUseCellMargin = value;
            }
        }

        #endregion

        /// <summary>
        /// Turns the header on with its text and logo file; calling it again replaces both values.
        /// </summary>
        public void SetReportHeader (string header, string logoFileName)
        {
            m_bUseHeader = true;
            m_sHeader = header;
            m_sLogoFileName = logoFileName;
        }

        public void AddPage (string workSheetName)
        {
            m_ReportData.Pages.Add (new ReportPage (workSheetName));
        }

        /// <summary>
        /// The new style's Index is the list count plus one, so the first style is 1 and becomes
        /// "s1" in the XML; Index only stays unique while styles are added here rather than
        /// directly through StyleData.
        /// </summary>
        public ReportStyle AddStyle (ReportStyle_HorizontalAlignment horizontalAlignment, ReportStyle_VerticalAlignment verticalAlignment, int size = 11)
        {
            ReportStyle style = new ReportStyle (m_ReportData.Styles.Count + 1, horizontalAlignment, verticalAlignment, size);

            m_ReportData.Styles.Add (style);

            return style;
        }

        /// <summary>
        /// Like the overload above, but the colour becomes the style's cell fill.
        /// </summary>
        public ReportStyle AddStyle (ReportStyle_HorizontalAlignment horizontalAlignment, ReportStyle_VerticalAlignment verticalAlignment, System.Drawing.Color color, int size = 11)
        {
            ReportStyle style = new ReportStyle (m_ReportData.Styles.Count + 1, horizontalAlignment, verticalAlignment, color, size);

            m_ReportData.Styles.Add (style);

            return style;
        }

        /// <summary>
        /// Always targets the last page; with no pages the row is discarded without error.
        /// </summary>
        public void AddRow (bool newTable = true, bool newPage = false)
        {
            if (m_ReportData.Pages.Count > 0)
            {
                m_ReportData.Pages [m_ReportData.Pages.Count - 1].Rows.Add (new ReportRow (newTable, newPage));
            }
        }

        /// <summary>
        /// These overloads pass index 0, which DoAddCell replaces with the next column after the
        /// row's last cell.
        /// </summary>
        public void AddCell (ReportCellDataType dataType, string value)
        {
            DoAddCell (0, dataType, value, null);
        }

        public void AddCell (ReportCellDataType dataType, object value, int width, uint rowspan = 0, uint colspan = 0)
        {
            DoAddCell (0, dataType, value, null, width, rowspan, colspan);
        }

        public void AddCell (int index, ReportCellDataType dataType, string value)
        {
            DoAddCell (index, dataType, value, null);
        }

        /// <summary>
        /// A non-null style's Border overrides the border argument, so the cell's border bits
        /// always match its style's.
        /// </summary>
        public void AddCell (ReportCellDataType dataType, string value, ReportStyle style, int width = 0, uint rowspan = 0, uint colspan = 0, ReportCellBorder border = ReportCellBorder.None)
        {
            if (style != null)
            {
                // Update cell border with report border
                border = style.Border;
            }

            DoAddCell (0, dataType, value, style, width, rowspan, colspan, border);
        }

        public void AddCell (int index, ReportCellDataType dataType, string value, ReportStyle style)
        {
            DoAddCell (index, dataType, value, style);
        }

        /// <summary>
        /// Shared by all AddCell overloads: it places the cell in the last row of the last page,
        /// picks the column when none is given, and supplies a date style for DateTime values.
        /// </summary>
        private void DoAddCell (int index, ReportCellDataType dataType, object value, ReportStyle style, int width = 0, uint rowspan = 0, uint colspan = 0, ReportCellBorder border = ReportCellBorder.None)
        {
            if (m_ReportData.Pages.Count > 0)
            {
                ReportPage page = m_ReportData.Pages [m_ReportData.Pages.Count - 1];

                if (page.Rows.Count > 0)
                {
                    // Add new cell to last row
                    ReportRow row = page.Rows [page.Rows.Count - 1];

                    // With the last cell at Index 4 the new cell gets 5, and an empty row starts
                    // at 1; a positive index is used as given, with no check against columns
                    // already used.
                    if (index <= 0)
                    {
                        // No new index is provide, use the last added or the default
                        if (row.Cells.Count > 0)
                        {
                            index = row.Cells [row.Cells.Count - 1].Index + 1;
                        }
                        else
                        {
                            index = 1;
                        }
                    }

                    // Each styleless DateTime cell adds its own new style to the shared list, so
                    // ten such cells add ten identical styles.
                    if (dataType == ReportCellDataType.DateTime && style == null)
                    {
                        // If no style is provided for DATETIME value, we use the standar date report style
                        style = AddStyle (ReportStyle_HorizontalAlignment.Automatic, ReportStyle_VerticalAlignment.Automatic, 11);
                        style.NumberFormat = "Short Date";    
                    }

                    row.Cells.Add (new ReportCell (index, dataType, value, style, width, rowspan, colspan, border));
                }
            }
        }

        /// <summary>
        /// Writes the spreadsheet XML format: the header and namespaces, one Styles block, then one
        /// Worksheet per page with a Row per report row.
        /// </summary>
        private bool SaveToXML (out string fileName, bool bChangeExt)
        {
            bool res = false;

            if (bChangeExt)
            {
                fileName = System.IO.Path.ChangeExtension (m_FileName, ".xml");
            }
            else
            {
                fileName = m_FileName;
            }

            // Opened before the try block, so a failure to create the file propagates to the
            // caller instead of returning false.
            var output = new System.IO.StreamWriter (fileName);

            try
            {
                output.Write ("<?xml version=\"1.0\"?>" + Common.CR);
                output.Write ("<?mso-application progid=\"Excel.Sheet\"?>" + Common.CR);
                output.Write ("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\"" + Common.CR);
                output.Write ("xmlns:o=\"urn:schemas-microsoft-com:office:office\"" + Common.CR);
                output.Write ("xmlns:x=\"urn:schemas-microsoft-com:office:excel\"" + Common.CR);
                output.Write ("xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"" + Common.CR);
                output.Write ("xmlns:html=\"http://www.w3.org/TR/REC-html40\">" + Common.CR);

                string strVal;

                // The Styles element is written only when at least one style exists; cells then
                // carry no StyleID anyway.
                if (m_ReportData.Styles.Count > 0)
                {
                    strVal = "0";
                    output.Write ("<Styles>" + Common.CR);

                    for (int idx = 0; idx < m_ReportData.Styles.Count; idx++)
                    {
                        ReportStyle style = m_ReportData.Styles [idx];

                        output.Write ("<Style ss:ID=\"s" + style.Index + "\">" + Common.CR);

                        string rotation = "";
                        string wrapText = "";

                        // Any non-zero Rotation is written as 90 degrees.
                        if (style.HasRotation)
                        {
                            rotation = " ss:Rotate=\"" + 90 + "\"";
                        }

                        if (style.WrapText == 1)
                        {
                            wrapText = " ss:WrapText=\"1\"";
                        }

                        // The alignment enum names go out verbatim through ToString, so those
                        // member names must be values the spreadsheet format accepts.
                        output.Write (@"<Alignment ss:Horizontal=""" + style.HorizontalAlignment.ToString() + @""" ss:Vertical=""" + style.VerticalAlignment.ToString() + @"""" + rotation + wrapText + @"/>" + Common.CR);

                        // Color and BackgroundColor each produce an Interior element when set.
                        if (style.Color.Length > 0)
                        {
                            output.Write (@"<Interior ss:Color=""" + style.Color + @""" ss:Pattern=""Solid""/>" + Common.CR);
                        }

                        if (style.NumberFormat.Length > 0)
                        {
                            output.Write (@"<NumberFormat ss:Format=""" + style.NumberFormat + @"""/>" + Common.CR);
                        }

                        if (style.HasBorder)
                        {
                            output.Write (@"<Borders>" + Common.CR);

                            if ((style.Border & ReportCellBorder.Top) == ReportCellBorder.Top)
                            {
                                output.Write (@"<Border ss:Position=""Top"" ss:LineStyle=""Continuous"" ss:Weight=""1""/>" + Common.CR);
                            }

                            if ((style.Border & ReportCellBorder.Right) == ReportCellBorder.Right)
                            {
                                output.Write (@"<Border ss:Position=""Right"" ss:LineStyle=""Continuous"" ss:Weight=""1""/>" + Common.CR);
                            }

                            if ((style.Border & ReportCellBorder.Bottom) == ReportCellBorder.Bottom)
                            {
                                output.Write (@"<Border ss:Position=""Bottom"" ss:LineStyle=""Continuous"" ss:Weight=""1""/>" + Common.CR);
                            }

                            if ((style.Border & ReportCellBorder.Left) == ReportCellBorder.Left)
                            {
                                output.Write (@"<Border ss:Position=""Left"" ss:LineStyle=""Continuous"" ss:Weight=""1""/>" + Common.CR);
                            }

                            output.Write (@"</Borders>" + Common.CR);
                        }

                        // The bold flag is written as the text 1 or 0.
                        if (style.StyleFont.Bold)
                        {
                            strVal = "1";
                        }
                        else
                        {
                            strVal = "0";
                        }

                        output.Write (@"<Font ss:FontName=""Calibri"" x:Family=""Swiss"" ss:Size=""" + style.StyleFont.Size + @""" ss:Color=""" + style.StyleFont.FontColor + @""" ss:Bold=""" + strVal + @"""/>" + Common.CR);

                        if (style.HasBackgroundColor)
                        {
                            output.Write (@"<Interior ss:Color=""" + style.BackgroundColor + @""" ss:Pattern=""Solid""/>" + Common.CR);
                        }

                        output.Write ("</Style>" + Common.CR);
                    }

                    output.Write ("</Styles>" + Common.CR);
                }

                for (int idx = 0; idx < m_ReportData.Pages.Count; idx++)
                {
                    ReportPage page = m_ReportData.Pages [idx];

                    // Names and cell values are XML-escaped before being written.
                    output.Write ("<Worksheet ss:Name=\"" + System.Security.SecurityElement.Escape (page.Name) + "\">" + Common.CR);
                    // Column and row extents come from the page's computed counts; x:FullColumns
                    // and x:FullRows are fixed to 1.
                    output.Write (@"<Table ss:ExpandedColumnCount=""" + page.ExpandedColumnCount + @""" ss:ExpandedRowCount=""" + page.ExpandedRowCount + @""" x:FullColumns=""1"" x:FullRows=""1"" ss:DefaultRowHeight=""15"">" + Common.CR);

                    for (int r = 0; r < page.Rows.Count; r++)
                    {
                        output.Write ("<Row>" + Common.CR);

                        for (int c = 0; c < page.Rows [r].Cells.Count; c++)
                        {
                            ReportCell cell = page.Rows [r].Cells [c];

                            // Image cells produce no Cell element; because each written cell
                            // carries its own ss:Index, the cells after it keep their columns.
                            if (cell.DataType != ReportCellDataType.Image)
                            {
                                if (cell.Style != null)
                                {
                                    output.Write ("<Cell ss:StyleID=\"s" + cell.Style.Index + "\" ss:Index=\"" + cell.Index + "\">" + Common.CR);
                                }
                                else
                                {
                                    output.Write ("<Cell ss:Index=\"" + cell.Index + "\">" + Common.CR);
                                }

                                // The Data type attribute is the ReportCellDataType name; a null
                                // value becomes an empty string through Convert.ToString before
                                // escaping.
                                output.Write (@"<Data ss:Type=""" + cell.DataType + @""">" + System.Security.SecurityElement.Escape (Convert.ToString (cell.Value)) + @"</Data>" + Common.CR);
                                output.Write ("</Cell>" + Common.CR);
                            }
                        }

                        output.Write ("</Row>" + Common.CR);
                    }

                    output.Write ("</Table>" + Common.CR);
                    output.Write ("</Worksheet>" + Common.CR);
                }

                output.Write ("</Workbook>" + Common.CR);
                res = true;
            }
            catch
            {
                res = false;
            }
            finally
            {
                // Runs on success and failure alike, so a failed write leaves a partial file
                // behind and the method returns false.
                output.Flush ();
                output.Close ();
            }

            return res;
        }

        /// <summary>
        /// Writes every page's rows one after another, with a semicolon after each field and one
        /// line per row.
        /// </summary>
        private bool SaveCSV (out string fileName, bool bChangeExt)
        {
            bool res = false;

            if (bChangeExt)
            {
                fileName = System.IO.Path.ChangeExtension(m_FileName, ".csv");
            }
            else
            {
                fileName = m_FileName;
            }

            // Encoding.Unicode writes little-endian UTF-16 with a byte order mark.
            var output = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.Unicode);

            try
            {
                for (int idxP = 0; idxP < m_ReportData.Pages.Count; idxP++)
                {
                    ReportPage page = m_ReportData.Pages[idxP];

                    for (int r = 0; r < page.Rows.Count; r++)
                    {
                        for (int c = 0; c < page.Rows[r].Cells.Count; c++)
                        {
                            ReportCell cell = page.Rows[r].Cells[c];

                            // Only the row's first cell is shifted: Index 3 writes two empty
                            // fields (";;") before its value.
                            if (c == 0)
                            {
                                for (int idxGap = 1; idxGap < cell.Index; idxGap++)
                                {
                                    output.Write(@";");
                                }

                                if (cell.DataType != ReportCellDataType.Image)
                                {
                                    output.Write (cell.Value + @";");
                                }
                                else
                                {
                                    output.Write(@";");
                                }
                            }
                            else
                            {
                                // Later cells are written back to back with no gap, so cells at
                                // Index 1 and 4 land in adjacent fields.
                                if (cell.DataType != ReportCellDataType.Image)
                                {
                                    // The value is appended as its string form, with no quoting or
                                    // escaping of semicolons or line breaks.
                                    output.Write(cell.Value + @";");
                                }
                                else
                                {
                                    output.Write(@";");
                                }
                            }
                        }

                        // Rows end with CR LF, and the pages follow each other with no separator
                        // between them.
                        output.Write("\r\n");
                    }
                }
                res = true;
            }
            catch
            {
                res = false;
            }
            finally
            {
                output.Flush();
                output.Close();
            }

            return res;
        }

        /// <summary>
        /// Converts millimetres to PDF points at about 2.83465 points per millimetre; 10 mm gives
        /// 28.3465.
        /// </summary>
        private double GetPDFSize (int sizemm)
        {
            return sizemm * 2.83465;
        }

        /// <summary>
        /// Sets size, orientation and margins for each new PDF page, then draws the current date,
        /// time and page number in its bottom-right corner.
        /// </summary>
        private void Document_PageCreated (object sender, PdfFlowPageCreatedEventArgs e)
        {
            double pageWidth = 595;
            double pageHeight = 842;

            e.PageDefaults.Width = 595;
            e.PageDefaults.Height = 842;

            // Landscape swaps the layout width and height used for the footer and rotates the page
            // by 90 degrees, while the page defaults keep 595 by 842.
            if (m_ReportOrientation == ReportOrientation.Landscape)
            {
                pageHeight = 595;
                pageWidth = 842;
                e.PageDefaults.Rotation = 90;
            }

            e.PageDefaults.Margins.Left = GetPDFSize (10);
            e.PageDefaults.Margins.Right = GetPDFSize (10);
            e.PageDefaults.Margins.Top = GetPDFSize (10);
            e.PageDefaults.Margins.Bottom = GetPDFSize (10);

            PdfStandardFont def_font = new PdfStandardFont (PdfStandardFontFace.Helvetica, 8);
            def_font.Bold = false;

            // add date
            PdfStringAppearanceOptions pdf_options = new PdfStringAppearanceOptions ();
            pdf_options.Font = def_font;

            PdfStringLayoutOptions pdf_layout = new PdfStringLayoutOptions ();
            pdf_layout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // Right-aligned at the right margin, placed 5 points below the bottom margin line,
            // with the page number 10 points further down.
            pdf_layout.X = pageWidth - e.PageDefaults.Margins.Right;
            pdf_layout.Y = pageHeight - e.PageDefaults.Margins.Bottom + 5;
            e.Page.Graphics.DrawString (Common.DateToStringLong (DateTime.Now) + " " + Common.TimeToStringLong (DateTime.Now), pdf_options, pdf_layout);

            // Add page number
            pdf_layout.X = pageWidth - e.PageDefaults.Margins.Right;
            pdf_layout.Y = pageHeight - e.PageDefaults.Margins.Bottom + 15;
            // Uses the document's page count at creation time, so the first page reads "Pag.1".
            e.Page.Graphics.DrawString ("Pag." + e.Page.Document.Pages.Count, pdf_options, pdf_layout);
        }

        /// <summary>
        /// Writes fixed-width text: each cell is padded according to its style's alignment and
        /// followed by a space, with one line per row.
        /// </summary>
        private bool SaveASCII (out string fileName, bool bChangeExt)
        {
            bool res = false;

            if (bChangeExt)
            {
                fileName = System.IO.Path.ChangeExtension (m_FileName, ".txt");
            }
            else
            {
                fileName = m_FileName;
            }

            var output = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.Unicode);

            try
            {
                for (int idxP = 0; idxP < m_ReportData.Pages.Count; idxP++)
                {
                    string value = "";
                    ReportPage page = m_ReportData.Pages [idxP];

                    for (int r = 0; r < page.Rows.Count; r++)
                    {
                        for (int c = 0; c < page.Rows [r].Cells.Count; c++)
                        {
                            value = "";

                            ReportCell cell = page.Rows [r].Cells [c];

                            // The padded width is the cell Width scaled by 0.57 and rounded; Width
                            // 100 gives 57 characters, and Width 0 leaves the text unpadded.
                            if (cell.Style != null)
                            {
                                if (cell.Style.HorizontalAlignment == ReportStyle_HorizontalAlignment.Left)
                                {
                                    value = AlignLeftString ((cell.Value).ToString (), (int)Math.Round (cell.Width * 0.57));
                                }
                                else if (cell.Style.HorizontalAlignment == ReportStyle_HorizontalAlignment.Right)
                                {
                                    value = AlignRightString ((cell.Value).ToString (), (int)Math.Round (cell.Width * 0.57));
                                }
                                else if (cell.Style.HorizontalAlignment == ReportStyle_HorizontalAlignment.Center)
                                {
                                    value = AlignCenterString ((cell.Value).ToString(), (int)Math.Round (cell.Width * 0.57));
                                }
                                else
                                {
                                    // Any other alignment writes the value without padding.
                                    value = cell.Value.ToString ();
                                }
                            }
                            else
                            {
                                // Cells without a style are left-aligned at the scaled width.
                                value = AlignLeftString ((cell.Value).ToString (), (int)Math.Round (cell.Width * 0.57));
                            }

                            // Image cells write nothing, not even the trailing space, so the text
                            // that follows moves left.
                            if (cell.DataType != ReportCellDataType.Image)
                            {
                                output.Write (value + " ");
                            }
                            else
                            {
                                output.Write ("");
                            }
                        }

                        output.Write ("\r\n");
                    }
                }
                res = true;
            }
            catch
            {
                res = false;
            }
            finally
            {
                output.Flush ();
                output.Close ();
            }

            return res;
        }

        /// <summary>
        /// Puts half the free space on the left and the rest on the right; "abc" at width 7 pads to
        /// 5 and then 7, giving two spaces before and two after. Text longer than the width comes
        /// back unchanged.
        /// </summary>
        private string AlignCenterString (string text, int fixedWidth)
        {
            return text.PadLeft ((((fixedWidth - text.Length) / 2) + text.Length)).PadRight (fixedWidth);
        }

        private string AlignLeftString (string text, int fixedWidth)
        {
            return text.PadRight (fixedWidth, ' ');
        }

        private string AlignRightString (string text, int fixedWidth)
        {
            return text.PadLeft (fixedWidth, ' ');
        }

        /// <summary>
        /// Swaps the file name's extension for the chosen format's one (.xml, .csv, .txt, or
        /// through SavePDF), returns the written path, and returns false with an empty name for any
        /// other export type.
        /// </summary>
        public bool Save (ReportExportType exportType, out string fileName)
        {
            if (exportType == ReportExportType.XML)
            {
                return SaveToXML (out fileName, true);
            }
            else if (exportType == ReportExportType.CSV)
            {
                return SaveCSV (out fileName, true);
            }
            else if (exportType == ReportExportType.PDF)
            {
                return SavePDF (out fileName, true);
            }
            else if (exportType == ReportExportType.ASCII)
            {
                return SaveASCII (out fileName, true);
            }
            else
            {
                fileName = "";
                return false;
            }
        }

        /// <summary>
        /// Writes to the file name exactly as given at construction, whatever the format.
        /// </summary>
        public bool Save (ReportExportType exportType)
        {
            string fileName = "";

            if (exportType == ReportExportType.XML)
            {
                return SaveToXML (out fileName, false);
            }
            else if (exportType == ReportExportType.CSV)
            {
                return SaveCSV (out fileName, false);
            }
            else if (exportType == ReportExportType.PDF)
            {
                return SavePDF (out fileName, false);
            }
            else if (exportType == ReportExportType.ASCII)
            {
                return SaveASCII (out fileName, false);
            }
            else
            {
                fileName = "";
                return false;
            }
        }

        // MIME types
        public const string MIME_TYPE_CSV = "text/csv";
        public const string MIME_TYPE_XML = "text/xml";
        public const string MIME_TYPE_PDF = "application/pdf";
        public const string MIME_TYPE_ASCII = "text/plain";

        /// <summary>
        /// Keeps the activity for later and shows a menu of the four formats; the work happens in
        /// SaveReportItemClick once an entry is picked.
        /// </summary>
        public void Save (Android.App.Activity context)
        {
            m_context = context;

            List<QuickAction> list = new List<QuickAction>();
            // Labels come from the loaded string table, whose entry 0 is the menu title.
            list.Add(new QuickAction(strList[4], 3));
            list.Add(new QuickAction(strList[1], 1));
            list.Add(new QuickAction(strList[2], 0));
            list.Add(new QuickAction(strList[3], 2));

            MIRITIA.Components.UI.Dialogs.DialogMenuList(context as Activity, strList[0], list, false, false,
                (int)context.Resources.GetDimension(TalnoNo.Resource.Dimension.menuItem_height), SaveReportItemClick);
        }

        private void SaveReportItemClick(int selectedItemIndex)
        {
            if (m_context != null && m_ShowShareFileProc != null)
            {
                // The value the menu reports is cast straight to ReportExportType, so it must
                // follow that enum's numbering.
                ReportExportType exportType = (ReportExportType)selectedItemIndex;
                string fileName = "";

                // Generamos el fichero
                if (Save(exportType, out fileName))
                {
                    string ext = "";
                    string mimeType = "";

                    if (exportType == ReportExportType.CSV)
                    {
                        ext = ".csv";
                        mimeType = MIME_TYPE_CSV;
                    }
                    else if (exportType == ReportExportType.XML)
                    {
                        ext = ".xml";
                        mimeType = MIME_TYPE_XML;
                    }
                    else if (exportType == ReportExportType.PDF)
                    {
                        ext = ".pdf";
                        mimeType = MIME_TYPE_PDF;
                    }
                    else if (exportType == ReportExportType.ASCII)
                    {
                        ext = ".txt";
                        mimeType = MIME_TYPE_ASCII;
                    }

                    // Mostramos el fichero
                    m_ShowShareFileProc(m_context, fileName, ext, mimeType);
                }

                // Raised even when Save failed and the share callback was skipped.
                OnAfterSave?.Invoke (this, EventArgs.Empty);
            }
        }
    }
}
