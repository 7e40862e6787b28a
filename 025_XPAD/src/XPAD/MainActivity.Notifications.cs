/*
 * Supplies the main screen's tab pager adapter, a background update check, and the activity's
 * notices to the user. The adapter turns a tab position into one of nine page slots, either
 * through the activity's pageIds table or, in GPS-base mode, by sending tab 2 to slot 3. Each slot
 * builds its MainPageFragment lazily and stores it on the activity, so later calls reuse it. The
 * update task runs AutoUpdate.CheckUpdate on a worker thread and turns any exception into false.
 * The remaining methods show warning dialogs, toasts, audio prompts and the app-bar notify icon,
 * and StartGpsWaitingTask wraps a GPS reconnect in a cancellable waiting dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA;
using XPAD.SmartPole;
using Surveying;
using Toast = MIRITIA.Core.Toast;

namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Pager adapter whose tab titles come from a string array and whose fragments are cached
        /// in MainActivity properties, so a fragment outlives any one adapter and is reused
        /// whenever the pager asks for the same slot again.
        /// </summary>
        public class TabPageMainAdapter : FragmentStatePagerAdapter, TitleProvider
        {
            private Android.Support.V4.App.FragmentManager fragmentManager;
            /// <summary>
            /// Typed back-reference used for the fragment caches, the menu item lists, pageIds and
            /// the job state.
            /// </summary>
            private MainActivity mainActivity;
            /// <summary>
            /// Tab titles; the length of this array is the tab count the pager sees.
            /// </summary>
            private string[] pages;
            /// <summary>
            /// Selects the position mapping in GetItem: true uses the fixed GPS-base mapping, false
            /// looks positions up in pageIds.
            /// </summary>
            private bool isGpsBase;

            /// <summary>
            /// Casts the activity to MainActivity, so passing any other Activity type throws
            /// InvalidCastException here; GPS-base mode starts off.
            /// </summary>
            public TabPageMainAdapter(Android.Support.V4.App.FragmentManager fm, Android.App.Activity mainActivity, string[] data) : base(fm)
            {
                fragmentManager = fm;
                this.mainActivity = (MainActivity)mainActivity;
                pages = data;
                isGpsBase = false;
            }

            /// <summary>
            /// Same as the other constructor, but lets the caller start in GPS-base mode.
            /// </summary>
            public TabPageMainAdapter(Android.Support.V4.App.FragmentManager fm, Android.App.Activity mainActivity, bool IsGPSBase, string[] data) : base(fm)
            {
                fragmentManager = fm;
                this.mainActivity = (MainActivity)mainActivity;
                pages = data;
                isGpsBase = IsGPSBase;
            }

            /// <summary>
            /// Maps the tab position to a slot and returns that slot's cached fragment, building it
            /// first when the activity's property is null. Slots outside 0 to 8 fall to default and
            /// return null.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                // save the appropriate reference depending on position

                if (isGpsBase)
                {
                    // In GPS-base mode only tab 2 is remapped, to slot 3; tabs 0, 1 and any
                    // position above 2 use their own number as the slot. For example, tab 2 yields
                    // the fragment built from mainMenuItems.
                    if (position == 2)
                    {
                        position = 3;
                    }
                }
                else
                {
                    // Otherwise the visible tab index is translated through pageIds, so tab order
                    // can differ from slot order: if pageIds[1] were 4, tab 1 would show the
                    // fragment built from settingsMenuItems. A position past the end of pageIds
                    // throws IndexOutOfRangeException.
                    position = this.mainActivity.pageIds[position];
                }
                switch (position)
                {
                    case 0:
                        // Recreated when missing or when it was built while the job was in
                        // another state (open or closed) than now.
                        if (this.mainActivity.JobsFragment == null || this.mainActivity.JobsFragment.OpenedDocument != this.mainActivity.Document.IsJobOpen)
                        {
                            // Unlike the other slots, this one always passes true as the last
                            // argument instead of the job's open state.
                            this.mainActivity.JobsFragment = new MainPageFragment(this.mainActivity, this.mainActivity.mainPageItems, true);
                        }
                        fragment = this.mainActivity.JobsFragment;
                        break;
                    case 1:
                        // The remaining slots are built here only while their property is null, so
                        // a later change of job state does not rebuild them and they keep the
                        // IsJobOpen value they were created with.
                        if (this.mainActivity.GpsFragment == null)
                        {
                            this.mainActivity.GpsFragment = new MainPageFragment(this.mainActivity, this.mainActivity.documentPageItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.GpsFragment;
                        break;
                    case 2:
                        if (this.mainActivity.GpsTpsFragment == null)
                        {
                            this.mainActivity.GpsTpsFragment = new MainPageFragment(this.mainActivity, this.mainActivity.toolsPageItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.GpsTpsFragment;
                        break;
                    case 3:
                        if (this.mainActivity.ChartFragment == null)
                        {
                            this.mainActivity.ChartFragment = new MainPageFragment(this.mainActivity, this.mainActivity.mainMenuItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.ChartFragment;
                        break;
                    case 4:
                        if (this.mainActivity.FileFragment == null)
                        {
                            this.mainActivity.FileFragment = new MainPageFragment(this.mainActivity, this.mainActivity.settingsMenuItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.FileFragment;
                        break;
                    case 5:
                        if (this.mainActivity.LicensedFragment == null)
                        {
                            this.mainActivity.LicensedFragment = new MainPageFragment(this.mainActivity, this.mainActivity.extraMenuItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.LicensedFragment;
                        break;
                    case 6:
                        if (this.mainActivity.AlarmsFragment == null)
                        {
                            this.mainActivity.AlarmsFragment = new MainPageFragment(this.mainActivity, this.mainActivity.navigationMenuItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.AlarmsFragment;
                        break;
                    case 7:
                        if (this.mainActivity.GpsSurveyFragment == null)
                        {
                            this.mainActivity.GpsSurveyFragment = new MainPageFragment(this.mainActivity, this.mainActivity.secondaryMenuItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.GpsSurveyFragment;
                        break;
                    case 8:
                        if (this.mainActivity.CoordinatesFragment == null)
                        {
                            this.mainActivity.CoordinatesFragment = new MainPageFragment(this.mainActivity, this.mainActivity.extraPageItems, this.mainActivity.Document.IsJobOpen);
                        }
                        fragment = this.mainActivity.CoordinatesFragment;
                        break;
                    default:
                        break;
                }
                return fragment;
            }

            /// <summary>
            /// Returning PositionNone for every item makes the pager drop its pages on
            /// NotifyDataSetChanged and call GetItem again, which is how slot 0 gets rebuilt after
            /// the job opens or closes.
            /// </summary>
            public override int GetItemPosition(Java.Lang.Object p0)
            {
                return Android.Support.V4.View.PagerAdapter.PositionNone;
            }

            /// <summary>
            /// Replaces the titles and the GPS-base flag at once. NotifyDataSetChanged is called
            /// only when forceUpdate is true; without it, the pager keeps showing its current pages
            /// until some later notification.
            /// </summary>
            public void Update(string[] pages, bool GPSBase, bool forceUpdate)
            {
                this.pages = pages;
                isGpsBase = GPSBase;
                if (forceUpdate)
                {
                    this.NotifyDataSetChanged();
                }
            }
            public override int Count => pages.Length;
            /// <summary>
            /// The modulus wraps the position into the title range, so with three titles position 4
            /// gives title 1. Titles are upper-cased with the current culture.
            /// </summary>
            public string GetTitle(int position) => pages[position % +pages.Length].ToUpper();
            /// <summary>
            /// Every tab reports itself as visible.
            /// </summary>
            public bool IsVisible(int position) => true;
        }

        /* #############################
 * Search for update
 * #############################
 */

        private partial class DownloadNotifyTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private MainActivity activity;
            /// <summary>
            /// Logs the check request and stores the activity.
            /// </summary>
            public DownloadNotifyTask(MainActivity mainActivity)
            {
                int result = Android.Util.Log.Debug("XPAD", "CheckForUpdate");
                activity = mainActivity;
            }
            protected override void OnPreExecute()
            {

            }
            /// <summary>
            /// Runs on the AsyncTask worker thread. It returns CheckUpdate's result, or false when
            /// that call throws, so a failed check looks the same as a false result to whatever
            /// reads the outcome.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // Looper.Prepare throws if the thread already has a Looper, so it is called
                    // only when MyLooper is null. Pooled worker threads can keep a Looper from an
                    // earlier run.
                    if (Android.OS.Looper.MyLooper() == null)
                        Android.OS.Looper.Prepare();

                    int j = Android.Util.Log.Debug("XPAD", "Start Background task");

                    return MIRITIA.Update.AutoUpdate.CheckUpdate();
                }
                catch (System.Exception e)
                {
                    Android.Util.Log.Debug("XPAD", "Erro no download update: " + e.Message);
                    return false;
                }
            }
        }

        #region Notification Files

        /// <summary>
        /// Modal warning built from two language strings joined by Common.CRCR, with the app name
        /// as its title. The manual variant below uses strings 51 and 52 the same way, and
        /// ShowSingleWarning uses one string.
        /// </summary>
        private void WarnMonitorToleranceInvalid()
        {
            Messages.MessageWarningOK(this, APP_NAME, languageStrings[1] + Common.CRCR + languageStrings[2]);
        }

        private void WarnManualMonitorToleranceInvalid()
        {
            Messages.MessageWarningOK(this, APP_NAME, languageStrings[51] + Common.CRCR + languageStrings[52]);
        }

        private void ShowSingleWarning()
        {
            Messages.MessageWarningOK(this, APP_NAME, languageStrings[49]);
        }

        #endregion

        #region Notification Task

        /// <summary>
        /// Each Announce method that has a sound plays a prompt file from a language folder, named
        /// by a StringTable entry. Each then shows a long toast whose text is picked from
        /// languageStrings by an index from ResourceIds. Here the toast is tied to the application
        /// context rather than to the activity.
        /// </summary>
        private void AnnounceGpsDisconnected()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13159));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64656)], ToastLength.Long).Show();
        }

        private void AnnounceTpsDisconnected()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13159));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64664)], ToastLength.Long).Show();
        }

        private void AnnounceGpsReconnecting()
        {
            // Reconnecting shows only the toast, with no sound.
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64672)], ToastLength.Long).Show();
        }

        private void AnnounceGpsConfigurationError()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13182));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64680)], ToastLength.Long).Show();
        }

        /// <summary>
        /// The prompt comes from LanguageBaseFolder here, as it does for the fix and no-fix
        /// prompts, while the other sound prompts use LanguageFolder.
        /// </summary>
        private void AnnounceGpsConfigured()
        {
            Sound.PlaySound(this.LanguageBaseFolder + StringTable.GetString2(13211));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64688)], ToastLength.Long).Show();
        }

        private void AnnounceGpsNotFound()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13242));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64696)], ToastLength.Long).Show();
        }

        private void AnnounceTpsNotFound()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13267));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64704)], ToastLength.Long).Show();
        }

        /// <summary>
        /// The toast is shown before the sound starts, the reverse of the order in the other
        /// announcements.
        /// </summary>
        private void AnnounceGpsFix()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64712)], ToastLength.Long).Show();
            Sound.PlaySound(this.LanguageBaseFolder + StringTable.GetString2(13300));
        }

        private void AnnounceGpsNoFix()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64720)], ToastLength.Long).Show();
            Sound.PlaySound(this.LanguageBaseFolder + StringTable.GetString2(13321));
        }

        /// <summary>
        /// Starts a reconnect only when there is a current activity to host the dialog and some
        /// receiver can be found; otherwise it returns without any notice.
        /// </summary>
        private void StartGpsWaitingTask()
        {
            if (BaseActivity.CurrentActivity != null)
            {
                // The activity's own receiver takes precedence. The smart pole's receiver is used
                // only when Gps is null and the manager exists, is enabled and has a receiver in
                // use.
                GPSReceiver gps = Gps;
                if (gps == null)
                {
                    if (SmartPoleManager != null)
                    {
                        if (SmartPoleManager.Enabled && SmartPoleManager.GPSReceiverInUse != null)
                        {
                            gps = SmartPoleManager.GPSReceiverInUse;
                        }
                    }
                }
                if (gps != null)
                {
                    // ReconnectGps runs while the dialog is shown. OnGpsReconnectCompleted runs when it
                    // completes, and AbortGpsReconnect runs if the user cancels. The receiver
                    // profile name is used as the dialog title.
                    WaitingDialogTask waitDlg = new WaitingDialogTask(BaseActivity.CurrentActivity, gps.GPSProfile.Name, languageStrings[66], false, new WaitingDialogTaskMainProc(ReconnectGps), new ProgressDialogTaskCompleteProc(OnGpsReconnectCompleted), new WaitingDialogTaskCanceled(AbortGpsReconnect));
                    // A single empty string is passed as the task argument.
                    waitDlg.Execute(new Java.Lang.Object[] { "" });
                }
            }
        }

        #endregion

        /// <summary>
        /// Same sound-plus-toast pattern, used for the view-refresh notices of the GPS, TPS and
        /// locator.
        /// </summary>
        private void AnnounceGpsViewRefresh()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13344));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64744)], ToastLength.Long).Show();
        }

        private void AnnounceTpsViewRefresh()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13365));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64752)], ToastLength.Long).Show();
        }

        private void AnnounceLocatorViewRefresh()
        {
            Sound.PlaySound(this.LanguageFolder + StringTable.GetString2(13390));
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64760)], ToastLength.Long).Show();
        }

        /// <summary>
        /// The three "No" notices use the activity as toast context and play no sound. The
        /// disconnected, not-found and refresh notices that follow use the application context,
        /// also without sound.
        /// </summary>
        private void AnnounceNoLaserDisto()
        {
            Toast.MakeText(this, languageStrings[ResourceIds.GetInt(64768)], ToastLength.Long).Show();
        }

        private void AnnounceLaserDisconnected()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64776)], ToastLength.Long).Show();
        }

        private void AnnounceNoESounder()
        {
            Toast.MakeText(this, languageStrings[ResourceIds.GetInt(64784)], ToastLength.Long).Show();
        }

        private void AnnounceESounderDisconnected()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64792)], ToastLength.Long).Show();
        }

        private void AnnounceESounderNotFound()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64800)], ToastLength.Long).Show();
        }

        private void AnnounceNoLocator()
        {
            Toast.MakeText(this, languageStrings[ResourceIds.GetInt(64808)], ToastLength.Long).Show();
        }

        private void AnnounceLocatorDisconnected()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64816)], ToastLength.Long).Show();
        }

        private void AnnounceLocatorStateRefresh()
        {
            Toast.MakeText(global::Android.App.Application.Context, languageStrings[ResourceIds.GetInt(64824)], ToastLength.Long).Show();
        }

        /// <summary>
        /// The bar view id is resolved by resource name at runtime, so renaming imgNotifyBar in the
        /// layout would make GetIdentifier return 0.
        /// </summary>
        private void ShowNotifyIcon()
        {
            AppBar.SetNotyfyVisibility(this.Resources.GetIdentifier("imgNotifyBar", "id", PackageName), ViewStates.Visible);
        }

        /// <summary>
        /// Invisible hides the icon but keeps its space in the bar, so the bar's layout does not
        /// shift.
        /// </summary>
        private void HideNotifyIcon()
        {
            AppBar.SetNotyfyVisibility(this.Resources.GetIdentifier("imgNotifyBar", "id", PackageName), ViewStates.Invisible);
        }

    }

}
