using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

using Osmdroid.Api;
using Osmdroid.Util;
using Osmdroid.Views;
using Osmdroid.Views.Overlay;

using Java.Lang;
using Java.Util;

using TorveNo;


namespace MIRITIA.GMaps.Clustering
{
    /*
     * A simple, static marker-clusterer. Markers are clustered using a fixed radius in pixels,
     * which is converted to meters and represents the clusters diameter.
     * Clustering starts after the MapView finishes animating(zooming).
     */
    public class RadiusMarkerClusterer : MarkerClusterer
    {
        // zoom level beyond which clustering ceases (detailed view)
        protected int mMaxClusteringZoomLevel = 15;
        // the diameter of the cluster in pixels
        protected int mRadiusInPixels = 100;
        // radius of the cluster in meters
        protected double mRadiusInMeters;
        // settable anchor point within cluster icon
        public float mAnchorU = 0.5f;
        public float mAnchorV = 0.5f;
        // settable text anchor point within cluster icon
        public float mTextAnchorU = 0.5f;
        public float mTextAnchorV = 0.5f;
        // paint settings for drawing cluster size text
        protected Paint mTextPaint;

        /// <summary>
        /// Working copy of mItems that clusterer consumes. Each marker is removed as it joins a
        /// cluster, so mItems itself is left untouched.
        /// </summary>
        private ArrayList mClonedMarkers;

        public RadiusMarkerClusterer(Android.Content.Context ctx) : base(ctx)
        {
            mTextPaint = new Paint();

            mTextPaint.Color = Color.White;
            mTextPaint.TextSize = 15f;
            mTextPaint.FakeBoldText = true;
            mTextPaint.TextAlign = Paint.Align.Center;
            mTextPaint.AntiAlias = true;
        }

        public Paint getTextPaint()
        {
            return mTextPaint;
        }

        public void setRadius(int radius)
        {
            this.mRadiusInPixels = radius;
        }

        /*
         * Clusters stop at this zoom level. 
         */
        public void setMaxClusteringZoomLevel(int zoom)
        {
            this.mMaxClusteringZoomLevel = zoom;
        }

        /*
         * Only the clusters visible on the screen (within the boundaries) are considered.
         * Each cluster holds only one marker (The first). 
         * The rest of the clusters markers will be added, respectively, 
         * iff they are within the radius bound of the cluster marker.
         */
        public override List<StaticCluster> clusterer(MapView mapView)
        {
            List<StaticCluster> clusters = new List<StaticCluster>();
            // Recomputed on every pass because the meters covered by one pixel change with zoom
            // level and view size.
            convertRadiusToMeters(mapView);

            mClonedMarkers = new ArrayList(mItems);
            // Ends because createCluster always removes its seed marker. Grouping is greedy and
            // follows the order of mItems: a marker seeds a new cluster only if no earlier seed
            // took it.
            while (!mClonedMarkers.IsEmpty) {

                Marker m = (Marker)mClonedMarkers.Get(0);
                StaticCluster cluster = createCluster(m, mapView);

                clusters.Add(cluster);
            }
            return clusters;
        }

        /*
         * Creates clusters based on mItems and the place within the radius.
         */
        private StaticCluster createCluster(Marker m, MapView mapView)
        {
            // The cluster is centred on its first marker and is not moved as others join.
            GeoPoint center = m.Position;
            StaticCluster cluster = new StaticCluster(center);
            cluster.add(m);
            mClonedMarkers.Remove(m);

            // Above the limit every marker becomes a cluster of one, so the renderer shows the
            // plain markers.
            if (mapView.ZoomLevel > mMaxClusteringZoomLevel) {
                return cluster;
            }

            IIterator it = mClonedMarkers.Iterator();
            while (it.HasNext) {
                Marker next = (Marker)it.Next();

                // Distance is measured from the seed, so two members of one cluster can be up to
                // twice the radius apart.
                int distance = center.DistanceTo(next.Position);
                if (distance <= mRadiusInMeters) {
                    cluster.add(next);
                    // Removing through the iterator keeps iteration valid and stops this marker
                    // joining a later cluster.
                    it.Remove();
                }
            }

            return cluster;
        }

