/*
 * Runs the export screen's behaviour as an import screen, choosing simple mode from a stored
 * integer resource.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using XPAD;
using XPAD.GIS;

using Surveying;

namespace XPAD.ImportExport
{
    [Activity(Label = "Import GSI")]
    public class ImportGSIActivity : ExportGSIActivity
    {
        #region Constructors

        public ImportGSIActivity()
            : base()
        {
            // empty body
        }

        // Called when the activity is first created
        protected override void OnCreate(Bundle bundle)
        {
            // Any nonzero value turns on simple mode, and it is set before the inherited OnCreate
            // runs so the value is already in place there.
            IsSimpleExport = ResourceIds.GetInt(331889) != 0;

            base.OnCreate(bundle);
        }
        #endregion
    }
}
