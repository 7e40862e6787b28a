/*
 * Declares callback signatures and map-type enums for a Google Maps based viewer. One callback
 * receives a tapped StaticCluster with its points, and another receives a tapped Marker. A third
 * gets the GoogleMap together with a LatLngBounds.Builder passed by ref, so the handler can extend
 * or replace the bounds being collected. A fourth returns an array of display strings. The two
 * enums list the map styles offered by the Google and Ovi providers.
 */
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;

using MIRITIA.GMaps.Provider;
using MIRITIA.GMaps.Clustering;

namespace MIRITIA.GMaps.Clustering
{
    /// <summary>
    /// Evento nel caso l'utente cliccasse su un qualsiasi marker di qualsiasi tipo di mapppa
    /// con questo evento ricevo il cluster dove è stato premuto con i suoi punti
    /// </summary>
    /// <param name="cluster"></param>
    public delegate void EventOnCluseterClick(StaticCluster cluster);
}

namespace MIRITIA.GMaps
{
    #region Delegates

    /// <summary>
    /// Evento quando l'utente clicca un marker sulla mappa
    /// </summary>
    /// <param name="marker"></param>
    public delegate void EventMarkerClick(Marker marker);

    /// <summary>
    /// Evento del momento in cui la mappa viene caricata.
    /// Usare questo momento per disegnare sulla mappa in base ai dati caricati.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="bounds"></param>
    public delegate void EventOnLoadData(GoogleMap map, ref LatLngBounds.Builder bounds);
    /// <summary>
    /// delegate della stringhe linguistiche da mostrare nella mappa
    /// </summary>
    /// <returns></returns>
    public delegate string[] OnLanguageStringsEventHandler();
    #endregion
}

namespace MIRITIA.GMaps.Provider
{
    #region Enums
    /// <summary>
    /// Types of maps provided in GoogleMap provider
    /// </summary>
    public enum GoogleMapsType
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so Default is 0 and is what an
        /// unassigned field of this type holds; Terrain is 3.
        /// </summary>
        Default,
        Satellite,
        Hybrid,
        Terrain
    }

    /// <summary>
    /// Types of maps provided in OviMap provider
    /// </summary>
    public enum OviMapsType
    {
        /// <summary>
        /// Same implicit numbering: Default 0, Satellite 1, Hybrid 2, with no Terrain member.
        /// </summary>
        Default,
        Satellite,
        Hybrid
    }
    #endregion
}
