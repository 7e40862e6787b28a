/*
 * Renders a 2D CAD and survey drawing inside an Android RelativeLayout and converts between
 * drawing coordinates and screen pixels. The drawing itself is produced by the host in its
 * OnRegenDrawing handler, which OnViewerDraw raises after clearing an off-screen bitmap. The
 * host's DrawLine, DrawArc, DrawTopoPoint and similar calls either project through Drawing2Screen
 * into m_canvas or, while ZoomAll or CalcExtension has set m_bCalcExtension, only grow the drawing
 * extents. Touch drags, pinches, the zoom buttons and the zoom slider first preview by blitting
 * the cached bitmap shifted or scaled, then commit a new window through SetCurrentView, whose
 * CalcViewParameters recomputes scale and offsets before a regeneration. Transient graphics such
 * as selections, the current GPS or TPS position and snap markers go to the overlay m_CADTmpLayer,
 * so they can be erased without redrawing. SelectObjects and InputPoint block their caller until
 * the touch handlers record a result or an abort flag is raised.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.OS;
using Android.App;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using FendaVel;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Hosts three kinds of children, the viewer surface, the transparent overlay and the overlay
    /// buttons, and serves as the touch listener of its own buttons so OnTouch can swap their
    /// pressed images.
    /// </summary>
    public class XCAD : RelativeLayout, View.IOnTouchListener
    {
        #region private

        /// <summary>
        /// Screen margin in dp left around the drawing when CalcViewParameters is asked for one;
        /// DpToPixel turns the default 10 into 15 px at density 1.5.
        /// </summary>
        private int m_iBorderPixels = 10;
        /// <summary>
        /// Equals the number of entries in CADColors, so valid colour indices run from 0 to 255.
        /// </summary>
        public const Int32 MAX_COLORS = 256;
        // The fill colour of a shape drawn unfilled (DrawCircle fills only with a colour >= 0).
        public const short CAD_COLORTRASPARENT = -1;
        // A coordinate or length that could not be computed, and the length under which two lengths are taken as
        // equal (as the scan radius' test below).
        public const double CAD_INVALIDDOUBLE = MIRITIA.Core.Common.UNDEFINED_DOUBLE;
        public const double CAD_TOLERANCEDISTANCE = 0.0000001;
        /// <summary>
        /// Used for resources, the overlay, toasts and RunOnUiThread; the timer and selection code
        /// cast it to Activity, so the control must be created with an Activity context.
        /// </summary>
        private Context m_context;
        /// <summary>
        /// Unit for the scale-bar text and the elevation labels of topo points; coordinates stay in
        /// drawing units, which DrawScaleBar treats as metres when converting to feet, inches or
        /// millimetres.
        /// </summary>
        private MIRITIA.Core.DistanceUnits m_distType;
        /// <summary>
        /// Child view whose draw, touch and double-tap events are routed to OnViewerDraw,
        /// OnViewerTouch and OnViewerDoubleTap.
        /// </summary>
        private XCADViewer m_CADViewer;
        /// <summary>
        /// Overlay surface for transient graphics; it is null after SetTemporaryLayer(false), which
        /// is why several callers test it before use.
        /// </summary>
        public XCADTmpLayer m_CADTmpLayer;
        /// <summary>
        /// Drawing-space window mapped onto the control; X1, Y1 is its lower-left corner and Y2 its
        /// top edge, because screen Y grows downwards while drawing Y grows upwards.
        /// </summary>
        internal RectangleD m_rectCurrentView;
        /// <summary>
        /// Bounding box grown by SetDrawingExtension during an extent pass; X1 still holding
        /// 100000000000 means no extents have been computed.
        /// </summary>
        private Rectangle3D m_rectDrawingExt;
        /// <summary>
        /// Control area in pixels, anchored at 0, 0; CalcViewParameters sets Right and Bottom from
        /// the measured size, and a zero size means layout has not happened yet.
        /// </summary>
        internal Rect m_rectControl;
        /// <summary>
        /// dScale is pixels per drawing unit (negative for south orientation), dScaleY adds the XY
        /// ratio, and iDeltaX, iDeltaY are the pixel offsets that centre the window.
        /// </summary>
        private TViewParameters m_viewParameters;	// Parametri di visualizzazione.
        /// <summary>
        /// While true every Draw* call only records bounds and paints nothing; ZoomAll and
        /// CalcExtension set it around OnRegenDrawing and clear it in a finally block.
        /// </summary>
        private bool m_bCalcExtension;				// Stà calcolando l'estensione del disegno
        /// <summary>
        /// Off-screen copy of the last regeneration, sized to m_rectControl; pan and pinch previews
        /// blit it instead of asking the host to draw again.
        /// </summary>
        private Bitmap m_bmpCanvas;					// CanvasBitmap
        private Canvas m_canvas;
        /// <summary>
        /// Occupancy mask for label placement: each placed label is painted solid black here,
        /// CheckLabelOverlapping probes its corners, and Clear wipes it on every regeneration.
        /// </summary>
        private Bitmap m_bmpSmartLabel;
        private Canvas m_canvasSmartLabel;
        /// <summary>
        /// OnViewerDraw passes it to CalcViewParameters on the first draw after layout, so a
        /// ZoomAll requested before the control had a size still fits the extents then.
        /// </summary>
        private Boolean m_bPrevZoomAll;				// il precedente zoom era zoom estensione
        private bool m_bDEMO;
        private Paint m_paintDEMO;
        /// <summary>
        /// CalcViewParameters multiplies it into dScaleY, so with 2 one unit of Y is drawn twice as
        /// tall as one unit of X.
        /// </summary>
        private double m_iRatioXY;			// rapporto tra x e y (es. 2 = coord. x  doppie rispetto a quelle di y)
        /// <summary>
        /// Set once a one-finger drag has moved more than 10 px; on touch-up it separates a pan
        /// from a tap.
        /// </summary>
        private bool m_bPanned;

        /// <summary>
        /// Touch-down screen points; AddClickPoint stores the newest in slot 0, and pan,
        /// zoom-window and selection gestures measure from that slot.
        /// </summary>
        private ClickedPoint[] m_clickedPoints;
        /// <summary>
        /// Last two input positions in drawing space for snapping; SetLastPoint pushes into slot 0
        /// and GetPrevPoint reads slot 1.
        /// </summary>
        private ClickedPosition[] m_clickedPositions;

        /// <summary>
        /// Gesture in progress: chosen on touch-down from m_cmdStatus, switched to Zoom by a second
        /// pointer or the slider, and reset to None on touch-up or slider release.
        /// </summary>
        private GestureMode m_gestureMode;
        /// <summary>
        /// How the next OnViewerDraw paints: Repaint blits the cached bitmap at an offset,
        /// RepaintScale blits it stretched, and Regen or None redraw everything; OnViewerDraw sets
        /// it back to None each time.
        /// </summary>
        private RepaintMode m_repaintMode;
        /// <summary>
        /// Pixel offset used by a Repaint blit; PanView sets it to the drag distance and Repaint to
        /// 0, 0.
        /// </summary>
        private Point m_pRepaintPos;
        /// <summary>
        /// Preview zoom factor, 1 meaning no pinch; above 1 enlarges, and on release ZoomScale
        /// receives its reciprocal as the window scale.
        /// </summary>
        private float m_dZoomScaleFactor;
        /// <summary>
        /// Screen point about which the pinch or slider preview is scaled and the final zoom is
        /// centred.
        /// </summary>
        private Point m_pZoomFocus;
        /// <summary>
        /// While true, tmZoomButtons_Tick leaves the overlay buttons visible.
        /// </summary>
        private bool m_bWaitingInput;
        /// <summary>
        /// Pending command that decides what the next drag does: WindowsArea turns it into a zoom
        /// window, SelectionArea into a selection rectangle, None into a pan.
        /// </summary>
        private CommandStatus m_cmdStatus;

        /// <summary>
        /// Makes the next zoom-all button press recompute the drawing extents; btnZoomAllClick
        /// clears it after one use.
        /// </summary>
        private bool m_bZoomAllRecalcExtView;
        /// <summary>
        /// Selection rectangle in drawing coordinates, written in drag order on touch-up and
        /// normalised by SelectObjects; X2 below X1 records a right-to-left drag.
        /// </summary>
        private RectangleD m_rectSelection;
        /// <summary>
        /// Whether ShowZoomButtons also shows the close button.
        /// </summary>
        private bool m_bCloseButton;
        /// <summary>
        /// Paints are created once in SetPaints and reused; m_penDrawing and m_penDrawingText are
        /// retuned per call by SetPen and SetTextPen, m_penDrawingFill by SetPenFill and
        /// SetPenFillBasic.
        /// </summary>
        private Paint m_pntBackground;
        private Paint m_penBlack;
        internal Paint m_penDrawing;
        private Paint m_penDrawingText;
        private Paint m_penDrawingFill;
        private Paint m_textBlack;
        private Paint m_textWhite;
        private Paint m_solidBlack;
        private Paint m_solidGreen;
        /// <summary>
        /// Background-coloured stroke that erases entities in cdmDelete mode by painting over them
        /// on the bitmap.
        /// </summary>
        private Paint m_penDelete;
        private Paint m_penRaster;
        /// <summary>
        /// Colour index and width last applied to m_penDrawing, with the next two the same for the
        /// text pen; the -1 set in InitControl makes the first SetPen and SetTextPen calls always
        /// apply.
        /// </summary>
        private short m_iLastColor;
        private short m_iLastTextColor;
        private short m_iLastWidth;
        private short m_iLastTextWidth;
        /// <summary>
        /// Colour index that replaces every requested colour in SetPen and SetTextPen while
        /// m_bUniqueColor is true; fills are not affected.
        /// </summary>
        private short m_iUniqueColor;
        private bool m_bUniqueColor;
        private bool m_bDrawScaleBar;
        /// <summary>
        /// Extra multiplier on stroke width, applied together with m_iBasicLineWidth in SetPen and
        /// SetTextPen and in the delete strokes.
        /// </summary>
        private int m_iLineWidthFactor;
        /// <summary>
        /// Turns on anti-aliasing and a grey 1 px shadow for m_penDrawing; SetPaints reads it once
        /// and the HQDrawing setter re-applies it.
        /// </summary>
        private bool m_bHQDrawing;
        /// <summary>
        /// Pixel width of a width-1 stroke: 2 on tablets or high-resolution screens, otherwise 1.
        /// </summary>
        private int m_iBasicLineWidth;

        /// <summary>
        /// 1 for a north-up map and -1 for south; CalcViewParameters multiplies the scale by it,
        /// which mirrors both screen axes.
        /// </summary>
        internal double m_dMapOrientation;

        /// <summary>
        /// Linetype state kept across DrawLine calls so dashes continue along a polyline: the
        /// unused part of a cut dash, the pattern index last used, and the pixel length covered so
        /// far, stored negative when the phase must be resynchronised after hidden segments.
        /// </summary>
        private double dRemainTLine;
        private double dLTProgLength;
        private int iLoopTLine;
        /// <summary>
        /// Linetype whose pattern currently sits in m_patternLineType; DrawLine calls OnGetLinetype
        /// again only when the requested linetype differs from it.
        /// </summary>
        private short m_iCurrentLinetype;
        private bool m_bUseLinetypes;
        /// <summary>
        /// Loaded dash pattern: element 0 serves as the repeat length, the following elements are
        /// dash lengths, positive drawn, negative skipped and zero a dot, ending at LT_NOT_DEFINED
        /// or the array end.
        /// </summary>
        private float[] m_patternLineType = new float[LT_MAX_PATTERN];

        /// <summary>
        /// Scan-zone radius in drawing units for the GPSScanZone mode; the Old copy keeps the
        /// radius last drawn so DoHideCurrentPosition can erase that circle even after the radius
        /// changed.
        /// </summary>
        private Double m_dScanZoneRadius;
        private Double m_dOldScanZoneRadius;

        /// <summary>
        /// Overlay buttons; all start invisible, and ShowZoomButtons reveals them for five seconds
        /// at a time.
        /// </summary>
        private ImageView m_btnZoomAll;
        private ImageView m_btnZoomPlus;
        private ImageView m_btnZoomMinus;
        private ImageView m_btnZoomWin;
        private ImageView m_btnClose;
        /// <summary>
        /// Vertical zoom slider whose middle position 50 means no zoom; seekZoomProgress previews
        /// and seekZoomComplete applies the zoom and recentres the thumb.
        /// </summary>
        private VerticalSeekBar m_seekZoom;
        /// <summary>
        /// Hides the buttons five seconds after the last ShowZoomButtons; System.Timers.Timer
        /// raises Elapsed on a pool thread, so tmZoomButtons_Tick posts the hiding to the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer m_tmZoomButtons;
        /// <summary>
        /// Buttons added with AddExternalButton, shown and hidden together with the zoom buttons;
        /// null until the first one is added.
        /// </summary>
        List<ImageView> m_lstExtButtons;

        /// <summary>
        /// Which texts DrawTopoPoint stacks beside a point in detailed mode, and whether the
        /// point's symbol is drawn.
        /// </summary>
        private bool m_bDisplayPointName;
        private bool m_bDisplayPointCode;
        private bool m_bDisplayPointElev;
        private bool m_bDisplayPointSymbol;
        /// <summary>
        /// Detailed point mode chosen by CheckPointHR: bitmaps and labels instead of plain black
        /// squares and triangles.
        /// </summary>
        private bool m_bPointHR;
        private bool m_bDisplayXLivePoints;
        private bool m_bDisplayPointDescription;
        /// <summary>
        /// Point bitmaps decoded once in InitControl and centred on the point when drawn;
        /// m_bmpTopoPoint's height also sets where label stacks start.
        /// </summary>
        private Bitmap m_bmpTopoPoint;
        private Bitmap m_bmpStatPoint;
        private Bitmap m_bmpDatumPoint;
        private Bitmap m_bmpCurrentPoint;
        private Bitmap m_bmpAlreadyStakeoutPoint;
        private Bitmap m_bmpCurrentStation;
        private Bitmap m_bmpPrism;
        private Bitmap m_bmpXLivePoint;
        private Bitmap m_bmpXLiveUserPos;
        /// <summary>
        /// Nine-patch label backgrounds stretched to each label's rectangle; the selected one goes
        /// behind white text.
        /// </summary>
        private NinePatchDrawable m_bgLabel;
        private NinePatchDrawable m_bgLabelSelected;

        /// <summary>
        /// Raised by Abort, the close button or Dispose to end the waiting loops in SelectObjects
        /// and InputPoint.
        /// </summary>
        private bool m_bAbort;
        /// <summary>
        /// Set on a tap by TouchActionUp together with its pixel position, and polled by
        /// InputPoint.
        /// </summary>
        private bool m_bClickedPoint;
        private Point m_pClickedPoint;

        /// <summary>
        /// Messages for the zoom-window and selection prompts, loaded once by SetStrings; indices 0
        /// to 3 are used.
        /// </summary>
        public static string[] strList = null;
        /// <summary>Bold labels for the job's topo points (DrawTopoPoint's bFontBold, which the drawing takes and does not use).</summary>
        public static bool WriteTopoPoints;
		
        /// <summary>
        /// Raised by the close button after m_bAbort has been set.
        /// </summary>
        public event EventHandler OnClose;
		/// <summary>
		/// Raised around each full regeneration: before the bitmaps are reallocated and cleared,
		/// and after the fresh bitmap is on screen.
		/// </summary>
		public event EventHandler OnBeforeRegenDrawing;
		public event EventHandler OnAfterRegenDrawing;
        /// <summary>
        /// Follows a Repaint blit, but not a pan preview.
        /// </summary>
        public event EventHandler OnAfterRepaintDrawing;
        /// <summary>
        /// The host draws here: it runs during each regeneration and during each extent pass, and
        /// the Draw* calls it makes either paint or only measure depending on m_bCalcExtension.
        /// </summary>
        public event EventHandler OnRegenDrawing;
        /// <summary>
        /// Fills the dash pattern for a linetype number; returning false makes the line solid.
        /// </summary>
        public event EventOnGetLinetype OnGetLinetype;
        /// <summary>
        /// Reports how many topo points exist, optionally only visible ones, for CheckPointHR.
        /// </summary>
        public event EventOnCountTopoPoints OnCountTopoPoints;
        /// <summary>
        /// Receives a tap converted to drawing coordinates.
        /// </summary>
        public event EventOnClick OnClick;
        /// <summary>
        /// When handled, replaces the default 1.25 step of the minus button; OnZoomPlus does the
        /// same for the plus button's 0.75.
        /// </summary>
        public event EventOnGeneric OnZoomMinus;
        public event EventOnGeneric OnZoomPlus;
        public event EventOnGeneric OnDoubleTap;
        public event EventOnGeneric OnAutoZoomButtonVisible;
        public event EventOnGeneric OnAutoZoomButtonInvisible;
        #endregion

        #region constructors

        public XCAD(Context context)
            : base(context)
        {
            InitControl(context, null);
        }

        public XCAD(Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        /// <summary>
        /// Builds child views, paints, fonts and bitmaps and sets the default state; order matters
        /// where a step reads an earlier one, as ShowZoomButtons reads the buttons AddZoomButtons
        /// has just created.
        /// </summary>
        protected virtual void InitControl(Context context, Android.Util.IAttributeSet attrs)
        {
            m_bDisposed = false;
            m_context = context;
            m_distType = DistanceUnits.duMeters;
            
            m_bHQDrawing = true;
            // Static and done once per process, so ProcLanguageLoadStrings has to be assigned
            // before the first control is built to take effect.
            XCAD.SetStrings();

            this.SetBackgroundColor(Color.White);
            // The viewer is added first, then the overlay and the buttons, so later children stack
            // above it.
            m_CADViewer = new XCADViewer(context);
            m_CADViewer.OnViewerDraw += new EventCADViewerDraw(OnViewerDraw);
            m_CADViewer.OnViewerTouch += new EventCADViewerTouch(OnViewerTouch);
            m_CADViewer.OnViewerDoubleTap += new EventOnGeneric(OnViewerDoubleTap);
            this.AddView(m_CADViewer);

            // The overlay sits above the window with a transparent surface, so transient graphics
            // show over the cached drawing and can be cleared without touching it.
            m_CADTmpLayer = new XCADTmpLayer(context, this);
            m_CADTmpLayer.SetZOrderOnTop(true);
            m_CADTmpLayer.Holder.SetFormat(Format.Transparent);
            this.AddView(m_CADTmpLayer);
            // Paints exist before anything can draw or be disposed.
            SetPaints();
            m_dMapOrientation = 1;

            // Gesture and command state starts idle: no gesture, no preview mode, zoom factor 1
            // and no command armed.
            m_gestureMode = GestureMode.None;
            m_repaintMode = RepaintMode.None;
            m_pRepaintPos = new Point(0, 0);
            m_bCalcExtension = false;
            m_bPanned = false;
            m_dZoomScaleFactor = 1;
            m_pZoomFocus = new Point(0, 0);
            m_bWaitingInput = false;
            m_bZoomAllRecalcExtView = false;
            m_bCloseButton = true;

            m_bPrevZoomAll = false;
            m_bDEMO = false;
            m_paintDEMO = null;
            m_currentPath = new Android.Graphics.Path();

            m_dScanZoneRadius = 0;
            m_dOldScanZoneRadius = 0;
            m_iRatioXY = 1;

            // init dei punti cliccati
            m_clickedPoints = new ClickedPoint[2];
            m_clickedPoints[0] = new ClickedPoint();
            m_clickedPoints[1] = new ClickedPoint();
            m_clickedPositions = new ClickedPosition[2];
            m_clickedPositions[0] = new ClickedPosition();
            m_clickedPositions[1] = new ClickedPosition();
            m_cmdStatus = CommandStatus.None;
            m_rectSelection = new RectangleD();
            m_bDrawScaleBar = true;

            m_bUniqueColor = false;
            m_iUniqueColor = 0;
            m_iLineWidthFactor = 1;

            // Thicker base strokes on tablets and high-density screens keep width-1 lines visible.
            if (MIRITIA.Core.Utils.IsTablet(context) || MIRITIA.Core.Utils.IsHighResolution(Resources.DisplayMetrics))
            {
                m_iBasicLineWidth = 2;
            }
            else
            {
                m_iBasicLineWidth = 1;
            }

            m_bUseLinetypes = true;

            m_iCurrentLinetype = 0;
            // Starts the dash phase at the first pattern element with nothing carried over.
            ResetLinetypeParameters();

            // -1 is no valid colour index, so the first SetPen and SetTextPen calls always apply.
            m_iLastColor = -1;
            m_iLastTextColor = -1;
            m_iLastWidth = -1;
            m_iLastTextWidth = -1;

            // Glyphs come back as strokes through OnDrawLine, which fontOnFontDrawLine projects
            // and paints; symbols get the same wiring in SetSymbolsPath.
            m_fontMain = new XCADFont("MONOTXT.SHX");
            m_fontMain.OnDrawLine += new EventOnFontDrawLine(fontOnFontDrawLine);

            // Fills m_vCurrPos with points at -9999 before anything reads the position history.
            ResetCurrPos();
            m_posDisplayMode = CurrentPositionDisplayMode.Arrow;
            // Arrow display by default, matching the delegate the CurrentPositionDisplayMode
            // setter would choose for Arrow.
            m_procDrawCurrentPosition = DrawGPSPosition;
            m_bGPSGoodQuality = true;

            // The buttons must exist before ShowZoomButtons, which reads their visibility.
            AddZoomButtons(context);
            ShowZoomButtons();
            m_lstExtButtons = null;

            m_bDisplayPointName = true;
            m_bDisplayPointCode = false;
            m_bDisplayPointElev = false;
            m_bDisplayPointSymbol = true;
            m_bPointHR = false;
            m_bDisplayXLivePoints = true;
            m_bDisplayPointDescription = false;


            m_bmpTopoPoint = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_topopoint);
            m_bmpStatPoint = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_topopoint_b);
            m_bmpCurrentPoint = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_currentpoint);
            m_bmpCurrentStation = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_tps48);
            m_bmpDatumPoint = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_datumpoint);
            m_bmpPrism = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_currprism);
            m_bmpAlreadyStakeoutPoint = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_stakedpoint);
            m_bgLabel = (NinePatchDrawable) Resources.GetDrawable(Resource.Drawable.ic_labelbg9p);
            m_bgLabelSelected = (NinePatchDrawable) Resources.GetDrawable(Resource.Drawable.ic_labelselbg9p);

            m_bmpXLivePoint = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_collaborativepoint);
            m_bmpXLiveUserPos = BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_user);
           
            m_bAbort = false;
            m_bClickedPoint = false;
            m_pClickedPoint = new Point();

            // Default window of 20 by 20 drawing units around the origin until a view is set.
            m_rectCurrentView.X1 = -10;
            m_rectCurrentView.Y1 = -10;
            m_rectCurrentView.X2 = 10;
            m_rectCurrentView.Y2 = 10;

            // Inverted bounds, so the first SetDrawingExtension call replaces both corners;
            // GetDrawingExtension reads X1 still at 100000000000 as no extents yet.
            m_rectDrawingExt.X1 = 100000000000;
            m_rectDrawingExt.Y1 = 100000000000;
            m_rectDrawingExt.Z1 = 100000000000;
            m_rectDrawingExt.X2 = -100000000000;
            m_rectDrawingExt.Y2 = -100000000000;
            m_rectDrawingExt.Z2 = -100000000000;

            m_rectControl = new Rect(0, 0, 0, 0);
        }

        /// <summary>
        /// Runs the shared Dispose with disposing false, which only drops references and marks the
        /// control disposed.
        /// </summary>
        ~XCAD()
        {
            Dispose(false);
        }
        /// <summary>
        /// Path di ricerca font di simbol.
        /// </summary>
        public void SetSymbolsPath(string sSymbolPath)
        {
            // m_fontSymbols is created only here, so DrawSymbol, and topo points with a symbol in
            // detailed mode, need this call first.
            m_fontSymbols = new XCADSymbols(sSymbolPath);
            m_fontSymbols.OnDrawLine += new EventOnFontDrawLine(fontOnFontDrawLine);
            
        }
        /// <summary>
        /// False removes and disposes the overlay; true rebuilds it only when absent, with the same
        /// top z-order and transparency as InitControl.
        /// </summary>
        public void SetTemporaryLayer(bool bValue)
        {
            if (!bValue)
            {
                this.RemoveView(m_CADTmpLayer);
                m_CADTmpLayer.Dispose();
                m_CADTmpLayer = null;
            }
            else
            {
                if (m_CADTmpLayer == null)
                {
                    m_CADTmpLayer = new XCADTmpLayer(m_context, this);
                    m_CADTmpLayer.SetZOrderOnTop(true);
                    m_CADTmpLayer.Holder.SetFormat(Format.Transparent);
                    this.AddView(m_CADTmpLayer);
                }
            }
        }

        /// <summary>
        /// Keeps the resource release in Dispose from running a second time.
        /// </summary>
        bool m_bDisposed;

        /// <summary>
        /// Sets m_bAbort first so any SelectObjects or InputPoint wait ends, then, when disposing,
        /// unhooks the viewer events, stops the button timer and recycles the bitmaps before every
        /// reference is dropped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            global::Android.Util.Log.Debug("XCAD", "XCAD - Dispose01");

            m_bAbort = true;
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    m_CADViewer.OnViewerDraw -= new EventCADViewerDraw(OnViewerDraw);
                    m_CADViewer.OnViewerTouch -= new EventCADViewerTouch(OnViewerTouch);

                    if (m_tmZoomButtons != null)
                    {
                        m_tmZoomButtons.Elapsed -= new System.Timers.ElapsedEventHandler(tmZoomButtons_Tick);
                        m_tmZoomButtons.Stop();
                        m_tmZoomButtons.Dispose();
                    }
                    if (m_canvas != null)
                    {
                        m_canvas.Dispose();
                    }
                    if (m_bmpCanvas != null)
                    {
                        // Recycle frees the pixel memory at once rather than waiting for garbage
                        // collection.
                        m_bmpCanvas.Recycle();
                        m_bmpCanvas.Dispose();
                    }
                    if (m_canvasSmartLabel != null)
                    {
                        m_canvasSmartLabel.Dispose();
                    }
                    if (m_bmpSmartLabel != null)
                    {
                        m_bmpSmartLabel.Recycle();
                        m_bmpSmartLabel.Dispose();
                    }
                    if (m_CADViewer != null)
                    {
                        m_CADViewer.Dispose();
                    }
                    if (m_CADTmpLayer != null)
                    {
                        m_CADTmpLayer.Dispose();
                    }
                    m_textBlack.Dispose();
                    m_textWhite.Dispose();
                    m_penBlack.Dispose();
                    m_solidBlack.Dispose();
                    m_solidGreen.Dispose();
                    m_penDrawing.Dispose();
                    m_penDrawingFill.Dispose();
                    m_penDrawingText.Dispose();
                    m_pntBackground.Dispose();
                    m_penDelete.Dispose();
                    m_penRaster.Dispose();
                    m_btnZoomAll.Dispose();
                    m_btnClose.Dispose();
                    m_btnZoomMinus.Dispose();
                    m_btnZoomPlus.Dispose();
                    m_btnZoomWin.Dispose();
                    m_seekZoom.Dispose();
                    if (m_lstExtButtons != null)
                    {
                        foreach (ImageView iv in m_lstExtButtons )
                        {
                            iv.Dispose();
                        }
                        m_lstExtButtons.Clear();
                    }
                }
                // References are dropped on both paths, and m_bDisposed makes later calls go
                // straight to the base class.
                m_tmZoomButtons = null;
                m_canvas = null;
                m_bmpCanvas = null;
                m_canvasSmartLabel = null;
                m_bmpSmartLabel = null;
                m_CADViewer = null;
                m_CADTmpLayer = null;
                m_textBlack = null;
                m_textWhite = null;
                m_penBlack = null;
                m_solidBlack = null;
                m_solidGreen = null;
                m_penDrawing = null;
                m_penDrawingFill = null;
                m_penDrawingText = null;
                m_pntBackground = null;
                m_penDelete = null;
                m_penRaster = null;
                m_btnZoomAll = null;
                m_btnClose = null;
                m_btnZoomMinus = null;
                m_btnZoomPlus = null;
                m_btnZoomWin = null;
                m_seekZoom = null;
                m_bDisposed = true;
            }
            global::Android.Util.Log.Debug("XCAD", "XCAD - Dispose02");
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Evento di resize della view di disegno.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
        /// <summary>
        /// Evento di disegno.
        /// </summary>
        void OnViewerDraw(Canvas canvas)
        {
            // A zero control size means the first draw after layout: scale and offsets are
            // computed now, fitting the extents if a ZoomAll came earlier.
            if (m_rectControl.Width() == 0 && m_rectControl.Height() == 0)
            {
                CalcViewParameters(m_bPrevZoomAll,true);
                CheckPointHR(true);
            }
            // Nothing is drawn until the control has a size in both directions.
            if (m_rectControl.Width() > 0 && m_rectControl.Height() > 0)
            {
                base.OnDraw(canvas);
                // Pan preview: the cached bitmap is shifted by the drag offset without
                // regeneration.
                if (m_repaintMode == RepaintMode.Repaint)
                {
                    m_repaintMode = RepaintMode.None;
                    if (m_bmpCanvas != null)
                    {
                        canvas.DrawBitmap(m_bmpCanvas, m_pRepaintPos.X, m_pRepaintPos.Y, m_penBlack);
                    }
                    // Raised only for a Repaint requested through Repaint, not while a drag is
                    // moving the image.
                    if (!m_bPanned && OnAfterRepaintDrawing != null)
                    {
                        OnAfterRepaintDrawing.Invoke(this, null);
                    }
                }
                else if (m_repaintMode == RepaintMode.RepaintScale)
                {
                    // Pinch or slider preview: the cached bitmap is stretched by
                    // m_dZoomScaleFactor about m_pZoomFocus, keeping the focus pixel fixed. With
                    // focus x 100 and factor 2 the destination starts at -100 and is twice as
                    // wide, so pixel 100 lands at -100 + 200 = 100.
                    m_repaintMode = RepaintMode.None;
                    if (m_bmpCanvas != null)
                    {
                        Rect src = new Rect(0, 0, m_bmpCanvas.Width, m_bmpCanvas.Height);
                        Rect dst = new Rect((int)(m_pZoomFocus.X * (1 - m_dZoomScaleFactor)),
                                        (int)(m_pZoomFocus.Y * (1 - m_dZoomScaleFactor)),
                                        (int)(m_pZoomFocus.X * (1 - m_dZoomScaleFactor) + m_bmpCanvas.Width * m_dZoomScaleFactor),
                                        (int)(m_pZoomFocus.Y * (1 - m_dZoomScaleFactor) + m_bmpCanvas.Height * m_dZoomScaleFactor));
                        canvas.DrawBitmap(m_bmpCanvas, src, dst, m_penBlack);
                    }
                }
                else if (m_repaintMode == RepaintMode.Regen || m_repaintMode == RepaintMode.None)
                {
                    // Full regeneration; None is handled the same way, so any invalidation without
                    // a preview mode redraws everything.
                    m_repaintMode = RepaintMode.None;
                    if (OnBeforeRegenDrawing != null)
                    {
                        OnBeforeRegenDrawing.Invoke(this, null);
                    }
                    // Both bitmaps are reallocated when the control size changed, as they must
                    // match m_rectControl pixel for pixel for blitting and label probing.
                    if (m_bmpCanvas == null || m_bmpCanvas.Width != m_rectControl.Width() || m_bmpCanvas.Height != m_rectControl.Height())
                    {
                        try
                        {
                            if (m_bmpCanvas != null)
                            {
                                m_bmpCanvas.Recycle();
                            }
                            if (m_canvas != null)
                            {
                                m_canvas.Dispose();
                            }
                            if (m_bmpSmartLabel != null)
                            {
                                m_bmpSmartLabel.Recycle();
                            }
                            if (m_canvasSmartLabel != null)
                            {
                                m_canvasSmartLabel.Dispose();
                            }
                            m_bmpCanvas = Bitmap.CreateBitmap(m_rectControl.Width(), m_rectControl.Height(), Bitmap.Config.Argb8888);
                            m_canvas = new Canvas(m_bmpCanvas);
                            m_bmpSmartLabel = Bitmap.CreateBitmap(m_rectControl.Width(), m_rectControl.Height(), Bitmap.Config.Argb8888);
                            m_canvasSmartLabel = new Canvas(m_bmpSmartLabel);
                        }
                        catch (System.Exception ex)
                        {
                            // An allocation failure is only logged.
                            global::Android.Util.Log.Debug("XCAD", "OnViewerDraw: " + ex.Message);
                        }
                    }
                    // Wipes both bitmaps to the background and paints the DEMO mark before the
                    // host draws in OnRegenDrawing.
                    this.Clear();
                    if (OnRegenDrawing != null)
                    {
                        OnRegenDrawing.Invoke(this, null);
                    }
                    canvas.DrawBitmap(m_bmpCanvas, 0, 0, m_penBlack);
                    if (OnAfterRegenDrawing != null)
                    {
                        OnAfterRegenDrawing.Invoke(this, null);
                    }
                    // The scale bar goes onto the view canvas, not into m_bmpCanvas, so pan and
                    // pinch previews do not carry it along.
                    this.DrawScaleBar(canvas);
                }
            }
        }
        /// <summary>
        /// Forwards a double tap only while the control is enabled.
        /// </summary>
        public void OnViewerDoubleTap()
        {
            if (this.Enabled)
            {
                if (OnDoubleTap != null)
                {
                    OnDoubleTap();
                }
            }
        }
        /// <summary>
        /// Evento di gestione del touch degli elementi.
        /// </summary>
        public void OnViewerTouch(MotionEvent e, bool bZooming, float dScaleFactor, float dFocusX, float dFocusY)
        {
            // Routes viewer touches while enabled; bZooming carries the scale factor and focus of
            // a pinch, which the RepaintScale draw and TouchActionUp read later.
            if (this.Enabled)
            {
                // Touches are dropped while a regeneration is pending.
                if (m_repaintMode == RepaintMode.Regen)
                {
                    return;
                }
                //init
                if (bZooming)
                {
                    this.m_dZoomScaleFactor = dScaleFactor;
                    m_pZoomFocus.X = (int)dFocusX;
                    m_pZoomFocus.Y = (int)dFocusY;
                }
                // While a scale preview is pending, down and move events are skipped; up and
                // pointer-down events are handled.
                if (e.Action == MotionEventActions.Down && m_repaintMode != RepaintMode.RepaintScale)
                {
                    TouchActionDown((Int32)e.GetX(), (Int32)e.GetY());
                }
                else if (e.Action == MotionEventActions.Move && m_repaintMode != RepaintMode.RepaintScale)
                {
                    // A move with a factor other than 1 belongs to a pinch and refreshes the scale
                    // preview instead of panning.
                    if (m_dZoomScaleFactor == 1)
                    {
                        TouchActionMove((Int32)e.GetX(), (Int32)e.GetY());
                    }
                    else
                    {
                        TouchActionPointerDown((Int32)e.GetX(), (Int32)e.GetY());
                    }
                }
                else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.PointerUp)
                {
                    // PointerUp ends the gesture too, so lifting the second finger commits a
                    // pinch.
                    TouchActionUp((Int32)e.GetX(), (Int32)e.GetY());
                }
                else if (e.Action == MotionEventActions.PointerDown)
                {
                    TouchActionPointerDown((Int32)e.GetX(), (Int32)e.GetY());
                }
            }
        }

        private void TouchActionDown(Int32 iX, Int32 iY)
        {
            // Single-finger handling is suspended while a pinch is active. The mode returns to
            // None on touch-up or on the zoom slider's release.
            if (m_gestureMode == GestureMode.Zoom) 
                return;
            //Salva le coordinate del punto di inizio (tapdown)
            AddClickPoint(true, iX, iY);
            // The pending command chooses the gesture: none pans, WindowsArea drags a zoom window,
            // SelectionArea drags a selection rectangle.
            if (m_cmdStatus == CommandStatus.None)
            {
                m_gestureMode = GestureMode.Pan;
                m_bPanned = false;
            }
            else if (m_cmdStatus == CommandStatus.WindowsArea)
            {
                m_gestureMode = GestureMode.ZoomWindow;
            }
            else if (m_cmdStatus == CommandStatus.SelectionArea)
            {
                m_gestureMode = GestureMode.SelectionWindow;
            }
            MouseMoveEvent(iX, iY);
        }
        private void MouseMoveEvent(Int32 iX, Int32 iY)
        {
        }
        private void TouchActionMove(Int32 iX, Int32 iY)
        {
            if (m_gestureMode == GestureMode.Zoom) 
                return;

            MouseMoveEvent(iX, iY);
            // A pan starts only after the finger moves more than 10 px in X or Y from touch-down,
            // so small jitter stays a tap; once started it follows every move.
            if (m_gestureMode == GestureMode.Pan && (m_bPanned || Math.Abs(iX - m_clickedPoints[0].X) > 10 || Math.Abs(iY - m_clickedPoints[0].Y) > 10))
            {
                // The overlay is cleared once when a pan starts, because its graphics would not
                // move with the shifted bitmap.
                if (!m_bPanned && m_CADTmpLayer != null)
                {
                    m_CADTmpLayer.Clear();
                }
                PanView(iX - m_clickedPoints[0].X, iY - m_clickedPoints[0].Y);
                m_bPanned = true;
            }
            else if ((m_gestureMode == GestureMode.ZoomWindow || m_gestureMode == GestureMode.SelectionWindow) && m_CADTmpLayer != null)
            {
                // Rubber-band rectangle from the touch-down point to the finger, drawn on the
                // overlay.
                m_CADTmpLayer.DrawFillRectangle(m_clickedPoints[0].X, m_clickedPoints[0].Y, iX, iY, true);
            }
        }
        /// <summary>
        /// Commits the gesture: a drag or pinch becomes a new view, a window becomes a zoom or a
        /// selection, and a touch without movement becomes a click.
        /// </summary>
        protected void TouchActionUp(Int32 iX, Int32 iY)
        {
            // Clears any preview mode, so the next draw is not a stale pan or scale blit.
            m_repaintMode = RepaintMode.None;
            if (m_gestureMode == GestureMode.Pan && m_bPanned)
            {
                // The drag is converted to drawing units and the window moves the opposite way. At
                // 2 px per unit a 10 px drag to the right gives dX2 - dX1 = 5, so X1 and X2 drop
                // by 5 and the content follows the finger.
                double dX1, dY1, dZ1, dX2, dY2, dZ2;
                Screen2Drawing(m_clickedPoints[0].X, m_clickedPoints[0].Y, out dX1, out dY1, out dZ1);
                Screen2Drawing(iX, iY, out dX2, out dY2, out dZ2);
                SetCurrentView(m_rectCurrentView.X1 - (dX2 - dX1), m_rectCurrentView.Y1 - (dY2 - dY1), 0,
                    m_rectCurrentView.X2 - (dX2 - dX1), m_rectCurrentView.Y2 - (dY2 - dY1), 0, false, true);
            }
            else if (m_gestureMode == GestureMode.Zoom)
            {
                // The reciprocal of the pinch factor sizes the new window: spreading to factor 2
                // halves it, while ZoomScale keeps the drawing point under the focus in place.
                if (m_dZoomScaleFactor > 0)
                {
                    double dX, dY, dZ;
                    Screen2Drawing(m_pZoomFocus.X, m_pZoomFocus.Y, out dX, out dY, out dZ);
                    ZoomScale(dX, dY, 1.0 / m_dZoomScaleFactor);
                }
            }
            else if (m_gestureMode == GestureMode.ZoomWindow)
            {
                double dX1, dY1, dZ1;
                double dX2, dY2, dZ2;
                Screen2Drawing(m_clickedPoints[0].X, m_clickedPoints[0].Y, out dX1, out dY1, out dZ1);
                Screen2Drawing(iX, iY, out dX2, out dY2, out dZ2);
                // ZoomWindow adds a tenth of the size on each side, and the command ends after one
                // window.
                ZoomWindow(dX1, dY1, dX2, dY2);
                m_cmdStatus = CommandStatus.None;
            }
            else if (m_gestureMode == GestureMode.SelectionWindow)
            {
                // The rubber band is removed and the raw corners are stored in drag order;
                // SelectObjects normalises them and reads the drag direction.
                m_CADTmpLayer.Clear();
                double dX1, dY1, dZ1;
                double dX2, dY2, dZ2;
                Screen2Drawing(m_clickedPoints[0].X, m_clickedPoints[0].Y, out dX1, out dY1, out dZ1);
                Screen2Drawing(iX, iY, out dX2, out dY2, out dZ2);
                m_rectSelection.X1 = dX1;
                m_rectSelection.Y1 = dY1;
                m_rectSelection.X2 = dX2;
                m_rectSelection.Y2 = dY2;
                m_cmdStatus = CommandStatus.None;
            }
            else if (m_gestureMode == GestureMode.None || (m_gestureMode == GestureMode.Pan && m_bPanned == false))
            {
                // A tap: the pixel is kept for InputPoint and OnClick receives it in drawing
                // coordinates.
                m_pClickedPoint.X = iX;
                m_pClickedPoint.Y = iY;
                m_bClickedPoint = true;
                if (OnClick != null)
                {
                    double dX, dY, dZ;
                    Screen2Drawing(iX, iY, out dX, out dY, out dZ);
                    this.OnClick(dX, dY);
                }
            }
            // Reset for the next gesture, and the buttons reappear with a fresh five-second timer.
            m_gestureMode = GestureMode.None;
            m_bPanned = false;
            m_dZoomScaleFactor = 1.0F;
            ShowZoomButtons();
        }
        /// <summary>
        /// Switches to the pinch gesture and requests a scaled preview; the overlay is cleared
        /// because it would not scale with the bitmap.
        /// </summary>
        private void TouchActionPointerDown(Int32 iX, Int32 iY)
        {
            // Any failure in the pinch preview is swallowed.
            try
            {
                this.m_gestureMode = GestureMode.Zoom;
                if (m_CADTmpLayer != null)
                {
                    m_CADTmpLayer.Clear();
                }
                ScaleView(iX, iY);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears everything on the overlay, not only selection graphics.
        /// </summary>
        public void ResetSelection()
        {
            m_CADTmpLayer.Clear();
        }

        /// <summary>
        /// Pairs with EndDrawSelected around a batch of overlay drawing.
        /// </summary>
        public bool BeginDrawSelected()
        {
            return m_CADTmpLayer.LockCanvas();
        }
        public void EndDrawSelected()
        {
            m_CADTmpLayer.UnlockCanvas();
        }
        /// <summary>
        /// Draws on the overlay rather than on m_bmpCanvas, unlocking only when its own lock
        /// succeeded; it returns false only during an extent pass, and drawing errors are
        /// swallowed.
        /// </summary>
        public bool DrawLineSelected(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2)
        {
            if (m_bCalcExtension)
            {
                return false;
            }
            Int32 iX1;
            Int32 iY1;
            Int32 iX2;
            Int32 iY2;

            bool bLocked = m_CADTmpLayer.LockCanvas();
            try
            {
                Drawing2Screen(dX1, dY1, dZ1, out iX1, out iY1);
                Drawing2Screen(dX2, dY2, dZ2, out iX2, out iY2);
                m_CADTmpLayer.DrawLineSelected(iX1, iY1, iX2, iY2);
            }
            catch { }
            finally
            {
                if (bLocked)
                {
                    m_CADTmpLayer.UnlockCanvas();
                }
            }
            return true;
        }
        /// <summary>
        /// Draws a ray of dLength from dX1, dY1 on the overlay. dDir is measured from the +Y axis
        /// towards +X, so 0 points up the drawing and π/2 to the right. Nothing is drawn while the
        /// control spans fewer than 2 drawing units, and the ray is clipped to the control first.
        /// </summary>
        public bool DrawDirectionLine(double dX1, double dY1, double dDir, double dLength)
        {
            try
            {
                if (Pixel2Drawing(this.Width) >= 2)
                {
                    double dX2 = dX1 + Math.Sin(dDir) * dLength;
                    double dY2 = dY1 + Math.Cos(dDir) * dLength;
                    Int32 iX1, iY1, iX2, iY2;
                    Drawing2Screen(dX1, dY1, 0, out iX1, out iY1);
                    Drawing2Screen(dX2, dY2, 0, out iX2, out iY2);
                    if (ClippingLine.Clip(m_rectControl, ref iX1, ref iY1, ref iX2, ref iY2))
                    {
                        m_CADTmpLayer.DrawLineSelected(iX1, iY1, iX2, iY2);
                    }
                }
            }
            catch { }
            return true;
        }
        /// <summary>
        /// Clearing the overlay also erases the position marker, so the position history is reset
        /// to match.
        /// </summary>
        public void HideDirectionLine()
        {
            m_CADTmpLayer.Clear();

            this.ResetCurrPos();
        }
        /// <summary>
        /// Disegno di una linea.
        /// </summary>
        public bool DrawLine(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, 
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            // Wraps the elevation as a valid XDouble so it counts in the Z extents.
            return DrawLine(dX1, dY1, new XDouble(dZ1, true), dX2, dY2, new XDouble(dZ2, true), iColor, iLinetype, iWidth, dLTScale, mode);
        }
        /// <summary>
        /// Projects a segment, clips it to the control and paints it solid, erased or dashed. In an
        /// extent pass it only grows the bounds, unless the mode is cdmNormalNoCalcExt, which
        /// otherwise draws as cdmNormal. Returns true when the segment was handled and false when
        /// it is off screen.
        /// </summary>
        public bool DrawLine(double dX1, double dY1, XDouble dZ1, double dX2, double dY2, XDouble dZ2, 
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            Int32 iX1;
            Int32 iY1;
            Int32 iX2;
            Int32 iY2;
            if (m_bCalcExtension)
            {
                if (mode != DrawingMode.cdmNormalNoCalcExt)
                {
                    SetDrawingExtension(dX1, dY1, dZ1);
                    SetDrawingExtension(dX2, dY2, dZ2);
                }
                return true;
            }

            if (mode == DrawingMode.cdmNormalNoCalcExt)
            {
                mode = DrawingMode.cdmNormal;
            }
            Drawing2Screen(dX1, dY1, dZ1, out iX1, out iY1);
            Drawing2Screen(dX2, dY2, dZ2, out iX2, out iY2);
            // Clip trims the screen endpoints to m_rectControl and is false when nothing is left.
            if (ClippingLine.Clip(m_rectControl, ref iX1, ref iY1, ref iX2, ref iY2))
            {
                // In delete mode the colour becomes index 255 and the width doubles, and selected
                // and Normal2 lines are also twice as wide. A solid deleted line then goes to
                // DeleteLineScreen: with width 1 and factor 1 it is 2 * 2 * 1 * 2 = 8 px of
                // background colour.
                if (mode == DrawingMode.cdmDelete)
                {
                    iColor = 255;
                    iWidth *= 2;
                }
                else if (mode == DrawingMode.cdmSelected)
                {
                    iWidth *= 2;
                }
                else if (mode == DrawingMode.cdmNormal2)
                {
                    iWidth *= 2;
                }
                // A pattern is loaded only when the linetype changes. If its repeat length would
                // be under 20 dp on screen the line is drawn solid, and 0 is cached so the same
                // linetype is asked for again on the next call.
                if (m_bUseLinetypes && iLinetype > 0 && OnGetLinetype != null)
                {
                    if (iLinetype != m_iCurrentLinetype )
                    {
                        if (this.OnGetLinetype(iLinetype, ref m_patternLineType))
                        {
                            if (m_patternLineType[ 0 ] * dLTScale * Math.Abs(m_viewParameters.dScale) < DpToPixel(20))
                            {
                                iLinetype = 0;
                            }
                            m_iCurrentLinetype = iLinetype;
                        }
                        else
                        {
                            iLinetype = 0;
                        }
                    }
                }
                else
                {
                    iLinetype = 0;
                }
                if (iLinetype == 0)
                {//normale
                    if (mode == DrawingMode.cdmDelete)
                    {
                        DeleteLineScreen(iX1, iY1, iX2, iY2, iWidth);
                    }
                    else
                    {
                        DrawLineScreen(iX1, iY1, iX2, iY2, iColor, iWidth);
                    }
                }
                else
                {//linetype
                    DrawLinetype(iX1, iY1, iX2, iY2, iColor, iWidth, dLTScale, mode);
                }
                return true;
            }

            // An invisible segment still advances the dash phase: its pixel length is added and
            // the total stored negative, so DrawLinetype realigns the pattern at the next visible
            // segment.
            if( iLinetype > 0 ) 
            {
                dLTProgLength = - Math.Abs(dLTProgLength) - Math.Sqrt((double)((iX1 - iX2) * (iX1 - iX2) + (iY1 - iY2) * (iY1 - iY2)));
            }
            return false;
        }
        /// <summary>
        /// Restarts the dash pattern at its first element with nothing carried over; dashes
        /// otherwise continue across DrawLine calls, so it marks the start of a new polyline.
        /// </summary>
        public void ResetLinetypeParameters()
        {
            dRemainTLine = 0;
            iLoopTLine  = -1;
            dLTProgLength = 0;
        }
        /// <summary>
        /// Adds an arrowhead at the end point only when the segment was drawn.
        /// </summary>
        public bool DrawLineWithArrow(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, 
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            if (DrawLine(dX1, dY1, dZ1, dX2, dY2, dZ2, iColor, iLinetype, iWidth, dLTScale, mode))
            {
                double dU, dV, dX, dY, dZ;
                Maths.Versore(dX1, dY1, dX2, dY2, out dU, out dV, out dX, out dY, out dZ);
                DrawArrow(dX2, dY2, dZ2, dU, dV, iColor, 10);
                return true;
            }
            return false;
        }
        public bool DrawLineWithDirection(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, 
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            if (DrawLine(dX1, dY1, dZ1, dX2, dY2, dZ2, iColor, iLinetype, iWidth, dLTScale, mode))
            {
                double dU, dV, dX, dY, dZ;
                Maths.Versore(dX1, dY1, dX2, dY2, out dU, out dV, out dX, out dY, out dZ);
                // The arrow sits at the midpoint, pointing along the segment.
                double dXArrow = (dX1 + dX2) / 2.0;
                double dYArrow = (dY1 + dY2) / 2.0;
                DrawArrow(dXArrow, dYArrow, dZ1, dU, dV, iColor, 10);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills a triangle whose tip is the given point and whose base lies 2 * iSize dp back
        /// along the direction, iSize dp to each side; at density 2 and size 10 that is a head 40
        /// px long and 40 px wide. dV enters with the opposite sign to dU because screen Y runs
        /// downwards.
        /// </summary>
        private void DrawArrow(
            double dX, double dY, double dZ,
            double dU, double dV,
            short iColor, Int32 iSize)
        {
            iSize = DpToPixel(iSize);
            Int32 iX, iY;
            double dL = (double) iSize;
            double dH = (double)iSize * 2.0;
            Drawing2Screen(dX, dY, dZ, out iX, out iY);
            Path path = new Path();
            path.MoveTo((float)(iX - dH * dU - dL * dV), (float)(iY + dH * dV - dL * dU));
            path.LineTo((float)(iX - dH * dU + dL * dV), (float)(iY + dH * dV + dL * dU));
            path.LineTo((float)iX, (float)iY);
            SetPenFill(iColor, 255);
            // A fill paint closes the open path from its last point back to the first.
            m_canvas.DrawPath(path, m_penDrawingFill);
        }
		/// <summary>
		/// Disegno di una freccia forward.
		/// </summary>
        public void DrawArrowForward( double dX, double dY, double dZ, 
			double dU, double dV, 
			short iColor )
		{
			// Unlike DrawArrow, the base is centred on the point, the tip lies 20 px ahead, and
			// the sizes are raw pixels rather than dp.
			if (m_bCalcExtension)
				return;
			double dL = 10;
			double dH = 20;
            Int32 iX, iY;
			Drawing2Screen( dX, dY, dZ, out iX, out iY );  

            Int32[] p = new Int32[6];
			p[0] = (Int32) Math.Round(iX - dL * dV);
			p[1] = (Int32) Math.Round(iY - dL * dU);
			p[2] = (Int32) Math.Round(iX + dL * dV);
			p[3] = (Int32) Math.Round(iY + dL * dU);
			p[4] = (Int32) Math.Round(iX + dH * dU);
			p[5] = (Int32) Math.Round(iY - dH * dV);
            Path path = new Path();
            path.MoveTo((float)p[0], (float)p[1]);
            path.LineTo((float)p[2], (float)p[3]);
            path.LineTo((float)p[4], (float)p[5]);
            SetPenFill(iColor, 255);
            m_canvas.DrawPath(path, m_penDrawingFill);
		}
        /// <summary>
        /// Disegno di un cerchio.
        /// </summary>
        public bool DrawCircle(double dXc, double dYc, double dZc, double dRadius,
            short iColor, short iColorFill, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            // Wraps the elevation as a valid XDouble so it counts in the Z extents.
            return DrawCircle(dXc, dYc, new XDouble(dZc, true), dRadius, iColor, iColorFill, iLinetype, iWidth, dLTScale, mode);
        }
        /// <summary>
        /// Fills first, at alpha 100 of 255, then strokes, so the outline stays on top; delete mode
        /// never fills. An extent pass records the circle's bounding square. With a linetype the
        /// outline becomes a full counterclockwise DrawArc so dashes apply. Any exception yields
        /// false.
        /// </summary>
        public bool DrawCircle(double dXc, double dYc, XDouble dZc, double dRadius,
            short iColor, short iColorFill, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            bool bResult = false;
            try
            {
                if (m_bCalcExtension)
                {
                    if (mode != DrawingMode.cdmNormalNoCalcExt)
                    {
                        SetDrawingExtension(dXc - dRadius, dYc - dRadius, dZc);
                        SetDrawingExtension(dXc + dRadius, dYc - dRadius, dZc);
                        SetDrawingExtension(dXc + dRadius, dYc + dRadius, dZc);
                        SetDrawingExtension(dXc - dRadius, dYc + dRadius, dZc);
                    }
                    bResult = true;
                }
                else
                {
                    if (mode == DrawingMode.cdmNormalNoCalcExt)
                    {
                        mode = DrawingMode.cdmNormal;
                    }
                    Int32 x, y;
                    Drawing2Screen(dXc, dYc, dZc, out x, out y);
                    Int32 radius = Drawing2Pixel(dRadius);
                    Rect rectCircle = new Rect(x - radius, y - radius, x + radius, y + radius);
                    // Drawn when the bounding square overlaps the control even partly.
                    if (m_rectControl.Contains(rectCircle) || Rect.Intersects(m_rectControl, rectCircle))
                    {
                        if (mode == DrawingMode.cdmSelected)
                        {
                            iWidth *= 2;
                        }
                        else if (mode == DrawingMode.cdmNormal2)
                        {
                            iWidth *= 2;
                        }

                        if (iColorFill >= 0 && mode != DrawingMode.cdmDelete)
                        {
                            DrawFillCircleScreen(x, y, radius, iColorFill);
                        }

                        if (!m_bUseLinetypes || iLinetype == 0 || OnGetLinetype == null)
                        {//normale
                            if (mode == DrawingMode.cdmDelete)
                            {
                                DeleteCircleScreen(x, y, radius, iWidth);
                            }
                            else
                            {
                                DrawCircleScreen(x, y, radius, iColor, iWidth);
                            }
                        }
                        else
                        {//linetype
                            DrawArc(dXc, dYc, dZc, dRadius, .0, (2 * Math.PI), false, iColor, iLinetype, iWidth, dLTScale, mode);
                        }
                        bResult = true;
                    }
                    else
                    {
                        bResult = false;
                    }
                }
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// Disegno di un arco.
        /// </summary>
        public bool DrawArc(double dXc, double dYc, double dZc, double dRadius, double dAng1, double dAng2, bool bClockwise,
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            // Wraps the elevation as a valid XDouble so it counts in the Z extents.
            return DrawArcBase(dXc, dYc, new XDouble(dZc, true), dRadius, dAng1, dAng2, bClockwise, iColor, iLinetype, iWidth, dLTScale, mode, false);
        }
        public bool DrawArc(double dXc, double dYc, XDouble dZc, double dRadius, double dAng1, double dAng2, bool bClockwise,
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            return DrawArcBase(dXc, dYc, dZc, dRadius, dAng1, dAng2, bClockwise, iColor, iLinetype, iWidth, dLTScale, mode, false);
        }
        public bool DrawArcWithArrow(double dXc, double dYc, double dZc, double dRadius, double dAng1, double dAng2, bool bClockwise,
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            return DrawArcBase(dXc, dYc, new XDouble(dZc, true), dRadius, dAng1, dAng2, bClockwise, iColor, iLinetype, iWidth, dLTScale, mode, true);
        }
        /// <summary>
        /// Draws the arc, then an arrow at its midpoint; the arrow direction comes from
        /// Maths.Versore on the radius to that point, and its sign flips with bClockwise so it
        /// follows the travel direction.
        /// </summary>
        public bool DrawArcWithDirection(double dXc, double dYc, double dZc, double dRadius, double dAng1, double dAng2, bool bClockwise,
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            if (DrawArcBase(dXc, dYc, new XDouble(dZc, true), dRadius, dAng1, dAng2, bClockwise, iColor, iLinetype, iWidth, dLTScale, mode, false))
            {
                XYZPoint ptMediumPoint = Maths.CalcArcMediumPoint(new XYZPoint(dXc, dYc, dZc, false), dRadius, dAng1, dAng2);
                int iVersoSensAngolo = -1;
                if (bClockwise)
                {
                    iVersoSensAngolo = 1;
                }
                double dU, dV, dX, dY, dZ;
                Maths.Versore(dXc, dYc, ptMediumPoint.X, ptMediumPoint.Y, out dU, out dV, out dX, out dY, out dZ);
                DrawArrow(ptMediumPoint.X, ptMediumPoint.Y, dZc, -dX * iVersoSensAngolo, -dY * iVersoSensAngolo, iColor, 10);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Approximates an arc by chords. An extent pass samples points a twelfth of the arc length
        /// apart. Otherwise chords of about 5 dp on screen are used, at most 100: at 2 px per unit
        /// and density 1, an arc 50 units long gives 50 / 2.5 = 20 chords, and one 1000 units long
        /// is capped at 100 chords of 10 units. Without a linetype the chords form one path; with
        /// one they go through DrawLine so dashes continue.
        /// </summary>
        private bool DrawArcBase(double dXc, double dYc, XDouble dZc, double dRadius, double dAng1, double dAng2, bool bClockwise,
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode, bool bArrow)
        {
            if (m_bCalcExtension)
            {
                if (mode != DrawingMode.cdmNormalNoCalcExt)
                {
                    double length = Maths.CalcArcLength(dAng1, dAng2, dRadius, bClockwise);
                    double lengthStep = length / 12.0;
                    // The angular step is chord length over radius, negated for clockwise travel.
                    double step = lengthStep / dRadius;
                    if (bClockwise)
                    {
                        step = -step;
                    }

                    Maths.CorrectArcAngles(bClockwise, ref dAng1, ref dAng2);
                    double angle = dAng1;
                    double x = dXc + Math.Cos(angle) * dRadius;
                    double y = dYc + Math.Sin(angle) * dRadius;
                    bool bClosePath = false;
                    do
                    {
                        // When the next step would reach or pass dAng2 the angle snaps to it and
                        // the loop ends, so the last chord may be shorter. The loop therefore
                        // relies on the corrected angles putting dAng2 ahead of dAng1 in the
                        // travel direction.
                        if ((bClockwise && angle + step <= dAng2) || (!bClockwise && angle + step >= dAng2))
                        {
                            angle = dAng2;
                            bClosePath = true;
                        }
                        else
                        {
                            angle += step;
                        }
                        x = dXc + Math.Cos(angle) * dRadius;
                        y = dYc + Math.Sin(angle) * dRadius;
                        SetDrawingExtension(x, y, dZc);
                    } while (!bClosePath);
                }
                return true;
            }

            if (mode == DrawingMode.cdmNormalNoCalcExt)
            {
                mode = DrawingMode.cdmNormal;
            }
            Int32 iX, iY;
            Drawing2Screen(dXc, dYc, dZc, out iX, out iY);
            Int32 radius = Drawing2Pixel(dRadius);
            Int32 radiusYScale = Drawing2PixelScaleY(dRadius); // raggio considerando il rapporto X:Y definito
            // The vertical half-size follows RatioXY, since the arc is stretched vertically on
            // screen.
            Rect rectCircle = new Rect(iX - radius, iY - radiusYScale, iX + radius, iY + radiusYScale);
            if (m_rectControl.Contains(rectCircle) || Rect.Intersects(m_rectControl, rectCircle))
            {
                // Angles are corrected only for drawing; the extent pass above corrects its own
                // copies.
                Maths.CorrectArcAngles(bClockwise, ref dAng1, ref dAng2);
                if (mode == DrawingMode.cdmDelete)
                {
                    iColor = 255;
                    iWidth *= 2;
                }
                else if (mode == DrawingMode.cdmSelected)
                {
                    iWidth *= 2;
                }
                else if (mode == DrawingMode.cdmNormal2)
                {
                    iWidth *= 2;
                }

                // Chord length is 5 dp converted to drawing units, so the arc looks equally smooth
                // at every zoom.
                double sliceLength = this.Pixel2Drawing(DpToPixel(5));
                double arcLength = Maths.CalcArcLength(dAng1, dAng2, dRadius, bClockwise);
                Int32 iSlices = (Int32)(arcLength / sliceLength);
                if (iSlices > 100)
                {
                    iSlices = 100;
                    sliceLength = arcLength / 100;
                }
                double step = sliceLength / dRadius;
                if (bClockwise)
                {
                    step = -step;
                }

                double angle = dAng1;
                double x = dXc + Math.Cos(angle) * dRadius;
                double y = dYc + Math.Sin(angle) * dRadius;
                double x1 = x;
                double y1 = y;
                Int32 x11, y11;
                bool bClosePath = false;
                if (!m_bUseLinetypes || iLinetype == 0 || OnGetLinetype == null)
                {//normale
                    Path path = new Path();
                    Drawing2Screen(x, y, dZc, out x11, out y11);
                    path.MoveTo((float)x11, (float)y11);
                    do
                    {
                        if ((bClockwise && angle + step <= dAng2) || (!bClockwise && angle + step >= dAng2))
                        {
                            angle = dAng2;
                            bClosePath = true;
                        }
                        else
                        {
                            angle += step;
                        }
                        x1 = dXc + Math.Cos(angle) * dRadius;
                        y1 = dYc + Math.Sin(angle) * dRadius;
                        Drawing2Screen(x1, y1, dZc, out x11, out y11);
                        path.LineTo((float)x11, (float)y11);
                        // With an arrow, the last chord is drawn again through DrawLineWithArrow
                        // so the head points along the arc's end.
                        if (bArrow)
                        {
                            if (bClosePath)
                            {
                                DrawLineWithArrow(x, y, dZc.Value, x1, y1, dZc.Value, 
                                    iColor, iLinetype, iWidth, dLTScale, mode);
                            }
                        }
                        x = x1;
                        y = y1;
                    } while (!bClosePath);
                    DrawPolylineScreen(path, iColor, iWidth);
                }
                else
                {//linetype     
                    do
                    {
                        if ((bClockwise && angle + step <= dAng2) || (!bClockwise && angle + step >= dAng2))
                        {
                            angle = dAng2;
                            bClosePath = true;
                        }
                        else
                        {
                            angle += step;
                        }
                        x1 = dXc + Math.Cos(angle) * dRadius;
                        y1 = dYc + Math.Sin(angle) * dRadius;
                        if (bClosePath && bArrow)
                        {
                            DrawLineWithArrow(x, y, dZc.Value, x1, y1, dZc.Value, 
                                iColor, iLinetype, iWidth, dLTScale, mode);
                        }
                        else
                        {
                            // DrawLine keeps the dash phase between chords, so the pattern runs on
                            // continuously around the arc.
                            DrawLine(x, y, dZc, x1, y1, dZc, 
                                iColor, iLinetype, iWidth, dLTScale, mode);
                        }
                        x = x1;
                        y = y1;
                    } while (!bClosePath);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Overlay arc highlight; the angles go to the overlay in radians as given, and drawing
        /// errors are swallowed.
        /// </summary>
        public bool DrawArcSelected(double dXc, double dYc, double dZc, double dRadius, double dAng1, double dAng2, bool bClockwise)
        {
            if (m_bCalcExtension)
            {
                return false;
            }
            Int32 iX, iY;
            bool bLocked = m_CADTmpLayer.LockCanvas();
            try
            {
                Drawing2Screen(dXc, dYc, dZc, out iX, out iY);
                Int32 radius = Drawing2Pixel(dRadius);
                m_CADTmpLayer.DrawArcSelected(iX, iY, radius, (float)(dAng1), (float)(dAng2), bClockwise);
            }
            catch { }
            finally
            {
                if (bLocked)
                {
                    m_CADTmpLayer.UnlockCanvas();
                }
            }
            return true;
        }
        /// <summary>
        /// Overlay circle highlight with the same lock handling as DrawLineSelected.
        /// </summary>
        public bool DrawCircleSelected(double dXc, double dYc, double dZc, double dRadius)
        {
            if (m_bCalcExtension)
            {
                return false;
            }
            Int32 iX, iY;
            bool bLocked = m_CADTmpLayer.LockCanvas();
            try
            {
                Drawing2Screen(dXc, dYc, dZc, out iX, out iY);
                Int32 radius = Drawing2Pixel(dRadius);
                m_CADTmpLayer.DrawCircleSelected(iX, iY, radius);
            }
            catch { }
            finally
            {
                if (bLocked)
                {
                    m_CADTmpLayer.UnlockCanvas();
                }
            }
            return true;
        }
        public bool DrawTopoPoint(double dX, double dY, double dZ, string sName, string sCode, XDouble dZPoint,
            short iColor, short iColorBack, short iColorTxt, short iWidth, DrawingMode mode,
            TopoPointType ptType, bool bFontBold, ref short iPosLabel, string sDescription = null)
        {
            // Overload without a symbol: index 0 and size 1.
            return DrawTopoPoint(dX, dY, dZ, sName, sCode, dZPoint, 0, 1, iColor, iColorBack, iColorTxt, iWidth, mode,
                ptType, bFontBold, ref iPosLabel, sDescription);
        }
        /// <summary>
        /// Draws a surveyed point as a marker plus stacked labels. Bitmaps and labels appear when
        /// CheckPointHR set m_bPointHR or the mode is cdmSelected or cdmNormalRemoveSel; otherwise
        /// most types draw a plain black square or triangle and no text. iPosLabel carries the
        /// label placement between calls. Returns false when the point is off screen.
        /// </summary>
        public bool DrawTopoPoint(double dX, double dY, double dZ, string sName, string sCode, XDouble dZPoint,
            short iSymbol, float dSymbolSize,
            short iColor, short iColorBack, short iColorTxt, short iWidth, DrawingMode mode,
            TopoPointType ptType, bool bFontBold, ref short iPosLabel,string sDescription=null)
        {
            Int32 iX, iY;
            if (m_bCalcExtension)
            {
                if (mode != DrawingMode.cdmNormalNoCalcExt)
                {
                    SetDrawingExtension(dX, dY, dZ);
                }
                return true;
            }
            if (mode == DrawingMode.cdmNormalNoCalcExt)
            {
                mode = DrawingMode.cdmNormal;
            }
            Drawing2Screen(dX, dY, dZ, out iX, out iY);
            Int32 iX0 = iX;
            Int32 iY0 = iY;
            // Only the point itself is tested, so labels may extend past the edges.
            if (m_rectControl.Contains(iX0, iY0))
            {
                Int32 x, y;
                int marginSymbol = DpToPixel(4);
                bool bTestSel = false;
                if (mode == DrawingMode.cdmDelete)
                {
                    iColorBack = 255;
                    bTestSel = false;
                }
                else if (mode == DrawingMode.cdmSelected)
                {
                    iColorBack = 0;
                    bTestSel = true;
                }
                else
                {
                    if (iColorBack < 0)
                    {
                        iColorBack = 40;
                    }
                    // cdmNormalRemoveSel gets the detailed form with the normal label background.
                    bTestSel = mode == DrawingMode.cdmNormalRemoveSel; 
                }
                
                // iSymbol 0 means no symbol; a symbol is drawn only in detailed form and only
                // after SetSymbolsPath.
                if (m_bDisplayPointSymbol && iSymbol > 0)
                {
                    if (m_bPointHR || bTestSel )
                    {
                        if (mode == DrawingMode.cdmNormalRemoveSel)
                        {
                            mode = DrawingMode.cdmNormal;
                        }
                        DrawSymbol((char)iSymbol, dX, dY, dZ, dSymbolSize, 0, iColor, 0, iWidth, 1, mode);
                    }
                }

                if (ptType == TopoPointType.cptSquare)
                {
                    if (m_bPointHR || bTestSel)
                    {
                        x = iX0 - m_bmpTopoPoint.Width / 2;
                        y = iY0 - m_bmpTopoPoint.Height / 2;
                        m_canvas.DrawBitmap(m_bmpTopoPoint, x, y, m_penBlack);
                    }
                    else
                    {
                        marginSymbol = DpToPixel(4);
                        // In plain mode a filled black square 8 dp wide replaces the bitmap.
                        m_canvas.DrawRect(iX0 - marginSymbol, iY0 - marginSymbol, iX0 + marginSymbol, iY0 + marginSymbol, m_solidBlack);   
                    }
                }
                else if (ptType == TopoPointType.cptTriangle)
                {//triangolo
                    if (m_bPointHR || bTestSel)
                    {
                        x = iX0 - m_bmpDatumPoint.Width / 2;
                        y = iY0 - m_bmpDatumPoint.Height / 2;
                        m_canvas.DrawBitmap(m_bmpDatumPoint, x, y, m_penBlack);
                    }
                    else
                    {
                        // Plain mode draws a filled triangle 12 dp wide with its apex up.
                        int marginTriangle = DpToPixel(6);
                        Path path = new Path();
                        path.MoveTo(iX0 - marginTriangle, iY0 + marginTriangle);
                        path.LineTo(iX0 + marginTriangle, iY0 + marginTriangle);
                        path.LineTo(iX0, iY0 - marginTriangle);
                        path.Close();
                        m_canvas.DrawPath(path, m_solidBlack);   
                    }
                }
                else if (ptType == TopoPointType.cptTPSStation)
                {//TPS Station
                    x = iX0 - m_bmpStatPoint.Width / 2;
                    y = iY0 - m_bmpStatPoint.Height / 2;
                    m_canvas.DrawBitmap(m_bmpStatPoint, x, y, m_penBlack);
                }
                else if (ptType == TopoPointType.cptTPSCurrentStation)
                {//TPS Station corrente
                    x = iX0 - m_bmpCurrentStation.Width / 2;
                    y = iY0 - m_bmpCurrentStation.Height / 2;
                    m_canvas.DrawBitmap(m_bmpCurrentStation, x, y, m_penBlack);
                }
                else if (ptType == TopoPointType.cptPrism)
                {//Prisma
                    x = iX0 - m_bmpPrism.Width / 2;
                    y = iY0 - m_bmpPrism.Height / 2;
                    m_canvas.DrawBitmap(m_bmpPrism, x, y, m_penBlack);
                }
                else if (ptType == TopoPointType.cptCurrentPoint)
                {//Punto rilevamento corrente
                    x = iX0 - m_bmpCurrentPoint.Width / 2;
                    // This bitmap is anchored at its bottom centre, so the point lies on its lower
                    // edge.
                    y = iY0 - m_bmpCurrentPoint.Height / 1;
                    m_canvas.DrawBitmap(m_bmpCurrentPoint, x, y, m_penBlack);
                }
                else if (ptType == TopoPointType.cptAlreadyStakeout)
                {//punto gia materializzato
                    if (m_bPointHR || bTestSel)
                    {
                        x = iX0 - m_bmpAlreadyStakeoutPoint.Width / 2;
                        y = iY0 - m_bmpAlreadyStakeoutPoint.Height / 2;
                        m_canvas.DrawBitmap(m_bmpAlreadyStakeoutPoint, x, y, m_penBlack);
                    }
                    else
                    {
                        marginSymbol = DpToPixel(4);
                        m_canvas.DrawRect(iX0 - marginSymbol, iY0 - marginSymbol, iX0 + marginSymbol, iY0 + marginSymbol, m_solidGreen);   
                    }
                }
                else if (ptType == TopoPointType.cptCurrentStakePoint)
                {//materializzazione punto
                }
                else if (ptType == TopoPointType.cptXLivePoint)
                {//punto topografico in XLive 
                    x = iX0 - m_bmpXLivePoint.Width / 2;
                    y = iY0 - m_bmpXLivePoint.Height / 2;
                    m_canvas.DrawBitmap(m_bmpXLivePoint, x, y, m_penBlack);
                }
                else if (ptType == TopoPointType.cptXLiveUserPos)
                {//posizione di un utente gps in XLive
                    x = iX0 - m_bmpXLiveUserPos.Width / 2;
                    y = iY0 - m_bmpXLiveUserPos.Height / 2;
                    m_canvas.DrawBitmap(m_bmpXLiveUserPos, x, y, m_penBlack);
                }
                else if (ptType == TopoPointType.CAD_TP_CROSS)
                {
                    // A cross 8 dp wide in the point's own colour and width, drawn in plain and
                    // detailed form alike.
                    marginSymbol = DpToPixel(4);
                    SetPen(iColor, iWidth);
                    m_canvas.DrawLine(iX0 - marginSymbol, iY0, iX0 + marginSymbol, iY0, m_penDrawing);
                    m_canvas.DrawLine(iX0, iY0 - marginSymbol, iX0, iY0 + marginSymbol, m_penDrawing);
                }

                if (m_bPointHR || bTestSel)
                {
                    Int32 lenArray = -1;
                    String[] asV = new string[4];
                    // Up to four texts, name, elevation, code and description in that order, are
                    // collected into asV; lenArray ends as the index of the last one, -1 when
                    // there are none.
                    if (m_bDisplayPointName || bTestSel)
                    {
                        // An empty name is skipped; the name shows whenever the point is drawn as
                        // selected, even if names are hidden.
                        if (sName.Length > 0)
                        {
                            lenArray++;
                            asV[lenArray] = sName;
                        }
                    }
                    // Elevation appears only when the XDouble holds a value, formatted with 3
                    // decimals in the control's unit.
                    if (m_bDisplayPointElev && (dZPoint.IsValue))
                    {
                        lenArray++;
                        asV[lenArray] = MIRITIA.Core.Maths.DistanceToString(dZPoint.Value, m_distType, 3, true);
                    }
                    if (m_bDisplayPointCode && sCode.Length > 0)
                    {
                        lenArray++;
                        asV[lenArray] = sCode;
                    }
                    if (m_bDisplayPointDescription && sDescription != null && sDescription.Length > 0)
                    {
                        lenArray++;
                        asV[lenArray] = sDescription;
                    }
                    Rect rectBounds = new Rect();
                    Rect rectPos = new Rect();
                    Point ptPos = new Point();
                    // cdmNormal searches a fresh placement; other modes keep the caller's stored
                    // position.
                    if (mode == DrawingMode.cdmNormal)
                    {
                        iPosLabel = 0;
                    }
                    // The stack starts a quarter of the point bitmap's height above the point;
                    // each label sits to the right of the point and above y, and y then rises by
                    // its height, so later texts stack upwards.
                    y = iY0 - m_bmpTopoPoint.Height/4;
                    for (Int32 i = 0; i <= lenArray; i++)
                    {
                        m_textBlack.GetTextBounds(asV[i], 0, asV[i].Length, rectBounds);

                        // Each label box is the text bounds grown by 4 dp on every side; the text
                        // origin sits 2 dp right of and 5 dp above the box's lower-left corner.
                        rectBounds.Inset(-marginSymbol, -marginSymbol);
                        rectPos.Left = iX0;
                        rectPos.Top = y - rectBounds.Height();
                        rectPos.Right = iX0 + rectBounds.Width();
                        rectPos.Bottom = y;

                        ptPos.X = iX0 + DpToPixel(2);
                        ptPos.Y = y - DpToPixel(5);

                        if (m_bPointHR)
                        {
                            // Placement is searched only for the first label in cdmNormal; later
                            // labels, and calls with a stored non-zero iPosLabel, replay the same
                            // moves so the whole stack moves as one.
                            if ((i == 0 && mode == DrawingMode.cdmNormal) || (iPosLabel > 0))
                            {
                                this.CheckLabelOverlapping(iX0, iY0, ref rectPos, ref ptPos, ref iPosLabel);
                            }
                            if (mode == DrawingMode.cdmNormal)
                            {
                                // Marks the label's area in the occupancy mask so later labels
                                // avoid it.
                                this.FillRectangleTest(rectPos);
                            }
                        }
                        // Selected labels get the highlighted background and white text.
                        if (mode == DrawingMode.cdmSelected)
                        {
                            m_bgLabelSelected.SetBounds(rectPos.Left, rectPos.Top, rectPos.Right, rectPos.Bottom);
                            m_bgLabelSelected.Draw(m_canvas);
                            m_textWhite.AntiAlias = true;
                            m_canvas.DrawText(asV[i], ptPos.X, ptPos.Y, m_textWhite);
                        }
                        else
                        {
                            m_bgLabel.SetBounds(rectPos.Left, rectPos.Top, rectPos.Right, rectPos.Bottom);
                            m_bgLabel.Draw(m_canvas);
                            m_textBlack.AntiAlias = true;
                            m_canvas.DrawText(asV[i], ptPos.X, ptPos.Y, m_textBlack);
                        }

                        y -= rectBounds.Height();
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves a label rectangle and its text origin around the point. Position 1 mirrors the
        /// label below the point, 2 shifts it left by its width, 3 mirrors it back above, 4 shifts
        /// it right to its start. With the point at y 100 and a label from 80 to 95 (h 15), step 1
        /// moves it by 15 + 2 * 5 = 25, to 105..120; step 3 moves it by -15 - 2 * 5 = -25, back to
        /// 80..95.
        /// </summary>
        private void CheckLabelOverlapping(Int32 iOriginX, Int32 iOriginY, ref Rect rect, ref Point pnt, ref short iPosLabel)
        {
            int h = rect.Height();
            int w = rect.Width();
            if (iPosLabel > 0)
            {
                // A stored position is replayed from step 1, since the moves are cumulative.
                for (int i = 1; i <= iPosLabel; i++)
                {
                    switch (i)
                    {
                        case 1:
                            pnt.Offset(0, h + (2 * (iOriginY - rect.Bottom)));
                            rect.Offset(0, h + (2 * (iOriginY - rect.Bottom)));
                            break;
                        case 2:
                            pnt.Offset(-w, 0);
                            rect.Offset(-w, 0);
                            break;
                        case 3:
                            pnt.Offset(0, -h - (2 * (rect.Top - iOriginY)));
                            rect.Offset(0, -h - (2 * (rect.Top - iOriginY)));
                            break;
                    }
                }
            }
            else
            {
                iPosLabel = 0;
                // A label crossing the right edge flips left and one crossing the top edge flips
                // below; both leave iPosLabel at 0.
                if (rect.Left < m_rectControl.Width() && rect.Right > m_rectControl.Width())
                {
                    pnt.Offset(-w, 0);
                    rect.Offset(-w, 0);
                }
                else if (rect.Top < m_rectControl.Top && rect.Bottom > m_rectControl.Top)
                {
                    pnt.Offset(0, h + (2 * (iOriginY - rect.Bottom)));
                    rect.Offset(0, h + (2 * (iOriginY - rect.Bottom)));
                }
                else
                {
                    // Otherwise positions are tried in turn while any corner lands on opaque black
                    // in the occupancy mask, that is on an earlier label.
                    while (iPosLabel < 4
                        && (this.GetPixelColor(rect.Left, rect.Top) == 0xFF000000
                        || this.GetPixelColor(rect.Right, rect.Top) == 0xFF000000
                        || this.GetPixelColor(rect.Left, rect.Bottom) == 0xFF000000
                        || this.GetPixelColor(rect.Right, rect.Bottom) == 0xFF000000))
                    {
                        iPosLabel++;
                        switch (iPosLabel)
                        {
                            case 1:
                                pnt.Offset(0, h + (2 * (iOriginY - rect.Bottom)));
                                rect.Offset(0, h + (2 * (iOriginY - rect.Bottom)));
                                break;
                            case 2:
                                pnt.Offset(-w, 0);
                                rect.Offset(-w, 0);
                                break;
                            case 3:
                                pnt.Offset(0, -h - (2 * (rect.Top - iOriginY)));
                                rect.Offset(0, -h - (2 * (rect.Top - iOriginY)));
                                break;
                            case 4:
                                pnt.Offset(w, 0);
                                rect.Offset(w, 0);
                                break;
                        }
                    }
                }
                // After all four were tried the label is back at its start, and the position is
                // stored as 0.
                if (iPosLabel == 4)
                {
                    iPosLabel = 0;
                }
            }
        }

        /// <summary>
        /// Draws a short text on a label background near the point with the m_textBlack paint
        /// rather than the stroke font; the offsets of 10, 5 and 3 are raw pixels. An extent pass
        /// records only the point.
        /// </summary>
        public bool DrawTextTTFSmall(string sText, double dX, double dY, double dZ,short iColor, DrawingMode mode)
        {
            if (m_bCalcExtension)
            {
                if (mode != DrawingMode.cdmNormalNoCalcExt)
                {
                    SetDrawingExtension(dX, dY, dZ);
                }
                return true;
            }
            if (mode == DrawingMode.cdmNormalNoCalcExt)
            {
                mode = DrawingMode.cdmNormal;
            }
            Int32 iX, iY;
            Drawing2Screen(dX, dY, dZ, out iX, out iY);
            Int32 iX0 = iX;
            Int32 iY0 = iY;
            if (m_rectControl.Contains(iX0, iY0))
            {
                int marginSymbol = DpToPixel(4);
                Rect rectBounds = new Rect();
                Rect rectPos = new Rect();

                m_textBlack.GetTextBounds(sText, 0, sText.Length, rectBounds);
                // The anchor moves half the text width right and half its height up, and the box
                // then extends left of it.
                iX0 += rectBounds.Width() / 2;
                iY0 -= rectBounds.Height() / 2;

                rectBounds.Inset(-marginSymbol, -marginSymbol);
                rectPos.Left = iX0 - rectBounds.Width();
                rectPos.Top = iY0 - rectBounds.Height() / 2;
                rectPos.Right = iX0;
                rectPos.Bottom = iY0 + rectBounds.Height() / 2;

                m_bgLabel.SetBounds(rectPos.Left, rectPos.Top + rectBounds.Height() / 2 - 10, rectPos.Right, rectPos.Bottom + rectBounds.Height() / 2 - 10);
                m_bgLabel.Draw(m_canvas);
                m_textBlack.AntiAlias = true;
                m_canvas.DrawText(sText, rectPos.Left + 5, rectPos.Top + rectBounds.Height() + 3, m_textBlack);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the occupancy mask; pixels outside it report opaque white, which
        /// CheckLabelOverlapping treats as free.
        /// </summary>
        public UInt32 GetPixelColor(Int32 iX, Int32 iY)
        {
            if (iX >= 0 && iX < m_bmpSmartLabel.Width && iY >= 0 && iY < m_bmpSmartLabel.Height)
            {
                return (UInt32)m_bmpSmartLabel.GetPixel(iX, iY);
            }
            return 0xffffffff;
        }

        private void FillRectangleTest(Rect rect)
        {
            m_canvasSmartLabel.DrawRect(rect, m_solidBlack);
        }
        public void HideCurrentTopoPoint(double dX, double dY)
        {
            Int32 iX, iY;
            Drawing2Screen(dX, dY, 0, out iX, out iY);
            // The point is tested against the control in pixels before the overlay is asked; Z is
            // taken as 0.
            if (m_rectControl.Contains(iX, iY))
            {
                m_CADTmpLayer.HideCurrentTopoPoint(iX, iY);
            }
        }
        public void DrawCurrentTopoPoint(double dX, double dY)
        {
            Int32 iX, iY;
            Drawing2Screen(dX, dY, 0, out iX, out iY);
            if (m_rectControl.Contains(iX, iY))
            {
                m_CADTmpLayer.DrawCurrentTopoPoint(iX, iY);
            }
        }
        /// <summary>
        /// Disegno di un simbolo.
        /// </summary>
        private void DrawSymbol(char cChar, double dX, double dY, double dZ, double dSize, double dAngle, 
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            if (!m_bCalcExtension)
            {
                // Symbols under 5 px on screen are skipped.
                if (dSize * Math.Abs(this.m_viewParameters.dScale) < 5)
                {
                    return;
                }
                Int32 iX, iY;
                Drawing2Screen(dX, dY, dZ, out iX, out iY);
                if (mode == DrawingMode.cdmSelected)
                {
                    iWidth *= 2;
                }
                // SetPen must precede the font call, since fontOnFontDrawLine paints each stroke
                // with the last colour and width SetPen applied.
                SetPen(iColor,iWidth);
                m_fontSymbols.DrawText(cChar.ToString(),dX,dY,dZ,dSize,dSize,dAngle); 
            }
        }
        /// <summary>
        /// Solid black square 8 dp wide on the main bitmap, drawn only when the point is on screen;
        /// no extent pass is done here.
        /// </summary>
        public void DrawMarkPoint(double dX, double dY, double dZ)
        {
            Int32 iX, iY;
            Drawing2Screen(dX, dY, dZ, out iX, out iY);
            if (m_rectControl.Contains(iX, iY))
            {
                int marginPoint = DpToPixel(4);
                m_canvas.DrawRect(iX - marginPoint, iY - marginPoint, iX + marginPoint, iY + marginPoint, m_solidBlack);
            }
        }
        public void DrawMarkPoint(double dX, double dY, double dZ, short iColor)
        {
            Int32 iX, iY;
            Drawing2Screen(dX, dY, dZ, out iX, out iY);
            if (m_rectControl.Contains(iX, iY))
            {
                int marginPoint = DpToPixel(4);
                // Fill colour from the palette at full opacity.
                SetPenFill(iColor, 255);
                m_canvas.DrawRect(iX - marginPoint, iY - marginPoint, iX + marginPoint, iY + marginPoint, m_penDrawingFill);
            }
        }
        /// <summary>
        /// Same mark on the overlay, so it disappears on the next overlay clear without
        /// regeneration.
        /// </summary>
        public void DrawTempMarkPoint(XYZPoint pos)
        {
            Int32 iX, iY;
            Drawing2Screen(pos.X, pos.Y, pos.Z.Value, out iX, out iY);
            if (m_rectControl.Contains(iX, iY))
            {
                m_CADTmpLayer.DrawMarkPoint(iX, iY);
            }
        }
        #region Raster

        /// <summary>
        /// For an image placed with its top-left corner at position and scale drawing units per
        /// pixel, computes the source region inside the image and the destination on screen, both
        /// clipped to the control. Both rectangles stay null when the image is off screen or an
        /// extent pass is running.
        /// </summary>
        void GetRasterRect(XYPoint position, Int32 raster_width, Int32 raster_height, double scale, Int32 InSampleSize,
            out Rect rectSrc, out Rect rectDst)
        {
            // Image bottom-right in drawing units: X grows to the right while Y decreases
            // downwards.
            double dX2 = position.X + raster_width * scale * InSampleSize;
            double dY2 = position.Y - raster_height * scale * InSampleSize;
            Int32 iX1;
            Int32 iY1;
            Int32 iX2;
            Int32 iY2;
            Drawing2Screen(position.X, position.Y, 0, out iX1, out iY1);
            Drawing2Screen(dX2, dY2, 0, out iX2, out iY2);

            rectSrc = null;
            rectDst = null;
            // The image spans iX1..iX2 and iY1..iY2 on screen, iY2 being its lower edge; these
            // tests and the next one skip an image entirely outside the control.
            if (iX1 <= m_rectControl.Width()
                && iX2 >= m_rectControl.Left
                && iY2 >= m_rectControl.Top)
            {
                if (iY1 > m_rectControl.Bottom)
                {
                    return;
                }
                if (!m_bCalcExtension)
                {
                    Int32 iX_v0;
                    Int32 iX_v_width;
                    Int32 iX_v1;
                    Int32 iX_v2;
                    Int32 iY_v0;
                    Int32 iY_v_height;
                    Int32 iY_v1;
                    Int32 iY_v2;
                    // A part hidden past the left edge is cut off: iX_v0 is the first visible
                    // image column and iX_v1 its screen X. A 1000 px image drawn from -200 to 1800
                    // starts at column 200 * 1000 / 2000 = 100, which maps back to screen 0.
                    if (iX1 < m_rectControl.Left)
                    {
                        iX_v0 = (m_rectControl.Left - iX1);
                        iX_v0 = iX_v0 * raster_width / (iX2 - iX1);
                        iX_v1 = iX_v0 * (iX2 - iX1) / raster_width + iX1;
                    }
                    else
                    {
                        iX_v0 = 0;
                        iX_v1 = iX1;
                    }
                    // On the right the last column is rounded up: with the same image and a
                    // control 1000 px wide, (1000 + 200) * 1000 / 2000 = 600, which maps to screen
                    // 1000.
                    if (iX2 > m_rectControl.Right)
                    {
                        iX_v_width = (m_rectControl.Right - iX1);
                        iX_v_width = (Int32)Math.Ceiling((double)iX_v_width * raster_width / (double)(iX2 - iX1));
                        iX_v2 = iX_v_width * (iX2 - iX1) / raster_width + iX1;
                    }
                    else
                    {
                        iX_v_width = raster_width;
                        iX_v2 = iX2;
                    }

                    if (iY1 < m_rectControl.Top)
                    {
                        iY_v0 = (m_rectControl.Top - iY1);
                        iY_v0 = iY_v0 * raster_height / (iY2 - iY1);
                        iY_v1 = iY_v0 * (iY2 - iY1) / raster_height + iY1;
                    }
                    else
                    {
                        iY_v0 = 0;
                        iY_v1 = iY1;
                    }
                    if (iY2 > m_rectControl.Bottom)
                    {
                        iY_v_height = (m_rectControl.Bottom - iY1);
                        iY_v_height = (Int32)Math.Ceiling((double)iY_v_height * raster_height / (double)(iY2 - iY1));
                        iY_v2 = iY_v_height * (iY2 - iY1) / raster_height + iY1;
                    }
                    else
                    {
                        iY_v_height = raster_height;
                        iY_v2 = iY2;
                    }
                    // Android Rect takes left, top, right and bottom, so the width and height
                    // values serve as the right and bottom columns of the region.
                    rectSrc = new Rect(iX_v0, iY_v0, iX_v_width, iY_v_height);
                    rectDst = new Rect(iX_v1, iY_v1, iX_v2, iY_v2);
                }
            }
        }
        /// <summary>
        /// Same clipping as GetRasterRect, then the visible part of the bitmap is stretched into
        /// the matching screen area. InSampleSize gives how many original pixels each bitmap pixel
        /// stands for, so the image keeps its drawing size when decoded at reduced resolution.
        /// </summary>
        public void DrawRaster(Bitmap bitmap, XYPoint position, double scale, Int32 InSampleSize)
        {
            Int32 raster_width = 0;
            Int32 raster_height = 0;
            raster_width = bitmap.Width;
            raster_height = bitmap.Height;
            double dX2 = position.X + raster_width * scale * InSampleSize;
            double dY2 = position.Y - raster_height * scale * InSampleSize;
            Int32 iX1;
            Int32 iY1;
            Int32 iX2;
            Int32 iY2;
            Drawing2Screen(position.X, position.Y, 0, out iX1, out iY1);
            Drawing2Screen(dX2, dY2, 0, out iX2, out iY2);

            if (iX1 <= m_rectControl.Width()
                && iX2 >= m_rectControl.Left
                && iY2 >= m_rectControl.Top)
            {
                if (iY1 > m_rectControl.Bottom)
                {
                    return;
                }
                if (!m_bCalcExtension)
                {
                    Int32 iX_v0;
                    Int32 iX_v_width;
                    Int32 iX_v1;
                    Int32 iX_v2;
                    Int32 iY_v0;
                    Int32 iY_v_height;
                    Int32 iY_v1;
                    Int32 iY_v2;
                    if (iX1 < m_rectControl.Left)
                    {
                        iX_v0 = (m_rectControl.Left - iX1);
                        iX_v0 = iX_v0 * raster_width / (iX2 - iX1);
                        iX_v1 = iX_v0 * (iX2 - iX1) / raster_width + iX1;
                    }
                    else
                    {
                        iX_v0 = 0;
                        iX_v1 = iX1;
                    }
                    if (iX2 > m_rectControl.Right)
                    {
                        iX_v_width = (m_rectControl.Right - iX1);
                        iX_v_width = (Int32)Math.Ceiling((double)iX_v_width * raster_width / (double)(iX2 - iX1));
                        iX_v2 = iX_v_width * (iX2 - iX1) / raster_width + iX1;
                    }
                    else
                    {
                        iX_v_width = raster_width;
                        iX_v2 = iX2;
                    }

                    if (iY1 < m_rectControl.Top)
                    {
                        iY_v0 = (m_rectControl.Top - iY1);
                        iY_v0 = iY_v0 * raster_height / (iY2 - iY1);
                        iY_v1 = iY_v0 * (iY2 - iY1) / raster_height + iY1;
                    }
                    else
                    {
                        iY_v0 = 0;
                        iY_v1 = iY1;
                    }
                    if (iY2 > m_rectControl.Bottom)
                    {
                        iY_v_height = (m_rectControl.Bottom - iY1);
                        iY_v_height = (Int32)Math.Ceiling((double)iY_v_height * raster_height / (double)(iY2 - iY1));
                        iY_v2 = iY_v_height * (iY2 - iY1) / raster_height + iY1;
                    }
                    else
                    {
                        iY_v_height = raster_height;
                        iY_v2 = iY2;
                    }

                    Rect rectSrc = new Rect(iX_v0, iY_v0, iX_v_width, iY_v_height);
                    Rect rectDst = new Rect(iX_v1, iY_v1, iX_v2, iY_v2);
                    if (rectSrc.Left == 0 && rectSrc.Top == 0 &&
                        rectSrc.Width() == raster_width && rectSrc.Height() == raster_height)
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
        /// <summary>
        /// A power of two has a single set bit, so clearing the lowest with x &amp; (x - 1) leaves
        /// 0: 8 &amp; 7 is 0, 6 &amp; 5 is 4.
        /// </summary>
        private bool IsPowerOfTwo(Int32 x)
        {
            return (x != 0) && ((x & (x - 1)) == 0);
        }
        /// <summary>
        /// Decodes only the visible part of a large image at reduced resolution. The sample size is
        /// the image width over its on-screen width, rounded up and, above 2, raised to a power of
        /// two: 3000 px shown over 1000 px gives 3, raised to 4. Failures are ignored and the
        /// decoded bitmap is disposed after drawing.
        /// </summary>
        public void DrawRaster(BitmapRegionDecoder decoder, XYPoint position, Int32 raster_width, Int32 raster_height, double scale)
        {
            double dX1 = position.X + raster_width * scale;

            Int32 iX0 = Drawing2Pixel(dX1 - position.X);
            // An image narrower than one pixel on screen is skipped.
            if (iX0 > 0)
            {
                Int32 InSampleSize = 2;
                InSampleSize = (Int32)Math.Ceiling((double)(raster_width) / (double)(iX0));
                if (InSampleSize > 2)
                {
                    while (!this.IsPowerOfTwo(InSampleSize))
                    {
                        InSampleSize++;
                    }
                }
                Rect rectSrc;
                Rect rectDst;

                // Sample size 1 yields the region in full-resolution pixels, which is what
                // DecodeRegion expects.
                GetRasterRect(position, raster_width, raster_height, scale, 1,
                out rectSrc, out rectDst);
                // A null source region means the image is off screen or an extent pass is running.
                if (rectSrc != null)
                {
                    BitmapFactory.Options options;
                    options = new BitmapFactory.Options ();
                    options.InPurgeable = true;
                    // InScaled false keeps pixel sizes independent of screen density.
                    options.InScaled = false;
                    options.InSampleSize = InSampleSize;
                    try
                    {
                        Bitmap bitmap = decoder.DecodeRegion(rectSrc, options);
                        try
                        {
                            XYPoint pos = new XYPoint();
                            double dZ;
                            // The decoded bitmap is drawn from the clipped destination's top-left,
                            // converted back to drawing units, at scale * InSampleSize per pixel.
                            Screen2Drawing(rectDst.Left, rectDst.Top, out pos.X, out pos.Y, out dZ);
                            DrawRaster(bitmap, pos, scale, InSampleSize);
                        }
                        finally
                        {
                            if (bitmap != null)
                            {
                                bitmap.Dispose();
                            }
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region shapes
        /// <summary>
        /// Projects the points into a closed screen path; a point without a valid Z is projected
        /// with 0.
        /// </summary>
        private Android.Graphics.Path CreatePath(List<XYZPoint> lstPoints)
        {
            Int32 iX;
            Int32 iY;
            Android.Graphics.Path path = new Android.Graphics.Path();
            for (int i = 0; i < lstPoints.Count; i++)
            {
                if (lstPoints[i].Z.IsValue)
                {
                    Drawing2Screen(lstPoints[i].X, lstPoints[i].Y, lstPoints[i].Z.Value, out iX, out iY);
                }
                else
                {
                    Drawing2Screen(lstPoints[i].X, lstPoints[i].Y, 0, out iX, out iY);
                }
                if (i == 0)
                {
                    path.MoveTo(iX, iY);
                }
                else
                {
                    path.LineTo(iX, iY);
                }
            }
            path.Close();
            return path;
        }
        /// <summary>
        /// Fills with the given alpha, 0 to 255, then strokes the same path when bBorder is set. No
        /// extent pass or visibility test is done here.
        /// </summary>
        public void FillArea(List<XYZPoint> lstPoints, bool bBorder, short alpha, short iColorBorder, short iColorFill, short iWidth)
        {
            Android.Graphics.Path path = CreatePath(lstPoints);
            SetPenFill(iColorFill, alpha);
            m_canvas.DrawPath(path, m_penDrawingFill);
            if (bBorder)
            {
                SetPen(iColorBorder, iWidth);
                m_canvas.DrawPath(path, m_penDrawing);
            }
        }
        public void FillAreaSelected(List<XYZPoint> lstPoints)
        {
            // The same closed path, handed to the overlay for highlighting.
            m_CADTmpLayer.DrawFillArea(CreatePath(lstPoints));
        }

        /// <summary>
        /// Shades a triangle with its fill colour scaled by dIntensity, then strokes it. Delete
        /// mode uses index 255 for pen and fill at full intensity. The triangle is skipped when its
        /// screen bounding box lies wholly outside the control.
        /// </summary>
        public bool FillTriangle(XYZPoint p1, XYZPoint p2, XYZPoint p3,
            DrawingMode mode, short iPenColor, short iWidth, short iFillColor, float dIntensity)
        {
            if (mode == DrawingMode.cdmDelete)
            {
                iPenColor = 255;
                iFillColor = 255;
                dIntensity = 1;
            }
            else if (mode == DrawingMode.cdmSelected)
            {
                iWidth *= 2;
            }
            if (m_bCalcExtension)
            {
                if (mode != DrawingMode.cdmNormalNoCalcExt)
                {
                    SetDrawingExtension(p1.X, p1.Y, p1.Z.Value);
                    SetDrawingExtension(p2.X, p2.Y, p2.Z.Value);
                    SetDrawingExtension(p3.X, p3.Y, p3.Z.Value);
                }
                return true;
            }
            if (mode == DrawingMode.cdmNormalNoCalcExt)
            {
                mode = DrawingMode.cdmNormal;
            }
            Int32[] p = new Int32[6];
            Drawing2Screen(p1.X, p1.Y, p1.Z.Value, out p[0], out p[1]);
            Drawing2Screen(p2.X, p2.Y, p2.Z.Value, out p[2], out p[3]);
            Drawing2Screen(p3.X, p3.Y, p3.Z.Value, out p[4], out p[5]);
            // l and t hold the smallest and largest screen X, and r and b the smallest and largest
            // Y.
            Int32 l = Math.Min(p[0], p[2]);
            l = Math.Min(l, p[4]);
            Int32 r = Math.Min(p[1], p[3]);
            r = Math.Min(r, p[5]);
            Int32 t = Math.Max(p[0], p[2]);
            t = Math.Max(t, p[4]);
            Int32 b = Math.Max(p[1], p[3]);
            b = Math.Max(b, p[5]);
            if (t < 0 || l > m_rectControl.Width() || b < 0 || r > m_rectControl.Height())
            {
                return false;
            }
            Android.Graphics.Path path = new Android.Graphics.Path();
            path.MoveTo(p[0], p[1]);
            path.LineTo(p[2], p[3]);
            path.LineTo(p[4], p[5]);
            path.Close();
            // CalcColor returns an opaque RGB value that SetPenFillBasic applies at alpha 255.
            SetPenFillBasic(CalcColor(CADColors[iFillColor], dIntensity), 255);
            m_canvas.DrawPath(path, m_penDrawingFill);
            SetPen(iPenColor, iWidth);
            m_canvas.DrawPath(path, m_penDrawing);
            return true;
        }
        /// <summary>
        /// Scales each RGB channel and drops alpha: R 200, G 100, B 50 at intensity 0.5 becomes
        /// 100, 50, 25. Intensity is expected between 0 and 1, as a channel above 255 makes
        /// FromArgb throw.
        /// </summary>
        private Int32 CalcColor(Int32 iColor, float dIntensity)
        {
            System.Drawing.Color color = System.Drawing.Color.FromArgb(iColor);
            Int32 iR = (Int32)(color.R * dIntensity);
            Int32 iG = (Int32)(color.G * dIntensity);
            Int32 iB = (Int32)(color.B * dIntensity);
            return System.Drawing.Color.FromArgb(iR, iG, iB).ToArgb();
        }
        #endregion

        #region Paint
        /// <summary>
        /// Lays the dash pattern along one clipped screen segment, walking from iX1, iY1 along dU,
        /// dV for dZ pixels, the values Maths.Versore returns. Each step takes the next element
        /// scaled by dLTScale and the view scale. At scale 1 with pattern 30, 20, -10 and a 75 px
        /// segment it draws 0..20, 30..50 and 60..75, leaving 5 px of dash for the next segment.
        /// </summary>
        private void DrawLinetype(Int32 iX1, Int32 iY1, Int32 iX2, Int32 iY2, short iColor, short iWidth, double dLTScale, DrawingMode mode)
        {
            double dU, dV, dX, dY, dZ;
            Maths.Versore(iX1, iY1, iX2, iY2, out dU, out dV, out dX, out dY, out dZ);

            double dDeltaDelta;
            // After hidden segments the phase is restored: the remainder of the accumulated length
            // over the repeat length is walked back before the start, so the pattern restarts on a
            // multiple of the repeat. With 80 px accumulated and a repeat of 30, the start moves
            // 20 px back and the length grows by 20.
            if (dLTProgLength < 0)
            {
                dLTProgLength = -dLTProgLength;

                double dLP = dLTScale * Math.Abs(m_viewParameters.dScale) * m_patternLineType[0];

                if (dLP > 0)
                {
                    dDeltaDelta = dLTProgLength - (Int32)(dLTProgLength / dLP) * dLP;
                }
                else
                {
                    dDeltaDelta = 1;
                }
                iX1 = (Int32)(iX1 - Math.Abs(dDeltaDelta) * dU);
                iY1 = (Int32)(iY1 - Math.Abs(dDeltaDelta) * dV);

                dZ += Math.Abs(dDeltaDelta);
                dRemainTLine = 0;
                iLoopTLine = -1;
            }

            Int32 iXp = iX1;
            Int32 iYp = iY1;
            Int32 iXc;
            Int32 iYc;
            double dLCumulated = 0;
            do
            {
                // Advances to the next element, wrapping to the first dash when the next is
                // LT_NOT_DEFINED or past the array; iLoopTLine + 1 is the element read, since
                // element 0 is the repeat length.
                iLoopTLine = (iLoopTLine + 1) % LT_MAX_PATTERN;
                if (iLoopTLine + 1 >= LT_MAX_PATTERN ||
                    m_patternLineType[iLoopTLine + 1] == LT_NOT_DEFINED)
                {
                    iLoopTLine = 0;
                }

                dDeltaDelta = m_patternLineType[iLoopTLine + 1] * dLTScale * Math.Abs(m_viewParameters.dScale);
                // A dash cut at the end of the previous segment finishes first, taking the sign of
                // the current element.
                if (dRemainTLine != 0)
                {//Delta da usare è avanzata dal precedente disegno
                    dDeltaDelta = dRemainTLine * Math.Sign(dDeltaDelta);
                    dRemainTLine = 0;
                }

                // An element that overruns the segment is cut to fit, its rest is kept, and
                // iLoopTLine steps back so the same element resumes on the next segment.
                if (dLCumulated + Math.Abs(dDeltaDelta) > dZ)
                {//è + lungo del segmento che va disegnato
                    double dLRim = dZ - dLCumulated;
                    dRemainTLine = Math.Abs(dDeltaDelta) - dLRim;
                    dDeltaDelta = dLRim * Math.Sign(dDeltaDelta);
                    iLoopTLine--;
                }
                dLCumulated += Math.Abs(dDeltaDelta);


                if (dDeltaDelta != 0)
                {

                    iXc = (Int32)(iX1 + Math.Abs(dLCumulated) * dU);
                    iYc = (Int32)(iY1 + Math.Abs(dLCumulated) * dV);
                    if (dDeltaDelta > 0)
                    {//disegno
                        DrawLineScreen(iXp, iYp, iXc, iYc, iColor, iWidth);
                    }

                    iXp = iXc;
                    iYp = iYc;
                }
                else
                {
                    // A zero element draws a 1 px diagonal dot at the current point.
                    DrawLineScreen(iXp, iYp, iXp + 1, iYp + 1, iColor, iWidth);
                }
            } while (dLCumulated < dZ);
            // The total grows by this segment's length so a later hidden segment can compute the
            // phase.
            dLTProgLength += dZ;
        }

        #endregion
        #region Colors
        /// <summary>
        /// Applies colour index and width to m_penDrawing unless they equal the cached pair.
        /// Palette values carry no alpha, so it is set to 255. Stroke width is iWidth *
        /// m_iBasicLineWidth * m_iLineWidthFactor: width 2 on a tablet with factor 1 gives 4 px. An
        /// index outside CADColors throws inside the try and leaves pen and cache unchanged.
        /// </summary>
        internal void SetPen(short iColor, short iWidth)
        {
            if (m_bUniqueColor)
            {
                iColor = m_iUniqueColor;
            }
            if (iColor != m_iLastColor || iWidth != m_iLastWidth)
            {
                try
                {
                    m_penDrawing.Color = new Android.Graphics.Color(CADColors[iColor]);
                    m_penDrawing.Alpha = 255;
                    m_penDrawing.StrokeWidth = (float)(iWidth * m_iBasicLineWidth * m_iLineWidthFactor); 
                    m_iLastColor = iColor;
                    m_iLastWidth = iWidth;
                }
                catch { }
            }
        }
        /// <summary>
        /// Fill colour from the palette with an explicit alpha; not cached, and the unique colour
        /// does not apply.
        /// </summary>
        private void SetPenFill(short iColor, Int32 iAlpha)
        {
            try
            {
                m_penDrawingFill.Color = new Android.Graphics.Color(CADColors[iColor]);
                m_penDrawingFill.Alpha = iAlpha;
            }
            catch { }
        }
        /// <summary>
        /// Same as SetPenFill but with a ready ARGB value instead of a palette index.
        /// </summary>
        private void SetPenFillBasic(Int32 iColor, Int32 iAlpha)
        {
            try
            {
                m_penDrawingFill.Color = new Android.Graphics.Color(iColor);
                m_penDrawingFill.Alpha = iAlpha;
            }
            catch { }
        }
        /// <summary>
        /// Copy of SetPen for the stroke-font text pen, with its own cache.
        /// </summary>
        private void SetTextPen(short iColor, short iWidth)
        {
            if (m_bUniqueColor)
            {
                iColor = m_iUniqueColor;
            }
            if (iColor != m_iLastTextColor || iWidth != m_iLastTextWidth)
            {
                try
                {
                    m_penDrawingText.Color = new Android.Graphics.Color(CADColors[iColor]);
                    m_penDrawingText.Alpha = 255;
                    m_penDrawingText.StrokeWidth = (float)(iWidth * m_iBasicLineWidth * m_iLineWidthFactor); 
                    m_iLastTextColor = iColor;
                    m_iLastTextWidth = iWidth;
                }
                catch { }
            }
        }
        #endregion
        #region draw on screen
        public void DrawLineScreen(Int32 iX1, Int32 iY1, Int32 iX2, Int32 iY2,
            short iColor, short iWidth)
        {
            SetPen(iColor, iWidth);
            m_canvas.DrawLine(iX1, iY1, iX2, iY2, m_penDrawing);
        }

        /// <summary>
        /// Canvas.DrawLines reads four floats per separate segment, x1, y1, x2, y2, so vPoints
        /// holds endpoint pairs rather than a connected polyline.
        /// </summary>
        public void DrawPolylineScreen(float[] vPoints, Int32 iCount, short iColor, short iWidth)
        {
            SetPen(iColor, iWidth);
            m_canvas.DrawLines(vPoints, 0, vPoints.Length, m_penDrawing);
        }
        private Android.Graphics.Path m_currentPath;
        /// <summary>
        /// Returns the one shared path after emptying it, so a caller must finish with it before
        /// the next call.
        /// </summary>
        public Android.Graphics.Path GetCurrentPath()
        {
            m_currentPath.Reset();
            return m_currentPath; 
        }
        public void DrawPolylineScreen(Android.Graphics.Path path, short iColor, short iWidth)
        {
            SetPen(iColor, iWidth);
            m_canvas.DrawPath(path, m_penDrawing);
        }
        /// <summary>
        /// Fills at alpha 100 of 255, like circle fills.
        /// </summary>
        public void DrawFillPolylineScreen(Android.Graphics.Path path, short iColorFill, short iWidth)
        {
            SetPenFill(iColorFill, 100);
            m_canvas.DrawPath(path, m_penDrawingFill);
        }
        /// <summary>
        /// The erase stroke is four times the given width times the factor; DrawLine has already
        /// doubled the width in delete mode.
        /// </summary>
        private void DeleteLineScreen(Int32 iX1, Int32 iY1, Int32 iX2, Int32 iY2, short iWidth)
        {
            m_penDelete.StrokeWidth = iWidth * 2 * m_iLineWidthFactor * 2;

            m_canvas.DrawLine(iX1, iY1, iX2, iY2, m_penDelete);
        }
        private void DrawCircleScreen(float dXc, float dYc, float dR, 
            short iColor, short iWidth)
        {
            SetPen(iColor, iWidth);
            m_canvas.DrawCircle(dXc, dYc, dR, m_penDrawing);
        }
        private void DrawFillCircleScreen(float dXc, float dYc, float dR, short iColorFill)
        {
            SetPenFill(iColorFill, 100);
            m_canvas.DrawCircle(dXc, dYc, dR, m_penDrawingFill);
        }
        private void DeleteCircleScreen(float dXc, float dYc, float dR, short iWidth)
        {
            m_penDelete.StrokeWidth = iWidth * 2 * m_iLineWidthFactor * 2;
            m_canvas.DrawCircle(dXc, dYc, dR, m_penDelete);
        }
        /// <summary>
        /// Converts radians to degrees; Canvas.DrawArc reads its third argument as a sweep, so
        /// dEndAng is used as the sweep angle.
        /// </summary>
        private void DrawArcScreen(float dXc, float dYc, float dR, float dStartAng, float dEndAng,
            short iColor, short iWidth)
        {
            SetPen(iColor, iWidth);
            m_canvas.DrawArc(
                new Android.Graphics.RectF(dXc - dR, dYc - dR, dXc + dR, dYc + dR),
                (float)((dStartAng * 180) / (Math.PI)),
                (float)((dEndAng * 180) / (Math.PI)),
                false, m_penDrawing);
        }
        private void DeleteArcScreen(float dXc, float dYc, float dR, float dStartAng, float dEndAng,
            short iWidth)
        {
            m_penDelete.StrokeWidth = iWidth * 2 * m_iLineWidthFactor * 2; 

            m_canvas.DrawArc(
                new Android.Graphics.RectF(dXc - dR, dYc - dR, dXc + dR, dYc + dR),
                (float)((dStartAng * 180) / (Math.PI)),
                (float)((dEndAng * 180) / (Math.PI)),
                false, m_penDelete);
        }
        #endregion

        #region DrawText
        /// <summary>
        /// Disegno di un testo
        /// </summary>
        public bool DrawText(string sText, double dX, double dY, double dZ, double dHeight, 
            double dWidth, double dAngle, 
            short iColor, short iLinetype, short iWidth, float dLTScale, DrawingMode mode)
        {
            // Far corner of the text box: string length times character width along dAngle, plus
            // dHeight at right angles. For 4 characters of width 1 and height 2 at angle 0 from 0,
            // 0 it is 4, 2. An extent pass records this corner and the start.
            double dEndX = dX + sText.Length * Math.Cos(dAngle) * dWidth - dHeight * Math.Sin(dAngle);
            double dEndY = dY + sText.Length * Math.Sin(dAngle) * dWidth + dHeight * Math.Cos(dAngle);
            if (m_bCalcExtension)
            {
                if (mode != DrawingMode.cdmNormalNoCalcExt)
                {
                    SetDrawingExtension(dX, dY, dZ);
                    SetDrawingExtension(dEndX, dEndY, dZ);
                }
                return true;
            }
            if (mode == DrawingMode.cdmNormalNoCalcExt)
            {
                mode = DrawingMode.cdmNormal;
            }

            Int32 iX, iY;
            Drawing2Screen(dX, dY, dZ, out iX, out iY);

            Int32 iX1;
            Int32 iY1;
            Drawing2Screen(dEndX, dEndY, dZ, out iX1, out iY1);
            Int32 l, t, b, iMinY;
            // The box spanned by both corners must overlap the control; l and t hold the larger
            // and smaller screen X.
            if (iX > iX1)
            {
                l = iX;
                t = iX1;
            }
            else
            {
                l = iX1;
                t = iX;
            }

            if (iY > iY1)
            {
                b = iY;
                iMinY = iY1;
            }
            else
            {
                b = iY1;
                iMinY = iY;
            }

            if (l >= 0 && t <= this.m_rectControl.Width() && iMinY <= this.m_rectControl.Height() && b >= 0)
            {
                // Text lower than 5 dp on screen is replaced by a width-1 line along the baseline.
                if (dHeight * Math.Abs(this.m_viewParameters.dScale) < DpToPixel(5))
                {
                    dEndX = dX + sText.Length * Math.Cos(dAngle) * dWidth;
                    dEndY = dY + sText.Length * Math.Sin(dAngle) * dWidth;
                    DrawLine(dX, dY, dZ, dEndX, dEndY, dZ, iColor, iLinetype, 1, 1, mode);
                }
                else
                {
                    if (mode == DrawingMode.cdmDelete)
                    {
                        iColor = 255;
                        iWidth *= 2;
                    }
                    else if (mode == DrawingMode.cdmSelected)
                    {
                        iWidth *= 2;
                    }
                    // SetPen sets the colour and width that fontOnFontDrawLine reads for each
                    // glyph stroke.
                    SetPen(iColor, iWidth);
                    m_fontMain.DrawText(sText, dX, dY, dZ, dHeight, dWidth, dAngle);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Receives each glyph stroke in drawing coordinates from the font, projects it with Z 0
        /// and paints it with the colour and width last passed to SetPen.
        /// </summary>
        private void fontOnFontDrawLine(Double dX1, Double dY1, Double dX2, Double dY2)
        {
            Int32 iX1;
            Int32 iY1;
            Drawing2Screen(dX1,dY1, 0, out iX1, out iY1);
            Int32 iX2;
            Int32 iY2;
            Drawing2Screen(dX2, dY2, 0, out iX2, out iY2);
            DrawTextLineScreen(iX1, iY1, iX2, iY2, m_iLastColor, m_iLastWidth);
        }

        private void DrawTextLineScreen(Int32 iX1, Int32 iY1, Int32 iX2, Int32 iY2, 
            short iColor, short iWidth)
        {
            SetTextPen(iColor, iWidth);
            m_canvas.DrawLine(iX1, iY1, iX2, iY2, m_penDrawingText);
        }
        #endregion
        #region view functions
        /// <summary>
        /// Shows the given window plus a tenth of its size on each side, and regenerates.
        /// </summary>
        public void ZoomWindow(double dX1, double dY1, double dX2, double dY2)
        {
            this.SetCurrentView(dX1, dY1, 0, dX2, dY2, 0, true, true);
        }

        /// <summary>
        /// Shows the drag prompt and arms the next drag as a zoom window.
        /// </summary>
        private void ZoomWindowWaitFirstPoint()
        {
            MIRITIA.Core.Toast.MakeText(this.m_context, strList[0], ToastLength.Long).Show();
            m_cmdStatus = CommandStatus.WindowsArea;
        }
        /// <summary>
        /// Cancels a pending zoom window with a notice; other commands are left alone.
        /// </summary>
        private void ResetWindowCommand()
        {
            if (m_cmdStatus == CommandStatus.WindowsArea)
            {
                m_cmdStatus = CommandStatus.None;
                MIRITIA.Core.Toast.MakeText(this.m_context, strList[1], ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Redraws from the cached bitmap without regeneration; does nothing before the first
        /// regeneration.
        /// </summary>
        public void Repaint()
        {
            if (m_bmpCanvas != null)
            {
                m_repaintMode = RepaintMode.Repaint;
                m_pRepaintPos.X = 0;
                m_pRepaintPos.Y = 0;
                m_CADViewer.Invalidate();
            }
        }

        /// <summary>
        /// Requests a full redraw. The overlay and position history are cleared, since their screen
        /// positions no longer fit the new view.
        /// </summary>
        public void Regen()
        {
            ResetCurrPos();

            m_repaintMode = RepaintMode.Regen;
            m_CADViewer.Invalidate();

            if (m_CADTmpLayer != null)
            {
                m_CADTmpLayer.Clear();
            }
        }
        /// <summary>
        /// Ridisegno con zoom su area nota.
        /// </summary>
        public void ZoomAll(bool bCalcExtension)
        {
            try
            {
                // An extent pass runs OnRegenDrawing with m_bCalcExtension set, so the host's
                // Draw* calls only grow m_rectDrawingExt; without it the stored extents are
                // reused, or computed if there are none.
                if (bCalcExtension)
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
                        OnRegenDrawing.Invoke(this, null);
                    }
                }
                // Recorded so a first draw after layout fits the extents as well.
                m_bPrevZoomAll = true;
                CalcViewParameters(true, true);
                // Counts all points, not only visible ones, for a view of the whole drawing.
                CheckPointHR(false);
                this.Regen();
            }
            catch (System.Exception ex)
            {
                global::Android.Util.Log.Debug("CAD REGEN", ex.Message);
            }
            finally
            {
                // Cleared even on failure, so later Draw* calls paint again.
                m_bCalcExtension = false;
            }
        }
        /// <summary>
        /// ridisegno con scala x e y invariata, zoom al centro
        /// </summary>
        /// <param name="dScale"></param>
        public void ZoomScale(double dScale)
        {
            // Scales the visible window about its centre: X from 0 to 100 with 0.75 becomes 12.5
            // to 87.5, a zoom in. The plus and minus buttons use 0.75 and 1.25.
            RectangleD rectView = this.GetCurrentView();
            double dW = (rectView.X2 - rectView.X1) * dScale;
            double dH = (rectView.Y2 - rectView.Y1) * dScale;
            double dMidX = (rectView.X1 + rectView.X2) / 2;
            double dMidY = (rectView.Y1 + rectView.Y2) / 2;
            this.SetCurrentView(dMidX - dW / 2, dMidY - dH / 2, 0, dMidX + dW / 2, dMidY + dH / 2, 0, false, true);
        }
        /// <summary>
        /// ridisegno con scala x e y invariata, zoom anche sul punto dX1, dY1
        /// </summary>
        /// <param name="dScale"></param>
        public void ZoomScale(double dX1, double dY1, double dScale)
        {
            // Scales the window so the drawing point dX1, dY1 keeps its screen position. With X
            // from 0 to 100, point 80 and scale 0.5: width 50 centred on 80 gives 55 to 105, then
            // the shift (80 - 50) * 0.5 = 15 gives 40 to 90, where 80 still sits at 80% of the
            // width.
            RectangleD rectView = this.GetCurrentView();
            double dMidX = (rectView.X1 + rectView.X2) / 2;
            double dMidY = (rectView.Y1 + rectView.Y2) / 2;
            double dW = (rectView.X2 - rectView.X1) * dScale;
            double dH = (rectView.Y2 - rectView.Y1) * dScale;
            rectView.X1 = dX1 - dW / 2.0;
            rectView.Y1 = dY1 - dH / 2.0;
            rectView.X2 = dX1 + dW / 2.0;
            rectView.Y2 = dY1 + dH / 2.0;
            rectView.X1 = rectView.X1 - (dX1 - dMidX) * dScale;
            rectView.Y1 = rectView.Y1 - (dY1 - dMidY) * dScale;
            rectView.X2 = rectView.X2 - (dX1 - dMidX) * dScale;
            rectView.Y2 = rectView.Y2 - (dY1 - dMidY) * dScale;

            this.SetCurrentView(rectView, false, true);
        }
        /// <summary>
        /// per movimenti tipo drag
        /// </summary>
        private void PanView(Int32 iX, Int32 iY)
        {
            // Only requests a shifted blit; TouchActionUp commits the new view.
            if (m_bmpCanvas != null)
            {
                m_repaintMode = RepaintMode.Repaint;
                m_pRepaintPos.X = iX;
                m_pRepaintPos.Y = iY;
                m_CADViewer.Invalidate();
            }
        }

        private void ScaleView(Int32 iX, Int32 iY)
        {
            // Requests a scaled blit of the cached bitmap using the factor and focus already
            // stored.
            if (m_bmpCanvas != null)
            {
                m_repaintMode = RepaintMode.RepaintScale;
                m_pRepaintPos.X = 0;
                m_pRepaintPos.Y = 0;
                m_CADViewer.Invalidate();
            }
        }

        /// <summary>
        /// Without bCalcBitmap returns the cached bitmap of the last regeneration. With it, the
        /// view is fitted to the extents and the host draws synchronously into a new white bitmap,
        /// which replaces m_bmpCanvas and is returned, so the caller shares the control's own
        /// bitmap.
        /// </summary>
        public Bitmap GetCurrentViewAsBitmap(bool bCalcBitmap = false)
        {
            if (bCalcBitmap)
            {
                m_bPrevZoomAll = true;
                CalcViewParameters(true, true);
                CheckPointHR(false);
                if (OnRegenDrawing != null)
                {
                    m_bmpCanvas = Bitmap.CreateBitmap(m_rectControl.Width(), m_rectControl.Height(), Bitmap.Config.Argb8888);
                    m_bmpCanvas.HasAlpha = true;
                    m_bmpCanvas.EraseColor(Color.Argb(255, 255, 255, 255));
                    m_canvas = new Canvas(m_bmpCanvas);
                    OnRegenDrawing.Invoke(this, null);
                    Rect src = new Rect(0, 0, m_bmpCanvas.Width, m_bmpCanvas.Height);
                    Rect dst = new Rect((int)(m_pZoomFocus.X * (1 - m_dZoomScaleFactor)),
                                    (int)(m_pZoomFocus.Y * (1 - m_dZoomScaleFactor)),
                                    (int)(m_pZoomFocus.X * (1 - m_dZoomScaleFactor) + m_bmpCanvas.Width * m_dZoomScaleFactor),
                                    (int)(m_pZoomFocus.Y * (1 - m_dZoomScaleFactor) + m_bmpCanvas.Height * m_dZoomScaleFactor));
                    m_canvas.DrawBitmap(m_bmpCanvas, src, dst, m_penDelete);
                }
            }
            return m_bmpCanvas;

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the message table once per process, from ProcLanguageLoadStrings when set, else
        /// with English defaults for the four indices the prompts use.
        /// </summary>
        public static void SetStrings()
        {
            if (XCAD.strList == null)
            {
                if (XCAD.ProcLanguageLoadStrings != null)
                {
                    XCAD.strList = XCAD.ProcLanguageLoadStrings();
                }
                else
                {
                    XCAD.strList = new string[4];
                    XCAD.strList[0] = "Drag a window area.";
                    XCAD.strList[1] = "Zoom window canceled.";
                    XCAD.strList[2] = "Selection canceled.";
                    XCAD.strList[3] = "Drag a selection area.";
                }
            }
        }

        /// <summary>
        /// The DEMO mark is painted right after the background, so the drawing goes over it.
        /// </summary>
        private void Clear()
        {
            this.m_canvas.DrawRect(new Android.Graphics.RectF(m_rectControl), m_pntBackground);
            DrawDEMO();
            this.m_canvasSmartLabel.DrawRect(new Android.Graphics.RectF(m_rectControl), m_pntBackground);
        }

        /// <summary>
        /// Text height is a quarter of the canvas width, centred by its measured bounds.
        /// </summary>
        private void DrawDEMO()
        {
            if (m_bDEMO)
            {
                this.m_paintDEMO.TextSize = (Int32)(this.m_canvas.Width / 4);
                Rect rectTest = new Rect();
                m_paintDEMO.GetTextBounds("DEMO", 0, 4, rectTest);
                this.m_canvas.DrawText("DEMO",
                    (Int32)(m_canvas.Width / 2 - rectTest.Width() / 2),
                    (Int32)(m_canvas.Height / 2 + rectTest.Height() / 2),
                    m_paintDEMO);
            }
        }

        /// <summary>
        /// Creates every paint; m_penDrawing gets anti-aliasing and a grey 1 px shadow when
        /// high-quality drawing is on, which HQDrawing can later toggle.
        /// </summary>
        private void SetPaints()
        {
            //paint text black
            m_textBlack = new Paint();
            m_textBlack.SetStyle(Paint.Style.FillAndStroke);
            m_textBlack.TextSize = (float)Resources.GetDimensionPixelSize(Resource.Dimension.cad_text_height);
            m_textBlack.FakeBoldText = true;
            m_textBlack.Color = Android.Graphics.Color.Black;
            m_textWhite = new Paint();
            m_textWhite.SetStyle(Paint.Style.FillAndStroke);
            m_textWhite.TextSize = (float)Resources.GetDimensionPixelSize(Resource.Dimension.cad_text_height);
            m_textWhite.FakeBoldText = true;
            m_textWhite.Color = Android.Graphics.Color.White;
            //paint box black
            m_penBlack = new Paint();
            m_penBlack.SetStyle(Paint.Style.Stroke);
            m_penBlack.Color = Android.Graphics.Color.Black;
            //paint box solid black
            m_solidBlack = new Paint();
            m_solidBlack.SetStyle(Paint.Style.FillAndStroke);
            m_solidBlack.Color = Android.Graphics.Color.Black;
            //paint box solid green
            m_solidGreen = new Paint();
            m_solidGreen.SetStyle(Paint.Style.FillAndStroke);
            m_solidGreen.Color = Android.Graphics.Color.DarkGreen;
            //paint drawing
            m_penDrawing = new Paint();
            m_penDrawing.SetStyle(Paint.Style.Stroke);
            m_penDrawing.Color = Android.Graphics.Color.Black;
            if (m_bHQDrawing)
            {
                m_penDrawing.Alpha = 255;
                m_penDrawing.AntiAlias = true;
                m_penDrawing.SetShadowLayer(1f, 1f, 1f, Android.Graphics.Color.Gray);
            }
            m_penDrawingFill = new Paint();
            m_penDrawingFill.SetStyle(Paint.Style.Fill);
            m_penDrawingFill.Color = Android.Graphics.Color.Red;
            m_penDrawingText = new Paint();
            m_penDrawingText.SetStyle(Paint.Style.Stroke);
            m_penDrawingText.Color = Android.Graphics.Color.Black;
            m_penDrawingText.Alpha = 255;

            m_pntBackground = new Paint();
            m_pntBackground.SetStyle(Paint.Style.Fill);
            m_pntBackground.Color = Android.Graphics.Color.White;

            m_penDelete = new Paint();
            m_penDelete.SetStyle(Paint.Style.Stroke);
            m_penDelete.Color = Android.Graphics.Color.White;
            m_penDelete.Alpha = 255;
            m_penDelete.AntiAlias = true;

            m_penRaster = new Paint();
            m_penRaster.Alpha = 255;
            m_penRaster.AntiAlias = true;
        }
        /// <summary>
        /// aggiunta di un punto selezionato
        /// </summary>
        private void AddClickPoint(bool bClicked, Int32 iX, Int32 iY)
        {
            // Shifts the previous touch-down into slot 1 and writes the new one into slot 0.
            m_clickedPoints[1] = m_clickedPoints[0];
            m_clickedPoints[0].bClicked = bClicked;
            m_clickedPoints[0].X = iX;
            m_clickedPoints[0].Y = iY;
        }
        /// <summary>
        /// Draws a two-part bar, solid then hollow, each a round length near 15% of the control
        /// width, labelled with their total. At 1000 px and 2 px per unit in metres, 150 px is 75
        /// m; values over 10 round down to tens, so each part is 70 m, 140 px, and the label reads
        /// 140 m. Values up to 0.1 round to thousandths with three decimals.
        /// </summary>
        private void DrawScaleBar(Canvas canvas)
        {
            if (m_bDrawScaleBar)
            {
                Int32 iDigit = 0;
                double dUnits;
                // 15% of the control width in drawing units, then converted to the display unit.
                double dValScale = Pixel2Drawing((Int32)(m_rectControl.Width() * 0.15));
                if (m_distType == DistanceUnits.duFeet || m_distType == DistanceUnits.duUSFeet)
                {
                    dValScale = Maths.MeterToFeet(dValScale);
                }
                else if (m_distType == DistanceUnits.duFeetFractional || m_distType == DistanceUnits.duUSFeetFractional)
                {
                    dValScale = Maths.MeterToUSFeet(dValScale);
                }
                else if (m_distType == DistanceUnits.duMillimeters)
                {
                    dValScale = Maths.MeterToMillimeter(dValScale);
                }
                if (dValScale > 1000)
                {
                    dUnits = 1000.0;
                }
                else if (dValScale > 100)
                {
                    dUnits = 100.0;
                }
                else if (dValScale > 10)
                {
                    dUnits = 10.0;
                }
                else if (dValScale > 1)
                {
                    dUnits = 1.0;
                }
                else if (dValScale > 0.1)
                {
                    dUnits = 0.1;
                    iDigit = 1;
                }
                else
                {
                    dUnits = 0.001;
                    iDigit = 3;
                }
                // Rounded down to a whole number of units, then to the digits shown.
                dValScale = ((Int32)(dValScale / dUnits)) * dUnits;
                dValScale = Math.Round(dValScale, iDigit);
                // The bar sits right of the zoom-window button, so it needs the buttons laid out.
                int pScaleBarX = m_btnZoomWin.Right + DpToPixel(8);
                int pScaleBarY = m_rectControl.Bottom - DpToPixel(14);
                // The rounded value goes back into drawing units to size the bar in pixels.
                double dValScaleMt = dValScale;
                if (m_distType == DistanceUnits.duFeet || m_distType == DistanceUnits.duUSFeet)
                {
                    dValScaleMt = Maths.FeetToMeter(dValScale);
                }
                else if (m_distType == DistanceUnits.duFeetFractional || m_distType == DistanceUnits.duUSFeetFractional)
                {
                    dValScaleMt = Maths.USFeetToMeter(dValScale);
                }
                else if (m_distType == DistanceUnits.duInch)
                {
                    dValScaleMt = Maths.InchToMeter(dValScale);
                }
                else if (m_distType == DistanceUnits.duMillimeters)
                {
                    dValScaleMt = Maths.MillimeterToMeter(dValScale);
                }
                float iScaleBarWidth = Drawing2Pixel(dValScaleMt);
                canvas.DrawRect(pScaleBarX, pScaleBarY, pScaleBarX + iScaleBarWidth, (pScaleBarY + DpToPixel(10)), m_solidBlack);
                // The hollow part doubles the bar, so the label shows twice the rounded value.
                canvas.DrawRect(pScaleBarX + iScaleBarWidth, pScaleBarY, pScaleBarX + iScaleBarWidth * 2, (pScaleBarY + DpToPixel(9)), m_penBlack);
                String sValScale = Maths.DistanceToString(dValScaleMt * 2, this.m_distType, iDigit,true);
                canvas.DrawText(sValScale, pScaleBarX + iScaleBarWidth * 2 + DpToPixel(4), (pScaleBarY + DpToPixel(10)), m_textBlack);
            }
        }

        /// <summary>
        /// Truncates: 4 dp at density 1.5 is 6 px, 5 dp is 7.
        /// </summary>
        public int DpToPixel(float dp)
        {
            int px = (int)(dp * Resources.DisplayMetrics.Density);
            return px;
        }

        /// <summary>
        /// Detailed point drawing is chosen for at most 20 points, or when one drawing unit spans
        /// more than 50 px; without OnCountTopoPoints it stays off.
        /// </summary>
        private void CheckPointHR(bool bOnlyVisible)
        {
            if (this.OnCountTopoPoints != null)
            {
                Int32 iCount;
                this.OnCountTopoPoints(bOnlyVisible, out iCount);
                m_bPointHR = iCount <= 20 || Math.Abs(m_viewParameters.dScale) > 50;
            }
            else
            {
                m_bPointHR = false;
            }
        }

        /// <summary>
        /// Palette colour as opaque ARGB; the second overload takes the alpha.
        /// </summary>
        public static Int32 CADColor2ARGB(Int32 iColor)
        {
            Android.Graphics.Color aColor = new Android.Graphics.Color(CADColors[iColor]);
            aColor.A = 255;
            return aColor.ToArgb();
        }
        public static Int32 CADColor2ARGB(Int32 iColor, byte iAlpha)
        {
            Android.Graphics.Color aColor = new Android.Graphics.Color(CADColors[iColor]);
            aColor.A = iAlpha;
            return aColor.ToArgb();
        }
        /// <summary>
        /// Places zoom-all top left, plus top right, minus bottom right, window bottom left, close
        /// top centre, and the slider under the plus button, all invisible at first. Ids 98 and 99
        /// let other views anchor to zoom-all and plus. Each button also reports touches to OnTouch
        /// for its pressed image.
        /// </summary>
        private void AddZoomButtons(Context context)
        {
            int marginBtn = DpToPixel(4);
            m_btnZoomAll = new ImageView(context);
            RelativeLayout.LayoutParams lpZoomAll = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lpZoomAll.AddRule(LayoutRules.AlignParentLeft);
            lpZoomAll.AddRule(LayoutRules.AlignParentTop);
            lpZoomAll.SetMargins(marginBtn, marginBtn, 0, 0);
            m_btnZoomAll.LayoutParameters = lpZoomAll;
            m_btnZoomAll.SetImageResource(Resource.Drawable.ic_zoomAll);
            m_btnZoomAll.Click += btnZoomAllClick;
            m_btnZoomAll.SetOnTouchListener(this);
            m_btnZoomAll.Id = 98;
            m_btnZoomAll.Visibility = ViewStates.Invisible;
            this.AddView(m_btnZoomAll);

            m_btnZoomPlus = new ImageView(context);
            RelativeLayout.LayoutParams lpZoomPlus = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lpZoomPlus.AddRule(LayoutRules.AlignParentRight);
            lpZoomPlus.AddRule(LayoutRules.AlignParentTop);
            lpZoomPlus.SetMargins(0, marginBtn, marginBtn, 0);
            m_btnZoomPlus.LayoutParameters = lpZoomPlus;
            m_btnZoomPlus.SetImageResource(Resource.Drawable.ic_zoomPlus);
            m_btnZoomPlus.Click += btnZoomPlusClick;
            m_btnZoomPlus.SetOnTouchListener(this);
            m_btnZoomPlus.Id = 99;
            m_btnZoomPlus.Visibility = ViewStates.Invisible;
            this.AddView(m_btnZoomPlus);
            
            m_btnZoomMinus = new ImageView(context);
            RelativeLayout.LayoutParams lpZoomMinus = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lpZoomMinus.SetMargins(0, 0, marginBtn, marginBtn);
            lpZoomMinus.AddRule(LayoutRules.AlignParentRight);
            lpZoomMinus.AddRule(LayoutRules.AlignParentBottom);
            m_btnZoomMinus.LayoutParameters = lpZoomMinus;
            m_btnZoomMinus.SetImageResource(Resource.Drawable.ic_zoomMinus);
            m_btnZoomMinus.Click += btnZoomMinusClick;
            m_btnZoomMinus.SetOnTouchListener(this);
            m_btnZoomMinus.Visibility = ViewStates.Invisible;
            this.AddView(m_btnZoomMinus);
            
            m_btnZoomWin = new ImageView(context);
            RelativeLayout.LayoutParams lpZoomWin = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lpZoomWin.AddRule(LayoutRules.AlignParentLeft);
            lpZoomWin.AddRule(LayoutRules.AlignParentBottom);
            lpZoomWin.SetMargins(marginBtn, 0, 0, marginBtn);
            m_btnZoomWin.LayoutParameters = lpZoomWin;
            m_btnZoomWin.SetImageResource(Resource.Drawable.ic_zoomWin);
            m_btnZoomWin.Click += btnZoomWinClick;
            m_btnZoomWin.SetOnTouchListener(this);
            m_btnZoomWin.Visibility = ViewStates.Invisible;
            this.AddView(m_btnZoomWin);

            m_btnClose = new ImageView(context);
            RelativeLayout.LayoutParams lpClose = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lpClose.AddRule(LayoutRules.AlignParentTop);
            lpClose.AddRule(LayoutRules.CenterHorizontal);
            lpClose.SetMargins(0, marginBtn, 0, 0);
            m_btnClose.LayoutParameters = lpClose;
            m_btnClose.SetImageResource(Resource.Drawable.ic_cadClose);
            m_btnClose.Click += btnCloseClick;
            m_btnClose.SetOnTouchListener(this);
            m_btnClose.Visibility = ViewStates.Invisible;
            this.AddView(m_btnClose);

            m_seekZoom = new VerticalSeekBar(context);
            RelativeLayout.LayoutParams lpSeekZoom = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, this.DpToPixel(200));
            lpSeekZoom.AddRule(LayoutRules.AlignParentRight);
            lpSeekZoom.AddRule(LayoutRules.Below, m_btnZoomPlus.Id);
            lpSeekZoom.TopMargin = this.DpToPixel(10);
            lpSeekZoom.RightMargin = this.DpToPixel(10);
            m_seekZoom.LayoutParameters = lpSeekZoom;
            m_seekZoom.Progress = 50;
            m_seekZoom.ProgressChanged += seekZoomProgress;
            m_seekZoom.OnProgressComplete += seekZoomComplete;
            m_seekZoom.Visibility = ViewStates.Invisible;
            this.AddView(m_seekZoom);

            // The timer is built on the first ShowZoomButtons.
            m_tmZoomButtons = null;

        }

        /// <summary>
        /// Shows the buttons and restarts the five-second hide timer by disabling and re-enabling
        /// it; the slider is left as it is.
        /// </summary>
        public void ShowZoomButtons() 
        {
            if (m_tmZoomButtons == null)
            {
                m_tmZoomButtons = new System.Timers.Timer();
                m_tmZoomButtons.Enabled = false;
                m_tmZoomButtons.Interval = 5000.0;
                m_tmZoomButtons.Elapsed += new System.Timers.ElapsedEventHandler(tmZoomButtons_Tick);
            }
            if (m_tmZoomButtons.Enabled)
            {
                m_tmZoomButtons.Enabled = false;
            }
            if (m_btnZoomAll.Visibility == ViewStates.Invisible)
            {
                m_btnZoomAll.Visibility = ViewStates.Visible;
                m_btnZoomPlus.Visibility = ViewStates.Visible;
                m_btnZoomMinus.Visibility = ViewStates.Visible;
                m_btnZoomWin.Visibility = ViewStates.Visible;

                if (m_bCloseButton)
                {
                    m_btnClose.Visibility = ViewStates.Visible;
                }
                if (m_lstExtButtons != null)
                {
                    foreach (ImageView iv in m_lstExtButtons)
                    {
                        iv.Visibility = ViewStates.Visible;
                    }
                }
            }
            m_tmZoomButtons.Enabled = true;
            if (OnAutoZoomButtonVisible != null)
            {
                OnAutoZoomButtonVisible();
            }
        }
        /// <summary>
        /// Also hides the slider and raises OnAutoZoomButtonInvisible; a failure is only logged.
        /// </summary>
        public void HideZoomButtons() 
        {
            try
            {
                m_btnZoomAll.Visibility = ViewStates.Invisible;
                m_btnZoomWin.Visibility = ViewStates.Invisible;
                m_btnZoomPlus.Visibility = ViewStates.Invisible;
                m_btnZoomMinus.Visibility = ViewStates.Invisible;
                m_btnClose.Visibility = ViewStates.Invisible;
                m_seekZoom.Visibility = ViewStates.Invisible;
                if (m_lstExtButtons != null)
                {
                    foreach (ImageView iv in m_lstExtButtons)
                    {
                        iv.Visibility = ViewStates.Invisible;
                    }
                }

                if (OnAutoZoomButtonInvisible != null)
                {
                    OnAutoZoomButtonInvisible();
                }
            }
            catch
            {
				global::Android.Util.Log.Debug("XCAD", "XCAD - HideZoomButtons");
            }
        }

        /// <summary>
        /// Raises the zoom-window button iDelta dp above its default bottom margin.
        /// </summary>
        public void MoveZoomWinButtonUp(int iDelta)
        {
            int marginBtn = DpToPixel(4);
            int pixDelta = DpToPixel(iDelta);
            RelativeLayout.LayoutParams lpZoomWin = (RelativeLayout.LayoutParams)m_btnZoomWin.LayoutParameters;
            lpZoomWin.SetMargins(0, 0, marginBtn, marginBtn + pixDelta);
            this.m_btnZoomWin.LayoutParameters = lpZoomWin;
        }

        /// <summary>
        /// Raises the zoom-minus button iDelta dp above its default bottom margin.
        /// </summary>
        public void MoveZoomMinusButtonUp(int iDelta)
        {
            int marginBtn = DpToPixel(4);
            int pixDelta = DpToPixel(iDelta);
            RelativeLayout.LayoutParams lpZoomMinus = (RelativeLayout.LayoutParams)m_btnZoomMinus.LayoutParameters;
            lpZoomMinus.SetMargins(0, 0, marginBtn, marginBtn + pixDelta);
            this.m_btnZoomMinus.LayoutParameters = lpZoomMinus;
        }

        /// <summary>
        /// Raises both bottom buttons by iDelta dp; ResetZoomButtonsPos restores them.
        /// </summary>
        public void MoveZoomButtonsUp(int iDelta)
        {
            int marginBtn = DpToPixel(4);
            int pixDelta = DpToPixel(iDelta);
            RelativeLayout.LayoutParams lpZoomWin = (RelativeLayout.LayoutParams)m_btnZoomWin.LayoutParameters;
            lpZoomWin.SetMargins(marginBtn, 0, 0, marginBtn + pixDelta);
            this.m_btnZoomWin.LayoutParameters = lpZoomWin;
            RelativeLayout.LayoutParams lpZoomMinus = (RelativeLayout.LayoutParams)m_btnZoomMinus.LayoutParameters;
            lpZoomMinus.SetMargins(0, 0, marginBtn, marginBtn + pixDelta);
            this.m_btnZoomMinus.LayoutParameters = lpZoomMinus;

        }
        public void ResetZoomButtonsPos()
        {
            int marginBtn = DpToPixel(4);
            RelativeLayout.LayoutParams lpZoomWin = (RelativeLayout.LayoutParams)m_btnZoomWin.LayoutParameters;
            lpZoomWin.SetMargins(marginBtn, 0, 0, marginBtn);
            this.m_btnZoomWin.LayoutParameters = lpZoomWin;
            RelativeLayout.LayoutParams lpZoomMinus = (RelativeLayout.LayoutParams)m_btnZoomMinus.LayoutParameters;
            lpZoomMinus.SetMargins(0, 0, marginBtn, marginBtn);
            this.m_btnZoomMinus.LayoutParameters = lpZoomMinus;
        }

        /// <summary>
        /// Runs on a timer thread, so hiding is posted to the UI thread, which needs m_context to
        /// be an Activity. While m_bWaitingInput is set the timer keeps running and the buttons
        /// stay.
        /// </summary>
        private void tmZoomButtons_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!m_bWaitingInput)
            {
                m_tmZoomButtons.Enabled = false;
                ((Activity)m_context).RunOnUiThread(() => HideZoomButtons());
            }
        }

        /// <summary>
        /// Cancels a pending zoom window first, recomputes extents only when ZoomAllRecalcExtView
        /// was set, then clears that flag.
        /// </summary>
        private void btnZoomAllClick(object sender, EventArgs args)
        {
            if (this.Enabled)
            {
                ResetWindowCommand();
                this.ZoomAll(m_bZoomAllRecalcExtView);
                m_bZoomAllRecalcExtView = false;
                ShowZoomButtons();
            }
        }

        /// <summary>
        /// OnZoomPlus replaces the default step when handled.
        /// </summary>
        private void btnZoomPlusClick(object sender, EventArgs args)
        {
            if (this.Enabled)
            {
                ResetWindowCommand();
                if (this.OnZoomPlus != null)
                {
                    this.OnZoomPlus();
                }
                else
                {
                    ZoomScale(0.75);
                }
                ShowZoomButtons();
            }
        }

        private void btnZoomMinusClick(object sender, EventArgs args)
        {
            if (this.Enabled)
            {
                ResetWindowCommand();
                if (this.OnZoomMinus != null)
                {
                    this.OnZoomMinus();
                }
                else
                {
                    ZoomScale(1.25);
                }
                ShowZoomButtons();
            }
        }

        /// <summary>
        /// Arms the next drag as a zoom window.
        /// </summary>
        private void btnZoomWinClick(object sender, EventArgs args)
        {
            if (this.Enabled)
            {
                ZoomWindowWaitFirstPoint();
                ShowZoomButtons();
            }
        }

        /// <summary>
        /// m_bAbort ends any InputPoint or SelectObjects wait before OnClose runs.
        /// </summary>
        private void btnCloseClick(object sender, EventArgs args)
        {
            m_bAbort = true;
            if (this.OnClose != null)
            {
                OnClose(sender, args);
            }
        }
        /// <summary>
        /// Maps progress to a preview factor: 50 gives 1, above 50 it rises linearly to 10 at 100,
        /// below it falls to 0.1 at 0; 75 gives 5.5 and 25 gives 0.55.
        /// </summary>
        private void seekZoomProgress(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            if (this.Enabled)
            {
                if (e.Progress > 50)
                {
                    m_dZoomScaleFactor = (float)(((e.Progress - 50.0) / 50.0) * 9.0 + 1.0);
                }
                else if (e.Progress < 50)
                {
                    m_dZoomScaleFactor = (float)(e.Progress / 50.0 * 0.9 + 0.1);
                }
                else
                {
                    m_dZoomScaleFactor = 1;
                }
                // The slider reuses the pinch preview, with the focus fixed at the control centre.
                m_gestureMode = GestureMode.Zoom;
                m_pZoomFocus.X = m_rectControl.CenterX();
                m_pZoomFocus.Y = m_rectControl.CenterY();
                ScaleView(0, 0);
                ShowZoomButtons();
            }
        }

        /// <summary>
        /// Applies the factor about the control centre and returns the thumb to 50; the progress
        /// handler is detached meanwhile so the reset does not start a new preview.
        /// </summary>
        private void seekZoomComplete(object sender, EventArgs args)
        {
            if (this.Enabled)
            {
                double dZoomX, dZoomY, dZ;
                Screen2Drawing(m_rectControl.CenterX(), m_rectControl.CenterY(), out dZoomX, out dZoomY, out dZ);
                ZoomScale(dZoomX, dZoomY, 1 / m_dZoomScaleFactor);
                // The gesture ends here as on a touch-up, so the next touch on the map pans or
                // clicks.
                m_gestureMode = GestureMode.None;
                m_dZoomScaleFactor = 1.0F;
                m_seekZoom.ProgressChanged -= new EventHandler<SeekBar.ProgressChangedEventArgs>(seekZoomProgress);
                m_seekZoom.SetProgressAndThumb(50);
                m_seekZoom.ProgressChanged += seekZoomProgress;
            }
        }

        /// <summary>
        /// Swaps button images between pressed and normal; returning false lets the click handlers
        /// still run.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (this.Enabled)
            {
                if (v == m_btnZoomPlus)
                {
                    if (e.Action == MotionEventActions.Down)
                    {
                        m_btnZoomPlus.SetImageResource(Resource.Drawable.ic_zoomPlusPressed);
                    }
                    else if (e.Action == MotionEventActions.Up)
                    {
                        m_btnZoomPlus.SetImageResource(Resource.Drawable.ic_zoomPlus);
                    }
                }
                else if (v == m_btnZoomMinus)
                {
                    if (e.Action == MotionEventActions.Down)
                    {
                        m_btnZoomMinus.SetImageResource(Resource.Drawable.ic_zoomMinusPressed);
                    }
                    else if (e.Action == MotionEventActions.Up)
                    {
                        m_btnZoomMinus.SetImageResource(Resource.Drawable.ic_zoomMinus);
                    }
                }
                else if (v == m_btnZoomAll)
                {
                    if (e.Action == MotionEventActions.Down)
                    {
                        m_btnZoomAll.SetImageResource(Resource.Drawable.ic_zoomAllPressed);
                    }
                    else if (e.Action == MotionEventActions.Up)
                    {
                        m_btnZoomAll.SetImageResource(Resource.Drawable.ic_zoomAll);
                    }
                }
                else if (v == m_btnZoomWin)
                {
                    if (e.Action == MotionEventActions.Down)
                    {
                        m_btnZoomWin.SetImageResource(Resource.Drawable.ic_zoomWinPressed);
                    }
                    else if (e.Action == MotionEventActions.Up)
                    {
                        m_btnZoomWin.SetImageResource(Resource.Drawable.ic_zoomWin);
                    }
                }
                else if (v == m_btnClose)
                {
                    if (e.Action == MotionEventActions.Down)
                    {
                        m_btnClose.SetImageResource(Resource.Drawable.ic_cadClosePressed);
                    }
                    else if (e.Action == MotionEventActions.Up)
                    {
                        m_btnClose.SetImageResource(Resource.Drawable.ic_cadClose);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Aggiunta di un Pulsante alla vista di disegno.
        /// </summary>
        public ImageView AddExternalButton(int iResID, EventHandler btnClickEvent)
        {
            // Default placement: under the zoom-all button, aligned left.
            return AddExternalButton(iResID, btnClickEvent, LayoutRules.Below, -1);
        }
        public ImageView AddExternalButtonBelow(int iResID, EventHandler btnClickEvent, int iBelow)
        {
            return AddExternalButton(iResID, btnClickEvent, LayoutRules.Below, iBelow);
        }
        public ImageView AddExternalButtonRight(int iResID, EventHandler btnClickEvent, int iRight)
        {
            return AddExternalButton(iResID, btnClickEvent, LayoutRules.RightOf, iRight);
        }
        /// <summary>
        /// Adds a button anchored by rules to the view iBelow, or to the zoom-all button when
        /// iBelow is -1; Below rules also align it left. No Id is set here, so anchoring another
        /// button to it needs an Id from the caller. It joins m_lstExtButtons and shows and hides
        /// with the zoom buttons.
        /// </summary>
        public ImageView AddExternalButton(int iResID, EventHandler btnClickEvent, LayoutRules rules, int iBelow)
        {
            Int32 iTop = DpToPixel(4);
            ImageView btnZoom = new ImageView(m_context);
            RelativeLayout.LayoutParams lpZoom = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            if (rules == LayoutRules.Below)
            {
                lpZoom.AddRule(LayoutRules.AlignParentLeft);
            }
            if (iBelow == -1)
            {
                lpZoom.AddRule(rules, m_btnZoomAll.Id);
            }
            else
            {
                lpZoom.AddRule(rules, iBelow);
            }
            lpZoom.SetMargins(iTop, iTop, 0, 0);
            btnZoom.LayoutParameters = lpZoom;
            btnZoom.SetImageResource(iResID);
            btnZoom.Click += new EventHandler(btnClickEvent);
            this.AddView(btnZoom);
            if (m_lstExtButtons == null)
            {
                m_lstExtButtons = new List<ImageView>();
            }
            m_lstExtButtons.Add(btnZoom);
            return btnZoom;
        }


        #endregion
        #region recalc
        /// <summary>
        /// True during an extent pass, so host code inside OnRegenDrawing can tell measuring from
        /// painting.
        /// </summary>
        public bool CalculatingExtension
        {
            get { return m_bCalcExtension; }
        }
        /// <summary>
        /// Runs an extent pass: bounds reset to the inverted sentinel, then OnRegenDrawing with
        /// m_bCalcExtension set. Failures are swallowed and the flag is always cleared.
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
                    OnRegenDrawing.Invoke(this, null);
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
        /// Fits m_rectCurrentView, or the extents when bZoomExtent, into the control with an
        /// optional dp margin, taking the smaller axis scale and centring the other axis. For 1000
        /// by 500 px, a 10 px margin and 100 by 100 units: X gives 980 / 100 = 9.8, Y 480 / 100 =
        /// 4.8, so scale 4.8, iDeltaX (980 - 480) / 2 + 10 = 260 and iDeltaY 10.
        /// </summary>
        private void CalcViewParameters(bool bZoomExtent, bool bMargin)
        {
            if (this.MeasuredWidth > 0 && MeasuredHeight > 0)
            {
                m_rectControl.Right = this.MeasuredWidth;
                m_rectControl.Bottom = this.MeasuredHeight;
                if (bZoomExtent)
                {
                    Rectangle3D rectExt = this.GetDrawingExtension(false);
                    this.m_rectCurrentView.X1 = rectExt.X1;
                    this.m_rectCurrentView.Y1 = rectExt.Y1;
                    this.m_rectCurrentView.X2 = rectExt.X2;
                    this.m_rectCurrentView.Y2 = rectExt.Y2;
                }
                int iMarginScreen = 0;
                if (bMargin)
                {
                    iMarginScreen = this.DpToPixel(m_iBorderPixels);
                }
                double dDistDrawingX = m_rectCurrentView.X2 - m_rectCurrentView.X1;
                double dDistDrawingY = m_rectCurrentView.Y2 - m_rectCurrentView.Y1;
                // Axes under 0.001 units are degenerate: the other axis alone sets the scale, or
                // 100 units fill the width when both are.
                if (dDistDrawingX >= 0.001 && dDistDrawingY >= 0.001)
                {
                    double dScaleValueX =
                        (m_rectControl.Right - m_rectControl.Left - iMarginScreen * 2) / dDistDrawingX;
                    double dScaleValueY =
                        (m_rectControl.Bottom - m_rectControl.Top - iMarginScreen * 2) / (dDistDrawingY * m_iRatioXY);
                    if (dScaleValueX < dScaleValueY)
                    {
                        m_viewParameters.dScale = dScaleValueX;
                    }
                    else
                    {
                        m_viewParameters.dScale = dScaleValueY;
                    }
                }
                else if (dDistDrawingX >= 0.001 && dDistDrawingY < 0.001)
                {
                    m_viewParameters.dScale =
                        (m_rectControl.Right - m_rectControl.Left - iMarginScreen * 2) / dDistDrawingX;
                }
                else if (dDistDrawingX < 0.001 && dDistDrawingY >= 0.001)
                {
                    m_viewParameters.dScale =
                        (m_rectControl.Bottom - m_rectControl.Top - iMarginScreen * 2) / dDistDrawingY;
                }
                else
                {
                    m_viewParameters.dScale =
                        (m_rectControl.Right - m_rectControl.Left - iMarginScreen * 2) / 100;
                }
                // Orientation and XY ratio are applied after the fit; a negative scale mirrors the
                // projection, and the offsets follow so the window stays centred.
                m_viewParameters.dScale = m_viewParameters.dScale * m_dMapOrientation;
                m_viewParameters.dScaleY = m_viewParameters.dScale * this.m_iRatioXY;
                // The free space on each axis is split evenly, plus the margin.
                m_viewParameters.iDeltaX = (Int32)((((m_rectControl.Right - m_rectControl.Left - iMarginScreen * 2)
                    - (m_rectCurrentView.X2 - m_rectCurrentView.X1) * m_viewParameters.dScale) / 2.0) + iMarginScreen);
                m_viewParameters.iDeltaY = (Int32)((((m_rectControl.Bottom - m_rectControl.Top - iMarginScreen * 2)
                    - (m_rectCurrentView.Y2 - m_rectCurrentView.Y1) * m_viewParameters.dScaleY) / 2.0) + iMarginScreen);
            }
        }

        /// <summary>
        /// Returns the stored extents, running an extent pass first when none exist or bForceRecalc
        /// is set; if the pass found nothing, a box of ±10 is returned without being stored.
        /// </summary>
        public Rectangle3D GetDrawingExtension(bool bForceRecalc)
        {
            Rectangle3D rectRes = m_rectDrawingExt;
            if (rectRes.X1 == 100000000000 || bForceRecalc)
            {
                CalcExtension();
                rectRes = m_rectDrawingExt;
                if (rectRes.X1 == 100000000000)
                {
                    rectRes.X1 = -10;
                    rectRes.Y1 = -10;
                    rectRes.Z1 = -10;
                    rectRes.X2 = 10;
                    rectRes.Y2 = 10;
                    rectRes.Z2 = 10;
                }
            }
            return rectRes;
        }

        public void SetDrawingExtension(double dX, double dY, double dZ)
        {
            this.SetDrawingExtension(dX, dY, new XDouble(dZ, true));
        }
        /// <summary>
        /// Grows the extents to include the point; Z counts only when valid.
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
            if (dZ.IsValue)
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
        /// Inverse of Drawing2Screen. With X1 0, Y2 100, scale 2 and offsets 10, pixel 20, 30 gives
        /// X (20 - 10) / 2 = 5 and Y 100 - (30 - 10) / 2 = 90. Z is always 0.
        /// </summary>
        public void Screen2Drawing(Int32 iX, Int32 iY, out double dX, out double dY,out double dZ)
        {
            dX = (double)(iX - m_viewParameters.iDeltaX) / m_viewParameters.dScale + m_rectCurrentView.X1;
            dY = -((double)(iY - m_viewParameters.iDeltaY) / m_viewParameters.dScaleY - m_rectCurrentView.Y2);
            dZ = 0;
        }

        public void Drawing2Screen(double dX, double dY, double dZ, out Int32 iX, out Int32 iY)
        {
            this.Drawing2Screen(dX, dY, new XDouble(dZ, true), out iX, out iY);
        }
        /// <summary>
        /// Projects and truncates to whole pixels; Y counts down from the window's top edge Y2, so
        /// point 5, 90 from the Screen2Drawing example maps to 20, 30. Z is not used.
        /// </summary>
        public void Drawing2Screen(double dX, double dY, XDouble dZ, out Int32 iX, out Int32 iY)
        {
            iX = (Int32)((dX - m_rectCurrentView.X1) * m_viewParameters.dScale + m_viewParameters.iDeltaX);
            iY = (Int32)((m_rectCurrentView.Y2 - dY) * m_viewParameters.dScaleY + m_viewParameters.iDeltaY);
        }
        /// <summary>
        /// Length conversion with the absolute scale, so the orientation does not flip its sign;
        /// Drawing2Pixel is the truncating inverse, and the ScaleY variant uses the vertical scale.
        /// </summary>
        public double Pixel2Drawing(Int32 iPixel)
        {
            return ((Double)(iPixel)) / Math.Abs(m_viewParameters.dScale);
        }

        public Int32 Drawing2Pixel(double dVal)
        {
            return (Int32)(dVal * Math.Abs(m_viewParameters.dScale));
        }
        public Int32 Drawing2PixelScaleY(double dVal)
        {
            return (Int32)(dVal * Math.Abs(m_viewParameters.dScaleY));
        }
        /// <summary>
        /// Returns the window actually visible, derived from the control's corners, so it includes
        /// area added by aspect fitting and margins and can exceed m_rectCurrentView; the swaps
        /// keep X1, Y1 the smaller values under a mirrored orientation.
        /// </summary>
        public RectangleD GetCurrentView()
        {
            double dZ;
            RectangleD rResult = new RectangleD();
            // Screen top-left gives X1 and Y2, bottom-right X2 and Y1.
            this.Screen2Drawing(0, 0, out rResult.X1, out rResult.Y2, out dZ);
            this.Screen2Drawing(m_rectControl.Width(), m_rectControl.Height(), out rResult.X2, out rResult.Y1, out dZ);
            if (rResult.X1 > rResult.X2)
            {
                Common.Swap(ref rResult.X1, ref rResult.X2);
            }
            if (rResult.Y1 > rResult.Y2)
            {
                Common.Swap(ref rResult.Y1, ref rResult.Y2);
            }
            return rResult;
        }
        public void SetCurrentView(MIRITIA.Core.RectangleD rView, bool bAddMargin, bool bRegen)
        {
            SetCurrentView(rView.X1, rView.Y1, 0, rView.X2, rView.Y2, 0, bAddMargin, bRegen);
        }
        /// <summary>
        /// Sets the window from two corners in any order, optionally adding a tenth of its size per
        /// side: 0..100 by 0..50 becomes -10..110 by -5..55. A window under 0.001 units in both
        /// directions is refused and the previous one redrawn. Without bRegen the scale and offsets
        /// stay as they were until the next CalcViewParameters.
        /// </summary>
        public void SetCurrentView(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, bool bAddMargin, bool bRegen)
        {
            // Kept so a degenerate request can be undone.
            RectangleD RectView = m_rectCurrentView;
            m_rectCurrentView.X1 = Math.Min(dX1, dX2);
            m_rectCurrentView.Y1 = Math.Min(dY1, dY2);
            m_rectCurrentView.X2 = Math.Max(dX1, dX2);
            m_rectCurrentView.Y2 = Math.Max(dY1, dY2);
            if (bAddMargin)
            {
                double dW = (m_rectCurrentView.X2 - m_rectCurrentView.X1);
                double dH = (m_rectCurrentView.Y2 - m_rectCurrentView.Y1);
                m_rectCurrentView.X1 = m_rectCurrentView.X1 - (dW / 10.0);
                m_rectCurrentView.X2 = m_rectCurrentView.X2 + (dW / 10.0);
                m_rectCurrentView.Y1 = m_rectCurrentView.Y1 - (dH / 10.0);
                m_rectCurrentView.Y2 = m_rectCurrentView.Y2 + (dH / 10.0);
            }
            m_bPrevZoomAll = false;
            if ((m_rectCurrentView.X2 - m_rectCurrentView.X1) < 0.001 && (m_rectCurrentView.Y2 - m_rectCurrentView.Y1) < 0.001)
            {
                m_rectCurrentView = RectView;
                Regen();
            }
            else
            {
                if (bRegen)
                {
                    // The margin flag also sets the screen margin of the fit.
                    CalcViewParameters(false, bAddMargin);
                    CheckPointHR(true);
                    Regen();
                }
            }
        }
        public bool IsPointInCurrentView(double dX, double dY,double dZ)
        {
            Int32 iX, iY;
            Drawing2Screen(dX, dY, dZ, out iX, out iY);
            return IsPointInCurrentView(iX,iY);
        }
        /// <summary>
        /// Compares with the view's own size, inclusive of the far edges.
        /// </summary>
        public bool IsPointInCurrentView( Int32 iX, Int32 iY)
        {
            return (iX >= 0 && iX <= this.Width && iY >= 0 && iY <= this.Height);
        }
        /// <summary>
        /// Centres the visible window on dX, dY at its current size; since GetCurrentView is the
        /// visible area, the stored window becomes that area.
        /// </summary>
        public void MoveView(double dX, double dY)
        {
            RectangleD valCViewTemp = this.GetCurrentView();
            SetCurrentView(dX - ((valCViewTemp.X2 - valCViewTemp.X1) / 2), dY - ((valCViewTemp.Y2 - valCViewTemp.Y1) / 2), 0,
                dX + ((valCViewTemp.X2 - valCViewTemp.X1) / 2), dY + ((valCViewTemp.Y2 - valCViewTemp.Y1) / 2), 0, false, true);
        }
        #region public observers
        /// <summary>
        /// Tests size, not position: true when the box spans more than 5 dp on screen in either
        /// direction, whether or not it is inside the view.
        /// </summary>
        public bool BoundingBoxVisible( RectangleD boundingbox )
        {
            Int32 idim = DpToPixel(5);
            double valCScale = Math.Abs(m_viewParameters.dScale);
            double valCurrRectDX = boundingbox.X2 - boundingbox.X1;
            double valCurrRectDY = boundingbox.Y2 - boundingbox.Y1;
            if (valCurrRectDX * valCScale > idim
                    || valCurrRectDY * valCScale > idim)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// South mirrors the projection through a negative scale, effective at the next
        /// CalcViewParameters.
        /// </summary>
        public MIRITIA.Core.CoordinatesOrientation MapOrientation
        {
            set
            {
                if (value == CoordinatesOrientation.South)
                {
                    this.m_dMapOrientation = -1;
                }
                else
                {
                    this.m_dMapOrientation = 1;
                }
            }
        }

        /// <summary>
        /// The DEMO paint is created on first enable and kept.
        /// </summary>
        public bool DEMOVersion
        {
            set 
            { 
                m_bDEMO = value; 
                if (m_bDEMO && m_paintDEMO == null)
                {
                    m_paintDEMO = new Paint();
                    m_paintDEMO.SetStyle(Paint.Style.FillAndStroke);
                    m_paintDEMO.FakeBoldText = true;
                    m_paintDEMO.Color = new Android.Graphics.Color(190, 190, 190);
                }
            }
        }

        /// <summary>
        /// Also updates the close button's visibility at once.
        /// </summary>
        public bool CloseButton
        {
            get { return m_bCloseButton; }
            set
            {
                m_bCloseButton = value;
                if (m_bCloseButton)
                {
                    m_btnClose.Visibility = ViewStates.Visible;
                }
                else
                {
                    m_btnClose.Visibility = ViewStates.Invisible;
                }
            }
        }
        public bool ScaleBar
        {
            get { return m_bDrawScaleBar; }
            set { m_bDrawScaleBar = value; }
        }
        /// <summary>
        /// Re-applies or removes anti-aliasing and the shadow on m_penDrawing.
        /// </summary>
        public bool HQDrawing
        {
            get { return m_bHQDrawing; }
            set
            {
                m_bHQDrawing = value;
                if (m_bHQDrawing)
                {
                    m_penDrawing.AntiAlias = true;
                    m_penDrawing.SetShadowLayer(1f, 1f, 1f, Android.Graphics.Color.Gray);
                }
                else
                {
                    m_penDrawing.AntiAlias = false;
                    m_penDrawing.SetShadowLayer(0f, 0f, 0f, Android.Graphics.Color.Gray);
                }
            }
        }
        /// <summary>
        /// While true, every SetPen and SetTextPen colour is replaced by UniqueColor.
        /// </summary>
        public bool UseUniqueColor
        {
            get { return m_bUniqueColor; }
            set { m_bUniqueColor = value; }
        }
        public short UniqueColor
        {
            get { return m_iUniqueColor; }
            set { m_iUniqueColor = value; }
        }
        /// <summary>
        /// A new factor reaches the pens when SetPen or SetTextPen next see a colour or width
        /// differing from their cached pair.
        /// </summary>
        public Int32 LineWidthFactor
        {
            set { m_iLineWidthFactor = value; }
        }
        public bool UseLinetypes
        {
            get { return m_bUseLinetypes; }
            set { m_bUseLinetypes = value; }
        }
        public bool DisplayPointName
        {
            get { return m_bDisplayPointName; }
            set { m_bDisplayPointName = value; }
        }
        public bool DisplayPointCode
        {
            get { return m_bDisplayPointCode; }
            set { m_bDisplayPointCode = value; }
        }
        public bool DisplayPointElev
        {
            get { return m_bDisplayPointElev; }
            set { m_bDisplayPointElev = value; }
        }
        public bool DisplayPointSymbol
        {
            get { return m_bDisplayPointSymbol; }
            set { m_bDisplayPointSymbol = value; }
        }
        public bool DisplayXLivePoints
        {
            get { return m_bDisplayXLivePoints; }
            set { m_bDisplayXLivePoints = value; }
        }
        /// <summary>
        /// Affects the scale bar and elevation labels from the next draw.
        /// </summary>
        public MIRITIA.Core.DistanceUnits DistanceUnits
        {
            set { this.m_distType = value; }
        }
        /// <summary>
        /// A change erases the current marker and resets the history, so the next position is drawn
        /// fresh in the new style.
        /// </summary>
        public bool GPSQuality
        {
            set
            {
                if (value != m_bGPSGoodQuality)
                {
                    HideCurrentPosition(false);
                    m_bGPSGoodQuality = value;
                }
            }
        }
        public bool ZoomAllRecalcExtView
        {
            set { this.m_bZoomAllRecalcExtView = value; }
        }
        /// <summary>
        /// Raggio della circonferenza di scansione utilizzata in modalità CurrentPositionDisplayMode.GPSScanZone
        /// </summary>
        public double ScanZoneRadius
        {
            get
            {
                return m_dScanZoneRadius;
            }
            set
            {
                if ((m_dScanZoneRadius != value) && (!Maths.SameValue(this.m_dScanZoneRadius, value, 0.0000001)))
                {
                    m_dScanZoneRadius = value;
                }
            }
        }
        /// <summary>
        /// Used from the next CalcViewParameters on.
        /// </summary>
        public double RatioXY
        {
            set { this.m_iRatioXY = value; }
        }
        public bool IsAbort
        {
            get { return m_bAbort; }
        }
        public bool DisplayPointDescription
        {
            get { return m_bDisplayPointDescription; }
            set { m_bDisplayPointDescription = value; }
        }
        #endregion
        #endregion

        #region "Current Position"

        /// <summary>
        /// Numero di posizioni precedenti
        /// </summary>
        private Int32 m_iCurrPosCount;
        /// <summary>
        /// Array delle le posizioni precedenti
        /// </summary>
        private Point[] m_vCurrPos = new Point[10];
        /// <summary>
        /// Ultima posizione
        /// </summary>
        private Point m_pTargetPos;
        /// <summary>
        /// Direzione
        /// </summary>
        private Double m_dCurrDir;
        /// <summary>
        /// Auto-zoom state for ShowCurrentPositionToTarget: 0 not framed yet, 1 framing position
        /// and target, 2 framing the target's tolerance square; the other show methods and
        /// ResetCurrPos set it to 0.
        /// </summary>
        private int m_iZoomMode;
        /// <summary>
        /// Drawer for the current display mode, chosen by the CurrentPositionDisplayMode setter;
        /// null turns showing and hiding off.
        /// </summary>
        private EventOnDrawCurrentPosition m_procDrawCurrentPosition;
        private CurrentPositionDisplayMode m_posDisplayMode;
        /// <summary>
        /// Handed to the overlay drawers to choose the quality style.
        /// </summary>
        private bool m_bGPSGoodQuality;
        /// <summary>
        /// Tipo di visualizzazione della posizione corrente.
        /// </summary>
        public CurrentPositionDisplayMode CurrentPositionDisplayMode
        {
            get { return m_posDisplayMode; }
            set
            {
                // Arrow and Antenna share DrawGPSPosition, which branches on the mode itself.
                m_posDisplayMode = value;
                if (m_posDisplayMode == CurrentPositionDisplayMode.Antenna ||
                    m_posDisplayMode == CurrentPositionDisplayMode.Arrow)
                {
                    m_procDrawCurrentPosition = this.DrawGPSPosition;
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.GPSCircleDir)
                {
                    m_procDrawCurrentPosition = this.DrawGPSPositionCircleAndDirection;
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.GPSCircleSimple)
                {
                    m_procDrawCurrentPosition = this.DrawGPSPositionCircle;
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.TPS)
                {
                    m_procDrawCurrentPosition = this.DrawTPSPosition;
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.Profile)
                {
                    m_procDrawCurrentPosition = this.DrawProfilePosition;
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.Section)
                {
                    m_procDrawCurrentPosition = this.DrawSectionPosition;
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.GPSScanZone)
                {
                    m_procDrawCurrentPosition = DrawGPSPositionScanZone;
                }
                else
                {
                    m_procDrawCurrentPosition = null;
                }
            }
        }
        /// <summary>
        /// Nasconde la posizione corrente.
        /// </summary>
        public void HideCurrentPosition(bool bAll)
        {
            // Nothing happens unless a position was shown. bAll clears the whole overlay,
            // otherwise only the marker is erased; the history is reset either way.
            if (m_iCurrPosCount > 0 && m_procDrawCurrentPosition != null)
            {
                if (bAll)
                {
                    m_CADTmpLayer.Clear();
                }
                else
                {
                    this.DoHideCurrentPosition();
                }
                ResetCurrPos();
            }
        }
        private void DoHideCurrentPosition()
        {
            // Erases the marker at the newest position with the routine matching the mode; the
            // scan zone uses the radius it was drawn with.
            if (m_posDisplayMode == CurrentPositionDisplayMode.GPSScanZone)
            {
                Int32 radius = this.Drawing2Pixel(m_dOldScanZoneRadius);
                m_CADTmpLayer.HideGPSAndScanZone(m_vCurrPos[0].X, m_vCurrPos[0].Y, radius);
            }
            else if (m_posDisplayMode == CurrentPositionDisplayMode.Profile)
            {
                m_CADTmpLayer.HideProfileCurrentPosition(m_vCurrPos[0].X, 0, m_rectControl.Height());
            }
            else if (m_posDisplayMode == CurrentPositionDisplayMode.Section)
            {
                m_CADTmpLayer.HideSectionCurrentPosition(m_vCurrPos[0].X, 0, m_rectControl.Height());
            }
            else
            {
                m_CADTmpLayer.HideGPSCurrentPosition(m_vCurrPos[0].X, m_vCurrPos[0].Y);
            }
        }
        /// <summary>
        /// Visualizza la posizione corrente.
        /// </summary>
        public void ShowCurrentPosition(double dX, double dY, double dDir, bool bAutoZoom, bool bDrawPrevPos)
        {
            // Auto zoom runs first, so the position is projected with the possibly new view; in
            // Profile mode only X is followed.
            if (bAutoZoom)
            {
                if (m_posDisplayMode != CurrentPositionDisplayMode.Profile)
                {
                    this.AutoZoom(dX, dY);
                }
                else
                {
                    this.AutoZoom(dX);
                }
            }
            if (m_procDrawCurrentPosition != null)
            {
                Int32 iX;
                Int32 iY;
                Drawing2Screen(dX, dY, 0, out iX, out iY);
                // Redraws only when the pixel position or the direction, within 0.001, changed.
                if (iX != m_vCurrPos[0].X || iY != m_vCurrPos[0].Y || !Maths.SameValue(m_dCurrDir, dDir, 0.001))
                {
                    if (m_iCurrPosCount > 0)
                    {
                        this.DoHideCurrentPosition();
                    }
                    // With a trail, the history shifts down one slot and the oldest of ten drops
                    // off; without one, it holds only the new position.
                    if (bDrawPrevPos)
                    {
                        for (Int32 i = m_vCurrPos.Length - 1; i > 0; i--)
                        {
                            m_vCurrPos[i].X = m_vCurrPos[i - 1].X;
                            m_vCurrPos[i].Y = m_vCurrPos[i - 1].Y;
                        }
                        if (m_iCurrPosCount < m_vCurrPos.Length)
                        {
                            m_iCurrPosCount++;
                        }
                    }
                    else
                    {
                        m_iCurrPosCount = 1;
                    }
                    m_vCurrPos[0].X = iX;
                    m_vCurrPos[0].Y = iY;
                    m_dCurrDir = dDir;
                    m_procDrawCurrentPosition(bDrawPrevPos);
                    // A plain update ends target framing, so ShowCurrentPositionToTarget reframes
                    // on its next call.
                    m_iZoomMode = 0;
                }
            }
        }
        /// <summary>
        /// Same as ShowCurrentPosition, but also draws a line from the reference point to the
        /// position, both in one locked overlay frame.
        /// </summary>
        public void ShowCurrentPositionFromReference(double dX, double dY, double dDir, bool bAutoZoom, bool bDrawPrevPos,
            double dRefPosX, double dRefPosY)
        {
            if (bAutoZoom)
            {
                if (m_posDisplayMode != CurrentPositionDisplayMode.Profile)
                {
                    this.AutoZoom(dX, dY);
                }
                else
                {
                    this.AutoZoom(dX);
                }
            }
            if (m_procDrawCurrentPosition != null)
            {
                Int32 iX;
                Int32 iY;
                Drawing2Screen(dX, dY, 0, out iX, out iY);
                if (iX != m_vCurrPos[0].X || iY != m_vCurrPos[0].Y || !Maths.SameValue(m_dCurrDir, dDir, 0.001))
                {
                    if (m_iCurrPosCount > 0)
                    {
                        this.DoHideCurrentPosition();
                    }
                    if (bDrawPrevPos)
                    {
                        for (Int32 i = m_vCurrPos.Length - 1; i > 0; i--)
                        {
                            m_vCurrPos[i].X = m_vCurrPos[i - 1].X;
                            m_vCurrPos[i].Y = m_vCurrPos[i - 1].Y;
                        }
                        if (m_iCurrPosCount < m_vCurrPos.Length)
                        {
                            m_iCurrPosCount++;
                        }
                    }
                    else
                    {
                        m_iCurrPosCount = 1;
                    }
                    m_vCurrPos[0].X = iX;
                    m_vCurrPos[0].Y = iY;
                    m_dCurrDir = dDir;
                    // The lock serialises this overlay update with ShowCurrentPositionToTarget,
                    // which locks the same instance.
                    lock (this)
                    {
                        Int32 x0;
                        Int32 y0;
                        if (m_CADTmpLayer.LockCanvas())
                        {
                            Drawing2Screen(dRefPosX, dRefPosY, 0, out x0, out y0);
                            m_CADTmpLayer.DrawLineSelected(x0, y0, m_vCurrPos[0].X, m_vCurrPos[0].Y);
                            m_procDrawCurrentPosition(bDrawPrevPos);
                            m_CADTmpLayer.UnlockCanvas();
                        }
                    }
                    m_iZoomMode = 0;
                }
            }
        }

        /// <summary>
        /// Visualizza la posizione corrente con linea verso il target.
        /// </summary>
        public void ShowCurrentPositionToTarget(double dX, double dY, double dDir, double dTargetPosX, double dTargetPosY,
            double dZoomTolerance, bool bAutoZoom)
        {
            // Keeps position and target in view while far apart and closes in on the target when
            // near. Far, beyond dZoomTolerance: it reframes when not in mode 1, when the two are
            // under a fifth of the control width apart on screen, or when the position enters the
            // outer tenth of the view. Near: it reframes once to the target ± tolerance and draws
            // the trail.
            if (m_procDrawCurrentPosition != null)
            {
                bool bDoZoom = false;
                bool bDrawPrevPos = false;
                if (bAutoZoom)
                {
                    RectangleD rectCurr = this.GetCurrentView();

                    double dAutoZoomWinDX = (rectCurr.X2 - rectCurr.X1) / 10.0;
                    double dAutoZoomWinDY = (rectCurr.Y2 - rectCurr.Y1) / 10.0;
                    // calcolo la distanza tra posizione corrente e target
                    double dTargetCurrPos = Maths.Distance2D(dX, dY, dTargetPosX, dTargetPosY);
                    if (dTargetCurrPos > dZoomTolerance)
                    {
                        if ((m_iZoomMode == 0 || m_iZoomMode == 2 || Drawing2Pixel(dTargetCurrPos) < m_rectControl.Width() / 5 ||
                            dX < (rectCurr.X1 + dAutoZoomWinDX) || dX > (rectCurr.X2 - dAutoZoomWinDX)
                            || dY < (rectCurr.Y1 + dAutoZoomWinDY) || dY > (rectCurr.Y2 - dAutoZoomWinDY)))
                        {
                            // The far window is the bounding box of position and target, plus a
                            // tenth of the current view on each side.
                            rectCurr.X1 = Math.Min(dX, dTargetPosX) - dAutoZoomWinDX;
                            rectCurr.Y1 = Math.Min(dY, dTargetPosY) - dAutoZoomWinDY;
                            rectCurr.X2 = Math.Max(dX, dTargetPosX) + dAutoZoomWinDX;
                            rectCurr.Y2 = Math.Max(dY, dTargetPosY) + dAutoZoomWinDY;
                            this.ZoomWindow(rectCurr.X1, rectCurr.Y1, rectCurr.X2, rectCurr.Y2);
                            m_iZoomMode = 1;
                            m_iZoomMode = 1;
                            bDoZoom = true;
                        }
                        bDrawPrevPos = false;
                    }
                    else
                    {
                        if ((m_iZoomMode == 0 || m_iZoomMode == 1 ||
                            dX < (rectCurr.X1 + dAutoZoomWinDX) || dX > (rectCurr.X2 - dAutoZoomWinDX) ||
                            dY < (rectCurr.Y1 + dAutoZoomWinDY) || dY > (rectCurr.Y2 - dAutoZoomWinDY)))
                        {
                            rectCurr.X1 = dTargetPosX - dZoomTolerance;
                            rectCurr.Y1 = dTargetPosY - dZoomTolerance;
                            rectCurr.X2 = dTargetPosX + dZoomTolerance;
                            rectCurr.Y2 = dTargetPosY + dZoomTolerance;
                            // ZoomWindow adds another tenth per side, so with tolerance 2 the
                            // 4-unit square becomes 4.8 wide.
                            this.ZoomWindow(rectCurr.X1, rectCurr.Y1, rectCurr.X2, rectCurr.Y2);
                            m_iZoomMode = 2;
                            bDoZoom = true;
                        }
                        bDrawPrevPos = true;
                    }
                }
                Int32 iX;
                Int32 iY;
                Drawing2Screen(dX, dY, 0, out iX, out iY);
                // A zoom forces the redraw, as Regen has cleared the overlay and the history.
                if (bDoZoom || iX != m_vCurrPos[0].X || iY != m_vCurrPos[0].Y || dDir != m_dCurrDir)
                {
                    lock (this)
                    {
                        Int32 x0;
                        Int32 y0;
                        if (m_CADTmpLayer.LockCanvas())
                        {
                            Drawing2Screen(dTargetPosX, dTargetPosY, 0, out x0, out y0);
                            if (bDrawPrevPos)
                            {
                                for (Int32 i = m_vCurrPos.Length - 1; i > 0; i--)
                                {
                                    m_vCurrPos[i].X = m_vCurrPos[i - 1].X;
                                    m_vCurrPos[i].Y = m_vCurrPos[i - 1].Y;
                                }
                                if (m_iCurrPosCount < m_vCurrPos.Length)
                                {
                                    m_iCurrPosCount++;
                                }
                            }
                            else
                            {
                                m_iCurrPosCount = 1;
                            }
                            m_vCurrPos[0].X = iX;
                            m_vCurrPos[0].Y = iY;
                            m_dCurrDir = dDir;
                            m_pTargetPos.X = x0;
                            m_pTargetPos.Y = y0;
                            m_CADTmpLayer.DrawLineSelected(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_pTargetPos.X, m_pTargetPos.Y);
                            m_procDrawCurrentPosition(bDrawPrevPos);
                            m_CADTmpLayer.UnlockCanvas();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zoom automatico
        /// </summary>
        private void AutoZoom(double dX)
        {
            // Recentres X when the position enters the outer tenth at either side, keeping the
            // vertical centre. ZoomWindow adds a tenth per side, so each recentring also widens
            // the stored window by 20%.
            RectangleD valCurr = this.GetCurrentView();
            double valAutoZoomWinDX = (valCurr.X2 - valCurr.X1) / 10.0;
            double dYmedio = (valCurr.Y2 + valCurr.Y1) / 2.0;
            if (dX < valCurr.X1 + valAutoZoomWinDX || dX > valCurr.X2 - valAutoZoomWinDX)
            {
                this.ZoomWindow(dX - (valCurr.X2 - valCurr.X1) / 2.0, dYmedio - (valCurr.Y2 - valCurr.Y1) / 2.0,
                    dX + (valCurr.X2 - valCurr.X1) / 2.0, dYmedio + (valCurr.Y2 - valCurr.Y1) / 2.0);
            }
        }
        /// <summary>
        /// Zoom automatico
        /// </summary>
        private void AutoZoom(double dX, double dY)
        {
            // Recentres on the position at the same size when it enters the outer tenth of the
            // visible window on any side.
            RectangleD valCurr = this.GetCurrentView();
            double valAutoZoomWinDX = (valCurr.X2 - valCurr.X1) / 10.0;
            double valAutoZoomWinDY = (valCurr.Y2 - valCurr.Y1) / 10.0;
            if (dX < valCurr.X1 + valAutoZoomWinDX || dX > valCurr.X2 - valAutoZoomWinDX ||
                dY < valCurr.Y1 + valAutoZoomWinDY || dY > valCurr.Y2 - valAutoZoomWinDY)
            {
                this.SetCurrentView(dX - (valCurr.X2 - valCurr.X1) / 2.0, dY - (valCurr.Y2 - valCurr.Y1) / 2.0,
                    0,
                    dX + (valCurr.X2 - valCurr.X1) / 2.0,
                    dY + (valCurr.Y2 - valCurr.Y1) / 2.0,
                    0,
                    false, true);

            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawGPSPosition(bool bDrawPrevPos)
        {
            // Drawn only while on screen; trail marks use history slots 1 to count - 1.
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].Y >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()) && (m_vCurrPos[0].Y <= m_rectControl.Height()))
            {
                if (bDrawPrevPos)
                {
                    for (Int32 i = 1; i < m_iCurrPosCount; i++)
                    {
                        m_CADTmpLayer.DrawMarkPoint(m_vCurrPos[i].X, m_vCurrPos[i].Y);
                    }
                }
                if (m_posDisplayMode == CurrentPositionDisplayMode.Arrow)
                {
                    m_CADTmpLayer.DrawGPSCurrentPosition(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_dCurrDir, m_bGPSGoodQuality);
                }
                else if (m_posDisplayMode == CurrentPositionDisplayMode.Antenna)
                {
                    m_CADTmpLayer.DrawAntennaCurrentPosition(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_dCurrDir, m_bGPSGoodQuality);
                }
            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawGPSPositionScanZone(bool bDrawPrevPos)
        {
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].Y >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()) && (m_vCurrPos[0].Y <= m_rectControl.Height()))
            {

                Int32 iRadius = Drawing2Pixel(m_dScanZoneRadius);

                // The radius is stored as drawn so DoHideCurrentPosition can erase this circle
                // later.
                m_CADTmpLayer.DrawGPSCurrentPositionAndScanZone(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_dCurrDir, m_bGPSGoodQuality, iRadius);
                m_dOldScanZoneRadius = m_dScanZoneRadius;

            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawGPSPositionCircleAndDirection(bool bDrawPrevPos)
        {
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].Y >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()) && (m_vCurrPos[0].Y <= m_rectControl.Height()))
            {
                if (bDrawPrevPos)
                {
                    for (Int32 i = 1; i < m_iCurrPosCount; i++)
                    {
                        m_CADTmpLayer.DrawMarkPoint(m_vCurrPos[i].X, m_vCurrPos[i].Y);
                    }
                }
                m_CADTmpLayer.DrawGPSCurrentPositionCircleAndDirection(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_dCurrDir, m_bGPSGoodQuality);
            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawGPSPositionCircle(bool bDrawPrevPos)
        {
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].Y >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()) && (m_vCurrPos[0].Y <= m_rectControl.Height()))
            {
                if (bDrawPrevPos)
                {
                    for (Int32 i = 1; i < m_iCurrPosCount; i++)
                    {
                        m_CADTmpLayer.DrawMarkPoint(m_vCurrPos[i].X, m_vCurrPos[i].Y);
                    }
                }
                m_CADTmpLayer.DrawGPSCurrentPositionCircle(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_bGPSGoodQuality);
            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawTPSPosition(bool bDrawCurrentPos)
        {
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].Y >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()) && (m_vCurrPos[0].Y <= m_rectControl.Height()))
            {
                if (bDrawCurrentPos)
                {
                    for (Int32 i = 1; i < m_iCurrPosCount; i++)
                    {
                        m_CADTmpLayer.DrawMarkPoint(m_vCurrPos[i].X, m_vCurrPos[i].Y);
                    }
                }
                m_CADTmpLayer.DrawCurrentTopoPoint(m_vCurrPos[0].X, m_vCurrPos[0].Y);
            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawProfilePosition(bool bDrawCurrentPos)
        {
            // Profile and section markers are vertical lines over the full height, so only X is
            // tested.
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()))
            {
                m_CADTmpLayer.DrawCurrentProfilePosition(m_vCurrPos[0].X, 0, m_vCurrPos[0].X, m_rectControl.Height(), this.m_bGPSGoodQuality);
            }
        }
        /// <summary>
        /// Delegate di disegno della posizione corrente
        /// </summary>
        private void DrawSectionPosition(bool bDrawCurrentPos)
        {
            if ((m_vCurrPos[0].X >= 0) && (m_vCurrPos[0].X <= m_rectControl.Width()))
            {
                m_CADTmpLayer.DrawCurrentSectionPosition(m_vCurrPos[0].X, m_vCurrPos[0].Y, m_vCurrPos[0].X, m_rectControl.Height(), this.m_bGPSGoodQuality);
            }
        }
        /// <summary>
        /// Azzera le posizioni correnti memorizzate.
        /// </summary>
        private void ResetCurrPos()
        {
            // The -9999 sentinel lies far off screen, so the drawers skip empty slots and the next
            // show call sees a change.
            m_iCurrPosCount = 0;
            for (Int32 i = 0; i < m_vCurrPos.Length; i++)
            {
                if (m_vCurrPos[i] == null)
                {
                    m_vCurrPos[i] = new Point();
                }
                m_vCurrPos[i].X = -9999;
                m_vCurrPos[i].Y = -9999;
            }
            if (m_pTargetPos == null)
            {
                m_pTargetPos = new Point();
            }
            m_pTargetPos.X = -9999;
            m_pTargetPos.Y = -9999;
            m_dCurrDir = 0;
            m_iZoomMode = 0;
        }
        #endregion

        #region Selections
        /// <summary>
        /// Funzione di selezione di oggetti .
        /// </summary>
        public bool SelectObjects(bool bMessage, out RectangleD rectSelection, out SelectionType selType)
        {
            // Arms a selection drag and waits in an empty loop until TouchActionUp clears
            // m_cmdStatus or m_bAbort is set, so it must not run on the thread that delivers
            // touches. A left-to-right drag gives stWindowFull, right-to-left stWindowCross. A box
            // under 15 dp in an axis becomes a crossing box 2 * 15 dp wide there around its
            // centre, so a tap still selects nearby objects.
            double dMinDim;
            if (bMessage)
            {
                ((Activity)m_context).RunOnUiThread(
                    () => MIRITIA.Core.Toast.MakeText(this.m_context, strList[3], ToastLength.Long).Show());
            }
            this.m_cmdStatus = CommandStatus.SelectionArea;
            this.m_bAbort = false;
            m_rectSelection.X1 = 0;
            m_rectSelection.Y1 = 0;
            m_rectSelection.X2 = 0;
            m_rectSelection.Y2 = 0;
            do
            {
            } while (m_cmdStatus != CommandStatus.None && !this.m_bAbort);
            // Cleared here too, so an abort does not leave selection armed.
            this.m_cmdStatus = CommandStatus.None;
            rectSelection = new RectangleD();
            selType = SelectionType.stWindowFull;
            if (m_bAbort)
            {
                return false;
            }
            else
            {
                // X2 below X1 means the drag ran right to left, reported as stWindowCross.
                if (m_rectSelection.X2 < m_rectSelection.X1)
                {
                    Common.Swap(ref m_rectSelection.X1, ref m_rectSelection.X2);
                    selType = SelectionType.stWindowCross;
                }
                if (m_rectSelection.Y2 < m_rectSelection.Y1)
                {
                    Common.Swap(ref m_rectSelection.Y1, ref m_rectSelection.Y2);
                }
                rectSelection.X1 = m_rectSelection.X1;
                rectSelection.Y1 = m_rectSelection.Y1;
                rectSelection.X2 = m_rectSelection.X2;
                rectSelection.Y2 = m_rectSelection.Y2;
                dMinDim = this.Pixel2Drawing(DpToPixel(15));
                if (Math.Abs(rectSelection.X1 - rectSelection.X2) < dMinDim)
                {
                    selType = SelectionType.stWindowCross;
                    rectSelection.X1 = (rectSelection.X1 + rectSelection.X2) / 2.0;
                    rectSelection.X2 = rectSelection.X1 + dMinDim;
                    rectSelection.X1 = rectSelection.X1 - dMinDim;
                }
                if (Math.Abs(rectSelection.Y1 - rectSelection.Y2) < dMinDim)
                {
                    selType = SelectionType.stWindowCross;
                    rectSelection.Y1 = (rectSelection.Y1 + rectSelection.Y2) / 2.0;
                    rectSelection.Y2 = rectSelection.Y1 + dMinDim;
                    rectSelection.Y1 = rectSelection.Y1 - dMinDim;
                }
                return true;
            }
        }
        public void ResetAbort()
        {
            m_bAbort = false;
        }

        public void Abort()
        {
            m_bAbort = true;
        }

        #endregion

        #region Point Input
        public void ResetPointClicked()
        {
            m_bClickedPoint = false;
            m_pClickedPoint.X = 0;
            m_pClickedPoint.Y = 0;
        }

        /// <summary>
        /// Waits in an empty loop for a tap or an abort, so it must run off the touch thread. The
        /// tap becomes a drawing point with Z 0 flagged valid and is pushed into the snap history;
        /// on abort the point is zeroed with Z invalid.
        /// </summary>
        public bool InputPoint(out XYZPoint p)
        {
            this.ResetPointClicked();
            m_bAbort = false;
            do
            {
            } while (!m_bClickedPoint && !m_bAbort);
            if (m_bClickedPoint)
            {
                this.Screen2Drawing(m_pClickedPoint.X, m_pClickedPoint.Y, out p.X, out p.Y, out p.Z.Value);
                p.Z.IsValue = true;
                this.SetLastPoint(p);
                return true;
            }
            p.X = 0;
            p.Y = 0;
            p.Z.IsValue = false;
            p.Z.Value = 0;
            return false;
        }
        /// <summary>
        /// Aggiorna un punto utilizzato per le snap di input.
        /// </summary>
        public void UpdatePoint(Int32 index, XYZPoint pos)
        {
            // Overwrites a history slot, 0 newest or 1 previous, without shifting.
            m_clickedPositions[index].Pos = pos;
            m_clickedPositions[index].bClicked = true;
        }
        /// <summary>
        /// Aggiunta di un punto spostando tutti gli altri.
        /// </summary>
        public void SetLastPoint(XYZPoint pos)
        {
            // Slot 0 moves to slot 1 before the new position is written.
            m_clickedPositions[1] = m_clickedPositions[0];
            m_clickedPositions[0].Pos = pos;
            m_clickedPositions[0].bClicked = true;
        }
        /// <summary>
        /// Ritorna l'ultimo punto.
        /// </summary>
        public bool GetPrevPoint(out XYZPoint pPoint)
        {
            // bClicked tells whether slot 1 has been filled since the last reset.
            pPoint = m_clickedPositions[1].Pos;
            return m_clickedPositions[1].bClicked;
        }
        public void ResetLastPoints()
        {
            m_clickedPositions[0].bClicked = false;
            m_clickedPositions[0].Pos.Reset();
            m_clickedPositions[1].bClicked = false;
            m_clickedPositions[1].Pos.Reset();
        }
        #endregion

        #region Osnap
        /// <summary>
        /// Nasconde il puntatore di snap
        /// </summary>
        public void HideOsnapSymbol()
        {
            m_CADTmpLayer.HideOsnapSymbol();
        }

        /// <summary>
        /// Disegno del puntatore di una osnap
        /// </summary>
        public void DrawOsnapSymbol(OsnapType snap, double dX, double dY, double dZ, Int32 iSnapSize, bool bAutoZoom)
        {
            // Handled by the overlay, which receives drawing coordinates.
            m_CADTmpLayer.DrawOsnapSymbol(snap, dX, dY, dZ, iSnapSize, bAutoZoom);
        }

        #endregion

        /// <summary>
        /// Palette indexed by colour number: SetPen and the fill setters read CADColors[iColor]
        /// directly and FindNearestColor returns an index into it. Entries are RGB without alpha,
        /// which is why the pens set alpha separately.
        /// </summary>
        public static int[] CADColors = {
			0xFF0000,     		/* 1 */
			0xFFFF00,     		/* 2 */
			0x00FF00,     		/* 3 */
			0x00FFFF,     		/* 4 */
			0x0000FF,     		/* 5 */
			0xFF00FF,     		/* 6 */
			0x000000,     		/* 7 */
			0x414141,     		/* 8 */
			0x808080,     		/* 9 */
			0xFF0000,     		/* 10 */
			0xFFAAAA,     		/* 11 */
			0xBD0000,     		/* 12 */
			0xBD7E7E,     		/* 13 */
			0x810000,     		/* 14 */
			0x815656,     		/* 15 */
			0x680000,     		/* 16 */
			0x684545,     		/* 17 */
			0x4F0000,     		/* 18 */
			0x4F3535,     		/* 19 */
			0xFF3F00,     		/* 20 */
			0xFFBFAA,     		/* 21 */
			0xBD2E00,     		/* 22 */
			0xBD8D7E,     		/* 23 */
			0x811F00,     		/* 24 */
			0x816056,     		/* 25 */
			0x681900,     		/* 26 */
			0x684E45,     		/* 27 */
			0x4F1300,     		/* 28 */
			0x4F3B35,     		/* 29 */
			0xFF7F00,     		/* 30 */
			0xFFD4AA,     		/* 31 */
			0xBD5E00,     		/* 32 */
			0xBD9D7E,     		/* 33 */
			0x814000,     		/* 34 */
			0x816B56,     		/* 35 */
			0x683400,     		/* 36 */
			0x685645,     		/* 37 */
			0x4F2700,     		/* 38 */
			0x4F4235,     		/* 39 */
			0xFFBF00,     		/* 40 */
			0xFFEAAA,     		/* 41 */
			0xBD8D00,     		/* 42 */
			0xBDAD7E,     		/* 43 */
			0x816000,     		/* 44 */
			0x817656,     		/* 45 */
			0x684E00,     		/* 46 */
			0x685F45,     		/* 47 */
			0x4F3B00,     		/* 48 */
			0x4F4935,     		/* 49 */
			0xFFFF00,     		/* 50 */
			0xFFFFAA,     		/* 51 */
			0xBDBD00,     		/* 52 */
			0xBDBD7E,     		/* 53 */
			0x818100,     		/* 54 */
			0x818156,     		/* 55 */
			0x686800,     		/* 56 */
			0x686845,     		/* 57 */
			0x4F4F00,     		/* 58 */
			0x4F4F35,     		/* 59 */
			0xBFFF00,     		/* 60 */
			0xEAFFAA,     		/* 61 */
			0x8DBD00,     		/* 62 */
			0xADBD7E,     		/* 63 */
			0x608100,     		/* 64 */
			0x768156,     		/* 65 */
			0x4E6800,     		/* 66 */
			0x5F6845,     		/* 67 */
			0x3B4F00,     		/* 68 */
			0x494F35,     		/* 69 */
			0x7FFF00,     		/* 70 */
			0xD4FFAA,     		/* 71 */
			0x5EBD00,     		/* 72 */
			0x9DBD7E,     		/* 73 */
			0x408100,     		/* 74 */
			0x6B8156,     		/* 75 */
			0x346800,     		/* 76 */
			0x566845,     		/* 77 */
			0x274F00,     		/* 78 */
			0x424F35,     		/* 79 */
			0x3FFF00,     		/* 80 */
			0xBFFFAA,     		/* 81 */
			0x2EBD00,     		/* 82 */
			0x8DBD7E,     		/* 83 */
			0x1F8100,     		/* 84 */
			0x608156,     		/* 85 */
			0x196800,     		/* 86 */
			0x4E6845,     		/* 87 */
			0x134F00,     		/* 88 */
			0x3B4F35,     		/* 89 */
			0x00FF00,     		/* 90 */
			0xAAFFAA,     		/* 91 */
			0x00BD00,     		/* 92 */
			0x7EBD7E,     		/* 93 */
			0x008100,     		/* 94 */
			0x568156,     		/* 95 */
			0x006800,     		/* 96 */
			0x456845,     		/* 97 */
			0x004F00,     		/* 98 */
			0x354F35,     		/* 99 */
			0x00FF3F,     		/* 100 */
			0xAAFFBF,     		/* 101 */
			0x00BD2E,     		/* 102 */
			0x7EBD8D,     		/* 103 */
			0x00811F,     		/* 104 */
			0x568160,     		/* 105 */
			0x006819,     		/* 106 */
			0x45684E,     		/* 107 */
			0x004F13,     		/* 108 */
			0x354F3B,     		/* 109 */
			0x00FF7F,     		/* 110 */
			0xAAFFD4,     		/* 111 */
			0x00BD5E,     		/* 112 */
			0x7EBD9D,     		/* 113 */
			0x008140,     		/* 114 */
			0x56816B,     		/* 115 */
			0x006834,     		/* 116 */
			0x456856,     		/* 117 */
			0x004F27,     		/* 118 */
			0x354F42,     		/* 119 */
			0x00FFBF,     		/* 120 */
			0xAAFFEA,     		/* 121 */
			0x00BD8D,     		/* 122 */
			0x7EBDAD,     		/* 123 */
			0x008160,     		/* 124 */
			0x568176,     		/* 125 */
			0x00684E,     		/* 126 */
			0x45685F,     		/* 127 */
			0x004F3B,     		/* 128 */
			0x354F49,     		/* 129 */
			0x00FFFF,     		/* 130 */
			0xAAFFFF,     		/* 131 */
			0x00BDBD,     		/* 132 */
			0x7EBDBD,     		/* 133 */
			0x008181,     		/* 134 */
			0x568181,     		/* 135 */
			0x006868,     		/* 136 */
			0x456868,     		/* 137 */
			0x004F4F,     		/* 138 */
			0x354F4F,     		/* 139 */
			0x00BFFF,     		/* 140 */
			0xAAEAFF,     		/* 141 */
			0x008DBD,     		/* 142 */
			0x7EADBD,     		/* 143 */
			0x006081,     		/* 144 */
			0x567681,     		/* 145 */
			0x004E68,     		/* 146 */
			0x455F68,     		/* 147 */
			0x003B4F,     		/* 148 */
			0x35494F,     		/* 149 */
			0x007FFF,     		/* 150 */
			0xAAD4FF,     		/* 151 */
			0x005EBD,     		/* 152 */
			0x7E9DBD,     		/* 153 */
			0x004081,     		/* 154 */
			0x566B81,     		/* 155 */
			0x003468,     		/* 156 */
			0x455668,     		/* 157 */
			0x00274F,     		/* 158 */
			0x35424F,     		/* 159 */
			0x003FFF,     		/* 160 */
			0xAABFFF,     		/* 161 */
			0x002EBD,     		/* 162 */
			0x7E8DBD,     		/* 163 */
			0x001F81,     		/* 164 */
			0x566081,     		/* 165 */
			0x001968,     		/* 166 */
			0x454E68,     		/* 167 */
			0x00134F,     		/* 168 */
			0x353B4F,     		/* 169 */
			0x0000FF,     		/* 170 */
			0xAAAAFF,     		/* 171 */
			0x0000BD,     		/* 172 */
			0x7E7EBD,     		/* 173 */
			0x000081,     		/* 174 */
			0x565681,     		/* 175 */
			0x000068,     		/* 176 */
			0x454568,     		/* 177 */
			0x00004F,     		/* 178 */
			0x35354F,     		/* 179 */
			0x3F00FF,     		/* 180 */
			0xBFAAFF,     		/* 181 */
			0x2E00BD,     		/* 182 */
			0x8D7EBD,     		/* 183 */
			0x1F0081,     		/* 184 */
			0x605681,     		/* 185 */
			0x190068,     		/* 186 */
			0x4E4568,     		/* 187 */
			0x13004F,     		/* 188 */
			0x3B354F,     		/* 189 */
			0x7F00FF,     		/* 190 */
			0xD4AAFF,     		/* 191 */
			0x5E00BD,     		/* 192 */
			0x9D7EBD,     		/* 193 */
			0x400081,     		/* 194 */
			0x6B5681,     		/* 195 */
			0x340068,     		/* 196 */
			0x564568,     		/* 197 */
			0x27004F,     		/* 198 */
			0x42354F,     		/* 199 */
			0xBF00FF,     		/* 200 */
			0xEAAAFF,     		/* 201 */
			0x8D00BD,     		/* 202 */
			0xAD7EBD,     		/* 203 */
			0x600081,     		/* 204 */
			0x765681,     		/* 205 */
			0x4E0068,     		/* 206 */
			0x5F4568,     		/* 207 */
			0x3B004F,     		/* 208 */
			0x49354F,     		/* 209 */
			0xFF00FF,     		/* 210 */
			0xFFAAFF,     		/* 211 */
			0xBD00BD,     		/* 212 */
			0xBD7EBD,     		/* 213 */
			0x810081,     		/* 214 */
			0x815681,     		/* 215 */
			0x680068,     		/* 216 */
			0x684568,     		/* 217 */
			0x4F004F,     		/* 218 */
			0x4F354F,     		/* 219 */
			0xFF00BF,     		/* 220 */
			0xFFAAEA,     		/* 221 */
			0xBD008D,     		/* 222 */
			0xBD7EAD,     		/* 223 */
			0x810060,     		/* 224 */
			0x815676,     		/* 225 */
			0x68004E,     		/* 226 */
			0x68455F,     		/* 227 */
			0x4F003B,     		/* 228 */
			0x4F3549,     		/* 229 */
			0xFF007F,     		/* 230 */
			0xFFAAD4,     		/* 231 */
			0xBD005E,     		/* 232 */
			0xBD7E9D,     		/* 233 */
			0x810040,     		/* 234 */
			0x81566B,     		/* 235 */
			0x680034,     		/* 236 */
			0x684556,     		/* 237 */
			0x4F0027,     		/* 238 */
			0x4F3542,     		/* 239 */
			0xFF003F,     		/* 240 */
			0xFFAABF,     		/* 241 */
			0xBD002E,     		/* 242 */
			0xBD7E8D,     		/* 243 */
			0x81001F,     		/* 244 */
			0x815660,     		/* 245 */
			0x680019,     		/* 246 */
			0x68454E,     		/* 247 */
			0x4F0013,     		/* 248 */
			0x4F353B,     		/* 249 */
			0x333333,     		/* 250 */
			0x505050,     		/* 251 */
			0x696969,     		/* 252 */
			0x828282,     		/* 253 */
			0xBEBEBE,     		/* 254 */
			0x000000,     		/* 255 */
			0xFFFFFF      		/* 256 */
		};
        /// <summary>
        /// Returns the index whose colour has the smallest sum of absolute channel differences;
        /// ties keep the lower index, as only a strictly smaller sum replaces it. The start value
        /// 16777215 exceeds any possible sum, at most 765, so index 0 is always taken first.
        /// </summary>
        public static Int16 FindNearestColor(byte bR, byte bG, byte bB)
        {
            Int16 iColor = 0;
            Int32 iDiff;
            Int32 iLastDiff = 16777215;
            for (Int16 i = 0; i < CADColors.Length; i++)
            {
                iDiff = Math.Abs((CADColors[i] >> 16 & 0xFF) - bR) + Math.Abs((CADColors[i] >> 8 & 0xFF) - bG) + Math.Abs((CADColors[i] & 0xFF) - bB);
                if (iDiff < iLastDiff)
                {
                    iColor = i;
                    iLastDiff = iDiff;
                }
            }
            return iColor;
        }
        /// <summary>
        /// Length of m_patternLineType; with element 0 as the repeat length, up to 19 dash elements
        /// fit.
        /// </summary>
        public static Int16 LT_MAX_PATTERN = 20;
        /// <summary>
        /// End marker inside a pattern.
        /// </summary>
        public static SByte LT_NOT_DEFINED = -128;

        #endregion

        /// <summary>
        /// Stroke font for DrawText, built in InitControl; m_fontSymbols is built by
        /// SetSymbolsPath.
        /// </summary>
        XCADFont m_fontMain;
        XCADFont m_fontSymbols;


        /// <summary>
        /// Optional loader that SetStrings reads on first construction.
        /// </summary>
        public static MIRITIA.Core.OnLanguageStringsEventHandler ProcLanguageLoadStrings = null;
    }


}
