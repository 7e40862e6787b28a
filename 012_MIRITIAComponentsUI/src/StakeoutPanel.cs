/*
 * Draws a round stakeout display that guides the user toward a target. Far from the target it
 * shows a compass arrow and a reference marker; near it, it switches to a bull's-eye plot of the
 * current offset with a trail of earlier positions. Callers push readings through SetDirection or
 * SetPosition. These pick one of four status values by comparing the distance against
 * ExternalLimit, the fixed internal limit and Tolerance, set the two labels, and invalidate the
 * panel, the child StakeCanvas or both. The panel's OnDraw paints the disc, crosshair, background
 * text and fixed reference label, while the canvas's draw event runs OnCanvasDraw for the arrow or
 * bull's-eye. Both draw paths first call RecalcParameters, which refreshes centre, radius and
 * scale whenever the hidden background image changes size.
 */
using System;

using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using Android.Util;

using Android.Graphics;

using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// Hosts the inflated StkPanel layout plus a StakeCanvas overlay. The fields below are shared
	/// between the panel's OnDraw and the canvas's draw callback.
	/// </summary>
	public class StakeoutPanel : RelativeLayout
	{
		/// <summary>
		/// Values held in m_iStatus. NONE applies after construction or ResetAll, OVERLIMIT and
		/// BELOWLIMIT are the two bull's-eye zones, and COMPASS is the arrow beyond the external
		/// limit.
		/// </summary>
		private const int STATUS_NONE = 0;
		private const int STATUS_BELOWLIMIT = 1;
		private const int STATUS_OVERLIMIT = 2;
		private const int STATUS_COMPASS = 3;
		/// <summary>
		/// Capacity of the position trail. Slot 0 holds the current position, so at most 19 earlier
		/// positions are drawn as trail marks.
		/// </summary>
		private const int CURRPOS_SIZE = 20;

		// Graphic elements
		private ImageView m_image = null;
		private StakeCanvas m_viewCanvas = null;
		private TextView m_labelLeft = null;
		private TextView m_labelRight = null;

		// Calculation fields
		private int m_iStatus = 0;
		/// <summary>
		/// Target direction in radians, with IsValue telling whether one is set. SetPosition stores
		/// the direction as given, so π/2 − Value in DrawCompass gives a clockwise-from-up
		/// direction. SetDirection stores π/2 minus it, so the arrow ends up at the passed angle,
		/// counterclockwise from the right.
		/// </summary>
		private XDouble m_dTargetDir;
		private XDouble m_dReferenceDir;
		private XDouble m_dDistance;
		private double m_dExternalLimit;
		private double m_dInternalLimit;
		private double m_dTolerance;
		/// <summary>
		/// Pixels per distance unit in the bull's-eye, set by SetStatus: radius / ExternalLimit in
		/// OVERLIMIT and radius / internal limit in BELOWLIMIT. With radius 100 and limits 1.0 and
		/// 0.3 these are 100 and about 333.
		/// </summary>
		private double m_dScaleFactor;
		/// <summary>
		/// Smallest change in radians before SetPosition replaces a stored target or reference
		/// direction in compass mode, so small jitter leaves the arrow as drawn.
		/// </summary>
		private double m_dUpdateTolerance;
 		private string NORTH = "N";
        private string m_sRefPoint;

		/// <summary>
		/// Marker bitmaps for Sun and TPS references, decoded from resource ids by the
		/// Reference*Image setters; they stay null until set.
		/// </summary>
		private Bitmap m_imgRef = null;
		private Bitmap m_imgRefRed = null;
		private Bitmap m_imgRefOpposite = null;

		/// <summary>
		/// Disc geometry in panel pixels, derived from the hidden background image by
		/// RecalcParameters.
		/// </summary>
		private int m_iCenterX;
		private int m_iCenterY;
		private int m_iRadius;

		/// <summary>
		/// Reused buffer of four x,y pairs for the arrow outline: tip, first wing, base centre,
		/// second wing.
		/// </summary>
		private float[] vCompassPoints;
		/// <summary>
		/// True only in the BELOWLIMIT branch of SetPosition while |distance| ≤ Tolerance; OnDraw
		/// then fills the disc green.
		/// </summary>
		private bool m_bOnPosition = false;
		/// <summary>
		/// Set by SetPosition when a new pixel position should join the trail; DrawBullEye clears
		/// it, so each position is added once.
		/// </summary>
		private bool m_bPosAvail = false;
		private int m_iCurrPosX = 0;
		private int m_iCurrPosY = 0;
		/// <summary>
		/// Chooses blue or red paint and the normal or red reference image. SetPosition assigns it
		/// last, so its comparisons see the previous value.
		/// </summary>
		private bool m_bConditionsOK;
		
		private StakeoutReference m_skReference = StakeoutReference.North;
		private StakeoutPanelMode m_bStakeMode = StakeoutPanelMode.Point;


		/// <summary>
		/// Cached text bounds in pixels. The north and point bounds are created lazily and stay
		/// null until first measured.
		/// </summary>
		private Rect m_rNorthBounds;
		private Rect m_rRefPointBounds;
		private Rect m_rBackgroundBounds;

		private Paint m_textBlue;
		private Paint m_textRed;
		private Paint m_textBackground;
		private Paint m_paintFillBlue;
		private Paint m_paintFillRed;
		private Paint m_paintFillWhite;
		private Paint m_paintFillGreen;
		private Paint m_paintStrokeGray;
		private Paint m_paintStrokeLightGray;
		private Paint m_paintStrokeWhite;
		private Paint m_paintStrokeBlue;
		private Paint m_penDrawing = null;

        private string m_sBackgroundText;
		private bool m_bBackTextUpdated = false;
		private bool m_bDisposed;

		/// <summary>
		/// Image size seen by the last recalculation. Both start at zero, so nothing is computed
		/// until the image has a nonzero width or height.
		/// </summary>
		private int m_iSaveWidth = 0;
		private int m_iSaveHeight = 0;
		/// <summary>
		/// Radius/3 in BELOWLIMIT and radius/6 otherwise; OnDraw draws the centre ring at 1.1 times
		/// this.
		/// </summary>
		private int m_iCurrPosSize;
		/// <summary>
		/// Integer multiplier for stroke widths, margins and arrow size, chosen in Initialize.
		/// </summary>
		private int m_iMulti;

		/// <summary>
		/// Number of valid trail entries. It is capped at CURRPOS_SIZE and reset to 0 by SetStatus
		/// on a status change and by ResetAll.
		/// </summary>
		private int m_iCountPosPrec = 0;

		/// <summary>
		/// Trail of pixel positions, newest at index 0, shifted by AddPosPrec.
		/// </summary>
		private Android.Graphics.Point[] m_vPosPrec;
		/// <summary>
		/// Last offset passed to SetPosition, in distance units, kept so RecalcParameters can
		/// re-project it after a resize.
		/// </summary>
		private double m_dPosX;
		private double m_dPosY;

		/// <summary>
		/// Wing length of the arrow in pixels before m_iMulti. It starts at 16 and is halved when
		/// StakeoutMode is set to ESounderRoute.
		/// </summary>
		private int m_iDimCompass;

		public StakeoutPanel (Context context) : base (context)
		{
			Initialize (context, null);
		}

		public StakeoutPanel (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context, attrs);
		}

		public StakeoutPanel (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context, attrs);
		}

		private void Initialize (Context context, IAttributeSet attrs)
		{
			m_bDisposed = false;
			m_iSaveWidth = 0;
			m_iSaveHeight = 0;
			m_iDimCompass = 16;

			// Tablets get multiplier 2. Other high-resolution screens get the display density
			// truncated to an integer, so 2.75 becomes 2. All others get 1.
			if (MIRITIA.Core.Utils.IsTablet(context)) {
				m_iMulti = 2;
			} else if (MIRITIA.Core.Utils.IsHighResolution(this.Resources.DisplayMetrics)) {
				m_iMulti = (int) this.Resources.DisplayMetrics.Density;
			} else {
				m_iMulti = 1;
			}

			// The layout must be inflated into this view before the FindViewById calls below can
			// find the image and labels.
			LayoutInflater.From (context).Inflate (Resource.Layout.StkPanel, this);

			float fTextSize = DimensionConverter.stringToDimensionPixelSize ("12sp", this.Resources.DisplayMetrics);

			if (attrs != null) {
				// Retrieve attributes as array, and free for reuse
				TypedArray attrArray = context.ObtainStyledAttributes (attrs, Resource.Styleable.StakeoutPanel);
				// The label size defaults to 12sp when the attribute is missing. Without
				// attributes the 12sp default is kept.
				fTextSize = attrArray.GetDimension (Resource.Styleable.StakeoutPanel_labelsize, fTextSize);
				attrArray.Recycle ();
			}

			m_image = FindViewById<ImageView> (Resource.Id.imgBG);
			// The image is never shown; only its position and size are used, to place the disc in
			// RecalcParameters.
			m_image.Visibility = ViewStates.Invisible;

			m_labelLeft = FindViewById<TextView> (Resource.Id.lblValueLeft);
			m_labelLeft.Text = "--";
			m_labelLeft.SetTextSize (ComplexUnitType.Px, fTextSize);

			m_labelRight = FindViewById<TextView> (Resource.Id.lblValueRight);
			m_labelRight.Text = "--";
			m_labelRight.SetTextSize (ComplexUnitType.Px, fTextSize);

			// The canvas is added after the inflated children, so it draws over them. Its draw
			// event calls OnCanvasDraw.
			m_viewCanvas = new StakeCanvas (context);
			m_viewCanvas.OnViewerDraw += new EventViewerDraw (OnCanvasDraw);
			this.AddView (m_viewCanvas);

			m_iStatus = 0;
			m_dTargetDir.Value = 0;
			m_dTargetDir.IsValue = false;
			m_dReferenceDir.Value = 0;
			m_dReferenceDir.IsValue = false;
			m_dDistance.Value = 0;
			m_dDistance.IsValue = false;
			// Default thresholds in the distance units SetPosition receives: on position within
			// 0.05, bull's-eye within 1.0, and the finer scale within the 0.3 set further down.
			m_dTolerance = 0.05;
			m_bConditionsOK = true;
			m_dExternalLimit = 1.0;
			m_dScaleFactor = 1.0;
			m_sRefPoint = "";
			m_bStakeMode = StakeoutPanelMode.Point;
			vCompassPoints = new float[8];
			m_rNorthBounds = null;
			m_rRefPointBounds = null;
			m_rBackgroundBounds = new Rect ();

			m_dUpdateTolerance = 5.0 * Math.PI / 180.0;
			m_bOnPosition = false;
			m_bPosAvail = false;

            m_sBackgroundText = "";
			m_bBackTextUpdated = false;

			m_textBlue = new Android.Graphics.Paint ();
			m_textBlue.SetStyle (Android.Graphics.Paint.Style.FillAndStroke);
			m_textBlue.TextSize = fTextSize;
			m_textBlue.FakeBoldText = true;
			m_textBlue.Color = Android.Graphics.Color.DarkBlue;

			m_textRed = new Android.Graphics.Paint ();
			m_textRed.SetStyle (Android.Graphics.Paint.Style.FillAndStroke);
			m_textRed.TextSize = fTextSize;
			m_textRed.FakeBoldText = true;
			m_textRed.Color = Android.Graphics.Color.Red;

			m_textBackground = new Android.Graphics.Paint ();
			m_textBackground.SetStyle (Android.Graphics.Paint.Style.FillAndStroke);
			m_textBackground.TextSize = fTextSize;
			m_textBackground.FakeBoldText = true;
			m_textBackground.Color = Android.Graphics.Color.Gray;

			m_paintFillBlue = new Android.Graphics.Paint ();
			m_paintFillBlue.SetStyle (Android.Graphics.Paint.Style.Fill);
			m_paintFillBlue.Color = Android.Graphics.Color.Argb (220, 0, 0, 192);
			m_paintFillBlue.AntiAlias = true;
			m_paintFillBlue.SetShadowLayer (2, 2, 2, Android.Graphics.Color.Gray);

			m_paintFillRed = new Android.Graphics.Paint ();
			m_paintFillRed.SetStyle (Android.Graphics.Paint.Style.Fill);
			m_paintFillRed.Color = Android.Graphics.Color.Argb (220, 255, 0, 0);
			m_paintFillRed.AntiAlias = true;
			m_paintFillRed.SetShadowLayer (2, 2, 2, Android.Graphics.Color.Gray);

			m_paintFillWhite = new Android.Graphics.Paint ();
			m_paintFillWhite.SetStyle (Android.Graphics.Paint.Style.Fill);
			m_paintFillWhite.Color = Android.Graphics.Color.Rgb (255, 255, 255);
			m_paintFillWhite.AntiAlias = true;

			m_paintFillGreen = new Android.Graphics.Paint ();
			m_paintFillGreen.SetStyle (Android.Graphics.Paint.Style.Fill);
			m_paintFillGreen.Color = Android.Graphics.Color.Rgb (0, 162, 0);
			m_paintFillGreen.AntiAlias = true;

			m_paintStrokeGray = new Android.Graphics.Paint ();
			m_paintStrokeGray.SetStyle (Android.Graphics.Paint.Style.Stroke);
			m_paintStrokeGray.StrokeWidth = 2 * m_iMulti;
			m_paintStrokeGray.Color = Android.Graphics.Color.Rgb (64, 64, 64);
			m_paintStrokeGray.AntiAlias = true;


			m_paintStrokeLightGray = new Android.Graphics.Paint ();
			m_paintStrokeLightGray.SetStyle (Android.Graphics.Paint.Style.Stroke);
			m_paintStrokeLightGray.StrokeWidth = 2;
			m_paintStrokeLightGray.Color = Android.Graphics.Color.Rgb (127, 127, 127);
			m_paintStrokeLightGray.AntiAlias = true;

			m_paintStrokeWhite = new Android.Graphics.Paint ();
			m_paintStrokeWhite.SetStyle (Android.Graphics.Paint.Style.Stroke);
			m_paintStrokeWhite.StrokeWidth = 3 * m_iMulti;
			m_paintStrokeWhite.Color = Android.Graphics.Color.Rgb (255, 255, 255);
			m_paintStrokeWhite.AntiAlias = true;

			m_paintStrokeBlue = new Android.Graphics.Paint ();
			m_paintStrokeBlue.SetStyle (Android.Graphics.Paint.Style.Stroke);
			m_paintStrokeBlue.StrokeWidth = 2 * m_iMulti;
			m_paintStrokeBlue.Color = Android.Graphics.Color.Argb (220, 0, 0, 192);
			m_paintStrokeBlue.AntiAlias = true;

			m_penDrawing = new Android.Graphics.Paint ();
			m_penDrawing.SetStyle (Paint.Style.Stroke);
			m_penDrawing.Color = Color.Black;
			m_penDrawing.Alpha = 255;
			m_penDrawing.AntiAlias = true;

			// The internal limit is fixed here. Nothing in this class changes it, and
			// ExternalLimit is clamped to be no lower.
			m_dInternalLimit =  0.3;

			m_iCountPosPrec = 0;
			// Each slot gets its own Point so AddPosPrec can copy coordinates in place without
			// allocating.
			m_vPosPrec = new Point[CURRPOS_SIZE];
			for (int i = 0; i < CURRPOS_SIZE; i++) {
				m_vPosPrec [i] = new Point ();
			}
			// A ViewGroup skips OnDraw unless this flag is cleared, and the disc, crosshair and
			// labels are drawn there.
			this.SetWillNotDraw (false);
		}

		/// <summary>
		/// Disposes the child views and paints only when disposing is true, and only on the first
		/// call. The references are set to null on either path.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (!m_bDisposed) {
				if (disposing) {
					this.m_image.Dispose ();
					this.m_viewCanvas.Dispose ();
					this.m_labelLeft.Dispose ();
					this.m_labelRight.Dispose ();

					this.m_penDrawing.Dispose ();
					this.m_textBlue.Dispose ();
					this.m_textRed.Dispose ();
					this.m_textBackground.Dispose ();
					this.m_paintFillBlue.Dispose ();
					this.m_paintFillRed.Dispose ();
					this.m_paintFillWhite.Dispose ();
					this.m_paintStrokeGray.Dispose ();
					this.m_paintFillGreen.Dispose ();
					this.m_paintStrokeLightGray.Dispose ();
					this.m_paintStrokeWhite.Dispose ();
				}

				m_image = null;
				m_viewCanvas = null;
				m_labelLeft = null;
				m_labelRight = null;
				m_penDrawing = null;
				m_textBlue = null;
				m_textRed = null;
				m_paintFillBlue = null;
				m_paintFillRed = null;
				m_paintFillWhite = null;
				m_paintStrokeGray = null;
				m_paintFillGreen = null;
				m_paintStrokeLightGray = null;
				m_paintStrokeWhite = null;

				m_bDisposed = true;
			}

			// Call base class implementation.
			base.Dispose (disposing);
		}


		/// <summary>
		/// Draws the layer beneath the canvas overlay. It paints the white disc and gray outline in
		/// every status. Only in the two bull's-eye statuses does it add the green on-position
		/// fill, background text, crosshair, centre ring and fixed reference label.
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);

			// Geometry is refreshed before use in case the image size changed since the last pass.
			this.RecalcParameters ();

			canvas.DrawCircle (m_iCenterX, m_iCenterY, m_iRadius, this.m_paintFillWhite);

			if ((m_iStatus == STATUS_BELOWLIMIT) || (m_iStatus == STATUS_OVERLIMIT)) {
				if (m_bOnPosition == true) {
					// When on position, a green disc inset by 5·m_iMulti is drawn. A white disc
					// slightly larger than the centre ring is drawn over its centre, and white
					// crosshair lines go over the green.
					canvas.DrawCircle (this.m_iCenterX, this.m_iCenterY, this.m_iRadius - (5 * m_iMulti), this.m_paintFillGreen);
					canvas.DrawCircle (this.m_iCenterX, this.m_iCenterY, (float)((this.m_iCurrPosSize * 1.1) + m_iMulti), this.m_paintFillWhite);
					canvas.DrawLine (this.m_iCenterX - this.m_iRadius, this.m_iCenterY, this.m_iCenterX + this.m_iRadius, this.m_iCenterY, this.m_paintStrokeWhite);

					// For back references the vertical line spans the whole diameter. Otherwise it
					// starts one north-label height below the top, leaving room for the label.
					if ((m_skReference == StakeoutReference.NorthBack)
						|| (m_skReference == StakeoutReference.SunBack)
						|| (m_skReference == StakeoutReference.TPSBack)) {
						canvas.DrawLine (this.m_iCenterX, this.m_iCenterY - this.m_iRadius, this.m_iCenterX, this.m_iCenterY + this.m_iRadius, this.m_paintStrokeWhite);
					} else {
						canvas.DrawLine (this.m_iCenterX, this.m_iCenterY - this.m_iRadius + this.m_rNorthBounds.Height (), this.m_iCenterX, this.m_iCenterY + this.m_iRadius, this.m_paintStrokeWhite);
					}

				}

                // Gray when on position inside BELOWLIMIT, dark gray otherwise. The text is
                // centred with bounds measured when BackgroundText was last changed.
                if (m_sBackgroundText.Length > 0) {
					if ((this.m_bOnPosition == true) && (this.m_iStatus == STATUS_BELOWLIMIT)) {
						this.m_textBackground.Color = Color.Gray;
                        canvas.DrawText(this.m_sBackgroundText, this.m_iCenterX -  m_rBackgroundBounds.Width() / 2, this.m_iCenterY +  m_rBackgroundBounds.Height() / 2, this.m_textBackground);
		            } else {
						this.m_textBackground.Color = Color.DarkGray;
                        canvas.DrawText(this.m_sBackgroundText, this.m_iCenterX -  m_rBackgroundBounds.Width() / 2, this.m_iCenterY +  m_rBackgroundBounds.Height() / 2, this.m_textBackground);
					}
		        }

				canvas.DrawLine (this.m_iCenterX - this.m_iRadius, this.m_iCenterY, this.m_iCenterX + this.m_iRadius, this.m_iCenterY, this.m_paintStrokeLightGray);
				// Object mode marks the top with a blue vertical line and a chevron whose legs
				// span one north-label height.
				if (m_bStakeMode == StakeoutPanelMode.Object) {
					canvas.DrawLine (this.m_iCenterX, this.m_iCenterY - this.m_iRadius, this.m_iCenterX, this.m_iCenterY + this.m_iRadius, m_paintStrokeBlue);
					canvas.DrawLine (this.m_iCenterX - this.m_rNorthBounds.Height (), this.m_iCenterY - this.m_iRadius + this.m_rNorthBounds.Height (), this.m_iCenterX, this.m_iCenterY - this.m_iRadius, m_paintStrokeBlue);
					canvas.DrawLine (this.m_iCenterX + this.m_rNorthBounds.Height (), this.m_iCenterY - this.m_iRadius + this.m_rNorthBounds.Height (), this.m_iCenterX, this.m_iCenterY - this.m_iRadius, m_paintStrokeBlue);
				} else {
					if ((m_skReference == StakeoutReference.NorthBack)
						|| (m_skReference == StakeoutReference.SunBack)
						|| (m_skReference == StakeoutReference.TPSBack)) {
						canvas.DrawLine (this.m_iCenterX, this.m_iCenterY - this.m_iRadius, this.m_iCenterX, this.m_iCenterY + this.m_iRadius, this.m_paintStrokeLightGray);
					} else {
						canvas.DrawLine (this.m_iCenterX, this.m_iCenterY - this.m_iRadius + this.m_rNorthBounds.Height (), this.m_iCenterX, this.m_iCenterY + this.m_iRadius, this.m_paintStrokeLightGray);
					}
				}
				canvas.DrawCircle (this.m_iCenterX, this.m_iCenterY, (float) (this.m_iCurrPosSize * 1.1), this.m_paintStrokeLightGray);


				// In Point mode the reference sits at a fixed spot: N or the point name at the
				// top, or N just below the bottom edge for NorthBack. The Sun or TPS image goes at
				// the top, or at the bottom for back references. The point name is drawn only when
				// it is non-empty and its bounds have width.
				if (m_bStakeMode == StakeoutPanelMode.Point) {
					if (m_skReference == StakeoutReference.North) {
						canvas.DrawText (NORTH, this.m_iCenterX - this.m_rNorthBounds.Width () / 2, this.m_iCenterY - this.m_iRadius + this.m_rNorthBounds.Height (), m_textBlue);
					} else if (((m_skReference == StakeoutReference.Point) && (this.m_sRefPoint.Length > 0)) && (this.m_rRefPointBounds.Width () > 0)) {
						canvas.DrawText (m_sRefPoint, this.m_iCenterX - this.m_rRefPointBounds.Width () / 2, this.m_iCenterY - this.m_iRadius + this.m_rRefPointBounds.Height () , m_textBlue);
					} else if (m_skReference == StakeoutReference.NorthBack) {
						canvas.DrawText (NORTH, this.m_iCenterX - this.m_rNorthBounds.Width () / 2, this.m_iCenterY + this.m_iRadius + this.m_rNorthBounds.Height (), m_textBlue);
					} else if ((m_skReference == StakeoutReference.Sun) || (m_skReference == StakeoutReference.SunBack)  || (m_skReference == StakeoutReference.TPS) || (m_skReference == StakeoutReference.TPSBack)) {
						if ((m_imgRef != null) && (m_imgRefRed != null)) {
							int iX, iY;

							if ((m_skReference == StakeoutReference.Sun) || (m_skReference == StakeoutReference.TPS)) {
								iX = this.m_iCenterX - m_imgRef.Width / 2;
								iY = this.m_iCenterY - this.m_iRadius;
							} else {
								iX = this.m_iCenterX - m_imgRef.Width / 2;
								iY = this.m_iCenterY + this.m_iRadius - m_imgRef.Height;
							}
							if (m_bConditionsOK) {
								canvas.DrawBitmap (m_imgRef, iX, iY, m_penDrawing);
							} else {
								canvas.DrawBitmap (m_imgRefRed, iX, iY, m_penDrawing);
							}
						}
					}
				}
			}
			// The outline is drawn last so it stays above the green fill.
			canvas.DrawCircle (this.m_iCenterX, this.m_iCenterY, this.m_iRadius, this.m_paintStrokeGray);
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure (widthMeasureSpec, heightMeasureSpec);

			// Recalculates after measuring; RecalcParameters does nothing when the image size is
			// unchanged.
			this.RecalcParameters ();
		}

		/// <summary>
		/// The centre is the image's centre in panel coordinates. The radius is the smaller centre
		/// coordinate minus 5·m_iMulti. An image at 0,0 sized 300×200 with multiplier 1 gives
		/// centre 150,100 and radius 95.
		/// </summary>
		private void RecalcParameters ()
		{
			if ((m_image.Width != this.m_iSaveWidth) || (m_image.Height != this.m_iSaveHeight)) {
				this.m_iCenterX = m_image.Left + m_image.Width / 2;
				this.m_iCenterY = m_image.Top + m_image.Height / 2;
				this.m_iRadius = Math.Min (this.m_iCenterX, this.m_iCenterY) - (5 * m_iMulti);

				// Re-applies the current status to recompute scale and current-position size for
				// the new radius. The status does not change, so the trail is kept.
				this.SetStatus (m_iStatus);

				m_iSaveWidth = m_image.Width;
				m_iSaveHeight = m_image.Height;

				// Re-projects the stored offset at the new scale, inverting y because screen y
				// grows downward.
				this.m_iCurrPosX = (int)(this.m_iCenterX + (this.m_dPosX * this.m_dScaleFactor));
				this.m_iCurrPosY = (int)(this.m_iCenterY - (this.m_dPosY * this.m_dScaleFactor));

				// N is measured once with the label paint. Its bounds also serve as the spacing
				// unit for crosshair gaps, the chevron and label insets.
				if (m_rNorthBounds == null) {
					m_rNorthBounds = new Rect ();
					m_textBlue.GetTextBounds (NORTH, 0, NORTH.Length, m_rNorthBounds);
				}

				// Background text is sized to the radius in pixels.
				m_textBackground.TextSize = this.m_iRadius * 1.0f;
			}
		}

		/// <summary>
		/// Draws the canvas layer. With a valid distance it draws the arrow beyond ExternalLimit
		/// and the bull's-eye within it. With no distance, a valid target direction still gives the
		/// arrow. With neither, as after ResetAll, nothing is drawn.
		/// </summary>
		private void OnCanvasDraw (Android.Graphics.Canvas canvas)
		{
			this.RecalcParameters ();

			this.CalcRefPointBounds ();


			if (m_dDistance.IsValue) {
				if (Math.Abs (m_dDistance.Value) > m_dExternalLimit) {
					DrawCompass (canvas);
				} else {
					DrawBullEye (canvas);
				}
			} else if (m_dTargetDir.IsValue) {
				DrawCompass (canvas);
			}

			// Clears the flag set by BackgroundText, so only SetPosition calls before the next
			// canvas draw treat it as a reason for a full redraw.
			m_bBackTextUpdated = false;
		}

		/// <summary>
		/// Converts stored directions to screen angles measured counterclockwise from the positive
		/// x axis, using x = cx + cos·r and y = cy − sin·r. A target of 0 from SetPosition becomes
		/// π/2, an arrow pointing straight up. Back references add π to both angles.
		/// </summary>
		private void DrawCompass (Android.Graphics.Canvas canvas)
		{
			double angulo = (Math.PI / 2.0) - m_dReferenceDir.Value;
			double angulo2 = (Math.PI / 2.0) - m_dTargetDir.Value;

			if ((m_skReference == StakeoutReference.NorthBack) || (m_skReference == StakeoutReference.SunBack) || (m_skReference == StakeoutReference.TPSBack)) {
				angulo += Math.PI;
				angulo2 += Math.PI;
			}
			
			if (m_bStakeMode == StakeoutPanelMode.Angle) {
				DrawVerticalArrow (canvas, 2, false);
			} else if (m_bStakeMode == StakeoutPanelMode.ESounderRoute) {
				canvas.DrawLine (this.m_iCenterX, this.m_iCenterY - this.m_iRadius, this.m_iCenterX, this.m_iCenterY + this.m_iRadius, this.m_paintStrokeLightGray);
			}

			if (m_dTargetDir.IsValue) {
				// The tip lies on the target angle at radius − 5·m_iMulti. The base centre lies
				// r/3 toward the opposite side, where r/3 uses integer division (radius 100 gives
				// 33).
				this.vCompassPoints [0] = (float)(this.m_iCenterX + (Math.Cos (angulo2) * (this.m_iRadius - (5 * m_iMulti))));
				this.vCompassPoints [1] = (float)(this.m_iCenterY - (Math.Sin (angulo2) * (this.m_iRadius - (5 * m_iMulti))));

				double dXTemp = this.m_iCenterX - (Math.Cos (angulo2) * (this.m_iRadius / 3));
				double dYTemp = this.m_iCenterY + (Math.Sin (angulo2) * (this.m_iRadius / 3));

				// The wings leave the base centre at +135° and +225° from the arrow's direction,
				// each m_iDimCompass·m_iMulti long. The path tip→wing→base→wing therefore forms a
				// notched dart.
				this.vCompassPoints [2] = (float)(dXTemp + (Math.Cos (angulo2 + (0.75 * Math.PI)) * (m_iDimCompass * m_iMulti)));
				this.vCompassPoints [3] = (float)(dYTemp - (Math.Sin (angulo2 + (0.75 * Math.PI)) * (m_iDimCompass * m_iMulti)));

				this.vCompassPoints [4] = (float) dXTemp; 
				this.vCompassPoints [5] = (float) dYTemp;

				this.vCompassPoints [6] = (float)(dXTemp + (Math.Cos (angulo2 + (1.25 * Math.PI)) * (m_iDimCompass * m_iMulti)));
				this.vCompassPoints [7] = (float)(dYTemp - (Math.Sin (angulo2 + (1.25 * Math.PI)) * (m_iDimCompass * m_iMulti)));

				Android.Graphics.Path vPoints = new Android.Graphics.Path ();

				vPoints.MoveTo (vCompassPoints [0], vCompassPoints [1]);
				vPoints.LineTo (vCompassPoints [2], vCompassPoints [3]);
				vPoints.LineTo (vCompassPoints [4], vCompassPoints [5]);
				vPoints.LineTo (vCompassPoints [6], vCompassPoints [7]);
				vPoints.Close ();

				if (m_bConditionsOK) {
					canvas.DrawPath (vPoints, this.m_paintFillBlue);
				} else {
					canvas.DrawPath (vPoints, this.m_paintFillRed);
				}
			}

			// The reference marker sits on the ring at the reference angle, inset so it stays
			// inside the disc.
			if (m_dReferenceDir.IsValue) {
				if ((m_skReference == StakeoutReference.North) || (m_skReference == StakeoutReference.NorthBack)) {
					// The inset is half the diagonal of the N bounds, and the point-name branch
					// uses the same N-based inset. DrawText anchors at the left end of the
					// baseline, so x moves left by half the text width and y down by half its
					// height.
					double dTextSize = Math.Sqrt ((m_rNorthBounds.Height () * m_rNorthBounds.Height ()) + (m_rNorthBounds.Width () * m_rNorthBounds.Width ())) / 2.0;

					float xText = (float)(this.m_iCenterX + (Math.Cos (angulo) * (this.m_iRadius - dTextSize)));
					float yText = (float)(this.m_iCenterY - (Math.Sin (angulo) * (this.m_iRadius - dTextSize)));

					xText -= m_rNorthBounds.Width () / 2;
					yText += m_rNorthBounds.Height () / 2;

					if (m_bConditionsOK) {
						canvas.DrawText (NORTH, xText, yText, this.m_textBlue);
					} else {
						canvas.DrawText (NORTH, xText, yText, this.m_textRed);
					}

				} else if ((m_skReference == StakeoutReference.Point) && (this.m_sRefPoint.Length > 0) && (this.m_rRefPointBounds.Width () > 0)) {
					double dTextSize = Math.Sqrt ((m_rNorthBounds.Height () * m_rNorthBounds.Height ()) + (m_rNorthBounds.Width () * m_rNorthBounds.Width ())) / 2.0;

					float xText = (float)(this.m_iCenterX + (Math.Cos (angulo) * (this.m_iRadius - dTextSize)));
					float yText = (float)(this.m_iCenterY - (Math.Sin (angulo) * (this.m_iRadius - dTextSize)));

					xText -= m_rRefPointBounds.Width () / 2;
					yText += m_rRefPointBounds.Height () / 2;

					if (m_bConditionsOK) {
						canvas.DrawText (m_sRefPoint, xText, yText, this.m_textBlue);
					} else {
						canvas.DrawText (m_sRefPoint, xText, yText, this.m_textRed);
					}

				} else if ((m_skReference == StakeoutReference.Sun) || (m_skReference == StakeoutReference.SunBack) || (m_skReference == StakeoutReference.TPS) || (m_skReference == StakeoutReference.TPSBack)) {
					if ((m_imgRef != null) && (m_imgRefRed != null)) {
						// Images are inset by half their width and centred on the computed point.
						int iPosX = (int)(this.m_iCenterX + (Math.Cos (angulo) * (this.m_iRadius - (m_imgRef.Width / 2))));
						int iPosY = (int)(this.m_iCenterY - (Math.Sin (angulo) * (this.m_iRadius - (m_imgRef.Width / 2))));

						iPosX -= m_imgRef.Width / 2;
						iPosY -= m_imgRef.Height / 2;

						if (m_bConditionsOK) {
							canvas.DrawBitmap (m_imgRef, iPosX, iPosY, this.m_penDrawing);
						} else {
							canvas.DrawBitmap (m_imgRefRed, iPosX, iPosY, this.m_penDrawing);
						}
					}

					// The opposite image, when set, sits diametrically across and has no red
					// variant.
					if (m_imgRefOpposite != null) {
						int iPosX = (int)(this.m_iCenterX + (Math.Cos (angulo + Math.PI) * (this.m_iRadius - (m_imgRefOpposite.Width / 2))));
						int iPosY = (int)(this.m_iCenterY - (Math.Sin (angulo + Math.PI) * (this.m_iRadius - (m_imgRefOpposite.Width / 2))));

						iPosX -= m_imgRefOpposite.Width / 2;
						iPosY -= m_imgRefOpposite.Height / 2;

						canvas.DrawBitmap (m_imgRefOpposite, iPosX, iPosY, this.m_penDrawing);
					}
				}
			}
		}

		/// <summary>
		/// The centre dot's radius is r/6 beyond the internal limit and r/3 within it, matching
		/// m_iCurrPosSize. Trail marks are squares 4·m_iMulti pixels wide.
		/// </summary>
		private void DrawBullEye (Android.Graphics.Canvas canvas)
		{
			int iCentralDim;

			// The newest position enters the trail first. The loop below starts at index 1, so the
			// trail skips the current position, which is drawn as the larger circle instead.
			// A position enters the trail only once per SetPosition change.
			if (m_bPosAvail) {
				m_bPosAvail = false;
				AddPosPrec (this.m_iCurrPosX, m_iCurrPosY);
			}

			int iDim = 2 * m_iMulti;
			for (int iCountInc = 1; iCountInc < m_iCountPosPrec; iCountInc++) {
				canvas.DrawRect (m_vPosPrec [iCountInc].X - iDim, m_vPosPrec [iCountInc].Y - iDim, m_vPosPrec [iCountInc].X + iDim, m_vPosPrec [iCountInc].Y + iDim, this.m_paintFillBlue);
			}

			if (Math.Abs (m_dDistance.Value) > this.m_dInternalLimit) {
				iCentralDim = (int) (this.m_iRadius / 6);
			} else {
				iCentralDim = (int) (this.m_iRadius / 3);
			}

			// The current position is drawn on every redraw once a position has entered the trail.
			if (m_iCountPosPrec > 0) {
				if (m_bConditionsOK) {
					canvas.DrawCircle (m_iCurrPosX, m_iCurrPosY, iCentralDim, this.m_paintFillBlue);
				} else {
					canvas.DrawCircle (m_iCurrPosX, m_iCurrPosY, iCentralDim, this.m_paintFillRed);
				}
			}
		}

		/// <summary>
		/// Shifts each slot up by one, dropping the last, and writes the current pixel position
		/// into slot 0. The count grows until it reaches the array length. The coordinates are read
		/// from m_iCurrPosX and m_iCurrPosY.
		/// </summary>
		private void AddPosPrec(int iX, int iY)
		{
			for (int iCount = m_vPosPrec.Length -1; iCount > 0; iCount--) {
				m_vPosPrec[iCount].X = m_vPosPrec[iCount - 1].X;
				m_vPosPrec[iCount].Y = m_vPosPrec[iCount - 1].Y;
			}
			if (m_iCountPosPrec < m_vPosPrec.Length) {
				m_iCountPosPrec++;
			}
			m_vPosPrec[0].X = this.m_iCurrPosX;
			m_vPosPrec[0].Y = this.m_iCurrPosY;
		}

		private void DrawVerticalArrow (Android.Graphics.Canvas canvas, int iAddWidth, bool bArrow)
		{

		}

		/// <summary>
		/// Applies the given style resource to both labels.
		/// </summary>
		public void SetLabelStyle (Context context, int iStyle)
		{
			m_labelLeft.SetTextAppearance (context, iStyle);
			m_labelRight.SetTextAppearance (context, iStyle);
		}

		/// <summary>
		/// Clears the labels, distance, target direction and trail but keeps the reference
		/// direction and limits. With distance and target invalid, the canvas draws nothing until
		/// the next reading.
		/// </summary>
		public void ResetAll ()
		{
			m_bBackTextUpdated = false;
			m_labelLeft.Text = "";
			m_labelRight.Text = "";

			m_dDistance.Reset ();
			m_dTargetDir.Reset ();

			// The status is set directly rather than through SetStatus, so the last scale factor
			// is left as is.
			m_iStatus = STATUS_NONE;
			m_viewCanvas.Invalidate ();

			m_iCountPosPrec = 0;
			m_iCurrPosX = 0;
			m_iCurrPosY = 0;
		}

		/// <summary>
		/// Handles a direction-only update. It clears the distance so OnCanvasDraw draws the arrow,
		/// fixes the reference at 0 (angle π/2, N at the top) and enters COMPASS.
		/// </summary>
		public void SetDirection (double dValue, string sValue, string sDeviation)
		{
			bool bUpdated = false;

			m_dDistance.Reset ();

			m_dReferenceDir.IsValue = true;
			m_dReferenceDir.Value = 0;

			// In ESounderRoute the value is stored unchanged and always counts as an update, so
			// the arrow is drawn at π/2 − dValue.
			if (m_bStakeMode == StakeoutPanelMode.ESounderRoute) {
				m_dTargetDir.Value = dValue;
				m_dTargetDir.IsValue = true;
				bUpdated = true;
			} else {
				// Otherwise the angle is normalised and stored as π/2 − dValue. Because π/2 −
				// stored equals the previous dValue, the test compares old and new values and
				// ignores changes under 1/3600.
				dValue = Maths.AdjustAngle (dValue, AngleType.atRadians);
				if (!m_dTargetDir.IsValue || (Math.Abs ((Math.PI / 2.0) - m_dTargetDir.Value - dValue) >= (1.0 / 3600.0))) {
					m_dTargetDir.Value = (Math.PI / 2.0) - dValue;
					m_dTargetDir.IsValue = true;
					bUpdated = true;
				}
			}

			m_labelLeft.Text = sValue;
			m_labelRight.Text = sDeviation;

			// The panel layer is redrawn only on entering COMPASS, which removes the bull's-eye
			// decorations. The canvas is redrawn on entry or when the target changed.
			if (m_iStatus != STATUS_COMPASS) {
				Invalidate ();
			}

			if ((m_iStatus != STATUS_COMPASS) || bUpdated) {
				m_iStatus = STATUS_COMPASS; 
				m_viewCanvas.Invalidate ();
			}	
		}

		/// <summary>
		/// Works like the other SetDirection, but takes the reference direction as given and, in
		/// ESounderRoute only, updates the conditions flag. A change in the reference direction
		/// alone does not invalidate the canvas.
		/// </summary>
		public void SetDirection (double dValue, double dCurrRefDir, string sValue, string sDeviation, bool bOKConditions)
		{
			bool bUpdated = false;

			m_dDistance.Reset ();

			m_dReferenceDir.IsValue = true;
			m_dReferenceDir.Value = dCurrRefDir;

			if (m_bStakeMode == StakeoutPanelMode.ESounderRoute) {
				this.m_bConditionsOK = bOKConditions;
				m_dTargetDir.Value = dValue;
				m_dTargetDir.IsValue = true;
				bUpdated = true;
			} else {
				dValue = Maths.AdjustAngle (dValue, AngleType.atRadians);
				if (!m_dTargetDir.IsValue || (Math.Abs ((Math.PI / 2.0) - m_dTargetDir.Value - dValue) >= (1.0 / 3600.0))) {
					m_dTargetDir.Value = (Math.PI / 2.0) - dValue;
					m_dTargetDir.IsValue = true;
					bUpdated = true;
				}
			}


			m_labelLeft.Text = sValue;
			m_labelRight.Text = sDeviation;

			if (m_iStatus != STATUS_COMPASS) {
				Invalidate ();
			}
			if ((m_iStatus != STATUS_COMPASS) || bUpdated) {
				m_iStatus = STATUS_COMPASS; 
				m_viewCanvas.Invalidate ();
			}	
		}

		/// <summary>
		/// Main update path. Beyond ExternalLimit it drives the arrow; within it, the bull's-eye
		/// plots (dXPos, dYPos) at m_dScaleFactor. With limits 1.0 and 0.3 and Tolerance 0.05,
		/// distances 2.0, 0.6, 0.2 and 0.04 give COMPASS, OVERLIMIT, BELOWLIMIT and BELOWLIMIT on
		/// position. Absolute distance is compared, so negative distances act like positive ones.
		/// </summary>
		public void SetPosition (double dTargetDirection, double dCurrRefDir, double dDist, double dXPos, double dYPos, string sDistance, string sValueRight, bool bOKConditions)
		{
			m_labelLeft.Text = sDistance;
			m_labelRight.Text = sValueRight;

			// Stored before branching so a later resize can re-project the offset.
			this.m_dPosX = dXPos;
			this.m_dPosY = dYPos;

			if (Math.Abs (dDist) > this.m_dExternalLimit) {
				bool bUpdated = false;

				dTargetDirection = Maths.AdjustAngle (dTargetDirection, AngleType.atRadians);

				m_dDistance.IsValue = true;
				m_dDistance.Value = dDist;

				m_bOnPosition = false;

				// Each direction is replaced only when it moves by at least m_dUpdateTolerance
				// (5°); smaller changes keep the arrow as drawn.
				if (!m_dTargetDir.IsValue || (Math.Abs (m_dTargetDir.Value - dTargetDirection) >= this.m_dUpdateTolerance)) {
					m_dTargetDir.Value = dTargetDirection;
					m_dTargetDir.IsValue = true;
					bUpdated = true;
				}

				dCurrRefDir = Maths.AdjustAngle (dCurrRefDir, AngleType.atRadians);

				if (!m_dReferenceDir.IsValue || (Math.Abs (m_dReferenceDir.Value - dCurrRefDir) >= this.m_dUpdateTolerance)) {
					m_dReferenceDir.Value = dCurrRefDir;
					m_dReferenceDir.IsValue = true;
					bUpdated = true;
				}

				// The status is set directly, without SetStatus, so the trail count survives here.
				// It is reset when SetStatus later switches to a bull's-eye status.
				if (m_iStatus != STATUS_COMPASS) {
					m_iStatus = STATUS_COMPASS; 
					bUpdated = true;
					Invalidate ();
				}
	
				// m_iStatus is already STATUS_COMPASS at this point. What triggers the canvas
				// redraw is a status change, a direction change or a change in the conditions flag.
				if ((m_iStatus != STATUS_COMPASS) || bUpdated || (m_bConditionsOK != bOKConditions)) {
					m_iStatus = STATUS_COMPASS; 
					m_viewCanvas.Invalidate ();
				}
			
			} else {

				m_dDistance.IsValue = true;
				m_dDistance.Value = dDist;

				if ( Math.Abs (m_dDistance.Value) > this.m_dInternalLimit) {
					m_bOnPosition = false;

					bool bStatusUpdated = false;
					// SetStatus must run before the pixel position is computed below because it
					// sets this zone's scale. It also clears the trail on a zone change.
					if (m_iStatus != STATUS_OVERLIMIT) {
						bStatusUpdated = true;
						SetStatus (STATUS_OVERLIMIT);
						Invalidate ();
					}

					// Converts the offset to pixels with y inverted: centre 150,100, scale 100 and
					// offset 0.5, 0.2 give 200,80.
					int iX = (int)(this.m_iCenterX + (dXPos * this.m_dScaleFactor));
					int iY = (int)(this.m_iCenterY - (dYPos * this.m_dScaleFactor));

					// A status, conditions or background-text change queues the position for the
					// trail and redraws the canvas, plus the panel layer on a text change.
					// Otherwise the canvas is redrawn only if the pixel position moved.
					if (bStatusUpdated || (this.m_bConditionsOK != bOKConditions) || m_bBackTextUpdated) {
						SetStatus (STATUS_OVERLIMIT);

						m_bPosAvail = true;
						
						this.m_iCurrPosX = iX;
						this.m_iCurrPosY = iY;

						if (m_bBackTextUpdated) {
							Invalidate();
						}
						m_viewCanvas.Invalidate ();

						
					} else if ((iX != this.m_iCurrPosX) || (iY != this.m_iCurrPosY)) {
						m_bPosAvail = true;
						this.m_iCurrPosX = iX;
						this.m_iCurrPosY = iY;

						m_viewCanvas.Invalidate ();
					}

					
				} else {
					bool bStatusUpdated = false;
					bool bPreviousOnPosition = this.m_bOnPosition;
					// Entering or leaving the Tolerance circle toggles the green fill on the panel
					// layer, so it counts as a status change.
					m_bOnPosition = Math.Abs (dDist) <= this.m_dTolerance;

					if ((m_iStatus != STATUS_BELOWLIMIT) || (this.m_bOnPosition != bPreviousOnPosition)) {
						bStatusUpdated = true;
						SetStatus (STATUS_BELOWLIMIT);
						Invalidate ();
					}

					int iX = (int)(this.m_iCenterX + (dXPos * this.m_dScaleFactor));
					int iY = (int)(this.m_iCenterY - (dYPos * this.m_dScaleFactor));

					if (bStatusUpdated || (this.m_bConditionsOK != bOKConditions) || (this.m_bOnPosition != bPreviousOnPosition) || m_bBackTextUpdated) {
						SetStatus (STATUS_BELOWLIMIT);

						m_bPosAvail = true;

						this.m_iCurrPosX = iX;
						this.m_iCurrPosY = iY;

						if (m_bBackTextUpdated) {
							Invalidate();
						}
						m_viewCanvas.Invalidate ();
					} else if ((iX != m_iCurrPosX) || (iY != m_iCurrPosY)) {
						m_bPosAvail = true;

						this.m_iCurrPosX = iX;
						this.m_iCurrPosY = iY;

						m_viewCanvas.Invalidate ();
					}
				}
			}
			// Assigned last so every comparison above sees the previous flag.
			this.m_bConditionsOK = bOKConditions;
		}

		/// <summary>
		/// Only a changed value is stored and measured, at the background paint's current size,
		/// which RecalcParameters sets to the radius. The flag makes the next SetPosition redraw
		/// both layers.
		/// </summary>
		public string BackgroundText {
			set {
				if (value != m_sBackgroundText) {
					m_sBackgroundText = value;
					m_bBackTextUpdated = true;
					m_textBackground.GetTextBounds (m_sBackgroundText, 0, m_sBackgroundText.Length, m_rBackgroundBounds);
				}
			}
		}

		/// <summary>
		/// Each assignment of ESounderRoute halves m_iDimCompass with integer division: 16 to 8,
		/// then 4 on a second assignment. The ExternalLimit clamp depends on this mode, so the
		/// order of setting the two matters.
		/// </summary>
		public StakeoutPanelMode StakeoutMode {
			set{ 
				this.m_bStakeMode = value;
				if (m_bStakeMode == StakeoutPanelMode.ESounderRoute) {
					m_iDimCompass /= 2;
				}
			}
		}

		public  StakeoutReference ReferenceDirection {
			set {
				m_skReference = value;
			}
		}

		/// <summary>
		/// Decodes the resource id to a bitmap. The Sun/TPS marker is drawn only once both this and
		/// ReferenceRedImage are set.
		/// </summary>
		public int ReferenceImage {
			set {
				m_imgRef = BitmapFactory.DecodeResource (this.Resources, value);
			}
		}

		public int ReferenceRedImage {
			set {
				m_imgRefRed = BitmapFactory.DecodeResource (this.Resources, value);
			}
		}

		/// <summary>
		/// Drawn across from the reference marker in the compass view only.
		/// </summary>
		public int ReferenceOppositeImage {
			set {
				m_imgRefOpposite = BitmapFactory.DecodeResource (this.Resources, value);
			}
		}

		/// <summary>
		/// Only a change is applied. Re-applying the current status leaves the trail intact because
		/// the status value is unchanged.
		/// </summary>
		public double Tolerance {
			set {
				if (value != m_dTolerance) {
					m_dTolerance = value;

					this.SetStatus(this.m_iStatus);
				}
			}
		} 

		/// <summary>
		/// Outside ESounderRoute the limit is raised to at least the internal limit, so 0.2 becomes
		/// 0.3. The scale for the current status is then recomputed.
		/// </summary>
		public double ExternalLimit {
			get{ return m_dExternalLimit; } 
			set {
				m_dExternalLimit = value;
				if ((this.m_bStakeMode != StakeoutPanelMode.ESounderRoute) && (this.m_dExternalLimit <= this.m_dInternalLimit)) {
					m_dExternalLimit = this.m_dInternalLimit;
				}

				this.SetStatus(this.m_iStatus);
			}
		}

		/// <summary>
		/// Discards the cached bounds and remeasures. An empty name leaves the bounds null; the
		/// draw code checks the name's length before reading the bounds.
		/// </summary>
		public string ReferencePoint {
			set {
				m_sRefPoint = value;
				if (m_rRefPointBounds != null) {
					m_rRefPointBounds.Dispose ();
					m_rRefPointBounds = null;
				}
				this.CalcRefPointBounds ();
			}
		}

		public TextView LabelLeft {
			get{ return m_labelLeft; }
		}

		public TextView LabelRight {
			get{ return m_labelRight; }
		}

		/// <summary>
		/// Clears the trail on a status change because earlier pixel positions were plotted at a
		/// different scale. Only OVERLIMIT and BELOWLIMIT set the scale factor; NONE and COMPASS
		/// keep the last one.
		/// </summary>
		private void SetStatus (int iStatus)
		{
			if (m_iStatus != iStatus) {
				m_iCountPosPrec = 0;
			}
			this.m_iStatus = iStatus;
			if (m_iStatus == STATUS_OVERLIMIT ) {
				m_dScaleFactor = m_iRadius / m_dExternalLimit;
			} else if (m_iStatus == STATUS_BELOWLIMIT) {
				m_dScaleFactor = m_iRadius / m_dInternalLimit;
			} 

			if (m_iStatus == STATUS_BELOWLIMIT) {
				m_iCurrPosSize = m_iRadius / 3;
			} else {
				m_iCurrPosSize = m_iRadius / 6;
			}
		}

		/// <summary>
		/// Measures the reference point name once and keeps the result until ReferencePoint drops
		/// it; an empty name is never measured.
		/// </summary>
		private void CalcRefPointBounds ()
		{
			if ((m_rRefPointBounds == null) && (m_sRefPoint.Length > 0)) {
				m_rRefPointBounds = new Rect ();
				m_textBlue.GetTextBounds (m_sRefPoint, 0, m_sRefPoint.Length, m_rRefPointBounds);
			}
		}
	}
}
