using Android.Content;

namespace XPAD
{
    public partial class MainActivity
    {
        // The forms in which the external documents screen calls the file dialog: the request
        // code before the filter, and without a filter (every file).
        public void DoOpenFileDialog(Context context, int command, string filter, bool cloudEnabled, bool bImportFolder)
        {
            DoOpenFileDialog(context, filter, command, cloudEnabled, bImportFolder);
        }

        public void DoOpenFileDialog(Context context, int command, bool cloudEnabled, bool bImportFolder)
        {
            DoOpenFileDialog(context, "", command, cloudEnabled, bImportFolder);
        }

        public void DoOpenFileDialog(Context context, int command)
        {
            DoOpenFileDialog(context, "", command);
        }
    }
}
