/*
 * Collects the first page of the DAT export settings: protocol, export data type and two switches.
 * Values move between the controls and fields on the host ExportDATActivity. OnCreateView fills
 * the controls from the host through FillData, and OnPause copies them back through Save, so the
 * host holds the state while the view is destroyed and rebuilt. Choosing the DOCFA type in the
 * combo opens JobSurveyDataActivity in fieldbook mode for a result.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using Android.Content;

using Android.Hardware;
using Android.Locations;
using Java.Lang;

using MIRITIA.Core;
using MIRITIA.Components.UI;

namespace XPAD.Catasto
{
    public class ExportDAT_Page1Fragment : Fragment   
  {
        /// <summary>
        /// Combo entries. The selected position is cast straight to ExportDAT.DataType in Save and
        /// in the selection handler, so this order must match that enum's values.
        /// </summary>
        private string[] typeDataList = new string[] {
            "Partita nuova",
            "Variazione DOCFA"
        };
        public View view;

        internal ExportDATActivity HostActivity;

        internal PanelLabelInput LabelInput;
        internal PanelTextInput ProtocolInput;
        internal PanelComboInput ComboInput;
        internal PanelSwitchInput FirstSwitchInput;
        internal PanelSwitchInput SecondSwitchInput;
        internal TextView CountLabel;
        
        /// <summary>
        /// Android recreates fragments through this constructor, which leaves HostActivity null
        /// until OnCreateView sets it from Activity.
        /// </summary>
        public ExportDAT_Page1Fragment()
        {
        }
        public ExportDAT_Page1Fragment(ExportDATActivity activity)
        {
            this.HostActivity = activity;
            // When the statistics are saved, the subject becomes the two-digit year offset
            // followed by the protocol. For example, year 2023 with protocol "456" gives "23456".
            if (this.HostActivity.Document.mTabellaMappe.DatiStatistici.IsSaved)
            {
                this.HostActivity.ShareSubject = (this.HostActivity.Document.mTabellaMappe.DatiStatistici.Date.Year - 2000).ToString() +
                                            this.HostActivity.Document.mTabellaMappe.DatiStatistici.Protocollo;
            }
            // Each construction resets the data type to NEW, whatever was chosen before.
            this.HostActivity.TempListState = Catasto.ExportDAT.DataType.NEW;
        }
         
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (HostActivity == null)
                HostActivity = (ExportDATActivity)Activity;
            view = inflater.Inflate(Resource.Layout.surveyUtilityCatastoExportDATPage1, container, false);

            LabelInput = view.FindViewById<PanelLabelInput>(Resource.Id.panelLabelInput_caption);
            ProtocolInput = view.FindViewById<PanelTextInput>(Resource.Id.panelTextInput_protocollo);
            ComboInput = view.FindViewById<PanelComboInput>(Resource.Id.panelComboInput_dataType);
            FirstSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_block_current);
            SecondSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_auto_fill);
            CountLabel = view.FindViewById<TextView>(Resource.Id.textView_n_topo);            

            // The protocol field is editable, and Save reads its text back into ShareSubject.
            ProtocolInput.EditComponent.Enabled = true;

            ComboInput.ComboComponent.ItemSelected += PanelComboInput_dataType_ItemSelected;

            FillData();
            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Saving on pause lets FillData restore the same values when the view is recreated.
            Save();
        }

        private void Save()
        {
            HostActivity.ShareSubject = ProtocolInput.EditComponent.Text;
            HostActivity.IsSpecialProvince = FirstSwitchInput.SwitchComponent.Checked;
            HostActivity.IsPendingExport = SecondSwitchInput.SwitchComponent.Checked;
            HostActivity.TempListState = (Catasto.ExportDAT.DataType)ComboInput.ComboComponent.SelectedItemPosition;
        }

        public void FillData()
        {
            LabelInput.Caption = HostActivity.PageTitles[Catasto.Translations.oftsBtn_ExportDAT];
            ProtocolInput.EditComponent.Text = HostActivity.ShareSubject;
            FirstSwitchInput.SwitchComponent.Checked = HostActivity.IsSpecialProvince;
            SecondSwitchInput.SwitchComponent.Checked = HostActivity.IsPendingExport;
            // The handler is detached while the spinner is filled and reattached afterwards.
            // Filling the list and preselecting the stored type is not meant to count as a user
            // choice, which could start the DOCFA activity.
            ComboInput.ComboComponent.ItemSelected -= PanelComboInput_dataType_ItemSelected;
            ComboInput.ComboComponent.SetSpinner(ComboInput.Caption,
                typeDataList, (int)HostActivity.TempListState );
            ComboInput.ComboComponent.ItemSelected += PanelComboInput_dataType_ItemSelected;
            // The installation count appears only for DOCFA with a non-null, non-empty
            // SelectedMeasures. Otherwise the label keeps whatever visibility it already has.
            if (HostActivity.TempListState == Catasto.ExportDAT.DataType.DOCFA)
            {
                if (HostActivity.SelectedMeasures != null)
                {
                    if (HostActivity.SelectedMeasures.Count > 0)
                    {
                        CountLabel.Text = "Installazioni: " + HostActivity.SelectedMeasures.Count.ToString();
                        CountLabel.Visibility = ViewStates.Visible;
                    }
                }
            }

        }

        private void PanelComboInput_dataType_ItemSelected(object sender,
            Android.Widget.AdapterView.ItemSelectedEventArgs args)
        {
            // The count label is hidden on every selection. It is shown again only by FillData.
            CountLabel.Visibility = ViewStates.Gone;

            HostActivity.TempListState = (Catasto.ExportDAT.DataType)args.Position;
            if (HostActivity.TempListState == Catasto.ExportDAT.DataType.DOCFA)
            {
                Intent intent = new Intent(HostActivity, typeof(XPAD.Survey.JobSurveyDataActivity));
                intent.PutExtra(XPAD.Survey.JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)XPAD.Survey.JobSurveyDataType.JOB_SURVEY_DATATYPE_FIELDBOOK);
                // The result goes to the host activity, tagged with this request code, and not to
                // this fragment.
                HostActivity.StartActivityForResult(intent, ExportDATActivity.CALLING_ACTIVITY_PAGE1_FRAGMENT);
            }
        }

    }
}
