using Android.App;
using Android.Widget;
using MIRITIA.Collaborative;

namespace XPAD.Survey
{
    /// <summary>
    /// The captured state of the work that the GPS survey screen hands to RunOnUiThread.
    /// </summary>
    public partial class GPSSurvey
    {
        /// <summary>The logging progress: the status text follows the progress bar.</summary>
        class ProgressDisplay
        {
            public short progress;
            public GPSSurvey survey;

            public void UpdateProgressText()
            {
                survey.UpdateStatusText();
            }
        }

        /// <summary>A message shown as a toast.</summary>
        class ShowMessageClosure
        {
            public string text;

            public void ShowToast()
            {
                Toast.MakeText(Application.Context, text, ToastLength.Short).Show();
            }
        }

        /// <summary>A chat message: it sounds the notification when another user sent it.</summary>
        class MessageAlert
        {
            public Collaborative_TextMessage message;
            public GPSSurvey survey;

            public void PlayAlertIfOtherUser()
            {
                if (message.UserID != survey.Collaboration.UserID)
                {
                    Android.Net.Uri notification = Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification);
                    Android.Media.RingtoneManager.GetRingtone(survey, notification).Play();
                }
            }
        }
    }
}
