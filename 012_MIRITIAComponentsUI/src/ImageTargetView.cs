/*
 * Shows a raster image placed in drawing coordinates inside a layout with zoom and move buttons,
 * and paints overlays (markers, labels, lines, triangles) plus a fixed crosshair at the view
 * centre. Every overlay is painted onto an off-screen bitmap: when m_repaintMode asks for a regen,
 * OnDraw clears that bitmap and raises OnRegenDrawing, and the subscriber calls the Draw* methods,
 * which map coordinates through m_rectCurrentView and m_viewParameters as set by
 * CalcViewParameters. During a pan or pinch, OnDraw only shifts or scales the cached bitmap, and
 * the real view change is applied once on touch-up through SetCurrentView followed by Regen. When
 * m_bCalcExtension is set, OnRegenDrawing is raised for a second purpose: DrawTopoPoint and
 * DrawLineBorder then grow a bounding box instead of painting, and ZoomAll and the zoom limits use
 * that box. Long presses on the move buttons repeat a one-pixel step through a Handler until a
 * touch-up clears m_bLongPress.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.OS;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// The class is its own View.IOnTouchListener only to swap the button images and to stop
	/// long-press repeats; touches on the drawing area itself go through OnTouchEvent.
	/// </summary>
	public class ImageTargetView : RelativeLayout, View.IOnTouchListener
	{
		/// <summary>
		/// Parameterless step command that RunnableRepeatCommand repeats; MoveUp, MoveDown,
		/// MoveLeft and MoveRight match it.
		/// </summary>
		private delegate void DoCommandCallBack();

		/// <summary>
		/// Margin in dp, converted with Graphics.DPToPixel. It is applied on each side when
		/// CalcViewParameters is asked for a margin, and is always applied in GetMinZoom.
		/// </summary>
		private int m_iBorderPixels = 10;

		/// <summary>
		/// Combined pinch factor since the current pinch began. OnTouchEvent treats exactly 1 as
		/// "no pinch yet" when choosing between pan and scaled preview, and TouchActionUp resets it
		/// to 1.
		/// </summary>
		protected float scaleFactor = 1f;
		/// <summary>
		/// Last pinch focus in view pixels. It is the fixed point of the scaled preview in OnDraw,
		/// and it is converted to drawing units when the pinch ends.
		/// </summary>
		protected float focusX = 1;
		protected float focusY = 1;

		private Android.Content.Context m_context;

		private bool m_bDisposed;
		/// <summary>
		/// Canvas over m_bmpCanvas. It is null until OnDraw first allocates a bitmap of the
		/// control's size, and again after a failed allocation, so the Draw* methods that check it
		/// quietly paint nothing.
		/// </summary>
		private Android.Graphics.Canvas m_canvas;
		/// <summary>
		/// Off-screen bitmap the size of m_rectControl. Regen paints the overlays here, and pan or
		/// pinch previews draw this cached copy offset or scaled.
		/// </summary>
		private Android.Graphics.Bitmap m_bmpCanvas;
		private Android.Graphics.Paint m_penBlack;
		/// <summary>
		/// Stroke for the centre crosshair drawn directly on the view canvas in OnDraw, on top of
		/// the cached content.
		/// </summary>
		private Android.Graphics.Paint paintBorder;
		private Android.Graphics.Paint m_penRaster;
		private Android.Graphics.Paint m_penRasterBorder;
		private Android.Graphics.Paint m_pntBackground;
		private Android.Graphics.Paint m_penMarker;
		private Android.Graphics.Paint m_penPoint;
		private Android.Graphics.Paint m_textBlack;
		private Android.Graphics.Paint m_textWhite;
		private Android.Graphics.Paint m_penDrawingFill;
		private Android.Graphics.Paint m_paintSelected;
		private Android.Graphics.Paint m_paintFillBlue;
		/// <summary>
		/// Marker images for DrawTopoPoint, normal and remote variants, decoded once in Initialize
		/// and recycled in Dispose.
		/// </summary>
		private Android.Graphics.Bitmap m_bmpTopoPoint;
		private Android.Graphics.Bitmap m_bmpTopoPoint_red;
		/// <summary>
		/// Nine-patch label backgrounds for point names. SetBounds stretches them to the padded
		/// text size.
		/// </summary>
		private Android.Graphics.Drawables.NinePatchDrawable m_bgLabel;
		private Android.Graphics.Drawables.NinePatchDrawable m_bgLabelSelected;
		private Android.Views.ScaleGestureDetector detector;

		/// <summary>
		/// Control bounds in pixels. Left and Top stay 0, while Right and Bottom come from the
		/// measured size in CalcViewParameters. A width and height of zero means the view
		/// parameters have not been computed yet.
		/// </summary>
		internal Rect m_rectControl;
		/// <summary>
		/// Drawing-space region mapped onto the control, with X1/Y1 as the minimum and X2/Y2 as the
		/// maximum. Drawing Y grows upward while screen Y grows downward, so Y2 maps to the top
		/// edge.
		/// </summary>
		internal RectangleD m_rectCurrentView;
		/// <summary>
		/// Bounding box grown by SetDrawingExtension. Its reset value puts the minimum corner at
		/// +1e11 and the maximum at -1e11, so the first recorded point replaces every bound, and X1
		/// still equal to 1e11 means nothing was recorded.
		/// </summary>
		private Rectangle3D m_rectDrawingExt;
		/// <summary>
		/// While true, DrawTopoPoint and DrawLineBorder record bounds instead of painting, and the
		/// raster clipping code produces no rectangles.
		/// </summary>
		private bool m_bCalcExtension;
		/// <summary>
		/// Finger displacement since touch-down; in Repaint mode the cached bitmap is drawn at this
		/// offset.
		/// </summary>
		private Point m_pRepaintPos;
		/// <summary>
		/// Set once a drag passes the 10-pixel threshold. TouchActionUp uses it to tell a pan from
		/// a tap.
		/// </summary>
		private bool m_bPanned;
		/// <summary>
		/// Set by ZoomAll and cleared by SetCurrentView. OnDraw passes it to CalcViewParameters on
		/// first layout, so a zoom-all requested before the control had a size still fits the
		/// drawing.
		/// </summary>
		private bool m_bPrevZoomAll;
		/// <summary>
		/// One-shot request to recompute the extension on the next zoom-all button press; the click
		/// handler clears it.
		/// </summary>
		private bool m_bZoomAllRecalcExtView;
		/// <summary>
		/// Full-resolution raster size stored by the decoder overload of DrawRaster. IsInBound, tap
		/// hit-testing, the project-point marker size and SaveCurrentSketch all read it.
		/// </summary>
		private int m_raster_width;
		private int m_raster_height;
		/// <summary>
		/// Scale (pixels per drawing unit, equal on both axes) and pixel offsets that centre the
		/// view, written by CalcViewParameters and read by every coordinate conversion.
		/// </summary>
		private TViewParameters m_viewParameters;
		private GestureMode m_gestureMode;
		private RepaintMode m_repaintMode;
		/// <summary>
		/// Touch-down history; slot 0 holds the most recent touch-down point, which is used by pan
		/// and tap handling.
		/// </summary>
		private ClickedPoint[] m_clickedPoints;
		/// <summary>
		/// True between OnScaleBegin and OnScaleEnd of the pinch detector.
		/// </summary>
		public bool zooming;
		/// <summary>
		/// Set by a long click on a move button and cleared by Up or Cancel on those buttons in
		/// OnTouch. RunnableRepeatCommand checks it before every step.
		/// </summary>
		internal bool m_bLongPress;
		/// <summary>
		/// Zoom limits in pixels per drawing unit, computed lazily; -1 means not yet computed.
		/// </summary>
		private double m_MinZoom;
		private double m_MaxZoom;
		private ImageView m_btnZoomAll;
		private ImageView m_btnZoomPlus;
		private ImageView m_btnZoomMinus;
		private ImageView m_btnMoveUp;
		private ImageView m_btnMoveDown;
		private ImageView m_btnMoveLeft;
		private ImageView m_btnMoveRight;
		/// <summary>
		/// Created with no Looper argument in Initialize, so it posts to the thread that built the
		/// view, and the repeated moves run there.
		/// </summary>
		internal Handler m_RunnableRepeatCommandHandler;

		/// <summary>
		/// Repeating step: each Run executes the command once and schedules a fresh instance 10 ms
		/// later. The chain ends at the first tick that finds m_bLongPress false.
		/// </summary>
		private class RunnableRepeatCommand : Java.Lang.Object, Java.Lang.IRunnable
		{
		    private ImageTargetView m_context;
			private Handler m_handler;
			private DoCommandCallBack m_command;

			public RunnableRepeatCommand(ImageTargetView context, Handler handler, DoCommandCallBack command)
			{
				m_context = context;
				m_handler = handler;
				m_command = command;
			}

			public void Run()
			{
				// Checked before the command, so after release at most the already queued tick
				// runs and then does nothing.
				if (m_context.m_bLongPress == true)
				{
					m_command();
					// Each step moves the view by one pixel's worth of drawing units, so holding a
					// button scrolls continuously, with one regen per step.
					m_handler.PostDelayed(new RunnableRepeatCommand(m_context, m_handler, m_command), 10);
				}
			}

		}


		/// <summary>
		/// Forwards ScaleGestureDetector callbacks into the parent's scaleFactor, focus and zooming
		/// fields; it draws nothing itself.
		/// </summary>
		private class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
		{
			private ImageTargetView m_parent;
			public ScaleListener(ImageTargetView parent)
			{
				m_parent = parent;
			}
			public override bool OnScaleBegin(ScaleGestureDetector detector)
			{
				// Reset at pinch start, so the product in OnScale counts only this pinch.
				m_parent.scaleFactor = 1;
				m_parent.focusX = 0;
				m_parent.focusY = 0;
				m_parent.zooming = true;
				return base.OnScaleBegin(detector);
			}
			public override bool OnScale(ScaleGestureDetector detector)
			{
				// The detector reports the change since the previous event, so multiplying gives
				// the total: steps of 1.1 then 1.2 give 1.32.
				m_parent.scaleFactor *= detector.ScaleFactor;
				m_parent.focusX = detector.FocusX;
				m_parent.focusY = detector.FocusY;

				m_parent.zooming = true;

				return true;
			}

			public override void OnScaleEnd(ScaleGestureDetector detector)
			{
				m_parent.zooming = false;
				base.OnScaleEnd(detector);
			}
		}

		/// <summary>
		/// Raised for a regen, where handlers paint content through the Draw* methods onto the
		/// off-screen canvas. It is also raised in extension passes (CalcExtension, ZoomAll), where
		/// the same calls only record bounds, so handlers must draw through this class for both
		/// passes to agree.
		/// </summary>
		public event EventHandler OnRegenDrawing;
		/// <summary>
		/// Raised after a tap on the drawing area, with the view centre from CurrentPoint after any
		/// recentring.
		/// </summary>
		public event EventHandler_OnClick OnClick;

		#region Constructor and Dispose

		/// <summary>
		/// Each constructor overload delegates to Initialize, so all setup lives in one place.
		/// </summary>
		public ImageTargetView(Android.Content.Context context) : base(context)
		{
			Initialize(context);
		}

		public ImageTargetView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context);
		}

		public ImageTargetView(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		/// <summary>
		/// Inflates the child layout into this view, binds and hooks the seven buttons, sets
		/// gesture and repaint state to their idle values, and builds every paint and bitmap that
		/// OnDraw, Dispose and the Draw* methods use without null checks.
		/// </summary>
		private void Initialize(Android.Content.Context context)
		{
			m_context = context;

			m_bDisposed = false;
			m_canvas = null;

			m_bLongPress = false;

			// Must come before the FindViewById calls, which look up the buttons inside the
			// inflated layout.
			Android.Views.LayoutInflater.From(context).Inflate(TalnoNo.Resource.Layout.ImageTargetView, this);

			m_btnZoomAll = (ImageView)FindViewById(TalnoNo.Resource.Id.btnZoomAll);
			m_btnZoomPlus = (ImageView)FindViewById(TalnoNo.Resource.Id.btnZoomPlus);
			m_btnZoomMinus = (ImageView)FindViewById(TalnoNo.Resource.Id.btnZoomMinus);
			m_btnMoveUp = (ImageView)FindViewById(TalnoNo.Resource.Id.btnUp);
			m_btnMoveDown = (ImageView)FindViewById(TalnoNo.Resource.Id.btnDown);
			m_btnMoveLeft = (ImageView)FindViewById(TalnoNo.Resource.Id.btnLeft);
			m_btnMoveRight = (ImageView)FindViewById(TalnoNo.Resource.Id.btnRight);

			m_btnZoomAll.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomAll);
			m_btnZoomPlus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomPlus);
			m_btnZoomMinus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomMinus);
			m_btnMoveUp.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveUp);
			m_btnMoveDown.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveDown);
			m_btnMoveLeft.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveLeft);
			m_btnMoveRight.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveRight);

			m_btnZoomAll.Click += new System.EventHandler(m_btnZoomAll_Click);
			m_btnZoomPlus.Click += new System.EventHandler(m_btnZoomPlus_Click);
			m_btnZoomMinus.Click += new System.EventHandler(m_btnZoomMinus_Click);
			m_btnMoveUp.Click += new System.EventHandler(m_btnMoveUp_Click);
			m_btnMoveDown.Click += new System.EventHandler(m_btnMoveDown_Click);
			m_btnMoveLeft.Click += new System.EventHandler(m_btnMoveLeft_Click);
			m_btnMoveRight.Click += new System.EventHandler(m_btnMoveRight_Click);

			m_btnMoveUp.LongClick += new System.EventHandler<View.LongClickEventArgs>(m_btnMoveUp_LongClick);
			m_btnMoveDown.LongClick += new System.EventHandler<View.LongClickEventArgs>(m_btnMoveDown_LongClick);
			m_btnMoveLeft.LongClick += new System.EventHandler<View.LongClickEventArgs>(m_btnMoveLeft_LongClick);
			m_btnMoveRight.LongClick += new System.EventHandler<View.LongClickEventArgs>(m_btnMoveRight_LongClick);

			// One listener serves all seven buttons. OnTouch returns false, so Click and LongClick
			// still fire afterwards.
			m_btnZoomAll.SetOnTouchListener(this);
			m_btnZoomPlus.SetOnTouchListener(this);
			m_btnZoomMinus.SetOnTouchListener(this);
			m_btnMoveUp.SetOnTouchListener(this);
			m_btnMoveDown.SetOnTouchListener(this);
			m_btnMoveLeft.SetOnTouchListener(this);
			m_btnMoveRight.SetOnTouchListener(this);

			// Hidden here and made visible by the ShowZoomButtons call at the end, which acts only
			// when the zoom-all button is invisible.
			m_btnZoomAll.Visibility = ViewStates.Invisible;
			m_btnZoomPlus.Visibility = ViewStates.Invisible;
			m_btnZoomMinus.Visibility = ViewStates.Invisible;
			m_btnMoveUp.Visibility = ViewStates.Invisible;
			m_btnMoveDown.Visibility = ViewStates.Invisible;
			m_btnMoveLeft.Visibility = ViewStates.Invisible;
			m_btnMoveRight.Visibility = ViewStates.Invisible;

			Clickable = true;

			SetBackgroundColor(Color.White);

			DrawingCacheEnabled = true;

			m_bCalcExtension = false;

			m_bZoomAllRecalcExtView = false;
			m_bPrevZoomAll = false;

			m_gestureMode = GestureMode.None;

			m_repaintMode = RepaintMode.None;

			// An empty rectangle makes OnDraw call CalcViewParameters until the control has a
			// measured size.
			m_rectControl = new Rect(0, 0, 0, 0);

			//disegno su un foglio 20 metri per 20 metri
			m_rectCurrentView.X1 = -10;
			m_rectCurrentView.Y1 = -10;
			m_rectCurrentView.X2 = 10;
			m_rectCurrentView.Y2 = 10;

			// Sentinel extension. GetDrawingExtension sees X1 still at 1e11 and triggers a
			// CalcExtension pass on first use.
			m_rectDrawingExt.X1 = 100000000000;
			m_rectDrawingExt.Y1 = 100000000000;
			m_rectDrawingExt.Z1 = 100000000000;
			m_rectDrawingExt.X2 = -100000000000;
			m_rectDrawingExt.Y2 = -100000000000;
			m_rectDrawingExt.Z2 = -100000000000;

			m_pRepaintPos = new Point(0, 0);
			// Both slots get an instance up front, because AddClickPoint writes straight into
			// their fields.
			m_clickedPoints = new ClickedPoint[2];
			m_clickedPoints[0] = new ClickedPoint();
			m_clickedPoints[1] = new ClickedPoint();

			detector = new ScaleGestureDetector(context, new ScaleListener(this));

			m_bPanned = false;
			// -1 marks the zoom limits as not computed; GetMinZoom and GetMaxZoom fill them on
			// first call.
			m_MinZoom = -1;
			m_MaxZoom = -1;

			m_pntBackground = new Paint();
			m_pntBackground.SetStyle(Paint.Style.Fill);
			m_pntBackground.Color = Color.White;

			m_penBlack = new Paint();
			m_penBlack.SetStyle(Paint.Style.Stroke);
			m_penBlack.Color = Color.Black;

			m_penMarker = new Paint();
			m_penMarker.SetStyle(Paint.Style.Stroke);
			m_penMarker.Color = Color.Red;
			m_penMarker.StrokeWidth = 4;

			m_penPoint = new Paint();
			m_penPoint.SetStyle(Paint.Style.Stroke);
			m_penPoint.Color = Color.Green;
			m_penPoint.StrokeWidth = 4;

			m_textBlack = new Paint();
			m_textBlack.SetStyle(Paint.Style.FillAndStroke);
			// Text size comes from a dimension resource in pixels, so labels scale with screen
			// density.
			m_textBlack.TextSize = Resources.GetDimensionPixelSize(TalnoNo.Resource.Dimension.cad_text_height);
			m_textBlack.FakeBoldText = true;
			m_textBlack.Color = Color.Black;

			m_textWhite = new Paint();
			m_textWhite.SetStyle(Paint.Style.FillAndStroke);
			m_textWhite.TextSize = Resources.GetDimensionPixelSize(TalnoNo.Resource.Dimension.cad_text_height);
			m_textWhite.FakeBoldText = true;
			m_textWhite.Color = Color.White;

			m_penDrawingFill = new Paint();
			m_penDrawingFill.SetStyle(Paint.Style.Fill);
			m_penDrawingFill.Color = Color.Red;
			// Alpha 100 of 255 gives a translucent fill; FillTriangle sets the alpha again after
			// each colour change.
			m_penDrawingFill.Alpha = 100;

			m_paintSelected = new Paint();
			m_paintSelected.SetStyle(Paint.Style.Stroke);
			m_paintSelected.Color = Color.Rgb(0, 0, 192);
			m_paintSelected.AntiAlias = true;
			m_paintSelected.StrokeWidth = 4;
			// The shadow offset and colour apply to the dashed selection stroke used by
			// DrawLineScreen.
			m_paintSelected.SetShadowLayer(2, 2, 2, Color.Gray);

			// Dash and gap are each 10 dp, converted to pixels here.
			int iLineLen = Graphics.DPToPixel(m_context, 10);
			m_paintSelected.SetPathEffect(new DashPathEffect(new float[] { iLineLen, iLineLen }, 0));

			m_paintFillBlue = new Paint();
			m_paintFillBlue.SetStyle(Paint.Style.Fill);
			// Alpha 220 of 255 gives a nearly opaque blue for the selection arrows.
			m_paintFillBlue.Color = Color.Argb(220, 0, 0, 192);
			m_paintFillBlue.AntiAlias = true;

			paintBorder = new Android.Graphics.Paint();
			paintBorder.AntiAlias = true;
			// Tablets get a 4-pixel crosshair stroke, other devices 2 pixels.
			if (MIRITIA.Core.Utils.IsTablet(m_context))
			{
				paintBorder.StrokeWidth = 4;
			}
			else
			{
				paintBorder.StrokeWidth = 2;

			}

			paintBorder.SetStyle(Android.Graphics.Paint.Style.Stroke);
			paintBorder.Color = new Android.Graphics.Color(50, 50, 50);
			float[] bw_arrayappend = {
				-1, 0, 0, 1, 0,
				0, -1, 0, 1, 0,
				0, 0, -1, 1, 0,
				1, 1, 1, 1, 0
			};
			// The filter built from this matrix transforms every crosshair stroke, so the colour
			// seen on screen is the matrix result for (50, 50, 50), not that colour itself.
			Android.Graphics.ColorMatrix bw_matrixappend = new ColorMatrix(bw_arrayappend);
			paintBorder.SetColorFilter (new Android.Graphics.ColorMatrixColorFilter(bw_matrixappend));

			m_penRaster = new Paint();
			m_penRaster.Alpha = 255;
			m_penRaster.AntiAlias = true;

			m_penRasterBorder = new Paint();
			m_penRasterBorder.SetStyle(Paint.Style.Stroke);
			m_penRasterBorder.Color = Color.Black;

			// Handler for the long-press repeat chain.
			m_RunnableRepeatCommandHandler = new Handler();

			m_bmpTopoPoint = BitmapFactory.DecodeResource(Resources, TalnoNo.Resource.Drawable.ic_topopoint);
			m_bmpTopoPoint_red = BitmapFactory.DecodeResource(Resources, TalnoNo.Resource.Drawable.ic_topopoint_r);
			m_bgLabel = (NinePatchDrawable)Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_labelbg9p);
			m_bgLabelSelected = (NinePatchDrawable)Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_labelselbg9p);
			// All buttons start visible once construction finishes.
			ShowZoomButtons();
		}

		/// <summary>
		/// Guarded by m_bDisposed, so a repeated call releases nothing twice. Paints, bitmaps and
		/// drawables are disposed only when disposing is true, references are cleared in both
		/// cases, and the base Dispose always runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_bDisposed == false)
			{
				if (disposing == true)
				{
					if (m_canvas != null)
					{
						m_canvas.Dispose();
					}

					if (m_bmpCanvas != null)
					{
						// Recycle frees the pixel memory before the managed wrapper is disposed.
						m_bmpCanvas.Recycle();
						m_bmpCanvas.Dispose();
					}

					m_penBlack.Dispose();
					paintBorder.Dispose();
					m_penRaster.Dispose();
					m_penRasterBorder.Dispose();
					m_pntBackground.Dispose();
					m_penMarker.Dispose();
					m_penPoint.Dispose();
					m_textBlack.Dispose();
					m_textWhite.Dispose();
					m_penDrawingFill.Dispose();
					m_paintSelected.Dispose();
					m_paintFillBlue.Dispose();
					m_bmpTopoPoint.Recycle();
					m_bmpTopoPoint_red.Recycle();
					m_bgLabel.Dispose();
					m_bgLabelSelected.Dispose();
				}

				m_canvas = null;
				m_bmpCanvas = null;
				m_penBlack = null;
				paintBorder = null;
				m_penRaster = null;
				m_penRasterBorder = null;
				m_pntBackground = null;
				m_penMarker = null;
				m_penPoint = null;
				m_textBlack = null;
				m_textWhite = null;
				m_penDrawingFill = null;
				m_paintSelected = null;
				m_paintFillBlue = null;

				m_bDisposed = true;
			}
			base.Dispose(disposing);

		}

		#endregion

		#region Events

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		/// <summary>
		/// Chooses between cheap previews and a full redraw based on m_repaintMode, and resets the
		/// mode to None in every branch. It then always draws the crosshair over the result.
		/// </summary>
		protected override void OnDraw(Android.Graphics.Canvas canvas)
		{
			base.OnDraw(canvas);

			int mWidth = MeasuredWidth;
			int mHeight = MeasuredHeight;
			// Integer division happens before the float conversion, so a width of 1081 gives a
			// centre of 540.
			float cX = mWidth / 2;
			float cY = mHeight / 2;
			float radius = Math.Min(cX, cY) - 4;

			// First draw after layout. While MeasuredWidth or MeasuredHeight is 0 this leaves the
			// rectangle empty, so the next draw tries again.
			if (m_rectControl.Width() == 0 && m_rectControl.Height() == 0)
			{
				CalcViewParameters(m_bPrevZoomAll, false);
			}
			//	DrawSketch
			if (m_rectControl.Width() > 0 && m_rectControl.Height() > 0)
			{
				// Pan preview: the cached bitmap is redrawn at the finger offset with no regen,
				// and the uncovered strip shows the view background.
				if (m_repaintMode == RepaintMode.Repaint)
				{
					m_repaintMode = RepaintMode.None;
					if (m_bmpCanvas != null)
					{
						canvas.DrawBitmap(m_bmpCanvas, m_pRepaintPos.X, m_pRepaintPos.Y, m_penBlack);
					}
				}
				else if (m_repaintMode == RepaintMode.RepaintScale)
				{
					m_repaintMode = RepaintMode.None;
					
					if (m_bmpCanvas != null)
					{
						Rect rectSrc = new Rect(0, 0, m_bmpCanvas.Width, m_bmpCanvas.Height);
						// Scaling about the focus keeps the focus pixel still. With focus (100,
						// 200), factor 2 and an 800x600 bitmap, the destination is (-100, -200,
						// 1500, 1000), so source x 100 lands at -100 + 100 * 2 = 100.
						Rect rectDst = new Rect((int)(focusX * (1 - scaleFactor)), (int)(focusY * (1 - scaleFactor)), (int)(focusX * (1 - scaleFactor) + (m_bmpCanvas.Width * scaleFactor)), (int)(focusY * (1 - scaleFactor) + (m_bmpCanvas.Height * scaleFactor)));
						canvas.DrawBitmap(m_bmpCanvas, rectSrc, rectDst, m_penBlack);
					}
				}
				else if (m_repaintMode == RepaintMode.Regen || m_repaintMode == RepaintMode.None)
				{
					// None also takes this branch, so any invalidation not caused by a pan or
					// pinch rebuilds the content from scratch.
					m_repaintMode = RepaintMode.None;

					// The off-screen bitmap is recreated only when the control size changes. If
					// the allocation fails the exception is swallowed, both references are
					// cleared, and the content is skipped until a later allocation succeeds.
					if (m_bmpCanvas == null || m_bmpCanvas.Width != m_rectControl.Width() || m_bmpCanvas.Height != m_rectControl.Height())
					{
						try
						{
							if (m_bmpCanvas != null)
							{
								m_bmpCanvas.Recycle();
							}

							m_bmpCanvas = Bitmap.CreateBitmap(m_rectControl.Width(), m_rectControl.Height(), Bitmap.Config.Argb8888);
							m_canvas = new Canvas(m_bmpCanvas);
						}
						catch (Exception)
						{
							m_bmpCanvas = null;
							m_canvas = null;
						}
					}

					// Clearing before the event lets handlers paint on a blank background.
					Clear();

					// Handlers run only when a bitmap exists. Draw methods that skip the canvas
					// check rely on this.
					if (OnRegenDrawing != null && m_bmpCanvas != null)
					{
						OnRegenDrawing(this, null);
					}
					if (m_bmpCanvas != null)
					{
						// The finished bitmap is drawn at the origin, so pan offsets from earlier
						// previews are gone.
						canvas.DrawBitmap(m_bmpCanvas, 0, 0, m_penBlack);
					}
				}
			}

			// The circle's radius is half the computed radius. Each arm runs from 10 px off centre
			// to 20 px beyond the circle.
			canvas.DrawCircle(cX, cY, radius / 2, paintBorder);
			canvas.DrawLine(cX, cY - 20 - radius / 2, cX, cY - 10, paintBorder);
			canvas.DrawLine(cX + 10, cY, cX + 20 + radius / 2, cY, paintBorder);
			canvas.DrawLine(cX, cY + 20 + radius / 2, cX, cY + 10, paintBorder);
			canvas.DrawLine(cX - 10, cY, cX - 20 - radius / 2, cY, paintBorder);
		}

		/// <summary>
		/// Paints the whole control rectangle with the background paint on the off-screen canvas;
		/// it does nothing before the canvas exists.
		/// </summary>
		void Clear()
		{
			if (m_canvas != null)
			{
				m_canvas.DrawRect(new Android.Graphics.RectF(m_rectControl), m_pntBackground);
			}
		}

		/// <summary>
		/// Write-only switch read by the zoom-all button handler.
		/// </summary>
		public bool ZoomAllRecalcExtView
		{
			set
			{
				m_bZoomAllRecalcExtView = value;
			}
		}

		/// <summary>
		/// Lets OnRegenDrawing handlers tell a bounds-only pass from a painting pass.
		/// </summary>
		public bool CalculatingExtension
		{
			get
			{
				return m_bCalcExtension;
			}
		}

		/// <summary>
		/// True when the control's centre pixel falls inside the raster's clipped screen rectangle.
		/// The raster is taken at drawing origin with scale 1, spanning X 0..width and Y
		/// -height..0. It returns false when the raster is off screen or during an extension pass,
		/// where no rectangle is produced.
		/// </summary>
		public bool IsInBound
		{
			get
			{
				Rect rectSrc;
				Rect rectDst;

				// Uses the size stored by the last decoder DrawRaster call; both values are 0
				// before one.
				GetRasterRect(new XYPoint(), m_raster_width, m_raster_height, 1.0, 1, out rectSrc, out rectDst);

				int mWidth = MeasuredWidth;
				int mHeight = MeasuredHeight;
				float cX = mWidth / 2;
				float cY = mHeight / 2;
				return (rectDst != null && cX >= rectDst.Left && cX <= rectDst.Right && cY >= rectDst.Top && cY <= rectDst.Bottom);
			}
		}

		/// <summary>
		/// Midpoint of the current view. X2 - (X2 - X1) / 2 equals (X1 + X2) / 2, and Math.Abs is
		/// then applied, so a centre at -20 is reported as 20.
		/// </summary>
		public XYPoint CurrentPoint
		{
			get
			{
				XYPoint pPoint = new XYPoint() { X = Math.Abs(m_rectCurrentView.X2 - ((m_rectCurrentView.X2 - m_rectCurrentView.X1) / 2)), Y = Math.Abs(m_rectCurrentView.Y2 - ((m_rectCurrentView.Y2 - m_rectCurrentView.Y1) / 2)) };
				return pPoint;
			}
		}

		# region ButtonControlEvent

		/// <summary>
		/// A factor of 1.25 widens the view by 25%, which zooms out; ZoomScale rejects the step
		/// when the limits would be crossed.
		/// </summary>
		private void m_btnZoomMinus_Click(object sender, System.EventArgs e)
		{
			if(Enabled == true)
			{
				ZoomScale(1.25);
				ShowZoomButtons();
			}
		}

		/// <summary>
		/// A factor of 0.75 narrows the view to three quarters of its size, which zooms in.
		/// </summary>
		private void m_btnZoomPlus_Click(object sender, System.EventArgs e)
		{
			if (Enabled == true)
			{
				ZoomScale(0.75);
				ShowZoomButtons();
			}
		}

		/// <summary>
		/// Passes the one-shot recompute flag and clears it, so only the first press after it is
		/// set recomputes the extension.
		/// </summary>
		private void m_btnZoomAll_Click(object sender, System.EventArgs e)
		{
			if (Enabled == true)
			{
				ZoomAll(m_bZoomAllRecalcExtView);
				m_bZoomAllRecalcExtView = false;
			}
		}

		/// <summary>
		/// The Move* methods check Enabled themselves.
		/// </summary>
		private void m_btnMoveUp_Click(object sender, System.EventArgs e)
		{
			MoveUp();
		}

		private void m_btnMoveDown_Click(object sender, System.EventArgs e)
		{
			MoveDown();
		}

		private void m_btnMoveLeft_Click(object sender, System.EventArgs e)
		{
			MoveLeft();
		}

		private void m_btnMoveRight_Click(object sender, System.EventArgs e)
		{
			MoveRight();
		}

		/// <summary>
		/// Starts the repeat chain. Post queues the first step without delay, and the chain
		/// continues until OnTouch sees Up or Cancel on this button.
		/// </summary>
		private void m_btnMoveUp_LongClick(object sender, View.LongClickEventArgs e)
		{
			m_bLongPress = true;
			m_RunnableRepeatCommandHandler.Post(new RunnableRepeatCommand(this, m_RunnableRepeatCommandHandler, MoveUp));
		}

		private void m_btnMoveDown_LongClick(object sender, View.LongClickEventArgs e)
		{
			m_bLongPress = true;
			m_RunnableRepeatCommandHandler.Post(new RunnableRepeatCommand(this, m_RunnableRepeatCommandHandler, MoveDown));
		}

		private void m_btnMoveLeft_LongClick(object sender, View.LongClickEventArgs e)
		{
			m_bLongPress = true;
			m_RunnableRepeatCommandHandler.Post(new RunnableRepeatCommand(this, m_RunnableRepeatCommandHandler, MoveLeft));
		}

		private void m_btnMoveRight_LongClick(object sender, View.LongClickEventArgs e)
		{
			m_bLongPress = true;
			m_RunnableRepeatCommandHandler.Post(new RunnableRepeatCommand(this, m_RunnableRepeatCommandHandler, MoveRight));
		}

		#endregion

		/// <summary>
		/// The zoom-all button's visibility stands for all seven, since they are always shown and
		/// hidden together here.
		/// </summary>
		public void ShowZoomButtons()
		{
			if (m_btnZoomAll.Visibility == ViewStates.Invisible)
			{
				m_btnZoomAll.Visibility = ViewStates.Visible;
				m_btnZoomPlus.Visibility = ViewStates.Visible;
				m_btnZoomMinus.Visibility = ViewStates.Visible;
				m_btnMoveUp.Visibility = ViewStates.Visible;
				m_btnMoveDown.Visibility = ViewStates.Visible;
				m_btnMoveLeft.Visibility = ViewStates.Visible;
				m_btnMoveRight.Visibility = ViewStates.Visible;
			}
		}

		/// <summary>
		/// Hides all seven buttons, and any exception from the visibility changes is swallowed.
		/// </summary>
		public void HideZoomButtons()
		{
			try
			{
				m_btnZoomAll.Visibility = ViewStates.Invisible;
				m_btnZoomPlus.Visibility = ViewStates.Invisible;
				m_btnZoomMinus.Visibility = ViewStates.Invisible;
				m_btnMoveUp.Visibility = ViewStates.Invisible;
				m_btnMoveDown.Visibility = ViewStates.Invisible;
				m_btnMoveLeft.Visibility = ViewStates.Invisible;
				m_btnMoveRight.Visibility = ViewStates.Invisible;
			}
			catch
			{
			}
			return;
		}

		/// <summary>
		/// Only changes button images and ends long-press repeats. Returning false lets each button
		/// go on to raise Click and LongClick. While the view is disabled nothing here runs, so
		/// images and m_bLongPress stay as they are.
		/// </summary>
		public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent e)
		{
			if(Enabled == true)
			{
				if (v == m_btnZoomPlus)
				{
					// Zoom plus restores its normal image on Up or Cancel; the move buttons set
					// the same image on press and release.
					if (e.Action == MotionEventActions.Down)
					{
						m_btnZoomPlus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomPlusPressed);
					}
					else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					{
						m_btnZoomPlus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomPlus);
					}
				}
				else if (v == m_btnZoomMinus)
				{
					if (e.Action == MotionEventActions.Down)
					{
						m_btnZoomMinus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomMinusPressed);
					}
					else if (e.Action == MotionEventActions.Up)
					{
						m_btnZoomMinus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomMinus);
					}
				}
				else if (v == m_btnZoomAll)
				{
					if (e.Action == MotionEventActions.Down)
					{
						m_btnZoomAll.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomAllPressed);
					}
					else if (e.Action == MotionEventActions.Up)
					{
						m_btnZoomAll.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomAll);
					}
				}
				else if (v == m_btnMoveUp)
				{
					if (e.Action == MotionEventActions.Down)
					{
						m_btnMoveUp.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveUp);
					}
					else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					{
						// Clearing the flag here stops RunnableRepeatCommand at its next tick.
						m_bLongPress = false;
						m_btnMoveUp.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveUp);
					}
				}
				else if (v == m_btnMoveDown)
				{
					if (e.Action == MotionEventActions.Down)
					{
						m_btnMoveDown.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveDown);
					}
					else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					{
						m_bLongPress = false;
						m_btnMoveDown.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveDown);
					}
				}
				else if (v == m_btnMoveLeft)
				{
					if (e.Action == MotionEventActions.Down)
					{
						m_btnMoveLeft.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveLeft);
					}
					else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					{
						m_bLongPress = false;
						m_btnMoveLeft.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveLeft);
					}
				}
				else if (v == m_btnMoveRight)
				{
					if (e.Action == MotionEventActions.Down)
					{
						m_btnMoveRight.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveRight);
					}
					else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					{
						m_bLongPress = false;
						m_btnMoveRight.SetImageResource(TalnoNo.Resource.Drawable.ic_MoveRight);
					}
				}
			}
			return false;
		}

		#endregion


		#region Image Drawing Methods
		/// <summary>
		/// Computes, for a raster whose top-left corner is at position, the visible source
		/// rectangle in raster pixels and its destination rectangle in screen pixels. The raster
		/// extends by width * scale * InSampleSize units in +X and by the matching height in -Y.
		/// Both outputs stay null when the raster is off screen or during an extension pass.
		/// </summary>
		private void GetRasterRect(XYPoint position, int raster_width, int raster_height, double scale, int InSampleSize, out Rect rectSrc, out Rect rectDst)
		{
			//position è in drawing
			//la screen va da 0 a width
			double raster_x2 = position.X + raster_width * scale * InSampleSize;
			double raster_y2 = position.Y - raster_height * scale * InSampleSize;

			int iXd;
			int iYd;
			Drawing2Screen(position.X, position.Y, 0, out iXd, out iYd);

			//la screen va da height a 0
			int iWd;
			int iHd;
			Drawing2Screen(raster_x2, raster_y2, 0, out iWd, out iHd);

			rectSrc = null;
			rectDst = null;
			// Rejects rasters whose left edge lies past the control, whose right edge lies before
			// it, or whose bottom lies above it. The check just below rejects a top edge below the
			// control.
			if (iXd <= m_rectControl.Width() && iWd >= m_rectControl.Left && iHd >= m_rectControl.Top)
			{
				if (iYd > m_rectControl.Bottom)
				{
					return;
				}
				else
				{
					//Perform the clipping
					if (!m_bCalcExtension)
					{
						int iLeft;
						int iTop;
						int iOrigXd;
						int iOrigYd;
						// Left clipping in raster pixels. With the raster's screen span from -200
						// to 600, a width of 1000 and control left 0, iLeft = 200 * 1000 / 800 =
						// 250 and iOrigXd = 250 * 800 / 1000 - 200 = 0. Integer division rounds
						// the source start down.
						if (iXd < m_rectControl.Left)
						{
							iLeft = m_rectControl.Left - iXd;
							iLeft = iLeft * raster_width / (iWd - iXd);

							iOrigXd = iLeft * (iWd - iXd) / raster_width + iXd;
						}
						else
						{
							iLeft = 0;
							iOrigXd = iXd;
						}

						int iRight;
						int iOrigWd;
						// Right clipping rounds up so a partly visible pixel is kept. With a span
						// from -200 to 600, a width of 1000 and control right 480: 680 * 1000 /
						// 800 = 850, and iOrigWd = 850 * 800 / 1000 - 200 = 480.
						if (iWd > m_rectControl.Right)
						{
							iRight = m_rectControl.Right - iXd;
							iRight = (int)(Math.Ceiling((double)iRight * raster_width / (double)(iWd - iXd)));

							iOrigWd = iRight * (iWd - iXd) / raster_width + iXd;
						}
						else
						{
							iRight = raster_width;
							iOrigWd = iWd;
						}

						// Top and bottom clipping follow the same rules using heights, with the
						// top rounded down and the bottom rounded up.
						if (iYd < m_rectControl.Top)
						{
							iTop = m_rectControl.Top - iYd;
							iTop = iTop * raster_height / (iHd - iYd);

							iOrigYd = iTop * (iHd - iYd) / raster_height + iYd;
						}
						else
						{
							iTop = 0;
							iOrigYd = iYd;
						}

						int iBottom;
						int iOrigHd;
						if (iHd > m_rectControl.Bottom)
						{
							iBottom = m_rectControl.Bottom - iYd;
							iBottom = (int)(Math.Ceiling((double)iBottom * raster_height / (double)(iHd - iYd)));

							iOrigHd = iBottom * (iHd - iYd) / raster_height + iYd;
						}
						else
						{
							iBottom = raster_height;
							iOrigHd = iHd;
						}

						rectSrc = new Rect(iLeft, iTop, iRight, iBottom);
						rectDst = new Rect(iOrigXd, iOrigYd, iOrigWd, iOrigHd);
					}
				}
			}
		}

		/// <summary>
		/// Draws a bitmap, already decoded at 1/InSampleSize resolution, into the off-screen
		/// canvas. Its drawing-space footprint is the same as the full-size raster's, clipped with
		/// the same rules as GetRasterRect.
		/// </summary>
		public void DrawRaster(Bitmap bitmap, XYPoint position, double scale, int InSampleSize)
		{
			int raster_width = 0;
			int raster_height = 0;

			raster_width = bitmap.Width;
			raster_height = bitmap.Height;
			int nDensity = bitmap.Density;

			// A bitmap 500 px wide decoded at sample size 4 with scale 0.01 spans 500 * 0.01 * 4 =
			// 20 drawing units.
			double raster_x2 = position.X + raster_width * scale * InSampleSize;
			double raster_y2 = position.Y - raster_height * scale * InSampleSize;

			int iXd;
			int iYd;

			Drawing2Screen(position.X, position.Y, 0, out iXd, out iYd);

			int iWd;
			int iHd;
			Drawing2Screen(raster_x2, raster_y2, 0, out iWd, out iHd);

			if (iXd <= m_rectControl.Width() && iWd >= m_rectControl.Left && iHd >= m_rectControl.Top)
			{
				if (iYd > m_rectControl.Bottom)
				{
					return;
				}
				else
				{
					//Perform the clipping
					if (!m_bCalcExtension)
					{
						int iLeft;
						int iTop;
						int iOrigXd;
						int iOrigYd;
						if (iXd < m_rectControl.Left)
						{
							iLeft = m_rectControl.Left - iXd;
							iLeft = iLeft * raster_width / (iWd - iXd);

							iOrigXd = iLeft * (iWd - iXd) / raster_width + iXd;
						}
						else
						{
							iLeft = 0;
							iOrigXd = iXd;
						}

						int iRight;
						int iOrigWd;
						if (iWd > m_rectControl.Right)
						{
							iRight = m_rectControl.Right - iXd;
							iRight = (int)(Math.Ceiling((double)iRight * raster_width / (double)(iWd - iXd)));

							iOrigWd = iRight * (iWd - iXd) / raster_width + iXd;
						}
						else
						{
							iRight = raster_width;
							iOrigWd = iWd;
						}

						if (iYd < m_rectControl.Top)
						{
							iTop = m_rectControl.Top - iYd;
							iTop = iTop * raster_height / (iHd - iYd);

							iOrigYd = iTop * (iHd - iYd) / raster_height + iYd;
						}
						else
						{
							iTop = 0;
							iOrigYd = iYd;
						}

						int iBottom;
						int iOrigHd;
						if (iHd > m_rectControl.Bottom)
						{
							iBottom = m_rectControl.Bottom - iYd;
							iBottom = (int)(Math.Ceiling((double)iBottom * raster_height / (double)(iHd - iYd)));

							iOrigHd = iBottom * (iHd - iYd) / raster_height + iYd;
						}
						else
						{
							iBottom = raster_height;
							iOrigHd = iHd;
						}

						Rect rectSrc = new Rect(iLeft, iTop, iRight, iBottom);
						Rect rectDst = new Rect(iOrigXd, iOrigYd, iOrigWd, iOrigHd);

						if (m_canvas != null)
						{
							// Both paths draw the clipped source into the clipped destination with
							// the anti-aliased raster paint.
							if (rectSrc.Left == 0 && rectSrc.Top == 0 && rectSrc.Width() == raster_width && rectSrc.Height() == raster_height)
							{
								m_canvas.DrawBitmap(bitmap, rectSrc, rectDst, m_penRaster);
							}
							else
							{
								m_canvas.DrawBitmap(bitmap, rectSrc, rectDst, m_penRaster);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Decodes only the visible part of a large raster, at a reduced sample size, and draws it
		/// through the bitmap overload. Any decode or draw exception is swallowed, which leaves
		/// that area blank.
		/// </summary>
		public void DrawRaster(BitmapRegionDecoder decoder, XYPoint position, int raster_width, int raster_height, double scale)
		{
			double raster_x2 = position.X + raster_width * scale;
			// On-screen width in pixels of the whole raster at the current zoom; zero or less
			// means nothing is drawn.
			int iDim = Drawing2Pixel(raster_x2 - position.X);
			if (iDim > 0)
			{
				int i = 2;

				// Sample size is the ratio of raster pixels to screen pixels, rounded up and,
				// above 2, raised to the next power of two. A 4000-px raster shown 900 px wide
				// gives ceil(4.44) = 5, which becomes 8. A raster shown larger than its size gives
				// 1.
				i = (int)Math.Ceiling((double)raster_width / (double)iDim);
				if (i > 2)
				{
					while (!IsPowerOfTwo(i))
					{
						i++;
					}
				}
				// Stored for IsInBound, tap hit-testing, the marker size and SaveCurrentSketch.
				m_raster_width = raster_width;
				m_raster_height = raster_height;

				Rect rectSrc;
				Rect rectDst;
				// Scale 1 keeps rectSrc in full-resolution raster pixels, which is what
				// DecodeRegion expects.
				GetRasterRect(position, raster_width, raster_height, scale, 1, out rectSrc, out rectDst);
				if (rectSrc != null)
				{
					Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
					options.InPurgeable = true;
					// Density scaling is turned off so the decoded size matches the pixel maths.
					options.InScaled = false;
					options.InSampleSize = i;
					Bitmap decodedBitmap;
					try
					{
						decodedBitmap = decoder.DecodeRegion(rectSrc, options);
						try
						{
							XYPoint pPoint = new XYPoint();
							double dZ;
							// The clipped destination's top-left is mapped back to drawing units,
							// so the bitmap overload places the decoded piece where the visible
							// part belongs and sizes it with scale * i.
							Screen2Drawing(rectDst.Left, rectDst.Top, out pPoint.X, out pPoint.Y, out dZ);

							DrawRaster(decodedBitmap, pPoint, scale, i);
						}
						finally
						{
							if (decodedBitmap != null)
							{
								// The decoded region has already been drawn onto the off-screen
								// canvas when it is disposed.
								decodedBitmap.Dispose();
							}
						}
					}
					catch
					{

					}
				}
			}
		}

		/// <summary>
		/// In an extension pass it only records the point and returns true. Otherwise it draws the
		/// marker centred on the point, in red for remote points, with a name label above and to
		/// its right. It paints on m_canvas without checking it, so it belongs in an OnRegenDrawing
		/// handler, which OnDraw raises only once the bitmap exists.
		/// </summary>
		public bool DrawTopoPoint(double dX, double dY, bool bRemotePoint, string sPointName, bool bSelected = false)
		{
			int iX, iY;

			if (m_bCalcExtension)
			{
				SetDrawingExtension(dX, dY, 0);
				return true;
			}

			if (m_bmpTopoPoint != null)
			{
				Drawing2Screen(dX, dY, 0, out iX, out iY);

				int iXT = iX - m_bmpTopoPoint.Width / 2;
				int iYT = iY - m_bmpTopoPoint.Height / 2;

				if (bRemotePoint == true)
				{
					m_canvas.DrawBitmap(m_bmpTopoPoint_red, iXT, iYT, m_penBlack);
				}
				else
				{
					m_canvas.DrawBitmap(m_bmpTopoPoint, iXT, iYT, m_penBlack);
				}

				int iMarg = Graphics.DPToPixel(m_context, 4);
				Rect rcPtText = new Rect();
				m_textBlack.GetTextBounds(sPointName, 0, sPointName.Length, rcPtText);
				// Negative inset enlarges the text bounds by 4 dp on every side, giving the label
				// padding.
				rcPtText.Inset(-iMarg, -iMarg);

				// The label starts at the point's x, its bottom sits on the marker's top edge, and
				// it is as tall and wide as the padded text.
				Rect rcLabel = new Rect(); 
				rcLabel.Left = iX;
				rcLabel.Top = iYT - rcPtText.Height();
				rcLabel.Right = iX + rcPtText.Width();
				rcLabel.Bottom = iYT;

				Point ptText = new Point();
				// The text baseline sits 2 dp right of the point and 5 dp above the marker's top.
				ptText.X = iX + Graphics.DPToPixel(m_context, 2);
				ptText.Y = iYT - Graphics.DPToPixel(m_context, 5);

				if (bSelected == true)
				{
					m_bgLabelSelected.SetBounds(rcLabel.Left, rcLabel.Top, rcLabel.Right, rcLabel.Bottom);
					m_bgLabelSelected.Draw(m_canvas);
					m_textWhite.AntiAlias = true;
					m_canvas.DrawText(sPointName, ptText.X, ptText.Y, m_textWhite);
				}
				else
				{
					m_bgLabel.SetBounds(rcLabel.Left, rcLabel.Top, rcLabel.Right, rcLabel.Bottom);
					m_bgLabel.Draw(m_canvas);
					m_textBlack.AntiAlias = true;
					m_canvas.DrawText(sPointName, ptText.X, ptText.Y, m_textBlack);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps the point to screen pixels and draws a cross there.
		/// </summary>
		public bool DrawProjectPoint(double dX1, double dY1)
		{
			int x1;
			int y1;
			Drawing2Screen(dX1, dY1, 0, out x1, out y1);

			return (DrawProjectPointScreen(x1, y1));
		}

		public bool DrawProjectPointScreen(int iX, int iY)
		{
			if (m_canvas != null)
			{
				// Arm length is 5% of the raster height in pixels. A 2000-px raster gives 100, so
				// each arm reaches 52 px from the centre. Before any raster is drawn the cross is
				// 2 px per side.
				int iMarkerSize = m_raster_height * 5 / 100;

				m_canvas.DrawLine(iX, iY - 2 - iMarkerSize / 2, iX, iY + 2 + iMarkerSize / 2, m_penMarker);
				m_canvas.DrawLine(iX - 2 - iMarkerSize / 2, iY, iX + 2 + iMarkerSize / 2, iY, m_penMarker);

				return true;
			}
			return false;
		}

		public bool DrawPoint(double dX1, double dY1, int iSize, Color color)
		{
			int x1;
			int y1;
			Drawing2Screen(dX1, dY1, 0, out x1, out y1);

			return (DrawPointScreen(x1, y1, iSize, color));
		}

		/// <summary>
		/// Draws a square outline of half-size iSize dp around the point. It changes m_penPoint's
		/// colour, a paint shared with DrawLineScreen and DrawPolylineScreen, each of which sets
		/// colour before drawing.
		/// </summary>
		public bool DrawPointScreen(int iX, int iY, int iSize, Color color)
		{
			if (m_canvas != null)
			{
				m_penPoint.Color = color;
				iSize = Graphics.DPToPixel(m_context, iSize);
				m_canvas.DrawRect(iX - iSize, iY - iSize, iX + iSize, iY + iSize, m_penPoint);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Disegna una linea
		/// </summary>
		/// <param name="dX1"></param>
		/// <param name="dY1"></param>
		/// <param name="dZ1"></param>
		/// <param name="dX2"></param>
		/// <param name="dY2"></param>
		/// <param name="dZ2"></param>
		/// <param name="iWidth"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		public bool DrawLine(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, short iWidth, Color color, bool bSelected = false)
		{
			int x1;
			int y1;
			Drawing2Screen(dX1, dY1, 0, out x1, out y1);
			int x2;
			int y2;
			Drawing2Screen(dX2, dY2, 0, out x2, out y2);

			DrawLineScreen(x1, y1, x2, y2, iWidth, color, bSelected);

			return true;
		}

		/// <summary>
		/// Disegna una linea bordata
		/// </summary>
		/// <param name="dX1"></param>
		/// <param name="dY1"></param>
		/// <param name="dZ1"></param>
		/// <param name="dX2"></param>
		/// <param name="dY2"></param>
		/// <param name="dZ2"></param>
		/// <param name="iWidth"></param>
		/// <returns></returns>
		public bool DrawLineBorder(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, short iWidth)
		{
			// Wraps the Z values as present, so the extension pass records them.
			return DrawLineBorder(dX1, dY1, new XDouble(dZ1, true), dX2, dY2, new XDouble(dZ2, true), iWidth);
		}

		/// <summary>
		/// Disegna una linea bordata
		/// </summary>
		/// <param name="dX1"></param>
		/// <param name="dY1"></param>
		/// <param name="dZ1"></param>
		/// <param name="dX2"></param>
		/// <param name="dY2"></param>
		/// <param name="dZ2"></param>
		/// <param name="iWidth"></param>
		/// <returns></returns>
		public bool DrawLineBorder(double dX1, double dY1, XDouble dZ1, double dX2, double dY2, XDouble dZ2, short iWidth)
		{
			// In an extension pass both end points, with Z, only grow the bounding box.
			if (m_bCalcExtension)
			{
				SetDrawingExtension(dX1, dY1, dZ1);
				SetDrawingExtension(dX2, dY2, dZ2);
				return true;
			}

			int x1;
			int y1;
			Drawing2Screen(dX1, dY1, dZ1, out x1, out y1);
			int x2;
			int y2;
			Drawing2Screen(dX2, dY2, dZ2, out x2, out y2);

			//If all the points are far from the visualization region
			if (ClippingLine.Clip(m_rectControl, ref x1, ref y1, ref x2, ref y2))
			{
				// ClippingLine.Clip trims the end points to the control before the draw, and a
				// false result returns false without drawing.
				DrawLineBorderScreen(x1, y1, x2, y2, iWidth);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Draw a bordered line on screen
		/// </summary>
		/// <param name="iX1">End point iX1 in pixel on the x axis</param>
		/// <param name="iY1">End point iY1 in pixel on the x axis</param>
		/// <param name="iX2">End point iX2 in pixel on the y axis</param>
		/// <param name="iY2">End point iY2 in pixel on the y axis</param>
		/// <param name="iWidth">Thickness of the line</param>
		private void DrawLineBorderScreen(int iX1, int iY1, int iX2, int iY2, short iWidth)
		{
			if (m_canvas != null)
			{
				m_penRasterBorder.StrokeWidth = iWidth;
				m_canvas.DrawLine(iX1, iY1, iX2, iY2, m_penRasterBorder);
			}
		}

		/// <summary>
		/// Disegna una linea su schermo (tipicamente non scaled)
		/// </summary>
		/// <param name="iX1">Punto iX1 estremo in pixel su asse x</param>
		/// <param name="iY1">Punto iY1 estremo in pixel su asse x</param>
		/// <param name="iX2">Punto iX2 estremo in pixel su asse y</param>
		/// <param name="iY2">Punto iY2 estremo in pixel su asse y</param>
		/// <param name="iWidth">Spessore linea</param>
		/// <param name="color">Colore</param>
		private void DrawLineScreen(int iX1, int iY1, int iX2, int iY2, short iWidth, Color color, bool bSelected)
		{
			if (m_canvas != null)
			{
				if (bSelected == true)
				{
					m_canvas.DrawLine(iX1, iY1, iX2, iY2, m_paintSelected);
					double dU;
					double dV;
					double dulen;
					double dVlen;
					double dLen;
					// The dU and dV results set the arrow's direction, and dLen is compared
					// against the pixel thresholds below.
					Maths.Versore(iX1, iY1, iX2, iY2, out dU, out dV, out dulen, out dVlen, out dLen);
					if (dLen > 20)
					{
						int iSize = Graphics.DPToPixel(m_context, 4);
						if (dLen > 40)
						{
							int iX = (iX1 + iX2) / 2;
							int iY = (iY1 + iY2) / 2;

							DrawArrow(iX, iY, dU, dV);
						}
					}
				}
				else
				{
					m_penPoint.Color = color;
					m_penPoint.StrokeWidth = iWidth;
					m_canvas.DrawLine(iX1, iY1, iX2, iY2, m_penPoint);
				}
			}
		}

		/// <summary>
		/// Fills a triangle whose tip is m pixels ahead of (iX, iY) and whose base is m behind it
		/// with half-width m, with m equal to 10 dp. Negating dV and then subtracting it in the Y
		/// terms cancels out, so the tip sits at (iX + m·dU, iY + m·dV) using the values passed in.
		/// </summary>
		private void DrawArrow(int iX, int iY, double dU, double dV)
		{
			if (m_canvas != null)
			{
				float m = Graphics.DPToPixel(m_context, 10);
				dV = -dV;

				Path path = new Path();
				path.MoveTo((float)(iX - m * dU - m * dV), (float)(iY + m * dV - m * dU));
				path.LineTo((float)(iX - m * dU + m * dV), (float)(iY + m * dV + m * dU));
				path.LineTo((float)(iX + m * dU), (float)(iY - m * dV));
				m_canvas.DrawPath(path, m_paintFillBlue);
				path.Reset();
			}
		}

		/// <summary>
		/// Disegna una polilinea su schermo
		/// </summary>
		/// <param name="path">Path del disegno</param>
		/// <param name="color">Colore della linea</param>
		/// <param name="iWidth">Larghezza della linea</param>
		public void DrawPolylineScreen(Path path, Color color, short iWidth)
		{
			m_penPoint.Color = color;
			m_penPoint.StrokeWidth = iWidth;
			m_canvas.DrawPath(path, m_penPoint);
		}

		/// <summary>
		/// Maps three points to the screen and fills the triangle with a translucent colour. It
		/// returns false without drawing when the bounding box lies entirely outside the control.
		/// Each point's Z.Value is read, so every Z must hold a value.
		/// </summary>
		public bool FillTriangle(XYZPoint p1, XYZPoint p2, XYZPoint p3, Color fillColor)
		{
			int[] points = new int[6];
			Drawing2Screen(p1.X, p1.Y, p1.Z.Value, out points[0], out points[1]);
			Drawing2Screen(p2.X, p2.Y, p2.Z.Value, out points[2], out points[3]);
			Drawing2Screen(p3.X, p3.Y, p3.Z.Value, out points[4], out points[5]);
			int left = Math.Min(points[0], points[2]);
			left = Math.Min(left, points[4]);
			int top = Math.Min(points[1], points[3]);
			top = Math.Min(top, points[5]);
			int right = Math.Max(points[0], points[2]);
			right = Math.Max(right, points[4]);
			int bottom = Math.Max(points[1], points[3]);
			bottom = Math.Max(bottom, points[5]);

			if (right < 0 || left > m_rectControl.Width() || bottom < 0 || top > m_rectControl.Height())
			{
				return false;
			}

			Path path = new Path();
			path.MoveTo(points[0], points[1]);
			path.LineTo(points[2], points[3]);
			path.LineTo(points[4], points[5]);
			path.Close();
			// Setting Color replaces the alpha too, so the alpha is forced back to 100 afterwards,
			// whatever the alpha of fillColor.
			m_penDrawingFill.Color = fillColor;
			m_penDrawingFill.Alpha = 100;
			m_canvas.DrawPath(path, m_penDrawingFill);

			return true;
		}

		#endregion

		/// <summary>
		/// x &amp; (x - 1) clears the lowest set bit, leaving zero only for a single set bit: 8
		/// &amp; 7 = 0, but 6 &amp; 5 = 4.
		/// </summary>
		private bool IsPowerOfTwo(int x)
		{
			return (x != 0) && ((x & (x - 1)) == 0);
		}

		public void SetDrawingExtension(double dX, double dY, double dZ)
		{
			SetDrawingExtension(dX, dY, new XDouble(dZ, true));
		}

		/// <summary>
		/// Widens the bounding box to include the point. Z bounds change only when dZ carries a
		/// value.
		/// </summary>
		public void SetDrawingExtension(double dX, double dY, XDouble dZ)
		{
			if (dX < m_rectDrawingExt.X1)
			{
				m_rectDrawingExt.X1 = dX;
			}
			if (dY < m_rectDrawingExt.Y1)
			{
				m_rectDrawingExt.Y1 = dY;
			}
			if (dX > m_rectDrawingExt.X2)
			{
				m_rectDrawingExt.X2 = dX;
			}
			if (dY > m_rectDrawingExt.Y2)
			{
				m_rectDrawingExt.Y2 = dY;
			}
			if (dZ.IsValue == true)
			{
				if (dZ.Value < m_rectDrawingExt.Z1)
				{
					m_rectDrawingExt.Z1 = dZ.Value;
				}
				if (dZ.Value > m_rectDrawingExt.Z2)
				{
					m_rectDrawingExt.Z2 = dZ.Value;
				}
			}
		}

		/// <summary>
		/// Calcola i parametri di visualizzazione a video
		/// </summary>
		private void CalcViewParameters(bool bZoomExtent, bool bMargin)
		{
			if (MeasuredWidth > 0 && MeasuredHeight > 0)
			{
				m_rectControl.Right = MeasuredWidth;
				m_rectControl.Bottom = MeasuredHeight;

				if (bZoomExtent)
				{
					Rectangle3D rectExt = GetDrawingExtension(false);
					m_rectCurrentView.X1 = rectExt.X1;
					m_rectCurrentView.Y1 = rectExt.Y1;
					m_rectCurrentView.X2 = rectExt.X2;
					m_rectCurrentView.Y2 = rectExt.Y2;
				}

				int bmarg = 0;
				if (bMargin)
				{
					bmarg = Graphics.DPToPixel(Context, m_iBorderPixels);
				}

				double dWidthReal = (m_rectCurrentView.X2 - m_rectCurrentView.X1);
				double dHeightReal = (m_rectCurrentView.Y2 - m_rectCurrentView.Y1);

				if (dWidthReal >= .001 && dHeightReal >= .001)
				{
					double scaleX = (m_rectControl.Right - m_rectControl.Left - bmarg * 2) / dWidthReal;
					double scaleY = (m_rectControl.Bottom - m_rectControl.Top - bmarg * 2) / dHeightReal;

					if (scaleX < scaleY)
					{
						m_viewParameters.dScale = scaleX;
					}
					else
					{
						m_viewParameters.dScale = scaleY;
					}
				}
				else
				{
					// A view thinner than 0.001 units on one axis is fitted by the other axis
					// alone.
					if (dWidthReal >= .001)
					{
						m_viewParameters.dScale = (m_rectControl.Right - m_rectControl.Left - bmarg * 2) / dWidthReal;
					}
					else
					{
						if (dHeightReal >= .001)
						{
							m_viewParameters.dScale = (m_rectControl.Bottom - m_rectControl.Top - bmarg * 2) / dHeightReal;
						}
						else
						{
							// With both axes degenerate, an integer division gives the scale, so a
							// 1050-px width yields 10 pixels per unit.
							m_viewParameters.dScale = (m_rectControl.Right - m_rectControl.Left - bmarg * 2) / 100;
						}
					}
				}

				m_viewParameters.dScale = m_viewParameters.dScale * 1d;
				// The same scale on both axes keeps drawing units square on screen.
				m_viewParameters.dScaleY = m_viewParameters.dScale;

				// The offsets centre the view along the axis with spare room. This is the
				// letterbox that GetCurrentView includes.
				m_viewParameters.iDeltaX = (int)(((double)(m_rectControl.Right - m_rectControl.Left - bmarg * 2) - (m_rectCurrentView.X2 - m_rectCurrentView.X1) * m_viewParameters.dScale) / 2 + bmarg);
				m_viewParameters.iDeltaY = (int)(((double)(m_rectControl.Bottom - m_rectControl.Top - bmarg * 2) - (m_rectCurrentView.Y2 - m_rectCurrentView.Y1) * m_viewParameters.dScaleY) / 2 + bmarg);
			}
		}

		/// <summary>
		/// Converts a quantity in pixels to drawing units
		/// </summary>
		/// <param name="iPixel"></param>
		/// <returns></returns>
		public double Pixel2Drawing(int iPixel)
		{
			return (iPixel / Math.Abs(m_viewParameters.dScale));
		}

		/// <summary>
		/// Converts a metric quantity to pixels
		/// </summary>
		/// <param name="dVal"></param>
		/// <returns></returns>
		public int Drawing2Pixel(double dVal)
		{
			// The product is truncated toward zero, so 0.99 pixels becomes 0.
			return (int)(dVal * Math.Abs(m_viewParameters.dScale));
		}

		/// <summary>
		/// Converts drawing coordinates to screen coordinates
		/// </summary>
		/// <param name="dX"></param>
		/// <param name="dY"></param>
		/// <param name="dZ"></param>
		/// <param name="iX"></param>
		/// <param name="iY"></param>
		public void Drawing2Screen(double dX, double dY, double dZ, out int iX, out int iY)
		{
			// Wraps dZ as a present value; Z does not affect the screen position.
			Drawing2Screen(dX, dY, new XDouble(dZ, true), out iX, out iY);
		}


		/// <summary>
		/// Converts drawing coordinates to screen coordinates
		/// </summary>
		/// <param name="dX"></param>
		/// <param name="dY"></param>
		/// <param name="dZ"></param>
		/// <param name="iX"></param>
		/// <param name="iY"></param>
		public void Drawing2Screen(double dX, double dY, XDouble dZ, out int iX, out int iY)
		{
			iX = (int)(((dX - m_rectCurrentView.X1) * m_viewParameters.dScale) + m_viewParameters.iDeltaX);
			iY = (int)(((m_rectCurrentView.Y2 - dY) * m_viewParameters.dScaleY) + m_viewParameters.iDeltaY);
		}

		/// <summary>
		/// Converts screen coordinates to drawing coordinates
		/// </summary>
		/// <param name="iX"></param>
		/// <param name="iY"></param>
		/// <param name="dX"></param>
		/// <param name="dY"></param>
		/// <param name="dZ"></param>
		public void Screen2Drawing(int iX, int iY, out double dX, out double dY, out double dZ)
		{
			// Exact inverse of Drawing2Screen except for the lost pixel fractions; Z is always 0.
			dX = ((iX - m_viewParameters.iDeltaX) / m_viewParameters.dScale) + m_rectCurrentView.X1;
			dY = (((iY - m_viewParameters.iDeltaY) / m_viewParameters.dScaleY) - m_rectCurrentView.Y2) * (-1);
			dZ = 0;
		}

		/// <summary>
		/// Retrieves the extension of the objects
		/// </summary>
		/// <returns></returns>
		public Rectangle3D GetDrawingExtension(bool bForceRecalc)
		{
			Rectangle3D rectExt = m_rectDrawingExt;

			if (rectExt.X1 == 100000000000 || bForceRecalc == true)
			{
				CalcExtension();

				rectExt = m_rectDrawingExt;

				if (rectExt.X1 == 100000000000)
				{
					rectExt.X1 = -10;
					rectExt.Y1 = -10;
					rectExt.Z1 = -10;
					rectExt.X2 = 10;
					rectExt.Y2 = 10;
					rectExt.Z2 = 10;
				}
			}
			return rectExt;
		}


		/// <summary>
		/// Calcola l'estensione del disegno
		/// </summary>
		private void CalcExtension()
		{
			try
			{
				m_rectDrawingExt.X1 = 100000000000;
				m_rectDrawingExt.Y1 = 100000000000;
				m_rectDrawingExt.Z1 = 100000000000;
				m_rectDrawingExt.X2 = -100000000000;
				m_rectDrawingExt.Y2 = -100000000000;
				m_rectDrawingExt.Z2 = -100000000000;

				m_bCalcExtension = true;

				if (OnRegenDrawing != null)
				{
					OnRegenDrawing(this, null);
				}
			}
			catch
			{
			}
			finally
			{
				m_bCalcExtension = false;
			}
		}

		/// <summary>
		/// Pixels-per-unit scale at which the whole drawing extension fits the control with the dp
		/// margin, using the same fallbacks as CalcViewParameters. It is computed once and then
		/// cached.
		/// </summary>
		private double GetMinZoom()
		{
			if (m_MinZoom == -1)
			{
				double zoom = 0;
				Rectangle3D rectDrawing = GetDrawingExtension(false);
				int bmarg = Graphics.DPToPixel(Context, m_iBorderPixels);

				double dWidthReal = (rectDrawing.X2 - rectDrawing.X1);
				double dHeightReal = (rectDrawing.Y2 - rectDrawing.Y1);

				if (dWidthReal >= .001 && dHeightReal >= .001)
				{
					double scaleX = (m_rectControl.Right - m_rectControl.Left - bmarg * 2) / dWidthReal;
					double scaleY = (m_rectControl.Bottom - m_rectControl.Top - bmarg * 2) / dHeightReal;

					if (scaleX < scaleY)
					{
						zoom = scaleX;
					}
					else
					{
						zoom = scaleY;
					}
				}
				else
				{
					if (dWidthReal >= .001)
					{
						zoom = (m_rectControl.Right - m_rectControl.Left - bmarg * 2) / dWidthReal;
					}
					else
					{
						if (dHeightReal >= .001)
						{
							zoom = (m_rectControl.Bottom - m_rectControl.Top - bmarg * 2) / dHeightReal;
						}
						else
						{
							zoom = (m_rectControl.Right - m_rectControl.Left - bmarg * 2) / 100;
						}
					}
				}
				m_MinZoom = zoom;
			}

			return m_MinZoom;
		}

		private double GetMaxZoom()
		{
			if (m_MaxZoom == -1)
			{
				// The zoom-in limit is 120 times the fit-all scale; with a minimum of 25 pixels
				// per unit, the maximum is 3000.
				m_MaxZoom = (GetMinZoom() * 120);
			}

			return m_MaxZoom;
		}

		/// <summary>
		/// Feeds the pinch detector first, so scaleFactor and the focus are current before the
		/// action is handled. A move after the factor has left 1 shows the scaled preview instead
		/// of panning. Returns true for every event, which keeps the gesture stream coming to this
		/// view.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			detector.OnTouchEvent(e);

			if (e.Action == MotionEventActions.Down)
			{
				// While a scaled preview is still waiting for OnDraw, new downs and moves are
				// ignored.
				if (m_repaintMode != RepaintMode.RepaintScale)
				{
					TouchActionDown((int)e.GetX(), (int)e.GetY());
				}
			}
			else if (e.Action == MotionEventActions.Move)
			{
				if (m_repaintMode != RepaintMode.RepaintScale)
				{
					if (scaleFactor == 1.0f)
					{
						TouchActionMove((int)e.GetX(), (int)e.GetY());
					}
					else
					{
						TouchActionPointerDown((int)e.GetX(), (int)e.GetY());
					}
				}
			}
			else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.PointerUp)
			{
				TouchActionUp((int)e.GetX(), (int)e.GetY());
			}
			else if (e.Action == MotionEventActions.PointerDown)
			{
				TouchActionPointerDown((int)e.GetX(), (int)e.GetY());
			}
			return true;
		}

		#region TwoFingersMethods

		/// <summary>
		/// Records the touch-down point and starts a tentative pan, unless a pinch is in progress.
		/// </summary>
		void TouchActionDown(int iX, int iY)
		{
			if (m_gestureMode == GestureMode.Zoom)
			{
				return;
			}

			AddClickPoint(true, iX, iY);
			m_gestureMode = GestureMode.Pan;
			m_bPanned = false;
		}

		/// <summary>
		/// Moves the previous point object into slot 1, then writes the new touch into slot 0's
		/// fields.
		/// </summary>
		private void AddClickPoint(bool bClicked, int iX, int iY)
		{
			m_clickedPoints[1] = m_clickedPoints[0];
			m_clickedPoints[0].bClicked = bClicked;
			m_clickedPoints[0].X = iX;
			m_clickedPoints[0].Y = iY;
		}

		/// <summary>
		/// Ends the gesture. A real pan shifts the view by the finger's drawing-space displacement.
		/// A pinch zooms by 1/scaleFactor about its focus. A tap inside the raster recentres on the
		/// tapped point and raises OnClick. Gesture state is then reset.
		/// </summary>
		protected void TouchActionUp(int iX, int iY)
		{
			m_repaintMode = RepaintMode.None;

			if (m_gestureMode == GestureMode.Pan && m_bPanned == true)
			{

				double dXClick;
				double dYClick;
				double dZClick;
				// Both ends use the current parameters, so at 25 pixels per unit a 50-pixel drag
				// right moves the view 2 units left and the content follows the finger.
				Screen2Drawing(m_clickedPoints[0].X, m_clickedPoints[0].Y, out dXClick, out dYClick, out dZClick);

				double dXTemp;
				double dYTemp;
				double dZTemp;
				Screen2Drawing(iX, iY, out dXTemp, out dYTemp, out dZTemp);
				SetCurrentView(m_rectCurrentView.X1 - (dXTemp - dXClick), m_rectCurrentView.Y1 - (dYTemp - dYClick), 0, m_rectCurrentView.X2 - (dXTemp - dXClick), m_rectCurrentView.Y2 - (dYTemp - dYClick), 0, false, true);
			}
			else if (m_gestureMode == GestureMode.Zoom)
			{
				if (scaleFactor > 0)
				{
					double dFocusX;
					double dFocusY;
					double dFocusZ;
					Screen2Drawing((int)focusX, (int)focusY, out dFocusX, out dFocusY, out dFocusZ);

					// A pinch that doubled the image size gives 0.5, halving the view width around
					// the focus.
					ZoomScale(dFocusX, dFocusY, 1d / scaleFactor);
				}
			}
			else if (m_gestureMode == GestureMode.ZoomWindow)
			{
			}
			else if (m_gestureMode == GestureMode.SelectionWindow)
			{
			}
			else if (m_gestureMode == GestureMode.None || (m_gestureMode == GestureMode.Pan && m_bPanned == false))
			{
				// Taps within 8 dp of the control edge are ignored.
				if (m_clickedPoints[0].X > Graphics.DPToPixel(m_context, 8) && m_clickedPoints[0].X < m_rectControl.Right - Graphics.DPToPixel(m_context, 8) &&
					m_clickedPoints[0].Y > Graphics.DPToPixel(m_context, 8) && m_clickedPoints[0].Y < m_rectControl.Bottom - Graphics.DPToPixel(m_context, 8))
				{
					Rect srcRectPx;
					Rect dstRectPx;
					GetRasterRect(new XYPoint(), m_raster_width, m_raster_height, 1.0, 1, out srcRectPx, out dstRectPx);

					if (srcRectPx != null && dstRectPx != null && m_clickedPoints[0].X >= dstRectPx.Left && m_clickedPoints[0].X <= dstRectPx.Right && m_clickedPoints[0].Y >= dstRectPx.Top && m_clickedPoints[0].Y <= dstRectPx.Bottom)
					{
						double dXClick;
						double dYClick;
						double dZClick;
						Screen2Drawing(m_clickedPoints[0].X, m_clickedPoints[0].Y, out dXClick, out dYClick, out dZClick);

						double dXTemp;
						double dYTemp;
						double dZTemp;
						// Shifting the view by (centre - tap) in drawing units puts the tapped
						// point at the control centre.
						Screen2Drawing(m_rectControl.Width() / 2, m_rectControl.Height() / 2, out dXTemp, out dYTemp, out dZTemp);
						SetCurrentView(m_rectCurrentView.X1 - (dXTemp - dXClick), m_rectCurrentView.Y1 - (dYTemp - dYClick), 0, m_rectCurrentView.X2 - (dXTemp - dXClick), m_rectCurrentView.Y2 - (dYTemp - dYClick), 0, false, true);
					}

					if (OnClick != null)
					{
						// Runs after SetCurrentView, so CurrentPoint gives the recentred view's
						// midpoint.
						OnClick(CurrentPoint.X, CurrentPoint.Y);
					}
				}
			}

			// Reset after every release, including rejected zooms.
			m_gestureMode = GestureMode.None;
			m_bPanned = false;
			scaleFactor = 1.0f;
			ShowZoomButtons();
		}

		/// <summary>
		/// A drag counts as a pan once either axis moves more than 10 px from touch-down. From then
		/// on every move only previews the offset; the view itself changes on release.
		/// </summary>
		private void TouchActionMove(int iX, int iY)
		{
			if (m_gestureMode == GestureMode.Zoom)
			{
				return;
			}

			//Simulate a pan with touch of 1 finger
			if (m_gestureMode == GestureMode.Pan)
			{
				if ((m_bPanned == true) || (Math.Abs(iX - m_clickedPoints[0].X) > 10 || Math.Abs(iY - m_clickedPoints[0].Y) > 10))
				{
					PanView(iX - m_clickedPoints[0].X, iY - m_clickedPoints[0].Y);
					m_bPanned = true;
				}
			}
		}


		/// <summary>
		/// Switches to zoom mode and asks for a scaled preview. The preview is placed by
		/// focusX/focusY from the scale listener, not by the coordinates passed in. Exceptions are
		/// swallowed.
		/// </summary>
		private void TouchActionPointerDown(int iX, int iY)
		{
			try
			{
				m_gestureMode = GestureMode.Zoom;
				ScaleView(iX, iY);
			}
			catch
			{
			}
		}

		#endregion

		/// <summary>
		/// Mostra tutto il disegno
		/// </summary>
		public void ZoomAll(bool bCalcExtension)
		{
			try
			{
				if (bCalcExtension == true)
				{
					m_rectDrawingExt.X1 = 100000000000;
					m_rectDrawingExt.Y1 = 100000000000;
					m_rectDrawingExt.Z1 = 100000000000;
					m_rectDrawingExt.X2 = -100000000000;
					m_rectDrawingExt.Y2 = -100000000000;
					m_rectDrawingExt.Z2 = -100000000000;

					m_bCalcExtension = true;

					if (OnRegenDrawing != null)
					{
						OnRegenDrawing(this, null);
					}
				}
				m_bPrevZoomAll = true;
				// With bZoomExtent true this reads GetDrawingExtension(false), which still runs an
				// extension pass if none has been recorded.
				CalcViewParameters(true, false);

				Regen();
			}
			catch
			{

			}
			finally
			{
				m_bCalcExtension = false;
			}
		}

		/// <summary>
		/// Zooms all by multiplying the range by dScale, example 0,25 to approach, example 2 to remove.
		/// </summary>
		public void ZoomScale(double dScale)
		{
			RectangleD rect = GetCurrentView();

			double dW = (rect.X2 - rect.X1) * dScale;
			double dH = (rect.Y2 - rect.Y1) * dScale;
			double dXM = (rect.X1 + rect.X2) / 2;
			double dYM = (rect.Y1 + rect.Y2) / 2;

			double zoom = m_rectControl.Width() / dW;
			if (zoom > GetMinZoom() && zoom < GetMaxZoom())
			{
				SetCurrentView(dXM - dW / 2, dYM - dH / 2, 0, dXM + dW / 2, dYM + dH / 2, 0, false, true);
			}
			else
			{
				// A rejected step also ends any pan or zoom gesture.
				m_bPanned = false;
				m_gestureMode = GestureMode.None;
			}
		}

		/// <summary>
		/// Repeats the geometry of ZoomScale(x, y, s) but only reports whether the resulting pixels
		/// per unit lie within the limits; only the new width affects the answer.
		/// </summary>
		private bool CanZoomScale(double dX1, double dY1, double dScale)
		{
			RectangleD newRectView = GetCurrentView();

			double dXM = (newRectView.X1 + newRectView.X2) / 2;
			double dYM = (newRectView.Y1 + newRectView.Y2) / 2;
			double dWidth = (newRectView.X2 - newRectView.X1) * dScale;
			double dHeight = (newRectView.Y2 - newRectView.Y1) * dScale;
			newRectView.X1 = dX1 - dWidth / 2;
			newRectView.Y1 = dY1 - dHeight / 2;
			newRectView.X2 = dX1 + dWidth / 2;
			newRectView.Y2 = dY1 + dHeight / 2;
			newRectView.X1 = newRectView.X1 - (dX1 - dXM) * dScale;
			newRectView.Y1 = newRectView.Y1 - (dY1 - dYM) * dScale;
			newRectView.X2 = newRectView.X2 - (dX1 - dXM) * dScale;
			newRectView.Y2 = newRectView.Y2 - (dY1 - dYM) * dScale;

			double zoom = m_rectControl.Width() / dWidth;

			return (zoom > GetMinZoom() && zoom < GetMaxZoom());
		}

		/// <summary>
		/// Zoom centered around the point X, Y by dScale
		/// </summary>
		public void ZoomScale(double dX1, double dY1, double dScale)
		{
			RectangleD newRectView = GetCurrentView();

			double dXM = (newRectView.X1 + newRectView.X2) / 2;
			double dYM = (newRectView.Y1 + newRectView.Y2) / 2;
			double dWidth = (newRectView.X2 - newRectView.X1) * dScale;
			double dHeight = (newRectView.Y2 - newRectView.Y1) * dScale;

			double zoom = m_rectControl.Width() / dWidth;

			newRectView.X1 = dX1 - dWidth / 2;
			newRectView.Y1 = dY1 - dHeight / 2;
			newRectView.X2 = dX1 + dWidth / 2;
			newRectView.Y2 = dY1 + dHeight / 2;
			newRectView.X1 = newRectView.X1 - (dX1 - dXM) * dScale;
			newRectView.Y1 = newRectView.Y1 - (dY1 - dYM) * dScale;
			newRectView.X2 = newRectView.X2 - (dX1 - dXM) * dScale;
			newRectView.Y2 = newRectView.Y2 - (dY1 - dYM) * dScale;

			// The limit uses control width over new width only, so it can differ from the scale
			// CalcViewParameters later picks for a tall view.
			if (zoom > GetMinZoom() && zoom < GetMaxZoom())
			{
				SetCurrentView(newRectView, false, true);
			}
			else
			{
				m_bPanned = false;
				m_gestureMode = GestureMode.None;
				// Setting None and invalidating triggers a full regen in OnDraw, which replaces
				// the stale scaled preview.
				m_repaintMode = RepaintMode.None;
				this.Invalidate();
			}

		}

		/// <summary>
		/// Moves the view up by one pixel's worth of drawing units, so the content shifts down one
		/// pixel, followed by a full regen.
		/// </summary>
		private void MoveUp()
		{
			if(Enabled == true)
			{
				double dStepY = Pixel2Drawing(1);
				SetCurrentView(m_rectCurrentView.X1, m_rectCurrentView.Y1 + dStepY, 0, m_rectCurrentView.X2, m_rectCurrentView.Y2 + dStepY, 0, false, true);
			}
		}

		private void MoveDown()
		{
			if (Enabled == true)
			{
				double dStepY = Pixel2Drawing(1);
				SetCurrentView(m_rectCurrentView.X1, m_rectCurrentView.Y1 - dStepY, 0, m_rectCurrentView.X2, m_rectCurrentView.Y2 - dStepY, 0, false, true);
			}
		}

		private void MoveLeft()
		{
			if (Enabled == true)
			{
				double dStepX = Pixel2Drawing(1);
				SetCurrentView(m_rectCurrentView.X1 - dStepX, m_rectCurrentView.Y1, 0, m_rectCurrentView.X2 - dStepX, m_rectCurrentView.Y2, 0, false, true);
			}
		}

		private void MoveRight()
		{
			if (Enabled == true)
			{
				double dStepX = Pixel2Drawing(1);
				SetCurrentView(m_rectCurrentView.X1 + dStepX, m_rectCurrentView.Y1, 0, m_rectCurrentView.X2 + dStepX, m_rectCurrentView.Y2, 0, false, true);
			}
		}
			  
		/// <summary>
		/// Retrieves the current visualization region
		/// </summary>
		/// <returns></returns>
		public RectangleD GetCurrentView()
		{
			double dZ;
			RectangleD rView = new RectangleD();

			Screen2Drawing(0, 0, out rView.X1, out rView.Y2, out dZ);
			Screen2Drawing(m_rectControl.Width(), m_rectControl.Height(), out rView.X2, out rView.Y1, out dZ);
			if (rView.X1 > rView.X2)
			{
				Common.Swap(ref rView.X1, ref rView.X2);
			}
			if (rView.Y1 > rView.Y2)
			{
				Common.Swap(ref rView.Y1, ref rView.Y2);
			}

			return rView;
		}

		public void SetCurrentView(RectangleD rView, bool bAddMargin, bool bRegen)
		{
			SetCurrentView(rView.X1, rView.Y1, 0, rView.X2, rView.Y2, 0, bAddMargin, bRegen);
		}

		/// <summary>
		/// Ridefinisce la regione di visualizzazione a video
		/// </summary>
		public void SetCurrentView(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, bool bAddMargin, bool bRegen)
		{
			RectangleD rectOrigin = m_rectCurrentView;
			m_rectCurrentView.X1 = Math.Min(dX1, dX2);
			m_rectCurrentView.Y1 = Math.Min(dY1, dY2);
			m_rectCurrentView.X2 = Math.Max(dX1, dX2);
			m_rectCurrentView.Y2 = Math.Max(dY1, dY2);

			if (bAddMargin == true)
			{
				double dWidth = (m_rectCurrentView.X2 - m_rectCurrentView.X1);
				double dHeigth = (m_rectCurrentView.Y2 - m_rectCurrentView.Y1);

				m_rectCurrentView.X1 = m_rectCurrentView.X1 - dWidth / 10d;
				m_rectCurrentView.X2 = m_rectCurrentView.X2 + dWidth / 10d;
				m_rectCurrentView.Y1 = m_rectCurrentView.Y1 - dHeigth / 10d;
				m_rectCurrentView.Y2 = m_rectCurrentView.Y2 + dHeigth / 10d;
			}

			// Any explicit view change stops OnDraw's first-layout refit from overriding it.
			m_bPrevZoomAll = false;

			// Rejected only when both sizes are tiny; a line-thin view passes, and
			// CalcViewParameters handles it.
			if ((m_rectCurrentView.X2 - m_rectCurrentView.X1) < .001 && (m_rectCurrentView.Y2 - m_rectCurrentView.Y1) < .001)
			{
				m_rectCurrentView = rectOrigin;
				Regen();
				return;
			}

			if (bRegen == true)
			{
				// bAddMargin also turns on the dp pixel margin in the scale calculation.
				CalcViewParameters(false, bAddMargin);
				Regen();
			}
		}

		/// <summary>
		/// Marks a full redraw; the work happens in the next OnDraw, not here.
		/// </summary>
		public void Regen()
		{
			m_repaintMode = RepaintMode.Regen;
			this.Invalidate();
		}

		/// <summary>
		/// Pan preview only; without a cached bitmap nothing is scheduled.
		/// </summary>
		private void PanView(int iX, int iY)
		{
			if (m_bmpCanvas != null)
			{
				m_repaintMode = RepaintMode.Repaint;

				m_pRepaintPos.X = iX;
				m_pRepaintPos.Y = iY;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Pinch preview only; OnDraw scales the cached bitmap about the pinch focus.
		/// </summary>
		private void ScaleView(int iX, int iY)
		{
			if (m_bmpCanvas != null)
			{
				m_repaintMode = RepaintMode.RepaintScale;

				m_pRepaintPos.X = 0;
				m_pRepaintPos.Y = 0;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Decodes the whole stored raster at sample sizes 1 to 5, stopping at the first that
		/// works, draws a red cross with a gap at (X, Y) in full-resolution raster pixels, and
		/// writes a quality-100 JPEG to sFileName. It proceeds only when
		/// Drawing2Pixel(m_raster_width) is positive.
		/// </summary>
		public void SaveCurrentSketch(BitmapRegionDecoder decoder, string sFileName, int X, int Y)
		{
			int iDim = Drawing2Pixel(m_raster_width);
			if (iDim > 0)
			{
				// Five percent of the raster height is taken with integer division and then
				// multiplied by the display density. A 2000-px raster gives 100, or 200 at density
				// 2, so each arm is half that, leaving a 2-px gap at the centre.
				int iCrossSize = (int)((((m_raster_height) * 5) / 100) * Resources.DisplayMetrics.Density);

				int iScale = 0;
				while (iScale < 5)
				{
					iScale++;

					Rect srcRectPx2 = new Rect(0, 0, m_raster_width, m_raster_height);

					if (srcRectPx2 != null)
					{
						Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
						options.InPurgeable = true;
						options.InJustDecodeBounds = false;
						options.InSampleSize = iScale;
						try
						{
							// The decoded region is copied to a mutable ARGB bitmap so a Canvas
							// can draw on it.
							Bitmap decodedBitmap = decoder.DecodeRegion(srcRectPx2, options).Copy(Bitmap.Config.Argb8888, true);
							try
							{
								if (decodedBitmap != null)
								{
									Canvas canvas = new Canvas(decodedBitmap);

									// The position is divided by the integer ratio of raster width
									// to decoded width. A 4000-px raster decoded 2000 px wide maps
									// X = 1000 to 500, and a decoded width of 1334 also gives a
									// ratio of 2.
									int iX2 = X / (m_raster_width / decodedBitmap.Width);
									int iY2 = Y / (m_raster_height / decodedBitmap.Height);

									canvas.DrawLine(iX2 - 2 - iCrossSize / 2, iY2, iX2 - 2, iY2, m_penMarker);
									canvas.DrawLine(iX2, iY2 - 2 - iCrossSize / 2, iX2, iY2 - 2, m_penMarker);
									canvas.DrawLine(iX2 + 2, iY2, iX2 + 2 + iCrossSize / 2, iY2, m_penMarker);
									canvas.DrawLine(iX2, iY2 + 2, iX2, iY2 + 2 + iCrossSize / 2, m_penMarker);

									// FileMode.Create replaces any existing file with this name.
									System.IO.FileStream fileStream = new System.IO.FileStream(sFileName, System.IO.FileMode.Create);
									decodedBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, fileStream);
									fileStream.Flush();
									fileStream.Close();

									canvas.Dispose();
									decodedBitmap.Recycle();
									decodedBitmap.Dispose();
									// Leaves the loop after the first successful save.
									break;    //esci dal while
								}
							}
							finally
							{
								if (decodedBitmap != null)
								{
									decodedBitmap.Dispose();
								}
							}
						}
						catch (Exception ex)
						{
							// After a failure, for example when memory runs out, it collects
							// garbage and logs the message, and the loop retries with the next
							// larger sample size.
							System.GC.Collect();
							Android.Util.Log.Debug("Save current sketch", "ERROR: " + ex.Message);
						}
					}
				}
			}
		}
	}
}
