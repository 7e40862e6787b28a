using Android.Widget;
using Toast = MIRITIA.Core.Toast;

namespace XPAD
{
    /// <summary>
    /// The state objects that carry a message into work posted on the UI thread
    /// (OnGpsErrorMessage, ShowMessage).
    /// </summary>
    public partial class MainActivity
    {
        /// <summary>Applies the menu commands that the user has enabled or disabled (saved by the
        /// settings' menu commands page) to the menu manager just created.</summary>
        private void SetMenuCommandsEnabling()
        {
            MenuCommandsManager.Load(this);
        }

        internal class GpsStatusState
        {
            public string message;

            public void ShowToastMessage()
            {
                Toast.MakeText(global::Android.App.Application.Context, message, ToastLength.Long).Show();
            }
        }

        internal class ActivityWarningOkHelper
        {
            public string message;

            public void ShowWarningOkWithActivity()
            {
                MIRITIA.Messages.MessageWarningOK(AppActivity, APP_NAME, message);
            }
        }
    }
}
