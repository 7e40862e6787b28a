using System.IO;
using Android.App;
using Android.OS;
using MIRITIA;
using MIRITIA.Components.UI;
using XPAD.Settings;

namespace XPAD.Report
{
    /// <summary>
    /// The report settings screen that the main settings page opens: the header text and the company
    /// logo's file name (TReportSettings) that the exporters and reports put at the top of a report.
    /// OK keeps them in the application settings; Cancel leaves them as they were.
    /// </summary>
    [Activity(Label = "ReportSettings")]
    public class ReportSettings : BaseActivity, ToolBar.IOnBarListener
    {
        const int BAR_BUTTON_CANCEL = 0;
        const int BAR_BUTTON_OK = 1;

        PanelTextInput txtHeader, txtLogo;
        internal string[] labels;

        public ReportSettings() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ReportSettings);

            // Texts: the title, then the captions of the header and of the logo file.
            labels = LanguageManager.LoadStrings("ReportSettings");
            AppBar.Title = labels[0];
            FindViewById<PanelLabelInput>(Resource.Id.TitleReportSettings).Caption = labels[0];

            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);

            TReportSettings settings = MainActivity.AppActivity.AppSettings.ReportSettings;
            txtHeader = FindViewById<PanelTextInput>(Resource.Id.edtHeader);
            txtHeader.Caption = labels[1];
            txtHeader.EditComponent.Text = settings.Header;
            txtLogo = FindViewById<PanelTextInput>(Resource.Id.edtLogoFile);
            txtLogo.Caption = labels[2];
            txtLogo.EditComponent.Text = settings.LogoFileName;
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender != BottomBar)
                return;
            if (position == BAR_BUTTON_OK)
            {
                TReportSettings settings = MainActivity.AppActivity.AppSettings.ReportSettings;
                settings.Header = txtHeader.EditComponent.Text;
                // The logo is kept by its base name, as TReportSettings stores it.
                settings.LogoFileName = Path.GetFileName(txtLogo.EditComponent.Text.Trim());
                MainActivity.AppActivity.AppSettings.SaveSettings();
                SetResult(Result.Ok);
                Finish();
            }
            else if (position == BAR_BUTTON_CANCEL)
            {
                SetResult(Result.Canceled);
                Finish();
            }
        }
    }
}
