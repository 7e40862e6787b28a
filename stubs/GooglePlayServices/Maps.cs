// Stand-in for Google Play services maps: the map, its fragment, options, camera and projection.
// No renderer and no map server: the map keeps its type, markers and camera, works out screen
// positions in Web Mercator (256-pixel tiles) for its view's size, runs the listeners it is given,
// and a snapshot is a blank bitmap of that size.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps
{
    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        public int MapType { get; private set; } = GoogleMap.MapTypeNormal;
        public bool ZoomControlsEnabled { get; private set; } = true;
        public bool CompassEnabled { get; private set; } = true;
        public bool RotateGesturesEnabled { get; private set; } = true;

        public GoogleMapOptions InvokeMapType(int mapType) { MapType = mapType; return this; }
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { ZoomControlsEnabled = enabled; return this; }
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) { CompassEnabled = enabled; return this; }
        public GoogleMapOptions InvokeRotateGesturesEnabled(bool enabled) { RotateGesturesEnabled = enabled; return this; }
    }

    /// <summary>A camera move: to a point at a zoom, or to fit bounds in a box of pixels.</summary>
    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal Func<GoogleMap, CameraPosition> Apply;
        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply) { Apply = apply; }
    }

    public static class CameraUpdateFactory
    {
        /// <summary>
        /// Tilt and bearing are reset to 0 here. The real NewLatLng changes only the target and
        /// keeps zoom, tilt and bearing.
        /// </summary>
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(m => new CameraPosition(latLng, m.CameraPosition.Zoom, 0, 0));
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(m => new CameraPosition(latLng, zoom, 0, 0));
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(m => cameraPosition);
        /// <summary>
        /// ZoomTo, ZoomIn and ZoomOut also set tilt and bearing to 0 here, while the real updates
        /// change only the zoom.
        /// </summary>
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(m => new CameraPosition(m.CameraPosition.Target, zoom, 0, 0));
        public static CameraUpdate ZoomIn() => new CameraUpdate(m => new CameraPosition(m.CameraPosition.Target, m.CameraPosition.Zoom + 1, 0, 0));
        public static CameraUpdate ZoomOut() => new CameraUpdate(m => new CameraPosition(m.CameraPosition.Target, m.CameraPosition.Zoom - 1, 0, 0));

        /// <summary>
        /// Takes the view's size when the update is applied, or 1280 by 800 while the fragment has
        /// no view. The real map throws an IllegalStateException if this update is applied before
        /// the map has been laid out.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(m => Fit(bounds, m.Width, m.Height, padding));

        /// <summary>Fails when the box has no room left inside the padding, as before layout.</summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int width, int height, int padding)
        {
            if (width - 2 * padding <= 0 || height - 2 * padding <= 0) throw new Java.Lang.IllegalStateException("Map size can't be 0");
            return new CameraUpdate(m => Fit(bounds, width, height, padding));
        }

        static CameraPosition Fit(LatLngBounds b, int width, int height, int padding)
        {
            double w = Mercator.X(b.Northeast.Longitude, 0) - Mercator.X(b.Southwest.Longitude, 0);
            double h = Mercator.Y(b.Southwest.Latitude, 0) - Mercator.Y(b.Northeast.Latitude, 0);
            double zw = w > 0 ? Math.Log((width - 2 * padding) / w, 2) : GoogleMap.MaxZoom;
            double zh = h > 0 ? Math.Log((height - 2 * padding) / h, 2) : GoogleMap.MaxZoom;
            float zoom = (float)Math.Max(GoogleMap.MinZoom, Math.Min(GoogleMap.MaxZoom, Math.Min(zw, zh)));
            return new CameraPosition(b.Center, zoom, 0, 0);
        }
    }

    /// <summary>Web Mercator pixels of a world 256 * 2^zoom pixels wide.</summary>
    internal static class Mercator
    {
        public static double Size(double zoom) => 256 * Math.Pow(2, zoom);
        public static double X(double longitude, double zoom) => (longitude + 180) / 360 * Size(zoom);
        public static double Y(double latitude, double zoom)
        {
            double sin = Math.Sin(Math.Max(-85.05112878, Math.Min(85.05112878, latitude)) * Math.PI / 180);
            return (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * Size(zoom);
        }
        public static double Longitude(double x, double zoom) => x / Size(zoom) * 360 - 180;
        public static double Latitude(double y, double zoom) => 180 / Math.PI * Math.Atan(Math.Sinh(Math.PI - 2 * Math.PI * y / Size(zoom)));
    }

    public sealed class Projection : Java.Lang.Object
    {
        readonly double left, top, zoom;
        readonly int width, height;

        /// <summary>
        /// Only target and zoom are used and tilt and bearing are ignored, while the real
        /// projection follows both, so screen points agree with a real map only when both are 0.
        /// Example: at zoom 2 the world is 1024 pixels wide and target longitude 0 gives x 512;
        /// with width 1280, left is 512 - 640 = -128, so longitude 0 lands at screen x 640, the
        /// centre.
        /// </summary>
        internal Projection(CameraPosition camera, int width, int height)
        {
            zoom = camera.Zoom;
            this.width = width;
            this.height = height;
            left = Mercator.X(camera.Target.Longitude, zoom) - width / 2.0;
            top = Mercator.Y(camera.Target.Latitude, zoom) - height / 2.0;
        }

        public Point ToScreenLocation(LatLng location)
        {
            return new Point((int)Math.Round(Mercator.X(location.Longitude, zoom) - left), (int)Math.Round(Mercator.Y(location.Latitude, zoom) - top));
        }

        public LatLng FromScreenLocation(Point point)
        {
            return new LatLng(Mercator.Latitude(top + point.Y, zoom), Mercator.Longitude(left + point.X, zoom));
        }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0;
        public const int MapTypeNormal = 1;
        public const int MapTypeSatellite = 2;
        public const int MapTypeTerrain = 3;
        public const int MapTypeHybrid = 4;
        internal const float MinZoom = 2f;
        internal const float MaxZoom = 21f;

        readonly List<Marker> markers = new List<Marker>();
        readonly List<Shape> shapes = new List<Shape>();
        IOnCameraChangeListener cameraChangeListener;
        IInfoWindowAdapter infoWindowAdapter;
        readonly Func<View> view;
        int nextMarker;
        IOnMarkerClickListener markerClickListener;

        internal GoogleMap(GoogleMapOptions options, Func<View> view)
        {
            this.view = view;
            MapType = options?.MapType ?? MapTypeNormal;
            CameraPosition = new CameraPosition(new LatLng(0, 0), MinZoom, 0, 0);
        }

        public interface ISnapshotReadyCallback : Android.Runtime.IJavaObject
        {
            void OnSnapshotReady(Bitmap snapshot);
        }

        public interface IOnMarkerClickListener : Android.Runtime.IJavaObject
        {
            bool OnMarkerClick(Marker marker);
        }

        public interface IOnCameraChangeListener : Android.Runtime.IJavaObject
        {
            void OnCameraChange(CameraPosition position);
        }

        public interface IInfoWindowAdapter : Android.Runtime.IJavaObject
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public bool MyLocationEnabled { get; set; }
        // No location provider gives a fix here, so the map has no location of its own.
        public Android.Locations.Location MyLocation => null;
        public IList<Shape> Shapes => shapes.AsReadOnly();

        public void SetOnCameraChangeListener(IOnCameraChangeListener listener) { cameraChangeListener = listener; }
        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) { infoWindowAdapter = adapter; }

        public Polygon AddPolygon(PolygonOptions options) { var p = new Polygon(this, options); shapes.Add(p); return p; }
        public Polyline AddPolyline(PolylineOptions options) { var p = new Polyline(this, options); shapes.Add(p); return p; }
        public Circle AddCircle(CircleOptions options) { var c = new Circle(this, options); shapes.Add(c); return c; }
        public GroundOverlay AddGroundOverlay(GroundOverlayOptions options) { var g = new GroundOverlay(this, options); shapes.Add(g); return g; }
        internal void RemoveShape(Shape shape) { shapes.Remove(shape); }

        /// <summary>A tap on a marker's open info window.</summary>
        public void ClickInfoWindow(Marker marker)
        {
            InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
        }

        public int MapType { get; set; }
        public CameraPosition CameraPosition { get; private set; }
        public IList<Marker> Markers => markers.AsReadOnly();
        internal int Width => view()?.Width ?? 1280;
        internal int Height => view()?.Height ?? 800;
        public Projection Projection => new Projection(CameraPosition, Width, Height);

        public Marker AddMarker(MarkerOptions options)
        {
            Marker marker = new Marker(this, "m" + nextMarker++, options);
            markers.Add(marker);
            return marker;
        }

        internal void RemoveMarker(Marker marker) { markers.Remove(marker); }

        public void Clear() { markers.Clear(); shapes.Clear(); }

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = Clamp(update.Apply(this));
            cameraChangeListener?.OnCameraChange(CameraPosition);
        }

        /// <summary>No animation: the camera is where it goes at once.</summary>
        public void AnimateCamera(CameraUpdate update) { MoveCamera(update); }

        static CameraPosition Clamp(CameraPosition p)
        {
            return new CameraPosition(p.Target, Math.Max(MinZoom, Math.Min(MaxZoom, p.Zoom)), p.Tilt, p.Bearing);
        }

        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) { markerClickListener = listener; }

        /// <summary>
        /// A tap on a marker: the listener or the MarkerClick handlers decide; when none takes it, its
        /// window opens (through the info window adapter, when one is set).
        /// </summary>
        public bool ClickMarker(Marker marker)
        {
            if (markerClickListener != null && markerClickListener.OnMarkerClick(marker)) return true;
            if (MarkerClick != null)
            {
                var args = new MarkerClickEventArgs(true, marker);
                MarkerClick(this, args);
                if (args.Handled) return true;
            }
            if (infoWindowAdapter != null) { infoWindowAdapter.GetInfoWindow(marker); infoWindowAdapter.GetInfoContents(marker); }
            marker.ShowInfoWindow();
            return false;
        }

        public void Snapshot(ISnapshotReadyCallback callback)
        {
            callback.OnSnapshotReady(Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888));
        }
    }

    /// <summary>A fragment whose view holds a map; the map exists from the start.</summary>
    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        GoogleMap map;
        View mapView;

        public SupportMapFragment() : this(null) { }

        SupportMapFragment(GoogleMapOptions options)
        {
            map = new GoogleMap(options, () => mapView);
        }

        public static SupportMapFragment NewInstance() => new SupportMapFragment(null);
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment(options);

        /// <summary>
        /// The real getMap can give null until the fragment's view has been created. Here the map
        /// is set in the constructor and is never null.
        /// </summary>
        public GoogleMap Map => map;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mapView = new FrameLayoutView(inflater.Context);
            return mapView;
        }

        sealed class FrameLayoutView : ViewGroup
        {
            public FrameLayoutView(Android.Content.Context context) : base(context) { }
        }
    }
}
