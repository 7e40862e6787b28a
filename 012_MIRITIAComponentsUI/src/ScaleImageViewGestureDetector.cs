using MIRITIA.Core;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Java.Lang;
using Android.Graphics;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Classe dedicata alla gestione dei gesti.
    /// </summary>
	public class ScaleImageViewGestureDetector : GestureDetector.SimpleOnGestureListener
	{
		/// <summary>
		/// This listener only forwards double taps to the view. Drags and pinches are handled by
		/// MyTouch, which passes each event to the GestureDetector first.
		/// </summary>
		private readonly ImageViewExtended m_ScaleImageView;

        /// <summary>
        /// Inizializza una nuova istanza della classe ScaleImageViewGestureDetector.
        /// </summary>
        /// <param name="imageView" type="MIRITIA.Components.UI.ImageViewExtended"> 
        ///     <para>
        ///         Controllo sul quale verranno gestiti i gesti.
        ///     </para> 
        /// </param>
        public ScaleImageViewGestureDetector (ImageViewExtended imageView)
		{
			m_ScaleImageView = imageView;
		}

        /// <summary>
        /// Richiamato ogni qual volta viene effettuato un gesto su un imageView.
        /// </summary>
        /// <param name="e" type="Android.Views.MotionEvent">
        ///     <para>
        ///         Oggetto contenente le informazioni del gesto effettuato.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         Se l'evento è stato gestito restituisce true.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Boolean"/>
        ///     </para>
        /// </returns>
        public override bool OnDown (MotionEvent e)
		{
			// Returning true marks every Down as handled, so MyTouch takes its early branch and
			// records the drag start point there.
			return true;
		}

        /// <summary>
        /// Richiamato ogni qual volta viene fatto un doppio tocco sull'imageView.
        /// </summary>
        /// <param name="e" type="Android.Views.MotionEvent">
        ///     <para>
        ///         Oggetto contenente le informazioni del gesto effettuato.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         Se l'evento è stato gestito restituisce true.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Boolean"/>
        ///     </para>
        /// </returns>
        public override bool OnDoubleTap (MotionEvent e)
		{
            // Toggles between the fitted scale and the maximum, centred on the tapped point.
            // Cutting then pulls the image back inside the view.
            m_ScaleImageView.MaxZoomTo((int) e.GetX(), (int) e.GetY());
			m_ScaleImageView.Cutting();

			return true;
		}
	}

    /// <summary>
    /// Classe dedicata alla gestione dei controlli Immagine.
    /// </summary>
	public class ImageViewExtended : ImageView
	{
		/// <summary>
		/// Shows a drawable through an image matrix. The fitted scale from SetFrame is the lower
		/// zoom limit and m_MaxScale is the upper one. Changes to m_Matrix take effect only when
		/// ImageMatrix is assigned, which SetFrame, ZoomTo and Cutting do at their end.
		/// </summary>
		private Context m_Context;
        /// <summary>
        /// This is an absolute scale, not a factor over the fitted scale: 10 means one image pixel
        /// spans ten view pixels.
        /// </summary>
        private float m_MaxScale = 10;
		/// <summary>
		/// Shared buffer for GetValue, so reading a matrix value does not allocate.
		/// </summary>
		private float[] m_MatrixValues = new float[9];

		internal Matrix m_Matrix;
		internal int m_Width;
		internal int m_Height;
		private int m_IntrinsicWidth;
		private int m_IntrinsicHeight;
		/// <summary>
		/// Fitted scale from the last SetFrame. The live scale is read from the matrix through
		/// Scale.
		/// </summary>
		internal float m_Scale;
		internal float m_MinScale;

        internal GestureDetector m_GestureDetector;

        /// <summary>
        /// Inizializza una nuova istanza della classe ImageViewExtended.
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
        public ImageViewExtended (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			m_Context = context;
			Initialize ();
		}

        /// <summary>
        /// Inizializza una nuova istanza della classe ImageViewExtended.
        /// </summary>
        /// <param name="javaReference" type="System.IntPtr">
        /// </param>
        /// <param name="transfer" type="Android.Runtime.JniHandleOwnership">
        /// </param>
        public ImageViewExtended (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
        {
            Initialize ();
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe ImageViewExtended.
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
        /// <param name="defStyle" type="System.Int32">
        /// </param>
        public ImageViewExtended (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			m_Context = context;
			Initialize();
		}

        /// <summary>
        /// Imposta la proprietà ImageBitmap del controllo impostandone il valore in base al parametro passato.
        /// </summary>
        /// <param name="bm" type="Android.Graphics.Bitmap">
        ///     <para>
        ///         Parametro da utilizzare per impostare la proprietà ImageBitmap del controllo.
        ///     </para>
        /// </param>
		public override void SetImageBitmap(Android.Graphics.Bitmap bm)
		{
			base.SetImageBitmap (bm);

			// Re-reads the new drawable's intrinsic size and refits it. PostInvalidate also works
			// off the UI thread.
			Initialize();
			this.PostInvalidate();
		}

        /// <summary>
        /// Imposta la proprietà ImageResource del controllo impostandone il valore in base al parametro passato.
        /// </summary>
        /// <param name="resId" type="System.Int32">
        ///     <para>
        ///         Parametro da utilizzare per impostare la proprietà ImageResource del controllo.
        ///     </para>
        /// </param>
        public override void SetImageResource (int resId)
		{
			base.SetImageResource (resId);
			// Same refit as SetImageBitmap, without the extra invalidate.
			Initialize ();
		}

        /// <summary>
        /// Inizializza gli oggetti del controllo.
        /// </summary>
		private void Initialize()
		{
			// ImageMatrix is honoured only with the Matrix scale type.
			SetScaleType(ScaleType.Matrix);

			m_Matrix = new Matrix();

			// With no drawable, the intrinsic sizes keep their previous values and no new touch
			// listener is attached.
			if (Drawable != null)
			{
				m_IntrinsicWidth = Drawable.IntrinsicWidth;
				m_IntrinsicHeight = Drawable.IntrinsicHeight;

				// A new listener replaces the previous one on each call, so pan and pinch state
				// start fresh with every image.
				SetOnTouchListener(new MyTouch(this));
			}

			// Reapplies the current frame, which also runs the fit in
			// SetFrame.
			SetFrame(Left, Top, Right, Bottom);

            m_GestureDetector = new GestureDetector (m_Context, new ScaleImageViewGestureDetector (this));
		}

        /// <summary>
        /// Setta le dimensioni del controllo.
        /// </summary>
        /// <param name="l" type="System.Int32">
        ///     <para>
        ///         Coordinata del bordo sinistro.
        ///     </para>
        /// </param>
        /// <param name="t" type="System.Int32">
        ///     <para>
        ///         Coordinata del bordo superiore.
        ///     </para>
        /// </param>
        /// <param name="r" type="System.Int32">
        ///     <para>
        ///         Coordinata del bordo destro.
        ///     </para>
        /// </param>
        /// <param name="b" type="System.Int32">
        ///     <para>
        ///         Coordinata del bordo inferiore.
        ///     </para>
        /// </param>
        /// <returns>
        /// </returns>
        protected override bool SetFrame(int l, int t, int r, int b)
		{
			// The fit is recomputed from scratch on every frame change, discarding any zoom or
			// pan.
			m_Width = r - l;
			m_Height = b - t;

			m_Matrix.Reset();

			int viewWidth = r - l;
			// Fit to width first, and if the scaled height then overflows, fit to height instead.
			// Example: a 1000×500 view and a 2000×2000 image give 0.5 by width; 0.5 × 2000 = 1000
			// > 500, so the scale becomes 500 / 2000 = 0.25.
			m_Scale = ((float)viewWidth) / m_IntrinsicWidth;

			int top = 0;
			int left = 0;

			if (m_Scale * m_IntrinsicHeight > this.m_Height)
			{
				m_Scale = ((float)this.m_Height) / this.m_IntrinsicHeight;
				m_Matrix.PostScale(m_Scale, m_Scale);
				left = (r - this.m_Width) / 2;
			}
			else
			{
				m_Matrix.PostScale(m_Scale, m_Scale);
				top = (b - this.m_Height) / 2;
			}

			m_Matrix.PostTranslate(left, top);

			ImageMatrix = m_Matrix;

			// The fitted scale is the zoom-out limit in ZoomTo and the scale MaxZoomTo returns to.
			m_MinScale = m_Scale;

			// ZoomTo takes a factor on the current scale. A factor of 1 keeps the fitted scale,
			// and the centre point adds no shift.
			// Cutting then centres the image along its shorter side.
			ZoomTo(1, m_Width / 2, m_Height / 2);
			Cutting();

			return base.SetFrame(l, t, r, b);
		}

        /// <summary>
        /// Restituisce un valore dell'oggetto Matrix.
        /// </summary>
        /// <param name="matrix" type="Android.Graphics.Matrix">
        ///     <para>
        ///         Oggetto dal quale bisogna recuperare le informazioni.
        ///     </para>
        /// </param>
        /// <param name="whichValue" type="System.Int32">
        ///     <para>
        ///         Valore da recuperare dall'oggetto matrix.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         Restituisce un valore decimale.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Single"/>
        ///     </para>
        /// </returns>
        private float GetValue(Matrix matrix, int whichValue)
		{
			matrix.GetValues(m_MatrixValues);

			return m_MatrixValues[whichValue];
		}

        /// <summary>
        /// Restituisce la scala corrente.
        /// </summary>
        public float Scale
        {
            get
            {
                // Reads only the X scale. Every PostScale here uses equal X and Y factors, so this
                // value stands for both axes.
                return GetValue(m_Matrix, Matrix.MscaleX);
            }
        }

        /// <summary>
        /// Restituisce il valore da utilizzare sull'asse X durante i movimenti sul controllo.
        /// </summary>
        public float TranslateX
        {
            get
            {
                return GetValue(m_Matrix, Matrix.MtransX);
            }
        }

        /// <summary>
        /// Restituisce il valore da utilizzare sull'asse Y durante i movimenti sul controllo.
        /// </summary>
        public float TranslateY
        {
            get
            {
                return GetValue(m_Matrix, Matrix.MtransY);
            }
        }

        /// <summary>
        /// Esegue lo zoom dell'immagine ad una posizione.
        /// </summary>
        /// <param name="x" type="System.Int32">
        ///     <para>
        ///         Valore da utilizzare sulla X per lo zoom.
        ///     </para>
        /// </param>
        /// <param name="y" type="System.Int32">
        ///     <para>
        ///         Valore da utilizzare sulla Y per lo zoom.
        ///     </para>
        /// </param>
        public void MaxZoomTo(int x, int y)
		{
			// Toggle: more than 0.1 above the fitted scale zooms back out to it, otherwise in to
			// m_MaxScale. Example with a fitted 0.25: at 0.3 the difference 0.05 gives a factor of
			// 10 / 0.3 ≈ 33.3, and at 5 the factor is 0.25 / 5 = 0.05.
			if (m_MinScale != Scale && Scale - m_MinScale > 0.1f)
			{
                float scale = m_MinScale / Scale;

                ZoomTo(scale, x, y);
			}
			else
			{
				float scale = m_MaxScale / Scale;

				ZoomTo(scale, x, y);
			}
		}

        /// <summary>
        /// Esegue lo zoom dell'immagine ad una posizione.
        /// </summary>
        /// <param name="scale" type="System.Single">
        ///     <para>
        ///         Valore da utilizzare per impostare la scala.
        ///     </para>
        /// </param>
        /// <param name="x" type="System.Int32">
        ///     <para>
        ///         Valore da utilizzare sulla X per lo zoom.
        ///     </para>
        /// </param>
        /// <param name="y" type="System.Int32">
        ///     <para>
        ///         Valore da utilizzare sulla Y per lo zoom.
        ///     </para>
        /// </param>
        public void ZoomTo (float scale, int x, int y)
		{
            // Clamps the factor so the result stays within m_MinScale and m_MaxScale. The upper
            // clamp is checked only when zooming in, with a factor of at least 1.
            if (Scale * scale < m_MinScale) 
			{
                scale = m_MinScale / Scale;
			}
			else if (scale >= 1 && Scale * scale > m_MaxScale) 
			{
                scale = m_MaxScale / Scale;
			}

			// Scaling acts about the matrix origin, and the next translation turns it into scaling
			// about the view centre. Example: width 1000 and factor 2 shift by -(2000 - 1000) / 2
			// = -500.
			m_Matrix.PostScale(scale, scale);
			m_Matrix.PostTranslate(-(m_Width * scale - m_Width) / 2, -(m_Height * scale - m_Height) / 2);			
			// Moves the content that was under (x, y) to the view centre. Example: x = 750 with
			// width 1000 and factor 2 shifts by -(750 - 500) × 2 = -500. A point already at the
			// centre gives no shift.
			m_Matrix.PostTranslate(-(x - (m_Width / 2)) * scale, 0);
			m_Matrix.PostTranslate(0, -(y - (m_Height / 2)) * scale);

			ImageMatrix = m_Matrix;
		}

        /// <summary>
        /// Esegue un'operazione di taglio dell'immagine.
        /// </summary>
        public void Cutting ()
		{
			// Displayed size at the current scale, truncated to whole pixels.
			int width = (int)(m_IntrinsicWidth * Scale);
			int height = (int)(m_IntrinsicHeight * Scale);

			// The right and bottom edges are pinned first so no gap opens inside the view, then
			// the left and top edges. The second check wins when the image is smaller than the
			// view.
			if (TranslateX < -(width - m_Width))
			{
				m_Matrix.PostTranslate(-(TranslateX + width - m_Width), 0);
			}

			if (TranslateX > 0)
			{
                m_Matrix.PostTranslate(-TranslateX, 0);
			}

			if (TranslateY < -(height - m_Height))
			{
                m_Matrix.PostTranslate(0, -(TranslateY + height - m_Height));
			}

			if (TranslateY > 0)
			{
				m_Matrix.PostTranslate(0, -TranslateY);
			}

			// A smaller image, already pinned to 0 above, is then centred. Example: a view width
			// of 1000 and a displayed width of 600 end at TranslateX 200.
			if (width < m_Width)
			{
				m_Matrix.PostTranslate((m_Width - width) / 2, 0);
			}

			if (height < m_Height)
			{
				m_Matrix.PostTranslate(0, (m_Height - height) / 2);
			}

			ImageMatrix = m_Matrix;
		}

        /// <summary>
        /// Calcola la distanza tra due punti.
        /// </summary>
        /// <param name="x0" type="System.Single">
        ///     <para>
        ///         Primo punto sull'asse X.
        ///     </para>
        /// </param>
        /// <param name="x1" type="System.Single">
        ///     <para>
        ///         Secondo punto sull'asse X.
        ///     </para>
        /// </param>
        /// <param name="y0" type="System.Single">
        ///     <para>
        ///         Primo punto sull'asse Y.
        ///     </para>
        /// </param>
        /// <param name="y1" type="System.Single">
        ///     <para>
        ///         Secondo punto sull'asse Y.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         Restituisce la distanza tra i punti passatio come parametro.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Single"/>
        ///     </para>
        /// </returns>
		internal float Distance (float x0, float x1, float y0, float y1)
		{
			// Argument order is both X values, then both Y values.
			float x = x0 - x1;
			float y = y0 - y1;

            return Android.Util.FloatMath.Sqrt (x * x + y * y);
		}

        /// <summary>
        /// Calcola e restituisce la distanza della visualizzazione.
        /// </summary>
        /// <returns>
        ///     <para>
        ///         Restituisce la lunghezza della diagonale della visualizzazione.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Single"/>
        ///     </para>
        /// </returns>
		internal float DispDistance ()
		{
            // Diagonal of the view, used to normalise pinch movement; a 600×800 view gives 1000.
            return Android.Util.FloatMath.Sqrt(m_Width * m_Width + m_Height * m_Height);
		}
	}

    /// <summary>
    /// Classe utilizzata per la gestione dell'evento onTouch.
    /// </summary>
    public class MyTouch : Java.Lang.Object, View.IOnTouchListener
	{
		/// <summary>
		/// Pans with one finger and pinch-zooms with two, running Cutting after each change.
		/// m_IsScaling blocks panning from the first two-finger down until the last finger lifts.
		/// </summary>
		private ImageViewExtended m_ImageView;
		private float m_PreviousDistance;
		private int m_PreviousMoveX;
		private int m_PreviousMoveY;
		private bool m_IsScaling;

        /// <summary>
        /// Inizializza una nuova istanza della classe MyTouch.
        /// </summary>
        /// <param name="imageView" type="MIRITIA.Components.UI.ImageViewExtended">
        ///     <para>
        ///         Controllo ImageView sul quale applicare eventi e informazioni.
        ///     </para>
        /// </param>
        public MyTouch (ImageViewExtended imageView)
            : base ()
		{
			m_ImageView = imageView;
		}

        /// <summary>
        /// Richiamato ogni qual volta si tocca lo schermo.
        /// </summary>
        /// <param name="v" type="Android.Views.View">
        ///     <para>
        ///         View sulla quale viene preso l'evento
        ///     </para>
        /// </param>
        /// <param name="e" type="Android.Views.MotionEvent">
        ///     <para>
        ///         Evento avvenuto.
        ///     </para>
        /// </param>
        /// <returns>        
        ///     <para>
        ///         Se l'evento è stato gestito restituisce true.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Boolean"/>
        ///     </para>
        /// </returns>
        public bool OnTouch (View v, MotionEvent e)
		{
			return DoOnTouchEvent(e);
		}

        /// <summary>
        /// Esegue le operazioni per la gestione degli eventi OnTouch.
        /// </summary>
        /// <param name="e" type="Android.Views.MotionEvent">
        ///     <para>
        ///         Evento avvenuto.
        ///     </para>
        /// </param>
        /// <returns>        
        ///     <para>
        ///         Se l'evento è stato gestito restituisce true.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Boolean"/>
        ///     </para>
        /// </returns>
        public bool DoOnTouchEvent(MotionEvent e)
		{
            // Events the detector consumes (every Down, and double taps) also reset the pan
            // origin. The next Move then measures from the new touch point instead of from where
            // the last gesture ended.
            if (m_ImageView.m_GestureDetector.OnTouchEvent (e))
			{
				m_PreviousMoveX = (int)e.GetX();
				m_PreviousMoveY = (int)e.GetY();

				return true;
			}
			
			int pointCount = e.PointerCount;

            switch (e.Action) 
			{
			    case MotionEventActions.Down:
                // e.Action carries the pointer index, so these cases match a finger landing with
                // index 0 or 1 only.
                case MotionEventActions.Pointer1Down:
			    case MotionEventActions.Pointer2Down: 
                    if (pointCount >= 2) 
				    {
					    float distance = m_ImageView.Distance(e.GetX(0), e.GetX(1), e.GetY(0), e.GetY(1));

					    m_PreviousDistance = distance;
					    m_IsScaling = true;
				    }
				break;

			    case MotionEventActions.Move:
                    if (pointCount >= 2 && m_IsScaling) 
				    {
					    float distance = m_ImageView.Distance(e.GetX(0), e.GetX(1), e.GetY(0), e.GetY(1));
					    // The change in finger spread since the last Move, relative to the view
					    // diagonal, plus one and squared. Example: with a diagonal of 1000, a
					    // spread growing by 100 gives (1 + 0.1)² = 1.21, and one shrinking by 100
					    // gives 0.81.
					    float scale = (distance - m_PreviousDistance) / m_ImageView.DispDistance();

					    // Updated on every Move, so each step applies only the change since the
					    // previous one.
					    m_PreviousDistance = distance;

					    scale++;
					    scale = scale * scale;

					    // Zoom is always about the view centre, not the point between the fingers.
					    m_ImageView.ZoomTo(scale, m_ImageView.m_Width / 2, m_ImageView.m_Height / 2);
					    m_ImageView.Cutting();
				    } 
                    else if (!m_IsScaling)
				    {
					    // Delta from the previous point. Translating by its negation makes the
					    // image follow the finger.
					    int moveX = m_PreviousMoveX - (int)e.GetX();
					    int moveY = m_PreviousMoveY - (int)e.GetY();

					    m_PreviousMoveX = (int)e.GetX();
					    m_PreviousMoveY = (int)e.GetY();

                        m_ImageView.m_Matrix.PostTranslate (-moveX, -moveY);
					    m_ImageView.Cutting();
				    }
				break;

			    case MotionEventActions.Up:
                    // Controllo se sono state toccati piu punti
				case MotionEventActions.Pointer1Up:
				case MotionEventActions.Pointer2Up: 
                    // PointerCount still includes the finger going up, so lifting one of two
                    // fingers reports 2 and keeps m_IsScaling set. The flag clears only on the
                    // final Up.
                    if (pointCount <= 1)
                    {
                        m_IsScaling = false;
                    }
				break;

			    case MotionEventActions.Cancel:
				break;

			    case MotionEventActions.Outside:
				break;
            }

			// Always true so the view keeps receiving the rest of the gesture.
			return true;
		}
	}
}
