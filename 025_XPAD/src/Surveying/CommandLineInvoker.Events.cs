namespace Surveying
{
    /// <summary>
    /// The job's opening and closing as the main screen follows them: OnAfterOpenDocument is
    /// raised once a job file has been opened and read (RunTask), OnBeforeCloseDocument before
    /// CloseDocument closes the job file.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public event XPAD.Document.TExternal_OnAfterOpenDocument OnAfterOpenDocument;
        public event XPAD.Document.TExternal_OnBeforeCloseDocument OnBeforeCloseDocument;

        /// <summary>Closes the job file; with notify set, the handlers of OnBeforeCloseDocument run first.</summary>
        public void CloseDocument(bool notify)
        {
            if (notify && OnBeforeCloseDocument != null)
                OnBeforeCloseDocument();
            reader.CloseFiles();
        }

        /// <summary>Whether a job file is open: closing it empties the record file's path.</summary>
        public bool IsJobOpen { get { return FilePath.Length > 0; } }

        private void RaiseAfterOpenDocument()
        {
            if (OnAfterOpenDocument != null)
                OnAfterOpenDocument();
        }
    }
}
