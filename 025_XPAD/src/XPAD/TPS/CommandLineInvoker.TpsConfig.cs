namespace Surveying
{
    public partial class CommandLineInvoker
    {
        /// <summary>The job's total-station setup (record type 10 of the job file).</summary>
        public XPAD.Document.TPSSetup TpsConfig = new XPAD.Document.TPSSetup();
    }
}
