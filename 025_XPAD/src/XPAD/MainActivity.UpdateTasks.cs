/*
 * Two background update checks share one toolbar notify button on the activity. InstallCheckTask
 * runs the major-version check off the UI thread. In OnPostExecute it shows the button, first
 * creating it wired to ConfirmUpgrade and setting updateButtonIsMajorUpdate if no button exists
 * yet. DownloadNotifyTask's OnPostExecute does the same, but wires the button to OpenUpdateScreen.
 * A false result hides the button, except that the install check hides it only when it created the
 * button itself. Exceptions in the result handlers are caught: the download task logs them and the
 * install check ignores them.
 */
using System;
using System.Diagnostics;

using Android.Content;
using Android.App;
using Android.Support.V4.View;

using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Util;
using Android.Graphics;

using PelneDor = global::MIRITIA.Core;
using MIRITIAUpdate = global::MIRITIA.Update;
using MIRITIACollaborative = global::MIRITIA.Collaborative;

using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;

using HardwareSensors = Android.Hardware;

namespace XPAD
{
	public partial class MainActivity {

        // True when updateButton was created by the major-version check rather than the update task.
        private bool updateButtonIsMajorUpdate;

        private partial class DownloadNotifyTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// AsyncTask calls this on the UI thread after the background work, which is why the
            /// toolbar and button can be changed here.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                try
                {
                    Android.Util.Log.Debug(Surveying.StringTable.GetString2(13537), Surveying.StringTable.GetString2(13700));

                    // On false the button is hidden no matter which task created it, so a negative
                    // download result also hides a major-update button.
                    if (result == true)
                    {
                        // Both tasks share updateButton: whichever finishes first with true creates
                        // it and fixes its label and click handler, and the other only changes its
                        // visibility.
                        if (activity.updateButton == null)
                        {
                            activity.updateButton = activity.AppBar.AddNotifyButton(TalnoNo.Resource.Drawable.ic_notify_download, Resource.String.toolbr_update, SeparatorType.Before, Surveying.ResourceIds.GetInt(64912));
                            // The handler is attached only when the button is created, so a later
                            // true result keeps whatever handler the first creator attached.
                            activity.updateButton.Click += activity.OpenUpdateScreen;
                        }

                        activity.updateButton.Visibility = ViewStates.Visible;
                    }
                    else if (activity.updateButton != null)
                        activity.updateButton.Visibility = ViewStates.Gone;
                }
                catch (Exception E) { Log.Debug(Surveying.StringTable.GetString2(13537), Surveying.StringTable.GetString2(13763) + E.Message); }
            }
        }

        private class InstallCheckTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private MainActivity activity;

            /// <summary>
            /// Keeps the activity so OnPostExecute can reach its AppBar, updateButton and flag.
            /// </summary>
            public InstallCheckTask(MainActivity oAct) { activity = oAct;  }

            protected override void OnPreExecute() {}

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // preparar la cola de mensajes
                    if (Android.OS.Looper.MyLooper() == null)
                        Android.OS.Looper.Prepare();
                    // Any exception from the check turns into false, which hides the button only
                    // if this task created it.
                    return MIRITIAUpdate.AutoUpdate.CheckNewMajorVer();
                } 
                catch (Exception) { return false; }
            }

            protected override void OnPostExecute(bool result)
            {
                try
                {
                    // On false, a button made by the download task stays as it is, because the
                    // flag is still false for it.
                    if (result == true)
                    {
                        if (activity.updateButton == null)
                        {
                            activity.updateButton = activity.AppBar.AddNotifyButton(TalnoNo.Resource.Drawable.ic_notify_download, Resource.String.toolbr_MajorUpdate, SeparatorType.Before, Surveying.ResourceIds.GetInt(64936));
                            activity.updateButton.Click += activity.ConfirmUpgrade;
                            // This is the only place shown that sets the flag, and nothing shown
                            // clears it.
                            activity.updateButtonIsMajorUpdate = true;
                        }

                        activity.updateButton.Visibility = ViewStates.Visible;
                    }
                    else if (activity.updateButton != null && activity.updateButtonIsMajorUpdate)
                        activity.updateButton.Visibility = ViewStates.Gone;
                }
                catch (Exception) { }
            }
        }
    }
}
