namespace XPAD.Survey
{
	/// <summary>
	/// The request codes the GPS logging screen starts its file, height and file-manager
	/// screens with and reads back in OnActivityResult. Nothing in the source gives their
	/// values; they only need to differ.
	/// </summary>
	public partial class GPSPointSurveyFragment
	{
		public const int RC_SELECTFILE = 1;
		public const int RC_CALCHEIGHT = 2;
		public const int RC_FILEMAN = 3;
	}
}
