/*
 * Declares the callback signatures and the provider-neutral map-type enum used by an
 * osmdroid-based viewer, OsmMapViewer. Most callbacks take no data or only the map. The map-tap
 * callback receives a GeoPoint and returns a bool, and the load callback gets a firstLoad flag.
 * The offline-map callback reports both success and abort, and the capture callback hands over a
 * Bitmap. TOsmMapSourceProvider names every source by provider and style in one flat list, so
 * calling code can switch sources without depending on any provider's own enum.
 */
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Widget;
using Android.Content;
using Osmdroid.Util;

namespace MIRITIA.GMaps
{
    #region Delegates

    /// <summary>
    /// Evento nel caso l'utente cliccasse sul pulsante per cambiare il tipo di mappa
    /// </summary>
    public delegate void EventOnChangeMapClick();
    /// <summary>
    /// Evento nel caso l'utente chiuda l'apertura di dettaglio di un marker cliccato
    /// </summary>
    public delegate void EventOnMarkerInfoClose();
    /// <summary>
    /// Evento quando l'utente clicca un punto della mappa.
    /// </summary>
    /// <param name="p">Lat/Long del punto cliccato per il quale chiedo info aggiuntive</param>
    public delegate bool EventOnMapClick(GeoPoint p);

    /// <summary>
    /// Evento quando l'utente seleziona un marker sul map
    /// </summary>
    public delegate void EventOnMarkerClick(Osmdroid.Views.Overlay.Marker marker);

    /// <summary>
    /// Evento rigenerazione della mappa per correzione moviemnti della mappa e dei layer sovrapposti
    /// </summary>
    /// <param name="map"></param>
    public delegate void EventOnRegenMap(OsmMapViewer map);

    /// <summary>
    /// Evento del momento in cui la mappa viene caricata.
    /// Usare questo momento per disegnare sulla mappa in base ai dati caricati.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="firstLoad">Valorizzato a true solo alla prima esecizuon dell'evento</param>
    public delegate void EventOnLoadMapData(OsmMapViewer map, bool firstLoad);

    /// <summary>
    /// Evento quando l'utente tocca lo schermo per scegliere un punto
    /// in questo evento posso ottenere ogni informazione su quello che c'è sulla mappa
    /// all'endpoint premuto, per poter poi compattare qui tutti i dettagli
    /// </summary>
    public delegate void EventOnCameraChange(Osmdroid.Views.MapView map);
    /// <summary>
    /// Evento della cattura della mappa
    /// </summary>
    /// <param name="image"></param>
    public delegate void EventOnCaptureMapView(Bitmap image);

    /// <summary>
    /// Evento quando viene premuto il pulsante di uscita del activty
    /// </summary>
    public delegate void EventOnReturn();

    /// <summary>
    /// Evento per aggiunta pulsanti personalizzati
    /// </summary>
    public delegate void EventOnAddExternalButton();

    /// <summary>
    /// Evento del downlaod della mappa completata per la realizzazione della mappa offline
    /// </summary>
    /// <param name="result">Vero se tutto lok, falso se errore</param>
    /// <param name="abort">Vero se downlaoding è stato abortito</param>
    public delegate void EventOnCreateOfflineMapComplete(bool result,bool abort);

    /// <summary>
    /// Evento invocato dalla mappa quando il tipo di mappa viene impostato.
    /// realizzato perche il WMS ha il problema che la proiezione di Android non ritorna
    /// immediatamente i corretti valodi di GeoPoint
    /// con questo evento se ho una mappa WMS aspetto che fisicamente venga mostrata
    /// e la proiezione viene aggiornata prima di eseguire altre operazioni in userland
    /// </summary>
    /// <param name="IsOnline"></param>
    public delegate void EventOnLoadWMS(bool IsOnline);

    #endregion

    #region Enumeratori

    /// <summary>
    /// definisce il tipo di mappa totalmente indipendente dal produttore
    /// </summary>
    public enum TOsmMapSourceProvider
    {
        // NESSUNO
        None,
        // Provider GOOGLE
        GoogleMap_Default,
        /// <summary>
        /// Values are implicit and follow declaration order (None 0, GoogleMap_Default 1, this
        /// member 2), so inserting or reordering members renumbers every later one, and any stored
        /// integer would then point to a different source. These numbers do not line up with
        /// GoogleMapsType, where Satellite is 1.
        /// </summary>
        GoogleMap_Satellite,
        /// <summary>
        /// GoogleMap_Hybrid is 3, but GoogleMap_Terrain, declared after Topo4uMap, is 13, so the
        /// Google styles are not one contiguous range: a test for any Google source must cover 1,
        /// 2, 3 and 13.
        /// </summary>
        GoogleMap_Hybrid,
        // Provider BING
        BingMap_Default,
        /// <summary>
        /// BingMap_Satellite is 5, followed by OpenStreetMap as 6 and ArcGISMap as 7.
        /// </summary>
        BingMap_Satellite,
        // Provider OSM
        OpenStreetMap,
        // Provider ARCGIS
        ArcGISMap,
        // Provider OVI
        OviMap_Default,
        OviMap_Satellite,
        /// <summary>
        /// OviMap_Hybrid is 10, after OviMap_Default 8 and OviMap_Satellite 9; the remaining
        /// members run from OpenTopoMap 11 to CloudMade 15.
        /// </summary>
        OviMap_Hybrid,
        // Provider OSM-TOPO
        OpenTopoMap,
        // Provider TOP4U
        Topo4uMap,
        // Provider GMAP TERRAIN
        GoogleMap_Terrain,
        // Provider DAUM
        Daum,
        // Provider CLOUDMADE (no source: offered by no list)
        CloudMade,
    }
    #endregion

}
