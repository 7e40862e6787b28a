// Stand-in for Google Play services maps: shapes on the map (polygons, polylines, circles) and their
// options. They keep their points and colours; nothing is drawn.
using System.Collections.Generic;

namespace Android.Gms.Maps.Model
{
    public sealed class PolygonOptions : Java.Lang.Object
    {
        public IList<LatLng> Points { get; } = new List<LatLng>();
        public int StrokeColor { get; private set; } = unchecked((int)0xff000000);
        public int FillColor { get; private set; }
        public float StrokeWidth { get; private set; } = 10f;
        public float ZIndex { get; private set; }

        public PolygonOptions Add(LatLng point) { Points.Add(point); return this; }
        public PolygonOptions Add(params LatLng[] points) { foreach (LatLng p in points) Points.Add(p); return this; }
        public PolygonOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
        public PolygonOptions InvokeFillColor(int color) { FillColor = color; return this; }
        public PolygonOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
        public PolygonOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
    }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        public IList<LatLng> Points { get; } = new List<LatLng>();
        public int Color { get; private set; } = unchecked((int)0xff000000);
        public float Width { get; private set; } = 10f;
        public float ZIndex { get; private set; }

        public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }
        public PolylineOptions Add(params LatLng[] points) { foreach (LatLng p in points) Points.Add(p); return this; }
        public PolylineOptions InvokeColor(int color) { Color = color; return this; }
        public PolylineOptions InvokeWidth(float width) { Width = width; return this; }
        public PolylineOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
    }

    public sealed class CircleOptions : Java.Lang.Object
    {
        public LatLng Center { get; private set; }
        public double Radius { get; private set; }
        public int StrokeColor { get; private set; } = unchecked((int)0xff000000);
        public int FillColor { get; private set; }
        public float StrokeWidth { get; private set; } = 10f;

        public CircleOptions InvokeCenter(LatLng center) { Center = center; return this; }
        public CircleOptions InvokeRadius(double radius) { Radius = radius; return this; }
        public CircleOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
        public CircleOptions InvokeFillColor(int color) { FillColor = color; return this; }
        public CircleOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
    }

    /// <summary>A shape made by the map from its options; Remove takes it off the map.</summary>
    public abstract class Shape : Java.Lang.Object
    {
        readonly Android.Gms.Maps.GoogleMap map;
        internal Shape(Android.Gms.Maps.GoogleMap map) { this.map = map; }
        public void Remove() { map.RemoveShape(this); }
    }

    public sealed class Polygon : Shape
    {
        /// <summary>
        /// The options' ZIndex is not copied to the polygon, nor to the polyline below, and the
        /// circle drops its stroke width, whereas the library's shapes keep every option they were
        /// made with.
        /// </summary>
        internal Polygon(Android.Gms.Maps.GoogleMap map, PolygonOptions o) : base(map) { Points = new List<LatLng>(o.Points); StrokeColor = o.StrokeColor; FillColor = o.FillColor; StrokeWidth = o.StrokeWidth; }
        public IList<LatLng> Points { get; set; }
        public int StrokeColor { get; set; }
        public int FillColor { get; set; }
        public float StrokeWidth { get; set; }
    }

    public sealed class Polyline : Shape
    {
        internal Polyline(Android.Gms.Maps.GoogleMap map, PolylineOptions o) : base(map) { Points = new List<LatLng>(o.Points); Color = o.Color; Width = o.Width; }
        public IList<LatLng> Points { get; set; }
        public int Color { get; set; }
        public float Width { get; set; }
    }

    public sealed class Circle : Shape
    {
        internal Circle(Android.Gms.Maps.GoogleMap map, CircleOptions o) : base(map) { Center = o.Center; Radius = o.Radius; StrokeColor = o.StrokeColor; FillColor = o.FillColor; }
        public LatLng Center { get; set; }
        public double Radius { get; set; }
        public int StrokeColor { get; set; }
        public int FillColor { get; set; }
    }
}
