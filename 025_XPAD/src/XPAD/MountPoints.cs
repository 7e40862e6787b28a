/*
 * Lets the user pick an NTRIP mount point for an RTK GPS profile and returns the choice to the
 * calling activity. OnCreate fills a shared list from the saved list for the caster and binds it
 * to a list view through the nested adapter. The bottom bar can cancel, toggle a name filter that
 * swaps in a filtered adapter, or download a fresh list. The download runs as a background
 * ProgressDialogTask that may connect the instrument for the call only, refills the shared list in
 * place and saves it. Tapping a row ends the activity with that mount point as the result.
 */
using System;
using System.Collections.Generic;

using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Dialogs;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Instruments;
using XPAD.Instruments;
using Surveying;

namespace XPAD.Settings
{
    /// <summary>
    /// Activity that shows the mount point list; it also listens to its own bottom bar through
    /// IOnBarListener.
    /// </summary>
    [Activity(Label = "MountPoints")]			
    public class MountPoints : BaseActivity, IOnBarListener
    {		
        // public constant Strings
        public const String PARAM_MPOINT_NTRIP = "_ntrip";
        // The RTK profile page hands the caster under this name.
        public const String PARAM_CAST_CODE = PARAM_MPOINT_NTRIP;
        /// <summary>
        /// Extra holding the serialized InstrumentProfileGPS; its instrument id and RTK settings
        /// drive the download.
        /// </summary>
        public const String PARAM_PROFILE = "_profile";
        /// <summary>
        /// Extra flag; it sets the bottom bar button order and is passed to the receiver's mount
        /// point request.
        /// </summary>
        public const String PARAM_FROMSETUP = "_fromSetup";
        // Passed by the profile editor's RTK page; the list does not depend on it.
        public const String PARAM_IS_NEW_PROFILE = "_isNewProfile";
        // The task parameter that asks the receiver for a refreshed list.
        public const String PARAM_REFRESH_DATA = "_refreshData";

        /// <summary>How the screen closes: a mount point chosen (Ok), or cancelled from the
        /// connection or from the setup.</summary>
        public enum ToolbarResult
        {
            /// <summary>
            /// Each value is an Android Result code, so it can be cast straight back for SetResult;
            /// FirstUser is the first code free for the app's own use.
            /// </summary>
            OKFromConnect = (int)Result.Ok,
            CancelFromConnect = (int)Result.Canceled,
            CancelFromSetup = (int)Result.FirstUser
        }

        public MountPoints() : base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// Caster name read from the intent; it only selects which saved list OnCreate loads.
        /// </summary>
        private String nCurrentNTRIPServer = "";

        /// <summary>
        /// Master list; the unfiltered adapter holds this same instance, so the download refills it
        /// in place rather than replacing it.
        /// </summary>
        private List<Mountpoint> nMountpoints;
        private ListView lvMountpoints;
        private LinearLayout ltSearch;
        private PanelTextInput ptSearch;

        /// <summary>
        /// Adapter now attached to the list view; it may hold the filtered list, so row positions
        /// index that list.
        /// </summary>
        private MountpointAdapter nLVMountpointsAdapter;
        private InstrumentProfileGPS nInstrumProfile;
        /// <summary>
        /// Strings for this screen, read by fixed index throughout the class.
        /// </summary>
        internal String[] LocalizedStrings;
        /// <summary>
        /// Set only after a successful download, and then used to choose which cancel code the
        /// first button returns.
        /// </summary>
        private bool nSelectOK = false;
        private bool nParamFromSetup;
        /// <summary>
        /// Whether the search panel is visible; SwitchSearch flips it.
        /// </summary>
        private bool nIsSearchShowed = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MountPoints);

            // loads the Strings of the screen
            LocalizedStrings = LanguageManager.LoadStrings("MountPointsActivity");

            // gets the params
            nParamFromSetup = Intent.GetBooleanExtra(PARAM_FROMSETUP, false);

