/*
 * Wraps an osmdroid map fragment in a RelativeLayout and presents it to the app as one view. The
 * view adds overlay control buttons, drawing helpers and switching between online, offline and WMS
 * tiles. The static Initialization call sets the data folders; until it runs, the data path is
 * empty and the offline path properties resolve to bare relative names. Each instance then needs
 * InitializeMap with an activity, which either creates the fragment tagged "map" or reattaches the
 * one the fragment manager already holds. The online mode, current online provider, current
 * offline map name and data path are static, so all viewer instances share them. Button clicks and
 * fragment callbacks are turned into this class's events, and a 5-second timer hides the control
 * buttons again after each ShowZoomButtons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.GMaps.Provider;
using TorveNo;

using Android.Support.V4.App;
using Path = System.IO.Path;

namespace MIRITIA.GMaps
{
    public class OsmMapViewer : RelativeLayout
    {
        /// <summary>
        /// Folder names. MAP_PATH is appended to the data path given to Initialization,
        /// MAP_OFFLINE_PATH is a subfolder of that, and MAP_WMS_PATH is a subfolder of the offline
        /// folder. MAP_WMS_PATH is also passed to every online WMS tile source as its cache folder
        /// name.
        /// </summary>
        public const string MAP_PATH = "Maps";
        public const string MAP_OFFLINE_PATH = "Offline";
        public const string MAP_WMS_PATH = "WMS";
        #region Constantes
        /// <summary>
        /// Shared UI strings filled by SetStrings. This file reads only index 2, which serves both
        /// as the offline map name meaning "no offline map" and as the label for providers without
        /// a case in OsmMapSourceProviderToString. A list supplied through ProcLanguageLoadStrings
        /// therefore needs at least three entries for these reads.
        /// </summary>
        public static string[] strList;
        #endregion
        #region Events
        /// <summary>
        /// Every event below is raised only after a null check, so an event without subscribers is
        /// skipped silently. Button clicks surface as OnClose, OnReturn, OnChangeMap, OnLocateMe
        /// and OnStreetView; fragment callbacks are relayed as OnLoadData, MarkerClick, OnMapClick,
        /// OnCameraChange and OnRegenDrawing.
        /// </summary>
        public event EventHandler OnClose;
        public event EventHandler OnReturn;
        /// <summary>
        /// The boolean passed with this event is true when a freshly created fragment finishes
        /// loading, and false when markers are rebuilt by Regen or by InitializeMap with bUpdate.
        /// </summary>
        public event EventOnLoadMapData OnLoadData;
        public event EventOnLoadWMS OnLoadWMS;
        public event EventOnCaptureMapView OnCaptureMapView;
        public event EventOnMarkerClick MarkerClick;
        public event EventOnChangeMapClick OnChangeMap;
        public event EventOnRegenMap OnRegenDrawing;
        public event EventOnCreateOfflineMapComplete OnCreateOfflineMapComplete;
        /// <summary>
        /// Raised inside InitializeMap while the controls are being wired, which is the point where
        /// a host can call AddExternalButton with m_activity already set.
        /// </summary>
        public event EventOnAddExternalButton OnAddExternalButton;
        public event EventHandler OnLocateMe;
        /// <summary>
        /// The subscriber's own result is not used: m_mapFragment_OnMapClick tells the fragment the
        /// click was handled whenever any subscriber exists.
        /// </summary>
        public event EventOnMapClick OnMapClick;
        public event EventOnCameraChange OnCameraChange;
        public event EventHandler OnZoomButtonVisible;
        public event EventHandler OnZoomButtonInvisible;
        public event EventHandler OnStreetView;
        #endregion

        #region Variables
        #region Static
        /// <summary>
        /// Settings folder stored by Initialization and handed to TOsmMapOfflineManager when
        /// SetOfflineMap looks up an offline map by name.
        /// </summary>
        public static String MAP_SETTINGS_PATH = "";

        /// <summary>
        /// Static, so it is shared by every viewer. It changes only through SetMapOnlineMode, which
        /// also switches the map's use of the data connection, so the two stay in step.
        /// </summary>
        private static bool m_bOnlineMode = true;
        /// <summary>
        /// Static current online provider. SetSourceProvider assigns it before calling
        /// GetTileSource, which reads this field rather than its argument.
        /// </summary>
        private static TOsmMapSourceProvider m_CurrOnlineMap = TOsmMapSourceProvider.GoogleMap_Default;
        /// <summary>
        /// Static current offline map name. Each Initialize resets it to strList[2], and
        /// SetOfflineMap replaces it with the requested name even when no matching map is found.
        /// </summary>
        private static string m_CurrOfflineMap = "NONE";
        /// <summary>
        /// Data path plus MAP_PATH, set by Initialization. MapOnlinePath returns it as is, and the
        /// offline and WMS paths are built from it.
        /// </summary>
        private static String m_sMapDataPath = "";
        #endregion

        private BaseActivity m_activity;
        private ImageButton m_btnMapType;
        private ImageButton m_btnLocalize;
        private ImageButton m_btnStreetView;
        private ImageButton m_btnCAD;
        private LinearLayout lytExternalButton;
        private RelativeLayout lytZoom;
        private ImageButton m_btnZoomAll;
        private ImageButton m_btnZoomPlus;
        private ImageButton m_btnZoomMinus;
        private ImageView m_btnClose;
        /// <summary>
        /// Maps each added external button to the handler the host supplied. It is created on the
        /// first AddExternalButton, so readers check it for null first. ShowZoomButtons and
        /// HideZoomButtons walk it so these buttons appear and disappear together with the built-in
        /// controls.
        /// </summary>
        private Dictionary<ImageView, EventHandler> m_lstExtButtons;
        /// <summary>
        /// Created on the first ShowZoomButtons. Its tick hides the control buttons five seconds
        /// after the last call that restarted it.
        /// </summary>
        private System.Timers.Timer m_tmZoomButtons;
        #endregion

        /// <summary>
        /// Set by InitializeMap, either to the fragment found under the "map" tag or to a new one.
        /// Many members below dereference it without a check, so they need InitializeMap to have
        /// run.
        /// </summary>
        private OsmMapFragment m_mapFragment;
        /// <summary>
        /// True when InitializeMap creates a new fragment and false when it reattaches an existing
        /// one. m_mapFragment_OnLoadData clears the WMS overlay list and raises OnLoadData and
        /// OnLoadWMS only while this is true.
        /// </summary>
        private bool m_bForceLoad = true;
        /// <summary>
        /// Flags for the optional buttons, read each time ShowZoomButtons runs. Changing one has no
        /// visible effect until the next ShowZoomButtons.
        /// </summary>
        private bool m_bCloseButton = false;
        private bool m_bLocatMeButton = false;
        private bool m_bCADButton = true;
        private bool m_bZoomAllButton = true;
        private bool m_bStretViewButton = false;
        private bool m_bAutoFollow = false;
        /// <summary>
        /// Lets Dispose release resources once even if it is called repeatedly.
        /// </summary>
        private bool m_bDisposed = false;

        /// <summary>
        /// Each of the three standard Android view constructors, used from code or from XML
        /// inflation with or without a style, funnels into Initialize.
        /// </summary>
        public OsmMapViewer(Context context) : base(context)
        {
            Initialize(context, null);
        }

        public OsmMapViewer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }
        public OsmMapViewer(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        /// <summary>
        /// Resets the instance flags to the same defaults as their field initializers, reloads the
        /// shared strings, and inflates the MapViewer layout into this view. The inflation is what
        /// lets InitializeMap find the buttons with FindViewById later.
        /// </summary>
        private void Initialize(Context context, IAttributeSet attrs)
        {
            SetStrings();
            // This reset touches static state, so creating any new viewer makes CurrentMapOffline
            // and DefaultMapOffline report the no-map entry for all instances.
            m_CurrOfflineMap = strList[2];
            m_bDisposed = false;
            m_bForceLoad = true;
            m_bCloseButton = false;
            m_bLocatMeButton = false;
            m_bCADButton = true;
            m_bZoomAllButton = true;
            m_bStretViewButton = false;
            m_bAutoFollow= false;
            m_lstExtButtons = null;


            // Inflate the layout with this view as the parent
            LayoutInflater.From(context).Inflate(Resource.Layout.MapViewer, this);
        }

        /// <summary>
        /// Optional hook for localized strings. When it is set, its array replaces the built-in
        /// English list entirely.
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;
        /// <summary>
        /// SetStrings runs on every Initialize, so a hook assigned later takes effect the next time
        /// a viewer is created. It can also be called directly to reload the list.
        /// </summary>
        public static void SetStrings()
        {
            if (ProcLanguageLoadStrings != null)
            {
                strList = ProcLanguageLoadStrings();
            }
            else
            {
                // Built-in list of 34 entries, addressed by fixed index. Slots 0 and 14 reuse the
                // MAP_PATH and MAP_WMS_PATH folder constants.
                strList = new string[34];

                strList[0] = MAP_PATH;
                strList[1] = "Loading map...";
                strList[2] = "NONE";
                strList[3] = "New WMS server";
                strList[4] = "Edit WMS server";
                strList[5] = "WMS parameters";
                strList[6] = "Name";
                strList[7] = "Url";
                strList[8] = "Layer";
                strList[9] = "Warning";
                strList[10] = "Enter a valid Name.";
                strList[11] = "Enter a valid Url.";
                strList[12] = "Enter a valid Layer.";
                strList[13] = "WMS Servers";
                strList[14] = MAP_WMS_PATH;
                strList[15] = "Load WMS layers...";
                strList[16] = "WMS Layers";
                strList[17] = "Offline maps";
                strList[18] = "Create offline map";
                strList[19] = "Impossible to create offline map.";
                strList[20] = "Parameters";
                strList[21] = "Map name";
                strList[22] = "Zoom Min.";
                strList[23] = "Zoom Max.";
                strList[24] = "Tile count";
                strList[25] = "Create WMS offline";
                strList[26] = "Enter a valid zoom value.";
                strList[27] = "Map already exists.";
                strList[28] = "Do you want to overwrite it ?";
                strList[29] = "User";
                strList[30] = "Password";
                strList[31] = "Enter a valid User name.";
                strList[32] = "Enter a valid Password.";
                strList[33] = "Projection";
            }
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true. The steps are: stop the timer, dispose
        /// the close button and the external buttons, then DestroyMap removes the fragment from the
        /// activity. m_bDisposed keeps a second call from repeating this work, and base.Dispose is
        /// called either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    if (m_tmZoomButtons != null)
                    {
                        // Removing a freshly created delegate works because delegate equality
                        // compares target and method. Unhooking before Stop keeps later ticks from
                        // calling HideZoomButtons on a view being torn down.
                        m_tmZoomButtons.Elapsed -= new System.Timers.ElapsedEventHandler(tmZoomButtons_Tick);
                        m_tmZoomButtons.Stop();
                        m_tmZoomButtons.Dispose();
                    }

                    if (m_btnClose != null)
                    {
                        m_btnClose.Dispose();
                    }

                    if (m_lstExtButtons != null)
                    {
                        foreach (KeyValuePair<ImageView, EventHandler> item in m_lstExtButtons)
                        {
                            item.Key.Dispose();
                        }
                        // Only the dictionary is cleared; the disposed ImageViews are not removed
                        // from their parent layouts here.
                        m_lstExtButtons.Clear();
                    }
                    DestroyMap();
                    if (m_mapFragment != null)
                    {
                        m_mapFragment.Dispose();
                    }
                }
                m_btnClose = null;
                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Does nothing unless InitializeMap has set m_mapFragment, which also guarantees
        /// m_activity is set. The fragment is detached and removed in one transaction, and any
        /// exception from the manager or from disposal is swallowed.
        /// </summary>
        public void DestroyMap()
        {
            if (m_mapFragment != null)
            {
                try
                {
                    // The fragment removed is the one the activity's support fragment manager
                    // holds under the "map" tag, the same tag InitializeMap adds and looks up.
                    var fragment = m_activity.SupportFragmentManager.FindFragmentByTag("map");
                    if (fragment != null)
                    {
                        var transaction = m_activity.SupportFragmentManager.BeginTransaction();
                        transaction.Detach(fragment);
                        transaction.Remove(fragment);
                        transaction.Commit();
                    }
                    if (m_mapFragment != null)
                    {
                        m_mapFragment.Dispose();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Static setup to run once before any viewer is used. For example, the data path
        /// "/data/app" yields "/data/app/Maps" and "/data/app/Maps/Offline", both created if
        /// missing. The WMS subfolder is not created here; GetWMSOffline checks for it instead.
        /// ChangeMapFolder(true) then points the osmdroid tile cache at "/data/app/Maps/tiles".
        /// </summary>
        public static void Initialization(string sMapDataPath, string sMapSettingsPath)
        {
            m_sMapDataPath = Path.Combine(sMapDataPath, MAP_PATH);

            if (!Directory.Exists(m_sMapDataPath)) Directory.CreateDirectory(m_sMapDataPath);
            if (!Directory.Exists(Path.Combine(m_sMapDataPath, MAP_OFFLINE_PATH))) Directory.CreateDirectory(Path.Combine(m_sMapDataPath, MAP_OFFLINE_PATH));

            MAP_SETTINGS_PATH = sMapSettingsPath;

            // Sets the process-wide user agent string that osmdroid sends with tile requests.
            Osmdroid.TileProvider.Constants.OpenStreetMapTileProviderConstants.UserAgentValue = "xpad";
            ChangeMapFolder(true);
        }

        /// <summary>
        /// Two paths. With no fragment under the "map" tag, it wires every button, adds the close
        /// button in code, lets the host add buttons, shows the controls and commits a new fragment
        /// into the Resource.Id.map container. With an existing fragment it only reattaches it, and
        /// the button fields are assigned only on the first path. FragmentTransaction.Commit is
        /// asynchronous, so Map may not exist right after this returns, which is why the click
        /// handlers check Map for null.
        /// </summary>
        public void InitializeMap(BaseActivity activity, bool bUpdate)
        {
            m_activity = activity;

            var fm = m_activity.SupportFragmentManager;
            // The "as" cast gives null both when no fragment has the tag and when the tagged
            // fragment is of another type; either way a new fragment is created.
            m_mapFragment = fm.FindFragmentByTag("map") as OsmMapFragment;

            if (m_mapFragment == null)
            {
                m_bForceLoad = true;
                // bouton de CAD
                m_btnCAD = (ImageButton)FindViewById(Resource.Id.btnCAD);
                if (m_btnCAD != null)
                {
                    // The CAD button starts hidden. ShowZoomButtons reveals it when CADButton is
                    // true, and a click hides the GPS cursor before raising OnReturn.
                    m_btnCAD.Visibility = ViewStates.Invisible;
                    m_btnCAD.Click += CAD_Click;
                }

                // bouton MapSettings
                m_btnMapType = (ImageButton)FindViewById(Resource.Id.btnMapType);
                if (m_btnMapType != null)
                {
                    m_btnMapType.SetImageResource(Resource.Drawable.ic_mapSettings);
                    m_btnMapType.Click += ChangeMapType;
                }

                // bouton Me localiser
                m_btnLocalize = (ImageButton)FindViewById(Resource.Id.btnLocalize);
                if (m_btnLocalize != null)
                {
                    // Gone rather than Invisible, so it takes no space in the layout until
                    // ShowZoomButtons reveals it under the LocatMeButton flag.
                    m_btnLocalize.Visibility = ViewStates.Gone;
                    m_btnLocalize.Click += LocalizeMe;
                }
                // bouton street view
                m_btnStreetView = (ImageButton)FindViewById(Resource.Id.btnStreetView);
                if (m_btnStreetView != null)
                {
                    m_btnStreetView.Click += StreetView;
                    m_btnStreetView.Visibility = ViewStates.Gone;
                }

                lytExternalButton = (LinearLayout)FindViewById(Resource.Id.lytExternalButton);
                // Lyt des boutons de zoom
                lytZoom = (RelativeLayout)FindViewById(Resource.Id.lytZoom);
                // The zoom layout and the zoom buttons are dereferenced without null checks, so
                // the MapViewer layout must contain them.
                lytZoom.Visibility = ViewStates.Visible;

                // bouton Zoom All
                m_btnZoomAll = (ImageButton)FindViewById(Resource.Id.btnZoomAll);
                // Zoom All stays out of the layout until ShowZoomButtons reveals it under the
                // ZoomAllButton flag.
                m_btnZoomAll.Visibility = ViewStates.Gone;
                m_btnZoomAll.Click += ZoomAll_Click;

                // bouton Zoom Plus
                m_btnZoomPlus = (ImageButton)FindViewById(Resource.Id.btnZoomPlus);
                m_btnZoomPlus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomPlus);
                m_btnZoomPlus.Click += ZoomPlus_Click;

                // bouton Zoom Minus
                m_btnZoomMinus = (ImageButton)FindViewById(Resource.Id.btnZoomMinus);
                m_btnZoomMinus.SetImageResource(TalnoNo.Resource.Drawable.ic_zoomMinus);
                m_btnZoomMinus.Click += ZoomMinus_Click;

                // Four density-independent pixels converted to device pixels, used as the close
                // button's top margin.
                int dp4 = MIRITIA.Core.Graphics.DPToPixel(m_activity, 4);

                // The close button is built in code, anchored top-centre of this RelativeLayout,
                // and kept invisible until ShowZoomButtons runs with CloseButton set.
                m_btnClose = new ImageView(m_activity);
                RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                layoutParams.AddRule(LayoutRules.AlignParentTop);
                layoutParams.AddRule(LayoutRules.CenterHorizontal);
                layoutParams.SetMargins(0, dp4, 0, 0);
                m_btnClose.LayoutParameters = layoutParams;
                m_btnClose.SetImageResource(Resource.Drawable.ic_cadClose);
                m_btnClose.Click += new EventHandler(btnCloseClick);
                m_btnClose.Visibility = ViewStates.Invisible;
                this.AddView(m_btnClose);

                // Raised before ShowZoomButtons, so buttons the host adds here are already in
                // m_lstExtButtons when the show and timer-driven hide routines walk that
                // dictionary.
                if (OnAddExternalButton != null) OnAddExternalButton();

                // Shows the controls and starts the five-second auto-hide countdown.
                ShowZoomButtons();

                Android.Support.V4.App.FragmentTransaction fragmentTransaction = m_activity.SupportFragmentManager.BeginTransaction();
                m_mapFragment = OsmMapFragment.NewInstance();
                // The back-reference and the handlers are set before Commit, so the fragment's
                // first load callback already reaches m_mapFragment_OnLoadData.
                m_mapFragment.m_MapViewer = this;
                m_mapFragment.OnLoadData += new EventHandler(m_mapFragment_OnLoadData);
                m_mapFragment.OnMarkerClick += new EventOnMarkerClick(m_mapFragment_OnMarkerClick);
                m_mapFragment.OnMapClick += new EventOnMapClick(m_mapFragment_OnMapClick);
                m_mapFragment.OnCameraChange += new EventOnCameraChange(m_mapFragment_OnCameraChange);
                fragmentTransaction.Add(Resource.Id.map, m_mapFragment, "map");
                fragmentTransaction.Commit();
            }
            else
            {
                // Marks this as a reattach, so the fragment's load callback neither clears the WMS
                // overlay list nor asks the host to reload data and WMS layers.
                m_bForceLoad = false;

                var fragmentTransaction = m_activity.SupportFragmentManager.BeginTransaction();
                fragmentTransaction.Attach(m_mapFragment);
                fragmentTransaction.Commit();

                // Same steps as Regen: markers are cleared, then the host redraws through
                // OnLoadData with false. The map is invalidated only when a subscriber exists to
                // redraw.
                if (bUpdate)
                {
                    m_mapFragment.ClearMarkers();
                    if (OnLoadData != null)
                    {
                        OnLoadData(this, false);
                        m_mapFragment.Map.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Fixed order of the 14 choices offered for online maps, starting with None. Each entry
        /// except None has a display name in OsmMapSourceProviderToString; None falls to its
        /// default label.
        /// </summary>
        public static List<TOsmMapSourceProvider> GetMapsOnline()
        {
            List<TOsmMapSourceProvider> list = new List<TOsmMapSourceProvider>();
            list.Add(TOsmMapSourceProvider.None);

            list.Add(TOsmMapSourceProvider.GoogleMap_Default);
            list.Add(TOsmMapSourceProvider.GoogleMap_Satellite);
            list.Add(TOsmMapSourceProvider.GoogleMap_Hybrid);
            list.Add(TOsmMapSourceProvider.GoogleMap_Terrain);

            list.Add(TOsmMapSourceProvider.BingMap_Default);
            list.Add(TOsmMapSourceProvider.BingMap_Satellite);

            list.Add(TOsmMapSourceProvider.OpenStreetMap);

            list.Add(TOsmMapSourceProvider.OpenTopoMap);

            list.Add(TOsmMapSourceProvider.ArcGISMap);

            list.Add(TOsmMapSourceProvider.OviMap_Default);
            list.Add(TOsmMapSourceProvider.OviMap_Satellite);
            list.Add(TOsmMapSourceProvider.OviMap_Hybrid);

            list.Add(TOsmMapSourceProvider.Topo4uMap);

            return list;
        }

        /// <summary>
        /// Display label for a provider. Any value without a case, None included, returns
        /// strList[2], the same text used as the no-offline-map name.
        /// </summary>
        public static string OsmMapSourceProviderToString(TOsmMapSourceProvider type)
        {
            switch (type)
            {
                case TOsmMapSourceProvider.GoogleMap_Default:
                    return "Google Map";
                case TOsmMapSourceProvider.GoogleMap_Satellite:
                    return "Google Map - Satellite";
                case TOsmMapSourceProvider.GoogleMap_Hybrid:
                    return "Google Map - Hybrid";
                case TOsmMapSourceProvider.GoogleMap_Terrain:
                    return "Google Map - Terrain";

                case TOsmMapSourceProvider.BingMap_Default:
                    return "Bing Map";
                case TOsmMapSourceProvider.BingMap_Satellite:
                    return "Bing Map - Satellite";

                case TOsmMapSourceProvider.OpenStreetMap:
                    return "OpenStreetMap";

                case TOsmMapSourceProvider.OpenTopoMap:
                    return "OpenTopoMap";

                case TOsmMapSourceProvider.Topo4uMap:
                    return "Topo4uMap";

                case TOsmMapSourceProvider.ArcGISMap:
                    return "ArcGIS Map";

                case TOsmMapSourceProvider.OviMap_Default:
                    return "Ovi Map";
                case TOsmMapSourceProvider.OviMap_Satellite:
                    return "Ovi Map - Satellite";
                case TOsmMapSourceProvider.OviMap_Hybrid:
                    return "Ovi Map - Hybrid";

                default:
                    return strList[2];
            }
        }
        /// <summary>
        /// After the base visibility changes, hiding the view with Invisible or Gone closes all
        /// info windows open on the map. Making it visible adds nothing.
        /// </summary>
        public override ViewStates Visibility
        {
            get
            {
                return base.Visibility;
            }
            set
            {
                base.Visibility = value;

                if ((base.Visibility == ViewStates.Invisible) || (base.Visibility == ViewStates.Gone))
                {
                    // ferme les balloons si elles sont ouvertes
                    if (m_mapFragment != null)
                    {
                        Org.Osmdroid.Views.Overlay.Infowindow.InfoWindow.CloseAllInfoWindowsOn(m_mapFragment.Map);
                    }
                }
            }
        }

        /// <summary>
        /// Null until InitializeMap has run.
        /// </summary>
        public OsmMapFragment MapFragment
        {
            get
            {
                return m_mapFragment;
            }
        }

        /// <summary>
        /// Static read-only views of the shared provider, offline map and mode, readable without a
        /// viewer instance. They return the same fields as the instance properties below.
        /// </summary>
        public static TOsmMapSourceProvider DefaultMapOnline
        {
            get
            {
                return m_CurrOnlineMap;
            }
        }

        public static string DefaultMapOffline
        {
            get
            {
                return m_CurrOfflineMap;
            }
        }

        public static bool DefaultMapOnlineMode
        {
            get
            {
                return m_bOnlineMode;
            }
        }

        /// <summary>
        /// Assigning a provider goes through SetSourceProvider, which also switches the map back to
        /// online mode when needed. The fragment's map must exist before this is set.
        /// </summary>
        public TOsmMapSourceProvider CurrentMapOnline
        {
            get
            {
                return m_CurrOnlineMap;
            }
            set
            {
                SetSourceProvider(value);
            }
        }

        public string CurrentMapOffline
        {
            get
            {
                return m_CurrOfflineMap;
            }
        }

        public bool IsOnlineMap
        {
            get
            {
                return m_bOnlineMode;
            }
        }

        /// <summary>
        /// The Maps folder itself. In online mode the tile cache lives in its "tiles" subfolder, as
        /// set by ChangeMapFolder.
        /// </summary>
        public static string MapOnlinePath
        {
            get
            {
                return m_sMapDataPath;
            }
        }

        public static string MapOfflinePath
        {
            get
            {
                return Path.Combine(m_sMapDataPath, MAP_OFFLINE_PATH);
            }
        }

        /// <summary>
        /// Offline WMS archives live under Maps/Offline/WMS. GetWMSOffline lists the .sqlite files
        /// found there.
        /// </summary>
        public static string MapWMSOfflinePath
        {
            get
            {
                return Path.Combine(MapOfflinePath, MAP_WMS_PATH);
            }
        }

        /// <summary>
        /// True as soon as one recorded WMS overlay is enabled, and false for an empty list.
        /// Enabled reflects each server's Visible flag at load time.
        /// </summary>
        public bool WMSInUse
        {
            get
            {
                bool bInUse = false;
                for (int i = 0; i < m_mapFragment.m_lstWMSOverlay.Count; i++)
                {
                    if (m_mapFragment.m_lstWMSOverlay[i].Enabled)
                    {
                        bInUse = true;
                        break;
                    }
                }
                return bInUse;
            }
        }

        public bool CloseButton
        {
            get
            {
                return m_bCloseButton;
            }
            set
            {
                m_bCloseButton = value;
            }
        }

        public bool LocatMeButton
        {
            get
            {
                return m_bLocatMeButton;
            }
            set
            {
                m_bLocatMeButton = value;
            }
        }

        public bool CADButton
        {
            get
            {
                return m_bCADButton;
            }
            set
            {
                m_bCADButton = value;
            }
        }

        public bool ZoomAllButton
        {
            get
            {
                return m_bZoomAllButton;
            }
            set
            {
                m_bZoomAllButton = value;
            }
        }

        public bool StreetViewButton
        {
            get
            {
                return m_bStretViewButton;
            }
            set
            {
                m_bStretViewButton = value;
            }
        }

        public bool AutoFollow
        {
            get
            {
                return m_bAutoFollow;
            }
            set
            {
                m_bAutoFollow = value;
            }
        }

        /// <summary>
        /// Picks a tile source from the fragment's m_lstProviders by fixed index, keyed on
        /// m_CurrOnlineMap rather than on the parameter, so the field must be set first. Index 0
        /// serves None, 1 the GoogleMap variants, 2 the BingMap variants, 3 ArcGISMap, 4 the OviMap
        /// variants, 5 OpenTopoMap and 6 Topo4uMap. OpenStreetMap is looked up by name from the
        /// osmdroid factory. A value matching no branch returns null.
        /// </summary>
        internal Osmdroid.TileProvider.TileSource.ITileSource GetTileSource(TOsmMapSourceProvider type)
        {
            Osmdroid.TileProvider.TileSource.ITileSource tileSource = null;

            if (m_CurrOnlineMap == TOsmMapSourceProvider.None)
            {
                tileSource = m_mapFragment.m_lstProviders[0];

            }
            else if ((m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Default) || (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Satellite) || (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Hybrid) || (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Terrain))
            {
                tileSource = m_mapFragment.m_lstProviders[1];
                // The GoogleMap variants share one source object, and SetStyle changes that shared
                // instance, so picking GoogleMap_Satellite restyles the only Google source the
                // fragment holds.
                if (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Default) (tileSource as MIRITIA.GMaps.Provider.GoogleMapsTileSource).SetStyle(GoogleMapsType.Default);
                else if (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Satellite) (tileSource as MIRITIA.GMaps.Provider.GoogleMapsTileSource).SetStyle(GoogleMapsType.Satellite);
                else if (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Hybrid) (tileSource as MIRITIA.GMaps.Provider.GoogleMapsTileSource).SetStyle(GoogleMapsType.Hybrid);
                else if (m_CurrOnlineMap == TOsmMapSourceProvider.GoogleMap_Terrain) (tileSource as MIRITIA.GMaps.Provider.GoogleMapsTileSource).SetStyle(GoogleMapsType.Terrain);
            }
            else if ((m_CurrOnlineMap == TOsmMapSourceProvider.BingMap_Default) || (m_CurrOnlineMap == TOsmMapSourceProvider.BingMap_Satellite))
            {
                tileSource = m_mapFragment.m_lstProviders[2];

                if (m_CurrOnlineMap == TOsmMapSourceProvider.BingMap_Default) (tileSource as Osmdroid.TileProvider.TileSource.Bing.BingMapTileSource).SetStyle(Osmdroid.TileProvider.TileSource.Bing.BingMapTileSource.IMAGERYSET_ROAD);
                else if (m_CurrOnlineMap == TOsmMapSourceProvider.BingMap_Satellite) (tileSource as Osmdroid.TileProvider.TileSource.Bing.BingMapTileSource).SetStyle(Osmdroid.TileProvider.TileSource.Bing.BingMapTileSource.IMAGERYSET_AERIAL);
            }
            else if (m_CurrOnlineMap == TOsmMapSourceProvider.OpenStreetMap)
            {
                tileSource = Osmdroid.TileProvider.TileSource.TileSourceFactory.GetTileSource(Osmdroid.TileProvider.TileSource.TileSourceFactory.Mapnik.Name());
            }
            else if (m_CurrOnlineMap == TOsmMapSourceProvider.OpenTopoMap)
            {
                tileSource = m_mapFragment.m_lstProviders[5];
            }
            else if (m_CurrOnlineMap == TOsmMapSourceProvider.ArcGISMap)
            {
                tileSource = m_mapFragment.m_lstProviders[3];
            }
            else if ((m_CurrOnlineMap == TOsmMapSourceProvider.OviMap_Default) || (m_CurrOnlineMap == TOsmMapSourceProvider.OviMap_Satellite) || (m_CurrOnlineMap == TOsmMapSourceProvider.OviMap_Hybrid))
            {
                // The OviMap variants likewise share the source at index 4 and differ only by the
                // style set on it.
                tileSource = m_mapFragment.m_lstProviders[4];
                if (m_CurrOnlineMap == TOsmMapSourceProvider.OviMap_Default) (tileSource as OviMapTileSource).SetStyle(OviMapsType.Default);
                else if (m_CurrOnlineMap == TOsmMapSourceProvider.OviMap_Satellite) (tileSource as OviMapTileSource).SetStyle(OviMapsType.Satellite);
                if (m_CurrOnlineMap == TOsmMapSourceProvider.OviMap_Hybrid) (tileSource as OviMapTileSource).SetStyle(OviMapsType.Hybrid);
            }
            else if (m_CurrOnlineMap == TOsmMapSourceProvider.Topo4uMap)
            {
                tileSource = m_mapFragment.m_lstProviders[6];
            }

            return tileSource;
        }

        /// <summary>
        /// Switches to an online provider while keeping the view in place. Offline mode had
        /// replaced the map's TileProvider, so when coming from offline the code resets the drawing
        /// bound, detaches the offline provider and installs a fresh provider with its own
        /// TilesOverlay. When already online, swapping the tile source is enough. The zoom range is
        /// then reapplied, with the Bing variants capped at 20 instead of the source maximum.
        /// </summary>
        private void SetSourceProvider(TOsmMapSourceProvider type)
        {
            bool bChanged = false;
            if (!IsOnlineMap)
            {
                m_mapFragment.ResetDrawingBound();

                SetMapOnlineMode(true);
                if (m_mapFragment.OfflineTileProvider != null)
                {
                    m_mapFragment.OfflineTileProvider.Detach();
                }
                bChanged = true;
            }
            // The centre and zoom are captured before the source changes, so the view can be put
            // back afterwards.
            Osmdroid.Util.GeoPoint geoPoint = m_mapFragment.Map.BoundingBox.Center;
            int iMaxZoomBefore = m_mapFragment.Map.ZoomLevel;

            m_CurrOnlineMap = type;

            Osmdroid.TileProvider.TileSource.ITileSource tileSource = GetTileSource(type);

            if (bChanged)
            {
                Osmdroid.TileProvider.MapTileProviderBasic tileProvider = new Osmdroid.TileProvider.MapTileProviderBasic(m_activity);
                tileProvider.TileSource = tileSource;
                m_mapFragment.Map.OverlayManager.TilesOverlay = new Osmdroid.Views.Overlay.TilesOverlay(tileProvider, m_activity);
                m_mapFragment.Map.TileProvider = tileProvider;
            }
            else
            {
                m_mapFragment.Map.SetTileSource(tileSource);
            }
            m_mapFragment.Map.SetMinZoomLevel(tileSource.MinimumZoomLevel);
            if ((m_CurrOnlineMap == TOsmMapSourceProvider.BingMap_Default) || (m_CurrOnlineMap == TOsmMapSourceProvider.BingMap_Satellite))
            {
                m_mapFragment.Map.SetMaxZoomLevel(20);
            }
            else
            {
                m_mapFragment.Map.SetMaxZoomLevel(tileSource.MaximumZoomLevel);
            }

            // Recentres only when the centre no longer matches exactly.
            if ((m_mapFragment.Map.BoundingBox.Center.Latitude != geoPoint.Latitude) || (m_mapFragment.Map.BoundingBox.Center.Longitude != geoPoint.Longitude))
            {
                m_mapFragment.Map.Controller.SetCenter(geoPoint);
            }

            // Clamps the zoom to the new source's maximum. For example, a view at zoom 19 switched
            // to a source with maximum 18 is set to 18, while a view at 12 is left alone.
            if (iMaxZoomBefore > tileSource.MaximumZoomLevel)
            {
                m_mapFragment.Map.Controller.SetZoom(tileSource.MaximumZoomLevel);
            }
        }

        /// <summary>
        /// Changing the data connection flag and the static mode together is what keeps IsOnlineMap
        /// in step with what the map actually does.
        /// </summary>
        private void SetMapOnlineMode(bool online)
        {
            m_mapFragment.Map.SetUseDataConnection(online);
            m_bOnlineMode = online;
        }

        /// <summary>
        /// Sets process-wide osmdroid paths. Online mode uses Maps for archives and Maps/tiles for
        /// the download cache; offline mode uses Maps/Offline for both. Every map view in the
        /// process is affected.
        /// </summary>
        internal static void ChangeMapFolder(bool online)
        {
            if (online)
            {
                Osmdroid.TileProvider.Constants.OpenStreetMapTileProviderConstants.SetOfflineMapsPath(MapOnlinePath);
                Osmdroid.TileProvider.Constants.OpenStreetMapTileProviderConstants.TilePathBase = new Java.IO.File(Path.Combine(MapOnlinePath, "tiles"));
            }
            else
            {
                Osmdroid.TileProvider.Constants.OpenStreetMapTileProviderConstants.SetOfflineMapsPath(MapOfflinePath);
                Osmdroid.TileProvider.Constants.OpenStreetMapTileProviderConstants.TilePathBase = new Java.IO.File(MapOfflinePath);
            }
        }

        /// <summary>
        /// Fragment load callback. The regeneration handler is removed and then added, so repeated
        /// loads leave exactly one subscription. On a forced load the recorded WMS overlays are
        /// forgotten before the host reloads data and WMS layers. OnLoadWMS receives the current
        /// online flag, matching the online parameter of LoadWMSLayer.
        /// </summary>
        private void m_mapFragment_OnLoadData(object sender, EventArgs e)
        {
            if (m_mapFragment != null)
            {
                if (m_mapFragment.DrawingOverlay != null)
                {
                    m_mapFragment.DrawingOverlay.OnRegenDrawing -= new EventHandler(DrawingOverlay_OnRegenDrawing);
                    m_mapFragment.DrawingOverlay.OnRegenDrawing += new EventHandler(DrawingOverlay_OnRegenDrawing);
                }
                if (m_bForceLoad)
                {
                    m_mapFragment.m_lstWMSOverlay.Clear();
                    if (OnLoadData != null) OnLoadData(this, true);
                    if (OnLoadWMS != null) OnLoadWMS(IsOnlineMap);
                }
            }
        }

        private void DrawingOverlay_OnRegenDrawing(object sender, EventArgs e)
        {
            if (OnRegenDrawing != null) OnRegenDrawing(this);
        }

        private void m_mapFragment_OnMarkerClick(Osmdroid.Views.Overlay.Marker marker)
        {
            if (MarkerClick != null) MarkerClick(marker);
        }

        /// <summary>
        /// The fragment is told the click was handled whenever a subscriber exists, and false
        /// otherwise.
        /// </summary>
        private bool m_mapFragment_OnMapClick(Osmdroid.Util.GeoPoint p)
        {
            if (OnMapClick != null)
            {
                OnMapClick(p);
                return true;
            }
            return false;
        }

        private void m_mapFragment_OnCameraChange(Osmdroid.Views.MapView map)
        {
            if (OnCameraChange != null) OnCameraChange(map);
        }

        /// <summary>
        /// Convenience overloads that all use the four-argument form. With no anchor given, the
        /// button is placed using LayoutRules.Below.
        /// </summary>
        public ImageView AddExternalButton(int image, EventHandler btnClickEvent)
        {
            return AddExternalButton(image, btnClickEvent, LayoutRules.Below, -1);
        }
        public ImageView AddExternalButtonBelow(int iResID, EventHandler btnClickEvent, int iBelow)
        {
            return AddExternalButton(iResID, btnClickEvent, LayoutRules.Below, iBelow);

        }
        public ImageView AddExternalButtonRight(int iResID, EventHandler btnClickEvent, int iRight)
        {
            return AddExternalButton(iResID, btnClickEvent, LayoutRules.RightOf, iRight);
        }

        /// <summary>
        /// RightOf puts the button in linearLayout1 with a 4dp left margin; every other rule puts
        /// it in lytExternalButton with a 4dp top margin. Clicks go through ExternalButtonClick,
        /// which looks up the stored handler. The method needs m_activity, so it works only once
        /// InitializeMap has started, which is when OnAddExternalButton is raised.
        /// </summary>
        public ImageView AddExternalButton(int iResID, EventHandler btnClickEvent, LayoutRules rules, int iBelow)
        {
            int dp4 = MIRITIA.Core.Graphics.DPToPixel(m_activity, 4);

            ImageView btn = new ImageView(m_activity);
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            if (rules == LayoutRules.RightOf) layoutParams.SetMargins(dp4, 0, 0, 0);
            else layoutParams.SetMargins(0, dp4, 0, 0);
            btn.LayoutParameters = layoutParams;
            btn.SetImageResource(iResID);
            btn.Click += new EventHandler(ExternalButtonClick);
            if (rules == LayoutRules.RightOf)
            {
                LinearLayout lyt = (LinearLayout)FindViewById(Resource.Id.linearLayout1);
                lyt.AddView(btn);
            }
            else
            {
                lytExternalButton.AddView(btn);
            }

            if (m_lstExtButtons == null) m_lstExtButtons = new Dictionary<ImageView, EventHandler>();
            m_lstExtButtons.Add(btn, btnClickEvent);

            return btn;
        }

        /// <summary>
        /// Finds the handler for the clicked view; a view missing from the dictionary is ignored.
        /// The GPS cursor is cleared before the host's handler runs.
        /// </summary>
        private void ExternalButtonClick(object sender, EventArgs e)
        {
            EventHandler evt;
            if (m_lstExtButtons.TryGetValue((ImageView)sender, out evt))
            {
                HideGPSPosition();
                evt(sender, e);
            }
        }

        // CAD
        private void CAD_Click(object sender, EventArgs e)
        {
            // Like the external buttons, the CAD button clears the GPS cursor before handing
            // control to the host through OnReturn.
            HideGPSPosition();
            if (OnReturn != null) OnReturn(sender, e);
        }

        // Change map type online / offline
        public void ChangeMapType(object sender, EventArgs e)
        {
            // Raises OnChangeMap only once the fragment and its map exist, so a click during
            // startup does nothing.
            if ((m_mapFragment != null) && (m_mapFragment.Map != null)) if (OnChangeMap != null) OnChangeMap();
        }

        // StreetView
        public void StreetView(object sender, EventArgs e)
        {
            // Raises OnStreetView only once the fragment and its map exist, so a click during
            // startup does nothing.
            if ((m_mapFragment != null) && (m_mapFragment.Map != null))
                if (OnStreetView != null) OnStreetView(sender, e);
        }

        // Zoom All
        private void ZoomAll_Click(object sender, EventArgs e)
        {
            // A click also restarts the auto-hide countdown. ZoomAll below zooms without touching
            // the buttons and without the null checks.
            if ((m_mapFragment != null) && (m_mapFragment.Map != null))
            {
                DoZoomAll();
                ShowZoomButtons();
            }
        }

        public void ZoomAll()
        {
            DoZoomAll();
        }

        /// <summary>
        /// Fits the view to the fragment's drawing bound. When no bound has been accumulated yet,
        /// the call does nothing. DoSetOfflineMap extends the bound with each offline map's extent,
        /// and SetSourceProvider resets it when returning online.
        /// </summary>
        private void DoZoomAll()
        {
            Osmdroid.Util.BoundingBoxE6 bound = m_mapFragment.BoundDrawing;
            if (bound != null)
            {
                m_mapFragment.Map.ZoomToBoundingBox(bound);
            }
        }

        // Zoom Plus
        private void ZoomPlus_Click(object sender, EventArgs e)
        {
            if ((m_mapFragment != null) && (m_mapFragment.Map != null))
            {
                // Each tap restarts the five-second countdown, so the buttons stay visible while
                // the user keeps zooming.
                m_mapFragment.Map.Controller.ZoomIn();
                ShowZoomButtons();
            }
        }

        // Zoom Minus
        private void ZoomMinus_Click(object sender, EventArgs e)
        {
            if ((m_mapFragment != null) && (m_mapFragment.Map != null))
            {
                m_mapFragment.Map.Controller.ZoomOut();
                ShowZoomButtons();
            }
        }

        private void btnCloseClick(object sender, EventArgs e)
        {
            if (OnClose != null) OnClose(sender, e);
        }

        /// <summary>
        /// Makes the timer on first use and disables it if running; setting Enabled back to true at
        /// the end restarts the full five seconds. For example, taps at 0 s and 3 s hide the
        /// buttons at 8 s. The map-type, zoom and external buttons are restored only when zoom-plus
        /// is Invisible, the state HideZoomButtons leaves it in. The optional buttons follow their
        /// flags on every call.
        /// </summary>
        public void ShowZoomButtons()
        {
            if (m_tmZoomButtons == null)
            {
                m_tmZoomButtons = new System.Timers.Timer();
                m_tmZoomButtons.Enabled = false;
                m_tmZoomButtons.Interval = 5000;
                m_tmZoomButtons.Elapsed += new System.Timers.ElapsedEventHandler(tmZoomButtons_Tick);
            }
            if (m_tmZoomButtons.Enabled)
            {
                //stop existing timer;
                m_tmZoomButtons.Enabled = false;
            }

            if (m_btnZoomPlus.Visibility == ViewStates.Invisible)
            {
                m_btnMapType.Visibility = ViewStates.Visible;
                m_btnZoomPlus.Visibility = ViewStates.Visible;
                m_btnZoomMinus.Visibility = ViewStates.Visible;

                if (m_lstExtButtons != null)
                {
                    foreach (KeyValuePair<ImageView, EventHandler> item in m_lstExtButtons)
                    {
                        item.Key.Visibility = ViewStates.Visible;
                    }
                }

            }
            if (m_bZoomAllButton) m_btnZoomAll.Visibility = ViewStates.Visible;
            if (m_bCADButton) m_btnCAD.Visibility = ViewStates.Visible;
            if (m_bCloseButton) m_btnClose.Visibility = ViewStates.Visible;
            if (m_bLocatMeButton) m_btnLocalize.Visibility = ViewStates.Visible;
            if (m_bStretViewButton) m_btnStreetView.Visibility = ViewStates.Visible;

            m_tmZoomButtons.Enabled = true;
            if (OnZoomButtonVisible != null) OnZoomButtonVisible(this, null);
        }

        /// <summary>
        /// Localize, Zoom All and Street View are set to Gone, which removes them from the layout;
        /// the others are set to Invisible and keep their space. Any exception is swallowed, and
        /// OnZoomButtonInvisible is raised only if every step before it succeeded.
        /// </summary>
        public void HideZoomButtons()
        {
            try
            {
                m_btnCAD.Visibility = ViewStates.Invisible;
                m_btnLocalize.Visibility = ViewStates.Gone;
                m_btnMapType.Visibility = ViewStates.Invisible;
                m_btnZoomAll.Visibility = ViewStates.Gone;
                m_btnZoomMinus.Visibility = ViewStates.Invisible;
                m_btnZoomPlus.Visibility = ViewStates.Invisible;
                m_btnClose.Visibility = ViewStates.Invisible;
                m_btnStreetView.Visibility = ViewStates.Gone;

                if (m_lstExtButtons != null)
                {
                    foreach (KeyValuePair<ImageView, EventHandler> item in m_lstExtButtons)
                    {
                        item.Key.Visibility = ViewStates.Invisible;
                    }
                }

                if (OnZoomButtonInvisible != null) OnZoomButtonInvisible(this, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default.
        /// Disabling it makes each countdown fire once, and the hide is posted to the UI thread
        /// because Android views may only be changed there.
        /// </summary>
        private void tmZoomButtons_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_tmZoomButtons.Enabled = false;
            m_activity.RunOnUiThread(() =>
            {
                HideZoomButtons();
            });
        }

        /// <summary>
        /// Short form with a direction of 0 and the GPS quality flag set to true.
        /// </summary>
        public void UpdateGPSPosition(bool bpos, GPSPosition pos)
        {
            UpdateGPSPosition(bpos, pos, 0, true);
        }

        /// <summary>
        /// Forwards to the fragment, and does nothing before InitializeMap has set it.
        /// </summary>
        public void UpdateGPSPosition(bool bpos, GPSPosition pos, double dDir, bool bGPSQuality)
        {
            if (m_mapFragment != null)
            {
                m_mapFragment.DrawGPSCurrentPosition(bpos, pos, dDir, bGPSQuality);
            }
        }

        public void ShowCurrentPositionToTarget(bool bpos, GPSPosition pos, GPSPosition posTarget, double dDir, bool bGPSQuality)
        {
            if (m_mapFragment != null)
            {
                m_mapFragment.ShowCurrentPositionToTarget(bpos, pos, posTarget, dDir, bGPSQuality);
            }
        }


        /// <summary>
        /// Clears the GPS cursor overlay. Clicks on the CAD and external buttons call this before
        /// handing control to the host.
        /// </summary>
        public void HideGPSPosition()
        {
            if ((m_mapFragment != null) && (m_mapFragment.GPSCursorOverlay != null)) m_mapFragment.GPSCursorOverlay.Clear();
        }
        /// <summary>
        /// OnLocateMe is raised first. The map then moves only if the cursor overlay holds a valid
        /// position. The zoom is kept unless it is 0, in which case it becomes 15. For example, at
        /// zoom 12 the map animates to the position and SetZoom is skipped; at zoom 0 it animates
        /// and then zooms to 15.
        /// </summary>
        public void LocalizeMe(object sender, EventArgs e)
        {
            if (OnLocateMe != null) OnLocateMe(sender, e);
            if ((m_mapFragment != null) && (m_mapFragment.GPSCursorOverlay != null) && (m_mapFragment.GPSCursorOverlay.IsValidGPSPosition))
            {
                int zoom = m_mapFragment.Map.ZoomLevel;
                if (zoom == 0) zoom = 15;
                m_mapFragment.Map.Controller.AnimateTo(m_mapFragment.GPSCursorOverlay.GPSPosition);
                if (m_mapFragment.Map.ZoomLevel != zoom) m_mapFragment.Map.Controller.SetZoom(zoom);
            }
        }

        /// <summary>
        /// Rebuilds the markers: clears them, lets the host redraw through OnLoadData with false,
        /// and invalidates the map only when a subscriber exists. It needs an initialized fragment.
        /// </summary>
        public void Regen()
        {
            m_mapFragment.ClearMarkers();
            if (OnLoadData != null)
            {
                OnLoadData(this, false);
                m_mapFragment.Map.Invalidate();
            }
        }

        // Topo measuring line
        public void DrawCurrentTopoPoint(MIRITIA.Core.GPSPosition pos)
        {
            if ((m_mapFragment != null) && (m_mapFragment.GPSCursorOverlay != null))
            {
                m_mapFragment.GPSCursorOverlay.DrawCurrentTopoPoint(pos);
            }
        }


        /// <summary>
        /// Returns null when the fragment or its drawing overlay is missing. Otherwise the marker
        /// comes from the fragment's AddMarkerPoint, not from the overlay that was checked.
        /// </summary>
        public Osmdroid.Views.Overlay.Marker DrawPoint(string name, GPSPosition pos, int image)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.AddMarkerPoint(name, pos, image, true);
            }
            return null;
        }

        /// <summary>
        /// The drawing helpers share one pattern: forward to the fragment's DrawingOverlay and
        /// return its result, or false when the fragment or overlay is not ready yet.
        /// </summary>
        public bool DrawLine(MIRITIA.Core.GPSPosition p1, MIRITIA.Core.GPSPosition p2, int iColor, short iLinetype, short iWidth, float dLTScale)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.DrawingOverlay.DrawLine(p1, p2, iColor, iLinetype, iWidth, dLTScale);
            }
            return false;
        }

        public bool DrawPolyline(List<MIRITIA.Core.GPSPosition> path, int iColor, short iLinetype, short iWidth, float dLTScale)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.DrawingOverlay.DrawPolyline(path, iColor, iLinetype, iWidth, dLTScale);
            }
            return false;
        }

        public bool DrawPolygon(List<MIRITIA.Core.GPSPosition> path, int iColor, int iFillColor, short iLinetype, short iWidth, float dLTScale)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.DrawingOverlay.DrawPolygon(path, iColor, iFillColor, iLinetype, iWidth, dLTScale);
            }
            return false;
        }

        public bool DrawCircle(GPSPosition pC, double radius, int iColor, short iLinetype, short iWidth, float dLTScale)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.DrawingOverlay.DrawCircle(pC, radius, iColor, iLinetype, iWidth, dLTScale);
            }
            return false;
        }

        public bool DrawFillCircle(GPSPosition pC, double radius, int iColor, int iFillColor, short iLinetype, short iWidth, float dLTScale)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.DrawingOverlay.DrawFillCircle(pC, radius, iColor, iFillColor, iLinetype, iWidth, dLTScale);
            }
            return false;
        }

        /// <summary>
        /// The arc helper passes its centre, radius, both angles and direction to the overlay
        /// unchanged; unlike the other helpers, its colour parameter is a short.
        /// </summary>
        public bool DrawArc(GPSPosition pC, double dRadius, double dAng1, double dAng2, bool bClockwise, short iColor, short iLinetype, short iWidth, float dLTScale)
        {
            if ((m_mapFragment != null) && (m_mapFragment.DrawingOverlay != null))
            {
                return m_mapFragment.DrawingOverlay.DrawArc(pC, dRadius, dAng1, dAng2, bClockwise, iColor, iLinetype, iWidth, dLTScale);
            }
            return false;
        }

        /// <summary>
        /// Snapshots the map through the view's drawing cache and hands the cache bitmap to
        /// OnCaptureMapView. Caching is switched off right after the handler returns, so
        /// subscribers should use the bitmap during the call. On any exception caching is switched
        /// off and no event is raised.
        /// </summary>
        public void CaptureScreenView()
        {
            try
            {
                
                m_mapFragment.Map.DrawingCacheEnabled = true;
                Bitmap bmp = Bitmap.CreateBitmap(m_mapFragment.Map.Width, m_mapFragment.Map.Height, Bitmap.Config.Argb8888);
                m_mapFragment.Map.Layout(0, 0, m_mapFragment.Map.Width, m_mapFragment.Map.Height);
                m_mapFragment.Map.BuildDrawingCache(false);
                bmp = m_mapFragment.Map.GetDrawingCache(false);

                if (OnCaptureMapView != null) OnCaptureMapView(bmp);
                m_mapFragment.Map.DrawingCacheEnabled = false;
            }
            catch
            {
                m_mapFragment.Map.DrawingCacheEnabled = false;
            }
        }

        /// <summary>
        /// Returns the full paths of the .sqlite files in the offline WMS folder. A missing folder
        /// or a file-system error gives an empty list. LoadWMSOfflineLayer reads each server's Url
        /// as such a file path.
        /// </summary>
        public static List<string> GetWMSOffline()
        {
            List<string> lstWMSOffline = new List<string>();
            try
            {
                if (Directory.Exists(MapWMSOfflinePath))
                {
                    string[] files = Directory.GetFiles(MapWMSOfflinePath, "*.sqlite");
                    foreach (string file in files)
                    {
                        lstWMSOffline.Add(file);
                    }
                }
            }
            catch
            { }
            return lstWMSOffline;
        }

        /// <summary>
        /// Removes each recorded WMS overlay from the map, disposes it and drops it from the list,
        /// always taking the first entry until none remain. Nothing is removed when the map has no
        /// overlays at all.
        /// </summary>
        private void ClearWMSLayer()
        {
            if (m_mapFragment.Map.Overlays.Count > 0)
            {
                while (m_mapFragment.m_lstWMSOverlay.Count > 0)
                {
                    m_mapFragment.Map.Overlays.Remove(m_mapFragment.m_lstWMSOverlay[0]);
                    m_mapFragment.m_lstWMSOverlay[0].Dispose();
                    m_mapFragment.m_lstWMSOverlay.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Online servers are fetched over the network; offline ones are read from local archives.
        /// Either way the map mode switches to match, and previous WMS overlays are cleared first.
        /// </summary>
        public void LoadWMSLayer(List<MIRITIA.GMaps.WMS.TWMSMap_Server> WMSLayers, bool online, bool regen)
        {
            if (online) LoadWMSOnlineLayer(WMSLayers, regen);
            else LoadWMSOfflineLayer(WMSLayers, regen);
        }

        /// <summary>
        /// Builds one WMS overlay per server and inserts it at the server's index, so the overlays
        /// keep the order of the input list ahead of any other overlays. Any exception is
        /// swallowed, so layers created before a failure stay on the map.
        /// </summary>
        private void LoadWMSOnlineLayer(List<MIRITIA.GMaps.WMS.TWMSMap_Server> WMSLayers, bool bRegen)
        {
            try
            {
                if (!IsOnlineMap)
                {
                    SetMapOnlineMode(true);
                }
                ClearWMSLayer();

                // create loaded layer
                for (int i = 0; i < WMSLayers.Count; i++)
                {
                    MIRITIA.GMaps.WMS.TWMSMap_Server WMSlayer = WMSLayers[i];

                    MIRITIA.GMaps.WMS.WMSMapTileProviderBasic tileProvider = new MIRITIA.GMaps.WMS.WMSMapTileProviderBasic(m_activity);
                    // Source name is the server name, an underscore, and the layer name with
                    // colons replaced by underscores, so Name "Base" with LayerName "ws:roads"
                    // gives "Base_ws_roads". Tiles are 256 px PNG between zoom 5 and 20 and are
                    // cached under MAP_WMS_PATH.
                    Osmdroid.TileProvider.TileSource.ITileSource tileSource
                        = new MIRITIA.GMaps.WMS.WMSTileSource(
                                WMSlayer.Name + "_" + WMSlayer.LayerName.Replace(":", "_"),
                                null, 5, 20, 256, ".png", MAP_WMS_PATH,
                                WMSlayer.LayerName,
                                WMSlayer.CRS, true,
                                new string[] { WMSlayer.Url },
                                WMSlayer.User, WMSlayer.Password);
                    tileProvider.TileSource = tileSource;

                    // Redraws the map each time a requested tile arrives, so tiles appear as they
                    // download.
                    tileProvider.SetTileRequestCompleteHandler(new Osmdroid.TileProvider.Util.SimpleInvalidationHandler(m_mapFragment.Map));
                    MIRITIA.GMaps.WMS.OsmWMSTilesOverlay tileOverlay = new MIRITIA.GMaps.WMS.OsmWMSTilesOverlay(tileProvider, m_activity);
                    // A transparent loading background lets the base map show through tiles that
                    // have not arrived yet.
                    tileOverlay.LoadingBackgroundColor = (int)Color.Transparent;
                    tileOverlay.Enabled = WMSlayer.Visible;
                    m_mapFragment.m_lstWMSOverlay.Add(tileOverlay);

                    m_mapFragment.Map.Overlays.Insert(i, tileOverlay);
                }

                if (bRegen)
                {
                    m_mapFragment.Map.Invalidate();
                }

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Each server's Url is treated as the path of a local archive. A missing file, an archive
        /// with no tile sources, or a source name that FileBasedTileSource does not recognise skips
        /// that server. Only the first archive and its first tile source are used. Any exception is
        /// swallowed, keeping the layers added so far.
        /// </summary>
        private void LoadWMSOfflineLayer(List<MIRITIA.GMaps.WMS.TWMSMap_Server> WMSLayers, bool bRegen)
        {
            try
            {
                if (IsOnlineMap)
                {
                    SetMapOnlineMode(false);
                }
                ClearWMSLayer();

                for (int i = 0; i < WMSLayers.Count; i++)
                {
                    MIRITIA.GMaps.WMS.TWMSMap_Server WMSlayer = WMSLayers[i];

                    if (File.Exists(WMSlayer.Url))
                    {
                        Java.IO.File fileMap = new Java.IO.File(WMSlayer.Url);
                        Osmdroid.TileProvider.Modules.OfflineTileProvider offlineTileProvider =
                            new Osmdroid.TileProvider.Modules.OfflineTileProvider(
                                new Osmdroid.TileProvider.Util.SimpleRegisterReceiver(m_activity),
                                new Java.IO.File[] { fileMap });
                        Osmdroid.TileProvider.Modules.IArchiveFile[] files = offlineTileProvider.GetArchives();
                        if (files.Length > 0)
                        {
                            List<string> tileSources = files[0].TileSources.ToList<string>();
                            if (tileSources.Count > 0)
                            {
                                string sTileSource = tileSources[0];
                                Osmdroid.TileProvider.TileSource.ITileSource source =
                                            Osmdroid.TileProvider.TileSource.FileBasedTileSource.GetSource(sTileSource);
                                if (source != null)
                                {
                                    offlineTileProvider.TileSource = source;
                                    MIRITIA.GMaps.WMS.OsmWMSTilesOverlay tileOverlay =
                                        new MIRITIA.GMaps.WMS.OsmWMSTilesOverlay(offlineTileProvider, m_activity);

                                    tileOverlay.LoadingBackgroundColor = (int)Color.Transparent;
                                    tileOverlay.Enabled = WMSlayer.Visible;
                                    m_mapFragment.m_lstWMSOverlay.Add(tileOverlay);

                                    m_mapFragment.Map.Overlays.Insert(i, tileOverlay);
                                }
                            }
                        }
                    }
                }

                if (bRegen)
                {
                    m_mapFragment.Map.Invalidate();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs TCreateOfflineMap with the name, zoom range and WMS flag.
        /// DoCreateOfflineMapComplete relays a result and an abort flag to
        /// OnCreateOfflineMapComplete.
        /// </summary>
        public void CreateOfflineMap(string sName, int iZoomMin, int iZoomMax, bool bCreateWMS)
        {
            TCreateOfflineMap taskCreateOfflineMap = new TCreateOfflineMap(this);
            taskCreateOfflineMap.Execute(sName, iZoomMin, iZoomMax, bCreateWMS);
        }

        internal void DoCreateOfflineMapComplete(bool result, bool abort)
        {
            if (OnCreateOfflineMapComplete != null) OnCreateOfflineMapComplete(result, abort);
        }

        /// <summary>
        /// Switches to offline mode and records the name before anything else, so an unknown name
        /// leaves the map offline with its previous tiles. The no-map entry, strList[2], installs
        /// an empty source; any other name is looked up through TOsmMapOfflineManager in the
        /// settings folder.
        /// </summary>
        public void SetOfflineMap(string offlineMap)
        {
            SetMapOnlineMode(false);

            m_CurrOfflineMap = offlineMap;

            if (m_CurrOfflineMap == strList[2])
            {
                m_mapFragment.Map.SetTileSource(new OsmEmptyOverlay());
            }
            else
            {
                TOsmMapOfflineManager manager = new TOsmMapOfflineManager(MAP_SETTINGS_PATH);
                MIRITIA.GMaps.TOsmMapOffline map = manager.FindMap(m_CurrOfflineMap);
                if (map != null)
                {
                    DoSetOfflineMap(map);
                }
            }
        }

        /// <summary>
        /// Loads Maps/Offline/&lt;Name&gt;.sqlite and does nothing when that file is missing. The
        /// file's provider replaces the map's TileProvider, which is why SetSourceProvider rebuilds
        /// a provider when returning online. When the archive has tiles, the map's extent is added
        /// to the drawing bound and the view moves to it. Otherwise the osmdroid default source is
        /// set. Any exception is swallowed.
        /// </summary>
        private void DoSetOfflineMap(TOsmMapOffline map)
        {
            string sMapPath = MapOfflinePath;
            string sMapFile = Path.Combine(sMapPath, map.Name + ".sqlite");

            Java.IO.File fileMap = new Java.IO.File(sMapFile);
            if (fileMap.Exists())
            {
                // Lower-cases the path and keeps the text after the last dot. For example,
                // ".../Offline/Parcels.sqlite" gives "sqlite", which must also be a registered
                // archive extension for loading to go on.
                sMapFile = sMapFile.ToLower();
                if (!sMapFile.Contains(".")) return;
                sMapFile = sMapFile.Substring(sMapFile.LastIndexOf(".") + 1);
                if (sMapFile.Length == 0) return;

                if (Osmdroid.TileProvider.Modules.ArchiveFileFactory.IsFileExtensionRegistered(sMapFile) && sMapFile.Equals("sqlite"))
                {
                    try
                    {
                        // The provider is stored on the fragment so SetSourceProvider can detach
                        // it later through OfflineTileProvider.
                        m_mapFragment.m_OfflineTileProvider = new Osmdroid.TileProvider.Modules.OfflineTileProvider(
                                        new Osmdroid.TileProvider.Util.SimpleRegisterReceiver(m_activity),
                                        new Java.IO.File[] { fileMap });
                        m_mapFragment.Map.TileProvider = m_mapFragment.m_OfflineTileProvider;

                        string sTileSource = "";
                        Osmdroid.TileProvider.Modules.IArchiveFile[] files = m_mapFragment.m_OfflineTileProvider.GetArchives();
                        if (files.Length > 0)
                        {
                            List<string> tileSources = files[0].TileSources.ToList<string>();
                            if (tileSources.Count > 0)
                            {
                                sTileSource = tileSources[0];

                                // The source is named after the archive's first tile source and
                                // serves 256 px PNG tiles from zoom 3 up to the map's ZoomMax.
                                Osmdroid.TileProvider.TileSource.ITileSource source =
                                            new Osmdroid.TileProvider.TileSource.FileBasedTileSource(
                                                    sTileSource, // resourceId
                                                    3, // minimumZoomLevel
                                                    map.ZoomMax, // maximumZoomLevel
                                                    256,
                                                    ".png", new String[] { "http://localhost" });
                                if (source != null)
                                {
                                    Osmdroid.Util.BoundingBoxE6 BB = map.GetBoundingBox;
                                    // Corner coordinates are stored in microdegrees and scaled to
                                    // degrees before extending the bound; for example, LatNorthE6
                                    // 46500000 becomes 46.5.
                                    m_mapFragment.UpdateDrawingBound(BB.LatNorthE6 * 0.000001, BB.LonEastE6 * 0.000001);
                                    m_mapFragment.UpdateDrawingBound(BB.LatSouthE6 * 0.000001, BB.LonWestE6 * 0.000001);

                                    m_mapFragment.Map.SetTileSource(source);
                                    m_mapFragment.Map.SetMinZoomLevel(3);
                                    Osmdroid.Util.GeoPoint gpCenter = BB.Center;
                                    // The minimum-zoom raise and the recentering are skipped only
                                    // when the center is exactly 0,0.
                                    if ((gpCenter.LatitudeE6 != 0) || (gpCenter.LongitudeE6 != 0))
                                    {
                                        // Zooms in to the map's minimum zoom when the current view
                                        // is further out; a view already zoomed in further is left
                                        // at its level.
                                        if (m_mapFragment.Map.ZoomLevel < map.ZoomMin)
                                        {
                                            m_mapFragment.Map.Controller.SetZoom(map.ZoomMin);
                                        }
                                        m_mapFragment.Map.Controller.SetCenter(gpCenter);
                                    }
                                }
                            }
                            else
                            {
                                m_mapFragment.Map.SetTileSource(Osmdroid.TileProvider.TileSource.TileSourceFactory.DefaultTileSource);
                            }
                        }
                        else
                        {
                            m_mapFragment.Map.SetTileSource(Osmdroid.TileProvider.TileSource.TileSourceFactory.DefaultTileSource);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
