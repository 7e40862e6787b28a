/*
 * Lets the user pick a still picture size from a list passed in by the caller, and returns that
 * choice. OnCreate reads the available sizes, the current index and a wizard flag from the intent
 * extras. Without the size list it finishes at once with Canceled. The apply button returns the
 * selected index under PARAM_STILLSIZE and the switch state under PARAM_CAMERAWIZARD, the same
 * keys the caller sends.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Survey
{
    [Activity(Label = "CameraDeviceSetup")]
    public class CameraDeviceSetup : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        const int iBarToolBackButton = 0;
        const int iBarToolApplyButton = 1;

        /// <summary>
        /// Extra keys shared with the calling activity, used both for the input and for the
        /// returned result.
        /// </summary>
        public const string PARAM_STILLSIZE = "_stillSize";
        public const string PARAM_AVAILABLESTILLSIZE = "_availableStillSize";
        public const string PARAM_CAMERAWIZARD = "_cameraWizard";

        private PanelLabelInput m_PanelResolution;
        private PanelComboInput m_PanelCameraSize;

        private PanelSwitchInput m_PanelCameraWizard;

        private Surveying.CommandLineInvoker m_SurveyInformation;

        private string[] m_AvailableStillSize;
        /// <summary>
        /// An index into m_AvailableStillSize, not a size value; it defaults to 0 when the extra is
        /// absent.
        /// </summary>
        private int m_iStillSize;

        private bool m_bCameraWizard;

        string[] lstrResources;

        public CameraDeviceSetup()
            : base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            lstrResources = LanguageManager.LoadStrings(Resource.Array.CameraDeviceSetupToolBarMenu);
            SetContentView(Resource.Layout.CameraDeviceSetup);
            m_AvailableStillSize = this.Intent.GetStringArrayExtra(PARAM_AVAILABLESTILLSIZE);
            m_iStillSize = this.Intent.GetIntExtra(PARAM_STILLSIZE, 0);
            m_bCameraWizard = this.Intent.GetBooleanExtra(PARAM_CAMERAWIZARD, false);

            // init needs the size list to fill the spinner, so a missing extra ends the activity
            // instead.
            if (m_AvailableStillSize != null)
            {
                init();
            }
            else
            {
                this.SetResult(Result.Canceled);
                this.Finish();
            }
        }

        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            switch (position)
            {
                // Back returns Canceled with no result data.
                case 0:
                    this.SetResult(Result.Canceled);
                    this.Finish();
                    break;

                // Apply returns the spinner position, an index into the passed list; for example,
                // choosing the third entry returns 2.
                case 1:
                    Intent returnIntent = new Intent();
                    returnIntent.PutExtra(PARAM_STILLSIZE, m_PanelCameraSize.ComboComponent.SelectedItemPosition);
                    returnIntent.PutExtra(PARAM_CAMERAWIZARD, m_PanelCameraWizard.SwitchComponent.Checked);
                    this.SetResult(Result.Ok, returnIntent);
                    this.Finish();
                    break;

                // Other positions, including the third button, do nothing here.
                default:
                    break;
            }
        }

        private void init()
        {
            m_SurveyInformation = MainActivity.AppActivity.Document;
            AppBar.Title = lstrResources[0];
            BottomBar.AddButton(Resource.Drawable.back);
            BottomBar.AddButton(Resource.Drawable.apply);
            BottomBar.AddButton(Resource.Drawable.help);
            BottomBar.RegisterBarListener(this);

            m_PanelResolution = (PanelLabelInput)FindViewById(Resource.Id.m_PanelResolution);
            m_PanelCameraSize = (PanelComboInput)FindViewById(Resource.Id.m_PanelCameraSize);
            m_PanelCameraWizard = (PanelSwitchInput)FindViewById(Resource.Id.m_PanelCameraWizard);
            // The wizard panel is hidden but still filled in, and its switch state is still
            // returned on apply.
            m_PanelCameraWizard.Visibility = ViewStates.Invisible;

            m_PanelResolution.Caption = lstrResources[2];
            m_PanelCameraSize.Caption = lstrResources[3];
            m_PanelCameraWizard.Caption = lstrResources[4];
            // Preselects the m_iStillSize entry of the list passed in the intent.
            m_PanelCameraSize.ComboComponent.SetSpinner(m_PanelCameraSize.Caption, m_AvailableStillSize, m_iStillSize);
            // The switch starts from the document's PicPoints.CameraWizard value, not from the
            // PARAM_CAMERAWIZARD extra.
            m_PanelCameraWizard.SwitchComponent.Checked = m_SurveyInformation.LineStore.PicPoints.CameraWizard;
        }
    }
}