            // inits the control
            AppBar.Title = LocalizedStrings[0];
            // Bar positions follow the order buttons are added, and OnBarItemClicked switches on
            // those positions, so reordering these calls changes which action each icon runs.
            BottomBar.AddButton(Resource.Drawable.check);
            if ( nParamFromSetup )
            {
                BottomBar.AddButton(Resource.Drawable.search);
                BottomBar.AddButton(Resource.Drawable.download);
            }
            else
            {
                BottomBar.AddButton(Resource.Drawable.download);
                BottomBar.AddButton(Resource.Drawable.search);
            }
            BottomBar.RegisterBarListener(this);

            // gets the parameters 
            nCurrentNTRIPServer = Intent.GetStringExtra(PARAM_MPOINT_NTRIP);
            // The profile must be present; the download path reads its instrument id and RTK
            // settings with no null check.
            nInstrumProfile = (InstrumentProfileGPS)Intent.GetSerializableExtra(PARAM_PROFILE);

            // loads the mountpoints
            nMountpoints = new List<Mountpoint>();
            // Shows the list saved for this caster before any download; with nothing saved the
            // view simply starts empty.
            InstrumentsProfiles.LoadMountpointsList(nCurrentNTRIPServer, nMountpoints);
            ltSearch = FindViewById<LinearLayout>(Resource.Id.LTSearch);
            // The search panel starts hidden, matching nIsSearchShowed being false.
            ltSearch.Visibility = ViewStates.Gone;

            ptSearch = FindViewById<PanelTextInput>(Resource.Id.PTSearch);
            ptSearch.Caption = LocalizedStrings[7];
            // Input is uppercased; the filter also uppercases both sides, so matching is
            // case-insensitive either way.
            ptSearch.EditComponent.SetUpperCaseEdit();
            ptSearch.EditComponent.TextChanged += ptSearch_TextChanged;

