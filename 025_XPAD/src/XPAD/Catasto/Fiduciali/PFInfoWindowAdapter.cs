/*
 * Shows an osmdroid marker info window with only the marker's title. It raises OnInfoWindowClick
 * when the title is tapped and OnMarkerInfoClose after the window closes.
 */
using System;


using Android.Graphics;
using MIRITIA.GMaps;
using Osmdroid.Views;
using Org.Osmdroid.Views.Overlay.Infowindow;

namespace XPAD.Catasto.Fiduciali
{
	public class PFInfoWindowAdapter : MarkerInfoWindow
	{
		public event EventOnMarkerInfoClose OnMarkerInfoClose;
		public event EventOnMarkerClick OnInfoWindowClick;
		Android.Widget.TextView MTitle;

		//The layout should have the ids 
		//@+id/map_infowindow_txtTitle
		//@+id/map_infowindow_txtDescription
		public PFInfoWindowAdapter(MapView mapView) : base(Resource.Layout.map_descr_infowindow, mapView)
        {
		}
	
		public override void OnClose()
		{
			base.OnClose();

			if (OnMarkerInfoClose != null)
				OnMarkerInfoClose();
		}

		/// <summary>
		/// The title view is looked up and its click handler attached only on the first open, so
		/// reopening does not stack handlers. The handler reads MMarkerRef at click time, so it
		/// reports whichever marker was opened last. The description view is emptied and hidden on
		/// every open.
		/// </summary>
		public override void OnOpen(Java.Lang.Object p0)
		{
			MMarkerRef = (Osmdroid.Views.Overlay.Marker)p0;

			Android.Widget.LinearLayout mapList = MView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.scoll_list_fragment_map);
			mapList.SetBackgroundResource(TorveNo.Resource.Drawable.marker);

			if (MTitle == null)
			{
				MTitle = (Android.Widget.TextView)MView.FindViewById<Android.Widget.TextView>(Resource.Id.map_infowindow_txtTitle);

				MTitle.Clickable = true;
				MTitle.Click += delegate { if (OnInfoWindowClick != null) OnInfoWindowClick(MMarkerRef); };
			}
			MTitle.Text = MMarkerRef.Title;

			Android.Widget.TextView tvDesc = (Android.Widget.TextView)MView.FindViewById<Android.Widget.TextView>(Resource.Id.map_infowindow_txtDescription);
			tvDesc.Text = "";
			tvDesc.Visibility = Android.Views.ViewStates.Gone;
		}
	}
}
