/*
 * Implements a touch-driven sketch panel on which the user draws freehand pen strokes, places red
 * arrows that can be moved or rotated, and places multi-line text labels that can be dragged.
 * OnTouch routes each gesture through Touch_start, Touch_move and Touch_up, which act on the
 * current DrawingMod flags and on the currently selected arrow or text. Pen strokes are committed
 * to an offscreen bitmap. Arrows and texts stay as live objects in two lists that OnDraw paints
 * over that bitmap on every frame. One shared Paint is used by the pen, the arrows and the texts,
 * and each object's Draw changes it and then restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;

using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// The view registers itself as its own touch listener in Initialize. It keeps the bitmap, the
	/// object lists and the selection state between touch events.
	/// </summary>
	public class PanelBrush : View, View.IOnTouchListener
	{
		/// <summary>
		/// Flag values that can be combined; Arrow and Text are tested with bit masks, while Pen is
		/// only recognised when the modality equals Pen exactly.
		/// </summary>
		[Flags]
		public enum DrawingMod
		{
			None	= 0x0000,
			Arrow	= 0x0001,
			Pen		= 0x0002,
			Text	= 0x0004,
		}

		/// <summary>
		/// Alternates on each handled gesture. Down is processed only in DoTouchDown and Up only in
		/// DoTouchUp, so a Down and an Up are always paired.
		/// </summary>
		public enum TouchState
		{
			DoTouchUp	 = 0,
			DoTouchDown  = 1
		}
		
		/// <summary>
		/// Minimum movement in pixels on either axis before a pen move extends the path; smaller
		/// jitters are ignored.
		/// </summary>
		private const short TOUCH_TOLERANCE = 4;
		/// <summary>
		/// m_Canvas draws into m_Bitmap once OnSizeChanged, Resize or Clear has created it. Before
		/// that it is an unbacked Canvas, and it is also unbacked after an out-of-memory failure.
		/// </summary>
		private Bitmap  m_Bitmap;
		private Canvas  m_Canvas;
		/// <summary>
		/// Holds only the stroke in progress. Touch_up copies it onto m_Canvas and resets it.
		/// </summary>
		private Path    m_Path;
		private Paint   m_BitmapPaint;
		/// <summary>
		/// Shared by the pen, Arrow.Draw and Text.Draw. Those methods restore its colour to black
		/// afterwards, so the pen keeps the settings from Initialize.
		/// </summary>
		private Paint   m_Paint;
		/// <summary>
		/// The last touch point. For the pen it is the previous curve point; for drag thresholds it
		/// is the point where the finger went down.
		/// </summary>
		private float   m_X, m_Y;
		private bool	m_IsEmpty;
		internal bool	m_IsModified;
		internal bool	m_IsClear;
		private bool	m_Disposed;
		private List<Arrow> m_lstArrow;
		private List<Text> m_lstText;
		/// <summary>
		/// Carried from one gesture to the next. It stays true after a tap selects an arrow, so the
		/// next drag that starts outside every arrow bound rotates the selected arrow.
		/// </summary>
		private bool m_bStartRotation;
		private DrawingMod m_dmModality;
		private bool m_bAllowDrawArrow;
		private Arrow m_arrowSelected;
		private Text m_textSelected;
		private TouchState m_touchState;
		/// <summary>
		/// Set by a handled Move and cleared at the end of OnDraw, so at most one move is applied
		/// per drawn frame.
		/// </summary>
		private bool m_bMoving;
		/// <summary>
		/// Cached panel size used for centring new objects and for the out-of-panel checks in
		/// Touch_up. It is 0 until a bitmap is created or RecalculatePanelSize runs.
		/// </summary>
		private int m_iPnlWidth, m_iPnlHeight;
		/// <summary>
		/// Bitmask passed to the component dialog as its checked value and updated with the user's
		/// last choice.
		/// </summary>
		private int m_iCheckedValuePointName;

		public int FontSize;

		public PanelBrush(Context context) 
      : base(context)
		{
      Initialize();
		}

		public PanelBrush(Context context, IAttributeSet attrs) 
			: base(context, attrs)
		{
			Initialize();
		}

		public PanelBrush(Context context, IAttributeSet attrs, int defStyle) 
			: base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Shared by all three constructors. The pen paint is a 4-px anti-aliased black stroke with
		/// round joins and caps, and the starting modality is Pen.
		/// </summary>
		public void Initialize()
		{
			Components.SetStrings();
			m_bMoving = false;
			m_Disposed = false;
			m_IsEmpty = true;
			m_IsModified = false;
			m_IsClear = false;
			m_bAllowDrawArrow = false;

			// storyboard of the drawing crossed by the user
      m_Path = new Path();

			// canvas that will hold the actual drawing
      m_Canvas = new Canvas();
      
      m_BitmapPaint = new Paint((PaintFlags)PaintFlags.Dither);
      m_Paint = new Paint((PaintFlags)PaintFlags.AntiAlias);
      m_Paint.Color = Android.Graphics.Color.Black;
      m_Paint.StrokeWidth = 4;
      m_Paint.Dither = true;
      m_Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
      m_Paint.StrokeJoin = Android.Graphics.Paint.Join.Round;
      m_Paint.StrokeCap = Android.Graphics.Paint.Cap.Round;

			// frecce
			m_lstArrow = new List<Arrow>();
			
			// testi
			m_lstText = new List<Text>();

			// modalità di default: penna su foglio
			m_dmModality = DrawingMod.Pen;

			// eventuale freccia selezionata
			m_arrowSelected = null;

			// eventuale testo selezionato
      m_textSelected = null;

			// risposta al touch
      m_touchState = TouchState.DoTouchDown;

			// ampiezza e altezza del pannello in cui è contenuto la penna
      m_iPnlWidth = 0;
      m_iPnlHeight = 0;

			// 15 is 1 | 2 | 4 | 8, the OR of the four item values that DrawText passes to the
			// dialog.
			m_iCheckedValuePointName = 15;

      // mi segno l'oggetto come listener del touch
			SetOnTouchListener(this);
		}

		/// <summary>
		/// Runs the cleanup only once, guarded by m_Disposed. Any exception raised during cleanup
		/// or in the base Dispose is swallowed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(!m_Disposed)
				{
					if(disposing)
					{
						if(m_Bitmap != null && !m_Bitmap.IsRecycled)
						{
							m_Bitmap.Recycle();
						}

						if(m_Canvas != null)
						{
							m_Canvas.Dispose();
						}

						if(m_Paint != null)
						{
							m_Paint.Dispose();
						}

						if(m_Paint != null)
						{
							m_Paint.Dispose();
						}

						if(m_BitmapPaint != null)
						{
							m_BitmapPaint.Dispose();
						}

						if(m_Path != null)
						{
							m_Path.Reset();
						}
					}

					// Cleared on both the disposing and the finalizer path, so the draw code no
					// longer sees the bitmap or canvas.
					m_Bitmap = null;
					m_Canvas = null;
					m_Disposed = true;
				}
				
				base.Dispose(disposing);
			}
			catch(Exception)
			{

			}
		}

		/// <summary>
		/// Paints the current frame. The bitmap may be null after an out-of-memory failure; the
		/// arrows and texts are still drawn in that case.
		/// </summary>
		protected override void OnDraw(Canvas canvas)
		{
			try
			{
				// The live stroke is painted first and the committed bitmap after it, so committed
				// strokes cover the live one where they overlap.
				canvas.DrawPath(m_Path, m_Paint);

				if(m_Bitmap != null && !m_Bitmap.IsRecycled)
				{
					canvas.DrawBitmap(m_Bitmap, 0, 0, m_BitmapPaint);
				}

				// disegno tutte le frecce
				foreach(Arrow arr in m_lstArrow)
				{
					// The dashed selection border and handle are drawn on every arrow while Arrow
					// mode is set, not only on the selected arrow.
					arr.Draw(canvas, m_Paint, (m_dmModality & DrawingMod.Arrow) == DrawingMod.Arrow);
				}

				// disegno tutti i testi
				foreach (Text txt in m_lstText)
				{
					txt.Draw(canvas, m_Paint, (m_dmModality & DrawingMod.Text) == DrawingMod.Text);
				}

				// Re-enables the next Move in OnTouch; without this reset, moves would stop being
				// processed after the first one.
				m_bMoving = false;
			}
			catch {
						}
		}

		/// <summary>
		/// Recreates a blank ARGB bitmap of the new size, so anything previously committed is
		/// discarded.
		/// </summary>
		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

			// Only a change in width triggers a new bitmap; a change in height alone keeps the old
			// bitmap. Zero sizes are skipped.
			if(w != oldw && w > 0 && h > 0)
			{
				try
				{
					if(m_Bitmap != null && !m_Bitmap.IsRecycled)
					{
						m_Bitmap.Recycle();
					}

					// creo il bitmap su cui disegnare
					m_Bitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);

					// creo il canvas su cui disegnare
					if(m_Canvas != null)
					{
						m_Canvas.Dispose();
					}

					// The panel size is taken from the bitmap here; DrawArrow and DrawText
					// otherwise fall back to RecalculatePanelSize.
					m_Canvas = new Canvas(m_Bitmap);

					m_iPnlWidth = m_Bitmap.Width;
					m_iPnlHeight = m_Bitmap.Height;
				}
				catch(Java.Lang.OutOfMemoryError)
				{
					// Leaves the view without a bitmap. Pen strokes then go to an unbacked canvas
					// and do not appear after Touch_up.
					m_Bitmap = null;
					m_Canvas = new Canvas();

					// Garbage Collection
					System.GC.Collect();
				}
			}
		}

		/// <summary>
		/// Returns true for Down, Move and Up so that the view keeps receiving the rest of the
		/// gesture; any other action returns false.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			float x = e.GetX();
			float y = e.GetY();
			bool bHandled = false;
			bool bTemp;

			switch(e.Action)
			{
			// click
			case MotionEventActions.Down:
				bHandled = true;
				// A Down that arrives while the state is already DoTouchUp is ignored, but it is
				// still reported as handled.
				if(m_touchState == TouchState.DoTouchDown)
				{
					bTemp = Touch_start(x, y);
					m_touchState = TouchState.DoTouchUp; //inverto il segno per la prossima volta...
					if(bTemp)
					{
						Invalidate();
					}
				}
				break;

			// trascinamento
			case MotionEventActions.Move:
				bHandled = true;
				
				// Moves that arrive before OnDraw clears m_bMoving are dropped, not queued.
				if(!m_bMoving)
				{
					m_bMoving = true;
					Touch_move(x, y);
					Invalidate();
				}
				break;

			// rilascio
			case MotionEventActions.Up:
				bHandled = true;
				// Resets the state to DoTouchDown so that the next Down is accepted.
				if(m_touchState == TouchState.DoTouchUp)
				{
					bTemp = Touch_up();
					m_touchState = TouchState.DoTouchDown; //inverto il segno per la prossima volta...
					if(bTemp)
					{
						Invalidate();
					}

				}
				break;
			}

			return bHandled;
		}

		/// <summary>
		/// Handles the finger going down. It returns true when something must be redrawn, and it
		/// marks the panel as non-empty and modified even when nothing is hit.
		/// </summary>
		private bool Touch_start(float x, float y)
		{
			bool bInvalidate = false;
			m_IsEmpty = false;
			m_IsModified = true;

			// se sono sul disegno di una freccia
			if((m_dmModality & DrawingMod.Arrow) == DrawingMod.Arrow)
			{
				// cerco se il punto x,y è dentro un oggetto freccia
				foreach(Arrow i in m_lstArrow)
				{
					// Hit-tests against the axis-aligned Arrow.Bound, so a rotated arrow is hit
					// anywhere in its square. The first arrow in list order wins.
					if(Maths.PointInRectangle(new XYZPoint (x, y, 0, false), i.Bound))
					{
						bInvalidate = true;
						// se ho selezionato su una freccia che sta già ruotando
						// sto cercando di fermare la rotazione
						if(i.OnRotation)
						{
							// Tapping an arrow that is already rotating sets the flag to false, so
							// Touch_up ends its rotation and drops the selection.
							m_bStartRotation = false;
							break;
						}
						// Clears OnRotation on every arrow before selecting this one, so at most
						// one arrow is being rotated.
						UnselectListArrow();
						m_arrowSelected = i;
						m_bStartRotation = true;
						break;
					}
				}
			}

			// se sono sul disegno del testo
			if((m_dmModality & DrawingMod.Text) == DrawingMod.Text)
			{
				//controllo se c'è una arrow in rotazione
				bool bOnRotation = m_lstArrow.Where(i => i.OnRotation).Count() > 0;

				//cerco se il punto x,y è dentro un oggetto testo
				foreach(Text i in this.m_lstText)
				{
					// The first text in list order whose bound holds the point becomes selected.
					if(Maths.PointInRectangle(new XYZPoint(x, y, 0, false), i.Bound))
					{
						//se c'è una arrow in rotazione la blocco
						if(bOnRotation)
						{
							// Touching a text while an arrow rotates stops every arrow and clears
							// the arrow selection.
							UnselectListArrow();
							m_bStartRotation = false;
						}
						bInvalidate = true;
						UnselectListText();
						m_textSelected = i;
						break;
					}
				}
			}

			// se sto disegnando col colore
			if(m_dmModality == DrawingMod.Pen)
			{
				// Starts a fresh stroke at the touch point; Touch_move extends it.
				bInvalidate = true;
				m_Path.Reset();
				m_Path.MoveTo(x, y);
			}

			// Saved in every mode, because both the pen curve and the drag thresholds in
			// Touch_move measure from this point.
			m_X = x;
			m_Y = y;

			return bInvalidate;
		}

		/// <summary>
		/// Handles a throttled move. Arrow and text drags only react once the finger has left a
		/// dead zone around the down point; the pen reacts to moves of TOUCH_TOLERANCE or more.
		/// </summary>
		private void Touch_move(float x, float y)
		{
			// se sono sul disegno di una freccia e ne ho una selezionata
			if(m_arrowSelected != null && (m_dmModality & DrawingMod.Arrow) == DrawingMod.Arrow)
			{
				//il rumore non è considerato anche in rotazione
				if(Math.Abs(x - m_X) > m_arrowSelected.BodySize / 2
					|| Math.Abs(y - m_Y) > m_arrowSelected.BodySize / 2)
				{
					//controllo se sto inziando a far ruotare la freccia
					//una volta ruotata non ritorna piu indietro
					if(!m_arrowSelected.OnRotation)
					{
						// A drag beyond half the body size moves a non-rotating arrow so that its
						// origin follows the finger. The flag is cleared, so Touch_up deselects
						// the arrow instead of starting rotation. Example: body 120 gives a dead
						// zone of 60 px.
						m_bStartRotation = false;
						m_arrowSelected.XYZOriginPointX = x;
						m_arrowSelected.XYZOriginPointY = y;
					}
				}
				// se sto ruotando la freccia, la ruoto seguendo il cursore (touch)
				if(m_arrowSelected.OnRotation && m_bStartRotation == true)
				{
					// Only reached for an arrow left rotating by an earlier tap; the arrow then
					// points toward the finger.
					m_arrowSelected.Rotate(x, y);
				}
			}
			// se sono sul disegno di un testo
			if(m_textSelected != null && (m_dmModality & DrawingMod.Text) == DrawingMod.Text)
			{
				// il rumore non è considerato
				if(Math.Abs(x - m_X) > m_textSelected.Width / 2
					|| Math.Abs(y - m_Y) > m_textSelected.Height / 2)
				{
					//posiziono il testo
					m_textSelected.XYZOriginPointX = x - m_textSelected.Width / 2;
					// Centres the text on the finger horizontally, and vertically over all visible
					// lines. Example: Height 30 with 3 visible lines puts the origin 45 px above
					// the finger.
					m_textSelected.XYZOriginPointY = y - (m_textSelected.Height * m_textSelected.CountSelectedComponents) / 2;
				}
			}
			// se sto disegnando
			else if(m_dmModality == DrawingMod.Pen)
			{
				float dx = Math.Abs(x - m_X);
				float dy = Math.Abs(y - m_Y);
				// Smooths the stroke by curving to the midpoint with the previous point as
				// control. Example: from (10,10) to (20,14), dx = 10 ≥ 4, so the curve ends at
				// (15,12) and (20,14) becomes the new previous point.
				if(dx >= TOUCH_TOLERANCE || dy >= TOUCH_TOLERANCE)
				{
					// quadTo permette di disegnare una curva
					m_Path.QuadTo(m_X, m_Y, (x + m_X) / 2, (y + m_Y) / 2);
					m_X = x;
					m_Y = y;
				}
			}
		}

		/// <summary>
		/// Finishes a gesture. Pen strokes are committed to the bitmap. An arrow whose origin lies
		/// within twice its Tolerance of any panel edge is removed from the list. A selected text
		/// whose centre or line block lies outside the panel is removed, and the text selection is
		/// always cleared.
		/// </summary>
		private bool Touch_up()
		{
			bool bInvalidate = false;
			// se sto disegnando
			if(m_dmModality == DrawingMod.Pen)
			{
				bInvalidate = true;
				
				// Extends the stroke to the last accepted point, which the midpoint curves in
				// Touch_move stop short of.
				m_Path.LineTo(m_X, m_Y);
				
				// commit the path to our offscreen
				m_Canvas.DrawPath(m_Path, m_Paint);

				// kill this so we don't double draw
				m_Path.Reset();
			}

			// se sto disegnando una freccia
			else if((m_dmModality & DrawingMod.Arrow) == DrawingMod.Arrow
				&& m_arrowSelected != null)
			{		
				// Example: with Tolerance 16 and origin X = 20, 20 − 32 < 0, so the arrow is
				// removed.
				bInvalidate = true;

				//controllo se l'ultima freccia è fuori panel
				if(m_arrowSelected.XYZOriginPoint.X - m_arrowSelected.Tolerance * 2 < 0
					|| m_arrowSelected.XYZOriginPoint.X + m_arrowSelected.Tolerance * 2 > m_iPnlWidth
					|| m_arrowSelected.XYZOriginPoint.Y - m_arrowSelected.Tolerance * 2 < 0
					|| m_arrowSelected.XYZOriginPoint.Y + m_arrowSelected.Tolerance * 2 > m_iPnlHeight)
				{
					// quindi la rimuovo
					m_lstArrow.Remove(m_arrowSelected);
				}

				// altrimenti posso farla ricominciare a ruotare
				if(m_bStartRotation == true)
				{
					// The arrow stays selected and rotating, so the next drag outside every arrow
					// bound rotates it.
					m_arrowSelected.OnRotation = true;
				}
				else
				{
					// Reached after a drag that moved the arrow, or after a tap on an arrow that
					// was already rotating.
					m_arrowSelected.OnRotation = false;
					m_arrowSelected = null;
				}
			}

			// se sto disegnando il testo
			if((m_dmModality & DrawingMod.Text) == DrawingMod.Text && m_textSelected != null)
			{
				// controllo eventuale uscita del testo dal panel
				if(m_textSelected.XYZOriginPoint.X + m_textSelected.Width / 2 < 0
					|| m_textSelected.XYZOriginPoint.X + m_textSelected.Width / 2 > m_iPnlWidth
					|| m_textSelected.XYZOriginPoint.Y + (m_textSelected.CountSelectedComponents - 1) * m_textSelected.Height - m_textSelected.Height < 0
					|| m_textSelected.XYZOriginPoint.Y + (m_textSelected.CountSelectedComponents - 1) * m_textSelected.Height - m_textSelected.Height / 2 > m_iPnlHeight)
				{
					// in questo caso, lo rimuovo
					m_lstText.Remove(m_textSelected);
				}

				// resetto la textbox
				bInvalidate = true;
				// Once the gesture ends, a later touch that does not hit any text no longer moves
				// this one.
				m_textSelected = null;
			}
			return bInvalidate;
		}

		/// <summary>
		/// Empties the panel: both object lists, the live path and the bitmap are cleared. A blank
		/// bitmap is then created at the current view size. Only this method sets m_IsClear.
		/// </summary>
		public void Clear()
		{
			try
			{
				// pannello vuoto
				m_IsClear = true;
				m_IsEmpty = true;
				m_IsModified = true;
				// tolgo le arrow
				m_lstArrow.Clear();
				// tolgo i testi
				m_lstText.Clear();
				// cancello le linee
				m_Path.Reset();

				// ri-creo il bitmap e ri-setto il canvas
				if(m_Bitmap != null)
				{
					m_Bitmap.Recycle();
				}

				// Uses the view's current Width and Height, not the cached panel size.
				m_Bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);

				if(m_Canvas != null)
				{
					m_Canvas.Dispose();
				}

				m_Canvas = new Canvas(m_Bitmap);

				Invalidate();
			}
			catch(Java.Lang.OutOfMemoryError)
			{
				// Same fallback as in OnSizeChanged: no bitmap and an unbacked canvas.
				m_Bitmap = null;
				m_Canvas = new Canvas();

				// Garbage Collection
				System.GC.Collect();
			}
		}

		/// <summary>
		/// Sets the layout inside a RelativeLayout parent, centred in that parent.
		/// </summary>
		public void Resize(int width, int height)
		{
			//serve per forzare l'update
			m_IsModified = true;

      // se devo settare delle dimensioni
      RelativeLayout.LayoutParams rp;
      // If either value is 0, the view instead fills its container.
      if(width != 0 && height != 0)
      {
        rp = new RelativeLayout.LayoutParams(width, height);
      }
      // altrimenti occupo tutto lo spazio del contenitore, centrato
      else
      {
        rp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
      }
      rp.AddRule(LayoutRules.CenterInParent);
      LayoutParameters = rp;

      // A view that has not been laid out yet gets its bitmap at once. The call passes oldw = 0,
      // so it only takes effect when both width and height are positive.
      if(Width == 0 || Height == 0)
      {
        OnSizeChanged(width, height, 0, 0);
      }
		}

		/// <summary>
		/// Adds an arrow pointing up at the panel centre when AllowDraw is set. The view is
		/// invalidated either way.
		/// </summary>
		public void DrawArrow()
		{
			if(m_bAllowDrawArrow)
			{
				if(m_iPnlHeight == 0 || m_iPnlWidth == 0)
				{
					RecalculatePanelSize();
				}

				// Example: an 800x600 panel gives a centre of (400,300) and a body of 600/4 = 150.
				int dx = m_iPnlWidth / 2;
				int dy = m_iPnlHeight / 2;

				// la grandezza della freccia è 1/4 del lato più corto
				int iBodySize = (m_iPnlWidth > m_iPnlHeight) ? m_iPnlHeight / 4 : m_iPnlWidth / 4;

				m_IsEmpty = false;
				m_IsModified = true;

				Arrow arrow = new Arrow (Context, new XYZPoint(dx, dy, 0, false), iBodySize);
				m_lstArrow.Add (arrow);
			}
			Invalidate ();
		}

		/// <summary>
		/// Also clears the arrow selection, so a later arrow drag needs a new tap.
		/// </summary>
		public void UnselectListArrow()
		{
			m_arrowSelected = null;
			if(m_lstArrow != null && m_lstArrow.Count > 0)
			{
				foreach (Arrow arrow in m_lstArrow)
				{
					arrow.OnRotation = false;
				}
			}
		}

		/// <summary>
		/// Adds a text label centred in the panel when AllowDraw is set and the text is not empty.
		/// Multi-line text first opens a dialog to choose which lines stay visible, and the redraw
		/// then waits for CheckListComponentsClick.
		/// </summary>
		public void DrawText(string sText, string sXName, string sYName, string sZName)
		{
			//per forzare l'update in caso di nessuna checkbox
			bool abortPaint = true;

			// Uses the same flag that gates DrawArrow.
			if(this.AllowDraw && !String.IsNullOrEmpty(sText))
			{
				if(m_iPnlHeight == 0 || m_iPnlWidth == 0)
				{
					RecalculatePanelSize();
				}

				int dx = m_iPnlWidth / 2;
				int dy = m_iPnlHeight / 2;

				m_IsEmpty = false;
				m_IsModified = true;

				// The Text constructor also sets the shared paint's TextSize.
				Text text = new Text(Context, new XYZPoint(dx, dy, 0, false), Common.StyleManager.DimNormalFont, sText, m_Paint);
				m_lstText.Add(text);

				// abilito checkbox list
				if(text.CountComponents > 1)
				{
					// Skips the Invalidate at the end; the dialog callback invalidates instead.
					abortPaint = false;

					List<QuickAction> lstUAList = new List<QuickAction>();

					// aggiungo item di abilitazione
					lstUAList.Add(new QuickAction(Components.strList[29], 1));
					lstUAList.Add(new QuickAction(Components.strList[30], 2));
					// Item values are bits 1, 2, 4 and 8, so the dialog result can be read as a
					// bitmask in CheckListComponentsClick.
					lstUAList.Add(new QuickAction(sXName + ", " + sYName, 4));
					lstUAList.Add(new QuickAction(sZName, 8));

					// The last checked mask is passed in, and CheckListComponentsClick receives
					// the result.
					OptionDialog.DialogOptionMenuList(Context, Components.strList[31], lstUAList, this.m_iCheckedValuePointName, false, false, (int)Context.Resources.GetDimension(TalnoNo.Resource.Dimension.menuItem_height), this.CheckListComponentsClick, 32);
				}
				else
				{
					// assegno i bound ed il punto origine all'ultimo elemento text inserito
					m_lstText[m_lstText.Count - 1].CalculateBoundAndOriginPoint(m_Paint);
				}
			}
			// True when nothing was added or a single-line text was added.
			if(abortPaint)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Applies the dialog mask to the most recently added text, which DrawText has just
		/// appended.
		/// </summary>
		private void CheckListComponentsClick(int selectedItemIndex)
		{
			m_iCheckedValuePointName = selectedItemIndex;
			// A result of 0 removes that text.
			if(selectedItemIndex == 0)
			{
				// rimuovo la label necessaria a spostare il testo e il testo stesso
				m_lstText.Remove(m_lstText[m_lstText.Count - 1]);
			}
			else
			{
				//rimozione del testo non voluto
				if((selectedItemIndex & 1) != 1)
				{
					m_lstText[m_lstText.Count - 1].ListComponent[0].m_bVisible = false;
				}
				if((selectedItemIndex & 2) != 2)
				{
					m_lstText[m_lstText.Count - 1].ListComponent[1].m_bVisible = false;
				}
				if((selectedItemIndex & 4) != 4 && m_lstText[m_lstText.Count - 1].CountComponents > 2)
				{
					m_lstText[m_lstText.Count - 1].ListComponent[2].m_bVisible = false;
					if(m_lstText[m_lstText.Count - 1].CountComponents > 3)
					{
						m_lstText[m_lstText.Count - 1].ListComponent[3].m_bVisible = false;
					}
				}
				if((selectedItemIndex & 8) != 8 && m_lstText[m_lstText.Count - 1].CountComponents > 4)
				{
					m_lstText[m_lstText.Count - 1].ListComponent[4].m_bVisible = false;
				}

				// Bounds use the longest visible line, so they are computed only after visibility
				// is set.
				m_lstText[m_lstText.Count - 1].CalculateBoundAndOriginPoint(m_Paint);
			}
			Invalidate();
			
		}

		public void UnselectListText()
		{
			m_arrowSelected = null;
		}

		/// <summary>
		/// Burns every arrow and text, without borders, into the bitmap so that Sketch contains
		/// them. The lists are left intact, so OnDraw keeps drawing them over the bitmap as well.
		/// </summary>
		public void DrawArrowsAndTextsOnPermanentCanvas()
		{
			Invalidate ();
			//disegno tutte le frecce
			if(m_lstArrow != null && m_lstArrow.Count > 0)
			{
				foreach(Arrow arrow in m_lstArrow)
				{
					arrow.Draw(m_Canvas, m_Paint, false);
				}
			}

			//disegno tutti i testi
			if(m_lstText != null && m_lstText.Count > 0)
			{
				foreach(Text text in m_lstText)
				{
					text.Draw(m_Canvas, m_Paint, false);
				}
			}
		}

		/// <summary>
		/// Uses the laid-out view size; it is 0 before layout.
		/// </summary>
		public void RecalculatePanelSize()
		{
			m_iPnlWidth = Width;
			m_iPnlHeight = Height;
		}

		public bool IsEmpty
		{
			get
			{
				return m_IsEmpty;
			}
		}

		public bool IsModified
		{
			get
			{
				return m_IsModified;
			}
		}

		public bool IsClear
		{
			get
			{
				return m_IsClear;
			}
		}

		/// <summary>
		/// Holds the pen strokes and anything burned in by DrawArrowsAndTextsOnPermanentCanvas, not
		/// the live arrows and texts. It may be null.
		/// </summary>
		public Bitmap Sketch
		{
			get
			{
				return m_Bitmap;
			}
		}

		public DrawingMod Modality
		{
			set
			{
				m_dmModality = value;
			}
			get
			{
				return m_dmModality;
			}
		}

		/// <summary>
		/// A single flag gates both DrawArrow and DrawText.
		/// </summary>
		public bool AllowDraw
		{
			set
			{
				m_bAllowDrawArrow = value;
			}
			get
			{
				return m_bAllowDrawArrow;
			}
		}

		/// <summary>
		/// A filled arrow defined by an origin point, a body size and a unit direction (m_dU,
		/// m_dV). m_dU, m_dV is updated by Rotate, and the origin is updated through the
		/// XYZOriginPoint setters.
		/// </summary>
		public class Arrow
		{
			MIRITIA.Core.XYZPoint m_OriginPoint;
			private int m_iBodySize;
			private bool m_bOnRotation;
			private int m_iTolerance;
			/// <summary>
			/// The direction the tip points toward. Tip, barbs and tail are all offset from the
			/// origin along it and across it.
			/// </summary>
			private double m_dU, m_dV;
			private Context m_cContext;
			private Path path;
			private Paint paint_selected;

			/// <summary>
			/// The starting direction (0, −1) points up, because screen Y grows downward.
			/// </summary>
			public Arrow(Context cContext, MIRITIA.Core.XYZPoint HeadPoint, int iBodySize)
			{
				m_OriginPoint = HeadPoint;
				m_dU = 0;
				m_dV = -1;

				m_bOnRotation = false;

				m_cContext = cContext;
				m_iBodySize = iBodySize;

				// Tolerance is the DPToPixel value for 8. It pads the hit bound and sizes the
				// handle icons.
				m_iTolerance = MIRITIA.Core.Graphics.DPToPixel(m_cContext, 8);

				path = new Path();

				paint_selected = new Paint();
				paint_selected.SetStyle(Android.Graphics.Paint.Style.Stroke);
			}

			/// <summary>
			/// Builds two half-outlines that start at the tip. Example: origin (200,300), body 120,
			/// direction (0,−1): tip (200,240), barb (160,280), inner corner (180,280), tail
			/// (180,360). Offsets use integer body/6 = 20 and body/3 = 40.
			/// </summary>
			public void Draw(Canvas canvas, Paint paint, bool bDrawBorder)
			{
				// per farla partire dall'asse
				path.Reset();
				path.MoveTo((float)this.XYZOriginPoint.X + (float)m_dU * (this.BodySize / 2), (float)this.XYZOriginPoint.Y + (float)m_dV * (this.BodySize / 2));

				// side b tip
				path.LineTo((float)m_OriginPoint.X + (this.BodySize / 6) * (float)m_dU + (this.BodySize / 3) * (float)m_dV, (float)m_OriginPoint.Y + (this.BodySize / 6) * (float)m_dV - (this.BodySize / 3) * (float)m_dU);
				// front b tip
				path.LineTo((float)m_OriginPoint.X + (this.BodySize / 6) * (float)m_dU + (this.BodySize / 6) * (float)m_dV, (float)m_OriginPoint.Y + (this.BodySize / 6) * (float)m_dV - (this.BodySize / 6) * (float)m_dU);

				// front tail
				path.LineTo((float)m_OriginPoint.X - (this.BodySize / 2) * (float)m_dU  + (this.BodySize / 6) * (float)m_dV, (float)m_OriginPoint.Y - (this.BodySize / 2) * (float)m_dV - (this.BodySize / 6) * (float)m_dU);

				// disegno la seconda metà
				// per farla partire dall'asse
				path.MoveTo((float)this.XYZOriginPoint.X + (float)m_dU * (this.BodySize / 2), (float)this.XYZOriginPoint.Y + (float)m_dV * (this.BodySize / 2));

				// side a tip
				path.LineTo((float)m_OriginPoint.X + (this.BodySize / 6) * (float)m_dU - (this.BodySize / 3) * (float)m_dV, (float)m_OriginPoint.Y + (this.BodySize / 6) * (float)m_dV + (this.BodySize / 3) * (float)m_dU);
				// front a tip
				path.LineTo((float)m_OriginPoint.X + (this.BodySize / 6) * (float)m_dU - (this.BodySize / 6) * (float)m_dV, (float)m_OriginPoint.Y + (this.BodySize / 6) * (float)m_dV + (this.BodySize / 6) * (float)m_dU);

				// front tail
				path.LineTo((float)m_OriginPoint.X - (this.BodySize / 2) * (float)m_dU  - (this.BodySize / 6) * (float)m_dV, (float)m_OriginPoint.Y - (this.BodySize / 2) * (float)m_dV + (this.BodySize / 6) * (float)m_dU);

				// front tail
				path.LineTo((float)m_OriginPoint.X - (this.BodySize / 2) * (float)m_dU  + (this.BodySize / 6) * (float)m_dV, (float)m_OriginPoint.Y - (this.BodySize / 2) * (float)m_dV - (this.BodySize / 6) * (float)m_dU);

				// Fills red, then outlines black with the caller's paint, and leaves it as a black
				// stroke.
				paint.Color = Android.Graphics.Color.Red;
				paint.SetStyle(Android.Graphics.Paint.Style.Fill);
				canvas.DrawPath(path, paint);
				paint.Color = Android.Graphics.Color.Black;
				paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
				canvas.DrawPath(path, paint);

				path.Reset();


				// disegno il bordo se la modalità freccia è attiva
				if(bDrawBorder)
				{
					//calcola le coordinate del rettangolo
					path.MoveTo((float)GetRotatedBound.p1.X, (float)GetRotatedBound.p1.Y);
					path.LineTo((float)GetRotatedBound.p2.X, (float)GetRotatedBound.p2.Y);
					path.LineTo((float)GetRotatedBound.p3.X, (float)GetRotatedBound.p3.Y);
					path.LineTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y);
					path.LineTo((float)GetRotatedBound.p1.X, (float)GetRotatedBound.p1.Y);

					// The dashed border follows the rotated rectangle, so it turns with the arrow.
					paint_selected.Color = Android.Graphics.Color.Blue;
					paint_selected.StrokeWidth = MIRITIA.Core.Graphics.DPToPixel(m_cContext, 2);
					paint_selected.SetPathEffect(new DashPathEffect(new float[]{5f, 5f}, 0));
					canvas.DrawPath(path, paint_selected);

					path.Reset();

					//disegno il bordo del bottone interno all'arrow
					if(this.OnRotation) // rotazione
					{
						// While rotating, a small square with two curved arrows is drawn around
						// p4.
						paint_selected.SetPathEffect(null);
						path.MoveTo((float)GetRotatedBound.p4.X - m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance / 2);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance / 2);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);

						// aggiungo i simbolini di rotazione
						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y + m_iTolerance* 2); 
						path.QuadTo((float)GetRotatedBound.p4.X - m_iTolerance * 2, (float)GetRotatedBound.p4.Y + m_iTolerance * 2, (float)GetRotatedBound.p4.X - m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance * 2 - m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance / 2);
						path.MoveTo((float)GetRotatedBound.p4.X - m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance * 2 + m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance / 2);

						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y - m_iTolerance * 2); 
						path.QuadTo((float)GetRotatedBound.p4.X + m_iTolerance * 2, (float)GetRotatedBound.p4.Y - m_iTolerance * 2, (float)GetRotatedBound.p4.X + m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance * 2 - m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);
						path.MoveTo((float)GetRotatedBound.p4.X + m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance * 2 + m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);
					}
					else // non in rotazione
					{
						// While not rotating, a four-way move cross is drawn at p4.
						paint_selected.SetPathEffect(null);
						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y - m_iTolerance * 2);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance * 2 + m_iTolerance / 2);
						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y - m_iTolerance * 2);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance * 2 + m_iTolerance / 2);

						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y + m_iTolerance * 2);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance * 2 - m_iTolerance / 2);
						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y + m_iTolerance * 2);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance * 2 - m_iTolerance / 2);

						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance * 2 - m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);
						path.MoveTo((float)GetRotatedBound.p4.X + m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X + m_iTolerance * 2 - m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance / 2);

						path.MoveTo((float)GetRotatedBound.p4.X, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance * 2 + m_iTolerance / 2, (float)GetRotatedBound.p4.Y - m_iTolerance / 2);
						path.MoveTo((float)GetRotatedBound.p4.X - m_iTolerance * 2, (float)GetRotatedBound.p4.Y);
						path.LineTo((float)GetRotatedBound.p4.X - m_iTolerance * 2 + m_iTolerance / 2, (float)GetRotatedBound.p4.Y + m_iTolerance / 2);
					}
					canvas.DrawPath(path, paint_selected);

					path.Reset();
				}
			}

			/// <summary>
			/// Only the first two outputs are kept as the new direction; the direction is taken
			/// from the origin to the touch point.
			/// </summary>
			public void Rotate(float x, float y)
			{
				double dLength;
				double dU;
				double dW;
				Maths.Versore(XYZOriginPoint, new XYZPoint(x, y, 0, false), out m_dU, out m_dV, out dLength, out dU, out dW);
			}

			public MIRITIA.Core.XYZPoint XYZOriginPoint
			{
				set 
				{
					m_OriginPoint = value;
				}
				get
				{
					return m_OriginPoint;
				}
			}

			/// <summary>
			/// Writes into the XYZPoint object held by the arrow, which is the point passed to the
			/// constructor.
			/// </summary>
			public double XYZOriginPointX
			{
				set 
				{
					m_OriginPoint.X = value;
				}
				get
				{
					return m_OriginPoint.X;
				}
			}

			public double XYZOriginPointY
			{
				set
				{
					m_OriginPoint.Y = value;
				}
				get
				{
					return m_OriginPoint.Y;
				}
			}

			public int BodySize 
			{
				set 
				{
					m_iBodySize = value;
				}
				get
				{
					return m_iBodySize;
				}
			}

			public int Tolerance
			{
				get
				{
					return m_iTolerance;
				}
			}

      /// <summary>
      /// Axis-aligned square used for hit tests. Example: origin (200,300), body 120, Tolerance 16
      /// gives X from 124 to 276 and Y from 224 to 376.
      /// </summary>
      public MIRITIA.Core.RectangleD Bound
			{
				get
				{
					//calcolo il rettangolo di dimensione in touch
          return new MIRITIA.Core.RectangleD 
					{
						X1 = XYZOriginPoint.X - BodySize / 2 - m_iTolerance,
						Y1 = XYZOriginPoint.Y - BodySize / 2 - m_iTolerance,
						X2 = XYZOriginPoint.X + BodySize / 2 + m_iTolerance,
						Y2 = XYZOriginPoint.Y + BodySize / 2 + m_iTolerance
					};
				}
			}

			public bool OnRotation
			{
				set
				{
					m_bOnRotation = value;
				}
				get
				{
					return m_bOnRotation;
				}
			}

			//calcolo del rettangolo esterno a seconda dell'inclinazione della freccia
			internal class RotatedBound
      {
				/// <summary>
				/// Corners of a rectangle aligned with the arrow direction.
				/// </summary>
				public MIRITIA.Core.XYZPoint p1, p2, p3, p4;

				public RotatedBound()
				{
					p1 = new MIRITIA.Core.XYZPoint();
					p2 = new MIRITIA.Core.XYZPoint();
					p3 = new MIRITIA.Core.XYZPoint();
					p4 = new MIRITIA.Core.XYZPoint();
				}

				/// <summary>
				/// The half-length is iSize/2 + iTol along the direction and the half-width is
				/// iSize/3 + iTol across it, with integer division. Example: origin (200,300), size
				/// 120, tol 16, direction (0,−1): p4 = (144, 376), behind the tail.
				/// </summary>
				public void Calculate(MIRITIA.Core.XYZPoint origin, int iSize, int iTol, float dU, float dV)
				{
					//primo punto - top right
					p1.X = origin.X + (iSize / 2 + iTol) * dU  + (iSize / 3 + iTol)* dV;
					p1.Y = origin.Y + (iSize / 2 + iTol) * dV - (iSize / 3 + iTol) * dU;
					//secondo punto - bottom right
					p2.X = origin.X + (iSize / 2 + iTol) * dU - (iSize / 3 + iTol) * dV;
					p2.Y = origin.Y + (iSize / 2 + iTol) * dV + (iSize / 3 + iTol) * dU;
					//terzo punto - bottom left
					p3.X = origin.X - (iSize / 2 + iTol) * dU  - (iSize / 3 + iTol)* dV;
					p3.Y = origin.Y - (iSize / 2 + iTol) * dV + (iSize / 3 + iTol) * dU;
					//quarto punto - top left
					p4.X = origin.X - (iSize / 2 + iTol) * dU  + (iSize / 3 + iTol)* dV;
					p4.Y = origin.Y - (iSize / 2 + iTol) * dV - (iSize / 3 + iTol) * dU;
				}
			}
			
			/// <summary>
			/// Each access allocates and computes a new rectangle, so Arrow.Draw recomputes it on
			/// every read.
			/// </summary>
			internal RotatedBound GetRotatedBound
			{
				get
				{
					RotatedBound objRBound = new RotatedBound();
					objRBound.Calculate(m_OriginPoint, m_iBodySize, m_iTolerance, (float)m_dU, (float)m_dV);

					return objRBound;
				}
			}
		}

		/// <summary>
		/// A multi-line label split on newlines, whose lines can be hidden one by one. Its position
		/// is the origin point, which CalculateBoundAndOriginPoint shifts once the line visibility
		/// is known.
		/// </summary>
		public class Text
		{
			/// <summary>
			/// One line of the label. Hidden lines take no vertical space in Draw.
			/// </summary>
			public class TextComponent
			{
				internal string m_sText;
				internal bool m_bVisible;

				internal TextComponent(string sText, bool bVisible)
				{
					m_sText = sText;
					m_bVisible = bVisible;
				}
			}

			MIRITIA.Core.XYZPoint m_OriginPoint;
			private float m_iTolerance;
			private Context m_cContext;
			private Path path;
			private Paint paint_selected;
			private string m_sText;
			private Rect m_rBound;
			private Rect m_rBoundTemp;
			private float m_fTextSize;
			private List<TextComponent> m_lstTextComponent;

			/// <summary>
			/// iFontSize is read as a dimension resource id.
			/// </summary>
			public Text(Context cContext, MIRITIA.Core.XYZPoint HeadPoint, int iFontSize, string sText, Paint paint)
			{
				m_lstTextComponent = new List<TextComponent>();

				m_OriginPoint = HeadPoint;

				m_cContext = cContext;

				path = new Path();

				paint_selected = new Paint();
				paint_selected.SetStyle(Android.Graphics.Paint.Style.Stroke);

				m_sText = sText;
				m_rBound = new Android.Graphics.Rect();
				m_rBoundTemp = new Rect();

				m_fTextSize = cContext.Resources.GetDimension(iFontSize);

				// The shared paint takes this size, so every text is drawn with the size of the
				// most recently constructed Text.
				paint.TextSize = m_fTextSize;
				m_iTolerance = MIRITIA.Core.Graphics.DPToPixel(m_cContext, 8);

				// carico i componenti della text
				PopolateListTextComponent();
			}

			/// <summary>
			/// Measures the longest visible line and moves the origin left by half its width and
			/// down by half its height, centring that line on the old origin. Each call moves the
			/// origin by these amounts again.
			/// </summary>
			public void CalculateBoundAndOriginPoint(Paint paint)
			{
				paint.GetTextBounds(GetLongerTextComponent(), 0, GetLongerTextComponent().Length, m_rBound);

				m_OriginPoint.X = m_OriginPoint.X - m_rBound.Width() / 2;
				m_OriginPoint.Y = m_OriginPoint.Y + m_rBound.Height() / 2;
			}

			/// <summary>
			/// A text with no newline gives a single component; a trailing newline adds an empty
			/// one.
			/// </summary>
			private void PopolateListTextComponent()
			{
				// mi aggiungo i componenti di testo scritti
				List<string> lstTemp = m_sText.Split(new char[]{'\n'}).ToList();

				foreach(string sText in lstTemp)
				{
					this.m_lstTextComponent.Add(new TextComponent(sText, true));
				}
			}

			private string GetLongerTextComponent()
			{
				string sLongText = this.m_lstTextComponent[0].m_sText;
				foreach(TextComponent txt in this.m_lstTextComponent)
				{
					if(txt.m_sText.Length > sLongText.Length && txt.m_bVisible)
					{
						sLongText = txt.m_sText;
					}
				}

				return sLongText;
			}

			private float CalculateXToStartDraw(string sCurrentText, Paint paint)
			{
				float x = (float)m_OriginPoint.X;
				paint.GetTextBounds(sCurrentText, 0, sCurrentText.Length, m_rBoundTemp);
				float longWidth = m_rBound.Width();
				float currentWidth = m_rBoundTemp.Width();
				x = x + longWidth - currentWidth;

				return x;
			}

			/// <summary>
			/// Draws two passes over the same baselines: a fill in the paint's current colour, then
			/// a thin white outline. The paint is then restored to black with width 4.
			/// </summary>
			public void Draw(Canvas canvas, Paint paint, bool bDrawBorder)
			{
				paint.SetStyle(Android.Graphics.Paint.Style.Fill);

				// Starting one size above the origin means the first visible line has its baseline
				// at origin.Y.
				double y = m_OriginPoint.Y - m_fTextSize;
				for(int i = 0; i < this.m_lstTextComponent.Count; i++)
				{
					if(this.m_lstTextComponent[i].m_bVisible)
					{
						y = y + m_fTextSize;
						//centrati a sinistra
						if(i < 2)
							canvas.DrawText(m_lstTextComponent[i].m_sText, (float)m_OriginPoint.X, (float)y, paint);
						//con gli altri cerco di livellarli (se non sono tutti visibili)
						else
							canvas.DrawText(m_lstTextComponent[i].m_sText, CalculateXToStartDraw(m_lstTextComponent[i].m_sText, paint), (float)y, paint);
					}
				}

				// Second pass: the same glyphs stroked in white at width 1.
				paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
				paint.Color = Android.Graphics.Color.White;
				paint.StrokeWidth = 1;
				y = m_OriginPoint.Y - m_fTextSize;
				for(int i = 0; i < this.m_lstTextComponent.Count; i++)
				{
					if(this.m_lstTextComponent[i].m_bVisible)
					{
						y = y + m_fTextSize;
						//centrati a sinistra
						if(i < 2)
							canvas.DrawText(m_lstTextComponent[i].m_sText, (float)m_OriginPoint.X, (float)y, paint);
						//con gli altri cerco di livellarli (se non sono tutti visibili)
						else
							canvas.DrawText(m_lstTextComponent[i].m_sText, CalculateXToStartDraw(m_lstTextComponent[i].m_sText, paint), (float)y, paint);
					}
				}
				paint.Color = Android.Graphics.Color.Black;
				paint.StrokeWidth = 4;

				if(bDrawBorder)
				{
					// Dashed rectangle from Bound, drawn only while Text mode is set.
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y1);
					path.LineTo((float)this.Bound.X2, (float)this.Bound.Y1);
					path.LineTo((float)this.Bound.X2, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1, (float)this.Bound.Y1);

					paint_selected.Color = Android.Graphics.Color.Blue;
					paint_selected.StrokeWidth = MIRITIA.Core.Graphics.DPToPixel(m_cContext, 2);
					paint_selected.SetPathEffect(new DashPathEffect(new float[]{5f, 5f}, 0));
					canvas.DrawPath(path, paint_selected);

					path.Reset();

					//disegno il simbolo di spostamento
					paint_selected.SetPathEffect(null);
					// freccia verticale verso l'alto
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y2); 
					// Four small arrowheads at the bottom-left corner of the bound mark the text
					// as movable.
					path.LineTo((float)this.Bound.X1, (float)this.Bound.Y2 - m_iTolerance * 2);
					path.LineTo((float)this.Bound.X1 - m_iTolerance / 2, (float)this.Bound.Y2 - m_iTolerance * 2 + m_iTolerance / 2);
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y2 - m_iTolerance * 2);
					path.LineTo((float)this.Bound.X1 + m_iTolerance / 2, (float)this.Bound.Y2 - m_iTolerance * 2 + m_iTolerance / 2);

					// freccia verticale verso il basso
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y2); 
					path.LineTo((float)this.Bound.X1, (float)this.Bound.Y2 + m_iTolerance * 2);
					path.LineTo((float)this.Bound.X1 - m_iTolerance / 2, (float)this.Bound.Y2 + m_iTolerance * 2 - m_iTolerance / 2);
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y2 + m_iTolerance * 2);
					path.LineTo((float)this.Bound.X1 + m_iTolerance / 2, (float)this.Bound.Y2 + m_iTolerance * 2 - m_iTolerance / 2);

					// orizzontale a destra
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1 + m_iTolerance * 2, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1 + m_iTolerance * 2 - m_iTolerance / 2, (float)this.Bound.Y2 - m_iTolerance / 2);
					path.MoveTo((float)this.Bound.X1 + m_iTolerance * 2, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1 + m_iTolerance * 2 - m_iTolerance / 2, (float)this.Bound.Y2 + m_iTolerance / 2);

					// orizzontale a sinistra
					path.MoveTo((float)this.Bound.X1, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1 - m_iTolerance * 2, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1 - m_iTolerance * 2 + m_iTolerance / 2, (float)this.Bound.Y2 - m_iTolerance / 2);
					path.MoveTo((float)this.Bound.X1 - m_iTolerance * 2, (float)this.Bound.Y2);
					path.LineTo((float)this.Bound.X1 - m_iTolerance * 2 + m_iTolerance / 2, (float)this.Bound.Y2 + m_iTolerance / 2);

					canvas.DrawPath(path, paint_selected);

					path.Reset();
				}
			}

			/// <summary>
			/// Box around the visible lines, padded by the tolerance, in panel coordinates.
			/// </summary>
			public MIRITIA.Core.RectangleD Bound
			{
				get
				{
					m_rBound.ExactCenterX();
					m_rBound.ExactCenterY();
					m_rBound.Height();
					m_rBound.Width();
					// The extra bottom padding is added only when fewer than 4 lines are visible.
					// Example: 1 visible line gives Y2 = origin.Y + tolerance.
					float fBottomTollerance = (this.CountSelectedComponents < 4) ? m_iTolerance : 0;

					//calcolo il rettangolo di dimensione in touch
					return new MIRITIA.Core.RectangleD 
					{
						X1 = m_rBound.ExactCenterX() - m_rBound.Width() / 2 + m_OriginPoint.X - m_iTolerance,
						Y1 = m_rBound.ExactCenterY() - m_rBound.Height() / 2 + m_OriginPoint.Y - m_iTolerance,
						X2 = m_rBound.ExactCenterX() + m_rBound.Width() / 2 + m_OriginPoint.X + m_iTolerance,
						Y2 = m_OriginPoint.Y + m_iTolerance * ((this.CountSelectedComponents - 1)) + m_rBound.Height() * ((this.CountSelectedComponents - 1)) + fBottomTollerance
					};
				}
			}

			public MIRITIA.Core.XYZPoint XYZOriginPoint
			{
				set 
				{
					m_OriginPoint = value;
				}
				get
				{
					return m_OriginPoint;
				}
			}

			public double XYZOriginPointX
			{
				set 
				{
					m_OriginPoint.X = value;
				}
				get
				{
					return m_OriginPoint.X;
				}
			}

			public double XYZOriginPointY
			{
				set
				{
					m_OriginPoint.Y = value;
				}
				get
				{
					return m_OriginPoint.Y;
				}
			}

			/// <summary>
			/// Width and Height come from the bound of the longest visible line and stay 0 until
			/// CalculateBoundAndOriginPoint runs.
			/// </summary>
			public int Width 
			{
				get
				{
					return m_rBound.Width();
				}
			}

			public int Height
			{
				get
				{
					return m_rBound.Height();
				}
			}

			public int CountComponents
			{
				get
				{
					return this.m_lstTextComponent.Count();
				}
			}

			/// <summary>
			/// The number of visible lines; it sizes the bound and the vertical centring during
			/// drags.
			/// </summary>
			public int CountSelectedComponents
			{
				get 
				{
					return this.m_lstTextComponent.Where(i => i.m_bVisible).Count();
				}
			}

			public List<TextComponent> ListComponent
			{
				get
				{
					return m_lstTextComponent;
				}
			}
		}		
	}
}
