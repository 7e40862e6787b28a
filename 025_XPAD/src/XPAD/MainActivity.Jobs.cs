using Android.Content;

namespace XPAD
{
    // The jobs manager's answer: MainActivity starts it (JobManager) and opens the job picked there.
    public partial class MainActivity
    {
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The job list hands the picked file as "FILE", the gallery as ExtraJobFile, the map
            // as IkeyJobSelectedOpen.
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
        }

        /// <summary>
        /// Closes the open job and opens the job file through the job document, then sets the main
        /// screen for an open (or, when the opening failed, a closed) job.
        /// </summary>
        private void OpenJob(string path)
        {
            if (Document.IsJobOpen)
                Document.CloseDocument(true);
            Document.Invoke(path, false, System.IO.Path.GetFileNameWithoutExtension(path), "", "", AppSettings.CurrentSite, "", 1.0, 1.0, "", "");
            SetDocumentOpen(Document.IsJobOpen);
        }
    }
}
