/*
 * Builds a settings page for the GPS survey options held on MainActivity.AppActivity.Document and
 * writes the user's edits back to that document. OnCreateView inflates the layout, sets captions
 * from the activity's Strings table and fills the combos, integer edits and switches from
 * GpsSettings and DocumentSettings. It then calls the three ItemSelected handlers directly, so the
 * dependent inputs are shown or hidden to match the loaded values. The handlers keep doing this as
 * the user changes a combo; the automatic-mode handler also reloads the shared value panels from
 * the document. SaveData reads every widget back, saves both settings objects to the document
 * session and copies NumericCodes to PanelCodesInput. SaveData dereferences the panel fields, so
 * it needs OnCreateView to have run first.
 */
using MIRITIA.Components.UI;
using MIRITIA.XDoButton;
using XPAD.Survey;
using Surveying;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Android.Media;

using Android.Support.V4.App;

namespace XPAD.Settings
{
    public class SettingsPageGPSSurvFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout, assigned in OnCreateView and returned to the fragment
        /// manager.
        /// </summary>
        public View view = null;

        /// <summary>
        /// Supplies the Strings table for every caption. It is set either by the second constructor
        /// or, if still null, from the hosting activity in OnCreateView.
        /// </summary>
        SettingsActivity m_activity = null;
        MIRITIA.Components.UI.PanelComboInput m_pancInputMeasurementManual;
        /// <summary>
        /// Despite its name, this edit is bound to GpsSettings.SecsOnPoint. It is visible only
        /// while the manual-measurement combo is at position 1.
        /// </summary>
        MIRITIA.Components.UI.PanelUpDownIntegerInput m_pancInputNumericCodes;
        MIRITIA.Components.UI.PanelComboInput m_pancInputMeasurementAutomatic;
        /// <summary>
        /// One distance panel serves three automatic modes: EveryDist2D (position 1), EveryDist3D
        /// (position 2) and MaxAntennaMov (stop and go). Its caption and value are swapped by
        /// ComboMeasurementAutomatic_ItemSelected.
        /// </summary>
        MIRITIA.Components.UI.PanelDistanceInput m_pancInputAditemEveryDist;
        /// <summary>
        /// One integer panel serves EveryTime (position 0) and StopTime (stop and go). It is hidden
        /// for the two distance modes.
        /// </summary>
        MIRITIA.Components.UI.PanelUpDownIntegerInput m_pancInputIntervalTime;
        MIRITIA.Components.UI.PanelComboInput m_pancInputPPMeasurementManual;
        MIRITIA.Components.UI.PanelUpDownIntegerInput m_pancInputPPIntervalTime;
        MIRITIA.Components.UI.PanelSwitchInput m_pancInputSwitchGISAttributeLine;
        MIRITIA.Components.UI.PanelSwitchInput m_pancInputSwitchAuto2PointLine;
        MIRITIA.Components.UI.PanelSwitchInput m_pancInputSwitchGISAttributeLineInterval;
        
        /// <summary>
        /// Android re-creates fragments through a public parameterless constructor; m_activity then
        /// stays null until OnCreateView resolves it.
        /// </summary>
        public SettingsPageGPSSurvFragment() : base()
        {
        }

        public SettingsPageGPSSurvFragment(SettingsActivity ma)
        {
            m_activity = ma;
        }

