// Stand-in for osmdroid (the OpenStreetMap map view for Android): the map's scroll and zoom events
// and the receiver of taps on the map.
using Osmdroid.Util;
using Osmdroid.Views;

namespace Osmdroid.Events
{
    public interface IMapListener
    {
        bool OnScroll(ScrollEvent e);
        bool OnZoom(ZoomEvent e);
    }

    public class ScrollEvent
    {
        public ScrollEvent(MapView source, int x, int y) { Source = source; X = x; Y = y; }
        public MapView Source { get; }
        public int X { get; }
        public int Y { get; }
    }

    public class ZoomEvent
    {
        public ZoomEvent(MapView source, int zoomLevel) { Source = source; ZoomLevel = zoomLevel; }
        public MapView Source { get; }
        public int ZoomLevel { get; }
    }

    public interface IMapEventsReceiver
    {
        bool SingleTapConfirmedHelper(GeoPoint p);
        bool LongPressHelper(GeoPoint p);
    }
}
