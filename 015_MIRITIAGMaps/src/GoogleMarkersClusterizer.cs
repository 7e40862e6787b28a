/*
 * Groups map markers whose screen positions lie within a pixel distance of each other and replaces
 * them on the map with one marker per group. DoUpdate projects every marker to screen pixels at
 * the current camera, clears the map and starts a CheckMarkersTask. The task's background step
 * builds the groups into a dictionary shared with the clusterizer, and its post-execute step adds
 * the new markers. Groups of two or more get a numbered icon, drawn from one of five base bitmaps
 * and cached by count. Those groups are recorded in m_Cluster so IsCluster and GetMarkers can map
 * a clicked group marker back to its members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using Android.Util;
using TorveNo;

namespace MIRITIA.GMaps
{
    public class MarkersClusterizer
    {
        /// <summary>
        /// Each instance owns one clustering pass. A new pass is started for every update after
        /// cancelling the previous task.
        /// </summary>
        public class CheckMarkersTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private MarkersClusterizer m_clusterizer;
            private Dictionary<Point, List<Marker>> m_clusters;

            /// <summary>
            /// Installs a fresh dictionary as the clusterizer's clusters, so results from an
            /// earlier pass are not reused.
            /// </summary>
            public CheckMarkersTask (MarkersClusterizer clusterizer)
            {
                m_clusterizer = clusterizer;
                m_clusters = m_clusterizer.clusters = new Dictionary<Point, List<Marker>>();
            }

            private double FindDistance(float x1, float y1, float x2, float y2)
            {
                return Math.Sqrt ((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            }

            protected override void OnPreExecute()
            {
            }

            /// <summary>
            /// Greedy single pass in marker order: each marker joins the closest existing cluster
            /// whose centre lies within interval pixels, or starts a new cluster centred on its own
            /// screen point. Centres never move. With interval 25, markers at (0,0), (10,0) and
            /// (30,0) give a cluster at (0,0) holding the first two, because 10 ≤ 25. The third
            /// forms its own cluster, because it is 30 from (0,0). Returns false when cancelled or
            /// on any exception.
            /// </summary>
            protected override bool RunInBackground (params Java.Lang.String[] @params)
            {
                // Prepares a looper on the worker thread only if it does not already have one.
                Looper looper = Looper.MyLooper();
                if (looper == null)
                {
                    Looper.Prepare();
                }

                if (!IsCancelled)
                {
                    m_clusterizer.m_Cluster.Clear();

                    try
                    {
                        foreach (Marker key in m_clusterizer.points.Keys)
                        {
                            if (IsCancelled) return false;

                            Point ptm = m_clusterizer.points[key];
                            // -1 marks that no cluster within range has been found yet.
                            double minDist = -1;
                            Point ClusterMinDist = null;

                            foreach (Point key1 in m_clusters.Keys)
                            {
                                Point pt1 = key1;
                                double distance = FindDistance(ptm.X, ptm.Y, pt1.X, pt1.Y);
                                if (distance <= m_clusterizer.interval)
                                {
                                    if (distance < minDist || minDist == -1)
                                    {
                                        minDist = distance;
                                        ClusterMinDist = pt1;
                                    }
                                }
                            }

                            if (ClusterMinDist != null)
                            {
                                m_clusters[ClusterMinDist].Add(key);
                            }
                            else
                            {
                                List<Marker> list = new List<Marker>();
                                list.Add(key);
                                m_clusters.Add(ptm, list);
                            }
                        }

                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }

                return false;
            }

            /// <summary>
            /// Runs after a successful pass and adds one marker per cluster at its first member's
            /// position and title. Groups get a count icon and are recorded in m_Cluster against
            /// the new marker. Single markers get the default icon and are not recorded, so
            /// IsCluster is false for them.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                if (result)
                {
                    try
                    {
                        foreach (Point key in m_clusters.Keys)
                        {
                            List<Marker> markers = m_clusters[key];
                            Marker firstMarker = markers[0];

                            int markersCount = markers.Count;
                            if (markersCount > 1)
                            {
                                m_clusterizer.m_Cluster.Add(m_clusterizer.map.AddMarker(new MarkerOptions()
                                                                                            .SetPosition(firstMarker.Position)
                                                                                            .SetTitle   (firstMarker.Title)
                                                                                            .InvokeIcon (GetClusterOptions (markersCount).Icon))
                                                                                        , markers);
                            }
                            else
                            {
                                m_clusterizer.map.AddMarker(new MarkerOptions()
                                                                .SetPosition(firstMarker.Position)
                                                                .SetTitle   (firstMarker.Title)
                                                                .InvokeIcon (m_clusterizer.m_defaultMarkerOptions.Icon));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            /// <summary>
            /// Returns the shared clusterOptions object with its icon replaced, so callers must
            /// read Icon before the next call. A missing cache key throws and is treated as no
            /// cached icon.
            /// </summary>
            private ClusterOptions GetClusterOptions(int markersCount)
            {
                BitmapDescriptor icon = null;

                if (m_clusterizer.m_cache.Count > 0)
                {
                    try
                    {
                        icon = m_clusterizer.m_cache[markersCount];
                    }
                    catch
                    {
                        icon = null;
                    }
                }

                if (icon != null)
                {
                    m_clusterizer.clusterOptions.Icon = icon;
                    return m_clusterizer.clusterOptions;
                }



                // Picks the first band whose limit exceeds the count. For example, 42 fails 42 <
                // 10 and passes 42 < 100, giving index 1, the second bitmap.
                int re = 0;
                for (int k = 0; k < m_clusterizer.res.Length; k++)
                {
                    if (markersCount < m_clusterizer.forCounts[k])
                    {
                        re = k;
                        break;
                    }
                }

                Bitmap baseB = m_clusterizer.baseBitmaps[re];
                // Draws on a mutable ARGB copy so the shared base bitmap stays untouched.
                Bitmap bmp = baseB.Copy(Bitmap.Config.Argb8888, true);

                string text = markersCount.ToString();
                m_clusterizer.paint.GetTextBounds(text, 0, text.Length, m_clusterizer.bounds);

                float x = bmp.Width / 2f;
                // x is the horizontal centre because the paint is centre-aligned. Subtracting
                // bounds.Top, which is negative above the baseline, moves the baseline down so the
                // text sits vertically centred.
                float y = ((bmp.Height - m_clusterizer.bounds.Height()) / 2f) - m_clusterizer.bounds.Top;

                Canvas canvas = new Canvas(bmp);
                canvas.DrawText(text, x, y, m_clusterizer.paint);

                BitmapDescriptor icon1 = BitmapDescriptorFactory.FromBitmap(bmp);

                // Cached per exact count, so each distinct group size is rendered only once.
                m_clusterizer.m_cache.Add(markersCount, icon1);

                m_clusterizer.clusterOptions.Icon = icon1;
                return m_clusterizer.clusterOptions;
            }
        }





        private int[] res = { Resource.Drawable.m1,
                              Resource.Drawable.m2,
                              Resource.Drawable.m3,
                              Resource.Drawable.m4,
                              Resource.Drawable.m5 };

        /// <summary>
        /// Upper limits, exclusive, matching the bitmaps in res by index.
        /// </summary>
        private int[] forCounts = { 10,100,1000,10000,int.MaxValue };

        private Bitmap[] baseBitmaps;

        private Dictionary<int, BitmapDescriptor> m_cache;
        private Paint                             paint;

        private GoogleMap map;
        private int interval;

        private Context m_context;
        private Dictionary<Marker, List<Marker>> m_Cluster;
        private List<Marker> m_Markers;
        private Dictionary<Marker, Point> points;
        private Projection projection;

        /// <summary>
        /// Centre point to member markers for the current pass. Its keys are the screen points of
        /// the markers that started each cluster.
        /// </summary>
        internal Dictionary<Point, List<Marker>> clusters;

        private ClusterOptions clusterOptions = new ClusterOptions();
        private Rect bounds = new Rect();
        private MarkerOptions m_defaultMarkerOptions;
        private CheckMarkersTask checkMarkersTask;

        /// <summary>
        /// Default grouping distance in screen pixels.
        /// </summary>
        private int DEFAULT_INTERVAL = 25;

        public MarkersClusterizer(Context             context       ,
                                  GoogleMap           googleMap     ,
                                  List<Marker>        markers       ,
                                  MarkerOptions       defaultMarkerOptions)
        {
            Init(context, googleMap, markers, defaultMarkerOptions, DEFAULT_INTERVAL);
        }

        public MarkersClusterizer(Context   context             ,
                                  GoogleMap googleMap           ,
                                  MarkerOptions defaultMarkerOptions)
        {
            Init(context, googleMap, null, defaultMarkerOptions, DEFAULT_INTERVAL);
        }

        public MarkersClusterizer(Context   context             ,
                                  GoogleMap googleMap           ,
                                  List<Marker>  markers         ,
                                  MarkerOptions defaultMarkerOptions,
                                  int       distance)
        {
            Init(context, googleMap, markers, defaultMarkerOptions, distance);
        }

        /// <summary>
        /// Stores the inputs, prepares the white, centred, anti-aliased count paint and decodes the
        /// five base bitmaps. markers may be null, in which case Update does nothing until a list
        /// is supplied.
        /// </summary>
        private void Init(Context       context             ,
                          GoogleMap     googleMap           ,
                          List<Marker>  markers             ,
                          MarkerOptions defaultMarkerOptions,
                          int           distance)
        {
            m_context              = context;
            m_Markers              = markers;
            m_defaultMarkerOptions = defaultMarkerOptions;
            map                    = googleMap;
            interval               = distance;

            m_cache     = new Dictionary<int, BitmapDescriptor>();
            paint       = new Paint (PaintFlags.AntiAlias);
            paint.Color = Color.White;
            paint.TextAlign = Paint.Align.Center;
            paint.TextSize = 18;


            baseBitmaps = new Bitmap[res.Count () ];

            for (int i = 0; i < res.Count (); i++)
            {
                baseBitmaps [i] = BitmapFactory.DecodeResource (m_context.Resources, res [i]);
            }
        }

        /// <summary>
        /// Only empties the cluster and icon caches. It swallows any exception.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_Cluster != null) m_Cluster.Clear();
                if (m_cache != null) m_cache.Clear();
            }
            catch
            {
            }
        }

        #region "Markers and Clusters"

        public void Update ()
        {
            DoUpdate();
        }

        public void Update(List<Marker> markers)
        {
            m_Markers = markers;
            DoUpdate();
        }

        /// <summary>
        /// Screen points are taken at the current camera, so the grouping changes with zoom and the
        /// method must be called again after the camera moves. map.Clear removes every marker,
        /// including any not in the list. A duplicate marker in the list makes points.Add throw,
        /// and the outer catch then skips the whole update.
        /// </summary>
        private void DoUpdate()
        {
            try
            {
                if (m_Markers != null)
                {
                    projection = map.Projection;
                    points = new Dictionary<Marker, Point>();

                    for (int i = 0; i < m_Markers.Count; i++)
                    {
                        Marker marker = m_Markers[i];
                        points.Add(marker, projection.ToScreenLocation(marker.Position));
                    }

                    map.Clear();

                    // Cancels any pass still running before m_Cluster is replaced and a new task
                    // starts.
                    Abort();
                    m_Cluster = new Dictionary<Marker, List<Marker>>();
                    checkMarkersTask = new CheckMarkersTask(this);
                    checkMarkersTask.Execute("");
                }
            }
            catch
            {
            }
        }

        public void Abort ()
        {
            if (checkMarkersTask != null)
            {
                checkMarkersTask.Cancel(true);
            }
        }

        /// <summary>
        /// Matches by marker Id against the cluster markers of the last finished pass. Returns
        /// false before the first Update, when m_Cluster is null and the loop throws.
        /// </summary>
        public bool IsCluster(Marker marker)
        {
            bool bFound = false;

            try
            {
                foreach (KeyValuePair<Marker, List<Marker>> kvp in m_Cluster)
                {
                    if (kvp.Key.Id == marker.Id)
                    {
                        bFound = true;
                        break;
                    }
                }
                return (bFound);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the members behind a cluster marker, or an empty list when the marker is not a
        /// recorded cluster or nothing has been clustered yet.
        /// </summary>
        public List<Marker> GetMarkers (Marker marker)
        {
            List<Marker> markers = new List<Marker>();

            try
            {
                foreach (KeyValuePair<Marker, List<Marker>> kvp in m_Cluster)
                {
                    if (kvp.Key.Id == marker.Id)
                    {
                        markers = kvp.Value;
                        break;
                    }
                }
                return (markers);
            }
            catch
            {
                return markers;
            }
        }

        #endregion
    }

    /// <summary>
    /// Mutable holder for a cluster icon. One instance is reused by every GetClusterOptions call.
    /// </summary>
    public class ClusterOptions
    {
        private BitmapDescriptor m_icon;

        public BitmapDescriptor Icon {
            get { return m_icon; } set { m_icon = value; }
        }
    }
}
