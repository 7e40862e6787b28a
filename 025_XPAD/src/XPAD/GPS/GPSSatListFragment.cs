/*
 * Shows the satellites of the current GPS reading as a list, with labels that count fixed
 * satellites per constellation and satellites in view that are not fixed. The host GPSStatus and a
 * GPS_Data are passed to the constructor, OnCreateView inflates the layout, and Load then finds
 * the widgets, fills the list and binds the adapter once. Each later UpdateGpsData call swaps in
 * new data and recounts. lSatellites is the same list object the nested SatelliteAdapter reads, so
 * refilling it and calling NotifyDataSetChanged redraws the rows, except while the user is
 * scrolling.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Graphics.Drawables;

using XPAD.Instruments;

namespace XPAD.GPS
{
    /// <summary>
    /// Fragment para info de los satélites.
    /// </summary>
    public class GPSSatListFragment : Android.Support.V4.App.Fragment   
    {
    
        public View view;
        ListView lvSatellites;
        TextView lbAllCount, lbUsedCount, lbInviewCount, lbSbas, lbTotalCount, lbTotalLegacyCount;
        /// <summary>
        /// Holds a reference to lSatellites, not a copy, so UpdateSatellites changes what it shows.
        /// </summary>
        SatelliteAdapter _adapter;
        /// <summary>
        /// Contadores de satélites fijados por tipo y de satélites a la vista sin fijar
        /// </summary>
        int countGPS, countGLO, inviewCount, countSBAS, countGAL, countBEIDOU;
        /// <summary>
        /// True during a touch scroll or fling; UpdateLabels then skips NotifyDataSetChanged so
        /// rows are not rebuilt under the user's finger.
        /// </summary>
        bool userScrolling;
        /// <summary>
        /// First visible row recorded each time scrolling stops.
        /// </summary>
        int currentTopPosition;

        /// <summary>
        /// Static, so they are shared by every instance and read by SatelliteAdapter.GetView; they
        /// stay null until some instance runs Load.
        /// </summary>
        protected static Drawable Ico_Fixed, Ico_NoFixed;
        MIRITIA.Instruments.GPS.GPS_Data data;
        List<MIRITIA.Instruments.GPS.Satellite> lSatellites;
        /// <summary>
        /// Set by OnCreateView and cleared at the end of Load, so widget lookup and adapter binding
        /// run only once per inflated view.
        /// </summary>
        bool wait;
        /// <summary>
        /// Host activity whose Labels array provides the caption text for each counter label.
        /// </summary>
        GPSStatus mainGpsStatus;

        public GPSSatListFragment()
        {}

        /// <summary>
        /// Constructor de la clase GPSSatListFragment.
        /// </summary>
        /// <param name="activity">Actividad a partir de la que se muestra el fragment.</param>
        /// <param name="GpsData">GPS_DATA actualmente leida.</param>
        public GPSSatListFragment(GPSStatus activity, MIRITIA.Instruments.GPS.GPS_Data GpsData)
        {
            mainGpsStatus = activity;
            data = GpsData;
            userScrolling = false;
            lSatellites = new List<MIRITIA.Instruments.GPS.Satellite>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is not attached to container here, because the fragment manager attaches
            // the returned view.
            view = inflater.Inflate(Resource.Layout.GPS_Activity_PositionSatTabSatellites, container, false);
            // Load is allowed to run again because a new view has to have its widgets looked up
            // again.
            wait = true;
            return view;
        }

        /// <summary>
        /// Inicializa elementos del fragment.
        /// </summary>
        public void Load()
        {
            // Load reads view, so it must come after OnCreateView; repeated calls do nothing until
            // the view is inflated again.
            if (wait)
            {
                lvSatellites = view.FindViewById<ListView>(Resource.Id.gps_Activity_PositionSatTabSatellites_ListView);
                lbAllCount = view.FindViewById<TextView>(Resource.Id.gps_Activity_PositionSatTabSatellites_LabelViewAllCount);
                lbUsedCount = view.FindViewById<TextView>(Resource.Id.gps_Activity_PositionSatTabSatellites_LabelViewUsedCount);
                lbInviewCount = view.FindViewById<TextView>(Resource.Id.gps_Activity_PositionSatTabSatellites_LabelInviewCount);
                lbSbas = view.FindViewById<TextView>(Resource.Id.gps_Activity_PositionSatTabSatellites_LabelViewSBas);
                lbTotalCount = view.FindViewById<TextView>(Resource.Id.gps_Activity_PositionSatTabSatellites_LabelViewTotalCount);
                lbTotalLegacyCount = view.FindViewById<TextView>(Resource.Id.gps_Activity_PositionSatTabSatellites_LabelViewTotalLegacyCount);

                // With no data yet, no adapter is created and the labels are left untouched.
                if (data != null)
                {
                    UpdateSatellites();
                    // The adapter needs the hosting Activity to inflate row layouts and load
                    // drawables.
                    _adapter = new SatelliteAdapter(Activity, lSatellites);
                    lvSatellites.Adapter = _adapter;
                    UpdateLabels();
                }

                Ico_Fixed = Resources.GetDrawable(Resource.Drawable.gps_satfixed);
                Ico_NoFixed = Resources.GetDrawable(Resource.Drawable.gps_satnofixed);

                wait = false;
            }
        }
        /// <summary>
        /// Inicializa lSatellites y actualiza contadores 
        /// </summary>
        private void UpdateSatellites()
        {
            // inicializar lista de satelites y contadores
            lSatellites.Clear();
            // Counters restart from zero on each update, so they always describe one reading and
            // never a running total.
            countGPS = 0;
            countGLO = 0;
            inviewCount = 0;
            countSBAS = 0;
            countGAL = 0;
            countBEIDOU = 0;

            MIRITIA.Instruments.GPS.Satellite sat;
            // The start, end and step of the scan over SatelliteList come from
            // Surveying.ResourceIds, so which slots are visited depends on those values.
            for (int i = Surveying.ResourceIds.GetInt(96266); i <= Surveying.ResourceIds.GetInt(96314); i += Surveying.ResourceIds.GetInt(96310))
            {
                sat = data.Satellites.SatelliteList[i];
                // Only tracked satellites appear as rows, but the counters below also cover
                // untracked ones.
                if (sat != null && sat.Tracked)
                    lSatellites.Add(sat);

                if (sat != null)
                {
                    // A fixed satellite whose type matches none of the branches is counted
                    // nowhere, and every non-fixed satellite adds to inviewCount whatever its
                    // type.
                    if (sat.Fixed)
                    {
                        if (sat.Type == MIRITIA.Instruments.GPS.SatelliteType.stGPS)
                            countGPS++;
                        else if ((int)sat.Type == Surveying.ResourceIds.GetInt(96274))
                            countGLO++;
                        else if ((int)sat.Type == Surveying.ResourceIds.GetInt(96282))
                            countSBAS++;
                        else if ((int)sat.Type == Surveying.ResourceIds.GetInt(96290))
                            countGAL++;
                        else if ((int)sat.Type == Surveying.ResourceIds.GetInt(96298))
                            countBEIDOU++;
                    }
                    else
                        inviewCount++;
                }
            }
        }

        /// <summary>
        /// Called for each new reading once Load has bound the adapter; it recounts and then
        /// redraws.
        /// </summary>
        public void UpdateGpsData(MIRITIA.Instruments.GPS.GPS_Data GpsData)
        {
            data = GpsData;
            UpdateSatellites();
            UpdateLabels();
        }

        /// <summary>
        /// Actualiza texto de los TextViews de la hoja.
        /// </summary>
        private void UpdateLabels()
        {
            // lSatellites has already been refilled at this point, but while the user scrolls the
            // list is not told, so it redraws on the first update after scrolling stops.
            if (!userScrolling)
                _adapter.NotifyDataSetChanged();

            // Each label is the caption from mainGpsStatus.Labels, then ": ", then a count; for
            // example a caption "GPS" with countGPS 7 gives "GPS: 7".
            lbAllCount.Text = mainGpsStatus.Labels[Surveying.ResourceIds.GetInt(96318)] + ": " + countGPS.ToString();
            lbUsedCount.Text = mainGpsStatus.Labels[Surveying.ResourceIds.GetInt(96322)] + ": " + countGLO.ToString();
            lbInviewCount.Text = mainGpsStatus.Labels[Surveying.ResourceIds.GetInt(96326)] + ": " + inviewCount.ToString();
            // The SBAS text is not a plain count: InstrumentsProfiles.GetSBASValue builds it from
            // the active GPS profile, the SBAS count narrowed to short, and the reading's quality.
            lbSbas.Text = mainGpsStatus.Labels[Surveying.ResourceIds.GetInt(96330)] + ": " + InstrumentsProfiles.GetSBASValue(MainActivity.AppActivity.Gps.GPSProfile, (short)countSBAS, data.Quality);
            lbTotalCount.Text = mainGpsStatus.Labels[Surveying.ResourceIds.GetInt(96334)] + ": " + countGAL.ToString();
            // This caption comes from the string table and is joined to the count without an added
            // ": " separator.
            lbTotalLegacyCount.Text = Surveying.StringTable.GetString2(13871) + countBEIDOU.ToString();
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
        }

        public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            // Any other state counts as idle, so userScrolling goes back to false and
            // notifications start again.
            userScrolling = scrollState == ScrollState.TouchScroll || scrollState == ScrollState.Fling;

            if (!userScrolling)
                currentTopPosition = view.FirstVisiblePosition;
        }

        /// <summary>
        /// Clase auxiliar que controla la actualización de la lista de satélites.
        /// </summary>
        public class SatelliteAdapter : BaseAdapter<MIRITIA.Instruments.GPS.Satellite>
        {
            /// <summary>
            /// Gives access to LayoutInflater and Resources for building rows and loading progress
            /// drawables.
            /// </summary>
            Android.App.Activity context;
            List<MIRITIA.Instruments.GPS.Satellite> items;

            public SatelliteAdapter(Android.App.Activity context, List<MIRITIA.Instruments.GPS.Satellite> objects)
            {
                this.context = context;
                items = objects;
            }

            /// <summary>
            /// Row ids are just positions, so an id does not follow a satellite when the list is
            /// refilled in a new order.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }
            public override MIRITIA.Instruments.GPS.Satellite this[int position]
            {
                get { return items[position]; }
            }
            public override int Count
            {
                get { return items.Count; }
            }

            /// <summary>
            /// Devuelve la vista a utilizar para la fila en position
            /// </summary>
            /// <param name="position">Position.</param>
            /// <param name="convertView">Convert view.</param>
            /// <param name="parent">Parent.</param>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                MIRITIA.Instruments.GPS.Satellite sat = (MIRITIA.Instruments.GPS.Satellite)GetItem(position);
                View view = convertView;

                // View Holder for performance
                ViewHolder holder = null;
                // A fresh row is inflated only when ListView has no recycled view to offer; its
                // child lookups are cached in a ViewHolder.
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.GPS_Activity_SatellitesTabSatellitesRow, parent, false);
                    holder = new ViewHolder();
                    holder.ico = view.FindViewById<ImageView>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_Icon);
                    holder.lbSatType = view.FindViewById<TextView>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_LabelSatType);
                    holder.lbSatN = view.FindViewById<TextView>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_LabelSatNumber);
                    holder.lbSatPos = view.FindViewById<TextView>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_LabelPosition);
                    holder.lbSatElev = view.FindViewById<TextView>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_LabelElevation);
                    holder.lbSatSign = view.FindViewById<TextView>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_LabelSignal);
                    holder.pbSat = view.FindViewById<ProgressBar>(Resource.Id.gps_Activity_SatellitesTabSatellitesRow_ProgressBarSignal);

                    // Storing the holder in Tag lets recycled rows skip FindViewById; ViewHolder
                    // derives from Java.Lang.Object because Tag only accepts that type.
                    view.Tag = holder;
                }
                else
                {
                    view = convertView;
                    holder = (ViewHolder)view.Tag;
                }

                if (sat != null)
                {
                    int progress = 0;
                    string sText = "";

                    if (sat.Fixed)
                        holder.ico.SetImageDrawable(GPSSatListFragment.Ico_Fixed);
                    else
                        holder.ico.SetImageDrawable(GPSSatListFragment.Ico_NoFixed);

                    holder.lbSatType.Text = MIRITIA.Instruments.GPS.Satellite.GetSatType(sat.Type);
                    holder.lbSatN.Text = sat.SVNumber.ToString();
                    holder.lbSatPos.Text = MIRITIA.Instruments.GPS.Satellite.GetAzimuthText(sat.Azimut, Surveying.ResourceIds.GetInt(96442) != 0);
                    holder.lbSatElev.Text = MIRITIA.Instruments.GPS.Satellite.GetElevationText(sat.Elevation, Surveying.ResourceIds.GetInt(96446) != 0);
                    // Fills progress and sText through ref parameters from the signal value; both
                    // keep their 0 and "" start values if the call does not set them.
                    MIRITIA.Instruments.GPS.Satellite.GetSignalLevelText((float)sat.Signal, ref progress, ref sText, Surveying.ResourceIds.GetInt(96450) != 0);
                    holder.lbSatSign.Text = sText;

                    // If progress matches none of the listed values, holder.drawable keeps
                    // whatever it held before, which for a new row is null.
                    GetDrawableFromProgress(progress, ref holder.drawable);
                    // The drawable is swapped only when it differs from the bar's current one; the
                    // chosen drawable is stored in the holder so a recycled row carries it.
                    if (holder.pbSat.ProgressDrawable != holder.drawable)
                    {
                        // ProgressBar ignores setting the same value, so it is reset to 0 first;
                        // the assignment after the swap then updates the new drawable.
                        holder.pbSat.Progress = 0;
                        // El bounds de .Net es la definición entera de la barra de progreso, para evitar adivinanzas (ó mucho debug) coge los mismos
                        holder.drawable.Bounds = holder.pbSat.ProgressDrawable.Bounds;
                        holder.pbSat.ProgressDrawable = holder.drawable;
                    }
                    holder.pbSat.Progress = progress;
                }

                return view;
            }

            /// <summary>
            /// Cambia la imagen del progressBar en función de la cantidad a mostrar.
            /// </summary>
            /// <param name="mdrawable">Drawable que se utilizara.</param>
            /// <param name="progress">Cantidad a mostrar.</param>
            private void GetDrawableFromProgress(int progress, ref Drawable mdrawable)
            {
                // Groups progress values into three sets, each mapped to a drawable resource id
                // taken from Surveying.ResourceIds.
                if (progress == Surveying.ResourceIds.GetInt(96358) || progress == Surveying.ResourceIds.GetInt(96362) || progress == Surveying.ResourceIds.GetInt(96366))
                    mdrawable = context.Resources.GetDrawable(Surveying.ResourceIds.GetInt(96390));
                else if (progress == Surveying.ResourceIds.GetInt(96374) || progress == Surveying.ResourceIds.GetInt(96378))
                    mdrawable = context.Resources.GetDrawable(Surveying.ResourceIds.GetInt(96394));
                else if (progress == Surveying.ResourceIds.GetInt(96382) || progress == Surveying.ResourceIds.GetInt(96386))
                    mdrawable = context.Resources.GetDrawable(Surveying.ResourceIds.GetInt(96398));
            }

            /// <summary>
            /// Controla la actualizacion del listView.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                /// <summary>
                /// Row widgets and the progress drawable last applied to that row, kept between
                /// recycles.
                /// </summary>
                public ImageView ico;
                public TextView lbSatType, lbSatN, lbSatPos, lbSatElev, lbSatSign;
                public ProgressBar pbSat;
                public Drawable drawable;
            }
        }
    }
}
