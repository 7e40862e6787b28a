/*
 * Shows the TPS report settings: a combo that picks how often a report is sent, and an email field
 * that is hidden when the first option is selected. Values start from the host activity's
 * monitorSettings.TPSSettings and are kept in private fields. OnPause copies the widgets into
 * those fields, and OnCreateView writes the fields back into the widgets each time it rebuilds the
 * view.
 */
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA.Components.UI;
using System.Collections;

namespace XPAD.Monitor
{
    public class MonitorTPSSettings_ReportFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        /// <summary>
        /// Host activity that supplies localized strings and settings; it stays null until Init
        /// runs, which the parameterless constructor skips.
        /// </summary>
        MonitorTPSSettingsActivity _act;
        ArrayList SendReportRates;
        internal PanelComboInput reportRateInput;
        internal PanelTextInput emailInput;

        short sendReportRate;
        string sendReportToEmail;

        //CONSTRUCTOR
        public MonitorTPSSettings_ReportFragment()
        {

        }

        public MonitorTPSSettings_ReportFragment(MonitorTPSSettingsActivity activity)
        {
            Init(activity);
        }

        private void Init(MonitorTPSSettingsActivity activity)
        {
            _act = activity;            

            // The option order matters because the selected position is stored as the rate: index
            // 0 is the never option, 1 is daily and 2 is weekly.
            SendReportRates = new ArrayList();
            SendReportRates.Add(_act.localizedStrings[Resource.String.NeverString]);
            SendReportRates.Add(_act.localizedStrings[Resource.String.DailyString]);
            SendReportRates.Add(_act.localizedStrings[Resource.String.WeeklyString]);

            // SendReportRate becomes the spinner index, so it has to fall within 0..2; for
            // example, a stored 2 preselects the weekly entry.
            sendReportRate = (short)_act.monitorSettings.TPSSettings.SendReportRate;
            sendReportToEmail = _act.monitorSettings.TPSSettings.SendReportToEmail;
        }

        //EVENTI       
        public override void OnPause()
        {
            base.OnPause();

            // Saving here lets a view rebuilt by a later OnCreateView show the user's last edits
            // instead of the original settings.
            sendReportRate = (short)reportRateInput.ComboComponent.SelectedItemPosition;
            sendReportToEmail = ((TextView)emailInput.EditComponent).Text;
        }

        //METODI
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_MonitorTPS_SendReport, container, false);

            // After a system recreation the empty constructor ran, so take the host activity here.
            if (_act == null)
                Init((MonitorTPSSettingsActivity)Activity);

            reportRateInput = (PanelComboInput)view.FindViewById(Resource.Id.pComboSendReportRate);
            emailInput = (PanelTextInput)view.FindViewById(Resource.Id.pEmail);

            reportRateInput.Caption = _act.localizedStrings[Resource.String.SendReportToEmailString];
            emailInput.Caption = _act.localizedStrings[Resource.String.SendReportToString];

            reportRateInput.ComboComponent.ItemSelected += cb_ItemSelected;

            InitializeMasterData();

            return view;
        }

        private void InitializeMasterData()
        {
            reportRateInput.ComboComponent.SetSpinner(reportRateInput.Caption, SendReportRates, (int)sendReportRate);
            ((TextView)(emailInput.EditComponent)).Text = sendReportToEmail;
        }


        /// <summary>
        /// Position 0, the never option, hides both the email field and the combo's separator
        /// because no address is needed; any other position shows them again.
        /// </summary>
        void cb_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                reportRateInput.Separator_Visibility = ViewStates.Gone;
                emailInput.Visibility = ViewStates.Gone;
            }
            else
            {
                reportRateInput.Separator_Visibility = ViewStates.Visible;
                emailInput.Visibility = ViewStates.Visible;
            }
        }

    }
}
