/*
 * Builds an on-screen preview of DAT export records and keeps each record's text in RowTexts.
 * Every record is a '$'-separated string that starts with a record code and is shown as one
 * monospaced row in ListLayout. FillRiassunto first has the owning ExportDATActivity rebuild
 * OutputMeasures from the options on page 2. It then writes, in this order: the survey header
 * records from DatiStatistici, GPS station and vector records, total-station records,
 * distance-distance and alignment-offset records, and parcel line records. Most formatting
 * branches also depend on the province and IsCatastoTNBZ flags of DatiStatistici, which add or
 * drop empty trailing fields and whole records.
 */
using System;
using System.Collections;
using System.Text;

using Android.Support.V4.App;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;

using XPAD.Survey;
using XPAD.GPS;
using XPAD.Settings;
using XPAD.CAD;

using Android.Content;
using Android.OS;
using Android.Views;

using IO = System.IO;

using Android.Graphics;
using Android.Views.InputMethods;

using Surveying;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.Catasto
{
    public class ExportDAT_Page3Fragment : Fragment
    {
        /// <summary>
        /// Root view inflated in OnCreateView; FillData and every export helper write rows into
        /// ListLayout, which is found inside it.
        /// </summary>
        public View view;
        /// <summary>
        /// Hides Fragment.Activity with the owning export activity. It is set only by the
        /// one-argument constructor, and FillData dereferences it, so only instances built with
        /// that constructor can create their view.
        /// </summary>
        internal new ExportDATActivity Activity;
        internal PanelLabelInput InputPanel;
        internal LinearLayout ListLayout;

        /// <summary>
        /// Holds the text of each preview row added by AddRiassuntoLine, in display order.
        /// FillRiassunto clears it before rebuilding.
        /// </summary>
        internal ArrayList RowTexts;

        /// <summary>
        /// Monospaced font loaded from the app assets; AddRiassuntoLine applies it to every preview
        /// row.
        /// </summary>
        private Typeface riassuntoFont;

        /// <summary>
        /// Leaves Activity, RowTexts and riassuntoFont unset. OnCreateView would then fail in
        /// FillData on the null Activity.
        /// </summary>
        public ExportDAT_Page3Fragment()
        {

        }

        /// <summary>
        /// Stores the activity, starts an empty row list and loads the preview font from the
        /// activity's assets.
        /// </summary>
        public ExportDAT_Page3Fragment(ExportDATActivity activity)
        {
            this.Activity = activity;
            this.RowTexts = new ArrayList();

            this.riassuntoFont = Typeface.CreateFromAsset(activity.Assets, "dejavu_sans_mono_book.ttf");
        }

        /// <summary>
        /// Inflates the page layout and finds the caption panel and the row container. It then
        /// rebuilds the whole preview, so every recreation of the view recomputes the export lines.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.ExportDAT_Page3_Name, container, false);
                       
            InputPanel = view.FindViewById<PanelLabelInput>(Resource.Id.textbox_DataExport);                        
            ListLayout = view.FindViewById<LinearLayout>(Resource.Id.layout_riassuntoExportDAT);            

            FillData();
            
            return view;
        }

        /// <summary>
        /// Calls base.OnPause first, as Android requires for fragment lifecycle overrides, then the
        /// local Update.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            Update();
        }

        private void Update()
        {

        }

        /// <summary>
        /// Sets the caption from the first page title and regenerates the record preview. It can be
        /// called again whenever page 2 options change.
        /// </summary>
        public void FillData()
        {
            InputPanel.Caption = Activity.PageTitles[0];

            FillRiassunto();
        }

        /// <summary>
        /// Rebuilds OutputMeasures and the preview from scratch. Both lists are cleared first, so
        /// repeated calls never duplicate measures or rows.
        /// </summary>
        private void FillRiassunto()
        {
            RowTexts.Clear();
            Activity.OutputMeasures.Clear();

            // Topo-point measures are created before BuildExportMeasures so that the build step
            // can include them in OutputMeasures.
            if (Activity.FragmentPage2.SwitchTopoPoints.SwitchComponent.Checked)
            {
                Activity.CreateMeasuresFromTopoPoints();
            }
            Activity.BuildExportMeasures();

            // The base station is replaced only when the tripod switch is both enabled and
            // checked. The selected point's name, GPS position and plane position are passed
            // together.
            if (Activity.FragmentPage2.SwitchBaseTripod.SwitchComponent.Enabled)
            {
                if (Activity.FragmentPage2.SwitchBaseTripod.SwitchComponent.Checked)
                {
                    Activity.UpdateBaseStation(Activity.FragmentPage2.PanelBaseTripodPoint.PointSelected.PointName, Activity.FragmentPage2.PanelBaseTripodPoint.PointSelected.PointGPSPosition, Activity.FragmentPage2.PanelBaseTripodPoint.PointSelected.PointPosition);
                }
            }
            // Station tallies are built before sorting. Both steps run only for the special
            // province case.
            if (Activity.IsSpecialProvince)
            {
                Activity.BuildStationTallies();
            }
            if (Activity.IsSpecialProvince)
            {
                Activity.SortExportMeasures();
            }
            
            // The first three children of the layout are kept. Only rows added after them by
            // earlier calls are removed. For example, 10 children leave 3 after RemoveViews(3, 7).
            if (ListLayout.ChildCount > 3)
                ListLayout.RemoveViews(3, ListLayout.ChildCount - 3);
           
            // The order of these calls is the order of the records in the preview: header, GPS,
            // total station, distance and alignment, then parcels.
            ExportDATStatistic();
            export_DATFieldbookMeasureGPSToLines();
            export_DATFieldbookMeasureTPSToLines();
            export_DATFieldbookMeasureGPSBaseToLines();
            export_ParcelsLines();
        }

        /// <summary>
        /// Wraps the text in a horizontal LinearLayout with one left-aligned TextView, appends it
        /// to ListLayout, and records the same text in RowTexts.
        /// </summary>
        private void AddRiassuntoLine(string line)
        {
            LinearLayout linearLayoutRiassuntoLine = new LinearLayout(Activity);
            linearLayoutRiassuntoLine.Orientation = Android.Widget.Orientation.Horizontal;

            TextView valueRiassuntoLine = new TextView(Activity);
            valueRiassuntoLine.Text = line;
            valueRiassuntoLine.SetTypeface(riassuntoFont, Android.Graphics.TypefaceStyle.Normal);
            // The text size comes from one of two dimension resources. A high-resolution screen
            // that is not a tablet gets FontSizeRiassuntoLow; every other case gets
            // FontSizeRiassuntoHigh.
            if (Utils.IsHighResolution(Resources.DisplayMetrics))
            {
                if (!Utils.IsTablet(Activity))
                    valueRiassuntoLine.SetTextSize(Android.Util.ComplexUnitType.Sp, Resources.GetDimension(Resource.Dimension.FontSizeRiassuntoLow_BoardInfoPage));
                else
                    valueRiassuntoLine.SetTextSize(Android.Util.ComplexUnitType.Sp, Resources.GetDimension(Resource.Dimension.FontSizeRiassuntoHigh_BoardInfoPage));
            }
            else
                valueRiassuntoLine.SetTextSize(Android.Util.ComplexUnitType.Sp, Resources.GetDimension(Resource.Dimension.FontSizeRiassuntoHigh_BoardInfoPage));
            valueRiassuntoLine.Gravity = Android.Views.GravityFlags.Left;

            linearLayoutRiassuntoLine.AddView(valueRiassuntoLine);

            ListLayout.AddView(linearLayoutRiassuntoLine);

            int z = RowTexts.Add(line);
        }

        /// <summary>
        /// Writes two header records from the document's DatiStatistici: record 0 with date,
        /// identifiers and technician data, and record 1 with numeric survey settings and the note.
        /// </summary>
        private void ExportDATStatistic()
        {
            DatiStatistici stat = Activity.Document.LoadSaveController.DatiStatistici;

            StringBuilder sb = new StringBuilder(100);

            sb.Append("0");
            sb.Append("$");
            // The date is written as day and month padded to two digits, then the full year. For
            // example, day 5 and month 3 give "0503" followed by the year.
            sb.Append(stat.Date.Day.ToString().PadLeft(2, '0'));
            sb.Append(stat.Date.Month.ToString().PadLeft(2, '0'));
            sb.Append(stat.Date.Year.ToString());
            sb.Append("$");
            sb.Append(stat.Protocollo);
            sb.Append("$");
            sb.Append(stat.CodComune);
            sb.Append("$");
            sb.Append(stat.Foglio);
            sb.Append("$");
            sb.Append(stat.Mappali);
            sb.Append("$");
            sb.Append(stat.Tecnico);
            sb.Append("$");
            sb.Append(stat.Qualifica);
            sb.Append("$");
            sb.Append(stat.Provincia);
            sb.Append("$");
            // For province TN, compared case-insensitively through ToUpper, three extra fields are
            // appended: register number, fiscal code and mail. Each is followed by its own '$'.
            if (stat.Provincia.ToUpper() == "TN")
            {
                sb.Append(stat.NumeroIscrizioneAlbo);
                sb.Append("$");
                sb.Append(stat.CodiceFiscale);
                sb.Append("$");
                sb.Append(stat.Mail);
                sb.Append("$");
            }

            AddRiassuntoLine(sb.ToString());

            // Setting Length to 0 empties the builder so it can be reused for the next record.
            sb.Length = 0;

            sb.Append("1");
            sb.Append("$");
            // QuotaMedia and EstMedia are formatted to one decimal without the shared nfs.nfi
            // format, so they follow the current culture. The coordinate fields elsewhere pass
            // nfs.nfi.
            sb.Append(stat.QuotaMedia.ToString("0.0"));
            sb.Append("$");
            sb.Append(stat.PrecLin.ToString());
            sb.Append("$");
            sb.Append(stat.PrecAng.ToString());
            sb.Append("$");
            sb.Append(stat.EstMedia.ToString("0.0"));
            sb.Append("$");
            // A literal "X" fills this field of record 1 whatever the statistics hold.
            sb.Append("X");
            sb.Append("$");
            sb.Append(stat.TipoAggShort);
            sb.Append("$");
            sb.Append(stat.Nota);
            sb.Append("$");

            AddRiassuntoLine(sb.ToString());

            sb.Length = 0;
        }

        /// <summary>
        /// Writes GPS records. A station header (records 5 and 6) is emitted before a run of
        /// vectors, and one 6B vector record is emitted per rover point. Non-GPS measures in
        /// OutputMeasures are ignored here.
        /// </summary>
        private void export_DATFieldbookMeasureGPSToLines()
        {
            string lastStationName = "";

            // cerca l'ultima misura GPS valida
            DateTime nowDate = DateTime.Now;

            // Scans backwards for the last GPS measure and uses its local record time as the base
            // date in every station header. With no GPS measure, the current local time is used.
            for (int j = Activity.OutputMeasures.Count - 1; j >= 0; j--)
            {
                CadEntity measure = (CadEntity)Activity.OutputMeasures[j];
                if (measure is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS measureGPS = (FieldbookMeasureGPS)measure;

                    nowDate = measureGPS.RecordDateTime.ToLocalTime();
                    break;
                }
            }

            string StationName = "";
            // StationName is set only when station points are exported without a base tripod. It
            // is the unique export name of the selected tripod point, and vector records use it to
            // tag the point that matches it with "BASE".
            if (Activity.FragmentPage2.SwitchStationPoints.SwitchComponent.Checked)
            {
                if (!Activity.FragmentPage2.SwitchBaseTripod.SwitchComponent.Checked)
                    StationName = Activity.ResolveUniqueName(Activity.FragmentPage2.PanelBaseTripodPoint.PointSelected.PointName, "");
            }

            // With a base tripod, only the first GPS measure triggers a station header.
            bool firstBasePointSkyked = true;

            for (int i = 0; i < Activity.OutputMeasures.Count; i++)
            {
                CadEntity measure = (CadEntity)Activity.OutputMeasures[i];
                if (measure is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS measureGPS = (FieldbookMeasureGPS)measure;

                    // Tripod case: the header uses the first measure's own BaseName and
                    // BaseGPSPos. Every vector, however, is computed against the selected tripod
                    // point's GPS position and gets an empty station name, then the loop moves to
                    // the next measure.
                    if (Activity.FragmentPage2.SwitchBaseTripod.SwitchComponent.Enabled)
                    {
                        if (Activity.FragmentPage2.SwitchBaseTripod.SwitchComponent.Checked)
                        {
                            if (firstBasePointSkyked)
                            {
                                firstBasePointSkyked = false;
                                export_DATFieldbookMeasureGPSToLine(measureGPS, measureGPS.BaseName, measureGPS.BaseGPSPos, nowDate);
                            }
                            export_DATFieldbookMeasureGPSToLine(measureGPS, Activity.FragmentPage2.PanelBaseTripodPoint.PointSelected.PointGPSPosition, "");
                            continue;
                        }
                    }
                    // Without a tripod, a header is written whenever BaseName differs from the
                    // previous GPS measure's. Only consecutive measures with the same base share
                    // one header. For example, bases A, A, B, A produce four vectors and three
                    // headers.
                    if (measureGPS.BaseName != lastStationName)
                    {
                        lastStationName = measureGPS.BaseName;
                        export_DATFieldbookMeasureGPSToLine(measureGPS, measureGPS.BaseName, measureGPS.BaseGPSPos, nowDate);
                    }
                    export_DATFieldbookMeasureGPSToLine(measureGPS, measureGPS.BaseGPSPos, StationName);
                }
            }
        }

        /// <summary>
        /// Writes a station header pair. Record 5 holds the station code and the base position in
        /// ECEF, and record 6 holds the measure date and hour, the base date and hour, and PDOP.
        /// </summary>
        private void export_DATFieldbookMeasureGPSToLine(FieldbookMeasureGPS measure, string BaseName, GPSPosition BasePos, DateTime BaseDate)
        {
            StringBuilder sb = new StringBuilder(100);

            // The base position is converted from latitude, longitude and height to earth-centred
            // XYZ. Each coordinate is written with four decimals using the shared nfs.nfi format.
            TGPSPositionECEF BaseGPSPos = MathsTopo.LLH2ECEF(BasePos);

            sb.Append("5");
            sb.Append("$");
            sb.Append(FindStationCode(BaseName));
            sb.Append("$");
            sb.Append(BaseGPSPos.X.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");
            sb.Append(BaseGPSPos.Y.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");
            sb.Append(BaseGPSPos.Z.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");
            // Two empty fields follow the coordinates, and under IsCatastoTNBZ a third one is
            // added.
            sb.Append("$");
            sb.Append("$");
            if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
            {
                sb.Append("$");
            }
            AddRiassuntoLine(sb.ToString());
            sb.Length = 0;

            sb.Append("6");
            sb.Append("$");
            // Day and month come from the local record time, padded to two digits. The year is
            // read from RecordDateTime without ToLocalTime.
            sb.Append(measure.RecordDateTime.ToLocalTime().Day.ToString().PadLeft(2, '0'));
            sb.Append(measure.RecordDateTime.ToLocalTime().ToLocalTime().Month.ToString().PadLeft(2, '0'));
            sb.Append(measure.RecordDateTime.Year.ToString());

            sb.Append("$");
            sb.Append(measure.RecordDateTime.ToLocalTime().Hour.ToString().PadLeft(2, '0'));
            sb.Append("$");
            sb.Append(BaseDate.Day.ToString().PadLeft(2, '0'));
            sb.Append(BaseDate.Month.ToString().PadLeft(2, '0'));
            sb.Append(BaseDate.Year.ToString());
            sb.Append("$");
            // The base hour is written as one more than BaseDate's hour and padded. For example,
            // hour 9 gives "10".
            sb.Append((BaseDate.Hour + 1).ToString().PadLeft(2, '0'));
            sb.Append("$");

            // A negative PDOP is written as "999". Otherwise PDOP is written with two decimals
            // using the current culture.
            if (measure.PDOP >= 0F)
                sb.Append(measure.PDOP.ToString("0.00"));
            else
                sb.Append("999");
            sb.Append("$");
            if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
            {
                sb.Append("$");
            }
            AddRiassuntoLine(sb.ToString());
        }

        /// <summary>
        /// For province TN, only the last three characters of the station name are kept. For
        /// example, "STAZ104" becomes "104". Math.Max keeps names of three characters or fewer
        /// whole. Other provinces get the name unchanged.
        /// </summary>
        private string FindStationCode(string stationName)
        {
            DatiStatistici stat = Activity.Document.LoadSaveController.DatiStatistici;
            if (stat.Provincia.ToUpper() == "TN")
            {
                stationName = stationName.Substring(Math.Max(0, stationName.Length - 3));
                return stationName;
            }
            return stationName;
        }

        /// <summary>
        /// Writes one 6B vector record: the rover point's ECEF offset from the base, its covariance
        /// terms, PDOP, antenna height and an optional description.
        /// </summary>
        private void export_DATFieldbookMeasureGPSToLine(FieldbookMeasureGPS measure, GPSPosition BasePos, string StationName)
        {
            string pointDesc = "";
            StringBuilder sb = new StringBuilder(100);

            TGPSPositionECEF BaseGPSPos = MathsTopo.LLH2ECEF(BasePos);
            TGPSPositionECEF pGPSPosition = MathsTopo.LLH2ECEF(measure.PointGPSPos);

            // The point is compared with the base before the antenna height is added. A point
            // whose ECEF position equals the base exactly produces no record at all.
            if (Math.Abs(pGPSPosition.X - BaseGPSPos.X) > 0.0 || Math.Abs(pGPSPosition.Y - BaseGPSPos.Y) > 0.0 || Math.Abs(pGPSPosition.Z - BaseGPSPos.Z) > 0.0)
            {
                // The vector uses the point height plus the rover antenna height. For example,
                // 100.000 m plus 1.800 m is converted to ECEF at 101.800 m.
                GPSPosition aGPSPosition = measure.PointGPSPos;
                aGPSPosition.Height = measure.PointGPSPos.Height + measure.RoverAntennaHeight;
                pGPSPosition = MathsTopo.LLH2ECEF(aGPSPosition);

                sb.Append("6B");
                sb.Append("$");

                sb.Append(measure.PointName);
                sb.Append("$");
                sb.Append((pGPSPosition.X - BaseGPSPos.X).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append((pGPSPosition.Y - BaseGPSPos.Y).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append((pGPSPosition.Z - BaseGPSPos.Z).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");

                // The six covariance terms use "0.########", so they carry up to eight decimals
                // with trailing zeros dropped. For example, 0.00012 is written as "0.00012".
                sb.Append(measure.CovXX.ToString("0.########", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append(measure.CovXY.ToString("0.########", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append(measure.CovXZ.ToString("0.########", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append(measure.CovYY.ToString("0.########", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append(measure.CovYZ.ToString("0.########", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                sb.Append(measure.CovZZ.ToString("0.########", MIRITIA.Core.Common.nfs.nfi));

                sb.Append("$");

                if (measure.PDOP >= 0F)
                    sb.Append(measure.PDOP.ToString("0.00"));
                else
                    sb.Append("999");
                sb.Append("$");
                sb.Append(measure.RoverAntennaHeight.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                sb.Append("$");
                // The description falls back to PointCode when PointDesc is empty.
                pointDesc = measure.PointDesc;
                if (pointDesc.Length == 0)
                {
                    pointDesc = measure.PointCode;
                }
                // In station-points mode without a tripod, the point whose name equals the
                // resolved station name gets "BASE" appended to its description.
                if (Activity.FragmentPage2.SwitchStationPoints.SwitchComponent.Checked)
                {
                    if (!Activity.FragmentPage2.SwitchBaseTripod.SwitchComponent.Checked)
                    {
                        if (measure.PointName == StationName)
                        {
                            pointDesc += "BASE";
                        }
                    }
                }
                // A description is written only when it is longer than one character. Otherwise
                // the field is omitted, and only IsCatastoTNBZ adds an empty field in its place.
                // The same rule is repeated in every record below that carries a description.
                if (pointDesc.Length > 1)
                {
                    sb.Append(FormatDescription(pointDesc));
                    sb.Append("$");
                }
                else
                    if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                    sb.Append("$");

                AddRiassuntoLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes total-station records: a record 20 whenever the station name changes between
        /// consecutive TPS measures, then one record 21 per measure.
        /// </summary>
        private void export_DATFieldbookMeasureTPSToLines()
        {
            string lastStationName = "";

            for (int i = 0; i < Activity.OutputMeasures.Count; i++)
            {
                CadEntity measure = (CadEntity)Activity.OutputMeasures[i];
                if (measure is FieldbookMeasureTPS)
                {
                    FieldbookMeasureTPS measureTPS = (FieldbookMeasureTPS)measure;

                    if (measureTPS.StationName != lastStationName)
                    {
                        lastStationName = measureTPS.StationName;
                        export_DATFieldbookMeasureTPSToLine(measureTPS);
                    }

                    double hz;
                    double zenit;
                    XDouble incl;
                    double slantDist;

                    // Offsets stored on the measure are applied first. The written angles and
                    // distance are the corrected values returned here, not the raw readings.
                    measureTPS.CalcNewMeasureFromOffset(out hz, out zenit, out incl, out slantDist);

                    export_DATFieldbookMeasureTPSToLine(measureTPS, hz, zenit, incl, slantDist);
                }
            }
        }

        /// <summary>
        /// Record 20 holds the station name, the instrument height with four decimals and the
        /// station point's description.
        /// </summary>
        private void export_DATFieldbookMeasureTPSToLine(FieldbookMeasureTPS measureTPS)
        {
            StringBuilder sb = new StringBuilder(100);

            sb.Append("20");
            sb.Append("$");
            sb.Append(measureTPS.StationName);
            sb.Append("$");
            sb.Append(measureTPS.InstrumentHeight.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");

            string pointDesc = measureTPS.PointDesc;
            if (pointDesc.Length == 0)
            {
                pointDesc = measureTPS.PointCode;
            }

            if (pointDesc.Length > 1)
            {
                sb.Append(FormatDescription(pointDesc));
                sb.Append("$");
            }
            else
                if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                sb.Append("$");

            AddRiassuntoLine(sb.ToString());
        }

        /// <summary>
        /// Record 21 holds the point name, horizontal and zenith angles converted from radians to
        /// grads, the inclination value and the slant distance.
        /// </summary>
        private void export_DATFieldbookMeasureTPSToLine(FieldbookMeasureTPS measureTPS, double hz, double zenit, XDouble incl, double slantDist)
        {
            StringBuilder sb = new StringBuilder(100);

            sb.Append("21");
            sb.Append("$");
            sb.Append(measureTPS.PointName);
            sb.Append("$");
            // The angles use "0.####", so trailing zeros are dropped. For example, π/2 radians
            // becomes 100 grads and is written as "100".
            sb.Append(MIRITIA.Core.Maths.RadiansToGrads(hz).ToString("0.####", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");
            sb.Append(MIRITIA.Core.Maths.RadiansToGrads(zenit).ToString("0.####", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");
            sb.Append(incl.Value.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");
            sb.Append(slantDist.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
            sb.Append("$");

            string pointDesc = measureTPS.PointDesc;
            if (pointDesc.Length == 0)
            {
                pointDesc = measureTPS.PointCode;
            }
            if (pointDesc.Length > 1)
            {
                sb.Append(FormatDescription(pointDesc));
                sb.Append("$");
            }
            else
                if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                sb.Append("$");

            AddRiassuntoLine(sb.ToString());
        }

        /// <summary>
        /// Writes records for distance-distance and alignment-offset GPS measures. One builder is
        /// reused, and Length is reset after every record.
        /// </summary>
        private void export_DATFieldbookMeasureGPSBaseToLines()
        {
            StringBuilder sb = new StringBuilder(100);
            // numberOfAlign is the running 1-based index of alignment-offset measures within this
            // call. It grows across all of them and is not reset per base point.
            int numberOfAlign = 0;

            for (int i = 0; i < Activity.OutputMeasures.Count; i++)
            {
                CadEntity measure = (CadEntity)Activity.OutputMeasures[i];
                if (measure is FieldbookMeasureGPSDistDist)
                {
                    FieldbookMeasureGPSDistDist measureGPSDistDist = (FieldbookMeasureGPSDistDist)measure;

                    double dist1 = 0;
                    double dist2 = 0;
                    double bl = 0;
                    double area = 0;

                    // The angle at the measured point, formed with the two reference points, is
                    // converted to grads. The sign of the area from XY2DistSq gives which side of
                    // the reference line the point lies on.
                    double ang = MIRITIA.Core.Maths.CalcAngle(measureGPSDistDist.Point1Pos, measureGPSDistDist.Point2Pos, measureGPSDistDist.PointPos);
                    ang = MIRITIA.Core.Maths.RadiansToGrads(ang);
                    bool areaerror = MIRITIA.Core.Maths.XY2DistSq(measureGPSDistDist.Point1Pos.X, measureGPSDistDist.Point1Pos.Y,
                                                              measureGPSDistDist.Point2Pos.X, measureGPSDistDist.Point2Pos.Y,
                                                              measureGPSDistDist.PointPos.X, measureGPSDistDist.PointPos.Y,
                                                               out dist1, out dist2, out bl, out area);

                    // The angle is truncated to an integer before the sign is applied. For
                    // example, 137.6 grads with a negative area gives -137. A zero area gives 0.
                    int cFlag = (int)(ang) * Math.Sign(area);

                    // Each distance-distance measure gives four records: line Point1 to Point2
                    // with cFlag, the point's horizontal distance from Point1, line Point2 to the
                    // point with -cFlag, and the point's distance from Point2. Both 41 records
                    // carry the unnegated cFlag.
                    sb.Append("40");
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.Point1Name);
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.Point2Name);
                    sb.Append("$");
                    sb.Append(cFlag.ToString());
                    sb.Append("$");

                    AddRiassuntoLine(sb.ToString());
                    sb.Length = 0;

                    sb.Append("41");
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.PointName);
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.HorizDistanceFrom1.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                    sb.Append("$");
                    sb.Append(cFlag.ToString());
                    sb.Append("$");
                    string pointDesc = measureGPSDistDist.PointDesc;
                    if (pointDesc.Length == 0)
                    {
                        pointDesc = measureGPSDistDist.PointCode;
                    }
                    if (pointDesc.Length > 1)
                    {
                        sb.Append(FormatDescription(pointDesc));
                        sb.Append("$");
                    }
                    else
                        if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                        sb.Append("$");

                    AddRiassuntoLine(sb.ToString());
                    sb.Length = 0;

                    sb.Append("40");
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.Point2Name);
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.PointName);
                    sb.Append("$");
                    sb.Append((-cFlag).ToString());
                    sb.Append("$");

                    AddRiassuntoLine(sb.ToString());
                    sb.Length = 0;

                    sb.Append("41");
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.PointName);
                    sb.Append("$");
                    sb.Append(measureGPSDistDist.HorizDistanceFrom2.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                    sb.Append("$");
                    sb.Append(cFlag.ToString());
                    sb.Append("$");
                    pointDesc = measureGPSDistDist.PointDesc;
                    if (pointDesc.Length == 0)
                    {
                        pointDesc = measureGPSDistDist.PointCode;
                    }
                    if (pointDesc.Length > 1)
                    {
                        sb.Append(FormatDescription(pointDesc));
                        sb.Append("$");
                    }
                    else
                        if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                        sb.Append("$");

                    AddRiassuntoLine(sb.ToString());
                    sb.Length = 0;

                    // Outside IsCatastoTNBZ, each available vertical distance adds a "MOVE2GRID"
                    // 40 record, which has no trailing '$', and a 41 record with the vertical
                    // distance negated. For example, 0.35 is written as "-0.3500".
                    if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ == false)
                    {
                        if (measureGPSDistDist.VertDistanceFrom1.IsValue)
                        {
                            sb.Append("40");
                            sb.Append("$");
                            sb.Append(measureGPSDistDist.Point1Name);
                            sb.Append("$");
                            sb.Append("MOVE2GRID");

                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;

                            sb.Append("41");
                            sb.Append("$");
                            sb.Append(measureGPSDistDist.PointName);
                            sb.Append("$");
                            sb.Append((-measureGPSDistDist.VertDistanceFrom1.Value).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                            sb.Append("$");
                            pointDesc = measureGPSDistDist.PointDesc;
                            if (pointDesc.Length == 0)
                            {
                                pointDesc = measureGPSDistDist.PointCode;
                            }
                            if (pointDesc.Length > 1)
                            {
                                sb.Append(FormatDescription(pointDesc));
                                sb.Append("$");
                            }
                            else
                                if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                                sb.Append("$");

                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;
                        }
                        if (measureGPSDistDist.VertDistanceFrom2.IsValue)
                        {
                            sb.Append("40");
                            sb.Append("$");
                            sb.Append(measureGPSDistDist.Point2Name);
                            sb.Append("$");
                            sb.Append("MOVE2GRID");

                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;

                            sb.Append("41");
                            sb.Append("$");
                            sb.Append(measureGPSDistDist.PointName);
                            sb.Append("$");
                            sb.Append((-measureGPSDistDist.VertDistanceFrom2.Value).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                            sb.Append("$");
                            pointDesc = measureGPSDistDist.PointDesc;
                            if (pointDesc.Length == 0)
                            {
                                pointDesc = measureGPSDistDist.PointCode;
                            }
                            if (pointDesc.Length > 1)
                            {
                                sb.Append(FormatDescription(pointDesc));
                                sb.Append("$");
                            }
                            else
                                if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                                sb.Append("$");

                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;
                        }
                    }
                }
                else if (measure is FieldbookMeasureGPSAlignOffset)
                {
                    FieldbookMeasureGPSAlignOffset measureGPSAlignOffset = (FieldbookMeasureGPSAlignOffset)measure;

                    string BaseName;
                    string SightName;
                    int CFlagInv;

                    // ReferencePointFirst decides which reference point is the base and which is
                    // the sight. When Point2 is the base, CFlagInv of -1 flips the sign of the
                    // along-line distance.
                    if (measureGPSAlignOffset.ReferencePointFirst)
                    {
                        BaseName = measureGPSAlignOffset.Point1Name;
                        SightName = measureGPSAlignOffset.Point2Name;
                        CFlagInv = 1;
                    }
                    else
                    {
                        BaseName = measureGPSAlignOffset.Point2Name;
                        SightName = measureGPSAlignOffset.Point1Name;
                        CFlagInv = -1;
                    }

                    // Record 25 holds the base name, the sight name and the running alignment
                    // index.
                    sb.Append("25");
                    sb.Append("$");
                    sb.Append(BaseName);
                    sb.Append("$");
                    sb.Append(SightName);

                    numberOfAlign += 1;
                    sb.Append("$");
                    sb.Append(numberOfAlign.ToString());

                    sb.Append("$");

                    AddRiassuntoLine(sb.ToString());
                    sb.Length = 0;

                    sb.Append("26");
                    sb.Append("$");
                    sb.Append(measureGPSAlignOffset.PointName);
                    sb.Append("$");
                    sb.Append((CFlagInv * measureGPSAlignOffset.Distance).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                    sb.Append("$");
                    // The horizontal offset is negated whenever the signed distance is negative.
                    // For example, Distance 12.5 with CFlagInv -1 writes "-12.5000", and
                    // HorizOffset 3.2 becomes "-3.2000".
                    if (CFlagInv * measureGPSAlignOffset.Distance < 0F)
                    {
                        sb.Append((-1f * measureGPSAlignOffset.HorizOffset).ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                    }
                    else
                    {
                        sb.Append(measureGPSAlignOffset.HorizOffset.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                    }
                    sb.Append("$");
                    string pointDesc = measureGPSAlignOffset.PointDesc;
                    if (pointDesc.Length == 0)
                    {
                        pointDesc = measureGPSAlignOffset.PointCode;
                    }
                    if (pointDesc.Length > 1)
                    {
                        sb.Append(FormatDescription(pointDesc));
                        sb.Append("$");
                    }
                    else
                        if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                        sb.Append("$");

                    AddRiassuntoLine(sb.ToString());
                    sb.Length = 0;

                    // Outside IsCatastoTNBZ, an available vertical offset adds a "MOVE2GRID" 25
                    // record and a 26 record. Unlike the distance-distance case, the vertical
                    // offset is written without negation.
                    if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ == false)
                    {
                        if (measureGPSAlignOffset.VertOffset.IsValue)
                        {
                            sb.Append("25");
                            sb.Append("$");
                            sb.Append(BaseName);
                            sb.Append("$");
                            sb.Append("MOVE2GRID");

                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;

                            sb.Append("26");
                            sb.Append("$");
                            sb.Append(measureGPSAlignOffset.PointName);
                            sb.Append("$");
                            sb.Append(measureGPSAlignOffset.VertOffset.Value.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi));
                            sb.Append("$");
                            pointDesc = measureGPSAlignOffset.PointDesc;
                            if (pointDesc.Length == 0)
                            {
                                pointDesc = measureGPSAlignOffset.PointCode;
                            }
                            if (pointDesc.Length > 1)
                            {
                                sb.Append(FormatDescription(pointDesc));
                                sb.Append("$");
                            }
                            else
                                if (Activity.Document.LoadSaveController.DatiStatistici.IsCatastoTNBZ)
                                sb.Append("$");

                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes parcel line records. Every entry in Parcels is cast to ParcelLine, so any other
        /// type there throws. Only PARCEL_LINE entries with at least two vertices are written.
        /// </summary>
        private void export_ParcelsLines()
        {
            StringBuilder sb = new StringBuilder(3000);

            for (int i = 0; i < Activity.Document.LoadSaveController.Parcels.Count; i++)
            {
                XPAD.Survey.ParcelLine parcelLine = (XPAD.Survey.ParcelLine)Activity.Document.LoadSaveController.Parcels[i];
                if (parcelLine.ParcelType == XPAD.Survey.ParcelType.PARCEL_LINE)
                {
                    if (parcelLine.Vertices.Count > 1)
                    {
                        // A named parcel line is preceded by a 02 record carrying its name.
                        if (parcelLine.ParcelName.Length > 0)
                        {
                            sb.Append("02$");
                            sb.Append(parcelLine.ParcelName);
                            sb.Append("$");
                            AddRiassuntoLine(sb.ToString());
                            sb.Length = 0;
                        }

                        // The line record starts with the total vertex count, followed by each
                        // vertex's unique export name.
                        sb.Append("25$");

                        sb.Append(parcelLine.Vertices.Count.ToString());
                        sb.Append("$");

                        int count1 = 1;

                        for (int j = 0; j < parcelLine.Vertices.Count; j++)
                        {
                            // Once a record has been emitted and the builder emptied, the next
                            // vertex starts a continuation record with code 27.
                            if (sb.Length == 0)
                                sb.Append("27");

                            XPAD.Survey.ParcelLineVertex parcelLineVertex = (XPAD.Survey.ParcelLineVertex)parcelLine.Vertices[j];

                            string vertexName = Activity.ResolveUniqueName(parcelLineVertex.VertexName, "");

                            sb.Append(vertexName);
                            sb.Append('$');

                            // count1 starts at 1 and is never reset, so the first record closes
                            // after 250 vertices, when count1 reaches 251. Any later record closes
                            // only at the last vertex. For example, 300 vertices give 250 names,
                            // then 50 more in a 27 record. Each closed record ends with the line
                            // type, or "CONTINUOUS" when none is set.
                            count1 += 1;
                            if (count1 == 251 || j == parcelLine.Vertices.Count - 1)
                            {
                                if (parcelLine.ColorLinetype.Length == 0)
                                    sb.Append("CONTINUOUS$");
                                else
                                    sb.Append(parcelLine.ColorLinetype + "$");

                                AddRiassuntoLine(sb.ToString());

                                sb.Length = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes a description fit one '$'-separated field. Carriage returns and line feeds become
        /// underscores, and an underscore is prefixed when StringToInt's found flag comes back
        /// false.
        /// </summary>
        private string FormatDescription(string description)
        {
            bool found = false;
            // The replacement runs before Trim, so a trailing line break becomes "_" and is kept.
            // For example, "muro\n" becomes "muro_".
            description = description.Replace(MIRITIA.Core.Common.CR, "_");
            description = description.Replace(string.Concat((char)0x0A), "_");
            description = description.Trim();
            MIRITIA.Core.Common.StringToInt(description, out found);
            if (!found)
                description = "_" + description;
            return description;
        }
    }
}
