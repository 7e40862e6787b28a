/*
 * Shows a site's position as latitude and longitude editors, plus two address lines filled in by
 * reverse geocoding. OnCreateView picks the 32-bit or 64-bit set of layout ids, wires the editors
 * and then calls UpdatePosition. UpdatePosition copies the host activity's lastLocation into the
 * editors, with the change handlers detached. When the user edits a coordinate, UpdateGeo writes
 * the value back into that shared lastLocation. Every time either path runs, it starts a
 * background thread that looks up an address and posts the first two address lines back on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace XPAD.Document
{
    public class NewSitePosFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// The inflated layout, kept so that other code can reach it after OnCreateView returns.
        /// </summary>
        public View view;
        /// <summary>
        /// Host activity that owns lastLocation, the shared position both directions of update read
        /// and write, and supplies the Labels used as captions.
        /// </summary>
        internal NewSite siteActivity;
        /// <summary>
        /// Both panels stay null until OnCreateView runs, which is why UpdatePosition and
        /// UpdatePosition1 check them before use.
        /// </summary>
        MIRITIA.Components.UI.PanelLatLongInput panelLat, panelLon;
        MIRITIA.Components.UI.PanelTextInput panelAddr1, panelAddr2;

        /// <summary>
        /// Android recreates fragments through this parameterless constructor, so siteActivity can
        /// be null here and is resolved in OnCreateView.
        /// </summary>
        public NewSitePosFragment() { }

        /// <summary>
        /// The activity is passed in here; with the parameterless constructor OnCreateView takes
        /// siteActivity from the host activity.
        /// </summary>
        public NewSitePosFragment(NewSite activity)
        {
            siteActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The as-cast gives null if the host is not a NewSite, and the Labels access below
            // would then throw.
            if (siteActivity == null)
                siteActivity = Activity as NewSite;
            // attachToRoot is false because the fragment manager attaches the returned view to
            // container itself.
            view = inflater.Inflate(Resource.Layout.SitePosTab, container, false);

            // Reference: https://stackoverflow.com/questions/7228897/no-coordinates-returned-when-using-geocoder-method
            if (IntPtr.Size == 4) // 32 bits architecture
            {
                TextView textView = view.FindViewById<TextView>(Resource.Id.GetPosButton32);
                // The same view is cast to Button, so the layout element behind this id must be a
                // Button for the click handler to be attached.
                Button b = (Button)textView;
                textView.Text = siteActivity.Labels[1];  // GET POSITION
                b.Click += PositionAcqusitionButton_Click;
                panelLat = (MIRITIA.Components.UI.PanelLatLongInput)view.FindViewById(Resource.Id.PanelEditLatitude32);
                panelLat.Caption = siteActivity.Labels[13];  // Latitude (WGS84)
                panelLat.EditComponent.LatitudeInput = true;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLat.EditComponent).AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleType;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLat.EditComponent).DecDigits = MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DegDecPlaces;
                panelLat.EditComponent.TextChanged += PosTextChanged;
                panelLon = (MIRITIA.Components.UI.PanelLatLongInput)view.FindViewById(Resource.Id.PanelEditLongitude32);
                panelLon.Caption = siteActivity.Labels[14]; // Longitude (WGS84)
                panelLon.EditComponent.LatitudeInput = false;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLon.EditComponent).AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleType;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLon.EditComponent).DecDigits = MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DegDecPlaces;
                panelLon.EditComponent.TextChanged += PosTextChanged;
            }
            else // 64 bits architecture
            {
                TextView textView = view.FindViewById<TextView>(Resource.Id.GetPosButton64);
                Button b = (Button)textView;
                textView.Text = siteActivity.Labels[1];  // GET POSITION
                b.Click += PositionAcqusitionButton_Click;
                panelLat = (MIRITIA.Components.UI.PanelLatLongInput)view.FindViewById(Resource.Id.PanelEditLatitude64);
                panelLat.Caption = siteActivity.Labels[13];  // Latitude
                panelLat.EditComponent.LatitudeInput = true;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLat.EditComponent).AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleType;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLat.EditComponent).DecDigits = MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DegDecPlaces;
                panelLat.EditComponent.TextChanged += PosTextChanged;
                panelLon = (MIRITIA.Components.UI.PanelLatLongInput)view.FindViewById(Resource.Id.PanelEditLongitude64);
                panelLon.Caption = siteActivity.Labels[14]; // Longitude
                panelLon.EditComponent.LatitudeInput = false;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLon.EditComponent).AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleType;
                ((MIRITIA.Components.UI.AzimuthEdit)panelLon.EditComponent).DecDigits = MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DegDecPlaces;
                panelLon.EditComponent.TextChanged += PosTextChanged;
            }
            // The address panels share one id for both architectures. Only the first one gets a
            // caption.
            panelAddr1 = (MIRITIA.Components.UI.PanelTextInput)view.FindViewById(Resource.Id.PanelEditAddress1);
            panelAddr1.Caption = siteActivity.Labels[15];
            panelAddr2 = (MIRITIA.Components.UI.PanelTextInput)view.FindViewById(Resource.Id.PanelEditAddress2);
            // Fills the editors from any position the activity already has and starts the first
            // address lookup.
            UpdatePosition();
            return view;
        }

        private void UpdateGeo()
        {
            // A Location with the "gps" provider is created when none has been acquired yet, so
            // typed coordinates always have somewhere to go.
            if (siteActivity.lastLocation == null)
            {
                siteActivity.lastLocation = new Android.Locations.Location("gps");
            }
            // The editors hold angles in radians, while Location stores degrees, hence the
            // RAD_TO_DEG conversion.
            siteActivity.lastLocation.Latitude = ((MIRITIA.Components.UI.AzimuthEdit)panelLat.EditComponent).Value * GlobCoord.RAD_TO_DEG;
            siteActivity.lastLocation.Longitude = ((MIRITIA.Components.UI.AzimuthEdit)panelLon.EditComponent).Value * GlobCoord.RAD_TO_DEG;
            // Each text change in either editor starts a separate lookup thread.
            GetAddresses();
        }

        private void PosTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            UpdateGeo();
        }

        public void UpdatePosition()
        {
            // The handlers are detached only while the editors are filled from lastLocation.
            // Otherwise setting Value would raise TextChanged, and UpdateGeo would write the
            // converted values back into lastLocation and start a second lookup.
            if (panelLon != null)
            {
                if (panelLat != null)
                {
                    ((TextView)panelLon.EditComponent).TextChanged -= PosTextChanged;
                    ((TextView)panelLat.EditComponent).TextChanged -= PosTextChanged;
                }
            }

            UpdatePosition1();

            // Reattached only when both panels exist. Before OnCreateView nothing was subscribed,
            // so nothing is added twice.
            if (panelLon != null && panelLat != null)
            {
                ((TextView)panelLon.EditComponent).TextChanged += PosTextChanged;
                ((TextView)panelLat.EditComponent).TextChanged += PosTextChanged;
            }
        }

        private void PositionAcqusitionButton_Click(object sender, EventArgs e)
        {
            // We just reinitialize with the last acquired value
            // The automatic acquisition procedure is expected to be 
            // working in background
            UpdatePosition();
        }

        /// <summary>
        /// Does nothing until a position exists and the view is built. The degrees from
        /// lastLocation are converted to radians for the editors.
        /// </summary>
        private void UpdatePosition1()     
        {
            if (siteActivity.lastLocation != null)
            { 
                if (panelLat != null && panelLon != null)
                {
                    ((MIRITIA.Components.UI.AzimuthEdit)panelLat.EditComponent).Value = siteActivity.lastLocation.Latitude * GlobCoord.DEG_TO_RAD;
                    ((MIRITIA.Components.UI.AzimuthEdit)panelLon.EditComponent).Value = siteActivity.lastLocation.Longitude * GlobCoord.DEG_TO_RAD;
                    GetAddresses();
                }
            }
        }

        private void GetAddresses()
        {
            // Geocoder lookups can block on the network, so they run on a fresh thread. The thread
            // is not tracked, and several may be running at once.
            Thread t1 = new Thread(new ThreadStart(ThreadAcquireAddresses));
            t1.Start();
        }

        /// <summary>
        /// Reads the editor text directly, so it is usable only after OnCreateView has assigned
        /// panelAddr1.
        /// </summary>
        public string Address1
        {
            get { return ((TextView)panelAddr1.EditComponent).Text; }
        }

        public string Address2
        {
            get { return ((TextView)panelAddr2.EditComponent).Text; }
        }

        void ThreadAcquireAddresses()  // thread per ottenere gli indirizzi
        {
            try
            {
                Android.Locations.Geocoder gCoder;
                IList<Android.Locations.Address> adrr;
                gCoder = new Android.Locations.Geocoder(siteActivity);
                // Reads lastLocation when the thread runs, so it uses the latest coordinates, and
                // asks for at most one address.
                adrr = gCoder.GetFromLocation(siteActivity.lastLocation.Latitude, siteActivity.lastLocation.Longitude, 1);
                if (adrr != null)
                {
                    // Views may only be changed on the UI thread, so the result is posted there
                    // through RunOnUiThread.
                    if (adrr.Count > 0) // i.e. if I have at least one address   
                        siteActivity.RunOnUiThread(() =>  // queste operazioni avvengono nel thread delle applicazioni evitando conflitti
                        {
                            // MaxAddressLineIndex is the index of the last line. For example, a
                            // value of 0 means only one line, so panelAddr1 is set and panelAddr2
                            // keeps its previous text. A value of -1 means no lines, so neither
                            // panel changes.
                            if (adrr[0].MaxAddressLineIndex >= 0)
                            {
                                if (panelAddr1 != null)
                                {
                                    ((TextView)panelAddr1.EditComponent).Text = adrr[0].GetAddressLine(0);
                                }
                            }
                            // Only the second line is read, and any further lines are ignored.
                            if (adrr[0].MaxAddressLineIndex >= 1)
                            {
                                if (panelAddr2 != null)
                                {
                                    ((TextView)panelAddr2.EditComponent).Text = adrr[0].GetAddressLine(1);
                                }
                            }
                        });
                }
            }
            catch
            {
            }
        }
    }
}
