/*
 * Runs a photo alignment behind a waiting dialog once the user confirms, then reports the
 * resulting alignment quality, and also sets up the adapter that lists field books.
 * HandleDialogButton starts the task only on a Yes answer, passing AlignPhotos as the work and
 * ShowQualityResult as the completion callback, so the quality message appears after the work
 * ends. ShowQualityResult reads the Quality property at that point, so it depends on the work
 * having set it.
 */
using System;
using System.Timers;


using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

using MIRITIA;
using MIRITIA.Monitor;
using MIRITIA.Core;


using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;

using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {


        /// <summary>
        /// Picks the message by the success flag first, then by the Quality value; each quality
        /// case builds its body from two page titles separated by Common.CRCR, followed by two more
        /// joined by a string-table entry.
        /// </summary>
        private void ShowQualityResult(bool success)
        {
            if (success)
            {
                AlignmentQuality alignment = this.Quality;
                // Only GOOD, POOR and BAD are handled here; any other value falls through the
                // switch and shows no message at all.
                switch (alignment)
                {
                    case AlignmentQuality.GOOD:
                        Messages.MessageInformationOK(this.SurveyActivity, this.SurveyActivity.PageTitles[ResourceIds.GetInt(184111)], this.SurveyActivity.PageTitles[ResourceIds.GetInt(184123)] + Common.CRCR + this.SurveyActivity.PageTitles[ResourceIds.GetInt(184135)] + StringTable.GetString2(435) + this.SurveyActivity.PageTitles[ResourceIds.GetInt(184147)]);
                        break;
                    case AlignmentQuality.POOR:
                        Messages.MessageInformationOK(this.SurveyActivity, this.SurveyActivity.PageTitles[ResourceIds.GetInt(184151)], this.SurveyActivity.PageTitles[ResourceIds.GetInt(184163)] + Common.CRCR + this.SurveyActivity.PageTitles[ResourceIds.GetInt(184175)] + StringTable.GetString2(435) + this.SurveyActivity.PageTitles[ResourceIds.GetInt(184187)]);
                        break;
                    case AlignmentQuality.BAD:
                        Messages.MessageInformationOK(this.SurveyActivity, this.SurveyActivity.PageTitles[ResourceIds.GetInt(184191)], this.SurveyActivity.PageTitles[ResourceIds.GetInt(184203)] + Common.CRCR + this.SurveyActivity.PageTitles[ResourceIds.GetInt(184215)] + StringTable.GetString2(435) + this.SurveyActivity.PageTitles[ResourceIds.GetInt(184227)]);
                        break;
                }
            }
            else
            {
                // A failed run shows a warning with its own title and text instead of a quality
                // report, whatever Quality holds.
                Messages.MessageWarningOK(this.SurveyActivity, this.SurveyActivity.PageTitles[ResourceIds.GetInt(184231)], this.SurveyActivity.PageTitles[ResourceIds.GetInt(184235)]);
            }
        }

        private void HandleDialogButton(Messages.DialogButton button)
        {
            // Any other button does nothing, so no alignment runs and no message is shown.
            if (button == Messages.DialogButton.Yes)
            {
                // Both the array size and the index come from ResourceIds, and that slot is filled
                // with an empty string before the arguments go to Execute.
                Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(184251)];
                args[ResourceIds.GetInt(184255)] = "";
                new MIRITIA.Dialogs.WaitingDialogTask(this.SurveyActivity, this.SurveyActivity.PageTitles[ResourceIds.GetInt(184243)], this.SurveyActivity.PageTitles[ResourceIds.GetInt(184247)], new MIRITIA.Dialogs.WaitingDialogTaskMainProc(AlignPhotos), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(ShowQualityResult)).Execute(args);
            }
        }
    }

    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        public partial class FieldBooksAdapter : AdvanceListViewAdapter
        {
            private JobSurveyDataActivity Activity;
            private EntityCollection Books;
            private CommandLineInvoker Document;

            public FieldBooksAdapter(JobSurveyDataActivity activity, EntityCollection objects, ListView listView) : base(activity, activity, listView, objects, ResourceIds.GetInt(184899), ResourceIds.GetInt(184903))
            {
                this.Activity = activity;
                this.Books = objects;
                // The document comes from the app's main activity rather than from the activity
                // passed in, so MainActivity.AppActivity must already be set when the adapter is
                // constructed.
                this.Document = MainActivity.AppActivity.Document;
            }
        }
    }
}
