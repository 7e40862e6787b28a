using MIRITIA.Core;
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.App;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Controllo di visualizzazione relativo ai target utilizzati per le misurazioni di precisione.
    /// </summary>
	public class PolePanel : View
	{
		/// <summary>
		/// Draws the pole as a triangle tip and a bar carrying m_iNReflector targets, labelled N
		/// down to 1 from left to right. m_iPasso, m_iYc and m_iTargetHW are set in OnDraw and
		/// reused by OnTouchEvent for hit testing.
		/// </summary>
		private bool	m_bDisposed;

		private int 	m_iMulti;
		private double	m_dPoleLength;
		private int		m_iNReflector;
		private double	m_dReflectorDist;
		private double	m_dDistTollerance;
		private int		m_CurrentTarget;
		private bool	m_ShowLegend;

		private Paint	m_drwPen;
		private Paint	m_drwFill;

		private int		m_iPasso;
		private int 	m_iYc;
		private int		m_iTargetHW;

		public delegate void TEventOnTargetClick(int target);
		public event TEventOnTargetClick OnTargetClick;



        /// <summary>
        /// Inizializza una nuova istanza della classe PolePanel.
        /// </summary>
        /// <param name="context" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        public PolePanel (Context context) : base (context)
		{
            Initialize (context, null);
		}

        /// <summary>
        /// Inizializza una nuova istanza della classe PolePanel.
        /// </summary>
        /// <param name="context" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="attrs" type="Android.Util.IAttributeSet">
        ///     <para>
        ///         Attributi del controllo.
        ///     </para>
        /// </param>
        public PolePanel (Context context, IAttributeSet attrs) : base (context, attrs)
		{
            Initialize( context, attrs);
		}

        /// <summary>
        /// Inizializza gli oggetti del controllo
        /// </summary>
        /// <param name="context" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="attrs" type="Android.Util.IAttributeSet">
        ///     <para>
        ///         Attributi del controllo.
        ///     </para>
        /// </param>
        private void Initialize(Context context, IAttributeSet attrs)
		{
            // Size multiplier for strokes and spacing: 2 on tablets, the display density truncated
            // to an integer on high-resolution screens (1.5 becomes 1), otherwise 1.
            if(MIRITIA.Core.Utils.IsTablet(context))
            {
                m_iMulti = 2;
            }
            else if (Core.Utils.IsHighResolution (this.Resources.DisplayMetrics)) {
				m_iMulti = (int)this.Resources.DisplayMetrics.Density;
			} else {
				m_iMulti = 1;
			}

			m_iNReflector = 5;
			// -1 matches no target index, so nothing is highlighted.
			m_CurrentTarget = -1;
			m_ShowLegend = true;

            Components.SetStrings();

            // With no subscriber, OnTouchEvent passes every event to the base view.
            OnTargetClick = null;

			// pennino
			m_drwPen = new Paint ();
			m_drwPen.AntiAlias = true;
			m_drwPen.StrokeWidth = m_iMulti;
			m_drwPen.SetStyle(Paint.Style.Stroke);
			m_drwPen.Color=Color.Black;

			// pennino
			m_drwFill = new Paint ();
			m_drwFill.AntiAlias = true;
			m_drwFill.StrokeWidth = (2 * m_iMulti);
			m_drwFill.SetStyle(Paint.Style.Fill);
			m_drwFill.Color=Color.DarkGray;
		}

        /// <summary>
        /// Richiamato ogni qual volta è necessario effettuare un ridisegno del controllo.
        /// </summary>
        /// <param name="canvas" type="Android.Graphics.Canvas">
        ///     <para>
        ///         Superficie sulla quale disegnare.
        ///     </para>
        /// </param>
        protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw(canvas);
			canvas.DrawColor(Color.Transparent);

            int iWidth = this.MeasuredWidth;
			int iHeight = this.MeasuredHeight;

			m_iYc = iHeight / 2;

			int iPtX = 6 * m_iMulti;
			// Example: a height of 200 with m_iMulti 1 gives m_iYc 100, Yoffset 56, triangle
			// points (0,100), (50,56) and (50,144), and a target size of 88.
			int Yoffset = (m_iYc / 2) + iPtX;

            // inizializzazione punti
			Point[] arrPoints = new Point[3];
            arrPoints[0] = new Point(0, m_iYc);
            arrPoints[1] = new Point(m_iYc / 2, Yoffset);
            // m_iPasso, computed next, divides by m_iNReflector. NReflector must be at least 1,
            // since zero makes that integer division throw. Example: width 550 with the points
            // above gives (550 - 50) / 5 = 100, with target centres at 100 to 500.
            arrPoints[2] = new Point(m_iYc / 2, iHeight - Yoffset);

			//Passo
			m_iPasso = (iWidth - arrPoints[1].X) / m_iNReflector;

			//Dimensione Target
			m_iTargetHW = arrPoints[2].Y - arrPoints[1].Y;

            // Disegno del palo base
            Path POL = new Path();
            POL.MoveTo(arrPoints[0].X, arrPoints[0].Y);
            POL.LineTo(arrPoints[1].X, arrPoints[1].Y);
            POL.LineTo(arrPoints[2].X, arrPoints[2].Y);
            POL.Close();

            m_drwFill.SetStyle(Paint.Style.Fill);
			m_drwFill.Color=Color.Black;
            canvas.DrawPath(POL, m_drwFill);
            
			// Disegno linea di uscita
			m_drwFill.SetStyle(Paint.Style.FillAndStroke);
			m_drwFill.Color = Color.LightGray;
            canvas.DrawRect(arrPoints[1].X, arrPoints[1].Y, iWidth, arrPoints[2].Y, m_drwFill);

            m_drwFill.SetStyle(Paint.Style.Stroke);
			m_drwFill.Color=Color.Black;
            canvas.DrawRect(arrPoints[1].X, arrPoints[1].Y, iWidth, arrPoints[2].Y, m_drwFill);

            // Disegno target
			String sText = "";
			int Xc = 0;

            RectF rRect = new RectF ();
            Rect tRect = new Rect ();

			for (int i = 0; i < m_iNReflector; i++)
			{
				// Centres are counted from the left edge of the view, not from the start of the
				// bar.
				Xc = m_iPasso * (i + 1);

				// rettangolo
				m_drwFill.SetStyle(Paint.Style.FillAndStroke);
				m_drwFill.Color = Color.DarkGray;
				canvas.DrawRect(Xc - (m_iTargetHW / 2), arrPoints[1].Y, Xc + (m_iTargetHW/2), arrPoints[2].Y, m_drwFill);

				m_drwFill.SetStyle(Paint.Style.Stroke);
				m_drwFill.Color=Color.Black;
				canvas.DrawRect(Xc - (m_iTargetHW/2), arrPoints[1].Y, Xc + (m_iTargetHW/2), arrPoints[2].Y, m_drwFill);

				// colore + cerchio
				if((m_iNReflector - 1 - i)== m_CurrentTarget)
				{
					// N - 1 - i maps the leftmost target to index N - 1 and the rightmost to 0, so
					// the index equals the label minus one.
					m_drwFill.Color=Color.Green;
				}
				else
				{
					m_drwFill.Color=Color.Red; 
				}

				rRect.Left = Xc - (m_iTargetHW / 2) + (2 * m_iMulti);
				rRect.Top = arrPoints[1].Y + (2 * m_iMulti);
				rRect.Bottom = arrPoints[2].Y - (2 * m_iMulti);
				rRect.Right = Xc + (m_iTargetHW / 2) - (2 * m_iMulti);

				m_drwFill.SetStyle(Paint.Style.FillAndStroke);
				canvas.DrawOval(rRect, m_drwFill);

				m_drwFill.SetStyle(Paint.Style.Stroke);
				// The white outline uses half the normal stroke, and the width is restored right
				// after for the next target.
				m_drwFill.StrokeWidth = 1 * m_iMulti;
				m_drwFill.Color=Color.White;
				canvas.DrawOval(rRect, m_drwFill);

				m_drwFill.StrokeWidth = 2 * m_iMulti;

				// numero
				m_drwPen.Color=Color.White;
				// GetTextBounds measures only the first character, which is the whole label when
				// it has one digit.
				sText = (m_iNReflector - i).ToString();
                m_drwPen.TextSize = rRect.Width() / 2;
				m_drwPen.GetTextBounds(sText, 0, 1, tRect);
				canvas.DrawText(sText, Xc - (tRect.Width() / 2), arrPoints[0].Y + (tRect.Height() / 2), m_drwPen);
			}


			// Legend brackets: "H" under the bar from the tip to the last target centre, and "h"
			// above it between the first two target centres.
			if (m_ShowLegend) 
			{
				// ultimo target 
				Xc = m_iPasso * (m_iNReflector);
				m_drwPen.Color = Color.DarkGray;

                // Frecce
                POL.MoveTo(arrPoints[0].X, arrPoints[0].Y);
                POL.LineTo(arrPoints[0].X, arrPoints[2].Y + (Yoffset / 2));
                POL.LineTo(Xc, arrPoints[2].Y + (Yoffset / 2));
                POL.LineTo(Xc, arrPoints[2].Y);
				canvas.DrawPath(POL, m_drwPen);

				sText = "H";
				m_drwPen.TextSize = (Yoffset / 2);
				m_drwPen.GetTextBounds(sText, 0, 1, tRect);
				m_drwPen.Color = Color.Black;
                canvas.DrawText (sText, (iWidth / 2) - (tRect.Width() / 2), arrPoints [2].Y + (Yoffset / 2) + tRect.Height(), m_drwPen);

				// primo target 
				m_drwPen.Color = Color.DarkGray;

                POL.MoveTo(m_iPasso, arrPoints[1].Y);
                POL.LineTo(m_iPasso, arrPoints[1].Y - (Yoffset / 2));
                POL.LineTo(m_iPasso * 2, arrPoints[1].Y - (Yoffset / 2));
                POL.LineTo(m_iPasso * 2, arrPoints[1].Y);
                canvas.DrawPath(POL, m_drwPen);

				sText = "h";
				m_drwPen.TextSize = (Yoffset / 2);
				m_drwPen.GetTextBounds (sText, 0, 1, tRect);
				m_drwPen.Color = Color.Black;
				canvas.DrawText (sText, (m_iPasso + (m_iPasso / 2)) - (tRect.Width() / 2), arrPoints [1].Y - (Yoffset / 2), m_drwPen);
			}
		}

        /// <summary>
        /// Richiamato ogni qual volta viene effettuato un evento di touch sul palo.
        /// </summary>
        /// <param name="e" type="Android.Views.MotionEvent">
        ///     <para>
        ///         Evento.
        ///     </para>
        /// </param>
        /// <returns>
        /// Se l'evento è stato gestito restituisce true.
        ///     <para>
        ///         Type: <see cref="System.Boolean"/>
        ///     </para>
        /// </returns>
        public override bool OnTouchEvent (MotionEvent e)
		{
			// Hit testing uses values from the last OnDraw; before the first draw they are all
			// zero.
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up) {
				if (OnTargetClick != null) {
					bool bTargetOK = false;
					int Xc = 0;
					int Yc = m_iYc;

					int Xe = (int)e.GetX ();
					int Ye = (int)e.GetY ();

					int iTarget = -1;

					for (int i = 0; i < m_iNReflector; i++) {
						Xc = m_iPasso * (i + 1);
						if (Xe >= Xc - (m_iTargetHW / 2) && Xe <= Xc + (m_iTargetHW / 2)) {
							// The vertical bound is a square of side m_iTargetHW around m_iYc,
							// matching the drawn target.
							if (Ye >= Yc - (m_iTargetHW / 2) && Ye <= Yc + (m_iTargetHW / 2)) {
								bTargetOK = true;
								// Same index as the highlight in OnDraw, so the value can be fed
								// straight back to CurrentTarget.
								iTarget = m_iNReflector - i - 1;
								break;
							}
						}
					}

					if (bTargetOK && iTarget >= 0 ) {
						OnTargetClick.Invoke (iTarget);
					}

                    // Returning false on Down means this view gets no further events of that
                    // gesture, so the Up branch is normally not reached and a tap is reported
                    // once.
                    return false;
				}
			}

			return base.OnTouchEvent (e);
		}

        /// <summary>
        /// Richiamato ogni qual volta viene chiamato il dispose dell'oggetto.
        /// </summary>
        /// <param name="disposing" type="System.Boolean">
        ///     <para>
        ///         True se richiamato esplicitamente, false se richiamato dal finalizzatore.
        ///     </para>
        /// </param>
        protected override void Dispose (bool disposing)
		{
			// Guards against a second call. The paints are disposed only on an explicit Dispose,
			// but the references are dropped in both cases.
			if (!m_bDisposed)
			{
				if (disposing)
				{
                    m_drwPen.Dispose ();
                    m_drwFill.Dispose ();
				}

				m_drwPen = null;
				m_drwFill = null;

				m_bDisposed = true;
			}

			base.Dispose (disposing);
		}

        /// <summary>
        /// Imposta la proprietà PoleLength del controllo impostandone il valore in base al parametro passato.
        /// </summary>
        public double PoleLength
		{
			set
			{
				m_dPoleLength = value;
			}
		}

        /// <summary>
        /// Restituisce e imposta il numero di riflettori utilizzati dal controllo.
        /// </summary>
        public int NReflector
		{
			get
			{
				return m_iNReflector;             
			}
			set
			{
				if (m_iNReflector != value)
				{
                    m_iNReflector = value;

					Invalidate ();	
				}
			}
		}

        /// <summary>
        /// Imposta la proprietà ReflectorDist del controllo impostandone il valore in base al parametro passato.
        /// </summary>
        public double ReflectorDist
        {
            set
            {
                m_dReflectorDist = value;
            }
        }

        /// <summary>
        /// Imposta la proprietà DistTollerance del controllo impostandone il valore in base al parametro passato.
        /// </summary>
        public double DistTollerance
        {
            set
            {
                m_dDistTollerance = value;
            }
        }

        /// <summary>
        /// Restituisce e imposta il target corrente utilizzato dal controllo.
        /// </summary>
        public int CurrentTarget
		{
			get
			{ 
				return m_CurrentTarget;
			}  
			set
			{
				if (m_CurrentTarget != value)
				{
					m_CurrentTarget = value;
					Invalidate ();
				}
			}
		}

        /// <summary>
        /// Restituisce e imposta la visibilità della legenda del controllo.
        /// </summary>
        public bool ShowLegend
		{
			get
			{ 
				return m_ShowLegend; 
			}  
			set
			{
				if (m_ShowLegend != value)
				{
					m_ShowLegend = value;

					Invalidate ();
				}
			}
		}
	}
}
