namespace Surveying
{
    /// <summary>
    /// The job document's members that MainActivity reads.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>The job files of a site's jobs folder, where the open-file dialog starts when no
        /// job is open.</summary>
        public const string JobFileName = "*" + DirectorySeparator;

        /// <summary>When set, the connected instrument's brand, model and serial go into the job's
        /// notes on connection (as AttachGpsNote always does).</summary>
        public bool SaveInstrumentConnectionData = true;

        /// <summary>The last complete station setup, offered for copy into the session's setup
        /// (TpsConfig) when the session has none.</summary>
        public XPAD.Document.TPSSetup TPSCurrentSetup = new XPAD.Document.TPSSetup();

        /// <summary>The same stored setup as the monitoring screens name it.</summary>
        public XPAD.Document.TPSSetup TPSStationInfo { get { return TPSCurrentSetup; } }
    }
}
