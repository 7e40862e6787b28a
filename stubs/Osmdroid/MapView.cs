// Stand-in for osmdroid (the OpenStreetMap map view for Android): the map view, its controller and
// its projection. No renderer: the view keeps its centre, zoom, tile provider and overlays, works
// out its bounding box and pixel positions in Web Mercator from its size, runs the overlays' draw
// and touch handlers with a canvas that draws nothing, and tells its listener of moves and zooms.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Osmdroid.Api;
using Osmdroid.Events;
using Osmdroid.TileProvider;
using Osmdroid.TileProvider.TileSource;
using Osmdroid.Util;
using Osmdroid.Views.Overlay;

namespace Osmdroid.Views
{
    public class MapView : ViewGroup
    {
        readonly OverlayManager overlayManager;
        readonly MapController controller;
        MapTileProviderBase tileProvider;
        IMapListener listener;
        GeoPoint center = new GeoPoint(0, 0);
        int zoomLevel;
        int? minZoomLevel, maxZoomLevel;
        bool useDataConnection = true;

        public MapView(Context context) : this(context, (IAttributeSet)null) { }

        public MapView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            tileProvider = new MapTileProviderBasic(context);
            overlayManager = new OverlayManager(new TilesOverlay(tileProvider, context));
            controller = new MapController(this);
        }

        /// <summary>
        /// Only stored in this stub: no pixel math in Projection reads it, while osmdroid scales
        /// the tiles to the screen density when it is set.
        /// </summary>
        public bool TilesScaledToDpi { get; set; }
        public bool MultiTouchControls { get; private set; }
        /// <summary>
        /// Always false in this stub, since no move or zoom is animated here.
        /// </summary>
        public bool IsAnimating => false;
        public IMapController Controller => controller;
        public int ZoomLevel => zoomLevel;
        public IList<Overlay.Overlay> Overlays => overlayManager;
        public OverlayManager OverlayManager => overlayManager;
        public bool UseDataConnection => useDataConnection;
        public IGeoPoint MapCenter => center;
        public Projection Projection => new Projection(this);
        public BoundingBoxE6 BoundingBox => Projection.BoundingBox;

        public MapTileProviderBase TileProvider
        {
            get { return tileProvider; }
            set
            {
                tileProvider = value;
                tileProvider.SetUseDataConnection(useDataConnection);
                SetZoomLevel(zoomLevel);
            }
        }

        public int MinZoomLevel => minZoomLevel ?? tileProvider.MinimumZoomLevel;
        public int MaxZoomLevel => maxZoomLevel ?? tileProvider.MaximumZoomLevel;

        public void SetTileSource(ITileSource tileSource)
        {
            tileProvider.TileSource = tileSource;
            SetZoomLevel(zoomLevel);
        }

        public void SetMinZoomLevel(int zoom) { minZoomLevel = zoom; SetZoomLevel(zoomLevel); }
        public void SetMaxZoomLevel(int zoom) { maxZoomLevel = zoom; SetZoomLevel(zoomLevel); }

        public void SetUseDataConnection(bool useDataConnection)
        {
            this.useDataConnection = useDataConnection;
            tileProvider.SetUseDataConnection(useDataConnection);
        }

        /// <summary>
        /// The flag is only recorded here, and no pinch ever zooms the map, unlike osmdroid, where
        /// it turns on multi-touch zooming.
        /// </summary>
        public void SetMultiTouchControls(bool on) { MultiTouchControls = on; }
        public void SetMapListener(IMapListener mapListener) { listener = mapListener; }

        internal int SetZoomLevel(int zoom)
        {
            int newZoom = Math.Max(MinZoomLevel, Math.Min(MaxZoomLevel, zoom));
            int oldZoom = zoomLevel;
            zoomLevel = newZoom;
            if (newZoom != oldZoom && listener != null) listener.OnZoom(new ZoomEvent(this, newZoom));
            return newZoom;
        }

        internal void SetCenter(IGeoPoint point)
        {
            center = new GeoPoint(point.Latitude, point.Longitude);
            if (listener != null)
            {
                Point p = Projection.ToPixels(center, null);
                listener.OnScroll(new ScrollEvent(this, p.X, p.Y));
            }
        }

        /// <summary>Centres the box and takes the deepest zoom at which it fits the view.</summary>
        public void ZoomToBoundingBox(BoundingBoxE6 box)
        {
            int zoom = MaxZoomLevel;
            while (zoom > MinZoomLevel &&
                   (TileSystem.LongitudeToPixelX(box.LonEastE6 / 1E6, zoom) - TileSystem.LongitudeToPixelX(box.LonWestE6 / 1E6, zoom) > Width ||
                    TileSystem.LatitudeToPixelY(box.LatSouthE6 / 1E6, zoom) - TileSystem.LatitudeToPixelY(box.LatNorthE6 / 1E6, zoom) > Height))
                zoom--;
            SetZoomLevel(zoom);
            SetCenter(box.Center);
        }

        public Rect GetIntrinsicScreenRect(Rect reuse)
        {
            Rect r = reuse ?? new Rect();
            r.Set(0, 0, Width, Height);
            return r;
        }

