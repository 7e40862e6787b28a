/*
 * Builds the first page of a statistics form for the current pratica: compilation date, protocol
 * number, technician, qualification, province and, only when the province is "ALTRO", registration
 * number, mail and fiscal code. The constructor seeds private fields from the saved DatiStatistici
 * when IsSaved is true, otherwise from app settings or empty strings. OnCreateView inflates the
 * layout, looks up the input panels, wires the province handler and calls FillData to copy the
 * fields into the widgets. OnPause calls UpdateData to read the widgets back into the fields, so a
 * later view re-creation shows the user's edits.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Settings;

namespace XPAD.Catasto
{
    public class DatiStatistici_Page1Fragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout; every input panel below is found inside it in OnCreateView.
        /// </summary>
        public View view;

        /// <summary>
        /// Hides Fragment.Activity with the typed owning activity, supplied only by the
        /// parameterized constructor and used for Provinces.
        /// </summary>
        internal new DatiStatisticiActivity Activity;

        internal PanelDateInput DateInput;

        internal PanelUpDownIntegerInput IntegerInput;

        internal PanelTextInput TechnicianInput;

        internal PanelComboInput QualificationInput;

        internal PanelComboInput ProvinceInput;

        internal PanelTextInput RegistrationNumberInput;

        internal PanelTextInput MailInput;

        internal PanelTextInput FiscalCodeInput;

        internal LinearLayout ForeignDetailsLayout;

        /// <summary>
        /// Localized qualification labels in fixed order; selectedQualifica is a position in this
        /// list and is also the spinner selection.
        /// </summary>
        ArrayList listaQualifica;

        /// <summary>
        /// These selected values outlive the view, which lets FillData restore them each time
        /// OnCreateView runs.
        /// </summary>
        DateTime selectedDate;

        int selectedProtocollo = 0;

        string selectedTecnico = "";
        int selectedQualifica = 118700;
        int selectedProvincia;
        string selectedIscrizione = "";
        string selectedMail = "";
        string selectedCodiceFiscale = "";

        public DatiStatistici_Page1Fragment() { }

        /// <summary>
        /// Each field is taken from the saved DatiStatistici when IsSaved is true, otherwise from
        /// AppSettings defaults or an empty string.
        /// </summary>
        public DatiStatistici_Page1Fragment(DatiStatisticiActivity activity)
        {
            selectedTecnico = "";
            selectedQualifica = 118704;
            selectedIscrizione = "";
            selectedMail = "";
            selectedCodiceFiscale = "";
            Activity = activity;
            listaQualifica = new ArrayList();
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_GEO"));
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_GEOLAUR"));
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_GEOLAUR_EXP"));
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_DOTTORE"));
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_PERITO"));
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_PERIT_AGRARIO"));
            listaQualifica.Add(Language._("CAT_DATISTAT_QUALIF_TECNICO_NONGEO"));

            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedDate = activity.Document.CurrentPratica.DatiStatistici.Date;
            else
                selectedDate = System.DateTime.Now;


            // A new form proposes the next protocol number, for example a stored DatStatProtocollo
            // that converts to 41 gives 42.
            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedProtocollo = activity.Document.CurrentPratica.DatiStatistici.Protocollo;
            else
                selectedProtocollo = Common.StringToInt(MainActivity.AppActivity.AppSettings.DatStatProtocollo) + 1;

            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedTecnico = activity.Document.CurrentPratica.DatiStatistici.Tecnico;
            else
                selectedTecnico = MainActivity.AppActivity.AppSettings.DatStatTecnico;


            // The qualification is stored as its label text, so IndexOf maps it back to a list
            // position; a label absent from the current list yields -1.
            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedQualifica = listaQualifica.IndexOf(activity.Document.CurrentPratica.DatiStatistici.Qualifica);
            else
                selectedQualifica = listaQualifica.IndexOf(MainActivity.AppActivity.AppSettings.DatStatQualifica);

            // An unmatched qualification falls back to the first entry.
            if (selectedQualifica < 0)
                selectedQualifica = 0;

            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedProvincia = activity.Provinces.IndexOf(activity.Document.CurrentPratica.DatiStatistici.Provincia);
            else
                selectedProvincia = activity.Provinces.IndexOf(MainActivity.AppActivity.AppSettings.DatStatProvincia);
            // An unmatched province becomes index 73 only when the list has more than 73 entries;
            // otherwise it stays negative.
            if (selectedProvincia < 0)
            {
                if (activity.Provinces.Count > 73)
                {
                    selectedProvincia = 73;
                }
            }

            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedIscrizione = activity.Document.CurrentPratica.DatiStatistici.NumeroIscrizioneAlbo;
            else
                selectedIscrizione = "";

            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedMail = activity.Document.CurrentPratica.DatiStatistici.Mail;
            else
                selectedMail = "";

            if (activity.Document.CurrentPratica.DatiStatistici.IsSaved)
                selectedCodiceFiscale = activity.Document.CurrentPratica.DatiStatistici.CodiceFiscale;
            else
                selectedCodiceFiscale = "";

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.datistat_fragment1, container, false);

            DateInput = view.FindViewById<PanelDateInput>(Resource.Id.DatiStat_DataCompilazione);

            IntegerInput = view.FindViewById<PanelUpDownIntegerInput>(Resource.Id.DatiStat_Protocollo);

            TechnicianInput = view.FindViewById<PanelTextInput>(Resource.Id.DatiStat_Compilatore);

            QualificationInput = view.FindViewById<PanelComboInput>(Resource.Id.DatiStat_Qualifica);

            ProvinceInput = view.FindViewById<PanelComboInput>(Resource.Id.DatiStat_Provincia);

            RegistrationNumberInput = view.FindViewById<PanelTextInput>(Resource.Id.DatiStat_Iscriz_Albo);

            MailInput = view.FindViewById<PanelTextInput>(Resource.Id.DatiStat_Mail);

            FiscalCodeInput = view.FindViewById<PanelTextInput>(Resource.Id.DatiStat_CodiceFiscale);
            // Letters typed into the fiscal code field are turned to upper case as they are
            // entered.
            FiscalCodeInput.EditComponent.SetFilters(new IInputFilter[] { new InputFilterAllCaps() });
            ForeignDetailsLayout = view.FindViewById<LinearLayout>(Resource.Id.DatistatIscrAlbo);


            // Shows the registration, mail and fiscal code block only while the selected province
            // reads "ALTRO", compared after ToUpper so case does not matter; FillData's SetSpinner
            // selection drives this visibility.
            ProvinceInput.ComboComponent.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
            {
                if (ProvinceInput.ComboComponent.Items[ProvinceInput.ComboComponent.SelectedItemPosition].ToUpper() == "ALTRO")
                {
                    ForeignDetailsLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    ForeignDetailsLayout.Visibility = ViewStates.Gone;
                }
            };

            ((IntegerEdit)IntegerInput.EditComponent).MinValue = 1;
            ((IntegerEdit)IntegerInput.EditComponent).CheckMinValue = true;

            // FillData must run after all FindViewById lookups above, since it writes into those
            // panels.
            FillData();
            return view;
        }


        public override void OnPause()
        {
            base.OnPause();
            // Captures the widget values into the fields before the view can be destroyed, so
            // returning to this page restores them.
            UpdateData();
        }

        void UpdateData()
        {
            // Spinner values are stored as positions, matching how the constructor and FillData
            // use them.
            selectedDate = DateInput.EditComponent.Date;
            selectedProtocollo = ((IntegerEdit)IntegerInput.EditComponent).Value;
            selectedTecnico = ((TextEdit)TechnicianInput.EditComponent).Text;
            selectedQualifica = QualificationInput.ComboComponent.SelectedItemPosition;
            selectedProvincia = ProvinceInput.ComboComponent.SelectedItemPosition;

            // The three extra fields are kept only for "ALTRO"; choosing any other province clears
            // them, so hidden text is not carried forward.
            if (ProvinceInput.ComboComponent.Items[ProvinceInput.ComboComponent.SelectedItemPosition].ToUpper() == "ALTRO")
            {
                selectedIscrizione = ((TextEdit)RegistrationNumberInput.EditComponent).Text;
                selectedMail = ((TextEdit)MailInput.EditComponent).Text;
                selectedCodiceFiscale = ((TextEdit)FiscalCodeInput.EditComponent).Text;
            }
            else
            {
                selectedIscrizione = "";
                selectedMail = "";
                selectedCodiceFiscale = "";
            }
        }

        /// <summary>
        /// Pushes the selected fields into the widgets; it needs the panels found in OnCreateView
        /// and the lists built in the constructor.
        /// </summary>
        public void FillData()
        {
            DateInput.EditComponent.Date = selectedDate;
            ((IntegerEdit)IntegerInput.EditComponent).Value = selectedProtocollo;
            ((TextEdit)TechnicianInput.EditComponent).Text = selectedTecnico;
            // SetSpinner receives the caption, the items and the index to preselect, which is how
            // a stored position becomes the visible choice.
            QualificationInput.ComboComponent.SetSpinner(QualificationInput.Caption, listaQualifica, selectedQualifica);
            ProvinceInput.ComboComponent.SetSpinner(ProvinceInput.Caption, Activity.Provinces, selectedProvincia);

            ((TextEdit)RegistrationNumberInput.EditComponent).Text = selectedIscrizione;
            ((TextEdit)MailInput.EditComponent).Text = selectedMail;
            ((TextEdit)FiscalCodeInput.EditComponent).Text = selectedCodiceFiscale;
        }

    }
}
