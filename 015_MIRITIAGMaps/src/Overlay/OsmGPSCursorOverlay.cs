/*
 * Draws a live GPS marker, a dashed line to a target and a point bitmap on a transparent
 * SurfaceView laid over an osmdroid map, locking only small dirty rectangles so just those squares
 * are redrawn. Positions arrive in radians, are converted to degrees and pass through the map's
 * Projection, first to projected and then to screen pixels, using two shared scratch Points. The
 * marker's last position, heading and quality are cached, so a fix that has not changed is
 * skipped, and the old marker's square is cleared before a new one is drawn. Callers can hold one
 * canvas across several point calls by pairing LockCanvas with UnlockCanvas, and
 * DrawCurrentTopoPoint and HideCurrentTopoPoint then draw into that held canvas instead of locking
 * their own.
 */
using System;
using Android.Util;
using Android.Content;
using Android.Graphics;
using MIRITIA.Core;
using Android.Views;
using Osmdroid.Util;

namespace MIRITIA.GMaps.Overlay
{
	public class OsmGPSCursorOverlay : SurfaceView, ISurfaceHolderCallback
	{
        OsmMapViewer m_Map;
        private ISurfaceHolder holder;

        private Paint m_paintFillBlue;
        private Paint m_paintFillRed;
        private Paint m_paintFillWhite;
        private Paint m_paintSelected;
        private Paint m_paintFillBlack;

        private Bitmap m_bmpCurrentPoint;

        /// <summary>
        /// Last marker position in degrees; (0,0) is used as "no position" by the constructor and
        /// Clear.
        /// </summary>
        private GeoPoint m_currGPSPosition;
        /// <summary>
        /// Last heading, compared with each new one to decide whether the marker must be redrawn.
        /// </summary>
        private double m_dCurrDir;
        private bool m_bCurrGPSQuality;

        /// <summary>
        /// Scratch points shared by every drawing method; each call overwrites them, so their
        /// values only hold within one call.
        /// </summary>
        private Point m_MapCoordsProjected;
        private Point m_MapCoordsTranslated;

        /// <summary>
        /// Square around the marker last drawn or hidden; DrawDirectionLine locks this same
        /// rectangle.
        /// </summary>
        private Rect m_MyLocationRect;
        private Rect m_MyLocationPreviousRect;
        /// <summary>
        /// Canvas held between LockCanvas and UnlockCanvas; while it is set, the point methods draw
        /// into it instead of locking their own.
        /// </summary>
        private Canvas m_lockCanvas = null;
        private Matrix mMatrix = new Matrix();
        private float[] mMatrixValues = new float[9];

        bool m_bDisposed;

        public OsmGPSCursorOverlay(Context context, OsmMapViewer Map)
            : base(context)
        {
            m_bDisposed = false;
            holder = this.Holder;
            m_Map = Map;
            m_dCurrDir = 0;
            m_currGPSPosition = new GeoPoint(0, 0);
            m_bCurrGPSQuality = false;
            m_MapCoordsProjected = new Point();
            m_MyLocationRect = new Rect();
            m_MyLocationPreviousRect = new Rect();
            m_MapCoordsTranslated = new Point();

            m_paintFillBlue = new Paint();
            m_paintFillBlue.SetStyle(Paint.Style.Fill);
            m_paintFillBlue.Color = Color.Argb(220, 0, 0, 192);
            m_paintFillBlue.AntiAlias = true;
            m_paintFillBlue.SetShadowLayer(2, 2, 2, Color.Gray);

            m_paintFillRed = new Paint();
            m_paintFillRed.SetStyle(Paint.Style.Fill);
            m_paintFillRed.Color = Color.Argb(220, 255, 0, 0);
            m_paintFillRed.AntiAlias = true;
            m_paintFillRed.SetShadowLayer(2, 2, 2, Color.Gray);

            m_paintFillWhite = new Paint();
            m_paintFillWhite.SetStyle(Paint.Style.Fill);
            m_paintFillWhite.Color = Color.Argb(220, 255, 255, 255);

            m_paintSelected = new Paint();
            m_paintSelected.SetStyle(Paint.Style.Stroke);
            m_paintSelected.Color = Color.Rgb(0, 0, 192);
            m_paintSelected.AntiAlias = true;
            m_paintSelected.StrokeWidth = 4.0f;
            m_paintSelected.SetShadowLayer(2, 2, 2, Color.Gray);
            // Dash pattern is 10dp drawn and 10dp skipped, scaled to the screen density.
            m_paintSelected.SetPathEffect(new DashPathEffect(new float[] { DpToPixel(10), DpToPixel(10) }, 0));

            m_paintFillBlack = new Paint();
            m_paintFillBlack.SetStyle(Paint.Style.Fill);
            m_paintFillBlack.Color = Color.Black;

            m_bmpCurrentPoint = BitmapFactory.DecodeResource(this.Resources,TorveNo.Resource.Drawable.ic_currentpoint);
        }

