// Stand-in for Xfinium.Pdf: pages, their document and colours; PDFsharp writes the file.
using System.Collections.Generic;

using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf
{
    public class PdfFixedDocument
    {
        public List<PdfPage> Pages = new List<PdfPage> ();
    }

    public class PdfPage
    {
        public PdfFixedDocument Document { get; internal set; }
        public PdfGraphics Graphics { get; } = new PdfGraphics ();
        public double Width { get; internal set; }
        public double Height { get; internal set; }
    }

    public class PdfRgbColor
    {
        public byte R, G, B;

        public PdfRgbColor (byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }
    }
}
