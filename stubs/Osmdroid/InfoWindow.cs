// Stand-in for osmdroid's info windows (the bubble a marker opens on the map). The window's view
// is inflated from the layout the caller names; the default one shows the marker's title in the
// view whose id is named bubble_title. Open windows are kept per map view so they can all be
// closed at once.
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Osmdroid.Util;
using Osmdroid.Views;
using Osmdroid.Views.Overlay;

namespace Org.Osmdroid.Views.Overlay.Infowindow
{
    public abstract class InfoWindow : Java.Lang.Object
    {
        static readonly List<InfoWindow> open = new List<InfoWindow>();

        protected InfoWindow(int layoutResId, MapView mapView)
        {
            MapView = mapView;
            View = LayoutInflater.From(mapView.Context).Inflate(layoutResId, null);
        }

        public MapView MapView { get; }
        public View View { get; }
        protected View MView => View;
        public bool IsOpen { get; private set; }
        public GeoPoint Position { get; private set; }

        public void Open(Java.Lang.Object @object, GeoPoint position, int offsetX, int offsetY)
        {
            Close();
            Position = position;
            OnOpen(@object);
            IsOpen = true;
            lock (open) open.Add(this);
        }

        public void Close()
        {
            if (!IsOpen) return;
            IsOpen = false;
            lock (open) open.Remove(this);
            OnClose();
        }

        public abstract void OnOpen(Java.Lang.Object item);
        public abstract void OnClose();

        public static void CloseAllInfoWindowsOn(MapView mapView)
        {
            List<InfoWindow> windows;
            lock (open) windows = open.Where(w => w.MapView == mapView).ToList();
            foreach (InfoWindow w in windows) w.Close();
        }
    }

    public class BasicInfoWindow : InfoWindow
    {
        public BasicInfoWindow(int layoutResId, MapView mapView) : base(layoutResId, mapView) { }

        public override void OnOpen(Java.Lang.Object item)
        {
            TextView title = View?.FindViewById(ResourceTable.IdOf("id", "bubble_title")) as TextView;
            if (title != null && item is Marker marker) title.Text = marker.Title;
        }

        public override void OnClose() { }
    }

    public class MarkerInfoWindow : BasicInfoWindow
    {
        public MarkerInfoWindow(int layoutResId, MapView mapView) : base(layoutResId, mapView) { }

        protected Marker MMarkerRef { get; set; }
        public Marker MarkerReference => MMarkerRef;

        public override void OnOpen(Java.Lang.Object item)
        {
            base.OnOpen(item);
            MMarkerRef = item as Marker;
        }
    }
}
