// Stand-in for Xfinium.Pdf.Graphics: fonts, brushes, pens, images and string drawing, recorded on the
// page and drawn through PDFsharp when the document is saved.
using System;
using System.Collections.Generic;
using System.IO;

using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace Xfinium.Pdf.Graphics
{
    public enum PdfStandardFontFace { Helvetica }

    public enum PdfStringHorizontalAlign { Left, Center, Right }

    public enum PdfStringVerticalAlign { Top, Middle, Bottom }

    public class PdfStandardFont
    {
        public PdfStandardFontFace Face;
        public double Size;
        public bool Bold;

        public PdfStandardFont (PdfStandardFontFace face, double size)
        {
            Face = face;
            Size = size;
        }

        internal XFont ToXFont ()
        {
            // No system fonts are assumed: PDFsharp's own fallback resolver embeds its built-in faces.
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver ();
            }
            return new XFont (Face.ToString (), Size, Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }
    }

    public class PdfBrush
    {
        public PdfRgbColor Color;

        public PdfBrush (PdfRgbColor color)
        {
            Color = color;
        }

        internal XBrush ToXBrush ()
        {
            return new XSolidBrush (XColor.FromArgb (Color.R, Color.G, Color.B));
        }
    }

    public class PdfPen
    {
        public PdfRgbColor Color;
        public double Width;

        public PdfPen (PdfRgbColor color, double width)
        {
            Color = color;
            Width = width;
        }
    }

    /// <summary>A JPEG, PNG or BMP image read from a stream.</summary>
    public class PdfImage
    {
        internal readonly byte[] Data;

        public PdfImage (Stream stream)
        {
            MemoryStream copy = new MemoryStream ();
            stream.CopyTo (copy);
            Data = copy.ToArray ();
        }

        internal XImage ToXImage ()
        {
            return XImage.FromStream (new MemoryStream (Data));
        }
    }

    public class PdfStringAppearanceOptions
    {
        public PdfStandardFont Font = new PdfStandardFont (PdfStandardFontFace.Helvetica, 12);
        public PdfBrush Brush = new PdfBrush (new PdfRgbColor (0, 0, 0));
    }

    /// <summary>X and Y place the top of the text; with a Width the text is aligned inside it, else around X.</summary>
    public class PdfStringLayoutOptions
    {
        public double X;
        public double Y;
        public double Width;
        public PdfStringHorizontalAlign HorizontalAlign;
    }

    /// <summary>Records the drawing of a page; PDFsharp replays it when the document is saved.</summary>
    public class PdfGraphics
    {
        private readonly List<Action<XGraphics>> m_Ops = new List<Action<XGraphics>> ();

        public void DrawString (string text, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout)
        {
            XFont font = appearance.Font.ToXFont ();
            XBrush brush = appearance.Brush.ToXBrush ();
            double x = layout.X;
            double y = layout.Y;
            double width = layout.Width;
            PdfStringHorizontalAlign align = layout.HorizontalAlign;

            m_Ops.Add (g =>
            {
                double w = g.MeasureString (text, font).Width;
                double left = x;
                if (align == PdfStringHorizontalAlign.Center)
                {
                    left = width > 0 ? x + (width - w) / 2 : x - w / 2;
                }
                else if (align == PdfStringHorizontalAlign.Right)
                {
                    left = width > 0 ? x + width - w : x - w;
                }
                g.DrawString (text, font, brush, left, y, XStringFormats.TopLeft);
            });
        }

        internal void FillRectangle (PdfRgbColor color, double x, double y, double w, double h)
        {
            m_Ops.Add (g => g.DrawRectangle (new XSolidBrush (XColor.FromArgb (color.R, color.G, color.B)), x, y, w, h));
        }

        internal void DrawLine (PdfPen pen, double x1, double y1, double x2, double y2)
        {
            m_Ops.Add (g => g.DrawLine (new XPen (XColor.FromArgb (pen.Color.R, pen.Color.G, pen.Color.B), pen.Width), x1, y1, x2, y2));
        }

        internal void DrawImage (PdfImage image, double x, double y, double w, double h)
        {
            m_Ops.Add (g => g.DrawImage (image.ToXImage (), x, y, w, h));
        }

        internal void Render (XGraphics g)
        {
            foreach (Action<XGraphics> op in m_Ops)
            {
                op (g);
            }
        }
    }
}