        /*
         * Builds cluster markers and defines behaviour for on click listener.
         */
        public override Marker buildClusterMarker(StaticCluster cluster, MapView mapView)
        {
            Marker clusterMarker = new Marker(mapView);
            clusterMarker.Position = cluster.getPosition();
            clusterMarker.SetInfoWindow(null);
            clusterMarker.SetAnchor(this.mAnchorU, this.mAnchorV);

            // A new marker is built on every reclustering, so each one gets its own handler.
            clusterMarker.MarkerClick += RadiusMarkerClusterer_MarkerClick;

            Drawable dw = mapView.Context.Resources.GetDrawable(Resource.Drawable.m1);
            // Replaces mClusterIcon on every build, so an icon passed to setIcon beforehand is not
            // kept. The drawable must be a BitmapDrawable for this cast.
            setIcon(((BitmapDrawable)dw).Bitmap);

            // Drawing onto a fresh copy leaves the shared icon free of digits for the next
            // cluster.
            Bitmap newBm = Bitmap.CreateBitmap(mClusterIcon.Width, mClusterIcon.Height, mClusterIcon.GetConfig());
            Canvas newCanvas = new Canvas(newBm);
            newCanvas.DrawBitmap(mClusterIcon, 0, 0, null);
            string stringSize = "" + cluster.getSize();
            // Ascent is negative, so the sum is negative, and subtracting half of it moves the
            // baseline down to centre the digits. E.g. ascent -14 and descent 4 give textSpace
            // -10, so y = height/2 + 5.
            int textSpace = (int)(mTextPaint.Descent() + mTextPaint.Ascent());
            newCanvas.DrawText(stringSize, mTextAnchorU * newBm.Width, mTextAnchorV * newBm.Height - textSpace / 2, mTextPaint);

            clusterMarker.SetIcon(new BitmapDrawable(mapView.Context.Resources, newBm));

            return clusterMarker;
        }

        /// <summary>
        /// A cluster marker sits at its first member's position, so a tap is matched on exact
        /// coordinates. The first cluster holding a marker at those coordinates wins. With no match
        /// the result is null.
        /// </summary>
        private StaticCluster FindCluster(Marker marker)
        {
            bool found = false;
            StaticCluster staticCluster = null;

            foreach (StaticCluster sc in this.mClusters) {

                foreach(Marker m in sc.Markers)
                {
                    if ((m.Position.Latitude == marker.Position.Latitude) &&
                        (m.Position.Longitude == marker.Position.Longitude))
                    {
                        staticCluster = sc;
                        found = true;
                        break;
                    }
                }

                if (found) break;
            }

            return staticCluster;
        }

        public delegate void EventOnCluseterClick(StaticCluster staticCluster);
        public event EventOnCluseterClick OnClusterClick;

        private void RadiusMarkerClusterer_MarkerClick(object sender, Marker.MarkerClickEventArgs e)
        {
            StaticCluster staticCluster = this.FindCluster(e.P0);

            // Handlers can receive null when FindCluster finds no match.
            if (OnClusterClick != null)
                OnClusterClick.Invoke(staticCluster);
        }

        /*
         * Draws either the cluster marker or the only marker related to the cluster on the canvas.
         */
        public override void renderer(List<StaticCluster> clusters, Canvas canvas, MapView mapView)
        {
            foreach (StaticCluster cluster in clusters) {

                // A single-marker cluster shows the original marker, keeping its own icon and
                // click behaviour.
                if (cluster.getSize() == 1) {
                    cluster.setMarker(cluster.getItem(0));
                }
                else {
                    Marker marker = buildClusterMarker(cluster, mapView);
                    cluster.setMarker(marker);
                }
            }
        }

        /*
         * Converts the cluster radius to meters.
         */
        private void convertRadiusToMeters(MapView mapView)
        {
            // Meters per pixel is the visible box diagonal in meters divided by the screen
            // diagonal in pixels. E.g. 1080 x 1920 px gives about 2203 px. With a 5000 m box
            // diagonal that is about 2.27 m/px, so 100 px becomes about 227 m.
            Rect scr = mapView.GetIntrinsicScreenRect(null);
            int pixelDiameter = scr.Right - scr.Left;
            int pixelDiameter2 = scr.Bottom - scr.Top;

            BoundingBoxE6 bb = mapView.BoundingBox;
            double x = bb.DiagonalLengthInMeters;

            double pytaghorasDataMapDiagonal = (double)System.Math.Sqrt(pixelDiameter * pixelDiameter + pixelDiameter2 * pixelDiameter2);

            double oneDataMapPixel = x / pytaghorasDataMapDiagonal;
            // Used as the largest distance allowed from a cluster's first marker.
            this.mRadiusInMeters = this.mRadiusInPixels * oneDataMapPixel;
        }
    }
}
