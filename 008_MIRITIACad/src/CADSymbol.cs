/*
 * Android view that draws one glyph of an XCADFont. Data holds the glyph number as decimal text.
 * OnDraw asks the font to trace that glyph while a temporary OnDrawLine handler turns each font
 * segment into a line on the canvas. Until SetFontSymbols supplies a font, only the transparent
 * clear is drawn. When the font has no data for the number, a small black square marks the centre
 * instead.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace MIRITIA.Cad
{
    /// <summary>
    /// View del simbolo, disegna il carattere del font dei simboli indicato da Data
    /// </summary>
    public class CADSymbol : View
    {
        Context m_context;
        bool m_bDisposed;

        private Paint paintBlack;

        XCADFont m_fontSymbols;

        string m_data;
        /// <summary>
        /// Canvas of the draw in progress, kept so the line handler, which receives only
        /// coordinates, can draw on it.
        /// </summary>
        Canvas m_canvas;
        Android.Graphics.Rect rectBounds;

        public CADSymbol(Context context) : base(context)
        {
            this.Initialize(context);
        }

        public CADSymbol(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Initialize(context);
        }

        public CADSymbol(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.Initialize(context);
        }

        void Initialize(Context context)
        {
            m_context = context;
            m_bDisposed = false;
            m_fontSymbols = null;
            m_data = "";
            m_canvas = null;

            this.rectBounds = new Android.Graphics.Rect();

            paintBlack = new Paint();
            paintBlack.AntiAlias = true;
            paintBlack.SetStyle(Paint.Style.Fill);
            paintBlack.Color = Android.Graphics.Color.Black;
        }

        protected override void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (paintBlack != null)
                        paintBlack.Dispose();
                }
                paintBlack = null;
                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

			m_canvas = canvas;

            canvas.DrawColor(Android.Graphics.Color.Transparent);
            if (m_fontSymbols != null)
            {
                if (m_data.Length > 0)
                {
                    // Inset drawing area: with Width 100 and Height 60 it is (1,2)-(97,58), so 96
                    // by 56 pixels.
                    rectBounds = new Android.Graphics.Rect(1, 2, Width - 3, Height - 2);
                    // Data must be decimal text in the Int16 range; Convert.ToInt16 throws
                    // otherwise.
                    Int16 num = System.Convert.ToInt16(m_data);
                    TCADChar tc = m_fontSymbols.GetChar(num);
                    if (tc != null)
                    {
                        char car = (char)num;
                        // The handler is attached only while this glyph is traced, so the font
                        // holds no reference to this view between draws.
                        m_fontSymbols.OnDrawLine += new EventOnFontDrawLine(fontOnFontDrawLine);
                        System.Drawing.Rectangle drawBounds = new System.Drawing.Rectangle(rectBounds.Left, rectBounds.Top, rectBounds.Width(), rectBounds.Height());
                        m_fontSymbols.DrawCharOnCanvas(car, drawBounds);
                        m_fontSymbols.OnDrawLine -= new EventOnFontDrawLine(fontOnFontDrawLine);
                        tc = null;
                    }
                    else
                    {
                        // Fallback marker, a 6 by 6 square near the centre; for the 96 by 56 area
                        // above it spans (47,28)-(53,34).
                        Android.Graphics.Rect rect = new Android.Graphics.Rect(rectBounds.Left + rectBounds.Width() / 2 - 2, rectBounds.Top + rectBounds.Height() / 2 - 2,
                                    rectBounds.Left + rectBounds.Width() / 2 + 4, rectBounds.Top + rectBounds.Height() / 2 + 4);
                        canvas.DrawRect(rect, paintBlack);
                    }
                }
            }
        }

        /// <summary>
        /// Places the font origin at the centre of rectBounds and negates Y because canvas Y grows
        /// downward; coordinates are truncated to whole pixels before the shift.
        /// </summary>
        private void fontOnFontDrawLine(double dX1, double dY1, double dX2, double dY2)
        {
            int ax = rectBounds.Left + rectBounds.Width() / 2;
            int ay = rectBounds.Top + rectBounds.Height() / 2;
            if (m_canvas != null)
            {
                m_canvas.DrawLine((float)(ax + (int)dX1), (float)(ay - (int)dY1), (float)(ax + (int)dX2), (float)(ay - (int)dY2), paintBlack);
            }
        }

        /// <summary>
        /// Only stores the font; the view is not invalidated, so the change shows on the next
        /// redraw.
        /// </summary>
        public void SetFontSymbols(XCADFont fontSymbols) {
			m_fontSymbols = fontSymbols;
		}

		public string Data
        {
            get { return m_data; }
            set
            {
                if (m_data != value)
                {
                    m_data = value;
                    Invalidate();
                }
            }
        }
    }
}
