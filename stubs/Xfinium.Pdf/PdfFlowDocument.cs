// Stand-in for Xfinium.Pdf.FlowDocument: a document of tables laid out top to bottom, breaking to a new
// page when a row does not fit; each new page raises PageCreated. PDFsharp writes the file on Save.
using System;
using System.Collections.Generic;
using System.IO;

using PdfSharp.Drawing;

using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf.FlowDocument
{
    public class PdfFlowPageMargins
    {
        public double Left, Top, Right, Bottom;
    }

    public class PdfFlowPageDefaults
    {
        public double Width = 595;
        public double Height = 842;
        /// <summary>90 or 270 turns the page on its side.</summary>
        public int Rotation;
        public PdfFlowPageMargins Margins = new PdfFlowPageMargins ();
    }

    public class PdfFlowPageCreatedEventArgs : EventArgs
    {
        public PdfPage Page { get; internal set; }
        public PdfFlowPageDefaults PageDefaults { get; internal set; }
    }

    public delegate void PdfFlowPageCreatedEventHandler (object sender, PdfFlowPageCreatedEventArgs e);

    public class PdfFlowTableColumn
    {
        public double Width;

        public PdfFlowTableColumn (double width)
        {
            Width = width;
        }
    }

    public class PdfFlowTableCellBorder
    {
        public PdfPen Left, Top, Right, Bottom;
    }

    public class PdfFlowTableCell
    {
        public int ColSpan = 1;
        public double Padding = 1;
        public PdfRgbColor BackgroundColor;
        public PdfFlowTableCellBorder Border = new PdfFlowTableCellBorder ();
    }

    public class PdfFlowTableStringCell : PdfFlowTableCell
    {
        public string Content;
        public PdfStandardFont Font = new PdfStandardFont (PdfStandardFontFace.Helvetica, 11);
        public PdfBrush TextColor = new PdfBrush (new PdfRgbColor (0, 0, 0));
        public PdfStringHorizontalAlign HorizontalAlign;
        public PdfStringVerticalAlign VerticalAlign;

        public PdfFlowTableStringCell (string content)
        {
            Content = content ?? "";
        }
    }

    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        public PdfImage Image;

        public PdfFlowTableImageCell (PdfImage image)
        {
            Image = image;
        }
    }

    public class PdfFlowTableRow
    {
        public List<PdfFlowTableCell> Cells = new List<PdfFlowTableCell> ();
    }

    public class PdfFlowTableContent
    {
        public List<PdfFlowTableColumn> Columns = new List<PdfFlowTableColumn> ();
        public List<PdfFlowTableRow> Rows = new List<PdfFlowTableRow> ();
    }

    public class PdfFlowDocument
    {
        private readonly List<PdfFlowTableContent> m_Contents = new List<PdfFlowTableContent> ();
        private readonly PdfFixedDocument m_Fixed = new PdfFixedDocument ();
        private PdfPage m_Page;
        private PdfFlowPageDefaults m_Defaults;
        private double m_Y;
        private XGraphics m_Measure;

        public event PdfFlowPageCreatedEventHandler PageCreated;

        public void AddContent (PdfFlowTableContent content)
        {
            m_Contents.Add (content);
        }

        /// <summary>The content added after this starts on a new page.</summary>
        public void StartNewPage ()
        {
            m_Contents.Add (null);
        }

        public void Save (Stream stream)
        {
            m_Measure = XGraphics.CreateMeasureContext (new XSize (842, 842), XGraphicsUnit.Point, XPageDirection.Downwards);
            m_Fixed.Pages.Clear ();
            NewPage ();
            bool empty = true;
            foreach (PdfFlowTableContent content in m_Contents)
            {
                if (content == null)
                {
                    if (!empty)
                    {
                        NewPage ();
                        empty = true;
                    }
                    continue;
                }
                foreach (PdfFlowTableRow row in content.Rows)
                {
                    LayoutRow (content, row, empty);
                    empty = false;
                }
            }

            PdfSharp.Pdf.PdfDocument pdf = new PdfSharp.Pdf.PdfDocument ();
            foreach (PdfPage page in m_Fixed.Pages)
            {
                PdfSharp.Pdf.PdfPage pdfPage = pdf.AddPage ();
                pdfPage.Width = XUnit.FromPoint (page.Width);
                pdfPage.Height = XUnit.FromPoint (page.Height);
                using (XGraphics g = XGraphics.FromPdfPage (pdfPage))
                {
                    page.Graphics.Render (g);
                }
            }
            pdf.Save (stream, false);
        }

        private void NewPage ()
        {
            m_Page = new PdfPage { Document = m_Fixed };
            m_Fixed.Pages.Add (m_Page);
            m_Defaults = new PdfFlowPageDefaults ();
            PageCreated?.Invoke (this, new PdfFlowPageCreatedEventArgs { Page = m_Page, PageDefaults = m_Defaults });
            bool turned = m_Defaults.Rotation % 180 != 0;
            m_Page.Width = turned ? m_Defaults.Height : m_Defaults.Width;
            m_Page.Height = turned ? m_Defaults.Width : m_Defaults.Height;
            m_Y = m_Defaults.Margins.Top;
        }

        private void LayoutRow (PdfFlowTableContent table, PdfFlowTableRow row, bool firstOnPage)
        {
            // Cell widths from the columns they span.
            double[] widths = new double[row.Cells.Count];
            int col = 0;
            for (int i = 0; i < row.Cells.Count; i++)
            {
                for (int k = 0; k < Math.Max (1, row.Cells [i].ColSpan) && col < table.Columns.Count; k++, col++)
                {
                    widths [i] += table.Columns [col].Width;
                }
            }

            List<string>[] lines = new List<string>[row.Cells.Count];
            double height = 0;
            for (int i = 0; i < row.Cells.Count; i++)
            {
                PdfFlowTableCell cell = row.Cells [i];
                double h = 0;
                if (cell is PdfFlowTableStringCell text)
                {
                    XFont font = text.Font.ToXFont ();
                    lines [i] = Wrap (text.Content, font, widths [i] - 2 * cell.Padding);
                    h = lines [i].Count * font.GetHeight ();
                }
                else if (cell is PdfFlowTableImageCell image)
                {
                    XImage x = image.Image.ToXImage ();
                    h = x.PixelWidth > 0 ? (widths [i] - 2 * cell.Padding) * x.PixelHeight / x.PixelWidth : 0;
                }
                height = Math.Max (height, h + 2 * cell.Padding);
            }

            if (!firstOnPage && m_Y + height > m_Page.Height - m_Defaults.Margins.Bottom)
            {
                NewPage ();
            }

            double left = m_Defaults.Margins.Left;
            for (int i = 0; i < row.Cells.Count; i++)
            {
                DrawCell (row.Cells [i], lines [i], left, m_Y, widths [i], height);
                left += widths [i];
            }
            m_Y += height;
        }

        private void DrawCell (PdfFlowTableCell cell, List<string> lines, double x, double y, double w, double h)
        {
            PdfGraphics g = m_Page.Graphics;
            if (cell.BackgroundColor != null)
            {
                g.FillRectangle (cell.BackgroundColor, x, y, w, h);
            }
            if (cell is PdfFlowTableStringCell text)
            {
                XFont font = text.Font.ToXFont ();
                double lineHeight = font.GetHeight ();
                double top = y + cell.Padding;
                if (text.VerticalAlign == PdfStringVerticalAlign.Middle)
                {
                    top = y + (h - lines.Count * lineHeight) / 2;
                }
                else if (text.VerticalAlign == PdfStringVerticalAlign.Bottom)
                {
                    top = y + h - cell.Padding - lines.Count * lineHeight;
                }
                PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions { Font = text.Font, Brush = text.TextColor };
                foreach (string line in lines)
                {
                    g.DrawString (line, appearance, new PdfStringLayoutOptions { X = x + cell.Padding, Y = top, Width = w - 2 * cell.Padding, HorizontalAlign = text.HorizontalAlign });
                    top += lineHeight;
                }
            }
            else if (cell is PdfFlowTableImageCell image)
            {
                g.DrawImage (image.Image, x + cell.Padding, y + cell.Padding, w - 2 * cell.Padding, h - 2 * cell.Padding);
            }
            if (cell.Border.Left != null) g.DrawLine (cell.Border.Left, x, y, x, y + h);
            if (cell.Border.Top != null) g.DrawLine (cell.Border.Top, x, y, x + w, y);
            if (cell.Border.Right != null) g.DrawLine (cell.Border.Right, x + w, y, x + w, y + h);
            if (cell.Border.Bottom != null) g.DrawLine (cell.Border.Bottom, x, y + h, x + w, y + h);
        }

        /// <summary>Breaks text into lines at spaces and line ends so that each fits the width.</summary>
        private List<string> Wrap (string content, XFont font, double width)
        {
            List<string> lines = new List<string> ();
            foreach (string paragraph in content.Replace ("\r", "").Split ('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split (' '))
                {
                    string next = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && m_Measure.MeasureString (next, font).Width > width)
                    {
                        lines.Add (line);
                        line = word;
                    }
                    else
                    {
                        line = next;
                    }
                }
                lines.Add (line);
            }
            return lines;
        }
    }
}
