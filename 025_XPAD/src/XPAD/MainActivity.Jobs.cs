using Android.Content;

namespace XPAD
{
    // The jobs manager's answer: MainActivity starts it (JobManager) and opens the job picked there,
    // or creates the new job made there.
    public partial class MainActivity
    {
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The job list and the calendar hand the picked file as "FILE", the gallery as
            // ExtraJobFile, the map as IkeyJobSelectedOpen.
            if (requestCode == Surveying.ResourceIds.GetInt(62904) && resultCode == Android.App.Result.Ok && data != null)
            {
                string path = data.GetStringExtra("FILE");
                if (string.IsNullOrEmpty(path))
                    path = data.GetStringExtra(XPAD.Document.XPADIntentConsts.ExtraJobFile);
                if (string.IsNullOrEmpty(path))
                    path = data.GetStringExtra(XPAD.Document.XPADApplication.IkeyJobSelectedOpen);
                if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                    OpenJob(path);
            }
            // After NewJob the jobs manager answers FIRE_CAMERA with the new job's name and note; the
            // job is made in the folder where it lists the current site's jobs.
            else if (requestCode == Surveying.ResourceIds.GetInt(62904) && resultCode == (Android.App.Result)XPAD.Document.MIRITIACamera.RequestCode.FIRE_CAMERA && data != null)
            {
                string name = data.GetStringExtra(XPAD.Document.JobsManager.PARAM_NEW_JOB);
                OpenJob(AppSettings.SitesPath + System.IO.Path.DirectorySeparatorChar + AppSettings.CurrentSite + Surveying.CommandLineInvoker.JobFolderSuffix
                    + "/" + name + Surveying.CommandLineInvoker.DirectorySeparator, true, data.GetStringExtra(XPAD.Document.JobsManager.PARAM_NOTE_JOB) ?? "");
            }
        }

        /// <summary>
        /// Closes the open job and opens the job file through the job document (a new one, with its
        /// note, replaces any file there), then sets the main screen for an open (or, when the
        /// opening failed, a closed) job.
        /// </summary>
        private void OpenJob(string path, bool isNew = false, string note = "")
        {
            if (Document.IsJobOpen)
                Document.CloseDocument(true);
            Document.Invoke(path, isNew, System.IO.Path.GetFileNameWithoutExtension(path), note, "", AppSettings.CurrentSite, "", 1.0, 1.0, "", "");
            SetDocumentOpen(Document.IsJobOpen);
        }
    }
}
