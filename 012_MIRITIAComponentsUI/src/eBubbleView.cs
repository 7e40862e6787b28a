/*
 * A circular level display: Update turns an X/Y tilt into an offset capped at a maximum and
 * redraws only when the data flag or coordinates change. OnDraw paints a filled disc, places a
 * bubble at the scaled offset, and colours it by tolerance or by an interference flag. It then
 * draws two border rings and, when enabled, a north marker placed on the rim by a direction angle.
 * Tolerance also sets the offset at which the bubble reaches the rim.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace MIRITIA.Components.UI
{
	public class eBubbleView : View 
	{
		public const int DEFAULT_SIZE = 125;

		Context m_context;

		Paint paintRed;
		Paint paintGreen;
		Paint paintBorder;
		Paint paintWhite;
		Paint paintFill;
		Paint paintFillGray;

		bool m_bDisposed;

		bool m_bData;
		float m_dX;
		float m_dY;
		float m_dDir;
		bool m_bDisplayNorth;
		bool m_bInTolerance;
		bool m_bInterference;

		float[] smooth = new float[3];
		float[] orientation = new float[3];

		private float[] mAccel = new float[3];
		private float[] mGeomagnetic = new float[3];
		private float[] rotationMatrix = new float[9];

		float m_dMax = 0.05f;
		float m_dTolerance = 0.02f;

		public eBubbleView (Context context) : base (context)
		{
			Initialize(context);
		}

		public eBubbleView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize(context);
		}

		public eBubbleView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize(context);
		}

		public float Tolerance
		{
			set {
				m_dTolerance = value;
				// The offset cap is 2.5 times the tolerance: 0.02 gives 0.05, matching the field
				// defaults.
				m_dMax = value * (float)2.5;
			}
		}

		public bool DisplayNorth
		{
			set {
				m_bDisplayNorth = false;
				m_bInTolerance = value;
			}
		}
		void Initialize(Context context)
		{
			m_context = context;
			m_bDisposed = false;

			paintBorder = new Paint();
			paintBorder.AntiAlias = true;
			if (Core.Utils.IsTablet (m_context))
				paintBorder.StrokeWidth = 4;
			else
				paintBorder.StrokeWidth = 2;

			paintBorder.SetStyle (Paint.Style.Stroke);
			paintBorder.Color = new Color (50, 50, 50);

			paintFill = new Paint();
			paintFill.AntiAlias = true;
			paintFill.SetStyle (Paint.Style.Fill);
			paintFill.Color = Color.LightBlue;
			paintFill.Alpha = 120;

			paintFillGray = new Paint();
			paintFillGray.AntiAlias = true;
			paintFillGray.SetStyle (Paint.Style.Fill);
			paintFillGray.Color = new Color (50, 50,50);

			paintWhite = new Paint();
			paintWhite.SetStyle (Paint.Style.Fill);
			paintWhite.Color = Color.White;
			paintWhite.FakeBoldText = true;
			paintWhite.TextAlign = Paint.Align.Center;

			paintRed = new Paint ();
			paintRed.AntiAlias = true;
			paintRed.SetStyle (Paint.Style.Fill);
			paintRed.Color = Color.Red;

			paintGreen = new Paint ();
			paintGreen.AntiAlias = true;
			paintGreen.SetStyle (Paint.Style.Fill);
			paintGreen.Color = Color.DarkBlue;
		}

		protected override void Dispose (bool disposing) {
			if (!m_bDisposed)
			{
				if (disposing)
				{
					paintRed.Dispose ();
					paintBorder.Dispose ();
					paintFill.Dispose ();
					paintGreen.Dispose ();
					paintFillGray.Dispose ();
					paintWhite.Dispose ();
				}

				paintRed = null;
				paintBorder = null;
				paintFill = null;
				paintGreen = null;
				paintFillGray = null;
				paintWhite = null;

				m_bDisposed = true;
			}

			base.Dispose (disposing);
		}

		public void Update(bool bData, float dX, float dY)
		{
			Update (bData, dX, dY, 0, false);
		}
		public void Update(bool bData, float dX, float dY, float dDir,bool bInterference)
		{
			// Only a change in the data flag or coordinates stores new values and redraws; a new
			// dDir or bInterference alone is not taken up.
			if (m_bData != bData || m_dX != dX || m_dY != dY) {
				double dVX, dVY, dVZ, dVAux, dVel;
				Core.Maths.Versore (0, 0, dX, dY, out dVX, out dVY, out dVZ, out dVAux, out dVel);

				// The length is capped at m_dMax before it is multiplied back onto dVX and dVY, so
				// a large tilt pins the bubble at the rim instead of moving it off the disc.
				if (dVel > m_dMax)
					dVel = m_dMax;

				m_bData = bData;
				m_dX = (float)(dVX * dVel);
				m_dY = (float)(dVY * dVel);
				m_dDir = dDir;
				m_bInterference = bInterference;

				Invalidate ();
			}
		}
	
		protected override void OnDraw(Canvas canvas)
		{       
			base.OnDraw(canvas);

			canvas.DrawColor(Color.Transparent);
			int w = MeasuredWidth;
			int h = MeasuredHeight;

			// Integer division: a 101-pixel width gives a centre of 50.
			float cx = w /2;
			float cy = h/2;
			// A 4 dp margin keeps the border stroke inside the view.
			float radius = System.Math.Min(cx, cy) - Core.Graphics.DPToPixel(m_context,4);

			canvas.DrawCircle (cx, cy, radius, paintFill);

			if (m_bData) {
				// An offset of m_dMax maps to two thirds of the radius, so a bubble of radius r/3
				// just touches the rim: with radius 90 and m_dX equal to m_dMax, fX = cx + 60 and
				// the bubble reaches cx + 90. Y is negated because screen y grows downward.
				float fX = (radius - (radius/3)) * m_dX / m_dMax +cx;
				float fY = (radius - (radius/3)) * -m_dY / m_dMax +cy;

				// When m_bInTolerance is set, the colour depends only on interference; otherwise
				// both axes must be within m_dTolerance for the non-red paint (paintGreen holds
				// dark blue).
				if (m_bInTolerance) {
					if (m_bInterference)
					{
						canvas.DrawCircle (fX, fY, radius / 3, paintRed);
					}
					else 
					{
						canvas.DrawCircle (fX, fY, radius / 3, paintGreen);
					}
				} else {
					if ((System.Math.Abs (m_dX) <= m_dTolerance) && System.Math.Abs (m_dY) <= m_dTolerance) {
						canvas.DrawCircle (fX, fY, radius / 3, paintGreen);
					} else {
						canvas.DrawCircle (fX, fY, radius / 3, paintRed);
					}
				}
			}

			// The rings are drawn after the bubble so they stay visible on top of it; the inner
			// ring marks half the radius.
			canvas.DrawCircle (cx, cy, radius, paintBorder);
			canvas.DrawCircle (cx, cy, radius/2, paintBorder);

			if (m_bData && m_bDisplayNorth) {
				paintWhite.TextSize = radius / 6;

				// dDir is taken as radians by Math.Cos and Math.Sin, placing the marker centre on
				// the outer ring.
				float fRx = (float)(cx + radius * Math.Cos (m_dDir));
				float fRy = (float)(cy + radius * Math.Sin (m_dDir));

				canvas.DrawCircle (fRx, fRy, radius / 8, paintFillGray);
				// Text is drawn from its baseline, so lowering it by radius/14 roughly centres the
				// "N" in the grey disc.
				fRy = fRy + radius/14;
				canvas.DrawText ("N", fRx, fRy, paintWhite);

			}
		}
	}
}
