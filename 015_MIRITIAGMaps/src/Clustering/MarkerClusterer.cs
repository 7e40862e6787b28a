/*
 * Keeps a list of markers, groups them into clusters and draws one marker per cluster on an
 * osmdroid map. Subclasses supply the grouping (clusterer) and, through renderer, must give every
 * cluster a marker, because Draw and the gesture handlers call getMarker() on each cluster. Draw
 * rebuilds mClusters only when the zoom level differs from mLastZoomLevel and the map is not
 * animating. Gestures go to the cluster markers in list order.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Views;

using Osmdroid.Views;
using Osmdroid.Views.Overlay;

namespace MIRITIA.GMaps.Clustering
{
    // Overlay alone would name the namespace MIRITIA.GMaps.Overlay here.
    using Overlay = Osmdroid.Views.Overlay.Overlay;

    public abstract class MarkerClusterer : Overlay
    {
        /// <summary>
        /// Source markers; every clustering pass starts again from this list.
        /// </summary>
        protected List<Marker> mItems = new List<Marker>();
        /// <summary>
        /// Zoom level at which mClusters was last built; Draw rebuilds whenever the current zoom
        /// differs from it.
        /// </summary>
        protected int mLastZoomLevel;
        protected Point mPoint = new Point();
        protected Bitmap mClusterIcon;

        protected List<StaticCluster> mClusters = new List<StaticCluster>();
        /// <summary>
        /// Sentinel value, set by the constructor and by invalidate, that makes the next Draw
        /// recluster.
        /// </summary>
        protected static int FORCE_CLUSTERING = -1;

        protected string mName;
        protected string mDescription;

        public MarkerClusterer(Context ctx) : base(ctx)
        {
            this.mLastZoomLevel = FORCE_CLUSTERING;
        }

        public void setName(string name)
        {
            mName = name;
        }

        public string getName()
        {
            return mName;
        }

        public void setDescription(string description)
        {
            mDescription = description;
        }

        public string getDescription()
        {
            return mDescription;
        }

        public void setIcon(Bitmap icon)
        {
            this.mClusterIcon = icon;
        }
        
        /// <summary>
        /// Adding a marker does not recluster by itself; call invalidate so the next Draw picks it
        /// up.
        /// </summary>
        public void add(Marker marker){
            mItems.Add(marker);
        }
        
        /// <summary>
        /// Removes each marker from the map view, then empties the list. mClusters is left alone,
        /// so the old cluster markers keep drawing until the next reclustering.
        /// </summary>
        public void Clear(MapView mapView){
            foreach(Marker m in mItems){
                m.Remove(mapView);
            }
            mItems.Clear();
        }
        
        public void invalidate()
        {
            this.mLastZoomLevel = FORCE_CLUSTERING;
        }

        public Marker getItem(int id)
        {
            return mItems[id];
        }
        
        /// <summary>
        /// Returns the live list, so changes made by the caller show up in the next clustering
        /// pass.
        /// </summary>
        public List<Marker> getItems(){
            return mItems;
        }
        
        // Returns a List with StaticCluster objects
        public abstract List<StaticCluster> clusterer(MapView mapView);
        
        // Returns a cluster marker containing info like size, etc.
        public abstract Marker buildClusterMarker (StaticCluster cluster, MapView mapView);

        // Depending on the clusterer, only the cluster marker is drawn or the clusters combined with markers if cluster-size == 1
        public abstract void renderer (List <StaticCluster> clusters, Canvas canvas, MapView mapView);
        
        public override void Draw(Canvas c, MapView osmv, bool shadow) {
            
            int zoomLevel = osmv.ZoomLevel;
            // Skipping reclustering while the map animates means a zoom from 10 to 11 keeps the
            // level-10 clusters on screen until the animation ends. The next Draw then sees 11 !=
            // 10 and rebuilds once.
            if (zoomLevel != mLastZoomLevel  && !osmv.IsAnimating) {
                
                mClusters = clusterer(osmv);
                
                renderer(mClusters, c, osmv);
                
                // Updated only after a rebuild, so a pass skipped during animation is retried on
                // the next Draw.
                mLastZoomLevel = zoomLevel;
            }
            
            // Runs on every Draw, including passes that reuse the cached clusters.
            foreach(StaticCluster cluster in mClusters){
                cluster.getMarker().Draw(c, osmv, shadow);
            }

        }

        public override bool OnSingleTapConfirmed(MotionEvent e, MapView mapView){
            
            // The first cluster marker that consumes the tap stops the loop; if none does, the
            // event passes on to other overlays.
            foreach(StaticCluster cluster in mClusters) {
                if(((Overlay)cluster.getMarker()).OnSingleTapConfirmed(e, mapView))
                    return true;
            }
                
            return false;
        }
        
        public override bool OnLongPress(MotionEvent e, MapView mapView){
            foreach(StaticCluster cluster in mClusters) {
                if(((Overlay)cluster.getMarker()).OnLongPress(e, mapView))
                    return true;
            }
            return false;
        }
        
        public override bool OnTouchEvent(MotionEvent e, MapView mapView){
            foreach(StaticCluster cluster in mClusters) {
                if(((Overlay)cluster.getMarker()).OnTouchEvent(e, mapView))
                    return true;
            }
            return false;
        }

    }
}
