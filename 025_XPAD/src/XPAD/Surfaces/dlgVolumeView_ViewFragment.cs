/*
 * Shows a computed volume result inside the host dlgVolumeView, using two caption/value text
 * pairs, a CAD view and an OSM map viewer that replace each other on screen. OnCreateView inflates
 * the layout, wires events on both views, sets CAD display options from the document and fills the
 * texts. The CAD view draws the volume whenever it regenerates; its zoom button switches to the
 * map, and the map's return event switches back and regenerates the CAD. m_activity must be set
 * before OnCreateView runs, either by the constructor or from the host activity, because almost
 * every handler reads the volume and document through it. bPrimeraVez is shared with the map regen
 * handler so the map zooms to the volume only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Android.OS;
using Android.App;
using Android.Graphics;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using Android.Support.V4.View;
using Android.Support.V4.App;

using MIRITIA;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;

using Surveying;
using XPAD;

namespace XPAD.Surfaces
{
    public class dlgVolumeView_ViewFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        public dlgVolumeView m_activity;
        internal XCAD cadView;
        internal XCAD landscapeCad;
        internal OsmMapViewer mapViewer;
        TextView textViewCorte;
        TextView textViewRelleno;
        TextView textViewCorte2;
        TextView textViewRelleno2;
        /// <summary>
        /// Armed by Init and cleared on the first map regen that has a volume, so only that regen
        /// zooms the map to the full drawing.
        /// </summary>
        bool bPrimeraVez = false;

        /// <summary>
        /// Leaves m_activity null, which OnCreateView detects and fills from the host activity.
        /// </summary>
        public dlgVolumeView_ViewFragment() : base()
        {
        }

        /// <summary>
        /// This constructor sets m_activity and arms bPrimeraVez. A fragment rebuilt through the
        /// parameterless constructor does the same from its host activity in OnCreateView.
        /// </summary>
        public dlgVolumeView_ViewFragment(dlgVolumeView activity) : this()
        {
            Init(activity);
        }

        /// <summary>
        /// Shared by both creation paths so the activity reference and the first-zoom flag are
        /// always set together.
        /// </summary>
        private void Init(dlgVolumeView activity)
        {
            m_activity = activity;
            bPrimeraVez = true;
        }

        public override void OnPause()
        {
            base.OnPause();  // Always call the superclass method first
        }

        public override void OnDestroy()
        {
            // Null checks let teardown run even when a view was never obtained, for example if the
            // fragment is destroyed before OnCreateView.
            if (cadView != null) cadView.Dispose();
            if (landscapeCad != null) landscapeCad.Dispose();
            if (mapViewer != null) mapViewer.Dispose();
            base.OnDestroy();  // Always call the superclass
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The "as" cast yields null when the host activity is not a dlgVolumeView.
            if (m_activity == null) Init(Activity as dlgVolumeView);
            view = inflater.Inflate(XPAD.Resource.Layout.dlgVolumeView, container, false);
            textViewCorte = view.FindViewById<TextView>(XPAD.Resource.Id.textViewCorte);
            textViewRelleno = view.FindViewById<TextView>(XPAD.Resource.Id.textViewRelleno);
            textViewCorte2 = view.FindViewById<TextView>(XPAD.Resource.Id.textViewCorte2);
            textViewRelleno2 = view.FindViewById<TextView>(XPAD.Resource.Id.textViewRelleno2);
            // Only the caption views get text here, and RefreshTextos fills the value views.
            textViewCorte.Text = m_activity.Labels[MIRITIA.Languages.LanguageManager.DLGFragments_VolumenCorte];
            textViewCorte2.Text = m_activity.Labels[MIRITIA.Languages.LanguageManager.DLGFragments_VolumenRelleno];
            
            
            mapViewer = view.FindViewById<OsmMapViewer>(XPAD.Resource.Id.map);
            // Map events feed data, WMS lists, the volume drawing and map selection back into this
            // fragment.
            mapViewer.OnReturn+=mapViewer_OnReturn;
            mapViewer.OnLoadData += mapViewer_OnLoadData;
            mapViewer.OnLoadWMS += mapViewer_OnLoadWMS;
            mapViewer.OnRegenDrawing += mapViewer_OnRegenDrawing;
            mapViewer.OnChangeMap += mapViewer_OnChangeMap;
            
            mapViewer.LocatMeButton=true;
            mapViewer.CloseButton = false;
            
            // The CAD view takes its symbols path, GPS symbol mode, axis orientation and distance
            // units from the app and document settings before any drawing.
            cadView = view.FindViewById<XCAD>(XPAD.Resource.Id.mainCad);
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = m_activity.Document.DocumentSettings.Units.Distance;

            cadView.OnRegenDrawing += cad_OnRegenDrawing;
            cadView.OnCountTopoPoints += cadOnCountTopoPoints;
            
            cadView.OnClick += cad_OnClick;
            // This button runs btnPositionClickFromCAD, which switches from the CAD to the map.
            var btnPosition = cadView.AddExternalButton(XPAD.Resource.Drawable.button_zoom, btnPositionClickFromCAD);
            cadView.CloseButton = false;
            // SetCADParameters runs first because it enables ZoomAllRecalcExtView, and
            // RefreshTextos ends with ZoomAll.
            SetCADParameters();
            RefreshTextos();

            return view;
        }

        private void RefreshTextos()
        {
            // The first value view shows VolumeCut2 under the cut caption, and the second shows
            // VolumeFill2 under the fill caption. The second FormatVolume argument is true only
            // when the ResourceIds entry is nonzero.
            textViewRelleno.Text = m_activity.Document.DocumentSettings.FormatVolume(m_activity.Volume.VolumeCut2, ResourceIds.GetInt(279865) != 0);
            textViewRelleno2.Text = m_activity.Document.DocumentSettings.FormatVolume(m_activity.Volume.VolumeFill2, ResourceIds.GetInt(279869) != 0);
            cadView.ZoomAll(true);
        }
        #region "SetCad"
        public void SetCADParameters()
        {
            // Each option casts CADOptions to int, masks it with one ResourceIds value and is on
            // only when the result equals a second ResourceIds value. UniqueColor is assigned only
            // when the option is on, so otherwise the view keeps its current color.
            cadView.UseUniqueColor = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279877)) == ResourceIds.GetInt(279881);
            if (cadView.UseUniqueColor) cadView.UniqueColor = m_activity.Document.CadConfig.MonoColor;
            cadView.UseLinetypes = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279885)) == ResourceIds.GetInt(279889);
            cadView.DisplayPointName = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279893)) == ResourceIds.GetInt(279897);
            cadView.DisplayPointCode = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279901)) == ResourceIds.GetInt(279905);
            cadView.DisplayPointElev = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279909)) == ResourceIds.GetInt(279913);
            cadView.DisplayPointSymbol = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279917)) == ResourceIds.GetInt(279921);
            cadView.DisplayPointDescription = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279925)) == ResourceIds.GetInt(279929);
            // The same mask test chooses between a line width factor of 3 and the normal factor of
            // 1.
            if (((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279933)) == ResourceIds.GetInt(279937))
                cadView.LineWidthFactor = 3;
            else
                cadView.LineWidthFactor = 1;
            cadView.HQDrawing = ((int)m_activity.Document.CadConfig.CADOptions & ResourceIds.GetInt(279949)) == ResourceIds.GetInt(279953);
            cadView.ZoomAllRecalcExtView = true;

        }

        /// <summary>
        /// Zoom buttons are shown on the CAD before InitMap, which hides the CAD only if map
        /// initialization succeeds.
        /// </summary>
        void btnPositionClickFromCAD(object sender, EventArgs e)
        {
           
            cadView.ShowZoomButtons();
            InitMap();
        }
        /// <summary>
        /// Nothing is added while no volume exists, so the CAD then shows only what it already
        /// holds.
        /// </summary>
        void cad_OnRegenDrawing(object sender, EventArgs e)
        {
            if (m_activity.Volume != null)
                m_activity.Document.CADFillWithEntities(cadView, m_activity.Volume);
        }

        /// <summary>
        /// This handler acts only while the host's toggle is on. It asks the volume for the
        /// elevation under the tapped x,y, using a z from ResourceIds. When the lookup succeeds, an
        /// elevation at or below the ResourceIds threshold uses the alertUserOutside title and a
        /// higher one uses the notification title, and both messages show the formatted elevation.
        /// When the lookup fails, no message appears.
        /// </summary>
        void cad_OnClick(double x, double y)
        {
            if (m_activity.IsToggleOn)
            {
                double a = 0;
                if (m_activity.Volume.CalcElevByPosition(new XYZPoint(x, y, ResourceIds.GetDouble(279961)), out a))
                {
                    if (a <= ResourceIds.GetDouble(279973))
                        Messages.MessageWarningOK(m_activity, m_activity.Labels[MIRITIA.Languages.LanguageManager.alertUserOutside], m_activity.Labels[MIRITIA.Languages.LanguageManager.alertUserSelectedPoint] + ": " + m_activity.Document.DocumentSettings.FormatElevation(a));
                    else Messages.MessageWarningOK(m_activity, m_activity.Labels[MIRITIA.Languages.LanguageManager.alertUserNotofication], m_activity.Labels[MIRITIA.Languages.LanguageManager.alertUserSelectedPoint] + ": " + m_activity.Document.DocumentSettings.FormatElevation(a));
                }
            }
        }
        
        /// <summary>
        /// A new empty marker list is passed on each regen, so markers do not build up across
        /// calls.
        /// </summary>
        public void cadOnRegenLandscape(object sender, EventArgs args)
        {
            if (m_activity.Volume != null)
            {
                List<CadEntity> markersArray=new List<CadEntity>();
                m_activity.Volume.Regen(landscapeCad, markersArray);
            }
        }
        
        /// <summary>
        /// The visible count is limited to the CAD's current view extent, while the other count
        /// covers every topo point in the document.
        /// </summary>
        public void cadOnCountTopoPoints(bool bOnlyVisible, out int iCountTopoPoints)
        {
            if (bOnlyVisible)
                m_activity.Document.CountVisibleTopoPoints(cadView.GetCurrentView(), out iCountTopoPoints);
            else m_activity.Document.CountAllTopoPoints(out iCountTopoPoints);
        }
        #endregion
        
        /// <summary>
        /// Visibility is swapped only after InitializeMap returns. Any exception sends control to
        /// mapViewer_OnReturn with null arguments, so the CAD stays in view.
        /// </summary>
        void InitMap(bool bForceRegenView = false)
        {
            try
            {
                mapViewer.InitializeMap(m_activity, bForceRegenView);
                cadView.Visibility = ViewStates.Gone;
                mapViewer.Visibility = ViewStates.Visible;
            }
            catch
            {
                mapViewer_OnReturn(null, null);
            }
        }
        
        /// <summary>
        /// Shared by the map's return event and the InitMap failure path, so it does not use its
        /// arguments.
        /// </summary>
        void mapViewer_OnReturn(object sender, EventArgs e)
        {
            mapViewer.Visibility = ViewStates.Gone;
            cadView.Visibility = ViewStates.Visible;
            cadView.Regen();
        }
        
        /// <summary>
        /// Forwards to the CAD zoom button handler, so both buttons switch to the map the same way.
        /// </summary>
        void btnUbicameClick(object sender, EventArgs e)
        {
            btnPositionClickFromCAD(sender, e);
        }
        /// <summary>
        /// Only the first load picks an online map or an offline map from the document settings and
        /// sets the starting zoom level. Later loads leave the user's map state as it is.
        /// </summary>
        void mapViewer_OnLoadData(OsmMapViewer osmView, bool bFirstTime)
        {
            if (bFirstTime)
            {
                if (m_activity.Document.MapSettings.OnlineMode)
                {
                    mapViewer.CurrentMapOnline = m_activity.Document.MapSettings.MapOnline;
                }
                else
                    mapViewer.SetOfflineMap(m_activity.Document.MapSettings.MapOnffline);
                osmView.MapFragment.Map.Controller.SetZoom(ResourceIds.GetInt(280017));
            }
        }
        void mapViewer_OnLoadWMS(bool bOnline)
        {
            if (bOnline)
            {
                List<TWMSMap_Server> wms = m_activity.Document.MapSettings.WMSOnlineList.ToList<TWMSMap_Server>();
            }
            else
            {
                List<TWMSMap_Server> wms = m_activity.Document.MapSettings.WMSOfflineList.ToList<TWMSMap_Server>();
            }
        }

        /// <summary>
        /// The volume is redrawn on every map regen. Clearing bPrimeraVez before ZoomAll means
        /// later regens keep the user's pan and zoom.
        /// </summary>
        void mapViewer_OnRegenDrawing(OsmMapViewer osmViewer)
        {
            if (m_activity.Volume != null)
            {
                m_activity.Volume.RegenOsmMap(osmViewer);
                if (bPrimeraVez)
                {
                    bPrimeraVez = false;
                    osmViewer.ZoomAll();
                }
            }
        }
        /// <summary>
        /// The map selection dialog gets the host's MapRequestCode together with this map viewer.
        /// </summary>
        void mapViewer_OnChangeMap()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(m_activity, m_activity.MapRequestCode, mapViewer);
        }

        
    }
}
