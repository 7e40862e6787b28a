/*
 * Hosts the jobs list inside a JobsManager activity. OnCreateView inflates the layout and attaches
 * a JobsListAdapter over the manager's own JobsList. Tapping a row hands that row's full path and
 * a set of fixed extras back to whoever started the manager, as an Ok result, and closes the
 * manager. UpdateList copies the manager's PhotoPath into the adapter and redraws the rows, so it
 * can only run after OnCreateView has created the adapter.
 */
namespace XPAD.Document
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using Surveying;

    public class JobsManagerListFragment : Android.Support.V4.App.Fragment
    {
        internal JobsManager Manager;
        internal ListView JobList;
        
        private JobsListAdapter jobManagerListAdapter;

        public View view;

        public JobsManagerListFragment()
        { }

        /// <summary>
        /// With the parameterless constructor OnCreateView takes Manager from the host activity.
        /// </summary>
        public JobsManagerListFragment(JobsManager jm)
        {
            this.Manager = jm;
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {            
            if (Manager == null)
                Manager = Activity as JobsManager;
            view = inflater.Inflate(Resource.Layout.jobmanager, container, false);

            // Any exception during setup is swallowed, which can leave the fragment showing an
            // unbound list.
            try
            {                
                JobList=(ListView) view.FindViewById(Resource.Id.jmListView);

                JobList.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
                {
                    // Any failure while building or returning the result is swallowed, so the tap
                    // then has no effect.
                    try
                    {
                        // The Empty heading row is JobData too, so its Info is read the same way
                        // as a file's.
                        JobData h = (JobData)JobList.Adapter.GetItem(e.Position) ;
                        Android.Content.Intent intent = new Android.Content.Intent();
                        intent.PutExtra("FILE", h.Info.FullName);
                        intent.PutExtra("MODEREC", false);
                        intent.PutExtra("CODEJOB", "");
                        intent.PutExtra("SURVEYORSTR", "");
                        intent.PutExtra("INSTRSTR", "");
                        intent.PutExtra("PRINTERSTR", "");
                        // DEBUGMODE and TARGET_HEIGHT are sent as doubles read from ResourceIds.
                        intent.PutExtra("DEBUGMODE", ResourceIds.GetDouble(99050));                        
                        intent.PutExtra("TARGET_HEIGHT", ResourceIds.GetDouble(99058));                        
                        // The result is set on Manager, and Finish closes that activity,
                        // delivering the intent to its caller.
                        this.Manager.SetResult(Result.Ok, intent);                        
                        this.Manager.Finish();                        
                    }
                    catch { }
                };

                // The adapter is given this.Activity, which its GetView casts to JobsManager, so
                // the host activity must be a JobsManager even when Manager came from the
                // constructor. It shares the Manager.JobsList object itself, so changes to that
                // list appear after NotifyDataSetChanged.
                jobManagerListAdapter = new JobsListAdapter(this.Activity, view.Context, Resource.Layout.jobmanagerlayout, Manager.JobsList);
                JobList.Adapter = jobManagerListAdapter;

                UpdateList();
            }

            catch { }

            return view;
        }

        public override void OnDestroy()
        {
            // The adapter is still null if OnCreateView never ran or failed before creating it.
            if (jobManagerListAdapter != null)
                jobManagerListAdapter.Dispose();

            base.OnDestroy();
        }

        public void UpdateList()
        {            
            // The manager's PhotoPath becomes the path whose row gets the peek icon.
            jobManagerListAdapter.CurrentPath = Manager.PhotoPath;
            jobManagerListAdapter.NotifyDataSetChanged();

        }
    }
}
