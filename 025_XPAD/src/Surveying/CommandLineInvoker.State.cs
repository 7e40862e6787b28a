using System;

namespace Surveying
{
    /// <summary>
    /// The state of the job's opening (RunTask): the file being opened, the abort flag, whether it
    /// was converted from another format first, the record in hand and the callback run at its
    /// end; and the busy flag (IsImporting) that the long imports set while they run.
    /// </summary>
    public partial class CommandLineInvoker
    {
        private string filePath;
        private bool aborted;
        private bool usesConvertedFile;
        private object currentRecord;
        public Action importFinished;
        public bool IsImporting;

        private string sourcePath { get { return FilePath; } }

        private void SetBusy(bool busy)
        {
            IsImporting = busy;
        }

        private void RemoveExistingFile(string path)
        {
            System.IO.File.Delete(path);
        }
    }

    /// <summary>The document whose conversion failed (ImportDocument) and how it was run.</summary>
    public class ImportContext
    {
        public bool UpdateMode;
        public CommandLineInvoker Owner;
    }

    /// <summary>A failed conversion of a job file, reported to the user on the UI thread.</summary>
    public class ImportFailure
    {
        public ImportContext Context;
        public Exception Error;

        public void Report()
        {
            MIRITIA.Messages.MessageError(XPAD.MainActivity.AppActivity, Error.Message);
        }
    }

    /// <summary>A failed opening of a job file (RunTask), reported to the user on the UI thread.</summary>
    public class ErrorNotice
    {
        public Exception Error;
        public CommandLineInvoker Owner;

        public void Show()
        {
            MIRITIA.Messages.MessageError(XPAD.MainActivity.AppActivity, Error.Message);
        }
    }
}
