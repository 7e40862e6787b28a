/*
 * Builds two settings pages as support-library fragments: one edits the open document's GPS
 * scanning settings, the other edits the XLive sharing and cloud-server options held by
 * MainActivity.AppActivity.XLiveManager. Each fragment inflates its layout in OnCreateView, takes
 * captions from the host SettingsActivity's string table and copies the current values into its
 * panels. SaveData copies the panels back, so it must run only after OnCreateView has looked up
 * the panels. When the scan radius changes and survey drawing data exists, the scan page asks the
 * user whether existing circles should take the new radius.
 */
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Telephony;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Cloud;
using MIRITIA.Collaborative;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Monitor;
using Surveying;
using XPADImpExp;

namespace XPAD.Settings
{

    /// <summary>
    /// Settings page for the scan area: whether it is drawn, its radius, the prefixes for
    /// scan-centre and target-centre names, and the scan control panel switch.
    /// </summary>
    public class SettingsPageScanFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        SettingsActivity MyActivity;
        MIRITIA.Components.UI.PanelLabelInput panelLabelInput2;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInput3;
        MIRITIA.Components.UI.PanelDistanceInput panelDistanceInput4;

        MIRITIA.Components.UI.PanelTextInput panelTextInputCenterName;
        MIRITIA.Components.UI.PanelTextInput panelTextInputTargetName;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInputControlPanel;
        /// <summary>
        /// Holds the radius that was stored before the latest SaveData. The dialog callback matches
        /// circles against this value, so it must not be updated between SaveData and the user's
        /// answer.
        /// </summary>
        private double CurrentScanRadiusSettingValue = 0;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, and this path
        /// leaves MyActivity unset until OnCreateView takes it from the host activity.
        /// </summary>
        public SettingsPageScanFragment()
        {

        }
        /// <summary>
        /// Used when the settings activity builds the page itself, so captions can be read from
        /// that activity before the view exists.
        /// </summary>
        public SettingsPageScanFragment(SettingsActivity ma)
        {
            MyActivity = ma;
        }
        /// <summary>
        /// Inflates the scan layout, looks up each panel, sets the captions, then loads the stored
        /// scanning values and the document's distance formatting into the panels.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.SettingsScanLayout, container, false);
            // After Android recreates the fragment, the field is null here, so the host activity
            // is used. This assumes the host is a SettingsActivity, because every caption below
            // reads MyActivity.Strings.
            if (MyActivity == null) MyActivity = Activity as SettingsActivity;



