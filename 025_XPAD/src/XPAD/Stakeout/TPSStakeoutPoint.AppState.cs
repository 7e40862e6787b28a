using Surveying;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutPoint
    {
        // Some pieces of this screen read the job as AppState; it is the session field set in OnCreate.
        private CommandLineInvoker AppState => session;

        // The pickers that the quick actions open answer through SelectTopoPointCompleteProc, which
        // BaseActivity calls only for RC_TABLE_SELECTPOINT.
        private const int SelectPointCode = MIRITIA.Components.UI.BaseActivity.RC_TABLE_SELECTPOINT;
        private const int JobSurveyDataTopoSurveyListID = MIRITIA.Components.UI.BaseActivity.RC_TABLE_SELECTPOINT;
        private const int JobSurveyDataTrajectSurveyListID = MIRITIA.Components.UI.BaseActivity.RC_TABLE_SELECTPOINT;

        // The drawing's selection extra: its key and what may be picked there (any topo point, or
        // only the point already selected).
        private const string SelectTopoPointKey = "SelectTopoPoint";
        private enum SelectTopoPointValue : short { AllTopoPoint = 1, SelectedPointOnly = 2 }

        // Plays one of the app's raw sounds (the key actions' beep and chord) and frees the player
        // once it has finished.
        private void PlaySound(int rawId)
        {
            Android.Media.MediaPlayer player = Android.Media.MediaPlayer.Create(this, rawId);
            player.Completion += delegate { player.Release(); };
            player.Start();
        }
    }
}