        /// <summary>
        /// OnCreateView reads m_activity for every caption. When the parameterless constructor was
        /// used, m_activity is taken from the hosting SettingsActivity.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (m_activity == null) m_activity = Activity as SettingsActivity;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.settingsGPSSurv, container, false);
            var la = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panelInput1);
            la.Caption = m_activity.Strings[143];
            la = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.panelInput2);
            la.Caption = m_activity.Strings[872];
            la = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.panelInput03);
            la.Caption = m_activity.Strings[873];
            la = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.panelInputTitleCodes);
            la.Caption = m_activity.Strings[874];

            // This two-entry list is shared by the manual and the post-processing combos.
            string[] strings = { m_activity.Strings[64], m_activity.Strings[65] };
            // A lower bound of 0 is set, and the edit is told to check it. The value is later
            // narrowed to short for SecsOnPoint.
            m_pancInputNumericCodes = (MIRITIA.Components.UI.PanelUpDownIntegerInput)view.FindViewById(Resource.Id.panelInputAcceptDefaultCode);
            m_pancInputNumericCodes.Caption = m_activity.Strings[871];
            (m_pancInputNumericCodes.EditComponent as IntegerEdit).MinValue = 0;
            (m_pancInputNumericCodes.EditComponent as IntegerEdit).CheckMinValue = true;

            m_pancInputAditemEveryDist = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.panelInput04);
            m_pancInputIntervalTime = (MIRITIA.Components.UI.PanelUpDownIntegerInput)view.FindViewById(Resource.Id.panelInput05);

            int seleccion;
            // Manual mode maps to combo position 1 and non-manual to 0. SaveData reverses this at
            // the matching step, so the two must stay in step with the order of the strings array.
            if (MainActivity.AppActivity.Document.GpsSettings.SurveyManualMode) seleccion = 1; else seleccion = 0;
            m_pancInputMeasurementManual = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelInputMeasurementManual);
            m_pancInputMeasurementManual.Caption = m_activity.Strings[875];
            m_pancInputMeasurementManual.ComboComponent.SetDialogStyle(ResourceIds.GetInt(123646));
            // The handler is attached before SetSpinner sets the initial selection. The explicit
            // handler calls near the end of this method make the visible state correct either way.
            m_pancInputMeasurementManual.ComboComponent.ItemSelected += ComboMeasurementManual_ItemSelected;
            m_pancInputMeasurementManual.ComboComponent.SetSpinner(m_pancInputMeasurementManual.Caption, strings, seleccion);

            string[] strings2 = { m_activity.Strings[876], m_activity.Strings[877], m_activity.Strings[878],
                m_activity.Strings[879] };
            
            // AutoMode maps to a position: EveryTime to 0, EveryDistance2D to 1, EveryDistance3D
            // to 2, and any other value to 3. For example, sam_EveryDistance3D selects position 2,
            // and SaveData turns position 2 back into sam_EveryDistance3D.
            if (MainActivity.AppActivity.Document.GpsSettings.AutoMode == TSurveyAutoMode.sam_EveryTime) seleccion = 0;
            else if (MainActivity.AppActivity.Document.GpsSettings.AutoMode == TSurveyAutoMode.sam_EveryDistance2D) seleccion = 1;
            else if (MainActivity.AppActivity.Document.GpsSettings.AutoMode == TSurveyAutoMode.sam_EveryDistance3D) seleccion = 2;
            else seleccion = 3;
            m_pancInputMeasurementAutomatic = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelInputMeasurementAutomatic);
            m_pancInputMeasurementAutomatic.Caption = m_activity.Strings[880];
            m_pancInputMeasurementAutomatic.ComboComponent.SetDialogStyle(ResourceIds.GetInt(123722));
            m_pancInputMeasurementAutomatic.ComboComponent.ItemSelected += ComboMeasurementAutomatic_ItemSelected;
            m_pancInputMeasurementAutomatic.ComboComponent.SetSpinner(m_pancInputMeasurementAutomatic.Caption, strings2, seleccion);
            
            m_pancInputPPIntervalTime = (MIRITIA.Components.UI.PanelUpDownIntegerInput)view.FindViewById(Resource.Id.panelInput06);
            m_pancInputPPIntervalTime.Caption = m_activity.Strings[881];

            if (MainActivity.AppActivity.Document.GpsSettings.SurveyPPManualMode) seleccion = 1; else seleccion = 0;
            m_pancInputPPMeasurementManual = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelInput07);
            m_pancInputPPMeasurementManual.Caption = m_activity.Strings[882];
            m_pancInputPPMeasurementManual.ComboComponent.SetDialogStyle(ResourceIds.GetInt(123750));
            m_pancInputPPMeasurementManual.ComboComponent.ItemSelected += ComboPPMeasurementManual_ItemSelected;
            m_pancInputPPMeasurementManual.ComboComponent.SetSpinner(m_pancInputPPMeasurementManual.Caption, strings, seleccion);

            m_pancInputSwitchGISAttributeLine = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.switchInputGISAttributeLine);
            m_pancInputSwitchGISAttributeLine.Caption = m_activity.Strings[883];
            m_pancInputSwitchAuto2PointLine = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.switchInputAuto2PointLine);
            m_pancInputSwitchAuto2PointLine.Caption = m_activity.Strings[884];
            m_pancInputSwitchGISAttributeLineInterval = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.switchInputGISAttributeLineInterval);
            m_pancInputSwitchGISAttributeLineInterval.Caption = m_activity.Strings[876];

            // With the feature active, the interval switch and the separator of the auto two-point
            // switch are hidden. The switch's Checked state is still loaded below and saved by
            // SaveData.
            if (LicenseManager.IsFeatureTen())
            {
                m_pancInputSwitchGISAttributeLineInterval.Visibility = ViewStates.Gone;
                m_pancInputSwitchAuto2PointLine.Separator_Visibility = ViewStates.Gone;
            }
            else
            {
                m_pancInputSwitchGISAttributeLineInterval.Visibility = ViewStates.Visible;
            }
            
            // The handlers are called with null sender and args, which is fine because they read
            // only SelectedItemPosition. They must run after the SetSpinner calls so they see the
            // loaded selections.
            ComboMeasurementManual_ItemSelected(null, null);
            m_pancInputNumericCodes.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.SecsOnPoint;
            // This call loads the value for the current mode into the shared distance and interval
            // panels. For stop and go it fills both panels with MaxAntennaMov and StopTime.
            ComboMeasurementAutomatic_ItemSelected(null, null);
            ComboPPMeasurementManual_ItemSelected(null, null);
            m_pancInputPPIntervalTime.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.SecsOnPointPP;
            m_pancInputSwitchGISAttributeLine.SwitchComponent.Checked = MainActivity.AppActivity.Document.DocumentSettings.PanelCodesInputInfo.NumericCodes;
            m_pancInputSwitchAuto2PointLine.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.MeasureAfterQuickCode;
            m_pancInputSwitchGISAttributeLineInterval.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.GISAttributeLineAllPoints;

            return view;
        }

        /// <summary>
        /// Writes all widget values into the document settings and then persists them. Hidden
        /// panels are still read, so a hidden SecsOnPoint or SecsOnPointPP value is saved
        /// unchanged.
        /// </summary>
        public void SaveData()
        {
            MainActivity.AppActivity.Document.GpsSettings.SurveyManualMode = (m_pancInputMeasurementManual.ComboComponent.SelectedItemPosition == 1);
            // The integer value is cast to short for SecsOnPoint.
            MainActivity.AppActivity.Document.GpsSettings.SecsOnPoint = (short)m_pancInputNumericCodes.EditComponent.Value;
            
            if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 0) MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_EveryTime;
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 1) MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_EveryDistance2D;
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 2) MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_EveryDistance3D;
            else MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_StopAndGo;
            
            // Only the value field that belongs to the selected mode is written. For example, at
            // position 1 the distance panel goes into EveryDist2D, and EveryDist3D, EveryTime,
            // MaxAntennaMov and StopTime keep their stored values.
            if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 0)
            {
                MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_EveryTime;
                MainActivity.AppActivity.Document.GpsSettings.EveryTime = m_pancInputIntervalTime.EditComponent.Value;
            }
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 1)
            {
                MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_EveryDistance2D;
                MainActivity.AppActivity.Document.GpsSettings.EveryDist2D = (float)m_pancInputAditemEveryDist.EditComponent.Value;
            }
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 2)
            {
                MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_EveryDistance3D;
                MainActivity.AppActivity.Document.GpsSettings.EveryDist3D = (float)m_pancInputAditemEveryDist.EditComponent.Value;
            }
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 3)
            {
                MainActivity.AppActivity.Document.GpsSettings.AutoMode = TSurveyAutoMode.sam_StopAndGo;
                // Stop and go uses both shared panels: the distance panel feeds MaxAntennaMov and
                // the interval panel feeds StopTime.
                MainActivity.AppActivity.Document.GpsSettings.MaxAntennaMov = (float)m_pancInputAditemEveryDist.EditComponent.Value;
                MainActivity.AppActivity.Document.GpsSettings.StopTime = m_pancInputIntervalTime.EditComponent.Value;
            }

            // Same position mapping as the manual combo: position 1 means post-processing manual
            // mode.
            MainActivity.AppActivity.Document.GpsSettings.SurveyPPManualMode = (m_pancInputPPMeasurementManual.ComboComponent.SelectedItemPosition == 1);
            MainActivity.AppActivity.Document.GpsSettings.SecsOnPointPP = (short)m_pancInputPPIntervalTime.EditComponent.Value;
            MainActivity.AppActivity.Document.DocumentSettings.PanelCodesInputInfo.NumericCodes = m_pancInputSwitchGISAttributeLine.SwitchComponent.Checked;
            MainActivity.AppActivity.Document.GpsSettings.MeasureAfterQuickCode = m_pancInputSwitchAuto2PointLine.SwitchComponent.Checked;
            MainActivity.AppActivity.Document.GpsSettings.GISAttributeLineAllPoints = m_pancInputSwitchGISAttributeLineInterval.SwitchComponent.Checked;
            
            // Both settings objects are saved to the same document session. NumericCodes lives in
            // DocumentSettings, so that object must be saved as well as GpsSettings.
            MainActivity.AppActivity.Document.GpsSettings.Save(MainActivity.AppActivity.Document.Session);
            MainActivity.AppActivity.Document.DocumentSettings.Save(MainActivity.AppActivity.Document.Session);
            // Copies the saved NumericCodes value to the static PanelCodesInput.NumericCodes.
            PanelCodesInput.NumericCodes =MainActivity.AppActivity.Document.DocumentSettings.PanelCodesInputInfo.NumericCodes;
        }

        /// <summary>
        /// Shows the inputs that the chosen automatic mode uses and reloads them from the document.
        /// A value typed for one mode is replaced by the stored value if the user switches to
        /// another mode that shares the panel before saving.
        /// </summary>
        void ComboMeasurementAutomatic_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 0) //Every time
            {
                m_pancInputAditemEveryDist.Visibility = Android.Views.ViewStates.Gone;
                // The caption index itself is looked up through ResourceIds before indexing
                // Strings.
                m_pancInputIntervalTime.Caption = m_activity.Strings[ResourceIds.GetInt(123866)];
                m_pancInputIntervalTime.Visibility = Android.Views.ViewStates.Visible;
                // EveryTime is cast to int to fit the integer panel.
                m_pancInputIntervalTime.EditComponent.Value = (int)MainActivity.AppActivity.Document.GpsSettings.EveryTime;
            }
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 1) //Every 2D distance
            {
                m_pancInputAditemEveryDist.Visibility = Android.Views.ViewStates.Visible;
                // The stored EveryDist2D is reloaded on every selection of this mode.
                m_pancInputAditemEveryDist.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.EveryDist2D;
                m_pancInputAditemEveryDist.Caption = m_activity.Strings[ResourceIds.GetInt(123882)];
                m_pancInputIntervalTime.Visibility = Android.Views.ViewStates.Gone;
            }
            else if (m_pancInputMeasurementAutomatic.ComboComponent.SelectedItemPosition == 2) //Every 3D distance
            {
                m_pancInputAditemEveryDist.Visibility = Android.Views.ViewStates.Visible;
                m_pancInputAditemEveryDist.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.EveryDist3D;
                m_pancInputAditemEveryDist.Caption = m_activity.Strings[ResourceIds.GetInt(123898)];
                m_pancInputIntervalTime.Visibility = Android.Views.ViewStates.Gone;
            }
            else //Stop and go
            {
                // Stop and go is the fallback for any position other than 0 to 2.
                m_pancInputAditemEveryDist.Visibility = Android.Views.ViewStates.Visible;
                m_pancInputAditemEveryDist.Caption = m_activity.Strings[ResourceIds.GetInt(123910)];
                m_pancInputAditemEveryDist.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.MaxAntennaMov;
                m_pancInputIntervalTime.Visibility = Android.Views.ViewStates.Visible;
                m_pancInputIntervalTime.Caption = m_activity.Strings[ResourceIds.GetInt(123918)];
                m_pancInputIntervalTime.EditComponent.Value = (int)MainActivity.AppActivity.Document.GpsSettings.StopTime;
            }
        }
        /// <summary>
        /// Position 0 hides the SecsOnPoint edit and any other position shows it. Only visibility
        /// changes here; the value is left as it is.
        /// </summary>
        void ComboMeasurementManual_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (m_pancInputMeasurementManual.ComboComponent.SelectedItemPosition == 0)
            {
                m_pancInputNumericCodes.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                m_pancInputNumericCodes.Visibility = Android.Views.ViewStates.Visible;
            }
        }
        /// <summary>
        /// Position 0 hides the SecsOnPointPP edit and any other position shows it, mirroring the
        /// manual combo handler.
        /// </summary>
        void ComboPPMeasurementManual_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (m_pancInputPPMeasurementManual.ComboComponent.SelectedItemPosition == 0)
            {
                m_pancInputPPIntervalTime.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                m_pancInputPPIntervalTime.Visibility = Android.Views.ViewStates.Visible;
            }
        }
    }
}
