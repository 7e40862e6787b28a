/*
 * Holds one group of markers around a center point, plus the single marker that represents the
 * group on the map. Which marker that is gets assigned later through setMarker.
 */
using System;
using System.Collections.Generic;

using Java.Lang;

using Osmdroid.Util;
using Osmdroid.Views.Overlay;

namespace MIRITIA.GMaps.Clustering
{ 
    public class StaticCluster
    {
        protected GeoPoint mCenter;
        protected Marker mMarker;
        protected List<Marker> mItems = new List<Marker>();

        /// <summary>
        /// The center is fixed at construction; adding markers does not move it.
        /// </summary>
        public StaticCluster(GeoPoint center)
        {
            this.mCenter = center;
        }

        public void setPosition(GeoPoint center)
        {
            this.mCenter = center;
        }
        
        public GeoPoint getPosition(){
            return this.mCenter;
        }

        public int getSize()
        {
            return this.mItems.Count;
        }

        public Marker getItem(int index){
            return mItems[index];
        }

        public List<Marker> Markers
        {
            get { return mItems; }
        }

        /// <summary>
        /// Returns false only if the list insertion throws; duplicates are accepted.
        /// </summary>
        public bool add(Marker t) {
            try{
                mItems.Add(t);
              }  catch(System.Exception){
                return false;
              }
            return true;
        }

        public void setMarker(Marker marker)
        {
            this.mMarker = marker;
        }

        public Marker getMarker()
        {
            return this.mMarker;
        }
    }
}