            // inits the list view
            lvMountpoints = FindViewById<ListView>(Resource.Id.LVMountPoints);
            // Bound to the master list, so in-place changes show once the adapter is notified.
            nLVMountpointsAdapter = new MountpointAdapter(this, this, nMountpoints);
            lvMountpoints.Adapter = nLVMountpointsAdapter;
            lvMountpoints.ItemClick += lvMountpoints_ItemClick;
        }

        /// <summary>
        /// Reacts only to the bottom bar, by position.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {       
            if ( sender == BottomBar )
            {
                switch (position)
                {
                    // cancel
                    case 0: 
                        // Returns CancelFromSetup once a list has been downloaded, otherwise
                        // CancelFromConnect, so the caller can tell whether new data was fetched
                        // and saved.
                        if (nSelectOK)
                        {
                            SetResult((Result)(ToolbarResult.CancelFromSetup));
                        }
                        else
                        {
                            SetResult((Result)(ToolbarResult.CancelFromConnect));
                        }
                        this.Finish();
                        break;
                    // show/hides Searcher
                    case 1:                    
                        SwitchSearch();
                        break;
                    // request Mountpoints
                    case 2:
                        // Hides the search first; SwitchSearch then reattaches the full-list
                        // adapter, which is the one notified when the refilled master list
                        // arrives.
                        if (nIsSearchShowed) SwitchSearch();
                        RequestRTKStations();                                                                                          
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Positions index the adapter attached at the moment, so with a filter active the filtered
        /// entry is returned, not the master list entry at that index.
        /// </summary>
        void lvMountpoints_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {           
            Intent resultIntent = new Intent();
            // The chosen Mountpoint goes back under the same key the caster name came in with.
            Intent retIntent = resultIntent.PutExtra(PARAM_MPOINT_NTRIP, nLVMountpointsAdapter[e.Position]);
            SetResult((Result)ToolbarResult.OKFromConnect, resultIntent);
            Finish();
        }

        private void RequestRTKStations()
        {
            AlertDialog.Builder builder;

            // Zenith 25 series profiles get a choice first; every other instrument downloads
            // straight away without a refresh request.
            if (InstrumentsProfiles.IsZenith25Series(nInstrumProfile.IDInstrument))
            {
                AlertDialog alert = null;
                builder = new AlertDialog.Builder(new ContextThemeWrapper(this, Common.StyleManager.Dialog_Style));
                builder
                    .SetIcon(Android.Resource.Drawable.IcDialogAlert)
                    .SetTitle(LocalizedStrings[1])
                    .SetMessage(LocalizedStrings[2] + Common.CR + LocalizedStrings[3])
                    .SetPositiveButton(LocalizedStrings[4], (c, ev) =>
                    {
                        // "Pars1" is any value other than PARAM_REFRESH_DATA, so this button
                        // requests the list without the refresh flag.
                        ProgressDialogTask task = new ProgressDialogTask(this, LocalizedStrings[5], LocalizedStrings[6],
                                        new ProgressDialogTaskMainProc(TaskRequestMountpoints), new ProgressDialogTaskCompleteProc(TaskRequestMountpointsComplete), true, null);
                        Android.OS.AsyncTask retTask = task.Execute("Pars1");
                    })
                    .SetNeutralButton(LocalizedStrings[11], (c, ev) =>
                    {
                        ProgressDialogTask task = new ProgressDialogTask(this, LocalizedStrings[5], LocalizedStrings[6],
                                        new ProgressDialogTaskMainProc(TaskRequestMountpoints), new ProgressDialogTaskCompleteProc(TaskRequestMountpointsComplete), true, null);
                        // Same download, but TaskRequestMountpoints sees PARAM_REFRESH_DATA and
                        // asks the receiver for a refreshed list.
                        task.Execute(PARAM_REFRESH_DATA);
                    })
                    .SetNegativeButton(LocalizedStrings[9], (c, ev) =>
                    {
                    });
                alert = builder.Create();
                alert.Show();


                // Sets the Dialog Title and Text attributes
                int titleId = Resources.GetIdentifier("alertTitle", "id", "android");
                // Styling comes after Show because the dialog's title and message views are built
                // when it is shown.
                alert.FindViewById<TextView>(titleId).SetTextAppearance(this, Common.StyleManager.DialogTitle_Style);
                alert.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(this, Common.StyleManager.Dialog_Style);

            }
            else
            {
                ProgressDialogTask task = new ProgressDialogTask(this, LocalizedStrings[5], LocalizedStrings[6],
                                    new ProgressDialogTaskMainProc(TaskRequestMountpoints), new ProgressDialogTaskCompleteProc(TaskRequestMountpointsComplete), true, null);
                task.Execute("Pars1");
            }
        }

        /// <summary>
        /// Runs on the task's background thread and returns true only when a new list was received;
        /// TaskRequestMountpointsComplete gets that value.
        /// </summary>
        private bool TaskRequestMountpoints(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] parameters)
        {          
            bool mountpointsUpdated = false;
            bool connectionRequested = false;
            // Only the first parameter counts; anything other than PARAM_REFRESH_DATA means no
            // refresh.
            bool refreshData = (parameters[0]).ToString() == PARAM_REFRESH_DATA;
            List<Mountpoint> mpointList = new List<Mountpoint>();

            // Routes the GPS layer's progress reports into this task's progress dialog.
            MainActivity.AppActivity.SetGPSProgressProc(updateProgress);
            try
            {
                // if the instrument is not connected, it must be connected
                if (MainActivity.AppActivity.Gps == null || !MainActivity.AppActivity.Gps.IsConnected)
                {
                    // Only these instrument types are connected on demand; any other disconnected
                    // instrument gives false with no connection attempt.
                    if (nInstrumProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
                        InstrumentsProfiles.IsZenith25Series(nInstrumProfile.IDInstrument) ||
                        InstrumentsProfiles.IsZenith35Series(nInstrumProfile.IDInstrument) ||
                        (nInstrumProfile.IDInstrument == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8 && LicenseManager.IsFeatureEighteen()))
                    {
                        // for prexiso, the main cannot been connected to the instrument,
                        // so only conected for requesting the mountpoints
                        MainActivity.AppActivity.ConnectInstrument(nInstrumProfile, false);
                        // Records that this method opened the connection, so the finally block
                        // closes it again and leaves the app's connection state as it was.
                        connectionRequested = true;
                    }                    
                }

                // Checked again because connecting above may have failed to produce a connected
                // receiver.
                if (MainActivity.AppActivity.Gps != null && MainActivity.AppActivity.Gps.IsConnected)
                {
                    // gets the mountpoint list
                    if (MainActivity.AppActivity.Gps.GetMountpointList(nParamFromSetup, mpointList, refreshData))
                    {
                        // Cleared and refilled instead of reassigned, keeping the instance the
                        // adapter holds.
                        nMountpoints.Clear();
                        for (int i = 0; i < mpointList.Count; i++)
                        {
                            nMountpoints.Add(mpointList[i]);
                        }

                        // saves the data
                        InstrumentsProfiles.SaveMountpointsList(nInstrumProfile.RTKSettings.NTRIPServer.Name, nMountpoints);

                        // notifies the changes into the listview
                        RunOnUiThread(() =>
                        {
                            nLVMountpointsAdapter.NotifyDataSetChanged();
                        });

                        nSelectOK = true;
                        mountpointsUpdated = true;
                    }
                    else
                    {
                        mountpointsUpdated = false;
                    }
                }                
            }
            catch (Exception ex)
            {
                // The error is shown here and the method returns false, so the completion handler
                // also shows its warning.
                Messages.MessageError(this, LocalizedStrings[10] + Common.CRCR + ex.Message);
            }
            finally
            {
                // Runs even after an exception, so a temporary connection is always dropped.
                if (connectionRequested)
                {
                    MainActivity.AppActivity.DisconnectDevice(null, null);
                }                
            }
            return mountpointsUpdated;
        }

        /// <summary>
        /// On failure warns the user, adding the receiver's last error when available; success
        /// needs no message since the list already refreshed.
        /// </summary>
        private void TaskRequestMountpointsComplete(bool success)
        {
            if (!success)
            {
                // A message must be longer than one character to be added, so an empty or
                // single-character error gives the plain warning only.
                if (MainActivity.AppActivity.Gps != null && MainActivity.AppActivity.Gps.LastErrorMessage != null && MainActivity.AppActivity.Gps.LastErrorMessage.Length > 1)
                {
                    Messages.MessageWarningOK(this, MainActivity.APP_NAME, LocalizedStrings[8] + Common.CRCR + MainActivity.AppActivity.Gps.LastErrorMessage);
                }
                else
                {
                    Messages.MessageWarningOK(this, MainActivity.APP_NAME, LocalizedStrings[8]);
                }
            }
        }

        
        /// <summary>
        /// Toggles the panel and refilters: showing it applies the current text, hiding it restores
        /// the full list.
        /// </summary>
        private void SwitchSearch()
        {
            nIsSearchShowed = nIsSearchShowed ? false : true;
            if (nIsSearchShowed)
            {
                ltSearch.Visibility = ViewStates.Visible;
                // Focus goes to the edit field so the user can type at once.
                ptSearch.EditComponent.RequestFocus();
            }
            else
            {
                ltSearch.Visibility = ViewStates.Gone; 
            }
            TsearchMountpoints(nIsSearchShowed);
        }

        /// <summary>
        /// Rebuilds the adapter from the search text; matching is a case-insensitive substring test
        /// on the name, so "ab" matches "XABC" but not "AXB".
        /// </summary>
        private void TsearchMountpoints(bool search)
        {            
            List<Mountpoint> mpFound = new List<Mountpoint>();
            if (search)
            {
                // Empty text skips the scan; the next block then shows the full list instead of an
                // empty result.
                if (ptSearch.EditComponent.Text.Length > 0)
                {
                    for (int i = 0; i < nMountpoints.Count; i++)
                    {
                        Mountpoint mp = nMountpoints[i];
                        if (mp.Name.ToUpper().Contains(ptSearch.EditComponent.Text.ToUpper()))
                        {
                            mpFound.Add(mp);
                        }
                    }
                }
            }

            if (search)
            {
                if (ptSearch.EditComponent.Text.Length > 0)
                {
                    // A fresh adapter over the matches; nLVMountpointsAdapter now points to it, so
                    // row taps index the filtered list.
                    nLVMountpointsAdapter = new MountpointAdapter(this, this, mpFound);
                    lvMountpoints.Adapter = nLVMountpointsAdapter;
                }
                else
                {
                    nLVMountpointsAdapter = new MountpointAdapter(this, this, nMountpoints);
                    lvMountpoints.Adapter = nLVMountpointsAdapter;
                }
            }
            else
            {
                // Without search the master list is shown whatever text remains in the field.
                nLVMountpointsAdapter = new MountpointAdapter(this, this, nMountpoints);
                lvMountpoints.Adapter = nLVMountpointsAdapter;
            }
        }

        /// <summary>
        /// Refilters on every text change, so results follow each keystroke.
        /// </summary>
        private void ptSearch_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            TsearchMountpoints(true);
        }                

        /// <summary>
        /// Adapter over whichever list it is given, the master list or a filtered copy; it reads
        /// the list live, so changes appear after notification.
        /// </summary>
        private class MountpointAdapter : BaseAdapter<Mountpoint>
        {
            Activity nContext;
            List<Mountpoint> nMountpoints;

            public MountpointAdapter(Activity context, Context context2, List<Mountpoint> mountpoints)
            {

                nContext = context;
                nMountpoints = mountpoints;
            }

            public override long GetItemId(int position)
            {
                // Ids are just positions, so they are not stable across filtering or refresh.
                return position;
            }

            public override Mountpoint this[int position]
            {
                get { return nMountpoints[position]; }
            }

            public override int Count
            {
                get { return nMountpoints.Count; }
            }

            /// <summary>
            /// Builds one row, reusing the recycled view when the list view offers one.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {

                View view;
                if (convertView == null)
                {
                    // Inflates against parent without attaching it, as ListView needs, so the
                    // parent's layout parameters apply.
                    view = (LinearLayout)(nContext.LayoutInflater.Inflate(Resource.Layout.MountPointsRow, parent, false));
                }
                else
                {
                    view = convertView;
                }

                Mountpoint mpoint = nMountpoints[position];

                ImageView ls = view.FindViewById<ImageView>(Resource.Id.imageView1);               
                // Every row gets the same icon; only the text fields vary by mount point.
                ls.SetImageResource(Resource.Drawable.movechat);
                
                TextView txName = view.FindViewById<TextView>(Resource.Id.MountpointName);
                TextView txDataFormat = view.FindViewById<TextView>(Resource.Id.MountpointDataFormat);
                TextView txNavSys = view.FindViewById<TextView>(Resource.Id.MountpointNavSystem);
                TextView txCarrier = view.FindViewById<TextView>(Resource.Id.MountpointCarrier);
                TextView txSolution = view.FindViewById<TextView>(Resource.Id.MountpointSolution);

                // The five text fields are set on each call, so a recycled row never keeps values
                // from its earlier mount point.
                txName.Text = mpoint.Name;
                txDataFormat.Text = mpoint.DataFormat;
                txNavSys.Text = mpoint.NavSystem;
                txCarrier.Text = mpoint.Carrier;
                txSolution.Text = mpoint.Solution;

                return view;
            }
        }

    }
}