            MIRITIA.Components.UI.PanelLabelInput panelLabelInput2 = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.panelLabelInput2);
            panelLabelInput2.Caption = MyActivity.Strings[(int)XPAD.FieldName.CadNome];
            panelSwitchInput3 = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.panelSwitchInput3);
            panelDistanceInput4 = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.panelDistanceInput4);

            panelTextInputCenterName = (MIRITIA.Components.UI.PanelTextInput)view.FindViewById(Resource.Id.panelTextInputCenterName);
            panelTextInputTargetName = (MIRITIA.Components.UI.PanelTextInput)view.FindViewById(Resource.Id.panelTextInputTargetName);

            panelSwitchInputControlPanel = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.panelSwitchInputControlPanel);



            panelSwitchInput3.Caption = MyActivity.Strings[(int)XPAD.FieldName.CadRicerca];
            panelDistanceInput4.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingParametersRadius];

            panelTextInputCenterName.Caption = MyActivity.Strings[(int)XPAD.FieldName.ScanSettingPrefixScanCenterName];
            panelTextInputTargetName.Caption = MyActivity.Strings[(int)XPAD.FieldName.ScanSettingPrefixTargetCenterName];

            panelSwitchInputControlPanel.Caption = MyActivity.Strings[(int)XPAD.FieldName.ScanSettingsControlPanel];


            // The three edit fields are enabled only while the draw-scan-area switch is on. The
            // handler is attached before the stored switch state is loaded below, and it is the
            // only code here that changes their Enabled state.
            panelSwitchInput3.SwitchComponent.OnChangedValue += (s, e) => {
                panelDistanceInput4.EditComponent.Enabled = panelSwitchInput3.SwitchComponent.Checked;
                panelTextInputCenterName.EditComponent.Enabled = panelSwitchInput3.SwitchComponent.Checked;
                panelTextInputTargetName.EditComponent.Enabled = panelSwitchInput3.SwitchComponent.Checked;
            };
            panelSwitchInput3.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.DrawScanArea;
            panelDistanceInput4.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.ScanRadius;
            panelTextInputCenterName.EditComponent.Text = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.PrefixScanCenterName;
            panelTextInputTargetName.EditComponent.Text = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.PrefixTargetCenterName;

            panelSwitchInputControlPanel.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.ScanPanelControl;

            // The radius is shown in the document's distance unit, with the document's number of
            // decimal digits. The decimal setting is cast to int for the edit component.
            panelDistanceInput4.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            panelDistanceInput4.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            // Keeps the radius the page opened with; SaveData reads the stored value again before
            // comparing.
            CurrentScanRadiusSettingValue = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.ScanRadius;

            return view;
        }

        /// <summary>
        /// Writes every panel value back into the document's scanning settings and saves them to
        /// the document session. The radius-change check is made before any write, so the old
        /// radius is still available for it.
        /// </summary>
        public void SaveData()
        {

            // The radius is read from the settings again before they are overwritten. This keeps
            // the old value for onDialogButtonClick, which runs later when the user answers.
            CurrentScanRadiusSettingValue = MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.ScanRadius;
            // An exact double comparison. For example, stored 5.0 against entered 5.0 gives false,
            // and no dialog appears.
            bool ChangeRadius = CurrentScanRadiusSettingValue != panelDistanceInput4.EditComponent.Value;

            MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.DrawScanArea = panelSwitchInput3.SwitchComponent.Checked;
            MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.ScanRadius = panelDistanceInput4.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.PrefixScanCenterName = panelTextInputCenterName.EditComponent.Text;
            MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.PrefixTargetCenterName = panelTextInputTargetName.EditComponent.Text;
            MainActivity.AppActivity.Document.GpsSettings.ScanningSettings.ScanPanelControl = panelSwitchInputControlPanel.SwitchComponent.Checked;
            // All five fields are saved together in one call, whatever the outcome of the dialog
            // below.
            MainActivity.AppActivity.Document.GpsSettings.Save(MainActivity.AppActivity.Document.Session);


            if (ChangeRadius)
            {
                // Asks only when survey drawing data exists; with an empty collection there are no
                // circles to update.
                if (MainActivity.AppActivity.Document.PointCollections.SurveyDrawingData.Count > 0)
                {
                    // The dialog does not block. The answer arrives later in onDialogButtonClick,
                    // after the settings have already been saved.
                    Messages.MessageInformationYesNo(MyActivity, MyActivity.Strings[(int)XPAD.FieldName.SettingScanRadiusChanged], MyActivity.Strings[(int)XPAD.FieldName.SettingScanRadiusChangedConfirm] + Common.CRCR + MyActivity.Strings[(int)XPAD.FieldName.SettingScanRadiusChangedInformation], onDialogButtonClick);
                }
            }

        }
        /// <summary>
        /// On Yes, resizes the stored circles that still have the old radius. For example, with an
        /// old radius of 5.0 and a new one of 10.0, a circle of radius 5.0 becomes 10.0 and is
        /// saved, while a circle of 7.0 stays unchanged. Any other button leaves the drawing data
        /// as it is.
        /// </summary>
        private void onDialogButtonClick(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                foreach (CadEntity et in MainActivity.AppActivity.Document.PointCollections.SurveyDrawingData)
                {
                    // Only entities of the SDREF_GPSPROJ type are cast to CircleEntity; all other
                    // drawing entities are skipped.
                    if (et.EntityType() == Common.SDREF_GPSPROJ)
                    {
                        CircleEntity es = (CircleEntity)et;
                        // An exact match keeps circles that were drawn or edited with a different
                        // radius untouched.
                        if (es.Radius == CurrentScanRadiusSettingValue)
                        {
                            // Reads the panel again rather than the saved setting; both hold the
                            // same value unless the panel changed after SaveData.
                            es.Radius = panelDistanceInput4.EditComponent.Value;
                            es.Save(MainActivity.AppActivity.Document.Session);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Settings page for XLive: switches for sending and receiving topo points and user positions,
    /// local CSV export, and the choice of cloud server.
    /// </summary>
    public class SettingsPageXLiveFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        SettingsActivity MyActivity;
        MIRITIA.Components.UI.PanelLabelInput panelLabelInputXLiveTopoPoint;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInputXLIVE_Send_TopoPoint;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInputXLIVE_Received_TopoPoint;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInputXLIVE_Send_UserPosition;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInputXLIVE_Received_UserPosition;
        MIRITIA.Components.UI.PanelLabelInput panelLabelInputXLiveCloudService;
        MIRITIA.Components.UI.PanelSwitchInput panelSwitchInputXLiveExportLocalCSV;
        MIRITIA.Components.UI.PanelLabelInput panelLabelInputXLIVEReleaseExport;
        MIRITIA.Components.UI.PanelComboInput panelComboInputXLIVESelectCloudService;



        /// <summary>
        /// Needed so Android can recreate the fragment; MyActivity is then filled in by
        /// OnCreateView.
        /// </summary>
        public SettingsPageXLiveFragment()
        {

        }
        public SettingsPageXLiveFragment(SettingsActivity ma)
        {
            MyActivity = ma;
        }
        /// <summary>
        /// Inflates the XLive layout, looks up and captions each panel, loads the five switches
        /// from XLiveManager.Settings and fills the cloud-server combo.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.SettingsXLiveLayout, container, false);
            // As on the scan page, a recreated fragment takes its activity from the host, which
            // has to be a SettingsActivity.
            if (MyActivity == null) MyActivity = Activity as SettingsActivity;



            panelLabelInputXLiveTopoPoint = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panelLabelInputXLiveTopoPoint);
            panelSwitchInputXLIVE_Send_TopoPoint = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.panelSwitchInputXLIVE_Send_TopoPoint);
            panelSwitchInputXLIVE_Received_TopoPoint = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.panelSwitchInputXLIVE_Received_TopoPoint);
            panelSwitchInputXLIVE_Send_UserPosition = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.panelSwitchInputXLIVE_Send_UserPosition);
            panelSwitchInputXLIVE_Received_UserPosition = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.panelSwitchInputXLIVE_Received_UserPosition);
            panelLabelInputXLiveCloudService = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panelLabelInputXLiveCloudService);
            panelSwitchInputXLiveExportLocalCSV = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.panelSwitchInputXLiveExportLocalCSV);
            panelLabelInputXLIVEReleaseExport = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panelLabelInputXLIVEReleaseExport);
            panelComboInputXLIVESelectCloudService = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panelComboInputXLIVESelectCloudService);


            panelLabelInputXLiveTopoPoint.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveTopoPointTitle];
            panelSwitchInputXLIVE_Send_TopoPoint.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveTopoPointExport];
            panelSwitchInputXLIVE_Received_TopoPoint.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveTopoPointImport];
            panelSwitchInputXLIVE_Send_UserPosition.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveRoverPositionSend];
            panelSwitchInputXLIVE_Received_UserPosition.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveRoverPositionReceived];
            panelLabelInputXLiveCloudService.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveCloudServiceTitle];
            panelSwitchInputXLiveExportLocalCSV.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveLocalCSVExport];
            panelLabelInputXLIVEReleaseExport.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveLocalCSVRelease];
            panelComboInputXLIVESelectCloudService.Caption = MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveCloudServiceSelect];


            // Each switch mirrors one flag of the shared XLiveManager.Settings; nothing is written
            // back until SaveData.
            panelSwitchInputXLIVE_Send_TopoPoint.SwitchComponent.Checked = MainActivity.AppActivity.XLiveManager.Settings.Send_TopoPoint;
            panelSwitchInputXLIVE_Received_TopoPoint.SwitchComponent.Checked = MainActivity.AppActivity.XLiveManager.Settings.Receive_TopoPoint;
            panelSwitchInputXLiveExportLocalCSV.SwitchComponent.Checked = MainActivity.AppActivity.XLiveManager.Settings.Export_TopoPoint;
            panelSwitchInputXLIVE_Send_UserPosition.SwitchComponent.Checked = MainActivity.AppActivity.XLiveManager.Settings.Send_UserPos;
            panelSwitchInputXLIVE_Received_UserPosition.SwitchComponent.Checked = MainActivity.AppActivity.XLiveManager.Settings.Receive_UserPos;



            int sel = 0;
            // The combo lists a "not selected" entry at index 0 and then each available server
            // title, in the order AvailableCloudServer returns them.
            List<CloudServer> al = CloudService.AvailableCloudServer();
            //***ComboInput
            ArrayList pp = new ArrayList();
            pp.Add(MyActivity.Strings[(int)XPAD.FieldName.SettingXLiveCloudNotSelected]);
            foreach (CloudServer a in al)
            {
                pp.Add(a.Title);
            }
            // The stored server is matched by title string. For example, with servers A and B and
            // a stored value of "B", the result is index 2 because of the leading entry.
            sel = pp.IndexOf(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
            // A stored name that is no longer in the list, or that is empty, gives -1. It falls
            // back to the "not selected" entry at index 0.
            if (sel < 0)
            {
                sel = 0;
            }
            panelComboInputXLIVESelectCloudService.ComboComponent.SetSpinner(panelComboInputXLIVESelectCloudService.Caption, pp, sel);
            return view;
        }

        /// <summary>
        /// Copies the switch states and the combo's current text back into XLiveManager.Settings.
        /// No save or persistence call is made here.
        /// </summary>
        public void SaveData()
        {

            MainActivity.AppActivity.XLiveManager.Settings.Receive_TopoPoint = panelSwitchInputXLIVE_Received_TopoPoint.SwitchComponent.Checked;
            MainActivity.AppActivity.XLiveManager.Settings.Send_TopoPoint = panelSwitchInputXLIVE_Send_TopoPoint.SwitchComponent.Checked;
            MainActivity.AppActivity.XLiveManager.Settings.Send_UserPos = panelSwitchInputXLIVE_Send_UserPosition.SwitchComponent.Checked;
            MainActivity.AppActivity.XLiveManager.Settings.Receive_UserPos = panelSwitchInputXLIVE_Received_UserPosition.SwitchComponent.Checked;
            MainActivity.AppActivity.XLiveManager.Settings.Export_TopoPoint = panelSwitchInputXLiveExportLocalCSV.SwitchComponent.Checked;
            // The server is stored as the combo's text. OnCreateView later matches this text
            // against the list by title, so a title that changes between runs falls back to index
            // 0.
            MainActivity.AppActivity.XLiveManager.Settings.CloudServer = panelComboInputXLIVESelectCloudService.ComboComponent.Text;
        }

    }
}
