/*
 * Passes this map fragment's GoogleMap to subscribers of one event, raised once the hosting
 * activity has been created.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Gms.Maps;

namespace XPAD.Document
{
    public delegate void MapReady (GoogleMap googleMap);
    public class ExtSupportMapFragment : SupportMapFragment
    {

        public event MapReady OnMapReady;

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // An event with no subscribers is null, so raising it unchecked would throw.
            if (OnMapReady != null) {
                OnMapReady(Map);
            }
        }
    }
}
