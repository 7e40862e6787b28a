using Android.Widget;

namespace XPAD.ImportExport
{
    public partial class MainExport
    {
        /// <summary>
        /// After a successful export: shows the result's message and offers the written files
        /// (exportResults) on the share screen, as OK does.
        /// </summary>
        private void ShowExportedFiles(string message, ImportExportType type)
        {
            MIRITIA.Core.Toast.MakeText(this, message, ToastLength.Long).Show();
            OK();
        }

        /// <summary>
        /// After a StarNet export: the written files go on to the share screen (OK) with no
        /// message, as nothing in the source gives one for this export.
        /// </summary>
        private void ExportFieldMove()
        {
            OK();
        }
    }
}
