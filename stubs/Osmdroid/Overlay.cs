// Stand-in for osmdroid (the OpenStreetMap map view for Android): the overlays of the map view
// (tiles, markers, map events). Nothing is drawn: draw calls reach the overlays, markers keep their
// state, answer taps on their position and open their info window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Org.Osmdroid.Views.Overlay.Infowindow;
using Osmdroid.Events;
using Osmdroid.TileProvider;
using Osmdroid.Util;
using Osmdroid.Views;

namespace Osmdroid.Views.Overlay
{
    public abstract class Overlay : Java.Lang.Object
    {
        protected Overlay(Context ctx) { }

        public virtual bool Enabled { get; set; } = true;

        public abstract void Draw(Canvas c, MapView osmv, bool shadow);

        public virtual bool OnSingleTapConfirmed(MotionEvent e, MapView mapView) => false;
        public virtual bool OnLongPress(MotionEvent e, MapView mapView) => false;
        public virtual bool OnTouchEvent(MotionEvent e, MapView mapView) => false;
        public virtual void OnDetach(MapView mapView) { }
    }

    /// <summary>An overlay that draws into a canvas of its own, then onto the map's.</summary>
    public abstract class NonAcceleratedOverlay : Overlay
    {
        protected NonAcceleratedOverlay(Context ctx) : base(ctx) { }

        protected abstract void OnDraw(Canvas c, MapView osmv, bool shadow);

        protected virtual void OnDraw(Canvas c, Canvas acceleratedCanvas, MapView osmv, bool shadow)
        {
            OnDraw(c, osmv, shadow);
        }

        public override void Draw(Canvas c, MapView osmv, bool shadow)
        {
            OnDraw(new Canvas { Width = c.Width, Height = c.Height }, c, osmv, shadow);
        }
    }

    /// <summary>The map's tiles from its tile provider; no tile is fetched or drawn.</summary>
    public class TilesOverlay : Overlay
    {
        public TilesOverlay(MapTileProviderBase aTileProvider, Context aContext) : base(aContext)
        {
            MTileProvider = aTileProvider;
        }

        protected MapTileProviderBase MTileProvider { get; set; }
        public int LoadingBackgroundColor { get; set; }
        public int LoadingLineColor { get; set; }

        public override void Draw(Canvas c, MapView osmv, bool shadow) { }
    }

    /// <summary>The overlays of a map view, with the tiles overlay under them all.</summary>
    public class OverlayManager : Collection<Overlay>
    {
        public OverlayManager(TilesOverlay tilesOverlay) { TilesOverlay = tilesOverlay; }

        public TilesOverlay TilesOverlay { get; set; }

        internal IEnumerable<Overlay> All()
        {
            if (TilesOverlay != null) yield return TilesOverlay;
            foreach (Overlay o in this) yield return o;
        }
    }

    public class MapEventsOverlay : Overlay
    {
        readonly IMapEventsReceiver receiver;

        public MapEventsOverlay(Context ctx, IMapEventsReceiver receiver) : base(ctx)
        {
            this.receiver = receiver;
        }

        public override void Draw(Canvas c, MapView osmv, bool shadow) { }

        public override bool OnSingleTapConfirmed(MotionEvent e, MapView mapView)
        {
            return receiver.SingleTapConfirmedHelper((GeoPoint)mapView.Projection.FromPixels((int)e.GetX(), (int)e.GetY()));
        }

        public override bool OnLongPress(MotionEvent e, MapView mapView)
        {
            return receiver.LongPressHelper((GeoPoint)mapView.Projection.FromPixels((int)e.GetX(), (int)e.GetY()));
        }
    }

    /// <summary>
    /// A point on the map with an icon, a title and an info window. A tap within HitRadius pixels
    /// of its position raises MarkerClick, or opens the info window when nobody handles it.
    /// </summary>
    public class Marker : Overlay
    {
        const int HitRadius = 24;
        readonly MapView mapView;
        MarkerInfoWindow infoWindow;

        public Marker(MapView mapView) : base(mapView.Context)
        {
            this.mapView = mapView;
            Position = new GeoPoint(0, 0);
        }

        public GeoPoint Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public Drawable Icon { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker p0, MapView p1) { Handled = handled; P0 = p0; P1 = p1; }
            public bool Handled { get; set; }
            public Marker P0 { get; }
            public MapView P1 { get; }
        }

        public void SetIcon(Drawable icon) { Icon = icon; }
        public void SetAnchor(float anchorU, float anchorV) { AnchorU = anchorU; AnchorV = anchorV; }
        public void SetInfoWindow(MarkerInfoWindow infoWindow) { this.infoWindow = infoWindow; }
        public MarkerInfoWindow InfoWindow => infoWindow;

        public void ShowInfoWindow()
        {
            if (infoWindow != null) infoWindow.Open(this, Position, 0, 0);
        }

        public void CloseInfoWindow()
        {
            if (infoWindow != null && infoWindow.IsOpen && infoWindow.MarkerReference == this) infoWindow.Close();
        }

        public bool IsInfoWindowShown => infoWindow != null && infoWindow.IsOpen && infoWindow.MarkerReference == this;

        public void Remove(MapView mapView)
        {
            CloseInfoWindow();
            mapView.Overlays.Remove(this);
        }

        public override void Draw(Canvas c, MapView osmv, bool shadow) { }

        public bool HitTest(MotionEvent e, MapView mapView)
        {
            Point p = mapView.Projection.ToPixels(Position, null);
            return Math.Abs(e.GetX() - p.X) <= HitRadius && Math.Abs(e.GetY() - p.Y) <= HitRadius;
        }

        public override bool OnSingleTapConfirmed(MotionEvent e, MapView mapView)
        {
            if (!HitTest(e, mapView)) return false;
            if (MarkerClick != null)
            {
                MarkerClickEventArgs args = new MarkerClickEventArgs(true, this, mapView);
                MarkerClick(this, args);
                return args.Handled;
            }
            ShowInfoWindow();
            return true;
        }
    }

    /// <summary>A polygon on the map with its outline and fill; nothing is drawn.</summary>
    public class Polygon : Overlay
    {
        public Polygon(Context ctx) : base(ctx) { }

        public IList<GeoPoint> Points { get; set; } = new List<GeoPoint>();
        public int FillColor { get; set; }
        public int StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public string Title { get; set; }

        public override void Draw(Canvas c, MapView osmv, bool shadow) { }
    }
}