        /// <summary>Runs a draw pass of the overlays on the host's loop.</summary>
        public new void Invalidate() { Post(() => Draw(new Canvas { Width = Width, Height = Height })); }
        public new void PostInvalidate() { Invalidate(); }

        protected override void OnDraw(Canvas canvas)
        {
            foreach (Overlay.Overlay overlay in overlayManager.All().ToList())
                if (overlay.Enabled) overlay.Draw(canvas, this, false);
        }

        /// <summary>
        /// The overlays on top get the touch first; a release that no overlay took is a tap.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            // No drag or pinch moves or zooms the map in this stub, unlike osmdroid, which pans
            // and zooms the map from its gestures; overlays only see the raw events.
            List<Overlay.Overlay> top = overlayManager.All().Reverse().Where(o => o.Enabled).ToList();
            foreach (Overlay.Overlay overlay in top)
                if (overlay.OnTouchEvent(e, this)) return true;
            // Any release that no overlay took counts as a confirmed single tap at once in this
            // stub. Osmdroid confirms a tap through its gesture detector only after the double-tap
            // timeout has passed.
            if (e.Action == MotionEventActions.Up)
                foreach (Overlay.Overlay overlay in top)
                    if (overlay.OnSingleTapConfirmed(e, this)) return true;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tileProvider.Detach();
            base.Dispose(disposing);
        }
    }

    public class MapController : Java.Lang.Object, IMapController
    {
        readonly MapView mapView;
        public MapController(MapView mapView) { this.mapView = mapView; }

        /// <summary>No animation: the map is centred at once.</summary>
        public void AnimateTo(IGeoPoint geoPoint) { mapView.SetCenter(geoPoint); }
        public void SetCenter(IGeoPoint point) { mapView.SetCenter(point); }
        public int SetZoom(int zoomLevel) => mapView.SetZoomLevel(zoomLevel);
        /// <summary>
        /// The zoom changes at once, with no animation, and the result tells whether the clamp to
        /// MinZoomLevel and MaxZoomLevel let the level change. For example, at the maximum zoom
        /// ZoomIn gives false.
        /// </summary>
        public bool ZoomIn() { int z = mapView.ZoomLevel; return mapView.SetZoomLevel(z + 1) != z; }
        public bool ZoomOut() { int z = mapView.ZoomLevel; return mapView.SetZoomLevel(z - 1) != z; }
    }

    /// <summary>
    /// Screen pixels of the view as it stands when the projection is taken. Projected pixels are
    /// those of the deepest zoom (22), which do not change with the zoom.
    /// </summary>
    public class Projection : Java.Lang.Object
    {
        const int ProjectedZoom = 22;
        readonly int zoom, width, height;
        readonly double left, top;
        readonly double centerLatitude;

        public Projection(MapView mapView)
        {
            zoom = mapView.ZoomLevel;
            width = mapView.Width;
            height = mapView.Height;
            centerLatitude = mapView.MapCenter.Latitude;
            left = TileSystem.LongitudeToPixelX(mapView.MapCenter.Longitude, zoom) - width / 2.0;
            top = TileSystem.LatitudeToPixelY(mapView.MapCenter.Latitude, zoom) - height / 2.0;
        }

        public int ZoomLevel => zoom;

        public BoundingBoxE6 BoundingBox
        {
            get
            {
                return new BoundingBoxE6(TileSystem.PixelYToLatitude(Math.Max(0, top), zoom),
                                         TileSystem.PixelXToLongitude(Math.Min(TileSystem.MapSize(zoom), left + width), zoom),
                                         TileSystem.PixelYToLatitude(Math.Min(TileSystem.MapSize(zoom), top + height), zoom),
                                         TileSystem.PixelXToLongitude(Math.Max(0, left), zoom));
            }
        }

        public IGeoPoint FromPixels(int x, int y)
        {
            return new GeoPoint(TileSystem.PixelYToLatitude(top + y, zoom), TileSystem.PixelXToLongitude(left + x, zoom));
        }

        public Point ToPixels(IGeoPoint point, Point reuse)
        {
            Point p = reuse ?? new Point();
            p.Set((int)Math.Round(TileSystem.LongitudeToPixelX(point.Longitude, zoom) - left),
                  (int)Math.Round(TileSystem.LatitudeToPixelY(point.Latitude, zoom) - top));
            return p;
        }

        public float MetersToPixels(float meters)
        {
            return (float)(meters / TileSystem.GroundResolution(centerLatitude, zoom));
        }

        public Point ToProjectedPixels(IGeoPoint point, Point reuse)
        {
            Point p = reuse ?? new Point();
            p.Set((int)TileSystem.LongitudeToPixelX(point.Longitude, ProjectedZoom), (int)TileSystem.LatitudeToPixelY(point.Latitude, ProjectedZoom));
            return p;
        }

        public Point ToPixelsFromProjected(Point projected, Point reuse)
        {
            Point p = reuse ?? new Point();
            int shift = ProjectedZoom - zoom;
            p.Set((int)Math.Round((projected.X >> shift) - left), (int)Math.Round((projected.Y >> shift) - top));
            return p;
        }
    }
}
