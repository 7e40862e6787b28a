/*
 * Nested helper types and a status-label routine for the remote point activity, all reading and
 * writing the outer activity's fields. UpdateStatusDisplay sets the camera label's icons and text
 * from the camera manager's device. TabPageAdapter creates the pager's fragments and records the
 * real pages on the activity. ReadDataTask reads horizontal, vertical and distance values from the
 * TPS instrument on a background thread into the activity's Target fields, then either starts a
 * measurement or posts a MeasureCallback state. ModeUpdater applies such a state to measureState
 * and switches bottom-bar buttons, panels, footer and progress bar, while ToastRunnable shows one
 * message.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

namespace XPAD.Survey
{
    public partial class RemotePointActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {
        #region ................................................ Enumerations ......
        /// <summary>
        /// The numeric values matter: code below casts ints from the constant table to this enum
        /// and compares measureState as an int, so renumbering a member changes which ModeUpdater
        /// branch or callback is chosen.
        /// </summary>
        internal enum MeasureCallback { Idle = 0, Connecting = 1, Connected = 2, Failed = 3, NoPoint = 4, CameraWait = 5, Cancel = 6, Error = 7 }

        /// <summary>
        /// Explicit values from 0 to 16; anything that converts these members to or from ints
        /// relies on the numbers staying fixed.
        /// </summary>
        internal enum PageRequest { First = 0, Second = 1, Third = 2, Fourth = 3, Fifth = 4,
            Level = 5, Level_TPS = 6, Absolute_TPS = 7, Collimation_TPS = 8, HorizontalRemotePoint = 9, VerticalRemotePoint = 10,
            ProvisionalRemotePoint = 11, OnEmptyPointCreationCause = 12, OnInvalidPointNameCause = 13, OnDuplicatedPointNameCause = 14, OnLocateOrientatePointChecksCause = 15, OnPicPointAddedCause = 16 }
        #endregion ........................................... End Enumerations ......

        /// <summary>
        /// Changes the label's four compound drawables and its text, so it must run on the UI
        /// thread like any other Android view update.
        /// </summary>
        void UpdateStatusDisplay()
        {
            // Falls through to the offline display when there is no camera device or its status is
            // anything other than Ready; only a connected camera returns early.
            if (this.cameraManager.CameraDevice != null)
            {
                if (this.cameraManager.CameraDevice.Status == SolriTra.CameraDeviceStatus.Ready)
                {
                    if (this.PrismEnabled)
                    { this.cameraInfoLabel.SetCompoundDrawablesWithIntrinsicBounds(Surveying.ConstantTable.GetInt(55868), Surveying.ConstantTable.GetInt(55872), Surveying.ConstantTable.GetInt(55876), Surveying.ConstantTable.GetInt(55880)); }
                    else
                    { this.cameraInfoLabel.SetCompoundDrawablesWithIntrinsicBounds(Surveying.ConstantTable.GetInt(55884), Surveying.ConstantTable.GetInt(55888), Surveying.ConstantTable.GetInt(55892), Surveying.ConstantTable.GetInt(55896)); }

                    // The resolution must be non-null, because its Length is read below without a
                    // check.
                    string theResolution = this.cameraManager.CameraDevice.GetCurrentCameraResolution();

                    // Resolution text longer than a threshold read from the table shows the SSID
                    // and resolution on two lines joined by Common.CR; shorter text falls back to
                    // a fixed label from Labels.
                    if (theResolution.Length > Surveying.ConstantTable.GetInt(55900))
                    { this.cameraInfoLabel.Text = this.cameraManager.CameraDevice.SSID + MIRITIA.Core.Common.CR + theResolution; }
                    else
                    { this.cameraInfoLabel.Text = this.Labels[Surveying.ConstantTable.GetInt(55904)]; }

                    // Returning here keeps the offline drawables and text below from overwriting
                    // the connected display.
                    return;
                }
            }

            // Offline values.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            { this.cameraInfoLabel.SetCompoundDrawablesWithIntrinsicBounds(Surveying.ConstantTable.GetInt(55908), Surveying.ConstantTable.GetInt(55912), Surveying.ConstantTable.GetInt(55916), Surveying.ConstantTable.GetInt(55920)); }
            else
            { this.cameraInfoLabel.SetCompoundDrawablesWithIntrinsicBounds(Surveying.ConstantTable.GetInt(55924), Surveying.ConstantTable.GetInt(55928), Surveying.ConstantTable.GetInt(55932), Surveying.ConstantTable.GetInt(55936)); }

            // Offline text is the same in both orientations; only the icon set depends on
            // landscape or portrait.
            this.cameraInfoLabel.Text = this.Labels[Surveying.ConstantTable.GetInt(55940)];
        }

        /// <summary>
        /// The page count and titles come from the activity's antennaParamKeys, but GetItem only
        /// builds real pages for positions 0 and 1.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// The adapter writes FirstPage and PointPage back onto this activity, so the activity
            /// always holds the page fragments the pager shows.
            /// </summary>
            private RemotePointActivity activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, RemotePointActivity activity) : base(fm) { this.activity = activity; }

            /// <summary>
            /// Creates each real page at most once and stores it on the activity, so later calls
            /// and the activity's own code share the same instance.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment f = null;

                switch (position)
                {
                    case 0:
                        // create a first fragment
                        if (this.activity.FirstPage == null)
                        { this.activity.FirstPage = new RemotePoint_Page1Fragment(this.activity); }

                        f = this.activity.FirstPage;
                        break;

                    case 1:
                        // create a second fragment
                        if (this.activity.PointPage == null)
                        { this.activity.PointPage = new RemotePoint_Page2Fragment(this.activity); }

                        f = this.activity.PointPage;
                        break;

                    // Positions 2 and above get a new blank Fragment that is not stored; with
                    // three keys, for example, the third tab is empty.
                    default:
                        f = new Android.Support.V4.App.Fragment();
                        break;
                }

                return f;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // After recreation the pager reuses the existing fragments without calling GetItem.
                Java.Lang.Object item = base.InstantiateItem(container, position);

                // The type checks re-point only the two page fields; blank fragments from the
                // default case are passed through untouched.
                if (item is RemotePoint_Page1Fragment)
                    this.activity.FirstPage = (RemotePoint_Page1Fragment)item;
                else if (item is RemotePoint_Page2Fragment)
                    this.activity.PointPage = (RemotePoint_Page2Fragment)item;

                return item;
            }

            public override int Count
            {
                // An empty key array gives zero pages.
                get { return this.activity.antennaParamKeys.Length; }
            }

            public string GetTitle(int position)
            {
                // The modulo keeps any position inside the key array, e.g. position 5 with two
                // keys reads key 1; it needs at least one key, since a zero length makes the
                // modulo throw.
                return this.activity.antennaParamKeys[position % this.activity.antennaParamKeys.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab title is shown.
                return true;
            }
        }

        /// <summary>
        /// The string parameters are never read; the boolean result tells OnPostExecute whether the
        /// TPS read succeeded.
        /// </summary>
        private class ReadDataTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            private RemotePointActivity activity;
            public ReadDataTask(RemotePointActivity activity) { this.activity = activity; }

            protected override void OnPreExecute()
            {
                // AsyncTask runs OnPreExecute on the UI thread before RunInBackground, so the
                // pre-read state is posted before the instrument is contacted.
                this.activity.PostToUiThread((MeasureCallback)Surveying.ConstantTable.GetInt(55988));
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                // Any exception from the instrument is caught and turned into a result through the
                // constant table like the other branches, so OnPostExecute handles every failure
                // on one path.
                try
                {
                    // The first argument is built in two steps: MeasureMode is compared with a
                    // table value and mapped to 1 or 0, then compared with another table value.
                    // The out arguments write the readings straight into the activity's
                    // TargetHorizontal, TargetVertical and TargetDistance fields from the
                    // background thread.
                    if (this.activity.tpsInstrument.ReadTPSData((((int)this.activity.MeasureMode == Surveying.ConstantTable.GetInt(55992)) ? 1 : 0) == Surveying.ConstantTable.GetInt(55996),
                        Surveying.ConstantTable.GetInt(56000) != 0, out this.activity.TargetHorizontal, out this.activity.TargetVertical, out this.activity.TargetDistance))
                    { return Surveying.ConstantTable.GetInt(56004) != 0; }
                    else
                    { return Surveying.ConstantTable.GetInt(56008) != 0; }
                }
                catch
                { return Surveying.ConstantTable.GetInt(56012) != 0; }
            }

            protected override void OnPostExecute(bool result)
            {
                // OnPostExecute runs back on the UI thread; a null activity means there is nothing
                // to update.
                if (this.activity == null)
                    return;

                // Skips all follow-up when the activity is finishing or keepAliveOnDestroy is set,
                // so no measurement or state change starts on a closing screen.
                if (this.activity.IsFinishing == false && this.activity.keepAliveOnDestroy == false)
                {
                    // For one EDM mode value, taken from the table, the task stops after the read
                    // and neither measures nor posts a state.
                    if ((int)this.activity.tpsInstrument.TPSProfile.TPSSettings.EDMMode == Surveying.ConstantTable.GetInt(56016))
                        return;

                    // A successful read goes straight on to StartMeasure; a failed read posts a
                    // MeasureCallback state instead.
                    if (result)
                        this.activity.StartMeasure(Surveying.ConstantTable.GetInt(56020) != 0);
                    else
                        this.activity.PostToUiThread((MeasureCallback)Surveying.ConstantTable.GetInt(56024));
                }
            }
        }

        #region Show Toast .................
        /// <summary>
        /// Holds a message to show as a toast from a posted callback; the message field must be set
        /// before Show runs.
        /// </summary>
        private sealed class ToastRunnable
        {
            /// <summary>
            /// Read only when Show runs, so it must be set before the callback is posted.
            /// </summary>
            public string message;
            public ToastRunnable() { }

            /// <summary>
            /// Uses the application context rather than the activity, and a toast length cast from
            /// a table value.
            /// </summary>
            public void Show()
            { MIRITIA.Core.Toast.MakeText(Application.Context, this.message, (ToastLength)Surveying.ConstantTable.GetInt(350831)).Show(); }
        }
        #endregion ......... End Show Toast ......

        /// <summary>
        /// Like ToastRunnable, a holder whose public fields must be filled before Apply is called;
        /// Apply changes views, so it has to run on the UI thread.
        /// </summary>
        private sealed class ModeUpdater
        {
            public RemotePointActivity activity;
            public RemotePointActivity.MeasureCallback targetState;
            public ModeUpdater() { }

            public void Apply()
            {
                // The state is stored first so the branches below test the new value. A state that
                // matches none of the three branches only updates measureState and leaves every
                // view as it was.
                this.activity.measureState = this.targetState;

                // Idle sets seven bottom-bar buttons, the footer, the progress bar, both panels
                // and the camera label, each from its own table value.
                if (this.activity.measureState == MeasureCallback.Idle)
                {
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350835), (ViewStates)Surveying.ConstantTable.GetInt(350839));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350843), (ViewStates)Surveying.ConstantTable.GetInt(350847));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350851), (ViewStates)Surveying.ConstantTable.GetInt(350855));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350859), (ViewStates)Surveying.ConstantTable.GetInt(350863));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350867), (ViewStates)Surveying.ConstantTable.GetInt(350871));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350875), (ViewStates)Surveying.ConstantTable.GetInt(350879));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350883), (ViewStates)Surveying.ConstantTable.GetInt(350887));
                    this.activity.footerLayout.Visibility = (ViewStates)Surveying.ConstantTable.GetInt(350891);
                    this.activity.progressBar.Visibility = (ViewStates)Surveying.ConstantTable.GetInt(350895);
                    this.activity.GpsPanel.Enabled = Surveying.ConstantTable.GetInt(350899) != 0;
                    this.activity.Panel.Enabled = Surveying.ConstantTable.GetInt(350903) != 0;
                    this.activity.cameraInfoLabel.Enabled = Surveying.ConstantTable.GetInt(350907) != 0;
                }
                else if (((int)this.activity.measureState == Surveying.ConstantTable.GetInt(350911)) || ((int)this.activity.measureState == Surveying.ConstantTable.GetInt(350915)))
                {
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350919), (ViewStates)Surveying.ConstantTable.GetInt(350923));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350927), (ViewStates)Surveying.ConstantTable.GetInt(350931));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350935), (ViewStates)Surveying.ConstantTable.GetInt(350939));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350943), (ViewStates)Surveying.ConstantTable.GetInt(350947));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350951), (ViewStates)Surveying.ConstantTable.GetInt(350955));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350959), (ViewStates)Surveying.ConstantTable.GetInt(350963));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350967), (ViewStates)Surveying.ConstantTable.GetInt(350971));
                    this.activity.GpsPanel.Enabled = Surveying.ConstantTable.GetInt(350975) != 0;
                    this.activity.Panel.Enabled = Surveying.ConstantTable.GetInt(350979) != 0;
                    this.activity.footerLayout.Visibility = (ViewStates)Surveying.ConstantTable.GetInt(350983);
                    this.activity.progressBar.Visibility = (ViewStates)Surveying.ConstantTable.GetInt(350987);
                    this.activity.cameraInfoLabel.Enabled = Surveying.ConstantTable.GetInt(350991) != 0;
                }
                else if ((int)this.activity.measureState == Surveying.ConstantTable.GetInt(350995))
                {
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(350999), (ViewStates)Surveying.ConstantTable.GetInt(351003));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(351007), (ViewStates)Surveying.ConstantTable.GetInt(351011));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(351015), (ViewStates)Surveying.ConstantTable.GetInt(351019));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(351023), (ViewStates)Surveying.ConstantTable.GetInt(351027));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(351031), (ViewStates)Surveying.ConstantTable.GetInt(351035));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(351039), (ViewStates)Surveying.ConstantTable.GetInt(351043));
                    this.activity.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(351047), (ViewStates)Surveying.ConstantTable.GetInt(351051));
                    // The button text is a label, a separator string and the picture-point count
                    // plus a table offset; with three points in picPoints the shown number is
                    // three plus that offset.
                    this.activity.BottomBar.SetButtonText(Surveying.ConstantTable.GetInt(351055),
                        this.activity.Labels[Surveying.ConstantTable.GetInt(351059)] + Surveying.StringLookup.GetString2(3652) + (this.activity.picPoints.Count + Surveying.ConstantTable.GetInt(351063)));
                    this.activity.GpsPanel.Enabled = Surveying.ConstantTable.GetInt(351067) != 0;
                    this.activity.Panel.Enabled = Surveying.ConstantTable.GetInt(351071) != 0;
                    this.activity.footerLayout.Visibility = (ViewStates)Surveying.ConstantTable.GetInt(351075);
                    this.activity.progressBar.Visibility = (ViewStates)Surveying.ConstantTable.GetInt(351079);
                    this.activity.cameraInfoLabel.Enabled = Surveying.ConstantTable.GetInt(351083) != 0;
                    this.activity.SummaryText.Text = this.activity.Labels[Surveying.ConstantTable.GetInt(351087)];
                }
            }
        }
    }
}
