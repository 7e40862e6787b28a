using MIRITIA;
using MIRITIA.Core;

namespace XPAD
{
    // The state objects that carry an activity or a message into work posted on the UI thread
    // (MonitorCheckTPSSetup, ShowBrandModelNote).
    public partial class MainActivity
    {
        internal class TpsSetupCallbackState
        {
            public Android.App.Activity activity;
            public MainActivity mainActivity;

            /// <summary>Asks, on the given activity, whether to run the station setup, as
            /// EnsureTPSSetupDone warns; the answer goes to OnStationSetupDialogResult.</summary>
            public void ShowWarningYesNo()
            {
                Messages.MessageWarningYesNo(activity, mainActivity.languageStrings[3], mainActivity.languageStrings[10],
                    new Messages.MessageProc(mainActivity.OnStationSetupDialogResult));
            }
        }

        /// <summary>A collaborative message received: the notice icon of the app bar is shown.</summary>
        internal class CollaborativeMessageHelper
        {
            public MIRITIA.Collaborative.Collaborative_TextMessage message;
            public MainActivity mainActivity;

            public void UpdateUserImage()
            {
                mainActivity.ShowNotifyIcon();
            }
        }

        internal class BrandModelNoteState
        {
            public string detail;
            public string message;
            public MainActivity mainActivity;

            /// <summary>The GPS receiver's connection: the instrument sound and its model.</summary>
            public void PlaySoundAndShowToast()
            {
                Sound.PlaySound(mainActivity.LanguageFolder + Surveying.StringTable.GetString2(13159));
                ShowToast();
            }

            /// <summary>The total station's connection, with the base folder's sound.</summary>
            public void PlayAltSoundAndShowToast()
            {
                Sound.PlaySound(mainActivity.LanguageBaseFolder + Surveying.StringTable.GetString2(13159));
                ShowToast();
            }

            private void ShowToast()
            {
                Toast.MakeText(global::Android.App.Application.Context, message + " " + detail, Android.Widget.ToastLength.Long).Show();
            }
        }
    }
}
