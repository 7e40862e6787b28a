/*
 * Draws a polar sky plot of satellites on an Android view, with the outer ring as the horizon and
 * the centre as the zenith, each tracked satellite shown as a circle coloured by constellation and
 * labelled with its number. UpdateSatellite only stores the satellite collection. OnDraw reads it
 * on each redraw, recomputes screen positions into vPositions and recounts the per-constellation
 * totals read by the count properties. OnTouch then uses those stored positions to find the
 * satellite under a released touch and hands it to the registered listener, so counts and hit
 * areas always match the most recent draw.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Instruments.GPS;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class GPSSkyPlot : View, Android.Views.View.IOnTouchListener
	{
		/// <summary>
		/// Radii in dp, multiplied by screen density in Initialize; the larger one is chosen for
		/// tablets.
		/// </summary>
		private const short RADIUS_SAT_SMALL = 14;
		private const short RADIUS_SAT_BIG = 20;

		private ISkyPlotListener m_SkyPlotListener;

		private int iCountGPS;
		private int iCountGLS;
		private int iCountSBAS;
		private int iCountBDU;
		private int iCountGAL;
		/// <summary>
		/// Counts tracked satellites that are not fixed, whatever their constellation.
		/// </summary>
		private int iCountNOT;

		private Paint paintBlack;
		private Paint paintGray;
		private Paint paintGPS;
		private Paint paintGLN;
		private Paint paintSBAS;
		private Paint paintBDU;
		private Paint paintGAL;
		private Paint paintNoFixed;
		private Paint paintText;
		private Paint paintText_Gray;
		private Paint paintText_Red;

		private MIRITIA.Instruments.GPS.Satellites m_satellites;

		/// <summary>
		/// Indexed by satellite number from 1 to 300, with slot 0 unused; (-1, -1) marks a
		/// satellite not drawn in the last OnDraw, which OnTouch skips.
		/// </summary>
		private Point[] vPositions = new Point[301];

		/// <summary>
		/// Set for the duration of OnDraw so that a nested call does nothing instead of redrawing
		/// over a half-finished plot.
		/// </summary>
		private bool mPainting;
		private bool m_bDisposed;

		/// <summary>
		/// In degrees, since OnDraw divides it by 90; zero or less draws no mask ring.
		/// </summary>
		private double m_dElevationMask;
		private float iRSat;
		private float dimTextCoord;
		private float dimTextSat;

		public GPSSkyPlot(Context context) : base(context)
		{
			Initialize(context, null);
		}
		public GPSSkyPlot(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context, attrs);
		}
		public GPSSkyPlot(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context, attrs);
		}

		private void Initialize(Context context, IAttributeSet attrs)
		{
			m_bDisposed = false;
			// These defaults stand when the view is built without XML attributes; with attributes,
			// the styled values override them.
			dimTextSat = DimensionConverter.stringToDimensionPixelSize("14sp", Resources.DisplayMetrics);
			dimTextCoord = DimensionConverter.stringToDimensionPixelSize("18sp", Resources.DisplayMetrics);
			if (attrs != null)
			{
				TypedArray a = context.ObtainStyledAttributes(attrs, MIRITIA.Instruments.GPS.Resource.Styleable.SkyPlot);

				dimTextSat = a.GetDimension(MIRITIA.Instruments.GPS.Resource.Styleable.SkyPlot_satelliteTextSize, DimensionConverter.stringToDimensionPixelSize("14sp", Resources.DisplayMetrics));
				dimTextCoord = a.GetDimension(MIRITIA.Instruments.GPS.Resource.Styleable.SkyPlot_coordinateTextSize, DimensionConverter.stringToDimensionPixelSize("18sp", Resources.DisplayMetrics));
				a.Recycle();
			}

			m_dElevationMask = 0;
			m_SkyPlotListener = null;
			mPainting = false;

			paintBlack = new Paint();
			paintBlack.AntiAlias = true;
			paintBlack.Color = Color.Black;
			paintBlack.SetStyle(Paint.Style.Stroke);
			paintBlack.StrokeWidth = 2;

			paintGray = new Paint();
			paintGray.AntiAlias = true;
			paintGray.Color = Color.Gray;
			paintGray.SetStyle(Paint.Style.Stroke);
			paintGray.StrokeWidth = 1;

			paintGPS = new Paint();
			paintGPS.AntiAlias = true;
			paintGPS.Color = Color.Black;
			paintGPS.SetStyle(Paint.Style.Fill);
			paintGPS.StrokeWidth = 1;

			paintGLN = new Paint();
			paintGLN.AntiAlias = true;
			paintGLN.Color = Color.Red;
			paintGLN.SetStyle(Paint.Style.Fill);
			paintGLN.StrokeWidth = 1;

			paintSBAS = new Paint();
			paintSBAS.AntiAlias = true;
			paintSBAS.Color = Color.Navy;
			paintSBAS.SetStyle(Paint.Style.Fill);
			paintSBAS.StrokeWidth = 1;

			paintBDU = new Paint();
			paintBDU.AntiAlias = true;
			paintBDU.Color = Color.Argb(255, 0, 128, 0);
			paintBDU.SetStyle(Paint.Style.Fill);
			paintBDU.StrokeWidth = 1;

			paintGAL = new Paint();
			paintGAL.AntiAlias = true;
			paintGAL.Color = Color.Argb(255, 0, 0, 192);
			paintGAL.SetStyle(Paint.Style.Fill);
			paintGAL.StrokeWidth = 1;

			paintNoFixed = new Paint();
			paintNoFixed.AntiAlias = true;
			paintNoFixed.Color = Color.Gray;
			paintNoFixed.SetStyle(Paint.Style.Fill);
			paintNoFixed.StrokeWidth = 1;

			paintText = new Paint();
			paintText.AntiAlias = true;
			paintText.Color = Color.White;
			paintText.SetStyle(Paint.Style.FillAndStroke);
			paintText.FakeBoldText = true;
			paintText.TextAlign = Paint.Align.Center;
			paintText.TextSize = dimTextSat;

			paintText_Gray = new Paint();
			paintText_Gray.AntiAlias = true;
			paintText_Gray.Color = Color.Gray;
			paintText_Gray.SetStyle(Paint.Style.FillAndStroke);
			paintText_Gray.FakeBoldText = true;
			paintText_Gray.TextAlign = Paint.Align.Center;
			paintText_Gray.TextSize = dimTextCoord;

			paintText_Red = new Paint();
			paintText_Red.AntiAlias = true;
			paintText_Red.Color = Color.Red;
			paintText_Red.SetStyle(Paint.Style.Stroke);
			paintText_Red.FakeBoldText = true;
			paintText_Red.TextAlign = Paint.Align.Center;
			paintText_Red.TextSize = dimTextCoord;

			if (Utils.IsTablet(context))
				iRSat = RADIUS_SAT_BIG * Resources.DisplayMetrics.Density;
			else
				iRSat = RADIUS_SAT_SMALL * Resources.DisplayMetrics.Density;

			// Inicialización de las posiciones
			for (int i = 1; i <= 300; i++)
				vPositions[i] = new Point(-1, -1);

			this.SetOnTouchListener(this);
		}

		~GPSSkyPlot()
		{
			// Passes false so that only the base cleanup runs and the managed Paint objects are
			// left alone.
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls do nothing after the first.
			if (!m_bDisposed)
			{
				if (disposing)
				{
					if (paintGPS != null) { paintGPS.Dispose(); paintGPS = null; }
					if (paintGLN != null) { paintGLN.Dispose(); paintGLN = null; }
					if (paintSBAS != null) { paintSBAS.Dispose(); paintSBAS = null; }
					if (paintBlack != null) { paintBlack.Dispose(); paintBlack = null; }
					if (paintGray != null) { paintGray.Dispose(); paintGray = null; }
					if (paintBDU != null) { paintBDU.Dispose(); paintBDU = null; }
					if (paintGAL != null) { paintGAL.Dispose(); paintGAL = null; }
					if (paintNoFixed != null) { paintNoFixed.Dispose(); paintNoFixed = null; }
					if (paintText != null) { paintText.Dispose(); paintText = null; }
					if (paintText_Gray != null) { paintText_Gray.Dispose(); paintText_Gray = null; }
					if (paintText_Red != null) { paintText_Red.Dispose(); paintText_Red = null; }
				}
				m_bDisposed = true;
				base.Dispose(disposing);
			}
		}

		public void RegisterSkyPlotListener(ISkyPlotListener listener)
		{
			m_SkyPlotListener = listener;
		}

		public void RemoveSkyPlotListener()
		{
			m_SkyPlotListener = null;
		}

		/// <summary>
		/// Keeps only the reference; positions and counts change at the next OnDraw.
		/// </summary>
		public void UpdateSatellite(MIRITIA.Instruments.GPS.Satellites satellites)
		{
			m_satellites = satellites;
		}

		/// <summary>
		/// These counts are filled in by OnDraw and stay zero until the first draw with satellites.
		/// </summary>
		public int GPSCount
		{
			get { return iCountGPS; }
		}
		public int GlonassCount
		{
			get { return iCountGLS; }
		}
		public int SBASCount
		{
			get { return iCountSBAS; }
		}
		public int BeiDouCount
		{
			get { return iCountBDU; }
		}
		public int GalileoCount
		{
			get { return iCountGAL; }
		}
		public int GPSNotUsedCount
		{
			get { return iCountNOT; }
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			if (!mPainting)
			{
				mPainting = true;

				canvas.DrawColor(Color.Transparent);

				string texto;
				Rect boundary = new Rect();

				int iWidth = this.MeasuredWidth;
				// Reserves 48dp below the plot, and the radius fits the smaller of height and
				// width. Example: width 1080, measured height 1200, density 3 gives iHeight 1056;
				// if iHeightText comes to 144, iRMax = (1056 - 144) / 2 = 456, and since 1056 <
				// 1080 the width branch is not taken.
				int iHeight = this.MeasuredHeight - (int)(48 * Resources.DisplayMetrics.Density);
				int iHeightText = MIRITIA.Core.Graphics.DPToPixel(this.Context, 48);
				int iRMax = (iHeight - iHeightText) / 2;
				if (iHeight > iWidth)
					iRMax = (iWidth - iHeightText) / 2;

				int iX = this.MeasuredWidth / 2;
				// The centre is shifted 12dp upward from the middle of the view.
				int iY = (this.MeasuredHeight / 2) - (int)(12 * Resources.DisplayMetrics.Density);
				int sep = (int)(24 * Resources.DisplayMetrics.Density);

				// A white filled disc is drawn first so the outline and rings sit on an opaque
				// background.
				Paint paintDarken = new Paint();
				paintDarken.AntiAlias = true;
				paintDarken.SetStyle(Paint.Style.Fill);
				paintDarken.Color = Color.White;
				canvas.DrawCircle(iX, iY, iRMax, paintDarken);
				canvas.DrawCircle(iX, iY, iRMax, paintBlack);
				// Radius falls off linearly with elevation, so the half-radius ring is the 45°
				// elevation line.
				canvas.DrawCircle(iX, iY, iRMax / 2, paintGray);

				if (m_dElevationMask > 0)
				{
					// Same linear scale as the satellites: with iRMax 456 and a 15° mask, the ring
					// radius is 456 - 15 * 456 / 90 = 380.
					int iRMask = (int)(iRMax - (m_dElevationMask * iRMax / 90));
					canvas.DrawCircle(iX, iY, iRMask, paintText_Red);

					texto = m_dElevationMask.ToString() + "°";
					// Only the first character is measured; its height sets how far above the
					// centre line the mask label is placed.
					paintText.GetTextBounds(texto, 0, 1, boundary);
					canvas.DrawText(texto, iX - iRMask, iY - boundary.Height(), paintText_Red);
				}
				canvas.DrawLine(iX - iRMax + sep, iY, iX + iRMax - sep, iY, paintGray);
				canvas.DrawLine(iX, iY - iRMax + sep, iX, iY + iRMax - sep, paintGray);
				// The bounds of "W" serve as the inset for all four compass letters.
				paintText.GetTextBounds("W", 0, 1, boundary);
				canvas.DrawText("E", iX + iRMax - boundary.Width(), iY, paintText_Gray);
				canvas.DrawText("N", iX, iY - iRMax + boundary.Height() + 4, paintText_Gray);
				canvas.DrawText("W", iX - iRMax + boundary.Width(), iY, paintText_Gray);
				canvas.DrawText("S", iX, iY + iRMax - 4, paintText_Gray);

				// Counts are rebuilt from scratch on every draw.
				iCountGPS = 0;
				iCountGLS = 0;
				iCountSBAS = 0;
				iCountBDU = 0;
				iCountGAL = 0;
				iCountNOT = 0;
				if (m_satellites != null)
				{
					double dAngulo, dRadio;
					MIRITIA.Instruments.GPS.Satellite satellite;
					Paint paint;

					for (int i = 1; i <= 300; i++)
					{
						satellite = m_satellites.SatelliteList[i];
						if (satellite != null && satellite.Tracked)
						{
							// Azimuth and elevation are in radians. Subtracting azimuth from π/2
							// puts azimuth 0 at the top and turns clockwise: azimuth π/2 gives
							// angle 0, which lands to the right. Elevation π/2 gives radius 0, the
							// centre, and elevation 0 gives iRMax.
							dAngulo = (Math.PI / 2) - satellite.Azimut;
							dRadio = (1 - satellite.Elevation / (Math.PI / 2)) * iRMax;
							vPositions[i].X = (int)(iX + Math.Cos(dAngulo) * dRadio);
							// Screen Y grows downward, hence the subtraction.
							vPositions[i].Y = (int)(iY - Math.Sin(dAngulo) * dRadio);

							texto = satellite.SVNumber.ToString();
							// A fixed satellite of a type not listed below keeps this gray paint
							// and adds to no count.
							paint = paintNoFixed;
							if (satellite.Fixed)
							{
								if (satellite.Type == MIRITIA.Instruments.GPS.SatelliteType.stGLONASS)
								{
									iCountGLS++;
									paint = paintGLN;
								}
								else if (satellite.Type == MIRITIA.Instruments.GPS.SatelliteType.stGPS)
								{
									iCountGPS++;
									paint = paintGPS;
								}
								else if (satellite.Type == MIRITIA.Instruments.GPS.SatelliteType.stSBAS)
								{
									iCountSBAS++;
									paint = paintSBAS;
								}
								else if (satellite.Type == MIRITIA.Instruments.GPS.SatelliteType.stBEIDOU)
								{
									iCountBDU++;
									paint = paintBDU;
								}
								else if (satellite.Type == MIRITIA.Instruments.GPS.SatelliteType.stGALILEO)
								{
									iCountGAL++;
									paint = paintGAL;
								}

								canvas.DrawCircle(vPositions[i].X, vPositions[i].Y, iRSat, paint);
								
								boundary = new Rect();
								paintText.GetTextBounds(texto, 0, texto.Length, boundary);
								// Top is negative for text above the baseline, so this offset
								// centres the label vertically on the circle.
								canvas.DrawText(texto, vPositions[i].X, vPositions[i].Y - boundary.Top - boundary.Height() / 2, paintText);
							}
							else
							{
								iCountNOT++;
								canvas.DrawCircle(vPositions[i].X, vPositions[i].Y, iRSat, paintNoFixed);
								
								boundary = new Rect();
								paintText.GetTextBounds(texto, 0, texto.Length, boundary);
								canvas.DrawText(texto, vPositions[i].X, vPositions[i].Y - boundary.Top - boundary.Height() / 2, paintText);
							}
						}
						else
						{
							// Untracked or missing satellites get -1 so a touch cannot select
							// them.
							vPositions[i].X = -1;
							vPositions[i].Y = -1;
						}
					}
				}
				mPainting = false;
			}
		}

		public bool OnTouch(View v, MotionEvent e)
		{
			// Only the release acts, and every event returns true so the view keeps receiving the
			// rest of the gesture.
			if (e.ActionMasked == MotionEventActions.Up)
			{
				// Pulsación
				if (m_SkyPlotListener != null)
				{
					int PRN = -1;
					Point pt;
					// Searching from the highest number down picks the satellite drawn last, the
					// one on top, when circles overlap.
					for (int i = 300; i >= 1; i--)
					{
						pt = vPositions[i];
						// The hit area is a square of side 2 * iRSat around the stored centre, not
						// the circle itself.
						if (pt.X >= 0 && pt.Y >= 0 && e.GetX() >= pt.X - iRSat && e.GetX() <= pt.X + iRSat && e.GetY() >= pt.Y - iRSat && e.GetY() <= pt.Y + iRSat)
						{
							PRN = i;
							break;
						}
					}
					if (PRN >= 1)
					{
						MIRITIA.Instruments.GPS.Satellite satellite = m_satellites.SatelliteList[PRN];
						m_SkyPlotListener.OnSatClick(satellite);
					}
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Write-only; the new mask shows on the next draw.
		/// </summary>
		public double ElevationMask
		{
			set { m_dElevationMask = value; }
		}
	}
}
