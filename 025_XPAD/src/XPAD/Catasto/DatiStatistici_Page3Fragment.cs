/*
 * Shows a page with the mean elevation, the mean east coordinate, an update type and a note. The
 * constructor loads the type codes and labels through CatastoUtils.LoadTipi. It then seeds the
 * fields from saved statistical data, or otherwise builds a default note from the GPS instrument's
 * brand and model. OnCreateView calls FillData to push the fields into the widgets, and OnPause
 * calls SaveData to pull them back. A button fills the east field with the mean X of qualifying
 * survey points.
 */
using Resources2 = Surveying;
using System.Collections;
using Android.Content;
using MIRITIA.Components.UI;
using System;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Runtime;

namespace XPAD.Catasto
{
    public class DatiStatistici_Page3Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        internal DatiStatisticiActivity ParentActivity;
        /// <summary>
        /// Type codes, parallel by position to TipiLabel; CodTipoAgg indexes this list with the
        /// combo position.
        /// </summary>
        private ArrayList TipiCodici;
        private ArrayList TipiLabel;
        internal PanelDistanceInput QuotaInput;
        internal PanelDistanceInput EstInput;
        private Button buttonEstMedia;
        internal PanelComboInput TypeCombo;
        internal PanelTextInput NoteInput;
        private double QuotaMedia;
        private double EstMedia;
        private int TipoAgg;
        private string Nota = "";
        public DatiStatistici_Page3Fragment() { }

        public DatiStatistici_Page3Fragment(DatiStatisticiActivity activity)
        {
            ParentActivity = activity;
            TipiCodici = new ArrayList();
            TipiLabel = new ArrayList();
            CatastoUtils.LoadTipi(activity, TipiCodici, TipiLabel);

            if (activity.Document.ParametriCollaudo.DatiStatistici.IsSaved)
            {
                // Saved means are read as double, so any fractional part of the stored value is kept
                // on reload.
                QuotaMedia = (double)activity.Document.ParametriCollaudo.DatiStatistici.QuotaMedia;
                EstMedia = (double)activity.Document.ParametriCollaudo.DatiStatistici.EstMedia;
                // The type is restored by matching the saved long label against TipiLabel; a label
                // that is not found gives -1.
                TipoAgg = TipiLabel.IndexOf((object)activity.Document.ParametriCollaudo.DatiStatistici.TipoAggLong);
                Nota = activity.Document.ParametriCollaudo.DatiStatistici.Nota;
            }
            else
            {
                string sInsBrand = "";
                string sInsModel = "";
                // With no GPS connected the brand and model stay empty, so the default note is
                // only the two string-table pieces joined.
                if (MainActivity.AppActivity.Gps != null)
                {
                    XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(MainActivity.AppActivity.Gps.GPSProfile.IDInstrument, out sInsBrand, out sInsModel);
                }
                Nota = Resources2.StringTable.GetString2(17948) + sInsBrand + Resources2.StringTable.GetString2(435) + sInsModel;
            }
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resources2.ResourceIds.GetInt(119610), container, Resources2.ResourceIds.GetInt(119614) != 0);

            QuotaInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resources2.ResourceIds.GetInt(119618));
            EstInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resources2.ResourceIds.GetInt(119622));
            buttonEstMedia = view.FindViewById<Android.Widget.Button>(Resources2.ResourceIds.GetInt(119626));
            TypeCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resources2.ResourceIds.GetInt(119630));
            NoteInput = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resources2.ResourceIds.GetInt(119634));

            // Both distance inputs use the document's distance format, so the values are shown and
            // read in the units the document uses. Their decimal digits come from the resource
            // table.
            QuotaInput.EditComponent.DecDigits = Resources2.ResourceIds.GetInt(119638);
            QuotaInput.EditComponent.DistanceType = ParentActivity.Document.LineStore.DistanceUnits2.DistanceFormat;

            EstInput.EditComponent.DecDigits = Resources2.ResourceIds.GetInt(119642);
            EstInput.EditComponent.DistanceType = ParentActivity.Document.LineStore.DistanceUnits2.DistanceFormat;

            buttonEstMedia.Click += buttonEstMedia_Click;


            FillData();
            return view;
        }
        public override void OnPause()
        {
            base.OnPause();
            SaveData();
        }

        private void SaveData()
        {
            // Reads the numeric values back from the inputs, not their text, so FillData restores
            // them through the same Value property.
            QuotaMedia = QuotaInput.EditComponent.Value;
            EstMedia = EstInput.EditComponent.Value;
            TipoAgg = TypeCombo.ComboComponent.SelectedItemPosition;
            Nota = ((TextView)NoteInput.EditComponent).Text;
        }
        public void FillData()
        {
            QuotaInput.EditComponent.Value = QuotaMedia;
            EstInput.EditComponent.Value = EstMedia;
            TypeCombo.ComboComponent.SetSpinner(TypeCombo.Caption, TipiLabel, TipoAgg);
            ((TextView)NoteInput.EditComponent).Text = Nota;
        }

        /// <summary>
        /// Sums the X coordinate of points whose name starts with a string-table prefix (IndexOf
        /// equal to 0) and that carry XYZ data, while counting them. The loop's start, its step and
        /// the counter's increment come from the resource table.
        /// </summary>
        private void buttonEstMedia_Click(object sender, System.EventArgs e)
        {
            double Value;
            int n;
            XPAD.Survey.TTopoPoint point;

            Value = Resources2.ResourceIds.GetDouble(119646);
            n = Resources2.ResourceIds.GetInt(119654);
            
            for (int i = Resources2.ResourceIds.GetInt(119658); i < ParentActivity.Document.ParametriCollaudo.TopoPoints.Count; i += Resources2.ResourceIds.GetInt(119666))
            {
                point = (XPAD.Survey.TTopoPoint)ParentActivity.Document.ParametriCollaudo.TopoPoints[i];
                if (point.PointName.IndexOf(Resources2.StringTable.GetString2(552)) == 0)
                {
                    if (point.XYZData == true)
                    {
                        Value += point.PointPosition.X;
                        n += Resources2.ResourceIds.GetInt(119662);
                    }
                }
            }

            // The mean is written only when the count is above the resource threshold. Otherwise
            // the east field keeps its current value.
            if (n > Resources2.ResourceIds.GetInt(119670))
                EstInput.EditComponent.Value = Value / n;
        }

        /// <summary>
        /// Returns the type code at the combo's selected position while its text is longer than the
        /// resource threshold; otherwise it returns an empty string.
        /// </summary>
        public string CodTipoAgg
        {
            get
            {
                if (TypeCombo.ComboComponent.Text.Length > Resources2.ResourceIds.GetInt(119678))
                    return (string)TipiCodici[TypeCombo.ComboComponent.SelectedItemPosition];
                else
                    return "";
            }
        }
    }
}
