using Android.Widget;

using MIRITIA.Components.UI;

namespace XPAD.Survey
{
    /// <summary>
    /// The e-sounder survey's views and flags that its pieces use and ESounderSurvey.cs does not
    /// declare, and the names the pieces give the extra request codes declared there (in the
    /// order of their lookups and of the result branches in OnActivityResult).
    /// </summary>
    public partial class ESounderSurvey
    {
        private PanelCodesInput SurveyCodeEdit;
        private Separator sep;
        private ImageButton gpsBatteryButton;
        private bool eBubbleWasUsed;
        // Whether the last position was a differential solution; unknown (null) until one comes.
        private bool? lastsolutionwasdmgps;

        private short SettingsRequestCode => extraRequestCode1;
        private short SessionsRequestCode => extraRequestCode2;
        private short ChangeSessionRequestCode => extraRequestCode3;
        private short SurfaceRequestCode => extraRequestCode4;
        private short AzimuthRequestCode => extraRequestCode5;
        private short NoteRequestCode => extraRequestCode6;
    }
}
