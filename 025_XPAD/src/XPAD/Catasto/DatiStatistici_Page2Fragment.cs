/*
 * Shows a page where the user picks a province and a municipality and enters sheet and parcels
 * text, keeping those choices in fields so they survive the view being rebuilt. The constructor
 * seeds the fields from the document's saved statistical data, or falls back to the province in
 * the app settings. OnCreateView binds the widgets and calls FillData to push the fields into
 * them, and OnPause calls SaveData to pull the widget values back. Choosing a province reloads the
 * municipality lists through CatastoUtils.LoadComuni and re-selects the remembered municipality
 * name. CodComune and Comune then read the chosen entry from those lists by spinner position.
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
using Android.Text;

namespace XPAD.Catasto
{
    public class DatiStatistici_Page2Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        internal DatiStatisticiActivity ParentActivity;
        internal PanelComboInput ProvinceCombo;
        internal PanelComboInput MunicipalityCombo;
        internal PanelTextInput SheetInput;
        internal PanelTextInput ParcelsInput;
        /// <summary>
        /// Display names that are handed to the municipality spinner in FillData and in the
        /// province handler.
        /// </summary>
        private ArrayList ListaNomiComuni;
        /// <summary>
        /// Municipality codes that CodComune indexes by the spinner position, so this list must
        /// stay parallel to ListaComuni.
        /// </summary>
        private ArrayList ListaCodiciComuni;
        /// <summary>
        /// Municipality names used to find the remembered NomeComune and to read the chosen name in
        /// SaveData and Comune.
        /// </summary>
        private ArrayList ListaComuni;
        private int PosizioneProvincia;
        private string CodiceComune = "";
        private string NomeComune = "";
        private int PositioneComune = Resources2.ResourceIds.GetInt(119586);
        private string Foglio = "";
        private string Mappali = "";

        public DatiStatistici_Page2Fragment() { }
        public DatiStatistici_Page2Fragment(DatiStatisticiActivity activity)
        {
            CodiceComune = "";
            NomeComune = "";
            PositioneComune = Resources2.ResourceIds.GetInt(119590);
            Foglio = "";
            Mappali = "";

            ParentActivity = activity;

            // The saved province is looked up first. List IndexOf gives -1 when the name is
            // absent, and in that case the checks below move on to the fallbacks.
            if (activity.Document.ParametriCollaudo.DatiStatistici.IsSaved)
            {
                PosizioneProvincia = activity.Provinces.IndexOf((object)activity.Document.ParametriCollaudo.DatiStatistici.ProvinciaLavoro);
            }

            if (PosizioneProvincia < Resources2.ResourceIds.GetInt(119594))
            {
                // Second choice is the province stored in the app settings. If that is also not
                // found and the list is long enough, a fixed position from the resource table is
                // used.
                PosizioneProvincia = activity.Provinces.IndexOf((object)MainActivity.AppActivity.AppSettings.DatStatProvincia);
                if (PosizioneProvincia < Resources2.ResourceIds.GetInt(119598))
                {
                    if (activity.Provinces.Count > Resources2.ResourceIds.GetInt(119602))
                    {
                        PosizioneProvincia = Resources2.ResourceIds.GetInt(119606);
                    }
                }
            }

            // The remembered municipality, sheet and parcels are restored only from saved data;
            // otherwise they keep the empty strings set above.
            if (activity.Document.ParametriCollaudo.DatiStatistici.IsSaved)
            {
                CodiceComune = activity.Document.ParametriCollaudo.DatiStatistici.CodComune;
                NomeComune = activity.Document.ParametriCollaudo.DatiStatistici.Comune;

                Foglio = activity.Document.ParametriCollaudo.DatiStatistici.Foglio;
                Mappali = activity.Document.ParametriCollaudo.DatiStatistici.Mappali;
            }

            // The municipality lists start empty and are filled only in
            // ComboProvince_ItemSelected, so the municipality spinner has no items before a
            // province is selected.
            ListaCodiciComuni = new ArrayList();
            ListaComuni = new ArrayList();
            ListaNomiComuni = new ArrayList();
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Whether the inflated layout is attached to container depends on a resource value
            // being non-zero.
            view = inflater.Inflate(Resources2.ResourceIds.GetInt(119498), container, Resources2.ResourceIds.GetInt(119502) != 0);

            ProvinceCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resources2.ResourceIds.GetInt(119506));
            MunicipalityCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resources2.ResourceIds.GetInt(119510));
            SheetInput = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resources2.ResourceIds.GetInt(119514));
            ParcelsInput = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resources2.ResourceIds.GetInt(119518));

            // Only the province combo and the sheet field get handlers: the province drives the
            // municipality lists, and the sheet text is reformatted as it is typed.
            ProvinceCombo.ComboComponent.ItemSelected += ComboProvince_ItemSelected;
            SheetInput.EditComponent.SetLenght(Resources2.ResourceIds.GetInt(119522));
            ((TextView)SheetInput.EditComponent).AfterTextChanged += Edit_AfterTextChanged;
            ParcelsInput.EditComponent.SetLenght(Resources2.ResourceIds.GetInt(119526));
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
            PosizioneProvincia = ProvinceCombo.ComboComponent.SelectedItemPosition;
            Foglio = ((TextView)SheetInput.EditComponent).Text;
            Mappali = ((TextView)ParcelsInput.EditComponent).Text;
            // Indexes the name list with the spinner position; the remembered name is kept when
            // the municipality lists are not loaded or nothing is selected.
            int posComune = MunicipalityCombo.ComboComponent.SelectedItemPosition;
            if (posComune >= 0 && posComune < ListaComuni.Count && ((TextView)MunicipalityCombo.ComboComponent).Text.Length > 0)
                NomeComune = (string)ListaComuni[posComune];
            // The raw spinner position is stored even when it is out of range (Android reports -1
            // when nothing is selected), and FillData passes it back to the spinner unchanged.
            PositioneComune = posComune;
        }

        public void FillData()
        {
            ProvinceCombo.ComboComponent.SetSpinner(ProvinceCombo.Caption, ParentActivity.Provinces, PosizioneProvincia);
            // The municipality caption is a string-table prefix followed by the province text
            // currently shown.
            MunicipalityCombo.ComboComponent.SetSpinner(Resources2.StringTable.GetString2(17933) + ProvinceCombo.ComboComponent.Text, ListaNomiComuni, PositioneComune);
            ((TextView)SheetInput.EditComponent).Text = Foglio;
            ((TextView)ParcelsInput.EditComponent).Text = Mappali;
        }

        /// <summary>
        /// Runs when a province is selected. It maps the shown province text to its abbreviation,
        /// reloads the three parallel municipality lists for it, and points the municipality
        /// spinner at the remembered name.
        /// </summary>
        private void ComboProvince_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            string SiglaProvincia;
            SiglaProvincia = CatastoUtils.GetSiglaProvincia(ParentActivity, ProvinceCombo.ComboComponent.Text);

            CatastoUtils.LoadComuni(ParentActivity, SiglaProvincia, ListaCodiciComuni, ListaComuni, ListaNomiComuni);

            // Looking up by name rather than by the old position keeps the municipality correct
            // across province changes. A name missing from the new province gives -1.
            PositioneComune = ListaComuni.IndexOf((object)NomeComune);

            MunicipalityCombo.ComboComponent.SetSpinner(Resources2.StringTable.GetString2(17933) + ProvinceCombo.ComboComponent.Text, ListaNomiComuni, PositioneComune);

            // When the remembered municipality is not in the new province, the visible text is
            // cleared, so CodComune and Comune then return empty strings.
            if (PositioneComune < 0)
                ((TextView)MunicipalityCombo.ComboComponent).Text = "";
        }

        /// <summary>
        /// Rewrites the sheet text into a fixed-width padded form plus a trailing separator
        /// character. The handler detaches itself first because setting Text inside it would raise
        /// AfterTextChanged again and recurse. It reattaches at the end.
        /// </summary>
        private void Edit_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            ((TextView)SheetInput.EditComponent).AfterTextChanged -= Edit_AfterTextChanged;
            string s;
            s = ((TextView)SheetInput.EditComponent).Text;
            // Text no longer than the resource threshold is left as typed.
            if (s.Length > Resources2.ResourceIds.GetInt(119530))
            {
                string splitChar;
                // When a character near the end falls inside the resource-defined character range,
                // that character becomes the separator and is cut off the text. Otherwise a
                // separator from the string table is used.
                if (s[s.Length - Resources2.ResourceIds.GetInt(119534)] >= Resources2.ResourceIds.GetInt(119538) && s[s.Length - Resources2.ResourceIds.GetInt(119542)] <= Resources2.ResourceIds.GetInt(119546))
                {
                    splitChar = string.Concat((object)s[s.Length - Resources2.ResourceIds.GetInt(119550)]);
                    s = s.Substring(Resources2.ResourceIds.GetInt(119554), s.Length - Resources2.ResourceIds.GetInt(119558));
                }
                else
                {
                    splitChar = Resources2.StringTable.GetString2(467);
                }
                // Pads on the left with a resource-defined character, then cuts a fixed-length
                // piece, so inputs of different lengths come out the same width before the
                // separator is appended.
                s = s.PadLeft(Resources2.ResourceIds.GetInt(119562), (char)Resources2.ResourceIds.GetInt(119566));
                s = s.Substring(Resources2.ResourceIds.GetInt(119570), Resources2.ResourceIds.GetInt(119574)) + splitChar;
                ((TextView)SheetInput.EditComponent).Text = s;
            }

            ((TextView)SheetInput.EditComponent).AfterTextChanged += Edit_AfterTextChanged;
        }

        /// <summary>
        /// Returns the code at the spinner's selected position, but only while the municipality
        /// text is longer than the resource threshold; otherwise it returns an empty string.
        /// </summary>
        public string CodComune
        {
            get
            {
                if (MunicipalityCombo.ComboComponent.Text.Length > Resources2.ResourceIds.GetInt(119578))
                    return (string)ListaCodiciComuni[MunicipalityCombo.ComboComponent.SelectedItemPosition];
                else
                    return "";
            }
        }
        /// <summary>
        /// Same rule as CodComune, but it reads the name from ListaComuni at the selected position.
        /// </summary>
        public string Comune
        {
            get
            {
                if (MunicipalityCombo.ComboComponent.Text.Length > Resources2.ResourceIds.GetInt(119582))
                    return (string)ListaComuni[MunicipalityCombo.ComboComponent.SelectedItemPosition];
                else
                    return "";
            }
        }
    }
}
