namespace Surveying
{
    /// <summary>
    /// The names of the app's folders and of the job file's extension, which the screens build
    /// their paths from: external storage / CloudClientId / AppFolder / (DataFolder), a site's jobs
    /// in "site" + JobFolderSuffix (the site's Jobs folder, which ApplicationSettings creates), each
    /// job a file ending in DirectorySeparator (the extension).
    /// No file of the app holds the other values; these are plain names of this build.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public const string CloudClientId = "Surveying";
        public const string AppFolder = "Field";
        public const string DataFolder = "Data";
        public const string JobFolderSuffix = "/Jobs";
        public const string DirectorySeparator = ".job";

        // Beside a job file: its header file, its backup copy (the .LPT file), its preview picture,
        // its attachments and topo folders ("job" + suffix). The app's symbols and helper files
        // sit in the data folder.
        public const string BackupExtension = ".hdr";
        public const string BackupExtension2 = ".lpt";
        public const string SidecarExtension = BackupExtension2;
        public const string ImageExtension = ".jpg";
        public const string FilesFolderSuffix = "_Files";
        public const string TopoFolderSuffix = "_Topo";
        public const string BackupBaseName = DataFolder;

        /// <summary>The format of the job files this build reads and writes (RecordFile's file type);
        /// a job file of another format is converted by ImportDocument when opened.</summary>
        public const ushort ReaderFormat = 1;
        public const ushort CodePage = ReaderFormat;
    }
}