        /// <summary>
        /// The surface callbacks do nothing, so changes in surface size or lifetime are not handled
        /// in this class.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, [Android.Runtime.GeneratedEnum] Format format, int width, int height)
        {
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call skip the release, so no paint is disposed
            // twice.
            if(m_bDisposed == false)
            {
                // Native paints and the bitmap are released only on an explicit Dispose, not when
                // called from a finalizer.
                if(disposing == true)
                {
                    m_paintFillBlue.Dispose();
                    m_paintFillRed.Dispose();
                    m_paintFillWhite.Dispose();
                    m_paintSelected.Dispose();
                    m_paintFillBlack.Dispose();
                    m_bmpCurrentPoint.Dispose();
                }

                m_paintFillBlue = null;
                m_paintFillRed = null;
                m_paintFillWhite = null;
                m_paintSelected = null;
                m_paintFillBlack = null;

                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        public bool IsValidGPSPosition
        {
            get
            {
                // Returns false when either E6 coordinate is zero, so the (0,0) value set by the
                // constructor and Clear reads as no position.
                return (m_currGPSPosition != null && m_currGPSPosition.LatitudeE6 != 0 && m_currGPSPosition.LongitudeE6 != 0);
            }
        }

        public GeoPoint GPSPosition
        {
            get { return m_currGPSPosition; }
        }

        /// <summary>
        /// Returns true only when this call acquired the canvas; if one is already held, it returns
        /// false and leaves it as is, so callers know whether they must unlock.
        /// </summary>
        public bool LockCanvas()
        {
            if(m_lockCanvas == null)
            {
                m_lockCanvas = holder.LockCanvas();
                if (m_lockCanvas != null)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public bool LockCanvas(Rect rect)
        {
            if (m_lockCanvas == null)
            {
                // Unlike the parameterless overload, the locked area is cleared to transparent
                // right away, so stale pixels inside it are not posted again.
                m_lockCanvas = holder.LockCanvas(rect);
                if (m_lockCanvas != null)
                {
                    m_lockCanvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                    return true;
                }
                return false;
            }
            return false;
        }

        public void UnlockCanvas()
        {
            if (m_lockCanvas != null)
            {
                // Posts what was drawn and frees the slot, so a later LockCanvas can lock again.
                holder.UnlockCanvasAndPost(m_lockCanvas);
                m_lockCanvas = null;
            }
        }

        public void Clear()
        {
            m_currGPSPosition = new GeoPoint(0, 0);
            // If a canvas was already held, the clear goes into it, but unlocking is left to
            // whoever locked it; only a canvas locked here is posted here.
            bool bCanvas = LockCanvas();
            if (m_lockCanvas != null)
            {
                m_lockCanvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                if(bCanvas == true)
                {
                    UnlockCanvas();
                }
            }
        }

        private int DpToPixel(float dp)
        {
            // The result is truncated, e.g. 10dp at density 2.625 gives 26.25, which becomes 26
            // px.
            int px = (int)(dp * Resources.DisplayMetrics.Density);
            return px;
        }

        /// <summary>
        /// With bpos false, the old marker is only erased; otherwise a new fix is drawn as an arrow
        /// pointing along dDir, blue when bGPSQuality is true and red when it is false.
        /// </summary>
        public void DrawGPSCurrentPosition(bool bpos, MIRITIA.Core.GPSPosition pos, double dDir, bool bGPSQuality)
        {
            if (bpos == true)
            {
                double lat = MIRITIA.Core.Maths.RadiansToAngleType(pos.Latitude, AngleType.Degrees);
                double lon = MIRITIA.Core.Maths.RadiansToAngleType(pos.Longitude, AngleType.Degrees);

                // Redraws only when SameValue, given a tolerance of 0.001, reports a change in
                // latitude, longitude or heading, or when the quality flag flips, so repeated
                // identical fixes cost nothing.
                if (MIRITIA.Core.Maths.SameValue(lat, m_currGPSPosition.Latitude, 0.001) == false ||
                    MIRITIA.Core.Maths.SameValue(lon, m_currGPSPosition.Longitude, 0.001) == false ||
                    MIRITIA.Core.Maths.SameValue(dDir, m_dCurrDir, 0.001) == false ||
                    m_bCurrGPSQuality != bGPSQuality)
                {
                    if (IsValidGPSPosition == true)
                    {
                        HideGPSCurrentPosition(m_currGPSPosition);
                    }

                    // The position is stored even when it lies off screen, so a later call
                    // compares against it and the marker shown for it is hidden next time.
                    m_currGPSPosition = new GeoPoint(lat, lon);
                    // Heading and quality are cached only for a fix inside the visible box; a fix
                    // outside it draws nothing and, with AutoFollow, pans the map to it.
                    if (m_Map.MapFragment.Map.BoundingBox.Contains(m_currGPSPosition))
                    {
                        m_dCurrDir = dDir;
                        m_bCurrGPSQuality = bGPSQuality;
                        m_Map.MapFragment.Map.Projection.ToProjectedPixels(m_currGPSPosition, m_MapCoordsProjected);
                        GetGPSLocationDrawingBounds(m_MapCoordsProjected, m_currGPSPosition, m_MyLocationRect);


                        // Only the 80dp square around the fix is locked, which holds the whole
                        // arrow: its tip lies 40dp from the centre and its base corners lie 20dp
                        // away.
                        Canvas LockedCanvas = holder.LockCanvas(m_MyLocationRect);
                        if (LockedCanvas != null)
                        {
                            Osmdroid.Views.Projection projection = m_Map.MapFragment.Map.Projection;
                            projection.ToPixelsFromProjected(m_MapCoordsProjected, m_MapCoordsTranslated);

                            // dDir is turned into a screen angle; e.g. dDir 0 gives cos 0 and sin
                            // 1, so the tip is at (X, Y-40dp) and the base corners at (X-16dp,
                            // Y+12dp) and (X+16dp, Y+12dp), an arrow pointing up, while dDir π/2
                            // points it right.
                            double dRot = Math.PI / 2.0 - dDir;
                            double dDir_xside = DpToPixel(16);
                            double dDir_yside = DpToPixel(12);
                            double dDir_yback = DpToPixel(40);
                            double dsen = Math.Sin(dRot);
                            double dcos = Math.Cos(dRot);

                            float[] fDir = new float[6];
                            fDir[0] = (float)(m_MapCoordsTranslated.X - dDir_yside * dcos - dDir_xside * dsen);
                            fDir[1] = (float)(m_MapCoordsTranslated.Y + dDir_yside * dsen - dDir_xside * dcos);
                            fDir[2] = (float)(m_MapCoordsTranslated.X - dDir_yside * dcos + dDir_xside * dsen);
                            fDir[3] = (float)(m_MapCoordsTranslated.Y + dDir_yside * dsen + dDir_xside * dcos);
                            fDir[4] = (float)(m_MapCoordsTranslated.X + dDir_yback * dcos);
                            fDir[5] = (float)(m_MapCoordsTranslated.Y - dDir_yback * dsen);
                            Path myPath = new Path();
                            myPath.MoveTo(fDir[0], fDir[1]);
                            myPath.LineTo(fDir[2], fDir[3]);
                            myPath.LineTo(fDir[4], fDir[5]);
                            myPath.Close();

                            if (m_bCurrGPSQuality == true)
                            {
                                LockedCanvas.DrawPath(myPath, m_paintFillBlue);
                            }
                            else
                            {
                                LockedCanvas.DrawPath(myPath, m_paintFillRed);
                            }
                            myPath.Reset();

                            // A white 4dp dot marks the exact fix over the arrow.
                            LockedCanvas.DrawCircle(m_MapCoordsTranslated.X, m_MapCoordsTranslated.Y, DpToPixel(4), m_paintFillWhite);
                            holder.UnlockCanvasAndPost(LockedCanvas);
                        }
                    }
                    else
                    {
                        if (m_Map.AutoFollow == true)
                        {
                            m_Map.MapFragment.Map.Controller.AnimateTo(m_currGPSPosition);
                        }
                    }
                }
            }
            else if (IsValidGPSPosition == true)
            {
                HideGPSCurrentPosition(m_currGPSPosition);
            }
        }

        private void HideGPSCurrentPosition(GeoPoint pos)
        {
            Point myPoint = new Point();
            // The square is found again from the current projection, and the result is stored in
            // m_MyLocationRect, which the next draw overwrites.
            m_Map.MapFragment.Map.Projection.ToProjectedPixels(pos, myPoint);
            GetGPSLocationDrawingBounds(myPoint, pos, m_MyLocationRect);
            Canvas LockedCanvas = holder.LockCanvas(m_MyLocationRect);
            if (LockedCanvas != null)
            {
                LockedCanvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                holder.UnlockCanvasAndPost(LockedCanvas);
            }
        }

        public void ShowCurrentPositionToTarget(bool bpos, MIRITIA.Core.GPSPosition pos,MIRITIA.Core.GPSPosition posTarget, double dDir, bool bGPSQuality)
        {
            // The marker is drawn first, so its hide step cannot clear the line that is then drawn
            // over it.
            DrawGPSCurrentPosition(bpos, pos, dDir, bGPSQuality);
            DrawDirectionLine(pos,posTarget);
        }

        private void DrawDirectionLine(MIRITIA.Core.GPSPosition pos, MIRITIA.Core.GPSPosition posTarget)
        {
            Canvas LockedCanvas;
            int iX1,iX2;
            int iY1, iY2;
            double dDist;
            // Locks whichever square was last set by DrawGPSCurrentPosition or
            // HideGPSCurrentPosition, so the call order in ShowCurrentPositionToTarget decides
            // which area is posted, and that area is not cleared first.
            LockedCanvas = holder.LockCanvas(m_MyLocationRect);
            if (LockedCanvas != null)
            {
                double lat = MIRITIA.Core.Maths.RadiansToAngleType(pos.Latitude, AngleType.Degrees);
                double lon = MIRITIA.Core.Maths.RadiansToAngleType(pos.Longitude, AngleType.Degrees);
                // Both ends go through the same radians, degrees, projected and screen pixel chain
                // as the marker, reusing the shared scratch points.
                m_Map.MapFragment.Map.Projection.ToProjectedPixels(new GeoPoint(lat, lon), m_MapCoordsProjected);
                m_Map.MapFragment.Map.Projection.ToPixelsFromProjected(m_MapCoordsProjected, m_MapCoordsTranslated);
                iX1 = m_MapCoordsTranslated.X;
                iY1 = m_MapCoordsTranslated.Y;

                lat = MIRITIA.Core.Maths.RadiansToAngleType(posTarget.Latitude, AngleType.Degrees);
                lon = MIRITIA.Core.Maths.RadiansToAngleType(posTarget.Longitude, AngleType.Degrees);
                m_Map.MapFragment.Map.Projection.ToProjectedPixels(new GeoPoint(lat, lon), m_MapCoordsProjected);
                m_Map.MapFragment.Map.Projection.ToPixelsFromProjected(m_MapCoordsProjected, m_MapCoordsTranslated);
                iX2 = m_MapCoordsTranslated.X;
                iY2 = m_MapCoordsTranslated.Y;
                LockedCanvas.DrawLine(iX1, iY1, iX2, iY2, m_paintSelected);

                double rx,ry, cx,cy;
                MIRITIA.Core.Maths.Versore(iX1,iY1,iX2,iY2,out rx,out ry,out cx,out cy,out dDist);
                // End squares, 8dp across, are drawn only when the distance Versore returns for
                // the two screen points is over 20.
                if(dDist > 20)
                {
                    int dim = DpToPixel(4);
                    LockedCanvas.DrawRect(iX1 - dim, iY1 - dim, iX1 + dim, iY1 + dim, m_paintFillBlack);
                    LockedCanvas.DrawRect(iX2 - dim, iY2 - dim, iX2 + dim, iY2 + dim, m_paintFillBlack);
                }
                holder.UnlockCanvasAndPost(LockedCanvas);
            }
        }

        private Rect GetGPSLocationDrawingBounds(Point MapCoordsProjected, GeoPoint lastFix, Rect reuse)
        {
            if(reuse == null)
            {
                reuse = new Rect();
            }

            Osmdroid.Views.Projection projection = m_Map.MapFragment.Map.Projection;
            // Converts to screen pixels and leaves the result in m_MapCoordsTranslated as a side
            // effect that callers may read.
            projection.ToPixelsFromProjected(MapCoordsProjected, m_MapCoordsTranslated);

            // Builds a square of 40dp half-size; e.g. at density 2 and point (300,500) it is
            // (220,420,380,580).
            int dim = DpToPixel(40);
            reuse.Set(m_MapCoordsTranslated.X - dim,
                    m_MapCoordsTranslated.Y - dim,
                    m_MapCoordsTranslated.X + dim,
                    m_MapCoordsTranslated.Y + dim);

            return reuse;
        }

        /// <summary>
        /// Without a held canvas it locks, clears, draws and posts its own square; with one, it
        /// only draws and leaves clearing and posting to the holder.
        /// </summary>
        public void DrawCurrentTopoPoint(MIRITIA.Core.GPSPosition pos)
        {
            int dim = DpToPixel(40);

            double lat = MIRITIA.Core.Maths.RadiansToAngleType(pos.Latitude, AngleType.Degrees);
            double lon = MIRITIA.Core.Maths.RadiansToAngleType(pos.Longitude, AngleType.Degrees);
            m_Map.MapFragment.Map.Projection.ToProjectedPixels(new GeoPoint(lat, lon), m_MapCoordsProjected);
            m_Map.MapFragment.Map.Projection.ToPixelsFromProjected(m_MapCoordsProjected, m_MapCoordsTranslated);
            int iX = m_MapCoordsTranslated.X;
            int iY = m_MapCoordsTranslated.Y;

            Rect rect = new Rect(iX - dim, iY - dim, iX + dim, iY + dim);
            Canvas LockedCanvas;
            if (m_lockCanvas == null)
            {
                LockedCanvas = holder.LockCanvas(rect);
            }
            else
            {
                LockedCanvas = m_lockCanvas;
            }

            if (LockedCanvas != null)
            {
                if (m_lockCanvas == null)
                {
                     LockedCanvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                }

                // Anchors the bitmap by its bottom centre on the point; e.g. a 48×48 bitmap at
                // (300,500) is drawn from (276,452).
                iX = iX - m_bmpCurrentPoint.Width / 2;
                iY = iY - m_bmpCurrentPoint.Height;
                LockedCanvas.DrawBitmap(m_bmpCurrentPoint, iX, iY, m_paintFillBlack);

                if (m_lockCanvas == null)
                {
                    holder.UnlockCanvasAndPost(LockedCanvas);
                }
            }
        }

        /// <summary>
        /// Takes screen pixel coordinates, not a geographic position, so callers must pass the
        /// point as already projected.
        /// </summary>
        public void HideCurrentTopoPoint(int iX, int iY)
        {
            try
            {
                int dim = DpToPixel(40);
                Rect rect = new Rect(iX - dim, iY - dim, iX + dim, iY + dim);
                Canvas LockedCanvas;
                if (m_lockCanvas == null)
                {
                    LockedCanvas = holder.LockCanvas(rect);
                }
                else
                {
                    LockedCanvas = m_lockCanvas;
                }

                // With a held canvas, the clear covers that canvas as it was locked rather than
                // this rectangle.
                if (LockedCanvas != null)
                {
                    LockedCanvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                    if (m_lockCanvas == null)
                    {
                        holder.UnlockCanvasAndPost(LockedCanvas);
                    }
                }
            }
            catch
            {

            }
        }
	}
}
