/*
 * Draws vector shapes given in GPS coordinates (lines, polylines, circles, arcs, polygons) on top
 * of an osmdroid map. When the map is not animating, is zoomed past level 14 and no touch gesture
 * is active, OnDraw stores the canvas and projection, sets Bound to the visible box and raises
 * OnRegenDrawing. The Draw methods read that stored canvas, projection and Bound, so they only
 * draw correctly once OnDraw has set them, for example from an OnRegenDrawing handler. While
 * m_bFirstRegen is set, the Draw methods also report their coordinates to the fragment's
 * UpdateDrawingBound. OnTouchEvent clears bAbort-like flag bAllowDraw during gestures and requests
 * a redraw when the map centre has moved.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.Graphics;
using Android.Util;
using Android.Content;
using Android.Views;

using Osmdroid.Util;
using Osmdroid.Views;
using Osmdroid.Views.Overlay;
using Org.Osmdroid.Views.Overlay.Infowindow;
using MIRITIA.Core;


namespace MIRITIA.GMaps.Overlay
{
    public class OsmDrawingOverlay : NonAcceleratedOverlay
    {
        /// <summary>
        /// Context the overlay was created with; also used to read the display metrics for the line
        /// width.
        /// </summary>
        Context m_context;
        OsmMapFragment m_mapFragment;
        Paint m_penDrawing;
        Paint m_penDrawingFill;
        /// <summary>
        /// Canvas stored by OnDraw just before OnRegenDrawing; every Draw method paints onto it.
        /// </summary>
        Canvas m_canvas;
        /// <summary>
        /// Projection stored by OnDraw and used by the Draw methods to turn geo points into screen
        /// pixels and metres into pixels.
        /// </summary>
        Projection proj;
        Projection m_LastProj;
        /// <summary>
        /// Set only while OnDraw runs the regeneration block; IsRegenInProgress exposes it.
        /// </summary>
        Boolean m_bRegen;
        /// <summary>
        /// True until the first regeneration pass has raised OnRegenDrawing; while true, every Draw
        /// call feeds its coordinates to UpdateDrawingBound.
        /// </summary>
        internal Boolean m_bFirstRegen;
        /// <summary>
        /// Multiplier applied to every stroke width: 2 on tablets or high-resolution screens,
        /// otherwise 1.
        /// </summary>
        int m_iBasicLineWidth;
        /// <summary>
        /// Scratch objects reused by every Draw call so no allocation happens per shape; calls
        /// share them, so one shape must finish before the next call reuses them.
        /// </summary>
        Android.Graphics.Path pPath;
        Android.Graphics.Point pScreen1;
        Android.Graphics.Point pScreen2;
        GeoPoint Point1;
        GeoPoint Point2;
        /// <summary>
        /// Cleared by touch Down, Move, PointerDown and other non-Up actions; set again on Up or
        /// PointerUp, which lets OnDraw regenerate.
        /// </summary>
        Boolean bAllowDraw;

        /// <summary>
        /// Visible box captured at the last regeneration; shapes are tested against it before
        /// drawing. It stays null until the first regeneration, so earlier Draw calls paint
        /// nothing.
        /// </summary>
        public Osmdroid.Util.BoundingBoxE6 Bound;
        /// <summary>
        /// Box at which OnRegenDrawing last ran; OnTouchEvent compares its centre with the current
        /// map centre to decide whether to redraw.
        /// </summary>
        public Osmdroid.Util.BoundingBoxE6 m_LastBound;
        public event EventHandler OnRegenDrawing;

        #region Setup
        public OsmDrawingOverlay(Context context, OsmMapFragment mapFragment)
            : base(context)
        {
            m_context = context;
            m_mapFragment = mapFragment;
            OnRegenDrawing = null;                           

            m_canvas = null;
            m_bRegen = false;
            pPath = new Android.Graphics.Path();

            m_penDrawing = new Paint();
            m_penDrawing.SetStyle(Paint.Style.Stroke);
            m_penDrawing.Color = Color.Black;

            m_penDrawingFill = new Paint();
            m_penDrawingFill.SetStyle(Paint.Style.Fill);
            m_penDrawingFill.Color = Color.Red;

            pScreen1 = new Android.Graphics.Point();
            pScreen2 = new Android.Graphics.Point();
            Point1 = new GeoPoint(0, 0);
            Point2 = new GeoPoint(0, 0);
            m_LastBound = new BoundingBoxE6(0, 0, 0, 0);
            bAllowDraw = true;
            m_LastProj = null;
            m_bFirstRegen = true;

            // Example: a width of 3 passed to SetPen becomes a 6-pixel stroke on a tablet and a
            // 3-pixel stroke otherwise.
            if ((MIRITIA.Core.Utils.IsTablet(context) || MIRITIA.Core.Utils.IsHighResolution(m_context.Resources.DisplayMetrics)))
            {
                m_iBasicLineWidth = 2;
            }
            else
            {
                m_iBasicLineWidth = 1;
            }
        }

        /// <summary>
        /// When disposing is true, disposes the paints, path and geo points made in the
        /// constructor. The canvas and projections come from OnDraw and are not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Point1.Dispose();
                Point2.Dispose();
                pPath.Dispose();
                m_penDrawing.Dispose();
                m_penDrawingFill.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Publics
        /// <summary>
        /// True only while OnRegenDrawing handlers are running inside OnDraw.
        /// </summary>
        public Boolean IsRegenInProgress
        {
            get { return m_bRegen; }
        }

        #endregion

        #region OnDraw Overrides

        /// <summary>
        /// Left empty; all drawing happens in the overload that also receives an accelerated
        /// canvas.
        /// </summary>
        protected override void OnDraw(Canvas c, MapView osmv, bool shadow)
        {
        }

        protected override void OnDraw(Canvas c, Canvas acceleratedCanvas, MapView osmv, bool shadow)
        {
            // The shadow pass is skipped, so shapes are drawn once per frame.
            if (shadow)
            {
                return;
            }

            // While animating or at zoom 14 or lower nothing is drawn, and Bound keeps its
            // previous value.
            if (osmv.IsAnimating || osmv.ZoomLevel<=14)
            {
                return;
            }

            Android.Util.Log.Debug("DrawingOverlay", "OnDraw");

            // A true m_bRegen means a regeneration is already under way, so this guard keeps a
            // nested call from starting another.
            if (bAllowDraw && m_bRegen==false)
            {
                // Stored before the event is raised so that handlers calling the Draw methods use
                // this frame's canvas and projection.
                m_canvas = c;
                proj = osmv.Projection;

                m_bRegen = false;
                // Both branches set m_bRegen, so every pass that gets here regenerates; only the
                // log message differs.
                if (m_bFirstRegen)
                {
                    m_bRegen = true;
                }
                else
                {
                    Android.Util.Log.Debug("DrawingOverlay", "Bound Changed-->Regen");
                    m_bRegen = true;
                }

                if (m_bRegen)
                {
                    // Bound is refreshed before the event so that Draw calls test against the box
                    // currently on screen.
                    Bound = osmv.BoundingBox;
                    if (OnRegenDrawing != null)
                    {
                        Android.Util.Log.Debug("DrawingOverlay", "OnRegenDrawing");
                        OnRegenDrawing(this, null);
                        // m_LastBound moves only when a handler is attached, so with no handler
                        // the touch check keeps comparing against the initial all-zero box.
                        m_LastBound = Bound;
                    }
                    // Clearing the flag after the first handler pass stops the UpdateDrawingBound
                    // reports on later redraws.
                    if (m_bFirstRegen)
                    {
                        m_bFirstRegen = false;
                    }
                    m_bRegen = false;
                    m_LastProj = proj;
                }
            }
        }

        /// <summary>
        /// Blocks drawing while a finger is down or moving and re-enables it on release. The base
        /// result is returned so the map still handles the gesture itself.
        /// </summary>
        public override Boolean OnTouchEvent(MotionEvent e, MapView mapView)
        {
            if ((e.Action == MotionEventActions.Down) || (e.Action == MotionEventActions.Move) || (e.Action == MotionEventActions.PointerDown))
            {
                Android.Util.Log.Debug("DrawingOverlay", "OnTouchEvent Zoom");
                bAllowDraw = false;
            }
            else if ((e.Action == MotionEventActions.Up) || (e.Action == MotionEventActions.PointerUp))
            {
                Android.Util.Log.Debug("DrawingOverlay", "OnTouchEvent Up");
                bAllowDraw = true;
                InfoWindow.CloseAllInfoWindowsOn(mapView);
                // Example: a pan moves the centre, so PostInvalidate triggers OnDraw and a new
                // regeneration; a tap that leaves the centre unchanged requests no redraw here.
                if (m_LastBound.Center.LatitudeE6 != mapView.BoundingBox.Center.LatitudeE6 || m_LastBound.Center.LongitudeE6 != mapView.BoundingBox.Center.LongitudeE6)
                {
                    mapView.PostInvalidate();
                }
                m_mapFragment.m_MapViewer.ShowZoomButtons();

            }
            else
            {
                // Any other action, such as Cancel, leaves drawing blocked until the next Up or
                // PointerUp.
                bAllowDraw = false;
                Android.Util.Log.Debug("DrawingOverlay", "OnTouchEvent: "+e.Action.ToString());
            }
            return base.OnTouchEvent(e, mapView);
        }

        #endregion


        #region Drawing Functions

        /// <summary>
        /// Builds the colour from an ARGB integer but forces alpha to 255, so strokes are always
        /// opaque. Any exception is swallowed and the pen keeps its previous settings.
        /// </summary>
        internal void SetPen(Int32 iColor, short iWidth)
        {
            try
            {
                m_penDrawing.Color = new Color(iColor);
                m_penDrawing.Alpha = 255;
                m_penDrawing.StrokeWidth = (float)(iWidth * m_iBasicLineWidth);
            }
            catch { }
        }

        /// <summary>
        /// Unlike SetPen, the alpha in iColor is kept, so fills can be translucent.
        /// </summary>
        private void SetPenFill(Int32 iColor)
        {
            try
            {
                m_penDrawingFill.Color = new Color(iColor);

            }
            catch { }
        }

        /// <summary>
        /// Converts degrees to E6 integers by multiplying and truncating; for example, 45.1234567
        /// becomes 45123456. The line is drawn only when both ends fall inside Bound, and the
        /// method returns true in every case.
        /// </summary>
        public Boolean DrawLine(GPSPosition p1, GPSPosition p2, Int32 iColor, short iLinetype, short iWidth, float dLTScale)
        {
            Point1.SetCoordsE6((int)(p1.Latitude * 1e6), (int)(p1.Longitude * 1e6));
            Point2.SetCoordsE6((int)(p2.Latitude * 1e6), (int)(p2.Longitude * 1e6));

            //Changed on the 31/05/2016 - Referencing the drawings from the Core Projection to the Map
            if (m_bFirstRegen)
            {
                m_mapFragment.UpdateDrawingBound(p1.Latitude, p1.Longitude);
                m_mapFragment.UpdateDrawingBound(p2.Latitude, p2.Longitude);                            
            }


            //Change IF on the 02/06/2016 to avoid the draw of the elements outside the created area
            if (Bound != null && Bound.Contains(Point1))
            {
                if (Bound.Contains(Point2))
                {
                    // Screen coordinates come from the projection that OnDraw stored for this
                    // frame.
                    proj.ToPixels(Point1, pScreen1);
                    proj.ToPixels(Point2, pScreen2);

                    SetPen(iColor, iWidth);
                    m_canvas.DrawLine((float)pScreen1.X, (float)pScreen1.Y, (float)pScreen2.X, (float)pScreen2.Y, m_penDrawing);
                }
                else
                {
                    if (m_bFirstRegen)
                        m_mapFragment.UpdateDrawingBound(Point2.Latitude, Point2.Longitude);
                }
            }
            else
            {
                if (m_bFirstRegen)
                    m_mapFragment.UpdateDrawingBound(Point1.Latitude, Point1.Longitude);
            }
            return true;
        }

        /// <summary>
        /// Needs at least two points. Only the first vertex is tested against Bound; if it is
        /// inside, the whole path is drawn, including vertices that lie off screen.
        /// </summary>
        public Boolean DrawPolyline(List<GPSPosition> path, int iColor, short iLinetype, short iWidth, float dLTScale)
        {
            if (path.Count > 1)
            {
                if (Bound != null)
                {
                    Point1.SetCoordsE6((int)(path[0].Latitude * 1e6), (int)(path[0].Longitude * 1e6));
                    if (Bound.Contains(Point1))
                    {
                        // The shared path is cleared so that no segments from a previous shape
                        // remain.
                        pPath.Reset();
                        for (int i = 0; i < path.Count; i++)
                        {
                            //Changed on the 31/05/2016 - Referencing the drawings from the Core Projection to the Map    
                            if (m_bFirstRegen)
                            {
                                // During the first regeneration each vertex is reported only when
                                // the first vertex is visible; otherwise only the first vertex is
                                // reported.
                                m_mapFragment.UpdateDrawingBound(path[i].Latitude, path[i].Longitude);
                            }

                            Point1.SetCoordsE6((int)(path[i].Latitude * 1e6), (int)(path[i].Longitude * 1e6));
                            proj.ToPixels(Point1, pScreen1);
                            // The first vertex starts the contour and every later vertex adds a
                            // straight segment to it.
                            if (i == 0)
                            {
                                pPath.MoveTo((float)pScreen1.X, (float)pScreen1.Y);
                            }
                            else
                            {
                                pPath.LineTo((float)pScreen1.X, (float)pScreen1.Y);
                            }
                        }
                        SetPen(iColor, iWidth);
                        m_canvas.DrawPath(pPath, m_penDrawing);
                    }
                    else
                    {
                        if (m_bFirstRegen)
                            m_mapFragment.UpdateDrawingBound(Point1.Latitude, Point1.Longitude);
                    }                   
                }
            }
            return true;
        }

        /// <summary>
        /// Visibility is decided by the centre alone. The radius is given in metres and converted
        /// with MetersToPixels at the stored projection's zoom, so the circle keeps its ground
        /// size.
        /// </summary>
        public Boolean DrawCircle(GPSPosition pC, double radius, Int32 iColor, short iLinetype, short iWidth, float dLTScale)
        {
            Point1.SetCoordsE6((int)(pC.Latitude * 1e6), (int)(pC.Longitude * 1e6));

            //Changed on the 31/05/2016 - Referencing the drawings from the Core Projection to the Map
            if (m_bFirstRegen)
                m_mapFragment.UpdateDrawingBound(pC.Latitude, pC.Longitude);

            if (Bound != null)
            { 
                if (Bound.Contains(Point1))
                {
                    proj.ToPixels(Point1, pScreen1);
                    SetPen(iColor, iWidth);
                    float pixRadius = proj.MetersToPixels((float)radius);
                    m_canvas.DrawCircle((float)pScreen1.X, (float)pScreen1.Y, pixRadius, m_penDrawing);
                }
            }
            return true;
        }

        /// <summary>
        /// The fill is painted first and the outline second, so the stroke stays on top of the
        /// fill.
        /// </summary>
        public Boolean DrawFillCircle(GPSPosition pC, double radius, Int32 iColor, Int32 iFillColor, short iLinetype, short iWidth, float dLTScale)
        {
            Point1.SetCoordsE6((int)(pC.Latitude * 1e6), (int)(pC.Longitude * 1e6));

            //Changed on the 31/05/2016 - Referencing the drawings from the Core Projection to the Map
            if (m_bFirstRegen)
                m_mapFragment.UpdateDrawingBound(pC.Latitude, pC.Longitude);

            if (Bound != null)
            { 
                if (Bound.Contains(Point1))
                {
                    proj.ToPixels(Point1, pScreen1);
                    float pixRadius = proj.MetersToPixels((float)radius);
                    SetPenFill(iFillColor);
                    m_canvas.DrawCircle((float)pScreen1.X, (float)pScreen1.Y, pixRadius, m_penDrawingFill);

                    SetPen(iColor, iWidth);
                    m_canvas.DrawCircle((float)pScreen1.X, (float)pScreen1.Y, pixRadius, m_penDrawing);
                }
            }
            return true;
        }

        /// <summary>
        /// Reports the centre during the first regeneration and, like DrawCircle, acts only when
        /// the centre lies inside Bound.
        /// </summary>
        public Boolean DrawArc(GPSPosition pC, double dRadius, double dAng1, double dAng2, Boolean bClockwise, short iColor, short iLinetype, short iWidth, float dLTScale)
        {
            Point1.SetCoordsE6((int)(pC.Latitude * 1e6), (int)(pC.Longitude * 1e6));

            //Changed on the 31/05/2016 - Referencing the drawings from the Core Projection to the Map
            if (m_bFirstRegen)
                m_mapFragment.UpdateDrawingBound(pC.Latitude, pC.Longitude);

            if (Bound != null)
            { 
                if (Bound.Contains(Point1))
                {
                    proj.ToPixels(Point1, pScreen1);
                    Maths.CorrectArcAngles(bClockwise, ref dAng1, ref dAng2);

                    SetPen(iColor, iWidth);

                }
            }
            return true;
        }


        /// <summary>
        /// Builds the same path as DrawPolyline from the same first-vertex visibility test, then
        /// fills it, with the fill paint treating the contour as closed, and strokes it over the
        /// fill.
        /// </summary>
        public Boolean DrawPolygon(List<GPSPosition> path, int iColor, int iFillColor, short iLinetype, short iWidth, float dLTScale)
        {
            if (path.Count > 1)
            {
                if (Bound != null)
                {
                    Point1.SetCoordsE6((int)(path[0].Latitude * 1e6), (int)(path[0].Longitude * 1e6));
                    if (Bound.Contains(Point1))
                    {
                        pPath.Reset();
                        for (int i = 0; i < path.Count; i++)
                        {
                            //Changed on the 31/05/2016 - Referencing the drawings from the Core Projection to the Map    
                            if (m_bFirstRegen)
                            {
                                m_mapFragment.UpdateDrawingBound(path[i].Latitude, path[i].Longitude);
                            }

                            Point1.SetCoordsE6((int)(path[i].Latitude * 1e6), (int)(path[i].Longitude * 1e6));
                            proj.ToPixels(Point1, pScreen1);
                            if (i == 0)
                            {
                                pPath.MoveTo((float)pScreen1.X, (float)pScreen1.Y);
                            }
                            else
                            {
                                pPath.LineTo((float)pScreen1.X, (float)pScreen1.Y);
                            }
                        }
                        SetPenFill(iFillColor);
                        m_canvas.DrawPath(pPath, m_penDrawingFill);

                        SetPen(iColor, iWidth);
                        m_canvas.DrawPath(pPath, m_penDrawing);
                    }
                    else
                    {
                        if (m_bFirstRegen)
                            m_mapFragment.UpdateDrawingBound(Point1.Latitude, Point1.Longitude);
                    }
                }
            }
            return true;
        }
        #endregion
    }

}
