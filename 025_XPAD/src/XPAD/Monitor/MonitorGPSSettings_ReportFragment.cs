/*
 * Shows one settings page with a combo for the report sending rate and a text field for the
 * address that receives the report. The starting values come from the host activity's
 * MonitorConfig GPS settings. They are loaded either by the constructor that takes the activity
 * or, when the parameterless constructor ran, by OnCreateView. OnPause copies the widget state
 * back into the private fields, so a later OnCreateView redraws the page through refresh with what
 * the user entered rather than the stored configuration.
 */
using System;
using System.Collections;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Monitor
{
    public class MonitorGPSSettings_ReportFragment : Fragment
    {
        #region variables
        public View view;
        private MonitorGPSSettingsActivity m_centralActivity;
        private ArrayList m_arrayList;
        internal PanelComboInput reportRateInput;
        internal PanelTextInput emailInput;
        private short m_sendReportRate;
        private string m_sendReportEmail;
        #endregion

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        public MonitorGPSSettings_ReportFragment()
        {

        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="activity"></param>
        public MonitorGPSSettings_ReportFragment(MonitorGPSSettingsActivity activity)
        {
            Init(activity);
        }

        private void Init(MonitorGPSSettingsActivity activity)
        {
            // Fills the list and initial values: from this constructor, or after the parameterless
            // constructor from OnCreateView with the host activity.
            m_centralActivity = activity;
            // The order of the three entries matters: each entry's index is the combo position
            // stored in m_sendReportRate and passed to SetSpinner.
            m_arrayList = new ArrayList();
            m_arrayList.Add(m_centralActivity.LocalizedStrings[ResourceIds.GetInt(319881)]);
            m_arrayList.Add(m_centralActivity.LocalizedStrings[ResourceIds.GetInt(319885)]);
            m_arrayList.Add(m_centralActivity.LocalizedStrings[ResourceIds.GetInt(319889)]);
            // The stored rate doubles as a combo position. For example, a value of 2 selects the
            // third entry of m_arrayList.
            m_sendReportRate = (short)m_centralActivity.MonitorConfig.GPSSettings.SendReportRate;
            m_sendReportEmail = m_centralActivity.MonitorConfig.GPSSettings.SendReportToEmail;
        }
        #endregion

        #region  OnPause
        /// <summary>
        /// restituisco il valore della vista prima della pausa
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            // Reads the combo position back as the rate, the inverse of passing m_sendReportRate
            // to SetSpinner in refresh.
            m_sendReportRate = (short)reportRateInput.ComboComponent.SelectedItemPosition;
            m_sendReportEmail = emailInput.EditComponent.Text;
        }
        #endregion

        #region  OnCreateView
        public override View OnCreateView(LayoutInflater inflater,ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Menu.ReportFragment, container, false);
            reportRateInput = view.FindViewById<PanelComboInput>(Resource.Id.ID_settings_email_report);
            emailInput = view.FindViewById<PanelTextInput>(Resource.Id.ID_settings_report_receiver);
            // This is true only after the parameterless constructor, for example when the fragment
            // is recreated. Activity must then be a MonitorGPSSettingsActivity, or the cast
            // throws.
            if (m_centralActivity == null)
                Init((MonitorGPSSettingsActivity)Activity);
            reportRateInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_email_report];
            emailInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_report_receiver]; 
            // The handler is attached to the combo of the newly inflated view, so each recreated
            // view gets its own subscription.
            reportRateInput.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(On_GPSSentReportItemSelected);
            refresh();
            return view;
        }
        #endregion
        #region refresh
        void refresh()
        {
            // The combo opens on position m_sendReportRate, which holds either the configured
            // value or the one OnPause saved.
            reportRateInput.ComboComponent.SetSpinner(reportRateInput.Caption, m_arrayList, m_sendReportRate);
            emailInput.EditComponent.Text = m_sendReportEmail;
        }
        #endregion

        #region On_GPSSentReportItemSelected
        private void On_GPSSentReportItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Position 0 shows the combo's separator and hides the email field while keeping its
            // space (Invisible, not Gone). Any other position does the reverse.
            if (e.Position == 0)
            {
                reportRateInput.Separator_Visibility = ViewStates.Visible;
                emailInput.Visibility = ViewStates.Invisible;
            }
            else
            {
                reportRateInput.Separator_Visibility = ViewStates.Invisible;
                emailInput.Visibility = ViewStates.Visible;
            }
        }
        #endregion


    }
}
