// Stand-in for Google Play services maps: a ground overlay (an image laid on the map at a position,
// of a width in metres) and its options. It keeps its image, position and transparency; nothing is drawn.
namespace Android.Gms.Maps.Model
{
    public sealed class GroundOverlayOptions : Java.Lang.Object
    {
        public LatLng Location { get; private set; }
        public float Width { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 0.5f;
        public BitmapDescriptor Image { get; private set; }
        public float Transparency { get; private set; }

        public GroundOverlayOptions Position(LatLng location, float width) { Location = location; Width = width; return this; }
        public GroundOverlayOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
        public GroundOverlayOptions InvokeImage(BitmapDescriptor image) { Image = image; return this; }
        public GroundOverlayOptions InvokeTransparency(float transparency) { Transparency = transparency; return this; }
    }

    /// <summary>A ground overlay made by GoogleMap.AddGroundOverlay from its options.</summary>
    public sealed class GroundOverlay : Shape
    {
        internal GroundOverlay(Android.Gms.Maps.GoogleMap map, GroundOverlayOptions options) : base(map)
        {
            Position = options.Location;
            Width = options.Width;
            Image = options.Image;
            Transparency = options.Transparency;
        }

        public LatLng Position { get; set; }
        public float Width { get; }
        public BitmapDescriptor Image { get; }
        public float Transparency { get; set; }
    }
}
